/*
 * Serves a JSON web API from an ASP.NET page, where each handler covers one call-centre operation:
 * adding, changing or deleting an extension, setting or clearing DNC flags, putting an agent into
 * Idle, scheduling a follow-up, or starting a manual or PD dial. Every handler reads the raw
 * request body and, when it is not empty, deserializes it with Newtonsoft.Json into its own
 * request class. It then logs it through API_LOG and checks AuthKey before any SQL runs. Data
 * moves through the shared func helper against extension, agent, process and campaign tables,
 * whose names are built from a process id. Results go back through SetResponse as a message and
 * code, and any exception is logged and reported with code "400". The forrequest and MyIpaddress
 * members feed each log entry.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

public partial class external_api_json1 : System.Web.UI.Page
{
    /// <summary>
    /// Registers a new extension row after checking the auth key, the optional Computer_Name and
    /// that ExtNo is not already in Admin_Extention_Master. An empty body produces no response at
    /// all, because nothing runs outside the jsonData != "" branch.
    /// </summary>
    public void ADD_EXT()
    {
        // Declared outside the try so the catch block can still log whatever body was read before
        // the failure.
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_EXT_ADD>(jsonData);
                    // The request is logged before authentication, so rejected calls also leave a
                    // "Request" entry.
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);
                    
                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    // Computer_Name is optional here: null or empty skips validation, and the
                    // empty value is still written into the insert below.
                    if (objAssign.Computer_Name != null && objAssign.Computer_Name != "")
                    {
                        if (!ValidateIPv4(objAssign.Computer_Name))
                        {
                            SetResponse("Computer_Name is not valid !!", "1003");
                            return;
                        }
                    }

                    // The empty and null cases both answer 1008 and then fall out of the if/else
                    // chain without an explicit return.
                    if(objAssign.ExtNo=="")
                    {
                        SetResponse("ExtNo value Required", "1008");
                    }

                    else  if (objAssign.ExtNo == null)
                        {
                        SetResponse("ExtNo value Required", "1008");
                    }
                    else
                    {
                        // EscapeSqlText doubles quotes and turns null into "", so an ExtNo such as
                        // 10'1 is matched and stored as 10''1 in the SQL text.
                        string _windowsUserName = EscapeSqlText(objAssign.ExtNo);

                        // The code treats an empty scalar result as "no such extension", and any
                        // other value means the number is taken.
                        string chkUserNameExt = func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No='" + _windowsUserName + "'");
                        if (chkUserNameExt != "")
                        {
                            SetResponse("Extention No Already Exists", "2005");
                            return;
                        }


                        // Only Extention_No and Computer_Name come from the request. Every other
                        // column gets a fixed starting value, with Last_Call_Save_Time set to the
                        // database server's GETDATE().
                        func.ExecuteCommand("insert into Admin_Extention_Master(Extention_No, Computer_Name, pid, Last_Call_Save_Time, PBX_IP, pbx_command, did_no, SrNo, Group_Id, No_CRM, App_Agent) " +
                            "values('" + _windowsUserName + "', '" + objAssign.Computer_Name + "', 0, GETDATE(), 0, '', '', 0, 0, 0, 0)");
                        // The response is set before the success log, so a failure inside API_LOG
                        // would send the catch block's 400 over the 200.
                        SetResponse("Success", "200");
                        API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Changes the Computer_Name of an existing extension. Unlike ADD_EXT, both ExtNo and
    /// Computer_Name are required, and the extension must already exist.
    /// </summary>
    public void MODIFY_EXT()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_EXT_MODIFY>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    // Fields are checked in a fixed order, ExtNo first and then Computer_Name, and
                    // only the first failing field is reported.
                    if (objAssign.ExtNo == "")
                    {
                        SetResponse("ExtNo value Required", "1008");
                    }
                    else if (objAssign.ExtNo == null)
                    {
                        SetResponse("ExtNo value Required", "1008");
                    }
                    else if (objAssign.Computer_Name == "")
                    {
                        SetResponse("Computer_Name value Required", "1041");
                    }
                    else if (objAssign.Computer_Name == null)
                    {
                        SetResponse("Computer_Name value Required", "1041");
                    }
                    else
                    {
                        // The IPv4 check runs only after both required fields are present, so an
                        // empty Computer_Name reports 1041 rather than 1003.
                        if (!ValidateIPv4(objAssign.Computer_Name))
                        {
                            SetResponse("Computer_Name is not valid !!", "1003");
                            return;
                        }

                        string _windowsUserName = objAssign.ExtNo.Replace("'", "''");

                        string chkUserNameExt = func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No='" + _windowsUserName + "'");
                        // Here an empty result means the extension is missing, which is the
                        // opposite test from ADD_EXT. Both messages reuse code 2005.
                        if (chkUserNameExt == "")
                        {
                            SetResponse("Invalid Extention_No or Extention_No does not exists", "2005");
                            return;
                        }


                        // Updates by Extention_No only. Because the existence check came first,
                        // the 200 reply means a matching row was present.
                        func.ExecuteCommand("Update Admin_Extention_Master set Computer_Name='" + objAssign.Computer_Name + "' where Extention_No='" + _windowsUserName + "'");
                        SetResponse("Success", "200");
                        API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Removes an extension row after the same auth and ExtNo checks, refusing numbers that are not
    /// found.
    /// </summary>
    public void DELETE_EXT()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_DELETE_EXT>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    if (objAssign.ExtNo == "")
                    {
                        SetResponse("ExtNo value Required", "1008");
                    }
                    else if (objAssign.ExtNo == null)
                    {
                        SetResponse("ExtNo value Required", "1008");
                    }
                    else
                    {
                        string _windowsUserName = objAssign.ExtNo.Replace("'", "''");

                        string chkUserNameExt = func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No='" + _windowsUserName + "'");
                        if (chkUserNameExt == "")
                        {
                            SetResponse("Invalid Extention_No", "2005");
                            return;
                        }


                        // Deletes every row whose Extention_No equals the escaped value, so
                        // duplicate rows with the same number would all be removed.
                        func.ExecuteCommand("Delete from Admin_Extention_Master where Extention_No='" + _windowsUserName + "'");
                        SetResponse("Success", "200");
                        API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Marks one or more comma-separated phone numbers as DNC in every process's master table. All
    /// numbers are validated before any update runs, so one bad entry stops the whole batch.
    /// </summary>
    void ADDDNC()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    // The pattern matches any single digit anywhere in the text. The "numeric"
                    // check below therefore passes for a value such as 98a, as long as it holds
                    // one digit.
                    System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex("[\\d]");
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_ADDDNC>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    // ToString is called on PhoneNO directly, so a missing PhoneNO throws here and
                    // ends in the catch block with code 400 instead of 1020.
                    if (string.IsNullOrEmpty(objAssign.PhoneNO.ToString()))
                    {
                        SetResponse("PhoneNo Required", "1020");
                    }
                    else
                    {
                        // Only the whole string is trimmed before splitting. With "111, 222" the
                        // second entry is " 222" while it is validated, and it is trimmed later in
                        // the UPDATE.
                        string[] _phoneNos = objAssign.PhoneNO.Trim().Split(',');
                        for (int i = 0; i < _phoneNos.Length; i++)
                        {
                            if (!func.IsPhoneNo(_phoneNos[i].ToString()))
                            {
                                SetResponse("invalid phone number.", "1022");
                                return;
                            }
                            if (!rg.IsMatch(_phoneNos[i].ToString()))
                            {
                                SetResponse("Phone Number should be numeric", "1022");
                                return;
                            }
                        }

                        int k = 0;


                        // Each pid in the process table names its own process_{pid}_master table,
                        // so the same numbers are flagged in every process.
                        System.Data.DataTable dt = func.GetData("SELECT pid FROM process");
                        if (dt.Rows.Count > 0)
                        {
                            // The number of UPDATE statements is processes × numbers. For example,
                            // 3 process rows and 2 phone numbers run 6 updates.
                            for (k = 0; k <= dt.Rows.Count - 1; k++)
                            {
                                string pid = dt.Rows[k]["pid"].ToString();
                                for (int z = 0; z < _phoneNos.Length; z++)
                                {
                                    // Sets both IsDNC and SAN_DNC to 1. Numbers that are not
                                    // present in a given process table simply match no rows.
                                    func.ExecuteCommand("UPDATE  process_" + pid + "_master  SET IsDNC=1,SAN_DNC=1  WHERE Phone_No='" + EscapeSqlText(Convert.ToString(_phoneNos[z].Trim())) + "'");
                                }
                            }

                            // No success response is written when the process table is empty,
                            // because this call sits inside the Rows.Count > 0 branch. The input
                            // string is joined directly to "NUMBERS" with no space between them.
                            SetResponse(objAssign.PhoneNO + "NUMBERS Inserted Successfully", "200");
                            API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Clears the DNC flags for comma-separated numbers in every process master table. It mirrors
    /// ADDDNC step for step, except that the flags are set to 0.
    /// </summary>
    void DELETEDNC()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_DELETEDNC>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    // The digit pattern is built after the auth check here. Its behaviour matches
                    // ADDDNC: one digit anywhere satisfies it.
                    System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex("[\\d]");
                    if (string.IsNullOrEmpty(objAssign.PhoneNO.ToString()))
                    {
                        SetResponse("PhoneNo Required", "1020");
                    }
                    else
                    {
                        // Trim applies to the whole list only. Each entry is trimmed again when it
                        // is placed into the UPDATE.
                        string[] _phoneNos = objAssign.PhoneNO.Trim().Split(',');
                        for (int i = 0; i < _phoneNos.Length; i++)
                        {
                            if (!func.IsPhoneNo(_phoneNos[i].ToString()))
                            {
                                SetResponse("invalid phone number.", "1022");
                                return;
                            }
                            if (!rg.IsMatch(_phoneNos[i].ToString()))
                            {
                                SetResponse("Phone Number should be numeric", "1022");
                                return;
                            }
                        }

                        int k = 0;
                        System.Data.DataTable dt = func.GetData("SELECT pid FROM process");
                        if (dt.Rows.Count > 0)
                        {
                            for (k = 0; k <= dt.Rows.Count - 1; k++)
                            {
                                string pid = dt.Rows[k]["pid"].ToString();
                                for (int z = 0; z < _phoneNos.Length; z++)
                                {
                                    // Writes IsDNC=0 and SAN_DNC=0 for each pid and number pair,
                                    // so a number that is absent from a process table leaves that
                                    // table unchanged.
                                    func.ExecuteCommand("UPDATE process_" + pid + "_master SET IsDNC=0,SAN_DNC=0 WHERE Phone_No='" + EscapeSqlText(Convert.ToString(_phoneNos[z].Trim())) + "'");
                                }
                            }
                            // The success text reads "Inserted" even for this clearing call, and
                            // it is only sent when at least one process row exists.
                            SetResponse(objAssign.PhoneNO + "NUMBERS Inserted Successfully", "200");
                            API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Puts an agent's extension into the Idle CRM state through the UpdateCRMState procedure. The
    /// agent can be identified by ExtNo, by AgentName or by both, and missing parts are filled in
    /// from Admin_Extention_Master.
    /// </summary>
    public void AGENT_IDLE()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_AGENT_IDLE>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    // Only null counts as missing here, so an empty string for either field passes
                    // this check and is left to the later lookups.
                    if (objAssign.ExtNo == null && objAssign.AgentName == null)
                    {
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    }
                    else
                    {

                        // When both identifiers are given they must belong to the same row, and
                        // that check runs before GetExtNo.
                        if (objAssign.AgentName != null && objAssign.ExtNo != null)
                        {
                            int Chk_count = func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + EscapeSqlText(objAssign.AgentName) + "' AND Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                            if (Chk_count <= 0)
                            {
                                SetResponse("ExtNo or Agent Name combination not match", "1013");
                                return;
                            }
                        }

                        if (!GetExtNo(objAssign.ExtNo, objAssign.AgentName))
                        {
                            SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                            return;
                        }

                        // A null AgentName becomes "" so it can still be passed as a quoted
                        // argument to the procedure.
                        string _agentName = objAssign.AgentName == null ? "" : objAssign.AgentName;

                        string _proces_id = string.Empty;
                        string _campaign_Id = string.Empty;
                        string _Extention_No = string.Empty;

                        // When ExtNo was omitted it is looked up from the agent name, and every
                        // query after this line keys on the resulting extension.
                        objAssign.ExtNo = objAssign.ExtNo ?? func.ExecuteScalarString("select Extention_No from Admin_Extention_Master where Agent_Name='" + EscapeSqlText(objAssign.AgentName) + "'");
                        _proces_id = func.ExecuteScalarString("select pid from Admin_Extention_Master where Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                        _campaign_Id = func.ExecuteScalarString("select Campaign_Id from Admin_Extention_Master where Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                        // Adds an Agent_Name filter only when a name was supplied, so the
                        // extension passed on is the one matching both values.
                        _Extention_No = func.ExecuteScalarString("select  Extention_No from Admin_Extention_Master where Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'" + (objAssign.AgentName == null ? "" : " and Agent_Name='" + EscapeSqlText(objAssign.AgentName) + "'"));
                        // Campaign_Id may hold a comma-separated list, and only its first entry is
                        // used. For example, "5,7" becomes campaign 5.
                        string[] cmpid = _campaign_Id.Split(',');
                        // The arguments are positional. The state, extension and agent name are
                        // quoted, while the pid and campaign id are placed unquoted, as numbers.
                        func.ExecuteCommand("UpdateCRMState 'Idle','" + _Extention_No + "','','','" + _agentName.Replace("'", "''") + "'," + _proces_id + "," + cmpid[0].ToString() + ",'',0,''");
                        SetResponse("Success", "200");
                        API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Schedules a follow-up for a customer's phone number in a process and closes the current
    /// call. It validates the request fields and then resolves the agent, disposition, customer and
    /// campaign mapping. Next it updates the mapping row with the callback time and finishes by
    /// calling DisposeCall with "Close".
    /// </summary>
    public void SETFOLLOWUP()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_SETFOLLOWUP>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    // The required-field checks run as one if/else chain, so only the first
                    // failure is reported, in this order: Pid, numeric Pid, AgentName, PhoneNo,
                    // phone format, Disposition.
                    if (string.IsNullOrEmpty(objAssign.Pid))
                    {
                        SetResponse("Process Id Required", "1001");
                    }
                    else if (func.StringToInt((objAssign.Pid.ToString())) <= 0)
                    {
                        SetResponse("Process Id should be numeric and greater than zero Required !!", "1003");
                    }
                    else if (string.IsNullOrEmpty(objAssign.AgentName))
                    {
                        SetResponse("AgentName Required", "1006");
                    }
                    else if (string.IsNullOrEmpty(objAssign.PhoneNo))
                    {
                        SetResponse("PhoneNo Required", "1020");
                    }
                    else if (!func.IsPhoneNo(Convert.ToString(objAssign.PhoneNo)))
                    {
                        SetResponse("Invalid Phone No.", "1022");
                    }
                    else if (string.IsNullOrEmpty(objAssign.Disposition))
                    {
                        SetResponse("Disposition Required", "1026");
                    }
                    else
                    {
                        // Re-forms the pid from its parsed integer so that every table name below
                        // is built from that value rather than the raw input text.
                        string _pid = func.StringToInt(objAssign.Pid.ToString()).ToString();
                        // The selected PID itself is used as the scalar, and a result of 0 is
                        // treated as an unknown process.
                        int Count_Pid = func.ExecuteScalar("SELECT PID FROM process WHERE PID='" + _pid + "'");
                        if (Count_Pid == 0)
                        {
                            SetResponse("Invalid Process ID", "2003");
                        }
                        else
                        {
                            string _agentId = string.Empty;
                            string _Campaign_Id = string.Empty;
                            string _Extention_No = string.Empty;

                            // Only enabled agents (Disable='0') qualify. If several rows match the
                            // name, only the first row's extension, name and campaign are used.
                            DataTable dtAgentVal = func.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Agent_Name='" + EscapeSqlText(objAssign.AgentName) + "'");
                            if (dtAgentVal.Rows.Count > 0)
                            {
                                _Extention_No = dtAgentVal.Rows[0]["ExtentionNo"].ToString();
                                _agentId = dtAgentVal.Rows[0]["Agent_Name"].ToString();
                                _Campaign_Id = dtAgentVal.Rows[0]["campaign_id"].ToString();
                            }
                            else
                            {
                                SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                                return;
                            }
                            string _disposition = objAssign.Disposition.ToString();
                            // The disposition must be listed in CallStatus for this same process.
                            // Otherwise the call is refused with 1047.
                            string Chk_Disposition = func.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + _pid + "'   AND Call_Status='" + _disposition.Replace("'", "''") + "'");
                            if (Chk_Disposition == "")
                            {
                                SetResponse(" Invalid Disposition Name", "1047");
                                return;
                            }


                            // The customer is found by exact Phone_No in this process's master
                            // table, and its Master_Id becomes the key for the campaign mapping.
                            string _customerId = func.ExecuteScalarString("SELECT Master_Id FROM process_" + _pid + "_master WHERE Phone_No='" + EscapeSqlText(objAssign.PhoneNo) + "'");

                            if (_customerId == "")
                            {
                                SetResponse("Invalid Phone No.", "1022");
                                return;
                            }

                            string _callBackTime = string.Empty;
                            // Trim is called on CallBackDateTime directly, so a missing value
                            // throws and is reported as 400 rather than 1041.
                            if (string.IsNullOrEmpty(objAssign.CallBackDateTime.Trim()))
                            {
                                SetResponse("Followup Date/hour/mins cannot be empty", "1041");
                                return;
                            }
                            else
                            {
                                _callBackTime = objAssign.CallBackDateTime;
                                if (!CheckDate(_callBackTime))
                                {
                                    SetResponse("Invalid Date Time", "1058");
                                    return;
                                }
                                else
                                {
                                    DateTime dtCurrDate = System.DateTime.Now;
                                    // The callback must be strictly later than the web server's
                                    // local time. A value equal to the current time is treated as
                                    // past.
                                    DateTime dtCallback = ConvertToDateTime(_callBackTime);
                                    if (dtCurrDate >= dtCallback)
                                    {
                                        SetResponse("Followup Date cannot be past date", "1062");
                                        return;
                                    }
                                }
                            }

                            // The pid is placed unquoted here, which relies on the StringToInt
                            // normalization above.
                            string _Primary_Key_Field = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + _pid);
                            string _primaryKey = string.Empty;
                            if (_Primary_Key_Field != "")
                            {
                                _primaryKey = _Primary_Key_Field.ToString();
                            }
                            else
                            {
                                // This fallback runs only when the process has no
                                // Primary_Key_Field. By this point the same phone checks have
                                // already passed earlier in the chain.
                                if (string.IsNullOrEmpty(objAssign.PhoneNo.Trim()))
                                {
                                    SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025");
                                    return;
                                }
                                if (!func.IsPhoneNo(Convert.ToString(objAssign.PhoneNo)))
                                {
                                    SetResponse("Invalid Phone No.", "1022");
                                    return;
                                }
                                // Keeps the last 10 characters of the number. For example,
                                // "919876543210" has length 12, so the substring starts at 2 and
                                // gives "9876543210".
                                _primaryKey = func.SubString(objAssign.PhoneNo.ToString(), objAssign.PhoneNo.ToString().Length - 10, 10);
                                _Primary_Key_Field = "Phone_No";
                            }

                            // The mapping row must already exist for this customer and the
                            // request's Cid. The agent's own campaign is not used in this check.
                            if (func.ExecuteScalar("SELECT COUNT(*) FROM Campaign_" + _pid + "_Mapping WHERE Customer_Id='" + EscapeSqlText(_customerId) + "' AND Campaign_ID='" + EscapeSqlText(Convert.ToString(objAssign.Cid)) + "'") <= 0)
                            {
                                SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                                return;
                            }
                            // Sets the agent, disposition and Call_Again_Time, resets Dialed to 0
                            // and sets Map_To_Agent to 1. The Customer_Id assignment writes back
                            // the same value used in the WHERE clause.
                            func.ExecuteCommand("UPDATE Campaign_" + _pid + "_Mapping SET" +
                                " Agent_Id='" + _agentId.Replace("'", "''") + "',Customer_Id='" + EscapeSqlText(_customerId) + "',Disposition='" + _disposition.Replace("'", "''") + "'," +
                                "Call_Again_Time='" + EscapeSqlText(_callBackTime) + "',Dialed=0,Map_To_Agent=1 WHERE Customer_Id='" + EscapeSqlText(_customerId) + "' AND Campaign_ID='" + EscapeSqlText(Convert.ToString(objAssign.Cid)) + "'");

                            // Receives the agent's campaign from Admin_Agent_Master, not the
                            // request's Cid, along with the primary key field and value resolved
                            // above.
                            DisposeCall(_pid, "", objAssign.Disposition, _Campaign_Id, _Primary_Key_Field, _primaryKey, "Close", objAssign.ExtNo, objAssign.PhoneNo);
                            SetResponse("Call Closed", "200");
                            API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Prepares a manual dial from an extension. It checks the auth key, the inputs, agent login,
    /// emp_code status and the Idle state. Then it makes sure the number exists in the extension's
    /// process master, creating it with a campaign mapping when needed, and finally flags the
    /// extension for a manual call.
    /// </summary>
    public void MANUALDIAL()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_MANUALDIAL>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    string _campaign_Id = string.Empty;
                    string _proces_id = string.Empty;
                    // Unlike the other handlers, an auth failure does not return. It relies on the
                    // else-if chain to skip the remaining steps.
                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                    }
                    else if ((objAssign.PhoneNo == null || objAssign.PhoneNo.ToString() == "") || (objAssign.emp_code.ToString() == "" || objAssign.emp_code.ToString() == null))
                    {
                        SetResponse("PhoneNo/emp code Required", "1006");
                    }
                    else if (!func.IsPhoneNo(Convert.ToString(objAssign.PhoneNo)))
                    {
                        SetResponse("Invalid Phone No.", "1022");
                    }
                    else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'") == "")
                    {
                        SetResponse("Agent not login on this extention !!", "1024");
                    }
                    else if (func.ExecuteScalarString("SELECT Disable FROM Admin_Agent_Master WHERE emp_code ='" + EscapeSqlText(objAssign.emp_code.ToString().Trim()) + "'") == "True")
                    {
                        SetResponse("emp code '" + objAssign.emp_code.ToString() + "' is not a Active User, Please Contact Administrator", "1054");
                    }
                    else
                    {
                        // The extension must currently be in CRM_State 'Idle', and a result of 0
                        // or below stops the dial with 1059.
                        if (func.ExecuteScalar("SELECT 1 from Admin_Extention_Master where Extention_no ='" + EscapeSqlText(objAssign.ExtNo) + "' and CRM_State = 'Idle'") <= 0)
                        {
                            SetResponse("Requested Agent is not in IDLE state", "1059");
                            return;
                        }

                        if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'").ToUpper() == "BREAK")
                        {
                            SetResponse("Your Extention is on break !!", "1029");
                            return;
                        }


                        // The process and campaign come from the extension's ACD campaign rather
                        // than from the agent record, and only the first row is used.
                        System.Data.DataTable dt = func.GetData("SELECT CM.Campaign_Id,Process_ID FROM Extention_ACD EA JOIN Campaign_Master CM ON EA.Campaign_Id=CM.Campaign_Id" +
                            " WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                        if (dt.Rows.Count <= 0)
                        {
                            SetResponse("Process Id or Campaign Id not found against this extention no", "1004");
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(objAssign.capture_ticket_id) && func.ExecuteScalar("SELECT 1 FROM Process_master where Field_Name='capture_ticket_id'") < 0)
                            {
                                SetResponse("capture_ticket_id field not exist in process !!", "1030");
                                return;
                            }

                            _campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                            _proces_id = dt.Rows[0]["Process_ID"].ToString();

                            string uniqueId = "";
                            if (objAssign.SAN_Unique_Id != null && objAssign.SAN_Unique_Id.ToString() != "")
                            {
                                uniqueId = objAssign.SAN_Unique_Id;
                            }
                            else
                            {
                                System.DateTime dt1 = System.DateTime.Now;
                                uniqueId = dt1.ToString("yyyyMMdd-HHmmss-ffff");
                            }
                            string phone_no = objAssign.PhoneNo.ToString();
                            string phoneNoSql = EscapeSqlText(phone_no);
                            // The number is looked up by exact Phone_No. If it exists, only its
                            // capture_ticket_id may change. Otherwise a new customer record is
                            // created below.
                            int insExist = func.ExecuteScalar("SELECT 1 FROM Process_" + _proces_id + "_Master WHERE Phone_No='" + phoneNoSql + "'");
                            if (insExist > 0)
                            {
                                if (!string.IsNullOrEmpty(objAssign.capture_ticket_id))
                                {
                                    func.ExecuteCommand("UPDATE PROCESS_" + _proces_id + "_Master SET capture_ticket_id='" + EscapeSqlText(objAssign.capture_ticket_id) + "' where phone_no='" + phoneNoSql + "'");
                                }
                            }
                            else
                            {
                                System.DateTime dt1 = System.DateTime.Now;
                                // The format puts the year first, then the day, then the month, so
                                // every manual number added on the same day shares one file row.
                                string fileName = dt1.ToString("yyyyddMM") + ".ei";
                                // Reuses today's file row, updating its timestamp and clearing
                                // Mark_for_Deletion, or inserts a new one. Either branch returns
                                // the File_Id as the scalar.
                                string queryFile = " IF((SELECT Count(File_Id) FROM File_" + _proces_id + "_Master WHERE File_Name = '" + fileName + "') > 0)" +
                                           " BEGIN" +
                                           "    UPDATE File_" + _proces_id + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + fileName + "'" +
                                          "  SELECT File_Id FROM File_" + _proces_id + "_Master WHERE File_Name = '" + fileName + "'" +
                                           " END" +
                                           " " +
                                           " ELSE" +
                                           "    BEGIN " +
                                           "     INSERT INTO File_" + _proces_id + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion)" +
                                           "  VALUES('" + fileName + "',GETDATE(),1,0)" +
                                           "    SELECT Scope_Identity()" +
                                           "   END";

                                string _File_Id = func.ExecuteScalarString(queryFile);


                                // Runs as one batch. The master row is inserted first, and
                                // SCOPE_IDENTITY carries its new Master_Id into the Customer_Id of
                                // the campaign mapping row.
                                string queryMaster = "DECLARE @Master_Id Int " +
                                                    " INSERT INTO Process_" + _proces_id + "_Master" +
                                                    " (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + (!string.IsNullOrEmpty(objAssign.capture_ticket_id) ? ",capture_ticket_id" : "") + ") VALUES" +
                                                    "(GETDATE(),'" + fileName + "','" + phoneNoSql + "',0" + (!string.IsNullOrEmpty(objAssign.capture_ticket_id) ? ",'" + EscapeSqlText(objAssign.capture_ticket_id) + "'" : "") + ") " +
                                                           " SELECT @Master_Id = SCOPE_IDENTITY();" +
                                                           " INSERT INTO Campaign_" + _proces_id + "_Mapping" +
                                                          " (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call, Stop_Calling,File_Id,Call_Again_PhoneNo)" +
                                                          "  Values(" + _campaign_Id + ",@Master_Id,0,0,0,0," + func.StringToInt(_File_Id) + ",'" + phoneNoSql + "')";

                                func.ExecuteScalar(queryMaster);
                            }
                            if (!string.IsNullOrEmpty(objAssign.ExtNo))
                            {
                                // Spaces are removed from the number before it is stored in
                                // API_NO. For example, "98 765 43210" is stored as "9876543210".
                                func.ExecuteCommand("update Admin_Extention_Master set API_NO='" + EscapeSqlText(phone_no.Replace(" ", "")) + "',State='Manual' where Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                            }

                            // The CRM unique id is optional and is stored on the extension only
                            // when it is non-empty.
                            if (objAssign.CRM_UNIQUE_ID != null && objAssign.CRM_UNIQUE_ID != "")
                            {
                                func.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + objAssign.CRM_UNIQUE_ID.ToString().Replace("'", "''") + "' WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                            }

                            SetResponse("Success", "200");
                            API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Starts a dial for a named agent on an extension by calling UpdateCRMState with the 'Manual'
    /// state and the 'OUT' direction. The process and campaign are taken from the agent's record,
    /// and each failed check returns at once with its own code.
    /// </summary>
    public void PDDIAL()
    {
        string jsonData = "";
        try
        {
            ResponseMessage responseMessage = new ResponseMessage();
            using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonData = sr.ReadToEnd();
                if (jsonData != "")
                {
                    var objAssign = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_PDDIAL>(jsonData);
                    API_LOG(forrequest, jsonData, "Request", MyIpaddress);

                    if (!CheckAuthantication(objAssign.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string _campaign_Id = string.Empty;
                    string _proces_id = string.Empty;
                    // ToString is called on AgentName directly, so a missing AgentName throws and
                    // is reported as 400 rather than 1006.
                    if ((objAssign.PhoneNo == null || objAssign.PhoneNo.ToString() == "") || (objAssign.AgentName.ToString() == "" || objAssign.AgentName.ToString() == null))
                    {
                        SetResponse("PhoneNo/Agent Name Required", "1006");
                        return;
                    }

                    if (!func.IsPhoneNo(Convert.ToString(objAssign.PhoneNo)))
                    {
                        SetResponse("Invalid Phone No.", "1022");
                        return;
                    }

                    // The active-user check keys on the trimmed agent name and answers with code
                    // LI004.
                    if (func.ExecuteScalarString("SELECT Disable FROM Admin_Agent_Master WHERE Agent_Name ='" + EscapeSqlText(objAssign.AgentName.ToString().Trim()) + "'") == "True")
                    {
                        SetResponse("Agent '" + objAssign.AgentName.ToString() + "' is not a Active User, Please Contact Administrator", "LI004");
                        return;
                    }
                    // At least one extension row for this agent must be in CRM_State 'Idle'. A
                    // count of 0 stops the dial with 1059.
                    if (func.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + EscapeSqlText(objAssign.AgentName) + "' and CRM_State = 'Idle'") <= 0)
                    {
                        SetResponse("Requested Agent is not in IDLE state", "1059");
                        return;
                    }
                    if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'") == "")
                    {
                        SetResponse("Agent not login on this extention !!", "1024");
                        return;
                    }
                    if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'").ToUpper() == "BREAK")
                    {
                        SetResponse("Your Extention is on break !!", "1029");
                        return;
                    }

                    // GetExtNo receives both identifiers and must return true before the agent's
                    // process and campaign are read.
                    if (!GetExtNo(objAssign.ExtNo, objAssign.AgentName))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }

                    // When the agent name is empty, the process and campaign stay empty, and those
                    // blank values are placed unquoted into the procedure call below.
                    if (!string.IsNullOrEmpty(objAssign.AgentName))
                    {
                        // Only enabled agents (Disable='0') are considered, and the first matching
                        // row supplies the pid and Campaign_Id.
                        DataTable dtAgentVal = func.GetData("select pid,Campaign_Id from Admin_Agent_Master where Disable='0'and Agent_Name='" + EscapeSqlText(objAssign.AgentName.Trim()) + "'");
                        if (dtAgentVal.Rows.Count > 0)
                        {
                            _campaign_Id = dtAgentVal.Rows[0]["Campaign_Id"].ToString();
                            _proces_id = dtAgentVal.Rows[0]["pid"].ToString();
                        }
                        else
                        {
                            SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004");
                            return;
                        }
                    }

                    if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'") == "")
                    {
                        SetResponse("Agent not login on this extention !!", "1024");
                        return;
                    }
                    if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'").ToUpper() == "BREAK")
                    {
                        SetResponse("Your Extention is on break !!", "1029");
                        return;
                    }

                    // A caller-supplied SAN_Unique_Id is used when present. Otherwise a timestamp
                    // id in the form yyyyMMdd-HHmmss-ffff is built from local time.
                    string uniqueId = "";
                    if (objAssign.SAN_Unique_Id != null && objAssign.SAN_Unique_Id.ToString() != "")
                    {
                        uniqueId = objAssign.SAN_Unique_Id;
                    }
                    else
                    {
                        System.DateTime dt1 = System.DateTime.Now;
                        uniqueId = dt1.ToString("yyyyMMdd-HHmmss-ffff");
                    }
                    string _PhoneNo = objAssign.PhoneNo.ToString();
                    // Passes the extension, phone number and unique id as quoted text, the process
                    // and campaign ids unquoted, and 'OUT' as the final argument.
                    func.ExecuteCommand("UpdateCRMState 'Manual','" + EscapeSqlText(objAssign.ExtNo) + "','" + EscapeSqlText(_PhoneNo) + "','" + uniqueId.Replace("'", "''") + "',''," + _proces_id + "," + _campaign_Id + ",'',0,'OUT'");

                    // The CRM unique id is optional and is written to the extension row only when
                    // it is supplied.
                    if (objAssign.CRM_UNIQUE_ID != null && objAssign.CRM_UNIQUE_ID != "")
                    {
                        func.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + objAssign.CRM_UNIQUE_ID.ToString().Replace("'", "''") + "' WHERE Extention_No='" + EscapeSqlText(objAssign.ExtNo) + "'");
                    }

                    SetResponse("Success", "200");
                    API_LOG(forrequest, jsonData, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, jsonData, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Makes a value usable inside a single-quoted SQL literal by doubling each quote, for example
    /// O'Neil becomes O''Neil. A null value becomes "", so lookups on a missing field compare
    /// against an empty string.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}
