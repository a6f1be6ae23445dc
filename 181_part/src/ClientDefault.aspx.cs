/*
 * Maintains client records in TACT_Client_Master, each with a list of input ids in
 * TACT_Client_Details, and shows one client at a time with add, save, delete, navigation, search
 * and export. Page_Load reads the current position back from lblCurrentPosition. On first load it
 * also fills the rights labels and shows the record. Button handlers pass a command name to
 * base.MyButtonClick, and MyRefresh handles those same names here, calling base.MyRefresh for
 * Delete. The detail rows live in Session["Report_Details"] between postbacks: DisplayData and
 * ClearData store them, the grid edits them, and SaveCheck and Save read them back. lblMode ("",
 * "Add" or "Edit") decides which buttons are enabled.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;

public partial class ClientDefault : MyDataPage
{
    #region "Control Events"

    /// <summary>
    /// TableName, TableOrderBy and currentPosition are set again on each request, because
    /// lblCurrentPosition's text is what carries the position between postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "TACT_Client_Master";
        TableOrderBy = "Client_Name";
        currentPosition = System.Convert.ToInt32(lblCurrentPosition.Text);
        
        if (!IsPostBack)
        {
            // Fills lblAddRight, lblEditRight and lblDelRight by ref for this page and the user in
            // Session["UserId"]; of these, only lblAddRight is tested in this file, by the Add
            // command.
            base.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);           
            base.GetData();
            DisplayData();
            // With no rows there is nothing to edit, so the mode is cleared and
            // ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }                      
        }
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are recomputed from lblMode on every load; MyRefresh repeats this after it
        // changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows the first row of dtMain and loads that client's detail rows, using the id just written
    /// to lblClient_Id. The detail table goes into Session["Report_Details"] so grid edits,
    /// SaveCheck and Save all work on that same table.
    /// </summary>
    public override void DisplayData()
    {
        try
        {           
            if (dtMain.Rows.Count > 0)
            {
                lblClient_Id.Text = dtMain.Rows[0]["Client_Id"].ToString();                
                Client_Name.Text = dtMain.Rows[0]["Client_Name"].ToString();               

                
                // row_id is kept in lblRowId for SaveCheck's timestamp and duplicate-name checks
                // and for the Delete branch.
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

                
                dtTemp = FunctionClassObj.GetData("SELECT Input_id FROM TACT_Client_Details WHERE Client_Id = " + lblClient_Id.Text);
                Session["Report_Details"] = dtTemp;
                gvDetails.DataSource = dtTemp;
                gvDetails.DataBind();
            }
            else
            {
                // With no record the form and detail grid are emptied instead.
                ClearData();
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Blanks the client fields and stores a detail table for Client_Id -1 in the session, so the
    /// table carries the Input_id column that LinkButtonAddLink_Click and Save later extend and
    /// read.
    /// </summary>
    public override void ClearData()
    {
        try
        {
            lblClient_Id.Text = Client_Name.Text =  "";           

            dtTemp = FunctionClassObj.GetData("SELECT Input_id FROM TACT_Client_Details WHERE Client_Id = -1");
            Session["Report_Details"] = dtTemp;
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
        }
        catch (Exception ex)
        {
            Master.DisplayMessage(ex.Message);
        }
    }

    /// <summary>
    /// Handles each command name sent through base.MyButtonClick. After the switch, including after
    /// a caught exception, the buttons are reset from lblMode; branches that return early skip that
    /// reset.
    /// </summary>
    public override void MyRefresh(string command)
    {
        try
        {
            switch (command)
            {
                case "Add":                
                    // lblAddRight holds the text filled in Page_Load; only the exact string
                    // "False" blocks adding.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        base.cancel();
                        return;
                    }
                    // Recording "Add" in lblMode makes the Save branch insert rather than update.
                    lblMode.Text = "Add";
                    Client_Name.Focus();                   
                    break;

                case "Delete":
                    // Detail rows of the shown client are removed first; rowId is then set from
                    // lblRowId before base.MyRefresh handles the command.
                    FunctionClassObj.ExecuteCommand("DELETE TACT_Client_Details WHERE Client_Id  = " + lblClient_Id.Text);

                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh(command);
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    base.AddUserLog("Report " + Client_Name.Text + " Deleted.");

                    // If no rows remain, the mode and position labels are reset, so the next load
                    // shows an empty form with only Add enabled.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No more record to delete.");
                    }
                    break;

                // Save runs only in Add or Edit mode and only after SaveCheck passes. Add inserts
                // the name and reads the new id from SCOPE_IDENTITY() into lblClient_Id, and Edit
                // updates the name by lblClient_Id. Either way the details are rebuilt: all rows
                // for the client are deleted, then each session row with an id above 0 is
                // inserted, so rows left at "0" ("--Select--") are dropped.
                case "Save":
                    if (lblMode.Text == "")
                        return;
                    if (!SaveCheck())
                        return;

                    if (lblMode.Text == "Add")
                    {
                        // Quotes in the name are doubled so the text stays one SQL string literal.
                        lblClient_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Client_Name)" +
                                            " VALUES('" + Client_Name.Text.Trim().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");                        

                        base.AddUserLog("Report " + Client_Name.Text + " Added.");
                    }
                    else
                    {                       
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Client_Name = '" +
                                                Client_Name.Text.Trim().Replace("'", "''") + "' WHERE Client_Id = " + lblClient_Id.Text);

                        base.AddUserLog("Report " + Client_Name.Text + " Saved.");
                    }
                    FunctionClassObj.ExecuteCommand("DELETE TACT_Client_Details WHERE Client_Id = " + lblClient_Id.Text);
                                        
                    dtTemp = (DataTable)Session["Report_Details"];                    
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        if (FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) > 0)
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO TACT_Client_Details(Client_Id,Input_Id) VALUES(" + 
                                                            lblClient_Id.Text + ",'" + FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) + "')");                          
                        }
                    }                    

                    Master.DisplayMessage("Record saved sucessfully!!");                   
                    // Finds the saved client's position in TableOrderBy order with row_number(),
                    // matching on the trimmed name, which SaveCheck tests for duplicates through
                    // CheckExisting. Example: with names A, B and C, saving B gives row_no 2, and
                    // GetData then shows B.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT Client_Name,Convert(int,time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " +
                                        TableName + " ) AS " + TableName + " WHERE Client_Name = '" + Client_Name.Text.Trim().Replace("'", "''") +
                                        "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    // After a save the record is reloaded in Edit mode, which also refreshes the
                    // session detail table from the database.
                    lblMode.Text = "Edit";
                    base.GetData();
                    DisplayData();
                    break;

                // Cancel only sets the mode: Edit if a record is loaded, otherwise none. The shown
                // values are not reloaded here.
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
                    // Navigation copies currentPosition into lblCurrentPosition so the next
                    // Page_Load reads the new position back.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;

            }
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Validates before Save. In Edit mode a false result from CheckTimeStamp for the row id is
    /// reported as a change by another user. CheckExisting is given the trimmed name, the mode and
    /// the row id. The session detail rows are then compared in pairs. Any failure shows an error
    /// and returns false, and MyRefresh returns without saving.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = System.Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user."); return false;
        }

        if (FunctionClassObj.CheckExisting(TableName, "Client_Name = '" + Client_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Report Name already Exists");
            Client_Name.Focus();
            return false;
        }       

        dtTemp = (DataTable)Session["Report_Details"];
        // Each pair i<j is compared once, and values not above 0 are unselected rows and are
        // skipped. Example: rows 5, 0, 5 give "Name at position 3 already exists at position 1",
        // with positions counted from 1.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            for (int j = i + 1; j < dtTemp.Rows.Count; j++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) > 0 && FunctionClassObj.StringToInt(dtTemp.Rows[j][0].ToString()) > 0 &&
                     (FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) == FunctionClassObj.StringToInt(dtTemp.Rows[j][0].ToString())))
                {                    
                    Master.DisplayError("Name at position " + (j + 1) + " already exists at position " + (i + 1) + ".");
                    Client_Name.Focus();
                    return false;
                }
            }
        }       
        return true;
    }

    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // The session table and the grid go to UpdateDtWithGridView1 and are rebound before Save,
        // because SaveCheck and the Save branch read only Session["Report_Details"], not the grid.
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);        
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        Session["Report_Details"] = dtTemp;        
        base.MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Last");
    }

    #region Search
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The validator for the second search row is turned on only when a second field is chosen.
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
    /// Opening tab index 1 clears the search text and runs an unfiltered search, which fills the
    /// result grid and then switches to tab 2.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds a query over every field listed in ddSearch, numbered as SrNo, which then becomes the
    /// record position. Each ddSearch value is a one-letter prefix followed by a column name:
    /// Substring(1) gives the column, and a prefix of "n" marks a field whose search text must pass
    /// IsDecimal. Example: "nClient_Id" gives column Client_Id with a numeric check.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strSelectField = string.Empty;
            int colIndex = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strSelectField == string.Empty)
                    {
                        strSelectField = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        strSelectField = strSelectField + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    colIndex++;
                }                
            }

            // Rows are numbered in the inner query before the outer WHERE filters, so SrNo stays
            // the position in the full ordered table. Example: if only the third client by name
            // matches, its SrNo is 3.
            string strSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + strSelectField + " FROM " + TableName + " ) " + TableName;

            // Filtering applies only when there is search text and a field is chosen; otherwise
            // all rows are returned.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSql += " WHERE " + ddSearch.SelectedValue.Substring(1);

                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
                    // On a non-numeric value for a numeric field, the current record is
                    // redisplayed and the search stops.
                    if (!FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric"); currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        base.GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                }

                // "Start With", "End With" and "Like" become LIKE patterns. Any other Search_Opr1
                // value is written into the SQL as the operator itself, followed by the quoted
                // text. Single quotes are removed from the text, not doubled as in Save.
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
                    strSql = strSql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";                    
                }

                // A second condition is added only when ddSearch1 has a field chosen, with
                // RadioButtonList1's value placed between the two conditions.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    strSql += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric"); currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            base.GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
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
            // With no match the position is left unchanged. Otherwise the first match's SrNo
            // becomes the position and the results are bound to dgvSearchGrid. Either way the
            // record at that position is reloaded and tab 2 is shown.
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");                
            }
            else
            {
               lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
               lblMode.Text = "Edit";

               dgvSearchGrid.DataSource = dtTemp;
               dgvSearchGrid.DataBind();
            }

            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 2;
        }        
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Edit on a result row reads the position from the row's cell at index 1 as an integer,
    /// reloads that record and returns to tab 0.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    #endregion
    #endregion

    #region "Print/Export"
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering; the rendered HTML is put in
        // Session["PrintMe"] for the client-side PrintOpen() script.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // ExportData receives the grid with its first column hidden, a file name and the format
        // name.
        base.ExportData(dgvSearchGrid, "CampaignMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "CampaignMaster.doc", "Word");
    }
    #endregion
    
    /// <summary>
    /// Add mode allows only Save and Cancel, Edit enables all eight buttons, and any other mode,
    /// including "", allows only Add.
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

    #region "Gridview Control Events"
    /// <summary>
    /// Grid choices are copied into the session table first so adding a row keeps selections made
    /// since the last postback; the new row's id "0" shows as "--Select--" and is skipped by Save.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);        
        Session["Report_Details"] = dtTemp;
        DataRow dr = dtTemp.NewRow();
        dr[0] = "0";
        dtTemp.Rows.Add(dr);
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }

    /// <summary>
    /// A null table leaves the grid unchanged. An empty table gets one blank row so the grid
    /// renders a row, whose cells are merged into one cell reading "No Field Added."; that blank
    /// row stays in the table.
    /// </summary>
    public void FillGrid(DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
            }
            else
            {
                paraDt.Rows.Add(dtTemp.NewRow());
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
                int totCol = gvDetails.Rows[0].Cells.Count;
                gvDetails.Rows[0].Cells.Clear();
                gvDetails.Rows[0].Cells.Add(new TableCell());
                gvDetails.Rows[0].Cells[0].ColumnSpan = totCol;
                gvDetails.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }        

    /// <summary>
    /// For each data row, the Input_Id dropdown is filled from Input_Master ordered by name, a
    /// "--Select--" item with value "0" is put first, and the row's stored id is selected from the
    /// session table at the same row index. This relies on the grid being bound to the same table
    /// that is in Session["Report_Details"].
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {         
        dtTemp = (DataTable)Session["Report_Details"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddl = (DropDownList)e.Row.FindControl("Input_Id");
            if (ddl != null)
            {
                FunctionClassObj.BindDropDown(ref ddl, "SELECT Input_Id,Input_Name FROM Input_Master ORDER BY Input_Name");
                ddl.DataBind();
                ddl.Items.Insert(0, "--Select--");
                ddl.Items[0].Value = "0";
                ddl.SelectedValue = dtTemp.Rows[e.Row.RowIndex][0].ToString();
            }            
        }
    }
    #endregion       
   
}
