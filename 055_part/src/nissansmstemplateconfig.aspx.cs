/*
 * Edits the stored mappings that pair a main type and a recipient type with a template id, shown
 * as dropdown rows in a grid. On first load the mappings are read into a DataTable kept in
 * ViewState. Each later postback reloads that table, copies the grid's current dropdown choices
 * into it and stores it back. Save rewrites the whole stored list in one SQL batch. Row binding
 * reads the same table by row index, so grid rows and table rows must stay in step.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;

public class DrabetixSMSTemplateConfig : MyDataPage
{
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected UpdatePanel UpdatePanel2;
    protected GridView gvEmailTemplateMaster;
    protected LinkButton LinkButtonAddLink1;
    protected UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DisplayGridData();
        }
    }

    protected void DisplayGridData()
    {
        // The column order here is the order the save check reads by position: 0 is Main_Type, 1
        // is Email_To_Type, 2 is EMail_Template_Id.
        ViewState["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Main_Type,Email_To_Type,EMail_Template_Id FROM Drabetix_SMS_Template_Master ORDER BY Main_Type,Email_To_Type");
        FillGrid(ref gvEmailTemplateMaster, dtTemp);
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        // The grid's current selections must be copied into the table before saving, or edits made
        // since the last bind would be lost.
        UpdateDtWithGridView(gvEmailTemplateMaster, dtTemp);
        ViewState["dtTemp"] = dtTemp;

        // With zero rows no SQL runs, so the stored mappings stay as they were.
        if (dtTemp.Rows.Count > 0)
        {
            // All mappings are deleted in the same transaction as the inserts, so a row skipped
            // below is dropped from storage, not left as it was.
            string sql = "SET XACT_ABORT ON; BEGIN TRAN; DELETE Drabetix_SMS_Template_Master; ";
            dtTemp = (DataTable)ViewState["dtTemp"];
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // A row is written only if all three values are non-empty and not "--Select--". A
                // row added by the add button has template id "0", so it passes that column's test
                // but is still skipped until both type dropdowns are chosen.
                if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()) && dtTemp.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][1].ToString()) && dtTemp.Rows[i][2].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][2].ToString()))
                {
                    // Single quotes in the two type strings are doubled before quoting. The
                    // template id is passed through StringToInt first.
                    sql += "INSERT INTO Drabetix_SMS_Template_Master(Main_Type,Email_To_Type,EMail_Template_Id) Values('" + dtTemp.Rows[i]["Main_Type"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Email_To_Type"].ToString().Replace("'", "''") + "','" + FunctionClassObj.StringToInt(dtTemp.Rows[i]["EMail_Template_Id"].ToString()) + "'); ";
                }
            }
            // XACT_ABORT ON makes SQL Server roll back the whole transaction if any statement
            // fails, so the earlier DELETE is undone too.
            sql += "COMMIT TRAN;";
            FunctionClassObj.ExecuteCommand(sql);
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void gvReportRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList Main_Type = (DropDownList)e.Row.FindControl("Main_Type");
            if (Main_Type != null)
                Main_Type.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Main_Type"].ToString();

            DropDownList Email_To_Type = (DropDownList)e.Row.FindControl("Email_To_Type");
            if (Email_To_Type != null)
                Email_To_Type.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Email_To_Type"].ToString();

            DropDownList EMail_Template_Id = (DropDownList)e.Row.FindControl("EMail_Template_Id");
            if (EMail_Template_Id != null)
            {
                // The template list is bound before the selection is set, because ASP.NET rejects
                // a SelectedValue that is not among the bound items.
                FunctionClassObj.BindDropDown(ref EMail_Template_Id, "SELECT Template_Id,Template_Name FROM Template_Master ORDER BY Template_Name");

                // e.Row.RowIndex is used directly as the index into dtTemp, which holds only while
                // the grid shows that table's rows in the same order.
                EMail_Template_Id.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["EMail_Template_Id"].ToString();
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
        UpdateDtWithGridView(gvEmailTemplateMaster, dtTemp);

        DataRow dr = dtTemp.NewRow();
        // The new row's two type columns stay DBNull, so they bind as empty strings.
        dr["EMail_Template_Id"] = "0";

        dtTemp.Rows.Add(dr);
        ViewState["dtTemp"] = dtTemp;
        FillGrid(ref gvEmailTemplateMaster, dtTemp);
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
                // The placeholder row is added to the caller's own table. After binding, its cells
                // are merged into one spanning cell that shows the message.
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();

                int columnsCount = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = columnsCount;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
}
