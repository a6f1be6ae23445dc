/*
 * Runs an ASP.NET page that writes an HTML email for a process record, attaches files and sends it
 * through the process's default SMTP account. Picking a template fills the subject and body,
 * swapping ##Column## placeholders for values from the process master row, and loads that
 * template's attachments. Attachments live in one DataTable kept in Session["dtTemp"], which the
 * template, upload, grid-delete and send handlers all read and replace. Rows with id 0 are user
 * uploads saved under ~/Temp, and those files are deleted after sending or when their grid row is
 * removed. SendMail builds and sends the message with Chilkat, or returns "EMail Queued" when
 * instant email is off.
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
using System.Web.Mail;

public class Reports_EMail : MyDataPage
{
    protected ScriptManager ScriptManager1;
    protected Label lblMessage;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected RegularExpressionValidator RegularExpressionValidator1;
    protected TextBox Email_To;
    protected RegularExpressionValidator RegularExpressionValidator2;
    protected TextBox Email_Cc;
    protected RegularExpressionValidator RegularExpressionValidator3;
    protected TextBox EMail_Bcc;
    protected DropDownList Email_Template;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected TextBox Email_Subject;
    /// <summary>
    /// Rich-text editor whose Content is sent as the HTML body and overwritten when a template is
    /// picked.
    /// </summary>
    protected AjaxControlToolkit.HTMLEditor.Editor Email;
    /// <summary>
    /// Shows the rows of Session["dtTemp"]; its RowIndex values are used directly as indexes into
    /// that table.
    /// </summary>
    protected GridView gvDocument;
    protected HyperLink HyperLink1;
    protected Button btnSend;
    protected Button btnCancel;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected Label Label52;
    /// <summary>
    /// Its trimmed text, with spaces removed, becomes the file name of an uploaded attachment.
    /// </summary>
    protected TextBox Attachement_Desc;
    protected Label Label1;
    protected FileUpload Attachement_File;
    protected Button btnAttach;
    protected Button Button1;
    protected UpdatePanel UpdatePanel3;
    protected HtmlGenericControl confirm;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request, so later postbacks keep the user's edits and the
        // selected template.
        if (!IsPostBack)
        {
            // Binding Email Template Dropdown

            FunctionClassObj.BindDropDown(ref Email_Template, "SELECT Email_Template_Id,Template_Name FROM Email_Template ORDER BY Email_Subject");

            if (Request.QueryString["EmailId"] != null)
            {
                Email_To.Text = Request.QueryString["EmailId"].ToString();
            }

            // Without ProcessId no sending account can be found, so the browser window is closed
            // by client script.
            if (Request.QueryString["ProcessId"] == null)
            {
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "this.close();", true);
                return;
            }
        }

        // Registered on every request so the attach button causes a full postback; a FileUpload
        // posts no file during an UpdatePanel partial postback.
        ScriptManager1.RegisterPostBackControl(btnAttach);
    }

    /// <summary>
    /// Sends with the default account of the ProcessId process, logs the attempt, then clears
    /// uploaded attachments. Any exception, including a missing ProcessId, ends up as its message
    /// in lblMessage.
    /// </summary>
    protected void btnSend_Click(object sender, EventArgs e)
    {
        try
        {
            // get the main email configuration

            dtMain = FunctionClassObj.GetData("SELECT Account_Id,Email_Id,SMTP_Server,[Password],SMTP_Port,SMTP_isSSL,Display_Name FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + FunctionClassObj.StringToInt(Request.QueryString["ProcessId"].ToString()));

            // No default account for the process means nothing is sent and nothing is logged.
            if (dtMain.Rows.Count > 0)
            {
                if (Session["dtTemp"] != null)
                {
                    dtTemp = (DataTable)Session["dtTemp"];
                }
                else
                {
                    // A new empty table leads to the no-attachment branch and makes the cleanup
                    // loop do nothing.
                    dtTemp = new DataTable();
                }

                // send mail
                if (dtTemp.Rows.Count > 0)
                {
                    string[] files;
                    files = new string[dtTemp.Rows.Count];

                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // Stored paths are app-relative, such as "~\Temp\Invoice.pdf", so they are
                        // mapped to physical paths for the mailer.
                        files[i] = Server.MapPath(dtTemp.Rows[i]["Attachement_Path"].ToString());
                    }

                    // Apostrophes are stripped from recipients and subject before sending, and the
                    // same cleaned text is reused for the log.
                    lblMessage.Text = FunctionClassObj.SendMail(Email_To.Text.Replace("'", "").Trim(), EMail_Bcc.Text.Replace("'", "").Trim(), Email_Cc.Text.Replace("'", "").Trim(), dtMain.Rows[0]["Email_Id"].ToString(), Email_Subject.Text.Replace("'", "").Trim(), Email.Content, files, dtMain.Rows[0]["SMTP_Server"].ToString(), dtMain.Rows[0]["Email_Id"].ToString(), dtMain.Rows[0]["Password"].ToString(), dtMain.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMain.Rows[0]["SMTP_isSSL"].ToString()));
                }
                else
                {
                    lblMessage.Text = FunctionClassObj.SendMail(Email_To.Text.Replace("'", "").Trim(), EMail_Bcc.Text.Replace("'", "").Trim(), Email_Cc.Text.Replace("'", "").Trim(), dtMain.Rows[0]["Email_Id"].ToString(), Email_Subject.Text.Replace("'", "").Trim(), Email.Content, null, dtMain.Rows[0]["SMTP_Server"].ToString(), dtMain.Rows[0]["Email_Id"].ToString(), dtMain.Rows[0]["Password"].ToString(), dtMain.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMain.Rows[0]["SMTP_isSSL"].ToString()));
                }

                // The log gets all three recipient fields joined by commas, the body without
                // apostrophes, the result text shown to the user, and PID/MID converted with
                // StringToInt.
                FunctionClassObj.generateEMailLog(dtMain.Rows[0]["Email_Id"].ToString(), Email_To.Text.Replace("'", "").Trim() + "," + EMail_Bcc.Text.Replace("'", "").Trim() + "," + Email_Cc.Text.Replace("'", "").Trim(), Email_Subject.Text.Replace("'", "").Trim(), Email.Content.Replace("'", ""), lblMessage.Text, Convert.ToString(Session["UserName"]), dtMain.Rows[0]["Account_Id"].ToString(), FunctionClassObj.StringToInt(Request.QueryString["PID"]).ToString(), FunctionClassObj.StringToInt(Request.QueryString["MID"]).ToString());

                // Remove temp attachments
                for (int j = 0; j < dtTemp.Rows.Count; j++)
                {
                    // Only uploads (id "0") are removed; template attachments stay on disk and in
                    // the list for a later send.
                    if (dtTemp.Rows[j][0].ToString() == "0")
                    {
                        if (System.IO.File.Exists(Server.MapPath(dtTemp.Rows[j]["Attachement_Path"].ToString())))
                        {
                            System.IO.File.Delete(Server.MapPath(dtTemp.Rows[j]["Attachement_Path"].ToString()));
                        }
                        // Delete only marks the row, so the rows do not shift while j is moving;
                        // AcceptChanges below then removes them.
                        dtTemp.Rows[j].Delete();
                    }
                }
                dtTemp.AcceptChanges();
                // The table is written back and rebound only if it came from session; a fresh
                // empty table is not stored.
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
        lblMessage.Text = "";
    }

    /// <summary>
    /// Index 0 is treated as the dropdown's placeholder item, so choosing it changes nothing.
    /// </summary>
    protected void Email_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Email_Template.SelectedIndex > 0)
        {
            DataTable dtTemp = FunctionClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =" + FunctionClassObj.StringToInt(Email_Template.SelectedValue));

            if (dtTemp.Rows.Count > 0)
            {
                string subject = dtTemp.Rows[0]["Email_Subject"].ToString();
                // The stored content is HTML-encoded, so it is decoded before being placed in the
                // editor.
                string body = Server.HtmlDecode(dtTemp.Rows[0]["Email_Content"].ToString());

                // Placeholders are filled only when both MID and PID are in the query string;
                // otherwise the ##...## tokens are left as they are.
                if (Request.QueryString["MID"] != null && Request.QueryString["PID"] != null)
                {
                    // The table name is built from the PID number, for example PID=7 gives
                    // PROCESS_7_Master.
                    DataTable dtMain = FunctionClassObj.GetData("SELECT * FROM PROCESS_" + FunctionClassObj.StringToInt(Request.QueryString["PID"]) + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MID"]));

                    foreach (DataColumn dc in dtMain.Columns)
                    {
                        // Every column of the master row is tried as a token; a column
                        // Customer_Name with value "Acme" turns "##Customer_Name##" into "Acme".
                        subject = subject.Replace("##" + dc.ColumnName + "##", dtMain.Rows[0][dc.ColumnName].ToString());
                        body = body.Replace("##" + dc.ColumnName + "##", dtMain.Rows[0][dc.ColumnName].ToString());
                    }
                }

                Email_Subject.Text = subject;
                Email.Content = body;

                // Replaces the session attachment list with this template's attachments, so
                // uploads already in the grid drop out of the list.
                Session["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Attachement_Id,Attachement_Description,Attachement_Path FROM EmailTemplate_Attachement WHERE Email_Template_Id = " + FunctionClassObj.StringToInt(Email_Template.SelectedValue));
                gvDocument.DataSource = dtTemp;
                gvDocument.DataBind();
            }
        }
    }

    protected void btnAttach_Click(object sender, EventArgs e)
    {
        DataRow dr;
        string strNewFilePath;
        string ext;

        // With no list yet, a query for template id 0 gives an empty table that has the three
        // attachment columns.
        if (Session["dtTemp"] == null)
        {
            Session["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Attachement_Id,Attachement_Description,Attachement_Path FROM EmailTemplate_Attachement WHERE Email_Template_Id = 0");
        }
        else
        {
            dtTemp = (DataTable)Session["dtTemp"];
        }

        if (Attachement_File.HasFile && !String.IsNullOrEmpty(Attachement_Desc.Text.Trim()))
        {
            ext = System.IO.Path.GetExtension(Attachement_File.PostedFile.FileName); ;
            // The path comes from the description with spaces removed plus the uploaded extension,
            // for example "Q1 Report" and ".pdf" give "~\Temp\Q1Report.pdf".
            strNewFilePath = "~\\Temp\\" + Attachement_Desc.Text.Replace(" ", "").Trim() + ext;

            // Full path of the Temp folder with exactly one trailing separator, so the prefix test
            // below cannot match a sibling folder whose name starts with "Temp".
            string tempFolder = System.IO.Path.GetFullPath(Server.MapPath("~\\Temp\\")).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string targetPath = System.IO.Path.GetFullPath(Server.MapPath(strNewFilePath));

            // Rejects descriptions that resolve outside Temp, such as ones containing "..\", and
            // those that resolve to the folder itself.
            if (!targetPath.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase) || targetPath.Length == tempFolder.Length)
            {
                lblMessage.Text = "Invalid description for email attachement.";
                return;
            }

            string[] blockedExtensions = { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".asa", ".cdx", ".cer", ".config", ".cshtml", ".vbhtml", ".master", ".svc", ".xamlx", ".rem", ".soap", ".shtml", ".shtm", ".stm", ".idc", ".htr", ".php" };
            // The extension is read from the resolved target path and lower-cased before it is
            // checked against the list.
            if (Array.IndexOf(blockedExtensions, System.IO.Path.GetExtension(targetPath).ToLowerInvariant()) >= 0)
            {
                lblMessage.Text = "Invalid file type for email attachement.";
                return;
            }

            Attachement_File.SaveAs(targetPath);

            dr = dtTemp.NewRow();
            // Id 0 marks this row as an upload, which the send and row-delete handlers use to
            // decide whether to delete the file.
            dr[0] = 0;
            dr[1] = Attachement_Desc.Text.Trim().Replace(" ", "");
            dr[2] = strNewFilePath;

            // Two uploads with the same description map to the same file name and produce two rows
            // pointing to one path.
            dtTemp.Rows.Add(dr);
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

    /// <summary>
    /// e.RowIndex indexes dtTemp directly, which holds only while the grid shows the table's rows
    /// in the same order.
    /// </summary>
    protected void gvDocument_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];

        // The file is deleted only for uploads; for template attachments just the list row is
        // dropped.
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
    /// Sends one HTML message through Chilkat and returns a status text: "EMail Queued", a key
    /// error, the library's error text, an exception message, the success message, or "" when
    /// emailServer is empty.
    /// </summary>
    public string SendMail(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string[] emailAttachement, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        string msgError = "";

        Chilkat.MailMan mailman = new Chilkat.MailMan();

        // To avoid delay created by server, stop sending email here.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Instant_Email=0 OR Instant_Email IS NULL") == 1)
        {
            return "EMail Queued";
        }


        try
        {
            if (!String.IsNullOrEmpty(emailServer))
            {
                bool success;
                success = mailman.UnlockComponent(FunciotnClass.ChilkatUnlockComponent);
                // Once the component is unlocked, the mailer is configured; if unlocking fails,
                // the library's error text is returned.
                if ((mailman != null) && (!success))
                {
                    return "Error in Key :" + mailman.LastErrorText;
                }

                // Set our SMTP server:
                mailman.SmtpHost = emailServer;
                mailman.SmtpUsername = userName;
                mailman.SmtpPassword = password;

                mailman.SmtpSsl = enableSsl;
                // SSL and STARTTLS are set as opposites: enableSsl true uses SSL, false upgrades
                // the connection with STARTTLS.
                mailman.StartTLS = (!enableSsl);
                mailman.SmtpPort = FunctionClassObj.StringToInt(smtpPort);

                // Create a new email object
                Chilkat.Email email = new Chilkat.Email();

                // Custom message id in email

                Guid gid = System.Guid.NewGuid();

                email.AddHeaderField("Message-Id", string.Format("<{0}@{1}>", gid.ToString(), emailServer));

                // Add email Attachement

                if (emailAttachement != null)
                {
                    foreach (string key in emailAttachement)
                    {
                        email.AddFileAttachment(key);
                    }
                }

                // Set the email subject
                email.Subject = subject;

                email.SetHtmlBody(content);

                // Set sender of email

                string dispName = FunctionClassObj.ExecuteScalarString("select Display_Name from Email_Accounts WHERE User_Name='" + (userName ?? "").Replace("'", "''") + "'");

                // The display name is looked up by SMTP user name, with quotes doubled for the SQL
                // literal; an empty result keeps the bare address.
                if (dispName != "")
                {
                    email.FromName = dispName;
                }

                email.FromAddress = emailFrom;                

                string[] mailArr;

                // Add to Email_To

                if (emailTo.Contains(",") || emailTo.Contains(";"))
                {
                    // A comma anywhere makes comma the only separator, so "a@x,b@y;c@y" yields
                    // "b@y;c@y" as one entry; unlike Cc and Bcc, To entries are not trimmed.
                    if (emailTo.Contains(","))
                    {
                        mailArr = emailTo.Split(',');
                    }
                    else
                    {
                        mailArr = emailTo.Split(';');
                    }
                        
                    for (int i = 0; mailArr.Length > i; i++)
                    {
                        if (mailArr[i] != "")
                        {
                            email.AddTo("", mailArr[i]);
                        }
                    }
                }
                else
                {
                    email.AddTo("", emailTo);
                }

                // Add Email_Cc and Email_Bcc

                if (!String.IsNullOrEmpty(emailCc))
                {
                    // Cc and Bcc split on both commas and semicolons, and blank entries are
                    // skipped after trimming.
                    foreach (string addr in emailCc.Split(',', ';'))
                    {
                        if (addr.Trim() != "")
                        {
                            email.AddCC("", addr.Trim());
                        }
                    }
                }

                if (!String.IsNullOrEmpty(emailBcc))
                {
                    foreach (string addr in emailBcc.Split(',', ';'))
                    {
                        if (addr.Trim() != "")
                        {
                            email.AddBcc("", addr.Trim());
                        }
                    }
                }

                // Send email

                mailman.ConnectTimeout = 300;

                // Only a send attempt that returns false sets msgError to the library's error
                // text, with apostrophes removed.
                success = mailman.SendEmail(email);
                if (success)
                {
                    mailman.CloseSmtpConnection();
                    mailman.Dispose();

                    msgError = "E-Mail has been sent successfully.";
                }

                else
                {
                    msgError = mailman.LastErrorText.Replace("'", "");
                    mailman.CloseSmtpConnection();
                    mailman.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            msgError = ex.Message;
        }

        return msgError;
    }
}
