/*
 * Lets a user assign a weekly day off to agents that already exist in Admin_Agent_Master, one
 * record at a time, with navigation plus a search tab. Buttons call MyButtonClick with a command
 * string, and the override MyRefresh handles each command. Add and Save never insert rows: they
 * write WeekOff onto the agent row whose name is picked. Delete sets that agent's WeekOff to NULL.
 * Hidden labels (lblMode, lblCurrentPosition, lblRowId and the rights labels) carry the page state
 * between postbacks. Page_Load reads the position back from its label before the inherited GetData
 * and DisplayData show the record.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using AjaxControlToolkit;
using System.Web.Profile;
using ASP;


/// <summary>
/// Depends on inherited members TableName, TableOrderBy, currentPosition, rowId, dtMain, dtTemp,
/// FunctionClassObj and GetData, which the base MyDataPage supplies.
/// </summary>
public class BranchMaster : MyDataPage, IRequiresSessionState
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
    protected System.Web.UI.WebControls.Panel Panel2;
    protected UpdatePanel UpdatePanel2;
    protected Label lblUniqueId;
    protected RequiredFieldValidator RequiredFieldValidator1;
    /// <summary>
    /// Bound with Agent_Name as both text and value, so SelectedValue is the same name the UPDATE
    /// statements match on.
    /// </summary>
    protected DropDownList Agent_Name;
    protected DropDownList Week_Off;
    protected ValidatorCalloutExtender ValidatorCalloutExtender1;

    protected Label lblCurrentPosition;
    protected Label lblRowId;
    /// <summary>
    /// Holds "Add", "Edit" or "" and drives ButtonEnableDisable and the branches of the Save
    /// command.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// The three rights labels hold "True" or "False" as text; the commands treat any text other
    /// than "False" as permission.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected TabPanel TabPanel2;
    protected TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected DefaultProfile Profile
    {
        get { return ((DefaultProfile)(Context.Profile)); }
    }
    protected global_asax ApplicationInstance
    {
        get { return ((global_asax)(Context.ApplicationInstance)); }
    }
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)(base.Master)); }
    }

    /// <summary>
    /// TableName and TableOrderBy are set on every request before anything uses them.
    /// currentPosition comes back from the label each time, so that label must always hold an
    /// integer.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Admin_Agent_Master";
        TableOrderBy = "Agent_Name";
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // Rights are looked up only on the first request. The labels keep their text in view
            // state, so later postbacks reuse it without another lookup.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight,
                                                                         ref lblDelRight);

            // The agent list must be filled before DisplayData, or SelectText has no item to
            // select for the loaded record.
            FunctionClassObj.BindDropDown(ref Agent_Name, "select Agent_Name,Agent_Name from Admin_Agent_Master");
            GetData();
            DisplayData();
            // With no rows the mode is blank, which leaves only the Add button enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button state is applied on every request, including postbacks that never reach
        // MyRefresh.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows only the first row of dtMain, which GetData is expected to load for the current
    /// position. lblUniqueId keeps the shown agent name, and Delete later matches on it.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            if (dtMain.Rows[0]["Agent_Name"] != null)
            {
                FunctionClassObj.SelectText(ref Agent_Name, dtMain.Rows[0]["Agent_Name"].ToString());
            }
            if (dtMain.Rows[0]["WeekOff"] != null)
            {
                FunctionClassObj.SelectText(ref Week_Off, dtMain.Rows[0]["WeekOff"].ToString());
            }

            lblUniqueId.Text = dtMain.Rows[0]["Agent_Name"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Moves both lists back to their first item and forgets the displayed agent name.
    /// </summary>
    public override void ClearData()
    {
        Agent_Name.SelectedIndex = 0;
        Week_Off.SelectedIndex = 0;
        lblUniqueId.Text = string.Empty;
    }

    /// <summary>
    /// Each branch ends by reapplying the button state for the resulting mode. The early returns on
    /// denied rights skip that step and keep the state Page_Load set.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                else
                {
                    // Entering Add mode only enables Save and Cancel. The user then chooses an
                    // existing agent whose WeekOff the save will set.
                    lblMode.Text = "Add";

                    Agent_Name.Focus();
                }
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                else
                {
                    // The row is kept and only WeekOff is cleared, for the agent held in
                    // lblUniqueId. Apostrophes are doubled, so a name like O'Neil becomes
                    // 'O''Neil'.
                    rowId = Convert.ToInt32(lblRowId.Text);

                    FunctionClassObj.ExecuteCommand
                    ("Update Admin_Agent_Master Set WeekOff=NULL WHERE Agent_Name = '" + lblUniqueId.Text.Replace("'", "''") + "'");
                    base.MyRefresh(command);
                    AddUserLog("Agent_Name :" + Agent_Name.SelectedItem.Text + "WeekOff : " + Week_Off.SelectedItem.Text + " Deleted.");
                    DisplayMessage("Record deleted successfully!!");
                    // Once no records remain, mode and both position labels are reset so the page
                    // stops pointing at a removed position.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        DisplayError("No record to delete.");
                    }
                }
                break;

            case "Save":
                {
                    if (lblEditRight.Text == "False")
                    {
                        DisplayError("Access Denied.");
                        return;
                    }
                    else
                    {
                        // Save with no active mode is ignored.
                        if (lblMode.Text == "")
                            return;
                        // SaveCheck must pass first, because in Edit mode it rejects rows changed
                        // since they were loaded.
                        if (!SaveCheck())
                            return;

                        if (lblMode.Text == "Add")
                        {
                            // The trailing SELECT returns the agent name, so a single call both
                            // updates the row and fills lblUniqueId. WeekOff text has apostrophes
                            // removed, while the name has them doubled.
                            lblUniqueId.Text =
                            FunctionClassObj.ExecuteScalarString
                            ("UPDATE " + TableName + " SET WeekOff = '" + Week_Off.SelectedItem.Text.Trim().Replace("'", "") +
                                               "' WHERE Agent_Name = '" + Agent_Name.SelectedValue.ToString().Replace("'", "''") +
                                               "';SELECT '" + Agent_Name.SelectedValue.ToString().Replace("'", "''") + "'");
                            AddUserLog("Agent_Name :" + Agent_Name.SelectedItem.Text + "WeekOff : " + Week_Off.SelectedItem.Text + " Added.");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand
                                ("UPDATE " + TableName + " SET WeekOff = '" + Week_Off.SelectedItem.Text.Trim().Replace("'", "") +
                                               "' WHERE Agent_Name = '" + Agent_Name.SelectedValue.ToString().Replace("'", "''") + "'");
                            AddUserLog("Agent_Name :" + Agent_Name.SelectedItem.Text + "WeekOff : " + Week_Off.SelectedItem.Text + " Edited.");
                        }
                        DisplayMessage("Record saved sucessfully!!");
                        // Finds where the saved agent sits in the table ordered by Agent_Name.
                        // With agents Ann, Bob and Cy, saving Bob gives 2, which becomes the
                        // position GetData loads next.
                        currentPosition =
                        FunctionClassObj.ExecuteScalar
                        ("SELECT row_no FROM (SELECT *,row_number() Over (Order By " +
                         TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy +
                         " = '" + Agent_Name.SelectedItem.Text.Trim().Replace("'", "") + "'");
                        lblCurrentPosition.Text = Convert.ToString(currentPosition);

                        // Switching to Edit means the next Save takes the else branch, and
                        // SaveCheck then runs its timestamp check.
                        lblMode.Text = "Edit";
                        GetData();
                        DisplayData();
                    }
                }
                break;

            case "Cancel":
                {
                    // Cancel drops Add mode and goes back to Edit when records exist, otherwise to
                    // the blank mode.
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        lblMode.Text = "";
                    }
                }
                break;

            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Copies the navigated position into the label so it survives the postback;
                // Page_Load reads it back on the next request.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Only Edit mode checks the row's timestamp against rowId; Add goes straight through. lblRowId
    /// must hold an integer, or Convert.ToInt32 throws.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        if (lblMode.Text == "Edit")
        {
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Each click handler passes a command string that MyRefresh's switch matches exactly.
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

    /// <summary>
    /// "Add" enables only Save and Cancel, and "Edit" enables every button. Any other value,
    /// including "", leaves only Add enabled.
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

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The second search value is required only while a second field is chosen, so the validator
    /// follows the field selection.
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
    /// Tab 1 is the search tab. Clearing txtSearch makes searchRecords skip the filter and list
    /// every row.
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
    /// Each ddSearch item value starts with one type character followed by the column name. For
    /// example, "nX" means column X and requires a decimal search value, while "--Select--" is the
    /// empty placeholder.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strFields = string.Empty;
            int noOfFieldsDisplayed = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    // The grid columns are every non-placeholder field, with the type character
                    // removed and the names joined by commas.
                    strFields = strFields == string.Empty ? ddSearch.Items[i].Value.Substring(1) : strFields + ", " + ddSearch.Items[i].Value.Substring(1);
                    noOfFieldsDisplayed += 1;
                }
            }

            // The WHERE clause goes on the outer query, so SrNo stays the row's number in the
            // whole table ordered by TableOrderBy. That is the same position that navigation and
            // GetData use.
            string strCondition = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + strFields + " FROM " + TableName + ") " + TableName + "";
            // The filter applies only when both a value and a field are given. The second
            // condition is built only inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strCondition = strCondition + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // When a numeric field gets a non-numeric value, the current record is reloaded
                // and the search stops before running.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                
                // "Start With", "End With" and "Like" become LIKE patterns with % placed
                // accordingly; apostrophes in the value are removed.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    strCondition = strCondition + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    strCondition = strCondition + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    strCondition = strCondition + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    // Any other operator value is appended as it stands, so "=" with column X and
                    // value 5 gives "X= '5' ".
                    strCondition = strCondition + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's value is placed as it stands between the first condition
                    // and the second column name.
                    strCondition = strCondition + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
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
                        strCondition = strCondition + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        strCondition = strCondition + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        strCondition = strCondition + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strCondition = strCondition + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            // An empty result leaves the position unchanged. Otherwise the first match's SrNo
            // becomes the current record.
            dtTemp = FunctionClassObj.GetData(strCondition);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // The current record is reloaded whether or not anything matched, and the search tab
            // stays active.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the query is shown as a message rather than
            // raised.
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Cell 1 of the clicked row holds SrNo, which is parsed as the position to load before the
    /// view returns to the record tab.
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

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering, so only the data columns reach the printed output.
        dgvSearchGrid.Columns[0].Visible = false;
        var sw = new StringWriter();
        var htw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(htw);
        // The rendered grid HTML is put in session under "PrintMe", and the client function
        // PrintOpen is then called.
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// The Excel and Word exports hide column 0 the same way, and only the file name and format
    /// passed to ExportData differ.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "BranchMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "BranchMaster.doc", "Word");
    }

    /// <summary>
    /// Declared as a new public method, not an override, that forwards to the master page's error
    /// display.
    /// </summary>
    public void DisplayError(string error)
    {
        Master.DisplayError(error);
    }

    public override void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }

}
