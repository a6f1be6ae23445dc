/*
 * Maintains Computer_Master records, each holding a computer name, a description and a linked
 * extension number. Buttons pass command strings to MyButtonClick, which reaches the MyRefresh
 * override, and ButtonEnableDisable then sets the toolbar from the mode text in lblMode. State
 * that must survive postbacks lives in labels: lblMode, lblRowId, lblCurrentPosition and
 * LblComputerName. The current record is read from row 0 of dtMain. A search tab builds a filtered
 * query from dropdown choices and shows the matches in a grid. Picking a grid row jumps the form
 * to that row's position.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class cp_ComputerMaster : MyDataPage
{
    /// <summary>
    /// Runs on every request. TableName and TableOrderBy are set first because the position and
    /// search queries splice them into SQL. currentPosition is restored from lblCurrentPosition, so
    /// that label must always hold an integer text or Convert.ToInt32 throws.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //**** Set Table Name for Validation and Primary Key and Order Field
        TableName = "Computer_Master";
        TableOrderBy = "Computer_Name";

        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        //****

        if (!Page.IsPostBack)
        {
            // Receives the page file name with and without extension plus the session user id, and
            // writes the rights into the three labels by ref. MyRefresh later compares
            // lblAddRight.Text to "False".
            IsAuthenticatedUser(System.IO.Path.GetFileName(Context.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(Context.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            
            #region BindDropDown

            // Value and text are both the extension number. ClearData resets to index 0, and
            // SaveCheck treats index 0 as no extension chosen.
            FunctionClassObj.BindDropDown(ref Extention_No, "SELECT Extention_No,Extention_No FROM Admin_Extention_Master ORDER BY 1");

            #endregion BindDropDown

            // DisplayData reads only row 0 of dtMain after this call.
            GetData();
            
            //***** Display First Record
            DisplayData();
            //****

            if (dtMain.Rows.Count <= 0)
            {
                // An empty mode makes ButtonEnableDisable enable only Add.
                lblMode.Text = "";
            }
        }
        //***** Write to display Company Name on Title Bar
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        //*********************
        ButtonEnableDisable(lblMode.Text);
        //***********

    }

    /// <summary>
    /// Copies row 0 of dtMain into the form, or clears the form when there are no rows. In both
    /// cases it ends by rebuilding the extension link so the link follows the selected extension.
    /// </summary>
    public override void DisplayData()
    {
        #region DisplayData
        if (dtMain.Rows.Count > 0)
        {
            txtComputerName.Text = dtMain.Rows[0]["Computer_Name"].ToString();
            txtDesc.Text = dtMain.Rows[0]["Computer_Desc"].ToString();
            FunctionClassObj.SelectValue(ref Extention_No, dtMain.Rows[0]["Extention_No"].ToString());
            
            
            // The Save branch matches Admin_Extention_Master rows on this loaded name, so the link
            // rows are still found after the user edits txtComputerName.
            LblComputerName.Text = dtMain.Rows[0]["Computer_Name"].ToString(); // its for use when update occures for admin_extemtion master
            // txtComputerID is the key for the Computer_Master UPDATE. lblRowId feeds the
            // timestamp and existence checks in SaveCheck and the delete.
            txtComputerID.Text = dtMain.Rows[0]["Computer_Id"].ToString();
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }

        #endregion DisplayData
        BindExternalLinks();
    }

    /// <summary>
    /// Resets the name and description, selects the first extension item and refreshes the link to
    /// match.
    /// </summary>
    public override void ClearData()
    {
        txtComputerName.Text = txtDesc.Text = string.Empty;

        Extention_No.SelectedIndex = 0;
        BindExternalLinks();

    }

    /// <summary>
    /// Handles each command and sets lblMode. The call to ButtonEnableDisable after the switch
    /// applies the new mode. Branches that return early skip that call, so the buttons keep the
    /// state Page_Load gave them on that request.
    /// </summary>
    public override void MyRefresh(string command)
    {
        #region MyRefresh
        switch (command)
        {
            case "Add":
                // Only the exact text "False" blocks adding. Any other value permits it.
                if (this.lblAddRight.Text == "False")
                {
                    Master.DisplayMessage("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                txtComputerName.Focus();
                break;
            case "Delete":

                #region Delete
                // rowId is taken from the label before the base delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                // Check Reference n Delete 
                if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Admin_Extention_Master WHERE Computer_Name = '" + this.txtComputerName.Text.Trim().Replace("'", "''") + "'") > 0)
                {
                    Master.DisplayError("Delete all Extention No linked to " + this.txtComputerName.Text.Trim() + " Computer First.");
                    return;
                }

                // Whatever refreshing is required after delete should be written here common to all form
                base.MyRefresh(command);
                //***** Add Required logic here after record deleted :
                Master.DisplayMessage("Record deleted sucessfully!!");
                AddUserLog("Computer Name : " + this.txtComputerName.Text + " Deleted.");
                // With no rows left, the labels are reset to "0" so the next Page_Load converts
                // them cleanly. The empty mode leaves only Add enabled.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete.");
                }
                #endregion Delete

                break;

            #region Save

            case "Save":

                // An empty mode means no record is being added or edited, so Save does nothing.
                if (lblMode.Text == "")
                {
                    return;
                }

                if (!SaveCheck())
                {
                    return;
                }

                if (lblMode.Text == "Add")
                {
                    // Single quotes in the name, description and extension are doubled, so values
                    // containing apostrophes are stored as typed.
                    FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (Computer_Name,Computer_Desc,Extention_No) Values('" + txtComputerName.Text.Trim().Replace("'", "''") + "','" + txtDesc.Text.Trim().Replace("'", "''") + "','" + Extention_No.SelectedValue.Replace("'", "''") + "')");
                    AddUserLog("Computer Name : " + this.txtComputerName.Text + " Added.");
                }
                else
                {
                    // If txtComputerID does not parse, computerId stays 0.
                    long computerId;
                    long.TryParse(txtComputerID.Text, out computerId);

                    // Renaming carries over to the linked extension rows, which are found by the
                    // old name in LblComputerName. The Computer_Master row is then updated by
                    // Computer_Id. These are two separate commands.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Computer_Name = '" + txtComputerName.Text.Trim().Replace("'", "''") + "',Extention_No = '" + Extention_No.SelectedValue.Replace("'", "''") + "' WHERE Computer_Name = '" + LblComputerName.Text.Replace("'", "''") + "'");
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Computer_Name = '" + txtComputerName.Text.Trim().Replace("'", "''") + "', Computer_Desc = '" + txtDesc.Text.Trim().Replace("'", "") + "',Extention_No = '" + Extention_No.SelectedValue.Replace("'", "''") + "' WHERE Computer_Id = " + computerId);
                    AddUserLog("Computer Name : " + this.txtComputerName.Text + " Saved.");
                }

                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds where the saved name falls in Computer_Name order. For example, a name
                // that sorts third yields row_no 3, which becomes the position reloaded below.
                // SaveCheck keeps names unique, so one row matches.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Computer_Name = '" + txtComputerName.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After either an insert or an update the form is in Edit mode. GetData and
                // DisplayData reload the record at the new position.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();

                #endregion Save

                #region Cancel

                break;
            case "Cancel":
                // Cancel only resets the mode; the fields are not reloaded here.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;

            #endregion Cancel

            #region First Next Prev Last

            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Writes the position back to the label so the next request's Page_Load resumes
                // there.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;

                #endregion
        }
        #endregion MyRefresh

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Checks run in this order: timestamp (Edit mode only), name, extension (only when an item
    /// past index 0 is chosen), then description (only when non-empty). The first failure shows its
    /// error and returns false. Each CheckExisting call receives the mode and rowId along with the
    /// condition.
    /// </summary>
    private bool SaveCheck()
    {

        rowId = Convert.ToInt32(lblRowId.Text);
        
        // Check TimeStamps 
        if (lblMode.Text == "Edit")
        {
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }

        }
        // Check Existence
        if (FunctionClassObj.CheckExisting(TableName, "Computer_Name = '" + this.txtComputerName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Computer already Exists.");
            return false;
        }
        // For a ListControl, Text returns the selected value, so this tests the same value that is
        // saved.
        if (Extention_No.SelectedIndex > 0 && FunctionClassObj.CheckExisting(TableName, "Extention_No = '" + Extention_No.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Extention No. is already used by some other computer.");
            return false;
        }

        if (!string.IsNullOrEmpty(txtDesc.Text.Trim()) && FunctionClassObj.CheckExisting(TableName, "Computer_Desc = '" + this.txtDesc.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Computer Description already Exists.");
            return false;
        }
        
        return true;
    }

    #region MyButtonActions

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

    #endregion
    
    /// <summary>
    /// Add mode enables only Save and Cancel. Edit mode enables every button. Any other text,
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
                    return;
                }

            case "Edit":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    return;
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
        // The second search value is required only when a second search field is chosen.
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
        // Index 1 is the search tab. Clearing txtSearch makes searchRecords list all rows
        // unfiltered.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }

    }
    /// <summary>
    /// Each ddSearch item value is a one-character type flag followed by a column name. The flag
    /// "n" marks a numeric column. Every non-placeholder item adds its column to the select list;
    /// for example, "nComputer_Id" contributes "Computer_Id". Any exception is shown as an error
    /// message.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string cols = string.Empty;
            int colCount = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (cols == string.Empty)
                    {
                        cols = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        cols = cols + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    colCount = colCount + 1;
                }
            }
            // SrNo is numbered in TableOrderBy order inside a subquery, so it matches the position
            // used for navigation and can be filtered in the outer WHERE.
            string SQLString = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + cols + " FROM " + TableName + ") " + TableName;
            // Filters apply only when both a value and a field are given. The second condition is
            // added only inside this block.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                SQLString = SQLString + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A non-numeric value for a numeric column reloads the current record and returns
                // without searching.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    base.GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                else
                {
                    // "Start With" builds LIKE 'x%', "End With" builds LIKE '%x', and "Like"
                    // builds LIKE '%x%'. Any other operator value is appended as is, so "=" gives
                    // = 'x'. Single quotes are stripped from the value.
                    if (Search_Opr1.SelectedValue == "Start With")
                    {
                        SQLString = SQLString + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "End With")
                    {
                        SQLString = SQLString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        SQLString = SQLString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        SQLString = SQLString + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                }
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The RadioButtonList1 value is placed between the first and second
                    // conditions.
                    SQLString = SQLString + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        base.GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    else
                    {
                        if (Search_Opr2.SelectedValue == "Start With")
                        {
                            SQLString = SQLString + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "End With")
                        {
                            SQLString = SQLString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            SQLString = SQLString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            SQLString = SQLString + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(SQLString);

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

            // Whether or not anything matched, the record at the stored position is reloaded and
            // the search tab stays active. With no match the position is unchanged.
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

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        // Cells[1] holds the row's SrNo, which is used as the navigation position. The form then
        // reloads and switches back to tab 0.
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering. The grid HTML is stored in Session["PrintMe"], and
        // the client-side PrintOpen() function is registered to run.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringwrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlwrite = new System.Web.UI.HtmlTextWriter(stringwrite);
        dgvSearchGrid.RenderControl(htmlwrite);
        Session["PrintMe"] = stringwrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Hides the same first column before exporting to Excel.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        // Hides the same first column before exporting to Word.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
    }

    protected void BindExternalLinks()
    {
        // The link passes the selected extension value as the Id query parameter.
        ExternalLinkExtentionNo.NavigateUrl = "ExtentionMaster.aspx?Id=" + Extention_No.SelectedValue;
    }

}
