/*
 * Runs a one-record-at-a-time form for the Holiday_Master table. Each request reads the record
 * position from a label, loads data through the base page and shows one row's date and
 * description. The toolbar buttons send a command word to the base page, and the MyRefresh
 * override handles Add, Save, Delete, Cancel and navigation. Across postbacks the form keeps its
 * state in the labels lblMode, lblRowId, lblUniqueId and lblCurrentPosition. A second tab builds a
 * search query from dropdown choices and binds the matches to a grid, which can jump back to a
 * record or be printed and exported.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;

public partial class HolidayMaster : MyDataPage
{
    /// <summary>
    /// Hides base.Master with a cast so DisplayError, DisplayMessage and registerpostback can be
    /// called; the cast throws InvalidCastException if the page runs under a different master type.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The SQL strings built in MyRefresh, SaveCheck and searchRecords use these two values, so
        // they are set on every request before anything else runs.
        this.TableName = "Holiday_Master";
        this.TableOrderBy = "Holiday_Date";
        // currentPosition is restored from the label on every request, first load included, so the
        // label must always hold digits; after a delete that empties the table it is reset to "0"
        // for this reason.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            #region Check User Log
            // The add, edit and delete rights are filled into their labels only on the first load;
            // later postbacks rely on those labels keeping their text.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            #endregion

            GetData();
            DisplayData();

            // With no rows the mode is left blank, so ButtonEnableDisable falls to its default
            // case and only Add is enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // Both export buttons are passed to the master page on every request, not only on the
        // first.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are worked out from the mode on each load, and again at the end of
        // MyRefresh because a command can change the mode.
        ButtonEnableDisable(lblMode.Text);
    }
    #region Functions

    #region Display/Clear Data
    /// <summary>
    /// Shows only row 0 of dtMain. lblRowId receives row_id, which Delete and the timestamp check
    /// in SaveCheck read back as rowId.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Holiday_Id"].ToString();
            Holiday_Date.Text = FunctionClassObj.DateToMDYDate(dtMain.Rows[0]["Holiday_Date"].ToString());
            Holiday_Desc.Text = dtMain.Rows[0]["Holiday_Desc"].ToString();
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

        }
        else
        {
            ClearData();
        }
    }
    /// <summary>
    /// Clears the id, date and description but leaves lblRowId as it was, so in Add mode SaveCheck
    /// still reads the row_id of the record shown before.
    /// </summary>
    public override void ClearData()
    {
        lblUniqueId.Text = Holiday_Date.Text = Holiday_Desc.Text=string.Empty;
    }

    #endregion

    #region MyRefresh
    public override void MyRefresh(string command)
    {
        // Matching is case-sensitive; any command not listed only reaches ButtonEnableDisable at
        // the end.
        string controlName = command;
        switch (controlName)
        {
            case "Add":
                {
                    // Rights are denied only when the label text is exactly "False"; any other
                    // text, empty included, lets the action go ahead.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }

                    lblMode.Text = "Add";
                    ClearData();
                    Holiday_Date.Focus();
                    break;
                }

            case "Delete":
                {
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // rowId is taken from the record on screen before the base Delete runs.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("Holiday Delete " + Holiday_Desc.Text + " Deleted.");
                    // When the delete leaves no rows, the labels go back to blank or "0" so the
                    // next Page_Load can still parse the position.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No More Record to Delete");
                    }
                    break;
                }
            case "Save":
                {
                    // A Save with no mode does nothing. This return, like the other early returns,
                    // skips the ButtonEnableDisable call at the end, so Page_Load's button states
                    // stay in place.
                    if (lblMode.Text == "")
                    {
                        return;
                    }
                    if (!SaveCheck())
                        return;
                    if (lblMode.Text == "Add")
                    {
                        // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the scalar
                        // returned is the new Holiday_Id; it goes into lblUniqueId for the
                        // row-number lookup below. Single quotes are removed from the description
                        // before it is placed in the SQL.
                        lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Holiday_Desc,Holiday_Date) Values('" + Holiday_Desc.Text.Replace("'", "").Trim() + "','" + FunctionClassObj.DateToMDY(Holiday_Date.Text.Replace("'", "''").Trim()) + "');SELECT SCOPE_IDENTITY()");
                        AddUserLog("Holiday " + Holiday_Desc.Text + " Added.");
                    }
                    else
                    {
                        // The edit right is checked only for updates, and only after SaveCheck has
                        // passed.
                        if (lblEditRight.Text == "False")
                        {
                            Master.DisplayError("Access Denied.");
                            return;
                        }
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Holiday_Date = '" + FunctionClassObj.DateToMDY(Holiday_Date.Text.Replace("'", "").Trim()) + "'" +
                        ",Holiday_Desc = '" + Holiday_Desc.Text.Replace("'", "").Trim() + "' WHERE Holiday_Id = '" + lblUniqueId.Text + "'");
                        AddUserLog("Holiday" + Holiday_Desc.Text + " Saved.");
                    }
                    Master.DisplayMessage("Record saved sucessfully!!");
                    // Finds where the saved record falls in date order. For example, with holidays
                    // on 1 Jan, 26 Jan and 15 Aug, saving 26 Jan gives row_no 2, which becomes the
                    // new current position.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Holiday_Id = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    // After a save the form is in Edit mode, so a second Save updates the same
                    // Holiday_Id instead of inserting again.
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                    break;
                }
            case "Cancel":
                {
                    // Cancel only resets the mode, based on whether dtMain has rows; the fields
                    // themselves are not reloaded here.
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
            // currentPosition is not changed in these cases; they copy its value into
            // lblCurrentPosition so the next Page_Load reads it back.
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
    #endregion

    #region Save check
    /// <summary>
    /// Returns false, after showing a message, if a save must not go ahead.
    /// </summary>
    private Boolean SaveCheck()
    {
        //duplicate check
        rowId = Convert.ToInt32(lblRowId.Text);
        // The timestamp check is made only in Edit mode, against the rowId taken from lblRowId.
        if (lblMode.Text == "Edit")
        {
            //time stamp check
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        // Duplicates are judged by Holiday_Date alone, so no two holidays may share a date
        // whatever their descriptions. The mode and rowId are passed along with the condition to
        // CheckExisting.
        if (FunctionClassObj.CheckExisting(TableName, "Holiday_Date = '" + FunctionClassObj.DateToMDYDate(Holiday_Date.Text.Replace("'", "").Trim()) + "'", lblMode.Text,rowId) == true)
        {
            Master.DisplayError("Holiday already Exists");
            Holiday_Desc.Focus();
            return false;
        }

        return true;
    }
    #endregion

    #region Button Click Events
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
    /// <summary>
    /// For Enable/Disable of Buttons
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        // Add mode allows only Save and Cancel; Edit enables every button; any other mode, blank
        // included, allows only Add.
        switch (Mode)
        {
            case "Add":
                {
                    imgBtnSave.Enabled = true;
                    imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = false;
                    imgBtnDelete.Enabled = false;
                    imgBtnFirst.Enabled = false;
                    imgBtnPrevious.Enabled = false;
                    imgBtnNext.Enabled = false;
                    imgBtnLast.Enabled = false;
                    break;
                }
            case "Edit":
                {
                    imgBtnSave.Enabled = true;
                    imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = true;
                    imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = true;
                    imgBtnPrevious.Enabled = true;
                    imgBtnNext.Enabled = true;
                    imgBtnLast.Enabled = true;
                    break;
                }
            default:
                {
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
    }
    #endregion

    #endregion

    #region Search
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The validator for the second condition is switched on only when a second search field
        // has been chosen.
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        {
            RequiredFieldValidator2.Enabled = false;
        }
    }
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the results tab clears the first search text, so the search below applies no
        // filter and lists every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            this.txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Builds and runs the search SQL, binds the grid and moves the form to the first match. Any
    /// exception, SQL errors included, is caught and shown as a message.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string selectField = string.Empty;
            int fieldCount = 0;
            Int32 intCounter;

            // Each dropdown value is a one-character type flag followed by a column name, and
            // Substring(1) strips the flag. For example, "nHoliday_Id" gives the column
            // Holiday_Id, and its "n" flag triggers the numeric check below. Every item other than
            // "--Select--" becomes a selected column; if there are none, the query built from them
            // fails and the catch shows the error.
            for (intCounter = 0; intCounter < this.ddSearch.Items.Count; intCounter++)
            {
                if (this.ddSearch.Items[intCounter].Value != "--Select--")
                {
                    if (selectField == string.Empty)
                    {
                        selectField = this.ddSearch.Items[intCounter].Value.Substring(1);
                    }
                    else
                    {
                        selectField = selectField + ", " + this.ddSearch.Items[intCounter].Value.Substring(1);
                    }
                    fieldCount = fieldCount + 1;
                }
            }
            // SrNo numbers the rows in the same date order used for currentPosition in Save, so a
            // grid SrNo can be used directly as a position.
            string mySearch = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + selectField + " FROM " + TableName + ") " + TableName + "";
            // The filter is added only when there is search text and a field has been chosen;
            // otherwise all rows are returned.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                mySearch = mySearch + " WHERE " + ddSearch.SelectedValue.Substring(1);
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
                    // On a non-numeric value the current record is reloaded and the method returns
                    // without rebinding the grid.
                    if (!FunctionClassObj.IsDecimal(this.txtSearch.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        this.txtSearch.Focus();
                        return;
                    }
                }
                // "Start With", "End With" and "Like" become LIKE patterns; for example, "Ind"
                // with Start With gives Like 'Ind%'. Any other choice is placed in the SQL as the
                // operator itself.
                if (this.Search_Opr1.SelectedValue == "Start With")
                {
                    mySearch = mySearch + " Like '" + this.txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (this.Search_Opr1.SelectedValue == "End With")
                {
                    mySearch = mySearch + " Like '%" + this.txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (this.Search_Opr1.SelectedValue == "Like")
                {
                    mySearch = mySearch + " Like '%" + this.txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    mySearch = mySearch + this.Search_Opr1.SelectedValue + " '" + this.txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // A second condition is added only when the first one was applied. It is joined to
                // the first by the raw value of RadioButtonList1.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    mySearch = mySearch + this.RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (!FunctionClassObj.IsDecimal(this.txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            this.txtSearch1.Focus();
                            return;
                        }
                    }

                    if (this.Search_Opr2.SelectedValue == "Start With")
                    {
                        mySearch = mySearch + " Like '" + this.txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (this.Search_Opr2.SelectedValue == "End With")
                    {
                        mySearch = mySearch + " Like '%" + this.txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (this.Search_Opr2.SelectedValue == "Like")
                    {
                        mySearch = mySearch + " Like '%" + this.txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        mySearch = mySearch + this.Search_Opr2.SelectedValue + " '" + this.txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(mySearch);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, so the form shows that
                // record.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // When nothing is found, lblCurrentPosition is unchanged and the same record is
            // reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception e)
        {
            Master.DisplayError(e.Message);
        }
    }
    #endregion

    #region Grid Events
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cells[1] holds the SrNo of the clicked row and must parse as a number; the form then
            // returns to the first tab showing that record.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    #endregion

    #region Printing
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering, so the printed or exported grid leaves it out.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is stored in Session["PrintMe"], and PrintOpen() is then called
        // in the browser.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // ExportData receives the grid, a fixed file name and the target format; the Word export
        // below works the same way.
        ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }
    #endregion
}
