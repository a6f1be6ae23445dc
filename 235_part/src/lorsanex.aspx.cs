/*
 * Code-behind for a partner lookup page that searches a process master table, shows matches in a
 * grid and logs call remarks for a chosen record. Search filters are assembled in GetData and run
 * only if at least one is set. A grid link opens a popup that shows the record's fields as
 * name/value rows. Saving inserts a log row and, when the customer has a campaign mapping, updates
 * that mapping with the new log id. The popup is shown again after every postback that uses it,
 * and the sub-disposition list is refilled whenever the disposition changes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
public partial class lorsanex : System.Web.UI.Page, IRequiresSessionState
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Process id spliced into table names and filters, so "7" reads PROCESS_7_MASTER,
    /// Process_7_Log and Campaign_7_Mapping.
    /// </summary>
    String PID = "7";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["Partner_Code"] != "")
            {
                Partner_Code.Text = Request.QueryString["Partner_Code"];
                GetData();
                // Lists only statuses agents may pick for this process, using Call_Status as both
                // text and value.
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status callstatus FROM CallStatus WHERE Agent_Selectable = 1 AND pid = " + PID + " ORDER BY Call_Status");
            }
        }

    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {

        GetData();
    }
    private void GetData()
    {
        String Qry = "";
        // Each filter adds an "AND" clause and doubles single quotes so the value stays inside its
        // SQL literal.
        if (Partner_Code.Text != "")
        {
            Qry += " AND Partner_Code='" + Partner_Code.Text.Replace("'","''") + "'";
        }
        if (txtCustomerName.Text != "")
        {
            Qry += " AND RN_Customer_Name LIKE '%" + txtCustomerName.Text.Replace("'", "''") + "%'";
        }
        if (Partner_Name.Text != "")
        {
            Qry += " AND Partner_Name Like'%" + Partner_Name.Text.Replace("'", "''") + "%'";
        }
        if (Registration_No.Text != "")
        {
            Qry += " AND Registration_No='" + Registration_No.Text.Replace("'","''") + "'";
        }
        if (Qry != "")
        {
            // FOR XML PATH('') joins the visible fields into one string such as ",A [Name],B
            // [City]", whose leading comma lets it follow MID directly.
            string Columns = FunctionClassObj.ExecuteScalarString("SELECT ','+Field_Name +' ['+Field_Description+']' FROM PROCESS_MASTER WHERE Show_In_APP=1 AND PID=" + PID + " FOR XML PATH('')");
            // "WHERE 1=1" lets every collected clause begin with AND.
            grdData.DataSource = FunctionClassObj.GetData("SELECT Master_Id MID " + Columns + ",Phone_No [PhoneNo] FROM PROCESS_" + PID + "_MASTER WHERE 1=1 " + Qry + " ORDER BY Policy_Expiry_Date ");
            grdData.DataBind();
        }
        else
        {
            DisplayMessage("error", "Select atleast one search criteria.");
        }

    }
    protected void AddRemarks_Click(object sender, EventArgs e)
    {
        LinkButton dt = (LinkButton)sender;
        // The link's CommandArgument holds the master id, kept in MasterId for the save step.
        MasterId.Text = dt.CommandArgument;
        string Columns = FunctionClassObj.ExecuteScalarString("SELECT ','+Field_Name +' ['+Field_Description+']' FROM PROCESS_MASTER WHERE Show_In_TMS=1 AND PID=" + PID + " FOR XML PATH('')");
        // Pivot turns the single record into one row per column for the popup list.
        lstData.DataSource = Pivot(FunctionClassObj.GetData("SELECT Master_Id MID" + Columns + " FROM PROCESS_" + PID + "_MASTER WHERE Master_Id=" + FunctionClassObj.StringToInt(MasterId.Text)));
        lstData.DataBind();
        txtRemarks.Text = "";
        ddlDisposition.SelectedIndex = ddlSubDisposition.SelectedIndex = -1;
        // The link's ToolTip is carried along and later written as Phone_No in the log.
        MasterId.ToolTip = dt.ToolTip;
        // Opens the remarks popup, which btnAddRemarks_Click and
        // ddlDisposition_SelectedIndexChanged show again after their postbacks.
        ModalPopupExtender2.Show();
    }
    protected void btnAddRemarks_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable dt = FunctionClassObj.GetData("SELECT SrNo,Campaign_Id FROM Campaign_" + PID + "_Mapping Where Customer_Id=" + FunctionClassObj.StringToInt(MasterId.Text));
            string SrNo = "";
            string Campaign_Id = "";
            // With no mapping row, SrNo and Campaign_Id stay empty and StringToInt turns them into
            // the inserted numbers.
            if (dt.Rows.Count > 0)
            {
                SrNo = dt.Rows[0]["SrNo"].ToString();
                Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
            }

            // Values follow the column order of the insert: Team_Leader_Id is 0, start and end
            // times are both now, and CallType is 'Dialed'.
            string Values = FunctionClassObj.StringToInt(MasterId.Text) + "," + FunctionClassObj.StringToInt(SrNo) + ",'" + Convert.ToString(MasterId.ToolTip).Replace("'", "''") + "','" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "','" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "',0,GETDATE(),GETDATE(),'Dialed','" + ddlDisposition.SelectedValue.Replace("'", "''") + "','" + ddlSubDisposition.SelectedValue.Replace("'", "''") + "'," + FunctionClassObj.StringToInt(Campaign_Id) + ",'" + txtRemarks.Text.Replace("'","''") + "'";
            // SCOPE_IDENTITY returns the identity of the row just inserted, read back as LogId.
            string LogId = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + PID + "_Log(Master_Id,SrNo,Phone_No,Extention_No,Agent_Name,Team_Leader_Id,Start_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Remarks) VALUES(" + Values + "); SELECT SCOPE_IDENTITY() ");
            // The mapping is updated only when both a mapping row and a new log id exist.
            if (FunctionClassObj.StringToInt(SrNo) > 0 && FunctionClassObj.StringToInt(LogId) > 0)
            {
                FunctionClassObj.ExecuteCommand("Update Campaign_" + PID + "_Mapping SET Disposition='" + ddlDisposition.SelectedValue.Replace("'", "''") + "',Last_Log_Id=" + FunctionClassObj.StringToInt(LogId) + ",Last_Call_Time=GETDATE() WHERE SrNO=" + FunctionClassObj.StringToInt(SrNo));
            }
            txtRemarks.Text = "";
            ddlDisposition.SelectedIndex = ddlSubDisposition.SelectedIndex = -1;
            DisplayMessage("success", "Record Saved successfully");
        }
        catch (Exception ex)
        {
            // On failure the exception text is shown in the label and the fields keep their
            // values.
            lblMessage.Text = ex.Message;
        }
        ModalPopupExtender2.Show();
    }
    /// <summary>
    /// Builds a two-column table with one row per source column; if several rows come in, each
    /// column's value ends up as the last row's.
    /// </summary>
    public DataTable Pivot(DataTable tbl)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Column_Name");
        dt.Columns.Add("ColumnValue");

        for (int i = 0; i < tbl.Columns.Count; i++)
        {
            DataRow row = dt.NewRow();
            row[0] = tbl.Columns[i].ToString();

            for (int j = 0; j < tbl.Rows.Count; j++)
            {
                row[1] = tbl.Rows[j][i];
            }

            dt.Rows.Add(row);
        }
        return dt;
    }
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Sub_Dispositions holds a comma-separated list for the chosen status.
        string crouseList = FunctionClassObj.ExecuteScalarString("SELECT Sub_Dispositions FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(PID) + " AND Call_Status='" + ddlDisposition.SelectedValue.Replace("'", "''") + "'");
        BindDropdown(ref ddlSubDisposition, crouseList.Split(','));
        ModalPopupExtender2.Show();
    }
    /// <summary>
    /// Refills the list with a "--Select--" entry whose value is empty, then adds trimmed non-empty
    /// items.
    /// </summary>
    void BindDropdown(ref DropDownList ddl, string[] arr)
    {
        ddl.Items.Clear();
        ddl.Items.Add("--Select--");
        ddl.Items[0].Value = "";
        foreach (string strs in arr)
            if (strs != "")
                ddl.Items.Add(strs.Trim());
    }
    public void DisplayMessage(string typ, string msg)
    {
        // Registers a script that calls ToastAlertMessage with the type and text when the page
        // renders.
        ScriptManager.RegisterClientScriptBlock((Page)this, this.GetType(), "Alert", "ToastAlertMessage('" + typ + "','" + msg + "');", true);
    }
}
