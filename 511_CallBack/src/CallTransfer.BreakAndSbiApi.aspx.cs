/*
 * Handles agent actions on the call transfer page: it applies a selected break or sets the agent
 * ready, logs manual-dial mode, clears per-call session keys, opens a card popup after two fields
 * are checked, and posts account details as a page web method. When ApplyBreakManualDialOn gets
 * "SaveNext" and a break is chosen, it calls SessionNull before redirecting. SQL text passes
 * through SqlText, and popup URL values pass through QueryValue.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.Services;

using Newtonsoft.Json;

public partial class CallTransfer : MyDataPage
{
    public partial class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    private DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    string sHangupCauseCode = "";
    /// <summary>
    /// Being async void, this gives the caller no task to await.
    /// </summary>
    public async void CallTask()
    {
        await SendNotificationFromFirebaseCloud();
    }
    /// <summary>
    /// Index 0 of ddlBreak1 means no break. For example, "SaveNext" with index 2 records the break,
    /// clears the session and redirects, while index 0 sets the agent Ready with no redirect.
    /// </summary>
    public void ApplyBreakManualDialOn(string callfrom)
    {

        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            CallEvvaTraFunctions("", "Break");
        }

        // This runs whether or not a break was chosen. It writes a zero-duration log row whose
        // start and end are both GETDATE(), and sets Manual_On for the extension.
        if (ManualDialOn.Checked == true)
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + SqlText(Session["Extention_No"]) + "','" + SqlText(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + SqlText(Session["Pid"]) + "','" + SqlText(Session["CampaignId"]) + "',GETDATE(),NULL)");

            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
        }

        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            // Passing false lets the method keep running, but the Ready check below is false here.
            Response.Redirect("CallWaiting.aspx", false);
        }
        if (ddlBreak1.SelectedIndex <= 0)
        {
            CallEvvaTraFunctions("Ready", "Ready");
        }
    }

    /// <summary>
    /// Convert.ToString turns null into an empty string, and each single quote is doubled so the
    /// value fits inside a quoted SQL literal, so O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// The chained assignment nulls only the listed keys.
    /// </summary>
    public void SessionNull()
    {
        Session["Pick_Time"] = Session["Start_Time"]
            = Session["FromCAllWaiting"]
            = Session["CRM_UNIQUE_ID"]
            = Session["Phone_No"]
            = Session["SrNo"]
            = Session["CallBackPhoneNo"]
            = Session["CallBackTime"]
            = Session["CallAgainType"]
            = Session["LogId"]
            = Session["dialerincoming"]
            = Session["Master_Id"]
            = null;
    }

    protected void btnFENSANORFlexi_Click(object sender, EventArgs e)
    {
        // The two fields are checked in order, and the first empty one shows a message, takes
        // focus and stops the popup.
        if (((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text == "")
        {
            DisplayMessage("Customer_Date_Of_Year Required");
            ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Focus();
            return;
        }


        if (((TextBox)Page.FindControl("Customer_Address_PinCode")).Text == "")
        {
            DisplayMessage("Customer_Address_PinCode Required");
            ((TextBox)Page.FindControl("Customer_Address_PinCode")).Focus();
            return;
        }


        // The master and process ids go through EncryptString, and the other values are
        // URL-escaped.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('Evladex/elleza.aspx?AN=" + QueryValue(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + QueryValue(((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text) + "&PINCODE=" + QueryValue(((TextBox)Page.FindControl("Customer_Address_PinCode")).Text) + "','FENSANOR Card','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }

    /// <summary>
    /// Null becomes an empty string, so "A B&amp;C" becomes "A%20B%26C".
    /// </summary>
    private static string QueryValue(string value)
    {
        return Uri.EscapeDataString(value ?? "");
    }



    /// <summary>
    /// The six fields plus a fixed crmReferenceNumber of "BT" are posted as JSON to the configured
    /// URL with /pushAccountDetails appended, and the raw response body is returned.
    /// </summary>
    [WebMethod]
    public static string CallSBIAPI(string customerAccountNumber, string beneficiaryAccountNumber, string confirmBeneficiaryAccountNumber, string beneficiaryAccountNumberDigitCount, string beneficiaryCardNumber, string ifscCode)
    {

        string jsonResponse = "";
        FunciotnClass objdb = new FunciotnClass();
        try
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["PushAccountDetailsUrl"];


            // This setting is process-wide, so later outgoing requests are affected too.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            var httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url + "/pushAccountDetails");

            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";

            // The using block closes the request stream before GetResponse is called.
            using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
            {

                var json = new
                {
                    customerAccountNumber = customerAccountNumber,
                    beneficiaryAccountNumber = beneficiaryAccountNumber,
                    confirmBeneficiaryAccountNumber = confirmBeneficiaryAccountNumber,
                    beneficiaryAccountNumberDigitCount = beneficiaryAccountNumberDigitCount,
                    beneficiaryCardNumber = beneficiaryCardNumber,
                    ifscCode = ifscCode,
                    crmReferenceNumber = "BT",
                };

                streamWriter.Write(Newtonsoft.Json.JsonConvert.SerializeObject(json));
            }

            var httpResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
            {
                jsonResponse = streamReader.ReadToEnd();
            }

            return jsonResponse;
        }
        catch (Exception ex)
        {
            // On any failure, including an HTTP error status raised as a WebException, the
            // exception message is returned in place of JSON.
            return ex.Message;
        }
    }
}
