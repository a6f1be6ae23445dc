/*
 * Handles a request that registers one caller phone number for dialling and replies with a JSON
 * code and description. Page_Load checks the CallFrom number and reads optional query values into
 * instance fields. It then finds or creates a file row and, when the process asks for it, checks
 * the number through an external DND service. Finally it runs one SQL batch that inserts or
 * updates the master row and its campaign mapping row. Every outcome, including exceptions, is
 * reported through the static SetResponse, which writes to the current HttpContext response.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using System.Web.Services;

public partial class externalapi2 : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myobj = new MyDataPage();
    /// <summary>
    /// Pid and Cid are fixed at "1" and are concatenated into table names, so queries address
    /// File_1_Master, Process_1_Master and Campaign_1_Mapping.
    /// </summary>
    string Pid = "1", Cid = "1",PhoneNo = "",LeadId = "", BatchId = "", sFileName = "", sPhoneNo = "", CallBackDateTime="", strQuery = "", ExtNo = "", AgentName = "", Disposition = "", AgentPassword = "", PrimaryKey = "", PrimarkyKeyValue = "";
    int isDNC, result, SrNo;
    /// <summary>
    /// Nothing in this class reassigns RequestFor, so Page_Load takes the insert branch.
    /// </summary>
    string RequestFor = "INSERTRECORD";
    DataTable dt = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        var result = new SuccessMessage();
        var error = new ErrorMessage();
        try
        {
            if (RequestFor == "INSERTRECORD")
            {
                #region AddMaster
                // Checks run in order: a missing CallFrom gives 1020, an empty one 1021, and one
                // rejected by IsPhoneNo 1022. Each writes its response, and the rest of the work
                // sits in the final else, so nothing else runs after a failed check.
                if (Request.QueryString["CallFrom"] == null)
                {
                    SetResponse("PhoneNo Required", "1020");
                }
                else if (Request.QueryString["CallFrom"].ToString() == "")
                {
                    SetResponse("PhoneNo value Required", "1021");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["CallFrom"])))
                {
                    SetResponse("Invalid Phone No.", "1022");
                }
                else
                {
                    // Numbers shorter than 11 characters are kept as given. Longer ones go to
                    // SubString with start Length-10 and length 10, so a 12-character number gives
                    // start 2 and length 10.
                    if (Request.QueryString["CallFrom"].ToString().Length < 11)
                    {
                        sPhoneNo = Request.QueryString["CallFrom"].ToString();
                    }
                    else
                    {
                        sPhoneNo = FunctionClassObj.SubString(Request.QueryString["CallFrom"].ToString(), Request.QueryString["CallFrom"].ToString().Length - 10, 10);
                    }
                    // These defaults are used when FileName or CallAgainType is absent or empty.
                    // fid stays "1" only until the file query below replaces it.
                    string fid = "1", strFileName = "External Interface", CallAgainType = "External Interface";
                    bool IsUpdateMaster = true;
                    // Only "0" or "false" (in any letter case) turn master updates off. An absent
                    // parameter or any other value leaves IsUpdateMaster true.
                    if (Request.QueryString["UpdateMaster"] != null)
                    {
                        if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                        {
                            IsUpdateMaster = false;
                        }
                    }
                    if ((Request.QueryString["FileName"] != null) && (!string.IsNullOrEmpty(Request.QueryString["FileName"].ToString())))
                    {
                        strFileName = SqlSafe(Request.QueryString["FileName"].ToString());
                    }
                    if ((Request.QueryString["CallAgainType"] != null) && (!string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString())))
                    {
                        CallAgainType = SqlSafe(Request.QueryString["CallAgainType"].ToString());
                    }
                    if (Request.QueryString["SrNo"] != null)
                    {
                        SrNo = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString());
                    }
                    // Dashes become slashes before IsDate reads the value as month/day/year, so a
                    // first part of 13 fails because the month must be 1 to 12. A valid value is
                    // stored already wrapped in quotes as a SQL literal, and otherwise the SQL
                    // expression GETDATE() is used instead.
                    if ((Request.QueryString["CallBackDateTime"] != null) && (IsDate(Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/"))))
                    {
                        CallBackDateTime = "'" + SqlSafe(Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/")) + "'";
                    }
                    else
                    {
                        CallBackDateTime = "GETDATE()";
                    }

                    // Process.Primary_Key_Field picks the column used to match an existing master
                    // row. When it is set, the query parameter with that exact name is required
                    // (1023, with an early return). When it is empty, matching falls back to
                    // Phone_No with the trimmed number.
                    PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                    if (PrimaryKey != "")
                    {
                        if ((Request.QueryString[PrimaryKey] == null) || (Request.QueryString[PrimaryKey].ToString() == ""))
                        {
                            SetResponse("Primary Key Required =" + PrimaryKey, "1023");
                            return;
                        }
                        PrimarkyKeyValue = SqlSafe(Request.QueryString[PrimaryKey].ToString());
                    }
                    else
                    {
                        PrimaryKey = "Phone_No"; PrimarkyKeyValue = sPhoneNo;
                    }
                    // With IsFileWise=1 the file name comes from the current date formatted as
                    // year, day, month plus ".ei", so all requests on one day share one file.
                    // Either batch updates an existing File_1_Master row, setting
                    // Mark_for_Deletion back to 0, and selects its File_Id, or it inserts a row
                    // and returns SCOPE_IDENTITY. fid holds that id as a string.
                    if ((Request.QueryString["IsFileWise"] != null) && (FunctionClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1))
                    {
                        sFileName = DateTime.Now.ToString("yyyyddMM") + ".ei";
                        strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "') > 0) " +
                            "BEGIN    UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 " +
                            "WHERE File_Name = '" + sFileName + "'" +
                            "   SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "'" +
                            "  END  ELSE    BEGIN     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) " +
                            "VALUES('" + sFileName + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                        fid = FunctionClassObj.ExecuteScalarString(strQuery);
                    }
                    else
                    {
                        strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + strFileName + "') > 0) " +
                            "BEGIN    UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 " +
                            "WHERE File_Name = '" + strFileName + "'" +
                            "   SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + strFileName + "'" +
                            "  END  ELSE    BEGIN     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) " +
                            "VALUES('" + strFileName + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                        fid = FunctionClassObj.ExecuteScalarString(strQuery);
                    }
                    // Substring(1) drops the leading '?'. The query is not empty here because
                    // CallFrom has already been checked. The decoded query pairs and posted form
                    // pairs are joined into allValues, query pairs first.
                    string queryString = Server.UrlDecode(Request.Url.Query);
                    string removedFirstIndexValue = queryString.Substring(1);
                    string[] splitStringBasedOnSeparattor = removedFirstIndexValue.Split('&');
                    string Form = Server.UrlDecode(Request.Form.ToString());
                    string form = Form;
                    string[] splitStringBasedOnSeparattor2 = form.Split('&');
                    string[] allValues = new string[splitStringBasedOnSeparattor.Length + splitStringBasedOnSeparattor2.Length];
                    splitStringBasedOnSeparattor.CopyTo(allValues, 0);
                    splitStringBasedOnSeparattor2.CopyTo(allValues, splitStringBasedOnSeparattor.Length);

                    int DND = 0;
                    // The DND service is only called when Process.Check_DNC is true. A flagged
                    // number gets DND=1 and the type "DND Number". Otherwise, when SetCallBack
                    // converts to 0, the call-again type is cleared.
                    if (FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("select ISNULL(Check_DNC,0) from Process WHERE pid=" + Pid)))
                    {
                        bool Filter = DNDFilterRecords(sPhoneNo);
                        if (Filter)
                        {
                            DND = 1;
                            CallAgainType = "DND Number";
                        }
                        else if (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 0)
                        {
                            CallAgainType = "";
                        }
                    }
                    // IsUpdateMaster stays true only if updates were requested and a master row
                    // with this key already exists. If no row exists, the batch below inserts one
                    // anyway.
                    if (IsUpdateMaster && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "'") > 0)
                    {
                        IsUpdateMaster = true;
                    }
                    else
                    {
                        IsUpdateMaster = false;
                    }
                    // The master row is inserted when no row has this key. When the key is
                    // Phone_No and Process.Duplicate_No_In_Process is 1, the OR makes the IF true,
                    // so a new row is inserted even for a known number. @Master_Id takes the new
                    // identity.
                    strQuery = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" +
                           ") VALUES(GETDATE(),'" + strFileName + "','" + sPhoneNo + "'," + DND +
                           "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                    // Without an insert, the ELSE branch either rewrites file name, insert date,
                    // DND flag and phone on the existing row or only reads its Master_Id. In both
                    // cases @Master_Id is set for the mapping step.
                    if (IsUpdateMaster)
                    {
                        strQuery += " ELSE " +
                                    " BEGIN UPDATE Process_" + Pid + "_Master SET " +
                                    "SAN_FileName = '" + strFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + DND + ",Phone_No='" + sPhoneNo + "'" +
                                    " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';" +
                                    " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";
                    }
                    else
                    {
                        strQuery += " ELSE SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";
                    }
                    // A mapping row is inserted when none exists for this customer, campaign and
                    // file. With SetCallBack=1 it stores the phone, callback time and call-again
                    // type; otherwise the phone and time are NULL. An existing row is reset
                    // instead: Dialed becomes 0, and Call_Connected and Unique_Id become NULL. A
                    // positive SrNo, such as 5, matches on "AND SrNo=5" in place of Customer_Id.
                    strQuery += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(fid) + ") " +
                           " INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                           " Values(" + Cid + ",@Master_Id,0,0," + DND + ",0," + FunctionClassObj.StringToInt(fid) +
                           ((FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) ==1) ? ",'"+sPhoneNo+"',"+CallBackDateTime+ ",'"+CallAgainType+"'" : ",NULL,NULL,'" + CallAgainType + "'") + ") " +
                           "ELSE  UPDATE Campaign_" + Pid + "_Mapping SET Call_Again_Type='" + CallAgainType + "',Dialed = 0," + "Call_Again_Time = "+ ((FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) ==1) ? CallBackDateTime : "null") +",Do_Not_Call = " + DND + ", Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + (SrNo > 0 ? " AND SrNo=" + SrNo : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunctionClassObj.StringToInt(fid) + ";";
                    // The whole batch runs as one command, so the master and mapping steps share
                    // @Master_Id. The selected id is not used; success is reported as code 200.
                    FunctionClassObj.ExecuteScalar(strQuery + "SELECT @Master_Id");
                    SetResponse("success", "200");
                }
                #endregion InsertResult


            }
            else
            {
                SetResponse("Request not implemented !", "300");
            }
        }
        catch (Exception ex)
        {
            // Any exception, including failures from the DND service, is reported as code 0003
            // with the message appended directly after "Error".
            SetResponse("Error" + ex.Message, "0003");
        }
    }
    public class SuccessMessage
    {
        public string result { get; set; }
    }
    public class ErrorMessage
    {
        public string result { get; set; }
    }
    /// <summary>
    /// A given ExtNo must exist in Admin_Extention_Master, or it is cleared and the method returns.
    /// AgentName is only read when ExtNo is absent or empty, and the extension is then looked up by
    /// agent name.
    /// </summary>
    public void GetExtNo()
    {
        if (Request.QueryString["ExtNo"] != null && Request.QueryString["ExtNo"].ToString() != "")
        {
            ExtNo = Request.QueryString["ExtNo"].ToString();
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(ExtNo) + "'") <= 0)
            {
                ExtNo = "";
                return;
            }

        }
        else if (Request.QueryString["AgentName"] != null && Request.QueryString["AgentName"].ToString() != "")
        {
            AgentName = Request.QueryString["AgentName"].ToString();
        }
        if (ExtNo == "" && AgentName != "")
        {
            ExtNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + SqlSafe(AgentName) + "'");
        }
    }

    /// <summary>
    /// Expects month/day/year with an optional time after the first space, which is dropped. The
    /// DateTime constructor throws for out-of-range parts, such as day 31 in a 30-day month, and
    /// the catch turns that into false.
    /// </summary>
    public bool IsDate(string sDate)
    {
        //Return false if sDate is empty
        if (sDate.Trim() == "")
            return false;

        //Drop the time part if sDate has one
        if (sDate.IndexOf(' ') > 0)
        {
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        }

        //sDate will be date from here
        string[] sAllData = sDate.Split('/');
        if (sAllData.GetLength(0) != 3)
            return false;

        bool bValid = true;
        try
        {
            new DateTime(FunctionClassObj.StringToInt(sAllData[2]), FunctionClassObj.StringToInt(sAllData[0]), FunctionClassObj.StringToInt(sAllData[1]));
        }
        catch
        {
            bValid = false;
        }
        return (bValid);
    }

    /// <summary>
    /// The regex accepts H:MM or HH:MM with hours 0 to 23. A one-digit hour is padded so the fixed
    /// Substring positions work: "7:05" becomes "07:05", giving h=7 and m=5.
    /// </summary>
    public bool IsTime(string Time)
    {
        Regex checkTime = new Regex(@"^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");
        if (!(checkTime.IsMatch(Time)))
            return false;
        if (Time.Trim().Length < 5)
        {
            Time = Time = "0" + Time;
        }

        string hh = Time.Substring(0, 2);
        string mm = Time.Substring(3, 2);

        int h, m;
        if (int.TryParse(hh, out h) && int.TryParse(mm, out m) && (h >= 0 && h <= 23) && (m >= 0 && m <= 59))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shapes for the DND service JSON. Property names must match the JSON keys exactly, because
    /// JsonConvert maps them by name.
    /// </summary>
    public class PhoneNoStatu
    {
        public string no { get; set; }
        public string st { get; set; }
    }

    public class APIRequest
    {
        public string email { get; set; }
        public string apiKey { get; set; }
        public List<string> phoneNoList { get; set; }
    }
    public class APIResponseSucess
    {
        public string status { get; set; }
        public string msg { get; set; }
        public List<PhoneNoStatu> phoneNoStatus { get; set; }

    }
    public class APIResponseFail
    {
        public string status { get; set; }
        public string msg { get; set; }
    }


    /// <summary>
    /// Reads the first Company_Setup row. If the e-mail, key or URL is empty, it returns false, so
    /// the number is not treated as DND. Otherwise it posts a single-number request. DNDFlag starts
    /// true, so a reply without "Success" leaves the number flagged. A successful reply takes the
    /// first phoneNoStatus entry's st through StringToBoolean.
    /// </summary>
    public static bool DNDFilterRecords(string sPhoneNo)
    {
        bool DNDFlag = true;
        FunciotnClass FunctionClassObj = new FunciotnClass();


        DataTable apiAuth = FunctionClassObj.GetData("SELECT SAN_API_EMAIL_ID,SAN_API_KEY,SAN_DND_API FROM Company_Setup");

        if ((apiAuth.Rows[0]["SAN_API_EMAIL_ID"].ToString() == "") || (apiAuth.Rows[0]["SAN_DND_API"].ToString() == "") || (apiAuth.Rows[0]["SAN_API_KEY"].ToString() == ""))
        {
            return false;
        }
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiAuth.Rows[0]["SAN_DND_API"].ToString());
        request.ContentType = "application/json";
        request.Method = "POST";
        // ServicePointManager settings are process-wide and apply to every later outgoing request
        // in the application domain, not just this one.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            APIRequest objAPIRequest = new APIRequest()
            {
                apiKey = apiAuth.Rows[0]["SAN_API_KEY"].ToString(),
                email = apiAuth.Rows[0]["SAN_API_EMAIL_ID"].ToString(),
                phoneNoList = new List<string> { sPhoneNo }
            };
            string json = JsonConvert.SerializeObject(objAPIRequest);
            streamWriter.Write(json);
            streamWriter.Flush();
            streamWriter.Close();
        }
        // GetResponse throws WebException for error HTTP statuses. The exception is not caught
        // here, so Page_Load reports it as 0003.
        HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            string result = streamReader.ReadToEnd();
            if (result.Contains("Success"))
            {
                var oAPIResponse = JsonConvert.DeserializeObject<APIResponseSucess>(result);
                string status = oAPIResponse.msg;
                DNDFlag = FunctionClassObj.StringToBoolean(oAPIResponse.phoneNoStatus[0].st);
            }
            else
            {
                var oAPIResponse = JsonConvert.DeserializeObject<APIResponseFail>(result);
                string status = oAPIResponse.msg;
            }
            return DNDFlag;
        }
    }

    /// <summary>
    /// Writes {"Code":...,"Description":...}; for example, ("success","200") gives
    /// {"Code":"200","Description":"success"}. Response.Clear discards earlier buffered output, so
    /// only the last call's JSON remains in the buffer.
    /// </summary>
    public static void SetResponse(string respo, string ErrorCode)
    {
        string ResultStatus;

        var dict = new { Code = ErrorCode, Description = respo };

        ResultStatus = JsonConvert.SerializeObject(dict, Formatting.None);

        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(ResultStatus);
    }

    /// <summary>
    /// Generic form that adds a Message and serialises respo under Data. It uses the same
    /// clear-then-write steps.
    /// </summary>
    public static void SetResponse<T>(T respo, string ErrorCode, string Message)
    {
        string ResultStatus;

        var dict = new { Code = ErrorCode, Message = Message, Data = respo };

        ResultStatus = JsonConvert.SerializeObject(dict, Formatting.None);

        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(ResultStatus);
    }

    /// <summary>
    /// Page method that returns "1" when no row for the extension has CRM_State IDLE, and "2" when
    /// one does.
    /// </summary>
    [WebMethod]
    public static string CHECKEXT(string ExtNo)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(ExtNo) + "' AND CRM_State='IDLE'") <= 0)
            return "1";
        else
            return "2";
    }

    /// <summary>
    /// Doubles every single quote, so ab'c becomes ab''c. Null is returned unchanged.
    /// </summary>
    private static string SqlSafe(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
