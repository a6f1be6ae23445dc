/*
 * Drives the agent's call-transfer page: it moves the agent into break or manual-dial mode,
 * decorates call-log grid rows, returns omni-channel log rows as JSON to page script, and lists
 * idle agents to transfer to. Call-control actions go through CallEvvaTraFunctions, which only
 * reaches the telephony client when the process has that integration switched on. The methods
 * share ASP.NET Session values such as Extention_No, Pid and CampaignId, and the page labels
 * lblprocessid and txtExtensionNo.
 */
using AMS_Agent;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Configuration;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Telephony client that CallEvvaTraFunctions uses for dial, hangup, mute and break/ready
    /// requests.
    /// </summary>
    garterix garterixObj = new garterix();
    DataTable dtProcessMaster_Act = new DataTable();

    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";

    private string sHangupCauseCode = "";

    /// <summary>
    /// Doubles single quotes so the value can sit inside a '...' SQL literal, for example O'Neil
    /// becomes O''Neil; null becomes an empty string.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    /// <summary>
    /// Order matters: the break state is recorded and pushed first, then manual dial is logged, and
    /// last the agent either leaves for CallWaiting.aspx (SaveNext with a break) or is set Ready
    /// (no break).
    /// </summary>
    public void ApplyBreakManualDialOn(string callfrom)
    {
        // Index 0 counts as no break chosen.
        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            CallEvvaTraFunctions("", "Break");
        }
        if (ManualDialOn.Checked)
        {
            // Writes a zero-duration "Manual Dial On" log row whose start and end are both the
            // database server time.
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + SqlQuote(Convert.ToString(Session["Extention_No"])) + "','" + SqlQuote(Convert.ToString(Session["Agent_Name"])) + "','Manual Dial On','00:00:00',NULL,NULL,'" + SqlQuote(Convert.ToString(Session["Pid"])) + "','" + SqlQuote(Convert.ToString(Session["CampaignId"])) + "',GETDATE(),NULL)");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + SqlQuote(Session["Extention_No"].ToString()) + "'");
        }
        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            // Clears the per-call session keys before the agent leaves this page.
            SessionNull();
            // Passing false lets the method keep running instead of ending the request; the Ready
            // call below is still skipped because a break is selected.
            Response.Redirect("CallWaiting.aspx", false);
        }
        if (!(ddlBreak1.SelectedIndex > 0))
        {
            CallEvvaTraFunctions("Ready", "Ready");
        }
    }

    /// <summary>
    /// The chained assignment evaluates right to left, so all twelve keys end up null.
    /// </summary>
    public void SessionNull()
    {
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }

    /// <summary>
    /// Cell 12 holds the media type, matched case-insensitively; cell 1 is replaced with a matching
    /// icon, and for omni channels the text of cell 3 is handed to the client-side showOmniDetail.
    /// Any other or empty type gets the phone icon.
    /// </summary>
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string sMediaType = e.Row.Cells[12].Text.Trim();
            if (sMediaType.ToUpper() == "FB CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#3b579d;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-facebook-square'></i></a>";
            }
            else if (sMediaType.ToUpper() == "TWITTER")
            {
                e.Row.Cells[1].Text = "<a style='color:#5ca9dd;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-twitter-square'></i></a>";
            }
            else if (sMediaType.ToUpper() == "CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#FF9800;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-comments'></i></a>";
            }
            else if (sMediaType.ToUpper() == "WHATSAPP")
            {
                e.Row.Cells[1].Text = "<a style='color:#449b44;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-whatsapp'></i></a>";
            }
            else
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 18px;'><i class='fa fa-phone-square'></i></span>";
            }
            // Rows are looked up in dtProcessLogTemp by the grid's RowIndex, so the grid's rows
            // must line up one-to-one with that table's rows.
            if (dtProcessLogTemp.Columns.Contains("SAN_Lat") && dtProcessLogTemp.Columns.Contains("SAN_Long"))
            {
                HyperLink SANAgentLoc = (HyperLink)e.Row.FindControl("SANAgentLoc");
                SANAgentLoc.Text = "Loc<img src='../Images/location.png'/>";
                // The link is made visible only when a latitude is present; otherwise its
                // visibility is left as the template set it.
                if (dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() != "")
                {
                    SANAgentLoc.Visible = true;
                }
                SANAgentLoc.NavigateUrl = "https://www.google.co.in/maps/place/" + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() + "," + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Long"].ToString();
                if (SANAgentLoc.NavigateUrl == "")
                {
                    SANAgentLoc.Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns the matching rows as a JSON array, "101" when nothing matches or the input is
    /// rejected (dt stays empty), and "401" on any exception. PId goes into the table name, so it
    /// must be all digits: PId "7" queries process_7_Omni.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod]
    public static string OmniLog(string LogId, string PId)
    {
        try
        {
            DataTable dt = new DataTable();
            FunciotnClass FuncObj = new FunciotnClass();
            string json = string.Empty;
            if (LogId != "" && !string.IsNullOrEmpty(PId) && PId.All(char.IsDigit))
            {
                dt = FuncObj.GetData("select * from process_" + PId + "_Omni where logid='" + SqlQuote(LogId) + "'");
            }
            if (dt.Rows.Count > 0)
            {
                json = JsonConvert.SerializeObject(dt);
                return json;
            }
            else
            {
                return "101";
            }
        }
        catch (Exception ex)
        {
            return "401";
        }
    }

    #region SAN
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    #endregion

    #region Evvatra Functions

    /// <summary>
    /// Does nothing unless the process row's Use_Evvatra is 1 (NULL counts as 0). The state string
    /// picks the action, and unrecognised states do nothing; PhoneNo is used only for "Dial".
    /// </summary>
    public void CallEvvaTraFunctions(string PhoneNo, string state)
    {
        if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WHERE PID=" + lblprocessid.Text) == 1)
        {
            if (state == "Dial")
            {
                string status = garterixObj.DialNo(txtExtensionNo.Text, PhoneNo, did_no_out.Text, lblprocessid.Text);

                // Only a failed dial is acted on: its status text is shown, and a status
                // mentioning DND also sets ext_hangup_cause to -1 for this extension.
                if (status.Contains("success"))
                {
                }
                else
                {
                    DisplayMessage(status.ToString());
                    if (status.Contains("DND"))
                        FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET ext_hangup_cause='-1' WHERE Extention_No='" + SqlQuote(txtExtensionNo.Text) + "'");
                }
            }
            else if (state == "Hangup")
            {
                garterixObj.HangupCall(txtExtensionNo.Text, lblprocessid.Text);
            }
            else if (state == "Mute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "mute", lblprocessid.Text);
            }
            else if (state == "UnMute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "unmute", lblprocessid.Text);
            }
            else if (state == "Break")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "break", lblprocessid.Text);
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "ready", lblprocessid.Text);
            }
        }
    }

    #endregion

    /// <summary>
    /// Refills Call_Transfer with IDLE agents of the chosen campaign in this process, leaving out
    /// the agent's own extension; each item's value is the extension and its text is
    /// "Agent-Extension-Campaign".
    /// </summary>
    protected void DropDown_Campaign_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + lblprocessid.Text + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlQuote(txtExtensionNo.Text) + "' AND Admin_Extention_Master.State = 'IDLE' AND Campaign_Master.Campaign_Id=" + FunctionClassObj.StringToInt(DropDown_Campaign.SelectedValue) + "  --SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY 1");
    }
}
