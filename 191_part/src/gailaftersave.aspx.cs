/*
 * On first load, reads the newest log row joined to one process master record, posts selected
 * columns as JSON to a configured address, and parses the reply. The reply's "d" member is read
 * into ResponseData through RootObject.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using Newtonsoft.Json;

public partial class gailaftersave : System.Web.UI.Page
{
    /// <summary>
    /// PID is joined into both table names, so "1" selects Process_1_Master and PROCESS_1_LOG.
    /// </summary>
    private string PID="1";
    /// <summary>
    /// Read once per page instance from the GailAfterSaveUrl appSetting.
    /// </summary>
    private string URL = System.Configuration.ConfigurationManager.AppSettings["GailAfterSaveUrl"];
    FunciotnClass Fc = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            long masterId;
            // If masterId is missing or not a long, the page does nothing further.
            if (Request.QueryString["MasterId"] != null && long.TryParse(Request.QueryString["masterId"], out masterId))
            {
                // The value concatenated here is the parsed long, not the raw query text. TOP 1
                // with ORDER BY LOG_ID DESC keeps only the latest log row for that master.
                DataTable dp = Fc.GetData("SELECT TOP 1* FROM Process_"+PID+"_Master PM JOIN PROCESS_"+PID+"_LOG PL ON PM.Master_Id=PL.Master_Id WHERE PM.Master_Id=" + masterId + " ORDER BY LOG_ID DESC");
                // With no matching row, no request is sent.
                if (dp.Rows.Count > 0)
                {
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                    httpWebRequest.Method = "POST";
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // Each anonymous property name becomes a JSON key, and each column value
                        // is sent as its ToString text.
                        string args = JsonConvert.SerializeObject(new
                        {
                            Phoneno = dp.Rows[0]["Phone_No"].ToString(),
                            EmailID = dp.Rows[0]["Email_id"].ToString(),
                            Ticketid = dp.Rows[0]["Ticket_id"].ToString(),
                            Ticket_Status = dp.Rows[0]["Ticket_Status"].ToString(),
                            Agent_Queue = dp.Rows[0]["QueueName"].ToString(),
                            Contents = dp.Rows[0]["Content"].ToString(),
                            ISSUE_DESCR = dp.Rows[0]["Subject"].ToString(),
                            CATEGORY_NAME = dp.Rows[0]["Category"].ToString(),
                            CUST_NAME = dp.Rows[0]["CustomerName"].ToString(),
                            Call_Transfer_Agent_ID = dp.Rows[0]["Agentid"].ToString(),
                            Call_transfer_to_Agent_PhoneNo = dp.Rows[0]["Agent_PhoneNo"].ToString()

                        });

                        streamWriter.Write(args);
                        streamWriter.Flush();
                        // The body must be fully written and closed before GetResponse is called.
                        streamWriter.Close();
                    }
                    // For an error status, HttpWebRequest throws a WebException here instead of
                    // returning.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();

                        RootObject rootObject = JsonConvert.DeserializeObject<RootObject>(result);

                        if (rootObject.Data.ResponseCode == "101")
                        {
                        }


                    }
                }
            }
        }
    }
}

public class ResponseData
{
    public string Response { get; set; }
    public string ResponseCode { get; set; }
    public string Ticketid { get; set; }
    public string PhoneNo { get; set; }
}

public class RootObject
{
    /// <summary>
    /// Maps the reply's "d" key onto Data.
    /// </summary>
    [JsonProperty("d")]
    public ResponseData Data { get; set; }
}
