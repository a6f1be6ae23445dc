/*
 * Sends one call-status record to a fixed CRM web service. The call details come from the string
 * arguments, and optional customer fields are read from the dynamic json object. They are packed
 * into a percent-encoded GET query, the service's response text is read, and the MasterId is
 * logged through GenerateLog together with that response. On failure, the request URL and the
 * exception message are logged as well.
 */
using System;
using System.Data;
using System.Web.Configuration;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Security.Cryptography;
using System.Web.Security;
using AjaxControlToolkit.HTMLEditor;
using System.Web.UI.WebControls;
using System.Web.DynamicData;
using System.Web;
using Newtonsoft.Json.Linq;
using System.Web.UI;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Net.Http;
using Newtonsoft.Json.Converters;


public partial class DynamicAppAPI : System.Web.UI.Page
{
   
    /// <summary>
    /// Turns null into an empty string and percent-encodes anything else with Uri.EscapeDataString,
    /// so a value such as "A&amp;B c" becomes "A%26B%20c" and cannot break the query string.
    /// </summary>
    private static string Enc(object value)
    {
        return value == null ? "" : Uri.EscapeDataString(value.ToString());
    }

     public void pushdetailsNew(string logid,string userName,string phoneNo,string callStatus,string callbackTime,string Remarks,string userId,string MasterId,string PID,dynamic json,DataTable dtMaster,DataTable dtlog)
        {
        // Holds the optional query fragments, each starting with "&", so they can be appended
        // directly after the PID pair, e.g. Age 35 gives "&age=35".
        string param = "";
        string retunvalue = "";
        

            // Each optional field is added only when its json key is non-null, always in this
            // fixed order.
            if (@json["Customer_Name"] != null)
            {
                param += "&customerName=" + Enc(@json["Customer_Name"]);
            }
            if (@json["Age"] != null)
            {
                param += "&age=" + Enc(@json["Age"]);
            }
            if (@json["Premium"] != null)
            {
                param += "&premium=" + Enc(@json["Premium"]);
            }
            if (@json["Sum_Insured"] != null)
            {
                param += "&sumInsured=" + Enc(@json["Sum_Insured"]);
            }
            if (@json["Location"] != null)
            {
                param += "&location=" + Enc(@json["Location"]);
            }
            if (@json["Address"] != null)
            {
                param += "&address=" + Enc(@json["Address"]);
            }
            if (@json["mFamily_Size"] != null)
            {
                param += "&familySize=" + Enc(@json["mFamily_Size"]);
            }
            if (@json["mPrevious_Company"] != null)
            {
                param += "&previousCompany=" + Enc(@json["mPrevious_Company"]);
            }
            if (@json["mNew_Company"] != null)
            {
                param += "&newCompany=" + Enc(@json["mNew_Company"]);
            }
            if (@json["mPolicy_Status"] != null)
            {
                param += "&policyStatus=" + Enc(@json["mPolicy_Status"]);
            }
            if (@json["Medical_advercity"] != null)
            {
                param += "&Medical_advercity=" + Enc(@json["Medical_advercity"]);
            }
            if (@json["ALTERNATE_NO"] != null)
            {
                param += "&alternateNo=" + Enc(@json["ALTERNATE_NO"]);
            }
            if (@json["EMAIL_ID"] != null)
            {
                param += "&emailId=" + Enc(@json["EMAIL_ID"]);
            }
            // Remarks is read from json rather than from the Remarks argument, and it is always
            // sent, with an empty value when json has no Remarks.
            if (@json["Remarks"] != null)
            {
                param += "&Remarks=" + Enc(@json["Remarks"]);
            }
            else
            {
                param += "&Remarks=";
            }
        string url="";
        try
        {
            url = "http://partner-crm.example/WebService.asmx/insertcallstatus?logid="+Enc(logid)+"&userName="+Enc(userName)+"&phoneNo="+Enc(phoneNo)+"&callStatus="+Enc(callStatus)+"&callbackTime="+Enc(callbackTime)+"&PID="+Enc(PID)+param;
            HttpWebRequest myHttpWebRequest1 = (HttpWebRequest)WebRequest.Create(url);
            myHttpWebRequest1.ContentType = "application/x-www-form-urlencoded";
            myHttpWebRequest1.Method = "Get";
            myHttpWebRequest1.Host = "partner-crm.example";
            // Declares an empty body, since all data travels in the URL.
            myHttpWebRequest1.ContentLength = 0;
            // GetResponse throws a WebException when the server answers with an error status, so
            // that case goes to the catch block.
            HttpWebResponse myWebResponse1 = (HttpWebResponse)myHttpWebRequest1.GetResponse();
            using (StreamReader sr = new StreamReader(myWebResponse1.GetResponseStream()))
            {
                retunvalue = sr.ReadToEnd();
            }

            GenerateLog("MasterId :" + MasterId +" "+ retunvalue, "", userId);
        }
        catch (Exception ex)
        {
            // Nothing is rethrown. retunvalue is still empty if the failure happened before the
            // response was read, and the URL is included to show exactly what was sent.
            GenerateLog("MasterId :" + MasterId + " " + retunvalue + " url:" + url, "Error :"+ex.Message, userId);
        }
    }
    
}
