/*
 * Handles four agent and admin API calls: holding an agent, reassigning leads, looking up call
 * data for a phone number, and moving an agent into another process. Each method parses the
 * inherited content string as JSON into its request class and validates fields in a fixed order.
 * Where an agent is involved, it maps the employee code to an agent name in admin_agent_master,
 * then maps that name to an extension row in admin_extention_master. Queries and commands go
 * through FunctionClassObj. Each outcome is reported once through SetResponse with a status code
 * and the request's refno, and the method returns right after.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

public partial class API_PAGE1 : API_PAGE
{
 /***********************************************************
    *Method Name     :  HOLD_UNHOLD
    *Method Arguments:  NA
    *Method Purpose  :  When AGENT CALL HOLD_UNHOLD_CAll METHOD--
    *Creation date   :  08-02-2023
***********************************************************/
    public void HOLD_UNHOLD()
    {
        ResponseMessage message = new ResponseMessage();
        // When content is empty, the method returns without calling SetResponse.
        if (content != "")
        {
            CLS_get_HOLD_UNHOLD classobj = JsonConvert.DeserializeObject<CLS_get_HOLD_UNHOLD>(content);
            String Extention_No = String.Empty;
            String Action = String.Empty;
            // Only null is rejected here; an empty user_id goes on to the lookups and is caught
            // there by the no-extension response.
            if (classobj.user_id == null)
            {
                SetResponse<string>("User ID Required", "1012", classobj.refno);
                return;
            }
            // Only enabled agents (disable = 0) are found. Single quotes are doubled so the value
            // stays inside the SQL literal, and a null Agent becomes an empty string in the next
            // query.
            string Agent = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + classobj.user_id.Replace("'", "''") + "' and disable =0");
            DataTable dtable1 = FunctionClassObj.GetData("select Extention_No,Agent_Name,pid,campaign_id from admin_extention_master where Agent_name='" + (Agent ?? String.Empty).Replace("'", "''") + "'");
            // If several extension rows carry the agent name, only the first row's extension is
            // used.
            if (dtable1.Rows.Count > 0)
            {
                Extention_No = dtable1.Rows[0]["Extention_No"].ToString();
            }
            else
            {
                SetResponse<string>("Extention-No not assigned to this agent or EMP Code is not given", "1004", classobj.refno);
                return;
            }

            // The action is checked only after the extension lookup, so an unknown agent reports
            // 1004 even when the action is also missing.
            if (String.IsNullOrEmpty(classobj.action))
            {
                SetResponse<string>("Action is required pass any one(HOLD/UNHOLD)", "1057", classobj.refno);
                return;
            }
            else if (classobj.action.ToUpper() == "HOLD")
            {
                Action = "HOLD";
            }
            else if (classobj.action.ToUpper() == "UNHOLD")
            {
                Action = "UNHOLD";
            }
            else
            {
                SetResponse<string>("Only HOLD and UNHOLD option can be passed to the action,'" + classobj.action + "' is invalid for this", "1014", classobj.refno);
                return;
            }
            // The call only writes HOLD or UNHOLD into PBX_COMMAND for the extension; this page
            // does nothing more to carry out the command.
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='" + Action.Trim() + "' WHERE Extention_No='" + Extention_No.Replace("'", "''") + "'");
            SetResponse<string>(classobj.user_id + " is on '" + Action + "' mode", "HOLD000", classobj.refno);
        }
    }
    /***********************************************************
       *Method Name     :  Lead_Reassign
       *Method Arguments:  NA
       *Method Purpose  :  When Admin CALL Lead_Reassign METHOD--
       *Creation date   :  20-06-2023
    ***********************************************************/
    public void Lead_Reassign()
    {
        ResponseMessage message = new ResponseMessage();
        // When content is empty, nothing is written to the response.
        if (content != "")
        {
            CLS_get_Lead_Reassign classobj = JsonConvert.DeserializeObject<CLS_get_Lead_Reassign>(content);
            String Extention_No = String.Empty;
            String Action = String.Empty;
            String AgentName = String.Empty;
            String Pid = String.Empty;
            if (classobj.agent_id == null)
            {
                SetResponse<string>("Agent should not be empty", "RPL001", classobj.refno);
                return;
            }
            
            // Lead_id is a comma-separated list of lead ids, and both null and empty are rejected.
            if (String.IsNullOrEmpty(classobj.Lead_id))
            {
                SetResponse<string>("Lead id should not be empty.", "RPL002", classobj.refno);
                return;
            }
            string Agent = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + classobj.agent_id.Replace("'", "''") + "' and disable =0");
            DataTable dtable1 = FunctionClassObj.GetData("select Extention_No,Agent_Name,pid,campaign_id from admin_extention_master where Agent_name='" + (Agent ?? String.Empty).Replace("'", "''") + "'");
            if (dtable1.Rows.Count > 0)
            {
                // The pid from the agent's extension row selects the per-process tables used
                // below. The Agent_Name from that row, not the employee code, is what gets written
                // into the mapping.
                Extention_No = dtable1.Rows[0]["Extention_No"].ToString();
                Pid = dtable1.Rows[0]["pid"].ToString();
                AgentName = dtable1.Rows[0]["Agent_Name"].ToString();
            }
            else
            {
                SetResponse<string>("No Agent available with this agent_id or agent is inactive or agent is not login", "RPL003", classobj.refno);
                return;
            }
            // Ids are split on commas without trimming, so "L1, L2" yields " L2" with a leading
            // space. Split always returns at least one element, so MasAcd is always set. For
            // "L1,L2", StrSrnoACDCode is L1','L2 and MasAcd is 'L1','L2'.
            string[] Lead_ids = classobj.Lead_id.Split(',');
            var MasAcd = "";
            string StrSrnoACDCode = string.Join("','", Lead_ids.Select(x => x.Replace("'", "''")));
            if (Lead_ids.Length > 0)
            {
                MasAcd = "'" + StrSrnoACDCode + "'";
            }
            // Closing brackets are doubled so the pid stays inside the bracketed table name. For
            // example, pid 7 gives [Process_7_Master] and [campaign_7_mapping].
            string PidName = Pid.Replace("]", "]]");
            // The join pairs each process record with its campaign mapping rows through Master_Id
            // = customer_id, so one lead id can return several SrNo rows.
            DataTable dtable = FunctionClassObj.GetData("select pl.Lead_id,cm.SrNo from [Process_" + PidName + "_Master] pl join [campaign_" + PidName + "_mapping] cm on pl.Master_Id = cm.customer_id  where Lead_id in (" + MasAcd + ")");
            if (dtable.Rows.Count > 0)
            {
                // Each matched mapping row is updated separately, setting Agent_id to the agent's
                // name and Map_To_agent to '1'. The value from ExecuteScalar is not used. The
                // lookup by "SRNO" finds the SrNo column because DataTable column names are
                // matched without regard to case.
                for (int i = 0; i < dtable.Rows.Count; i++)
                {
                    FunctionClassObj.ExecuteScalar("Update [campaign_"+ PidName + "_Mapping] set Agent_id='"+ AgentName.Replace("'", "''") + "' ,Map_To_agent='1' where Srno='"+dtable.Rows[i]["SRNO"].ToString().Replace("'", "''")+"'");

                }
                // Success is reported when at least one row matched, even if some ids in the list
                // matched nothing.
                SetResponse<string>("Leads Reassigned to " + classobj.agent_id + " Successfully.", "RPL000", classobj.refno);
                return;
            }
            else
            {
                SetResponse<string>("No Leads available with this lead id..", "RPL004", classobj.refno);
                return;
            }
        }
    }
    /***********************************************************
      *Method Name     :  Call_Status
      *Method Arguments:  NA
      *Method Purpose  :  When Admin CALL Call_Status METHOD--
      *Creation date   :  23-06-2023
   ***********************************************************/
    public void Call_Status()
    {
        ResponseMessage message = new ResponseMessage();
        // When content is empty, the method returns without a response.
        if (content != "")
        {
            CLS_get_CallStatus classobj = JsonConvert.DeserializeObject<CLS_get_CallStatus>(content);
            String Extention_No = String.Empty;
            String Action = String.Empty;
            // Validation runs in this order: present, accepted by IsPhoneNo, and at least ten
            // characters. Any failure after the first returns 1022.
            if (String.IsNullOrEmpty(classobj.mobNo))
            {
                SetResponse<string>("PhoneNo Required", "1020", classobj.refno);
                return;
            }
            if (!IsPhoneNo(classobj.mobNo))
            {
                SetResponse<string>("Invalid Phone No.", "1022", classobj.refno);
                return;
            }
            // The length check counts the untrimmed string, so surrounding spaces count toward the
            // ten characters.
            if (classobj.mobNo.Length < 10)
            {
                SetResponse<string>("Invalid Phone No.", "1022", classobj.refno);
                return;
            }
            // The trimmed, quote-escaped number is passed to the Call_data procedure.
            string qry = "Exec Call_data '" + classobj.mobNo.Trim().Replace("'", "''") + "'";
            DataTable dt = FunctionClassObj.GetData(qry);
            if (dt.Rows.Count > 0)
            {
                // The whole result table is returned as the response data with code "200".
                SetResponse<System.Data.DataTable>(dt, "200", classobj.refno);
                return;
            }
            else
            {
                SetResponse<string>("No record found", "201", classobj.refno);
                return;
            }
        }
    }
    /***********************************************************
        *Method Name     :  LOGIN_Other_Process
        *Method Arguments:  NA
        *Method Purpose  :  When Agent Call LOGIN_Other_Process METHOD--
        *Creation date   :  07-09-2023
     ***********************************************************/
    public void LOGIN_Other_Process()
    {
        ResponseMessage message = new ResponseMessage();
        // When content is empty, the method returns without a response.
        if (content != "")
        {
            CLS_get_Login_Other classobj = JsonConvert.DeserializeObject<CLS_get_Login_Other>(content);
            String Agent_Name = String.Empty;
            String Extension_No = String.Empty;
            if (String.IsNullOrEmpty(classobj.user.Trim()))
            {
                SetResponse<string>("Username should not be empty !!", "LI002", classobj.refno);
                return;
            }
            if (!String.IsNullOrEmpty(classobj.user.Trim()))
            {
               // The same employee code lookup as in the other methods; a missing agent leaves
               // Agent_Name empty.
               string Agent = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + classobj.user.Replace("'", "''") + "' and disable =0");
                DataTable dt = FunctionClassObj.GetData("select Agent_Name,Extention_No from admin_extention_master where Agent_name='" + (Agent ?? String.Empty).Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    Agent_Name = dt.Rows[0]["Agent_Name"].ToString();
                    Extension_No = dt.Rows[0]["Extention_No"].ToString();
                }
            }
            // Agent_Name is still empty here when no extension row carries the agent's name.
            if (string.IsNullOrEmpty(Agent_Name))
            {
                SetResponse<string>("Invalid user or User does not exists", "1004", classobj.refno);
                return;
            }
            if (string.IsNullOrEmpty(Extension_No))
            {
                SetResponse<string>("No extention is given to this user", "1004", classobj.refno);
                return;
            }
            // A row in Admin_Extention_Master holding the agent's name counts as being logged in.
            if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_Name='" + Agent_Name.Replace("'", "''") + "'") <= 0)
            {
                SetResponse<string>("Agent not Login", "LTOP001", classobj.refno);
                return;
            }
            // Only the Idle state passes, so an agent in any other state cannot switch processes.
            if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_Name='" + Agent_Name.Replace("'", "''") + "' and State in ('Idle') ") <= 0)
            {
                SetResponse<string>("You Cannot Login into Other Process in ONCALL / RINGING / DIALING / WRAPUP / MISSED state", "LTOP002", classobj.refno);
                return;
            }
            if (String.IsNullOrEmpty(classobj.new_process_name))
            {
                SetResponse<string>("Process Name Rrquired", "1001", classobj.refno);
                return;
            }
            // The process name is resolved to its PID, and an unknown name returns 2001.
            string pid = FunctionClassObj.ExecuteScalarString("Select PID from Process where process_name = '" + classobj.new_process_name.Replace("'", "''") + "'");
            if (String.IsNullOrEmpty(pid))
            {
                SetResponse<string>("Invalid Process", "2001", classobj.refno);
                return;
            }
            // "top 1" has no ORDER BY, so when a process has several active campaigns (Status
            // '1'), which one is chosen is not fixed.
            string campaignid = FunctionClassObj.ExecuteScalarString("select top 1 Campaign_Id from Campaign_Master where Process_Id='"+ pid.Replace("'", "''") + "' and Status='1'");
            if (String.IsNullOrEmpty(campaignid))
            {
                SetResponse<string>("Queue Not found under this Process", "2001", classobj.refno);
                return;
            }
            string ACDCode = string.Empty;
            // The campaign row is read again, filtered by both campaign and process, to get its
            // ACD_Code.
            DataTable chkCamDt = FunctionClassObj.GetData("Select Campaign_id,ACD_Code from Campaign_Master where Campaign_Id = '" + campaignid.Replace("'", "''") + "' and process_id= '" + pid.Replace("'", "''") + "'");
            if (chkCamDt.Rows.Count > 0)
            {
                campaignid = chkCamDt.Rows[0]["Campaign_id"].ToString();
                ACDCode = chkCamDt.Rows[0]["ACD_Code"].ToString();
            }
            else
            {
                SetResponse<string>("Invalid Campaign or campaign is not under the process " + classobj.new_process_name, "1003", classobj.refno);
                return;
            }
            // The switch runs in this order: the extension's old ACD mapping is deleted and the
            // agent's extension row is blanked. Then the new mapping is inserted and the row is
            // refilled. Deleting first leaves this extension with only the new mapping from this
            // path.
            FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Extension_No.Replace("'", "''") + "'");
            // The blanking matches on Agent_Name, so it clears every row with that name. The
            // refill below targets only this Extention_No.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE  Agent_Name = '" + Agent_Name.Replace("'", "''") + "'");


            // Success is later decided only by this value being 0. The updates that follow run
            // whatever it is.
            int result = FunctionClassObj.ExecuteScalar("Insert into Extention_ACD (Extention_No,Campaign_Id,ACD_Code) values ('" + Extension_No.Replace("'", "''") + "','" + campaignid.Replace("'", "''") + "','" + ACDCode.Replace("'", "''") + "')");
            // Refills the row with the new pid and campaign. It clears caller and called numbers,
            // stamps login, last and state times with GETDATE(), and sets PBX_Login to 1 with
            // SrNo, Manual_On and Take_Next_Call reset to 0.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + Agent_Name.Replace("'", "''") + "',pid='" + pid.Replace("'", "''") + "',Campaign_Id='" + campaignid.Replace("'", "''") + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,san_master_id=Null,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + Extension_No.Replace("'", "''") + "'");
            // Login is recorded first and Idle second, so the agent ends this sequence in the Idle
            // state.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + Extension_No.Replace("'", "''") + "','','','" + Agent_Name.Replace("'", "''") + "','" + pid.Replace("'", "''") + "','" + campaignid.Replace("'", "''") + "','',0,''");
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Extension_No.Replace("'", "''") + "','','','" + Agent_Name.Replace("'", "''") + "','" + pid.Replace("'", "''") + "','" + campaignid.Replace("'", "''") + "','',0,''");
            if (result == 0)
            {
                SetResponse<string>("User Successfully login into other process", "LTOP000", classobj.refno);
                return;
            }
            else
            {
                SetResponse<string>("Something went wrong", "LTOP", classobj.refno);
                return;
            }
        }

    }
}
