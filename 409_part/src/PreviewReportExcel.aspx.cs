/*
 * Queues a CSV export of a report and then polls until the export is ready. On first load the page
 * takes the query from session state: a saved search, or a custom report condition when a
 * Report_Id query string is present. It logs that query in EXCEL_FILE_LOG with File_Status 0 and
 * keeps the new row id in the download link's ToolTip. The link points to a CSV under ~/temp whose
 * name comes from the heading and the current time. Each Timer1 tick reads that row's message
 * column, and a non-empty value hides the wait panel and stops the timer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class PreviewReportExcel : System.Web.UI.Page
{
    public FunciotnClass FunciotnClassObj=new FunciotnClass();
    MyDataPage mydatapageobj = new MyDataPage();

    /// <summary>
    /// Left empty so that controls can render without the server-form check ASP.NET would otherwise
    /// apply.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                if (Request.QueryString["Report_Id"] == null)
                {
                    // Either session value being missing ends the load with a message, and the
                    // timer stays disabled.
                    if (!IsPostBack && (Session["searchQuery"] == null || Session["reportHeading"] == null))
                    {
                        lblMessage.Text = "Search Query Not Found!!";
                        return;
                    }
                    string sQuery = Session["searchQuery"].ToString();
                    string HeadingName = Session["reportHeading"].ToString();
                    DateTime cdt = DateTime.Now;
                    string csdt = cdt.ToString("ddmmyyyhhmmssff");
                    // Spaces are removed from the heading, so "Sales Summary" gives
                    // "SalesSummary-" followed by the timestamp text.
                    string oFile = HeadingName.Replace(" ", "") + "-" + csdt;
                    FunciotnClass objcon = FunciotnClassObj;
                    // The INSERT and SELECT SCOPE_IDENTITY run as one batch, so the returned
                    // string is the id of the row just inserted. Single quotes are doubled inside
                    // the literals.
                    string uid = objcon.ExecuteScalarString("INSERT INTO  EXCEL_FILE_LOG ([USERID],[ExceL_Query],[File_Status],[FileName],[Log_Date]) VALUES(" + Convert.ToString(Session["UserID"]) + " , '" + sQuery.Replace("'", "''") + "', 0, '" + oFile.Replace("'", "''") + "', getdate()) SELECT SCOPE_IDENTITY();");
                    // The ToolTip carries the log id across postbacks so that Timer1_Tick can find
                    // the row.
                    dwdexl.ToolTip = uid;
                    dwdexl.NavigateUrl = "~/temp/" + oFile + ".csv";
                    Timer1.Enabled = true;
                }
                else
                {
                    string sQuery = "";
                    sQuery = Session["Custom_Report_Condition"].ToString();
                    // The placeholder is replaced with the current user name before the query is
                    // logged.
                    sQuery = sQuery.Replace("$$SESSION_USER_NAME$$", Convert.ToString(Session["UserName"]));
                    string HeadingName = FunciotnClassObj.ExecuteScalarString("SELECT Report_Name FROM Custom_Report_Master WHERE Report_ID ='" + Request.QueryString["Report_Id"].ToString().Replace("'", "''") + "'");
                    DateTime cdt = DateTime.Now;
                    string csdt = cdt.ToString("ddmmyyyhhmmssff");
                    string oFile = HeadingName.Replace(" ", "") + "-" + csdt;
                    FunciotnClass objcon = FunciotnClassObj;
                    // Unlike the search branch, this row is logged with USERID 1 rather than the
                    // session user.
                    string uid = objcon.ExecuteScalarString("INSERT INTO  EXCEL_FILE_LOG ([USERID],[ExceL_Query],[File_Status],[FileName],[Log_Date]) VALUES(1 , '" + sQuery.Replace("'", "''") + "', 0, '" + oFile.Replace("'", "''") + "', getdate()) SELECT SCOPE_IDENTITY();");
                    dwdexl.ToolTip = uid;
                    dwdexl.NavigateUrl = "~/temp/" + oFile + ".csv";
                    Timer1.Enabled = true;
                }

            }
            catch (Exception ex) { 
                // Errors are appended to the label, and the timer stays off if the failure came
                // before it was enabled.
                lblMessage.Text += ex.Message; }
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // StringToInt turns the stored id back into a number for the lookup.
        string strArchive = FunciotnClassObj.ExecuteScalarString("SELECT message from EXCEL_FILE_LOG WHERE Uid=" + FunciotnClassObj.StringToInt(dwdexl.ToolTip));
        // This text is shown to the user, but the link stays hidden.
        if (strArchive == "No record found")
        {

            lblmsg.Text = strArchive;
            lblmsg.Visible = true;

        }
        else
        {

            // Any other non-empty message reveals the download link.
            if (strArchive != "")
            {
                waitdiv.Attributes.Add("style", "display:none");
                Timer1.Enabled = false;
                dwdexl.Visible = true;
            }

        }
        // Any non-empty result, including "No record found", ends polling, while an empty one lets
        // the next tick query again.
        if (strArchive != "")
        {
            waitdiv.Attributes.Add("style", "display:none");
            Timer1.Enabled = false;
        }
    }
}
