/*
 * Sends a notification email about one call record when the page is first requested with a numeric
 * LogId or MasterId query string value. Page_Load reads the default SMTP account for process PID
 * and picks an Email_Template row. It replaces each ##ColumnName## placeholder with the value from
 * the fetched record, then passes the result to SendMail and writes the outcome through
 * generateEMailLog. For a LogId record that is qualified and hot or warm, DownloadRec first copies
 * matching recording files into the site's WaveFiles folder, and their relative paths become
 * attachments that are deleted after sending. DownloadRec reads the first row of dt, so Page_Load
 * must fill dt before calling it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Net.Mail;

public partial class Drabetix_nissanverifiedandlostemail : System.Web.UI.Page
{

    /// <summary>
    /// All database reads, writes and string-to-value conversions on this page go through this one
    /// instance.
    /// </summary>
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// Spliced into table names and filters: with "1", queries target Process_1_Master,
    /// Process_1_Log and Process_1_SubLog, and Email_Accounts rows with Process_Id '1'.
    /// </summary>
    string PID = "1";
    /// <summary>
    /// DownloadRec stores the message of a failed recording lookup or copy here; each failure
    /// overwrites the previous one.
    /// </summary>
    string strErr = "";
    /// <summary>
    /// Holds the record whose first row fills the placeholders; DownloadRec also reads its
    /// wavefoldername and crm_unique_id columns.
    /// </summary>
    DataTable dt;
    /// <summary>
    /// Filled only by DownloadRec, one row per recording, with WaveFileAddress left empty unless a
    /// file was copied.
    /// </summary>
    DataTable dtRec;
    /// <summary>
    /// Template body and subject, rewritten in place as placeholders are replaced.
    /// </summary>
    String emailTemplate = String.Empty;
    String emailSubject = String.Empty;

    /// <summary>
    /// Both recipients are joined with a comma for the log, so generateEMailLog writes one row per
    /// address.
    /// </summary>
    string ToEmail = "notify@mailhost.example";
    string CcEmail = "notify@mailhost.example";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included; if no default account row exists, the later
        // Rows[0] reads throw.
        DataTable dtSmtp = functionClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '" + PID + "') AND isDefault = 1");

        if (!IsPostBack)
        {
            // When both parameters are present, LogId wins and MasterId is ignored.
            if (Request.QueryString["LogId"] != null || Request.QueryString["MasterId"] != null)
            {
                if (Request.QueryString["LogId"] != null)
                {
                    long logId;
                    // A value that is not a number ends the request without sending; only the
                    // parsed long, not the raw query text, is concatenated into the SQL below.
                    if (!long.TryParse(Request.QueryString["LogId"], out logId))
                    {
                        return;
                    }

                    // Style 112 turns Start_time into an eight-character yyyymmdd string, which
                    // DownloadRec uses as the recording folder name.
                    dt = functionClassObj.GetData("SELECT *,CONVERT(varchar(8),Start_time,112) wavefoldername FROM Process_" + PID + "_Master PM Join Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_Id WHERE LOG_ID=" + logId);

                    // The template is chosen by the record's CallStatus value, with quotes
                    // doubled; a status with no template row makes Rows[0] throw.
                    DataTable dtTemp = functionClassObj.GetData("SELECT Email_Subject,Email_Content from Email_Template WHERE Template_Name='" + dt.Rows[0]["CallStatus"].ToString().Replace("'", "''") + "'");
                    emailTemplate = dtTemp.Rows[0]["Email_Content"].ToString();
                    emailSubject = dtTemp.Rows[0]["Email_Subject"].ToString();
                    string[] attachement = null;

                    // Every column becomes a placeholder: a CallStatus column replaces
                    // ##CallStatus## with that row's value, in both subject and body.
                    foreach (DataColumn dc in dt.Columns)
                    {
                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                    }

                    // Attachments are gathered only when CallStatus is "qualified" and
                    // SAN_Sub_Disposition is "hot" or "warm", compared case-insensitively;
                    // otherwise attachement stays null.
                    if (dt.Rows[0]["CallStatus"].ToString().ToLower() == "qualified")
                    {
                        if (dt.Rows[0]["SAN_Sub_Disposition"].ToString().ToLower() == "hot" || dt.Rows[0]["SAN_Sub_Disposition"].ToString().ToLower() == "warm")
                        {
                            DownloadRec();
                            // Yields one entry per recording row, including empty strings where
                            // nothing was copied; SendMail and the cleanup loop both skip empty
                            // entries.
                            attachement = dtRec.AsEnumerable().Select(r => r.Field<string>("WaveFileAddress")).ToArray();
                        }
                    }

                    // Bcc is empty, and the sender address, server, credentials, port and SSL flag
                    // all come from the default account row.
                    string msg = SendMail(ToEmail, CcEmail, "", dtSmtp.Rows[0]["Email_Id"].ToString(), emailSubject, emailTemplate, attachement, dtSmtp.Rows[0]["SMTP_Server"].ToString(), dtSmtp.Rows[0]["User_Name"].ToString(), dtSmtp.Rows[0]["Password"].ToString(), dtSmtp.Rows[0]["SMTP_Port"].ToString(), functionClassObj.StringToBoolean(dtSmtp.Rows[0]["SMTP_IsSSl"].ToString()));
                    // The Status column gets SendMail's return text, either the success message or
                    // an exception message, and the user name is recorded as "AutoEmail".
                    generateEMailLog(dtSmtp.Rows[0]["Email_Id"].ToString(), (ToEmail + "," + CcEmail), emailSubject, emailTemplate, msg, "AutoEmail", dtSmtp.Rows[0]["account_Id"].ToString());

                    // SendMail has already disposed the attachments, releasing the files, so the
                    // temporary copies in WaveFiles can be deleted here.
                    if (attachement != null)
                    {
                        foreach (var item in attachement)
                        {
                            if (item != "" && System.IO.File.Exists(Server.MapPath(item)))
                            {
                                System.IO.File.Delete(Server.MapPath(item));
                            }
                        }
                    }
                }
                else
                {
                    long masterId;
                    if (!long.TryParse(Request.QueryString["MasterId"], out masterId))
                    {
                        return;
                    }

                    // The MasterId path reads only the master table, so it always uses the
                    // 'Qualified' template and never attaches recordings.
                    dt = functionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master WHERE Master_Id =" + masterId);

                    DataTable dtTemp = functionClassObj.GetData("SELECT Email_Subject,Email_Content from Email_Template WHERE Template_Name='Qualified'");
                    emailTemplate = dtTemp.Rows[0]["Email_Content"].ToString();
                    emailSubject = dtTemp.Rows[0]["Email_Subject"].ToString();

                    foreach (DataColumn dc in dt.Columns)
                    {
                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                    }


                    string msg = SendMail(ToEmail, CcEmail, "", dtSmtp.Rows[0]["Email_Id"].ToString(), emailSubject, emailTemplate, null, dtSmtp.Rows[0]["SMTP_Server"].ToString(), dtSmtp.Rows[0]["User_Name"].ToString(), dtSmtp.Rows[0]["Password"].ToString(), dtSmtp.Rows[0]["SMTP_Port"].ToString(), functionClassObj.StringToBoolean(dtSmtp.Rows[0]["SMTP_IsSSl"].ToString()));
                    generateEMailLog(dtSmtp.Rows[0]["Email_Id"].ToString(), (ToEmail + "," + CcEmail), emailSubject, emailTemplate, msg, "AutoEmail", dtSmtp.Rows[0]["account_Id"].ToString());
                }


            }
        }
    }

    /// <summary>
    /// Finds the recordings for dt's crm_unique_id by searching up to three folders, copies the
    /// matches into ~/WaveFiles and records each copy's relative path in dtRec.
    /// </summary>
    public void DownloadRec()
    {
        string address = "";
        string uncAdress = "";
        string uncAdressBackup = "";
        string IpAddr = "";
        string folderpath = "";

        // If Company_Setup has no row, the base, IP and backup paths all stay empty strings.
        DataTable dtloc = functionClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup");
        if (dtloc.Rows.Count > 0)
        {
            address = dtloc.Rows[0]["Wave_Address"].ToString();
            IpAddr = dtloc.Rows[0]["Ip_Address"].ToString();
            uncAdressBackup = dtloc.Rows[0]["Recording_Backup_Path"].ToString();
        }

        // Name of this process's recording subfolder, used in the second and third search
        // locations.
        uncAdress = functionClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + PID);

        if (dt.Rows.Count > 0)
        {
            folderpath = dt.Rows[0]["wavefoldername"].ToString();

            // rec_file is aliased unique_id and read below as "Unique_Id", which works because
            // DataTable column lookups ignore case; WaveFileAddress starts as an empty string
            // column.
            dtRec = functionClassObj.GetData("SELECT crm_unique_id,rec_file unique_id ,call_type CallType,durn Duration,'' WaveFileAddress FROM Process_" + PID + "_SubLog WHERE crm_unique_id='" + dt.Rows[0]["crm_unique_id"].ToString().Replace("'", "''") + "'");

            for (int i = 0; i < dtRec.Rows.Count; i++)
            {
                if (!string.IsNullOrEmpty(dtRec.Rows[i]["Unique_Id"].ToString()))
                {
                    // Keeps the text after the last '/', so "a/b/rec1.wav" becomes "rec1.wav";
                    // with no slash, LastIndexOf gives -1 and the whole value is kept.
                    string file = dtRec.Rows[i]["Unique_Id"].ToString().Substring(dtRec.Rows[i]["Unique_Id"].ToString().LastIndexOf('/') + 1);

                    dtRec.Rows[i]["Unique_Id"] = file;
                    try
                    {
                        string loc = "";
                        // When the base path carries the yyyy-dd-MM token, it is replaced with the
                        // folder name split four-two-two, so "12345678" gives "1234-56-78".
                        if (address.Contains("yyyy-dd-MM") && folderpath.Length == 8)
                        {
                            loc = address.Replace("yyyy-dd-MM", folderpath.Substring(0, 4) + "-" + folderpath.Substring(4, 2) + "-" + folderpath.Substring(6, 2)) + @"\";
                        }
                        else
                        {
                            loc = address + folderpath + @"\";
                        }

                        // The wildcard matches the file name anywhere in a name; a missing
                        // directory yields an empty array instead of an exception.
                        string[] dirLoc = System.IO.Directory.Exists(loc) ? System.IO.Directory.GetFiles(loc, "*" + file + "*") : new string[0];

                        //Check for Uncashed Folder
                        if (dirLoc.Length <= 0)
                        {
                            // Second location: base path, then the process subfolder, then the
                            // date folder.
                            loc = address + uncAdress + @"\" + folderpath + @"\";
                            dirLoc = System.IO.Directory.Exists(loc) ? System.IO.Directory.GetFiles(loc, "*" + file + "*") : new string[0];
                        }

                        //Check for Backup Folder
                        if (dirLoc.Length <= 0 && uncAdressBackup != "" && uncAdress != "")
                        {
                            loc = uncAdressBackup + uncAdress + @"\" + folderpath + @"\";
                            dirLoc = System.IO.Directory.GetFiles(loc, file);
                        }

                        // All four branches do the same copy and differ only in the condition that
                        // selects them; a found file is left uncopied only when none of the
                        // conditions holds.
                        if (dirLoc.Length > 0)
                        {
                            if (address.Contains("yyyy-dd-MM") && folderpath.Length == 8)
                            {
                                string name = "";
                                foreach (string item in dirLoc)
                                {
                                    if (item.Length > 0)
                                    {
                                        name = item.ToString().Substring(item.LastIndexOf('\\') + 1);
                                        // The source path is rebuilt from loc plus the bare file
                                        // name, and an existing copy with the same name is
                                        // overwritten.
                                        System.IO.File.Copy(loc + item.ToString().Substring(item.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + name, true);
                                    }
                                }

                                // When several files match, each is copied, but only the last name
                                // is recorded, so only that file is attached and later deleted.
                                dtRec.Rows[i]["WaveFileAddress"] = @"..\WaveFiles\" + name;
                            }
                            else if (address.Contains("$"))
                            {
                                string name = "";
                                foreach (string item in dirLoc)
                                {
                                    if (item.Length > 0)
                                    {
                                        name = item.ToString().Substring(item.LastIndexOf('\\') + 1);
                                        System.IO.File.Copy(loc + item.ToString().Substring(item.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + name, true);
                                    }
                                }

                                dtRec.Rows[i]["WaveFileAddress"] = @"..\WaveFiles\" + name;
                            }
                            else if (uncAdress != "" && loc.Contains(uncAdress))
                            {
                                string name = "";
                                foreach (string item in dirLoc)
                                {
                                    if (item.Length > 0)
                                    {
                                        name = item.ToString().Substring(item.LastIndexOf('\\') + 1);
                                        System.IO.File.Copy(loc + item.ToString().Substring(item.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + name, true);
                                    }
                                }
                                dtRec.Rows[i]["WaveFileAddress"] = @"..\WaveFiles\" + name;
                            }
                            else if (uncAdressBackup != "")
                            {
                                string name = "";
                                foreach (string item in dirLoc)
                                {
                                    if (item.Length > 0)
                                    {
                                        name = item.ToString().Substring(item.LastIndexOf('\\') + 1);
                                        System.IO.File.Copy(loc + item.ToString().Substring(item.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + name, true);
                                    }
                                }
                                dtRec.Rows[i]["WaveFileAddress"] = @"..\WaveFiles\" + name;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure affects only the current recording; the loop goes on to the
                        // next row.
                        strErr = "Error :" + ex.Message + " ";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the success text or the exception message; with an empty server it sends nothing and
    /// returns an empty string.
    /// </summary>
    public string SendMail(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string[] emailAttachement, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        string msg = "";
        // ServicePointManager is process-wide, so this protocol choice also applies to other
        // outgoing connections in the application.
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
        System.Net.Mail.MailMessage email = new System.Net.Mail.MailMessage();
        try
        {
            if (!string.IsNullOrEmpty(emailServer))
            {
                // MailAddressCollection.Add accepts a comma-separated list, so one string can
                // carry several recipients.
                email.To.Add(emailTo);
                if (!string.IsNullOrEmpty(emailCc))
                {
                    email.CC.Add(emailCc);
                }
                if (!string.IsNullOrEmpty(emailBcc))
                {
                    email.Bcc.Add(emailBcc);
                }
                email.From = new System.Net.Mail.MailAddress(emailFrom);
                email.Subject = subject;
                // The body is HTML-decoded, so entity-encoded template text becomes markup and is
                // sent as HTML.
                email.Body = Server.HtmlDecode(content);

                Guid messageid = System.Guid.NewGuid();
                // Gives each message a unique id of the form <guid@server>.
                email.Headers.Add("message-id", String.Format("<{0}@{1}>", messageid.ToString(), emailServer));

                email.IsBodyHtml = true;

                if (emailAttachement != null)
                {
                    foreach (string item in emailAttachement)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            // Relative paths such as ..\WaveFiles\name are mapped to physical
                            // paths; a missing file throws, and the mail is then not sent.
                            email.Attachments.Add(new System.Net.Mail.Attachment(Server.MapPath(item)));
                        }
                    }

                }

                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                smtp.Host = emailServer;
                smtp.Credentials = new System.Net.NetworkCredential(userName, password);

                if (enableSsl)
                {
                    smtp.EnableSsl = enableSsl;
                }
                // A blank port falls back to 587; otherwise the trimmed text is converted by
                // StringToInt.
                if (String.IsNullOrEmpty(smtpPort.Trim()))
                {
                    smtp.Port = 587;
                }
                else
                {
                    smtp.Port = functionClassObj.StringToInt(smtpPort.Trim());
                }
                smtp.Send(email);

                // Attachments are disposed before returning so that their files can be deleted by
                // the caller.
                email.Attachments.Dispose();
                email.Dispose();
                msg = "E-Mail has been sent successfully.";
            }
        }
        catch (Exception ex)
        {
            // The same disposal on failure lets the caller's cleanup still delete the copied
            // files.
            email.Attachments.Dispose();
            email.Dispose();
            msg = ex.Message;
        }
        return msg;
    }

    /// <summary>
    /// Writes one Email_Log row per recipient address in a single batched command.
    /// </summary>
    public void generateEMailLog(string fromEMail, string toEmail, string emailSubject, string emailMessage, string Status, string userName, string accountId)
    {
        int isQualified = 1;

        // Empty entries from the split are skipped, so "a,b," produces two rows.
        string[] emails = toEmail.Split(',');

        String emailCMDs = String.Empty;

        for (int j = 0; j < emails.Length; j++)
        {
            if (!String.IsNullOrEmpty(emails[j]))
            {
                // Quotes are doubled in every value, subject and body use N'' Unicode literals,
                // and SAN_Email_STATUS is always 1.
                emailCMDs += "INSERT INTO Email_Log(Log_Date,From_Email,To_EMail,Subject,EMail_Message,Status,User_Name,Account_Id,SAN_Email_STATUS)" +
                    "Values(GetDate(),'" + fromEMail.Replace("'", "''") + "','" + emails[j].Replace("'", "''") + "',N'" + emailSubject.Replace("'", "''") + "',N'" + emailMessage.Replace("'", "''") + "','" + Status.Replace("'", "''") + "','" + (userName ?? "").Replace("'", "''") + "','" + (accountId ?? "").Replace("'", "''") + "'," + isQualified + ");";
            }
        }

        // With no usable address, no command is sent to the database.
        if (emailCMDs != String.Empty)
        {
            functionClassObj.ExecuteCommand(emailCMDs);
        }

    }
}
