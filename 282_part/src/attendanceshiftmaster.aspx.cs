/*
 * Maintains a master list of attendance shifts, one record on screen at a time, on top of the
 * shared MyDataPage record-browsing base class. Each request sets the table and sort column first,
 * then restores the current row position from a label, because instance fields do not survive a
 * postback. Toolbar clicks go through the inherited MyButtonClick with a command string and end in
 * MyRefresh, which saves, deletes or navigates and then resets the buttons from lblMode. Searching
 * builds a filtered query whose row numbers point back into the full sorted table. Export and
 * print render the search grid.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;

public partial class AttendanceShiftMaster : MyDataPage
{
    // Form Load
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request before any query, because GetData, the save SQL and the search SQL
        // all build their statements from these two values.
        TableName = "Attendance_Shift_Master";
        TableOrderBy = "Shift_Name";

        // The position is kept in a label between postbacks. It must always hold an integer, or
        // Convert.ToInt32 throws before the page can load.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {

            // The three rights labels are filled here only on the first load. Later postbacks read
            // them back as the strings "True" or "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            FunctionClassObj.BindDropDown(ref Agent_Group_Id, "SELECT GROUP_ID,GROUP_NAME FROM AgentGroup_Master ORDER BY 1");

            
            GetData();
            DisplayData();

            // With an empty table the mode is blank, so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                
                lblMode.Text = "";
            }
        }
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // Called on every request, not only the first, so both export buttons are registered on
        // each postback.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    // Displaying Data on The Control
    public override void DisplayData()
    {
        // Only row 0 of dtMain is shown, so GetData is expected to have loaded just the record at
        // currentPosition.
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Shift_Id"].ToString();
            Shift_Name.Text = dtMain.Rows[0]["Shift_Name"].ToString();
            // Passing the value through StringToInt turns the stored duration into a plain integer
            // string before it is shown.
            Half_Day_Duration.Text = Convert.ToString(FunctionClassObj.StringToInt(dtMain.Rows[0]["Half_Day_Duration"].ToString()));
            // Each stored time is split into separate hour and minute dropdowns; Save joins them
            // back as "HH:MM:00".
            FunctionClassObj.SelectValue(ref From_Hrs, FunctionClassObj.TimeToHr(dtMain.Rows[0]["From_Hrs"].ToString()));
            FunctionClassObj.SelectValue(ref From_MM, FunctionClassObj.TimeToMM(dtMain.Rows[0]["From_Hrs"].ToString()));
            FunctionClassObj.SelectValue(ref To_Hr, FunctionClassObj.TimeToHr(dtMain.Rows[0]["To_Hrs"].ToString()));
            FunctionClassObj.SelectValue(ref To_Mm, FunctionClassObj.TimeToMM(dtMain.Rows[0]["To_Hrs"].ToString()));
            
            // row_id is kept for the concurrency check in SaveCheck and for Delete; lblUniqueId
            // keeps the Shift_Id used in the UPDATE.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            FunctionClassObj.SelectValue(ref Agent_Group_Id, dtMain.Rows[0]["Agent_Group_Id"].ToString());
        }
        else
        {
            ClearData();
        }
    }

    // Clears all data from Controls on form
    public override void ClearData()
    {
        lblUniqueId.Text =  Shift_Name.Text = string.Empty;
        Half_Day_Duration.Text = "0";
        // Index 0 is the first item of each list, so a new record starts with that group and time
        // until the user changes them.
        Agent_Group_Id.SelectedIndex = From_Hrs.SelectedIndex = From_MM.SelectedIndex = To_Hr.SelectedIndex = To_Mm.SelectedIndex =  0;
    }

    // All Button Click Event
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case ("Add"):
            // Returns instead of breaking, so the ButtonEnableDisable call at the end is skipped
            // on this path.
            if (lblAddRight.Text == "False")
            {
                Master.DisplayError("Access Denied.");
                cancel();
                return;
            }

                lblMode.Text = "Add";
                ClearData();
                Shift_Name.Focus();
                break;
            case ("Delete"):
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    break;
                }
                // The base delete reads rowId, so it has to be loaded from the label first.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!");

                AddUserLog("Shift Type " + Shift_Name.Text + " Deleted.");
                // When the last record has been deleted, the labels are reset to "0" so the next
                // Page_Load and SaveCheck can still parse them.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case ("Save"):
                // A blank mode means no Add or Edit is in progress, so Save does nothing.
                if (lblMode.Text == "") return;
                if (!SaveCheck())
                {
                    return;
                }

                if (lblMode.Text == "Add")
                {
                    // The batch returns SCOPE_IDENTITY(), and the new Shift_Id is stored in
                    // lblUniqueId for the position lookup below. Example: hour "09" and minute
                    // "30" give From_Hrs '09:30:00'.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Shift_Name,From_Hrs,To_Hrs,Half_Day_Duration,Agent_Group_Id) Values('" + Shift_Name.Text.Trim().Replace("'", "''") + "','"
                        + From_Hrs.SelectedValue + ":" + From_MM.SelectedValue + ":00','"
                        + To_Hr.SelectedValue + ":" + To_Mm.SelectedValue + ":00','"
                        + FunctionClassObj.StringToInt(Half_Day_Duration.Text.Replace("'", "").Trim()) + "','"
                        + Agent_Group_Id.SelectedValue
                        + "');SELECT SCOPE_IDENTITY()");

                    AddUserLog("Shift Type " + Shift_Name.Text + " Added.");
                }
                else
                {
                    // The edit right is checked only on the update path; Add was already checked
                    // when the Add command ran.
                    if (lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Shift_Name = '" +
                        Shift_Name.Text.Trim().Replace("'", "") + "',From_Hrs ='" +
                        From_Hrs.SelectedValue + ":" + From_MM.SelectedValue + ":00',To_Hrs = '" +
                        To_Hr.SelectedValue + ":" + To_Mm.SelectedValue + ":00',Half_Day_Duration = '" +
                        FunctionClassObj.StringToInt(Half_Day_Duration.Text.Replace("'", "").Trim()) + "',Agent_Group_Id='" +
                        Agent_Group_Id.SelectedValue + "' WHERE Shift_Id = '" +
                        lblUniqueId.Text + "'");

                    AddUserLog("Shift Type Name " + Shift_Name.Text + " Saved.");
                }

                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved record's 1-based position in Shift_Name order so browsing lands
                // on it. Example: with shifts A, B and D, saving C gives row_no 3.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName +
                    ") AS " + TableName + " WHERE Shift_Id = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a save the form stays on the saved record in Edit mode, including a record
                // that was just added.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case ("Cancel"):
                // Cancel only resets the mode and the buttons; it reloads nothing here.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            case ("First"):
            case ("Next"):
            case ("Previous"):
            case ("Last"):
                // Writes the position back to the label so the next postback's Page_Load can
                // restore it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    // Server Site check before Save new Record
    bool SaveCheck()
    {
        // rowId is used by both checks, so it is set before either one runs.
        rowId = Convert.ToInt32(lblRowId.Text);
        // The timestamp check applies only when editing; a new record has no row to compare.
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        // The mode and rowId are passed along with the name filter, and a match blocks the save
        // with an error.
        if (FunctionClassObj.CheckExisting(TableName, "Shift_Name = '" + Shift_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Shift already Exists");
            Shift_Name.Focus();
            return false;
        }

        return true;
    }

    // Button click events call Mybutton Function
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
    public void ButtonEnableDisable(string Mode)
    {
        // Add allows only Save and Cancel; Edit enables all buttons; any other mode, including
        // blank, enables only Add.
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
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second search value is required only when a second column has been chosen.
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
        // Opening the Search tab clears the text, so searchRecords runs with no WHERE clause and
        // lists every record.
        if (TabContainer1.ActiveTabIndex == 1) // If Click on Search TAB
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    public void searchRecords()
    {
        try
        {
            string Coloumns = string.Empty;
            int Count = 0;
            // Each dropdown value carries a one-character type prefix before the column name.
            // Substring(1) strips it; for example "nHalf_Day_Duration" gives column
            // Half_Day_Duration.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (Coloumns == string.Empty)
                        Coloumns = ddSearch.Items[i].Value.Substring(1);
                    else
                        Coloumns += ", " + ddSearch.Items[i].Value.Substring(1);
                    Count++;
                }
            }


            // row_number is computed in the inner query before the WHERE is applied, so SrNo is a
            // row's position in the whole table sorted by Shift_Name, not in the filtered result.
            string SQLSELECT = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + Coloumns + " FROM " + TableName + ") " + TableName;
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                SQLSELECT += " WHERE " + ddSearch.SelectedValue.Substring(1);

                // The "n" prefix marks a numeric column. When the value fails the check, the
                // current record is reloaded and the search is abandoned.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // The three LIKE options place % around the value; any other operator value is
                // appended directly. For example "=" gives "Shift_Name= 'Day'".
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    SQLSELECT += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    SQLSELECT += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    SQLSELECT += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    SQLSELECT += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // A second condition is added only when a first one exists. RadioButtonList1's
                // value is placed between the two conditions.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    SQLSELECT += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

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
                        SQLSELECT += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        SQLSELECT += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        SQLSELECT += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        SQLSELECT += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(SQLSELECT);

            // When nothing matches, lblCurrentPosition keeps its old value, so the record already
            // on screen is reloaded.
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, so the main tab shows that
                // record.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp; dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the query shows only the exception message;
            // the position and the grid are not changed.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell of the clicked grid row holds the position, which is then loaded
            // onto the main tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    // Open Printable Window
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering, so it does not appear in the printed
        // or exported output.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter SW = new StringWriter();
        HtmlTextWriter HW = new HtmlTextWriter(SW);
        dgvSearchGrid.RenderControl(HW);

        // The rendered grid HTML is stored in Session under "PrintMe", and the client script
        // PrintOpen is then registered to run.
        Session["PrintMe"] = SW.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }

    // To Excel File
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The same grid is rendered as an Excel file named ShiftType.xls; the Word export below
        // does the same with ShiftType.doc.
        ExportData(dgvSearchGrid, "ShiftType.xls", "Excel");

    }

    // To Word File
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ShiftType.doc", "Word");
    }
}
