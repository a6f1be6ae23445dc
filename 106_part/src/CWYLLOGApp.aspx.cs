/*
 * Lists records from a stored procedure for the extension given in the query string, refreshes
 * them on a timer, and lets an agent start an outbound manual call from a grid row. A row click
 * first checks that the extension's CRM_State is Idle. It then reads the agent's process id and
 * campaigns, builds a recording file name with GetFileName, calls UpdateCRMState, and stores a
 * unique id on the extension row. GetFileName reads SAN_MASTER_ID from Admin_Extention_Master, so
 * the first grid's handler writes that id before asking for the name.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;

public class CWYLLOGApp : MyDataPage
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label Error;
    protected System.Web.UI.WebControls.GridView GRDvw1;
    protected System.Web.UI.WebControls.GridView GRDvw2;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Holds the last result of Get_CWYLRec. It is refilled by each BindGrid1 call, since page
    /// fields start fresh on every request.
    /// </summary>
    DataTable dt1 = new DataTable();
    DataTable dt2 = new DataTable();

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a SQL string literal, e.g. O'Hara becomes
    /// O''Hara. Null is returned as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindGrid1();
            BindGrid2();
            // Grids are bound and the timer interval is read from the AppStateLogTimer app setting
            // only on the first request. If that setting is missing, the ToString call throws.
            Timer1.Interval = FunctionClassObj.StringToInt(ConfigurationManager.AppSettings["AppStateLogTimer"].ToString());
        }

        // Page_Load runs before control event handlers, so a message set by a handler shows only
        // in the response to that postback.
        Error.Text = "";
    }
 
    protected void GRDvw1_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
    {
        // The clicked button's NamingContainer is its grid row. Cells are read by position: cell 1
        // is the master id and cell 3 is the phone number.
        System.Web.UI.WebControls.GridViewRow row = (System.Web.UI.WebControls.GridViewRow)((System.Web.UI.WebControls.Button)e.CommandSource).NamingContainer;
        string status = row.Cells[2].Text;
        // The cell is parsed as a long and written back out, so only an integer reaches the SQL
        // below; " 42 " becomes "42". Non-numeric text throws FormatException.
        string masterId = long.Parse(row.Cells[1].Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

        // Returns "1" only if the extension row exists and its CRM_State is Idle. Any other state,
        // or no row, leads to the dispose message.
        string State = FunctionClassObj.ExecuteScalarString("select 1 from Admin_Extention_Master with(nolock) where Extention_No='" + EscapeSql(Request.QueryString["ExtNo"]) + "' and isnull(CRM_State,'')='Idle' ");
        if (State == "1")
        {
            if (e.CommandName == "Call")
            {
                string number = row.Cells[3].Text;
                DataTable dtAgentProcessExt = FunctionClassObj.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + EscapeSql(Request.QueryString["AgentName"]) + "'");
                DataTable dtAgentCapaign = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + EscapeSql(Request.QueryString["AgentName"]) + "'");
                // Returning here also keeps Aggregate below from running on an empty sequence,
                // where it would throw.
                if (dtAgentCapaign.Rows.Count == 0)
                {
                    Error.Text = "No campaign assigned";
                    return;
                }
                // Joins every campaign id with commas, e.g. ids 3 and 7 give "3,7", which
                // GetFileName puts inside an IN list.
                string campaignIds = dtAgentCapaign.AsEnumerable().Select(dr => dr["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + ","+s2);
                // This must run before GetFileName, which reads SAN_MASTER_ID from this extension
                // row.
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET san_master_id="+ masterId +" WHERE Extention_No='" + EscapeSql(Request.QueryString["ExtNo"]) + "'");
                // Rows[0] assumes an enabled agent with this name exists; otherwise indexing
                // throws.
                string fileName = GetFileName(dtAgentProcessExt.Rows[0]["pid"].ToString(), Request.QueryString["AgentName"], campaignIds, Request.QueryString["ExtNo"]);
                if (fileName == "")
                {
                    fileName = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
                }
                // Style 121 formats as yyyy-mm-dd hh:mi:ss.mmm. Removing the space joins date and
                // time, and the process id is prefixed.
                string uniqueId = dtAgentProcessExt.Rows[0]["pid"].ToString() + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')");
                // The grid's number is replaced by phone_no from the process table for this master
                // id.
                number = FunctionClassObj.ExecuteScalarString("SELECT phone_no from process_" + dtAgentProcessExt.Rows[0]["pid"].ToString() + "_master where master_id="+masterId);
                // Only the first campaign id is passed here, unquoted, unlike the second grid's
                // handler, which passes the whole quoted list.
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + EscapeSql(Request.QueryString["ExtNo"]) + "','" + EscapeSql(number) + "','" + fileName.Replace("'","''") + "',''," + dtAgentProcessExt.Rows[0]["pid"].ToString() + "," + dtAgentCapaign.Rows[0]["Campaign_Id"].ToString() + ",'',0,'OUT'");
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + uniqueId + "',san_master_id="+ masterId +" WHERE Extention_No='" + EscapeSql(Request.QueryString["ExtNo"]) + "'");
                BindGrid1();
            }
        }
        else
        {
            Error.Text = "Please Disposed your call";
        }
    }

    protected void GRDvw2_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
    {
        System.Web.UI.WebControls.GridViewRow row = (System.Web.UI.WebControls.GridViewRow)((System.Web.UI.WebControls.Button)e.CommandSource).NamingContainer;
        string status = row.Cells[2].Text;

        // Same Idle check as the first grid, without the nolock hint.
        string State = FunctionClassObj.ExecuteScalarString("select 1 from Admin_Extention_Master where Extention_No='" + EscapeSql(Request.QueryString["ExtNo"]) + "' and isnull(CRM_State,'')='Idle'");
        if (State == "1")
        {
            if (e.CommandName == "Call")
            {
                string number = row.Cells[3].Text;

                DataTable dtAgentProcessExt = FunctionClassObj.GetData("select pid,ExtentionNo from admin_agent_master WHERE Disable = 0 AND Agent_Name='" + EscapeSql(Request.QueryString["AgentName"]) + "'");
                DataTable dtAgentCapaign = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + EscapeSql(Request.QueryString["AgentName"]) + "'");
                // There is no empty check here, so an agent with no campaigns makes Aggregate
                // throw InvalidOperationException.
                string campaignIds = dtAgentCapaign.AsEnumerable().Select(dr => dr["Campaign_Id"].ToString()).Aggregate((s1, s2) => s1 + "," + s2);
                // This handler does not write SAN_MASTER_ID, so the name is built from whatever
                // master id the extension row already holds.
                string fileName = GetFileName(dtAgentProcessExt.Rows[0]["pid"].ToString(), Request.QueryString["AgentName"], campaignIds, Request.QueryString["ExtNo"]);
                if (fileName == "")
                {
                    fileName = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
                }
                string uniqueId = dtAgentProcessExt.Rows[0]["pid"].ToString() + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')");
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + EscapeSql(Request.QueryString["ExtNo"]) + "','" + EscapeSql(number) + "','" + fileName.Replace("'", "''") + "',''," + dtAgentProcessExt.Rows[0]["pid"].ToString() + ",'" + campaignIds + "','',0,'OUT'");
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + uniqueId + "' WHERE Extention_No='" + EscapeSql(Request.QueryString["ExtNo"]) + "'");
                // Sets Flag_status to 1 on Process_4_master rows with this phone number whose flag
                // is null or 0.
                FunctionClassObj.ExecuteCommand("Update Process_4_master set Flag_status=1 where isnull(Flag_status,0)=0 and phone_no='" + EscapeSql(number) + "'");
                // Only the first grid is rebound after this call.
                BindGrid1();
            }
        }
        else
        {
            Error.Text = "Please Disposed First";
        }
    }

    protected void BindGrid1()
    {
        dt1 = FunctionClassObj.GetData(" exec Get_CWYLRec '" + EscapeSql(Request.QueryString["ExtNo"]) + "'; ");
        GRDvw1.DataSource = dt1;
        GRDvw1.DataBind();
    }

    protected void BindGrid2()
    {
        GRDvw2.DataSource = dt2;
        GRDvw2.DataBind();
    }

    /// <summary>
    /// Builds a name from the agent, process and campaign names, each included only if the
    /// process's WaveFile_With flag is set, followed by the non-empty values of fields marked
    /// Add_In_Wave_File in the master row. Parts are joined with hyphens and spaces become hyphens,
    /// so "Team A", "Sales" and "Spring" give "Team-A-Sales-Spring". Returns "" when the extension
    /// has no master id.
    /// </summary>
    public string GetFileName(string ProcessId, string AgentName, string CampaignId, string ExtentionNo)
    {
        string FinalString = "";
        string masterId = FunctionClassObj.ExecuteScalarString("SELECT SAN_MASTER_ID FROM Admin_extention_Master where extention_No='"+EscapeSql(ExtentionNo)+"'");
        if (masterId != "")
        {
            // CampaignId is placed unquoted inside the IN list, so it must be a comma-separated
            // list of ids.
            string campaignName = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id IN ("+ CampaignId + ")");
            DataTable dtProcessName = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + ProcessId);

            // Master_Id is compared as a quoted string, and only one row is read.
            string queryFieldInWave = "SELECT TOP 1 * FROM Process_" + ProcessId + "_Master WITH (NOLOCK) WHERE Master_Id = '" + masterId + "'";
            DataTable dt = FunctionClassObj.GetData(queryFieldInWave);

            if (dtProcessName.Rows.Count > 0)
            {
                if (Convert.ToBoolean(dtProcessName.Rows[0]["WaveFile_With_AgentName"]) == true)
                {
                    FinalString = FinalString + AgentName.Replace(" ", "-");
                }

                if (Convert.ToBoolean(dtProcessName.Rows[0]["WaveFile_With_ProcessName"]) == true)
                {
                    if (FinalString != "")
                    {
                        FinalString = FinalString + "-" + dtProcessName.Rows[0]["Process_Name"].ToString().Replace(" ", "-");

                    }
                    else
                    {
                        FinalString = FinalString + dtProcessName.Rows[0]["Process_Name"].ToString().Replace(" ", "-");

                    }
                }

                if (Convert.ToBoolean(dtProcessName.Rows[0]["WaveFile_With_CampaignName"]) == true)
                {
                    if (FinalString != "")
                    {
                        FinalString = FinalString + "-" + campaignName.Replace(" ", "-");

                    }
                    else
                    {
                        FinalString = FinalString + campaignName.Replace(" ", "-");

                    }
                }

               
            }

            DataTable dtFiledName = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Add_In_Wave_File=1 AND PID=" + ProcessId);

            // Each Field_Name must be a column of dt, and dt must have a row, or the indexing
            // throws.
            for (int i = 0; dtFiledName.Rows.Count > i; i++)
            {
                // Empty field values are skipped, so they add no extra hyphens.
                if (dt.Rows[0][dtFiledName.Rows[i]["Field_Name"].ToString()].ToString() != "")
                {
                    if (FinalString != "")
                    {
                        FinalString = FinalString + "-" + dt.Rows[0][dtFiledName.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");

                    }
                    else
                    {
                        FinalString = FinalString + dt.Rows[0][dtFiledName.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");

                    }
                }

            }

            FinalString = FinalString ?? "";
        }
        return FinalString;
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Each tick rebinds both grids, so the list refreshes without a full page reload.
        BindGrid1();
        BindGrid2();
    }
}
