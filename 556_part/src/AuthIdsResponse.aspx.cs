/*
 * Reads a JSON list of auth IDs from the request body, looks up the latest call log for each ID in
 * two databases' process tables, and writes one JSON result per requested ID. On the first
 * request, Page_Load deserializes the body into reqClass and runs a single UNION query through
 * FunctionClassObj.GetData. It then filters that table once per ID to fill resClass entries. In
 * the finally block every entry is logged with an INSERT, and the list is serialized to the
 * response. If an exception occurs and no entries have been built, the response carries one entry
 * holding the error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

public partial class AuthIdsResponse : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// PID is spliced into every table name, so "1" targets Process_1_Master and Process_1_Log.
    /// </summary>
    string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        // res holds the normal results. DetailRes is only used to report an exception.
        List<resClass> res = new List<resClass>();
        resClass DetailRes = new resClass();
        try
        {
            if (!IsPostBack)
            {
                string JSONStr = "";
                using (StreamReader Streamreader = new StreamReader(Request.InputStream))
                {
                    JSONStr = Streamreader.ReadToEnd();
                }

                // With an empty body nothing is added and DetailRes.Disposition stays null, so the
                // response is "[]".
                if (JSONStr != "")
                {
                    reqClass AuthIdsObj = Newtonsoft.Json.JsonConvert.DeserializeObject<reqClass>(JSONStr);
                    // For example, ["A1","B'2"] becomes A1','B''2, which the query wraps as
                    // IN('A1','B''2').
                    string Authids = string.Join("','", AuthIdsObj.Authids.Select(EscapeSql));

                    // This is also empty when the list holds a single empty or null ID, so the
                    // query is skipped and "[]" is returned.
                    if (Authids != "")
                    {
                        // Each half takes the highest LOG_ID per ID, joins that log row, and falls
                        // back to "code-cause" text when CallStatus is null, e.g. code 16 with
                        // cause X gives "16-X". The second half repeats this against the
                        // webcrm_new tables.
                        DataTable CallData = FunctionClassObj.GetData($@"SELECT LEAP_AUTH_ID, CASE WHEN CallStatus is NULL then CONVERT(Varchar,HangupCause_Master.HangupCause_Code)+'-'+Hangup_Cause ELSE CallStatus END CallStatus,Phone_No,Start_Time
                                                                    FROM(  SELECT LEAP_AUTH_ID, MAX(LOG_ID) MAX_LOG_ID FROM Process_{PID}_Master
                                                                    LEFT JOIN Process_{PID}_Log ON Process_{PID}_Master.Master_Id = Process_{PID}_Log.Master_Id WHERE LEAP_AUTH_ID IN('{Authids}')
                                                                    GROUP BY LEAP_AUTH_ID ) AS T1 LEFT JOIN PROCESS_{PID}_LOG ON T1.MAX_LOG_ID = Process_{PID}_Log.Log_Id 
                                                                    LEFT JOIN HangupCause_Master on HangupCause_Master.HangupCause_Code=Process_{PID}_Log.HangupCause_Code
                                                                    UNION
                                                                    SELECT LEAP_AUTH_ID, CASE WHEN CallStatus is NULL then CONVERT(Varchar,HangupCause_Master.HangupCause_Code)+'-'+Hangup_Cause ELSE CallStatus END CallStatus,Phone_No,Start_Time
                                                                    FROM(  SELECT LEAP_AUTH_ID, MAX(LOG_ID) MAX_LOG_ID FROM webcrm_new.dbo.Process_{PID}_Master
                                                                    LEFT JOIN webcrm_new.dbo.Process_{PID}_Log ON Process_{PID}_Master.Master_Id = Process_{PID}_Log.Master_Id WHERE LEAP_AUTH_ID IN('{Authids}')
                                                                    GROUP BY LEAP_AUTH_ID ) AS T1 LEFT JOIN webcrm_new.dbo.Process_{PID}_Log ON T1.MAX_LOG_ID = Process_{PID}_Log.Log_Id 
                                                                    LEFT JOIN webcrm_new.dbo.HangupCause_Master on HangupCause_Master.HangupCause_Code=Process_{PID}_Log.HangupCause_Code");

                        // Iterating the requested list keeps the output in request order and
                        // repeats entries for duplicate IDs.
                        for (int i = 0; AuthIdsObj.Authids.Count > i; i++)
                        {
                            resClass obj = new resClass();
                            // The filter expression uses the same quote doubling.
                            DataTable dt = FunctionClassObj.FilterRecords(CallData, "LEAP_AUTH_ID='" + EscapeSql(AuthIdsObj.Authids[i]) + "'");
                            // When both databases return a row, only the first is used.
                            if (dt.Rows.Count > 0)
                            {
                                obj.Authid = dt.Rows[0]["LEAP_AUTH_ID"].ToString();
                                // A null status from an unmatched LEFT JOIN reads as "", which is
                                // reported as "WIP".
                                obj.Disposition = dt.Rows[0]["CallStatus"].ToString() == "" ? "WIP" : dt.Rows[0]["CallStatus"].ToString();
                                obj.CallTime = dt.Rows[0]["Start_Time"].ToString();
                                obj.MobileNo = dt.Rows[0]["Phone_No"].ToString();
                            }
                            else
                            {
                                // IDs found in neither master table get "NAN" in every field.
                                obj.Authid = AuthIdsObj.Authids[i];
                                obj.Disposition = "NAN";
                                obj.CallTime = "NAN";
                                obj.MobileNo = "NAN";
                            }

                            res.Add(obj);
                        }

                    }


                }
            }


        }
        catch (Exception ex)
        {
            // The message is returned only if no entries were collected before the failure.
            DetailRes.Disposition = "Error :" + ex.Message;
        }
        finally
        {

            if (res.Count == 0 && DetailRes.Disposition != null)
            {
                res.Add(DetailRes);
            }

            for (int i = 0; res.Count > i; i++)
            {
                // Authid has its quotes doubled, while Disposition has them removed.
                FunctionClassObj.ExecuteCommand("INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)VALUES(GETDATE(),'" + EscapeSql(res[i].Authid) + "','" + res[i].Disposition.Replace("'", "") + "','Search')");
            }

            Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(res));
        }


    }

    private static string EscapeSql(string value)
    {
        // A null becomes "", so a null ID matches no rows.
        return value == null ? "" : value.Replace("'", "''");
    }


    /// <summary>
    /// Expected body shape: {"Authids":["..."]}.
    /// </summary>
    public class reqClass
    {
        public List<string> Authids { get; set; }
    }
    public class resClass
    {
        public string Authid { get; set; }
        public string Disposition { get; set; }
        public string CallTime { get; set; }
        public string MobileNo { get; set; }
    }
}
