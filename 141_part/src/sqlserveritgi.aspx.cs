/*
 * Takes one lead over HTTP and writes it into the master and campaign mapping tables of one fixed
 * process and campaign. Page_Load first checks the process, the campaign and the mobile number,
 * then finds or creates a File_Master row. It merges the query-string and form pairs into one
 * array and uses that array three times: for insert columns, for update assignments and for SMS
 * placeholders. SplitPair decodes each name=value pair. The reply is one plain text message, such
 * as "Success", "Failed" or a validation message, and any exception message is HTML-encoded before
 * it is written.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Net.Mail;
using System.Data.SqlClient;
using System;
using System.Security.Cryptography;


public partial class SQLServer : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper instance; every database query, phone check, string helper and SMS call below
    /// goes through it.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Process and campaign are fixed here, so the Process and Campaign request keys never
        // choose the target tables; those keys are also kept out of the column lists below.
        string strProcessName = "PRIDALIN Main";
        string strCampaignName = "PRIDALIN_Online_Lead";

        string txtcustomermobile = "";
        string ProcessId = "";

        try
        {
            // ProcessId is read before the count check, but it is only used in a table name after
            // that check has confirmed the process row exists.
            ProcessId = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + strProcessName + "'");

            // Each branch writes one message and stops, so only the first failing check is
            // reported and nothing is written to the database.
            if (FunciotnClassObj.ExecuteScalar("SELECT Count(PId) FROM Process WHERE Process_Name = '" + strProcessName + "'") == 0)
            {
                Response.Write("Invalid Process Name.");
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Name = '" + strCampaignName + "'") == 0)
            {
                Response.Write("Invalid Campaign Name.");
            }
            else if (Request.QueryString["Mobile_No"] == null)
            {
                Response.Write("Mobile No Required.");
            }
            else if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["Mobile_No"])))
            {
                Response.Write("Invalid Mobile No.");
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + ProcessId + "_Master WHERE Phone_No='" + Request.QueryString["Mobile_No"].ToString().Replace("'", "''") + "'") > 0)
            {
                Response.Write("Phone No. already exists");

            }
            else
            {
                txtcustomermobile = Convert.ToString(Request.QueryString["Mobile_No"]);
                // Numbers longer than 11 characters go to SubString with start Length - 10 and
                // count 10; for example, a 12-character value gives start 2.
                if (txtcustomermobile.Length > 11)
                {
                    txtcustomermobile = FunciotnClassObj.SubString(txtcustomermobile, txtcustomermobile.Length - 10, 10);
                }

                // Quotes are doubled so the number can sit inside SQL string literals; every later
                // Phone_No comparison, and the DNC lookup, uses this value.
                string strMobileNoSql = txtcustomermobile.Replace("'", "''");

                // The initial "1" is always replaced by one of the two File_Master queries below.
                string strFileId = "1";
                string strSanFileName = "External Interface";

                string strCallAgainType = "External Interface";
                bool blnUpdateMaster = true;

                // Only "0" or "false" (in any case) turn off updating an existing master row; if
                // the key is missing or has any other value, updating stays on.
                if (Request.QueryString["UpdateMaster"] != null)
                {
                    if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                    {
                        blnUpdateMaster = false;
                    }
                }

                if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"].ToString()))
                {
                    strSanFileName = Request.QueryString["SANFileName"].ToString().Replace("'", "''");
                }

                if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
                {
                    strCallAgainType = Request.QueryString["CallAgainType"].ToString().Replace("'", "''");
                }

                // IsFileWise = 1 builds a per-campaign, per-day file name: "EI", the Campaign
                // value, a two-digit day, the full month name, a four-digit year and ".ei".
                if (Request.QueryString["IsFileWise"] != null && FunciotnClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
                {
                    // "%20" and '+' are turned into spaces in case the Campaign value still
                    // carries URL encoding, and quotes are doubled for the SQL below.
                    string strFileName = ("EI" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ') + DateTime.Now.ToString("ddMMMMyyyy") + ".ei").Replace("'", "''");
                    // One batch either reuses an existing file row, refreshing Updated_On and
                    // clearing Mark_for_Deletion before returning its File_Id, or inserts a new
                    // row and returns SCOPE_IDENTITY().
                    string strFileQry = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + strFileName + "') > 0) BEGIN" +
                    "    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + strFileName + "'" +
                    "   SELECT File_Id FROM File_Master WHERE File_Name = '" + strFileName + "'" +
                    "  END" +
                    "  ELSE" +
                    "    BEGIN " +
                    "     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + strFileName + "',GETDATE(),0,0)" +
                    "    SELECT Scope_Identity()" +
                    "   END";
                     strFileId = FunciotnClassObj.ExecuteScalarString(strFileQry);
                }
                else
                {
                    // The same find-or-create batch, keyed on the SAN file name: "External
                    // Interface" unless SANFileName was given.
                    string strFileQry = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + strSanFileName + "') > 0) BEGIN" +
                    "    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + strSanFileName + "'" +
                    "   SELECT File_Id FROM File_Master WHERE File_Name = '" + strSanFileName + "'" +
                    "  END" +
                    "  ELSE" +
                    "    BEGIN " +
                    "     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + strSanFileName + "',GETDATE(),0,0)" +
                    "    SELECT Scope_Identity()" +
                    "   END";

                    strFileId = FunciotnClassObj.ExecuteScalarString(strFileQry);
                }

                // Url.Query begins with '?', so Substring(1) removes it before splitting into
                // pairs; the earlier Mobile_No check means the query is never empty here.
                string strQueryString = Request.Url.Query;
                string[] arrQueryString = strQueryString.Substring(1).Split('&');
                // Request.Form.ToString() gives the posted fields URL-encoded; an empty form
                // yields one empty element, which SplitPair returns as a single item that the
                // Length > 1 checks skip.
                string strPostData = Request.Form.ToString();
                string[] arrPostData = strPostData.Split('&');

                // Query pairs come first and form pairs after them, so a name sent both ways
                // appears twice and produces two entries.
                string[] arrData = new string[arrQueryString.Length + arrPostData.Length];
                arrQueryString.CopyTo(arrData, 0);
                arrPostData.CopyTo(arrData, arrQueryString.Length);

                // These read the same ids as the validation queries, as strings for concatenation
                // into SQL.
                string strProcessId = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + strProcessName + "'");
                string strCampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + strCampaignName + "'");


                // Stored in SAN_DNC; it becomes 1 only when the number is found in the configured
                // DNC table.
                int intDNC = 0;

                // The names of the DNC table and its phone column come from Company_Setup; only
                // the first returned row is used.
                DataTable dtDNCConfig = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");

                // The DNC lookup runs only when that setup exists and the process has Check_DNC =
                // 1, and it matches only rows with Opstype 'A'.
                if (dtDNCConfig.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + strProcessId) == 1)
                {
                    if (FunciotnClassObj.ExecuteScalar(
                        "SELECT 1 FROM " + dtDNCConfig.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDNCConfig.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + strMobileNoSql + "'"
                        ) == 1)
                    {
                        intDNC = 1;
                    }
                }



                // The batch inserts when the phone is not yet in the master table or the process
                // has Duplicate_No_In_Process = 1; the column list and the values list are built
                // as two strings and joined at the end.
                string strQry = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT Phone_No FROM Process_" + strProcessId + "_Master WHERE Phone_No = '" + strMobileNoSql + "') OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + strProcessId + ") = 1 BEGIN INSERT INTO Process_" + strProcessId + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
                string strTempQry = ") VALUES(GETDATE(),'" + strSanFileName + "','" + strMobileNoSql + "'," + intDNC.ToString();

                // Each pair whose upper-cased name is not in the exclusion list becomes a master
                // column; Mobile_No is not in the list, so it is written as a column of that name
                // too.
                foreach (string item in arrData)
                {
                    string[] strTempQury = SplitPair(item);
                    if (strTempQury.Length > 1)
                    {
                        if (strTempQury[0].ToString().ToUpper() != "MODULE" &&
                            strTempQury[0].ToString().ToUpper() != "ACTION" &&
                            strTempQury[0].ToString().ToUpper() != "USERNAME" &&
                            strTempQury[0].ToString().ToUpper() != "PASSWORD" &&
                            strTempQury[0].ToString().ToUpper() != "PHONENO" &&
                            strTempQury[0].ToString().ToUpper() != "CAMPAIGN" &&
                            strTempQury[0].ToString().ToUpper() != "PROCESS" &&
                            strTempQury[0].ToString().ToUpper() != "SETCALLBACK" &&
                            strTempQury[0].ToString().ToUpper() != "SENDAUTOSMS" &&
                            strTempQury[0].ToString().ToUpper() != "SMSTEMPLATEID" &&
                            strTempQury[0].ToString().ToUpper() != "ISFILEWISE" &&
                            strTempQury[0].ToString().ToUpper() != "UPDATEMASTER" &&
                            strTempQury[0].ToString().ToUpper() != "SANFILENAME" &&
                            strTempQury[0].ToString().ToUpper() != "CALLAGAINTYPE"
                            )
                        {
                            // The name is wrapped in brackets, with ';' and quotes removed and ']'
                            // doubled.
                            strQry = strQry + ",[" + strTempQury[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                            // In values, ';' and quotes are removed, not doubled, so O'Neil is
                            // stored as ONeil.
                            strTempQry = strTempQry + ",'" + strTempQury[1].ToString().Replace(";", "").Replace("'", "") + "'";
                        }
                    }
                }

                // After the insert, @Master_Id takes the new identity value.
                strQry = strQry + strTempQry + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                if (blnUpdateMaster)
                {
                    // The ELSE branch exists only when blnUpdateMaster is true; without it, an
                    // existing phone leaves @Master_Id unset (NULL) in this batch.
                    strQry = strQry + " ELSE " + " BEGIN UPDATE Process_" + strProcessId + "_Master SET SAN_FileName = '" + strSanFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + intDNC.ToString();

                    foreach (string item in arrData)
                    {
                        string[] strTempQury = SplitPair(item);
                        if (strTempQury.Length > 1)
                        {
                            if (strTempQury[0].ToString().ToUpper() != "MODULE" &&
                                strTempQury[0].ToString().ToUpper() != "ACTION" &&
                                strTempQury[0].ToString().ToUpper() != "USERNAME" &&
                                strTempQury[0].ToString().ToUpper() != "PASSWORD" &&
                                strTempQury[0].ToString().ToUpper() != "PHONENO" &&
                                strTempQury[0].ToString().ToUpper() != "CAMPAIGN" &&
                                strTempQury[0].ToString().ToUpper() != "PROCESS" &&
                                strTempQury[0].ToString().ToUpper() != "SETCALLBACK" &&
                                strTempQury[0].ToString().ToUpper() != "SENDAUTOSMS" &&
                                strTempQury[0].ToString().ToUpper() != "SMSTEMPLATEID" &&
                                strTempQury[0].ToString().ToUpper() != "ISFILEWISE" &&
                                strTempQury[0].ToString().ToUpper() != "UPDATEMASTER" &&
                                strTempQury[0].ToString().ToUpper() != "SANFILENAME" &&
                                strTempQury[0].ToString().ToUpper() != "CALLAGAINTYPE"
                                )
                            {
                                // Uses the same filtering as the insert, but builds [name] =
                                // 'value' assignments.
                                strQry = strQry + ",[" + strTempQury[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + strTempQury[1].ToString().Replace(";", "").Replace("'", "") + "'";
                            }
                        }
                    }

                    // The update matches on Phone_No, so when duplicates exist every matching row
                    // is changed and @Master_Id is taken from the SELECT over those rows.
                    strQry = strQry + " WHERE Phone_No = '" + strMobileNoSql + "';" +
                    " SELECT @Master_Id = Master_Id FROM Process_" + strProcessId + "_Master WHERE Phone_No = '" + strMobileNoSql + "'; END";
                }

                // A mapping row for this campaign, customer and file is created, or else reset to
                // an undialed state; the second UPDATE then stamps the call-again phone, time and
                // type on it.
                strQry = strQry + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + strProcessId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + strCampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(strFileId) + ")" +
                    " INSERT INTO Campaign_" + strProcessId + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id)" +
                    " Values(" + strCampaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(strFileId) + ") ELSE" +
                    " UPDATE Campaign_" + strProcessId + "_Mapping SET Dialed = 0,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL" +
                    " WHERE Campaign_Id = " + strCampaignId + " AND Customer_Id = @Master_Id AND File_Id = " + FunciotnClassObj.StringToInt(strFileId) + ";" +
                    "UPDATE Campaign_" + strProcessId + "_Mapping SET Dialed = 0,Call_Again_PhoneNo = '" + strMobileNoSql + "',Call_Again_Time = GETDATE(),Call_Again_Type='" + strCallAgainType + "' WHERE Customer_Id = @Master_Id AND Campaign_Id = " + strCampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(strFileId) + ";";

                // Appending SELECT @Master_Id makes the master id the scalar result; any value of
                // 1 or more counts as success.
                int ret = FunciotnClassObj.ExecuteScalar(strQry + "SELECT @Master_Id");

                if (ret >= 1)
                {
                    // SMS is attempted only when both keys are present; the value of SendAutoSMS
                    // is not checked.
                    if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                    {
                        string strSMSText = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString().Replace("'", "''") + "'");

                        if (!string.IsNullOrEmpty(strSMSText))
                        {
                            // Branch placeholders are filled from the Branch_Master row linked
                            // through the new master row's Branch_Id.
                            DataTable dtReplace = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + strProcessId + "_Master ON Process_" + strProcessId + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + ret + "'");

                            if (dtReplace.Rows.Count > 0)
                            {
                                strSMSText = strSMSText.Replace("<<Branch_Name>>", dtReplace.Rows[0]["Branch_Name"].ToString());
                                strSMSText = strSMSText.Replace("<<Branch_Contact_Person>>", dtReplace.Rows[0]["Contact_Person"].ToString());
                                strSMSText = strSMSText.Replace("<<Branch_Address>>", dtReplace.Rows[0]["Branch_Address"].ToString());
                                strSMSText = strSMSText.Replace("<<Branch_PhoneNo>>", dtReplace.Rows[0]["Branch_PhoneNo"].ToString());
                                strSMSText = strSMSText.Replace("<<Branch_EmailId>>", dtReplace.Rows[0]["Branch_EmailId"].ToString());
                            }


                            // Request pairs fill <<Name>> placeholders; this exclusion list does
                            // not contain UPDATEMASTER or SANFILENAME, so those two can fill
                            // placeholders here.
                            foreach (string item in arrData)
                            {
                                string[] strTempQury = SplitPair(item);
                                if (strTempQury.Length > 1)
                                {
                                    if (strTempQury[0].ToString().ToUpper() != "MODULE" &&
                                        strTempQury[0].ToString().ToUpper() != "ACTION" &&
                                        strTempQury[0].ToString().ToUpper() != "USERNAME" &&
                                        strTempQury[0].ToString().ToUpper() != "PASSWORD" &&
                                        strTempQury[0].ToString().ToUpper() != "PHONENO" &&
                                        strTempQury[0].ToString().ToUpper() != "CAMPAIGN" &&
                                        strTempQury[0].ToString().ToUpper() != "PROCESS" &&
                                        strTempQury[0].ToString().ToUpper() != "SETCALLBACK" &&
                                        strTempQury[0].ToString().ToUpper() != "SENDAUTOSMS" &&
                                        strTempQury[0].ToString().ToUpper() != "SMSTEMPLATEID" &&
                                        strTempQury[0].ToString().ToUpper() != "ISFILEWISE" &&
                                        strTempQury[0].ToString().ToUpper() != "CALLAGAINTYPE"
                                        )
                                    {
                                        // String.Replace is case-sensitive, so <<name>> must match
                                        // the request key exactly after ';' and quotes are
                                        // removed.
                                        strSMSText = strSMSText.Replace("<<" + strTempQury[0].ToString().Replace(";", "").Replace("'", "") + ">>", strTempQury[1].ToString().Replace(";", "").Replace("'", ""));
                                    }
                                }
                            }
                            
                            // The Authentication_String of the process is passed to SendSMS
                            // together with the possibly shortened customer number.
                            string strResult = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + strProcessId + "'"), txtcustomermobile, strSMSText);

                            // Each send is logged with its result and the source label "External
                            // API".
                            FunciotnClassObj.generateSMSLog(txtcustomermobile, strSMSText, strResult, "External API", strProcessId);
                        }
                    }

                    // Written whenever the master id is 1 or more, whether or not an SMS was sent.
                    Response.Write("Success");
                }
                else
                {
                    Response.Write("Failed");
                }

            }
        }
        catch (Exception exp)
        {
            // Any exception ends the request with only its message, HTML-encoded.
            Response.Write(HttpUtility.HtmlEncode(exp.Message));
        }
    }

    /// <summary>
    /// Splits at the first '=' only, so "a=b=c" gives ["a", "b=c"]; each part is URL-decoded, and
    /// an item with no '=' comes back as one element.
    /// </summary>
    private string[] SplitPair(string item)
    {
        string[] arrPair = item.Split(new char[] { '=' }, 2);
        for (int i = 0; i < arrPair.Length; i++)
        {
            arrPair[i] = Server.UrlDecode(arrPair[i]);
        }
        return arrPair;
    }
}
