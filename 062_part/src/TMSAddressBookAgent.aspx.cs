/*
 * Runs an ASP.NET page that maintains address-book customers, each with a list of phone numbers
 * and e-mail ids, plus a search tab over the same table. Page_Load seeds the table name and sort
 * column and restores the record position from lblCurrentPosition. GetData and DisplayData then
 * load the record and its detail rows. The two detail lists live in Session as DataTables between
 * postbacks, so grid edits and added rows last until Save writes them back. Toolbar clicks go
 * through MyButtonClick with a command name. MyRefresh handles the commands, and
 * ButtonEnableDisable resets the toolbar from lblMode at the end of each request.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class TMSAddressBookAgent : MyDataPage
{
    #region "User Defined Functions"
    /// <summary>
    /// Sets the toolbar from the mode text. "Add" enables only Save and Cancel. "Edit" enables
    /// every button. Any other value, including the empty mode used when no record exists, enables
    /// only Add.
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
    /// Builds a paged-style query over the whole table and binds the matches to the search grid. It
    /// also moves the detail tab to the first match.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strColumns = string.Empty;
            // Each ddSearch value carries a one-character prefix before the column name, so
            // Substring(1) yields the column. A hypothetical "xName" lists as "Name". The
            // placeholder item is skipped, and the kept columns become the inner SELECT list.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strColumns == string.Empty)
                        strColumns = ddSearch.Items[i].Value.Substring(1);
                    else
                        strColumns = strColumns + ", " + ddSearch.Items[i].Value.Substring(1);
                }
            }
            string stri;
            // SrNo is numbered inside the inner query, before any WHERE is applied. A filtered row
            // therefore keeps its position in the full ordered table. That is the same number the
            // position label and GetData use.
            stri = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, ";
            stri += strColumns;
            stri += " FROM " + TableName + ") AS " + TableName + "";
            // The filter is added only when there is search text and a column is chosen. Otherwise
            // every row is returned.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                stri = stri + " WHERE " + (ddSearch.SelectedValue.Substring(1));
                // A prefix of "n" marks a numeric column, and the search text must then parse as a
                // decimal. On failure the current record is redisplayed and the search stops.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
                    if (FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                    {
                        DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                }


                // Three named operators become LIKE patterns. Any other operator value is appended
                // as-is before the quoted text. With "=" and text abc, the result is "Name= 'abc'
                // ". Single quotes are stripped from the text before it is quoted.
                if (Search_Opr1.SelectedValue == "Start With")


                    stri = stri + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    stri = stri + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    stri = stri + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    stri = stri + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                // A second criterion is joined with the connective from RadioButtonList1 placed
                // directly after the first clause. It is checked and built the same way using
                // txtSearch1 and Search_Opr2.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    stri = stri + RadioButtonList1.SelectedValue + " " + (ddSearch1.SelectedValue.Substring(1));
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
                        {
                            DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                    }

                    if (Search_Opr2.SelectedValue == "Start With")


                        stri = stri + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        stri = stri + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        stri = stri + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        stri = stri + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }

            }
            dtTemp = FunctionClassObj.GetData(stri);
            // With no match, the position label is left unchanged, so the reload below shows the
            // record already on screen.
            if (dtTemp.Rows.Count == 0)
            {
                DisplayError("No Record Found.");
            }
            else
            {
                // Jumps the detail view to the first match's overall position and switches to Edit
                // mode.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;

                dgvSearchGrid.DataBind();
            }


            // Runs after both outcomes: the position is reread from the label and the record is
            // reloaded, then the search tab is shown.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception Ex)
        {

            // Any exception from building or running the query is shown in the error panel, not
            // thrown.
            DisplayError(Ex.Message);
        }
    }
    #endregion

    #region "Event Handlers"
    /// <summary>
    /// Every request needs a login id in Session; without one, the response redirects to the login
    /// page and ends the request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["iLoginId"] == null)
        {
            Response.Redirect("~/TMS/TMSLogin.aspx");
        }
        TableName = "TMS_Address_Book";
        TableOrderBy = "Customer_Name";
        // The position is kept in a label so it survives postbacks. It must be restored before any
        // handler or GetData uses it.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Closes the browser window with client script when the value derived from the company
            // setup is below 2.
            if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            // Rights are held as label text and checked by MyRefresh. With these values, adding
            // and saving pass and Delete stops at its rights check.
            lblAddRight.Text = "True";
            lblEditRight.Text = "True";
            lblDelRight.Text = "False";
            GetData();
            DisplayData();
            // An empty table leaves the mode blank, so only Add is enabled.
            if (dtMain.Rows.Count <= 0)
                lblMode.Text = "";
            lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
            HyperLink4.NavigateUrl = FunctionClassObj.DevelopedByWebsite();
            HyperLink4.Text = "Developed By " + FunctionClassObj.DevelopedBy();
            Company_Logo.ImageUrl = FunctionClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            Title = Title + " " + FunctionClassObj.SoftwareVersion() + " Developed By " + FunctionClassObj.DevelopedBy() + " Registered To " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }
        // Runs on every request, postbacks included, so the toolbar always matches lblMode after
        // any handler has run.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Fills the form from the first row of dtMain. It reloads both detail lists into Session and
    /// their grids, which discards any unsaved grid edits. With no row it falls back to ClearData.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            Customer_Id.Text = dtMain.Rows[0]["Customer_Id"].ToString();
            Customer_Name.Text = dtMain.Rows[0]["Customer_Name"].ToString();
            Customer_Address.Text = dtMain.Rows[0]["Customer_Address"].ToString();
            lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
            Session["PhoneNo"] = (dtTemp = FunctionClassObj.GetData("SELECT Phone_No From TMS_Address_Book_Detail WHERE Customer_Id ='" + Customer_Id.Text + "'"));
            FillGrid(dtTemp, ref gvPhone_No);
            Session["EMail"] = (dtTemp = FunctionClassObj.GetData("SELECT Email_Id From TMS_Address_Book_Detail1 WHERE Customer_Id ='" + Customer_Id.Text + "'"));
            FillGrid(dtTemp, ref gvEmailId);
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Resets the form for a new entry. The detail queries use id "0", so Session receives
    /// DataTables with the right columns for rows added before the first Save.
    /// </summary>
    public override void ClearData()
    {
        Customer_Id.Text = "0";
        Customer_Name.Text = Customer_Address.Text = "";
        Session["PhoneNo"] = (dtTemp = FunctionClassObj.GetData("SELECT Phone_No From TMS_Address_Book_Detail WHERE Customer_Id ='" + Customer_Id.Text + "'"));
        FillGrid(dtTemp, ref gvPhone_No);
        Session["EMail"] = (dtTemp = FunctionClassObj.GetData("SELECT Email_Id From TMS_Address_Book_Detail1 WHERE Customer_Id ='" + Customer_Id.Text + "'"));
        FillGrid(dtTemp, ref gvEmailId);
    }
    /// <summary>
    /// Carries out one toolbar command and finishes by resetting the toolbar from the resulting
    /// mode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                Customer_Name.Focus();
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // Detail rows for the customer are deleted before base handling of Delete runs.
                // The record is then reloaded; if none remain, the mode, row id and position
                // labels are reset.
                rowId = Convert.ToInt32(lblRowId.Text);

                FunctionClassObj.ExecuteCommand("DELETE TMS_Address_Book_Detail WHERE Customer_Id = '" + Customer_Id.Text + "'");
                FunctionClassObj.ExecuteCommand("DELETE TMS_Address_Book_Detail1 WHERE Customer_Id = '" + Customer_Id.Text + "'");
                base.MyRefresh("Delete");
                DisplayMessage("Record delete sucessfully!!");
                AddUserLog("Address Book : " + Customer_Name.Text + " Deleted.");
                GetData();
                DisplayData();
                if (Convert.ToInt32(dtMain.Rows.Count) == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No More Record to Delete");
                }
                break;

            case "Save":

                if (lblEditRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                string stri = "";
                // A blank mode means there is no record to save, so the command does nothing.
                if (lblMode.Text == "")
                {
                    return;
                }
                // SaveCheck also copies grid edits into the Session tables, so it must run before
                // the detail rows are written below.
                if (SaveCheck() == false)
                    return;
                if (lblMode.Text == "Add")
                {
                    stri = "INSERT INTO " + TableName + "(Customer_Name,Customer_Address) VALUES('";
                stri = stri + Customer_Name.Text.Replace("'", "").Trim();
                stri = stri + @"','";
                    stri = stri + Customer_Address.Text.Replace("'", "").Trim();
                    stri = stri + @"')";

                    AddUserLog("Address Book : " + Customer_Name.Text.Replace("'", "") + " Added.");
                }
                else
                {
                    stri = "UPDATE " + TableName + " SET Customer_Name = '";
                    stri = stri + Customer_Name.Text.Replace("'", "").Trim();
                    stri = stri + "',Customer_Address = '";
                    stri = stri + Customer_Address.Text.Replace("'", "").Trim();
                    stri = stri + "' WHERE Customer_Id = '";
                    stri = stri + Customer_Id.Text;
                    stri = stri + "'";

                    AddUserLog("Address Book : " + Customer_Name.Text.Replace("'", "") + " Edited.");
                }
                if (!string.IsNullOrEmpty(stri))
                    FunctionClassObj.ExecuteCommand(stri);

                // A new row's id is read back as the largest Customer_Id with the saved name. If
                // ids 5 and 9 share the name, 9 is used for the details.
                if (lblMode.Text == "Add")
                    Customer_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT MAX(Customer_Id) FROM TMS_Address_Book WHERE Customer_Name = '" + Customer_Name.Text.Replace("'", "").Trim() + "'");
                // Details are replaced, not merged: all existing phone rows are deleted, then the
                // Session table is inserted again.
                FunctionClassObj.ExecuteCommand("DELETE TMS_Address_Book_Detail WHERE Customer_Id = '" + Customer_Id.Text + "'");
                dtTemp = (DataTable)Session["PhoneNo"];
                stri = string.Empty;
                // Builds one multi-row INSERT. Phones "111" and "222" for id 7 give VALUES
                // ('111','7'),('222','7'). Rows with an empty formatted phone number are skipped,
                // which includes the blank row FillGrid adds to an empty table. Embedded quotes
                // are doubled.
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (!string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(dtTemp.Rows[i]["Phone_No"].ToString())))
                    {
                        if (string.IsNullOrEmpty(stri))
                        {
                            stri = "INSERT INTO TMS_Address_Book_Detail (Phone_No,Customer_Id) VALUES (";
                        }
                        else
                        {
                            stri = stri + ",(";
                        }
                        stri = stri + ("'" + dtTemp.Rows[i]["Phone_No"].ToString().Replace("'", "''") + "','" + Customer_Id.Text + "')");
                    }
                }
                // No statement runs when every row was blank, leaving the customer with no phone
                // rows.
                if (!string.IsNullOrEmpty(stri))
                    FunctionClassObj.ExecuteCommand(stri);

                // E-mail ids are replaced the same way, skipping empty values.
                FunctionClassObj.ExecuteCommand("DELETE TMS_Address_Book_Detail1 WHERE Customer_Id = '" + Customer_Id.Text + "'");
                dtTemp = (DataTable)Session["EMail"];
                stri = string.Empty;
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[i]["EMail_Id"].ToString()))
                    {
                        if (string.IsNullOrEmpty(stri))
                        {
                            stri = "INSERT INTO TMS_Address_Book_Detail1 (EMail_Id,Customer_Id) VALUES (";
                        }
                        else
                        {
                            stri = stri + ",(";
                        }
                        stri = stri + ("'" + dtTemp.Rows[i]["EMail_Id"].ToString().Replace("'", "''") + "','" + Customer_Id.Text + "')");
                    }
                }
                if (!string.IsNullOrEmpty(stri))
                    FunctionClassObj.ExecuteCommand(stri);

                DisplayMessage("Record saved sucessfully!!");
                // Recomputes the saved record's position with the same ordering used for SrNo. A
                // renamed or new record then displays at its sorted place.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Customer_Id = '" + Customer_Id.Text + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;

            case "Cancel":
                // Cancel returns to Edit when records exist and to the blank mode when the table
                // is empty.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                    lblMode.Text = "";
                break;

            // For each navigation command, the position currently in currentPosition is written to
            // the label, so the next postback resumes from it.
            case "First":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            case "Next":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            case "Previous":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Checks a record before saving and returns false after showing an error. In Edit mode the
    /// row's timestamp must still match. Both detail tables are also synced from their grids and
    /// must not contain duplicate values.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        if (lblMode.Text == "Edit")
        {
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
            {
                DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }

        dtTemp = (DataTable)Session["PhoneNo"];
        UpdateDtWithGridView1(gvPhone_No, dtTemp);
        Session["PhoneNo"] = dtTemp;
        if (dtTemp.Rows.Count > 0)
        {
            // Compares every pair of phone rows once. Empty values are ignored, so "111", "",
            // "111" fails when row 0 is compared with row 2.
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string strFrom = dtTemp.Rows[i]["Phone_No"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    string strTo = dtTemp.Rows[j]["Phone_No"].ToString();
                    if ((!string.IsNullOrEmpty(strFrom) && !string.IsNullOrEmpty(strTo) && strFrom == strTo))
                    {
                        DisplayError("Phone No alredy Exist " + dtTemp.Rows[i]["Phone_No"].ToString());
                        return false;
                    }
                }
            }
        }
        // E-mail ids get the same pairwise duplicate check as phone numbers.
        dtTemp = (DataTable)Session["Email"];
        UpdateDtWithGridView1(gvEmailId, dtTemp);
        Session["Email_Id"] = dtTemp;
        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string strFrom = dtTemp.Rows[i]["Email_Id"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    string strTo = dtTemp.Rows[j]["Email_Id"].ToString();
                    if ((!string.IsNullOrEmpty(strFrom) && !string.IsNullOrEmpty(strTo) && strFrom == strTo))
                    {
                        DisplayError("Email Id alredy Exist " + dtTemp.Rows[i]["Email_Id"].ToString());
                        return false;
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Each toolbar handler passes its command name to MyButtonClick.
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

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    /// <summary>
    /// The second search value is required only while a second column is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }
    /// <summary>
    /// The Edit command reads the clicked row's second cell as the record position. It loads that
    /// record and switches back to the detail tab.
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
    /// The first grid column is hidden before rendering so it is left out of the output. The
    /// rendered HTML is stored in Session, and the client-side PrintOpen function is called.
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
    /// Excel and Word exports hide the same column, then pass the grid to ExportData with a file
    /// name and format.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AddresssBook.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AddresssBook.doc", "Word");
    }
    /// <summary>
    /// Copies typed grid values into the Session table before adding a blank row, so they are not
    /// lost when the grid is rebound.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["PhoneNo"];
        UpdateDtWithGridView(gvPhone_No, dtTemp);        
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        Session["PhoneNo"] = dtTemp;
        FillGrid(dtTemp, ref gvPhone_No);        
    }
    /// <summary>
    /// Binds a detail table to its grid. An empty table gets a blank row so the grid renders. That
    /// row's cells are then replaced by one cell spanning all columns that reads "No Record Added."
    /// </summary>
    public void FillGrid(DataTable dtPara, ref  GridView gvPara)
    {
        if (dtPara != null)
        {
            if (dtPara.Rows.Count > 0)
            {
                gvPara.DataSource = dtPara;
                gvPara.DataBind();                
            }
            else
            {
                // The blank row is added to the table itself, which is the table held in Session,
                // so later loops see it as an empty entry.
                dtPara.Rows.Add(dtPara.NewRow());
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
                int TotalCells = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = TotalCells;
                gvPara.Rows[0].Cells[0].Text = "No Record Added.";
            }
        }
    }

    /// <summary>
    /// Opening the search tab clears the first search box and reruns the search. With no text there
    /// is no WHERE clause, so every record is listed.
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
    /// Adds a blank e-mail row the same way phones are added, keeping typed values first.
    /// </summary>
    protected void LinkButtonAddEmailId_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Email"];
        UpdateDtWithGridView(gvEmailId, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        Session["EMail"] = dtTemp;
        FillGrid(dtTemp, ref gvEmailId);
    }

    #endregion

    #region "To Display Output Messages"

    /// <summary>
    /// Makes the given control cause a full postback through ScriptManager1, as required for
    /// responses such as file exports.
    /// </summary>
    public void registerpostback(System.Web.UI.Control trigger)
    {
        ScriptManager1.RegisterPostBackControl(trigger);
    }

    /// <summary>
    /// Shows the error panel with the text. It stays visible for the rest of the request.
    /// </summary>
    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }
    public void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }
    #endregion
    /// <summary>
    /// Appends the session login id to the logout URL. If the session value is missing,
    /// Convert.ToString gives an empty id.
    /// </summary>
    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        string id = Convert.ToString(Session["iLoginId"]);
        LoginStatus2.LogoutPageUrl = "TMSLogin.aspx?Action=Logout&LoginId=" + id;
    }
}
