/*
 * Handles a request that carries a process id, record id, project name, sub disposition and
 * callback date, and turns it into a ticket plus an email. It loads the record's master row, its
 * newest log row, the project's email address and the sub disposition's email template. If any of
 * these is missing, it reports the first missing one and stops. Otherwise it fills the template's
 * ##Column## placeholders, inserts a ticket row, writes a ticket action log entry and sends the
 * mail through SendEmail. After a one second pause it registers a script that closes the window.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public partial class AfterSaveURlRalridor : System.Web.UI.Page
{
    /// <summary>
    /// Helper object shared by Page_Load and SendEmail; every query, the mail send and both logs go
    /// through it.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string sProcessId;
            
            //Read Process Id
            if (Request.QueryString["Pid"] != null)
            {
                sProcessId = Request.QueryString["Pid"].ToString();
            }
            else
            {
                Response.Write("Error : Pid Required");
                // A missing parameter only writes an error; processing carries on with this
                // default, and the empty-table checks further down then decide the outcome.
                sProcessId = "0";
            }

            //Read Record_Id
            string sRecordId;
            if (Request.QueryString["MasterId"] != null)
            {
                sRecordId = Request.QueryString["MasterId"].ToString();
            }
            else
            {
                Response.Write("Error : MasterId Required");
                sRecordId = "0";
            }

            string sProjectName;
            if (Request.QueryString["ProjectName"] != null)
            {
                sProjectName = Request.QueryString["ProjectName"].ToString();
            }
            else
            {
                Response.Write("Error : Project Name Required");
                sProjectName = "";
            }

            string sDisposition;
            if (Request.QueryString["Disposition"] != null)
            {
                sDisposition = Request.QueryString["Disposition"].ToString();
            }
            else
            {
                Response.Write("Error : Disposition Required");
            }

            string sSubDisposition;
            if (Request.QueryString["SubDisposition"] != null)
            {
                sSubDisposition = Request.QueryString["SubDisposition"].ToString();
            }
            else
            {
                Response.Write("Error : SubDisposition Required");
                sSubDisposition = "";
            }

            string sCallBackDate;
            if (Request.QueryString["CallBackDate"] != null)
            {
                sCallBackDate = Request.QueryString["CallBackDate"].ToString();
            }
            else
            {
                Response.Write("Error : CallBackDate Required");
                sCallBackDate = "";
            }

            // The table name is built from the process id, so each process has its own Master and
            // Log tables; both ids pass through StringToInt before they are concatenated.
            DataTable dtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(sProcessId) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(sRecordId));
            // TOP 1 with ORDER BY Log_Id DESC picks the newest log entry for this record.
            DataTable dtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(sProcessId) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(sRecordId) + " ORDER BY Log_Id DESC");
            // Single quotes are doubled so the name stays inside the SQL string literal.
            string sEmailID = FunciotnClassObj.ExecuteScalarString("SELECT Email_Id FROM Project_Master WHERE Project_Name = '" + sProjectName.Replace("'", "''") + "'");

            // Joins the sub disposition to its email template; only the first matching row is used
            // later.
            DataTable dtMasterData = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Sub_Disposition_Master " +
                                                  "JOIN Email_Template ON Sub_Disposition_Master.Email_Template = Email_Template.Email_Template_Id " +
                                                  "WHERE Sub_Disposition_Master.Sub_Disposition = '" + sSubDisposition.Replace("'", "''") + "'");

            // The checks run in order, so a request reports at most one of these errors.
            if (dtMaster.Rows.Count == 0)
            {
                Response.Write("<br>Error : Master Data Required.");
            }
            else if (dtLog.Rows.Count == 0)
            {
                Response.Write("<br>Error : Log Data Required.");
            }
            else if (dtMasterData.Rows.Count == 0)
            {
                Response.Write("<br>Error : Email Not Configured to dispostion.");
            }
            else if (string.IsNullOrEmpty(sEmailID))
            {
                Response.Write("<br>Error : Email Not Configured for the project.");
            }
            else if ((dtMasterData.Rows.Count > 0) && (dtMaster.Rows.Count > 0) && (dtLog.Rows.Count > 0) && !string.IsNullOrEmpty(sEmailID))
            {
                string sEmailContent = dtMasterData.Rows[0]["Email_Content"].ToString();

                // Each placeholder value is double encoded. For example "a&b" becomes
                // "a&amp;amp;b", the HtmlDecode at the send step turns it into "a&amp;b", and the
                // HTML mail shows "a&b".
                sEmailContent = sEmailContent.Replace("##Phone_No##", EncodeTemplateValue(dtMaster.Rows[0]["Phone_No"].ToString()));
                sEmailContent = sEmailContent.Replace("##Master_Id##", EncodeTemplateValue(dtMaster.Rows[0]["Master_Id"].ToString()));
                sEmailContent = sEmailContent.Replace("##CallBackDate##", EncodeTemplateValue(sCallBackDate));
                // Every master column becomes a placeholder, followed by every log column. If both
                // tables have a column with the same name, the master value wins, because its
                // placeholder has already been replaced.
                foreach (DataColumn col in dtMaster.Columns)
                {
                    sEmailContent = sEmailContent.Replace("##" + col.ColumnName + "##", EncodeTemplateValue(dtMaster.Rows[0][col.ColumnName].ToString()));
                }
                foreach (DataColumn col in dtLog.Columns)
                {
                    sEmailContent = sEmailContent.Replace("##" + col.ColumnName + "##", EncodeTemplateValue(dtLog.Rows[0][col.ColumnName].ToString()));
                }
                // The login tied to the project's email account is used as the ticket's login,
                // assignee and assigner.
                string sLoginId = FunciotnClassObj.ExecuteScalarString("SELECT Login_Id FROM TMS_Email_Accounts " +
                                                                        "JOIN TMS_Login_Master ON TMS_Login_Master.Email_Id = TMS_Email_Accounts.Account_Id " +
                                                                        "WHERE TMS_Email_Accounts.Email_Id = '" + sEmailID.Replace("'", "''") + "'");

                // SELECT SCOPE_IDENTITY() in the same batch returns the new ticket's identity. The
                // body is stored still in its encoded form.
                string sNewTicketQuery = "INSERT INTO TMS_Ticket_Master ([Ticket_Prefix],[Ticket_Suffix],[Customer_Id],Process_Id,[Subject],[Body_Text],[Start_Date],[From],[To],[Start_Mode],Status_Id,Priority_Id,Queue_id,Login_Id,[Last_Updated_By],[Last_Updated_On],[isChecked],[Checked_By],[Checked_On],[isAssigned],[Assigned_To],[Assigned_By],[Assigned_On]) " +
                    "VALUES('','','1',0,'" + dtMasterData.Rows[0]["Email_Subject"].ToString().Replace("'", "''") + "','" + sEmailContent.Replace("'", "''") + "',GETDATE(),'TC','" + sEmailID.Replace("'", "''") + "','',4,1,1,"
                    + FunciotnClassObj.StringToInt(sLoginId) + ",0,GETDATE(),0,0,NULL,1," + FunciotnClassObj.StringToInt(sLoginId)
                    + "," + FunciotnClassObj.StringToInt(sLoginId) + ",GETDATE());SELECT SCOPE_IDENTITY()";

                // The ticket id stays a string; it is converted for the action log and appended to
                // the email subject as is.
                string iTicketId = FunciotnClassObj.ExecuteScalarString(sNewTicketQuery);

                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(iTicketId), 0, "New Ticket", "New Ticket generated successfully");

                // The subject gets the ticket id appended. The body is decoded once, and the agent
                // name comes from the newest log row.
                SendEmail(sProcessId, sEmailID, dtMasterData.Rows[0]["Email_Subject"].ToString() + " Ticket Id:-" + iTicketId, Server.HtmlDecode(sEmailContent), dtLog.Rows[0]["Agent_Name"].ToString());
            }
            else
            {
                Response.Write("<br>Error : Invalid Settings found.");
            }

            System.Threading.Thread.Sleep(1000);
            // Registers client script for the page that closes the browser window once the
            // response loads.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
        catch (Exception ex)
        {
            // Any exception ends processing, and only its message is written to the response.
            Response.Write("<Br>" + ex.Message);
        }
    }

    // The template text is HTML-encoded and decoded once before it is mailed as HTML,
    // so a value placed into it is encoded for both layers.
    private string EncodeTemplateValue(string value)
    {
        return Server.HtmlEncode(Server.HtmlEncode(value));
    }

    public void SendEmail(string Pid, string emailID, string Email_Subject, string emailTemplate, string sAgentName)
    {
        // Only the process's default account (isDefault = 1) is used, and only the first row if
        // several match.
        var data = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Process_Id = '" + FunciotnClassObj.StringToInt(Pid) + "' AND isDefault = 1");
        if (data.Rows.Count > 0)
        {
            // A fixed copy address is appended, making the recipient list comma separated.
            emailID = emailID + ",copy@tickets.example";
            // Convert.ToBoolean throws a FormatException unless SMTP_isSSL reads as "True" or
            // "False"; Page_Load's catch then reports that exception.
            string sResult = FunciotnClassObj.SendMail(emailID, data.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, data.Rows[0]["SMTP_Server"].ToString(), true, data.Rows[0]["User_Name"].ToString(), data.Rows[0]["Password"].ToString(), data.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(data.Rows[0]["SMTP_isSSL"].ToString()));

            // The log records the full recipient list, including the copy address, together with
            // the send result.
            FunciotnClassObj.generateEMailLog(data.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, sResult, sAgentName, data.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + sResult);
        }
        else
        {
            // With no default account nothing is sent, and nothing is written to the response.
            // Only a log entry with account id "0" is made.
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
        }
    }
}
