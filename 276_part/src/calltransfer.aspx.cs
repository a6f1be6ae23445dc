/*
 * Sends SMS messages for the call-transfer page, either through an external component or by
 * filling a URL template and reading the gateway's HTTP reply. Company_Setup flags decide whether
 * a message goes out at once and whether its text is URL-encoded. Every outcome, including
 * exceptions, comes back to the caller as a plain string. The class also holds data tables, a sort
 * fragment and a small data/message class, plus a fire-and-forget wrapper around a Firebase
 * notification call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Dynamic;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Script.Serialization;
using System.Net;

using BusLib.Configuration;
using System.Web.Services.Description;
using System.ComponentModel.Design;
using AjaxControlToolkit;
using System.Security.Cryptography.X509Certificates;
using BRALATRAClientApplication.DBManager;
using RestSharp;
using System.IO;

public partial class CallTransfer : MyDataPage
{
    private DataTable dtProcessMaster_Act = new DataTable();

    public new string SendSMS1(string APIString, string phoneNo, string SMS)
    {
        // If any Company_Setup row has Instant_SMS at zero or null, no gateway is contacted and
        // the caller only gets the literal "SMS Queued".
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Instant_SMS=0 OR Instant_SMS IS NULL") == 1)
        {
            return "SMS Queued";
        }

        string result = string.Empty;
        StreamReader objReader = null;
        try
        {
            if (APIString.ToLower().Contains("##custom##"))
            {
                string[] lVal = APIString.Split(';');

                // The second ';' segment must be "name=value". For "##custom##;processid=7", pIDs
                // is ["processid","7"], so "7" is passed on. Any other shape leaves result empty.
                if (APIString.ToLower().Contains("processid"))
                {
                    string[] pIDs = lVal[1].Split('=');

                    if (pIDs.Length == 2)
                    {
                        ELVAROExternalCode.ELVAROExternalCode objapi = new ELVAROExternalCode.ELVAROExternalCode();
                        result = objapi.SendSMS(phoneNo, SMS, pIDs[1]);
                    }
                }
            }
            else if (string.IsNullOrEmpty(APIString) && string.IsNullOrEmpty(phoneNo))
            {
                result = "Invalid API String or Phone No";
            }
            else
            {
                // The SIM port comes from the agent's row, or from the user's row when there is no
                // agent name. With a port of "2", "SIM_NO=0" becomes "SIM_NO=2".
                if (APIString.Contains("##AgentName##"))
                {
                    String agentName = "";
                    String modemPort = "0";

                    MyDataPage final = new MyDataPage();
                    agentName = final.pAgent_Name;

                    if (string.IsNullOrEmpty(agentName))
                    {
                        agentName = final.pUser_Name;
                        modemPort = FunctionClassObj.ExecuteScalarString("SELECT uGSM_SMS_PORT FROM User_Master WHERE User_Name='" + (agentName ?? "").Replace("'", "''") + "'");
                    }
                    else
                    {
                        modemPort = FunctionClassObj.ExecuteScalarString("SELECT aGSM_SMS_PORT FROM Admin_Agent_Master WHERE Agent_Name='" + agentName.Replace("'", "''") + "'");
                    }

                    APIString = APIString.Replace("SIM_NO=0", "SIM_NO=" + FunctionClassObj.StringToInt(modemPort).ToString()).Replace("##AgentName##", "SANSMS");
                }
                string sFinalStr = "";

                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Encode_SMS_String=1") > 0)
                {
                    // Placeholder {0} receives phoneNo and {1} the message text, URL-encoded only
                    // when Encode_SMS_String is 1.
                    sFinalStr = string.Format(APIString, phoneNo, System.Web.HttpUtility.UrlEncode(SMS));
                }
                else
                {
                    sFinalStr = string.Format(APIString, phoneNo, SMS);
                }

                // This sets process-wide protocol flags, so it affects every later request in the
                // application domain, not just this one.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3
                                       | System.Net.SecurityProtocolType.Tls
                                       | System.Net.SecurityProtocolType.Tls11
                                       | System.Net.SecurityProtocolType.Tls12;

                HttpWebRequest objRequest = (HttpWebRequest)System.Net.WebRequest.Create(sFinalStr);
                HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();

                objReader = new StreamReader(objResponse.GetResponseStream());
                // The gateway's response body is returned unchanged as the result.
                result = objReader.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            // An error message is returned like a gateway reply, so callers cannot tell the two
            // apart by type.
            result = ex.Message;
        }
        finally
        {
            // Closing the reader also closes the response stream it wraps.
            if (objReader != null)
                objReader.Close();
        }

        return result;
    }

    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    /// <summary>
    /// Sort fragment that orders rows by fewest attempts first, then by SrNo.
    /// </summary>
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    private string sHangupCauseCode = "";

    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Because this is async void, callers cannot await it, and exceptions from the notification
    /// call are not returned to them.
    /// </summary>
    async void StartFirebaseNotification()
    {
        await SendNotificationFromFirebaseCloud();
    }
}
