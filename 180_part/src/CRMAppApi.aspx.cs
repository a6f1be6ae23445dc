/*
 * Serves a call-centre agent app as static ASP.NET page methods: login and logout, breaks and
 * ready state, disposition lists, fetching the next, callback or searched contact, saving a call
 * with its recording and images, manual dialing and password change. Most methods repeat one guard
 * chain. It looks up the enabled agent row in admin_agent_master by name, requires a process id
 * above zero, then requires that the agent's extension row in Admin_Extention_Master still holds
 * an agent name, which AgentLogin writes and AgentLogout sets to NULL. All shared state lives in
 * the database; each call creates its own FunciotnClass to run SQL, and agent state changes go
 * through the UpdateCRMState procedure. Each method fills a reply object, then clears the response
 * and writes that object as JSON itself.
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using System.Web.Services;
using System.Collections.Generic;

public partial class CRMAppApi: System.Web.UI.Page
{

    /// <summary>
    /// Left empty because the page is reached through its static page methods; nothing is rendered
    /// on a normal request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    #region --------------LOGIN OPERATION----------------

    /// <summary>
    /// Common JSON reply for most methods. result holds "SUCCESS", a validation or state message,
    /// or "Error" joined directly to an exception message. The two attachment fields are filled
    /// only by a successful AgentLogin and otherwise serialize as null.
    /// </summary>
    public class clsResponse
    {
        public string result { get; set; }
        /// <summary>
        /// Copied as text from the agent's Process row at login, with ISNULL turning a NULL
        /// Attachment_Mandatory into 0, so the client knows the attachment settings before it calls
        /// SaveCall.
        /// </summary>
        public string Attachment_Mandatory { get; set; }

        public string Enable_Attachment { get; set; }

    }
    /// <summary>
    /// Login
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="userPassword"></param>
    /// <param name="IMEI"></param>
    /// <param name="Longitude"></param>
    /// <param name="Latitude"></param>
    [WebMethod]
    public static void AgentLogin(string userName, string userPassword, string IMEI,string Longitude, string Latitude)
    {
        // Created before the try so that the catch can still set result and the response code
        // after it always has an object to serialize.
        clsResponse cTRes = new clsResponse();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            // These keep their empty and "0" starting values until the agent row is read, which
            // happens only after the credential checks pass.
            string ExtentionNo = "";
            string Pid = "0";


            // The checks run in order and the first one that fails decides the message. An empty
            // name or password stops the method before any query runs.
            if (userName == "")
            {
                cTRes.result = "userName Required";
            }
            else if (userPassword == "")
            {
                cTRes.result = "userPassword Required";
            }
            else if (fc.StringToInt(fc.EncryptString(fc.ExecuteScalarString("SELECT TOP 1 isNULL(Max_Agent,'') FROM Company_Setup"))) < fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name IS NOT NULL"))
            {
                // Reached when the company agent limit is lower than the number of extensions that
                // currently hold any agent name. The limit is read from Company_Setup, passed
                // through fc.EncryptString and converted by fc.StringToInt. The test is strictly
                // less-than, so a limit of 5 with 6 occupied extensions stops here, while 5
                // occupied lets the login continue. The count covers every agent, so the limit
                // applies company-wide.
                cTRes.result = "Algent login Limit exceeded!";
            }
            else
            {
                // Credentials match when an enabled agent row has this name, with quotes doubled
                // by SqlText, and its Agent_Pwd equals fc.GetHash of the supplied password. Only
                // the hash is placed in the SQL text.
                if (fc.ExecuteScalar("SELECT Count(*) FROM Admin_Agent_Master WHERE Agent_Name = '" + SqlText(userName) + "' AND Admin_Agent_Master.Disable = 0 AND Agent_Pwd = '" + fc.GetHash(userPassword) + "'") <= 0)
                {
                    cTRes.result = "userName or Password incorrect";
                }
                else
                {


                    // Binds a device on first login. The IMEI column is written only while it is
                    // empty or NULL, so a later login from another device leaves the stored value
                    // unchanged. In this statement quotes are removed from the name and IMEI, not
                    // doubled.
                    fc.ExecuteCommand("if exists(SELECT 1 FROM Admin_Agent_Master WHERE Agent_Name='" + userName.Replace("'", "") + "' AND (IMEI ='' OR IMEI IS NULL)) BEGIN UPDATE Admin_Agent_Master SET IMEI='" + IMEI.Replace("'", "") + "' WHERE Agent_Name='" + userName.Replace("'", "") + "' END");

                    // The IMEI condition comes after "--" inside the SQL string, so SQL Server
                    // reads it as a comment. This count therefore tests only the name, the Disable
                    // flag and the password hash.
                    if (fc.ExecuteScalar("SELECT Count(*) FROM Admin_Agent_Master WHERE Agent_Name = '" + userName.Replace("'","") + "' AND Admin_Agent_Master.Disable = 0 AND Agent_Pwd = '" + fc.GetHash(userPassword) + "' --AND IMEI='"+IMEI.Replace("'","")+"'") <= 0)
                    {
                        cTRes.result = "userName or Password or IMEI incorrect";
                    }
                    else
                    {
                        // From here on the name is trimmed and has its quotes doubled, and that
                        // form is used in every later query of the method. The earlier queries
                        // used the name without trimming.
                        userName = userName.Trim().Replace("'", "''");
                        // The inner join with Process means an agent whose pid has no Process row
                        // returns no rows and gets the "not exists or is not active" reply.
                        // Enable_Attachment_Master is given the alias Enable_Attachment so the
                        // column name matches the reply property.
                        DataTable dtAP = fc.GetData("select admin_agent_master.pid,ExtentionNo,ISNULL(Attachment_Mandatory,0)Attachment_Mandatory,Enable_Attachment_Master Enable_Attachment from admin_agent_master  JOIN Process ON Process.pid=admin_agent_master.pid WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                        if (dtAP.Rows.Count > 0)
                        {
                            // Only the first row is read. A pid that fc.StringToInt turns into
                            // zero or less gives "Process not assigned".
                            if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                            {
                                Pid = dtAP.Rows[0]["pid"].ToString();
                                ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                                if (dtAP.Rows[0]["pid"].ToString() != "")
                                {
                                    // The extension must be free, meaning no row for it has a
                                    // non-empty agent name. In SQL a NULL Agent_Name fails the !=
                                    // '' test, so the NULL written by AgentLogout counts as free.
                                    // The test does not check which agent holds the extension. An
                                    // agent who is already logged in therefore gets "Another agent
                                    // using this Extension No" on a second login until AgentLogout
                                    // runs.
                                    if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") <= 0)
                                    {
                                        // Builds the agent's campaign list as one comma-separated
                                        // string; for example, campaign rows 3 and 7 give "3,7".
                                        // Aggregate does the joining, and string.Join over that
                                        // single string returns it unchanged. When the agent has
                                        // no campaign rows, Aggregate throws
                                        // InvalidOperationException, which the catch turns into an
                                        // "Error" reply. The same expression appears in most
                                        // methods below.
                                        string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                        // SplitCampaignId[0], the first campaign ("3" in the
                                        // example above), is the campaign used for state changes.
                                        // The full string is kept for IN clauses.
                                        string[] SplitCampaignId = strSplitCampaignId.Split(',');
                                        #region --------------UPDATE---------------

                                        // Claims the extension for this agent, resets its call
                                        // fields and timers, and sets the first campaign as the
                                        // extension's campaign. The other methods look for this
                                        // write in their "Already Logout" check.
                                        fc.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + userName + "',Campaign_Id='" + SplitCampaignId[0].ToString() + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + ExtentionNo + "'");

                                        // Any earlier ACD rows for the extension are deleted
                                        // first, so the insert below leaves only entries for this
                                        // agent's campaigns.
                                        fc.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + ExtentionNo + "'");

                                        // Copies one row for each campaign that is in the agent's
                                        // list, belongs to this process, and has an ACD_Code other
                                        // than NULL or '0'. The raw list string fills the IN
                                        // clause, for example "IN (3,7)".
                                        fc.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + ExtentionNo + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + strSplitCampaignId + ") AND process_id=" + Pid + ") ");
                                        #endregion

                                        // The state is set to Login and then to Idle straight
                                        // away, in that order, so login ends with the agent ready
                                        // for calls. UpdateCRMState takes positional arguments:
                                        // state, extension, two empty strings, agent name, pid,
                                        // campaign, an empty break name, break id 0 and an empty
                                        // last value.
                                        fc.ExecuteCommand("UpdateCRMState 'Login','" + ExtentionNo + "','','','" + userName + "'," + Pid + "," + SplitCampaignId[0].ToString() + ",'',0,''");
                                        fc.ExecuteCommand("UpdateCRMState 'Idle','" + ExtentionNo + "','','','" + userName + "'," + Pid + "," + SplitCampaignId[0].ToString() + ",'',0,''");
                                        // Stores the position reported by the device on the agent
                                        // row. Quotes are removed, and the values are otherwise
                                        // saved as sent, without parsing.
                                        fc.ExecuteCommand("UPDATE admin_agent_master SET Longitude='" + Longitude.Replace("'", "") + "',Latitude='" + Latitude.Replace("'", "") + "' WHERE Agent_Name='" + userName.Replace("'", "") + "'");

                                        cTRes.result = "SUCCESS";
                                        // These flags come from the row read before the extension
                                        // was claimed. DataRow ToString on DBNull gives "", so a
                                        // NULL Enable_Attachment_Master reaches the client as an
                                        // empty string.
                                        cTRes.Attachment_Mandatory = dtAP.Rows[0]["Attachment_Mandatory"].ToString();
                                        cTRes.Enable_Attachment = dtAP.Rows[0]["Enable_Attachment"].ToString();

                                    }
                                    else
                                    {
                                        cTRes.result = "Another agent using this Extension No";
                                    }
                                }
                                else
                                {
                                    cTRes.result = "Extention not assigned";
                                }
                            }
                            else
                            {
                                cTRes.result = "Process not assigned";
                            }
                        }
                        else
                        {
                            cTRes.result = "Either agent name not exists or is not active";
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception from a query, the Aggregate or a row index becomes a reply whose
            // result is "Error" followed directly by the message, with no separator. Nothing here
            // sets an HTTP error status.
            cTRes.result = "Error" + e.Message.ToString();
        }
        // Clear drops anything already buffered so that only the JSON is sent. Response.End stops
        // the request by raising ThreadAbortException. Because these lines come after the
        // try/catch, that exception does not turn into an "Error" reply.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        // The method is void and writes the body itself, so the client receives the bare object,
        // for example {"result":"SUCCESS","Attachment_Mandatory":"0","Enable_Attachment":"1"}.
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region ---------------LOGOUT OPERATION----------------
    /// <summary>
    /// Logout
    /// </summary>
    /// <param name="userName"></param>    
    [WebMethod]
    public static void AgentLogout(string userName)
    {
        clsResponse cTRes = new clsResponse();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            // Only the name is required. The rest follows the shared guard chain: an enabled agent
            // row, a pid above zero, and then the extension test.
            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                // Reads only pid and ExtentionNo. Unlike login, there is no join with Process, so
                // a pid with no Process row still passes here.
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            // This test is the reverse of login's: the extension must still hold a
                            // non-empty agent name, otherwise the reply is "Already Logout". It
                            // checks the extension assigned to this agent, not whether the name on
                            // it matches.
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                // The list is needed only for the first campaign id passed to
                                // UpdateCRMState. An agent with no campaign rows ends in the catch
                                // before any row is changed.
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');
                                #region --------------UPDATE---------------

                                // Releases the extension in roughly the reverse order of login's
                                // claim: ACD rows first, then the extension row.
                                fc.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + ExtentionNo + "'");

                                // Setting Agent_Name to NULL makes the extension free for the next
                                // AgentLogin and makes the other methods answer "Already Logout".
                                // Break_Name and crm_unique_id_ext are cleared as well, so any
                                // break in progress ends with the session.
                                fc.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + ExtentionNo + "'");
                                #endregion

                                // The Logout state is recorded after the extension row is cleared,
                                // using the same positional arguments as the login calls.
                                fc.ExecuteCommand("UpdateCRMState 'Logout','" + ExtentionNo + "','','','" + userName + "'," + Pid + "," + SplitCampaignId[0].ToString() + ",'',0,''");
                                
                                cTRes.result = "SUCCESS";
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------GET BREAKS----------------
    /// <summary>
    /// GetAgentBreak
    /// </summary>
    /// <param name="userName"></param>
    [WebMethod]
    public static void GetAgentBreak(string userName)
    {
        clsResponse cTRes = new clsResponse();
        // Starts as an empty table, so the output test after the try sees zero rows whenever a
        // check fails or an exception occurs.
        DataTable dtBreak = new DataTable();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                // Same agent lookup as AgentLogout. Breaks are listed only for an agent who is
                // still logged in.
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                // Lists the names of breaks linked to the agent's process through
                                // Process_Break, skipping Break_Id 0 or below, sorted by name.
                                // Only Break_Name is selected; GetArray also returns break_time.
                                dtBreak = fc.GetData("SELECT Break_Name FROM Agent_Break_Master JOIN Process_Break ON Process_Break.Break_Id=Agent_Break_Master.Break_Id WHERE Agent_Break_Master.Break_Id > 0 AND PID=" + Pid + " ORDER BY Break_Name ");
                                // An empty list is reported through result. A non-empty list
                                // leaves result null, and the table itself becomes the reply.
                                if (dtBreak.Rows.Count <= 0)
                                {
                                    cTRes.result = "No breaks found";
                                }
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        // The reply shape depends on the rows. With breaks, the DataTable serializes as a JSON
        // array such as [{"Break_Name":"..."}]; otherwise the clsResponse object carries the
        // message. Callers have to handle both shapes.
        if (dtBreak.Rows.Count <= 0)
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        }
        else
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(dtBreak));
        }
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------GET DISPOSITION----------------
    /// <summary>
    /// GetDisposition
    /// </summary>
    /// <param name="userName"></param>
    [WebMethod]
    public static void GetDisposition(string userName)
    {
        clsResponse cTRes = new clsResponse();
        // Like dtBreak in GetAgentBreak, its row count after the try decides which of the two
        // shapes is written.
        DataTable dtCallStatus = new DataTable();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                // Returns the dispositions the agent may choose for this process,
                                // with their Sub_Dispositions and IsSetCallBack columns, only
                                // where Agent_Selectable is 1. There is no ORDER BY, so the row
                                // order is whatever SQL Server returns.
                                dtCallStatus = fc.GetData("SELECT Call_Status,Sub_Dispositions,IsSetCallBack FROM CallStatus WHERE Agent_Selectable=1 AND PId=" + Pid);
                                if (dtCallStatus.Rows.Count <= 0)
                                {
                                    cTRes.result = "No callstatus found";
                                }
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        // Same two shapes as GetAgentBreak: an array of disposition rows when any exist, otherwise
        // the message object.
        if (dtCallStatus.Rows.Count <= 0)
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        }
        else
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(dtCallStatus));
        }

        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------APPLY BREAK----------------

    /// <summary>
    /// Reply for ApplyBreak. BreakTime is filled only on success and is otherwise serialized as
    /// null.
    /// </summary>
    public class clsResponseBreak
    {
        public string result { get; set; }
        public string BreakTime { get; set; }
    }
    /// <summary>
    /// ApplyBreak
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="breakName"></param>
    [WebMethod]
    public static void ApplyBreak(string userName, string breakName)
    {
        clsResponseBreak cTRes = new clsResponseBreak();
        // The check below treats an empty BreakId as an unknown break name.
        string BreakId = "";
        try
        {
            FunciotnClass fc = new FunciotnClass();

            // Runs before the validation chain, because that chain needs BreakId, so it runs even
            // when userName is empty. The lookup is by name across all breaks, not only those
            // linked to the agent's process.
            if (breakName != "")
            {
                BreakId = fc.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + breakName.Replace("'", "''") + "'");
            }


            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else if (breakName == "")
            {
                cTRes.result = "BreakName Required";
            }
            else if (BreakId == "")
            {
                cTRes.result = "BreakName not found";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                // The break name was checked before this lookup, so an unknown break is reported
                // even for an agent who is logged out.
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');
                                // Puts the agent on break: state 'Break', the break name with
                                // quotes doubled, and its id inserted as an unquoted number. The
                                // remaining arguments match the Idle call.
                                fc.ExecuteCommand("UpdateCRMState 'Break','" + ExtentionNo + "','','','" + userName + "'," + Pid + "," + SplitCampaignId[0].ToString() + ",'" + breakName.Replace("'", "''") + "'," + BreakId + ",''");
                                cTRes.result = "SUCCESS";
                                // Read after the state change, as text from
                                // Agent_Break_Master.break_time. Its unit is whatever that column
                                // holds.
                                cTRes.BreakTime = fc.ExecuteScalarString("select break_time from Agent_Break_Master where break_id = " + BreakId);
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------GET READY----------------

    /// <summary>  
    /// GetReady
    /// </summary>
    /// <param name="userName"></param>    
    [WebMethod]
    public static void GetReady(string userName)
    {
        clsResponse cTRes = new clsResponse();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                // Same guard chain. GetReady does not check whether the agent is actually on a
                // break before setting Idle.
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');
                                // Returns the agent to Idle. This is the same call that login
                                // makes after Login and that SaveCall makes after saving a call.
                                fc.ExecuteCommand("UpdateCRMState 'Idle','" + ExtentionNo + "','','','" + userName + "'," + Pid + "," + SplitCampaignId[0].ToString() + ",'',0,''");

                                cTRes.result = "SUCCESS";
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------GET NEXT CALL----------------
    /// <summary>
    /// GetNextCall
    /// </summary>
    /// <param name="userName"></param>
    [WebMethod]
    public static void GetNextCall(string userName)
    {
        clsResponse cTRes = new clsResponse();
        DataTable dtFile = new DataTable();
        DataTable dtMaster = new DataTable();
        // The success payload. It is sent only when no step has set cTRes.result.
        clsRecord cTGet = new clsRecord();
        // Collects the contact's call history and is attached to cTGet once the master row is
        // found.
        List<CallLog> callLogs = new List<CallLog>();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');

                                // Callbacks come first. getCallBack receives the pid, the whole
                                // campaign list as one quoted string, the agent name and
                                // @SetDialed=1. Only when it returns no rows does the method fall
                                // back to getProgressiveData, which is given the first campaign
                                // only.
                                dtFile = fc.GetData("getCallBack @ProcessId = '" + Pid + "',@CampaignId = '" + strSplitCampaignId + "',@AgentName = '" + userName + "',@SetDialed=1");
                                if (dtFile.Rows.Count <= 0)
                                {
                                    dtFile = null;
                                    dtFile = fc.GetData("getProgressiveData " + Pid + "," + SplitCampaignId[0] + ",'" + userName + "'");
                                }
                                // Only the first row of whichever result was chosen is used, and
                                // it must contain Master_Id and SrNo columns.
                                if (dtFile.Rows.Count > 0)
                                {
                                    // Contact tables exist per process and are named from the pid;
                                    // for pid 12 this reads PROCESS_12_MAster. The pid comes from
                                    // the agent row, not from the request.
                                    dtMaster = fc.GetData("SELECT * FROM PROCESS_" + Pid + "_MAster WHERE Master_Id=" + dtFile.Rows[0]["Master_Id"]);
                                    if (dtMaster.Rows.Count > 0)
                                    {
                                        
                                        // Phone, name, email and store come from the master row,
                                        // and SrNo comes from the callback or progressive row.
                                        // CampaignId is always set to the agent's first campaign,
                                        // whichever campaign of the list the row came from.
                                        cTGet.Phone_No = dtMaster.Rows[0]["Phone_No"].ToString();
                                        cTGet.Master_Id = dtMaster.Rows[0]["Master_Id"].ToString();
                                        cTGet.SrNo = dtFile.Rows[0]["SrNo"].ToString();
                                        cTGet.CustomerName = dtMaster.Rows[0]["Customer_Name"].ToString();
                                        cTGet.CampaignId = SplitCampaignId[0];
                                        cTGet.EMAIL_ID = dtMaster.Rows[0]["EMAIL_ID"].ToString();
                                        cTGet.Store_Name = dtMaster.Rows[0]["Store_Name"].ToString();
                                        // Full history for the contact, newest first by
                                        // Start_Time. Each row becomes a CallLog holding status,
                                        // start time and remarks. A contact with no history gets
                                        // an empty list, not null.
                                        DataTable dtLogReport = fc.GetData("SELECT * FROM Process_" + Pid + "_Log Where Master_Id=" + dtMaster.Rows[0]["Master_Id"].ToString() + " ORDER BY Start_Time DESC");
                                        for (int k = 0; k < dtLogReport.Rows.Count; k++)
                                        {
                                            CallLog callLog = new CallLog();
                                            callLog.CallStatus = dtLogReport.Rows[k]["CallStatus"].ToString();
                                            callLog.CallTime = dtLogReport.Rows[k]["Start_time"].ToString();
                                            callLog.Remarks = dtLogReport.Rows[k]["Remarks"].ToString();
                                            callLogs.Add(callLog);
                                        }
                                        cTGet.CallLogRep = callLogs;
                                    }
                                    else
                                    {
                                        cTRes.result = "No Record Found";
                                    }
                                }
                                else
                                {
                                    cTRes.result = "No Record Found";
                                }
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        // Success is detected by result still being null or empty. Every failing branch and the
        // catch set it, so the reply is either the record or the message object.
        if (cTRes.result == "" || cTRes.result == null)
        { 
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTGet));
        }
        else
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        }
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();

    }
    #endregion

    #region ------GET CALL BACK-----

    /// <summary>
    /// GetCallBack
    /// </summary>
    /// <param name="userName"></param>
    [WebMethod]
    public static void GetCallBack(string userName)
    {
        clsResponse cTRes = new clsResponse();
        DataTable dtFile = new DataTable();
        DataTable dtMaster = new DataTable();
        // Filled exactly as in GetNextCall.
        clsRecord cTGet = new clsRecord();
        List<CallLog> callLogs = new List<CallLog>();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');


                                // Works like GetNextCall but has no progressive fallback: when
                                // there are no callback rows, the reply is "No Record Found".
                                // @SetDialed=1 is passed here as well.
                                dtFile = fc.GetData("getCallBack @ProcessId = '" + Pid + "',@CampaignId = '" + strSplitCampaignId + "',@AgentName = '" + userName + "',@SetDialed=1");
                                if (dtFile.Rows.Count > 0)
                                {
                                    dtMaster = fc.GetData("SELECT * FROM PROCESS_" + Pid + "_MAster WHERE Master_Id=" + dtFile.Rows[0]["Master_Id"]);
                                    if (dtMaster.Rows.Count > 0)
                                    {
                                        
                                        cTGet.Phone_No = dtMaster.Rows[0]["Phone_No"].ToString();
                                        cTGet.Master_Id = dtMaster.Rows[0]["Master_Id"].ToString();
                                        cTGet.SrNo = dtFile.Rows[0]["SrNo"].ToString();
                                        cTGet.CustomerName = dtMaster.Rows[0]["Customer_Name"].ToString();
                                        // As in GetNextCall, the first campaign is reported
                                        // whatever campaign the callback row belongs to.
                                        cTGet.CampaignId = SplitCampaignId[0];
                                        cTGet.EMAIL_ID = dtMaster.Rows[0]["EMAIL_ID"].ToString();
                                        cTGet.Store_Name = dtMaster.Rows[0]["Store_Name"].ToString();
                                        DataTable dtLogReport = fc.GetData("SELECT * FROM Process_" + Pid + "_Log Where Master_Id=" + dtMaster.Rows[0]["Master_Id"].ToString() + " ORDER BY Start_Time DESC");
                                        for (int k = 0; k < dtLogReport.Rows.Count; k++)
                                        {
                                            CallLog callLog = new CallLog();
                                            callLog.CallStatus = dtLogReport.Rows[k]["CallStatus"].ToString();
                                            callLog.CallTime = dtLogReport.Rows[k]["Start_time"].ToString();
                                            callLog.Remarks = dtLogReport.Rows[k]["Remarks"].ToString();
                                            callLogs.Add(callLog);
                                        }
                                        cTGet.CallLogRep = callLogs;
                                    }
                                    else
                                    {
                                        cTRes.result = "No Record Found";
                                    }
                                }
                                else
                                {
                                    cTRes.result = "No Record Found";
                                }
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        if (cTRes.result == "" || cTRes.result == null)
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTGet));
        }
        else
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        }
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------SAVE CALL----------------
    /// <summary>
    /// SaveCall
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="masterId"></param>
    /// <param name="campaignID"></param>
    /// <param name="phoneNo"></param>
    /// <param name="srNo"></param>
    /// <param name="callStatus"></param>
    /// <param name="SubCallStatus"></param>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <param name="callbackSetTime"></param>
    /// <param name="customerName"></param>
    /// <param name="emailId"></param>
    /// <param name="Store_Name"></param>
    /// <param name="Remarks"></param>
    /// <param name="Recordingbase64"></param>
    /// <param name="attachments"></param>
    [WebMethod]
    public static void SaveCall(string userName, string masterId, string campaignID, string phoneNo, string srNo, string callStatus, string SubCallStatus, string startTime, string endTime, string callbackSetTime, string customerName, string emailId, string Store_Name, string Remarks, string Recordingbase64,string[] attachments)
    {
        // Only result is set on this reply. The caller learns the new ids only indirectly, through
        // later lookups.
        clsResponse cTRes = new clsResponse();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";

            // Required fields are tested in order, and the first empty one is named in the reply.
            // SubCallStatus, callbackSetTime, the contact fields, Remarks, Recordingbase64 and
            // attachments are not tested for emptiness. masterId, srNo and campaignID must be
            // non-empty even for a new contact, where a masterId of 0 or less starts creation.
            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else if (masterId == "")
            {
                cTRes.result = "masterId Required";
            }
            else if (campaignID == "")
            {
                cTRes.result = "campaignID Required";
            }
            else if (phoneNo == "")
            {
                cTRes.result = "phoneNo Required";
            }
            else if (srNo == "")
            {
                cTRes.result = "srNo Required";
            }
            else if (callStatus == "")
            {
                cTRes.result = "callStatus Required";
            }
            else if (startTime == "")
            {
                cTRes.result = "startDate Required";
            }
            else if (!fc.IsDate(fc.DateToMDY(startTime)))
            {
                // Start and end times are validated after conversion by fc.DateToMDY, and the
                // message quotes the MM/dd/yyyy hh:mm pattern. callbackSetTime is validated only
                // when it is non-empty.
                cTRes.result = "startTime date format not match(MM/dd/yyyy hh:mm)";
            }
            else if (endTime == "")
            {
                cTRes.result = "endDate Required";
            }
            else if (!fc.IsDate(fc.DateToMDY(endTime)))
            {
                cTRes.result = "endTime date format not match(MM/dd/yyyy hh:mm)";
            }
            else if (callbackSetTime != "" && !fc.IsDate(fc.DateToMDY(callbackSetTime)))
            {
                cTRes.result = "callbackSetTime date format not match(MM/dd/yyyy hh:mm)";
            }
            else
            {
                // Escaping happens after validation, so the date checks above saw the raw strings.
                // customerName, emailId and Store_Name are stripped or escaped inline at each
                // place they are used instead.
                userName = userName.Trim().Replace("'", "''");
                phoneNo = SqlText(phoneNo);
                srNo = SqlText(srNo);
                callStatus = SqlText(callStatus);
                SubCallStatus = SqlText(SubCallStatus);
                startTime = SqlText(startTime);
                endTime = SqlText(endTime);
                callbackSetTime = SqlText(callbackSetTime);
                // Team_Leader_Id is read as well, because it is copied into the call log row.
                DataTable dtAP = fc.GetData("select pid,ExtentionNo,Team_Leader_Id from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {

                                // A masterId that fc.StringToInt turns into 0 or less marks a new
                                // contact. The method creates a master row and a mapping row, then
                                // replaces masterId, srNo and campaignID with the new ids and the
                                // first campaign.
                                if (fc.StringToInt(masterId) <= 0)
                                {
                                    string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                    string[] SplitCampaignId = strSplitCampaignId.Split(',');
                                    campaignID = SplitCampaignId[0];
                                    

                                    // Inserts the new contact with source file name 'FROM APP' and
                                    // IsDNC 0. SELECT SCOPE_IDENTITY() after the INSERT returns
                                    // the new Master_Id as text. Quotes are removed from the name
                                    // fields here, while the update below doubles them.
                                    masterId = fc.ExecuteScalarString("INSERT INTO PROCESS_" + Pid + "_Master (Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName,IsDNC,Customer_Name,Email_Id,Store_Name) VALUES('" + phoneNo + "',0,GETDATE(),'FROM APP',0,'" + customerName.Trim().Replace("'","")+"','"+ emailId.Trim().Replace("'", "") + "','"+ Store_Name.Trim().Replace("'", "")+"')SELECT SCOPE_IDENTITY()");

                                    // Creates the campaign mapping row with one attempt already
                                    // counted and the chosen disposition. When a callback time is
                                    // given, the callback phone, time and type 'Telecaller
                                    // Callback' are filled; otherwise they are NULL. Map_To_Agent
                                    // is taken from the disposition's CallStatus row, with 0 when
                                    // that value is NULL.
                                    int mSrNo = fc.ExecuteScalar("INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type,Map_To_Agent,Agent_Id,Last_Call_Time,No_Of_Attempts,Disposition)  Values(" + SplitCampaignId[0] + "," + masterId + ",0,0,0,1" + (callbackSetTime != "" ? ",'" + phoneNo + "','" + callbackSetTime + "','Telecaller Callback'" : ",NULL,NULL,NULL") + ",'" + fc.ExecuteScalarString("SELECT ISNULL(Map_To_Agent,0) FROM CallStatus WHERE Call_Status='" + callStatus + "'") + "','" + userName + "',GETDATE(),1,'" + callStatus + "')SELECT SCOPE_IDENTITY()");

                                    // The new mapping identity becomes srNo, so the log insert and
                                    // the mapping update below refer to the row just created.
                                    srNo = mSrNo.ToString();
                                }
                                else
                                {
                                    // For an existing contact, the ids are passed through
                                    // fc.StringToInt so that they enter the SQL below as numbers.
                                    masterId = fc.StringToInt(masterId).ToString();
                                    srNo = fc.StringToInt(srNo).ToString();
                                    campaignID = fc.StringToInt(campaignID).ToString();
                                }
                                // Overwrites name, email and store on every save, so blank values
                                // sent by the app replace the stored ones.
                                fc.ExecuteCommand("Update Process_" + Pid + "_Master SET Customer_Name='" + customerName.Trim().Replace("'", "''")+"',Email_Id='"+ emailId.Trim().Replace("'", "''") + "',Store_Name='"+ Store_Name.Trim().Replace("'", "''") + "' WHERE Master_Id="+masterId);
                                // Writes the call log row and returns its Log_Id through
                                // SCOPE_IDENTITY. Duration is stored as minutes with the seconds
                                // as hundredths: 125 seconds gives 125/60 = 2 by integer division
                                // plus (125 % 60)/100 = 0.05, so 2.05. Callback_Set_Time is either
                                // NULL or the quoted literal built by DateToMDYWithNull.
                                string strLastLogattID = fc.ExecuteScalarString("INSERT INTO Process_" + Pid + "_Log (Call_Log_Attempt,SrNo,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Team_Leader_Id,Duration,Callback_Set_Time,Remarks)VALUES(1," + srNo + "," + masterId + ",'" + fc.StringToPhoneNo(phoneNo) + "','" + ExtentionNo + "','" + userName + "','" + startTime + "','" + endTime + "','Dialed','" + callStatus + "','" + SubCallStatus + "'," + campaignID + "," + fc.StringToInt(dtAP.Rows[0]["Team_Leader_Id"].ToString()) + ",convert(decimal(10,2),convert(int,(DateDiff(second,'" + startTime + "','" + endTime + "'))) / 60 +((convert(decimal(10,2),(DateDiff(second,'" + startTime + "','" + endTime + "'))) % 60)/100)),"+ DateToMDYWithNull(fc.DateToMDY(callbackSetTime)) + ",'" + Remarks.Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");


                                // With a callback time, the mapping row is reopened with Dialed=0
                                // and the callback phone, time and type 'Telecaller'. Without one,
                                // Dialed is set to 1 and the callback fields are cleared.
                                string strSetCallbackSetTime = "";
                                if (callbackSetTime != "")
                                {
                                    strSetCallbackSetTime = ",Call_Again_Time ='" + callbackSetTime + "',Dialed=0,Call_Again_PhoneNo='" + phoneNo + "',Call_Again_Type='Telecaller'";
                                }
                                else
                                {
                                    strSetCallbackSetTime = ",Call_Again_Time =NULL,Dialed=1,Call_Again_PhoneNo=NULL,Call_Again_Type=NULL";
                                }
                                // Updates the mapping row found by SrNo with the disposition,
                                // agent, time, new Log_Id and one more attempt. For a contact
                                // created in this call, the row was inserted with 1 attempt and
                                // reads 2 after this update.
                                fc.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Map_To_Agent='" + fc.ExecuteScalarString("SELECT ISNULL(Map_To_Agent,0) FROM CallStatus WHERE Call_Status='" + callStatus + "'") + "',Agent_Id = '" + userName + "',Last_Call_Time =GETDATE(),Last_Log_Id=" + fc.StringToInt(strLastLogattID) + ",No_Of_Attempts=No_Of_Attempts+1,Disposition = '" + callStatus + "'" + strSetCallbackSetTime + " WHERE SrNo = '" + srNo + "'");

                                // Returns the agent to Idle, using the campaign this call was
                                // saved under.
                                fc.ExecuteCommand("UpdateCRMState 'Idle','" + ExtentionNo + "','','','" + userName + "'," + Pid + "," + campaignID + ",'',0,''");

                                // An empty string decodes to zero bytes, so no file is written.
                                // Null or non-base64 text throws, and the reply becomes "Error"
                                // even though the database writes above have already been issued.
                                byte[] bytes = Convert.FromBase64String(Recordingbase64);
                                if (bytes.Count() > 0)
                                {
                                    DateTime dtTime = DateTime.Now;
                                    // Uses the same timestamp format that ManualDial uses for its
                                    // unique id. The value is stored as Unique_Id on the log row
                                    // to tie the file to the call.
                                    string strUniqueId = dtTime.ToString("yyyyMMdd-HHmmss-ffff");
                                    // The name has the form
                                    // "<timestamp>-<phone>-<masterId>-<logId>-<agent>.amr".
                                    // Characters that are invalid in file names, and backslashes,
                                    // are removed from the phone and agent name by splitting on
                                    // them, and the pieces are joined with "_".
                                    string FileName = strUniqueId + "-" + string.Join("_", phoneNo.Split(Path.GetInvalidFileNameChars().Concat(new[] { '\\' }).ToArray())) + "-" + masterId + "-" + strLastLogattID + "-" + string.Join("_", userName.Split(Path.GetInvalidFileNameChars().Concat(new[] { '\\' }).ToArray())) + ".amr";

                                    string FilePath = "~\\RecordingFiles\\";

                                    // Recordings go into one folder per day under
                                    // ~/RecordingFiles, and the folder is created the first time
                                    // it is needed.
                                    if (!Directory.Exists(HostingEnvironment.MapPath(FilePath + DateTime.Now.ToString("yyyy-MM-dd"))))
                                        Directory.CreateDirectory(HostingEnvironment.MapPath(FilePath + DateTime.Now.ToString("yyyy-MM-dd")));

                                    string strFilePath = HostingEnvironment.MapPath(FilePath + DateTime.Now.ToString("yyyy-MM-dd") + "\\" + FileName);
                                    File.WriteAllBytes(strFilePath, bytes);
                                    // The log row is marked as connected and given the timestamp
                                    // id only after the file has been written.
                                    fc.ExecuteCommand("Update Process_" + Pid + "_Log SET Unique_Id='" + strUniqueId + "',Call_connected=1 Where Log_Id=" + strLastLogattID);
                                }

                                #region ---------SAVE IMAGEs-------------
                                // Each entry is a base64 image. It is saved as
                                // "<pid>-<masterId>-<logId>-<index>.png" in the process's
                                // attachment folder, and one attachment row per file records that
                                // name as the description and the virtual path. Entries that
                                // decode to zero bytes are skipped.
                                if(attachments!=null)
                                {
                                    for(int i=0;i<attachments.Length;i++)
                                    {
                                        byte[] bytesImages = Convert.FromBase64String(attachments[i]);

                                        if (bytesImages.Count() > 0)
                                        {
                                            string strFilePath = HostingEnvironment.MapPath("~\\Process_" + Pid + "_Attachement\\" + Pid + "-" + masterId + "-" + strLastLogattID + "-" + i.ToString() + ".png");
                                            File.WriteAllBytes(strFilePath, bytesImages);

                                            fc.ExecuteCommand("INSERT INTO Process_" + Pid + "_Attachement(Master_Id,Attachement_Description,Attachement_Path) Values('" + masterId + "','" + Pid + "-" + masterId + "-" + strLastLogattID + "-" + i.ToString() + "','~\\Process_" + Pid + "_Attachement\\" + Pid + "-" + masterId + "-" + strLastLogattID + "-" + i.ToString() + ".png')");
                                        
                                        }
                                    }
                                 }
                                #endregion

                                // SUCCESS is set only after every row and file has been written.
                                // An exception part-way through leaves the earlier rows and files
                                // in place.
                                cTRes.result = "SUCCESS";
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------MANUAL DIAL-------------
    /// <param name="userName"></param>
    /// <param name="PhoneNo"></param>
    [WebMethod]
    public static void ManualDial(string userName, string PhoneNo)
    {
        clsResponse cTRes = new clsResponse();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');
                                string strUniqueId;
                                DateTime dtTime = DateTime.Now;
                                // Same yyyyMMdd-HHmmss-ffff timestamp format that SaveCall uses
                                // for recording ids.
                                strUniqueId = dtTime.ToString("yyyyMMdd-HHmmss-ffff");
                                // Requests an outbound manual call: state 'Manual', the phone
                                // number with quotes doubled, the timestamp unique id, an empty
                                // agent name and 'OUT' as the last argument. PhoneNo is not
                                // checked for emptiness, and SUCCESS only means the procedure call
                                // returned.
                                fc.ExecuteCommand("UpdateCRMState 'Manual','" + ExtentionNo + "','" + SqlText(PhoneNo) + "','" + strUniqueId.Replace("'", "''") + "',''," + Pid + "," + SplitCampaignId[0].ToString() + ",'',0,'OUT'");

                                cTRes.result = "SUCCESS";
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    #region --------------CHANGE PASSWORD-------------
    /// <summary>
    /// ChangePassword
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="oldPassword"></param>
    /// <param name="newPassword"></param>
    [WebMethod]
    public static void ChangePassword(string userName, string oldPassword, string newPassword)
    {
        clsResponse cTRes = new clsResponse();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            // No extension check runs here, so an agent who is logged out can still change the
            // password.
            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();

                                // One UPDATE both verifies and changes the password. It matches
                                // only when the name and the hash of the trimmed old password fit,
                                // and it stores the hash of the new password trimmed and with
                                // quotes removed. r is the affected row count, and only exactly 1
                                // counts as success.
                                int r = fc.ExecuteCommand("UPDATE Admin_Agent_Master SET Agent_Pwd='"+fc.GetHash(newPassword.Trim().Replace("'", ""))+"' WHERE Agent_Name='"+userName+"' AND Agent_Pwd='"+fc.GetHash(oldPassword.Trim())+"'");
                                if (r == 1)
                                    cTRes.result = "SUCCESS";
                                else
                                cTRes.result = "Please recheck old password or login with a valid agent name ";
                    }
                    else
                    {
                        // Reached when the pid is 0 or less. When no enabled agent row exists at
                        // all, no branch sets result, and the reply carries a null result.
                        cTRes.result = "Either agent name not exists or is not active";
                    }
                }
               
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion


    #region --------------SERACH CONTACT NO-------------
    /// <summary>
    /// SearchPhoneNo
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="PhoneNo"></param>
    [WebMethod]
    public static void SearchPhoneNo(string userName, string PhoneNo)
    {
        clsResponse cTRes = new clsResponse();
        DataTable dtFile = new DataTable();
        DataTable dtMaster = new DataTable();
        // Filled with the same fields and history as in GetNextCall.
        clsRecord cTGet = new clsRecord();
        List<CallLog> callLogs = new List<CallLog>();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {
                                string strSplitCampaignId = string.Join(",", fc.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + userName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2));
                                string[] SplitCampaignId = strSplitCampaignId.Split(',');


                                // Finds a contact in this process whose Phone_No exactly equals
                                // the input, with quotes removed and trimmed, and that has a
                                // mapping row. With several mappings, TOP 1 without ORDER BY
                                // returns any one of them.
                                dtFile = fc.GetData("select TOP 1 Phone_No,Master_Id,SrNo,Customer_Name,EMAIL_ID,Store_Name from process_"+Pid+"_master PM JOIN Campaign_"+Pid+"_Mapping CM ON PM.Master_Id=CM.Customer_Id WHERE Phone_No='"+ PhoneNo.Replace("'","").Trim() + "'");
                                if (dtFile.Rows.Count > 0)
                                {
                                    // Reads the full master row by Master_Id and builds the same
                                    // record-and-history reply as GetNextCall.
                                    dtMaster = fc.GetData("SELECT * FROM PROCESS_" + Pid + "_MAster WHERE Master_Id=" + dtFile.Rows[0]["Master_Id"]);
                                    if (dtMaster.Rows.Count > 0)
                                    {

                                        cTGet.Phone_No = dtMaster.Rows[0]["Phone_No"].ToString();
                                        cTGet.Master_Id = dtMaster.Rows[0]["Master_Id"].ToString();
                                        cTGet.SrNo = dtFile.Rows[0]["SrNo"].ToString();
                                        cTGet.CustomerName = dtMaster.Rows[0]["Customer_Name"].ToString();
                                        cTGet.CampaignId = SplitCampaignId[0];
                                        cTGet.EMAIL_ID = dtMaster.Rows[0]["EMAIL_ID"].ToString();
                                        cTGet.Store_Name = dtMaster.Rows[0]["Store_Name"].ToString();
                                        DataTable dtLogReport = fc.GetData("SELECT * FROM Process_" + Pid + "_Log Where Master_Id=" + dtMaster.Rows[0]["Master_Id"].ToString() + " ORDER BY Start_Time DESC");
                                        for (int k = 0; k < dtLogReport.Rows.Count; k++)
                                        {
                                            CallLog callLog = new CallLog();
                                            callLog.CallStatus = dtLogReport.Rows[k]["CallStatus"].ToString();
                                            callLog.CallTime = dtLogReport.Rows[k]["Start_time"].ToString();
                                            callLog.Remarks = dtLogReport.Rows[k]["Remarks"].ToString();
                                            callLogs.Add(callLog);
                                        }
                                        cTGet.CallLogRep = callLogs;
                                    }
                                    else
                                    {
                                        cTRes.result = "No Record Found";
                                    }
                                }
                                else
                                {
                                    cTRes.result = "No Record Found";
                                }
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        if (cTRes.result == "" || cTRes.result == null)
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTGet));
        }
        else
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        }
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }
    #endregion

    /// <summary>
    /// Decodes a base64 string and writes it under ~/Documents as a new .wav file named with a
    /// GUID. The decode and write run before the try, so their exceptions are not caught here. On
    /// success the reply's result stays null.
    /// </summary>
    public static void SaveFile(string filestream)
    {
        clsResponse cTRes = new clsResponse();
        string FileName = HostingEnvironment.MapPath("~\\Documents\\" + Guid.NewGuid() + ".wav");
        byte[] bytes = Convert.FromBase64String(filestream);
        File.WriteAllBytes(FileName, bytes);
        try
        {
            FunciotnClass fun = new FunciotnClass();
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }

        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();
    }

    /// <summary>
    /// Contact payload for GetNextCall, GetCallBack and SearchPhoneNo. SaveCall takes Master_Id,
    /// SrNo and CampaignId back to update the same contact and mapping row.
    /// </summary>
    public class clsRecord
    {
        public string Phone_No { get; set; }
        public string Master_Id { get; set; }
        public string SrNo { get; set; }
        public string CampaignId { get; set; }
        public string CustomerName { get; set; }
        public string EMAIL_ID { get; set; }
        public string Store_Name { get; set; }
        /// <summary>
        /// History rows for the contact, newest first, built from the process log table.
        /// </summary>
        public List<CallLog> CallLogRep { get; set; }

    }

    public class FamilySize
    {
        public string Family_Size { get; set; }
    }

    /// <summary>
    /// Break entry in GetArray's reply. Beak_Time holds Agent_Break_Master.break_time as text.
    /// </summary>
    public class AgentBreak
    {
        public string Break_Name { get; set; }
        public string Beak_Time { get; set; }
    }
    /// <summary>
    /// One history entry per log row. CallTime is Start_time as DataRow ToString renders it, so its
    /// format follows the server's culture.
    /// </summary>
    public class CallLog
    {
        public string CallStatus { get; set; }
        public string Remarks { get; set; }       
        public string CallTime { get; set; }
    }

    #region ------------GET ARRAY-----------
    /// <summary>
    /// GetArray
    /// </summary>
    /// <param name="userName"></param>
    public static void GetArray(string userName)
    {
        clsResponse cTRes = new clsResponse();
        DataTable dtCallStatus = new DataTable();
        List<Disposition> dispositions = new List<Disposition>();
        List<AgentBreak> agentBreaks = new List<AgentBreak>();
        // Holds the break rows, and their count alone decides which object is sent at the end.
        DataTable dt = new DataTable();

        AllArray cTGet = new AllArray();
        try
        {
            FunciotnClass fc = new FunciotnClass();

            string ExtentionNo = "";
            string Pid = "0";


            if (userName == "")
            {
                cTRes.result = "UserName Required";
            }
            else
            {
                userName = userName.Trim().Replace("'", "''");
                DataTable dtAP = fc.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + userName + "'");
                if (dtAP.Rows.Count > 0)
                {
                    if (fc.StringToInt(dtAP.Rows[0]["pid"].ToString()) > 0)
                    {
                        Pid = dtAP.Rows[0]["pid"].ToString();
                        ExtentionNo = dtAP.Rows[0]["ExtentionNo"].ToString();
                        if (dtAP.Rows[0]["pid"].ToString() != "")
                        {
                            if (fc.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name !='' AND Extention_No = '" + ExtentionNo + "'") > 0)
                            {

                                // Family size choices come from a single comma-separated
                                // Combo_Value for field mFamily_Size in this process. For example,
                                // "1,2,3" becomes three entries, and an empty value gives an array
                                // holding one empty string.
                                string strFamilySize = fc.ExecuteScalarString("SELECT Combo_Value FROM Process_master WHERE Field_Name='mFamily_Size' AND PId=" + Pid);
                                string[] SplitFamilySize = strFamilySize.Split(',');

                                dtCallStatus = fc.GetData("SELECT Call_Status,Sub_Dispositions,IsSetCallBack FROM CallStatus WHERE Agent_Selectable=1 AND PId=" + Pid);

                                // Read the same way as the family size list, from field
                                // mPrevious_Company.
                                string strPreviousCompany = fc.ExecuteScalarString("SELECT Combo_Value FROM Process_master WHERE Field_Name='mPrevious_Company' AND PId=" + Pid);

                                dt = fc.GetData("SELECT Break_Name,break_time FROM Agent_Break_Master JOIN Process_Break ON Process_Break.Break_Id=Agent_Break_Master.Break_Id WHERE Agent_Break_Master.Break_Id > 0 AND PID=" + Pid + " ORDER BY Break_Name ");
                                string[] SplitPreviousCompany = strPreviousCompany.Split(',');


                                // Each selectable disposition becomes a Disposition with its
                                // status name and IsSetCallBack copied as text.
                                for (int i = 0; i < dtCallStatus.Rows.Count; i++)
                                {
                                    Disposition disposition = new Disposition();
                                    disposition.Call_Status = dtCallStatus.Rows[i]["Call_Status"].ToString();
                                    disposition.IsSetCallBack = dtCallStatus.Rows[i]["IsSetCallBack"].ToString();
                                    dispositions.Add(disposition);
                                }

                                // Copies each break with its name and time, in the name order of
                                // the query.
                                for(int i=0;i<dt.Rows.Count;i++)
                                {
                                    AgentBreak agentBreak = new AgentBreak();
                                    agentBreak.Break_Name = dt.Rows[i]["Break_Name"].ToString();
                                    agentBreak.Beak_Time= dt.Rows[i]["break_time"].ToString();
                                    agentBreaks.Add(agentBreak);
                                }

                                cTGet.ABreak = agentBreaks;
                                cTGet.ADisposition = dispositions;
                                cTGet.FamilySize = SplitFamilySize;
                                cTGet.PreviousCompany= SplitPreviousCompany;
                                // Set when the disposition table is empty. The reply below is
                                // chosen by the break count, so this message is sent only when
                                // there are also no break rows.
                                if (dtCallStatus.Rows.Count <= 0)
                                {
                                    cTRes.result = "No FamilySize found";
                                }
                            }
                            else
                            {
                                cTRes.result = "Already Logout";
                            }
                        }
                        else
                        {
                            cTRes.result = "Extention not assigned";
                        }
                    }
                    else
                    {
                        cTRes.result = "Process not assigned";
                    }
                }
                else
                {
                    cTRes.result = "Either agent name not exists or is not active";
                }
            }
        }
        catch (Exception e)
        {
            cTRes.result = "Error" + e.Message.ToString();
        }
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        // With any break rows, the whole AllArray is sent even if result holds a message. With
        // none, the message object is sent; after an early failure, dt is still the empty table
        // created above.
        if (dt.Rows.Count <= 0)
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTRes));
        }
        else
        {
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(cTGet));
        }
        HttpContext.Current.Response.Flush();
        HttpContext.Current.Response.End();

    }
    #endregion

    #region ---------MIN FUNCTIONS---------
    /// <summary>
    /// Disposition entry in GetArray's reply. Both values are the CallStatus columns as text.
    /// </summary>
    public class Disposition
    {
        public string Call_Status { get; set; }
        public string IsSetCallBack { get; set; }
    }

    public class PreviousCompany
    {
        public string Previous_Company { get; set; }
    }

    /// <summary>
    /// Combined lookup reply of GetArray: option lists from Process_master plus breaks and
    /// dispositions, so the client can load all of them with one call.
    /// </summary>
    public class AllArray
    {
        public string[] FamilySize { get; set; }
        public string[] PreviousCompany { get; set; }

        public List<AgentBreak> ABreak { get; set; }

        public List<Disposition> ADisposition { get; set; }
    }

    /// <summary>
    /// Turns a slash-separated date into a quoted SQL literal with its first two parts swapped, or
    /// the bare word NULL for an empty string. For example, "d/m/yyyy hh:mm" splits into "d", "m"
    /// and "yyyy hh:mm" and returns "'m/d/yyyy hh:mm'". A string of only slashes and spaces returns
    /// "", and any other string with fewer than two slashes throws IndexOutOfRangeException.
    /// SaveCall places the result directly into the log INSERT.
    /// </summary>
    public static string DateToMDYWithNull(string dt)
    {
        if (dt == "")
            return "NULL";

        string[] strOrignal = dt.Split('/');
        string strTest = dt.Replace('/', ' ');
        if (strTest.Trim() == "")
            return "";
        return "'" + strOrignal[1] + "/" + strOrignal[0] + "/" + strOrignal[2] + "'";
    }

    /// <summary>
    /// Keeps only the date part of a date-time string and rewrites it with slashes, keeping the
    /// order of its parts. For example, "dd-MM-yyyy hh:mm" is cut at the first space to
    /// "dd-MM-yyyy" and returns "dd/MM/yyyy". Inputs of eight characters or fewer, or with fewer
    /// than three parts, return "". Parts after the third are dropped, and when both separators
    /// appear, the '-' split runs last and wins.
    /// </summary>
    public static string DateToMDYDate(string dt)
    {
        string strMTD = "";
        if (dt.Length > 8)
        {
            if (dt.IndexOf(' ') > 0)
            {
                dt = dt.Substring(0, dt.IndexOf(' '));
            }
            if (dt.Contains("/"))
            {
                string[] str = dt.Split('/');
                if (str.Length >= 3)
                {
                    strMTD = str[0] + "/" + str[1] + "/" + str[2];
                }
            }
            if (dt.Contains("-"))
            {
                string[] str = dt.Split('-');
                if (str.Length >= 3)
                {
                    strMTD = str[0] + "/" + str[1] + "/" + str[2];
                }
            }
        }
        return strMTD;
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example, it's
    /// becomes it''s. A null input returns null, which string concatenation then treats as empty.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    #endregion

}
