using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RestSharp;
using Newtonsoft.Json;
using System.Configuration;


public class synwaysmsapi : System.Web.UI.Page
{
    private string UserId = ConfigurationManager.AppSettings["GatewayUserId"];
    private string pwd = ConfigurationManager.AppSettings["GatewayPwd"];
    private string gatewayIP = ConfigurationManager.AppSettings["GatewayIP"];

    protected void Page_Load(object sender, EventArgs e)
    {
       if (Request.QueryString["PhoneNo"] !=null && Request.QueryString["msg"] !=null)
        {
            string[] gateways = (gatewayIP ?? "").Split(',');
            gatewayIP = gateways[0];
            if(Request.QueryString["GSM_IP"] != null && Request.QueryString["GSM_IP"] != "" && Array.IndexOf(gateways, Request.QueryString["GSM_IP"]) >= 0)
            {
                gatewayIP= Request.QueryString["GSM_IP"];
            }
            var client = new RestClient("http://"+gatewayIP+"/API/SendSMS");
            client.Timeout = -1;
            var request = new RestRequest(RestSharp.Method.POST);
            request.AddHeader("Authorization", "Basic " + getBasicAuth());
            request.AddHeader("Content-Type", "application/json");
         dynamic body;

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
        return System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(UserId + ":" + pwd));

    }
}
