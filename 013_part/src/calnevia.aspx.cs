/*
 * Gives a phone number tied to a campaign record a loyalty recharge, at most once in any 90-day
 * window. On first load it looks up the campaign's loyalty settings and the record's phone number,
 * then checks the recharge log for the latest real recharge to that number. It then either calls a
 * payment URL and logs the returned fields, or logs an "Already Given" row. Every database step
 * goes through FunctionClassObj, and text inside SQL literals is escaped by SqlQuote.
 */
using System;
using System.Data;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Web.UI;

public partial class calnevia : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;

    private FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// Appended to the payment URL's query string with each recharge request.
    /// </summary>
    private string api_token = "<API_TOKEN>";

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            String Phone_No = "";
            // Column list for the recharge log that the later SELECT and INSERTs use.
            FunctionClassObj.CreateTable("Obvoza_My_India_Recharge", "Log_Date DATETIME,PID INT,CID INT,PHONE_NO VARCHAR(16),Amount INT,payid VARCHAR(20),operator_ref VARCHAR(30),status VARCHAR(20),txstatus_desc VARCHAR(200),message VARCHAR(200)");
            DataTable dtCampaignDetails = FunctionClassObj.GetData("SELECT SAN_Loyalty_Amount,ENABLE_LOYALTY FROM Campaign_Master Where Campaign_Id=" + FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
            // A campaign with loyalty disabled or a zero amount falls through with nothing logged
            // and just closes the window.
            if (Request.QueryString["MasterId"] != null && dtCampaignDetails.Rows.Count > 0)
            {
                Phone_No = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["PID"].ToString() + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
                if (FunctionClassObj.StringToBoolean(dtCampaignDetails.Rows[0]["ENABLE_LOYALTY"].ToString()) && FunctionClassObj.StringToInt(dtCampaignDetails.Rows[0]["SAN_Loyalty_Amount"].ToString()) > 0)
                {
                    int lastSendDays = 0;
                    string lastSentDate = "";
                    string lastCampaignId = "";
                    // Rows with status 'Already Given' are excluded, so only real recharge
                    // attempts restart the 90-day window.
                    DataTable dtLastLoyaltyDetails = FunctionClassObj.GetData("SELECT TOP 1 DATEDIFF(DD,Log_Date,GETDATE()) lastSendDays,Log_Date,CID FROM Obvoza_My_India_Recharge WHERE status<>'Already Given' AND Phone_No='" + SqlQuote(Phone_No) + "' ORDER BY LOG_DATE DESC");
                    if (dtLastLoyaltyDetails.Rows.Count > 0)
                    {
                        lastSendDays = FunctionClassObj.StringToInt(dtLastLoyaltyDetails.Rows[0]["lastSendDays"].ToString());

                        // With no earlier row, lastSendDays stays 0, which means a first-ever
                        // recharge; a same-day row must not look the same.
                        if (lastSendDays == 0)
                        {
                            lastSendDays = -1;//If same day then lastsenddays is 0 so for same day condition this check is needed
                        }
                        lastSentDate = dtLastLoyaltyDetails.Rows[0]["Log_Date"].ToString();
                        lastCampaignId = dtLastLoyaltyDetails.Rows[0]["CID"].ToString();
                    }
                    // Example: a recharge 120 days ago gives 120 and reaches this branch, while
                    // one 30 days ago, or -1 for today, goes to the Already Given insert.
                    if (lastSendDays > 90 || lastSendDays == 0)
                    {
                        // An old recharge from this same campaign is not repeated; for example,
                        // last CID 7 with current campaign 7 logs a note, while campaign 9 pays
                        // again.
                        if (lastCampaignId == Session["CampaignId"].ToString())
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Obvoza_My_India_Recharge(Log_Date,PID,CID,PHONE_NO,message,status,masterid) VALUES(GETDATE()," + Session["PID"].ToString() + "," + Session["CampaignId"].ToString() + ",'" + SqlQuote(Phone_No) + "','Already given on " + FunctionClassObj.DateToMDY(lastSentDate) + " for Campaign :" + SqlQuote(lastCampaignId) + "','Already Given'," + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + ")");
                        }
                        else
                        {
                            String response = ExecuteURLInBackground(System.Configuration.ConfigurationManager.AppSettings["Pay2AllPayNowUrl"] + "?api_token=" + api_token + "&number=" + Phone_No + "&amount=" + FunctionClassObj.StringToInt(dtCampaignDetails.Rows[0]["SAN_Loyalty_Amount"].ToString()));
                            // Error text from ExecuteURLInBackground normally lacks "payid", so it
                            // is written to the page.
                            if (response.Contains("payid"))
                            {
                                JsonData data = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonData>(response);
                                FunctionClassObj.ExecuteCommand("INSERT INTO Obvoza_My_India_Recharge(Log_Date,PID,CID,PHONE_NO,Amount,payid,operator_ref,status,txstatus_desc,message,MasterId) VALUES(GETDATE()," + Session["PID"].ToString() + "," + Session["CampaignId"].ToString() + ",'" + SqlQuote(Phone_No) + "'," + dtCampaignDetails.Rows[0]["SAN_Loyalty_Amount"].ToString() + ",'" + SqlQuote(data.payid) + "','" + SqlQuote(data.operator_ref) + "','" + SqlQuote(data.status) + "','" + SqlQuote(data.txstatus_desc) + "','" + SqlQuote(data.message) + "','" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + "')");
                            }
                            else
                            {
                                Response.Write(response);
                                // Returning here skips the window-closing script, so the error
                                // stays visible.
                                return;
                            }
                        }
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Obvoza_My_India_Recharge(Log_Date,PID,CID,PHONE_NO,message,status,masterid) VALUES(GETDATE()," + Session["PID"].ToString() + "," + Session["CampaignId"].ToString() + ",'" + SqlQuote(Phone_No) + "','Already given on " + FunctionClassObj.DateToMDY(lastSentDate) + "','Already Given'," + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + ")");
                    }
                }
            }
            else if (dtCampaignDetails.Rows.Count <= 0)
            {
                Response.Write("Loyalty not enabled in Campaign");
                return;
            }
            else if (Request.QueryString["MasterId"] == null)
            {
                Response.Write("master Id not provided");
                return;
            }
        }
        // Runs on postbacks and after every branch that does not return early.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }

    private static string SqlQuote(string value)
    {
        // Doubles each quote so the value stays inside a SQL string literal, for example O'Neil
        // becomes O''Neil; null is passed through.
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Json.NET fills these properties by name from the payment response.
    /// </summary>
    public class JsonData
    {
        public string payid { get; set; }
        public string operator_ref { get; set; }
        public string status { get; set; }
        public string txstatus_desc { get; set; }
        public string message { get; set; }
    }
    public string ExecuteURLInBackground(string URLString)
    {
        string sFileContents = string.Empty;
        StreamReader reader = null;
        try
        {

            // ServicePointManager is static, so this protocol choice applies to the whole process,
            // not only this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URLString);
            HttpWebResponse objWresponse = (HttpWebResponse)request.GetResponse();
            reader = new StreamReader(objWresponse.GetResponseStream());
            sFileContents = reader.ReadToEnd();
        }
        catch (Exception ex)
        {
            // The exception message is returned in place of a response body, so callers get text
            // either way.
            sFileContents = ex.Message;
        }
        finally
        {
            if (reader != null)
                reader.Close();
        }

        return sFileContents;

    }
}
