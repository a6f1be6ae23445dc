/*
 * Sends follow-up emails and SMS messages after a call record is saved. It picks templates and
 * recipients from the process id and the record's newest call log. Page_Load reads Pid and
 * Master_Id from the query string, loads the record's master row and its newest log row, then
 * branches on process 182, 184, 203 or 200. Each branch fills template placeholders from those
 * rows, and in some cases from the dealer directory row, then hands the text to SendEmail or
 * SendSMS. Those methods choose the sending account, send, log the outcome and echo a status line
 * to the response. AgentName is shared state: Page_Load sets it from the log row, and SendSMS
 * reads it when logging.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Configuration;
using System.Web;

public partial class AfterSaveURlDrabetixSendEmail : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance serves every method here. It handles queries, number parsing, the
    /// helper-based mail and SMS sends, and the send logs.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Process number of the dealer directory. Every dealer lookup reads Process_206_Master, with
    /// the table name built by joining this text into the SQL.
    /// </summary>
    public string DealerSearchProcessId = "206";
    /// <summary>
    /// Set from the newest log row in Page_Load and read by SendSMS when it writes the SMS log.
    /// Page_Load must therefore reach the log row before any SMS is sent, or the log gets an empty
    /// agent name.
    /// </summary>
    public string AgentName = "";
    /// <summary>
    /// Goes through StringToInt into every SMS log entry as the campaign number.
    /// </summary>
    public string CampaignId = "";
    protected void Page_Load(object sender, EventArgs e)
    {

        // Only a fallback. The work below runs only when Pid is present and converts to a number
        // above zero, and in that case this value is replaced by the query string text.
        string Process_Id = "182";

        // Gates all work: a missing Pid, or one that StringToInt turns into zero or less, produces
        // no output at all. The branch tests further down compare Process_Id as raw text. A Pid
        // that converts to a positive number but is not written exactly as 182, 184, 203 or 200
        // passes this check and then reaches no branch.
        if (Request.QueryString["Pid"] != null && FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) > 0)
        {
            // The raw query text, not its converted number, is kept in Process_Id, because the
            // branch tests compare strings.
            if (Request.QueryString["Pid"] != null)
                Process_Id = Request.QueryString["Pid"].ToString();
            else
            {
                Response.Write("Error : Pid Required");
                Process_Id = "0";
            }

            String Master_Id;
            // A missing Master_Id only writes an error line. The page carries on with 0 as the
            // record id in every query below.
            if (Request.QueryString["Master_Id"] != null)
                Master_Id = Request.QueryString["Master_Id"].ToString();
            else
            {
                Response.Write("Error : MasterId Required");
                Master_Id = "0";
            }

            DataTable dt = new DataTable();
            // The table name comes from the converted process id. For example, Pid 184 and
            // Master_Id 5 read Process_184_Master where Master_Id = 5. Both values pass through
            // StringToInt before they enter the SQL text.
            dt = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Process_Id) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id));

            // Only the newest log entry, the one with the highest Log_Id for the record, is used.
            // Every later status check, the agent name and the log-column placeholders come from
            // this one row.
            DataTable dtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(Process_Id) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id) + " ORDER BY Log_Id DESC");
            // These stay empty when the record has no log row. Each branch below tests CallStatus
            // or ASM_Contacted, so entering any branch implies a log row exists for the
            // dtLog.Rows[0] reads inside it.
            String CallStatus = "";
            String ASM_Contacted = "";
            String Close_Dealer = "";
            if (dtLog.Rows.Count > 0)
            {
                // Fills the page-level field so that SendSMS can record who handled the call.
                AgentName = dtLog.Rows[0]["Agent_Name"].ToString();
                CallStatus = dtLog.Rows[0]["CallStatus"].ToString();
                // ASM_Contacted is read only for process 184. For other processes it stays empty
                // and cannot satisfy the 184 condition.
                if (FunciotnClassObj.StringToInt(Process_Id) == 184)
                {
                    ASM_Contacted = dtLog.Rows[0]["ASM_Contacted"].ToString();
                    Close_Dealer = "";
                }
            }



            // Lead path. It runs only for process 182, when the newest status equals qualified in
            // any letter case and the master row exists. It sends the customer one email and one
            // SMS.
            if (Process_Id == "182" && CallStatus.ToLower() == "qualified" && dt.Rows.Count > 0)
            {
                // Customer contacts come from the master row. An empty email address skips the
                // email below.
                string customerMobile = dt.Rows[0]["Phone_No"].ToString();
                string customerEmail = dt.Rows[0]["Email_Address"].ToString();

                string dealerEmail = FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dt.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "'");
                // Looks up the CRM mobile for the record's assigned dealer in the dealer
                // directory; it later fills the Dealer_Contact_Number token. Quotes in the dealer
                // code are doubled to keep the SQL literal intact, so AB'C is sent as AB''C.
                string dealerMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dt.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "'");

                string brand = dt.Rows[0]["Brand"].ToString();

                DataTable dt1 = new DataTable();
                // Reads the customer email template mapped to the Lead type through the template
                // mapping join. If several rows match, only the first returned row is used.
                dt1 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                string emailTemplate = string.Empty;
                string emailSubject = string.Empty;
                // With no template row the subject stays empty, and the email step below is
                // skipped.
                if (dt1.Rows.Count > 0)
                {

                    emailTemplate = dt1.Rows[0]["Email_Content"].ToString();
                    emailSubject = dt1.Rows[0]["Email_Subject"].ToString();

                }

                // Both a customer address and a non-empty subject are required. An empty body on
                // its own does not stop the send.
                if (!string.IsNullOrEmpty(customerEmail) && !string.IsNullOrEmpty(emailSubject))
                {

                    // Placeholders are plain case-sensitive text swaps. The fixed tokens go first,
                    // then one token per master-row column, then one per log-row column. Because
                    // the master row is applied first, a column name present in both rows takes
                    // the master value. For example, a master column Brand holding Alpha turns
                    // ##Brand## into Alpha, while ##brand## is left untouched.
                    emailSubject = emailSubject.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                    emailSubject = emailSubject.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());

                    emailTemplate = emailTemplate.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                    emailTemplate = emailTemplate.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());
                    // Dealer_Contact_Number is not a column of either row, so it is filled from
                    // the directory lookup above. The subject does not receive this token.
                    emailTemplate = emailTemplate.Replace("##Dealer_Contact_Number##", dealerMobile);
                    foreach (DataColumn dc in dt.Columns)
                    {
                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                    }
                    // The log row is guaranteed to exist here, because CallStatus could only be
                    // qualified if a log row was read.
                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                    }
                    // HtmlDecode runs on the body before sending, so a template stored as
                    // &lt;b&gt; reaches the mail as <b>. Six arguments select the overload without
                    // BCC, here with an empty CC, which sends through the helper's SendMail.
                    SendEmail(Process_Id, customerEmail, "", emailSubject, Server.HtmlDecode(emailTemplate), dtLog.Rows[0]["Agent_Name"].ToString());
                }


                // SMS templates use <<Name>> tokens instead of ##Name##. The emailTemplate
                // variable is reused to hold the SMS text.
                dt1 = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                if (dt1.Rows.Count > 0)
                {

                    emailTemplate = dt1.Rows[0]["Template_Text"].ToString();

                    // Same substitution order as the email: fixed tokens, then master-row columns,
                    // then log-row columns. The first source to supply a token wins.
                    emailTemplate = emailTemplate.Replace("<<Phone_No>>", dt.Rows[0]["Phone_No"].ToString());
                    emailTemplate = emailTemplate.Replace("<<Master_Id>>", dt.Rows[0]["Master_Id"].ToString());
                    emailTemplate = emailTemplate.Replace("<<Dealer_Contact_Number>>", dealerMobile);
                    foreach (DataColumn dc in dt.Columns)
                    {
                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
                    }
                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                    }
                    // The customer SMS goes out whenever an SMS template exists, whether or not
                    // the email above was sent.
                    SendSMS(Process_Id, customerMobile, emailTemplate);
                }

            }

            else if (Process_Id == "184")
            {
                // && binds tighter than ||, so the condition reads as: status priority, or status
                // close with Close_Dealer equal to Yes, or ASM_Contacted equal to NO in any case.
                // The status checks ignore case, but Close_Dealer must be exactly Yes.
                if (CallStatus.ToLower() == "priority" || (CallStatus.ToLower() == "close" && Close_Dealer == "Yes" || ASM_Contacted.ToUpper() == "NO"))
                {
                    // Counts every priority log row for the record, including the newest one. A
                    // count of exactly 1 marks the first priority call and selects the first-alert
                    // template, recipient list and dealer SMS. For example, on a second priority
                    // call the count is 2, so only Reopen or ASM_Contacted NO can still select a
                    // dealer email template.
                    int priorityLogCount = FunciotnClassObj.ExecuteScalar("SELECT Count(*) FROM Process_" + FunciotnClassObj.StringToInt(Process_Id) + "_Log WHERE CallStatus='priority' AND Master_Id = " + FunciotnClassObj.StringToInt(Master_Id));
                    // Non-empty only when the sub-log of the newest log entry carries the Service
                    // main disposition with the Delayed repair - PNA group. It then triggers the
                    // PNA SMS near the top and the extra PNA email after the dealer email.
                    string pnaDisposition = FunciotnClassObj.ExecuteScalarString("select Main_Disposition from DRABETIX_COMPLAINT_SUB_LOG WHERE  Main_Disposition='Service' AND Group_Disposition='Delayed repair - PNA' AND Log_Id=" + FunciotnClassObj.StringToInt(dtLog.Rows[0]["Log_Id"].ToString()));
                    // Compared later against the exact text Reopen (case-sensitive). That enables
                    // the customer SMS, template 29 and the reopen recipient list.
                    string subDisposition = dtLog.Rows[0]["sub_disposition"].ToString();

                    // Without the master row nothing is sent in this branch, even though the count
                    // and disposition queries above have already run.
                    if (dt.Rows.Count > 0)
                    {
                        string customerMobile = dt.Rows[0]["Phone_No"].ToString();
                        string customerEmail = dt.Rows[0]["Email_Address"].ToString();
                        // The master row's Department picks which department's directory row is
                        // used for this dealer. It also decides whether the DGM/GM address joins
                        // the first-alert CC list.
                        string departMent = dt.Rows[0]["Department"].ToString();

                        string dealer_Email = "";
                        string dealercontact_Mobile = "";
                        string escalation_ASM_Mobile = "";
                        string escalation_Gene_Mobile = "";
                        string Concern_person = "";

                        // Directory row for the assigned dealer code and the record's department;
                        // only its first row is read. Its presence gates the PNA SMS, the dealer
                        // email and the dealer SMS, but not the customer SMS.
                        DataTable dtdealeror16 = FunciotnClassObj.GetData("SELECT *  FROM Process_" + DealerSearchProcessId + "_Master  WHERE Dealer_Code = '" + dt.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + departMent.Replace("'", "''") + "'");
                        // Reused for every template lookup in this branch. Each use reloads or
                        // replaces it before reading.
                        DataTable dtDD33 = new DataTable();
                        string emailTemplate = string.Empty;
                        string emailSubject = string.Empty;

                        // PNA SMS. It uses the complaint customer SMS template filled from the
                        // master and log rows. It goes to the dealer's PNA escalation mobile, and
                        // also to the second PNA mobile when that column is set.
                        if (pnaDisposition != "")
                        {
                            dtDD33 = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Customer'");

                            // Needs both a template and a dealer row. An empty first PNA mobile
                            // skips both PNA SMS messages, even when the second number is set.
                            if (dtDD33.Rows.Count > 0 && dtdealeror16.Rows.Count > 0)
                            {
                                if (!string.IsNullOrEmpty(dtdealeror16.Rows[0]["PNA_Esclation_Mobile"].ToString()))
                                {
                                    // Only master and log columns are substituted here; the fixed
                                    // Phone_No and Master_Id tokens are covered because they are
                                    // master columns.
                                    emailTemplate = dtDD33.Rows[0]["Template_Text"].ToString();

                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
                                    }
                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                                    }

                                    SendSMS(Process_Id, dtdealeror16.Rows[0]["PNA_Esclation_Mobile"].ToString(), emailTemplate);
                                    if (dtdealeror16.Rows[0]["PNA_Esclation_Pan_Mobile"].ToString() != "")
                                        SendSMS(Process_Id, dtdealeror16.Rows[0]["PNA_Esclation_Pan_Mobile"].ToString(), emailTemplate);
                                }
                            }
                        }

                        // Customer SMS for the first priority call or for a reopen. It reads the
                        // same complaint customer template again and fills it in the same order as
                        // the lead SMS.
                        if (priorityLogCount == 1 || subDisposition == "Reopen")
                        {
                            dtDD33 = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Customer'");
                            if (dtDD33.Rows.Count > 0)
                            {
                                // An empty customer mobile skips this SMS, while the other
                                // messages in this branch still go out.
                                if (!string.IsNullOrEmpty(customerMobile))
                                {
                                    emailTemplate = dtDD33.Rows[0]["Template_Text"].ToString();

                                    emailTemplate = emailTemplate.Replace("<<Phone_No>>", dt.Rows[0]["Phone_No"].ToString());
                                    emailTemplate = emailTemplate.Replace("<<Master_Id>>", dt.Rows[0]["Master_Id"].ToString());
                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
                                    }
                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                                    }
                                    SendSMS(Process_Id, customerMobile, emailTemplate);
                                }
                            }
                        }

                        // From here on the dealer row exists. Its contacts are copied into locals
                        // because the dealer SMS after the email block needs them even when no
                        // dealer email is sent.
                        if (dtdealeror16.Rows.Count > 0)
                        {
                            // Trace line in the page response, alongside the send status lines
                            // that SendEmail and SendSMS write.
                            Response.Write("<Br/>Dealer found");
                            // Fills the Concern_Person_Name token in the dealer email and the PNA
                            // email.
                            Concern_person = dtdealeror16.Rows[0]["Name_Of_Dealer_CRM"].ToString();

                            dealercontact_Mobile = dtdealeror16.Rows[0]["Mobile_Number_of_Dealer_CRM"].ToString();
                            escalation_ASM_Mobile = dtdealeror16.Rows[0]["Mobile_Number_of_DALRETIX_Sales_Service_ASM"].ToString();
                            escalation_Gene_Mobile = dtdealeror16.Rows[0]["Mobile_Number_of_Dealer_Sales_Service_General_Mana"].ToString();

                            // The dealer CRM address is the default To for the dealer email. The
                            // recipient rules below replace it in every case they cover.
                            dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();

                            // The dealer email is tried only when the dealer CRM address is set.
                            // This holds even for the ASM_Contacted NO case, whose recipient list
                            // does not include that address.
                            if (!string.IsNullOrEmpty(dealer_Email))
                            {

                                // Starts as an empty table with no columns. If no rule below picks
                                // a template, Rows.Count stays 0 and no dealer email or PNA email
                                // is sent.
                                dtDD33 = new DataTable();
                                // Template choice: the first priority call uses the mapped
                                // complaint dealer template, otherwise a Reopen uses template 29.
                                if (priorityLogCount == 1)
                                {
                                    dtDD33 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                                }
                                else if (subDisposition == "Reopen")
                                {
                                    dtDD33 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_id=29");
                                }
                                // This is a separate if rather than an else, so ASM_Contacted NO
                                // overrides either earlier choice with template 28.
                                if (ASM_Contacted.ToUpper() == "NO")
                                {
                                    dtDD33 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_id=28");
                                }


                                if (dtDD33.Rows.Count > 0)
                                {
                                    // The chosen template's content and subject replace the values
                                    // left over from the SMS steps above.
                                    emailTemplate = dtDD33.Rows[0]["Email_Content"].ToString();
                                    emailSubject = dtDD33.Rows[0]["Email_Subject"].ToString();

                                    // The fixed tokens are filled first. Dealer_Contact_Number and
                                    // Concern_Person_Name come from the directory row's CRM mobile
                                    // and CRM name.
                                    emailSubject = emailSubject.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                                    emailSubject = emailSubject.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());

                                    emailTemplate = emailTemplate.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                                    emailTemplate = emailTemplate.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());
                                    emailTemplate = emailTemplate.Replace("##Dealer_Contact_Number##", dealercontact_Mobile);
                                    emailTemplate = emailTemplate.Replace("##Concern_Person_Name##", Concern_person);

                                    // Master columns come first, then log columns, then directory
                                    // columns. A token that matches columns in several sources
                                    // takes the first source's value.
                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                                    }

                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                    }

                                    // Directory columns are substituted last, so the template may
                                    // reference any column of the dealer row by its exact name.
                                    foreach (DataColumn dc in dtdealeror16.Columns)
                                    {
                                        emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dtdealeror16.Rows[0][dc.ColumnName].ToString());
                                        emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dtdealeror16.Rows[0][dc.ColumnName].ToString());
                                    }

                                    // Recipient lists are comma-joined strings. Each block adds an
                                    // address only when its column is non-empty, joining with a
                                    // comma when the list already has one. For example, addresses
                                    // a and b with an empty column between them give a,b.
                                    string ccEmail = "";
                                    string bccEmail = "";
                                    // The recipient rules form one else-if chain. ASM_Contacted NO
                                    // wins over a first priority call, which wins over
                                    // Close_Dealer Yes, which wins over Reopen. This matches the
                                    // template priority above. When none applies, To keeps the
                                    // dealer CRM address and CC stays empty.
                                    if (ASM_Contacted.ToUpper() == "NO")
                                    {
                                        // The dealer CRM address is cleared, so this mail goes
                                        // only to the ASM and regional manager addresses in To,
                                        // with escalation contacts in CC. No fixed call-center
                                        // addresses are added in this case.
                                        dealer_Email = "";
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                            }
                                        }

                                        // CC collects the next four escalation columns in the
                                        // order shown, each only when set.
                                        if (dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                            }
                                        }
                                    }
                                    else if (priorityLogCount == 1)
                                    {

                                        // Contains is case-sensitive. A SubStatus such as Hot Lead
                                        // adds the Hot Alert: prefix, but hot lead does not. The
                                        // prefix is added after placeholders are filled.
                                        if (dtLog.Rows[0]["SubStatus"].ToString().Contains("Hot"))
                                        {
                                            emailSubject = "Hot Alert:" + emailSubject;
                                        }
                                        // First-alert To list: dealer CRM, general manager,
                                        // manager and principal addresses, each only when set.
                                        dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                            }
                                        }
                                        // First-alert CC list: the ASM address and one escalation
                                        // contact. The DGM/GM address is added only when the
                                        // record's Department equals service in any case.
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                        }

                                        if (departMent.ToLower() == "service")
                                        {
                                            if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString() != "")
                                            {
                                                if (ccEmail != "")
                                                {
                                                    ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                                }
                                                else
                                                {
                                                    ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                                }
                                            }
                                        }

                                        // The two fixed call-center addresses always close the CC
                                        // list here, so CC is never empty for this case.
                                        if (ccEmail != "")
                                        {
                                            ccEmail = ccEmail + ",agent.one@callcenter.example,agent.two@callcenter.example";
                                        }
                                        else
                                        {
                                            ccEmail = "agent.one@callcenter.example,agent.two@callcenter.example";
                                        }

                                    }
                                    else if (Close_Dealer == "Yes")
                                    {
                                        // This case uses the widest list. To holds the dealer
                                        // contacts, the regional manager, the ASM and several
                                        // escalation contacts; CC holds further escalation levels
                                        // and the call-center addresses.
                                        dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["Deepak_joshi_email"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["Deepak_joshi_email"].ToString();
                                            }
                                            else
                                            {
                                                dealer_Email = dtdealeror16.Rows[0]["Deepak_joshi_email"].ToString();
                                            }
                                        }

                                        // CC here holds three higher escalation columns, in the
                                        // order shown.
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Kiran_San"].ToString() != "")
                                        {

                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Kiran_San"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Kiran_San"].ToString();
                                            }
                                        }
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_DGM_GM"].ToString();
                                            }
                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_VP"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_VP"].ToString();
                                            }
                                            else
                                            {
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_VP"].ToString();
                                            }
                                        }


                                        if (ccEmail != "")
                                        {
                                            ccEmail = ccEmail + ",agent.one@callcenter.example,agent.two@callcenter.example";
                                        }
                                        else
                                        {
                                            ccEmail = "agent.one@callcenter.example,agent.two@callcenter.example";
                                        }
                                        // The Repeat prefix is added after all substitution, so
                                        // template tokens never touch it.
                                        emailSubject = "Repeat " + emailSubject;
                                    }
                                    else if (subDisposition == "Reopen")
                                    {
                                        // Reopen list: To holds the dealer CRM, general manager
                                        // and manager addresses. The principal, regional manager,
                                        // ASM and escalation contacts go to CC, followed by the
                                        // fixed call-center addresses.
                                        dealer_Email = dtdealeror16.Rows[0]["E_Mail_Id_Of_Dealer_CRM"].ToString();
                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service_General_Manager"].ToString();

                                        }


                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString() != "")
                                        {
                                            if (dealer_Email != "")
                                            {
                                                dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();
                                            }
                                            else
                                                dealer_Email += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Sales_Service__Manager"].ToString();

                                        }


                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();
                                            }
                                            else
                                                ccEmail += dtdealeror16.Rows[0]["E_Mail_Id_of_Dealer_Principle"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();
                                            }
                                            else
                                                ccEmail += dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_Regional_Manager"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();
                                            }
                                            else
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_Sales_Service_ASM"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["Deepak_joshi_email"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["Deepak_joshi_email"].ToString();
                                            }
                                            else
                                                ccEmail = dtdealeror16.Rows[0]["Deepak_joshi_email"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString();
                                            }
                                            else
                                                ccEmail = dtdealeror16.Rows[0]["Karan_Shah_Email"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();
                                            }
                                            else
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_1Ravi"].ToString();

                                        }

                                        if (dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString() != "")
                                        {
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString();
                                            }
                                            else
                                                ccEmail = dtdealeror16.Rows[0]["E_Mail_Id_of_DALRETIX_CR_Level_2Mohan_San"].ToString();

                                        }
                                        if (ccEmail != "")
                                        {
                                            ccEmail = ccEmail + ",agent.one@callcenter.example,agent.two@callcenter.example";
                                        }
                                        else
                                        {
                                            ccEmail = "agent.one@callcenter.example,agent.two@callcenter.example";
                                        }
                                        // Subject gets the Reopen prefix after substitution,
                                        // matching the Repeat and Hot Alert prefixes above.
                                        emailSubject = "Reopen " + emailSubject;
                                    }

                                    // Seven arguments select the overload that sends through
                                    // SendMaillive with BCC; bccEmail is empty in every case here.
                                    // If To ends up empty, for example ASM_Contacted NO with
                                    // neither address column set, the mail library rejects it. The
                                    // error text then becomes the logged status.
                                    SendEmail(Process_Id, dealer_Email, ccEmail, bccEmail, emailSubject, Server.HtmlDecode(emailTemplate), dtLog.Rows[0]["Agent_Name"].ToString());
                                    // The PNA email follows the regular dealer email and reuses
                                    // the subject, body and list variables. It always uses the
                                    // mapped complaint dealer template, whatever template was
                                    // chosen above.
                                    if (pnaDisposition != "")
                                    {
                                        dtDD33 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                                        if (dtDD33.Rows.Count > 0)
                                        {
                                            emailTemplate = dtDD33.Rows[0]["Email_Content"].ToString();
                                            emailSubject = dtDD33.Rows[0]["Email_Subject"].ToString();

                                            // Only master and log columns are substituted here.
                                            // Directory-row tokens other than the two fixed ones
                                            // stay as written in this email.
                                            emailSubject = emailSubject.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                                            emailSubject = emailSubject.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());

                                            emailTemplate = emailTemplate.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                                            emailTemplate = emailTemplate.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());
                                            emailTemplate = emailTemplate.Replace("##Dealer_Contact_Number##", dealercontact_Mobile);
                                            emailTemplate = emailTemplate.Replace("##Concern_Person_Name##", Concern_person);

                                            foreach (DataColumn dc in dt.Columns)
                                            {
                                                emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                                                emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                                            }

                                            foreach (DataColumn dc in dtLog.Columns)
                                            {
                                                emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                                emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                            }

                                            // The chained assignment empties both lists, so the
                                            // PNA mail goes only to the PNA escalation addresses.
                                            ccEmail = dealer_Email = "";
                                            // To holds at most the single PNA escalation address.
                                            // An empty column leaves To empty, and the send then
                                            // fails with the library's error as status.
                                            if (dtdealeror16.Rows[0]["PNA_Esclation_Email"].ToString() != "")
                                            {
                                                if (dealer_Email != "")
                                                {
                                                    dealer_Email = dealer_Email + "," + dtdealeror16.Rows[0]["PNA_Esclation_Email"].ToString();
                                                }
                                                else
                                                {
                                                    dealer_Email = dtdealeror16.Rows[0]["PNA_Esclation_Email"].ToString();
                                                }
                                            }

                                            if (dtdealeror16.Rows[0]["PNA_Esclation_Pan_Email"].ToString() != "")
                                            {
                                                if (ccEmail != "")
                                                {
                                                    ccEmail = ccEmail + "," + dtdealeror16.Rows[0]["PNA_Esclation_Pan_Email"].ToString();
                                                }
                                                else
                                                {
                                                    ccEmail = dtdealeror16.Rows[0]["PNA_Esclation_Pan_Email"].ToString();
                                                }
                                            }


                                            // With a second PNA address in CC, the two call-center
                                            // addresses and two further escalation addresses are
                                            // appended. Without it, CC holds only the two
                                            // call-center addresses.
                                            if (ccEmail != "")
                                            {
                                                ccEmail = ccEmail + ",agent.one@callcenter.example,agent.two@callcenter.example,escalation.one@dealer-network.example,escalation.two@dealer-network.example";
                                            }
                                            else
                                            {
                                                ccEmail = "agent.two@callcenter.example,agent.one@callcenter.example";
                                            }
                                            bccEmail = "";
                                            // The PNA- prefix marks this second mail in the
                                            // subject and in the email log.
                                            SendEmail(Process_Id, dealer_Email, ccEmail, bccEmail, "PNA-" + emailSubject, Server.HtmlDecode(emailTemplate), dtLog.Rows[0]["Agent_Name"].ToString());
                                        }
                                    }
                                }
                            }

                            // The dealer SMS runs whenever the dealer row exists, independent of
                            // the email above. It still requires the first priority call and a
                            // dealer CRM mobile.
                            dtDD33 = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                            if (dtDD33.Rows.Count > 0)
                            {
                                if (!string.IsNullOrEmpty(dealercontact_Mobile) && priorityLogCount == 1)
                                {
                                    emailTemplate = dtDD33.Rows[0]["Template_Text"].ToString();

                                    emailTemplate = emailTemplate.Replace("<<Phone_No>>", dt.Rows[0]["Phone_No"].ToString());
                                    emailTemplate = emailTemplate.Replace("<<Master_Id>>", dt.Rows[0]["Master_Id"].ToString());
                                    // Dealer_Contact_Number is filled with the dealer's own CRM
                                    // mobile here, as in the dealer email.
                                    emailTemplate = emailTemplate.Replace("<<Dealer_Contact_Number>>", dealercontact_Mobile);

                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
                                    }

                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                                    }
                                    SendSMS(Process_Id, dealercontact_Mobile, emailTemplate);

                                    // Echoes the full SMS text to the response after the send
                                    // status written by SendSMS.
                                    Response.Write("<Br/>SendSMS sent to Dealer : " + emailTemplate);

                                    // The same text goes to the ASM and general manager mobiles,
                                    // each only when its number is set.
                                    if (!string.IsNullOrEmpty(escalation_ASM_Mobile))
                                    {
                                        SendSMS(Process_Id, escalation_ASM_Mobile, emailTemplate);
                                    }

                                    if (!string.IsNullOrEmpty(escalation_Gene_Mobile))
                                    {
                                        SendSMS(Process_Id, escalation_Gene_Mobile, emailTemplate);
                                    }

                                    // One more SMS to the ASM mobile repeats the text with a
                                    // shortened link to the complaint remark page. The link
                                    // carries the raw Master_Id query value and the ASM's name. If
                                    // shortening fails, the full link is appended instead.
                                    SendSMS(Process_Id, escalation_ASM_Mobile, emailTemplate + " " + MakeTinyUrl("crm-portal.example/Complaints/ComplaintRemark.aspx?MasterId=" + Master_Id + "&username=" + dtdealeror16.Rows[0]["Name_of_DALRETIX_Sales_Service_ASM"].ToString()));
                                }
                            }
                        }
                    }
                }
            }

            else if ((Process_Id == "203") && CallStatus == "Complete Dissatisfied")
            {
                // Process 203 path, for CallStatus exactly Complete Dissatisfied; unlike the 182
                // check, this comparison is case-sensitive. It reloads the same master row into
                // dt.
                dt = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Process_Id) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id));

                if (dt.Rows.Count > 0)
                {
                    // Four separate lookups read single columns of the service-department
                    // directory row. They are keyed by the master row's Dealer_Code column, not
                    // Assign_Dealer_Code as in the 182 and 184 paths.
                    string dealerEmail = FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE  dept='service' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string dealerMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string dealerasm = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_of_DALRETIX_Sales_Service_ASM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    // The dealer CRM name fills Name_Of_Dealer_CRM explicitly, because it is a
                    // directory column and not part of the master or log rows.
                    string cPersonCRM = FunciotnClassObj.ExecuteScalarString("SELECT Name_Of_Dealer_CRM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='service' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");

                    DataTable dt1 = new DataTable();
                    // This path uses fixed template ids rather than the mapping table: email
                    // template 16 here and SMS template 15 below.
                    dt1 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=16");

                    string emailTemplate = string.Empty;
                    string emailSubject = string.Empty;

                    if (dt1.Rows.Count > 0)
                    {

                        emailTemplate = dt1.Rows[0]["Email_Content"].ToString();
                        emailSubject = dt1.Rows[0]["Email_Subject"].ToString();

                    }

                    // The email needs the dealer CRM address and a non-empty template subject. The
                    // SMS below does not depend on either.
                    if (!string.IsNullOrEmpty(dealerEmail) && !string.IsNullOrEmpty(emailSubject))
                    {

                        emailSubject = emailSubject.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                        emailSubject = emailSubject.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());

                        emailTemplate = emailTemplate.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                        emailTemplate = emailTemplate.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());
                        emailTemplate = emailTemplate.Replace("##Dealer_Contact_Number##", dealerMobile);
                        emailTemplate = emailTemplate.Replace("##Name_Of_Dealer_CRM##", cPersonCRM);
                        foreach (DataColumn dc in dt.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                            emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                        }
                        foreach (DataColumn dc in dtLog.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                            emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                        }
                        // Six arguments select the helper-based overload, with the two fixed
                        // call-center addresses as CC.
                        SendEmail(Process_Id, dealerEmail, "agent.two@callcenter.example,agent.one@callcenter.example", emailSubject, Server.HtmlDecode(emailTemplate), dtLog.Rows[0]["Agent_Name"].ToString());

                    }

                    dt1 = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id=15");
                    if (dt1.Rows.Count > 0)
                    {

                        emailTemplate = dt1.Rows[0]["Template_Text"].ToString();
                        emailTemplate = emailTemplate.Replace("<<Phone_No>>", dt.Rows[0]["Phone_No"].ToString());
                        emailTemplate = emailTemplate.Replace("<<Master_Id>>", dt.Rows[0]["Master_Id"].ToString());
                        emailTemplate = emailTemplate.Replace("<<Dealer_Contact_Number>>", dealerMobile);
                        emailTemplate = emailTemplate.Replace("<<Name_Of_Dealer_CRM>>", cPersonCRM);
                        foreach (DataColumn dc in dt.Columns)
                        {
                            emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
                        }
                        foreach (DataColumn dc in dtLog.Columns)
                        {
                            emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                        }
                        // The same text goes first to the dealer CRM mobile, then to the ASM
                        // mobile.
                        SendSMS(Process_Id, dealerMobile, emailTemplate);
                        SendSMS(Process_Id, dealerasm, emailTemplate);
                    }
                }
            }

            else if ((Process_Id == "200") && CallStatus == "Complete Dissatisfied")
            {
                // Process 200 mirrors the 203 path but reads the Sale-department directory row and
                // uses email template 17 and SMS template 17.
                dt = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Process_Id) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id));

                if (dt.Rows.Count > 0)
                {
                    // As in the 203 path, each value needs its own query, keyed by Dealer_Code
                    // with the department fixed to Sale.
                    string dealerEmail = FunciotnClassObj.ExecuteScalarString("SELECT E_Mail_Id_Of_Dealer_CRM Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE  dept='Sale' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string dealerMobile = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='Sale' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string dealerasm = FunciotnClassObj.ExecuteScalarString("SELECT Mobile_Number_of_DALRETIX_Sales_Service_ASM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='Sale' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");
                    string cPersonCRM = FunciotnClassObj.ExecuteScalarString("SELECT Name_Of_Dealer_CRM FROM Process_" + DealerSearchProcessId + "_Master WHERE dept='Sale' AND Dealer_Code = '" + dt.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");

                    DataTable dt1 = new DataTable();
                    dt1 = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id=17");

                    string emailTemplate = string.Empty;
                    string emailSubject = string.Empty;

                    if (dt1.Rows.Count > 0)
                    {

                        emailTemplate = dt1.Rows[0]["Email_Content"].ToString();
                        emailSubject = dt1.Rows[0]["Email_Subject"].ToString();

                    }

                    if (!string.IsNullOrEmpty(dealerEmail) && !string.IsNullOrEmpty(emailSubject))
                    {

                        emailSubject = emailSubject.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                        emailSubject = emailSubject.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());

                        emailTemplate = emailTemplate.Replace("##Phone_No##", dt.Rows[0]["Phone_No"].ToString());
                        emailTemplate = emailTemplate.Replace("##Master_Id##", dt.Rows[0]["Master_Id"].ToString());
                        emailTemplate = emailTemplate.Replace("##Dealer_Contact_Number##", dealerMobile);
                        emailTemplate = emailTemplate.Replace("##Name_Of_Dealer_CRM##", cPersonCRM);
                        foreach (DataColumn dc in dt.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                            emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dt.Rows[0][dc.ColumnName].ToString());
                        }
                        foreach (DataColumn dc in dtLog.Columns)
                        {
                            emailSubject = emailSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                            emailTemplate = emailTemplate.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                        }
                        // Same fixed CC pair as the 203 path, sent through the helper overload
                        // without BCC.
                        SendEmail(Process_Id, dealerEmail, "agent.two@callcenter.example,agent.one@callcenter.example", emailSubject, Server.HtmlDecode(emailTemplate), dtLog.Rows[0]["Agent_Name"].ToString());

                    }

                    dt1 = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id=17");
                    if (dt1.Rows.Count > 0)
                    {

                        emailTemplate = dt1.Rows[0]["Template_Text"].ToString();
                        emailTemplate = emailTemplate.Replace("<<Phone_No>>", dt.Rows[0]["Phone_No"].ToString());
                        emailTemplate = emailTemplate.Replace("<<Master_Id>>", dt.Rows[0]["Master_Id"].ToString());
                        emailTemplate = emailTemplate.Replace("<<Dealer_Contact_Number>>", dealerMobile);
                        emailTemplate = emailTemplate.Replace("<<Name_Of_Dealer_CRM>>", cPersonCRM);
                        foreach (DataColumn dc in dt.Columns)
                        {
                            emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
                        }
                        foreach (DataColumn dc in dtLog.Columns)
                        {
                            emailTemplate = emailTemplate.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                        }
                        // Dealer CRM mobile and ASM mobile receive identical text.
                        SendSMS(Process_Id, dealerMobile, emailTemplate);
                        SendSMS(Process_Id, dealerasm, emailTemplate);
                    }
                }
            }
        }

    }


    /// <summary>
    /// Sends through the helper's SendMail with no BCC. The account is the first default row in
    /// Email_Accounts for processes 182 or 184, named directly in the query, so every caller gets
    /// the same account. The helper's status text is logged for the To and CC strings joined by a
    /// comma, then echoed to the response.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        DataTable dt = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '182' OR Process_Id = '184') AND isDefault = 1");

        if (dt.Rows.Count > 0)
        {

            // SMTP_isSSL must hold text that Convert.ToBoolean accepts, such as True or False.
            // Anything else throws here, and no catch in this class handles it.
            string sStatus = FunciotnClassObj.SendMail(emailID, emailCc, "", dt.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dt.Rows[0]["SMTP_Server"].ToString(), dt.Rows[0]["User_Name"].ToString(), dt.Rows[0]["Password"].ToString(), dt.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dt.Rows[0]["SMTP_isSSL"].ToString()));
            // The helper writes the log with the helper's own status text, whatever the outcome of
            // the send.
            FunciotnClassObj.generateEMailLog(dt.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, sStatus, sAgentName, dt.Rows[0]["Account_Id"].ToString());

            Response.Write("<br>EMail Send Status : " + sStatus);
        }
        else
        {
            // With no default account, nothing is sent. An error entry is logged with an empty
            // sender, account 0 and only the To address.
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }
    }

    /// <summary>
    /// Same account choice as the overload above, but sends through SendMaillive with BCC support
    /// and logs through generateEMailLog1, one row per address.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string emailBcc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        DataTable dt = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '182' OR Process_Id = '184') AND isDefault = 1");

        if (dt.Rows.Count > 0)
        {

            string sStatus = SendMaillive(emailID, emailCc, emailBcc, dt.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dt.Rows[0]["SMTP_Server"].ToString(), dt.Rows[0]["User_Name"].ToString(), dt.Rows[0]["Password"].ToString(), dt.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dt.Rows[0]["SMTP_isSSL"].ToString()));
            // The three lists are joined with commas even when parts are empty. For example, To a
            // with empty CC and BCC gives a,, and generateEMailLog1 skips the empty pieces.
            generateEMailLog1(dt.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc + "," + emailBcc, Email_Subject, emailTemplate, sStatus,
                 sAgentName, dt.Rows[0]["Account_Id"].ToString());

            Response.Write("<br>EMail Send Status : " + sStatus);
        }
        else
        {
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            // Same no-account handling as the helper overload: nothing is sent, and one error
            // entry with account 0 is logged.
            Response.Write("<br>Invalid Setting");
        }
    }

    /// <summary>
    /// Sends one SMS using the authentication string stored for the process in the Process table.
    /// With no string, nothing is sent and an error entry is logged instead.
    /// </summary>
    public void SendSMS(string Pid, string phoneNo, string sSMSMessage)
    {
        // The process id is converted with StringToInt before it is placed in the quoted SQL
        // literal.
        string sAuthenticationString = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Pid) + "'");
        if (!string.IsNullOrEmpty(sAuthenticationString))
        {
            // The phone text passes through StringToDecimal and back to text. The gateway and the
            // log both receive that converted form rather than the raw input.
            string sSMSStatus = FunciotnClassObj.SendSMS(sAuthenticationString, FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage);

            // The gateway reply is cut to its first 500 characters before logging. For example, a
            // 620-character reply keeps characters 0 to 499.
            if (sSMSStatus.Length > 500)
                sSMSStatus = sSMSStatus.Substring(0, 500);
            // The logged message is trimmed and has its single quotes removed. The agent name
            // comes from the AgentName field that Page_Load fills, not from a parameter.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), sSMSStatus.Trim(), AgentName, Pid, FunciotnClassObj.StringToInt(Convert.ToString(CampaignId)));
            Response.Write("<br>SMS Send Status : " + sSMSStatus);

        }
        else
        {
            // The failure entry takes the process id from the Pid query value rather than from the
            // Pid argument.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), "Error sending SMS : no account is configured to send SMS from this processs.", Convert.ToString(AgentName), Convert.ToString(Request.QueryString["Pid"]), FunciotnClassObj.StringToInt(Convert.ToString(CampaignId)));
            Response.Write("<br>Invalid Setting");

        }


    }

    /// <summary>
    /// Builds and sends an HTML mail with a freshly generated Message-Id. It returns a fixed
    /// success text, or the exception message on any failure, and callers log whichever text comes
    /// back as the status.
    /// </summary>
    public string SendMaillive(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        System.Net.Mail.MailMessage oMessage = new System.Net.Mail.MailMessage();
        try
        {
            // The message is built and sent only when an SMTP server name is given.
            if (!string.IsNullOrEmpty(emailServer))
            {
                // MailAddressCollection.Add parses comma-separated text, so the joined lists built
                // in Page_Load become separate recipients. An empty or malformed address throws
                // and is reported through the catch.
                oMessage.To.Add(emailTo);
                if (!string.IsNullOrEmpty(emailCc))
                    oMessage.CC.Add(emailCc);
                if (!string.IsNullOrEmpty(emailBcc))
                    oMessage.Bcc.Add(emailBcc);
                oMessage.From = new System.Net.Mail.MailAddress(emailFrom);
                oMessage.Subject = subject;
                oMessage.Body = content;
                Guid g = Guid.NewGuid();
                // The Message-Id is a new GUID at the SMTP host name inside angle brackets, for
                // example <guid@smtp-host>.
                oMessage.Headers.Add("Message-Id", string.Format("<{0}@{1}>", g.ToString(), emailServer));
                oMessage.IsBodyHtml = true;
                System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient();
                // Credentials is set after UseDefaultCredentials, so the account's user name and
                // password replace the default credentials. Reversing the two lines would change
                // which login is used.
                smtpClient.UseDefaultCredentials = true;
                smtpClient.Host = emailServer;
                smtpClient.Credentials = new NetworkCredential(userName, password);
                // SSL is turned on only when requested; otherwise the client keeps its default,
                // which is off.
                if (enableSsl)
                    smtpClient.EnableSsl = enableSsl;
                // A blank port falls back to 587. Any other text is trimmed and converted with
                // StringToInt.
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                    smtpClient.Port = 587;
                else
                    smtpClient.Port = FunciotnClassObj.StringToInt(smtpPort.Trim());

                smtpClient.Send(oMessage);

                // The message is disposed after a successful send; the catch disposes it too, so
                // both paths release it.
                oMessage.Attachments.Dispose();
                oMessage.Dispose();
            }

        }
        catch (Exception ex)
        {
            oMessage.Attachments.Dispose();
            oMessage.Dispose();
            // The exception text is returned in place of the success text, so callers log and
            // display the failure reason.
            return ex.Message;
        }
        return "E-Mail has been sent successfully.";
    }


    /// <summary>
    /// Writes one Email_Log row per address in the comma-separated list, as a single batch of
    /// INSERT statements run by one ExecuteCommand call. Every value has its single quotes doubled,
    /// and subject and message use N'' literals for Unicode text. For example, the list a,,b yields
    /// two INSERTs.
    /// </summary>
    public void generateEMailLog1(string fromEMail, string toEmail, string emailSubject, string emailMessage, string Status, string userName, string accountId)
    {
        // Fixed value written to the SAN_Email_STATUS column of every row.
        int SANSTATUS = 1;

        string[] toMultiEmail = toEmail.Split(',');
        string EmailLogSQLQry = string.Empty;

        for (int i = 0; i < toMultiEmail.Length; i++)
        {
            // Empty pieces from empty CC or BCC parts are skipped. Addresses are not trimmed, so
            // surrounding spaces are stored as they are.
            if (!string.IsNullOrEmpty(toMultiEmail[i]))
                EmailLogSQLQry = EmailLogSQLQry + "INSERT INTO Email_Log(Log_Date,From_Email,To_EMail,Subject,EMail_Message,Status,User_Name,Account_Id,SAN_Email_STATUS)Values(GetDate(),'" + fromEMail.Replace("'", "''") + "','" + toMultiEmail[i].Replace("'", "''") + "',N'" + emailSubject.Replace("'", "''") + "',N'" + emailMessage.Replace("'", "''") + "','" + Status.Replace("'", "''") + "','" + (userName ?? "").Replace("'", "''") + "','" + (accountId ?? "").Replace("'", "''") + "'," + SANSTATUS + ");";

        }

        // When the list holds no addresses, no command is run and nothing is logged.
        if (EmailLogSQLQry != string.Empty)
        {
            FunciotnClassObj.ExecuteCommand(EmailLogSQLQry);
        }
    }

    /// <summary>
    /// Returns a short link from the TinyURL create API, or the input on any failure. Inputs of 12
    /// characters or fewer come back unchanged.
    /// </summary>
    public static string MakeTinyUrl(string Url)
    {
        try
        {
            if (Url.Length <= 12)
                return Url;
            if (!Url.ToLower().StartsWith("http") && !Url.ToLower().StartsWith("ftp"))
                Url = "https://" + Url;
            WebRequest webRequest = WebRequest.Create("http://tinyurl.com/api-create.php?url=" + Url);
            WebResponse webResponse = webRequest.GetResponse();
            using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
            {
                // The whole response body is taken as the short link text.
                return sr.ReadToEnd();
            }
        }
        catch (Exception)
        {
            // Any request or read error falls back to the possibly prefixed long link, so callers
            // always get text to append.
            return Url;
        }
    }
}
