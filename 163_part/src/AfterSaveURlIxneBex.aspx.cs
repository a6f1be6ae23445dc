/*
 * Sends a follow-up email for a call outcome when the page loads, using the process id, master
 * record id, product name and disposition taken from the query string. For five listed
 * dispositions, it loads the master record and the newest log entry from per-process tables. It
 * then finds an email template whose subject equals the product name, fills its ##Column##
 * placeholders from both rows, and passes the result to SendEmail. SendEmail picks the process's
 * default mail account, sends, and records the outcome through the shared helper. Afterwards the
 * page waits a second and registers a script that closes the browser window.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class AfterSaveURlIxneBex : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper instance that runs every query, send and log call on the page, including those
    /// in SendEmail.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string sPid;
            if (Request.QueryString["Pid"] != null)
            {
                sPid = Request.QueryString["Pid"].ToString();
            }
            else
            {
                // A missing parameter does not stop the request; the default flows on, so later
                // queries use "0" or "" and end in the error branches below.
                Response.Write("Error : Pid Required");
                sPid = "0";
            }
            string sMasterId;
            if (Request.QueryString["MasterId"] != null)
            {
                sMasterId = Request.QueryString["MasterId"].ToString();
            }
            else
            {
                Response.Write("Error : MasterId Required");
                sMasterId = "0";
            }
            string sProductName;
            if (Request.QueryString["ProductName"] != null)
            {
                sProductName = Request.QueryString["ProductName"].ToString();
            }
            else
            {
                Response.Write("Error : Product Name Required");
                sProductName = "";
            }
            string sDisposition;
            if (Request.QueryString["Disposition"] != null)
            {
                sDisposition = Request.QueryString["Disposition"].ToString();
            }
            else
            {
                Response.Write("Error : Disposition Required");
                sDisposition = "";
            }


            // The comparison is exact and case-sensitive; any other disposition, including "" from
            // a missing parameter, skips the email but still reaches the close script.
            if (sDisposition == "Not Interested" || sDisposition == "Hang Up by Customer" || sDisposition == "Hot Leads" || sDisposition == "Future Prospects" || sDisposition == "Concern Person Not Available")
            {
                DataTable dtCustomerData;
                // The table name is built from Pid, so Pid "7" reads Process_7_Master; each
                // process has its own master and log tables.
                dtCustomerData = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(sPid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId) + "");

                DataTable dtLogData;
                // TOP 1 with Log_Id descending selects the newest log entry for this master
                // record.
                dtLogData = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(sPid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId) + " ORDER BY Log_Id DESC");

                string strEmailId;
                // The row-count guard gives "" for a missing master row instead of an index error,
                // since this runs before the checks below.
                strEmailId = dtCustomerData.Rows.Count > 0 ? dtCustomerData.Rows[0]["Email"].ToString() : "";

                DataTable dtEmailTemplateDetails;
                dtEmailTemplateDetails = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Subject = '" + sProductName.Replace("'", "''") + "'");

                // The checks run in this order, so only the first failing condition is reported.
                if (dtCustomerData.Rows.Count == 0)
                {
                    Response.Write("<br>Error : Master Data Required.");
                }
                else if (dtLogData.Rows.Count == 0)
                {
                    Response.Write("<br>Error : Log Data Required.");
                }
                else if (dtEmailTemplateDetails.Rows.Count == 0)
                {
                    Response.Write("<br>Error : Email Not Configured to dispostion.");
                }
                else if (string.IsNullOrEmpty(strEmailId))
                {
                    Response.Write("<br>Error : Email Not Configured for the project.");
                }
                else if (dtEmailTemplateDetails.Rows.Count > 0 && dtCustomerData.Rows.Count > 0 && dtLogData.Rows.Count > 0 && !string.IsNullOrEmpty(strEmailId))
                {
                    string strEmailContent;
                    strEmailContent = dtEmailTemplateDetails.Rows[0]["Email_Content"].ToString();

                    strEmailContent = strEmailContent.Replace("##Phone_No##", dtCustomerData.Rows[0]["Phone_No"].ToString());
                    strEmailContent = strEmailContent.Replace("##Master_Id##", dtCustomerData.Rows[0]["Master_Id"].ToString());

                    // Each master column replaces its ##Name## placeholder, so a column City
                    // holding Pune turns ##City## into Pune; master columns are applied before log
                    // columns, so a name found in both tables takes the master value.
                    foreach (DataColumn dcolumn in dtCustomerData.Columns)
                    {
                        strEmailContent = strEmailContent.Replace("##" + dcolumn.ColumnName + "##", dtCustomerData.Rows[0][dcolumn.ColumnName].ToString());
                    }

                    foreach (DataColumn dLogcolumn in dtLogData.Columns)
                    {
                        strEmailContent = strEmailContent.Replace("##" + dLogcolumn.ColumnName + "##", dtLogData.Rows[0][dLogcolumn.ColumnName].ToString());
                    }

                    // The content is HTML-decoded after substitution, so encoded markup stored in
                    // the template is sent as real markup; the agent name from the log row goes to
                    // the email log.
                    SendEmail(sPid, strEmailId, dtEmailTemplateDetails.Rows[0]["Email_Subject"].ToString(), Server.HtmlDecode(strEmailContent), dtLogData.Rows[0]["Agent_Name"].ToString());

                }
                else
                {
                    Response.Write("<br>Error : Invalid Settings found.");
                }

            }

            // Runs whether or not an email was sent, but not after an exception, because the catch
            // block skips the close script.
            System.Threading.Thread.Sleep(1000);
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
        catch (Exception ex)
        {
            // Any exception, such as Convert.ToBoolean rejecting the SSL column value, is written
            // to the page.
            Response.Write("<Br>" + ex.Message);
        }
    }


    /// <summary>
    /// Uses the first row found for the process with isDefault = 1 and records the outcome through
    /// generateEMailLog in both branches.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string Email_Subject, string emailTemplate, string sAgentName)
    {
        DataTable dt_EmailAccount;
        dt_EmailAccount = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Process_Id = '" + FunciotnClassObj.StringToInt(Pid) + "' AND isDefault = 1");
        if (dt_EmailAccount.Rows.Count > 0)
        {
            // The SSL flag string must parse as "True" or "False", ignoring case, or
            // Convert.ToBoolean throws; the text that SendMail returns is logged and echoed.
            string strResponse = FunciotnClassObj.SendMail(emailID, dt_EmailAccount.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dt_EmailAccount.Rows[0]["SMTP_Server"].ToString(), true, dt_EmailAccount.Rows[0]["User_Name"].ToString(), dt_EmailAccount.Rows[0]["Password"].ToString(), dt_EmailAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dt_EmailAccount.Rows[0]["SMTP_isSSL"].ToString()));
            FunciotnClassObj.generateEMailLog(dt_EmailAccount.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, strResponse, sAgentName, dt_EmailAccount.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + strResponse);
        }
        else
        {
            // With no account, the log gets an empty sender, account id "0" and a fixed error
            // text; nothing is written to the response.
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
        }
    }

}
