/*
 * Sends a "hot alert" email for one survey record, on a page meant to close itself afterwards.
 * Page_Load reads Pid and MasterId from the query string and loads the latest log row. It carries
 * on only if that row is marked complete, then has SQL flag whether any rating falls in 1–6. If
 * flagged, it looks up recipients in a mapping table, fills template 16's ##Column## placeholders
 * from the master and log rows, and passes everything to SendEmail, which sends with the process's
 * default account and logs the result. SendSMS is a separate helper that Page_Load does not call.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class LANROMEX_LanromexHotAlertmail : System.Web.UI.Page
{
    /// <summary>
    /// Recipient addresses are filled by Page_Load from the mapping row. They keep their empty
    /// defaults when no mapping row matches.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    String To = "";
    String RegionalSalesManager = "";
    String DealerPrincipal = "";
    String Divisional_Operations_Manager = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // This default only matters inside the branch below. If either query value is missing
            // or not positive, the page does nothing but close.
            string pid = "210";
            if ((Request.QueryString["Pid"] != null) && FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) > 0)
                if ((Request.QueryString["MasterId"] != null) && FunciotnClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) > 0)
                { 
                    // pid keeps the raw query text, so later string checks see it unparsed. For
                    // example, Pid=0210 passes the numeric check above but matches neither "210"
                    // nor "190", so no email is sent.
                    pid = Request.QueryString["Pid"];
                    String Id = Request.QueryString["MasterId"];
                    DataTable dtLog;
                    // The log table name comes from the process id, so Pid 190 reads
                    // Process_190_Log. TOP 1 with ORDER BY Log_Id DESC takes the most recent log
                    // entry for the record.
                    dtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(pid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(Id) + " ORDER BY Log_Id DESC");

                    string sCallStatus = "";
                    if (dtLog.Rows.Count > 0)
                    {
                        // Only the newest log row's status decides whether an alert can go out.
                        sCallStatus = dtLog.Rows[0]["CallStatus"].ToString();
                    }

                    DataTable dtData = new DataTable();

                    if (pid == "210" || pid == "190")
                    {
                        if (dtLog.Rows.Count > 0)
                        {
                            // "Complete" is matched ignoring case, while "Validated" must match
                            // exactly, since string.Compare without the flag is case-sensitive.
                            if (string.Compare(sCallStatus, "Complete", true) == 0 || string.Compare(sCallStatus, "Validated") == 0)
                            {
                                DataTable dtModel;

                                if (pid == "190")
                                {
                                    // HotAlert is 'Yes' when any listed rating is the text '1' to
                                    // '6', or when JDP_Time_Promise or FRFT is 'No'. Selecting *
                                    // alongside it lets every master column, HotAlert included,
                                    // serve as a template placeholder.
                                    dtModel = FunciotnClassObj.GetData("SELECT CASE WHEN  ServiceExperience IN ('1','2','3','4','5','6') OR PerformanceSA2 IN('1', '2', '3', '4', '5', '6') OR Promise_Delievery_Time IN('1', '2', '3', '4', '5', '6') OR Cleanliness IN('1', '2', '3', '4', '5', '6') OR Service_Process IN('1', '2', '3', '4', '5', '6') OR Dealer_Facility IN('1', '2', '3', '4', '5', '6') OR Quality_Of_Service IN('1', '2', '3', '4', '5', '6') Or JDP_Time_Promise = 'No' OR FRFT = 'No' THEN 'Yes' ELSE 'No' END HotAlert,* FROM Process_190_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Id) + "");
                                    // If no master row exists, Rows[0] throws and the catch block
                                    // writes the message instead.
                                    if (dtModel.Rows[0]["HotAlert"].ToString() == "No")
                                        return;

                                    // Single quotes in the dealer code are doubled so the value
                                    // stays one SQL string literal.
                                    DataTable DtMapping = FunciotnClassObj.GetData("SELECT * FROM PROCESS_263_MASTER WHERE DEALERS_CODE='" + dtModel.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                                    dtData = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=16");
                                    if (DtMapping.Rows.Count > 0)
                                    {
                                        To = DtMapping.Rows[0]["Service_GM"].ToString();
                                        // To joins the two addresses with a comma. For example,
                                        // "a@x" and "b@x" give "a@x,b@x". When the first is empty,
                                        // To is just the second.
                                        if (To != "" && DtMapping.Rows[0]["Service_Head_Email"].ToString() != "")
                                            To = To + "," + DtMapping.Rows[0]["Service_Head_Email"].ToString();
                                        else if (To == "" && DtMapping.Rows[0]["Service_Head_Email"].ToString() != "")
                                            To = To + DtMapping.Rows[0]["Service_Head_Email"].ToString();
                                        // These three end up as CC recipients. An empty
                                        // DealerPrincipal later stops the send entirely.
                                        RegionalSalesManager = DtMapping.Rows[0]["Service_Regional_Service_Manager_Email"].ToString();
                                        DealerPrincipal = DtMapping.Rows[0]["Dealer_Principal__Service_E_mail"].ToString();
                                        Divisional_Operations_Manager = DtMapping.Rows[0]["Divisional_Operations_Manager"].ToString();

                                    }
                                }
                                else
                                {
                                    // This branch handles process 210 with its own rating columns;
                                    // unlike 190, it has no 'No' conditions.
                                    dtModel = FunciotnClassObj.GetData("SELECT Case WHEN (Overall_Experience IN ('1','2','3','4','5','6') OR  Dealer_Experience IN('1', '2', '3', '4', '5', '6') OR SalesPerson_Overall IN('1', '2', '3', '4', '5', '6') OR Dealer_Facility IN('1', '2', '3', '4', '5', '6') OR Purchase_Paperwork IN('1', '2', '3', '4', '5', '6') OR Delievery_Timing_Score IN('1', '2', '3', '4', '5', '6') OR Experience_Taking_Delivery IN('1', '2', '3', '4', '5', '6') or Dealership_Website in ('1', '2', '3', '4', '5', '6') or Test_Drive_Experience in ('1','2','3','4','5','6') or Dealer_Staff in ('1','2','3','4','5','6') or Dealer_Facility1 in ('1','2','3','4','5','6') or Dealer_Facility2 in ('1','2','3','4','5','6') or Deal in ('1','2','3','4','5','6')  ) THEN 'Yes' ELSE 'No' END HotAlert,* FROM Process_210_master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Id) + "");
                                    if (dtModel.Rows[0]["HotAlert"].ToString() == "No")
                                        return;

                                    // The mapping row is found by matching the master's panda_code
                                    // against Panda_Code_Sale.
                                    DataTable DtMapping = FunciotnClassObj.GetData("SELECT * FROM PROCESS_273_MASTER WHERE Panda_Code_Sale='" + dtModel.Rows[0]["panda_code"].ToString().Replace("'", "''") + "'");
                                    dtData = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=16");
                                    if (DtMapping.Rows.Count > 0)
                                    {
                                        To = DtMapping.Rows[0]["Sales_GM_Email"].ToString();
                                        if (To != "" && DtMapping.Rows[0]["Sales_Head_Email"].ToString() != "")
                                            To = To + "," + DtMapping.Rows[0]["Sales_Head_Email"].ToString();
                                        else if (To == "" && DtMapping.Rows[0]["Sales_Head_Email"].ToString() != "")
                                            To = To + DtMapping.Rows[0]["Sales_Head_Email"].ToString();
                                        RegionalSalesManager = DtMapping.Rows[0]["Sales_RSM_Email"].ToString();
                                        DealerPrincipal = DtMapping.Rows[0]["Dealer_Principal_Sales_Email"].ToString();
                                        Divisional_Operations_Manager = DtMapping.Rows[0]["Divisional_Operations_Manager_Email"].ToString();
                                    }
                                }
           

                                string EmailConent = string.Empty, EmailSubject = string.Empty,EmailCC="";

                                // With no template row, the subject stays empty, and the check
                                // below skips sending.
                                if (dtData.Rows.Count > 0)
                                {
                                    EmailConent = dtData.Rows[0]["Email_Content"].ToString();
                                    EmailSubject = dtData.Rows[0]["Email_Subject"].ToString();
                                }

                                // Sending needs both a dealer principal address and a subject. An
                                // empty To does not stop it.
                                if (!string.IsNullOrEmpty(DealerPrincipal) && !string.IsNullOrEmpty(EmailSubject))
                                {
                                    // Master columns are substituted first and log columns second.
                                    // So a placeholder naming a column present in both tables,
                                    // such as ##Master_Id##, takes the master value.
                                    foreach (DataColumn dc in dtModel.Columns)
                                    {
                                        EmailSubject = EmailSubject.Replace("##" + dc.ColumnName + "##", dtModel.Rows[0][dc.ColumnName].ToString());
                                        EmailConent = EmailConent.Replace("##" + dc.ColumnName + "##", dtModel.Rows[0][dc.ColumnName].ToString());
                                    }
                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        EmailSubject = EmailSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                        EmailConent = EmailConent.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                    }



                                    // The CC list joins the regional manager, dealer principal and
                                    // divisional manager, skipping empty ones. For example, an
                                    // empty regional manager gives "dp,dom".
                                    if (RegionalSalesManager != "")
                                    {
                                        EmailCC = RegionalSalesManager;
                                    }
                                    if (DealerPrincipal != "")
                                    {
                                        if (EmailCC != "")
                                            EmailCC = EmailCC + "," + DealerPrincipal;
                                        else
                                            EmailCC = DealerPrincipal;
                                    }
                                    if (Divisional_Operations_Manager != "")
                                    {
                                        if (EmailCC != "")
                                            EmailCC = EmailCC + "," + Divisional_Operations_Manager;
                                        else
                                            EmailCC = Divisional_Operations_Manager;
                                    }
                                    // The stored template content is HTML-decoded before sending.
                                    // The agent name comes from the newest log row.
                                    SendEmail(pid, To, EmailCC, EmailSubject, Server.HtmlDecode(EmailConent), dtLog.Rows[0]["Agent_Name"].ToString());
                                }
                            }
                        }
                    }
                }
        }
        catch (Exception ex)
        {
            // Any error in the flow above is written to the response rather than rethrown.
            Response.Write("<Br>"+ex.Message);
        }
        finally
        {
            // The finally block also runs after the early returns for a 'No' HotAlert. The
            // window-close script is therefore registered on every path.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
    }
    /// <summary>
    /// Looks up the process's default email account and sends through FunciotnClass.SendMail with
    /// that account's SMTP settings. Either way it writes a log entry and prints a status line.
    /// </summary>
    public void SendEmail(String Pid, String emailID, String emailCc, String Email_Subject, String emailTemplate, String sAgentName)
    {
        DataTable dtCrd = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Process_Id = " + FunciotnClassObj.StringToInt(Pid) + " AND isDefault = 1");
        if (dtCrd.Rows.Count > 0)
        {
            // The SSL flag is parsed with Convert.ToBoolean. "True" or "False" in any case works;
            // other text throws FormatException, which reaches Page_Load's catch.
            string scrStatus = FunciotnClassObj.SendMail(emailID, emailCc, "", dtCrd.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate,dtCrd.Rows[0]["SMTP_Server"].ToString(), dtCrd.Rows[0]["User_Name"].ToString(), dtCrd.Rows[0]["Password"].ToString(), dtCrd.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtCrd.Rows[0]["SMTP_isSSL"].ToString()));
            // The logged recipients are To and CC joined by a comma, so an empty CC leaves a
            // trailing comma.
            FunciotnClassObj.generateEMailLog(dtCrd.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, scrStatus, sAgentName, dtCrd.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + scrStatus);
        }
        else
        {
            // With no default account, the log gets only the To list, an empty sender and account
            // id "0".
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");

        }
    }
    /// <summary>
    /// Sends an SMS using the process's Authentication_String as the account. If that value is
    /// empty, the error is only logged.
    /// </summary>
    public void SendSMS(string Pid, string phoneNo, string sSMSMessage)
    {
        string sUserName = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Pid) + "'");
        if (!string.IsNullOrEmpty(sUserName))
        {
            // The phone number goes through StringToDecimal and back to text, and the same
            // normalized form is logged.
            string retMsg = FunciotnClassObj.SendSMS(sUserName, FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage);
            // Apostrophes are removed from the logged message text. Agent name and campaign come
            // from session state, not from the request.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), retMsg.Trim(), Convert.ToString(Session["Agent_Name"]), Pid, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>SMS Send Status : " + retMsg);
        }
        else
        {
            // This branch logs Session["pid"] as the process, while the success branch logs the
            // Pid argument.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), "Error sending SMS : no account is configured to send SMS from this processs.", Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>Invalid Setting");
        }

    }
}
