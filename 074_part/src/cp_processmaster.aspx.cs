/*
 * Handles the toolbar commands of a page that keeps process records: Add, Delete, Save, the four
 * navigation commands and Cancel. MyRefresh takes the command text, checks the matching right held
 * as label text, and works on the database through FunctionClassObj. Delete refuses while
 * dependent rows exist, then clears the shared tables by Pid and drops the tables whose names
 * embed it. Save writes the Process row and then each tab's grid data from ViewState, creating or
 * altering per-process tables. Only the active tab's section runs, unless CopyProcess holds
 * "true", in which case every section runs from tab 0 to tab 9.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.IO;
using System.Diagnostics;

public partial class cp_ProcessCreation : MyDataPage, IRequiresSessionState
{
    /// <summary>
    /// Dispatches on the command text. Page state lives in the labels lblMode, lblRowId and
    /// lblCurrentPosition, and in the fields rowId and currentPosition. Every path that leaves
    /// through break reaches the ButtonEnableDisable call after the switch with the final lblMode
    /// text. Each early return skips that call: a denied right, an empty mode, a failed SaveCheck,
    /// a bad font size or a blocked delete. In those cases the buttons keep whatever state they had
    /// before.
    /// </summary>
    public override void MyRefresh(string command)
    {
        // Command texts are matched exactly and are case-sensitive. Any text not listed falls to
        // the default case, which changes nothing before ButtonEnableDisable runs.
        switch (command)
        {
            // Add only switches the page into add mode and touches no data. The record is written
            // later by the Save case, whose INSERT path runs while lblMode is "Add".
            case "Add":

                #region add
                {
                    // check if user rights is There to ADD Data Into Database Or Not
                    if (lblAddRight.Text == "False")
                    {
                        // The right is stored as label text, and only the exact text "False"
                        // denies. Any other value, including an empty label, lets the add go
                        // ahead.
                        DisplayMessage("Access Denied.");
                        // cancel() runs before the return, so the page is put back by that call.
                        // The return then skips the ButtonEnableDisable call at the end of this
                        // method.
                        cancel();
                        return;
                    }

                    lblMode.Text = "Add";   // change the page mode into Add Using Hidden Variablearchitecture

                    #region Ui Feilds
                    // The print and copy buttons are hidden while a new record is being entered.
                    // The Cancel case shows them again when saved rows remain.
                    printMaster.Visible = printLog.Visible = btnCopy.Visible = false;
                    txtProcessName.Focus();

                    #endregion
                }
                #endregion

                break;

            // Delete runs in three steps: the rights check, six counts of dependent rows, and then
            // the removal of every object tied to the Pid. Only after all of that does
            // base.MyRefresh("Delete") run.
            case "Delete":

                #region delete
                {
                    // check if user rights is There to Delete Data From Database Or Not
                    if (lblDelRight.Text == "False")
                    {
                        // As with Add, only the exact text "False" in lblDelRight blocks the
                        // delete. Here no cancel() is called before returning.
                        DisplayMessage("Access Denied.");
                        return;
                    }

                    // Convert.ToInt32 throws a FormatException if lblRowId holds non-numeric text.
                    // rowId is set before any database work, so the base delete refresh below can
                    // read it.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    // txtPid is rewritten with the text of StringToInt's result. The DELETE and
                    // DROP statements below add txtPid.Text to the SQL unquoted, so they all get
                    // that integer text.
                    txtPid.Text = Convert.ToString(FunctionClassObj.StringToInt(txtPid.Text.Trim()));

                    // The six counts run in a fixed order, and the first one that finds rows shows
                    // its message and returns. While Extention, Agent, Report, sub master, Entry
                    // or Campaign rows still name this Pid, nothing is deleted. In these checks
                    // the Pid is compared as a quoted string with any quote characters removed.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Pid = '" + txtPid.Text.Trim().Replace("'","") + "'") > 0)
                    {
                        DisplayMessage("First of all delete Extention No linked to this process.");
                        return;
                    }
                    // This is the second blocker: agents still assigned to the process.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Pid = '" + txtPid.Text.Trim().Replace("'", "") + "'") > 0)
                    {
                        DisplayMessage("First of all delete Agents linked to this process.");
                        return;
                    }
                    // Report_Master spells the key column PId; as written, the query matches it
                    // without regard to that spelling.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Report_Id) FROM Report_Master WHERE PId = '" + txtPid.Text.Trim().Replace("'", "") + "'") > 0)
                    {
                        DisplayMessage("First of all delete Process Reports linked to this process.");
                        return;
                    }
                    // Process_Sub_Master rows are counted by their Spid column for this Pid.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Spid) FROM Process_Sub_Master WHERE PId = '" + txtPid.Text.Trim().Replace("'", "") + "'") > 0)
                    {
                        DisplayMessage("First of all delete Process Sub Master linked to this process.");
                        return;
                    }
                    // Entry_Master rows left for this Pid also block the delete.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Entry_Id) FROM Entry_Master WHERE PId = '" + txtPid.Text.Trim().Replace("'", "") + "'") > 0)
                    {
                        DisplayMessage("First of all delete Entry Master linked to this process.");
                        return;
                    }
                    // Campaign_Master keys the process by Process_Id rather than Pid, so this
                    // check uses that column.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Process_Id = '" + txtPid.Text.Trim().Replace("'", "") + "'") > 0)
                    {
                        DisplayMessage("First of all delete campaign linked to this process.");
                        return;
                    }

                    // From here on, nothing else stops the delete. The attachment table goes
                    // first, then rows in the shared tables keyed by Pid, then the per-process
                    // tables. For example, Pid 12 gives Process_12_Attachement. Each step is
                    // followed by an AddUserLog entry naming what was removed.
                    FunctionClassObj.DropTable("Process_" + txtPid.Text + "_Attachement");
                    AddUserLog("Process Attachement Deleted from Process.");

                    // CallStatus holds this process's dispositions. Those rows are rewritten by
                    // the tab 2 section of Save.
                    FunctionClassObj.ExecuteCommand("DELETE CallStatus WHERE Pid = " + txtPid.Text);
                    AddUserLog("Disposition Deleted from Process " + txtProcessName.Text);

                    // GroupName rows are the field groups written by the tab 1 section of Save.
                    FunctionClassObj.ExecuteCommand("DELETE GroupName WHERE Pid = " + txtPid.Text);
                    AddUserLog("Group Name Deleted from Process " + txtProcessName.Text);

                    // Process_Rights keys the process by Process_Id. This removes the grant that
                    // Save inserts when a process is added, along with any others for this Pid.
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE Process_Id = " + txtPid.Text);
                    AddUserLog("Process Rights Deleted for Process " + txtProcessName.Text);

                    // External_Link rows are the links written by the tab 3 section of Save.
                    FunctionClassObj.ExecuteCommand("DELETE External_Link WHERE Pid = " + txtPid.Text);
                    AddUserLog("External Link Deleted from Process " + txtProcessName.Text);

                    // Process_Master here is the shared table of field definitions that the tab 4
                    // section rewrites through saveGridViewData. It is not the per-process data
                    // table Process_N_Master, which is dropped further down.
                    FunctionClassObj.ExecuteCommand("DELETE Process_Master WHERE Pid = " + txtPid.Text);
                    AddUserLog("Process_Master Deleted from Process " + txtProcessName.Text);

                    // Process_Log is the shared table of log-field definitions that the tab 6
                    // section rewrites.
                    FunctionClassObj.ExecuteCommand("DELETE Process_Log WHERE Pid = " + txtPid.Text);
                    AddUserLog("Process_Log Deleted from Process " + txtProcessName.Text);

                    // SMS_Disposition rows are the tab 7 SMS rules for this Pid.
                    FunctionClassObj.ExecuteCommand("DELETE SMS_Disposition WHERE Pid = " + txtPid.Text);
                    AddUserLog("SMS Disposition Deleted for Process " + txtProcessName.Text);

                    // Email_Disposition rows are the tab 8 email rules for this Pid.
                    FunctionClassObj.ExecuteCommand("DELETE Email_Disposition WHERE Pid = " + txtPid.Text);
                    AddUserLog("Email Disposition Deleted for Process " + txtProcessName.Text);

                    // The view name has no separator, so Pid 12 gives IPCapture12. Its existence
                    // is checked first because DROP VIEW raises an error when the view is absent.
                    if (FunctionClassObj.IsViewExist("IPCapture" + txtPid.Text.Trim()))
                    {
                        FunctionClassObj.ExecuteCommand("DROP VIEW IPCapture" + txtPid.Text.Trim());
                        AddUserLog("VIEW IPCapture" + txtPid.Text + " Droped from Process " + txtProcessName.Text);
                    }

                    // Campaign_N_Mapping is the per-process mapping table that the tab 4 section
                    // of Save creates along with its indexes.
                    FunctionClassObj.DropTable("Campaign_" + txtPid.Text + "_Mapping");
                    AddUserLog("Campaign Mapping Deleted from Process.");

                    // The per-process data tables follow: Master, Log, subLog, Master_Sub,
                    // Log_Sub_Table and File_N_Master. Each is created by a section of Save.
                    FunctionClassObj.DropTable("Process_" + txtPid.Text.Trim() + "_Master");
                    AddUserLog("Table Process_" + txtPid.Text + "_Master Droped from Process " + txtProcessName.Text);

                    FunctionClassObj.DropTable("Process_" + txtPid.Text.Trim() + "_Log");
                    AddUserLog("Table Process_" + txtPid.Text + "_Log Droped from Process " + txtProcessName.Text);

                    FunctionClassObj.DropTable("Process_" + txtPid.Text.Trim() + "_subLog");
                    AddUserLog("Table Process_" + txtPid.Text + "_subLog Droped from Process " + txtProcessName.Text);

                    FunctionClassObj.DropTable("Process_" + txtPid.Text.Trim() + "_Master_Sub");
                    AddUserLog("Table Process_" + txtPid.Text + "_Master_Sub Droped from Process " + txtProcessName.Text);

                    FunctionClassObj.DropTable("Process_" + txtPid.Text.Trim() + "_Log_Sub_Table");
                    AddUserLog("Table Process_" + txtPid.Text + "_Log_Sub_Table Droped from Process " + txtProcessName.Text);

                    // File_N_Master is the file table that Save seeds with an 'Incoming Call' row.
                    FunctionClassObj.DropTable("File_" + txtPid.Text.Trim() + "_Master");
                    AddUserLog("Table File_" + txtPid.Text + "_Master Droped from Process " + txtProcessName.Text);

                    // This runs only after every statement above has gone through. rowId was taken
                    // from lblRowId at the start of this case.
                    base.MyRefresh("Delete"); // after delete refresh page component
                    //update log
                    AddUserLog("Process" + txtProcessName.Text + " Deleted.");
                    // This message is shown even when the check below then adds a second message
                    // about there being no more records.
                    DisplayMessage("Process deleted successfully!!");

                    // dtMain is read after the base refresh. When it has no rows left, the mode,
                    // row id and position are reset to empty, 0 and 0. The ButtonEnableDisable
                    // call after the switch then receives an empty mode.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        DisplayMessage("No more record to delete.");
                    }

                }
                #endregion

                break;

            // Save follows a fixed order. It checks the edit right, builds the flag texts, returns
            // on an empty mode or a failed SaveCheck, and normalises the numbers. Then it runs the
            // tab sections 0 to 9, each guarded by the active tab or by CopyProcess. Finally it
            // moves the page to the saved row in Edit mode. Convert.ToBoolean(CopyProcess.Text)
            // throws a FormatException for any text other than true or false, an empty label
            // included.
            case "Save":

                #region save
                {

                    // check if user rights is There to Save Data Into Database Or Not

                    if (lblEditRight.Text == "False")
                    {
                        // As with Delete, only the exact text "False" in lblEditRight denies the
                        // save, and no cancel() is called.
                        DisplayMessage("Access Denied.");
                        return;
                    }

                    // These flags are text "0" or "1" and go into the SQL unquoted. The fields
                    // named Option3, 5, 6 and 7 feed Enable_CallStatus, Manual_Dialing,
                    // Agent_Dialing and IsBackend. isClosed feeds the Process_Status column, while
                    // Option2 feeds the IsClosed column.
                    string strCallStatus_isClosed = "0", strCallStatus_Option2 = "0", strCallStatus_Option3 = "0", strCallStatus_Option5 = "0", strCallStatus_Option6 = "0";
                    string strCallStatus_Option7 = "0", strScript_Id = "0";

                    // Process_Status index 0 gives Process_Status = 1. Index 2 gives IsClosed = 1.
                    // Index 1 leaves both at 0.
                    if (Process_Status.SelectedIndex == 0)
                        strCallStatus_isClosed = "1";

                    if (Process_Status.SelectedIndex == 2)
                        strCallStatus_Option2 = "1";

                    // Each checkbox maps straight to its own flag: "1" when ticked, otherwise the
                    // "0" set above.
                    if (chkEnableCallStatus.Checked)
                        strCallStatus_Option3 = "1";

                    if (chkManulDialing.Checked)
                        strCallStatus_Option5 = "1";

                    if (chkAgentDialing.Checked)
                        strCallStatus_Option6 = "1";

                    if (IsBackend.Checked)
                        strCallStatus_Option7 = "1";

                    // The "--Select--" placeholder leaves Script_Id at 0. Any other selected value
                    // goes into the SQL as is.
                    if (ddlScript.SelectedValue != "--Select--")
                        strScript_Id = ddlScript.SelectedValue;

                    // The flag texts are already built by this point, but an empty mode means no
                    // record is open, so nothing is written.
                    if (lblMode.Text == "") return; // nothing to be saved

                    // SaveCheck runs after the flag texts are built and before any statement. A
                    // false result ends the save with nothing written.
                    if (SaveCheck() == false) return;  // while saving if some rules are not followed do not save the data

                    // In add mode the Pid is left alone, because the INSERT in the tab 0 section
                    // replaces it with the new identity.
                    if (lblMode.Text != "Add")
                        txtPid.Text = Convert.ToString(FunctionClassObj.StringToInt(txtPid.Text.Trim()));

                    // Both column counts are rewritten as integer text. The UPDATE for an existing
                    // process adds txtMasterColumns and txtLogColumns to the SQL directly.
                    txtMasterColumns.Text = Convert.ToString(FunctionClassObj.StringToInt(txtMasterColumns.Text.Trim()));
                    txtLogColumns.Text = Convert.ToString(FunctionClassObj.StringToInt(txtLogColumns.Text.Trim()));

                    decimal fontSize;
                    // The font size is parsed with the invariant culture and NumberStyles.Number,
                    // so " 12.5 " is accepted and an exponent form such as 1e3 is not. A failure
                    // returns before any write.
                    if (!decimal.TryParse(txtFontSize.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out fontSize))
                    {
                        DisplayMessage("Invalid font size.");
                        return;
                    }
                    // Writing the value back with the invariant culture always gives a dot as the
                    // decimal separator. That matters because the number is added to both SQL
                    // statements unquoted, whatever culture the server uses.
                    txtFontSize.Text = fontSize.ToString(CultureInfo.InvariantCulture);
                    //fields mendatory kyu ki esa kuch hoga to hi to hm save karwayege
                    if (TabContainer1.ActiveTabIndex == 0 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 0 is the process's own row. Add runs the INSERT and Edit runs the
                        // UPDATE, and both write the same columns from the same controls. Checkbox
                        // values are added as 'True' or 'False', integers pass through
                        // StringToInt, and quotes are doubled in the process name and default
                        // disposition. In other texts quotes are removed, and in the recording
                        // folder and dial prefix spaces are removed as well.
                        if (lblMode.Text == "Add")
                        {
                            // The batch ends with SELECT SCOPE_IDENTITY(), so the new Pid comes
                            // back as text and replaces txtPid. Every later section, and the
                            // reposition at the end, then works on the new process.
                            txtPid.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process(Process_Name,No_Of_Master_Column,No_Of_Log_Column,Process_Status,Enable_CallStatus,Script_Id,Font_Size,Manual_Dialing,Agent_Dialing,Callback_AgentMapping,Callback_FromAnyCampaign,Dial_Randomly,Edit_PhoneNo,Dial_Option,Allow_Agent_Transfer,Enable_Last_Campaign_Save,Refresh_Interval,WaveFile_With_AgentName,WaveFile_With_ProcessName,WaveFile_With_CampaignName,Popup_Length,Auto_Assign_Email,IsBranch_Mandatory,IsMulti_ACD_Login,Auto_Save_Time_Interval,Auto_Save,Duplicate_No_In_File,Duplicate_No_In_Campaign,Duplicate_No_In_Process,Agent_Dashboard_Script,Callback_Popup_Time,IsClosed,IsBackend,Dial_AlternateNo,Default_Disposition,Allow_Set_Callback,Enable_Attachment_Master,Hide_Phone_No,Software_BackColor,Allow_Set_DNC,Allow_Call_Transfer,No_Callback_On_Manual,Allow_Agent_View_Queue_Status,Max_Try_For_AutoCallBack,Preview_Max_Record,Show_Process_Script_Automatic,Check_DNC,Call_From_Existing_Data,Heading_Text_Align,Dispose_Call_On_Wrapup,Check_Callback_On_Preview,Call_Log_Report_Only_Excel,Maintain_Calling_Batch,Campaign_Dashboard_Refresh_Interval,Open_Details_On_Ring,Agent_Play_Recording,Allow_Callback_Reshedule,Hide_Branch_At_Agent,Allow_NewLead_Button,Save_Email_To_TMS,Allow_Edit_Once_Only,Call_back_Interval_Time,Stop_Call_Back,Process_Recording_Folder,Open_Search_If_RecordNotExist,Enable_Show_Detail,Mask_Email_Id,Agent_Can_Delete_Attachment,Process_Prefix_To_Dial,Save_next_On_auto_Save,Disable_Dial_Pad,Enable_ATransfer,Agent_CallLog_Report_Days) VALUES('" + txtProcessName.Text.Trim().Replace("'", "''") + "'," + FunctionClassObj.StringToInt(txtMasterColumns.Text.Trim()) + "," + FunctionClassObj.StringToInt(txtLogColumns.Text.Trim()) + "," + strCallStatus_isClosed + "," + strCallStatus_Option3 + "," + strScript_Id + "," + txtFontSize.Text + "," + strCallStatus_Option5 + "," + strCallStatus_Option6 + ",'" + chkCallback_AgentMapping.Checked + "','" + chkCallback_FromAnyCampaign.Checked + "','" + Dial_Randomly.Checked + "','" + Edit_PhoneNo.Checked + "','" + Dial_Option.SelectedValue + "','" + Allow_Agent_Transfer.Checked + "','" + Enable_Last_Campaign_Save.Checked + "','" + FunctionClassObj.StringToInt(Refresh_Interval.Text) + "','" + Agent_Name_In_wav_file.Checked + "','" + Process_Name_In_wav_File.Checked + "','" + Campaign_In_wav_File.Checked + "','" + FunctionClassObj.StringToInt(Popup_Length.Text) + "','" + Auto_Assign_Email.Checked + "','" + IsBranch_Mandatory.Checked + "','" + IsMulti_ACD_Login.Checked + "','" + FunctionClassObj.StringToInt(Auto_Save_Time_Interval.Text.Trim()) + "','" + Auto_Save.Checked + "','" + Duplicate_no_in_file.Checked + "','" + Duplicate_No_In_Campaign.Checked + "','" + Duplicate_No_In_Process.Checked + "','" + FunctionClassObj.StringToInt(Agent_Dashboard_Script.SelectedValue) + "','" + FunctionClassObj.StringToInt(Callback_Popup_Time.Text) + "'," + strCallStatus_Option2 + "," + strCallStatus_Option7 + ",'" + Dial_AlternateNo.Checked + "','" + Default_Disposition.SelectedValue.Replace("'", "''") + "','" + Allow_Set_Callback.Checked + "','" + Enable_Attachment_Master.Checked + "','" + Hide_Phone_No.Checked + "','" + Software_BackColor.Text.Replace("'","") + "','" + Allow_Set_DNC.Checked + "','" + Allow_Call_Transfer.Checked + "','" + No_Callback_On_Manual.Checked + "','" + Allow_Agent_View_Queue_Status.Checked + "'," + FunctionClassObj.StringToInt(Max_Try_For_AutoCallBack.Text) + "," + FunctionClassObj.StringToInt(Preview_Max_Record.Text) + ",'" + Show_Process_Script_Automatic.Checked + "','" + Check_DNC.Checked + "','" + Call_From_Existing_Data.Checked + "','" + Heading_Text_Align.SelectedValue + "','" + Dispose_Call_On_Wrapup.Checked + "','" + Check_Callback_On_Preview.Checked + "','" + Call_Log_Report_Only_Excel.Checked + "','" + Maintain_Calling_Batch.Checked + "'," + FunctionClassObj.StringToInt(Campaign_Dashboard_Refresh_Interval.Text) + ",'" + Open_Details_On_Ring.Checked + "','" + Agent_Play_Recording.Checked + "','" + Allow_Callback_Reshedule.Checked + "','" + Hide_Branch_At_Agent.Checked + "','" + Allow_NewLead_Button.Checked + "','" + Save_Email_To_TMS.Checked + "','" + Allow_Edit_Once_Only.Checked + "','" + FunctionClassObj.StringToInt(Call_back_Interval_Time.Text.Trim()) + "','" + Stop_Call_Back.Checked + "','" + Process_Recording_Folder.Text.Trim().Replace("'", "").Replace(" ", "") + "','" + Open_Search_If_RecordNotExist.Checked + "','" + Enable_Show_Detail.Checked + "','" + Mask_Email_Id.Checked + "','" + Agent_Can_Delete_Attachment.Checked + "','" + Process_Prefix_To_Dial.Text.Trim().Replace("'", "").Replace(" ", "") + "','" + Save_next_On_auto_Save.Checked + "','" + Disable_Dial_Pad.Checked + "','" + Enable_ATransfer.Checked + "','" + FunctionClassObj.StringToInt(Agent_CallLog_Report_Days.Text) + "');SELECT SCOPE_IDENTITY()");

                            // Every new process gets a Process_Rights row for user id 1 with all
                            // four rights set to 'True'.
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights(Process_Id,User_Id,View_Process,View_Report,Import_Data,Export_Data) Values(" + txtPid.Text + ",1,'True','True','True','True')");

                            // When attachments are enabled, the table Process_N_Attachement and a
                            // folder of the same name under the application root are each created
                            // only if missing. This means a repeat save does not try to create
                            // them again.
                            if (Enable_Attachment_Master.Checked)
                            {
                                if (!FunctionClassObj.IsTableExist("Process_" + txtPid.Text + "_Attachement"))
                                    FunctionClassObj.CreateTable("Process_" + txtPid.Text + "_Attachement", "[Attachement_Id] [int] IDENTITY(1,1) NOT NULL,[Master_Id] [Int],[Attachement_Description] [varchar](200),[Attachement_Path] [varchar](200)");
                                if (!Directory.Exists(Server.MapPath("~/Process_" + txtPid.Text + "_Attachement")))
                                    Directory.CreateDirectory(Server.MapPath("~/Process_" + txtPid.Text + "_Attachement"));
                            }
                            // The add is logged under the name as typed, not the trimmed text that
                            // was stored.
                            AddUserLog("Process " + txtProcessName.Text + " Added.");

                            // The new Pid is appended to the session list with a leading comma. If
                            // the session value was null, the result is ",12" for Pid 12.
                            Session["UserProcessId"] = Session["UserProcessId"] + "," + txtPid.Text;
                            // The new Pid is put into the listing query's IN list. For example,
                            // "WHERE PID IN(3,5)" becomes "WHERE PID IN(12,3,5)". This lets the
                            // row_no lookup at the end of Save find the new row. The replace is
                            // case-sensitive and leaves the query unchanged if that exact text is
                            // absent.
                            TableQuery = TableQuery.Replace("WHERE PID IN(", "WHERE PID IN(" + txtPid.Text + ",");
                        }
                        else // Edit
                        {
                            // The UPDATE mirrors the INSERT column for column, using the
                            // normalised texts in txtMasterColumns, txtLogColumns and txtFontSize.
                            FunctionClassObj.ExecuteCommand("UPDATE Process SET Process_Name = '" + txtProcessName.Text.Trim().Replace("'", "''") + "',No_Of_Master_Column = " + txtMasterColumns.Text + ",No_Of_Log_Column = " + txtLogColumns.Text + ",Process_Status = " + strCallStatus_isClosed + ",Enable_CallStatus = " + strCallStatus_Option3 + ",Script_Id = " + strScript_Id + ",Font_Size = " + txtFontSize.Text.Trim() + ",Manual_Dialing = " + strCallStatus_Option5 + ",Agent_Dialing = " + strCallStatus_Option6 + ",Callback_AgentMapping = '" + chkCallback_AgentMapping.Checked + "',Callback_FromAnyCampaign = '" + chkCallback_FromAnyCampaign.Checked + "',Dial_Randomly = '" + Dial_Randomly.Checked + "',Edit_PhoneNo = '" + Edit_PhoneNo.Checked + "',Dial_Option = '" + Dial_Option.SelectedValue + "',Allow_Agent_Transfer = '" + Allow_Agent_Transfer.Checked + "',Enable_Last_Campaign_Save = '" + Enable_Last_Campaign_Save.Checked + "',Refresh_Interval = '" + FunctionClassObj.StringToInt(Refresh_Interval.Text) + "',WaveFile_With_AgentName ='" + Agent_Name_In_wav_file.Checked + "',WaveFile_With_ProcessName ='" + Process_Name_In_wav_File.Checked + "',WaveFile_With_CampaignName = '" + Campaign_In_wav_File.Checked + "',Popup_Length = '" + FunctionClassObj.StringToInt(Popup_Length.Text) + "',Auto_Assign_Email = '" + Auto_Assign_Email.Checked + "',IsBranch_Mandatory ='" + IsBranch_Mandatory.Checked + "',IsMulti_ACD_Login = '" + IsMulti_ACD_Login.Checked + "',Auto_Save_Time_Interval ='" + FunctionClassObj.StringToInt(Auto_Save_Time_Interval.Text.Trim()) + "',Auto_Save ='" + Auto_Save.Checked + "',Duplicate_No_In_File = '" + Duplicate_no_in_file.Checked + "',Duplicate_No_In_Campaign = '" + Duplicate_No_In_Campaign.Checked + "',Duplicate_No_In_Process = '" + Duplicate_No_In_Process.Checked + "',Callback_Popup_Time = '" + FunctionClassObj.StringToInt(Callback_Popup_Time.Text) + "',Agent_Dashboard_Script = '" + FunctionClassObj.StringToInt(Agent_Dashboard_Script.SelectedValue) + "',IsClosed = " + strCallStatus_Option2 + ",IsBackend = " + strCallStatus_Option7 + ",Dial_AlternateNo = '" + Dial_AlternateNo.Checked + "',Default_Disposition = '" + Default_Disposition.SelectedValue.Replace("'", "''") + "',Allow_Set_Callback = '" + Allow_Set_Callback.Checked + "',Enable_Attachment_Master = '" + Enable_Attachment_Master.Checked + "',Hide_Phone_No = '" + Hide_Phone_No.Checked + "',Software_BackColor = '" + Software_BackColor.Text.Replace("'","") + "',Allow_Set_DNC = '" + Allow_Set_DNC.Checked + "',Allow_Call_Transfer = '" + Allow_Call_Transfer.Checked + "',No_Callback_On_Manual= '" + No_Callback_On_Manual.Checked + "',Allow_Agent_View_Queue_Status = '" + Allow_Agent_View_Queue_Status.Checked + "',Max_Try_For_AutoCallBack = " + FunctionClassObj.StringToInt(Max_Try_For_AutoCallBack.Text) + ",Show_Process_Script_Automatic = '" + Show_Process_Script_Automatic.Checked + "',Check_DNC = '" + Check_DNC.Checked + "',Preview_Max_Record = " + FunctionClassObj.StringToInt(Preview_Max_Record.Text) + ",Call_From_Existing_Data = '" + Call_From_Existing_Data.Checked + "',Heading_Text_Align= '" + Heading_Text_Align.SelectedValue + "',Dispose_Call_On_Wrapup='" + Dispose_Call_On_Wrapup.Checked + "',Check_Callback_On_Preview='" + Check_Callback_On_Preview.Checked + "',Call_Log_Report_Only_Excel='" + Call_Log_Report_Only_Excel.Checked + "',Maintain_Calling_Batch='" + Maintain_Calling_Batch.Checked + "',Campaign_Dashboard_Refresh_Interval=" + FunctionClassObj.StringToInt(Campaign_Dashboard_Refresh_Interval.Text) + ",Open_Details_On_Ring='" + Open_Details_On_Ring.Checked + "',Agent_Play_Recording='" + Agent_Play_Recording.Checked + "',Allow_Callback_Reshedule='" + Allow_Callback_Reshedule.Checked + "',Hide_Branch_At_Agent='" + Hide_Branch_At_Agent.Checked + "',Allow_NewLead_Button='" + Allow_NewLead_Button.Checked + "',Save_Email_To_TMS='" + Save_Email_To_TMS.Checked + "',Allow_Edit_Once_Only='" + Allow_Edit_Once_Only.Checked + "',Call_back_Interval_Time='" + FunctionClassObj.StringToInt(Call_back_Interval_Time.Text.Trim()) + "',Stop_Call_Back='" + Stop_Call_Back.Checked + "',Process_Recording_Folder='" + Process_Recording_Folder.Text.Trim().Replace("'", "").Replace(" ", "") + "',Open_Search_If_RecordNotExist='" + Open_Search_If_RecordNotExist.Checked + "',Enable_Show_Detail='" + Enable_Show_Detail.Checked + "',Mask_Email_Id='" + Mask_Email_Id.Checked + "',Agent_Can_Delete_Attachment='" + Agent_Can_Delete_Attachment.Checked + "',Process_Prefix_To_Dial='" + Process_Prefix_To_Dial.Text.Trim().Replace("'", "").Replace(" ", "") + "',Save_next_On_auto_Save='" + Save_next_On_auto_Save.Checked + "',Disable_Dial_Pad='" + Disable_Dial_Pad.Checked + "',Enable_ATransfer='" + Enable_ATransfer.Checked + "',Agent_CallLog_Report_Days='" + FunctionClassObj.StringToInt(Agent_CallLog_Report_Days.Text) + "' WHERE Pid = " + txtPid.Text);
                            // This is the same attachment setup as in the add path, so turning the
                            // option on for an existing process creates the table and folder at
                            // that point.
                            if (Enable_Attachment_Master.Checked)
                            {
                                if (!FunctionClassObj.IsTableExist("Process_" + txtPid.Text + "_Attachement"))
                                    FunctionClassObj.CreateTable("Process_" + txtPid.Text + "_Attachement", "[Attachement_Id] [int] IDENTITY(1,1) NOT NULL,[Master_Id] [Int],[Attachement_Description] [varchar](200),[Attachement_Path] [varchar](200)");
                                if (!Directory.Exists(Server.MapPath("~/Process_" + txtPid.Text + "_Attachement")))
                                    Directory.CreateDirectory(Server.MapPath("~/Process_" + txtPid.Text + "_Attachement"));
                            }

                            
                            // In edit mode the view is rebuilt here after the update. In add mode
                            // it is first rebuilt by the tab 4 section.
                            CreateAlterView();

                            AddUserLog("Process " + txtProcessName.Text + " Saved.");
                        }

                        // Context and Primary_Key_Field are written for both add and edit. Index 0
                        // is treated as no choice and stores an empty string.
                        if (Context_Value.SelectedIndex > 0)
                            FunctionClassObj.ExecuteCommand("UPDATE Process SET Context = '" + Context_Value.SelectedValue + "' WHERE Pid = " + txtPid.Text);
                        else
                            FunctionClassObj.ExecuteCommand("UPDATE Process SET Context = '' WHERE Pid = " + txtPid.Text);

                        if (Primary_Key_Field.SelectedIndex > 0)
                            FunctionClassObj.ExecuteCommand("UPDATE Process SET Primary_Key_Field = '" + Primary_Key_Field.SelectedValue + "' WHERE Pid = " + txtPid.Text);
                        else
                            FunctionClassObj.ExecuteCommand("UPDATE Process SET Primary_Key_Field = '' WHERE Pid = " + txtPid.Text);

                    }

                    if (TabContainer1.ActiveTabIndex == 1 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 1 replaces the field groups: all GroupName rows for the Pid are
                        // deleted, then re-inserted from the ViewState table. Rows with an empty
                        // Group_Name are skipped. The group name is written as an N'' literal; the
                        // other values are quoted as they stand.
                        FunctionClassObj.ExecuteCommand("DELETE GroupName WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["GroupName"];
                        // Existence is checked once, before the loop. In a copy, tab 1 runs before
                        // tab 4 creates Process_N_Master, so this is false and no SAN_ columns are
                        // added here.
                        bool isMasterTableExist = FunctionClassObj.IsTableExist("Process_" + txtPid.Text + "_Master");

                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            if (dtTemp.Rows[i]["Group_Name"].ToString() != string.Empty)
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO GroupName (pid,Group_Name,Combobox_Values,Validation_Value,Default_Open,Field_Name,Field_Length,Is_Compulsory,Show_heading,No_Of_Column) Values('" + txtPid.Text + "',N'" + dtTemp.Rows[i]["Group_Name"].ToString() + "','" + dtTemp.Rows[i]["Combobox_Values"].ToString() + "','" + dtTemp.Rows[i]["Validation_Value"].ToString() + "','" + dtTemp.Rows[i]["Default_Open"].ToString() + "','" + dtTemp.Rows[i]["Field_Name"].ToString() + "','" + dtTemp.Rows[i]["Field_Length"].ToString() + "','" + dtTemp.Rows[i]["Is_Compulsory"].ToString() + "','" + dtTemp.Rows[i]["Show_heading"].ToString() + "','" + FunctionClassObj.StringToInt(dtTemp.Rows[i]["No_Of_Column"].ToString()) + "')");

                                // A row with both a field name and a length adds a column to the
                                // data table. For example, Field_Name City with length 50 adds
                                // SAN_City Varchar(50). A column that already exists is left as it
                                // is, whatever length the row now gives.
                                if (!string.IsNullOrEmpty(dtTemp.Rows[i]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[i]["Field_Length"].ToString()))
                                {
                                    if ((isMasterTableExist) && (!FunctionClassObj.IsColumnExist("Process_" + txtPid.Text + "_Master", "SAN_" + dtTemp.Rows[i]["Field_Name"].ToString())))
                                        FunctionClassObj.AddColumn("Process_" + txtPid.Text + "_Master", "SAN_" + dtTemp.Rows[i]["Field_Name"].ToString(), "Varchar(" + dtTemp.Rows[i]["Field_Length"].ToString() + ")");
                                }

                            }
                        }


                        //process break management
                        FunctionClassObj.ExecuteCommand("DELETE Process_Break WHERE PID=" + txtPid.Text);
                        // Break assignments are replaced the same way. Break_Id goes into the SQL
                        // unquoted, and rows with an empty Break_Id are skipped.
                        dtTemp = (DataTable)ViewState["Process_Break"];
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            if (dtTemp.Rows[i]["Break_Id"].ToString() != string.Empty)
                                FunctionClassObj.ExecuteCommand("INSERT INTO Process_Break (PID,Break_Id) VALUES (" + txtPid.Text + "," + dtTemp.Rows[i]["Break_Id"].ToString() + ")");
                        }

                    }

                    if (TabContainer1.ActiveTabIndex == 2 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 2 replaces the dispositions. Rows with an empty call_status are
                        // skipped, and the callback days, hours, minutes and Script_Id pass
                        // through StringToInt.
                        FunctionClassObj.ExecuteCommand("DELETE CallStatus WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["CallStatus"];
                        if (Convert.ToBoolean(CopyProcess.Text)) // a copy gets no re-read in SaveCheck, which returns after the group tab, so the grid is read back (quoted) here
                            UpdateDtWithGridView(gvCallStatus, dtTemp);
                        //Saving dispositions
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            if (dtTemp.Rows[i]["call_status"].ToString() != string.Empty)
                                FunctionClassObj.ExecuteCommand("INSERT INTO CallStatus (Pid,Call_Status,Email_Id,Back_Color,User_Selectable,Agent_Selectable,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,IsSetCallBack,Script_Id,SetCallbackNotRequired,No_Did_SMS,Map_To_Agent,Sub_Dispositions,Sub_Disposition_Required,Attachment_Mandatory) Values('" + txtPid.Text + "','" + dtTemp.Rows[i]["call_status"].ToString() + "','" + dtTemp.Rows[i]["Email_Id"].ToString() + "','" + dtTemp.Rows[i]["Back_Color"].ToString() + "','" + dtTemp.Rows[i]["User_Selectable"].ToString() + "','" + dtTemp.Rows[i]["Agent_Selectable"].ToString() + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Days"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Hrs"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Mins"].ToString()) + ",'" + dtTemp.Rows[i]["IsSetCallBack"].ToString() + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Script_Id"].ToString()) + ",'" + dtTemp.Rows[i]["SetCallbackNotRequired"].ToString() + "','" + dtTemp.Rows[i]["No_Did_SMS"].ToString() + "','" + dtTemp.Rows[i]["Map_To_Agent"].ToString() + "','" + dtTemp.Rows[i]["Sub_Dispositions"].ToString() + "','" + dtTemp.Rows[i]["Sub_Disposition_Required"].ToString() + "','" + dtTemp.Rows[i]["Attachment_Mandatory"].ToString() + "')");
                        }
                        // The disposition script is stored on the Process row with quotes doubled.
                        FunctionClassObj.ExecuteCommand("UPDATE  Process SET Disposition_Script = '" + Disposition_Script.Text.Trim().Replace("'", "''") + "' WHERE PId = " + txtPid.Text);

                        // Hangup causes are replaced next. Rows whose code is empty or the
                        // "--Select--" placeholder are skipped.
                        FunctionClassObj.ExecuteCommand("DELETE Process_HangupCause WHERE Process_Id = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["Process_HangupCause"];
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(dtTemp.Rows[i]["HangupCause_Code"].ToString()) && dtTemp.Rows[i]["HangupCause_Code"].ToString() != "--Select--")
                                FunctionClassObj.ExecuteCommand("INSERT INTO Process_HangupCause(Process_Id,HangupCause_Code,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,Total_Mins) Values('" + txtPid.Text + "','" + dtTemp.Rows[i]["HangupCause_Code"].ToString() + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Days"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Hrs"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Mins"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Total_Mins"].ToString()) + ")");
                        }
                        // The trigger decision counts every grid row, including the placeholder
                        // rows skipped above. If the mapping table exists and the trigger is
                        // missing, the trigger is created. Otherwise it is rebuilt only when the
                        // old and new Max_Try_For_AutoCallBack values differ, for example 3
                        // changed to 5: it is dropped if present and then created again.
                        if (dtTemp.Rows.Count > 0)
                        {
                            if (FunctionClassObj.IsTableExist("Campaign_" + txtPid.Text + "_Mapping") && (!FunctionClassObj.IsTriggerExist("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping")))
                                CreateAlterTrigger("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping", "Campaign_" + txtPid.Text + "_Mapping");
                            else if (FunctionClassObj.StringToInt(Old_Max_Try_For_AutoCallBack.Text) != FunctionClassObj.StringToInt(Max_Try_For_AutoCallBack.Text))
                            {
                                if (FunctionClassObj.IsTriggerExist("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping"))
                                    FunctionClassObj.ExecuteCommand("DROP TRIGGER trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping");
                                CreateAlterTrigger("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping", "Campaign_" + txtPid.Text + "_Mapping");
                            }
                        }
                        // With no hangup rows at all, the trigger is dropped if it exists.
                        if(dtTemp.Rows.Count == 0)
                        {
                            if (FunctionClassObj.IsTriggerExist("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping"))
                                    FunctionClassObj.ExecuteCommand("DROP TRIGGER trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping");
                        }

                    }

                    if (TabContainer1.ActiveTabIndex == 3 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 3 first reads the link grid back into the ViewState table, then
                        // replaces the External_Link rows. Rows with an empty Link_Desc are
                        // skipped.
                        FunctionClassObj.ExecuteCommand("DELETE External_Link WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["dtLink"];
                        UpdateDtWithGridView(gvExternalLink, dtTemp);
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            if (dtTemp.Rows[i]["Link_Desc"].ToString() != string.Empty)
                                FunctionClassObj.ExecuteCommand("INSERT INTO External_Link (pid,Link_Desc,Link_Url) Values('" + txtPid.Text + "','" + dtTemp.Rows[i]["Link_Desc"].ToString() + "','" + dtTemp.Rows[i]["Link_Url"].ToString() + "')");
                        }
                        // The connection texts have their quotes removed, and the checkbox is
                        // stored as 'True' or 'False'.
                        FunctionClassObj.ExecuteCommand("UPDATE Process SET Zendesk_URL='" + Zendesk_URL.Text.Replace("'", "") + "',Zendesk_UserName='" + Zendesk_UserName.Text.Replace("'", "") + "',Zendesk_Password='" + Zendesk_Password.Text.Replace("'", "") + "',Evvatra_User='"+ Evvatra_User.Text.Replace("'","") +"',Evvatra_Pass='"+ Evvatra_Pass.Text.Replace("'","")+"',Use_Evvatra='"+Use_Evvatra.Checked+"' WHERE Pid=" + txtPid.Text);
                        if (Use_Evvatra.Checked)
                        {
                            //Evvatra token genrate with new password
                            garterix evvatra = new garterix();
                            // This runs only after the UPDATE above has stored the new values. It
                            // is called with "force" and the Pid.
                            evvatra.GetToken("force", txtPid.Text);
                        }
                    }

                    if (TabContainer1.ActiveTabIndex == 4 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 4 rebuilds the master fields. The masked columns already present on
                        // Process_N_master are read before any change, so each field can be
                        // compared against them to decide between adding and dropping a mask.
                        DataTable dtModel = FunctionClassObj.GetData("SELECT c.name AS column_name FROM sys.masked_columns AS c  \r\n" +
                                                "\t\t\t\t\t\t\tJOIN sys.tables AS tbl   \r\n" +
                                                "\t\t\t\t\t\t\tON c.object_id = tbl.object_id  \r\n" +
                                                "\t\t\t\t\t\t\tWHERE is_masked = 1 AND tbl.name='Process_" + txtPid.Text + "_master';");
                        string strPiiQuery = "";
                        string strMaskType = "";
                        // The field rows are deleted here and written again by saveGridViewData
                        // further down.
                        FunctionClassObj.ExecuteCommand("DELETE Process_Master WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["Master_Table"];
                        // Rows that carry a Calling_Order_By_New direction are joined in grid
                        // order. For example, Phone_No ASC and then SAN_City DESC give "Phone_No
                        // ASC,SAN_City DESC". If no row has a direction, the text stays empty.
                        string callingOrder = "";

                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(dtTemp.Rows[i]["Calling_Order_By_New"].ToString()))
                            {
                                if (string.IsNullOrEmpty(callingOrder))
                                    callingOrder = dtTemp.Rows[i]["Field_Name"].ToString() + " " + dtTemp.Rows[i]["Calling_Order_By_New"].ToString();
                                else
                                    callingOrder = callingOrder + "," + dtTemp.Rows[i]["Field_Name"].ToString() + " " + dtTemp.Rows[i]["Calling_Order_By_New"].ToString();
                            }
                            // Masking is considered only when the session flag EnableEncryption is
                            // present and true. Until the statement text is non-empty, each row
                            // re-checks SAN_Email_Id and Phone_No and adds a mask only to the one
                            // that is not yet masked.
                            if (Session["EnableEncryption"] != null && FunctionClassObj.StringToBoolean(Session["EnableEncryption"].ToString()))
                            {
                                if (strPiiQuery == "")
                                {
                                    if (FunctionClassObj.FilterRecords(dtModel, "column_name='SAN_EMAIL_ID'").Rows.Count <= 0)
                                        strPiiQuery = strPiiQuery + "Alter table Process_" + txtPid.Text + "_Master ALTER COLUMN SAN_Email_Id ADD MASKED WITH(FUNCTION ='email()') ;";
                                    if (FunctionClassObj.FilterRecords(dtModel, "column_name='Phone_No'").Rows.Count <= 0)
                                        strPiiQuery = strPiiQuery + "Alter table Process_" + txtPid.Text + "_Master ALTER COLUMN Phone_No ADD MASKED WITH(FUNCTION ='partial(2, \"xxxxx\", 2)') ;";
                                }
                                // An unmasked field with masking enabled gets a mask chosen by
                                // type: "Phone No" shows 2 leading and 2 trailing characters
                                // around xxxxx, "EMail" uses email(), and other types use
                                // default(). I-Frame fields are never touched.
                                if (FunctionClassObj.StringToBoolean(dtTemp.Rows[i]["Enable_Masking"].ToString()) && dtTemp.Rows[i]["Field_Type"].ToString() != "I-Frame")
                                {
                                    if (FunctionClassObj.FilterRecords(dtModel, "column_name='" + dtTemp.Rows[i]["Field_Name"].ToString() + "'").Rows.Count <= 0)
                                    {
                                        if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                                            strMaskType = "partial(2, \"xxxxx\", 2)";
                                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "EMail")
                                            strMaskType = "email()";
                                        else 
                                            strMaskType = "default()";
                                        strPiiQuery = strPiiQuery + " Alter table Process_" + txtPid.Text + "_Master ALTER COLUMN "+ dtTemp.Rows[i]["Field_Name"].ToString() + " ADD MASKED WITH(FUNCTION ='" + strMaskType + "') ;";
                                    }
                                       
                                }
                                else if(!FunctionClassObj.StringToBoolean(dtTemp.Rows[i]["Enable_Masking"].ToString()) && dtTemp.Rows[i]["Field_Type"].ToString() != "I-Frame" && FunctionClassObj.FilterRecords(dtModel, "column_name='" + dtTemp.Rows[i]["Field_Name"].ToString() + "'").Rows.Count > 0)
                                {
                                    strPiiQuery = strPiiQuery + " Alter table Process_" + txtPid.Text + "_Master ALTER COLUMN " + dtTemp.Rows[i]["Field_Name"].ToString() + " DROP MASKED ;";
                                }
                            }
                        }
                        // The calling order is stored even when it is empty, which clears any
                        // earlier order.
                        FunctionClassObj.ExecuteCommand("UPDATE Process SET Calling_Order_By = '" + callingOrder + "' WHERE Pid = " + txtPid.Text.Trim());

                        
                        // saveGridViewData writes the field rows back into the shared
                        // Process_Master table for this Pid.
                        saveGridViewData(dtTemp, "Process_Master");

                        // An existing data table is brought in line through
                        // UpdateTableFromDataTable. A new one is built from the SQL returned by
                        // CreateTableFromDataTable, then gets the unique id column and two
                        // indexes. The second index includes Phone_No, SAN_InsertDate and
                        // SAN_Unique_Id, so those columns must exist after the two calls before
                        // it.
                        if (FunctionClassObj.IsTableExist("Process_" + txtPid.Text.Trim() + "_Master"))
                        {
                            UpdateTableFromDataTable(dtTemp, "Master");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtTemp, "Master"));
                            FunctionClassObj.AddUniqueIdColumnInTableName("Process_" + txtPid.Text.Trim() + "_Master");
                            string strTableName = "Process_" + txtPid.Text.Trim() + "_Master";
                            FunctionClassObj.CreateIndex(strTableName + "_Master_Id", strTableName, "Master_Id");
                            FunctionClassObj.CreateIndex(strTableName + "_Master_Id_SANDNC", strTableName, "Master_Id,SAN_DNC", "Phone_No,SAN_InsertDate,SAN_Unique_Id");

                        }
                        
                        // The mapping table, for example Campaign_12_Mapping, is created once with
                        // a fixed set of columns and five single-column indexes.
                        string strMappingTableName = "Campaign_" + txtPid.Text + "_Mapping";

                        if (!FunctionClassObj.IsTableExist(strMappingTableName))
                        {
                            string strCreateQuery = "CREATE TABLE " + strMappingTableName + "(" +
                                  "   [SrNo] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY," +
                                  "   [Campaign_Id] [int] NULL," +
                                  "   [Customer_Id] [int] NULL," +
                                  "   [Dialed] [bit] NULL," +
                                  "   [Agent_Id] [varchar](100) NULL," +
                                  "   [Call_Again_Time] [datetime] NULL," +
                                  "   [Last_Call_Time] [datetime] NULL," +
                                  "   [Disposition] [varchar](50) NULL," +
                                  "   [No_Of_Attempts] [int] NULL," +
                                  "   [Do_Not_Call] [bit] NULL," +
                                  "   [DNC_Reason] [varchar](150) NULL," +
                                  "   [Call_Connected] [bit] NULL," +
                                  "   [Unique_Id] [varchar](30) NULL," +
                                  "   [Call_Again_PhoneNo] [varchar](16) NULL," +
                                  "   [Hangup_Cause] [int] NULL," +
                                  "   [Stop_Calling] [bit] NULL,"+
                                  "   [File_Id] [int] NULL,"+
                                  "   [Last_Log_Id] [int] NULL,"+
                                  "   [LastIVRDigit] [VARCHAR](15) NULL,"+
                                  "   [Data_Churn_Counter] Int," +
                                  "   [Call_Again_Type] [Varchar](30)" +
                                        ",[Callback_Last_DialTime] Datetime" +
                                        ",[Callbackdial_on_Hold] BIT" +
                                        ",[Map_To_Agent] BIT" +

                                ")";
                            FunctionClassObj.ExecuteCommand(strCreateQuery);

                            FunctionClassObj.CreateIndex(strMappingTableName + "_SrNo", strMappingTableName, "SrNo");
                            FunctionClassObj.CreateIndex(strMappingTableName + "_Campaign_Id", strMappingTableName, "Campaign_Id");
                            FunctionClassObj.CreateIndex(strMappingTableName + "_Customer_Id", strMappingTableName, "Customer_Id");
                            FunctionClassObj.CreateIndex(strMappingTableName + "_Agent_Id", strMappingTableName, "Agent_Id");
                            FunctionClassObj.CreateIndex(strMappingTableName + "_File_Id", strMappingTableName, "File_Id");
                            // The _Capture index is dropped first, so the CREATE that follows does
                            // not fail on a name that already exists.
                            FunctionClassObj.DropIndex(strMappingTableName + "_Capture", strMappingTableName);
                            FunctionClassObj.ExecuteCommand("CREATE NONCLUSTERED INDEX " + strMappingTableName + "_Capture ON " + strMappingTableName + "(Campaign_Id,Dialed,Call_Again_Time,Do_Not_Call,Stop_Calling) INCLUDE(SrNo,Customer_Id,Disposition,No_Of_Attempts,Agent_Id,File_id,Call_Again_PhoneNo,Map_To_Agent)");
                        }
                        
                        // The file table is created once and seeded with one active 'Incoming
                        // Call' row of priority 0. Because the identity starts at 1, that row gets
                        // File_Id 1 in the new table.
                        string strFileTableName = "File_" + txtPid.Text + "_Master";

                        if (!FunctionClassObj.IsTableExist(strFileTableName))
                        {
                            FunctionClassObj.ExecuteCommand("CREATE TABLE " + strFileTableName + " ([File_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [File_Name] [varchar](200) NULL, [Inserted_On] [datetime] NULL, [Updated_On] [datetime] NULL, [isActive] [bit] NULL, [Mark_For_Deletion] [bit] NULL, [File_Priority] [int] NULL, [Retain_CallBack] [bit] NULL, [Valid_Up_To] [datetime] NULL)");
                            FunctionClassObj.CreateIndex(strFileTableName + "_IsActive", strFileTableName, "isActive");
                            FunctionClassObj.CreateIndex(strFileTableName + "_FileName", strFileTableName, "File_Name", "isActive,Mark_For_Deletion");
                            FunctionClassObj.ExecuteCommand("INSERT INTO " + strFileTableName + "(File_Name,Inserted_On,isActive,Mark_For_Deletion,File_Priority,Retain_CallBack) VALUES ('Incoming Call',GETDATE(),1,0,0,0)");
                        }

                        // The view is rebuilt only after the data, mapping and file tables are in
                        // place.
                        CreateAlterView();
                        // The hangup trigger is also created here when the mapping table exists
                        // and no trigger of that name is present yet. This covers a process whose
                        // hangup causes were saved before its mapping table existed.
                        if (FunctionClassObj.GetData("SELECT Count(1) FROM Process_HangupCause WHERE Process_Id=" + txtPid.Text).Rows.Count > 0 && FunctionClassObj.IsTableExist(strMappingTableName) && (!FunctionClassObj.IsTriggerExist("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping")))
                            CreateAlterTrigger("trgAutocbkHangupCampaign_" + txtPid.Text + "_Mapping", strMappingTableName);
                        // The Omni table, the OmniChannel table and the logid index are requested
                        // on every save of this tab. For example, Pid 12 gives Process_12_Omni and
                        // Process_12_OmniChannel.
                        FunctionClassObj.CreateTable("Process_" + txtPid.Text + "_Omni", "id int IDENTITY(1,1) NOT NULL,masterid int,logid int,ChatType varchar(50),msg nvarchar(550) ,SendBy varchar(80) ,session_id varchar(50) ,Log_Date datetime default GETDATE(),Agent_Name varchar(50),Ip varchar(20)");
                        FunctionClassObj.CreateTable("Process_" + txtPid.Text + "_OmniChannel", "Master_Id INT,Channel_Id VARCHAR(20),UserName NVARCHAR(200),Email_Id VARCHAR(70),ChannelType VARCHAR(10),Create_Date DATETIME DEFAULT GETDATE()");
                        FunctionClassObj.CreateIndex("Process_" + txtPid.Text + "_Omni_Logid", "Process_" + txtPid.Text + "_Omni", "logid", "msg,SendBy,Log_Date");
                        // The masking statements run last, after the data table has been created
                        // or updated, so every column they name is present.
                        if (!string.IsNullOrEmpty(strPiiQuery))
                            FunctionClassObj.ExecuteCommand(strPiiQuery);
                    }

                    if (TabContainer1.ActiveTabIndex == 5 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 5 replaces the sub-field rows, then creates or updates
                        // Process_N_Master_Sub from the same table. No indexes are added to it.
                        FunctionClassObj.ExecuteCommand("DELETE Process_Master_Sub WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["Master_Table_Sub"];
                        saveGridViewData(dtTemp, "Process_Master_Sub");

                        if (FunctionClassObj.IsTableExist("Process_" + txtPid.Text.Trim() + "_Master_Sub"))
                        {
                            UpdateTableFromDataTable(dtTemp, "Master_Sub");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtTemp, "Master_Sub"));

                        }
                    }

                    if (TabContainer1.ActiveTabIndex == 6 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 6 replaces the log field rows. It then reads the masked columns of
                        // both Process_N_Log and Campaign_N_mapping in one query.
                        FunctionClassObj.ExecuteCommand("DELETE Process_Log WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["Log_Table"];
                        saveGridViewData(dtTemp, "Process_Log");

                        DataTable dtColumnKey = FunctionClassObj.GetData("SELECT c.name AS column_name FROM sys.masked_columns AS c  \r\n" +
                                                "\t\t\t\t\t\t\tJOIN sys.tables AS tbl   \r\n" +
                                                "\t\t\t\t\t\t\tON c.object_id = tbl.object_id  \r\n" +
                                                "\t\t\t\t\t\t\tWHERE is_masked = 1 AND tbl.name IN('Process_"+ txtPid.Text + "_Log','Campaign_"+ txtPid.Text + "_mapping');");
                        string strPiiQueryLog = "";
                        string strMaskTypeLog = "";
                        // With encryption on, Phone_No and CallBack_Dialed_PhoneNo on the log
                        // table, and Call_Again_PhoneNo on the mapping table, are masked when not
                        // already. Each log field then follows the same add-or-drop rule as in tab
                        // 4, against Process_N_Log.
                        if (Session["EnableEncryption"] != null && FunctionClassObj.StringToBoolean(Session["EnableEncryption"].ToString()))
                        {
                            if (strPiiQueryLog == "")
                            {
                                if (FunctionClassObj.FilterRecords(dtColumnKey, "column_name='Phone_No'").Rows.Count <= 0)
                                    strPiiQueryLog = strPiiQueryLog + "Alter table Process_" + txtPid.Text + "_Log ALTER COLUMN Phone_No ADD MASKED WITH(FUNCTION ='partial(2, \"xxxxx\", 2)') ;";
                                if (FunctionClassObj.FilterRecords(dtColumnKey, "column_name='CallBack_Dialed_PhoneNo'").Rows.Count <= 0)
                                    strPiiQueryLog = strPiiQueryLog + "Alter table Process_" + txtPid.Text + "_Log ALTER COLUMN CallBack_Dialed_PhoneNo ADD MASKED WITH(FUNCTION ='partial(2, \"xxxxx\", 2)') ;";
                                if (FunctionClassObj.FilterRecords(dtColumnKey, "column_name='Call_Again_PhoneNo'").Rows.Count <= 0)
                                    strPiiQueryLog = strPiiQueryLog + "Alter table Campaign_" + txtPid.Text + "_Mapping ALTER COLUMN Call_Again_PhoneNo ADD MASKED WITH(FUNCTION ='partial(2, \"xxxxx\", 2)') ;";
                            }
                            for (int i = 0; i < dtTemp.Rows.Count; i++)
                            {
                                if (FunctionClassObj.StringToBoolean(dtTemp.Rows[i]["Enable_Masking"].ToString()) && dtTemp.Rows[i]["Field_Type"].ToString() != "I-Frame")
                                {
                                    if (FunctionClassObj.FilterRecords(dtColumnKey, "column_name='" + dtTemp.Rows[i]["Field_Name"].ToString() + "'").Rows.Count <= 0)
                                    {
                                        if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                                            strMaskTypeLog = "partial(2, \"xxxxx\", 2)";
                                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "EMail")
                                            strMaskTypeLog = "email()";
                                        else
                                            strMaskTypeLog = "default()";
                                        strPiiQueryLog = strPiiQueryLog + " Alter table Process_" + txtPid.Text + "_Log ALTER COLUMN " + dtTemp.Rows[i]["Field_Name"].ToString() + " ADD MASKED WITH(FUNCTION ='" + strMaskTypeLog + "') ;";
                                    }

                                }
                                else if(!FunctionClassObj.StringToBoolean(dtTemp.Rows[i]["Enable_Masking"].ToString()) && dtTemp.Rows[i]["Field_Type"].ToString() != "I-Frame" && FunctionClassObj.FilterRecords(dtColumnKey, "column_name='" + dtTemp.Rows[i]["Field_Name"].ToString() + "'").Rows.Count > 0)
                                {
                                    strPiiQueryLog = strPiiQueryLog + " Alter table Process_" + txtPid.Text + "_Log ALTER COLUMN " + dtTemp.Rows[i]["Field_Name"].ToString() + " DROP MASKED ;";
                                }
                            }
                        }
                        // A new log table gets eight single-column indexes, including Master_Id,
                        // Log_Id, Campaign_Id, Phone_No and Start_Time.
                        if (FunctionClassObj.IsTableExist("Process_" + txtPid.Text.Trim() + "_Log"))
                        {
                            UpdateTableFromDataTable(dtTemp, "Log");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtTemp, "Log"));
                            string strTableName = "Process_" + txtPid.Text.Trim() + "_Log";
                            FunctionClassObj.CreateIndex(strTableName + "_Master_Id", strTableName, "Master_Id");
                            FunctionClassObj.CreateIndex(strTableName + "_Log_Id", strTableName, "Log_Id");
                            FunctionClassObj.CreateIndex(strTableName + "_Campaign_Id", strTableName, "Campaign_Id");
                            FunctionClassObj.CreateIndex(strTableName + "_Extention_No", strTableName, "Extention_No");
                            FunctionClassObj.CreateIndex(strTableName + "_Phone_No", strTableName, "Phone_No");
                            FunctionClassObj.CreateIndex(strTableName + "_Agent_Name", strTableName, "Agent_Name");
                            FunctionClassObj.CreateIndex(strTableName + "_Start_Time", strTableName, "Start_Time");
                            FunctionClassObj.CreateIndex(strTableName + "_SrNo", strTableName, "SrNo");
                        }

                        // The log sub-table definitions are replaced next. Unlike the other grids,
                        // no row is skipped for empty values here.
                        FunctionClassObj.ExecuteCommand("DELETE Process_Log_Sub_Table WHERE Pid = " + txtPid.Text);
                        dtTemp = (DataTable)ViewState["Log_Sub_Table"];
                        if (Convert.ToBoolean(CopyProcess.Text)) // as for the dispositions (on the log tab SaveCheck has read it back and rebound the grid to the quoted text)
                            UpdateDtWithGridView(gvProcessLogSubTable, dtTemp);
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {

                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Log_Sub_Table(Pid,Field_Name,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,By_Other_DB,Default_Value,Order_No) VALUES(" + txtPid.Text + ",'" + dtTemp.Rows[i]["Field_Name"].ToString() + "','" + dtTemp.Rows[i]["Field_Type"].ToString() + "','" + dtTemp.Rows[i]["Field_Length"].ToString() + "','" + dtTemp.Rows[i]["Decimal_Length"].ToString() + "','" + dtTemp.Rows[i]["Control_Type"].ToString() + "','" + dtTemp.Rows[i]["Control_Width"].ToString() + "','" + dtTemp.Rows[i]["Control_Lines"].ToString() + "','" + dtTemp.Rows[i]["Combo_Value"].ToString() + "','" + dtTemp.Rows[i]["By_Other_DB"].ToString() + "','" + dtTemp.Rows[i]["Default_Value"].ToString() + "','" + dtTemp.Rows[i]["Order_No"].ToString() + "')");
                        }
                        
                        // Process_N_Log_Sub_Table is created from these rows when missing, and
                        // otherwise updated to match them.
                        if (!FunctionClassObj.IsTableExist("Process_" + txtPid.Text + "_Log_Sub_Table"))
                            FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtTemp, "Log_Sub_Table"));

                        else
                            UpdateTableFromDataTable(dtTemp, "Log_Sub_Table");

                        // The SubLog table, for example Process_12_SubLog, is created once, with
                        // an index on crm_unique_id.
                        string strSubLogTable="Process_" + txtPid.Text + "_SubLog";
                        if (!FunctionClassObj.IsTableExist(strSubLogTable))
                        {
                            FunctionClassObj.CreateTable(strSubLogTable, "[crm_unique_id] [varchar](50) NOT NULL,[unique_id] [varchar](35) NULL," +
                            "[call_type] [varchar](5) NULL,[durn] [decimal](10, 2) NULL,Rec_file VARCHAR(200),PBX_IP VARCHAR(30)");
                            FunctionClassObj.ExecuteCommand("CREATE NONCLUSTERED INDEX [Process_" + txtPid.Text + "_sublog_crm_unique_id] ON [dbo].[Process_" + txtPid.Text + "_sublog] (" +
                           "\t[crm_unique_id] ASC)");
                        }
                        

                        // The log masking runs after Process_N_Log exists. The mapping-table ALTER
                        // in it needs Campaign_N_Mapping, which in a copy is created earlier by
                        // tab 4.
                        if (!string.IsNullOrEmpty(strPiiQueryLog))
                            FunctionClassObj.ExecuteCommand(strPiiQueryLog);

                    }

                    if (TabContainer1.ActiveTabIndex == 7 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 7 replaces the SMS rules, reading the grid back into the table first
                        // when copying.
                        FunctionClassObj.ExecuteCommand("DELETE SMS_Disposition WHERE Pid = " + txtPid.Text.Trim().Replace("'", "''"));
                        dtSMS = (DataTable)ViewState["dtSMS"];
                        if (Convert.ToBoolean(CopyProcess.Text)) // as for the dispositions
                            UpdateDtWithGridView(gvDetails1, dtSMS);
                        string dtSMSColumns = "";
                        foreach (DataColumn item in dtSMS.Columns)
                        {
                            dtSMSColumns += item.ColumnName;
                        }

                        for (int i = 0; i < dtSMS.Rows.Count; i++)
                        {
                            // A rule is kept only with a template and a chosen status. Template_Id
                            // goes into the SQL unquoted, quotes in the status are doubled, and a
                            // "--Select--" Other_Field is stored as empty.
                            if (dtSMS.Rows[i]["Template_ID"].ToString() != string.Empty && dtSMS.Rows[i]["Call_Status"].ToString() != "--Select--")
                                FunctionClassObj.ExecuteCommand("INSERT INTO SMS_Disposition(pid,Call_Status ,Template_Id,Other_No,Send_To_Client,Default_No_Field,Send_To_Branch,Other_Field,Other_Field_Value,Can_Admin_Send_SMS,SendMsg_From) Values(" + txtPid.Text.Trim().Replace("'", "''") + ",'" + dtSMS.Rows[i]["Call_status"].ToString().Replace("'", "''") + "'," + dtSMS.Rows[i]["Template_Id"].ToString() + ",'" + dtSMS.Rows[i]["Other_No"].ToString() + "','" + dtSMS.Rows[i]["Send_To_Client"].ToString() + "','" + dtSMS.Rows[i]["Default_No_Field"].ToString() + "','" + dtSMS.Rows[i]["Send_To_Branch"].ToString() + "','" + dtSMS.Rows[i]["Other_Field"].ToString().Replace("--Select--", "") + "','" + dtSMS.Rows[i]["Other_Field_Value"].ToString() + "','" + dtSMS.Rows[i]["Can_Admin_Send_SMS"].ToString() + "','" + dtSMS.Rows[i]["SendMsg_From"].ToString() + "')");
                        }
                        // The SMS texts have their quotes removed and are stored on the Process
                        // row.
                        FunctionClassObj.ExecuteCommand("UPDATE Process SET Authentication_String = '" + Authentication_String.Text.Replace("'","") + "',Schedule_Authentication_String = '" + Schedule_Authentication_String.Text.Replace("'", "") + "',WhatsApp_API='"+WhatsApp_API.Text.Replace("'", "")+"' WHERE Pid = " + txtPid.Text.Trim() +"");
                    }

                    if (TabContainer1.ActiveTabIndex == 8 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 8 replaces the email rules in the same way. A rule needs an email
                        // template and a chosen status.
                        FunctionClassObj.ExecuteCommand("Delete Email_Disposition where pid = " + txtPid.Text.Trim().Replace("'", "''"));
                        dtEmail = (DataTable)ViewState["dtEmail"];
                        if (Convert.ToBoolean(CopyProcess.Text)) // as for the dispositions
                            UpdateDtWithGridView(gvEmail, dtEmail);
                        for (int i = 0; i < dtEmail.Rows.Count; i++)
                        {
                            // Email_Template_Id goes in unquoted. The "--Select--" placeholder is
                            // cleared from Default_Email_Field and Other_Field, and quotes are
                            // removed from Other_Field_Value.
                            if (dtEmail.Rows[i]["Email_Template_ID"].ToString() != string.Empty && dtEmail.Rows[i]["Call_Status"].ToString() != "--Select--")
                                FunctionClassObj.ExecuteCommand("INSERT INTO Email_Disposition(Pid,Account_Id,Call_Status,Email_Template_Id,Other_Email,Send_To_Client,Default_Email_Field,Send_To_Branch,Other_Field,Other_Field_Value,Can_Admin_Send_Email) Values(" + txtPid.Text.Trim().Replace("'", "''") + ",'" + dtEmail.Rows[i]["Account_Id"].ToString() + "','" + dtEmail.Rows[i]["Call_status"].ToString().Replace("'", "''") + "'," + dtEmail.Rows[i]["Email_Template_Id"].ToString() + ",'" + dtEmail.Rows[i]["Other_Email"].ToString() + "','" + dtEmail.Rows[i]["Send_To_Client"].ToString() + "','" + dtEmail.Rows[i]["Default_Email_Field"].ToString().Replace("--Select--", "") + "','" + dtEmail.Rows[i]["Send_To_Branch"].ToString() + "','" + dtEmail.Rows[i]["Other_Field"].ToString().Replace("--Select--", "") + "','" + dtEmail.Rows[i]["Other_Field_Value"].ToString().Replace("'", "") + "','" + dtEmail.Rows[i]["Can_Admin_Send_Email"].ToString() + "')");
                        }
                    }

                    if (TabContainer1.ActiveTabIndex == 9 || Convert.ToBoolean(CopyProcess.Text))
                    {
                        // Tab 9 stores the save script with quotes doubled and the save URL with
                        // quotes removed.
                        FunctionClassObj.ExecuteCommand("UPDATE Process SET Save_Script = '" + Save_Script.Text.Replace("'", "''").Trim() + "',Save_URL = '" + Save_URL.Text.Replace("'", "").Trim() + "' WHERE PId = " + txtPid.Text);
                    }

                    

                    // This message is shown through the master page, not the page's own
                    // DisplayMessage.
                    Master.DisplayMessage("Record saved sucessfully!!");

                    // TableQuery is wrapped as a derived table aliased by TableName and searched
                    // by pid. It must return row_no and pid columns. For a new process, the
                    // IN-list change made in the add path is what lets this row be found.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (" + TableQuery + ") AS " + TableName + " WHERE pid = '" + txtPid.Text + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);

                    // After any successful save, an add included, the mode becomes Edit, so the
                    // next Save takes the UPDATE path on this Pid.
                    lblMode.Text = "Edit";
                    // GetData and then DisplayData reload the saved values, so the controls show
                    // what is stored rather than what was typed.
                    GetData();
                    DisplayData();
                    // Resetting CopyProcess means later saves touch only the active tab. It also
                    // keeps the Convert.ToBoolean calls above working on "false".
                    CopyProcess.Text = "false";

                }
                #endregion
                break;

            // All four navigation commands share one branch. The position value is only mirrored
            // into lblCurrentPosition here.
            case "First":
            case "Next":
            case "Previous":
            case "Last":

                #region Nav
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);

                }
                #endregion

                break;

            // Cancel decides the mode by whether any rows remain.
            case "Cancel":

                #region Cancel
                {
                    // With no rows, the mode is cleared and the print and copy buttons are hidden.
                    // The break leaves only the switch, so ButtonEnableDisable still runs with an
                    // empty mode.
                    if (dtMain.Rows.Count <= 0)
                    {
                        lblMode.Text = "";
                        printMaster.Visible = printLog.Visible = btnCopy.Visible = false;
                        break;
                    }
                    // With rows present, the page returns to Edit and the print and copy buttons
                    // are shown again.
                    lblMode.Text = "Edit"; // Reset to Edit Mode
                    printMaster.Visible = printLog.Visible = btnCopy.Visible = true;

                }
                #endregion
                break;

            // Unlisted commands leave all state as it is. ButtonEnableDisable then runs with the
            // current mode.
            default:

                break;

        }

        // Update Enable Disable Button
        ButtonEnableDisable(lblMode.Text);

    }
}
