/*
 * Lets an agent send a text by SMS or WhatsApp to the phone numbers held for one process record,
 * and to any extra numbers typed in. On the first request it fills the template list and builds a
 * grid of numbers. The primary number comes from the query string, and the other rows are the
 * process's phone-type fields that hold a value. Picking a template fills the message box,
 * replacing its placeholders. The send button checks the attachment, schedule and channel, sends
 * to each typed number and each ticked grid row, and writes one SMS_Log row per send through one
 * of two generateSMSLog overloads. lnkattachement.NavigateUrl is the page state that decides
 * whether a file goes with the message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

public partial class SendSMS : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance runs every query and conversion on this page; a new page instance, and
    /// so a new helper, exists for each request.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the initial request, so postbacks from the send buttons do not rebind the
        // grid and the rows the agent ticked are still there to be read.
        if (!IsPostBack)
        {
            if (Request.QueryString["sType"] == "whatsapp")
                lblMessage.Text = "Make sure client is using whatsApp on this No";


            string HideNo = "false";
            string PhoneNo = "";
            // When hpo is present, the phone number passes through EncryptString; otherwise the
            // raw phoneNo query value is used as the primary number.
            if (Request.QueryString["hpo"]!=null)
            {
                HideNo = Convert.ToString(FunciotnClassObj.EncryptString(Request.QueryString["hpo"]));
                PhoneNo = Convert.ToString(FunciotnClassObj.EncryptString(Request.QueryString["phoneNo"]));
            }
            else
            {
                PhoneNo = Request.QueryString["phoneNo"];
            }

            string PIDNo = Convert.ToString(Request.QueryString["ProcessId"]);
           
            // The process's Hide_Phone_No value is what later decides which grid column is hidden.
            HideNo = FunciotnClassObj.ExecuteScalarString("select Hide_Phone_No from Process where pid="+ FunciotnClassObj.StringToInt(PIDNo));

            // The list holds templates with Process_Id 0 as well as those of this process, ordered
            // by name.
            FunciotnClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + FunciotnClassObj.StringToInt(PIDNo) + " ORDER BY Template_Name");


            if (!string.IsNullOrEmpty(PIDNo))
            {
                // Returns one row per field of type 'Phone No' in the process. Field_Value,
                // Field_Value_Hid and Send_SMS start empty or false and are filled below.
                DataTable dt = FunciotnClassObj.GetData("SELECT Field_Description,Field_Name,'' Field_Value,'' Field_Value_Hid,Convert(bit,0) Send_SMS FROM Process_Master WHERE Field_Type = 'Phone No' AND Pid = " + FunciotnClassObj.StringToInt(PIDNo));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Reads the column named by Field_Name from the process's own table in the row
                    // whose Phone_No matches the primary number. For pid 12 and field Alt_Phone
                    // the query is SELECT Alt_Phone FROM Process_12_Master WHERE Phone_No = '...'.
                    // Quotes are doubled so the number fits inside the literal.
                    dt.Rows[i]["Field_Value"] = FunciotnClassObj.ExecuteScalarString("SELECT " + dt.Rows[i]["Field_Name"].ToString() + " FROM Process_" + FunciotnClassObj.StringToInt(PIDNo) + "_Master WHERE Phone_No = '" + ("" + PhoneNo).Replace("'", "''") + "'");
                    // A masked form is made only for values longer than 6 characters: six
                    // asterisks plus the last four, so 9876543210 becomes ******3210. Shorter
                    // values keep an empty masked text.
                    if (dt.Rows[i]["Field_Value"].ToString() != "" && dt.Rows[i]["Field_Value"].ToString().Length > 6)
                        dt.Rows[i]["Field_Value_Hid"] = "******" + dt.Rows[i]["Field_Value"].ToString().Substring(dt.Rows[i]["Field_Value"].ToString().Length - 4);
                }
                // Walks backwards so that RemoveAt does not shift rows that have not been checked
                // yet. Fields with no value for this customer are dropped.
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                    if (string.IsNullOrEmpty(dt.Rows[i]["Field_Value"].ToString()))
                        dt.Rows.RemoveAt(i);

                // The primary number gets its own row, inserted at index 0 below, so it always
                // comes first and is ticked by default.
                DataRow drNew = dt.NewRow();
                // A value of "true" (any case) hides column 1. Any other value, including an empty
                // result, hides column 2, so only one of the two columns shows.
                if (HideNo.ToLower() == "true")
                    GridView1.Columns[1].Visible = false;
                else
                    GridView1.Columns[2].Visible = false;

                drNew["Field_Description"] = "Primary Phone No";
                drNew["Field_Value"] = PhoneNo;
                // This mask uses a 4-character threshold rather than the 6 above. "1234" gives
                // ******1234, while "12" or a null number gives just ******.
                drNew["Field_Value_Hid"] = ("" + PhoneNo).Length >= 4 ? "******" + PhoneNo.Substring(PhoneNo.Length - 4) : "******";
                drNew["Send_SMS"] = true;
                dt.Rows.InsertAt(drNew, 0);

                GridView1.DataSource = dt;
                GridView1.DataBind();
            }
        }
    }

    protected void btnSend_Click(object sender, EventArgs e)
    {
        bool IsChecked = false;
        CheckBox chkSend = null;

        // Maximum message length for the selected template; 0 means no truncation below.
        int MaxLen = FunciotnClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
        // Per-process credentials: one string for immediate SMS, one for scheduled SMS and one for
        // WhatsApp. If the process row is missing, all three stay empty.
        DataTable dt1 = FunciotnClassObj.GetData("SELECT Authentication_String,Schedule_Authentication_String,WhatsApp_API FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + "'");
        string Authentication_String = "";
        string Schedule_Authentication_String = "";
        string WhatsApp_API = "";
        if (dt1.Rows.Count > 0)
        {
            Authentication_String = dt1.Rows[0]["Authentication_String"].ToString();
            Schedule_Authentication_String = dt1.Rows[0]["Schedule_Authentication_String"].ToString();
            WhatsApp_API = dt1.Rows[0]["WhatsApp_API"].ToString();
        }

        string Message = SMSMessage.Text.Trim();
        // Only the sent text is cut. With MaxLen 160 and a 200-character message, the first 160
        // characters go out. The log calls still record the full box text with apostrophes
        // removed.
        if (MaxLen != 0 && SMSMessage.Text.Trim().Length > MaxLen)
            Message = SMSMessage.Text.Trim().Substring(0, MaxLen);
        // Accepts only types whose MIME string contains pdf or starts with image/, video/ or
        // audio/; anything else stops before any send. The file is stored under a random GUID name
        // that keeps the extension, the original name becomes the link text, and setting
        // NavigateUrl makes the later branches send it as a file.
        if (FileUpload1.HasFile)
        {
            string fileName = Path.GetFileName(FileUpload1.PostedFile.FileName);
            string mimeType = MimeMapping.GetMimeMapping(fileName);
            if (!(mimeType.Contains("pdf") || mimeType.StartsWith("image/") || mimeType.StartsWith("video/") || mimeType.StartsWith("audio/")))
            {
                lblMessage.Text = "Attachment type is not supported.";
                return;
            }
            string storedName = Guid.NewGuid().ToString("N") + Path.GetExtension(fileName);
            FileUpload1.SaveAs(Server.MapPath("~\\WAAttachment\\" + storedName));
            lnkattachement.NavigateUrl = "~\\WAAttachment\\" + storedName;
            lnkattachement.Text = fileName;
        }
        // The schedule checks run in order (empty, not a date, in the past), and each one stops
        // the whole send.
        if (IsSendScheduleSMS.Checked && string.IsNullOrEmpty(Schedule_Date.Text.Trim()))
        {
            lblMessage.Text = "Date and time are required for scheduled SMS.";
            Schedule_Date.Focus();
            return;
        }

        if (IsSendScheduleSMS.Checked && !FunciotnClassObj.IsDate(Schedule_Date.Text))
        {
            lblMessage.Text = "Date provided is not a valid date for scheduled SMS.";
            Schedule_Date.Focus();
            return;
        }

        if (IsSendScheduleSMS.Checked)
        {
            // The database works out the seconds from its own current time to the chosen date plus
            // hour:minute. A negative result means the time has already passed.
            if (FunciotnClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + (FunciotnClassObj.DateToMDY(Schedule_Date.Text.Trim()) + " " + Schedule_Time_Hr.SelectedValue + ":" + Schedule_Time_MM.SelectedValue).Replace("'", "''") + "') ") < 0)
            {
                lblMessage.Text = "scheduled time should be greater than current time.";
                Schedule_Date.Focus();
                return;
            }
        }

        // Picking WhatsApp in MessageType needs the process's WhatsApp_API string.
        if(MessageType.SelectedValue== "WhatsApp" && string.IsNullOrEmpty(WhatsApp_API))
        {
            lblMessage.Text = "WhatsApp Api not available.";
            return;
        }



        // Built even for immediate sends, but only the scheduled branches use it.
        string SchduleDate = Schedule_Date.Text.Trim() + " " + Schedule_Time_Hr.SelectedValue + ":" + Schedule_Time_MM.SelectedValue;
        if (OtherPhone_No.Text != "")
        {

            // The typed numbers are comma-separated. Entries that do not convert to a positive
            // number are skipped, and the converted value's text is what gets sent.
            string[] PhoneNoList = OtherPhone_No.Text.Split(',');
            for (int cnt = 0; PhoneNoList.Length > cnt; cnt++)
            {
                if (FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]) > 0)
                {
                    // Scheduled sends ignore the channel choice: they always go through SendSMS
                    // with the schedule string and are logged with the schedule-aware overload.
                    if (IsSendScheduleSMS.Checked)
                    {
                        lblMessage.Text = FunciotnClassObj.SendSMS(Schedule_Authentication_String, FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), Message, SchduleDate);
                        generateSMSLog(FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(),
                            Convert.ToString(Session["Agent_Name"]),
                            Convert.ToString(Session["pid"]), SchduleDate, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));


                    }
                    else
                    {
                        // An sType of whatsapp in the query string posts directly and prefixes 91
                        // to the number. It sends a text-only message or a file depending on
                        // whether NavigateUrl is set. Otherwise MessageType picks between plain
                        // SMS and WhatsApp through SendSMS, or a file post when an attachment
                        // exists.
                        if (Request.QueryString["sType"] == "whatsapp")
                        {
                            if(lnkattachement.NavigateUrl=="")
                                lblMessage.Text =  Convert.ToString(SendWhatsAppTemplateMessage(Message, "91" + FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), Convert.ToString(Request.QueryString["ProcessId"]),Convert.ToString(Session["CampaignId"]), System.DateTime.Now.ToString("ddMMyyHHmm")));
                            else
                                lblMessage.Text = Convert.ToString(SendWhatsAppFile(Message, Server.MapPath(lnkattachement.NavigateUrl), "91" + FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), System.DateTime.Now.ToString("ddMMyyHHmm")));
                        }
                        else if (MessageType.SelectedValue == "SMS")
                            lblMessage.Text = FunciotnClassObj.SendSMS(Authentication_String, FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), Message);
                        else
                        {
                            if (lnkattachement.NavigateUrl == "")
                                lblMessage.Text = FunciotnClassObj.SendSMS(WhatsApp_API, FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), Message);
                            else
                                lblMessage.Text = Convert.ToString(SendWhatsAppFile(Message, Server.MapPath(lnkattachement.NavigateUrl), "91" + FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), System.DateTime.Now.ToString("ddMMyyHHmm")));
                        }

                        // Every immediate send is logged with the provider response as its status,
                        // along with the channel and attachment path. lblMessage is overwritten
                        // per recipient, so only the last response stays visible.
                        generateSMSLog(FunciotnClassObj.StringToDecimal(PhoneNoList[cnt]).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(),
                        Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]),
                        FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])), MessageType.SelectedValue,lnkattachement.NavigateUrl);
                    }
                }
            }
        }
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            // The tick box is looked up in cell 2 and the full number in the lblPhone label. Rows
            // without the checkbox count as unticked.
            chkSend = (CheckBox)GridView1.Rows[i].Cells[2].FindControl("chkSend_SMS");
            Label lbl_PhoneNo = (Label)GridView1.Rows[i].FindControl("lblPhone");
            IsChecked = (chkSend != null && chkSend.Checked ? true : false);
            if (IsChecked)
            {
                // Grid rows follow the same routing as the typed numbers, but the label text is
                // passed to SendSMS unconverted.
                if (IsSendScheduleSMS.Checked)
                {
                    lblMessage.Text = FunciotnClassObj.SendSMS(Schedule_Authentication_String, lbl_PhoneNo.Text, Message, SchduleDate);
                    generateSMSLog(lbl_PhoneNo.Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(),
                        Convert.ToString(Session["Agent_Name"]),
                        Convert.ToString(Session["pid"]), SchduleDate, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));


                }
                else
                {
                    if (Request.QueryString["sType"] == "whatsapp")
                    {
                        if (lnkattachement.NavigateUrl == "")
                            lblMessage.Text = Convert.ToString(SendWhatsAppTemplateMessage(Message, "91" + FunciotnClassObj.StringToDecimal(lbl_PhoneNo.Text).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), System.DateTime.Now.ToString("ddMMyyHHmm")));
                        else
                            lblMessage.Text = Convert.ToString(SendWhatsAppFile(Message, Server.MapPath(lnkattachement.NavigateUrl), "91" + FunciotnClassObj.StringToDecimal(lbl_PhoneNo.Text).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), System.DateTime.Now.ToString("ddMMyyHHmm")));
                    }
                    else if (MessageType.SelectedValue == "SMS")
                        lblMessage.Text = FunciotnClassObj.SendSMS(Authentication_String, lbl_PhoneNo.Text, Message);
                    else
                    {
                        if (lnkattachement.NavigateUrl == "")
                            lblMessage.Text = FunciotnClassObj.SendSMS(WhatsApp_API, lbl_PhoneNo.Text, Message);
                        else
                            lblMessage.Text = Convert.ToString(SendWhatsAppFile(Message, Server.MapPath(lnkattachement.NavigateUrl), "91" + FunciotnClassObj.StringToDecimal(lbl_PhoneNo.Text).ToString(), Convert.ToString(Request.QueryString["ProcessId"]), Convert.ToString(Session["CampaignId"]), System.DateTime.Now.ToString("ddMMyyHHmm")));
                    }

                    generateSMSLog(lbl_PhoneNo.Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(),
                    Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]),
                    FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])), MessageType.SelectedValue, lnkattachement.NavigateUrl);
                }
            }
        }
    }

    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Does nothing when the selected value is "--Select--".
        if (SMS_Template.SelectedValue != "--Select--")
        {
            DataTable dt = FunciotnClassObj.GetData("SELECT Template_Text,WhatsApp_Attachement FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
            if (dt.Rows.Count > 0)
            {
                // The template's attachment path replaces any earlier one, and an empty value
                // clears it. A file uploaded at send time still overrides it in btnSend_Click.
                lnkattachement.NavigateUrl = dt.Rows[0]["WhatsApp_Attachement"].ToString();
                if(lnkattachement.NavigateUrl!="")
                    lnkattachement.Text= Path.GetFileName(dt.Rows[0]["WhatsApp_Attachement"].ToString()); 

                // The template text is fetched again, shown, and then has its placeholders
                // replaced. For example, <<Agent_Name>> becomes the session's Agent_Name.
                string message = SMSMessage.Text = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
                message = message.Replace("<<Agent_Name>>", Convert.ToString(Session["Agent_Name"]));
                if (FunciotnClassObj.StringToInt(Request.QueryString["MasterId"]) > 0)
                {
                    // Runs only with a positive MasterId. Every column of that master row replaces
                    // its matching placeholder, so <<Customer_Name>> takes that column's value
                    // from the first returned row.
                    DataTable dt_Data = FunciotnClassObj.GetData("SELECT * FROM PROCESS_" + FunciotnClassObj.StringToInt(Request.QueryString["ProcessId"]) + "_Master where Master_Id=" + FunciotnClassObj.StringToInt(Request.QueryString["MasterId"]));
                    foreach(DataColumn dc in dt_Data.Columns)
                    {
                        message = message.Replace("<<" + dc.ColumnName + ">>",dt_Data.Rows[0][dc.ColumnName].ToString());
                    }
                }
                SMSMessage.Text = message;
            }
        }
    }

    /// <summary>
    /// Sends nothing from the server. It registers browser scripts that open a WhatsApp chat window
    /// per number, with 91 prefixed and the message URL-escaped, so "Hi there" becomes Hi%20there.
    /// </summary>
    protected void btnWhatsap_Click(object sender, ImageClickEventArgs e)
    {
        CheckBox chkSend = null;
        string Message = SMSMessage.Text.Trim();
        bool IsChecked = false;

        // The extra-number box is read here as one whole value, not split on commas as in
        // btnSend_Click.
        if (FunciotnClassObj.StringToDecimal(OtherPhone_No.Text) > 0)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), OtherPhone_No.Text, "window.open('https://wa.me/91" + FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString() + "?text=" + Uri.EscapeDataString(Message) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
        }
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            chkSend = (CheckBox)GridView1.Rows[i].Cells[2].FindControl("chkSend_SMS");
            IsChecked = (chkSend != null && chkSend.Checked ? true : false);
            if (IsChecked)
            {
                // The script key and window name both carry the row index (CustomizeURL0,
                // CustomizeURL1, ...). Each ticked row therefore registers its own script and
                // opens its own window rather than reusing one.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Message + "_" + i.ToString(), "window.open('https://wa.me/91" + FunciotnClassObj.StringToDecimal(GridView1.Rows[i].Cells[1].Text).ToString() + "?text=" + Uri.EscapeDataString(Message) + "','CustomizeURL" + i.ToString() + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
            }
        }
    }
    /// <summary>
    /// Logs scheduled sends. Both Log_Date and Schedule_DateTime hold the converted schedule time.
    /// </summary>
    public void generateSMSLog(string phoneNo, string smsMessage, string DeliveryStatus, string userId, string pid, string Schedule_DateTime, int campaignId)
    {
        // SAN_SMS_STATUS is 0 when Company_Setup's Instant_SMS is 0 or NULL, and 1 otherwise.
        int SANISTANT_SMS = FunciotnClassObj.ExecuteScalar("SELECT CASE WHEN Instant_SMS=0 OR Instant_SMS IS NULL THEN 0 ELSE 1 END FROM Company_Setup");
        // Splits on commas and builds one INSERT per non-empty entry into a single batch; "98,,97"
        // gives two inserts. The message uses an N'' literal so non-ASCII text is kept.
        string[] PhoneNoArray = phoneNo.Split(',');
        string CommandText = string.Empty;
        for (int i = 0; i < PhoneNoArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(PhoneNoArray[i]))
            {
                CommandText = CommandText + "INSERT INTO SMS_Log(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Schedule_DateTime,Campaign_Id,SAN_SMS_STATUS) Values('" + ("" + FunciotnClassObj.DateToMDY(Schedule_DateTime)).Replace("'", "''") + "','" + PhoneNoArray[i].Replace("'", "''") + "',N'" + smsMessage.Replace("'", "''") + "','" + ("" + DeliveryStatus).Replace("'", "''") + "','" + ("" + userId).Replace("'", "''") + "','" + ("" + pid).Replace("'", "''") + "','" + ("" + FunciotnClassObj.DateToMDY(Schedule_DateTime)).Replace("'", "''") + "','" + campaignId + "'," + SANISTANT_SMS + ");";
            }
        }
        // No command runs when every entry was empty.
        if (CommandText != string.Empty)
        {
            FunciotnClassObj.ExecuteCommand(CommandText);
        }
    }

    /// <summary>
    /// Posts a JSON-serialised PostWhatsApp holding the recipient and text to the URL in the
    /// SurboWhatsAppUrl app setting. It returns the response body, or the exception message on any
    /// failure, and the caller shows and logs either one as the delivery status.
    /// </summary>
    public string SendWhatsAppTemplateMessage(string Tempalate, string ToNumber, string PID, string CID, string id)
    {

        string responsestring = "";
        
        try
        {
            // This sets the allowed TLS versions for the whole process, not just this request, and
            // it must be set before the request is created.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["SurboWhatsAppUrl"]);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Authorization", "Token YOUR_AUTH_TOKEN");

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                PostWhatsApp postWhatsApp = new PostWhatsApp("YOUR_FB_ID", ToNumber, "surbo", Tempalate);
                streamWriter.Write(JsonConvert.SerializeObject(postWhatsApp));
                streamWriter.Flush();
            }
            {
                // Any non-success HTTP status surfaces as an exception, so its message becomes the
                // returned string.
                var httpResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responsestring = streamReader.ReadToEnd();
                    httpResponse.Close();
                }
            }
        }
        catch (Exception Ex)
        {
            responsestring = Ex.Message;
        }

        return responsestring;
    }


    /// <summary>
    /// Logs immediate sends. Log_Date is the database's current time, SAN_SMS_STATUS is always 1
    /// and no schedule time is stored. Like the other overload, it writes one INSERT per non-empty
    /// comma-separated number in a single batch.
    /// </summary>
    public void generateSMSLog(string phoneNo, string smsMessage, string DeliveryStatus, string userId, string pid, int campaignId, string MsgType, string  Attachment)
    {

        int SANISTANT_SMS = 1;
        string[] PhoneNoArray = phoneNo.Split(',');
        string CommandText = string.Empty;
        for (int i = 0; i < PhoneNoArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(PhoneNoArray[i]))
            {
                CommandText = CommandText + "INSERT INTO SMS_Log(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Campaign_Id,SAN_SMS_STATUS,MsgType,WA_Attachement) Values(GetDate(),'" + PhoneNoArray[i].Replace("'", "''") + "',N'" + smsMessage.Replace("'", "''") + "','" + ("" + DeliveryStatus).Replace("'", "''") + "','" + ("" + userId).Replace("'", "''") + "','" + ("" + pid).Replace("'", "''") + "','" + campaignId + "'," + SANISTANT_SMS + ",'" + ("" + MsgType).Replace("'", "''") + "','" + ("" + Attachment).Replace("'", "''") + "');";
            }
        }
        if (CommandText != string.Empty)
        {
            FunciotnClassObj.ExecuteCommand(CommandText);
        }
    }

    /// <summary>
    /// The provider receives a public URL, not the file itself. AttachmentFilePath is used only to
    /// pick the media type and the fallback file name.
    /// </summary>
    public string SendWhatsAppFile(string Tempalate, string AttachmentFilePath, string ToNumber, string PID, string CID, string id)
    {
        lblMessage.ToolTip = Request.Url.Scheme + "://" + Request.Url.Authority + lnkattachement.NavigateUrl.Replace("~", "").Replace("\\","/");
        var responsestring = "";

        try
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["SurboWhatsAppUrl"]);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Authorization", "Token YOUR_AUTH_TOKEN");

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                // The media type is "document~" plus a file name for PDFs, using the uploaded name
                // if a file was posted and the stored file name otherwise. Any other type uses the
                // MIME family before the slash, so image/png gives image.
                PostWhatsApp postWhatsApp = new PostWhatsApp("YOUR_FB_ID", ToNumber, "surbo", Tempalate,true, Request.Url.Scheme + "://" + Request.Url.Authority + lnkattachement.NavigateUrl.Replace("~", "").Replace("\\", "/"),(MimeMapping.GetMimeMapping(AttachmentFilePath).Contains("pdf") ? "document~" + (FileUpload1.HasFile ? FileUpload1.PostedFile.FileName : Path.GetFileName(AttachmentFilePath)) : MimeMapping.GetMimeMapping(AttachmentFilePath).Split('/')[0]));
                streamWriter.Write(JsonConvert.SerializeObject(postWhatsApp));
                streamWriter.Flush();
            }
            {
                var httpResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responsestring = streamReader.ReadToEnd();
                    httpResponse.Close();
                }
            }
        }
        catch (Exception Ex)
        {
            responsestring = Ex.Message;
        }

        return responsestring;

    }

    /// <summary>
    /// Posts a PostWhatspp2 holding the sender, recipient, text and ID to a fixed endpoint, with
    /// the key sent as a Bearer value in an Authentication header. Failures come back as the
    /// exception message, as in the other senders.
    /// </summary>
    private string SendMessageKarix(string Tempalate, string ToNumber, string FromNumber, string AuthKey,string ID)
    {

        string responsestring = "";

        try
        {

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var request = (HttpWebRequest)WebRequest.Create("https://rcmapi.instaalerts.zone/services/rcm/sendMessage");

            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Authentication", "Bearer " + AuthKey);

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {

                PostWhatspp2 postWhatsApp = new PostWhatspp2(FromNumber, ToNumber, Tempalate,ID);
                streamWriter.Write(JsonConvert.SerializeObject(postWhatsApp));
                streamWriter.Flush();
            }
            {
                var httpResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responsestring = streamReader.ReadToEnd();
                    httpResponse.Close();
                }
            }
        }
        catch (Exception Ex)
        {
            responsestring = Ex.Message;
        }

        return responsestring;

    }

    private string SendMessageWithAttachmentKarix(string Tempalate, string AttachmentFilePath, string ToNumber, string FromNumber, string AuthKey, string ID)
    {

        string responsestring = "";
        try
        {

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var request = (HttpWebRequest)WebRequest.Create("https://rcmapi.instaalerts.zone/services/rcm/sendMessage");

            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Authentication", "Bearer " + AuthKey);

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {

                // Uses the same URL and media-type rules as SendWhatsAppFile. For PDFs, though,
                // the name always comes from FileUpload1's posted file, so that file must exist
                // when this runs.
                PostWhatspp2 postWhatsApp = new PostWhatspp2(FromNumber, ToNumber, Tempalate, Request.Url.Scheme + "://" + Request.Url.Authority + lnkattachement.NavigateUrl.Replace("~","").Replace("\\","/"),(MimeMapping.GetMimeMapping(AttachmentFilePath).Contains("pdf")?"document~"+FileUpload1.PostedFile.FileName: MimeMapping.GetMimeMapping(AttachmentFilePath).Split('/')[0]));
                streamWriter.Write(JsonConvert.SerializeObject(postWhatsApp));
                streamWriter.Flush();
            }
            {
                var httpResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responsestring = streamReader.ReadToEnd();
                    httpResponse.Close();
                }
            }
        }
        catch (Exception Ex)
        {
            responsestring = Ex.Message;
        }

        return responsestring;

    }

}
