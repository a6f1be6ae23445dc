/*
 * Exposes a set of JSON API operations that update campaign call records and agent extension rows.
 * Each operation is one method that reads the request body from the shared content field,
 * deserializes it into its own request class and passes the AuthKey to CheckAuthantication. It
 * then validates fields and reads or writes SQL through func, and answers with a message and
 * status code through SetResponse. Per-process tables are named by embedding the numeric Pid: Pid
 * 7 gives Campaign_7_Mapping, Process_7_Master and File_7_Master, joined on Master_Id =
 * Customer_Id and on File_Id. Most methods also write the request, outcome or exception to
 * API_LOG, keyed by forrequest and MyIpaddress.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;

using Newtonsoft.Json;

public partial class External_API_Json : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region GETCALLERID
    /// <summary>
    /// Returns the Caller_ID stored for an extension, or for an agent when no extension is given,
    /// as a one-element string list with code 200.
    /// </summary>
    public void GETCALLERID()
    {
        try
        {
            // An empty body produces no response at all here, because no else branch follows.
            if (content != "")
            {
                CLS_GETCALLERID demo = JsonConvert.DeserializeObject<CLS_GETCALLERID>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                //END
                if (demo.ExtNo == null && demo.AgentName == null)
                {
                    SetResponse("ExtNo or Agent Name Required", "1012");
                }
                else
                {
                    string E_No = demo.ExtNo;
                    // Checks the extension and agent pair through GetExtNo before any lookup, and
                    // stops with 1014 when that fails.
                    if (!GetExtNo(demo.ExtNo, demo.AgentName))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                    // The WHERE column is chosen by whether ExtNo is empty. With ExtNo "2001" the
                    // query matches Extention_No='2001'; with ExtNo null or "" it matches
                    // Agent_Name. Only the value passes through EscapeSql, and the closing quote
                    // is appended once after either branch.
                    DataTable dt = func.GetData("SELECT Caller_ID FROM Admin_Extention_Master WHERE " + (string.IsNullOrEmpty(E_No) ? "Agent_Name='" + EscapeSql(demo.AgentName) : "Extention_No='" + EscapeSql(E_No)) + "'");
                    // Only the first row is read. A query that returns no rows makes this row
                    // access throw, and the catch below turns that into a 400 response.
                    SetResponse(new List<string> { dt.Rows[0]["Caller_ID"].ToString() }, "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            // Every exception thrown after deserialization, including JSON parse errors, is logged
            // with its message and returned as status 400.
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region STOPCALLBACK
    /// <summary>
    /// Sets Stop_Calling=1 on every campaign mapping row whose customer matches the given phone
    /// number in the process master table.
    /// </summary>
    public void STOPCALLBACK()
    {
        try
        {

            if (content != "")
            {
                CLS_STOPCALLBACK demo = JsonConvert.DeserializeObject<CLS_STOPCALLBACK>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                //END
                string phoneNo = string.Empty; string FindValue = string.Empty;
                if (string.IsNullOrEmpty(demo.Pid))
                {
                    SetResponse("PId Required", "1001");
                    return;
                }
                else
                {
                    // Pid is normalised through func.StringToInt before it is concatenated into
                    // table names. As a result, only the converted integer text, not the raw
                    // request value, reaches the SQL.
                    string Pid = func.StringToInt(demo.Pid).ToString();
                    string objPKField = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                    // A non-empty Primary_Key_Field only sets FindValue. The update further down
                    // runs only in the phone-number branch.
                    if (objPKField != "")
                    {
                        if (objPKField == null || objPKField.ToString() == "")
                        {
                            SetResponse("Primary Key Required =" + objPKField, "1023");
                            return;
                        }
                        else
                        {
                            FindValue = objPKField.ToString();
                        }
                    }
                    else
                    {
                        // Without a process primary key field, the phone number is required and
                        // must pass func.IsPhoneNo.
                        if (string.IsNullOrEmpty(demo.PhoneNo))
                        {
                            SetResponse("PhoneNo or Primary Key required for StopCallBack !", "1025");
                            return;
                        }
                        if (!func.IsPhoneNo(Convert.ToString(demo.PhoneNo)))
                        {
                            SetResponse("Invalid Phone No.", "1022");
                            return;
                        }

                        // Numbers of up to 10 characters are used as given. Longer ones keep their
                        // last 10 characters: "919876543210" (12 characters) is cut from index 2,
                        // giving "9876543210".
                        if (demo.PhoneNo.Length < 11)
                        {
                            phoneNo = demo.PhoneNo;
                            objPKField = "Phone_No";
                            FindValue = phoneNo;
                        }
                        else
                        {
                            phoneNo = func.SubString(demo.PhoneNo, demo.PhoneNo.Length - 10, 10);
                            objPKField = "Phone_No";
                            FindValue = phoneNo;
                        }
                        // The UPDATE ... FROM joins the mapping table to the process and file
                        // masters, so only mappings whose customer and file both exist are
                        // flagged. The match column comes from objPKField, which is always
                        // "Phone_No" in this branch.
                        int response = func.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=1 FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master." + objPKField + "='" + EscapeSql(FindValue) + "'");
                        // A positive count means at least one mapping row was flagged. Zero rows
                        // gives 201 "Fail", not an error.
                        if (response > 0)
                        {
                            SetResponse("Success", "200");
                            API_LOG(forrequest, content, "Success", MyIpaddress);
                        }
                        else
                        {
                            SetResponse("Fail", "201");
                            API_LOG(forrequest, content, "Fail", MyIpaddress);
                        }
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

    #region STOPCALL
    /// <summary>
    /// Flags a single campaign mapping row, identified by Pid and RefNo (the SrNo), so that it is
    /// not called again. Unlike the phone-based variants, this method writes nothing to API_LOG.
    /// </summary>
    public void STOPCALL()
    {
        try
        {
            // The checks run in a fixed order: authentication, Pid present, Pid found in Process,
            // and RefNo found in that process's mapping table. Each step sends its own code, and
            // the update happens only when all of them pass.
            if (content != "")
            {
                CLS_STOPCALL demo = JsonConvert.DeserializeObject<CLS_STOPCALL>(content);

                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                }
                else if (string.IsNullOrEmpty(demo.Pid))
                {
                    SetResponse("PId Required", "1001");
                }
                else if (func.ExecuteScalar("SELECT 1 FROM Process WHERE PID=" + func.StringToInt(demo.Pid)) <= 0)
                {
                    SetResponse("PId not exist", "1002");
                }
                else if (func.ExecuteScalar("SELECT 1 FROM Campaign_" + func.StringToInt(demo.Pid) + "_Mapping Where SrNo=" + func.StringToInt(demo.RefNo)) <= 0)
                {
                    SetResponse("RefNo not exist", "1003");
                }
                else
                {
                    // Both Pid and RefNo pass through func.StringToInt, so they are inserted into
                    // the SQL as integers without quotes.
                    int response = func.ExecuteCommand("UPDATE Campaign_" + func.StringToInt(demo.Pid) + "_Mapping SET Stop_Calling=1 WHERE SrNo=" + func.StringToInt(demo.RefNo));
                    if (response > 0)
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
    #endregion

    #region STARTCALL
    /// <summary>
    /// Mirrors STOPCALL with the same request class and the same checks, but clears Stop_Calling
    /// back to 0 so that the mapping row becomes callable again.
    /// </summary>
    public void STARTCALL()
    {
        try
        {
            if (content != "")
            {
                CLS_STOPCALL demo = JsonConvert.DeserializeObject<CLS_STOPCALL>(content);

                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                }
                else if (string.IsNullOrEmpty(demo.Pid))
                {
                    SetResponse("PId Required", "1001");
                }
                else if (func.ExecuteScalar("SELECT 1 FROM Process WHERE PID=" + func.StringToInt(demo.Pid)) <= 0)
                {
                    SetResponse("PId not exist", "1002");
                }
                else if (func.ExecuteScalar("SELECT 1 FROM Campaign_" + func.StringToInt(demo.Pid) + "_Mapping Where SrNo=" + func.StringToInt(demo.RefNo)) <= 0)
                {
                    SetResponse("RefNo not exist", "1003");
                }
                else
                {
                    // A 201 here means the row existed during the earlier check but the update
                    // touched no rows.
                    int response = func.ExecuteCommand("UPDATE Campaign_" + func.StringToInt(demo.Pid) + "_Mapping SET Stop_Calling=0 WHERE SrNo=" + func.StringToInt(demo.RefNo));
                    if (response > 0)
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

    #endregion

    #region SETCALLBACK
    /// <summary>
    /// Schedules a callback for the mapping rows that match a phone number. It resets Stop_Calling
    /// and Dialed to 0 and sets Call_Again_Time to the requested time, or to the database's current
    /// time.
    /// </summary>
    public void SETCALLBACK()
    {
        try
        {
            if (content != "")
            {
                CLS_SETCALLBACK demo = JsonConvert.DeserializeObject<CLS_SETCALLBACK>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                //END
                string phoneNo = string.Empty; string FindValue = string.Empty;
                // A null Pid and an empty Pid get different codes, 1001 and 1002. Both end the
                // method, because the remaining work sits in the final else.
                if (demo.Pid == null) { SetResponse("PId Required", "1001"); }
                else if (demo.Pid == "") { SetResponse("PId value Required", "1002"); }
                else
                {
                    string Pid = func.StringToInt(demo.Pid).ToString();
                    // When the process defines a primary key field, phoneNo takes that field's
                    // name, and objPKField keeps it as the match column.
                    string objPKField = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                    if (objPKField != "")
                    {
                        if (objPKField == null || objPKField.ToString() == "")
                        {
                            SetResponse("Primary Key Required =" + objPKField, "1023");
                            return;
                        }
                        else
                        {
                            phoneNo = objPKField.ToString();
                        }
                    }
                    else
                    {
                        // In the phone branch, the trimmed number is stored in both FindValue and
                        // phoneNo, and phoneNo is the value the update compares against.
                        if (demo.PhoneNo == null || demo.PhoneNo == "") { SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025"); return; }
                        if (!func.IsPhoneNo(Convert.ToString(demo.PhoneNo)))
                        {
                            SetResponse("Invalid Phone No.", "1022");
                            return;
                        }

                        // Uses the same 10-character rule as STOPCALLBACK: "919876543210" becomes
                        // "9876543210", while "98765" stays as it is.
                        if (demo.PhoneNo.Length < 11)
                        {
                            FindValue = demo.PhoneNo.ToString();
                        }
                        else
                        {
                            FindValue = func.SubString(demo.PhoneNo, demo.PhoneNo.ToString().Length - 10, 10);
                        }
                        objPKField = "Phone_No";
                        phoneNo = FindValue;
                    }
                    string CallBackTime = "";
                    // CallBackTime holds a SQL expression rather than a value. It is either the
                    // unquoted GETDATE() or a quoted date literal, and it is spliced directly into
                    // the SET clause.
                    if (demo.CallBackTime == null || demo.CallBackTime.ToString() == "")
                    {
                        CallBackTime = "GETDATE()";
                    }
                    else
                    {
                        // The date is first checked in the form produced by func.DateToMDYDate,
                        // then written using func.DateToMDY. If the check fails, GETDATE() is used
                        // without an error response.
                        if (func.IsDate(func.DateToMDYDate(demo.CallBackTime.ToString())))
                        {
                            CallBackTime = "'" + EscapeSql(func.DateToMDY(demo.CallBackTime.ToString())) + "'";
                        }
                        else
                        {
                            CallBackTime = "GETDATE()";
                        }
                    }
                    // Dialed=0 is reset together with Stop_Calling=0, so a row that was stopped or
                    // already dialed becomes eligible again at Call_Again_Time.
                    int response = func.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=0,Dialed=0,Call_Again_Time=" + CallBackTime + " FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master." + objPKField + "='" + EscapeSql(phoneNo) + "'");
                    if (response > 0)
                    {
                        SetResponse("Success", "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                    }
                    else
                    {
                        SetResponse("Fail", "201");
                        API_LOG(forrequest, content, "Fail", MyIpaddress);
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

    #region SETDISPOSITION
    /// <summary>
    /// Records a disposition against the mapping rows for a phone number in one campaign. It marks
    /// those rows dialed, clears the callback time and appends one entry to the process log table.
    /// </summary>
    public void SETDISPOSITION()
    {
        try
        {
            if (content != "")
            {
                CLS_SETDISPOSITION demo = JsonConvert.DeserializeObject<CLS_SETDISPOSITION>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                //END
                string phoneNo = string.Empty; string FindValue = string.Empty;
                // Validation stops at the first failure, in this order: Pid, Cid, PhoneNo,
                // Disposition. Each is checked for null, then for empty text, and Pid and Cid are
                // also checked for a positive value after func.StringToInt.
                if (demo.Pid == null) { SetResponse("PId Required", "1001"); }
                else if (demo.Pid.ToString() == "") { SetResponse("PId value Required", "1002"); }
                else if (func.StringToInt(demo.Pid.ToString()) <= 0) { SetResponse("PId should be numeric and greater than zero Required !!", "1003"); }
                else if (demo.Cid == null) { SetResponse("CId Required !!", "1004"); }
                else if (demo.Cid.ToString() == "") { SetResponse("CId value Required !!", "1005"); }
                else if (func.StringToInt(demo.Cid.ToString()) <= 0) { SetResponse("Cid should be numeric and greater than zero Required !!", "1019"); }
                else if (demo.PhoneNo == null) { SetResponse("PhoneNo Required", "1020"); }
                else if (demo.PhoneNo.ToString() == "") { SetResponse("PhoneNo value Required", "1021"); }
                else if (demo.Disposition == null) { SetResponse("Disposition Required", "1026"); }
                else if (demo.Disposition.ToString() == "") { SetResponse("Disposition value Required", "1027"); }
                else
                {
                    // Cmpid is also inserted unquoted, as an integer, to limit the update and the
                    // lookup to a single Campaign_Id.
                    string Pid = func.StringToInt(demo.Pid.ToString()).ToString();
                    string Cmpid = func.StringToInt(demo.Cid.ToString()).ToString();
                    string objPKField = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                    if (objPKField != "")
                    {
                        if (objPKField == null || objPKField.ToString() == "")
                        {
                            SetResponse("Primary Key Required =" + objPKField, "1023");
                            return;
                        }
                        else
                        {
                            phoneNo = objPKField.ToString();
                        }
                    }
                    else
                    {
                        // This repeats the PhoneNo check from the validation chain above, but with
                        // code 1025 and a SetCallBack message.
                        if (demo.PhoneNo == null || demo.PhoneNo.ToString() == "") { SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025"); return; }
                        if (!func.IsPhoneNo(Convert.ToString(demo.PhoneNo)))
                        {
                            SetResponse("Invalid Phone No.", "1022");
                            return;
                        }

                        if (demo.PhoneNo.ToString().Length < 11)
                        {
                            FindValue = demo.PhoneNo.ToString();
                        }
                        else
                        {
                            FindValue = func.SubString(demo.PhoneNo.ToString(), demo.PhoneNo.ToString().Length - 10, 10);
                        }
                        objPKField = "Phone_No";
                        phoneNo = FindValue;
                    }
                    // The disposition must match an existing Call_Status row for this Pid. An
                    // empty result from func.ExecuteScalarString stops the method with 1047 before
                    // anything is written.
                    string DispositionName = demo.Disposition.ToString();
                    string Dispositionapi = func.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + Pid + "'   AND Call_Status='" + EscapeSql(DispositionName) + "'");
                    if (Dispositionapi == "")
                    {
                        SetResponse(" Invalid Disposition Name", "1047");
                        return;
                    }

                    // The disposition text is quoted here by doubling single quotes ("won't"
                    // becomes "won''t"), not through EscapeSql. The update runs before the lookup
                    // below, and its row count alone decides the response.
                    int response = func.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Dialed=1,Call_Again_Time=NULL , Disposition='" + demo.Disposition.ToString().Replace("'", "''") + "' FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master." + objPKField + "='" + EscapeSql(phoneNo) + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cmpid);
                    // This reads back the matching mapping rows by the same phone and campaign
                    // filters, this time with JOIN syntax, to get the identifiers for the log
                    // entry.
                    DataTable dtCampMapping = func.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + Pid + "_Mapping JOIN Process_" + Pid + "_Master ON Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id JOIN File_" + Pid + "_Master ON File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id WHERE Process_" + Pid + "_Master." + objPKField + "='" + EscapeSql(phoneNo) + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cmpid);
                    if (dtCampMapping.Rows.Count > 0)
                    {
                        // Only the first matching row is logged, with Start_Time and End_Time both
                        // set to GETDATE(). ExtNo may be null, and Convert.ToString turns it into
                        // "". The log insert depends only on a row matching, not on whether the
                        // update changed anything.
                        func.ExecuteCommand("INSERT INTO Process_" + Pid + "_Log(Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No)VALUES(" + func.StringToInt(dtCampMapping.Rows[0]["Master_Id"].ToString()) + "," + func.StringToInt(dtCampMapping.Rows[0]["SrNo"].ToString()) + "," + func.StringToInt(dtCampMapping.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + demo.Disposition.ToString().Replace("'", "''") + "','" + EscapeSql(Convert.ToString(demo.ExtNo)) + "','" + EscapeSql(demo.PhoneNo.ToString()) + "') ");
                    }
                    if (response > 0)
                    {
                        SetResponse("Success", "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                    }
                    else
                    {
                        SetResponse("Fail", "201");
                        API_LOG(forrequest, content, "Fail", MyIpaddress);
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
    #region Dispose Call on CRM
    //DISPOSECALLONCRM
    public void DISPOSECALLONCRM()
    {
        try
        {
            if (content != "")
            {
                // Passes a disposition to an agent's extension row as a notification string rather
                // than changing campaign records. Only the request and any exception are logged;
                // success is not.
                CLS_DISPOSECALLONCRM demo = JsonConvert.DeserializeObject<CLS_DISPOSECALLONCRM>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                // Spaces are removed before the emptiness test, so "  " counts as missing. A null
                // AgentName or ExtNo makes Replace throw, which leads to the 400 response in the
                // catch.
                if (string.IsNullOrEmpty(demo.AgentName.Replace(" ", "")))
                {
                    SetResponse("Agent Name Required", "1012");
                    return;
                }

                if (string.IsNullOrEmpty(demo.ExtNo.Replace(" ", "")))
                {
                    SetResponse("ExtNo Required", "1006");
                    return;
                }
                else if (!GetExtNo(demo.ExtNo, demo.AgentName))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                    return;
                }
                // Disposition is checked only after the extension has passed GetExtNo, so an
                // unknown agent gets 1014 even when Disposition is also missing.
                if (string.IsNullOrEmpty(demo.Disposition))
                {
                    SetResponse("Disposition Required", "1026");
                    return;
                }
                // Optional parts are appended with "#" separators in a fixed order. Disposition
                // "Callback" with SubDisposition "Later" and no CallBackDt gives "Callback#Later".
                // With only CallBackDt set, the result is "Callback#" followed by that value.
                string Notification = demo.Disposition;
                if (!string.IsNullOrEmpty(demo.SubDisposition))
                {
                    Notification = Notification + "#" + demo.SubDisposition.ToString();
                }
                if (!string.IsNullOrEmpty(demo.CallBackDt))
                {
                    Notification = Notification + "#" + demo.CallBackDt.ToString();
                }
                // The notification goes to every Admin_Extention_Master row with this
                // Extention_No. Success is reported without checking the affected row count.
                func.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET notification_Sender='DisposeCall',Admin_notification='" + EscapeSql(Notification) + "' WHERE Extention_No='" + EscapeSql(demo.ExtNo) + "'");
                SetResponse("Success", "200");
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region CRM OPEN
    /// <summary>
    /// Puts a phone number on an idle, logged-in extension by writing API_NO and setting State to
    /// 'Manual'.
    /// </summary>
    public void OpenCRM()
    {
        try
        {
            if (content != "")
            {
                CLS_OpenCRM demo = JsonConvert.DeserializeObject<CLS_OpenCRM>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }

                // Validity is tested with spaces removed, so "98765 43210" passes if
                // func.IsPhoneNo accepts "9876543210".
                if (string.IsNullOrEmpty(demo.PhoneNo))
                {
                    SetResponse("Phone No Required", "1020");
                    return;
                }
                else
                {
                    if (!func.IsPhoneNo(demo.PhoneNo.Replace(" ", "")))
                    {
                        SetResponse("Invalid Phone No", "1022");
                        return;
                    }
                }

                

                if (string.IsNullOrEmpty(demo.ExtNo.Replace(" ", "")))
                {
                    SetResponse("ExtNo Required", "1006");
                    return;
                }

                if (string.IsNullOrEmpty(demo.AgentName.Replace(" ", "")))
                {
                    SetResponse("Agent Name Required", "1012");
                    return;
                }
                 if (!GetExtNo(demo.ExtNo, demo.AgentName))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                    return;
                }

                // An empty Agent_Name on the extension row means no agent is logged in there, and
                // the method stops with 1024.
                if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSql(demo.ExtNo) + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }
                // Only the state "IDLE", in any letter case, is accepted. Any other CRM_STATE,
                // such as a break or a call, stops with 1029.
                if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSql(demo.ExtNo) + "'").ToUpper() != "IDLE")
                {
                    SetResponse("Your Extention is on break OR Call !!", "1029");
                    return;
                }
                // Numbers longer than 10 characters after removing spaces keep their last 10: "+91
                // 98765 43210" becomes "+919876543210" (13 characters) and then "9876543210".
                // Shorter numbers are kept with their spaces, which are stripped when the update
                // is written.
                string API_CALLING = "";
                if(demo.PhoneNo.Replace(" ", "").Length > 10)
                {
                    API_CALLING = demo.PhoneNo.Replace(" ", "").Substring(demo.PhoneNo.ToString().Replace(" ", "").Length-10);
                }
                else
                {
                    API_CALLING = demo.PhoneNo.ToString();
                }
                

                // The number and state are written in a single statement, with API_NO and State
                // changed together on the extension row.
                func.ExecuteCommand("update Admin_Extention_Master set API_NO='" + EscapeSql(API_CALLING.Replace(" ", "")) + "',State='Manual' where Extention_No='" + EscapeSql(demo.ExtNo) + "'");
                SetResponse("Success", "200");
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region AGENT_BREAk_INCOMING_OUTGOING
    //AGENT_BREAk_INCOMING_OUTGOING

    public void AGENT_BREAk_INCOMING_OUTGOING()
    {
        try
        {
            if (content != "")
            {
                // Handles three operations chosen by forrequest: BREAK, INCOMING and OUTGOING.
                // Each changes the agent's state through the UpdateCRMState procedure.
                CLS_AGENT_BREAK_INCOMING_OUTGOING demo = JsonConvert.DeserializeObject<CLS_AGENT_BREAK_INCOMING_OUTGOING>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                //Authantication code
                Boolean BlnAuthantication = false;
                BlnAuthantication = CheckAuthantication(demo.AuthKey);
                if (!BlnAuthantication)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                //END
                if (forrequest == "INCOMING" || forrequest == "OUTGOING")
                {
                    // Pid and Cid are required only for INCOMING and OUTGOING. For BREAK they may
                    // be null, and the code below copes with that through the ?? fallback.
                    if (demo.Pid == null) { SetResponse("PId Required", "1001"); return; }
                    if (demo.Pid == "") { SetResponse("PId value Required", "1002"); return; }
                    if (func.StringToInt(demo.Pid) <= 0) { SetResponse("PId should be numeric and greater than zero Required !!", "1003"); return; }
                    if (demo.Cid == null) { SetResponse("CId Required", "1004"); return; }
                    if (demo.Cid == "") { SetResponse("CId value Required", "1005"); return; }
                }
                if (demo.ExtNo == null && demo.AgentName == null)
                {
                    SetResponse("ExtNo or Agent Name Required", "1012"); 
                }
                // When both an agent name and an extension are given, the pair must appear
                // together on an Admin_Extention_Master row, checked by COUNT(*). Otherwise the
                // method stops with 1013.
                if (demo.AgentName != null && demo.ExtNo != null)
                {
                    if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + EscapeSql(demo.AgentName) + "' AND Extention_No='" + EscapeSql(demo.ExtNo) + "'") <= 0)
                    {
                        SetResponse("ExtNo or Agent Name combination not match", "1013");
                        return;
                    }
                }

                // GetExtNo is the final login and existence check, and it receives whichever of
                // ExtNo and AgentName were supplied.
                if (!GetExtNo(demo.ExtNo, demo.AgentName))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                    return;
                }
                // A null agent name becomes "", so the procedure call below always receives a
                // quoted string.
                string AgentName = demo.AgentName == null ? "" : demo.AgentName;

                string IN_CID = demo.Cid;
                string PId = demo.Pid;
                string ExNo = demo.ExtNo;
                // Only the first campaign id in a comma-separated Cid is used: "3,5" gives
                // cmpid[0] = "3". A null Cid becomes "", and splitting it yields one empty entry
                // instead of throwing.
                string[] cmpid = (IN_CID ?? "").Split(',');
                if (forrequest == "BREAK")
                {
                    if (demo.BreakName == null) { SetResponse("BreakName Required", "1032"); return; }
                    else if (demo.BreakName == "") { SetResponse("BreakName value Required", "1049"); return; }
                    // The break is looked up by exact name. Its Break_Id is then passed unquoted
                    // to the procedure, and an empty result ends the method with 1019.
                    string BreakId = func.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + demo.BreakName.Replace("'","''") + "'");
                    if(BreakId=="")
                    {
                        SetResponse("BreakName not found", "1019");
                        return;
                    }
                    // The positional arguments to UpdateCRMState are: state, extension, two empty
                    // strings, agent name, Pid, first campaign id, break name, break id and a
                    // final empty string.
                    func.ExecuteCommand("UpdateCRMState 'Break','" + EscapeSql(ExNo) + "','','','" + AgentName.Replace("'","''") + "'," + func.StringToInt(PId) + "," + func.StringToInt(cmpid[0]) + ",'" + demo.BreakName.Replace("'","''") + "'," + BreakId + ",''");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
                else if (forrequest == "INCOMING")
                {
                    // INCOMING and OUTGOING pass an empty break name and break id 0, and differ
                    // only in the state text.
                    func.ExecuteCommand("UpdateCRMState 'Incoming','" + EscapeSql(ExNo) + "','','','" + AgentName.Replace("'","''") + "'," + func.StringToInt(PId) + "," + func.StringToInt(cmpid[0]) + ",'',0,''");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
                else if (forrequest == "OUTGOING")
                {
                    func.ExecuteCommand("UpdateCRMState 'Outgoing','" + EscapeSql(ExNo) + "','','','" + AgentName.Replace("'", "''") + "'," + func.StringToInt(PId) + "," + func.StringToInt(cmpid[0]) + ",'',0,''");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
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

    #region Barging
    public void Barging()
    {
        try
        {
              // Barging has no check for an empty content string and goes straight to
              // deserialization, so an empty body reaches the catch. The three-argument
              // SetResponse echoes the request's refno back to the caller.
              CLS_get_Barging DATA = JsonConvert.DeserializeObject<CLS_get_Barging>(content);
                if (!CheckAuthantication(DATA.AuthKey)) { SetResponse("Authantication Failed", "AT1001"); return; }
            

               
                if (string.IsNullOrEmpty(DATA.operation))
                {
                    SetResponse("Operation is required", "1057", DATA.refno);
                    return;
                }
                

                else if (string.IsNullOrEmpty(DATA.agent_id))
                {
                    SetResponse("Agent_id Required", "1012", DATA.refno);
                    return;
                }
                else
                {

                    // agent_id is matched against emp_code to find the agent's name and extension.
                    // GetExtNo is checked only when a matching agent row exists.
                    DataTable DTEXT = func.GetData("select Agent_Name,ExtentionNo from Admin_Agent_Master where emp_code = '" + EscapeSql(DATA.agent_id) + "'");
                    if (DTEXT.Rows.Count > 0)
                    {
                        if (!GetExtNo(DTEXT.Rows[0]["ExtentionNo"].ToString(), DTEXT.Rows[0]["Agent_Name"].ToString()))
                        {
                            SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", DATA.refno);
                            return;
                        }
                    }
                    // The agent counts as on a call only when an extension row under their name
                    // has CRM_State incoming, outgoing or Manual. This check uses
                    // ODBCExecuteScalar, not ExecuteScalar.
                    if (func.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + EscapeSql(DTEXT.Rows[0]["Agent_name"].ToString()) + "'") <= 0)
                    {
                        SetResponse("Agent Should be on call", "BRG004", DATA.refno);
                        return;

                    }

                  // Called_No is written on the station named in the request, not on the agent's
                  // own extension. The value is "555" followed by the agent's extension, so
                  // extension 2001 gives "5552001", and Dial_Time is cleared.
                  func.ExecuteCommand("Update Admin_Extention_Master SET Called_No='555" + DTEXT.Rows[0]["ExtentionNo"].ToString() + "',Dial_Time=null WHERE Extention_No='" + EscapeSql(DATA.station) + "'");
                  SetResponse("Your barging Request has been Initiated successfully", "BRG000", DATA.refno);
                }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion
    #region Whisper
    public void Whisper()
    {
        try
        {
              // Follows the same flow as Barging, but writes the prefix 556 instead of 555.
              CLS_get_Whisper DATA = JsonConvert.DeserializeObject<CLS_get_Whisper>(content);
                if (!CheckAuthantication(DATA.AuthKey)) { SetResponse("Authantication Failed", "AT1001"); return; }

               
                if (string.IsNullOrEmpty(DATA.operation))
                {
                    SetResponse("Operation is required", "1057", DATA.refno);
                    return;
                }
                else if (DATA.agent_id == null)
                {
                    // Only null is rejected here. An empty agent_id passes this check, unlike in
                    // Barging, and then simply matches no emp_code.
                    SetResponse("Agent_id Required", "1012", DATA.refno);
                    return;
                }
                else
                {

                    DataTable DTEXT = func.GetData("select Agent_Name,ExtentionNo from Admin_Agent_Master where emp_code = '" + EscapeSql(DATA.agent_id) + "'");
                    if (DTEXT.Rows.Count > 0)
                    {
                        if (!GetExtNo(DTEXT.Rows[0]["ExtentionNo"].ToString(), DTEXT.Rows[0]["Agent_Name"].ToString()))
                        {
                            SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", DATA.refno);
                            return;
                        }
                    }
                    if (func.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + EscapeSql(DTEXT.Rows[0]["Agent_Name"].ToString()) + "'") <= 0)
                    {
                        SetResponse("Agent Should be on call", "BRG004", DATA.refno);
                        return;

                    }

                            // Extension 2001 gives Called_No "5562001" on the requesting station,
                            // again with Dial_Time cleared.
                            func.ExecuteCommand("Update Admin_Extention_Master SET Called_No='556" + DTEXT.Rows[0]["ExtentionNo"].ToString() + "',Dial_Time=null WHERE Extention_No='" + EscapeSql(DATA.station) + "'");

                SetResponse("Your whisper Request has been Initiated successfully", "BRG000", DATA.refno);
                }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion
    #region CONF
    /// <summary>
    /// Adds each extension from a comma-separated list by writing "557" followed by that extension
    /// into its own Called_No. It reports the outcome for each entry in one combined text.
    /// </summary>
    public void CONF()
    {
        try
        {
            CLS_get_CONF demo = JsonConvert.DeserializeObject<CLS_get_CONF>(content);
            if (!CheckAuthantication(demo.AuthKey)) { SetResponse("Authantication Failed", "AT1001"); return; }
            // A null list gets code 1012. An empty string is not null, so it goes to the loop as a
            // single empty entry.
            if (demo.conf_no_list == null) { SetResponse("Station Required Required", "1012", demo.refno); }

            else
            {

                // The list is split only on commas and entries are not trimmed, so "101, 102"
                // looks up "101" and " 102".
                var Split = demo.conf_no_list.Split(',');
                for (int i = 0; i < Split.Length; i++)
                {
                    if (func.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSql(Split[i].ToString()) + "'") <= 0)
                    {
                        // Per-entry results are appended to Response.result and never end the
                        // loop. One missing extension does not stop the others from being added.
                        Response.result += Split[i].ToString() + " Extention no not exists ";
                    }
                    else
                    {
                        
                        // For extension "101", Called_No on that same row becomes "557101" and
                        // Dial_Time is cleared.
                        func.ExecuteCommand("Update Admin_Extention_Master SET Called_No='557" + EscapeSql(Split[i].ToString()) + "',Dial_Time=null WHERE Extention_No='" + EscapeSql(Split[i].ToString()) + "'");
                        Response.result += Split[i].ToString() + " is in conference ";
                    }

                    
                }

                // CONF000 is sent whatever the individual outcomes were. The caller has to read
                // the accumulated result text to see which extensions failed.
                SetResponse(Response, "CONF000", demo.refno);

        }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion
}
