using System;
using System.IO;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public partial class OmniMaster : MyDataPage
{
    #region Properties

    public new Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }

    #endregion

    /// <summary>
    /// This event is raised on the page load event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        #region private members

        // Sets table name and order by column for SQL
        TableName = "OMNI_Setup";
        TableOrderBy = "Omni_Id";

        #endregion
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        // Implemented this 'if (!IsPostBack)' to not run below code on every page post back.
        if (!IsPostBack)
        {
            // Below code is used to set security metrix for 'save' button when new record is inserted. 
            imgBtnSave.Attributes.Add("data-id", "0");
            // Over here we are assigning all the rights to logged in user by passing it's userid to 'IsAuthenticatedUser' function in 'MydataPage' class in App_Code folder.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Loads the Process Name dropdownlist
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process ORDER BY Process_Name asc");            

            // Loads the Email Template dropdownlist
            FunctionClassObj.BindDropDown(ref ddlThanksTemplate, "SELECT Email_Template_Id Id,Template_Name TemplateName FROM Email_Template order by Template_Name asc");

            // Loads the Email Template dropdownlist
            FunctionClassObj.BindDropDown(ref ddlAgentNotAvailable, "SELECT Email_Template_Id Id,Template_Name TemplateName FROM Email_Template order by Template_Name asc");

            // Loads the EmailConfig dropdownlist
            FunctionClassObj.BindDropDown(ref ddlEmailConfiguredTo, "select Account_Id Id, Display_Name EmailforConfiguration from Email_Accounts order by Display_Name asc");

            // Gets the complete data for functionality for this page and any DB operations are performed on this DataTable objec mostly gets used along with 'currentPosition'
            GetData();
            DisplayData();
            // On page load when there is no records found assingn empty string to Mode. currentPosition will already be '1' from the initial textbox value.
            if (dtMain.Rows.Count <= 0) 
            {
                lblMode.Text = "";    
            } 
        }
        // Register this control as a Postback Control otherwise this control will not show any data as export functionality will not consider it as a postback
        Master.registerpostback(printExcel);
        // Register this control as a Postback Control otherwise this control will not show any data as export functionality will not consider it as a postback
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// This function is used to clear all textfield and dropdown controls value.
    /// </summary>
    public override void ClearData()
    {
        Auto_Reply_Chat.Text = FbAutoResponse.Text = WhatsAppAutoResponse.Text = WhatsApp_Pwd.Text = WhatsApp_User_Id.Text = WhatsAppNo.Text = Fb_Page_Access_Token.Text = Fb_User_Id.Text= txtFBPageId.Text = txtFBPageName.Text = txtFBAppId.Text = txtFBAppName.Text = txtFBAppSecret.Text = txtFBUserAccessToken.Text = txtClientDomain.Text = txtAgentUrl.Text = txtEmailId.Text = "";
        twTweeterAppId.Text = twTweeterId.Text = twAutoResponse.Text = twDirectMessage.Text = twApiKey.Text = twApiSecret.Text = twAccToken.Text = twAccTokenSecret.Text = twEnvName.Text = "";
        ddlCampaignName.SelectedIndex = -1;
        ddlProcessName.SelectedIndex = ddlThanksTemplate.SelectedIndex = ddlAgentNotAvailable.SelectedIndex = WA_Solution_Provider.SelectedIndex = ddlEmailConfiguredTo.SelectedIndex = 0;
    }

    /// <summary>
    /// This event is raised when add button is clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        // Clears all the textfield and dropdown comtrols value.
        ClearData();
        txtFBPageId.Focus();
        MyButtonClick("Add");
        lblCurrentPosition.Text = "0";
        lblOmniId.Text = "0";
    }        

    /// <summary>
    /// This function is used to bind dropdown with passed query.
    /// </summary>
    /// <param name="ddlDropDown"></param>
    /// <param name="strQuery"></param>
    protected void BindDropDown(ref DropDownList ddlDropDown, string strQuery)
    {
        FunctionClassObj.OpenConnection();
        SqlCommand comm = new SqlCommand();
        comm.CommandText = strQuery;
        comm.CommandType = CommandType.Text;
        comm.Connection = FunctionClassObj.con;
        SqlDataAdapter adapter = new SqlDataAdapter(comm);
        DataTable dtDropDown = new DataTable();
        adapter.Fill(dtDropDown);
        if (dtDropDown.Rows.Count > 0)
        {
            ddlDropDown.DataSource = dtDropDown;
            ddlDropDown.DataValueField = dtDropDown.Columns[0].ToString();
            ddlDropDown.DataTextField = dtDropDown.Columns[1].ToString();
            ddlDropDown.SelectedValue = null;
            ddlDropDown.DataBind();
            ddlDropDown.Items.Insert(0, "--Select--");
            ddlDropDown.Items[0].Value = "--Select--";
            ddlDropDown.SelectedItem.Text = "--Select--";
        }
        else
        {
            ddlDropDown.Items.Insert(0, "--Select--");
            ddlDropDown.Items[0].Value = "--Select--";
            ddlDropDown.SelectedItem.Text = "--Select--";
        }
    }

    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblProcessId.Text = dtMain.Rows[0]["PID"].ToString();
            lblCampaignId.Text = dtMain.Rows[0]["CID"].ToString();
            FunctionClassObj.SelectValue(ref ddlProcessName, dtMain.Rows[0]["PID"].ToString());
            txtFBPageId.Text = Convert.ToString(dtMain.Rows[0]["FB_Page_Id"]);
            txtFBPageName.Text = Convert.ToString(dtMain.Rows[0]["FB_Page_Name"]);
            txtFBAppId.Text = Convert.ToString(dtMain.Rows[0]["FB_App_Id"]);
            txtFBAppName.Text = Convert.ToString(dtMain.Rows[0]["FB_App_Name"]);
            txtFBAppSecret.Text = Convert.ToString(dtMain.Rows[0]["FB_App_Secret"]);
            txtFBUserAccessToken.Text = Convert.ToString(dtMain.Rows[0]["FB_User_Access_Token"]);
            txtClientDomain.Text = Convert.ToString(dtMain.Rows[0]["Client_Domain"]);
            chkActive.Checked = Convert.ToBoolean(dtMain.Rows[0]["IsActive"].ToString());
            txtAgentUrl.Text = Convert.ToString(dtMain.Rows[0]["Agent_Url"]);
            txtEmailId.Text = Convert.ToString(dtMain.Rows[0]["Email_Id"]);
            // This will bind the campaign names of the current process.
            FunctionClassObj.BindDropDown(ref ddlCampaignName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblProcessId.Text + "");
            FunctionClassObj.SelectValue(ref ddlCampaignName, dtMain.Rows[0]["CID"].ToString());
            FunctionClassObj.SelectValue(ref ddlThanksTemplate, dtMain.Rows[0]["Thanks_Template"].ToString());
            FunctionClassObj.SelectValue(ref ddlAgentNotAvailable, dtMain.Rows[0]["Agent_Not_Available"].ToString());
            FunctionClassObj.SelectValue(ref ddlEmailConfiguredTo, dtMain.Rows[0]["Email_Configured_to"].ToString());

            Fb_Page_Access_Token.Text = dtMain.Rows[0]["Fb_Page_Access_Token"].ToString();
            Fb_User_Id.Text = dtMain.Rows[0]["Fb_User_Id"].ToString();
            FbAutoResponse.Text = dtMain.Rows[0]["FbAutoResponse"].ToString();

            twTweeterAppId.Text = Convert.ToString(dtMain.Rows[0]["Twitter_App_Id"]);
            twTweeterId.Text = Convert.ToString(dtMain.Rows[0]["Twitter_Id"]);
            twAutoResponse.Text = Convert.ToString(dtMain.Rows[0]["Twitter_AutoResponse_onTweet"]);
            twDirectMessage.Text = Convert.ToString(dtMain.Rows[0]["Twitter_AutoResponse_onDirectMessage"]);
            twApiKey.Text = Convert.ToString(dtMain.Rows[0]["API_keys"]);
            twApiSecret.Text = Convert.ToString(dtMain.Rows[0]["API_Secret"]);
            twAccToken.Text = Convert.ToString(dtMain.Rows[0]["Access_Token"]);
            twAccTokenSecret.Text = Convert.ToString(dtMain.Rows[0]["Access_Token_Secret"]);
            twEnvName.Text = Convert.ToString(dtMain.Rows[0]["Enviroment_Name"]);

            WhatsAppAutoResponse.Text = dtMain.Rows[0]["WhatsAppAutoResponse"].ToString();
            WhatsAppNo.Text = dtMain.Rows[0]["WhatsAppNo"].ToString();
            WhatsApp_Pwd.Text = dtMain.Rows[0]["WhatsApp_Pwd"].ToString();
            WhatsApp_User_Id.Text = dtMain.Rows[0]["WhatsApp_User_Id"].ToString();

            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            lblOmniId.Text = dtMain.Rows[0]["Omni_Id"].ToString();
            Auto_Reply_Chat.Text = dtMain.Rows[0]["Auto_Reply_Chat"].ToString();
            FunctionClassObj.SelectValue(ref WA_Solution_Provider, dtMain.Rows[0]["WA_Solution_Provider"].ToString());
        } 
        else 
        {
            ClearData();    
        }
    }

    /// <summary>
    /// This event is raised when save button is clicked to save the record from the textfield and dropdown controls.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Calling base method 'MyButtonClick' of class 'MyDataPage' in App_Code folder to save the records on Save button click.
        MyButtonClick("Save");
    }
    /// <summary>
    /// This function is used to cchek if timestamp is proper and checks for existing data before inserting of updating the data.
    /// </summary>
    /// <returns></returns>
    bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        // Checks for timestamp of active record before updating so not to override any other user updates.
        if (lblMode.Text == "Edit")
        {
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        if (lblMode.Text != "Edit")
        {
            // To check for existing record exists in table then display message.
            if (FunctionClassObj.CheckExisting(TableName, " FB_App_Id = '" + txtFBAppId.Text.ToString().Replace("'", "''") + "' or FB_Page_Id = '" + txtFBPageId.Text.ToString().Replace("'", "''") + "'", lblMode.Text, rowId))
            {
                Master.DisplayError("FBPageId, FBAppId already Exists. Please enter valid inputs.");
                return false;
            }
        }
        if (ddlProcessName.SelectedIndex <= 0 || ddlCampaignName.SelectedIndex <= 0 || ddlThanksTemplate.SelectedIndex <= 0 || ddlAgentNotAvailable.SelectedIndex <= 0 || ddlEmailConfiguredTo.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process, Campaign, Thanks Template, Agent Not Available and Email Configured To.");
            return false;
        }
        if (WhatsAppNo.Text != "" && WA_Solution_Provider.SelectedIndex <= 0)
        {
            Master.DisplayError("FBPageId,WhatsApp solution provider required.");
            WA_Solution_Provider.Focus();
            return false;
        }
        return true;
    }

    /// <summary>
    /// For performing DB operations like save, edit or delete on button events and update 'currentPosition' property of the 'MyDataPage' in App_Code folder.
    /// </summary>
    /// <param name="command"></param>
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
                txtFBPageId.Focus();
                break;
            case "Delete":
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully");
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No more record to delete.");
                }
                break;
            case "Save":
                if (lblMode.Text == "")
                    return;
                if (!SaveCheck())
                    return;                
                
                if (lblMode.Text == "Add")
                {
                    // Implemented this to bypass trigger error.
                    if (lblOmniId.Text == "0")
                    {
                        // Inserts a single record if record is not already exit using 'FunctionClassObj.ExecuteCommand' method
                        FunctionClassObj.ExecuteCommand("insert into OMNI_Setup (PID, FB_Page_Name, FB_Page_Id, FB_App_Id, FB_App_Name, FB_App_Secret, FB_User_Access_Token,Fb_Page_Access_Token,Fb_User_Id, Client_Domain, CID, IsActive, Agent_Url, Email_Id, Thanks_Template, Agent_Not_Available, Email_Configured_to, Twitter_App_Id,Twitter_Id,Twitter_AutoResponse_onTweet,Twitter_AutoResponse_onDirectMessage,API_keys,API_Secret,Access_Token,Access_Token_Secret,Enviroment_Name,WhatsApp_User_Id,WhatsApp_Pwd,WhatsAppNo,WhatsAppAutoResponse,FbAutoResponse,Auto_Reply_Chat,WA_Solution_Provider) VALUES (" + ddlProcessName.SelectedValue + ",'" + txtFBPageName.Text.Replace("'", "''") + "','" + txtFBPageId.Text.Replace("'", "''") + "','" + txtFBAppId.Text.Replace("'", "''") + "','" + txtFBAppName.Text.Replace("'", "''") + "','" + txtFBAppSecret.Text.Replace("'", "''") + "','" + txtFBUserAccessToken.Text.Replace("'", "''") + "','" + Fb_Page_Access_Token.Text.Replace("'", "''") + "','" + Fb_User_Id.Text.Replace("'", "''") + "','" + txtClientDomain.Text.Replace("'", "''") + "'," + ddlCampaignName.SelectedValue + ", '" + chkActive.Checked.ToString() + "', '" + txtAgentUrl.Text.Replace("'", "''") + "', '" + txtEmailId.Text.Replace("'", "''") + "', " + ddlThanksTemplate.SelectedValue + ", " + ddlAgentNotAvailable.SelectedValue + ", " + ddlEmailConfiguredTo.SelectedValue + ",'" + twTweeterAppId.Text.Trim().Replace("'", "''") + "','" + twTweeterId.Text.Trim().Replace("'", "''") + "','" + twAutoResponse.Text.Trim().Replace("'", "''") + "','" + twDirectMessage.Text.Trim().Replace("'", "''") + "','" + twApiKey.Text.Trim().Replace("'", "''") + "','" + twApiSecret.Text.Trim().Replace("'", "''") + "','" + twAccToken.Text.Trim().Replace("'", "''") + "','" + twAccTokenSecret.Text.Trim().Replace("'", "''") + "','" + twEnvName.Text.Trim().Replace("'", "''") + "','" + WhatsApp_User_Id.Text.Trim().Replace("'", "''") + "','" + WhatsApp_Pwd.Text.Trim().Replace("'", "''") + "','" + WhatsAppNo.Text.Trim().Replace("'", "''") + "','" + WhatsAppAutoResponse.Text.Trim().Replace("'", "''") + "','" + FbAutoResponse.Text.Replace("'", "''") + "','" + Auto_Reply_Chat.Text.Replace("'", "''") + "','" + WA_Solution_Provider.SelectedValue + "')");
                        Master.DisplayMessage("Records saved successfully.");
                        // Clears all the textfield and dropdown controls.            
                        ClearData();
                        // Lets 'GetData()' function of parent MydataPage class page reloads the complete DataTable(dtMain) object with updated values from DB
                        GetData();
                        // This function updates all textfield/dropdown and control values and uses data from 'dtMain' datatable  
                        DisplayData();
                    }              
                }
                else
                {
                    // Implemented this to bypass trigger error.
                    if (lblOmniId.Text != "0")
                    {
                        // Updates a single record if record is not already exit using 'FunctionClassObj.ExecuteCommand' method
                        FunctionClassObj.ExecuteCommand("update OMNI_Setup set PID = " + ddlProcessName.SelectedValue + ", FB_Page_Name='" + txtFBPageName.Text.Replace("'", "''") + "', FB_Page_Id='" + txtFBPageId.Text.Replace("'", "''") + "', FB_App_Id='" + txtFBAppId.Text.Replace("'", "''") + "', FB_App_Name='" + txtFBAppName.Text.Replace("'", "''") + "', FB_App_Secret='" + txtFBAppSecret.Text.Replace("'", "''") + "', FB_User_Access_Token='" + txtFBUserAccessToken.Text.Replace("'", "''") + "'," +
                                              "Fb_Page_Access_Token='" + Fb_Page_Access_Token.Text.Replace("'", "''") + "'," +
                                              "Fb_User_Id='" + Fb_User_Id.Text.Replace("'", "''") + "'," +
                                              "Client_Domain='" + txtClientDomain.Text.Replace("'", "''") + "', CID='" + ddlCampaignName.SelectedValue + "', IsActive='" + chkActive.Checked + "', Agent_Url='" + txtAgentUrl.Text.Replace("'", "''") + "', Email_Id = '" + txtEmailId.Text.Replace("'", "''") + "', Thanks_Template=" + ddlThanksTemplate.SelectedValue + "," +
                                              " Agent_Not_Available=" + ddlAgentNotAvailable.SelectedValue + ", Email_Configured_to=" + ddlEmailConfiguredTo.SelectedValue + ", " +
                                              " Twitter_App_Id='" + twTweeterAppId.Text.Trim().Replace("'", "''") + "', Twitter_Id='" + twTweeterId.Text.Trim().Replace("'", "''") + "'," +
                                              "Twitter_AutoResponse_onTweet=N'" + twAutoResponse.Text.Trim().Replace("'", "''") + "', Twitter_AutoResponse_onDirectMessage=N'" + twDirectMessage.Text.Trim().Replace("'", "''") + "'," +
                                              "API_keys='" + twApiKey.Text.Trim().Replace("'", "''") + "', API_Secret='" + twApiSecret.Text.Trim().Replace("'", "''") + "'," +
                                              "Access_Token='" + twAccToken.Text.Trim().Replace("'", "''") + "', Access_Token_Secret='" + twAccTokenSecret.Text.Trim().Replace("'", "''") + "'," +
                                              "Enviroment_Name='" + twEnvName.Text.Trim().Replace("'", "''") + "'," +
                                              "WhatsApp_User_Id='" + WhatsApp_User_Id.Text.Trim().Replace("'", "''") + "'," +
                                              "WhatsApp_Pwd='" + WhatsApp_Pwd.Text.Trim().Replace("'", "''") + "'," +
                                              "WhatsAppNo='" + WhatsAppNo.Text.Trim().Replace("'", "''") + "'," +
                                              "WhatsAppAutoResponse=N'" + WhatsAppAutoResponse.Text.Trim().Replace("'", "''") + "'," +
                                              "FbAutoResponse='" + FbAutoResponse.Text.Replace("'", "''") + "'," +
                                              "Auto_Reply_Chat=N'" + Auto_Reply_Chat.Text.Replace("'", "''") + "'," +
                                              "WA_Solution_Provider='" + WA_Solution_Provider.SelectedValue + "' where Omni_Id=" + lblOmniId.Text + "");
                        Master.DisplayMessage("Records updated successfully.");
                        // Clears all the textfield and dropdown controls.
                        ClearData();
                        // Lets 'GetData()' function of parent MydataPage class page reloads the complete DataTable(dtMain) object with updated values from DB
                        GetData();
                        // This function updates all textfield/dropdown and control values and uses data from 'dtMain' datatable 
                        DisplayData();
                    }
                }
                // To update 'currentPosition' value after save.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Omni_Id = '" + lblOmniId.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                break;
            case "Cancel":
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                {
                    lblMode.Text = "Cancel";
                }
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            default:
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    protected void DisplayMessageFBControls()
    { 
        Master.DisplayError("Please enter all the valid details for Facebook API, otherwise left them blank.");
    }
    /// <summary>
    /// This function is used to enable/disable the buttons based on the mode and current record.
    /// </summary>
    /// <param name="Mode"></param>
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
            case "Cancel":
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
    /// This event is raised when cancel button is clicked then calls 'MyRefresh' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        lblCurrentPosition.Text = "1";
        lblOmniId.Text = "1";
        MyButtonClick("Cancel");
        TabContainer1.ActiveTabIndex = 0;
    }

    /// <summary>
    /// This event is raised when delete button is clicked then calls 'MyRefresh' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    /// <summary>
    /// This event is raised when first button is clicked then calls 'MyRefresh' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    /// <summary>
    /// This event is raised when previous button is clicked then calls 'MyRefresh' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    /// <summary>
    /// This event is raised when next button is clicked then calls 'MyRefresh' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    /// <summary>
    /// This event is raised when last button is clicked then calls 'MyRefresh' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    /// <summary>
    /// This event is raised when print button is clicked then hides the 'Sr-No' column first and then bind to data grid.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Here initially hiding SrNo. column from grid and exporting the result.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// This event is raised when export to Excel button is clicked then hides the 'Sr-No' column first and then bind to data grid and export to Excel.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Here hides SrNo. column from grid and exports the result to Excel..
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "OmniMaster-" + System.DateTime.Now.Date.ToString("dd-MM-yy") + ".xls", "Excel");
    }

    /// <summary>
    /// This event is raised when export to Word button is clicked then hides the 'Sr-No' column first and then bind to data grid and export to Word.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        //Here hides SrNo. column from grid and exports the result to Word.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "OmniMaster-" + System.DateTime.Now.Date.ToString("dd-MM-yy") + ".doc", "Word");
    }

    /// <summary>
    /// This event is raised when Process Name Selection is changed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Here find the selected Process Name and according to that value it will bind Campaign Name dropdownlist.
        if (ddlProcessName.SelectedIndex > 0)
        {
            FunctionClassObj.BindDropDown(ref ddlCampaignName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + ddlProcessName.SelectedValue + "");
        }
    }

    /// <summary>
    /// This function is used to search records based on search criteria.
    /// </summary>
    protected void SearchRecords()
    {
        try
        {
            #region Set search logic from dropDownList
            string selStr = string.Empty;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (selStr == string.Empty)
                        selStr = ddSearch.Items[i].Value.Substring(1) + " " + ddSearch.Items[i].Text.Trim().Replace(" ", "");
                    else
                        selStr = selStr + ", " + ddSearch.Items[i].Value.Substring(1) + " " + ddSearch.Items[i].Text.Trim().Replace(" ", "");
                }
            }
            // When this 'SELECT' query is updated here it shows up on Search tab.
            string sQuery = "SELECT  omni.SrNo, " + selStr + ", omni.FB_Page_Id FBPageId, omni.FB_App_Name FBAppName, omni.FB_Page_Name FBPageName, omni.FB_App_Secret FBAppSecret, omni.FB_User_Access_Token FBUserAccessToken, process.process_name ProcessName, campMaster.Campaign_Name CampaignName, omni.CID, omni.IsActive, omni.Agent_Url AgentUrl FROM (SELECT *, row_number() over (order by " + TableOrderBy + ") as SrNo FROM " + TableName + ") omni join process process on process.pid = omni.PID left join Campaign_Master campMaster on campMaster.Campaign_Id = omni.CID ";
            #endregion
            #region  Set Selection based search content and criteria
            if (txtSearch.Text != string.Empty)
            {
                if (ddSearch.SelectedValue != "--Select--")
                {
                    // To guide query search pattern and that 'where' clause should be added just before 1st search (once).
                    sQuery = sQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);
                    if (Search_Opr1.SelectedValue == "End With")
                    {
                        sQuery = sQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Start With")
                    {
                        sQuery = sQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        sQuery = sQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        sQuery = sQuery + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    if (ddSearch1.SelectedValue.ToString() != "--Select--")
                    {
                        sQuery = sQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                        if (Search_Opr2.SelectedValue == "End With")
                        {
                            sQuery = sQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Start With")
                        {
                            sQuery = sQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            sQuery = sQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            sQuery = sQuery + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                    }
                }
            }
            #endregion

            #region fill listbox
            dtTemp = FunctionClassObj.GetData(sQuery);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
                dgvSearchGrid.Visible = false;
            }
            else
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    DataRow dr = dtTemp.Rows[i];
                    for (int j = 0; j < dtTemp.Columns.Count; j++)
                        if (ReferenceEquals(dr[j], DBNull.Value))
                            dr[j] = "-";
                }
                lblCurrentPosition.Text = dtTemp.Rows[0][0].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
                dgvSearchGrid.Visible = true;
            }
            #endregion

            // Loads the record at the current position into the main tab.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            //Lets 'GetData()' function of parent MydataPage class page reloads the complete DataTable(dtMain) object with updated values from DB
            GetData();

            //Lets 'DisplayData()' function of parent MydataPage class page to update everything based on DataTable(dtMain) value.
            DisplayData();
            TabContainer1.ActiveTabIndex = 4;
        }
        catch (Exception err)
        {
            Master.DisplayError(err.Message);
        }
    }

    /// <summary>
    /// This event is raised when Search tab is active and searched items are displayed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 4)
        {
            SearchRecords();
        }
    }

    /// <summary>
    /// This event is raised while performing operation inside 'DataGrid'.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        // Selecting a record in the grid raises the 'Edit' command.
        if (e.CommandName == "Edit") 
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            TabContainer1.ActiveTabIndex = 0; // Move to main then after Click on item in grid view.
            // Lets 'GetData()' function of parent MydataPage class page reloads the complete DataTable(dtMain) object with updated values from DB
            GetData();
            // Updates all the textfield and dropdown controls in the 'dtMain' DataTable.
            DisplayData();
        }
    }

    /// <summary>
    /// This event is raised when Search button is clicked then call 'SearchRecords' function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        SearchRecords();
    }
}
