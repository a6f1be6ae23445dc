/*
 * Code-behind for a ticket dashboard page. It shows the logged-in user's tickets grouped by status
 * type, with counts, in a grid that a timer refreshes. Page_Load checks the session and sets up
 * the controls once. Each link, radio button or timer tick then calls getdata, which runs SQL
 * through FunciotnClassObj and binds the result to the grid. getdata and DashBoardCount both store
 * their result in the dtTemp field, and the row-binding handler reads the grid's rows from dtTemp.
 * Users with the Can_Assign_Ticket flag also get bulk assign and bulk status-change actions over
 * the rows they check.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.DataVisualization.Charting;

public partial class TMS_Default : System.Web.UI.Page
{
    /// <summary>
    /// Helper for SQL, type conversion and logging that every handler here uses.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the most recent query result. gvSearchResult_RowDataBound indexes it by grid row, so
    /// it has to be the table that was just bound.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Sort column appended after Read_Date in getdata. It is kept in ViewState so it survives
    /// postbacks, and it defaults to the ticket id.
    /// </summary>
    public string OrderBy
    {
        get
        {
            if (ViewState["OrderBy"] != null)
                return ViewState["OrderBy"].ToString();
            return " TMS_Ticket_Master.Ticket_Id ";
        }
        set { ViewState["OrderBy"] = value; }
    }

    /// <summary>
    /// Status type currently listed in the grid, kept in ViewState. Timer ticks and status updates
    /// reload it. It defaults to "Initial Status".
    /// </summary>
    public string StatusType
    {
        get
        {
            if (ViewState["StatusType"] != null)
                return ViewState["StatusType"].ToString();
            return "Initial Status";
        }
        set { ViewState["StatusType"] = value; }
    }

    /// <summary>
    /// Sends the user to the login page when no login id is in session. Setup runs only on the
    /// first request. The module check at the end runs on every request, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["iLoginId"] == null)
        {
            Response.Redirect("~/TMS/TMSLogin.aspx");
        }
        if (!IsPostBack)
        {
            // The session interval is in minutes and Timer1.Interval is in milliseconds. For
            // example, 5 becomes 300000. A zero or negative result leaves the timer untouched.
            if (FunciotnClassObj.StringToInt(Session["iRefreshInterval"].ToString()) * 60000 > 0)
            {
                Timer1.Interval = FunciotnClassObj.StringToInt(Session["iRefreshInterval"].ToString()) * 60000;
                Timer1.Enabled = true;
            }
            // A single chained assignment. The user's Can_Assign_Ticket flag, with NULL treated as
            // false, sets the visibility of the grid's second column and of all the assign and
            // status controls together.
            gvSearchResult.Columns[1].Visible = lblStatus.Visible = ddlStatus.Visible =  btnupdateStatus.Visible= Label1.Visible = ddlAssignTo.Visible = ddlTMSGroupId.Visible = btnAssign.Visible = Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT ISNULL(Can_Assign_Ticket,'false') FROM TMS_Login_Master WHERE Login_Id=" + Session["iLoginId"].ToString()));
            // The dropdowns are filled only for users who can see them. The assign list holds
            // non-user logins, ordered by group name and then login name.
            if (ddlAssignTo.Visible)
            {
                FunciotnClassObj.BindDropDown(ref ddlTMSGroupId, "SELECT TMS_Group_Id,TMS_Group_Name FROM TMS_Group_Master ORDER BY 2 ");
                FunciotnClassObj.BindDropDown(ref ddlAssignTo, "SELECT Login_Id,Login_Name,TMS_Group_Name FROM TMS_Login_Master LEFT JOIN TMS_Group_Master ON TMS_Group_Master.TMS_Group_Id =TMS_Login_Master.TMS_Group_Id where (TMS_Login_Master.ISUser=0 or TMS_Login_Master.ISUser is null) ORDER BY 3,2 ");
                FunciotnClassObj.BindDropDown(ref ddlStatus, "SELECT Status_id,Status_Name FROM TMS_Status_Master where isActive=1 order by 2");
            }
            DashBoardCount();
            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = "Ticket Management System : " + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

        }
        // The SW_Modules value from Company_Setup goes through EncryptString and is converted to a
        // number. If that number is below 2, a client script that closes the window is registered
        // and the rest of the load is skipped.
        if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
        {
            string Script = "this.close();";
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", Script, true);
            return;
        }
    }

    /// <summary>
    /// Reloads the grid for the current status type with no creator filter, so a creator filter
    /// chosen earlier is dropped on refresh.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        getdata(StatusType,"");
    }

    /// <summary>
    /// Sets the logout page URL before logging out completes, and passes the session's login id as
    /// a query parameter.
    /// </summary>
    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        string SessionId = Convert.ToString(Session["iLoginId"]);
        LoginStatus2.LogoutPageUrl = "TMSLogin.aspx?Action=Logout&LoginId=" + SessionId + "";
    }

    /// <summary>
    /// Builds the ticket query from session values and binds the result. An empty UserId means
    /// tickets from any creator. Otherwise only tickets created by that id are listed.
    /// </summary>
    public void getdata(string StatusType, string UserId)
    {
        // The page size becomes a TOP clause, so only the first page of rows is ever fetched.
        int RecordsPerPage = FunciotnClassObj.StringToInt(Session["iRecordsPerPage"].ToString());
        string SelectQuery;
        SelectQuery = "SELECT TOP " + RecordsPerPage + " Ticket_Prefix + '' + Convert(Varchar,Ticket_Id) + '' + Ticket_Suffix Ticket_Id,Phone_No, CONVERT(char(11),Start_Date,101)+ CONVERT(CHAR(5),Start_Date,114)   [Start_Date],[FROM] + '(' + Start_Mode + ')' Start_Mode,[Subject],Status_Name,Priority_Name,Queue_Name,Login_Name Assigned_To, CONVERT(char(11),Last_Updated_On,101)+ CONVERT(CHAR(5),Last_Updated_On,114) Last_Updated_On,Read_Date,Last_Updated_By,Convert(Varchar,FollowUpDate,103) FollowUpDate FROM TMS_Ticket_Master " +
                     " LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To WHERE TMS_Ticket_Master.Queue_Id IN (" + Convert.ToString(Session["sQueueId"]) + ") ";
        // The count is above zero when the user's Can_View_All_Ticket is 0 or NULL. Those users
        // see only unassigned tickets and tickets assigned to ids in sManagerOfId.
        if (FunciotnClassObj.ExecuteScalar("SELECT Count(Can_View_All_Ticket) FROM TMS_Login_Master WHERE (Can_View_All_Ticket=0 OR Can_View_All_Ticket IS NULL) AND Login_Id=" + Session["iLoginId"].ToString()) > 0)
        {
            SelectQuery = SelectQuery + " AND (TMS_Ticket_Master.Assigned_To IS NULL OR TMS_Ticket_Master.Assigned_To IN (" + Session["sManagerOfId"].ToString() + ")) ";
        }
        // Single quotes in the status type are doubled so the value stays inside its SQL string
        // literal.
        SelectQuery += " AND Status_Type='" + StatusType.Replace("'", "''") + "'";

        if (UserId != "")
        {
            SelectQuery += " AND Ticket_Created_By=" + FunciotnClassObj.StringToInt(UserId) + "";
        }

        // In SQL Server, NULLs sort first in ascending order, so tickets with no Read_Date come
        // before read ones. OrderBy breaks ties.
        SelectQuery += " ORDER BY  Read_Date," + OrderBy;

        dtTemp = FunciotnClassObj.GetData(SelectQuery);
        // An empty result hides the grid and shows a zero-records message in its place.
        if (dtTemp.Rows.Count > 0)
        {
            gvSearchResult.Visible = true;
            ShowError.Visible = false;
            gvSearchResult.DataSource = dtTemp;
            gvSearchResult.DataBind();            
        }
        else
        {
            gvSearchResult.Visible = false;
            ShowError.Visible = true;
            ErrorMessage.Text = "0 Record(s) found.";
        }
        
      
    }

    /// <summary>
    /// Fills two sets of counters, one for all visible tickets and one for tickets created by the
    /// current user. It uses the same queue and visibility filters as getdata.
    /// </summary>
    private void DashBoardCount()
    {
        // Each CASE returns 1 for a matching status type, so each SUM counts the tickets of one
        // type. An aggregate with no GROUP BY always returns one row.
        string SelectQuery = " SELECT" +
                             " [Initial Status]= sum(case when Status_Type='Initial Status' then 1 else 0 end ), " +
                             " [Final Status]=sum(case when Status_Type='Final Status' then 1 else 0 end )," +
                             " [Non Final Status]=sum(case when Status_Type='Non Final Status' then 1 else 0 end )" +
                             " FROM TMS_Ticket_Master" +
                             " LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id" +
                             " LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id" +
                             " LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id" +
                             " LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To WHERE TMS_Ticket_Master.Queue_Id IN (" + Convert.ToString(Session["sQueueId"])+")";

        if (FunciotnClassObj.ExecuteScalar("SELECT Count(Can_View_All_Ticket) FROM TMS_Login_Master WHERE (Can_View_All_Ticket=0 OR Can_View_All_Ticket IS NULL) AND Login_Id=" + Session["iLoginId"].ToString()) > 0)
        {
            SelectQuery = SelectQuery + " AND (TMS_Ticket_Master.Assigned_To IS NULL OR TMS_Ticket_Master.Assigned_To IN (" + Session["sManagerOfId"].ToString() + ")) ";
        }

        dtTemp = FunciotnClassObj.GetData(SelectQuery);
        if (dtTemp.Rows.Count > 0)
        {
            // With no matching tickets the SUMs are NULL, which Convert.ToString shows here as
            // empty text.
            InitialStatus.InnerText = Convert.ToString(dtTemp.Rows[0]["Initial Status"]);
            FinalStatus.InnerText = Convert.ToString(dtTemp.Rows[0]["Final Status"]);
            NonFinalStatus.InnerText = Convert.ToString(dtTemp.Rows[0]["Non Final Status"]);
        }

        // Reuses the filtered query and narrows it to tickets the current user created. This gives
        // the per-user counters.
        SelectQuery = SelectQuery + " AND Ticket_Created_By=" + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"]));
        dtTemp = FunciotnClassObj.GetData(SelectQuery);
        if (dtTemp.Rows.Count > 0)
        {
            // An empty value from a NULL sum is shown as "0".
            InitialStatusUser.InnerText = Convert.ToString(dtTemp.Rows[0]["Initial Status"]) == "" ? "0" : Convert.ToString(dtTemp.Rows[0]["Initial Status"]);
            NonFinalStatusUser.InnerText = Convert.ToString(dtTemp.Rows[0]["Non Final Status"]) == "" ? "0" : Convert.ToString(dtTemp.Rows[0]["Non Final Status"]);
            FinalStatusUser.InnerText = Convert.ToString(dtTemp.Rows[0]["Final Status"]) == "" ? "0" : Convert.ToString(dtTemp.Rows[0]["Final Status"]);
        }   
    }

    protected void gvSearchResult_Sorting(object sender, GridViewSortEventArgs e)
    {
    }

    //Check / Uncheck All Records
    protected void Select_All_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header checkbox state to the "select" checkbox in every grid row.
        CheckBox SelectAll = (CheckBox)sender;
        foreach (GridViewRow row in gvSearchResult.Rows)
        {
            CheckBox Select = (CheckBox)row.FindControl("select");
            if (Select != null)
            {
                Select.Checked = SelectAll.Checked;
            }
        }
    }
    
    //Assign To Engine
    protected void btnAssign_Click(object sender, EventArgs e)
    {
        // Index 0 of ddlAssignTo counts as no agent chosen.
        String UpdateQuery = "";
        if (ddlAssignTo.SelectedIndex>0)
        {
            int i = 0;
            foreach (GridViewRow row in gvSearchResult.Rows)
            {
                // Each checked row's checkbox ToolTip carries the ticket id. The id is used for
                // the action log, the UPDATE's WHERE clause and the conversation entry.
                CheckBox Select = (CheckBox)row.FindControl("select");
                if (Select != null)
                {
                    if (Select.Checked)
                    {
                        // The assignment is logged before the ticket row is updated.
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Select.ToolTip), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Assigned", "Ticket Assigned to " + ddlAssignTo.SelectedItem.Text);

                        UpdateQuery = "UPDATE TMS_Ticket_Master SET " +
                                      "isAssigned = 1," +
                                      "Assigned_To =" + FunciotnClassObj.StringToInt(ddlAssignTo.SelectedValue) + "," +
                                      "Assigned_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + "" +
                                      ",Assigned_On = GETDATE()";

                        UpdateQuery = UpdateQuery + ",Last_Updated_By =" + Session["iLoginId"].ToString() +
                                       ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + FunciotnClassObj.StringToInt(Select.ToolTip);

                        FunciotnClassObj.ExecuteCommand(UpdateQuery);

                        FunciotnClassObj.AddTicketConversation
                        ("Assigne/Re-Assigne Bulk", Select.ToolTip, "",
                         "0", Session["sLoginName"].ToString(),
                         ddlAssignTo.SelectedItem.Text, "", "",
                         ddlAssignTo.Text.Replace("'", "").Trim(), "",
                         "0", "0", "0", Session["iLoginId"].ToString(), "None", "None", "0", "0");
                        // Counts the processed tickets for the message shown after the loop.
                        i++;
                    }
                }
            }
             ShowError.Visible = true;
             ErrorMessage.Text = i + " Ticket(s) assigned to ." + ddlAssignTo.SelectedItem.Text;
        }
        else
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Please select an agent name.";

        }
    }

    //On Group Change Changing Login
    protected void ddlTMSGroupId_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Replaces the assignee list with logins from the chosen group only, ordered by name.
        FunciotnClassObj.BindDropDown(ref ddlAssignTo, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE TMS_Group_Id= " + FunciotnClassObj.StringToInt(ddlTMSGroupId.SelectedValue) + " ORDER BY 2 ");
    }

    protected void btnupdateStatus_Click(object sender, EventArgs e)
    {
        string UpdateQuery = "";
        // Index 0 of ddlStatus counts as no status chosen.
        if (ddlStatus.SelectedIndex > 0)
        {            
            int i = 0;
            foreach (GridViewRow row in gvSearchResult.Rows)
            {
                CheckBox Select = (CheckBox)row.FindControl("select");
                if (Select != null)
                {
                    if (Select.Checked)
                    {
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Select.ToolTip), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Status Changed", "Ticket Status :" + ddlStatus.SelectedItem.Text);

                        UpdateQuery = "UPDATE TMS_Ticket_Master SET Status_Id = " + FunciotnClassObj.StringToInt(ddlStatus.SelectedValue);

                        // Setting Read_Date here as well marks the ticket as read. The row-binding
                        // handler then stops showing it in bold.
                        UpdateQuery = UpdateQuery + ",Last_Updated_By =" + Session["iLoginId"].ToString() +
                                       ",Last_Updated_On = GETDATE(),Read_Date=GETDATE() WHERE Ticket_Id= " + FunciotnClassObj.StringToInt(Select.ToolTip);

                          FunciotnClassObj.ExecuteCommand(UpdateQuery);

                        // Passes the chosen status id to the conversation entry. The assignee
                        // fields come from ddlAssignTo's current selection.
                        FunciotnClassObj.AddTicketConversation
                        ("Status Changed Bulk", Select.ToolTip, "",
                         "0", Session["sLoginName"].ToString(),
                         ddlAssignTo.SelectedItem.Text, "", "",
                         ddlAssignTo.Text.Replace("'", "").Trim(), "",
                         ddlStatus.SelectedValue, "0", "0", Session["iLoginId"].ToString(), "None", "None", "0", "0");
                        i++;
                    }
                }
            }
            ShowError.Visible = true;
            ErrorMessage.Text = i + " Ticket(s) updated with Status : " + ddlStatus.SelectedItem.Text;
            // DashBoardCount overwrites dtTemp. getdata therefore has to run after it, so that
            // dtTemp matches the rebound grid.
            DashBoardCount();
            getdata(StatusType, "");
        }
        else
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Please select Status.";
            ddlStatus.Focus();
        }
    }

    /// <summary>
    /// Shows in bold each row that has an assignee but no Read_Date. It reads dtTemp at the grid
    /// row's index, so it assumes the rows are bound from dtTemp in the same order.
    /// </summary>
    protected void gvSearchResult_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (dtTemp.Rows[e.Row.RowIndex]["Read_Date"].ToString() == "" && dtTemp.Rows[e.Row.RowIndex]["Assigned_To"].ToString()!="")
            {
                e.Row.Font.Bold = true;
            }
        }
    }

    /// <summary>
    /// Lists the current status type for every creator.
    /// </summary>
    protected void RadioButton1_CheckedChanged(object sender, EventArgs e)
    {
        getdata(StatusType, "");
    }

    /// <summary>
    /// Lists the current status type for tickets created by the logged-in user.
    /// </summary>
    protected void RadioButton2_CheckedChanged(object sender, EventArgs e)
    {
        getdata(StatusType, Convert.ToString(Session["iLoginId"]));
    }

    /// <summary>
    /// Does nothing while RadioButton2 is checked. The other status links have no such check.
    /// </summary>
    protected void lnkinitialstatus_Click1(object sender, EventArgs e)
    {
        if (!RadioButton2.Checked)
        {
            StatusType = "Initial Status";
            getdata(StatusType, "");
        }
    }

    protected void lnknonfinalstatus_Click1(object sender, EventArgs e)
    {
        StatusType = "Non Final Status";
        getdata(StatusType, "");
    }

    protected void lnkfinalstatus_Click1(object sender, EventArgs e)
    {
        StatusType = "Final Status";
        getdata(StatusType, "");
    }
    /// <summary>
    /// Sets the status type and limits the list to tickets created by the logged-in user.
    /// </summary>
    protected void lnkInitialStatusUser_Click(object sender, EventArgs e)
    {
        StatusType = "Initial Status";
        getdata(StatusType, Convert.ToString(Session["iLoginId"]));
    }
    protected void lnknonfinalstatusUser_Click(object sender, EventArgs e)
    {
        StatusType = "Non Final Status";
        getdata(StatusType, Convert.ToString(Session["iLoginId"]));
    }
}
