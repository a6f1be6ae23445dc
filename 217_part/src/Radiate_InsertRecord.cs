/*
 * Takes a JSON array of lead records from the raw request body and, for each record, validates and
 * trims the phone number, finds or creates a per-day file row, checks a do-not-call list and sends
 * one SQL batch. That batch upserts the master row, upserts the campaign mapping and queues a
 * recording URL. Per-record fields such as sPhoneNo, PrimaryKey, CallBackDateTime and
 * UpdateExistingMasterData are overwritten on each pass, so each record must set them before
 * building its SQL. Every outcome becomes a clsResponse, and all of them are logged and written
 * back as a JSON array in the finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Helpers;
using System.Web.Security;
using System.Net.Mail;
using Newtonsoft.Json;
using System.Collections.Generic;

public partial class Radiate_InsertRecord : MyDataPage
{
    /// <summary>
    /// Pid is spliced into table names such as Process_4_Master, File_4_Master and
    /// Campaign_4_Mapping, and Cid is the Campaign_Id written to mapping rows.
    /// </summary>
    private string Pid = "4";//Pid
    private string Cid = "34";


    //Call Back Time can we used to pass call again time
    private string sPhoneNo = "";
    /// <summary>
    /// Holds a SQL expression rather than a value: either GETDATE() or a quoted literal, inserted
    /// unquoted into the batch.
    /// </summary>
    private string CallBackDateTime = "GETDATE()";

    /// <summary>
    /// Column name and escaped value used to find an existing master row, both reset for each
    /// record.
    /// </summary>
    private string PrimaryKey = "";
    private string PrimarkyKeyValue = "";
    /// <summary>
    /// Set before validation, so a record that fails reports its own id; the outer failure paths
    /// report the last id read, or empty if none was read.
    /// </summary>
    private string strLEAP_AUTH_ID = "";

    /// <summary>
    /// Collects one entry per processed record or failure; it is serialized as the response body.
    /// </summary>
    private List<clsResponse> ObjRresponse = new List<clsResponse>();

    /// <summary>
    /// Decides whether the UPDATE branch is added to the batch and whether the response says update
    /// or insert.
    /// </summary>
    private bool UpdateExistingMasterData = true;


    protected void Page_Load(object sender, EventArgs e)
    {
        // All work runs inside this branch, so a request ASP.NET treats as a postback gets no
        // output from this page.
        if (!Page.IsPostBack)
        {
            try
            {
                string jsonParsedData = "";
                using (StreamReader streamReader = new StreamReader(Request.InputStream))
                {
                    jsonParsedData = streamReader.ReadToEnd();
                }

                // An empty body adds a single "No data Post" failure and processes nothing.
                if (jsonParsedData != "")
                {
                    // The body must be a JSON array; malformed JSON or a single object throws into
                    // the outer catch, giving one failure entry and no records.
                    List<APIRecord> objAPI = (List<APIRecord>)JsonConvert.DeserializeObject(jsonParsedData, (typeof(List<APIRecord>)));
                    for (int i = 0; objAPI.Count > i; i++)
                    {
                        // Per-record try block, so one bad record is reported and the loop
                        // continues with the next.
                        try
                        {

                            string RecFile = "";
                            strLEAP_AUTH_ID = objAPI[i].LEAP_AUTH_ID;
                            if (objAPI[i].Primary_Mobile == "")
                            {
                                throw new Exception("Primary_Mobile Required");
                            }
                            else if (!FunctionClassObj.IsPhoneNo(objAPI[i].Primary_Mobile))
                            {
                                throw new Exception("Invalid Phone No.");
                            }
                            else
                            {
                                // Numbers of 11 or more characters are passed start Length - 10
                                // and length 10; a 12-character number gives start 2, keeping its
                                // last ten characters.
                                if (objAPI[i].Primary_Mobile.Length < 11)
                                {
                                    sPhoneNo = objAPI[i].Primary_Mobile;
                                }
                                else
                                {
                                    sPhoneNo = FunctionClassObj.SubString(objAPI[i].Primary_Mobile, (objAPI[i].Primary_Mobile.Length - 10), 10);
                                }
                                // Quotes are doubled because sPhoneNo goes inside SQL string
                                // literals.
                                sPhoneNo = (sPhoneNo ?? "").Replace("'", "''");


                                string strFileId = "1";

                                string strFileName = "External Interface";
                                string originalFileName = "External Interface";


                                // This value ends up in Call_Again_Type on new mapping rows.
                                originalFileName = "External API";

                                // Master rows are matched on LEAP_AUTH_ID, so the Phone_No
                                // duplicate clause below is never added with this key.
                                PrimaryKey = "LEAP_AUTH_ID";
                                PrimarkyKeyValue = (strLEAP_AUTH_ID ?? "").Replace("'", "''");



                                //Creating File Name
                                string fileName = DateTime.Now.ToString("yyyyddMM") + ".ei";


                                // The yyyyddMM name gives one file row per calendar day; the batch
                                // returns the existing File_Id or inserts a row and returns its
                                // identity, so all records on a day share one File_Id.
                                string strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + fileName + "') > 0) BEGIN" +
                                              "    SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + fileName + "'" +
                                              "  END  ELSE   BEGIN    " +
                                              "  INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + fileName + "',GETDATE(),1,0)    " +
                                              "  SELECT Scope_Identity()  END";

                                // Kept as a string and converted with StringToInt wherever it
                                // enters SQL.
                                strFileId = FunctionClassObj.ExecuteScalarString(strQuery);


                                //For DNC
                                int isDNC = 0;
                                // The do-not-call table and column names come from configuration,
                                // and only the first row found is used.
                                DataTable DNCRows = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup " +
                                                                             "WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");

                                // Needs both a configured table and the process flagged Check_DNC;
                                // a match only sets SAN_DNC to 1, and the record is still saved.
                                if ((DNCRows.Rows.Count > 0) && (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1))
                                {
                                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + DNCRows.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + DNCRows.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
                                    {
                                        isDNC = 1;
                                    }
                                }


                                //Updating Existing or inserting master data
                                int ExistingMasterId = FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + Pid + "_Master" + " WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "'");

                                // The lookup yields 1 when the key exists, and any other result is
                                // treated as a new record.
                                if (ExistingMasterId > 0)
                                {
                                    UpdateExistingMasterData = true;
                                }
                                else
                                {
                                    UpdateExistingMasterData = false;
                                }


                                // A supplied callback time is sent as a quoted literal for SQL
                                // Server to parse; empty or null means call again now.
                                if (!string.IsNullOrEmpty(objAPI[i].CALLBACK_DATETIME))
                                {
                                    CallBackDateTime = "'" + (objAPI[i].CALLBACK_DATETIME ?? "").Replace("'", "''") + "'";
                                }
                                else
                                {
                                    CallBackDateTime = "GETDATE()";
                                }

                                // @Master_Id carries the master row id through the rest of the
                                // batch, first set by the insert when the key is not yet present.
                                string strSaveData = " DECLARE @Master_Id Int;" +
                                                     " IF NOT EXISTS(SELECT " + PrimaryKey + " FROM " + " Process_" + Pid + "_Master" +
                                                     " WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN" +
                                                     " INSERT INTO " + "Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,LEAP_AUTH_ID,GLUSR_USR_ID,LEAD_TYPE,Rec_File,san_unique_id,TTS_REC_URL,TTS_ID,OFFER_ID";

                                // Values follow the column list order; san_unique_id repeats
                                // LEAP_AUTH_ID and RecFile is always empty. A missing text field
                                // makes Replace throw, so the record is reported as Failed with
                                // that message.
                                String str = ") VALUES(GETDATE(),'" + strFileName + "','" + sPhoneNo + "'," + isDNC + ",'" + objAPI[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + objAPI[i].GLUSR_USR_ID.Replace("'", "''") + "','" + objAPI[i].LEAD_TYPE.Replace("'", "''") + "','" + RecFile + "','" + objAPI[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + objAPI[i].TTS_REC_URL.Replace("'", "''") + "','" + objAPI[i].TTS_ID.Replace("'", "''") + "','" + objAPI[i].OFFER_ID.Replace("'", "''") + "'";


                                strSaveData = strSaveData + str + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                                // The ELSE update is added only when the row existed at the
                                // earlier check; it rewrites every column and then reads Master_Id
                                // back into @Master_Id.
                                if (UpdateExistingMasterData)
                                {
                                    strSaveData += " ELSE ";

                                    strSaveData = strSaveData + " BEGIN UPDATE " + "Process_" + Pid + "_Master SET SAN_FileName = '" + strFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + isDNC + ",Phone_No='" + sPhoneNo + "',LEAP_AUTH_ID='" + objAPI[i].LEAP_AUTH_ID.Replace("'", "''") + "',GLUSR_USR_ID='" + objAPI[i].GLUSR_USR_ID.Replace("'", "''") + "',LEAD_TYPE='" + objAPI[i].LEAD_TYPE.Replace("'", "''") + "',Rec_file='" + RecFile + "',san_unique_id='" + objAPI[i].LEAP_AUTH_ID.Replace("'", "''") + "',TTS_REC_URL='" + objAPI[i].TTS_REC_URL.Replace("'", "''") + "',TTS_ID='" + objAPI[i].TTS_ID.Replace("'", "''") + "',OFFER_ID='" + objAPI[i].OFFER_ID.Replace("'", "''") + "'";
                                    strSaveData = strSaveData + " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";

                                    strSaveData = strSaveData + " SELECT @Master_Id = Master_Id FROM " + "Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";

                                }

                                // Mapping rows are keyed on campaign, customer and file. A new row
                                // starts Dialed 1 with 0 attempts, while an existing one gets
                                // Dialed 1 and the new call-again time, and its Do_Not_Call,
                                // Call_Connected and Unique_Id are cleared.
                                strSaveData = strSaveData + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(strFileId) + ")" +
                                         " INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                                         " Values(" + Cid + ",@Master_Id,1,0,0,0," + FunctionClassObj.StringToInt(strFileId) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + originalFileName + "')" +
                                         " ELSE" +
                                         " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 1,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id" +
                                         "  AND File_Id = " + FunctionClassObj.StringToInt(strFileId) + ";";

                                //for inserting url in table
                                int Priority = FunctionClassObj.ExecuteScalar("Select Priority from priority_master where CallType='" + objAPI[i].LEAD_TYPE.Replace("'", "''") + "'");
                                // Master upsert, mapping upsert and the queued recording URL built
                                // from @Master_Id go in one batch with the priority looked up by
                                // LEAD_TYPE; the returned id is not used.
                                FunctionClassObj.ExecuteScalar(strSaveData + " INSERT INTO InsertURL(URL,Priority,Log_Date)" +
                                                                                           "VALUES('http://recordings.example/Recordings/downloadrecording.aspx?MasterId='+CONVERT(VARCHAR,@Master_Id)," + Priority + ",GETDATE())" +
                                                                                           " SELECT @Master_Id");
                            }

                            // Reached only when no step threw; responseType reflects the existence
                            // check made before the batch ran.
                            clsResponse objCresponse = new clsResponse();
                            objCresponse.response = "Success";
                            objCresponse.responseType = UpdateExistingMasterData ? "update" : "insert";
                            // Quotes are removed here instead of doubled, since the value is for
                            // the response, not SQL.
                            objCresponse.LEAP_AUTH_ID = objAPI[i].LEAP_AUTH_ID.Replace("'", "");
                            ObjRresponse.Add(objCresponse);

                        }
                        catch (Exception exx)
                        {
                            // The exception message becomes the response text for this record.
                            clsResponse objCresponse = new clsResponse();
                            objCresponse.response = exx.Message;
                            objCresponse.responseType = "Failed";
                            objCresponse.LEAP_AUTH_ID = strLEAP_AUTH_ID;

                            ObjRresponse.Add(objCresponse);
                        }
                    }

                }
                else
                {
                    clsResponse objCresponse = new clsResponse();
                    objCresponse.response = "No data Post";
                    objCresponse.responseType = "Failed";
                    objCresponse.LEAP_AUTH_ID = strLEAP_AUTH_ID;

                    ObjRresponse.Add(objCresponse);
                }
            }
            catch (Exception exx)
            {
                // Entries added before the failure are kept, and this one is appended after them.
                clsResponse objCresponse = new clsResponse();
                objCresponse.response = "failed :" + exx.Message;
                objCresponse.responseType = "Failed";
                objCresponse.LEAP_AUTH_ID = strLEAP_AUTH_ID;

                ObjRresponse.Add(objCresponse);
            }
            finally
            {
                // Runs after both success and failure; each entry whose three fields are all
                // non-null is logged, with quotes stripped from the response text.
                for (int i = 0; ObjRresponse.Count > i; i++)
                {
                    if (ObjRresponse[i].LEAP_AUTH_ID != null && ObjRresponse[i].response != null && ObjRresponse[i].responseType != null)
                    {
                        //Logging Data
                        FunctionClassObj.ExecuteCommand("INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)" +
                                                        "VALUES(GETDATE(),'" + ObjRresponse[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + ObjRresponse[i].response.Replace("'", "") + "','" + ObjRresponse[i].responseType.Replace("'", "") + "')");
                    }
                }

                // Writes, for example,
                // [{"response":"Success","responseType":"insert","LEAP_AUTH_ID":"..."}].
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    /// <summary>
    /// Accepts day/month/year with dashes or slashes and an optional time after the first space.
    /// Parts 10, 13 and a four-digit year become DateTime(year, 13, 10), which throws for month 13,
    /// so the result is false.
    /// </summary>
    public bool IsDate(string sDate)
    {
        if (sDate.Contains("-"))
        {
            sDate = sDate.Replace("-", "/");
        }

        if (sDate.Trim() == "")
        {
            return false;
        }

        if (sDate.IndexOf(' ') > 0)
        {
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        }

        string[] formats = sDate.Split('/');

        // Exactly three parts are required; for example, two slashes without a year give false.
        if (formats.GetLength(0) != 3)
        {
            return false;
        }

        bool result = true;
        try
        {
            DateTime dt = new DateTime(FunctionClassObj.StringToInt(formats[2]), FunctionClassObj.StringToInt(formats[1]), FunctionClassObj.StringToInt(formats[0]));
        }
        catch
        {
            result = false;
        }

        return result;
    }


    /// <summary>
    /// One element of the posted JSON array, whose property names are matched against the JSON keys
    /// by Newtonsoft.
    /// </summary>
    public class APIRecord
    {
        public string LEAP_AUTH_ID { get; set; }
        public string GLUSR_USR_ID { get; set; }

        public string Primary_Mobile { get; set; }

        public string LEAD_TYPE { get; set; }

        public string CALLBACK_DATETIME { get; set; }

        public string TTS_REC_URL { get; set; }
        public string TTS_ID { get; set; }
        public string OFFER_ID { get; set; }
    }

    /// <summary>
    /// Per-record result returned to the caller and written to the log table.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
        public string responseType { get; set; }
        public string LEAP_AUTH_ID { get; set; }
    }

    public class recApiResponse
    {
        public string success { get; set; }
        public string message { get; set; }
        public string file_name { get; set; }
    }
}
