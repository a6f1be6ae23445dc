/*
 * On load the page sends a test message through the helper object's SendMail and writes its
 * returned status text to the response. The page's own SendMail builds an HTML message, sets up an
 * SmtpClient with host, credentials, SSL and port, and sends it, returning either a success text
 * or the exception's message.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.SessionState;
using System.Net.Mail;
using System.Net;

public partial class testmail : System.Web.UI.Page
{
    private FunciotnClass functionClassObj = new  FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The server name comes from the TestMailServer app setting, and the port is passed as
        // text.
        Response.Write(functionClassObj.SendMail("alerts@mailhost.example", "alerts@mailhost.example", "test mail", "test mail", System.Configuration.ConfigurationManager.AppSettings["TestMailServer"], true, "alerts@mailhost.example", "<SMTP_PASSWORD>", "465", true));
    }

    public string SendMail(String emailTo, String emailFrom, String subject, String content, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        try
        {
            // If emailServer is null or empty, nothing is sent, yet the success text is still
            // returned.
            if (!String.IsNullOrEmpty(emailServer))
            {
                MailMessage mail = new MailMessage();
                mail.To.Add(emailTo);
                mail.From = new MailAddress(emailFrom);
                mail.Subject = subject;
                mail.Body = content;
                mail.IsBodyHtml = true;
                SmtpClient smtp = new SmtpClient();
                smtp.Host = emailServer;
                smtp.Credentials = new System.Net.NetworkCredential(userName, password);
                smtp.EnableSsl = enableSsl; // false - If your SMTP Server doesn't support SSL
                // A blank or whitespace-only port falls back to 587. A null port throws here, and
                // a non-numeric one throws in Convert.ToInt32; both end in the catch.
                if (smtpPort.Trim() == "")
                {

                    smtp.Port = 587; // 587 - Default port without SSL
                }
                else
                {
                    smtp.Port = Convert.ToInt32(smtpPort);
                }

                smtp.Send(mail);
            }
        }
        catch (Exception e)
        {
            // The full exception text goes into the page output, and only its message is returned
            // to the caller.
            Response.Write(e);
            return e.Message;
        }
        return "E-Mail has been sent successfully.";
    }
}
