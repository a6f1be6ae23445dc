/*
 * A SignalR hub, exposed as "notificationHub", pushes agent state and notifications from SQL
 * Server to connected browser clients. The static constructor puts the connection string into the
 * shared static Conn and starts a one-second timer. On each tick the timer runs sp_ForSignalR
 * through the nested GetDatabase helpers and sends receiveTime and RecieveNotification to each
 * row's live connection; for idle agents it may look up a callback or fire a background HTTP
 * request, and it clears delivered admin notifications in one batch. Clients become reachable only
 * after sendNotifications stores their connection id against an extension. Other members relay WA
 * messages, refresh through SqlDependency, and log a raw TCP socket feed to a daily file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Configuration;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using System.Linq;
using Microsoft.AspNet.SignalR.Transports;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using SATFunction;
using Microsoft.AspNet.SignalR.Hosting;

/// <summary>
/// Summary description for notificationHub.
/// </summary>
[HubName("notificationHub")]
public class ReadFromSql : Hub
{
    public static Task t = null;
    /// <summary>
    /// Every GetDatabase query opens its connection from this string. It is set once by the static
    /// constructor, and because GetDatabase reads ReadFromSql.Conn, the first database call
    /// triggers that constructor and so also starts the timer.
    /// </summary>
    public static string Conn = "";

    /// <summary>
    /// Each helper opens and closes its own SqlConnection, so no connection is shared between calls
    /// or timer ticks. Conn.Open() sits outside each try and its errors reach the caller. Errors
    /// raised while filling or executing are caught, so the caller gets an empty or partly filled
    /// result, or -1.
    /// </summary>
    public static class GetDatabase//MY CLASS
    {
        /// <summary>
        /// The text runs with the default CommandType.Text, so a bare procedure name such as
        /// "sp_ForSignalR" runs as a procedure call. Every result set it returns becomes its own
        /// table in the DataSet, in order.
        /// </summary>
        public static DataSet GetDataSet(string sqlString)
        {
            DataSet dsTemp = new DataSet();
            using (SqlConnection Conn = new SqlConnection(ReadFromSql.Conn))
            {

                Conn.Open();

                SqlDataAdapter adp = new SqlDataAdapter(sqlString, Conn);
                try
                {
                    adp.Fill(dsTemp);
                    Conn.Close();
                    adp.Dispose();
                }
                catch (Exception ex)
                {

                    Conn.Close();
                    adp.Dispose();
                }
            }
            return dsTemp;
        }

        /// <summary>
        /// Works like GetDataSet but loads the results into a single DataTable, for callers that
        /// expect one result set.
        /// </summary>
        public static DataTable GetData(string sqlString)
        {
            DataTable dsTemp = new DataTable();
            using (SqlConnection Conn = new SqlConnection(ReadFromSql.Conn))
            {
                Conn.Open();

                SqlDataAdapter adp = new SqlDataAdapter(sqlString, Conn);
                try
                {
                    adp.Fill(dsTemp);
                    Conn.Close();
                    adp.Dispose();
                }
                catch (Exception ex)
                {

                    Conn.Close();
                    adp.Dispose();
                }
            }
            return dsTemp;
        }

        /// <summary>
        /// Parameters are attached to the adapter's SelectCommand before Fill. A SqlParameter can
        /// belong to only one collection, so the same instances cannot be passed to a second call.
        /// </summary>
        internal static DataTable GetData(string sqlString, params SqlParameter[] parameters)
        {
            DataTable dsTemp = new DataTable();
            using (SqlConnection Conn = new SqlConnection(ReadFromSql.Conn))
            {
                Conn.Open();

                SqlDataAdapter adp = new SqlDataAdapter(sqlString, Conn);
                adp.SelectCommand.Parameters.AddRange(parameters);
                try
                {
                    adp.Fill(dsTemp);
                    Conn.Close();
                    adp.Dispose();
                }
                catch (Exception ex)
                {

                    Conn.Close();
                    adp.Dispose();
                }
            }
            return dsTemp;
        }
        /// <summary>
        /// Returns the ExecuteNonQuery row count, or -1 when the command throws. ExecuteNonQuery
        /// can itself return -1 for statements that report no count, so -1 alone does not prove a
        /// failure.
        /// </summary>
        public static int ExecuteCommand(string sqlString)
        {
            int result = -1;
            using (SqlConnection Conn = new SqlConnection(ReadFromSql.Conn))
            {
                Conn.Open();
                SqlCommand cmd = new SqlCommand(sqlString, Conn);
                try
                {
                    result = Convert.ToInt32(cmd.ExecuteNonQuery());
                }
                catch (Exception ex)
                {
                    Conn.Close();
                    cmd.Dispose();
                }
            }
            return result;
        }
        internal static int ExecuteCommand(string sqlString, params SqlParameter[] parameters)
        {
            int result = -1;
            using (SqlConnection Conn = new SqlConnection(ReadFromSql.Conn))
            {
                Conn.Open();
                SqlCommand cmd = new SqlCommand(sqlString, Conn);
                cmd.Parameters.AddRange(parameters);
                try
                {
                    result = Convert.ToInt32(cmd.ExecuteNonQuery());
                }
                catch (Exception ex)
                {
                    Conn.Close();
                    cmd.Dispose();
                }
            }
            return result;
        }
        /// <summary>
        /// Clone copies only the columns, and Select uses DataColumn expression syntax. Each
        /// matching row is imported with its values. With no match, the result is an empty table
        /// that has the same schema.
        /// </summary>
        public static DataTable FilterRecords(DataTable dtRecords, string filterCondition)
        {
            DataTable temp = dtRecords.Clone();
            DataRow[] dr = dtRecords.Select(filterCondition);
            foreach (DataRow dr1 in dr)
            {
                temp.ImportRow(dr1);
            }
            return temp;
        }
        /// <summary>
        /// The encrypted path runs only when the IsconnectionStringEnc setting is exactly "1". It
        /// decrypts once and caches the plain string in Application state for later calls. It reads
        /// HttpContext.Current, so in that mode it needs a live request, including when the static
        /// constructor calls it. Any other value, or a missing key, returns the configured string
        /// unchanged.
        /// </summary>
        public static string GetConnectionString()
        {
            if (ConfigurationManager.AppSettings["IsconnectionStringEnc"] == "1")
            {
                if (System.Web.HttpContext.Current.Application["ConnectionString"] == null)
                {
                    string decrypted = SANExternalCode.SANCrypto.DecryptText(ConfigurationManager.ConnectionStrings["ConnectionString"].ToString(), "<CONNECTION_STRING_KEY>");
                    System.Web.HttpContext.Current.Application["ConnectionString"] = decrypted;
                    return decrypted;
                }
                else
                {
                    return System.Web.HttpContext.Current.Application["ConnectionString"].ToString();
                }
            }
            else
            {
                return ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
            }
        }
    }
    /// <summary>
    /// Saves the caller's SignalR connection id on the extension row, and the timer later reads
    /// that id back from sp_ForSignalR. A null UserId becomes "", so only rows with an empty
    /// extension match. After a reconnect the client has a new id and must call this again.
    /// </summary>
    [HubMethodName("sendNotifications")]
    public void SendNotifications(string UserId)
    {
        string client = Context.ConnectionId;
        GetDatabase.ExecuteCommand("Update Admin_Extention_Master SET Connection_Id=@ConnectionId WHERE Extention_No=@ExtentionNo", new SqlParameter("@ConnectionId", client.ToString()), new SqlParameter("@ExtentionNo", UserId ?? ""));
    }
    System.Timers.Timer _timer = null;

    /// <summary>
    /// Runs once per AppDomain before the first use of the type. The timer raises Elapsed on
    /// thread-pool threads every 1000 ms. AutoReset is left at its default of true, so a tick that
    /// runs longer than a second can overlap the next one.
    /// </summary>
    static ReadFromSql()
    {
        Conn = GetDatabase.GetConnectionString();
        System.Timers.Timer ATimer = new System.Timers.Timer();
        ATimer.Interval = 1000;
        ATimer.Elapsed += ATimer_Elapsed;
        ATimer.Enabled = true;
    }

    /// <summary>
    /// Expects sp_ForSignalR to return two tables: agent rows in table 0 and extension-to-campaign
    /// rows in table 1. When table 0 is empty, nothing is sent. Any exception that escapes the row
    /// handling ends the current tick only, and the next tick starts fresh.
    /// </summary>
    private static void ATimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            DataTable dtCampaign = new DataTable();
            DataSet ds = GetDatabase.GetDataSet("sp_ForSignalR");
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                dtCampaign = ds.Tables[1];
                IHubContext context = GlobalHost.ConnectionManager.GetHubContext<ReadFromSql>();
                var dependencyResolver = GlobalHost.DependencyResolver;

                // The heartbeat lists the connections this server tracks, so the loop can confirm
                // that a stored id still belongs to a live client before pushing to it.
                var transportHeartbeat = dependencyResolver.Resolve<ITransportHeartbeat>();
                // Collects the quoted extensions whose admin notification was pushed this tick, so
                // that a single UPDATE can clear them all after the loop.
                string exNo = "";
                for (int i = 0; dt.Rows.Count > i; i++)
                {
                    // A row without a connection id skips every push, but it still reaches the
                    // auto-logout check below.
                    if (dt.Rows[i]["Connection_Id"].ToString() != "")
                    {
                        {
                            // If no tracked connection matches, conn is null and the IsAlive test
                            // throws. The empty catch then drops this row's pushes, and the loop
                            // carries on with the next row.
                            var conn = transportHeartbeat.GetConnections().FirstOrDefault(c => c.ConnectionId == dt.Rows[i]["Connection_Id"].ToString());
                            try
                            {
                                if (conn.IsAlive == true)
                                {

                                    // The client receives the server time followed by eight
                                    // columns, in this fixed order: BREAKTime, StateTime,
                                    // Admin_notification, notification_Sender, queue_call, param1,
                                    // param2, param3.
                                    context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).receiveTime(System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt"),
                                        dt.Rows[i]["BREAKTime"].ToString(), dt.Rows[i]["StateTime"].ToString(), dt.Rows[i]["Admin_notification"].ToString(), dt.Rows[i]["notification_Sender"].ToString(), dt.Rows[i]["queue_call"].ToString(), dt.Rows[i]["param1"].ToString(), dt.Rows[i]["param2"].ToString(), dt.Rows[i]["param3"].ToString());
                                    // Only notifications that were actually pushed get queued for
                                    // clearing. For extensions 101 and 102, exNo becomes
                                    // '101','102', and any single quote inside a value is doubled.
                                    if (dt.Rows[i]["Admin_notification"].ToString() != "")
                                    {
                                        if (exNo == "")
                                        {
                                            exNo = exNo + "'" + dt.Rows[i]["Extention_No"].ToString().Replace("'", "''") + "'";
                                        }
                                        else
                                        {
                                            exNo = exNo + ",'" + dt.Rows[i]["Extention_No"].ToString().Replace("'", "''") + "'";
                                        }
                                    }
                                    // Agents not on Break go through the call and callback checks.
                                    // Agents on Break drop to the final else, which sends only
                                    // their state.
                                    if (dt.Rows[i]["CRM_State"].ToString() != "Break")
                                    {
                                        // A non-empty API_NO or Caller_Id means the agent has a
                                        // call in progress, so only the plain state is pushed and
                                        // no callback or queue request is made.
                                        if (dt.Rows[i]["API_NO"].ToString() != "" || dt.Rows[i]["Caller_Id"].ToString() != "")
                                        {
                                            context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).RecieveNotification(dt.Rows[i]["State"].ToString(), "");
                                        }
                                        else
                                        {
                                            // The callback lookup runs when Check_Cb_on_Pd_Mode is
                                            // true or the dial mode is not Predictive. Otherwise
                                            // the branch below just pushes the state.
                                            if (Extention.StringToBool(dt.Rows[i]["Check_Cb_on_Pd_Mode"].ToString()) == true || dt.Rows[i]["Dial_Mode"].ToString() != "Predictive")
                                            {
                                                // Every condition must hold: the agent is Idle, both
                                                // callback flags are false, and sTime is greater
                                                // than Call_back_Interval_Time. For example, with an
                                                // interval of 30, an sTime of 45 passes and an sTime
                                                // of 30 does not.
                                                if (dt.Rows[i]["CRM_State"].ToString() == "Idle" && Extention.StringToBool(dt.Rows[i]["NOCAllBAckONManual"].ToString()) == false && Extention.StringToBool(dt.Rows[i]["Stop_Call_Back"].ToString()) == false && Extention.StringToInt(dt.Rows[i]["Call_back_Interval_Time"].ToString()) < (Extention.StringToInt(dt.Rows[i]["sTime"].ToString())))
                                                {

                                                    // Joins the campaign ids that table 1 lists for this
                                                    // extension, so campaigns 4 and 9 give "4,9".
                                                    // Aggregate has no seed, so an extension with no
                                                    // campaign rows throws here and the row's catch ends
                                                    // its handling.
                                                    string CamId = dtCampaign.FilterRecords("Extention_No='" + dt.Rows[i]["Extention_No"].ToString() + "'").AsEnumerable().Select<DataRow, string>(row => row["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2);
                                                    // Only the first row that getCallBack returns is
                                                    // used.
                                                    DataTable dtCB = GetDatabase.GetData("getCallBack @ProcessId = @ProcessId,@CampaignId = @CampaignId,@AgentName = @AgentName", new SqlParameter("@ProcessId", dt.Rows[i]["PId"].ToString()), new SqlParameter("@CampaignId", CamId), new SqlParameter("@AgentName", dt.Rows[i]["Agent_Name"].ToString()));
                                                    if (dtCB.Rows.Count > 0)
                                                    {
                                                        // Serialized as a JSON object with exactly these
                                                        // property names, and sent with the notification
                                                        // type "CallBack" instead of the agent's state.
                                                        var vars = new
                                                        {
                                                            Phone_No = dtCB.Rows[0]["Phone_No"].ToString(),
                                                            SrNo = dtCB.Rows[0]["SrNo"].ToString(),
                                                            Call_Again_Type = dtCB.Rows[0]["Call_Again_Type"].ToString(),
                                                            Call_Again_PhoneNo = dtCB.Rows[0]["Call_Again_PhoneNo"].ToString(),
                                                            master_id = dtCB.Rows[0]["master_id"].ToString()
                                                        };
                                                        context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).RecieveNotification("CallBack", JsonConvert.SerializeObject(vars));
                                                    }
                                                    else
                                                    {
                                                        // With no callback due, the agent gets its state and
                                                        // a background queue-chat request is fired without
                                                        // waiting for it.
                                                        context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).RecieveNotification(dt.Rows[i]["State"].ToString(), "");
                                                        ReadFromSql.CallTaskNew(dt.Rows[i]["Agent_Name"].ToString(), dt.Rows[i]["Agent_Url"].ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).RecieveNotification(dt.Rows[i]["State"].ToString(), "");
                                                }
                                            }
                                            else
                                            {
                                                // In predictive mode without the callback check,
                                                // idle agents still trigger the background
                                                // queue-chat request after their state is pushed.
                                                context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).RecieveNotification(dt.Rows[i]["State"].ToString(), "");
                                                if (dt.Rows[i]["CRM_State"].ToString() == "Idle")
                                                {
                                                    ReadFromSql.CallTaskNew(dt.Rows[i]["Agent_Name"].ToString(), dt.Rows[i]["Agent_Url"].ToString());
                                                }
                                            }

                                        }

                                    }
                                    else
                                    {
                                        context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).RecieveNotification(dt.Rows[i]["State"].ToString(), "");
                                        if (dt.Rows[i]["CRM_State"].ToString() == "Idle" || dt.Rows[i]["CRM_State"].ToString() == "Chat")
                                        {
                                            ReadFromSql.CallTaskNew(dt.Rows[i]["Agent_Name"].ToString(), dt.Rows[i]["Agent_Url"].ToString());
                                        }
                                    }

                                }
                            }
                            catch { }
                        }

                    }
                    // Runs for every row, even rows that had no connection. The IsAgentAutoLogOut
                    // key must exist, because ToLower on a missing value throws and ends the tick.
                    if (ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToLower() == "true")
                    {
                        // LastTime must be strictly greater than 180: a value of 181 logs the
                        // agent out and 180 does not. Rows already marked ADMINLOGOUT, in any
                        // case, are skipped.
                        if (Extention.StringToInt(dt.Rows[i]["LastTime"].ToString()) > 180 && dt.Rows[i]["CRM_State"].ToString().ToUpper() != "ADMINLOGOUT")
                        {
                            // A single batch sets the state through UpdateCRMState and writes a
                            // User_Log entry. PID and Campaign_Id pass through StringToInt before
                            // they are placed into the text.
                            GetDatabase.ExecuteCommand("UpdateCRMState 'AdminLogout',@ExtentionNo,'','',@AgentName,'" + Extention.StringToInt(dt.Rows[i]["PID"].ToString()) + "','" + Extention.StringToInt(dt.Rows[i]["Campaign_Id"].ToString()) + "','',0 ; INSERT INTO User_Log(User_Id,Log_Date,Log_Desc) values(0,GetDate(),'Auto LogOut AgentName:' + @AgentName)", new SqlParameter("@ExtentionNo", dt.Rows[i]["Extention_No"].ToString()), new SqlParameter("@AgentName", dt.Rows[i]["Agent_Name"].ToString()));
                        }
                    }
                }
                // One UPDATE after the loop clears the notification and sender on every extension
                // collected in exNo.
                if (exNo != "")
                {
                    GetDatabase.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification=NULL,notification_Sender=null WHERE Extention_No IN(" + exNo + ")");
                }
            }
        }
        catch 
        {
        }
    }
    
    /// <summary>
    /// Being static, this can push a WA message to one connection from outside a hub call by using
    /// the global hub context. The server timestamp is added as the fourth argument.
    /// </summary>
    public static void SendWaMessageToAgent(string sender,string msg, string msgtype,string ConId)
    {
        IHubContext context = GlobalHost.ConnectionManager.GetHubContext<ReadFromSql>();
        context.Clients.Client(ConId).WaMessage(sender, msg, msgtype, System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
    }

    /// <summary>
    /// WAAPI and PhoneNo are encrypted through FunciotnClass before they are sent. The IsChat
    /// suffix is added after that encryption, so it stays readable. A "Text" message is sent as-is;
    /// any other type treats msg as a file location. Either way, the message is then logged to that
    /// process's Omni table.
    /// </summary>
    [HubMethodName("SendMessageToWa")]
    public void SendMessageToWa(string msg, string PhoneNo, string msgType,string CrmUID,string PID, string WAAPI,bool isChat)
    {
        FunciotnClass Fun = new FunciotnClass();
        WAAPI = Fun.EncryptString(WAAPI);
        if (isChat == true) { WAAPI += "&IsChat=chat"; }
        PhoneNo = Fun.EncryptString(PhoneNo);
        string ChatType = "whatsapp";
        if (WAAPI != "")
        {
            if (msgType == "Text")
            {
                Fun.SendSMS(WAAPI, PhoneNo, msg);
            }
            else{
                
                Uri myUri = new Uri(msg.Replace(@"\","/"));
                ChatType = "whatsapp ATTACHMENT";
                // The folder and the file are both resolved to full paths, which removes ".."
                // segments before the comparison. The trailing separator keeps a sibling such as
                // WAAttachment2 from passing the prefix test.
                string waFolder = Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("~/WAAttachment")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string filePath = Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath(myUri.AbsolutePath));
                if (filePath.StartsWith(waFolder, StringComparison.OrdinalIgnoreCase))
                {
                    Fun.SendWhatsAppFile(filePath, WAAPI, PhoneNo, "");
                }
            }

        }
        // An unparsable PID leaves processId at 0, so the insert targets process_0_Omni.
        int processId;
        int.TryParse(PID, out processId);
        // ChatType records whether the text or the attachment branch ran. The row is inserted even
        // when WAAPI is empty or the file check failed.
        Fun.ExecuteCommand("insert into process_" + processId + "_Omni (ChatType, msg, SendBy,session_id) values ('" + ChatType + "',N'" + msg.Replace("'", "''") + "','Agent','" + CrmUID.Replace("'", "''") + "')");
    }

    /// <summary>
    /// Joins the first column of every row with commas, skipping blank cells and the literal text
    /// "NULL" in any case. DBNull converts to "" and is skipped too. Rows a, "", null, b give
    /// "a,b".
    /// </summary>
    public static string DatatableToString(DataTable dt)
    {
        string str = "";
        for(int i=0;dt.Rows.Count>i;i++)
        {
            if (dt.Rows[i][0].ToString() != "" && dt.Rows[i][0].ToString().ToUpper() != "NULL")
            {
                if (str == "")
                {
                    str = dt.Rows[i][0].ToString();
                }
                else
                {
                    str = str + "," + dt.Rows[i][0].ToString();
                }
            }
        }

        return str;
    }

    public override Task OnDisconnected(bool stopCalled)
    {
        string cid = Context.ConnectionId;
        
        return base.OnDisconnected(stopCalled);
    }

    public override Task OnConnected()
    {
        string gg = Context.ConnectionId;
        return base.OnConnected();
    }



    /// <summary>
    /// Reads ConnectionString directly from configuration rather than from Conn, so it does not
    /// pass through the decryption step. SqlDependency needs SqlDependency.Start to have been
    /// called for this connection string beforehand. The query keeps to the notification rules by
    /// using an explicit column list and a two-part table name.
    /// </summary>
    public void SendNot()
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
        {

            string sqlCmd = "select Connection_Id,CRM_State,State_Time,Last_Time FROM [dbo].ADMIN_EXTENTION_MASTER where Agent_Name is not null";
            con.Open();
            using (SqlCommand cmd = new SqlCommand(sqlCmd, con))
            {
                try
                {
                    cmd.Notification = null;
                    DataTable dt = new DataTable();
                    // The dependency must be attached before ExecuteReader, because the
                    // subscription is registered when the command executes.
                    SqlDependency sqldep = new SqlDependency(cmd);
                    sqldep.OnChange += new OnChangeEventHandler(Dependency_OnChange);

                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    SqlDataReader reader = cmd.ExecuteReader();
                    dt.Load(reader);
                    if (dt.Rows.Count > 0)
                    {
                        IHubContext context = GlobalHost.ConnectionManager.GetHubContext<ReadFromSql>();
                        for (int i = 0; dt.Rows.Count > i; i++)
                        {
                            if (dt.Rows[i]["Connection_Id"].ToString() != "")
                            {
                                // Unlike the timer, this pushes only two arguments: the server
                                // time and Last_Time.
                                context.Clients.Client(dt.Rows[i]["Connection_Id"].ToString()).receiveTime(System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt"), dt.Rows[i]["Last_Time"].ToString());

                            }

                        }
                    }
                    con.Close();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// A notification fires once per subscription. Calling SendNot again re-subscribes, but only a
    /// Change event does so; any other type, such as a failed subscription, ends the chain.
    /// </summary>
    private void Dependency_OnChange(object sender, SqlNotificationEventArgs e)
    {
        if (e.Type == SqlNotificationType.Change)
        {   //again subscribe to SqlDependency for getting next set of data.

            SendNot();
        }
    }

    public static Task ExecuteURLInBackground(string AgentName, string sURL)
    {
        return Task.Run(() =>
        {

            string sURLNew = sURL.Replace("agent.js", "") + "getqueuechat.aspx?AgentName=" + AgentName;
            string contents = string.Empty;
            StreamReader streamReader = null;
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(sURLNew);
                httpWebRequest.Proxy = null; //ignore proxy setting ; speedup the process
                httpWebRequest.Timeout = 1000;
                HttpWebResponse wr = (HttpWebResponse)httpWebRequest.GetResponse();
                streamReader = new StreamReader(wr.GetResponseStream());
                streamReader.ReadToEnd();
            }
            catch (Exception e)
            {
                string ss = e.Message;
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
        });
    }

    /// <summary>
    /// Being async void, it returns to the timer loop at the first await, so the loop never waits
    /// for the HTTP request. An empty URL skips the request.
    /// </summary>
    public static async void CallTaskNew(string AName, string url)
    {
        if (url != "")
        {
            await ExecuteURLInBackground(AName, url);
        }
    }

    /// <summary>
    /// The outer loop creates a fresh socket after every exception and tries again. The inner loop
    /// reads up to 1024 bytes at a time and appends the ASCII text to a log file named by the day.
    /// Blank input, including the zero-byte read after the peer closes, triggers a PING. A failed
    /// send then throws and restarts the outer loop.
    /// </summary>
    public static Task ConnectToSocket()
    {
        return Task.Run(() =>
        {
            while(true)
            {
                Socket AmiSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                byte[] recBytes = new byte[1024];
                int receivedBytes = 0;
                try
                {
                    AmiSocket.Connect(IPAddress.Parse("192.168.1.14"), 5039);
                    if (AmiSocket.Connected)
                    {
                        File.AppendAllText("D:\\asterisk" + System.DateTime.Now.ToString("ddMMyyyy") + ".txt", System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " connect" + "\r\n");
                        while (true)
                        {
                            if (AmiSocket.Connected == false)
                            {
                                AmiSocket.Connect(IPAddress.Parse("192.168.1.14"), 5039);
                            }
                            receivedBytes = AmiSocket.Receive(recBytes);
                            String recString = Encoding.ASCII.GetString(recBytes, 0, receivedBytes);
                            if (recString.Trim() != "")
                            {
                                File.AppendAllText("D:\\asterisk" + System.DateTime.Now.ToString("ddMMyyyy") + ".txt", System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " " + recString);
                            }
                            else
                            {
                                Byte[] sendPingBytes = Encoding.ASCII.GetBytes("PING" + "\r\n");
                                if (AmiSocket.Connected == false)
                                {
                                    AmiSocket.Connect(IPAddress.Parse("192.168.1.14"), 5039);
                                }
                                AmiSocket.Send(sendPingBytes);
                                File.AppendAllText("D:\\asterisk" + System.DateTime.Now.ToString("ddMMyyyy") + ".txt", System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " SEND PING " + "\r\n");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.IO.File.AppendAllText("D:\\asterisk" + System.DateTime.Now.ToString("ddMMyyyy") + ".txt", System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " " + ex.Message + "\r\n");
                    AmiSocket.Dispose();
                    continue;
                }
                // Reached only when Connect returns without an exception but the socket does not
                // report Connected, which ends the background task.
                break;
            }
        });
    }
}
