/*
 * Runs a quality team leader's page for searching and viewing QA call logs. On first load it fills
 * the process and agent dropdowns. A search sends the chosen process, date range and time period
 * to BH_QA_LogDetails and shows the rows in grdLogDetails. A ViewLogs row command loads one log's
 * five result sets into grids and opens a client modal. Every read goes through GetDataSet, and
 * Param turns null values into empty strings before they are sent as SQL parameters.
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
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Data.SqlTypes;
using System.Web.Profile;
public partial class QA_TL1 : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage MyDataPageObj = new MyDataPage();
    /// <summary>
    /// A new page object is created for each request, so this only holds the result of the current
    /// request's search.
    /// </summary>
    DataSet dt = new DataSet();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first load means postbacks keep the user's dropdown selections
        // instead of rebuilding the lists and resetting them.
        if (!Page.IsPostBack)
        {

            // Lists the processes that the 'Quality TL' group may view and that also have a
            // QA_Page_Master1 row. The value is the pid and the text is process_name, and the
            // first real process ends up selected.
            BindDropDownWithSelectFirst(ref ddlprocess, @"select distinct pd.pid [Process_Id],pd.process_name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id
            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0
            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid
            join QA_Page_Master1 QA on pd.pid= QA.process_id
            where Group_Name = 'Quality TL'");
            // Both selected columns are User_Name, and BindDropDown uses the first column for both
            // value and text.
            BindDropDown(ref ddlqaagent, @"select distinct User_Name,User_Name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id
                                            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0
                                            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid
                                             where Group_Name = 'Quality Agent'");

        }
    }
    public void BindData(int pageindex)
    {
        string P = ddlpaging.SelectedValue;
        if (pageindex == 0)
        {
            pageindex = 1;
        }
        // The label is written back, so an empty or "0" period becomes "8" for this call and for
        // later searches.
        if (this.lblTimePeriod.Text == "" || this.lblTimePeriod.Text == "0")
        {
            this.lblTimePeriod.Text = "8";
        }
        string SQLString = "EXEC BH_QA_LogDetails @Process, @FromDate, @ToDate, '', @TimePeriod";
        // The dates are converted by DateToMDY before they are sent. The procedure's fourth
        // argument is always passed as an empty literal.
        dt = GetDataSet(SQLString,
            Param("@Process", this.ddlprocess.SelectedValue.Trim()),
            Param("@FromDate", FunctionClassObj.DateToMDY(this.txtfromdate.Text.Trim())),
            Param("@ToDate", FunctionClassObj.DateToMDY(this.txtTodate.Text.Trim())),
            Param("@TimePeriod", this.lblTimePeriod.Text));

        if (dt.Tables.Count > 0)
        {
            // The grid is bound to the whole DataSet, so it shows the first table the procedure
            // returns.
            grdLogDetails.DataSource = dt;
            grdLogDetails.DataBind();
        }
    }
    public void BindDataLogDetails(string QID)
    {
        DataSet ds = new DataSet();
        string query = "EXEC QA_LogDetailsWithQ_ID @QID";
        ds = GetDataSet(query, Param("@QID", QID));

        if (ds.Tables.Count > 0)
        {
            // This is the argument given to the client-side openModal function.
            String script = "Logs";

            grdLogDetailsData.DataSource = ds.Tables[0];
            grdLogDetailsData.DataBind();
            // Tables 1 to 4 are indexed without checking the table count. The procedure must
            // return at least five result sets whenever it returns any. A table with no rows
            // empties that grid.
            grdLogDetailsData2.DataSource = ds.Tables[1];
            grdLogDetailsData2.DataBind();
            grdLogDetailsData3.DataSource = ds.Tables[2];
            grdLogDetailsData3.DataBind();
            grdLogDetailsData4.DataSource = ds.Tables[3];
            grdLogDetailsData4.DataBind();
            grdTLViwsDetails.DataSource = ds.Tables[4];
            grdTLViwsDetails.DataBind();

            // A fresh Guid key makes every registration unique, so ASP.NET never skips it as a
            // duplicate script block.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Guid.NewGuid().ToString("N"), "openModal('" + script + "');", true);
        }
    }

    protected void grdLogDetails_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "ViewLogs")
        {
            // For ViewLogs the row's CommandArgument carries the log's Q_ID, which is passed to
            // QA_LogDetailsWithQ_ID.
            string QID = e.CommandArgument.ToString();
            BindDataLogDetails(QID);
        }
        if (e.CommandName == "Recording")
        {
            
            string Url = e.CommandArgument.ToString();

        }
    }

    /// <summary>
    /// All eleven values are sent as string parameters, and any null among them is stored as an
    /// empty string by Param. Both using blocks dispose the command and connection even if the
    /// insert throws.
    /// </summary>
    protected void InsertData(String P_id, String Agent_Name, String Auditor_Name, String Date_of_Call, String Date_of_Audit, String CallerEMPID, String TLname, String Disposition, String CallDuration, String FTR, String Log_ID)
    {
        string InsertQuery = "INSERT INTO QA_AgentDetails (P_id,Agent_Name,Auditor_Name,Date_of_Call,Date_of_Audit,CallerEMPID,TLname,Disposition,CallDuration,FTR,Log_ID )" + "Values(@P_id,@Agent_Name,@Auditor_Name,@Date_of_Call,@Date_of_Audit,@CallerEMPID,@TLname,@Disposition,@CallDuration,@FTR,@Log_ID)";

        using (SqlConnection myConnection = new SqlConnection(FunctionClassObj.GetConnectionString()))
        using (SqlCommand command = new SqlCommand(InsertQuery, myConnection))
        {
            command.Parameters.Add(Param("@P_id", P_id));
            command.Parameters.Add(Param("@Agent_Name", Agent_Name));
            command.Parameters.Add(Param("@Auditor_Name", Auditor_Name));
            command.Parameters.Add(Param("@Date_of_Call", Date_of_Call));
            command.Parameters.Add(Param("@Date_of_Audit", Date_of_Audit));
            command.Parameters.Add(Param("@CallerEMPID", CallerEMPID));
            command.Parameters.Add(Param("@TLname", TLname));
            command.Parameters.Add(Param("@Disposition", Disposition));
            command.Parameters.Add(Param("@CallDuration", CallDuration));
            command.Parameters.Add(Param("@FTR", FTR));
            command.Parameters.Add(Param("@Log_ID", Log_ID));
            myConnection.Open();
            command.ExecuteNonQuery();
        }
    }

    private static SqlParameter Param(string name, string value)
    {
        // A null value is swapped for an empty string because a parameter whose Value is null
        // counts as not supplied.
        return new SqlParameter(name, (object)value ?? string.Empty);
    }

    private void PopulatePager(Int32 recordCount, Int32 currentPage)
    {
        List<ListItem> pages = new List<ListItem>();
        Int32 startIndex, endIndex;
        int pagerSpan = 5;
        // The page count is the record count divided by the page size, rounded up. For example, 47
        // records at 10 per page gives 4.7, which becomes 5. The page size must parse as a nonzero
        // integer, or this line throws.
        double dblPageCount = (double)(Convert.ToDecimal(recordCount) / Convert.ToDecimal(int.Parse(ddlpaging.SelectedValue)));
        int pageCount = (int)Math.Ceiling(dblPageCount);

        // With pagerSpan 5, the condition needs currentPage > 1 and currentPage < 1 together, so
        // startIndex starts at 1.
        startIndex = (currentPage > 1 && currentPage + pagerSpan - 1 < pagerSpan) ? currentPage : 1;
        endIndex = (pageCount > pagerSpan) ? pagerSpan : pageCount;

       // pagerSpan % 2 is 1, so this branch covers page 2 and above. Page 2 ends the window at 5
       // and page 7 ends it at 9. Page 1 takes the else branch and also ends at 5.
       if(currentPage > pagerSpan % 2)
        {
            if (currentPage == 2)
                endIndex = 5;
            else
                endIndex = currentPage + 2;
        }
        else
        {
            endIndex = (pagerSpan - currentPage) + 1;
        }

        // Slides the start so the window holds pagerSpan numbers. For page 7 the end is 9, so the
        // start becomes 5.
        if (endIndex - (pagerSpan - 1) > startIndex)
            startIndex = endIndex - (pagerSpan - 1);


        // Clamps the window to the real page count. With 8 pages and page 7, the end becomes 8 and
        // the start becomes 4.
        if (endIndex > pageCount)
        {
            endIndex = pageCount;
            startIndex = ((endIndex - pagerSpan) + 1) > 0 ? (endIndex - pagerSpan) + 1 : 1;
        }

        // The First and << links appear only after page 1.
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
            // The third argument disables the current page's item, so it shows but cannot be
            // clicked.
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
    protected void Page_Changed(object sender, EventArgs e)
    {
        // The clicked link's CommandArgument is parsed as the page number to load.
        int pageIndex = int.Parse((sender as LinkButton).CommandArgument);
        BindData(pageIndex);
    }

    protected void ddlpaging_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the page size restarts the listing from the first page.
        BindData(0);
    }
    public DataSet GetDataSet(string sqlString)
    {
        return GetDataSet(sqlString, new SqlParameter[0]);
    }
    /// <summary>
    /// Fills a DataSet with a 300-second command timeout. SQL errors are rethrown with "Database
    /// Error: " plus their number and message, and other errors with "Application Error: ". The
    /// original exception is kept as the inner exception.
    /// </summary>
    public DataSet GetDataSet(string sqlString, params SqlParameter[] parameters)
    {
        string conn = FunctionClassObj.GetConnectionString();

        SqlConnection myConnection = new SqlConnection(conn);
        myConnection.Open();

        SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlString, myConnection);
        dataAdapter.SelectCommand.CommandTimeout = 300;
        // An SqlParameter can belong to only one parameter collection, so the objects passed here
        // cannot be reused in another command.
        dataAdapter.SelectCommand.Parameters.AddRange(parameters);

        DataSet recordsDataSet = new DataSet();

        try
        {
            dataAdapter.Fill(recordsDataSet);

        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            string msg = "Database Error: ";
            msg += ex.Number + ex.Message;
            throw new Exception(msg, ex);
        }
        catch (Exception ex)
        {

            throw new Exception("Application Error: " + ex.Message, ex);

        }

        finally
        {
            dataAdapter.Dispose();
            // The finally block closes the connection whether the fill succeeds or throws.
            myConnection.Close();
        }
        return recordsDataSet;

    }
    public void clearSearch()
    {
        this.txtTodate.Text = this.txtfromdate.Text = string.Empty;
    }
    // function for Select/Search the Records.
    protected void btnsearchrecord_Click(object sender, EventArgs e)
    {
        BindData(0);
    }
    /// <summary>
    /// Reverses slash-separated parts into dash-separated order, so "A/B/C" becomes "C-B-A". It
    /// returns "" for null or empty input or fewer than three parts, and it ignores any parts after
    /// the third.
    /// </summary>
    public string DateToyyyymmdd(string date)
    {
        if (String.IsNullOrEmpty(date))
        {
            return "";
        }
        string SourceDate = date;

        string[] arrSourceDateSplit = SourceDate.Split('/');

        if (arrSourceDateSplit.Length < 3)
        {
            return "";
        }
        string ConvertedDate = arrSourceDateSplit[2] + "-" + arrSourceDateSplit[1] + "-"
                         + arrSourceDateSplit[0];

        return ConvertedDate;
    }
    public void BindDropDown(ref DropDownList templist, String sql)
    {
        templist.Items.Clear();
        DataTable dt = new DataTable();
        dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count >= 1)
        {

            // The first column supplies both the value and the text.
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[0].ToString();
            templist.DataBind();
            // SelectedItem is the inserted first item at this point, so its text becomes
            // "--select--" while its value stays "1". An empty result still leaves this
            // placeholder as the only item.
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "1";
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
    public void BindDropDownWithSelectFirst(ref DropDownList templist, String sql)
    {
        templist.Items.Clear();
        DataTable dt = new DataTable();
        dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count >= 1)
        {

            // The first column supplies the value and the second column the text, so the query
            // must return at least two columns.
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[1].ToString();
            templist.DataBind();
            // The one-argument Insert sets "--select--" as both the text and the value of the
            // placeholder.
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
            // Index 1 is the first data row, skipping the placeholder, so the page opens with a
            // real entry selected.
            templist.SelectedIndex = 1;
        }
    }
    public void DisplayError(string error)
    {
        // Shows the error panel and puts the given text into its label.
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }

    public void DisplayMessage(string message)
    {
        // Shows the message panel and puts the given text into its label.
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }
}
