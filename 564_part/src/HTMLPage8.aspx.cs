#pragma warning disable 1591

using System;
using System.Configuration;
using System.Data;
using System.Web;
using Newtonsoft.Json;
using SANExternalCode;


/// <summary>
///videocallingcustomer
/// </summary>
public partial class videocallingcustomer : System.Web.UI.Page {
    
    /// <summary>
    /// ScriptManager1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    /// <summary>
    /// companylogo control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Image companylogo;
    
    /// <summary>
    /// sanvCalling control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl sanvCalling;
    
    /// <summary>
    /// timer_1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.Timer timer_1;
    
    /// <summary>
    /// lblvideoUrl control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblvideoUrl;
    
    /// <summary>
    /// MID control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label MID;
    
    /// <summary>
    /// PID control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label PID;
    
    /// <summary>
    /// CID control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label CID;
    
    /// <summary>
    /// EXtNo control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label EXtNo;
    
    /// <summary>
    /// sVID control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label sVID;
    
    /// <summary>
    /// callType control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label callType;
    
    /// <summary>
    /// UpdatePanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel;
    
    /// <summary>
    /// sanmaindiv control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl sanmaindiv;
    
    /// <summary>
    /// form1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    
    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            companylogo.ImageUrl = FunctionClassObj.ExecuteScalarString("SELECT Company_Logo from Company_setup");
            if (Request.QueryString["UID"] != null) {
                CheckAgentFreeForCall();
                return;
            }
            if (Request.QueryString["VID"] != null) {
                VideoCall();
                return;
            }
            DisplayMessage("error", "Authentication fail");
        }
    }
    
    public void CheckAgentFreeForCall() {
        try {
            string vid = "";
            if (Session["VID"] == null) {
                vid = Guid.NewGuid().ToString().Replace("-", "");
            } else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Current_Calling_Video WHERE VID='" + Session["VID"].ToString().Replace("'", "''") + "'") > 0) {
                vid = Session["VID"].ToString();
            } else {
                Session["VID"] = null;
                vid = Guid.NewGuid().ToString().Replace("-", "");
            }
            string token = HttpUtility.UrlDecode(Request.QueryString["UID"]).Replace(" ", "+");
            dynamic data = JsonConvert.DeserializeObject(SANCrypto.DecryptText(token, ConfigurationManager.AppSettings["Developed_By"]), typeof(object));
            if (data.timeStamp != null) {
                if (DateTime.Now.CompareTo(Convert.ToDateTime(data.expireTime)) <= 0) {
                    long mid = Convert.ToInt64((string)data.MID.ToString());
                    long pid = Convert.ToInt64((string)data.PID.ToString());
                    long cid = Convert.ToInt64((string)data.CID.ToString());
                    MID.Text = mid.ToString();
                    PID.Text = pid.ToString();
                    CID.Text = cid.ToString();
                    callType.Text = data.callType;
                    if (Session["VID"] == null) {
                        long srNo = Convert.ToInt64((string)data.SrNo.ToString());
                        FunctionClassObj.ExecuteCommand("INSERT INTO Current_Calling_Video (LogDate,PID,CID,MID,SrNo,Agent_Name,ExtNo,CRM_UID,CallType,VID,PhoneNo) VALUES(GETDATE()," + pid.ToString() + "," + cid.ToString() + "," + mid.ToString() + "," + srNo.ToString() + ",'','','','" + (callType.Text == "video" ? "INV" : "IN") + "','" + vid + "','" + data.PhoneNo.ToString().Replace("'", "''") + "')");
                        Session["VID"] = vid;
                    }
                    if (callType.Text == "video") {
                        this.Page.Title = "Video calling";
                        string videoApi = FunctionClassObj.ExecuteScalarString("SELECT Video_Call_API FROM Company_setup");
                        if (videoApi != "") {
                            sVID.Text = vid;
                            sanvCalling.Attributes.Add("src", videoApi + "/cust/" + vid);
                            timer_1.Enabled = true;
                        } else {
                            DisplayMessage("error", "No API found");
                        }
                    } else {
                        this.Page.Title = "Audio calling";
                        string pbxIp = FunctionClassObj.ExecuteScalarString("SELECT PBX_Public_IP FROM Company_setup");
                        if (pbxIp != "") {
                            pbxIp = pbxIp.Contains("http") ? pbxIp : "http://" + pbxIp;
                            sVID.Text = vid;
                            sanvCalling.Attributes.Add("src", pbxIp.TrimEnd('/') + "/pbxadmin/dialplanapi/clicktocall?VID=" + vid + "&acdcode=" + data.acdCode.ToString());
                        } else {
                            DisplayMessage("error", "No API found");
                        }
                    }
                } else {
                    DisplayMessage("error", "token expire");
                }
            } else {
                DisplayMessage("error", "Invalid token");
            }
        } catch (Exception) {
            DisplayMessage("error", "Invalid token");
        }
    }
    
    public void VideoCall() {
        DataTable callData = FunctionClassObj.GetData("SELECT CCV.*,acd_code FROM Current_Calling_Video CCV JOIN Campaign_Master CM ON CCV.CID=CM.Campaign_Id WHERE VID='" + Request.QueryString["VID"].Replace("'", "") + "'");
        if (callData.Rows.Count > 0) {
            if (callData.Rows[0]["callType"].ToString() == "INV" || callData.Rows[0]["callType"].ToString() == "OV") {
                string videoApi = FunctionClassObj.ExecuteScalarString("SELECT Video_Call_API FROM Company_setup");
                if (videoApi != "") {
                    videoApi = videoApi + "/cust/" + Request.QueryString["VID"].Replace("'", "");
                    sanvCalling.Attributes.Add("src", videoApi);
                    return;
                }
                sanmaindiv.Attributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.Display, "none");
                DisplayMessage("error", "Video calling api not configure");
                return;
            }
            string pbxIp = FunctionClassObj.ExecuteScalarString("SELECT PBX_Public_IP FROM Company_setup");
            if (pbxIp != "") {
                pbxIp = pbxIp.Contains("http") ? pbxIp : "https://" + pbxIp;
                sVID.Text = Request.QueryString["VID"].Replace("'", "");
                sanvCalling.Attributes.Add("src", pbxIp.TrimEnd('/') + "/pbxadmin/dialplanapi/clicktocall?caller=" + Request.QueryString["VID"].Replace("'", "") + "&acdcode=" + callData.Rows[0]["acd_code"].ToString());
                return;
            }
            DisplayMessage("error", "No API found");
            return;
        }
        sanmaindiv.Attributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.Display, "none");
        DisplayMessage("error", "Either your session expire or invalid crenditals.");
    }
    
    public void DisplayMessage(string msgtype, string msg) {
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Alert", "ToastAlertMessage('" + msgtype + "','" + msg + "');", true);
    }
    
    protected void timer_1_Tick(object sender, EventArgs e) {
        sVID.ToolTip = "alex";
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Current_Calling_Video Where ClientConnected=1 AND VID='" + sVID.Text.Replace("'", "''") + "'") > 0) {
            sVID.ToolTip = "alex1";
            DataTable agent = FunctionClassObj.GetData("getAgentForVideoCalling " + Convert.ToInt64(CID.Text).ToString());
            if (agent.Rows.Count > 0) {
                EXtNo.Text = agent.Rows[0]["Extention_No"].ToString();
                string phoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No from Process_" + Convert.ToInt64(PID.Text).ToString() + "_master WHERE Master_Id=" + FunctionClassObj.StringToInt(MID.Text));
                FunctionClassObj.ExecuteCommand("UPDATE Current_Calling_Video SET ExtNo='" + EXtNo.Text.Replace("'", "''") + "',Agent_name='" + agent.Rows[0]["Agent_name"].ToString().Replace("'", "''") + "' WHERE VID='" + sVID.Text.Replace("'", "''") + "'; Update Admin_extention_master SET Caller_Id='" + phoneNo.Replace("'", "''") + "',state='INCOMING',V_Call=1,Out_In='IN',Call_Connected=1 WHERE Extention_no='" + EXtNo.Text.Replace("'", "''") + "'");
                DisplayMessage("success", "Agent Connected");
            } else {
                DisplayMessage("error", "No agent available,Please try after some time");
            }
            timer_1.Enabled = false;
            return;
        }
        DisplayMessage("error", "there is some error");
    }
}
