/*
 * Sends a bulk SMS, email or both for the phone numbers tied to one file in a chosen process. On
 * first load the process list is filled. Choosing a process fills the file list from that
 * process's own tables. Clicking send reads the numbers for the chosen file and passes them as one
 * table to a stored procedure, along with the process id and a mode code.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.Profile;


public partial class Deep_Bulk_SMS_Email : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new  FunciotnClass();
    MyDataPage MyDataPageObj = new MyDataPage();
    DataSet dt = new DataSet();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // Runs only on the first request, so postbacks keep the user's choice; the query
            // limits the list to pid 1.
            FunctionClassObj.BindDropDown(ref ddlprocess, "Select Pid,Process_Name from process where pid=1"); 

        }
    }
    protected void Page_Changed(object sender, EventArgs e)
    {
        int PageIndex = int.Parse((sender as LinkButton).CommandArgument);
    }
    public void DisplayError(String error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }
    public void DisplayMessage(String message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }
    protected void btnSend_Click(object sender, EventArgs e)
    {
        string transactionMode = string.Empty;
        // Index 0 is treated as the placeholder entry, so it counts as no process chosen.
        if (ddlprocess.SelectedIndex == 0)
        {
            DisplayError("Kindly Select Process!!");
            return;
        }
        int pid;
        // The parsed integer is embedded in the table names below, so a non-numeric value stops
        // here.
        if (!int.TryParse(ddlprocess.SelectedValue, out pid))
        {
            DisplayError("Kindly Select Process!!");
            return;
        }
        // SMS maps to "1", EMAIL to "2" and BOTH to "3", matched case-insensitively through
        // ToUpper; any other text leaves the mode empty.
        if (ddlTransactionType.SelectedItem.Text.ToUpper() == "SMS")
        {
            transactionMode = "1";
        }
        if (ddlTransactionType.SelectedItem.Text.ToUpper() == "EMAIL")
        {
            transactionMode = "2";
        }
        if (ddlTransactionType.SelectedItem.Text.ToUpper() == "BOTH")
        {
            transactionMode = "3";
        }

        // Links master rows to the file through the campaign mapping; for pid 4 this reads
        // process_4_master, Campaign_4_Mapping and File_4_Master. Doubling single quotes keeps the
        // file id inside its quoted literal.
        DataTable DT1=FunctionClassObj.GetData("select Pm.Phone_no,Pm.Phone_no from process_" + pid + "_master pm JOIN Campaign_" + pid + "_Mapping Campaign_Mapping on pm.Master_Id = Campaign_Mapping.Customer_Id join File_" + pid + "_Master t1 ON t1.File_Id = Campaign_Mapping.File_Id where t1.File_Id='" + ddlFile.SelectedValue.Replace("'", "''") + "'");
        // When no rows match, nothing is sent and no message is shown.
        if (DT1.Rows.Count > 0)
        {                     
            BulkInsert("usp_IxviNexBulkSMSEMAIL ", DT1, ddlprocess.SelectedValue.ToString(), transactionMode.ToString());
            DisplayMessage("Success");
        }
    }
    public DataSet BulkInsert(string proc,DataTable st,string Pid,string Action)
    {
        FunctionClassObj.OpenConnection();
        SqlCommand sqlCommand = new SqlCommand(proc,FunctionClassObj.con);
        sqlCommand.CommandType = CommandType.StoredProcedure;
        // The DataTable goes as a table-valued parameter, so its columns must match the table type
        // the procedure expects.
        sqlCommand.Parameters.AddWithValue("@IxviNexBulkSMSEMAIL", st);
        sqlCommand.Parameters.AddWithValue("@pid", Pid);
        sqlCommand.Parameters.AddWithValue("@Action", Action);
        SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
        DataSet ds = new DataSet();
        try
        {
            // The connection is already open, so Fill leaves it open and the finally block closes
            // it.
            sqlDataAdapter.Fill(ds);
        }
        catch (SqlException e)
        {
            // The SQL error number is put in front of the message; btnSend_Click does not catch
            // this.
            throw new Exception("Database Error: " + e.Number + e.Message, e);
        }
        catch (Exception ex)
        {
            // Handle general error.
            throw new Exception("Application Error: " + ex.Message, ex);
        }
        finally
        {
            sqlDataAdapter.Dispose();
            FunctionClassObj.CloseConnection();
        }
        return ds;
    }

    protected void ddlprocess_SelectedIndexChanged(object sender, EventArgs e)
    {
        int pid;
        if (!int.TryParse(ddlprocess.SelectedValue, out pid))
        {
            return;
        }
        // Lists only files that have at least one mapping row and are not marked for deletion,
        // sorted by name.
        FunctionClassObj.BindDropDown(ref ddlFile, "SELECT DISTINCT t1.File_Id,File_Name FROM File_" + pid + "_Master t1 JOIN Campaign_" + pid + "_Mapping Campaign_Mapping ON t1.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
    }
}
