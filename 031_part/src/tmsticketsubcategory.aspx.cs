/*
 * Keeps a one-record-at-a-time edit form for ticket sub-categories, each tied to a parent category
 * picked from a drop-down. Page_Load sets the table and sort column, then on the first request
 * checks rights, fills the category list and shows the current record. Navigation buttons pass a
 * command name to MyButtonClick, and MyRefresh acts on that name and then resets the buttons. The
 * mode label ("Add", "Edit" or empty) and the position, row-id and unique-id labels carry state
 * between postbacks and decide what Save and the buttons do. A search tab builds a filtered query
 * whose rows fill a grid, from which a record can be opened, printed or exported.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class tmsticketsubcategory : MyDataPage
{
    #region "Property Procedures"

    //PLEASE CHANGE ACCORDING TO FORM REQUIREMENT
    public Administrator_MasterPage Master
    {
        // Casts the base master to the admin master, so DisplayError, DisplayMessage and
        // registerpostback can be called on it.
        get { return ((Administrator_MasterPage)base.Master); }
    }

    #endregion "Property Procedures"

    #region "Global Variables"

    //PLEASE DO NOT CHANGE
    #region "DO NOT CHANGE"

    #endregion "DO NOT CHANGE"

    #endregion "Global Variables"

    #region "Page Events"

    protected void Page_Load(object sender, EventArgs e)
    {
        // CHANGE THE TABLE NAME
        TableName = "TMS_Ticket_Sub_Category_Master";

        // CHANGE THE TABLE ORDER BY PROPERTY
        TableOrderBy = "TMS_Sub_Category_Name";

        // PLEASE DO NOT CHANGE
        #region "DO NOT CHANGE"

        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        // The position was just parsed from the label, which runs on every request, so the label
        // must hold an integer or the load throws.
        if (!IsPostBack)
        {
            // Add, edit and delete rights are written into the three labels passed by ref;
            // MyRefresh later checks lblAddRight.Text before it allows Add.
            IsAuthenticatedUser(System.IO.Path.GetFileName(Context.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(Context.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // The category list is bound before DisplayData so that SelectValue can find the
            // stored category id among its items.
            FunctionClassObj.BindDropDown(ref ddlCategory, "SELECT TMS_Category_Id,TMS_Category_Name FROM TMS_Ticket_Category_Master");
            GetData();
            DisplayData();

            // With no records the mode is blanked, so ButtonEnableDisable below enables Add alone.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        #endregion "DO NOT CHANGE"
        // Runs on every request, postbacks included, and appends the first company name from
        // Company_Setup to the page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        // RESGISTER THE PRINT BUTTON
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are recomputed from the mode label on each load, so they follow whatever
        // mode an earlier postback left.
        ButtonEnableDisable(lblMode.Text);
    }

    #endregion "Page Events"

    #region "User Defined Functions"

    // DISPLAY THE DATA IN CONTROLS
    public override void DisplayData()
    {
        // Reads row 0 of dtMain only, so callers run GetData after changing currentPosition and
        // before calling this.
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["TMS_Sub_Category_Id"].ToString();
            FunctionClassObj.SelectValue(ref ddlCategory, dtMain.Rows[0]["TMS_Category_Id"].ToString());
            // The name goes to both the editable text box and a display label.
            lblGroupName.Text = Group_Name.Text = dtMain.Rows[0]["TMS_Sub_Category_Name"].ToString();
            // The row id kept here is what SaveCheck and the Delete case later pass to the
            // timestamp check, the duplicate check and the base delete.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    // CLEAR THE DATA
    public override void ClearData()
    {
        lblUniqueId.Text = Group_Name.Text = lblGroupName.Text = string.Empty;
        ddlCategory.SelectedIndex=-1;
    }
    
    #region "COMMAN FUNCTIONS - PLEASE DO NOT CHANGE"

    #region "Navigation Button Functions"

    // PROJECT SPECIFIC BUTTON CLICK PROCEDURE
    public override void MyRefresh(string command)
    {
        // COMMON BUTTON ENABLE DISABLE
        switch (command)
        {
            case "Add":
                // Rights are compared with the exact string "False", so any other label text,
                // empty included, lets the add go ahead.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    // Returning here skips the ButtonEnableDisable call at the end of the method,
                    // and the mode label stays unchanged.
                    return;
                }
                lblMode.Text = "Add";
                ClearData();
                Group_Name.Focus();
                break;
            case "Delete":
                // The row id must be set in the rowId field before base.MyRefresh("Delete"), which
                // works on that field.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!");
                base.AddUserLog("TMS Category " + Group_Name.Text + " Deleted.");

                // When the last record is gone, the mode, row id and position labels reset to
                // empty, "0" and "0", so later loads show the empty state with only Add enabled.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                // Save does nothing unless a record is being added or edited.
                if (lblMode.Text == "")
                {
                    return;
                }
                // CHANGE THE VALIDATION CHECKING
                if (SaveCheck() == false)
                {
                    return;
                }

                // ADD OR EDIT THE DETAIL IN TABLE HERE        
                if (lblMode.Text == "Add")
                {
                    // INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the new identity
                    // comes back from the same scalar call and becomes the unique id used for the
                    // position lookup below. Single quotes in the name are doubled to fit inside
                    // the SQL literal.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (TMS_Sub_Category_Name,TMS_Category_Id) Values('" + Group_Name.Text.Trim().Replace("'", "''") + "','" + ddlCategory.SelectedValue + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("TMS_Category_Name " + Group_Name.Text + " Added.");
                }
                else
                {
                    // Edit updates the row whose id is in lblUniqueId; quotes are removed from the
                    // id instead of being doubled.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET TMS_SUB_Category_Name = '" + Group_Name.Text.Trim().Replace("'", "''") + "'" + ",TMS_Category_Id='" + ddlCategory.SelectedValue + "' WHERE TMS_Sub_Category_Id = '" + lblUniqueId.Text.Replace("'", "") + "'");
                    AddUserLog("TMS_SUB_Category_Name " + Group_Name.Text + " Saved.");
                }
                Master.DisplayMessage("Record saved sucessfully!!");

                // WRITE TO GET THE POSITION OF CURRENT RECORD
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE TMS_SUB_Category_Id = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                // The position is the saved record's 1-based row number in TableOrderBy order. For
                // example, a name that sorts third gives 3, so the GetData call that follows
                // reloads that same record.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a save, in either mode, the form stays in Edit on the saved record.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel falls back to Edit when records exist and to the empty mode otherwise.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // For navigation, the label is synced with currentPosition so the next postback
                // starts from the same record.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    // Check the duplication of group code and group name
    private bool SaveCheck()
    {
        // In Edit mode a false CheckTimeStamp result means the row was changed or removed since it
        // was loaded, so the save stops with an error.
        rowId = Convert.ToInt32(lblRowId.Text);
        // WRITE EDIT CONDITION WITH *** (THREE AESTRIK) WHERE EDCITION IS NOT POSSIBLE
        if (lblMode.Text == "Edit" && (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        
        // The duplicate test covers the name within the chosen category, so the same sub-category
        // name may exist under a different category.
        if (FunctionClassObj.CheckExisting(TableName, "TMS_SUB_Category_Name = '" + Group_Name.Text.Trim().Replace("'", "''") + "' AND TMS_Category_Id="+FunctionClassObj.StringToInt(ddlCategory.SelectedValue), lblMode.Text, rowId))
        {
            Master.DisplayError("SUB Category Name already Exists");
            Group_Name.Focus();
            return false;
        }
        return true;
    }

    // NAVIGATION BUTTON LISTENERS
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        // Each handler passes a command name to MyButtonClick, and those names must match the
        // cases in MyRefresh.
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
    #endregion "Navigation Button Functions"

    // BUTTON ENABLE DISABLE BASED ON MODE
    public void ButtonEnableDisable(string Mode)
    {
        // Add mode enables Save and Cancel only, Edit enables every button, and any other value,
        // empty included, enables Add only.
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;

                imgBtnAdd.Enabled = false;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
            case "Edit":
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = true;
                imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = true;
                imgBtnPrevious.Enabled = true;
                imgBtnNext.Enabled = true;
                imgBtnLast.Enabled = true;
                break;
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = false;
                imgBtnCancel.Enabled = false;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
        }
    }

    #endregion "COMMAN FUNCTIONS - PLEASE DO NOT CHANGE"

    #region "FUNCTIONS SPECIFIC TO THIS PAGE"

    #region "SEARCH PROCEDURE"

    // SEARCH BUTTON CLICK
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    //VALIDATION CONDITIONS
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second condition's required-field validator is switched on only while a second
        // search column is selected.
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        {
            RequiredFieldValidator2.Enabled = false;
        }
    }

    //SHOW SEARCH DATAGRID WHEN SEARCH TAB INDEX CHANGE OCCUR
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Tab index 1 is the search tab; opening it clears the search text and runs a search with
        // no filter, which lists every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    //FOR SEARCH
    public void searchRecords()
    {
        try
        {
            string selectColumns = string.Empty;
            int noOfCols = 0;
            // Each item value is a one-character type prefix followed by a column name, and
            // Substring(1) drops the prefix; for example a value "nX" gives the column X. All
            // non-placeholder items become the selected columns.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                // CHECKING THE ITEMS IN DROP DOWN AND COUNTING IT
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (selectColumns == string.Empty)
                    {
                        selectColumns = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        selectColumns = selectColumns + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    noOfCols++;
                }
            }

            //SEARCH ON SINGLE CONDITION

            string getString = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + selectColumns + " FROM " + TableName + ") " + TableName + "";
            // The filter applies only when both search text and a first column are given, and
            // otherwise every row is returned. The row-numbered derived table lets WHERE use the
            // listed column names and keeps SrNo numbered over the whole table.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                getString = getString + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A prefix of "n" marks a numeric column. Input that is not a decimal shows an
                // error, reloads the current record and stops.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With" gives Like 'x%', "End With" gives Like '%x', and "Like" gives Like
                // '%x%'. Any other value is used as the SQL operator itself, so "=" gives = 'x'.
                // Quotes are stripped from the value.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    getString = getString + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    getString = getString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    getString = getString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";

                }
                else
                {
                    getString = getString + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // SEARCH ON TWO CONDITIONS
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // Reached only when the first condition applies. The radio list's value joins
                    // the two conditions, and the earlier clause already ends with a space.
                    getString = getString + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1) + "";

                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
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
                        getString = getString + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        getString = getString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        getString = getString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        getString = getString + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(getString);

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit's SrNo becomes the position, so the form shows the first matching
                // record; with no hits the old position is kept.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The search tab stays active so the grid remains in view.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while the query is built or run, such as a non-numeric position label,
            // is shown as a message instead of being thrown.
            Master.DisplayError(ex.Message);
        }
    }

    //FOR RECORD SELECTING
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cells[1] is read as the table-wide row number and becomes the position; switching to
            // tab 0 shows the chosen record on the form.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    #endregion "SEARCH PROCEDURE"

    #region "Print Option"

    // PRINT BUTTON LISTENERS
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering so it is left out of the output. The grid's HTML is
        // stored in Session["PrintMe"], and the client function PrintOpen is registered to run on
        // return.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter sw = new System.IO.StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The same hidden-column step is followed by ExportData, with the file name and a format
        // name of "Excel" or "Word".
        ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }

    #endregion "Print Option"

    #endregion "FUNCTIONS SPECIFIC TO THIS PAGE"

    #endregion "User Defined Functions"
}
