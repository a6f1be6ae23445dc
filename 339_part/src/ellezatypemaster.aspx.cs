/*
 * Maintains the card type master table: each record pairs a process from the Process table with a
 * card type, an annual fee and a recording file name. The page keeps its state in labels that
 * survive postbacks: lblMode holds "", "Add" or "Edit", lblCurrentPosition holds the 1-based row
 * position to load, lblID holds the record id, and lblRowId holds the record's converted time
 * stamp. Page_Load sets the table settings. The grid and the tab change set the position, and
 * GetData and DisplayData then load that row into the form. The four buttons send "Add", "Save",
 * "Cancel" or "Delete" to MyButtonClick, the same command names that MyRefresh handles. MyRefresh
 * ends by setting which buttons are enabled for the resulting mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ellezatypemaster : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // These settings are assigned again on every request, postbacks included. TableQuery adds
        // row_id, the time stamp converted to int, and row_no, the 1-based position in
        // pid,card_type order. The "1=1" condition matches every row.
        TableName = "fensanor_card_type_master";
        TableOrderBy = "pid,card_type";
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " where 1=1 ";
        // The position label must always hold an integer. It is parsed on every request, outside
        // the try block.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (IsPostBack == false)
        {
            try
            {
                FunctionClassObj.BindDropDown(ref ddlProcessName, "select pid,process_name from Process ");
                // The first item's value is forced to "0". Selecting it therefore means no
                // process, and Save stores pid "0".
                ddlProcessName.Items[0].Value = "0";
                GetData();
                DisplayData();              
                
                // With an empty table the form stays in no mode, so only Add is enabled.
                if (dtMain.Rows.Count <= 0)
                {
                    lblMode.Text = "";
                }
            }
            catch (Exception ex)
            {
                Master.DisplayError(ex.Message);
            }
        }
        ButtonEnableDisable(lblMode.Text);
    }
    public void ButtonEnableDisable(string Mode)
    {
        // "Add" enables Save and Cancel only. "Edit" enables all four buttons. Any other mode,
        // including "", enables only Add.
        switch (Mode)
        {
            case "Add":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = imgBtnDelete.Enabled = false;
                    break;
                }
            case "Edit":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    break;
                }
            default:
                {
                    imgBtnAdd.Enabled = true;
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                    break;
                }
        }
    }
    
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell of the clicked row is read as the row position. Then the form loads
            // that record and returns to the first tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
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

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Tab index 1 is the search tab. The grid is filled each time that tab is opened.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            getdgvSearchGrid();
        }
    }
    protected void getdgvSearchGrid()
    {
        try
        {
            string query;
            // SrNo numbers the joined rows by pid,card_type, the same order as TableOrderBy. That
            // lets a SrNo be used as the position for GetData.
            query = "select Row_number()Over(order by fensanor_card_type_master.pid,card_type)SrNo,fensanor_card_type_master.id,fensanor_card_type_master.pid,Process.process_name ProcessName,fensanor_card_type_master.card_type ,fensanor_card_type_master.annual_fee ,fensanor_card_type_master.rec_name  from fensanor_card_type_master join Process on fensanor_card_type_master.pid=Process.pid ";

            dtTemp = FunctionClassObj.GetData(query);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayMessage("No Record Found.");
            }
            else
            {
                // When rows are found, the form shows the first of them in Edit mode. When none
                // are found, the position label keeps its old value.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The columns are hidden after DataBind, so they stay hidden for every later bind of
            // this grid.
            dgvSearchGrid.Columns[2].Visible = false;
            dgvSearchGrid.Columns[3].Visible = false;
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    protected void GridView_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // This hides the second cell of every row, the header row included.
        e.Row.Cells[1].Visible = false;
    }

    protected void DisplayData()
    {
        // Only the first row of dtMain is shown. An empty result clears the form.
        if (dtMain.Rows.Count > 0)
        {
            lblID.Text = dtMain.Rows[0]["id"].ToString();
            ddlProcessName.SelectedValue = dtMain.Rows[0]["pid"].ToString();
            
            txtCard_Type.Text=dtMain.Rows[0]["card_type"].ToString();
            txtAnnual_Fee.Text=dtMain.Rows[0]["annual_fee"].ToString();
            txtRecording_File_Name.Text = dtMain.Rows[0]["rec_name"].ToString();
            
            // The time stamp value is kept so that SaveCheck can detect changes made by others
            // before an Edit is saved.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }        
    }    
    
    public override void ClearData()
    {
        lblID.Text = lblRowId.Text = string.Empty;
         txtCard_Type.Text= txtAnnual_Fee.Text= txtRecording_File_Name.Text ="";
        ddlProcessName.SelectedIndex = 0;
    }

    private bool SaveCheck()
    {
        // An empty label maps to rowId 0, the value used for a new record.
        if (lblRowId.Text == "")
        {
            rowId = 0;
        }
        else
        {
            rowId = Convert.ToInt32(lblRowId.Text);
        }
        // In Edit mode the stored time stamp is checked against the table first. A mismatch stops
        // the save.
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        // A duplicate is a record with the same card_type and pid. Single quotes are doubled, so a
        // card type such as O'Neil is matched as 'O''Neil'.
        if (FunctionClassObj.CheckExisting(TableName, "card_type = '" + txtCard_Type.Text.Trim().Replace("'", "''") +"' and pid='"+ ddlProcessName.SelectedValue.Replace("'", "''") +"'", lblMode.Text, rowId) == true)
        {
            Master.DisplayError("card_type No already Exists");
            txtCard_Type.Focus();
            return false;
        }
        return true;
    }
    public override void MyRefresh(string command)
    {
        string ID;
        switch (command)
        {
            case "Add":
                // A denied Add calls cancel() and returns early, skipping the button update at the
                // end of this method.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                txtCard_Type.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // Single quotes are stripped from the id here rather than doubled. base.MyRefresh
                // runs before the DELETE statement.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh(command);
                FunctionClassObj.ExecuteCommand("DELETE fensanor_card_type_master WHERE id = '" + lblID.Text.Replace("'", "").Trim() + "'");
                Master.DisplayMessage("Record deleted sucessfully!!");
                AddUserLog("fensanor_card_type_master,card Type-" + txtCard_Type.Text + "  (" + lblID.Text + ")  Deleted.");
                // When no rows remain, the labels are reset, so the mode is "" and only Add is
                // enabled.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                // Save does nothing unless the form is in Add or Edit mode.
                if (lblMode.Text == "")
                    return;
                if (SaveCheck() == false)
                {
                    return;
                }
                ID = "0";
                if (ddlProcessName.SelectedValue != "--Select--")
                {
                    ID = ddlProcessName.SelectedValue.Replace("'", "''");
                }
                if (lblMode.Text == "Add")
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (pid,card_type,annual_fee,rec_name) Values('" + ID + "','" + txtCard_Type.Text.Replace("'", "''") + "','" + txtAnnual_Fee.Text.Replace("'", "''")+ "','" + txtRecording_File_Name.Text.Replace("'", "''") + "')");                     
                    // The new id is read back by card_type and pid. SaveCheck has already rejected
                    // duplicates of that pair.
                    lblID.Text = Convert.ToString(FunctionClassObj.ExecuteScalar("SELECT id FROM " + TableName + " WHERE card_type = '" + txtCard_Type.Text.Replace("'", "''") + "' and pid = '" + ID + "'"));
                    AddUserLog("fensanor_card_type_master,process name-" + ID + ",card Type-" + txtCard_Type.Text + " Added.");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET pid = '" + ID + "',card_type='" + txtCard_Type.Text.Replace("'", "''") + "',annual_fee='" + txtAnnual_Fee.Text.Replace("'", "''") + "',rec_name='" + txtRecording_File_Name.Text.Replace("'", "''") + "' WHERE id = '" + lblID.Text.Replace("'", "''") + "'");
                    AddUserLog("fensanor_card_type_master,process name-" + ID + ",card Type-" + txtCard_Type.Text + " Edited.");
                }
                Master.DisplayMessage("Record saved sucessfully!!");
                // The saved record's position is recomputed in TableOrderBy order. For example, if
                // it now sorts third, the position becomes 3, and GetData reloads that row in Edit
                // mode.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") as row_no FROM " + TableName + ") as " + TableName + " WHERE id = '" + lblID.Text.Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit when records are loaded, otherwise to no mode. The fields
                // are left unchanged.
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                    lblMode.Text = "";
                break;
        }
        // This runs after every command that reaches the end of the switch, so the buttons match
        // the new mode.
        ButtonEnableDisable(lblMode.Text);
    }
}
