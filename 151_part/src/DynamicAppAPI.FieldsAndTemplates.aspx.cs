/*
 * Helpers for the DynamicAppAPI page that build SQL by string concatenation, map DataTable rows
 * into objects ready for JSON, fill text templates, and drive agent login, call logging and
 * push-notification flows. Instance methods run their queries through the page's FunctionClassObj
 * (GetData, ExecuteCommand, ExecuteScalarString). The two static WebMethods create their own
 * FunciotnClass and write their result straight to the HTTP response. Numeric request parameters
 * go through SqlInt or SqlIntList before they are concatenated, and string parameters have single
 * quotes doubled. Outbound HTTP calls post JSON, and their outcome is stored in log tables or
 * returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.Script.Serialization;
using System.Net;
using System.Text;
using System.IO;
using System.Globalization;


public partial class DynamicAppAPI : System.Web.UI.Page
{
    /// <summary>
    /// Parses value as a 64-bit integer with the invariant culture and prints it again, so only a
    /// canonical digit string reaches the SQL text. For example "007" becomes "7", and " -12 "
    /// becomes "-12", because NumberStyles.Integer allows surrounding whitespace and a leading
    /// sign. Null throws ArgumentNullException. Empty or non-numeric text throws FormatException,
    /// and values beyond the long range throw OverflowException.
    /// </summary>
    private static string SqlInt(string value)
    {
        return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Splits on commas and passes each item through SqlInt, so "3, 5" becomes "3,5". An empty
    /// string yields one empty item and a trailing comma yields an empty last item, and both make
    /// SqlInt throw.
    /// </summary>
    private static string SqlIntList(string value)
    {
        return string.Join(",", value.Split(',').Select(v => SqlInt(v)));
    }

    /// <summary>
    /// Returns one fixed string of package identifiers separated by a comma and a space. Callers
    /// receive the raw string, not a list.
    /// </summary>
    public string GetPackageNames()
    {
        return "com.samsung.android.incallui, com.android.incallui, com.android.dialer, com.google.android.dialer";
    }

    /// <summary>
    /// Turns each row into a DynamicControls object, copying every column as a string. The column
    /// set matches the "Login" query in GetFields, and a missing column makes the row indexer
    /// throw. DBNull values become empty strings.
    /// </summary>
    public List<DynamicControls> DataTableToJSON(System.Data.DataTable table)
    {
        List<DynamicControls> dynamic = new List<DynamicControls>();
        for (int i = 0; i < table.Rows.Count; i++)
        {
            DynamicControls d = new DynamicControls();
            d.Field_Name = table.Rows[i]["Field_Name"].ToString();
            d.Display_Text = table.Rows[i]["Display_Text"].ToString();
            d.Allow_Null = table.Rows[i]["Allow_Null"].ToString();
            d.Field_Type = table.Rows[i]["Field_Type"].ToString();
            d.Control_Type = table.Rows[i]["Control_Type"].ToString();
            // A non-empty Combo_Value gets "Please Select" as its first entry, so "Red,Blue"
            // becomes ["Please Select","Red","Blue"]. An empty value gives a list holding one
            // empty string, not an empty list.
            d.Combo_Value = table.Rows[i]["Combo_Value"].ToString() != "" ? ("Please Select," + table.Rows[i]["Combo_Value"].ToString()).Split(',').ToList() : "".Split(',').ToList();
            d.TableType = table.Rows[i]["TableType"].ToString();
            d.ChildControl = table.Rows[i]["ChildControl"].ToString();
            d.Agent_Editable = table.Rows[i]["Agent_Editable"].ToString();
            d.Allow_Filter = table.Rows[i]["Allow_Filter"].ToString();
            d.Field_Length = table.Rows[i]["Field_Length"].ToString();
            dynamic.Add(d);
        }

        return dynamic;
    }

    /// <summary>
    /// Maps call-status rows into DynamicCallstatus objects. Sub_Dispositions is split on commas
    /// only when the column is non-empty; otherwise the property is left unassigned.
    /// </summary>
    public List<DynamicCallstatus> DataTableToJSONCallstatus(System.Data.DataTable table)
    {
        List<DynamicCallstatus> dynamic = new List<DynamicCallstatus>();
        for (int i = 0; i < table.Rows.Count; i++)
        {
            DynamicCallstatus d = new DynamicCallstatus();
            d.Call_Status = table.Rows[i]["Call_Status"].ToString();
            if (table.Rows[i]["Sub_Dispositions"].ToString() != "")
            {
                d.Sub_Dispositions = table.Rows[i]["Sub_Dispositions"].ToString().Split(',').ToList();
            }
            d.IsSetCallBack = table.Rows[i]["IsSetCallBack"].ToString();
            d.Sub_Disposition_Required = table.Rows[i]["Sub_Disposition_Required"].ToString();
            dynamic.Add(d);
        }

        return dynamic;
    }

    /// <summary>
    /// Collects the first column of every row as text in row order. DBNull values become empty
    /// strings, and a table with no rows gives an empty list.
    /// </summary>
    public static List<string> DatatableToList(System.Data.DataTable table)
    {
        List<string> dynamic = new List<string>();
        for (int i = 0; i < table.Rows.Count; i++)
        {
            dynamic.Add(table.Rows[i][0].ToString());
        }

        return dynamic;
    }

    /// <summary>
    /// Sends one call outcome to the dialer endpoint. State "Answer" produces a connected-call
    /// payload stamped with local time in the 12-hour "hh" format. Any other state produces a
    /// NoAnswer record with empty timing fields and the uid.
    /// </summary>
    public void CallApi(string ExtentionNo, string phno, string State, string uid)
    {
        string result = "";
        string json = "";
        string CallingNumber = phno;
        try
        {

            if (State == "Answer")
                json = Newtonsoft.Json.JsonConvert.SerializeObject(new { channelNo = "mobile", CallingNo = CallingNumber, Extention = ExtentionNo, CallConnectedTime = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss"), CallType = "OUT" });
            else
                json = Newtonsoft.Json.JsonConvert.SerializeObject(new { NumberCalled = CallingNumber, ExtensionNumber = ExtentionNo, CallStartTime = "", CallEndTime = "", CallDuration = "", CallType = "OUT", RecordingFile = "", CallStatus = "NoAnswer", uniqueid = uid });

            // The same JSON is sent twice: escaped in the JsonDialerResponse query parameter and
            // again as the POST body.
            var httpWebRequestnew = (HttpWebRequest)WebRequest.Create("http://dialer-api.example/eCRM/dialer/DilaerResponse/InsertDialerResponse?JsonDialerResponse=" + Uri.EscapeDataString(json));
            httpWebRequestnew.ContentType = "application/json";
            httpWebRequestnew.Headers.Add(HttpRequestHeader.Authorization, "YOUR_DIALER_API_KEY");
            httpWebRequestnew.Method = "POST";
            using (var streamWriter = new StreamWriter(httpWebRequestnew.GetRequestStream()))
            {
                streamWriter.Write(json);
            }
            // GetResponse throws a WebException for non-success status codes. The catch then
            // records the exception message as the result.
            var ressponse = httpWebRequestnew.GetResponse();
            using (var streamReaders = new StreamReader(ressponse.GetResponseStream()))
            {
                result = streamReaders.ReadToEnd();

            }
        }
        catch (Exception e)
        {
            result = e.Message;
        }
        finally
        {
            // The finally block runs on success and on failure, so every attempt writes one
            // ACS_LOG row. If serialization failed, json is still "" here. Quotes are doubled in
            // all three values because the INSERT is built as text.
            FunctionClassObj.ExecuteCommand("INSERT INTO ACS_LOG(Log_Date,PhoneNo,Request,Response)VALUES(GETDATE(),'" + (CallingNumber ?? "").Replace("'", "''") + "','" + json.Replace("'", "''") + "','" + result.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// ProcessId is made canonical first, so a non-numeric id throws before any query runs. "Login"
    /// returns full display definitions from both tables. "Master" returns only names and types
    /// from process_master, and any other value returns the same from process_log.
    /// </summary>
    public System.Data.DataTable GetFields(string ProcessId, string sFrom)
    {
        ProcessId = SqlInt(ProcessId);
        // Rows from the two tables are tagged 'Master' and 'Log' as TableType. ORDER BY TableType
        // desc puts all Master rows first, each group sorted by Order_No. Phone No fields always
        // report length 16. Display_Text uses remarks unless remarks is empty or NULL, or the
        // control is an I-Frame, in which case Field_Description is used. A NULL remarks fails the
        // comparison and so falls to the else branch.
        if (sFrom == "Login")
            return FunctionClassObj.GetData("select Field_Name,case when remarks !='' AND Control_Type !='I-Frame' then remarks else Field_Description end Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Master' TableType,Allow_Filter,CASE WHEN Field_Type='Phone No' THEN 16 ELSE Field_Length END Field_Length,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_master  where Show_In_App =1 AND pid=" + ProcessId + " UNION ALL  select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Log' TableType,Allow_Filter,CASE WHEN Field_Type='Phone No' THEN 16 ELSE Field_Length END Field_Length,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_Log where Show_In_App=1 AND pid=" + ProcessId + " ORDER BY TableType desc,Order_No");
        else if (sFrom == "Master")
        {
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_master where Show_In_App =1 AND pid=" + ProcessId);
        }
        else
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_log where Show_In_App=1 AND pid=" + ProcessId);
    }

    /// <summary>
    /// Returns an error message when the callback time lies outside the campaign's hours, and ""
    /// when it lies inside or no time is given. Only the first Campaign_Master row is read, even
    /// when CID lists several ids.
    /// </summary>
    public string CheckCallBackTimeValidate(string CID, string callbackSetTime)
    {
        string sError = "";
        if (callbackSetTime == "")
            return "";

        System.Data.DataTable dtCampaignHrs = FunctionClassObj.GetData(@"SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id IN(" + SqlIntList(CID) + ")");

        if (callbackSetTime != "")
        {
            // Convert.ToDateTime parses using the current culture. Unparseable text throws, and
            // nothing in this method catches it.
            DateTime time = Convert.ToDateTime(callbackSetTime);
            // Times are reduced to minutes since midnight: 14:30 gives 14*60+30 = 870. FromTime
            // and EndTime are built the same way from the stored From_Hrs and To_Hrs text. With
            // bounds of 540 and 1080, a value of 870 passes and 1081 fails; both bounds are
            // inclusive.
            int crmTime = time.Hour * 60 + time.Minute;
            int FromTime = FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dtCampaignHrs.Rows[0][0].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dtCampaignHrs.Rows[0][0].ToString()));
            int EndTime = FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dtCampaignHrs.Rows[0][1].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dtCampaignHrs.Rows[0][1].ToString()));
            if (crmTime < FromTime || crmTime > EndTime)
            {
                sError = "Call Back time should be from " + dtCampaignHrs.Rows[0][0].ToString() + " to " + dtCampaignHrs.Rows[0][1].ToString() + ".";
            }
            else
            {
                sError = "";
            }
        }
        return sError;
    }

    public string ReturnIframeUrl(string ExtentionNo, string userName, string ProcessId, string fieldName, System.Data.DataTable dtMasterData)
    {
        // CallFrom is 'PRI' when trunk_no starts with the fixed prefix and 'GSM' otherwise. An
        // empty rec_file_name becomes NULL through the CASE, and ToString later renders that NULL
        // as "".
        System.Data.DataTable ExtDetailsTable = FunctionClassObj.GetData("SELECT crm_State,CASE WHEN trunk_no LIKE'Dadhi%' THEN 'PRI' ELSE 'GSM' END CallFrom,DID_No,CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END rec_file_name,LastIVRDigit,State FROM Admin_Extention_Master WHERE Extention_No='" + (ExtentionNo ?? "").Replace("'", "''") + "'");
        string ifrmURL = FunctionClassObj.ExecuteScalarString("select Remarks from process_master where field_name='" + (fieldName ?? "").Replace("'", "''") + "' and pid=" + SqlInt(ProcessId));

        if (ExtDetailsTable.Rows.Count > 0)
        {
            ifrmURL = ifrmURL.Replace("@did_no@", ExtDetailsTable.Rows[0]["DID_No"].ToString());
            ifrmURL = ifrmURL.Replace("@lastivrdigit@", ExtDetailsTable.Rows[0]["LastIVRDigit"].ToString());
            ifrmURL = ifrmURL.Replace("@rec_file_name@", ExtDetailsTable.Rows[0]["rec_file_name"].ToString());
            ifrmURL = ifrmURL.Replace("@callfrom@", ExtDetailsTable.Rows[0]["CallFrom"].ToString());
        }
        ifrmURL = ifrmURL.Replace("@agent_name@", userName);
        ifrmURL = ifrmURL.Replace("@extno@", ExtentionNo);
        // For example, a column City with value "Pune" turns "...&c=@City@" into "...&c=Pune".
        // Values are inserted as-is, without URL encoding.
        for (int k = 0; k < dtMasterData.Columns.Count; k++)
        {
            ifrmURL = ifrmURL.Replace("@" + dtMasterData.Columns[k].ColumnName + "@", dtMasterData.Rows[0][dtMasterData.Columns[k]].ToString());
        }

        return ifrmURL;
    }

    public string SetPaymentLink(System.Data.DataTable dt, string ExtNo, string AgentName)
    {

        string PaymentResponse = "";
        foreach (System.Data.DataColumn Col in dt.Columns)
        {
            PaymentResponse = PaymentResponse.Replace("<<" + Col.ColumnName + ">>", dt.Rows[0][Col.ColumnName].ToString());
        }
        PaymentResponse = PaymentResponse.Replace("<<ExtNo>>", ExtNo);
        PaymentResponse = PaymentResponse.Replace("<<AgentName>>", AgentName);
        return PaymentResponse;
    }

    /// <summary>
    /// For each column, replaces &lt;&lt;ColumnName&gt;&gt; with that column's value from the first
    /// row. "Hi &lt;&lt;Name&gt;&gt;" with Name "Customer" becomes "Hi Customer". Tokens with no
    /// matching column stay in the text unchanged. A table with columns but no rows makes the row
    /// index throw.
    /// </summary>
    public string FillSMSTemplateWithData(System.Data.DataTable dt, string SMSTemplate)
    {
        foreach (System.Data.DataColumn Col in dt.Columns)
        {
            SMSTemplate = SMSTemplate.Replace("<<" + Col.ColumnName + ">>", dt.Rows[0][Col.ColumnName].ToString());
        }
        return SMSTemplate;
    }

    /// <summary>
    /// Works like FillSMSTemplateWithData but with ##ColumnName## delimiters. The parameter named
    /// SMSTemplate carries the email text here.
    /// </summary>
    public string FillEmailTemplateWithData(System.Data.DataTable dt, string SMSTemplate)
    {
        foreach (System.Data.DataColumn Col in dt.Columns)
        {
            SMSTemplate = SMSTemplate.Replace("##" + Col.ColumnName + "##", dt.Rows[0][Col.ColumnName].ToString());
        }
        return SMSTemplate;
    }

    public System.Data.DataTable GetReportFields(string AgentName)
    {
        // The inner join on Custom_Report_Rights_Agent keeps only reports granted to this agent
        // and flagged APP_Report. The LEFT JOIN keeps a report that has no search fields as a
        // single row whose field columns are NULL. Report_Name appears twice in the select list.
        return FunctionClassObj.GetData("select Display_Field,Control_Type,By_Other_Db, Report_Name,Allow_Null isRequired,Report_Name,Combo_Value from Custom_Report_Master LEFT JOIN Custom_report_SearchFields ON Custom_Report_Master.Report_Id = Custom_report_SearchFields.Report_Id JOIN Custom_Report_Rights_Agent ON Custom_Report_Rights_Agent.Report_Id=Custom_Report_Master.Report_Id where APP_Report = 1 AND Agent_Name ='" + (AgentName ?? "").Replace("'", "''") + "'");
    }

    /// <summary>
    /// Joins the first-column values with commas, skipping empty values and the text "NULL" in any
    /// letter case. Rows 4, "", "null", 9 give "4,9". A table with no rows gives "".
    /// </summary>
    public string DatatableToString(DataTable dt)
    {
        string ArrayIds = "";
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if ((dt.Rows[i][0].ToString() != "") && (dt.Rows[i][0].ToString().ToUpper() != "NULL"))
            {
                if (ArrayIds == "")
                    ArrayIds = dt.Rows[i][0].ToString();
                else
                    ArrayIds += "," + dt.Rows[i][0].ToString();
            }
        }

        return ArrayIds;
    }

    /// <summary>
    /// Maps the code returned through isDemoCopyOfSoftware's out parameter: "1" becomes Demo, "2"
    /// Full and "3" Rental. Any other code returns "".
    /// </summary>
    public string GetCRMVErsion()
    {
        string appVersion;
        string strIsVersion = "";
        FunctionClassObj.isDemoCopyOfSoftware(out appVersion);

        if (appVersion == "1")
        {
            strIsVersion = "Demo";
        }
        else if (appVersion == "2")
        {
            strIsVersion = "Full";
        }
        else if (appVersion == "3")
        {
            strIsVersion = "Rental";
        }
        return strIsVersion;
    }

    /// <summary>
    /// Generates a six-digit OTP, stores it on the agent or user row, and sends it by SMS through
    /// the given API.
    /// </summary>
    public string SendOTPMsg(string AgentName, string ProcessId, string PhoneNo, string API)
    {
        byte[] otpBytes = new byte[4];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            rng.GetBytes(otpBytes);
        }
        // Four random bytes are read as a uint. Taking it modulo 899999 gives 0 to 899998, and
        // adding 100000 gives 100000 to 999998, so the OTP always has six digits. For example,
        // 1,000,000 % 899,999 = 100,001, which gives 200,001.
        String otp = (100000 + (int)(BitConverter.ToUInt32(otpBytes, 0) % 899999)).ToString();
        string msg = "";
        // With a ProcessId, the OTP is stored on Admin_Agent_Master, and the text comes from that
        // process's template whose name starts with OTPMessage, with <<OTP>> replaced. Without
        // one, the OTP is stored on User_Master and a fixed message is used.
        if (ProcessId != "")
        {
            FunctionClassObj.ExecuteCommand(@"UPDATE Admin_Agent_Master set otp='" + otp + "' WHERE Agent_Name='" + (AgentName ?? "").Replace("'", "''") + "'");
            msg = FunctionClassObj.ExecuteScalarString(@"select Template_Text from Template_Master WHERE PROCESS_ID=" + SqlInt(ProcessId) + " AND Template_Name LIKE 'OTPMessage%'").Replace("<<OTP>>", otp);
        }
        else
        {
            FunctionClassObj.ExecuteCommand(@"UPDATE User_Master set User_otp='" + otp + "' WHERE User_Name='" + (AgentName ?? "").Replace("'", "''") + "'");
            msg = "Dear User OTP is :" + otp.ToString();
        }

        string sendSMSResponse;
        // The OTP is already saved before this check, so an empty template still changes the
        // stored OTP and returns "OTP msg not found".
        if (!string.IsNullOrEmpty(msg))
        {
            sendSMSResponse = FunctionClassObj.SendSMS(API, PhoneNo, msg);
            FunctionClassObj.generateSMSLog(PhoneNo, msg, sendSMSResponse, AgentName, ProcessId);
            // Returns "success" whatever SendSMS answered. The provider response is only written
            // to the SMS log.
            return "success";
        }
        else
        {
            return "OTP msg not found";
        }
    }

    /// <summary>
    /// Swaps the first two slash-separated parts and quotes the result as a SQL literal, so "a/b/c"
    /// becomes "'b/a/c'", which turns dd/MM/yyyy into MM/dd/yyyy. Empty input returns the unquoted
    /// keyword NULL for direct use in SQL. Input made only of slashes and spaces, such as "//",
    /// returns "".
    /// </summary>
    public static string DateToMDYWithNull(string dt)
    {
        if (dt == "")
        {
            return "NULL";
        }
        string[] str = dt.Split('/');
        string str1 = dt.Replace('/', ' ');
        if (str1.Trim() == "")
        {
            return "";
        }
        return "'" + str[1] + "/" + str[0] + "/" + str[2] + "'";
    }

    /// <summary>
    /// Only input longer than 8 characters is handled; anything shorter returns "". Text after the
    /// first space, such as a time, is dropped. The first three parts keep their order and are
    /// joined with slashes, so "a-b-c 10:00" becomes "a/b/c". The dash check runs after the slash
    /// check, so it wins when both are present. Input with neither separator returns "".
    /// </summary>
    public static string DateToMDYDate(string dt)
    {
        string Date = "";
        if (dt.Length > 8)
        {
            if (dt.IndexOf(' ') > 0)
            {
                dt = dt.Substring(0, dt.IndexOf(' '));
            }

            if (dt.Contains("/"))
            {
                string[] strDate = dt.Split('/');
                if (strDate.Length >= 3)
                {
                    Date = strDate[0] + "/" + strDate[1] + "/" + strDate[2];
                }
            }
            if (dt.Contains("-"))
            {
                string[] strDate = dt.Split('-');
                if (strDate.Length >= 3)
                {
                    Date = strDate[0] + "/" + strDate[1] + "/" + strDate[2];
                }
            }
        }
        return Date;
    }

    /// <summary>
    /// Static page method for an incoming call. It looks up the agent and device for the extension,
    /// makes sure a campaign mapping row exists, pushes a notification, and then updates the CRM
    /// state. When the extension has no agent row, nothing is sent and the response is "-1".
    /// </summary>
    [System.Web.Services.WebMethod]
    public static void SendNotificationFromFirebaseCloud(string PhoneNo,string ExtentionNo)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        string result = "-1";
        try
        {
            System.Data.DataTable dtAuthKey = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");

            System.Data.DataTable dtDeviceId = FunctionClassObj.GetData("SELECT Device_Id,Admin_Agent_Master.pid, Admin_Agent_master.Agent_name,Admin_extention_Master.campaign_id from Admin_Agent_master JOIN Admin_extention_Master ON Admin_Agent_master.Agent_name=Admin_extention_Master.agent_Name WHERE extention_No='" + (ExtentionNo ?? "").Replace("'", "''") + "'");
            
            if (dtDeviceId.Rows.Count > 0)
            {
                // Builds crm_unique_id from the pid followed by the server time in style 121 with
                // its space removed, giving a form like "7yyyy-mm-ddhh:mi:ss.mmm" for pid 7.
                string crm_unique_id = dtDeviceId.Rows[0]["pid"].ToString() + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')");

                string MasterId = FunctionClassObj.GetMasterId(dtDeviceId.Rows[0]["pid"].ToString(), PhoneNo);

                // The IF NOT EXISTS guard inserts a row only when this customer is not yet mapped
                // to the campaign in the per-process table Campaign_{pid}_Mapping, so repeated
                // calls do not create duplicates.
                FunctionClassObj.ExecuteCommand(" IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + dtDeviceId.Rows[0]["pid"].ToString() + "_Mapping WHERE Customer_Id =" + MasterId +
                   " AND Campaign_Id = " + dtDeviceId.Rows[0]["campaign_id"].ToString() + ")" +
                   " INSERT INTO Campaign_" + dtDeviceId.Rows[0]["pid"].ToString() + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type,Agent_Id)" +
                   " Values(" + dtDeviceId.Rows[0]["campaign_id"].ToString() + "," + MasterId + ",1,1,0,0,1,NULL,NULL,NULL,'" + dtDeviceId.Rows[0]["agent_Name"].ToString().Replace("'", "''") + "')");


                // The endpoint URL comes from the FcmSendUrl app setting. The Authorization and
                // Sender headers use Auth_Key and Sender_Id from the first Company_Setup row.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FcmSendUrl"]);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtAuthKey.Rows[0]["Auth_Key"].ToString());
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtAuthKey.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";

                // The payload targets one Device_Id with high priority and content_available. Its
                // data field is an array holding a single object with the master id,
                // crm_unique_id, phone number and status.
                var data = new
                {

                    to = dtDeviceId.Rows[0]["Device_Id"].ToString(),
                    priority = "high",
                    content_available = true,
                    notification = new
                    {
                        number = PhoneNo,
                        type = "SAN Call",

                    },
                    data = new[]
                    {
                                new
                    {
                      MasterId = MasterId,
                      crm_unique_id =crm_unique_id,
                      phoneNo = PhoneNo,
                      type = "GARLEVIA",
                      status = "Open"
                    }
                             }
                };

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);


                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }

                var httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

                // These updates run only after the push call returns. If GetResponse throws,
                // control jumps to the catch and the CRM state and extension row are left
                // unchanged.
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Incoming','" + (ExtentionNo ?? "").Replace("'", "''") + "','" + (PhoneNo ?? "").Replace("'", "''") + "','','" + dtDeviceId.Rows[0]["Agent_name"].ToString().Replace("'", "''") + "'," + dtDeviceId.Rows[0]["pid"].ToString() + "," + dtDeviceId.Rows[0]["campaign_id"].ToString() + ",'',0,'In'");
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + crm_unique_id + "',SAN_Master_Id=" + FunctionClassObj.StringToInt(MasterId) + " WHERE Extention_No='" + (ExtentionNo ?? "").Replace("'", "''") + "'");
                // result is replaced by serialized Jdata and then serialized again when written
                // out. The client therefore receives a JSON string whose content is JSON text.
                result = Newtonsoft.Json.JsonConvert.SerializeObject(new Jdata() { masterId = MasterId, PhoneNo = PhoneNo, Crm_Unique_id = crm_unique_id });



            }
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        // The response is cleared, written and flushed, then Response.End stops page processing so
        // nothing more is appended.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(result));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }


    /// <summary>
    /// Sends the licence status to every enabled agent or user device that has a device id, with
    /// one POST per device, and logs each reply to App_Log. The first exception stops the loop. The
    /// response then holds either that exception message or the last device's reply, or "-1" when
    /// no devices are found.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static void UpdateLicenseFirebaseCloud(string sPublic_Ip, string sIsWorking, string sDemo_UpTo, string sModule, string sApp_Agent_License, string sApp_User_License)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();

        string result = "-1";
        try
        {
            // Called before the UNION query below, which reads User_Master.Device_unique_Id.
            FunctionClassObj.AddColumn("user_master", "Device_unique_Id", "varchar(500)");
            System.Data.DataTable dtAuthKey = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");

            // UNION drops duplicate device and name pairs. Result column names come from the first
            // SELECT, so user rows are also read through Device_Id and Agent_Name.
            System.Data.DataTable dtDeviceId = FunctionClassObj.GetData("SELECT Device_Id,Agent_Name from Admin_Agent_master WHERE ISNULL( Device_Id,'')<>'' AND Disable=0 UNION SELECT Device_unique_Id,User_Name from User_Master  WHERE ISNULL( Device_unique_Id,'')<>''  AND Disable=0");

            for (int i = 0; i < dtDeviceId.Rows.Count; i++)
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FcmSendUrl"]);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtAuthKey.Rows[0]["Auth_Key"].ToString());
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtAuthKey.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";

                var data = new
                {

                    to = dtDeviceId.Rows[i]["Device_Id"].ToString(),
                    priority = "high",
                    content_available = true,
                    data = new[]
                    {
                            new
                            {
                            StringWorkingUnderIpAddress = sPublic_Ip,
                            IsWorking = sIsWorking,
                            saaspressDemo_UpTo= sDemo_UpTo,
                            saaspres_Module = sModule,
                            saaspres_Agent_License = sApp_Agent_License,
                            saaspres_User_License = sApp_User_License,
                            type = "Update",
                            status = "success",
                            statusCode="200"
                            }
                             }
                };

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);


                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }

                var httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

                // Each log entry is "ReqFor" followed by the agent or user name and the raw push
                // response.
                FunctionClassObj.ExecuteCommand("INSERT INTO App_Log(Log_Date,JsonData)VALUES(GETDATE(),'ReqFor" + (dtDeviceId.Rows[i][1].ToString() + result).Replace("'", "''") + "')");
            }




        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(result));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }


    /// <summary>
    /// Logs an agent onto an extension for one or more campaigns in a process. It resets the
    /// extension row, rebuilds its ACD entries, records the Login and Idle states, and optionally
    /// calls Garterix.
    /// </summary>
    public void AgentLogin(string userName, string ExtentionNo, string CID, string ProcessId)
    {
        int Calling = 0;
        string safeUserName = (userName ?? "").Replace("'", "''");
        string safeExtentionNo = (ExtentionNo ?? "").Replace("'", "''");
        string campaignIds = SqlIntList(CID);
        string pid = SqlInt(ProcessId);
        System.Data.DataTable dt = FunctionClassObj.GetData("SELECT CASE WHEN Calling_From_Server=1 THEN 0 ELSE 1 END calling,Campaign_Name FROM Campaign_Master WHERE Campaign_Id IN (" + campaignIds + ")");
        // The flag is 0 when Calling_From_Server is 1 and 1 otherwise. It is read from the first
        // returned campaign only, is stored as ExternalDialer, and requires at least one matching
        // campaign.
        Calling = FunctionClassObj.StringToInt(dt.Rows[0]["calling"].ToString());

        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET ExternalDialer='" + Calling + "', Agent_Name='" + safeUserName + "',Campaign_Id='" + campaignIds + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0,EMR_Check=1 WHERE Extention_No = '" + safeExtentionNo + "'");
        // Deleting before inserting rebuilds Extention_ACD, so logging in again leaves no stale or
        // duplicate rows. Only campaigns of this process with an ACD_Code that is neither NULL nor
        // '0' are added.
        FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + safeExtentionNo + "'");
        FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + safeExtentionNo + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + campaignIds + ") AND process_id=" + pid + ") ");

        // Login must be recorded before Idle. Both calls pass only the first campaign id of the
        // list.
        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + safeExtentionNo + "','','','" + safeUserName + "'," + pid + "," + campaignIds.Split(',')[0] + ",'',0,''");
        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + safeExtentionNo + "','','','" + safeUserName + "'," + pid + "," + campaignIds.Split(',')[0] + ",'',0,''");


        // Evvatra ivr api hit

        int GarteRix = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WHERE Pid=" + pid);

        // When the process has Use_Evvatra set, Garterix is called with "login" and then "ready",
        // using the unescaped ExtentionNo. After that, the extension State is set to IDLE.
        if (GarteRix == 1)
        {
            Garterix.CallGarteRixAPI(ExtentionNo, dt.Rows[0]["Campaign_Name"].ToString(), "login", ProcessId);
            Garterix.CallGarteRixAPI(ExtentionNo, dt.Rows[0]["Campaign_Name"].ToString(), "ready", ProcessId);
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET State='IDLE' WHERE Extention_No = '" + safeExtentionNo + "'");
        }

    }

    /// <summary>
    /// Decrypts the SANName, SANHeader and timestamp headers. SANHeader's key comes from MasterPwd
    /// of the decrypted agent name. The code then encrypts "name#header" with the decrypted
    /// timestamp as the key and compares the result exactly with the Oauth header, so a match
    /// requires Encrypt to give the same output for the same input and key. A missing header or a
    /// failed decryption lands in the catch and returns false.
    /// </summary>
    public bool ValidateOAuth()
    {
        try
        {
            string Agent_Name = Decrypt(Request.Headers["SANName"], MasterPwd(""));
            string Header = Decrypt(Request.Headers["SANHeader"].ToString(), MasterPwd(Agent_Name));
            string TS = Decrypt(Request.Headers["timestamp"].ToString(), MasterPwd(""));
            string ExpectedOauth = Encrypt(Agent_Name + "#" + Header, TS);

            if (Request.Headers["Oauth"].ToString() != ExpectedOauth)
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
    /// Accepts the decrypted timestamp when it is at most 300 seconds older than local server time.
    /// There is no try/catch here, so a missing header or unparseable text throws to the caller.
    /// </summary>
    public bool TimeStampValidate()
    {
        string TS = Decrypt(Request.Headers["timestamp"].ToString(), MasterPwd(""));
        DateTime incommingDT = Convert.ToDateTime(TS);
        if (DateTime.Now.Subtract(incommingDT).TotalSeconds > 300)
            return false;

        return true;

    }

    /// <summary>
    /// Builds a recording file name from the process flags and from master-record fields, joined by
    /// hyphens with spaces replaced. It returns "" when the extension has no SAN_MASTER_ID.
    /// </summary>
    public string GetFileName(string ProcessId, string AgentName, string CampaignId, string ExtentionNo)
    {
        string fileName = "";
        string sMasterId = FunctionClassObj.ExecuteScalarString("SELECT SAN_MASTER_ID FROM Admin_extention_Master where extention_No='" + (ExtentionNo ?? "").Replace("'", "''") + "'");
        if (sMasterId != "")
        {
            ProcessId = SqlInt(ProcessId);
            string campaignName = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id IN (" + SqlIntList(CampaignId) + ")");
            System.Data.DataTable dt = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + ProcessId);

            // Reads the current customer's row from the per-process table Process_{pid}_Master.
            // The field values appended below come from this row, so it must exist whenever any
            // field is flagged Add_In_Wave_File.
            string sql = "SELECT TOP 1 * FROM Process_" + ProcessId + "_Master WITH (NOLOCK) WHERE Master_Id = '" + sMasterId.Replace("'", "''") + "'";
            System.Data.DataTable dtMaster = FunctionClassObj.GetData(sql);

            if (dt.Rows.Count > 0)
            {
                // Parts are added in a fixed order: agent, process, campaign, then flagged fields.
                // Agent "Agent One", process "Sales" and campaign "North" give
                // "Agent-One-Sales-North".
                if (Convert.ToBoolean(dt.Rows[0]["WaveFile_With_AgentName"]))
                {
                    fileName += AgentName.Replace(" ", "-");
                }
                if (Convert.ToBoolean(dt.Rows[0]["WaveFile_With_ProcessName"]))
                {
                    if (fileName != "")
                    {
                        fileName += "-" + dt.Rows[0]["Process_Name"].ToString().Replace(" ", "-");
                    }
                    else
                    {
                        fileName += dt.Rows[0]["Process_Name"].ToString().Replace(" ", "-");
                    }
                }

                if (Convert.ToBoolean(dt.Rows[0]["WaveFile_With_CampaignName"]))
                {
                    if (fileName != "")
                    {
                        fileName += "-" + campaignName.Replace(" ", "-");
                    }
                    else
                    {
                        fileName += campaignName.Replace(" ", "-");
                    }

                }
            }

            System.Data.DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Add_In_Wave_File=1 AND PID=" + ProcessId);

            // Each field flagged Add_In_Wave_File is appended only when its master value is
            // non-empty, so empty fields leave no doubled hyphens.
            for (int i = 0; i < dtFields.Rows.Count; i++)
            {
                if (dtMaster.Rows[0][dtFields.Rows[i]["Field_Name"].ToString()].ToString() != "")
                {
                    if (fileName != "")
                    {
                        fileName += "-" + dtMaster.Rows[0][dtFields.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                    }
                    else
                    {
                        fileName += dtMaster.Rows[0][dtFields.Rows[i]["Field_Name"].ToString()].ToString();
                    }
                }
            }
            fileName = fileName == null ? "" : fileName;
        }
        return fileName;
    }

}
