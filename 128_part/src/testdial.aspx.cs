/*
 * A test page whose load handler fetches a configured URL in the background, saves the returned
 * text under temp and echoes it to the response. The class also holds helpers that are not called
 * from the load path. Two send e-mail over SMTP, one through the Chilkat MailMan component and one
 * through System.Net.Mail. A GridView row handler turns latitude and longitude into map links. Two
 * methods make HTTPS requests with a client certificate and save the body to copy.html. A nested
 * CpuUsage class works out this process's CPU share from snapshots of system and process times.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Web.UI.HtmlControls;
using System.Data;
using System.IO;
using System.Threading;

using Chilkat;
using System.Net;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

public partial class testdial : System.Web.UI.Page
{
    /// <summary>
    /// Shared by every instance and passed to MailMan.UnlockComponent before each Chilkat send.
    /// </summary>
    public static string ChilkatUnlockComponent = "YOUR_CHILKAT_UNLOCK_CODE";
    /// <summary>
    /// Helper used for the background URL fetch, the port string-to-int conversion and the data
    /// query in Page_Load.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    const int VoucherCodeLength = 10;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When the TestDialUrl app setting is missing, the fallback address after ?? is used
            // instead, so the page always has something to fetch.
            String postParams = FunctionClassObj.ExecuteURLInBackground(System.Configuration.ConfigurationManager.AppSettings["TestDialUrl"] ?? "http://192.168.1.137:82/test1.aspx");
            // Overwrites the same temp file on every load, so it holds only the most recent fetch.
            File.WriteAllText(Server.MapPath("temp//test123.html"), postParams);
            Response.Write(postParams);
            // Ends the handler once the fetch succeeds.
            return;
        }
        catch(Exception ex)
        {

            // Shows only the exception message; execution then goes on to the query below.
            Response.Write(ex.Message);
        }

        // Reached only when the fetch above throws, because the success path returns first; the
        // JSON-shaped result of the first ten users is kept in the dt field.
        dt = FunctionClassObj.GetData("SELECT top 10 *"+
                              " from User_Master for json path, root('UserDetails')");

    }




    private static string CurrentCPUusage()
    {
         Process p = new Process();
       var x=new PerformanceCounter("Processor", "% Processor Time", "_Total");
        // Appends a percent sign to the counter's current reading, so callers get text such as
        // "12.5%" rather than a number.
        return x.NextValue() + "%";
    }



    private static string GenerateCode(int numberOfCharsToGenerate)
    {
        // The pool has 22 letters and 6 digits, 28 characters in all, and each generated character
        // is chosen from it.
        const string availableChars = "ACDEFGHJKLMNPQRTUVWXYZ234679";

        // Generate Randome Password
        char[] chars = availableChars.ToCharArray();
        System.Text.StringBuilder output = new System.Text.StringBuilder();
        using (var random = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < numberOfCharsToGenerate; i++)
            {
                random.GetBytes(buffer);
                // Four random bytes become an unsigned 32-bit value, and its remainder modulo 28
                // indexes the pool; for example, a value of 30 gives 30 % 28 = 2, which picks 'D'.
                var idx = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length);
                output.Append(chars[idx]);
            }
        }
        return output.ToString();
    }


    public void SendMail(string emailTo, string sDisplayName ,string emailFrom, string subject, string content, string emailServer, bool isPasswordRequired, string userName, string password, string smtpPort, bool enableSsl)
    {
        // Allows TLS 1.0, 1.1 and 1.2 process-wide before any connection is opened.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        string strResult = "";
        try
        {
            MailMan mailMan = new MailMan();

            // With an empty server name nothing is sent, and the empty result string is written to
            // the response.
            if (!string.IsNullOrEmpty(emailServer))
            {
                if (null != mailMan && !mailMan.UnlockComponent(ChilkatUnlockComponent))
                {
                    strResult = "Error in Key :" + mailMan.LastErrorText;
                }
                mailMan.SmtpHost = emailServer;
                mailMan.SmtpUsername = userName;
                mailMan.SmtpPassword = password;
                mailMan.SmtpSsl = enableSsl;
                // Uses exactly one of the two modes: implicit SSL when enableSsl is set, otherwise
                // a STARTTLS upgrade on a plain connection.
                mailMan.StartTLS = !enableSsl;
                mailMan.SmtpPort = FunctionClassObj.StringToInt(smtpPort);

                Email email = new Email();
                // The same Message-Id, made from a fresh GUID and the server name, goes on both
                // the Chilkat message and the System.Net.Mail message built below.
                var newMessageId =string.Format("<{0}@{1}>", Guid.NewGuid().ToString(), emailServer);
                email.AddHeaderField("Message-Id", newMessageId);
                email.Subject = subject;
                email.Body = content;
                email.SetHtmlBody(content);
                email.From = emailFrom;
                if (emailTo.Contains(",") || emailTo.Contains(";"))
                {
                    string[] toAddresses;
                    int toEmail;
                    // A comma wins over a semicolon, so a mixed list such as "a@x,b@y;c@z" is
                    // split only on commas and "b@y;c@z" becomes a single entry.
                    if (emailTo.Contains(","))
                        toAddresses = emailTo.Split(',');
                    else
                        toAddresses = emailTo.Split(';');
                    for (toEmail = 0; toAddresses.Length > toEmail; toEmail++)
                    {
                        // Skips empty pieces left by a trailing or doubled separator; for example,
                        // "a@x;b@y;" adds two recipients.
                        if (toAddresses[toEmail] != "")
                        {
                            email.AddTo("",toAddresses[toEmail]);
                        }
                    }

                }
                else
                {
                    email.AddTo("", emailTo);
                }
                // Sets the connect timeout before SendEmail opens the connection.
                mailMan.ConnectTimeout = 300;
                // Both branches close the SMTP connection and dispose MailMan. Success stores a
                // fixed message; failure stores the component's error text with single quotes
                // removed.
                if (mailMan.SendEmail(email))
                {
                    mailMan.CloseSmtpConnection();
                    mailMan.Dispose();
                    strResult = "E-Mail has been sent successfully.";
                }
                else
                {
                    strResult = mailMan.LastErrorText.Replace("'", "");
                    mailMan.CloseSmtpConnection();
                    mailMan.Dispose();
                }


                System.Net.Mail.MailMessage m = new System.Net.Mail.MailMessage();
                // MailAddressCollection.Add parses comma-separated lists, so semicolons are turned
                // into commas first.
                m.To.Add(emailTo.Replace(';', ','));
                m.From = new System.Net.Mail.MailAddress(emailFrom, sDisplayName);
                m.Subject = subject;
                m.Body = content;
                m.Headers.Add("Message-Id", newMessageId);
                m.IsBodyHtml = true;
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                smtp.UseDefaultCredentials = false;
                smtp.Host = emailServer;
                smtp.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                {
                    smtp.EnableSsl = true;
                }
                // The port is changed only when a non-blank value is given; otherwise the client
                // keeps its default.
                if (smtpPort.Trim() != "")
                {
                    smtp.Port = FunctionClassObj.StringToInt(smtpPort.Trim());
                }
            
            }
        }
        catch (Exception ex)
        {
            strResult = ex.Message;
        }
        // Writes the send outcome, or the caught exception message, straight into the page.
        Response.Write(strResult);
    }



    /// <summary>
    /// Returns the exception message on any failure and the success text otherwise. The success
    /// text also comes back when emailServer is empty, even though nothing is attempted then.
    /// </summary>
    public string SendMaila(string emailTo, string emailFrom, string subject, string content, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        try
        {
            if (!string.IsNullOrEmpty(emailServer))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                System.Net.Mail.MailMessage objMessage = new System.Net.Mail.MailMessage();
                objMessage.To.Add(emailTo); //to what address
                objMessage.From = new System.Net.Mail.MailAddress(emailFrom);
                objMessage.Subject = subject;
                objMessage.Body = content; //body
                objMessage.IsBodyHtml = true;
                System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();
                client.Host = emailServer;
                client.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                    client.EnableSsl = true;
                // A blank port falls back to 587. A non-numeric port makes Convert.ToInt32 throw,
                // and that message is returned by the catch below.
                if (smtpPort.Trim() == "")
                    client.Port = 587;
                else
                    client.Port = Convert.ToInt32(smtpPort);

                // Sends synchronously, so any SMTP error reaches the catch block before the lines
                // below run.
                client.Send(objMessage);
             
                objMessage.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnSuccess;
                // Notify if the delivery of the message fails
                objMessage.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure;
                // Notify if the delivery of the message is delayed
                objMessage.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.Delay;
                // Send to this address
                objMessage.Headers.Add("Disposition-Notification-To", "xyz@mail.example");
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
        return "E-Mail has been sent successfully.";

    }

    protected void grdview_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header, footer and pager rows are skipped; only data rows carry the "lnk" control and
        // bound coordinates.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            HyperLink hlink =
            (HyperLink)e.Row.FindControl("lnk");

            // Builds a maps query of the form "lat,long"; a row with Latitude 12.5 and Longitude
            // 77.6 links to q=12.5,77.6.
            hlink.NavigateUrl = "http://maps.google.com/maps?q=" + DataBinder.Eval(e.Row.DataItem, "Latitude").ToString() + "," + DataBinder.Eval(e.Row.DataItem, "Longitude").ToString();



        }
    }
    /// <summary>
    /// Filled by the user query in Page_Load.
    /// </summary>
    DataTable dt;

    #region "Certificate using"

    public void validatecert()
    {
        try
        {

            var request = (HttpWebRequest)WebRequest.Create("https://localhost/test.aspx");
            // Sets the validation callback on this request only, so server certificates for other
            // requests are not checked by it.
            request.ServerCertificateValidationCallback = CertificateValidationCallBack;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var cert = Server.MapPath("client.pfx");
            byte[] certData = System.IO.File.ReadAllBytes(cert);




            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2();
            // MachineKeySet puts the private key in the machine key store rather than the user
            // profile, and PersistKeySet keeps it after the certificate object is released.
            certificate.Import(certData, "YOUR_CERTIFICATE_PASSWORD", System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.MachineKeySet | System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.PersistKeySet);

            request.ClientCertificates.Add(certificate);

            var response = (HttpWebResponse)request.GetResponse();

            var stream = response.GetResponseStream();

            // Writes the body to copy.html in the application folder, replacing any earlier copy.
            using (var fileStream = System.IO.File.Create(Server.MapPath("copy.html")))
            {
                stream.CopyTo(fileStream);
            }

        }
        catch (WebException ex)
        {
            // An HTTP error status still carries a body; it is read and written to the page. A
            // WebException with no response, such as a connection failure, is dropped silently.
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        string error = reader.ReadToEnd();
                        Response.Write(error);
                    }
                }
            }
        }
        catch (Exception)
        {
            // Re-throws with the original stack trace intact, so non-web failures reach the
            // caller.
            throw;
        }

    }


    /// <summary>
    /// Requests a local page with a client certificate attached and saves the body to the same
    /// copy.html that validatecert writes.
    /// </summary>
    public void vali()
    {
        var request = (HttpWebRequest)WebRequest.Create("http://localhost:54825/test.aspx");

        var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2("", "");
        request.ClientCertificates.Add(certificate);

        var response = (HttpWebResponse)request.GetResponse();

        var stream = response.GetResponseStream();

        using (var fileStream = System.IO.File.Create(Server.MapPath("copy.html")))
        {
            stream.CopyTo(fileStream);
        }

    }

    /// <summary>
    /// Accepts the server certificate only when no policy errors are reported; every other path
    /// through the method returns false.
    /// </summary>
    private static bool CertificateValidationCallBack(
    object sender,
    System.Security.Cryptography.X509Certificates.X509Certificate certificate,
    System.Security.Cryptography.X509Certificates.X509Chain chain,
    System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        // If the certificate is a valid, signed certificate, return true.
        if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
        {
            return true;
        }

        // If there are errors in the certificate chain, look at each error to determine the cause.
        if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) != 0)
        {
            if (chain != null && chain.ChainStatus != null)
            {
                foreach (System.Security.Cryptography.X509Certificates.X509ChainStatus status in chain.ChainStatus)
                {
                    // Self-signed certificates with an untrusted root are skipped here. 
                    if ((certificate.Subject == certificate.Issuer) &&
                       (status.Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.UntrustedRoot))
                    {
                        continue;
                    }
                    else
                    {
                        if (status.Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.NoError)
                        {
                            // If there are any other errors in the certificate chain, the certificate is invalid,
                            // so the method returns false.
                            return false;
                        }
                    }
                }
            }

            // When processing reaches this line, the certificate chain still has errors 
            // and is not trusted, so return false.
            return false;
        }
        else
        {
            // In all other cases, return false.
            return false;
        }
    }

    #endregion "Certificate using"


    #region "CPU performance"
    /// <summary>
    /// Gives this process's share of the user plus kernel time reported by GetSystemTimes, measured
    /// between successive calls spaced at least 250 ms apart.
    /// </summary>
    private class CpuUsage
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetSystemTimes(out FILETIME lpIdleTime, out FILETIME lpKernelTime, out FILETIME lpUserTime);

        /// <summary>
        /// System time snapshots from the last successful sample; each new reading is measured as
        /// the difference from these.
        /// </summary>
        private FILETIME _prevSysKernel, _prevSysUser;
        private TimeSpan _prevProcTotal;

        /// <summary>
        /// The last computed percentage; it stays -1 until two samples have been taken.
        /// </summary>
        private short _cpuUsage;
        private DateTime _lastRun;
        /// <summary>
        /// Counts callers that are inside GetUsage at the same time; only the caller that raises it
        /// to 1 takes a sample.
        /// </summary>
        private long _runCount;

        public CpuUsage()
        {
            // -1 marks that no reading exists yet, and DateTime.MinValue marks that no sample has
            // been taken.
            _cpuUsage = -1;
            _lastRun = DateTime.MinValue;
            _prevSysUser.dwHighDateTime = _prevSysUser.dwLowDateTime = 0;
            _prevSysKernel.dwHighDateTime = _prevSysKernel.dwLowDateTime = 0;
            _prevProcTotal = TimeSpan.MinValue;

            _runCount = 0;
        }

        public short GetUsage()
        {
            short cpuCopy = _cpuUsage;
            // Concurrent callers that see a count above 1 skip sampling and return the cached
            // value, so the snapshot fields are updated by one thread at a time.
            if (Interlocked.Increment(ref _runCount) == 1)
            {
                // Calls less than 250 ms after the last sample return the cached value without
                // taking new readings.
                if (!EnoughTimePassed)
                {
                    Interlocked.Decrement(ref _runCount);
                    return cpuCopy;
                }

                FILETIME sysIdle, sysKernel, sysUser;
                TimeSpan procTime;

                Process p = Process.GetCurrentProcess();
                procTime = p.TotalProcessorTime;

                if (!GetSystemTimes(out sysIdle, out sysKernel, out sysUser))
                {
                    Interlocked.Decrement(ref _runCount);
                    return cpuCopy;
                }

                // The first sample only stores baselines, because there is nothing earlier to
                // subtract from.
                if (!IsFirstRun)
                {
                    ulong sysKernelDiff = SubtractTimes(sysKernel, _prevSysKernel);
                    ulong sysUserDiff = SubtractTimes(sysUser, _prevSysUser);

                    ulong sysTotal = sysKernelDiff + sysUserDiff;
                    long procTotal = procTime.Ticks - _prevProcTotal.Ticks;
                    // A zero system delta would divide by zero, so the previous value is kept
                    // instead.
                    if (sysTotal > 0)
                    {
                        // For example, kernel and user deltas of 600 and 400 ticks with a process
                        // delta of 250 give 100 * 250 / 1000 = 25.
                        _cpuUsage = (short)((100.0 * procTotal) / sysTotal);
                    }
                }

                _prevProcTotal = procTime;
                _prevSysKernel = sysKernel;
                _prevSysUser = sysUser;

                // Recording the time here ends the first run and restarts the 250 ms spacing.
                _lastRun = DateTime.Now;

                cpuCopy = _cpuUsage;
            }
            // Balances the increment above on this path, matching the early-return paths that
            // decrement before returning.
            Interlocked.Decrement(ref _runCount);
            return cpuCopy;
        }

        private ulong SubtractTimes(FILETIME a, FILETIME b)
        {
            // Each half is cast to uint first so a negative int low word is not sign-extended;
            // high 1 and low 5 give 4294967301.
            ulong aInt = ((ulong)(uint)a.dwHighDateTime << 32) | (uint)a.dwLowDateTime;
            ulong bInt = ((ulong)(uint)b.dwHighDateTime << 32) | (uint)b.dwLowDateTime;
            return aInt - bInt;
        }

        private bool EnoughTimePassed
        {
            get
            {
                const int minimumElapsedMS = 250;
                TimeSpan sinceLast = DateTime.Now - _lastRun;
                // Because _lastRun starts at DateTime.MinValue, the very first call always passes
                // this check.
                return sinceLast.TotalMilliseconds > minimumElapsedMS;
            }
        }

        private bool IsFirstRun
        {
            get { return (_lastRun == DateTime.MinValue); }
        }
    }

    #endregion "CPU performance"

}
