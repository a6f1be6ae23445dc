/*
 * Receives a WhatsApp webhook POST whose JSON body carries to, from and text, logs the raw body,
 * and routes the message. If the sender matches an agent extension's Caller_Id or Called_No, the
 * text goes to that agent's connection and into the process Omni table. Otherwise the process
 * comes from the recipient number (falling back to 1) and the sender's latest log row picks the
 * agent. An idle agent is switched to Manual and CallAPI polls for the extension match; a busy
 * agent gets a stored notification; with no log row the message goes to SMS_LOG. The fields PID,
 * AgentName and CID are shared by Page_Load and CallAPI.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Threading;

public partial class wawebhookChat : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Process id used to build the process_{PID} table names; set from the extension row, the
    /// PROCESS lookup or the fallback, and overwritten again by CallAPI.
    /// </summary>
    string PID = "0";
    string AgentName = "";
    /// <summary>
    /// Set only when a log row exists, so the SMS_LOG insert, which runs only without one, always
    /// records CID "0" and an empty AgentName.
    /// </summary>
    string CID = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        string text = "";
        string hidePhoneNo = "false";
        // The whole request body is read once; an empty body skips all handling and still gets the
        // success reply.
        using (System.IO.StreamReader reader = new System.IO.StreamReader(Request.InputStream))
        {
            text = reader.ReadToEnd();
        }
        if (text != "")
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO FacebookWebHook_Log (Log_Date,json_Data,Headers) VALUES(GETDATE(),N'" + text.Replace("'", "''") + "','whatsapp')");
            dynamic data = JsonConvert.DeserializeObject(text);

            // The recipient keeps all its digits once the "@c.us" suffix is removed, and is
            // matched loosely against process settings below.
            string mobilenohash = Convert.ToString(data.to).Replace("@c.us", "");
            string msgFrom = Convert.ToString(data.from).Replace("@c.us", "").Substring(2);

            DataTable dtData;
            // Senders that fail IsPhoneNo are only logged, with no routing.
            if (FunctionClassObj.IsPhoneNo(msgFrom))
            {
                dtData = FunctionClassObj.GetData(@"SELECT Agent_Name,Extention_No,AEM.campaign_Id,Process_Id,Connection_Id,crm_unique_id_ext FROM Admin_Extention_Master AEM 
																			JOIN Campaign_Master CM ON AEM.Campaign_Id=CM.Campaign_Id
																			WHERE Caller_Id ='" + msgFrom + "' OR Called_No='" + msgFrom + "'");
                // A matching extension row takes priority over the process and log lookups; only
                // its first row is used.
                if (dtData.Rows.Count > 0)
                {
                    PID = dtData.Rows[0]["Process_Id"].ToString();

                    ReadFromSql.SendWaMessageToAgent("whatsapp", Convert.ToString(data.text).Replace("'", "''"), "Text", dtData.Rows[0]["Connection_Id"].ToString());
                    FunctionClassObj.ExecuteCommand("insert into process_" + PID + "_Omni (ChatType, msg, SendBy,session_id,IP) values ('whatsapp',N'" + Convert.ToString(data.text).Replace("'", "''") + "','Client','" + dtData.Rows[0]["crm_unique_id_ext"].ToString() + "','" + Convert.ToString(GetIPAddress()).Replace("'", "''") + "')");

                }
                else
                {
                    dtData = FunctionClassObj.GetData("SELECT top 1 PID,Hide_Phone_No FROM PROCESS WHERE Authentication_String like'%" + mobilenohash.Replace("'", "''") + "%' OR WhatsApp_API like'%" + mobilenohash.Replace("'", "''") + "%'");
                    if (dtData.Rows.Count > 0)
                    {

                        PID = dtData.Rows[0]["PID"].ToString();
                        hidePhoneNo = dtData.Rows[0]["Hide_Phone_No"].ToString();

                    }
                    // An empty or zero PID, including when no PROCESS row matched, falls back to
                    // process 1.
                    if (PID == "" || PID == "0")
                    {
                        PID = "1";
                    }

                    // The newest log row for this sender decides which agent, campaign and session
                    // the message is tied to.
                    DataTable dt = FunctionClassObj.GetData("SELECT top 1 Agent_Name,Campaign_Id,CRM_UNIQUE_ID,Master_Id,Log_ID FROM PROCESS_" + PID + "_log WHERE Phone_No='" + msgFrom + "' ORDER BY Log_Id desc");
                    if (dt.Rows.Count > 0)
                    {

                        AgentName = dt.Rows[0]["Agent_Name"].ToString();
                        CID = dt.Rows[0]["Campaign_Id"].ToString();

                        FunctionClassObj.ExecuteCommand("insert into process_" + PID + "_Omni (Agent_Name,MasterId,LogId,ChatType, msg, SendBy,session_id,IP) values ('" + dt.Rows[0]["Agent_Name"].ToString() + "'," + dt.Rows[0]["Master_Id"].ToString() + "," + dt.Rows[0]["Log_Id"].ToString() + ",'whatsapp',N'" + Convert.ToString(data.text).Replace("'", "''") + "','Client','" + dt.Rows[0]["CRM_UNIQUE_ID"].ToString() + "','" + Convert.ToString(GetIPAddress()).Replace("'", "''") + "')");
                        string notification_Sender = msgFrom;
                        // With Hide_Phone_No set, the notification names the log's Master_Id
                        // instead of the phone number.
                        if (FunctionClassObj.StringToBoolean(hidePhoneNo))
                        {
                            notification_Sender = dt.Rows[0]["Master_Id"].ToString();
                        }
                        // A positive scalar means the agent's crm_state is Idle; only then is
                        // delivery attempted through CallAPI.
                        if (FunctionClassObj.ExecuteScalar("SELECT 1 from admin_extention_master where agent_name='" + AgentName.Replace("'", "''") + "' and crm_state='Idle'") > 0)
                        {
                            // The agent is marked Manual with API_NO set to the sender before
                            // CallAPI starts polling for the matching extension row.
                            FunctionClassObj.ExecuteCommand("Update Admin_Extention_master set State='Manual', API_NO='" + msgFrom + "' where Agent_Name='" + AgentName.Replace("'", "") + "'");
                            CallAPI(msgFrom, Convert.ToString(data.text));
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + Convert.ToString(data.text).Replace("'", "''") + "',notification_Sender='" + notification_Sender + "' where Agent_Name='" + AgentName.Replace("'", "") + "'");
                        }
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO SMS_LOG(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,PID,Campaign_Id,SAN_SMS_STATUS,MsgType) VALUES(GETDATE(),'" + msgFrom + "','" + Convert.ToString(data.text).Replace("'", "''") + "','incoming','" + AgentName + "','" + PID + "','" + CID + "',1,'WhatsApp')");
                    }
                }
            }
        }
        // Any handled request, routed or not, ends with this JSON success body.
        success<string> response = new success<string>("success");


            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(response).ToString());
            HttpContext.Current.Response.Flush();
            // Response.End stops page processing here, so nothing after it in the page lifecycle
            // runs for this request.
            HttpContext.Current.Response.End();

    }
    /// <summary>
    /// Polls up to seven times, sleeping 200 ms before each query (about 1.4 s at most), for an
    /// extension row matching the sender; the first hit forwards and stores the text and stops,
    /// while no hit leaves the message neither forwarded nor stored here.
    /// </summary>
    public void CallAPI(string msgFrom, string text)
    {
        DataTable dtData;
        for (int i = 0; i <= 6; i++)
        {
            System.Threading.Thread.Sleep(200);
            dtData = FunctionClassObj.GetData(@"SELECT Agent_Name,Extention_No,AEM.campaign_Id,Process_Id,Connection_Id,crm_unique_id_ext FROM Admin_Extention_Master AEM 
																			JOIN Campaign_Master CM ON AEM.Campaign_Id=CM.Campaign_Id
																			WHERE Caller_Id ='" + msgFrom + "' OR Called_No='" + msgFrom + "'");

            if (dtData.Rows.Count > 0)
            {
                PID = dtData.Rows[0]["Process_Id"].ToString();

                ReadFromSql.SendWaMessageToAgent("whatsapp", text.Replace("'", "''"), "Text", dtData.Rows[0]["Connection_Id"].ToString());

                FunctionClassObj.ExecuteCommand("insert into process_" + PID + "_Omni (ChatType, msg, SendBy,session_id,IP) values ('whatsapp',N'" + text.Replace("'", "''") + "','Client','" + dtData.Rows[0]["crm_unique_id_ext"].ToString() + "','" + Convert.ToString(GetIPAddress()).Replace("'", "''") + "')");
                break;
            }
        }
    }
    /// <summary>
    /// Client address used in Omni inserts: the first entry of X-Forwarded-For when that header is
    /// present, otherwise REMOTE_ADDR.
    /// </summary>
    protected string GetIPAddress()
    {
        string ip = Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
        if (!string.IsNullOrEmpty(ip))
        {
            string[] addresses = ip.Split(',');
            if (addresses.Length != 0)
            {
                return addresses[0];
            }
        }

        return Request.ServerVariables["REMOTE_ADDR"];
    }
}
