/*
 * When the page gets a LogId query value, it finds the customer tied to that log entry by joining
 * process 5's master and log tables. It then POSTs that customer as a one-element JSON array to
 * the dialer API URL from app settings and writes the API's response body to the page; any
 * exception's message is written instead.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;
public partial class evvemexaftersave : System.Web.UI.Page
{
    FunciotnClass functionClassObj = new FunciotnClass();

    /// <summary>
    /// PID picks which Process_N_Master and Process_N_Log tables the query joins.
    /// </summary>
    private string PID = "5";
    private string API = System.Configuration.ConfigurationManager.AppSettings["EvvemexDialerApiUrl"];
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Request.QueryString["LogId"] != null)
            {

                // LogId goes through StringToInt before joining the query text, and only the first
                // returned row is sent.
                DataTable master = functionClassObj.GetData("SELECT PM.master_id,Customer_name,City_Name,State_Name,PM.Phone_No FROM Process_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_Id where Log_Id=" + functionClassObj.StringToInt(Request.QueryString["LogId"]) + "");
                if (master.Rows.Count > 0)
                {
                    RestClient client = new RestClient(API);
                    client.Timeout = -1;
                    var request = new RestRequest(RestSharp.Method.POST);
                    request.AddHeader("Content-Type", "application/json");

                    Payload payload = new Payload();
                    payload.CustomerCode = master.Rows[0]["master_id"].ToString();
                    payload.CustomerName = master.Rows[0]["Customer_name"].ToString();
                    payload.City = master.Rows[0]["City_Name"].ToString();
                    payload.State = master.Rows[0]["State_Name"].ToString();
                    payload.MobileNo = master.Rows[0]["Phone_No"].ToString();

                    // Wrapping the single payload in a list makes the body a JSON array, for
                    // example [{"CustomerCode":"…",…}].
                    List<Payload> payloadlist = new List<Payload>();
                    payloadlist.Add(payload);

                    request.AddParameter("application/json", JsonConvert.SerializeObject(payloadlist), ParameterType.RequestBody);

                    IRestResponse response = client.Execute(request);
                    Response.Write(response.Content);
                }
            }
        }
        catch (Exception ec)
        {
            Response.Write(ec.Message);
        }
    }
    /// <summary>
    /// These property names become the JSON field names the API receives.
    /// </summary>
    class Payload
    {
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string City { get; set; }
        public string State { get; set; }

        public string MobileNo { get; set; }
    }
}
