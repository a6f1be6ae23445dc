/*
 * Builds, runs and shows a dashboard grid whose SQL is composed from rows in Dashboard_Master and
 * Dashboard_Details. On the first request, Page_Load reruns the query kept in Session["Search"].
 * When a DashboardId is given, it loads that dashboard's settings, finds the next auto-popup
 * dashboard with a higher id, and opens it in a new window. GetDashBoard(id, condition) writes the
 * finished query to lblQueryTxt and the session. The parameterless GetDashBoard() executes that
 * text and binds the grid. The timer and the refresh button call it again, and the edit command
 * opens the contact editor for the clicked row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_Dashboard : System.Web.UI.Page
{
    /// <summary>
    /// Every database read on this page goes through this object.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtDashBoardList = new DataTable();
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// These fields are rebuilt inside GetDashBoard(string,string) on each call, so nothing
    /// composed on one request carries over to the next.
    /// </summary>
    String fieldsNames = "";
    string search = "";
    string criteriaCondition = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request loads settings; timer ticks and button postbacks just rerun the
        // query already held in lblQueryTxt.
        if (!IsPostBack)
        {
            // Session["Search"] is the last query composed by GetDashBoard(string,string); copying
            // it into the label lets the parameterless GetDashBoard() run it.
            if (Session["Search"] != null)
            {
                lblQueryTxt.Text = Session["Search"].ToString();
                GetDashBoard();
            }
            if (Request.QueryString["DashboardId"] != null)
            {
                int requestedDashboardId;
                // TryParse yields 0 for a missing or non-numeric id, so dashboardId is always a
                // digit string; for example "abc" becomes "0" and dashboard 0 is looked up.
                int.TryParse(Request.QueryString["DashboardId"].ToString(), out requestedDashboardId);
                string dashboardId = requestedDashboardId.ToString();
                DataTable dtTemp = FunctionClassObj.GetData("SELECT Dashboard_Name,Process_Id,IsEditable,Refresh_Interval FROM Dashboard_Master WHERE Dashboard_Id = '" + dashboardId + "'");
                // The heading, editable flag and refresh interval are set only when the dashboard
                // row exists; otherwise the controls keep their markup defaults.
                if (dtTemp.Rows.Count > 0)
                {
                    Process_Id.Text = dtTemp.Rows[0]["Process_Id"].ToString();
                    FunctionClassObj.SelectValue(ref IsEditable, dtTemp.Rows[0]["IsEditable"].ToString());
                    // The heading reads "process name : dashboard name", with the process name
                    // fetched by the dashboard's Process_Id.
                    Title += lblDashboardHeading.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE PId = '" + dtTemp.Rows[0]["Process_Id"].ToString() + "'") + " : " + dtTemp.Rows[0]["Dashboard_Name"].ToString();
                    // Refresh_Interval is in seconds and Timer.Interval is in milliseconds, so 30
                    // becomes 30000; a value of 0 leaves the timer's interval unchanged.
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Refresh_Interval"].ToString()) != 0)
                    {
                        Timer1.Interval = FunctionClassObj.StringToInt(dtTemp.Rows[0]["Refresh_Interval"].ToString()) * 1000;
                    }
                }
                DataTable dtTemp1 = new DataTable();
                // A UserId of "1" sees every auto-popup dashboard; any other user sees only
                // dashboards linked to them in Dashboard_User.
                if (Convert.ToString(Session["UserId"]) != "1") //for another user
                {
                    // The Dashboard_Id > current filter and the ascending order make the first row
                    // the next auto-popup dashboard; with current 4 and auto-popup ids 2, 7 and 9,
                    // the result is 7.
                    dtTemp1 = FunctionClassObj.GetData("SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master JOIN Dashboard_User ON Dashboard_User.Dashboard_Id = Dashboard_Master.Dashboard_Id WHERE Auto_Popup = 1 AND User_Id = '" + Convert.ToString(Session["UserId"]) + "' AND Dashboard_Master.Dashboard_Id > " + dashboardId + " ORDER BY Dashboard_Master.Dashboard_Id");
                }
                else   //for admin
                {
                    dtTemp1 = FunctionClassObj.GetData("SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master WHERE Auto_Popup = 1 AND Dashboard_Master.Dashboard_Id > " + dashboardId + " ORDER BY Dashboard_Id");
                }
                if (dtTemp1.Rows.Count > 0)
                {
                    // Only the first row is used; GetDashBoard(string,string) composes that
                    // dashboard's query and opens it in its own window.
                    GetDashBoard(dtTemp1.Rows[0]["Dashboard_Id"].ToString(), "");
                }
            }
        }

        // Action is checked on every request, postbacks included, and its presence always disables
        // the refresh timer.
        if (Request.QueryString["Action"] != null)
        {
            switch (Convert.ToString(Request.QueryString["Action"]))
            {
                case "OpenPopup":
                    String adminUrl = Convert.ToString(Request.QueryString["URL"]);
                    // The URL is passed to window.open only when IsWebUrl accepts it, and it is
                    // escaped so it stays inside the quoted script literal.
                    if (IsWebUrl(adminUrl))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('" + HttpUtility.JavaScriptStringEncode(adminUrl) + "','ContactMaster','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
                    }
                    break;
            }
            Timer1.Enabled = false;
        }
        // Title is reassigned on every request from whatever heading the label holds at this
        // point.
        Title = ": Dashboard : " + lblDashboardHeading.Text;
    }

    private static bool IsWebUrl(string url)
    {
        Uri uri;
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url.Trim(), UriKind.RelativeOrAbsolute, out uri))
        {
            return false;
        }
        if (uri.IsAbsoluteUri)
        {
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }
        // For a relative URL, only the text before the first '/', '?' or '#' is checked for a
        // colon; "Contact.aspx?t=1:2" gives the head "Contact.aspx", which has no colon, so it
        // passes.
        int end = url.IndexOfAny(new[] { '/', '?', '#' });
        string head = end < 0 ? url : url.Substring(0, end);
        return head.IndexOf(':') < 0;
    }

    #region fill Datagrid
    /// <summary>
    /// Runs the SQL held in lblQueryTxt, binds the grid and shows the grid controls; the first
    /// column is shown only when IsEditable is checked.
    /// </summary>
    public void GetDashBoard()
    {
        dgvDashboard.DataSource = FunctionClassObj.GetData(lblQueryTxt.Text);
        dgvDashboard.DataBind();
        pauseButton.Visible = refreshButton.Visible = true;
        lblDashboardHeading.Visible = dgvDashboard.Visible = true;
        dgvDashboard.Columns[0].Visible = IsEditable.Checked;
    }

    
    #endregion

    #region Method Declaration
    /// <summary>
    /// Composes the dashboard query in this order: select list, FROM and joins, WHERE with
    /// criteria, the caller's condition, branch limits, GROUP BY, then ORDER BY. Rows[0] is read
    /// without a count check, so an id with no Dashboard_Master row throws.
    /// </summary>
    public void GetDashBoard(string sDashboardId, string searchCondition)
    {
        DataTable dtxx = FunctionClassObj.GetData("SELECT Dashboard_Id,Dashboard_Name,Process_Id,Refresh_Interval,Only_Last_Call_Log FROM Dashboard_Master WHERE Dashboard_Id = '" + sDashboardId + "'");
        lblDashboardHeading.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE PId = '" + dtxx.Rows[0]["Process_Id"].ToString() + "'") + " : " + dtxx.Rows[0]["Dashboard_Name"].ToString();
        if (FunctionClassObj.StringToInt(dtxx.Rows[0]["Refresh_Interval"].ToString()) != 0)
        {
            Timer1.Interval = FunctionClassObj.StringToInt(dtxx.Rows[0]["Refresh_Interval"].ToString()) * 1000;
        }
        DataTable dtxxx = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Criteria,Visible_Field FROM Dashboard_Details WHERE Dashboard_Id = '" + sDashboardId + "'");
        // Only visible detail rows feed the select list and GROUP BY; criteria and ORDER BY read
        // every detail row in dtxxx.
        DataTable dtTemp = FunctionClassObj.FilterRecords(dtxxx, "Visible_Field = 1");
        fieldsNames = "";
        // Each visible row adds one expression plus an optional alias, separated by commas. For
        // example, Amount with Function_Name SUM and no display name gives "SUM(Amount)
        // Amount_SUM"; with Display_Name Total it gives "SUM(Amount)  [Total]".
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            // A "--Formula" row contributes its Field_Formula text unchanged.
            if (dtTemp.Rows[i]["Field_Name"].ToString() == "--Formula")
            {
                fieldsNames = fieldsNames + " " + dtTemp.Rows[i]["Field_Formula"].ToString();
            }
            else
            {
                // These three time fields use CONVERT style 13, which keeps the time of day, while
                // other Date Time fields use style 101, a date only. Without a display name, the
                // field name becomes the alias, so the converted column keeps a name.
                if (dtTemp.Rows[i]["Field_Name"].ToString() == "Start_Time" || dtTemp.Rows[i]["Field_Name"].ToString() == "Pick_Time" || dtTemp.Rows[i]["Field_Name"].ToString() == "End_Time")
                {
                    fieldsNames += "Convert(varchar," + dtTemp.Rows[i]["Field_Name"].ToString() + ",13) ";
                    if (string.IsNullOrEmpty(dtTemp.Rows[i]["Display_Name"].ToString()))
                    {
                        fieldsNames += dtTemp.Rows[i]["Field_Name"].ToString();
                    }
                }
                else
                {
                    if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        fieldsNames += "Convert(varchar," + dtTemp.Rows[i]["Field_Name"].ToString() + ",101) ";
                        if (string.IsNullOrEmpty(dtTemp.Rows[i]["Display_Name"].ToString()))
                        {
                            fieldsNames += dtTemp.Rows[i]["Field_Name"].ToString();
                        }
                    }
                    else
                    {
                        if (dtTemp.Rows[i]["Function_Name"].ToString() != "--Select--")
                        {
                            fieldsNames = fieldsNames + dtTemp.Rows[i]["Function_Name"].ToString().ToString() + "(" + dtTemp.Rows[i]["Field_Name"].ToString() + ") ";
                            if (string.IsNullOrEmpty(dtTemp.Rows[i]["Display_Name"].ToString()))
                            {
                                // The default alias drops '.', '[' and ']'; for example
                                // "Process_7_Log.Amount" with COUNT becomes
                                // "Process_7_LogAmount_COUNT".
                                fieldsNames = fieldsNames + dtTemp.Rows[i]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "") + "_" + dtTemp.Rows[i]["Function_Name"].ToString();
                            }
                        }
                        else
                        {
                            fieldsNames += dtTemp.Rows[i]["Field_Name"].ToString();
                        }
                    }
                }
            }
            // The emptiness test trims Display_Name, but the untrimmed text is used inside the
            // brackets.
            if (!string.IsNullOrEmpty(dtTemp.Rows[i]["Display_Name"].ToString().Trim()))
            {
                fieldsNames = fieldsNames + " [" + dtTemp.Rows[i]["Display_Name"].ToString() + "]";
            }

            if (i < dtTemp.Rows.Count - 1)
            {
                fieldsNames += ",";
            }
        }

        // "1 = 1" seeds the condition so every later clause can begin with AND; users other than
        // "1" are also limited to their own User_Id.
        criteriaCondition = "1 = 1 ";
        if (Session["UserId"].ToString() != "1")
        {
            criteriaCondition = criteriaCondition + " AND User_Id =" + Session["UserId"].ToString();
        }
        for (int j = 0; j < dtxxx.Rows.Count; j++)
        {
            // Each non-formula Criteria is upper-cased, split on OR and AND into a parenthesised
            // condition on that field, and ANDed on. For example, Status with "open or closed"
            // becomes "OPEN#OR#CLOSED", which yields "( Status = OPEN OR Status = CLOSED)". Values
            // are used as written, so text values need their own quotes in Criteria.
            if (!string.IsNullOrEmpty(dtxxx.Rows[j]["Criteria"].ToString().Trim()) && dtxxx.Rows[j]["Field_Name"].ToString() != "--Formula")
            {
                string sCriteria = dtxxx.Rows[j]["Criteria"].ToString().ToUpper();
                sCriteria = sCriteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#").Replace(" AND", "#AND").Replace("AND ", "AND#").Replace(" OR", "#OR").Replace("OR ", "#OR");
                string[] sSplit = sCriteria.Split('#');
                sCriteria = "(";
                for (int z = 0; z < sSplit.Length; z++)
                {
                    if (sSplit[z].ToLower().Trim() != "or" && sSplit[z].ToLower().Trim() != "and")
                    {
                        // A part that already holds a comparison operator is placed after the
                        // field name as is, so "> 5" becomes "Amount > 5"; any other part gets "="
                        // inserted.
                        if (sSplit[z].Contains(">") || sSplit[z].Contains("<") || sSplit[z].Contains("="))
                        {
                            sCriteria = sCriteria + " " + dtxxx.Rows[j]["Field_Name"].ToString() + " " + sSplit[z];
                        }
                        else
                        {
                            sCriteria = sCriteria + " " + dtxxx.Rows[j]["Field_Name"].ToString() + " = " + sSplit[z];
                        }
                    }
                    else
                    {
                        sCriteria = sCriteria + " " + sSplit[z].ToString();
                    }
                }
                sCriteria += ")";
                criteriaCondition = criteriaCondition + " and " + sCriteria;
            }
        }
        // The master, log and campaign table names are built from the dashboard's Process_Id; for
        // example, id 7 reads from Process_7_Master.
        search = "SELECT " + fieldsNames + " FROM Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master";
        search = search + " LEFT OUTER JOIN Branch_Master ON Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id ";

        // When true, only the newest log per master (Max Log_Id) is joined, giving one row per
        // contact; otherwise the RIGHT OUTER JOIN returns one row per log entry. Convert.ToBoolean
        // accepts only "True" or "False" text here and throws on anything else, such as "1".
        if (Convert.ToBoolean(dtxx.Rows[0]["Only_Last_Call_Log"].ToString()))
        {
            search += " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log WHERE 1 = 1 GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id ";
            search += " LEFT OUTER JOIN Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.Log_Id ";
            search += " LEFT JOIN Campaign_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id ";
        }
        else
        {
            search += " RIGHT OUTER JOIN Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log ON Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id = Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id ";
            search += " LEFT OUTER JOIN Campaign_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id = Campaign_Mapping.Customer_Id AND Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id";
        }
        search = search + " LEFT OUTER JOIN Campaign_Master ON Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Master.Campaign_Id";
        if (Session["UserId"].ToString() != "1")
        {
            search = search + " JOIN  Branch_User  on  Branch_User.Branch_ID=Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id";
        }
        if (!string.IsNullOrEmpty(criteriaCondition))
        {
            search = search + " WHERE  " + criteriaCondition.Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());
        }
        else
        {
            search += " WHERE  Log_Id != 0 ";
        }
        // searchCondition is appended raw right after the WHERE clause, so it must begin with a
        // connective such as AND; the "" passed from Page_Load adds nothing.
        search = search + " " + searchCondition;
        search = search.Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());

        // GROUP BY is added as soon as any visible row has an aggregate function, and it lists
        // every visible non-formula row without one. For example, Branch_Name plus SUM(Amount)
        // gives " GROUP BY Branch_Name".
        string sGroupBy = string.Empty;
        for (int z = 0; z < dtTemp.Rows.Count; z++)
        {
            if (dtTemp.Rows[z]["Function_Name"].ToString() != "--Select--")
            {
                sGroupBy = " GROUP BY ";
                for (int y = 0; y < dtTemp.Rows.Count; y++)
                {
                    if ((dtTemp.Rows[y]["Function_Name"].ToString() == "--Select--") && (dtTemp.Rows[y]["Field_Name"].ToString() != "--Formula"))
                    {
                        sGroupBy = sGroupBy + dtTemp.Rows[y]["Field_Name"].ToString() + ",";
                    }
                }
                // This removes the trailing comma left by the inner loop.
                if (sGroupBy.Substring(sGroupBy.Length - 1, 1) == ",")
                {
                    sGroupBy = sGroupBy.Substring(0, sGroupBy.Length - 1);
                }
                break;
            }
        }
        System.Data.DataTable dtBranch;
        // A non-admin user is limited to their branches; branches 3 and 5 add " AND (
        // Process_7_Master.Branch_Id =3 OR  Process_7_Master.Branch_Id =5) ". A user with no
        // branches gets no clause.
        if (Session["UserId"].ToString() != "1")
        {
            dtBranch = FunctionClassObj.GetData("Select Branch_Id from Branch_User Where User_Id =" + Session["UserId"].ToString());
            if (dtBranch.Rows.Count > 0)
            {
                if (dtBranch.Rows.Count == 1)
                {
                    search = search + " AND Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[0]["Branch_Id"].ToString() + "";
                }
                else
                {
                    search = search + " AND (";
                    for (int i = 0; dtBranch.Rows.Count > i; i++)
                    {
                        if (i != dtBranch.Rows.Count - 1)
                        {
                            search = search + " Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[i]["Branch_Id"].ToString() + " OR ";
                        }
                        else
                        {
                            search = search + " Process_" + dtxx.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[i]["Branch_Id"].ToString() + "";
                        }
                    }
                    search = search + ") ";
                }
            }
        }


        // GROUP BY must come after every WHERE addition, including the branch clause, and before
        // ORDER BY.
        search = search + sGroupBy;
        string sOrderBy = string.Empty;
        for (int i = 0; i < dtxxx.Rows.Count; i++)
        {
            // Order_By is compared as the text "True", and fields are ordered in detail-row order.
            if (dtxxx.Rows[i]["Order_By"].ToString() == "True")
            {
                if (sOrderBy == string.Empty)
                {
                    sOrderBy = " ORDER BY " + dtxxx.Rows[i]["Field_Name"].ToString();
                }
                else
                {
                    sOrderBy = sOrderBy + ", " + dtxxx.Rows[i]["Field_Name"].ToString();
                }
            }
        }
        search = search + sOrderBy;
        // A stored Dashboard_Query replaces the composed query entirely; its $$Condition$$ token
        // takes searchCondition and $$SESSION_USER_NAME$$ takes the user name.
        string oldQuery = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Query FROM Dashboard_Master WHERE Dashboard_Id = " + sDashboardId);
        if (!string.IsNullOrEmpty(oldQuery))
        {
            search = oldQuery.Replace("$$Condition$$", searchCondition).Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());
        }
        // The query is kept in both the label and the session, so later ticks and the next first
        // load can rerun it without rebuilding.
        lblQueryTxt.Text = search;
        this.Timer1.Enabled = false;
        Session["Search"] = search;
        // The window is named after the dashboard, so opening the same dashboard again reuses that
        // browser window.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Dashboard", "window.open('DashBoard.aspx?DashboardId=" + HttpUtility.JavaScriptStringEncode(sDashboardId) + "','" + HttpUtility.JavaScriptStringEncode(dtxx.Rows[0]["Dashboard_Name"].ToString()) + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=600,width=800')", true);
    }

    #endregion

    /// <summary>
    /// Each tick reruns the stored query; no settings are reloaded.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        GetDashBoard();
    }
    protected void refreshButton_Click(object sender, ImageClickEventArgs e)
    {
        GetDashBoard();
    }
    protected void pauseButton_Click(object sender, ImageClickEventArgs e)
    {
        // This toggles auto-refresh, and the button image shows the new state.
        if (Timer1.Enabled)
        {
            Timer1.Enabled = false;
            pauseButton.ImageUrl = "~/images/timer.bmp";
        }
        else
        {
            Timer1.Enabled = true;
            pauseButton.ImageUrl = "~/images/timer1.bmp";
        }
    }
    /// <summary>
    /// Opens the contact editor for the clicked row, using the last log of that contact. Any
    /// exception is swallowed, so a failed lookup opens no window.
    /// </summary>
    protected void dgvDashboard_EditCommand(object source, DataGridCommandEventArgs e)
    {
        try
        {
            // The third cell is expected to hold the phone number, or the master id when the
            // process hides phone numbers.
            string strPhoneNumber = e.Item.Cells[2].Text.ToString();
            string _MasterId = "0";
            string logId, campaignId;
            string _ContactNo = strPhoneNumber;
            // When the process hides phone numbers, the grid cell already holds the Master_Id;
            // otherwise the id is looked up by phone number.
            if (FunctionClassObj.ExecuteScalar("Select Hide_Phone_No FROM PROCESS WHERE Pid=" + Process_Id.Text) > 0)
            {
                _MasterId = _ContactNo;
            }
            else
            {
                _MasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + Process_Id.Text + "_Master WHERE Phone_No = '" + _ContactNo.Replace("'", "''") + "'");
            }

            // The newest log is picked by the highest Log_Id, and its Campaign_Id is then read for
            // the editor link.
            logId = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Log_Id FROM Process_" + Process_Id.Text + "_Log WHERE Master_Id = " + _MasterId + " ORDER BY Log_Id DESC");
            campaignId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + logId);

            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + Process_Id.Text + "&CampaignId=" + campaignId + "&LogId=0&MasterId=" + _MasterId + "')", true);
        }
        catch { }
    }
}
