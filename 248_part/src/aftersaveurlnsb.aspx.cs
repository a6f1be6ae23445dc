/*
 * Handles a page request by reading the MasterId and Disposition query values and, for the
 * dispositions Positive, Negative or Hold, sending the latest call result for that master id to
 * the URL configured as NsbDialerSyncUrl. Each outgoing URL is first stored in InsertURL, then
 * requested, and its row is updated with the outcome and a short response text. ExecuteUrl then
 * requests again every stored URL still marked with status 0. The page ends by writing its results
 * and registering a script that closes the browser window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Net;
using System.IO;



public partial class aftersaveurlnsb : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the one joined master and log row that Page_Load reads every sync value from.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Filled by ExecuteUrl with the InsertURL rows still waiting to be sent.
    /// </summary>
    DataTable dtMain = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A missing MasterId or Disposition writes an error and returns before the close
            // script is registered.
            if (Request.QueryString["MasterId"] != null)
            {
                MasterId = Request.QueryString["MasterId"].ToString();
            }
            else
            {
                Response.Write("Error : Master Id Required");
                MasterId = "0";
                return;
            }
            if (Request.QueryString["Disposition"] != null)
            {
                Disposition = Request.QueryString["Disposition"].ToString();
            }
            else
            {
                Response.Write("Error : Disposition Required");
                Disposition = "";
                return;
            }
            // Any other disposition skips the sync and goes straight to the pause and close script
            // below.
            if (Request.QueryString["Disposition"].ToString() == "Positive" || Request.QueryString["Disposition"].ToString() == "Negative" || Request.QueryString["Disposition"].ToString() == "Hold")
            {

                // Takes the newest log row by start_time, leaving out rows whose callstatus is
                // null or 'Missed'; no row gives "Record Not Found !!".
                dtTemp = FunciotnClassObj.Query("SELECT TOP 1 Process_17_Master.Phone_No Phone_No,agent_name,CUSTOMER_NO,Start_Time,CallStatus,HLD,Negative,no_Of_Attempt_master, Remarks,Appid FROM Process_17_Master  JOIN Process_17_Log ON Process_17_Log.Master_id=Process_17_Master.master_ID where Process_17_Master.master_ID = @MasterId and callstatus is not null and callstatus !='Missed' order by start_time desc", new SqlParameter("@MasterId", MasterId));
                if (dtTemp.Rows.Count > 0)
                {
                    // Every value is URL-encoded, so a Phone_No of "98 76" is sent as
                    // CallerNo=98+76.
                    string sUrl = System.Configuration.ConfigurationManager.AppSettings["NsbDialerSyncUrl"] + "?CallerNo=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Phone_No"].ToString()) + "&LoginName=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Agent_name"].ToString()) + "&MOBILENO=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["CUSTOMER_NO"].ToString()) + "&calldate=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Start_Time"].ToString()) + "&callStatus=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["CallStatus"].ToString()) + "&HoldRemark=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["HLD"].ToString()) + "&NegativeRemark=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Negative"].ToString()) + "&Attempt=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["no_Of_Attempt_master"].ToString()) + "&Remark=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Remarks"].ToString()) + "&Appid=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Appid"].ToString()) + "";
                    string id = "0";
                    // The row is stored before the request so the URL is kept even if the request
                    // fails; SCOPE_IDENTITY returns the new ID that the UPDATE below uses.
                    id = FunciotnClassObj.ExecuteScalarString("INSERT INTO InsertURL (Url,CustMbNo,InwardStatus) Values('" + sUrl.Trim().Replace("'", "''") + "','" + dtTemp.Rows[0]["CUSTOMER_NO"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[0]["CallStatus"].ToString().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                    Response.Write(sUrl);
                    string returnValue = String.Empty;
                    StreamReader objReader = null;
                    string sWebAddress = sUrl;
                    bool AcceptUrl = false;
                    // Any exception, such as a network error or a WebException from an error
                    // status, counts as a failed hit and its message becomes the stored text.
                    try
                    {
                        HttpWebRequest objHttpWebRequest = (HttpWebRequest)WebRequest.Create(sWebAddress);
                        HttpWebResponse objHttpWebResponse = (HttpWebResponse)objHttpWebRequest.GetResponse();
                        objReader = new StreamReader(objHttpWebResponse.GetResponseStream());
                        returnValue = objReader.ReadToEnd();
                        AcceptUrl = true;
                    }
                    catch (Exception ex)
                    {
                        AcceptUrl = false;
                        returnValue = ex.Message;
                    }
                    finally
                    {
                        // Runs after success or failure; a response containing "Saved" is reduced
                        // to that word before it is stored.
                        if (returnValue.Contains("Saved"))
                        {
                            returnValue = "Saved";
                        }
                        if (returnValue.Contains("Already Saved"))
                        {
                            returnValue = "Already Saved";
                        }
                        // The bool is written as the text True or False, single quotes are removed
                        // from the message, and InwardStatus takes the raw Disposition value, one
                        // of the three checked above.
                        FunciotnClassObj.ExecuteCommand("UPDATE InsertURL SET URL_HIT_STATUS='" + AcceptUrl + "',error_msg='" + FunciotnClassObj.SubString(returnValue.Trim().Replace("'", ""), 0, 15).Trim() + "',CustMbNo='" + dtTemp.Rows[0]["CUSTOMER_NO"].ToString().Replace("'", "''") + "',InwardStatus='" + Request.QueryString["Disposition"].ToString() + "' WHERE ID = '" + id + "'");
                        // May also send URLs left unsent by earlier requests, and this row again
                        // if its status reads as 0.
                        ExecuteUrl();
                    }
                    Response.Write(returnValue);
                    // Waits one second before the close script is registered.
                    System.Threading.Thread.Sleep(1000);
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                }
                else
                {
                    Response.Write("Record Not Found !!");
                }


            }
            System.Threading.Thread.Sleep(1000);
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
    }
    /// <summary>
    /// Sends every InsertURL row whose URL_HIT_STATUS is 0 again and records each outcome the same
    /// way Page_Load does.
    /// </summary>
    void ExecuteUrl()
    {
        dtMain = FunciotnClassObj.GetData("SELECT URL,ID FROM InsertURL WHERE URL_HIT_STATUS=0");

        for (int i = 0; dtMain.Rows.Count > i; i++)
        {
            string returnValue = String.Empty;
            StreamReader objReader = null;
            string sWebAddress = dtMain.Rows[i]["URL"].ToString();
            bool AcceptUrl = false;
            try
            {
                HttpWebRequest objHttpWebRequest = (HttpWebRequest)WebRequest.Create(sWebAddress);
                // Each request closes its connection instead of keeping it open for the next row
                // in the loop.
                objHttpWebRequest.KeepAlive = false;
                HttpWebResponse objHttpWebResponse = (HttpWebResponse)objHttpWebRequest.GetResponse();
                objReader = new StreamReader(objHttpWebResponse.GetResponseStream());
                returnValue = objReader.ReadToEnd();
                AcceptUrl = true;
            }
            catch (Exception ex)
            {
                AcceptUrl = false;
                returnValue = ex.Message;
            }
            finally
            {
                if (returnValue.Contains("Saved"))
                {
                    returnValue = "Saved";
                }
                if (returnValue.Contains("Already Saved"))
                {
                    returnValue = "Already Saved";
                }
                // Unlike the update in Page_Load, only the status and message change, and the row
                // is found by its ID.
                FunciotnClassObj.ExecuteCommand("UPDATE InsertURL SET URL_HIT_STATUS='" + AcceptUrl + "',error_msg='" + FunciotnClassObj.SubString(returnValue.Trim().Replace("'", ""), 0, 15).Trim() + "' WHERE ID = '" + dtMain.Rows[i]["ID"].ToString() + "'");
            }
        }
    }
    /// <summary>
    /// Set from the query string at the start of Page_Load.
    /// </summary>
    private string MasterId;
    private string Disposition;
}
