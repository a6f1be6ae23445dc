/*
 * Lets an agent, opened with MasterId and AgentName in the query string, record plan details for a
 * customer, send that customer an OTP by SMS and move the call into an IVR through a PBX REST API.
 * Page_Load fills the labels from the agent's extension row and the process record, then builds
 * the combo boxes from field definitions. State between postbacks is held in controls:
 * btncallARIAPi's tooltip keeps the conference number from the IVR transfer, and btncallARIAPi1's
 * tooltip keeps the ID of the latest OTP confirmation row. The playback button acts only after a
 * transfer has disabled btncallARIAPi, and SendCPPOPT reuses an OTP logged within the last 30
 * minutes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.IO;
using RestSharp;
using Newtonsoft.Json;

public partial class Evladex_ZENBEZA_cppivrvalidation : System.Web.UI.Page
{

    /// <summary>
    /// Shared helper for every query, scalar lookup, SMS send, SMS log and string conversion on
    /// this page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request and only when both query-string values exist. Postbacks
        // rely on the values set here staying in the controls.
        if (!IsPostBack && Request.QueryString["MasterId"] != null && Request.QueryString["AgentName"] != null)
        {

            // Quotes in the agent name are doubled before concatenation. Only the first matching
            // row is read below.
            DataTable dataTable = FunctionClassObj.GetData("SELECT Extention_No,crm_unique_id_ext FROM ADMIN_Extention_master Where Agent_Name='" + Request.QueryString["AgentName"].Replace("'", "''") + "'");
            if (dataTable.Rows.Count>0)
            {

                // Splitting the literal "6" on commas gives one element, so the campaign id label
                // always gets "6".
                string[] strPlanDetails = "6".ToString().Split(',');
                lblCampaignId.Text = strPlanDetails[0];

                txtExtensionNo.Text = dataTable.Rows[0]["Extention_no"].ToString();
                lblCRM_Unique_ID.Text = dataTable.Rows[0]["crm_unique_id_ext"].ToString();
                lblagentName.Text = Request.QueryString["AgentName"];
                // The process id chooses the table Process_1_Master, filters the field definitions
                // and is written to the SMS log.
                lblprocessid.Text = "1";

                DataTable dtrequest;
                // MasterId goes through StringToInt before concatenation. With process id "1" the
                // table name becomes Process_1_Master.
                dtrequest = FunctionClassObj.GetData("SELECT * from Process_" + lblprocessid.Text + "_Master Where Master_id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
                if (dtrequest.Rows.Count > 0)
                {
                    // When no record matches, phone and card type stay empty, and CheckValidation
                    // then stops at the empty CARD_TYPE.
                    Phone_No.Text = dtrequest.Rows[0]["Phone_No"].ToString();
                    CARD_TYPE.Text = dtrequest.Rows[0]["CARD_TYPE"].ToString();
                }
                // Combo boxes are filled only when the agent row was found.
                BindProcessFields();
            }
        }
    }

    private void BindProcessFields()
    {
        // UNION merges the combo-box definitions from Process_Master and Process_Log and drops
        // rows that are exact duplicates.
        DataTable dtProcessField = FunctionClassObj.GetData("SELECT Field_Name,Combo_Value,Control_Type FROM Process_Master WHERE  Control_Type='Combo Box' and pid=" + lblprocessid.Text + " UNION SELECT Field_Name,Combo_Value,Control_Type FROM Process_Log WHERE  Control_Type='Combo Box' and pid=" + lblprocessid.Text + "");
        
        for (int i = 0; i < dtProcessField.Rows.Count; i++)
        {
            // Plan_Value is a TextBox, so casting its control to DropDownList would throw. The
            // field is skipped for that reason.
            if (dtProcessField.Rows[i]["Field_Name"].ToString()!= "Plan_Value")
            {
                // Field names with no control on the page are passed over.
                if ((DropDownList)this.Page.FindControl(dtProcessField.Rows[i]["Field_Name"].ToString()) != null)
                {
                    DropDownList DDLControl = (DropDownList)this.Page.FindControl(dtProcessField.Rows[i]["Field_Name"].ToString());
                    string strComboItems = dtProcessField.Rows[i]["Combo_Value"].ToString();
                    string[] Combovalue = strComboItems.Split(',');
                    // The placeholder sits at index 0 with an empty value, and CheckValidation
                    // treats SelectedIndex <= 0 as no choice. For example, Combo_Value "Yes, No"
                    // gives the items "--Select--", "Yes" and "No".
                    DDLControl.Items.Add("--Select--");
                    DDLControl.Items[0].Value = "";

                    foreach (string item in Combovalue)
                    {
                        DDLControl.Items.Add(item.Trim());
                    }
                }

            }
          
        }

    }

    protected void btncallARIAPi_Click(object sender, EventArgs e)
    {
        try
        {
            if (CheckValidation())
            {

                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["ZenbezaPbxApiUrl"]);
                client.Timeout = -1;
                var request = new RestRequest(RestSharp.Method.POST);
                request.AddHeader("Content-Type", "text/plain");
                request.AddHeader("Authorization", "Basic PBX_API_CREDENTIALS");
                // The request body carries the agent's extension, not the customer's number.
                var body = new { operation = "ari", extn = txtExtensionNo.Text, application_name = "ari-ivr" };
                request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                DisplayMessage("IVR Resp:" + response.Content);

                // The content is parsed as dynamic JSON. A conf_no value means the transfer
                // succeeded, so that number is kept in the tooltip for later use as the playback
                // target.
                var json = JsonConvert.DeserializeObject<dynamic>(response.Content);
                if (json.conf_no != null)
                {
                    // A disabled btncallARIAPi is the signal btncallARIAPi1_Click checks before it
                    // acts.
                    btncallARIAPi.Enabled = false;
                    btncallARIAPi.ToolTip = json.conf_no;
                    DisplayMessage("Call Transfer to IVR");
                }
                else
                {
                    DisplayMessage("IVR Resp:" + response);
                }
            }

        }
        catch (Exception ex)
        {
          
        }
    }

    protected void btncallARIAPi1_Click(object sender, EventArgs e)
    {
        try
        {
            // Playback is allowed only after a successful IVR transfer has disabled the transfer
            // button.
            if (btncallARIAPi.Enabled == false)
            {
                // Reads the OTP row whose ID SendCPPOPT stored in this button's tooltip. When its
                // API_Status is FAILED (in any case), a new SMS goes out first, and that also
                // replaces the stored ID.
                DataTable dataTable = FunctionClassObj.GetData("SELECT * FROM ZENBEZA_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(btncallARIAPi1.ToolTip));
                if (dataTable.Rows.Count>0 && dataTable.Rows[0]["API_Status"].ToString().ToUpper()== "FAILED")
                {
                    SendCPPOPT();
                }
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["ZenbezaPbxApiUrl"]);
                client.Timeout = -1;
                var request = new RestRequest(RestSharp.Method.POST);
                request.AddHeader("Content-Type", "text/plain");
                request.AddHeader("Authorization", "Basic PBX_API_CREDENTIALS");
                // The extn here is the conference number kept from the transfer, not the agent's
                // extension.
                var body = new { operation = "ariplayback", extn = btncallARIAPi.ToolTip, application_name = "ari-ivr" };
                request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
            }
            else
            {
                DisplayMessage("Please use IVR Transfer Button"); btncallARIAPi.Focus();
            }
        }
        catch (Exception ex)
        {
            DisplayMessage("ZENBEZA API Error1:" + ex.Message);
        }
    }

    private void SendCPPOPT()
    {
        try
        {
            // Card-type codes matched against the upper-cased CARD_TYPE text to choose the SMS
            // sender and template.
            string strNoSellaNexSMS = ("TTRE,TTSB,TATP,TATR,TATS,TCFP,TCPL,TETC,TPLC,TPLT,TSBP,TTC1,TTC2,TTCD,TTE1,TTP1,TTEC,TTPE,TECC,TCEA,TEP1,TEP2,TEP3,TET1,TET2,TET3,TPEA,TSEA,LOTB,LOTE,LOTG,LOTL,LOTN,LOTT");
            string[] strtype = strNoSellaNexSMS.Split(',');

            // The variable names do not match the controls: strPACCHOLD holds the CARD_TYPE text
            // and strDDLCategory holds the PACCHOLD selection, which is stored as PlanType.
            string strPACCHOLD = ((TextBox)this.Page.FindControl("CARD_TYPE")).Text;
            string strDDLCategory = ((DropDownList)this.Page.FindControl("PACCHOLD")).SelectedValue;
            string strPlan_Value = ((TextBox)this.Page.FindControl("Plan_Value")).Text;
            string strEMIOffered = ((DropDownList)this.Page.FindControl("EMI_OFFERED")).SelectedValue;
            string strEMITenure = ((DropDownList)this.Page.FindControl("EMI_Tenure")).SelectedValue;
            string strProductName = ((DropDownList)this.Page.FindControl("ProductName")).SelectedValue;
            string strIVRLanguage = ((DropDownList)this.Page.FindControl("IVRLANGUAGE")).SelectedValue;
            string strPremiumAmount = ((TextBox)this.Page.FindControl("PremiumAmount")).Text;


            string strTemplateId = "";

            string strURL = "";

            string OTP = "";
            string strResponse = "";

            string ID ="";

            // Reuses the OTP of the latest row only if it was logged less than 30 minutes ago, so
            // a resend repeats the same code.
            if (btncallARIAPi1.ToolTip != "")
            {
                OTP = FunctionClassObj.ExecuteScalarString("select OTP from ZENBEZA_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(btncallARIAPi1.ToolTip) + " AND LOG_Date>DATEADD(MINUTE,-30,GETDATE())");
            }

            if (OTP=="")
            {
                byte[] randomBytes = new byte[4];
                using (RandomNumberGenerator myRandomNo = RandomNumberGenerator.Create())
                {
                    myRandomNo.GetBytes(randomBytes);
                }
                // The four random bytes are read as a uint taken modulo 8999 and then raised by
                // 1000, giving 1000 to 9998, so the code always has four digits. For example, 9000
                // % 8999 = 1, which becomes 1001.
                int doOptopnalPin = 1000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 8999);
                OTP = doOptopnalPin.ToString();
            }


            // A match gives logged template 3104 and a URL with sender CARDSA and templateId 3131.
            // Otherwise the values are 3105, CARDSB and 3130. In both cases the URL keeps {0} for
            // the mobile number, which is passed to SendSMS separately.
            if (strtype.Contains(strPACCHOLD.ToUpper()))
            {

                strTemplateId = "3104";
                // Example: OTP 4821 and plan value 500 give param=4821::500.
                strURL = System.Configuration.ConfigurationManager.AppSettings["ZenbezaSmsUrl"] + "?longSms=1&usr=sms.user@example.com&pwd=SMS_PASSWORD&mobileNo={0}&senderId=CARDSA&templateId=3131&param=" + OTP + "::" + strPlan_Value + "";

            }
            else
            {
                strTemplateId = "3105";
                strURL = System.Configuration.ConfigurationManager.AppSettings["ZenbezaSmsUrl"] + "?longSms=1&usr=sms.user@example.com&pwd=SMS_PASSWORD&mobileNo={0}&senderId=CARDSB&templateId=3130&param=" + OTP + "::" + strPlan_Value + "";
            }


            strResponse = FunctionClassObj.SendSMS(strURL, FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()), strTemplateId);

            // Logged whatever the send result.
            FunctionClassObj.generateSMSLog(FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()), strTemplateId.Replace("'", "''"), strResponse.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));


            // Inserts a confirmation row whether or not the SMS succeeded. SELECT SCOPE_IDENTITY
            // returns the new row's ID.
            ID = FunctionClassObj.ExecuteScalarString("INSERT INTO ZENBEZA_IVR_OTP_Confirmation(LOG_Date,CRMUID,MasterId,OTP,PlanType,PlanValue,ProductName,EMI_Tenure,Amount,ExtNo,PhoneNo,IVRLanguage,AgentName) VALUES(GETDATE(),'" + lblCRM_Unique_ID.Text.Replace("'", "''") + "','" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) + "','" + OTP.Replace("'", "''") + "','" + strDDLCategory.Replace("'", "''") + "','" + strPlan_Value.Replace("'", "''") + "','" + strProductName.Replace("'", "''") + "','" + strEMITenure.Replace("'", "''") + "','" + strPremiumAmount.Replace("'", "''") + "','" + txtExtensionNo.Text.Replace("'", "''") + "','" + Phone_No.Text.Trim().Replace("'", "''") + "','" + strIVRLanguage.Replace("'", "''") + "','" + lblagentName.Text.Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");


            // Success is detected only by an exact match on this response text.
            if (strResponse == "SMS has been sent successfully.")
            {

                // An empty tooltip means no earlier OTP on this page, so the message is worded as
                // a first send.
                if (btncallARIAPi1.ToolTip=="")
                {
                    DisplayMessage(strResponse);
                }
                else
                {
                    DisplayMessage("SMS has been sent again successfully.");
                }
                btnSendOtp.Enabled = false;
                btnSendOtp.CssClass = "btn btn-disabled btn-xs";
            }
            else
            {
                DisplayMessage(strResponse);
            }

            // The newest row ID replaces the old one even after a failed send, so resends and the
            // FAILED check use the latest row.
            btncallARIAPi1.ToolTip = ID;

        }
        catch (Exception ex)
        {
            DisplayMessage("ZENBEZA API Error2:" + ex.Message);
        }
    }

    protected void btnSendOtp_Click(object sender, EventArgs e)
    {
        // The OTP is sent only when every required field passes.
        if (CheckValidation())
        {
            SendCPPOPT();
        }
    }

    /// <summary>
    /// Checks fields in a fixed order and stops at the first missing one, showing its message and
    /// moving focus there. SelectedIndex &lt;= 0 rejects both the placeholder (0) and no selection
    /// (-1). Any exception counts as a failure.
    /// </summary>
    protected bool CheckValidation()
    {
        try
        {
            if (((DropDownList)this.Page.FindControl("PACCHOLD")).SelectedIndex <= 0)
            {
                DisplayMessage("Plan Type Required");
                ((DropDownList)this.Page.FindControl("PACCHOLD")).Focus();
                return false;

            }

            if (((TextBox)this.Page.FindControl("Plan_Value")).Text == "")
            {
                DisplayMessage("Plan Value reqired");
                ((TextBox)this.Page.FindControl("Plan_Value")).Focus();
                return false;
            }

            if (((DropDownList)this.Page.FindControl("EMI_OFFERED")).SelectedIndex <= 0)
            {
                DisplayMessage("EMI OFFERED reqired");
                ((DropDownList)this.Page.FindControl("EMI_OFFERED")).Focus();
                return false;
            }

            if (((DropDownList)this.Page.FindControl("EMI_Tenure")).SelectedIndex <= 0)
            {
                DisplayMessage("EMI Tenure reqired");
                ((DropDownList)this.Page.FindControl("EMI_Tenure")).Focus();
                return false;
            }

            if (((DropDownList)this.Page.FindControl("ProductName")).SelectedIndex <= 0)
            {
                DisplayMessage("Product Name reqired");
                ((DropDownList)this.Page.FindControl("ProductName")).Focus();
                return false;
            }

            if (((TextBox)this.Page.FindControl("CARD_TYPE")).Text == "")
            {
                DisplayMessage("Card Type reqired");
                ((TextBox)this.Page.FindControl("CARD_TYPE")).Focus();
                return false;
            }

            if (((TextBox)this.Page.FindControl("PremiumAmount")).Text == "")
            {
                DisplayMessage("Premium Amount reqired");
                ((TextBox)this.Page.FindControl("PremiumAmount")).Focus();
                return false;
            }

            if (((DropDownList)this.Page.FindControl("IVRLANGUAGE")).SelectedIndex <= 0)
            {
                DisplayMessage("IVR Language reqired");
                ((DropDownList)this.Page.FindControl("IVRLANGUAGE")).Focus();
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            DisplayMessage("Error:" + ex.Message);
            return false;
        }
    }

    //Call Java Script Message
    public void DisplayMessage(string msg)
    {
        // JavaScriptStringEncode escapes the text so it fits inside the single-quoted script
        // literal. Every call registers under the same type and the key "Alert", so only the first
        // message registered in a request appears.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Alert", "ToastAlertMessage('error','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }
}
