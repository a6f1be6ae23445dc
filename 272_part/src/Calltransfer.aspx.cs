/*
 * Code-behind for a call screen. It records an agent's break and manual-dial state, clears
 * per-call session values before moving on to the waiting page, and hands the caller to an IVR.
 * For the IVR hand-off, it checks the form's dropdowns, writes the request to a database table,
 * then posts to a PBX endpoint whose address and authorization come from app settings. Agent
 * identity is shared with other pages through Session keys, and the form controls are found by ID
 * at run time.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Security.Principal;
using System.Data.SqlClient;
using Newtonsoft.Json;
using RestSharp;
using Newtonsoft.Json.Linq;



public partial class CallTransfer : MyDataPage
{
    private DataTable dtProcessMaster_Act = new DataTable();

    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();

    /// <summary>
    /// The leading and trailing spaces let this clause be appended to a query: rows sort by fewest
    /// attempts first, then by SrNo.
    /// </summary>
    string orderBy = " ORDER BY No_Of_Attempts,SrNo ";

    string sHangupCauseCode = "";

    /// <summary>
    /// The method returns to its caller at the first incomplete await, and the caller gets no task
    /// to wait on.
    /// </summary>
    public async void CallTask()
    {
        await SendNotificationFromFirebaseCloud();
    }

    /// <summary>
    /// Convert.ToString turns null into an empty string, and doubling quotes lets a value sit
    /// inside a quoted SQL literal, e.g. it's becomes it''s.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }


    /// <summary>
    /// The break step, the manual-dial step and the redirect step each check their own condition. A
    /// dropdown index of 0 counts as no break chosen.
    /// </summary>
    public void ApplyBreakManualDialOn(string callfrom)
    {
        #region "break apply "

        if (ddlBreak1.SelectedIndex>0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
        }

        #endregion

        #region "Manual dial on"

        if (ManualDialOn.Checked == true)
        {
            // The log row uses the current time for both start and end, with a zero duration.
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + SqlText(Session["Extention_No"]) + "','" + SqlText(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + SqlText(Session["Pid"]) + "','" + SqlText(Session["CampaignId"]) + "',GETDATE(),NULL)");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'");
        }

        #endregion

        #region "Go to next page"

        // The page only leaves for the waiting screen after Save-and-Next when a break was picked.
        // Passing false to Redirect lets the rest of the page lifecycle finish instead of ending
        // the response at once.
        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            Response.Redirect("CallWaiting.aspx", false);
        }

        #endregion
    }

    public void SessionNull()
    {
        // The chained assignment sets every listed key to null in one statement.
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"]
            = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }

    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    protected void btncallARIAPi_Click(object sender, EventArgs e)
    {
        try
        {


            // Index 0 is the placeholder item. A missing control makes the cast or the property
            // access throw, and the catch below reports it.
            if (((DropDownList)Page.FindControl("IVR_Language")).SelectedIndex <= 0)
            {
                DisplayMessage("IVR Language reqired");
                ((DropDownList)Page.FindControl("IVR_Language")).Focus();
                return;
            }

            if (((DropDownList)Page.FindControl("Product_Model")).SelectedIndex <= 0)
            {
                DisplayMessage("Product Modal reqired");
                ((DropDownList)Page.FindControl("Product_Model")).Focus();
                return;
            }
            if (((DropDownList)Page.FindControl("Product_Amount")).SelectedIndex <= 0)
            {
                DisplayMessage("Product Amount reqired");
                ((DropDownList)Page.FindControl("Product_Amount")).Focus();
                return;
            }
            if (((DropDownList)Page.FindControl("EMI_Tenure")).SelectedIndex <= 0)
            {
                DisplayMessage("EMI Tenure reqired");
                ((DropDownList)Page.FindControl("EMI_Tenure")).Focus();
                return;
            }
            // EMI_Amount is a dropdown for process 17 and a text box otherwise, so the cast must
            // match the process or it throws.
            if (lblprocessid.Text== "17")
            {
                if (((DropDownList)Page.FindControl("EMI_Amount")).SelectedIndex <= 0)
                {
                    DisplayMessage("EMI Amount reqired");
                    ((DropDownList)Page.FindControl("EMI_Amount")).Focus();
                    return;
                }
            }
            else
            {
                if (((TextBox)Page.FindControl("EMI_Amount")).Text == "")
                {
                    DisplayMessage("EMI Amount reqired");
                    ((TextBox)Page.FindControl("EMI_Amount")).Focus();
                    return;
                }

            }

            string emiamt ="";
            string producamt = ((DropDownList)Page.FindControl("Product_Amount")).SelectedValue.ToString();
            string emitenure = ((DropDownList)Page.FindControl("EMI_Tenure")).SelectedValue.ToString();
            string productmodal = ((DropDownList)Page.FindControl("Product_Model")).SelectedValue.ToString();
            string ivrlang = ((DropDownList)Page.FindControl("IVR_Language")).SelectedValue.ToString();
            
            if (lblprocessid.Text == "17")
            {
                emiamt = ((DropDownList)Page.FindControl("EMI_Amount")).SelectedValue.ToString();
            }
            else
            {
                emiamt = ((TextBox)Page.FindControl("EMI_Amount")).Text.ToString();
            }



            // The request is stored before the API call, so it is recorded even when the call
            // fails.
            FunctionClassObj.ExecuteScalarString("INSERT INTO ZENBEZA_IVR_Obritia(LOG_Date,CRMUID,PID,MasterId,PlanValue,ProductName,EMI_Tenure,Amount,ExtNo,PhoneNo,IVRLanguage,AgentName,IP_addr,CID) VALUES(" +
                "GETDATE(),'" + SqlText(lblCRM_Unique_ID.Text) + "','" + SqlText(lblprocessid.Text) + "','" + FunctionClassObj.StringToInt(Master_Id.Text) + "','" + SqlText(producamt) + "','" + SqlText(productmodal) + 
                "','" + SqlText(emitenure) + "','" + SqlText(emiamt) + "','" + SqlText(txtExtensionNo.Text) + "','" + SqlText(Phone_No.Text.Trim()) + "','" + SqlText(ivrlang) + "','" + SqlText(lblagentName.Text) + "','" + SqlText(RequestingComputer()) + "','"+ SqlText(lblCampaignId.Text) + "');SELECT SCOPE_IDENTITY()");



            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["ZenbezaPbxApiUrl"]);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "text/plain");
            request.AddHeader("Authorization", System.Configuration.ConfigurationManager.AppSettings["ZenbezaPbxApiAuthorization"]);
            // The extension number is sent as callerId, so the PBX side is told which extension
            // the IVR call belongs to.
            var data = new
            {
                endpoint = "ari",
                callerId = txtExtensionNo.Text,
                app = "ari-ivr"
            };


            var jsonString = JsonConvert.SerializeObject(data);
            request.AddParameter("application/json", jsonString, ParameterType.RequestBody);

            // RestSharp reports transport and HTTP errors through the response rather than by
            // throwing. An empty body deserializes to null, and reading conf_no on that throws,
            // landing in the catch.
            IRestResponse response = client.Execute(request);
            DisplayMessage("IVR Resp:"+ response.Content);
            dynamic result = JsonConvert.DeserializeObject<dynamic>(response.Content);


            // A conf_no in the reply marks success. Disabling the button blocks a second transfer
            // from this page, and the tooltip keeps the number visible.
            if (result.conf_no !=null)
            {
                btncallARIAPi.Enabled = false;
                btncallARIAPi.ToolTip = result.conf_no;
                DisplayMessage("Call Transfer to IVR");
            }
            else
            {
                DisplayMessage("IVR Resp:" + response);
            }


        }
        catch (Exception ex)
        {
            // Any failure, including validation lookups, the insert, the request or JSON parsing,
            // is shown to the agent instead of breaking the page.
            DisplayMessage("Call transfer to IVR failed: " + ex.Message);
        }


    }

    protected void btncallARIAPi1_Click(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// This handler has an empty body, so a click only causes a postback.
    /// </summary>
    protected void btnSendOtp_Click(object sender, EventArgs e)
    {
    }

}
