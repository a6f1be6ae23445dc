/*
 * Handles a page request that pushes one call-log record to a remote lead API and logs the
 * exchange. The LogId query value selects a row from a master table joined to a log table. That
 * row's columns are mapped into lead attributes and activity fields, serialized to JSON and
 * POSTed. The request and response strings are filled along the way, then stored in a log table
 * and written back to the page whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Data;
public partial class leadsquad : System.Web.UI.Page
{
    /// <summary>
    /// The {0} and {1} placeholders are filled at request time by string.Format, with AccessId and
    /// SecretKey in that order.
    /// </summary>
    private string API = "https://api-in21.leadsquared.com/v2/ProspectActivity.svc/CreateCustom?accessKey={0}&secretKey={1}";
    private string AccessId = "<ACCESS_KEY>";
    private string SecretKey = "<SECRET_KEY>";
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// PID picks the table pair queried; with "1" the query reads PROCESS_1_Master joined to
    /// Process_1_Log.
    /// </summary>
    private string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or empty LogId stops the request here, so no query, no call and no log row
        // happen.
        if (Request.QueryString["LogId"] == null || Request.QueryString["LogId"] == "")
        {
            Response.Write("LogId Required");
            return;
        }
        LeadUpdate();
    }
    private void LeadUpdate()
    {
        // Both strings start empty so the finally block can always log and write them, even when
        // no call is made or an exception occurs before serialization.
        String request = "", response = "";
        FunciotnClass Function = FunctionClassObj;
        // The join gives each log row its master's contact columns; LogId goes through StringToInt
        // before concatenation, and only the first returned row is used below.
        DataTable tab = Function.GetData("SELECT * FROM PROCESS_" + PID + "_Master PM Join Process_" + PID + "_Log PL on PM.Master_Id=Pl.Master_Id " +
            "WHERE Log_Id=" + Function.StringToInt(Request.QueryString["LogId"]));
        List<LeadDetail> leadDetails = new List<LeadDetail>();
        Activity activity = new Activity();
        List<Field> field = new List<Field>();
        try
        {
            if (tab.Rows.Count > 0)
            {
                // A blank Lead_Id skips the call; when present it only gates the call, since the
                // payload never sends Lead_Id and instead sets SearchBy to "Phone".
                if (tab.Rows[0]["Lead_Id"].ToString() != "")
                {
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format(API, AccessId, SecretKey));
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";

                    // GetRequestStream opens the connection before the body is built, so the
                    // payload is assembled inside this writer block.
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // A stored number such as 9876543210 is sent as 919876543210.
                        leadDetails.Add(new LeadDetail { Attribute = "Phone", Value = "91" + tab.Rows[0]["Phone_No"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "FirstName", Value = tab.Rows[0]["FirstName"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "mx_Class_New", Value = tab.Rows[0]["mx_Class_New"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "mx_Parent_Name", Value = tab.Rows[0]["mx_Parent_Name"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "EmailAddress", Value = tab.Rows[0]["EmailAddress"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "mx_Center_assigned", Value = tab.Rows[0]["mx_Center_assigned"].ToString() });
                        // Agent_Name is the one lead attribute whose column name differs from its
                        // attribute name.
                        leadDetails.Add(new LeadDetail { Attribute = "mx_Outbound_Agent_Name", Value = tab.Rows[0]["Agent_Name"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "mx_Course_Interested", Value = tab.Rows[0]["mx_Course_Interested"].ToString() });
                        leadDetails.Add(new LeadDetail { Attribute = "SearchBy", Value = "Phone" });
                        // Call_Status is sent under the schema name Status; the nine custom fields
                        // map column-for-column.
                        field.Add(new Field { SchemaName = "Status", Value = tab.Rows[0]["Call_Status"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_1", Value = tab.Rows[0]["mx_Custom_1"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_2", Value = tab.Rows[0]["mx_Custom_2"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_3", Value = tab.Rows[0]["mx_Custom_3"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_4", Value = tab.Rows[0]["mx_Custom_4"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_5", Value = tab.Rows[0]["mx_Custom_5"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_6", Value = tab.Rows[0]["mx_Custom_6"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_7", Value = tab.Rows[0]["mx_Custom_7"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_8", Value = tab.Rows[0]["mx_Custom_8"].ToString() });
                        field.Add(new Field { SchemaName = "mx_Custom_9", Value = tab.Rows[0]["mx_Custom_9"].ToString() });
                        activity.ActivityNote = tab.Rows[0]["ActivityNote"].ToString();
                        activity.ActivityEvent = tab.Rows[0]["ActivityEvent"].ToString();
                        activity.Fields = field;
                        Root root = new Root { LeadDetails = leadDetails, Activity = activity };

                        // Json.NET emits properties in declaration order, giving
                        // {"LeadDetails":[...],"Activity":{"ActivityEvent":...,"ActivityNote":...,"Fields":[...]}}.
                        request = JsonConvert.SerializeObject(root);
                        streamWriter.Write(request);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    // A non-success HTTP status makes GetResponse throw a WebException, which the
                    // first catch handles.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        response = result;
                    }
                }
                else
                {
                    response = "LeadId is blank Log_Id:" + HttpUtility.HtmlEncode(Request.QueryString["LogId"]);
                }
            }
            else
            {
                response = "No record found Log_Id:" + HttpUtility.HtmlEncode(Request.QueryString["LogId"]);
            }
        }
        catch (WebException ex)
        {
            // The server's error body becomes the response; with no response object, for instance
            // on a connection failure, response stays empty.
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        response = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Only the message is kept; request may already hold the serialized payload if the
            // failure came later.
            response = ex.Message;
        }
        finally
        {
            // Runs on every path after the query, including no record found; single quotes are
            // doubled so values stay inside the SQL string literals.
            Function.ExecuteCommand("INSERT INTO WeltaLor_LeadSquadLog(LogId,LogDate,Request,Response)" +
                "VALUES(" + (FunctionClassObj.StringToInt(Request.QueryString["LogId"])) + ",GETDATE(),'" + request.Replace("'", "''") + "','" + response.Replace("'", "''") + "')");
            Response.Write(response);
        }
    }
    /// <summary>
    /// These nested types define the JSON shape, so renaming a property changes the key the remote
    /// API receives.
    /// </summary>
    public class LeadDetail
    {
        public string Attribute { get; set; }
        public string Value { get; set; }
    }
    public class Field
    {
        public string SchemaName { get; set; }
        public string Value { get; set; }
    }
    public class Activity
    {
        public string ActivityEvent { get; set; }
        public string ActivityNote { get; set; }
        
        public List<Field> Fields { get; set; }
    }
    public class Root
    {
        public List<LeadDetail> LeadDetails { get; set; }
        public Activity Activity { get; set; }
    }
}
