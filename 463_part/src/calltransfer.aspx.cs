/*
 * Backs a call-transfer page with a session-enabled web method that redials a customer. If no
 * phone number is passed, it looks up the session's number through an external JSON service over
 * HTTP POST and logs every request and reply to IM_GetActulaNo_Api_Log. It sets the CRM state to a
 * manual outbound call only when the cdr table shows a short agent-ended call for the given CRM
 * id. It returns "success", "OOR" or "PNF".
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class Calltransfer1 : MyDataPage
{
    public static string GetCallBackNoFromJalrabex(string PhoneNo)
    {
        string response ="",JSONRequest ="", destination = "";
        FunciotnClass fn = new FunciotnClass();
        try
        {
            // This sets the protocol for the whole app domain, so later requests from other code
            // also use TLS 1.2.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["JalrabexActualNumberUrl"]);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
           
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                var requestData = new
                {
                    MobileNo = PhoneNo,
                    CompanyId = "YOUR_COMPANY_ID"
                };
                JSONRequest = JsonConvert.SerializeObject(requestData);

                streamWriter.Write(JSONRequest);
                streamWriter.Flush();
            }

            // GetResponse throws on a non-success HTTP status; the catch then stores the message
            // and the method returns "".
            var response122 = httpWebRequest.GetResponse();
            using (StreamReader objStreamReader = new StreamReader(response122.GetResponseStream()))
            {
                response = objStreamReader.ReadToEnd();
                response122.Close();
                dynamic item = JsonConvert.DeserializeObject(response);
                // Only a CODE of "200" gives a number; any other reply leaves destination as "".
                if (item.CODE != null)
                {
                    if (item.CODE.ToString() == "200")
                    {
                        destination = item.ACTUAL_NUMBER.ToString();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            response = ex.Message;

        }
        finally
        {
            // This runs in finally, so failed calls are logged too; JSONRequest stays "" if the
            // failure came before serialization.
            fn.ExecuteCommand("INSERT INTO IM_GetActulaNo_Api_Log(PhoneNo,LogDate,Request,Resp)values('" + SqlText(PhoneNo) + "',GETDATE(),'" + SqlText(JSONRequest) + "','" + response.Replace("'", "''") + "')");
        }

        return destination;
    }



    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string RedialImNo(string sExtentionNo, string PhoneNo, string AgentName, string Pid, string CampaignId, string CRMUID)
    {
        if (string.IsNullOrEmpty(PhoneNo))
        {
            // This needs Session["Phone_No"] to be set, or ToString throws.
            PhoneNo = GetCallBackNoFromJalrabex(HttpContext.Current.Session["Phone_No"].ToString());
        }

        if (PhoneNo != "")
        {
            FunciotnClass fn = new FunciotnClass();

            // Any cdr row for this CRM id with Reason 'agent' and durn at most .15 allows the
            // redial.
            if (fn.ExecuteScalar("select 1 from cdr where cCrm_unique_ID='" + SqlText(CRMUID) + "' and durn<=.15 and Reason='agent' order by auto_e_no desc") == 1)
            {
                fn.ExecuteCommand("UpdateCRMState 'Manual','" + SqlText(sExtentionNo) + "','" + SqlText(PhoneNo) + "','','" + SqlText(AgentName) + "'," + SqlNumberOrNull(Pid) + "," + SqlNumberOrNull(CampaignId) + ",'',0,'Out'");
                return "success";
            }
            else
            {
                return "OOR";
            }
        }
        else
        {
            return "PNF";
        }
    }

    private static string SqlText(string value)
    {
        // Null becomes "", and quotes are doubled: "O'Neil" becomes "O''Neil".
        return value == null ? "" : value.Replace("'", "''");
    }

    private static string SqlNumberOrNull(string value)
    {
        long number;
        // "42" gives 42; "abc", "" or null give unquoted NULL, so the procedure gets SQL NULL.
        return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
    }

}
