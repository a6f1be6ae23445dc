/*
 * Accepts one lead per request for a named process and campaign, checks it, and stores it as a row
 * in that process's own master table plus a row in its campaign mapping table, answering with a
 * short status text. Page_Load runs a chain of checks, each of which writes a message and stops
 * the request; processes 240, 262 and 266 get extra field, dealer and duplicate rules. It then
 * finds or creates a File_Master row, looks up a do-not-disturb flag, builds one T-SQL batch that
 * inserts or updates the master and mapping rows, runs it, and can send a templated SMS. APILog
 * records outcomes for those three processes, and any exception's message becomes the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text.RegularExpressions;
using System.Collections.Generic;

public partial class SQLServer : System.Web.UI.Page
{
    private bool invalid;
    /// <summary>
    /// Helper instance that receives every SQL string this page runs, and also does the number
    /// conversions, substring and SMS sending used below.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    private bool UpdateExistingMasterData = true;

   /// <summary>
   /// Round-trips the trimmed value through StringToDecimal and back to a string. It then returns
   /// true only if the result is non-empty, has at most 10 characters and starts with 6, 7, 8 or 9.
   /// For example, "9876543210" gives true and "5876543210" gives false. Shorter numbers such as
   /// "98765" also pass, so callers that need exactly ten digits check the length separately.
   /// </summary>
   public bool IsMobileNo(String Value)
    {
        string MobileNo = "";
        MobileNo = FunciotnClassObj.StringToDecimal(Value.Trim()).ToString();
        if (!string.IsNullOrEmpty(MobileNo))
        {
            // More than ten characters is rejected before the first digit is looked at.
            if (MobileNo.Length > 10)
                return false;
            else
            {
                if ((MobileNo.Substring(0, 1) == "9" || MobileNo.Substring(0, 1) == "8" || MobileNo.Substring(0, 1) == "7" || MobileNo.Substring(0, 1) == "6"))
                    return true;
                else
                    return false;
            }
        }
        else
            return false;
    }
    /// <summary>
    /// Each request ends in exactly one written outcome: a validation message, a numbered "n-..."
    /// status, "0-Success"/"1-Failed", or an exception message.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string PhoneNo = "";
        string dataSource = "";
        // This local shadows the field. It decides whether the batch's ELSE branch updates an
        // existing master row (true) or only reads its Master_Id back (false).
        bool invalid = true;

        try
        {

            // The checks run in this order and the first failure ends the request. Process and
            // Campaign names are normalised ("%20" and '+' become spaces, quotes are removed)
            // before being counted by name, so zero matches means the name is unknown.
            if (Request.QueryString["Process"] == null)
                Response.Write("Process required.");
            else if (Request.QueryString["Campaign"] == null)
                Response.Write("Campaign required.");
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(PId) FROM Process WHERE Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "") + "'") == 0)
                Response.Write("Invalid Process Name.");
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Name = '" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "") + "'") == 0)
                Response.Write("Invalid Campaign Name.");
            else if (Request.QueryString["PhoneNo"] == null)
                Response.Write("Phone No Required.");
            else if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                Response.Write("Invalid Phone No.");
            else
            {

                // Inputs of up to ten characters are kept as sent, minus quotes. Longer ones ask
                // SubString for 10 characters starting at Length - 10, so a 12-character
                // "919876543210" becomes "9876543210".
                if (Request.QueryString["PhoneNo"].ToString().Trim().Length < 11)
                    PhoneNo = Request.QueryString["PhoneNo"].ToString().Trim().Replace("'", "");
                else
                    PhoneNo = FunciotnClassObj.SubString(Request.QueryString["PhoneNo"].ToString().Trim().Replace("'", ""), (Request.QueryString["PhoneNo"].ToString().Trim().Length - 10), 10);
               
                // ProcessId is used as a string both for comparisons and for splicing table names
                // such as Process_<id>_Master and Campaign_<id>_Mapping, so each process has its
                // own pair of tables.
                String ProcessId = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "") + "'");
                string CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "") + "'");
                string UpdateValueStr = "";

                // Placeholder file id. Both File_Master branches below replace it with the id
                // returned from the database.
                string SANFileId = "1";
                // Default file name and call-again type, used unless the SANFileName or
                // CallAgainType parameters override them further down.
                string SANFileName = "External Interface";
                string CallAgainType = "External Interface";

                // Extra rules applied only to these three process ids. A failure here writes a
                // numbered or plain message and returns before anything is written to the master
                // tables.
                if (ProcessId == "240" || ProcessId=="262" || ProcessId=="266")
                {
                    // The raw trimmed input and the normalised PhoneNo must both pass IsMobileNo.
                    // dataSource is still empty at this point, so these log rows carry no source.
                    if (!IsMobileNo(Request.QueryString["PhoneNo"].ToString().Trim()))
                    {
                        APILog("Resend with correct info", "Phone No not correct", Request.QueryString["PhoneNo"].ToString().Trim(), dataSource);
                        Response.Write("4-Resend with correct info(Phone No Not correct)");
                        return;
                    }

                    if (!IsMobileNo(PhoneNo))
                    {
                        APILog("Resend with correct info", "Phone No not correct", PhoneNo, dataSource);
                        Response.Write("4-Resend with correct info(Phone No Not correct)");
                        return;
                    }

                    // IsMobileNo accepts fewer than ten digits, so exact length is enforced here.
                    if (PhoneNo.Length != 10)
                    {
                        APILog("Resend with correct info", "Phone No not correct", PhoneNo, dataSource);
                        Response.Write("4-Resend with correct info(Phone Number Not Correct)");

                        return;
                    }

                    // Each required field must be present and non-empty. These failures write a
                    // message but make no APILog entry.
                    if (Request.QueryString["Mainsource"] == null || Request.QueryString["Mainsource"].ToString() == "")
                    {
                        Response.Write("Mainsource required !!");
                        return;
                    }
                    if (Request.QueryString["Sourcename"] == null || Request.QueryString["Sourcename"].ToString() == "")
                    {
                        Response.Write("Sourcename Required");
                        return;
                    }
                    if (Request.QueryString["Customer_Name"] == null || Request.QueryString["Customer_Name"].ToString() == "")
                    {
                        Response.Write("Customer_Name Required");
                        return;
                    }
                    if (Request.QueryString["Email_Address"] == null || Request.QueryString["Email_Address"].ToString() == "")
                    {
                        Response.Write("Email_Address Required");
                        return;
                    }
                    // The address must match the pattern in isValidEmail, not just be present.
                    if (!isValidEmail(Request.QueryString["Email_Address"].ToString()))
                    {
                        Response.Write("valid Email_Address Required");
                        return;
                    }
                    if (Request.QueryString["Senttime"] == null || Request.QueryString["Senttime"].ToString() == "")
                    {
                        Response.Write("Senttime Required");
                        return;
                    }
                    if (Request.QueryString["State"] == null || Request.QueryString["State"].ToString() == "")
                    {
                        Response.Write("State Required");
                        return;
                    }
                    if (Request.QueryString["City"] == null || Request.QueryString["City"].ToString() == "")
                    {
                        Response.Write("City Required");
                        return;
                    }
                    if (Request.QueryString["Car_Model"] == null || Request.QueryString["Car_Model"].ToString() == "")
                    {
                        Response.Write("Car_Model Required");
                        return;
                    }

                    // The lower-cased model must equal one of ten fixed names. Letter case in the
                    // input is ignored, but spaces and hyphens must match exactly.
                    if (Request.QueryString["Car_Model"].ToString().ToLower() != "lanromex figo" && Request.QueryString["Car_Model"].ToString().ToLower() != "lanromex aspire"
                    && Request.QueryString["Car_Model"].ToString().ToLower() != "lanromex endeavour" && Request.QueryString["Car_Model"].ToString().ToLower() != "lanromex ecosport" && Request.QueryString["Car_Model"].ToString().ToLower() != "new ecosport" 
                    && Request.QueryString["Car_Model"].ToString().ToLower() != "ecosport mca" && Request.QueryString["Car_Model"].ToString().ToLower() != "freestyle" && Request.QueryString["Car_Model"].ToString().ToLower() != "aspire - mca" 
                    && Request.QueryString["Car_Model"].ToString().ToLower() != "figo - mca" && Request.QueryString["Car_Model"].ToString().ToLower() != "new endeavour")
                    {
                        Response.Write("Car_Model Not Matched");
                        return;
                    }

                    // Dealer name and dealer mobile are required only for process 240. For that
                    // process the dealer mobile must also be exactly ten characters and pass
                    // IsMobileNo.
                    if (ProcessId == "240")
                    {
                        if (Request.QueryString["Dealer_Name"] == null || Request.QueryString["Dealer_Name"].ToString() == "")
                        {
                            Response.Write("Dealer_Name Required");
                            return;
                        }
                        if (Request.QueryString["Dealer_Mobile"] == null || Request.QueryString["Dealer_Mobile"].ToString() == "")
                        {
                            Response.Write("Dealer_Mobile Required");
                            return;
                        }

                        if (!IsMobileNo(Request.QueryString["Dealer_Mobile"].ToString()))
                        {
                            Response.Write("Provide correct Dealer Mobile No.");
                            return;
                        }
                        if (Request.QueryString["Dealer_Mobile"].ToString().Length != 10)
                        {
                            Response.Write("Provide correct Dealer Mobile No.");
                            return;
                        }
                    }
                    // Dealer_Code is required for all three processes.
                    if (Request.QueryString["Dealer_Code"] == null || Request.QueryString["Dealer_Code"].ToString() == "")
                    {
                        Response.Write("Dealer_Code Required");
                        return;
                    }

                    // Source label for later log rows, taken from Mainsource with quotes removed.
                    dataSource = Request.QueryString["Mainsource"].ToString().Replace("'", "");

                    // The same phone checks as above, repeated so that the log reason now includes
                    // the source.
                    if (!IsMobileNo(PhoneNo))
                    {
                        APILog("Resend with correct info", "Phone No not correct :- Source :" + Request.QueryString["Mainsource"].ToString().Replace("'", ""), PhoneNo, dataSource);
                        Response.Write("4-Resend with correct info");
                        return;
                    }

                    if (PhoneNo.Length != 10)
                    {
                        APILog("Resend with correct info", "Phone No not correct :- Source :" + Request.QueryString["Mainsource"].ToString().Replace("'", ""), PhoneNo, dataSource);
                        Response.Write("4-Resend with correct info(Phone Number)");
                        return;
                    }

                    // Each SELECT 1 yields 1 when a row exists, so a result of 0 or less means not
                    // found. The dealer name, then the dealer code, then the pair together must
                    // all appear in Process_164_Master, answering with codes 5, 7 and 7
                    // respectively.
                    if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process_164_Master Where Dealer_Name='" + Request.QueryString["Dealer_Name"].ToString().Replace("'", "") + "'") <= 0)
                    {
                        APILog("Invalid Dealer Name", "Dealer name not found :" + Request.QueryString["Dealer_Name"].ToString().Replace("'", ""), PhoneNo, dataSource);
                        Response.Write("5-Resend with correct info (Invalid Dealer Name)");
                        return;
                    }

                    if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process_164_Master Where Panda_Code_Sales='" + Request.QueryString["Dealer_Code"].ToString().Replace("'", "") + "'") <= 0)
                    {
                        APILog("Resend with correct info", "Dealer Code not found in Dealer Master:" + Request.QueryString["Dealer_Code"].ToString().Replace("'", ""), PhoneNo, dataSource);
                        Response.Write("7-Resend with correct info(Dealer Code)");
                        return;
                    }
                    if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process_164_Master Where Panda_Code_Sales='" + Request.QueryString["Dealer_Code"].ToString().Replace("'", "") + "' AND Dealer_Name='" + Request.QueryString["Dealer_Name"].ToString().Replace("'", "") + "'") <= 0)
                    {
                        APILog("Resend with correct info", "Dealer Code not found in Dealer Master:" + Request.QueryString["Dealer_Code"].ToString().Replace("'", ""), PhoneNo, dataSource);
                        Response.Write("7-Resend with correct info(Dealer Code and Dealer Name not match)");

                        return;
                    }

                    
                    // A positive result from the CheckPhoneNo database function rejects the lead
                    // with code 3 before anything else is written.
                    if (FunciotnClassObj.ExecuteScalar("SELECT webcrm.dbo.CheckPhoneNo('" + PhoneNo + "')") > 0)
                    {
                        APILog("Do not Send Again", "Duplicate :- Phone No", PhoneNo, dataSource);
                        Response.Write("3-Do not Send Again Duplicate Phone No");

                        return;
                    }
                    else if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Phone_No) FROM PROCESS_" + ProcessId + "_Master WHERE Phone_No='" + PhoneNo + "' AND Car_Model='" + Request.QueryString["Car_Model"].ToString().Replace("'", "") + "' AND Mainsource='" + Request.QueryString["Mainsource"].ToString().Replace("'", "") + "' AND Dealer_Code='" + Request.QueryString["Dealer_Code"].ToString().Replace("'", "''").Replace("'", "") + "' and DATEDIFF(dd,SAN_InsertDate,GETDATE()) > 7 AND DATEDIFF(dd,SAN_InsertDate,GETDATE()) <=30 ") > 0)
                    {
                        // Reached when a row with the same phone, model, source and dealer code
                        // was inserted more than 7 and at most 30 days ago. For example, a row
                        // inserted 10 days ago gives DATEDIFF 10 and matches, while one inserted 5
                        // days ago does not and leaves UpdateValueStr empty.
                        UpdateValueStr = "Update";
                        invalid = true;
                    }
                    else if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Phone_No) FROM PROCESS_" + ProcessId + "_Master WHERE Phone_No='" + PhoneNo + "' AND Car_Model='" + Request.QueryString["Car_Model"].ToString().Replace("'", "") + "'  AND Dealer_Code='" + Request.QueryString["Dealer_Code"].ToString().Replace("'", "''").Replace("'", "") + "' and DATEDIFF(dd,SAN_InsertDate,GETDATE())> 7 AND DATEDIFF(dd,SAN_InsertDate,GETDATE()) <=30") > 0)
                    {
                        // Same 8–30 day window, but ignoring Mainsource.
                        UpdateValueStr = "Update";
                        invalid = true;
                    }
                
                }

                if (Request.QueryString["UpdateMaster"] != null)
                {

                    // "0" or "false" (in any case) turns off updating of an existing master row.
                    // The batch then only looks up that row's Master_Id.
                    if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                        invalid = false;
                    
                }

                // Overrides have their quotes doubled because they are placed inside SQL string
                // literals.
                if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"].ToString()))
                    SANFileName = Request.QueryString["SANFileName"].ToString().Replace("'", "''");


                if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
                    CallAgainType = Request.QueryString["CallAgainType"].ToString().Replace("'", "''");

                //Apply SAN File Mapping
                if (Request.QueryString["IsFileWise"] != null && FunciotnClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
                {
                    // With IsFileWise=1 the file name is "EI" plus the normalised campaign name
                    // plus the current date (two-digit day, full month name, four-digit year) plus
                    // ".ei", giving one file per campaign per day.
                    string FileName = "EI" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "") + DateTime.Now.ToString("ddMMMMyyyy") + ".ei";
                    // If the file name exists, its Updated_On is refreshed, Mark_for_Deletion is
                    // cleared and its File_Id is returned. Otherwise a row is inserted with
                    // IsActive 0 and its new identity is returned. Either way the scalar is the
                    // file's id.
                    string SQLString = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + FileName + "') > 0) "
                                     + "BEGIN"
                                     + "    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "' "
                                     + "   SELECT File_Id FROM File_Master WHERE File_Name = '" + FileName + "' "
                                     + "  END "
                                     + "  ELSE"
                                     + "    BEGIN "
                                     + "     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileName + "',GETDATE(),0,0)"
                                     + "    SELECT Scope_Identity() "
                                     + "   END";
                    SANFileId = FunciotnClassObj.ExecuteScalarString(SQLString);
                }
                else
                {
                    // Same find-or-create logic, keyed on SANFileName (the default or the
                    // override).
                    string SQLString = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + SANFileName + "') > 0) "
                                    + "BEGIN"
                                    + "    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + SANFileName + "' "
                                    + "   SELECT File_Id FROM File_Master WHERE File_Name = '" + SANFileName + "' "
                                    + "  END "
                                    + "  ELSE"
                                    + "    BEGIN "
                                    + "     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + SANFileName + "',GETDATE(),0,0)"
                                    + "    SELECT Scope_Identity() "
                                    + "   END";
                    SANFileId = FunciotnClassObj.ExecuteScalarString(SQLString);
                }
                
                // Rebuilds every request parameter from the raw query string, dropping the leading
                // '?'. Splitting on '&' happens before URL-decoding, so an encoded '&' inside a
                // value stays within its pair.
                string APIUrl = Request.Url.Query;
                string[] Param = APIUrl.Substring(1).Split('&');
                for (int i = 0; i < Param.Length; i++) { Param[i] = Server.UrlDecode(Param[i]); }

                // Posted form fields are gathered the same way. An empty body yields one empty
                // entry, which the loops below skip because it has no '='.
                string AddtionalInfo = Request.Form.ToString();
                string[] AddtionalParam = AddtionalInfo.Split('&');
                for (int i = 0; i < AddtionalParam.Length; i++) { AddtionalParam[i] = Server.UrlDecode(AddtionalParam[i]); }

                // Query parameters come first, then form fields. A key sent in both places appears
                // twice.
                string[] Parameters=new string[Param.Length + AddtionalParam.Length];
                Param.CopyTo(Parameters, 0);
                AddtionalParam.CopyTo(Parameters, Param.Length);


                // Set to 1 only when Company_Setup names a DND table and phone column, the process
                // has Check_DNC = 1, and the first such table holds this phone with Opstype 'A'.
                // The value is stored in SAN_DNC.
                int IsDND = 0;

                DataTable DNCDetails = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                if (DNCDetails.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + ProcessId) == 1)
                {
                    // Check
                    if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + DNCDetails.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + DNCDetails.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + PhoneNo + "'") == 1)
                        IsDND = 1;
                }

                string MasterInsert = "";

                //Generate Insert Sql for Master Data
                if(ProcessId=="240" || ProcessId=="262" ||  ProcessId=="266")
                {
                    // With no update marker, a new master row is inserted only if the phone is
                    // absent from the table or the process has Duplicate_No_In_Process = 1. With
                    // UpdateValueStr "Update", the "and 1=2" leaves the subquery empty, so NOT
                    // EXISTS is true and the INSERT branch always runs.
                    if (UpdateValueStr == "insert" || UpdateValueStr == "")//Insert Permitted
                    {
                         MasterInsert = "DECLARE @Master_Id Int; "
                                     + "IF NOT EXISTS(SELECT Phone_No FROM Process_" + ProcessId + "_Master WHERE Phone_No = '" + PhoneNo + "') "
                               + "OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + ProcessId + ") = 1";
                    }
                    else
                        MasterInsert = "DECLARE @Master_Id Int; "
                                    + "IF NOT EXISTS(SELECT Phone_No FROM Process_" + ProcessId + "_Master WHERE Phone_No = '" + PhoneNo + "' and 1=2)";
                }
                else
                {
                     // Every other process uses the same guard: insert when the phone is new or
                     // duplicates are allowed.
                     MasterInsert = "DECLARE @Master_Id Int; "
                                     + "IF NOT EXISTS(SELECT Phone_No FROM Process_" + ProcessId + "_Master WHERE Phone_No = '" + PhoneNo + "') "
                               + "OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + ProcessId + ") = 1";
                }
                
                
                // Column list of the INSERT. The fixed columns come first and the loop below
                // appends one column per extra request parameter.
                MasterInsert = MasterInsert + " BEGIN "
                                  + "INSERT INTO Process_" + ProcessId + "_Master "
                              + "(SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";

                // Values list kept in step with the column list. IsDND is numeric, so it is not
                // quoted.
                string ValueStr = ") VALUES(GETDATE(),'" + SANFileName + "','" + PhoneNo + "'," + IsDND;

                // Each pair is split at the first '=' only, so values may contain '='. Pairs
                // without '=' and the reserved control keys (compared upper-case) are skipped. For
                // example, "State=XY" appends ",[State]" and ",'XY'". Every other parameter must
                // therefore name a real column of the master table. A key sent twice names the
                // same column twice, and SQL Server then rejects the INSERT.
                foreach (string Para in Parameters)
                {
                    String[] Pair = Para.Split(new char[] { '=' }, 2);
                    if (Pair.Length > 1 && Pair[0].ToString().ToUpper() != "MODULE" && Pair[0].ToString().ToUpper() != "ACTION"
                        && Pair[0].ToString().ToUpper() != "USERNAME" && Pair[0].ToString().ToUpper() != "PASSWORD"
                        && Pair[0].ToString().ToUpper() != "PHONENO" && Pair[0].ToString().ToUpper() != "CAMPAIGN"
                        && Pair[0].ToString().ToUpper() != "PROCESS" && Pair[0].ToString().ToUpper() != "SETCALLBACK"
                        && Pair[0].ToString().ToUpper() != "SENDAUTOSMS" && Pair[0].ToString().ToUpper() != "SMSTEMPLATEID"
                        && Pair[0].ToString().ToUpper() != "ISFILEWISE" && Pair[0].ToString().ToUpper() != "UPDATEMASTER" && Pair[0].ToString().ToUpper() != "SANFILENAME" && Pair[0].ToString().ToUpper() != "CALLAGAINTYPE")
                    {
                        // In the column name, semicolons and quotes are removed and ']' is doubled
                        // so it stays inside the bracketed identifier. The value below loses its
                        // semicolons and quotes.
                        MasterInsert = MasterInsert + "," + "[" + Pair[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                        ValueStr = ValueStr + ",'" + Pair[1].ToString().Replace(";", "").Replace("'", "") + "'";
                    }
                }



                // SCOPE_IDENTITY gives the new row's Master_Id to the mapping statements that
                // follow.
                MasterInsert = MasterInsert + ValueStr + "); " 
                            + "SELECT @Master_Id = SCOPE_IDENTITY(); "
                            + "END ";

                // The ELSE branch runs only when the IF guard is false, that is, when the phone
                // already exists and duplicates are not allowed. It refreshes the file name,
                // insert date, DNC flag and every extra column.
                if (invalid)//Update Permitted
                {
                    MasterInsert = MasterInsert + " ELSE " + " BEGIN " + "UPDATE Process_" + ProcessId + "_Master SET "
                                                        + "SAN_FileName = '" + SANFileName + "'"
                                                        + ",SAN_InsertDate = GETDATE()"
                                                        + ",SAN_DNC = " + IsDND;
                    foreach (string Para in Parameters)
                    {
                        String[] Pair = Para.Split(new char[] { '=' }, 2);
                        if (Pair.Length > 1 && Pair[0].ToString().ToUpper() != "MODULE" && Pair[0].ToString().ToUpper() != "ACTION"
                            && Pair[0].ToString().ToUpper() != "USERNAME" && Pair[0].ToString().ToUpper() != "PASSWORD"
                            && Pair[0].ToString().ToUpper() != "PHONENO" && Pair[0].ToString().ToUpper() != "CAMPAIGN"
                            && Pair[0].ToString().ToUpper() != "PROCESS" && Pair[0].ToString().ToUpper() != "SETCALLBACK"
                            && Pair[0].ToString().ToUpper() != "SENDAUTOSMS" && Pair[0].ToString().ToUpper() != "SMSTEMPLATEID"
                            && Pair[0].ToString().ToUpper() != "ISFILEWISE" && Pair[0].ToString().ToUpper() != "UPDATEMASTER" && Pair[0].ToString().ToUpper() != "SANFILENAME" && Pair[0].ToString().ToUpper() != "CALLAGAINTYPE")
                        {
                            // Builds the same filtered parameters as the INSERT, here as [column]
                            // = 'value' assignments.
                            MasterInsert = MasterInsert + ",[" + Pair[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + Pair[1].ToString().Replace(";", "").Replace("'", "") + "'";
                        }
                    }
                    if(ProcessId=="240" || ProcessId=="262")
                    {
                        // For processes 240 and 262 with the "Update" marker, the WHERE clause is
                        // narrowed to the same dealer code and source with an insert date at most
                        // 7 days old. Otherwise every row with this phone is updated.
                        if (UpdateValueStr == "Update")//Update Condition Is Applicable
                            MasterInsert = MasterInsert + "WHERE Phone_No='" + PhoneNo + "' AND Dealer_Code='" + Request.QueryString["Dealer_Code"].ToString().Replace("'", "") + "' AND Mainsource='"+Request.QueryString["Mainsource"].ToString().Replace("'","")+"' and DATEDIFF(dd,SAN_InsertDate,GETDATE()) <= 7 ";
                        else
                            MasterInsert = MasterInsert + " WHERE Phone_No = '" + PhoneNo + "';";
                    }
                    else
                        MasterInsert = MasterInsert + " WHERE Phone_No = '" + PhoneNo + "';";
                    // Master_Id is read back by phone. If several rows share the phone, the
                    // variable receives one of them.
                    MasterInsert = MasterInsert +     " SELECT @Master_Id = Master_Id FROM Process_" + ProcessId + "_Master "
                                                    + "WHERE Phone_No = '" + PhoneNo + "'; "
                                                    + "END"; 
                }
                else
                {
                    // Without update permission, an existing row is left unchanged and only its
                    // Master_Id is fetched for the mapping.
                    MasterInsert = MasterInsert + " ELSE BEGIN SELECT @Master_Id = Master_Id FROM Process_" + ProcessId + "_Master WHERE Phone_No = '" + PhoneNo + "'; END";
                }
                            
                
                // A new mapping row for this customer, campaign and file starts with zeroed
                // counters. SetCallBack=1 also fills Call_Again_PhoneNo, Call_Again_Time (now) and
                // Call_Again_Type, and anything else leaves them NULL. If the mapping row already
                // exists, its dialing state is reset instead.
                string CampaignMappingInsert = MasterInsert
                                             + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + ProcessId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(SANFileId) + ")  "
                                             + "INSERT INTO Campaign_" + ProcessId + "_Mapping "
                                             + "(Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  "
                                             + "Values(" + CampaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(SANFileId) + (FunciotnClassObj.StringToInt((Request.QueryString["SetCallBack"] ?? "").Replace("'","")) == 1 ? ",'" + PhoneNo +"',getdate(),'"+CallAgainType+"'" : ",NULL,NULL,NULL") +") "
                                             //Update
                                             +  "ELSE "
                                             + "UPDATE Campaign_" + ProcessId + "_Mapping SET Dialed = 0,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + CampaignId + " AND Customer_Id = @Master_Id AND File_Id = " + FunciotnClassObj.StringToInt(SANFileId) + ";";

                // The duplicate check is repeated right before the batch runs. By now the
                // File_Master row above has already been created or refreshed, even if the lead is
                // rejected here.
                if (ProcessId == "240" || ProcessId == "262" || ProcessId == "266")
                {
                    if (FunciotnClassObj.ExecuteScalar("SELECT webcrm.dbo.CheckPhoneNo('" + PhoneNo + "')") > 0)
                    {
                        APILog("Do not Send Again", "Duplicate :- Phone No", PhoneNo, dataSource);
                        Response.Write("3-Do not Send Again Duplicate Phone No");
                        return;
                    }
                }
                     // The appended SELECT is the batch's only statement that returns rows, since
                     // the others are DML or variable assignments. The scalar is therefore the
                     // master id, and 1 or more counts as success.
                     int Master_Id = FunciotnClassObj.ExecuteScalar(CampaignMappingInsert + "SELECT @Master_Id");
                     if (Master_Id >= 1)
                     {

                         //Send SMS
                         if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                         {
                             // The message body is the text of the requested template. A missing
                             // or empty template skips sending.
                             string SMSText = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString().Replace("'", "''") + "'");
                             if (!string.IsNullOrEmpty(SMSText))
                             {
                                 // Branch placeholders are filled from the branch linked through
                                 // the master row's Branch_Id. If there is no linked branch they
                                 // stay as written.
                                 DataTable BranchData = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + ProcessId + "_Master ON Process_" + ProcessId + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + Master_Id + "'");
                                 if (BranchData.Rows.Count > 0)
                                 {
                                     SMSText = SMSText.Replace("<<Branch_Name>>", BranchData.Rows[0]["Branch_Name"].ToString());
                                     SMSText = SMSText.Replace("<<Branch_Contact_Person>>", BranchData.Rows[0]["Contact_Person"].ToString());
                                     SMSText = SMSText.Replace("<<Branch_Address>>", BranchData.Rows[0]["Branch_Address"].ToString());
                                     SMSText = SMSText.Replace("<<Branch_PhoneNo>>", BranchData.Rows[0]["Branch_PhoneNo"].ToString());
                                     SMSText = SMSText.Replace("<<Branch_EmailId>>", BranchData.Rows[0]["Branch_EmailId"].ToString());
                                 }

                                 // Any <<Name>> placeholder matching a parameter name is replaced
                                 // with its value. The match is case-sensitive on the name as
                                 // sent. This skip list omits UpdateMaster and SANFileName, so
                                 // those two can still fill placeholders.
                                 foreach (string Para in Parameters)
                                 {
                                     String[] Pair = Para.Split(new char[] { '=' }, 2);
                                     if (Pair.Length > 1 && Pair[0].ToString().ToUpper() != "MODULE" && Pair[0].ToString().ToUpper() != "ACTION"
                                         && Pair[0].ToString().ToUpper() != "USERNAME" && Pair[0].ToString().ToUpper() != "PASSWORD"
                                         && Pair[0].ToString().ToUpper() != "PHONENO" && Pair[0].ToString().ToUpper() != "CAMPAIGN"
                                         && Pair[0].ToString().ToUpper() != "PROCESS" && Pair[0].ToString().ToUpper() != "SETCALLBACK"
                                         && Pair[0].ToString().ToUpper() != "SENDAUTOSMS" && Pair[0].ToString().ToUpper() != "SMSTEMPLATEID"
                                         && Pair[0].ToString().ToUpper() != "ISFILEWISE" && Pair[0].ToString().ToUpper() != "CALLAGAINTYPE")
                                     {
                                         SMSText = SMSText.Replace("<<" + Pair[0].ToString().Replace(";", "").Replace("'", "") + ">>", Pair[1].ToString().Replace(";", "").Replace("'", ""));
                                     }
                                 }


                                 // Sends with the process's Authentication_String and logs the
                                 // text together with whatever SendSMS returned.
                                 string BTSString = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + ProcessId + "'"), PhoneNo, SMSText);
                                 FunciotnClassObj.generateSMSLog(PhoneNo, SMSText, BTSString, "External API", ProcessId);

                             }
                         }

                         // Success is logged and reported even when the SMS was skipped.
                         APILog("Success", "Success", PhoneNo, dataSource);
                         Response.Write("0-Success");
                     }
                     else
                     {

                         APILog("Failed", "Failed", PhoneNo, dataSource);
                         Response.Write("1-Failed");
                     }
                    
                }
            
        }
        catch (Exception px)
        {
            // A primary-key violation is reported as an existing phone. Any other exception text
            // is returned as is, and no APILog row is written for it.
            if (px.Message.Contains("Violation of PRIMARY KEY"))
                Response.Write("Phone No already exists");
            else
                Response.Write(px.Message);
        }
    }

    /// <summary>
    /// Writes one row per call stamped with GETDATE(). Every argument has its quotes doubled for
    /// the SQL literals.
    /// </summary>
    public void APILog(String Status, String Reason, String PhoneNo,String dataSource)
    {
        FunciotnClassObj.ExecuteCommand("INSERT INTO Lanromex_API_LOG_Auto(Status,Date,Reason,PhoneNo,Source)VALUES('" + Status.Replace("'", "''") + "',GETDATE(),'" + Reason.Replace("'", "''") + "','" + PhoneNo.Replace("'", "''") + "','"+dataSource.Replace("'","''")+"')");
    }

    public static bool isValidEmail(string inputEmail)
    {
        String strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
              @"\.[0-9]{1,3}\.[0-9]{1,3}\.)" +
              @"|(([a-zA-Z0-9\-]+\.)+))" +
              @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
        Regex re = new Regex(strRegex);
        if (re.IsMatch(inputEmail))
            return (true);
        else
            return (false);
    } 
}
