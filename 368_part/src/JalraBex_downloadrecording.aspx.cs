/*
 * On first load with a MasterId query value, the page reads that master row, posts parts of its
 * recording URL and its auth id as JSON to a fixed recording service, and parses the reply. If the
 * reply names a file, the row's Rec_file is set and the mapping's Dialed is reset to 0. Otherwise
 * the mapping is marked 'File not download' and a log row is added.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Data;
using System.Net;
using System.IO;

public partial class JalraBex_downloadrecording : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Pid is spliced into every table name, so "3" targets Process_3_Master, Campaign_3_Mapping
    /// and PROCESS_3_Log.
    /// </summary>
    string Pid = "3";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && Request.QueryString["MasterId"] != null)
        {
            DataTable T1 = FunctionClassObj.GetData("SELECT * FROM Process_" + Pid + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
            if (T1.Rows.Count > 0)
            {
                // TTS_REC_URL must be an absolute URI, since GETRECORDINGdETAILS builds a Uri from
                // it.
                string apiresult = GETRECORDINGdETAILS(T1.Rows[0]["TTS_REC_URL"].ToString(), T1.Rows[0]["LEAP_AUTH_ID"].ToString());
                recApiResponse recres = JsonConvert.DeserializeObject<recApiResponse>(apiresult);
                // An empty reply, or a missing or empty file_name, takes the failure branch.
                if (recres != null && !string.IsNullOrEmpty(recres.file_name))
                {
                    // Quotes are doubled so the name fits inside the SQL literal, e.g. O'Neil.wav
                    // becomes O''Neil.wav.
                    string fileName = recres.file_name == null ? null : recres.file_name.Replace("'", "''");
                    // Both statements run as one batch sent in a single command.
                    FunctionClassObj.ExecuteCommand("UPDATE Process_" + Pid + "_Master Set Rec_file='" + fileName + "' WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0 WHERE Customer_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
                }
                else
                {
                    string phoneNo = T1.Rows[0]["Phone_No"].ToString().Replace("'", "''");
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Disposition = 'File not download' WHERE Customer_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + " INSERT INTO PROCESS_" + Pid + "_Log(Master_Id,Phone_No,Start_Time,End_Time,CallStatus)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + ",'" + phoneNo + "',GETDATE(),GETDATE(),'File Not Download')");
                }
            }
        }
    }

    public string GETRECORDINGdETAILS(string URL, string AuthId)
    {
        // A relative or malformed URL throws UriFormatException here.
        Uri myUri = new Uri(URL);
        string results = "";
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://recserver.example/php/index.php");
        request.ContentType = "application/json";
        request.Method = "POST";
        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            var values = new
            {
                rec_url = URL.Split('?')[0],
                sessionID = System.Web.HttpUtility.ParseQueryString(myUri.Query).Get("sessionID"),
                filename = System.Web.HttpUtility.ParseQueryString(myUri.Query).Get("rec_file_name"),
                authId = AuthId
            };
            var JsonData = JsonConvert.SerializeObject(values);
            streamWriter.Write(JsonData);
            streamWriter.Flush();
            streamWriter.Close();
        }
        // A non-success HTTP status throws WebException, which propagates out of Page_Load.
        var response = (HttpWebResponse)request.GetResponse();
        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
        {
            results = sr.ReadToEnd();
        }
        return results;
    }
    /// <summary>
    /// Only file_name is read by Page_Load.
    /// </summary>
    public class recApiResponse
    {
        public string success { get; set; }
        public string message { get; set; }
        public string file_name { get; set; }
    }
}
