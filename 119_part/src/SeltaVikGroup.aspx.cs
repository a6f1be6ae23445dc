/*
 * Looks up the most recent call-log row for one customer record in a process, reports it to an
 * external service as a GET request, and may send a follow-up SMS based on the attempt count and
 * call status. Page_Load checks the query string, then calls SubmitRequest, which calls GetData
 * for the row. SubmitRequest inserts an InsertURL audit row before the HTTP call. A finally block
 * then updates that row with the outcome. The page-level fields hold the data helper and the
 * fetched row between these calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Windows;
using System.Net;
using System.IO;
using Newtonsoft.Json;

public partial class SeltaVikGroup : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Filled by SubmitRequest from GetData; only row 0 is ever read.
    /// </summary>
    DataTable dtTemp = new DataTable();


    protected void Page_Load(object sender, EventArgs e)
    {
        // Work happens only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            // Both ids must be present; if either is missing, one message is written and nothing
            // is queried.
            if ((Request.QueryString["Pid"] != null) && (Request.QueryString["Master_Id"] != null))
            {
                SubmitRequest();
            }
            else
            {
                if (Request.QueryString["Pid"] == null)
                {
                    Response.Write("Process Id Required !!");
                }
                else if (Request.QueryString["Master_ID"] == null)
                {
                    Response.Write("Master Id Required !!");
                }
            }
        }
    }

    /// <summary>
    /// The Pid value passes through StringToInt before it becomes part of the table names. For
    /// example, Pid=5 and Master_Id=42 read Process_5_Master joined to PROCESS_5_LOG where
    /// MASTER_ID=42. Ordering by Start_Time DESC with TOP 1 keeps only the latest log entry. Style
    /// 120 gives times as yyyy-mm-dd hh:mi:ss, and Date is today's date cut to its first 10
    /// characters.
    /// </summary>
    public DataTable GetData()
    {
        return FunciotnClassObj.GetData("SELECT TOP 1 PM.Master_Id,PM.Phone_No,Agent_Name,CONVERT(VARCHAR,start_Time,120) " +
        "start_Time,CONVERT(VARCHAR,End_Time,120)End_Time,CONVERT(VARCHAR(10),GETDATE(),120)[Date],Category,PM.Unique_id,CAllStatus " +
        "FROM Process_" + FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) + "_Master PM JOIN PROCESS_" + FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) + "_LOG PL " +
        "ON PM.Master_Id=PL.Master_ID WHERE PM.MASTER_ID=" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) + " ORDER BY Start_Time DESC");
    }


    public void SubmitRequest()
    {

        dtTemp = GetData();
        string response = "";
        string Id = "";
        string len = "";
        bool uploadStatus = false;
        // With no matching row, nothing is sent or logged.
        if (dtTemp.Rows.Count > 0)
        {
            try
            {
                // The attempt count stays a string. It is sent as retry_count and also chooses the
                // SMS branch below.
                len = FunciotnClassObj.ExecuteScalarString("SELECT No_Of_Attempts FROM Campaign_" + FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) + "_Mapping WHERE Customer_Id=" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()));

                string url = System.Configuration.ConfigurationManager.AppSettings["SeltaVikCbrUrl"];
                // Agent_Name, CAllStatus and Category are escaped with EscapeDataString; the other
                // values are appended as read.
                url = url + "/CBRRequest/rest/ReceiveRequestFromClient?app_id=1&agent_name=" +
                    Uri.EscapeDataString(dtTemp.Rows[0]["Agent_Name"].ToString()) + "&call_endtime=" + dtTemp.Rows[0]["End_Time"].ToString() + "&call_starttime=" +
                    dtTemp.Rows[0]["start_Time"].ToString() + "&date=" + dtTemp.Rows[0]["Date"].ToString() + "&mobile_no=" +
                    dtTemp.Rows[0]["Phone_no"].ToString() + "&partner_name=NSBBPO&retry_count=" +
                    len + "&retry_desc=" + Uri.EscapeDataString(dtTemp.Rows[0]["CAllStatus"].ToString()) +
                    "&sub_category=" + Uri.EscapeDataString(dtTemp.Rows[0]["Category"].ToString()) + "&unique_id=" +
                    dtTemp.Rows[0]["Unique_Id"].ToString() + "";
                Response.Write(HttpUtility.HtmlEncode(url));
                // Id is set to "0" before the insert. If the insert throws, the finally update
                // targets ID '0'. If something fails earlier, Id is still an empty string.
                Id = "0";
                // The row is written before the HTTP call so that the finally block has its
                // identity to update. SCOPE_IDENTITY returns the new ID.
                Id = FunciotnClassObj.ExecuteScalarString("INSERT INTO InsertURL (Url,CustMbNo,InwardStatus) " +
                " Values('" + url.Trim().Replace("'", "''") + "','" + dtTemp.Rows[0]["Phone_no"].ToString().Replace("'", "''") + "','" +
                dtTemp.Rows[0]["CallStatus"].ToString().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.Method = "GET";
                webRequest.Headers.Add("Authorization", "Basic <BASE64_CREDENTIALS>");

                // GetResponse throws on a failed request, which skips straight to the catch with
                // uploadStatus still false.
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

                using (var streamReader = new StreamReader(webResponse.GetResponseStream()))
                {
                    response = streamReader.ReadToEnd();
                    // JSON fields map to RootObject properties by name.
                    RootObject Items = JsonConvert.DeserializeObject<RootObject>(response);
                    Response.Write("Status Code :" + HttpUtility.HtmlEncode(Items.statusCode) + "\n\r");
                    Response.Write("session_id :" + HttpUtility.HtmlEncode(Items.session_id) + Environment.NewLine);
                    Response.Write("statusMessage :" + HttpUtility.HtmlEncode(Items.statusMessage) + Environment.NewLine);
                    // Success is recorded only after the body has been read and the three fields
                    // written. On success, response keeps the raw body, which is logged as
                    // error_msg.
                    uploadStatus = true;
                }
                string SMSResponse = "";
                // The attempt count picks the SMS template: 1 gives template_id=2, 2 gives 3, and
                // 3 gives 4. Any other count sends nothing. In each branch, an SMS goes out only
                // for the same five unanswered-call statuses.
                if (len == "1")
                {
                    if (dtTemp.Rows[0]["CAllStatus"].ToString() == "Number Busy" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Not Reachable" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Switched Off" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Ringing No Response" || dtTemp.Rows[0]["CAllStatus"].ToString() == "Call Disconnected")
                    {
                        // The URL carries a {0} slot and is passed together with the phone number.
                        // The reply has its single quotes removed before it is logged.
                        SMSResponse = FunciotnClassObj.SendSMS(System.Configuration.ConfigurationManager.AppSettings["SeltaVikSmsUrl"] + "?" +
                                    "mobile_no={0}&template_id=2", dtTemp.Rows[0]["Phone_no"].ToString(), "");
                        FunciotnClassObj.generateSMSLog(dtTemp.Rows[0]["Phone_no"].ToString(), "",
                        SMSResponse.Replace("'", ""), "1", Request.QueryString["Pid"].ToString());

                    }
                }
                else if (len == "2")
                {
                    if (dtTemp.Rows[0]["CAllStatus"].ToString() == "Number Busy" ||
                       dtTemp.Rows[0]["CAllStatus"].ToString() == "Not Reachable" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Switched Off" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Ringing No Response" || dtTemp.Rows[0]["CAllStatus"].ToString() == "Call Disconnected")
                    {
                        SMSResponse = FunciotnClassObj.SendSMS(System.Configuration.ConfigurationManager.AppSettings["SeltaVikSmsUrl"] + "?" +
                        "mobile_no={0}&template_id=3", dtTemp.Rows[0]["Phone_no"].ToString(), "");
                        FunciotnClassObj.generateSMSLog(dtTemp.Rows[0]["Phone_no"].ToString(), "",
                        SMSResponse.Replace("'", ""), "1", Request.QueryString["Pid"].ToString());

                    }
                }
                else if (len == "3")
                {
                    if (dtTemp.Rows[0]["CAllStatus"].ToString() == "Number Busy" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Not Reachable" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Switched Off" ||
                        dtTemp.Rows[0]["CAllStatus"].ToString() == "Ringing No Response" || dtTemp.Rows[0]["CAllStatus"].ToString() == "Call Disconnected")
                    {
                        SMSResponse = FunciotnClassObj.SendSMS(System.Configuration.ConfigurationManager.AppSettings["SeltaVikSmsUrl"] + "?" +
                        "mobile_no={0}&template_id=4", dtTemp.Rows[0]["Phone_no"].ToString(), "");
                        FunciotnClassObj.generateSMSLog(dtTemp.Rows[0]["Phone_no"].ToString(), "",
                        SMSResponse.Replace("'", ""), "1", Request.QueryString["Pid"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The message and any body already read are shown on the page. response is then
                // replaced by the message, so the audit row stores the error text.
                Response.Write(HttpUtility.HtmlEncode(ex.Message) + Environment.NewLine);
                Response.Write(HttpUtility.HtmlEncode(response) + Environment.NewLine);
                response = ex.Message;
            }
            finally
            {
                // This runs after both success and failure. The bool becomes 'True' or 'False' in
                // the SQL text, and single quotes are removed from response before it is stored.
                FunciotnClassObj.ExecuteCommand("UPDATE InsertURL SET URL_HIT_STATUS='" + uploadStatus + "',error_msg='" +
                response.Trim().Replace("'", "") + "',CustMbNo='" + dtTemp.Rows[0]["Phone_No"].ToString().Replace("'", "''") + "',InwardStatus='" + dtTemp.Rows[0]["CallStatus"].ToString().Replace("'", "''") + "' " +
                " WHERE ID = '" + Id + "'");
            }


        }
        else
        {
            Response.Write("No Records Found !!!");
        }

    }


    /// <summary>
    /// Holds the three fields read from the service's JSON reply. Any other fields in the reply are
    /// ignored.
    /// </summary>
    public class RootObject
    {
        public string statusCode { get; set; }
        public string session_id { get; set; }
        public string statusMessage { get; set; }
    }

}
