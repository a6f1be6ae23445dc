/*
 * Runs the toolbar and helper actions of the contact screen: moving between contacts in a
 * campaign, adding a log, saving, deleting, cancelling and closing, plus pop-up windows for links,
 * e-mail, SMS and attachments. The First, Previous, Next and Last handlers share
 * Session["LastSrNo"] as a cursor: each query is limited to rows of Process_{pid}_Master joined to
 * Campaign_{pid}_Mapping for the current campaign, and the SrNo found is stored back before
 * redirecting to ContactMaster.aspx with the chosen MasterId. Rights flags, ids and the process
 * number are read from label texts on the page. FillSMSTemplateWithData and
 * FillEmailTemplateWithData replace <<Field>> and ##Field## placeholders with branch,
 * master-record and log-record values.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;

public partial class ContactMaster : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected void imgBtnAddLog_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // lblAddRight holds the add right as text; Convert.ToBoolean accepts only "True" or
        // "False" in any letter case and throws on other non-empty text.
        if (Convert.ToBoolean(lblAddRight.Text) == true)
        {
            // Reloads the same contact with LogId=0, keeping the process and campaign in the query
            // string; the true argument ends the current response.
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + Master_Id.Text + "&LogId=0", true);
        }
        else
        {
            DisplayError("Access Denied!!");
        }
    }

    protected void imgBtnFirst_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The numeric process id is part of the table names below (Process_{pid}_Master,
        // Campaign_{pid}_Mapping), so it goes through StringToInt rather than being used as raw
        // label text.
        int processId = FunctionClassObj.StringToInt(lblProcessId.Text);
        int campaignId = FunctionClassObj.StringToInt(lblCampaignId.Text);
        // The join keeps only contacts mapped to a campaign; "WHERE 1 = 1 " lets BranchCondition()
        // and the campaign filter each be appended, so BranchCondition() must return either
        // nothing or text that begins with AND.
        queryMasterId = "SELECT TOP 1 Master_Id,SrNo FROM Process_" + processId + "_Master " +
                         "JOIN Campaign_" + processId + "_Mapping ON " +
                         "Process_" + processId + "_Master.Master_Id = Campaign_" + processId + "_Mapping.Customer_Id " +
                         "WHERE 1 = 1 " + BranchCondition();
        // Ascending SrNo with TOP 1 picks the lowest serial number in the campaign.
        queryMasterId = queryMasterId + " AND Campaign_" + processId + "_Mapping.Campaign_Id = " + campaignId + " ORDER BY SrNo";
        dtTemp = FunctionClassObj.GetData(queryMasterId);

        // With no matching row nothing happens, and the page stays on the current contact.
        if (dtTemp.Rows.Count > 0)
        {
            // The SrNo of the chosen row becomes the cursor that Previous and Next compare
            // against.
            Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
            // CStart_Time is cleared on every move, so no value carries over to the next contact.
            Session["CStart_Time"] = null;
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
        }
    }

    protected void imgBtnPrevious_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        int processId = FunctionClassObj.StringToInt(lblProcessId.Text);
        int campaignId = FunctionClassObj.StringToInt(lblCampaignId.Text);
        queryMasterId = "SELECT TOP 1 Master_Id,SrNo FROM Process_" + processId + "_Master " +
                 "JOIN Campaign_" + processId + "_Mapping ON " +
                 "Process_" + processId + "_Master.Master_Id = Campaign_" + processId + "_Mapping.Customer_Id " +
                 "WHERE 1 = 1 " + BranchCondition();
        queryMasterId = queryMasterId + " AND Campaign_" + processId + "_Mapping.Campaign_Id = " + campaignId + "";

        if (Session["LastSrNo"] != null)
        {
            // When the cursor is set, this takes the nearest lower serial number: with LastSrNo 7
            // and rows 3, 5 and 9, "SrNo < 7 ORDER BY SrNo DESC" returns 5.
            queryMasterId = queryMasterId + " AND SrNo < " + Session["LastSrNo"].ToString() + "" + " ORDER BY SrNo DESC";
        }

        dtTemp = FunctionClassObj.GetData(queryMasterId);

        if (dtTemp.Rows.Count > 0)
        {
            // Stores the new position so a further Previous steps back again from it.
            Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
            Session["CStart_Time"] = null;
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
        }
    }

    protected void imgBtnNext_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        int processId = FunctionClassObj.StringToInt(lblProcessId.Text);
        int campaignId = FunctionClassObj.StringToInt(lblCampaignId.Text);
        queryMasterId = "SELECT TOP 1 Process_" + processId + "_Master.Master_Id,SrNo FROM Process_" + processId + "_Master " +
                "JOIN Campaign_" + processId + "_Mapping ON " +
                "Process_" + processId + "_Master.Master_Id = Campaign_" + processId + "_Mapping.Customer_Id " +
                "WHERE 1 = 1 " + BranchCondition();
        queryMasterId = queryMasterId + " AND Campaign_" + processId + "_Mapping.Campaign_Id = " + campaignId + "";

        if (Session["LastSrNo"] != null)
        {
            // With LastSrNo 7 and rows 3, 5 and 9, "SrNo > 7" with the ascending order added below
            // returns 9; with no cursor, the first row in the campaign is returned.
            queryMasterId = queryMasterId + " AND SrNo > " + Session["LastSrNo"].ToString() + "";
        }

        // ORDER BY is appended after the optional SrNo filter because it must come last in the
        // statement.
        queryMasterId = queryMasterId + " ORDER BY SrNo";
        dtTemp = FunctionClassObj.GetData(queryMasterId);

        if (dtTemp.Rows.Count > 0)
        {
            Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
            Session["CStart_Time"] = null;
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
        }
    }

    protected void imgBtnLast_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        int processId = FunctionClassObj.StringToInt(lblProcessId.Text);
        int campaignId = FunctionClassObj.StringToInt(lblCampaignId.Text);
        queryMasterId = "SELECT TOP 1 Master_Id,SrNo FROM Process_" + processId + "_Master " +
             "JOIN Campaign_" + processId + "_Mapping ON " +
             "Process_" + processId + "_Master.Master_Id = Campaign_" + processId + "_Mapping.Customer_Id " +
             "WHERE 1 = 1 " + BranchCondition();
        // Descending SrNo with TOP 1 picks the highest serial number in the campaign.
        queryMasterId = queryMasterId + " AND Campaign_" + processId + "_Mapping.Campaign_Id = " + campaignId + " ORDER BY SrNo DESC";
        dtTemp = FunctionClassObj.GetData(queryMasterId);

        if (dtTemp.Rows.Count > 0)
        {
            Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
            Session["CStart_Time"] = null;
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
        }
    }

    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            // lblEditRight gates saving; without the right, only an error is shown.
            if (Convert.ToBoolean(lblEditRight.Text) == true)
            {
                ddlCallStatus.Visible = ddlCampaign.Visible = true;

                // The redirect runs only when savemycall() returns true, and both timing session
                // values are cleared first.
                if (savemycall())
                {
                    Session["Start_Time"] = null;
                    Session["CStart_Time"] = null;

                    // flag=true is added to the query string only on this save path, and the
                    // redirect reloads the saved contact.
                    Response.Redirect("ContactMaster.aspx?flag=true&processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + Master_Id.Text.Trim(), true);

                    DisplayMessage("Record Saved Successfully!!");
                }
            }
            else
            {
                DisplayError("Access Denied!!");
            }
        }
        catch (Exception ex)
        {
            // Any exception thrown inside the try block is shown as an error prefixed with "Error
            // Save".
            DisplayError("Error Save " + ex.Message);
        }
    }

    protected void imgBtnDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (Convert.ToBoolean(lblDelRight.Text) == true)
        {
            // Single quotes are doubled because Master_Id is placed inside a quoted SQL string
            // literal.
            string masterId = Master_Id.Text.Replace("'", "''");
            int processId = FunctionClassObj.StringToInt(lblProcessId.Text);
            // Rows are removed from the log table first, then from the master table, then from the
            // campaign mapping; each ExecuteCommand result is the row count that gets appended to
            // the message.
            int result = FunctionClassObj.ExecuteCommand("DELETE Process_" + processId + "_Log WHERE Master_Id = '" + masterId + "'");
            // The message is built from the log count and then extended with the master and
            // campaign counts, for example "2 Record(s) deleted from Log.1 Record(s) deleted from
            // Master.1 Record(s) deleted from Campaign."
            lblMessage.Text = result + " Record(s) deleted from Log.";
            result = FunctionClassObj.ExecuteCommand("DELETE Process_" + processId + "_Master WHERE Master_Id = '" + masterId + "'");
            lblMessage.Text += result + " Record(s) deleted from Master.";
            result = FunctionClassObj.ExecuteCommand("DELETE Campaign_" + processId + "_Mapping WHERE Customer_Id = '" + masterId + "'");
            lblMessage.Text += result + " Record(s) deleted from Campaign.";
            ShowMessage.Visible = true;
        }
        else
        {
            DisplayError("Access Denied!!");
        }
    }

    protected void imgBtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // A Master_Id of 0 means no saved contact is on screen, so the contact to return to is
        // looked up from the mapping row whose SrNo equals the LastSrNo cursor.
        if (FunctionClassObj.StringToInt(Master_Id.Text) == 0)
        {
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + FunctionClassObj.StringToInt(lblProcessId.Text) + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(Convert.ToString(Session["LastSrNo"]))) + "", true);
        }
        else if (FunctionClassObj.StringToInt(Master_Id.Text) > 0)
        {
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + Master_Id.Text, true);
        }
    }

    protected void ImgBtnClose_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Registers client script that closes the browser window after the postback returns.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.close()", true);
    }

    /// <summary>
    /// Fills a dropdown from a string array, putting a "--Select--" entry with an empty value
    /// first, so that a non-selection reads as an empty SelectedValue.
    /// </summary>
    private void BindDropdown(ref System.Web.UI.WebControls.DropDownList ddl, string[] arr)
    {
        ddl.Items.Clear();
        ddl.Items.Add("--Select--");
        ddl.Items[0].Value = "";

        foreach (string dr in arr)
        {
            // The empty check runs before Trim, so only truly empty strings are skipped; an entry
            // holding only spaces is still added, as a blank item.
            if (dr != "")
            {
                ddl.Items.Add(dr.Trim());
            }
        }
    }

    protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Looks up the chosen status in CallStatus for this process; ISNULL turns a missing
        // Sub_Disposition_Required into 0.
        DataTable dtCallStatus = FunctionClassObj.GetData("SELECT Sub_Dispositions,ISNULL(Sub_Disposition_Required,0)Sub_Disposition_Required FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblProcessId.Text) + " AND Call_Status='" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");

        if (dtCallStatus.Rows.Count > 0)
        {
            Sub_Disposition_Required.Checked = FunctionClassObj.StringToBoolean(dtCallStatus.Rows[0]["Sub_Disposition_Required"].ToString());
            // Sub_Dispositions is a comma-separated list, so "Busy, No Answer" becomes the items
            // "Busy" and "No Answer" after trimming. If no status row matches, the checkbox and
            // the dropdown keep their previous contents.
            BindDropdown(ref ddlSubDisposition, dtCallStatus.Rows[0]["Sub_Dispositions"].ToString().Split(','));
        }
    }

    protected void Open_Click(object sender, EventArgs e)
    {
        try
        {
            Button myButtons = (Button)sender;
            // The text box to open is found by dropping the first four characters of the button
            // ID, so a button "OpenWebsite" maps to a text box "Website" inside
            // PlaceHolder_Master. An ID shorter than four characters throws and ends up in the
            // catch block.
            TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(myButtons.ID.Substring(4));

            if (TextBox1 != null && TextBox1.Text != "")
            {
                // JavaScriptStringEncode escapes the box text so it can sit inside the quoted
                // window.open argument.
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    protected void ImgBtnEMail_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script123", "window.open('../EMail.aspx?ProcessId=" + lblProcessId.Text + "','SendEMAIL','height=800,width=800,resizable=yes')", true);
    }

    protected void btnSendSMS_Click(object sender, EventArgs e)
    {
        // The phone number is encoded for the script literal, while the process id is passed as
        // the label text.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('../SendSMS.aspx?ProcessId=" + lblProcessId.Text + "&PhoneNo=" + HttpUtility.JavaScriptStringEncode(Phone_No.Text) + "','SendSMS','height=400,width=350,resizable=yes')", true);
    }

    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('../Attachements.aspx?ProcessId=" + lblProcessId.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }

    /// <summary>
    /// Builds a column list from the field definitions for this process, reads the current master
    /// row and log row with it, fills the branch and callback placeholders, and then fills
    /// &lt;&lt;Field&gt;&gt; placeholders by field name, with a final pass over every returned
    /// column.
    /// </summary>
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        bool blnBusy;
        int processId = FunctionClassObj.StringToInt(lblProcessId.Text);
        DataTable dtMasterRecord = default(DataTable);
        // Master_Id and Phone_No are always selected, and the process-specific fields from
        // Process_Master are appended after them.
        string strColNames = "Master_Id,Phone_No";

        DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Master WHERE Pid = " + processId);

        for (int intCount = 0; intCount < dtFields.Rows.Count; intCount++)
        {
            if (dtFields.Rows[intCount]["Field_Type"].ToString() == "Date Time")
            {
                // SQL Server style 103 renders date fields as dd/mm/yyyy text, and the alias keeps
                // the original field name so the placeholder lookups below still find the column.
                strColNames += ",CONVERT(Varchar,[" + dtFields.Rows[intCount]["Field_Name"] + "],103) " + dtFields.Rows[intCount]["Field_Name"];
            }
            else
            {
                strColNames += "," + dtFields.Rows[intCount]["Field_Name"];
            }
        }

        dtMasterRecord = FunctionClassObj.GetData("SELECT " + strColNames + " FROM Process_" + processId + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'");

        DataTable dtLogRecord = default(DataTable);
        strColNames = "Start_Time,End_Time,Agent_Name,CallStatus";

        dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Log WHERE Pid = " + processId);

        for (int intCount = 0; intCount < dtFields.Rows.Count; intCount++)
        {
            if (dtFields.Rows[intCount]["Field_Type"].ToString() == "Date Time")
            {
                strColNames += ",CONVERT(Varchar,[" + dtFields.Rows[intCount]["Field_Name"] + "],103) " + dtFields.Rows[intCount]["Field_Name"];
            }
            else
            {
                strColNames += "," + dtFields.Rows[intCount]["Field_Name"];
            }
        }

        // The log row is chosen by lblLogId; when it matches nothing, the log-based replacements
        // below are skipped.
        dtLogRecord = FunctionClassObj.GetData("SELECT " + strColNames + " FROM Process_" + processId + "_Log WHERE Log_Id = '" + lblLogId.Text.Replace("'", "''") + "'");

        DataTable dtBranch = default(DataTable);
        // The branch id is converted to an integer before being quoted, so a non-numeric selection
        // cannot change the statement.
        dtBranch = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");

        if (dtBranch.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranch.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranch.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranch.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranch.Rows[0]["Branch_EmailId"].ToString());
        }

        // The callback placeholder becomes the date box text, a space, then hour and minute joined
        // by a colon.
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);

        int startIndex = 0;
        int LithIndex = 0;
        int endIndex = 0;
        string fieldName = "";

        // The loop scans for "<", skips two characters to get past "<<", and reads up to the next
        // ">". For "Hi <<Name>> ok", "<" is at 3, reading starts at 5, ">" is at 9, so "Name" is
        // collected and the scan resumes at 11. The loop stops when no further "<" or ">" is
        // found.
        while (smsTemplate.Length > startIndex)
        {
            LithIndex = smsTemplate.IndexOf("<", startIndex);

            if (LithIndex > 0)
            {
                LithIndex = LithIndex + 2;
                endIndex = smsTemplate.IndexOf(">", LithIndex);

                if (endIndex > 0)
                {
                    // Names are collected as a space-separated string, so a placeholder containing
                    // a space ends up split into separate words.
                    fieldName = fieldName + " " + smsTemplate.Substring(LithIndex, endIndex - LithIndex);
                }
            }
            if (LithIndex == -1 || endIndex == -1)
            {
                break;
            }

            startIndex = endIndex + 2;
        }

        // The string starts with a space, so the first array element is empty and matches no
        // field.
        string[] variableArray = fieldName.Split(' ');

        // blnBusy is reset only here, so once any name matches a master field, the Process_Log
        // lookup is skipped for every later name; the column passes below still fill log
        // placeholders.
        blnBusy = false;

        for (int VariableCount = 0; variableArray.Length > VariableCount; VariableCount++)
        {
            // Each name gets its own query against the field definitions, so a template with n
            // placeholders makes up to 2n extra queries.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + processId + " AND Field_Name = '" + variableArray[VariableCount].Replace("'", "''") + "'");

            if (dtMain.Rows.Count > 0 && dtMasterRecord.Rows.Count > 0)
            {
                blnBusy = true;
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"] + ">>", dtMasterRecord.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (!blnBusy)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + processId + " AND Field_Name = '" + variableArray[VariableCount].Replace("'", "''") + "'");

                if (dtMain.Rows.Count > 0 && dtLogRecord.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"] + ">>", dtLogRecord.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }

        // This pass replaces every placeholder that matches a selected master column, including
        // Master_Id and Phone_No, which are not in the field definitions.
        for (int intCount = 0; intCount < dtMasterRecord.Columns.Count && dtMasterRecord.Rows.Count > 0; intCount++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtMasterRecord.Columns[intCount].ColumnName + ">>", dtMasterRecord.Rows[0][dtMasterRecord.Columns[intCount].ColumnName].ToString());
        }

        // Log columns include Agent_Name, so when a log row exists <<Agent_Name>> is already
        // filled here from the log.
        for (int intCount = 0; intCount < dtLogRecord.Columns.Count && dtLogRecord.Rows.Count > 0; intCount++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtLogRecord.Columns[intCount].ColumnName + ">>", dtLogRecord.Rows[0][dtLogRecord.Columns[intCount].ColumnName].ToString());
        }
        
        // Fills <<Agent_Name>> from the session user name when no log row filled it;
        // Session["UserName"] must be set, or ToString throws.
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["UserName"].ToString());
        return smsTemplate;
    }

    /// <summary>
    /// Works like the SMS filler but uses ##Field## markers and reads every column with SELECT *,
    /// so dates keep their default text form rather than being converted.
    /// </summary>
    protected string FillEmailTemplateWithData(string emailTemplate)
    {
        bool blnBusy;
        string strVariable = string.Empty;
        int processId = FunctionClassObj.StringToInt(lblProcessId.Text);

        DataTable dtMasterRecord = FunctionClassObj.GetData("SELECT * FROM Process_" + processId + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'");
        DataTable dtLogRecord = FunctionClassObj.GetData("SELECT * FROM Process_" + processId + "_Log WHERE Log_Id = '" + lblLogId.Text.Replace("'", "''") + "'");
        DataTable dtBranch = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");

        if (dtBranch.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Branch_Name##", dtBranch.Rows[0]["Branch_Name"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Contact_Person##", dtBranch.Rows[0]["Contact_Person"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Address##", dtBranch.Rows[0]["Branch_Address"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_PhoneNo##", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_EmailId##", dtBranch.Rows[0]["Branch_EmailId"].ToString());
        }

        // The lazy pattern matches the shortest "##…##" run with at least one character inside, so
        // "Dear ##Name##, ##City##" yields "##Name##" and "##City##".
        string pattern = @"##.*?.##";

        MatchCollection matches = Regex.Matches(emailTemplate, pattern);

        foreach (Match match in matches)
        {
            // Each match has its ## marks removed and is appended after a comma, so the list
            // starts with an empty entry, which matches no field.
            strVariable = strVariable + "," + match.Value.Replace("##", "");
        }

        string[] variableArray = strVariable.Split(',');

        // As in the SMS filler, the flag is never reset inside the loop, so after the first master
        // match no later name is looked up in Process_Log.
        blnBusy = false;
        
        for (int VariableCount = 0; variableArray.Length > VariableCount; VariableCount++)
        {
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + processId + " AND Field_Name = '" + variableArray[VariableCount].Replace("'", "''") + "'");

            if (dtMain.Rows.Count > 0 && dtMasterRecord.Rows.Count > 0)
            {
                blnBusy = true;
                emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"] + "##", dtMasterRecord.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (!blnBusy)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + processId + " AND Field_Name = '" + variableArray[VariableCount].Replace("'", "''") + "'");

                if (dtMain.Rows.Count > 0 && dtLogRecord.Rows.Count > 0)
                {
                    emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"] + "##", dtLogRecord.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }

        // These passes fill any remaining ##Column## marker from the full master row and then the
        // log row; markers with no matching column stay in the text.
        for (int intCount = 0; intCount < dtMasterRecord.Columns.Count && dtMasterRecord.Rows.Count > 0; intCount++)
        {
            emailTemplate = emailTemplate.Replace("##" + dtMasterRecord.Columns[intCount].ColumnName + "##", dtMasterRecord.Rows[0][dtMasterRecord.Columns[intCount].ColumnName].ToString());
        }

        for (int intCount = 0; intCount < dtLogRecord.Columns.Count && dtLogRecord.Rows.Count > 0; intCount++)
        {
            emailTemplate = emailTemplate.Replace("##" + dtLogRecord.Columns[intCount].ColumnName + "##", dtLogRecord.Rows[0][dtLogRecord.Columns[intCount].ColumnName].ToString());
        }

        return emailTemplate;
    }

    protected void NewLinkButton1_Click(object sender, EventArgs e)
    {
        LinkButton lb = (LinkButton)sender;
        // The link's CommandArgument is passed unchanged to ExecuteURL.
        string CommandArgument = lb.CommandArgument;
        ExecuteURL(CommandArgument);
    }
}
