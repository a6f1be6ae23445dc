/*
 * Takes a lead from an HTTP request and files it into per-process dialer tables. Page_Load runs a
 * chain of query-string checks. The first check that fails writes its message and stops the
 * request. When every check passes, it resolves the file, process and campaign ids, looks the
 * number up in the DND list, and builds one SQL batch. That batch inserts or updates the number's
 * row in Process_{pid}_Master, then inserts or resets its Campaign_{pid}_Mapping row, and returns
 * the master id. A master id of 1 or more writes "Success" and may send a templated SMS; anything
 * else writes "Failed".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

/// <summary>
/// IRequiresSessionState is a marker interface that gives the page read/write session access.
/// </summary>
public class elmeliagaddilead : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// All database reads and writes, phone and email checks, substring handling and SMS sending in
    /// this page go through this one helper instance.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Returns true only for a non-empty string made entirely of letters or whitespace. "   "
    /// passes, "Anne-Marie" fails on the hyphen, and letters from any script count.
    /// </summary>
    public static bool IsName(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }

        for (int i = 0; i < str.Length; i++)
        {
            if (Char.IsLetter(str[i]) == false && Char.IsWhiteSpace(str[i]) == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a '...' SQL literal, e.g. O'Neil becomes
    /// O''Neil; null passes through unchanged.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string mobileno = "";
        try
        {
            // The else-if order matters. Each branch runs only when all earlier checks passed, so
            // later branches can call ToString() on parameters already known to be non-null.
            // Exactly one message is written per request.
            if (Request.QueryString["Process"] == null)
            {
                Response.Write("Process required.");
            }
            else if (Request.QueryString["Campaign"] == null)
            {
                Response.Write("Campaign required.");
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(PId) FROM Process WHERE Process_Name = '" + SqlText(Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ')) + "'") == 0)
            {
                Response.Write("Invalid Process Name.");
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Name = '" + SqlText(Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ')) + "'") == 0)
            {
                Response.Write("Invalid Campaign Name.");
            }
            else if (Request.QueryString["PhoneNo"] == null)
            {
                Response.Write("mobile No Required.");
            }
            else if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Invalid mobile No.");
            }
            else if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Please enter a valid mobile number");
            }
            else if (!FunciotnClassObj.IsMobileNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Please enter a valid mobile number");
            }
            else if (Request.QueryString["apikey"] == null)
            {
                Response.Write("Invalid Api Key");
            }
            else if (Request.QueryString["apikey"].ToString() == "")
            {
                Response.Write("Invalid Api Key");
            }
            else if (Request.QueryString["apikey"].ToString() != "YOUR_API_KEY")
            {
                Response.Write("Invalid Api Key");
            }
            else if (Request.QueryString["custId"] == null)
            {
                Response.Write("Customer Id Required");
            }
            else if (Request.QueryString["custId"].ToString() == "")
            {
                Response.Write("customer ID cannot be blank");
            }
            else if (FunciotnClassObj.StringToInt(Request.QueryString["custId"].ToString()) <= 0)
            {
                Response.Write("customer ID should be numeric");
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(*) FROM  Process_221_MASTER WHERE CustomerId=" + FunciotnClassObj.StringToInt(Request.QueryString["custId"].ToString())) <= 0)
            {
                Response.Write("Invalid Customer Id");
            }
            else if (Request.QueryString["name"] == null)
            {
                Response.Write("customer name required");
            }
            else if (Request.QueryString["name"].ToString() == "")
            {
                Response.Write("Customer name should not be blank");
            }
            else if (!IsName(Request.QueryString["name"].ToString()))
            {
                Response.Write("Please enter a valid customer name");
            }
            else if (Request.QueryString["email"] != null && !FunciotnClassObj.isEmail(Request.QueryString["email"].ToString()))
            {
                Response.Write("Please enter a valid email");
            }
            else if (Request.QueryString["status"] == null)
            {
                Response.Write("status Required.");
            }
            else if (Request.QueryString["status"].ToString() == "")
            {
                Response.Write("Invalid status.");
            }
            else if (Request.QueryString["status"].ToString().ToLower() != "open" && Request.QueryString["status"].ToString().ToLower() != "closed")
            {
                Response.Write("Invalid status.");
            }
            else
            {
                // Numbers shorter than 11 characters are kept as sent. Longer ones keep the last
                // 10 characters: for a 12-character number the start passed is 12 − 10 = 2.
                if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                {
                    mobileno = Request.QueryString["PhoneNo"].ToString();
                }
                else
                {
                    mobileno = FunciotnClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
                }

                // Defaults used when the optional parameters are absent. filename becomes
                // SAN_FileName in the master row even in the IsFileWise branch, which names its
                // File_Master row differently.
                string fileid = "1";
                string filename = "External Interface";
                string calltype = "External Interface";
                bool updatemaster = true;
                if (Request.QueryString["UpdateMaster"] != null)
                {
                    // Only "0" or "false" (any case) turns master updates off; any other value
                    // leaves them on.
                    if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                    {
                        updatemaster = false;
                    }
                }
                if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"].ToString()))
                {
                    filename = SqlText(Request.QueryString["SANFileName"].ToString());
                }
                if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
                {
                    calltype = SqlText(Request.QueryString["CallAgainType"].ToString());
                }
                if (Request.QueryString["IsFileWise"] != null && FunciotnClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
                {
                    // Builds a file name per campaign per day: "EI", the campaign name, the date
                    // as two-digit day, full month name and four-digit year, then ".ei". The month
                    // name follows the server's current culture.
                    string FileName = SqlText("EI" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ') + DateTime.Now.ToString("ddMMMMyyyy") + ".ei");
                    // Upsert on File_Master. If the name exists, the batch refreshes Updated_On,
                    // clears Mark_for_Deletion and selects its File_Id. Otherwise it inserts an
                    // inactive row and returns SCOPE_IDENTITY(). Either way the id comes back as a
                    // string.
                    string FileQuery = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + FileName + "') > 0) BEGIN    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "'   SELECT File_Id FROM File_Master WHERE File_Name = '" + FileName + "'  END  ELSE    BEGIN     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileName + "',GETDATE(),0,0)    SELECT Scope_Identity()   END";
                    fileid = FunciotnClassObj.ExecuteScalarString(FileQuery);

                }
                else
                {
                    string FileQuery = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + filename + "') > 0) BEGIN    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + filename + "'   SELECT File_Id FROM File_Master WHERE File_Name = '" + filename + "'  END  ELSE    BEGIN     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + filename + "',GETDATE(),0,0)    SELECT Scope_Identity()   END";
                    fileid = FunciotnClassObj.ExecuteScalarString(FileQuery);
                }
                // Query strings here are never empty, because the checks above read several
                // parameters. The leading '?' is dropped, the rest is split into name=value pairs,
                // and each pair is URL-decoded.
                string query = Request.Url.Query;
                query = query.Substring(1);
                string[] arr = query.Split('&');
                for (int i = 0; i < arr.Length; i++) { arr[i] = Server.UrlDecode(arr[i]); }
                // Form-body pairs are appended after the query pairs, so POSTed fields become
                // master columns as well. An empty body yields one empty entry, which has no '='
                // and is skipped later.
                string post = Request.Form.ToString();
                string[] postArr = post.Split('&');
                for (int i = 0; i < postArr.Length; i++) { postArr[i] = Server.UrlDecode(postArr[i]); }
                string[] jointArr = new string[arr.Length + postArr.Length];
                arr.CopyTo(jointArr, 0);
                postArr.CopyTo(jointArr, arr.Length);
                // pid is concatenated straight into table names, so the master and mapping tables
                // used are Process_{pid}_Master and Campaign_{pid}_Mapping.
                string pid = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + SqlText(Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ')) + "'");
                string CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + SqlText(Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ')) + "'");
                int is_dnc = 0;
                //DND
                {
                    // The DND check runs only when Company_Setup names both a DND table and its
                    // phone column, and the process has Check_DNC = 1. Only the first settings row
                    // is used. A hit needs Opstype 'A' and the 10-digit mobileno; the result is
                    // stored as SAN_DNC.
                    DataTable dtDND = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dtDND.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + pid) == 1)
                    {
                        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + dtDND.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDND.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + mobileno + "'") == 1)
                        {
                            is_dnc = 1;
                        }
                    }
                }
                // The row is inserted when the number is not yet in the master table, or when the
                // process allows duplicate numbers. query1 collects the column list and query3 the
                // matching values; they are joined after the loop.
                string query1 = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT Phone_No FROM Process_" + pid + "_Master WHERE Phone_No = '" + mobileno + "') OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + pid + ") = 1 BEGIN INSERT INTO Process_" + pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC"; string query3 = ") VALUES(GETDATE(),'" + filename + "','" + mobileno + "'," + is_dnc + "";

                foreach (string s in jointArr)
                {
                    // Splitting with a count of 2 keeps any '=' inside a value, so "note=a=b"
                    // gives column note with value "a=b". Pairs without '=' are skipped.
                    string[] sarr = s.Split(new char[] { '=' }, 2);
                    // Control parameters are excluded case-insensitively. Every other key,
                    // including custId, name and email, becomes a column name. Each such key must
                    // exist as a column in the master table; otherwise the batch fails and the
                    // catch block writes the SQL error.
                    if (sarr.Length > 1 && sarr[0].ToString().ToUpper() != "MODULE" && sarr[0].ToString().ToUpper() != "ACTION" && sarr[0].ToString().ToUpper() != "USERNAME" && sarr[0].ToString().ToUpper() != "PASSWORD" && sarr[0].ToString().ToUpper() != "PHONENO" && sarr[0].ToString().ToUpper() != "CAMPAIGN" && sarr[0].ToString().ToUpper() != "PROCESS" && sarr[0].ToString().ToUpper() != "SETCALLBACK" && sarr[0].ToString().ToUpper() != "SENDAUTOSMS" && sarr[0].ToString().ToUpper() != "SMSTEMPLATEID" && sarr[0].ToString().ToUpper() != "ISFILEWISE" && sarr[0].ToString().ToUpper() != "UPDATEMASTER" && sarr[0].ToString().ToUpper() != "SANFILENAME" && sarr[0].ToString().ToUpper() != "CALLAGAINTYPE" && sarr[0].ToString().ToUpper() != "APIKEY")
                    {
                        // The column name is bracketed after removing ';', quotes and ']'; the
                        // value loses ';' and quotes.
                        query1 += ",[" + sarr[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "]";
                        query3 += ",'" + sarr[1].Replace(";", "").Replace("'", "") + "'";
                    }
                }
                // Closes the VALUES list and captures the new row's identity into @Master_Id.
                query1 += query3 + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                if (updatemaster)
                {
                    // This ELSE runs only when the number already exists and duplicates are off.
                    // It rewrites the same request fields on every master row with that phone,
                    // then reads Master_Id from one of them.
                    query1 += " ELSE " + " BEGIN UPDATE Process_" + pid + "_Master SET SAN_FileName = '" + filename + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + is_dnc + "";
                    foreach (string s in jointArr)
                    {
                        string[] sarr = s.Split(new char[] { '=' }, 2);
                        if (sarr.Length > 1 && sarr[0].ToString().ToUpper() != "MODULE" && sarr[0].ToString().ToUpper() != "ACTION" && sarr[0].ToString().ToUpper() != "USERNAME" && sarr[0].ToString().ToUpper() != "PASSWORD" && sarr[0].ToString().ToUpper() != "PHONENO" && sarr[0].ToString().ToUpper() != "CAMPAIGN" && sarr[0].ToString().ToUpper() != "PROCESS" && sarr[0].ToString().ToUpper() != "SETCALLBACK" && sarr[0].ToString().ToUpper() != "SENDAUTOSMS" && sarr[0].ToString().ToUpper() != "SMSTEMPLATEID" && sarr[0].ToString().ToUpper() != "ISFILEWISE" && sarr[0].ToString().ToUpper() != "UPDATEMASTER" && sarr[0].ToString().ToUpper() != "SANFILENAME" && sarr[0].ToString().ToUpper() != "CALLAGAINTYPE" && sarr[0].ToString().ToUpper() != "APIKEY")
                        {
                            query1 += ",[" + sarr[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "] = '" + sarr[1].Replace(";", "").Replace("'", "") + "'"; 
                        }
                    }
                    query1 += " WHERE Phone_No = '" + mobileno + "';";
                    query1 +=" SELECT @Master_Id = Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + mobileno + "'; END";
                }
                else
                {
                    // With updates off, the existing master row is left untouched and only its id
                    // is taken.
                    query1 += " ELSE BEGIN SELECT @Master_Id = Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + mobileno + "'; END";
                }

                //Call Later / Again
                {
                    // The mapping row is keyed on customer, campaign and file. A new row starts
                    // undialled with zero attempts. SetCallBack=1 fills the Call_Again fields with
                    // the mobile number, the current time and calltype; otherwise they are NULL.
                    // An existing row is reset for redialling: Dialed and attempts go to 0, and
                    // call times, disposition, connection and unique id are cleared.
                    query1 = query1 + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(fileid) + ")"
                        + "  INSERT INTO Campaign_" + pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)"
                        + "  Values(" + CampaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(fileid) + (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? ",'" + mobileno + "',getdate(),'" + calltype + "'" : ",NULL,NULL,NULL") + ")"
                        + " ELSE " +
                        " UPDATE Campaign_" + pid + "_Mapping SET Dialed = 0,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + CampaignId + " AND Customer_Id = @Master_Id AND File_Id = " + FunciotnClassObj.StringToInt(fileid) + ";";

                    // The whole batch runs in one round trip, and the trailing SELECT returns
                    // @Master_Id as the scalar result.
                    int Master_Id = FunciotnClassObj.ExecuteScalar(query1 + "SELECT @Master_Id");

                    if (Master_Id >= 1)
                    {
                        // An SMS is attempted only when both SendAutoSMS and SMSTemplateId are
                        // present, whatever SendAutoSMS holds, even "0".
                        if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                        {
                            string SMSText = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + SqlText(Request.QueryString["SMSTemplateId"].ToString()) + "'");
                            if (!string.IsNullOrEmpty(SMSText))
                            {
                                // Branch placeholders are filled from the branch joined to the new
                                // master row through Branch_Id. If no branch matches, those
                                // placeholders stay in the text.
                                DataTable dt1 = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + pid + "_Master ON Process_" + pid + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + Master_Id + "'");
                                if (dt1.Rows.Count > 0)
                                {
                                    SMSText = SMSText.Replace("<<Branch_Name>>", dt1.Rows[0]["Branch_Name"].ToString());
                                    SMSText = SMSText.Replace("<<Branch_Contact_Person>>", dt1.Rows[0]["Contact_Person"].ToString());
                                    SMSText = SMSText.Replace("<<Branch_Address>>", dt1.Rows[0]["Branch_Address"].ToString());
                                    SMSText = SMSText.Replace("<<Branch_PhoneNo>>", dt1.Rows[0]["Branch_PhoneNo"].ToString());
                                    SMSText = SMSText.Replace("<<Branch_EmailId>>", dt1.Rows[0]["Branch_EmailId"].ToString());
                                }
                                foreach (string s in jointArr)
                                {
                                    string[] sarr = s.Split(new char[] { '=' }, 2);
                                    // This exclusion list leaves out UPDATEMASTER, SANFILENAME and
                                    // APIKEY, so those keys can also fill placeholders.
                                    if (sarr.Length > 1 && sarr[0].ToString().ToUpper() != "MODULE" && sarr[0].ToString().ToUpper() != "ACTION" && sarr[0].ToString().ToUpper() != "USERNAME" && sarr[0].ToString().ToUpper() != "PASSWORD" && sarr[0].ToString().ToUpper() != "PHONENO" && sarr[0].ToString().ToUpper() != "CAMPAIGN" && sarr[0].ToString().ToUpper() != "PROCESS" && sarr[0].ToString().ToUpper() != "SETCALLBACK" && sarr[0].ToString().ToUpper() != "SENDAUTOSMS" && sarr[0].ToString().ToUpper() != "SMSTEMPLATEID" && sarr[0].ToString().ToUpper() != "ISFILEWISE" && sarr[0].ToString().ToUpper() != "CALLAGAINTYPE")
                                    {
                                        // The replacement is case-sensitive on the key as sent:
                                        // "amount=500" replaces "<<amount>>" but not "<<Amount>>".
                                        SMSText = SMSText.Replace("<<" + sarr[0].ToString().Replace(";", "").Replace("'", "") + ">>", sarr[1].Replace(";", "").Replace("'", ""));
                                    }
                                }
                                // The SMS uses the process's Authentication_String, and the send
                                // result is logged under "External API". "Success" is written
                                // whatever the send returned.
                                string result = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + pid + "'"), mobileno, SMSText);
                                FunciotnClassObj.generateSMSLog(mobileno, SMSText, result, "External API", pid);
                            }
                        }
                        Response.Write("Success");
                    }
                    else
                    {
                        Response.Write("Failed");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception, including SQL errors from unknown columns, ends the request with its
            // message HTML-encoded as the response text.
            Response.Write(HttpUtility.HtmlEncode(ex.Message));
        }
    }
}
