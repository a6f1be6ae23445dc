/*
 * Pushes one call-log record to a remote lead service and records each call's outcome. Page_Load
 * requires a LogId query value, then LeadUpdate loads the joined master and log row for it.
 * LeadUpdate posts the row's fields as a JSON array of attribute and value pairs to the
 * lead-update URL, with the row's Lead_Id appended. Only if a row was found does UpdateNotes then
 * post the row's Notes to the note URL. Each call inserts its request body and the response text
 * or error text into a log table, and writes the HTML-encoded result to the page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Net.Mail;

public partial class leadsquad : System.Web.UI.Page
{
    /// <summary>
    /// The URL ends with "leadId=", so LeadUpdate appends the row's Lead_Id directly to form the
    /// final address.
    /// </summary>
    string URLLeadUpdate = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredApiUrl"] + "v2/LeadManagement.svc/Lead.Update?accessKey=YOUR_ACCESS_KEY&secretKey=YOUR_SECRET_KEY&leadId=";
    string URLCreateNotes = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredApiUrl"] + "v2/LeadManagement.svc/CreateNote?accessKey=YOUR_ACCESS_KEY&secretKey=YOUR_SECRET_KEY";
    /// <summary>
    /// Shared helper used to run the lookup query, convert LogId to an integer and run the log
    /// inserts.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or empty LogId stops the request before any database or HTTP work.
        if(Request.QueryString["LogId"] == null || Request.QueryString["LogId"] == "")
        {
            Response.Write("LogId Required");
            return;
        }
        LeadUpdate();
    }
    /// <summary>
    /// Serializes as {"Attribute":...,"Value":...}, and a list of these makes up the update body.
    /// </summary>
    public class LeadDetail
    {
        public string Attribute { get; set; }
        public string Value { get; set; }
    }    
    private void LeadUpdate()
    {
        // Only row 0 of the result is used later. F_Date is the follow-up date preformatted as
        // yyyy-MM-dd HH:mm:ss text, so it is sent in that form.
        DataTable dt = FunctionClassObj.GetData("SELECT FORMAT(Followup_Date,'yyyy-MM-dd HH:mm:ss')F_Date,* FROM PROCESS_1_Master PM Join Process_1_Log PL on PM.Master_Id=Pl.Master_Id WHERE Log_Id=" + FunctionClassObj.StringToInt(Request.QueryString["LogId"]));
        List<LeadDetail> ObjInput = new List<LeadDetail>();
        // Both start as empty strings so the Replace calls in finally work even when no request
        // was built.
        string postData = "";
        string result = "";
        try
        {
            if (dt.Rows.Count > 0)
            {
                // A blank Lead_Id skips the call, because the URL would end without an id.
                if (dt.Rows[0]["Lead_Id"].ToString() != "")
                {
                    var Req = (HttpWebRequest)WebRequest.Create(URLLeadUpdate + dt.Rows[0]["Lead_Id"].ToString());
                    Req.ContentType = "application/json";
                    Req.Method = "POST";

                    using (var streamWriter = new StreamWriter(Req.GetRequestStream()))
                    {
                        LeadDetail ObjInp = new LeadDetail();
                        ObjInp.Attribute = "Phone";
                        // "91" is prepended to the stored number, so Phone_No 9876543210 is sent
                        // as 919876543210.
                        ObjInp.Value = "91" + dt.Rows[0]["Phone_No"].ToString();
                        ObjInput.Add(ObjInp);

                        LeadDetail ObjInp3 = new LeadDetail();
                        ObjInp3.Attribute = "FirstName";
                        ObjInp3.Value = dt.Rows[0]["Name"].ToString();
                        ObjInput.Add(ObjInp3);

                        LeadDetail ObjInp6 = new LeadDetail();
                        ObjInp6.Attribute = "mx_Select_City";
                        ObjInp6.Value = dt.Rows[0]["City"].ToString();
                        ObjInput.Add(ObjInp6);


                        LeadDetail ObjInp7 = new LeadDetail();
                        ObjInp7.Attribute = "mx_Follow_Up_Date";
                        ObjInp7.Value = dt.Rows[0]["F_Date"].ToString();
                        ObjInput.Add(ObjInp7);

                        LeadDetail ObjInp8 = new LeadDetail();
                        ObjInp8.Attribute = "mx_Choose_Model";
                        ObjInp8.Value = dt.Rows[0]["Modal_Name"].ToString();
                        ObjInput.Add(ObjInp8);


                        LeadDetail ObjInp9 = new LeadDetail();
                        ObjInp9.Attribute = "mx_Manufacturer";
                        ObjInp9.Value = dt.Rows[0]["Manufacture"].ToString();
                        ObjInput.Add(ObjInp9);

                        LeadDetail ObjInp10 = new LeadDetail();
                        ObjInp10.Attribute = "Source";
                        ObjInp10.Value = dt.Rows[0]["Source"].ToString();
                        ObjInput.Add(ObjInp10);

                        LeadDetail ObjInp11 = new LeadDetail();
                        ObjInp11.Attribute = "ProspectStage";
                        ObjInp11.Value = dt.Rows[0]["CallStatus"].ToString();
                        ObjInput.Add(ObjInp11);

                        LeadDetail ObjInp12 = new LeadDetail();
                        ObjInp12.Attribute = "mx_Lead_Sub_Source";
                        ObjInp12.Value = dt.Rows[0]["SAN_Sub_Disposition"].ToString();
                        ObjInput.Add(ObjInp12);

                        LeadDetail ObjInp13 = new LeadDetail();
                        ObjInp13.Attribute = "OwnerId";
                        ObjInp13.Value = dt.Rows[0]["OwnerId"].ToString();
                        ObjInput.Add(ObjInp13);

                        // The array keeps the order of the Add calls above.
                        postData = JsonConvert.SerializeObject(ObjInput);
                        streamWriter.Write(postData);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    // A non-success HTTP status makes GetResponse throw a WebException, which is
                    // handled below.
                    var httpResponse = (HttpWebResponse)Req.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var responseText = streamReader.ReadToEnd();
                        result = responseText;
                    }
                }
                else
                {
                    result = "LeadId is blank Log_Id:" + Request.QueryString["LogId"];
                }
            }
            else
            {
                result = "No record found Log_Id:" + Request.QueryString["LogId"];
            }
        }
        catch (WebException webex)
        {
            // The error body from the server becomes the logged result. With no response object,
            // result keeps its earlier value.
            if (webex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)webex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
        }
        catch(Exception ex)
        {
            // Any other failure, including a missing column, logs only the exception message.
            result = ex.Message;
        }
        finally
        {
            // This runs on every path, so each attempt is logged. Single quotes are doubled to
            // keep the request and response text inside their SQL string literals.
            FunctionClassObj.ExecuteCommand("INSERT INTO Gaddizo_LeadSquadLog(LogId,LogDate,Request,Response)VALUES("+ FunctionClassObj.StringToInt(Request.QueryString["LogId"]) +",GETDATE(),'API-UpdateLeade:"+ postData.Replace("'","''")+"','" + result.Replace("'", "''") + "')");
            // The text is encoded before it is written, because the response body or error text
            // goes straight into the page.
            Response.Write("LeadUpdate: " + HttpUtility.HtmlEncode(result));
        }
        // Notes are sent whenever a row exists, even if the update failed or was skipped for a
        // blank Lead_Id.
        if(dt.Rows.Count > 0)
        {
            UpdateNotes(dt);
        }
    }
    
    /// <summary>
    /// Uses the same request, error-capture and logging pattern as LeadUpdate, but with the note
    /// URL and the API-Notes prefix.
    /// </summary>
    private void UpdateNotes(DataTable dt)
    {
        string postData = "";
        string result = "";
        try
        {
            // A blank Notes value skips the call and logs only a message.
            if (dt.Rows[0]["Notes"].ToString() != "")
            {
                var Req = (HttpWebRequest)WebRequest.Create(URLCreateNotes);
                Req.ContentType = "application/json";
                Req.Method = "POST";
                using (var streamWriter = new StreamWriter(Req.GetRequestStream()))
                {
                    // The constructor receives Lead_Id, Notes and an empty string, and the object
                    // is serialized as it is.
                    var data = new a<string, string, string>(dt.Rows[0]["Lead_Id"].ToString(), dt.Rows[0]["Notes"].ToString(), "");
                    postData = JsonConvert.SerializeObject(data);
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var httpResponse = (HttpWebResponse)Req.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var responseText = streamReader.ReadToEnd();
                    result = responseText;
                }
            }
            else
            {
                result = "Notes is blank Log_Id:" + Request.QueryString["LogId"];
            }
        }
        catch (WebException webex)
        {
            if (webex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)webex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        // As in LeadUpdate, the server's error body replaces result. Without a
                        // response object, result stays empty.
                        result = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        finally
        {
            // Logged under the same LogId as the update entry, so both calls for one log record
            // can be matched.
            FunctionClassObj.ExecuteCommand("INSERT INTO Gaddizo_LeadSquadLog(LogId,LogDate,Request,Response)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["LogId"]) + ",GETDATE(),'API-Notes:" + postData.Replace("'", "''") + "','" + result.Replace("'", "''") + "')");
            // The <br> puts this result on its own line after the LeadUpdate output.
            Response.Write("<br>UpdateNotes :" + HttpUtility.HtmlEncode(result));
        }
    }
}
