/*
 * Edits the mappings from disposition, sub-disposition and recipient type to an email template id,
 * kept in a DataTable that lives in ViewState between postbacks. The first request loads the rows
 * and binds the grid. Adding a row and saving both first copy the grid's edits back into that
 * table. Each grid row's drop-downs are then set from the table row with the same index. Saving
 * empties the master table and reinserts every fully filled row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Data.OleDb;
using System.Security.Cryptography;

public partial class LanromexEmailTemplateConfig : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps postbacks from replacing the user's unsaved
        // edits with fresh database rows.
        if (!IsPostBack)
        {
            DisplayGridData();
        }
    }
    protected void DisplayGridData()
    {
        string selectQuery;
        selectQuery = "SELECT Master_Table_Disposition,Master_Table_Sub_Disposition,Email_To_Type,EMail_Template_Id FROM Lanromex_Email_Template_Master ORDER BY  Master_Table_Disposition,Master_Table_Sub_Disposition,Email_To_Type";
        dtTemp = FunctionClassObj.GetData(selectQuery);
        // Stored before FillGrid runs because the RowDataBound handler reads the table back from
        // ViewState and indexes it by grid row, so the grid rows and table rows must line up.
        ViewState["dtTemp"] = dtTemp;
        FillGrid(ref gvEmailTemplateMaster, dtTemp);
    }

    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        UpdateDtWithGridView(gvEmailTemplateMaster, dtTemp);
        ViewState["dtTemp"] = dtTemp;
        // With an empty table nothing is deleted, so the stored mappings are left as they were.
        if (dtTemp.Rows.Count > 0)
        {
            // Every row is removed before the inserts, so the table ends up holding only the rows
            // that pass the check below.
            FunctionClassObj.ExecuteCommand("DELETE Lanromex_Email_Template_Master ");
            dtTemp = (DataTable)ViewState["dtTemp"];

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // Columns 0 to 3 follow the SELECT order. A row with, say, sub-disposition
                // "--Select--" or an empty template id is skipped, which removes it from the
                // table.
                if ((dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString())) && (dtTemp.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][1].ToString())) && (dtTemp.Rows[i][2].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][2].ToString())) && (dtTemp.Rows[i][3].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][3].ToString())))
                {
                    // Single quotes in the text values are doubled inside the literal, and the
                    // template id goes through StringToInt before being placed in the statement.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Lanromex_Email_Template_Master(Master_Table_Disposition,Master_Table_Sub_Disposition,Email_To_Type,EMail_Template_Id) Values('" + dtTemp.Rows[i]["Master_Table_Disposition"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Master_Table_Sub_Disposition"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Email_To_Type"].ToString().Replace("'", "''") + "','" + FunctionClassObj.StringToInt(dtTemp.Rows[i]["EMail_Template_Id"].ToString()) + "')");
                }
            }
        }
    }

    protected void imgBtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }
    protected void gvReportRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList disPos = (DropDownList)e.Row.FindControl("Master_Table_Disposition");
            if (disPos != null)
            {
                disPos.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Master_Table_Disposition"].ToString();
            }
            DropDownList disSubPos = (DropDownList)e.Row.FindControl("Master_Table_Sub_Disposition");
            if (disSubPos != null)
            {
                disSubPos.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Master_Table_Sub_Disposition"].ToString();
            }
            DropDownList disEmailToType = (DropDownList)e.Row.FindControl("Email_To_Type");
            if (disEmailToType != null)
            {
                disEmailToType.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Email_To_Type"].ToString();               
            }
            DropDownList emalTemplId = (DropDownList)e.Row.FindControl("EMail_Template_Id");
            if (emalTemplId != null)
            {
                // The template list is filled for each row before its value is chosen, since a
                // selected value has to be among the list's items.
                FunctionClassObj.BindDropDown(ref emalTemplId, "SELECT Email_Template_Id,Email_Subject FROM Email_Template ORDER BY Email_Subject");
                emalTemplId.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["EMail_Template_Id"].ToString();
            }
        }

    }
    protected void gvReportRights_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }
    protected void gvReportRights_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        // Copies what is typed in the grid into the table first, so the rebind below does not lose
        // it.
        UpdateDtWithGridView(gvEmailTemplateMaster, dtTemp);

        DataRow drNew;
        drNew = dtTemp.NewRow();

        // The other columns stay null, so the new row's drop-downs get an empty value to select.
        drNew["EMail_Template_Id"] = "0";

        dtTemp.Rows.Add(drNew);
        ViewState["dtTemp"] = dtTemp;
        FillGrid(ref gvEmailTemplateMaster, dtTemp);
    }
    /// <summary>
    /// A null table binds nothing. An empty table gets one blank row, whose cells are merged into
    /// one message cell; for example, 4 columns become one cell with ColumnSpan 4.
    /// </summary>
    public void FillGrid(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                // The blank row is added to the caller's table itself, so that table now holds one
                // row.
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                int TotalColumns = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = TotalColumns;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
}
