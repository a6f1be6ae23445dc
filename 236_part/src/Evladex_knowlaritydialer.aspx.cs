/*
 * Places an outbound call through an HTTP API when the page is requested with both PhoneNo and
 * AgentName query values. It looks up the agent's contact number in the database and posts a JSON
 * body holding that number, the customer number and a fixed source number. The API's reply is
 * written back to the client. Each attempt, including failed ones, is logged to a database table
 * with its request and response text.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class Evladex_knowlaritydialer : System.Web.UI.Page
{
    /// <summary>
    /// Endpoint URL, read from the KnowlarityCallUrl app setting, that the POST goes to.
    /// </summary>
    string API = System.Configuration.ConfigurationManager.AppSettings["KnowlarityCallUrl"];
    string sk_number = "+910000000000";

    FunciotnClass functionClass = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        

        // If either query value is missing, the page does nothing and returns an empty body.
        if (Request.QueryString["PhoneNo"] != null && Request.QueryString["AgentName"] != null)
        {
            string result = "";
            string request = "";
            

            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(API);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                httpWebRequest.Headers.Add("Authorization", "YOUR_AUTHORIZATION_KEY");
                httpWebRequest.Headers.Add("x-api-key", "YOUR_API_KEY");

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    var data = new
                    {
                        k_number = sk_number,
                        agent_number = "+91" + functionClass.ExecuteScalarString("SELECT Contact_No FROM Admin_Agent_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].Replace("'", "''") + "'"),
                        customer_number = "+91" + Request.QueryString["PhoneNo"]
                    };

                    request = JsonConvert.SerializeObject(data);
                    streamWriter.Write(request);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // An HTTP error status can still carry a body, so that body becomes the result;
                // without a response, the exception message is used instead.
                if (ex.Response != null)
                {
                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                else
                {
                    result = ex.Message;
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                // Runs after success or failure; request is still empty if the failure happened
                // before serialization.
                functionClass.ExecuteCommand("INSERT INTO KnowlarityDialer_log(logdate,Request,response) values(getdate(),'" + request.Replace("'", "''") + "','" + result.Replace("'", "''") + "')");
                Response.Write(result);
            }
        }
    }
   
}
