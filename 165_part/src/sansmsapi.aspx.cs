/*
 * Sends one SMS per request: validates the PId, phoneNo and Msg query values, loads that process's
 * Authentication_String, appends every other query pair to it, sends via SendSMS, logs the attempt
 * and writes a text result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class SANSMSAPI : System.Web.UI.Page
{
    private FunciotnClass FunciotnClassObj = new FunciotnClass();
    private string sResult = "";


    protected void Page_Load(object sender, EventArgs e)
    {
        string sPID = Convert.ToString(Request.QueryString["PId"]);
        string sPhoneNo = Convert.ToString(Request.QueryString["phoneNo"]);
        string sMsg = Convert.ToString(Request.QueryString["Msg"]);

        // Checked in this order, so a request lacking both phoneNo and Msg reports only the phone
        // error.
        if (string.IsNullOrEmpty(sPhoneNo))
        {
            sResult = "A valid phone no required.";
        }
        else if (string.IsNullOrEmpty(sMsg))
        {
            sResult = "A valid message required.";
        }
        else if (string.IsNullOrEmpty(sPID))
        {
            sResult = "Invalid process id.";
        }
        else
        {
            // Decoded and stripped of its leading '?' so the pairs can be split by hand.
            string sQS = Server.UrlDecode(Request.Url.Query);
            sQS = sQS.Substring(1);
            string[] saQS = sQS.Split('&');
            string sURLTemplet = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["PId"])) + "'");

            if (!string.IsNullOrEmpty(sURLTemplet))
            {
                for (int i = 0; i < saQS.Length; i++)
                {
                    string[] sasaQS = saQS[i].Split('=');

                    // Keys are matched case-insensitively; e.g. ?PId=3&phoneNo=1&Msg=x&sender=AB
                    // appends only &sender=AB to the template.
                    if ((sasaQS[0].ToString().ToUpper() != "PID") && (sasaQS[0].ToString().ToUpper() != "PHONENO") && (sasaQS[0].ToString().ToUpper() != "MSG"))
                    {
                        sURLTemplet = sURLTemplet + "&" + saQS[i];
                    }
                }

               sResult = FunciotnClassObj.SendSMS(sURLTemplet, sPhoneNo, sMsg);
               FunciotnClassObj.generateSMSLog(sPhoneNo, sMsg, sResult, "SMSAPI", sPID, 0);
            }
            else
            {
                sResult = "Process API not configured.";
            }
        }

        // Every branch reaches here, so the caller always gets one line: an error message or
        // SendSMS's result.
        Response.Write(sResult);
    }
}
