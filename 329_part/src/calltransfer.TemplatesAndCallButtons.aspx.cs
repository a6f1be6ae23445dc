/*
 * Fills SMS and email message templates with values from the current process's master record, its
 * call log record, the selected branch and the session, and handles the call screen's buttons. The
 * template methods read the process id from lblprocessid, the master id from Master_Id and the log
 * id from lblLogId, so those labels must be set before either method is called. Call-control
 * handlers work by writing commands or flags into the Admin_Extention_Master row keyed by
 * txtExtensionNo. Dialing and conferencing read the other number from txtSANOther_Phone_No and
 * clear it afterwards. A static page method checks phone numbers from client script, and
 * BindDropDown fills lists with a "--Select--" entry worth "0".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Calltransfer1 : MyDataPage
{
    #region Event Handler

    #region FillSMSTemplateWithData
    /// <summary>
    /// Replaces &lt;&lt;Name&gt;&gt; placeholders in the SMS text. It builds a column list for the
    /// master and log tables, loads the one matching row of each, fills in branch and callback
    /// values, then scans the text for placeholder names and fills them from those rows.
    /// Placeholders that match no data are left in the returned text.
    /// </summary>
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        bool IsMasterValue = false;
        string[] splitArr;
        int resplit;
        string strTemp = string.Empty;
        // These base columns are always selected ahead of the process-defined fields, so
        // placeholders such as <<Phone_No>> or <<CallStatus>> can be filled by the column loops at
        // the end.
        string masterTemplate = "Master_Id,Phone_No";
        string LogTemplate = "Start_Time,End_Time,Agent_Name,CallStatus";


        // Html Editor and I-Frame fields are left out of the column list, so placeholders for them
        // are never filled.
        DataTable dtMasterfield = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Master WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + lblprocessid.Text);
        for (int k = 0; k < dtMasterfield.Rows.Count; k++)
        {
            if (dtMasterfield.Rows[k]["Field_Type"].ToString() == "Date Time")
            {
                // Style 103 renders the date as dd/mm/yyyy, and the alias keeps the original field
                // name so the column still matches its <<Field_Name>> placeholder.
                masterTemplate = masterTemplate + ",CONVERT(Varchar,[" + dtMasterfield.Rows[k]["Field_Name"].ToString() + "],103) " + dtMasterfield.Rows[k]["Field_Name"].ToString();
            }
            else
            {
                masterTemplate = masterTemplate + "," + dtMasterfield.Rows[k]["Field_Name"].ToString();
            }
        }
        // dtMaster has no rows when no master record matches; every master substitution below
        // checks for that.
        DataTable dtMaster = FunctionClassObj.GetData("SELECT " + masterTemplate + " FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'");


        dtMasterfield = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Log WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + lblprocessid.Text);
        for (int k = 0; k < dtMasterfield.Rows.Count; k++)
        {
            if (dtMasterfield.Rows[k]["Field_Type"].ToString() == "Date Time")
            {
                LogTemplate = LogTemplate + ",CONVERT(Varchar,[" + dtMasterfield.Rows[k]["Field_Name"].ToString() + "],103) " + dtMasterfield.Rows[k]["Field_Name"].ToString();
            }
            else
            {
                LogTemplate = LogTemplate + "," + dtMasterfield.Rows[k]["Field_Name"].ToString();
            }
        }
        DataTable logdata = FunctionClassObj.GetData("SELECT " + LogTemplate + " FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + lblLogId.Text.Replace("'", "''") + "'");

        // The branch comes from the branch dropdown. Branch placeholders are filled only when a
        // Branch_Master row is found.
        DataTable dtBranch = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranch.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranch.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranch.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranch.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranch.Rows[0]["Branch_EmailId"].ToString());
        }

        // Joins the callback date text and the hour and minute dropdowns. For example, hour "10"
        // and minute "30" give "<date text> 10:30".
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);

        // Collects placeholder names. ed finds a '<' and moves past the two '<' characters, ed1
        // finds the next '>', and st moves past the two '>' characters. For example, in "Hi
        // <<Name>>!" the '<' is at 3, so ed=5, ed1=9 and "Name" is taken, then st=11. The loop
        // stops once no further '<' or '>' is found.
        int st = 0, ed = 0, ed1 = 0;
        while (smsTemplate.Length > st)
        {
            ed = smsTemplate.IndexOf("<", st);
            // A '<' at index 0 is not recorded here. A placeholder there is still filled by the
            // column loops below if its name is a selected column.
            if (ed > 0)
            {
                ed = ed + 2;
                ed1 = smsTemplate.IndexOf(">", ed);
                if (ed1 > 0)
                {
                    strTemp = strTemp + " " + smsTemplate.Substring(ed, ed1 - ed);
                }
            }
            if (ed == -1 || ed1 == -1)
            {
                break;
            }
            st = ed1 + 2;
        }
        // Each name was prefixed with a space, so the first entry is empty, and a name that
        // contains spaces is split into separate pieces.
        splitArr = strTemp.Split(' ');

        // IsMasterValue is set only once, before the loop. After the first name that matches a
        // master field, the log-field lookup is skipped for every later name. Those later names
        // are still covered by the log column loop below.
        IsMasterValue = false;
        for (int i = 0; splitArr.Length > i; i++)
        {
            // dtMain is a class-level table, reused for each lookup.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + splitArr[i].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0 && dtMaster.Rows.Count > 0)
            {
                IsMasterValue = true;
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtMaster.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (!IsMasterValue)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + splitArr[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0 && logdata.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", logdata.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }
        //For Dynamic Part
        for (resplit = 0; dtMaster.Rows.Count > 0 && resplit < dtMaster.Columns.Count; resplit++)
        {
            // Fallback pass that replaces a placeholder for every selected master column,
            // including Master_Id, Phone_No and the aliased date fields.
            smsTemplate = smsTemplate.Replace("<<" + dtMaster.Columns[resplit].ColumnName.ToString() + ">>", dtMaster.Rows[0][dtMaster.Columns[resplit].ColumnName.ToString()].ToString());
        }

        // Same pass for log columns. Because Agent_Name is selected from the log, a log row's
        // Agent_Name fills <<Agent_Name>> before the session value is used.
        for (resplit = 0; logdata.Rows.Count > 0 && resplit < logdata.Columns.Count; resplit++)
        {
            smsTemplate = smsTemplate.Replace("<<" + logdata.Columns[resplit].ColumnName.ToString() + ">>", logdata.Rows[0][logdata.Columns[resplit].ColumnName.ToString()].ToString());
        }

        // Fills <<Agent_Name>> from the session only when no log row already filled it.
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["Agent_Name"].ToString());

        return smsTemplate;
    }
    #endregion

    #region FillEmailTemplateWithData
    /// <summary>
    /// Email version of the template fill, using ##Name## placeholders. It selects all columns of
    /// the master and log rows, so dates keep their raw format. Branch values are always applied,
    /// but field values are applied only when a master row exists.
    /// </summary>
    protected string FillEmailTemplateWithData(string emailTemplate)
    {
        bool IsMasterValue = false;
        string[] splitArr;
        string strTemp = string.Empty;
        DataTable dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'");
        DataTable dtLog = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + lblLogId.Text.Replace("'", "''") + "'");
        DataTable dtBranch = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranch.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Branch_Name##", dtBranch.Rows[0]["Branch_Name"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Contact_Person##", dtBranch.Rows[0]["Contact_Person"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Address##", dtBranch.Rows[0]["Branch_Address"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_PhoneNo##", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_EmailId##", dtBranch.Rows[0]["Branch_EmailId"].ToString());
        }
        if (dtTemp.Rows.Count > 0)
        {
            // Lazy pattern that needs at least one character between the markers. For example,
            // "Dear ##Name##," matches "##Name##", and the stored name is "Name".
            string patternExtrct = "##.*?.##";
            System.Text.RegularExpressions.MatchCollection matchExtract = System.Text.RegularExpressions.Regex.Matches(emailTemplate, patternExtrct);
            foreach (System.Text.RegularExpressions.Match match in matchExtract)
            {
                strTemp = strTemp + "," + match.Value.Replace("##", "");
            }
            // strTemp starts with a comma, so the first entry is empty.
            splitArr = strTemp.Split(',');

            IsMasterValue = false;
            for (int i = 0; splitArr.Length > i; i++)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + splitArr[i].Replace("'", "''") + "'");
                // No dtTemp row check is needed here because the enclosing block requires a master
                // row.
                if (dtMain.Rows.Count > 0)
                {
                    IsMasterValue = true;
                    emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtTemp.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
                // As in the SMS method, IsMasterValue is not reset for each name, so the log
                // lookup runs only until the first master match.
                if (!IsMasterValue)
                {
                    dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + splitArr[i].Replace("'", "''") + "'");
                    if (dtMain.Rows.Count > 0 && dtLog.Rows.Count > 0)
                    {
                        emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtLog.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                    }
                }
            }

            //For Dynamic Part
            for (int i = 0; i < dtTemp.Columns.Count; i++)
            {
                // Fallback that fills a ##Column## placeholder for every master column.
                emailTemplate = emailTemplate.Replace("##" + dtTemp.Columns[i].ColumnName.ToString() + "##", dtTemp.Rows[0][dtTemp.Columns[i].ColumnName.ToString()].ToString());
            }

            for (int i = 0; dtLog.Rows.Count > 0 && i < dtLog.Columns.Count; i++)
            {
                emailTemplate = emailTemplate.Replace("##" + dtLog.Columns[i].ColumnName.ToString() + "##", dtLog.Rows[0][dtLog.Columns[i].ColumnName.ToString()].ToString());
            }
        }

        return emailTemplate;
    }
    #endregion
    /// <summary>
    /// Shows the error panel with the given text; other handlers here reuse ShowError and
    /// ErrorMessage in the same way.
    /// </summary>
    public override void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    protected void lnkRefreshFileName_Click(object sender, EventArgs e)
    {
        // The CASE has no ELSE, so the query yields NULL when no recording file name is stored for
        // the extension.
        lblRecordingFileName.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }
    /// <summary>
    /// Starts a fresh lead. The CRM session keys are cleared before the redirect so the new page
    /// does not pick up the previous call.
    /// </summary>
    protected void imgBtnNewLead_Click(object sender, ImageClickEventArgs e)
    {
        //For Reset CRM Session       
        Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = Session["Master_Id"] = Session["SrNo"] = null;

        // The start time is stored as MM/dd/yyyy HH:mm:ss text, the same format the dial handler
        // uses.
        Session["Start_Time"] = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
        // The redirect happens only when savemycall returns true; passing true ends the current
        // response.
        if (savemycall() == true)
        {
            Response.Redirect("CallTransfer.aspx?callmode=new&MasterId=0&Campaign_Id=" + lblCampaignId.Text, true);
        }
    }
    protected void imgBtnNextCall_Click(object sender, EventArgs e)
    {
        // Only sets the Take_Next_Call flag on the extension row; the page itself dials nothing.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Take_Next_Call = 1 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }
    protected void btnSANOther_Phone_No_Dial_Click(object sender, ImageClickEventArgs e)
    {
        // The number is normalized first so the empty check below tests the normalized value.
        txtSANOther_Phone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());
        if (txtSANOther_Phone_No.Text.Trim() != string.Empty || Call_Conf.SelectedIndex > 0)
        {
            // Index 0 of the conference list counts as no selection, which matches the
            // "--Select--" entry that BindDropDown inserts.
            if (Call_Conf.SelectedIndex > 0)
            {
                lblDialedPhone_No.Text = Call_Conf.SelectedValue;
                base.UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

            }
            // A typed number is dialed only when it is not a DNC number for the session's process.
            // If a conference entry was also chosen, the typed number overwrites lblDialedPhone_No
            // and a second CRM state update is sent.
            if (txtSANOther_Phone_No.Text.Trim() != string.Empty && FunctionClassObj.IsDNCNumber(txtSANOther_Phone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())) == false)
            {
                lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());
                base.UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                // The attempt count is raised both in the campaign mapping row and on the page.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }
            // In preview mode the call's start and pick times are reset to now and saving is
            // enabled.
            if (lblCallMode.Text.ToLower() == "preview")
            {
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                imgBtnSave.AlternateText = "Save";
            }
            // Clears both inputs so a later postback does not dial the same number again.
            txtSANOther_Phone_No.Text = "";
            Call_Conf.SelectedIndex = -1;
        }
    }
    protected void LinkButton6_Click(object sender, EventArgs e)
    {
        // Opens the email module in a new window for the current master record.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('EmailModule/Default.aspx?MasterId=" + Master_Id.Text + "','EmailModule','')", true);
    }
    protected void SANBranch_Master_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // TextBox1 is a class-level field. FindControl returns null when the page has no
            // control with that id, and in that case nothing is counted.
            TextBox1 = (TextBox)Page.FindControl("Albezo_Daily_Branch_Lead_Count");
            if (TextBox1 != null)
            {
                // Counts 'forward to dealer' log rows in the Process_5 tables for the selected
                // branch, from midnight of the current day.
                TextBox1.Text = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Branch_Id) FROM Process_5_Master JOIN Process_5_Log ON Process_5_Master.Master_Id=Process_5_Log.Master_Id WHERE CallStatus='forward to dealer' AND Start_Time>='" + DateTime.Now.ToString("MM/dd/yyyy") + " 00:00' AND Branch_Id=" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue));
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }
    protected void btnCheckPhoneNo_Click(object sender, ImageClickEventArgs e)
    {
        // Re-shows any error text that is already present.
        if (ErrorMessage.Text.Length > 0)
            DisplayMessage(ErrorMessage.Text);
    }

    /// <summary>
    /// Static page method callable from client script with session access. It creates its own
    /// FunciotnClass because a static method cannot use the page's instance.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CheckPhoneNo(string PhoneNo)
    {
        if (PhoneNo == "")
            return "Please Enter Phone No.";
        else
        {
            FunciotnClass FunctionClassObj = new FunciotnClass();
            DataTable dt = FunctionClassObj.GetData("SELECT Customer_Name_PD,Father_Name,Master_Id FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Master WHERE Phone_No= '" + PhoneNo.Trim().Replace("'", "''") + "'");
            if (dt.Rows.Count > 0)
            {
                // Reads the most recent CallStatus by Start_Time for the first matching master
                // record.
                string status = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Log WHERE Master_Id= '" + dt.Rows[0]["Master_ID"] + "' ORDER BY START_TIME DESC"); ;
                return "Phone No already exists.\n Customer Name : " + dt.Rows[0]["Customer_Name_PD"] + "\n Father Name:" + dt.Rows[0]["Father_Name"] + "\n  Status:" + status;
            }
            else
            {
                return "Phone no not found.";
            }
        }
    }

    /// <summary>
    /// Column 0 of the query result becomes the item value and column 1 the text. A "--Select--"
    /// item worth "0" is placed first whether or not rows come back. Any error is rethrown with a
    /// bind-dropdown prefix.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dtMasterStatus = FunctionClassObj.GetData(sql);
            templist.DataSource = dtMasterStatus;
            if (dtMasterStatus.Rows.Count > 0)
            {
                templist.DataValueField = dtMasterStatus.Columns[0].ToString();
                templist.DataTextField = dtMasterStatus.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }
    }
    protected void ImgbtnHold_Click(object sender, ImageClickEventArgs e)
    {
        // The button's AlternateText holds the hold state across postbacks. Each click writes the
        // opposite PBX command and flips the text, tooltip and image.
        if (ImgbtnHold.AlternateText == "HOLD")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'HOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "UNHOLD";
            ImgbtnHold.ToolTip = "Call UNHOLD";
            ImgbtnHold.ImageUrl = "~/Images/Callunhold.png";
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'UNHOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "HOLD";
            ImgbtnHold.ToolTip = "Call HOLD";
            ImgbtnHold.ImageUrl = "~/Images/Callhold.png";
        }
    }
    protected void ImgbtnConference_Click(object sender, ImageClickEventArgs e)
    {
        // With no other number, CONF is sent to conference the existing parties. Otherwise
        // DIALNCONF is sent with called_no set and DIAL_TIME cleared.
        if(txtSANOther_Phone_No.Text=="")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'CONF' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        else
        {
            FunctionClassObj.ExecuteCommand("update admin_extention_master set pbx_command='DIALNCONF',DIAL_TIME = NULL,called_no = '"+txtSANOther_Phone_No.Text.Trim().Replace("'","''")+"' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        txtSANOther_Phone_No.Text = "";
    }

    protected void NewLinkButton1_Click(object sender, EventArgs e)
    {
        // The URL to run comes from the CommandArgument of the link that was clicked.
        LinkButton btnSender = (LinkButton)sender;
        string url = btnSender.CommandArgument;
        ExecuteURL(url);
    }
    #endregion
}
