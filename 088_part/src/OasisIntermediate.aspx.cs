/*
 * Lists the records that share a phone number held in more than one customer record, so the agent
 * can pick one before the call moves to CallTransfer.aspx. Page_Load checks the login, loads
 * per-process settings from the Process table and calls getSearchedData, which Timer1_Tick also
 * calls to refresh the grid. Choosing a row in LinkButton2_Click, or finding exactly one match,
 * redirects with that row's SrNo. Finding nothing on first load, or pressing Close, clears
 * Manual_On for the session's extension and returns to CallWaiting.aspx. Session supplies pid,
 * Extention_No, CampaignId and Agent_Name throughout.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

public partial class CallTransferIntermediate : MyDataPage
{
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label label1;
    private int pid;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (Session["Agent_Name"] == null)
            {
                Response.Redirect("login.aspx?Status=Logout", false);
                return;
            }
            // This runs on every request, postbacks included, because it sits before the
            // IsPostBack check.
            Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["pid"].ToString());
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["Phone_No"] != null)
                {
                    lblPhoneNo.Text = HttpUtility.HtmlEncode(Request.QueryString["Phone_No"].ToString());
                }
                else
                {
                    Response.Redirect("CallWaiting.aspx");
                }
                lblMessage.Text = "Phone No. " + lblPhoneNo.Text + " exists multiple times in database.Please select the appropiate Phone No. from following:-";

                if (Request.QueryString["callmode"] != null)
                {
                    lblcallmode.Text = HttpUtility.HtmlEncode(Request.QueryString["callmode"].ToString());
                }
                // This sits inside the first-load branch, so on the first request ViewState is
                // empty and the colour is read from the Process row and stored.
                if (ViewState["SoftwareBackColor"] != null)
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                else
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                getSearchedData("load");
            }
            // The company name is appended to the title on every request, after the first-load
            // setup.
            Title = Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Builds one query per call; from is "load" only on first load, and only then does an empty
    /// result leave the page.
    /// </summary>
    protected void getSearchedData(string from)
    {
        string refreeName = "";
        // A phone number the helper parses to zero or less registers a script that closes the
        // browser window; the search still runs afterwards.
        if (FunctionClassObj.StringToDecimal(lblPhoneNo.Text) <= 0)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
        }

        
        string strQuery = "";
        // Without MasterId, refreeName stays "", so the filter below matches only rows whose
        // refreeName is an empty string.
        if (Request.QueryString["MasterId"] != null)
            refreeName = FunctionClassObj.ExecuteScalarString("SELECT refreeName FROM Process_" + Session["pid"].ToString() + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()));
        strQuery = "";
        // With no From parameter, the MasterId customer's own rows are joined by UNION to the TOP
        // 5 query below, and the CRM state is set to Manual/Out.
        if (Request.QueryString["From"] == null)
        {
            strQuery = strQuery + "SELECT IPCapture" + Session["pid"].ToString() + ".Phone_no,custName,custMobile,refreeName,SrNo from IPCapture" + Session["pid"].ToString() + " JOIN Process_" + Session["pid"].ToString() + "_Master ON Process_" + Session["pid"].ToString() + "_Master.Master_Id=IPCapture" + Session["pid"].ToString() + ".Customer_ID WHERE IPCapture" + Session["pid"].ToString() + ".Customer_ID=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) + " UNION";
            base.UpdateCRMState("Manual", lblPhoneNo.Text, "", Convert.ToInt32(FunctionClassObj.StringToInt(Session["CampaignId"].ToString())), "Out");
        }
        // Phone_No is stored encrypted, so the query-string number is encrypted before comparison,
        // and single quotes are doubled inside the literals.
        strQuery = strQuery + " SELECT TOP 5 IPCapture" + Session["pid"].ToString() + ".Phone_no,custName,custMobile,refreeName,SrNo from IPCapture" + Session["pid"].ToString() + " JOIN Process_" + Session["pid"].ToString() + "_Master ON Process_" + Session["pid"].ToString() + "_Master.Master_Id=IPCapture" + Session["pid"].ToString() + ".Customer_ID WHERE IPCapture" + Session["pid"].ToString() + ".Phone_No='" + (FunctionClassObj.EncryptString(Request.QueryString["Phone_No"].ToString()) ?? "").Replace("'", "''") + "' AND refreeName='" + (refreeName ?? "").Replace("'", "''") + "' AND Disposition IS NULL";
        DataTable dt = FunctionClassObj.GetData(strQuery);

        gvIntermediateData.DataSource = dt;
        gvIntermediateData.DataBind();
        // Exactly one match needs no choice: the agent is sent straight to CallTransfer.aspx with
        // that row's SrNo.
        if (dt.Rows.Count == 1)
        {
            Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(lblPhoneNo.Text) + "&SrNo=" + dt.Rows[0]["SrNo"].ToString() + "&CloseThis=True", true);
        }
        if (from == "load")
        {
            // On a timer refresh an empty result just leaves the grid empty; only the first load
            // resets Manual_On and leaves.
            if (dt.Rows.Count <= 0)
            {
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Manual_On=0 where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
                Response.Redirect("CallWaiting.aspx");
            }
        }
    }
    /// <summary>
    /// Keeps only ASCII digits in order, e.g. "+91 (22) 555" gives "9122555"; empty input gives an
    /// empty string.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string Result = string.Empty;
        foreach (char c in Value)
            if (c >= '0' && c <= '9')
                Result = Result + c.ToString();
        return Result;
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Passing "" means an empty result keeps the page open, but a single match still
        // redirects.
        getSearchedData("");
    }
    /// <summary>
    /// CommandArgument carries the grid row's SrNo, which is used to look up the campaign in the
    /// process's mapping table.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lb = (LinkButton)sender;
            int Campaign_Id = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_" + Session["pid"].ToString() + "_Mapping  WHERE SrNo=" + FunctionClassObj.StringToInt(lb.CommandArgument));

            base.getCustomURLFromCampaign(Campaign_Id);

            // The redirect happens only when the mapping yields a positive campaign id.
            if (Campaign_Id > 0)
            {
                try
                {
                        // Redirect with endResponse true ends the request by throwing; the catch
                        // then flushes and completes the request.
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(lblPhoneNo.Text) + "&SrNo=" + lb.CommandArgument + "&CloseThis=True", true);
                }
                catch (Exception)
                {
                    Response.Flush();
                    HttpContext.Current.ApplicationInstance.CompleteRequest();
                    Response.End();
                }
            }
        }
        catch (Exception)
        {
        }
    }
    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closing manually resets Manual_On for this extension, the same step as the empty
        // first-load case.
        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Manual_On=0 where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'");        
        Response.Redirect("CallWaiting.aspx");
    }
}
