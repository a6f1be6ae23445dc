/*
 * Imports JSON lead records posted in the request body into a dialer process and campaign, then
 * answers with a JSON array holding one status per record. On the first (non-postback) request,
 * Page_Load parses the records and checks each one's Primary_Mobile, cutting it to its last ten
 * digits. It finds or creates today's file row, picks a campaign from SKILL_GROUP and flags
 * numbers found in a do-not-call table. One SQL batch then inserts or updates the master row keyed
 * by LEAP_AUTH_ID and inserts or resets its campaign mapping. The page fields carry per-record
 * state across these steps, and every status is logged in the finally block before being written
 * out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;
using Newtonsoft.Json;
using EDILTest1;

public partial class Radiate_InsertRecord : MyDataPage
{
    /// <summary>
    /// Json.NET fills these properties by name, matching case-insensitively by default. A field
    /// missing from the JSON is left null.
    /// </summary>
    public class APIRecord
    {
        public string USER_NAME { get; set; }
        public string TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        public string LEAP_AUTH_ID { get; set; }
        public string GLUSR_USR_ID { get; set; }
        public string S_Mobile { get; set; }
        public string Primary_Mobile { get; set; }
        public string Secondary_Mobile { get; set; }
        public string LEAD_TYPE { get; set; }
        public string SKILL_GROUP { get; set; }
        public string CallBackDateTime { get; set; }
    }

    /// <summary>
    /// Pid is spliced into table names such as File_4_Master and Process_4_Master. Cid is the
    /// campaign id, replaced for each record from SKILL_GROUP.
    /// </summary>
    private string Pid = "4";
    private string Cid = "34";

    private string sPhoneNo = "";
    /// <summary>
    /// Holds SQL expression text, not a value: either GETDATE() or a quoted, escaped literal. It is
    /// concatenated unquoted into the INSERT, UPDATE and mapping statements.
    /// </summary>
    private string CallBackDateTime = "GETDATE()";

    /// <summary>
    /// Column name and escaped value used in every WHERE that finds the master row for the current
    /// record.
    /// </summary>
    private string PrimaryKey = "";
    private string PrimarkyKeyValue = "";

    private string strLEAP_AUTH_ID = "";
    /// <summary>
    /// Gets one entry per parsed record, or a single entry when the body is empty or parsing fails.
    /// </summary>
    List<clsResponse> ObjRresponse = new List<clsResponse>();

    /// <summary>
    /// Recomputed for each record from the existence check. It decides whether the ELSE UPDATE
    /// branch is added and whether success is reported as "update" or "insert".
    /// </summary>
    private bool UpdateExistingMasterData = true;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                string json = "";
                using (StreamReader inputStream = new StreamReader(Request.InputStream))
                {
                    json = inputStream.ReadToEnd();
                }
                if (json != "")
                {
                    // Malformed JSON throws here and is reported by the outer catch. A body of
                    // "null" yields a null list, so Count throws and lands in that catch too.
                    var APIRecordObj = (List<APIRecord>)JsonConvert.DeserializeObject(json, typeof(List<APIRecord>));
                    for (int i = 0; APIRecordObj.Count > i; i++)
                    {
                        try
                        {
                            // Set before validation so that the catch below can tag a failed
                            // record with its id.
                            strLEAP_AUTH_ID = APIRecordObj[i].LEAP_AUTH_ID;

                            // The plain-text message written here appears in the response ahead of
                            // the JSON array. The throw turns the record into a Failed entry.
                            if (APIRecordObj[i].Primary_Mobile == "")
                            {
                                Response.Write("Primary_Mobile Required");
                                throw new Exception("Primary_Mobile Required");
                            }
                            else if (!FunctionClassObj.IsPhoneNo(APIRecordObj[i].Primary_Mobile))
                            {
                                Response.Write("Invalid Phone No.");
                                throw new Exception("Invalid Phone No.");
                            }
                            else 
                            {
                                // Numbers of 11 or more characters keep only their last ten. For
                                // example, "919876543210" has length 12, so the start is 2 and the
                                // result is "9876543210".
                                if (APIRecordObj[i].Primary_Mobile.Length < 11)
                                {
                                    sPhoneNo = APIRecordObj[i].Primary_Mobile;
                                }
                                else
                                {
                                    sPhoneNo = FunctionClassObj.SubString(APIRecordObj[i].Primary_Mobile, APIRecordObj[i].Primary_Mobile.Length - 10, 10);
                                }
                                // Quotes are doubled because the number is placed inside
                                // single-quoted SQL literals.
                                sPhoneNo = (sPhoneNo ?? "").Replace("'", "''");

                                string fileId = "1";
                                string FileName = "External Interface";
                                string CallAgainType = "External Interface";

                                // This value is what ends up in Call_Again_Type, while FileName
                                // still goes into SAN_FileName.
                                CallAgainType = "External API";

                                //Start Create File
                                PrimaryKey = "LEAP_AUTH_ID";
                                PrimarkyKeyValue = (strLEAP_AUTH_ID ?? "").Replace("'", "''");

                                // The name is a four-digit year, then day, then month, plus ".ei".
                                // All records posted on the same day therefore share one file row.
                                string FileDate = DateTime.Now.ToString("yyyyddMM") + ".ei";
                                // Returns the existing File_Id for today's name, or inserts the
                                // row and returns its new identity.
                                string File_SQl = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + FileDate + "') > 0) BEGIN" +
                                          "    SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + FileDate + "'" +
                                          "  END" +
                                          "  ELSE " +
                                          "  BEGIN " +
                                          "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileDate + "',GETDATE(),1,0)" +
                                          "    SELECT Scope_Identity()" +
                                          "  END";
                                fileId = FunctionClassObj.ExecuteScalarString(File_SQl);
                                //End Create File


                                if ((APIRecordObj[i].SKILL_GROUP ?? "").Replace("'", "''") == "1")
                                {
                                    Cid = "4";
                                }
                                else if ((APIRecordObj[i].SKILL_GROUP ?? "").Replace("'", "''") == "0")
                                {
                                    Cid = "1";
                                }
                                else
                                {
                                    Cid = "34";
                                }


                                // Stays 0 unless three things hold: Company_Setup names a DND
                                // table and phone column, the process has Check_DNC = 1, and that
                                // table has an Opstype 'A' row for this number. Only the first
                                // Company_Setup row is used.
                                int IsSAN_DNC = 0;

                                DataTable DND_Details = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                                if (DND_Details.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = "+Pid) == 1)
                                {
                                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + DND_Details.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + DND_Details.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
                                    {
                                        IsSAN_DNC = 1;
                                    }
                                }


                                // Checked before the batch runs. The result decides whether the
                                // batch gets an UPDATE branch and how success is reported.
                                int Results = FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "'");

                                if (Results > 0)
                                {
                                    UpdateExistingMasterData = true;
                                }
                                else
                                {
                                    UpdateExistingMasterData = false;
                                }

                                // The caller's text is passed through as a quoted literal for SQL
                                // Server to convert. Null or empty falls back to the current
                                // server time.
                                if (!string.IsNullOrEmpty(APIRecordObj[i].CallBackDateTime))
                                {
                                    CallBackDateTime = "'" + (APIRecordObj[i].CallBackDateTime ?? "").Replace("'", "''") + "'";
                                }
                                else
                                {
                                    CallBackDateTime = "GETDATE()";
                                }

                                // PrimaryKey is always LEAP_AUTH_ID here, so the Phone_No
                                // duplicate clause is never appended. The INSERT runs only when no
                                // master row has this LEAP_AUTH_ID.
                                string SQl = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,USER_NAME,TITLE,DESCRIPTION,LEAP_AUTH_ID,GLUSR_USR_ID,S_Mobile,Secondary_Mobile,LEAD_TYPE,SKILL_GROUP,Master_CallBack";
                                // LEAP_AUTH_ID is not null-coalesced like the other fields. A
                                // record without it throws here and is reported as Failed.
                                string SQLVALUES = ") VALUES(GETDATE(),'" + FileName + "','" + sPhoneNo + "'," + IsSAN_DNC + ",'" + (APIRecordObj[i].USER_NAME ?? "").Replace("'", "''") + "','" + (APIRecordObj[i].TITLE ?? "").Replace("'", "''") + "','" + (APIRecordObj[i].DESCRIPTION ?? "").Replace("'", "''") + "','" + APIRecordObj[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + (APIRecordObj[i].GLUSR_USR_ID ?? "").Replace("'", "''") + "','" + (APIRecordObj[i].S_Mobile ?? "").Replace("'", "''") + "','" + (APIRecordObj[i].Secondary_Mobile ?? "").Replace("'", "''") + "','" + (APIRecordObj[i].LEAD_TYPE ?? "").Replace("'", "''") + "','" + (APIRecordObj[i].SKILL_GROUP ?? "").Replace("'", "''") + "'," + CallBackDateTime + "";
                                // @Master_Id gets the new row's identity so the mapping statement
                                // below can link to it.
                                SQl += SQLVALUES + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                                // When the row already existed at the check, the ELSE branch
                                // updates every imported column. It then loads @Master_Id from the
                                // existing row.
                                if (UpdateExistingMasterData)
                                {
                                    SQl += " ELSE ";
                                    SQl += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + FileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + IsSAN_DNC + ",Phone_No='" + sPhoneNo + "',USER_NAME='" + (APIRecordObj[i].USER_NAME ?? "").Replace("'", "''") + "',TITLE='" + (APIRecordObj[i].TITLE ?? "").Replace("'", "''") + "',DESCRIPTION='" + (APIRecordObj[i].DESCRIPTION ?? "").Replace("'", "''") + "',LEAP_AUTH_ID='" + APIRecordObj[i].LEAP_AUTH_ID.Replace("'", "''") + "',GLUSR_USR_ID='" + (APIRecordObj[i].GLUSR_USR_ID ?? "").Replace("'", "''") + "',S_Mobile='" + (APIRecordObj[i].S_Mobile ?? "").Replace("'", "''") + "',Secondary_Mobile='"+ (APIRecordObj[i].Secondary_Mobile ?? "").Replace("'", "''")+"',LEAD_TYPE='"+ (APIRecordObj[i].LEAD_TYPE ?? "").Replace("'", "''")+"',SKILL_GROUP='"+ (APIRecordObj[i].SKILL_GROUP ?? "").Replace("'", "''")+"',Master_CallBack="+CallBackDateTime+"";
                                    SQl += " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";
                                    SQl += " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";
                                }

                                // The mapping row is keyed by campaign, customer and file.
                                // Reposting on the same day resets Dialed and the callback time
                                // and clears Do_Not_Call, Call_Connected and Unique_Id. Posting on
                                // a later day inserts a new mapping row under that day's file.
                                FunctionClassObj.ExecuteScalar(SQl + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(fileId) + ")  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(fileId) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + CallAgainType + "') ELSE  UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id  AND File_Id = " + FunctionClassObj.StringToInt(fileId) + ";" + "SELECT @Master_Id");
                            }

                            // Reached only after the batch runs, because both validation branches
                            // above throw.
                            clsResponse objsuccess = new clsResponse();
                            objsuccess.response = "Success";
                            objsuccess.responseType = UpdateExistingMasterData ? "update" : "insert";
                            // Quotes are removed here rather than doubled, so the reported id can
                            // differ from the stored one.
                            objsuccess.LEAP_AUTH_ID = APIRecordObj[i].LEAP_AUTH_ID.Replace("'", "");

                            ObjRresponse.Add(objsuccess);
                        }
                        catch (Exception ex)
                        {
                            clsResponse objError = new clsResponse();
                            objError.response = ex.Message;
                            objError.responseType = "Failed";
                            // The raw id set at the top of the loop is used here, so it may be
                            // null.
                            objError.LEAP_AUTH_ID = strLEAP_AUTH_ID;

                            ObjRresponse.Add(objError);
                        }
                    }
                }
                else
                {
                    clsResponse objError = new clsResponse();
                    objError.response = "No data Post";
                    objError.responseType = "Failed";
                    objError.LEAP_AUTH_ID = strLEAP_AUTH_ID;

                    ObjRresponse.Add(objError);
                }
            }
            catch (Exception ex)
            {
                clsResponse objError = new clsResponse();
                // Covers failures outside the per-record loop, such as reading the body or parsing
                // the JSON, with a "failed :" prefix.
                objError.response = "failed :" + ex.Message;
                objError.responseType = "Failed";
                objError.LEAP_AUTH_ID = strLEAP_AUTH_ID;

                ObjRresponse.Add(objError);
            }
            finally
            {

                // Runs on every path. Entries with any null field, such as a record without
                // LEAP_AUTH_ID, are skipped in the log but still returned. Quotes in the response
                // text and type are stripped, while the id has them doubled.
                for (int i = 0; ObjRresponse.Count > i; i++)
                {
                    if (ObjRresponse[i].LEAP_AUTH_ID != null && ObjRresponse[i].response != null && ObjRresponse[i].responseType != null)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)VALUES(GETDATE(),'" + ObjRresponse[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + ObjRresponse[i].response.Replace("'", "") + "','" + ObjRresponse[i].responseType.Replace("'", "") + "')");
                    }
                }

                // The body is a JSON array of objects with response, responseType and
                // LEAP_AUTH_ID.
                Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    /// <summary>
    /// Accepts day/month/year with '/' or '-' and ignores any time part. For example, "dd-mm-yyyy
    /// hh:mm" becomes "dd/mm/yyyy" and then DateTime(year, month, day). A null argument throws at
    /// the first Contains call.
    /// </summary>
    public  bool IsDate(string sDate)
    {
        // Accept '-' as well as '/' as the delimiter.
        if (sDate.Contains("-"))
        {
            sDate = sDate.Replace("-", "/");
        }

        // Make sure they entered something
        if (sDate.Trim() == "")
        {
            return false;
        }

        // Let's remove the time (if any)
        if (sDate.IndexOf(' ') > 0)
        {
            // A space at index 0 is not treated as the date-time separator, because the test is
            // greater than zero.
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        }

        // Now we split the date up into [0] = day, [1] = month, [2] = year
        string[] DateArray;
        DateArray = sDate.Split('/');

        // Make sure all is in place if it is not throw a false result
        if (DateArray.GetLength(0) != 3)
        {
            return false;
        }

        bool Success;
        Success = true;
        // An error while building the date means it is not a valid date.
        try
        {
            DateTime TestDate;
            // Out-of-range parts, such as day 31 with month 2, make the DateTime constructor
            // throw, which the catch turns into false.
            TestDate = new DateTime(FunctionClassObj.StringToInt(DateArray[2]), FunctionClassObj.StringToInt(DateArray[1]), FunctionClassObj.StringToInt(DateArray[0]));
        }
        catch
        {
            Success = false;
        }

        return Success;
    }
    /// <summary>
    /// Shape of each element in the JSON response and of each logged row.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
        public string responseType { get; set; }
        public string LEAP_AUTH_ID { get; set; }
    }
}
