/*
 * Reports the outcome of one automated call for a master record to a configured HTTP endpoint and
 * echoes that endpoint's reply. On the first GET, it reads the master row, the latest call log row
 * and call detail rows. It works out a call disposition, a channel label and optional input values
 * from them, then posts everything as a JSON object. The reply, or an error message, is written to
 * the page and stored in a log table together with the posted JSON.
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
using System.Collections.Generic;
using System.Data.SqlClient;

using System.IO;
using System.Net;
using Newtonsoft.Json;

public class Radiate_RadiateAfterSave : MyDataPage
{
    /// <summary>
    /// Spliced into table names, so "3" reads Process_3_Master and Process_3_Log.
    /// </summary>
    private string Pid = "3";
    /// <summary>
    /// result ends up holding the endpoint's reply or an error text. json stays empty if a failure
    /// happens before serialization; both are logged.
    /// </summary>
    private string result = "";
    private string json = "";
    /// <summary>
    /// Filled from user_field pairs. While QTY stays empty, neither input key is added to the
    /// payload.
    /// </summary>
    private string QTY = "";
    private string INPUT_CONFIRMED = "0";

    private string CallStatus = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks do nothing at all.
        if (!IsPostBack)
        {
            try
            {

                // A missing or empty MasterId skips all work, but finally still writes an empty
                // response and logs a row with empty fields.
                if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "")
                {
                    long masterIdValue;
                    // Parsing and reformatting means only the canonical number reaches the
                    // concatenated SQL; " 42" becomes "42", and "4a" throws.
                    if (!long.TryParse(Request.QueryString["MasterId"].ToString(), out masterIdValue))
                    {
                        throw new ArgumentException("Invalid MasterId");
                    }
                    string masterId = masterIdValue.ToString();

                    DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + Pid + "_Master Where Master_Id=" + masterId);

                    // Takes the newest log row for the master. A last IVR digit of 1 gives
                    // Approve, 3 gives Delete, and 2 or 9 gives Connected-Patched. Otherwise a
                    // call that never connected gives "code-cause text" and a connected one gives
                    // "No Response". With no row, the Rows[0] access below throws.
                    DataTable dt2 = FunctionClassObj.GetData(" SELECT TOP 1 CONVERT(VARCHAR,Start_Time,120) Start_Time,Convert(varchar(5),ISNULL(Call_Connected,0))Call_Connected,CASE WHEN RIGHT (LastIVRDigits,1)='1' THEN 'Approve' WHEN RIGHT(LastIVRDigits,1)='3' THEN 'Delete' WHEN RIGHT(LastIVRDigits,1)in('2','9') THEN 'Connected-Patched' ELSE Case when ISNULL(Call_Connected,0)=0 then Convert(varchar,HangupCause_Master.HangupCause_Code)+'-'+HangupCause_Master.Hangup_Cause else 'No Response' ENd END CallStatus ,CRM_UNIQUE_ID FROM Process_" + Pid + "_Log JOIN HangupCause_Master on HangupCause_Master.HangupCause_Code=Process_" + Pid + "_Log.HangupCause_Code Where Master_Id=" + masterId + " ORDER BY Start_time DESC");

                    // Trunk names starting with Dahdi are labelled PRI, and anything else GSM.
                    string ChannelUsinng = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN trunk_no LIKE'Dahdi%' THEN 'PRI' ELSE 'GSM' END FROM cdr where cCrm_unique_ID='" + dt2.Rows[0]["CRM_UNIQUE_ID"].ToString().Replace("'", "''") + "'");

                    // The newest call detail row for this master supplies user_field and a
                    // fallback channel label.
                    DataTable dt3 = FunctionClassObj.GetData("SELECT TOP 1 user_field,CASE WHEN trunk_no LIKE'Dahdi%' THEN 'PRI' ELSE 'GSM' END CallFrom FROM cdr where cMaster_Id='" + dt.Rows[0]["Master_Id"].ToString().Replace("'", "''") + "' ORDER BY Start_Time DESC");

                    if (dt3.Rows.Count > 0)
                    {
                        if (ChannelUsinng == "")
                        {
                            ChannelUsinng = dt3.Rows[0]["CallFrom"].ToString();
                        }
                        // user_field is read as comma-separated key=value pairs. For example,
                        // "K=3,QTY=25,CNF=1" gives Delete, QTY "25" and INPUT_CONFIRMED "1".
                        if (dt3.Rows[0]["user_field"].ToString().Contains("="))
                        {
                            string[] arrusuerfield = dt3.Rows[0]["user_field"].ToString().Split(',');

                            string uf1 = arrusuerfield[0].Split('=')[1];

                            // The first pair's value overrides the SQL disposition with the same
                            // digit mapping; any other value keeps the dt2 disposition.
                            CallStatus = uf1 == "1" ? "Approve" : uf1 == "3" ? "Delete" : (uf1 == "2" || uf1 == "9") ? "Connected-Patched" : dt2.Rows[0]["CallStatus"].ToString();

                            foreach (string FieldDetail in arrusuerfield)
                            {
                                string[] FD = FieldDetail.Split('=');

                                // A later QTY pair overwrites an earlier one. A CNF key sets
                                // confirmation whatever its value is.
                                if (FD[0] == "QTY")
                                {
                                    QTY = FD[1];
                                }
                                else if (FD[0] == "CNF")
                                {
                                    INPUT_CONFIRMED = "1";
                                }
                            }
                        }
                        else
                        {
                            CallStatus = dt2.Rows[0]["CallStatus"].ToString();
                        }
                    }
                    else
                    {
                        CallStatus = dt2.Rows[0]["CallStatus"].ToString();

                    }


                    string url = System.Configuration.ConfigurationManager.AppSettings["RadiateTtsResponseUrl"];
                    // This setting is process-wide, so it also affects later outgoing requests in
                    // the application.
                    System.Net.ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";

                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // All values are strings, so the body is a flat JSON object of string
                        // fields in insertion order.
                        var authenticationRequest = new Dictionary<string, string>();
                        authenticationRequest.Add("LEAP_AUTH_ID", dt.Rows[0]["LEAP_AUTH_ID"].ToString());
                        authenticationRequest.Add("GLUSR_USR_ID", dt.Rows[0]["GLUSR_USR_ID"].ToString());
                        authenticationRequest.Add("IS_CONNECTED", dt2.Rows[0]["Call_Connected"].ToString());
                        authenticationRequest.Add("CALL_DISPOSITION", CallStatus);
                        authenticationRequest.Add("CALL_TIME", dt2.Rows[0]["Start_Time"].ToString());
                        authenticationRequest.Add("PARTNER_NAME", "VENDORTTS");
                        authenticationRequest.Add("MOBILE_NUMBER", dt.Rows[0]["Phone_No"].ToString());
                        authenticationRequest.Add("CALL_REC_URL", dt.Rows[0]["REC_File"].ToString());
                        authenticationRequest.Add("TTS_ID", dt.Rows[0]["TTS_ID"].ToString());
                        authenticationRequest.Add("OFFER_ID", dt.Rows[0]["OFFER_ID"].ToString());
                        authenticationRequest.Add("CHANNEL", ChannelUsinng);
                        authenticationRequest.Add("TTS_LANG", dt.Rows[0]["TTS_LANG"].ToString());
                        if (QTY != "")
                        {
                            authenticationRequest.Add("INPUT_RECEIVED", QTY);
                            authenticationRequest.Add("INPUT_CONFIRMED", INPUT_CONFIRMED);
                        }
                        authenticationRequest.Add("LEAD_IDEN", dt.Rows[0]["LEAD_IDEN"].ToString());
                        authenticationRequest.Add("LEAD_IDEN_1", dt.Rows[0]["LEAD_IDEN_1"].ToString());
                        authenticationRequest.Add("LEAD_IDEN_2", dt.Rows[0]["LEAD_IDEN_2"].ToString());
                        authenticationRequest.Add("LEAD_IDEN_3", dt.Rows[0]["LEAD_IDEN_3"].ToString());



                        json = JsonConvert.SerializeObject(authenticationRequest);


                        streamWriter.Write(json);
                        streamWriter.Flush();
                        // The body must be complete before GetResponse sends the request. A
                        // non-success status makes GetResponse throw, which lands in the catch.
                        streamWriter.Close();

                        var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            result = streamReader.ReadToEnd();

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Bad MasterId, missing rows, malformed user_field pairs and network failures all
                // end up here as "Error:" plus the message.
                result = "Error:" + ex.Message;

            }
            finally
            {
                // Runs on every path. Text longer than 150 characters is cut to its first 149.
                if (result.Length > 150)
                {
                    result = result.Substring(0, 149);
                }
                Response.Write(result);

                // Writes one row per first GET, holding the time, the trimmed response and the
                // posted JSON, with single quotes doubled.
                FunctionClassObj.ExecuteCommand("INSERT INTO Radiate_After_Save_log(Date,Response,Json_Data) VALUES(GETDATE(),'" + result.Replace("'", "''") + "','" + json.Replace("'", "''") + "')");
            }
        }
    }
}
