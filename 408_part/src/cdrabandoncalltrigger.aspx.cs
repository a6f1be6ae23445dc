/*
 * Rebuilds a SQL Server AFTER INSERT trigger on the CDR table when a button is clicked. The click
 * handler reads every campaign flagged for auto callback on incoming calls and drops any existing
 * trigger. It then assembles one T-SQL body: a loop over inserted abandoned inbound calls,
 * followed by one IF block per process that routes the caller into that process's log, master and
 * mapping tables. ACD codes gathered across all processes are spliced into a placeholder at the
 * end. The trigger is then created and the campaign list is shown in a grid, while any exception
 * only sets the label text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Update_CDRAbandonCallTrigger : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected Button btnGenerateTrigger;
    protected Label lblMsg;
    protected GridView GridView1;
    protected UpdateProgress UpdateProgress1;
    /// <summary>
    /// Holds the rows of dtMain that belong to the process currently being handled in the loop.
    /// </summary>
    private DataTable dt;
    /// <summary>
    /// Gathers ACD codes across every process and is not reset between processes, so it ends as one
    /// comma list of all flagged campaigns' codes. For example, codes 5 and 7 give "5,7", which
    /// becomes "IN (5,7)".
    /// </summary>
    private string ACDCode = "";
    private string CampaignID = "";
    private string strTrigger = "";
    private string CampaignTable = "";
    private string ProcessMasterTable = "";
    private string ProcessLogTable = "";
    private string ProcessName = "";
    private string CampaignName = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Clears the message on every request so text from an earlier click does not linger on
        // later postbacks.
        lblMsg.Text = "";
    }
    protected void btnGenerateTrigger_Click(object sender, EventArgs e)
    {
        try
        {
            // One row per flagged campaign with its process name joined in; the same table is
            // later bound to the grid.
            dtMain = FunctionClassObj.GetData("SELECT Campaign_ID,campaign_Master.Process_Id,ACD_CODE,Campaign_Name,Process_Name FROM campaign_Master JOIN Process ON campaign_Master.Process_Id=Process.PId where Set_AutoCallback_On_Incoming_Call=1");
            // With no flagged campaigns, the existing trigger is dropped and not replaced.
            if(dtMain.Rows.Count>0)
            {
                //delete trigger if already exists
                FunctionClassObj.ExecuteCommand("IF EXISTS (SELECT name FROM sysobjects WHERE name = 'AutoTRGsetCallbackOnIncomingCall' AND type = 'TR') DROP TRIGGER AutoTRGsetCallbackOnIncomingCall");

                //create new trigger
                strTrigger = " CREATE Trigger AutoTRGsetCallbackOnIncomingCall ON CDR AFTER INSERT ";
                // Inside the generated loop, @RowId walks auto_e_no upward, taking the next
                // inserted inbound row that has an ACD time but no agent time. @CallerID keeps the
                // last ten characters of Called_No. @CampaignId is nulled before each SELECT
                // because a SELECT that matches no row leaves its variables unchanged. Without
                // that reset, the loop would never reach BREAK.
                strTrigger += "\n AS \n BEGIN \n   DECLARE @MasterId Int,@SrNo Int,@CallerID Varchar(16),@StartTime Datetime,@CampaignId Int,@RowId Int \n BEGIN TRY \n   SET @RowId = 0 \n   WHILE 1 = 1 \n   BEGIN \n -- get details of the next Abandon call of the CDR records \n       SELECT @CampaignId = NULL,@SrNo = NULL,@MasterId = NULL \n       SELECT TOP 1 @RowId = INSERTED.auto_e_no,@CallerID = RIGHT(Called_No,10),@CampaignId = Campaign_Id,@StartTime = Start_Time FROM INSERTED \n       JOIN Campaign_Master ON INSERTED.Acd_Code = Campaign_Master.Acd_Code\n       WHERE Acd_Time IS NOT NULL AND Agent_Time IS NULL AND out_in = 'IN' AND INSERTED.ACD_CODE IN (SANACDCode) AND INSERTED.auto_e_no > @RowId ORDER BY INSERTED.auto_e_no \n       IF @CampaignId IS NULL BREAK";

                // Each distinct process yields one IF block in the trigger body.
                dtTemp = FunctionClassObj.GetData("SELECT DISTINCT Process_ID FROM Campaign_Master where Set_AutoCallback_On_Incoming_Call=1");
                for(int i=0;dtTemp.Rows.Count>i;i++)
                {
                    // Processes whose filter finds no campaigns are skipped and add nothing to the
                    // trigger.
                    dt = FunctionClassObj.FilterRecords(dtMain, "Process_Id='" + dtTemp.Rows[i][0].ToString() + "'");
                    if (dt.Rows.Count == 0)
                        continue;
                    // Reset per process so each IF block lists only that process's campaigns;
                    // ProcessName simply keeps the last row's value.
                    CampaignID = "";
                    CampaignName = "";
                    for (int j = 0; dt.Rows.Count > j; j++)
                    {
                        ProcessName = dt.Rows[j]["Process_Name"].ToString();
                        if (ACDCode == "")
                        { ACDCode += dt.Rows[j]["ACD_Code"].ToString(); }
                        else
                        { ACDCode=ACDCode + "," + dt.Rows[j]["ACD_Code"].ToString(); }
                        // Builds a comma list, so campaigns 3 and 8 give "3,8", emitted as "If
                        // @CampaignId IN (3,8)"; names are listed the same way in the comment
                        // line.
                        if (CampaignID == "")
                        { CampaignID += dt.Rows[j]["Campaign_ID"].ToString(); CampaignName += dt.Rows[j]["Campaign_Name"].ToString(); }
                        else
                            { CampaignID = CampaignID + "," + dt.Rows[j]["Campaign_ID"].ToString(); CampaignName=CampaignName + "," + dt.Rows[j]["Campaign_Name"].ToString(); }
                    }
                    // Table names come from the process id, so process 4 uses Process_4_Master,
                    // Process_4_Log and Campaign_4_Mapping.
                    ProcessMasterTable = "Process_" + dtTemp.Rows[i][0].ToString() + "_Master";
                    ProcessLogTable = "Process_" + dtTemp.Rows[i][0].ToString() + "_Log";
                    CampaignTable = "Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping";
                    strTrigger += "\n -------Process Name : (" + ProcessName + ") AND Campaign Name : ("+ CampaignName +") ";
                    // The generated block has three branches. If the log holds an earlier call for
                    // the number, that SrNo's mapping row is reset to Dialed = 0 with the call's
                    // start time. Otherwise, if the master table knows the number, the newest
                    // mapping row for this campaign is updated, or a mapping row is inserted when
                    // none exists. If the number is unknown, a master row is inserted first and
                    // then a mapping row for it.
                    strTrigger += "\n   If @CampaignId IN (" + CampaignID + ")\n" +
                                  "       BEGIN  \n --Get the last call log of the phone no and if exists then set the call back for the phone no \n           SELECT top 1 @SrNo = SrNo FROM " + ProcessLogTable + " WHERE Phone_No = @CallerID ORDER BY Start_Time DESC \n" +
                                  "       If @SrNo != '' AND @SrNo IS NOT NULL --Get the last imported Phone no and if found then set the call back\n           BEGIN \n               UPDATE " + CampaignTable + " SET Dialed = 0,Call_Again_Time = @StartTime,Last_Call_Time = @StartTime,Call_Again_PhoneNo = @CallerID,Call_Again_Type = 'System-Incoming Call' WHERE SrNo = @SrNo\n           END \n"+
                                  "       ELSE IF Exists (SELECT 1 FROM " + ProcessMasterTable + " WHERE Phone_No = @CallerID) --else get srno from camapign_mapping\n           BEGIN \n               SELECT TOP 1 @SrNo = SrNo FROM " + ProcessMasterTable + "\n" +
                                  "               JOIN " + CampaignTable + " ON " + ProcessMasterTable + ".Master_Id = " + CampaignTable + ".Customer_Id AND Campaign_Id = @CampaignId\n" +
                                  "               AND Phone_No = @CallerID ORDER BY SrNo DESC \n       If @SrNo != '' AND @SrNo IS NOT NULL -- if record exist in campaign mapping then set call back\n" +
                                  "               UPDATE " + CampaignTable + " SET Dialed = 0,Call_Again_Time = @StartTime,Last_Call_Time = @StartTime,Call_Again_PhoneNo = @CallerID,Call_Again_Type = 'System-Incoming Call' WHERE SrNo = @SrNo\n" +
                                  "       ELSE -- get master id and insert new record in campaign mapping \n           BEGIN \n               SELECT @MasterId = Master_Id FROM " + ProcessMasterTable + " WHERE Phone_No = @CallerID \n" +
                                  "               INSERT INTO " + CampaignTable + "(Campaign_Id,Customer_Id,Dialed,Call_Again_Time,Last_Call_Time,No_Of_Attempts,Do_Not_Call,Call_Again_PhoneNo,[File_Id],Call_Again_Type)\n               Values(@CampaignId,@MasterId,0,@StartTime,@StartTime,1,0,@CallerID,1,'System-Incoming Call')\n           END \n        END \n" +
                                  "       ELSE -- insert new record in master table and campaign mapping\n           BEGIN \n               INSERT INTO " + ProcessMasterTable + "(Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName) \n               Values(@CallerID,0,GETDATE(),'Incoming Call') \n               SELECT @MasterId = Master_Id FROM " + ProcessMasterTable + " WHERE Phone_No = @CallerID \n" +
                                  "               INSERT INTO " + CampaignTable + "(Campaign_Id,Customer_Id,Dialed,Call_Again_Time,Last_Call_Time,No_Of_Attempts,Do_Not_Call,Call_Again_PhoneNo,[File_Id],Call_Again_Type) \n               Values(@CampaignId,@MasterId,0,@StartTime,@StartTime,1,0,@CallerID,1,'System-Incoming Call')\n           END \n        END";
                    
                }
                // Closes the WHILE loop; everything before this line runs once per abandoned
                // inserted row.
                strTrigger += "\n   END";
                strTrigger += "\n ---------------------------------End----------------------";
                // The CATCH writes the error number and message into CDRError_Log along with the
                // caller, start time, campaign and SrNo being processed.
                strTrigger += "\n END TRY \n   BEGIN CATCH \n       INSERT INTO CDRError_Log(Log_Time,Caller_Id,Start_Time,Campaign_Id,Srno,ErrorNumber,ErrorMessage)\n       SELECT GETDATE(),@CallerID,@StartTime,@CampaignId,@SrNo,ERROR_NUMBER() AS ErrorNumber,\n       ERROR_MESSAGE() AS ErrorMessage\n   END CATCH \n END ";
                // Done only after all processes are appended, because ACDCode is complete only at
                // this point.
                strTrigger = strTrigger.Replace("SANACDCode", ACDCode);
                FunctionClassObj.ExecuteCommand(strTrigger);
                // The grid lists every flagged campaign from dtMain, not only those whose process
                // produced a block.
                GridView1.DataSource = dtMain;
                GridView1.DataBind();
                lblMsg.Text = "Trigger Created on below Campaigns";
            }
            else
            {
                FunctionClassObj.ExecuteCommand("IF EXISTS (SELECT name FROM sysobjects WHERE name = 'AutoTRGsetCallbackOnIncomingCall' AND type = 'TR') DROP TRIGGER AutoTRGsetCallbackOnIncomingCall");
                lblMsg.Text = "There is no campaign For Trigger.";
            }
        }
        catch(Exception ex)
        {
            // If creation fails after the drop has already run, the CDR table is left without this
            // trigger and only the error text is shown.
            lblMsg.Text = ex.Message;
        }
    }
}
