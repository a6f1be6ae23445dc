/*
 * Resets the page's editing form by clearing or defaulting every input, rebinding two drop-downs
 * from rows with Pid 0, and reloading each editable grid with the rows its query returns. The grid
 * tables come from queries filtered on Pid = -1 or Pid = 0 and are stored in ViewState, so they
 * survive postbacks, as well as bound to their grids. The class fields dtTemp, dtSMS and dtEmail
 * are overwritten along the way, so after this method runs they hold the last tables loaded here.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

public partial class cp_ProcessCreation : MyDataPage
{
    /// <summary>
    /// Order matters here: each drop-down is rebound before its SelectedIndex is set to 0, so the
    /// first item of the new list is the one selected.
    /// </summary>
    public override void ClearData()
    {
        // Lists call statuses whose Pid is 0, using Call_Status for both columns passed to
        // BindDropDown.
        FunctionClassObj.BindDropDown(ref Default_Disposition, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid = 0 ORDER BY CallStatus.Call_Status");
        Process_Prefix_To_Dial.Text = Authentication_String.Text = Schedule_Authentication_String.Text = string.Empty;
        WhatsApp_API.Text = txtFontSize.Text = txtPid.Text = txtProcessName.Text = Save_URL.Text = Save_Script.Text = ""; Refresh_Interval.Text = txtMasterColumns.Text = txtLogColumns.Text = Popup_Length.Text = string.Empty;
        Evvatra_Pass.Text = Evvatra_User.Text = Zendesk_URL.Text = Zendesk_UserName.Text = Zendesk_Password.Text = Campaign_Dashboard_Refresh_Interval.Text = string.Empty;
        // These counters reset to "0" rather than empty, and the back colour resets to the hex
        // value FFFFFF (white).
        Agent_CallLog_Report_Days.Text = Call_back_Interval_Time.Text = Callback_Popup_Time.Text = "0"; Software_BackColor.Text = "FFFFFF";
        // Fields whose Control_Type is 'I-Frame' are left out, so they can't be chosen as the
        // primary key.
        FunctionClassObj.BindDropDown(ref Primary_Key_Field, "SELECT Field_Description,Field_Name FROM Process_Master WHERE Control_Type <> 'I-Frame' AND Pid = 0 ORDER BY Field_Name");
        Agent_Dashboard_Script.SelectedIndex = ddlScript.SelectedIndex = Default_Disposition.SelectedIndex = Context_Value.SelectedIndex = Primary_Key_Field.SelectedIndex = 0;
        Process_Status.SelectedIndex = Heading_Text_Align.SelectedIndex = 0;
        Save_next_On_auto_Save.Checked = Stop_Call_Back.Checked = IsBackend.Checked = Dial_Randomly.Checked = chkEnableCallStatus.Checked = chkManulDialing.Checked = chkAgentDialing.Checked = Auto_Assign_Email.Checked = Hide_Phone_No.Checked = false;
        Enable_Last_Campaign_Save.Checked = Allow_Agent_Transfer.Checked = chkCallback_AgentMapping.Checked = chkCallback_FromAnyCampaign.Checked = Edit_PhoneNo.Checked = Enable_Attachment_Master.Checked = false;
        Agent_Can_Delete_Attachment.Checked = Dial_AlternateNo.Checked = IsBranch_Mandatory.Checked = IsMulti_ACD_Login.Checked = Duplicate_No_In_Process.Checked = Allow_Set_DNC.Checked = Allow_Call_Transfer.Checked = false;
        Enable_ATransfer.Checked = Mask_Email_Id.Checked = Check_DNC.Checked = Call_Log_Report_Only_Excel.Checked = Maintain_Calling_Batch.Checked = Open_Details_On_Ring.Checked = Agent_Play_Recording.Checked = false;
        // Unlike the flags above, these checkboxes default to checked on a cleared form.
        Allow_Set_Callback.Checked = Duplicate_no_in_file.Checked = Duplicate_No_In_Campaign.Checked = No_Callback_On_Manual.Checked = Allow_Edit_Once_Only.Checked = Disable_Dial_Pad.Checked 
            = Use_Evvatra.Checked = Enable_Show_Detail.Checked = Allow_Agent_View_Queue_Status.Checked = Allow_Callback_Reshedule.Checked = Hide_Branch_At_Agent.Checked = Allow_NewLead_Button.Checked = Save_Email_To_TMS.Checked = true;
        Dial_Option.SelectedValue = "Default";
        // The Pid = -1 filter fetches the CallStatus columns along with only the rows that carry
        // that Pid; Map_To_Agent is wrapped in ISNULL so null values come back as 0.
        dtTemp = FunctionClassObj.GetData("SELECT ISNULL(Map_To_Agent,0)Map_To_Agent,Call_Status,Email_Id,Back_Color,User_selectable,Agent_Selectable,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,SetCallbackNotRequired,No_Did_SMS FROM CallStatus WHERE Pid = -1");
        // The same DataTable is put in ViewState and bound, so the grid and the stored copy start
        // out identical.
        ViewState["CallStatus"] = dtTemp; gvCallStatus.DataSource = dtTemp; gvCallStatus.DataBind();
        dtTemp = FunctionClassObj.GetData("SELECT HangupCause_Code,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,Total_Mins FROM Process_HangupCause WHERE Process_Id = 0");
        ViewState["Process_HangupCause"] = dtTemp; gvProcessHangupCause.DataSource = dtTemp; gvProcessHangupCause.DataBind();
        dtTemp = FunctionClassObj.GetData("SELECT Group_Name,Combobox_Values,Validation_Value,Default_Open,Field_Name,Field_Length,Is_Compulsory,Show_heading,No_Of_Column  FROM GroupName WHERE Pid = -1");
        gvGroupName.DataSource = dtTemp; gvGroupName.DataBind(); ViewState["GroupName"] = dtTemp;
        
        // Field_Name, Field_Type, Field_Length and Decimal_Length are selected a second time under
        // Old_ names, so each row carries a second copy of those values next to the editable ones.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Master.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Process_Master WHERE Pid = -1");
        // DefaultValue only fills rows created later from this table, for example through NewRow,
        // and not rows already loaded. A new row would get Field_Type "Varchar", Control_Type
        // "Text Box" and Control_Lines "1". String values such as "0" or "True" are converted to
        // each column's data type when assigned.
        dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
        dtTemp.Columns["Call_Status"].DefaultValue = "0";
        dtTemp.Columns["Group_Name"].DefaultValue = "0";
        dtTemp.Columns["Group_Value"].DefaultValue = string.Empty;
        dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
        dtTemp.Columns["Field_Length"].DefaultValue = "0";
        dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
        dtTemp.Columns["Control_Width"].DefaultValue = "0";
        dtTemp.Columns["Control_Lines"].DefaultValue = "1";
        dtTemp.Columns["Allow_Null"].DefaultValue = "True";
        dtTemp.Columns["Agent_Editable"].DefaultValue = "True";
        dtTemp.Columns["User_Editable"].DefaultValue = "True";
        dtTemp.Columns["Show_In_CallTrail"].DefaultValue = "False";
        dtTemp.Columns["Send_By_Email"].DefaultValue = "False";
        dtTemp.Columns["Unique_Field"].DefaultValue = "False";
        dtTemp.Columns["Allow_Filter"].DefaultValue = "False"; 
        dtTemp.Columns["Old_Field_Name"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Type"].DefaultValue = string.Empty;
        // The Old_ length columns take the number 0 rather than the string "0" used for the
        // current length columns.
        dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
        dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
        dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
        dtTemp.Columns["Add_In_Wave_File"].DefaultValue = "False";
        dtTemp.Columns["Show_In_TMS"].DefaultValue = "False";
        dtTemp.Columns["Show_in_Callback"].DefaultValue = "False";
        ViewState["Master_Table"] = dtTemp; gvDetails.DataSource = dtTemp; gvDetails.DataBind();
    
        // The Process_Log defaults differ from the Process_Master ones: this set adds
        // Show_In_Disposition and has no Group_Value, Unique_Field, Allow_Filter, Add_In_Wave_File
        // or Show_In_TMS defaults.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Log.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Process_Log WHERE Pid = -1");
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
        dtTemp.Columns["Old_Field_Name"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Type"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
        dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
        dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
        dtTemp.Columns["Show_in_Callback"].DefaultValue = "False";
        ViewState["Log_Table"] = dtTemp; gvLogTable.DataSource = dtTemp; gvLogTable.DataBind();

        // Loads the Pid = 0 log fields in Order_No order, with the same defaults plus
        // Allow_Filter, and replaces the Log_Table entry and grid binding made above.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Log.*,Field_Name Old_Field_Name,Field_Type Old_Field_Type,Field_Length Old_Field_Length,Decimal_Length Old_Decimal_Length FROM Process_Log WHERE Pid = 0 ORDER BY Order_No");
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
        dtTemp.Columns["Old_Field_Name"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Type"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
        dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
        dtTemp.Columns["By_Other_DB"].DefaultValue = "False";
        dtTemp.Columns["Allow_Filter"].DefaultValue = "False";  
        // Both ViewState keys receive the same DataTable instance, so at this point Old_Log_Table
        // and Log_Table hold identical rows.
        ViewState["Old_Log_Table"] = dtTemp;
        ViewState["Log_Table"] = dtTemp; gvLogTable.DataSource = dtTemp; gvLogTable.DataBind();

        // The link table is only kept in ViewState; no grid is bound to it here.
        dtTemp = FunctionClassObj.GetData("SELECT Link_Desc,Link_Url FROM External_Link WHERE Pid = -1");
        ViewState["dtLink"] = dtTemp;
        // An empty string is an empty sequence, so both grids render with no rows until a table
        // with rows is bound below.
        gvEmail.DataSource = ""; gvEmail.DataBind();
        gvDetails1.DataSource = ""; gvDetails1.DataBind();
        FillGrid();
        // The chained assignment stores the SMS table in both the dtSMS field and
        // ViewState["dtSMS"].
        ViewState["dtSMS"] = dtSMS = FunctionClassObj.GetData("SELECT Call_Status,Template_Id,Other_No,Send_To_Client,Send_To_Branch,Default_No_field,Other_Field,Other_Field_Value,Can_Admin_Send_SMS,SendMsg_From FROM SMS_Disposition WHERE Pid = -1");

        // The grid is rebound only when rows came back; with zero rows it keeps the empty binding
        // from the string data source above.
        if (dtSMS.Rows.Count > 0)
        {
            gvDetails1.DataSource = dtSMS;
            gvDetails1.DataBind();
        }
        // Same pattern as the SMS table: the email table goes into both the dtEmail field and
        // ViewState["dtEmail"].
        ViewState["dtEmail"] = dtEmail = FunctionClassObj.GetData("SELECT Call_Status,Account_Id,Email_Template_Id,Other_Email,Send_To_Client,Default_Email_field,Send_To_Branch,Other_Field,Other_Field_Value,Can_Admin_Send_Email FROM Email_Disposition WHERE Pid = -1");

        // With zero rows, gvEmail keeps the empty binding made earlier in this method.
        if (dtEmail.Rows.Count > 0)
        {
            gvEmail.DataSource = dtEmail;
            gvEmail.DataBind();
        }

        // The column list is explicit here, with Old_ aliases for the name, type and length
        // columns. Unlike the master and log tables, no Call_Status, Group_Name or editability
        // defaults are set below.
        dtTemp = FunctionClassObj.GetData("SELECT Order_No,Field_Description,Field_Name,Field_Name Old_Field_Name,Field_Type, Field_Type Old_Field_Type,Field_Length,Field_Length Old_Field_Length,Decimal_Length,Decimal_Length Old_Decimal_Length,Control_Type, Control_Width, Control_Lines, Combo_Value, By_Other_DB, Java_Script, Allow_Null FROM Process_MASTER_SUB WHERE PID=-1");
        dtTemp.Columns["Field_Type"].DefaultValue = "Varchar";
        dtTemp.Columns["Control_Type"].DefaultValue = "Text Box";
        dtTemp.Columns["Field_Length"].DefaultValue = "0";
        dtTemp.Columns["Decimal_Length"].DefaultValue = "0";
        dtTemp.Columns["Control_Width"].DefaultValue = "0";
        dtTemp.Columns["Control_Lines"].DefaultValue = "1";
        dtTemp.Columns["Allow_Null"].DefaultValue = "True";
        // New rows get an empty Old_Field_Name and zero Old_ lengths, which sets them apart from
        // loaded rows, whose Old_ values were copied from the real columns by the query.
        dtTemp.Columns["Old_Field_Name"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Type"].DefaultValue = string.Empty;
        dtTemp.Columns["Old_Field_Length"].DefaultValue = 0;
        dtTemp.Columns["Old_Decimal_Length"].DefaultValue = 0;
        dtTemp.Columns["By_Other_DB"].DefaultValue = "False"; 
        // As with the log table, the same instance goes under both keys, so the Old_ and current
        // sub-master tables start out equal.
        ViewState["Old_Master_Table_Sub"] = dtTemp;
        ViewState["Master_Table_Sub"] = dtTemp; gvSubMaster.DataSource = dtTemp; gvSubMaster.DataBind();
    }
}
