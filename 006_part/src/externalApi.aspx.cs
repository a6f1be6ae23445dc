/*
 * Serves an HTTP endpoint for agent, dialing and record operations: each request names an
 * operation in the RequestFor query parameter, and Page_Load checks that operation's parameters,
 * reads and writes the extension, agent, campaign, process and break tables through
 * FunctionClassObj, and replies with a small JSON object. GetExtNo resolves the target extension
 * from ExtNo or AgentName into the shared ExtNo field, and many agent operations call it before
 * acting. State changes such as login, break and idle go through the UpdateCRMState procedure,
 * while record operations build per-process table names such as Process_{Pid}_Master,
 * Campaign_{Pid}_Mapping and File_{Pid}_Master. SetResponse clears the buffered output before
 * writing, so the last call in a request decides the reply. Exceptions thrown inside Page_Load
 * become code 0003.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AgentInfoApp;
using Newtonsoft.Json;
using System.Data;
using myvoc;
using System.IO;
using System.Web.Services;
using Ipms_Api_App.ModelPage;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

public partial class ExternalAPI : System.Web.UI.Page
{
    /// <summary>
    /// Every database read and write in this page goes through this one instance. ExecuteScalar
    /// results are compared as integers, an empty ExecuteScalarString result is treated as no
    /// match, and GetData returns a DataTable. The static CHECKEXT web method cannot reach this
    /// field and builds its own instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myobj = new MyDataPage();

    /// <summary>
    /// Per-request state shared by Page_Load and GetExtNo. Pid and Cid start as "0", and branches
    /// that never read them from the query (LOGOUT, IDLE, BREAK, MANUALDIAL) pass these defaults
    /// straight into UpdateCRMState, so for those calls the campaign argument CArr[0] is "0".
    /// GetExtNo writes ExtNo and may write AgentName; every branch that calls it then tests ExtNo
    /// == "" to decide whether the extension was found.
    /// </summary>
    String Pid = "0", Cid = "0", PhoneNo = "", LeadId = "", BatchId = "", sFileName = "", sPhoneNo = "", CallBackDateTime = "", strQuery = "", ExtNo = "", AgentName = "", Disposition = "", AgentPassword = "", PrimaryKey = "", PrimarkyKeyValue = "", RequestFor="";
    /// <summary>
    /// Holds the list of process ids in ADDDNC and DELETEDNC; INSERTLOGRECORD declares its own
    /// local dt instead of using this one.
    /// </summary>
    DataTable dt = new DataTable();
    /// <summary>
    /// result holds affected-row counts, scalar lookups and, in ADDBREAK and UPDATEBREAK, the
    /// Break_Time parsed by TryParse. SrNo is set only from the SrNo parameter in INSERTRECORD and,
    /// when above zero, changes which mapping row that branch updates. INSERTRECORD declares a
    /// local isDNC that hides this field.
    /// </summary>
    int isDNC = 0, result = 0, SrNo = 0;

    /// <summary>
    /// Single entry point for every operation. It checks that RequestFor is present and non-empty,
    /// upper-cases it and runs one matching branch of an else-if chain. Inside a branch, validation
    /// is also an else-if chain, so only the first failing check produces a reply. Branches that
    /// return early do so right after SetResponse because SetResponse writes the body but does not
    /// stop the page.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        #region Success result
        var receiveResult = new SuccessMessage();
        #endregion

        #region Error 
        var Error = new ErrorMessage();
        #endregion

        // Any exception in the branches, including a NullReferenceException from calling ToString
        // on a parameter that was not sent (for example Mobile in DATAUPLOAD or Pid in
        // GETIDLEAGENTLIST), lands in the catch below and is reported as 0003 instead of a
        // branch-specific code.
        try
        {      
            // A missing parameter (0001) and one sent with an empty value (0002) get different
            // codes; the same null-then-empty pair of checks, each with its own code, is repeated
            // for most parameters below.
            if (Request.QueryString["RequestFor"] == null)
            {
                DataTable ds = new DataTable();
                SetResponse("RequestFor Required", "0001");
            }
            else if (Request.QueryString["RequestFor"].ToString() == "")
                SetResponse("RequestFor value Required", "0002");
            else
            {
                // Upper-casing makes matching case-insensitive, so login, Login and LOGIN all
                // reach the LOGIN branch. The upper-cased text is also what the HANGUP-style
                // branch stores in PBX_COMMAND.
                RequestFor = Request.QueryString["RequestFor"].ToString().ToUpper();
                // LOGIN requires Pid, Cid, AgentName and ExtNo in that order. The agent must exist
                // in Admin_Agent_Master and must not already own a row in Admin_Extention_Master,
                // otherwise 1010 or 1011 is returned and nothing is written.
                if (RequestFor == "LOGIN")
                {
                    // StringToInt serves only as a numeric test here: a Pid it maps to zero or
                    // less gets 1003, while the original query text is what is stored in Pid
                    // later.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("PId Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                        SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                    else if (Request.QueryString["Cid"] == null)
                    {
                        // Error.result is set alongside some of these replies, but the body sent
                        // back comes only from SetResponse.
                        Error.result = "CId Required !!";
                        SetResponse("CId Required !!", "1004");
                    }
                    else if (Request.QueryString["Cid"].ToString() == "")
                    {
                        Error.result = "CId value Required !!";
                        SetResponse("CId value Required !!", "1005");
                    }
                    else if (Request.QueryString["AgentName"] == null)
                    {
                        Error.result = "AgentName Required !!";
                        SetResponse("AgentName Required !!", "1006");
                    }
                    else if (Request.QueryString["AgentName"].ToString() == "")
                    {
                        Error.result = "AgentName value Required !!";
                        SetResponse("AgentName value Required !!", "1007");
                    }
                    else if (Request.QueryString["ExtNo"] == null)
                    {
                        Error.result = "ExtNo Required !!";
                        SetResponse("ExtNo Required", "1008");
                    }
                    else if (Request.QueryString["ExtNo"].ToString() == "")
                    {
                        Error.result = "ExtNo value Required !!";
                        SetResponse("ExtNo value Required !!", "1009");
                    }
                    else if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "'") <= 0)
                        SetResponse("Agent Name " + Request.QueryString["AgentName"].ToString() + " not exist", "1010");
                    else if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "'") > 0)
                        SetResponse(Request.QueryString["AgentName"].ToString() + " already login", "1011");
                    else
                    {
                        // All checks have passed at this point, including the two lookups on
                        // AgentName. ExtNo has its quotes doubled once here because it is embedded
                        // in several statements below; AgentName is kept raw and doubled at each
                        // use.
                        Pid = Request.QueryString["Pid"].ToString();
                        Cid = Request.QueryString["Cid"].ToString();
                        ExtNo = Request.QueryString["ExtNo"].ToString().Replace("'", "''");
                        AgentName = Request.QueryString["AgentName"].ToString();

                        // Cid may be a comma-separated list, and every part must parse as an Int32
                        // before any write: "3,5" passes, while "3,x" or "3," returns 1019 with no
                        // database change. The first entry becomes the extension's Campaign_Id and
                        // the campaign argument of UpdateCRMState.
                        String[] CArr = Cid.Split(',');
                        foreach (String c in CArr)
                        {
                            int cNum;
                            if (!Int32.TryParse(c, out cNum))
                            {
                                SetResponse("Cid should be numeric !!", "1019");
                                return;
                            }
                        }

                        // Claims the extension row for the agent: stamps login, last and state
                        // times, clears caller and called numbers, sets PBX_Login, and resets
                        // SrNo, Manual_On and Take_Next_Call. The WHERE matches by Extention_No
                        // only; if no row has that number nothing is updated, yet the steps below
                        // still run and the reply is Success.
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + AgentName.Replace("'", "''") + "',Campaign_Id='" + CArr[0].ToString() + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + ExtNo + "'");
                        // Old ACD rows for this extension are removed before the insert below, so
                        // only the campaigns chosen in this login remain; reversing the two
                        // statements would delete the rows just added.
                        FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + ExtNo + "'");
                        // Adds one row per campaign whose id is in the Cid list, whose process_id
                        // equals Pid and whose ACD_Code is neither NULL nor '0'. Cid enters the IN
                        // list as the text received, after the Int32 check above; campaigns
                        // without an ACD code get no row here.
                        FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + ExtNo + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + Cid + ") AND process_id=" + Pid + ") ");
                        // UpdateCRMState is executed with positional arguments: state, extension,
                        // two blank strings, agent name, Pid, campaign, a blank, 0 and a blank.
                        // The Login call is made first and the Idle call second, so the last state
                        // reported for this login is Idle.
                        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'',0,''");
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'',0,''");
                        SetResponse("Success", "200");
                    }
                }
                else if (RequestFor == "LOGOUT")
                {
                    // LOGOUT accepts ExtNo, AgentName or both; when both are sent they must belong
                    // to the same extension row, otherwise 1013. Pid and Cid are not read, so the
                    // logout call below carries "0" for both.
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else if (Request.QueryString["AgentName"] != null && Request.QueryString["ExtNo"] != null && FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "' AND Extention_No='" + Request.QueryString["ExtNo"].ToString().Replace("'", "''") + "'") <= 0)
                        SetResponse("ExtNo or Agent Name combination not match", "1013");
                    else
                    {
                        // GetExtNo turns AgentName into an extension when ExtNo is absent, and
                        // blanks ExtNo when a given ExtNo has no row in Admin_Extention_Master.
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either Agent Not Login OR Not Exists or extension no not exist", "1014");
                        else
                        {
                            // AgentName is re-read from the query, so a request that names the
                            // agent only through ExtNo sends a blank name to UpdateCRMState.
                            AgentName = Request.QueryString["AgentName"] == null ? "" : Request.QueryString["AgentName"];

                            String[] CArr = Cid.Split(',');

                            // ACD rows go first, then the extension row is cleared of agent,
                            // campaign, caller data, login time, break name and CRM unique id. The
                            // row itself stays, which LOGIN needs because it updates by
                            // Extention_No.
                            FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + ExtNo + "'");
                            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + ExtNo + "'");
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Logout','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'',0,''");
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "BREAK" || RequestFor == "INCOMING" || RequestFor == "OUTGOING")
                {
                    // Only INCOMING and OUTGOING demand Pid and Cid; BREAK skips this block and
                    // reports with the default "0" values. Each failure returns at once because
                    // the checks below would otherwise run and overwrite the reply.
                    if (RequestFor == "INCOMING" || RequestFor == "OUTGOING")
                    {
                        if (Request.QueryString["Pid"] == null)
                        {
                            SetResponse("PId Required", "1001");
                            return;
                        }
                        else if (Request.QueryString["Pid"].ToString() == "")
                        {
                            SetResponse("PId value Required", "1002");
                            return;
                        }
                        else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                        {
                            SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                            return;
                        }
                        else if (Request.QueryString["Cid"] == null)
                        {
                            SetResponse("CId Required", "1004");
                            return;
                        }
                        else if (Request.QueryString["Cid"].ToString() == "")
                        {
                            SetResponse("CId value Required", "1005");
                            return;
                        }
                        else
                        {
                            // Cid is stored as sent. Unlike LOGIN, its parts are not checked one
                            // by one, and only its first comma-separated entry is passed on.
                            Cid = Request.QueryString["Cid"];
                            Pid = Request.QueryString["Pid"];
                        }
                    }

                    // This chain only sets an error reply and never ends the method. The ExtNo !=
                    // "" block below carries the success path, and it is skipped in each failing
                    // case because ExtNo is still blank: GetExtNo either was not called or blanked
                    // it.
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else if (Request.QueryString["AgentName"] != null && Request.QueryString["ExtNo"] != null && FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "' AND Extention_No='" + Request.QueryString["ExtNo"].ToString().Replace("'", "''") + "'") <= 0)
                        SetResponse("ExtNo or Agent Name combination not match", "1013");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either Agent Not Login OR Not Exists or extension no not exist", "1014");
                    }

                    if (ExtNo != "")
                    {
                        AgentName = Request.QueryString["AgentName"] == null ? "" : Request.QueryString["AgentName"];
                        String[] CArr = Cid.Split(',');
                        // BREAK needs a BreakName that exists in Agent_Break_Master. Its Break_Id,
                        // read as text, is passed unquoted as the numeric argument of
                        // UpdateCRMState, and the break name fills the slot that the other states
                        // leave blank.
                        if (RequestFor == "BREAK")
                        {
                            if (Request.QueryString["BreakName"] == null)
                            {
                                SetResponse("BreakName Required", "1032");
                                return;
                            }
                            else if (Request.QueryString["BreakName"].ToString() == "")
                            {
                                SetResponse("BreakName value Required", "1049");
                                return;
                            }
                            // An empty result means no break has that exact name. 1019 is
                            // returned, the same code LOGIN and INSERTRECORD use for Cid format
                            // errors.
                            String bId = FunctionClassObj.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + Request.QueryString["BreakName"].ToString().Replace("'", "''") + "'");
                            if (bId == "")
                            {
                                SetResponse("BreakName not found", "1019");
                                return;
                            }
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Break','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'" + Request.QueryString["BreakName"].ToString().Replace("'", "''") + "'," + bId + ",''");
                            SetResponse("Success", "200");
                        }
                        else if (RequestFor == "INCOMING")
                        {
                            // INCOMING and OUTGOING differ only in the state word sent to
                            // UpdateCRMState; both pass the Pid and the first Cid entry taken
                            // above.
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Incoming','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'',0,''");
                            SetResponse("Success", "200");
                        }
                        else if (RequestFor == "OUTGOING")
                        {
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Outgoing','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'',0,''");
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "IDLE")
                {
                    // IDLE follows the LOGOUT pattern: ExtNo or AgentName, the pair check when
                    // both are sent, then GetExtNo. Pid and Cid are not read, so the state call
                    // carries "0" for both.
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else if (Request.QueryString["AgentName"] != null && Request.QueryString["ExtNo"] != null && FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "' AND Extention_No='" + Request.QueryString["ExtNo"].ToString().Replace("'", "''") + "'") <= 0)
                        SetResponse("ExtNo or Agent Name combination not match", "1013");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either Agent Not Login OR Not Exists or extension no not exist", "1014");
                        else
                        {
                            AgentName = Request.QueryString["AgentName"] == null ? "" : Request.QueryString["AgentName"];

                            String[] CArr = Cid.Split(',');

                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + ExtNo + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + "," + CArr[0].ToString() + ",'',0,''");
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor.Contains("HANGUP") || RequestFor.Contains("HOLD") || RequestFor.Contains("UNHOLD") || RequestFor.Contains("CONF") || RequestFor.Contains("REDIRECT"))
                {
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        else
                        {
                            // The whole upper-cased RequestFor, such as UNHOLD, is written to
                            // PBX_COMMAND on the extension row; no other column changes, and the
                            // reply does not wait for the command to be acted on.
                            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='" + RequestFor.Replace("'", "''") + "' WHERE Extention_No='" + ExtNo + "'");
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "DATAUPLOAD")
                {
                    // DATAUPLOAD reads Mobile, Pid, Cid and FileName with ToString, so a missing
                    // one throws and ends as 0003; the IsNullOrEmpty checks below only catch
                    // parameters sent with no value.
                    String Mobiles = Request.QueryString["Mobile"].ToString();
                    // The list is trimmed as a whole and split on commas, and all entries are
                    // checked before any write. A trailing or doubled comma gives an empty entry
                    // and 1015; an entry IsPhoneNo rejects gives 1016. Entries are not trimmed one
                    // by one, so inner spaces are left to IsPhoneNo.
                    String[] ListPhone = Mobiles.Trim().Split(',');
                    for (int i = 0; i < ListPhone.Length; i++)
                    {
                        if (string.IsNullOrEmpty(ListPhone[i].ToString()))
                        {
                            SetResponse("There is blank Mobile No in List!!!", "1015");
                            return;
                        }
                        if (!FunctionClassObj.IsPhoneNo(ListPhone[i].ToString()))
                        {
                            SetResponse("There is a Invalid Mobile No in List!!!", "1016");
                            return;
                        }
                    }

                    String process_id = Request.QueryString["Pid"].ToString();
                    String Campaign_id = Request.QueryString["Cid"].ToString().Replace("'", "''");
                    String File_name = Request.QueryString["FileName"].ToString().Replace("'", "''");

                    if (string.IsNullOrEmpty(process_id))
                    {
                        SetResponse("Process Id Required!!!", "1001");
                        return;
                    }
                    if (string.IsNullOrEmpty(Campaign_id))
                    {
                        SetResponse("Campaign Id Required!!!", "1004");
                        return;
                    }
                    // Pid and Cid must name one Campaign_Master row together. The query returns 1
                    // or 0, which Convert.ToBoolean turns into true or false.
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Campaign_Master where process_id = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and Campaign_Id = '" + Request.QueryString["Cid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Process Id and Campaign Id does not exists!!!", "1017");
                        return;
                    }
                    if (string.IsNullOrEmpty(File_name))
                    {
                        SetResponse("File Name Required!!!", "1018");
                        return;
                    }

                    // Table names are built from the process id, so Pid 12 works against
                    // File_12_Master, Process_12_Master and Campaign_12_Mapping. An existing file
                    // name is reused rather than inserted again.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from File_" + process_id + "_Master where File_Name = '" + File_name + "') select 1 else select 0")))
                    {
                        // One batch refreshes Updated_On and then selects File_Id, so
                        // ExecuteScalar receives the id that every mapping below is linked to.
                        int fileID = FunctionClassObj.ExecuteScalar("update File_" + process_id + "_Master set Updated_On = getdate() where File_Name = '" + File_name + "'; select File_Id from File_" + process_id + "_Master where File_Name = '" + File_name + "'");


                        // A number already present in the process master is skipped entirely, with
                        // no mapping to this campaign or file; the reply is the same whether all,
                        // some or none of the numbers were inserted.
                        for (int i = 0; i < ListPhone.Length; i++)
                        {
                            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from process_" + process_id + "_Master where Phone_No = '" + ListPhone[i].ToString() + "') select 1 else select 0")))
                            {
                                // SCOPE_IDENTITY in the same batch returns the new master row's
                                // id, which becomes Customer_Id in the campaign mapping with
                                // dialed 0.
                                String strQuery = "Insert into Process_" + process_id + "_Master(Phone_No, SAN_InsertDate, SAN_FileName) values('" + ListPhone[i].ToString() + "', getdate(), '" + File_name + "');Select  SCOPE_IDENTITY();";
                                int masterID = FunctionClassObj.ExecuteScalar(strQuery);

                                String strQuery1 = "Insert into Campaign_" + process_id + "_Mapping(campaign_Id, Customer_Id, dialed, file_Id)values('" + Campaign_id + "', '" + masterID + "', 0, '" + fileID + "')";
                                FunctionClassObj.ExecuteCommand(strQuery1);
                            }
                        }
                        SetResponse("Successfully Inserted!!!", "200");
                    }
                    else
                    {
                        // A new file row starts with isActive 0, priority 0 and no deletion mark,
                        // and its identity becomes the file_Id of every mapping added in this
                        // request.
                        String strQueryfile = "Insert into File_" + process_id + "_Master (File_Name, Inserted_On, isActive, Mark_For_Deletion, File_Priority, Retain_CallBack)values('" + File_name + "', getdate(), 0, 0, 0, 0); select SCOPE_IDENTITY(); ";
                        int newFileID = FunctionClassObj.ExecuteScalar(strQueryfile);
                        for (int i = 0; i < ListPhone.Length; i++)
                        {
                            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from process_" + process_id + "_Master where Phone_No = '" + ListPhone[i].ToString() + "') select 1 else select 0")))
                            {
                                String strQuery = "Insert into Process_" + process_id + "_Master(Phone_No, SAN_InsertDate, SAN_FileName) values('" + ListPhone[i].ToString() + "', getdate(), '" + File_name + "');Select  SCOPE_IDENTITY();";
                                int masterID = FunctionClassObj.ExecuteScalar(strQuery);

                                String strQuery1 = "Insert into Campaign_" + process_id + "_Mapping(campaign_Id, Customer_Id, dialed, file_Id)values('" + Campaign_id + "', '" + masterID + "', 0, '" + newFileID + "')";
                                FunctionClassObj.ExecuteCommand(strQuery1);
                            }
                        }
                        SetResponse("Successfully Inserted!!!", "200");
                    }
                }
                else if (RequestFor == "GETCALLERID")
                {
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either Agent Not Login OR Not Exists", "1014");
                        else
                        {
                            // ExtNo here came from this same table, either confirmed by count or
                            // selected by agent name, so the query finds a row for Rows[0].
                            DataTable CIds = FunctionClassObj.GetData("SELECT Caller_ID FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'");
                            List<String> RespList = new List<String>();
                            RespList.Add(CIds.Rows[0]["Caller_ID"].ToString());
                            // The caller id is returned as a one-element list, so the JSON result
                            // is an array such as ["12345"] with Message Success.
                            SetResponse(RespList, "200", "Success");
                        }
                    }
                }
                else if (RequestFor == "INSERTRECORD")
                {
                    // INSERTRECORD checks Pid, Cid (numeric and above zero via StringToInt) and
                    // PhoneNo, then creates or updates one process master row from the request's
                    // own parameters, links it to a campaign and file, and may send an SMS and
                    // move an agent's extension to a manual call.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("PId Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                        SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                    else if (Request.QueryString["Cid"] == null)
                        SetResponse("CId Required !!", "1004");
                    else if (Request.QueryString["Cid"].ToString() == "")
                        SetResponse("CId value Required !!", "1005");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()) <= 0)
                        SetResponse("Cid should be numeric and greater than zero Required !!", "1019");
                    else if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        SetResponse("Invalid Phone No.", "1022");
                    else
                    {
                        // Numbers shorter than 11 characters are kept; longer ones go through
                        // SubString with start Length − 10 and length 10, so a 12-character number
                        // starts at index 2. The result, sPhoneNo, is what is stored as Phone_No.
                        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                            sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                        else
                            sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);

                        // Defaults used when the request omits them: file id 1, file name and
                        // callback type both External Interface, and updateMaster on.
                        String fileId = "1", strFileName = "External Interface", CalledBackType = "External Interface";
                        Boolean updateMaster = true;
                        Pid = Request.QueryString["Pid"];
                        // UpdateMaster=0 or false, in any case, drops the ELSE branch of the
                        // generated SQL, so an existing master row is left untouched; any other
                        // value keeps the update.
                        if (Request.QueryString["UpdateMaster"] != null)
                            if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                                updateMaster = false;
                        if (Request.QueryString["FileName"] != null && !string.IsNullOrEmpty(Request.QueryString["FileName"].ToString()))
                            strFileName = Request.QueryString["FileName"].ToString();
                        if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
                            CalledBackType = Request.QueryString["CallAgainType"].ToString();
                        if (Request.QueryString["SrNo"] != null)
                            SrNo = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString());
                        // CallBackDateTime becomes a quoted SQL literal only if, after hyphens
                        // become slashes, the page's IsDate accepts it as month/day/year; anything
                        // else, or no value, becomes GETDATE(). It is used only when SetCallBack
                        // is 1.
                        if (Request.QueryString["CallBackDateTime"] != null && IsDate(Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/")))
                            CallBackDateTime = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/").Replace("'", "''") + "'";
                        else
                            CallBackDateTime = "GETDATE()";

                        // A process may name its own key column in Primary_Key_Field. If it does,
                        // the request must carry a parameter with that exact name (1023 otherwise)
                        // and its value identifies the record; if not, the normalised phone number
                        // in Phone_No does.
                        PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                        if (PrimaryKey != "")
                        {
                            if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + PrimaryKey, "1023");
                                return;
                            }
                            PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                        }
                        else
                        {
                            PrimaryKey = "Phone_No";
                            PrimarkyKeyValue = sPhoneNo;
                        }

                        // Cid is read again but replaced just below, so the caller's Cid only has
                        // to pass validation; the mapping itself uses 1 or 1026.
                        Pid = Request.QueryString["Pid"].ToString();
                        Cid = Request.QueryString["Cid"].ToString();
                        Boolean NeedToDial = false;
                        // UNION removes duplicate tags, so the table holds at most two rows, one
                        // per table where the key value appears. Both tables: Cid 1 and NeedToDial
                        // true; only the first: Cid 1; only the second: Cid 1 and NeedToDial true;
                        // neither: Cid 1026. The lookup uses the key value, which is the phone
                        // number only when the process has no custom key.
                        DataTable dnc = FunctionClassObj.GetData("SELECT 1 FROM PROCESS_17_MASTER WHERE PHONE_NO='" + PrimarkyKeyValue.Replace("'", "''") + "' UNION SELECT 2 FROM PROCESS_18_Master WHERE Phone_No='" + PrimarkyKeyValue.Replace("'", "''") + "'");
                        if (dnc.Rows.Count == 2)
                        {
                            Cid = "1";
                            NeedToDial = true;
                        }
                        else if (dnc.Rows.Count == 1 && dnc.Rows[0][0].ToString() == "1")
                            Cid = "1";
                        else if (dnc.Rows.Count == 1 && dnc.Rows[0][0].ToString() == "2")
                        {
                            Cid = "1";
                            NeedToDial = true;
                        }
                        else
                            Cid = "1026";

                        // With IsFileWise=1 the file name is the local date formatted yyyyddMM
                        // plus .ei (year, then day, then month), so every file-wise insert of one
                        // day shares a file. Either way the batch reuses an existing file row,
                        // refreshing Updated_On and clearing Mark_for_Deletion, or inserts an
                        // active one, and returns its id.
                        if (Request.QueryString["IsFileWise"] != null && FunctionClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
                        {
                            sFileName = DateTime.Now.ToString("yyyyddMM") + ".ei";
                            strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "') > 0) BEGIN " +
                                   "   UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sFileName + "'" +
                                   "  SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "' " +
                                   " END " +
                                   " ELSE " +
                                   "   BEGIN " +
                                   "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileName + "',GETDATE(),1,0) " +
                                   "   SELECT Scope_Identity() " +
                                   "  END";
                            // ExecuteScalarString returns either the existing File_Id or the new
                            // identity as text; StringToInt converts it wherever it is placed in
                            // the mapping SQL.
                            fileId = FunctionClassObj.ExecuteScalarString(strQuery);
                        }
                        else
                        {
                            // Same find-or-create, keyed on the caller's FileName or the default
                            // name. The SAN_FileName written to the master row below uses
                            // strFileName in both the insert and the update, even when the file id
                            // came from the file-wise name.
                            strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + strFileName + "') > 0) BEGIN " +
                                   "   UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + strFileName + "'" +
                                   "  SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + strFileName + "' " +
                                   " END " +
                                   " ELSE " +
                                   "   BEGIN " +
                                   "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + strFileName + "',GETDATE(),1,0) " +
                                   "   SELECT Scope_Identity() " +
                                   "  END";
                            fileId = FunctionClassObj.ExecuteScalarString(strQuery);
                        }


                        #region Update Field of table Process read Value From Querystring
                        // Collects every name=value pair from the URL query and the form body.
                        // Each string is URL-decoded before it is split on & and =, so a value
                        // whose encoded form held & or = is cut at that character. Substring(1)
                        // drops the leading question mark.
                        String query = Server.UrlDecode(Request.Url.Query);
                        String[] ListOfKeyValues = query.Substring(1).Split('&');
                        String[] ListOfKeyValues1 = Server.UrlDecode(Request.Form.ToString()).Split('&');
                        // The combined array holds query pairs first and form pairs after; a name
                        // sent in both places appears twice and is processed twice.
                        String[] ListOfKeyValues2 = new String[ListOfKeyValues.Length + ListOfKeyValues1.Length];
                        ListOfKeyValues.CopyTo(ListOfKeyValues2, 0);
                        ListOfKeyValues1.CopyTo(ListOfKeyValues2, ListOfKeyValues.Length);
                        // This local isDNC hides the field of the same name and starts at 0 for
                        // each record.
                        int isDNC = 0;
                        // SAN_DNC is written as 1 only when Company_Setup names a DNC table and
                        // phone column (its first row is used), the process has Check_DNC = 1, and
                        // that table has a row with Opstype 'A' for sPhoneNo; otherwise it stays
                        // 0.
                        DataTable dt111 = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                        if (dt111.Rows.Count > 0)
                            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dt111.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dt111.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
                                    isDNC = 1;

                        // The batch declares @Master_Id and inserts a master row when no row has
                        // this key value. When the key is Phone_No and the process has
                        // Duplicate_No_In_Process = 1, the OR makes the condition true even if the
                        // number exists, so each call inserts another row.
                        String str = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue.Replace("'", "''") + "') " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") +
                            " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
                        // Fixed columns come first (insert date, file name, phone, DNC flag); the
                        // loop below appends to str and strval in step, keeping the column list
                        // and the value list aligned.
                        string strval = ") VALUES(GETDATE(),'" + strFileName + "','" + sPhoneNo + "'," + isDNC.ToString();

                        // Every pair whose name is not a control parameter (RequestFor, PhoneNo,
                        // Pid, Cid, FileName, ExtNo and the others listed) becomes a column of the
                        // same name. A name with = but no value gives an empty value, a name
                        // without = is skipped, and text after a second = is dropped. The custom
                        // key parameter is not in the list, so it is written to its own column.
                        foreach (String keyValue in ListOfKeyValues2)
                        {
                            String[] key_value = keyValue.Split('=');
                            if (key_value.Length > 1)
                                if (key_value[0].ToString().ToUpper() != "REQUESTFOR" && key_value[0].ToString().ToUpper() != "CALLBACKDATETIME" && key_value[0].ToString().ToUpper() != "SRNO" && key_value[0].ToString().ToUpper() != "MODULE" && key_value[0].ToString().ToUpper() != "ACTION" && key_value[0].ToString().ToUpper() != "USERNAME" && key_value[0].ToString().ToUpper() != "PASSWORD" && key_value[0].ToString().ToUpper() != "PHONENO" && key_value[0].ToString().ToUpper() != "CID" && key_value[0].ToString().ToUpper() != "PID" && key_value[0].ToString().ToUpper() != "SETCALLBACK" && key_value[0].ToString().ToUpper() != "SENDAUTOSMS" && key_value[0].ToString().ToUpper() != "SMSTEMPLATEID" && key_value[0].ToString().ToUpper() != "ISFILEWISE" && key_value[0].ToString().ToUpper() != "UPDATEMASTER" && key_value[0].ToString().ToUpper() != "FILENAME" && key_value[0].ToString().ToUpper() != "CALLAGAINTYPE" && key_value[0].ToString().ToUpper() != "EXTNO")
                                {
                                    // Column names are wrapped in brackets with ] doubled and ;
                                    // and ' removed; values lose ; and ' instead of having quotes
                                    // doubled, so O'Neil is stored as ONeil.
                                    str = str + ",[" + key_value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                                    strval = strval + ",'" + key_value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                                }
                        }
                        // Closes the insert; @Master_Id is taken from SCOPE_IDENTITY only inside
                        // this insert branch.
                        str = str + strval + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                        // With updateMaster on, an existing row gets the file name, insert date,
                        // DNC flag, phone and the same request columns, and its Master_Id is read
                        // back into @Master_Id.
                        if (updateMaster)
                        {
                            str += " ELSE ";
                            // The SET list starts with the four fixed columns so the loop can
                            // append each request column after a comma.
                            str += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + strFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + isDNC.ToString() + ",Phone_No='" + sPhoneNo + "'";

                            foreach (String keyValue in ListOfKeyValues2)
                            {
                                String[] key_value = keyValue.Split('=');
                                if (key_value.Length > 1)
                                    if (key_value[0].ToString().ToUpper() != "REQUESTFOR" && key_value[0].ToString().ToUpper() != "CALLBACKDATETIME" && key_value[0].ToString().ToUpper() != "SRNO" && key_value[0].ToString().ToUpper() != "MODULE" && key_value[0].ToString().ToUpper() != "ACTION" && key_value[0].ToString().ToUpper() != "USERNAME" && key_value[0].ToString().ToUpper() != "PASSWORD" && key_value[0].ToString().ToUpper() != "PHONENO" && key_value[0].ToString().ToUpper() != "CID" && key_value[0].ToString().ToUpper() != "PID" && key_value[0].ToString().ToUpper() != "SETCALLBACK" && key_value[0].ToString().ToUpper() != "SENDAUTOSMS" && key_value[0].ToString().ToUpper() != "SMSTEMPLATEID" && key_value[0].ToString().ToUpper() != "ISFILEWISE" && key_value[0].ToString().ToUpper() != "UPDATEMASTER" && key_value[0].ToString().ToUpper() != "FILENAME" && key_value[0].ToString().ToUpper() != "CALLAGAINTYPE" && key_value[0].ToString().ToUpper() != "EXTNO")
                                    {
                                        str = str + ",[" + key_value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + key_value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                                    }
                            }
                            // Both the update and the Master_Id read select by the key value; if
                            // several rows share it, all are updated and @Master_Id takes the
                            // value from one of them.
                            str = str + " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue.Replace("'", "''") + "';";
                            str = str + " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue.Replace("'", "''") + "'; END";
                        }

                        // Links the master row to campaign Cid and file fileId. A missing link is
                        // inserted with Dialed from NeedToDial, written as the text True or False,
                        // and callback number, time and type only when SetCallBack is 1. An
                        // existing link has Do_Not_Call, Call_Connected and Unique_Id cleared and
                        // Call_Again_Time set or nulled; when SrNo > 0 that update picks the row
                        // by SrNo instead of Customer_Id.
                        str = str + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(fileId) + ")  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" + Cid + ",@Master_Id,'" + NeedToDial + "',0,0,0," + FunctionClassObj.StringToInt(fileId) + "" +
                            (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) != 1 ? ",NULL,NULL,NULL" : ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + CalledBackType + "'") +
                            ") ELSE  UPDATE Campaign_" + Pid + "_Mapping SET Dialed = '" + NeedToDial + "',Call_Again_Time = " + (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? CallBackDateTime : "null") + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + (SrNo > 0 ? " AND SrNo=" + SrNo : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunctionClassObj.StringToInt(fileId) + ";";

                        // The whole batch runs as one call and the trailing SELECT @Master_Id
                        // supplies the scalar, so MasterId is the id inserted or updated above.
                        int MasterId = FunctionClassObj.ExecuteScalar(str + "SELECT @Master_Id");

                        // When the key appeared in the second lookup table, a log row is written
                        // at once with CallStatus Auto SMS Rejection, using the mapping's srno for
                        // this Master_Id.
                        if (NeedToDial)
                        {
                            String sr = FunctionClassObj.ExecuteScalarString("SELECT srno FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id=" + MasterId);
                            // Start and end times are both the current time, and the key value,
                            // not sPhoneNo, goes into Phone_No.
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Pid + "_Log(Master_Id,Phone_No,Campaign_Id,SrNo,Start_Time,End_Time,CallStatus)VALUES(" + MasterId + ",'" + PrimarkyKeyValue.Replace("'", "''") + "','" + Cid + "','" + FunctionClassObj.StringToInt(sr) + "',getdate(),getdate(),'Auto SMS Rejection')");
                        }
                        // The SMS and extension steps need a MasterId of at least 1. Below that
                        // none of them run, and no SetResponse call is reached in this branch.
                        if (MasterId >= 1)
                        {
                            // An SMS is sent only when SendAutoSMS and SMSTemplateId are both
                            // present, with any value, and the template text found is not empty.
                            if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                            {
                                String SMSText = FunctionClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString() + "'");
                                if (!string.IsNullOrEmpty(SMSText))
                                {
                                    // Branch placeholders such as <<Branch_Name>> are filled from
                                    // the branch joined through the master row's Branch_Id; if no
                                    // branch row matches they stay in the text.
                                    DataTable dtBranchDetails = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + Pid + "_Master ON Process_" + Pid + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + MasterId + "'");
                                    if(dtBranchDetails.Rows.Count>0)
                                    {
                                        SMSText = SMSText.Replace("<<Branch_Name>>", dtBranchDetails.Rows[0]["Branch_Name"].ToString());
                                        SMSText = SMSText.Replace("<<Branch_Contact_Person>>", dtBranchDetails.Rows[0]["Contact_Person"].ToString());
                                        SMSText = SMSText.Replace("<<Branch_Address>>", dtBranchDetails.Rows[0]["Branch_Address"].ToString());
                                        SMSText = SMSText.Replace("<<Branch_PhoneNo>>", dtBranchDetails.Rows[0]["Branch_PhoneNo"].ToString());
                                        SMSText = SMSText.Replace("<<Branch_EmailId>>", dtBranchDetails.Rows[0]["Branch_EmailId"].ToString());
                                    }
                                    // Each remaining pair replaces <<name>> with its value, so a
                                    // template holding <<CustName>> and a request with
                                    // CustName=A12 yields A12. This exclusion list differs from
                                    // the column list above: Pid, Cid, FileName and RequestFor are
                                    // not excluded, so <<Pid>> is filled too.
                                    foreach (String keyValue in ListOfKeyValues2)
                                    {
                                        String[] key_value = keyValue.Split('=');
                                        if (key_value.Length > 1)
                                            if (key_value[0].ToString().ToUpper() != "MODULE" && key_value[0].ToString().ToUpper() != "ACTION" && key_value[0].ToString().ToUpper() != "USERNAME" && key_value[0].ToString().ToUpper() != "PASSWORD" && key_value[0].ToString().ToUpper() != "PHONENO" && key_value[0].ToString().ToUpper() != "CAMPAIGN" && key_value[0].ToString().ToUpper() != "PROCESS" && key_value[0].ToString().ToUpper() != "SETCALLBACK" && key_value[0].ToString().ToUpper() != "SENDAUTOSMS" && key_value[0].ToString().ToUpper() != "SMSTEMPLATEID" && key_value[0].ToString().ToUpper() != "ISFILEWISE" && key_value[0].ToString().ToUpper() != "CALLAGAINTYPE")
                                            {
                                                SMSText = SMSText.Replace("<<" + key_value[0].ToString().Replace(";", "").Replace("'", "") + ">>", key_value[1].ToString().Replace(";", "").Replace("'", ""));
                                            }
                                    }
                                    // The process's Authentication_String is passed to SendSMS
                                    // with the normalised number and text, and the reply is logged
                                    // under the source name External API.
                                    String response = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + Pid + "'"), sPhoneNo, SMSText);
                                    FunctionClassObj.generateSMSLog(sPhoneNo, SMSText, response, "External API", Pid);
                                }
                            }
                            // With ExtNo sent, the extension must have an Agent_Name, otherwise
                            // 1024 is returned even though the record, mapping and any SMS are
                            // already done. On success the extension is moved to Manual with the
                            // phone and key value, marked OUT.
                            if (Request.QueryString["ExtNo"] != null)
                            {
                                ExtNo = Request.QueryString["ExtNo"];
                                if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                                {
                                    SetResponse("Agent not login on this extention", "1024");
                                    return;
                                }
                                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + ExtNo + "','" + sPhoneNo + "','" + PrimarkyKeyValue.Replace("'", "''") + "','',"+Pid+","+Cid+",'',0,'OUT'");
                            }

                            SetResponse("Success", "200");
                        }
                        #endregion
                    }
                }
                else if (RequestFor == "INSERTLOGRECORD")
                {
                    // INSERTLOGRECORD adds a call log row for the latest mapping of a phone
                    // number; Cid is not needed because campaign, master id and SrNo come from
                    // that mapping.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("PId Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                        SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                    else if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        SetResponse("Invalid Phone No.", "1022");
                    else
                    {
                        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                            sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                        else
                            sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);

                        // QueryString lookups are case-insensitive, so PID reads the same value as
                        // Pid.
                        Pid = Request.QueryString["PID"];

                        // TOP 1 with ORDER BY SrNo desc picks the highest SrNo among this number's
                        // mappings; no row at all gives 201.
                        DataTable dt = FunctionClassObj.GetData("select TOP 1 SrNo,Master_Id,Campaign_Id from Process_" + Pid + "_Master PM JOIN Campaign_" + Pid + "_Mapping CM ON Pm.Master_Id=CM.Customer_Id WHERE Phone_No='" + sPhoneNo + "' ORDER BY SrNo desc");
                        NameValueCollection nvc = Request.QueryString;
                        if (dt.Rows.Count > 0)
                        {
                            String AddColumn = "", AddValue = "";
                            // Every query parameter except RequestFor, ExtNo, AgentName, Pid, Cid
                            // and PhoneNo becomes a log column of the same name, in the same order
                            // for columns and values.
                            foreach (String name in nvc.Keys)
                            {
                                if (name.ToUpper() != "REQUESTFOR" && name.ToUpper() != "EXTNO" && name.ToUpper() != "AGENTNAME" && name.ToUpper() != "PID" && name.ToUpper() != "CID" && name.ToUpper() != "PHONENO")
                                {
                                    // Names are bracketed with ] doubled, and values have quotes
                                    // doubled, unlike INSERTRECORD where quotes are removed from
                                    // values.
                                    AddColumn += ",[" + name.Replace("]", "]]") + "]";
                                    AddValue += ",'" + nvc.Get(name).Replace("'", "''") + "'";
                                }
                            }

                            String strSql = "INSERT INTO Process_" + Pid + "_Log(Campaign_Id,Master_Id,SrNo,Phone_No,Start_time,End_time" + AddColumn + ") VALUES(" + dt.Rows[0]["Campaign_Id"].ToString() + "," + dt.Rows[0]["Master_Id"].ToString() + "," + dt.Rows[0]["SrNo"].ToString() + ",'" + sPhoneNo + "',GETDATE(),GETDATE()" + AddValue + ")";

                            // A positive ExecuteCommand result is treated as success (200);
                            // anything else gives 201.
                            if (FunctionClassObj.ExecuteCommand(strSql) > 0)
                                SetResponse("Success", "200");
                            else
                                SetResponse("Fail", "201");
                        }
                        else
                            SetResponse("Fail", "201");
                    }
                }
                else if (RequestFor == "STOPCALLBACK")
                {
                    // STOPCALLBACK finds the record by the process's custom key or, with no custom
                    // key, the normalised PhoneNo, and sets Stop_Calling=1 on each mapping of that
                    // record, across all campaigns.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("PId Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else
                    {
                        Pid = Request.QueryString["Pid"].ToString();
                        PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                        if (PrimaryKey != "")
                        {
                            if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + PrimaryKey, "1023");
                                return;
                            }
                            PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                        }
                        else
                        {
                            if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
                            {
                                SetResponse("PhoneNo or Primary Key required for StopCallBack !","1025");
                                return;
                            }
                            if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                            {
                                SetResponse("Invalid Phone No.", "1022");
                                return;
                            }
                            if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                                sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                            else
                                sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);

                            PrimaryKey = "Phone_No";
                            PrimarkyKeyValue = sPhoneNo;
                        }
                        // The update joins both the master and file tables, so only mappings whose
                        // File_Id has a file row are touched; 201 means none matched.
                        result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=1 FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "'");
                        if (result > 0)
                            SetResponse("Success", "200");
                        else
                            SetResponse("Fail", "201");
                    }
                }
                else if (RequestFor == "SETCALLBACK")
                {
                    // SETCALLBACK re-opens a record using the same key resolution: Stop_Calling 0,
                    // Dialed 0 and Call_Again_Time set on each mapping of the record.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("PId Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else
                    {
                        Pid = Request.QueryString["Pid"].ToString();
                        PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                        if (PrimaryKey != "")
                        {
                            if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + PrimaryKey, "1023");
                                return;
                            }
                            PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                        }
                        else
                        {
                            if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
                            {
                                SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025");
                                return;
                            }
                            if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                            {
                                SetResponse("Invalid Phone No.", "1022");
                                return;
                            }
                            if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                                sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                            else
                                sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);

                            PrimaryKey = "Phone_No";
                            PrimarkyKeyValue = sPhoneNo;
                        }
                        String CallBackTime = "";
                        // CallBackTime is checked after DateToMDYDate conversion, but the string
                        // stored is the one received, quoted; a missing, empty or rejected value
                        // schedules the callback for GETDATE().
                        if (Request.QueryString["CallBackTime"] == null || Request.QueryString["CallBackTime"].ToString() == "")
                            CallBackTime = "GETDATE()";
                        else if (FunctionClassObj.IsDate(FunctionClassObj.DateToMDYDate(Request.QueryString["CallBackTime"].ToString())))
                            CallBackTime = "'" + Request.QueryString["CallBackTime"].ToString().Replace("'", "''") + "'";
                        else
                            CallBackTime = "GETDATE()";

                        // As in STOPCALLBACK, the file-master join limits which mappings change,
                        // and 201 means none did.
                        result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=0,Dialed=0,Call_Again_Time=" + CallBackTime + " FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "'");
                        if (result > 0)
                            SetResponse("Success", "200");
                        else
                            SetResponse("Fail", "201");
                    }
                }
                else if (RequestFor == "SETDISPOSITION")
                {
                    // SETDISPOSITION requires PhoneNo even for processes with a custom key, though
                    // it is format-checked and used for lookup only when no custom key exists.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("PId Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                        SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                    else if (Request.QueryString["Cid"] == null)
                        SetResponse("CId Required !!", "1004");
                    else if (Request.QueryString["Cid"].ToString() == "")
                        SetResponse("CId value Required !!", "1005");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()) <= 0)
                        SetResponse("Cid should be numeric and greater than zero Required !!", "1019");
                    else if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");

                    else if (Request.QueryString["Disposition"] == null)
                        SetResponse("Disposition Required", "1026");
                    else if (Request.QueryString["Disposition"].ToString() == "")
                        SetResponse("Disposition value Required", "1027");
                    else
                    {
                        Pid = Request.QueryString["Pid"].ToString();
                        Cid = Request.QueryString["Cid"].ToString();
                        PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                        if (PrimaryKey != "")
                        {
                            if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
                            {
                                SetResponse("Primary Key Required =" + PrimaryKey, "1023");
                                return;
                            }
                            PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString();
                        }
                        else
                        {
                            if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
                            {
                                SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025");
                                return;
                            }
                            if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                            {
                                SetResponse("Invalid Phone No.", "1022");
                                return;
                            }
                            if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                                sPhoneNo = Request.QueryString["PhoneNo"].ToString();
                            else
                                sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);

                            PrimaryKey = "Phone_No";
                            PrimarkyKeyValue = sPhoneNo;
                        }

                        // Marks the record's mappings in campaign Cid as dialed with this
                        // disposition and no callback time; result counts the rows updated and
                        // alone decides the reply.
                        result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Dialed=1,Call_Again_Time=NULL , Disposition='" + Request.QueryString["Disposition"].ToString().Replace("'", "''") + "' FROM Process_" + Pid + "_Master,File_" + Pid + "_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cid);
                        // The first matching mapping supplies Master_Id, SrNo and Campaign_Id for
                        // a log row. The log stores PhoneNo as received rather than normalised,
                        // and a missing ExtNo becomes an empty string in the concatenation.
                        DataTable cll = FunctionClassObj.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + Pid + "_Mapping JOIN Process_" + Pid + "_Master ON Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id JOIN File_" + Pid + "_Master ON File_" + Pid + "_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id WHERE Process_" + Pid + "_Master." + PrimaryKey + "='" + PrimarkyKeyValue.Replace("'", "''") + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cid);
                        if (cll.Rows.Count > 0)
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Pid + "_Log(Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No)VALUES(" + FunctionClassObj.StringToInt(cll.Rows[0]["Master_Id"].ToString()) + "," + FunctionClassObj.StringToInt(cll.Rows[0]["SrNo"].ToString()) + "," + FunctionClassObj.StringToInt(cll.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + Request.QueryString["Disposition"].ToString().Replace("'", "''") + "','" + Convert.ToString(Request.QueryString["ExtNo"]) + "','" + Request.QueryString["PhoneNo"].ToString() + "') ");
                        if (result > 0)
                            SetResponse("Success", "200");
                        else
                            SetResponse("Fail", "201");
                    }
                }
                else if (RequestFor == "MANUALDIAL")
                {
                    // MANUALDIAL needs a valid PhoneNo and an extension whose agent is logged in
                    // and not on BREAK; CRM_STATE is compared upper-cased.
                    if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        SetResponse("Invalid Phone No.", "1022");
                    else if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either agent not Login or not exists or extention not exists", "1014");
                        else
                        {
                            if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                            {
                                SetResponse("Agent not login on this extention !!", "1024");
                                return;
                            }
                            // Only the state BREAK is refused here; OPENCRM, by contrast, requires
                            // IDLE.
                            if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'").ToUpper() == "BREAK")
                            {
                                SetResponse("Your Extention is on break !!", "1029");
                                return;
                            }
                            String sanUniquId = "";
                            // A caller-supplied SAN_Unique_Id is used as given; otherwise one is
                            // made from local time as yyyyMMdd-HHmmss-ffff, down to
                            // ten-thousandths of a second.
                            if (Request.QueryString["SAN_Unique_Id"] != null && Request.QueryString["SAN_Unique_Id"].ToString() != "")
                                sanUniquId = Request.QueryString["SAN_Unique_Id"];
                            else
                                sanUniquId = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

                            // The number goes to UpdateCRMState as sent, not cut to ten digits,
                            // with Pid and Cid still at their "0" defaults in this branch.
                            PhoneNo = Request.QueryString["PhoneNo"].ToString();
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + ExtNo + "','" + PhoneNo + "','" + sanUniquId.Replace("'", "''") + "','',"+Pid+","+Cid+",'',0,'OUT'");

                            // An optional CRM_UNIQUE_ID is stored on the extension after the state
                            // change.
                            if (Request.QueryString["CRM_UNIQUE_ID"] != null && Request.QueryString["CRM_UNIQUE_ID"].ToString() != "")
                                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + Request.QueryString["CRM_UNIQUE_ID"].ToString().Replace("'", "''") + "' WHERE Extention_No='" + ExtNo + "'");
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "UPDATECRMUNIQUEID")
                {
                    // With neither ExtNo nor AgentName sent, GetExtNo leaves ExtNo blank, so this
                    // branch answers 1014 rather than a missing-parameter code.
                    GetExtNo();
                    if (ExtNo == "")
                        SetResponse("Either agent not Login or not exists or extention not exists", "1014");
                    else
                    {
                        if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                        {
                            SetResponse("Agent not login on this extention !!", "1024");
                            return;
                        }
                        if (Request.QueryString["CRM_UNIQUE_ID"] == null || Request.QueryString["CRM_UNIQUE_ID"].ToString() == "")
                        {
                            SetResponse("CRM unique id required!!", "1028");
                            return;
                        }

                        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + Request.QueryString["CRM_UNIQUE_ID"].ToString().Replace("'", "''") + "' WHERE Extention_No='" + ExtNo + "'");
                        SetResponse("Success", "200");
                    }
                }
                else if (RequestFor == "MANUALMODE")
                {
                    GetExtNo();
                    if (ExtNo == "")
                        SetResponse("Either agent not Login or not exists or extention not exists", "1014");
                    else
                    {
                        if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                        {
                            SetResponse("Agent not login on this extention !!", "1024");
                            return;
                        }
                        if (Request.QueryString["MODE"] == null || Request.QueryString["MODE"].ToString() == "")
                        {
                            SetResponse("MODE required!!", "1030");
                            return;
                        }
                        // Only values StringToInt maps above 1 are rejected with 1031; 0 and 1
                        // pass and are stored in Manual_On.
                        if (FunctionClassObj.StringToInt(Request.QueryString["MODE"].ToString()) > 1)
                        {
                            SetResponse("MODE should be 0 or 1 !!", "1031");
                            return;
                        }
                        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Manual_On='" + FunctionClassObj.StringToInt(Request.QueryString["MODE"].ToString().Replace("'", "''")) + "' WHERE Extention_No='" + ExtNo + "'");
                        SetResponse("Success", "200");
                    }
                }
                else if (RequestFor == "DISPOSECALLONCRM")
                {
                    GetExtNo();
                    if (ExtNo == "")
                        SetResponse("Either agent not Login or not exists or extention not exists", "1014");
                    else if (Request.QueryString["Disposition"] == null || Request.QueryString["Disposition"].ToString() == "")
                        SetResponse("Disposition Required", "1026");
                    else
                    {
                        // Builds name=value pairs joined by #, in query order, from every
                        // parameter except RequestFor, ExtNo, AgentName, Pid and Cid:
                        // ExtNo=101&Disposition=Sale&Note=x gives Disposition=Sale#Note=x.
                        String Notification = "";
                        NameValueCollection nvc = Request.QueryString;
                        foreach (String name in nvc.Keys)
                        {
                            if (name.ToUpper() != "REQUESTFOR" && name.ToUpper() != "EXTNO" && name.ToUpper() != "AGENTNAME" && name.ToUpper() != "PID" && name.ToUpper() != "CID")
                            {
                                if (Notification == "")
                                    Notification = Notification + name + "=" + nvc.Get(name);
                                else
                                    Notification = Notification + "#" + name + "=" + nvc.Get(name);
                            }
                        }
                        // Single quotes are removed from the text before it is stored, and
                        // notification_Sender is set to External on the same row.
                        FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET notification_Sender='External',Admin_notification='" + Notification.Replace("'", "") + "' WHERE Extention_No='" + ExtNo + "'");
                        SetResponse("Success", "200");
                    }
                }
                else if (RequestFor == "OPENCRM")
                {
                    // OPENCRM removes spaces from PhoneNo before the format check and before
                    // storing it, and requires the extension's CRM_STATE to be IDLE (1029 for any
                    // other state).
                    if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"].Replace(" ", ""))))
                        SetResponse("Invalid Phone No.", "1022");
                    else if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either agent not Login or not exists or extention not exists", "1014");
                        else
                        {
                            if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'") == "")
                            {
                                SetResponse("Agent not login on this extention !!", "1024");
                                return;
                            }
                            if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'").ToUpper() != "IDLE")
                            {
                                SetResponse("Your Extention is either on break OR Call !!", "1029");
                                return;
                            }
                            // Keeps the last ten characters: a 12-character number after space
                            // removal is cut with Substring(2), and ten or fewer are used whole.
                            if (Request.QueryString["PhoneNo"].ToString().Replace(" ", "").Length > 10)
                                PhoneNo = Request.QueryString["PhoneNo"].ToString().Replace(" ", "").Substring(Request.QueryString["PhoneNo"].ToString().Replace(" ", "").Length - 10);
                            else
                                PhoneNo = Request.QueryString["PhoneNo"].ToString().Replace(" ", "");

                            // The number goes to API_NO and the extension's State becomes Manual;
                            // CRM_STATE itself is not written here.
                            FunctionClassObj.ExecuteCommand("update Admin_Extention_Master set API_NO='" + PhoneNo.Replace(" ", "") + "',State='Manual' where Extention_No='" + ExtNo + "'");
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "GETIDLEAGENTLIST")
                {
                    // Pid and Cid are read with ToString and Trim, so a missing one throws and is
                    // reported as 0003, while an empty one gives 1001 or 1004. Each must appear on
                    // some extension row.
                    if (string.IsNullOrEmpty(Request.QueryString["Pid"].ToString()))
                    {
                        SetResponse("PId Required", "1001");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Admin_Extention_Master where pid = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Pid not exist!!", "2001");
                        return;
                    }
                    if (string.IsNullOrEmpty(Request.QueryString["Cid"].ToString()))
                    {
                        SetResponse("CId Required !!", "1004");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Admin_Extention_Master where campaign_id = '" + Request.QueryString["Cid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("cid not exist!!", "2002");
                        return;
                    }

                    // Lists agents on extensions with this pid and campaign_id whose CRM_State is
                    // Idle and Agent_Name is set; none gives 1048.
                    String query = "SELECT Agent_Name FROM Admin_Extention_Master WHERE CRM_State='Idle' and Agent_Name is not null and pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and campaign_id='" + Request.QueryString["Cid"].Trim().Replace("'", "''") + "'";
                    DataTable dt1 = FunctionClassObj.GetData(query);
                    List<String> RespList = new List<String>();
                    if (dt1.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt1.Rows.Count; i++)
                        {
                            RespList.Add(dt1.Rows[i]["Agent_Name"].ToString());
                        }
                        SetResponse(RespList, "200", "Success");
                    }
                    else
                        SetResponse("Idle Agent not found", "1048");
                }

                #region Get List Queue Name
                else if (RequestFor == "GETLISTQUEUENAMES")
                {

                    String spor = "if exists(select 1 from Campaign_Master where Process_Id = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0";
                    FunctionClassObj.ExecuteScalar(spor);

                    // Pid is required and must be a Process_Id in Campaign_Master, otherwise 2001.
                    if (string.IsNullOrEmpty(Request.QueryString["Pid"].ToString()))
                    {
                        SetResponse("PId Required", "1001");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Campaign_Master where Process_Id = '" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Pid not exist!!", "2001");
                        return;
                    }

                    // Each entry joins the campaign name and ACD code as Name( code ), so a
                    // campaign Sales with code 501 gives Sales( 501 ); only campaigns with Status
                    // 1 and a non-empty ACD code are listed.
                    string query = "select Campaign_Name+'( '+Convert(varchar,ACD_Code)+' )' CampACD from Campaign_Master where Status=1 and ACD_Code is not null and ACD_Code!='' and Process_Id='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "'";
                    DataTable dt1 = FunctionClassObj.GetData(query);
                    List<String> RespList = new List<String>();
                    if (dt1.Rows.Count > 0)
                    {                        
                        for (int i = 0; i < dt1.Rows.Count; i++)
                        {
                            RespList.Add(dt1.Rows[i]["CampACD"].ToString());
                        }
                        SetResponse(RespList, "200", "Success");
                    }
                    else
                        SetResponse("No Acd_Code found", "1045");
                }
                #endregion

                #region Get List Process
                else if (RequestFor == "GETLISTPROCESS")
                {
                    // Lists names of processes with process_status 1 and IsBackend 0; none gives
                    // 1046.
                    String query = "select process_name from Process where process_status=1 and IsBackend=0";
                    DataTable dt1 = FunctionClassObj.GetData(query);
                    List<String> RespList = new List<String>();
                    if (dt1.Rows.Count > 0)
                    {                        
                        for (int i = 0; i < dt1.Rows.Count; i++)
                        {
                            RespList.Add(dt1.Rows[i]["process_name"].ToString());
                        }
                        SetResponse(RespList, "200", "Success");
                    }
                    else
                        SetResponse("No Process Found", "1046");
                }
                #endregion

                #region Add Break
                else if (RequestFor == "ADDBREAK")
                {
                    // StaffTime is optional: absent, empty or 0 gives 0, any other integer gives
                    // 1, and non-numeric text makes Convert.ToInt32 throw, reported as 0003.
                    Int32 staffTime = 0;
                    if (!string.IsNullOrEmpty(Request.QueryString["StaffTime"]))
                    {
                        if (Convert.ToInt32(Request.QueryString["StaffTime"]) == 0)
                            staffTime = 0;
                        else
                            staffTime = 1;
                    }
                    if (string.IsNullOrEmpty(Request.QueryString["Pid"]))
                    {
                        SetResponse("Pid can not be blank!!!", "1001");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process where Pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Pid not exists!!!", "2001");
                        return;
                    }
                    if (string.IsNullOrEmpty(Request.QueryString["Break_Name"]))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }
                    if (string.IsNullOrEmpty(Request.QueryString["Break_Time"]))
                    {
                        SetResponse("Break Time can not be blank!!!", "1035");
                        return;
                    }
                    // Break_Time must parse as Int32; the parsed value lands in the result field,
                    // but the query text is what gets stored.
                    if (!Int32.TryParse(Request.QueryString["Break_Time"].ToString(), out result))
                    {
                        SetResponse("Break Time Is not Valid", "1036");
                        return;
                    }

                    #region Insertion of Break

                    // A new break name is inserted into Agent_Break_Master and linked to the
                    // process; an existing name reuses its Break_Id. Either way the process link
                    // is added once, and repeating the same pair returns 1037 without changes.
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Agent_Break_Master where Break_Name='" + Request.QueryString["Break_Name"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        if (!string.IsNullOrEmpty(Request.QueryString["Break_Time"]))
                        {
                            String st = "insert into Agent_Break_Master(Break_Name,Break_Time,Add_To_Staff_Time) values ('" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "','" + Request.QueryString["Break_Time"].ToString() + "','" + staffTime + "');Select Scope_Identity();";
                            // Add_To_Staff_Time takes the 0 or 1 computed from StaffTime, and
                            // SCOPE_IDENTITY supplies the new Break_Id for the link.
                            int newBreakId = FunctionClassObj.ExecuteScalar(st);

                            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and Break_Id='" + newBreakId + "') select 1 else select 0")))
                            {
                                FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "','" + newBreakId + "')");
                                SetResponse("Successfully Inserted!!!", "200");
                            }
                            else
                                SetResponse("Process Break Already Exists!!!", "1037");
                        }
                    }
                    else
                    {
                        String q = "select Break_Id from Agent_Break_Master where Break_Name='" + Request.QueryString["Break_Name"].Trim().Replace("'", "''") + "'";
                        // The existing break's id is read by exact name and used for the same
                        // one-link-per-process check as the new-break path.
                        int BreakId = FunctionClassObj.ExecuteScalar(q);
                        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "' and Break_Id='" + BreakId + "') select 1 else select 0")))
                        {
                            FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "','" + BreakId + "')");
                            SetResponse("Successfully Inserted!!!", "200");
                        }
                        else
                            SetResponse("Process Break Already Exists!!!", "1037");
                    }
                    #endregion
                }
                #endregion

                #region Delete of Break
                else if (RequestFor == "DELETEBREAK")
                {
                    // DELETEBREAK removes Process_Break links rather than the break row itself;
                    // its success code is 101, not 200.
                    if (string.IsNullOrEmpty(Request.QueryString["Break_Name"]))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Break Name Not Exists!!!", "1033");
                        return;
                    }
                    if (string.IsNullOrEmpty(Request.QueryString["Pid"]))
                    {
                        SetResponse("Pid can not be blank!!!", "1001");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process where pid='" + Request.QueryString["Pid"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Pid not exists!!!", "2001");
                        return;
                    }

                    String query = "Delete from Process_Break where Break_Id in (select Break_Id from Agent_Break_Master where Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "' and Pid = '" + Request.QueryString["Pid"].ToString().Replace("'", "''") + "')";
                    FunctionClassObj.ExecuteCommand(query);

                    SetResponse("Delete Successfully", "101");
                }
                #endregion

                #region Edit  of Break
                else if (RequestFor == "UPDATEBREAK")
                {
                    // UPDATEBREAK finds the break by name and writes that same name back, so in
                    // effect only Break_Time changes; a break cannot be renamed through this call.
                    if (string.IsNullOrEmpty(Request.QueryString["Break_Name"]))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Break Name Not Exists!!!", "1033");
                        return;
                    }
                    if (string.IsNullOrEmpty(Request.QueryString["Break_Time"]))
                    {
                        SetResponse("Break Time can not be blank!!!", "1035");
                        return;
                    }
                    if (!Int32.TryParse(Request.QueryString["Break_Time"].ToString(), out result))
                    {
                        SetResponse("Break Time Is not Valid", "1036");
                        return;
                    }
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Agent_Break_Master where Break_Name='" + Request.QueryString["Break_Name"].Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Break Name not exists!!!", "1033");
                        return;
                    }
                    else
                    {
                        String query = "update Agent_Break_Master set Break_Name = '" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "', Break_Time = '" + Request.QueryString["Break_Time"].ToString() + "' where Break_Name ='" + Request.QueryString["Break_Name"].ToString().Replace("'", "''") + "' ";
                        FunctionClassObj.ExecuteCommand(query);
                        SetResponse("Record Saved Successfully", "200");
                    }
                }
                #endregion

                #region Get Break List
                else if (RequestFor == "GETBREAKLIST")
                {
                    // Returns each non-null break name across all processes; none gives 1034.
                    String query = "SELECT Break_Name FROM Agent_Break_Master where Break_Name is not null";
                    DataTable dtt = FunctionClassObj.GetData(query);
                    List<String> RespList = new List<String>();
                    if (dtt.Rows.Count > 0)
                    {                        
                        for (int i = 0; i < dtt.Rows.Count;i++ )
                        {
                            RespList.Add(dtt.Rows[i]["Break_Name"].ToString());
                        }
                        SetResponse(RespList, "200", "Success");
                    }
                    else
                        SetResponse("Break Name not found", "1034");
                }
                #endregion

                else if (RequestFor == "CHECKEXT")
                {
                    // CHECKEXT replies 1 when the resolved extension's CRM_State is IDLE and 2
                    // otherwise; those codes are the whole answer, with no 200.
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                        SetResponse("ExtNo or Agent Name Required", "1012");
                    else
                    {
                        GetExtNo();
                        if (ExtNo == "")
                            SetResponse("Either Agent Not Login OR Not Exists or extension no not exist", "1014");
                        else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo.Replace("'", "''") + "' AND CRM_State='IDLE'") > 0)
                            SetResponse("ExtNo Available for call","1");
                        else
                            SetResponse("ExtNo busy","2");
                    }
                }

                #region Add,Modify Agent Name and Access Admin
                else if (RequestFor == "ADDAGENT")
                {
                    // ADDAGENT trims and quote-doubles the password, requires at least 4
                    // characters after that, and stores the result of GetHash. New agents get Pid
                    // 0 and Disable 0; an existing name gives 1039.
                    if (Request.QueryString["AgentName"] == null)
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["AgentName"].ToString() == "")
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["AgentPassword"] == null)
                        SetResponse("AgentPassword value Required", "1038");
                    else if (Request.QueryString["AgentPassword"].ToString() == "")
                        SetResponse("AgentPassword value Required", "1038");
                    else
                    {
                        AgentName = Request.QueryString["AgentName"].ToString().Replace("'", "''");
                        AgentPassword = Request.QueryString["AgentPassword"].ToString().Trim().Replace("'", "''");
                        if (AgentPassword.Length < 4)
                        {
                            SetResponse("Please give atleast 4 digit for password", "1040");
                            return;
                        }
                        // The hash is computed from the trimmed, quote-doubled text, the same form
                        // that was length-checked above.
                        AgentPassword = FunctionClassObj.GetHash(Request.QueryString["AgentPassword"].ToString().Trim().Replace("'", "''"));
                        String st = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName + "'");
                        if (st != "")
                        {
                            SetResponse("Agent Name Already Exists", "1039");
                        }
                        else
                        {
                            String Query = "INSERT INTO Admin_Agent_Master(Agent_Name,Agent_Pwd,Pid,Disable)VALUES ('" + AgentName + "','" + AgentPassword + "',0,0)";
                            FunctionClassObj.ExecuteScalarString(Query);
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "MODIFYAGENT")
                {
                    // MODIFYAGENT replaces the stored hash for an existing agent (2005 if
                    // unknown). Unlike ADDAGENT the password is not trimmed, so leading or
                    // trailing spaces are part of the hashed text.
                    if (Request.QueryString["AgentName"] == null)
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["AgentName"].ToString() == "")
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["AgentPassword"] == null)
                        SetResponse("AgentPassword value Required", "1038");
                    else if (Request.QueryString["AgentPassword"].ToString() == "")
                        SetResponse("AgentPassword value Required", "1038");
                    else
                    {
                        AgentName = Request.QueryString["AgentName"].ToString().Replace("'", "''");
                        AgentPassword = Request.QueryString["AgentPassword"].ToString().Replace("'", "''");
                        if (AgentPassword.Length < 4)
                        {
                            SetResponse("Please give atleast 4 digit for password", "1040");
                            return;
                        }
                        AgentPassword = FunctionClassObj.GetHash(Request.QueryString["AgentPassword"].ToString().Replace("'", "''"));

                        String st = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName + "'");
                        if (st == "")
                        {
                            SetResponse("Invalid Agent Name", "2005");
                        }
                        else
                        {
                            String Query = "UPDATE Admin_Agent_Master SET Agent_Pwd='" + AgentPassword + "' WHERE Agent_Name='" + AgentName + "'";
                            FunctionClassObj.ExecuteScalarString(Query);
                            SetResponse("Success", "200");
                        }
                    }
                }
                else if (RequestFor == "ACTIVEDEACTIVEAGENT")
                {
                    // ACTIVEDEACTIVEAGENT writes the Disable value as sent into Admin_Agent_Master
                    // for an agent that already exists, otherwise 2005.
                    if (Request.QueryString["AgentName"] == null)
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["AgentName"].ToString() == "")
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["Disable"] == null)
                        SetResponse("Disable value Required", "1041");
                    else if (Request.QueryString["Disable"].ToString() == "")
                        SetResponse("Disable value Required", "1041");
                    else
                    {
                        AgentName = Request.QueryString["AgentName"].ToString().Replace("'", "''");
                        String st = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName + "'");
                        if (st == "")
                        {
                            SetResponse("Invalid Agent Name", "2005");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Disable='" + Request.QueryString["Disable"].ToString() + "' WHERE Agent_Name='" + AgentName + "'");
                            SetResponse("Success", "200");
                        }
                    }
                }
                #endregion

                #region Add FollowUp
                else if (RequestFor == "SETFOLLOWUP")
                {
                    // SETFOLLOWUP checks that process, campaign, agent and disposition (a
                    // Call_Status for this Pid) exist and that the phone number has a master row,
                    // then assigns that customer's mapping to the agent with a future callback.
                    if (Request.QueryString["Pid"] == null)
                        SetResponse("Process Id Required", "1001");
                    else if (Request.QueryString["Pid"].ToString() == "")
                        SetResponse("PId value Required", "1002");
                    else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
                        SetResponse("Process Id should be numeric and greater than zero Required !!", "1003");
                    else if (Request.QueryString["Cid"] == null)
                        SetResponse("Campaign ID Required", "1004");
                    else if (Request.QueryString["Cid"].ToString() == "")
                        SetResponse("Campaign ID value Required", "1005");
                    else if (Request.QueryString["AgentName"] == null)
                        SetResponse("AgentName Required", "1006");
                    else if (Request.QueryString["AgentName"].ToString() == "")
                        SetResponse("AgentName value Required", "1007");
                    else if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        SetResponse("Invalid Phone No.", "1022");
                    else if (Request.QueryString["Disposition"] == null)
                        SetResponse("Disposition Required", "1026");
                    else if (Request.QueryString["Disposition"].ToString() == "")
                        SetResponse("Disposition value Required", "1027");
                    else if (Request.QueryString["CallBackDateTime"] == null)
                        SetResponse("Call Back DateTime Required", "1041");
                    else if (Request.QueryString["CallBackDateTime"].ToString() == "")
                        SetResponse("Call Back DateTime value Required", "1042");
                    else
                    {
                        Pid = Request.QueryString["Pid"].ToString();
                        // A zero result is treated as an unknown process and answered with 2003;
                        // the campaign check below works the same way with 2004.
                        result = FunctionClassObj.ExecuteScalar("SELECT PID FROM process WHERE PID='" + Pid + "'");
                        if (result == 0)
                        {
                            SetResponse("Invalid Process ID", "2003");
                            return;
                        }
                        Cid = Request.QueryString["Cid"].ToString();
                        result = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id='" + Cid.Replace("'", "''") + "'");
                        if (result == 0)
                        {
                            SetResponse("Invalid Campaign Id", "2004");
                            return;
                        }
                        AgentName = Request.QueryString["AgentName"].ToString();
                        String Name = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");
                        if (Name == "")
                        {
                            SetResponse(" Invalid Agent Name", "2005");
                            return;
                        }

                        Disposition = Request.QueryString["Disposition"].ToString();
                        // The disposition must be a Call_Status defined for this Pid, matched by
                        // exact text.
                        String Call_Status = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + Pid + "'   AND Call_Status='" + Disposition.Replace("'", "''") + "'");
                        if (Call_Status == "")
                        {
                            SetResponse(" Invalid Disposition Name", "1047");
                            return;
                        }

                        PhoneNo = Request.QueryString["PhoneNo"].ToString();
                        // The phone number is matched as sent, not cut to ten digits, so it must
                        // equal the stored Phone_No exactly.
                        String MasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM process_" + Pid + "_master WHERE Phone_No='" + PhoneNo + "'");
                        if (MasterId == "")
                        {
                            SetResponse("Invalid Phone No.", "1022");
                            return;
                        }

                        // Convert.ToDateTime parses with the server culture and throws on text it
                        // cannot read, which ends as 0003. The time must be strictly later than
                        // now (1043), and the stored literal is the original text with hyphens
                        // turned into slashes.
                        DateTime CallBackDateTime1 = Convert.ToDateTime(Request.QueryString["CallBackDateTime"].ToString());
                        CallBackDateTime = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/") + "'";
                        DateTime currentDateTime = DateTime.Now;

                        if (currentDateTime >= CallBackDateTime1)
                        {
                            SetResponse("call back date should be grether then current datetime", "1043");
                            return;
                        }

                        // Agent_Id receives the agent's name, Dialed is reset to 0 and
                        // Map_To_Agent set to 1 for this customer's mapping in campaign Cid; the
                        // reply is Success even if no mapping row matched.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Agent_Id='" + AgentName.Replace("'", "''") + "',Customer_Id='" + MasterId + "',Disposition='" + Disposition.Replace("'", "''") + "',Call_Again_Time=" + CallBackDateTime + ",Dialed=0,Map_To_Agent=1 WHERE Customer_Id='" + MasterId + "' AND Campaign_ID='" + Cid.Replace("'", "''") + "'");
                        SetResponse("Success", "200");
                    }
                }
                #endregion

                #region Add,Delete DND
                else if (RequestFor == "ADDDNC")
                {
                    // ADDDNC marks the number in each process master, one UPDATE per pid in the
                    // process table. With no processes, no reply is written.
                    if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        SetResponse("Invalid Phone No.", "1022");
                    else
                    {
                        Int32 i = 0;
                        PhoneNo = Request.QueryString["PhoneNo"].ToString();
                        dt = FunctionClassObj.GetData("SELECT pid FROM process");
                        if (dt.Rows.Count > 0)
                        {
                            for (i = 0; i <= dt.Rows.Count - 1; i++)
                            {
                                Pid = dt.Rows[i]["pid"].ToString();
                                // The number is matched as sent, not cut to ten digits, and both
                                // IsDNC and SAN_DNC are set to 1.
                                FunctionClassObj.ExecuteCommand("UPDATE  process_" + Pid + "_master  SET IsDNC=1,SAN_DNC=1  WHERE Phone_No='" + PhoneNo + "'");
                            }
                            SetResponse("Success", "200");
                        }
                    }

                }
                else if (RequestFor == "DELETEDNC")
                {
                    // DELETEDNC mirrors ADDDNC, setting IsDNC and SAN_DNC to 0 in each process
                    // master.
                    if (Request.QueryString["PhoneNo"] == null)
                        SetResponse("PhoneNo Required", "1020");
                    else if (Request.QueryString["PhoneNo"].ToString() == "")
                        SetResponse("PhoneNo value Required", "1021");
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        SetResponse("Invalid Phone No.", "1022");
                    else
                    {
                        Int32 i = 0;
                        PhoneNo = Request.QueryString["PhoneNo"].ToString();
                        dt = FunctionClassObj.GetData("SELECT pid FROM process");
                        if (dt.Rows.Count > 0)
                        {
                            for (i = 0; i <= dt.Rows.Count - 1; i++)
                            {
                                Pid = dt.Rows[i]["pid"].ToString();
                                FunctionClassObj.ExecuteCommand("UPDATE process_" + Pid + "_master SET IsDNC=0,SAN_DNC=0 WHERE Phone_No='" + PhoneNo + "'");
                            }
                            SetResponse("Success", "200");
                        }
                    }
                }
                #endregion

                else if (RequestFor == "CHECKLOGIN")
                {
                    // ExtNo is required, since a missing one throws and is reported as 0003. The
                    // generic SetResponse is called with "success" as result and the lookup value
                    // as Message, so a logged-in extension answers with Message 1.
                    ExtNo = Request.QueryString["ExtNo"].ToString();
                    int s = FunctionClassObj.ExecuteScalar("SELECT 1 from admin_extention_master where extention_no='" + ExtNo + "' and agent_name is not null");
                    SetResponse<String>("success", "200", s.ToString());
                }
                else
                {
                    // Any RequestFor that matched no branch gets code 300.
                    SetResponse("Request not implemented !", "300");
                }
            }
        }
        catch (Exception Ex)
        {
            // Ex.Message follows the word Error with no separator and is returned with code 0003;
            // any reply a branch had written before the exception is cleared by this call.
            SetResponse("Error" + Ex.Message, "0003");
        }
    }

    /// <summary>
    /// Resolves the target extension into the ExtNo field. A non-empty ExtNo parameter wins and
    /// only has to exist as a row in Admin_Extention_Master, logged in or not; if it doesn't, ExtNo
    /// becomes blank. Otherwise a non-empty AgentName is looked up for the extension holding that
    /// agent name. With neither, ExtNo keeps its value, blank at this point in each caller.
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
            AgentName = Request.QueryString["AgentName"].ToString();

        // Reached with a blank ExtNo only when no ExtNo was sent; an empty lookup result leaves
        // ExtNo blank, which callers read as not logged in or not found.
        if (ExtNo == "" && AgentName != "")
            ExtNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");
    }

    /// <summary>
    /// Checks a month/day/year string: empty text is false, anything from the first space on (a
    /// time part) is dropped, and the rest must split on / into exactly three parts. The DateTime
    /// constructor then decides, and its exception becomes false: month 13, or day 31 with month 4,
    /// fails.
    /// </summary>
    public Boolean IsDate(String sDate)
    {
        if (sDate.Trim() == "")
            return false;
        if(sDate.IndexOf(' ')>0)
          sDate = sDate.Substring(0, sDate.IndexOf(' '));
        String[] SplitDate = sDate.Split('/');
        if (SplitDate.GetLength(0) != 3)
            return false;
        else
        {
            Boolean isvalidate = true;
            try
            {
                // StringToInt converts each part; year comes from the third part, month from the
                // first, day from the second.
                DateTime dt = new DateTime(FunctionClassObj.StringToInt(SplitDate[2]), FunctionClassObj.StringToInt(SplitDate[0]), FunctionClassObj.StringToInt(SplitDate[1]));
            }
            catch
            {
                isvalidate = false;
            }
            return isvalidate;

        }
    }

    /// <summary>
    /// Accepts H:MM or HH:MM from 0:00 to 23:59. After the regex matches, a one-digit hour is
    /// padded so 7:05 becomes 07:05, then hour 07 and minute 05 are parsed and range-checked again.
    /// </summary>
    public Boolean IsTime(String Time)
    {
        Regex regex = new Regex(@"^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");

        if (!regex.IsMatch(Time))
            return false;
        else
        {
            if (Time.Trim().Length < 5)
            {
                Time = Time = "0" + Time;
            }
            String hours = Time.Substring(0, 2);
            String minutes = Time.Substring(3, 2);
            int hour;
            int minute;

            if (int.TryParse(hours, out hour) && int.TryParse(minutes, out minute) &&
                hour >= 0 && hour <= 23 && minute >= 0 && minute <= 59)
                return true;

            return false;
        }
    }


    /// <summary>
    /// Writes {"ErrorCode":...,"result":...} as the whole body. The response is cleared first, so a
    /// later call replaces an earlier one, and the request is not ended, so the caller must return
    /// if nothing else should run. ErrorCode travels only in the JSON; the HTTP status is not
    /// changed here.
    /// </summary>
    public static void SetResponse(String respo, String ErrorCode)
    {
        dynamic dyn = new { ErrorCode = ErrorCode, result = respo };
        String Response = JsonConvert.SerializeObject(dyn, Formatting.None);

        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(Response);
    }

    /// <summary>
    /// Same as the two-argument form with an added Message field. result is serialised as its own
    /// type, so a List&lt;String&gt; becomes a JSON array, e.g.
    /// {"ErrorCode":"200","Message":"Success","result":["a","b"]}.
    /// </summary>
    public static void SetResponse<T>(T respo, String ErrorCode, String Message)
    {
        dynamic dyn = new { ErrorCode = ErrorCode, Message = Message, result = respo };
        String Response = JsonConvert.SerializeObject(dyn, Formatting.None);

        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(Response);
    }

    /// <summary>
    /// Page method that runs without the page's Page_Load; it answers "1" when no row has this
    /// extension with CRM_State IDLE and "2" when one does. A null ExtNo is treated as an empty
    /// string.
    /// </summary>
    [WebMethod]
    public static string CHECKEXT(String ExtNo)
    {
        // A static method has no page instance, so it creates its own FunciotnClass instead of
        // using the field.
        FunciotnClass FunctionClassObj = new FunciotnClass();        
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Extention_No='" + (ExtNo ?? "").Replace("'", "''") + "' AND CRM_State='IDLE'") <= 0)
            return "1";
        return "2";
    }

    public class SuccessMessage
    {
        public string result { get; set; }
    }
    public class ErrorMessage
    {
        public string result { get; set; }
    }
}
