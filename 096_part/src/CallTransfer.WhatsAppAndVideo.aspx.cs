using System;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

// The part of 096_part/src/CallTransfer.aspx.cs that the built CallTransfer (511_CallBack) lacks: the
// channel icons of the SMS/e-mail/WhatsApp log, the WhatsApp send page method, the attended transfer and the agent's
// video call.
public partial class CallTransfer
{
    DataTable dtex;
    protected ImageButton imgBtnVcall;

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
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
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
                        string waFolder = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/WAAttachment")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        string filePath = Path.GetFullPath(HttpContext.Current.Server.MapPath(uri.AbsolutePath));
                        if (filePath.StartsWith(waFolder, StringComparison.OrdinalIgnoreCase))
                            sResult = objFun.SendWhatsAppFile(filePath, WAAPI, PhoneNo, " ");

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
            VID = Guid.NewGuid().ToString().Replace("-", "");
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
}
