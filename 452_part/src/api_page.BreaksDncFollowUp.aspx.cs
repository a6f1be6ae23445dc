/*
 * Handles JSON requests for agent, campaign and break operations: listing an agent's breaks per
 * campaign, closing a call with an optional follow-up time, setting or clearing a do-not-call mark
 * on numbers, creating, renaming and unlinking breaks, listing a process's breaks, and putting an
 * agent on break. Each handler reads the whole request stream, deserializes it into its own
 * request class, checks fields in a fixed order, and stops at the first failure after passing
 * SetResponse a message and a code. All database work goes through FunctionClassObj with SQL built
 * by string concatenation, and most text values have their single quotes doubled. Handlers first
 * resolve names to ids (process name to pid, agent name to user id, Emp_Code to agent row, break
 * name to Break_Id) and then use those ids in later statements, so the order of lookups matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using Newtonsoft.Json;

public partial class API_PAGE : System.Web.UI.Page
{

    /// <summary>
    /// Treats Time as milliseconds counted from the 1970 epoch built below and returns that moment
    /// as text. Double.Parse uses the current culture and throws on empty or non-numeric input.
    /// Example: "90000" becomes a TimeSpan of 90 seconds, so the result is 00:01:30 on the epoch
    /// day, formatted by DateTime.ToString under the current culture.
    /// </summary>
    public string ConvertMiliSecondTotime(string Time)
    {
        double millisecond = Double.Parse(Time);

        TimeSpan ts = TimeSpan.FromMilliseconds(millisecond);
        // The epoch DateTime has unspecified Kind, so no time-zone shift is applied; the
        // milliseconds are simply added.
        DateTime time = new DateTime(1970, 1, 1) + ts;
        return time.ToString();
    }
   
    /// <summary>
    /// Returns the Break_Name column of every row that sp_GetAgentStatusCampaignWise yields for one
    /// campaign and one agent. Campaign_ID is checked before agent_Name. The agent name is then
    /// turned into a user_id through user_master, and the stored procedure runs only after that id
    /// is found. An empty request body falls through without any SetResponse call.
    /// </summary>
    public void Agent_Status_CampaignWise()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        // The using block disposes the reader. ReadToEnd takes the whole body at once, and the
        // JSON is parsed from that single string.
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            // Every following step sits inside this check, so an empty body produces no response
            // from this method.
            if (I_Value != "")
            {
                // Json.NET matches JSON keys to properties without regard to case by default. A
                // missing key leaves its property null, and the empty checks below catch that.
                CLS_get_Agent_Sts_CampWise ObjSetCallBack = (CLS_get_Agent_Sts_CampWise)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_Agent_Sts_CampWise));
              
                if (string.IsNullOrEmpty(ObjSetCallBack.Campaign_ID))
                {
                    SetResponse<string>("Campaign ID Required.", "1002");
                    return;
                }
                if (string.IsNullOrEmpty(ObjSetCallBack.agent_Name))
                {
                    SetResponse<string>("Agent Name Required.", "1006");
                    return;
                }
                else
                {
                    // Doubling single quotes keeps a name that contains an apostrophe inside the
                    // SQL literal. If the lookup finds nothing, the empty result is reported as an
                    // unknown agent with code 1010.
                    string User_ID = FunctionClassObj.ExecuteScalarString("select user_id from user_master where user_name='"+ ObjSetCallBack.agent_Name.Replace("'", "''") + "'");
                    if (string.IsNullOrEmpty(User_ID))
                    {
                        SetResponse<string>("Agent does not exists", "1010");
                        return;
                    }
     
                    // The procedure takes four arguments: campaign id, user id and two empty
                    // strings. User_ID comes from the database, so it is inserted without quote
                    // doubling.
                    DataTable dtt = FunctionClassObj.GetData("Exec sp_GetAgentStatusCampaignWise '" + ObjSetCallBack.Campaign_ID.Replace("'", "''") + "','" + User_ID + "','',''");
                    List<string> outData = new List<string>();
                    // Zero rows is reported as code 1034 instead of an empty success list.
                    if (dtt.Rows.Count > 0)
                    {

                        for (int i = 0; i < dtt.Rows.Count; i++)
                        {
                            // Names are added in the order the procedure returns the rows, and
                            // duplicate names are kept.
                            outData.Add(dtt.Rows[i]["Break_Name"].ToString());
                        }
                        // This overload receives the list of names, with "Success" in the code
                        // position.
                        SetResponse<string>(outData, "Success");
                    }
                    else
                    {
                        SetResponse<string>("No agent found", "1034");
                    }

                }

            }
        }

    }

 

    /// <summary>
    /// Closes a call for one customer phone number. It validates the request, resolves the process,
    /// agent, disposition and customer, optionally checks a follow-up time, rewrites the customer's
    /// campaign mapping row and then calls DisposeCall. Each failure returns its own code and
    /// echoes refno. The order matters: ProcessId must be known before the per-process master table
    /// can be queried, and the agent's CampaignId must be known before the mapping update.
    /// </summary>
    public void SETFOLLOWUP()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_SETFOLLOWUP ObjSetCallBack = (CLS_get_SETFOLLOWUP)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_SETFOLLOWUP));

                DataTable dtTemp = new DataTable();
                string ExtNo = string.Empty;
                string AgentName = string.Empty;
                string CampaignId = string.Empty;

                // The checks form an if/else-if ladder, so only the first failing field produces a
                // message, and the lookups in the final else run only when every check passes.
                if (string.IsNullOrEmpty(ObjSetCallBack.process_crm_id))
                {
                    SetResponse<string>("Process Id Required", "1001", ObjSetCallBack.refno);
                }
                else if (FunctionClassObj.StringToInt(ObjSetCallBack.process_crm_id.ToString()) <= 0)
                    {
                        SetResponse<string>("Process Id should be numeric and greater than zero Required !!", "1003", ObjSetCallBack.refno);
                    }
                    else if (string.IsNullOrEmpty(ObjSetCallBack.process_crm_id))
                    {
                        SetResponse<string>("AgentName Required", "1006", ObjSetCallBack.refno);
                    }
                    else if (string.IsNullOrEmpty(ObjSetCallBack.mobile_number))
                    {
                        SetResponse<string>("PhoneNo Required", "1020", ObjSetCallBack.refno);
                    }
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(ObjSetCallBack.mobile_number)))
                    {
                        SetResponse<string>("Invalid Phone No.", "1022", ObjSetCallBack.refno);
                    }
                    else if (string.IsNullOrEmpty(ObjSetCallBack.disposition))
                    {
                        SetResponse<string>("Disposition Required", "1026", ObjSetCallBack.refno);
                    }
                    else
                    {


                        // The PID is read back from process using the caller's id, and a result of
                        // 0 is treated as a missing process (2003). From here on, ProcessId holds
                        // the database value rather than the raw request text.
                        int aCustID = FunctionClassObj.ExecuteScalar("SELECT PID FROM process WHERE PID='" + ObjSetCallBack.process_crm_id.Replace("'", "''") + "'");
                        if (aCustID == 0)
                        {
                            SetResponse<string>("Invalid Process ID", "2003", ObjSetCallBack.refno);
                            return;
                        }
                        string ProcessId = aCustID.ToString();
                        // agent_id is matched to Emp_Code among enabled agents (Disable='0'). A
                        // null agent_id becomes an empty string, which matches only an agent with
                        // an empty Emp_Code. When several rows share a code, only the first is
                        // used.
                        dtTemp = FunctionClassObj.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Emp_Code='" + (ObjSetCallBack.agent_id ?? "").Replace("'", "''") + "'");
                        if (dtTemp.Rows.Count > 0)
                        {
                            ExtNo = dtTemp.Rows[0]["ExtentionNo"].ToString();
                            AgentName = dtTemp.Rows[0]["Agent_Name"].ToString();
                            CampaignId = dtTemp.Rows[0]["campaign_id"].ToString();
                        }
                        else
                        {
                            SetResponse<string>("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", ObjSetCallBack.refno);
                            return;
                        }

                        // Disp keeps the disposition text as sent; it is used both for the
                        // CallStatus check and for the mapping update.
                        string Disp = ObjSetCallBack.disposition.ToString();
                        // The disposition must be one of the Call_Status values set for this
                        // process. The query returns that same text, so an empty result means no
                        // match (1047).
                        string Status = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + ObjSetCallBack.process_crm_id.Replace("'", "''") + "'" + "   AND Call_Status='" + Disp.Replace("'", "''") + "'");
                        if (Status == "")
                        {
                            SetResponse<string>(" Invalid Disposition Name", "1047", ObjSetCallBack.refno);
                            return;
                        }
                        // The table name is built from the numeric ProcessId; for example, pid 7
                        // gives process_7_master. A phone with no customer row there gets the same
                        // 1022 code as a malformed number.
                        string Customer_Id = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM process_" + ProcessId + "_master WHERE Phone_No='" + ObjSetCallBack.mobile_number.Replace("'", "''") + "'");
                        if (Customer_Id == "")
                        {
                            SetResponse<string>("Invalid Phone No.", "1022", ObjSetCallBack.refno);
                            return;
                        }

                        string expDateTime = string.Empty;
                        // Only a set_followUp of Y, in any case, triggers the date checks. Any
                        // other value, or none, stores an empty Call_Again_Time.
                        if (!string.IsNullOrWhiteSpace(ObjSetCallBack.set_followUp) && ObjSetCallBack.set_followUp.ToUpper() == "Y")
                        {

                            // Date, hours and minutes are checked one at a time, and all three
                            // share code 1041.
                            if (string.IsNullOrWhiteSpace(ObjSetCallBack.callback_date))
                            {
                                SetResponse<string>("Followup Date/hour/mins cannot be empty", "1041", ObjSetCallBack.refno);
                                return;
                            }

                            if (string.IsNullOrWhiteSpace(ObjSetCallBack.callback_hrs))
                            {
                                SetResponse<string>("Followup Date/hour/mins cannot be empty", "1041", ObjSetCallBack.refno);
                                return;
                            }

                            if (string.IsNullOrWhiteSpace(ObjSetCallBack.callback_mins))
                            {
                                SetResponse<string>("Followup Date/hour/mins cannot be empty", "1041", ObjSetCallBack.refno);
                                return;
                            }

                            // Example: date text D, hours "14" and minutes "05" give "D 14:05".
                            // The pieces are joined exactly as sent, so the date format is
                            // whatever CheckDate and ConvertToDateTime accept.
                            expDateTime = ObjSetCallBack.callback_date + " " + ObjSetCallBack.callback_hrs + ":" + ObjSetCallBack.callback_mins;

                            if (!CheckDate(expDateTime))
                            {
                                SetResponse<string>("Invalid Date Time", "1058", ObjSetCallBack.refno);
                                return;
                            }

                            //to check expiry date greater than current date
                            DateTime C_Date = DateTime.Now;
                            DateTime E_Date = ConvertToDateTime(expDateTime);
                            // A time equal to now counts as past, so the follow-up must be
                            // strictly later than the server's local clock.
                            if (C_Date >= E_Date)
                            {

                                SetResponse<string>("Followup Date cannot be past date", "CB003", ObjSetCallBack.refno);
                                return;
                            }
                }
                        else
                        {
                            expDateTime = "";
                        }

                       
                        // ProcessId is numeric here, so it is appended without quotes. When the
                        // process names a primary key field, PKname and Primary_Key_value both
                        // carry that field name. Otherwise the phone number becomes the key under
                        // the column name Phone_No.
                        string PKname = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + ProcessId);
                        string Primary_Key_value = string.Empty;
                        if (PKname != "")
                        {
                            Primary_Key_value = PKname.ToString();
                        }
                        else
                        {
                            // This fallback checks the mobile number again, after trimming it,
                            // before using it as the key value.
                            if (string.IsNullOrEmpty(ObjSetCallBack.mobile_number.Trim()))
                            {
                                SetResponse<string>("PhoneNo or Primary Key required for SetCallBack !", "1025", ObjSetCallBack.refno);
                                return;
                            }
                            if (!FunctionClassObj.IsPhoneNo(Convert.ToString(ObjSetCallBack.mobile_number)))
                            {
                                SetResponse<string>("Invalid Phone No.", "1022", ObjSetCallBack.refno);
                                return;
                            }
                            // The start index is the length minus 10, and the length is 10. For a
                            // 12-character number the start is 2; a number shorter than 10
                            // characters gives a negative start.
                            Primary_Key_value = FunctionClassObj.SubString(ObjSetCallBack.mobile_number.ToString(), (ObjSetCallBack.mobile_number.ToString().Length - 10), 10);
                            PKname = "Phone_No";

                        }

                        // The mapping row is found by Customer_Id and the agent's CampaignId. It
                        // is reassigned to the agent name, given the disposition and follow-up
                        // time, and reset with Dialed=0 and Map_To_Agent=1. Customer_Id and
                        // CampaignId come from the database and are inserted without quote
                        // doubling. If no row matches, nothing changes and the call still goes on
                        // to DisposeCall.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + ProcessId + "_Mapping SET Agent_Id='" + AgentName.Replace("'", "''") + "',Customer_Id='" + Customer_Id + "',Disposition='" + Disp.Replace("'", "''") + "',Call_Again_Time='" + expDateTime + "',Dialed=0,Map_To_Agent=1 WHERE Customer_Id='" + Customer_Id + "' AND Campaign_ID='" + CampaignId + "'");
                       // DisposeCall receives the disposition as sent, the key column and value
                       // chosen above, and the request's endcall_type, diallerid and
                       // mobile_number. The second argument is an empty string.
                       DisposeCall(ProcessId, "", ObjSetCallBack.disposition, CampaignId, PKname, Primary_Key_value, ObjSetCallBack.endcall_type, ObjSetCallBack.diallerid, ObjSetCallBack.mobile_number);
                        SetResponse<string>("Call Closed", "EC000", ObjSetCallBack.refno);

                    }
            }

        }

    }

    /// <summary>
    /// Sets the do-not-call mark on one or more comma-separated numbers by setting IsDNC and
    /// SAN_DNC to 1 in every process's master table. All numbers are validated before any update
    /// runs, so one bad entry stops the whole batch. phone_number.ToString() is called before the
    /// empty check, so a missing phone_number throws instead of producing 1020.
    /// </summary>
    private void ADDDNC()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                // The pattern [\d] matches when at least one digit appears anywhere in an entry,
                // so it rejects only entries with no digits. It runs after IsPhoneNo.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[\\d]");

                CLS_get_ADDDNC CLSObj = (CLS_get_ADDDNC)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_ADDDNC));

                if (string.IsNullOrEmpty(CLSObj.phone_number.ToString()))
                {
                    SetResponse<string>("PhoneNo Required", "1020", CLSObj.refno);
                    return;
                }
                else
                {
                    string Phone_No_Stored = CLSObj.phone_number.Trim();
                    // The whole string is trimmed before splitting but each entry is not, so "111,
                    // 222" passes " 222" to IsPhoneNo. Entries are trimmed only in the update.
                    string[] arr = Phone_No_Stored.Split(',');
                    for (int icounter = 0; icounter < arr.Length; icounter++)
                    {
                        if (!FunctionClassObj.IsPhoneNo(arr[icounter].ToString()))
                        {
                            SetResponse<string>("invalid phone number.", "DNC005", CLSObj.refno);
                            return;
                        }
                        else if (!r.IsMatch(arr[icounter].ToString()))
                        {
                            SetResponse<string>("Phone Number should be numeric", "DNC002", CLSObj.refno);
                            return;
                        }
                    }
                    int processCount1 = 0;
                    // Every pid in process gets one UPDATE per number, so P processes and N
                    // numbers run P×N statements, and rows without that Phone_No are left alone.
                    // If process has no rows, no update runs and no SetResponse call is made.
                    DataTable dt1 = FunctionClassObj.GetData("SELECT pid FROM process");
                    if (dt1.Rows.Count > 0)
                    {
                        for (processCount1 = 0; processCount1 <= dt1.Rows.Count - 1; processCount1++)
                        {
                            string Pid = dt1.Rows[processCount1]["pid"].ToString();
                            for (int icounter = 0; icounter < arr.Length; icounter++)
                            {
                                //Internal_DNC generate dynamic table name for process.
                                FunctionClassObj.ExecuteCommand("UPDATE  process_" + Pid + "_master  SET IsDNC=1,SAN_DNC=1  WHERE Phone_No='" + arr[icounter].Trim().Replace("'", "''") + "'");
                            }
                        }
                        // The reply puts the raw input directly in front of the message text, with
                        // no separator.
                        SetResponse<string>(CLSObj.phone_number + "NUMBERS Inserted Successfully", "DNC000", CLSObj.refno);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like ADDDNC, with the same validation and the same loop over every process, but clears
    /// IsDNC and SAN_DNC to 0. The success text and code DNC000 match those used for adding.
    /// </summary>
    private void DELETEDNC()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_DELETEDNC CLSObj = (CLS_get_DELETEDNC)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_DELETEDNC));
                // This is the same digit-presence test as in ADDDNC, and it also runs after
                // IsPhoneNo.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[\\d]");
                // As in ADDDNC, a missing phone_number throws in ToString before this empty check.
                if (string.IsNullOrEmpty(CLSObj.phone_number.ToString()))
                {
                    SetResponse<string>("PhoneNo Required", "1020", CLSObj.refno);
                    return;
                }
                else
                {
                    string Phone_No_Stored = CLSObj.phone_number.Trim();
                    string[] arr = Phone_No_Stored.Split(',');
                    for (int icounter = 0; icounter < arr.Length; icounter++)
                    {
                        if (!FunctionClassObj.IsPhoneNo(arr[icounter].ToString()))
                        {
                            SetResponse<string>("invalid phone number.", "DNC005", CLSObj.refno);
                            return;
                        }
                        else if (!r.IsMatch(arr[icounter].ToString()))
                        {
                            SetResponse<string>("Phone Number should be numeric", "DNC002", CLSObj.refno);
                            return;
                        }
                    }
                    int processCount1 = 0;
                    DataTable dt1 = FunctionClassObj.GetData("SELECT pid FROM process");
                    if (dt1.Rows.Count > 0)
                    {
                        for (processCount1 = 0; processCount1 <= dt1.Rows.Count - 1; processCount1++)
                        {
                            string Pid = dt1.Rows[processCount1]["pid"].ToString();
                            // Each number is trimmed and quote-doubled before being matched
                            // exactly against Phone_No.
                            for (int icounter = 0; icounter < arr.Length; icounter++)
                            {
                                //Internal_DNC generate dynamic table name for process.
                                FunctionClassObj.ExecuteCommand("UPDATE process_" + Pid + "_master SET IsDNC=0,SAN_DNC=0 WHERE Phone_No='" + arr[icounter].Trim().Replace("'", "''") + "'");
                            }
                        }
                        SetResponse<string>(CLSObj.phone_number + "NUMBERS Inserted Successfully", "DNC000", CLSObj.refno);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Creates a break in Agent_Break_Master if its name is new, and optionally links it to a
    /// process in Process_Break. Checks run in this order: operation, process name, pid lookup,
    /// break name, break time, integer parse. When the break name already exists, no row is
    /// inserted and only the process link is attempted.
    /// </summary>
    public void ADDBREAK()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_ADDBREAK CLSObj = (CLS_get_ADDBREAK)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_ADDBREAK));
                int result = 0;
                string Pid = string.Empty;

                if (string.IsNullOrEmpty(CLSObj.operation))
                {
                    SetResponse<string>("operation name should not be empty!!!", "BR002", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.Process_name))
                {
                    SetResponse<string>("Process can not be blank!!!", "1001", CLSObj.refno);
                    return;
                }
                // The previous check already returned on an empty name, so the pid lookup always
                // runs here.
                if (!string.IsNullOrEmpty(CLSObj.Process_name))
                {
                    Pid = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLSObj.Process_name.Replace("'", "''") + "'");
                }
                if (string.IsNullOrEmpty(Pid))
                {
                    SetResponse<string>("Process does not Exists!!!", "BR007", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.break_name))
                {
                    SetResponse<string>("Break Name can not be blank!!!", "BR003", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.break_time))
                {
                    SetResponse<string>("Break Time can not be blank!!!", "BR003", CLSObj.refno);
                    return;
                }
                
                // break_time must parse as a 32-bit integer ("15" passes, "15m" gives BR004), but
                // the original string is stored, not the parsed result.
                if (!Int32.TryParse(CLSObj.break_time.ToString(), out result))
                {
                    SetResponse<string>("Break Time Is not Valid", "BR004", CLSObj.refno);
                    return;
                }
    
                // The existence query returns 1 or 0, which Convert.ToBoolean maps to true or
                // false. The name is trimmed for this test but inserted untrimmed below.
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Agent_Break_Master where Break_Name='" + CLSObj.break_name.Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    if (!string.IsNullOrEmpty(CLSObj.break_time))
                    {
                        // Scope_Identity() in the same batch returns the identity value created by
                        // this insert, so bId is the new break's id for the link step.
                        string strValue = "insert into Agent_Break_Master(Break_Name,Break_Time,Add_To_Staff_Time) values ('" + CLSObj.break_name.ToString().Replace("'", "''") + "','" + CLSObj.break_time.ToString() + "','0');Select Scope_Identity();";
                        int bId = FunctionClassObj.ExecuteScalar(strValue);

                        // Only an assigned_to_process of Y, in any case, adds the Process_Break
                        // link. An existing pid and Break_Id pair is reported as BR005 and not
                        // inserted again.
                        if (!string.IsNullOrEmpty(CLSObj.assigned_to_process) && CLSObj.assigned_to_process.ToUpper() == "Y")
                        {
                            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Pid.Trim().Replace("'", "''") + "' and Break_Id='" + bId + "') select 1 else select 0")))
                            {

                                FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Pid.Trim().Replace("'", "''") + "','" + bId + "')");

                                SetResponse<string>("BREAK ADDED Successfully!!!", "BR000", CLSObj.refno);
                            }
                            else
                            {
                                SetResponse<string>("Process Break Already Exists to '" + CLSObj.Process_name + "'!!!", "BR005", CLSObj.refno);
                            }

                        }
                        else
                        {
                            SetResponse<string>("BREAK ADDED Successfully!!!", "BR000", CLSObj.refno);
                        }
                    }
                    else
                    {
                        SetResponse<string>("Break Time Required!!!", "BR003", CLSObj.refno);
                    }
                }
                else
                {

                    // For a break that already exists, its id is looked up by the trimmed name and
                    // reused for the link.
                    string bIdQuery = "select Break_Id from Agent_Break_Master where Break_Name='" + CLSObj.break_name.Trim().Replace("'", "''") + "'";

                    int bId = FunctionClassObj.ExecuteScalar(bIdQuery);


                    if (!string.IsNullOrEmpty(CLSObj.assigned_to_process) && CLSObj.assigned_to_process.ToUpper() == "Y")
                    {
                        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Pid.Trim().Replace("'", "''") + "' and Break_Id='" + bId + "') select 1 else select 0")))
                        {

                            FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Pid.Trim().Replace("'", "''") + "','" + bId + "')");

                            SetResponse<string>("BREAK ADDED Successfully!!!", "BR000", CLSObj.refno);
                        }
                        else
                        {
                            SetResponse<string>("Process Break Already Exists to '" + CLSObj.Process_name + "'!!!", "BR005", CLSObj.refno);
                        }

                    }

                }
            }
        }
    }


    /// <summary>
    /// Renames an existing break, sets its time, and then optionally links it to the process named
    /// in new_process. The process is resolved before the break fields are checked, so an unknown
    /// process fails first.
    /// </summary>
    public void UPDATEBREAK()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        int result = 0;
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_UPDATEBREAK CLSObj = (CLS_get_UPDATEBREAK)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_UPDATEBREAK));

                string Pid = string.Empty;

                if (string.IsNullOrEmpty(CLSObj.operation))
                {
                    SetResponse<string>("operation name should not be empty!!!", "BR002", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.new_process))
                {
                    SetResponse<string>("New Process can not be blank!!!", "BR006", CLSObj.refno);
                    return;
                }
                // The previous check returned on an empty name, so this lookup always runs.
                if (!string.IsNullOrEmpty(CLSObj.new_process))
                {
                    Pid = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLSObj.new_process.Replace("'", "''") + "'");
                }
                if (string.IsNullOrEmpty(Pid))
                {
                    SetResponse<string>("New Process does not Exists!!!", "BR007", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.break_name))
                {
                    SetResponse<string>("Break Name can not be blank!!!", "BR003", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.new_break))
                {
                    SetResponse<string>("New Break Name can not be blank!!!", "BR006", CLSObj.refno);
                    return;
                }
                // The old break name must already exist, otherwise the request ends with BR009.
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + CLSObj.break_name.ToString().Replace("'", "''") + "') select 1 else select 0")))
                {
                    SetResponse<string>("Break Name Not Exists!!!", "BR009", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.break_time))
                {
                    SetResponse<string>("Break Time can not be blank!!!", "BR003", CLSObj.refno);
                    return;
                }
      
                if (!Int32.TryParse(CLSObj.break_time.ToString(), out result))
                {
                    SetResponse<string>("Break Time Is not Valid", "BR004", CLSObj.refno);
                    return;
                }
                // Break_Id is read before the rename, because once Break_Name changes the old name
                // no longer finds the row. The variable holds the id text itself.
                string bIdQuery = FunctionClassObj.ExecuteScalarString("select Break_Id from Agent_Break_Master where Break_Name = '" + CLSObj.break_name.ToString().Replace("'", "''") + "'");

                // Every row with the old name gets the new name and time, and ADD_To_Staff_Time is
                // set to '0'.
                string strValue = "update Agent_Break_Master set Break_Name = '" + CLSObj.new_break.ToString().Replace("'", "''") + "', Break_Time = '" + CLSObj.break_time.ToString() + "',ADD_To_Staff_Time = '0' where Break_Name ='" + CLSObj.break_name.ToString().Replace("'", "''") + "' ";

                FunctionClassObj.ExecuteCommand(strValue);
                
                // The link is added only for Y and only if the pid and Break_Id pair is not
                // already present. The id text is quoted in both statements.
                if (!string.IsNullOrEmpty(CLSObj.assigned_to_process) && CLSObj.assigned_to_process.ToUpper() == "Y")
                {
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Pid.Trim().Replace("'", "''") + "' and Break_Id='" + bIdQuery + "') select 1 else select 0")))
                    {

                        FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Pid.Trim().Replace("'", "''") + "','" + bIdQuery + "')");
                    }
                }
                // Success is reported whether or not a link was added.
                SetResponse<string>("Break Updated Successfully", "BR000", CLSObj.refno);
            }
        }
    }


    /// <summary>
    /// Removes the link between a named break and a process; the break itself stays in
    /// Agent_Break_Master. Validation turns the process name into a pid and confirms the break name
    /// exists before the delete runs.
    /// </summary>
    public void DELETEBREAK()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_DELETEBREAK CLSObj = (CLS_get_DELETEBREAK)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_DELETEBREAK));
                string Pid = string.Empty;

                if (string.IsNullOrEmpty(CLSObj.operation))
                {
                    SetResponse<string>("operation name should not be empty!!!", "BR002", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.process_name))
                {
                    SetResponse<string>("Process can not be blank!!!", "1001", CLSObj.refno);
                    return;
                }
                // The previous check returned on an empty name, so the pid lookup always runs.
                if (!string.IsNullOrEmpty(CLSObj.process_name))
                {
                    Pid = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLSObj.process_name.Replace("'", "''") + "'");
                }
                if (string.IsNullOrEmpty(Pid))
                {
                    SetResponse<string>("Process does not Exists!!!", "BR007", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.break_name))
                {
                    SetResponse<string>("Break Name can not be blank!!!", "1032", CLSObj.refno);
                    return;
                }
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + CLSObj.break_name.ToString().Replace("'", "''") + "') select 1 else select 0")))
                {
                    SetResponse<string>("Break Name Not Exists!!!", "1033", CLSObj.refno);
                    return;
                }

                if (string.IsNullOrEmpty(Pid))
                {
                    SetResponse<string>("Pid can not be blank!!!", "1001", CLSObj.refno);
                    return;
                }

                // Checks that a Process row with the resolved pid exists; the 1 or 0 result is
                // converted to bool.
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process where pid='" + Pid.Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    SetResponse<string>("Pid not exists!!!", "2001", CLSObj.refno);
                    return;
                }
                // Process_Break rows are deleted when their Break_Id appears in the subquery
                // result, and both the name filter and the Pid filter sit inside that subquery.
                // BR000 is reported even when no row is deleted.
                string strValue = "Delete from Process_Break where Break_Id in (select Break_Id from Agent_Break_Master where Break_Name = '" + CLSObj.break_name.ToString().Replace("'", "''") + "' and Pid = '" + Pid.ToString() + "')";
                FunctionClassObj.ExecuteCommand(strValue);
                SetResponse<string>("Delete Successfully", "BR000", CLSObj.refno);
            }

        }
    }


    /// <summary>
    /// Lists the names of breaks linked to a process through Process_Break. The process name is
    /// resolved to a pid first, and the join keeps only breaks that appear in both tables.
    /// </summary>
    public void GETBREAKLIST()
    {
        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_GETBREAKLIST CLSObj = (CLS_get_GETBREAKLIST)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_GETBREAKLIST));

                string Pid = string.Empty;

                if (string.IsNullOrEmpty(CLSObj.operation))
                {
                    SetResponse<string>("operation name should not be empty", "BR002", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.process_name))
                {
                    SetResponse<string>("Process can not be blank!!!", "1001", CLSObj.refno);
                    return;
                }
                // The previous check returned on an empty name, so this lookup always runs.
                if (!string.IsNullOrEmpty(CLSObj.process_name))
                {
                    Pid = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLSObj.process_name.Replace("'", "''") + "'");
                }
                if (string.IsNullOrEmpty(Pid))
                {
                    SetResponse<string>("Process does not Exists!!!", "BR007", CLSObj.refno);
                    return;
                }
                string query = "select a.Break_Name from Agent_Break_Master a join Process_Break b on a.Break_Id= b.Break_Id where b.PId='" + Pid + "'";
                DataTable dt = FunctionClassObj.GetData(query);
                List <string> Breaknames = new List<string>();
                // An empty result gives code 1034 instead of an empty list. Otherwise the names
                // are returned with BR000 in the order the query returns them.
                if (dt.Rows.Count > 0)
                {
                    
                    for (int icounter = 0; icounter < dt.Rows.Count; icounter++)
                    {
                        Breaknames.Add(dt.Rows[icounter]["Break_Name"].ToString());
                    }
                    SetResponse<string>(Breaknames, "BR000", CLSObj.refno);
                    return;

                }
                else
                {
                    SetResponse<string>("Break Name not found", "1034", CLSObj.refno);
                    return;
                }
            }
        }
    }


    /// <summary>
    /// Puts an agent on break. It finds the enabled agent by Emp_Code to get pid, extension and
    /// name, checks the agent's extension state and login, turns the break name into a Break_Id,
    /// and then runs UpdateCRMState with the state 'Break'. Each check returns on failure, so the
    /// state change happens only after all of them pass.
    /// </summary>
    public void BREAK()
    {

        ResponseMessage objResponseMessage = new ResponseMessage();
        string I_Value = "";
        using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            I_Value = streamReader.ReadToEnd();
            if (I_Value != "")
            {
                CLS_get_BREAK CLSObj = (CLS_get_BREAK)JsonConvert.DeserializeObject(I_Value, typeof(CLS_get_BREAK));

                string Pid = string.Empty;
                string ExtNo = string.Empty;
                string AgentName = string.Empty;
                if (string.IsNullOrEmpty(CLSObj.operation))
                {
                    SetResponse<string>("operation name should not be empty", "BR002", CLSObj.refno);
                    return;
                }
                if (string.IsNullOrEmpty(CLSObj.agent_id))
                {
                    SetResponse<string>("agent_id should not be empty", "BR011", CLSObj.refno);
                    return;
                }
                DataTable dt;
                // The previous check returned on an empty agent_id, so this block always runs.
                if (!string.IsNullOrEmpty(CLSObj.agent_id))
                {
                    // Only the first matching row's pid, ExtentionNo and Agent_Name are used.
                    dt = FunctionClassObj.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Emp_Code='" + CLSObj.agent_id.Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        Pid = dt.Rows[0]["pid"].ToString();
                        ExtNo = dt.Rows[0]["ExtentionNo"].ToString();
                        AgentName = dt.Rows[0]["Agent_Name"].ToString();
                    }
                    else
                    {
                        SetResponse<string>("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", CLSObj.refno);
                        return;
                    }
                }
                // The agent needs at least one Admin_Extention_Master row with CRM_State 'Idle'.
                // Any other state gives BR012, not only wrap-up.
                if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + AgentName.Replace("'", "''") + "' and CRM_State = 'Idle'") <= 0)
                {
                    SetResponse<string>("agent cannot goto break when agent in wrapup state", "BR012", CLSObj.refno);
                    return;
                }

                // The extension from the agent row must be paired with the same agent name in
                // Admin_Extention_Master. ExtNo comes from the database and is inserted without
                // quote doubling.
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "' AND Extention_No='" + ExtNo + "'") <= 0)
                {
                    SetResponse<string>("ExtNo or Agent Name combination not match", "1013", CLSObj.refno);
                    return;
                }

                // If GetExtNo returns false for this extension and name, the request ends with
                // 1014 before any break lookup.
                if (!GetExtNo(ExtNo, AgentName))
                {
                    SetResponse<string>("Either Agent Not Login OR Not Exists or Station not exists", "1014", CLSObj.refno);
                    return;
                }

                // AgentName was set from ToString above and cannot be null here, so Station_Name
                // always equals AgentName.
                string Station_Name = (AgentName == null ? "" : AgentName);

                string Break_Id = string.Empty;
                if (string.IsNullOrEmpty(CLSObj.break_name))
                {
                    SetResponse<string>("BreakName should not be empty", "BR010", CLSObj.refno);
                    return;
                }

                // An empty result means the name is not in Agent_Break_Master (BR009). The break
                // does not have to be linked to the agent's process.
                Break_Id = FunctionClassObj.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + CLSObj.break_name.ToString().Replace("'", "''") + "'");
                if (Break_Id == "")
                {
                    SetResponse<string>("BreakName does not exists", "BR009", CLSObj.refno);
                    return;
                }

                // The arguments, in order, are: the state 'Break', the extension, two empty
                // strings, the station name, the pid, null, the break name, the Break_Id and an
                // empty string. Pid and Break_Id are placed without quotes, so they must be
                // numeric text as read from the database.
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Break','" + ExtNo + "','','','" + Station_Name.Replace("'", "''") + "'," + Pid + ",null,'" + CLSObj.break_name.ToString().Replace("'", "''") + "'," + Break_Id + ",''");
                // The reply text always says lunch break, whatever break_name was.
                SetResponse<string>(CLSObj.agent_id + " in lunch break", "BR000", CLSObj.refno);
            }
        }


    }
}
