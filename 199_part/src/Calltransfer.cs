/*
 * Drives the agent's call screen after a call: it saves the call, then either opens a configured
 * save URL or resets the extension and moves to the next record. Before opening the URL, it fills
 * the URL's <<Name>> placeholders from fixed page fields and from dynamic controls described in
 * Process_Master and Process_Log. SMS and email sending read disposition rules for the current
 * process and call status, narrow them by an optional field/value condition, collect recipients,
 * send, and log each result. Page-level fields such as dtMain, dtTemp, TextBox1 and DropDownList1
 * serve as scratch holders, and each method overwrites them. A static page method reports whether
 * an extension is in the Wrapup state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Net.Mail;

public partial class CallTransferLanromex : MyDataPage, IRequiresSessionState
{
    /// <summary>
    /// Builds the final save URL in stages. Fixed placeholders are replaced first. A scan then
    /// collects the names of any remaining &lt;&lt;Name&gt;&gt; tokens. Each name is resolved
    /// against the process's mandatory fields and then its log fields. CallType and Feedback are
    /// appended. Finally the URL is stored in session and opened in a popup window.
    /// </summary>
    protected void ExecuteURL()
    {
        bool Flag = false;
        string Query = string.Empty;
        string save_url = Save_Url.Text;
        int Start, End, DataStor;
        Start = End = DataStor = 0;
        //--To Replace Mandatory Control
        save_url = save_url.Replace("<<Pid>>", lblprocessid.Text);
        // The branch list, hour list and minute list must each have a selected item, because their
        // SelectedItem.Text is read without a null check.
        save_url = save_url.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
        save_url = save_url.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
        save_url = save_url.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
        save_url = save_url.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
        save_url = save_url.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
        save_url = save_url.Replace("<<Extension_No>>", txtExtensionNo.Text);
        // The callback value joins the date box text, a space, and the hour and minute texts
        // separated by a colon, so hour 14 and minute 30 give the date text followed by " 14:30".
        save_url = save_url.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

        // Each pass finds the next '<', skips two characters past it, and reads up to the next '>'
        // to get one token name. For "a.aspx?x=<<City>>&y=<<Zip>>", the first '<' is at 9, so End
        // becomes 11 and '>' is at 15, giving "City" and Start 17. The next pass gives "Zip" and
        // Start 27, which ends the loop. Query ends up as " City Zip".
        while (save_url.Length > Start)
        {
            End = save_url.IndexOf("<", Start);
            // A '<' at index 0 is not treated as a token start, because the test is End > 0.
            if (End > 0)
            {
                End = End + 2;
                DataStor = save_url.IndexOf(">", End);
                if (DataStor > 0)
                {
                    Query = Query + " " + save_url.Substring(End, DataStor - End);
                }
            }
            // No further '<' means no more tokens, so the scan stops.
            if (End == -1)
                break;
            // Moving past the two closing '>' characters starts the next search after the token
            // just read.
            Start = DataStor + 2;
        }
        // Query begins with a space, so the first element of Coll is an empty string, and it is
        // looked up like every other name.
        string[] Coll = Query.Split(' ');
        for (int id = 0; Coll.Length > id; id++)
        {
            Flag = false;
            // Mandatory fields are checked first. A match sets Flag, so the same name is not
            // looked up again in Process_Log.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + Coll[id].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0)
            {
                Flag = true;
                #region Handling Mandatory Control
                // Phone No, Text Box and Date Time Picker fields read a TextBox's trimmed text
                // with single quotes doubled. Combo Box and List Box fields use the selected
                // item's text. A control that is not found blanks the placeholder. Any other
                // Control_Type leaves the placeholder in the URL unchanged.
                if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null)
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null)
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (DropDownList1 != null)
                    {
                        // A found DropDownList with no items has a null SelectedItem, so reading
                        // Text would throw here.
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                    }
                    else
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (ListBox1 != null)
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                    }
                    else
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null)
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                #endregion
            }
            // Names not defined as mandatory fields are looked up as log fields, and their
            // controls are searched in PlaceHolder_Log instead of PlaceHolder_Master.
            if (!Flag)
            {
                #region Handling Non Mandatory Control
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + Coll[id].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (DropDownList1 != null)
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        }
                        else
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        ListBox1 = (ListBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (ListBox1 != null)
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                        }
                        else
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            save_url = save_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                }
                #endregion
            }
        }
        // CallType and Feedback are added only when a ddlCallType control exists on the page.
        // Feedback stays "No" when there is no ddlFeedbackDetails list. Both are joined with '&',
        // so the save URL is expected to already carry a query string.
        DropDownList1 = (DropDownList)Page.FindControl("ddlCallType");
        if (DropDownList1 != null)
        {
            string callTypeval = DropDownList1.SelectedValue;
            string FeedBackval = "No";
            DropDownList1 = (DropDownList)Page.FindControl("ddlFeedbackDetails");
            if (DropDownList1 != null)
            {
                FeedBackval = DropDownList1.SelectedValue;
            }
            save_url = save_url + "&CallType=" + callTypeval + "&Feedback=" + FeedBackval;
        }
        // The finished URL is kept in Session["smsTemplate"]. JavaScriptStringEncode escapes
        // quotes in the URL so they cannot end the script's string literal.
        Session["smsTemplate"] = save_url;
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(save_url) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
    }

    /// <summary>
    /// Sends the disposition's SMS templates. It loads every rule for this call status and process,
    /// narrows the rules by their optional field condition, fills and truncates each template,
    /// gathers recipients, sends through the process's gateway credentials, and logs the outcome.
    /// </summary>
    protected void SendSMS()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);
        DataTable dtRules = dtTemp;
        // The narrowing pass works as follows. A rule with an Other_Field names a page control and
        // a value. If the control's text matches that value (case-insensitive, trimmed, quotes
        // removed), dtTemp keeps only the rules with that value and the pass stops. If it does not
        // match, dtTemp keeps only the unconditional rules. Rules without Other_Field leave dtTemp
        // as it is, so with no conditions at all every rule is kept.
        for (int Index = 0; Index < dtRules.Rows.Count; Index++)
        {
            try
            {
                string Col_Nm = dtRules.Rows[Index]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(Col_Nm))
                {
                    string Col_Val = dtRules.Rows[Index]["Other_Field_Value"].ToString();
                    // If the named control is missing, GetType is called on null and throws. That
                    // exception, like a failed cast of a control that is not a TextBox or
                    // DropDownList, lands in the catch block, which falls back to the
                    // unconditional rules.
                    string Type = Page.FindControl(Col_Nm).GetType().ToString();
                    if (Type == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox TB = (TextBox)Page.FindControl(Col_Nm);
                        if (TB != null && Col_Val.ToLower().Trim().Replace("'", "") == TB.Text.ToLower().Trim().Replace("'", ""))
                        {
                            // The matched value is placed inside quotes in a DataTable filter
                            // expression. All rows carrying that same value are kept, and the
                            // break stops later rules from overriding the match.
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='" + Col_Val + "'");
                            break;
                        }
                        else
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='' OR Other_Field_Value IS NULL");
                        }
                    }
                    else
                    {
                        DropDownList DD = (DropDownList)Page.FindControl(Col_Nm);
                        if (DD != null && Col_Val.ToLower().Trim().Replace("'", "") == DD.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='" + Col_Val + "'");
                            break;
                        }
                        else
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='' OR Other_Field_Value IS NULL");
                        }
                    }
                }
            }
            catch (Exception)
            {
                dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='' OR Other_Field_Value IS NULL");
            }
        }
        if (dtTemp.Rows.Count > 0)
        {
            for (int Index = 0; dtTemp.Rows.Count > Index; Index++)
            {
                string SMSTemplateText = FillSMSTemplateWithData(dtTemp.Rows[Index]["Template_Text"].ToString());
                // A Max_Length of 0 means no limit. For example, with a Max_Length of 160, a
                // 200-character filled text is cut to its first 160 characters.
                if ((SMSTemplateText.Length > Convert.ToInt32(dtTemp.Rows[Index]["Max_Length"])) && Convert.ToInt32(dtTemp.Rows[Index]["Max_Length"]) != 0)
                {
                    SMSTemplateText = SMSTemplateText.Substring(0, Convert.ToInt32(dtTemp.Rows[Index]["Max_Length"]));
                }
                // Recipients form one comma-separated string built in a fixed order: the client's
                // phone, Other_No, the number in the default field's textbox, then the branch
                // phone. A comma is added only when the string already holds a number.
                string SendTOMobileNo = "";
                if (Convert.ToBoolean(dtTemp.Rows[Index]["Send_To_Client"]) && FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()))
                {
                    SendTOMobileNo = Phone_No.Text.Trim();
                }
                if (dtTemp.Rows[Index]["Other_No"].ToString() != "" && dtTemp.Rows[Index]["Other_No"] != System.DBNull.Value)
                {
                    if (SendTOMobileNo != "")
                    {
                        SendTOMobileNo += ",";
                    }
                    SendTOMobileNo += dtTemp.Rows[Index]["Other_No"].ToString();
                }
                // "--Select--" is treated like an empty setting, meaning no default number field
                // is configured.
                if (dtTemp.Rows[Index]["Default_No_Field"].ToString() != "" && dtTemp.Rows[Index]["Default_No_Field"].ToString() != "--Select--")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[Index]["Default_No_Field"].ToString());
                    if (TextBox1 != null && FunctionClassObj.IsMobileNo(TextBox1.Text.Trim()))
                    {
                        if (SendTOMobileNo != "")
                        {
                            SendTOMobileNo += ",";
                        }
                        SendTOMobileNo += TextBox1.Text.Trim();
                    }
                }
                // SelectedIndex > 0 skips the first entry of the branch list, so a branch phone is
                // added only when a real branch is chosen and the rule asks for it.
                if (SANBranch_Master.SelectedIndex > 0 && Convert.ToBoolean(dtTemp.Rows[Index]["Send_To_Branch"]))
                {
                    string BrchNo = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                    if (BrchNo != "")
                    {
                        if (SendTOMobileNo != "")
                        {
                            SendTOMobileNo += ",";
                        }
                        SendTOMobileNo += BrchNo;
                    }
                }
                // A message is sent only when at least one recipient was found. The gateway's
                // result string is logged with quotes doubled, together with the agent, process
                // and campaign.
                if (SendTOMobileNo != "")
                {
                    string source = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'"), SendTOMobileNo, SMSTemplateText);
                    FunctionClassObj.generateSMSLog(SendTOMobileNo, SMSTemplateText.Replace("'", "''"), source.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
                }
            }
        }
    }

    /// <summary>
    /// Sends one template, chosen by DIDTemplate_Id, to the number shown in lblDIDMobile_No.
    /// Nothing is sent when that number is blank or the template is not found.
    /// </summary>
    protected void SendDIDSMS()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + DIDTemplate_Id.Text + "'");
        if (dtTemp.Rows.Count > 0)
        {
            string SMSTemplateText = FillSMSTemplateWithData(dtTemp.Rows[0]["Template_Text"].ToString());
            if (lblDIDMobile_No.Text != "")
            {
                string source = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'"), lblDIDMobile_No.Text, SMSTemplateText);
                FunctionClassObj.generateSMSLog(lblDIDMobile_No.Text, SMSTemplateText.Replace("'", "''"), source.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
            }
        }
    }

    /// <summary>
    /// Follows the same rule-loading and field-condition narrowing as SendSMS, but uses email
    /// templates. For each remaining rule it gathers addresses and passes them to the SendEmail
    /// overload along with the rule's account, subject and HTML-decoded content.
    /// </summary>
    public void SendEmail()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value FROM Email_Template JOIN Email_Disposition ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);
        DataTable dtRules = dtTemp;
        for (int Index = 0; Index < dtRules.Rows.Count; Index++)
        {
            try
            {
                string Col_Nm = dtRules.Rows[Index]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(Col_Nm))
                {
                    string Col_Val = dtRules.Rows[Index]["Other_Field_Value"].ToString();
                    string Type = Page.FindControl(Col_Nm).GetType().ToString();
                    if (Type == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox TB = (TextBox)Page.FindControl(Col_Nm);
                        if (TB != null && Col_Val.ToLower().Trim().Replace("'", "") == TB.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='" + Col_Val + "'");
                            break;
                        }
                        else
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='' OR Other_Field_Value IS NULL");
                        }
                    }
                    else
                    {
                        DropDownList DD = (DropDownList)Page.FindControl(Col_Nm);
                        if (DD != null && Col_Val.ToLower().Trim().Replace("'", "") == DD.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='" + Col_Val + "'");
                            break;
                        }
                        else
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='' OR Other_Field_Value IS NULL");
                        }
                    }
                }
            }
            catch (Exception)
            {
                dtTemp = FunctionClassObj.FilterRecords(dtRules, "Other_Field_Value='' OR Other_Field_Value IS NULL");
            }
        }
        // No row-count guard is needed here, because a table with no rows simply skips the loop.
        for (int Index = 0; dtTemp.Rows.Count > Index; Index++)
        {
            string MailTemplateText = FillEmailTemplateWithData(dtTemp.Rows[Index]["Email_Content"].ToString());
            string SendTOMailId = "";
            // The client's address is taken only from the textbox named by Default_Email_Field,
            // and only when Send_To_Client is set. Unlike the SMS path, the address format is not
            // checked.
            if (Convert.ToBoolean(dtTemp.Rows[Index]["Send_To_Client"]))
            {
                if (dtTemp.Rows[Index]["Default_Email_Field"].ToString() != "")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[Index]["Default_Email_Field"].ToString());
                    if (TextBox1 != null)
                    {
                        SendTOMailId = TextBox1.Text.Trim();
                    }
                }
            }
            if (dtTemp.Rows[Index]["Other_Email"].ToString() != "" && dtTemp.Rows[Index]["Other_Email"] != System.DBNull.Value)
            {
                if (SendTOMailId != "")
                {
                    SendTOMailId += ",";
                }
                SendTOMailId += dtTemp.Rows[Index]["Other_Email"].ToString();
            }
            // Unlike SendSMS, the branch address is looked up without checking that a branch is
            // selected. The selected value is passed through StringToInt first.
            if (Convert.ToBoolean(dtTemp.Rows[Index]["Send_To_Branch"]))
            {
                string BrchMail = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                if (BrchMail != "")
                {
                    if (SendTOMailId != "")
                    {
                        SendTOMailId += ",";
                    }
                    SendTOMailId += BrchMail;
                }
            }
            if (SendTOMailId != "")
            {
                SendEmail(dtTemp.Rows[Index]["Account_Id"].ToString(), SendTOMailId, dtTemp.Rows[Index]["Email_Subject"].ToString(), Server.HtmlDecode(MailTemplateText));
            }
        }
    }

    /// <summary>
    /// Reads the content and the subject of the template in lblEmailTemplate_Id with two separate
    /// queries, then sends from account lblAccount_Id to lblEmail_Id. There is no check for an
    /// empty recipient here.
    /// </summary>
    public void SendDIDEmail()
    {
        string MailTemplateText = FillEmailTemplateWithData(FunctionClassObj.ExecuteScalarString("SELECT Email_Content FROM Email_Template WHERE Email_Template_Id = " + lblEmailTemplate_Id.Text));
        SendEmail(lblAccount_Id.Text, lblEmail_Id.Text, FunctionClassObj.ExecuteScalarString("SELECT Email_Subject FROM Email_Template WHERE Email_Template_Id = " + lblEmailTemplate_Id.Text), Server.HtmlDecode(MailTemplateText));
    }

    /// <summary>
    /// Loads the sending account's address, credentials and SMTP settings, sends, and logs the
    /// result. When the account id matches no row, it logs an error entry and does not attempt to
    /// send. Column lookups on a DataRow fall back to a case-insensitive match, so "SMTP_isSSL" and
    /// "EMail_Id" find the selected columns.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate)
    {
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dtMailDetail.Rows.Count > 0)
        {
            string MailResult = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true, dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, MailResult, lblagentName.Text, account_Id);
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id);
        }
    }

    /// <summary>
    /// Opens the text of a dynamic textbox as a link in a new window. The textbox's name is the
    /// button's ID without its first four characters, so a button "btn_Website" opens the contents
    /// of "Website". Errors, such as an ID shorter than four characters, are shown in the error
    /// panel.
    /// </summary>
    protected void Open_Click(object sender, EventArgs e)
    {
        try
        {
            Button Btn = (Button)sender;
            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(Btn.ID.Substring(4));
            if (TextBox1 != null && TextBox1.Text != "")
            {
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// A static page method that client script calls by extension number. It returns the count of
    /// matching rows in the Wrapup state as a string, so "0" means the extension is not in wrap-up.
    /// Because the method is static, it creates its own helper instead of using FunctionClassObj.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetCRMState(string sExtentionNo)
    {
        FunciotnClass objFunctionclass = new FunciotnClass();
        return objFunctionclass.ExecuteScalarString("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE CRM_State = 'Wrapup' AND Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }

    /// <summary>
    /// Runs only after savemycall reports success. It sets the CRM state to Idle, clears the
    /// extension's SrNo and the call's session keys, and then redirects. Without a Log_Id in the
    /// query string it goes to CallWaiting without ending the response; otherwise it goes to
    /// PreviewReport and ends the response.
    /// </summary>
    protected void btnAutoSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (savemycall())
            {
                UpdateCRMState("Idle");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                Session["Phone_No"] = Session["SrNo"] = null;
                if (Request.QueryString["Log_Id"] == null)
                {
                    Response.Redirect("~/CallWaiting.aspx", false);
                }
                else
                {
                    Response.Redirect("~/PreviewReport.aspx?recordPerPageQ=0", true);
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }

    protected void btnSendSMS_Click(object sender, EventArgs e)
    {
        // The target path with ProcessId and PhoneNo is script-encoded as a whole before being
        // placed in window.open.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode("SendSMS.aspx?ProcessId=" + lblprocessid.Text + "&PhoneNo=" + Phone_No.Text) + "','SendSMS','height=400,width=350,resizable=yes')", true);
    }

    protected void imgBtnSaveNext_Click(object sender, EventArgs e)
    {
        try
        {
            #region Validation
            // Index 0 is the list's prompt entry. "AutoSave" is also rejected, so the agent must
            // pick a real disposition.
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
            #endregion
            // After a successful save, there are two paths. A configured save URL opens that URL
            // and enables Timer1 instead of redirecting now. Without one, the extension is freed
            // and the next record is chosen.
            if (savemycall())
            {
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveNextClick";
                    Timer1.Enabled = true;
                }
                else
                {
                    UpdateCRMState("Idle");
                    Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    {
                        // Table names are built from the process id, so process 7 reads
                        // Process_7_Master and Campaign_7_Mapping. Only active, undialed mappings
                        // are considered, and TOP 1 limits the result to at most one row.
                        string Query = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                        // dtProcess must already hold a row for this process. Its settings can
                        // restrict callbacks to the current agent and, when any-campaign callbacks
                        // are off, to the current campaign.
                        if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                        {
                            Query = Query + " AND Agent_Id = '" + lblagentName.Text.Replace("'", "''") + "'";
                        }
                        if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                        {
                            Query = Query + " AND Campaign_Id = " + lblCampaignId.Text;
                        }
                        // Only callbacks that are due are picked, meaning Call_Again_Time is at or
                        // before now, and the earliest comes first. The current time is written as
                        // DateTime.Now.ToString(), so its format follows the server's culture.
                        dtProgressivedialing = FunctionClassObj.GetData(Query + " AND Call_Again_Time <= '" + DateTime.Now.ToString() + "' ORDER BY Call_Again_Time");
                        // The due callback is taken only for a predictive campaign. In that case
                        // the record is claimed by saving its callback details to session and
                        // setting Dialed to True with the callback time and number cleared, so it
                        // is not picked again. The page then reloads in manual dialing mode with
                        // an encrypted caller id.
                        if (dtProgressivedialing.Rows.Count == 1 && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                        {
                            Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                            Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                            Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();

                            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                            // This redirect overload ends the response, so the preview-dialing
                            // branch and the reload below do not run after it.
                            Response.Redirect("CallTransferLanromex.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                        }
                        // With no callback taken, preview dialing returns to PreviewDialing and
                        // every other mode reloads this page.
                        if (lblCallMode.Text == "previewdialing")
                        {
                            Response.Redirect("PreviewDialing.aspx", false);
                            return;
                        }
                        Response.Redirect("CallTransferLanromex.aspx", true);
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error :" + Ex.Message;
        }
    }

    protected void imgBtnNext_Click1(object sender, EventArgs e)
    {
        // Resets only when no call phone is in session, or when the mode is alternateno or
        // preview. In that case it clears the call's session keys and the extension's caller
        // fields, then reloads. In every other case the click does nothing.
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno" || lblCallMode.Text == "preview")
        {
            Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            Response.Redirect("CallTransferLanromex.aspx", true);
        }
    }
}
