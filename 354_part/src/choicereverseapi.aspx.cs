/*
 * On the first GET, reads PID and LogID from the query string and loads one joined master/log row.
 * It builds an event URL from that row's fields and requests it through ExecuteURLInBackground.
 * The response body, an exception message or a blank-id note becomes Result. The finally block
 * logs Result, the URL and MasterID to a table and writes Result HTML-encoded to the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Data;
using System.IO;

public partial class Evladex_ChoiceReverseapi : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Stays "1" unless both query values parse as integers.
    /// </summary>
    string PID = "1";  // Default
    protected void Page_Load(object sender, EventArgs e)
    {
        string Result="",Url="";
        if (!IsPostBack)
        {
            try
            {
                int ProcessID, LogID;
                // If either value fails to parse, Url and Result stay empty, and the finally block
                // still inserts a log row and writes empty output.
                if (int.TryParse(Request.QueryString["PID"], out ProcessID) && int.TryParse(Request.QueryString["LogID"], out LogID))
                {
                    PID = ProcessID.ToString();
                    // Table names come from PID: for example, PID 7 selects from Process_7_Master
                    // joined to Process_7_Log.
                    DataTable dt = FunctionClassObj.GetData("SELECT TOP 1* FROM Process_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_Id WHERE Log_Id=" + LogID);
                    if (dt.Rows.Count > 0 && dt.Rows[0]["GA_ID"].ToString() != "")
                    {
                        // Each row value is escaped before concatenation; Start_time must convert
                        // to a DateTime, or the exception message becomes Result.
                        Url = System.Configuration.ConfigurationManager.AppSettings["ChoiceGACollectUrl"] + "?v=1&t=event&tid=UA-XXXXXXXX-X&cid=" + Uri.EscapeDataString(dt.Rows[0]["GA_ID"].ToString()) + "&ec=" + Uri.EscapeDataString(dt.Rows[0]["CallStatus"].ToString()) + "&ea=" + Uri.EscapeDataString(dt.Rows[0]["SAN_SUB_DISPOSITION"].ToString()) + "&el=EVLADEX&cd38=" + Uri.EscapeDataString(dt.Rows[0]["CallStatus"].ToString()) + "&cd39=" + Uri.EscapeDataString(dt.Rows[0]["SAN_SUB_DISPOSITION"].ToString()) + "&cd40=" + Uri.EscapeDataString(Convert.ToDateTime(dt.Rows[0]["Start_time"].ToString()).ToString("yyyy-MM-dd hh:mm:ss")) + "&cd55=" + Uri.EscapeDataString(dt.Rows[0]["Remarks"].ToString()) + "&cd76=Outbound&cd88=" + Uri.EscapeDataString(dt.Rows[0]["Source"].ToString()) + "&cd89=" + Uri.EscapeDataString(dt.Rows[0]["SubSource"].ToString()) + "&cd90=" + Uri.EscapeDataString(dt.Rows[0]["ProductName"].ToString());
                        Result = ExecuteURLInBackground(Url);
                    }
                    else
                    {
                        Result = "GA_ID is blank";
                    }
                }
            }
            catch (Exception ex)
            {
                Result = ex.Message;
            }
            finally
            {
                // Single quotes are doubled so the URL and result fit inside SQL string literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO Choice_Reverse_API_LOG(MasterId,LogDate,Req,Res) VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["MasterID"]) + ",GETDATE(),'" + Url.Replace("'", "''") + "','" + Result.Replace("'", "''") + "')");
                Response.Write(HttpUtility.HtmlEncode(Result));
            }
        }
    }

    /// <summary>
    /// Performs a synchronous GET and returns the body, or the exception message on any failure, so
    /// callers cannot tell the two apart.
    /// </summary>
    public string ExecuteURLInBackground(string URLString)
    {
        string ResultString = string.Empty;
        StreamReader readStream = null;
        try
        {
            // This setting is process-wide and applies to later requests too.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(URLString);
            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
            readStream = new StreamReader(webResponse.GetResponseStream());
            ResultString = readStream.ReadToEnd();
        }
        catch (Exception ex)
        {
            ResultString = ex.Message;
        }
        finally
        {
            // The reader exists only if a response stream was obtained.
            if (readStream != null)
            {
                readStream.Close();
            }
        }
        return ResultString;
    }
}
