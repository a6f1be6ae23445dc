/*
 * Serves an app's server side from an ASP.NET page. It reads field, disposition and report
 * definitions from SQL tables and shapes them into lists for the client. It also logs agents onto
 * extensions, sends OTP and disposition-driven SMS, pushes incoming-call notifications through
 * Firebase Cloud Messaging, and reports call outcomes to an outside web service. ValidateOAuth and
 * TimeStampValidate check request headers by decrypting them with AES keys built by MasterPwd, so
 * client and server must derive the same day-based key. SQL is built by concatenation, with text
 * passed through EscapeSql and numbers through SqlNumber or SqlNumberList, which throw on
 * non-numeric input before any query runs. Iframe URLs and SMS bodies are filled by plain
 * replacement of @name@ or <<name>> tokens from the first row of a data table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Net;
using System.Data;
using Newtonsoft.Json;
using System.Web;

public partial class DynamicAppAPI : System.Web.UI.Page
{
    #region
    //convert datatable to list of dynamic controls
    public List<DynamicControls> DataTableToJSON (DataTable table)
    {
        // Despite the method name, this builds a list of DynamicControls, one per row, and does no
        // JSON work itself. Every listed column must exist in the table or the indexer throws. A
        // typical source is the Login query of GetFields, whose aliases match these column names.
        List<DynamicControls> lstControls = new List<DynamicControls>();

        // Combo_Value below has two shapes. An empty cell gives "".Split(','), a list holding one
        // empty string rather than an empty list. Otherwise "Please Select" is prepended, so "A,B"
        // becomes ["Please Select","A","B"].
        for (int i= 0; i < table.Rows.Count; i++)
        {
            DynamicControls DC = new DynamicControls
            {

                Field_Name      = table.Rows[i]["Field_Name"].ToString(),
                Display_Text   = table.Rows[i]["Display_Text"].ToString(),
                Allow_Null     = table.Rows[i]["Allow_Null"].ToString(),
                Field_Type     = table.Rows[i]["Field_Type"].ToString(),
                Control_Type   = table.Rows[i]["Control_Type"].ToString(),
                Combo_Value    = table.Rows[i]["Combo_Value"].ToString() == ""
                ? "".Split(',').ToList()
                : ("Please Select,"+table.Rows[i]["Combo_Value"].ToString()).Split(',').ToList(),
                TableType        = table.Rows[i]["TableType"].ToString(),
                ChildControl    = table.Rows[i]["ChildControl"].ToString(),
                Agent_Editable    = table.Rows[i]["Agent_Editable"].ToString(),
                Allow_Filter    = table.Rows[i]["Allow_Filter"].ToString(),
                Field_Length = table.Rows[i]["Field_Length"].ToString()
            };
            lstControls.Add(DC);
        }
        return lstControls;
    }

    /// <summary>
    /// Maps each call-status row to a DynamicCallstatus. Sub_Dispositions is assigned only when the
    /// cell is non-empty, so for an empty cell it keeps whatever default the class gives it.
    /// </summary>
    public List<DynamicCallstatus> DataTableToJSONCallstatus(DataTable table)
    {
        List<DynamicCallstatus> lstControls = new List<DynamicCallstatus>();

        for (int i = 0; i < table.Rows.Count; i++)
        {
            DynamicCallstatus DC = new DynamicCallstatus
            {

                Call_Status           = table.Rows[i]["Call_Status"].ToString(),

                IsSetCallBack        = table.Rows[i]["IsSetCallBack"].ToString(),
                Sub_Disposition_Required=table.Rows[i]["Sub_Disposition_Required"].ToString()
            };
            if (table.Rows[i]["Sub_Dispositions"].ToString() != "")
                DC.Sub_Dispositions = table.Rows[i]["Sub_Dispositions"].ToString().Split(',').ToList();
            lstControls.Add(DC);
        }

        return lstControls;
    }

    /// <summary>
    /// Collects the first column of every row as text, in row order. An empty table gives an empty
    /// list.
    /// </summary>
    public static List<string> DatatableToList(DataTable table)
    {
        List<string> listOfControl = new List<string>();
        for(int i=0;i < table.Rows.Count; i++)
        {
            listOfControl.Add(table.Rows[i][0].ToString());
        }
        return listOfControl;
    }

    //Get Fields based on ProcessID
    public DataTable GetFields(string ProcessId, string sFrom)
    {
        // SqlNumber throws on a non-numeric or empty ProcessId, so no query runs with a bad id.
        ProcessId = SqlNumber(ProcessId);
        // "Login" returns the master and log field definitions together. Each is tagged Master or
        // Log in TableType, and Phone No fields are forced to length 16. Ordering by TableType
        // descending puts Master rows before Log rows, then Order_No orders within each group. The
        // column aliases match what DataTableToJSON reads.
        if (sFrom == "Login")
            return FunctionClassObj.GetData("select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Master' TableType,Allow_Filter,CASE WHEN Field_Type='Phone No' THEN 16 ELSE Field_Length END Field_Length,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_master "
                + " where Show_In_App =1 AND pid=" + ProcessId
                + " UNION ALL "
                    + " select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Log' TableType,Allow_Filter,CASE WHEN Field_Type='Phone No' THEN 16 ELSE Field_Length END Field_Length,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_Log "
                + " where Show_In_App=1 AND pid=" + ProcessId +" ORDER BY TableType desc,Order_No");
        // "Master" gives only name and type from process_master. Any other sFrom value falls
        // through to the same query on process_log.
        if (sFrom == "Master")
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_master where Show_In_App =1 AND pid=" + ProcessId);
        return FunctionClassObj.GetData("select Field_Name,Field_Type from process_log where Show_In_App=1 AND pid=" + ProcessId);
    }

    /// <summary>
    /// Returns an empty string when the callback time is empty or falls inside the campaign's
    /// calling hours. Otherwise it returns a message naming the allowed range. Only the first
    /// Campaign_Master row is used, even when CID lists several campaigns.
    /// </summary>
    public string CheckCallBackTimeValidate(string CID,string callbackSetTime)
    {
        string msg = "";
        if (callbackSetTime == "")
        {
            return "";
        }
        // SqlNumberList normalises a comma list such as "3, 5" to "3,5" and throws if any entry is
        // not a number.
        DataTable dt = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id IN(" + SqlNumberList(CID) + ")");            

        if (callbackSetTime != "")
        {
            // Both sides are compared as minutes since midnight, so the date part of the callback
            // is ignored. For example, 09:30 becomes 570, and a window of 09:00 to 18:00 becomes
            // 540 to 1080, so 570 passes.
            DateTime dtCallbackSetTime = Convert.ToDateTime(callbackSetTime);

            var callback = ((dtCallbackSetTime.Hour * 60) + dtCallbackSetTime.Minute);
            int fromHour = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][0].ToString())) * 60) + (FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][0].ToString())));
            int toHour = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][1].ToString())) * 60) + (FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][1].ToString())));

            // Both bounds are inclusive: a callback exactly at From_Hrs or To_Hrs is accepted.
            if (callback < fromHour || callback > toHour)
            {                
                return msg =  "Call Back time should be from " + dt.Rows[0][0].ToString() + " to " + dt.Rows[0][1].ToString() + ".";
            }
            else
            {
                msg = "";
            }
        }
        return msg;
    }

    //Return IframeUrl for OpenURL Fields
    public string ReturnIframeUrl(string ExtentionNo, string userName, string ProcessId, string fieldName, DataTable dtMasterData)
    {
        // Looks up the extension's call details. These fill the @did_no@, @lastivrdigit@,
        // @rec_file_name@ and @callfrom@ tokens only when the extension row exists. CallFrom is
        // 'PRI' or 'GSM' depending on the trunk name prefix.
        DataTable dt = FunctionClassObj.GetData("SELECT crm_State,CASE WHEN trunk_no LIKE'Dadhi%' THEN 'PRI' ELSE 'GSM' END CallFrom,DID_No,CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END rec_file_name,LastIVRDigit,State FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSql(ExtentionNo) + "'");
        // The URL template is the Remarks text stored on the field's process_master row.
        string final = FunctionClassObj.ExecuteScalarString("select Remarks from process_master where field_name='" + EscapeSql(fieldName) + "' and pid=" + SqlNumber(ProcessId));
        if (dt.Rows.Count > 0)
        {

            final = final.Replace("@did_no@", dt.Rows[0]["DID_No"].ToString());
            final = final.Replace("@lastivrdigit@", dt.Rows[0]["LastIVRDigit"].ToString());
            final = final.Replace("@rec_file_name@", dt.Rows[0]["rec_file_name"].ToString());
            final = final.Replace("@callfrom@", dt.Rows[0]["CallFrom"].ToString());

        }
        // Agent name and extension are substituted whether or not the extension row was found.
        final = final.Replace("@agent_name@", userName);
        final = final.Replace("@extno@", ExtentionNo);
        // Every column of the first master row replaces its @ColumnName@ token. Replace is
        // case-sensitive, so token case must match the column name. dtMasterData needs at least
        // one row or this throws.
        for (int j = 0; j < dtMasterData.Columns.Count; j++)
        {
            final = final.Replace("@" + dtMasterData.Columns[j].ColumnName + "@", dtMasterData.Rows[0][dtMasterData.Columns[j]].ToString());
        }
        return final;
    }

    //Set Payment Link in Sending SMS
    public string SetPaymentLink(DataTable dt)
    {
        // The loop substitutes <<ColumnName>> tokens from the first row of dt into the string held
        // in final.
        string final = "";
        foreach (DataColumn dc in dt.Columns)
        {
             final = final.Replace("<<"+dc.ColumnName+">>", dt.Rows[0][dc.ColumnName].ToString());
        }
        return final;
    }

    //Fill SMS Template
    public string FillSMSTemplateWithData(DataTable dt, string SMSTemplate)
    {
        // Replaces each <<ColumnName>> token with that column's value from the first row;
        // unmatched tokens stay in the text. SendSMS then fills <<Contact_No>>, <<Agent_Desc>> and
        // <<Emp_Code>> itself.
        foreach (DataColumn dc in dt.Columns)
        {
            SMSTemplate = SMSTemplate.Replace("<<" + dc.ColumnName + ">>", dt.Rows[0][dc.ColumnName].ToString());
        }
        return SMSTemplate;
    }

    //GetReportFields()
    public DataTable GetReportFields(string AgentName)
    {
        // Lists the search fields of app-enabled reports the agent has rights to. The LEFT JOIN
        // keeps reports that have no search fields, with null field columns.
        return FunctionClassObj.GetData("select Display_Field,Control_Type,By_Other_Db, Report_Name,Allow_Null isRequired,Report_Name,Combo_Value from Custom_Report_Master LEFT JOIN Custom_report_SearchFields ON Custom_Report_Master.Report_Id = Custom_report_SearchFields.Report_Id JOIN Custom_Report_Rights_Agent ON Custom_Report_Rights_Agent.Report_Id=Custom_Report_Master.Report_Id where APP_Report = 1 AND Agent_Name ='" + EscapeSql(AgentName) + "'");
    }

    /// <summary>
    /// Joins the first column of all rows with commas, skipping empty cells and the text "NULL" in
    /// any case. For example, rows "a", "", "null", "b" give "a,b". An empty table gives "".
    /// </summary>
    public string DatatableToString(DataTable dt)
    {
        string sFinalValue= "";
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (dt.Rows[i][0].ToString() != "" && dt.Rows[i][0].ToString().ToUpper() != "NULL")
            {
                if (sFinalValue == "")
                {
                    sFinalValue = dt.Rows[i][0].ToString();
                }
                else
                {
                    sFinalValue = sFinalValue + "," + dt.Rows[i][0].ToString();
                }
                
            }
        }
        return sFinalValue;
    }

    //Send OTP to agent or user
    public string SendOTPMsg(string AgentName, string ProcessId, string PhoneNo, string API)
    {
        // The OTP is written to the database before the message is looked up, so it is stored even
        // if no template is found.
        string sOTP = GenerateOTP();
        string sMessage = "";
        // A non-empty ProcessId means an agent: the OTP goes on Admin_Agent_Master and the text
        // comes from the process's OTPMessage template with <<OTP>> replaced. An empty ProcessId
        // means a user: the OTP goes on User_Master with a fixed message.
        if (ProcessId != "")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master set otp='" + sOTP + "' WHERE Agent_Name='" + EscapeSql(AgentName) + "'");
            sMessage = FunctionClassObj.ExecuteScalarString("select Template_Text from Template_Master WHERE PROCESS_ID=" + SqlNumber(ProcessId) + " AND Template_Name LIKE 'OTPMessage%'").Replace("<<OTP>>", sOTP);
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE User_Master set User_otp='" + sOTP + "' WHERE User_Name='" + EscapeSql(AgentName) + "'");
            sMessage = "Dear User OTP is :" + sOTP;
        }
        // Only the agent path can leave sMessage empty, when the template text is empty. That path
        // returns "OTP msg not found" without sending.
        if (!string.IsNullOrEmpty(sMessage))
        {
            string output = FunctionClassObj.SendSMS(API, PhoneNo, sMessage);
            // The OTP is masked as ****** in the stored log text, while the real message is what
            // was sent.
            FunctionClassObj.generateSMSLog(PhoneNo, sMessage.Replace(sOTP, "******"), output, AgentName, ProcessId);
            return "success";
        }
        return "OTP msg not found";
    }

    /// <summary>
    /// Draws four random bytes from the cryptographic generator and maps them to a six-digit code.
    /// The modulo gives 0 to 899998, so the result lies between 100000 and 999998.
    /// </summary>
    private static string GenerateOTP()
    {
        byte[] randomBytes = new byte[4];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(randomBytes);
        }
        return (100000 + BitConverter.ToUInt32(randomBytes, 0) % 899999).ToString();
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL string literal; null passes
    /// through as null. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string EscapeSql(string value)
    {
        if (value == null)
            return null;
        return value.Replace("'", "''");
    }

    /// <summary>
    /// Parses as a 64-bit integer in invariant culture and re-prints it. For example, " 007 "
    /// becomes "7". Empty, non-numeric or out-of-range text throws FormatException or
    /// OverflowException.
    /// </summary>
    private static string SqlNumber(string value)
    {
        return long.Parse(value.Trim(), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Applies SqlNumber to each comma-separated part, so "4, 9" becomes "4,9". An empty entry, as
    /// in "4,,9", throws.
    /// </summary>
    private static string SqlNumberList(string value)
    {
        return string.Join(",", value.Split(',').Select(SqlNumber));
    }

    /// <summary>
    /// Swaps the first two slash-separated parts and quotes the result for SQL, so "d/m/y" becomes
    /// "'m/d/y'". An empty input gives the SQL keyword NULL. An input of only slashes and spaces
    /// gives "". Fewer than three parts throws IndexOutOfRangeException.
    /// </summary>
    public static string DateToMDYWithNull(string dt)
    {
        if(dt=="")
        {
            return "NULL";
        }
        string[] sStrings = dt.Split('/');
        string nulldate = dt.Replace('/', ' ');
        if(nulldate.Trim()=="")
        {
            return "";
        }
        return "'"+ sStrings[1] + "/" + sStrings[0] + "/" + sStrings[2]+"'";
    }

    /// <summary>
    /// Keeps only the part before the first space, then rewrites dash separators as slashes without
    /// reordering parts. For example, "a-b-c hh:mm" becomes "a/b/c". Inputs of eight characters or
    /// fewer, or with fewer than three parts, give "".
    /// </summary>
    public static string DateToMDYDate(string dt)
    {
        string date = "";
        if (dt.Length > 8)
            {
            if (dt.IndexOf(' ') > 0)
            {
                dt= dt.Substring(0, dt.IndexOf(' '));
            }
            if (dt.Contains("/"))
            {
                string[] _dtarr = dt.Split('/');
                if (_dtarr.Length >= 3)
                    date = _dtarr[0] + "/" + _dtarr[1] + "/" + _dtarr[2];
            }
            if (dt.Contains("-"))
            {
                string[] _dtarr = dt.Split('-');
                if (_dtarr.Length >= 3)
                    date = _dtarr[0] + "/" + _dtarr[1] + "/" + _dtarr[2];
            }               

        }
        return date;
    }

    /// <summary>
    /// Page method that registers an incoming call for the agent on ExtentionNo and pushes a
    /// notification to that agent's device. The body is always a JSON-encoded string: "-1" when the
    /// extension has no agent row, an exception message on failure, or the serialized Jdata object,
    /// which is therefore JSON text encoded a second time.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static void SendNotificationFromFirebaseCloud(string PhoneNo, string ExtentionNo)
    {
        FunciotnClass objFC = new FunciotnClass();
        string response = "-1";
            try
            {
            // Only the first Company_Setup row supplies the server key and sender id.
            DataTable dtKeys = objFC.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");
            DataTable dt = objFC.GetData("SELECT Device_Id,Admin_Agent_Master.pid, Admin_Agent_master.Agent_name,Admin_extention_Master.campaign_id from Admin_Agent_master JOIN Admin_extention_Master ON Admin_Agent_master.Agent_name=Admin_extention_Master.agent_Name WHERE extention_No='" + EscapeSql(ExtentionNo) + "'");
            if (dt.Rows.Count > 0)
            {
                // The CRM id joins the process id with the database time in style 121 with spaces
                // removed, so calls made within the same millisecond on one process give the same
                // id.
                string crmid = dt.Rows[0]["pid"].ToString() + objFC.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')");
                string iMasterId = objFC.GetMasterId(dt.Rows[0]["pid"].ToString(), PhoneNo);

                // Adds the customer to the campaign's per-process mapping table only if not
                // already there, so repeated calls for the same customer and campaign create no
                // duplicate row.
                objFC.ExecuteCommand(" IF NOT EXISTS(SELECT Customer_Id FROM Campaign_"+ dt.Rows[0]["pid"].ToString() + "_Mapping WHERE Customer_Id =" + iMasterId + " AND Campaign_Id = " + dt.Rows[0]["campaign_id"].ToString() + ")"
                         + "  INSERT INTO Campaign_"+ dt.Rows[0]["pid"].ToString() + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type,Agent_Id) "
                         + " Values(" + dt.Rows[0]["campaign_id"].ToString() + "," + iMasterId + ",1,1,0,0,1,NULL,NULL,NULL,'" + EscapeSql(dt.Rows[0]["agent_Name"].ToString()) + "')");

                // Uses the Firebase Cloud Messaging HTTP send endpoint with key-based
                // authorization and a Sender header.
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("https://fcm.googleapis.com/fcm/send");
                request.ContentType = "application/json";
                request.Headers.Add(System.Net.HttpRequestHeader.Authorization, "key=" + dtKeys.Rows[0]["Auth_Key"].ToString());
                request.Headers.Add(string.Format("Sender: id={0}", dtKeys.Rows[0]["Sender_Id"].ToString()));
                request.Method = "POST";

                // Sends the caller's number as the notification body. The data.info block carries
                // the customer id, CRM id and phone number for the app to open the call.
                var Request = new
                {
                    to = dt.Rows[0]["Device_Id"].ToString(),
                    priority = "high",
                    content_available = true,
                    notification = new
                    {
                        body = PhoneNo,
                        title = "ELVARO Call"
                    },
                    data = new
                    {
                        info = new
                        {
                            CustomerId=iMasterId,
                            CRMUniqueId=crmid,
                            CustomerPhone=PhoneNo,
                            CampaignId="ELVARO CCS",
                            callStatus="Open"
                        }
                    }
                };
                var json = JsonConvert.SerializeObject(Request);
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }
                // The push response is read here but overwritten further down on success, so it
                // never reaches the client.
                WebResponse objresponse = request.GetResponse();
                using (StreamReader sr = new StreamReader(objresponse.GetResponseStream()))
                {
                    response = sr.ReadToEnd();
                }
                // The agent's CRM state is moved to Incoming only after the push request has
                // returned without an exception.
                objFC.ExecuteCommand("UpdateCRMState 'Incoming','" + EscapeSql(ExtentionNo) + "','" + EscapeSql(PhoneNo) + "','','" + EscapeSql(dt.Rows[0]["Agent_name"].ToString()) + "'," + dt.Rows[0]["pid"].ToString() + "," + dt.Rows[0]["campaign_id"].ToString() + ",'',0,'In'");
                // Stores the CRM id and master id on the extension, which is where GetFileName
                // later reads ELVARO_Master_Id from.
                objFC.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + crmid + "',ELVARO_Master_Id="+ objFC.StringToInt(iMasterId)+" WHERE Extention_No='" + EscapeSql(ExtentionNo) + "'");

                response = JsonConvert.SerializeObject(new Jdata
                {
                        masterId = iMasterId,
                        PhoneNo = PhoneNo,
                        Crm_Unique_id = crmid
                     });
            }
        }
        catch (Exception ex)
            {
                response= ex.Message;
            }

        // Response.End stops page processing after the flush, so nothing after this method writes
        // to the response.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(response));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }

    /// <summary>
    /// Binds an agent to an extension for the given campaigns. It then rebuilds the extension's ACD
    /// list from those campaigns and records Login followed by Idle through UpdateCRMState. Both
    /// state calls use the first campaign id only.
    /// </summary>
    public void AgentLogin(string userName, string ExtentionNo,string CID,string ProcessId)
    {
        // Parsing the ids first makes any non-numeric campaign or process id throw before the
        // extension row is changed.
        string sCampaignIds = SqlNumberList(CID);
        string sProcessId = SqlNumber(ProcessId);
        // Campaign_Id stores the CID text as given, escaped, not the normalised list.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + EscapeSql(userName) + "'" +
                            ",Campaign_Id='" + EscapeSql(CID) + "'" +
                            ",Caller_Id=NULL" +
                            ",Called_No = NULL" +
                            ",Log_In_Time=GETDATE()" +
                            ",Last_Time=GETDATE()" +
                            ",State_Time=GETDATE()" +
                            ",PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0,EMR_Check=1"
                            + " WHERE Extention_No = '" + EscapeSql(ExtentionNo) + "'");

        // Deleting before inserting keeps one set of ACD rows per extension. Campaigns with no ACD
        // code or a code of '0' are left out.
        FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + EscapeSql(ExtentionNo) + "'");
        FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + EscapeSql(ExtentionNo) + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + sCampaignIds + ") AND process_id=" + sProcessId + ") ");
        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + EscapeSql(ExtentionNo) + "','','','" + EscapeSql(userName) + "'," + sProcessId + "," + sCampaignIds.Split(',')[0] + ",'',0,''");
        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + EscapeSql(ExtentionNo) + "','','','" + EscapeSql(userName) + "'," + sProcessId + "," + sCampaignIds.Split(',')[0] + ",'',0,''");
    }

    /// <summary>
    /// Checks the request's Oauth header, which must equal, character for character, Encrypt(name +
    /// "#" + basic, timestamp) of the decrypted header values. The name and timestamp headers are
    /// decrypted with the day key for an empty name. ELVAROHeader is decrypted with the day key for
    /// the decrypted name. A missing header, bad Base64 or wrong key throws and yields false.
    /// </summary>
    public bool ValidateOAuth()
{ 
            try
            {
                string decryptUiid = Decrypt(Request.Headers["ELVAROName"], MasterPwd(""));
                string decryptBasic = Decrypt(Request.Headers["ELVAROHeader"].ToString(), MasterPwd(decryptUiid));
                string strTimeStamp = Decrypt(Request.Headers["timestamp"].ToString(), MasterPwd(""));
                string oauth = Encrypt(decryptUiid + "#" + decryptBasic, strTimeStamp);
                if (Request.Headers["Oauth"].ToString() != oauth)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            
            }
}

    /// <summary>
    /// Rejects a request whose decrypted timestamp is more than 300 seconds older than server local
    /// time. A timestamp ahead of server time gives a negative difference and passes. Unlike
    /// ValidateOAuth, decryption or date-parse errors are not caught here.
    /// </summary>
    public bool TimeStampValidate()
    {
        string strTimeStamp = Decrypt(Request.Headers["timestamp"].ToString(), MasterPwd(""));
        var TSvalidationResult = (DateTime.Now.Subtract(Convert.ToDateTime(strTimeStamp))).TotalSeconds;
        if (TSvalidationResult > 300)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a recording file name from parts joined by "-". The agent, process and campaign names
    /// are included when the process flags allow, followed by master-record fields marked
    /// Add_In_Wave_File. For example, agent "Agent One" with process "Sales Team" gives
    /// "Agent-One-Sales-Team". An extension with no master id gives "".
    /// </summary>
    public string GetFileName(string ProcessId,string AgentName,string CampaignId,string ExtentionNo)
    {
        string strFileName = "";
       string masterid= FunctionClassObj.ExecuteScalarString("SELECT ELVARO_MASTER_ID FROM Admin_extention_Master where extention_No='" + EscapeSql(ExtentionNo) + "'");

        if(masterid!="")
        {
            string strCampaign = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + SqlNumber(CampaignId));
            DataTable dtDetails = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + SqlNumber(ProcessId));

            // Reads the customer's master row. The field loop below indexes its first row, so a
            // missing row or a field not in the table throws.
            string strMaster = "SELECT TOP 1 * FROM Process_" + SqlNumber(ProcessId) + "_Master WITH (NOLOCK) WHERE Master_Id = '" + EscapeSql(masterid) + "'";
            DataTable dtMaster = FunctionClassObj.GetData(strMaster);

            // Spaces in names become dashes, and each part after the first is prefixed with "-".
            if (dtDetails.Rows.Count > 0)
            {
                if (Convert.ToBoolean(dtDetails.Rows[0]["WaveFile_With_AgentName"]))
                {
                    strFileName = strFileName + AgentName.Replace(" ","-");
                }

                if (Convert.ToBoolean(dtDetails.Rows[0]["WaveFile_With_ProcessName"]))
                {
                    if (strFileName != "")
                    {
                        strFileName = strFileName + "-" + dtDetails.Rows[0]["Process_Name"].ToString().Replace(" ", "-");
                    }
                    else
                    {
                        strFileName = strFileName + dtDetails.Rows[0]["Process_Name"].ToString().Replace(" ", "-");
                    }
                }

                if (Convert.ToBoolean(dtDetails.Rows[0]["WaveFile_With_CampaignName"]))
                {
                    if (strFileName != "")
                    {
                        strFileName = strFileName + "-" + strCampaign.Replace(" ", "-");
                    }
                    else
                    {
                        strFileName = strFileName + strCampaign.Replace(" ", "-");
                    }
                }
            }

            DataTable dtWaveFile = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Add_In_Wave_File=1 AND PID=" + SqlNumber(ProcessId));

            for (int i = 0; i < dtWaveFile.Rows.Count; i++)
            {            
                // Empty field values are skipped, so they add no extra dash.
                if(dtMaster.Rows[0][dtWaveFile.Rows[i]["Field_Name"].ToString()].ToString() != "")
                {
                    if (strFileName != "")
                    {
                        strFileName = strFileName + "-" + dtMaster.Rows[0][dtWaveFile.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                    }
                    else
                    {
                        strFileName = strFileName + dtMaster.Rows[0][dtWaveFile.Rows[i]["Field_Name"].ToString()].ToString();
                    }
                }
            }

            strFileName = strFileName ?? "";           
        }
        return strFileName;
    }

    /// <summary>
    /// Sends the SMS templates linked to a disposition for one call log. Templates are chosen,
    /// filled from the master and log row, trimmed to their length limit and sent to every
    /// recipient number that applies. Nothing happens when the process has no
    /// Authentication_String.
    /// </summary>
    protected void SendSMS(string Disposition, string ProcessId, string LogId,string UserName,string CampaignId, string Contact_No, string Agent_Desc, string Emp_Code)
    {        
        string sql;        
        string sProcessId = SqlNumber(ProcessId);
        string sAuthenticationAPI = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM PROCESS WHERE PID=" + sProcessId);
        if (sAuthenticationAPI  == "")
        {
            return;
        }

        // The master and log tables are joined on Master_Id, so template tokens can use columns
        // from either. The code assumes at least one matching row.
        sql = "SELECT * FROM PROCESS_" + sProcessId + "_Master PM JOIN PROCESS_" + sProcessId + "_Log PL ON PM.master_Id=PL.Master_Id WHERE LOG_ID=" + SqlNumber(LogId);
        DataTable dtMasterData = FunctionClassObj.GetData(sql);

        DataTable dtSMSTemplate = FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + EscapeSql(Disposition) + "' AND Pid = " + sProcessId);
        
        // Clone copies the columns only, giving an empty table of the same shape to collect the
        // chosen templates.
        DataTable dtFinalTable = dtSMSTemplate.Clone();
        for (int a = 0; a < dtSMSTemplate.Rows.Count; a++)
        {
            try
            {
                // A template with Other_Field is conditional. It is kept when the master row's
                // value in that column equals Other_Field_Value, ignoring case, surrounding spaces
                // and quotes. The merge filter selects every template sharing that
                // Other_Field_Value.
                string sOtherField = dtSMSTemplate.Rows[a]["Other_Field"].ToString();

                if (!string.IsNullOrEmpty(sOtherField))
                {
                    string sOtherValue = dtSMSTemplate.Rows[a]["Other_Field_Value"].ToString();

                    if (dtMasterData.Columns.Contains(sOtherField))
                    {
                        string sColumnValue = dtMasterData.Rows[0][sOtherField].ToString();

                        if (sOtherValue.ToLower().Trim().Replace("'", "") == sColumnValue.ToLower().Trim().Replace("'", ""))
                            dtFinalTable.Merge(FunctionClassObj.FilterRecords(dtSMSTemplate, "Other_Field_Value='" + sOtherValue + "'"));
                    }
                }

                // On the last iteration all unconditional templates, with an empty or null
                // Other_Field_Value, are added once. Any error in an iteration is swallowed, so
                // that row and possibly this final merge are skipped.
                if (dtSMSTemplate.Rows.Count == a + 1)                
                    dtFinalTable.Merge(FunctionClassObj.FilterRecords(dtSMSTemplate, "Other_Field_Value='' OR Other_Field_Value IS NULL"));                

            }
            catch { }
        }

        // Repeated merges can add the same template row more than once; ToTable(true) keeps only
        // distinct rows.
        dtFinalTable = dtFinalTable.DefaultView.ToTable(true);

        if (dtFinalTable.Rows.Count > 0 && dtFinalTable.Columns.Contains("Template_Text"))
        {
            for (int i = 0; i < dtFinalTable.Rows.Count; i++)
            {
                string sSMSMESSAGE = FillSMSTemplateWithData(dtMasterData, dtFinalTable.Rows[i]["Template_Text"].ToString());
                sSMSMESSAGE = sSMSMESSAGE.Replace("<<Contact_No>>", Contact_No);
                sSMSMESSAGE = sSMSMESSAGE.Replace("<<Agent_Desc>>", Agent_Desc);
                sSMSMESSAGE = sSMSMESSAGE.Replace("<<Emp_Code>>", Emp_Code);

                // A Max_Length of 0 means no limit. Otherwise the text is cut, so a 200-character
                // message with Max_Length 160 is sent as its first 160 characters.
                if (sSMSMESSAGE.Length > Convert.ToInt32(dtFinalTable.Rows[i]["Max_Length"]) && Convert.ToInt32(dtFinalTable.Rows[i]["Max_Length"]) != 0)
                    sSMSMESSAGE = sSMSMESSAGE.Substring(0, Convert.ToInt32(dtFinalTable.Rows[i]["Max_Length"]));

                // Recipients are gathered as a comma-separated list in this order: the client
                // phone if Send_To_Client and it is a mobile number, then Other_No, then the
                // number in the Default_No_Field column, then the branch phone.
                string sToNo = "";
                if (Convert.ToBoolean(dtFinalTable.Rows[i]["Send_To_Client"]) && FunctionClassObj.IsMobileNo(dtMasterData.Rows[0]["Phone_No"].ToString()))
                    sToNo = dtMasterData.Rows[0]["Phone_No"].ToString();

                if (dtFinalTable.Rows[i]["Other_No"].ToString() != "" && dtFinalTable.Rows[i]["Other_No"] != System.DBNull.Value)
                {
                    if (sToNo != "")
                        sToNo = sToNo + ",";

                    sToNo = sToNo + dtFinalTable.Rows[i]["Other_No"].ToString();
                }

                // "--Select--" is treated as no field chosen. Otherwise the named column must
                // exist in the master data or the indexer throws.
                if (dtFinalTable.Rows[i]["Default_No_Field"].ToString() != "" && dtFinalTable.Rows[i]["Default_No_Field"].ToString() != "--Select--")
                {
                    string sColumnValue = dtMasterData.Rows[0][dtFinalTable.Rows[i]["Default_No_Field"].ToString()].ToString();
                    if (sColumnValue != null && FunctionClassObj.IsMobileNo(sColumnValue.Trim()))
                    {
                        if (sToNo != "")
                            sToNo = sToNo + ",";

                        sToNo = sToNo + sColumnValue.Trim();
                    }
                }

                // The branch number is looked up only when Branch_id parses above zero and the
                // template allows sending to the branch.
                if (FunctionClassObj.StringToInt(dtMasterData.Rows[0]["Branch_id"].ToString()) > 0)
                {
                    if (Convert.ToBoolean(dtFinalTable.Rows[i]["Send_To_Branch"]))
                    {
                        int iBranchId = FunctionClassObj.StringToInt(dtMasterData.Rows[0]["Branch_id"].ToString());
                        string sBranchCell = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" + iBranchId + "'");

                        if (sBranchCell != "")
                        {
                            if (sToNo != "")
                                sToNo = sToNo + ",";

                            sToNo = sToNo + sBranchCell;
                        }
                    }
                }

                if (sToNo != "")
                {
                    string output = FunctionClassObj.SendSMS(sAuthenticationAPI, sToNo, sSMSMESSAGE);
                    // Quotes are doubled in the logged message, output and user name, while
                    // ProcessId is passed as given.
                    FunctionClassObj.generateSMSLog(sToNo, sSMSMESSAGE.Replace("'", "''"), output.Replace("'", "''"), UserName.Replace("'", "''"), ProcessId, FunctionClassObj.StringToInt(CampaignId));
                }
            }

        }
    }

    /// <summary>
    /// Builds an HTTP Basic authorization value from key and secret joined by a colon. For example,
    /// "a" and "b" give "Basic YTpi".
    /// </summary>
    private string CreateBasicToken(string ConsumerKey, string ConsumerKeySecret)
    {   
            return "Basic " + Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(ConsumerKey + ":" + ConsumerKeySecret));
    }

    /// <summary>
    /// UTF-8 encodes the text, encrypts it with the key from GetRijndaelManaged and returns Base64.
    /// This is the form ValidateOAuth compares against.
    /// </summary>
    public string Encrypt(string plainText, string key)
    {
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        return Convert.ToBase64String(Encrypt(plainBytes, GetRijndaelManaged(key)));
    }

    /// <summary>
    /// Reverses Encrypt. Bad Base64 throws FormatException, and a wrong key usually fails PKCS7
    /// padding with a CryptographicException, which ValidateOAuth turns into false.
    /// </summary>
    public string Decrypt(string encryptedText, string key)
    {
        var encryptedBytes = Convert.FromBase64String(encryptedText);
        return Encoding.UTF8.GetString(Decrypt(encryptedBytes, GetRijndaelManaged(key)));
    }

    #endregion

    #region

    /// <summary>
    /// Encrypts the whole buffer in one TransformFinalBlock call, which also adds the padding.
    /// </summary>
    public byte[] Encrypt(byte[] plainBytes, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateEncryptor()
            .TransformFinalBlock(plainBytes, 0, plainBytes.Length);
    }

    /// <summary>
    /// Decrypts the whole buffer in one call and strips the PKCS7 padding.
    /// </summary>
    public byte[] Decrypt(byte[] encryptedData, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateDecryptor()
            .TransformFinalBlock(encryptedData, 0, encryptedData.Length);
    }
    /// <summary>
    /// Builds an AES-128 CBC cipher. The key is the first 16 UTF-8 bytes of secretKey, zero-padded
    /// when shorter, and the same 16 bytes are used as the IV. Both ends must therefore use the
    /// same secret text to interoperate.
    /// </summary>
    public RijndaelManaged GetRijndaelManaged(String secretKey)
    {
        var keyBytes = new byte[16];
        var secretKeyBytes = Encoding.UTF8.GetBytes(secretKey);
        Array.Copy(secretKeyBytes, keyBytes, Math.Min(keyBytes.Length, secretKeyBytes.Length));
        return new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize = 128,
            BlockSize = 128,
            Key = keyBytes,
            IV = keyBytes
        };
    }
    /// <summary>
    /// Derives a key from the name plus the server's local day, month and two-digit year, so keys
    /// change at local midnight. Tokens made just before midnight fail to decrypt just after, and
    /// client and server clocks must agree on the date.
    /// </summary>
    public string MasterPwd (string AgentName)
    {        
        return AgentName + "@" + DateTime.Now.ToString("dd") + "@$" + DateTime.Now.ToString("MM") + "@" +DateTime.Now.ToString("yy") + "@MASTER_PWD_SUFFIX_PLACEHOLDER";
    }

    /// <summary>
    /// Reports a call outcome for one master record to an outside web service by HTTP GET, then
    /// logs the response or the exception message together with the URL. Errors are caught and
    /// logged, never thrown. The master row must exist, since row 0 is read.
    /// </summary>
    public static void pushdetails(string PID, string MasterId, string CallStatus, string followupdate, string remarks, string callduration, string userId)
    {
        string strResult = "";
        string date = "";
        string time = "";
        string url = "";
        try
        {
            FunciotnClass objFC = new FunciotnClass();
            DataTable dt = objFC.GetData("SELECT ELVARO_Unique_Id AppId,ELVARO_Caller_Name ID FROM Process_" + SqlNumber(PID) + "_Master WHERE Master_Id=" + SqlNumber(MasterId));
            string[] arr;

            // A follow-up value longer than ten characters is split on its first space into date
            // and time, with the date converted by DateToMDY. Shorter values send empty date and
            // time.
            if (followupdate.Length>10)
            {
                arr = followupdate.Split(' ');
                date = objFC.DateToMDY(arr[0]);
                time = arr[1];
            }
            
            // Parameter values are concatenated into the query string as given.
            url = "http://partner.example/WebService.asmx/insertresponse?appid=" + dt.Rows[0]["AppId"].ToString() + "&id=" + dt.Rows[0]["Id"].ToString() + "&status=" + CallStatus + "&followupdate=" + date + "&folowuptime=" + time + "&remarks=" + remarks + "&userid=" + userId + "&callduration=" + callduration + "&recording_url=";
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(url);
            httpWReq.ContentType = "application/x-www-form-urlencoded";
            // ContentLength 0 and an explicit Host header go with a GET request that has no body.
            httpWReq.Method = "Get";
            httpWReq.Host = "partner.example";
            httpWReq.ContentLength = 0;
            HttpWebResponse httpWResp = (HttpWebResponse)httpWReq.GetResponse();
            using (StreamReader sr = new StreamReader(httpWResp.GetResponseStream()))
            {
                strResult = sr.ReadToEnd();
            }
            GenerateLog("MasterId :" +MasterId+" "+ strResult, "",userId);
        }
        catch (Exception ex)
        {
            GenerateLog("MasterId :" + MasterId + " " + url, "Error :" +ex.Message,userId);
        }
    }
    #endregion
}
