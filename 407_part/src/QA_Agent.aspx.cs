/*
 * Shows a paged grid of quality records for the logged-in user, filtered by process, date range,
 * disposition, sub-disposition and a category chosen from a row of count links. On first load the
 * process list is bound before the disposition list, because the disposition query reads the
 * selected process. RType holds the chosen category and is read by BindData on every reload.
 * BindData runs the stored procedure QA_Manger_AgentWise, fills the grid and rebuilds the pager.
 * showdatalbl runs QA_COUNT separately to fill the count links. Every filter or category change
 * reloads the grid from page 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;

public partial class QA_Agent : System.Web.UI.Page
{
    #region session
    /// <summary>
    /// Page objects are created per request, so these fields start fresh each time; dt keeps only
    /// the DataSet from the latest BindData call.
    /// </summary>
    MyDataPage MyDataPageObj = new MyDataPage();
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataSet dt = new DataSet();
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            BindDropDownWithSelectFirst(ref ddlprocess, "select distinct pd.pid [Process_Id],pd.process_name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id" +
            " Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0"
            + " join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid"
            + " join QA_Page_Master1 QA on pd.pid= QA.process_id"
            + " where Group_Name = 'Quality Manager'");
            // Uses ddlprocess.SelectedValue, which is already set to the first process by the call
            // above.
            BindDropDown(ref ddlDisposition, "select distinct Call_Status, Call_Status from CallStatus where PID='" + ddlprocess.SelectedValue.Replace("'", "''") + "'");
            // Clearing RType sends an empty @Type, so the first grid load has no chosen category.
            RType.Value = "";
            TLHeaderHideShow();
            BindData(0);
            showdatalbl();
        }
    }

    public void TLHeaderHideShow()
    {
        try
        {
            string sqlquery = "select is_show_tl_header from QA_Setup_Master";
            string res = FunctionClassObj.ExecuteScalarString(sqlquery);
            // Only the exact string "True" shows the four items; any other result, including an
            // empty one, hides them.
            if (res == "True")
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
            throw;
        }
    }
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            #region Mapp Sub Disposition
            // The list is cleared first, so choosing the placeholder (index 0) leaves the
            // sub-disposition list empty.
            ddlSubDisposition.Items.Clear();
            if (ddlDisposition.SelectedIndex > 0)
            {
                string sqlquery = "select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where PID='" + ddlprocess.SelectedValue.Replace("'", "''") + "'" +
                    " and Sub_Dispositions is not null and Sub_Dispositions !=''" +
                    " and Call_Status = '" + ddlDisposition.SelectedItem.Text.Replace("'", "''") + "'";
                string res = FunctionClassObj.ExecuteScalarString(sqlquery);

                // The returned string is split on commas, and single quotes are removed from each
                // piece, so "'A','B'" becomes the items A and B after a "--select--" entry.
                if (res != "")
                {
                    ddlSubDisposition.Items.Add("--select--");

                    var splitData = res.Split(',');
                    foreach (var item in splitData)
                    {
                        ddlSubDisposition.Items.Add(item.Replace("'", ""));
                    }
                }
            }
            #endregion

        }
        catch (Exception)
        {
            throw;
        }
    }
    public void BindData(int pageindex)
    {
        // RType persists across postbacks, so paging keeps the category chosen by the last count
        // link.
        string Type = RType.Value;
        string RecordPerPage = ddlpaging.SelectedValue;

        // Callers pass 0 to mean "start over", which is treated as page 1.
        if (pageindex == 0)
            pageindex = 1;
        string subDisposition = "";
        // Index 0 is the "--select--" entry, so the sub-disposition is sent as an empty string
        // unless a real item is chosen.
        if (ddlSubDisposition.SelectedIndex > 0)
        {
            subDisposition = ddlSubDisposition.SelectedItem.Text.Trim();
        }
        string query = "exec QA_Manger_AgentWise @Start,@RecordPerPage,@Pid,@FromDate,@ToDate,@UserName,@Type,@Disposition,@SubDisposition";
        // @Start is the zero-based row offset; with page 3 and 10 rows per page it is (3-1)*10 =
        // 20. When the disposition placeholder is selected, @Disposition receives the text
        // "--select--".
        dt = GetDataSet(query,
            new SqlParameter("@Start", ((pageindex - 1) * Convert.ToInt32(RecordPerPage)).ToString()),
            new SqlParameter("@RecordPerPage", RecordPerPage),
            new SqlParameter("@Pid", ddlprocess.SelectedValue),
            new SqlParameter("@FromDate", Convert.ToString(FunctionClassObj.ConvertMdy(txtfromdate.Text)) ?? ""),
            new SqlParameter("@ToDate", Convert.ToString(FunctionClassObj.ConvertMdy(txtTodate.Text)) ?? ""),
            new SqlParameter("@UserName", Convert.ToString(Session["username"])),
            new SqlParameter("@Type", Type ?? ""),
            new SqlParameter("@Disposition", ddlDisposition.SelectedItem.Text.Trim()),
            new SqlParameter("@SubDisposition", subDisposition));
        if (dt.Tables.Count > 0)
        {
            grdFarmDetails.DataSource = dt.Tables[0];
            grdFarmDetails.DataBind();

            // The second result set carries the total row count. Convert.ToString turns a DBNull
            // into an empty string, which is read as 0.
            int RecordCount = string.IsNullOrEmpty(Convert.ToString(dt.Tables[1].Rows[0][0])) ? 0 : Convert.ToInt32(dt.Tables[1].Rows[0][0]);
            int startrecord = (pageindex - 1) * int.Parse(ddlpaging.SelectedValue) + 1;
            // The last record number is capped at the total; for page 3, size 10 and 27 records,
            // start is 21 and end is min(30, 27) = 27.
            int endrecord = ((((pageindex - 1) * int.Parse(ddlpaging.SelectedValue) + 1) + int.Parse(ddlpaging.SelectedValue) - 1) > RecordCount ? RecordCount : ((pageindex - 1) * int.Parse(ddlpaging.SelectedValue) + 1) + int.Parse(ddlpaging.SelectedValue) - 1);
            lbl1.Text = startrecord.ToString();
            lbl3.Text = endrecord.ToString();
            lbl4.Text = RecordCount.ToString();
            PopulatePager(RecordCount, pageindex);
        }
    }

    /// <summary>
    /// Builds a window of up to five page links around the current page, plus First, &lt;&lt;,
    /// &gt;&gt; and Last buttons where they apply.
    /// </summary>
    private void PopulatePager(int recordCount, int currentPage)
    {
        List<ListItem> pages = new List<ListItem>();

        int startIndex, endIndex;
        int pagerSpan = 5;

        //Calculate the Start and End Index of pages to be displayed.
        double dblPageCount = (double)((decimal)recordCount / (decimal)int.Parse(ddlpaging.SelectedValue));
        // The page count is rounded up, so 47 records at 10 per page give 5 pages, and 0 records
        // give 0 pages.
        int pageCountss = (int)Math.Ceiling(dblPageCount);

        // With pagerSpan at 5 this condition needs currentPage to be both above 1 and below 1, so
        // startIndex always starts at 1; the steps below move the window.
        startIndex = currentPage > 1 && currentPage + pagerSpan - 1 < pagerSpan ? currentPage : 1;
        endIndex = pageCountss > pagerSpan ? pagerSpan : pageCountss;

        // pagerSpan % 2 is 1, so this branch runs for every page after the first, ending the
        // window two pages past the current one, or at 5 for page 2.
        if (currentPage > (pagerSpan % 2))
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

        // Slides the start so the window is five wide; for page 7 the end is 9 and the start
        // becomes 5, giving pages 5 to 9.
        if ((endIndex - (pagerSpan - 1)) > startIndex)
        {
            startIndex = endIndex - (pagerSpan - 1);
        }

        // Clips the window to the real page count; with 2 pages the end drops from 5 to 2 and the
        // start would be -2, so it is held at 1.
        if (endIndex > pageCountss)
        {
            endIndex = pageCountss;
            startIndex = ((endIndex - pagerSpan) + 1) > 0 ? (endIndex - pagerSpan) + 1 : 1;
        }

        //Add First Page Button.
        if (currentPage > 1)
        {
            pages.Add(new ListItem("First", "1"));
        }

        //Add Previous Button.
        if (currentPage > 1)
        {
            pages.Add(new ListItem("<<", (currentPage - 1).ToString()));
        }

        //Add Page Number Buttons.
        for (int i = startIndex; i <= endIndex; i++)
        {
            // The third argument disables the link for the current page, so it shows as plain
            // text.
            pages.Add(new ListItem(i.ToString(), i.ToString(), i != currentPage));
        }

        //Add Next Button.
        if (currentPage < pageCountss)
        {
            pages.Add(new ListItem(">>", (currentPage + 1).ToString()));
        }

        //Add Last Page Button.
        if (currentPage != pageCountss)
        {
            // On an empty result pageCountss is 0, which differs from the current page 1, so a
            // Last button pointing to page 0 is still added.
            pages.Add(new ListItem("Last", pageCountss.ToString()));
        }

        rptPager.DataSource = pages;
        rptPager.DataBind();
    }

    protected void Page_Changed(object sender, EventArgs e)
    {
        // The link's CommandArgument is parsed as the page number; a non-numeric value throws a
        // FormatException here.
        int pageIndex = int.Parse((sender as LinkButton).CommandArgument);
        BindData(pageIndex);
    }
    protected void ddlpaging_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Goes back to page 1 because the old page number may lie beyond the page count for the
        // new page size.
        BindData(0);
    }
    public DataSet GetDataSet(string sqlString)
    {
        // Passes an empty parameter array, so the SQL is run with no parameters.
        return GetDataSet(sqlString, new SqlParameter[0]);
    }
    private DataSet GetDataSet(string sqlString, params SqlParameter[] parameters)
    {
        // This method uses the SqlDataAdapter to retrieve the records from the table. 
        // It creates a DataSet to hold the records. 
        string connectionString;
        connectionString = FunctionClassObj.GetConnectionString();
        SqlConnection conn = new SqlConnection(connectionString);
        conn.Open();
        SqlDataAdapter da = new SqlDataAdapter(sqlString, conn);
        // Allows up to 300 seconds for the stored procedures.
        da.SelectCommand.CommandTimeout = 300;
        da.SelectCommand.Parameters.AddRange(parameters);
        DataSet custDs1 = new DataSet();
        try
        {
            da.Fill(custDs1);
        }
        catch (SqlException sqlexc)
        {
            // The error number and message are joined with no separator, and the original
            // SqlException is kept as the inner exception.
            throw new Exception
            (
            "Database Error: " + sqlexc.Number + sqlexc.Message, sqlexc);
        }
        catch (Exception exc)
        {
            throw new Exception("Application Error: " + exc.Message, exc);

        }
        finally
        {
            // Runs on success and failure alike, so the connection is closed even when Fill
            // throws.
            da.Dispose(); conn.Close();
        }
        return custDs1;
    }
    public void showdatalbl()
    {
        string processname = ddlprocess.SelectedValue;
        // Counts load only when a real process is selected; with the placeholder at index 0 the
        // count labels keep their old text.
        if (ddlprocess.SelectedIndex > 0)
        {
            var obj = new FunciotnClass();
            string FormDate = "";
            string ToDate = "";
            // Dates are reordered here with DateToyyyymmdd, while BindData passes them through
            // ConvertMdy.
            FormDate = DateToyyyymmdd(txtfromdate.Text);
            ToDate = DateToyyyymmdd(txtTodate.Text);
            string query = "exec QA_COUNT  @Pid=@Pid,@FromDate=@FromDate,@ToDate=@ToDate,@User_Type='Quality Agent',@Suserid=@Suserid";
            DataSet dsCount = GetDataSet(query,
                new SqlParameter("@Pid", processname),
                new SqlParameter("@FromDate", FormDate),
                new SqlParameter("@ToDate", ToDate),
                new SqlParameter("@Suserid", Convert.ToString(Session["username"])));
            // The procedure must return at least eleven result sets; the first cell of each fills
            // one count link, in this fixed order.
            string total = dsCount.Tables[0].Rows[0][0].ToString();
            string notasign = dsCount.Tables[1].Rows[0][0].ToString().ToString();
            string QualityApprove = dsCount.Tables[2].Rows[0][0].ToString().ToString();
            string QualityRework = dsCount.Tables[3].Rows[0][0].ToString().ToString();
            string QualityHold = dsCount.Tables[4].Rows[0][0].ToString().ToString();
            string QualityReject = dsCount.Tables[5].Rows[0][0].ToString().ToString();
            string TLApprove = dsCount.Tables[6].Rows[0][0].ToString().ToString();
            string TLHold = dsCount.Tables[7].Rows[0][0].ToString().ToString();
            string TLCall = dsCount.Tables[8].Rows[0][0].ToString().ToString();
            string ReworkDone = dsCount.Tables[9].Rows[0][0].ToString().ToString();
            string TLReject = dsCount.Tables[10].Rows[0][0].ToString().ToString();

            this.total.Text = total;
            this.notasign.Text = notasign;
            this.QualityApprove.Text = QualityApprove;
            this.QualityRework.Text = QualityRework;
            this.QualityHold.Text = QualityHold;
            this.reject.Text = QualityReject;
            this.TLApprove.Text = TLApprove;
            this.TLHold.Text = TLHold;
            this.TLCall.Text = TLCall;
            this.ReworkDone.Text = ReworkDone;
            this.TLReject.Text = TLReject;
        }
    }
    protected void total_Click(object sender, EventArgs e)
    {
        // Each count link stores its category in RType and reloads the grid from page 1; the
        // strings are passed to @Type exactly as written, including their case.
        RType.Value = "TOTAL";
        BindData(0);
    }

    protected void notasign_Click(object sender, EventArgs e)
    {
        RType.Value = "PENDING";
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

    protected void reject_Click(object sender, EventArgs e)
    {
        RType.Value = "QUALITY REJECT";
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


    protected void btnsearchrecord_Click(object sender, EventArgs e)
    {
        var obj = new FunciotnClass();
        // A new search clears the category, then refreshes both the grid and the counts with the
        // current filters.
        RType.Value = "";
        BindData(0);
        showdatalbl();
    }

    /// <summary>
    /// Reorders a slash-separated date from day/month/year into year-month-day, so "dd/mm/yyyy"
    /// becomes "yyyy-mm-dd"; an empty input, or one with fewer than three parts, gives "", and
    /// parts past the third are ignored.
    /// </summary>
    public string DateToyyyymmdd(string date)
    {
        if (string.IsNullOrEmpty(date))
        {
            return "";
        }

        string[] temp = date.Split('/');
        if (temp.Length < 3)
        {
            return "";
        }

        return temp[2] + "-" + temp[1] + "-" + temp[0];
    }
    /// <summary>
    /// Binds column 0 as both value and text, then adds a placeholder at index 0 with value "1";
    /// handlers test SelectedIndex &gt; 0 to skip it.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt_TEMP = FunctionClassObj.GetData(sql);
        templist.DataSource = dt_TEMP;
        if (dt_TEMP.Rows.Count > 0)
        {
            templist.DataValueField = dt_TEMP.Columns[0].ToString();
            templist.DataTextField = dt_TEMP.Columns[0].ToString();
            templist.DataBind();

            templist.Items.Insert(0, "");
            templist.Items[0].Value = "1";
            // No item is selected yet, so a DropDownList reports index 0 as selected, and this
            // renames the inserted blank item to "--select--".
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
    /// Binds column 0 as value and column 1 as text, then preselects the first real row, so the
    /// page opens on the first process rather than on the placeholder.
    /// </summary>
    public void BindDropDownWithSelectFirst(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt_TEMP = FunctionClassObj.GetData(sql);
        templist.DataSource = dt_TEMP;
        if (dt_TEMP.Rows.Count > 0)
        {
            templist.DataValueField = dt_TEMP.Columns[0].ToString();
            templist.DataTextField = dt_TEMP.Columns[1].ToString();
            templist.DataBind();
            // Insert with a single string sets both text and value, so this placeholder's value is
            // "--select--".
            templist.Items.Insert(0, "--select--");
        }
        else
        {
            templist.Items.Clear();
            // With no rows the list holds only a blank item at index 0, so showdatalbl skips
            // loading counts.
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "1";
        }
        if (dt_TEMP.Rows.Count > 0)
        {
            templist.SelectedIndex = 1;
        }
    }
    /// <summary>
    /// The disposition list is rebound here for the chosen process, and the sub-disposition list
    /// is cleared.
    /// </summary>
    protected void ddlprocess_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindDropDown(ref ddlDisposition, "select distinct Call_Status, Call_Status from CallStatus where PID='" + ddlprocess.SelectedValue.Replace("'", "''") + "'");
        ddlSubDisposition.Items.Clear();
        // The grid and the counts are both reloaded from page 1 for the new process.
        BindData(0);
        showdatalbl();

    }
    #region Display Error
    public void DisplayError(string error)
    {
        // Makes the error panel visible and shows the given text in it.
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }
    #endregion

    #region Display Message
    public void DisplayMessage(string message)
    {
        // Makes the message panel visible and shows the given text in it.
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }
    #endregion
}
