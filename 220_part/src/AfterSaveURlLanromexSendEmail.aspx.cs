/*
 * Handles one request that carries a process id and a record id in the query string. It loads that
 * record's master row and its newest log row, fills email and SMS templates from their columns,
 * and sends up to three messages: one email to the customer (or, for "crc", to a fixed internal
 * address), one email to the dealer, and one SMS to the customer. The Feedback=yes branch keys the
 * templates on the Feedback_* disposition columns. The CallType branch keys them on the
 * Master_Table_* columns, and for a Qualified/Hot lead it can attach a password-protected PDF
 * built from the shared myReport field, which Page_Unload later closes. SendEmail and SendSMS look
 * up the process's sending account, send, log the result and write a status line into the
 * response.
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
using System.IO;
using iTextSharp.text.pdf;
using System.Net.Mail;
using System.Net;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using iTextSharp.text;

public partial class AfterSaveURlLanromexSendEmail : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper behind every query, integer or decimal parse, SMS or plain mail send, and log
    /// write on this page.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Loaded only on the Qualified/Hot dealer path. It is disposed right after the PDF export
    /// there, and Page_Unload closes and disposes it again at the end of the request.
    /// </summary>
    CrystalDecisions.CrystalReports.Engine.ReportDocument myReport = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // This default is replaced before it is ever used, because all the work below runs
            // only when the query-string Pid parses to a value above zero.
            string sPid = "171";
            string sMasterId;
            // Starts empty so that SendEmail takes the plain-mail route. Only the Qualified/Hot
            // dealer path replaces it, with a one-element array holding the encrypted PDF path.
            string[] sEmailAttachements = new string[0];
            if (Request.QueryString["Pid"] != null && FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) > 0)
            {
                sPid = Request.QueryString["Pid"].ToString();
                // Feedback=yes is compared case-insensitively and takes priority: when it is
                // present, CallType is never looked at.
                if (Request.QueryString["Feedback"] != null && Request.QueryString["Feedback"].ToString().ToLower() == "yes")
                {
                    if (Request.QueryString["Master_Id"] != null)
                    {
                        sMasterId = Request.QueryString["Master_Id"].ToString();
                    }
                    else
                    {
                        // Processing goes on with id 0 after the error text, so the queries still
                        // run and messages go out only if a master row with Master_Id 0 exists.
                        Response.Write("Error : MasterId Required");
                        sMasterId = "0";
                    }

                    // The table name is built from the parsed process id, so Pid=5 reads
                    // Process_5_Master. Both ids pass through StringToInt before being
                    // concatenated into the SQL.
                    DataTable dtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(sPid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId));
                    // Highest Log_Id first, so only the newest log entry for the record is read.
                    // Later steps index Rows[0] of this table without a count check. If there is
                    // no log row, that read throws and the outer catch writes the exception
                    // message, and the remaining sends are skipped.
                    DataTable dtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(sPid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId) + " ORDER BY Log_Id DESC");
                    if (dtMaster.Rows.Count > 0)
                    {
                        string sCustPhoneNo = dtMaster.Rows[0]["Phone_No"].ToString();
                        string sCustEmail = dtMaster.Rows[0]["Email_Address1"].ToString();
                        // Quotes and spaces are stripped only for this emptiness test. A stored
                        // value of "' '" counts as blank, and the address falls back to Email_Id.
                        if (string.IsNullOrEmpty(sCustEmail.Replace("'", "").Trim()))
                        {
                            sCustEmail = dtMaster.Rows[0]["Email_Id"].ToString();
                        }
                        string sDealerEmail = dtMaster.Rows[0]["Dealer_Email_Id"].ToString();
                        // Lowercased, with single quotes doubled, because both values are embedded
                        // inside quoted SQL literals in the template lookups below.
                        string sDisposition = dtMaster.Rows[0]["Feedback_Disposition"].ToString().ToLower().Replace("'", "''");
                        string sSubDisposition = dtMaster.Rows[0]["Feedback_Sub_Disposition"].ToString().ToLower().Replace("'", "''");
                        DataTable dtEmail = new DataTable();
                        // The template table stores the sub-disposition as a combined
                        // "disposition-subdisposition" key. For example, disposition "qualified"
                        // and sub "hot" match 'qualified-hot'. Only the first returned row is
                        // used.
                        dtEmail = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Lanromex_Email_Template_Master ON Lanromex_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Master_Table_Disposition = '" + sDisposition + "' AND Master_Table_Sub_Disposition = '" + sDisposition + "-" + sSubDisposition + "' AND Email_To_Type = 'Customer'");
                        string sEmail = string.Empty, sSubject = string.Empty;
                        if (dtEmail.Rows.Count > 0)
                        {
                            sEmail = dtEmail.Rows[0]["Email_Content"].ToString();
                            sSubject = dtEmail.Rows[0]["Email_Subject"].ToString();
                        }
                        // For "crc", a fixed complaint subject and body replace whatever template
                        // was found, and the mail goes to a fixed internal address instead of the
                        // customer.
                        if (sSubDisposition.ToLower() == "crc")
                        {
                            sSubject = "##Title## ##FirstName## ##LastName## has registered a complaint.";
                            sEmail = "Hi Team,<br> ##Title## ##FirstName## ##LastName## contacted the Northwind Motors toll free number to report the following concern.##Remarks## The ticket id provided to him post capturing his concern is ##Master_Id##.<br> Please contact the customer on ##Phone_No## or email him on ##Email_Address1## as soon as possible. <br> Warm Regards,<br>Northwind Motors LMC Team";
                        }
                        // The customer mail is filled and sent only when a subject exists. A
                        // matched template with an empty subject, or no match at all, skips the
                        // customer mail, while "crc" always has a subject.
                        if (!string.IsNullOrEmpty(sSubject))
                        {
                            sSubject = sSubject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                            sSubject = sSubject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                            sEmail = sEmail.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                            sEmail = sEmail.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                            // Any ##Column## tag becomes that column's value from the master row.
                            // For example, ##City## is replaced by the row's City text, and a NULL
                            // value becomes an empty string.
                            foreach (DataColumn dc in dtMaster.Columns)
                            {
                                sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                            }

                            // The brochure link is picked from the lowercased car column. Any
                            // other value, including an empty one, simply removes the
                            // ##Brochure_Link## tag.
                            if (dtMaster.Rows[0]["car"].ToString().ToLower() == "classic")
                            {
                                sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/classic\"> Classic </a>");
                            }
                            else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "ecosport")
                            {
                                sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/ecosport\"> Eco Sport</a>");
                            }
                            else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "figo")
                            {
                                sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/figo\"> Figo </a>");
                            }
                            else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "endeavour")
                            {
                                sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/endeavour\"> Endeavour </a>");
                            }
                            else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "fiesta")
                            {
                                sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/fiesta\"> Fiesta </a>");
                            }
                            else
                            {
                                sEmail = sEmail.Replace("##Brochure_Link##", "");
                            }

                            // Log tags are replaced after master tags. When both tables have a
                            // column of the same name, the master value wins, because the tag is
                            // already gone by the time the log loop reaches it.
                            foreach (DataColumn dc in dtLog.Columns)
                            {
                                sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                            }
                            if (sSubDisposition.ToLower() == "crc")
                            {
                                // HtmlDecode turns entity-encoded template text into real markup,
                                // for example "&lt;br&gt;" into "<br>".
                                SendEmail(sPid, "custmail@northwind.example", sSubject, Server.HtmlDecode(sEmail), dtLog.Rows[0]["Agent_Name"].ToString(), sEmailAttachements);
                            }
                            else if (!string.IsNullOrEmpty(sCustEmail))
                            {
                                SendEmail(sPid, sCustEmail, sSubject, Server.HtmlDecode(sEmail), dtLog.Rows[0]["Agent_Name"].ToString(), sEmailAttachements);
                            }
                        }
                        // The dealer mail is independent of the customer mail. It looks up the
                        // 'Dealer' template with the same key and reuses dtEmail, sEmail and
                        // sSubject, overwriting the customer values. This path performs no
                        // brochure-link substitution.
                        if (!string.IsNullOrEmpty(sDealerEmail))
                        {
                            dtEmail = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Lanromex_Email_Template_Master ON Lanromex_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Master_Table_Disposition = '" + sDisposition + "' AND Master_Table_Sub_Disposition = '" + sDisposition + "-" + sSubDisposition + "' AND Email_To_Type = 'Dealer'");
                            if (dtEmail.Rows.Count > 0)
                            {
                                sEmail = dtEmail.Rows[0]["Email_Content"].ToString();
                                sSubject = dtEmail.Rows[0]["Email_Subject"].ToString();
                                sSubject = sSubject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                                sSubject = sSubject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                                sEmail = sEmail.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                                sEmail = sEmail.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                                foreach (DataColumn dc in dtMaster.Columns)
                                {
                                    sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                    sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                }
                                foreach (DataColumn dc in dtLog.Columns)
                                {
                                    sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                    sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                }
                                SendEmail(sPid, sDealerEmail, sSubject, Server.HtmlDecode(sEmail), dtLog.Rows[0]["Agent_Name"].ToString(), sEmailAttachements);
                            }
                        }
                        // SMS templates use <<Column>> tags instead of ##Column##. For "crc", a
                        // fixed apology text carrying the record's Master_Id is sent instead of a
                        // template.
                        if (!string.IsNullOrEmpty(sCustPhoneNo))
                        {
                            if (sSubDisposition.ToLower() == "crc")
                            {
                                SendSMS(sPid, sCustPhoneNo, "We apologize for the inconvenience caused. Your complaint has been registered with customer care on 1800-000-0000 with complaint id " + dtMaster.Rows[0]["Master_Id"].ToString() + ". Team Northwind Motors.");
                            }
                            else
                            {
                                // Uses the same combined disposition key, with SMS_To_Type
                                // 'Customer'. The filled text is kept in sSubject and sent only
                                // when a template row is found.
                                dtEmail = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN SyroTro_Template_Master ON SyroTro_Template_Master.SMS_Template_Id = Template_Master.Template_Id WHERE Master_Table_Disposition = '" + sDisposition + "' AND Master_Table_Sub_Disposition = '" + sDisposition + "-" + sSubDisposition + "' AND SMS_To_Type = 'Customer'");
                                if (dtEmail.Rows.Count > 0)
                                {
                                    sSubject = dtEmail.Rows[0]["Template_Text"].ToString();
                                    sSubject = sSubject.Replace("<<Phone_No>>", dtMaster.Rows[0]["Phone_No"].ToString());
                                    sSubject = sSubject.Replace("<<Master_Id>>", dtMaster.Rows[0]["Master_Id"].ToString());
                                    foreach (DataColumn dc in dtMaster.Columns)
                                    {
                                        sSubject = sSubject.Replace("<<" + dc.ColumnName + ">>", dtMaster.Rows[0][dc.ColumnName].ToString());
                                    }
                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        sSubject = sSubject.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                                    }
                                    SendSMS(sPid, sCustPhoneNo, sSubject);
                                }
                            }
                        }
                    }
                }
                else if (Request.QueryString["CallType"] != null)
                {
                    // The comparison is exact and case-sensitive, so a value such as "incoming"
                    // does nothing and produces no output.
                    if (Request.QueryString["CallType"].ToString() == "Incoming" || Request.QueryString["CallType"].ToString() == "Outgoing")
                    {
                        if (Request.QueryString["Master_Id"] != null)
                        {
                            sMasterId = Request.QueryString["Master_Id"].ToString();
                        }
                        else
                        {
                            Response.Write("Error : MasterId Required");
                            sMasterId = "0";
                        }

                        DataTable dtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(sPid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId));
                        DataTable dtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(sPid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(sMasterId) + " ORDER BY Log_Id DESC");
                        if (dtMaster.Rows.Count > 0)
                        {
                            string sCustPhoneNo = dtMaster.Rows[0]["Phone_No"].ToString();
                            string sCustEmail = dtMaster.Rows[0]["Email_Address1"].ToString();
                            if (string.IsNullOrEmpty(sCustEmail.Replace("'", "").Trim()))
                            {
                                sCustEmail = dtMaster.Rows[0]["Email_Id"].ToString();
                            }
                            string sDealerEmail = dtMaster.Rows[0]["Dealer_Email_Id"].ToString();
                            // This branch reads the Master_Table_* disposition columns instead of
                            // the Feedback_* ones. Otherwise it follows the feedback branch up to
                            // the dealer mail.
                            string sDisposition = dtMaster.Rows[0]["Master_Table_Disposition"].ToString().ToLower().Replace("'", "''");
                            string sSubDisposition = dtMaster.Rows[0]["Master_Table_Sub_Disposition"].ToString().ToLower().Replace("'", "''");
                            DataTable dtEmail = new DataTable();
                            dtEmail = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Lanromex_Email_Template_Master ON Lanromex_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Master_Table_Disposition = '" + sDisposition + "' AND Master_Table_Sub_Disposition = '" + sDisposition + "-" + sSubDisposition + "' AND Email_To_Type = 'Customer'");
                            string sEmail = string.Empty, sSubject = string.Empty;
                            if (dtEmail.Rows.Count > 0)
                            {
                                sEmail = dtEmail.Rows[0]["Email_Content"].ToString();
                                sSubject = dtEmail.Rows[0]["Email_Subject"].ToString();
                            }
                            if (sSubDisposition.ToLower() == "crc")
                            {
                                sSubject = "##Title## ##FirstName## ##LastName## has registered a complaint.";
                                sEmail = "Hi Team,<br> ##Title## ##FirstName## ##LastName## contacted the Northwind Motors toll free number to report the following concern.##Remarks## The ticket id provided to him post capturing his concern is ##Master_Id##.<br> Please contact the customer on ##Phone_No## or email him on ##Email_Address1## as soon as possible. <br> Warm Regards,<br>Northwind Motors LMC Team";
                            }
                            if (!string.IsNullOrEmpty(sSubject))
                            {
                                sSubject = sSubject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                                sSubject = sSubject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                                sEmail = sEmail.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                                sEmail = sEmail.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                                foreach (DataColumn dc in dtMaster.Columns)
                                {
                                    sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                    sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                }

                                if (dtMaster.Rows[0]["car"].ToString().ToLower() == "classic")
                                {
                                    sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/classic\"> Classic </a>");
                                }
                                else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "ecosport")
                                {
                                    sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/ecosport\"> Eco Sport</a>");
                                }
                                else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "figo")
                                {
                                    sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/figo\"> Figo </a>");
                                }
                                else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "endeavour")
                                {
                                    sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/endeavour\"> Endeavour </a>");
                                }
                                else if (dtMaster.Rows[0]["car"].ToString().ToLower() == "fiesta")
                                {
                                    sEmail = sEmail.Replace("##Brochure_Link##", "<a href=\"http://brochures.northwind.example/fiesta\"> Fiesta </a>");
                                }
                                else
                                {
                                    sEmail = sEmail.Replace("##Brochure_Link##", "");
                                }

                                foreach (DataColumn dc in dtLog.Columns)
                                {
                                    sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                    sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                }
                                if (sSubDisposition.ToLower() == "crc")
                                {
                                    SendEmail(sPid, "custmail@northwind.example", sSubject, Server.HtmlDecode(sEmail), dtLog.Rows[0]["Agent_Name"].ToString(), sEmailAttachements);
                                }
                                else if (!string.IsNullOrEmpty(sCustEmail))
                                {
                                    SendEmail(sPid, sCustEmail, sSubject, Server.HtmlDecode(sEmail), dtLog.Rows[0]["Agent_Name"].ToString(), sEmailAttachements);
                                }
                            }
                            if (!string.IsNullOrEmpty(sDealerEmail))
                            {
                                dtEmail = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Lanromex_Email_Template_Master ON Lanromex_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Master_Table_Disposition = '" + sDisposition + "' AND Master_Table_Sub_Disposition = '" + sDisposition + "-" + sSubDisposition + "' AND Email_To_Type = 'Dealer'");
                                if (dtEmail.Rows.Count > 0)
                                {
                                    sEmail = dtEmail.Rows[0]["Email_Content"].ToString();
                                    sSubject = dtEmail.Rows[0]["Email_Subject"].ToString();
                                    sSubject = sSubject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                                    sSubject = sSubject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                                    sEmail = sEmail.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                                    sEmail = sEmail.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                                    foreach (DataColumn dc in dtMaster.Columns)
                                    {
                                        sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                        sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                                    }
                                    foreach (DataColumn dc in dtLog.Columns)
                                    {
                                        sSubject = sSubject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                                        sEmail = sEmail.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString()); 
                                    }
                                    // This compares the raw column values case-sensitively, so a
                                    // row holding "qualified"/"hot" does not get the PDF, even
                                    // though the template lookup matched it in lowercase.
                                    if (dtMaster.Rows[0]["Master_Table_Disposition"].ToString() == "Qualified" && dtMaster.Rows[0]["Master_Table_Sub_Disposition"].ToString() == "Hot")
                                    {
                                        // The report file is resolved relative to this page, and
                                        // its parameters are filled from the master row.
                                        myReport.Load(Server.MapPath("HtmlToPdf.rpt"));
                                        myReport.SetParameterValue("NameOfDealer", "Dear " + dtMaster.Rows[0]["Dealer_Contact_Person_Name"].ToString() + ",");
                                        myReport.SetParameterValue("CustomerName", dtMaster.Rows[0]["Customer_Name"].ToString());
                                        myReport.SetParameterValue("CustomerCity", dtMaster.Rows[0]["City"].ToString());
                                        myReport.SetParameterValue("IntrestedModel", dtMaster.Rows[0]["model"].ToString());
                                        myReport.SetParameterValue("CustomerMobile", dtMaster.Rows[0]["Phone_No"].ToString());
                                        myReport.SetParameterValue("AlternateContact", dtMaster.Rows[0]["Phone1"].ToString());
                                        // The lead date is the server's current date as two-digit
                                        // day, two-digit month and four-digit year, separated by
                                        // slashes.
                                        myReport.SetParameterValue("LeadDate", System.DateTime.Now.ToString("dd/MM/yyyy"));
                                        myReport.SetParameterValue("ImageLoc", Server.MapPath("header.jpg"));
                                        CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
                                        CrystalReportViewer1.ReportSource = myReport;
                                        CrystalReportViewer1.Width = 1000;

                                        // Each session gets its own folder under ~/temp, so
                                        // concurrent requests from different sessions write their
                                        // PDFs to different paths.
                                        string sessionID = Session.SessionID.ToString();
                                        // The dealer's Last_Dealer_Assigned value becomes the PDF
                                        // password and is used for both the user and the owner
                                        // password.
                                        string li_password = dtMaster.Rows[0]["Last_Dealer_Assigned"].ToString();

                                        if (!Directory.Exists(Server.MapPath("~//temp//" + sessionID)))
                                        {
                                            Directory.CreateDirectory(Server.MapPath("~//temp//" + sessionID));
                                        }
                                        string temporaryFile = "~\\temp\\" + sessionID + "\\SampleNorthwindLead.pdf";
                                        string encryptedFile = Server.MapPath("~\\temp\\" + sessionID + "\\NorthwindLead.pdf");

                                        // The report is exported to an unencrypted PDF first and
                                        // disposed, and that file is then read back to produce the
                                        // encrypted copy that gets mailed.
                                        myReport.ExportToDisk(ExportFormatType.PortableDocFormat, Server.MapPath(temporaryFile));
                                        myReport.Dispose();
                                        using (Stream input = new FileStream(Server.MapPath(temporaryFile), FileMode.Open, FileAccess.Read, FileShare.Read))
                                        {
                                            using (Stream output = new FileStream(encryptedFile, FileMode.Create, FileAccess.Write, FileShare.None))
                                            {
                                                PdfReader pdfReader = new PdfReader(input);
                                                
                                                // Passing true requests the stronger encryption
                                                // option, and the permissions allow printing only.
                                                PdfEncryptor.Encrypt(pdfReader, output, true, li_password, li_password, PdfWriter.ALLOW_PRINTING);
                                            }
                                        }
                                        // A non-empty array switches SendEmail to the attachment
                                        // route and switches the body below to the fixed
                                        // EmailTemplate text.
                                        sEmailAttachements = new string[1];
                                        sEmailAttachements[0] = encryptedFile;
                                    }
                                    // When a PDF is attached, the body is the fixed hot-lead text
                                    // addressed to the dealer contact. The subject still comes
                                    // from the filled template. Without a PDF, the decoded
                                    // template is the body.
                                    SendEmail(sPid, sDealerEmail, sSubject, sEmailAttachements.Length > 0 ? EmailTemplate(dtMaster.Rows[0]["Dealer_Contact_Person_Name"].ToString()) : Server.HtmlDecode(sEmail), dtLog.Rows[0]["Agent_Name"].ToString(), sEmailAttachements);
                                }
                            }
                            if (!string.IsNullOrEmpty(sCustPhoneNo))
                            {
                                if (sSubDisposition.ToLower() == "crc")
                                {
                                    SendSMS(sPid, sCustPhoneNo, "We apologize for the inconvenience caused. Your complaint has been registered with customer care on 1800-000-0000 with complaint id " + dtMaster.Rows[0]["Master_Id"].ToString() + ". Team Northwind Motors.");
                                }
                                else
                                {
                                    dtEmail = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN SyroTro_Template_Master ON SyroTro_Template_Master.SMS_Template_Id = Template_Master.Template_Id WHERE Master_Table_Disposition = '" + sDisposition + "' AND Master_Table_Sub_Disposition = '" + sDisposition + "-" + sSubDisposition + "' AND SMS_To_Type = 'Customer'");
                                    if (dtEmail.Rows.Count > 0)
                                    {
                                        sSubject = dtEmail.Rows[0]["Template_Text"].ToString();
                                        sSubject = sSubject.Replace("<<Phone_No>>", dtMaster.Rows[0]["Phone_No"].ToString());
                                        sSubject = sSubject.Replace("<<Master_Id>>", dtMaster.Rows[0]["Master_Id"].ToString());
                                        foreach (DataColumn dc in dtMaster.Columns)
                                        {
                                            sSubject = sSubject.Replace("<<" + dc.ColumnName + ">>", dtMaster.Rows[0][dc.ColumnName].ToString());
                                        }
                                        foreach (DataColumn dc in dtLog.Columns)
                                        {
                                            sSubject = sSubject.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                                        }
                                        SendSMS(sPid, sCustPhoneNo, sSubject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends all remaining sends. Status lines already written for earlier
            // sends stay in the response, ahead of this message.
            Response.Write("<Br>" + ex.Message);
        }

    }
    /// <summary>
    /// Picks the process's default email account and sends through one of two routes. Mail with
    /// attachments goes through this page's own sender and log method. Mail without attachments
    /// goes through the helper's SendMail and generateEMailLog. The returned status text is logged
    /// and echoed into the response.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string Email_Subject, string emailTemplate, string sAgentName, string[] sEmailAttachements)
    {
        string Send_Status = "";
        // Only an account flagged isDefault = 1 for this process is used, and when several match,
        // the first row is taken.
        DataTable dtEmailAccount = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Process_Id = '" + FunciotnClassObj.StringToInt(Pid) + "' AND isDefault = 1");
        if (dtEmailAccount.Rows.Count > 0)
        {
            Send_Status = "";
            if (sEmailAttachements.Length > 0)
            {
                // Convert.ToBoolean accepts "True"/"False" in any case. Any other text, such as
                // "1", throws a FormatException, which reaches the catch in Page_Load.
                Send_Status = SendMailWithAttachment(emailID, "", "", dtEmailAccount.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, sEmailAttachements, dtEmailAccount.Rows[0]["SMTP_Server"].ToString(), dtEmailAccount.Rows[0]["User_Name"].ToString(), dtEmailAccount.Rows[0]["Password"].ToString(), dtEmailAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtEmailAccount.Rows[0]["SMTP_isSSL"].ToString()));
                generateEMailLogForAtt(dtEmailAccount.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, Send_Status, sAgentName, dtEmailAccount.Rows[0]["Account_Id"].ToString());
            }
            else
            {
                Send_Status = FunciotnClassObj.SendMail(emailID, dtEmailAccount.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtEmailAccount.Rows[0]["SMTP_Server"].ToString(), true, dtEmailAccount.Rows[0]["User_Name"].ToString(), dtEmailAccount.Rows[0]["Password"].ToString(), dtEmailAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtEmailAccount.Rows[0]["SMTP_isSSL"].ToString()));
                FunciotnClassObj.generateEMailLog(dtEmailAccount.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, Send_Status, sAgentName, dtEmailAccount.Rows[0]["Account_Id"].ToString());
            }
            Response.Write("<br>EMail Send Status : " + Send_Status);
        }
        else
        {
            // When no default account exists, an error entry is still logged, with an empty sender
            // and account id "0", so the attempt is recorded.
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }
    }
    /// <summary>
    /// Sends an SMS through the process's stored authentication string, logs the outcome and writes
    /// it into the response. An empty or missing string only logs an error entry.
    /// </summary>
    public void SendSMS(string Pid, string phoneNo, string sSMSMessage)
    {
        string Send_Status = "";
        string Uname = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Pid) + "'");
        if (!string.IsNullOrEmpty(Uname))
        {
            // The phone number is passed through StringToDecimal and back to text, both for
            // sending and for logging.
            Send_Status = FunciotnClassObj.SendSMS(Uname, FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage);
            // The agent name and campaign come from session state here, unlike email logging,
            // which takes the agent name from the log row. Apostrophes are removed from the logged
            // message text only.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), Send_Status.Trim(), Convert.ToString(Session["Agent_Name"]), Pid, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>SMS Send Status : " + Send_Status);
        }
        else
        {
            // This error entry takes the process id from Session["pid"], not from the Pid
            // parameter used on the success path.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), "Error sending SMS : no account is configured to send SMS from this processs.", Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>Invalid Setting");
        }
    }

    /// <summary>
    /// ASP.NET wires this handler by its name, so it runs at the end of every request, whether or
    /// not a report was ever loaded.
    /// </summary>
    private void Page_Unload(object sender, EventArgs e)
    {
        if (myReport != null)
        {
            myReport.Close();
            myReport.Dispose();
            GC.Collect();
        }
    }
    
    /// <summary>
    /// Builds an HTML mail with file attachments and sends it over SMTP. It returns either a
    /// success sentence or the exception message, and SendEmail logs that text as the status.
    /// </summary>
    public string SendMailWithAttachment(string emailTo, string emailCc, string emailBcc, string emailFrom, string subject, string content, string[] emailAttachement, string emailServer, string userName, string password, string smtpPort, bool enableSsl)
    {
        // This sets the process-wide TLS setting, so every later outgoing connection in the
        // application domain uses TLS 1.2 too.
        System.Net.ServicePointManager.SecurityProtocol = (System.Net.SecurityProtocolType)(System.Net.SecurityProtocolType.Tls12);
        System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage();
        try
        {
            // With an empty server name, nothing is sent, yet execution falls through to the
            // success message.
            if (!string.IsNullOrEmpty(emailServer))
            {
                // MailAddressCollection.Add accepts a comma-separated list, so one call can add
                // several recipients.
                mailMessage.To.Add(emailTo);
                if (!string.IsNullOrEmpty(emailCc))
                {
                    mailMessage.CC.Add(emailCc);
                }
                if (!string.IsNullOrEmpty(emailBcc))
                {
                    mailMessage.Bcc.Add(emailBcc);
                }
                mailMessage.From = new MailAddress(emailFrom);
                mailMessage.Subject = subject;
                mailMessage.Body = content;
                mailMessage.IsBodyHtml = true;
                if (emailAttachement != null)
                {
                    foreach (string mailAtt in emailAttachement)
                    {
                        // Each path must name a readable file. The Attachment constructor opens
                        // it, and a missing file throws into the catch below.
                        mailMessage.Attachments.Add(new System.Net.Mail.Attachment(mailAtt));
                    }
                }
                System.Net.Mail.SmtpClient smtpClient = new SmtpClient();
                smtpClient.Host = emailServer;
                smtpClient.Credentials = new NetworkCredential(userName, password);
                // EnableSsl is only ever set to true here. When the flag is false, the SmtpClient
                // default of false stays in place.
                if (enableSsl)
                {
                    smtpClient.EnableSsl = enableSsl;
                }
                // A blank port falls back to 587. Otherwise the trimmed text is parsed, so " 465 "
                // gives port 465.
                if (string.IsNullOrEmpty(smtpPort.Trim()))
                {
                    smtpClient.Port = 587;
                }
                else
                {
                    smtpClient.Port = FunciotnClassObj.StringToInt(smtpPort.Trim());
                }
                smtpClient.Send(mailMessage);


                // Disposing the attachments releases the open file handles on the PDF.
                mailMessage.Attachments.Dispose();
                mailMessage.Dispose();
            }
        }
        catch (Exception ex)
        {
            // On failure, the resources are released the same way, and the exception message
            // becomes the status that gets logged.
            mailMessage.Attachments.Dispose();
            mailMessage.Dispose();
            return (ex.Message);
        }
        return ("E-Mail has been sent successfully.");
    }
   
    /// <summary>
    /// Writes one Email_Log row per recipient, with a fixed SAN_Email_STATUS of 1, and runs all the
    /// inserts as one batched command. For example, "a@x,,b@y" produces two inserts, because empty
    /// entries are skipped.
    /// </summary>
    public void generateEMailLogForAtt(string fromEMail, string toEmail, string emailSubject, string emailMessage, string Status, string userName, string accountId)
    {
        int Sent_Att_Status = 1;
        string[] toEmailIds = toEmail.Split(',');
        string sqlQuery = string.Empty;

        for (int i = 0; i < toEmailIds.Length; i++)
        {
            if (!string.IsNullOrEmpty(toEmailIds[i]))
            {
                // Every text value has its quotes doubled before it is embedded. The N prefix on
                // the subject and message keeps Unicode text intact.
                sqlQuery = sqlQuery + "INSERT INTO Email_Log(Log_Date,From_Email,To_EMail,Subject,EMail_Message,Status,User_Name,Account_Id,SAN_Email_STATUS)Values(GetDate(),'" + fromEMail.Replace("'", "''") + "','" + toEmailIds[i].Replace("'", "''") + "',N'" + emailSubject.Replace("'", "''") + "',N'" + emailMessage.Replace("'", "''") + "','" + Status.Replace("'", "''") + "','" + (userName ?? "").Replace("'", "''") + "','" + (accountId ?? "").Replace("'", "''") + "'," + Sent_Att_Status + ");";
            }
        }
        // If every recipient entry was empty, no command is executed.
        if (sqlQuery != string.Empty)
        {
            FunciotnClassObj.ExecuteCommand(sqlQuery);
        }
    }

    public void SendCRCEmail()
    {
        
    }
    /// <summary>
    /// Returns a fixed HTML body addressed to the given dealer contact name. It is used in place of
    /// the template body when a PDF lead is attached.
    /// </summary>
    public string EmailTemplate(string NameOfDealer)
    {
        string emailContent = "";
        emailContent = emailContent + "Dear " + NameOfDealer + ",<br/><br/>" +
                  "         You have received a new HOT LEAD from the Northwind Motors Lead Management Centre. <br/>" +
                  "         You will also receive this lead in QCS shortly.<br/><br/>" +
                  "         Please action this immediately at your end.<br/><br/>Regards <br/>Team Northwind Motors ";
        return emailContent;
    }
}
