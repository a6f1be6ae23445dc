/*
 * Handles JSON API requests that manage extensions, do-not-call flags, agent states, callbacks,
 * dialling, transfers and call history by reading and writing database tables through func with
 * SQL text built in code. Each handler runs only when content is not empty. It deserializes
 * content into its own request type with Newtonsoft.Json, logs it as a Request, checks AuthKey
 * with CheckAuthantication, then runs its validations in a fixed order, so the first failing check
 * sets the response. A handler that completes answers 200 and logs Success, and any exception is
 * logged with its message and answered with code 400. All handlers share the page's content,
 * forrequest and MyIpaddress values and the func helper, so these must be set before a handler is
 * called.
 */
using System;
using System.Web;
using System.Data;
using System.IO.Compression;


public partial class External_API_Json : System.Web.UI.Page
{

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, and returns an
    /// empty string for null; for example O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlSafe(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Sets Computer_Name on an existing extension row. The checks form one else-if chain:
    /// authentication, ExtNo present, Computer_Name present, Computer_Name accepted by
    /// ValidateIPv4, then the extension found in Admin_Extention_Master.
    /// </summary>
    public void MODIFY_EXT()
    {
        try
        {
            if (content != "")
            {
                // The request is deserialized and logged before authentication, so calls that fail
                // authentication are logged too.
                CLS_EXT_MODIFY getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_EXT_MODIFY>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);

                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (getdata.ExtNo == "")
                {
                    // Empty and null ExtNo both answer 1008. These branches have no return, but
                    // because the chain is else-if, nothing later runs either way.
                    SetResponse("ExtNo value Required", "1008");
                }
                else if (getdata.ExtNo == null)
                {
                    SetResponse("ExtNo value Required", "1008");
                }
                else if (getdata.Computer_Name == "")
                {
                    SetResponse("Computer_Name value Required", "1041");
                    return;
                }
                else if (getdata.Computer_Name == null)
                {
                    SetResponse("Computer_Name value Required", "1041");
                    return;
                }
                else if (!ValidateIPv4(getdata.Computer_Name))
                {
                    // Computer_Name is stored only if ValidateIPv4 accepts it; a rejected value
                    // answers 1003 and writes nothing.
                    SetResponse("Computer_Name is not valid !!", "1003");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No='" + getdata.ExtNo.Replace("'", "''") + "'") == "")
                {
                    // An empty string from ExecuteScalarString is read as no matching row, so an
                    // unknown extension answers 2005 before any update runs.
                    SetResponse("Invalid Extention_No or Extention_No does not exists", "2005");
                    return;
                }
                else
                {
                    // Reached only after every check has passed. It updates all rows with this
                    // Extention_No, and Success is logged after the response is set.
                    func.ExecuteCommand("Update Admin_Extention_Master set Computer_Name='" + SqlSafe(getdata.Computer_Name) + "' where Extention_No='" + SqlSafe(getdata.ExtNo) + "'");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);

                }
            }
        }
        catch (Exception ex)
        {
            // Any exception lands here and is answered with its own message as code 400, including
            // one thrown by DeserializeObject for malformed JSON.
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Deletes an extension row after the same authentication and ExtNo checks as MODIFY_EXT, and
    /// answers 2005 when no row has that Extention_No.
    /// </summary>
    public void DELETE_EXT()
    {
        try
        {
            #region Delete Extenstion
            if (content != "")
            {
                CLS_DELETE_EXT getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_DELETE_EXT>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);

                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (getdata.ExtNo == "")
                {
                    SetResponse("ExtNo value Required", "1008");
                }
                else if (getdata.ExtNo == null)
                {
                    SetResponse("ExtNo value Required", "1008");
                }
                else if (func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No='" + getdata.ExtNo.Replace("'", "''") + "'") == "")
                {
                    SetResponse("Invalid Extention_No", "2005");
                    return;
                }
                else
                {
                    // Deletes every row with this extension number; no other table is changed
                    // here.
                    func.ExecuteCommand("Delete from Admin_Extention_Master where Extention_No='" + SqlSafe(getdata.ExtNo) + "'");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
                #endregion
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Sets the do-not-call flags for one or more comma-separated phone numbers in the master table
    /// of every process. All numbers are validated first, so a single bad entry rejects the whole
    /// list before any update runs.
    /// </summary>
    private void ADDDNC()
    {
        try
        {

            if (content != "")
            {
                // The pattern [\d] matches when the text contains at least one digit anywhere, so
                // 'a1b' passes this check and 'abc' fails.
                System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"[\d]");
                CLS_get_ADDDNC getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_ADDDNC>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (String.IsNullOrEmpty(getdata.PhoneNO.ToString()))
                {
                    // Only an empty string reaches this answer. A null PhoneNO throws inside
                    // ToString, and the catch answers that with 400.
                    SetResponse("PhoneNo Required", "1020");
                    return;
                }
                else
                {
                    // Trim applies only to the whole list, so '111, 222' yields ' 222' with its
                    // leading space as the second entry, while '111,222' yields '111' and '222'.
                    string[] phone = getdata.PhoneNO.Trim().Split(',');
                    for (int i = 0; i < phone.Length; i++)
                    {
                        if (!func.IsPhoneNo(phone[i].ToString()))
                        {
                            SetResponse("invalid phone number.", "1022");
                            return;
                        }
                        if (!oRegex.IsMatch(phone[i].ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }
                    }
                    int k = 0;
                    // Each pid in process names a table process_<pid>_master. The update runs once
                    // per process and per number, so 3 processes and 2 numbers issue 6 UPDATE
                    // commands, and any of them may match no row.
                    DataTable dtproc = func.GetData("SELECT pid FROM process");
                    // When process has no rows, no update runs and this branch sets no response.
                    if (dtproc.Rows.Count > 0)
                    {
                        for (k = 0; k <= dtproc.Rows.Count - 1; k++)
                        {
                            String PID = dtproc.Rows[k]["pid"].ToString();
                            for (int j = 0; j < phone.Length; j++)
                            {
                                // Sets both IsDNC and SAN_DNC to 1 on rows whose Phone_No equals
                                // the entry.
                                func.ExecuteCommand("UPDATE  process_" + PID + "_master  SET IsDNC=1,SAN_DNC=1  WHERE Phone_No='" + SqlSafe(phone[j].ToString()) + "'");

                            }

                        }
                        // The numbers come directly before the text, so '111,222' answers
                        // '111,222NUMBERS Inserted Successfully'.
                        SetResponse(getdata.PhoneNO.ToString() + "NUMBERS Inserted Successfully", "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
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

    /// <summary>
    /// Clears the flags that ADDDNC sets. It uses the same validation and the same loop over
    /// processes and numbers.
    /// </summary>
    private void DELETEDNC()
    {
        try
        {

            if (content != "")
            {
                CLS_get_DELETEDNC getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_DELETEDNC>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"[\d]");
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (String.IsNullOrEmpty(getdata.PhoneNO.ToString()))
                {
                    SetResponse("PhoneNo Required", "1020");
                    return;
                }
                else
                {
                    string[] phone = getdata.PhoneNO.Trim().Split(',');
                    // As in ADDDNC, every entry must pass IsPhoneNo and contain a digit before any
                    // table is touched.
                    for (int i = 0; i < phone.Length; i++)
                    {
                        if (!func.IsPhoneNo(phone[i].ToString()))
                        {
                            SetResponse("invalid phone number.", "1022");
                            return;
                        }
                        if (!oRegex.IsMatch(phone[i].ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }
                    }
                    int k = 0;
                    DataTable dtproc = func.GetData("SELECT pid FROM process");
                    if (dtproc.Rows.Count > 0)
                    {
                        for (k = 0; k <= dtproc.Rows.Count - 1; k++)
                        {
                            string PID = dtproc.Rows[k]["pid"].ToString();
                            for (int j = 0; j < phone.Length; j++)
                            {
                                // Sets IsDNC and SAN_DNC back to 0, the reverse of the ADDDNC
                                // update.
                                func.ExecuteCommand("UPDATE process_" + PID + "_master SET IsDNC=0,SAN_DNC=0 WHERE Phone_No='" + SqlSafe(phone[j].ToString()) + "'");

                            }
                        }
                        // Uses the same message text as ADDDNC, with the numbers placed directly
                        // before it.
                        SetResponse(getdata.PhoneNO.ToString() + "NUMBERS Inserted Successfully", "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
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
    /// <summary>
    /// Puts an extension into the Idle CRM state through the UpdateCRMState command. The caller may
    /// send the extension, the agent name or both; when both are sent, they must be found together
    /// in one Admin_Extention_Master row, otherwise the answer is 1013.
    /// </summary>
    public void AGENT_IDLE()
    {
        try
        {
            #region Set Agent State to Idle
            if (content != "")
            {
                CLS_AGENT_IDLE getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_AGENT_IDLE>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);

                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (getdata.ExtNo == null && getdata.AgentName == null)
                {
                    // Only a request with both values null is rejected here; an empty string for
                    // either one passes this test.
                    SetResponse("ExtNo or Agent Name Required", "1012");
                    return;
                }
                else
                {
                    if (getdata.AgentName != null && getdata.ExtNo != null)
                    {
                        if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + SqlSafe(getdata.AgentName) + "' AND Extention_No='" + SqlSafe(getdata.ExtNo) + "'") <= 0)
                        {
                            SetResponse("ExtNo or Agent Name combination not match", "1013");
                            return;
                        }
                    }
                    // GetExtNo receives both request values, one of which may be null. A false
                    // result answers 1014 before any state change.
                    if (GetExtNo(getdata.ExtNo, getdata.AgentName) == false)
                    {                    
                            SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                  
                    // Ext holds the agent name, or an empty string when only ExtNo was sent.
                    string Ext = getdata.AgentName == null ? "" : getdata.AgentName;
                    // When ExtNo is null, the extension is looked up by agent name, using whatever
                    // single value ExecuteScalarString returns.
                    string Extn = getdata.ExtNo ?? func.ExecuteScalarString("select Extention_No from Admin_Extention_Master where Agent_Name='" + SqlSafe(getdata.AgentName) + "'");
                    string Pid = func.ExecuteScalarString("select pid from Admin_Extention_Master where Extention_No='" + SqlSafe(Extn) + "'");
                    string Cid = func.ExecuteScalarString("select Campaign_Id from Admin_Extention_Master where Extention_No='" + SqlSafe(Extn) + "'");
                    // Campaign_Id may hold several ids separated by commas, and only the first is
                    // used, so '5,7' passes 5.
                    string[] Cidarray = Cid.Split(',');
                    // Pid and the first campaign id go in without quotes, so they must be numeric
                    // text for the command to parse. The remaining positional arguments are fixed
                    // literals.
                    func.ExecuteCommand("UpdateCRMState 'Idle','" + SqlSafe(Extn) + "','','','" + Ext.Replace("'", "''") + "'," + Pid + "," + Cidarray[0].ToString() + ",'',0,''");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }

                #endregion
            }
        }
        catch (Exception ex)
        {

            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }

    }

    /// <summary>
    /// Schedules a callback. After validating the process, agent, phone, disposition and a future
    /// date, it updates the customer's campaign mapping row and closes the call through
    /// DisposeCall.
    /// </summary>
    public void SETFOLLOWUP()
    {
        // _CampaignID is filled from the agent's row and passed to DisposeCall, while the mapping
        // update uses Cid from the request.
        string _CampaignID = string.Empty;


        try
        {
            if (content != "")
            {
                CLS_get_SETFOLLOWUP getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_SETFOLLOWUP>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);

                #region Validations
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.Pid))
                {
                    SetResponse("Process Id Required", "1001");
                    return;
                }
                else if (func.StringToInt(getdata.Pid.ToString()) <= 0)
                {
                    // Any Pid whose StringToInt result is zero or less is rejected with 1003.
                    SetResponse("Process Id should be numeric and greater than zero Required !!", "1003");
                    return;
                }
                else if ( string.IsNullOrEmpty(getdata.AgentName))
                {
                    SetResponse("AgentName Required", "1006");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.PhoneNo))
                {
                    SetResponse("PhoneNo Required", "1020");
                    return;
                }
                else if (!func.IsPhoneNo(Convert.ToString(getdata.PhoneNo)))
                {
                    SetResponse("Invalid Phone No.", "1022");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.Disposition))
                {
                    SetResponse("Disposition Required", "1026");
                    return;
                }
                else if (func.ExecuteScalar("SELECT PID FROM process WHERE PID='" + SqlSafe(getdata.Pid) + "'") == 0)
                {
                    // A return value of 0 from ExecuteScalar is read as no such row in process.
                    SetResponse("Invalid Process ID", "2003");
                    return;
                }
               
                else if (func.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + SqlSafe(getdata.Pid) + "'   AND Call_Status='" + SqlSafe(getdata.Disposition.ToString()) + "'") == "")
                {
                    // The disposition must be a Call_Status defined for this process in
                    // CallStatus.
                    SetResponse(" Invalid Disposition Name", "1047");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.CallBackDateTime.Trim()))
                {
                    // Only blank or whitespace text gets 1041. A null CallBackDateTime throws in
                    // Trim and ends in the 400 catch.
                    SetResponse("Followup Date/hour/mins cannot be empty", "1041");
                    return;
                }

                else if (!CheckDate(getdata.CallBackDateTime))
                {
                    SetResponse("Invalid Date Time", "1058");
                    return;
                }

                // The callback must lie strictly in the future, so a time equal to DateTime.Now is
                // also rejected. This check sits outside the else-if chain, but every earlier
                // failing branch returns, so it is reached only after all of them pass.
                if (DateTime.Now >= ConvertToDateTime(getdata.CallBackDateTime))
                {
                    SetResponse("Followup Date cannot be past date", "1062");
                    return;
                }
                #endregion

                string _Agent = string.Empty;
                string _AgentId = string.Empty;

                // Only agents with Disable='0' are found, and the first row supplies the agent
                // name and campaign id.
                DataTable dt = func.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Agent_Name='" + SqlSafe(getdata.AgentName) + "'");
                if (dt.Rows.Count > 0)
                {
                    String ExtNo = dt.Rows[0]["ExtentionNo"].ToString();
                    _Agent = dt.Rows[0]["Agent_Name"].ToString();
                    _CampaignID = dt.Rows[0]["campaign_id"].ToString();
                }
                else
                {
                    SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                    return;
                }

                int _ProcessId = func.StringToInt(getdata.Pid.ToString());
                // The phone's Master_Id in this process's master table is the Customer_Id used in
                // Campaign_<pid>_Mapping. An empty result answers 1022.
                string _PhyID = func.ExecuteScalarString("SELECT Master_Id FROM process_" + _ProcessId + "_master WHERE Phone_No='" + SqlSafe(getdata.PhoneNo) + "'");
                if (_PhyID == "")
                {
                    SetResponse("Invalid Phone No.", "1022");
                    return;
                }
                else
                {
                    // Keeps the last ten characters: '919876543210' has 12 characters, so it
                    // starts at 2 and gives '9876543210'.
                    string _Phone = func.SubString(getdata.PhoneNo.ToString(), getdata.PhoneNo.ToString().Length - 10, 10);
                    string _CallBackType = "Phone_No";
                    // The customer must already be mapped to the requested campaign; otherwise the
                    // answer is 1004 and nothing is written.
                    if (func.ExecuteScalar("SELECT COUNT(*) FROM Campaign_" + _ProcessId + "_Mapping WHERE Customer_Id='" + SqlSafe(_PhyID) + "' AND Campaign_ID='" + SqlSafe(getdata.Cid) + "'") <= 0)
                    {
                        SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                        return;
                    }
                    // Assigns the row to the agent, stores the disposition and callback time,
                    // resets Dialed to 0 and sets Map_To_Agent to 1. This runs before DisposeCall.
                    func.ExecuteCommand("UPDATE Campaign_" + _ProcessId + "_Mapping " +
                                        "SET Agent_Id='" + _Agent.Replace("'", "''") + "',Disposition='" + getdata.Disposition.ToString().Replace("'", "''") + "',Call_Again_Time='" + SqlSafe(getdata.CallBackDateTime) + "',Dialed=0,Map_To_Agent=1 " +
                                        "WHERE Customer_Id='" + SqlSafe(_PhyID) + "' " +
                                        "AND Campaign_ID='" + SqlSafe(getdata.Cid) + "'");


                    // DisposeCall gets the process id, the disposition and the agent's campaign
                    // id. It also gets callback type Phone_No, the ten-character number, the
                    // action Close, and the raw ExtNo and phone number from the request.
                    DisposeCall(getdata.Pid, "", getdata.Disposition, _CampaignID, _CallBackType, _Phone, "Close",getdata.ExtNo,getdata.PhoneNo);
                    SetResponse("Call Closed", "200");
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

    /// <summary>
    /// Starts an outbound manual call for an agent. It moves the extension into the Manual CRM
    /// state together with the dialled number and a unique call id.
    /// </summary>
    public void MANUALDIAL()
    {
        try
        {
            #region Get Keys

            if (content != "")
            {
                CLS_MANUALDIAL getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_MANUALDIAL>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                string _CampaignID = string.Empty;
                string _PID = string.Empty;


                #region Validations
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.PhoneNo) || string.IsNullOrEmpty(getdata.AgentName))
                {
                    SetResponse("PhoneNo/Agent Name Required", "1006");
                    return;
                }
                else if (!func.IsPhoneNo(Convert.ToString(getdata.PhoneNo)))
                {
                    SetResponse("Invalid Phone No.", "1022");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Disable FROM Admin_Agent_Master WHERE Agent_Name ='" + SqlSafe(getdata.AgentName.ToString().Trim()) + "'") == "True")
                {
                    // Disable is compared with the text 'True'. The message repeats the agent name
                    // as sent, while the lookup used the trimmed name.
                    SetResponse("Agent '" + getdata.AgentName.ToString() + "' is not a Active User, Please Contact Administrator", "1054");
                    return;
                }
                else if (func.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + SqlSafe(getdata.AgentName) + "' and CRM_State = 'Idle'") <= 0)
                {
                    // The agent must own at least one extension row whose CRM_State is Idle.
                    SetResponse("Requested Agent is not in IDLE state", "1059");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'").ToUpper() == "BREAK")
                {
                    // ToUpper makes the BREAK test case-insensitive, so 'Break' and 'break' both
                    // match.
                    SetResponse("Your Extention is on break !!", "1029");
                    return;
                }
                #endregion

                // GetExtNo is checked against the extension and agent name from the request, and
                // false answers 1014.
                if (GetExtNo(getdata.ExtNo, getdata.AgentName) == false)
                {                
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                    return;
                }                 
                else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'").ToUpper() == "BREAK")
                {
                    SetResponse("Your Extention is on break !!", "1029");
                    return;
                }
                else
                {
                    if (!string.IsNullOrEmpty(getdata.AgentName))
                    {
                        // Process and campaign come from the enabled agent's row in
                        // Admin_Agent_Master, not from the extension row.
                        DataTable dt = func.GetData("select pid,Campaign_Id from Admin_Agent_Master where Disable='0'and Agent_Name='" + SqlSafe(getdata.AgentName.Trim()) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            _CampaignID = dt.Rows[0]["Campaign_Id"].ToString();
                            _PID = dt.Rows[0]["pid"].ToString();
                        }
                        else
                        {
                            SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                            return;
                        }
                    }

                    string _UID = "";
                    string _NO;
                    // A SAN_Unique_Id sent by the caller is used as is. Otherwise the id is built
                    // from the current time as yyyyMMdd-HHmmss-ffff: an eight-digit date, a
                    // six-digit time and four digits of ten-thousandths of a second.
                    if (!string.IsNullOrEmpty(getdata.SAN_Unique_Id))
                    {
                        _UID = getdata.SAN_Unique_Id;
                    }
                    else
                    {
                        DateTime time = DateTime.Now;
                         _UID = time.ToString("yyyyMMdd-HHmmss-ffff");
                    }

                    _NO = getdata.PhoneNo.ToString();
                    // The campaign id passes through StringToInt and the pid goes in unquoted.
                    // 'Manual' and 'OUT' are the only fixed text values besides the empty
                    // placeholders.
                    func.ExecuteCommand("UpdateCRMState 'Manual','" + SqlSafe(getdata.ExtNo) + "','" + SqlSafe(_NO) + "','" + _UID.Replace("'", "''") + "',''," + _PID + "," + func.StringToInt(_CampaignID) + ",'',0,'OUT'");

                    // The CRM unique id is stored on the extension only when it is sent, and only
                    // after the state change has run.
                    if (!string.IsNullOrEmpty(getdata.CRM_UNIQUE_ID))
                    {
                        func.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + getdata.CRM_UNIQUE_ID.Replace("'", "''") + "' WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'");
                    }
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }

            #endregion
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    /// <summary>
    /// Runs the same checks and the same Manual state change as MANUALDIAL. It differs in answering
    /// LI004 for a disabled agent and in passing the Campaign_Id text unconverted.
    /// </summary>
    public void PDDIAL()
    {
        try
        {
            

            #region Get Keys

            if (content != "")
            {
                CLS_PDDIAL getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_PDDIAL>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                string _CampaignID = string.Empty;
                string _PID = string.Empty;


                #region Validations
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.PhoneNo) || string.IsNullOrEmpty(getdata.AgentName))
                {
                    SetResponse("PhoneNo/Agent Name Required", "1006");
                    return;
                }
                else if (!func.IsPhoneNo(Convert.ToString(getdata.PhoneNo)))
                {
                    SetResponse("Invalid Phone No.", "1022");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Disable FROM Admin_Agent_Master WHERE Agent_Name ='" + SqlSafe(getdata.AgentName.ToString().Trim()) + "'") == "True")
                {
                    SetResponse("Agent '" + getdata.AgentName.ToString() + "' is not a Active User, Please Contact Administrator", "LI004");
                    return;
                }
                else if (func.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + SqlSafe(getdata.AgentName) + "' and CRM_State = 'Idle'") <= 0)
                {
                    SetResponse("Requested Agent is not in IDLE state", "1059");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'").ToUpper() == "BREAK")
                {
                    SetResponse("Your Extention is on break !!", "1029");
                    return;
                }
                #endregion
               
                 // As in MANUALDIAL, GetExtNo uses the request's extension and agent name, and
                 // false answers 1014.
                 if (GetExtNo(getdata.ExtNo, getdata.AgentName) == false)
                {                
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'").ToUpper() == "BREAK")
                {
                    SetResponse("Your Extention is on break !!", "1029");
                    return;
                }
                else
                {


                    if (!string.IsNullOrEmpty(getdata.AgentName))
                    {
                        DataTable dt = func.GetData("select pid,Campaign_Id from Admin_Agent_Master where Disable='0'and Agent_Name='" + SqlSafe(getdata.AgentName.Trim()) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            _CampaignID = dt.Rows[0]["Campaign_Id"].ToString();
                            _PID = dt.Rows[0]["pid"].ToString();
                        }
                        else
                        {
                            SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                            return;
                        }
                    }

                    string _UID = "";
                    string _NO;
                    if (!string.IsNullOrEmpty(getdata.SAN_Unique_Id))
                    {
                        _UID = getdata.SAN_Unique_Id;
                    }
                    else
                    {
                        DateTime time = DateTime.Now;
                        _UID = time.ToString("yyyyMMdd-HHmmss-ffff");
                    }

                    _NO = getdata.PhoneNo.ToString();
                    // _CampaignID goes in as stored, without StringToInt, so the stored text must
                    // be a single number for the command to parse.
                    func.ExecuteCommand("UpdateCRMState 'Manual','" + SqlSafe(getdata.ExtNo) + "','" + SqlSafe(_NO) + "','" + _UID.Replace("'", "''") + "',''," + _PID + "," + _CampaignID + ",'',0,'OUT'");

                    // This null-and-empty test works like the string.IsNullOrEmpty test in
                    // MANUALDIAL.
                    if (getdata.CRM_UNIQUE_ID != null && getdata.CRM_UNIQUE_ID != "")
                    {
                        func.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + getdata.CRM_UNIQUE_ID.ToString().Replace("'", "''") + "' WHERE Extention_No='" + SqlSafe(getdata.ExtNo) + "'");
                    }
                    SetResponse("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }
            #endregion
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Redials a number for an agent. The extension, process and campaign are all read from
    /// Admin_Extention_Master by agent name, so the request needs no ExtNo.
    /// </summary>
    public void REDIAL()
    {
        try
        {

           

            #region Get Keys

            if (content != "")
            {
                CLS_get_REDIAL getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_REDIAL>(content);
                API_LOG(forrequest,content, "Request", MyIpaddress);
                string _CampaignID = string.Empty;
                string _PID = string.Empty;
                string _ExtNo = string.Empty;
                string _AgtName = string.Empty;


                #region Validations
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.PhoneNo) || string.IsNullOrEmpty(getdata.AgentName))
                {
                    SetResponse("PhoneNo/Agent Name Required", "1006");
                    return;
                }
                else if (!func.IsPhoneNo(Convert.ToString(getdata.PhoneNo)))
                {
                    SetResponse("Invalid Phone No.", "1022");
                    return;
                }

                #endregion

                if (!string.IsNullOrEmpty(getdata.AgentName) )
                {
                    // When the agent appears on several extension rows, the first row returned is
                    // used.
                    DataTable dt = func.GetData("select Agent_name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where  Agent_name='" + SqlSafe(getdata.AgentName.Trim()) + "'");
                    if (dt.Rows.Count > 0)
                    {
                        _ExtNo = dt.Rows[0]["Extention_No"].ToString();
                        _CampaignID = dt.Rows[0]["Campaign_Id"].ToString();
                        _PID = dt.Rows[0]["pid"].ToString();
                        _AgtName = dt.Rows[0]["Agent_Name"].ToString();
                    }
                    else
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                }
                // A false GetExtNo sets 1014 without a return, but the else-if chain still skips
                // every later step.
                if (GetExtNo(_ExtNo, _AgtName) == false)
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                }              
               else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(_ExtNo) + "'") == "")
                {
                    SetResponse("Agent Extension not found !!", "1055");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlSafe(_ExtNo) + "'").ToUpper() == "BREAK")
                {
                    SetResponse("Your Extention is on break !!", "1029");
                    return;
                }
                else if (func.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where   ([State] IN('OUTGOING','DIALING') OR STATE IS NULL) AND Computer_Name <> '' AND  Extention_No = '" + SqlSafe(_ExtNo) + "'") > 0)
                {
                    // SELECT 1 returns 1 when the extension's state is OUTGOING, DIALING or null
                    // and its Computer_Name is not empty; such an extension cannot redial.
                    SetResponse("This Extension Is in Dialing/Outgoing mode can not Redial the Number.", "1029");
                    return;
                }
                else
                {
                    string _UID = "";
      
                    DateTime time = DateTime.Now;
                    // Redial always makes a new time-based id, and the request cannot supply one.
                    _UID = time.ToString("yyyyMMdd-HHmmss-ffff");

                    // The fifth argument is an empty literal, and only the first of the
                    // comma-separated campaign ids is passed, so '5,7' gives 5.
                    func.ExecuteCommand("UpdateCRMState 'Manual','" + SqlSafe(_ExtNo) + "','" + SqlSafe(getdata.PhoneNo) + "','" + _UID.Replace("'", "''") + "','" + "'," + _PID + "," + _CampaignID.Split(',')[0] + ",'',0,'OUT'");
                     // crm_unique_id_ext becomes the pid followed by SQL Server's GETDATE() in
                     // style 121 with its space removed, so the time comes from the database
                     // server and not from this machine.
                     func.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + SqlSafe(_PID + func.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')")) + "' WHERE Extention_No='" + SqlSafe(_ExtNo) + "'");
                   

                    SetResponse("Call Placed", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }
            #endregion
        }
        catch (Exception ex)
        {

            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }


    /// <summary>
    /// Transfers an agent's call by writing a REDIRECT command into the PBX_COMMAND column of the
    /// agent's extension. The target is either an ACD code that exists in Campaign_Master or
    /// another agent who is logged in and Idle.
    /// </summary>
    public void BlindTransfer_Agent()
    {
        try
        {
            #region Redirect

            if (content != "")
            {
                CLS_get_REDIRECT getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_REDIRECT>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                string _CampaignID = string.Empty;
                string _PID = string.Empty;
                string _ExtNo = string.Empty;
                string _AgtName = string.Empty;
                string _ToExt = string.Empty;
                string _ToAgt = string.Empty;


                #region Validations
                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.AgentName))
                {
                    SetResponse("Agent Name Required", "1012");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.Transfer_To))
                {
                    SetResponse("Transfer is Required", "1012");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.PhoneNO))
                {
                    SetResponse("Phone Number Required", "1012");
                    return;
                }
                #endregion

                if (!string.IsNullOrEmpty(getdata.AgentName))
                {
                    // The caller's agent must have an extension row; otherwise the answer is 1014
                    // before the target is resolved.
                    DataTable dt = func.GetData("select Agent_name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where  Agent_name='" + SqlSafe(getdata.AgentName) + "'");
                    if (dt.Rows.Count > 0)
                    {
                        _ExtNo = dt.Rows[0]["Extention_No"].ToString();
                        _CampaignID = dt.Rows[0]["Campaign_Id"].ToString();
                        _PID = dt.Rows[0]["pid"].ToString();
                        _AgtName = dt.Rows[0]["Agent_Name"].ToString();
                    }
                    else
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(getdata.Transfer_To))
                {
                   
                        // A numeric Transfer_To is treated as an ACD code that must exist in
                        // Campaign_Master, and the code itself becomes the redirect target.
                        if (IsNumeric(getdata.Transfer_To) )
                        {
                            if (func.ExecuteScalar("select count(ACD_Code) from Campaign_Master where ACD_Code= '" + SqlSafe(getdata.Transfer_To) + "'") <= 0)
                            {
                                SetResponse("This Transfer Code is not avilable", "1045");
                                return;
                            }
                            _ToAgt = getdata.Transfer_To;
                        }
                        else
                        {
                            // A non-numeric Transfer_To is treated as an agent name, and only an
                            // agent in the Idle state qualifies. That agent's extension goes into
                            // _ToAgt as the target, and _ToExt holds the name for the GetExtNo
                            // check.
                            DataTable dt = func.GetData("select Agent_name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_name='" + SqlSafe(getdata.Transfer_To) + "' and CRM_State = 'Idle'");
                            if (dt.Rows.Count > 0)
                            {
                                _ToAgt = dt.Rows[0]["Extention_No"].ToString();
                                _ToExt = dt.Rows[0]["Agent_name"].ToString();

                                if (GetExtNo(_ToAgt, _ToExt) == false)
                                {
                                    SetResponse("Either Transfer to Agent Not Login OR Not Exists or extention no not exists", "1014");
                                    return;
                                }
                               
                            }
                            else
                            {
                                SetResponse("Requested Agent '" + getdata.Transfer_To + "' is not in IDLE or not Login state", "1059");
                                    return;
                            }

                    }

                    // For a target of 301 the command becomes 'REDIRECT 301'. SrNo is reset to 0
                    // and rec_file_name, DID_No and LastIVRDigit are cleared on every extension
                    // listed for the agent in Admin_Agent_Master.
                    func.ExecuteCommand(  "Update Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL,PBX_COMMAND='REDIRECT "+ SqlSafe(_ToAgt)+"' WHERE Extention_No in (select ExtentionNo from Admin_Agent_Master where Agent_Name='" + SqlSafe(getdata.AgentName) + "') ");
               
                    SetResponse("Call Transfered", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }

            }
            #endregion
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Returns call log rows for one or more comma-separated phone numbers, taken from the log
    /// table of every process that has one.
    /// </summary>
    public void Call_Status()
    {
        try
        {
            #region key

            if (content != "")
            {
                CLS_get_CallStatus getdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_CallStatus>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);

                string _CampaignID = string.Empty;
                string _PID = string.Empty;
                // [\d] only requires one digit somewhere in each number; IsPhoneNo is checked
                // first.
                System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"[\d]");

                if (CheckAuthantication(getdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(getdata.PhoneNo))
                {
                    SetResponse("PhoneNo Required", "1020");
                    return;
                }
                else
                {
                    string _PhoneNo = string.Empty;
                    string[] phone = getdata.PhoneNo.Trim().Split(',');
                    for (int i = 0; i < phone.Length; i++)
                    {
                        if (!func.IsPhoneNo(phone[i].ToString()))
                        {
                            SetResponse("invalid phone number.", "1022");
                            return;
                        }
                        if (!oRegex.IsMatch(phone[i].ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }
                        // Each number is quoted and followed by a comma, so '111,222' builds
                        // '111','222', and the final comma is removed next.
                        _PhoneNo = _PhoneNo + "'" + SqlSafe(phone[i].ToString()) + "',";
                    }
                    // Split returns at least one element and every element that passes adds a
                    // trailing comma, so there is always a last character to cut off.
                    _PhoneNo = _PhoneNo.Substring(0, _PhoneNo.Length - 1);

                    // Each process logs its calls in its own table, so the log of every process that has one is searched.
                    string sql = string.Empty;
                    foreach (DataRow process in func.GetData("select Pid from Process").Rows)
                    {
                        // IsTableExist skips processes without a log table. The queries for the
                        // others are joined with UNION ALL, so rows that appear in more than one
                        // log are all kept.
                        if (func.IsTableExist("Process_" + process["Pid"] + "_Log"))
                        {
                            // Each part joins its log to Campaign_Master to add Campaign_Name, and
                            // returns Start_Time under the column name Call Time.
                            sql += (sql == "" ? "" : " UNION ALL ") + " select Phone_No,Agent_Name,Dial_Mode, [callStatus],Start_Time [Call Time], Campaign_Name " +
                                " from process_" + process["Pid"] + "_log pl Join Campaign_Master cm on cm.Campaign_Id = pl.Campaign_Id "+
                                " where Phone_No in ("+ _PhoneNo +")";
                        }
                    }
                    DataTable dt = func.GetData(sql);
                    if (dt.Rows.Count > 0)
                    {
                        // The DataTable itself is passed to SetResponse, so the rows form the
                        // response body. An empty result answers 201 rather than an error.
                        SetResponse(dt, "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);

                    }
                    else
                    {
                        SetResponse("No record found", "201");
                        API_LOG(forrequest, content, "No record", MyIpaddress);
                        return;
                    }

                }





            }
            #endregion
        }
        catch (Exception ex)
        {

            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

}
