/*
 * Loading the page with a LogId query value creates a reference number, reads the joined log and
 * master rows for that log from the process tables, and passes them to CallAPI when any rows come
 * back. GetToken separately posts a client-credentials request for an access token and returns the
 * token, or writes the failure to the response and returns an empty string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using RestSharp;
using Newtonsoft.Json;

public partial class Evladex_Choice_Process_choiceaftersave : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // The check uses LogId and the read uses LogID; QueryString lookups ignore case, so both
        // name the same value.
        if (Request.QueryString["LogId"] != null)
        {

            RefNo = GenerateRandum();

            // Dates are returned as ISO-style text with a z suffix, and iscallback is 'true' only
            // when Callback_Set_Time is set.
            var dt = functionCalssObj.GetData(@"SELECT '274f2e70-1179-ec11-8943-000d3af0fe51' PhoneCallActivityID,FORMAT(end_time,'yyyy-MM-ddTHH:mm:ss')+'z' E_time,FORMAT(Start_time,'yyyy-MM-ddTHH:mm:ss')+'z' s_time,
						CONVERT(INT,Duration) durn, CASE WHEN Callback_Set_Time IS NULL THEN 'false' else 'true' END iscallback,
						FORMAT(Callback_Set_Time,'yyyy-MM-ddTHH:mm:ss')+'z' Callback_time ,Crm_unique_Id,*
						FROM Process_"+ PID + "_Log PL JOIN PROCESS_"+PID + "_Master PM ON PL.Master_Id=PM.Master_Id WHERE LOG_ID=" + functionCalssObj.StringToInt(Request.QueryString["LogID"]) +"");


            // With no matching log row, nothing further happens.
            if (dt.Rows.Count > 0)
            {

                CallAPI(dt);
                // call api

            }
        }
    }


    public string GenerateRandum()
    {
        // The "n" format gives 32 hex digits with no hyphens, so the result is the first 16 of
        // them in upper case.
        return Guid.NewGuid().ToString("n").Substring(0, 16).ToUpper();
    }

    public string  GetToken()
    {
        try
        {
            // This setting applies to the whole process, not just this request.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

            var clientToken = new RestClient(TokenAPI);
            clientToken.Timeout = -1;
            var requestToken = new RestRequest(RestSharp.Method.POST);
            requestToken.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            requestToken.AddParameter("client_secret", "<client-secret>");
            requestToken.AddParameter("client_id", "<client-id>");
            requestToken.AddParameter("grant_type", "client_credentials");
            requestToken.AddParameter("resource", "https://sample-tenant.crm.example");
            IRestResponse responsetoken = clientToken.Execute(requestToken);

            dynamic dynamicObject = JsonConvert.DeserializeObject(responsetoken.Content);

            // When the body has no access_token, the parsed body is written out instead, and
            // callers receive an empty string.
            if (dynamicObject.access_token != null)
            {
                return dynamicObject.access_token;
            }
            else
            {
                Response.Write(dynamicObject);
                return "";
            }
        }
        catch (Exception ex)
        {
            // Any failure in the request or in parsing the body is written to the response, and
            // the same empty string is returned.
            Response.Write("Token generation Error:" + ex.Message);
            return "";
        }
    }
}
