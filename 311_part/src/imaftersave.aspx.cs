/*
 * When a LogId query value is present, the page loads that log's recordings and, if more than one
 * is found, posts the first row's call details plus the remaining recording links as JSON to a
 * configured URL. The response text, an error message or a single-recording notice goes in the
 * shared result field, and the finally block writes it to the page. It also logs every outcome
 * except the single-recording case, together with the sent JSON.
 */
using System;

public class JalraBex_Brirorex_imaftersave : System.Web.UI.Page
{
    FunciotnClass functionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request.QueryString["LogId"]))
        {
            try
            {
                //Fetch recording details at log level
                var dtResult = functionClassObj.GetData("SELECT Agent_Name,CONVERT(VARCHAR,Start_Time,120) CALL_TIME,GLUSR_USR_ID,CallStatus,BUYER_NUMBER,CASE WHEN PBX_IP='10.132.35.10' THEN 'http://203.0.113.10:8080/monitor/'+rec_file ELSE 'http://203.0.113.20/monitor/' + rec_file END rec_file,PM.Phone_No  FROM Process_" + PID
                    + "_Log PL JOIN PROCESS_" + PID + "_MASTER PM ON PM.Master_Id=PL.master_id  JOIN Process_" + PID + "_SubLog PSL ON PL.Crm_unique_Id=PSL.crm_unique_id  WHERE PSL.rec_file NOT LIKE'%-T.%' AND ISNULL(PSL.rec_file,'')!='' AND Log_ID='" + Request.QueryString["LogId"].Replace("'", "''") + "'");
                // With zero or one matching row nothing is posted; both cases report "single
                // recording found".
                if (dtResult.Rows.Count > 1)
                {
                    // Starts at 1 because row 0 supplies the main REC_LINK; with rows A, B, C,
                    // redialRec ends as "B,C".
                    for (int i = 1; i < dtResult.Rows.Count; i++)
                    {
                        redialRec += redialRec == "" ? dtResult.Rows[i]["Rec_file"].ToString() : "," + dtResult.Rows[i]["Rec_file"].ToString();
                    }
                    // ServicePointManager is process-wide, so this TLS 1.2 setting also applies to
                    // other outgoing requests in the app.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // Every field comes from row 0 except Redial_REC_LINK. EMPLOYEE_ID is
                        // looked up by agent name with single quotes doubled.
                        var objVarData = new
                        {
                            USERNAME = dtResult.Rows[0]["GLUSR_USR_ID"].ToString(),
                            STATUS = dtResult.Rows[0]["CallStatus"].ToString(),
                            CALLTIME = dtResult.Rows[0]["CALL_TIME"].ToString(),
                            CAMPAIGN_NAME = sPARTNER_NAME,
                            EMPLOYEE_ID = functionClassObj.ExecuteScalarString("SELECT EMP_CODE FROM Admin_Agent_Master Where Agent_Name='" + dtResult.Rows[0]["Agent_Name"].ToString().Replace("'", "''") + "'"),
                            REC_LINK = dtResult.Rows[0]["Rec_file"].ToString(),
                            Redial_REC_LINK = redialRec,
                            PHONE = dtResult.Rows[0]["Phone_No"].ToString()
                        };
                        // json is kept in a field so the finally block can log it. If an error
                        // occurs before this line, the logged payload is empty.
                        json = Newtonsoft.Json.JsonConvert.SerializeObject(objVarData);
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    // GetResponse throws WebException on error status codes, which the catch turns
                    // into "Error:" plus the message.
                    var httpResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                else
                    result = "single recording found";
            }
            catch (Exception ex)
            {
                result = "Error:" + ex.Message;
            }
            finally
            {
                result = result.Replace("\n", "");
                Response.Write(result.Replace("\n", ""));
                // Only posted results and errors are logged; the single-recording notice is
                // skipped.
                if (result != "single recording found")
                    functionClassObj.ExecuteCommand("INSERT INTO Radiate_After_Save_log(Date,Response,Json_Data) VALUES(GETDATE(),'RedialCaseRecording:" + result.Replace("'", "''") + "','" + json.Replace("'", "''") + "')");

            }
        }
    }
    /// <summary>
    /// PID is spliced into the Process_..._Log, _MASTER and _SubLog table names.
    /// </summary>
    private string PID = "1";
    private string sPARTNER_NAME = "VENDORCO";
    private string redialRec = "";
    private string result = "";
    private string json = "";
    /// <summary>
    /// If this appSetting is missing, WebRequest.Create receives null and throws, which surfaces as
    /// an "Error:" result.
    /// </summary>
    private string Url = System.Configuration.ConfigurationManager.AppSettings["BrirorexRedialUrl"];
}
