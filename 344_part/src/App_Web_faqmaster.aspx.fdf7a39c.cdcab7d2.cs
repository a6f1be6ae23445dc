/*
 * Maintains the rows of the FAQ_Master table: a form shows one FAQ and its answer at a time, with
 * add, save, cancel, delete and first/previous/next/last buttons, and a second tab searches the
 * table, lists matches in a grid and can print or export that grid. The page keeps its state
 * between postbacks in hidden labels: lblMode ("", "Add" or "Edit"), lblCurrentPosition, lblRowId,
 * lblScriptId and the three rights labels. Page_Load must set TableName and TableOrderBy and
 * restore currentPosition before any data call, because the inherited GetData, the save queries
 * and the search all depend on them. Each command button passes its name to MyButtonClick, and
 * MyRefresh applies the page-side part of that command.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;
/// <summary>
/// Derives from MyDataPage, which supplies the members used here without being declared: TableName,
/// TableOrderBy, currentPosition, rowId, dtMain, dtTemp, FunctionClassObj, GetData, MyButtonClick,
/// cancel, AddUserLog and ExportData.
/// </summary>
public class ScriptMaster : MyDataPage
{
    protected ImageButton imgBtnAdd;
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected ImageButton imgBtnDelete;
    protected ImageButton imgBtnFirst;
    protected ImageButton imgBtnPrevious;
    protected ImageButton imgBtnNext;
    protected ImageButton imgBtnLast;
    protected ImageButton ImageButton1;
    protected CollapsiblePanelExtender CollapsiblePanelExtender1;
    protected DropDownList ddSearch;
    protected DropDownList Search_Opr1;
    protected TextBox txtSearch;
    protected RadioButtonList RadioButtonList1;
    protected DropDownList ddSearch1;
    protected DropDownList Search_Opr2;
    protected TextBox txtSearch1;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected Button BtnSearch;
    protected Panel Panel2;
    protected UpdatePanel UpdatePanel1;
    protected TextBox txtFAQ;
    protected RequiredFieldValidator RequiredFieldValidator11;
    protected TextBox txtFAQ_Answer;
    /// <summary>
    /// Holds the FAQ_Id of the record on screen; the UPDATE statement in Save uses it as its WHERE
    /// key.
    /// </summary>
    protected Label lblScriptId;
    protected RequiredFieldValidator RequiredFieldValidator12;
    protected ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    /// <summary>
    /// Row number of the current record in the table ordered by TableOrderBy; it is read back into
    /// currentPosition on every load.
    /// </summary>
    protected Label lblCurrentPosition;
    /// <summary>
    /// Holds the row_id of the record on screen; SaveCheck and Delete copy it into rowId.
    /// </summary>
    protected Label lblRowId;
    protected Label lblMode;
    /// <summary>
    /// IsAuthenticatedUser fills these three labels, and MyRefresh denies a command only when a
    /// label reads exactly "False".
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected TabPanel TabPanel2;
    protected TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel2;
    protected UpdateProgress UpdateProgress1;
    /// <summary>
    /// Casts base.Master to the typed master page, so DisplayError, DisplayMessage and
    /// registerpostback can be called on it.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        #region TableName
        // Set on every request, postbacks included, before anything reads the table.
        TableName = "FAQ_Master";
        TableOrderBy = "FAQ";
        #endregion TableName
        // Restores the position saved in the label; Convert.ToInt32 throws if the label text is
        // not a number.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        // The company name is looked up and appended to the title on every request.
        Page.Title = Page.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        if (!IsPostBack)
        {
            #region IsAuthenticatedUser
            // Rights are checked only on the first load, from the page's file name, that name
            // without its extension and the session user id; the results are written into the
            // three rights labels by ref.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            #endregion IsAuthenticatedUser
            #region GetData
            // An Id in the query string loads the record with that FAQ_Id; otherwise the default
            // GetData is used.
            if (Request.QueryString["Id"] != null)
            {
                GetData("FAQ_Id", Request.QueryString["Id"].ToString());
            }
            else
            {
                GetData();
            }
            #endregion GetData
            DisplayData();
            // An empty table clears the mode, so ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // Both export buttons are registered through the master page on every request, not only
        // the first.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs last, so the buttons always match whatever mode this load ended in.
        ButtonEnableDisable(lblMode.Text);
    }
    public override void DisplayData()
    {
        #region Display
        // Only row 0 of dtMain is shown.
        if (dtMain.Rows.Count > 0)
        {
            lblScriptId.Text = dtMain.Rows[0]["FAQ_Id"].ToString();
            txtFAQ.Text = dtMain.Rows[0]["FAQ"].ToString();
            // The stored answer is HTML-decoded before it is put in the text box.
            txtFAQ_Answer.Text = Server.HtmlDecode(dtMain.Rows[0]["FAQ_Answer"].ToString());
            #region fields
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            #endregion fields
        }
        else
        {
            // ClearData empties only the two text boxes; lblScriptId and lblRowId keep their old
            // values.
            ClearData();
        }
        #endregion
    }
    public override void ClearData()
    {
        txtFAQ.Text = txtFAQ_Answer.Text = string.Empty;
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                {
                    #region AddRights

                    // On denied Add, cancel() runs and the return skips the ButtonEnableDisable
                    // call at the end of this method.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }
                    else
                    {
                        lblMode.Text = "Add";
                        txtFAQ.Focus();
                    }
                    #endregion AddRights
                    break;
                }
            case "Delete":
                {
                    #region DeleteRights
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    else
                    {
                        // rowId must be set before base.MyRefresh("Delete") runs.
                        rowId = Convert.ToInt32(lblRowId.Text);
                        base.MyRefresh("Delete");
                        Master.DisplayMessage("Record deleted sucessfully!!");
                        AddUserLog("FAQ " + txtFAQ.Text + " Deleted");
                        // When the delete removed the last row, the mode, row id and position are
                        // reset and only Add stays enabled.
                        if (dtMain.Rows.Count <= 0)
                        {
                            lblMode.Text = "";
                            lblRowId.Text = "0";
                            lblCurrentPosition.Text = "0";
                            Master.DisplayError("No more record to delete.");
                        }
                    }
                    #endregion DeleteRights
                    break;
                }
            case "Save":
                {
                    #region SaveRights
                    // Save with no mode does nothing; this happens when the table is empty and Add
                    // was not pressed.
                    if (lblMode.Text == "")
                    {
                        return;
                    }
                    // Add rights were checked when Add was pressed, so only Edit rights are
                    // checked here.
                    if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    if (!SaveCheck())
                        return;
                    #region AddEditMode
                    if (lblMode.Text == "Add")
                    {
                        // Single quotes are doubled in both values; FAQ is trimmed, but the answer
                        // is not, and it is written as an N'' Unicode literal.
                        FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (FAQ,FAQ_Answer) VALUES('" + txtFAQ.Text.Trim().Replace("'", "''") + "',N'" + txtFAQ_Answer.Text.ToString().Replace("'", "''") + "')");
                        AddUserLog("FAQ " + txtFAQ.Text + " Added");
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET FAQ = '" + txtFAQ.Text.Trim().Replace("'", "''") + "',FAQ_Answer=N'" + txtFAQ_Answer.Text.ToString().Replace("'", "''") + "' WHERE FAQ_Id = " + lblScriptId.Text);
                        AddUserLog("FAQ " + txtFAQ.Text + " Saved");

                    }
                    #endregion AddEditMode
                    #region PostSaveOperations
                    Master.DisplayMessage("Record saved sucessfully");
                    // The saved row is found by ranking every row with row_number over
                    // TableOrderBy and matching on FAQ. With FAQs "A", "B" and "C" ordered by FAQ,
                    // saving "B" gives position 2. The duplicate check in SaveCheck means one row
                    // matches.
                    this.currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE FAQ = '" + txtFAQ.Text.Trim().Replace("'", "''") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    // After an insert too, the page switches to Edit on the saved row.
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                    #endregion PostSaveOperations
                    #endregion SaveRights
                    break;
                }
            case "Cancel":
                {
                    // Cancel returns to Edit when there are records to show, else to no mode.
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        lblMode.Text = "";
                    }
                    break;
                }
            // The navigation cases only copy currentPosition into the label, so the position
            // survives the next postback.
            case "First":
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
                }
            case "Next":
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
                }
            case "Previous":
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
                }
            case "Last":
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
                }
        }
        ButtonEnableDisable(lblMode.Text);
    }
    private void BroadCastMessage()
    {
    }
    /// <summary>
    /// Returns false after showing an error when the record changed since it was loaded or the FAQ
    /// text is already used; Save then writes nothing.
    /// </summary>
    private Boolean SaveCheck()
    {
        #region Check
        // In Add mode this is whatever row id the label still holds from the record last shown.
        rowId = Convert.ToInt32(lblRowId.Text);

        // The timestamp check applies only to edits.
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        // The mode and rowId are passed along with the FAQ condition.
        if (FunctionClassObj.CheckExisting(TableName, " FAQ = '" + txtFAQ.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("FAQ Name already Exists.");
            return false;
        }
        #endregion Check
        return true;
    }
    #region ButtonEvents
    /// <summary>
    /// Each toolbar handler only passes its command name to MyButtonClick.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }
    #endregion ButtonEvents
    #region Search
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    /// <summary>
    /// The validator for the second criterion is enabled only while a second field is selected.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        {
            RequiredFieldValidator2.Enabled = false;
        }
    }
    /// <summary>
    /// Opening the results tab clears the first search text, so searchRecords adds no WHERE clause
    /// and lists every row.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }

    }
    /// <summary>
    /// Builds a SELECT from the two search criteria, shows the matches in the grid, reloads the
    /// form at the first match and leaves the results tab active.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            #region MyRegion
            String SelectedFields = string.Empty;
            int SelField = 0;
            // Each field value starts with a one-character type flag, where "n" marks a numeric
            // field, followed by the column name; Substring(1) removes the flag, so "nFAQ_Id"
            // gives FAQ_Id. Every item other than "--Select--" becomes a selected column.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SelectedFields == String.Empty)
                    {
                        SelectedFields = ddSearch.Items[i].Value.ToString().Substring(1);
                    }
                    else
                    {
                        SelectedFields = SelectedFields + ", " + ddSearch.Items[i].Value.ToString().Substring(1);
                    }
                    SelField++;
                }
            }
            string sqlCmd;
            #region MyRegion
            // SrNo uses the same row_number ordering as the position kept in lblCurrentPosition,
            // so a grid row's SrNo can be used directly as the position; the subquery is aliased
            // with the table name.
            sqlCmd = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + SelectedFields + " FROM " + TableName + ") " + TableName + "";
            // The first criterion is applied only when both its text and its field are given; the
            // second one is read only inside this block.
            if (txtSearch.Text != String.Empty && ddSearch.SelectedValue.ToString() != "--Select--")
            {
                sqlCmd = sqlCmd + " WHERE " + ddSearch.SelectedValue.ToString().Substring(1) + "";
                // Numeric fields reject text that IsDecimal does not accept, reload the current
                // record and stop the search.
                if (ddSearch.SelectedValue.ToString().Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With" gives LIKE 'x%', "End With" gives LIKE '%x' and "Like" gives LIKE
                // '%x%'; any other value is inserted as the operator itself, so "=" with x gives =
                // 'x'. Single quotes are removed from the search text, not doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    sqlCmd = sqlCmd + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    sqlCmd = sqlCmd + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    sqlCmd = sqlCmd + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    sqlCmd = sqlCmd + "" + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }


                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    {
                        // The selected value of RadioButtonList1 is inserted as the word joining
                        // the two conditions.
                        sqlCmd = sqlCmd + (RadioButtonList1.SelectedValue) + " " + ddSearch1.SelectedValue.ToString().Substring(1) + "";
                        if (ddSearch1.SelectedValue.ToString().Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
                        {
                            Master.DisplayError("Search Value should be Numeric");
                           currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                           GetData();
                           DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                        if (Search_Opr2.SelectedValue == "Start With")
                        {
                            sqlCmd = sqlCmd + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "End With")
                        {
                            sqlCmd = sqlCmd + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            sqlCmd = sqlCmd + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            sqlCmd = sqlCmd + "" + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }

                    }
                }
            }

            #endregion
            // dtTemp holds the search results, and the grid is bound to it.
            this.dtTemp = FunctionClassObj.GetData(sqlCmd);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // On a match the form moves to the first result's SrNo and the mode becomes Edit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Runs whether or not anything matched; with no match the label is unchanged, so the
            // current record is reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
            #endregion
        }
        catch (Exception err)
        {
            Master.DisplayError(err.Message);
        }
    }
    /// <summary>
    /// The Edit command reads cell 1 of the clicked row as its SrNo, loads that record and switches
    /// back to the form tab.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Add mode enables only Save and Cancel, Edit mode enables every button, and any other mode,
    /// including "", enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                    imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
            case "Edit":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    break;
                }
            default:
                {
                    imgBtnAdd.Enabled = true;
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
        }
    }
    #endregion Methods




    /// <summary>
    /// Hides the first grid column, renders the grid to HTML into Session["PrintMe"] and registers
    /// a client script call to PrintOpen().
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        dgvSearchGrid.RenderControl(htmlWrite);

        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "", "PrintOpen()", true);
    }
    /// <summary>
    /// The first grid column is hidden before export; the Excel and Word exports both use the same
    /// grid through ExportData.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
    }
}
