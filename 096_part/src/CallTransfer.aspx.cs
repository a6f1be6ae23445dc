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
    private garterix garterixObj = new garterix();
    DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy =" ORDER BY No_Of_Attempts,SrNo ";
    private string sHangupCauseCode = "";


    public Task SendNotificationFromFirebaseCloud(string PhoneNo)
    {
        return Task.Run(() =>
        {
            try
            {
                DataTable dtParameters = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup WITH(NOLOCK)");

                var webAddr = "https://fcm.googleapis.com/fcm/send";

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(webAddr);

                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtParameters.Rows[0]["Auth_Key"].ToString());
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtParameters.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";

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
                    var result = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        });
    }
    public async void CallTask(string PhoneNo)
    {
        await SendNotificationFromFirebaseCloud(PhoneNo);
    }

    public void ApplyBreakManualDialOn(string callfrom)
    {
        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            CallEvvaTraFunctions("", "Break");
        }
        if (ManualDialOn.Checked)
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        }

        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            Response.Redirect("CallWaiting.aspx", false);
        }
        if (ddlBreak1.SelectedIndex <= 0 || ManualDialOn.Checked == false)
        {
            CallEvvaTraFunctions("Ready", "Ready");
        }
    }

    public void SessionNull()
    {
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }

    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            var callType = dtProcessLogTemp.Rows[e.Row.RowIndex]["CallType"].ToString().Trim();
            if (callType.ToUpper() == "FB CHAT")
            {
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
            if (dtProcessLogTemp.Columns.Contains("SAN_Lat") && dtProcessLogTemp.Columns.Contains("SAN_Long"))
            {
                HyperLink SANAgentLoc = (HyperLink)e.Row.FindControl("SANAgentLoc");
                SANAgentLoc.Text = "Loc<img src='../Images/location.png'/>";
                if (dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() != "")
                {
                    SANAgentLoc.Visible = true;
                }

                SANAgentLoc.NavigateUrl = "https://www.google.co.in/maps/place/" + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() + "," + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Long"].ToString();


                if (SANAgentLoc.NavigateUrl == "")
                {
                    SANAgentLoc.Visible = false;
                }
            }
            #endregion
        }
    }
    protected void gvLogTable_gvsmsemailwa(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            String Calltype = e.Row.Cells[1].Text.Trim();
            switch (Calltype)
            {
                case "incoming WhatsApp":
                    e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 15px;'><i class='fa fa-angle-double-down'></i> <i class='fa fa-whatsapp'></i></span>"; break;
                case "Outgoing WhatsApp":
                    e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-whatsapp'></i></span>"; break;
                case "Outgoing SMS":
                    e.Row.Cells[1].Text = "<span style='color:#FF9800;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-comment'></i></span>"; break;
                case "incoming SMS":
                    e.Row.Cells[1].Text = "<span style='color:#FF9800;font-size: 15px;'><i class='fa fa-angle-double-down'></i><i class='fa fa-comment'></i></span>"; break;
                case "Outgoing Email":
                    e.Row.Cells[1].Text = "<span style='color:#007bff;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-envelope'></i></span>"; break;
            }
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

            if (LogId != "")
            {
                dt = objFun.GetData("select * from process_" + objFun.StringToInt(PId) + "_Omni where logid='" + (LogId ?? "").Replace("'", "''") + "'");

            }
            if (dt.Rows.Count > 0)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            }
            else
            {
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
        if (this.Use_Evvatra.Checked)
        {
            if (state == "Dial")
            {
                string dialResult = garterixObj.DialNo(this.txtExtensionNo.Text, PhoneNo, did_no_out.Text, lblprocessid.Text);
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
                garterixObj.CallGarteRixAPI(this.txtExtensionNo.Text, this.lblCampaignName.Text, "break", lblprocessid.Text);
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(this.txtExtensionNo.Text, this.lblCampaignName.Text, "ready", lblprocessid.Text);
            }
        }
    }
    protected void ImgBtnATransfer_Click1(object sender, ImageClickEventArgs e)
    {
        if (txtSANOther_Phone_No.Text != "")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'AREDIRECT" + txtSANOther_Phone_No.Text.Replace("'", "''") + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            UpdateCRMState("Call ATransfer", FunctionClassObj.StringToInt(lblCampaignId.Text));
            txtSANOther_Phone_No.ToolTip = txtSANOther_Phone_No.Text;
            txtSANOther_Phone_No.Text = "";
        }
        else
        {
            DisplayMessage("Enter Other Phone no for attendee Transfer");
            txtSANOther_Phone_No.Focus();
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod()]
    public static string SendMessageToWa(string msg, string PhoneNo, string msgType, string CrmUID, string PID, string WAAPI, bool isChat)
    {
        string sResult = "";
        string postPara = "";
        string logType = "whatsapp";
        FunciotnClass objFun = new FunciotnClass();

        PhoneNo = objFun.EncryptString(PhoneNo);
        if (msgType != "Text")
        {
            logType = "whatsapp ATTACHMENT";
        }
        DataTable dt = objFun.GetData("select WhatsAppNo,Agent_Url from OMNI_Setup Where CID=" + objFun.StringToInt(System.Web.HttpContext.Current.Session["CampaignId"].ToString()));

        try
        {
            if (dt.Rows.Count > 0)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                WebRequest requestObj = WebRequest.Create(dt.Rows[0]["Agent_Url"].ToString().Replace("agent.js", "sendtowa.aspx"));
                requestObj.Method = "POST";
                requestObj.ContentType = "application/json";
                using (var streamWriter = new StreamWriter(requestObj.GetRequestStream()))
                {
                    var obj = new { phone_no = PhoneNo, whatsapp_no = dt.Rows[0]["WhatsAppNo"].ToString(), type = msgType == "Text" ? "text" : "attchment", message = msg.Replace(@"\", "/") };
                    postPara = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                    streamWriter.Write(postPara);
                    streamWriter.Flush();
                }

                WebResponse webResponse = requestObj.GetResponse();
                using (Stream webStream = webResponse.GetResponseStream())
                using (StreamReader responseReader = new StreamReader(webStream))
                {
                    sResult = responseReader.ReadToEnd();
                    webResponse.Close();
                }
            }

            else
            {
                WAAPI = objFun.EncryptString(WAAPI);

                if (WAAPI != "")
                {
                    if (msgType == "Text")
                    {
                        sResult = objFun.SendSMS(WAAPI, PhoneNo, msg);
                    }
                    else
                    {
                        Uri uri = new Uri(msg.Replace(@"\", "/"));
                        sResult = objFun.SendWhatsAppFile(HttpContext.Current.Server.MapPath(uri.AbsolutePath), WAAPI, PhoneNo, " ");

                        sResult += HttpContext.Current.Server.MapPath(uri.AbsolutePath);
                    }
                }

            }
        }
        catch (Exception ex)
        {
            sResult = ex.Message;
        }

        objFun.ExecuteCommand("insert into process_" + objFun.StringToInt(PID) + "_Omni (ChatType, msg, SendBy,session_id) values ('" + logType + "',N'" + msg.Replace("'", "''") + "','Agent','" + CrmUID.Replace("'", "''") + "')");

        return sResult + postPara;
    }

    protected void imgBtnVcall_Click(object sender, ImageClickEventArgs e)
    {
        string VID = FunctionClassObj.ExecuteScalarString("SELECT VID from Current_Calling_Video WHERE Agent_name='" + lblagentName.Text.Replace("'", "''") + "' AND CRM_UID='" + lblCRM_Unique_ID.Text.Replace("'", "''") + "'");
        if (String.IsNullOrEmpty(VID))
        {
            Guid guid = Guid.NewGuid();
            VID = guid.ToString().Replace("-", "");
            FunctionClassObj.ExecuteCommand("INSERT INTO Current_Calling_Video (LogDate,PID,CID,MID,SrNo,Agent_Name,ExtNo,CRM_UID,CallType,VID,PhoneNo) VALUES(GETDATE()," + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])) + "," + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + "," + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblSrNo.Text) + ",'" + lblagentName.Text.Replace("'", "''") + "','" + Convert.ToString(Session["extention_no"]).Replace("'", "''") + "','" + lblCRM_Unique_ID.Text.Replace("'", "''") + "','INV','" + VID + "','" + Phone_No.Text.Replace("'", "''") + "'); Update Admin_Extention_Master SET V_Call =1 WHERE Extention_No='" + Convert.ToString(Session["extention_no"]).Replace("'", "''") + "'");
        }
        string url = "videocalling.aspx?VID=" + VID;
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script123", "window.open('" + url + "', 'camp', 'top=0,left=0,resizable=no,toolbar=no,titlebar=no,location=no,menubar=no,status=yes,scrollbars=yes,height=550,width=560').focus()", true);
    }

    public void OpenVideoCallUrl()
    {
        imgBtnVcall.Visible = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN ISNULL(Video_Call_API,'')='' THEN 0 ELSE 1 END FROM Company_Setup"));
        if (FunctionClassObj.StringToBoolean(dtex.Rows[0]["V_Call"].ToString()))
        {
            string VID = FunctionClassObj.ExecuteScalarString("SELECT VID from Current_Calling_Video WHERE Agent_name='" + lblagentName.Text.Replace("'", "''") + "' AND ExtNo='" + Convert.ToString(Session["extention_no"]).Replace("'", "''") + "' and Calltype='INV' and DATEDIFF(SS,LogDate,GETDATE())<=300");
            if (!string.IsNullOrEmpty(VID))
            {
                string url = "videocalling.aspx?VID=" + VID + "&CRMUID=" + lblCRM_Unique_ID.Text;
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script123", "window.open('" + url + "', 'camp', 'top=0,left=0,resizable=no,toolbar=no,titlebar=no,location=no,menubar=no,status=yes,scrollbars=yes,height=550, width=560').focus()", true);
            }
        }
    }

    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
