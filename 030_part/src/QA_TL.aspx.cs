/*
 * Serves a quality team-leader page that lists call-log records for one process and date range,
 * lets the leader assign checked records to an agent, and shows a count for each status. On the
 * first request Page_Load fills the process, disposition and agent dropdowns, then BindData loads
 * one page of rows through the QA_Manger_TLWise procedure and showdatalbl fills the count links
 * from QA_COUNT. The hidden RType field holds the status filter that every reload passes to the
 * procedure; the count link handlers set it and restart at page 1. PopulatePager builds the page
 * links, and Page_Changed feeds the chosen link back into BindData.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Collections.Generic;

public partial class QA_TL : System.Web.UI.Page
{
    #region declaration

    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage MyDataPageObj = new MyDataPage();
    /// <summary>
    /// Replaced by each BindData call with the procedure's result, so it holds whatever page was
    /// loaded last in this request.
    /// </summary>
    DataSet dt = new DataSet();

    #endregion

    #region events

    #region global_Event

    protected void Page_Load(object sender, EventArgs e)
    {
        // Dropdowns are filled only on the first request, so postbacks keep the user's selections.
        // The order matters: the disposition list is filtered by the process that the first
        // binding preselects.
        if (!Page.IsPostBack)
        {
            BindDropDownWithSelectFirst(ref ddlprocess, "select distinct pd.pid [Process_Id],pd.process_name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id\r\n            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0\r\n            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid\r\n            join QA_Page_Master1 QA on pd.pid= QA.process_id\r\n            where Group_Name = 'Quality TL'");
            BindDropDown(ref ddlDisposition, "select distinct Call_Status, Call_Status from CallStatus where PID='" + ddlprocess.SelectedValue + "'");
            BindDropDown(ref ddlAssignToAgent, @"select distinct Agent_Name,Agent_Name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id
                                            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0
                                            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid
                                            join Admin_Agent_Master on Admin_Agent_Master.Team_Leader_Id=User_Master.User_Id
                                             where Group_Name = 'Quality TL' and User_Id = '" + Session["Userid"] + "' ");
            // An empty RType means no status filter, so the first load shows the unfiltered list.
            RType.Value = "";
            BindData(0);
            showdatalbl();
            TLHeaderHideShow();
        }
    }
    /// <summary>
    /// Shows the five TL tab items only when the setup value reads back as exactly "True"; any
    /// other value, including an empty one, hides them.
    /// </summary>
    public void TLHeaderHideShow()
    {
        try
        {
            string comnd = "select is_show_tl_header from QA_Setup_Master";
            string strcmd = FunctionClassObj.ExecuteScalarString(comnd);
            if (strcmd == "True")
            {
                liTLApprove.Visible = true;
                liTLCall.Visible = true;
                liTLHold.Visible = true;
                liTLReject.Visible = true;
                liTLreworkdone.Visible = true;
            }
            else
            {
                liTLApprove.Visible = false;
                liTLCall.Visible = false;
                liTLHold.Visible = false;
                liTLReject.Visible = false;
                liTLreworkdone.Visible = false;
            }
        }
        catch (Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// Loads one page of rows into the grid and updates the "start to end of total" labels and the
    /// pager. A pageindex of 0 means page 1, which is how every handler resets to the first page.
    /// </summary>
    public void BindData(int pageindex)
    {
        try
        {
            string Rtype;
            Rtype = RType.Value;
            string RecordCount;
            RecordCount = ddlpaging.SelectedValue;
            if (pageindex == 0)
            {
                pageindex = 1;
            }
            string subDispo = "";
            // Index 0 is the "--select--" placeholder, so a sub-disposition is sent only when a
            // real one is chosen; otherwise an empty string goes through.
            if (ddlSubDisposition.SelectedIndex > 0)
            {
                subDispo = ddlSubDisposition.SelectedItem.Text.Trim();
            }
            string comnd = "exec QA_Manger_TLWise @Start,@RecordCount,@Pid,@FromDate,@ToDate,@UserId,@RType,@Disposition,@SubDisposition";
            // @Start is the number of rows to skip. For example, page 3 with 25 rows per page
            // gives (3-1)*25 = 50.
            dt = GetDataSet(comnd,
                new SqlParameter("@Start", (object)((pageindex - 1) * Convert.ToInt32(RecordCount))),
                new SqlParameter("@RecordCount", Convert.ToString(RecordCount)),
                new SqlParameter("@Pid", Convert.ToString(ddlprocess.SelectedValue)),
                new SqlParameter("@FromDate", Convert.ToString(FunctionClassObj.ConvertMdy(txtfromdate.Text))),
                new SqlParameter("@ToDate", Convert.ToString(FunctionClassObj.ConvertMdy(txtTodate.Text))),
                new SqlParameter("@UserId", Convert.ToString(Session["Userid"])),
                new SqlParameter("@RType", Convert.ToString(Rtype)),
                new SqlParameter("@Disposition", Convert.ToString(ddlDisposition.SelectedItem.Text)),
                new SqlParameter("@SubDisposition", subDispo));
            if (dt.Tables.Count > 0)
            {
                // The grid binds to the first result table. The second table must hold the total
                // row count in its first cell.
                grdFarmDetails.DataSource = dt;
                grdFarmDetails.DataBind();

                // An empty or null total is read as 0, so the labels and pager still build.
                int recordCount = (string.IsNullOrEmpty(Convert.ToString(dt.Tables[1].Rows[0][0])) ? 0 : Convert.ToInt32(dt.Tables[1].Rows[0][0]));
                int start = (((pageindex - 1) * int.Parse(ddlpaging.SelectedValue)) + 1);
                // end is the last row number on the page, capped at the total. With page 3, 25 per
                // page and 60 records, start is 51 and the uncapped end of 75 becomes 60.
                int end = (((((pageindex - 1) * int.Parse(ddlpaging.SelectedValue)) + 1) + int.Parse(ddlpaging.SelectedValue)) - 1) > recordCount
                    ? recordCount : (((((pageindex - 1) * int.Parse(ddlpaging.SelectedValue)) + 1) + int.Parse(ddlpaging.SelectedValue)) - 1);
                lbl1.Text = start.ToString();
                lbl3.Text = end.ToString();
                lbl4.Text = recordCount.ToString();
                PopulatePager(recordCount, pageindex);
            }
        }
        catch (Exception ex)
        {
            // Errors are shown in the message panel with the full exception text instead of being
            // rethrown.
            ShowMessage.Visible = true;
            lblMessage.Text = ex.ToString();
        }
    }

    #endregion

    #region btnEvent

    /// <summary>
    /// Assigns every checked grid row to the chosen agent as a TL call, writes an audit row and a
    /// dashboard row for each, then reloads the grid and counts.
    /// </summary>
    protected void btnAssigns_Click(object sender, EventArgs e)
    {
        try
        {
            // Index 0 is the dropdown's placeholder, so at least one real agent must be picked
            // before any row changes.
            if (ddlAssignToAgent.SelectedIndex < 1)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "showalert", "alert('Please Select Any Agent');", true);
                return;
            }

            foreach (GridViewRow gridviewrow in grdFarmDetails.Rows)
            {
                CheckBox cb = gridviewrow.FindControl("checkassign") as CheckBox;

                if (cb.Checked)
                {
                    // These cell positions are tied to the grid's column layout: cell 3 must hold
                    // the log id and cell 4 the CRM unique id.
                    string logId = gridviewrow.Cells[3].Text;
                    string crmunid = gridviewrow.Cells[4].Text;
                    // The process id goes through an integer conversion before it is used in the
                    // table name; a value that isn't a number throws, and the catch below displays
                    // the error.
                    string pid = Convert.ToInt32(ddlprocess.SelectedValue).ToString();
                    string assignagentId = ddlAssignToAgent.SelectedValue;

                    // The log table name is built from the process id, one table per process. The
                    // update marks the record as a TL call and stores the assigned agent.
                    string comnd = "update process_" + pid + "_Log set TL_Status = '1',QA_Disposition='TL CALL' ,QA_Assign_TLAgent = @AssignAgent where log_id in (@LogId)";
                    ExecuteParameterized(comnd,
                        new SqlParameter("@AssignAgent", Convert.ToString(assignagentId)),
                        new SqlParameter("@LogId", Convert.ToString(logId)));

                    // The audit row is written only when the selected value differs from the
                    // literal "--Select--". The date is stored as text in yyyy-mm-dd hh:mi:ss form
                    // (style 120).
                    if (assignagentId != "--Select--")
                    {
                        //Insert the log into Log audit table for Assigning Agents Individually
                        ExecuteParameterized("insert into QA_Assign_Log_ByTL (Log_Id,Process_ID,TL,Assign_To,Assign_date) values(@LogId,@Pid,@TL,@AssignTo,convert(varchar(20),getdate(),120))",
                            new SqlParameter("@LogId", Convert.ToString(logId)),
                            new SqlParameter("@Pid", pid),
                            new SqlParameter("@TL", Convert.ToString(System.Web.HttpContext.Current.Session["Username"])),
                            new SqlParameter("@AssignTo", Convert.ToString(assignagentId)));
                    }

                    #region Agent Wise Temp Table Insert in For Dashboard Purpse ||  
                    // Durn appears to pack minutes in the whole part and seconds in the fraction.
                    // The inner sum turns 2.30 into 30 + 2*60 = 150 seconds, and the outer
                    // expression formats that as hours:minutes:seconds, here "0:2:30".
                    string comnds = @"select pl.Agent_Name,convert(date,pl.Start_Time)[Start_Time],getdate() CurrentDate,um.User_Name,Emp_Code,Convert(varchar,psl.durn/3600)+':'+(Convert(varchar,(psl.durn%3600)/60))+':'+(Convert(varchar,(psl.durn%3600)%60))[durn] from process_" + pid + "_log pl " +
                   " left join User_Master um on um.User_Id=pl.Team_Leader_Id left join Admin_Agent_Master aam on aam.Agent_Name=pl.Agent_Name left join (select master_id,Convert(int,Sum(((Durn-Convert(int,Durn))*100)+(Convert(int,Durn)*60))) Durn from Process_" + pid + "_log pl with(Nolock) join Process_" + pid + "_SubLog psl with(Nolock) on pl.Crm_unique_Id=psl.crm_unique_id group by Master_id )Psl on psl.Master_Id=pl.Master_Id " +
                   " where Log_Id=@LogId";

                    // The log query filters on Log_Id and is given the log id from cell 3.
                    DataTable dtSaveAttendance = GetDataSet(comnds, new SqlParameter("@LogId", Convert.ToString(logId))).Tables[0];
                    // The second query runs only when the log row was found. Its columns aren't
                    // read; its rows only decide whether the dashboard insert happens.
                    DataTable ExitCalDur = dtSaveAttendance.Rows.Count > 0
                        ? GetDataSet(@"select Convert(varchar,datediff(dd,Agent_Create_Date,getdate()))+' days' Age,Emp_Code,UM.User_Name   from Admin_Agent_Master AAM 
                                            left join User_Master UM on AAM.Team_Leader_Id = UM.User_Id where Agent_Name=@AgentName", new SqlParameter("@AgentName", dtSaveAttendance.Rows[0]["Agent_Name"].ToString())).Tables[0]
                        : new DataTable();

                    if (dtSaveAttendance.Rows.Count > 0 && ExitCalDur.Rows.Count > 0)
                    {
                        // The crmunid from cell 4 is passed as the Log_ID argument, so
                        // QA_AgentDetails.Log_ID receives the CRM unique id rather than the log
                        // id.
                        InsertData(pid, dtSaveAttendance.Rows[0]["Agent_Name"].ToString(), Session["Username"].ToString(), dtSaveAttendance.Rows[0]["Start_Time"].ToString(), dtSaveAttendance.Rows[0]["CurrentDate"].ToString(), dtSaveAttendance.Rows[0]["Emp_Code"].ToString(), dtSaveAttendance.Rows[0]["User_Name"].ToString(), "TL CALL", dtSaveAttendance.Rows[0]["durn"].ToString(), "Yes", crmunid);
                    }
                    #endregion
                }
            }
            // Rebinding after the loop refreshes both the grid and the status counts, which the
            // updates have just changed.
            BindData(0);
            showdatalbl();
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message.ToString());
        }
    }
    /// <summary>
    /// Writes one dashboard row to QA_AgentDetails. Every argument is stored as text.
    /// </summary>
    protected void InsertData(string P_id, string Agent_Name, string Auditor_Name, string Date_of_Call, string Date_of_Audit, string CallerEMPID, string TLname, string Disposition, string CallDuration, string FTR, string Log_ID)
    {
        string InsertQuery = "INSERT INTO QA_AgentDetails (P_id,Agent_Name,Auditor_Name,Date_of_Call,Date_of_Audit,CallerEMPID,TLname,Disposition,CallDuration,FTR,Log_ID )" +
    "Values(@P_id,@Agent_Name,@Auditor_Name,@Date_of_Call,@Date_of_Audit,@CallerEMPID,@TLname,@Disposition,@CallDuration,@FTR,@Log_ID)";
        // Each null is replaced with an empty string because ADO.NET doesn't send a parameter
        // whose Value is null, and the insert would then fail for a missing parameter.
        ExecuteParameterized(InsertQuery,
            new SqlParameter("@P_id", P_id ?? ""),
            new SqlParameter("@Agent_Name", Agent_Name ?? ""),
            new SqlParameter("@Auditor_Name", Auditor_Name ?? ""),
            new SqlParameter("@Date_of_Call", Date_of_Call ?? ""),
            new SqlParameter("@Date_of_Audit", Date_of_Audit ?? ""),
            new SqlParameter("@CallerEMPID", CallerEMPID ?? ""),
            new SqlParameter("@TLname", TLname ?? ""),
            new SqlParameter("@Disposition", Disposition ?? ""),
            new SqlParameter("@CallDuration", CallDuration ?? ""),
            new SqlParameter("@FTR", FTR ?? ""),
            new SqlParameter("@Log_ID", Log_ID ?? ""));
    }
    #region btn pager

    /// <summary>
    /// Builds a window of up to five numbered page links around the current page, plus First,
    /// &lt;&lt;, &gt;&gt; and Last links where they apply.
    /// </summary>
    private void PopulatePager(int recordCount, int currentPage)
    {
        List<ListItem> pages = new List<ListItem>();
        int startIndex, endIndex;

        // pageCount rounds up, so 101 records at 10 per page give 11 pages.
        int pagerSpan = 5;
        double dblPageCount = (double)((decimal)recordCount / (decimal)int.Parse(ddlpaging.SelectedValue));
        int pageCount = (int)Math.Ceiling(dblPageCount);

        // When currentPage is 1 or more, the first condition can't be true, so startIndex begins
        // at 1 and is moved by the steps below.
        startIndex = currentPage > 1 && currentPage + pagerSpan - 1 < pagerSpan ? currentPage : 1;
        endIndex = pageCount > pagerSpan ? pagerSpan : pageCount;
        // pagerSpan % 2 is 1, so this branch covers every page after the first. Page 2 shows up to
        // 5, and later pages show two pages past the current one.
        if (currentPage > pagerSpan % 2)
        {
            if (currentPage == 2)
            {
                endIndex = 5;
            }
            else
            {
                endIndex = currentPage + 2;
            }
        }
        else
        {
            endIndex = (pagerSpan - currentPage + 1);
        }

        // This slides the window so it ends at endIndex. For page 6 of 10, endIndex is 8 and
        // startIndex becomes 4, giving links 4 to 8.
        if (endIndex - (pagerSpan - 1) > startIndex)
        {
            startIndex = endIndex - (pagerSpan - 1);
        }

        // Near the end the window is clamped. For page 10 of 10, endIndex 12 becomes 10 and
        // startIndex becomes 6. With zero records, endIndex becomes 0, startIndex 1 and no number
        // links are added.
        if (endIndex > pageCount)
        {
            endIndex = pageCount;
            startIndex = ((endIndex - pagerSpan) + 1) > 0 ? (endIndex - pagerSpan) + 1 : 1;
        }

        if (currentPage > 1)
        {
            pages.Add(new ListItem("First", "1"));
        }
        if (currentPage > 1)
        {
            pages.Add(new ListItem("<<", (currentPage - 1).ToString()));
        }
        for (int i = startIndex; i <= endIndex; i++)
        {
            // The third argument disables the current page's link, so it renders but can't be
            // clicked.
            pages.Add(new ListItem(i.ToString(), i.ToString(), i != currentPage));
        }
        if (currentPage < pageCount)
        {
            pages.Add(new ListItem(">>", (currentPage + 1).ToString()));
        }
        // Because this checks inequality, "Last" still appears when there are no records; it
        // points to page "0", which BindData treats as page 1.
        if (currentPage != pageCount)
        {
            pages.Add(new ListItem("Last", pageCount.ToString()));
        }

        rptPager.DataSource = pages;
        rptPager.DataBind();
    }

    protected void Page_Changed(object sender, EventArgs e)
    {
        // The pager's CommandArgument carries the target page number taken from the ListItem value
        // built in PopulatePager.
        int pageIndex = int.Parse((sender as LinkButton).CommandArgument);
        BindData(pageIndex);
    }

    #endregion

    protected void ddlpaging_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData(0);
    }
    public DataSet GetDataSet(string sqlString)
    {
        return GetDataSet(sqlString, new SqlParameter[0]);
    }
    /// <summary>
    /// Fills a DataSet with every result set the SQL returns. The adapter leaves the open
    /// connection open, so the finally block closes it. Errors raised while filling are wrapped so
    /// the message includes the SQL error number.
    /// </summary>
    private DataSet GetDataSet(string sqlString, params SqlParameter[] parameters)
    {
        string connectionStr = FunctionClassObj.GetConnectionString();
        SqlConnection sqlConnection1 = new SqlConnection(connectionStr);
        sqlConnection1.Open();
        SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter(sqlString, sqlConnection1);
        // The 300-second timeout gives the long reporting procedures room to finish.
        sqlDataAdapter1.SelectCommand.CommandTimeout = 300;
        sqlDataAdapter1.SelectCommand.Parameters.AddRange(parameters);
        DataSet ds = new DataSet();
        try
        {
            // create and fill the DataSet
            sqlDataAdapter1.Fill(ds);
        }

        catch (SqlException ex)
        {
            throw new Exception("Database Error: " + ex.Number + ex.Message, ex);
        }
        catch (Exception ex)
        {
            throw new Exception("Application Error: " + ex.Message, ex);
        }
        finally
        {
            // release resources to the pool
            sqlDataAdapter1.Dispose();
            sqlConnection1.Close();
        }
        return ds;
    }
    /// <summary>
    /// Runs a statement that returns no rows. The using blocks dispose the command and connection
    /// even when the statement throws.
    /// </summary>
    private void ExecuteParameterized(string sqlString, params SqlParameter[] parameters)
    {
        using (SqlConnection sqlConnection1 = new SqlConnection(FunctionClassObj.GetConnectionString()))
        using (SqlCommand sqlCommand1 = new SqlCommand(sqlString, sqlConnection1))
        {
            sqlCommand1.Parameters.AddRange(parameters);
            sqlConnection1.Open();
            sqlCommand1.ExecuteNonQuery();
        }
    }
    /// <summary>
    /// Each count link sets the status filter to its own keyword and reloads from page 1. The
    /// keyword text must match what QA_Manger_TLWise expects.
    /// </summary>
    protected void total_Click(object sender, EventArgs e)
    {
        RType.Value = "TOTAL";
        BindData(0);
    }
    protected void notasign_Click(object sender, EventArgs e)
    {
        RType.Value = "PENDING";
        BindData(0);
    }
    protected void QualityRework_Click(object sender, EventArgs e)
    {
        RType.Value = "QUALITY REWORK";
        BindData(0);
    }
    protected void QualityHold_Click(object sender, EventArgs e)
    {
        RType.Value = "QUALITY HOLD";
        BindData(0);
    }
    protected void TLApprove_Click(object sender, EventArgs e)
    {
        RType.Value = "TL APPROVE";
        BindData(0);
    }
    protected void TLhold_Click(object sender, EventArgs e)
    {
        RType.Value = "TL HOLD";
        BindData(0);
    }
    protected void TLCall_Click(object sender, EventArgs e)
    {
        RType.Value = "TL Call";
        BindData(0);
    }
    protected void TLReworkDone_Click(object sender, EventArgs e)
    {
        RType.Value = "TL Rework Done";
        BindData(0);
    }
    protected void TLreject_Click(object sender, EventArgs e)
    {
        RType.Value = "TL REJECT";
        BindData(0);
    }
    /// <summary>
    /// Fills the nine count links from QA_COUNT. It does nothing while the process dropdown is on
    /// its placeholder (index 0).
    /// </summary>
    public void showdatalbl()
    {
        string pid = ddlprocess.SelectedValue;
        if (ddlprocess.SelectedIndex > 0)
        {
            FunciotnClass FunctionClassObj = new FunciotnClass();
            string Fdate = "";
            string Tdate = "";
            // These dates are sent as yyyy-mm-dd, while BindData sends the same textboxes through
            // ConvertMdy.
            Fdate = DateToyyyymmdd(txtfromdate.Text);
            Tdate = DateToyyyymmdd(txtTodate.Text);
            string comnd = "exec QA_COUNT  @Pid=@Pid,@FromDate=@FromDate,@ToDate=@ToDate,@User_Type='Quality TL',@Suserid=@Suserid";
            DataSet ds = GetDataSet(comnd,
                new SqlParameter("@Pid", Convert.ToString(pid)),
                new SqlParameter("@FromDate", Fdate),
                new SqlParameter("@ToDate", Tdate),
                new SqlParameter("@Suserid", Convert.ToString(Session["username"])));
            // The procedure must return at least nine result sets, in this order, each with a
            // value in its first cell; a missing set or row throws.
            string totalcount = ds.Tables[0].Rows[0][0].ToString();
            string pending = ds.Tables[1].Rows[0][0].ToString().ToString();
            string qualityrework = ds.Tables[2].Rows[0][0].ToString().ToString();
            string qualityhold = ds.Tables[3].Rows[0][0].ToString().ToString();
            string tlapprove = ds.Tables[4].Rows[0][0].ToString().ToString();
            string tlhold = ds.Tables[5].Rows[0][0].ToString().ToString();
            string tlcall = ds.Tables[6].Rows[0][0].ToString().ToString();
            string tlreworkdone = ds.Tables[7].Rows[0][0].ToString().ToString();
            string tlreject = ds.Tables[8].Rows[0][0].ToString().ToString();
            total.Text = totalcount;
            notasign.Text = pending;
            QualityRework.Text = qualityrework;
            QualityHold.Text = qualityhold;
            TLApprove.Text = tlapprove;
            TLhold.Text = tlhold;
            TLCall.Text = tlcall;
            TLReworkDone.Text = tlreworkdone;
            TLreject.Text = tlreject;
        }
    }
    public void clearSearch()
    {
        txtTodate.Text = txtfromdate.Text = string.Empty;
    }
    /// <summary>
    /// Clearing RType drops any status filter. The counts are refreshed before the grid.
    /// </summary>
    protected void btnsearchrecord_Click(object sender, EventArgs e)
    {
        RType.Value = "";
        showdatalbl();
        BindData(0);
    }

    #endregion

    #endregion

    #region UserDefine Method

    /// <summary>
    /// Turns "dd/mm/yyyy" into "yyyy-mm-dd" by splitting on '/'. Empty input or fewer than three
    /// parts returns "", and any parts after the third are ignored.
    /// </summary>
    public string DateToyyyymmdd(string date)
    {
        if (string.IsNullOrEmpty(date))
        {
            return "";
        }
        else
        {
            string[] arr = date.Split('/');
            if (arr.Length < 3)
            {
                return "";
            }
            else
            {
                return arr[2] + "-" + arr[1] + "-" + arr[0];
            }
        }
    }
    /// <summary>
    /// Uses the first column for both value and text, then puts a placeholder at the top. The
    /// placeholder shows "--select--" and has the value "1", even when the query returns no rows.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[0].ToString();
            templist.DataBind();
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "1";
            // No item has been selected yet, so SelectedItem is the inserted first item, and this
            // renames it.
            templist.SelectedItem.Text = "--select--";
        }
        else
        {
            templist.Items.Clear();
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "1";
            templist.SelectedItem.Text = "--select--";
        }
    }
    /// <summary>
    /// Uses the first column as the value and the second as the text. When rows exist it preselects
    /// index 1, the first real item, rather than the placeholder.
    /// </summary>
    public void BindDropDownWithSelectFirst(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[1].ToString();
            templist.DataBind();
            templist.Items.Insert(0, "--select--");
        }
        else
        {
            templist.Items.Clear();
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "1";
        }
        if (dt.Rows.Count > 0)
        {
            templist.SelectedIndex = 1;
        }
    }
    /// <summary>
    /// Changing the process reloads the grid from page 1 and refreshes the counts.
    /// </summary>
    protected void ddlprocess_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData(0);
        showdatalbl();
    }
    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }
    public void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    #endregion
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        showdatalbl();
        BindData(0);
    }
    /// <summary>
    /// Fills the sub-disposition list from the first matching CallStatus row, whose value is read
    /// as a comma-separated list.
    /// </summary>
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            ddlSubDisposition.Items.Clear();
            if (ddlDisposition.SelectedIndex > 0)
            {
                string cmd = "select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where PID=@Pid and Sub_Dispositions is not null and Sub_Dispositions !='' and Call_Status = @CallStatus";
                DataTable dispostTable = GetDataSet(cmd,
                    new SqlParameter("@Pid", Convert.ToString(ddlprocess.SelectedValue)),
                    new SqlParameter("@CallStatus", Convert.ToString(ddlDisposition.SelectedItem.Text))).Tables[0];
                string dispostList = dispostTable.Rows.Count > 0 ? Convert.ToString(dispostTable.Rows[0][0]) : "";
                if (dispostList != "")
                {
                    ddlSubDisposition.Items.Add("--select--");
                    // Single quotes are stripped from each part, so "'A','B'" becomes "A" and "B"
                    // after the "--select--" placeholder, which BindData skips because it sits at
                    // index 0.
                    foreach (string values in dispostList.Split(','))
                    {
                        ddlSubDisposition.Items.Add(values.Replace("'", ""));
                    }
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
    }
}
