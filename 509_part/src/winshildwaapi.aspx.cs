/*
 * Sends a templated campaign message for a phone number supplied in the query string and shows the
 * remote reply. Page_Load acts only when PhoneNo is present. It gets the JSON body from
 * GetJsonFormat, which picks a template from RequestFor and, for most templates, fills it from one
 * customer row that GetCustDetails reads by LogID. The body is POSTed with RestSharp to a
 * configured URL. The reply is written to the page, and the request and reply are stored in a log
 * table. PID fixes which process tables the lookup joins.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using RestSharp;
using System.Net;

public partial class Winshildwaapi : System.Web.UI.Page
{
    /// <summary>
    /// Concatenated into the table names, so the lookup reads PROCESS_1_Master joined to
    /// Process_1_Log.
    /// </summary>
    string PID = "1";
    /// <summary>
    /// One helper instance serves both the customer lookup and the log insert for this request.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without PhoneNo the page writes nothing, calls no endpoint and logs nothing.
        if (Request.QueryString["PhoneNo"] != null)
        {
            try
            {
                // ServicePointManager is process-wide, so this protocol setting also applies to
                // other outgoing connections in the application.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The fixed URL is used only when the WinshildWhatsAppUrl app setting is absent.
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["WinshildWhatsAppUrl"] ?? "https://customer.campaign-service.example/api/campaign");
                // A timeout of -1 means the call waits indefinitely for the endpoint.
                client.Timeout = -1;
                var request = new RestRequest(RestSharp.Method.POST);
                request.AddHeader("Api-Token", "YOUR_API_TOKEN");
                request.AddHeader("Api-Secret", "YOUR_API_SECRET");
                request.AddHeader("Content-Type", "application/json");

                // Building the body may query the database. If no row matches LogID, reading
                // Rows[0] throws, and the catch reports the error before any request is sent.
                string InputJosn = GetJsonFormat();
                request.AddParameter("application/json", InputJosn, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);

                // The content is echoed whatever the HTTP status is. Because the log insert comes
                // afterwards, a failing insert leaves both the content and an error message on the
                // page.
                Response.Write(response.Content);

                // Single quotes are doubled so both JSON texts can sit inside SQL string literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO WINWhatsAppAPI_LOG(LOG_DATE,Request,Response) VALUES(GETDATE(),'" + InputJosn.Replace("'", "''") + "','" + response.Content.Replace("'", "''") + "')");
            }
            catch (Exception ex)
            {
                // Any failure in building, sending or logging ends up here as plain text, and no
                // log row is written.
                Response.Write("Error :" + ex.Message);
            }
        }
    }
    /// <summary>
    /// Each template that uses customer data lists two recipients. The first is the PhoneNo digits
    /// prefixed with 91, with params taken from the customer row in a fixed order. The second is a
    /// fixed number with literal params. Only PhoneNo is JSON-escaped; column values are inserted
    /// as they are.
    /// </summary>
    private string GetJsonFormat()
    {

        // String == is an exact, case-sensitive comparison, so "Complaint" or a missing RequestFor
        // falls through to the thank-you template at the end.
        if (Request.QueryString["RequestFor"] == "complaint")
        {
            // Seven params in this order: allocated person, name, phone, alternate contact, email,
            // city, location.
            DataTable dt = GetCustDetails();
            return @"{""template_name"": ""complaint"", ""channel"": ""whatsapp"",
					  ""recipients"": [{ ""mobile"": ""91" + HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""",
					""language"": ""en"",
					""params"": [ """ + dt.Rows[0]["Allocated_Person"].ToString() + @""","""
            + dt.Rows[0]["Name"].ToString() + @""","""
            + dt.Rows[0]["Phone_No"].ToString() + @""","""
            + dt.Rows[0]["Alternate_contact_no"].ToString() + @""","""
            + dt.Rows[0]["Email_id"].ToString() + @""","""
            + dt.Rows[0]["City"].ToString() + @""","""
            + dt.Rows[0]["Location"].ToString() + @"""] }, 
					{ ""mobile"": ""919000000001"", ""language"": ""en"", ""params"":
					[ ""Ravi"",
					""Arun"",
					""919000000002"",
					""919000000003"",
					""arun@mail.example"",""Bangalore"",""MG Road""] }] }";
        }
        else if (Request.QueryString["RequestFor"] == "customerdetailstosm")
        {
            // Ten params, starting with the allocated sales manager and medium and ending with the
            // project nature and details.
            DataTable dt = GetCustDetails();
            return @"{""template_name"": ""customerdetailstosm"",
				      ""channel"": ""whatsapp"",
					  ""recipients"": [{ ""mobile"": ""91" + HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""", ""language"": ""en"", 
					""params"": [ """ + dt.Rows[0]["Allocated_Sales_Manager"].ToString() + @""","""
            + dt.Rows[0]["Medium"].ToString() + @""","""
            + dt.Rows[0]["Name"].ToString() + @""","""
            + dt.Rows[0]["Phone_No"].ToString() + @""","""
            + dt.Rows[0]["Alternate_contact_no"].ToString() + @""","""
            + dt.Rows[0]["Email_Id"].ToString() + @""","""
            + dt.Rows[0]["Location"].ToString() + @""","""
            + dt.Rows[0]["requirement"].ToString() + @""","""
            + dt.Rows[0]["nature_of_project"].ToString() + @""","""
            + dt.Rows[0]["Details_of_project"].ToString() + @"""] }, 
					{ ""mobile"": ""919000000001"", ""language"": ""en"", 
					""params"": [ ""Name"",""center"",""name"",""919000000005"",""91900000006"",""test@test.com"",""hyderabad"",""requirements"",""window glass"",""details""] }] }";
        }
        else if (Request.QueryString["RequestFor"] == "dealershipenquiry")
        {
            // Uses the same seven-field order as complaint, but the first field comes from the
            // Allocate_Person column.
            DataTable dt = GetCustDetails();
            return @"{""template_name"": ""dealershipenquiry"",
					""channel"": ""whatsapp"",
					""recipients"": [{ ""mobile"": ""91" + HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""",
					""language"": ""en"",
					""params"": [ """ + dt.Rows[0]["Allocate_Person"].ToString() + @""","""
            + dt.Rows[0]["name"].ToString() + @""","""
            + dt.Rows[0]["Phone_No"].ToString() + @""","""
            + dt.Rows[0]["Alternate_contact_no"].ToString() + @""","""
            + dt.Rows[0]["email_id"].ToString() + @""","""
            + dt.Rows[0]["city"].ToString() + @""","""
            + dt.Rows[0]["location"].ToString() + @"""] }, { ""mobile"": ""919000000001"", ""language"": ""en"",
					""params"": [ ""Ravi"",""Arun"",""919000000002"",""919000000003"",""arun@mail.example"",""Bangalore"",""MG Road""] }] }";
        }
        else if (Request.QueryString["RequestFor"] == "smdetailtocustomer")
        {
            // Sends only the sales manager's name, phone and email, for example three params to
            // the customer's number.
            DataTable dt = GetCustDetails();
            return @"{""template_name"": ""smdetailtocustomer"", ""channel"": ""whatsapp"", 
					""recipients"": [{ ""mobile"": ""91" + HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""", ""language"": ""en"", 
					""params"": [ """ + dt.Rows[0]["Allocated_Sales_Manager"].ToString() + @""","""
            + dt.Rows[0]["Sales_Manager_Phone_no"].ToString() + @""","""
            + dt.Rows[0]["Sales_Manager_email_id"].ToString() + @"""] },
					{ ""mobile"": ""919000000001"", ""language"": ""en"", ""params"": [ ""param1"",""param2"",""param3""] }] }";
        }
        else if (Request.QueryString["RequestFor"] == "aftersalesservice")
        {
            // Thirteen params, ending with requirement, product line, description and the expected
            // start date.
            DataTable dt = GetCustDetails();
            return @"{""template_name"": ""aftersalesservice"", ""channel"": ""whatsapp"", 
					""recipients"": [{ ""mobile"": ""91" + HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""", ""language"": ""en"", 
					""params"": [ """ + dt.Rows[0]["Allocated_Person"].ToString() + @""","""
            + dt.Rows[0]["name"].ToString() + @""","""
            + dt.Rows[0]["Phone_No"].ToString() + @""","""
            + dt.Rows[0]["Alternate_contact_no"].ToString() + @""","""
            + dt.Rows[0]["Email_id"].ToString() + @""","""
            + dt.Rows[0]["City"].ToString() + @""","""
            + dt.Rows[0]["Location"].ToString() + @""","""
            + dt.Rows[0]["Nature_of_project"].ToString() + @""","""
            + dt.Rows[0]["Details_of_project"].ToString() + @""","""
            + dt.Rows[0]["Requirement"].ToString() + @""","""
            + dt.Rows[0]["Product_line"].ToString() + @""","""
            + dt.Rows[0]["Description_of_the_requirement"].ToString() + @""","""
            + dt.Rows[0]["Expected_start_date_of_project"].ToString() + @"""] }, 
					{ ""mobile"": ""919000000001"", ""language"": ""en"", 
					""params"": [ ""Ravi"",""Arun"",""919000000002"",""919000000003"",""arun@mail.example"",""Bangalore"",""MG Road"",""Balconywindow"",""details"",""requirements"",""product line"",""description"",""21-Jan-2022""] }] }";
        }
        else if (Request.QueryString["RequestFor"] == "notcontacted")
        {
            // Ignores PhoneNo and LogID completely. It sends to a fixed number with one empty
            // param and a URL button at index 0.
            return @"{""template_name"": ""notcontacted"", ""channel"": ""whatsapp"", 
					""recipients"": [{ ""mobile"": ""919000000004"", ""language"": ""en"", 
					""params"": [""""], ""button"": [{ ""type"": ""button"", ""sub_type"": ""url"", ""index"": ""0"" }] }] }";
        }
        else
        {
            // The fallback nests its text and button under "components" rather than "params", and
            // it reads no database row, so LogID is not needed here.
            return @"{ ""template_name"": ""thankyou_formsubmission"",
					""channel"": ""whatsapp"",
					""recipients"": [ { ""mobile"": ""91" + HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) + @""",
					""language"": ""en"",
					""components"": [ { ""type"": ""body"",
					""parameters"": [ { ""type"": ""text"",
					""text"": [ """" ] } ] },
					{ ""type"": ""button"",
					""sub_type"": ""url"",
					""index"": ""0"" } ] } ] }";
        }
    }
    /// <summary>
    /// Joins the master and log tables on Master_Id and filters by LogID after StringToInt
    /// conversion. When LogID is missing, the message is written but the query still runs. Every
    /// caller indexes Rows[0] directly.
    /// </summary>
    private DataTable GetCustDetails()
    {
        if (Request.QueryString["LogID"] == null)
        {
            Response.Write("LogId required");
        }
        return FunctionClassObj.GetData("SELECT * FROM PROCESS_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_ID WHERE Log_Id=" + FunctionClassObj.StringToInt(Request.QueryString["LogID"]));
    }
}
