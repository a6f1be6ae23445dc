using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Resources;

/// <summary>
/// Maintains the attendance type master records.
/// </summary>
public partial class AttendanceTypeMaster : MyDataPage
{
    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Attendance_Type_Master";
        TableOrderBy = "Attendance_Type";

        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            /// Check Authentication ///
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            base.GetData();
            DisplayData();
            if (dtMain.Rows.Count <= 0) { lblMode.Text = ""; }
        }

        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Displays the data.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Attendance_Type_Id"].ToString();
            Attendance_Type.Text = dtMain.Rows[0]["Attendance_Type"].ToString();
            Attendance_Color.Text = dtMain.Rows[0]["Attendance_Color"].ToString();
            Button1.BackColor = FunctionClassObj.HexToColor("#" + Attendance_Color.Text);
            Description.Text = dtMain.Rows[0]["Type_Description"].ToString();
            FunctionClassObj.SelectValue(ref IsPresent, dtMain.Rows[0]["IsPresent"].ToString());
            FunctionClassObj.SelectValue(ref IsAbsent, dtMain.Rows[0]["IsAbsent"].ToString());
            FunctionClassObj.SelectValue(ref IsHalfDay, dtMain.Rows[0]["IsHalfDay"].ToString());
            
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Clears the data.
    /// </summary>
    public override void ClearData()
    {
        lblUniqueId.Text = Attendance_Type.Text = Description.Text = string.Empty;
        IsPresent.Checked = IsAbsent.Checked = IsHalfDay.Checked = false;
    }

    /// <summary>
    /// Handles the Click event of the imgBtnAdd control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnSave control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnCancel control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnDelete control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnFirst control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnPrevious control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnNext control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    /// <summary>
    /// Handles the Click event of the imgBtnLast control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    /// <summary>
    /// Refreshes the page for the given command.
    /// </summary>
    /// <param name="command">The command.</param>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                ClearData();
                Attendance_Type.Focus();
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!");
                AddUserLog("Attendance Type " + Attendance_Type.Text + " Deleted.");
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
                
            case "Save":
                if (lblMode.Text == "") { return; }
                if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (!SaveCheck()) { return; }


                if (lblMode.Text == "Add")
                {
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Attendance_Type,Type_Description,Attendance_Color,IsPresent,IsAbsent,IsHalfDay) Values('" + Attendance_Type.Text.Trim().Replace("'", "''") + "','" + Description.Text.Replace("'", "") + "','" + Attendance_Color.Text.Replace("'", "") + "','" + IsPresent.Checked + "','" + IsAbsent.Checked + "','" + IsHalfDay.Checked + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Attendance Type " + Attendance_Type.Text + " Added.");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Attendance_Type = '" + Attendance_Type.Text.Trim().Replace("'", "") + "'" +
                    ",Type_Description = '" + Description.Text.Replace("'", "") + "'" +
                    ",Attendance_Color = '" + Attendance_Color.Text.Replace("'", "") + "'" +
                    ",IsPresent = '" + IsPresent.Checked + "'" +
                    ",IsAbsent = '" + IsAbsent.Checked + "'" +
                    ",IsHalfDay = '" + IsHalfDay.Checked + "'" +
                    " WHERE Attendance_Type_Id = '" + lblUniqueId.Text + "'");
                    AddUserLog("Attendance Type Name " + Attendance_Type.Text + " Saved.");
                }

                if (IsPresent.Checked) { FunctionClassObj.ExecuteCommand("UPDATE Attendance_Type_Master SET IsPresent = 'False' WHERE Attendance_Type_Id <> " + lblUniqueId.Text); }
                if (IsAbsent.Checked) { FunctionClassObj.ExecuteCommand("UPDATE Attendance_Type_Master SET IsAbsent = 'False' WHERE Attendance_Type_Id <> " + lblUniqueId.Text); }
                if (IsHalfDay.Checked) { FunctionClassObj.ExecuteCommand("UPDATE Attendance_Type_Master SET IsHalfDay = 'False' WHERE Attendance_Type_Id <> " + lblUniqueId.Text); }

                Master.DisplayMessage("Record saved sucessfully!!");
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Attendance_Type_Id = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                
                base.GetData();
                DisplayData();
                break;
            case "Cancel":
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
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Saves the check.
    /// </summary>
    /// <returns></returns>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Attendance_Type = '" + Attendance_Type.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Attendance Type already Exists");
            Attendance_Type.Focus();
            return false;
        }

        if (string.IsNullOrEmpty(Attendance_Color.Text))
        {
            Attendance_Color.Text = "FFFFFF";
        }

        return true;
    }

    /// <summary>
    /// Buttons the enable disable.
    /// </summary>
    /// <param name="Mode">The mode.</param>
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
    /// Handles the Click event of the BtnSearch control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the ddSearch1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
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
    /// Handles the ActiveTabChanged event of the TabContainer1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    
    /// <summary>
    /// Searches the records.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string ColumnList = string.Empty; int i = 0;

            for (int j = 0; j < ddSearch.Items.Count; j++)
            {
                if (ddSearch.Items[j].Value != "--Select--")
                {
                    if (ColumnList == string.Empty)
                    {
                        ColumnList = ddSearch.Items[j].Value.Substring(1);
                    }
                    else
                    {
                        ColumnList = ColumnList + ", " + ddSearch.Items[j].Value.Substring(1);
                    }
                    i = i + 1;
                }
            }
                        
            string StrSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + ColumnList + " FROM " + TableName + ") " + TableName;

            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                StrSql += " WHERE " + ddSearch.SelectedValue.Substring(1);
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric"); currentPosition = Convert.ToInt32(lblCurrentPosition.Text); base.GetData(); DisplayData(); txtSearch.Focus(); return;
                }

                if (Search_Opr1.SelectedValue == "Start With") { StrSql += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' "; }
                else if (Search_Opr1.SelectedValue == "End With") { StrSql += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' "; }
                else if (Search_Opr1.SelectedValue == "Like") { StrSql += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' "; }
                else { StrSql += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' "; }
                
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    StrSql += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric"); currentPosition = Convert.ToInt32(lblCurrentPosition.Text); base.GetData(); DisplayData(); txtSearch.Focus(); return;
                    }

                    if (Search_Opr2.SelectedValue == "Start With") { StrSql += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' "; }
                    else if (Search_Opr2.SelectedValue == "End With") { StrSql += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' "; }
                    else if (Search_Opr2.SelectedValue == "Like") { StrSql += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' "; }
                    else { StrSql += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' "; }
                }
            }

            dtTemp = FunctionClassObj.GetData(StrSql);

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
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Handles the ItemCommand event of the dgvSearchGrid control.
    /// </summary>
    /// <param name="source">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.WebControls.DataGridCommandEventArgs"/> instance containing the event data.</param>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    /// <summary>
    /// Handles the Click event of the printButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;

        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        Session["PrintMe"] = sw.ToString();

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// Handles the Click event of the printExcel control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AttendanceType.xls", "Excel");
    }
    
    /// <summary>
    /// Handles the Click event of the printWord control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AttendanceType.doc", "Word");
    }
}
