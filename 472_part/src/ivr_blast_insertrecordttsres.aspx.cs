/*
 * Reads a JSON array of lead records from the raw request body and, for each record, writes it
 * into an outbound calling campaign through one SQL batch. Each record is validated, its phone
 * number is reduced to at most ten characters, it is checked against a configured do-not-call
 * table, and then it is inserted or updated in the process master table keyed by LEAP_AUTH_ID. The
 * same batch upserts the campaign mapping row and queues a recording-download URL. Every record
 * yields a response object. In the finally step all responses are logged to JALRABEX_TTS_LOG and
 * written back to the caller as a JSON array.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;

public partial class ivr_blast_insertrecordttsres : MyDataPage
{
    /// <summary>
    /// Pid is concatenated into table names, so with "3" the statements target File_3_Master,
    /// Process_3_Master and Campaign_3_Mapping. Cid is written as the Campaign_Id value.
    /// </summary>
    string Pid = "3";
    string Cid = "7";
    string sPhoneNo = "";
    /// <summary>
    /// Holds a ready-made SQL literal: either the quoted, quote-escaped callback text or the bare
    /// word NULL.
    /// </summary>
    string CallBackDateTime = "NULL";
    /// <summary>
    /// Column name and quote-escaped value used in every WHERE clause that finds the existing
    /// master row.
    /// </summary>
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    /// <summary>
    /// Set from each record before its validation, so a failure response for that record carries
    /// its id.
    /// </summary>
    string strLEAP_AUTH_ID = "";
    /// <summary>
    /// Collects responses for the whole request, both successes and failures, until the finally
    /// block logs and returns them.
    /// </summary>
    List<clsResponse> ObjRresponse = new List<clsResponse>();

    /// <summary>
    /// Each record runs in its own try block, so one bad record adds a failure entry and the loop
    /// moves on. Database writes already done for earlier records stay in place.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only a non-postback request is handled. On a postback this handler writes nothing.
        if (!IsPostBack)
        {
            try
            {
                string input = "";
                // Reads the whole body as text; the page expects JSON rather than form fields.
                using (StreamReader reader = new StreamReader(Request.InputStream))
                {
                    input = reader.ReadToEnd();
                }

                // An empty body gives a single "No data Post" failure, whose LEAP_AUTH_ID is still
                // "".
                if (input != "")
                {
                    // The body must be a JSON array. A single object fails to deserialize, and the
                    // outer catch reports it as "failed :" plus the message.
                    List<APIRecord> objPostedRec = JsonConvert.DeserializeObject<List<APIRecord>>(input);

                    for (int i = 0; objPostedRec.Count > i; i++)
                    {
                        try
                        {
                            string File_Id = "";


                            strLEAP_AUTH_ID = objPostedRec[i].LEAP_AUTH_ID;

                            //Check Property For null
                            if (objPostedRec[i].Primary_Mobile == "")
                            {
                                throw new Exception("Primary_Mobile Required");
                            }
                            //Check phone no. is valid
                            else if (!FunctionClassObj.IsPhoneNo(objPostedRec[i].Primary_Mobile))
                            {
                                throw new Exception("Invalid Phone No.");
                            }
                            else
                            {
                                // Numbers shorter than 11 characters are kept whole. Longer ones
                                // are cut with start Length-10 and length 10, so a 12-character
                                // "001234567890" becomes "1234567890".
                                if (objPostedRec[i].Primary_Mobile.Length < 11)
                                {
                                    sPhoneNo = objPostedRec[i].Primary_Mobile;
                                }
                                else
                                {
                                    sPhoneNo = FunctionClassObj.SubString(objPostedRec[i].Primary_Mobile, objPostedRec[i].Primary_Mobile.Length - 10, 10);
                                }
                                // Doubles single quotes because the number is placed inside quoted
                                // SQL literals in every statement below.
                                sPhoneNo = (sPhoneNo ?? "").Replace("'", "''");

                                //Fix File_Id and  File_Name

                                string FileId = "1";
                                String FileName = "External Interface";
                                String san_file = "External Interface";
                                {
                                    // This bare block always runs. FileName therefore ends as
                                    // "External API", which is stored as Call_Again_Type, while
                                    // san_file keeps "External Interface" for SAN_FileName.
                                    FileName = "External API";
                                    PrimaryKey = "LEAP_AUTH_ID";
                                    PrimarkyKeyValue = (strLEAP_AUTH_ID ?? "").Replace("'", "''");
                                }


                                //Add This File Name To File Master And Get File_Id
                                string SFileName = DateTime.Now.ToString("yyyyddMM") + ".ei";
                                // SFileName is the current year, day and month digits plus ".ei",
                                // so all records posted on the same day share one File_Master row.
                                // The batch returns that row's File_Id if it exists, or inserts it
                                // and returns Scope_Identity.
                                string FileIdCheck = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + SFileName
                                    + "') > 0) BEGIN "
                                    + "    SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + SFileName + "'  END "
                                    + "  ELSE   BEGIN     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) "
                                    + "VALUES('" + SFileName + "',GETDATE(),1,0)    SELECT Scope_Identity()  END";

                                // The initial "1" is replaced here. FileId stays a string and is
                                // converted with StringToInt wherever it enters SQL.
                                FileId = FunctionClassObj.ExecuteScalarString(FileIdCheck);



                                //DND Check
                                int iDNC = 0;

                                // Only the first configured do-not-call table and phone column are
                                // used below.
                                DataTable dtdnt = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");

                                // The do-not-call lookup runs only when such a table is configured
                                // and the process row has Check_DNC = 1.
                                if (dtdnt.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                                {
                                    // A match with Opstype 'A' only sets SAN_DNC to 1. The record
                                    // is still inserted or updated and mapped.
                                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtdnt.Rows[0]["DND_Table_Name"].ToString()
                                                                                           + " WHERE Opstype = 'A' AND " +
                                                                                           dtdnt.Rows[0]["DND_Phone_No_Field_Name"].ToString() +
                                                                                           " = '" + sPhoneNo + "'") == 1)
                                    {
                                        iDNC = 1;
                                    }
                                }
                                //Check Primarky Key Exists in Processes Master Table
                                int cntMasterId = FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "'");

                                if (cntMasterId > 0)
                                {
                                    UpdateExistingMasterData = true;
                                }
                                else
                                {
                                    UpdateExistingMasterData = false;
                                }

                                // A non-empty callback is sent as a quoted string for SQL Server
                                // to convert. An empty one becomes NULL, which clears
                                // Call_Again_Time on an existing mapping row.
                                if (!string.IsNullOrEmpty(objPostedRec[i].CALLBACK_DATETIME))
                                {
                                    CallBackDateTime = "'" + (objPostedRec[i].CALLBACK_DATETIME ?? "").Replace("'", "''") + "'";
                                }
                                else
                                {
                                    CallBackDateTime = "NULL";
                                }

                                // Inserts only when no master row has this key. PrimaryKey is
                                // always LEAP_AUTH_ID here, so the Duplicate_No_In_Process clause
                                // for Phone_No is never appended.
                                string INSERT = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') "
                                                + ((PrimaryKey == "Phone_No") ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "")
                                                + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,LEAP_AUTH_ID,GLUSR_USR_ID,LEAD_TYPE,Rec_File,san_unique_id,TTS_REC_URL,TTS_ID,OFFER_ID,TTS_LANG,TTS_SEC_REC_URL";

                                // Values follow the column list above in order: LEAP_AUTH_ID fills
                                // both LEAP_AUTH_ID and san_unique_id, and File_Id fills Rec_File.
                                // LEAP_AUTH_ID, GLUSR_USR_ID, LEAD_TYPE, TTS_REC_URL, TTS_ID and
                                // OFFER_ID are dereferenced directly, so a missing one throws and
                                // the record fails. TTS_LANG and TTS_SEC_REC_URL fall back to ''.
                                string VALUES = ") VALUES(GETDATE(),'" + san_file + "','" + sPhoneNo + "'," + iDNC + ",'"
                                                      + objPostedRec[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + objPostedRec[i].GLUSR_USR_ID.Replace("'", "''") + "','"
                                                      + objPostedRec[i].LEAD_TYPE.Replace("'", "''") + "','" + File_Id + "','" + objPostedRec[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + objPostedRec[i].TTS_REC_URL.Replace("'", "''") + "','" 
                                                      + objPostedRec[i].TTS_ID.Replace("'", "''") + "','" + objPostedRec[i].OFFER_ID.Replace("'", "''") + "','"
                                                      + (string.IsNullOrEmpty(objPostedRec[i].TTS_LANG) ? "" : objPostedRec[i].TTS_LANG.Replace("'", "''")) + "','"
                                                      + (string.IsNullOrEmpty(objPostedRec[i].TTS_SEC_REC_URL) ? "" : objPostedRec[i].TTS_SEC_REC_URL.Replace("'", "''")) + "'";

                                // @Master_Id receives the new identity, so the mapping and URL
                                // statements appended later can reference this customer.
                                INSERT = INSERT + VALUES + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                                // The ELSE branch is added only when the row was already seen.
                                // Otherwise @Master_Id comes solely from the insert.
                                if (UpdateExistingMasterData)
                                {
                                    INSERT += " ELSE ";
                                    // Overwrites the same columns the insert sets and refreshes
                                    // SAN_InsertDate.
                                    INSERT += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + san_file + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + iDNC + ",Phone_No='" + sPhoneNo + "'," +
                                                   "LEAP_AUTH_ID='" + objPostedRec[i].LEAP_AUTH_ID.Replace("'", "''") + "',GLUSR_USR_ID='" + objPostedRec[i].GLUSR_USR_ID.Replace("'", "''") + "'," +
                                                   "LEAD_TYPE='" + objPostedRec[i].LEAD_TYPE.Replace("'", "''") + "',Rec_file='" + File_Id + "',san_unique_id='" + objPostedRec[i].LEAP_AUTH_ID.Replace("'", "''") + "',TTS_REC_URL='" 
                                                   + objPostedRec[i].TTS_REC_URL.Replace("'", "''") + "',TTS_ID='" + objPostedRec[i].TTS_ID.Replace("'", "''") + "',OFFER_ID='" + objPostedRec[i].OFFER_ID.Replace("'", "''") + "',TTS_LANG='" + (string.IsNullOrEmpty(objPostedRec[i].TTS_LANG) ? "" : objPostedRec[i].TTS_LANG.Replace("'", "''")) + "',TTS_SEC_REC_URL='" + (string.IsNullOrEmpty(objPostedRec[i].TTS_SEC_REC_URL) ? "" : objPostedRec[i].TTS_SEC_REC_URL.Replace("'", "''")) + "'";
                                    INSERT += " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";

                                    // Loads the existing row's Master_Id, which the UPDATE does
                                    // not produce.
                                    INSERT += " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";
                                }

                                // Upserts the mapping row keyed by customer, campaign and day
                                // file. A new row starts with Dialed = 1 and zero attempts. An
                                // existing row gets Dialed = 1, the new callback time, and a reset
                                // of Do_Not_Call, Call_Connected and Unique_Id.
                                INSERT = INSERT + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = "
                                                + FunctionClassObj.StringToInt(FileId)
                                                + ")  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)" +
                                                                           "  Values(" + Cid + ",@Master_Id,1,0,0,0," + FunctionClassObj.StringToInt(FileId) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + FileName + "') ELSE  UPDATE Campaign_" + Pid +
                                                "_Mapping SET Dialed = 1,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id " +
                                                " AND File_Id = " + FunctionClassObj.StringToInt(FileId) + ";";

                                // LEAD_TYPE is converted with StringToInt and then compared as a
                                // quoted value.
                                int Priority = FunctionClassObj.ExecuteScalar("SELECT Priority from jalrabex_ivr_calling where Lead_Type='" + FunctionClassObj.StringToInt(objPostedRec[i].LEAD_TYPE) + "'");

                                // Runs the master upsert, the mapping upsert and the queue insert
                                // as one batch. The queued URL is the configured
                                // download-recording prefix followed by @Master_Id. The final
                                // SELECT value is not used.
                                FunctionClassObj.ExecuteScalar(INSERT + " INSERT INTO InsertURL(Priority,URL,URL_Date)VALUES(" + Priority + ",'" + System.Configuration.ConfigurationManager.AppSettings["JalraBexDownloadRecordingUrl"] + "'+CONVERT(VARCHAR,@Master_Id),GETDATE()) SELECT @Master_Id");
                            }

                            // Reached only when every statement above succeeded. Quotes are
                            // stripped from the returned id instead of doubled.
                            clsResponse objSuccessResponse = new clsResponse()
                            {
                                response = "Success",
                                responseType = UpdateExistingMasterData ? "update" : "insert",
                                LEAP_AUTH_ID = objPostedRec[i].LEAP_AUTH_ID.Replace("'", "")
                            };

                            ObjRresponse.Add(objSuccessResponse);
                        }
                        catch (Exception ex)
                        {
                            // The exception message becomes the response text, e.g. "Invalid Phone
                            // No.".
                            clsResponse objFailedResponse = new clsResponse()
                            {
                                response = ex.Message,
                                responseType = "Failed",
                                LEAP_AUTH_ID = strLEAP_AUTH_ID
                            };
                            ObjRresponse.Add(objFailedResponse);
                        }
                    }
                }
                else
                {
                    clsResponse objNoResponse = new clsResponse()
                    {
                        response = "No data Post",
                        responseType = "Failed",
                        LEAP_AUTH_ID = strLEAP_AUTH_ID
                    };
                    ObjRresponse.Add(objNoResponse);
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-record loop, such as bad JSON. Responses
                // collected before the failure are kept.
                clsResponse objFailedResponse = new clsResponse()
                {
                    response = "failed :" + ex.Message,
                    responseType = "Failed",
                    LEAP_AUTH_ID = strLEAP_AUTH_ID
                };
                ObjRresponse.Add(objFailedResponse);
            }
            finally
            {
                // Runs on every path, so each response, failed ones included, gets one log row.
                // Quotes are removed from the response text and type before they are inserted.
                for (int z = 0; ObjRresponse.Count > z; z++)
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO JALRABEX_TTS_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)VALUES(GETDATE(),'" + (ObjRresponse[z].LEAP_AUTH_ID ?? "").Replace("'", "''") + "','"
                                                    + ObjRresponse[z].response.Replace("'", "") +
                                                    "','" + ObjRresponse[z].responseType.Replace("'", "") + "')");
                }
                // Output is always a JSON array, even when it holds a single failure.
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    /// <summary>
    /// Accepts day/month/year text separated by "/" or "-". Returns false instead of throwing when
    /// the parts don't form a real calendar date.
    /// </summary>
    public bool IsDate(String sDate)
    {
        if (sDate.Contains("-"))
        {
            sDate = sDate.Replace("-", "/");
        }

        // Checked after the dash replacement, so an all-blank string is rejected here.
        if (sDate.Trim() == "")

            return false;

        //Trim Time

        if (sDate.IndexOf(' ') > 0)

            sDate = sDate.Substring(0, sDate.IndexOf(' '));

        //Split DD MM and YYYY

        string[] formats = sDate.Split('/');

        // After any time part is cut at the first space, exactly three parts are required; "5-13"
        // or "1/2/3/4" return false.
        if (formats.GetLength(0) != 3)

            return false;

        //Check

        Boolean ReturnVal = true;

        try

        {

            // Parts are read as day, month, year. For "5-13-10", month 13 makes the DateTime
            // constructor throw and the method returns false. A two-digit year such as 10 is taken
            // literally as year 10.
            DateTime varDate = new DateTime(FunctionClassObj.StringToInt(formats[2]),

                                FunctionClassObj.StringToInt(formats[1]),

                    FunctionClassObj.StringToInt(formats[0]));

        }

        catch

        {

            ReturnVal = false;

        }

        return ReturnVal;
    }



    /// <summary>
    /// Shared across records and reset for each one at the master-row check. It feeds both the
    /// UPDATE branch and the success response type.
    /// </summary>
    bool UpdateExistingMasterData = true;


    /// <summary>
    /// One element of the posted JSON array. The property names are the JSON keys.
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
        public string TTS_SEC_REC_URL { get; set; }
        public string TTS_LANG { get; set; }
    }
    /// <summary>
    /// Serialized back to the caller and logged. responseType is "insert", "update" or "Failed".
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
