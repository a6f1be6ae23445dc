/*
 * Receives a JSON array of lead records in the raw request body and upserts each into a process
 * master table and a campaign mapping table through string-built T-SQL. The server answers with a
 * JSON array of per-record results. For each record, the code first checks the mobile number and
 * trims it. Next it gets or creates a per-day file row, looks up the number in an optional
 * do-not-call table, and runs one batch that inserts or updates the master row and its campaign
 * mapping. Class fields hold the process and campaign ids, the shared phone and key values, and
 * the response list that the finally block writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Data;
using System.Data.SqlClient;

public partial class Radiate_InsertRecord : MyDataPage
{
    /// <summary>
    /// Pid and Cid are pasted into table names such as Process_1_Master and Campaign_1_Mapping, and
    /// into WHERE clauses.
    /// </summary>
    string Pid = "1";
    string Cid = "1";
    string sPhoneNo = "";
    /// <summary>
    /// This holds SQL text, not a date value, so it is inlined unquoted and the database evaluates
    /// it when the batch runs.
    /// </summary>
    string CallBackDateTime = "GETDATE()";
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    /// <summary>
    /// It holds the current record's id across its try block, so the catch can report which record
    /// failed.
    /// </summary>
    string strLEAP_AUTH_ID = "";
    /// <summary>
    /// Collects one result per record, or a single result when the body is empty or cannot be
    /// processed, and is serialized in the finally block.
    /// </summary>
    List<clsResponse> ObjRresponse = new List<clsResponse>();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The request body is only read on the first request, not on postbacks.
        if (!IsPostBack)
        {
            clsResponse clsResp = new clsResponse();
            try
            {

                string body = "";
                using (StreamReader reader = new StreamReader(Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }

                if (body != "")
                {
                    // Deserialization happens outside the per-record try, so malformed JSON or a
                    // non-array body falls to the outer catch as one "failed :" entry.
                    var myDetails = (List<APIRecord>)Newtonsoft.Json.JsonConvert.DeserializeObject(body, typeof(List<APIRecord>));
                    for (int i = 0; i < myDetails.Count; i++)
                    {
                        clsResponse clsResp1 = new clsResponse();
                        // The hh format is a 12-hour clock and has no AM/PM marker.
                        clsResp1.RespSTime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fff");
                        try
                        {
                            string fName;
                            string Master_Id = "1", IDExtRef = "External Interface";
                            string PostBackForFunDownload = "External Interface";
                            bool UpdateExisting = true;
                            strLEAP_AUTH_ID = myDetails[i].LEAP_AUTH_ID;
                            if (myDetails[i].Primary_Mobile == "")
                            {
                                clsResp1.response = "Primary_Mobile Required";
                            }
                            else if (!FunctionClassObj.IsPhoneNo(myDetails[i].Primary_Mobile))
                            {
                                clsResp1.response = "Invalid Phone No.";
                            }
                            else
                            {

                                // Numbers of 10 characters or fewer are kept as is. Longer ones
                                // are cut from start Length - 10 with length 10, so a 12-character
                                // number starts at index 2.
                                if (myDetails[i].Primary_Mobile.Length < 11)
                                {
                                    sPhoneNo = myDetails[i].Primary_Mobile;
                                }
                                else
                                {
                                    sPhoneNo = FunctionClassObj.SubString(myDetails[i].Primary_Mobile, myDetails[i].Primary_Mobile.Length - 10, 10);
                                }
                                // Single quotes are doubled so a quote in the value does not end
                                // the SQL string literal it is placed in.
                                sPhoneNo = (sPhoneNo ?? "").Replace("'", "''");

                                Master_Id = "1";
                                IDExtRef = "External Interface";
                                PostBackForFunDownload = "External Interface";
                                UpdateExisting = true;
                                PostBackForFunDownload = "External API";
                                PrimaryKey = "LEAP_AUTH_ID";
                                PrimarkyKeyValue = (strLEAP_AUTH_ID ?? "").Replace("'", "''");

                                // The format puts year, then day, then month, followed by Cid and
                                // ".ei". All records on one calendar day share a single file row.
                                fName = DateTime.Now.ToString("yyyyddMM") + Cid + ".ei";
                                DataTable dtCompSetup = null;

                                // If the file row exists, the batch clears its deletion mark and
                                // returns its File_Id. Otherwise it inserts the row and returns
                                // the new identity. Either way the scalar is a file id.
                                string sFIndFNameInFile = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + fName + "') > 0) BEGIN " +
                                 "   UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + fName + "' " +
                                 "   SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + fName + "' " +
                                 "  END " +
                                 "  ELSE " +
                                 "   BEGIN " +
                                 "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + fName + "',GETDATE(),1,0)" +
                                 "   SELECT Scope_Identity() " +
                                 "  END";

                                // From here on, Master_Id holds the file id as a string, and later
                                // lines turn it into an int for File_Id columns.
                                Master_Id = FunctionClassObj.ExecuteScalarString(sFIndFNameInFile);


                                int iDNC = 0;
                                dtCompSetup = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                                // The do-not-call lookup runs only when Company_Setup names a
                                // table and a phone column and the process has Check_DNC = 1. Only
                                // the first setup row is used.
                                if (dtCompSetup.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                                {
                                    // A row with Opstype 'A' for this number marks the lead with
                                    // SAN_DNC = 1.
                                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtCompSetup.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtCompSetup.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
                                    {
                                        iDNC = 1;
                                    }
                                }

                                // With PrimaryKey set to LEAP_AUTH_ID above, the Phone_No clause
                                // adds nothing, so a new master row is inserted only when no row
                                // has this LEAP_AUTH_ID.
                                string sInsertCommand = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,USER_NAME,TITLE,DESCRIPTION,LEAP_AUTH_ID,GLUSR_USR_ID,S_Mobile,Secondary_Mobile,LEAD_TYPE,SKILL_GROUP";

                                sInsertCommand += ") VALUES(GETDATE(),'" + IDExtRef + "','" + sPhoneNo + "'," + iDNC + ",'" + (myDetails[i].USER_NAME ?? "").Replace("'", "''") + "','" + (myDetails[i].TITLE ?? "").Replace("'", "''") + "','" + (myDetails[i].DESCRIPTION ?? "").Replace("'", "''") + "','" + myDetails[i].LEAP_AUTH_ID.Replace("'", "''") +
                                         "','" + (myDetails[i].GLUSR_USR_ID ?? "").Replace("'", "''") + "','" + (myDetails[i].S_Mobile ?? "").Replace("'", "''") + "','" + (myDetails[i].Secondary_Mobile ?? "").Replace("'", "''") + "','" + (myDetails[i].LEAD_TYPE ?? "").Replace("'", "''") + "','" + (myDetails[i].SKILL_GROUP ?? "").Replace("'", "''") + "'";
                                // @Master_Id gets the new row's identity, so the mapping step
                                // below links to it.
                                sInsertCommand += "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                                // UpdateExisting is true here, so an existing record's fields are
                                // overwritten and its Master_Id is read back into @Master_Id.
                                if (UpdateExisting)
                                {
                                    sInsertCommand += " ELSE ";
                                    sInsertCommand += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + IDExtRef + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + iDNC + ",Phone_No='" + sPhoneNo +
                                        "',USER_NAME='" + (myDetails[i].USER_NAME ?? "").Replace("'", "''") + "',TITLE='" + (myDetails[i].TITLE ?? "").Replace("'", "''") +
                                        "',DESCRIPTION='" + (myDetails[i].DESCRIPTION ?? "").Replace("'", "''") +
                                        "',LEAP_AUTH_ID='" + myDetails[i].LEAP_AUTH_ID.Replace("'", "''") + "',GLUSR_USR_ID='" + (myDetails[i].GLUSR_USR_ID ?? "").Replace("'", "''") +
                                        "',S_Mobile='" + (myDetails[i].S_Mobile ?? "").Replace("'", "''") + "',Secondary_Mobile='" + (myDetails[i].Secondary_Mobile ?? "").Replace("'", "''") + "',LEAD_TYPE='" + (myDetails[i].LEAD_TYPE ?? "").Replace("'", "''") + "',SKILL_GROUP='" + (myDetails[i].SKILL_GROUP ?? "").Replace("'", "''") + "'";

                                    sInsertCommand += " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";
                                    sInsertCommand += " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";
                                }
                                // A mapping is unique by customer, campaign and file id. A new one
                                // starts undialed with zero attempts. An existing one is reset to
                                // Dialed = 0 with its call-connected, do-not-call and unique-id
                                // columns cleared, so it can be dialed again.
                                sInsertCommand += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(Master_Id) + ") " +
                                    " INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)" +
                                    " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(Master_Id) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + PostBackForFunDownload + "')" +
                                    " ELSE " +
                                    "  UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL,"+
                                    " Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid +
                                    " AND Customer_Id = @Master_Id " +
                                    " AND File_Id = " + FunctionClassObj.StringToInt(Master_Id) + ";";
                                // The whole batch runs as one scalar call, and the trailing SELECT
                                // returns the master id. The result is not used.
                                FunctionClassObj.ExecuteScalar(sInsertCommand + "SELECT @Master_Id");
                            }
                            // Only records that passed validation and ran their SQL with no
                            // exception end with a null response, so only they get "Success".
                            clsResp1.response = clsResp1.response ?? "Success";
                            // Quotes are removed rather than doubled, because this value goes into
                            // the JSON reply and not into SQL.
                            clsResp1.LEAP_AUTH_ID = myDetails[i].LEAP_AUTH_ID.Replace("'", "");
                            clsResp1.RespETime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fff");
                            ObjRresponse.Add(clsResp1);
                        }
                        catch (Exception)
                        {
                            clsResp1.response = "Failed";
                            clsResp1.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                            clsResp1.RespETime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fff");
                            ObjRresponse.Add(clsResp1);
                        }
                    }
                }
                else
                {
                    // An empty body gives a single entry whose RespSTime stays null, since no
                    // per-record start time is set.
                    clsResp.response = "No data Post";
                    clsResp.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                    clsResp.RespETime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fff");
                    ObjRresponse.Add(clsResp);
                }
            }
            catch (Exception ex)
            {
                // This catch covers reading and deserializing the body. It adds one entry carrying
                // the exception message.
                clsResp.response = "failed :" + ex.Message;
                clsResp.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                clsResp.RespETime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fff");
                ObjRresponse.Add(clsResp);
            }
            finally
            {
                // The reply is written in the finally block, so it goes out whether processing
                // succeeded, failed or the body was empty.
                Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    /// <summary>
    /// This is the deserialization target for each array element. Its property names match the
    /// incoming JSON keys, and any missing key leaves its property null.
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
    }
    /// <summary>
    /// One result per record: the outcome text, the record id without quotes, and the start and end
    /// times.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
        public string LEAP_AUTH_ID { get; set; }
        public string RespSTime { get; set; }
        public string RespETime { get; set; }
    }
}
