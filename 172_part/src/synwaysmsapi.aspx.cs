/*
 * Relays an SMS send request from the page's query string to a gateway's /API/SendSMS endpoint as
 * a JSON POST with Basic authentication, and writes the gateway's raw reply as the page output.
 * The gateway address and credentials come from app settings. A GSM_IP query value replaces the
 * address only when it matches a GSM_IP value read from Admin_Agent_Master.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RestSharp;
using Newtonsoft.Json;
using System.Configuration;


public class synwaysmsapi : System.Web.UI.Page
{
    /// <summary>
    /// These are read once per page instance, and getBasicAuth joins them with a colon.
    /// </summary>
    private string UserId = ConfigurationManager.AppSettings["GatewayUserId"];
    private string pwd = ConfigurationManager.AppSettings["GatewayPwd"];
    private string gatewayIP = ConfigurationManager.AppSettings["GatewayIP"];

    protected void Page_Load(object sender, EventArgs e)
    {
       // Unless both PhoneNo and msg are present, nothing is sent and the page writes nothing.
       if (Request.QueryString["PhoneNo"] !=null && Request.QueryString["msg"] !=null)
        {
            string gsmIP = Request.QueryString["GSM_IP"];
            if(gsmIP != null && gsmIP != "" && new FunciotnClass().GetData("SELECT GSM_IP FROM Admin_Agent_Master").Rows.Cast<System.Data.DataRow>().Any(r => Convert.ToString(r["GSM_IP"]) == gsmIP))
            {
                gatewayIP= Request.QueryString["GSM_IP"];
            }
            var client = new RestClient("http://"+gatewayIP+"/API/SendSMS");
            var request = new RestRequest(RestSharp.Method.POST);
            request.AddHeader("Authorization", "Basic " + getBasicAuth());
            request.AddHeader("Content-Type", "application/json");
         dynamic body;

            // The sms_sim_no field is sent only when SIM_NO is given; otherwise the body leaves it
            // out.
            if (Request.QueryString["SIM_NO"] == null)
            {
                
                body = new { cmd = "txsms", sendto = "0", msgtype = "0", phone = Request.QueryString["PhoneNo"], msg = Request.QueryString["msg"] }; 
            }
            else
            {
                body = new { cmd = "txsms", sendto = "0", msgtype = "0", phone = Request.QueryString["PhoneNo"], msg = Request.QueryString["msg"], sms_sim_no = Request.QueryString["SIM_NO"] }; 
            }
            request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            Response.Write(response.Content);

        }
    }

    public string getBasicAuth()
    {
        // For example, user "a" with password "b" gives "a:b", which encodes as "YTpi".
        return System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(UserId + ":" + pwd));

    }
}
