/*
 * Builds SQL Server table definitions from field-definition rows and applies later field edits to
 * those tables. It also handles the toolbar, record search, printing and export, and the editable
 * field, link and group grids. Between postbacks the grid tables live in ViewState under keys such
 * as Master_Table, Log_Table, dtLink and GroupName. Handlers load one of them into the shared
 * dtTemp field, change it, rebind its grid and store it back. The RowDataBound handlers read
 * dtTemp by row index, so dtTemp must hold the table being bound whenever DataBind runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.IO;
using AjaxControlToolkit;

public partial class cp_ProcessCreation : MyDataPage
{
    /// <summary>
    /// Wraps a name in square brackets and doubles any closing bracket inside it, so "a]b" becomes
    /// "[a]]b]" and stays one identifier in the generated DDL.
    /// </summary>
    private static string QuoteColumnName(string name)
    {
        return "[" + name.Replace("]", "]]") + "]";
    }
    /// <summary>
    /// Turns a length entered by the user into the text placed inside a type's parentheses.
    /// Surrounding spaces are trimmed first. A whole number is written back in its parsed form, so
    /// " +50 " becomes "50". Any casing of "max" becomes "max". Anything else, including an empty
    /// value, throws ArgumentException, which stops the whole statement from being built.
    /// </summary>
    private static string ColumnSize(string value)
    {
        string size = value.Trim();
        int n;
        if (int.TryParse(size, out n))
        {
            return n.ToString();
        }
        if (string.Equals(size, "max", StringComparison.OrdinalIgnoreCase))
        {
            return "max";
        }
        throw new ArgumentException("Invalid field length: " + value);
    }
    /// <summary>
    /// Returns one CREATE TABLE statement made of a fixed set of columns for the chosen tableType
    /// followed by one column per field row. The statement is only returned here, not run. A bad
    /// Field_Length or Decimal_Length makes ColumnSize throw before anything is returned.
    /// </summary>
    protected string CreateTableFromDataTable(DataTable paraDtTemp, string tableType)
    {
        // Rows typed 'I-Frame' are left out and never become columns.
        DataRow[] dr = paraDtTemp.Select("Field_Type <> 'I-Frame'");
        string strSql;
        if (tableType == "Master")
        {
            strSql = "CREATE TABLE Process_" + txtPid.Text.Trim() + "_Master (Master_Id Int IDENTITY(1,1)," +
                     "Phone_No Varchar(16) NOT NULL PRIMARY KEY,SAN_EMAIL_ID VARCHAR(80),SAN_Caller_Name Varchar(30)," +
                     "Branch_Id Int NOT NULL Default 0,SAN_InsertDate DateTime,SAN_FileName Varchar(70),IsDNC Bit,SANClose_Date Datetime,SAN_DNC Bit" +
                     ",SAN_Unique_Id Varchar(50),IsEdited BIT";
        }
        else if (tableType == "Log")
        {
            strSql = "CREATE TABLE Process_" + txtPid.Text.Trim() + "_Log (Log_Id Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Master_Id Int,SrNo Int,Phone_No Varchar(16),Extention_No Varchar(10)," +
                     "Agent_Name Varchar(50),Team_Leader_Id Int,Start_Time DateTime Null,Pick_Time DateTime Null,End_Time DateTime Null,Duration Decimal(10,2),CallType Char(50)," +
                     "CallStatus Varchar(50),SAN_Sub_Disposition Varchar(100),Campaign_Id Int,Unique_Id varchar(30)," +
                     "Call_Connected Bit,Call_Count Int,isAlternateNo Bit,CallBack_Dialed_PhoneNo Varchar(16),CallBack_Dial_Time Datetime,HangupCause_Code Int,Callback_Type Varchar(30),Call_Log_Attempt Int,DID_No Varchar(16),Callback_Set_Time Datetime," +
                     "LastIVRDigits Varchar(15),Crm_unique_Id VARCHAR(50),SAN_Transfer_To VARCHAR(50),SAN_Transfer_No VARCHAR(16),RingTime INT,HoldTime INT,DialedTime INT,WrapTime INT,SAN_HR BIT";
        }
        else if (tableType == "Master_Sub")
        {
            strSql = "CREATE TABLE Process_" + txtPid.Text + "_" + tableType + "(Sub_Master_Id INT IDENTITY(1,1),Master_ID INT,Agent_Name VARCHAR(50)";
        }
        else
        {
            // Any tableType other than "Master", "Log" or "Master_Sub" gets the _Log_Sub_Table
            // layout.
            strSql = "CREATE TABLE Process_" + txtPid.Text.Trim() + "_Log_Sub_Table (Auto_SrNo Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Log_Id Int,Master_Id Int,SrNo Int,Phone_No Varchar(16)";
        }
        foreach (DataRow r in dr)
        {
            // The comma goes before each field, which works because every fixed column list above
            // ends on a column rather than a comma.
            strSql = strSql + ",";

            //FieldName    FieldType    FieldLength    DecimalLength
            if (r["Field_Type"].ToString() == "Phone No")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " varchar(16) ";
            }
            else if (r["Field_Type"].ToString() == "EMail")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " varchar(200)";
            }
            else if (r["Field_Type"].ToString() == "Varchar")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " varchar(" + ColumnSize(r["Field_Length"].ToString()) + ")";
            }
            else if (r["Field_Type"].ToString() == "nVarchar")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " nvarchar(" + ColumnSize(r["Field_Length"].ToString()) + ")";
            }
            else if (r["Field_Type"].ToString() == "Decimal")
            {
                // Field_Length is used as precision and Decimal_Length as scale, so "10" and "2"
                // give decimal(10,2).
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " decimal(" + ColumnSize(r["Field_Length"].ToString()) + "," + ColumnSize(r["Decimal_Length"].ToString()) + ")";
            }
            else if (r["Field_Type"].ToString() == "Bool")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " bit";
            }
            else if (r["Field_Type"].ToString() == "Auto Increment")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " Int IDENTITY(1,1)";
            }
            else if (r["Field_Type"].ToString() == "Text")
            {
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " Text";
            }
            else
            {
                // Any Field_Type not matched above, including an empty one, becomes a datetime
                // column.
                strSql = strSql + QuoteColumnName(r["Field_Name"].ToString()) + " datetime";
            }
        }
        // For example, Master with one Varchar field "Name" of length 50 ends in "...,IsEdited
        // BIT,[Name] varchar(50))".
        strSql = strSql + ")";
        return strSql;
    }
    /// <summary>
    /// Changes an existing physical table to match the edited field rows. It compares them with the
    /// snapshot of the field list kept in ViewState. First, columns that no new row claims as its
    /// Old_Field_Name are dropped. Then each new row is added, renamed and/or altered through
    /// FunctionClassObj.
    /// </summary>
    protected void UpdateTableFromDataTable(DataTable paraDtTemp, string tableType)
    {
        // The chosen snapshot replaces the shared dtTemp field, so anything held there before is
        // lost.
        if (tableType == "Master")
        {
            dtTemp = (DataTable)ViewState["Old_Master_Table"];
        }
        else if (tableType == "Log")
        {
            dtTemp = (DataTable)ViewState["Old_Log_Table"];
        }
        else if (tableType == "Master_Sub")
        {
            dtTemp = (DataTable)ViewState["Old_Master_Table_Sub"];
        }
        else
        {
            dtTemp = (DataTable)ViewState["Old_Log_Sub_Table"];
        }

        // I-Frame rows are skipped on both sides, matching what CreateTableFromDataTable built.
        DataRow[] dr = dtTemp.Select("Field_Type <> 'I-Frame'");
        DataRow[] drNew = paraDtTemp.Select("Field_Type <> 'I-Frame'");

        // From here on, tableType holds the physical table name. For Pid "7" and "Log" it is
        // "Process_7_Log".
        tableType = "Process_" + txtPid.Text + "_" + tableType;
        bool blnFindColumn;
        // The match is by lowercase name: an old column survives only if some new row's
        // Old_Field_Name equals its Field_Name, ignoring case. A column renamed in the grid is
        // therefore kept, because its row still carries the old name.
        foreach (DataRow r in dr)
        {
            blnFindColumn = false;
            foreach (DataRow rNew in drNew)
            {
                if (rNew["Old_Field_Name"].ToString().ToLower() == r["Field_Name"].ToString().ToLower())
                {
                    blnFindColumn = true;
                    break;
                }
            }
            if (!blnFindColumn)
            {
                // Let`s Delete it.
                FunctionClassObj.DropColumn(tableType, r["Field_Name"].ToString().ToLower());
            }
        }
        string strFieldName;
        string strOldFieldName;
        string strFieldType;
        string strOldFieldType;
        string strFieldLength;
        string strOldFieldLength;
        string strDecimalLength;
        string strOldDecimalLength;
        string strSql;
        string strDefaultValue;
        // Every value is lowercased, so a change only in letter case of type, length or name does
        // not count as a change. Add, rename and alter still pass the row's original-case
        // Field_Name.
        foreach (DataRow rNew in drNew)
        {
            strFieldName = rNew["Field_Name"].ToString().ToLower();
            strOldFieldName = rNew["Old_Field_Name"].ToString().ToLower();
            strFieldType = rNew["Field_Type"].ToString().ToLower();
            strOldFieldType = rNew["Old_Field_Type"].ToString().ToLower();
            strFieldLength = rNew["Field_Length"].ToString().ToLower();
            strOldFieldLength = rNew["Old_Field_Length"].ToString().ToLower();
            strDecimalLength = rNew["Decimal_Length"].ToString().ToLower();
            strOldDecimalLength = rNew["Old_Decimal_Length"].ToString().ToLower();

            strSql = strFieldType;
            // New columns get NULL as their default value unless the type is decimal or bit, which
            // get 0.
            strDefaultValue = "NULL";
            if (strSql == "phone no")
            {
                strSql = " varchar(16)";
            }
            else if (strSql == "email")
            {
                strSql = " varchar(200)";
            }
            else if (strSql == "varchar")
            {
                strSql = " varchar(" + ColumnSize(strFieldLength) + ")";
            }
            else if (strSql == "nvarchar")
            {
                strSql = " nvarchar(" + ColumnSize(strFieldLength) + ")";
            }
            else if (strSql == "decimal")
            {
                strSql = " decimal(" + ColumnSize(strFieldLength) + "," + ColumnSize(strDecimalLength) + ")";
                strDefaultValue = "0";
            }
            else if (strSql == "bool")
            {
                strSql = " bit";
                strDefaultValue = "0";
            }
            else if (strSql == "auto increment")
            {
                strSql = " Int IDENTITY(1,1)";
            }
            else if (strSql == "text")
            {
                strSql = " text";
            }
            else
            {
                strSql = " datetime";
            }

            // A row with no Old_Field_Name is a new field. A row whose old column is no longer in
            // the table is also treated as new. Either way the column is added with the current
            // name and type, and the rename and alter checks are skipped.
            if (string.IsNullOrEmpty(strOldFieldName) || !FunctionClassObj.IsColumnExist(tableType, strOldFieldName))
            {
                // Let`s Add it.
                FunctionClassObj.AddColumn(tableType, rNew["Field_Name"].ToString(), strSql, strDefaultValue);
                continue;
            }
            else
            {
                // The rename runs before the type check below, so that check can look the column
                // up under its new name.
                if (strFieldName != strOldFieldName)
                {
                    if (FunctionClassObj.IsColumnExist(tableType, strOldFieldName))
                    {
                        FunctionClassObj.RenameColumn(tableType, strOldFieldName, rNew["Field_Name"].ToString());
                    }
                    else
                    {
                        FunctionClassObj.AddColumn(tableType, rNew["Field_Name"].ToString(), strSql, strDefaultValue);
                    }
                }
                // Type, length or scale changes are altered only if a column with the new name now
                // exists. Example: old varchar 50, new varchar 100 gives AlterColumn(..., "
                // varchar(100)").
                if (strFieldType != strOldFieldType || strFieldLength != strOldFieldLength || strDecimalLength != strOldDecimalLength)
                {
                    if (FunctionClassObj.IsColumnExist(tableType, strFieldName))
                    {
                        FunctionClassObj.AlterColumn(tableType, rNew["Field_Name"].ToString(), strSql);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only Save and Delete turn exceptions, such as ColumnSize's ArgumentException, into an
    /// on-page message.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            MyButtonClick("Save");
        }
        catch (Exception Ex)
        {
            DisplayMessage(Ex.Message);
        }
    }
    /// <summary>
    /// Add, Cancel and the four navigation handlers pass their command name to MyButtonClick
    /// without catching exceptions.
    /// </summary>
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
        try
        {
            MyButtonClick("Delete");
        }
        catch (Exception Ex)
        {
            DisplayMessage(Ex.Message);
        }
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
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    /// <summary>
    /// RequiredFieldValidator2 is on only while a second search field is chosen, so an empty second
    /// condition is not checked otherwise.
    /// </summary>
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
    /// Tab index 10 shows the search grid: the search text is cleared and every record is listed.
    /// Any other tab reloads the Default_Disposition list with the call statuses whose Pid matches
    /// txtPid, converted to a number.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 10)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
        else
        {
            FunctionClassObj.BindDropDown(ref Default_Disposition, "SELECT Call_Status,Call_Status " +
                "FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text) +
                " ORDER BY CallStatus.Call_Status");
        }
    }
    /// <summary>
    /// Runs a search and positions the form on the first hit. Each ddSearch value starts with a
    /// one-character type marker, and "n" marks a numeric field. The grid is bound to the results,
    /// and the current record is reloaded through currentPosition, GetData and DisplayData.
    /// </summary>
    public void searchRecords()
    {
        string strListSelectedFields = string.Empty;
        int intListSelectedFields = 0;
        // Every field item except "--Select--" becomes a selected column, so the grid shows all
        // searchable fields whichever one is filtered on.
        for (int i = 0; i < ddSearch.Items.Count; i++)
        {
            if (ddSearch.Items[i].Value != "--Select--")
            {
                if (strListSelectedFields == string.Empty)
                {
                    // Substring(1) drops the type marker, so "nAmount" becomes Amount.
                    strListSelectedFields = ddSearch.Items[i].Value.Substring(1);
                }
                else
                {
                    strListSelectedFields = strListSelectedFields + ", " + ddSearch.Items[i].Value.Substring(1);
                }
                intListSelectedFields = intListSelectedFields + 1;
            }
        }
        // Row numbers are assigned inside the subquery, before the outer WHERE filters. SrNo is
        // therefore a row's position among all rows for the session's process ids in TableOrderBy
        // order, not its position among the hits. This is the number GetData is later given as
        // currentPosition.
        string strSql = "SELECT * FROM (SELECT row_number() OVER " +
                        "(ORDER BY " + TableOrderBy + ") SrNo, " +
                        strListSelectedFields + " FROM " + TableName +
                        " WHERE PID IN(" + Session["UserProcessId"].ToString() + ")) " +
                        TableName;

        // A filter is added only when both the text and the field are set. Otherwise every row is
        // returned.
        if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
        {
            strSql += " WHERE " + ddSearch.SelectedValue.Substring(1);
            // A numeric field with non-numeric text stops the search before any query runs and
            // redisplays the record already shown.
            if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
            {
                Master.DisplayError("Search Value should be Numeric");
                currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                GetData();
                DisplayData();
                txtSearch.Focus();
                return;
            }
            // Single quotes are removed from the value. With operator "Like", field "sName" and
            // text "ab'c", the clause is " WHERE Name Like '%abc%' ".
            if (Search_Opr1.SelectedValue == "Start With")
            {
                strSql = strSql + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
            }
            else if (Search_Opr1.SelectedValue == "End With")
            {
                strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
            }
            else if (Search_Opr1.SelectedValue == "Like")
            {
                strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
            }
            else
            {
                // Other operator values are appended as they are, so "=" with field "nAmount" and
                // text 5 gives " WHERE Amount= '5' ".
                strSql = strSql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
            }

            // The second condition only applies inside the first, and the RadioButtonList1 value
            // is written between the two conditions.
            if (ddSearch1.SelectedValue.ToString() != "--Select--")
            {
                strSql = strSql + RadioButtonList1.SelectedValue + " " +
                                ddSearch1.SelectedValue.Substring(1);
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
                {
                    strSql = strSql + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr2.SelectedValue == "End With")
                {
                    strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr2.SelectedValue == "Like")
                {
                    strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    strSql = strSql + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
        }

        dtTemp = FunctionClassObj.GetData(strSql);
        // With no hits the grid is not rebound and lblCurrentPosition keeps its old value, so the
        // record already on screen is reloaded.
        if (dtTemp.Rows.Count == 0)
        {
            Master.DisplayError("No Record Found.");
        }
        else
        {
            // Rows come back in SrNo order, so the first row is the earliest hit.
            lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
            lblMode.Text = "Edit";
            dgvSearchGrid.DataSource = dtTemp;
            dgvSearchGrid.DataBind();
        }
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        GetData();
        DisplayData();
        // Switching to tab 10 here leaves the results grid visible after each search.
        TabContainer1.ActiveTabIndex = 10;
    }
    /// <summary>
    /// The Edit command reads the second cell, which holds SrNo from the search query, and opens
    /// that record on tab 0. Convert.ToInt32 throws if the cell is not a number.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(Object source, DataGridCommandEventArgs e)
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
    /// "Add" enables only Save and Cancel. "Edit" enables every button. Any other mode enables only
    /// Add.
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
    /// Keeps the current field grids but blanks the process id and name, and sets Add mode with
    /// CopyProcess set to "true". The loaded field layout is then offered as the start of a new
    /// process.
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        if (lblAddRight.Text == "False")
        {
            DisplayMessage("Access Denied.");
        }
        else
        {
            CopyProcess.Text = "true";
            lblMode.Text = "Add";
            imgBtnSave.Attributes.Add("onclick", "return CheckSaveRights('" + lblMode.Text + "','" + lblEditRight.Text + "')");

            // dtTemp is set to each table just before its grid binds, because the RowDataBound
            // handlers read dtTemp by row index.
            dtTemp = (DataTable)ViewState["Master_Table"];
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();

            dtTemp = (DataTable)ViewState["Log_Table"];
            gvLogTable.DataSource = dtTemp;
            gvLogTable.DataBind();

            txtPid.Text = "";
            txtProcessName.Text = "";
            txtProcessName.Focus();
        }
    }
    /// <summary>
    /// Builds a plain HTML table of the master field list and puts it in Session["PrintMe"]. The
    /// client script PrintOpen() is registered to run when the page returns.
    /// </summary>
    protected void printMaster_Click(object sender, ImageClickEventArgs e)
    {
        dtSubTable = (DataTable)ViewState["Master_Table"];
        StringBuilder tableString = new StringBuilder("<Table><TR>");
        // Column 0 is left out of the header and of every row.
        for (int x = 1; x < dtSubTable.Columns.Count; x++)
        {
            tableString.Append("<TD>" + dtSubTable.Columns[x].ColumnName + "</TD>");
        }
        tableString.Append("</TR>");
        for (int r = 0; r < dtSubTable.Rows.Count; r++)
        {
            tableString.Append("<TR>");
            for (int x = 1; x < dtSubTable.Columns.Count; x++)
            {
                tableString.Append("<TD>" + dtSubTable.Rows[r][x].ToString() + "</TD>");
            }
            tableString.Append("</TR>");
        }
        tableString.Append("</Table>");
        Session["PrintMe"] = tableString.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    /// <summary>
    /// The same as printMaster_Click, but for the log field list.
    /// </summary>
    protected void prinLog_Click(object sender, ImageClickEventArgs e)
    {
        dtSubTable = (DataTable)ViewState["Log_Table"];
        StringBuilder tableString = new StringBuilder("<Table><TR>");
        for (int x = 1; x < dtSubTable.Columns.Count; x++)
        {
            tableString.Append("<TD>" + dtSubTable.Columns[x].ColumnName + "</TD>");
        }
        tableString.Append("</TR>");
        for (int r = 0; r < dtSubTable.Rows.Count; r++)
        {
            tableString.Append("<TR>");
            for (int x = 1; x < dtSubTable.Columns.Count; x++)
            {
                tableString.Append("<TD>" + dtSubTable.Rows[r][x].ToString() + "</TD>");
            }
            tableString.Append("</TR>");
        }
        tableString.Append("</Table>");
        Session["PrintMe"] = tableString.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// Fills each row's Group_Name list from the GroupName table, with a blank first item whose
    /// value is "0". The row's saved group is selected only if it is not empty.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        DataTable dtTempGroupName = (DataTable)ViewState["GroupName"];
        ViewState["GroupName"] = dtTempGroupName;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList DropDownListGR = (DropDownList)e.Row.FindControl("Group_Name");
            if (DropDownListGR != null)
            {
                DropDownListGR.DataSource = dtTempGroupName;
                DropDownListGR.DataTextField = "Group_Name";
                DropDownListGR.DataValueField = "Group_Name";
                DropDownListGR.DataBind();
                DropDownListGR.Items.Insert(0, " ");
                DropDownListGR.Items[0].Value = "0";
                // The row's value comes from dtTemp at the grid row index, so dtTemp must be the
                // table bound to gvDetails.
                string strGroupName = dtTemp.Rows[e.Row.RowIndex]["Group_Name"].ToString();
                if (strGroupName != string.Empty)
                {
                    DropDownListGR.SelectedValue = strGroupName;
                }
            }
        }
    }

    /// <summary>
    /// The same group list as gvDetails gets, plus a Call_Status list filled from
    /// ViewState["CallStatus"].
    /// </summary>
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        DataTable dtTempGroupName = (DataTable)ViewState["GroupName"];
        ViewState["GroupName"] = dtTempGroupName;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList DropDownListGR = (DropDownList)e.Row.FindControl("Group_Name");
            if (DropDownListGR != null)
            {
                DropDownListGR.DataSource = dtTempGroupName;
                DropDownListGR.DataTextField = "Group_Name";
                DropDownListGR.DataValueField = "Group_Name";
                DropDownListGR.DataBind();
                DropDownListGR.Items.Insert(0, " ");
                DropDownListGR.Items[0].Value = "0";
                string strGroupName = dtTemp.Rows[e.Row.RowIndex]["Group_Name"].ToString();
                if (strGroupName != string.Empty)
                {
                    DropDownListGR.SelectedValue = strGroupName;
                }
            }
        }

        DataTable dtTempCallStatus = (DataTable)ViewState["CallStatus"];
        ViewState["CallStatus"] = dtTempCallStatus;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList DropDownListCS = (DropDownList)e.Row.FindControl("Call_Status");
            if (DropDownListCS != null)
            {
                DropDownListCS.DataSource = dtTempCallStatus;
                DropDownListCS.DataTextField = "Call_Status";
                DropDownListCS.DataValueField = "Call_Status";
                DropDownListCS.DataBind();
                DropDownListCS.Items.Insert(0, " ");
                DropDownListCS.Items[0].Value = "0";
                // Unlike Group_Name, the call status is selected even when it is empty.
                DropDownListCS.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Call_Status"].ToString();
            }
        }
    }

    /// <summary>
    /// Hides column 0 of the search grid, renders the grid to HTML for Session["PrintMe"] and
    /// registers PrintOpen().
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
    /// Column 0 is hidden before the grid goes to ExportData as ProcessMaster.xls.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ProcessMaster" + ".xls", "Excel");
    }
    /// <summary>
    /// Column 0 is hidden before the grid goes to ExportData as ProcessMaster.doc.
    /// </summary>
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ProcessMaster" + ".doc", "Word");
    }
    /// <summary>
    /// Appends a link row with an empty description and URL, stores the table and redraws the grid.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtLink"];
        DataRow dr = dtTemp.NewRow();
        dr["Link_Desc"] = string.Empty;
        dr["Link_Url"] = string.Empty;
        dtTemp.Rows.Add(dr);
        ViewState["dtLink"] = dtTemp;
        FillGrid();
    }
    /// <summary>
    /// Binds the link table. When the table has no rows, one empty row is added so the grid draws a
    /// row, and its cells are merged into one cell with a message.
    /// </summary>
    public void FillGrid()
    {
        dtTemp = (DataTable)ViewState["dtLink"];

        if (dtTemp != null)
        {
            if (dtTemp.Rows.Count > 0)
            {
                gvExternalLink.DataSource = dtTemp;
                gvExternalLink.DataBind();
            }
            else
            {
                dtTemp.Rows.Add(dtTemp.NewRow());
                gvExternalLink.DataSource = dtTemp;
                gvExternalLink.DataBind();

                // For example, with 3 columns the row is cleared and one cell with ColumnSpan 3 is
                // added.
                int columnCount = gvExternalLink.Rows[0].Cells.Count;
                gvExternalLink.Rows[0].Cells.Clear();
                gvExternalLink.Rows[0].Cells.Add(new TableCell());
                gvExternalLink.Rows[0].Cells[0].ColumnSpan = columnCount;
                gvExternalLink.Rows[0].Cells[0].Text = "No External Link Added.";
            }
        }
    }
    /// <summary>
    /// Passes the grid and the link table to UpdateDtWithGridView, then stores the table so the
    /// next postback reads it.
    /// </summary>
    protected void Link_Desc_TextChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtLink"];
        UpdateDtWithGridView(gvExternalLink, dtTemp);
        ViewState["dtLink"] = dtTemp;
    }
    protected void txtRate_TextChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtLink"];
        UpdateDtWithGridView(gvExternalLink, dtTemp);
        ViewState["dtLink"] = dtTemp;
    }
    /// <summary>
    /// UpdateDtWithGridView2 runs before RemoveAt, while grid rows and table rows still line up by
    /// index.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Master_Table"];
        UpdateDtWithGridView2(gvDetails, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();

        // Order_No is renumbered 1..n after each removal. Deleting index 1 of four rows leaves
        // orders 1, 2 and 3, which the up/down handlers depend on.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();

        ViewState["Master_Table"] = dtTemp;
    }
    /// <summary>
    /// The Edit command inserts a blank field above the clicked row instead of editing it. The new
    /// field is agent-visible, hidden from the app, shown in the call log and not masked.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Master_Table"];
        UpdateDtWithGridView2(gvDetails, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Agent_Visible"] = "True";

        dr["Show_in_App"] = "False";
        dr["Show_in_Calllog"] = "True";
        dr["Enable_Masking"] = "False";

        // With five rows and NewEditIndex 2, the blank row takes index 2 and the old rows shift
        // down, giving orders 1..6.
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();

        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();

        ViewState["Master_Table"] = dtTemp;

        // Cancelling keeps the grid out of edit mode, since the row was only used as an insert
        // position.
        e.Cancel = true;
    }
    /// <summary>
    /// The same as gvDetails_RowDeleting, but for the log field table.
    /// </summary>
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Log_Table"];
        UpdateDtWithGridView2(gvLogTable, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();

        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        gvLogTable.DataSource = dtTemp;
        gvLogTable.DataBind();

        ViewState["Log_Table"] = dtTemp;
    }
    /// <summary>
    /// The same as gvDetails_RowEditing, but without setting Agent_Visible on the new row.
    /// </summary>
    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Log_Table"];
        UpdateDtWithGridView2(gvLogTable, dtTemp);
        DataRow dr = dtTemp.NewRow();

        dr["Show_In_App"] = "False";
        dr["Show_in_Calllog"] = "True";
        dr["Enable_Masking"] = "False";

        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        gvLogTable.DataSource = dtTemp;
        gvLogTable.DataBind();

        ViewState["Log_Table"] = dtTemp;

        e.Cancel = true;
    }
    public void DisplayMessage(string msg)
    {
        Master.DisplayError(msg);
    }
    /// <summary>
    /// Moves a master field one place up or down. The button's CommandArgument holds the field's
    /// Order_No. It swaps that number with the neighbouring row, sorts by Order_No, then stores and
    /// rebinds the table.
    /// </summary>
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        dtTemp = (DataTable)ViewState["Master_Table"];
        UpdateDtWithGridView2(gvDetails, dtTemp);
        int orderno = FunctionClassObj.StringToInt(btn.CommandArgument.ToString());
        if (btn.Text == "UP")
        {
            // The first row cannot move up. The last row cannot move down, as the check below
            // shows for order numbers at or above the row count.
            if (orderno <= 1) return;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == orderno)
                {
                    dtTemp.Rows[i]["Order_No"] = orderno - 1;
                    // Row i-1 is taken as the field with the previous order number. This holds
                    // because rows are kept sorted with Order_No equal to index + 1. With orders
                    // 1, 2, 3, UP on 3 gives 3 to the row at index 1 and 2 to the row at index 2.
                    dtTemp.Rows[i - 1]["Order_No"] = orderno;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (orderno >= dtTemp.Rows.Count) return;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == orderno)
                {
                    dtTemp.Rows[i]["Order_No"] = orderno + 1;
                    dtTemp.Rows[i + 1]["Order_No"] = orderno;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        // Sorting puts the swapped rows back into table order. ViewState and the grid then see the
        // same sequence.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        ViewState["Master_Table"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    /// <summary>
    /// The same as lnkUpDownMaster_Click, but for the log field table and gvLogTable.
    /// </summary>
    protected void lnkUpDownLog_Click(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        dtTemp = (DataTable)ViewState["Log_Table"];
        UpdateDtWithGridView2(gvLogTable, dtTemp);
        int orderno = FunctionClassObj.StringToInt(btn.CommandArgument.ToString());
        if (btn.Text == "UP")
        {
            if (orderno <= 1) return;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == orderno)
                {
                    dtTemp.Rows[i]["Order_No"] = orderno - 1;
                    dtTemp.Rows[i - 1]["Order_No"] = orderno;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (orderno >= dtTemp.Rows.Count) return;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == orderno)
                {
                    dtTemp.Rows[i]["Order_No"] = orderno + 1;
                    dtTemp.Rows[i + 1]["Order_No"] = orderno;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        ViewState["Log_Table"] = dtTemp;
        gvLogTable.DataSource = dtTemp;
        gvLogTable.DataBind();
    }

    /// <summary>
    /// Appends a group row that opens by default, is not compulsory and shows its heading.
    /// ViewState["GroupName"] also feeds the Group_Name lists, so the new group appears there the
    /// next time those grids bind.
    /// </summary>
    protected void LinkButtonAddGroup_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["GroupName"];
        UpdateDtWithGridView(gvGroupName, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Default_Open"] = "Yes";
        dr["Is_Compulsory"] = "false";
        dr["Show_Heading"] = "true";
        dtTemp.Rows.Add(dr);
        gvGroupName.DataSource = dtTemp;
        gvGroupName.DataBind();
        ViewState["GroupName"] = dtTemp;
    }
}
