/*
 * Edits the rows of SyroTro_Template_Master, each linking a disposition, a sub-disposition and an
 * SMS-to-type to a template id, through a grid of dropdowns. The working DataTable sits in
 * ViewState under "dtTemp" and is loaded from the database only on the first request. Every
 * handler reads that table back from ViewState before it uses it. Adding a row and saving both
 * pass the grid and the table to UpdateDtWithGridView first. Saving then replaces the whole
 * database table with the rows held in memory.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class SyroTroTemplateConfig : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DisplayGridData();
        }
    }

    #region USER DEFINE METHOD
  

    protected void DisplayGridData()
    {
        // The ORDER BY sets the grid's row order, and row binding depends on that order because it
        // looks up table rows by grid row index.
        ViewState["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Master_Table_Disposition,Master_Table_Sub_Disposition,SMS_To_Type,SMS_Template_Id FROM SyroTro_Template_Master ORDER BY  Master_Table_Disposition,Master_Table_Sub_Disposition,SMS_To_Type");
        FillGrid(ref gvSMSTemplateMaster, dtTemp);
    }
    #endregion


    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        UpdateDtWithGridView(gvSMSTemplateMaster, dtTemp);
        ViewState["dtTemp"] = dtTemp;
        // If the table has no rows, nothing is deleted and nothing is shown.
        if (dtTemp.Rows.Count > 0)
        {
            // The delete runs before any insert, so a row that fails the check below is removed
            // from the database rather than kept.
            FunctionClassObj.ExecuteCommand("DELETE SyroTro_Template_Master ");
            dtTemp = (DataTable)ViewState["dtTemp"];
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // A row is inserted only when all four columns are non-empty and none is the
                // "--Select--" placeholder. For example, a row added with the link button whose
                // dropdowns were left on "--Select--" is dropped.
                if ((dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString())) &&
                    (dtTemp.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][1].ToString())) &&
                    (dtTemp.Rows[i][2].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][2].ToString())) &&
                    (dtTemp.Rows[i][3].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][3].ToString())))
                {

                    // Each single quote is doubled so that text values fit inside the quoted SQL
                    // literals; "Don't" is written as "Don''t".
                    FunctionClassObj.ExecuteCommand("INSERT INTO SyroTro_Template_Master(Master_Table_Disposition,Master_Table_Sub_Disposition,SMS_To_Type,SMS_Template_Id) Values('" +
                                                     dtTemp.Rows[i]["Master_Table_Disposition"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Master_Table_Sub_Disposition"].ToString().Replace("'", "''") + "','" +
                                                     dtTemp.Rows[i]["SMS_To_Type"].ToString().Replace("'", "''") + "','" +
                                                     FunctionClassObj.StringToInt(dtTemp.Rows[i]["SMS_Template_Id"].ToString()) + "')");
                }
            }
            Master.DisplayError("Details saved successfully.");
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        
    }

    /// <summary>
    /// Each dropdown's selection is set from the table row at the same index as the grid row, so
    /// the grid must be bound to this same table.
    /// </summary>
    protected void gvReportRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlMaster_Table_Disposition = (DropDownList)e.Row.FindControl("Master_Table_Disposition");
            if (ddlMaster_Table_Disposition != null)
            {
                ddlMaster_Table_Disposition.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Master_Table_Disposition"].ToString();
            }
            DropDownList ddlMaster_Table_Sub_Disposition = (DropDownList)e.Row.FindControl("Master_Table_Sub_Disposition");
            if (ddlMaster_Table_Sub_Disposition != null)
            {
                ddlMaster_Table_Sub_Disposition.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Master_Table_Sub_Disposition"].ToString();
            }
            DropDownList ddlSMS_To_Type = (DropDownList)e.Row.FindControl("SMS_To_Type");
            if (ddlSMS_To_Type != null)
            {
                ddlSMS_To_Type.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["SMS_To_Type"].ToString();
            }
            DropDownList ddlSMS_Template_Id = (DropDownList)e.Row.FindControl("SMS_Template_Id");

            if (ddlSMS_Template_Id != null)
            {
                // The template list is bound again for every data row before the stored id is
                // selected, because that id must be one of the list's values.
                FunctionClassObj.BindDropDown(ref ddlSMS_Template_Id, "SELECT Template_Id,Template_Name FROM Template_Master ORDER BY Template_Name");
                ddlSMS_Template_Id.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["SMS_Template_Id"].ToString();               
            }
        }
    }

    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        UpdateDtWithGridView(gvSMSTemplateMaster, dtTemp);
        DataRow drow = dtTemp.NewRow();
        // The new row's template id starts at "0"; its other columns are left unset.
        drow["SMS_Template_Id"] = "0";
        dtTemp.Rows.Add(drow);
        ViewState["dtTemp"] = dtTemp;
        FillGrid(ref gvSMSTemplateMaster, dtTemp);
    }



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
                // An empty table gets a blank row added to the passed table itself, so the grid
                // renders one row. That row's cells are then merged into a single cell spanning
                // every column, which shows "No Field Added."
                paraDt.Rows.Add(paraDt.NewRow()); ;
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                int totalColumns = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = totalColumns;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
}
