/*
 * Runs a one-record-at-a-time maintenance page for the ACD_Master table, with add, save, delete,
 * first/previous/next/last navigation, a two-criteria search tab and print, Excel and Word export
 * of the search grid. State that must survive postbacks is kept in hidden labels: the current
 * position, the row id, the mode ("Add", "Edit" or blank) and the three access rights. Each button
 * handler passes a command string to MyButtonClick, and MyRefresh branches on those same strings.
 * Every save writes the record to ACD_Master and then mirrors the code, name and group text into
 * ACD_Group through the ODBC helper methods.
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
using System.Data.Odbc;

public class ACDMaster : MyDataPage, System.Web.SessionState.IRequiresSessionState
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
    protected AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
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
    protected Label lblUniqueId;
    protected Label lblACDCode;
    protected TextBox ACD_Code;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator3_ValidatorCalloutExtender;
    protected TextBox ACD_Name;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected DropDownList Group_Id;
    protected HyperLink ExternalLinkGroupName;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel2;
    /// <summary>
    /// Holds the 1-based position of the shown record in TableOrderBy order. Page_Load reads it
    /// back into currentPosition on every request, so it must always hold integer text.
    /// </summary>
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    /// <summary>
    /// Holds the page mode: "Add", "Edit" or blank. ButtonEnableDisable and the Save branch of
    /// MyRefresh decide from this text.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// These three labels hold the user's add, edit and delete rights as text; MyRefresh denies an
    /// action when the matching text is "False".
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdateProgress UpdateProgress1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile) (this.Context.Profile));
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax) (this.Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Casts base.Master so DisplayError, DisplayMessage and registerpostback can be called. The
    /// cast throws if the page is placed under a master of another type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return ((Administrator_MasterPage) (base.Master));
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set before anything else on every request, because the save position lookup and the
        // search SQL build their table and ORDER BY clauses from these two values.
        TableName = "ACD_Master";
        TableOrderBy = "ACD_Name";
        // Convert.ToInt32 throws a FormatException if the label text is not an integer, so every
        // code path that writes lblCurrentPosition stores a number.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The rights labels are passed by ref to be filled once on first load; their text then
            // persists across postbacks.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref this.lblAddRight, ref this.lblEditRight, ref this.lblDelRight);
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM TrunkGroup_Master ORDER BY Group_Name");
            GetData();
            DisplayData();
            // With no rows the mode is blank, so ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // Runs on postbacks too, so the company name is appended on every request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs last so the buttons match whatever mode the first-load steps left.
        ButtonEnableDisable(lblMode.Text);
    }
    public override void DisplayData()
    {
        // Only the first row of dtMain is shown; with no rows the form is cleared instead.
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["ACD_Id"].ToString();
            ACD_Name.Text = dtMain.Rows[0]["ACD_Name"].ToString();
            // lblACDCode keeps the code as loaded, so a save that changes ACD_Code can still find
            // the matching ACD_Group row by its old code.
            lblACDCode.Text = ACD_Code.Text = dtMain.Rows[0]["ACD_Code"].ToString();
            FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
            // lblRowId supplies rowId to the timestamp and duplicate checks in SaveCheck and to
            // the base delete.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
        // Rebuilt after the group selection changes, so the link always targets the group now
        // shown.
        BindExternalLinks();
    }
    public override void ClearData()
    {
        lblUniqueId.Text = ACD_Name.Text = ACD_Code.Text = lblACDCode.Text = string.Empty;
        // Index 0 is the first dropdown item; an empty dropdown would throw here.
        Group_Id.SelectedIndex = 0;
        BindExternalLinks();
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // A denied Add returns before the closing ButtonEnableDisable call, so the buttons
                // stay as Page_Load set them.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                ClearData();
                ACD_Name.Focus();
                break;
            case "Save":
                // A Save with no mode, as when no record is shown, does nothing.
                if (lblMode.Text == "")
                    return;
                // Only edits check the edit right here; the add right was checked when Add mode
                // was entered.
                if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (SaveCheck())
                {
                    if (lblMode.Text == "Add")
                    {
                        // The batch ends with SELECT SCOPE_IDENTITY(), so the new ACD_Id comes
                        // back and goes into lblUniqueId, where the position lookup below needs
                        // it. Quotes are stripped from the code but doubled in the name, so a name
                        // like A'B is stored intact.
                        lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (ACD_Code,ACD_Name,Group_Id) Values('" + ACD_Code.Text.Replace("'", "").Trim() + "','" + ACD_Name.Text.Replace("'", "''").Trim() + "','" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "');SELECT SCOPE_IDENTITY()");
                        AddUserLog("ACD Name " + ACD_Name.Text + " Added.");
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET ACD_Name = '" + ACD_Name.Text.Replace("'", "").Trim() + "',ACD_Code = '" + ACD_Code.Text.Replace("'", "").Trim() + "',Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "' WHERE ACD_Id = '" + lblUniqueId.Text.Replace("'", "''") + "'");
                        AddUserLog("ACD Name " + ACD_Name.Text + " Saved.");
                    }
                    // Keeps ACD_Group in step by comparing upper-cased codes: if a row has the old
                    // code it is updated, otherwise a new row is inserted.
                    if (FunctionClassObj.ODBCExecuteScalar("SELECT Count(ACD_Code) FROM ACD_Group WHERE UPPER(ACD_Code) = '" + lblACDCode.Text.Replace("'", "").Trim().ToUpper() + "'") > 0)
                    {
                        // Trunk_G gets the group's display text with the "--Select--" placeholder
                        // text removed.
                        FunctionClassObj.ODBCExecuteCommand("UPDATE ACD_Group SET ACD_Name = '" + ACD_Name.Text.Replace("'", "").Trim() + "',ACD_Code = '" + ACD_Code.Text.Replace("'", "").Trim() + "',Trunk_G = '" + Group_Id.SelectedItem.Text.Replace("--Select--", "").Trim() + "' WHERE UPPER(ACD_Code) = '" + lblACDCode.Text.Replace("'", "''").ToUpper() + "'");
                    }
                    else
                    {
                        FunctionClassObj.ODBCExecuteCommand("INSERT INTO ACD_Group(ACD_Code,ACD_Name,Trunk_G) Values('" + ACD_Code.Text.Replace("'", "").Trim() + "','" + ACD_Name.Text.Replace("'", "''").Trim() + "','" + Group_Id.SelectedItem.Text.Replace("--Select--", "").Trim() + "')");
                    }
                    Master.DisplayMessage("Record saved sucessfully!!");
                    // row_number over TableOrderBy gives the saved record's 1-based place in name
                    // order. For example, with names A and C stored, saving B returns 2, and
                    // navigation then resumes from that record.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE ACD_Id = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    // Reloading refreshes lblACDCode and lblRowId from the stored row, so the next
                    // save or delete uses the new values.
                    GetData();
                    DisplayData();
                }
                else
                {
                    return;
                }
                break;
            case "Cancel":
                // Cancel only resets the mode; the record is not reloaded in this branch.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            case "Delete":
                {
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // rowId is set from the label before base.MyRefresh("Delete") runs.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    // Captured before the base delete, so the ACD_Group delete uses the deleted
                    // record's code even if the form is refreshed in between.
                    string deletedCode = lblACDCode.Text;
                    base.MyRefresh("Delete");
                    FunctionClassObj.ODBCExecuteCommand("DELETE ACD_Group WHERE UPPER(ACD_Code) = '" + deletedCode.Replace("'", "''").ToUpper() + "'");
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("ACD Name " + ACD_Name.Text + " Deleted.");
                    // With no records left, the mode, row id and position labels are reset so the
                    // next request starts empty with only Add enabled.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No More Record to Delete");
                    }
                    break;
                }
            case "First":
            case "Next":
            case "Last":
            case "Previous":
                // This branch only writes currentPosition back into the label, so the next request
                // starts from it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Returns false after showing an error when an edited record's timestamp no longer matches or
    /// another row already uses the code. The mode and rowId let CheckExisting treat Add and Edit
    /// differently.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        // The code is compared after trimming and stripping quotes, the same form in which it is
        // stored.
        if (FunctionClassObj.CheckExisting(TableName, "ACD_Code = '" + ACD_Code.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("ACD Code already Exists");
            ACD_Code.Focus();
            return false;
        }
        return true;
    }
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
    /// "Add" enables only Save and Cancel, "Edit" enables all eight buttons, and any other value,
    /// blank included, enables only Add.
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
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second value becomes required only when a second search column is chosen.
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
        // Tab index 1 is the search tab. Clearing txtSearch skips the WHERE clause, so opening the
        // tab lists every record.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Each ddSearch value is a one-character type prefix followed by a column name, and
    /// Substring(1) drops the prefix; for example "xACD_Name" gives ACD_Name. A prefix of "n" marks
    /// a numeric column.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string ColName = string.Empty;
            int colCnt = 0;
            // The selected columns are every dropdown item except the "--Select--" placeholder.
            for (int i = 0; (i <= (ddSearch.Items.Count - 1)); i++)
            {
                if ((ddSearch.Items[i].Value != "--Select--"))
                {
                    if ((ColName == string.Empty))
                    {
                        ColName = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        ColName = (ColName + (", " + ddSearch.Items[i].Value.Substring(1)));
                    }
                    colCnt = (colCnt + 1);
                }
            }
            // SrNo uses the same ORDER BY as navigation and the save lookup, so a grid row's SrNo
            // is that record's position.
            string str = ("SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + ColName + " FROM " + TableName + ") " + TableName);
            // A WHERE clause is added only when both a search value and a column are given; the
            // second criterion is appended only inside this branch.
            if (((txtSearch.Text != string.Empty)
                        && (ddSearch.SelectedValue != "--Select--")))
            {
                str = (str + (" WHERE " + ddSearch.SelectedValue.Substring(1)));
                // When a numeric column gets a non-numeric value, the current record is
                // redisplayed and the search stops.
                if (((ddSearch.SelectedValue.Substring(0, 1) == "n")
                            && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim())))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With" becomes LIKE 'v%', "End With" becomes LIKE '%v', and "Like" becomes
                // LIKE '%v%'. Any other operator value is placed into the SQL as it stands, so "="
                // gives = 'v'. Quotes are removed from the value.
                if ((Search_Opr1.SelectedValue == "Start With"))
                {
                    str = (str + (" Like \'" + (txtSearch.Text.Trim().Replace("\'", "") + "%\' ")));
                }
                else
                {
                    if ((Search_Opr1.SelectedValue == "End With"))
                    {
                        str = (str + (" Like \'%" + (txtSearch.Text.Trim().Replace("\'", "") + "\' ")));
                    }
                    else
                    {
                        if ((Search_Opr1.SelectedValue == "Like"))
                        {
                            str = (str + (" Like \'%" + (txtSearch.Text.Trim().Replace("\'", "") + "%\' ")));
                        }
                        else
                        {
                            str = (str + (Search_Opr1.SelectedValue + (" \'" + (txtSearch.Text.Trim().Replace("\'", "") + "\' "))));
                        }
                    }
                }
                if ((ddSearch1.SelectedValue.ToString() != "--Select--"))
                {
                    // The radio list value is the connective placed between the two criteria.
                    str = (str + (RadioButtonList1.SelectedValue + (" " + ddSearch1.SelectedValue.Substring(1))));
                    if (((ddSearch1.SelectedValue.Substring(0, 1) == "n")
                                && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim())))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    if ((Search_Opr2.SelectedValue == "Start With"))
                    {
                        str = (str + (" Like \'" + (txtSearch1.Text.Trim().Replace("\'", "") + "%\' ")));
                    }
                    else
                    {
                        if ((Search_Opr2.SelectedValue == "End With"))
                        {
                            str = (str + (" Like \'%" + (txtSearch1.Text.Trim().Replace("\'", "") + "\' ")));
                        }
                        else
                        {
                            if ((Search_Opr2.SelectedValue == "Like"))
                            {
                                str = (str + (" Like \'%" + (txtSearch1.Text.Trim().Replace("\'", "") + "%\' ")));
                            }
                            else
                            {
                                str = (str + (Search_Opr2.SelectedValue + (" \'" + (txtSearch1.Text.Trim().Replace("\'", "") + "\' "))));
                            }
                        }
                    }
                }
            }
            // dtTemp holds the search result, which the grid then shows.
            dtTemp = FunctionClassObj.GetData(str);
            if ((dtTemp.Rows.Count == 0))
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // With matches, the form jumps to the first match's position and switches to Edit
                // mode.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // With no match, the label still holds the earlier position, so the same record is
            // reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            this.TabContainer1.ActiveTabIndex = 1;
        }
        catch ( Exception ex )
        {
            // Any exception while building or running the search is shown as an error message
            // instead of being raised.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if ((e.CommandName == "Edit"))
        {
            // Cell 1 is read as the clicked row's SrNo and becomes the new position before the
            // record is loaded on the first tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering, so the printed HTML leaves it out.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        // The rendered grid HTML is stored in Session["PrintMe"], then the client script
        // PrintOpen() is registered.
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // Exports the grid with column 0 hidden, under the file name given here.
        ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }
    protected void BindExternalLinks()
    {
        // The link passes the selected group id, converted by StringToInt, as the Id query value.
        ExternalLinkGroupName.NavigateUrl = ("TrunkGroupMaster.aspx?Id=" + FunctionClassObj.StringToInt(Group_Id.SelectedValue));
    }
    public ACDMaster()
    {
    }
}
