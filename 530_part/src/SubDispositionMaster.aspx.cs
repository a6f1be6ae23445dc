/*
 * Runs a single-record maintenance form for the Sub_Disposition_Master table, where each record
 * links a sub-disposition name to a process, a disposition and an email template. Page_Load sets
 * the table and sort column and reads the current position back from lblCurrentPosition on every
 * request, so that label carries the record pointer across postbacks. The toolbar buttons pass
 * command names to MyButtonClick, and MyRefresh handles those same names for add, save, delete,
 * cancel and navigation. lblMode ("Add", "Edit" or empty) decides which buttons
 * ButtonEnableDisable leaves on. searchRecords builds a filtered, numbered query from the search
 * controls; choosing a grid row jumps the form to that row number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class Admin_SubDispositionMaster : MyDataPage
{    
    /// <summary>
    /// Hides the base Master with a typed cast so that DisplayError, DisplayMessage and
    /// registerpostback can be called; the cast throws if the page runs under a different master
    /// page type.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }



    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Sub_Disposition_Master";
        TableOrderBy = "Sub_Disposition";
        // Runs before the IsPostBack test so every postback starts from the position saved in the
        // label; the label must hold an integer or Convert.ToInt32 throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Fills lblAddRight, lblEditRight and lblDelRight by reference; MyRefresh later
            // compares lblAddRight against the string "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref Process_Id, "SELECT Pid,Process_Name FROM Process WHERE Process_Status =1 ORDER BY 2");
            FunctionClassObj.BindDropDown(ref Email_Template, "SELECT Email_Template_Id,Email_Subject FROM Email_Template ORDER BY 2");
            GetData();
            DisplayData();
            // With no rows the mode stays empty, so ButtonEnableDisable below leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
                lblMode.Text = "";            
        }
        // Runs on every request, so the company name is appended to Title again on each load.
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }


    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblSubDispositionId.Text = dtMain.Rows[0]["Sub_Disposition_Id"].ToString();
            Sub_Disposition.Text = dtMain.Rows[0]["Sub_Disposition"].ToString();
            FunctionClassObj.SelectValue(ref Process_Id, dtMain.Rows[0]["PId"].ToString());
            
            // Disposition items depend on the process, so the list is rebound from the row's
            // process before its disposition can be selected; selecting Process_Id first is what
            // makes SelectedValue correct here.
            FunctionClassObj.BindDropDown(ref Disposition, "SELECT CALL_STATUS,CALL_STATUS FROM CallStatus Where Pid=" + Process_Id.SelectedValue);
            FunctionClassObj.SelectValue(ref Disposition, dtMain.Rows[0]["Disposition"].ToString());
            FunctionClassObj.SelectValue(ref Email_Template, dtMain.Rows[0]["Email_Template"].ToString());
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
            ClearData();
    }
    public override void ClearData()
    {
        lblSubDispositionId.Text = Sub_Disposition.Text = string.Empty;
        // Index 0 is each list's first item.
        Process_Id.SelectedIndex = Disposition.SelectedIndex = Email_Template.SelectedIndex = 0;
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // The right is kept as the text of a label, so only the exact string "False"
                // blocks adding.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                else
                {
                    
                    lblMode.Text = "Add";
                    Sub_Disposition.Focus();              
                }
                break;
            case "Delete":
                // rowId must be set from the displayed record before the base delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);           
                    base.MyRefresh("Delete");                    
                    Master.DisplayMessage("Record deleted sucessfully!!");                    
                    AddUserLog("Sub Disposition " + Sub_Disposition.Text + " Deleted.");
                
                // Once the last record is gone the labels are reset to mode "", row 0 and position
                // 0, which also switches the toolbar to its Add-only state.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                // Save does nothing when no record is loaded and Add has not been pressed.
                if (lblMode.Text == "")
                    return;
              
                    if (!SaveCheck())
                        return;

                        if (lblMode.Text == "Add")
                        {
                            // SCOPE_IDENTITY returns the new key in the same batch, and it becomes
                            // the displayed Sub_Disposition_Id; an unselected email template is
                            // stored as 0.
                            lblSubDispositionId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Pid,Disposition,Sub_Disposition,Email_Template) Values('" + Process_Id.SelectedValue + "','" + Disposition.SelectedValue + "','" + Sub_Disposition.Text.Trim().Replace("'","''") + "','" +
                                (Email_Template.SelectedValue == "--Select--" ? "0" : Email_Template.SelectedValue) + "');SELECT SCOPE_IDENTITY()");
                            AddUserLog("Sub Disposition" + Sub_Disposition.Text + " Added.");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Sub_Disposition= '" + Sub_Disposition.Text.Trim().Replace("'", "") + "',Pid='" + Process_Id.SelectedValue + "',Disposition ='" + Disposition.SelectedValue + "',Email_Template ='" + 
                                (Email_Template.SelectedValue == "--Select--" ? "0" : Email_Template.SelectedValue) + "'" +                                
                                " WHERE Sub_Disposition_Id='" + lblSubDispositionId.Text + "'");
                            AddUserLog("Sub Disposition " + Sub_Disposition.Text + " Saved.");                            
                        }
                        Master.DisplayMessage("Record saved sucessfully!!");
                        // Finds where the saved record now falls in the table's sort order: with
                        // names A, B and C, saving B gives row_no 2, so the form redisplays
                        // position 2.
                        currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Sub_Disposition = '" + Sub_Disposition.Text.Trim().Replace("'", "") + "'");
                        lblCurrentPosition.Text = Convert.ToString(currentPosition);
                   
                        // A newly added record stays on screen in Edit mode, so a second Save
                        // updates it rather than inserting again.
                        lblMode.Text = "Edit";
                        GetData();
                        DisplayData();
                
                break;

            case "Cancel":
                // Returns to Edit only when records exist to show; otherwise the mode goes back to
                // empty.
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                    lblMode.Text = "";
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Copies the position as it stands when the navigation command reaches here into
                // the label, so the next request's Page_Load reads it back.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        // The timestamp check runs only in Edit mode; adds skip it and go straight to the
        // duplicate test.
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {

            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }

        // Duplicates are tested on the combination of name, process and disposition, so one name
        // may repeat under a different process or disposition; the mode and rowId are passed in as
        // well.
        if (FunctionClassObj.CheckExisting(TableName, "Sub_Disposition = '" + Sub_Disposition.Text.Trim().Replace("'", "''") + "' AND Pid ='" + Process_Id.SelectedValue + "' AND Disposition ='" + Disposition.SelectedValue + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Sub Disposition already Exists");
            Sub_Disposition.Focus();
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
    /// Three states: Add allows only Save and Cancel, Edit enables every button, and any other
    /// mode, including empty, allows only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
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


    protected void BtnSearch_Click(object sender, EventArgs e)
    {

        searchRecords();
    }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second-criterion validator is active only while a second search field is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening tab 1 clears the search text, so searchRecords adds no WHERE clause and lists
        // every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    public void searchRecords()
    {
        try
        {
            string FieldList = string.Empty;
            int ColumnCount = 0;
            // Each ddSearch value carries a one-character type prefix before the column name;
            // Substring(1) drops it, so items "sSub_Disposition" and "nPid" give FieldList
            // "Sub_Disposition, Pid".
            for (int i = 0; i < ddSearch.Items.Count; i++)
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (FieldList == string.Empty)
                        FieldList = ddSearch.Items[i].Value.Substring(1);
                    else
                        FieldList = FieldList + ", " + ddSearch.Items[i].Value.Substring(1);
                    ColumnCount = ColumnCount + 1;
                }
            // The row_number column SrNo numbers rows in the same order as TableOrderBy, so a SrNo
            // can be used directly as a form position.
            string CmdStr = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + FieldList + " FROM " + TableName + ") " + TableName;
            // Filters apply only when both a search value and a field are given; the second
            // criterion is only considered inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                CmdStr = CmdStr + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A "n" prefix marks a numeric column; non-numeric input reloads the current
                // record and stops before any query runs.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With" with text ab gives " Like 'ab%' ", "End With" gives "'%ab'" and
                // "Like" gives "'%ab%'"; any other operator value is appended as is, so "="
                // produces "Sub_Disposition= 'ab' ".
                if (Search_Opr1.SelectedValue == "Start With")
                    CmdStr = CmdStr + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    CmdStr = CmdStr + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    CmdStr = CmdStr + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    CmdStr = CmdStr + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's value is placed between the two conditions, followed by the
                    // second column name.
                    CmdStr = CmdStr + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        CmdStr = CmdStr + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        CmdStr = CmdStr + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        CmdStr = CmdStr + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        CmdStr = CmdStr + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }          
            dtTemp = FunctionClassObj.GetData(CmdStr);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }            
            else
            {
                // With matches, the form moves to the first match's SrNo; with none, the position
                // from the label is kept.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";               
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // Shows the results tab whether or not rows were found.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the query is shown as a message instead of
            // ending the request.
            Master.DisplayError(ex.Message);
        }

    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {

        if (e.CommandName == "Edit")
        {
            // The second cell's text is taken as the row position and loaded into the form, then
            // the view returns to the edit tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {

        // Column 0 is hidden so it is left out of the rendered printout and the exports.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is kept in session under PrintMe, and the client-side PrintOpen()
        // script is registered to run on return.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "Sub_Disposition.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "Sub_Disposition.doc", "Word");
    }
    protected void Process_Id_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Process_Id.SelectedIndex == 0)
        {
            // Choosing the first item rebinds Disposition with a query for Pid -1 instead of a
            // real process id.
            FunctionClassObj.BindDropDown(ref Disposition, "SELECT CALL_STATUS,CALL_STATUS FROM CallStatus Where Pid=-1");
            return;
        }
        FunctionClassObj.BindDropDown(ref Disposition, "SELECT CALL_STATUS,CALL_STATUS FROM CallStatus Where Pid=" + Process_Id.SelectedValue+" ORDER BY 2 ");
    }
   
}
