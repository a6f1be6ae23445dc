/*
 * Lets a user pick ticket report filters and opens the chosen report in a new browser window. On
 * the first load it registers the page's menu entry, checks the user's rights and fills the
 * process and agent lists. Submit builds a query string from the filters that were filled in, and
 * Reset puts every filter back to its default.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;

public partial class TicketReport : MyDataPage
{
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The insert runs only when no menu row named 'Ticket Reports' exists, so repeated
            // first loads add no duplicate entry.
            FunctionClassObj.ExecuteCommand("if not exists(SELECT Menu_Name FROM Menu_Master WHERE Menu_Name = 'Ticket Reports') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Left_Icon_Url) Values('TicketReport.aspx','Ticket Reports','Report','31','')");           
            // The rights labels are passed by ref so the check can set the add, edit and delete
            // rights for this page.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight); //Check for user Authentication
            // Single quotes in the session user id are doubled before it is joined into the SQL
            // text.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Process = 'True' ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master WHERE Answer_Email = 1 ORDER BY Admin_Agent_Master.Agent_Name");
        }

        // This sits outside the postback check, so it also runs on postbacks.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }


    protected void btnSubmit_Click(object sender, EventArgs e)
    {       
        StringBuilder sbWhere = new StringBuilder();

        // A filter is added only when its value is set. The process and ticket id count only when
        // StringToInt gives a number above zero.
        if (FunctionClassObj.StringToInt(Process_Name.SelectedValue) > 0)
            sbWhere.Append("&Process=" + Process_Name.SelectedValue);

        if (FunctionClassObj.StringToInt(Ticket_Id.Text) > 0)
            sbWhere.Append("&TicketId=" + FunctionClassObj.StringToInt(Ticket_Id.Text));

        if (!String.IsNullOrEmpty(Email_From.Text))
            sbWhere.Append("&FromEmail=" + HttpUtility.UrlEncode(Email_From.Text.Replace("'", "").Trim()).Replace("%40", "@"));

        if (FunctionClassObj.IsDate(From_Date.Text.Trim()) == true)
            sbWhere.Append("&FromDate=" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue);

        if (FunctionClassObj.IsDate(To_Date.Text.Trim()) == true)
            sbWhere.Append("&ToDate=" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue);

        // "--Select--" is the list's placeholder and means no agent filter.
        if (Agent_Name.SelectedValue != "--Select--")
            sbWhere.Append("&AgentName=" + HttpUtility.UrlEncode(Agent_Name.SelectedValue).Replace("'", "%27"));       

        AddUserLog("Ticket Report Generated : " + rdoReportType.SelectedValue);
        // The report window receives every filter as a query-string pair; the email and agent
        // values are URL-encoded so that an "&" or "'" in them does not change the URL or the
        // script string.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script0", "window.open('../TicketReports/Report.aspx?Report=" + rdoReportType.SelectedValue + sbWhere.ToString() + "','TicketReport','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Each chained assignment gives every control in it the same value.
        Process_Name.SelectedValue = Agent_Name.SelectedValue = "--Select--";
        From_Date.Text = To_Date.Text = Ticket_Id.Text = Email_From.Text = string.Empty;
        ddlFromhh.SelectedValue = ddlfrommm.SelectedValue = ddltohh.SelectedValue = ddlTomm.SelectedValue = "00";
    }
}
