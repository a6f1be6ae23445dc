/*
 * Runs a quality-manager dashboard page that lists call-log records from a stored procedure, with
 * filters, paging and status tabs, and lets the manager assign checked records to a quality agent.
 * On first load it fills the filter dropdowns, clears the status filter, fills the status counters
 * and binds page 1. The hidden RType field carries the chosen status tab across postbacks, so
 * later paging and searches keep using it. BindData and showdatalbl both read the current dropdown
 * and date-box selections, so the dropdowns must be bound before either runs. Reads go through
 * GetDataSet and writes through ExecuteNonQuery, both with SqlParameter values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;

public partial class QAmanager : System.Web.UI.Page
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        MyDataPage MyDataPageObj = new MyDataPage();
        /// <summary>
        /// Holds the DataSet from the latest BindData call. A new page object is built for each
        /// request, so this starts empty on every postback.
        /// </summary>
        DataSet dt = new DataSet();

        /// <summary>
        /// Runs the binding block only on the first request, so a postback does not rebind the
        /// dropdowns and lose the user's selections.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Lists users in the 'Quality Agent' group who have view rights on at least one
                // process. ddlqaagent below uses the same query, so both lists hold the same
                // names: one picks the assignee, the other filters the grid.
                BindDropDown(ref ddlAssignTo, @"select distinct User_Name,User_Name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id
                                            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0
                                            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid
                                            where Group_Name = 'Quality Agent'");
                BindDropDown(ref ddlqaagent, @"select distinct User_Name,User_Name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id
                                            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0
                                            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid
                                             where Group_Name = 'Quality Agent'");
                BindDropDown(ref ddlAgent, @"select Agent_Name,Agent_Name from Admin_Agent_Master order by 1");
                // Lists only processes visible to the 'Quality Manager' group that also have a
                // QA_Page_Master1 row. The value is the process id and the text is the name. The
                // first real process gets selected, so counts and grid load at once.
                BindDropDownWithSelectFirst(ref ddlprocess, @"select distinct pd.pid [Process_Id],pd.process_name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id
                                                        Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0
                                                        join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid
                                                        join QA_Page_Master1 QA on pd.pid= QA.process_id
                                                        where Group_Name = 'Quality Manager'");

                
                // Reads ddlprocess.SelectedValue, so it must run after the process list is bound
                // and its first process is selected.
                BindDispositionDropDown();

                // An empty status means no tab filter is applied.
                RType.Value = "";
                showdatalbl();
                BindData(0);
                TLHeaderHideShow();
            }
        }

        /// <summary>
        /// Shows the four TL tabs only when the setting comes back as the exact string "True". Any
        /// other text, including an empty result, hides them.
        /// </summary>
        public void TLHeaderHideShow()
        {
            try
            {
                string GetSStr = @"select is_show_tl_header from QA_Setup_Master";

                string str = FunctionClassObj.ExecuteScalarString(GetSStr);
                if(str == "True")
                {
                    liTLApprove.Visible = true;
                    liTLCall.Visible = true;
                    liTLHold.Visible = true;
                    liTLReject.Visible = true;
                }
                else
                {
                    liTLApprove.Visible = false;
                    liTLCall.Visible = false;
                    liTLHold.Visible = false;
                    liTLReject.Visible = false;
                }
            }
            catch (Exception)
            {

                // Rethrows with the original stack, so the error goes to the page's normal error
                // handling.
                throw;
            }
        }

        /// <summary>
        /// Builds the grid for a 1-based page from the current filters and RType. It then builds
        /// the pager from the total row count that the procedure returns as its second result set.
        /// </summary>
        public void BindData(int pageindex)
        {
            try
            {
                string status = RType.Value;
                string PageCount = ddlpaging.SelectedValue;
                // Callers pass 0 after a filter or tab change to mean "start from the first page".
                if (pageindex == 0)
                {
                    pageindex = 1;
                }
                string SubStatus = "";
                // Index 0 is the "--select--" placeholder, and an empty list gives -1. Only a real
                // choice sends a sub-status filter.
                if(ddlSubDisposition.SelectedIndex > 0)
                {
                    SubStatus = ddlSubDisposition.SelectedItem.Text.Trim();
                }
                // The procedure is called by name with named arguments. The user group is a fixed
                // literal and every other value is bound as a parameter.
                string sql = "QA_DashBoardPending " +
                    "@User_Group ='QA_Manger'" +
                    ",@CurrentPage=@CurrentPage" +
                    ",@PageSize=@PageSize" +
                    ",@Process_Id =@Process_Id" +
                    ",@FromDate =@FromDate" +
                    ",@ToDate =@ToDate" +
                    ",@QAAgent = @QAAgent" +
                   ",@Status =@Status" +
                   ",@Agent =@Agent" +
                   ",@Status_Name=@Status_Name" +
                   ",@SubStatus=@SubStatus";
                // @CurrentPage is a row offset, not a page number. For example, page 3 with a page
                // size of 25 sends (3-1)*25 = 50. Convert.ToString on a ListItem yields its Text,
                // so the QA agent filter gets "--select--" when the placeholder is chosen.
                SqlParameter[] parameters = new SqlParameter[]
                {
                    new SqlParameter("@CurrentPage", Convert.ToString((pageindex - 1) * Convert.ToInt32(PageCount))),
                    new SqlParameter("@PageSize", PageCount),
                    new SqlParameter("@Process_Id", ddlprocess.SelectedValue),
                    new SqlParameter("@FromDate", DateToyyyymmdd(txtfromdate.Text)),
                    new SqlParameter("@ToDate", DateToyyyymmdd(txtTodate.Text)),
                    new SqlParameter("@QAAgent", Convert.ToString(ddlqaagent.SelectedItem)),
                    new SqlParameter("@Status", status),
                    new SqlParameter("@Agent", ddlAgent.SelectedItem.Text.Trim()),
                    new SqlParameter("@Status_Name", ddlDisposition.SelectedItem == null ? "" : ddlDisposition.SelectedItem.Text.Trim()),
                    new SqlParameter("@SubStatus", SubStatus)
                };

                // The procedure is expected to return the page rows in table 0 and a single
                // total-count cell in table 1.
                dt = GetDataSet(sql, parameters);
                if (dt.Tables.Count > 0)
                {
                    // A null or empty count is treated as 0. Binding the whole DataSet makes the
                    // GridView show its first table.
                    int count = string.IsNullOrEmpty(Convert.ToString(dt.Tables[1].Rows[0][0])) ? 0 : Convert.ToInt32(dt.Tables[1].Rows[0][0]);
                    PopulatePager(count, pageindex);
                    grdFarmDetails.DataSource = dt;
                    grdFarmDetails.DataBind();
                }
            }
            catch (Exception ex)
            {

                // Any failure, for example a non-numeric page size or a missing result table, is
                // shown in lblMessage and the grid is not rebound.
                lblMessage.Text = ex.Message;
            }
        }

        /// <summary>
        /// Builds pager links with at most five page numbers. pageCount rounds up, so 230 records
        /// at 25 per page gives 9.2, which becomes 10 pages.
        /// </summary>
        private void PopulatePager(int recordCount, int currentPage)
        {
            List<ListItem> pages = new List<ListItem>();
            int startIndex, endIndex;
            int pagerSpan = 5;

            double dblPageCount = (double)((decimal)recordCount / (decimal)int.Parse(ddlpaging.SelectedValue));
            int pageCount = (int)Math.Ceiling(dblPageCount);

            // currentPage + 4 < 5 holds only below 1, which cannot combine with currentPage > 1.
            // So for the page numbers BindData passes, this yields 1.
            startIndex = ((currentPage > 1) && (currentPage + pagerSpan - 1 < pagerSpan)) ? currentPage : 1;
            endIndex = (pageCount > pagerSpan) ? pagerSpan : pageCount;
            // pagerSpan % 2 is 1, so this branch runs from page 2 on. Page 2 ends at 5 and page n
            // > 2 ends at n+2. Page 1 takes the else branch, where 5-1+1 gives 5.
            if (currentPage > pagerSpan % 2)
            {
                if (currentPage == 2)
                    endIndex = 5;
                else
                    endIndex = currentPage + 2;
            }
            else
            {
                endIndex = (pagerSpan - currentPage + 1);
            }

            // Keeps the window five wide. For page 7, the end is 9 and the start moves from 1 to
            // 9-4 = 5, showing pages 5 to 9.
            if (endIndex - (pagerSpan - 1) > startIndex)
                startIndex = endIndex - (pagerSpan - 1);


            // Clamps to the last page and slides the window back. With 10 pages on page 9, the end
            // 11 becomes 10 and the start becomes 6. With 3 pages on page 1, the end becomes 3 and
            // the start, -1, is raised to 1.
            if (endIndex > pageCount)
            {
                endIndex = pageCount;
                startIndex = ((endIndex - pagerSpan) + 1) > 0 ? (endIndex - pagerSpan) + 1 : 1;
            }

            // "First" and "<<" appear only after page 1; their values are the target page numbers
            // that Page_Changed parses.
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
                // The third argument marks the current page's item as disabled, while every other
                // number stays enabled.
                pages.Add(new ListItem(i.ToString(), i.ToString(), i != currentPage));
            }
            if (currentPage < pageCount)
            {
                pages.Add(new ListItem(">>", (currentPage + 1).ToString()));
            }

            if (currentPage != pageCount)
            {
                pages.Add(new ListItem("Last", pageCount.ToString()));
            }

            rptPager.DataSource = pages;
            rptPager.DataBind();
        }

        /// <summary>
        /// Expects the clicked link's CommandArgument to hold a page-number string. A non-numeric
        /// value throws here, before BindData runs.
        /// </summary>
        protected void Page_Changed(object sender, EventArgs e)
        {
            int pageIndex = int.Parse((sender as LinkButton).CommandArgument);
            BindData(pageIndex);

        }

        /// <summary>
        /// Returns to page 1, because the old page index may be beyond the page count for the new
        /// size.
        /// </summary>
        protected void ddlpaging_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindData(0);
        }

        public DataSet GetDataSet(string sqlString)
        {
            return GetDataSet(sqlString, null);
        }

        /// <summary>
        /// Opens the connection itself and closes it in finally, even when Fill fails. The
        /// 300-second timeout allows long dashboard queries. A failure inside Fill is rethrown with
        /// the text "Database Error: " followed by the SQL error number and message, or
        /// "Application Error: " for other errors. A failure in Open propagates unwrapped.
        /// </summary>
        private DataSet GetDataSet(string sqlString, SqlParameter[] parameters)
        {
            string connStr = FunctionClassObj.GetConnectionString();
            SqlConnection sqlCon = new SqlConnection(connStr);
            sqlCon.Open();
            SqlDataAdapter objAdapter = new SqlDataAdapter(sqlString, sqlCon);
            objAdapter.SelectCommand.CommandTimeout = 300;
            if (parameters != null)
            {
                // A SqlParameter can belong to only one command's collection, so every call site
                // builds a fresh array rather than reusing one.
                objAdapter.SelectCommand.Parameters.AddRange(parameters);
            }
            DataSet myDataSet = new DataSet();
            try
            {
                objAdapter.Fill(myDataSet);
            }
            catch (SqlException Sqlexp)
            {
                throw new Exception("Database Error: " + Sqlexp.Number + Sqlexp.Message, Sqlexp);
            }
            catch (Exception exp)
            {
                throw new Exception("Application Error: " + exp.Message, exp);
            }
            finally
            {
                objAdapter.Dispose();
                sqlCon.Close();
            }
            return myDataSet;
        }

        /// <summary>
        /// Runs one write statement on its own connection, disposed by the using blocks. parameters
        /// must not be null, because AddRange rejects null.
        /// </summary>
        private void ExecuteNonQuery(string sqlString, SqlParameter[] parameters)
        {
            using (SqlConnection sqlCon = new SqlConnection(FunctionClassObj.GetConnectionString()))
            using (SqlCommand cmd = new SqlCommand(sqlString, sqlCon))
            {
                cmd.Parameters.AddRange(parameters);
                sqlCon.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Requires a real assignee, since index 0 is the placeholder. For each checked row it sets
        /// Status to '1' and records the agent in the process's log table, then adds an audit row.
        /// Each statement commits on its own, so rows written before an error stay written and the
        /// error is shown through DisplayError.
        /// </summary>
        protected void btnAssigns_Click(object sender, EventArgs e)
        {
            try
            {
                if (ddlAssignTo.SelectedIndex < 1)
                {
                    ScriptManager.RegisterStartupScript(Page, GetType(), "showalert",
                     "alert('Please Select Any Agent');",
           true);
                    return;
                }
                else
                {
                    foreach (GridViewRow gvrow in grdFarmDetails.Rows)
                    {
                        CheckBox chk = gvrow.FindControl("checkassign") as CheckBox;
                        if (chk.Checked)
                        {
                            // The log id is read from the text of the row's fifth cell (index 4),
                            // so it depends on the grid's column order.
                            string s_leadids = gvrow.Cells[4].Text.Trim();
                            // Round-tripping through Convert.ToInt32 means the table name only
                            // ever gets an integer's text. A non-numeric process value throws a
                            // FormatException and lands in the catch.
                            string processids = Convert.ToInt32(ddlprocess.SelectedValue).ToString();
                            string s_assign = ddlAssignTo.SelectedValue;

                            string qstr = "update process_" + processids + "_Log set Status = '1', QA_Assign_Agent = @Assign_To where log_id in (@Log_Id)";
                            ExecuteNonQuery(qstr, new SqlParameter[]
                            {
                                new SqlParameter("@Assign_To", s_assign),
                                new SqlParameter("@Log_Id", s_leadids)
                            });
                            if (s_assign != "--Select--")
                            {
                                // Convert.ToString turns a missing session username into an empty
                                // string. Style 120 stores the server time as yyyy-mm-dd hh:mi:ss
                                // text.
                                ExecuteNonQuery("insert into QA_Assign_Log (Log_Id,Process_ID,Manager,Assign_To,Assign_date) values(@Log_Id,@Process_ID,@Manager,@Assign_To,convert(varchar(20),getdate(),120))", new SqlParameter[]
                                {
                                    new SqlParameter("@Log_Id", s_leadids),
                                    new SqlParameter("@Process_ID", processids),
                                    new SqlParameter("@Manager", Convert.ToString(HttpContext.Current.Session["Username"])),
                                    new SqlParameter("@Assign_To", s_assign)
                                });
                            }
                        }
                    }
                    // Rebinds the grid and counters so assigned rows show under their new status.
                    BindData(0);
                    showdatalbl();
                }
            }
            catch (Exception msg)
            {
                DisplayError(msg.Message.ToString());
            }
        }

        protected void total_Click(object sender, EventArgs e)
        {
            RType.Value = "TOTAL";
            BindData(0);
        }

        protected void notasign_Click(object sender, EventArgs e)
        {
            RType.Value = "NOT ASSIGN";
            BindData(0);
        }

        protected void QualityApprove_Click(object sender, EventArgs e)
        {
            RType.Value = "QUALITY APPROVE";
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
        protected void QualityReject_Click(object sender, EventArgs e)
        {
            RType.Value = "QUALITY REJECT";
            BindData(0);
        }

        protected void QualityPending_Click(object sender, EventArgs e)
        {
            RType.Value = "QUALITY PENDING";
            BindData(0);
        }

        protected void TLApprove_Click(object sender, EventArgs e)
        {
            RType.Value = "TL APPROVE";
            BindData(0);
        }

        protected void TLHold_Click(object sender, EventArgs e)
        {
            RType.Value = "TL Hold";
            BindData(0);
        }

        protected void TLCall_Click(object sender, EventArgs e)
        {
            RType.Value = "TL Call";
            BindData(0);
        }

        protected void ReworkDone_Click(object sender, EventArgs e)
        {
            RType.Value = "REWORK DONE";
            BindData(0);
        }

        protected void TLReject_Click(object sender, EventArgs e)
        {
            RType.Value = "TL REJECT";
            BindData(0);
        }

        /// <summary>
        /// Fills the twelve status counters only when a real process is selected, then rebinds the
        /// grid. QA_COUNT receives the raw SelectedValue for the QA agent, which is "--select--"
        /// for the placeholder.
        /// </summary>
        public void showdatalbl()
        {
            string pid = ddlprocess.SelectedValue;

            if (ddlprocess.SelectedIndex > 0)
            {
                FunciotnClass fncobj = new FunciotnClass();
                string fdate = "";
                string todate = "";
                string qaagent = ddlqaagent.SelectedValue;
                {
                    fdate = DateToyyyymmdd(txtfromdate.Text);
                    todate = DateToyyyymmdd(txtTodate.Text);
                    string qstr = "QA_COUNT  @Pid=@Pid,@FromDate=@FromDate,@ToDate=@ToDate,@User_Type='Quality Manager',@QAAgent=@QAAgent" + ",@Agent=@Agent";
                    SqlParameter[] parameters = new SqlParameter[]
                    {
                        new SqlParameter("@Pid", pid),
                        new SqlParameter("@FromDate", fdate),
                        new SqlParameter("@ToDate", todate),
                        new SqlParameter("@QAAgent", qaagent),
                        new SqlParameter("@Agent", ddlAgent.SelectedItem.Text.Trim())
                    };
                    // Expects at least twelve result sets, each with at least one row. An index
                    // error here is not caught in this method and reaches the caller.
                    DataSet myDataSet = GetDataSet(qstr, parameters);
                    string total1 = myDataSet.Tables[0].Rows[0][0].ToString();
                    string notassgin1 = myDataSet.Tables[1].Rows[0][0].ToString().ToString();
                    string Pending11 = myDataSet.Tables[2].Rows[0][0].ToString().ToString();
                    string Rework11 = myDataSet.Tables[3].Rows[0][0].ToString().ToString();
                    string Hold11 = myDataSet.Tables[4].Rows[0][0].ToString().ToString();
                    string Approved11 = myDataSet.Tables[5].Rows[0][0].ToString().ToString();
                    string Rejected11 = myDataSet.Tables[6].Rows[0][0].ToString().ToString();
                    string pendingApprove = myDataSet.Tables[7].Rows[0][0].ToString().ToString();
                    string pendingRework = myDataSet.Tables[8].Rows[0][0].ToString().ToString();
                    string pendingHold = myDataSet.Tables[9].Rows[0][0].ToString().ToString();
                    string reworkDone = myDataSet.Tables[10].Rows[0][0].ToString().ToString();
                    string pendingReject = myDataSet.Tables[11].Rows[0][0].ToString().ToString();

                    // Each label takes the value at a fixed result-set position read above, so
                    // reordering the procedure's SELECTs changes which label shows which count.
                    total.Text = total1;
                    notasign.Text = notassgin1;
                    QualityApprove.Text = Pending11;
                    QualityRework.Text = Rework11;
                    QualityHold.Text = Hold11;
                    QualityReject.Text = Approved11;
                    QualityPending.Text = Rejected11;
                    TLApprove.Text = pendingApprove;
                    TLHold.Text = pendingRework;
                    TLCall.Text = pendingHold;
                    ReworkDone.Text = reworkDone;
                    TLReject.Text = pendingReject;
                    BindData(0);
                }
            }
        }

        /// <summary>
        /// Clears the status tab, so a search counts and lists across all statuses, starting from
        /// page 1.
        /// </summary>
        protected void btnsearchrecord_Click(object sender, EventArgs e)
        {
            FunciotnClass fncobj = new FunciotnClass();
            RType.Value = "";
            showdatalbl();
            BindData(0);

        }

        /// <summary>
        /// Empties both date boxes and selects the QA agent placeholder.
        /// </summary>
        public void clearSearch()
        {
            txtTodate.Text = txtfromdate.Text = string.Empty;
            ddlqaagent.SelectedIndex = 0;
        }

        /// <summary>
        /// Turns "dd/mm/yyyy" into "yyyy-mm-dd" by splitting on '/' and reversing the first three
        /// parts. Empty input or fewer than three parts gives "". Parts are not checked, so "a/b/c"
        /// gives "c-b-a", and any fourth part is dropped.
        /// </summary>
        public string DateToyyyymmdd(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return "";
            }

            string s = date;
            string[] words = s.Split('/');
            if (words.Length < 3)
            {
                return "";
            }
            return words[2] + "-" + words[1] + "-" + words[0];

        }

        /// <summary>
        /// Clears the list and fills it from the query's first column, with a "--select--" entry at
        /// the top.
        /// </summary>
        public void BindDropDown(ref DropDownList templist, string sql)
        {
            templist.Items.Clear();
            DataTable wDT = new DataTable();
            wDT = FunctionClassObj.GetData(sql);

            FillDropDown(templist, wDT);
        }

        /// <summary>
        /// Loads the call statuses for the selected process. Clearing first drops the previous
        /// process's entries. It returns only the DataSet's first table.
        /// </summary>
        private void BindDispositionDropDown()
        {
            ddlDisposition.Items.Clear();
            DataSet ds = GetDataSet("select distinct Call_Status, Call_Status from CallStatus where PID=@PID",
                new SqlParameter[] { new SqlParameter("@PID", ddlprocess.SelectedValue) });
            FillDropDown(ddlDisposition, ds.Tables[0]);
        }

        /// <summary>
        /// Uses the first column for both text and value, which is why the queries select the same
        /// column twice. An empty result leaves the list empty, so SelectedItem is null, which is
        /// why BindData checks ddlDisposition for null.
        /// </summary>
        private void FillDropDown(DropDownList templist, DataTable wDT)
        {
            templist.DataSource = wDT;
            if (wDT.Rows.Count > 0)
            {
                templist.DataValueField = wDT.Columns[0].ToString();
                templist.DataTextField = wDT.Columns[0].ToString();
                templist.DataBind();
                // Insert(0, "") adds an item whose text and value are "". Right after DataBind
                // nothing is selected, so SelectedItem is this first item, and the next two lines
                // give it value and text "--select--".
                templist.Items.Insert(0, "");
                templist.Items[0].Value = "--select--";
                templist.SelectedItem.Text = "--select--";
            }
            else
                templist.Items.Clear();
        }

        /// <summary>
        /// Binds the id from column 0 and the display name from column 1. It puts a "--select--"
        /// item on top, then selects index 1 so the first real entry is active. An empty result
        /// leaves the list empty with no selection.
        /// </summary>
        public void BindDropDownWithSelectFirst(ref DropDownList templist, string sql)
        {
            templist.Items.Clear();
            DataTable wDT = new DataTable();
            wDT = FunctionClassObj.GetData(sql);

            templist.DataSource = wDT;
            if (wDT.Rows.Count > 0)
            {
                templist.DataValueField = wDT.Columns[0].ToString();
                templist.DataTextField = wDT.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--select--");
            }
            else
                templist.Items.Clear();

            if (wDT.Rows.Count > 0)
            {
                templist.SelectedIndex = 1;
            }
           
        }

        /// <summary>
        /// Dispositions must be reloaded first because they depend on the new process. showdatalbl
        /// then refreshes the counters and rebinds the grid once more. The sub-disposition list is
        /// not reset here.
        /// </summary>
        protected void ddlprocess_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindDispositionDropDown();
            BindData(0);
            showdatalbl();
        }

        protected void grdFarmDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
        }

        /// <summary>
        /// Shows the error panel with the given text; it stays visible until the page hides it
        /// again.
        /// </summary>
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

        /// <summary>
        /// Rebuilds the sub-disposition list for the chosen status. Only the first row's
        /// Sub_Dispositions value is used, read as a comma-separated list with single quotes
        /// removed. For example, "A,'B',C" gives "--select--", A, B, C. Spaces are kept, and
        /// BindData trims the chosen text.
        /// </summary>
        protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing first means choosing the disposition placeholder leaves the list empty,
                // so BindData sends no sub-status filter.
                ddlSubDisposition.Items.Clear();
                if(ddlDisposition.SelectedIndex > 0)
                {

                    string GetSql = "select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where PID=@PID and Sub_Dispositions is not null and Sub_Dispositions !='' and Call_Status = @Call_Status";

                    DataSet ds = GetDataSet(GetSql, new SqlParameter[]
                    {
                        new SqlParameter("@PID", ddlprocess.SelectedValue),
                        new SqlParameter("@Call_Status", ddlDisposition.SelectedItem.Text)
                    });
                    string str = (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) ? Convert.ToString(ds.Tables[0].Rows[0][0]) : "";

                    if (str != "")
                    {
                        ddlSubDisposition.Items.Add("--select--");
                        foreach (string s in str.Split(','))
                        {
                            ddlSubDisposition.Items.Add(s.Replace("'", ""));
                        }
                    }
                }
            }
            catch (Exception)
            {

                // Rethrows with the original stack, so the error reaches the page's normal error
                // handling.
                throw;
            }
        }
    }
