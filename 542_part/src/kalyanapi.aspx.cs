/*
 * Loads one applicant record by the LogId query-string value and posts it, with eight stored
 * attachments, as a multipart form to an agent-create endpoint through RestSharp, writing the
 * remote reply back into the page. Page_Load fills the dt field, and CallAPI reads row 0 of it, so
 * CallAPI depends on Page_Load having run the query first. CallAPINew posts fixed literal values
 * and one image file to the same endpoint. GenerateToken and GetToken call the login URL held in
 * TokenAPI. GenerateToken keeps the returned id in Token, and GetBasicAuthenticaton builds the
 * Basic header value that GetToken sends.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public partial class Quadalin_kalyanapi : System.Web.UI.Page
{
    /// <summary>
    /// Helper used for every database read on this page; its GetData and FilterRecords results are
    /// used as tables with Rows.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    #region Variable
    /// <summary>
    /// Concatenated into table names, so "1" selects Process_1_Master, Process_1_Log and
    /// Process_1_Attachement.
    /// </summary>
    string PID = "1";
    #region API Credentials
    /// <summary>
    /// Shared by GenerateToken, as a NetworkCredential, and by GetBasicAuthenticaton, as the part
    /// before the colon.
    /// </summary>
    string userName = "YOUR_USERNAME";

    string userPassword = "YOUR_PASSWORD";
    #endregion
    /// <summary>
    /// Login URL requested by both GenerateToken and GetToken; GenerateToken sets it to an empty
    /// string when login fails.
    /// </summary>
    string TokenAPI = "https://dashboard.partner.example/thirdparty/api/Users/login";
    string PostAPI = "https://dashboard.partner.example/api/thirdparty/agent/create?access_token=";
    /// <summary>
    /// Set only by GenerateToken, from the "id" field of a login reply; otherwise it stays empty.
    /// </summary>
    string Token = "";
    #endregion
    /// <summary>
    /// Holds the joined master/log row for this request; it is null until Page_Load runs its query,
    /// and CallAPI reads only Rows[0].
    /// </summary>
    DataTable dt;

    /// <summary>
    /// An empty LogId writes nothing at all, while a missing LogId is null, passes the inequality
    /// test, fails TryParse and writes "Record not found".
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        #region fEtching data and sending to respective API
        if (Request.QueryString["LogId"] != "")
        {
            int logId;
            // Only a value that parses as an int reaches the SQL text: "42" gives Log_Id=42, while
            // "abc" or "4.2" stops here with "Record not found".
            if (!int.TryParse(Request.QueryString["LogId"], out logId))
            {
                Response.Write("Record not found");
                return;
            }
            #region Query To get Record
            // DOB is put first as text such as 2021-11-26 for the dob form field, and the
            // Master_Id join supplies the key CallAPI uses to find the attachments.
            dt = FunctionClassObj.GetData("Select format(DOB,'yyyy-MM-dd') DOB,* from Process_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_Id Where Log_Id=" + logId);
            #endregion

            // Zero rows means nothing is sent; if several rows match, only the first is used.
            if (dt.Rows.Count > 0)
            {
                CallAPI();
            }
            else
            {
                Response.Write("Record not found");
            }
        }
        #endregion
    }

    #region API Calling Function

    /// <summary>
    /// Sends the request only when all eight required attachment types exist for the record;
    /// otherwise it writes a message and makes no HTTP call.
    /// </summary>
    public void CallAPI()
    {
        #region Attachement
        // Every attachment row stored for the record's Master_Id, filtered below by
        // Attachement_Description.
        DataTable dt1 = FunctionClassObj.GetData("select * from Process_" + PID + "_Attachement WHERE Master_Id=" + dt.Rows[0]["Master_Id"].ToString());
        #endregion
        // Both tests must pass: more than seven rows, and at least one row for each of the eight
        // descriptions. For example, eight rows with PhotoFile twice and no PanCard fail the All
        // test.
        if (dt1.Rows.Count > 7 && new[] { "PhotoFile", "ApplicationForm", "ReferenceLetter", "PoliceClearenceCertificate", "IdProof", "PanCard", "AdharCard", "RbankStatement" }.All(d => dt1.Select("Attachement_Description='" + d + "'").Length > 0))
        {
            #region RestClinent
            // The endpoint comes from app settings with an access_token query appended; a Timeout
            // of -1 is passed on as no time limit.
            var client = new RestSharp.RestClient(System.Configuration.ConfigurationManager.AppSettings["KalyanAgentCreateUrl"] + "?access_token=YOUR_ACCESS_TOKEN");
            client.Timeout = -1;
            var request = new RestSharp.RestRequest(RestSharp.Method.POST);
            // The CSRF header and cookie carry the same token value.
            request.AddHeader("X-CSRFToken", "YOUR_CSRF_TOKEN");
            request.AddHeader("Cookie", "csrftoken=YOUR_CSRF_TOKEN");
            // Each file takes the first row with the matching description, which the check above
            // guarantees exists, and Server.MapPath turns its stored path into a physical path for
            // upload.
            request.AddFile("photo_file", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='PhotoFile'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("application_form", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='ApplicationForm'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("reference_letter", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='ReferenceLetter'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("police_clearence_certificate", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='PoliceClearenceCertificate'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("id_proof_file", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='IdProof'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("pan_card_file", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='PanCard'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("adhar_card_file", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='AdharCard'").Rows[0]["Attachement_Path"].ToString()));
            request.AddFile("rbank_statement_file", Server.MapPath(FunctionClassObj.FilterRecords(dt1, "Attachement_Description='RbankStatement'").Rows[0]["Attachement_Path"].ToString()));
            #region Parameter
            // Form field names differ from some column names, for example mobile comes from
            // Phone_No, email from Email_ID and aadhar_no from Aadhaar_No; a NULL column becomes
            // an empty string through DBNull.ToString.
            request.AddParameter("first_name", dt.Rows[0]["First_Name"].ToString());
            request.AddParameter("last_name", dt.Rows[0]["Last_Name"].ToString());
            request.AddParameter("father_name", dt.Rows[0]["Father_Name"].ToString());
            request.AddParameter("current_doorno", dt.Rows[0]["Current_Doorno"].ToString());
            request.AddParameter("current_street", dt.Rows[0]["Current_Street"].ToString());
            request.AddParameter("current_town", dt.Rows[0]["Current_Town"].ToString());
            request.AddParameter("current_district", dt.Rows[0]["Current_District"].ToString());
            request.AddParameter("current_state", dt.Rows[0]["Current_State"].ToString());
            request.AddParameter("current_pincode", dt.Rows[0]["Current_Pincode"].ToString());
            request.AddParameter("permanent_doorno", dt.Rows[0]["Permanent_Doorno"].ToString());
            request.AddParameter("permanent_street", dt.Rows[0]["Permanent_Street"].ToString());
            request.AddParameter("permanent_town", dt.Rows[0]["Permanent_Town"].ToString());
            request.AddParameter("permanent_district", dt.Rows[0]["Permanent_District"].ToString());
            request.AddParameter("permanent_state", dt.Rows[0]["Permanent_State"].ToString());
            request.AddParameter("permanent_pincode", dt.Rows[0]["Permanent_Pincode"].ToString());
            request.AddParameter("mobile", dt.Rows[0]["Phone_No"].ToString());
            request.AddParameter("emergency_relation", dt.Rows[0]["Emergency_Relation"].ToString());
            request.AddParameter("emergency_relation_name", dt.Rows[0]["Emergency_Relation_Name"].ToString());
            request.AddParameter("emergency_mobile", dt.Rows[0]["Emergency_Mobile"].ToString());
            request.AddParameter("emergency_relation_name1", dt.Rows[0]["Emergency_Relation_Name1"].ToString());
            request.AddParameter("emergency_relation1", dt.Rows[0]["Emergency_Relation1"].ToString());
            request.AddParameter("emergency_mobile1", dt.Rows[0]["Emergency_Mobile1"].ToString());
            // Uses the text DOB column built in Page_Load's query, not the raw date.
            request.AddParameter("dob", dt.Rows[0]["DOB"].ToString());
            request.AddParameter("marital_status", dt.Rows[0]["Marital_Status"].ToString());
            request.AddParameter("blood_group", dt.Rows[0]["blood_group"].ToString());
            request.AddParameter("mother_tongue", dt.Rows[0]["Mother_Tongue"].ToString());
            request.AddParameter("known_languages", dt.Rows[0]["Known_Languages"].ToString());
            request.AddParameter("aadhar_no", dt.Rows[0]["Aadhaar_No"].ToString());
            request.AddParameter("pan_no", dt.Rows[0]["Pan_No"].ToString());
            request.AddParameter("bank_account_no", dt.Rows[0]["Bank_Account_No"].ToString());
            request.AddParameter("bank_account_name", dt.Rows[0]["bank_account_name"].ToString());
            request.AddParameter("bank_name", dt.Rows[0]["Bank_Name"].ToString());
            request.AddParameter("ifsc_code", dt.Rows[0]["IFSC_Code"].ToString());
            request.AddParameter("email", dt.Rows[0]["Email_ID"].ToString());
            request.AddParameter("gender", dt.Rows[0]["Gender"].ToString());
            request.AddParameter("work_company", dt.Rows[0]["Work_Company"].ToString());
            request.AddParameter("work_role", dt.Rows[0]["Work_Role"].ToString());
            request.AddParameter("work_type", dt.Rows[0]["Work_Type"].ToString());
            #endregion
            #region Result
            // A synchronous call; the reply body is written to the page as it is, whatever the
            // status code.
            RestSharp.IRestResponse response = client.Execute(request);
            Response.Write(response.Content);
            #endregion
            #endregion
        }
        else
        {
            Response.Write("all Attachement not found");
        }
    }
    /// <summary>
    /// Posts to the same endpoint with the same headers, but with literal field values and only
    /// four files, all mapped from sanlogo.png relative to the current request path.
    /// </summary>
    public void CallAPINew()
    {
        #region RestClinent
        var client = new RestSharp.RestClient(System.Configuration.ConfigurationManager.AppSettings["KalyanAgentCreateUrl"] + "?access_token=YOUR_ACCESS_TOKEN");
        client.Timeout = -1;
        var request = new RestSharp.RestRequest(RestSharp.Method.POST);
        request.AddHeader("X-CSRFToken", "YOUR_CSRF_TOKEN");
        request.AddHeader("Cookie", "csrftoken=YOUR_CSRF_TOKEN");
        request.AddFile("photo_file", Server.MapPath("sanlogo.png"));
        request.AddFile("application_form", Server.MapPath("sanlogo.png"));
        request.AddFile("reference_letter", Server.MapPath("sanlogo.png"));
        request.AddFile("police_clearence_certificate", Server.MapPath("sanlogo.png"));
        #region Parameter
        request.AddParameter("first_name", "John");
        request.AddParameter("last_name", "Doe");
        request.AddParameter("father_name", "Test");
        request.AddParameter("current_doorno", "test");
        request.AddParameter("current_street", "test");
        request.AddParameter("current_town", "test");
        request.AddParameter("current_district", "test");
        request.AddParameter("current_state", "test");
        request.AddParameter("current_pincode", "110096");
        request.AddParameter("permanent_doorno", "123");
        request.AddParameter("permanent_street", "delhi");
        request.AddParameter("permanent_town", "new delhi");
        request.AddParameter("permanent_district", "tes");
        request.AddParameter("permanent_state", "test");
        request.AddParameter("permanent_pincode", "test");
        request.AddParameter("mobile", "9000000000");
        request.AddParameter("emergency_relation", "test1");
        request.AddParameter("emergency_relation_name", "test");
        request.AddParameter("emergency_mobile", "9000000000");
        request.AddParameter("emergency_relation_name1", "test");
        request.AddParameter("emergency_relation1", "test");
        request.AddParameter("emergency_mobile1", "9000000000");
        request.AddParameter("dob", "2021-11-26");
        request.AddParameter("marital_status", "test");
        request.AddParameter("blood_group", "O+");
        request.AddParameter("mother_tongue", "test");
        request.AddParameter("known_languages", "test");
        request.AddParameter("aadhar_no", "123456789878");
        request.AddParameter("pan_no", "abcde1234f");
        request.AddParameter("bank_account_no", "00011177744455");
        request.AddParameter("bank_account_name", "torrelia");
        request.AddParameter("bank_name", "torrelia");
        request.AddParameter("ifsc_code", "dftrv45");
        request.AddParameter("email", "user@mail.example");
        request.AddParameter("gender", "male");
        request.AddParameter("work_company", "company");
        request.AddParameter("work_role", "db");
        request.AddParameter("work_type", "db");
        #endregion
        #region Result
        RestSharp.IRestResponse response = client.Execute(request);
        Response.Write(response.Content);
        #endregion
        #endregion
    }

    /// <summary>
    /// Errors never propagate: a WebException writes any error body, and other exceptions write
    /// their message and clear TokenAPI.
    /// </summary>
    public void GenerateToken()
    {
        try
        {
            #region WebRequest
            #region New Credential
            NetworkCredential myNetworkCredential = new NetworkCredential(userName, userPassword);
            #endregion
            #region Unique Id
            string x = Guid.NewGuid().ToString("N");
            #endregion
            #region ServicePointManager
            // ServicePointManager settings are process-wide, so this affects every later
            // HttpWebRequest in the application, not just this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            #endregion
            #region HttpRequest
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(TokenAPI);
            request.Credentials = myNetworkCredential;
            request.Method = "GET";
            request.ContentType = "application/json";
            // Asks the server to return a CSRF token by sending the value "Fetch".
            request.Headers.Add("X-CSRF-Token", "Fetch");
            CookieContainer cookieJar = new CookieContainer();
            request.CookieContainer = cookieJar;
            #endregion
            #endregion
            #region HttpResponse
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string responseString = reader.ReadToEnd();

                #region Condition
                // A plain substring test, so any reply containing the text access_token is parsed
                // as JSON. A reply of {"id":"t1","access_token":"x"} sets Token to "t1", and a
                // missing id gives an empty Token.
                if (responseString.Contains("access_token"))
                {
                    dynamic Response1 = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    Token = Convert.ToString(Response1["id"]);
                }
                else
                {
                    // Any other reply is shown on the page, and clearing TokenAPI marks the login
                    // as failed.
                    Response.Write(responseString);
                    TokenAPI = "";
                }
                #endregion
            }
            #endregion
        }
        #region Exception

        catch (WebException A)
        {
            // Non-success HTTP statuses arrive here with a Response whose body is written out;
            // network failures have no Response and write nothing. TokenAPI is left unchanged on
            // this path.
            if (A.Response != null)
            {
                using (HttpWebResponse httpResponse = (HttpWebResponse)A.Response)
                {
                    using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        Response.Write(reader.ReadToEnd());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Covers failures other than WebException, such as JSON parsing errors.
            Response.Write(ex.Message);
            TokenAPI = "";
        }
        #endregion
    }


    /// <summary>
    /// Sends a POST with no body, authenticated by a Basic header, and then reads the X-CSRF-TOKEN
    /// header from the reply.
    /// </summary>
    public void GetToken()
    {
        #region ServicePointManager
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        #endregion
        #region WebRequest
        Uri url = new Uri(TokenAPI);
        CookieContainer cookieJar = new CookieContainer();
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
        httpWebRequest.Method = "POST";
        httpWebRequest.ContentType = "application/json; charset=utf-8";
        // The value is base64 of "userName:userPassword" from GetBasicAuthenticaton.
        httpWebRequest.Headers.Add("Authorization", "Basic " + GetBasicAuthenticaton());
        httpWebRequest.CookieContainer = cookieJar;
        WebResponse response =  httpWebRequest.GetResponse();        
        response.Headers.Get("X-CSRF-TOKEN");
        #endregion
    }

    /// <summary>
    /// Joins the credentials with a colon and base64-encodes their ASCII bytes: user "u" and
    /// password "p" give "u:p", which encodes to "dTpw". Non-ASCII characters become '?' before
    /// encoding.
    /// </summary>
    public string GetBasicAuthenticaton()
    {
        return Convert.ToBase64String(
            Encoding.ASCII.GetBytes(
                string.Format("{0}:{1}", userName, userPassword)));
    }
    #endregion
}
