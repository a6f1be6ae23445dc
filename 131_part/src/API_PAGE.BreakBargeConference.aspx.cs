using System;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Runtime.InteropServices.ComTypes;

#region DataFormat
public partial class API_PAGE1 : API_PAGE
{
    public void BREAK()
    {
        ResponseMessage res = new ResponseMessage();
        if (content != "")
        {
            CLS_get_BREAK result = JsonConvert.DeserializeObject<CLS_get_BREAK>(content);
            string Extid = string.Empty;
            string Agentname = string.Empty;
            string pid = string.Empty;
            if (string.IsNullOrEmpty(result.operation))
            {
                SetResponse("operation name should not be empty", "BR002", result.refno);
                return;
            }
            else if (string.IsNullOrEmpty(result.agent_id))
            {
                SetResponse("agent_id should not be empty", "BR011", result.refno);
                return;
            }
            if (!string.IsNullOrEmpty(result.agent_id))
            {
                string Agent = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where emp_code ='" + result.agent_id.Replace("'", "''") + "'");
                DataTable dt = FunctionClassObj.GetData("select Extention_No,Agent_Name,pid,campaign_id from Admin_Extention_Master where  Agent_Name='" + (Agent ?? "").Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    pid = dt.Rows[0]["pid"].ToString();
                    Extid = dt.Rows[0]["Extention_No"].ToString();
                    Agentname = dt.Rows[0]["Agent_Name"].ToString();
                }
                else
                {
                    SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", result.refno);
                    return;
                }
            }
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + Agentname.Replace("'", "''") + "' and CRM_State = 'Idle'") <= 0)
            {
                SetResponse("agent cannot goto break when agent in wrapup state", "BR012", result.refno);
                return;
            }
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Agentname.Replace("'", "''") + "' AND Extention_No='" + Extid + "'") <= 0)
            {
                SetResponse("ExtNo or Agent Name combination not match", "1013", result.refno);
                return;
            }
            else if (!GetExtNo(Extid, Agentname))
            {
                SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", result.refno);
                return;
            }
            string WebAgent = (Agentname == null ? "" : Agentname);
            if (string.IsNullOrEmpty(result.break_name))
            {
                SetResponse("BreakName should not be empty", "BR010", result.refno);
                return;
            }
            string BreakId = FunctionClassObj.ExecuteScalarString("SELECT Break_Id FROM Agent_Break_Master WHERE Break_Name='" + result.break_name.ToString().Replace("'", "''") + "'");
            if (BreakId == "")
            {
                SetResponse("BreakName does not exists", "BR009", result.refno);
                return;
            }
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Break','" + Extid + "','','','" + WebAgent.Replace("'", "''") + "'," + pid + ",null,'" + result.break_name.ToString().Replace("'", "''") + "'," + BreakId + ",''");
            SetResponse(result.agent_id + " in " + result.break_name + " break", "BR000", result.refno);
            return;
        }
    }
    public void Barging()
    {

        ResponseMessage res = new ResponseMessage();
        if (content != "")
        {
            CLS_get_Barging result = JsonConvert.DeserializeObject<CLS_get_Barging>(content);

            if (string.IsNullOrEmpty(result.operation))
            {
                SetResponse("Operation is required", "1057", result.refno);
                return;
            }
            else if (string.IsNullOrEmpty(result.agent_id))
            {
                SetResponse("Agent_id Required", "1012", result.refno);
                return;
            }

            string agentname = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where emp_code ='" + result.agent_id.Replace("'", "''") + "'");

            DataTable dt = FunctionClassObj.GetData("select Agent_Name,Extention_No from admin_extention_master where agent_name = '" + (agentname ?? "").Replace("'", "''") + "'");
            if (dt.Rows.Count > 0)
            {
                if (!GetExtNo(dt.Rows[0]["Extention_No"].ToString(), dt.Rows[0]["Agent_Name"].ToString()))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", result.refno);
                    return;
                }
            }
            else
            {
                SetResponse("EMP Code is not correct", "BRG007", result.refno);
                return;
            }
            if (FunctionClassObj.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + dt.Rows[0]["Agent_name"].ToString().Replace("'", "''") + "'") <= 0)
            {
                SetResponse("Agent Should be on call", "BRG004", result.refno);
                return;
            }
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Called_No='555" + dt.Rows[0]["Extention_No"].ToString() + "',Dial_Time=null WHERE Extention_No='" + (result.station ?? "").Replace("'", "''") + "'");
            SetResponse("Your barging Request has been Initiated successfully", "BRG000", result.refno);
        }
    }

    public void Whisper()
    {
        ResponseMessage res = new ResponseMessage();
        if (content != "")
        {
            CLS_get_Whisper result = JsonConvert.DeserializeObject<CLS_get_Whisper>(content);
            if (string.IsNullOrEmpty(result.operation))
            {
                SetResponse("Operation is required", "1057", result.refno);
                return;
            }
            else if (result.agent_id == null)
            {
                SetResponse("Agent_id Required", "1012", result.refno);
                return;
            }


            string agentname = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + result.agent_id.Replace("'", "''") + "' and disable =0");
            DataTable dt = FunctionClassObj.GetData("select Agent_Name,Extention_No from admin_extention_master where agent_name = '" + (agentname ?? "").Replace("'", "''") + "'");
            if (dt.Rows.Count > 0)
            {
                if (!GetExtNo(dt.Rows[0]["Extention_No"].ToString(), dt.Rows[0]["Agent_Name"].ToString()))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", result.refno);
                    return;
                }
            }
            else
            {
                SetResponse("EMP Code is not correct", "BRG007", result.refno);
                return;
            }

            if (FunctionClassObj.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + dt.Rows[0]["Agent_Name"].ToString().Replace("'", "''") + "'") <= 0)
            {
                SetResponse("Agent Should be on call", "BRG004", result.refno);
                return;
            }
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Called_No='556" + dt.Rows[0]["Extention_No"].ToString() + "',Dial_Time=null WHERE Extention_No='" + (result.station ?? "").Replace("'", "''") + "'");
            SetResponse("Your whisper Request has been Initiated successfully", "BRG000", result.refno);
        }
    }

    public void CONF()
    {
        ResponseMessage Result = new ResponseMessage();
        if (content != "")
        {
            CLS_get_CONF result = JsonConvert.DeserializeObject<CLS_get_CONF>(content);
            if (result.conf_no_list == null)
            {
                SetResponse("Extention list Required", "1012", result.refno);
                return;
            }
            if (string.IsNullOrEmpty(result.conf_no_list))
            {
                SetResponse("Agent Required", "1012", result.refno);
                return;
            }
            string agentname = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + (result.agent_id ?? "").Replace("'", "''") + "' and disable =0");
            string emp_code = FunctionClassObj.ExecuteScalarString("Select Extention_no from Admin_Extention_Master where agent_name ='" + (agentname ?? "").Replace("'", "''") + "'");
            if (string.IsNullOrEmpty(emp_code))
            {
                SetResponse("Extention-No not assigned to this agent or EMP Code is not given or agent is not loggedin or agent is disable.", "1004", result.refno);
                return;
            }
            string[] ExtensionNo = result.conf_no_list.Split(',');
            for (int i = 0; i < ExtensionNo.Length; i++)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + ExtensionNo[i].ToString().Replace("'", "''") + "'") <= 0)
                {
                    Result.result += ExtensionNo[i].ToString() + " Extention no not exists ";
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Called_No='557" + emp_code + "',Dial_Time=null WHERE Extention_No='" + ExtensionNo[i].ToString().Replace("'", "''") + "'");
                    Result.result += ExtensionNo[i].ToString() + " is in conference ";
                }
            }
            SetResponse(Result, "CONF000", result.refno);
        }
    }
}
#endregion
