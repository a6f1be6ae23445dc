/*
 * Code-behind for an agent call page: it records break and manual-dial state, hands a live call to
 * an IVR through a PBX HTTP API, and sends an OTP SMS tied to the plan the agent picked. Some
 * state lives in control properties across postbacks. The IVR button's ToolTip holds the
 * conference number returned by the PBX. The playback button's ToolTip holds the ID of the latest
 * ZENBEZA_IVR_OTP_Confirmation row. Playback needs the IVR transfer to have happened first, and
 * SendCPPOPT sends every SMS through SendSMS1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Newtonsoft.Json;
using RestSharp;
public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    /// <summary>
    /// Leading and trailing spaces let this clause be appended straight to a query string; rows
    /// sort by No_Of_Attempts, then SrNo.
    /// </summary>
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    string sHangupCauseCode = "";

    /// <summary>
    /// Awaits SendNotificationFromFirebaseCloud, so callers get no task to wait on or observe.
    /// </summary>
    public async void CallTask()
    {
        await SendNotificationFromFirebaseCloud();
    }

    /// <summary>
    /// Shape with a string array named data and a message string, for JSON of that form.
    /// </summary>
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Applies the agent's break selection and manual-dial checkbox. A break is recorded only when
    /// an item past the first placeholder is chosen.
    /// </summary>
    public void ApplyBreakManualDialOn(string callfrom)
    {
        if (ddlBreak1.SelectedIndex > 0)
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));

        // Manual dial writes an AMS_Log row with zero duration and no break ID. It then flags the
        // extension in Admin_Extention_Master with Manual_On = 1.
        if (ManualDialOn.Checked)
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id) " +
" Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "','" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]).Replace("'", "''") + "','"
+ Convert.ToString(Session["CampaignId"]).Replace("'", "''") + "',GETDATE(),NULL)");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
        }

        // Only the "SaveNext" caller with a break selected leaves the page. The CRM session keys
        // are cleared first, so CallWaiting.aspx starts without the previous call's data.
        if (callfrom == "SaveNext")
        {
            if (ddlBreak1.SelectedIndex > 0)
            {
                SessionNull();
                // Passing false does not end the response, so the rest of the request's page
                // lifecycle still runs after the redirect is set.
                Response.Redirect("CallWaiting.aspx", false);
            }
        }
    }
    public void SessionNull()
    {
        // Chained assignment sets every listed session key to null in one statement.
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"]=null;
    }
    /// <summary>
    /// Transfers the current call to the IVR. The plan fields must be valid first, because the
    /// later OTP step reads the same controls.
    /// </summary>
    protected void btncallARIAPi_Click(object sender, EventArgs e)
    {
        try
        {
            // Checks run in a fixed order. The first missing field shows its message, takes focus
            // and ends the handler, so one click reports one problem at most.
            if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("PACCHOLD")).SelectedIndex <= 0)
            {
                DisplayMessage("Plan_Type Required");
                ((System.Web.UI.WebControls.DropDownList)Page.FindControl("PACCHOLD")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("Plan_Value")).SelectedIndex <= 0)
            {
                DisplayMessage("Plan Value reqired");
                ((System.Web.UI.WebControls.DropDownList)Page.FindControl("Plan_Value")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_OFFERED")).SelectedIndex <= 0)
            {
                DisplayMessage("EMI OFFERED reqired");
                ((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_OFFERED")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_Tenure")).SelectedIndex <= 0)
            {
                DisplayMessage("EMI Tenure reqired");
                ((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_Tenure")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("ProductName")).SelectedIndex <= 0)
            {
                DisplayMessage("Product Name reqired");
                ((System.Web.UI.WebControls.DropDownList)Page.FindControl("ProductName")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.TextBox)Page.FindControl("CARD_TYPE")).Text == "")
            {
                DisplayMessage("Card Type reqired");
                ((System.Web.UI.WebControls.TextBox)Page.FindControl("CARD_TYPE")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.TextBox)Page.FindControl("PremiumAmount")).Text == "")
            {
                DisplayMessage("Premium Amount reqired");
                ((System.Web.UI.WebControls.TextBox)Page.FindControl("PremiumAmount")).Focus();
                return;
            }
            if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("IVRLANGUAGE")).SelectedIndex <= 0)
            {
                DisplayMessage("IVR Language reqired");
                ((System.Web.UI.WebControls.DropDownList)Page.FindControl("IVRLANGUAGE")).Focus();
                return;
            }

            var client = new RestClient("http://10.20.10.92/pbxadmin/sanpbxapi");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "text/plain");
            request.AddHeader("Authorization", "Basic PBX_API_CREDENTIALS");
            // PBX request of type "ari" for the agent's extension in txtExtensionNo, targeting the
            // "ari-ivr" application.
            var body1 = new
            {
                type = "ari",
                extNo = txtExtensionNo.Text,
                application = "ari-ivr"
            };
            request.AddParameter("application/json", JsonConvert.SerializeObject(body1), ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            // The raw PBX reply is shown to the agent before it is parsed, so it stays visible
            // even when parsing fails.
            DisplayMessage("IVR Resp:"+response.Content);

            // Parsed dynamically. Content that is not a JSON object makes the conf_no access
            // throw, and the catch below reports it.
            dynamic aa = JsonConvert.DeserializeObject(response.Content);
            // A conf_no in the reply marks success. Disabling the button records the transfer for
            // btncallARIAPi1_Click, and the ToolTip keeps the conference number for the playback
            // request.
            if (aa.conf_no != null)
            {
                btncallARIAPi.Enabled = false;
                btncallARIAPi.ToolTip = aa.conf_no;
                DisplayMessage("Call Transfer to IVR");
            }
            else
            {
                DisplayMessage("IVR Resp:" + response);
            }
        }
        catch (Exception ex)
        {
            DisplayMessage("Call transfer to IVR failed: " + ex.Message);
        }

    }
    /// <summary>
    /// Starts IVR playback on the conference made by the transfer. It may first resend the OTP if
    /// the stored SMS attempt is marked failed.
    /// </summary>
    protected void btncallARIAPi1_Click(object sender, EventArgs e)
    {
        try
        {
            // A disabled transfer button is the only sign that a conference exists. Otherwise the
            // agent is sent back to the transfer button.
            if (btncallARIAPi.Enabled == false)
            {
                // The row ID comes from the ToolTip written by SendCPPOPT. Before any OTP has been
                // sent it is empty, and StringToInt decides the ID used.
                DataTable dtCheck = FunctionClassObj.GetData("SELECT * FROM ZENBEZA_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(btncallARIAPi1.ToolTip));
                if (dtCheck.Rows.Count > 0)
                {
                    // The comparison ignores case, so both "Failed" and "FAILED" trigger a new
                    // send.
                    if (dtCheck.Rows[0]["API_Status"].ToString().ToUpper() == "FAILED")
                    {
                        SendCPPOPT();
                    }
                }
                var client = new RestClient("http://10.20.10.92/pbxadmin/sanpbxapi");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "text/plain");
                request.AddHeader("Authorization", "Basic PBX_API_CREDENTIALS");
                // "ariplayback" request carrying the conference number saved from the transfer
                // reply; its response is not read.
                var body1 = new
                {
                    type = "ariplayback",
                    confNo = btncallARIAPi.ToolTip,
                    application = "ari-ivr"
                };
                request.AddParameter("application/json", JsonConvert.SerializeObject(body1), ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
            }
            else
            {
                DisplayMessage("Please use IVR Transfer Button");
                btncallARIAPi.Focus();
            }
        }
        catch (Exception ex)
        {
            DisplayMessage("ZENBEZA API Error1:" + ex.Message);
        }
    }
    /// <summary>
    /// Builds or reuses a four-digit OTP, texts it with the plan value, and logs both the SMS and
    /// an OTP confirmation row. The new row's ID is kept in btncallARIAPi1's ToolTip.
    /// </summary>
    private void SendCPPOPT()
    {
        try
        {
            string sRemainNumber = "TTRE,TTSB,TATP,TATR,TATS,TCFP,TCPL,TETC,TPLC,TPLT,TSBP,TTC1,TTC2,TTCD,TTE1,TTP1,TTEC,TTPE,TECC,TCEA,TEP1,TEP2,TEP3,TET1,TET2,TET3,TPEA,TSEA,LOTB,LOTE,LOTG,LOTL,LOTN,LOTT";

            // Card types in this list pick the first SMS template; any other card type picks the
            // second.
            string[] RemainNumber = sRemainNumber.Split(',');

            string sCardType = ((System.Web.UI.WebControls.TextBox)Page.FindControl("CARD_TYPE")).Text;
            string sPlanType = ((System.Web.UI.WebControls.DropDownList)Page.FindControl("PACCHOLD")).SelectedValue.ToString();
            string sPlanValue = ((System.Web.UI.WebControls.DropDownList)Page.FindControl("Plan_Value")).SelectedValue.ToString();
            string sEMI_OFFERED = ((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_OFFERED")).SelectedValue.ToString();
            string sEMI_Tenure = ((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_Tenure")).SelectedValue.ToString();
            string sProductName = ((System.Web.UI.WebControls.DropDownList)Page.FindControl("ProductName")).SelectedValue.ToString();
            string sIVRLANGUAGE = ((System.Web.UI.WebControls.DropDownList)Page.FindControl("IVRLANGUAGE")).SelectedValue.ToString();
            string sAmount = ((System.Web.UI.WebControls.TextBox)Page.FindControl("PremiumAmount")).Text;
            // The master table name is built from the process ID. For example, process 12 reads
            // Process_12_Master, and the row is chosen by Master_Id.
            string sLEAD_REF_NUMBER = FunctionClassObj.ExecuteScalarString("SELECT LEAD_REF_NUMBER from Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master where master_id=" + FunctionClassObj.StringToInt(Master_Id.Text) + "");
            string sTemplateID = "";
            string sApiURL = "";
            string sSavedOTP = "";
            string sOTP;
            // An empty ToolTip means no OTP has been sent on this page yet, so no saved OTP is
            // looked up.
            if (btncallARIAPi1.ToolTip != "")
            {
                // A saved OTP is reused only if its row is under 30 minutes old. A resend within
                // that window texts the same code.
                sSavedOTP = FunctionClassObj.ExecuteScalarString("select OTP from ZENBEZA_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(btncallARIAPi1.ToolTip) + " AND LOG_Date>DATEADD(MINUTE,-30,GETDATE())");
            }
            if (sSavedOTP == "")
            {
                byte[] randomBytes = new byte[4];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(randomBytes);
                }
                // Maps the random unsigned value into 1000 to 9998 so the code always has four
                // digits. For example, 9000 % 8999 = 1 gives 1001.
                int randomNumber = 1000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 8999);
                sOTP = randomNumber.ToString();
            }
            else
            {
                sOTP = sSavedOTP;
            }

            // The card type is upper-cased before the check, so "ttre" matches "TTRE".
            if (RemainNumber.Contains(sCardType.ToUpper()))
            {
                sTemplateID = "3245";
                // Only {0} is a placeholder here; SendSMS1 fills it with the phone number. The
                // lead reference and the "OTP::plan value" pair go in as literal query values.
                sApiURL = "https://www.uengage.in/ueapi/sendTemplate?longSms=1&usr=sms-user@company.example&pwd=SMS_API_PASSWORD&mobileNo={0}&senderId=ORGACD&templateId=3245&urf=" + sLEAD_REF_NUMBER + "&param=" + sOTP + "::" + sPlanValue + "";
            }
            else
            {
                sTemplateID = "3244";
                sApiURL = "https://www.uengage.in/ueapi/sendTemplate?longSms=1&usr=sms-user@company.example&pwd=SMS_API_PASSWORD&mobileNo={0}&senderId=ORGBCD&templateId=3244&urf=" + sLEAD_REF_NUMBER + "&param=" + sOTP + "::" + sPlanValue + "";
            }

            // Phone_No is trimmed and normalized by StringToPhoneNo. The template ID goes in as
            // SendSMS1's SMS argument, which lands only where the URL has a {1}.
            string APIResult = SendSMS1(sApiURL, FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()), sTemplateID);

            FunctionClassObj.generateSMSLog(FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()),
                                          sTemplateID.Replace("'", "''"), APIResult.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text,FunctionClassObj.StringToInt(lblCampaignId.Text));

            // SCOPE_IDENTITY in the same batch returns the new row's ID as text. Every send
            // inserts a row, even one that reuses the OTP.
            string sID = FunctionClassObj.ExecuteScalarString("INSERT INTO ZENBEZA_IVR_OTP_Confirmation(LOG_Date,CRMUID,MasterId,OTP,PlanType,PlanValue,ProductName,EMI_Tenure,Amount," +
                                                                "ExtNo,PhoneNo,IVRLanguage,AgentName) VALUES(GETDATE()," +
                                                                "'" + lblCRM_Unique_ID.Text.Replace("'", "''") + "','" + FunctionClassObj.StringToInt(Master_Id.Text) + "'," +
                                                                  "'" + sOTP.Replace("'", "''") + "'," +
                                                                  "'" + sPlanType.Replace("'", "''") + "'," +
                                                                  "'" + sPlanValue.Replace("'", "''") + "'," +
                                                                  "'" + sProductName.Replace("'", "''") + "'," +
                                                                  "'" + sEMI_Tenure.Replace("'", "''") + "'," +
                                                                  "'" + sAmount.Replace("'", "''") + "'," +
                                                                  "'" + txtExtensionNo.Text.Replace("'", "''") + "'," +
                                                                  "'" + Phone_No.Text.Trim().Replace("'", "''") + "'," +
                                                                  "'" + sIVRLANGUAGE.Replace("'", "''") + "'," +
                                                                  "'" + lblagentName.Text.Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
            // SendSMS1 rewrites any gateway reply containing "sent" to exactly this text. "SMS
            // Queued" and error text take the else branch.
            if (APIResult == "SMS has been sent successfully.")
            {
                // The ToolTip is still the previous row ID here, so a non-empty value means this
                // is a resend.
                if (btncallARIAPi1.ToolTip == "")
                {
                    DisplayMessage(APIResult);
                }
                else
                {
                    DisplayMessage("SMS has been sent again successfully.");
                }
                // The Send OTP button is locked only after a confirmed send, so a failed attempt
                // can be retried from it.
                btnSendOtp.Enabled = false;
                btnSendOtp.CssClass = "btn btn-disabled btn-xs";
            }
            else
            {
                DisplayMessage(APIResult);
            }
            // Runs whatever the SMS outcome, so the playback handler later checks this latest row.
            // An exception before this line keeps the old ID.
            btncallARIAPi1.ToolTip = sID;
        }
        catch (Exception ex)
        {
            DisplayMessage("ZENBEZA API Error2:" + ex.Message);
        }
    }
    /// <summary>
    /// Runs the same eight field checks as the IVR transfer, in the same order, before sending the
    /// OTP.
    /// </summary>
    protected void btnSendOtp_Click(object sender, EventArgs e)
    {
        if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("PACCHOLD")).SelectedIndex <= 0)
        {
            DisplayMessage("Plan_Type Required");
            ((System.Web.UI.WebControls.DropDownList)Page.FindControl("PACCHOLD")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("Plan_Value")).SelectedIndex <= 0)
        {
            DisplayMessage("Plan Value reqired");
            ((System.Web.UI.WebControls.DropDownList)Page.FindControl("Plan_Value")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_OFFERED")).SelectedIndex <= 0)
        {
            DisplayMessage("EMI OFFERED reqired");
            ((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_OFFERED")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_Tenure")).SelectedIndex <= 0)
        {
            DisplayMessage("EMI Tenure reqired");
            ((System.Web.UI.WebControls.DropDownList)Page.FindControl("EMI_Tenure")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("ProductName")).SelectedIndex <= 0)
        {
            DisplayMessage("Product Name reqired");
            ((System.Web.UI.WebControls.DropDownList)Page.FindControl("ProductName")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.TextBox)Page.FindControl("CARD_TYPE")).Text == "")
        {
            DisplayMessage("Card Type reqired");
            ((System.Web.UI.WebControls.TextBox)Page.FindControl("CARD_TYPE")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.TextBox)Page.FindControl("PremiumAmount")).Text == "")
        {
            DisplayMessage("Premium Amount reqired");
            ((System.Web.UI.WebControls.TextBox)Page.FindControl("PremiumAmount")).Focus();
            return;
        }
        if (((System.Web.UI.WebControls.DropDownList)Page.FindControl("IVRLANGUAGE")).SelectedIndex <= 0)
        {
            DisplayMessage("IVR Language reqired");
            ((System.Web.UI.WebControls.DropDownList)Page.FindControl("IVRLANGUAGE")).Focus();
            return;
        }
        SendCPPOPT();
    }
    /// <summary>
    /// Sends one SMS and returns a status string. The status is "SMS Queued" when instant SMS is
    /// off, a normalized success text, the gateway's raw reply, or an exception message.
    /// </summary>
    public string SendSMS1(string APIString, string phoneNo, string SMS)
    {
        // A Company_Setup row with Instant_SMS 0 or null skips sending, and the caller gets "SMS
        // Queued".
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Instant_SMS=0 OR Instant_SMS IS NULL") == 1)
        {
            return "SMS Queued";//if no need of Instant_SMS , then return as SMS Queued
        }
        string sresult = string.Empty;
        StreamReader httpResponseReader = null;
        try
        {
            // A "##custom##" API string is split on ';'. Its second segment must be a single
            // key=value pair, and that value is passed as the process ID to the external sender.
            // Without "processid" the result stays empty.
            if (APIString.ToLower().Contains("##custom##"))
            {
                string[] arrCustomString = APIString.Split(';');

                if (APIString.ToLower().Contains("processid"))
                {
                    string[] arrProcessId = arrCustomString[1].Split('=');

                    if (arrProcessId.Length == 2)
                    {
                        SANExternalCode.SANExternalCode SANExternalCodeObj = new SANExternalCode.SANExternalCode();
                        sresult = SANExternalCodeObj.SendSMS(phoneNo, SMS, arrProcessId[1]);
                    }
                }
            }
            else if (string.IsNullOrEmpty(APIString) && string.IsNullOrEmpty(phoneNo))
            {
                sresult = "Invalid API String or Phone No";
            }
            else
            {
                // "##AgentName##" strings get a GSM port for the current agent, or for the user
                // when no agent name is set. "SIM_NO=0" then becomes that port, for example
                // "SIM_NO=2", and the marker becomes "SANSMS".
                if (APIString.Contains("##AgentName##"))
                {
                    string sAgentName = "";
                    string sSimPort = "0";

                    MyDataPage clsMyDataPageObj = new MyDataPage();

                    sAgentName = clsMyDataPageObj.pAgent_Name;

                    if (string.IsNullOrEmpty(sAgentName))
                    {
                        sAgentName = clsMyDataPageObj.pUser_Name;
                        sSimPort = FunctionClassObj.ExecuteScalarString("SELECT uGSM_SMS_PORT FROM User_Master WHERE User_Name='" + Convert.ToString(sAgentName).Replace("'", "''") + "'");
                    }
                    else
                    {
                        sSimPort = FunctionClassObj.ExecuteScalarString("SELECT aGSM_SMS_PORT FROM Admin_Agent_Master WHERE Agent_Name='" + sAgentName.Replace("'", "''") + "'");
                    }

                    APIString = APIString.Replace("SIM_NO=0", "SIM_NO=" + FunctionClassObj.StringToInt(sSimPort).ToString()).Replace("##AgentName##", "SANSMS");
                }

                string APISMSString = "";

                // {0} takes the phone number and {1} the message. The message is URL-encoded only
                // when Company_Setup has Encode_SMS_String = 1. Any other brace in the string
                // makes Format throw, and the catch returns that error text.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Encode_SMS_String=1") > 0)
                {
                    APISMSString = String.Format(APIString, phoneNo, HttpUtility.UrlEncode(SMS));
                }
                else
                {
                    APISMSString = String.Format(APIString, phoneNo, SMS);
                }

                // This sets the TLS versions on the static ServicePointManager, so it changes
                // every later outbound request in the process.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(APISMSString);

                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                httpResponseReader = new StreamReader(httpWebResponse.GetResponseStream());

                sresult = httpResponseReader.ReadToEnd();

                // Any reply containing "sent" in any case, such as "Message Sent", becomes the
                // fixed success text callers compare against; other replies come back unchanged.
                if (sresult.ToLower().Contains("sent"))
                {
                    sresult = "SMS has been sent successfully.";
                }
            }
        }
        catch (Exception ex)
        {
            // Network, HTTP error status and format failures all come back as the exception
            // message rather than being thrown.
            sresult = ex.Message;
        }
        finally
        {
            // The reader exists only when a response was received, so it is closed only in that
            // case.
            if (httpResponseReader != null)

                httpResponseReader.Close();
        }
        return sresult;
    }
}
