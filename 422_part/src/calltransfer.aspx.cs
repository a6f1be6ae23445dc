/*
 * Code-behind for a call-transfer page that sends a four-digit OTP by SMS for an EMI booking and
 * records each attempt. The send button's handler checks the form, reuses a recent OTP or makes a
 * new one, builds the gateway URL and passes it to SendSMS1. SendSMS1 either reports the message
 * as queued or calls the gateway over HTTP, turning its reply or any exception into the returned
 * text. The caller compares that text with an exact success message. The ToolTip of btncallARIAPi1
 * carries the ID of the last logged row between postbacks, which is how a resend finds the earlier
 * OTP.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Checks run in a fixed order: card digits, tenure, EMI, booked amount, language, then
    /// confirmation. The first one that fails shows a message, moves focus to that control and
    /// stops, so nothing is sent or logged.
    /// </summary>
    void SendCPPOPT()
    {
       
        try
        {
            if (((TextBox)Page.FindControl("Last_4_digits_of_Card_number")).Text == "")
            {
                DisplayMessage("Last 4 digits of Card number Required");
                ((TextBox)Page.FindControl("Last_4_digits_of_Card_number")).Focus();
                return;
            }
            if (((TextBox)Page.FindControl("Tenure")).Text == "")
            {
                DisplayMessage("Tenure reqired");
                ((TextBox)Page.FindControl("Tenure")).Focus();
                return;
            }
            if (((TextBox)Page.FindControl("EMI")).Text == "")
            {
                DisplayMessage("EMI OFFERED reqired");
                ((TextBox)Page.FindControl("EMI")).Focus();
                return;
            }

            if (((TextBox)Page.FindControl("Booked_Amount")).Text == "")
            {
                DisplayMessage("Booked AMT reqired");
                ((TextBox)Page.FindControl("Booked_Amount")).Focus();
                return;
            }
            // Index 0 is treated as the unselected placeholder, so a real language must be chosen.
            if (((DropDownList)Page.FindControl("IVR_Lang")).SelectedIndex <= 0)
            {
                DisplayMessage("IVR Language required.");
                ((DropDownList)Page.FindControl("IVR_Lang")).Focus();
                return;
            }
            if (((DropDownList)Page.FindControl("Are_You_Sure_want_to_send_OTP")).SelectedValue != "Yes")
            {
                DisplayMessage("Are You Sure want to send OTP reqired");
                ((DropDownList)Page.FindControl("Are_You_Sure_want_to_send_OTP")).Focus();
                return;
            }

            string emi = ((TextBox)Page.FindControl("EMI")).Text;
            string cardDigit = ((TextBox)Page.FindControl("Last_4_digits_of_Card_number")).Text;
            string tenure = ((TextBox)Page.FindControl("Tenure")).Text;
            string BookeAmt = ((TextBox)Page.FindControl("Booked_Amount")).Text;
            string lang = ((DropDownList)Page.FindControl("IVR_Lang")).SelectedValue;
            string message = "";
            string apiStr = "";
            string logVal = "";
            string id = "";
            string otpNo = "";
            // A non-empty ToolTip holds the row ID of an earlier send. The stored OTP is reused
            // only if that row was logged in the last 30 minutes, so a resend inside that window
            // gives the customer the same code.
            if (btncallARIAPi1.ToolTip != "")
            {
                otpNo = FunctionClassObj.ExecuteScalarString("select OTP from BTonEMI_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(btncallARIAPi1.ToolTip) + " AND LOG_Date>DATEADD(MINUTE,-30,GETDATE())");
            }

            if (otpNo == "")
            {
                byte[] randomBytes = new byte[4];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(randomBytes);
                }
                // Modulo 8999 gives 0 to 8998, so the OTP ranges from 1000 to 9998 and always has
                // four digits. For example, a random value of 20000 gives 20000 % 8999 = 2002, so
                // the OTP is 3002.
                int num = 1000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 8999);
                otpNo = num.ToString();
            }

            // This value is passed to SendSMS1 as its SMS argument, where string.Format puts it
            // into the {1} templateId placeholder of the URL.
            id = "3617";

            // The {0} and {1} placeholders are left for SendSMS1 to fill with the phone number and
            // template ID. The OTP, EMI and card digits are joined with "::" into the param value.
            apiStr = System.Configuration.ConfigurationManager.AppSettings["ZenbezaSmsUrl"] + "?longSms=1&usr=sms.account@mail.example&pwd=YOUR_PASSWORD&mobileNo={0}&senderId=SENDER&urf=&templateId={1}&param=" + otpNo + "::" + emi + "::" + cardDigit;
            message = SendSMS1(apiStr, FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()), id);
            // The SMS log entry is written whatever the send result was, including "SMS Queued" or
            // an error text.
            FunctionClassObj.generateSMSLog(FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()), id.Replace("'", "''"), message.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
            // The attempt is inserted on every pass that gets this far, whether or not the send
            // worked. SCOPE_IDENTITY returns the new row's ID, which becomes the ToolTip value for
            // a later resend.
            logVal = FunctionClassObj.ExecuteScalarString("INSERT INTO BTonEMI_IVR_OTP_Confirmation(LOG_Date,CRMUID,MasterId,OTP,EMI_Tenure,Amount,ExtNo,PhoneNo,AgentName,EMI,CardLastFourDigit,IVR_Lang) VALUES(GETDATE(),'" + lblCRM_Unique_ID.Text.Replace("'", "''") + "','" + FunctionClassObj.StringToInt(Master_Id.Text) + "','" + otpNo + "','" + tenure.Replace("'", "''") + "','" + BookeAmt.Replace("'", "''") + "','" + txtExtensionNo.Text.Replace("'", "''") + "','" + Phone_No.Text.Trim().Replace("'", "''") + "','" + lblagentName.Text.Replace("'", "''") + "','" + emi.Replace("'", "''") + "','" + cardDigit.Replace("'", "''") + "','" + lang.Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");

            // The comparison matches only the exact text that SendSMS1 returns when the gateway
            // reply contains "sent". A queued or failed result falls through to the else branch.
            if (message == "SMS has been sent successfully.")
            {
                if (btncallARIAPi1.ToolTip == "")
                {
                    DisplayMessage(message);
                }
                else
                {
                    DisplayMessage("SMS has been sent again successfully.");
                }
                // The send button is disabled only after a successful send.
                btnSendOtp.Enabled = false;
                btnSendOtp.CssClass = "btn btn-disabled btn-xs";
               
            }
            else
            {
                DisplayMessage(message);
            }
            // The ToolTip is updated even after a failed send, so the next click looks up this
            // newest row.
            btncallARIAPi1.ToolTip = logVal;
        }
        catch (Exception ex)
        {
            DisplayMessage("BTonEMI API Error2:" + ex.Message);
        }
    }

    protected void btnSendOtp_Click(object sender, EventArgs e)
    {
        SendCPPOPT();
    }

    public string SendSMS1(string APIString, string phoneNo, string SMS)
    {
        // When the company setup has instant SMS off or unset, nothing is sent and the caller gets
        // "SMS Queued".
        if(FunctionClassObj.ExecuteScalar ("SELECT 1 FROM Company_Setup WHERE Instant_SMS=0 OR Instant_SMS IS NULL")==1)
        {
            return "SMS Queued";
        }
        string sendResult = string.Empty;
        StreamReader reader = null;
        try
        {
            // A ##custom## string is sent through SANExternalCode instead of HTTP. It must contain
            // "processid", and its second ';' segment must split into exactly two parts on '='.
            // Otherwise sendResult stays empty.
            if (APIString.ToLower().Contains("##custom##"))
            {
                string[] str = APIString.Split(';');
                if (APIString.ToLower().Contains("processid"))
                {
                    string[] processIDStr = str[1].Split('=');
                    if (processIDStr.Length == 2)
                    {
                        SANExternalCode.SANExternalCode sanExcode = new SANExternalCode.SANExternalCode();
                        sendResult = sanExcode.SendSMS(phoneNo, SMS, processIDStr[1]);
                    }
                }
            }
            else
            {
                // This returns early only when both the URL and the phone number are empty.
                if (string.IsNullOrEmpty(APIString) && string.IsNullOrEmpty(phoneNo))
                {
                    sendResult = "Invalid API String or Phone No";
                    return sendResult;
                }
                // The agent's GSM port replaces SIM_NO=0. If there is no agent name, the user's
                // port is read from User_Master instead, and StringToInt turns the looked-up value
                // into a number.
                if (APIString.Contains("##AgentName##"))
                {
                    string sSIM_ID = "";
                    string userName = "0";
                    MyDataPage myDataPageObj = new MyDataPage();
                    sSIM_ID = myDataPageObj.pAgent_Name;
                    if (string.IsNullOrEmpty(sSIM_ID))
                    {
                        sSIM_ID = myDataPageObj.pUser_Name;
                        userName = FunctionClassObj.ExecuteScalarString("SELECT uGSM_SMS_PORT FROM User_Master WHERE User_Name='" + (sSIM_ID ?? "").Replace("'", "''") + "'");
                    }
                    else
                    {
                        userName = FunctionClassObj.ExecuteScalarString("SELECT aGSM_SMS_PORT FROM Admin_Agent_Master WHERE Agent_Name='" + sSIM_ID.Replace("'", "''") + "'");
                    }
                    APIString = APIString.Replace("SIM_NO=0", "SIM_NO=" + FunctionClassObj.StringToInt(userName).ToString())
                        .Replace("##AgentName##", "SANSMS");
                }

                string finalStr = "";
                // URL-encoding is applied only to the {1} argument, and only when
                // Encode_SMS_String is set.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Encode_SMS_String=1") > 0)
                {
                    finalStr = string.Format(APIString, phoneNo, HttpUtility.UrlEncode(SMS));
                }
                else
                {
                    finalStr = string.Format(APIString, phoneNo, SMS);
                }

                // This sets TLS 1.2 for the whole process through ServicePointManager, before the
                // request is created.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var request = (HttpWebRequest)WebRequest.Create(finalStr);
                var response = (HttpWebResponse)request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                sendResult = reader.ReadToEnd();
                // Any reply containing "sent", in any letter case, becomes the fixed success text.
                // Any other reply is returned as it is.
                if (sendResult.ToLower().Contains("sent"))
                {
                    sendResult = "SMS has been sent successfully.";
                }
            }
        }
        catch (Exception ex)
        {
            // An exception in any step is returned as its message text rather than thrown.
            sendResult = ex.Message;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
        return sendResult;
    }
}
