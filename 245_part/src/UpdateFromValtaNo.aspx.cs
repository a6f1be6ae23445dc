/*
 * Receives a JSON array of records over HTTP and checks the Authorization header against a fixed
 * value. For each record, it finds the master row by phone number, updates that row's outcome and
 * related fields, and on a "Not Convienced" outcome reschedules the linked campaign mapping row.
 * Each record adds one entry to a response list, which the finally block writes as JSON, so an
 * early return or an exception still produces an array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Newtonsoft.Json;

public class Evladex_UpdateFromValtaNo : System.Web.UI.Page
{
    /// <summary>
    /// Collects one status entry per record or failure, serialized at the end of Page_Load.
    /// </summary>
    private List<clsResponse> ObjRresponse = new List<clsResponse>();
    /// <summary>
    /// Holds the phone number of the record in progress, with quotes doubled, so the outer catch
    /// can report it; it keeps the last value reached.
    /// </summary>
    private string LeadID = "";
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Builds table names; for example "20" gives Process_20_Master and Campaign_20_Mapping.
        string ProcessId = "20";
        try
        {
            if (!IsPostBack)
            {
                string RequestBody = "";
                string AuthHeader = HttpContext.Current.Request.Headers["Authorization"];
                // The header must match exactly. On a mismatch the return still runs the finally
                // block, so the response is a one-element array with an empty phone number.
                if (AuthHeader != "basic <AUTHORIZATION_TOKEN>")
                {
                    clsResponse AuthFailed = new clsResponse();
                    AuthFailed.response = "Authorization header not match";
                    AuthFailed.Phone_No = "";
                    ObjRresponse.Add(AuthFailed);
                    return;
                }

                using (StreamReader Reader = new StreamReader(Request.InputStream))
                {
                    RequestBody = Reader.ReadToEnd();
                }

                // An empty body leaves the list empty, so the response is "[]".
                if (RequestBody != "")
                {
                    // A body of "null" deserializes to a null list, so Records.Count throws and
                    // the outer catch reports it.
                    List<APIRecord> Records = JsonConvert.DeserializeObject<List<APIRecord>>(RequestBody);
                    for (int Index = 0; Index < Records.Count; Index++)
                    {
                        APIRecord Record = Records[Index];
                        // A per-record try reports a bad record, such as one with a null Phone_No,
                        // without stopping the rest.
                        try
                        {
                            LeadID = Record.Phone_No.Replace("'", "''");
                            int MasterId = FunctionClassObj.ExecuteScalar("SELECT master_id FROM Process_" + ProcessId + "_Master WHERE Phone_No='" + Record.Phone_No.Replace("'", "''") + "'");
                            // A MasterId of zero or less is treated as not found.
                            if (MasterId > 0)
                            {
                                // Quotes are removed from each value rather than doubled, and null
                                // fields are written as empty strings.
                                string UpdateQuery = "UPDATE PROCESS_" + ProcessId + "_Master SET Outcome='" + (Record.Outcome ?? "").Replace("'", "")
                                    + "',LeadId='" + (Record.LEADID ?? "").Replace("'", "")
                                    + "',Outcome_From_VYMO='" + (Record.Outcome_From_VYMO ?? "").Replace("'", "")
                                    + "',Failure_Reason='" + (Record.Failure_Reason ?? "").Replace("'", "")
                                    + "',ADM_Name='" + (Record.ADM_Name ?? "").Replace("'", "")
                                    + "',ADM_Phone='" + (Record.ADM_Phone ?? "").Replace("'", "")
                                    + "',ADM_Code='" + (Record.ADM_Code ?? "").Replace("'", "")
                                    + "' WHERE Phone_No='" + Record.Phone_No.Replace("'", "") + "'";
                                FunctionClassObj.ExecuteCommand(UpdateQuery);

                                // Only an exact, case-sensitive match triggers this. For example,
                                // master 57 sets the mapping row with Customer_Id 57 to undialed,
                                // with a call-again time one hour after the database server's
                                // current time.
                                if (Record.Outcome == "Not Convienced")
                                {
                                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + ProcessId + "_Mapping Set Dialed=0,Call_Again_time=DATEADD(hh,1,GETDATE()),Call_again_Type='Appointment outcome negative' WHERE Customer_Id=" + MasterId);
                                }

                                clsResponse Success = new clsResponse();
                                Success.response = "SUCCESS";
                                Success.Phone_No = Record.Phone_No.Replace("'", "");
                                ObjRresponse.Add(Success);
                            }
                            else
                            {
                                clsResponse NotFound = new clsResponse();
                                NotFound.response = "Phone no not found";
                                NotFound.Phone_No = Record.Phone_No.Replace("'", "");
                                ObjRresponse.Add(NotFound);
                            }
                        }
                        catch (Exception ex)
                        {
                            clsResponse Failed = new clsResponse();
                            Failed.response = "Failed" + ex.Message;
                            // Phone_No may be null here, hence the fallback to an empty string.
                            Failed.Phone_No = (Record.Phone_No ?? "").Replace("'", "");
                            ObjRresponse.Add(Failed);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            clsResponse Failed = new clsResponse();
            Failed.response = "failed :" + ex.Message;
            Failed.Phone_No = LeadID;
            ObjRresponse.Add(Failed);
        }
        finally
        {
            // Runs on every path, including the authorization return.
            Response.Write(JsonConvert.SerializeObject(ObjRresponse));
        }
    }

    /// <summary>
    /// Shape of one incoming JSON element, mapped by property name.
    /// </summary>
    public class APIRecord
    {
        public string LEADID { get; set; }
        public string Phone_No { get; set; }
        public string Outcome { get; set; }
        public string Outcome_From_VYMO { get; set; }
        public string Failure_Reason { get; set; }
        public string ADM_Name { get; set; }
        public string ADM_Phone { get; set; }
        public string ADM_Code { get; set; }
    }

    /// <summary>
    /// Shape of one outgoing status entry.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
        public string Phone_No { get; set; }
    }
}
