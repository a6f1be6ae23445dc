/*
 * Maintains the records of one dealer API table through a single-record form, with a search tab
 * and grid exports. Page_Load sets the table and sort column, restores the current position from a
 * label, and on the first request checks user rights, fills the dealer list and shows the record
 * at that position. Toolbar clicks pass a command name to the inherited MyButtonClick, and
 * MyRefresh handles the same names: it writes SQL, sets the mode label and refreshes button
 * states. Hidden labels hold mode, position, row id, key and rights across postbacks, so every
 * handler reads them back before acting. The search tab builds a filtered query, fills a grid
 * whose row command jumps back to that record, and the grid can be printed or exported.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class ManageDealerAPI : MyDataPage
{
    #region Default Event

    /// <summary>
    /// Hides the base Master with a typed one so DisplayError, DisplayMessage and registerpostback
    /// can be called; the cast throws if the page runs under a different master type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return ((Administrator_MasterPage)base.Master);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Pointers_Dealer_API_Master";
        TableOrderBy = "Dealer_Name";

        // Runs on every request, before any click handler, so the label must always hold an
        // integer; Delete writes "0" into it when the table empties for that reason.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // The user's rights are written into the three rights labels by ref; in this class
            // only lblAddRight is read later, in MyRefresh.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // The dealer list must be filled before DisplayData, because DisplayData selects the
            // stored dealer name in it.
            FunctionClassObj.BindDropDown(ref Dealer_Name, "SELECT DISTINCT 'Sample Dealer' Dealer_Name,'Sample Dealer' Dealer_Name FROM Process_1_Master ORDER BY 1");

            GetData();
            DisplayData();

            // With an empty table the mode stays blank, so ButtonEnableDisable leaves only Add
            // usable.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Button states come from the mode on every request; MyRefresh applies them again after it
        // changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    #endregion

    #region User_Defined"

    public override void DisplayData()
    {
        // Lists the field names of process 1, one per line, since STRING_AGG joins them with
        // CHAR(10).
        Process_fields.Text = FunctionClassObj.ExecuteScalarString("SELECT  STRING_AGG(Field_Name,CHAR(10)) FROM Process_master WHERE PID=1");

        // Only row 0 of dtMain is shown, so dtMain is expected to hold the record at
        // currentPosition.
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Dealer_Id"].ToString();
            Dealer_API.Text = dtMain.Rows[0]["Dealer_API"].ToString();
            Lead_Percent.Text = dtMain.Rows[0]["Lead_Percent"].ToString();
            FunctionClassObj.SelectValue(ref Dealer_Name, dtMain.Rows[0]["Dealer_Name"].ToString());
            IsActive.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["IsActive"].ToString());
            // The tooltip keeps the flag as loaded, so Save can tell whether the user toggled it.
            IsActive.ToolTip = dtMain.Rows[0]["IsActive"].ToString();

            // The row id is needed later by Delete and by SaveCheck's duplicate test.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    public override void ClearData()
    {
        // IsActive and lblRowId are not touched here, so a new record starts with the checkbox as
        // it was left.
        Lead_Percent.Text = lblUniqueId.Text = Dealer_API.Text = lblACDCode.Text = string.Empty;
        Dealer_Name.SelectedIndex = 0;
    }

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Only the exact text "False" blocks adding; any other label value lets it
                // through.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                ClearData();
                Dealer_API.Focus();
                break;
            case "Delete":
                // rowId is taken from the label before the inherited handler runs, and the row is
                // then deleted by its Dealer_Id key.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh(command);
                FunctionClassObj.ODBCExecuteCommand("DELETE " + TableName + " WHERE Dealer_Id = '" + lblUniqueId.Text + "'");
                Master.DisplayMessage("Record deleted sucessfully!!");
                AddUserLog("Dealer Name " + Dealer_Name.SelectedValue + " Deleted.");
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    // Both position labels go back to "0" so the Convert.ToInt32 calls on later
                    // requests still succeed.
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                // Save with no mode means no record is loaded and none is being added, so nothing
                // is written.
                if (lblMode.Text == "")
                {
                    return;
                }
                if (SaveCheck() == false) { return; }
                if (lblMode.Text == "Add")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the returned
                    // value is the new key and later lookups find the new row; the name has quotes
                    // removed while the API text has them doubled.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Dealer_Name,Dealer_API,Lead_Percent,ISActive,Update_Date) Values('" + Dealer_Name.SelectedValue.Replace("'", "") + "','" + Dealer_API.Text.Replace("'", "''").Trim() + "','" + FunctionClassObj.StringToInt(Lead_Percent.Text) + "','" + IsActive.Checked + "',GETDATE());SELECT SCOPE_IDENTITY()");
                    AddUserLog("Dealer Name " + Dealer_Name.SelectedValue + " Added.");
                }
                else
                {
                    // Update_Date is stamped only when the active flag changed: loaded as "False"
                    // and now checked gives false != true, so ",Update_Date=GETDATE()" is added;
                    // editing other fields leaves the date alone.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Dealer_API= '" + Dealer_API.Text.Replace("'", "''").Trim() + "',Lead_Percent= '" + Lead_Percent.Text.Replace("'", "").Trim() + "',Dealer_Name = '" + Dealer_Name.SelectedValue + "',IsActive='" + IsActive.Checked + "'" + ((IsActive.Checked != FunctionClassObj.StringToBoolean(IsActive.ToolTip)) ? ",Update_Date=GETDATE()" : "") + " WHERE Dealer_Id = '" + lblUniqueId.Text + "'");
                    AddUserLog("Dealer Name " + Dealer_Name.SelectedValue + " Saved.");
                }
                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved row's place in Dealer_Name order; if it sorts third,
                // currentPosition becomes 3 and GetData reloads it.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Dealer_Id ='" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After an Add the form switches to Edit so the new record can be changed or
                // deleted at once.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel only resets the mode; the form fields are not reloaded here.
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
                // The position is copied into the label so the next request's Page_Load starts
                // from the same record.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Checks run in this order and stop at the first failure: duplicate dealer name, a
    /// Lead_Percent above zero, then a non-empty API text; each failure shows a message and returns
    /// false.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        // The mode and rowId go along with the name so CheckExisting can treat the record being
        // edited differently from a new one.
        if (FunctionClassObj.CheckExisting(TableName, "Dealer_NAme = '" + Dealer_Name.SelectedValue.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Dealer Name already Exists");
            Dealer_Name.Focus();
            return false;
        }
        if (FunctionClassObj.StringToInt(Lead_Percent.Text) <= 0)
        {
            Master.DisplayError("Lead Precent should be greater tha zero.");
            Dealer_Name.Focus();
            return false;
        }
        if (Dealer_API.Text == "")
        {
            Master.DisplayError("Dealer API required.");
            Dealer_Name.Focus();
            return false;
        }
        
        return true;
    }

    #endregion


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
    /// Add mode enables only Save and Cancel, Edit enables all eight buttons, and any other mode,
    /// including blank, leaves only Add.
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

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second search box is required only when a second column has been chosen.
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
        // Opening the search tab clears the first criterion, so the search lists every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Each ddSearch value starts with a one-letter type flag followed by a column name; "n" marks
    /// a numeric column.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string columns = string.Empty;
            int reportsTo = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (columns == string.Empty)
                    {
                        // Substring(1) drops the flag, so an item "nLead_Percent" adds
                        // Lead_Percent to the column list.
                        columns = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        columns = columns + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    reportsTo++;
                }
            }

            // SrNo uses the same ordering as navigation, and wrapping it in a subquery lets the
            // WHERE filter rows without renumbering them, so a hit's SrNo is its form position.
            string strSQL = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + columns + " FROM " + TableName + ") " + TableName;

            // The filter applies only when both a column and a value are given; otherwise all rows
            // are listed.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSQL = strSQL + " WHERE " + ddSearch.SelectedValue.Substring(1);
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
                    if (!FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        // On a non-numeric value the current record is reloaded and the search
                        // stops without querying.
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                }
                // "Start With" and "abc" give Like 'abc%'; any other operator value is appended as
                // is, so "=" gives "= 'abc'".
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    strSQL = strSQL + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    strSQL = strSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    strSQL = strSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    strSQL = strSQL + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's value is placed between the two conditions as their
                    // connective, and the second condition is only added inside the first.
                    strSQL = strSQL + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                    }


                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        strSQL = strSQL + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        strSQL = strSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        strSQL = strSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strSQL = strSQL + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(strSQL);

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit's SrNo becomes the position, so the form shows the first match.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";

                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }

            // With no match the label is unchanged, so the same record is reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();

            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Reads the position from cell 1 of the clicked row, so the grid's second column must
            // render SrNo.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering so it is left out of the printed HTML, which is kept
        // in Session["PrintMe"] for the client-side PrintOpen call.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Hides column 0 the same way, then hands the grid to ExportData as an Excel file.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        // Same as the Excel export but produces a Word file.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }
}
