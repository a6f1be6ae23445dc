#pragma warning disable 1591

using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// parameters class.
/// </summary>
public class QA_Parameters : global::MyDataPage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Master property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    public new Administrator_MasterPage Master {
        get {
            return ((Administrator_MasterPage)(base.Master));
        }
    }
    
    /// <summary>
    /// imgBtnAdd control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd;
    
    /// <summary>
    /// imgBtnSave control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    
    /// <summary>
    /// imgBtnCancel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    
    /// <summary>
    /// imgBtnDelete control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnDelete;
    
    /// <summary>
    /// imgBtnFirst control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnFirst;
    
    /// <summary>
    /// imgBtnPrevious control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    
    /// <summary>
    /// imgBtnNext control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnNext;
    
    /// <summary>
    /// imgBtnLast control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnLast;
    
    /// <summary>
    /// ImageButton1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    
    /// <summary>
    /// CollapsiblePanelExtender1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    
    /// <summary>
    /// ddSearch control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddSearch;
    
    /// <summary>
    /// Search_Opr1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr1;
    
    /// <summary>
    /// txtSearch control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    
    /// <summary>
    /// RadioButtonList1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    
    /// <summary>
    /// ddSearch1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddSearch1;
    
    /// <summary>
    /// Search_Opr2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr2;
    
    /// <summary>
    /// txtSearch1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtSearch1;
    
    /// <summary>
    /// RequiredFieldValidator2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    
    /// <summary>
    /// ValidatorCalloutExtender1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    
    /// <summary>
    /// BtnSearch control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Button BtnSearch;
    
    /// <summary>
    /// Panel2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Panel Panel2;
    
    /// <summary>
    /// UpdatePanel1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// txtparameter control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtparameter;
    
    /// <summary>
    /// RequiredFieldValidator1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    
    /// <summary>
    /// ValidatorCalloutExtender2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    
    /// <summary>
    /// txtorder control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtorder;
    
    /// <summary>
    /// RequiredFieldValidator3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    
    /// <summary>
    /// ValidatorCalloutExtender3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    
    /// <summary>
    /// TextBox1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    
    /// <summary>
    /// ColorPicker1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ColorPickerExtender ColorPicker1;
    
    /// <summary>
    /// TextBox2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox2;
    
    /// <summary>
    /// ColorPickerExtender1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ColorPickerExtender ColorPickerExtender1;
    
    /// <summary>
    /// TabPanel1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel1;
    
    /// <summary>
    /// printButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton printButton;
    
    /// <summary>
    /// printExcel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton printExcel;
    
    /// <summary>
    /// printWord control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton printWord;
    
    /// <summary>
    /// dgvSearchGrid control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    
    /// <summary>
    /// TabPanel2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel2;
    
    /// <summary>
    /// TabContainer1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    
    /// <summary>
    /// txtUserId control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtUserId;
    
    /// <summary>
    /// UpdatePanel2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    
    /// <summary>
    /// lblCurrentPosition control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    
    /// <summary>
    /// lblRowId control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblRowId;
    
    /// <summary>
    /// lblMode control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblMode;
    
    /// <summary>
    /// lblAddRight control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    
    /// <summary>
    /// lblEditRight control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    
    /// <summary>
    /// lblDelRight control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    
    /// <summary>
    /// UpdateProgress1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    
    protected void Page_Load(object sender, EventArgs e) {
        TableName = "QA_Parameter_Master";
        TableOrderBy = "Order_By";
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack) {
            base.IsAuthenticatedUser("../QA/Parameters.aspx", Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            base.GetData();
            DisplayData();
            if (dtMain.Rows.Count <= 0) {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }
    
    public override void DisplayData() {
        if (dtMain.Rows.Count > 0) {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            txtUserId.Text = dtMain.Rows[0]["parameter_id"].ToString();
            txtparameter.Text = dtMain.Rows[0]["parameter_Name"].ToString();
            TextBox1.Text = dtMain.Rows[0]["Font_Color"].ToString();
            TextBox2.Text = dtMain.Rows[0]["BackGround_Color"].ToString();
            txtorder.Text = dtMain.Rows[0]["Order_By"].ToString();
            return;
        }
        ClearData();
    }
    
    public override void ClearData() {
        txtUserId.Text = "-1";
        txtparameter.Text = "";
        TextBox1.Text = "";
        TextBox2.Text = "";
        txtorder.Text = "";
    }
    
    public override void MyRefresh(string command) {
        switch (command) {
            case "Add":
                if (lblAddRight.Text == "False") {
                    Master.DisplayError("Access Denied.");
                    base.cancel();
                    return;
                }
                lblMode.Text = "Add";
                ClearData();
                txtparameter.Focus();
                break;
            case "Delete":
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!");
                base.AddUserLog("Parameter " + txtparameter.Text + " Deleted.");
                if (dtMain.Rows.Count == 0) {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                if (lblMode.Text == "") {
                    return;
                }
                if (!SaveCheck()) {
                    return;
                }
                if (lblMode.Text == "Add") {
                    string insertQuery = "INSERT INTO " + TableName
                        + " (parameter_Name,Font_Color,BackGround_Color,Order_By) Values('"
                        + txtparameter.Text.Trim().Replace("'", "''") + "','"
                        + TextBox1.Text.Trim().Replace("'", "''") + "','"
                        + TextBox2.Text.Trim().Replace("'", "''") + "','"
                        + FunctionClassObj.StringToInt(txtorder.Text.Trim().Replace("'", ""))
                        + "');SELECT SCOPE_IDENTITY()";
                    txtUserId.Text = FunctionClassObj.ExecuteScalarString(insertQuery);
                    base.AddUserLog("Parameter " + txtparameter.Text + " Added.");
                } else {
                    string updateQuery = "UPDATE " + TableName
                        + " SET parameter_Name = '" + txtparameter.Text.Trim().Replace("'", "")
                        + "',Font_Color= '" + TextBox1.Text.Trim().Replace("'", "''")
                        + "',BackGround_Color = '" + TextBox2.Text.Trim().Replace("'", "''")
                        + "',Order_By='" + FunctionClassObj.StringToInt(txtorder.Text.Trim())
                        + "' WHERE parameter_id = '" + txtUserId.Text.Replace("'", "''") + "'";
                    FunctionClassObj.ExecuteCommand(updateQuery);
                    base.AddUserLog("Parameter " + txtparameter.Text + " Saved.");
                }
                Master.DisplayMessage("Record saved sucessfully!!");
                string positionQuery = "SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy
                    + ") AS row_no FROM " + TableName + ") AS " + TableName
                    + " WHERE parameter_id = '" + txtUserId.Text.Trim().Replace("'", "") + "'";
                currentPosition = FunctionClassObj.ExecuteScalar(positionQuery);
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                base.GetData();
                DisplayData();
                break;
            case "Cancel":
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
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    
    private bool SaveCheck() {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId)) {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (txtparameter.Text.Trim() == "") {
            Master.DisplayError("Parameter Name is Required.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "parameter_Name='" + txtparameter.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId)) {
            Master.DisplayError("Parameter Name Already Exists.");
            return false;
        }
        return true;
    }
    
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Add");
    }
    
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Save");
    }
    
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Cancel");
    }
    
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Delete");
    }
    
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("First");
    }
    
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Previous");
    }
    
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Next");
    }
    
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e) {
        base.MyButtonClick("Last");
    }
    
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
    
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e) {
        RequiredFieldValidator2.Enabled = ddSearch1.SelectedValue != "--Select--";
    }
    
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e) {
        if (TabContainer1.ActiveTabIndex == 1) {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    
    public void searchRecords() {
        try {
            string columns = string.Empty;
            foreach (ListItem item in ddSearch.Items) {
                if (item.Value != "--Select--") {
                    if (columns == string.Empty) {
                        columns = item.Value.Substring(1);
                    } else {
                        columns = columns + ", " + item.Value.Substring(1);
                    }
                }
            }
            string query = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, "
                + columns + " FROM " + TableName + ") " + TableName;
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--") {
                query += " WHERE " + ddSearch.SelectedValue.Substring(1);
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim())) {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    base.GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                string firstValue = txtSearch.Text.Trim().Replace("'", "");
                if (Search_Opr1.SelectedValue == "Start With") {
                    query += " Like '" + firstValue + "%' ";
                } else if (Search_Opr1.SelectedValue == "End With") {
                    query += " Like '%" + firstValue + "' ";
                } else if (Search_Opr1.SelectedValue == "Like") {
                    query += " Like '%" + firstValue + "%' ";
                } else {
                    query += Search_Opr1.SelectedValue + " '" + firstValue + "' ";
                }
                if (ddSearch1.SelectedValue != "--Select--") {
                    query += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim())) {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        base.GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    string secondValue = txtSearch1.Text.Trim().Replace("'", "");
                    if (Search_Opr2.SelectedValue == "Start With") {
                        query += " Like '" + secondValue + "%' ";
                    } else if (Search_Opr2.SelectedValue == "End With") {
                        query += " Like '%" + secondValue + "' ";
                    } else if (Search_Opr2.SelectedValue == "Like") {
                        query += " Like '%" + secondValue + "%' ";
                    } else {
                        query += Search_Opr2.SelectedValue + " '" + secondValue + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(query);
            if (dtTemp.Rows.Count == 0) {
                Master.DisplayError("No Record Found.");
            } else {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        } catch (Exception ex) {
            Master.DisplayError(ex.Message);
        }
    }
    
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e) {
        if (e.CommandName == "Edit") {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            base.GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    
    protected void printButton_Click(object sender, ImageClickEventArgs e) {
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWriter = new StringWriter();
        HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
        dgvSearchGrid.RenderControl(htmlWriter);
        Session["PrintMe"] = stringWriter.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    
    protected void printExcel_Click(object sender, ImageClickEventArgs e) {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }
    
    protected void printWord_Click(object sender, ImageClickEventArgs e) {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }
}

#pragma warning restore 1591
