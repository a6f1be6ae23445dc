/*
 * Receives a lead as a JSON POST body, checks the Authorization header against a fixed value, and
 * requires a non-empty mobile number before writing anything. It then adds or updates the lead in
 * a process master table and schedules it in a campaign mapping table. Page_Load reads the body,
 * deserializes it into RootObject, and doubles single quotes through EscapeSqlText and SqlText. It
 * then builds one batched T-SQL string that FunctionClassObj runs. A daily file row is found or
 * created first, and a do-not-call lookup sets isDNC before the lead is written. On every path the
 * finally block logs the exchange and writes a JSON clsResponse.
 */
using System;
using System.Web;
using System.Data;
using Newtonsoft.Json;
using System.IO;

public partial class TalriTo_LeadPush : System.Web.UI.Page
{
    /// <summary>
    /// The network value is read to choose the campaign. Network, category and source are also
    /// stored in columns of the same names.
    /// </summary>
    public class MarketingParams
    {
        public string network { get; set; }
        public string category { get; set; }
        public string source { get; set; }
    }

    /// <summary>
    /// Any member that is null is written as an empty string in both the insert and the update.
    /// </summary>
    public class UserAgent
    {
        public string os { get; set; }
        public string ip_address { get; set; }
        public string device { get; set; }
        public string city { get; set; }
        public string state { get; set; }
    }

    /// <summary>
    /// Json.NET maps these properties to JSON keys by name, so renaming a property changes the key
    /// it expects. Page_Load reads marketing_params and user_agent without null checks, so a body
    /// missing either one ends in the catch block.
    /// </summary>
    public class RootObject
    {
        public string mobile { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string alt_mobile_1 { get; set; }
        public string alt_email_1 { get; set; }
        public bool never_call { get; set; }
        public bool mobile_is_bogus { get; set; }
        public string product { get; set; }
        public MarketingParams marketing_params { get; set; }
        /// <summary>
        /// This is deserialized but never read. The SQL stores GETDATE() in created_on instead.
        /// </summary>
        public DateTime created_on { get; set; }
        public UserAgent user_agent { get; set; }
        public string product_sudo_url { get; set; }
        public string process { get; set; }
        /// <summary>
        /// This is written only by the update branch and is absent from the insert column list.
        /// </summary>
        public string _preferred_mobile { get; set; }
    }
    /// <summary>
    /// Pid is built into the names File_35_Master, Process_35_Master and Campaign_35_Mapping, and
    /// it selects the Process row. Cid is the campaign id.
    /// </summary>
    string Pid = "35";
    string Cid = "40";
    string sFileName = "";
    string sFileId = "";
    string sPhoneNo = "";
    /// <summary>
    /// When empty, PrimaryKey and PrimarkyKeyValue default to Phone_No and the posted mobile.
    /// Together they form every WHERE that locates the master row.
    /// </summary>
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    /// <summary>
    /// This is concatenated without quotes, so SQL Server evaluates GETDATE() and the callback is
    /// scheduled for the time of the push.
    /// </summary>
    string CallBackDateTime = "GETDATE()";
    /// <summary>
    /// This starts at 0 for each request's page instance and becomes 1 only when the DNC lookup
    /// matches.
    /// </summary>
    int isDNC;
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        clsResponse objResponseData = new clsResponse();
        string rawRequestJson = "";

        // The body is read before the try block so the finally block can log it even when parsing
        // fails.
        using (StreamReader reader = new StreamReader(Request.InputStream))
        {
            rawRequestJson = reader.ReadToEnd();
        }

        try
        {
            string AuthorizationHeader = System.Web.HttpContext.Current.Request.Headers["Authorization"];
            if (rawRequestJson != "")
            {
                // Invalid JSON throws here and is reported through the catch block. A body of null
                // gives a null object, which fails later at the mobile check.
                RootObject _RootObject = JsonConvert.DeserializeObject<RootObject>(rawRequestJson);

                // The object is escaped in place before any SQL is built. Name, email and the
                // alternate fields are skipped here and wrapped in SqlText where they are used.
                EscapeSqlText(_RootObject);

                if (AuthorizationHeader != "Basic YOUR_AUTH_TOKEN")
                {
                    objResponseData.response = "Authorization header not match";
                }
                else
                {
                    // Only the empty string is rejected. A missing mobile key deserializes to
                    // null, which passes this check and is concatenated as an empty value.
                    if (_RootObject.mobile == "")
                    {
                        objResponseData.response = "Mobile No required";
                    }
                    else
                    {
                        sPhoneNo = _RootObject.mobile;

                        string sFileId = "1";


                        string sSanFileName = "External Interface";
                        string Push_Mode = "External Interface";

                        Boolean Is_Cross_Sell = false;

                        // Because Is_Cross_Sell is set true, the ELSE update branch is always
                        // appended. Push_Mode is stored in Call_Again_Type.
                        Is_Cross_Sell = true;
                        Push_Mode = "External API";

                        if (PrimaryKey == "")
                        {
                            PrimaryKey = "Phone_No";
                        }

                        if (PrimarkyKeyValue == "")
                        {
                            PrimarkyKeyValue = sPhoneNo;
                        }

                        // The first literal ends in a zero-width space, so a plain "cross-sell"
                        // does not match it. Every branch assigns 40, so Cid is 40 for any
                        // network. A null network throws at ToLower.
                        if (_RootObject.marketing_params.network.ToLower() == "cross-sell\u200B")
                        {
                            Cid = "40";
                        }
                        else if (_RootObject.marketing_params.network.ToLower() == "direct" || _RootObject.marketing_params.network.ToLower() == "direct")
                        {
                            Cid = "40";
                        }
                        else if (_RootObject.marketing_params.network.ToLower() == "")
                        {
                            Cid = "40";
                        }

                        // The name is the date in year-day-month order, then Cid, then ".ei":
                        // eight digits followed by "40.ei". This gives one file row per day per
                        // campaign.
                        sFileName = DateTime.Now.ToString("yyyyddMM") + Cid + ".ei";

                        // The batch either refreshes the existing row's Updated_On, clears
                        // Mark_for_Deletion and selects its id, or inserts a row and returns
                        // SCOPE_IDENTITY. Either way, sFileId receives a file id as a string.
                        string sFileNameQry = @" IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "') > 0) BEGIN    UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sFileName + "'   SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "'  END  ELSE    BEGIN     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileName + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";

                        sFileId = FunctionClassObj.ExecuteScalarString(sFileNameQry);

                        DataTable dtDND = new DataTable();
                        // Only the first Company_Setup row is used. The DNC lookup runs only when
                        // that row names a table and field and the process has Check_DNC = 1. A
                        // match also requires Opstype 'A'.
                        dtDND = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                        if (dtDND.Rows.Count > 0)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtDND.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDND.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
                                    isDNC = 1;
                            }
                        }

                        string Condition;
                        // A new master row is inserted when no row has this key value. When the
                        // key is Phone_No, a row is also inserted if the process sets
                        // Duplicate_No_In_Process = 1. The new id goes into @Master_Id. The bools
                        // are concatenated as the text True or False.
                        Condition = "DECLARE @Master_Id Int;" + (""
                            + (" IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') "
                                        + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "")
                                        + (""
                                            + " BEGIN"
                                                + " INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,name,email,alt_mobile_1,alt_email_1,never_call,mobile_is_bogus,product,network"
                                                + ",category,source,created_on,OS,ip_address,device,product_sudo_url,sProcess,city,state"
                                                        + ") VALUES(GETDATE()"
                                                        + ",'" + sSanFileName + "','" + sPhoneNo + "'," + isDNC.ToString() + ",'" + SqlText(_RootObject.name) + "'" + ",'" + SqlText(_RootObject.email) + "'" + ",'" + SqlText(_RootObject.alt_mobile_1) + "'" + ",'" + SqlText(_RootObject.alt_email_1) + "','" + _RootObject.never_call + "','" + _RootObject.mobile_is_bogus + "','" + _RootObject.product + "','" + _RootObject.marketing_params.network
                                                        + "','" + _RootObject.marketing_params.category + "','" + _RootObject.marketing_params.source + "',GETDATE(),'" + (_RootObject.user_agent.os == null ? "" : _RootObject.user_agent.os) + "','" + (_RootObject.user_agent.ip_address == null ? "" : _RootObject.user_agent.ip_address) + "','" + (_RootObject.user_agent.device == null ? "" : _RootObject.user_agent.device) + "','" + _RootObject.product_sudo_url + "','" + _RootObject.process + "','" + (_RootObject.user_agent.city == null ? "" : _RootObject.user_agent.city) + "','" + (_RootObject.user_agent.state == null ? "" : _RootObject.user_agent.state) + "');"
                                                        + " SELECT @Master_Id = SCOPE_IDENTITY();"
                                            + " END ")));

                        if (Is_Cross_Sell)
                        {
                            // This branch overwrites every row matching the key and sets
                            // @Master_Id from the matching rows. When duplicates exist, it keeps
                            // the value of one of them.
                            Condition += " ELSE " + (" BEGIN"
                                            + " UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + sSanFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + isDNC.ToString() + ",Phone_No='" + sPhoneNo + "',name='" + SqlText(_RootObject.name) + "',email='" + SqlText(_RootObject.email) + "',alt_mobile_1='" + SqlText(_RootObject.alt_mobile_1) + "',alt_email_1='" + SqlText(_RootObject.alt_email_1)
                                            + "',never_call='" + _RootObject.never_call + "',mobile_is_bogus='" + _RootObject.mobile_is_bogus + "',product='" + _RootObject.product + "',network='" + _RootObject.marketing_params.network + "',category='" + _RootObject.marketing_params.category + "',source='" + _RootObject.marketing_params.source + "',created_on=GETDATE()" + (",os='" + (_RootObject.user_agent.os == null ? "" : _RootObject.user_agent.os) + "'") + (",ip_address='" + (_RootObject.user_agent.ip_address == null ? "" : _RootObject.user_agent.ip_address) + "'") + (",device='" + (_RootObject.user_agent.device == null ? "" : _RootObject.user_agent.device) + "'") + (",product_sudo_url='" + _RootObject.product_sudo_url + "'") + (",sProcess='" + _RootObject.process + "'") + (",preferred_mobile='" + _RootObject._preferred_mobile + "'") + (",city='" + (_RootObject.user_agent.city == null ? "" : _RootObject.user_agent.city) + "'") + (",state='" + (_RootObject.user_agent.state == null ? "" : _RootObject.user_agent.state) + "'")
                                            + " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';"
                                            + " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';"
                                            + " END");

                        }

                        // The mapping is matched on customer, campaign and file. A new row starts
                        // with zero attempts. An existing row is reset to undialed with a fresh
                        // callback time and cleared Do_Not_Call, Call_Connected and Unique_Id, so
                        // the lead is queued again.
                        Condition = Condition + (""
                                        + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + ")"
                                        + "  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) "
                                        + " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(sFileId) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + Push_Mode + "')"
                                        + " ELSE "
                                        + " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id " + " AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + ";");

                        // The whole batch runs as one command. The returned id is discarded, and
                        // SUCCESS means only that nothing threw.
                        FunctionClassObj.ExecuteScalar(Condition + "SELECT @Master_Id");

                        objResponseData.response = "SUCCESS";
                    }
                }
            }
            else
            {
                objResponseData.response = "No data post";
            }
        }
        catch (Exception ex)
        {
            // The exception message is returned to the caller inside the JSON response.
            objResponseData.response = "Error " + ex.Message;
        }
        finally
        {
            // This runs on every path, including an authorization failure. In that case sPhoneNo
            // is still empty.
            TalritoLog(sPhoneNo, rawRequestJson, objResponseData.response, "Lead Push");
            Response.ContentType = "application/json; charset=utf-8";
            Response.Write(JsonConvert.SerializeObject(objResponseData));
        }
    }

    /// <summary>
    /// Doubling single quotes lets the value sit inside a T-SQL '...' literal. Null is returned
    /// unchanged and concatenates as an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Fields escaped here must not pass through SqlText again, or their quotes would double twice.
    /// </summary>
    private static void EscapeSqlText(RootObject rootObject)
    {
        if (rootObject == null)
            return;

        rootObject.mobile = SqlText(rootObject.mobile);
        rootObject.product = SqlText(rootObject.product);
        rootObject.product_sudo_url = SqlText(rootObject.product_sudo_url);
        rootObject.process = SqlText(rootObject.process);
        rootObject._preferred_mobile = SqlText(rootObject._preferred_mobile);

        if (rootObject.marketing_params != null)
        {
            rootObject.marketing_params.network = SqlText(rootObject.marketing_params.network);
            rootObject.marketing_params.category = SqlText(rootObject.marketing_params.category);
            rootObject.marketing_params.source = SqlText(rootObject.marketing_params.source);
        }

        if (rootObject.user_agent != null)
        {
            rootObject.user_agent.os = SqlText(rootObject.user_agent.os);
            rootObject.user_agent.ip_address = SqlText(rootObject.user_agent.ip_address);
            rootObject.user_agent.device = SqlText(rootObject.user_agent.device);
            rootObject.user_agent.city = SqlText(rootObject.user_agent.city);
            rootObject.user_agent.state = SqlText(rootObject.user_agent.state);
        }
    }

    /// <summary>
    /// This serializes as {"response": "..."}, carrying SUCCESS or an error text.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
    }

    /// <summary>
    /// Single quotes are stripped from Request, Response and RequestFor, not doubled, so the logged
    /// JSON loses its apostrophes. Phone_No is used as given, having already been escaped as
    /// mobile.
    /// </summary>
    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor)
    {
        FunctionClassObj.ExecuteCommand("INSERT INTO TalriTo_Log(Phone_No,LogDate,Request,Response ,RequestFor ) VALUES('" + Phone_No + "',GETDATE(),'" + Request.Replace("'", "") + "','" + Response.Replace("'", "") + "','" + RequestFor.Replace("'", "") + "')");
    }

}
