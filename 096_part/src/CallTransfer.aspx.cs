/*
 * Page code-behind that drives an agent's call-handling state and its call log. Agent actions such
 * as break, manual dial and ready go through ApplyBreakManualDialOn, which writes to the database
 * and then hands telephony commands to CallEvvaTraFunctions. CallEvvaTraFunctions forwards them to
 * the garterix object only when Use_Evvatra is checked. A push notification carrying the phone
 * number can be sent to the agent's registered device in the background, and the log grid renders
 * a channel icon and an optional map link per row. OmniLog is a static page method that returns
 * stored omni-channel rows as JSON to client script. Most methods read agent identity and
 * extension from Session and labels on the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Web.Services;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// A single instance per page object, shared by every telephony command issued during the
    /// request.
    /// </summary>
    private garterix garterixObj = new garterix();
    DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy =" ORDER BY No_Of_Attempts,SrNo ";
    private string sHangupCauseCode = "";


    public Task SendNotificationFromFirebaseCloud(string PhoneNo)
    {
        // The whole request runs on a thread-pool task, so the caller is not blocked while the
        // HTTP round trip completes.
        return Task.Run(() =>
        {
            try
            {
                // Only the first row of Company_Setup is read, and it supplies both the
                // authorization key and the sender id for the headers.
                DataTable dtParameters = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup WITH(NOLOCK)");

                var webAddr = "https://fcm.googleapis.com/fcm/send";

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(webAddr);

                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtParameters.Rows[0]["Auth_Key"].ToString());
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtParameters.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";

                // The target device token is looked up by the current session's agent name. The
                // body and nested data carry the phone number plus the Master_Id and CRM unique id
                // labels from the page.
                var objectInfo = new
                {
                    to = FunctionClassObj.ExecuteScalarString("SELECT Device_Id from Admin_Agent_master WITH(NOLOCK) WHERE Agent_Name='" + Session["Agent_Name"] + "'"),
                    priority = "high",
                    content_available = true,
                    data = new
                    {
                        body = PhoneNo,
                        title = "SAN Call"
                    },
                    notification = new
                    {
                        data = new
                        {
                            Master_ID = Master_Id.Text,
                            CrmUnique_ID = lblCRM_Unique_ID.Text,
                            Phone_No = PhoneNo,
                            Campaign_Name = "GARLEVIA",
                            ShortMessage = "Call"
                        }
                    }
                };

                string strNJson = Newtonsoft.Json.JsonConvert.SerializeObject(objectInfo);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(strNJson);
                }

                var httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    // The response body is read to the end and discarded; success or failure is
                    // not reported back.
                    var result = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing Company_Setup row, ends here and is not
                // rethrown, so the notification is best-effort.
                var msg = ex.Message;
            }
        });
    }
    /// <summary>
    /// This is async void, so callers get no task to wait on and cannot observe completion.
    /// </summary>
    public async void CallTask(string PhoneNo)
    {
        await SendNotificationFromFirebaseCloud(PhoneNo);
    }

    public void ApplyBreakManualDialOn(string callfrom)
    {
        // An index of 0 is treated as no break chosen; any later entry records the break state and
        // sends the break command.
        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            CallEvvaTraFunctions("", "Break");
        }
        if (ManualDialOn.Checked)
        {
            // Manual dial writes a log row stamped with the current time and zero duration, then
            // flags the extension with Manual_On = 1.
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        }

        // Session call data is cleared before redirecting. The false argument lets the request
        // finish instead of aborting the thread, so execution continues past this block.
        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            Response.Redirect("CallWaiting.aspx", false);
        }
        // The ready command is sent only when no break was chosen, so a break and ready are never
        // both sent in one call.
        if (ddlBreak1.SelectedIndex <= 0)
        {
            CallEvvaTraFunctions("Ready", "Ready");
        }
    }

    public void SessionNull()
    {
        // This chained assignment sets every listed call-related session key to null in one
        // statement.
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }

    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The call type is trimmed and upper-cased, so "  chat " and "Chat" both match the
            // CHAT branch.
            var callType = dtProcessLogTemp.Rows[e.Row.RowIndex]["CallType"].ToString().Trim();
            if (callType.ToUpper() == "FB CHAT")
            {
                // Omni-channel rows get a clickable icon that passes the row's Log_Id to
                // showOmniDetail. Any unlisted type falls through to a plain phone icon with no
                // click handler.
                e.Row.Cells[1].Text = "<a style='color:#3b579d;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-facebook-square'></i></a>";
            }
            else if (callType.ToUpper() == "TWITTER")
            {
                e.Row.Cells[1].Text = "<a style='color:#5ca9dd;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-twitter-square'></i></a>";
            }
            else if (callType.ToUpper() == "CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#FF9800;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-comments'></i></a>";
            }
            else if (callType.ToUpper() == "WHATSAPP")
            {
                e.Row.Cells[1].Text = "<a style='color:#449b44;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-whatsapp'></i></a>";
            }
            else
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 18px;'><i class='fa fa-phone-square'></i></span>";
            }

            #region Agent Location
            // The location link is handled only when both coordinate columns exist in the bound
            // table.
            if (dtProcessLogTemp.Columns.Contains("SAN_Lat") && dtProcessLogTemp.Columns.Contains("SAN_Long"))
            {
                HyperLink SANAgentLoc = (HyperLink)e.Row.FindControl("SANAgentLoc");
                SANAgentLoc.Text = "Loc<img src='../Images/location.png'/>";
                // The link is made visible only when a latitude value is present; otherwise its
                // visibility is left as set in the markup.
                if (dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() != "")
                {
                    SANAgentLoc.Visible = true;
                }

                // The coordinates are joined as "lat,long" onto the maps place path, for example
                // "...place/12.9,77.6".
                SANAgentLoc.NavigateUrl = "https://www.google.co.in/maps/place/" + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() + "," + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Long"].ToString();


                if (SANAgentLoc.NavigateUrl == "")
                {
                    SANAgentLoc.Visible = false;
                }
            }
            #endregion
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod()]
    public static string OmniLog(string LogId, string PId)
    {
        try
        {
            DataTable dt = new DataTable();
            FunciotnClass objFun = new FunciotnClass();
            string sResult = string.Empty;

            // A null LogId passes this check, but the ?? below turns it into an empty id. Single
            // quotes are doubled before the id is put into the query.
            if (LogId != "")
            {
                dt = objFun.GetData("select * from process_" + objFun.StringToInt(PId) + "_Omni where logid='" + (LogId ?? "").Replace("'", "''") + "'");

            }
            if (dt.Rows.Count > 0)
            {
                // Matching rows are serialized as a JSON array of objects keyed by column name.
                return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            }
            else
            {
                // "101" means no rows, including when LogId is empty, and "401" means an exception
                // occurred. Client script has to tell these codes apart from JSON.
                return "101";
            }

        }
        catch (Exception ex)
        {
            return "401";
        }
    }

    public void CallEvvaTraFunctions(string PhoneNo, string state)
    {
        // When Use_Evvatra is unchecked, every state is ignored. An unrecognised state string also
        // does nothing.
        if (this.Use_Evvatra.Checked)
        {
            if (state == "Dial")
            {
                string dialResult = garterixObj.DialNo(this.txtExtensionNo.Text, PhoneNo, did_no_out.Text, lblprocessid.Text);
                // Any reply that does not contain "success" is shown to the agent. A reply that
                // also contains "DND" marks the extension's hangup cause as '-1'.
                if (dialResult.Contains("success") == false)
                {
                    this.DisplayMessage(dialResult);
                    if (dialResult.Contains("DND"))
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET ext_hangup_cause='-1' WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    }
                }
            }
            else if (state == "Hangup")
            {
                garterixObj.HangupCall(this.txtExtensionNo.Text, lblprocessid.Text);
            }
            else if (state == "Mute")
            {
                garterixObj.MuteUnmuteCall(this.txtExtensionNo.Text, "mute", lblprocessid.Text);
            }
            else if (state == "UnMute")
            {
                garterixObj.MuteUnmuteCall(this.txtExtensionNo.Text, "unmute", lblprocessid.Text);
            }
            else if (state == "Break")
            {
                // Break and ready both use the same API call and differ only in the action string,
                // scoped by campaign name and process id.
                garterixObj.CallGarteRixAPI(this.txtExtensionNo.Text, this.lblCampaignName.Text, "break", lblprocessid.Text);
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(this.txtExtensionNo.Text, this.lblCampaignName.Text, "ready", lblprocessid.Text);
            }
        }
    }




    /// <summary>
    /// Holds a string array and a message.
    /// </summary>
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
