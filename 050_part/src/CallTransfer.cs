/*
 * Code-behind for a CRM call page. It pushes the current call to the agent's device through
 * Firebase Cloud Messaging and drives telephony actions through garterixObj when the process
 * enables them. It also records break and manual-dial state, turns grid channel cells into icons
 * and map links, and serves two static page methods: one returns omni-channel log rows as JSON and
 * one posts beneficiary account details to a remote API. Most methods read shared state from page
 * controls such as lblprocessid, txtExtensionNo and Master_Id, and from session keys such as
 * Agent_Name and Extention_No, so these must be set before the methods run.
 */
using System;
using System.Net;
using System.Data;
using System.IO;
using Newtonsoft.Json;

using System.Threading.Tasks;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Used only by CallEvvaTraFunctions, which routes each telephony state to one of its calls.
    /// </summary>
    garterix garterixObj = new garterix();
    /// <summary>
    /// BindAllCRM reads row 0 of this table, so it must hold at least one row with Customer_Name
    /// and Uniq_Ref_No before that call.
    /// </summary>
    DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    string sHangupCauseCode = "";

    /// <summary>
    /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
    /// O'Neil becomes O''Neil; null stays null.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// URL-encodes first and then escapes for JavaScript, so the value fits in a query string
    /// inside a single-quoted script literal, e.g. "A B" becomes "A+B".
    /// </summary>
    private static string ScriptUrlValue(string value)
    {
        return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
    }

    /// <summary>
    /// Runs on a thread-pool task. The server key and sender id come from the first Company_Setup
    /// row, and the target device token comes from Admin_Agent_master for the session agent. Any
    /// exception ends in the catch, so the returned task always completes normally.
    /// </summary>
    public Task SendNotificationFromFirebaseCloud(string PhoneNo)
    {
        return Task.Run(() =>
        {
            try
            {
                DataTable dtkey = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");
                var result = "-1";
                var webAddr = "https://fcm.googleapis.com/fcm/send";

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(webAddr);
                httpWebRequest.ContentType = "application/json";
                // Row 0 must exist; the header takes the form "key=<Auth_Key>".
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtkey.Rows[0]["Auth_Key"].ToString());
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtkey.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {

                    // The notification shows the phone number to the user, while the data block
                    // carries the master id, CRM unique id and number for the receiving app.
                    var payload = new
                    {
                        to = FunctionClassObj.ExecuteScalarString("SELECT Device_Id from Admin_Agent_master WHERE Agent_Name='" + EscapeSqlText(Convert.ToString(Session["Agent_Name"])) + "'"),
                        priority = "high",
                        content_available = true,
                        notification = new
                        {
                            body = PhoneNo,
                            title = "ELVARO Call"
                        },
                        data = new
                        {
                            MasterID = Master_Id.Text,
                            CallId = lblCRM_Unique_ID.Text,
                            customerNo = PhoneNo,
                            CroCode = "ELVARO CCS",
                            CallType = "Call"
                        }
                    };
                    
                    var json = JsonConvert.SerializeObject(payload);
                    streamWriter.Write(json);
                }


                var httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                   
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        });

    }

    /// <summary>
    /// Returns no task, so the caller carries on without waiting for the notification request to
    /// finish.
    /// </summary>
    public async void CallTask(string PhoneNo)
    {
        await SendNotificationFromFirebaseCloud(PhoneNo);
    }

    /// <summary>
    /// Order matters: a chosen break is recorded first, then manual dial is logged, then a SaveNext
    /// with a break leaves the page. With no break selected the agent is set to Ready.
    /// </summary>
    public void ApplyBreakManualDialOn(string callfrom)
    {
        // Index 0 is the placeholder item, so only a real break choice passes.
        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            CallEvvaTraFunctions("", "Break");
        }

        if (ManualDialOn.Checked)
        {
            // Logs the state with zero duration, using GETDATE for both the log date and the end
            // time.
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + EscapeSqlText(Convert.ToString(Session["Extention_No"])) + "','" + EscapeSqlText(Convert.ToString(Session["Agent_Name"])) + "','Manual Dial On','00:00:00',NULL,NULL,'" + EscapeSqlText(Convert.ToString(Session["Pid"])) + "','" + EscapeSqlText(Convert.ToString(Session["CampaignId"])) + "',GETDATE(),NULL)");
            // Needs Session Extention_No to be set, because ToString is called on it directly.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + EscapeSqlText(Session["Extention_No"].ToString()) + "'");
        }

        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            // Passing false lets the method keep running; the check below then skips Ready,
            // because a break is selected.
            Response.Redirect("CallWaiting.aspx", false);
        }

        if (ddlBreak1.SelectedIndex <= 0)
        {
            CallEvvaTraFunctions("Ready", "Ready");
        }
    }

    /// <summary>
    /// The chained assignment sets all twelve session keys to null in one statement.
    /// </summary>
    public void SessionNull()
    {
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }

    /// <summary>
    /// Cell 12 holds the channel type (compared case-insensitively) and cell 4 holds the id passed
    /// to showOmniDetail. Cell 1 is replaced with a channel icon, and any other type gets the phone
    /// icon.
    /// </summary>
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            var callType = e.Row.Cells[12].Text.Trim();
            if (callType.ToUpper() == "FB CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#3b579d;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[4].Text.Trim() + "`)' ><i class='fa fa-facebook-square'></i></a>";
            }
            else if (callType.ToUpper() == "TWITTER")
            {
                e.Row.Cells[1].Text = "<a style='color:#5ca9dd;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[4].Text.Trim() + "`)' ><i class='fa fa-twitter-square'></i></a>";
            }
            else if (callType.ToUpper() == "CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#FF9800;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[4].Text.Trim() + "`)' ><i class='fa fa-comments'></i></a>";
            }
            else if (callType.ToUpper() == "WHATSAPP")
            {
                e.Row.Cells[1].Text = "<a style='color:#449b44;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[4].Text.Trim() + "`)' ><i class='fa fa-whatsapp'></i></a>";
            }
            else
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 18px;'><i class='fa fa-phone-square'></i></span>";
            }

            // Uses the grid row index to pick the table row, so the grid rows must line up
            // one-to-one with dtProcessLogTemp rows.
            if (dtProcessLogTemp.Columns.Contains("ELVARO_Lat") && dtProcessLogTemp.Columns.Contains("ELVARO_Long"))
            {
                HyperLink Loc = (HyperLink)(e.Row.FindControl("ELVAROAgentLoc"));
                Loc.Text = "Loc<img src='../Images/location.png'/>";
                // The link is made visible only when a latitude value is present.
                if (dtProcessLogTemp.Rows[e.Row.RowIndex]["ELVARO_Lat"].ToString() != "")
                {
                    Loc.Visible = true;
                }
                // Builds a maps place URL from latitude and longitude, e.g. 19.07 and 72.87 give
                // .../place/19.07,72.87.
                Loc.NavigateUrl = "https://www.google.co.in/maps/place/" + dtProcessLogTemp.Rows[e.Row.RowIndex]["ELVARO_Lat"].ToString() + "," + dtProcessLogTemp.Rows[e.Row.RowIndex]["ELVARO_Long"].ToString();
                if (Loc.NavigateUrl == "")
                {
                    Loc.Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// Matches exact, case-sensitive texts: down arrows mark incoming and up arrows mark outgoing.
    /// Any text not listed keeps its original value.
    /// </summary>
    protected void gvLogTable_gvsmsemailwa(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            var callType = e.Row.Cells[1].Text.Trim();
            if (callType == "incoming WhatsApp")
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 15px;'><i class='fa fa-angle-double-down'></i> <i class='fa fa-whatsapp'></i></span>";
            }
            else if (callType == "Outgoing WhatsApp")
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-whatsapp'></i></span>";
            }
            else if (callType == "Outgoing SMS")
            {
                e.Row.Cells[1].Text = "<span style='color:#FF9800;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-comment'></i></span>";
            }
            else if (callType == "incoming SMS")
            {
                e.Row.Cells[1].Text = "<span style='color:#FF9800;font-size: 15px;'><i class='fa fa-angle-double-down'></i><i class='fa fa-comment'></i></span>";
            }
            else if (callType == "Outgoing Email")
            {
                e.Row.Cells[1].Text = "<span style='color:#007bff;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-envelope'></i></span>";
            }
        }
    }

    /// <summary>
    /// Script-callable page method with session access. It returns the rows as JSON, "101" when
    /// nothing is found (including an empty LogId or a non-numeric PId), and "401" on any
    /// exception.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static string OmniLog(string LogId, string PId)
    {
        try
        {
            DataTable dt = new DataTable();
            // Static methods have no page instance, so a local helper object is created.
            FunciotnClass FunctionClassObj = new FunciotnClass();
            int processId;
            if (LogId != "" && int.TryParse(PId, out processId))
            {
                // The table name comes from the parsed integer, e.g. PId "7" selects
                // process_7_Omni.
                dt = FunctionClassObj.GetData("select * from process_" + processId + "_Omni where logid='" + EscapeSqlText(LogId) + "'");
            }
            if (dt.Rows.Count > 0)
            {
                return JsonConvert.SerializeObject(dt);
            }
            else { return "101"; }
        }
        catch (Exception)
        {
            return "401";
        }
    }

    /// <summary>
    /// Acts only when Process.Use_Evvatra is 1 for the current process; an unknown state does
    /// nothing.
    /// </summary>
    public void CallEvvaTraFunctions(string PhoneNo, string state)
    {
        if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WHERE PID=" + lblprocessid.Text) == 1)
        {
            if (state == "Dial")
            {
                // The extension is prefixed with 0, e.g. 1234 is dialled from 01234.
                var status = garterixObj.DialNo("0" + txtExtensionNo.Text, PhoneNo, did_no_out.Text, lblprocessid.Text);
                if (!status.Contains("success"))
                {
                    DisplayMessage(status);
                    // A DND reply also sets ext_hangup_cause to -1 for this extension, after the
                    // message is shown.
                    if (status.Contains("DND"))
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET ext_hangup_cause='-1' WHERE Extention_No='" + EscapeSqlText(txtExtensionNo.Text) + "'");
                        return;
                    }
                }
            }
            else if (state == "Hangup")
            {
                garterixObj.HangupCall(txtExtensionNo.Text, lblprocessid.Text);
            }
            else if (state == "Mute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "mute", lblprocessid.Text);
            }
            else if (state == "UnMute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "unmute", lblprocessid.Text);
            }
            else if (state == "Break")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "break", lblprocessid.Text);
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "ready", lblprocessid.Text);
            }
        }
    }

    /// <summary>
    /// The button ToolTip serves as the attempt counter across postbacks. A value of 2 opens a
    /// third window and becomes 3, and any later click is refused.
    /// </summary>
    protected void btnFENSANORFlexi_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) >= 3)
        {
            DisplayMessage("Your 3 attempt has been completed");
            return;
        }

        // The three required fields are looked up by control ID on the page, and each failure
        // focuses its field and stops.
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

        if (((DropDownList)Page.FindControl("Request_type")).SelectedIndex <= 0)
        {
            DisplayMessage("Request_type Required");
            ((DropDownList)Page.FindControl("Request_type")).Focus();
            return;
        }

        // Master and process ids are passed through EncryptString; agent name, year and pin code
        // go into the URL as they are.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Evladex/elleza.aspx?AN=" + lblagentName.Text + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text + "&PINCODE=" + ((TextBox)Page.FindControl("Customer_Address_PinCode")).Text + "','FENSANOR Card','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
        // The counter goes up only after every check has passed and the window script is
        // registered, so a failed validation uses no attempt.
        btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
    }

    /// <summary>
    /// Script-callable method. It returns the remote response body on success and the exception
    /// message on failure, so callers receive both as plain strings.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string CallSBIAPI(string customerAccountNumber, string beneficiaryAccountNumber, string confirmBeneficiaryAccountNumber, string beneficiaryAccountNumberDigitCount, string beneficiaryCardNumber, string ifscCode, string MID, string RequestType)
    {
        string responses = "";
        FunciotnClass FunctionClassObj = new FunciotnClass();
        try
        {
            long masterId;
            // A MID that fails to parse leaves masterId at 0.
            long.TryParse(MID, out masterId);
            // The customer account number sent comes from this row, and row 0 must exist;
            // otherwise the exception message is returned.
            DataTable Simh = FunctionClassObj.GetData("SELECT customer_Ac_No FROM Process_1_Master WHERE Master_Id=" + masterId);
            string apiURL = "https://accounts-api.example:8077/api/PushAccountDetails";
            // ServicePointManager is process-wide, so this TLS 1.2 setting also applies to later
            // requests in the application.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The request goes to the base URL with "/pushAccountDetails" appended.
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(apiURL + "/pushAccountDetails");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {

                // The agentId field is the session extension number.
                var payload = new
                {
                    customerAccountNumber = Simh.Rows[0]["customer_Ac_No"],
                    beneficiaryAccountNumber = beneficiaryAccountNumber,
                    confirmBeneficiaryAccountNumber = confirmBeneficiaryAccountNumber,
                    beneficiaryAccountNumberDigitCount = beneficiaryAccountNumberDigitCount,
                    beneficiaryCardNumber = beneficiaryCardNumber,
                    ifscCode = ifscCode,
                    requestType = RequestType,
                    agentId = HttpContext.Current.Session["Extention_No"]
                };
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(payload);
                streamWriter.Write(json);
            }

            using (var response = (HttpWebResponse)httpWebRequest.GetResponse())
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                responses = streamReader.ReadToEnd();
            }
            return responses;
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    /// <summary>
    /// Returns false at the first process whose Page_Save is false, naming it in the message. When
    /// the procedure returns no rows the result is true.
    /// </summary>
    public bool CheckAllProcessSave()
    {
        // Runs the stored procedure for the current CRM unique id, returning one row per process
        // with Page_Save and Process_name.
        DataTable dtCheckSave = FunctionClassObj.GetData("UnifiedCRM_PageSave_Status_Proc '" + EscapeSqlText(lblCRM_Unique_ID.Text) + "'");
        for (int i = 0; i < dtCheckSave.Rows.Count; i++)
        {
            if (!FunctionClassObj.StringToBoolean(dtCheckSave.Rows[i]["Page_Save"].ToString()))
            {
                DisplayMessage("Page not saved for Process " + dtCheckSave.Rows[i]["Process_name"].ToString());
                return false;
            }
        }
        return true;
    }

    public void BindAllCRM()
    {
        // Defines a script variable crmurl holding three URLs. Only customer name and reference
        // number pass through ScriptUrlValue, and url2 and url3 send fixed MasterID values 2 and
        // 3.
        string jsondata = "var crmurl={'url1':'http://192.168.1.14:100/allcrm.aspx?LoginServer=BT&RequestServer=Flexi&CustomerName=" + ScriptUrlValue(dtProcessMaster_Act.Rows[0]["Customer_Name"].ToString()) + "&UniqRefNo=" + ScriptUrlValue(dtProcessMaster_Act.Rows[0]["Uniq_Ref_No"].ToString()) + "&MasterID=" + Master_Id.Text + "&PID=" + lblprocessid.Text + "&AgentName=" + lblagentName.Text + "&ExtNo=" + Session["ExtentionNo"] + "&CRMUID=" + lblCRM_Unique_ID.Text + "',\r\n" +
                                   "\t\t\t\t\t\t\t\t\t   'url2':'http://192.168.1.41:99/allcrm.aspx?LoginServer=BT&RequestServer=Encash&CustomerName=" + ScriptUrlValue(dtProcessMaster_Act.Rows[0]["Customer_Name"].ToString()) + "&UniqRefNo=" + ScriptUrlValue(dtProcessMaster_Act.Rows[0]["Uniq_Ref_No"].ToString()) + "&MasterID=2&PID=" + lblprocessid.Text + "&AgentName=" + lblagentName.Text + "&ExtNo=" + Session["ExtentionNo"] + "&CRMUID=" + lblCRM_Unique_ID.Text + "',\r\n" +
                                   "\t\t\t\t\t\t\t\t\t   'url3':'http://192.168.1.41:99/allcrm.aspx?LoginServer=BT&RequestServer=EncashInline&CustomerName=" + ScriptUrlValue(dtProcessMaster_Act.Rows[0]["Customer_Name"].ToString()) + "&UniqRefNo=" + ScriptUrlValue(dtProcessMaster_Act.Rows[0]["Uniq_Ref_No"].ToString()) + "&MasterID=3&PID=" + lblprocessid.Text + "&AgentName=" + lblagentName.Text + "&ExtNo=" + txtExtensionNo.Text + "&CRMUID=" + lblCRM_Unique_ID.Text + "'}";

        // The "jsondata" key means only the first block registered with this type and key in a
        // request is emitted; true wraps it in script tags.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "jsondata", jsondata, true);

    }

    /// <summary>
    /// Shape for a JSON reply made of a string array and a message.
    /// </summary>
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
