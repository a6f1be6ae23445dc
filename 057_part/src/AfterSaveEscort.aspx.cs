/*
 * Runs after a record is saved for one of several processes, chosen by the Pid query value and
 * identified by MasterId, and does all its work on the first, non-postback request. For most
 * processes it fills the client, customer and phone labels from that process's master table. When
 * the newest log entry for the record meets the process's condition, it sends a notification
 * email. Each mail loads a template from Email_Template and replaces its ##Column## placeholders
 * with values from a master row (and, for one process, the log row as well). It then builds To and
 * CC lists from dealer or escalation tables and hands everything to SendEmail, which picks the
 * process's default mail account, sends through the shared helper, logs the attempt and writes the
 * result into the response. Status and error messages go straight to the response, and any
 * exception is caught in Page_Load and its message written HTML-encoded.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using System.Drawing.Imaging;
using System.Web.Profile;

public class EscortAfterSave : System.Web.UI.Page
{
    /// <summary>
    /// Label controls tied by ID to the page markup; Page_Load HTML-encodes every database value it
    /// puts into their Text, because a Label renders its Text as raw markup.
    /// </summary>
    protected Label Client_Id;
    protected Label Customer_Name;
    protected Label Phone_No;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Shared helper instance used for every query, scalar lookup, mail send and mail log call on
    /// this page.
    /// </summary>
    FunciotnClass FunciotnClassOBj = new FunciotnClass();
    /// <summary>
    /// Reused across each branch: it first holds the master row used for the labels, then is
    /// overwritten with the newest log row, which later supplies Agent_Name (and, for Pid 2,
    /// Log_Id).
    /// </summary>
    DataTable dt = new DataTable();
    /// <summary>
    /// Initialized to true; the mail branches in Page_Load run only while it is true.
    /// </summary>
    bool SendMailflag = true;
    /// <summary>
    /// The Pid branches are separate if blocks, but each compares against a different literal, so
    /// at most one runs per request; an early return inside a branch ends the whole method.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Work is done only on the initial request, so a postback of this page neither reloads
            // the labels nor sends the mail again.
            if (!IsPostBack)
            {
                // Both MasterId and Pid must be present and non-empty; otherwise the else branch
                // at the bottom just waits one second and the page renders with empty labels.
                if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "" && Request.QueryString["Pid"] != null && Request.QueryString["Pid"] != "")
                {
                    if (SendMailflag == true)
                    {

                        // Pid 4: complaint and reopen notifications.
                        if (Request.QueryString["Pid"].ToString() == "4")
                        {

                            Console.WriteLine("cms");

                            // Pid is "4" inside this branch, so the table name resolves to
                            // Process_4_Master; MasterId is passed through StringToInt before it
                            // goes into the query.
                            dt = FunciotnClassOBj.GetData("SELECT Customer_Name,Phone_No FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master Where Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'");
                            if (dt.Rows.Count > 0)
                            {
                                // Client_Id is filled only when the master row exists, using a
                                // second scalar query for Complaint_ID.
                                Client_Id.Text = HttpUtility.HtmlEncode(FunciotnClassOBj.ExecuteScalarString("SELECT TOP 1 Complaint_ID FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'"));
                                Customer_Name.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Customer_Name"].ToString());
                                Phone_No.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Phone_No"].ToString());
                            }
                            // Newest log entry for the record: TOP 1 ordered by Start_Time
                            // descending, so only the latest call outcome decides whether mail
                            // goes out.
                            dt = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_" + Request.QueryString["Pid"].ToString() + "_Log WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "' ORDER BY Start_Time DESC");
                            // The status comparison is lower-cased, so "Complaint", "COMPLAINT" or
                            // "Reopen" all qualify; any other status sends nothing and writes no
                            // message.
                            if (dt.Rows.Count > 0 && (dt.Rows[0]["CallStatus"].ToString().ToLower() == "complaint" || dt.Rows[0]["CallStatus"].ToString().ToLower() == "reopen"))
                            {

                                DataTable dtEmailformat;
                                // Template 2 is used for a complaint and template 3 for a reopen.
                                if (dt.Rows[0]["CallStatus"].ToString().ToLower() == "complaint")
                                {

                                    dtEmailformat = FunciotnClassOBj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =2");

                                }
                                else
                                {
                                    dtEmailformat = FunciotnClassOBj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =3");
                                }
                                // Each of the three guards below writes a message and returns,
                                // ending Page_Load before any mail is sent; the labels filled
                                // above still render.
                                if (dtEmailformat.Rows.Count <= 0)
                                {
                                    Response.Write("Email Template not found !!");
                                    return;
                                }

                                // The inner join to escort_dealer_master matches Dealer_Code
                                // against the dealer's phone_no, so a record whose dealer code has
                                // no dealer row yields no row and the "Master Data not found"
                                // path. CONVERT style 13 cut to VARCHAR(11) keeps only the day,
                                // abbreviated month and year of each date.
                                DataTable dtMaster = FunciotnClassOBj.GetData("SELECT Complaint_Id,Customer_Name,process_4_master.State,process_4_master.District,process_4_master.Phone_No,process_4_master.Alternate_Number,Tractor_Modle,CONVERT(VARCHAR(11),Purchase_Date,13)Purchase_Date,CONVERT(VARCHAR(11),process_4_master.SAN_InsertDate,13)SAN_InsertDate,Escort_Dealer_Master.Dealership_Name,Complaint_MOde,Tractor_serial_Number,Tractor_Hours_Run,Complaint_Category,Complaint_description,Voice_of_Customer,Dealer_Code,Voice_of_Customer_Feedback FROM PROCESS_4_MASTER  JOIN escort_dealer_master ON process_4_master.Dealer_Code=escort_dealer_master.phone_no WHERE process_4_master.Master_Id=" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()));

                                if (dtMaster.Rows.Count <= 0)
                                {
                                    Response.Write("Master Data not found !!");
                                    return;
                                }

                                // Dealer recipients come from Process_19_master, matched on the
                                // same Dealer_Code; single quotes in the code are doubled so the
                                // value stays inside the SQL string literal.
                                DataTable dtDealer = FunciotnClassOBj.GetData("SELECT Emailid,TSMEMAILID,RSMEMAILID,HOEMAILID,SOEmailid FROM Process_19_master WHERE Phone_No='" + dtMaster.Rows[0]["Dealer_Code"].ToString().Replace("'", "''") + "'");

                                if (dtDealer.Rows.Count <= 0)
                                {
                                    Response.Write("Dealer Data not found !!");
                                    return;
                                }

                                string bodyformat = String.Empty;
                                string subjectformat = String.Empty;

                                if (dtEmailformat.Rows.Count > 0)
                                {

                                    bodyformat = dtEmailformat.Rows[0]["Email_Content"].ToString();
                                    subjectformat = dtEmailformat.Rows[0]["Email_Subject"].ToString();
                                }

                                // Placeholders are replaced only when the subject is non-empty;
                                // with an empty subject the body is sent with its ##...## markers
                                // left as stored.
                                if (!string.IsNullOrEmpty(subjectformat))
                                {

                                    for (int j = 0; j < dtMaster.Columns.Count; j++)
                                    {
                                        // Each column alias becomes a ##Name## marker, e.g. a
                                        // subject "Complaint ##Complaint_Id##" with Complaint_Id =
                                        // C12 becomes "Complaint C12". String.Replace is
                                        // case-sensitive, so markers must match the aliases
                                        // exactly as spelled in the query above.
                                        subjectformat = subjectformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                        bodyformat = bodyformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                    }

                                }

                                // CC is built from the HO, TSM, RSM and SO addresses in that
                                // order, comma-separated, skipping blanks; e.g. HO blank, TSM = A,
                                // RSM blank, SO = B gives "A,B". A DBNull column's ToString() is
                                // "", so null addresses are skipped too.
                                string emailcc = "";
                                if (dtDealer.Rows[0]["HOEMAILID"].ToString() != "")
                                {
                                    emailcc += dtDealer.Rows[0]["HOEMAILID"].ToString();
                                }
                                if (dtDealer.Rows[0]["TSMEMAILID"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtDealer.Rows[0]["TSMEMAILID"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtDealer.Rows[0]["TSMEMAILID"].ToString();
                                    }
                                }
                                if (dtDealer.Rows[0]["RSMEMAILID"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtDealer.Rows[0]["RSMEMAILID"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtDealer.Rows[0]["RSMEMAILID"].ToString();
                                    }
                                }

                                if (dtDealer.Rows[0]["SOEmailid"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtDealer.Rows[0]["SOEmailid"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtDealer.Rows[0]["SOEmailid"].ToString();
                                    }
                                }

                                // A fixed escalation address is always added after the dealer-side
                                // list.
                                emailcc += ",escalation.owner@mail.example";
                                // To is the dealer's Emailid; the body is HTML-decoded first, so
                                // entity-encoded markup in the stored template is sent as real
                                // characters. dt now holds the log row, so Agent_Name is the agent
                                // on the latest call.
                                SendEmail(Request.QueryString["Pid"].ToString(), dtDealer.Rows[0]["Emailid"].ToString(), emailcc, subjectformat, Server.HtmlDecode(bodyformat), dt.Rows[0]["Agent_Name"].ToString());

                            }
                        }

                        // Pid 2: PSF follow-up calls with a low rating or a complaint.
                        if (Request.QueryString["Pid"].ToString() == "2")
                        {

                            dt = FunciotnClassOBj.GetData("SELECT Customer_Name,Phone_No,Rating FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master Where Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'");
                            if (dt.Rows.Count > 0)
                            {
                                Client_Id.Text = HttpUtility.HtmlEncode(FunciotnClassOBj.ExecuteScalarString("SELECT Complaint_ID FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'"));
                                Customer_Name.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Customer_Name"].ToString());
                                Phone_No.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Phone_No"].ToString());
                                // The master row's Rating is kept in the phone label's ToolTip and
                                // read back in the mail condition below, besides showing as that
                                // label's tooltip.
                                Phone_No.ToolTip = dt.Rows[0]["Rating"].ToString();
                            }
                            dt = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_" + Request.QueryString["Pid"].ToString() + "_Log WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "' ORDER BY Start_Time DESC");
                            // Mail goes out when the latest log is "PSF Completed" with a rating
                            // strictly between 0 and 5 (e.g. 3 qualifies, 5 does not), or when its
                            // sub-disposition is "With Complaint" whatever the rating. These
                            // comparisons are case-sensitive.
                            if (dt.Rows.Count > 0 && ((dt.Rows[0]["CallStatus"].ToString() == "PSF Completed" && FunciotnClassOBj.StringToInt(Phone_No.ToolTip.ToString()) < 5 && FunciotnClassOBj.StringToInt(Phone_No.ToolTip.ToString()) > 0) || dt.Rows[0]["SAN_SUB_DISPOSITION"].ToString() == "With Complaint"))
                            {

                                DataTable dtEmailformat = FunciotnClassOBj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =1");

                                if (dtEmailformat.Rows.Count <= 0)
                                {
                                    Response.Write("Email Template not found !!");
                                    return;
                                }

                                // This row is keyed by the latest log's Log_Id rather than by
                                // MasterId, so Complaint_Date and Voice_of_Customer come from that
                                // log entry; Complaint_Mode is the constant 'PSF'.
                                DataTable dtMaster = FunciotnClassOBj.GetData("SELECT Complaint_Id,Customer_Name,escort_dealer_master.State,escort_dealer_master.District,process_2_master.Phone_No, CONVERT(VARCHAR(11),Process_2_Log.Start_Time,13)Complaint_Date,Tractor_Model,'PSF' Complaint_Mode,Process_2_LOG.Voice_of_Customer Voice_of_Customer,Escort_Dealer_Master.Dealership_Name, Tractor_serial_Number,Dealership_Name_Code  FROM PROCESS_2_MASTER  JOIN escort_dealer_master ON process_2_master.Dealership_Name_Code=escort_dealer_master.phone_no JOIN Process_2_Log ON Process_2_LOG.Master_Id=Process_2_Master.Master_Id WHERE Process_2_Log.log_Id=" + dt.Rows[0]["Log_Id"].ToString());
                                if (dtMaster.Rows.Count <= 0)
                                {
                                    Response.Write("Master Data not found !!");
                                    return;
                                }

                                // Dealer recipients are matched on Dealership_Name_Code, the same
                                // value the query above joins on.
                                DataTable dtDealer = FunciotnClassOBj.GetData("SELECT Emailid,TSMEMAILID,RSMEMAILID,HOEMAILID,SOEmailid FROM Process_19_Master WHERE Phone_No='" + dtMaster.Rows[0]["Dealership_Name_Code"].ToString().Replace("'", "''") + "'");

                                if (dtDealer.Rows.Count <= 0)
                                {
                                    Response.Write("Dealer Data not found !!");
                                    return;
                                }

                                string bodyformat = String.Empty;
                                string subjectformat = String.Empty;

                                if (dtEmailformat.Rows.Count > 0)
                                {

                                    bodyformat = dtEmailformat.Rows[0]["Email_Content"].ToString();
                                    subjectformat = dtEmailformat.Rows[0]["Email_Subject"].ToString();
                                }

                                if (!string.IsNullOrEmpty(subjectformat))
                                {

                                    for (int j = 0; j < dtMaster.Columns.Count; j++)
                                    {
                                        subjectformat = subjectformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                        bodyformat = bodyformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                    }

                                }

                                // Same recipient rules as the Pid 4 branch: HO, TSM, RSM and SO in
                                // order, blanks skipped, then the fixed escalation address.
                                string emailcc = "";
                                if (dtDealer.Rows[0]["HOEMAILID"].ToString() != "")
                                {
                                    emailcc += dtDealer.Rows[0]["HOEMAILID"].ToString();
                                }
                                if (dtDealer.Rows[0]["TSMEMAILID"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtDealer.Rows[0]["TSMEMAILID"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtDealer.Rows[0]["TSMEMAILID"].ToString();
                                    }
                                }
                                if (dtDealer.Rows[0]["RSMEMAILID"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtDealer.Rows[0]["RSMEMAILID"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtDealer.Rows[0]["RSMEMAILID"].ToString();
                                    }
                                }

                                if (dtDealer.Rows[0]["SOEmailid"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtDealer.Rows[0]["SOEmailid"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtDealer.Rows[0]["SOEmailid"].ToString();
                                    }
                                }

                                emailcc += ",escalation.owner@mail.example";
                                SendEmail(Request.QueryString["Pid"].ToString(), dtDealer.Rows[0]["Emailid"].ToString(), emailcc, subjectformat, Server.HtmlDecode(bodyformat), dt.Rows[0]["Agent_Name"].ToString());

                            }
                        }
                        // Pid 113: only the customer name and phone are shown, and Client_Id is
                        // left as it is; mail needs a latest log status of exactly "Valid".
                        if (Request.QueryString["Pid"].ToString() == "113")
                        {

                            dt = FunciotnClassOBj.GetData("SELECT Customer_Name,Phone_No FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master Where Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'");
                            if (dt.Rows.Count > 0)
                            {
                                Customer_Name.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Customer_Name"].ToString());
                                Phone_No.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Phone_No"].ToString());
                            }

                            dt = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_" + Request.QueryString["Pid"].ToString() + "_Log WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "' ORDER BY Start_Time DESC");
                            if (dt.Rows.Count > 0 && dt.Rows[0]["CallStatus"].ToString() == "Valid")
                            {

                                DataTable dtEmailformat = FunciotnClassOBj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =4");

                                if (dtEmailformat.Rows.Count <= 0)
                                {
                                    Response.Write("Email Template not found !!");
                                    return;
                                }

                                // SELECT * makes every master column available as a ##Column##
                                // placeholder in template 4.
                                DataTable dtMaster = FunciotnClassOBj.GetData("SELECT * FROM  PROCESS_" + Request.QueryString["Pid"].ToString() + "_MASTER WHERE Master_Id=" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()));
                                if (dtMaster.Rows.Count <= 0)
                                {
                                    Response.Write("Master Data not found !!");
                                    return;
                                }

                                string bodyformat = String.Empty;
                                string subjectformat = String.Empty;

                                if (dtEmailformat.Rows.Count > 0)
                                {

                                    bodyformat = dtEmailformat.Rows[0]["Email_Content"].ToString();
                                    subjectformat = dtEmailformat.Rows[0]["Email_Subject"].ToString();
                                }

                                if (!string.IsNullOrEmpty(subjectformat))
                                {

                                    for (int j = 0; j < dtMaster.Columns.Count; j++)
                                    {
                                        subjectformat = subjectformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                        bodyformat = bodyformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                    }

                                }


                                // Two fixed coordinator addresses start the CC list, and ABM_Email
                                // from the master row is appended when present.
                                string emailcc = "coordinator.one@mail.example,coordinator.two@mail.example";
                                if (dtMaster.Rows[0]["ABM_Email"].ToString() != "")
                                {
                                    emailcc += "," + dtMaster.Rows[0]["ABM_Email"].ToString();
                                }
                                // The recipient is the master row's Dealer_Email; when it is blank
                                // no mail is sent and nothing is written to the response.
                                if (dtMaster.Rows[0]["Dealer_Email"].ToString() != "")
                                {
                                    SendEmail(Request.QueryString["Pid"].ToString(), dtMaster.Rows[0]["Dealer_Email"].ToString(), emailcc, subjectformat, Server.HtmlDecode(bodyformat), dt.Rows[0]["Agent_Name"].ToString());

                                }
                            }
                        }

                        // Pid 129: complaint escalation routed by concern category; the label data
                        // comes from the Name and ticket_no columns.
                        if (Request.QueryString["Pid"].ToString() == "129")
                        {
                            dt = FunciotnClassOBj.GetData("SELECT Name,Phone_No FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master Where Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'");

                            if (dt.Rows.Count > 0)
                            {
                                Client_Id.Text = HttpUtility.HtmlEncode(FunciotnClassOBj.ExecuteScalarString("SELECT TOP 1 ticket_no FROM Process_" + Request.QueryString["Pid"].ToString() + "_Master WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'"));
                                Customer_Name.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Name"].ToString());
                                Phone_No.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Phone_No"].ToString());
                            }

                            // The latest log row is kept in its own table and drives the status
                            // check, the second placeholder pass and the agent name.
                            DataTable dtlog = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_" + Request.QueryString["Pid"].ToString() + "_Log WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "' ORDER BY Start_Time DESC");


                            if (dtlog.Rows.Count > 0)
                            {
                                // Lower-cased comparison, so any casing of "complaint" qualifies;
                                // any other status writes "call Status not match !!".
                                if (dtlog.Rows[0]["CallStatus"].ToString().ToLower() == "complaint")
                                {
                                    DataTable dtEmailformat = FunciotnClassOBj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =8");

                                    if (dtEmailformat.Rows.Count <= 0)
                                    {
                                        Response.Write("Email Template not found !!");
                                        return;
                                    }
                                    DataTable dtMaster = FunciotnClassOBj.GetData("SELECT * FROM  PROCESS_" + Request.QueryString["Pid"].ToString() + "_MASTER WHERE Master_Id=" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()));
                                    if (dtMaster.Rows.Count <= 0)
                                    {
                                        Response.Write("Master Data not found !!");
                                        return;
                                    }

                                    string bodyformat = String.Empty;
                                    string subjectformat = String.Empty;

                                    if (dtEmailformat.Rows.Count > 0)
                                    {

                                        bodyformat = dtEmailformat.Rows[0]["Email_Content"].ToString();
                                        subjectformat = dtEmailformat.Rows[0]["Email_Subject"].ToString();
                                    }

                                    if (!string.IsNullOrEmpty(subjectformat))
                                    {

                                        for (int j = 0; j < dtMaster.Columns.Count; j++)
                                        {
                                            subjectformat = subjectformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                            bodyformat = bodyformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                        }

                                        // Log columns are substituted after master columns, so a
                                        // name present in both tables (such as Master_Id) takes
                                        // the master value, and only markers still left get filled
                                        // from the log row.
                                        for (int j = 0; j < dtlog.Columns.Count; j++)
                                        {
                                            subjectformat = subjectformat.Replace("##" + dtlog.Columns[j].ColumnName + "##", dtlog.Rows[0][dtlog.Columns[j].ColumnName].ToString());
                                            bodyformat = bodyformat.Replace("##" + dtlog.Columns[j].ColumnName + "##", dtlog.Rows[0][dtlog.Columns[j].ColumnName].ToString());
                                        }

                                    }


                                    // The routing row comes from spd_escalation_matrix where Area
                                    // equals the master's Concern_Category; only the first
                                    // matching row is used.
                                    DataTable dtE = FunciotnClassOBj.GetData("select * from spd_escalation_matrix where Area='" + dtMaster.Rows[0]["Concern_Category"].ToString().Replace("'", "''") + "'");

                                    if (dtE.Rows.Count > 0)
                                    {
                                        string emailcc = "";
                                        string emailto = "";

                                        // To is the matrix's window person, and CC is that row's
                                        // Escalation1Email followed by three fixed addresses.
                                        emailto = dtE.Rows[0]["windowPersonEmail"].ToString();

                                        if (emailcc != "")
                                        {
                                            emailcc += "," + dtE.Rows[0]["Escalation1Email"].ToString();
                                        }
                                        else
                                        {
                                            emailcc = dtE.Rows[0]["Escalation1Email"].ToString();
                                        }

                                        emailcc += ",escalation.owner@mail.example,service.manager@mail.example,spares.query@mail.example";


                                        // With a blank window-person address no mail is sent and
                                        // nothing is written.
                                        if (emailto != "")
                                        {
                                            SendEmail(Request.QueryString["Pid"].ToString(), emailto, emailcc, subjectformat, Server.HtmlDecode(bodyformat), dtlog.Rows[0]["Agent_Name"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Written when no matrix row matches the concern category.
                                        Response.Write("Email Id not Found For Escalation1Email AND windowPersonEmail");
                                    }

                                }
                                else
                                {
                                    Response.Write("call Status not match !!");
                                }
                            }
                        }

                        // Pid 125: complaint notification; this branch leaves all three labels
                        // unset.
                        if (Request.QueryString["Pid"].ToString() == "125")
                        {
                            DataTable dtEmailformat = new DataTable();



                            dt = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_" + Request.QueryString["Pid"].ToString() + "_Log WHERE Master_Id ='" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + "' ORDER BY Start_Time DESC");
                            // Only a latest log status of "complaint", in any casing, sends the
                            // mail.
                            if (dt.Rows.Count > 0 && dt.Rows[0]["CallStatus"].ToString().ToLower() == "complaint")
                            {

                                dtEmailformat = FunciotnClassOBj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id =11");


                                if (dtEmailformat.Rows.Count <= 0)
                                {
                                    Response.Write("Email Template not found !!");
                                    return;
                                }

                                // The derived table picks each record's highest log_id with
                                // CallStatus 'Complaint', so the ticket time and TAT come from
                                // that complaint call. TAT is the whole hours from its Start_Time
                                // to now. The LEFT JOIN to Process_19_Master lets the row exist
                                // with null dealer, TSM and RSM addresses when no dealer matches
                                // Dealership_Code.
                                DataTable dtMaster = FunciotnClassOBj.GetData("Select Process_125_Master.Master_Id,Complaint_ID_Master,Customer_Name,Process_125_Master.State,Process_125_Master.District,Process_125_master.Phone_No Phone_No,Alt_number,Tractor_Model,CONVERT(Varchar,Process_125_Log.Start_Time) TicketGenerationDateTime, DATEDIFF(HOUR,Start_Time,getdate()) [TAT],Process_125_Master.Dealership_Name,Tractor_Sr_No,Running_Hours,Complaint_Category,Complaint_Description,Remarks [VOC], Process_19_Master.EmailID [DealerEmail],Process_19_Master.TSMEMAILID [TSMEmail],Process_19_Master.RSMEMAILID [RsmEmail],Process_125_Master.Complaint_Description1 from process_125_master JOIN (SELECT MAX(log_id)log_id,Master_id from process_125_log where CallStatus='Complaint' Group by Master_Id)T1 ON T1.Master_Id=Process_125_Master.Master_Id JOIN Process_125_log on Process_125_Log.Log_Id=T1.log_id LEFT JOIN Process_19_Master ON process_19_master.Phone_No=Process_125_Master.Dealership_Code Where Process_125_Master.Master_Id=" + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) +" Order by Start_Time desc");

                                string bodyformat = String.Empty;
                                string subjectformat = String.Empty;

                                if (dtEmailformat.Rows.Count > 0)
                                {

                                    bodyformat = dtEmailformat.Rows[0]["Email_Content"].ToString();
                                    subjectformat = dtEmailformat.Rows[0]["Email_Subject"].ToString();
                                }

                                if (!string.IsNullOrEmpty(subjectformat))
                                {

                                    for (int j = 0; j < dtMaster.Columns.Count; j++)
                                    {
                                        subjectformat = subjectformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                        bodyformat = bodyformat.Replace("##" + dtMaster.Columns[j].ColumnName + "##", dtMaster.Rows[0][dtMaster.Columns[j].ColumnName].ToString());
                                    }
                                }

                                // No row count is checked for this query, so an empty result makes
                                // the Rows[0] access throw, and the catch in Page_Load writes that
                                // exception's message instead of sending.
                                string emailcc = "";
                                string emailto = "";
                                // CC is TSM then RSM, comma-joined and skipping blanks, then two
                                // fixed addresses.
                                if (dtMaster.Rows[0]["TSMEmail"].ToString() != "")
                                {
                                    emailcc += dtMaster.Rows[0]["TSMEmail"].ToString();
                                }
                                if (dtMaster.Rows[0]["RsmEmail"].ToString() != "")
                                {
                                    if (emailcc != "")
                                    {
                                        emailcc += "," + dtMaster.Rows[0]["RsmEmail"].ToString();
                                    }
                                    else
                                    {
                                        emailcc += dtMaster.Rows[0]["RsmEmail"].ToString();
                                    }
                                }

                                emailcc += ",service.query@mail.example,escalation.owner@mail.example";
                                // The dealer address from the LEFT JOIN becomes To; it reads as ""
                                // when no dealer matched, and SendEmail is still called.
                                emailto = dtMaster.Rows[0]["DealerEmail"].ToString();
                                // The literal "125" equals Pid in this branch, so the same default
                                // mail account is chosen.
                                SendEmail("125", emailto, emailcc, subjectformat, Server.HtmlDecode(bodyformat), dt.Rows[0]["Agent_Name"].ToString());

                            }
                        }
                    }
                }
                else
                {
                    // Reached on a first request that lacks MasterId or Pid; it waits one second
                    // and lets the page render with nothing filled in.
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the queries, row access or mail sending ends the request here,
            // with only its message written, HTML-encoded.
            Response.Write(HttpUtility.HtmlEncode(ex.Message));
        }
    }

    /// <summary>
    /// Sends one message through the process's default account and records the attempt in the mail
    /// log. The To and CC strings are passed on unchanged, and the returned status is echoed into
    /// the response.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        // Pid goes through StringToInt, and only an account flagged isDefault = 1 for that process
        // is used; with several such rows, the first one returned is chosen.
        DataTable dtmailAcnt = FunciotnClassOBj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Process_Id = '" + FunciotnClassOBj.StringToInt(Pid) + "' AND isDefault = 1");
        if (dtmailAcnt.Rows.Count > 0)
        {
            // The SMTP_isSSL text must parse as a boolean ("True"/"False" in any casing), or
            // Convert.ToBoolean throws to the caller. DataRow lookups by name ignore case when
            // there is no exact match, so "SMTP_isSSL" finds the selected SMTP_IsSSl column.
            string m = FunciotnClassOBj.SendMail(emailID, emailCc, "", dtmailAcnt.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate
                          , dtmailAcnt.Rows[0]["SMTP_Server"].ToString(), dtmailAcnt.Rows[0]["User_Name"].ToString(), dtmailAcnt.Rows[0]["Password"].ToString(), dtmailAcnt.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtmailAcnt.Rows[0]["SMTP_isSSL"].ToString()));
            // The log records To and CC joined by a comma as one recipient string, together with
            // the send status returned in m and the account id.
            FunciotnClassOBj.generateEMailLog(dtmailAcnt.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, m, sAgentName, dtmailAcnt.Rows[0]["Account_Id"].ToString());
            // The status, CC and To are written HTML-encoded, so addresses or error text cannot
            // inject markup into the page.
            Response.Write(HttpUtility.HtmlEncode("EMail Send Status : " + m + "CC: " + emailCc + " ID:" + emailID));
        }
        else
        {
            // With no default account, a log row is still written with an empty sender, account id
            // "0" and a fixed error text in place of a send status.
            FunciotnClassOBj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("Invalid EMAIL Setting");
        }
    }

}
