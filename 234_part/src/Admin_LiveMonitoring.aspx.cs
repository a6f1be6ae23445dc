/*
 * Serves an admin live-monitoring page that lists the processes the signed-in user may view, fills
 * campaigns for the chosen processes, and exposes static page methods that return JSON snapshots
 * of agent, queue, call and trunk figures. Each page method reduces its incoming id arrays to
 * numeric strings with ToIds, builds SQL (or an ODBC query) from them, and serializes the
 * resulting DataTable. A null input array yields an empty string instead of JSON. The listbox
 * postbacks and the page methods share no state beyond the session user id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;



public partial class Admin_LiveMonitoring : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Without a session user the page redirects; passing false does not end the response,
            // so the return is what stops the listbox from being bound.
            if (Session["UserId"] == null)
            {
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
                return;
            }
            // Only processes with a View_Process right for this user that are neither back-end nor
            // closed are listed, each with its Pid as value and name as text.
            BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()).Replace("'", "''") + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
        }
    }
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Seeding with "0" keeps the IN list non-empty; selecting processes 3 and 5 gives "0,3,5".
        string ProcessIds = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            // The "--Select--" placeholder item is skipped even if it is selected.
            if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--")
            {
                ProcessIds = ProcessIds + "," + Process_Name.Items[i].Value;
            }
        }
        BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + ProcessIds + ") ORDER BY Campaign_Name");
        if (Campaign_Name.Items.Count > 0) Campaign_Name.SelectedIndex = 0;
    }

    /// <summary>
    /// Column 0 of the query becomes the item value and column 1 the text, so every query passed
    /// here must select id then name in that order.
    /// </summary>
    public void BindListBox(ref ListBox templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        // An empty result leaves the list cleared and unbound.
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[1].ToString();
            templist.DataBind();
        }
        else
        {
            templist.Items.Clear();
        }
    }

    /// <summary>
    /// Keeps only entries that parse as a long, in their original order; ["12","x","7"] becomes
    /// ["12","7"].
    /// </summary>
    private static string[] ToIds(string[] values)
    {
        return values.Where(v => { long id; return long.TryParse(v, out id); }).ToArray();
    }

    [System.Web.Services.WebMethod(EnableSession = true)]

    public static string GetAgentStatusCampaignWise(string[] CampaignIds)
    {
        DataTable dt = new DataTable();

        FunciotnClass fun = new FunciotnClass();
        if (CampaignIds != null)
        {
            CampaignIds = ToIds(CampaignIds);
            // EnableSession is needed here because the user id is read from the session and passed
            // to the procedure with the joined campaign ids.
            dt = fun.GetData("EXEC sp_GetAgentStatusCampaignWise'" + String.Join(",", CampaignIds) + "','" + Convert.ToString(HttpContext.Current.Session["UserID"]).Replace("'", "''") + "'");
            return JsonConvert.SerializeObject(dt);
        }
        else
        {
            return "";
        }


    }

    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetCampaigns(string[] ProcessName)
    {
        DataTable dt = new DataTable();

        FunciotnClass fun = new FunciotnClass();
        if (ProcessName != null)
        {
            ProcessName = ToIds(ProcessName);
            dt = fun.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE  Process_Id IN (" + String.Join(",", ProcessName) + ") ORDER BY Campaign_Name");
            return JsonConvert.SerializeObject(dt);
        }
        else
        {
            return "";
        }


    }

    [System.Web.Services.WebMethod(true)]
    public static string GetAcdStatus(string[] campaignIds)
    {
        DataTable dt = new DataTable();
        DataTable dt1 = new DataTable();
        DataTable dt2 = new DataTable();
        DataTable dt3 = new DataTable();
        FunciotnClass fun = new FunciotnClass();
        string ACDCodeList = "";
        string sql = "";
        if (campaignIds != null)
        {
            campaignIds = ToIds(campaignIds);
            // Aggregates agents per ACD code, process and campaign; busy counts agents in none of
            // the idle, break, ringing or call states, while queue and Queue_Time start as literal
            // zeros that are overwritten below from the ODBC source.
            dt = fun.GetData("SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,SUM(CASE WHEN CRM_State='Wrapup' THEN 1 ELSE 0 END) Wrapup,0 queue,0.00 Queue_Time FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + String.Join(",", campaignIds) + ") GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name ");
            dt1 = fun.GetData("SELECT ACD_Code,Process_Name,Campaign_Name FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.Pid WHERE Campaign_Id IN (" + String.Join(",", campaignIds) + ") ORDER BY ACD_Code");

            for (Int32 i = 0; i < dt1.Rows.Count; i++)
            {
                // Builds a leading-comma list of double-quoted codes; codes A1 and B2 give
                // ,"A1","B2".
                ACDCodeList = ACDCodeList + ",\"" + dt1.Rows[i]["ACD_Code"].ToString() + "\"";
            }
            // The "0" entry keeps this IN list valid with no codes, and DELETED() = .f. skips rows
            // flagged as deleted in the ODBC table.
            sql = "SELECT ACD_Code ACDCode,queue,queue_t FROM AMS_ACD WHERE DELETED() = .f. AND ACD_Code IN(\"0\"" + ACDCodeList + ")";
            if (dt1.Rows.Count > 0)
            {
                // With codes present, a second IN clause with single quotes is added; Substring(1)
                // drops the leading comma, giving 'A1','B2'.
                sql = sql + " AND ACD_Code IN(" + ACDCodeList.Replace("\"", "'").Substring(1) + ")";
            }
            dt2 = fun.ODBCGetData(sql + " ORDER BY ACD_Code");

            if (dt.Rows.Count > 0)
            {
                // Each aggregated row takes queue and queue_t from the first matching ODBC row for
                // its code; rows with no match keep their zeros.
                for (Int32 i = 0; i < dt.Rows.Count; i++)
                {
                    dt3 = fun.FilterRecords(dt2, "ACDCode=" + dt.Rows[i]["ACDCode"].ToString());
                    if (dt3.Rows.Count > 0)
                    {
                        dt.Rows[i]["queue"] = dt3.Rows[0]["queue"].ToString();
                        // AcceptChanges commits each edited value so the table holds no pending
                        // changes.
                        dt.AcceptChanges();
                        dt.Rows[i]["queue_time"] = dt3.Rows[0]["queue_t"].ToString();
                        dt.AcceptChanges();
                    }
                }
            }

            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetDispositionStatus(string[] ProcessName)
    {

        DataTable dt = new DataTable();
        FunciotnClass fun = new FunciotnClass();
        if (ProcessName != null)
        {
            ProcessName = ToIds(ProcessName);
            for (Int32 i = 0; ProcessName.Length > i; i++)
            {
                // Every process id reads its own Process_<id>_Log table (id 4 reads
                // Process_4_Log), counting today's non-empty call statuses; Merge appends each
                // result into one table.
                dt.Merge(fun.GetData("SELECT " + ProcessName[i] + " PID,(SELECT Process_Name FROM Process WHERE PID=" + ProcessName[i] + " ) ProcessName,CallStatus,COUNT(CallStatus) Counts FROM Process_" + ProcessName[i] + "_Log WHERE CONVERT(DATE,Start_time)=CONVERT(DATE,GETDATE()) AND CallStatus !='' AND CallStatus IS NOT NULL GROUP BY CallStatus"));
            }
            return JsonConvert.SerializeObject(dt);
        }
        else
        {
            return "";
        }


    }

    [System.Web.Services.WebMethod(EnableSession = true)]

    public static string GetCDRData(string[] CampaignIds)
    {
        DataTable dt = new DataTable();

        FunciotnClass fun = new FunciotnClass();
        string ACDCodeList = "";
        if (CampaignIds != null)
        {
            CampaignIds = ToIds(CampaignIds);
            // The campaigns' non-empty ACD codes become a single-quoted comma list, for example
            // 'A1','B2', for the CDR query.
            ACDCodeList = "'" + String.Join("','", fun.GetData("SELECT ACD_Code FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.Pid WHERE ACD_Code!='' AND ACD_Code IS NOT NULL AND  Campaign_Id IN (" + String.Join(",", CampaignIds) + ")").AsEnumerable().Select(row => row["ACD_Code"].ToString())) + "'";

            // Only today's CDR rows count. SLA is answered*100 over offered minus abandoned in
            // integer arithmetic, and AL is answered over offered as a decimal times 100; with 10
            // offered, 6 answered and 4 abandoned, SLA is 600/6 = 100 and AL is 60.00. NULLIF
            // makes either ratio null when its divisor is zero.
            dt = fun.GetData("SELECT ISNULL(SUM(CASE WHEN out_in != 'acd' AND ACD_CODE!='' AND Acd_Time IS NOT NULL   THEN 1 ELSE 0 END),0) call_offred, ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in != 'acd'  THEN 1 ELSE 0 END),0)*100/NULLIF(SUM(CASE WHEN out_in != 'acd' AND ACD_CODE!='' AND Acd_Time IS NOT NULL  THEN 1 ELSE 0 END)-ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in != 'acd' THEN 1 ELSE 0 END),0),0) SLA, ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in != 'acd' THEN 1 ELSE 0 END),0) Call_Ansd,  ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in != 'acd' THEN 1 ELSE 0 END),0) Call_Abnd,  ISNULL(SUM(CASE WHEN Out_In = 'Out' and Acd_Time IS NULL AND Call_Type <> -1 THEN 1 ELSE 0 END),0) OutCall, CONVERT(DECIMAL(8,2),(CONVERT(DECIMAL(8,2),(ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in != 'acd' THEN 1 ELSE 0 END),0)))/NULLIF(ISNULL(SUM(CASE WHEN out_in != 'acd' AND ACD_CODE!='' AND Acd_Time IS NOT NULL THEN 1 ELSE 0 END),0),0)))*100 AL FROM CDR WHERE 1=1 AND CONVERT(DATE,start_time)=CONVERT(DATE,GETDATE()) AND ACD_CODE IN (" + ACDCodeList + ")");
            return JsonConvert.SerializeObject(dt);
        }
        else
        {
            return "";
        }
    }

    [System.Web.Services.WebMethod(EnableSession = true)]

    public static string GetCallingData(string[] CampaignIds, string[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass fun = new FunciotnClass();
        if (CampaignIds != null && ProcessName != null)
        {
            CampaignIds = ToIds(CampaignIds);
            ProcessName = ToIds(ProcessName);
            for (Int32 i = 0; ProcessName.Length > i; i++)
            {
                // The procedure runs once per process id with the same campaign list, and the
                // results are merged into one table.
                dt.Merge(fun.GetData("EXEC sp_GetCallingData " + ProcessName[i] + ",'" + String.Join(",", CampaignIds) + "'"));
            }
            return JsonConvert.SerializeObject(dt);

        }
        else
        {
            return "";
        }
    }
    [System.Web.Services.WebMethod(EnableSession = true)]

    public static string GetAHTASA(string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fun = new FunciotnClass();
        if (CampaignIds != null)
        {
            CampaignIds = ToIds(CampaignIds);
            // The procedure gets one string argument holding an AND clause on AMS_LOG.Campaign_ID
            // built from the numeric ids.
            dt = fun.GetData("[sp_GetASA_AHT] ' AND AMS_LOG.Campaign_ID IN (" + String.Join(",", CampaignIds) + ")'");
            return JsonConvert.SerializeObject(dt);

        }
        else
        {
            return "";
        }
    }

    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetDID(string[] campaignIds)
    {

        DataTable dt = new DataTable();
        FunciotnClass fun = new FunciotnClass();
        if (campaignIds != null)
        {
            campaignIds = ToIds(campaignIds);
            // Per DID number, counts all trunk rows, rows with an empty agent_time as Queue and
            // rows with one as Oncall, skipping deleted rows and blank DIDs.
            dt = fun.ODBCGetData("SELECT did_no,Count(*) TotalCall,sum(IIF(EMPTY(agent_time),1,0)) Queue,sum(IIF(!EMPTY(agent_time),1,0)) Oncall FROM TRUNK_STATUS WHERE DELETED() = .f. AND did_no!='' AND Campaign_id IN("+ String.Join(",", campaignIds) + ") GROUP BY did_no");
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }
}
