/*
 * Maintains the rows of the Branch_Master table one record at a time, with a second tab for
 * searching, printing and exporting a grid of matches. Page_Load sets TableName and TableOrderBy
 * and restores currentPosition from lblCurrentPosition on every request. The first request also
 * loads rights and the first record. Button clicks pass a command name to the base class's
 * MyButtonClick, and MyRefresh handles the same names. State survives postbacks only in hidden
 * labels: lblMode, lblCurrentPosition, lblRowId, lblUniqueId and the three rights labels. Most
 * paths end by calling ButtonEnableDisable, which sets the buttons from lblMode.
 */
#pragma warning disable 1591

using System;


/// <summary>
///BranchMaster 的包装类。
///</summary>
[global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
public partial class BranchMaster : global::MyDataPage, System.Web.SessionState.IRequiresSessionState {

    /// <summary>
    /// Profile 属性。
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            // The cast throws InvalidCastException if the request's profile object is not a
            // DefaultProfile.
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance 属性。
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            // The cast throws InvalidCastException if the application instance is not the site's
            // global_asax type.
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Master 属性。
    /// </summary>
    public new Administrator_MasterPage Master {
        get {
            // Every error, message and registerpostback call goes through this cast, so the page
            // must run under Administrator_MasterPage or the cast throws.
            return ((Administrator_MasterPage)(base.Master));
        }
    }

    /// <summary>
    /// imgBtnAdd 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd;
    
    /// <summary>
    /// imgBtnSave 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    
    /// <summary>
    /// imgBtnCancel 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    
    /// <summary>
    /// imgBtnDelete 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnDelete;
    
    /// <summary>
    /// imgBtnFirst 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnFirst;
    
    /// <summary>
    /// imgBtnPrevious 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    
    /// <summary>
    /// imgBtnNext 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnNext;
    
    /// <summary>
    /// imgBtnLast 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnLast;
    
    /// <summary>
    /// ImageButton1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    
    /// <summary>
    /// CollapsiblePanelExtender1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    
    /// <summary>
    /// ddSearch 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddSearch;
    
    /// <summary>
    /// Search_Opr1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr1;
    
    /// <summary>
    /// txtSearch 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    
    /// <summary>
    /// RadioButtonList1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    
    /// <summary>
    /// ddSearch1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddSearch1;
    
    /// <summary>
    /// Search_Opr2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr2;
    
    /// <summary>
    /// txtSearch1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtSearch1;
    
    /// <summary>
    /// RequiredFieldValidator2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    
    /// <summary>
    /// BtnSearch 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Button BtnSearch;
    
    /// <summary>
    /// Panel2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Panel Panel2;
    
    /// <summary>
    /// UpdatePanel2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    
    /// <summary>
    /// lblUniqueId 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblUniqueId;
    
    /// <summary>
    /// RequiredFieldValidator1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    
    /// <summary>
    /// Branch_Name 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Branch_Name;
    
    /// <summary>
    /// Contact_Person 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Contact_Person;
    
    /// <summary>
    /// Branch_Address 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Branch_Address;
    
    /// <summary>
    /// Branch_PhoneNo 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Branch_PhoneNo;
    
    /// <summary>
    /// Branch_EmailId 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Branch_EmailId;
    
    /// <summary>
    /// Branch_Remarks 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Branch_Remarks;
    
    /// <summary>
    /// ValidatorCalloutExtender1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    
    /// <summary>
    /// lblCurrentPosition 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    
    /// <summary>
    /// lblRowId 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblRowId;
    
    /// <summary>
    /// lblMode 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblMode;
    
    /// <summary>
    /// lblAddRight 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    
    /// <summary>
    /// lblEditRight 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    
    /// <summary>
    /// lblDelRight 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    
    /// <summary>
    /// TabPanel1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel1;
    
    /// <summary>
    /// printButton 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton printButton;
    
    /// <summary>
    /// printExcel 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton printExcel;
    
    /// <summary>
    /// printWord 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton printWord;
    
    /// <summary>
    /// dgvSearchGrid 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    
    /// <summary>
    /// TabPanel2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel2;
    
    /// <summary>
    /// TabContainer1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    
    /// <summary>
    /// UpdatePanel1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// UpdateProgress1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段定义。
    /// 如果更改了字段声明的位置，请移动该字段声明。
    /// </remarks>
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;

    /// <summary>
    /// Runs on every request, postbacks included, before the click and change handlers below, so
    /// the fields it sets are ready when they run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        // SaveCheck, searchRecords and the SQL built in MyRefresh all read these two values, so
        // they must be set before any handler runs.
        TableName = "Branch_Master";
        TableOrderBy = "Branch_Name";
        // currentPosition lives only in this label between requests. Convert.ToInt32 throws
        // FormatException if the label text is not a whole number, so code that resets the label
        // writes "0" rather than an empty string.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack) {
            string path = System.Web.HttpContext.Current.Request.Url.AbsolutePath;
            // For a path like "/a/branchmaster.aspx" this passes "branchmaster.aspx" and
            // "branchmaster". Convert.ToString gives an empty string when Session has no UserId.
            // The rights labels are passed by ref and later compared against "False".
            base.IsAuthenticatedUser(System.IO.Path.GetFileName(path), System.IO.Path.GetFileNameWithoutExtension(path), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // DisplayData reads dtMain, so GetData must run first.
            base.GetData();
            DisplayData();
            // With no rows the mode stays blank, and ButtonEnableDisable then leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0) {
                lblMode.Text = "";
            }
        }
        // Runs on every request, so the company name read by this scalar query is added to the
        // title on postbacks as well as on the first load.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        // Both export buttons are passed to the master's registerpostback on each request, before
        // the button state is applied.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Only row 0 of dtMain is read, so whatever GetData loads for currentPosition must sit at
    /// index 0. lblRowId gets row_id, which SaveCheck and Delete use. lblUniqueId gets Branch_Id,
    /// which keys the UPDATE and the Branch_User delete.
    /// </summary>
    public override void DisplayData() {
        if (dtMain.Rows.Count > 0) {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            Branch_Name.Text = dtMain.Rows[0]["Branch_Name"].ToString();
            Contact_Person.Text = dtMain.Rows[0]["Contact_Person"].ToString();
            Branch_Address.Text = dtMain.Rows[0]["Branch_Address"].ToString();
            Branch_PhoneNo.Text = dtMain.Rows[0]["Branch_PhoneNo"].ToString();
            Branch_EmailId.Text = dtMain.Rows[0]["Branch_EmailId"].ToString();
            Branch_Remarks.Text = dtMain.Rows[0]["Branch_Remarks"].ToString();
            lblUniqueId.Text = dtMain.Rows[0]["Branch_Id"].ToString();
            return;
        }
        // The return above means this runs only for an empty table.
        ClearData();
    }

    /// <summary>
    /// Blanks the six inputs and lblUniqueId. It leaves lblRowId, lblMode and lblCurrentPosition as
    /// they were, so an earlier row id can remain in lblRowId.
    /// </summary>
    public override void ClearData() {
        Branch_Name.Text = Contact_Person.Text = Branch_Address.Text = Branch_PhoneNo.Text = string.Empty;
        Branch_EmailId.Text = Branch_Remarks.Text = lblUniqueId.Text = string.Empty;
    }

    /// <summary>
    /// Each case that does not return early ends at ButtonEnableDisable. An access-denied return
    /// skips that call, so the buttons keep the state Page_Load gave them.
    /// </summary>
    public override void MyRefresh(string command) {
        switch (command) {
            case "Add":
                // The right counts as missing only when the text is exactly "False". Any other
                // text, including empty, lets the action go ahead.
                if (lblAddRight.Text == "False") {
                    DisplayError("Access Denied.");
                    base.cancel();
                    return;
                }
                // Add mode makes ButtonEnableDisable enable only Save and Cancel, so the user
                // cannot navigate away before saving or cancelling.
                lblMode.Text = "Add";
                Branch_Name.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False") {
                    DisplayError("Access Denied.");
                    return;
                }
                // rowId must be set from the label before the base delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                // Branch_User rows for this Branch_Id are deleted first, before the base class
                // handles the main record.
                FunctionClassObj.ExecuteCommand("DELETE Branch_User WHERE Branch_Id = " + lblUniqueId.Text);
                base.MyRefresh("Delete");
                // The log uses the text box, which still holds the deleted record's name because
                // DisplayData has not been called again here.
                base.AddUserLog("Branch : " + Branch_Name.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                // Once the base delete empties dtMain, the labels are reset to "0" so that later
                // Convert.ToInt32 calls still parse. In that case both the success message and "No
                // record to delete." are shown.
                if (dtMain.Rows.Count == 0) {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
                break;
            case "Save":
                // Chooses the add right in Add mode and the edit right in any other mode. For
                // example, a blank mode checks lblEditRight.
                if ((lblMode.Text == "Add" ? lblAddRight.Text : lblEditRight.Text) == "False") {
                    DisplayError("Access Denied.");
                    return;
                }
                // A blank mode means no record is loaded and no add is in progress, so Save does
                // nothing.
                if (lblMode.Text == "") {
                    return;
                }
                if (!SaveCheck()) {
                    return;
                }
                if (lblMode.Text == "Add") {
                    // SCOPE_IDENTITY() returns the new identity, which becomes lblUniqueId. Name
                    // and contact double their quotes: O'Neil becomes O''Neil in SQL and is stored
                    // as O'Neil. The other four fields drop their quotes: O'Neil is stored as
                    // ONeil.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName
                        + "(Branch_Name,Contact_Person,Branch_Address,Branch_PhoneNo,Branch_EmailId,Branch_Remarks) VALUES('"
                        + Branch_Name.Text.Trim().Replace("'", "''") + "','"
                        + Contact_Person.Text.Trim().Replace("'", "''") + "','"
                        + Branch_Address.Text.Trim().Replace("'", "") + "','"
                        + Branch_PhoneNo.Text.Trim().Replace("'", "") + "','"
                        + Branch_EmailId.Text.Trim().Replace("'", "") + "','"
                        + Branch_Remarks.Text.Trim().Replace("'", "") + "');SELECT SCOPE_IDENTITY()");
                    base.AddUserLog("Branch : " + Branch_Name.Text + " Added.");
                } else {
                    // Updates the row whose Branch_Id is in lblUniqueId, with the same quote
                    // handling as the insert.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName
                        + " SET Branch_Name = '" + Branch_Name.Text.Trim().Replace("'", "''")
                        + "',Contact_Person = '" + Contact_Person.Text.Trim().Replace("'", "''")
                        + "',Branch_Address = '" + Branch_Address.Text.Trim().Replace("'", "")
                        + "', Branch_PhoneNo = '" + Branch_PhoneNo.Text.Trim().Replace("'", "")
                        + "', Branch_EmailId = '" + Branch_EmailId.Text.Trim().Replace("'", "")
                        + "',Branch_Remarks = '" + Branch_Remarks.Text.Trim().Replace("'", "")
                        + "' WHERE Branch_Id = " + lblUniqueId.Text.Trim());
                    base.AddUserLog("Branch : " + Branch_Name.Text + " Edited.");
                }
                DisplayMessage("Record saved sucessfully!!");
                // Finds where the saved name falls in Branch_Name order. If the names are A and C
                // and B is added, row_no is 2. This relies on the duplicate-name check in
                // SaveCheck so that only one row matches.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy
                    + ") AS row_no FROM " + TableName + ") AS " + TableName
                    + " WHERE " + TableOrderBy + " = '" + Branch_Name.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After any successful save the record is shown in Edit mode, reloaded at its new
                // position.
                lblMode.Text = "Edit";
                base.GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel does not reload the fields here. It only picks the mode: Edit if a record
                // is loaded, blank otherwise.
                if (dtMain.Rows.Count > 0) {
                    lblMode.Text = "Edit";
                } else {
                    lblMode.Text = "";
                }
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // This case only writes the shared currentPosition back to the label, so that the
                // next request's Page_Load restores the same position.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false after showing an error. The timestamp check runs only in Edit mode. The
    /// duplicate-name check gets the mode and rowId so that it can tell an edit from an add.
    /// </summary>
    private bool SaveCheck() {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId)) {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Branch_Name = '" + Branch_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId)) {
            DisplayError("Record already Exists.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each handler sends a command name that matches a case in MyRefresh.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        base.MyButtonClick("Last");
    }

    /// <summary>
    /// Sets three states. Add enables only Save and Cancel. Edit enables all eight buttons. Any
    /// other mode, including blank, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode) {
        switch (Mode) {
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
        imgBtnAdd.Enabled = true;
        imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
        imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
    }

    protected void BtnSearch_Click(object sender, EventArgs e) {
        searchRecords();
    }

    /// <summary>
    /// The second condition's value is required only when a second search column is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e) {
        if (ddSearch1.SelectedValue != "--Select--") {
            RequiredFieldValidator2.Enabled = true;
            return;
        }
        RequiredFieldValidator2.Enabled = false;
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e) {
        // Index 1 is the results tab. Clearing the first search text leaves the query without a
        // WHERE clause, so switching to this tab lists every row.
        if (TabContainer1.ActiveTabIndex == 1) {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Dropdown values carry a one-character prefix before the column name. Substring(1) removes
    /// it, and a prefix of "n" marks the column as numeric. For example, "nBranch_Id" gives column
    /// Branch_Id and requires a numeric search value.
    /// </summary>
    public void searchRecords() {
        try {
            string columns = string.Empty;
            int columnCount = 0;
            // Every listed column except the placeholder goes into the SELECT list, separated by
            // commas.
            for (int i = 0; i < ddSearch.Items.Count; i++) {
                if (ddSearch.Items[i].Value != "--Select--") {
                    if (columns == string.Empty) {
                        columns = ddSearch.Items[i].Value.Substring(1);
                    } else {
                        columns = columns + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    columnCount++;
                }
            }
            // SrNo is numbered over the whole table in Branch_Name order, inside the subquery. The
            // filter is added outside it, so each match keeps its full-table position, which
            // navigation can use.
            string query = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + columns + " FROM " + TableName + ") " + TableName;
            // The first condition is added only when both the text and the column are set. The
            // second condition is nested inside, so it can never be applied alone.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--") {
                query = query + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // If the value is not numeric, the current record is reloaded and the method
                // returns before the tab is switched.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim())) {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    base.GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With" gives LIKE 'x%', "End With" gives LIKE '%x', and "Like" gives LIKE
                // '%x%'. Any other choice is placed into the SQL as the operator, so "=" gives
                // "col= 'x'". Quotes are removed from the value.
                if (Search_Opr1.SelectedValue == "Start With") {
                    query = query + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                } else if (Search_Opr1.SelectedValue == "End With") {
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                } else if (Search_Opr1.SelectedValue == "Like") {
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                } else {
                    query = query + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                if (ddSearch1.SelectedValue.ToString() != "--Select--") {
                    // The radio list's selected value is placed as-is between the two conditions.
                    query = query + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim())) {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        base.GetData();
                        DisplayData();
                        txtSearch1.Focus();
                        return;
                    }
                    if (Search_Opr2.SelectedValue == "Start With") {
                        query = query + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    } else if (Search_Opr2.SelectedValue == "End With") {
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    } else if (Search_Opr2.SelectedValue == "Like") {
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    } else {
                        query = query + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(query);
            // When nothing matches, the grid is not rebound and the position is unchanged.
            // Otherwise the first match's SrNo becomes the current position.
            if (dtTemp.Rows.Count == 0) {
                Master.DisplayError("No Record Found.");
            } else {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Reloads the record at the resulting position and shows the results tab, whether or
            // not anything matched.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        } catch (Exception ex) {
            // Any failure while building or running the query is shown as the exception message.
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
        if (e.CommandName == "Edit") {
            // Cell 1 is read as the SrNo position of the clicked row.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        // Column 0 is hidden before output, and none of these handlers shows it again.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWriter = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWriter = new System.Web.UI.HtmlTextWriter(stringWriter);
        dgvSearchGrid.RenderControl(htmlWriter);
        // The rendered grid HTML is stored in Session["PrintMe"], and then the client function
        // PrintOpen() is registered to run.
        Session["PrintMe"] = stringWriter.ToString();
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        dgvSearchGrid.Columns[0].Visible = false;
        // The base ExportData gets the grid, a file name and a format name.
        base.ExportData(dgvSearchGrid, "BranchMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "BranchMaster.doc", "Word");
    }

    /// <summary>
    /// Sends errors to the master page. Unlike DisplayMessage, this method is not an override.
    /// </summary>
    public void DisplayError(string error) {
        Master.DisplayError(error);
    }

    public override void DisplayMessage(string message) {
        Master.DisplayMessage(message);
    }
}
