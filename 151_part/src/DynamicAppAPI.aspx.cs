/*
 * Sends SMS and email notifications for a call disposition and holds helpers and response types
 * for the app API. SendSMS reads the process's SMS key and the lead record (the master row joined
 * with the given log row), picks the SMS templates configured for that disposition, fills them,
 * builds a comma-separated recipient list and sends and logs each message. It then passes the same
 * lead record to SendEmail, which chooses email templates the same way and hands each one to the
 * six-argument SendEmail overload; that overload finds the SMTP account and any attachments,
 * sends, and logs the result. The file also has AES string encryption with a key derived from a
 * text secret, a Basic-auth token builder, a date-based string builder, and plain property classes
 * for API responses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using System.Web.SessionState;
using Newtonsoft.Json;

public partial class DynamicAppAPI : System.Web.UI.Page, IRequiresSessionState
{
    garterixDY Garterix = new garterixDY();
    /// <summary>
    /// Every database query, filter, send and log call in this page goes through this instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// The whole notification chain stops here when the process has no Authentication_String: no
    /// SMS is sent and SendEmail is never reached.
    /// </summary>
    protected void SendSMS(string Disposition, string ProcessId, string LogId, string UserName, string CampaignId, string Contact_No, string Agent_Desc, string Emp_Code)
    {
        string AuthKey = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM PROCESS WHERE PID=" + FunctionClassObj.StringToInt(ProcessId));
        if (AuthKey == "")
            return;
        // Table names are built from the process id, e.g. pid 7 joins PROCESS_7_Master with
        // PROCESS_7_Log. All later code reads only Rows[0]. If the log id matches no row, reads
        // inside the filter loop are swallowed by its catch, but the sending loop throws.
        DataTable dtProcessData = FunctionClassObj.GetData("SELECT * FROM PROCESS_" + FunctionClassObj.StringToInt(ProcessId) + "_Master PM JOIN PROCESS_" + FunctionClassObj.StringToInt(ProcessId) + "_Log PL ON PM.master_Id=PL.Master_Id WHERE LOG_ID=" + FunctionClassObj.StringToInt(LogId));
        DataTable dt = FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + (Disposition ?? "").Replace("'", "''") + "' AND Pid = " + FunctionClassObj.StringToInt(ProcessId));
        // Clone copies only the schema, so dtfiltered starts empty and gains rows only through the
        // Merge calls below.
        DataTable dtfiltered = dt.Clone();
        // A template row is kept when its Other_Field names a column of the lead record whose
        // value equals Other_Field_Value, ignoring case, outer spaces and quotes. Unconditional
        // rows are added on the last pass. Example: rows A (City = Pune) and B (no condition),
        // record City "pune " gives A at i=0 and B at i=1.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            try
            {
                string OtherField = dt.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(OtherField))
                {
                    string Value = dt.Rows[i]["Other_Field_Value"].ToString();
                    if (dtProcessData.Columns.Contains(OtherField))
                    {
                        string value = dtProcessData.Rows[0][OtherField].ToString();
                        if (Value.ToLower().Trim().Replace("'", "") == value.ToLower().Trim().Replace("'", ""))
                        {
                            // FilterRecords selects every row with this Other_Field_Value, not
                            // just row i, so the same rows can be merged more than once.
                            dtfiltered.Merge(FunctionClassObj.FilterRecords(dt, "Other_Field_Value='" + Value + "'"));
                        }
                    }
                }
                // Unconditional templates are always added, even when a conditional one matched.
                // An exception earlier in the last pass skips this step.
                if (dt.Rows.Count == (i + 1))
                    dtfiltered.Merge(FunctionClassObj.FilterRecords(dt, "Other_Field_Value='' OR Other_Field_Value IS NULL"));
            }
            catch { }
        }
        // ToTable(true) keeps distinct rows only, removing duplicates left by repeated merges.
        dtfiltered = dtfiltered.DefaultView.ToTable(true);
        if (dtfiltered.Rows.Count > 0)
        {
            if (dtfiltered.Columns.Contains("Template_Text"))
            {
                for (int i = 0; dtfiltered.Rows.Count > i; i++)
                {
                    // Template fields are filled from the lead record first; the three
                    // call-specific placeholders are replaced afterwards.
                    string message = FillSMSTemplateWithData(dtProcessData, dtfiltered.Rows[i]["Template_Text"].ToString());
                    message = message.Replace("<<Contact_No>>", Contact_No);
                    message = message.Replace("<<Agent_Desc>>", Agent_Desc);
                    message = message.Replace("<<Emp_Code>>", Emp_Code);
                    // A Max_Length of 0 means no limit; otherwise the text is cut, e.g. 200
                    // characters with Max_Length 160 keeps the first 160.
                    if (message.Length > Convert.ToInt32(dtfiltered.Rows[i]["Max_Length"]) && Convert.ToInt32(dtfiltered.Rows[i]["Max_Length"]) != 0)
                    {
                        message = message.Substring(0, Convert.ToInt32(dtfiltered.Rows[i]["Max_Length"]));
                    }
                    string No = "";
                    // The client's Phone_No is used only when the template allows it and
                    // IsMobileNo accepts the number.
                    if (Convert.ToBoolean(dtfiltered.Rows[i]["Send_To_Client"]) && FunctionClassObj.IsMobileNo(dtProcessData.Rows[0]["Phone_No"].ToString()))
                    {
                        No = dtProcessData.Rows[0]["Phone_No"].ToString();
                    }
                    // Other_No is appended as stored, with no IsMobileNo check.
                    if (dtfiltered.Rows[i]["Other_No"].ToString() != "" && dtfiltered.Rows[i]["Other_No"] != DBNull.Value)
                    {
                        if (No != "")
                            No = No + ",";
                        No = No + dtfiltered.Rows[i]["Other_No"].ToString();
                    }
                    // Default_No_Field names a column of the lead record; an empty value or the
                    // "--Select--" entry means none is set.
                    if (dtfiltered.Rows[i]["Default_No_Field"].ToString() != "" && dtfiltered.Rows[i]["Default_No_Field"].ToString() != "--Select--")
                    {
                        string value = dtProcessData.Rows[0][dtfiltered.Rows[i]["Default_No_Field"].ToString()].ToString();
                        if (value != null && FunctionClassObj.IsMobileNo(value.Trim()))
                        {
                            if (No != "")
                                No = No + ",";
                            No = No + value.Trim();

                        }
                    }
                    // The branch number is looked up only when the record has a positive
                    // Branch_id.
                    if (FunctionClassObj.StringToInt(dtProcessData.Rows[0]["Branch_id"].ToString()) > 0)
                    {
                        if (Convert.ToBoolean(dtfiltered.Rows[i]["Send_To_Branch"]))
                        {
                            // Despite its name, Email receives the branch's phone number here.
                            string Email = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(dtProcessData.Rows[0]["Branch_id"].ToString()) + "'");
                            if (Email != "")
                            {
                                if (No != "")
                                    No = No + ",";
                                No = No + Email;
                            }
                        }
                    }
                    // Numbers are joined with commas in the order client, other, default field,
                    // branch, e.g. "A,B,C"; nothing is sent when the list is empty.
                    if (No != "")
                    {
                        string response = FunctionClassObj.SendSMS(AuthKey, No, message);
                        // Quotes are doubled in the message, response and user name before
                        // logging, while ProcessId is passed unchanged.
                        FunctionClassObj.generateSMSLog(No, message.Replace("'", "''"), response.Replace("'", "''"), UserName.Replace("'", "''"), ProcessId, FunctionClassObj.StringToInt(CampaignId));
                    }
                }
            }
        }
        // Email follows the SMS step and reuses dtProcessData, so the lead record is not queried
        // again.
        SendEmail(Disposition, ProcessId, LogId, UserName, CampaignId, Contact_No, Agent_Desc, Emp_Code, dtProcessData);
    }

    /// <summary>
    /// Uses the same matching rule as SendSMS, but unconditional templates serve only as a
    /// fallback, chosen when no conditional template matched.
    /// </summary>
    public void SendEmail(string Disposition, string ProcessId, string LogId, string UserName, string CampaignId, string Contact_No, string Agent_Desc, string Emp_Code, DataTable dtData)
    {
        DataTable dt = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value,Email_Template.Email_Template_Id FROM Email_Template JOIN Email_Disposition ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID WHERE Call_Status = '" + (Disposition ?? "").Replace("'", "''") + "' AND Pid = " + FunctionClassObj.StringToInt(ProcessId));
        // Set once any conditional template matches; it decides below between the matched set and
        // the unconditional fallback.
        bool istrue = false;
        DataTable dtfiltered = dt.Clone();
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            try
            {
                string OtherField = dt.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(OtherField))
                {
                    string Value = dt.Rows[i]["Other_Field_Value"].ToString();
                    if (dtData.Columns.Contains(OtherField))
                    {
                        string value = dtData.Rows[0][OtherField].ToString();
                        if (value != null && Value.ToLower().Trim().Replace("'", "") == value.ToLower().Trim().Replace("'", ""))
                        {
                            dtfiltered.Merge(FunctionClassObj.FilterRecords(dt, "Other_Field_Value='" + Value + "'"));
                            istrue = true;
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        // Example: rows A (City = Pune) and B (no condition). City "Pune" sends only A, while City
        // "Delhi" sends only B.
        if (!istrue)
        {
            dt = FunctionClassObj.FilterRecords(dt, "Other_Field_Value='' OR Other_Field_Value IS NULL");
        }
        else
        {
            dt = dtfiltered.DefaultView.ToTable(true);
        }
        for (int i = 0; dt.Rows.Count > i; i++)
        {
            string message = FillEmailTemplateWithData(dtData, dt.Rows[i]["Email_Content"].ToString());
            string toEmail = "";
            // The client address is read from the record column named by Default_Email_Field, with
            // no format check.
            if (Convert.ToBoolean(dt.Rows[i]["Send_To_Client"]) && dt.Rows[i]["Default_Email_Field"].ToString() != "")
            {
                string value = dtData.Rows[0][dt.Rows[i]["Default_Email_Field"].ToString()].ToString();
                if (value != null)
                    toEmail = value.Trim();
            }
            if (dt.Rows[i]["Other_Email"].ToString() != "" && dt.Rows[i]["Other_Email"] != DBNull.Value)
            {
                if (toEmail != "")
                    toEmail = toEmail + ",";
                toEmail = toEmail + dt.Rows[i]["Other_Email"].ToString();
            }
            // Unlike the SMS step there is no Branch_id > 0 check, so the lookup runs for every
            // template with Send_To_Branch set.
            if (Convert.ToBoolean(dt.Rows[i]["Send_To_Branch"]))
            {
                string Email = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(dtData.Rows[0]["Branch_id"].ToString()) + "'");
                if (Email != "")
                {
                    if (toEmail != "")
                        toEmail = toEmail + ",";
                    toEmail = toEmail + Email;
                }
            }
            if (toEmail != "")
            {
                // The subject is also filled from the record. Only the body is HTML-decoded before
                // sending.
                SendEmail(dt.Rows[i]["Account_Id"].ToString(), toEmail, FillEmailTemplateWithData(dtData, dt.Rows[i]["Email_Subject"].ToString()), Server.HtmlDecode(message), dt.Rows[i]["Email_Template_Id"].ToString(), UserName);
            }
        }
    }
    /// <summary>
    /// Sends through the account in Email_Accounts and logs every outcome. When no account row
    /// exists, a fixed error text is logged instead of sending.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate, string TemplateId, string AgentName)
    {
        DataTable dacc = FunctionClassObj.GetData(@"SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dacc.Rows.Count > 0)
        {
            string response = "";
            // A positive template id uses the attachment-capable SendMail with Email_Id as the
            // login name. Otherwise the other overload logs in with User_Name.
            if (FunctionClassObj.StringToInt(TemplateId) > 0)
            {
                string[] ArrayAttachment = null;
                DataTable dtAttach = FunctionClassObj.GetData("select Attachement_Path from EmailTemplate_Attachement where Email_Template_ID =" + FunctionClassObj.StringToInt(TemplateId));
                // The array is sized to the attachment rows, so a template without attachments
                // passes an empty array.
                ArrayAttachment = new string[dtAttach.Rows.Count];
                for (int i = 0; i < dtAttach.Rows.Count; i++)
                {
                    // Stored attachment paths are mapped to physical server paths before being
                    // passed to SendMail.
                    ArrayAttachment[i] = Server.MapPath(dtAttach.Rows[i]["Attachement_Path"].ToString());

                }
                response = FunctionClassObj.SendMail(emailID, "", (""), dacc.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, ArrayAttachment, dacc.Rows[0]["SMTP_Server"].ToString(), dacc.Rows[0]["Email_Id"].ToString(), dacc.Rows[0]["Password"].ToString(), dacc.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dacc.Rows[0]["SMTP_isSSL"].ToString()));
            }
            else
            {
                response = FunctionClassObj.SendMail(emailID, dacc.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dacc.Rows[0]["SMTP_Server"].ToString(), true, dacc.Rows[0]["User_Name"].ToString(), dacc.Rows[0]["Password"].ToString(), dacc.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dacc.Rows[0]["SMTP_isSSL"].ToString()));
            }
            FunctionClassObj.generateEMailLog(dacc.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, response, AgentName, account_Id);
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", AgentName, account_Id);
        }
    }

    /// <summary>
    /// Builds an HTTP Basic authorization value: for "a" and "b" it encodes "a:b" as "YTpi" and
    /// returns "Basic YTpi".
    /// </summary>
    private string CreateBasicToken(string ConsumerKey, string ConsumerKeySecret)
    {
        return "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(ConsumerKey + ":" + ConsumerKeySecret));
    }

    /// <summary>
    /// Encodes the text as UTF-8, encrypts it with the key from GetRijndaelManaged and returns
    /// Base64. Decrypt reverses these steps, so both sides need the same key string.
    /// </summary>
    public string Encrypt(string plainText, string key)
    {
        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
        return Convert.ToBase64String(Encrypt(plainBytes, GetRijndaelManaged(key)));
    }

    public string Decrypt(string encryptedText, string key)
    {

        byte[] encryptedBytes = Convert.FromBase64String(encryptedText);
        return Encoding.UTF8.GetString(Decrypt(encryptedBytes, GetRijndaelManaged(key)));
    }

    /// <summary>
    /// A new encryptor is created for each call and the whole input is processed at once. With
    /// PKCS7 padding the output is rounded up to the next 16-byte multiple, e.g. 5 bytes become 16
    /// and 16 become 32.
    /// </summary>
    public byte[] Encrypt(byte[] plainBytes, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
    }

    public byte[] Decrypt(byte[] encryptedData, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
    }

    /// <summary>
    /// The UTF-8 secret is fitted to 16 bytes: a 10-byte secret is padded with 6 zero bytes, and a
    /// 20-byte secret keeps its first 16. The IV is the same 16 bytes, so equal key strings always
    /// give equal ciphertext for equal input.
    /// </summary>
    public RijndaelManaged GetRijndaelManaged(String secretKey)
    {
        var keyBytes = new byte[16];
        var secretKeyBytes = Encoding.UTF8.GetBytes(secretKey);
        Array.Copy(secretKeyBytes, keyBytes, Math.Min(keyBytes.Length, secretKeyBytes.Length));
        return new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize = 128,
            BlockSize = 128,
            Key = keyBytes,
            IV = keyBytes
        };
    }

    /// <summary>
    /// Returns the agent name followed by "@", the two-digit day, "@$", the two-digit month, "@",
    /// the two-digit year and a constant ending, so the result changes every day. DateTime.Now is
    /// read three times, so a call at midnight can mix parts of two days.
    /// </summary>
    public string MasterPwd(string AgentName)
    {
        return AgentName + "@" + DateTime.Now.ToString("dd") + "@$" + DateTime.Now.ToString("MM") + "@" + DateTime.Now.ToString("yy") + "<MASTER_PASSWORD_SUFFIX>";
    }
    #region API Response

    /// <summary>
    /// Holds a result text and a list of matching strings for a search reply.
    /// </summary>
    public class SearchList
    {
        public string result { get; set; }
        public List<string> SearchResult { get; set; }
    }


    /// <summary>
    /// Single response shape shared by the API replies. Flags and numbers are carried as strings,
    /// and each reply fills only the members it needs.
    /// </summary>
    public class clsResponse
    {
        public string result { get; set; }
        public string ErrorCode { get; set; }
        public string RequestFor { get; set; }
        public string BreakTime { get; set; }
        public string Enable_Attachment { get; set; }
        public string Attachment_Mandtory { get; set; }
        public string App_Agent { get; set; }
        public string Enable_Recording { get; set; }
        public string DialMode { get; set; }
        public string LogId { get; set; }
        public string MasterId { get; set; }
        public string PhoneNo { get; set; }
        public string RecordingAPI { get; set; }
        /// <summary>
        /// Form field definitions, one DynamicControls entry per field.
        /// </summary>
        public List<DynamicControls> Data { get; set; }
        public List<string> Breaks { get; set; }
        public List<string> Branch { get; set; }

        public List<DynamicCallstatus> Callstatus { get; set; }
        public Dictionary<string, string> LeadData { get; set; }
        public DataTable CallLog { get; set; }
        public List<String> DashboardNames { get; set; }
        public DataTable AgentDashboard { get; set; }
        public string DropDownKey { get; set; }
        public string PrimaryKeyControl { get; set; }

        public List<string> DropDownValues { get; set; }
        public List<AppReports> Reports { get; set; }
        /// <summary>
        /// Report rows, each a list of name/value pairs.
        /// </summary>
        public List<List<NameVal>> AgentReport { get; set; }
        public string Hide_Phone_No { get; set; }
        public string View_Report { get; set; }
        public string SessionId { get; set; }
        public string Disclaimer { get; set; }
        public string EnableOTP { get; set; }
        public string PaymentLink { get; set; }

        public string CallingType { get; set; }
        public string DialerApp { get; set; }
        public string Allow_Call_Transfer { get; set; }
        public string Allow_Call_Conference { get; set; }
        public string CRMVersion { get; set; }
        public string Auto_Save { get; set; }

        public string Auto_Save_Time_Interval { get; set; }

        public string Call_Limit { get; set; }

        public string Call_Again_Type { get; set; }

        public string EnableScreenRecordingOnApp { get; set; }

        public string PackageNames { get; set; }
        public string isBuiltInRecorder { get; set; }
        public string recordingPath { get; set; }
        public string Campaign_Name { get; set; }
        public string CRMUniqueId { get; set; }
        public string RecordOutgoingOnly { get; set; }
    }

    /// <summary>
    /// One form field: its name, type, label, control kind, edit and null rules, and its option
    /// list in Combo_Value.
    /// </summary>
    public class DynamicControls
    {
        public string Field_Name { get; set; }
        public string Field_Type { get; set; }
        public string Display_Text { get; set; }
        public string Control_Type { get; set; }
        public string Agent_Editable { get; set; }
        public List<string> Combo_Value { get; set; }
        public string Allow_Null { get; set; }
        public string TableType { get; set; }
        public string ChildControl { get; set; }

        public string Allow_Filter { get; set; }
        public string Field_Length { get; set; }
    }

    /// <summary>
    /// A call status with its sub-dispositions and text flags for callback and required
    /// sub-disposition.
    /// </summary>
    public class DynamicCallstatus
    {
        public string Call_Status { get; set; }
        public List<string> Sub_Dispositions { get; set; }
        public string IsSetCallBack { get; set; }
        public string Sub_Disposition_Required { get; set; }
    }

    /// <summary>
    /// One input of a report form; Combo_Value lists its choices and isRequired is the only boolean
    /// member.
    /// </summary>
    public class ReportFields
    {
        public string Display_Field { get; set; }
        public string Control_Type { get; set; }
        public bool isRequired { get; set; }
        public List<string> Combo_Value { get; set; }
    }

    /// <summary>
    /// A report name paired with the input fields it asks for.
    /// </summary>
    public class AppReports
    {
        public string Report_Name { get; set; }
        public List<ReportFields> ReportData { get; set; }
    }

    /// <summary>
    /// A name/value pair used for report rows.
    /// </summary>
    public class NameVal
    {
        public string name { get; set; }
        public string value { get; set; }
    }
    #endregion

    /// <summary>
    /// Holds a phone number, master id and CRM unique id together as strings.
    /// </summary>
    public class Jdata
    {
        public string PhoneNo { get; set; }
        public string masterId { get; set; }
        public string Crm_Unique_id { get; set; }
    }
}
