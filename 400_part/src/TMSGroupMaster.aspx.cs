/*
 * Maintains one database table of TMS groups as a single-record form with Add, Save, Cancel,
 * Delete and First/Previous/Next/Last navigation, plus a search tab that lists matching rows in a
 * grid that can be printed or exported. Several labels carry state between postbacks: lblMode
 * holds the current mode, lblRowId and lblUniqueId identify the shown row, and lblCurrentPosition
 * holds the row's position. Page_Load runs first on every request, setting the table name and sort
 * column and restoring currentPosition from its label. Button clicks then reach MyRefresh through
 * the base class, and ButtonEnableDisable turns the lblMode value into button states.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class TMSGroupMaster : MyDataPage
{
    /// <summary>
    /// Replaces the base Master with a typed one so DisplayError, DisplayMessage and
    /// registerpostback can be called; the cast throws InvalidCastException if the page runs under
    /// another master type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
       get { return ((Administrator_MasterPage)base.Master); }
    }
    #region Local Functions.

    /// <summary>
    /// Copies the first row of dtMain into the labels and the text box, with the name going to both
    /// Group_Name and lblGroupName; with no rows it clears the fields instead.
    /// </summary>
    override public void DisplayData()
    {
        if (this.dtMain.Rows.Count > 0)
        {
            this.lblUniqueId.Text = this.dtMain.Rows[0]["TMS_Group_Id"].ToString();
            this.lblGroupName.Text = this.Group_Name.Text = this.dtMain.Rows[0]["TMS_Group_Name"].ToString();
            this.lblRowId.Text = this.dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            this.ClearData();
            return;
        }
    }
    /// <summary>
    /// Leaves lblRowId and lblMode as they are, so callers set the mode themselves, as the Add
    /// branch does.
    /// </summary>
    public override void ClearData()
    {
        this.lblUniqueId.Text = this.Group_Name.Text=this.lblGroupName.Text = string.Empty;
    }
    /// <summary>
    /// Paths that return early skip the final ButtonEnableDisable call, so the buttons keep the
    /// state Page_Load set from lblMode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // lblAddRight is filled by IsAuthenticatedUser in Page_Load, and the check is an
                // exact match against the text "False".
                if (this.lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    this.cancel();
                    return;
                }
                this.lblMode.Text = "Add";
                this.ClearData();
                this.Group_Name.Focus();
                break;
            case "Delete":
                {
                    // Convert.ToInt32 throws FormatException if the label is empty or not numeric.
                    this.rowId = Convert.ToInt32(this.lblRowId.Text);
                    // Refuses the delete while any TMS_Login_Master row still points at this group
                    // id.
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(1) from TMS_Login_Master WHERE TMS_Group_Id =" + this.lblUniqueId.Text) > 0)
                    {
                        Master.DisplayError("Please delete login linked to this Group First.");
                        return;
                    }
                    base.MyRefresh(command);
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    base.AddUserLog("TMS Group " + Group_Name.Text + " Deleted.");
                    // An empty dtMain after the delete means the table has no rows left, so the
                    // labels are reset and the blank mode leaves only Add enabled.
                    if (this.dtMain.Rows.Count == 0)
                    {
                        this.lblMode.Text = "";
                        this.lblRowId.Text = "0";
                        this.lblCurrentPosition.Text = "0";
                        Master.DisplayError("No More Record to Delete");
                    }
                    break;
                }
            case "Save":
                // Save is ignored when no record is loaded and no Add is in progress.
                if (this.lblMode.Text == string.Empty) return;
                if (!SaveCheck()) return;

                if (this.lblMode.Text == "Add")
                {
                    // The INSERT and SCOPE_IDENTITY run in one batch, so the new identity comes
                    // back and is stored in lblUniqueId for the position lookup below; single
                    // quotes are doubled, so O'Neil is stored as typed.
                    this.lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (TMS_Group_Name) Values('" + this.Group_Name.Text.Trim().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                    base.AddUserLog("TMS Group Name " + Group_Name.Text + " Added.");
                }
                else
                {
                    // Here quotes are removed rather than doubled, so O'Neil is saved as ONeil;
                    // the row is matched on the id that DisplayData put in lblUniqueId.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET TMS_Group_Name = '" + this.Group_Name.Text.Trim().Replace("'", "") + "' WHERE TMS_Group_Id = '" + lblUniqueId.Text + "'");
                    base.AddUserLog("Agent Group Name " + Group_Name.Text + " Saved.");
                }
                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved row's 1-based place in the TableOrderBy order. For example,
                // renaming "Zeta" to "Alpha" in a five-row table moves it from position 5 to 1.
                this.currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE TMS_Group_Id = '" + this.lblUniqueId.Text.Trim().Replace("'", "") + "'");
                this.lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // Switching to Edit makes the next Save update this row instead of inserting
                // another one.
                this.lblMode.Text = "Edit";

                base.GetData();
                this.DisplayData();

                break;

            case "Cancel":
                // Cancel goes back to Edit when a record is loaded, otherwise to no mode.
                if (this.dtMain.Rows.Count > 0)
                    this.lblMode.Text = "Edit";
                else
                    this.lblMode.Text = "";
                break;

            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Copies the position into the label so Page_Load can read it back on the next
                // postback.
                this.lblCurrentPosition.Text = Convert.ToString(this.currentPosition);
                break;

            default:
                break;
        }
        this.ButtonEnableDisable(this.lblMode.Text);
    }

    #endregion

    #region Button Events.

    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Add");
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Save");
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Cancel");
    }
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Delete");
    }
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("First");
    }
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Previous");
    }
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Next");
    }
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Last");
    }

    #endregion

    /// <summary>
    /// "Add" enables only Save and Cancel, "Edit" enables all eight buttons, and any other value,
    /// including empty, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {

        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
            case "Edit":

                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;

                break;
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
        }
    }

    /// <summary>
    /// Returns false after showing an error; in Edit mode it first checks the row's timestamp, then
    /// checks for a duplicate name, passing the mode and rowId along.
    /// </summary>
    private bool SaveCheck()
    {
        // In Add mode rowId takes whatever lblRowId still holds, such as the previously shown
        // row's id or "0".
        this.rowId = Convert.ToInt32(this.lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "TMS_Group_Name = '" + Group_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Group Name already Exists");
            Group_Name.Focus();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs before the button handlers in each request, so the values set here are what MyRefresh
    /// and searchRecords use.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.TableName = "TMS_Group_Master";
        this.TableOrderBy = "TMS_Group_Name";
        // Page fields are not kept between requests, so the position is read back from its label.
        this.currentPosition = Convert.ToInt32(this.lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            base.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            if (Request.QueryString["Id"] != null)
            {
                // An Id in the query string opens that group directly instead of the default data.
                base.GetData("TMS_Group_Id", Request.QueryString["Id"].ToString());
            }
            else
            {
                base.GetData();
            }
            DisplayData();
            // With no rows, the mode is cleared so only Add is enabled.
            if (this.dtMain.Rows.Count <= 0)
                lblMode.Text = "";
        }
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        this.Master.registerpostback(printExcel);
        this.Master.registerpostback(printWord);
        this.ButtonEnableDisable(this.lblMode.Text);
    }

    #region Search Events.

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        this.searchRecords();
    }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second criterion's validator is on only while a second column is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the search tab (index 1) clears the search text, and searchRecords then lists
        // every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            this.searchRecords();
        }
    }

    /// <summary>
    /// Each ddSearch value is a one-character type prefix followed by a column name; a prefix of
    /// "n" marks a numeric column.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string SelectedItem = string.Empty;
            int colcount = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SelectedItem == string.Empty)
                    {
                        // Substring(1) drops the prefix, so an item value like "nTMS_Group_Id"
                        // adds the column TMS_Group_Id.
                        SelectedItem = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        SelectedItem = SelectedItem + ", " + ddSearch.Items[i].Value.Substring(1);

                    }
                    colcount = colcount + 1;
                }
            }

            // SrNo is numbered over the whole table in TableOrderBy order, the same numbering as
            // row_no in Save. The WHERE clause is added outside the numbering, so a search
            // matching only the third row returns SrNo 3.
            string Command = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + SelectedItem + " FROM " + TableName + ") " + TableName; ;

            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                Command = Command + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A numeric column with a non-numeric value stops the search and shows the current
                // record again.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    this.currentPosition = Convert.ToInt32(this.lblCurrentPosition.Text);
                    base.GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // Start With, End With and Like become LIKE patterns; any other value, such as
                // "=", is put in as the SQL operator. Quotes are removed from the value.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    Command = Command + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    Command = Command + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    Command = Command + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    Command = Command + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The connector from RadioButtonList1 is joined on directly, since the
                    // previous clause ends with a space.
                    Command = Command + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        this.currentPosition = Convert.ToInt32(this.lblCurrentPosition.Text);
                        base.GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }

                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        Command = Command + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        Command = Command + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        Command = Command + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        Command = Command + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            this.dtTemp = FunctionClassObj.GetData(Command);
            if (this.dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, so the form shows that row;
                // with no match the position is left unchanged.
                this.lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                this.lblMode.Text = "Edit";
                this.dgvSearchGrid.DataSource = dtTemp;
                this.dgvSearchGrid.DataBind();
            }
            this.currentPosition = Convert.ToInt32(this.lblCurrentPosition.Text);
            // Reloads the form at the chosen position, and the search tab stays active.
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception during search is shown to the user as its message.
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Cell index 1 is expected to hold SrNo, which becomes the current position before the form is
    /// reloaded and the first tab is shown.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            this.lblCurrentPosition.Text = e.Item.Cells[1].Text;
            this.currentPosition = Convert.ToInt32(this.lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            this.TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden so it is left out of the printout, and it stays hidden for the rest
        // of this request.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is stored in Session["PrintMe"], and the PrintOpen client script
        // is then registered.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // Uses the same hidden first column as printing, with a fixed file name.
        base.ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // Same as the Excel export, but in Word format with a .doc name.
        base.ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }

    #endregion
}
