/*
 * Loads one process's settings into the edit form. Scalar columns from the first row of dtMain go
 * into text boxes, check boxes and lists. Each child table of the process is then read by pid,
 * bound to its grid and kept in ViewState under its own key for later postbacks. txtPid is filled
 * first because every later query and dropdown binding reads the pid back from that box.
 * Field-definition tables also carry Old_ copies of name, type and lengths, plus column defaults
 * for rows added later. With no row the form is cleared instead. BindExternalLinks runs either
 * way, and any exception ends the load with its message shown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cp_ProcessCreation : MyDataPage
{
    /// <summary>
    /// Reads only dtMain.Rows[0], and any further rows are ignored. Each setting goes to the
    /// control of matching name. Text boxes take the column's ToString(), so a NULL column shows as
    /// an empty box.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
                // Every later query and dropdown binding reads the pid back from this box through
                // StringToInt, so this assignment must stay ahead of all of them.
                txtPid.Text = dtMain.Rows[0]["pid"].ToString();
                // Points the process picker at the loaded process by matching its pid value.
                FunctionClassObj.SelectValue(ref ProcessMasterList, dtMain.Rows[0]["pid"].ToString());
                txtProcessName.Text = dtMain.Rows[0]["process_name"].ToString();
                txtMasterColumns.Text = dtMain.Rows[0]["no_of_master_column"].ToString();
                FunctionClassObj.SelectValue(ref Context_Value, dtMain.Rows[0]["Context"].ToString());
                Popup_Length.Text = dtMain.Rows[0]["Popup_Length"].ToString();
                Callback_Popup_Time.Text = dtMain.Rows[0]["Callback_Popup_Time"].ToString();
                Software_BackColor.Text = dtMain.Rows[0]["Software_BackColor"].ToString();
                // The colour is stored without the leading '#', so one is prepended before
                // conversion. For example, a stored "FFCC00" is passed as "#FFCC00", and the
                // button's background then shows the saved software back colour.
                btnBackColor.BackColor = FunctionClassObj.HexToColor("#" + Software_BackColor.Text);
                FunctionClassObj.SelectValue(ref Agent_Dashboard_Script, dtMain.Rows[0]["Agent_Dashboard_Script"].ToString());
                txtLogColumns.Text = dtMain.Rows[0]["no_of_log_column"].ToString();
                txtFontSize.Text = dtMain.Rows[0]["Font_Size"].ToString();
                Disposition_Script.Text = dtMain.Rows[0]["Disposition_Script"].ToString();
                Save_Script.Text = dtMain.Rows[0]["Save_Script"].ToString();
                Save_URL.Text = dtMain.Rows[0]["Save_URL"].ToString();
                // Text and ToolTip both receive the stored ordering text, so the tooltip still
                // holds the loaded value after the user edits the box.
                Calling_Order_By.ToolTip = Calling_Order_By.Text = dtMain.Rows[0]["Calling_Order_By"].ToString();
                // Unlike the SelectValue calls, this sets SelectedValue directly. For a list that
                // already holds items, ASP.NET throws ArgumentOutOfRangeException on a value not
                // among them, and that exception lands in the catch below and stops the rest of
                // the load.
                Dial_Option.SelectedValue = dtMain.Rows[0]["Dial_Option"].ToString();
                Campaign_Dashboard_Refresh_Interval.Text = dtMain.Rows[0]["Campaign_Dashboard_Refresh_Interval"].ToString();
                FunctionClassObj.SelectValue(ref ddlScript, dtMain.Rows[0]["Script_Id"].ToString());
                // The dispositions offered as default are the call statuses of this process only,
                // with Call_Status used as both value and text. The list must be bound before the
                // next line selects the stored default, or that value would find no matching item.
                FunctionClassObj.BindDropDown(ref Default_Disposition, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text) + " ORDER BY CallStatus.Call_Status");
                FunctionClassObj.SelectValue(ref Default_Disposition, dtMain.Rows[0]["Default_Disposition"].ToString());
                
                FunctionClassObj.SelectValue(ref Enable_Attachment_Master, dtMain.Rows[0]["Enable_Attachment_Master"].ToString());
                // The primary-key choices are the process's master fields except I-Frame controls,
                // valued by Field_Name and shown by Field_Description. They are bound before
                // selection for the same reason as the disposition list.
                FunctionClassObj.BindDropDown(ref Primary_Key_Field, "SELECT Field_Name,Field_Description FROM Process_Master WHERE Control_Type <> 'I-Frame' AND Pid = " + FunctionClassObj.StringToInt(txtPid.Text) + " ORDER BY Field_Name");
                FunctionClassObj.SelectValue(ref Primary_Key_Field, dtMain.Rows[0]["Primary_Key_Field"].ToString());
                FunctionClassObj.SelectValue(ref Show_Process_Script_Automatic, dtMain.Rows[0]["Show_Process_Script_Automatic"].ToString());
                FunctionClassObj.SelectValue(ref Check_DNC, dtMain.Rows[0]["Check_DNC"].ToString());
                FunctionClassObj.SelectValue(ref Call_From_Existing_Data, dtMain.Rows[0]["Call_From_Existing_Data"].ToString());
                FunctionClassObj.SelectValue(ref Check_Callback_On_Preview, dtMain.Rows[0]["Check_Callback_On_Preview"].ToString());
                FunctionClassObj.SelectValue(ref Dispose_Call_On_Wrapup, dtMain.Rows[0]["Dispose_Call_On_Wrapup"].ToString());
                FunctionClassObj.SelectValue(ref Heading_Text_Align, dtMain.Rows[0]["Heading_Text_Align"].ToString());
                // The three-way status comes from two flags checked in order: process_status True
                // gives index 0, otherwise IsClosed True gives 2, otherwise 1. For example,
                // process_status False with IsClosed True selects index 2, and IsClosed is not
                // read at all when process_status is True. A NULL in a column that is read becomes
                // "", which Convert.ToBoolean rejects with a FormatException, ending the load in
                // the catch below.
                if (Convert.ToBoolean(dtMain.Rows[0]["process_status"].ToString()))
                    Process_Status.SelectedIndex = 0;
                else if (Convert.ToBoolean(dtMain.Rows[0]["IsClosed"].ToString()))
                    Process_Status.SelectedIndex = 2;
                else
                    Process_Status.SelectedIndex = 1;

                // Unlike the status flags, a NULL here is caught before conversion and leaves the
                // box unchecked.
                IsBackend.Checked = (dtMain.Rows[0]["IsBackend"] != DBNull.Value ? Convert.ToBoolean(dtMain.Rows[0]["IsBackend"].ToString()) : false);
                chkEnableCallStatus.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Enable_CallStatus"]);
                chkManulDialing.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Manual_Dialing"].ToString());
                chkAgentDialing.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Agent_Dialing"].ToString());
                Save_Email_To_TMS.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Save_Email_To_TMS"]);
                Agent_Play_Recording.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Agent_Play_Recording"].ToString());
                chkCallback_AgentMapping.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Callback_AgentMapping"].ToString());
                chkCallback_FromAnyCampaign.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Callback_FromAnyCampaign"].ToString());
                Dial_Randomly.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Dial_Randomly"].ToString());
                Dial_Randomly.ToolTip = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Dial_Randomly"].ToString()).ToString();
                Edit_PhoneNo.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Edit_PhoneNo"].ToString());
                Allow_Agent_Transfer.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Allow_Agent_Transfer"]);
                Allow_Call_Transfer.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Allow_Call_Transfer"]);
                Enable_Last_Campaign_Save.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Enable_Last_Campaign_Save"]);
                Agent_Name_In_wav_file.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["WaveFile_With_AgentName"]);
                Process_Name_In_wav_File.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["WaveFile_With_ProcessName"]);
                Campaign_In_wav_File.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["WaveFile_With_CampaignName"]);
                Auto_Assign_Email.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Auto_Assign_Email"]);
                Allow_Callback_Reshedule.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Allow_Callback_Reshedule"]);
                FunctionClassObj.SelectValue(ref Hide_Phone_No, dtMain.Rows[0]["Hide_Phone_No"].ToString());
                IsBranch_Mandatory.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["IsBranch_Mandatory"]);
                Dial_AlternateNo.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Dial_AlternateNo"]);
                FunctionClassObj.SelectValue(ref Allow_Set_Callback, dtMain.Rows[0]["Allow_Set_Callback"].ToString());
                IsMulti_ACD_Login.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["IsMulti_ACD_Login"]);
                No_Callback_On_Manual.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["No_Callback_On_Manual"]);
                Call_Log_Report_Only_Excel.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Call_Log_Report_Only_Excel"]);
                Open_Details_On_Ring.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Open_Details_On_Ring"]);
                Hide_Branch_At_Agent.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Hide_Branch_At_Agent"]);
                Maintain_Calling_Batch.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Maintain_Calling_Batch"]);
                Allow_NewLead_Button.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Allow_NewLead_Button"]);
                Allow_Edit_Once_Only.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Allow_Edit_Once_Only"]);
                Refresh_Interval.Text = dtMain.Rows[0]["Refresh_Interval"].ToString();
                Authentication_String.Text = dtMain.Rows[0]["Authentication_String"].ToString();
                Schedule_Authentication_String.Text = dtMain.Rows[0]["Schedule_Authentication_String"].ToString();
                Zendesk_URL.Text = dtMain.Rows[0]["Zendesk_URL"].ToString();
                Zendesk_UserName.Text = dtMain.Rows[0]["Zendesk_UserName"].ToString();
                // The password is set as a value attribute of the rendered input instead of
                // through Text. A TextBox in password mode leaves its Text out of the rendered
                // page, while an added attribute is still written.
                Zendesk_Password.Attributes.Add("Value", dtMain.Rows[0]["Zendesk_Password"].ToString());

                // Both boxes get the stored count. Max_Try_For_AutoCallBack is the one edited,
                // while Old_Max_Try_For_AutoCallBack keeps the loaded value beside it, so the two
                // can differ after an edit.
                Old_Max_Try_For_AutoCallBack.Text = Max_Try_For_AutoCallBack.Text = dtMain.Rows[0]["Max_Try_For_AutoCallBack"].ToString();
                Preview_Max_Record.Text = dtMain.Rows[0]["Preview_Max_Record"].ToString();
                Auto_Save_Time_Interval.Text = dtMain.Rows[0]["Auto_Save_Time_Interval"].ToString();
 
                Auto_Save.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Auto_Save"]);
                Duplicate_no_in_file.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Duplicate_No_In_File"]);
                Duplicate_No_In_Process.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Duplicate_No_In_Process"]);
                Process_Recording_Folder.Text = dtMain.Rows[0]["Process_Recording_Folder"].ToString();
                Duplicate_No_In_Campaign.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Duplicate_No_In_Campaign"]);
                FunctionClassObj.SelectValue(ref Allow_Set_DNC, dtMain.Rows[0]["Allow_Set_DNC"].ToString());
                // As Dial_Randomly's, the tooltip keeps the loaded flag, so a change rebuilds the dial procedure.
                Allow_Set_DNC.ToolTip = Allow_Set_DNC.Checked.ToString();
                FunctionClassObj.SelectValue(ref Allow_Agent_View_Queue_Status, dtMain.Rows[0]["Allow_Agent_View_Queue_Status"].ToString());
                FunctionClassObj.SelectValue(ref Mask_Email_Id, dtMain.Rows[0]["Mask_Email_Id"].ToString());
                Call_back_Interval_Time.Text = dtMain.Rows[0]["Call_back_Interval_Time"].ToString();
                Stop_Call_Back.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Stop_Call_Back"].ToString());
                Disable_Dial_Pad.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Disable_Dial_Pad"].ToString());
                Enable_ATransfer.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Enable_ATransfer"]);


                // These are the process's group names, with NULL Is_Compulsory and Show_heading
                // read as 0. The table is bound here and also put in ViewState, which carries it
                // to the next postback of this page.
                dtTemp = FunctionClassObj.GetData("SELECT Group_Name,Combobox_Values,Validation_Value,Default_Open,Field_Name,Field_Length,ISNULL(Is_Compulsory,0) Is_Compulsory,ISNULL(Show_heading,0)Show_heading,No_Of_Column FROM GroupName WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text));
                gvGroupName.DataSource = dtTemp;
                gvGroupName.DataBind();
                ViewState["GroupName"] = dtTemp;
                // These are the call statuses with their auto-callback delays, script and SMS and
                // sub-disposition settings. ISNULL turns missing Map_To_Agent,
                // Sub_Disposition_Required and Attachment_Mandatory values into 0.
                dtTemp = FunctionClassObj.GetData("SELECT ISNULL(Map_To_Agent,0)Map_To_Agent,Call_Status,Email_Id,Back_Color,User_Selectable,Agent_Selectable,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,Script_id,IsSetCallback,SetCallbackNotRequired,No_Did_SMS,Sub_Dispositions,ISNULL(Sub_Disposition_Required,0)Sub_Disposition_Required,ISNULL(Attachment_Mandatory,0)Attachment_Mandatory  FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text));
                ViewState["CallStatus"] = dtTemp;
                gvCallStatus.DataSource = dtTemp;
                gvCallStatus.DataBind();
                
                // Hang-up cause rules are keyed by Process_Id rather than Pid, but they take the
                // same pid value from txtPid.
                dtTemp = FunctionClassObj.GetData("SELECT HangupCause_Code,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,Total_Mins FROM Process_HangupCause WHERE Process_Id = " + FunctionClassObj.StringToInt(txtPid.Text));
                ViewState["Process_HangupCause"] = dtTemp;
                gvProcessHangupCause.DataSource = dtTemp;
                gvProcessHangupCause.DataBind();

                // External links are not bound here. They are stored under dtLink, and FillGrid is
                // called right after.
                dtTemp = FunctionClassObj.GetData("SELECT Link_Desc,Link_Url FROM External_Link WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text));
                ViewState["dtLink"] = dtTemp;
                FillGrid();
                // Process_Master.* is read together with aliased Old_ copies of Field_Name,
                // Field_Type, Field_Length and Decimal_Length, ordered by Order_No, so each loaded
                // row carries its stored definition beside the editable one.
                dtTemp = FunctionClassObj.GetData("SELECT Process_Master.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text) + " ORDER BY Order_No");
                // DefaultValue applies to rows created later from this table with NewRow. A new
                // field row starts as a "Varchar" "Text Box" of length 0 and one line, nullable,
                // agent-editable and visible. It also has an empty Old_Field_Name, whereas loaded
                // rows carry their stored name there.
                dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
                dtTemp.Columns["Call_Status"].DefaultValue = "0";
                dtTemp.Columns["Group_Name"].DefaultValue = "0";
                dtTemp.Columns["Group_Value"].DefaultValue = String.Empty;
                dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
                dtTemp.Columns["Field_Length"].DefaultValue = "0";
                dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
                dtTemp.Columns["Control_Width"].DefaultValue = "0";
                dtTemp.Columns["Control_Lines"].DefaultValue = "1";
                dtTemp.Columns["Unique_Field"].DefaultValue = "False";
                dtTemp.Columns["Allow_Filter"].DefaultValue = "False";
                dtTemp.Columns["Allow_Null"].DefaultValue = "True";
                dtTemp.Columns["Agent_Editable"].DefaultValue = "True";
                dtTemp.Columns["Agent_Visible"].DefaultValue = "True";
                dtTemp.Columns["User_Editable"].DefaultValue = "True";
                dtTemp.Columns["Show_In_CallTrail"].DefaultValue = "False";
                dtTemp.Columns["Send_By_Email"].DefaultValue = "False";
                dtTemp.Columns["Old_Field_Name"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Type"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
                dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
                dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
                dtTemp.Columns["Add_In_Wave_File"].DefaultValue = "False";
                dtTemp.Columns["Show_In_TMS"].DefaultValue = "False";
                dtTemp.Columns["Show_in_Callback"].DefaultValue = "False";
                dtTemp.Columns["Enable_Masking"].DefaultValue = "False";
                // Both ViewState keys receive the same table instance in this request. The Old_
                // key holds the definition as loaded, next to the working Master_Table.
                ViewState["Old_Master_Table"] = dtTemp;
                ViewState["Master_Table"] = dtTemp;
                gvDetails.DataSource = dtTemp;
                gvDetails.DataBind();
                // Log fields are loaded the same way, with a shorter default list. It adds
                // Show_In_Disposition but sets nothing for Unique_Field, Agent_Visible,
                // Group_Value or the wave-file, TMS and masking flags. In a new row, any column
                // without a default starts as DBNull.
                dtTemp = FunctionClassObj.GetData("SELECT Process_Log.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text) + " ORDER BY Order_No");
                dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
                dtTemp.Columns["Call_Status"].DefaultValue = "0";
                dtTemp.Columns["Group_Name"].DefaultValue = "0";
                dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
                dtTemp.Columns["Field_Length"].DefaultValue = "0";
                dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
                dtTemp.Columns["Control_Width"].DefaultValue = "0";
                dtTemp.Columns["Control_Lines"].DefaultValue = "1";
                dtTemp.Columns["Allow_Null"].DefaultValue = "True";
                dtTemp.Columns["Agent_Editable"].DefaultValue = "True";
                dtTemp.Columns["User_Editable"].DefaultValue = "True";
                dtTemp.Columns["Show_In_CallTrail"].DefaultValue = "False";
                dtTemp.Columns["Show_In_Disposition"].DefaultValue = "False";
                dtTemp.Columns["Send_By_Email"].DefaultValue = "False";
                dtTemp.Columns["Old_Field_Name"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Type"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
                dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
                dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
                dtTemp.Columns["Allow_Filter"].DefaultValue = "False";
                dtTemp.Columns["Show_in_Callback"].DefaultValue = "False";
                // As with the master table, the loaded and working log definitions start as one
                // instance.
                ViewState["Old_Log_Table"] = dtTemp;
                ViewState["Log_Table"] = dtTemp;
                gvLogTable.DataSource = dtTemp;
                gvLogTable.DataBind();
                // The log sub-table is read with an explicit column list and the same Old_
                // aliases. Its defaults cover only the type, control and length columns and
                // By_Other_DB.
                dtTemp = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,By_Other_DB,Default_Value,Order_No,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Process_Log_Sub_Table WHERE Pid = " + FunctionClassObj.StringToInt(txtPid.Text) + " ORDER BY Order_No");
                dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
                dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
                dtTemp.Columns["Field_Length"].DefaultValue = "0";
                dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
                dtTemp.Columns["Control_Width"].DefaultValue = "0";
                dtTemp.Columns["Control_Lines"].DefaultValue = "1";
                dtTemp.Columns["Old_Field_Name"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Type"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
                dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
                dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
                ViewState["Old_Log_Sub_Table"] = dtTemp;
                // The loaded and working sub-table definitions also start as one instance.
                ViewState["Log_Sub_Table"] = dtTemp;
                gvProcessLogSubTable.DataSource = dtTemp;
                gvProcessLogSubTable.DataBind();

                // The chained assignment stores the SMS rules in ViewState and keeps them in
                // dtTemp for the row-count test below.
                ViewState["dtSMS"] = dtTemp = FunctionClassObj.GetData("SELECT Call_Status,Template_Id,Other_No,Send_To_Client,Send_To_Branch,Default_No_field,Other_Field,Other_Field_Value,Can_Admin_Send_SMS,SendMsg_From FROM SMS_Disposition WHERE pid=" + FunctionClassObj.StringToInt(txtPid.Text));
                // With no SMS rules the grid is cleared, as ClearData does, and hidden: rows of a process
                // shown before would otherwise stay in it, for a save or a copy to read back as this one's.
                if (dtTemp.Rows.Count > 0)
                {
                    gvDetails1.DataSource = dtTemp;
                    gvDetails1.DataBind();
                    gvDetails1.Visible = true;
                }
                else
                {
                    gvDetails1.DataSource = ""; gvDetails1.DataBind();
                    gvDetails1.Visible = false;
                }

                ViewState["dtEmail"] = dtTemp = FunctionClassObj.GetData("SELECT Call_Status,Account_Id,Email_Template_Id,Other_Email,Send_To_Client,Default_Email_field,Send_To_Branch,Other_Field,Other_Field_Value,Can_Admin_Send_Email FROM Email_Disposition WHERE Pid=" + FunctionClassObj.StringToInt(txtPid.Text));
                // With no e-mail rules the grid is cleared and hidden, as with the SMS grid.
                if (dtTemp.Rows.Count > 0)
                {
                    gvEmail.DataSource = dtTemp;
                    gvEmail.DataBind();
                    gvEmail.Visible = true;
                }
                else
                {
                    gvEmail.DataSource = ""; gvEmail.DataBind();
                    gvEmail.Visible = false;
                }


                // Breaks allowed for the process go to ViewState and their grid. Unlike SMS and
                // e-mail, there is no separate branch for an empty table here.
                ViewState["Process_Break"] = dtTemp = FunctionClassObj.GetData("SELECT PID,BREAK_ID FROM Process_Break WHERE PId=" + FunctionClassObj.StringToInt(txtPid.Text));
                gvProcessBreak.DataSource = dtTemp;
                gvProcessBreak.DataBind();
                // The settings from here on are set only after every grid above has loaded. An
                // exception in any query above leaves them holding whatever they held before.
                FunctionClassObj.SelectValue(ref Open_Search_If_RecordNotExist, dtMain.Rows[0]["Open_Search_If_RecordNotExist"].ToString());
                Enable_Show_Detail.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Enable_Show_Detail"]);
                Agent_Can_Delete_Attachment.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Agent_Can_Delete_Attachment"].ToString());
                Process_Prefix_To_Dial.Text = dtMain.Rows[0]["Process_Prefix_To_Dial"].ToString();
                Save_next_On_auto_Save.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Save_next_On_auto_Save"].ToString());
                Evvatra_User.Text = dtMain.Rows[0]["Evvatra_User"].ToString();
                Evvatra_Pass.Text = dtMain.Rows[0]["Evvatra_Pass"].ToString();
                Use_Evvatra.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Use_Evvatra"].ToString());
                WhatsApp_API.Text = dtMain.Rows[0]["WhatsApp_API"].ToString();
                // The day count goes through StringToInt and back to text, so the box shows that
                // method's integer result instead of the raw column text.
                Agent_CallLog_Report_Days.Text = FunctionClassObj.StringToInt(dtMain.Rows[0]["Agent_CallLog_Report_Days"].ToString()).ToString();
                // Master sub-fields are read with an explicit column list and Old_ aliases like
                // the other field tables. They get the same kind of defaults for rows added later.
                dtTemp = FunctionClassObj.GetData("SELECT Order_No,Field_Description,Field_Name,Field_Name Old_Field_Name,Field_Type, Field_Type Old_Field_Type,Field_Length,Field_Length Old_Field_Length,Decimal_Length,Decimal_Length Old_Decimal_Length,Control_Type, Control_Width, Control_Lines, Combo_Value, By_Other_DB, Java_Script, Allow_Null FROM Process_MASTER_SUB WHERE PID=" + FunctionClassObj.StringToInt(txtPid.Text));
                dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
                dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
                dtTemp.Columns["Field_Length"].DefaultValue = "0";
                dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
                dtTemp.Columns["Control_Width"].DefaultValue = "0";
                dtTemp.Columns["Control_Lines"].DefaultValue = "1";
                dtTemp.Columns["Allow_Null"].DefaultValue = "True";
                dtTemp.Columns["Old_Field_Name"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Type"].DefaultValue = String.Empty;
                dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
                dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
                dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
                // The loaded and working sub-master definitions start as one instance, like the
                // other field tables.
                ViewState["Old_Master_Table_Sub"] = dtTemp;
                ViewState["Master_Table_Sub"] = dtTemp;
                gvSubMaster.DataSource = dtTemp;
                gvSubMaster.DataBind();
            }
            else
                ClearData();
            // This runs after both the load and the clear, but it is skipped when an exception
            // jumps to the catch.
            BindExternalLinks();
        }
        catch (Exception ex)
        {
            // Every failure above, from a bad flag conversion to a query error, is passed to
            // DisplayMessage with its message and stack trace. Controls already filled keep their
            // new values, and the rest keep their earlier ones.
            DisplayMessage(ex.Message + " " + ex.StackTrace);
        }
    }
}
