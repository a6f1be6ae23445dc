/*
 * Maintains form definitions: a name in Form_Master, a grid of field rows in Form_Details, and a
 * physical SQL table named "SAN_" plus the form name, kept in step with those rows. Between
 * postbacks the field rows live as a DataTable in ViewState["Form_Details"]. Each grid handler
 * first copies typed edits back into that table with UpdateDtWithGridView, then changes it,
 * rebinds the grid and stores it again. Save runs SaveCheck, writes the master row, replaces every
 * detail row, then renames, creates or alters the SAN_ table. It does this by comparing current
 * rows with the Old_ snapshot columns and with ViewState["Old_Form_Details"]. Mode, position and
 * user rights are carried in hidden labels, and ButtonEnableDisable maps the mode onto the
 * toolbar.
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
using System.Data.SqlClient;


/// <summary>
/// Record loading (dtMain, dtTemp, currentPosition, rowId) and helpers such as FunctionClassObj
/// come from MyDataPage. The session interface lets handlers read Session["UserId"] and write
/// Session["PrintMe"].
/// </summary>
public class Form_Master : MyDataPage, System.Web.SessionState.IRequiresSessionState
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
    protected UpdatePanel UpdatePanel1;
    /// <summary>
    /// Holds the Form_Id of the displayed form; every Form_Details query, delete and insert is
    /// keyed on its text.
    /// </summary>
    protected Label lblForm_ID;
    protected TextBox txtForm_Name;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected RegularExpressionValidator RegularExpressionValidatorForm_Name;
    protected AjaxControlToolkit.ValidatorCalloutExtender RegularExpressionValidatorForm_Name_ValidatorCalloutExtender;
    protected GridView gvDetails;
    protected LinkButton LinkButtonAddMasterTable;
    protected HiddenField HF_Drop_Table;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel2;
    /// <summary>
    /// Persisted copy of currentPosition; Page_Load reads it back on every request, so each handler
    /// that moves the position must write it here.
    /// </summary>
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    /// <summary>
    /// Mode string: "Add", "Edit" or "" when no record is loaded; MyRefresh and ButtonEnableDisable
    /// branch on it.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// The three rights labels are filled by IsAuthenticatedUser on first load and compared with
    /// "False" before Add, Save and Delete.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdateProgress UpdateProgress1;
    /// <summary>
    /// Set by SaveCheck only when its row loop reaches the last detail row without breaking. A new
    /// page object starts each request with false, so a form with zero field rows is never reported
    /// valid.
    /// </summary>
    private bool MSvalidationCheck;

    /// <summary>
    /// Typed view of the request's profile object.
    /// </summary>
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    /// <summary>
    /// Casts the running application instance to the site's global class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    /// <summary>
    /// Casts the master page so DisplayError, DisplayMessage and registerpostback can be called on
    /// it.
    /// </summary>
    new public Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)(base.Master)); }
    }
    /// <summary>
    /// Runs on every request; TableName and TableOrderBy are set first because the base-class
    /// loading and search code read them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Form_Master";
        TableOrderBy = "Form_Name";

        // Restores the current record position from the label before any handler runs; a
        // non-numeric label text would throw here.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The page name is passed both with and without its extension. IsAuthenticatedUser
            // also gets the session user id and fills the three rights labels by reference.
            string programName = Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath);
            string ProgramName = Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath);
            IsAuthenticatedUser(programName, ProgramName, Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // First load only: GetData fills dtMain and DisplayData shows it; with no records the
            // mode is blank, so only Add is enabled.
            GetData();
            DisplayData();
            if (dtMain.Rows.Count <= 0) lblMode.Text = "";
        }
        // The first Company_Setup name is appended to the page title on every request, postbacks
        // included.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // Both export buttons are registered with the master page on every request, not only the
        // first, so the registration exists whenever the page renders.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Brings the toolbar in line with whatever mode the label holds after loading.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// The dropdown's NamingContainer is its grid row, so the length boxes found here belong to the
    /// same field row.
    /// </summary>
    protected void Field_Type_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList list = (DropDownList)sender;
        GridViewRow row = (GridViewRow)list.NamingContainer;
        // Decimal enables both length boxes. Varchar enables Field_Length but sets Decimal_Length
        // to "0" and locks it. For example, switching a row from Decimal to Varchar leaves it with
        // a length such as 10 and a decimal length of 0.
        if (list.SelectedValue == "Decimal" || list.SelectedValue == "Varchar")
        {
            TextBox Field_Length = (TextBox)row.FindControl("Field_Length");
            Field_Length.Enabled = true;
            TextBox Decimal_Length = (TextBox)row.FindControl("Decimal_Length");
            if (list.SelectedValue == "Decimal") Decimal_Length.Enabled = true;
            else
            {
                Decimal_Length.Text = "0";
                Decimal_Length.Enabled = false;
            }
        }
        else if (list.SelectedValue == "Date Time")
        {
            TextBox Field_Length = (TextBox)row.FindControl("Field_Length");
            Field_Length.Text = "0";
            Field_Length.Enabled = false;
            TextBox Decimal_Length = (TextBox)row.FindControl("Decimal_Length");
            Decimal_Length.Text = "0";
            Decimal_Length.Enabled = false;
        }
    }

    /// <summary>
    /// Shows dtMain's first row and loads that form's field rows into the grid; with no row it
    /// falls back to ClearData.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblForm_ID.Text = dtMain.Rows[0]["Form_Id"].ToString();
            txtForm_Name.Text = dtMain.Rows[0]["Form_Name"].ToString();
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

            // Each field column is selected a second time under an Old_ alias, so every row
            // carries the name, type and lengths last stored. UpdateTableFromDataTable compares
            // these to tell a rename or type change from a new field.
            dtTemp = FunctionClassObj.GetData("SELECT Form_Details.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Form_Details WHERE Form_Id=" + lblForm_ID.Text);
            // Column defaults fill rows created later with NewRow, such as a Varchar text box with
            // length 0 and one line. An empty Old_Field_Name marks such a row as not yet present
            // in the SAN_ table.
            dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
            dtTemp.Columns["Call_Status"].DefaultValue = "0";
            dtTemp.Columns["Group_Name"].DefaultValue = "0";
            dtTemp.Columns["Group_Value"].DefaultValue = string.Empty;
            dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
            dtTemp.Columns["Field_Length"].DefaultValue = "0";
            dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
            dtTemp.Columns["Control_Width"].DefaultValue = "0";
            dtTemp.Columns["Control_Lines"].DefaultValue = "1";
            dtTemp.Columns["Unique_Field"].DefaultValue = "False";
            dtTemp.Columns["Allow_Filter"].DefaultValue = "False";
            dtTemp.Columns["Allow_Null"].DefaultValue = "True";
            dtTemp.Columns["Agent_Editable"].DefaultValue = "True";
            dtTemp.Columns["Agent_Visible"].DefaultValue = "True";
            dtTemp.Columns["User_Editable"].DefaultValue = "True";
            dtTemp.Columns["Show_In_CallTrail"].DefaultValue = "False";
            dtTemp.Columns["Send_By_Email"].DefaultValue = "False";
            dtTemp.Columns["Old_Field_Name"].DefaultValue = string.Empty;
            dtTemp.Columns["Old_Field_Type"].DefaultValue = string.Empty;
            dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
            dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
            dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
            dtTemp.Columns["Add_In_Wave_File"].DefaultValue = "False";
            dtTemp.Columns["Calling_Order_By"].DefaultValue = "False";
            dtTemp.Columns["Show_In_TMS"].DefaultValue = "False";
            // Form_Details is the working copy the grid edits. Old_Form_Details is the stored
            // state that UpdateTableFromDataTable uses to find fields removed since loading.
            ViewState["Form_Details"] = dtTemp;
            ViewState["Old_Form_Details"] = dtTemp;
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
        }
        else
            ClearData();
    }
    /// <summary>
    /// Empties the form name and binds an empty field grid that has the same columns and defaults
    /// as DisplayData.
    /// </summary>
    public override void ClearData()
    {
        txtForm_Name.Text = string.Empty;

        // Filtering on Form_Id=0 returns the column layout and, as long as no form has id 0, no
        // rows.
        dtTemp = FunctionClassObj.GetData("SELECT Form_Details.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Form_Details WHERE Form_Id=0");
        dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
        dtTemp.Columns["Call_Status"].DefaultValue = "0";
        dtTemp.Columns["Group_Name"].DefaultValue = "0";
        dtTemp.Columns["Group_Value"].DefaultValue = string.Empty;
        dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
        dtTemp.Columns["Field_Length"].DefaultValue = "0";
        dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
        dtTemp.Columns["Control_Width"].DefaultValue = "0";
        dtTemp.Columns["Control_Lines"].DefaultValue = "1";
        dtTemp.Columns["Unique_Field"].DefaultValue = "False";
        dtTemp.Columns["Allow_Filter"].DefaultValue = "False";
        dtTemp.Columns["Allow_Null"].DefaultValue = "True";
        dtTemp.Columns["Agent_Editable"].DefaultValue = "True";
        dtTemp.Columns["Agent_Visible"].DefaultValue = "True";
        dtTemp.Columns["User_Editable"].DefaultValue = "True";
        dtTemp.Columns["Show_In_CallTrail"].DefaultValue = "False";
        dtTemp.Columns["Send_By_Email"].DefaultValue = "False";
        dtTemp.Columns["Old_Field_Name"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Type"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
        dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
        dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
        dtTemp.Columns["Add_In_Wave_File"].DefaultValue = "False";
        dtTemp.Columns["Calling_Order_By"].DefaultValue = "False";
        dtTemp.Columns["Show_In_TMS"].DefaultValue = "False";
        // Old_Form_Details is left as it is; the Add branch of Save replaces it with an empty copy
        // of the working table.
        ViewState["Form_Details"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();

    }
    /// <summary>
    /// Handles the toolbar command names; each case updates the mode and position labels, and the
    /// toolbar is refreshed at the end.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // A refused Add calls cancel() and returns before the toolbar refresh.
                if (lblAddRight.Text.Equals("False"))
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                // Add only switches the mode and focuses the name box; Save then treats the entry
                // as a new form.
                lblMode.Text = "Add";
                txtForm_Name.Focus();
                break;
            case "Delete":
                {
                    // Delete removes this form's Form_Details rows by Form_Id, then hands the
                    // Delete command to the base class.
                    if (lblDelRight.Text.Equals("False"))
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // rowId is loaded from the label before the base call so it refers to the
                    // record on screen.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Form_Details WHERE Form_Id = " + lblForm_ID.Text);
                    AddUserLog("Form Details " + txtForm_Name.Text + " Deleted");
                    base.MyRefresh("Delete"); Master.DisplayMessage("Record saved sucessfully!!");
                    AddUserLog("Form Master " + txtForm_Name.Text + " deleted");
                    // When the last form is gone, the labels return to blank mode at position 0,
                    // leaving only Add enabled.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = ""; lblRowId.Text = "0"; lblCurrentPosition.Text = "0"; Master.DisplayError("No More Record to Delete.");
                    }
                }
                break;
            case "Save":
                try
                {

                    // Save checks the edit right for new and existing forms alike.
                    if (lblEditRight.Text.Equals("False"))
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }

                    // A blank mode means no record is loaded, so there is nothing to save.
                    if (lblMode.Text == "") return;
                    // SaveCheck also copies the grid into ViewState["Form_Details"] and normalises
                    // field names, so the rows written below are the validated ones.
                    if (!SaveCheck()) return;
                    string sOldTableType = string.Empty;
                    if (lblMode.Text == "Add")
                    {
                        // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the scalar
                        // result is the new Form_Id; apostrophes in the name are doubled.
                        lblForm_ID.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Form_Name) VALUES ('" + txtForm_Name.Text.Trim().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                        AddUserLog("Form Master " + txtForm_Name.Text + " Added");
                        // A new form has no stored fields, so the snapshot becomes an empty clone;
                        // UpdateTableFromDataTable then finds nothing to drop.
                        ViewState["Old_Form_Details"] = ((DataTable)ViewState["Form_Details"]).Clone();
                    }
                    else
                    {
                        // The old table name is read before the UPDATE overwrites Form_Name.
                        // Example: "Lead Form" becomes "SAN_Lead_Form".
                        sOldTableType = "SAN_" + FunctionClassObj.ExecuteScalarString("SELECT Form_Name FROM " + TableName + " WHERE Form_Id = " + FunctionClassObj.StringToInt(lblForm_ID.Text)).Replace("'", "''").Replace(" ", "_").Trim();
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Form_Name = '" + txtForm_Name.Text.Trim().Replace("'", "''") + "' WHERE Form_Id = " + lblForm_ID.Text);
                        AddUserLog("Form Master " + txtForm_Name.Text + " Saved");
                    }



                    // The detail rows are fully replaced: all rows for this Form_Id are deleted,
                    // then each working row is inserted. Call_Status is always written as '0', and
                    // numeric columns go through StringToInt.
                    dtTemp = (DataTable)ViewState["Form_Details"];
                    //////Delete all Old Record from Form_Details Table
                    FunctionClassObj.ExecuteCommand("DELETE Form_Details WHERE Form_Id = " + lblForm_ID.Text);
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        //////Save all New Record from Form_Details Table
                        FunctionClassObj.ExecuteCommand("INSERT INTO Form_Details(Form_Id,Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Send_By_Email,Order_No,Unique_Field,Allow_Filter,Remarks,By_Other_DB,Add_In_Wave_File,Java_Script,Agent_Visible,Calling_Order_By,Show_In_TMS,Group_Value) Values(" + lblForm_ID.Text.ToString() + ",'" + SqlText(dtTemp.Rows[i]["Field_Description"]) + "','" + SqlText(dtTemp.Rows[i]["Field_Name"]) + "','" + SqlText(dtTemp.Rows[i]["Group_Name"]) + "','0','" + SqlText(dtTemp.Rows[i]["Field_Type"]) + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Decimal_Length"].ToString()) + ",'" + SqlText(dtTemp.Rows[i]["Control_Type"]) + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Control_Width"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Control_Lines"].ToString()) + ",'" + SqlText(dtTemp.Rows[i]["Combo_Value"]) + "','" + SqlText(dtTemp.Rows[i]["Default_Value"]) + "','" + SqlText(dtTemp.Rows[i]["Allow_Null"]) + "','" + SqlText(dtTemp.Rows[i]["Agent_Editable"]) + "','" + SqlText(dtTemp.Rows[i]["User_Editable"]) + "','" + SqlText(dtTemp.Rows[i]["Show_In_CallTrail"]) + "','" + SqlText(dtTemp.Rows[i]["Send_By_Email"]) + "','" + SqlText(dtTemp.Rows[i]["Order_No"]) + "','" + SqlText(dtTemp.Rows[i]["Unique_Field"]) + "','" + SqlText(dtTemp.Rows[i]["Allow_Filter"]) + "','" + SqlText(dtTemp.Rows[i]["Remarks"]) + "','" + SqlText(dtTemp.Rows[i]["By_Other_DB"]) + "','" + SqlText(dtTemp.Rows[i]["Add_In_Wave_File"]) + "','" + SqlText(dtTemp.Rows[i]["Java_Script"]) + "','" + SqlText(dtTemp.Rows[i]["Agent_Visible"]) + "','" + SqlText(dtTemp.Rows[i]["Calling_Order_By"]) + "','" + SqlText(dtTemp.Rows[i]["Show_In_TMS"]) + "','" + SqlText(dtTemp.Rows[i]["Group_Value"]) + "')");
                    }

                    //////create Or Update sql table
                    string sTableType = "SAN_" + txtForm_Name.Text.Replace("'", "''").Replace(" ", "_").Trim();
                    // Only an edit whose name produces a different table name renames it; in Add
                    // mode sOldTableType stays empty. After a rename the table exists under the
                    // new name, so the next check takes the alter path.
                    if (sOldTableType != string.Empty && sOldTableType != sTableType)
                    {
                        FunctionClassObj.RenameTable(sOldTableType, sTableType);
                    }
                    // An existing table is altered by comparing the rows with the snapshot;
                    // otherwise a CREATE TABLE is built from all rows.
                    if (FunctionClassObj.IsTableExist(sTableType))
                    {
                        UpdateTableFromDataTable(dtTemp, sTableType);
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtTemp, sTableType));
                    }

                    Master.DisplayMessage("Record saved sucessfully!!");
                    // After saving, the mode becomes Edit and the record is reloaded, so the Old_
                    // columns and the snapshot now match what was just written.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                }
                finally
                {

                }
                break;
            // Cancel only resets the mode; the loaded data is not reloaded here.
            case "Cancel":
                if (dtMain.Rows.Count > 0) lblMode.Text = "Edit";
                else lblMode.Text = "";
                break;
            // The navigation commands only persist currentPosition into the label so Page_Load can
            // restore it on the next request.
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        // Reached by every case that does not return early.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: blank name, then (Edit only) a timestamp
    /// showing another user changed the record, then a duplicate Form_Name. Only after these are
    /// the field rows examined.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        bool valid = false;
        if (txtForm_Name.Text.Trim() == "") Master.DisplayError("Name Can Not Be Blank.");
        else if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId)) { Master.DisplayError("Record already Edited/Deleted by some other user."); }
        else if (FunctionClassObj.CheckExisting(TableName, "Form_Name = '" + txtForm_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId)) Master.DisplayError("Name already Exists");
        else
        {
            // Grid edits are pulled into the ViewState table before validating, so the checks see
            // what the user typed.
            dtTemp = (DataTable)ViewState["Form_Details"];
            UpdateDtWithGridView(gvDetails, dtTemp);
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // Names are trimmed and spaces become underscores, e.g. " Mobile No " becomes
                // "Mobile_No"; apostrophes are removed from descriptions.
                dtTemp.Rows[i]["Field_Name"] = dtTemp.Rows[i]["Field_Name"].ToString().Trim().Replace(" ", "_");
                dtTemp.Rows[i]["Field_Description"] = dtTemp.Rows[i]["Field_Description"].ToString().Trim().Replace("'", "");
                int RowNo = i + 1;
                // Rows are checked top-down and the loop breaks at the first bad row. RowNo is
                // 1-based to match what the user sees.
                if (dtTemp.Rows[i]["Field_Name"].ToString() == "")
                {
                    Master.DisplayError("Row no. " + RowNo + "  Field Name can not be left blank.");
                    break;
                }
                else if (dtTemp.Rows[i]["Field_Description"].ToString() == "")
                {
                    Master.DisplayError("Row no. " + RowNo + "  Field Description can not be left blank.");
                    break;
                }
                else if (dtTemp.Rows[i]["Field_Type"].ToString() == "--Select--")
                {
                    Master.DisplayError("Row no. " + RowNo + " Please select a valid Field Type.");
                    break;
                }
                else if ((FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) == 0 && dtTemp.Rows[i]["Field_Type"].ToString() == "Varchar") || (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) == 0 && dtTemp.Rows[i]["Field_Type"].ToString() == "Decimal"))
                {
                    Master.DisplayError("Row no. " + RowNo + "  Field Length is not valid.");
                    break;
                }
                else if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) == 0 && dtTemp.Rows[i]["Field_Type"].ToString() == "Decimal")
                {
                    Master.DisplayError("Row no. " + RowNo + " Decimal Field Length is not valid.");
                    break;
                }

                // Each row is compared only with the rows above it, so every pair is tested once.
                // The comparison is case-sensitive, so "Phone" and "phone" pass here.
                for (int j = 0; j < i; j++)
                {
                    if (dtTemp.Rows[j]["Field_Name"].ToString() == dtTemp.Rows[i]["Field_Name"].ToString())
                    {
                        Master.DisplayError("Row " + RowNo + " Field Name " + dtTemp.Rows[j]["Field_Name"].ToString() + " already entered in Row " + (j + 1));
                        return false;
                    }
                    else if (dtTemp.Rows[j]["Field_Description"].ToString() == dtTemp.Rows[i]["Field_Description"].ToString())
                    {
                        Master.DisplayError("Row " + RowNo + " Field Description " + dtTemp.Rows[j]["Field_Description"].ToString() + " already entered in Row " + (j + 1));
                        return false;
                    }
                }

                // Reaching the last index means no earlier row broke out of the loop.
                if (i == dtTemp.Rows.Count - 1) MSvalidationCheck = true;
            }
            // The normalised rows are rebound and stored even when validation fails, so the user
            // sees the trimmed and underscored names.
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
            ViewState["Form_Details"] = dtTemp;

            if (MSvalidationCheck) valid = true;

        }
        return valid;
    }

    /// <summary>
    /// Turns a cell value into text for a quoted SQL literal: null becomes empty and each
    /// apostrophe is doubled, e.g. O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// Wraps a name in square brackets and doubles any closing bracket, e.g. a]b becomes [a]]b].
    /// </summary>
    private static string SqlName(string name)
    {
        return "[" + name.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Builds a CREATE TABLE statement from the field rows; rows of type I-Frame get no column.
    /// </summary>
    protected string CreateTableFromDataTable(DataTable paraDtTemp, string tableType)
    {
        DataRow[] dRows = paraDtTemp.Select("Field_Type <> 'I-Frame'");

        // Every table starts with an Auto_SrNo identity primary key ahead of the field columns.
        string sColumns = "CREATE TABLE " + SqlName(tableType) + " (Auto_SrNo Int IDENTITY(1,1) NOT NULL PRIMARY KEY";
        foreach (DataRow dr in dRows)
        {
            sColumns += ",";
            string sColumnName = SqlName(dr["Field_Name"].ToString());
            int iFieldLength = FunctionClassObj.StringToInt(dr["Field_Length"].ToString());
            int iDecimalLength = FunctionClassObj.StringToInt(dr["Decimal_Length"].ToString());
            // Field types map to SQL types, and any unmatched type, Date Time included, becomes
            // datetime. Example: table SAN_Lead_Form with a Varchar row Mobile_No of length 50
            // gives "CREATE TABLE [SAN_Lead_Form] (Auto_SrNo Int IDENTITY(1,1) NOT NULL PRIMARY
            // KEY,[Mobile_No] varchar(50))".
            if (dr["Field_Type"].ToString() == "Phone No") { sColumns += sColumnName + " varchar(16)"; }
            else if (dr["Field_Type"].ToString() == "EMail") { sColumns += sColumnName + " varchar(200)"; }
            else if (dr["Field_Type"].ToString() == "Varchar") { sColumns += sColumnName + " varchar(" + iFieldLength + ")"; }
            else if (dr["Field_Type"].ToString() == "nVarchar") { sColumns += sColumnName + " nvarchar(" + iFieldLength + ")"; }
            else if (dr["Field_Type"].ToString() == "Decimal") { sColumns += sColumnName + " decimal(" + iFieldLength + "," + iDecimalLength + ")"; }
            else if (dr["Field_Type"].ToString() == "Bool") { sColumns += sColumnName + " bit"; }
            else if (dr["Field_Type"].ToString() == "Auto Increment") { sColumns += sColumnName + " Int IDENTITY(1,1)"; }
            else if (dr["Field_Type"].ToString() == "Text") { sColumns += sColumnName + " Text"; }
            else { sColumns += sColumnName + " datetime"; }
        }
        sColumns += ")";
        return sColumns;
    }

    /// <summary>
    /// Brings an existing SAN_ table in line with the field rows. First it drops columns whose
    /// fields are gone, then it adds, renames or alters columns row by row. All name and type
    /// comparisons are lowercased.
    /// </summary>
    protected void UpdateTableFromDataTable(DataTable paraDtTemp, string tableType)
    {
        // This overwrites the shared dtTemp field with the snapshot; Save reloads dtTemp
        // afterwards through DisplayData.
        dtTemp = (DataTable)ViewState["Old_Form_Details"];
        DataRow[] dRowsOld = dtTemp.Select("Field_Type <> 'I-Frame'");
        DataRow[] dRows = paraDtTemp.Select("Field_Type <> 'I-Frame'");
        bool IsExist;

        //For drop removed columns from SQL Table
        foreach (DataRow drOld in dRowsOld)
        {
            // A stored field survives if some current row's Old_Field_Name matches it. A renamed
            // row still carries its old name, so its column is renamed later instead of dropped
            // here.
            IsExist = false;
            foreach (DataRow dr in dRows)
            {
                if (dr["Old_Field_Name"].ToString().ToLower() == drOld["Field_Name"].ToString().ToLower()) { IsExist = true; break; }
            }
            if (!IsExist)
                FunctionClassObj.DropColumn(tableType, drOld["Field_Name"].ToString().ToLower());
        }

        //For Add and Update New Columns in SQL Table
        foreach (DataRow dr in dRows)
        {
            string sColName = dr["Field_Name"].ToString().ToLower();
            string sBackupColName = dr["Old_Field_Name"].ToString().ToLower();
            string sColType = dr["Field_Type"].ToString().ToLower();
            string sBackupColType = dr["Old_Field_Type"].ToString().ToLower();
            string sColLength = dr["Field_Length"].ToString().ToLower();
            string sBackupColLength = dr["Old_Field_Length"].ToString().ToLower();
            string sColDecimalLength = dr["Decimal_Length"].ToString().ToLower();
            string sBackupColDecimalLength = dr["Old_Decimal_Length"].ToString().ToLower();

            // Uses the same type mapping as CreateTableFromDataTable. Decimal and bit columns get
            // "0" as the value passed to AddColumn, and every other type gets NULL.
            string sDropColType = sColType;
            string sTempDefaultValue = "NULL";
            if (sDropColType == "phone no") { sDropColType = " varchar(16)"; }
            else if (sDropColType == "email") { sDropColType = " varchar(200)"; }
            else if (sDropColType == "varchar") { sDropColType = " varchar(" + FunctionClassObj.StringToInt(sColLength) + ")"; }
            else if (sDropColType == "nvarchar") { sDropColType = " nvarchar(" + FunctionClassObj.StringToInt(sColLength) + ")"; }
            else if (sDropColType == "decimal") { sDropColType = " decimal(" + FunctionClassObj.StringToInt(sColLength) + "," + FunctionClassObj.StringToInt(sColDecimalLength) + ")"; sTempDefaultValue = "0"; }
            else if (sDropColType == "bool") { sDropColType = " bit"; sTempDefaultValue = "0"; }
            else if (sDropColType == "auto increment") { sDropColType = " Int IDENTITY(1,1)"; }
            else if (sDropColType == "text") { sDropColType = " text"; }
            else { sDropColType = " datetime"; }

            // A new row, or one whose old column is missing, is altered if a column with its
            // current name already exists, and added otherwise.
            if (string.IsNullOrEmpty(sBackupColName) || !FunctionClassObj.IsColumnExist(tableType, sBackupColName))
            {
                if (FunctionClassObj.IsColumnExist(tableType, sColName))
                    FunctionClassObj.AlterColumn(tableType, dr["Field_Name"].ToString(), sDropColType);
                else
                    FunctionClassObj.AddColumn(tableType, dr["Field_Name"].ToString(), sDropColType, sTempDefaultValue);
            }
            else
            {
                // A changed name renames the old column, or adds a fresh one if the old column is
                // gone. The lowercase comparison means a case-only change such as Phone to phone
                // is not renamed.
                if (sColName != sBackupColName)
                {
                    if (FunctionClassObj.IsColumnExist(tableType, sBackupColName))
                    {
                        FunctionClassObj.RenameColumn(tableType, sBackupColName, dr["Field_Name"].ToString());
                    }
                    else
                    {
                        FunctionClassObj.AddColumn(tableType, dr["Field_Name"].ToString(), sDropColType, sTempDefaultValue);
                    }
                }

                // Lengths are compared as text. Example: Mobile varchar 20 with Old_Field_Name
                // Phone and Old length 10 is first renamed from phone, then altered to
                // varchar(20).
                if (sColType != sBackupColType || sColLength != sBackupColLength || sColDecimalLength != sBackupColDecimalLength)
                {
                    if (FunctionClassObj.IsColumnExist(tableType, sColName))
                    {
                        FunctionClassObj.AlterColumn(tableType, dr["Field_Name"].ToString(), sDropColType);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Each toolbar handler only passes its command name to MyButtonClick; MyRefresh handles the
    /// same names.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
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
    /// Runs the search built from the two condition rows on the search tab.
    /// </summary>
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    /// <summary>
    /// The second condition's validator is only active once a second search field is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }
    /// <summary>
    /// Opening tab index 2 clears the first search text and so lists every record.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 2)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Each ddSearch item value is a one-character type marker followed by a column name, where "n"
    /// marks a numeric column. Substring(1) gives the column, and all listed columns form the
    /// select list behind a row_number SrNo ordered by TableOrderBy.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string FieldName = string.Empty;
            int visibleField = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (FieldName == string.Empty)
                        FieldName = ddSearch.Items[i].Value.Substring(1);
                    else
                        FieldName += ", " + ddSearch.Items[i].Value.Substring(1);
                    visibleField += 1;
                }
            }
            string sSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, " + FieldName + " FROM " + TableName + " ) AS " + TableName + "";
            // The filter applies only when both a field and a value are given; the second
            // condition is only added inside the first.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                sSql += " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A non-decimal value for a numeric column reloads the current record and stops
                // the search.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric"); currentPosition = Convert.ToInt32(lblCurrentPosition.Text); GetData(); DisplayData();
                    txtSearch.Focus(); return;
                }

                // Apostrophes are stripped from the value. Other operators are inserted as given;
                // for example, a field value of nForm_Id, an operator of "=" and a value of 5 give
                // " WHERE Form_Id= '5' ".
                if (Search_Opr1.SelectedValue == "Start With") { sSql += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' "; }
                else if (Search_Opr1.SelectedValue == "End With") { sSql += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' "; }
                else if (Search_Opr1.SelectedValue == "Like") { sSql += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' "; }
                else { sSql += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' "; }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's value is placed between the two conditions.
                    sSql += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric"); currentPosition = Convert.ToInt32(lblCurrentPosition.Text); GetData(); DisplayData();
                        txtSearch.Focus(); return;
                    }

                    if (Search_Opr2.SelectedValue == "Start With") { sSql += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' "; }
                    else if (Search_Opr2.SelectedValue == "End With") { sSql += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' "; }
                    else if (Search_Opr2.SelectedValue == "Like") { sSql += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' "; }
                    else { sSql += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' "; }
                }
            }

            dtTemp = FunctionClassObj.GetData(sSql);
            dgvSearchGrid.DataSource = dtTemp;
            dgvSearchGrid.DataBind();

            // With no hits the position is unchanged. Otherwise the first hit's SrNo becomes the
            // current position, and that record is loaded.
            if (dtTemp.Rows.Count == 0) { Master.DisplayError("No Record Found."); }
            else
            {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 2;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// The clicked row's second cell is read as its SrNo; the record at that position is loaded and
    /// tab 0 is shown.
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
    /// <summary>
    /// Add allows only Save and Cancel, and Edit enables every button. Any other mode, including
    /// "", leaves only Add enabled.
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

    /// <summary>
    /// Column 0 is hidden and the grid is rendered to HTML in Session["PrintMe"]; the client-side
    /// PrintOpen() is then called.
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);

    }
    /// <summary>
    /// Both exports hide column 0 before passing the grid to ExportData with a file name and
    /// format.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
    }
    /// <summary>
    /// Grid edits are saved into the table first so the rebind does not lose unsaved input. The new
    /// row takes the column defaults.
    /// </summary>
    protected void LinkButtonAddMasterTable_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Form_Details"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        DataRow dRow = dtTemp.NewRow();
        dtTemp.Rows.Add(dRow);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        ViewState["Form_Details"] = dtTemp;
    }
    /// <summary>
    /// The row index matches the table index because the grid is always bound to this table in row
    /// order.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Form_Details"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        ViewState["Form_Details"] = dtTemp;
    }
    /// <summary>
    /// The edit command is used to insert a blank row at the clicked index. The grid's EditIndex is
    /// never set, so no row enters edit mode.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Form_Details"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        DataRow dRow = dtTemp.NewRow();
        dtTemp.Rows.InsertAt(dRow, e.NewEditIndex);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        ViewState["Form_Details"] = dtTemp;
    }
    /// <summary>
    /// CommandArgument carries the row's Order_No. The matching row swaps Order_No with its
    /// neighbouring table row, so this relies on the rows being in Order_No order.
    /// </summary>
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton lnkButton = (LinkButton)sender;
        dtTemp = (DataTable)ViewState["Form_Details"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        int ArgsData = FunctionClassObj.StringToInt(lnkButton.CommandArgument.ToString());
        if (lnkButton.Text == "UP")
        {
            // UP stops at Order_No 1 and DOWN at the row count. Example: with rows 1,2,3, UP on 3
            // gives the third row 2 and the second row 3, and the sort then swaps their places.
            if (ArgsData <= 1) return;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == ArgsData)
                {
                    dtTemp.Rows[i]["Order_No"] = ArgsData - 1;
                    dtTemp.Rows[i - 1]["Order_No"] = ArgsData;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (ArgsData >= dtTemp.Rows.Count) return;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == ArgsData)
                {
                    dtTemp.Rows[i]["Order_No"] = ArgsData + 1;
                    dtTemp.Rows[i + 1]["Order_No"] = ArgsData;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        ViewState["Form_Details"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }

    /// <summary>
    /// Combo Box, List Box and Radio Button need item values, so only they enable Combo_Value;
    /// other types clear and lock it.
    /// </summary>
    protected void Control_Type_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList list = (DropDownList)sender;

        GridViewRow row = (GridViewRow)list.NamingContainer;
        if (((DropDownList)sender).SelectedValue == "Combo Box" || ((DropDownList)sender).SelectedValue == "List Box" || ((DropDownList)sender).SelectedValue == "Radio Button")
        {
            TextBox Combo_Value = (TextBox)row.FindControl("Combo_Value");
            Combo_Value.Enabled = true;
        }
        else
        {
            TextBox Combo_Value = (TextBox)row.FindControl("Combo_Value");
            Combo_Value.Text = "";
            Combo_Value.Enabled = false;
        }
        // Only a Text Box can have several lines; other control types are reset to "1" and locked.
        if (((DropDownList)sender).SelectedValue == "Text Box")
        {
            DropDownList Control_Lines = (DropDownList)row.FindControl("Control_Lines");
            Control_Lines.Enabled = true;
        }
        else
        {
            DropDownList Control_Lines = (DropDownList)row.FindControl("Control_Lines");
            Control_Lines.SelectedValue = "1";
            Control_Lines.Enabled = false;
        }
    }
    /// <summary>
    /// Fills each data row's group dropdown from ViewState["GroupName"] and selects the row's
    /// stored Group_Name.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        DataTable dtTemp1 = (DataTable)ViewState["GroupName"];
        ViewState["GroupName"] = dtTemp1;

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddl = (DropDownList)e.Row.FindControl("Group_Name");
            if (ddl != null)
            {
                ddl.DataSource = dtTemp1;
                ddl.DataTextField = "Group_Name";
                ddl.DataValueField = "Group_Name";
                ddl.DataBind();
                // The blank first item has value "0", matching the Group_Name column default, so
                // new rows show no group.
                ddl.Items.Insert(0, " ");
                ddl.Items[0].Value = "0";
                // The value is read from dtTemp at the same index, so dtTemp must be the table
                // being bound when this event fires.
                ddl.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Group_Name"].ToString();
            }
        }

    }
}
