/*
 * Splits a PhoneNo query value into a ten-digit local number and a country code, echoes both
 * HTML-encoded, then posts an OTP-generation request with a missed-call option to a configured
 * endpoint. The remote response body is written back encoded. Nothing happens when PhoneNo is
 * absent.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RestSharp;

public partial class JalraBex_Jalrabexapi : System.Web.UI.Page
{
    string PhoneNo = "";
    string CountryCode = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Counts leading zeros of the prefix before the last ten digits; it stays 0 for input of
        // ten characters or fewer.
        int i = 0;
        if (Request.QueryString["PhoneNo"] != null)
        {
            if (Request.QueryString["PhoneNo"].Length > 10)
            {
                PhoneNo = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10);
                string val = Request.QueryString["PhoneNo"].Substring(0, Request.QueryString["PhoneNo"].Length - 10);
                foreach (var item1 in val.ToCharArray())
                {
                    if (item1 != '0')
                    {
                        break;
                    }
                    i = i + 1;
                }
                // Exactly one leading zero means India, so "09876543210" gives 91; otherwise the
                // prefix minus its zeros is the code, so "449876543210" gives 44 and "00" gives an
                // empty code.
                if (i == 1)
                {
                    CountryCode = "91";
                }
                else
                {
                    CountryCode = val.Substring(i);
                }
            }
            else
            {
                PhoneNo = Request.QueryString["PhoneNo"]; CountryCode = "91";
            }
            Response.Write("PhoneNo:" + HttpUtility.HtmlEncode(PhoneNo) + ",CountryCode:" + HttpUtility.HtmlEncode(CountryCode));
            // Sets the allowed protocols process-wide, before the client is built.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["JalraBexOtpUrl"] ?? "https://mapi.jalrabex.com/wservce/users/OTPverification/");
            client.Timeout = -1;
            var request = new RestRequest(RestSharp.Method.POST);
            request.AlwaysMultipartFormData = true;
            request.AddParameter("token", "YOUR_API_TOKEN");
            // For 91 only the ten digits are sent; otherwise the whole input minus its leading
            // zeros, so "00449876543210" sends "449876543210".
            request.AddParameter("mobile_num", CountryCode == "" ? (Request.QueryString["PhoneNo"].Substring(i)) : (CountryCode == "91" ? PhoneNo : (Request.QueryString["PhoneNo"].Substring(i))));
            request.AddParameter("modid", "LEAP");
            // Country code and country are sent only for 91 and left empty otherwise.
            request.AddParameter("user_mobile_country_code", CountryCode == "91" ? CountryCode : "");
            request.AddParameter("flag", "OTPGen");
            request.AddParameter("user_ip", "203.0.113.58");
            request.AddParameter("miscall", "1");
            request.AddParameter("user_country", CountryCode == "91" ? "IN" : "");
            request.AddParameter("user_updatedusing", "5550100100 CALL LANDING AT NORTHWIND DIALER");
            request.AddParameter("verify_process", "ONLINE");
            request.AddParameter("process", "5550100100_CALL");
            IRestResponse response = client.Execute(request);
            Response.Write(HttpUtility.HtmlEncode(response.Content));
        }
    }
}
