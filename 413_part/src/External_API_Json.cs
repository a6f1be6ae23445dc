/*
 * Serves a JSON web API for a dialer and agent console. Most public methods read the raw request
 * body from the current HttpContext and deserialize it with Json.NET into a request class. They
 * check its AuthKey through CheckAuthantication, then validate fields one at a time, returning a
 * message and code through SetResponse at the first failure. Passing requests run SQL through func
 * against Admin_Extention_Master and per-process tables whose names embed the process id, such as
 * Campaign_{pid}_Mapping, Process_{pid}_Master and File_{pid}_Master. Each endpoint method catches
 * exceptions and answers code 400 with the exception message; forrequest, MyIpaddress and content
 * are fields read here but set nowhere in this code.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

public partial class external_api_json1 : System.Web.UI.Page, IRequiresSessionState
{

    /// <summary>
    /// Returns the Caller_ID of one extension: ExtNo is used directly, and when ExtNo is null or
    /// empty the extension is looked up from AgentName in Admin_Extention_Master.
    /// </summary>
    public void GETCALLERID()
    {
        // Declared before the try so the catch block can still log whatever body was read before
        // the failure.
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                // An empty body skips every branch, so the method then writes no response of its
                // own.
                if (Request != "")
                {
                    CLS_GETCALLERID reqdata = JsonConvert.DeserializeObject<CLS_GETCALLERID>(Request);

                    // Logged before authentication, so rejected calls are recorded too;
                    // MaskAuthKey replaces the AuthKey value with *** before it reaches the log.
                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    // Authentication is checked before any field, so an unauthenticated caller
                    // only ever receives code AT1001.
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    //Extention no Validation
                    if (reqdata.ExtNo == null && reqdata.AgentName == null)
                    {
                        // Only both fields being null fails here; an empty string in either one
                        // passes on to the lookups below.
                        SetResponse("ExtNo or Agent Name Required", "1012");
                        return;
                    }
                    else
                    {
                        // Example: ExtNo "" with AgentName "agent1" takes the Extention_No stored
                        // on that agent's row, while ExtNo "201" is used as given with no lookup.
                        string ExtentionNo = string.IsNullOrEmpty(reqdata.ExtNo) ? func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Agent_Name='" + SqlText(reqdata.AgentName) + "'") : reqdata.ExtNo;

                        // GetExtNo receives the raw request values, not the ExtentionNo resolved
                        // on the line above.
                        if (!GetExtNo(reqdata.ExtNo, reqdata.AgentName))
                        {
                            SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                            return;
                        }

                        // Only the first returned row is read; if no row matches, Rows[0] throws
                        // and the catch block answers 400 with the exception message.
                        DataTable DtSelectedColumns = func.GetData("SELECT Caller_ID FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(ExtentionNo) + "'");
                        // The caller id is wrapped in a one-element list, so the JSON result
                        // carries an array holding a single string.
                        SetResponse<string>(new List<string> { DtSelectedColumns.Rows[0]["Caller_ID"].ToString() }, "200");
                        API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                    }

                }
            }
        }
        catch (Exception ex)
        {
            // Logs the exception message against the masked body and returns the same message to
            // the caller under code 400.
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Sets Stop_Calling to 1 on one Campaign_{pid}_Mapping row chosen by Pid and RefNo; unlike
    /// most endpoints here it writes no API_LOG entry, even on failure.
    /// </summary>
    public void STOPCALL()
    {
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_STOPCALL reqdata = JsonConvert.DeserializeObject<CLS_STOPCALL>(Request);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    //Pid Validation
                    if (string.IsNullOrEmpty(reqdata.Pid))
                    {
                        // A null or empty Pid fails with 1001 before any database work is done.
                        SetResponse("PId Required", "1001");
                        return;
                    }

                    // Pid goes through func.StringToInt before concatenation, so only its integer
                    // form reaches the SQL; a scalar of zero or less is treated as no matching
                    // Process row.
                    if (func.ExecuteScalar("SELECT 1 FROM Process WHERE PID=" + func.StringToInt(reqdata.Pid)) <= 0)
                    {
                        SetResponse("PId not exist", "1002");
                        return;
                    }



                    //MContact Id Validation
                    if (func.ExecuteScalar("SELECT 1 FROM Campaign_" + func.StringToInt(reqdata.Pid) + "_Mapping Where SrNo=" + func.StringToInt(reqdata.RefNo)) <= 0)
                    {
                        // RefNo is matched against SrNo in that process's own mapping table; for
                        // example Pid "12" with RefNo "345" checks Campaign_12_Mapping for SrNo
                        // 345.
                        SetResponse("RefNo not exist", "1003");
                        return;
                    }

                    // Updates exactly the row confirmed above; STARTCALL runs the same statement
                    // with Stop_Calling=0.
                    int cnt = func.ExecuteCommand("UPDATE Campaign_" + func.StringToInt(reqdata.Pid) + "_Mapping SET Stop_Calling=1 WHERE SrNo=" + func.StringToInt(reqdata.RefNo));
                    // cnt is the count returned by func.ExecuteCommand; zero answers Fail with
                    // code 201 instead of Success with 200.
                    if (cnt > 0)
                    {
                        SetResponse("Success", "200");
                    }
                    else
                    {
                        SetResponse("Fail", "201");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SetResponse(ex.Message.ToString(), "400");
        }
    }


    /// <summary>
    /// Counterpart of STOPCALL with the same request class, the same Pid and RefNo checks and the
    /// same codes, but it sets Stop_Calling back to 0.
    /// </summary>
    public void STARTCALL()
    {
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    // Reuses the CLS_STOPCALL request class, so both endpoints accept the same
                    // JSON fields.
                    CLS_STOPCALL reqdata = JsonConvert.DeserializeObject<CLS_STOPCALL>(Request);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    //Pid Validation
                    if (string.IsNullOrEmpty(reqdata.Pid))
                    {
                        SetResponse("PId Required", "1001");
                        return;
                    }

                    if (func.ExecuteScalar("SELECT 1 FROM Process WHERE PID=" + func.StringToInt(reqdata.Pid)) <= 0)
                    {
                        SetResponse("PId not exist", "1002");
                        return;
                    }




                    //MContact Id Validation
                    if (func.ExecuteScalar("SELECT 1 FROM Campaign_" + func.StringToInt(reqdata.Pid) + "_Mapping Where SrNo=" + func.StringToInt(reqdata.RefNo)) <= 0)
                    {
                        SetResponse("RefNo not exist", "1003");
                        return;
                    }

                    // Same UPDATE as STOPCALL except for the value written; a zero row count
                    // answers 201.
                    int cnt = func.ExecuteCommand("UPDATE Campaign_" + func.StringToInt(reqdata.Pid) + "_Mapping SET Stop_Calling=0 WHERE SrNo=" + func.StringToInt(reqdata.RefNo));
                    if (cnt > 0)
                    {
                        SetResponse("Success", "200");
                    }
                    else
                    {
                        SetResponse("Fail", "201");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    // SETCALLBACK

    public void SETCALLBACK()
    {
        // Reschedules a customer in one process: Stop_Calling and Dialed are reset to 0 and
        // Call_Again_Time is set on the customer's mapping rows. The customer is found by the
        // process's primary-key field or else by phone number.
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_SETCALLBACK reqdata = JsonConvert.DeserializeObject<CLS_SETCALLBACK>(Request);
                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string PK_Id = string.Empty;
                    string LargePhoneNo = string.Empty;

                    // A missing Pid (1001) and an empty Pid (1002) get different codes here, while
                    // STOPCALL answers 1001 for both.
                    if (reqdata.Pid == null)
                    {
                        SetResponse("PId Required", "1001");
                        return;
                    }
                    else if (reqdata.Pid == "")
                    {
                        SetResponse("PId value Required", "1002");
                        return;
                    }
                    else
                    {
                        // pid holds the integer form of Pid as text and is reused in every table
                        // name built below.
                        var pid = func.StringToInt(reqdata.Pid).ToString();
                        // The process's Primary_Key_Field decides how the customer is matched: a
                        // non-empty value takes the first branch, and an empty result switches to
                        // matching on Phone_No.
                        string Primary_Key = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
                        // A null result also enters this branch, because null != "" is true, and
                        // the inner check then answers 1023; only an exact empty string reaches
                        // the phone-number path.
                        if (Primary_Key != "")
                        {
                            if (Primary_Key == null || Primary_Key.ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + Primary_Key, "1023");
                                return;
                            }
                            else
                            {
                                PK_Id = Primary_Key.ToString();
                            }
                        }
                        else
                        {
                            // In the phone path PhoneNo must be present (1025) and must pass
                            // func.IsPhoneNo (1022) before it is used.
                            if (reqdata.PhoneNo == null || reqdata.PhoneNo == "")
                            {
                                SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025");
                                return;
                            }
                            else
                            {
                                if (!func.IsPhoneNo(Convert.ToString(reqdata.PhoneNo)))
                                {
                                    SetResponse("Invalid Phone No.", "1022");
                                    return;
                                }
                            }

                            // Numbers shorter than 11 characters are used as given; longer ones
                            // keep their last 10 characters, e.g. "911234567890" (12 characters)
                            // gives start index 2 and keeps "1234567890".
                            if (reqdata.PhoneNo.Length < 11)
                            {
                                LargePhoneNo = reqdata.PhoneNo;
                                // Primary_Key is switched to the column name Phone_No, so the
                                // UPDATE below compares Process_{pid}_Master.Phone_No with the
                                // trimmed number.
                                Primary_Key = "Phone_No";
                                PK_Id = LargePhoneNo;
                            }
                            else
                            {
                                LargePhoneNo = func.SubString(reqdata.PhoneNo, reqdata.PhoneNo.Length - 10, 10);
                                Primary_Key = "Phone_No";
                                PK_Id = LargePhoneNo;
                            }
                        }
                        //for callback time
                        string time = "";
                        // With no callback time, the call is scheduled for the database server's
                        // current time through the unquoted GETDATE() expression.
                        if (reqdata.CallBackTime == null || reqdata.CallBackTime.ToString() == "")
                        {
                            time = "GETDATE()";
                        }
                        else
                        {
                            // A value whose DateToMDYDate form fails func.IsDate is not rejected;
                            // it falls back to GETDATE() just like a missing time.
                            if (func.IsDate(func.DateToMDYDate(reqdata.CallBackTime.ToString())))
                            {
                                // A valid time is converted with func.DateToMDY and inserted as a
                                // quoted literal with its quotes doubled.
                                time = "'" + SqlText(func.DateToMDY(reqdata.CallBackTime.ToString())) + "'";
                            }
                            else
                            {
                                time = "GETDATE()";
                            }
                        }

                        // UPDATE ... FROM joins the mapping table to the process master on
                        // Customer_Id = Master_Id and to the file master on File_Id. Every mapping
                        // row of the matched customer in any campaign of this process is therefore
                        // reset, not just one row.
                        int cnt = func.ExecuteCommand("UPDATE Campaign_" + pid + "_Mapping SET Stop_Calling=0,Dialed=0,Call_Again_Time=" + time + " FROM Process_" + pid + "_Master,File_" + pid + "_Master  WHERE Process_" + pid + "_Master.Master_Id= Campaign_" + pid + "_Mapping.Customer_Id AND File_" + pid + "_Master.File_Id =Campaign_" + pid + "_Mapping.File_Id AND Process_" + pid + "_Master." + Primary_Key + "='" + PK_Id + "'");
                        // Success needs at least one changed row; both outcomes are logged with
                        // the masked body.
                        if (cnt > 0)
                        {
                            SetResponse("Success", "200");
                            API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                        }
                        else
                        {
                            SetResponse("Fail", "201");
                            API_LOG(forrequest, MaskAuthKey(Request), "Fail", MyIpaddress);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    //setdisposition

    public void SETDISPOSITION()
    {
        // Records a disposition for one customer in one campaign. It validates Pid, Cid, PhoneNo
        // and Disposition and checks the disposition name against CallStatus. It then updates the
        // mapping rows and adds a row to the process log table.
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_SETDISPOSITION reqdata = JsonConvert.DeserializeObject<CLS_SETDISPOSITION>(Request);

                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string PK_Id = string.Empty;
                    string LargePhoneNo = string.Empty;


                    //Pid Validation                               
                    if (reqdata.Pid == null)
                    {
                        SetResponse("PId Required", "1001");
                        return;
                    }
                    else if (reqdata.Pid.ToString() == "")
                    {
                        SetResponse("PId value Required", "1002");
                        return;
                    }
                    else if (func.StringToInt(reqdata.Pid.ToString()) <= 0)
                    {
                        // Pid must convert to a positive integer, so "0", or any value
                        // func.StringToInt turns into 0 or less, fails with 1003.
                        SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                        return;
                    }

                    //CId Validation                               
                    if (reqdata.Cid == null)
                    {
                        SetResponse("CId Required !!", "1004");
                        return;
                    }
                    else if (reqdata.Cid.ToString() == "")
                    {
                        SetResponse("CId value Required !!", "1005");
                        return;
                    }
                    else if (func.StringToInt(reqdata.Cid.ToString()) <= 0)
                    {
                        // Cid goes through the same three checks as Pid, with codes 1004, 1005 and
                        // 1019.
                        SetResponse("Cid should be numeric and greater than zero Required !!", "1019");
                        return;
                    }

                    if (reqdata.PhoneNo == null)
                    {
                        // PhoneNo is required here even when the process has a primary-key field,
                        // because it is also written into the log row later.
                        SetResponse("PhoneNo Required", "1020");
                        return;
                    }
                    else if (reqdata.PhoneNo.ToString() == "")
                    {
                        SetResponse("PhoneNo value Required", "1021");
                        return;
                    }


                    if (reqdata.Disposition == null)
                    {
                        SetResponse("Disposition Required", "1026");
                        return;
                    }
                    else if (reqdata.Disposition.ToString() == "")
                    {
                        SetResponse("Disposition value Required", "1027");
                        return;
                    }
                    else
                    {
                        // Both ids are normalized to integer text before being concatenated into
                        // table names and the Campaign_Id filter.
                        var pid = func.StringToInt(reqdata.Pid.ToString()).ToString();
                        var cid = func.StringToInt(reqdata.Cid.ToString()).ToString();


                        //Phone no. validation


                        string Primary_Key = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
                        // Same primary-key resolution as SETCALLBACK: null answers 1023, a
                        // non-empty field name is kept, and an empty string switches to matching
                        // on the last 10 characters of PhoneNo.
                        if (Primary_Key != "")
                        {
                            if (Primary_Key == null || Primary_Key.ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + Primary_Key, "1023");
                                return;
                            }
                            else
                            {
                                PK_Id = Primary_Key.ToString();
                            }
                        }
                        else
                        {
                            if (reqdata.PhoneNo == null || reqdata.PhoneNo.ToString() == "")
                            {
                                SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025");
                                return;
                            }
                            else
                            {
                                if (!func.IsPhoneNo(Convert.ToString(reqdata.PhoneNo)))
                                {
                                    SetResponse("Invalid Phone No.", "1022");
                                    return;
                                }
                            }

                            if (reqdata.PhoneNo.ToString().Length < 11)
                            {
                                LargePhoneNo = reqdata.PhoneNo.ToString();
                            }
                            else
                            {
                                LargePhoneNo = func.SubString(reqdata.PhoneNo.ToString(), reqdata.PhoneNo.ToString().Length - 10, 10);
                            }
                            // Both length cases end with Phone_No as the match column, so it is
                            // set once here, after the length branch.
                            Primary_Key = "Phone_No";
                            PK_Id = LargePhoneNo;


                        }



                        //Dispo value validation
                        var dispo = reqdata.Disposition.ToString();

                        // The disposition must exist as a Call_Status defined for this pid in
                        // CallStatus; no row gives an empty scalar and code 1047 before any data
                        // changes.
                        var callstatusid = func.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + pid + "'   AND Call_Status='" + SqlText(dispo) + "'");
                        if (callstatusid == "")
                        {
                            SetResponse(" Invalid Disposition Name", "1047");
                            return;
                        }

                        // Marks the matched rows of campaign cid as dialed, clears Call_Again_Time
                        // and stores the disposition with its quotes doubled; cnt decides the
                        // final response.
                        int cnt = func.ExecuteCommand("UPDATE Campaign_" + pid + "_Mapping SET Dialed=1,Call_Again_Time=NULL , Disposition='" + reqdata.Disposition.ToString().Replace("'", "''") + "' FROM Process_" + pid + "_Master,File_" + pid + "_Master  WHERE Process_" + pid + "_Master.Master_Id= Campaign_" + pid + "_Mapping.Customer_Id AND File_" + pid + "_Master.File_Id =Campaign_" + pid + "_Mapping.File_Id AND Process_" + pid + "_Master." + Primary_Key + "='" + PK_Id + "' AND Campaign_" + pid + "_Mapping.Campaign_Id=" + cid);

                        //for Calllog
                        DataTable dt = func.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + pid + "_Mapping JOIN Process_" + pid + "_Master ON Process_" + pid + "_Master.Master_Id= Campaign_" + pid + "_Mapping.Customer_Id JOIN File_" + pid + "_Master ON File_" + pid + "_Master.File_Id =Campaign_" + pid + "_Mapping.File_Id WHERE Process_" + pid + "_Master." + Primary_Key + "='" + PK_Id + "' AND Campaign_" + pid + "_Mapping.Campaign_Id=" + cid + "");
                        // The log insert depends only on this SELECT finding a row, not on cnt,
                        // and it uses only the first row returned.
                        if (dt.Rows.Count > 0)
                        {

                            // Start_Time and End_Time both take GETDATE(), while Extention_No and
                            // Phone_No come straight from the request rather than from the
                            // database.
                            func.ExecuteCommand("INSERT INTO Process_" + pid + "_Log(Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No)" + "VALUES(" + func.StringToInt(dt.Rows[0]["Master_Id"].ToString()) + "," + func.StringToInt(dt.Rows[0]["SrNo"].ToString()) + "," + func.StringToInt(dt.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + reqdata.Disposition.ToString().Replace("'", "''") + "','" + SqlText(reqdata.ExtNo) + "','" + SqlText(reqdata.PhoneNo.ToString()) + "') ");
                        }

                        // The response reflects the UPDATE count only, whether or not a log row
                        // was written.
                        if (cnt > 0)
                        {
                            SetResponse("Success", "200");
                            API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                        }
                        else
                        {
                            SetResponse("Fail", "201");
                            API_LOG(forrequest, MaskAuthKey(Request), "Fail", MyIpaddress);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Writes a dispose-call notification onto an agent's extension row. The disposition, optional
    /// sub-disposition and optional callback date go into Admin_notification, with
    /// notification_Sender set to 'DisposeCall'.
    /// </summary>
    public void DISPOSECALLONCRM()
    {
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_DISPOSECALLONCRM reqdata = JsonConvert.DeserializeObject<CLS_DISPOSECALLONCRM>(Request);

                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    // Spaces are removed before the emptiness test, so a name made only of spaces
                    // counts as missing; a null field makes Replace throw, which the catch block
                    // answers with 400.
                    if (string.IsNullOrEmpty(reqdata.AgentName.Replace(" ", "")))
                    {
                        SetResponse("Agent Name Required", "1012");
                        return;
                    }


                    if (string.IsNullOrEmpty(reqdata.ExtNo.Replace(" ", "")))
                    {
                        SetResponse("ExtNo Required", "1006");
                        return;
                    }

                    // The extension and agent pair is checked through GetExtNo before anything is
                    // written.
                    if (!GetExtNo(reqdata.ExtNo, reqdata.AgentName))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                    //Disposition
                    if (string.IsNullOrEmpty(reqdata.Disposition))
                    {
                        SetResponse("Disposition Required", "1026");
                        return;
                    }

                    // Parts are joined with '#': Disposition "Interested" with SubDisposition
                    // "Hot" gives "Interested#Hot", and a CallBackDt is appended the same way.
                    // With no SubDisposition the date follows the disposition directly, so
                    // position alone does not tell the parts apart.
                    string _Msg = reqdata.Disposition;
                    if (!string.IsNullOrEmpty(reqdata.SubDisposition))
                    {
                        _Msg = _Msg + "#" + reqdata.SubDisposition.ToString();
                    }
                    if (!string.IsNullOrEmpty(reqdata.CallBackDt))
                    {
                        _Msg = _Msg + "#" + reqdata.CallBackDt.ToString();

                    }
                    // Updates the row of the requested extension; the response is Success whatever
                    // row count the UPDATE returns.
                    func.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET notification_Sender='DisposeCall',Admin_notification='" + SqlText(_Msg) + "' WHERE Extention_No='" + SqlText(reqdata.ExtNo) + "'");
                    SetResponse("Success", "200");
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }




    /// <summary>
    /// Hands a phone number to an agent's extension. After checks on the number, the extension, the
    /// agent and the CRM state, it stores the number in API_NO and sets State to 'Manual'.
    /// </summary>
    public void OpenCRM()
    {
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_OpenCRM reqdata = JsonConvert.DeserializeObject<CLS_OpenCRM>(Request);

                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    //Phone No Validation
                    if (string.IsNullOrEmpty(reqdata.PhoneNo))
                    {
                        SetResponse("Phone No Required", "1020");
                        return;
                    }

                    // Spaces are stripped before IsPhoneNo, so "12345 67890" is checked as
                    // "1234567890".
                    if (!func.IsPhoneNo(reqdata.PhoneNo.Replace(" ", "")))
                    {
                        SetResponse("Invalid Phone No", "1022");
                        return;
                    }


                    //Extention no Validation
                    if (string.IsNullOrEmpty(reqdata.ExtNo.Replace(" ", "")))
                    {
                        SetResponse("ExtNo Required", "1006");
                        return;
                    }

                    // ExtNo is checked before AgentName here, and neither may be null, since
                    // Replace is called on both.
                    if (string.IsNullOrEmpty(reqdata.AgentName.Replace(" ", "")))
                    {
                        SetResponse("Agent Name Required", "1012");
                        return;
                    }

                    if (!GetExtNo(reqdata.ExtNo, reqdata.AgentName))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                    // An empty Agent_Name on the extension row is treated as no agent logged in
                    // there and answered with 1024.
                    if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(reqdata.ExtNo) + "'") == "")
                    {
                        SetResponse("Agent not login on this extention !!", "1024");
                        return;
                    }
                    // CRM_STATE is compared with IDLE after ToUpper, so any letter case of idle
                    // passes, and every other state answers 1029.
                    if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(reqdata.ExtNo) + "'").ToUpper() != "IDLE")
                    {
                        SetResponse("Your Extention is on break OR Call !!", "1029");
                        return;
                    }
                    string LargePhoneNo = string.Empty;
                    // Example: "+91 12345 67890" strips to "+911234567890", 13 characters, so
                    // Substring(3) keeps "1234567890"; ten characters or fewer keep the original
                    // text, spaces included, which the UPDATE below strips.
                    if (reqdata.PhoneNo.Replace(" ", "").Length > 10)
                    {
                        LargePhoneNo = reqdata.PhoneNo.Replace(" ", "").Substring(reqdata.PhoneNo.ToString().Replace(" ", "").Length - 10);
                    }
                    else
                    {
                        LargePhoneNo = reqdata.PhoneNo.ToString();
                    }


                    // Writes the number into API_NO on the requested extension's row; the response
                    // is Success whatever the row count.
                    func.ExecuteCommand("update Admin_Extention_Master set API_NO='" + LargePhoneNo.Replace(" ", "") + "',State='Manual' where Extention_No='" + SqlText(reqdata.ExtNo) + "'");
                    SetResponse("Success", "200");
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }




    /// <summary>
    /// Sets an agent's CRM state to Break, Incoming or Outgoing through the UpdateCRMState stored
    /// procedure. The mode comes from the forrequest field, not from the request body.
    /// </summary>
    public void AGENT_BREAk_INCOMING_OUTGOING()
    {
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_AGENT_BREAK_INCOMING_OUTGOING reqdata = JsonConvert.DeserializeObject<CLS_AGENT_BREAK_INCOMING_OUTGOING>(Request);
                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    // Pid and Cid are validated only for INCOMING and OUTGOING; a BREAK request
                    // needs neither.
                    if (forrequest == "INCOMING" || forrequest == "OUTGOING")
                    {

                        //Pid Validation
                        if (reqdata.Pid == null)
                        {
                            SetResponse("PId Required", "1001");
                            return;
                        }

                        if (reqdata.Pid == "")
                        {
                            SetResponse("PId value Required", "1002");
                            return;
                        }

                        if (func.StringToInt(reqdata.Pid) <= 0)
                        {
                            SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                            return;
                        }

                        //CId Validation                               
                        if (reqdata.Cid == null)
                        {
                            SetResponse("CId Required", "1004");
                            return;
                        }

                        if (reqdata.Cid == "")
                        {
                            SetResponse("CId value Required", "1005");
                            return;
                        }
                    }

                    //Extention no Validation
                    if (reqdata.ExtNo == null && reqdata.AgentName == null)
                    {
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    }

                    //Combination Validation
                    if (reqdata.AgentName != null && reqdata.ExtNo != null)
                    {
                        // When both names are supplied they must belong to the same
                        // Admin_Extention_Master row, otherwise the request answers 1013.
                        if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + SqlText(reqdata.AgentName) + "' AND Extention_No='" + SqlText(reqdata.ExtNo) + "'") <= 0)
                        {
                            SetResponse("ExtNo or Agent Name combination not match", "1013");
                            return;
                        }
                    }
                    if (!GetExtNo(reqdata.ExtNo, reqdata.AgentName))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }

                    // A missing AgentName is passed to the procedure as an empty string.
                    var Agentname = reqdata.AgentName == null ? "" : reqdata.AgentName;
                    var CId = reqdata.Cid;
                    var Pid = func.StringToInt(reqdata.Pid);
                    var Caller = SqlText(reqdata.ExtNo);
                    // Cid may hold a comma-separated list, but only its first entry reaches the
                    // procedure, e.g. "5,7" sends 5; a null Cid becomes a single empty entry.
                    string[] Splitted_CId = (CId ?? "").Split(',');


                    if (forrequest == "BREAK")
                    {
                        if (reqdata.BreakName == null)
                        {
                            SetResponse("BreakName Required", "1032");
                        }
                        if (reqdata.BreakName == "")
                        {
                            SetResponse("BreakName value Required", "1049");
                        }
                        // The break must exist by name in Agent_Break_Master; its Break_Id is
                        // passed to the procedure, and an empty result answers 1019.
                        var breakid = func.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + reqdata.BreakName.Replace("'", "''") + "'");
                        if (breakid == "")
                        {
                            SetResponse("BreakName not found", "1019");
                            return;
                        }
                        // Positional arguments are state, extension, two empty strings, agent
                        // name, pid, first campaign id, break name, break id and a final empty
                        // string.
                        func.ExecuteCommand("UpdateCRMState 'Break','" + Caller + "','','','" + Agentname.Replace("'", "''") + "'," + Pid + "," + func.StringToInt(Splitted_CId[0]) + ",'" + reqdata.BreakName.Replace("'", "''") + "'," + breakid + ",''");
                        SetResponse("Success", "200");
                        API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                    }
                    else if (forrequest == "INCOMING")
                    {
                        // Incoming passes an empty break name and break id 0 in the same argument
                        // positions.
                        func.ExecuteCommand("UpdateCRMState 'Incoming','" + Caller + "','','','" + Agentname.Replace("'", "''") + "'," + Pid + "," + func.StringToInt(Splitted_CId[0]) + ",'',0,''");
                        SetResponse("Success", "200");
                        API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                    }
                    else if (forrequest == "OUTGOING")
                    {
                        // Same call as Incoming with the state 'Outgoing'; a forrequest value
                        // outside these three writes no response in this block.
                        func.ExecuteCommand("UpdateCRMState 'Outgoing','" + Caller + "','','','" + Agentname.Replace("'", "''") + "'," + Pid + "," + func.StringToInt(Splitted_CId[0]) + ",'',0,''");
                        SetResponse("Success", "200");
                        API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    //Barge & Whisper
    public void Barging()
    {
        // Starts a barge on an agent's call. The agent is found by agent_id and must be in an
        // incoming, outgoing or Manual CRM state. The requesting station's Called_No is then set
        // to 555 followed by the agent's extension; Whisper and CONF follow the same pattern with
        // 556 and 557.
        ResponseMessage responsemsg = new ResponseMessage();
        string Request = "";
        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());
                CLS_get_Barging reqdata = JsonConvert.DeserializeObject<CLS_get_Barging>(Request);
                if (!CheckAuthantication(reqdata.AuthKey))
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }

                // Only the presence of operation is checked; its value does not change what the
                // method does.
                if (string.IsNullOrEmpty(reqdata.operation))
                {
                    SetResponse("Operation is required", "1057", reqdata.refno);
                    return;
                }

                //Agent Id Validation
                if (string.IsNullOrEmpty(reqdata.agent_id))
                {
                    SetResponse("Agent_id Required", "1012", reqdata.refno);
                    return;
                }
                // The agent is looked up by emp_code, which gives the agent name and extension
                // used by the checks and the update below.
                DataTable dt = func.GetData("select Agent_Name,ExtentionNo from Admin_Agent_Master where emp_code = '" + SqlText(reqdata.agent_id) + "'");
                if (dt.Rows.Count > 0)
                {
                    // The login check through GetExtNo runs only when the agent row exists.
                    if (!GetExtNo(dt.Rows[0]["ExtentionNo"].ToString(), dt.Rows[0]["Agent_Name"].ToString()))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", reqdata.refno);
                        return;
                    }
                }
                // Counts this agent's extension rows whose CRM_State is incoming, outgoing or
                // Manual through func.ODBCExecuteScalar; a count of zero answers BRG004.
                if (func.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + SqlText(dt.Rows[0]["Agent_name"].ToString()) + "'") <= 0)
                {
                    SetResponse("Agent Should be on call", "BRG004", reqdata.refno);
                    return;
                }
                // The update targets the row of reqdata.station, not the agent's row, and clears
                // Dial_Time; e.g. agent extension 201 gives Called_No '555201'.
                func.ExecuteCommand("Update Admin_Extention_Master SET Called_No='555" + SqlText(dt.Rows[0]["ExtentionNo"].ToString()) + "',Dial_Time=null WHERE Extention_No='" + SqlText(reqdata.station) + "'");
                // Success uses code BRG000 and echoes refno, like the failures that follow
                // authentication.
                SetResponse("Your barging Request has been Initiated successfully", "BRG000", reqdata.refno);

            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    public void Whisper()
    {
        // Same flow and codes as Barging, differing only in the Called_No prefix 556 and the
        // success text.
        ResponseMessage responsemsg = new ResponseMessage();
        string Request = "";
        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());
                CLS_get_Whisper reqdata = JsonConvert.DeserializeObject<CLS_get_Whisper>(Request);
                if (!CheckAuthantication(reqdata.AuthKey))
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }

                if (string.IsNullOrEmpty(reqdata.operation))
                {
                    SetResponse("Operation is required", "1057", reqdata.refno);
                    return;
                }

                //Agent Id Validation
                if (reqdata.agent_id == null)
                {
                    SetResponse("Agent_id Required", "1012", reqdata.refno);
                    return;
                }
                // agent_id is only tested for null above, so an empty string reaches this emp_code
                // lookup.
                DataTable dt = func.GetData("select Agent_Name,ExtentionNo from Admin_Agent_Master where emp_code = '" + SqlText(reqdata.agent_id) + "'");
                if (dt.Rows.Count > 0)
                {
                    if (!GetExtNo(dt.Rows[0]["ExtentionNo"].ToString(), dt.Rows[0]["Agent_Name"].ToString()))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", reqdata.refno);
                        return;
                    }
                }
                if (func.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + SqlText(dt.Rows[0]["Agent_Name"].ToString()) + "'") <= 0)
                {
                    SetResponse("Agent Should be on call", "BRG004", reqdata.refno);
                    return;
                }
                // Example: agent extension 201 is written to the requesting station's row as
                // Called_No '556201'.
                func.ExecuteCommand("Update Admin_Extention_Master SET Called_No='556" + SqlText(dt.Rows[0]["ExtentionNo"].ToString()) + "',Dial_Time=null WHERE Extention_No='" + SqlText(reqdata.station) + "'");
                SetResponse("Your whisper Request has been Initiated successfully", "BRG000", reqdata.refno);

            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    public void CONF()
    {
        // Here responsemsg collects one text note for each extension in the list.
        ResponseMessage responsemsg = new ResponseMessage();
        string Request = "";
        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());
                CLS_get_CONF reqdata = JsonConvert.DeserializeObject<CLS_get_CONF>(Request);
                if (!CheckAuthantication(reqdata.AuthKey))
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }

                // Only a null list fails; otherwise the list is split on commas.
                if (reqdata.conf_no_list == null)
                {
                    SetResponse("Station Required Required", "1012", reqdata.refno);
                    return;
                }
                string[] Splitted_CId = reqdata.conf_no_list.Split(',');
                // Each entry is handled on its own: unknown extensions add a not-exists note and
                // are skipped, and known ones get Called_No set to 557 plus their own number on
                // their own row.
                for (int i = 0; i < Splitted_CId.Length; i++)
                {
                    if (func.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(Splitted_CId[i].ToString()) + "'") <= 0)
                    {
                        responsemsg.result = responsemsg.result + Splitted_CId[i].ToString() + " Extention no not exists ";
                        continue;
                    }
                    func.ExecuteCommand("Update Admin_Extention_Master SET Called_No='557" + SqlText(Splitted_CId[i].ToString()) + "',Dial_Time=null WHERE Extention_No='" + SqlText(Splitted_CId[i].ToString()) + "'");

                    // Example: "101,102" with only 101 present appends "101 is in conference " and
                    // then "102 Extention no not exists " to result, in list order.
                    responsemsg.result = responsemsg.result + Splitted_CId[i].ToString() + " is in conference ";

                }
                // The whole ResponseMessage is returned with CONF000 even when every entry failed.
                SetResponse(responsemsg, "CONF000", reqdata.refno);
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }

    }

    /// <summary>
    /// Sets Stop_Calling to 1 on the mapping rows of one customer in a process. The customer is
    /// found by primary-key field or phone number, the same way as in SETCALLBACK.
    /// </summary>
    public void STOPCALLBACK()
    {
        string Request = "";
        ResponseMessage responsemsg = new ResponseMessage();

        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Request = (reader.ReadToEnd());

                if (Request != "")
                {
                    CLS_STOPCALLBACK reqdata = JsonConvert.DeserializeObject<CLS_STOPCALLBACK>(Request);
                    API_LOG(forrequest, MaskAuthKey(Request), "Request", MyIpaddress);

                    //Authantication   
                    bool AuthKeystatus = CheckAuthantication(reqdata.AuthKey);
                    if (!AuthKeystatus)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string PK_Id = string.Empty;
                    string LargePhoneNo = string.Empty;

                    //Pid Validation
                    if (string.IsNullOrEmpty(reqdata.Pid))
                    {
                        // There is no return here, but the remaining work sits in the else branch,
                        // so nothing more runs after this response.
                        SetResponse("PId Required", "1001");

                    }
                    else
                    {
                        var pid = func.StringToInt(reqdata.Pid).ToString();
                        // A null Primary_Key_Field answers 1023, a non-empty one is kept, and an
                        // empty one switches to the phone-number path below.
                        string Primary_Key = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
                        if (Primary_Key != "")
                        {
                            if (Primary_Key == null || Primary_Key.ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + Primary_Key, "1023");
                                return;
                            }
                            else
                            {
                                PK_Id = Primary_Key.ToString();
                            }
                        }

                        else
                        {
                            if (reqdata.PhoneNo == null || reqdata.PhoneNo == "")
                            {
                                SetResponse("PhoneNo or Primary Key required for StopCallBack !", "1025");
                                return;
                            }
                            else
                            {
                                if (!func.IsPhoneNo(Convert.ToString(reqdata.PhoneNo)))
                                {
                                    SetResponse("Invalid Phone No.", "1022");
                                    return;
                                }

                                // Same last-10-characters rule as SETCALLBACK: "911234567890"
                                // becomes "1234567890", and shorter numbers stay as given.
                                if (reqdata.PhoneNo.Length < 11)
                                {
                                    LargePhoneNo = reqdata.PhoneNo;
                                    Primary_Key = "Phone_No";
                                    PK_Id = LargePhoneNo;
                                }
                                else
                                {
                                    LargePhoneNo = func.SubString(reqdata.PhoneNo, reqdata.PhoneNo.Length - 10, 10);
                                    Primary_Key = "Phone_No";
                                    PK_Id = LargePhoneNo;
                                }
                            }
                        }

                            // The join matches the customer across every campaign of the process,
                            // so all of its mapping rows are stopped, not one.
                            int cnt = func.ExecuteCommand("UPDATE Campaign_" + pid + "_Mapping SET Stop_Calling=1 FROM Process_" + pid + "_Master,File_" + pid + "_Master  WHERE Process_" + pid + "_Master.Master_Id= Campaign_" + pid + "_Mapping.Customer_Id AND File_" + pid + "_Master.File_Id =Campaign_" + pid + "_Mapping.File_Id AND Process_" + pid + "_Master." + Primary_Key + "='" + PK_Id + "'");
                            if (cnt > 0)
                            {
                                SetResponse("Success", "200");
                                API_LOG(forrequest, MaskAuthKey(Request), "Success", MyIpaddress);
                            }
                            else
                            {
                                SetResponse("Fail", "201");
                                API_LOG(forrequest, MaskAuthKey(Request), "Fail", MyIpaddress);
                            }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskAuthKey(Request), ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    private static string SqlText(string value)
    {
        // Null becomes an empty string and each single quote is doubled, e.g. it's becomes it''s,
        // for placement inside a quoted SQL literal.
        return value == null ? "" : value.Replace("'", "''");
    }

    private static string MaskAuthKey(string request)
    {
        // Null or empty input is returned unchanged, so the logging calls can pass an unread body.
        if (string.IsNullOrEmpty(request))
        {
            return request;
        }
        try
        {
            // Only top-level properties are scanned: a property named AuthKey in any letter case
            // gets the value "***", and nested objects keep theirs.
            JObject json = JObject.Parse(request);
            foreach (JProperty property in json.Properties())
            {
                if (string.Equals(property.Name, "AuthKey", StringComparison.OrdinalIgnoreCase))
                {
                    property.Value = "***";
                }
            }
            // Re-serialized without indentation, so whitespace in the logged body can differ from
            // what the caller sent.
            return json.ToString(Formatting.None);
        }
        catch (JsonException)
        {
            // Text that does not parse as a JSON object returns an empty string, so the raw body
            // is not logged in that case.
            return "";
        }
    }

    #region GET_Agent_Status_CampaignWise
    public void Agent_Status_CampaignWise()
    {
        try
        {
            // Reads the request from the content field instead of the input stream, and logs that
            // text as received.
            if (content != "")
            {
                CLS_get_Agent_Sts_CampWise demo = JsonConvert.DeserializeObject<CLS_get_Agent_Sts_CampWise>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                // The failure branches here have no return; the if/else chain alone keeps the
                // later steps from running.
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                }
                else if (string.IsNullOrEmpty(demo.Cid)) { SetResponse("Campaign ID Required.", "1004"); }
                else
                {
                    // Calls sp_GetAgentStatusCampaignWise with the quoted Cid and the fixed
                    // arguments '1', '' and ''.
                    DataTable dt = func.GetData("Exec sp_GetAgentStatusCampaignWise '"+EscapeSql(demo.Cid)+"','1','',''");
 

                    if (dt.Rows.Count > 0 )
                    {
                        // The rows are returned with the code text "Success" rather than "200".
                        SetResponse(dt, "Success");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                    }
                    else
                    {
                        // An empty result is reported as code 1034 rather than as an empty list.
                        SetResponse("No agent found", "1034");
                        API_LOG(forrequest, content, "No Agent", MyIpaddress);
                    }
                   
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    private static string EscapeSql(string value)
    {
        // Like SqlText but keeps null as null; C# string concatenation treats a null as empty, so
        // the SQL built from it comes out the same.
        return value == null ? null : value.Replace("'", "''");
    }

    public static void SetResponse<T>(T respo)
    {
        // Serializes any value as compact JSON, clears whatever output is buffered, sets the JSON
        // content type and writes the text, without ending the response.
        T res = respo;
        string JsonResult = JsonConvert.SerializeObject(res, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";

        HttpContext.Current.Response.Write(JsonResult);
    }
}
