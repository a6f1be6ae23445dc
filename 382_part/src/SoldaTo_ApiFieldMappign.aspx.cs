/*
 * Maps a fixed list of API field names to fields of a chosen process and stores the pairs in
 * SoldaTo_API_Mapping. Choosing a process runs BindData, which loads the saved mapping or, if
 * there is none, builds one row per API field. Binding the grid fills each row's dropdown and
 * preselects the stored value. Saving runs Savecheck, then replaces the process's rows with the
 * grid's selections.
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
using System.Data.SqlClient;

public partial class SoldaTo_ApiFieldMappign : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Filled by BindData and read by gvApiMappign_RowDataBound while the grid binds in the same
    /// request, so grid row indexes line up with its rows.
    /// </summary>
    private DataTable dt;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Bound only on the first load so the chosen process is kept across postbacks.
            FunctionClassObj.BindDropDown(ref ddlProcess, "select pid,process_name from process WHERE IsBackend=0 ORDER BY 2");
        }
    }

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }

    public void BindData()
    {
        dt = FunctionClassObj.GetData("SELECT * FROM SoldaTo_API_Mapping WHERE PID=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue));
        if (dt.Rows.Count > 0)
        {
            gvApiMappign.DataSource = dt;
        }
        else
        {
            // An empty result still has the table's columns, so these rows set only API_Field.
            // Process_Field stays DBNull, which ToString turns into "", so the row-bound handler
            // selects nothing.
            string[] apiFields = { "AppId", "Full_Name", "Contact1", "Contact2", "Contact3", "company_name",
                                   "product_name", "PlanDetail", "Gross", "Net", "ID", "expiry_date" };
            for (int i = 0; i < apiFields.Length; i++)
            {
                DataRow row = dt.NewRow();
                row["API_Field"] = apiFields[i];
                dt.Rows.Add(row);
                dt.AcceptChanges();
            }
            gvApiMappign.DataSource = dt;
        }
        gvApiMappign.DataBind();
    }

    // ── Grid event ───────────────────────────────────────────────────────────
    protected void gvApiMappign_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow) return;

        DropDownList ddlProcessFields = e.Row.FindControl("ddlProcessFields") as DropDownList;
        if (ddlProcessFields == null) return;

        // Phone_No is offered for every process, ahead of that process's own Field_Name values.
        FunctionClassObj.BindDropDown(ref ddlProcessFields,
            "SELECT 'Phone_No','Phone_No' UNION ALL " +
            "SELECT Field_Name,Field_Name FROM Process_Master WHERE PID =  " +
            FunctionClassObj.StringToInt(ddlProcess.SelectedValue));

        if (dt.Rows[e.Row.RowIndex]["Process_Field"].ToString() != "")
        {
            FunctionClassObj.SelectValue(ref ddlProcessFields, dt.Rows[e.Row.RowIndex]["Process_Field"].ToString());
        }
    }

    // ── Save ─────────────────────────────────────────────────────────────────
    protected void btnsave_Click(object sender, ImageClickEventArgs e)
    {
        if (!Savecheck()) return;

        int pid = FunctionClassObj.StringToInt(ddlProcess.SelectedValue);
        // The old mapping is removed before the inserts, so the grid becomes the whole mapping.
        // Rows left at "--Select--" are inserted too.
        FunctionClassObj.ExecuteCommand("DELETE FROM SoldaTo_API_Mapping WHERE PID=" + pid);

        int rowsSaved = 0;
        for (int i = 0; i < gvApiMappign.Rows.Count; i++)
        {
            DropDownList ddlProcessFields = (DropDownList)gvApiMappign.Rows[i].FindControl("ddlProcessFields");
            Label        lblAPIField      = (Label)       gvApiMappign.Rows[i].FindControl("lblAPIField");

            // Single quotes are doubled so the text stays inside the SQL literals. rowsSaved sums
            // the affected counts and stays 0 only if no insert added a row.
            rowsSaved += FunctionClassObj.ExecuteCommand(
                "INSERT INTO SoldaTo_API_Mapping(PID ,API_Field,Process_Field ) VALUES(" +
                pid + ",'" + lblAPIField.Text.Replace("'", "''") + "','" +
                ddlProcessFields.SelectedValue.Replace("'", "''") + "')");
        }

        if (rowsSaved > 0) Master.DisplayMessage("Data saved");
        else               Master.DisplayError("No data save");
    }

    public bool Savecheck()
    {
        if (ddlProcess.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process");
            return false;
        }
        if (gvApiMappign.Rows.Count <= 0)
        {
            Master.DisplayError("Please select Process");
            return false;
        }

        // Counted only in the pass where i is 0, so each row is counted once.
        int unselectedCount = 0;
        for (int i = 0; i < gvApiMappign.Rows.Count; i++)
        {
            DropDownList ddl = (DropDownList)gvApiMappign.Rows[i].FindControl("ddlProcessFields");
            for (int j = 0; j < gvApiMappign.Rows.Count; j++)
            {
                DropDownList other = (DropDownList)gvApiMappign.Rows[j].FindControl("ddlProcessFields");
                if (i == 0 && other.SelectedValue == "--Select--")
                    unselectedCount++;

                // Compares every pair of rows, for example two rows both set to Phone_No, and
                // stops at the first match. Placeholder values never count as duplicates.
                if (i != j && ddl.SelectedValue == other.SelectedValue &&
                    ddl.SelectedValue != "--Select--" && other.SelectedValue != "--Select--")
                {
                    Master.DisplayError("Field " + ddl.SelectedValue + " already exist at row no " + j);
                    return false;
                }
            }
        }

        // With 12 rows all at "--Select--", the count is 12 and the save is refused.
        if (unselectedCount == gvApiMappign.Rows.Count)
        {
            Master.DisplayError("Atlease select 1 process field for mappign");
            return false;
        }

        return true;
    }
}
