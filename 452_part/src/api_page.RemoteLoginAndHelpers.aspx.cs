/*
 * Serves JSON API requests against an SQL database through FunctionClassObj, and each public
 * action reads its request body, runs its queries and writes one JSON reply. LOGIN_REMOTE_AGENT
 * checks the request field by field and against agent, process, campaign and station tables,
 * stopping at the first failed check with a result code. Only when every check passes does it bind
 * the agent to the station, rebuild the station's ACD rows and record the Login and then the Idle
 * CRM state. AgentWiseLeadStatus counts dialed and undialed leads per agent, DisposeCall marks a
 * lead as dialed in per-process tables and writes a log row, and the rest are lookup, validation,
 * quoting and reply helpers. Queries are built as text, so every value taken from input goes
 * through SqlEscape and every built table or column name through QuoteName.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using System.Linq;

public partial class API_PAGE : System.Web.UI.Page, IRequiresSessionState
{
    #region User login
    /// <summary>
    /// Main Login Method
    /// </summary>
    public void LOGIN_REMOTE_AGENT()
    {
        ResponseMessage objrepo = new ResponseMessage();
        string objGetlogin = "";
        // Disposing the reader at the end of the block also closes the request input stream, so
        // the body can be read only once per request.
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            objGetlogin = sr.ReadToEnd();
            // With an empty body none of the checks run and no reply is written at all.
            if (objGetlogin != "")
            {
                // Deserializing gives the request fields, and refno is echoed back in every reply
                // so the caller can match it to its request.
                CLS_get_RemoteLogin objDeserialize = JsonConvert.DeserializeObject<CLS_get_RemoteLogin>(objGetlogin);

                string process_id = string.Empty;
                string Campaignid = string.Empty;

                if (objDeserialize.username == null || objDeserialize.username.ToString().Trim() == "")
                {
                    SetResponse<string>("Username/Password should not be empty !!", "LI002", objDeserialize.refno);
                    return;
                }
                if (objDeserialize.password.Trim() == null || objDeserialize.password.ToString().Trim() == "")
                {
                    SetResponse<string>("Username/Password should not be empty !!", "LI002", objDeserialize.refno);
                    return;
                }              
                // The password is hashed with GetHash after trimming, and the stored Agent_Pwd is
                // compared against that hash, not against plain text. For example, " pw " and "pw"
                // give the same hash.
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + SqlEscape(objDeserialize.username.ToString().Trim()) + "' and Agent_Pwd = '" + SqlEscape(FunctionClassObj.GetHash(objDeserialize.password.ToString().Trim())) + "'") <= 0)
                {
                    SetResponse<string>("Invalid Username or Password", "LI003", objDeserialize.refno);
                    return;
                }
                // A Disable value of "0" is the active agent; any other is inactive.
                if (this.FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name ='" + SqlEscape(objDeserialize.username.ToString().Trim()) + "' and Disable = 0") == "0")
                {
                    SetResponse<string>("Agent '" + objDeserialize.username.ToString() + "' is not a Active User, Please Contact Administrator", "LI004", objDeserialize.refno);
                    return;
                }
                // An agent whose User_Master row has IsTeamLeader=1 is refused. The test is for a
                // count of exactly "1", so a name with no such row passes.
                if (this.FunctionClassObj.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + SqlEscape(objDeserialize.username.ToString().Trim()) + "' and IsTeamLeader=1 ") == "1")
                {
                    SetResponse<string>("Not Logged In, Because '" + objDeserialize.username.ToString() + "' is SUPERVISOR", "LI005", objDeserialize.refno);
                    return;
                }
                // Rejects a name that has no row at all in Admin_Agent_Master on this database,
                // and reports LI006.
                if (this.FunctionClassObj.ExecuteScalarString("select count(*) from admin_agent_master where Agent_name= '" + SqlEscape(objDeserialize.username.ToString().Trim()) + "'") == "0")
                {
                    SetResponse<string>("This User is not Related To This Server Please Login From Respected Web Server.", "LI006", objDeserialize.refno);
                    return;
                }
                if (objDeserialize.station.Trim() == null || objDeserialize.station.ToString().Trim() == "")
                {
                    SetResponse<string>("Station should not be empty", "LI007", objDeserialize.refno);
                    return;
                }
                if (string.IsNullOrEmpty(objDeserialize.process.Trim()))
                {
                    SetResponse<string>("Process should not be empty", "LI020", objDeserialize.refno);
                    return;
                }
                // process_id stays empty when no process has this name. That case is caught only
                // after the campaign lookup below, so an unknown process can still be reported as
                // 1005 first.
                process_id = this.FunctionClassObj.ExecuteScalarString("select pid from process where process_name = '" + SqlEscape(objDeserialize.process) + "' ");
                // Only Campaign_Id is read from the first matching row, and the pid column fetched
                // here is not used.
                DataTable dt = this.FunctionClassObj.GetData("select pid,Campaign_Id from Admin_Agent_Master where Agent_Name='" + SqlEscape(objDeserialize.username.Trim()) + "'");
                if (dt.Rows.Count > 0)
                {
                    Campaignid = dt.Rows[0]["Campaign_Id"].ToString();
                }
                else
                {
                    SetResponse<string>("Process Id or Campaign Id is not assigned this agent ", "1005", objDeserialize.refno);
                    return;
                }
                if (string.IsNullOrEmpty(process_id))
                {
                    
                    SetResponse<string>("Process not found", "LI020", objDeserialize.refno);
                    return;
                }
                // Campaignid goes into this query without SqlEscape because it comes from the
                // database, not from the request.
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name\r\n                                                        join Campaign_Master on Admin_Agent_Process.Pid = Campaign_Master.Process_Id\r\n                                                        join Admin_Agent_Campaign on Admin_Agent_Campaign.Campaign_Id = Campaign_Master.Campaign_Id\r\n                                                        where Admin_Agent_Master.Agent_Name = '" + SqlEscape(objDeserialize.username.Trim()) + "' and Admin_Agent_Campaign.Campaign_ID = '" + Campaignid + "'") <= 0)
                {
                    SetResponse<string>("Queues Not Assigned to this Agent, Please Contact Administrator.", "LI008", objDeserialize.refno);
                    return;
                }
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name\r\n                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + SqlEscape(objDeserialize.username.Trim()) + "'  and Admin_Agent_Process.Pid = '" + process_id + "'") <= 0)
                {
                    SetResponse<string>("Process Not Assigned to this Agent, Please Contact Administrator.", "LI009", objDeserialize.refno);
                    return;
                }
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name\r\n                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + SqlEscape(objDeserialize.username.Trim()) + "'  and Admin_Agent_Process.Pid = '" + process_id + "'") <= 0)
                {
                    SetResponse<string>("Invalid Process Assigned to this Agent, Please Contact Administrator.", "LI010", objDeserialize.refno);
                    return;
                }
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name\r\n                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + SqlEscape(objDeserialize.username.Trim()) + "'  and Admin_Agent_Process.Pid = '" + process_id + "'") <= 0)
                {
                    SetResponse<string>("Inactive Process Assigned to this Agent, Please Contact Administrator.", "LI011", objDeserialize.refno);
                    return;
                }
                // The station must already exist as an Extention_No row. Login only updates that
                // row and never inserts one.
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No = '" + SqlEscape(objDeserialize.station.Trim()) + "'") <= 0)
                {
                    SetResponse<string>("Station is not available.", "LI013", objDeserialize.refno);
                    return;
                }
                // An agent who is already on any station, in any Agent_Name column of the table,
                // cannot log in again until that row is cleared.
                if (this.FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + SqlEscape(objDeserialize.username.ToString().Trim()) + "'") > 0)
                {
                    SetResponse<string>("Agent '" + objDeserialize.username.ToString() + "' already loggedin with station", "LI014", objDeserialize.refno);
                    return;
                }
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + SqlEscape(objDeserialize.username) + "' and Agent_name='" + SqlEscape(objDeserialize.username) + "'") > 0)
                {
                    SetResponse<string>("Agent '" + objDeserialize.username + "' already loggedin with station '" + objDeserialize.station + "'.", "LI015", objDeserialize.refno);
                    return;
                }
                if (this.FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + SqlEscape(objDeserialize.username) + "'") > 0)
                {
                    SetResponse<string>("Station (X-Lite / Softphone / IP-Phone) 1002 is not registered in Asterisk Server 192.168.1.94.", "LI017", objDeserialize.refno);
                    return;
                }
                string extention = SqlEscape(objDeserialize.station.ToString());
                string agent = objDeserialize.username.ToString();
                // Campaign_Id may hold a comma-separated list, and only the first entry is used
                // below. For example, "12,15" gives campaign "12".
                string[] arrCampaign = Campaignid.Split(',');
                // Binds the agent to the station row and resets the call fields, the counters and
                // the time stamps to the moment of login.
                this.FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + agent.Replace("'", "''") + "',Campaign_Id='" + arrCampaign[0].ToString() + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + extention + "'");
                // Old ACD rows for the station are deleted before the insert below, so a repeat
                // login does not leave duplicate queue codes.
                this.FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + extention + "'");
                // Copies every nonzero, non-null ACD_Code of the first campaign within this
                // process into Extention_ACD for the station.
                this.FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + extention + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ('" + arrCampaign[0].ToString() + "') AND process_id=" + process_id + ") ");
                // The Login state is recorded first and the Idle state second, so the agent ends
                // up idle and ready after logging in.
                this.FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + extention + "','','','" + agent.Replace("'", "''") + "'," + process_id + ",'" + arrCampaign[0].ToString() + "','','',0,''");
                this.FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + extention + "','','','" + agent.Replace("'", "''") + "'," + process_id + ",'" + arrCampaign[0].ToString() + "','','',0,''");
                SetResponse<string>("Congarats Success Fully Logged In", "LI000", objDeserialize.refno);
            }
        }
    }
    #endregion
    #region Agent wise dialer leads status

    public void AgentWiseLeadStatus()
    {
        ResponseMessage objrepo = new ResponseMessage();
        string objGetleadstatus = "";

        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            objGetleadstatus = sr.ReadToEnd();
            if (objGetleadstatus != "")
            {                
                CLS_get__Agentleadstatus objDeserialize = JsonConvert.DeserializeObject<CLS_get__Agentleadstatus>(objGetleadstatus);
                string compaign = string.Empty;
                string userName = string.Empty;
                string agentid = string.Empty;
                // A missing or empty agent_id is refused with AWLS001 before any query runs.
                if (string.IsNullOrEmpty(objDeserialize.agent_id))
                {
                    SetResponse<string>("Agent id should not be empty", "AWLS001", objDeserialize.refno);
                    return;
                }
                string employee = objDeserialize.agent_id;
                // agent_id is a comma-separated list of employee codes, and each one is turned
                // into its Agent_name.
                string[] employees = employee.Split(',');
                string allusername=string.Empty;
                for(int i = 0; employees.Length > i; i++)
                {
                    agentid= FunctionClassObj.ExecuteScalarString("Select Agent_name from Admin_Agent_Master where Emp_Code='" + SqlEscape(employees[i]) + "'");
                    // Builds a quoted SQL list for the IN clause. For example, codes "E1,E2" that
                    // map to agents a1 and a2 give "'a1','a2',".
                    allusername = allusername + "'" + SqlEscape(agentid) + "',";
                }
                // Split always returns at least one element, so the string always ends in a comma
                // and this step always removes that trailing comma.
                if (allusername.Contains(','))
                {
                    allusername = allusername.Substring(0, allusername.Length - 1);
                }
                // Counts all the leads for each agent in Campaign_1_Mapping, split by Dialed=1 and
                // Dialed=0, giving one row per agent that has leads.
                DataTable result = FunctionClassObj.GetData("select Agent_id,Count(*)[Total Leads],Sum(Case when Dialed=1 then 1 else 0 end)[Dialed Leads]\r\n                                                                    ,Sum(Case when Dialed=0 then 1 else 0 end)[Tobe Dialed Leads]\r\n                                                                    from Campaign_1_Mapping where Agent_Id in (" + allusername + ") group by Agent_id");

                SetResponse<DataTable>(result, "AWLS000", objDeserialize.refno);
            }
        }
    }

    #endregion
    #region Disposition

    public int DisposeCall(string Process_ID, string Call_Again_Time, string disposition, string Cid, string PrimaryKey, string PrimarkyKeyValue, string endcall_type, string diallerid, string mobile_number)
    {

        try
        {
            // Table names are built from Process_ID. For example, "7" gives [Campaign_7_Mapping],
            // [Process_7_Master], [File_7_Master] and [Process_7_Log], and a "]" in the input is
            // doubled by QuoteName.
            string mapping = QuoteName("Campaign_" + Process_ID + "_Mapping");
            string master = QuoteName("Process_" + Process_ID + "_Master");
            string file = QuoteName("File_" + Process_ID + "_Master");
            string log = QuoteName("Process_" + Process_ID + "_Log");
            string key = QuoteName(PrimaryKey);

            // Marks the lead as dialed and stores the disposition and the call-again time. The
            // FROM join limits the update to mapping rows whose master row has the given key value
            // and whose campaign matches.
            int ret = FunctionClassObj.ExecuteCommand("UPDATE " + mapping + " SET Dialed=1,Call_Again_Time='" + SqlEscape(Call_Again_Time) + "' , Disposition='" + SqlEscape(disposition) + "' FROM " + master + "," + file + "  WHERE " + master + ".Master_Id= " + mapping + ".Customer_Id AND " + file + ".File_Id =" + mapping + ".File_Id AND " + master + "." + key + "='" + SqlEscape(PrimarkyKeyValue) + "' AND " + mapping + ".Campaign_Id='" + SqlEscape(Cid) + "'");

            // Reads the same rows again after the update to get SrNo, Master_Id and Campaign_Id
            // for the log entry.
            DataTable dt = FunctionClassObj.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM " + mapping + " JOIN " + master + " ON " + master + ".Master_Id= " + mapping + ".Customer_Id JOIN " + file + " ON " + file + ".File_Id =" + mapping + ".File_Id WHERE " + master + "." + key + "='" + SqlEscape(PrimarkyKeyValue) + "' AND " + mapping + ".Campaign_Id='" + SqlEscape(Cid) + "'");


            // Only the first matching row is logged, and when nothing matches no log row is
            // written.
            if (dt.Rows.Count > 0)
            {
                FunctionClassObj.ExecuteCommand("INSERT INTO " + log + "(CallType,Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No)VALUES('" + SqlEscape(endcall_type.ToString()) + "'," + this.FunctionClassObj.StringToInt(dt.Rows[0]["Master_Id"].ToString()) + "," + this.FunctionClassObj.StringToInt(dt.Rows[0]["SrNo"].ToString()) + "," + this.FunctionClassObj.StringToInt(dt.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + disposition.ToString().Replace("'", "''") + "','" + SqlEscape(diallerid.ToString()) + "','" + SqlEscape(mobile_number.ToString()) + "') ");

            }
            // Returns whatever ExecuteCommand gave for the UPDATE, whether or not a log row was
            // written.
            return ret;
        }
        catch (Exception)
        {
            // The exception is rethrown with its stack trace unchanged, so the caller handles any
            // failure.
            throw;
        }
    }
            #endregion
    #region "Extension Exist or Not"
    /// <summary>
    /// Returns false only when a non-empty extension is not found in Admin_Extention_Master, and
    /// true in every other case. ExtensionNo is passed by value, so changes made to it here never
    /// reach the caller.
    /// </summary>
    public bool GetExtNo(string ExtensionNo, string Agentname)
    {
        if ((ExtensionNo != null) && (ExtensionNo != ""))
        {
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + SqlEscape(ExtensionNo) + "'") <= 0)
            {
                ExtensionNo = "";
                return false;
            }
        }
        else if ((Agentname != null) && (Agentname != "") && (ExtensionNo == "") && (Agentname != ""))
        {
            ExtensionNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + SqlEscape(Agentname) + "'");
        }
        return true;
    }
    #endregion
    #region Field Names for Master and Log Table

    public DataTable GetFields(string ProcessId, string sFrom)
    {

        if (sFrom == "Login")
        {
            // For "Login", joins the master and log field definitions, each row tagged with
            // TableType. Sorting TableType in descending order puts 'Master' before 'Log', and
            // Order_No orders the rows within each group.
            return FunctionClassObj.GetData("select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Master' TableType,Allow_Filter,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_master  where Field_Type!='I-Frame' and  pid='" + SqlEscape(ProcessId) + "' UNION ALL " +
                " select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Log' TableType,Allow_Filter,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_Log where  Field_Type!='I-Frame' and pid='" + SqlEscape(ProcessId) + "' ORDER BY TableType desc,Order_No");
        }
        else if (sFrom == "Master")
        {
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_master where Field_Type!='I-Frame' and  pid='" + SqlEscape(ProcessId) + "'");
        }
        else
        {
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_log where Field_Type!='I-Frame' and pid='" + SqlEscape(ProcessId) + "'");
        }

    }
    #endregion
    /// <summary>
    /// Is Valid Date
    /// </summary>
    /// <param name="sDate">sDate</param>
    /// <returns>returns boolean value.</returns>
    public bool IsDate(string sDate)
    {
        // A date is accepted only as day/month/year with slashes. Any time part after the first
        // space is cut off first.
        if (sDate.Trim() == "")
        {
            return false;
        }
        if (sDate.IndexOf(' ') > 0)
        {
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        }
        String[] aDate = sDate.Split('/');
        if (aDate.GetLength(0) != 3)
        {
            return false;
        }
        bool bValid = true;
        try
        {
            // The DateTime constructor throws for an impossible date, so the catch turns that into
            // false. For example, "25/12/2020 10:00" is valid, but "31/02/2020" is not.
            DateTime result = new DateTime(FunctionClassObj.StringToInt(aDate[2]), FunctionClassObj.StringToInt(aDate[1]), FunctionClassObj.StringToInt(aDate[0]));
        }
        catch
        {
            bValid = false;
        }

        return bValid;
    }

    private static string SqlEscape(string value)
    {
        // Doubles each single quote so the value fits inside a '...' SQL literal. For example,
        // O'Neil becomes O''Neil, and null stays null.
        return value == null ? null : value.Replace("'", "''");
    }

    private static string QuoteName(string name)
    {
        // Wraps a name in brackets and doubles any "]" inside it. For example, a]b becomes [a]]b],
        // and null becomes [].
        return "[" + (name ?? "").Replace("]", "]]") + "]";
    }

    #region New Class

    /// <summary>
    /// Writes the Response message to the caller.
    /// </summary>
    /// <param name="respo">response object</param>
    /// <returns>not returns any type.</returns>
    public static void SetResponse<T>(T respo)
    {
        T objrepo = respo;

        string strresponse = JsonConvert.SerializeObject(objrepo, Formatting.None);
        // Clear drops any output already buffered, so the reply body holds only this JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strresponse);

    }
    public static void SetResponse<T>(T respo, string strresponse)
    {
        T objrepo = respo;

        // Wraps the data in an envelope such as {"Response_Code":"AWLS000","Response_Data":...},
        // written compactly with no indentation.
        object objResponse = new
        {
            Response_Code = strresponse,
            Response_Data = objrepo
        };
        string strresponse1 = JsonConvert.SerializeObject(objResponse, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strresponse1);

    }
    public static void SetResponse<T>(List<T> respo)
    {
        // The list is copied into a new list before it is serialized, so the caller's list is not
        // touched.
        List<T> objrepo = new List<T>(respo);

        object objResponse = new
        {
            Response_Data = objrepo
        };
        string strresponse = JsonConvert.SerializeObject(objResponse, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strresponse);
    }
    public static void SetResponse<T>(List<T> respo, string strresponse)
    {
        // Gives the same envelope as the two-argument overload above, built from a copy of the
        // list.
        List<T> objrepo = new List<T>(respo);

        object objResponse = new
        {
            Response_Code = strresponse,
            Response_Data = objrepo
        };
        string strresponse1 = JsonConvert.SerializeObject(objResponse, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strresponse1);
    }
    #endregion
}
