/*
 * Sends SMS and email notifications after a call record is saved. It reads a process number and a
 * record id from the query string, loads that record's master row and its newest log row, and
 * branches on the process number and the call status. Each branch fills text templates stored in
 * the database with row values and sends the results to the customer, the dealer's contacts or
 * escalation contacts. Page_Load holds all the branching and writes progress lines into the
 * response. It hands each message to SendEmail or SendSMS, which log every attempt, and the field
 * AgentName must be set in Page_Load before any SMS is logged.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Net;
using System.IO;


public partial class AfterSaveURlDrabetixSendEmail : System.Web.UI.Page
{
    /// <summary>
    /// Process number whose master table holds one row per dealer and department, with contact
    /// names, mobiles and email columns. It is spliced straight into table names, so with "206"
    /// every dealer lookup reads Process_206_Master.
    /// </summary>
    public string DealerSearchProcessId = "206";
    /// <summary>
    /// Filled from the newest log row in Page_Load and later written into every SMS log entry by
    /// SendSMS. It stays empty when the record has no log row.
    /// </summary>
    public String AgentName = "";
    /// <summary>
    /// Read only by SendSMS, which converts it with StringToInt and stores the result in the SMS
    /// log entry.
    /// </summary>
    public string CampaignId = "";
    /// <summary>
    /// One helper instance shared by every method here. It serves the SQL queries and scalar
    /// lookups, the string-to-number conversions, the SMS gateway call and the email and SMS
    /// logging.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Entry point for all work on the page. Every notification path starts here and runs only
    /// during this one request, in the order the branches appear.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Starting value only: inside the guarded block it is replaced by the query-string value,
        // so the page never acts on "182" unless the caller sent it.
        string Pid = "182";
        // Nothing happens and the response stays empty unless Pid is present and StringToInt gives
        // a positive number. For example, Pid=184 passes and Pid=0 does not. The branches below
        // compare the raw text, not the number, so a value must be written exactly as "182",
        // "184", "200" or "203" to reach any of them.
        if (((Request.QueryString["Pid"] != null) && (FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) > 0)))
        {
            if (Request.QueryString["Pid"] != null)
                Pid = Request.QueryString["Pid"].ToString();
            else
            {
                Response.Write("Error : Pid Required");
                Pid = "0";
            }

            // Record id of the call. Unlike Pid, a missing Master_Id does not stop the page: an
            // error line is written and processing continues with "0".
            string masterId;
            if (Request.QueryString["Master_Id"] != null)
                masterId = Request.QueryString["Master_Id"].ToString();
            else
            {
                Response.Write("Error : MasterId Required");
                masterId = "0";
            }
            


            // The table name is built from the process number: Pid 184 reads Process_184_Master.
            // Both values go through StringToInt before concatenation, so only integers reach this
            // SQL text. The resulting DtMaster is the main source of placeholder values in every
            // template below.
            DataTable DtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(masterId));



            // Takes only the newest log entry for the record, chosen as the highest Log_Id. Every
            // template below is also filled from this single row, so the latest call outcome
            // decides both the branch and the message text.
            DataTable DtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(masterId) + " ORDER BY Log_Id DESC");
            // CallStatus, ASM_Contacted and ReasonforCSnotContacted default to empty strings. When
            // the record has no log row, every status comparison below is false, and no lead or
            // complaint message is sent.
            string CallStatus = "";
            string ASM_Contacted = "";
            String ReasonforCSnotContacted = "";


            if (DtLog.Rows.Count > 0)
            {
                // Sets the page-level field, so later SendSMS calls can log which agent produced
                // the call.
                AgentName = DtLog.Rows[0]["Agent_Name"].ToString();
                CallStatus = DtLog.Rows[0]["CallStatus"].ToString();

                // The ASM contact flag exists only on the 184 log table, so it is read for that
                // process only. Convert.ToString turns a database null into an empty string, which
                // then fails the "NO" test.
                if (FunciotnClassObj.StringToInt(Pid) == 184)
                {
                    ASM_Contacted = Convert.ToString(DtLog.Rows[0]["ASM_Contacted"]);
                    ReasonforCSnotContacted = "";
                }
            }

            // Lead path. It needs process text "182" exactly, a status equal to "qualified"
            // ignoring case, and an existing master row. Both an email and an SMS to the customer
            // may follow, each depending on its own template being found.
            if ((Pid == "182") && ((CallStatus.ToLower() == "qualified") && (DtMaster.Rows.Count > 0)))
            {
                // The customer's phone and email address come from the master row and serve as the
                // SMS and email destinations in this branch.
                string Phone_No = DtMaster.Rows[0]["Phone_No"].ToString();
                string toEmail = DtMaster.Rows[0]["Email_Address"].ToString();

                FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + DtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "'");
                // Mobile of the assigned dealer's CRM contact, found by the master row's
                // Assign_Dealer_Code. Single quotes are doubled, so a code such as O'Neil becomes
                // O''Neil inside the SQL literal. The value fills the ##Dealer_Contact_Number##
                // and <<Dealer_Contact_Number>> markers.
                string Dealer_Contact_Mobile_No = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + DtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "'");
                // The brand value is read here; templates still receive the Brand column through
                // the column loops below if they contain ##Brand##.
                string brandname = (DtMaster.Rows[0]["Brand"].ToString());

                DataTable dt = new DataTable();
                // Customer-facing lead email template, picked by the Main_Type and Email_To_Type
                // pair through a join to the template master. If several rows match, only the
                // first one returned is used.
                dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                string emailTemplate=string.Empty;
                string emailSubject= string.Empty;
                if (dt.Rows.Count > 0)
                {
                    emailTemplate = dt.Rows[0]["Email_Content"].ToString();
                    emailSubject = dt.Rows[0]["Email_Subject"].ToString();
                }
                // Email goes out only when the customer has an address and a template with a
                // non-empty subject was found. A missing template leaves the subject empty, which
                // skips the email silently.
                if (!string.IsNullOrEmpty(toEmail) && !string.IsNullOrEmpty(emailSubject))
                {
                    // Fixed markers are replaced first, then every master column and every log
                    // column in turn. Because master columns are applied before log columns, a
                    // name present in both tables, such as Master_Id, takes its master value. Once
                    // a marker is replaced, the log pass finds nothing left to replace.
                    emailSubject = emailSubject.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                    emailSubject = emailSubject.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                    emailTemplate = emailTemplate.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                    emailTemplate = emailTemplate.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                    emailTemplate = emailTemplate.Replace("##Dealer_Contact_Number##", Dealer_Contact_Mobile_No);
                    // Generic fill: any ##ColumnName## marker in the subject or body becomes that
                    // column's value from the master row. Null cells become empty text through
                    // ToString.
                    foreach (DataColumn column in DtMaster.Columns)
                    {
                        emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                        emailTemplate = emailTemplate.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                    }
                    foreach (DataColumn column in DtLog.Columns)
                    {
                        emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                        emailTemplate = emailTemplate.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                    }

                    // Calls the six-argument overload, so the email has no CC and no BCC.
                    // HtmlDecode turns stored entities such as &lt;p&gt; back into tags before the
                    // body is sent as HTML.
                    SendEmail(Pid, toEmail, "", emailSubject, Server.HtmlDecode(emailTemplate), DtLog.Rows[0]["Agent_Name"].ToString());
                }
                // SMS templates use <<Name>> markers instead of ##Name##. The same join pattern
                // selects the customer lead SMS text, and the emailTemplate variable is reused to
                // hold it.
                dt = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                if (dt.Rows.Count > 0)
                {
                    emailTemplate = dt.Rows[0]["Template_Text"].ToString();
                    // The same fill order as the email: fixed markers, then master columns, then
                    // log columns. A marker that matches no column stays in the text as written.
                    emailTemplate = emailTemplate.Replace("<<Phone_No>>", DtMaster.Rows[0]["Phone_No"].ToString());
                    emailTemplate = emailTemplate.Replace("<<Master_Id>>", DtMaster.Rows[0]["Master_Id"].ToString());
                    emailTemplate = emailTemplate.Replace("<<Dealer_Contact_Number>>", Dealer_Contact_Mobile_No);
                    foreach (DataColumn column in DtMaster.Columns)
                    {
                        emailTemplate = emailTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                    }
                    foreach (DataColumn column in DtLog.Columns)
                    {
                        emailTemplate = emailTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                    }
                    // Sent to the customer phone from the master row whenever an SMS template
                    // exists. The phone is not checked for emptiness at this point.
                    SendSMS(Pid, Phone_No, emailTemplate);
                    
                }
            }

            // Complaint escalation path for process "184". Because && binds tighter than ||, it
            // runs when the status is "priority", or the status is "close" with the not-contacted
            // reason "Yes", or the ASM contact flag is "NO" in any letter case. Example: status
            // "Open" with ASM_Contacted "no" still enters.
            if ((Pid == "184") && ((CallStatus.ToLower() == "priority") || (CallStatus.ToLower() == "close" && ReasonforCSnotContacted == "Yes") || (ASM_Contacted.ToUpper() == "NO")))
            {
                // Counts the priority entries for this record across its whole log. A count of
                // exactly 1 is treated below as the first escalation: it picks the dealer
                // template, the recipient set, the customer SMS, the dealer SMS and the "Hot
                // Alert:" prefix.
                int recordCount = FunciotnClassObj.ExecuteScalar("SELECT Count(*) FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Log WHERE CallStatus='priority' AND Master_Id = " + FunciotnClassObj.StringToInt(masterId));
                // Non-empty only when the sub-log has a row for the newest Log_Id with the given
                // service and parts-delay dispositions. In that case it holds the Main_Disposition
                // value. A non-empty result triggers the escalation SMS and the extra "PNA-" email
                // below.
                string isRepeat = FunciotnClassObj.ExecuteScalarString("select Main_Disposition from DRABETIX_COMPLAINT_SUB_LOG WHERE  Main_Disposition='Service' AND Group_Disposition='Delayed repair - PNA' AND Log_Id=" + FunciotnClassObj.StringToInt(DtLog.Rows[0]["Log_Id"].ToString()) + "");
                // An exact, case-sensitive "Reopen" value selects the reopen template, recipients
                // and subject prefix below. It also allows the customer SMS when the priority
                // count is not 1.
                string subdisposition = DtLog.Rows[0]["sub_disposition"].ToString();

                if (DtMaster.Rows.Count > 0)
                {
                    // The customer contact details and the department come from the master row.
                    // The department narrows the dealer lookup, because the dealer table keeps
                    // separate rows per department.
                    string Phone_No = DtMaster.Rows[0]["Phone_No"].ToString();
                    string toEmail = DtMaster.Rows[0]["Email_Address"].ToString();
                    string Department = DtMaster.Rows[0]["Department"].ToString();

                    string toDealerEmail = "";
                    string toDealerMobile = "";
                    string toASMMobile = "";
                    String toDealerGeneralManagerMobile = "";
                    // Loads the full dealer row for the assigned dealer code and the master's
                    // department, with quotes doubled in both literals. Only row 0 is used
                    // everywhere below. Its columns also fill ##ColumnName## markers in the dealer
                    // email.
                    DataTable dtDealer = FunciotnClassObj.GetData("SELECT *  FROM Process_" + DealerSearchProcessId + "_Master  WHERE Dealer_Code = '" + DtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + Department.Replace("'", "''") + "'");
                    // Starts as a table with no columns. Until a query replaces it, the Rows.Count
                    // checks below see zero rows.
                    DataTable dt = new DataTable();
                    string emailCompleteTemplate = string.Empty;
                    string emailSubject = string.Empty;
                    // PNA escalation SMS. It needs the repeat marker, a complaint SMS template, a
                    // dealer row and a non-empty PNA escalation mobile on that row. A second copy
                    // goes to the alternate PNA mobile when that column is filled.
                    if (isRepeat != "")
                    {
                        dt = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Customer'");
                        if (dt.Rows.Count > 0 && dtDealer.Rows.Count > 0 && !string.IsNullOrEmpty(dtDealer.Rows[0]["PNA_Esclation_Mobile"].ToString()))
                        {
                            // Only the column loops fill this text, without the fixed Phone_No and
                            // Master_Id replacements used elsewhere. Those markers still resolve
                            // because both names are master columns.
                            emailCompleteTemplate = dt.Rows[0]["Template_Text"].ToString();


                            foreach (DataColumn column in DtMaster.Columns)
                            {

                                emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                            }
                            foreach (DataColumn column in DtLog.Columns)
                            {

                                emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                            }

                            SendSMS(Pid, dtDealer.Rows[0]["PNA_Esclation_Mobile"].ToString(), emailCompleteTemplate);

                            if (dtDealer.Rows[0]["PNA_Esclation_Pan_Mobile"].ToString() != "")
                            {
                                SendSMS(Pid, dtDealer.Rows[0]["PNA_Esclation_Pan_Mobile"].ToString(), emailCompleteTemplate);
                            }

                        }
                    }

                    // Customer complaint SMS: sent on the first priority entry or on a reopen,
                    // when the template exists and the customer phone is non-empty.
                    if (recordCount == 1 || subdisposition=="Reopen")
                    {
                        dt = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Customer'");
                        if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(Phone_No))
                        {
                            emailCompleteTemplate = dt.Rows[0]["Template_Text"].ToString();
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<Phone_No>>", DtMaster.Rows[0]["Phone_No"].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<Master_Id>>", DtMaster.Rows[0]["Master_Id"].ToString());

                            foreach (DataColumn column in DtMaster.Columns)
                            {

                                emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                            }
                            foreach (DataColumn column in DtLog.Columns)
                            {

                                emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                            }

                            SendSMS(Pid, Phone_No, emailCompleteTemplate);
                        }
                    }

                    // Everything addressed to the dealer's people depends on the dealer row.
                    // Without it, only the customer and PNA SMS above can have been sent for this
                    // path.
                    if (dtDealer.Rows.Count > 0)
                    {
                        Response.Write("<Br/>Dealer found");

                        string ASMFaxNo = "";
                        string GeneralManagerName = "";

                        // The CRM contact's name fills ##Concern_Person_Name##, and the CRM, ASM
                        // and general-manager mobiles are the SMS targets used further down.
                        GeneralManagerName = dtDealer.Rows[0]["Name_Of_Dealer_CRM"].ToString();
                        toDealerMobile = dtDealer.Rows[0]["Mobile_Number_of_Dealer_CRM"].ToString();
                        toASMMobile = dtDealer.Rows[0]["Mobile_Number_of_DALRETIX_Sales_Service_ASM"].ToString();
                        toDealerGeneralManagerMobile = dtDealer.Rows[0]["Mobile_Number_of_Dealer_Sales_Service_General_Mana"].ToString();
                        toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();

                        // The dealer email is attempted only when the CRM email is filled, even
                        // though the branches below rebuild the To list and may drop that address.
                        if (!string.IsNullOrEmpty(toDealerEmail))
                        {
                            // Template choice: the first priority entry gets the dealer complaint
                            // template and a reopen gets template 29. An ASM flag of "NO" then
                            // overrides either choice with template 28. If none applies, dt still
                            // holds the SMS table loaded above, or the empty starting table. That
                            // table has no Email_Content column, so the check below stops it from
                            // being read as an email.
                            if (recordCount == 1)
                            {
                                dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                            }
                            else if (subdisposition == "Reopen")
                            {
                                dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_id=29");
                            }
                            if (ASM_Contacted.ToUpper() == "NO")
                            {
                                dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_id=28");
                            }
                            // The Contains test separates a real email template result from a
                            // leftover SMS table that has only Template_Text. Without it, reading
                            // Email_Content from that table would throw.
                            if (dt.Rows.Count > 0 && dt.Columns.Contains("Email_Content"))
                            {
                                emailCompleteTemplate = dt.Rows[0]["Email_Content"].ToString();
                                emailSubject = dt.Rows[0]["Email_Subject"].ToString();



                                // Fill order for the dealer mail: fixed markers, then master, log
                                // and dealer columns. A name shared by tables takes the value from
                                // the first table that contains it.
                                emailSubject = emailSubject.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                                emailSubject = emailSubject.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                                emailCompleteTemplate = emailCompleteTemplate.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                                emailCompleteTemplate = emailCompleteTemplate.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                                emailCompleteTemplate = emailCompleteTemplate.Replace("##Dealer_Contact_Number##", toDealerMobile);
                                emailCompleteTemplate = emailCompleteTemplate.Replace("##Concern_Person_Name##", GeneralManagerName);
                                foreach (DataColumn column in DtMaster.Columns)
                                {

                                    emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                                    emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                                }
                                foreach (DataColumn column in DtLog.Columns)
                                {

                                    emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                                    emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                                }

                                // Dealer columns are applied last, so dealer contact fields such
                                // as the CRM name or any email column can appear in the mail
                                // through ##ColumnName## markers.
                                foreach (DataColumn column in dtDealer.Columns)
                                {

                                    emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", dtDealer.Rows[0][column.ColumnName].ToString());
                                    emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", dtDealer.Rows[0][column.ColumnName].ToString());
                                }
                                // CC and BCC start empty. Each branch below grows a
                                // comma-separated list with the same rule: skip a blank column,
                                // assign the first address, and prepend a comma before each later
                                // one. Example: values "a@x", "" and "b@y" produce "a@x,b@y".
                                string EmailCC="";
                                string BCCEmailId = "";
                                // Recipient branches are exclusive and checked in order: ASM not
                                // contacted, first priority entry, not-contacted reason, reopen.
                                // The ASM case is checked first, so it wins even when the count is
                                // 1. In that case To is emptied, dropping the CRM address, and
                                // rebuilt from the ASM and regional-manager emails. Several higher
                                // escalation columns go to CC.
                                if (ASM_Contacted.ToUpper() == "NO")
                                {
                                    toDealerEmail = "";
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + ","+ dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail =dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                        }
                                    }
                                }
                                else if (recordCount == 1)
                                {
                                    
                                    // First escalation: To collects the dealer CRM, general
                                    // manager, service manager and principal emails. CC collects
                                    // the ASM and first-level columns, and the DGM/GM column only
                                    // when the department equals "service" ignoring case.
                                    toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                        } 
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                    }
                                    // The DGM/GM copy depends on the department. A "Sales" record
                                    // skips this column even when it holds an address.
                                    if (Department.ToLower() == "service" && dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                        }
                                    }
                                    // A fixed pair of operations addresses is added to CC whatever
                                    // else was collected, so CC is never empty on this path.
                                    if (EmailCC != "")
                                    {
                                        EmailCC = EmailCC + ",anita.rao@ops.example,Rohit.menon@ops.example";
                                    }
                                    else
                                    {
                                        EmailCC = "anita.rao@ops.example,Rohit.menon@ops.example";
                                    }
                                }
                                else if (ReasonforCSnotContacted == "Yes")
                                {
                                    

                                    // This branch puts the dealer staff, the regional managers and
                                    // the escalation contacts on the To line. Only the last three
                                    // escalation columns go to CC, and the fixed pair is appended
                                    // as on the first escalation. The subject then gets a "Repeat
                                    // " prefix.
                                    toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["Manoj_patil_email"].ToString() != "")
                                    {

                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["Manoj_patil_email"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail = dtDealer.Rows[0]["Manoj_patil_email"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Deepak_San"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Deepak_San"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Deepak_San"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_VP"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_VP"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_VP"].ToString();
                                        }
                                    }
                                    if (EmailCC != "")
                                    {
                                        EmailCC = EmailCC + ",anita.rao@ops.example,Rohit.menon@ops.example";
                                    }
                                    else
                                    {
                                        EmailCC = "anita.rao@ops.example,Rohit.menon@ops.example";
                                    }
                                    // The prefix is added after the template fill, so a subject
                                    // "Complaint 123" becomes "Repeat Complaint 123".
                                    emailSubject = "Repeat " + emailSubject;
                                }
                                else if (subdisposition == "Reopen")
                                {
                                    // Reopen: To keeps only the dealer CRM, general manager and
                                    // service manager. The principal, regional manager, ASM and
                                    // escalation columns go to CC, the fixed pair is appended, and
                                    // the subject gets a "Reopen " prefix.
                                    toDealerEmail = dtDealer.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString() != "")
                                    {
                                        if (toDealerEmail != "")
                                        {
                                            toDealerEmail = toDealerEmail + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                        }
                                        else
                                        {
                                            toDealerEmail += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC += dtDealer.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC += dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["Manoj_patil_email"].ToString() != "")
                                    {

                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["Manoj_patil_email"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["Manoj_patil_email"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["Arjun_Malhotra_Email"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Karan"].ToString();
                                        }
                                    }
                                    if (dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString() != "")
                                    {
                                        if (EmailCC != "")
                                        {
                                            EmailCC = EmailCC + "," + dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString();
                                        }
                                        else
                                        {
                                            EmailCC = dtDealer.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Rohan_San"].ToString();
                                        }
                                    }
                                    if (EmailCC != "")
                                    {
                                        EmailCC = EmailCC + ",anita.rao@ops.example,Rohit.menon@ops.example";
                                    }
                                    else
                                    {
                                        EmailCC = "anita.rao@ops.example,Rohit.menon@ops.example";
                                    }
                                    emailSubject = "Reopen " + emailSubject;
                                }
                               
                                // Applied after any branch prefix: on a first escalation where the
                                // master's Sub_Source contains "hot" in any case, such as "Hot
                                // Lead", the subject "Complaint 123" becomes "Hot Alert:Complaint
                                // 123".
                                if (recordCount == 1 && DtMaster.Rows[0]["Sub_Source"].ToString().ToLower().Contains("hot"))
                                {
                                    emailSubject = "Hot Alert:" + emailSubject;
                                }
                                // Seven-argument overload, so CC is passed through. BCCEmailId is
                                // still empty here. The seven-argument path logs each recipient as
                                // its own row through generateEMailLog1.
                                SendEmail(Pid, toDealerEmail, EmailCC, BCCEmailId, emailSubject, Server.HtmlDecode(emailCompleteTemplate), DtLog.Rows[0]["Agent_Name"].ToString());
                                // Repeat marker present: a second, separate mail is built from the
                                // dealer complaint template and filled from the master and log
                                // rows only, not the dealer row.
                                if (isRepeat != "")
                                {
                                    dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                                    if (dt.Rows.Count > 0)
                                    {
                                        emailCompleteTemplate = dt.Rows[0]["Email_Content"].ToString();
                                        emailSubject = dt.Rows[0]["Email_Subject"].ToString();



                                        emailSubject = emailSubject.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                                        emailSubject = emailSubject.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Dealer_Contact_Number##", toDealerMobile);
                                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Concern_Person_Name##", GeneralManagerName);
                                        foreach (DataColumn column in DtMaster.Columns)
                                        {

                                            emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                                            emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                                        }
                                        foreach (DataColumn column in DtLog.Columns)
                                        {

                                            emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                                            emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                                        }

                                        // The chained assignment clears both lists, so nothing
                                        // from the dealer mail's CC carries into the escalation
                                        // mail.
                                        BCCEmailId = EmailCC = "";
                                        // The PNA escalation email is collected into EmailCC, but
                                        // that variable is passed as the To argument of the next
                                        // send, so this address is the mail's main recipient.
                                        if (dtDealer.Rows[0]["PNA_Esclation_Email"].ToString() != "")
                                        {
                                            if (EmailCC != "")
                                            {
                                                EmailCC = EmailCC + "," + dtDealer.Rows[0]["PNA_Esclation_Email"].ToString();
                                            }
                                            else
                                            {
                                                EmailCC = dtDealer.Rows[0]["PNA_Esclation_Email"].ToString();
                                            }
                                        }
                                        if (dtDealer.Rows[0]["PNA_Esclation_Pan_Email"].ToString() != "")
                                        {
                                            if (BCCEmailId != "")
                                            {
                                                BCCEmailId = BCCEmailId + "," + dtDealer.Rows[0]["PNA_Esclation_Pan_Email"].ToString();
                                            }
                                            else
                                            {
                                                BCCEmailId = dtDealer.Rows[0]["PNA_Esclation_Pan_Email"].ToString();
                                            }
                                        }
                                        // With an alternate PNA address, BCC gets that address
                                        // plus four fixed addresses. Without one, BCC is only the
                                        // fixed operations pair.
                                        if (BCCEmailId != "")
                                        {
                                            BCCEmailId = BCCEmailId + ",anita.rao@ops.example,Rohit.menon@ops.example,meera.iyer-ext@customer.example,kiran.das@customer.example";
                                        }
                                        else
                                        {
                                            BCCEmailId = "Rohit.menon@ops.example,anita.rao@ops.example";
                                        }
                                        // To is the PNA escalation address, CC is empty and the
                                        // subject gets "PNA-". If the escalation address is blank,
                                        // SendMaillive adds no To entry and the mail carries BCC
                                        // recipients only.
                                        SendEmail(Pid, EmailCC, "", BCCEmailId, "PNA-" + emailSubject, Server.HtmlDecode(emailCompleteTemplate), DtLog.Rows[0]["Agent_Name"].ToString());
                                    }

                                }
                            }
                        }

                        // Dealer complaint SMS: only on the first priority entry, with a template
                        // and a non-empty dealer CRM mobile. The same filled text then goes to
                        // several mobiles.
                        dt = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                        if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(toDealerMobile) && recordCount == 1)
                        {
                            emailCompleteTemplate = dt.Rows[0]["Template_Text"].ToString();
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<Phone_No>>", DtMaster.Rows[0]["Phone_No"].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<Master_Id>>", DtMaster.Rows[0]["Master_Id"].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<Dealer_Contact_Number>>", toDealerMobile);
                            foreach (DataColumn column in DtMaster.Columns)
                            {
                                emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                            }
                            foreach (DataColumn column in DtLog.Columns)
                            {
                                emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                            }
                            // The dealer copy has a shortened link to the complaint-remark page
                            // appended, with the raw Master_Id query text and the dealer code as
                            // the username. If shortening fails, the full link is appended
                            // instead.
                            SendSMS(Pid, toDealerMobile, emailCompleteTemplate + " " + MakeTinyUrl("dealerportal.example/Complaints/ComplaintRemark.aspx?MasterId=" + masterId + "&username=" + dtDealer.Rows[0]["Dealer_Code"].ToString()));
                            // The same dealer text and link also go to a fixed number on every
                            // first escalation.
                            SendSMS(Pid, "9000000000", emailCompleteTemplate + " " + MakeTinyUrl("dealerportal.example/Complaints/ComplaintRemark.aspx?MasterId=" + masterId + "&username=" + dtDealer.Rows[0]["Dealer_Code"].ToString()));

                            // The text is HTML-encoded before being echoed into the page, so
                            // markup characters in it show as text.
                            Response.Write("<Br/>SendSMS sent to Dealer : " + HttpUtility.HtmlEncode(emailCompleteTemplate));
                            if (!string.IsNullOrEmpty(toASMMobile))
                            {
                                // The ASM copy swaps a <<Link>> marker for a link carrying
                                // Utype=ASM and the ASM name as username. A template without that
                                // marker is sent with no link at all, unlike the dealer copy,
                                // which appends its link.
                                SendSMS(Pid, toASMMobile, emailCompleteTemplate.Replace("<<Link>>", MakeTinyUrl("dealerportal.example/Complaints/ComplaintRemark.aspx?Utype=ASM&MasterId=" + masterId + "&username=" + dtDealer.Rows[0]["Name_of_DALRETIX_Sales_Service_ASM"].ToString())));
                            }
                            if (!string.IsNullOrEmpty(ASMFaxNo))
                            {
                                SendSMS(Pid, ASMFaxNo, emailCompleteTemplate);
                            }

                            if (!string.IsNullOrEmpty(toDealerGeneralManagerMobile))
                            {
                                // The general manager gets the plain filled text, with no link
                                // appended or substituted.
                                SendSMS(Pid, toDealerGeneralManagerMobile, emailCompleteTemplate);
                            }
                            // The fixed number receives a second message here, this time the
                            // ASM-link version.
                            SendSMS(Pid, "9000000000", emailCompleteTemplate.Replace("<<Link>>", MakeTinyUrl("dealerportal.example/Complaints/ComplaintRemark.aspx?Utype=ASM&MasterId=" + masterId + "&username=" + dtDealer.Rows[0]["Name_of_DALRETIX_Sales_Service_ASM"].ToString())));
                        }
                    }
                }
            }
            else if ((Pid == "184") && ((CallStatus.ToLower() == "close" && DtLog.Rows[0]["Sub_Disposition"].ToString() == "Closure on 3rd Attempt")))
            {
                // Reached only for process "184" when the escalation condition above was false. It
                // needs status "close" in any case and the exact sub-disposition text. Row 0 of
                // the template table and of the master table is read without a count check, so
                // email template 32 and the master row must exist.
                DataTable dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_id=32");
                // SMS text comes from template 25 as a single scalar value and is filled with
                // <<Name>> markers in the same loops as the email.
                string emailCompleteTemplate = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id=25");

                string Phone_No = DtMaster.Rows[0]["Phone_No"].ToString();
                string toEmail = DtMaster.Rows[0]["Email_Address"].ToString();

                string emailTemplate = dt.Rows[0]["Email_Content"].ToString();
                string emailSubject = dt.Rows[0]["Email_Subject"].ToString();

                // One pass per column fills three texts at once: ##Name## markers in the email
                // subject and body, and <<Name>> markers in the SMS text. Master columns are
                // applied before log columns.
                foreach (DataColumn column in DtMaster.Columns)
                {
                    emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                    emailTemplate = emailTemplate.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                    emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                }
                foreach (DataColumn column in DtLog.Columns)
                {
                    emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                    emailTemplate = emailTemplate.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                    emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                }
                // Each channel is used only when its customer destination is filled, so a record
                // with just a phone gets the SMS alone.
                if (Phone_No != "")
                {
                    SendSMS(Pid, Phone_No, emailCompleteTemplate);
                }

                if (toEmail != "")
                {
                    // Empty strings for CC and BCC on the seven-argument overload give the same
                    // single To recipient as the shorter form, but logging goes through
                    // generateEMailLog1.
                    SendEmail(Pid, toEmail, "", "", emailSubject, Server.HtmlDecode(emailTemplate), DtLog.Rows[0]["Agent_Name"].ToString());
                }
            }

            #region New Customer Feedback SMS or Email
            // Feedback path for process "203". The comparison is exact and case-sensitive, unlike
            // the ToLower tests above, so "complete dissatisfied" does not match.
            if ((Pid == "203") && ((CallStatus == "Complete Dissatisfied")))
            {
                // Reloads DtMaster with the same query used at the start. The replaced table is
                // what the checks and template fills below read.
                DtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(masterId));

                if (DtMaster.Rows.Count > 0)
                {
                    // Four separate lookups on the dealer table, each restricted to the service
                    // department. They use the master's Dealer_Code column, not the
                    // Assign_Dealer_Code used by the 182 and 184 paths. An empty result leaves the
                    // matching destination or marker value blank.
                    string toDealerEmail = FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE  dept='service' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string toDealerMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string toASMMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_of_DALRETIX_Sales_Service_ASM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string GeneralManagerName = FunciotnClassObj.ExecuteScalarString("SELECT Name_Of_Dealer_CRM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    #region New Feedback Received on Repeat Call Email

                    DataTable dt = new DataTable();
                    // Email template 16. As in the lead path, a missing template leaves the
                    // subject empty and the email is skipped.
                    dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=16");
                    string emailCompleteTemplate = string.Empty;
                    string emailSubject = string.Empty;
                    if (dt.Rows.Count > 0)
                    {
                        emailCompleteTemplate = dt.Rows[0]["Email_Content"].ToString();
                        emailSubject = dt.Rows[0]["Email_Subject"].ToString();
                    }
                    if (!string.IsNullOrEmpty(toDealerEmail) && !string.IsNullOrEmpty(emailSubject))
                    {
                        emailSubject = emailSubject.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                        emailSubject = emailSubject.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Dealer_Contact_Number##", toDealerMobile);
                        // The CRM name is put in explicitly because dealer-table columns are not
                        // part of the column loops on this path.
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Name_Of_Dealer_CRM##", GeneralManagerName);
                        foreach (DataColumn column in DtMaster.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                        }
                        foreach (DataColumn column in DtLog.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                        }
                        // Six-argument overload: the fixed address pair is the CC argument, and
                        // the dealer CRM email is the sole To recipient.
                        SendEmail(Pid, toDealerEmail, "Rohit.menon@ops.example,anita.rao@ops.example", emailSubject, Server.HtmlDecode(emailCompleteTemplate), DtLog.Rows[0]["Agent_Name"].ToString());
                    }

                    #endregion
                    #region New Feedback Received on Repeat Call SMS
                    // SMS template 15. The filled text goes to both the dealer CRM mobile and the
                    // ASM mobile exactly as the scalar queries returned them.
                    dt = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id=15");
                    if (dt.Rows.Count > 0)
                    {
                        emailCompleteTemplate = dt.Rows[0]["Template_Text"].ToString();
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Phone_No>>", DtMaster.Rows[0]["Phone_No"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Master_Id>>", DtMaster.Rows[0]["Master_Id"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Dealer_Contact_Number>>", toDealerMobile);
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Name_Of_Dealer_CRM>>", GeneralManagerName);
                        foreach (DataColumn column in DtMaster.Columns)
                        {
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                        }
                        foreach (DataColumn column in DtLog.Columns)
                        {
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                        }
                        SendSMS(Pid, toDealerMobile, emailCompleteTemplate);
                        SendSMS(Pid, toASMMobile, emailCompleteTemplate);
                    }
                    #endregion
                }


            }
            // Mirrors the 203 path for process "200". It uses the "Sale" department in the dealer
            // lookups and email template 17, and SMS template 17 instead of 15.
            if ((Pid == "200") && ((CallStatus == "Complete Dissatisfied")))
            {
                DtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(masterId));

                if (DtMaster.Rows.Count > 0)
                {
                    // Same four lookups as the 203 path but filtered on dept='Sale'. A dealer with
                    // only a service row gives empty values here.
                    string toDealerEmail = FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE  dept='Sale' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string toDealerMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='Sale' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string toASMMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_of_DALRETIX_Sales_Service_ASM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='Sale' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string GeneralManagerName = FunciotnClassObj.ExecuteScalarString("SELECT Name_Of_Dealer_CRM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='Sale' AND Dealer_Code = '" + DtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    #region New Feedback Received on Repeat Call Email

                    DataTable dt = new DataTable();
                    dt = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=17");
                    string emailCompleteTemplate = string.Empty;
                    string emailSubject = string.Empty;
                    if (dt.Rows.Count > 0)
                    {
                        emailCompleteTemplate = dt.Rows[0]["Email_Content"].ToString();
                        emailSubject = dt.Rows[0]["Email_Subject"].ToString();
                    }
                    if (!string.IsNullOrEmpty(toDealerEmail) && !string.IsNullOrEmpty(emailSubject))
                    {
                        emailSubject = emailSubject.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                        emailSubject = emailSubject.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Phone_No##", DtMaster.Rows[0]["Phone_No"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Master_Id##", DtMaster.Rows[0]["Master_Id"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Dealer_Contact_Number##", toDealerMobile);
                        emailCompleteTemplate = emailCompleteTemplate.Replace("##Name_Of_Dealer_CRM##", GeneralManagerName);
                        foreach (DataColumn column in DtMaster.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtMaster.Rows[0][column.ColumnName].ToString());
                        }
                        foreach (DataColumn column in DtLog.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                            emailCompleteTemplate = emailCompleteTemplate.Replace("##" + column.ColumnName + "##", DtLog.Rows[0][column.ColumnName].ToString());
                        }
                        SendEmail(Pid, toDealerEmail, "Rohit.menon@ops.example,anita.rao@ops.example", emailSubject, Server.HtmlDecode(emailCompleteTemplate), DtLog.Rows[0]["Agent_Name"].ToString());
                    }

                    #endregion
                    #region New Feedback Received on Repeat Call SMS
                    dt = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id=17");
                    if (dt.Rows.Count > 0)
                    {
                        emailCompleteTemplate = dt.Rows[0]["Template_Text"].ToString();
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Phone_No>>", DtMaster.Rows[0]["Phone_No"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Master_Id>>", DtMaster.Rows[0]["Master_Id"].ToString());
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Dealer_Contact_Number>>", toDealerMobile);
                        emailCompleteTemplate = emailCompleteTemplate.Replace("<<Name_Of_Dealer_CRM>>", GeneralManagerName);
                        foreach (DataColumn column in DtMaster.Columns)
                        {
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtMaster.Rows[0][column.ColumnName].ToString());
                        }
                        foreach (DataColumn column in DtLog.Columns)
                        {
                            emailCompleteTemplate = emailCompleteTemplate.Replace("<<" + column.ColumnName + ">>", DtLog.Rows[0][column.ColumnName].ToString());
                        }
                        SendSMS(Pid, toDealerMobile, emailCompleteTemplate);
                        SendSMS(Pid, toASMMobile, emailCompleteTemplate);
                    }
                    #endregion
                }


            }
            #endregion New Customer Feedback SMS or Email
        }




    }
    /// <summary>
    /// Six-argument form: sends with no BCC and logs through the helper's generateEMailLog. The
    /// sending account is the default account of process 182 or 184, whatever Pid is passed. If
    /// several accounts qualify, the first row returned is used.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        DataTable dtEmailAccountInfo = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '182' OR Process_Id = '184') AND isDefault = 1");
        if (dtEmailAccountInfo.Rows.Count > 0)
        {
            // Column names are written in a different case from the SELECT list, for example
            // SMTP_isSSL versus SMTP_IsSSl. DataTable column lookup falls back to a
            // case-insensitive match, so the values are still found. Convert.ToBoolean accepts
            // "True" or "False" in any case and throws on other text.
            string sRetMessage = SendMaillive(emailID, emailCc, "", dtEmailAccountInfo.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtEmailAccountInfo.Rows[0]["SMTP_Server"].ToString(), dtEmailAccountInfo.Rows[0]["User_Name"].ToString(), dtEmailAccountInfo.Rows[0]["Password"].ToString(), dtEmailAccountInfo.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtEmailAccountInfo.Rows[0]["SMTP_isSSL"].ToString()));
            // To and CC are joined with a comma into one logged recipient string. With an empty
            // CC, "a@x" is logged as "a@x,".
            FunciotnClassObj.generateEMailLog(dtEmailAccountInfo.Rows[0]["EMail_Id"].ToString(), emailID + ',' + emailCc, Email_Subject, emailTemplate, sRetMessage, sAgentName, dtEmailAccountInfo.Rows[0]["Account_Id"].ToString());

            Response.Write("<br>EMail Send Status : " + HttpUtility.HtmlEncode(sRetMessage));
        }
        else
        {
            // With no default account, the failure is logged with account id "0" and only the To
            // address, and nothing is sent.
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }

    }
    /// <summary>
    /// Seven-argument form with BCC. It uses the same account lookup and send call, but logging
    /// splits every recipient into its own row through generateEMailLog1.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string emailBcc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        DataTable dtEmailAccountInfo = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '182' OR Process_Id = '184') AND isDefault = 1");
        if (dtEmailAccountInfo.Rows.Count > 0)
        {
            string sRetMessage = SendMaillive(emailID, emailCc, emailBcc, dtEmailAccountInfo.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtEmailAccountInfo.Rows[0]["SMTP_Server"].ToString(), dtEmailAccountInfo.Rows[0]["User_Name"].ToString(), dtEmailAccountInfo.Rows[0]["Password"].ToString(), dtEmailAccountInfo.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtEmailAccountInfo.Rows[0]["SMTP_isSSL"].ToString()));
            string fromEmailID = dtEmailAccountInfo.Rows[0]["EMail_Id"].ToString();
            // Joins To, CC and BCC with commas. generateEMailLog1 drops the empty pieces, so
            // "a@x", "" and "" produce a single log row.
            generateEMailLog1(fromEmailID, emailID + "," + emailCc + "," + emailBcc, Email_Subject, emailTemplate, sRetMessage, sAgentName, dtEmailAccountInfo.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + HttpUtility.HtmlEncode(sRetMessage));
        }
        else
        {
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }

    }
    /// <summary>
    /// Looks up the process's Authentication_String, which the helper's SendSMS takes as its first
    /// argument. Without that string the attempt is only logged as failed. The phone is normalized
    /// through StringToDecimal and ToString both for sending and for logging.
    /// </summary>
    public void SendSMS(string Pid, string phoneNo, string sSMSMessage)
    {
        string strSenderId = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Pid) + "'");
        if (!string.IsNullOrEmpty(strSenderId))
        {
            string sretvalue = FunciotnClassObj.SendSMS(strSenderId, FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage);

            // The gateway reply is cut to its first 500 characters before logging, so a
            // 900-character reply is stored as 500.
            if (sretvalue.Length > 500) sretvalue = sretvalue.Substring(0, 500);
            // Single quotes are removed from the logged message text, but the message actually
            // sent keeps them. AgentName comes from the page field set in Page_Load.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), sretvalue.Trim(), AgentName, Pid, FunciotnClassObj.StringToInt(Convert.ToString(CampaignId)));
            Response.Write("<br>SMS Send Status : " + HttpUtility.HtmlEncode(sretvalue));
        }
        else
        {
            // The failure log takes the process id from the raw query string instead of the Pid
            // argument. In Page_Load both come from the same query value.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), "Error sending SMS : no account is configured to send SMS from this processs.", Convert.ToString(AgentName), Convert.ToString(Request.QueryString["Pid"]), FunciotnClassObj.StringToInt(Convert.ToString(CampaignId)));
            Response.Write("<br>Invalid Setting");
        }

    }
    /// <summary>
    /// Builds and sends one HTML mail through the given SMTP server. It returns the exception
    /// message on failure, or a fixed success text, and callers log and echo that text as the send
    /// status.
    /// </summary>
    public string SendMaillive(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        // Sets the protocols on ServicePointManager, which is process-wide. The TLS 1.0 to 1.2
        // choice therefore also applies to other outgoing connections in the same application,
        // such as the URL-shortening request.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
        MailMessage mail = new MailMessage();
        try
        {
            if (!string.IsNullOrEmpty(emailServer))
            {
                if (!string.IsNullOrEmpty(emailTo))
                {
                    // MailAddressCollection.Add accepts a comma-separated list, which is why
                    // callers pass joined strings like "a@x,b@y". One malformed address throws,
                    // and the catch block turns that into the returned status.
                    mail.To.Add(emailTo);
                }
                if (!string.IsNullOrEmpty(emailCc))
                {
                    mail.CC.Add(emailCc);
                }
                if (!string.IsNullOrEmpty(emailBcc))
                {
                    mail.Bcc.Add(emailBcc);
                }

                mail.From = new MailAddress(emailFrom);
                mail.Subject = subject;
                mail.Body = content;
                Guid guid = Guid.NewGuid();
                // Gives each mail its own Message-Id made from a new GUID and the SMTP host name,
                // in the form <guid@host>.
                mail.Headers.Add("Message-Id", string.Format("<{0}@{1}>", guid.ToString(), emailServer));
                mail.IsBodyHtml = true;

                SmtpClient smtp = new SmtpClient();
                smtp.Host = emailServer;
                smtp.Credentials = new NetworkCredential(userName, password);
                if (enableSsl)
                {
                    smtp.EnableSsl = enableSsl;
                }

                // A blank port falls back to 587. Otherwise the trimmed text goes through
                // StringToInt, so " 465 " becomes 465.
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                {
                    smtp.Port = 587;
                }
                else
                {
                    smtp.Port = FunciotnClassObj.StringToInt(smtpPort.Trim());
                }

                smtp.Send(mail);
                mail.Attachments.Dispose();
                mail.Dispose();
            }
        }
        catch (Exception ex)
        {
            // Any failure, from address parsing to the SMTP send, ends here. The message is
            // disposed, and the exception's message text becomes the status that SendEmail logs
            // and writes.
            mail.Attachments.Dispose();
            mail.Dispose();
            return ex.Message;
        }
        return "E-Mail has been sent successfully.";
    }
    /// <summary>
    /// Builds one batch of INSERT statements, one per non-empty address, and runs them in a single
    /// ExecuteCommand. Example: "a@x,,b@y" splits into three pieces, the empty one is skipped, and
    /// two rows are written. Each row has the same sender, subject, body and status, and
    /// SAN_Email_STATUS set to 1.
    /// </summary>
    public void generateEMailLog1(string fromEMail, string toEmail, string emailSubject, string emailMessage, string Status, string userName, string accountId)
    {
        int sanStatus = 1;

        string[] email = toEmail.Split(',');
        string SanInstStr = string.Empty;
        for (int i = 0; i < email.Length; i++)
        {
            // Quotes are doubled in every text value, and subject and body use N'' literals so
            // Unicode text is kept. Null userName or accountId is stored as an empty string.
            if (!string.IsNullOrEmpty(email[i]))
                SanInstStr += "INSERT INTO Email_Log(Log_Date,From_Email,To_EMail,Subject,EMail_Message,Status,User_Name,Account_Id,SAN_Email_STATUS)" +
                                        "Values(GetDate(),'" + fromEMail.Replace("'", "''") + "','" + email[i].Replace("'", "''") +
                                        "',N'" + emailSubject.Replace("'", "''") + "',N'" + emailMessage.Replace("'", "''") +
                                        "','" + Status.Replace("'", "''") + "','" + (userName ?? "").Replace("'", "''") + "','" + (accountId ?? "").Replace("'", "''") + "'," + sanStatus + ");";
        }
        // When every piece was empty, no command is sent, so a call with only blank recipients
        // writes no log rows.
        if (SanInstStr != string.Empty)
        {
            FunciotnClassObj.ExecuteCommand(SanInstStr);
        }
    }
    /// <summary>
    /// Turns a link into a short URL through a URL-shortening web API and returns the response body
    /// as the new link. It is static and reads no page state, so it can run anywhere in the
    /// request.
    /// </summary>
    public static string MakeTinyUrl(string Url)
    {
        try
        {
            // Texts of 12 characters or fewer are returned untouched, with no scheme added and no
            // request made.
            if (Url.Length <= 12)
                return Url;
            if (!Url.ToLower().StartsWith("http") && !Url.ToLower().StartsWith("ftp"))
                Url = "https://" + Url;
            WebRequest request = WebRequest.Create("http://tinyurl.com/api-create.php?url=" + Uri.EscapeDataString(Url));
            WebResponse response = request.GetResponse();
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                // The response body is read to its end and returned as the short link.
                return reader.ReadToEnd();
            }
        }
        catch (Exception)
        {
            return Url;
        }
    }
}
