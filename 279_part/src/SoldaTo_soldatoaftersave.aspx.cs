/*
 * Closes a popup page after a call record is saved, first reporting the call's outcome to an
 * external HTTP API when the process settings ask for it. Page_Load loads the newest joined
 * master/log row for the given master id into dtr and reads two flags from the Process table. It
 * then calls pushdetails or pushdetailsNew, and each of those reads dtr, so dtr must be filled
 * before either runs. Each push builds a GET query string from the row's columns and sends it.
 * GenerateLog writes the response, or the URL and exception message, into a log table.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net;
using System.IO;

public partial class SoldaTo_soldatoaftersave : System.Web.UI.Page
{
    /// <summary>
    /// Holds the single newest master/log row for the requested master id; both push methods read
    /// Rows[0] from it, so they depend on Page_Load having filled it first.
    /// </summary>
    private DataTable dtr;
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        long masterIdValue;
        // The PID must be non-empty letters, digits or underscores, and masterId must parse as a
        // long; if either check fails, no query or push runs and the page still closes.
        if (Request.QueryString["masterId"] != null && IsSafeIdentifier(Request.QueryString["PID"]) && long.TryParse(Request.QueryString["masterId"], out masterIdValue))
        {
            // TOP 1 with ORDER BY LOG_ID DESC keeps only the latest log entry for this master; the
            // * also brings in CallStatus, Agent_name, Duration and the optional columns the push
            // methods look for.
            dtr = FunctionClassObj.GetData("SELECT TOP 1 SAN_Unique_Id AppId,SAN_Caller_Name ID,* FROM Process_" + Request.QueryString["PID"]+ "_Master PM JOIN Process_" + Request.QueryString["PID"] + "_Log PL ON PM.Master_Id=PL.Master_Id WHERE PM.Master_Id=" + Request.QueryString["masterId"] + " ORDER BY LOG_ID DESC");
            DataTable dtpahget = FunctionClassObj.GetData("select auto_save,Dial_Randomly from Process where Pid='" + Request.QueryString["PID"] + "'");
            // Rows[0] expects a Process row for this PID.
            bool autosave = FunctionClassObj.StringToBoolean(dtpahget.Rows[0]["auto_save"].ToString());
            bool isdialrandomly = FunctionClassObj.StringToBoolean(dtpahget.Rows[0]["Dial_Randomly"].ToString());
            // auto_save takes precedence, and the dial-randomly push is considered only when
            // auto_save is false.
            if (autosave)
            {
                // Reading "MasterId" gives the same value as "masterId", because query-string
                // lookups ignore case.
                pushdetails(Request.QueryString["PID"], Request.QueryString["MasterId"]);
            }
            else if (isdialrandomly && dtr.Rows[0]["CallStatus"].ToString() == "Transfer To Team Leader")
            {
                pushdetailsNew();
            }
        }
        // Waits one second, then emits script that closes the browser window; this runs whether or
        // not any push happened.
        System.Threading.Thread.Sleep(1000);
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }

    /// <summary>
    /// Returns true only for a non-empty string made of letters, digits or '_'; for example "12_A"
    /// passes and "12-A" fails. char.IsLetterOrDigit also accepts non-ASCII letters.
    /// </summary>
    private static bool IsSafeIdentifier(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        foreach (char ch in value)
        {
            if (!char.IsLetterOrDigit(ch) && ch != '_')
            {
                return false;
            }
        }
        return true;
    }

    public void pushdetails(string PID, string MasterId)
    {
        string responsees = "";
        string callbackdate = "";
        string callbacktime = "";
        string url = "";
        string Callreturndatetime = "";
        string remark = "";
        try
        {
            Callreturndatetime = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_time from campaign_" + PID + "_mapping where customer_id=" + dtr.Rows[0]["Master_Id"].ToString() + "");
            // Uses the "Remarks" column if present, otherwise "Remark"; with neither, an empty
            // remark is sent.
            if (dtr.Columns.Contains("Remarks"))
            {
                remark = dtr.Rows[0]["Remarks"].ToString();
            }
            else if (dtr.Columns.Contains("Remark"))
            {
                remark = dtr.Rows[0]["Remark"].ToString();
            }

            // A value of 10 characters or fewer is treated as having no callback time, so
            // followupdate and folowuptime go out empty. A longer value is split at its first
            // space into a date part, which is reformatted by DateToMDY, and a time part.
            if (Callreturndatetime.Length > 10)
            {
                string[] afget = Callreturndatetime.Split(' ');
                callbackdate = FunctionClassObj.DateToMDY(afget[0]);
                callbacktime = afget[1];
            }
            url = System.Configuration.ConfigurationManager.AppSettings["SoldaToApiUrl"] + "insertresponse?appid=" + dtr.Rows[0]["AppId"].ToString() + "&id=" + dtr.Rows[0]["Id"].ToString() + "&status=" + dtr.Rows[0]["CallStatus"].ToString() + "&followupdate=" + callbackdate + "&folowuptime=" + callbacktime + "&remarks=" + remark + "&userid=" + dtr.Rows[0]["Agent_name"].ToString() + "&callduration=" + dtr.Rows[0]["Duration"].ToString() + "&recording_url=";
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "Get";
            // Sets the Host header to the host and port of the built URL.
            request.Host = request.RequestUri.Authority;
            request.ContentLength = 0;
            // GetResponse throws a WebException on error status codes, and the catch below then
            // logs it.
            var response = (HttpWebResponse)request.GetResponse();
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                responsees = streamReader.ReadToEnd();
            }
           
            GenerateLog("MasterId :" + MasterId + " " + responsees, "",dtr.Rows[0]["Agent_name"].ToString());
        }
        catch (Exception ex)
        {
            // On failure, logs the request URL in place of a response, together with the exception
            // message.
            GenerateLog("MasterId :" + MasterId + " " + url, "Error :" + ex.Message,dtr.Rows[0]["Agent_name"].ToString());
        }
    }
    public void pushdetailsNew()
    {
        // Unlike pushdetails, the call-again time is sent exactly as stored, without splitting or
        // reformatting.
        string Callreturndatetime = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_time from campaign_" + Request.QueryString["PID"] + "_Mapping where customer_id=" + dtr.Rows[0]["Master_Id"].ToString() + "");
        string extramti = "";
        string responsees = "";
        // Each optional field is appended only when the joined row has that column, so the query
        // string differs between processes with different table layouts.
        if (dtr.Columns.Contains("Customer_Name"))
        {
            extramti += "&customerName=" + dtr.Rows[0]["Customer_Name"].ToString();
        }
        if (dtr.Columns.Contains("Age"))
        {
            extramti += "&age=" + dtr.Rows[0]["Age"].ToString();
        }
        if (dtr.Columns.Contains("Premium"))
        {
            extramti += "&premium=" + dtr.Rows[0]["Premium"].ToString();
        }
        if (dtr.Columns.Contains("Sum_Insured"))
        {
            extramti += "&sumInsured=" + dtr.Rows[0]["Sum_Insured"].ToString();
        }
        if (dtr.Columns.Contains("Location"))
        {
            extramti += "&location=" + dtr.Rows[0]["Location"].ToString();
        }
        if (dtr.Columns.Contains("Address"))
        {
            extramti += "&address=" + dtr.Rows[0]["Address"].ToString();
        }
        if (dtr.Columns.Contains("mFamily_Size"))
        {
            extramti += "&familySize=" + dtr.Rows[0]["mFamily_Size"].ToString();
        }
        if (dtr.Columns.Contains("mPrevious_Company"))
        {
            extramti += "&previousCompany=" + dtr.Rows[0]["mPrevious_Company"].ToString();
        }
        if (dtr.Columns.Contains("mNew_Company"))
        {
            extramti += "&newCompany=" + dtr.Rows[0]["mNew_Company"].ToString();
        }
        if (dtr.Columns.Contains("mPolicy_Status"))
        {
            extramti += "&policyStatus=" + dtr.Rows[0]["mPolicy_Status"].ToString();
        }
        if (dtr.Columns.Contains("Medical_advercity"))
        {
            extramti += "&Medical_advercity=" + dtr.Rows[0]["Medical_advercity"].ToString();
        }
        if (dtr.Columns.Contains("ALTERNATE_NO"))
        {
            extramti += "&alternateNo=" + dtr.Rows[0]["ALTERNATE_NO"].ToString();
        }
        if (dtr.Columns.Contains("EMAIL_ID"))
        {
            extramti += "&emailId=" + dtr.Rows[0]["EMAIL_ID"].ToString();
        }
        // Remarks is always sent, empty when the column is absent.
        if (dtr.Columns.Contains("Remarks"))
        {
            extramti += "&Remarks=" + dtr.Rows[0]["Remarks"].ToString();
        }
        else
        {
            extramti += "&Remarks=";
        }
        string url="";
        try
        {
            // logid is the Log_Id of the newest log row selected in Page_Load.
            url = System.Configuration.ConfigurationManager.AppSettings["SoldaToApiUrl"] + "insertcallstatus?logid=" + dtr.Rows[0]["Log_Id"].ToString() + "&userName=" + dtr.Rows[0]["Agent_Name"].ToString() + "&phoneNo=" + dtr.Rows[0]["Phone_No"].ToString() + "&callStatus=" + dtr.Rows[0]["CallStatus"].ToString() + "&callbackTime=" + Callreturndatetime + "&PID=" + Request.QueryString["PID"] + extramti;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "Get";
            request.Host = request.RequestUri.Authority;
            request.ContentLength = 0;
            var response = (HttpWebResponse)request.GetResponse();
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                responsees = streamReader.ReadToEnd();
            }
          
            GenerateLog("MasterId :" + Request.QueryString["MasterId"] + " " + responsees, "",dtr.Rows[0]["Agent_Name"].ToString());
        }
        catch (Exception ex)
        {
            // responsees is still empty unless the failure came after the body was read; the URL
            // is appended so the failed request can be traced.
            GenerateLog("MasterId :" + Request.QueryString["MasterId"] + " " + responsees +" url:"+url, "Error :" + ex.Message, dtr.Rows[0]["Agent_name"].ToString());
        }
    }

    /// <summary>
    /// Static, so it creates its own helper instance rather than using the page's field.
    /// </summary>
    public static void GenerateLog(string msg, string error,string AgentName)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        // Messages longer than 1000 characters keep their first 999, and errors longer than 500
        // keep their first 499; a 1200-character message is stored as its first 999 characters.
        if (msg.Length > 1000)
        {
            msg = msg.Substring(0, 999);
        }
        if (error.Length > 500)
        {
            error = error.Substring(0, 499);
        }
        // Single quotes are removed, not escaped, so "don't" is stored as "dont"; a null agent
        // name is stored as an empty string.
        FunctionClassObj.ExecuteCommand("INSERT INTO SoldaTo_Api_Log(Log_Date,Request,Response,AgentName)VALUES(GETDATE(),'" + msg.Replace("'", "") + "','" + error.Replace("'", "") + "','"+(AgentName ?? "").Replace("'", "")+"')");
    }
}
