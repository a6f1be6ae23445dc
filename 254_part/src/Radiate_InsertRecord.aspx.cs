/*
 * Takes a JSON array of lead records from the raw request body and upserts each one into a process
 * master table and a campaign mapping table on one of two databases. The target database is picked
 * per request by comparing a stored-procedure count on both during the day, and per record by
 * alternating between them from 21:00 to 07:59 using two application-wide counters. Each record is
 * validated and turned into one concatenated SQL batch, run through the retrying helpers at the
 * bottom of the class. Every record gets a success or failure entry; these are written to a log
 * table and returned as a JSON array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using Newtonsoft.Json;

public partial class Radiate_InsertRecord : MyDataPage
{

    /// <summary>
    /// Shared by every helper: each call to OpenConnection replaces con, and each Execute* call
    /// replaces command, so the helpers run one at a time on this instance.
    /// </summary>
    SqlCommand command;
    public SqlConnection con;

    /// <summary>
    /// Used in the table names (Process_1_Master, File_1_Master, Campaign_1_Mapping) built in
    /// Page_Load.
    /// </summary>
    string Pid = "1";
    string Cid = "1";

    string sPhoneNo = "";
    /// <summary>
    /// Holds either the SQL literal NULL or a quoted value, because it is spliced directly into the
    /// mapping INSERT/UPDATE text.
    /// </summary>
    string CallBackDateTime = "NULL";
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    string strLEAP_AUTH_ID = "";

    List<clsResponse> ObjRresponse = new List<clsResponse>();

    /// <summary>
    /// Set per record from the master lookup; it picks the UPDATE branch of the batch and the
    /// "update"/"insert" response type.
    /// </summary>
    bool UpdateExistingMasterData = true;
    string sFileId = "1";
    /// <summary>
    /// Local copies of Application["S1"] and Application["S2"], the night-time counts of records
    /// sent to the free and the paid database.
    /// </summary>
    int S1;
    int S2; 
    /// <summary>
    /// Maps campaign ids to queue names; GetCampaignId searches it by value, so queue names must be
    /// unique for the lookup to be unambiguous.
    /// </summary>
    public Dictionary<int, string> CampaignId = new Dictionary<int, string>()
        {
            {1, "Competent Camp"},
            {10, "Telugu Competent Camp"},
            {9, "Tamil Competent Camp"},
            {8, "Kannada Competent Camp"},
            {7, "Malayalam Competent Camp"}
        };

    protected void Page_Load(object sender, EventArgs e)
    {
        // Seeds the counters as the string "0"; later writes store ints, and Convert.ToString plus
        // StringToInt read either form.
        if (Application["S1"] == null)
        {
            Application["S1"] = "0";
        }
        if (Application["S2"] == null)
        {
            Application["S2"] = "0";
        }

        string sSQLCollection = string.Empty;

        // Only the first request is handled; the whole payload is read from the body stream, not
        // from form fields.
        if (!IsPostBack)
        {
            try
            {
                string _Raw = "";
                using (StreamReader reader = new StreamReader(Request.InputStream))
                {
                    _Raw = reader.ReadToEnd();

                }
                // An empty body skips processing and returns a single "No data Post" failure.
                if (_Raw != "")
                {

                    // A body of "null" deserializes to null, so objreq.Count throws and the outer
                    // catch reports "failed :" plus the message.
                    var objreq = (List<APIRecord>)JsonConvert.DeserializeObject(_Raw, typeof(List<APIRecord>));

                    string FreeMainConnection = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

                    string PaidMainConnection = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString1"].ToString();

                    // Night window is 21:00 to 07:59. The counters are read once here and advanced
                    // per record in the loop below.
                    if (DateTime.Now.Hour >= 21 || DateTime.Now.Hour < 8)
                    {
                        S1 = FunctionClassObj.StringToInt(Convert.ToString(Application["S1"]));
                        S2 = FunctionClassObj.StringToInt(Convert.ToString(Application["S2"]));
                    }
                    else
                    {

                        // Daytime: the same procedure is run on both databases and the batch goes
                        // to the one with the smaller result. For example, free 12 and paid 5
                        // routes to paid; on a tie it routes to free.
                        int iSP_GarmemexLeadInsertDataPendencychek_Free = ExecuteScalar(FreeMainConnection, "exec SP_GarmemexLeadInsertDataPendencychek");

                        int iSP_GarmemexLeadInsertDataPendencychek_Paid = ExecuteScalar(PaidMainConnection, "exec SP_GarmemexLeadInsertDataPendencychek");

                        if (iSP_GarmemexLeadInsertDataPendencychek_Free > iSP_GarmemexLeadInsertDataPendencychek_Paid)
                        {
                            sSQLCollection = PaidMainConnection;  //Paid
                        }
                        else
                        {
                            sSQLCollection = FreeMainConnection;  //Free

                        }

                    }

                    for (int i = 0; objreq.Count > i; i++)
                    {
                        if (DateTime.Now.Hour >= 21 || DateTime.Now.Hour < 8)
                        {
                            // Alternates records. Starting from S1 = 0 and S2 = 0 the first record
                            // goes to free (S1 = 1), the next to paid (S2 = 1), and so on. The new
                            // count is written back to Application state so later requests
                            // continue the alternation.
                            if (S1 > S2)
                            {
                                sSQLCollection = PaidMainConnection;
                                S2 = S2 + 1;
                                Application["S2"] = S2;
                            }
                            else
                            {
                                sSQLCollection = FreeMainConnection;
                                S1 = S1 + 1;
                                Application["S1"] = S1;
                            }
                        }
                        try
                        {


                            // Captured before validation so the catch below can still report which
                            // record failed.
                            strLEAP_AUTH_ID = objreq[i].LEAP_AUTH_ID;

                            if (objreq[i].Primary_Mobile == "")
                            {
                                throw new Exception("Primary_Mobile Required");
                            }
                            else if (!FunctionClassObj.IsPhoneNo(objreq[i].Primary_Mobile))
                            {
                                throw new Exception("Invalid Phone No.");
                            }
                            else
                            {
                                //Real Phone No
                                if (objreq[i].Primary_Mobile.Length < 11)
                                {
                                    sPhoneNo = objreq[i].Primary_Mobile;

                                }
                                else
                                {

                                    sPhoneNo = FunctionClassObj.SubString(objreq[i].Primary_Mobile, objreq[i].Primary_Mobile.Length - 10, 10);
                                }

                                string sFileName = "External Interface";

                                string sSAN_FileName = "External Interface";

                                sSAN_FileName = "External API";

                                //End Real PhoneNo

                                PrimaryKey = "LEAP_AUTH_ID";
                                PrimarkyKeyValue = strLEAP_AUTH_ID.Replace("'", "''");
                                // Pattern is year, day, month, so each calendar day maps to one
                                // file name.
                                string sFileName1 = DateTime.Now.ToString("yyyyddMM") + ".ei";
                                // The file row is found or created only for the first record, on
                                // the database chosen for it; later records in the batch reuse
                                // that sFileId.
                                if (i == 0)
                                {
                                    string sSQL1 = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName1 + "') > 0) " +
                                           " BEGIN " +
                                           "    SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName1 + "' " +
                                           " END " +
                                           " ELSE " +
                                           "  BEGIN " +
                                           "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileName1 + "',GETDATE(),1,0)" +
                                           "    SELECT Scope_Identity() " +
                                           " END";
                                    sFileId = ExecuteScalarString(sSQLCollection, sSQL1);
                                }

                                // Campaign defaults to 1. SKILL_GROUP "1" selects 4, and a known
                                // queue name overrides both.
                                Cid = "1";
                                if ((objreq[i].SKILL_GROUP ?? "").Replace("'", "''") == "1")
                                {
                                    Cid = "4";
                                }
                                else if ((objreq[i].SKILL_GROUP ?? "").Replace("'", "''") == "0")
                                {
                                    Cid = "1";
                                }

                                //we are push data based off the queque name here form the above

                                if (!string.IsNullOrEmpty(objreq[i].que_name))
                                {
                                    // An unknown queue name yields 0, which fails the id > 0 test
                                    // and keeps the SKILL_GROUP choice.
                                    int id = GetCampaignId(objreq[i].que_name);
                                    if (id > 0)
                                    {
                                        Cid = id.ToString();
                                    }

                                }

                                int iDNC = 0;
                                // Returns the matching master_id, not a count. With no row,
                                // ExecuteScalar gives null and Convert.ToInt32 turns that into 0,
                                // which means "new record".
                                int iMasterCount = ExecuteScalar(sSQLCollection, "SELECT master_id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "'");
                                if (iMasterCount > 0)
                                {
                                    UpdateExistingMasterData = true;
                                }
                                else
                                {
                                    UpdateExistingMasterData = false;
                                }
                                if (!string.IsNullOrEmpty(objreq[i].CallBackDateTime))
                                {
                                    CallBackDateTime = "'" + (objreq[i].CallBackDateTime ?? "").Replace("'", "''") + "'";
                                }
                                else
                                {
                                    CallBackDateTime = "NULL";
                                }



                                // Batch shape: insert into the master when @Master_Id is not
                                // positive and capture SCOPE_IDENTITY. Otherwise update by
                                // LEAP_AUTH_ID. Then upsert the campaign mapping keyed on
                                // campaign, customer and file. Because PrimaryKey is LEAP_AUTH_ID
                                // here, the Phone_No duplicate clause is never appended.
                                string sSQLProcess = "DECLARE @Master_Id Int; " +
                                " SET @Master_Id=" + iMasterCount + "" +
                                " IF ISNULL(@Master_Id,0)<=0 " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN " +
                                " INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,USER_NAME,TITLE,DESCRIPTION,LEAP_AUTH_ID,GLUSR_USR_ID,S_Mobile,Secondary_Mobile,LEAD_TYPE,SKILL_GROUP";
                                string sSQLValues = ") " +
                                " VALUES(GETDATE(),'" + sFileName + "','" + sPhoneNo + "'," + iDNC.ToString() + ",'" + (objreq[i].USER_NAME ?? "").Replace("'", "''") + "','" + (objreq[i].TITLE ?? "").Replace("'", "''") + "','" + (objreq[i].DESCRIPTION ?? "").Replace("'", "''") + "','" + objreq[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + (objreq[i].GLUSR_USR_ID ?? "").Replace("'", "''") + "','" + (objreq[i].S_Mobile ?? "").Replace("'", "''") + "','" + (objreq[i].Secondary_Mobile ?? "").Replace("'", "''") + "','" + (objreq[i].LEAD_TYPE ?? "").Replace("'", "''") + "','" + (objreq[i].SKILL_GROUP ?? "").Replace("'", "''") + "'";
                                sSQLProcess += sSQLValues + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                                // The ELSE branch is added only when a master row already exists,
                                // so new records produce an IF with no ELSE.
                                if (UpdateExistingMasterData)
                                {
                                    sSQLProcess += " ELSE ";
                                    sSQLProcess += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + sFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + iDNC.ToString() + ",Phone_No='" + sPhoneNo + "',USER_NAME='" + (objreq[i].USER_NAME ?? "").Replace("'", "''") + "',TITLE='" + (objreq[i].TITLE ?? "").Replace("'", "''") + "',DESCRIPTION='" + (objreq[i].DESCRIPTION ?? "").Replace("'", "''") + "',LEAP_AUTH_ID='" + objreq[i].LEAP_AUTH_ID.Replace("'", "''") + "',GLUSR_USR_ID='" + (objreq[i].GLUSR_USR_ID ?? "").Replace("'", "''") + "',S_Mobile='" + (objreq[i].S_Mobile ?? "").Replace("'", "''") + "',Secondary_Mobile='" + (objreq[i].Secondary_Mobile ?? "").Replace("'", "''") + "',LEAD_TYPE='" + (objreq[i].LEAD_TYPE ?? "").Replace("'", "''") + "',SKILL_GROUP='" + (objreq[i].SKILL_GROUP ?? "").Replace("'", "''") + "'";

                                    sSQLProcess += " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";
                                    sSQLProcess += "  END";
                                }
                                // An existing mapping is reset for redialing: Dialed = 0, the new
                                // callback time, and the call outcome columns cleared.
                                sSQLProcess += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + ") " +
                                    " INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                                    " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(sFileId) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + sSAN_FileName + "')" +
                                    " ELSE " +
                                    " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id " +
                                    " AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + ";";

                                // The trailing SELECT returns the master id. The result is not
                                // used, but it gives ExecuteScalar a value to convert.
                                ExecuteScalar(sSQLCollection, sSQLProcess + "SELECT @Master_Id");

                            }
                            clsResponse Res = new clsResponse();
                            Res.response = "Success";

                            Res.responseType = UpdateExistingMasterData == true ? "update" : "insert";
                            // Quotes are removed outright here, while the failure path reports the
                            // raw id.
                            Res.LEAP_AUTH_ID = objreq[i].LEAP_AUTH_ID.Replace("'", "");
                            ObjRresponse.Add(Res);
                        }
                        catch (Exception ex)
                        {
                            clsResponse Res = new clsResponse();
                            Res.response = ex.Message;

                            Res.responseType = "Failed";
                            // Any validation or SQL error for one record is recorded and the loop
                            // moves on to the next record.
                            Res.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                            ObjRresponse.Add(Res);
                        }
                    }

                }
                else
                {
                    clsResponse Res = new clsResponse();
                    Res.response = "No data Post";

                    Res.responseType = "Failed";
                    Res.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                    ObjRresponse.Add(Res);
                }
            }
            catch (Exception ex)
            {
                clsResponse Res = new clsResponse();
                Res.response = "failed :" + ex.Message;

                Res.responseType = "Failed";
                Res.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                ObjRresponse.Add(Res);
            }
            finally
            {
                // Entries with any null field are not logged, for example when the request failed
                // before an id was read. Logging uses the connection chosen for the last record
                // processed.
                for (int i2 = 0; ObjRresponse.Count > i2; i2++)
                {
                    if (ObjRresponse[i2].LEAP_AUTH_ID != null && ObjRresponse[i2].response != null && ObjRresponse[i2].responseType != null)
                    {
                        ExecuteCommand(sSQLCollection, "INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)VALUES(GETDATE(),'" + ObjRresponse[i2].LEAP_AUTH_ID.Replace("'", "''") + "','" + ObjRresponse[i2].response.Replace("'", "") + "','" + ObjRresponse[i2].responseType.Replace("'", "") + "')");
                    }
                }
                // The JSON array is written in every case, including empty bodies and outer
                // failures.
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }

        }
    }

    /// <summary>
    /// Accepts day/month/year with '/' or '-' separators and ignores anything after the first
    /// space.
    /// </summary>
    public bool IsDate(string sDate)
    {
        //preprocessing the date
        if (sDate.Contains("-"))
        {
            sDate = sDate.Replace("-", "/");
        }
        if (sDate.Trim() == "")
            return false;

        // A space at index 0 is not treated as a separator, so such strings keep their content and
        // usually fail the three-part check.
        if (sDate.IndexOf(' ') > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(' '));

        string[] formats = sDate.Split('/');

        //date is separted by '/'
        if (formats.GetLength(0) != 3)
        {
            return false;
        }

        bool BRetVal = true;
        try
        {
            // Parts are passed as year = third, month = second, day = first. For example, 31/4/…
            // throws because April has 30 days, and the method returns false.
            DateTime dt = new DateTime(FunctionClassObj.StringToInt(formats[2]), FunctionClassObj.StringToInt(formats[1]), FunctionClassObj.StringToInt(formats[0]));
        }
        catch
        {
            BRetVal = false;
        }
        return BRetVal;
    }

    public int GetCampaignId(string queue_name)
    {
        try
        {
            // FirstOrDefault on a dictionary returns a default pair when nothing matches, so the
            // Key is 0 rather than an exception.
            return CampaignId.FirstOrDefault(x => x.Value == queue_name).Key;
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// Opens the shared connection, fills a table, and wraps failures with the SQL text. The
    /// connection is closed in finally whether the fill succeeds or not.
    /// </summary>
    public DataTable GetData(string ConnectionString, string sqlString)
    {
        OpenConnection(ConnectionString);
        SqlDataAdapter da = new SqlDataAdapter(sqlString, con);
        DataTable dt = new DataTable();
        try
        {
            da.Fill(dt);
        }
        catch (SqlException SExc)
        {

            throw new Exception("Database Error: " + SExc.Number + SExc.Message + " SQL STATEMENT :" + sqlString, SExc);
        }
        catch (Exception Exc)
        {
            throw new Exception("Application Error: " + Exc.Message + " SQL STATEMENT :" + sqlString, Exc);
        }
        finally
        {
            da.Dispose();
            CloseConnection();
        }
        return dt;
    }

    public void OpenConnection(string ConnectionString)
    {
        try
        {
            // Each call creates a new connection and overwrites con without closing the previous
            // one.
            con = new SqlConnection(ConnectionString);
            con.Open();
        }
        catch (SqlException SExc)
        {
            throw new Exception("Database Error: " + SExc.Message, SExc);
        }
        catch (Exception Exc)
        {
            throw new Exception("Application Error: " + Exc.Message, Exc);
        }
    }

    public void CloseConnection()
    {
        // Closes and disposes only a connection that is still open; a null or already-closed con
        // is left alone.
        if (con != null && con.State != System.Data.ConnectionState.Closed)
        {
            con.Close();
            con.Dispose();
        }
    }

    /// <summary>
    /// Returns the first column of the first row as a string; a null or DBNull result converts to
    /// an empty string.
    /// </summary>
    public string ExecuteScalarString(string ConnectionString, string sqlString)
    {
        bool Retry = false;
        string Ret = null;
        Random r = new Random();
        // When a locking resource issue occures the below code will retry untill it completes

        while (!Retry)
        {
            try
            {
                OpenConnection(ConnectionString);
                command = new SqlCommand(sqlString, con);
                // A timeout of 0 lets the command run with no time limit, unlike the other
                // helpers, which keep the default.
                command.CommandTimeout = 0;
                Ret = Convert.ToString(command.ExecuteScalar());
                Retry = true;
            }
            catch (SqlException SExc)
            {
                // On error number 1205 the loop sleeps a random 1000 to 4999 ms and tries again
                // with a new connection. Any other error is rethrown with the SQL appended.
                if (SExc.Number == 1205)
                {
                    System.Threading.Thread.Sleep(r.Next(1000, 5000));
                }
                else
                {
                    throw new Exception("Database Error: " + SExc.Message + " IN " + sqlString, SExc);
                }
            }
            catch (Exception Exc)
            {
                throw new Exception("Application Error: " + Exc.Message + " IN " + sqlString, Exc);
            }
            finally
            {
                command.Dispose();
                CloseConnection();
            }
        }
        return Ret;
    }

    /// <summary>
    /// Same retry loop as ExecuteScalarString, but the scalar is converted to int, so a null result
    /// gives 0.
    /// </summary>
    public int ExecuteScalar(string ConnectionString, string sqlString)
    {
        bool Retry = false;
        int Ret = -1;
        Random r = new Random();
        // When a locking resource issue occures the below code will retry untill it completes

        while (!Retry)
        {
            try
            {
                OpenConnection(ConnectionString);
                command = new SqlCommand(sqlString, con);
                Ret = Convert.ToInt32(command.ExecuteScalar());
                Retry = true;
            }
            catch (SqlException SExc)
            {
                if (SExc.Number == 1205)
                {
                    System.Threading.Thread.Sleep(r.Next(1000, 5000));
                }
                else
                {
                    throw new Exception("Database Error: " + SExc.Message + " " + sqlString, SExc);
                }
            }
            catch (Exception Exc)
            {
                throw new Exception("Application Error: " + Exc.Message + " " + sqlString, Exc);
            }
            finally
            {
                command.Dispose();
                CloseConnection();
            }
        }
        return Ret;
    }

    public int ExecuteCommand(string ConnectionString, string sqlString)
    {
        // Replaces the literal '--Select--' with NULL unless the SQL contains Save_Script. Returns
        // the affected row count from ExecuteNonQuery.
        if (!sqlString.Contains("Save_Script"))
        {
            sqlString = sqlString.Replace("'--Select--'", "NULL");
        }
        bool Retry = false;
        int Ret = -1;
        Random r = new Random();
        // When a locking resource issue occures the below code will retry untill it completes

        while (!Retry)
        {
            try
            {
                OpenConnection(ConnectionString);
                command = new SqlCommand(sqlString, con);
                Ret = Convert.ToInt32(command.ExecuteNonQuery());
                Retry = true;
            }
            catch (SqlException SExc)
            {
                if (SExc.Number == 1205)
                {
                    System.Threading.Thread.Sleep(r.Next(1000, 5000));
                }
                else
                {
                    throw new Exception("Database Error : " + SExc.Message + " in " + sqlString, SExc);
                }
            }
            catch (Exception Exc)
            {
                throw new Exception("Application Error : " + Exc.Message + " in " + sqlString, Exc);
            }
            finally
            {
                command.Dispose();
                CloseConnection();
            }
        }
        return Ret;
    }

    /// <summary>
    /// Shape of each element of the posted JSON array; Json.NET fills the properties by name.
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
        /// <summary>
        /// Spliced into the SQL as a quoted literal when present, or NULL when null or empty.
        /// </summary>
        public string CallBackDateTime { get; set; }
        //for campaign
        public string que_name { get; set; }
    }

    /// <summary>
    /// One entry per record in the returned JSON and in the log table; responseType is "insert",
    /// "update" or "Failed".
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
        public string responseType { get; set; }
        public string LEAP_AUTH_ID { get; set; }
    }
}
