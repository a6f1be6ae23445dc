/*
 * Serves a plain-text HTTP endpoint through which an outside system logs agents in and out,
 * changes their call state, queues and dispositions dialing records, and maintains breaks and
 * agent accounts. Page_Load reads the RequestFor query value, upper-cases it and runs one branch
 * of a long if/else chain. Each branch checks its own parameters, writes a short message at the
 * first failure, or builds SQL text and runs it through FunctionClassObj. Branches that act on an
 * agent first call GetExtNo, which fills the ExtNo field from the ExtNo or AgentName parameter.
 * Any exception is caught at the end and returned as "Error" followed by its message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;

public partial class ExternalAPI1 : System.Web.UI.Page
{
    #region "Deceleration"

    /// <summary>
    /// FunctionClassObj runs every SQL statement on this page and supplies the helper checks
    /// (StringToInt, IsPhoneNo, GetHash, SendSMS). Branches read its results by convention: an
    /// empty string from ExecuteScalarString means "not found", and a count of zero or less from
    /// ExecuteScalar means "no row".
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myobj = new MyDataPage();

    /// <summary>
    /// Pid and Cid start as "0". LOGOUT, IDLE, BREAK and MANUALDIAL never assign them, so their
    /// UpdateCRMState calls pass process 0 and campaign 0. Splitting the default Cid "0" on commas
    /// gives the single element "0".
    /// </summary>
    string Pid = "0";
    string Cid = "0";
    string PhoneNo = "";
    string LeadId = "";
    string BatchId = "";
    string sFileName = "";
    string sPhoneNo = "";
    /// <summary>
    /// CallBackDateTime holds a SQL expression, not a date value. It is a quoted literal with its
    /// quotes doubled, the word GETDATE(), or NULL, and it is concatenated into UPDATE and INSERT
    /// text as is.
    /// </summary>
    string CallBackDateTime = "";
    string strQuery = "";
    string ExtNo = "";
    string AgentName = "";
    string Disposition = "";
    string AgentPassword = "";
    /// <summary>
    /// PrimaryKey is the column that identifies a record in Process_{Pid}_Master. It is read from
    /// the process table's Primary_Key_Field, and the branches fall back to Phone_No when that
    /// field is empty. PrimarkyKeyValue is the value matched against that column.
    /// </summary>
    private string PrimaryKey = "";
    private string PrimarkyKeyValue = "";
    /// <summary>
    /// RequestFor holds the upper-cased request name, so "login", "Login" and "LOGIN" all select
    /// the same branch.
    /// </summary>
    private string RequestFor = "";

    int isDNC = 0;
    /// <summary>
    /// result serves several unrelated uses: a scalar lookup in SETFOLLOWUP, the count returned by
    /// ExecuteCommand in the callback and disposition branches, the TryParse output for Break_Time,
    /// and the loop index in the DNC branches.
    /// </summary>
    int result = 0;
    /// <summary>
    /// SrNo is set only by INSERTRECORD. When it is above zero, the campaign-mapping update there
    /// targets that one mapping row instead of every row of the customer.
    /// </summary>
    int SrNo = 0;

    /// <summary>
    /// dt receives the full process list in ADDDNC and DELETEDNC, which then walk it row by row.
    /// </summary>
    DataTable dt = new DataTable();
    #endregion

    /// <summary>
    /// Every outcome, success or failure, is returned as plain text through Response.Write, and
    /// callers tell outcomes apart by the message text. Many actions answer "Success", but some
    /// branches use their own wording, and the list branches return one value per line.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A missing RequestFor key (null) and an empty value are both rejected before any
            // branch runs.
            if (Request.QueryString["RequestFor"] == null)
            {
                Response.Write("RequestFor Required");
                return;
            }
            else if (Request.QueryString["RequestFor"].ToString() == "")
            {
                Response.Write("RequestFor value Required");
                return;
            }

            RequestFor = Request.QueryString["RequestFor"].ToString().ToUpper();

            #region Login
            // LOGIN checks parameters in a fixed order and reports only the first missing or bad
            // one. Pid must convert to a number above zero through StringToInt. Cid is only tested
            // for presence here, and its comma-separated pieces are tested for integers after the
            // database checks.
            if (RequestFor == "LOGIN")
            {
                if (Request.QueryString["Pid"] == null)
                {

                    Response.Write("PId Required");
                }
                else if (Request.QueryString["Pid"].ToString() == "")
                {
                    Response.Write("PId value Required");
                }
                else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                {
                    Response.Write("PId should be numeric and greater than zero Required !!");
                }
                else if (Request.QueryString["Cid"] == null)
                {

                    Response.Write("CId Required");
                }
                else if (Request.QueryString["Cid"].ToString() == "")
                {
                    Response.Write("CId value Required");
                }
                else if (Request.QueryString["AgentName"] == null)
                {
                    Response.Write("AgentName Required");
                }
                else if (Request.QueryString["AgentName"].ToString() == "")
                {
                    Response.Write("AgentName value Required");
                }
                else if (Request.QueryString["ExtNo"] == null)
                {
                    Response.Write("ExtNo Required");
                }
                else if (Request.QueryString["ExtNo"].ToString() == "")
                {
                    Response.Write("ExtNo value Required");
                }                
                else if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "'") <= 0)
                {
                    Response.Write("Agent Name " + Request.QueryString["AgentName"].ToString() + " not exist");
                }
                else if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "'") > 0)
                {
                    Response.Write(Request.QueryString["AgentName"].ToString() + " already login");
                }
                else
                {
                    Pid = Request.QueryString["Pid"].ToString();
                    Cid = Request.QueryString["Cid"].ToString();
                    ExtNo = Request.QueryString["ExtNo"].ToString().Replace("'", "''");
                    AgentName = Request.QueryString["AgentName"].ToString();
                    // Cid may name several campaigns, e.g. "4,7". The first piece ("4") becomes
                    // the extension's current campaign and is passed to UpdateCRMState, while the
                    // whole list feeds the ACD query below.
                    string[] _Cid=Cid.Split(new char[] { ',' });
                    foreach (string c in _Cid)
                    {
                        int cNum;
                        // Int32.TryParse rejects pieces such as "x", or the empty piece that a
                        // trailing comma produces ("4," splits into "4" and ""). The request then
                        // stops before any row has been changed.
                        if (!Int32.TryParse(c, out cNum))
                        {
                            Response.Write("Cid should be numeric and greater than zero Required !!");
                            return;
                        }
                    }

                    // The extension row is claimed for the agent and reset: caller and called
                    // number cleared, log-in, last and state times set to now, PBX_Login set to 1,
                    // and SrNo, Manual_On and Take_Next_Call zeroed. The row is matched on
                    // Extention_No.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + AgentName.Replace("'", "''") + "',Campaign_Id='" + _Cid[0].ToString() + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + ExtNo + "'");
                    // Old ACD rows are deleted before the insert, so the extension ends up with
                    // exactly the ACD codes of the campaigns in this request and none left over
                    // from an earlier login.
                    FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + ExtNo + "'");
                    // Only campaigns of the given process whose ACD_Code is set and not '0' get an
                    // Extention_ACD row. Listed campaigns without a code are left out without any
                    // message.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + ExtNo + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ("+Cid+") AND process_id="+Pid+") ");
                    // Two states are recorded in this order, Login and then Idle, so Idle is the
                    // last state written for the agent. Both calls pass the first campaign of the
                    // list.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'',0,''");
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'',0,''");
                    Response.Write("Success");
                }
            }
            #endregion

            #region Logout
            else if (RequestFor == "LOGOUT")
            {
                // LOGOUT needs at least one of ExtNo or AgentName. When both are sent, they must
                // sit on the same Admin_Extention_Master row, otherwise the request stops before
                // GetExtNo.
                if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                else
                {
                    if (Request.QueryString["AgentName"] != null && Request.QueryString["ExtNo"] != null)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "' AND Extention_No='" + Request.QueryString["ExtNo"].ToString().Replace("'", "''") + "'") <= 0)
                        {
                            Response.Write("ExtNo or Agent Name combination not match");
                            return;
                        }
                    }
                    // GetExtNo fills the ExtNo field. An empty result means the given extension
                    // does not exist, or no extension holds the named agent.
                    GetExtNo();
                    if (ExtNo == "")
                    {
                        Response.Write("Either Agent Not Login OR Not Exists or extension no not exist");
                        return;
                    }
                    // AgentName is re-read from the query because GetExtNo sets that field only
                    // when no ExtNo was supplied. A missing parameter becomes "" so that the
                    // Replace call below never runs on null.
                    AgentName = Request.QueryString["AgentName"] == null ? "" : Request.QueryString["AgentName"];
                    string[] _Cid = Cid.Split(new char[] { ',' });
                    // The ACD rows go first, and then the extension's agent, campaign, caller,
                    // called number, log-in time, break name and CRM unique id are cleared,
                    // undoing what LOGIN wrote.
                    FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + ExtNo + "'");
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + ExtNo + "'");
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Logout','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'',0,''");
                    Response.Write("Success");
                }
            }
            #endregion

            #region "BREAK,INCOMING,OUTGOING"
            else if (RequestFor == "BREAK" || RequestFor == "INCOMING" || RequestFor == "OUTGOING")
            {
                // Only INCOMING and OUTGOING require Pid and Cid, while BREAK keeps the "0"
                // defaults. Cid is not tested for numbers here, so a list such as "4,7" passes and
                // only its first piece reaches UpdateCRMState.
                if (RequestFor == "INCOMING" || RequestFor == "OUTGOING")
                {
                    if (Request.QueryString["Pid"] == null)
                    {

                        Response.Write("PId Required");
                        return;
                    }
                    else if (Request.QueryString["Pid"].ToString() == "")
                    {
                        Response.Write("PId value Required");
                        return;
                    }
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                    {
                        Response.Write("PId should be numeric and greater than zero Required !!");
                        return;
                    }
                    else if (Request.QueryString["Cid"] == null)
                    {

                        Response.Write("CId Required");
                        return;
                    }
                    else if (Request.QueryString["Cid"].ToString() == "")
                    {
                        Response.Write("CId value Required");
                        return;
                    }
                    else{
                        Cid = Request.QueryString["Cid"];
                        Pid = Request.QueryString["Pid"];
                    }
                }
                if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                // When both identifiers are sent, they must match one extension row. With only one
                // of them, GetExtNo resolves the extension on its own.
                if (Request.QueryString["AgentName"] != null && Request.QueryString["ExtNo"] != null)
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "' AND Extention_No='" + Request.QueryString["ExtNo"].ToString().Replace("'", "''") + "'") <= 0)
                    {
                        Response.Write("ExtNo or Agent Name combination not match");
                        return;
                    }
                }
                GetExtNo();
                if (ExtNo == "")
                {
                    Response.Write("Either Agent Not Login OR Not Exists or extension no not exist");
                    return;
                }
                AgentName = Request.QueryString["AgentName"] == null ? "" : Request.QueryString["AgentName"];
                string[] _Cid = Cid.Split(new char[] { ',' });
                if (RequestFor == "BREAK")
                {
                    if (Request.QueryString["BreakName"] == null)
                    {
                        Response.Write("BreakName Required");
                        return;
                    }
                    else if (Request.QueryString["BreakName"].ToString() == "")
                    {
                        Response.Write("BreakName value Required");
                        return;
                    }
                    // The break must exist in Agent_Break_Master, and an empty lookup result is
                    // reported as "BreakName not found". Both the break name (quotes doubled) and
                    // its Break_Id are passed to UpdateCRMState in the break name and break id
                    // positions.
                    string BreakId = FunctionClassObj.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + Request.QueryString["BreakName"].ToString().Replace("'", "''") + "'");
                    if (BreakId == "")
                    {
                        Response.Write("BreakName not found");
                        return;
                    }
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Break','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'" + Request.QueryString["BreakName"].ToString().Replace("'", "''") + "'," + BreakId + ",''");
                    Response.Write("Success");
                }
                else if (RequestFor == "INCOMING")
                {

                    // INCOMING and OUTGOING differ only in the state name passed. Both use the Pid
                    // and Cid taken from the query above.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Incoming','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'',0,''");
                    Response.Write("Success");

                }
                else if (RequestFor == "OUTGOING")
                {
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Outgoing','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'',0,''");
                    Response.Write("Success");
                }
            }
            #endregion

            #region IDLE
            else if (RequestFor == "IDLE")
            {
                if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                else
                {
                    if (Request.QueryString["AgentName"] != null && Request.QueryString["ExtNo"] != null)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "' AND Extention_No='" + Request.QueryString["ExtNo"].ToString().Replace("'", "''") + "'") <= 0)
                        {
                            Response.Write("ExtNo or Agent Name combination not match");
                            return;
                        }
                    }
                    GetExtNo();
                    if (ExtNo == "")
                    {
                        Response.Write("Either Agent Not Login OR Not Exists or extension no not exist");
                        return;
                    }
                    AgentName = Request.QueryString["AgentName"] == null ? "" : Request.QueryString["AgentName"];
                    string[] _Cid = Cid.Split(new char[] { ',' });
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + _Cid[0].ToString() + ",'',0,''");
                    Response.Write("Success");
                }
            }
            #endregion

            #region "HANGUP,HOLD,UNHOLD,CONF,REDIRECT"
            else if (RequestFor.Contains("HANGUP") || RequestFor.Contains("HOLD") || RequestFor.Contains("UNHOLD") || RequestFor.Contains("CONF") || RequestFor.Contains("REDIRECT"))
            {
                if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                else
                {
                    // Unlike LOGOUT and IDLE, this branch does not cross-check the ExtNo and
                    // AgentName pair. GetExtNo simply prefers ExtNo when it is present.
                    GetExtNo();
                    if (ExtNo == "")
                    {
                        Response.Write("Either Agent Not Login OR Not Exists or extention not exists");
                        return;
                    }
                    // The upper-cased request name, e.g. HANGUP or CONF, is stored as is in the
                    // extension's PBX_COMMAND column. This branch does nothing else with it.
                    FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='" + RequestFor.Replace("'", "''") + "' WHERE Extention_No='" + ExtNo + "'");
                    Response.Write("Success");
                }
            }
            #endregion

            #region "DataUpload"
            else if (RequestFor == "DATAUPLOAD")
            {
                // DATAUPLOAD adds a comma-separated list of numbers to a named file of one
                // campaign, creating the file row when the name is new.
                string[] MobileNo;

                string Mobile = Request.QueryString["Mobile"].ToString(); 
                // Trim applies only to the whole string, so spaces next to inner commas stay in
                // the pieces. Every piece must be non-empty and pass IsPhoneNo before anything is
                // written; "a,,b" or a trailing comma produces an empty piece and stops the
                // request.
                MobileNo = Mobile.Trim().Split(new char[] { ',' });
                
                for (int i = 0; i <= MobileNo.Length-1; i++)
                { 
                    if(String.IsNullOrEmpty(MobileNo[i].ToString()))
                    {
                        Response.Write("There is blank Mobile No in List!!!");
                        return; 
                    }
                    else
                    {
                        if (!FunctionClassObj.IsPhoneNo(MobileNo[i].ToString()))
                        {
                            Response.Write("There is a Invalid Mobile No in List!!!");
                            return;
                        }
                    }
                }   

                // These locals hide the Pid and Cid fields within this branch. Pid becomes part of
                // the table names, e.g. Pid 3 selects File_3_Master, Process_3_Master and
                // Campaign_3_Mapping.
                string Pid = Request.QueryString["Pid"].ToString();
                string Cid = Request.QueryString["Cid"].ToString().Replace("'", "''");
                string FileName = Request.QueryString["FileName"].ToString().Replace("'", "''");
                
                // These checks catch only empty values. The parameters must be present, because
                // ToString is already called on them above.
                if (String.IsNullOrEmpty(Pid))
                {
                    Response.Write("Process Id Required!!!");
                    return;
                }
                if (String.IsNullOrEmpty(Cid))
                {
                    Response.Write("Campaign Id Required!!!");
                    return;
                }

               
                    // The process and the campaign must appear together on one Campaign_Master
                    // row. The query returns 1 or 0, which Convert.ToBoolean turns into true or
                    // false.
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Campaign_Master where process_id = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and Campaign_Id = '"+ Request.QueryString["Cid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        Response.Write("Process Id and Campaign Id does not exists!!!");
                        return;
                    }
                    
                    if (String.IsNullOrEmpty(FileName))
                    {
                        Response.Write("File Name Required!!!");
                        return;
                    }

                    // For a file name that already exists, one batch stamps Updated_On and returns
                    // its File_Id. The numbers are then appended to that file, so no duplicate
                    // file row is created.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from File_" + Pid + "_Master where File_Name = '"+ FileName + "') select 1 else select 0")))
                    {
                        int File_ID = FunctionClassObj.ExecuteScalar("update File_" + Pid + "_Master set Updated_On = getdate() where File_Name = '"+ FileName + "'; select File_Id from File_" + Pid + "_Master where File_Name = '"+ FileName + "'");
                        for (int i = 0; i <= MobileNo.Length-1; i++)
                        {     
                            // A number already present in the process master is skipped entirely:
                            // it gets no new master row and no mapping to this file or campaign.
                            // Only new numbers are inserted and mapped.
                            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from process_" + Pid + "_Master where Phone_No = '" + MobileNo[i].ToString() + "') select 1 else select 0")))
                            { 
                                // The insert and SCOPE_IDENTITY() run in one batch, so the value
                                // returned is the id of the row just added. That id becomes
                                // Customer_Id in the mapping row, with dialed set to 0.
                                string sSanPhoneMaster = "Insert into Process_" + Pid + "_Master(Phone_No, SAN_InsertDate, SAN_FileName) values('" + MobileNo[i].ToString() + "', getdate(), '" + FileName + "');Select  SCOPE_IDENTITY();";
                                int Customer_ID = FunctionClassObj.ExecuteScalar(sSanPhoneMaster);
                                string Sql1 = "Insert into Campaign_" + Pid + "_Mapping(campaign_Id, Customer_Id, dialed, file_Id)values('" + Cid + "', '" + Customer_ID + "', 0, '" + File_ID + "')";
                                FunctionClassObj.ExecuteCommand(Sql1);
                            }
                        }
                        Response.Write("Successfully Inserted!!!");
                        return;
                    }
                    else
                    {
                        // A new file row is created with isActive 0 and with its deletion mark,
                        // priority and callback-retention flags at 0. SCOPE_IDENTITY() in the same
                        // batch returns its File_Id.
                        string Sql = "Insert into File_" + Pid + "_Master (File_Name, Inserted_On, isActive, Mark_For_Deletion, File_Priority, Retain_CallBack)values('"+ FileName + "', getdate(), 0, 0, 0, 0); select SCOPE_IDENTITY(); ";
                        int File_ID = FunctionClassObj.ExecuteScalar(Sql);
                        
                        // This loop is the same as the one in the existing-file branch. The two
                        // branches differ only in how File_ID is obtained.
                        for (int i = 0; i <= MobileNo.Length-1; i++)
                        {     
                            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from process_" + Pid + "_Master where Phone_No = '" + MobileNo[i].ToString() + "') select 1 else select 0")))
                            { 
                                string sSanPhoneMaster = "Insert into Process_" + Pid + "_Master(Phone_No, SAN_InsertDate, SAN_FileName) values('" + MobileNo[i].ToString() + "', getdate(), '" + FileName + "');Select  SCOPE_IDENTITY();";
                                int Customer_ID = FunctionClassObj.ExecuteScalar(sSanPhoneMaster);
                                string Sql1 = "Insert into Campaign_" + Pid + "_Mapping(campaign_Id, Customer_Id, dialed, file_Id)values('" + Cid + "', '" + Customer_ID + "', 0, '" + File_ID + "')";
                                FunctionClassObj.ExecuteCommand(Sql1);
                            }
                        }
                        Response.Write("Successfully Inserted!!!");
                        return;
                    }
            }
            #endregion

            #region "GETCALLERID"
            else if (RequestFor == "GETCALLERID")
            {
                // GETCALLERID resolves the extension the same way as the state branches, but it
                // does not cross-check the ExtNo and AgentName pair.
                if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                else
                {
                    GetExtNo();
                    if (ExtNo == "")
                    {
                        Response.Write("Either Agent Not Login OR Not Exists");
                        return;
                    }
                    // The Caller_ID column of the resolved extension is written back as the entire
                    // response body, with no label or Success prefix.
                    Response.Write(FunctionClassObj.ExecuteScalarString("SELECT Caller_ID FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'"));
                }
            }
            #endregion

            #region Insert Record
            else if (RequestFor == "INSERTRECORD")
            {
                // INSERTRECORD requires Pid and Cid to convert to numbers above zero, and PhoneNo
                // to pass IsPhoneNo, before it reads any optional parameter.
                if (Request.QueryString["Pid"] == null)
                {

                    Response.Write("PId Required");
                }
                else if (Request.QueryString["Pid"].ToString() == "")
                {
                    Response.Write("PId value Required");
                }
                else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                {
                    Response.Write("PId should be numeric and greater than zero Required !!");
                }
                else if (Request.QueryString["Cid"] == null)
                {

                    Response.Write("CId Required");
                }
                else if (Request.QueryString["Cid"].ToString() == "")
                {
                    Response.Write("CId value Required");
                }
                else if (FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()) <= 0)
                {
                    Response.Write("Cid should be numeric and greater than zero Required !!");
                }
                else if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                {
                    Response.Write("Invalid Phone No.");
                }
                else
                {
                    // Numbers of at most 10 characters are kept as sent. For longer ones,
                    // SubString is asked for 10 characters starting at length minus ten, e.g.
                    // position 2 for a 12-character number.
                    if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                    {
                        sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                    }
                    else
                    {
                        sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
                    }
                    // These defaults apply when the caller sends nothing: file name and call-again
                    // type "External Interface", and file id "1". FileId is overwritten by the
                    // file upsert below on both paths.
                    string FileId = "1"; string FileName = "External Interface"; string CallAgainType = "External Interface";
                    bool updateMaster = true,updateCampaign=true;
                    Pid = Request.QueryString["Pid"];
                    // UpdateCampaign and UpdateMaster stay on unless sent as "0" or "false" in any
                    // letter case. Any other value, such as "no", leaves them on.
                    if (Request.QueryString["UpdateCampaign"] != null)
                    {
                        if (Request.QueryString["UpdateCampaign"].ToString() == "0" || Request.QueryString["UpdateCampaign"].ToString().ToLower() == "false")
                        {
                            updateCampaign = false;
                        }
                    }
                    if (Request.QueryString["UpdateMaster"] != null)
                    {
                        if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                        {
                            updateMaster = false;
                        }
                    }

                    if (Request.QueryString["FileName"] != null && !String.IsNullOrEmpty(Request.QueryString["FileName"].ToString()))
                    {
                        FileName = Request.QueryString["FileName"].ToString();
                    }
                    
                    if (Request.QueryString["CallAgainType"] != null && !String.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
                    {
                        CallAgainType = Request.QueryString["CallAgainType"].ToString();
                    }

                    if (Request.QueryString["SrNo"] != null)
                    {
                        SrNo = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString());
                    }
                    // Dashes are turned into slashes before IsDate, which expects month/day/year,
                    // so a value written with dashes is accepted in that order. A value that fails
                    // the check silently falls back to GETDATE().
                    if (Request.QueryString["CallBackDateTime"] != null && IsDate(Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/")))
                        CallBackDateTime = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/").Replace("'", "''") + "'";
                    else
                        CallBackDateTime = "GETDATE()";

                    // The process's Primary_Key_Field names the query parameter that identifies
                    // the record. For example, a key field Cust_Code requires a Cust_Code=... pair
                    // in the request, or the request stops with "Primary Key Required".
                    PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid + "");
                    if (PrimaryKey != "")
                    {
                        if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                        {
                            Response.Write("Primary Key Required =" + PrimaryKey);
                            return;
                        }
                        PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                    }
                    else
                    {
                        // With no configured key, the trimmed phone number acts as the key, and
                        // records are matched on Phone_No.
                        PrimaryKey = "Phone_No";
                        PrimarkyKeyValue = sPhoneNo;
                    }

                    Pid = Request.QueryString["Pid"].ToString();
                    Cid = Request.QueryString["Cid"].ToString();
                    // With IsFileWise=1, records are grouped into one file per day, named from the
                    // current date in yyyyddMM order (year, day, month) plus ".ei". Otherwise the
                    // requested file name, or the default, is used.
                    if (Request.QueryString["IsFileWise"] != null && FunctionClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
                    {
                        sFileName = DateTime.Now.ToString("yyyyddMM") + ".ei";
                        // The batch either reopens an existing file (stamping Updated_On and
                        // clearing Mark_for_Deletion) and selects its File_Id, or inserts a new
                        // active file and selects SCOPE_IDENTITY(). Both paths return a single
                        // value, read here as a string.
                        strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "') > 0)"
                                        + " BEGIN"
                                        + "    UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sFileName + "' "
                                        + "  SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "' "
                                        + " END "
                                        + " ELSE"
                                        + "    BEGIN"
                                        + "     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileName + "',GETDATE(),1,0)"
                                        + "    SELECT Scope_Identity() "
                                        + "  END";
                        FileId = FunctionClassObj.ExecuteScalarString(strQuery);
                    }
                    else
                    {
                        // This is the same upsert keyed on FileName instead of the daily name, so
                        // repeated calls with one file name reuse one file row.
                        strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "') > 0)"
                                        + " BEGIN"
                                        + "    UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "' "
                                        + "  SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "' "
                                        + " END "
                                        + " ELSE"
                                        + "    BEGIN"
                                        + "     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileName + "',GETDATE(),1,0)"
                                        + "    SELECT Scope_Identity() "
                                        + "  END";
                        FileId = FunctionClassObj.ExecuteScalarString(strQuery);
                    }
                    // Query and form values are merged into one list of name=value strings.
                    // Decoding happens before the split on '&', so values must not contain '&' or
                    // '=' once decoded. RequestFor is always in the query here, so Substring(1)
                    // only removes the leading '?'.
                    string ParaList1 = Server.UrlDecode(Request.Url.Query);
                    string[] ParaList = ParaList1.Substring(1).Split(new char[] { '&' });

                    string PostData = Server.UrlDecode(Request.Form.ToString());
                    // Request.Form.ToString() yields the posted fields in the same name=value&...
                    // shape, so posted fields add columns exactly like query parameters do.
                    string[] arrPostData = PostData.Split(new char[] { '&' });

                    string[] arrParaMerge = new string[ParaList.Length + arrPostData.Length];

                    ParaList.CopyTo(arrParaMerge, 0);
                    arrPostData.CopyTo(arrParaMerge, ParaList.Length);

                    int Is_DNC = 0;
                    DataTable dtbl = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");

                    // The DNC lookup runs only when Company_Setup names a DNC table and phone
                    // column and the process has Check_DNC = 1. The first Company_Setup row is
                    // used, and a row with Opstype 'A' for this number sets Is_DNC to 1.
                    if (dtbl.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid +"")== 1)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtbl.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtbl.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
                        {
                            Is_DNC = 1;
                        }
                    }
                    // strQuery1 grows into one T-SQL batch that upserts the master record, then
                    // its campaign mapping, and finally selects @Master_Id. The insert runs when
                    // no row holds the key value, or, with the Phone_No key, also when the process
                    // allows duplicate numbers.
                    string strQuery1 = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue.Replace("'", "''") + "') "
                    + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "")
                    + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
                    // strParameter collects the VALUES list while strQuery1 collects the column
                    // list. Both are extended in the same loop, so each column and its value stay
                    // at the same position.
                    string strParameter = ") VALUES(GETDATE(),'" + FileName + "','" + sPhoneNo + "'," + Is_DNC + "";
                    foreach (string s in arrParaMerge)
                    {
                        // Each string is split on '=', so "Note=a=b" yields column Note with value
                        // "a", and strings without '=' are skipped. Control parameters in the list
                        // below never become columns. Every other pair is written to a column of
                        // that name, which must exist in Process_{Pid}_Master or the batch fails
                        // and the catch reports the SQL error.
                        string[] sPara = s.Split(new char[] { '=' });
                        if (sPara.Length > 1)
                        {
                            if (sPara[0].ToString().ToUpper() != "REQUESTFOR" && sPara[0].ToString().ToUpper() != "CALLBACKDATETIME" && sPara[0].ToString().ToUpper() != "SRNO" && sPara[0].ToString().ToUpper() != "MODULE" && sPara[0].ToString().ToUpper() != "ACTION" && sPara[0].ToString().ToUpper() != "USERNAME" && sPara[0].ToString().ToUpper() != "PASSWORD" && sPara[0].ToString().ToUpper() != "PHONENO" && sPara[0].ToString().ToUpper() != "CID" && sPara[0].ToString().ToUpper() != "PID" && sPara[0].ToString().ToUpper() != "SETCALLBACK" && sPara[0].ToString().ToUpper() != "SENDAUTOSMS" && sPara[0].ToString().ToUpper() != "SMSTEMPLATEID" && sPara[0].ToString().ToUpper() != "ISFILEWISE" && sPara[0].ToString().ToUpper() != "UPDATEMASTER" && sPara[0].ToString().ToUpper() != "FILENAME" && sPara[0].ToString().ToUpper() != "CALLAGAINTYPE" && sPara[0].ToString().ToUpper() != "EXTNO" && sPara[0].ToString().ToUpper() != "UPDATECAMPAIGN")
                            {
                                // Column names lose ';' and quotes and have ']' doubled inside the
                                // brackets. Values lose ';' and single quotes, so "ab'c" is stored
                                // as "abc".
                                strQuery1 = strQuery1 + ",[" + sPara[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                                strParameter = strParameter + ",'" + sPara[1].ToString().Replace(";", "").Replace("'", "") + "'";
                            }
                        }
                    }
                    // This closes the VALUES list and captures the new Master_Id inside the same
                    // batch.
                    strQuery1 = strQuery1 + strParameter + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                    // With UpdateMaster on, an existing record gets the same extra columns plus
                    // file name, insert date, DNC flag and phone, and @Master_Id is read back by
                    // key. With it off, there is no ELSE, so for an existing record @Master_Id
                    // keeps the NULL it was declared with.
                    if (updateMaster)
                    {
                        strQuery1 += " ELSE ";
                        strQuery1 += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + FileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + Is_DNC + ",Phone_No='" + sPhoneNo + "'";
                        
                        foreach (string s in arrParaMerge)
                        {
                            string[] sPara = s.Split(new char[] { '=' });
                            if (sPara.Length > 1)
                            {
                                if (sPara[0].ToString().ToUpper() != "REQUESTFOR" && sPara[0].ToString().ToUpper() != "CALLBACKDATETIME" && sPara[0].ToString().ToUpper() != "SRNO" && sPara[0].ToString().ToUpper() != "MODULE" && sPara[0].ToString().ToUpper() != "ACTION" && sPara[0].ToString().ToUpper() != "USERNAME" && sPara[0].ToString().ToUpper() != "PASSWORD" && sPara[0].ToString().ToUpper() != "PHONENO" && sPara[0].ToString().ToUpper() != "CID" && sPara[0].ToString().ToUpper() != "PID" && sPara[0].ToString().ToUpper() != "SETCALLBACK" && sPara[0].ToString().ToUpper() != "SENDAUTOSMS" && sPara[0].ToString().ToUpper() != "SMSTEMPLATEID" && sPara[0].ToString().ToUpper() != "ISFILEWISE" && sPara[0].ToString().ToUpper() != "UPDATEMASTER" && sPara[0].ToString().ToUpper() != "FILENAME" && sPara[0].ToString().ToUpper() != "CALLAGAINTYPE" && sPara[0].ToString().ToUpper() != "EXTNO" && sPara[0].ToString().ToUpper() != "UPDATECAMPAIGN")
                                {
                                    strQuery1 += ",[" + sPara[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + sPara[1].ToString().Replace(";", "").Replace("'", "") + "'";
                                }
                            }
                        }
                        strQuery1 = strQuery1 + " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue.Replace("'", "''") + "';";
                        strQuery1 += " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue.Replace("'", "''") + "'; END";
                    }
                    
                        // The mapping row is keyed by customer, campaign and file. Only when
                        // SetCallBack is 1 are the call-again phone, time and type filled;
                        // otherwise all three are NULL.
                        strQuery1 += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(FileId) + ")  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                                        " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(FileId) + "" +
                                        ((FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) != 1) ?
                                        ",NULL,NULL,NULL" : ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + CallAgainType + "'") + ") ";
                    if (updateCampaign)
                    {
                        // With UpdateCampaign on, an existing mapping is queued again: Dialed is
                        // set to 0, Do_Not_Call, Call_Connected and Unique_Id are cleared, and
                        // Call_Again_Time is set only when SetCallBack is 1. A positive SrNo
                        // targets that mapping row instead of the customer.
                        strQuery1 += " ELSE " +
                                     " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? CallBackDateTime : "null") + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + (SrNo > 0 ? " AND SrNo=" + SrNo : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunctionClassObj.StringToInt(FileId) + ";";
                    }
                    // The whole batch runs in one ExecuteScalar call, and its trailing SELECT
                    // returns @Master_Id. The success path below runs only when that value is 1 or
                    // more; otherwise nothing is written to the response.
                    int MasterId = FunctionClassObj.ExecuteScalar(strQuery1 + " SELECT @Master_Id");

                    if (MasterId >= 1)
                    {
                        //Code for Auto Sms
                        if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                        {
                            // Auto SMS needs both SendAutoSMS and SMSTemplateId to be present, and
                            // the value of SendAutoSMS is never examined. An empty template text
                            // skips sending.
                            string strBodyBeforeReplace = FunctionClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString() + "'");
                            if (!string.IsNullOrEmpty(strBodyBeforeReplace))
                            {
                                // Branch placeholders such as <<Branch_Name>> are filled from the
                                // branch linked to the new master record. When no branch row is
                                // found, they stay in the text unchanged.
                                DataTable dtBranchDetails = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + Pid + "_Master ON Process_" + Pid + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + MasterId + "'");
                                if (dtBranchDetails.Rows.Count > 0)
                                {
                                    strBodyBeforeReplace = strBodyBeforeReplace.Replace("<<Branch_Name>>", dtBranchDetails.Rows[0]["Branch_Name"].ToString());
                                    strBodyBeforeReplace = strBodyBeforeReplace.Replace("<<Branch_Contact_Person>>", dtBranchDetails.Rows[0]["Contact_Person"].ToString());
                                    strBodyBeforeReplace = strBodyBeforeReplace.Replace("<<Branch_Address>>", dtBranchDetails.Rows[0]["Branch_Address"].ToString());
                                    strBodyBeforeReplace = strBodyBeforeReplace.Replace("<<Branch_PhoneNo>>", dtBranchDetails.Rows[0]["Branch_PhoneNo"].ToString());
                                    strBodyBeforeReplace = strBodyBeforeReplace.Replace("<<Branch_EmailId>>", dtBranchDetails.Rows[0]["Branch_EmailId"].ToString());
                                }

                                // Every remaining name=value pair then fills <<name>> in the
                                // template, e.g. City=X replaces <<City>> with X. This exclusion
                                // list differs from the column list above, so Pid, Cid and
                                // FileName can also serve as placeholders.
                                foreach (string s in arrParaMerge)
                                {
                                    string[] sPara = s.Split(new char[] { '=' });
                                    if (sPara.Length > 1)
                                    {
                                        if (sPara[0].ToString().ToUpper() != "MODULE" && sPara[0].ToString().ToUpper() != "ACTION" && sPara[0].ToString().ToUpper() != "USERNAME" && sPara[0].ToString().ToUpper() != "PASSWORD" && sPara[0].ToString().ToUpper() != "PHONENO" && sPara[0].ToString().ToUpper() != "CAMPAIGN" && sPara[0].ToString().ToUpper() != "PROCESS" && sPara[0].ToString().ToUpper() != "SETCALLBACK" && sPara[0].ToString().ToUpper() != "SENDAUTOSMS" && sPara[0].ToString().ToUpper() != "SMSTEMPLATEID" && sPara[0].ToString().ToUpper() != "ISFILEWISE" && sPara[0].ToString().ToUpper() != "CALLAGAINTYPE")
                                        {
                                            strBodyBeforeReplace = strBodyBeforeReplace.Replace("<<" + sPara[0].ToString().Replace(";", "").Replace("'", "") + ">>", sPara[1].ToString().Replace(";", "").Replace("'", ""));
                                        }
                                    }
                                }
                                // The process's Authentication_String is passed as SendSMS's first
                                // argument. The send result is then logged together with the
                                // number, the filled body, the source "External API" and the
                                // process.
                                string strUserName = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + Pid + "'");
                                string SMSResult = FunctionClassObj.SendSMS(strUserName, sPhoneNo, strBodyBeforeReplace);
                                FunctionClassObj.generateSMSLog(sPhoneNo, strBodyBeforeReplace, SMSResult, "External API", Pid);
                            }

                        }
                        //End SMS Code

                        if (Request.QueryString["ExtNo"] != null)
                        {
                            // When ExtNo is given, the record is also handed to the agent on that
                            // extension as a manual outgoing call, passing the number and the key
                            // value. The record is already saved by then, so the "not login" reply
                            // still begins with Success.
                            ExtNo = Request.QueryString["ExtNo"];
                            if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                            {
                                Response.Write("Success Agent not login on this extention");
                                
                                return;
                            }
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + ExtNo + "','" + sPhoneNo + "','" + PrimarkyKeyValue.Replace("'", "''") + "'," +
                                                                                                          "'',"+Pid+ "," + Cid + ",'',0,'OUT'");
                            Response.Write("Success");
                        }
                        else
                        {

                            Response.Write("Success");
                        }
                    }
                }
            }
            #endregion

            #region"StopCallBack"

            else if (RequestFor == "STOPCALLBACK")
            {
                // STOPCALLBACK requires only Pid, and it does not check that Pid is numeric.
                if (Request.QueryString["Pid"] == null)
                {
                    Response.Write("PId Required");
                }
                else if (Request.QueryString["Pid"].ToString() == "")
                {
                    Response.Write("PId value Required");
                }
                else
                {
                    Pid = Request.QueryString["Pid"].ToString();
                    PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid + "");
                    if (PrimaryKey != "")
                    {
                        if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                        {
                            Response.Write("Primary Key Required =" + PrimaryKey);
                            return;
                        }
                        PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                    }
                    else
                    {
                        // With no configured key, the number is validated and shortened to its
                        // last ten characters the same way as in INSERTRECORD before it serves as
                        // the Phone_No key.
                        if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
                        {
                            Response.Write("PhoneNo or Primary Key required for StopCallBack !");
                            return;
                        }
                        if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        {
                            Response.Write("Invalid Phone No.");
                            return;
                        }
                        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                        {
                            sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                        }
                        else
                        {
                            sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
                        }
                        PrimaryKey = "Phone_No";
                        PrimarkyKeyValue = sPhoneNo;
                    }
                    // Stop_Calling is set on every mapping of the matched record in every
                    // campaign, but only where the mapping's File_Id exists in File_{Pid}_Master,
                    // because of the join. The count returned by ExecuteCommand decides between
                    // Success and Fail.
                    result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=1 FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  " +
                                                            "WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id " +
                                                            "AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id " +
                                                            "AND Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "'");
                    if (result > 0)
                    {
                        Response.Write("Success");
                    }
                    else
                    {
                        Response.Write("Fail");
                    }
                }
            }
            #endregion

            #region "SetCallBack"
            else if (RequestFor == "SETCALLBACK")
            {
                if (Request.QueryString["Pid"] == null)
                {
                    Response.Write("PId Required");
                }
                else if (Request.QueryString["Pid"].ToString() == "")
                {
                    Response.Write("PId value Required");
                }
                else
                {
                    Pid = Request.QueryString["Pid"].ToString();
                    PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid + "");
                    // Key resolution works as in STOPCALLBACK: a configured key requires its
                    // parameter, and otherwise the shortened phone number is used.
                    if (PrimaryKey != "")
                    {
                        if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                        {
                            Response.Write("Primary Key Required =" + PrimaryKey);
                            return;
                        }
                        PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                    }
                    else
                    {
                        if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
                        {
                            Response.Write("PhoneNo or Primary Key required for SetCallBack !");
                            return;
                        }
                        if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        {
                            Response.Write("Invalid Phone No.");
                            return;
                        }
                        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                        {
                            sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                        }
                        else
                        {
                            sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
                        }
                        PrimaryKey = "Phone_No";
                        PrimarkyKeyValue = sPhoneNo;
                    }
                    CallBackDateTime = "";
                    // A missing, empty or unparseable CallBackTime all fall back to GETDATE()
                    // without an error. The check runs on DateToMDYDate's conversion, but the
                    // original text is what goes into the SQL.
                    if (Request.QueryString["CallBackTime"] == null || Request.QueryString["CallBackTime"].ToString() == "")
                    {
                        CallBackDateTime = "GETDATE()";
                    }
                    else if (FunctionClassObj.IsDate(FunctionClassObj.DateToMDYDate(Request.QueryString["CallBackTime"].ToString())))
                    {
                        CallBackDateTime = "'" + Request.QueryString["CallBackTime"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        CallBackDateTime = "GETDATE()";
                    }

                    // The record is queued again in every campaign: Stop_Calling and Dialed go to
                    // 0 and Call_Again_Time is set. This is again limited to mappings whose file
                    // row exists.
                    result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=0,Dialed=0,Call_Again_Time=" + CallBackDateTime + " FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  " +
                                                            "WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id " +
                                                            "AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id " +
                                                            "AND Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "'");
                    if (result > 0)
                    {
                        Response.Write("Success");
                    }
                    else
                    {
                        Response.Write("Fail");
                    }
                }


            }
            #endregion

            #region "SetDisposition"
            else if (RequestFor == "SETDISPOSITION")
            {
                // SETDISPOSITION requires PhoneNo and Disposition even when the process has its
                // own key, because these checks run before the key is resolved.
                if (Request.QueryString["Pid"] == null)
                {
                    Response.Write("PId Required");
                }
                else if (Request.QueryString["Pid"].ToString() == "")
                {
                    Response.Write("PId value Required");
                }
                else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                {
                    Response.Write("PId should be numeric and greater than zero Required !!");
                }
                else if (Request.QueryString["Cid"] == null)
                {

                    Response.Write("CId Required");
                }
                else if (Request.QueryString["Cid"].ToString() == "")
                {
                    Response.Write("CId value Required");
                }
                else if (FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()) <= 0)
                {
                    Response.Write("Cid should be numeric and greater than zero Required !!");
                }
                else if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (Request.QueryString["Disposition"] == null)
                {
                    Response.Write("Disposition Required");
                }
                else if (Request.QueryString["Disposition"].ToString() == "")
                {
                    Response.Write("Disposition value Required");
                }
                else
                {
                    Pid = Request.QueryString["Pid"].ToString();
                    Cid = Request.QueryString["Cid"].ToString();
                    // NULL is kept when no CallBackTime is sent, which clears Call_Again_Time in
                    // the update. A value that fails this page's IsDate (month/day/year before the
                    // first space, with no dash conversion) stops the request, whereas SETCALLBACK
                    // falls back silently.
                    CallBackDateTime = "NULL";
                    if (Request.QueryString["CallBackTime"] != null && Request.QueryString["CallBackTime"] != "")
                    {
                        if (IsDate(Request.QueryString["CallBackTime"]))
                        {

                            CallBackDateTime = "'" + Request.QueryString["CallBackTime"].Replace("'", "''") + "'";
                        }
                        else
                        {
                            Response.Write("CallBackTime not Valid format(MM/dd/yyyy HH:mm)");
                            return;
                        }
                    }

                    PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid + "");
                    if (PrimaryKey != "")
                    {
                        if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                        {
                            Response.Write("Primary Key Required =" + PrimaryKey);
                            return;
                        }
                        PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                    }
                    else
                    {
                        if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
                        {
                            Response.Write("PhoneNo or Primary Key required for SetCallBack !");
                            return;
                        }
                        if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        {
                            Response.Write("Invalid Phone No.");
                            return;
                        }
                        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                        {
                            sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                        }
                        else
                        {
                            sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
                        }
                        PrimaryKey = "Phone_No";
                        PrimarkyKeyValue = sPhoneNo;
                    }
                        // The mappings in the given campaign are marked dialed, with the
                        // disposition and the call-again time. The returned count decides Success
                        // or Fail, which is written after the log step.
                        result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Dialed=1,Call_Again_Time=" + CallBackDateTime + " , Disposition='" + Request.QueryString["Disposition"].ToString().Replace("'", "''") + "'" +
                                                     " FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id=" +
                                                    " Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id" +
                                                    " AND Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "'" +
                                                    " AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cid);

                        // Only the first matching mapping row feeds the log entry. If several
                        // files hold the record in this campaign, the others get no log entry.
                        DataTable dtblDisposition = FunctionClassObj.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + Pid + "_Mapping " +
                                                            "JOIN Process_" + Pid + "_Master ON Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id " +
                                                            "JOIN File_" + Pid + "_Master ON File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id " +
                                                            "WHERE Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cid);

                        if(dtblDisposition.Rows.Count > 0)
                        {
                            // Start and end time are both set to now, and CallStatus holds the
                            // disposition. A missing ExtNo becomes an empty string in the SQL,
                            // since concatenating null gives nothing. PhoneNo is logged as sent,
                            // not shortened to ten characters.
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Pid + "_Log(Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No,SAN_Sub_Disposition)" +
                                                                    "VALUES("+FunctionClassObj.StringToInt(dtblDisposition.Rows[0]["Master_Id"].ToString())+"," +
                                                                            FunctionClassObj.StringToInt(dtblDisposition.Rows[0]["SrNo"].ToString()) + "," +
                                                                            FunctionClassObj.StringToInt(dtblDisposition.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + Request.QueryString["Disposition"].ToString().Replace("'", "''") + "'," +
                                                                                "'" + Convert.ToString(Request.QueryString["ExtNo"]) + "','" + Request.QueryString["PhoneNo"].ToString() + "'," +
                                                                                "'" + (Request.QueryString["SubDisposition"] == null ? "" : Request.QueryString["SubDisposition"].Replace("'", "''")) + "') ");
                        }
                        if (result > 0)
                        {
                            Response.Write("Success");
                        }
                        else
                        {
                            Response.Write("Fail");
                        }
                    }
                }
           
            #endregion

            #region "ManualDial"
            else if (RequestFor == "MANUALDIAL")
            {
                // MANUALDIAL validates the number before it resolves the extension, so a bad
                // number is reported even when the agent is unknown.
                if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                {
                    Response.Write("Invalid Phone No.");
                }
                else if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                else
                {
                    GetExtNo();
                    if (ExtNo == "")
                    {
                        Response.Write("Either agent not Login or not exists or extention not exists");
                        return;
                    }
                    // Beyond the extension existing, an agent must be seated on it (non-empty
                    // Agent_Name), and its CRM_STATE must not be BREAK in any letter case.
                    if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                    {                       
                        Response.Write("Agent not login on this extention !!");
                        return;
                    }
                    if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'").ToUpper() == "BREAK")
                    {                       
                        Response.Write("Your Extention is on break !!");
                        return;
                    }
                    string SAN_Unique_Id = "";
                    if (Request.QueryString["SAN_Unique_Id"] != null && Request.QueryString["SAN_Unique_Id"].ToString() != "")
                    {
                        SAN_Unique_Id = Request.QueryString["SAN_Unique_Id"];
                    }
                    else
                    {
                        // Without SAN_Unique_Id, an id is built from the current time in
                        // yyyyMMdd-HHmmss-ffff form, down to ten-thousandths of a second.
                        SAN_Unique_Id = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
                    }

                    // The number is passed as sent, without the ten-character shortening used by
                    // INSERTRECORD. Pid and Cid still hold their "0" defaults here.
                    PhoneNo = Request.QueryString["PhoneNo"].ToString();
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + ExtNo + "','" + PhoneNo + "','" + SAN_Unique_Id.Replace("'","''") + "'," +
                                                                                                              "'',"+Pid+"," + Cid + ",'',0,'OUT'");
                    // An optional CRM_UNIQUE_ID is stored on the extension after the state change
                    // has been recorded.
                    if (Request.QueryString["CRM_UNIQUE_ID"] != null && Request.QueryString["CRM_UNIQUE_ID"].ToString() != "")
                    {
                        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + Request.QueryString["CRM_UNIQUE_ID"].ToString().Replace("'","''") + "' WHERE Extention_No='" + ExtNo + "'");                            
                    }
                    Response.Write("Success");
                }
            }
            #endregion

            #region "UpdateCRMUniqueId"
            else if (RequestFor == "UPDATECRMUNIQUEID")
            {
                // When neither ExtNo nor AgentName is sent, GetExtNo leaves ExtNo empty, so the
                // first check below reports it.
                GetExtNo();
                if (ExtNo == "")
                {
                    Response.Write("Either agent not Login or not exists or extention not exists");
                    return;
                }
                if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                {
                    Response.Write("Agent not login on this extention !!");
                    return;
                }
                if(Request.QueryString["CRM_UNIQUE_ID"] == null || Request.QueryString["CRM_UNIQUE_ID"].ToString() =="")
                {
                    Response.Write("CRM unique id required!!");
                    return;
                }
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + Request.QueryString["CRM_UNIQUE_ID"].ToString().Replace("'","''") + "' WHERE Extention_No='" + ExtNo + "'");
                Response.Write("Success");
            }
            #endregion

            #region MANUALMODE
            else if (RequestFor == "MANUALMODE")
            {
                GetExtNo();
                if (ExtNo == "")
                {
                    Response.Write("Either agent not Login or not exists or extention not exists");
                    return;
                }
                if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                {
                    Response.Write("Agent not login on this extention !!");
                    return;
                }
                if (Request.QueryString["MODE"] == null || Request.QueryString["MODE"].ToString() == "")
                {
                    Response.Write("MODE required!!");
                    return;
                }
                // MODE must convert through StringToInt to at most 1. The converted integer, not
                // the raw text, is stored in Manual_On, so "1" stores 1.
                if (FunctionClassObj.StringToInt(Request.QueryString["MODE"].ToString()) > 1)
                {
                    Response.Write("MODE should be 0 or 1 !!");
                    return;
                }
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Manual_On='" +FunctionClassObj.StringToInt( Request.QueryString["MODE"].ToString().Replace("'", "''")) + "' WHERE Extention_No='" + ExtNo + "'");
                Response.Write("Success");
            }
            #endregion

            #region DISPOSECALLONCRM
            else if (RequestFor == "DISPOSECALLONCRM")
            {
                // DISPOSECALLONCRM needs only a resolvable extension and does not check that an
                // agent is seated on it.
                GetExtNo();
                if (ExtNo == "")
                {
                    Response.Write("Either agent not Login or not exists or extention not exists");
                    return;
                }
                if (Request.QueryString["Disposition"] == null || Request.QueryString["Disposition"].ToString() == "")
                {
                    Response.Write("Disposition Required");
                    return;
                }
                // The notification text joins the parts with '#' and leaves out empty ones. For
                // example, Disposition "A" and CallBackDt "B" without a SubDisposition give "A#B",
                // so the meaning of the second part depends on which optional values were sent.
                Disposition = Request.QueryString["Disposition"].ToString();
                if (Request.QueryString["SubDisposition"] != null  && Request.QueryString["SubDisposition"].ToString() !="")
                {
                    Disposition = Disposition + "#" + Request.QueryString["SubDisposition"].ToString();
                }
                if (Request.QueryString["CallBackDt"] != null && Request.QueryString["CallBackDt"].ToString() != "")
                {
                    Disposition= Disposition + "#" + Request.QueryString["CallBackDt"].ToString();
                }
                FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET notification_Sender='External',Admin_notification='" + Disposition.Replace("'", "''") + "' WHERE Extention_No='" + ExtNo + "'");
                Response.Write("Success");
                
            }
            #endregion

            #region OPENCRM
            else if (RequestFor == "OPENCRM")
            {
                // OPENCRM validates the number with spaces removed, so "98765 43210" is checked as
                // "9876543210".
                if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"].Replace(" ",""))))
                {
                    Response.Write("Invalid Phone No.");
                }
                else if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                {
                    Response.Write("ExtNo or Agent Name Required");
                }
                else
                {
                    GetExtNo();
                    if (ExtNo == "")
                    {
                        Response.Write("Either agent not Login or not exists or extention not exists");
                        return;
                    }
                    if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                    {
                        Response.Write("Agent not login on this extention !!");
                        return;
                    }
                    // Only an extension whose CRM_STATE is IDLE in any letter case accepts the
                    // number. A break and an active call both get the same refusal.
                    if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'").ToUpper() != "IDLE")
                    {
                        Response.Write("Your Extention is either on break OR Call !!");
                        return;
                    }
                    // With spaces removed, numbers longer than 10 characters keep their last ten
                    // via Substring(length - 10); for a 12-character number that starts at index
                    // 2.
                    if (Request.QueryString["PhoneNo"].ToString().Replace(" ","").Length > 10)
                    {
                        PhoneNo = Request.QueryString["PhoneNo"].ToString().Replace(" ", "").Substring(Request.QueryString["PhoneNo"].ToString().Replace(" ","").Length - 10);
                    }
                    else
                    {
                        PhoneNo = Request.QueryString["PhoneNo"].ToString().Replace(" ", "");
                    }
                    // The number is stored in API_NO and State is set to 'Manual'. No
                    // UpdateCRMState call is made in this branch.
                    FunctionClassObj.ExecuteCommand("update Admin_Extention_Master set API_NO='" + PhoneNo.Replace(" ","") + "',State='Manual' where Extention_No='" + ExtNo + "'");
                    Response.Write("Success");
                }
            }
            #endregion

            #region GETIDLEAGENTLIST
            else if (RequestFor == "GETIDLEAGENTLIST")
            {
                // Pid and Cid must be present as parameters, because ToString is called on them.
                // These checks catch only empty values.
                if (String.IsNullOrEmpty(Request.QueryString["Pid"].ToString()))
                {
                    Response.Write("PId Required");
                    return;
                }
                // Pid and Cid are each checked separately to appear on some extension row. Only
                // the final query tests the combination, which may then find no idle agent.
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Admin_Extention_Master where pid = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Pid not exist!!");
                    return;
                }
                if (String.IsNullOrEmpty(Request.QueryString["Cid"].ToString()))
                {
                    Response.Write("Cid Required");
                    return;
                }
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Admin_Extention_Master where campaign_id = '" + Request.QueryString["Cid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("cid not exist!!");
                    return;
                }

                // The reply lists agents whose extension is Idle for that process and campaign,
                // one per line, with an HTML break after each name, including the last.
                string s = "SELECT Agent_Name FROM Admin_Extention_Master WHERE CRM_State='Idle' and Agent_Name is not null and pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and campaign_id='" + Request.QueryString["Cid"].Trim().Replace("'", "''") + "'";
                DataTable tblIdlelist = FunctionClassObj.GetData(s);
                List<string> AgentName = new List<string>();
                if (tblIdlelist.Rows.Count > 0)
                
                {
                    for (int i = 0; i < tblIdlelist.Rows.Count; i++)
                    {
                        Response.Write(tblIdlelist.Rows[i]["Agent_Name"].ToString() + "</br>");
                    }
                }
                else
                {
                    Response.Write("Idle Agent not found");
                }
            }
            #endregion

            #region GETLISTQUEUENAMES
            else if (RequestFor == "GETLISTQUEUENAMES")
            {
                string q = "if exists(select 1 from Campaign_Master where Process_Id = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0";
                FunctionClassObj.ExecuteScalar(q);
                // An empty Pid is refused, and the process must own at least one campaign in
                // Campaign_Master.
                if (String.IsNullOrEmpty(Request.QueryString["Pid"].ToString()))
                {
                    Response.Write("PId Required");
                    return;
                }
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Campaign_Master where Process_Id = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Pid not exist!!");
                    return;
                }

                // Each active campaign with an ACD code is returned as its name followed by the
                // code in parentheses, e.g. "Sales( 501 )", one per line.
                string s = "select Campaign_Name+'( '+Convert(varchar,ACD_Code)+' )' CampACD from Campaign_Master where Status=1 and ACD_Code is not null and ACD_Code!='' and Process_Id='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "'";
                DataTable tblAcdCodes = FunctionClassObj.GetData(s);
                List<string> AgentName = new List<string>();
                if (tblAcdCodes.Rows.Count > 0)

                {
                    for (int i = 0; i < tblAcdCodes.Rows.Count; i++)
                    {
                        Response.Write(tblAcdCodes.Rows[i]["CampACD"].ToString() + "</br>");
                    }
                }
                else
                {
                    Response.Write("No Acd_Code found");
                }
            }
            #endregion

            #region GETLISTPROCESS
            else if (RequestFor == "GETLISTPROCESS")
            {
                // The reply lists the names of processes with process_status 1 and IsBackend 0. No
                // parameters are needed.
                string s = "select process_name from Process where process_status=1 and IsBackend=0";
                DataTable tblProcName = FunctionClassObj.GetData(s);
                List<string> AgentName = new List<string>();
                if (tblProcName.Rows.Count > 0)

                {
                    for (int i = 0; i < tblProcName.Rows.Count; i++)
                    {
                        Response.Write(tblProcName.Rows[i]["process_name"].ToString() + "</br>");
                    }
                }
                else
                {
                    Response.Write("No Process Found");
                }
            }
            #endregion


            #region ADDBREAK
            else if (RequestFor == "ADDBREAK")
            {
                // StaffTime maps empty or 0 to 0, and any other integer to 1. A non-numeric value
                // makes Convert.ToInt32 throw, and the catch replies with the error.
                int staff_time = 0;

                if (string.IsNullOrEmpty(Request.QueryString["StaffTime"]))
                {
                    staff_time = 0;
                }
                else if (Convert.ToInt32(Request.QueryString["StaffTime"]) == 0)
                {
                    staff_time = 0;
                }
                else
                {
                    staff_time = 1;
                }

                if (String.IsNullOrEmpty(Request.QueryString["Pid"]))
                {
                    Response.Write("Pid can not be blank!!!");
                    return;
                }

                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process where Pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Pid not exists!!!");
                    return;
                }

                if (String.IsNullOrEmpty(Request.QueryString["Break_Name"]))
                {
                    Response.Write("Break Name can not be blank!!!");
                    return;
                }

                if (String.IsNullOrEmpty(Request.QueryString["Break_Time"]))
                {
                    Response.Write("Break Time can not be blank!!!");
                    return;
                }
                // TryParse writes into the shared result field. Only the success of the check
                // matters, because the original text is what gets stored.
                if (!Int32.TryParse(Request.QueryString["Break_Time"].ToString(), out result))
                {

                    Response.Write("Break Time Is not Valid");
                    return;
                }

                // A new break name creates the Agent_Break_Master row and links it to the process.
                // An existing name only adds the link, so StaffTime and Break_Time leave an
                // existing break unchanged.
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Agent_Break_Master where Break_Name='" + Request.QueryString["Break_Name"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    if (!String.IsNullOrEmpty(Request.QueryString["Break_Time"]))
                    {
                        // The insert and Scope_Identity() share one batch, so id is the new
                        // Break_Id used for the Process_Break link.
                        string sql = "insert into Agent_Break_Master(Break_Name,Break_Time,Add_To_Staff_Time) values ('" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "','" + Request.QueryString["Break_Time"].ToString() + "','" + staff_time + "');Select Scope_Identity();";
                        int id = FunctionClassObj.ExecuteScalar(sql);

                        // A process and break pair is linked only once; a repeat gets "Process
                        // Break Already Exists!!!".
                        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and Break_Id='" + id + "') select 1 else select 0")))
                        {
                            FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "','" + id + "')");
                            Response.Write("Successfully Inserted!!!");
                            return;
                        }
                        else
                        {
                            Response.Write("Process Break Already Exists!!!");
                            return;
                        }
                    }
                }
                else
                {
                    // For an existing name, its Break_Id is looked up and linked to the process
                    // unless that link is already present.
                    string sql = "select Break_Id from Agent_Break_Master where Break_Name='" + Request.QueryString["Break_Name"].Trim().Replace("'", "''") + "'";
                    int Existing_Id = FunctionClassObj.ExecuteScalar(sql);

                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and Break_Id='" + Existing_Id + "') select 1 else select 0")))
                    {
                        FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "','" + Existing_Id + "')");
                        Response.Write("Successfully Inserted!!!");
                        return;
                    }
                    else
                    {
                        Response.Write("Process Break Already Exists!!!");
                        return;
                    }
                }
            }
            #endregion

            #region DELETEBREAK
            else if (RequestFor == "DELETEBREAK")
            {
                // DELETEBREAK checks that the break name and the process exist before deleting.
                // The reply is the same however many links are removed.
                if (String.IsNullOrEmpty(Request.QueryString["Break_Name"]))
                {
                    Response.Write("Break Name can not be blank!!!");
                    return;
                }

                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Break Name Not Exists!!!");
                    return;
                }

                if (String.IsNullOrEmpty(Request.QueryString["Pid"]))
                {
                    Response.Write("Pid can not be blank!!!");
                    return;
                }

                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process where pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Pid not exists!!!");
                    return;
                }

                // Only Process_Break rows are deleted; the break's Agent_Break_Master row stays in
                // place.
                string sql = "Delete from Process_Break where Break_Id in (select Break_Id from Agent_Break_Master where Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "' and Pid = '" + Request.QueryString["Pid"].ToString().Replace("'", "''") + "')";
                FunctionClassObj.ExecuteCommand(sql);
                Response.Write("Delete Successfully");
            }
            #endregion

            #region UPDATEBREAK
            else if (RequestFor == "UPDATEBREAK")
            {
                if (String.IsNullOrEmpty(Request.QueryString["Break_Name"]))
                {
                    Response.Write("Break Name can not be blank!!!");
                    return;
                }
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Break Name Not Exists!!!");
                    return;
                }
                if (String.IsNullOrEmpty(Request.QueryString["Break_Time"]))
                {
                    Response.Write("Break Time can not be blank!!!");
                    return;
                }
                if (!Int32.TryParse(Request.QueryString["Break_Time"].ToString(), out result))
                {

                    Response.Write("Break Time Is not Valid");
                    return;
                }
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Agent_Break_Master where Break_Name='" + Request.QueryString["Break_Name"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                {
                    Response.Write("Break Name not exists!!!");
                    return;
                }
                // Break_Name is set to the same value it is matched on, so only Break_Time
                // actually changes. This request cannot rename a break.
                string sql = "update Agent_Break_Master set Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "', Break_Time = '" + Request.QueryString["Break_Time"].ToString() + "' where Break_Name ='" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "' ";
                FunctionClassObj.ExecuteCommand(sql);

                Response.Write("Record Saved Successfully");
            }
            #endregion

            #region GETBREAKLIST
            else if (RequestFor == "GETBREAKLIST")
            {
                string s = "SELECT Break_Name FROM Agent_Break_Master where Break_Name is not null";
                DataTable tblBreaklist = FunctionClassObj.GetData(s);
                List<string> AgentName = new List<string>();
                if (tblBreaklist.Rows.Count > 0)

                {
                    for (int i = 0; i < tblBreaklist.Rows.Count; i++)
                    {
                        Response.Write(tblBreaklist.Rows[i]["Break_Name"].ToString() + "</br>");
                    }
                }
                else
                {
                    Response.Write("Break Name not found");
                }

            }
            #endregion

            #region "ADDAGENT"
            else if (RequestFor == "ADDAGENT")
            {
                // AgentName and AgentPassword must be present, because ToString is called on them
                // first. Empty values get the messages below.
                if (Request.QueryString["AgentName"].ToString() == "")
                {

                    Response.Write("AgentName value Required");
                }
                else if (Request.QueryString["AgentName"] == null)
                {
                    Response.Write("AgentName value Required");
                }
                else if (Request.QueryString["AgentPassword"].ToString() == "")
                {
                    Response.Write("AgentPassword value Required");
                }
                else if (Request.QueryString["AgentPassword"] == null)
                {
                    Response.Write("AgentPassword value Required");
                }
                else
                {
                    AgentName = Request.QueryString["AgentName"].ToString().Replace("'", "''");
                    AgentPassword = Request.QueryString["AgentPassword"].ToString().Trim().Replace("'", "''");
                    // The length check runs on the trimmed, quote-doubled password, so "ab'c"
                    // counts as 5 characters and passes. Anything shorter than 4 characters is
                    // refused.
                    if (AgentPassword.Length < 4)
                    {
                        Response.Write("Please give atleast 4 digit for password");
                        return;
                    }
                    // GetHash receives the same trimmed, quote-doubled text, so the stored hash is
                    // computed from that form.
                    AgentPassword = FunctionClassObj.GetHash(Request.QueryString["AgentPassword"].ToString().Trim().Replace("'", "''"));
                    string ResultValue = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName + "'");
                    if (ResultValue != "")
                    {
                        Response.Write("Agent Name Already Exists");
                        return;
                    }

                    // New agents are inserted with Pid 0 and Disable 0. The insert goes through
                    // ExecuteScalarString, and its return value is not used.
                    FunctionClassObj.ExecuteScalarString("INSERT INTO Admin_Agent_Master(Agent_Name,Agent_Pwd,Pid,Disable)" +
                                                        "VALUES ('" + AgentName + "','" + AgentPassword + "',0,0)");
                    Response.Write("Success");
                }
            }
            #endregion

            #region "MODIFYAGENT"
            else if (RequestFor == "MODIFYAGENT")
            {
                if (Request.QueryString["AgentName"].ToString() == "")
                {
                    Response.Write("AgentName value Required");
                }
                else if (Request.QueryString["AgentName"] == null)
                {
                    Response.Write("AgentName value Required");
                }
                else if (Request.QueryString["AgentPassword"].ToString() == "")
                {
                    Response.Write("AgentPassword value Required");
                }
                else if (Request.QueryString["AgentPassword"] == null)
                {
                    Response.Write("AgentPassword value Required");
                }
                else
                {
                    AgentName = Request.QueryString["AgentName"].ToString().Replace("'", "''");
                    // Unlike ADDAGENT, the password is not trimmed before the length check and
                    // hashing, so spaces around it become part of the hashed value.
                    AgentPassword = Request.QueryString["AgentPassword"].ToString().Replace("'", "''");
                    if (AgentPassword.Length < 4)
                    {
                        Response.Write("Please give atleast 4 digit for password");
                        return;
                    }
                    AgentPassword = FunctionClassObj.GetHash(Request.QueryString["AgentPassword"].ToString().Replace("'", "''"));
                    string ResultValue = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName + "'");
                    // The agent must already exist, and only Agent_Pwd is changed.
                    if (ResultValue == "")
                    {
                        Response.Write("Invalid Agent Name");
                        return;
                    }
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Agent_Master SET Agent_Pwd='" + AgentPassword + "' WHERE Agent_Name='" + AgentName + "'");
                    Response.Write("Success");

                }
            }
            #endregion

            #region "ACTIVEDEACTIVEAGENT"
            else if (RequestFor == "ACTIVEDEACTIVEAGENT")
            {
                // ACTIVEDEACTIVEAGENT requires AgentName and Disable to be present, because
                // ToString is called on both before the emptiness checks.
                if (Request.QueryString["AgentName"].ToString() == "")
                {
                    Response.Write("Agent Name value Required");
                }
                else if (Request.QueryString["AgentName"] == null)
                {
                    Response.Write("Agent Name value Required");
                }
                else if (Request.QueryString["Disable"].ToString() == "")
                {

                    Response.Write("Disable value Required");
                }
                else if (Request.QueryString["Disable"] == null)
                {
                    Response.Write("Disable value Required");
                }
                else
                {
                    AgentName = Request.QueryString["AgentName"].ToString().Replace("'", "''");
                    string ResultValue = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName + "'");
                    if (ResultValue == "")
                    {
                        Response.Write("Invalid Agent Name");
                        return;
                    }
                    // The Disable value is stored exactly as sent, inside quotes; this branch
                    // makes no range check.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Disable='" + Request.QueryString["Disable"].ToString() + "' WHERE Agent_Name='" + AgentName + "'");

                    Response.Write("Success");
                }
            }
            #endregion

            #region "SETFOLLOWUP"
            else if (RequestFor == "SETFOLLOWUP")
            {
                // SETFOLLOWUP first checks that every parameter is present and non-empty, then
                // checks each value against the database before changing anything.
                if (Request.QueryString["Pid"] == null)
                {

                    Response.Write("Process Id Required");
                }
                else if (Request.QueryString["Pid"].ToString() == "")
                {
                    Response.Write("Process Id value Required");
                }
                else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                {
                    Response.Write("Process Id should be numeric and greater than zero Required !!");
                }
                else if (Request.QueryString["Cid"] == null)
                {
                    Response.Write("Campaign ID Required");
                }
                else if (Request.QueryString["Cid"].ToString() == "")
                {
                    Response.Write("Campaign ID value Required");
                }
                else if (Request.QueryString["AgentName"] == null)
                {
                    Response.Write("AgentName Required");
                }
                else if (Request.QueryString["AgentName"].ToString() == "")
                {
                    Response.Write("AgentName value Required");
                }
                else if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                {
                    Response.Write("Invalid Phone No.");
                }
                else if (Request.QueryString["Disposition"] == null)
                {
                    Response.Write("Disposition Required");
                }
                else if (Request.QueryString["Disposition"].ToString() == "")
                {
                    Response.Write("Disposition value Required");
                }
                else if (Request.QueryString["CallBackDateTime"] == null)
                {
                    Response.Write("Call Back DateTime Required");
                }
                else if (Request.QueryString["CallBackDateTime"].ToString() == "")
                {
                    Response.Write("Call Back DateTime value Required");
                }
                else
                {
                    Pid = Request.QueryString["Pid"].ToString();
                    // A lookup result of 0 is treated as no such process. The same rule applies to
                    // the campaign lookup below.
                    result = FunctionClassObj.ExecuteScalar("SELECT PID FROM process WHERE PID='" + Pid + "'");
                    if (result == 0)
                    {
                        Response.Write("Invalid Process ID");
                        return;
                    }
                    Cid = Request.QueryString["Cid"].ToString();
                    result = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id='" + Cid.Replace("'", "''") + "'");
                    if (result == 0)
                    {
                        Response.Write("Invalid Campaign Id");
                        return;
                    }
                    AgentName = Request.QueryString["AgentName"].ToString();
                    string ResultValue = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");
                    if (ResultValue == "")
                    {
                        Response.Write(" Invalid Agent Name");
                        return;
                    }
                    Disposition = Request.QueryString["Disposition"].ToString();

                    // The disposition must be one of the process's Call_Status values in the
                    // CallStatus table.
                    string DispStatus = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + Pid + "'" +
                                                                             "   AND Call_Status='" + Disposition.Replace("'", "''") + "'");
                    if (DispStatus == "")
                    {
                        Response.Write(" Invalid Disposition Name");
                        return;
                    }
                    PhoneNo = Request.QueryString["PhoneNo"].ToString();
                    // The number is matched as sent against Phone_No, without the ten-character
                    // shortening, and the returned Master_Id identifies the record.
                    string MasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM process_" + Pid + "_master WHERE Phone_No='" + PhoneNo + "'");
                    if (MasterId == "")
                    {
                        Response.Write("invalid Phone No");
                        return;
                    }
                    // Convert.ToDateTime parses using the server's current culture, so the
                    // accepted formats depend on it, and a parse failure throws to the catch. Only
                    // a time strictly later than now passes.
                    DateTime dtFollowUpTime = Convert.ToDateTime(Request.QueryString["CallBackDateTime"].ToString());
                    // The stored literal is the original text with '-' turned into '/', not the
                    // parsed DateTime.
                    CallBackDateTime = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/") + "'";
                    DateTime CurrentDate = DateTime.Now;
                    if (CurrentDate >= dtFollowUpTime)
                    {
                        Response.Write("call back date should be grether then current datetime");
                        return;
                    }
                    // Every mapping of this customer in the campaign is assigned to the agent with
                    // the disposition and callback time, Dialed reset to 0 and Map_To_Agent set to
                    // 1. Customer_Id is set to the same value it is matched on.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Agent_Id='" + AgentName.Replace("'", "''") + "',Customer_Id='" + MasterId + "',Disposition='" + Disposition.Replace("'", "''") + "',Call_Again_Time=" + CallBackDateTime + ",Dialed=0,Map_To_Agent=1 WHERE Customer_Id='" + MasterId + "' AND Campaign_ID='" + Cid.Replace("'", "''") + "'");
                    Response.Write("Success");

                }
            }
            #endregion

            #region "ADDDNC"
            else if (RequestFor == "ADDDNC")
            {
                if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                {
                    Response.Write("Invalid Phone No.");
                }
                else
                {
                    result = 0;
                    PhoneNo = Request.QueryString["PhoneNo"].ToString();
                    // Every process in the process table is visited, and its Process_{pid}_Master
                    // rows with this exact Phone_No get IsDNC and SAN_DNC set to 1. With no
                    // processes, nothing is written to the response, not even an error.
                    dt = FunctionClassObj.GetData("SELECT pid FROM process");
                    if (dt.Rows.Count > 0)
                    {
                        result = 0;
                        // result doubles as the loop index over dt's rows.
                        for (result = 0; result <= dt.Rows.Count - 1; result++)
                        {
                            Pid = dt.Rows[result]["pid"].ToString();

                            FunctionClassObj.ExecuteCommand("UPDATE  process_" + Pid + "_master  SET IsDNC=1,SAN_DNC=1  WHERE Phone_No='" + PhoneNo + "'");
                        }
                        Response.Write("Success");
                    }

                }
            }
            #endregion

            #region "DELETEDNC"
            else if (RequestFor == "DELETEDNC")
            {
                if (Request.QueryString["PhoneNo"] == null)
                {
                    Response.Write("PhoneNo Required");
                }
                else if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Write("PhoneNo value Required");
                }
                else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                {
                    Response.Write("Invalid Phone No.");
                }
                else
                {
                    result = 0;
                    PhoneNo = Request.QueryString["PhoneNo"].ToString();
                    // DELETEDNC undoes ADDDNC by setting both flags to 0 in every process master,
                    // again matching the number as sent.
                    dt = FunctionClassObj.GetData("SELECT pid FROM process");
                    if (dt.Rows.Count > 0)
                    {
                        result = 0;
                        for (result = 0; result <= dt.Rows.Count - 1; result++)
                        {
                            Pid = dt.Rows[result]["pid"].ToString();
                            FunctionClassObj.ExecuteCommand("UPDATE process_" + Pid + "_master SET IsDNC=0,SAN_DNC=0 WHERE Phone_No='" + PhoneNo + "'");
                        }
                        Response.Write("Success");
                    }

                }
            }
            #endregion

            else
            {
                // Any request name that matched none of the branches above gets this reply.
                Response.Write("Request not implemented !");
            }
        }
        catch (Exception exp)
        {
            // The exception message is appended directly after "Error" with no separator, e.g.
            // "ErrorInvalid column name 'X'." for a SQL failure inside any branch.
            Response.Write("Error" + exp.Message);
        }
    }
    /// <summary>
    /// A non-empty ExtNo wins: it must exist in Admin_Extention_Master, or ExtNo is set to "" and
    /// the method returns without looking at AgentName. Otherwise AgentName comes from the query,
    /// and the extension holding that agent is looked up. Callers test ExtNo == "" afterwards,
    /// which relies on the field starting as "" on a new page instance.
    /// </summary>
    public void GetExtNo()
    {
        if (Request.QueryString["ExtNo"] != null && Request.QueryString["ExtNo"].ToString() != "")
        {
            ExtNo = Request.QueryString["ExtNo"].ToString();
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo.Replace("'", "''") + "'") <= 0)
            {
                ExtNo = "";
                return;
            }
        }
        else if (Request.QueryString["AgentName"] != null && Request.QueryString["AgentName"].ToString() != "")
        {
            AgentName = Request.QueryString["AgentName"].ToString();
        }
        // This runs only when no ExtNo was supplied. If the agent holds no extension, the lookup
        // leaves ExtNo empty, which callers report as not logged in.
        if (ExtNo == "" && AgentName != "")
        {
            ExtNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");
        }
    }

    /// <summary>
    /// Accepts a month/day/year date and ignores anything from the first space on, so "MM/dd/yyyy
    /// HH:mm" passes when its date part is valid. An empty or blank string returns false at once.
    /// </summary>
    public bool IsDate(string sDate)
    {
        // If EMPTY, return false...
        if (sDate.Trim() == "") { return false; }

        if (sDate.IndexOf(" ") > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(" "));

        // Exactly three '/' parts are required, so "1/2" or "1/2/3/4" returns false.
        string[] arr = sDate.Split(new char[] { '/' });
        switch (arr.GetLength(0))
        {
            case 3:
                // Okay, sDate might be valid, but we need to check each individual part...
                bool isOkay = true;
                // The parts are read as month, day and year. DateTime throws for an impossible
                // combination, such as month 13 or day 31 in a 30-day month, and the catch turns
                // that into false.
                try { DateTime d = new DateTime(FunctionClassObj.StringToInt(arr[2]), FunctionClassObj.StringToInt(arr[0]), FunctionClassObj.StringToInt(arr[1])); }
                catch { isOkay = false; }
                return isOkay;
            default:
                return false;
        }
    }

    /// <summary>
    /// Accepts a 24-hour time written H:mm or HH:mm, e.g. "9:05" or "23:59". "24:00" and "9:5" fail
    /// the pattern and return false.
    /// </summary>
    public bool IsTime(string Time)
    {
        System.Text.RegularExpressions.Regex timeExp = new System.Text.RegularExpressions.Regex(@"^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");
        if (!timeExp.IsMatch(Time))
            return false;

        // A one-digit hour is padded, so "9:05" becomes "09:05" and the fixed positions below read
        // hour "09" and minutes "05".
        if (Time.Trim().Length < 5)
            Time = Time = "0" + Time;

        String HH = Time.Substring(0, 2);
        String mm = Time.Substring(3, 2);

        // After the pattern match, both parts always parse and fall within range, so this test
        // returns true for every string that reaches it.
        int result1, result2;

        //this checks to see if the values are within range.
        if (Int32.TryParse(HH, out result1) && Int32.TryParse(mm, out result2))
            if (result1 >= 0 && result1 <= 23 && result2 >= 0 && result2 <= 59)
                return true;
            else
                return false;
        else
        {
            return false;
        }
    }
}
