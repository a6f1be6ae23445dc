/*
 * Sends a follow-up email and SMS about one record of a numbered process when this page is opened
 * with Pid and Master_Id in the query string. Page_Load loads the record's master row and its
 * newest call-log row, then picks a branch from the Pid and the latest CallStatus. Each branch
 * looks up dealer contact details, fills placeholders in stored templates, and hands the texts to
 * SendEmail and SendSMS. SendEmail loads SMTP settings and calls SendMail, which does the
 * delivery. Every step writes its status to the response, and the page always ends by asking the
 * browser window to close itself.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public class AfterSaveURlDrabetixSendEmail : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for all database access, SMS delivery and log writing on this page; one
    /// instance serves the whole request.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Process number of the dealer directory table; branch 210 builds the table name from it as
    /// Process_164_Master.
    /// </summary>
    public string DealerSearchProcessId = "164";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
           // Only branches for "210" and "255" send anything; the compare is on the raw
           // query-string text, so a value such as "0210" passes the numeric check above but
           // matches neither branch.
           string Pid = "210";
            if (Request.QueryString["Pid"] != null && FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) > 0)
            {
                if (Request.QueryString["Pid"] != null)
                {
                    Pid = Request.QueryString["Pid"].ToString();
                }
                else
                {
                    Response.Write("Error : Pid Required");
                    Pid = "0";
                }

                string Master_Id;
                if (Request.QueryString["Master_Id"] != null)
                {
                    // A missing Master_Id becomes "0", and the queries below then look for
                    // Master_Id = 0.
                    Master_Id = Request.QueryString["Master_Id"].ToString();
                }
                else
                {
                    Response.Write("Error : MasterId Required");
                    Master_Id = "0";
                }

                DataTable dsMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id));

                // TOP 1 with ORDER BY Log_Id DESC keeps only the newest log row for the record, so
                // its CallStatus decides the branch.
                DataTable dsCallLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id) + " ORDER BY Log_Id DESC");

                string sCallStatus = "";
                if (dsCallLog.Rows.Count > 0)
                {
                    // With no log rows the status stays empty; branch 255 depends on that empty
                    // value.
                    sCallStatus = dsCallLog.Rows[0]["CallStatus"].ToString();
                }

                DataTable dsEmailTemplate = new DataTable();

                // The call status can only equal "Complete Dissatisfied" if a log row exists, so
                // dsCallLog.Rows[0] can be read below without a row check.
                if ((Pid == "210") && sCallStatus == "Complete Dissatisfied" && dsMaster.Rows.Count > 0)
                {
                    // Single quotes are doubled because the dealer code is placed inside a quoted
                    // SQL literal in the four lookups below.
                    string DealerCode = dsMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''");

                    // Each lookup selects one column from the service-department row of the dealer
                    // directory for this dealer code; the word after each column name is only an
                    // alias.
                    string DealerMail = FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE  dept='service' AND Dealer_Code = '" + DealerCode + "'");

                    string Phone_No = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + DealerCode + "'");

                    string FSEMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_of_DALRETIX_Sales_Service_ASM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + DealerCode + "'");

                    string Name_Of_Dealer_CRM = FunciotnClassObj.ExecuteScalarString("SELECT Name_Of_Dealer_CRM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + DealerCode + "'");

                    dsEmailTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=16");
                    string Email_Template = string.Empty;
                    string Email_Subject = string.Empty;
                    if (dsEmailTemplate.Rows.Count > 0)
                    {
                        Email_Template = dsEmailTemplate.Rows[0]["Email_Content"].ToString();
                        Email_Subject = dsEmailTemplate.Rows[0]["Email_Subject"].ToString();
                    }

                    // The email is sent only when both a dealer address and a template subject
                    // were found; the SMS step further down runs either way.
                    if (!string.IsNullOrEmpty(DealerMail) && !string.IsNullOrEmpty(Email_Subject))
                    {
                        // Fixed placeholders are filled first. For a name that is also a column,
                        // the loops below then find nothing left to replace.
                        Email_Subject = Email_Subject.Replace("##Phone_No##", dsMaster.Rows[0]["Phone_No"].ToString());
                        Email_Subject = Email_Subject.Replace("##Master_Id##", dsMaster.Rows[0]["Master_Id"].ToString());
                        Email_Template = Email_Template.Replace("##Phone_No##", dsMaster.Rows[0]["Phone_No"].ToString());
                        Email_Template = Email_Template.Replace("##Master_Id##", dsMaster.Rows[0]["Master_Id"].ToString());
                        Email_Template = Email_Template.Replace("##Dealer_Contact_Number##", Phone_No);
                        Email_Template = Email_Template.Replace("##Name_Of_Dealer_CRM##", Name_Of_Dealer_CRM);

                        // Master columns are applied before log columns, so a name found in both
                        // tables takes the master value. For example, ##Master_Id## is already
                        // gone before the log loop runs.
                        foreach (DataColumn dc in dsMaster.Columns)
                        {
                            Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dsMaster.Rows[0][dc.ColumnName].ToString());
                            Email_Template = Email_Template.Replace("##" + dc.ColumnName + "##", dsMaster.Rows[0][dc.ColumnName].ToString());
                        }

                        foreach (DataColumn dc in dsCallLog.Columns)
                        {
                            Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dsCallLog.Rows[0][dc.ColumnName].ToString());
                            Email_Template = Email_Template.Replace("##" + dc.ColumnName + "##", dsCallLog.Rows[0][dc.ColumnName].ToString());

                        }

                        // The body is HTML-decoded before sending, so entity-encoded markup in the
                        // stored content becomes real markup in the HTML mail.
                        SendEmail(Pid, DealerMail, "", Email_Subject, Server.HtmlDecode(Email_Template), dsCallLog.Rows[0]["Agent_Name"].ToString());
                    }

                    // Email_Template is reused to hold the SMS text. SMS placeholders use <<Name>>
                    // instead of ##Name##, and their fill order is the same as for the email.
                    dsEmailTemplate = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id=15");
                    if (dsEmailTemplate.Rows.Count > 0)
                    {
                        Email_Template = dsEmailTemplate.Rows[0]["Template_Text"].ToString();

                        Email_Template = Email_Template.Replace("<<Phone_No>>", dsMaster.Rows[0]["Phone_No"].ToString());
                        Email_Template = Email_Template.Replace("<<Master_Id>>", dsMaster.Rows[0]["Master_Id"].ToString());
                        Email_Template = Email_Template.Replace("<<Dealer_Contact_Number>>", Phone_No);
                        Email_Template = Email_Template.Replace("<<Name_Of_Dealer_CRM>>", Name_Of_Dealer_CRM);

                        foreach (DataColumn dc in dsMaster.Columns)
                        {
                            Email_Template = Email_Template.Replace("<<" + dc.ColumnName + ">>", dsMaster.Rows[0][dc.ColumnName].ToString());
                        }

                        foreach (DataColumn dc in dsCallLog.Columns)
                        {
                            Email_Template = Email_Template.Replace("<<" + dc.ColumnName + ">>", dsCallLog.Rows[0][dc.ColumnName].ToString());
                        }

                        // The same SMS text goes to the dealer CRM's mobile and to the mobile from
                        // the third dealer lookup.
                        SendSMS(Pid, Phone_No, Email_Template);
                        SendSMS(Pid, FSEMobile, Email_Template);
                    }
                }


                else if ((Pid == "255") && sCallStatus == "")
                {
                    string sDLRMail = "";
                    string sDLRContactNo = "";
                    string sDLRContactname = "";

                    // Dealer details come from the Process_256_Master directory, matched on the
                    // master row's Allocated_Dlrcode.
                    DataTable dt = FunciotnClassObj.GetData("SELECT E_Mail_ID,Contact_Number,Dealer_Name FROM Process_256_Master WHERE  Dealer_Code= '" + dsMaster.Rows[0]["Allocated_Dlrcode"].ToString().Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        sDLRMail = dt.Rows[0]["E_Mail_ID"].ToString();
                        sDLRContactNo = dt.Rows[0]["Contact_Number"].ToString();
                        sDLRContactname = dt.Rows[0]["Dealer_Name"].ToString();
                    }


                    dsEmailTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=16");
                    string Email_Template = string.Empty;
                    string Email_Subject = string.Empty;
                    if (dsEmailTemplate.Rows.Count > 0)
                    {
                        Email_Template = dsEmailTemplate.Rows[0]["Email_Content"].ToString();
                        Email_Subject = dsEmailTemplate.Rows[0]["Email_Subject"].ToString();
                    }

                    if (!string.IsNullOrEmpty(sDLRMail) && !string.IsNullOrEmpty(Email_Subject))
                    {
                        Email_Subject = Email_Subject.Replace("##Phone_No##", dsMaster.Rows[0]["Phone_No"].ToString());
                        Email_Subject = Email_Subject.Replace("##Master_Id##", dsMaster.Rows[0]["Master_Id"].ToString());
                        Email_Template = Email_Template.Replace("##Phone_No##", dsMaster.Rows[0]["Phone_No"].ToString());
                        Email_Template = Email_Template.Replace("##Master_Id##", dsMaster.Rows[0]["Master_Id"].ToString());
                        Email_Template = Email_Template.Replace("##Dealer_Contact_Number##", sDLRContactNo);
                        Email_Template = Email_Template.Replace("##Name_Of_Dealer_CRM##", sDLRContactname);

                        foreach (DataColumn dc in dsMaster.Columns)
                        {
                            Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dsMaster.Rows[0][dc.ColumnName].ToString());
                            Email_Template = Email_Template.Replace("##" + dc.ColumnName + "##", dsMaster.Rows[0][dc.ColumnName].ToString());
                        }

                        if (dsCallLog.Rows.Count > 0) foreach (DataColumn dc in dsCallLog.Columns)
                        {
                            Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dsCallLog.Rows[0][dc.ColumnName].ToString());
                            Email_Template = Email_Template.Replace("##" + dc.ColumnName + "##", dsCallLog.Rows[0][dc.ColumnName].ToString());

                        }

                        // Without a log row the agent name passed for the email log is empty.
                        SendEmail(Pid, sDLRMail, "", Email_Subject, Server.HtmlDecode(Email_Template), dsCallLog.Rows.Count > 0 ? dsCallLog.Rows[0]["Agent_Name"].ToString() : "");
                    }

                    dsEmailTemplate = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id=15");
                    if (dsEmailTemplate.Rows.Count > 0)
                    {
                        Email_Template = dsEmailTemplate.Rows[0]["Template_Text"].ToString();

                        Email_Template = Email_Template.Replace("<<Phone_No>>", dsMaster.Rows[0]["Phone_No"].ToString());
                        Email_Template = Email_Template.Replace("<<Master_Id>>", dsMaster.Rows[0]["Master_Id"].ToString());
                        Email_Template = Email_Template.Replace("<<Updated_Contact_Name>>", sDLRContactNo);
                        Email_Template = Email_Template.Replace("<<Dealer_Name>>", sDLRContactname);

                        foreach (DataColumn dc in dsMaster.Columns)
                        {
                            Email_Template = Email_Template.Replace("<<" + dc.ColumnName + ">>", dsMaster.Rows[0][dc.ColumnName].ToString());
                        }

                        if (dsCallLog.Rows.Count > 0) foreach (DataColumn dc in dsCallLog.Columns)
                        {
                            Email_Template = Email_Template.Replace("<<" + dc.ColumnName + ">>", dsCallLog.Rows[0][dc.ColumnName].ToString());
                        }

                        // Only the dealer contact number gets the SMS in this branch.
                        SendSMS(Pid, sDLRContactNo, Email_Template);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the branches above, such as a bad SSL flag in SendEmail, ends
            // processing, and its message is written to the page.
            Response.Write("<Br>" + ex.Message);
        }

        // This is outside the try, so it runs after success and after an error; the browser
        // receives a script that closes the window.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }

    /// <summary>
    /// Sends one email with the default account of process 210 and records the outcome through
    /// generateEMailLog. The account query always uses 210 whatever Pid is passed. BCC is always
    /// empty here.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        string emailServer = "", userName = "", password = "", emailFrom = "",emailBcc=string.Empty;
        string serverPort = string.Empty;
        bool enableSsl = true;
        DataTable dtEmailConfiguration = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '210') AND isDefault = 1");
        if (dtEmailConfiguration.Rows.Count > 0)
        {
            emailServer = dtEmailConfiguration.Rows[0]["SMTP_Server"].ToString();
            userName = dtEmailConfiguration.Rows[0]["User_Name"].ToString();
            password = dtEmailConfiguration.Rows[0]["Password"].ToString();
            emailFrom = dtEmailConfiguration.Rows[0]["Email_Id"].ToString();
            serverPort = dtEmailConfiguration.Rows[0]["SMTP_Port"].ToString();
            // DataRow lookup by column name ignores case when there is no exact match, so
            // SMTP_isSSL finds the selected SMTP_IsSSl column. Convert.ToBoolean accepts only
            // "True"/"False" text and otherwise throws to the caller's catch.
            enableSsl = Convert.ToBoolean(dtEmailConfiguration.Rows[0]["SMTP_isSSL"].ToString());
            string sSendMail = SendMail(emailID, emailCc, emailBcc, emailFrom, Email_Subject, emailTemplate, emailServer, userName, password, serverPort, enableSsl);
            FunciotnClassObj.generateEMailLog(dtEmailConfiguration.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, sSendMail, sAgentName, dtEmailConfiguration.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + sSendMail);
        }
        else
        {
            // Without a default account, nothing is sent but an error entry is still logged, with
            // account id "0".
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }
    }

    /// <summary>
    /// Sends one SMS through the helper using the process's authentication string, and logs the
    /// result with the agent and campaign taken from Session.
    /// </summary>
    public void SendSMS(string Pid, string phoneNo, string sSMSMessage)
    {
        string sAuthenticationString = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Pid) + "'");
        if (!string.IsNullOrEmpty(sAuthenticationString))
        {
            // The phone number is converted by StringToDecimal and back to text, so the same form
            // is used for sending and for the log.
            string sResult = FunciotnClassObj.SendSMS(sAuthenticationString, FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage);
            // The logged text is trimmed and has its apostrophes removed; the text sent keeps
            // them.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), sResult.Trim(), Convert.ToString(Session["Agent_Name"]), Pid, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>SMS Send Status : " + sResult);
        }
        else
        {
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), "Error sending SMS : no account is configured to send SMS from this processs.", Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>Invalid Setting");
        }
    }

    /// <summary>
    /// Builds and sends one HTML mail over SMTP. It returns a status text: the success text, "EMail
    /// Queued", the exception message, or empty when no server is given.
    /// </summary>
    public string SendMail(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        string sSendMailErrors = "";

        // If Company_Setup has a row with Instant_Email 0 or NULL, the method returns "EMail
        // Queued" at once and opens no connection.
        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Instant_Email=0 OR Instant_Email IS NULL") == 1)
        {
            sSendMailErrors = "EMail Queued";
            return sSendMailErrors;
        }

        // ServicePointManager settings apply to the whole application domain, so this protocol
        // list also covers other outgoing connections after this call.
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
        System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
        try
        {
            // An empty server name skips sending altogether, and the empty status string is
            // returned.
            if (!string.IsNullOrEmpty(emailServer))
            {
                // MailAddressCollection.Add accepts a comma-separated list, so several recipients
                // can be passed in one string.
                message.To.Add(emailTo);

                if (!string.IsNullOrEmpty(emailCc))
                {
                    message.CC.Add(emailCc);
                }

                if (!string.IsNullOrEmpty(emailBcc))
                {
                    message.Bcc.Add(emailBcc);
                }

                message.From = new System.Net.Mail.MailAddress(emailFrom);
                message.Subject = subject;
                message.Body = content;

                System.Guid guid = System.Guid.NewGuid();
                message.Headers.Add("Message-Id", string.Format("<{0}@{1}>", guid.ToString(), emailServer));

                message.IsBodyHtml = true;

                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                // The explicit credentials set next replace the default credentials, so this order
                // means the configured user name and password are used.
                smtp.UseDefaultCredentials = true;
                smtp.Host = emailServer;
                smtp.Credentials = new System.Net.NetworkCredential(userName, password);
                if (enableSsl)
                {
                    smtp.EnableSsl = enableSsl;
                }

                // A blank or whitespace-only port falls back to 587; anything else is converted
                // with StringToInt.
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                {
                    smtp.Port = 587;
                }
                else
                {
                    smtp.Port = FunciotnClassObj.StringToInt(smtpPort.Trim());
                }

                smtp.Send(message);
                message.Attachments.Dispose();
                message.Dispose();
                sSendMailErrors = "E-Mail has been sent successfully.";
            }
        }
        catch (Exception ex)
        {
            // Failures are returned as text, not thrown, so SendEmail logs and prints the
            // exception message as the send status.
            sSendMailErrors = ex.Message;
        }
        return sSendMailErrors;
    }
}
