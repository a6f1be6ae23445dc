/*
 * Shows a signed-in user's ticket dashboard: on first load it counts the tickets that user created
 * in their default queue, split by status type, and clicking a count fills the grid with those
 * tickets. Queueid is read on every request, postbacks included, because getdata builds its filter
 * from it. dtTemp is shared so the row-bound handler can read the same rows the grid was bound to.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
public partial class TMS_TMSUserDashboard : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the latest query result; gvSearchResult_RowDataBound indexes it by grid row, so it
    /// must be the table most recently bound to the grid.
    /// </summary>
    DataTable dtTemp = new DataTable();
    int Queueid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["iLoginId"] == null)
        {
            Response.Redirect("~/TMS/TMSLogin.aspx");
        }
        // Runs before the postback check so the link-click handlers also get the queue filter.
        Queueid = FunciotnClassObj.StringToInt(FunciotnClassObj.ExecuteScalarString("SELECT Default_Queue from TMS_Login_Master where Login_id=" + Convert.ToString(Session["iLoginId"])));
        if (!IsPostBack)
        {
            string sqlQry;
            // Each SUM of a CASE adds 1 per matching ticket, giving one row of three counts;
            // statuses Initial, Initial and Final yield 2, 1 and 0.
            sqlQry = "SELECT [Initial Status]= sum(case when Status_Type='Initial Status' then 1 else 0 end ), [Final Status]=sum(case when Status_Type='Final Status' then 1 else 0 end ), [Non Final Status]=sum(case when Status_Type='Non Final Status' then 1 else 0 end ) FROM TMS_Ticket_Master  LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To WHERE TMS_Ticket_Master.Queue_Id IN (" + Queueid + ")  AND Ticket_Created_By=" + Convert.ToString(Session["iLoginId"]);
            dtTemp = FunciotnClassObj.GetData(sqlQry);
            // With no matching tickets the sums come back as DBNull, and Convert.ToString turns
            // that into an empty string, so the counters show blank rather than 0.
            if (dtTemp.Rows.Count > 0)
            {
                InitialStatus.InnerText = Convert.ToString(dtTemp.Rows[0]["Initial Status"]);
                FinalStatus.InnerText = Convert.ToString(dtTemp.Rows[0]["Final Status"]);
                NonFinalStatus.InnerText = Convert.ToString(dtTemp.Rows[0]["Non Final Status"]);
            }
            // The session value is in minutes, so 5 becomes 300000 ms; a zero or negative value
            // leaves the timer off.
            if (FunciotnClassObj.StringToInt(Session["iRefreshInterval"].ToString()) * 60000 > 0)
            {
                Timer1.Interval = FunciotnClassObj.StringToInt(Session["iRefreshInterval"].ToString()) * 60000;
                Timer1.Enabled = true;
            }
            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = "Ticket Management System : " + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }
        // Checked on every request; when the converted module value is below 2, the registered
        // script closes the browser window.
        if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {

    }
    public void getdata(String StatusType)
    {
        string sqlQry;
        // The TOP limit comes from the session, and prefix, number and suffix are joined into one
        // display ticket id.
        sqlQry = "SELECT TOP "+ FunciotnClassObj.StringToInt(Session["iRecordsPerPage"].ToString()) +" Ticket_Prefix + '' + Convert(Varchar,Ticket_Id) + '' + Ticket_Suffix Ticket_Id,Phone_No,Convert(Varchar,Start_Date,100) [Start_Date],[FROM] + '(' + Start_Mode + ')' Start_Mode,[Subject],Status_Name,Priority_Name,Queue_Name,Login_Name Assigned_To,Convert(Varchar,Last_Updated_On,100) Last_Updated_On,Read_Date,Last_Updated_By,Convert(Varchar,FollowUpDate,103) FollowUpDate " +
        " FROM TMS_Ticket_Master " +
        " LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id " +
        " LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id " +
        " LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id " +
        " LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To " +
        " WHERE TMS_Ticket_Master.Queue_Id IN (" + Queueid + ") ";
        // Single quotes are doubled so the status text stays a single SQL string literal.
        sqlQry = sqlQry + " AND Status_Type='" + (StatusType ?? "").Replace("'", "''") + "'";
        sqlQry = sqlQry + " AND Ticket_created_By=" + Convert.ToString(Session["iLoginId"]);
        // SQL Server sorts NULLs first in ascending order, so tickets with no Read_Date come
        // first.
        sqlQry = sqlQry + " ORDER BY  Read_Date";
        dtTemp = FunciotnClassObj.GetData(sqlQry);
        if (dtTemp.Rows.Count > 0)
        {
            this.gvSearchResult.Visible = true;
            this.ShowError.Visible = false;
            gvSearchResult.DataSource = dtTemp;
            gvSearchResult.DataBind();

        }
        else
        {
            this.gvSearchResult.Visible = false;
            this.ShowError.Visible = true;
            this.ErrorMessage.Text = "0 Record(s) found.";
        }
    }
    protected void gvSearchResult_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // A ticket is shown in bold when it has no read date but is assigned to someone.
            if (dtTemp.Rows[e.Row.RowIndex]["Read_Date"].ToString() == "" && dtTemp.Rows[e.Row.RowIndex]["Assigned_To"].ToString() != "")
            { e.Row.Font.Bold = true; }
        }
    }
    /// <summary>
    /// Each link passes the exact Status_Type text that the counts query uses, so the grid lists
    /// the tickets behind that counter.
    /// </summary>
    protected void lnkinitialstatus_Click(object sender, EventArgs e)
    {
        getdata("Initial Status");
    }
    protected void lnkfinalstatus_Click(object sender, EventArgs e)
    {
        getdata("Final Status");
    }
    protected void lnknonfinalstatus_Click(object sender, EventArgs e)
    {
        getdata("Non Final Status");
    }
}
