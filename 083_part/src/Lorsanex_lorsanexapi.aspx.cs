/*
 * Posts one call-log record, picked by the LogId query string, as JSON to a configured endpoint
 * and records the exchange. Page_Load reads the joined master and log row for that id and maps its
 * columns into an anonymous object. It serializes that object with Newtonsoft.Json, POSTs it, and
 * captures the response body or error text. Whatever the HTTP call does, the request and response
 * strings are then written to an API log table in the finally block.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Newtonsoft.Json;
using System.Net;


public partial class Lorsanex_lorsanexapi : System.Web.UI.Page
{

    FunciotnClass FunctionClassObj = new FunciotnClass();
    // The insurer's VendorLeadDisposition endpoint (setting LorsanexApiUrl).
    string API = System.Configuration.ConfigurationManager.AppSettings["LorsanexApiUrl"];

    /// <summary>
    /// Process number spliced into the table names, so with "1" the query reads PROCESS_1_Master
    /// joined to Process_1_Log.
    /// </summary>
    string PID = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both start empty so the log insert still has values when the call fails before
        // serialization or before any response arrives.
        string inputd = "";
        string outputd = "";
        // A missing LogId gives null, which passes this test and then fails TryParse; an empty one
        // skips the block. Either way nothing is sent or logged.
        if (Request.QueryString["LogId"] != "")
        {
            long logId;
            if (!long.TryParse(Request.QueryString["LogId"], out logId))
            {
                return;
            }

            // The join on Master_Id brings customer columns from the master row and disposition
            // columns from the log row into one row. Only the first row is read below.
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM PROCESS_" + this.PID + "_Master PM WITH(NOLOCK) JOIN Process_" + this.PID + "_Log PL WITH(NOLOCK) ON PM.Master_Id=PL.Master_Id WHERE LOG_ID=" + logId);

            try
            {
                // This sets the protocol for the whole process, not just this request, allowing
                // TLS 1.0 through 1.2.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12; ;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(API);
                httpWebRequest.Method = "POST";

                httpWebRequest.ContentType = "application/json";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {


                    // Property names become the JSON keys, so renaming one changes the payload;
                    // NON_WORKABLE_REASON and interactiondate are read from differently named
                    // columns.
                    var json = new
                    {
                        leadId = dt.Rows[0]["leadId"].ToString(),
                        mobileNum = dt.Rows[0]["Phon_No"].ToString(),
                        name = dt.Rows[0]["Customer_Name"].ToString(),
                        email = dt.Rows[0]["Email_ID"].ToString(),
                        address = dt.Rows[0]["Address_1"].ToString(),
                        state = dt.Rows[0]["state"].ToString(),
                        city = dt.Rows[0]["city"].ToString(),
                        product = dt.Rows[0]["Policy_Name"].ToString(),
                        plantype = dt.Rows[0]["Plan_Type"].ToString(),
                        language = dt.Rows[0]["language"].ToString(),
                        circle = dt.Rows[0]["circle"].ToString(),
                        pincode = dt.Rows[0]["pincode"].ToString(),
                        members = dt.Rows[0]["members"].ToString(),
                        noOfChildren = dt.Rows[0]["noOfChildren"].ToString(),
                        age = dt.Rows[0]["age"].ToString(),
                        Sum_Insured = dt.Rows[0]["Sum_Insured"].ToString(),
                        Net_Premium = dt.Rows[0]["Net_Premium"].ToString(),
                        CallStatus = dt.Rows[0]["CallStatus"].ToString(),
                        SAN_Sub_Disposition = dt.Rows[0]["SAN_Sub_Disposition"].ToString(),
                        Remarks = dt.Rows[0]["Remarks"].ToString(),
                        Callback_Set_Time = dt.Rows[0]["Callback_Set_Time"].ToString(),
                        isWorkable = dt.Rows[0]["isWorkable"].ToString(),
                        NON_WORKABLE_REASON = dt.Rows[0]["nonworkableReason"].ToString(),
                        competitionFlag = dt.Rows[0]["competitionFlag"].ToString(),
                        competitorCompany = dt.Rows[0]["competitorCompany"].ToString(),
                        interactiondate = dt.Rows[0]["start_time"].ToString(),
                        agentname = dt.Rows[0]["Agent_Name"].ToString(),
                        parentLeadId = dt.Rows[0]["parentLeadId"].ToString(),
                        isDuplicate = dt.Rows[0]["isDuplicate"].ToString(),
                        source = "BRADAVEL"
                    };

                    inputd = Newtonsoft.Json.JsonConvert.SerializeObject(json);

                    streamWriter.Write(inputd);
                    streamWriter.Flush();
                    // The body must be complete before GetResponse sends the request and waits.
                    streamWriter.Close();

                }

                // A non-success HTTP status makes GetResponse throw a WebException, handled below
                // rather than here.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    outputd = result;
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when no response came back, such as on a connection failure.
                // outputd then stays empty.
                var httpResponse = (HttpWebResponse)ex.Response;
                if (httpResponse != null)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        outputd = result;
                    }
                }
            }
            catch (Exception ex)
            {
                // This also catches a query that returned no rows, since Rows[0] throws before any
                // request is sent. inputd then stays empty.
                outputd = ex.Message;
            }
            finally
            {
                // Each single quote is doubled so it stays inside the SQL literal; for example,
                // O'Neil is stored from O''Neil.
                FunctionClassObj.ExecuteCommand("INSERT INTO Zentatro_APILog(LogId,LOGDate,Request,Response)VALUES(" + logId + ",GETDATE(),'" + inputd.Replace("'","''") + "','"+outputd.Replace("'","''")+"') ");
            }
        }
    }
}
