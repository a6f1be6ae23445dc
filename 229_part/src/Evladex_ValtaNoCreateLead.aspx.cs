/*
 * Handles an IVR callback that carries a phone number and a response code, and records that
 * response on the newest process log row for the phone. A response of "1" turns that row into a
 * lead, sent as JSON to a configured endpoint. Any other response sets the campaign row to be
 * dialed again an hour later. The fields req and result carry the outgoing JSON and the reply or
 * error text from the try block to the finally block, which logs both to ValtaNo_log and writes
 * result back to the caller.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Generic;



public partial class Evladex_ValtaNoCreateLead : System.Web.UI.Page
{
	/// <summary>
	/// Every query and command on this page goes through this one object.
	/// </summary>
	FunciotnClass FunctionClassObj = new FunciotnClass();

	/// <summary>
	/// This is spliced into table names, so "20" selects Process_20_Log and Campaign_20_Mapping.
	/// </summary>
	string PID = "20";
	/// <summary>
	/// Both start empty so the finally block always has strings to log and write, even when no API
	/// call happens.
	/// </summary>
	string result = "";
	string req = "";

    /// <summary>
    /// Doubles each single quote, so O'Neil becomes O''Neil and can sit inside a quoted SQL
    /// literal. Null passes through as null, and concatenating null adds nothing, so the value
    /// lands as ''.
    /// </summary>
    private static string SqlSafe(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            // Both parameters are required; without either, only the message below is written.
            if (Request.QueryString["PhoneNo"] != null && Request.QueryString["IVRResponse"] != null)
            {
                // Sorting by Start_Time DESC makes Rows[0] the newest log row for the phone. Style
                // 120 cut to ten characters gives yyyy-mm-dd, and style 114 gives hh:mi:ss:mmm.
                DataTable dt = FunctionClassObj.GetData("SELECT *,CONVERT(VARCHAR(10),Meeting_Date_Time,120) MeetingDate,CONVERT(VARCHAR,Meeting_Date_Time,114)MeetingTime FROM Process_" + PID + "_Log Where Phone_No='" + SqlSafe(Request.QueryString["PhoneNo"].ToString()) + "' ORDER BY Start_Time DESC");
                // The disposition depends only on the response: "1" gives the scheduled label, and
                // any other value gives "Callback". Only the row read as Rows[0] is updated.
                FunctionClassObj.ExecuteCommand("Update Process_" + PID + "_Log SET IVR_Response='" + SqlSafe(Request.QueryString["IVRResponse"]) + "',IVR_Disposition='" + (Request.QueryString["IVRResponse"].ToString() == "1" ? "Shedluled" : "Callback") + "' WHERE Log_ID='" + SqlSafe(dt.Rows[0]["Log_Id"].ToString()) + "'");
                if (Request.QueryString["IVRResponse"].ToString() == "1")
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The base URL comes from the ValtaNoLeadUrl app setting, with the client
                        // id and token appended as a query string.
                        var apiUrl = System.Configuration.ConfigurationManager.AppSettings["ValtaNoLeadUrl"] + "?client_id=YOUR_CLIENT_ID&api_auth_token=YOUR_API_AUTH_TOKEN";
                        RootObject rootObject = new RootObject();
                        List<Lead> leads = new List<Lead>();

                        // Each Lead is one code/value pair, and the order of Add calls is the
                        // order of the JSON array.
                        Lead name = new Lead();
                        name.code = "name";
                        name.value = dt.Rows[0]["Customer_Name"].ToString();
                        leads.Add(name);

                        Lead phone = new Lead();
                        phone.code = "phone";
                        phone.value = dt.Rows[0]["phone_no"].ToString();
                        leads.Add(phone);


                        Lead alternate_number = new Lead();
                        alternate_number.code = "alternate_number";
                        alternate_number.value = dt.Rows[0]["Alternate_No"].ToString();
                        leads.Add(alternate_number);

                        Lead agent_type = new Lead();
                        agent_type.code = "agent_type";
                        agent_type.value = dt.Rows[0]["Agent_Type_log"].ToString();
                        leads.Add(agent_type);


                        Lead agent_potential = new Lead();
                        agent_potential.code = "agent_potential";
                        agent_potential.value = dt.Rows[0]["Agent_Potential_log"].ToString();
                        leads.Add(agent_potential);


                        Lead email = new Lead();
                        email.code = "email";
                        email.value = dt.Rows[0]["Email"].ToString();
                        leads.Add(email);


                        Lead pan = new Lead();
                        pan.code = "pan";
                        pan.value = dt.Rows[0]["PAN_Number"].ToString();
                        leads.Add(pan);



                        Lead address_line_1 = new Lead();
                        address_line_1.code = "address_line_1";
                        address_line_1.value = dt.Rows[0]["Address_1"].ToString();
                        leads.Add(address_line_1);

                        Lead address_line_2 = new Lead();
                        address_line_2.code = "address_line_2";
                        address_line_2.value = dt.Rows[0]["Address_2"].ToString();
                        leads.Add(address_line_2);
                        Lead city = new Lead();
                        city.code = "city";
                        city.value = dt.Rows[0]["City_Log"].ToString();
                        leads.Add(city);


                        Lead state = new Lead();
                        state.code = "state";
                        state.value = dt.Rows[0]["State_Log"].ToString();
                        leads.Add(state);

                        Lead pincode = new Lead();
                        pincode.code = "pincode";
                        pincode.value = dt.Rows[0]["Pincode_log"].ToString();
                        leads.Add(pincode);
                        // Meeting is a nested object rather than a string, which is why Lead.value
                        // is typed object. Duration is fixed at 30 minutes and the offset at
                        // +05:30.
                        Lead meeting = new Lead();
                        meeting.code = "meeting";
                        Meeting meetObj = new Meeting();
                        meetObj.date = dt.Rows[0]["MeetingDate"].ToString();
                        meetObj.time = dt.Rows[0]["MeetingTime"].ToString();
                        meetObj.duration_in_mins = "30";
                        meetObj.timezone = "+05:30";
                        meeting.value = meetObj;
                        leads.Add(meeting);

                        Lead branch_id = new Lead();
                        branch_id.code = "branch_id";
                        branch_id.value = dt.Rows[0]["Branch_code"].ToString();
                        leads.Add(branch_id);

                        Lead channel = new Lead();
                        channel.code = "channel";
                        channel.value = dt.Rows[0]["channel"].ToString();
                        leads.Add(channel);

                        Lead meeting_type = new Lead();
                        meeting_type.code = "meeting_type";
                        meeting_type.value = dt.Rows[0]["meeting_type"].ToString();
                        leads.Add(meeting_type);

                        rootObject.leads = leads;

                        // This is a static setting, so it applies to every outgoing connection in
                        // the app domain, not only this request.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(apiUrl);
                        httpWebRequest.ContentType = "application/json";
                        httpWebRequest.Method = "POST";
                        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                        {
                            // The JSON is stored before it is written, so it is logged even if
                            // sending or reading the reply fails.
                            req = JsonConvert.SerializeObject(rootObject);

                            streamWriter.Write(req);
                            streamWriter.Flush();
                            streamWriter.Close();
                        }
                        // Any non-success status code makes GetResponse throw a WebException,
                        // which the first catch handles.
                        HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            result = streamReader.ReadToEnd();

                        }
                    }
                }
                else
                {
                    // Sets the redial for one hour from now and resets Dialed to 0 on the mapping
                    // row that matches the newest log row's SRNO.
                    FunctionClassObj.ExecuteCommand("Update Campaign_" + PID + "_Mapping SET Call_Again_Time=DATEADD(HH,1,GETDATE()),Dialed=0,Call_Again_Type='IVR Response Callback' WHERE SRNO='" + SqlSafe(dt.Rows[0]["SRNO"].ToString()) + "'");
                }
            }
            else
            {
                Response.Write("Either Phone_No or IVRResponse not send");
            }
        }
        catch (WebException ex)
        {
            // When the server sent an error body, it becomes result. A WebException with no
            // response leaves result as it was.
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        string error = reader.ReadToEnd();
                        result = "API ERROR:" + error;
                    }
                }
            }

        }
        catch (Exception ex)
        {
            // Catches everything else, for example a missing column, with only the message kept.
            result = "Error: " + ex.Message;
        }
        finally
        {
            // Runs on every path. Quotes in req and result are stripped rather than doubled, so
            // the logged JSON loses any apostrophes.
            FunctionClassObj.ExecuteCommand("INSERT INTO ValtaNo_log(PhoneNo,IVRResponse,Request,Response)VALUES('" + SqlSafe(Request.QueryString["PhoneNo"]) + "','" + SqlSafe(Request.QueryString["IVRResponse"]) + "','" + req.Replace("'", "") + "','" + result.Replace("'", "") + "')");
            // The caller gets the API reply, the error text, or an empty string.
            Response.Write(result);
        }


    }

    /// <summary>
    /// Newtonsoft keeps the property names as written, so each item becomes
    /// {"code":"...","value":...}.
    /// </summary>
    public class Lead
    {
        public string code { get; set; }
        public object value { get; set; }
    }
    /// <summary>
    /// All fields are strings, so even duration_in_mins goes out as a JSON string.
    /// </summary>
    public class Meeting
    {
        public string date { get; set; }
        public string time { get; set; }
        public string duration_in_mins { get; set; }
        public string timezone { get; set; }
    }
    /// <summary>
    /// The top level of the request body is {"leads":[...]}.
    /// </summary>
    public class RootObject
    {
        public List<Lead> leads { get; set; }
    }

}
