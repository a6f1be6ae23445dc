/*
 * Maintains chat shortcut records in the Chat_ShortCuts table. Each record is a shortcut code and
 * a message, tied to a process and a campaign. They are edited one at a time on a form with
 * navigation, and a search tab shows them in a grid that can be printed or exported. The current
 * position, mode, row id and record Id live in labels, so they carry across postbacks, and
 * Page_Load reads the position back on every request. Toolbar buttons pass a command name to
 * MyButtonClick, and the MyRefresh override reacts to those names. MyRefresh always ends by
 * setting the buttons for the resulting lblMode.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;


public partial class Admin_ChatShortCuts : MyDataPage
{
    #region Global Variables
    string strQuery = string.Empty;
    #endregion


    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // These are set on every request, not only the first, so any postback handler sees the
        // right table and ordering.
        TableName = "Chat_ShortCuts";
        TableOrderBy = "Id";
        // The label must hold integer text or this conversion throws; the label is what keeps the
        // position between requests.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (Page.IsPostBack == false)
        {
            // Fills the add, edit and delete rights labels for this page and the session's UserId;
            // MyRefresh later reads lblAddRight.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]),ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process ORDER BY Process_Name asc");
            // The campaign list holds only the placeholder until a process is chosen and its
            // campaigns are bound.
            ddlCampaignName.Items.Add("--Select--");

            GetData();
            DisplayData();
            // With no records, an empty mode makes ButtonEnableDisable fall to its default case,
            // leaving only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }

        }

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs on every request, so button states follow lblMode even when a postback does not go
        // through MyRefresh.
        ButtonEnableDisable(lblMode.Text);
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A real process reloads the campaign list with that process's campaigns; the placeholder
        // resets the list to a single placeholder item.
        if (ddlProcessName.SelectedValue != "--Select--")
        {
            ddlCampaignName.Enabled = true;
            FunctionClassObj.BindDropDown(ref ddlCampaignName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + ddlProcessName.SelectedValue);
        }
        else
        {
            ddlCampaignName.Items.Clear();
            ddlCampaignName.Items.Add("--Select--");
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering so it is left out of the printed
        // markup.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter sw = new System.IO.StringWriter();
        HtmlTextWriter htw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(htw);
        // The rendered grid HTML is left in session under PrintMe, and the client function
        // PrintOpen is then invoked.
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The file name carries today's date as day-month-two-digit-year with an .xls extension;
        // the Word export differs only by .doc.
        ExportData(dgvSearchGrid, "ChatShortCuts-" + System.DateTime.Now.Date.ToString("dd-MM-yy") + ".xls", "Excel");
     }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ChatShortCuts-" + System.DateTime.Now.Date.ToString("dd-MM-yy") + ".doc", "Word");
    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell of the clicked row is its SrNo, which becomes the new position; the
            // view then switches to the first tab and reloads the record.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            TabContainer1.ActiveTabIndex = 0;		
            GetData();
            DisplayData();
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
        SearchRecords();
    }
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 1)
        {
            SearchRecords();
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Add mode allows only Save and Cancel. Edit and Cancel enable every button. Any other value,
    /// including the empty mode, enables only Add.
    /// </summary>
    protected void ButtonEnableDisable(string Mode)
    {
       switch (Mode)
        {
            case "Add":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                    imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
            case "Edit":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    break;
                }
            case "Cancel":
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    break;
                }
            default:
                {
                    imgBtnAdd.Enabled = true;
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
        }
    }

    public override void ClearData()
    {
        // The campaign list is disabled until a process is chosen again; the process list goes
        // back to its first item.
        txtShortCutCode.Text = txtShortCutDescription.Text = "";
        ddlCampaignName.ClearSelection();
        ddlCampaignName.Enabled = false;
       
        ddlProcessName.SelectedIndex = 0;
    }

    /// <summary>
    /// Fills the form from row 0 of dtMain, or clears it when dtMain is empty.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblProcessId.Text = dtMain.Rows[0]["PID"].ToString();
            lblCampaignId.Text = dtMain.Rows[0]["CID"].ToString();          

            FunctionClassObj.SelectValue(ref ddlProcessName, dtMain.Rows[0]["PID"].ToString());            
            txtShortCutCode.Text = dtMain.Rows[0]["ShortCuts"].ToString();
            txtShortCutDescription.Text = dtMain.Rows[0]["msg"].ToString();

            // The campaign list is rebound for the stored process before CID is selected, because
            // the list only holds one process's campaigns at a time.
            FunctionClassObj.BindDropDown(ref ddlCampaignName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblProcessId.Text);
            FunctionClassObj.SelectValue(ref ddlCampaignName, dtMain.Rows[0]["CID"].ToString());

            // row_id and Id are kept in labels for SaveCheck, the update statement and delete.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            lblChatShortcutId.Text = dtMain.Rows[0]["Id"].ToString();            
        }
        else
            ClearData();
    }
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        // Only an edit checks the timestamp for rowId; if it fails, an error is shown and the save
        // stops.
        if (lblMode.Text == "Edit")
        {
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        
        // Rejects a save when the same process, campaign and shortcut code already exist. Single
        // quotes in the code are doubled so the SQL literal stays intact. The mode and rowId go
        // along with the condition.
        if (FunctionClassObj.CheckExisting(TableName, "PID = " + ddlProcessName.SelectedValue + " and CID = " + ddlCampaignName.SelectedValue + " and ShortCuts = '" + txtShortCutCode.Text.Replace("'", "''") + "' ", lblMode.Text, rowId))
        { 
            Master.DisplayError("Chat Shortcut Code already Exists for the selected campaign. Please enter valid inputs.");
            return false;
        }

        return true;
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Only the exact text "False" blocks adding; any other text in the rights label
                // lets the add go ahead.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                else
                {
                    lblMode.Text = "Add";
                    txtShortCutCode.Focus();
                }
                break;
            case "Save":
                // Save does nothing unless Add or Edit mode is active.
                if (lblMode.Text == "")
                    return;
                else
                {
                    if (SaveCheck())
                    {
                        if (lblMode.Text == "Add")
                        {
                            FunctionClassObj.ExecuteCommand("insert into " + TableName + " (PID, CID, ShortCuts, msg) values (" + ddlProcessName.SelectedValue + ", " + ddlCampaignName.SelectedValue + ", '" + txtShortCutCode.Text.Replace("'", "''") + "', '" + txtShortCutDescription.Text.Replace("'", "''") + "')");
                            Master.DisplayMessage("Records saved successfully.");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand("update " + TableName + " set PID = " + ddlProcessName.SelectedValue + ", CID=" + ddlCampaignName.SelectedValue + ", ShortCuts = '" + txtShortCutCode.Text.Replace("'", "''") + "', msg='" + txtShortCutDescription.Text.Replace("'", "''") + "' where Id = " + lblChatShortcutId.Text);
                            Master.DisplayMessage("Records updated successfully.");
                        }
                        // Recomputes the position as the row number, in Id order, of the record
                        // whose Id is in lblChatShortcutId. For example, with Ids 3, 7 and 9 and
                        // the label at 7, row_no is 2.
                        currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Id = '" + lblChatShortcutId.Text.Trim().Replace("'", "") + "'");
                        lblCurrentPosition.Text = Convert.ToString(currentPosition);
                        // After a save the page returns to Edit mode and reloads the record at
                        // that position.
                        lblMode.Text = "Edit";
                        ClearData();
                        GetData();
                        DisplayData();
                    }
                }
                break;

            case "Cancel":
                // With no records the mode becomes "Cancel", which ButtonEnableDisable still
                // treats like Edit.
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                    lblMode.Text = "Cancel";
                break;
            case "Delete":
                rowId = Convert.ToInt32(lblRowId.Text);
                // The base delete runs only if a row with the shown Id still exists; otherwise an
                // error is shown and nothing else happens.
                if (FunctionClassObj.ExecuteScalar("Select count(Id) From " + TableName + " where Id ='" + lblChatShortcutId.Text + "'") > 0)
                {
                    
                    base.MyRefresh("Delete");
                }
                else
                {
                    Master.DisplayError("You can't Delete this record.");
                    return;
                }
                Master.DisplayMessage("Record deleted sucessfully");
                // Once the last record is gone, the mode, row id and position are reset, so only
                // Add stays enabled.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No more record to delete.");
                }
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Whatever currentPosition holds now is written back to the label so the next
                // request starts from it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            default:
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    protected void SearchRecords()
    {
        try
        {

            string strQuery = string.Empty;
            // SrNo numbers results in Id order. The inner join to process drops shortcuts with no
            // matching process. The left join keeps shortcuts whose campaign is missing, with a
            // null campaign name.
            strQuery = "SELECT  row_number() over (order by chatShortcut.Id) as SrNo, chatShortcut.ShortCuts ShortCutCode, chatShortcut.msg Description, process.process_name ProcessName, campMaster.Campaign_Name CampaignName FROM " + TableName + " chatShortcut " +
               "join process process on process.pid = chatShortcut.PID " +
               "left join Campaign_Master campMaster on campMaster.Campaign_Id = chatShortcut.CID ";


            // The filter applies only when there is search text and a search field is chosen.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                // The first character of the selected field value is dropped before it is used as
                // the column expression.
                strQuery = strQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // End With builds Like '%text', Start With builds Like 'text%', and Like builds
                // Like '%text%'. Any other choice is written in as the comparison operator itself.
                // For example, Start With and "hi" give Like 'hi%'. Single quotes are removed from
                // the text.
                if (Search_Opr1.SelectedValue == "End With")
                {
                    strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Start With")
                {
                    strQuery = strQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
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
                    // The radio list's value joins the second condition to the first, and it is
                    // built the same way from the second field, operator and text.
                    strQuery = strQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (Search_Opr2.SelectedValue == "End With")
                    {
                        strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Start With")
                    {
                        strQuery = strQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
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
          
            dtTemp = FunctionClassObj.GetData(strQuery);

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
                dgvSearchGrid.Visible = false;
            }
            else
            {
                // Every null cell becomes "-", so a missing campaign name shows as a dash in the
                // grid.
                for (int rowIndex = 0; rowIndex < dtTemp.Rows.Count; rowIndex++)
                {
                    DataRow dr = dtTemp.Rows[rowIndex];
                    for(int i=0;i<dtTemp.Columns.Count;i++)
                    {
                        if (ReferenceEquals(dr[i], System.DBNull.Value))
                        { 
                            dr[i] = "-";
                        }
                    }
                }
                // The first result's SrNo becomes the current position, and the mode switches to
                // Edit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
                dgvSearchGrid.Visible = true;
            }
            // With no results, the label still holds its earlier position, so the form keeps
            // showing that record.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the search is shown as its exception message.
            Master.DisplayError(ex.Message);
        }
    }
    #endregion
}
