/*
 * Maintains the PBX_Master table through a one-record form that loads a record by the Id
 * query-string value or by the current position, shows it in text boxes, and lets the user add,
 * edit, delete and page through records. State between postbacks is kept in labels: lblMode holds
 * "", "Add" or "Edit", lblCurrentPosition the row position, lblRowId and lblPBXId the keys of the
 * shown record, and lblAddRight, lblEditRight and lblDelRight the rights found on first load.
 * Button handlers pass command names to MyButtonClick, MyRefresh switches on those same names, and
 * ButtonEnableDisable then sets the buttons for the resulting mode. A search tab builds a SELECT
 * from the drop-down choices, binds the matches to a grid, and picking a grid row reloads the form
 * at that row number.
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

public partial class Admin_PBXMaster : MyDataPage
{
    /// <summary>
    /// Hides the base Master with a typed version so registerpostback, DisplayError and
    /// DisplayMessage can be called; the cast throws if the page runs under a different master page
    /// type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request before anything else, because both values are concatenated into the
        // SQL built in MyRefresh and searchRecords.
        TableName = "PBX_Master";
        TableOrderBy = "PBX_IP";

        // The position survives postbacks only through this label; Convert.ToInt32 throws if its
        // text is not a whole number.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
         {
             // Rights are looked up only on the first load and written into the three labels
             // passed by ref, which later requests read back.
             IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

             if (Request.QueryString["Id"] != null)
             {
                 GetData("PBX_ID", Request.QueryString["Id"].ToString());
             }
             else
             {
                 GetData();
             }
             DisplayData();
            

            // With an empty table the mode stays "", so ButtonEnableDisable falls to its default
            // branch and leaves only Add enabled.
            if (dtMain.Rows.Count <= 0) // If no record for first page
            {
                lblMode.Text = "";
            }

        }
        // Runs on postbacks too, so the company name is appended to the title on every request.
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Buttons are reset from the mode on every request, including postbacks that MyRefresh
        // does not handle.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Only row 0 of dtMain is shown. The IP is also copied to the tooltip so Save can tell whether
    /// it was changed, and lblPBXId keeps the key used in the UPDATE.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
            TxtPBXIP.Text = dtMain.Rows[0]["PBX_IP"].ToString();
            TxtPBXIP.ToolTip = dtMain.Rows[0]["PBX_IP"].ToString();
            txtPBXName.Text = dtMain.Rows[0]["PBX_Name"].ToString();
            txtPBXDesc.Text = dtMain.Rows[0]["PBX_Description"].ToString();
            txtWaveFileAdd.Text = dtMain.Rows[0]["Wave_File_Address"].ToString();
            txtCaptureAdd.Text = dtMain.Rows[0]["Capture_Address"].ToString();
   
            lblPBXId.Text = dtMain.Rows[0]["PBX_ID"].ToString();

        }
        else
            ClearData();
    }

    /// <summary>
    /// Clears only the text boxes; lblRowId and lblPBXId keep their previous values.
    /// </summary>
    public override void ClearData()
    {
        TxtPBXIP.Text = txtPBXName.Text = txtPBXDesc.Text = txtWaveFileAdd.Text = txtCaptureAdd.Text = string.Empty;
   }

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Rights are stored as text, and only the exact string "False" denies, so any
                // other text, including empty, allows the action.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    // A refused Add also calls cancel(), while refused Delete and Save simply
                    // return.
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                TxtPBXIP.Focus();
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }

                // rowId is set from the label before the base delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                // A PBX IP still referenced in Admin_Extention_Master cannot be deleted; the check
                // uses the IP currently in the text box.
                if (FunctionClassObj.ExecuteScalar("Select count(PBX_IP) From Admin_Extention_Master where PBX_IP ='" + TxtPBXIP.Text.Trim().Replace("'", "''") + "'") > 0)
                {
                    DisplayError("You can't Delete this PBX IP, It is used in Extention Master !!");
                    return;
                }

                /////////////// User Log Start ///////////////
                base.MyRefresh("Delete");
                // The log entry is written after the base delete, so it records an IP that no
                // longer exists in the table.
                base.AddUserLog("PBX_IP : " + TxtPBXIP.Text + " Deleted.");
                /////////////// User Log End ///////////////
                DisplayMessage("Record deleted successfully!!");
                // If the table is now empty, the position and row labels go back to 0 and the mode
                // to "", leaving only Add enabled.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(PBX_IP) FROM PBX_Master ") == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
                break;

            case "Save":
                if (lblEditRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // Save does nothing when no record is loaded and Add has not been pressed.
                if (lblMode.Text == "")
                    return;
                if (!SaveCheck()) return;

                if (lblMode.Text == "Add")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the new identity
                    // comes back and goes into lblPBXId. Doubling quotes keeps text such as
                    // O'Brien intact as O''Brien inside the literal.
                    lblPBXId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(PBX_IP,PBX_Name,PBX_Description,Wave_File_Address,Capture_Address " +
                        ") VALUES('" + TxtPBXIP.Text.Trim().Replace("'", "''") + "','" + txtPBXName.Text.Trim().Replace("'", "''") + "','" + txtPBXDesc.Text.Trim().Replace("'", "''") +
                        "','" + txtWaveFileAdd.Text.Trim().Replace("'", "''") + "','" + txtCaptureAdd.Text.Trim().Replace("'", "''") +
                        "');SELECT SCOPE_IDENTITY()");

                    AddUserLog("PBX IP : " + TxtPBXIP.Text + " Added.");
                }
                else
                {
                    // The row is located by PBX_ID from lblPBXId, so the IP itself can change
                    // here.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET PBX_IP = '" + TxtPBXIP.Text.Trim().Replace("'", "") + "',PBX_Name = '" + txtPBXName.Text.Trim().Replace("'", "''") +
                        "', PBX_Description = '" + txtPBXDesc.Text.Trim().Replace("'", "''") + "',Wave_File_Address ='" + txtWaveFileAdd.Text.Trim().Replace("'", "''")
                        + "',Capture_Address ='" + txtCaptureAdd.Text.Trim().Replace("'", "''") +
                        "' Where PBX_ID = " + lblPBXId.Text + "");

                    // The tooltip still holds the IP as it was loaded, so it serves as the old
                    // value in the log.
                    AddUserLog("PBX IP : " + TxtPBXIP.Text + " Edited OLD IP:" + TxtPBXIP.ToolTip + ". for id:" + lblPBXId.Text);

                   if(TxtPBXIP.Text !=  TxtPBXIP.ToolTip)
                    {
                        FunctionClassObj.ExecuteCommand("Update admin_extention_master set pbx_ip='"+ TxtPBXIP.Text.Trim().Replace("'", "") + "' where PBX_IP='"+ TxtPBXIP.ToolTip.Replace("'", "''") +"'");
                    }
                       
                }

                DisplayMessage("Record saved sucessfully!!");
                // Recomputes the record's position by numbering all rows in PBX_IP order; with IPs
                // A, B and C, saving B gives 2, and the reload below shows the saved record.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + TxtPBXIP.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After any successful save the form is in Edit mode, so a second Save updates
                // rather than inserts.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;

            case "Cancel":
                // Cancel returns to Edit only if this request's data has a row to show, otherwise
                // to the empty mode.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                    lblMode.Text = "";
                break;

            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Stores currentPosition in the label so the next Page_Load restores it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false and shows an error when the record changed since it was loaded (Edit mode
    /// only) or when another row already has the same PBX_IP; the mode and rowId are passed along
    /// with the duplicate check.
    /// </summary>
    private bool SaveCheck()
    {
       
        // Convert.ToInt32 throws if lblRowId holds non-numeric text.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
            {
                DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        if (FunctionClassObj.CheckExisting(TableName, "PBX_IP = '" + TxtPBXIP.Text.Trim().Replace("'", "''") +"'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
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
    /// Three button states: Add allows only Save and Cancel, Edit enables every button, and any
    /// other mode enables only Add.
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
  
    // SEACRHING STARTS
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second criterion's validator is enabled only when a second field is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the search tab clears the search text and lists all records.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Each drop-down value is a one-character type prefix plus a column name, and Substring(1)
    /// strips the prefix; a value such as "nPBX_ID" gives column PBX_ID, and the "n" prefix marks
    /// it as numeric. Every item except "--Select--" becomes a selected column.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string fieldName = string.Empty;
            int cntFieldName = 0;
            for (int ii = 0; ii < ddSearch.Items.Count; ii++)
            {
                if (ddSearch.Items[ii].Value != "--Select--")
                {
                    if (fieldName == string.Empty)
                        fieldName = ddSearch.Items[ii].Value.Substring(1);
                    else
                        fieldName = fieldName + ", " + ddSearch.Items[ii].Value.Substring(1);
                    cntFieldName++;
                }
            }
            // SrNo is numbered over the whole table in PBX_IP order before the WHERE applies, so
            // it matches the positions computed after Save even when only some rows match.
            string strSearch = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + fieldName + " FROM " + TableName + ") " + TableName;
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSearch = strSearch + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A non-numeric value for a numeric column is rejected; the current record is
                // reloaded and the query never runs.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                    if (!FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }

                // The three named options become LIKE patterns; any other value, such as "=", is
                // appended as the operator itself, giving "= 'value'".
                if (Search_Opr1.SelectedValue == "Start With")
                    strSearch = strSearch + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strSearch = strSearch + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strSearch = strSearch + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strSearch = strSearch + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list value is concatenated as is to join the second criterion to
                    // the first.
                    strSearch = strSearch + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);


                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                        if (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }

                    if (Search_Opr2.SelectedValue == "Start With")
                        strSearch = strSearch + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strSearch = strSearch + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strSearch = strSearch + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strSearch = strSearch + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
            dtTemp = FunctionClassObj.GetData(strSearch);
            if (dtTemp.Rows.Count == 0)
                Master.DisplayError("No Record Found.");
            else
            {
                // The first match's SrNo becomes the current position, so the form shows the first
                // hit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // With no match the label is unchanged, so the record already shown is reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // Stays on the search tab so the result grid remains visible.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception, including a query error from the built SQL, is only shown as a
            // message.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cell 1 is expected to hold SrNo, which becomes the position; the form tab is then
            // shown.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering so it is left out of the printed HTML.
        // The HTML is kept in Session["PrintMe"], and the client function PrintOpen is called.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The first column is hidden here as well before the grid is exported with the given file
        // name and format.
        ExportData(dgvSearchGrid, "PBXMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "PBXMaster.doc", "Word");
    }
    // SEARCHING ENDS 
    public void DisplayError(string error)
    {
        // Routes errors to the master page so every message on this page appears in one place.
        Master.DisplayError(error);
    }
    public override void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }
}
