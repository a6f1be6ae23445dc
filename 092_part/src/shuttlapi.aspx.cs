/*
 * Reads a JSON contact record from the raw POST body, checks its fields in a fixed order and stops
 * at the first failure with a numbered response code. It then runs database checks so the record's
 * phone numbers do not clash with stored records. A record that passes is written in one SQL
 * batch: the day's file row is created or refreshed, the Process_2_Master row keyed by Phone_No is
 * inserted or updated, and its Campaign_2_Mapping row is inserted or reset for dialing. Every
 * path, including early returns and exceptions, ends by writing the shared ObjResponse object as
 * JSON.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;
using ExcelDataReader;
using System.Text.RegularExpressions;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;

public partial class rendaro : MyDataPage
{
    /// <summary>
    /// Process id spliced into every table name, so queries hit tables such as Process_2_Master,
    /// File_2_Master and Campaign_2_Mapping.
    /// </summary>
    string Pid = "2";
    /// <summary>
    /// Campaign id, used as Campaign_Id in the mapping row and as the suffix of the daily file
    /// name.
    /// </summary>
    string Cid = "1";
    string sPhoneNo = "";
    /// <summary>
    /// Spliced into the SQL text unquoted, so the callback time is the database server's clock when
    /// the batch runs.
    /// </summary>
    string CallBackDateTime = "GETDATE()";
    /// <summary>
    /// Set to "Phone_No" before use, so both the existence count and the insert-or-update batch
    /// look up rows by Phone_No.
    /// </summary>
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    string strLEAP_AUTH_ID = "";
    /// <summary>
    /// Target of the JSON body; properties bind by name, and any property missing from the JSON
    /// stays null unless defaulted in Page_Load.
    /// </summary>
    public class ProcessField
    {
        public string Phone_No { set; get; }
        public string Name { set; get; }
        public string Email { set; get; }
        public string Primary_Phone { set; get; }
        public string Secondary_Phone { set; get; }
        public string Priority { set; get; }
        public string Stage { set; get; }
        public string Groups { set; get; }
        public string Region { set; get; }
        public string Alternatenumber { set; get; }
        public string Referred_Phone_No { set; get; }
        public string Referred_Name { set; get; }
    }
    /// <summary>
    /// Reply serialized to the caller; response_code is "200" or "201" on success and "100" to
    /// "120" on failure.
    /// </summary>
    public class clsResponse
    {
        public string response { set; get; }
        public string response_code { set; get; }
        public string Phone_No { set; get; }
    }

    /// <summary>
    /// Filled on each exit path of Page_Load and written once in its finally block.
    /// </summary>
    clsResponse ObjResponse = new clsResponse();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The body is read and handled only when the request is not a postback.
        if (!IsPostBack)
        {
            try
            {
                string strData = "";
                // Reads the whole raw request body as text rather than form fields.
                using (StreamReader reader = new StreamReader(Request.InputStream))
                {

                    strData = reader.ReadToEnd();
                    strData.ToString();
                }
                // An empty body skips parsing and answers "No data Post" with code 100.
                if (strData != "")
                {
                    // Parsing and the defaults below sit outside the inner try, so malformed JSON,
                    // or a body of just null, is reported by the outer catch with code 101 and the
                    // exception message.
                    ProcessField pf = JsonConvert.DeserializeObject<ProcessField>(strData);
                    // Only the optional fields are turned from null into "", so the later != ""
                    // checks skip them when absent; Name, Priority, Region and Groups stay null if
                    // missing.
                    pf.Email = pf.Email ?? "";
                    pf.Alternatenumber = pf.Alternatenumber ?? "";
                    pf.Stage = pf.Stage ?? "";
                    pf.Referred_Phone_No = pf.Referred_Phone_No ?? "";
                    pf.Referred_Name = pf.Referred_Name ?? "";
                    try
                    {

                        // Checks run in this order and the first failure returns; the finally
                        // block still writes the response. A null Phone_No passes this test and
                        // then throws inside IsMobileNo, ending in code 100.
                        if (pf.Phone_No == "")
                        {
                            ObjResponse.response = "Phone_No Required";
                            ObjResponse.response_code = "102";
                            ObjResponse.Phone_No = "";
                            return;
                        }
                        if (!IsMobileNo(pf.Phone_No))
                        {
                            ObjResponse.response = "Phone_No is invalid";
                            ObjResponse.response_code = "103";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        if (!IsMobileNo(pf.Phone_No))
                        {
                            ObjResponse.response = "Phone_No is invalid";
                            ObjResponse.response_code = "103";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        // A null Name passes this test, but Regex.IsMatch throws on null, so the
                        // request ends in the inner catch with code 100.
                        if (pf.Name == "")
                        {
                            ObjResponse.response = "Name Required";
                            ObjResponse.response_code = "104";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        if (!CheckSpecialCharacter(pf.Name))
                        {
                            ObjResponse.response = "Name contains special character";
                            ObjResponse.response_code = "105";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        // Email is optional; it is only checked when present.
                        if (pf.Email != "")
                        {
                            if (!FunctionClassObj.isEmail(pf.Email))
                            {
                                ObjResponse.response = "Vaild email required";
                                ObjResponse.response_code = "106";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }
                        }
                        // Codes 102, 107, 114 and 116 echo an empty Phone_No, while the other
                        // validation codes echo the submitted one.
                        if (pf.Primary_Phone == "")
                        {
                            ObjResponse.response = "Primary_Phone Required";
                            ObjResponse.response_code = "107";
                            ObjResponse.Phone_No = "";
                            return;
                        }
                        if (!IsMobileNo(pf.Primary_Phone))
                        {
                            ObjResponse.response = "Primary_Phone is invalid";
                            ObjResponse.response_code = "108";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        if (pf.Alternatenumber != "")
                        {
                            // The alternate and referred numbers are checked by
                            // FunctionClassObj.IsMobileNo, not by this page's IsMobileNo.
                            if (!FunctionClassObj.IsMobileNo(pf.Alternatenumber))
                            {
                                ObjResponse.response = "Alternatenumber is invalid";
                                ObjResponse.response_code = "109";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }

                        }
                        if (pf.Priority == "")
                        {
                            ObjResponse.response = "Priority Required";
                            ObjResponse.response_code = "110";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        // Any parsed result of 0 or below is rejected here, and above 20 at code
                        // 112, so only 1 to 20 gets through. For example, "5" passes and "25"
                        // returns 112.
                        if (FunctionClassObj.StringToInt(pf.Priority) <= 0)
                        {
                            ObjResponse.response = "Priority should be numeric";
                            ObjResponse.response_code = "111";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        if (FunctionClassObj.StringToInt(pf.Priority) < 0 || FunctionClassObj.StringToInt(pf.Priority) > 20)
                        {
                            ObjResponse.response = "Priority should be 1 to 20";
                            ObjResponse.response_code = "112";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        if (pf.Referred_Phone_No != "")
                        {
                            if (!FunctionClassObj.IsMobileNo(pf.Referred_Phone_No))
                            {
                                ObjResponse.response = "Referred_Phone_No is invalid";
                                ObjResponse.response_code = "113";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }

                        }
                        if (pf.Region == "")
                        {
                            ObjResponse.response = "Region Required";
                            ObjResponse.response_code = "114";
                            ObjResponse.Phone_No = "";
                            return;
                        }
                        if (!CheckSpecialCharacter(pf.Region))
                        {
                            ObjResponse.response = "Region contains special character";
                            ObjResponse.response_code = "115";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }
                        if (pf.Groups == "")
                        {
                            ObjResponse.response = "Groups Required";
                            ObjResponse.response_code = "116";
                            ObjResponse.Phone_No = "";
                            return;
                        }
                        if (!CheckSpecialCharacter(pf.Groups))
                        {
                            ObjResponse.response = "Groups contains special character";
                            ObjResponse.response_code = "117";
                            ObjResponse.Phone_No = pf.Phone_No;
                            return;
                        }


                        //Phone/Alternatnate no not in Database
                        {
                            // The checks below compare stored columns against the request's
                            // numbers, with single quotes doubled inside the SQL literals. Code
                            // 118: the primary phone is already some record's Alternatenumber.
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Pid + "_Master WHERE Alternatenumber='" + pf.Primary_Phone.Replace("'", "''") + "'") > 0)
                            {
                                ObjResponse.response = "primary phone no already exists in database against alternate no";
                                ObjResponse.response_code = "118";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }
                            else if (pf.Alternatenumber != "" && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Pid + "_Master WHERE Alternatenumber='" + pf.Alternatenumber.Replace("'", "''") + "' AND Primary_Phone!='" + pf.Primary_Phone.Replace("'", "''") + "'") > 0)
                            {
                                ObjResponse.response = "Alternate number no already exists in database";
                                ObjResponse.response_code = "119";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }
                            else if (pf.Alternatenumber != "" && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Pid + "_Master WHERE Primary_Phone='" + pf.Alternatenumber.Replace("'", "''") + "'") > 0)
                            {
                                ObjResponse.response = "Alternate number no already exists in Primary no";
                                ObjResponse.response_code = "120";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }
                            else if (pf.Referred_Phone_No != "" && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Pid + "_Master WHERE (Primary_Phone='" + pf.Referred_Phone_No.Replace("'", "''") + "' OR Alternatenumber='" + pf.Referred_Phone_No.Replace("'", "''") + "' OR Referred_Phone_No='" + pf.Referred_Phone_No.Replace("'", "''") + "') AND Primary_Phone!='" + pf.Primary_Phone.Replace("'", "''") + "'") > 0)
                            {
                                ObjResponse.response = "Alternate number no already exists in Primary no";
                                ObjResponse.response_code = "120";
                                ObjResponse.Phone_No = pf.Phone_No;
                                return;
                            }
                        }


                        sPhoneNo = pf.Phone_No;

                        sPhoneNo = pf.Phone_No;

                        // RecordSource is stored as SAN_FileName on the customer row, while
                        // FileName, reassigned to "External API", becomes Call_Again_Type on the
                        // mapping row.
                        string File_Id = "1";
                        string RecordSource = "External Interface";
                        string FileName = "External Interface";
                        bool UpdateIfExisting = true;
                        FileName = "External API";
                        PrimaryKey = "Phone_No";
                        PrimarkyKeyValue = sPhoneNo;
                        int iSANDCN = 0;
                        // Four-digit year, then day, then month, then Cid, then ".ei", so every
                        // request on the same day shares one File_2_Master row.
                        string sFileName = DateTime.Now.ToString("yyyyddMM") + Cid + ".ei";
                        // If today's file row exists, it refreshes Updated_On, clears
                        // Mark_for_Deletion and selects its File_Id; otherwise it inserts the row
                        // and selects the new identity. Either way the scalar result is the
                        // File_Id.
                        string strQuerry = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "') > 0) BEGIN " +
                             "UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sFileName + "'  " +
                            " SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "' " +
                             " END " +
                             " ELSE " +
                             "  BEGIN " +
                             "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileName + "',GETDATE(),1,0) " +
                             "    SELECT Scope_Identity() " +
                             "   END";
                        File_Id = FunctionClassObj.ExecuteScalarString(strQuerry);
                        // Counted before the write, so it shows whether this Phone_No already
                        // existed and later picks response code 201 over 200.
                        int iProcessid = FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue.Replace("'", "''") + "'");
                        // Inserts when no row has this Phone_No, or when the Process row for this
                        // Pid has Duplicate_No_In_Process = 1; that second test is only added
                        // because the key is Phone_No. The insert branch stores the new identity
                        // in @Master_Id.
                        string strQuerry2 = "DECLARE @Master_Id Int; " +
                         "IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue.Replace("'", "''") + "') " +
                         " " + ((PrimaryKey == "Phone_No") ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + "" +
                        " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,Name,Email,Primary_Phone,Alternatenumber,Priority,Stage,Groups,Region,Referred_Phone_No,Referred_Name";
                        // Values must stay in the same order as the column list above:
                        // SAN_InsertDate, SAN_FileName, Phone_No, SAN_DNC, and then the request
                        // fields.
                        string strValue = ") VALUES(GETDATE(),'" + RecordSource + "','" + sPhoneNo.Replace("'", "''") + "'," + iSANDCN + ",'" + pf.Name.Replace("'", "''") + "'" + ",'" + pf.Email.Replace("'", "''") + "','" + pf.Primary_Phone.Replace("'", "''") + "','" + pf.Alternatenumber.Replace("'", "''") + "','" + pf.Priority.Replace("'", "''") + "','" + pf.Stage.Replace("'", "''") + "','" + pf.Groups.Replace("'", "''") + "','" + pf.Region.Replace("'", "''") + "','" + pf.Referred_Phone_No.Replace("'", "''") + "','" + pf.Referred_Name.Replace("'", "''") + "'";
                        strQuerry2 = strQuerry2 + strValue + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                        if (UpdateIfExisting)
                        {
                            // The ELSE branch overwrites every column of the existing row with the
                            // request's values, refreshes SAN_InsertDate, and reads its Master_Id
                            // into @Master_Id so the mapping step can use it.
                            strQuerry2 = strQuerry2 + " ELSE " + " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + RecordSource + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + iSANDCN + ",Phone_No='" + sPhoneNo.Replace("'", "''") + "',Name='" +
                                pf.Name.Replace("'", "''") + "'" + ",Email='" + pf.Email.Replace("'", "''") + "'" +
                                ",Primary_Phone='" + pf.Primary_Phone.Replace("'", "''") + "',Alternatenumber='" + pf.Alternatenumber.Replace("'", "''") + "',Priority='" + pf.Priority.Replace("'", "''") + "',Stage='" + pf.Stage.Replace("'", "''") + "',Groups='" + pf.Groups.Replace("'", "''") + "',Region='" + pf.Region.Replace("'", "''") + ""
                                + "',Referred_Phone_No='" + pf.Referred_Phone_No.Replace("'", "''") + "',Referred_Name='" + pf.Referred_Name.Replace("'", "''") + "' " +
                                "WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue.Replace("'", "''") + "'; SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue.Replace("'", "''") + "'; END";

                        }
                        //Mapping
                        strQuerry2 = strQuerry2 + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " " +
                            " AND File_Id = " + FunctionClassObj.StringToInt(File_Id) + ")  " +
                            " INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" +
                            " " + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(File_Id) + ",'" + sPhoneNo.Replace("'", "''") + "'," + CallBackDateTime + ",'" + (FileName) + "') " +
                            " ELSE " +
                            "  UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + CallBackDateTime +
                            " ,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id " +
                            " AND File_Id = " + FunctionClassObj.StringToInt(File_Id) + ";";
                        // The mapping step above inserts a Campaign_2_Mapping row for this
                        // customer, campaign and file with zero attempts and a callback due now.
                        // If that row exists, it resets Dialed to 0, sets Call_Again_Time to now
                        // and clears Do_Not_Call, Call_Connected and Unique_Id. This SELECT makes
                        // @Master_Id the batch's scalar result.
                        strQuerry2 = strQuerry2 + "SELECT @Master_Id";
                        // File, customer and mapping changes go to the database as this single
                        // command text.
                        int Customer_Id = FunctionClassObj.ExecuteScalar(strQuerry2);
                        // 201 means the Phone_No was already present before the write, and 200
                        // means a new record.
                        if (iProcessid > 0)
                        {
                            ObjResponse.response_code = "201";
                        }
                        else
                        {
                            ObjResponse.response_code = "200";
                        }
                        ObjResponse.response = "Success";
                        ObjResponse.Phone_No = pf.Phone_No;


                    }
                    catch (Exception ex)
                    {
                        // Any exception during validation or the database work ends here; its
                        // message is not returned and Phone_No is blanked.
                        ObjResponse.response = "Failed";
                        ObjResponse.response_code = "100";
                        ObjResponse.Phone_No = "";


                    }
                }
                else
                {
                    ObjResponse.response = "No data Post";
                    ObjResponse.response_code = "100";
                    ObjResponse.Phone_No = "";
                }

            }
            catch (Exception exc)
            {
                // The exception message is appended directly after "Failed" with no separator.
                ObjResponse.response = "Failed" + exc.Message;
                ObjResponse.response_code = "101";
                ObjResponse.Phone_No = "";
            }
            finally
            {
                // Runs for every outcome, including the early returns inside the try blocks, so
                // each request gets exactly one JSON body such as
                // {"response":"Success","response_code":"200","Phone_No":"9876543210"}.
                Response.Write(JsonConvert.SerializeObject(ObjResponse));
            }
        }
    }
    /// <summary>
    /// Accepts a value only when its text from FunctionClassObj.StringToDecimal is exactly 10
    /// characters and starts with 5, 6, 7, 8 or 9. For example, "9876543210" passes, "1234567890"
    /// fails on the first digit, and "98765" fails on length. Value must not be null, since Trim is
    /// called on it.
    /// </summary>
    public bool IsMobileNo(string Value)
    {
        string strnumber = "";
        strnumber = FunctionClassObj.StringToDecimal(Value.Trim()).ToString();

        if (!string.IsNullOrEmpty(strnumber))
        {
            if (strnumber.Length > 10 || strnumber.Length < 10)
            {
                return false;
            }
            if (strnumber.Substring(0, 1) == "9" || strnumber.Substring(0, 1) == "8" || strnumber.Substring(0, 1) == "7" ||
              strnumber.Substring(0, 1) == "5" || strnumber.Substring(0, 1) == "6")
            {
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }
    /// <summary>
    /// True only when the text has nothing but ASCII letters, digits and spaces. An empty string
    /// also matches, so callers reject "" first. For example, "North Zone 2" passes and "A&amp;B"
    /// fails.
    /// </summary>
    public bool CheckSpecialCharacter(string str)
    {
        Regex r = new Regex("^[a-zA-Z0-9 ]*$");
        return r.IsMatch(str);
    }
}
