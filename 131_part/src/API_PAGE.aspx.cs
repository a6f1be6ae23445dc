/*
 * Serves as one HTTP entry point for a call-centre API. Page_Load reads the remote address, runs
 * the registration and expiry checks, reads the request body into the shared content field and
 * works out an action name. It then hands control to the matching handler, which reads content and
 * writes its own reply. Exact upper-case names are matched first, and any other name is retried in
 * lower case against a second set. BlindTransferAgent checks its input step by step, records a
 * redirect command on the agent's extension row and answers through SetResponseBliendTransfer.
 * EscapeSql doubles single quotes in every value it puts into SQL text.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Security;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

public partial class API_PAGE1 : API_PAGE
{

    static RemoteCertificateValidationCallback oldcallback;
    static RemoteCertificateValidationCallback mycallback;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The caller's address is kept in MyIpaddress so the handlers can write it into their
            // API_LOG entries.
            MyIpaddress = Request.ServerVariables["remote_addr"].ToString();
            FunctionClassObj.CheckOnlineRegistration(ref status);
            string strISAMCExpiryDate;
            // The expiry check runs for a demo copy, or when the out value is "3". Any other
            // installation skips straight to reading the request.
            if (FunctionClassObj.isDemoCopyOfSoftware(out strISAMCExpiryDate) || strISAMCExpiryDate == "3")
            {

                if (FunctionClassObj.isAMCExpired() == true)
                {
                    // AMCExpiringDays is negative once the date has passed, so it is multiplied by
                    // -1. For example, -5 becomes "5 day(s) back". The request then stops and no
                    // action is run.
                    SetResponse("Your software has already expired " + FunctionClassObj.AMCExpiringDays() * -1 + " day(s) back.Please get it registered with ELVARO Softwares.");

                    return;
                }

            }
            string rawJson = "";
            string action = "";

            // The whole body is read once into content. Handlers read from that field because the
            // input stream has already been used up here.
            using (StreamReader streamReader = new StreamReader(System.Web.HttpContext.Current.Request.InputStream))
            {
                rawJson = streamReader.ReadToEnd();
                content = rawJson;
                if (rawJson != "")
                {
                    // Any non-empty body is parsed as JSON before the action is looked for. A body
                    // that is not JSON throws even when the query string names an action, and the
                    // catch below answers with code 0003.
                    dynamic jsonObj = JsonConvert.DeserializeObject(rawJson);

                    // A query-string action takes priority over an "action" property in the body.
                    // If the body has neither, reading jsonObj["action"] throws and the request
                    // ends with code 0003.
                    if (Request.QueryString["action"] != null)
                    {
                        action = Request.QueryString["action"].ToString();
                    }
                    else
                    {
                        action = jsonObj["action"].ToString();
                    }

                }
                else
                {
                    // When the body is empty, Convert.ToString leaves a missing parameter as null,
                    // and the next check treats null the same as an empty string.
                    action = Convert.ToString(Request.QueryString["action"]);
                }

                if (String.IsNullOrEmpty(action))
                {
                    SetResponse("action not found", "1001");
                    return;
                }
                // This match is case-sensitive. For example, "LOGINUSER" matches here, while
                // "loginuser" falls through to default and, with no lower-case entry for it, gets
                // "Failed!!".
                switch (action)
                {
                    //for login agent
                    case "LOGINUSER":
                        LOGIN_AGENT();
                        break;
                    //for logout agent
                    case "LOGOUTUSER":
                        LOGOUT_AGENT();
                        break;
                    //for make call
                    case "CALL":
                        MANUALDIAL();
                        break;
                    //for dispose agent
                    case "CLOSE":
                        DISPOSE_CALL();
                        break;
                    //for put agent ready state
                    case "READYAGENT":
                        IDLE();
                        break;
                    //for getting list of available agents
                    case "GETLIST_AGENT":
                        GETIDLEAGENTLIST();
                        break;
                    //for transfering call to another agents
                    case "TRANSFER_AGENT":
                        REDIRECT_Agent();
                        break;
                    //for getting list of available Queues
                    case "GETLIST_QUEUE":
                        GETLISTQUEUENAMES();
                        break;
                    //for transfering call to another Queue
                    case "TRANSFER_QUEUE":
                        REDIRECT_Queue();
                        break;
                    //for getting list of process
                    case "GETLIST_PROCESS":
                        GETLISTPROCESS();
                        break;
                    //for transfering call to another DailPlans
                    case "TRANSFER_PROCESS":
                        REDIRECT_Process();
                        break;
                    //for adding new agent
                    case "ADDUSER":
                        ADDAGENT();
                        break;
                    //for modifying agent in admin
                    case "MODIFYUSER":
                        MODIFYAGENT();
                        break;
                    //for activate and deactivate agent
                    case "ACTIVE_DEACT_AGENT":
                        ACTIVEDEACTIVEAGENT();
                        break;
                    //for upload leads into system
                    case "DATAUPLOAD":
                        DATAUPLOAD();
                        break;
                    //for updating follow up name
                    case "SET_FOLLOWUP":
                        SETFOLLOWUP();
                        break;
                    //for dnc
                    case "ADD_DNC":
                        ADDDNC();
                        break;
                    case "DELETE_DNC":
                        DELETEDNC();
                        break;                   

                    //for adding break
                    case "ADD_BREAK":
                        ADDBREAK();
                        break;
                    //for updating break
                    case "UPDATE_BREAK":
                        UPDATEBREAK();
                        break;
                    //for deleting break
                    case "DELETE_BREAK":
                        DELETEBREAK();
                        break;
                    //for getting break names list
                    case "GET_BREAKLIST":
                        GETBREAKLIST();
                        break;
                    //for going to break status
                    case "GO_TO_BREAK":
                        BREAK();
                        break;
                    //for redial number
                    case "REDIAL":
                        REDIAL();
                        break;
                    //for inserting Record into database
                    case "INSERTRECORD":
                        INSERTRECORD();
                        break;
                    //for agent status process wise
                    case "AGENT_STATUS_CAMPAIGNWISE":
                        Agent_Status_CampaignWise();
                        break;
                    //for conferece
                    case "CONFERENCE":
                        CONF();
                        break;
                    //For unhold
                    case "UNHOLD":
                        // Both UNHOLD and HOLD call the same method.
                        HOLD_UNHOLD();
                        break;
                    //For Hold
                    case "HOLD":
                        HOLD_UNHOLD();
                        break;
                    case "BARGING":
                        Barging();
                        break;
                    case "WHISPER":
                        Whisper();
                        break;
                    case "LEAD_REASSIGN":
                        Lead_Reassign();
                        break;
                    case "ACT_DEACT_LEADS":
                        Act_Deact_Leads();
                        break;
                    case "BATCH_ID_STATUS":
                        BatchID_Status();
                        break;
                    case "BATCH_ID_COUNT":
                        BatchID_Count();
                        break;
                    case "CALL_STATUS":
                        Call_Status();
                        break;
                    case "AGENT_WISE_LEAD_STATUS":
                        AgentWiseLeadStatus();
                        break;
                    case "REMOTE_LOGINUSER":
                        LOGIN_REMOTE_AGENT();
                        break;

                    case "LOGIN_TO_OTHER_PROCESS":
                        LOGIN_Other_Process();
                        break;

                    case "LOGIN_TO_OTHER_PROCESS_N":
                        LOGIN_Other_Process_N();
                        break;

                    case "MANUALMODE":
                        ManualMode();
                        break;

                    case "DELETERECORD":
                        // Unlike most handlers, DeleteRecord and the two status checks below
                        // receive content as an argument.
                        DeleteRecord(content);
                        break;

                    default:
                        // Names not matched above are compared in lower case. For example,
                        // "CheckStatus" and "CHECKSTATUS" both reach CheckLeadIdStatus.
                        switch (action.ToLower())
                        {
                            case "checkstatus":
                                CheckLeadIdStatus(content);
                                break;

                            case "checkagentstatus":
                                CheckAgentStatus(content);
                                break;

                            //jalrabex starts
                            case "calljalrabexapi":
                                // These actions take their inputs from the query string instead of
                                // the body. The last argument is true only for callredial.
                                CallJalraBexAPi(Request.QueryString["PhoneNo"], Request.QueryString["ExtNo"], false);
                                break;
                            ////jalrabex redial
                            case "callredial":
                                CallJalraBexAPi(Request.QueryString["PhoneNo"], Request.QueryString["ExtNo"], true);
                                break;

                            /*jalrabex call we are not connecting agent*/
                            case "calljalrabexapinotconnected":
                                NotConnectedCallJalraBexAPi(Request.QueryString["PhoneNo"], Request.QueryString["pid"], Request.QueryString["logid"]);
                                break;

                            case "listofextentions":
                                ListOfExtentions();
                                break;

                            case "blindtransfer":
                                BlindTransferAgent();
                                break;
                            default:
                                // An action that matches neither switch gets "Failed!!" with code
                                // 1001, the same code used when no action is given at all.
                                SetResponse("Failed!!", "1001");
                                return;
                        }
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from parsing, the checks or a handler ends up here and is answered
            // with code 0003.
            SetResponse(ex, "0003");
        }

    }

    /// <summary>
    /// Reads EmpID and PhoneNo from the body and checks them in order. The first failing check
    /// answers with its own BT code: BT002 for a missing or unknown EmpID, BT003 for a missing
    /// phone, BT004 when the agent has no extension row, and BT005 for an invalid number. When
    /// content is empty, this method writes no reply.
    /// </summary>
    public void BlindTransferAgent()
    {
        try
        {

            if (content != "")
            {
                string extnNo = "";

                CLS_get_REDIRECT_Bliend data = JsonConvert.DeserializeObject<CLS_get_REDIRECT_Bliend>(content);

                //log
                API_LOG("REDIRECT", content, "Request", MyIpaddress, "");

                // The agent name is looked up before EmpID is checked, so an empty EmpID still
                // runs this query. It then returns BT002 "EmpID Required" on the next line.
                string Agent_Name = FunctionClassObj.ExecuteScalarString("SELECT AGENT_Name From Admin_Agent_Master WHERE Emp_Code ='" + EscapeSql(data.EmpID) + "'");
                if (string.IsNullOrEmpty(data.EmpID))
                {
                    this.SetResponseBliendTransfer("EmpID Required", "BT002", "");
                    return;
                }
                if (string.IsNullOrEmpty(Agent_Name))
                {
                    this.SetResponseBliendTransfer("EmpID not Exist", "BT002", "");
                    return;
                }

                if (string.IsNullOrEmpty(data.PhoneNo))
                {
                    this.SetResponseBliendTransfer("Phone Number Required", "BT003", "");
                    return;
                }
                else
                {
                    // The assignment inside the condition keeps the extension's Unique_Id for the
                    // success reply. An empty result is reported as the agent not being logged in.
                    if ((extnNo = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM Admin_extention_Master where Agent_Name ='" + EscapeSql(Agent_Name) + "'")) == "")
                    {
                        this.SetResponseBliendTransfer("Agent not login", "BT004", "");
                        return;
                    }
                    else
                    {
                        if (!FunctionClassObj.IsPhoneNo(data.PhoneNo))
                        {
                            this.SetResponseBliendTransfer("Please provide valid PhoneNo", "BT005", "");
                            return;
                        }
                        // The transfer is recorded as text in PBX_COMMAND on the agent's extension
                        // row: "REDIRECT0" followed by the number. For example, 9876543210 is
                        // stored as "REDIRECT09876543210". No call is made from here.
                        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='REDIRECT0" + EscapeSql(data.PhoneNo) + "' WHERE Agent_Name='" + EscapeSql(Agent_Name) + "'");
                        this.SetResponseBliendTransfer("success", "BT200", extnNo);
                    }
                }

            }
        }
        catch (Exception ex)
        {
            // On any exception the error message is logged with the request body, and the caller
            // gets only the generic BT400 text.
            API_LOG("REDIRECT", content, ex.Message.ToString(), MyIpaddress, "");
            this.SetResponseBliendTransfer("There is some error", "BT400", "");
        }


    }

    /// <summary>
    /// Writes a flat JSON reply. Uid is split on '#' into the extension number, a status and a
    /// phone number. For example, "101#UP#555" gives Extn_No "101", Status "UP" and Phoneno "555".
    /// A plain "101" leaves the last two empty, and a null Uid leaves all three empty.
    /// </summary>
    public void SetResponseBliendTransfer<T>(T respo, string strresponse, string Uid)
    {
        string[] uidParts = (Uid ?? "").Split('#');

        var info = new { Response = strresponse, Data = respo, Extn_No = uidParts[0], Status = uidParts.Length > 1 ? uidParts[1] : "", Phoneno = uidParts.Length > 2 ? uidParts[2] : "" };
        string output = JsonConvert.SerializeObject(info, Newtonsoft.Json.Formatting.None);

        // The finished output is logged only when the code is exactly "200". Every other code is
        // sent back without being logged here.
        if (strresponse == "200")
        {
            API_LOG("REDIRECT", content, output, MyIpaddress, "");
        }

        // Clearing first removes anything already buffered for the response, so the body holds
        // only this JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";

        HttpContext.Current.Response.Write(output);
    }

    /// <summary>
    /// Doubles each single quote so that a value stays inside its quoted SQL literal. For example,
    /// O'Neil becomes O''Neil. A null value is returned as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }


}
