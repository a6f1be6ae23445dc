/*
 * Reads a phone number from the query string, splits it into a ten-digit local part and a country
 * code, and sends an OTP generation request as multipart form data to a remote verification
 * endpoint. The endpoint's raw response body is written back to the caller. Nothing is sent when
 * the PhoneNo parameter is absent.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class JalraBex_Jalrabexapi : System.Web.UI.Page
{
    string PhoneNo = "";
    string CountryCode = "";
    protected void Page_Load(object sender, EventArgs e)
    {
      
        if (Request.QueryString["PhoneNo"] != null)
        {
            // Only numbers longer than ten characters carry a prefix: the last ten characters are
            // the local number, and everything before them is treated as a country code with
            // optional leading zeros.
            if (Request.QueryString["PhoneNo"].Length > 10)
            {
                PhoneNo = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10);
                string CountryCodeWithZero = Request.QueryString["PhoneNo"].Substring(0, Request.QueryString["PhoneNo"].Length - 10);

                int CountryCodeZeroCnt = 0;
                foreach (Char c in CountryCodeWithZero.ToCharArray())
                {
                    if (c != '0') break;
                    CountryCodeZeroCnt = CountryCodeZeroCnt + 1;
                }

                // Exactly one leading zero yields "91" whatever digits follow, so prefix "044"
                // gives "91". Otherwise the zeros are stripped, so "0091" gives "91" and "1" gives
                // "1".
                if (CountryCodeZeroCnt == 1)
                {
                    CountryCode = "91";
                }
                else {
                    CountryCode = CountryCodeWithZero.Substring(CountryCodeZeroCnt);
                }
                // An all-zero prefix such as "00" strips to empty and falls back to "91".
                if (CountryCode == "")
                {
                    CountryCode = "91";
                }
            }
            else
            {
                PhoneNo = Request.QueryString["PhoneNo"];
                CountryCode = "91";
            }

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            var client1 = new RestSharp.RestClient("https://mapi.jalrabex.com/wservce/users/OTPverification/");
            client1.Timeout = -1;
            var request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.AlwaysMultipartFormData = true;
            request.AddParameter("token", "YOUR_API_TOKEN");
            // The code and local number are joined with no separator, e.g. "91" + "9876543210".
            request.AddParameter("mobile_num", CountryCode + PhoneNo);
            request.AddParameter("modid", "LEAP");
            request.AddParameter("user_mobile_country_code", CountryCode);
            request.AddParameter("flag", "OTPGen");
            request.AddParameter("user_ip", "203.0.113.10");
            request.AddParameter("miscall", "1");
            // The country value is "IN" only for code "91" and is empty for every other code.
            request.AddParameter("user_country", (CountryCode=="91" ? "IN" : ""));
            request.AddParameter("user_updatedusing", "9000000000 CALL LANDING AT BRIGHTLINE DIALER");
            request.AddParameter("verify_process", "ONLINE");
            request.AddParameter("process", "9000000000_CALL");
            RestSharp.IRestResponse response = client1.Execute(request);
            // The body is written out unchanged, with no check of the response status.
            Response.Write(response.Content);
        }
    }
}
