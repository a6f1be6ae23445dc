/*
 * Serves a ticket search page that only runs for a logged-in agent, or for a request carrying a
 * CustomerId whose session already holds agent credentials, in which case it signs that agent in
 * itself. On sign-in it stores the login details, a comma list of viewable queue ids and a comma
 * list of the login plus every subordinate in the session. On the first request it fills the
 * filter drop-downs and page branding from those session values. The search button builds a SQL
 * query by appending one condition per filled filter, limits it to the agent's subordinates'
 * tickets unless the login may view all tickets, sorts by OrderBy and binds the result grid.
 */
using System;
using System.Web.UI;
using System.Data;

public partial class TMSSearchTickets : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no login in the session and no CustomerId in the query string, the request goes
        // back to the login page; Response.Redirect with one argument ends the response, so
        // nothing below runs.
        if (Session["iLoginId"] == null && Request.QueryString["CustomerId"] == null)
        {
            Response.Redirect("~/TMS/TMSLogin.aspx");
        }
        else if (Session["iLoginId"] == null)
        {
            // Here only a CustomerId is present, so the agent is looked up by the Agent_Name and
            // Agent_Pwd session values, with single quotes doubled; missing session values become
            // empty strings through Convert.ToString.
            DataTable dt = FunciotnClassObj.GetData("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + @"' AND Login_Password = '" + Convert.ToString(Session["Agent_Pwd"]).Replace("'", "''") + "'");
            if (dt.Rows.Count > 0)
            {
                Session["iLoginId"] = dt.Rows[0]["Login_Id"].ToString();
                Session["sAgentAccountId"] = dt.Rows[0]["Email_Id"].ToString();
                Session["sLoginName"] = dt.Rows[0]["Login_Name"].ToString();
                Session["iRecordsPerPage"] = dt.Rows[0]["Records_Per_Page"].ToString();
                Session["iRefreshInterval"] = dt.Rows[0]["Refresh_Interval"].ToString();

                // The list starts with "0" so it is never empty; an agent viewing queues 3 and 7
                // gets "0,3,7".
                string sQueueIdList = "0";
                dt = FunciotnClassObj.GetData(@"SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dt.Rows[0]["Login_Id"].ToString());
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sQueueIdList += @"," + dt.Rows[i]["Queue_Id"].ToString();
                }
                Session["sQueueId"] = sQueueIdList;

                // The recursive query starts at this login and follows Manager_Id down to all
                // direct and indirect reports, and FOR XML PATH joins them as ",id" in ascending
                // order; with login 5 managing 9, who manages 12, the prefixed result is
                // "0,5,9,12".
                Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE 
                                         AS 
                                        (
                                             SELECT Login_Id,Login_Name,Manager_Id
                                             FROM TMS_Login_Master
                                             WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) +
                                            @"
                                             UNION ALL 
                                              SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                              FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
												)  SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");
            }
            else
            {
                Response.Redirect("~/TMS/TMSLogin.aspx");
            }
        }
        if (!IsPostBack)
        {
            // The Company_Setup SW_Modules value is passed through EncryptString and parsed as an
            // integer; below 2 the page registers a script that closes the browser window.
            if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", @"this.close();", true);
            }
            // Recomputed on every first load, so sessions that were signed in before reaching this
            // page also get the subordinate list that the search filter at the end depends on.
            Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE 
                                         AS 
                                        (
                                             SELECT Login_Id,Login_Name,Manager_Id
                                             FROM TMS_Login_Master
                                             WHERE Login_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) +
                                @"
                                             UNION ALL 
                                              SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                              FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
												)  SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");

            FunciotnClassObj.BindDropDown(ref Ticket_Status, "SELECT Status_Id,Status_Name FROM TMS_Status_Master ORDER BY Order_No");
            FunciotnClassObj.BindDropDown(ref Ticket_Priority, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master ORDER BY Order_No");
            // When the queue list is just "0", the first condition reads 0 = 0 and every queue is
            // listed.
            FunciotnClassObj.BindDropDown(ref Ticket_Queue, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master WHERE " + Session["sQueueId"].ToString() + " = 0 OR Queue_Id IN (" + Session["sQueueId"].ToString() + ") ORDER BY Queue_Name");
            // Lists the agent and only the agent's active direct reports, one level, unlike the
            // full subordinate list in sManagerOfId; UNION drops duplicate rows.
            FunciotnClassObj.BindDropDown(ref Agent_Name, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " ORDER BY Login_Name");

            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            HyperLink4.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
            HyperLink4.Text = "Developed By " + FunciotnClassObj.DevelopedBy();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = this.Title + " " + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }
    }

    /// <summary>
    /// Sort expression appended to the search query, kept in ViewState so it survives postbacks;
    /// defaults to the ticket start date.
    /// </summary>
    public string OrderBy
    {
        set
        {
            ViewState["OrderBy"] = value;
        }
        get
        {
            if (ViewState["OrderBy"] != null)
                return ViewState["OrderBy"].ToString();
            else
                return "TMS_Ticket_Master.Start_Date";
        }
    }

    protected void LoginStatus2_LoggingOut(object sender, System.Web.UI.WebControls.LoginCancelEventArgs e)
    {

    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        getdata();
    }

    public void getdata()
    {
        // The shown ticket number joins prefix, numeric id and suffix; WHERE 1 = 1 lets every
        // filter below start with AND whether or not earlier filters were added.
        string sSQLquery = @"SELECT Ticket_Prefix + '' + Convert(Varchar,Ticket_Id) + '' + Ticket_Suffix Ticket_Id,Customer_OrderNo,Phone_No,Convert(Varchar,Start_Date,100) [Start_Date],[FROM] + '(' + Start_Mode + ')' Start_Mode,[Subject],Status_Name,Priority_Name,Queue_Name,Login_Name Agent_Name,Convert(Varchar,Last_Updated_On,100) Last_Updated_On FROM TMS_Ticket_Master 
 LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id
LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id
LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id
LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To 

WHERE 1 = 1 ";

        // Single quotes are stripped before the emptiness test, so input made only of quotes and
        // spaces adds no filter.
        if (Ticket_Id.Text.Replace(@"'", "").Trim() != "")
        {
            sSQLquery += " AND Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text.Replace(@"'", "").Trim());
        }

        if (Phone_No.Text.Replace(@"'", "").Trim() != "")
        {
            sSQLquery += " AND Phone_No = '" + Phone_No.Text.Replace(@"'", "").Trim() + "'";
        }

        // This test uses the raw text, so input of only spaces still adds a filter on the trimmed,
        // empty value.
        if (Customer_OrderNo.Text != "")
        {
            sSQLquery += " AND Customer_OrderNo='" + Customer_OrderNo.Text.Replace(@"'", "").Trim() + "'";
        }

        // Only a parsed id above zero filters by customer.
        if (FunciotnClassObj.StringToInt(Customer_id.Text) > 0)
        {
            sSQLquery += " AND Customer_Id = " + FunciotnClassObj.StringToInt(Customer_id.Text);
        }

        if (Start_Date.Text.Trim() != "")
        {
            // Both date bounds are inclusive and are converted by DateToMDY before being quoted
            // into the query.
            sSQLquery += " AND Start_Date >= '" + FunciotnClassObj.DateToMDY(Start_Date.Text.Replace(@"'", "").Trim()) +"'";
        }

        if (Start_Date_to.Text.Trim() != "")
        {
            sSQLquery += " AND Start_Date <= '" + FunciotnClassObj.DateToMDY(Start_Date_to.Text.Replace(@"'", "").Trim()) + "'";
        }

        // Index 0 of each drop-down adds no condition; any later item filters on its value parsed
        // as an integer.
        if (Ticket_Status.SelectedIndex > 0)
        {
            sSQLquery += " AND TMS_Ticket_Master.Status_Id = " + FunciotnClassObj.StringToInt(Ticket_Status.SelectedValue);
        }

        if (Ticket_Priority.SelectedIndex > 0)
        {
            sSQLquery += " AND TMS_Ticket_Master.Priority_Id = " + FunciotnClassObj.StringToInt(Ticket_Priority.SelectedValue);
        }

        if (Ticket_Queue.SelectedIndex > 0)
        {
            sSQLquery += " AND TMS_Ticket_Master.Queue_Id = " + FunciotnClassObj.StringToInt(Ticket_Queue.SelectedValue);
        }

        if (Agent_Name.SelectedIndex > 0)
        {
            sSQLquery += " AND TMS_Ticket_Master.Assigned_To = " + FunciotnClassObj.StringToInt(Agent_Name.SelectedValue);
        }

        // For each of the three radio lists, index 1 requires the flag to be 1, index 2 accepts 0
        // or NULL, and any other index adds nothing.
        if (rdoAssigned.SelectedIndex == 1)
            sSQLquery += " AND TMS_Ticket_Master.isAssigned = 1 ";

        if (rdoAssigned.SelectedIndex == 2)
            sSQLquery += " AND (TMS_Ticket_Master.isAssigned = 0 OR TMS_Ticket_Master.isAssigned IS NULL) ";

        if (rdoClosed.SelectedIndex == 1)
            sSQLquery += " AND TMS_Ticket_Master.isClosed = 1 ";

        if (rdoClosed.SelectedIndex == 2)
            sSQLquery += " AND (TMS_Ticket_Master.isClosed = 0 OR TMS_Ticket_Master.isClosed IS NULL) ";

        if (rdoLocked.SelectedIndex == 1)
            sSQLquery += " AND TMS_Ticket_Master.isChecked = 1 ";

        if (rdoLocked.SelectedIndex == 2)
            sSQLquery += " AND (TMS_Ticket_Master.isChecked = 0 OR TMS_Ticket_Master.isChecked IS NULL) ";

        // Counts this login's row only when Can_View_All_Ticket is 0 or NULL; such agents see
        // unassigned tickets and tickets assigned to themselves or anyone in their subordinate
        // list.
        if (FunciotnClassObj.ExecuteScalar(@"SELECT Count(Can_View_All_Ticket) FROM TMS_Login_Master WHERE (Can_View_All_Ticket=0 OR Can_View_All_Ticket IS NULL) AND Login_Id=" + Session["iLoginId"].ToString()) > 0)
        {
            sSQLquery += " AND (TMS_Ticket_Master.Assigned_To IS NULL OR TMS_Ticket_Master.Assigned_To IN (" + Session["sManagerOfId"].ToString() + ")) ";
        }
        sSQLquery = sSQLquery + @"ORDER BY " + OrderBy;
        DataTable dt = FunciotnClassObj.GetData(sSQLquery);
        // An empty result hides the grid and shows the zero-records message instead of an empty
        // table.
        if (dt.Rows.Count > 0)
        {
            gvSearchResult.Visible = true;
            ShowError.Visible = false;
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        else
        {
            gvSearchResult.Visible = false;
            ShowError.Visible = true;
            ErrorMessage.Text = "0 Record(s) found.";
        }
    }
}
