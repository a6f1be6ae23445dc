/*
 * Composes an HTML email and sends it through the default SMTP account of the process named in the
 * query string, then writes a log entry. Session["dtTemp"] holds the attachment list as a
 * DataTable shared across postbacks. Choosing a template replaces the list with that template's
 * stored attachments. btnAttach saves an upload under ~/Temp and adds a row with id 0, and
 * deleting a grid row drops a row, plus its file if it was uploaded. btnSend_Click maps the listed
 * paths, calls the attachment or plain SendMail overload, logs the returned status, then removes
 * the id-0 rows and their files.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Net;
using System.Net.Security;


public partial class Reports_EMail : MyDataPage
{

    /// <summary>
    /// On first load this fills the template list and puts the EmailId query value into the
    /// read-only To box. Without a ProcessId, sending has no account to look up, so the page asks
    /// the browser to close the window.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref Email_Template, "SELECT Email_Template_Id,Email_Subject FROM Email_Template ORDER BY Email_Subject");
            if (Request.QueryString["EmailId"] != null)
            {
                Email_To.Text = Request.QueryString["EmailId"].ToString();
            }
            Email_To.ReadOnly = true;
            if (Request.QueryString["ProcessId"] == null)
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            }
        }
        // Registered on every request so that btnAttach does a full postback; a FileUpload posts
        // no file during an asynchronous partial postback.
        ScriptManager1.RegisterPostBackControl(btnAttach);
    }
    protected void btnSend_Click(object sender, EventArgs e)
    {
        try
        {
            // Convert.ToString turns a missing session value into "", so Agent_Name is used when
            // UserName is absent or empty.
            string sUserName = Convert.ToString(Session["UserName"]) == "" ? Convert.ToString(Session["Agent_Name"]) : Convert.ToString(Session["UserName"]);
            // A missing ProcessId makes ToString throw here, and the catch below shows that
            // message in lblMessage.
            dtMain = FunctionClassObj.GetData("SELECT Account_Id,Email_Id,SMTP_Server,[Password],SMTP_Port,SMTP_isSSL FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + FunctionClassObj.StringToInt(Request.QueryString["ProcessId"].ToString()));
            if (dtMain.Rows.Count > 0)
            {
                if (Session["dtTemp"] != null)
                {
                    dtTemp = (DataTable)Session["dtTemp"];
                }
                else
                {
                    // The fallback table has no columns and no rows, so the plain overload is used
                    // and the cleanup loop below does nothing.
                    dtTemp = new DataTable();
                }
                if (dtTemp.Rows.Count > 0)
                {
                    string[] sFileNames = new string[dtTemp.Rows.Count];
                    for (int j = 0; j < dtTemp.Rows.Count; j++)
                    {
                        // Stored paths are app-relative, such as ~\Temp\<guid>\PriceList.pdf, so
                        // they are mapped to physical paths before System.Net.Mail opens them.
                        sFileNames[j] = Server.MapPath(dtTemp.Rows[j]["Attachement_Path"].ToString());
                    }
                    // Email_Id serves as both the From address and the SMTP user name.
                    // Convert.ToBoolean accepts only "True" or "False" text here, and any other
                    // value throws into the catch.
                    lblMessage.Text = SendMail(Email_To.Text.Replace("'", "").Trim(), Email_Cc.Text.Replace("'", "").Trim(), EMail_Bcc.Text.Replace("'", "").Trim(), dtMain.Rows[0]["Email_Id"].ToString(), Email_Subject.Text.Replace("'", "").Trim(), Email.Content, sFileNames, dtMain.Rows[0]["SMTP_Server"].ToString(), dtMain.Rows[0]["Email_Id"].ToString(), dtMain.Rows[0]["Password"].ToString(), dtMain.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMain.Rows[0]["SMTP_isSSL"].ToString()));
                }
                else
                {
                    lblMessage.Text = SendMail(Email_To.Text.Replace("'", "").Trim(), Email_Cc.Text.Replace("'", "").Trim(), EMail_Bcc.Text.Replace("'", "").Trim(), dtMain.Rows[0]["Email_Id"].ToString(), Email_Subject.Text.Replace("'", "").Trim(), Email.Content, dtMain.Rows[0]["SMTP_Server"].ToString(), dtMain.Rows[0]["Email_Id"].ToString(), dtMain.Rows[0]["Password"].ToString(), dtMain.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMain.Rows[0]["SMTP_isSSL"].ToString()));
                }
                FunctionClassObj.generateEMailLog(dtMain.Rows[0]["Email_Id"].ToString(), Email_To.Text.Replace("'", "").Trim() + "," + EMail_Bcc.Text.Replace("'", "").Trim() + "," + Email_Cc.Text.Replace("'", "").Trim(), Email_Subject.Text.Replace("'", "").Trim(), Email.Content.Replace("'", ""), lblMessage.Text, sUserName, dtMain.Rows[0]["Account_Id"].ToString(), FunctionClassObj.StringToInt(Request.QueryString["PID"]).ToString(), FunctionClassObj.StringToInt(Request.QueryString["MID"]).ToString());
                // Walks backwards so that a row taken out of the collection at once cannot shift
                // indexes still to be visited.
                for (int k = dtTemp.Rows.Count - 1; k >= 0; k--)
                {
                    // Column 0 is Attachement_Id, and btnAttach gives uploaded rows id 0, so only
                    // uploads lose their file, while template attachments stay for the next send.
                    if (dtTemp.Rows[k][0].ToString() == "0")
                    {
                        if (System.IO.File.Exists(Server.MapPath(dtTemp.Rows[k]["Attachement_Path"].ToString())))
                        {
                            System.IO.File.Delete(Server.MapPath(dtTemp.Rows[k]["Attachement_Path"].ToString()));
                        }
                        dtTemp.Rows[k].Delete();
                    }
                }
                // Removes the rows marked Deleted above, so the grid shows only the rows that
                // remain.
                dtTemp.AcceptChanges();
                // The session list and grid are refreshed only when the table came from Session,
                // not when it was the empty fallback.
                if (Session["dtTemp"] != null)
                {
                    Session["dtTemp"] = dtTemp;
                    gvDocument.DataSource = dtTemp;
                    gvDocument.DataBind();
                }
            }
            else
            {
                lblMessage.Text = "Invalid email account settings.";
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Only clears the status text; the fields and attachment list are kept.
        lblMessage.Text = "";
    }

    protected void Email_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is skipped, so the first entry never loads a template.
        if (Email_Template.SelectedIndex > 0)
        {
            DataTable dt = FunctionClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =" + FunctionClassObj.StringToInt(Email_Template.SelectedValue));
            if (dt.Rows.Count > 0)
            {
                Email_Subject.Text = dt.Rows[0]["Email_Subject"].ToString();
                // Template content is stored HTML-encoded and decoded here for the editor.
                Email.Content = Server.HtmlDecode(dt.Rows[0]["Email_Content"].ToString());
                // Replaces the whole attachment list, including rows added by btnAttach, with the
                // selected template's attachments.
                Session["dtTemp"] = dt = FunctionClassObj.GetData("SELECT Attachement_Id,Attachement_Description,Attachement_Path FROM EmailTemplate_Attachement WHERE Email_Template_Id = " + FunctionClassObj.StringToInt(Email_Template.SelectedValue));
                gvDocument.DataSource = dt;
                gvDocument.DataBind();
            }
        }
    }

    protected void btnAttach_Click(object sender, EventArgs e)
    {

        if (Session["dtTemp"] == null)
        {
            // The query for template id 0 gives a table with the same three columns as a
            // template's list, so uploaded rows fit the grid and the send path.
            Session["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Attachement_Id,Attachement_Description,Attachement_Path FROM EmailTemplate_Attachement WHERE Email_Template_Id = 0");
        }
        else
        {
            dtTemp = (DataTable)Session["dtTemp"];
        }
        if (Attachement_File.HasFile && !string.IsNullOrEmpty(Attachement_Desc.Text.Trim()))
        {
            // The name is the description without spaces plus the upload's extension; for example,
            // "Price List" with "q1.pdf" gives "PriceList.pdf".
            string sFileName = Attachement_Desc.Text.Replace(" ", "").Trim() + System.IO.Path.GetExtension(Attachement_File.PostedFile.FileName);
            // Rejects names with characters Windows forbids, and names made only of dots, such as
            // "..", which would not name a file.
            if (sFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || sFileName.Trim('.') == "")
            {
                lblMessage.Text = "Description contains characters that are not allowed in a file name.";
                return;
            }
            // A new 32-hex-digit folder per upload keeps two uploads with the same description
            // from overwriting each other.
            string sUploadPath = "~\\Temp\\" + Guid.NewGuid().ToString("N") + "\\" + sFileName;
            // The root is normalised to end in exactly one separator, so the prefix test cannot
            // match a sibling folder such as TempOld.
            string sTempFolder = System.IO.Path.GetFullPath(Server.MapPath("~\\Temp\\")).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string sFullPath = System.IO.Path.GetFullPath(Server.MapPath(sUploadPath));
            // After GetFullPath resolves any ".." segments, the file must still lie inside the
            // Temp folder.
            if (!sFullPath.StartsWith(sTempFolder, StringComparison.OrdinalIgnoreCase))
            {
                lblMessage.Text = "Description contains characters that are not allowed in a file name.";
                return;
            }
            // The extension is lower-cased after trailing dots and spaces are trimmed; for
            // example, "Notes.ASPX" gives ".aspx", which is refused.
            if (Array.IndexOf(new string[] { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".asa", ".cdx", ".cer", ".config", ".cshtml", ".vbhtml", ".master", ".svc", ".xamlx", ".rem", ".soap", ".shtml", ".shtm", ".stm", ".idc", ".htr", ".php" }, System.IO.Path.GetExtension(sFullPath.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0)
            {
                lblMessage.Text = "Invalid file type for email attachement.";
                return;
            }
            // Creates the GUID folder, which does not exist yet for a new upload.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(sFullPath));
            Attachement_File.SaveAs(sFullPath);
            DataRow drow = dtTemp.NewRow();
            // Id 0 marks the row as an upload, so sending or deleting it also removes the file.
            drow[0] = 0;
            drow[1] = Attachement_Desc.Text.Trim().Replace(" ", "");
            // Keeps the virtual path, which is mapped again with Server.MapPath wherever the file
            // is opened or deleted.
            drow[2] = sUploadPath;
            dtTemp.Rows.Add(drow);
            dtTemp.AcceptChanges();
            Session["dtTemp"] = dtTemp;
            gvDocument.DataSource = dtTemp;
            gvDocument.DataBind();
        }
        else
        {
            lblMessage.Text = "Description and file are required for email attachement.";
        }
    }

    protected void gvDocument_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        // Uses the grid row index directly as the index into the session table. A template
        // attachment's file is left in place; only an upload's file is deleted.
        if (FunctionClassObj.StringToInt(dtTemp.Rows[e.RowIndex][0].ToString()) == 0)
        {
            if (System.IO.File.Exists(Server.MapPath(dtTemp.Rows[e.RowIndex]["Attachement_Path"].ToString())))
            {
                System.IO.File.Delete(Server.MapPath(dtTemp.Rows[e.RowIndex]["Attachement_Path"].ToString()));
            }
        }
        dtTemp.Rows[e.RowIndex].Delete();
        dtTemp.AcceptChanges();
        Session["dtTemp"] = dtTemp;
        gvDocument.DataSource = dtTemp;
        gvDocument.DataBind();
    }

    /// <summary>
    /// Sends to one recipient with a sender display name and writes the outcome into the response
    /// instead of returning it. A blank port leaves the SmtpClient default.
    /// </summary>
    public void SendMail(string emailTo, string sDisplayName, string emailFrom, string subject, string content, string emailServer, Boolean isPasswordRequired, string userName, string password, string smtpPort, Boolean enableSsl)
    {
        {
            // ServicePointManager settings are process-wide, so this affects every later outgoing
            // TLS connection in the application.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            string ret = "";
            try
            {
                MailMessage mailMessage = new MailMessage();
                mailMessage.To.Add(emailTo);
                mailMessage.From = new MailAddress(emailFrom, sDisplayName);
                mailMessage.Subject = subject;
                mailMessage.Body = content;
                Guid guid = Guid.NewGuid();
                // Gives each message a unique id of the form <guid@smtp-host>.
                mailMessage.Headers.Add("Message-Id", string.Format("<{0}@{1}>", guid.ToString(), emailServer));
                mailMessage.IsBodyHtml = true;

                SmtpClient smtpClient = new SmtpClient();
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Host = emailServer;
                smtpClient.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                { smtpClient.EnableSsl = true; }
                if (smtpPort.Trim() != "")
                { smtpClient.Port = FunctionClassObj.StringToInt(smtpPort.Trim()); }
                smtpClient.Send(mailMessage);
                ret = "E-Mail has been sent successfully.";
            }
            catch (Exception ex)
            {
                ret = ex.Message;
            }
            Response.Write(ret);
        }
    }

    /// <summary>
    /// Returns "" without sending when emailServer is empty, and otherwise returns the success text
    /// or the exception message. To, Cc and Bcc may each hold a comma-separated address list.
    /// </summary>
    public string SendMail(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string[] emailAttachement, string emailServer, string userName, string password, string smtpPort, Boolean enableSsl)
    {
        string ret = "";
        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        MailMessage mailMessage = new MailMessage();
        // Accepts a server certificate only when validation reported no policy errors, and applies
        // to every later TLS connection in the application.
        System.Net.ServicePointManager.ServerCertificateValidationCallback = (object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                                        System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

        try
        {
            if (!string.IsNullOrEmpty(emailServer))
            {
                mailMessage.To.Add(emailTo);
                if (!string.IsNullOrEmpty(emailCc))
                { mailMessage.CC.Add(emailCc); }
                if (!string.IsNullOrEmpty(emailBcc))
                { mailMessage.Bcc.Add(emailBcc); }
                mailMessage.From = new MailAddress(emailFrom);
                mailMessage.Subject = subject;
                mailMessage.Body = content;
                Guid guid = Guid.NewGuid();
                mailMessage.Headers.Add("Message-Id", string.Format("<{0}@{1}>", guid.ToString(), emailServer));
                mailMessage.IsBodyHtml = true;
                if (emailAttachement != null)
                {
                    foreach (var file in emailAttachement)
                    {
                        // Each Attachment opens its file. A missing file throws before anything is
                        // sent, and the catch returns that message.
                        mailMessage.Attachments.Add(new Attachment(file));
                    }
                }
                // attachments are released in the finally block below
                SmtpClient smtpClient = new SmtpClient();
                // Assigning Credentials two lines below replaces the default credentials, so the
                // account's user name and password are what the server sees.
                smtpClient.UseDefaultCredentials = true;
                smtpClient.Host = emailServer;
                smtpClient.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                { smtpClient.EnableSsl = enableSsl; }
                // A blank port falls back to 587. A null smtpPort throws at Trim, which the catch
                // turns into the returned message.
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                { smtpClient.Port = 587; }
                else
                { smtpClient.Port = FunctionClassObj.StringToInt(smtpPort.Trim()); }
                smtpClient.Send(mailMessage);
                // Disposing the attachments closes their file handles, which the cleanup loop in
                // btnSend_Click needs in order to delete uploaded files.
                mailMessage.Attachments.Dispose();
                mailMessage.Dispose();
                ret = "E-Mail has been sent successfully.";
            }
        }
        catch (Exception ex)
        {
            ret = ex.Message;
        }
        finally
        {
            mailMessage.Dispose();
        }
        return ret;
    }

    /// <summary>
    /// Same flow as the attachment overload, with no attachments and no finally block; the message
    /// is disposed only after a successful send.
    /// </summary>
    public string SendMail(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string emailServer, string userName, string password, string smtpPort, Boolean enableSsl)
    {
        string ret = "";
        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        MailMessage mailMessage = new MailMessage();
        System.Net.ServicePointManager.ServerCertificateValidationCallback = (object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                                        System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
        try
        {
            if (!string.IsNullOrEmpty(emailServer))
            {
                mailMessage.To.Add(emailTo);
                if (!string.IsNullOrEmpty(emailCc))
                { mailMessage.CC.Add(emailCc); }
                if (!string.IsNullOrEmpty(emailBcc))
                { mailMessage.Bcc.Add(emailBcc); }
                mailMessage.From = new MailAddress(emailFrom);
                mailMessage.Subject = subject;
                mailMessage.Body = content;
                Guid guid = Guid.NewGuid();
                mailMessage.Headers.Add("Message-Id", string.Format("<{0}@{1}>", guid.ToString(), emailServer));
                mailMessage.IsBodyHtml = true;

                SmtpClient smtpClient = new SmtpClient();
                smtpClient.UseDefaultCredentials = true;
                smtpClient.Host = emailServer;
                smtpClient.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                { smtpClient.EnableSsl = enableSsl; }
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                { smtpClient.Port = 587; }
                else
                { smtpClient.Port = FunctionClassObj.StringToInt(smtpPort.Trim()); }
                smtpClient.Send(mailMessage);
                mailMessage.Attachments.Dispose();
                mailMessage.Dispose();
                ret = "E-Mail has been sent successfully.";
            }
        }
        catch (Exception ex)
        {
            ret = ex.Message;
        }
        return ret;
    }
}
