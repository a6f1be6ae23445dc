/*
 * Handles a GET request carrying a MasterId query value for process 3. It loads that master row,
 * sends its recording URL (and a second one when the row has one) to a recording service named in
 * the app settings, and reads the file name from each JSON reply. When the first reply names a
 * file, the row stores the name or names and the matching campaign mapping gets Dialed reset to 0.
 * Otherwise the mapping's disposition is set and a log row is added. Any exception is written back
 * as the response text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class JalraBex_downloadrecording : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Pid is spliced into every table name, so these queries use Process_3_Master,
    /// Campaign_3_Mapping and PROCESS_3_Log.
    /// </summary>
    string Pid = "3";

    protected void Page_Load(object sender, EventArgs e)
    {
        string url = "";
        string SecondUrl = "";
        string SecFileName = "";
        try
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["MasterId"] != null)
                {
                    // Nothing is written to the response when MasterId is absent or no row
                    // matches.
                    DataTable TT = FunctionClassObj.GetData("SELECT * FROM Process_" + Pid + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
                    if (TT.Rows.Count > 0)
                    {
                        url = GETRECORDINGdETAILS(TT.Rows[0]["TTS_REC_URL"].ToString(), TT.Rows[0]["LEAP_AUTH_ID"].ToString());

                        recApiResponse MsgByUniqueId = Newtonsoft.Json.JsonConvert.DeserializeObject<recApiResponse>(url);
                        if (!string.IsNullOrEmpty(TT.Rows[0]["TTS_SEC_REC_URL"].ToString()))
                        {
                            SecondUrl = GETRECORDINGdETAILS(TT.Rows[0]["TTS_SEC_REC_URL"].ToString(), TT.Rows[0]["LEAP_AUTH_ID"].ToString());
                        }
                        // SecondUrl stays empty when TTS_SEC_REC_URL is blank, so sec_Rec_file is
                        // left out of the update.
                        if (SecondUrl!="")
                        {
                            recApiResponse SecMsgByUniqueId = Newtonsoft.Json.JsonConvert.DeserializeObject<recApiResponse>(SecondUrl);
                            SecFileName = SecMsgByUniqueId.file_name;
                        }
                        // An empty reply, or a null or empty file_name, fails this check.
                        if (MsgByUniqueId != null && !string.IsNullOrEmpty(MsgByUniqueId.file_name))
                        {
                            // Two statements run in one batch. For MasterId 42 it ends "WHERE
                            // Master_Id=42 UPDATE Campaign_3_Mapping SET Dialed = 0 WHERE
                            // Customer_Id=42".
                            FunctionClassObj.ExecuteCommand("UPDATE Process_" + Pid + "_Master Set Rec_file='" + SqlText(MsgByUniqueId.file_name) + "'" + (string.IsNullOrEmpty(SecFileName) ? "" : ",sec_Rec_file='" + SqlText(SecFileName) + "'") + " WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0 WHERE Customer_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));

                        }
                        else
                        {
                            // The log row uses the current time for both start and end, with
                            // hangup code '210'.
                            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Disposition = 'File not download' WHERE Customer_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + " INSERT INTO PROCESS_" + Pid + "_Log(Master_Id,Phone_No,Start_Time,End_Time,HangupCause_Code,CallStatus)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + ",'" + SqlText(TT.Rows[0]["Phone_No"].ToString()) + "',GETDATE(),GETDATE(),'210','File Not Download')");
                        }
                        // This runs after either branch, so "success" is written even when the
                        // file was not recorded.
                        Response.Write("success");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
    }

    private static string SqlText(string value)
    {
        // Doubles each apostrophe so the value fits inside a quoted SQL literal; "O'Neil" becomes
        // "O''Neil". A null comes back as null and concatenates as empty.
        return value == null ? null : value.Replace("'", "''");
    }

    public string GETRECORDINGdETAILS(string URL, string AuthId)
    {
        // A relative or empty URL throws here, and the caller's catch writes the error message.
        Uri myUri = new Uri(URL);
        string MsgBYUniqueUrl = "";
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["JalraBexRecordingUrl"]);
        request.ContentType = "application/json";
        request.Method = "POST";
        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            // For a URL ending in rec?sessionID=ab&rec_file_name=c.wav, url is everything before
            // the question mark, sessionID is "ab" and rec_file_name is "c.wav". A missing key
            // gives null.
            var obj = new { url = URL.Split('?')[0], sessionID = HttpUtility.ParseQueryString(myUri.Query).Get("sessionID"), rec_file_name = HttpUtility.ParseQueryString(myUri.Query).Get("rec_file_name"), leap_Auth_Id = AuthId };
            string Body = JsonConvert.SerializeObject(obj);

            streamWriter.Write(Body);
            streamWriter.Flush();
            streamWriter.Close();
        }

        // A non-success HTTP status throws a WebException, which reaches the caller's catch.
        HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            MsgBYUniqueUrl = streamReader.ReadToEnd();
        }
        return MsgBYUniqueUrl;
    }
    /// <summary>
    /// Only file_name is read by the page.
    /// </summary>
    public class recApiResponse
    {
        public string success { get; set; }
        public string message { get; set; }
        public string file_name { get; set; }
    }
}
