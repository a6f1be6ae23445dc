/*
 * Maintains process sub-master records, each tied to a process and to a grid of field definitions
 * that are stored in Sub_Master_Details and also built into a physical table named SubMaster plus
 * the record's Spid. State that must survive postbacks is kept in labels (mode, row id, position,
 * rights) and in ViewState["dtDetails"], which holds the detail DataTable while the user edits.
 * Button clicks pass command strings to MyButtonClick, and MyRefresh handles Add, Save, Delete,
 * Cancel and navigation. A save runs SaveCheck, writes the header, replaces every detail row and
 * creates the SubMaster table when it is absent. The search tab builds a filtered, numbered query
 * whose SrNo becomes the current position.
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
using System.Data.Sql;
using System.Data.SqlClient;

/// <summary>
/// Page over the Process_Sub_Master table, built on the MyDataPage base, which supplies dtMain,
/// dtTemp, currentPosition, rowId, GetData and FunctionClassObj.
/// </summary>
public class ProcessSubMaster : MyDataPage
{
  

    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnDelete;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnFirst;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnNext;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnLast;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    protected global::AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch;
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr1;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch1;
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtSearch1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.Button BtnSearch;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Label lblSPID;
    protected global::System.Web.UI.WebControls.TextBox txtProcessSubName;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected global::System.Web.UI.WebControls.HiddenField HF_Drop_Table;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected global::AjaxControlToolkit.TabPanel TabPanel1;
    protected global::System.Web.UI.WebControls.GridView gvDetails;
    protected global::System.Web.UI.WebControls.LinkButton LinkButtonAddMasterTable;
    protected global::AjaxControlToolkit.TabPanel TabPanel2;
    protected global::System.Web.UI.WebControls.ImageButton printButton;
    protected global::System.Web.UI.WebControls.ImageButton printExcel;
    protected global::System.Web.UI.WebControls.ImageButton printWord;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::AjaxControlToolkit.TabPanel TabPanel3;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    /// <summary>
    /// Set only when the last detail row passes every check in SaveCheck, which turns it into its
    /// return value; it starts false on each request.
    /// </summary>
    bool MSvalidationCheck = false;


    /// <summary>
    /// Typed access to the master page, so its DisplayError, DisplayMessage and registerpostback
    /// can be called.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Process_Sub_Master";
        TableOrderBy = "Process_Sub_Name";
        // row_id is the row's time_stamp converted to int, and SaveCheck later hands it to
        // CheckTimeStamp to detect edits by other users; row_no numbers rows in the same order the
        // search query uses for SrNo. Rows are limited to the comma-separated process ids held in
        // Session["UserProcessId"].
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " where Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ")";

        // The position is read back from the label on every request because the label is what
        // carries it between postbacks, so it must always hold an integer.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The add, edit and delete rights are written into three labels as text, and MyRefresh
            // compares that text with "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            GetData();
            DisplayData();
            // With no records to show, the mode is cleared so that ButtonEnableDisable leaves only
            // Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // Runs on every request and appends the first Company_Name row to the page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states follow the mode label on every load; MyRefresh sets them again after it
        // changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Handler for the Field_Type drop-down in a detail grid row, found through the
    /// NamingContainer. Varchar enables the length box and forces the decimal length to 0 and
    /// disabled; Decimal enables both boxes; Date Time sets both to 0 and disables them; any other
    /// value leaves the boxes unchanged.
    /// </summary>
    protected void Field_Type_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList obj = (DropDownList)sender;
        GridViewRow currenntRow = (GridViewRow)obj.NamingContainer;

        if (obj.SelectedValue == "Decimal" || obj.SelectedValue == "Varchar")
        {
            TextBox textBoxFeildLength = (TextBox)currenntRow.FindControl("Field_Length");
            textBoxFeildLength.Enabled = true;
            TextBox textBoxDecimalLength = (TextBox)currenntRow.FindControl("Decimal_Length");
            if (obj.SelectedValue == "Decimal")
            {
                textBoxDecimalLength.Enabled = true;
            }
            else
            {
                textBoxDecimalLength.Text = "0";
                textBoxDecimalLength.Enabled = false;
            }
        }
        else if (obj.SelectedValue == "Date Time")
        {
            TextBox textBoxFeildLength = (TextBox)currenntRow.FindControl("Field_Length");
            textBoxFeildLength.Text = "0";
            textBoxFeildLength.Enabled = false;
            TextBox textBoxDecimalLength = (TextBox)currenntRow.FindControl("Decimal_Length");
            textBoxDecimalLength.Text = "0";
            textBoxDecimalLength.Enabled = false;
        }
    }


    /// <summary>
    /// Shows only row 0 of dtMain, then loads that record's detail rows by Psid. The column
    /// defaults mean that rows added later through LinkButtonAddMasterTable or RowEditing start as
    /// Varchar with lengths of 0.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblSPID.Text = dtMain.Rows[0]["Spid"].ToString();
            txtProcessSubName.Text = dtMain.Rows[0]["process_sub_name"].ToString();
            FunctionClassObj.SelectValue(ref ddlProcessName, dtMain.Rows[0]["pid"].ToString());
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            dtTemp = FunctionClassObj.GetData("SELECT * FROM Sub_Master_Details WHERE Psid =" + lblSPID.Text);
            dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
            dtTemp.Columns["Field_Length"].DefaultValue = "0";
            dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
            // The detail table goes into ViewState so that later postbacks can add, remove and
            // validate rows without reading the database again.
            ViewState["dtDetails"] = dtTemp;
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
        }
        else
        {
            ClearData();
        }
    }


    /// <summary>
    /// Blanks the form for a new entry. Querying with Psid = -1 returns an empty table that still
    /// has the Sub_Master_Details schema, so the grid binds with the right columns and defaults.
    /// </summary>
    public override void ClearData()
    {

        txtProcessSubName.Text = string.Empty;
        ddlProcessName.SelectedValue = "--Select--";

        dtTemp = FunctionClassObj.GetData("SELECT * FROM Sub_Master_Details WHERE Psid = -1");
        dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
        dtTemp.Columns["Field_Length"].DefaultValue = "0";
        dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
        ViewState["dtDetails"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }


    /// <summary>
    /// Runs after the base page has handled a command. Every path that does not return early ends
    /// by refreshing the button states from the resulting mode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // A denied Add calls cancel() and returns, so the button-state refresh at the end
                // of the method is skipped for this path.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                txtProcessSubName.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId is set from the label before base.MyRefresh("Delete"), which runs after
                // the detail rows and the SubMaster table are removed.
                rowId = Convert.ToInt32(lblRowId.Text);

                FunctionClassObj.ExecuteCommand("DELETE Sub_Master_Details WHERE Psid = " + lblSPID.Text);
                AddUserLog("Sub Master Details " + txtProcessSubName.Text + " Deleted");
                FunctionClassObj.DropTable(("SubMaster" + (lblSPID.Text)));
                AddUserLog(("SubMaster" + (lblSPID.Text)) + " Droped");
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record saved sucessfully!!");
                AddUserLog("Sub Master " + txtProcessSubName.Text + " deleted");
                // After deleting the last record, the mode, row id and position labels are reset
                // so the page falls back to the Add-only state.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete.");
                }
                break;
            case "Save":
                // Saving requires the edit right for both new and existing records, and a blank
                // mode means there is nothing to save.
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (lblMode.Text == "")
                {
                    return;
                }
                // SaveCheck returns true only when every check passed; on success it has also
                // refreshed dtTemp and ViewState["dtDetails"] from the grid.
                if (!SaveCheck())
                {
                    return;
                }
                if (lblMode.Text == "Add")
                {

                    // The insert and SELECT SCOPE_IDENTITY() run as one batch, so lblSPID gets the
                    // new Spid before the detail insert and the SubMaster table name use it.
                    lblSPID.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Process_Sub_Name,pid) VALUES ('" + (txtProcessSubName.Text.Trim()).Replace("'", "''") + "'," + ddlProcessName.SelectedValue + ");SELECT SCOPE_IDENTITY()");
                    AddUserLog("Process Sub Master " + txtProcessSubName.Text + " Added");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Process_Sub_Name = '" + (txtProcessSubName.Text.Trim()).Replace("'", "''") + "',pid = " + ddlProcessName.SelectedValue + " WHERE Spid = " + lblSPID.Text);
                    AddUserLog("Process Sub Master " + txtProcessSubName.Text + " Saved");
                }

                // Detail rows are replaced wholesale: all existing rows for this Psid are deleted,
                // then every row in dtTemp is inserted again.
                FunctionClassObj.ExecuteCommand("DELETE Sub_Master_Details WHERE Psid = " + lblSPID.Text);
                saveGridViewData(dtTemp, "Sub_Master_Details");
                // The table is dropped only when HF_Drop_Table holds "True". Otherwise an existing
                // SubMaster table is kept as it is, and field changes made here do not reach it.
                if (HF_Drop_Table.Value == "True")
                {
                    FunctionClassObj.DropTable(("SubMaster" + (lblSPID.Text)));
                }
                if (!(FunctionClassObj.IsTableExist(("SubMaster" + (lblSPID.Text)))))
                {
                    // Built from the ViewState copy that SaveCheck stored, so field names already
                    // have spaces replaced by underscores.
                    FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(((DataTable)(ViewState["dtDetails"]))));
                }
                Master.DisplayMessage("Record saved sucessfully!!");
                // The position reached by the base page is copied into the label before the
                // reload, so it carries over to the next request.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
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
    /// Returns true when validation succeeds. It checks in order for a blank name, then a changed
    /// time stamp in Edit mode, then a duplicate name through CheckExisting, and then each detail
    /// row. The first failure shows its message and makes the method return false.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        bool blnHasError = false;
        if (txtProcessSubName.Text.Trim() == "")
        {
            Master.DisplayError("Process Name Can Not Be Blank.");
        }
        else if ((lblMode.Text == "Edit") && (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
        }
        else if (FunctionClassObj.CheckExisting(TableName, "Process_Sub_Name = '" + (txtProcessSubName.Text.Trim()).Replace("'", "''") + "'", lblMode.Text, rowId) == true)
        {
            Master.DisplayError("Name already Exists");
        }
        else
        {
            // Values typed into the grid are copied into the ViewState table before checking, so
            // the checks see the current input.
            dtTemp = (DataTable)ViewState["dtDetails"];
            UpdateDtWithGridView(gvDetails, dtTemp);
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // Names are trimmed and spaces become underscores, and quotes are removed from
                // descriptions; for example, " First Name " becomes "First_Name".
                dtTemp.Rows[i]["Field_Name"] = (dtTemp.Rows[i]["Field_Name"].ToString().Trim()).Replace(" ", "_");
                dtTemp.Rows[i]["Field_Description"] = (dtTemp.Rows[i]["Field_Description"].ToString().Trim()).Replace("'", "");
                int rialValue = i + 1;
                if (dtTemp.Rows[i]["Field_Name"].ToString() == "")
                {
                    Master.DisplayError("Row no. "+rialValue+"  Field Name can not be left blank.");
                    // A failing row stops the loop with break, which leaves MSvalidationCheck
                    // false. The grid is still rebound below, showing the normalized values.
                    break;
                }
                else if (dtTemp.Rows[i]["Field_Description"].ToString() == "")
                {
                    Master.DisplayError("Row no. " + rialValue + "  Field Description can not be left blank.");
                    break;
                }
                else if (dtTemp.Rows[i]["Field_Type"].ToString() == "--Select--")
                {
                    Master.DisplayError("Row no. " + rialValue + " Please select a valid Field Type.");
                    break;
                }
                else if ((FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) == 0) && (dtTemp.Rows[i]["Field_Type"].ToString() == "Varchar"))
                {
                    Master.DisplayError("Row no. " + rialValue + "  Field Length is not valid.");
                    break;
                }
                else if ((FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) == 0) && (dtTemp.Rows[i]["Field_Type"].ToString() == "Decimal"))
                {
                    Master.DisplayError("Row no. " + rialValue + "  Field Length is not valid.");
                    break;
                }
                else if ((FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString()) == 0) && (dtTemp.Rows[i]["Field_Type"].ToString() == "Decimal"))
                {
                    Master.DisplayError("Row no. " + rialValue + " Decimal Field Length is not valid.");
                    break;
                }
                else
                {
                    // Each row is compared only with the rows before it, so the later row of a
                    // duplicate pair is the one reported. These failures return at once, without
                    // rebinding the grid.
                    for (int j = 0; j < i; j++)
                    {
                        if (dtTemp.Rows[j]["Field_Name"].ToString() == dtTemp.Rows[i]["Field_Name"].ToString())
                        {
                            Master.DisplayError("Row " + rialValue + " Field Name " + dtTemp.Rows[j]["Field_Name"] + " already entered in Row " + (j + 1) + "");
                            return false;
                        }
                        else if (dtTemp.Rows[j]["Field_Description"].ToString() == dtTemp.Rows[i]["Field_Description"].ToString())
                        {
                            Master.DisplayError("Row " + rialValue + " Field Description " + dtTemp.Rows[j]["Field_Description"] + " already entered in Row " + (j + 1) + "");
                            return false;
                        }
                    }
                    // Success is recorded only when the last row gets this far. With no detail
                    // rows the loop never runs, so at least one row is needed for the method to
                    // return true.
                    if (i == (dtTemp.Rows.Count - 1))
                    {
                        MSvalidationCheck = true;
                    }
                }
            }
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
            ViewState["dtDetails"] = dtTemp;
            if (MSvalidationCheck)
            {
                blnHasError = true;
            }
        }
        return blnHasError;
    }
    /// <summary>
    /// Builds the CREATE TABLE text for SubMaster plus the Spid. It always starts with a Phone_No
    /// Varchar(16) column, then adds one bracketed column for each named row of type Varchar,
    /// Decimal or Date Time. Rows with other types or blank names are skipped. For example, the row
    /// (Age, Decimal, 5, 2) with Spid 7 gives "CREATE TABLE SubMaster7(Phone_No Varchar(16),[Age]
    /// Decimal(5,2))".
    /// </summary>
    protected string CreateTableFromDataTable(DataTable paraDtTemp)
    {
        if (lblSPID.Text != string.Empty)
        {
            string strCreateTableQry = "CREATE TABLE SubMaster" + (lblSPID.Text) + "(Phone_No Varchar(16)";
            for (int i = 0; i < paraDtTemp.Rows.Count; i++)
            {
                if (paraDtTemp.Rows[i]["Field_Name"].ToString() != string.Empty)
                {
                    // A closing bracket is doubled so the name stays inside its square-bracket
                    // quoting.
                    string fieldName = paraDtTemp.Rows[i]["Field_Name"].ToString().Replace("]", "]]");
                    if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Varchar")
                    {
                        strCreateTableQry = strCreateTableQry + ",[" + fieldName + "] Varchar(" + FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Field_Length"].ToString()) + ")";
                    }
                    else if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal")
                    {
                        strCreateTableQry = strCreateTableQry + ",[" + fieldName + "] Decimal(" + FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Field_Length"].ToString()) + "," + FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Decimal_Length"].ToString()) + ")";
                    }
                    else if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        strCreateTableQry = strCreateTableQry + ",[" + fieldName + "] datetime ";
                    }
                }
            }
            strCreateTableQry = strCreateTableQry + ")";
            return strCreateTableQry;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Inserts one row per DataTable row, with lblSPID as Psid. Text values have their quotes
    /// doubled, and the lengths pass through StringToInt, as in CreateTableFromDataTable.
    /// </summary>
    protected void saveGridViewData(DataTable paraDtTemp, string paratableName)
    {
        int rowCount = paraDtTemp.Rows.Count;
        for (int i = 0; i < rowCount; i++)
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO " + paratableName + "(Psid,Field_Description,Field_Name,Field_Type,Field_Length,Decimal_Length) Values("+ (lblSPID.Text).ToString() + ",'" + paraDtTemp.Rows[i]["Field_Description"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[i]["Field_Name"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[i]["Field_Type"].ToString().Replace("'", "''") + "'," + FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Field_Length"].ToString()) + "," + FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Decimal_Length"].ToString()) + ")");
        }

    }


    /// <summary>
    /// Each toolbar button only passes its command name to the base page's MyButtonClick.
    /// </summary>
    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }
    protected void imgBtnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Add");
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
        // The validator for the second search value is active only when a second search field has
        // been chosen.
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
        // Tab index 2 is the search tab. Clearing the first search text means opening it lists
        // every record with no filter.
        if (TabContainer1.ActiveTabIndex == 2)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Each ddSearch item value carries a one-character type prefix followed by a column
    /// expression. Substring(1) takes the expression, and a prefix of "n" marks a numeric field.
    /// Every non-placeholder item becomes a selected column of an inner query that joins Process
    /// and numbers rows as SrNo. That query is aliased with the table name so that the WHERE clause
    /// can refer to its columns.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strQuery = string.Empty;
            int strCount = 0;

            for (int i = 0; i < ddSearch.Items.Count; i++)
            {

                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strQuery == string.Empty)
                    {
                        strQuery = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        strQuery = strQuery + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    strCount = strCount + 1;
                }
            }
            strQuery = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, " + strQuery + " FROM " + TableName + " JOIN Process ON Process.Pid = " + TableName + ".Pid AND " + TableName + ".Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ")) AS " + TableName + "";
            // The first condition is added only when both a field and a value are given. The
            // second condition is added only inside this branch, so it is ignored without a first
            // one.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strQuery = strQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // When a numeric field gets a non-numeric value, the current record is reloaded
                // and the search stops without querying.
                if (((string)(ddSearch.SelectedValue)).Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                else
                {

                    // Start With, End With and Like become LIKE patterns with quotes removed. Any
                    // other operator value is put into the SQL as written; for example, "=" with
                    // "abc" yields "= 'abc'".
                    if (Search_Opr1.SelectedValue == "Start With")
                    {
                        strQuery = strQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "End With")
                    {
                        strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strQuery = strQuery + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }

                    if (ddSearch1.SelectedValue.ToString() != "--Select--")
                    {
                        // The radio list value joins the two conditions and is placed directly
                        // before the second column expression.
                        strQuery = strQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                        if (((string)(ddSearch1.SelectedValue)).Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                        else
                        {

                            if (Search_Opr2.SelectedValue == "Start With")
                            {

                                strQuery = strQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                            }
                            else if (Search_Opr2.SelectedValue == "End With")
                            {
                                strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                            }
                            else if (Search_Opr2.SelectedValue == "Like")
                            {
                                strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                            }
                            else
                            {
                                strQuery = strQuery + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                            }
                        }
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(strQuery);
            dgvSearchGrid.DataSource = dtTemp;
            dgvSearchGrid.DataBind();
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position. This relies on SrNo
                // following the same ordering and process filter as row_no in TableQuery.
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
    /// Edit in the search grid reads the position from the second cell, which must hold SrNo, then
    /// loads that record and switches to the first tab.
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
    /// Add enables only Save and Cancel; Edit enables every button; any other mode, including
    /// blank, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = false;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
            case "Edit":
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = true;
                imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = true;
                imgBtnPrevious.Enabled = true;
                imgBtnNext.Enabled = true;
                imgBtnLast.Enabled = true;
                break;
            default:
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

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 of the search grid is hidden before rendering, so it does not appear in the
        // printed or exported output.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered HTML is left in Session["PrintMe"], and the client function PrintOpen is
        // asked to run.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);

    }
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
    /// Grid input is copied back first so typed values are not lost; the new row takes the column
    /// defaults of Varchar and lengths of 0.
    /// </summary>
    protected void LinkButtonAddMasterTable_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtDetails"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        DataRow drowNew = dtTemp.NewRow();
        dtTemp.Rows.Add(drowNew);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        ViewState["dtDetails"] = dtTemp;
    }

    /// <summary>
    /// The grid is bound to this table in the same order, so the grid's row index is also the
    /// DataTable row index.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtDetails"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        ViewState["dtDetails"] = dtTemp;

    }

    /// <summary>
    /// The edit command is used to insert a blank row at the clicked row's index, which pushes that
    /// row down; the grid is not put into edit mode.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtDetails"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        DataRow drowInsert = dtTemp.NewRow();
        dtTemp.Rows.InsertAt(drowInsert, e.NewEditIndex);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        ViewState["dtDetails"] = dtTemp;
    }

}
