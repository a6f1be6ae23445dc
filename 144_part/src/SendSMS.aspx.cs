/*
 * Sends a text message to one or more phone numbers linked to a process record, either now or at a
 * scheduled time, and can also open chat windows in the browser for the same numbers. Page_Load
 * builds a grid of numbers: the primary number from the query string first, then every "Phone No"
 * field of the process's master table that has a value. It also loads the message templates, and
 * choosing a template fills the message box and substitutes placeholders. btnSend_Click picks an
 * API template string, validates any schedule, then calls SendSMSAPI for each typed extra number
 * and each checked grid row and logs every result. Both SendSMSAPI overloads return "SMS Queued"
 * without a request while instant sending is off in Company_Setup.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Web.UI.WebControls;

public partial class SendSMS : System.Web.UI.Page
{
    /// <summary>
    /// Helper used by every handler here for database reads and writes, type conversions and
    /// logging.
    /// </summary>
    private FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The grid and template list are built only on the first request, so checkbox choices made
        // in the grid survive the postback of a send.
        if (!IsPostBack)
        {  
            if (Request.QueryString["sType"] == "whatsapp")
            {
                lblMessage.Text = "Make sure client is using whatsApp on this No";
            }
            var iHideFirst4PhoneDigit = "false";
            string phone_no = "";
            // When hpo is present, both hpo and phoneNo pass through EncryptString before use;
            // otherwise the phone number is used exactly as given.
            if (Request.QueryString["hpo"] != null)
            {
                iHideFirst4PhoneDigit = Convert.ToString(FunciotnClassObj.EncryptString(Request.QueryString["hpo"]));
                phone_no = Convert.ToString(FunciotnClassObj.EncryptString(Request.QueryString["phoneNo"]));
            }
            else
            {
                phone_no = Request.QueryString["phoneNo"];
            }
           
            string processId = Convert.ToString(Request.QueryString["ProcessId"]);
            // The process's Hide_Phone_No value replaces whatever was set above, so only this
            // database value decides which grid column stays visible.
            iHideFirst4PhoneDigit = FunciotnClassObj.ExecuteScalarString("select Hide_Phone_No from Process where pid=" + FunciotnClassObj.StringToInt(processId));
            // Templates with Process_Id 0 are listed for every process, alongside the current
            // process's own templates.
            FunciotnClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + FunciotnClassObj.StringToInt(processId) + " ORDER BY Template_Name");
            if (!string.IsNullOrEmpty(processId))
            {
                // Each row stands for one phone-type field of the process. Field_Value,
                // Field_Value_Hid and Send_SMS start blank or false and are filled in below, and
                // Field_Name is later used as a column name in the per-process table
                // Process_<pid>_Master.
                DataTable PhoneNoDT = FunciotnClassObj.GetData("SELECT Field_Description,Field_Name,'' Field_Value,'' Field_Value_Hid,Convert(bit,0) Send_SMS FROM Process_Master WHERE Field_Type = 'Phone No' AND Pid = " + FunciotnClassObj.StringToInt(processId));
                for (var i = 0; i < PhoneNoDT.Rows.Count; i++)
                {
                    // Reads that field from the master record whose Phone_No equals the primary
                    // number, with single quotes doubled for the SQL literal.
                    PhoneNoDT.Rows[i]["Field_Value"] = FunciotnClassObj.ExecuteScalarString("SELECT " + PhoneNoDT.Rows[i]["Field_Name"].ToString() + " FROM Process_" + FunciotnClassObj.StringToInt(processId) + "_Master WHERE Phone_No = '" + (phone_no ?? "").Replace("'", "''") + "'");
                    // Only values longer than 6 characters are masked, for example "9876543210"
                    // gives "******3210"; shorter values leave Field_Value_Hid blank.
                    if (PhoneNoDT.Rows[i]["Field_Value"].ToString() != "" && PhoneNoDT.Rows[i]["Field_Value"].ToString().Length > 6)
                    {
                        PhoneNoDT.Rows[i]["Field_Value_Hid"] = "******" + PhoneNoDT.Rows[i]["Field_Value"].ToString().Substring((PhoneNoDT.Rows[i]["Field_Value"].ToString().Length)-4);
                    }
                }

                // Runs backwards so that removing a row does not shift the indexes of rows still
                // to be checked.
                for (var i = PhoneNoDT.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(PhoneNoDT.Rows[i]["Field_Value"].ToString()))
                    {
                        PhoneNoDT.Rows.RemoveAt(i);
                    }
                }

                DataRow primaryRow = PhoneNoDT.NewRow();
                // A value of "true" in any letter case hides column 1, anything else hides column
                // 2, so exactly one of the two columns stays visible.
                if (iHideFirst4PhoneDigit.ToLower() == "true")
                {
                    GridView1.Columns[1].Visible = false;
                }
                else
                    GridView1.Columns[2].Visible = false;
                
                primaryRow["Field_Description"] = "Primary Phone No";
                primaryRow["Field_Value"] = phone_no;
                // The primary number is masked at 4 or more characters, unlike the 6-character
                // rule above, so "12345" gives "******2345"; shorter or null numbers show only
                // asterisks.
                primaryRow["Field_Value_Hid"] = (phone_no ?? "").Length >= 4 ? "******" + phone_no.Substring(phone_no.Length-4) : "******";
                // The primary row is pre-checked and inserted at index 0 so it is always the first
                // row in the grid.
                primaryRow["Send_SMS"] = true;
                PhoneNoDT.Rows.InsertAt(primaryRow, 0);

                GridView1.DataSource = PhoneNoDT;
                GridView1.DataBind();
            }
            
            // The wapitr row is hidden for every process except 1, which is also the only process
            // whose send string comes from GetAPI.
            if(FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) != 1)
            {
                wapitr.Attributes.Add("style", "display:none");
            }
        }
    }

    protected void btnSend_Click(object sender, EventArgs e)
    {
        // Sending stops unless an item after the first is chosen in WhatsAppApi.
        if(WhatsAppApi.SelectedIndex <= 0)
        {
            lblMessage.Text = "Please Select API";
            WhatsAppApi.Focus();
            return;
        }

        bool chkSelected = false;
        CheckBox Selected = null;
        string APIString = "";
        // Process 1 takes its template from GetAPI; every other process reads
        // Authentication_String from its Process row.
        if (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) == 1)
        {
            APIString = GetAPI() ;
        }
        else
            APIString = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + "'");
        // A Max_Length of 0 means no limit. With a limit of 160 and a 200-character message, only
        // the first 160 characters are sent, but the logs below still record the full trimmed
        // text.
        int maxLength = FunciotnClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
        // The scheduled template is always read, but it is used only when IsSendScheduleSMS is
        // checked.
        string scheduleAPIString = FunciotnClassObj.ExecuteScalarString("SELECT Schedule_Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + "'");
        string sms = SMSMessage.Text.Trim();
        if (maxLength != 0 && SMSMessage.Text.Trim().Length > maxLength)
            sms = SMSMessage.Text.Trim().Substring(0, maxLength);

        // The schedule checks run in order (empty, not a date, not in the future), and each
        // failure shows its own message and stops the send.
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
            // DATEDIFF counts seconds from the server's current time to the chosen date, hour and
            // minute; a negative count means the time has passed, while exactly now (0) is
            // accepted.
            if (FunciotnClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + FunciotnClassObj.DateToMDY(Schedule_Date.Text.Trim()).Replace("'", "''") + " " + (Schedule_Time_Hr.SelectedValue ?? "").Replace("'", "''") + ":" + (Schedule_Time_MM.SelectedValue ?? "").Replace("'", "''") + "') ") < 0)
            {
                lblMessage.Text = "scheduled time should be greater than current time.";
                Schedule_Date.Focus();
                return;
            }
        }

        // Built from the raw date text rather than the DateToMDY form; it is passed both to the
        // scheduled API call and to the log.
        string scheduleDateTime = Schedule_Date.Text.Trim() + " " + Schedule_Time_Hr.SelectedValue + ":" + Schedule_Time_MM.SelectedValue;
        if (OtherPhone_No.Text != "")
        {
            // Extra numbers are comma-separated. Entries that StringToDecimal does not turn into a
            // value above zero are skipped, and the decimal's text is what gets sent, so "
            // 9876543210" is sent as "9876543210".
            string[] arrOtherPhoneNo = OtherPhone_No.Text.Split(',');
            for (int j = 0; arrOtherPhoneNo.Length > j; j++)
            {
                if (FunciotnClassObj.StringToDecimal(arrOtherPhoneNo[j]) > 0)
                {
                    if (IsSendScheduleSMS.Checked)
                    {
                        // lblMessage is overwritten for each recipient, so after the loops it
                        // shows only the last result. Each result is logged as that recipient's
                        // delivery status before the next send.
                        lblMessage.Text = SendSMSAPI(scheduleAPIString, FunciotnClassObj.StringToDecimal(arrOtherPhoneNo[j]).ToString(), sms, scheduleDateTime);
                        FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(arrOtherPhoneNo[j]).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), scheduleDateTime, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                    }
                    else
                    {
                        lblMessage.Text = SendSMSAPI(APIString, FunciotnClassObj.StringToDecimal(arrOtherPhoneNo[j]).ToString(), sms);
                        FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(arrOtherPhoneNo[j]).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                    }
                        
                }
            }
        }
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            // The checkbox is looked up in cell 2; a row with no such control counts as unchecked.
            Selected = (CheckBox)GridView1.Rows[i].Cells[2].FindControl("chkSend_SMS");
            chkSelected = (Selected != null ? Selected.Checked : false);
            if (chkSelected)
            {
                // The number sent for a grid row is the text of its lblPhone label.
                Label lblPhone = (Label)GridView1.Rows[i].FindControl("lblPhone");
                if (IsSendScheduleSMS.Checked)
                {
                    lblMessage.Text = SendSMSAPI(scheduleAPIString, lblPhone.Text, sms, scheduleDateTime);
                    // Scheduled grid sends are logged through this page's own generateSMSLog,
                    // which stores the schedule time as the log date.
                    generateSMSLog(lblPhone.Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), scheduleDateTime, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                }
                else
                {
                    lblMessage.Text = SendSMSAPI(APIString, lblPhone.Text, sms);
                    FunciotnClassObj.generateSMSLog(lblPhone.Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                }   
            }
        }
    }

    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The "--Select--" entry leaves the message box unchanged.
        if (SMS_Template.SelectedValue != "--Select--")
        {
            string msg = SMSMessage.Text = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
            // The template text gets the session's agent name in place of every <<Agent_Name>>
            // token.
            msg = msg.Replace("<<Agent_Name>>", Convert.ToString(Session["Agent_Name"]));
            // When MasterId is positive, every column of that master row replaces its matching
            // token; for example, a column named City with value X turns each <<City>> into X.
            // Only the first returned row is read.
            if (FunciotnClassObj.StringToInt(Request.QueryString["MasterId"]) > 0)
            {
                DataTable dtMaster = FunciotnClassObj.GetData("SELECT * FROM PROCESS_" + FunciotnClassObj.StringToInt(Request.QueryString["ProcessId"]) + "_Master where Master_Id=" + FunciotnClassObj.StringToInt(Request.QueryString["MasterId"]));
                foreach (DataColumn column in dtMaster.Columns)
                {
                    msg = msg.Replace("<<" + column.ColumnName + ">>", dtMaster.Rows[0][column.ColumnName].ToString());
                }
            }
            SMSMessage.Text = msg;
        }
    }

    protected void btnWhatsap_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        CheckBox Selected = null;
        string wPMsg = SMSMessage.Text.Trim();  
        bool chkSelected = false;
        // Here OtherPhone_No is treated as a single number and is not split on commas; if it does
        // not convert to a value above zero, no window opens for it.
        if(FunciotnClassObj.StringToDecimal(OtherPhone_No.Text)>0)
        {
            // The script key is the typed number, so a second registration with the same key is
            // ignored. The message is URL-escaped before it goes into the link's text parameter.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), OtherPhone_No.Text, "window.open('https://wa.me/91" + FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString() + "?text=" + Uri.EscapeDataString(wPMsg) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
        }
        
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            // Unlike btnSend_Click, the number is read from the text of cell 1 rather than from
            // lblPhone.
            Selected = (CheckBox)GridView1.Rows[i].Cells[2].FindControl("chkSend_SMS");
            chkSelected = (Selected != null ? Selected.Checked : false);
            // The window name and script key both carry the row index, so each checked row opens
            // its own window instead of reusing one.
            if (chkSelected)
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), wPMsg + "_" + i.ToString(), "window.open('https://wa.me/91" + FunciotnClassObj.StringToDecimal(GridView1.Rows[i].Cells[1].Text).ToString() + "?text=" + Uri.EscapeDataString(wPMsg) + "','CustomizeURL" + i.ToString() + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
        }
    }

    /// <summary>
    /// Builds one INSERT per non-empty comma-separated number and runs them all in a single
    /// ExecuteCommand; nothing is run when no number remains. Log_Date and Schedule_DateTime both
    /// hold the schedule time after DateToMDY, and SAN_SMS_STATUS holds the 0 or 1 instant-sending
    /// flag read first.
    /// </summary>
    public void generateSMSLog(string phoneNo, string smsMessage, string DeliveryStatus, string userId, string pid, string Schedule_DateTime, int campaignId)
    {
        //**//UPDATES THE SMS LOG TABLE
        int instantSMS = FunciotnClassObj.ExecuteScalar("SELECT CASE WHEN Instant_SMS=0 OR Instant_SMS IS NULL THEN 0 ELSE 1 END FROM Company_Setup");
        string[] phoneNoArray = phoneNo.Split(',');
        string strCommand = string.Empty;
        for (int i = 0; i < phoneNoArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(phoneNoArray[i]))
            {
                // Single quotes are doubled in each text value, and the N prefix keeps the message
                // as Unicode in SQL Server.
                strCommand = strCommand + "INSERT INTO SMS_Log(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Schedule_DateTime,Campaign_Id,SAN_SMS_STATUS) Values('" + FunciotnClassObj.DateToMDY(Schedule_DateTime) + "','" + phoneNoArray[i].Replace("'", "''") + "',N'" + smsMessage.Replace("'","''") + "','" + (DeliveryStatus ?? "").Replace("'", "''") + "','" + (userId ?? "").Replace("'", "''") + "','" + (pid ?? "").Replace("'", "''") + "','" + FunciotnClassObj.DateToMDY(Schedule_DateTime) + "','" + campaignId + "'," + instantSMS + ");";
            }
        }
        if (strCommand != string.Empty)
            FunciotnClassObj.ExecuteCommand(strCommand);
    }
    /// <summary>
    /// Returns a template that string.Format fills in SendSMSAPI: {0} takes the phone number and
    /// {1} the message.
    /// </summary>
    public string GetAPI()
    {
       if(WhatsAppApi.SelectedIndex == 1)
        {
            return "https://wapp.example/api/sms?token=&sender_number=&Phone_No=91{0}&text={1}";
        }
        else if (WhatsAppApi.SelectedIndex == 2)
        {
            return "https://wapp.example/api/sms?token=&sender_number=&Phone_No=91{0}&text={1}";
        }
        else if (WhatsAppApi.SelectedIndex == 3)
        {
            return "https://wapp.example/api/sms?token=&sender_number=&Phone_No=91{0}&text={1}";
        }
        else
            return "https://wapp.example/api/sms?token=&sender_number=&Phone_No=91{0}&text={1}";
    
    }
    /// <summary>
    /// Returns a status string rather than throwing, because any exception during the request
    /// becomes the returned text.
    /// </summary>
    public string SendSMSAPI(string APIString, string phoneNo, string SMS)
    {
        // Returns 1 when Company_Setup has a row with instant sending off, in which case no
        // request is made.
        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Instant_SMS=0 OR Instant_SMS IS NULL")==1)
            return "SMS Queued";

        string strValue = string.Empty;
        StreamReader sReader = null;
        try
        {
            // For "##custom##" strings, the part after the first ';' must be key=value, and its
            // value goes to the external sender as the process id. Without "processid" in the
            // string, or with a malformed part, the result stays empty; with no ';' at all,
            // strCustom[1] throws and the exception text is returned.
            if (APIString.ToLower().Contains("##custom##"))
            {
                string[] strCustom = APIString.Split(';');
                if (APIString.ToLower().Contains("processid"))
                {
                    string[] strProcessId = strCustom[1].Split('=');
                    if (strProcessId.Length == 2)
                    {
                        var code = new SANExternalCode.SANExternalCode();
                        strValue = code.SendSMS(phoneNo, SMS, strProcessId[1]);
                    }
                }
            }
            else if (string.IsNullOrEmpty(APIString) && string.IsNullOrEmpty(phoneNo))
                strValue = "Invalid API String or Phone No";
            else
            {
                // The SIM port comes from the agent's row when the session has an agent name, and
                // from the user's row otherwise. It replaces "SIM_NO=0", and a non-numeric port
                // becomes whatever StringToInt returns.
                if (APIString.Contains("##AgentName##"))
                {
                    var AgentName = "";
                    var portno = "0";
                    var session = new MyDataPage();
                    AgentName = session.pAgent_Name;
                    if (string.IsNullOrEmpty(AgentName))
                    {
                        AgentName = session.pUser_Name;
                        portno = FunciotnClassObj.ExecuteScalarString("SELECT uGSM_SMS_PORT FROM User_Master WHERE User_Name='" + (AgentName ?? "").Replace("'", "''") + "'");
                    }
                    else
                        portno = FunciotnClassObj.ExecuteScalarString("SELECT aGSM_SMS_PORT FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");

                    APIString = APIString.Replace("SIM_NO=0", "SIM_NO=" + FunciotnClassObj.StringToInt(portno).ToString()).Replace("##AgentName##", "SYNOLIO");
                }
                string sApi = "";
                // With Encode_SMS_String on, only the message is URL-encoded before it goes into
                // {1}, so "Hi there" becomes "Hi+there"; the phone number is inserted unchanged.
                if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Encode_SMS_String=1") > 0)
                    sApi = string.Format(APIString, phoneNo, System.Web.HttpUtility.UrlEncode(SMS));
                else
                    sApi = string.Format(APIString, phoneNo, SMS);

                // This setting is process-wide and must be made before the request is created for
                // it to apply to the connection.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(sApi);
                // GetResponse throws for error status codes, so those failures come back as the
                // exception message.
                HttpWebResponse oWebResponse = (HttpWebResponse)oRequest.GetResponse();
                sReader = new StreamReader(oWebResponse.GetResponseStream());
                strValue = sReader.ReadToEnd();
                    // Any reply containing "sent" in any letter case is replaced with a fixed
                    // success text; any other reply is returned unchanged.
                    if (strValue.ToLower().Contains("sent"))
                    strValue = "SMS has been sent successfully.";
            }
        }
        catch (Exception ex)
        {
            strValue = ex.Message;
        }
        finally
        {
            // The reader is closed in all paths, including after an exception.
            if (sReader != null)
                sReader.Close();
        }

        return strValue;
    }

    /// <summary>
    /// Same flow as the overload above but without the "##custom##" branch. scheduleDateTime is
    /// passed as format argument {2}, so a template without {2} simply ignores it.
    /// </summary>
    public string SendSMSAPI(string APIString, string phoneNo, string SMS, string scheduleDateTime)
    {
        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Instant_SMS=0 OR Instant_SMS IS NULL") == 1)
            return "SMS Queued";

        string strValue = string.Empty;
        StreamReader sReader = null;
        try
        {
            if (string.IsNullOrEmpty(APIString) && string.IsNullOrEmpty(phoneNo))
                strValue = "Invalid API String or Phone No";
            else
            {
                if (APIString.Contains("##AgentName##"))
                {
                    var AgentName = "";
                    var portno = "0";
                    var session = new MyDataPage();
                    AgentName = session.pAgent_Name;
                    if (string.IsNullOrEmpty(AgentName))
                    {
                        AgentName = session.pUser_Name;
                        portno = FunciotnClassObj.ExecuteScalarString("SELECT uGSM_SMS_PORT FROM User_Master WHERE User_Name='" + (AgentName ?? "").Replace("'", "''") + "'");
                    }
                    else
                        portno = FunciotnClassObj.ExecuteScalarString("SELECT aGSM_SMS_PORT FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");

                    APIString = APIString.Replace("SIM_NO=0", "SIM_NO=" + FunciotnClassObj.StringToInt(portno).ToString()).Replace("##AgentName##", "SYNOLIO");
                }
                string sApi = "";
                // The message is URL-encoded under the same Company_Setup rule as immediate sends;
                // the phone number and schedule time are inserted unchanged.
                if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Company_Setup WHERE Encode_SMS_String=1") > 0)
                    sApi = string.Format(APIString, phoneNo, System.Web.HttpUtility.UrlEncode(SMS), scheduleDateTime);
                else
                    sApi = string.Format(APIString, phoneNo, SMS, scheduleDateTime);

                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(sApi);
                HttpWebResponse oWebResponse = (HttpWebResponse)oRequest.GetResponse();
                sReader = new StreamReader(oWebResponse.GetResponseStream());
                strValue = sReader.ReadToEnd();
                if (strValue.ToLower().Contains("sent"))
                    strValue = "SMS has been sent successfully.";
            }
        }
        catch (Exception ex)
        {
            strValue = ex.Message;
        }
        finally
        {
            if (sReader != null)
                sReader.Close();
        }

        return strValue;
    }
}
