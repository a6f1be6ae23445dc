/*
 * Answers a request that carries both PhoneNo and LogId by posting a JSON body to a messaging
 * campaign endpoint and writing that endpoint's reply back to the caller. GetJsonFormat picks the
 * body from the RequestFor query value. For five of the template names it first calls
 * GetCustDetails, which queries the master and log tables of process PID for the given log id.
 * Only the complaint body and the fallback body include the caller's PhoneNo; the other bodies are
 * fixed text. Any exception raised while building or sending the body is caught and its message is
 * written to the response.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

public class Winshildwaapi : System.Web.UI.Page
{
    /// <summary>
    /// PID is joined into both table names, so "1" selects PROCESS_1_Master and Process_1_Log.
    /// </summary>
    string PID = "1";
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// When PhoneNo or LogId is missing, nothing is sent and the page writes no body.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["PhoneNo"] != null && Request.QueryString["LogId"] != null)
        {
            try
            {
                
                // ServicePointManager is process-wide, so this setting lets every later HTTPS call
                // in the process, not just this one, negotiate TLS 1.0, 1.1 or 1.2.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                var url = "https://messaging.example/api/campaign";
                var client = new RestSharp.RestClient(url);
                // A timeout of -1 sets no limit, so the page waits until the endpoint answers.
                client.Timeout = -1;

                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.AddHeader("Api-Token", "YOUR_API_TOKEN");
                request.AddHeader("Api-Secret", "YOUR_API_SECRET");
                request.AddHeader("Content-Type", "application/json");
                // The body is built before it is attached, so an exception here stops the send and
                // is reported by the catch below.
                var jsondata = GetJsonFormat();
                request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                RestSharp.IRestResponse response = client.Execute(request);
                // The endpoint's content is written as it arrives, whatever its status code.
                Response.Write(response.Content);
            }
            catch (Exception ex)
            {
                // This also catches failures while the body is built; a missing RequestFor makes
                // ToLower throw a NullReferenceException, whose message appears here.
                Response.Write("Error :" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Each test lower-cases RequestFor, so "Complaint" and "COMPLAINT" both choose the complaint
    /// body; a value that matches no test falls through to the thankyou_formsubmission body.
    /// </summary>
    private string GetJsonFormat()
    {
        if (Request.QueryString["RequestFor"].ToLower() == "complaint")
        {
            GetCustDetails();
            // PhoneNo is JSON-escaped and appended to the "91" prefix, so 9876543210 becomes
            // "919876543210" and a quote in the input is escaped to \" instead of ending the
            // string.
            return @"{""template_name"": ""complaint"", ""channel"": ""whatsapp"",
					
 ""recipients"": [{ ""mobile"": ""91" + System.Web.HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""",
					
  ""language"": ""en"",
					
   ""params"": [ ""Allocated_Person"",""Name"",""Phone_No"",""Alternate contact no"",""Email_id"",""City"",""Location""] }, 
					
   { ""mobile"": ""910000000001"", ""language"": ""en"", ""params"":
					
    [ ""Ravi"",
					
    ""Kiran"",
					
    ""910000000002"",
					
    ""910000000003"",
					
    ""kiran@mail.example"",""Bangalore"",""MG Road""] }] }
					
";
        }
        if (Request.QueryString["RequestFor"].ToLower() == "customerdetailstosm")
        {
            GetCustDetails();
            return @"{""template_name"": ""customerdetailstosm"",
			
 ""channel"": ""whatsapp"",
			
  ""recipients"": [{ ""mobile"": ""910000000004"", ""language"": ""en"", ""params"": [ ""Allocated_Sales_Manager"",""Medium"",""Name"",""Phone_No"",""Alternate_contact_no"",""Email_id"",""Location"",""Requirement"",""Nature_of_project"",""Details_of_project""] }, { ""mobile"": ""910000000001"", ""language"": ""en"", ""params"": [ ""Name"",""center"",""name"",""910000000005"",""91000000006"",""test@test.com"",""hyderabad"",""requirements"",""window glass"",""details""] }] }
			
";
        }
        if (Request.QueryString["RequestFor"].ToLower() == "dealershipenquiry")
        {
            GetCustDetails();
            return @"{""template_name"": ""dealershipenquiry"",
			
 ""channel"": ""whatsapp"",
			
  ""recipients"": [{ ""mobile"": ""910000000004"",
			
   ""language"": ""en"",
			
    ""params"": [ ""Allocate_Person"",""Name"",""Phone_No"",""Alternate_contact_no"",""Email_id"",""City"",""Location""] }, { ""mobile"": ""910000000001"", ""language"": ""en"",
			
     ""params"": [ ""Ravi"",""Kiran"",""910000000002"",""910000000003"",""kiran@mail.example"",""Bangalore"",""MG Road""] }] }
			
";
        }
        if (Request.QueryString["RequestFor"].ToLower() == "smdetailtocustomer")
        {
            GetCustDetails();
            return @"{""template_name"": ""smdetailtocustomer"", ""channel"": ""whatsapp"", ""recipients"": [{ ""mobile"": ""910000000004"", ""language"": ""en"", ""params"": [ ""Allocated_Sales_Manager"",
			
""Sales_Manager_Phone_no"",
			
""Sales_Manager_email_id""] },
			
 { ""mobile"": ""910000000001"", ""language"": ""en"", ""params"": [ ""param1"",""param2"",""param3""] }] }
			
";
        }
        if (Request.QueryString["RequestFor"].ToLower() == "aftersalesservice")
        {
            GetCustDetails();
            return @"{""template_name"": ""aftersalesservice"", ""channel"": ""whatsapp"", ""recipients"": [{ ""mobile"": ""910000000004"", ""language"": ""en"", ""params"": [ ""Allocated_Person"",""Name"",""Phone_No"",""Alternate_contact_no"",""Email_id"",""City"",""Location"",""Nature_of_project"",""Details_of_project"",""Requirement"",""Product_line"",""Description_of_the_requirement"",""Expected_start_date_of_project""] }, { ""mobile"": ""910000000001"", ""language"": ""en"", ""params"": [ ""Ravi"",""Kiran"",""910000000002"",""910000000003"",""kiran@mail.example"",""Bangalore"",""MG Road"",""Balconywindow"",""details"",""requirements"",""product line"",""description"",""21-Jan-2022""] }] }
			
";
        }
        // This branch skips the customer lookup and sends one recipient with a single empty param
        // plus a URL button at index 0.
        if (Request.QueryString["RequestFor"].ToLower() == "notcontacted")
        {
            return @"{""template_name"": ""notcontacted"", ""channel"": ""whatsapp"", ""recipients"": [{ ""mobile"": ""910000000004"", ""language"": ""en"", ""params"": [""""], ""button"": [{ ""type"": ""button"", ""sub_type"": ""url"", ""index"": ""0"" }] }] }
			
";
        }
        // The fallback uses a components array with a body and a button instead of a params list,
        // and sends it to the caller's own number.
        return @"{ ""template_name"": ""thankyou_formsubmission"",
					
""channel"": ""whatsapp"",
					
 ""recipients"": [ { ""mobile"": ""91" + System.Web.HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""",
					
  ""language"": ""en"",
					
   ""components"": [ { ""type"": ""body"",
					
    ""parameters"": [ { ""type"": ""text"",
					
     ""text"": [ """" ] } ] },
					
      { ""type"": ""button"",
					
       ""sub_type"": ""url"",
					
        ""index"": ""0"" } ] } ] }";
    }

    /// <summary>
    /// Joins Master and Log on Master_Id and filters on the LogID value passed through StringToInt.
    /// Query-string keys are case-insensitive, so LogID reads the same value that Page_Load checked
    /// as LogId.
    /// </summary>
    private DataTable GetCustDetails()
    {
        return FunctionClassObj.GetData(@"SELECT * FROM PROCESS_" + PID + @"_Master PM JOIN Process_" + PID + @"_Log PL ON PM.Master_Id=PL.Master_ID WHERE Log_Id=" + FunctionClassObj.StringToInt(Request.QueryString["LogID"]) + "");
    }
}
