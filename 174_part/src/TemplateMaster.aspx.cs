/*
 * Maintains template records (name, text, maximum length, process and an optional attachment file)
 * in the Template_Master table, on top of the MyDataPage base class, which supplies dtMain,
 * currentPosition, rowId, GetData and the other data helpers. State survives postbacks only in
 * labels: lblMode ("Add", "Edit" or empty), lblCurrentPosition, lblRowId, lblTemplateId and the
 * three rights labels. The toolbar handlers pass a command name to MyButtonClick, and the
 * MyRefresh override acts on those names, then ButtonEnableDisable sets the buttons from lblMode.
 * The search tab builds a filtered query whose SrNo column is fed back as the current position, so
 * the form and the grid use the same row numbering.
 */
using System;
using System.Web;

public partial class TemplateMaster : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // TableName and TableOrderBy are set on every request because the save, search and
        // attachment queries below build their SQL from them.
        TableName = "Template_Master";
        TableOrderBy = "Template_Name";
        // The position is carried between requests only by lblCurrentPosition; its text must parse
        // as an integer or Convert throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        // Runs on every request, postbacks included, and appends the company name from the first
        // Company_Setup row to the page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        if (!IsPostBack)
        {
            // Rights are looked up by the page's file name with and without extension and written
            // into the three labels passed by ref; later checks compare their text with "False".
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // The comma-separated ids held in Session["UserProcessId"] are placed as is into the
            // IN list, so only those processes are offered.
            FunctionClassObj.BindDropDown(ref Process_Id, "SELECT Pid,Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            // An Id in the query string loads that Template_Id; otherwise GetData is called with
            // no arguments.
            if ((Request.QueryString["Id"] != null))
            {
                GetData("Template_Id", Request.QueryString["Id"].ToString());
            }
            else
            {
                GetData();
            }
            DisplayData();
            // With no record loaded the mode is cleared, so ButtonEnableDisable leaves only Add
            // enabled.
            if ((dtMain.Rows.Count <= 0))
            {
                lblMode.Text = "";
            }
        }
        // Save carries the FileUpload1 file and the two export buttons write the grid out as
        // files, so all three are handed to the master page's registerpostback.
        Master.registerpostback(printExcel);
        Master.registerpostback(imgBtnSave);
        Master.registerpostback(printWord);
        // Called on every request so the button states follow lblMode even on postbacks that
        // MyRefresh does not handle.
        ButtonEnableDisable(lblMode.Text);
    }

    public override void DisplayData()
    {
        // Only row 0 of dtMain is read into the form.
        if ((dtMain.Rows.Count > 0))
        {
            ExternalLink.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(dtMain.Rows[0]["Process_Id"].ToString());
            lblTemplateId.Text = dtMain.Rows[0]["Template_Id"].ToString();
            Template_Name.Text = dtMain.Rows[0]["Template_Name"].ToString();
            Template_Text.Text = dtMain.Rows[0]["Template_Text"].ToString();
            FunctionClassObj.SelectValue(ref Process_Id, dtMain.Rows[0]["Process_Id"].ToString());
            // row_id is kept for the timestamp check in SaveCheck and for the delete command.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            Max_Length.Text = dtMain.Rows[0]["Max_Length"].ToString();
            lnkattachment.NavigateUrl = dtMain.Rows[0]["WhatsApp_Attachement"].ToString();
            // An empty attachment column hides the remove button; otherwise the link shows only
            // the file name, e.g. a stored "~\WAAttachment\promo.jpg" is shown as "promo.jpg".
            if (lnkattachment.NavigateUrl != "")
            {
                lnkattachment.Text = System.IO.Path.GetFileName(dtMain.Rows[0]["WhatsApp_Attachement"].ToString());
                removeattachment.Visible = true;
            }
            else
            {
                lnkattachment.Text = string.Empty;
                removeattachment.Visible = false;
            }
        }
        else
        {
            ClearData();
        }
    }

    public override void ClearData()
    {
        lnkattachment.NavigateUrl = lnkattachment.Text = lblTemplateId.Text = Template_Name.Text = Template_Text.Text =
            Max_Length.Text = ExternalLink.NavigateUrl = string.Empty;
        // The process list is reset to its first item rather than cleared.
        Process_Id.SelectedIndex = 0;
        removeattachment.Visible = false;
    }

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Without add rights the error is shown, cancel() is called and the method returns
                // before ButtonEnableDisable runs.
                if ((lblAddRight.Text == "False"))
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }

                lblMode.Text = "Add";
                Template_Name.Focus();
                break;
            case "Delete":
                if ((lblDelRight.Text == "False"))
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                else
                {
                    // rowId is set from lblRowId before base.MyRefresh("Delete") is called.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    // A template referenced by any SMS_Disposition row is not deleted.
                    if (FunctionClassObj.ExecuteScalar("Select count(Template_Id) From SMS_Disposition where Template_Id ='" + lblTemplateId.Text + "'") > 0)
                    {
                        Master.DisplayError("You can't Delete this Template, It is used in Process Master(SMS) !!");
                        return;
                    }
                    base.MyRefresh("Delete"); //Delete base class function
                    Master.DisplayMessage("Record deleted sucessfully");
                    AddUserLog("Template " + Template_Name.Text + " Deleted");
                    // When no rows remain, mode is cleared and the row id and position labels are
                    // reset to 0.
                    if ((dtMain.Rows.Count == 0))
                    {
                        lblMode.Text = "";
                        lblRowId.Text = Convert.ToString(0);
                        lblCurrentPosition.Text = Convert.ToString(0);
                        Master.DisplayError("No more record to delete.");
                    }
                }
                break;
            case "Save":
                // Save does nothing when no mode is set, and nothing is written if any SaveCheck
                // rule fails.
                if ((lblMode.Text == ""))
                {
                    return;
                }

                if (!SaveCheck())
                {
                    return;
                }

                if ((lblMode.Text == "Add"))
                {
                    // Quotes are doubled inside the literals, Template_Text uses an N prefix so
                    // Unicode text is stored, and Max_Length and Process_Id go through
                    // StringToInt.
                    FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (Template_Name,Template_Text,Max_Length," +
                        "Process_Id) VALUES('" + Template_Name.Text.Trim().Replace("'", "''") + "',N'" +
                        Template_Text.Text.Trim().Replace("'", "''") + "'," + FunctionClassObj.StringToInt(Max_Length.Text) + "," +
                        FunctionClassObj.StringToInt(Process_Id.SelectedValue) + ")");
                    // The new id is found by name; SaveCheck has already rejected a duplicate
                    // name.
                    lblTemplateId.Text = FunctionClassObj.ExecuteScalarString("SELECT Template_Id FROM " + TableName + " WHERE Template_Name = '" + Template_Name.Text.Trim().Replace("'", "''") + "'");

                    AddUserLog("Template " + Template_Name.Text + " Added");
                }
                else
                {
                    // The update is keyed on lblTemplateId, the id shown in the form.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Template_Name = '" + Template_Name.Text.Trim().Replace("'", "''") +
                        "',Template_Text = N'" + Template_Text.Text.Trim().Replace("'", "''") + "',Max_Length =" + FunctionClassObj.StringToInt(Max_Length.Text) +
                         ",Process_Id = " + FunctionClassObj.StringToInt(Process_Id.SelectedValue) + " WHERE Template_Id = " +lblTemplateId.Text);
                    AddUserLog("Template " + Template_Name.Text + " Saved");
                }

                // The file is saved after the insert or update so lblTemplateId already holds the
                // new id; it is kept under its own name in WAAttachment and the column stores the
                // virtual path "~\WAAttachment\name", which DisplayData links to and
                // removeattachment maps back.
                if (FileUpload1.HasFile)
                {
                    string fname = System.IO.Path.GetFileName(FileUpload1.PostedFile.FileName);
                    FileUpload1.SaveAs(Server.MapPath("~\\WAAttachment\\" +fname));
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET WhatsApp_Attachement = '~\\WAAttachment\\" + fname.Replace("'", "''") + "' WHERE Template_Id = " + lblTemplateId.Text);
                }
                Master.DisplayMessage("Record saved sucessfully");
                // The position is recomputed as the saved name's row number in TableOrderBy order,
                // e.g. saving "Beta" among "Alpha", "Beta" and "Gamma" gives 2, and GetData then
                // reloads at that position.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS " +
                    "row_no FROM " + TableName + ") AS " + TableName + " WHERE Template_Name = '" + Template_Name.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit only if a record is loaded.
                if ((dtMain.Rows.Count > 0))
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            // First, Next and Previous fall through to Last, which copies currentPosition into the
            // label so it is carried to the next request.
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
    /// Returns false after showing an error on the first rule that fails, in this order: edit
    /// timestamp, duplicate name, blocked file type, file name already present.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        // In Edit mode a failed CheckTimeStamp on row_id means the row changed or was deleted
        // since it was loaded.
        if ((lblMode.Text == "Edit") && !(FunctionClassObj.CheckTimeStamp(TableName, rowId)))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        // CheckExisting is given the name condition together with the mode and rowId.
        if (FunctionClassObj.CheckExisting(TableName, " Template_Name = '" + Template_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Template Name already Exists.");
            return false;
        }
        // The extension is taken after trailing dots and spaces are trimmed and is lowercased,
        // e.g. "Run.ASPX. " becomes "Run.ASPX", giving ".aspx", which is in the list and rejected.
        if (FileUpload1.HasFile && Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".axd", ".svc", ".master", ".cshtml", ".vbhtml", ".config", ".cs", ".vb", ".shtml", ".php", ".exe", ".dll", ".bat", ".cmd", ".ps1", ".htm", ".html", ".js", ".svg" }, System.IO.Path.GetExtension(System.IO.Path.GetFileName(FileUpload1.PostedFile.FileName).TrimEnd('.', ' ')).ToLowerInvariant()) >= 0)
        {
            Master.DisplayError("This file type is not allowed");
            return false;
        }
        // An upload whose name already exists in the folder is refused, except in Edit when it
        // matches this record's own stored path, e.g. re-uploading "a.pdf" for a record linked to
        // "~\WAAttachment\a.pdf" passes and overwrites it.
        if (FileUpload1.HasFile && System.IO.File.Exists(Server.MapPath("~\\WAAttachment\\" + System.IO.Path.GetFileName(FileUpload1.PostedFile.FileName))) && !(lblMode.Text == "Edit" && lnkattachment.NavigateUrl == "~\\WAAttachment\\" + System.IO.Path.GetFileName(FileUpload1.PostedFile.FileName)))
        {
            Master.DisplayError("Same name file already exists");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each toolbar handler forwards one command name to MyButtonClick.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // RequiredFieldValidator2 is enabled only while a second search field is chosen.
        if ((ddSearch1.SelectedValue != "--Select--"))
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
        // Opening tab 1 clears the first search box, so searchRecords skips the WHERE clause and
        // lists every row.
        if ((TabContainer1.ActiveTabIndex == 1))
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Each ddSearch value is a one-character type prefix followed by a column name, and "n" marks
    /// a numeric column, e.g. "nMax_Length" selects Max_Length and requires a numeric value.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string sFields = string.Empty;
            // The select list is built from every option except "--Select--", with the prefix
            // stripped by Substring(1).
            for (int i = 0; (i < ddSearch.Items.Count); i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (sFields == string.Empty)
                    {
                        sFields = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        sFields = (sFields + (", " + ddSearch.Items[i].Value.Substring(1)));
                    }
                }
            }

            // The inner query numbers rows as SrNo in TableOrderBy order, the same order used for
            // the saved position, so a SrNo can serve as currentPosition.
            string mySql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + sFields + " FROM " + TableName + ") " + TableName;

            // A WHERE clause is added only when both a value is typed and a field is chosen.
            if (txtSearch.Text != string.Empty & ddSearch.SelectedValue != "--Select--")
            {
                mySql = mySql + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A non-numeric value for a numeric column reloads the current record and stops
                // the search.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With" gives LIKE 'x%', "End With" '%x' and "Like" '%x%'; any other
                // selected value is written as the operator before the quoted text; apostrophes
                // are removed from the value, not doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    mySql = (mySql + (" Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' "));
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    mySql = (mySql + (" Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' "));
                }

                else if (Search_Opr1.SelectedValue == "Like")
                {
                    mySql = (mySql + (" Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' "));
                }

                else
                {
                    mySql = (mySql + (Search_Opr1.SelectedValue + (" '" + txtSearch.Text.Trim().Replace("'", "") + "' ")));
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The second condition is joined with the text of RadioButtonList1's selected
                    // value.
                    mySql = mySql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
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
                        mySql = (mySql + (" Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' "));
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        mySql = (mySql + (" Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' "));
                    }

                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        mySql = (mySql + (" Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' "));
                    }

                    else
                    {
                        mySql = (mySql + (Search_Opr2.SelectedValue + (" '" + txtSearch1.Text.Trim().Replace("'", "") + "' ")));
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(mySql);
            // With no results the message is shown and the position label is left unchanged.
            if ((dtTemp.Rows.Count == 0))
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first result's SrNo becomes the current position, so the form shows that
                // record.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The results tab stays active after the search.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception from building or running the query is shown as an error message.
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        // On Edit, cell 1 of the clicked row holds SrNo, which becomes the position before
        // switching back to the form tab.
        if ((e.CommandName == "Edit"))
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    /// <summary>
    /// Add enables only Save and Cancel, Edit enables every button, and null, empty or any other
    /// mode enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        if ((Mode != null))
        {
            switch (Mode)
            {
                case "Add":
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                    imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    return;
                case "Edit":
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    return;
            }
        }
        imgBtnAdd.Enabled = true;
        imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
        imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
    }

    protected void printButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Column 0 is hidden before the grid is rendered to HTML; the markup is stored in
        // Session["PrintMe"] and the PrintOpen() client script is registered.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Both exports also hide column 0 before passing the grid to ExportData.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
    }
    protected void removeattachment_Click(object sender, EventArgs e)
    {
        // The stored virtual path is mapped and the file deleted only when one is set; the column
        // and link are cleared in either case.
        if (lnkattachment.NavigateUrl != "")
        {
            System.IO.File.Delete(Server.MapPath(lnkattachment.NavigateUrl));
        }
        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET WhatsApp_Attachement = '' WHERE Template_Id = " +lblTemplateId.Text);
        lnkattachment.NavigateUrl = lnkattachment.Text = string.Empty;
        removeattachment.Visible = false;
    }
}
