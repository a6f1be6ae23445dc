using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Data.SqlClient;

public partial class cp_AddRights : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    DataTable dtSubTable = new DataTable();
    private CheckBox chk;
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "User_Master";
        TableOrderBy = "User_Name";
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            lblAddRight.Text = "False";
            GetData();
            DisplayData();
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        this.Title += " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            if (dtMain.Rows[0]["User_Name"].ToString().ToUpper() != "ADMIN")
            {
                txtUserName.Text = dtMain.Rows[0]["User_Name"].ToString();
                txtUserId.Text = dtMain.Rows[0]["User_Id"].ToString();
                CallLogReport_Days.Text = dtMain.Rows[0]["CallLogReport_Days"].ToString();
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
                chkSelectAll.Checked = false;
                DisplayRightsGrid();
            }
            else
            {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM User_Master") > 1) MyButtonClick("Next");
                else
                {
                    lblMode.Text = "";
                    ClearData();
                }
            }
        }
        else
        {
            ClearData();
        }
    }

    public void DisplayRightsGrid()
    {
        string sqlStr = "SELECT Process.PId as Process_Id,Process.Process_Name,Process_Rights.View_Process,Process_Rights.View_Report,Process_Rights.Import_Data,Process_Rights.Export_Data"
                        + " FROM Process_Rights JOIN Process ON Process_Rights.Process_Id = Process.PId WHERE Process_Rights.User_Id = '" + CurrentUserId()
                        + "' AND Process.Pid IN (" + Session["UserProcessId"] + ")"
                        + " UNION SELECT Pid Process_Id,Process_Name,'False' View_Process,'False' View_Report,'False' Import_Data,'False' Export_Data FROM Process WHERE Pid NOT IN (SELECT Process_Id FROM Process_Rights WHERE User_Id = '" + CurrentUserId()
                        + "') AND Pid IN (" + Session["UserProcessId"] + ") ORDER BY Process_Name ";
        dtSubTable = FunctionClassObj.GetData(sqlStr);
        if (dtSubTable.Rows.Count > 0)
        {
            Session["dtSubTable"] = dtSubTable;
            gvRights.DataSource = dtSubTable;
            gvRights.DataBind();
            int totalProcess = FunctionClassObj.ExecuteScalar("SELECT Count(PId) AS totalProcess FROM Process");

            int openRights = FunctionClassObj.ExecuteScalar("SELECT Count(View_Process) as openRights FROM Process_Rights WHERE View_Process = 'True' AND User_Id = " + CurrentUserId());
            if (totalProcess == openRights)
                ((CheckBox)gvRights.HeaderRow.FindControl("chkViewAll")).Checked = true;

            int insertRights = (int)FunctionClassObj.ExecuteScalar("SELECT Count(View_Report) as insertRights FROM Process_Rights WHERE View_Report = 'True' AND User_Id = " + CurrentUserId());
            if (totalProcess == insertRights)
                ((CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll")).Checked = true;

            int updateRights = (int)FunctionClassObj.ExecuteScalar("SELECT Count(Import_Data) as updateRights FROM Process_Rights WHERE Import_Data = 'True' AND User_Id = " + CurrentUserId());
            if (totalProcess == updateRights)
                ((CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll")).Checked = true;

            int deleteRights = (int)FunctionClassObj.ExecuteScalar("SELECT count(Export_Data) as deleteRights FROM Process_Rights WHERE Export_Data = 'True' AND User_Id = " + CurrentUserId());
            if (totalProcess == deleteRights)
                ((CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll")).Checked = true;

            if (totalProcess == openRights && totalProcess == insertRights && totalProcess == updateRights && totalProcess == deleteRights)
            {
                chkSelectAll.Checked = true;
            }

        }
        Session["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT p.Report_Id ,p.Report_Name,prr.Report_Days_From FROM Report_Master p inner join Process_Rights_Reports prr on p.Report_ID=prr.Report_ID and prr.User_Id= '" + CurrentUserId() + "'");
        gvDetails1.DataSource = dtTemp;
        gvDetails1.DataBind();
    }

    private int CurrentUserId()
    {
        return Convert.ToInt32(txtUserId.Text.Trim());
    }

    public override void ClearData()
    {
        txtUserName.Text = "";
        txtUserId.Text = "-1";
        CallLogReport_Days.Text = "";
        chkSelectAll.Checked = false;
        DisplayRightsGrid();
    }

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                txtUserName.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (txtUserName.Text.ToUpper().Trim() == "ADMIN")
                {
                    Master.DisplayError("Admin user can not be deleted.");
                    return;
                }
                rowId = Convert.ToInt32(lblRowId.Text);
                FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Reports WHERE User_Id = " + CurrentUserId());
                if (FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE User_Id = " + CurrentUserId()) >= 1)
                {
                    Master.DisplayMessage("Record delete successfully.");
                    AddUserLog("Procees Rights " + txtUserName.Text + " Deleted");
                }
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                }
                break;
            case "Save":
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (txtUserName.Text.ToUpper().Trim() == "ADMIN")
                {
                    Master.DisplayError("Admin user can not be Changed.");
                    return;
                }
                if (lblMode.Text == "")
                {
                    return;
                }
                if (!SaveCheck())
                {
                    return;
                }
                if (lblMode.Text == "Add")
                {
                    txtUserId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO User_Master (User_Name,User_Pwd,CallLogReport_Days) Values('" + txtUserName.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.GetHash(txtUserName.Text.Trim().Replace("'", "''")) + "','" +  FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'","")) + "');SELECT SCOPE_IDENTITY()");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE User_Master SET User_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "',CallLogReport_Days = '" + FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'", "'")) + "' WHERE User_Id = " + CurrentUserId());
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE User_Id = " + CurrentUserId());
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Reports WHERE User_Id = " + CurrentUserId());
                }
                AddUserLog("Procees Rights " + txtUserName.Text + " Updated");
                Master.DisplayMessage("Record saved successfully.");
                dtSubTable = (DataTable)Session["dtSubTable"];
                dtTemp = (DataTable)Session["dtTemp"];

                for (int i = 0; i < dtSubTable.Rows.Count; i++)
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights(Process_Id,User_Id,View_Process,View_Report,Import_Data,Export_Data ) Values(" +
                        dtSubTable.Rows[i]["Process_Id"] + "," + CurrentUserId() + ",'" + dtSubTable.Rows[i]["View_Process"] + "','" +
                        dtSubTable.Rows[i]["View_Report"] + "','" + dtSubTable.Rows[i]["Import_Data"] + "','" + dtSubTable.Rows[i]["Export_Data"] + "')");
                }
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()))
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Reports(User_Id,Report_Days_From,Report_Id) Values( " +
                            CurrentUserId() + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Report_Days_From"].ToString()) + "," +
                            dtTemp.Rows[i]["Report_Id"] + ")");
                }
                Session["dtSubTable"] = null;
                Session["dtTemp"] = null;
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") as row_no FROM " + TableName + ") as " + TableName + " WHERE User_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                if (dtMain.Rows.Count > 0) lblMode.Text = "Edit"; else lblMode.Text = "";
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

    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (txtUserName.Text.Trim() == "")
        {
            Master.DisplayError("User name can not blank.");
            return false;
        }
        if (lblMode.Text == "Edit" && txtUserId.Text.Trim() == "1" && txtUserName.Text.ToUpper().Trim() != "ADMIN")
        {
            Master.DisplayError("Admin user can not be changed.");
            return false;
        }
        if (lblMode.Text == "Edit" && FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
        {
            Master.DisplayError("Record is already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "user_name = '" + txtUserName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("User name already Exists.");
            return false;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        if (dtSubTable.Rows.Count > 0)
        {
            for (int i = 0; i < dtSubTable.Rows.Count; i++)
            {
                if (dtSubTable.Rows[i]["View_Report"].ToString() == "True" ||
                    dtSubTable.Rows[i]["Import_Data"].ToString() == "True" ||
                    dtSubTable.Rows[i]["Export_Data"].ToString() == "True" )
                {
                    if (dtSubTable.Rows[i]["View_Process"].ToString() == "False")
                    {
                        Master.DisplayError("View Process rights are must for View Report/Import Data/Export Data rights for " + dtSubTable.Rows[i]["Process_Name"].ToString());
                        return false;
                    }
                }
            }
        }
        dtTemp = (DataTable)Session["dtTemp"];
        if (dtTemp.Rows.Count > 0)
        {

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string name = dtTemp.Rows[i]["Report_Id"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    if (name == dtTemp.Rows[j]["Report_ID"].ToString())
                    {
                        Master.DisplayError("Report Name Already Exist at Row No " + (j + 1));
                        return false;
                    }
                }
            }
        }
        return true;
    }

    protected void Form_Open_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void CheckBox3_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void TextBox_TextChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e) { MyButtonClick("Add"); }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtTemp"] = dtTemp;
        MyButtonClick("Save");
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e) { MyButtonClick("Cancel"); }
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e) { MyButtonClick("Delete"); }
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e) { MyButtonClick("First"); }
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e) { MyButtonClick("Previous"); }
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e) { MyButtonClick("Next"); }
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e) { MyButtonClick("Last"); }

    //---------------------------------------------------- Search and Print Functions -----------------------------------------------------------------

    protected void BtnSearch_Click(object sender, EventArgs e) { searchRecords(); }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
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
            string SrtStr = string.Empty;
            int Count = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SrtStr == string.Empty)
                    {
                        SrtStr = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        SrtStr += ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    Count = Count + 1;
                }
            }
            string sqlstr1 = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + " ) as SrNo, " + SrtStr + " FROM "
                 + TableName + ") AS " + TableName;
            sqlstr1 += " WHERE User_Name <> 'admin'";
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                sqlstr1 += " AND " + ddSearch.SelectedValue.Substring(1);
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    sqlstr1 += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    sqlstr1 += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    sqlstr1 += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    sqlstr1 += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    sqlstr1 += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        sqlstr1 += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        sqlstr1 += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        sqlstr1 += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        sqlstr1 += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(sqlstr1);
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
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception f)
        {
            Master.DisplayError(f.Message);
        }
    }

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

    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvRights.Rows)
        {
            chk = (CheckBox)r.Cells[0].FindControl("View_Process");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;

            chk = (CheckBox)r.Cells[0].FindControl("View_Report");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;

            chk = (CheckBox)r.Cells[0].FindControl("Import_Data");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;

            chk = (CheckBox)r.Cells[0].FindControl("Export_Data");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        }
        ((CheckBox)gvRights.HeaderRow.FindControl("chkViewAll")).Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll")).Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll")).Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll")).Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }


    protected void chkOpenAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvRights.Rows)
        {
            chk = (CheckBox)r.Cells[0].FindControl("View_Process");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void chkInsertAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvRights.Rows)
        {
            chk = (CheckBox)r.Cells[0].FindControl("View_Report");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void chkUpdateAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvRights.Rows)
        {
            chk = (CheckBox)r.Cells[0].FindControl("Import_Data");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void chkDeleteAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvRights.Rows)
        {
            chk = (CheckBox)r.Cells[0].FindControl("Export_Data");
            chk.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    // --------------------------------------------------  Print and Export Events ----------------------------------------------------------------

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "", "PrintOpen()", true);

    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ProcessRights.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ProcessRights.doc", "Word");
    }
    //----------------------------------------Report Rights-----------------------------------------------
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtTemp"] = dtTemp;
        DataRow dr = dtTemp.NewRow();
        // dr empty now add data to it.
        dr["Report_Id"] = "0";
        dr["Report_Days_From"] = "0";

        dtTemp.Rows.Add(dr);
        Session["dtTemp"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }

    protected void gvDetails1_RowDataBound(object sender, GridViewRowEventArgs e)
    {        
        dtTemp = (DataTable)Session["dtTemp"];
        Session["dtTemp"] = dtTemp;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlIf = (DropDownList)e.Row.FindControl("Report_Id");
            if (ddlIf != null)
            {
                FunctionClassObj.BindDropDown(ref ddlIf, "select Report_Id,Report_Name from Report_Master");
                ddlIf.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Report_Id"].ToString();
            }
        }
    }

    protected void gvDetails1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["dtTemp"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }

    protected void gvDetails1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtMaster"] = dtTemp;
        DataRow newRow = dtTemp.NewRow();
        newRow["Report_Name"] = "0";
        dtTemp.Rows.InsertAt(newRow, e.NewEditIndex);
        Session["dtMaster"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }

    public void FillGrid(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                paraDt.Rows.Add(paraDt.NewRow()); //creating an empty row
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                int TotalCol = gvPara.Rows[0].Cells.Count; //getting total no. of columns
                gvPara.Rows[0].Cells.Clear(); //clearing all columns of 1st row cells
                gvPara.Rows[0].Cells.Add(new TableCell()); //adding a single cell
                gvPara.Rows[0].Cells[0].ColumnSpan = TotalCol; //spanning the single cell over all columns
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
}
