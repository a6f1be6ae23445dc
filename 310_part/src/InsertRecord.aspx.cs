/*
 * Reads a JSON array of records from the request body and, for each LEAP_AUTH_ID, finds the
 * matching master row and deletes its mapping, log and master entries. The lookup goes first
 * through FunctionClassObj and, if that finds nothing, through the page's own helpers on the
 * ConnectionString1 database. Each record adds one clsResponse entry with its outcome, and the
 * list is written back as JSON. The finally step logs each deletion to JALRABEX_LOG through
 * whichever connection found the record. The page's helpers open a new connection in the shared
 * con field for each call and retry after a random pause on SQL Server deadlock error 1205.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public partial class Radiate_InsertRecord : MyDataPage
{   
    #region Declaration
    
    /// <summary>
    /// Pid is joined into table names, so with "1" the queries target Process_1_Master,
    /// Process_1_Log and Campaign_1_Mapping.
    /// </summary>
    private string Pid = "1", Cid = "1", sPhoneNo = "", CallBackDateTime = "GETDATE()";
    /// <summary>
    /// strLEAP_AUTH_ID holds the id of the record being handled, so the catch blocks can report it;
    /// it keeps its last value between iterations.
    /// </summary>
    private string PrimaryKey = "", PrimarkyKeyValue = "", strLEAP_AUTH_ID = "";
    /// <summary>
    /// Each loop iteration adds exactly one entry, in try or in catch, so index i in the finally
    /// block points to record i's entry.
    /// </summary>
    List<clsResponse> ObjRresponse = new List<clsResponse>();
    
    #endregion


    protected void Page_Load(object sender, EventArgs e)
    {
        // The body is handled only when the request is not an ASP.NET postback.
        if (!IsPostBack) 
        {
            try
            {
                string jsonString = "";

                using (StreamReader inputStream = new StreamReader(Request.InputStream))
                {
                    jsonString = inputStream.ReadToEnd();
                }

                // An empty body adds a single "No data Post" entry and processes no records.
                if (jsonString != "")
                {
                    // Only LEAP_AUTH_ID is read from each element; a body of literal null leaves
                    // objRecord null, so Count throws and the outer catch reports it.
                    var objRecord = JsonConvert.DeserializeObject<List<APIRecord>>(jsonString);
                    string DBConn = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString1"].ToString();

                    string Result = string.Empty;
                    string Master_Id;
                    
                    for (int i = 0; objRecord.Count > i; i++)
                    {
                        try
                        {
                            // Result is reset for each record so the finally block logs only
                            // deletions from this iteration.
                            Result = string.Empty;
                            strLEAP_AUTH_ID = objRecord[i].LEAP_AUTH_ID;
                            // Quotes in the id are doubled inside the SQL literal, and a null id
                            // is searched as an empty string.
                            Master_Id = FunctionClassObj.ExecuteScalarString("SELECT MASTER_ID FROM Process_" + Pid + "_Master WHERE LEAP_AUTH_ID='" + (strLEAP_AUTH_ID ?? "").Replace("'", "''") + "'");
                            clsResponse obj = new clsResponse();                       
                            
                            if (Master_Id!= "")
                            {
                                // Mapping and log rows keyed by the master id are removed before
                                // the master row itself.
                                FunctionClassObj.ExecuteCommand("Delete from Campaign_" + Pid + "_Mapping WHERE Customer_Id=" + FunctionClassObj.StringToInt(Master_Id));
                                FunctionClassObj.ExecuteCommand("Delete from Process_" + Pid + "_Log WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id));
                                FunctionClassObj.ExecuteCommand("Delete from Process_" + Pid + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id));
                                obj.response = "Success";
                                // Quotes are stripped so the id can later sit inside quotes in the
                                // log insert; a null id throws here after the deletes, so the
                                // record is reported as Failed and left unlogged.
                                obj.LEAP_AUTH_ID = objRecord[i].LEAP_AUTH_ID.Replace("'", "");
                                // "1" tells the finally block to write the log through
                                // FunctionClassObj.
                                Result = "1";
                            }
                            else
                            {
                                // A missing row gives a null scalar, which Convert.ToString turns
                                // into "", so the check below treats it as not found.
                                Master_Id = ExecuteScalarString(DBConn,"SELECT MASTER_ID FROM Process_" + Pid + "_Master WHERE LEAP_AUTH_ID='" + (strLEAP_AUTH_ID ?? "").Replace("'", "''") + "'");

                                if (Master_Id != "")
                                {
                                    ExecuteCommand(DBConn, "Delete from Campaign_" + Pid + "_Mapping WHERE Customer_Id=" + FunctionClassObj.StringToInt(Master_Id));
                                    ExecuteCommand(DBConn ,"Delete from Process_" + Pid + "_Log WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id));
                                    ExecuteCommand(DBConn, "Delete from Process_" + Pid + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id));
                                    obj.response = "Success";
                                    obj.LEAP_AUTH_ID = objRecord[i].LEAP_AUTH_ID.Replace("'", "");
                                    // "2" tells the finally block to write the log through
                                    // ConnectionString1.
                                    Result = "2";
                                }
                                else
                                {
                                    obj.response = "Record not found";
                                    obj.LEAP_AUTH_ID = objRecord[i].LEAP_AUTH_ID.Replace("'", "");
                                    Result = "";
                                }
                            }
                            ObjRresponse.Add(obj);
                        }
                        catch (Exception ex)
                        {
                            // Any exception in this record's steps gives a Failed entry carrying
                            // the id last read.
                            clsResponse obje = new clsResponse();
                            obje.response = "Failed";                            
                            obje.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                            ObjRresponse.Add(obje);
                        }
                        finally
                        {
                            // Only Success entries reach these inserts, so the logged response is
                            // always "Success".
                            if (Result == "1")
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)VALUES(GETDATE(),'" + ObjRresponse[i].LEAP_AUTH_ID + "','" + ObjRresponse[i].response.Replace("'", "") + "','Delete')");

                            }
                            else if (Result == "2")
                            {
                                ExecuteCommand(DBConn, "INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)VALUES(GETDATE(),'" + ObjRresponse[i].LEAP_AUTH_ID + "','" + ObjRresponse[i].response.Replace("'", "") + "','Delete')");

                            }
                        }
                    }
                    // Entries come out in input order, for example
                    // [{"response":"Success","LEAP_AUTH_ID":"A1"}].
                    Response.Write(JsonConvert.SerializeObject(ObjRresponse));
                }
                else
                {
                    clsResponse obj = new clsResponse();
                    obj.response = "No data Post";
                    obj.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                    ObjRresponse.Add(obj);
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-record loop, such as malformed JSON or a missing
                // connection string, add a "failed :" entry with the exception message, and the
                // whole list is written, including entries already gathered.
                clsResponse obj = new clsResponse();
                obj.response = "failed :" + ex.Message;                
                obj.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                ObjRresponse.Add(obj);              
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    #region public_method
    /// <summary>
    /// Both helpers overwrite command and con on every call, so each call works with its own new
    /// connection.
    /// </summary>
    private SqlCommand command;
   
    public SqlConnection con;
    /// <summary>
    /// Runs a non-query against the given connection string and returns the affected-row count,
    /// retrying without limit while the server reports a deadlock.
    /// </summary>
    public int ExecuteCommand(string ConnectionString, string sqlString)
    {
        if (!sqlString.Contains("Save_Script"))
        {
            // For example, "Col='--Select--'" becomes "Col=NULL"; statements containing
            // Save_Script are left as they are.
            sqlString = sqlString.Replace("'--Select--'", "NULL");
        }
        bool SQLSuccess = false;
        int intResult = -1;
        Random ran = new Random();
        while (SQLSuccess == false)
        {
            try
            {
                OpenConnection(ConnectionString);
                command = new SqlCommand(sqlString, con);
                intResult = Convert.ToInt32(command.ExecuteNonQuery());
                SQLSuccess = true;
            }
            catch (SqlException sqlException)
            {
                // 1205 is SQL Server's deadlock-victim error; Random.Next(1000, 5000) waits 1000
                // to 4999 ms before the loop tries again.
                if (sqlException.Number == 1205)
                {
                    System.Threading.Thread.Sleep(ran.Next(1000, 5000));
                }
                else
                {
                    throw new Exception("Database Error : " + sqlException.Message + " in " + sqlString, sqlException);
                }
            }
            catch (Exception ex)
            {
                // Other errors are rethrown with the SQL text attached, which ends the loop.
                throw new Exception("Application Error : " + ex.Message + " in " + sqlString, ex);
            }
            finally
            {
                // The finally block runs after every attempt, so each retry opens a new
                // connection.
                command.Dispose();
                CloseConnection();
            }
        }
        return intResult;
    }
    public void OpenConnection(string ConnectionString)
    {
        try
        {
            // Each call replaces con with a new connection; open failures are wrapped with a
            // Database or Application prefix.
            con = new SqlConnection(ConnectionString);
            con.Open();
        }
        catch (SqlException ex)
        {
            throw new Exception("Database Error: " + ex.Message, ex);
        }
        catch (Exception ex)
        {
            throw new Exception("Application Error: " + ex.Message, ex);
        }
    }
    public void CloseConnection()
    {
        if (con != null)
        {
            // Closing and disposing happen only when the connection is not already closed.
            if (!(con.State == ConnectionState.Closed))
            {
                con.Close();
                con.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns the first column of the first row as a string; no row or a DB null gives "", which
    /// callers here treat as not found.
    /// </summary>
    public string ExecuteScalarString(string ConnectionString, string sqlString)
    {
        bool SQLSuccess = false;
        string Result = null;
        Random ran = new Random();
        while (SQLSuccess == false)
        {
            try
            {
                OpenConnection(ConnectionString);
                command = new SqlCommand(sqlString, con);
                // A CommandTimeout of 0 lets the query wait without a time limit.
                command.CommandTimeout = 0;
                Result = Convert.ToString(command.ExecuteScalar());
                SQLSuccess = true;
            }
            catch (SqlException sqlException)
            {
                if (sqlException.Number == 1205)
                {
                    System.Threading.Thread.Sleep(ran.Next(1000, 5000));
                }
                else
                {
                    throw new Exception("Database Error: " + sqlException.Message + " IN " + sqlString, sqlException);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Application Error: " + ex.Message + " IN " + sqlString, ex);
            }
            finally
            {
                command.Dispose();
                CloseConnection();
            }
        }
        return Result;
    }
    #endregion

    /// <summary>
    /// Serialised as {"response":...,"LEAP_AUTH_ID":...}, one per posted record or per
    /// request-level error.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }       
        public string LEAP_AUTH_ID { get; set; }
    }
    /// <summary>
    /// Shape of each element of the posted JSON array.
    /// </summary>
    public class APIRecord
    {
        public string LEAP_AUTH_ID { get; set; }
        public string GLUSR_USR_ID { get; set; }
        public string Primary_Mobile { get; set; }
    }
}
