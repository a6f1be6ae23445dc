/*
 * Sends an email to the dealer linked to a process record when that record has a log entry and its
 * overall_experience score is 6 or below. Page_Load reads Pid and Master_Id from the query string,
 * then loads the master row, the newest log row and the dealer row. It fills ##Column##
 * placeholders in a stored template from the master and log rows, picks a CC address by
 * Machine_Category, and passes the result to SendEmail. The SendEmail overloads look up the
 * process's default email account, send through it and record the outcome in Email_Log, writing
 * the status text to the page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.Configuration;
using System.Net;
using System.Net.Mail;

public partial class AfterSaveMELVALINSendEmail : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance behind every database read and write, integer parsing, and the six-argument
    /// overload's send and log calls.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Dealer Search Process ID
    /// </summary>
    public string DealerSearchProcessId = "4";
    public string AgentName = "";
    public string CampaignId = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        string sProcessId = "2";
        // The page does nothing unless Pid is present and parses to a positive integer; Pid=3
        // proceeds, Pid=0 writes nothing.
        if ((Request.QueryString["Pid"] != null) && Convert.ToInt32(FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString())) > 0)
        {
            if (Request.QueryString["Pid"] != null)
                sProcessId = Request.QueryString["Pid"].ToString();
            else
            {
                Response.Write("Error : Pid Required");
                sProcessId = "0";
            }

            string sMasterId = string.Empty;
            // A missing Master_Id writes an error but continues with id 0, so the master query
            // decides whether the page stops.
            if (Request.QueryString["Master_Id"] != null)
                sMasterId = Request.QueryString["Master_Id"].ToString();
            else
            {
                Response.Write("Error : MasterId Required");
                sMasterId = "0";
            }

            // Table names are built from the process id, so Pid=3 reads Process_3_Master; both ids
            // pass through StringToInt before being concatenated.
            DataTable dt_ProcessData_Master = FunciotnClassObj.GetData(@"SELECT * FROM Process_" + FunciotnClassObj.StringToInt(sProcessId) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId));
            // Only the newest log entry (highest Log_Id) is kept; an empty result sends control to
            // the 'No Record found!!' branch below.
            DataTable dt_ProcessData_Log = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(sProcessId) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId) + " ORDER BY Log_Id DESC");

            if (dt_ProcessData_Master.Rows.Count <= 0)
            {
                Response.Write("No Record found!!");
                return;
            }

            // Matches the master row's Dealer_Code; single quotes are doubled so a code such as
            // O'Neil stays one SQL literal.
            DataTable dtDealer = FunciotnClassObj.GetData("SELECT * FROM Process_" + DealerSearchProcessId + "_Master Where Dealer_Code='" + dt_ProcessData_Master.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");

            // A missing dealer or a blank dealer Email_id stops the page before any template work.
            if (dtDealer.Rows.Count <=0)
            {
                Response.Write("No dealer mapped against this record!!");
                return;
            }
            else if (dtDealer.Rows[0]["Email_id"].ToString() == "")
            {
                Response.Write("dealer Email_id is empty!");
                return;
            }

            // A score of 5 passes and 7 falls to the else branch; a master record without any log
            // row also goes there.
            if (dt_ProcessData_Log.Rows.Count > 0 && FunciotnClassObj.StringToInt(dt_ProcessData_Master.Rows[0]["overall_experience"].ToString().ToLower()) <= 6)
            {
                DataTable dtEmailTemplate = new DataTable();
                string emailtemplate = string.Empty;
                string Email_Sub = string.Empty;
                // Only the first matching template row is used; if none matches, the page ends
                // without sending or writing anything.
                dtEmailTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                if (dtEmailTemplate.Rows.Count > 0)
                {
                    // Stored content is HTML-decoded because it is sent as an HTML body.
                    emailtemplate = Server.HtmlDecode(dtEmailTemplate.Rows[0]["Email_Content"].ToString());
                    Email_Sub = dtEmailTemplate.Rows[0]["Email_Subject"].ToString();



                    // Master columns are substituted before log columns, so a name present in both
                    // tables takes the master value. The subject gets raw values and the body
                    // HTML-encoded ones: A&B stays A&B in the subject but becomes A&amp;B in the
                    // body.
                    foreach (DataColumn col in dt_ProcessData_Master.Columns)
                    {
                        Email_Sub = Email_Sub.Replace("##" + col.ColumnName + "##", dt_ProcessData_Master.Rows[0][col.ColumnName].ToString());
                        emailtemplate = emailtemplate.Replace("##" + col.ColumnName + "##", Server.HtmlEncode(dt_ProcessData_Master.Rows[0][col.ColumnName].ToString()));
                    }
                    
                    // Log columns fill only the placeholders that the master row left unreplaced.
                    foreach (DataColumn col in dt_ProcessData_Log.Columns)
                    {
                        Email_Sub = Email_Sub.Replace("##" + col.ColumnName + "##", dt_ProcessData_Log.Rows[0][col.ColumnName].ToString());
                        emailtemplate = emailtemplate.Replace("##" + col.ColumnName + "##", Server.HtmlEncode(dt_ProcessData_Log.Rows[0][col.ColumnName].ToString()));
                    }

                    // Only the BHL, HLN and MH categories add a CC from their matching dealer
                    // column; any other category, or a blank column, leaves emailcc empty.
                    string emailcc= "";
                    if (dt_ProcessData_Master.Rows[0]["Machine_Category"].ToString() == "BHL")
                    {
                        emailcc = emailcc + (dtDealer.Rows[0]["Email_ID_BHL"].ToString() == "" ? dtDealer.Rows[0]["Email_ID_BHL"].ToString() : ("," + dtDealer.Rows[0]["Email_ID_BHL"].ToString()));
                    }
                    else if (dt_ProcessData_Master.Rows[0]["Machine_Category"].ToString() == "HLN")
                    {
                        emailcc = emailcc + (dtDealer.Rows[0]["Email_ID_HL"].ToString() == "" ? dtDealer.Rows[0]["Email_ID_HL"].ToString() : ("," + dtDealer.Rows[0]["Email_ID_HL"].ToString()));
                    }
                    else if (dt_ProcessData_Master.Rows[0]["Machine_Category"].ToString() == "MH")
                    {
                        emailcc = emailcc + (dtDealer.Rows[0]["Email_Id_MA"].ToString() == "" ? dtDealer.Rows[0]["Email_Id_MA"].ToString() : ("," + dtDealer.Rows[0]["Email_Id_MA"].ToString()));
                    }

                    // Six arguments select the first SendEmail overload; Convert.ToString turns a
                    // missing session value into an empty agent name.
                    SendEmail(sProcessId, dtDealer.Rows[0]["Email_id"].ToString(), emailcc, Email_Sub, emailtemplate, Convert.ToString(Session["Agent_Name"]));
                }

            }
            else
            {
                // Reached when no log row exists or the score is above 6.
                Response.Write("No Record found!!");
            }
        }
    }

    /// <summary>
    /// Sends through FunciotnClassObj.SendMail with an empty BCC, then logs one entry whose
    /// recipient field joins To and CC with a comma.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        // The first default account (isDefault = 1) supplies sender, credentials, host, port and
        // SSL flag; the SSL text must parse as a boolean, such as 'True'.
        DataTable dtEmailAccount = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '" + FunciotnClassObj.StringToInt(Pid) + "') AND isDefault = 1");
        if (dtEmailAccount.Rows.Count > 0)
        {
            string sEmailStatus = FunciotnClassObj.SendMail(emailID, emailCc, "", dtEmailAccount.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtEmailAccount.Rows[0]["SMTP_Server"].ToString(), dtEmailAccount.Rows[0]["User_Name"].ToString(), dtEmailAccount.Rows[0]["Password"].ToString(), dtEmailAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtEmailAccount.Rows[0]["SMTP_isSSL"].ToString()));

            FunciotnClassObj.generateEMailLog(dtEmailAccount.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, sEmailStatus, sAgentName, dtEmailAccount.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + sEmailStatus);
        }
        else
        {
            // Without an account nothing is sent, but the attempt is still logged with account id
            // 0 and the error text as its status.
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }
    }
    /// <summary>
    /// Variant with a BCC: sends through SendMaillive and logs through generateEMailLog1, which
    /// stores one row per recipient.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string emailBcc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        DataTable dtEmailAccount = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '" + FunciotnClassObj.StringToInt(Pid) + "') AND isDefault = 1");
        if (dtEmailAccount.Rows.Count > 0)
        {
            // The returned text is either the success message or the exception message, and it
            // becomes the logged status.
            string sEmailStatus = SendMaillive(emailID, emailCc, emailBcc, dtEmailAccount.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtEmailAccount.Rows[0]["SMTP_Server"].ToString(), dtEmailAccount.Rows[0]["User_Name"].ToString(), dtEmailAccount.Rows[0]["Password"].ToString(), dtEmailAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtEmailAccount.Rows[0]["SMTP_isSSL"].ToString()));

            string fromEMail = dtEmailAccount.Rows[0]["EMail_Id"].ToString();
            // Empty parts, such as the trailing one left by an empty BCC in 'a@x,b@y,', are
            // dropped by generateEMailLog1.
            string toEMail = emailID+","+emailCc+","+emailBcc;
            string emailSubject = Email_Subject;
            string emailMessage = emailTemplate;
            string Status = sEmailStatus;
            string userName = sAgentName;
            string accountId = dtEmailAccount.Rows[0]["Account_Id"].ToString();
            generateEMailLog1(fromEMail, toEMail, Email_Subject, emailTemplate, Status, userName, accountId);
            Response.Write("<br>EMail Send Status : " + sEmailStatus);
        }
        else
        {
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }
    }

    /// <summary>
    /// Builds and sends an HTML mail over SMTP and reports the result as text rather than throwing;
    /// an exception raised while adding addresses or sending returns its message instead.
    /// </summary>
    public string SendMaillive(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        // The |= adds TLS 1.2 to the process-wide protocol set while keeping any protocols already
        // enabled.
        ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
        MailMessage email = new MailMessage();
        try
        {
            if (!string.IsNullOrEmpty(emailServer))
            {
                // Email configuration
                email.To.Add(emailTo);
                if (!string.IsNullOrEmpty(emailCc))
                {
                    // MailAddressCollection.Add parses a comma-separated list, so several CC
                    // addresses can share one string.
                    email.CC.Add(emailCc);
                }
                if (!string.IsNullOrEmpty(emailBcc))
                {
                    email.Bcc.Add(emailBcc);
                }
                email.From = new MailAddress(emailFrom);
                email.Subject = subject;
                email.Body = content;
                Guid id = Guid.NewGuid();
                // Pairs a fresh GUID with the SMTP host, so each send gets a distinct Message-Id.
                email.Headers.Add("Message-Id", string.Format("<{0}@{1}>", id.ToString(), emailServer));
                email.IsBodyHtml = true;

                // SMTP configuration
                SmtpClient sc = new SmtpClient();
                sc.Host = emailServer;
                sc.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                {
                    sc.EnableSsl = enableSsl;
                }
                // A blank or whitespace port falls back to 587; otherwise the trimmed text is
                // parsed, so ' 465 ' becomes 465.
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                {
                    sc.Port = 587;
                }
                else
                {
                    sc.Port = FunciotnClassObj.StringToInt(smtpPort.Trim());
                }

                sc.Send(email);
                // The mail is disposed here after a successful send and in the catch block on
                // failure, so both paths release it before returning.
                email.Attachments.Dispose();
                email.Dispose();
            }
        }
        catch (Exception ex)
        {
            email.Attachments.Dispose();
            email.Dispose();
            return ex.Message;
        }
        return "E-Mail has been sent successfully.";
    }

    /// <summary>
    /// Writes one Email_Log row per non-empty address in toEmail, all in a single batched command;
    /// 'a@x,,b@y' yields two INSERT statements.
    /// </summary>
    public void generateEMailLog1(string fromEMail, string toEmail, string emailSubject, string emailMessage, string Status, string userName, string accountId)
    {
        // Every row gets SAN_Email_STATUS 1, whatever the status text says.
        int sendstatus = 1;
        string[] ToEmails = toEmail.Split(',');
        string bulkStr = string.Empty;
        for (int i = 0; i < ToEmails.Length; i++)
        {
            // Single quotes are doubled in each value, subject and message use N'' literals for
            // Unicode, and a null user name or account id becomes an empty string.
            if (!string.IsNullOrEmpty(ToEmails[i]))
                bulkStr += "INSERT INTO Email_Log(Log_Date,From_Email,To_EMail,Subject,EMail_Message,Status,User_Name,Account_Id,SAN_Email_STATUS)" +
                    "Values(GetDate(),'" + fromEMail.Replace("'", "''") + "','" + ToEmails[i].Replace("'", "''") + "',N'" + emailSubject.Replace("'", "''") + "',N'"
                    + emailMessage.Replace("'", "''") + "','"+Status.Replace("'", "''") + "','" + (userName ?? "").Replace("'", "''") + "','" + (accountId ?? "").Replace("'", "''") + "'," + sendstatus + ");";

        }
        // If no address survives the split, no command is run.
        if (bulkStr != string.Empty)
            FunciotnClassObj.ExecuteCommand(bulkStr);
    }
}
