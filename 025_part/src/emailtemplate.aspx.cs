/*
 * Lets a user add, edit, delete and browse rows of the Email_Template table one at a time, search
 * them into a grid, export that grid and attach files to each template. Toolbar clicks pass a
 * command name to MyButtonClick, and MyRefresh handles each command; the page works on dtMain,
 * GetData, currentPosition and rowId, which come from MyDataPage. Hidden labels carry the record
 * state between postbacks: the mode ("", "Add" or "Edit"), the row id, the template id, the
 * position and the user's rights. ButtonEnableDisable turns the mode into button states, and
 * DisplayDocument rebinds the attachment grid for the template shown.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
/// <summary>
/// The page is built on MyDataPage, which supplies dtMain, dtTemp, GetData, currentPosition, rowId,
/// FunctionClassObj and the base delete step used below.
/// </summary>
public class Admin_EmailTemplate : MyDataPage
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
    protected UpdatePanel UpdatePanel2;
    /// <summary>
    /// Holds the Email_Template_Id of the record on screen. It is the key for UPDATE, for the
    /// attachment queries and for the upload insert, and Add fills it from SCOPE_IDENTITY.
    /// </summary>
    protected Label lblUniqueId;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator4_ValidatorCalloutExtender;
    protected TextBox Template_Name;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected TextBox Email_Subject;
    protected EO.Web.Editor txtEmail_Content;
    protected EO.Web.ColorPicker ColorPicker1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    /// <summary>
    /// Position of the current record in Template_Name order. Every Page_Load reads it into
    /// currentPosition, so it must always hold an integer.
    /// </summary>
    protected Label lblCurrentPosition;
    /// <summary>
    /// Holds the row_id column of the shown row, which SaveCheck passes to the timestamp and
    /// duplicate checks.
    /// </summary>
    protected Label lblRowId;
    /// <summary>
    /// Mode string: "" means no record, "Add" means a new record is being entered, and "Edit" means
    /// an existing record is shown.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// The three rights labels are filled by reference from IsAuthenticatedUser on first load, and
    /// the handlers treat the text "False" as denied.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected GridView gvDocument;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected TextBox Attachement_Description;
    protected FileUpload Attachement_Path;
    protected Button btnUpload;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    /// <summary>
    /// Shadows Page.Master with the typed master page, so DisplayError, DisplayMessage and
    /// registerpostback can be called directly.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, not only the first, because the SQL in MyRefresh, SaveCheck and
        // searchRecords is built from these two values.
        TableName = "Email_Template";
        TableOrderBy = "Template_Name";
        // Runs before any click handler, so navigation and GetData start from the position stored
        // in the label. Label text that is not numeric makes Convert.ToInt32 throw here.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The rights check only runs on the first request; later postbacks rely on the values
            // it left in the rights labels.
            IsAuthenticatedUser(Path.GetFileName(Request.Url.AbsolutePath),Path.GetFileNameWithoutExtension(Request.Url.AbsolutePath),Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // An Id in the query string opens that template directly; otherwise GetData loads by
            // the current position.
            if (Request.QueryString["Id"] != null)
                GetData("Email_Template_Id", Request.QueryString["Id"].ToString());
            else
                GetData();
            DisplayData();
            // With no row loaded the mode is cleared, so the default branch of ButtonEnableDisable
            // leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
                lblMode.Text = "";
        }
        // Appends the Company_Name from Company_Setup to the page title on every request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        // The export and upload buttons are handed to the master's registerpostback, since inside
        // UpdatePanel1 a file download response or a FileUpload post needs a full postback.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
        Master.registerpostback(btnUpload);
    }
    #region Form Events
    /// <summary>
    /// Copies the first row of dtMain into the form and the hidden labels, then shows its
    /// attachments. It falls back to ClearData when dtMain is empty.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            lblUniqueId.Text = dtMain.Rows[0]["Email_Template_ID"].ToString();
            Email_Subject.Text = dtMain.Rows[0]["Email_Subject"].ToString();
            Template_Name.Text = dtMain.Rows[0]["Template_Name"].ToString();
            // Email_Content is stored HTML-encoded by the Save branch, so it is decoded here
            // before being given to the editor.
            txtEmail_Content.Html = Server.HtmlDecode(dtMain.Rows[0]["Email_Content"].ToString());
            DisplayDocument();
        }
        else
            ClearData();
    }
    /// <summary>
    /// Empties the three input fields and rebinds the attachment grid for whatever id lblUniqueId
    /// still holds.
    /// </summary>
    public override void ClearData()
    {
        Email_Subject.Text =
            txtEmail_Content.Html = Template_Name.Text=string.Empty;
        DisplayDocument();
    }
    /// <summary>
    /// Handles each toolbar command after MyButtonClick and always finishes by re-applying the
    /// button states for the resulting mode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // A denied Add calls cancel() so the page does not stay in an add state it was
                // never allowed to enter.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    return;
                } lblMode.Text = "Add";
                Email_Subject.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // rowId is loaded from the label so the inherited delete step finds the current
                // row's id in that field.
                rowId = Convert.ToInt32(lblRowId.Text);
                // A template with attachment rows cannot be deleted; for example, a count of 2
                // stops the delete until both are removed through gvDocument.
                if (FunctionClassObj.ExecuteScalar("Select count(Email_Template_Id) From EmailTemplate_Attachement where Email_Template_Id ='" + lblUniqueId.Text + "'") > 0)
                {
                    DisplayError("Delete all email template attachements first.");
                    return;
                }
                base.MyRefresh("Delete");
                AddUserLog("Template Name : " + Template_Name.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                // When the table becomes empty, the mode, row id and position are reset to their
                // empty values, so later requests do not point at a deleted row.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Email_Template_Id) FROM Email_Template ") == 0)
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
                // Save does nothing unless a record is being added or edited.
                if (lblMode.Text == "")
                    return;
                if (!SaveCheck())
                    return;
                if (lblMode.Text == "Add")
                {
                    // Subject and content are sent as N'' Unicode literals with single quotes
                    // doubled, so O'Brien becomes O''Brien. Content is HTML-encoded first, and the
                    // trailing SCOPE_IDENTITY returns the new id into lblUniqueId.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName +
                        "(Email_Subject,Template_Name,Email_Content) VALUES(N'" + Email_Subject.Text.Trim().Replace("'", "''") +
                        "','" +Template_Name.Text.Replace("'", "''").Trim()+ "',N'" +
                        Server.HtmlEncode(txtEmail_Content.Html).Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Template Name : " + Template_Name.Text + " Added.");
                }
                else
                {
                    // Updates the row by the id held in lblUniqueId, using the same quoting and
                    // encoding as the insert.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Email_Subject=N'" + Email_Subject.Text.Trim().Replace("'", "''") +
                        "',Email_Content=N'" + Server.HtmlEncode(txtEmail_Content.Html).Replace("'", "''") + "',Template_Name='" + Template_Name.Text.Replace("'", "''").Trim()+
                        "' WHERE Email_Template_Id = " + lblUniqueId.Text);
                    AddUserLog("Template Name : " + Template_Name.Text + " Edited.");
                }
                DisplayMessage("Record saved sucessfully!!");
                // Finds the saved record's new position by numbering all rows in Template_Name
                // order. For example, saving "Reset" among "Alpha", "Reset" and "Welcome" gives 2.
                // Because SaveCheck rejects duplicate names, the filter matches one row.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy +
                ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Template_Name.Text.Replace("'", "''").Trim()+ "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After either Add or Edit the page switches to Edit and reloads from the new
                // position, so the form shows the stored values.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit when a record is loaded and to no mode otherwise.
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                    lblMode.Text = "";
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Copies currentPosition into the label so the next request's Page_Load reads back
                // the position navigation produced.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Checks a record before Save. In Edit mode the row's timestamp must still match; in both
    /// modes another row must not already have the same trimmed Template_Name.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Template_Name = '" + Template_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Each toolbar handler only forwards its command name to MyButtonClick.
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
    /// Sets the buttons for a mode. Add allows only Save and Cancel, Edit allows everything, and
    /// any other value allows only Add.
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
    #endregion
    #region Search Events
    protected void BtnSearch_Click(object sender, System.EventArgs e)
    {
        searchRecords();
    }
    /// <summary>
    /// The second search value is required only when a second search field has been chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue == "--Select--")
            RequiredFieldValidator2.Enabled = false;
        else
            RequiredFieldValidator2.Enabled = true;
    }
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Index 2 is the search tab; opening it clears the first search value, so searchRecords
        // lists every record.
        if (TabContainer1.ActiveTabIndex == 2)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Builds one SELECT from the search controls, binds the result to dgvSearchGrid and moves the
    /// form to the first match. Each ddSearch value is a one-character type prefix followed by a
    /// column name, and the prefix "n" marks a numeric column; for example, "nSomeColumn" selects
    /// SomeColumn.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strField = string.Empty;
            // Every option except the placeholder becomes a selected column, with its prefix
            // letter removed.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strField == string.Empty)
                        strField = ddSearch.Items[i].Value.Substring(1);
                    else
                        strField = strField + ", " + ddSearch.Items[i].Value.Substring(1);
                }
            }
            // Numbers the rows in TableOrderBy order inside a derived table before filtering, so
            // each SrNo keeps the same position number that navigation uses even when a WHERE
            // clause drops rows.
            string strCmd = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + strField + " FROM " + TableName + ") " + TableName;
            // A filter is added only when both a field and a value are given; otherwise all rows
            // are returned.
            if ((txtSearch.Text != string.Empty) && (ddSearch.SelectedValue != "--Select--"))
            {
                strCmd = strCmd + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // For a numeric field with a non-numeric value, the error is shown and the current
                // record is reloaded unchanged.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With", "End With" and "Like" become LIKE patterns, while any other
                // operator value is inserted as given, for example = 'x'. Single quotes are
                // removed from the value, so Bob's is searched as Bobs.
                if (Search_Opr1.SelectedValue == "Start With")
                    strCmd = strCmd + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strCmd = strCmd + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strCmd = strCmd + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strCmd = strCmd + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list value joins the second condition to the first. Every
                    // first-condition fragment ends with a space, so the words do not run
                    // together.
                    strCmd = strCmd + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        strCmd = strCmd + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strCmd = strCmd + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strCmd = strCmd + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strCmd = strCmd + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
            dtTemp = FunctionClassObj.GetData(strCmd);
            // When nothing matches, the position is left as it was and the grid is not rebound.
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, and the mode becomes Edit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";

                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Reloads the record at the resulting position and keeps the search tab open.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 2;
        }
        catch (Exception ex)
        {
            // Any exception from building or running the query is only shown as a message.
            Master.DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// The Edit command takes cell 1 of the clicked grid row as the SrNo position, loads that
    /// record and switches to the first tab.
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
    #endregion
    #region Printing Events
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering, so the command column does not appear in the
        // printout or the export.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is put in Session["PrintMe"], and the client-side PrintOpen()
        // function is registered to run.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // Excel and Word exports both go through the inherited ExportData with the grid, a file
        // name and a format name.
        ExportData(dgvSearchGrid, "UserGroupMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "UserGroupMaster.doc", "Word");
    }
    #endregion
    #region Messages
    /// <summary>
    /// Both message helpers forward to the master page.
    /// </summary>
    public void DisplayError(string error)
    {
        Master.DisplayError(error);
    }
    public override void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }
    #endregion
    /// <summary>
    /// Deleting an attachment needs delete rights. The stored virtual path is mapped to disk, the
    /// file is removed if it exists, and then the table row is deleted and the grid rebound.
    /// </summary>
    protected void gvDocument_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "deleteDocument")
        {
            if (lblDelRight.Text == "False")
            {
                DisplayError("Access Denied.");
                return;
            }
            // The attachment id comes from the row's CommandArgument and has its quotes doubled
            // before it goes into both queries.
            string Attachement_Id = e.CommandArgument.ToString().Replace("'", "''");
            string path = FunctionClassObj.ExecuteScalarString("SELECT Attachement_Path FROM EmailTemplate_Attachement WHERE Attachement_Id = '" + Attachement_Id + "'");
            if (File.Exists(Server.MapPath(path)))
                File.Delete(Server.MapPath(path));
            FunctionClassObj.ExecuteCommand("DELETE EmailTemplate_Attachement WHERE Attachement_Id = '" + Attachement_Id + "'");
            DisplayDocument();
        }
    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        try
        {
            // Uploads are only accepted in Edit mode, so the template already has an id in
            // lblUniqueId for the attachment row.
            if (lblMode.Text == "Edit")
            {
                // Rejects a description that CheckExisting finds already present in
                // EmailTemplate_Attachement.
                if (FunctionClassObj.CheckExisting("EmailTemplate_Attachement", "Attachement_Description = '" + Attachement_Description.Text.Trim().Replace("'", "") + "'", lblMode.Text, rowId))
                {
                    Master.DisplayError(Attachement_Description.Text + " already Exists.");
                    Attachement_Description.Focus();
                    return;
                }
                else if (!Attachement_Path.HasFile)
                {
                    Master.DisplayError("Please provide a Attachement  to upload.");
                    return;
                }
                else
                {
                    if (Attachement_Path.HasFile == true)
                    {
                        // The virtual path is the description with spaces removed, then the value
                        // ExecuteCommand returns for the max-id query, then the uploaded file's
                        // extension.
                        string strPath = "~\\EmailTemplateAttachement\\" + Attachement_Description.Text.Replace(" ", "").Trim() +
                             FunctionClassObj.ExecuteCommand("SELECT IsNull(Max(Attachement_Id) + 1,1) FROM EmailTemplate_Attachement WHERE Email_Template_ID = '" + lblUniqueId.Text + "'") +
                             Path.GetExtension(Attachement_Path.PostedFile.FileName);
                        // Both paths are normalised, and the file's directory must equal the
                        // attachment folder exactly. A description such as ..\x, or one that adds
                        // a subfolder, resolves elsewhere and is rejected.
                        string baseFolder = Path.GetFullPath(Server.MapPath("~/EmailTemplateAttachement")).TrimEnd(Path.DirectorySeparatorChar);
                        string fullPath = Path.GetFullPath(Server.MapPath(strPath.Replace("\\", "/")));
                        if (!string.Equals(Path.GetDirectoryName(fullPath), baseFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            Master.DisplayError("Invalid Attachement Description.");
                            Attachement_Description.Focus();
                            return;
                        }
                        // Trailing dots and spaces are trimmed before the extension is read and
                        // lower-cased, so "report.ASPX." is checked as ".aspx" and refused.
                        if (Array.IndexOf(new string[] { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".asa", ".cdx", ".cer", ".config", ".cshtml", ".vbhtml", ".master", ".svc", ".xamlx", ".rem", ".soap", ".shtml", ".shtm", ".stm", ".idc", ".htr", ".php" }, Path.GetExtension(fullPath.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0)
                        {
                            Master.DisplayError("Invalid Attachement type.");
                            return;
                        }
                        // The file is written to disk before its row is inserted.
                        Attachement_Path.SaveAs(fullPath);
                        // The stored path is the ~-relative strPath, which gvDocument_RowCommand
                        // later passes to Server.MapPath to delete the file.
                        FunctionClassObj.ExecuteCommand("INSERT INTO EmailTemplate_Attachement(Email_Template_ID,Attachement_Description,Attachement_Path) Values('" + lblUniqueId.Text + "','" + Attachement_Description.Text.Trim().Replace("'", "") + "','" + strPath.Replace("'", "''") + "')");
                        Attachement_Description.Text = "";
                        DisplayDocument();
                        Master.DisplayMessage("Attachement uploaded successfully.");
                    }
                }
            }
            else 
            {
                Master.DisplayMessage("Please save email template first then upload attachements.");
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// Loads and binds all attachments for the template id in lblUniqueId, converted by
    /// StringToInt. It reuses dtTemp, so it replaces any search result held there.
    /// </summary>
    public void DisplayDocument()
    {
        dtTemp = FunctionClassObj.GetData("SELECT * FROM EmailTemplate_Attachement WHERE Email_Template_ID = '" + FunctionClassObj.StringToInt(lblUniqueId.Text) + "'");
        gvDocument.DataSource = dtTemp;
        gvDocument.DataBind();
    }
}
