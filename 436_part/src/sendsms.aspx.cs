/*
 * Lets an agent send one message as SMS, WhatsApp text, WhatsApp file or WhatsApp template to a
 * record's phone numbers and to extra numbers typed in. On first load it reads the process id and
 * phone number from the query string, fills the template list, and builds a grid of the record's
 * phone-type fields with the primary number first and pre-checked. Choosing a template fills the
 * message box and replaces placeholders with the agent name and record fields. The send button
 * reads the gateway strings for the process or campaign, checks the attachment and schedule, then
 * sends to each usable typed number and each checked grid row, logging every send. An image button
 * instead opens wa.me chat windows in the browser.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using System.Data.Common;
using System.IO;
using System.Web.Services;
using System.Data.SqlTypes;
using System.Runtime.InteropServices;
using System.EnterpriseServices;
using System.Web.SessionState;
using System.Resources;
using System.Xml.Serialization;
using System.Xml.Xsl;
using AjaxControlToolkit.HTMLEditor.ToolbarButton;
using System.Xml.XPath;
using System.Xml.Schema;


public partial class SendSMS : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance that runs the page's queries, gateway calls, send logging and string
    /// conversions.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. it's becomes
    /// it''s; null passes through as null.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The dropdown and grid are built only on the first request; postbacks keep them through
        // view state.
        if (!IsPostBack)
        {
            // The same sType=whatsapp flag later routes non-scheduled sends to the WhatsApp
            // template call.
            if (Request.QueryString["sType"] == "whatsapp")
            {
                lblMessage.Text = "Make sure client is using whatsApp on this No";
            }
            string HidePhoneNumber = "false";
            string phoneNo = "";
            if (Request.QueryString["hpo"] != null)
            {
                HidePhoneNumber = Convert.ToString(FunciotnClassObj.EncryptString(Request.QueryString["hpo"]));
                phoneNo = Convert.ToString(FunciotnClassObj.EncryptString(Request.QueryString["phoneNo"]));
            }
            else
            {
                phoneNo = Request.QueryString["phoneNo"];
            }
            string processId = Convert.ToString(Request.QueryString["ProcessId"]);
            // A process id with any non-digit, e.g. "12a", is blanked, so only digits are
            // concatenated into the queries below.
            if (!string.IsNullOrEmpty(processId) && !processId.All(char.IsDigit))
            {
                processId = "";
            }
            // The process's Hide_Phone_No setting decides below which grid column stays visible.
            HidePhoneNumber = FunciotnClassObj.ExecuteScalarString("select Hide_Phone_No from Process where pid=" + processId);
            // Templates with Process_Id 0 are offered to every process, alongside those of this
            // process.
            FunciotnClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + processId + " ORDER BY Template_Name");

            if (!string.IsNullOrEmpty(processId))
            {
                // One row per phone-type field of the process; Field_Value, Field_Value_Hid and
                // Send_SMS start as blank placeholders filled below.
                System.Data.DataTable dtPhoneNos = FunciotnClassObj.GetData("SELECT Field_Description,Field_Name,'' Field_Value,'' Field_Value_Hid,Convert(bit,0) Send_SMS FROM Process_Master WHERE Field_Type = 'Phone No' AND Pid = " + processId);
                for (int i = 0; i < dtPhoneNos.Rows.Count; i++)
                {
                    // Reads that field's value from the process-specific table
                    // Process_<pid>_Master for the record whose Phone_No matches.
                    dtPhoneNos.Rows[i]["Field_Value"] = FunciotnClassObj.ExecuteScalarString("SELECT " + dtPhoneNos.Rows[i]["Field_Name"].ToString() + " FROM Process_" + processId + "_Master WHERE Phone_No = '" + SqlQuote(phoneNo) + "'");
                    // A masked copy is made only for values longer than six characters, keeping
                    // the last four: 9876543210 becomes ******3210.
                    if (dtPhoneNos.Rows[i]["Field_Value"].ToString() != "" && dtPhoneNos.Rows[i]["Field_Value"].ToString().Length > 6)
                    {
                        dtPhoneNos.Rows[i]["Field_Value_Hid"] = "******" + dtPhoneNos.Rows[i]["Field_Value"].ToString().Substring(dtPhoneNos.Rows[i]["Field_Value"].ToString().Length - 4);
                    }
                }
                // Walks backwards so removing a row does not shift the indexes still to be
                // visited.
                for (int i = dtPhoneNos.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(dtPhoneNos.Rows[i]["Field_Value"].ToString()))
                    {
                        dtPhoneNos.Rows.RemoveAt(i);
                    }
                }
                System.Data.DataRow drNewRow = dtPhoneNos.NewRow();
                // With hiding on, column 1 is hidden, otherwise column 2; the click handler for
                // the image button reads the number from cell 1's text.
                if (HidePhoneNumber.ToLower() == "true")
                {
                    GridView1.Columns[1].Visible = false;
                }
                else
                {
                    GridView1.Columns[2].Visible = false;
                }
                drNewRow["Field_Description"] = "Primary Phone No";
                drNewRow["Field_Value"] = phoneNo;
                // Unlike the field values, the primary number is masked without a length check, so
                // it needs at least four characters or Substring throws.
                drNewRow["Field_Value_Hid"] = "******" + phoneNo.Substring(phoneNo.Length - 4);
                drNewRow["Send_SMS"] = true;
                // The primary number goes to the top of the grid and is the only row checked by
                // default.
                dtPhoneNos.Rows.InsertAt(drNewRow, 0);
                GridView1.DataSource = dtPhoneNos;
                GridView1.DataBind();
            }

        }

    }
    protected void btnSend_Click(object sender, EventArgs e)
    {
        bool chkSelect = false;
        CheckBox chk = null;
        // Max_Length of the chosen template; 0 means the message is not cut, as the check below
        // shows.
        int maxTextLen = FunciotnClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
        string AuthenticationString, Schedule_Authentication_String;
        string WhatsApp_API;

        DataTable dtData;
        // Without CID the gateway strings come from Process; with CID the campaign's SMS_API and
        // cWhatsApp_API win when non-empty, while the scheduled string always comes from Process.
        if (Request.QueryString["CID"] == null)
        {
            dtData = FunciotnClassObj.GetData("SELECT Authentication_String,Schedule_Authentication_String,WhatsApp_API FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + "'");
        }
        else
        {
            dtData = FunciotnClassObj.GetData("SELECT CASE WHEN ISNULL(Campaign_Master.SMS_API,'')!='' THEN Campaign_Master.SMS_API ELSE Process.Authentication_String END Authentication_String,Schedule_Authentication_String,CASE WHEN ISNULL(Campaign_Master.cWhatsApp_API,'')!='' THEN Campaign_Master.cWhatsApp_API ELSE Process.WhatsApp_API END WhatsApp_API FROM Process JOIN Campaign_Master ON Process.PID=Campaign_Master.Process_Id WHERE Pid = " + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + " AND Campaign_ID=" + FunciotnClassObj.StringToInt(Request.QueryString["CID"]) + "");
        }
        // Empty defaults stay when no row matches, which makes the WhatsApp check below reject
        // WhatsApp sends.
        AuthenticationString = "";
        Schedule_Authentication_String = "";
        WhatsApp_API = "";
        if (dtData.Rows.Count > 0)
        {
            // The ##GSM_IP## placeholder is replaced with the GSM_IP of the logged-in agent from
            // Admin_Agent_Master.
            AuthenticationString = dtData.Rows[0]["Authentication_String"].ToString().Replace("##GSM_IP##", FunciotnClassObj.ExecuteScalarString("SELECT GSM_IP FROM Admin_Agent_Master Where Agent_Name='" + SqlQuote(Convert.ToString(Session["Agent_Name"])) + "'"));
            Schedule_Authentication_String = dtData.Rows[0]["Schedule_Authentication_String"].ToString();
            WhatsApp_API = dtData.Rows[0]["WhatsApp_API"].ToString();
        }
        string SMSMessageText = SMSMessage.Text.Trim();
        // Example: limit 160 and a 200-character message sends the first 160 characters; the logs
        // still store the full trimmed text.
        if (maxTextLen != 0 && SMSMessage.Text.Trim().Length > maxTextLen)
        {
            SMSMessageText = SMSMessage.Text.Trim().Substring(0, maxTextLen);
        }
        if (FileUpload1.HasFile)
        {
            // Trailing dots and spaces are trimmed first so a name like x.aspx. yields the
            // extension .aspx and meets the blocked list.
            String fileName = Path.GetFileName(FileUpload1.PostedFile.FileName).TrimEnd('.', ' ');
            string fileExt = Path.GetExtension(fileName).ToLowerInvariant();
            if (new[] { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".axd", ".svc", ".soap", ".rem", ".master", ".cshtml", ".vbhtml", ".config", ".cer", ".shtml", ".shtm", ".stm", ".php" }.Contains(fileExt))
            {
                lblMessage.Text = "This file type is not allowed as an attachment.";
                return;
            }
            Guid guid = Guid.NewGuid();
            // Five characters from a new GUID are prefixed so uploads with the same name are
            // stored under different names, e.g. a1b2creport.pdf.
            fileName = guid.ToString().Substring(0, 5) + fileName;
            FileUpload1.SaveAs(Server.MapPath("~\\WAAttachment\\" + fileName));
            // The link's URL later decides whether WhatsApp sends a file; an upload replaces an
            // attachment set from the template.
            lnkattachement.NavigateUrl = "~\\WAAttachment\\" + fileName;
            lnkattachement.Text = fileName;
        }
        // Three schedule checks run in order, empty date, invalid date, time not in the future,
        // and each stops the whole send.
        if (IsSendScheduleSMS.Checked && string.IsNullOrEmpty(Schedule_Date.Text.Trim()))
        {
            lblMessage.Text = "Date and time are required for scheduled SMS.";
            Schedule_Date.Focus();
            return;
        }
        if (IsSendScheduleSMS.Checked && !FunciotnClassObj.IsDate(Schedule_Date.Text))
        {
            lblMessage.Text = "Date provided is not a valid date for scheduled SMS.";
            Schedule_Date.Focus();
            return;
        }
        // DATEDIFF counts seconds from the database server's current time to the chosen date and
        // time; a negative result means the moment has passed.
        if (IsSendScheduleSMS.Checked && FunciotnClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + FunciotnClassObj.DateToMDY(Schedule_Date.Text.Trim()) + " " + Schedule_Time_Hr.SelectedValue + ":" + Schedule_Time_MM.SelectedValue + "') ") < 0)
        {
            lblMessage.Text = "scheduled time should be greater than current time.";
            Schedule_Date.Focus();
            return;
        }
        // Only WhatsApp requires its API string here; an empty SMS authentication string is not
        // checked.
        if (MessageType.SelectedValue == "WhatsApp")
        {
            if (string.IsNullOrEmpty(WhatsApp_API))
            {
                lblMessage.Text = "WhatsApp Api not available.";
                return;
            }
        }
        // Built even when not scheduled, but used only on the scheduled paths.
        string tm = Schedule_Date.Text.Trim() + " " + Schedule_Time_Hr.SelectedValue + ":" + Schedule_Time_MM.SelectedValue;
        string[] words;
        if (OtherPhone_No.Text != "")
        {
            // Extra numbers are comma-separated; entries whose StringToDecimal value is not above
            // zero are skipped, and the decimal's string form is what gets sent.
            words = OtherPhone_No.Text.Split(',');

            for (int i = 0; words.Length > i; i++)
            {
                if (FunciotnClassObj.StringToDecimal(words[i]) > 0)
                {
                    // Scheduled sends always use the scheduled authentication string, whatever
                    // message type is selected.
                    if (IsSendScheduleSMS.Checked)
                    {
                        lblMessage.Text = FunciotnClassObj.SendSMS(Schedule_Authentication_String, FunciotnClassObj.StringToDecimal(words[i]).ToString(), SMSMessageText, tm);
                        FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(words[i]).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), tm, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                    }
                    else
                    {

                        // The sType query flag outranks the MessageType choice; the template call
                        // gets a 91 prefix and a stamp of two digits each for day, month, year,
                        // hour and minute.
                        if (Request.QueryString["sType"] == "whatsapp")
                        {
                            lblMessage.Text = FunciotnClassObj.SendWhatsAppTemplateMessage(SMSMessageText, "91" + FunciotnClassObj.StringToDecimal(words[i]).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), DateTime.Now.ToString("ddMMyyHHmm"));
                        }
                        else if (MessageType.SelectedValue == "SMS")
                        {
                            lblMessage.Text = FunciotnClassObj.SendSMS(AuthenticationString, FunciotnClassObj.StringToDecimal(words[i]).ToString(), SMSMessageText);
                        }
                        else
                        {
                            // A WhatsApp send carries a file only when the attachment link has a
                            // URL.
                            if (lnkattachement.NavigateUrl == "")
                            {
                                lblMessage.Text = FunciotnClassObj.SendSMS(WhatsApp_API, FunciotnClassObj.StringToDecimal(words[i]).ToString(), SMSMessageText);
                            }
                            else
                            {
                                // MapPath turns the app-relative link into the disk path of the
                                // file.
                                lblMessage.Text = FunciotnClassObj.SendWhatsAppFile(Server.MapPath(lnkattachement.NavigateUrl), WhatsApp_API, FunciotnClassObj.StringToDecimal(words[i]).ToString(), SMSMessageText);
                            }
                        }
                        // Logs the trimmed message with quotes removed and the gateway's reply as
                        // status; lblMessage keeps only the last reply after the loop.
                        FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(words[i]).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])), MessageType.SelectedValue, lnkattachement.NavigateUrl);
                    }
                }
            }
        }
        // Repeats the same routing for checked grid rows, taking the number from the lblPhone
        // label's text.
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            // The checkbox is looked for in cell 2; a missing control counts as unchecked.
            chk = ((CheckBox)GridView1.Rows[i].Cells[2].FindControl("chkSend_SMS"));
            Label lbl = ((Label)GridView1.Rows[i].FindControl("lblPhone"));
            chkSelect = ((chk != null) && (chk.Checked));

            if (chkSelect)
            {
                if (IsSendScheduleSMS.Checked)
                {
                    lblMessage.Text = FunciotnClassObj.SendSMS(Schedule_Authentication_String, lbl.Text, SMSMessageText, tm);
                    // Scheduled grid sends are logged through this page's own generateSMSLog
                    // rather than the helper's.
                    generateSMSLog(lbl.Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), tm, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                }
                else
                {
                    if (Request.QueryString["sType"] == "whatsapp")
                    {
                        lblMessage.Text = FunciotnClassObj.SendWhatsAppTemplateMessage(SMSMessageText, "91" + FunciotnClassObj.StringToDecimal(lbl.Text).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), DateTime.Now.ToString("ddMMyyHHmm"));
                    }
                    else if (MessageType.SelectedValue == "SMS")
                    {
                        lblMessage.Text = FunciotnClassObj.SendSMS(AuthenticationString, lbl.Text, SMSMessageText);
                    }
                    else
                    {
                        if (lnkattachement.NavigateUrl == "")
                        {
                            lblMessage.Text = FunciotnClassObj.SendSMS(WhatsApp_API, lbl.Text, SMSMessageText);
                        }
                        else
                        {
                            lblMessage.Text = FunciotnClassObj.SendWhatsAppFile(Server.MapPath(lnkattachement.NavigateUrl), WhatsApp_API, lbl.Text, SMSMessageText);
                        }
                    }
                    // Here the gateway reply has its quotes doubled before logging, unlike the
                    // typed-number path.
                    FunciotnClassObj.generateSMSLog(lbl.Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim().Replace("'", "''"), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])), MessageType.SelectedValue, lnkattachement.NavigateUrl);
                }
            }
        }
    }
    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The "--Select--" entry loads nothing.
        if (SMS_Template.SelectedValue != "--Select--")
        {
            System.Data.DataTable dtTemplateDetails = FunciotnClassObj.GetData("SELECT Template_Text,WhatsApp_Attachement FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
            if (dtTemplateDetails.Rows.Count > 0)
            {
                // The template's attachment path goes on the link, where a later upload can
                // replace it.
                lnkattachement.NavigateUrl = dtTemplateDetails.Rows[0]["WhatsApp_Attachement"].ToString();
                if (lnkattachement.NavigateUrl != "")
                {
                    lnkattachement.Text = Path.GetFileName(dtTemplateDetails.Rows[0]["WhatsApp_Attachement"].ToString());
                }

                // Template_Text is read again by a second query and assigned to both the message
                // box and the working string.
                string age = SMSMessage.Text = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
                age = age.Replace("<<Agent_Name>>", Convert.ToString(Session["Agent_Name"]));
                // Record placeholders are filled only when MasterId is above zero; each column
                // name in <<Name>> form is replaced with that record's value, and row 0 is read
                // without a count check.
                if (FunciotnClassObj.StringToInt(Request.QueryString["MasterId"]) > 0)
                {
                    DataTable dtrpdata = FunciotnClassObj.GetData("SELECT * FROM PROCESS_" + FunciotnClassObj.StringToInt(Request.QueryString["ProcessId"]) + "_Master where Master_Id=" + FunciotnClassObj.StringToInt(Request.QueryString["MasterId"]) + "");
                    foreach (DataColumn column in dtrpdata.Columns)
                    {
                        age = age.Replace("<<" + column.ColumnName + ">>", dtrpdata.Rows[0][column.ColumnName].ToString());
                    }
                }
                SMSMessage.Text = age;
            }
        }
    }
    /// <summary>
    /// Opens wa.me chat windows with the message prefilled; no gateway is called and nothing is
    /// logged.
    /// </summary>
    protected void btnWhatsap_Click(object sender, ImageClickEventArgs e)
    {
        CheckBox chk = null;
        string SMSMessageText = SMSMessage.Text.Trim();
        bool chkSelect = false;
        if (FunciotnClassObj.StringToDecimal(OtherPhone_No.Text) > 0)
        {
            // The whole OtherPhone_No text is parsed as one number and prefixed with 91; the
            // message is URL-escaped for the text parameter.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), OtherPhone_No.Text, "window.open('https://wa.me/91" + FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString() + "?text=" + Uri.EscapeDataString(SMSMessageText) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
        }
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            chk = ((CheckBox)GridView1.Rows[i].Cells[2].FindControl("chkSend_SMS"));
            chkSelect = ((chk != null) && (chk.Checked));
            if (chkSelect)
            {
                // Script blocks with the same type and key are emitted once, and the key here is
                // the message text, shared by every checked row.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), SMSMessageText, "window.open('https://wa.me/91" + FunciotnClassObj.StringToDecimal(GridView1.Rows[i].Cells[1].Text).ToString() + "?text=" + Uri.EscapeDataString(SMSMessageText) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
            }
        }
    }
    /// <summary>
    /// Builds one batch of INSERT statements, one per non-empty comma-separated number, and runs
    /// them as one command; e.g. "111,,222" yields two rows, both with Log_Date and
    /// Schedule_DateTime set to the scheduled time.
    /// </summary>
    public void generateSMSLog(string phoneNo, string smsMessage, string DeliveryStatus, string userId, string pid, string Schedule_DateTime, int campaignId)
    {
        // NULL and 0 collapse to 0 and any other value to 1; the result is stored in
        // SAN_SMS_STATUS.
        int Instant_SMS = FunciotnClassObj.ExecuteScalar("SELECT CASE WHEN Instant_SMS=0 OR Instant_SMS IS NULL THEN 0 ELSE 1 END FROM Company_Setup");
        string[] sPhone_No = phoneNo.Split(',');
        string sQry = string.Empty;
        for (int iCnt = 0; iCnt < sPhone_No.Length; iCnt++)
        {
            if (!string.IsNullOrEmpty(sPhone_No[iCnt]))
            {
                sQry += "INSERT INTO SMS_Log(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Schedule_DateTime,Campaign_Id,SAN_SMS_STATUS) "
                 + "Values('" + FunciotnClassObj.DateToMDY(Schedule_DateTime) + "','" + SqlQuote(sPhone_No[iCnt]) + "',N'" + smsMessage.Replace("'", "''") + "','" + SqlQuote(DeliveryStatus) + "','" + SqlQuote(userId) + "','"
                 + SqlQuote(pid) + "','" + FunciotnClassObj.DateToMDY(Schedule_DateTime) + "','" + campaignId + "'," + Instant_SMS + ");";
            }
        }
        // No command runs when no non-empty number was given.
        if (sQry != string.Empty)
        {
            FunciotnClassObj.ExecuteCommand(sQry);
        }
    }
}
