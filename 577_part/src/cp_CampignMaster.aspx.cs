/*
 * Backs an ASP.NET Web Forms page that browses, searches, adds, edits and deletes rows of the
 * Campaign_Master table, along with each campaign's two disposition lists. Page_Load rebuilds the
 * row query on every request from the session's process and campaign id lists. On first load it
 * also fills the dropdowns and shows one record. Button handlers route commands to MyRefresh,
 * which validates with SaveCheck and writes rows with SQL text built from the form controls.
 * Hidden labels carry mode, position, row id and rights between postbacks. The two disposition
 * tables live in session state and are merged back from their grids before each save.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data;

/// <summary>
/// Form code for a single campaign record. TableName, TableQuery, TableOrderBy, dtMain, dtTemp,
/// currentPosition, rowId, GetData and FunctionClassObj are not declared here, so they come from
/// MyDataPage. This class sets the table settings and overrides DisplayData, ClearData and
/// MyRefresh.
/// </summary>
public class cp_CampignMaster : MyDataPage
{
    /// <summary>
    /// Control fields bound to the page markup by ID. The handlers below read and write them
    /// directly, and several hidden labels further down double as state kept across postbacks.
    /// </summary>
    protected ImageButton imgBtnAdd;
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected ImageButton imgBtnDelete;
    protected ImageButton imgBtnFirst;
    protected ImageButton imgBtnPrevious;
    protected ImageButton imgBtnNext;
    protected ImageButton imgBtnLast;
    protected ImageButton ImageButton1;
    protected AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    protected DropDownList ddSearch;
    protected DropDownList Search_Opr1;
    protected TextBox txtSearch;
    protected RadioButtonList RadioButtonList1;
    protected DropDownList ddSearch1;
    protected DropDownList Search_Opr2;
    protected TextBox txtSearch1;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected Button BtnSearch;
    protected Panel Panel2;
    protected UpdatePanel UpdatePanel1;
    protected DropDownList Search_Campaign_Name;
    protected Label Label11;
    protected Label lblCampignId;
    protected TextBox txtCampaignName;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected DropDownList ddlProcessName;
    protected HyperLink ExternalLinkProcessName;
    protected CompareValidator CompareValidator3;
    protected DropDownList ddlType;
    protected CompareValidator CompareValidator4;
    protected TextBox ACD_Code;
    protected TextBox txtStartDate;
    protected AjaxControlToolkit.CalendarExtender txtStartDate_CalendarExtender;
    protected CompareValidator CompareValidator2;
    protected TextBox txtEndDate;
    protected AjaxControlToolkit.CalendarExtender txtEndDate_CalendarExtender;
    protected CompareValidator CompareValidator1;
    protected DropDownList From_Hrs;
    protected DropDownList From_MM;
    protected DropDownList To_Hr;
    protected DropDownList To_Mm;
    protected TextBox Max_Dial_Time;
    protected TextBox Max_Call_Time;
    protected TextBox Pacing;
    protected RangeValidator RangeValidator1;
    protected TextBox Dynamic_Pacing;
    protected TextBox Abandoned_Call_Per;
    protected DropDownList Dynamic_Pacing_Time;
    protected TextBox txtWrapUpTime;
    protected TextBox Prifix_To_Dial;
    protected TextBox Prifix_To_Dial_Other;
    protected Label lblIVRNo;
    protected TextBox IVR_No;
    protected Label lblIVRCall;
    protected TextBox IVR_Calls;
    protected TextBox Campaign_Color;
    protected Button Button1;
    protected TextBox Call_Log_Count;
    protected TextBox Caller_Id;
    protected TextBox DID_No;
    protected DropDownList Campaign_Script;
    protected HyperLink ExternalLinkCampaignScript;
    protected DropDownList Group_Id;
    protected TextBox Idle_Threshold_Time;
    protected TextBox Wrapup_Threshold_Time;
    protected TextBox Break_Threshold_Time;
    protected TextBox Incoming_Threshold_Time;
    protected TextBox Outgoing_Threshold_Time;
    protected TextBox agent_cont;
    protected TextBox Calling_Delay_Time;
    protected DropDownList Context_Value;
    protected TextBox SMS_API;
    protected TextBox WhatsApp_API;
    protected TextBox Custom_URL;
    protected CheckBox Open_Customize_URL_Only;
    protected CheckBox Prevent_CallWaiting;
    protected GridView gvDisposition0;
    protected LinkButton LinkButtonAddLink0;
    protected AjaxControlToolkit.ColorPickerExtender ColorPickerExtender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender5;
    protected GridView gvDisposition;
    protected LinkButton LinkButtonAddLink;
    protected RadioButtonList Dial_Mode;
    protected CheckBox chkStatus;
    protected CheckBox chkDefaultCampaign;
    protected CheckBox Enable_Dial;
    protected CheckBox chkAgentMapping;
    protected CheckBox chkAllow_c_Transfer;
    protected CheckBox Retain_Callback;
    protected CheckBox Call_Log_Any_Campaign;
    protected CheckBox Call_Log_Active_File;
    protected CheckBox AMD;
    protected CheckBox Manual_Mode_On;
    protected CheckBox Set_AutoCallback_On_Incoming_Call;
    protected CheckBox Old_Autocallback;
    protected CheckBox Dont_Dial_Agent_On_Call;
    protected CheckBox SIP_Auto_Answer;
    protected CheckBox Dial_On_Idle;
    protected CheckBox Hangup_before_SaveNext;
    protected CheckBox Enable_Dynamic_Pacing;
    protected CheckBox Calling_From_Server;
    protected CheckBox Allow_DND_On_Softphone;
    protected CheckBox Check_Cb_on_Pd_Mode;
    protected CheckBox Disable_Hangup;
    /// <summary>
    /// lblCurrentPosition, lblRowId and lblMode carry the navigation position, the loaded row's
    /// row_id and the edit mode ("", "Add" or "Edit") across postbacks. The three rights labels
    /// hold the text "False" when the matching action is denied, and MyRefresh compares against
    /// that text.
    /// </summary>
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel3;
    protected UpdateProgress UpdateProgress1;
    protected HiddenField HiddenField1;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected ImageButton ImageButton11;
    protected Label Label2;
    protected Label Label5;
    protected TextBox Admin_Password;
    protected Button btnOk;
    protected Button btnCancel;
    protected HtmlGenericControl confirm;

    /// <summary>
    /// Typed view of the master page, so DisplayError, DisplayMessage and registerpostback can be
    /// called directly. The cast throws if the page is ever given a master of another type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The table settings and TableQuery are rebuilt on every request, before any handler runs,
        // so each postback sees the current session id lists.
        TableName = "Campaign_Master";
        TableOrderBy = "Campaign_Name";
        // Admin sees every campaign in its processes, while any other user is further limited to
        // the ids in Session["UserCampaignId"]. Both lists are pasted into IN (...) as
        // comma-separated text, and only campaigns whose process has Process_Status = 1 appear.
        // row_no numbers the rows by Campaign_Name and is what the post-save lookup uses. row_id
        // is the timestamp column converted to int.
        if (Convert.ToString(Session["UserName"]) == "admin")
        {
            TableQuery = "SELECT Campaign_Master.*,Convert(Int, Campaign_Master.time_stamp) AS row_id, row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + " JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Process.Process_Status = 1 AND Campaign_Master.Process_Id IN (" + Convert.ToString(Session["UserProcessId"]) + ")";
        }
        else
        {
            TableQuery = "SELECT Campaign_Master.*,Convert(Int, Campaign_Master.time_stamp) AS row_id, row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + " JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Process.Process_Status = 1 AND Campaign_Master.Process_Id IN (" + Convert.ToString(Session["UserProcessId"]) + ") AND Campaign_Master.Campaign_Id IN(" + Convert.ToString(Session["UserCampaignId"]) + ")";
        }

        // Restores the position from the hidden label on every request. The label must always hold
        // an integer string, because Convert.ToInt32 throws on blank text; that is why the delete
        // paths reset it to "0".
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Fills the three rights labels for this page name and user once per visit; later
            // postbacks keep the label values through view state.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            if (Convert.ToString(Session["UserName"]) == "admin")
            {
                // The quick-pick dropdown shows entries as "Name (Process)". Admin gets every
                // campaign regardless of process status, and other users get only the ids in their
                // session list.
                FunctionClassObj.BindDropDown(ref Search_Campaign_Name, "SELECT Campaign_Id,Campaign_Name + ' ('+ process_name +')' FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.pid ORDER BY 2");
            }
            else
            {
                FunctionClassObj.BindDropDown(ref Search_Campaign_Name, "SELECT Campaign_Id,Campaign_Name + ' ('+ process_name +')' FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.pid WHERE Campaign_Id IN (" + Convert.ToString(Session["UserCampaignId"]) + ") ORDER BY 2");
            }

            FunctionClassObj.BindDropDown(ref Campaign_Script, "SELECT Script_Id,Script_Name FROM Script_Master ORDER BY Script_Name");
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM TrunkGroup_Master ORDER BY Group_Name");
            FunctionClassObj.BindDropDown(ref Context_Value, "SELECT Context_Desc,Context_Name FROM Context_Master ORDER BY Context_Name");
            // An Id query string opens that campaign directly, after the value passes through
            // StringToInt. Without it, the parameterless GetData overload is used.
            if (Request.QueryString["Id"] != null)
                GetData("Campaign_Id", FunctionClassObj.StringToInt(Request.QueryString["Id"].ToString()).ToString());
            else
                GetData();
            DisplayData();
            // An empty result leaves the mode blank, which ButtonEnableDisable turns into the
            // state where only Add is enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }

            TextBox Txt = IVR_No;
            TextBox Txt1 = IVR_Calls;
            Label lbl = lblIVRCall;
            Label lbl1 = lblIVRNo;
            // The IVR number and call controls are shown only when the Company_Setup flag, after
            // passing through EncryptString, reads "true" in any letter case. Otherwise all four
            // controls stay hidden.
            bool b = Convert.ToInt32(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT IVRBlasting_On FROM Company_Setup")).ToLower() == "true" ? 1 : 0) == 1;
            lbl1.Visible = b;
            Txt.Visible = Txt1.Visible = lbl.Visible = b;
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        // Both export buttons are handed to the master page on every request, not just the first.
        // Then the button states are recomputed from lblMode.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Copies row 0 of dtMain into the controls, reloads both disposition tables into session and
    /// their grids, and applies the Inbound rules. An exception, such as Convert.ToBoolean meeting
    /// a DBNull column, stops the copy part-way and is shown as an error. BindExternalLinks still
    /// runs afterwards because it sits outside the try.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                lblCampignId.Text = dtMain.Rows[0]["Campaign_Id"].ToString();
                Campaign_Color.Text = dtMain.Rows[0]["Campaign_Color"].ToString();
                // The colour is stored without its leading '#', so one is added before HexToColor
                // parses it. SaveCheck writes FFFFFF when the text is blank, so a saved row always
                // has a colour to parse.
                Button1.BackColor = FunctionClassObj.HexToColor("#" + Campaign_Color.Text);
                ACD_Code.Text = dtMain.Rows[0]["ACD_Code"].ToString();
                txtCampaignName.Text = dtMain.Rows[0]["Campaign_Name"].ToString();
                Call_Log_Count.Text = FunctionClassObj.StringToInt(dtMain.Rows[0]["Call_Log_Count"].ToString()).ToString();
                FunctionClassObj.SelectValue(ref Call_Log_Any_Campaign, dtMain.Rows[0]["Call_Log_Any_Campaign"].ToString());
                ddlProcessName.SelectedValue = dtMain.Rows[0]["Process_id"].ToString();
                ddlType.SelectedValue = dtMain.Rows[0]["Type"].ToString();
                txtStartDate.Text = FunctionClassObj.DateToMDYDate(dtMain.Rows[0]["StartDate"].ToString());
                txtEndDate.Text = FunctionClassObj.DateToMDYDate(dtMain.Rows[0]["EndDate"].ToString());
                // From_Hrs and To_Hrs are stored as time strings. TimeToHr and TimeToMM split each
                // one into its hour and minute dropdowns, and Save rebuilds them as "HH:MM:00".
                FunctionClassObj.SelectValue(ref From_Hrs, FunctionClassObj.TimeToHr(dtMain.Rows[0]["From_Hrs"].ToString()));
                FunctionClassObj.SelectValue(ref From_MM, FunctionClassObj.TimeToMM(dtMain.Rows[0]["From_Hrs"].ToString()));
                FunctionClassObj.SelectValue(ref To_Hr, FunctionClassObj.TimeToHr(dtMain.Rows[0]["To_Hrs"].ToString()));
                FunctionClassObj.SelectValue(ref To_Mm, FunctionClassObj.TimeToMM(dtMain.Rows[0]["To_Hrs"].ToString()));
                chkAgentMapping.Checked = Convert.ToBoolean(dtMain.Rows[0]["Agent_Mapping"].ToString());
                chkStatus.Checked = Convert.ToBoolean(dtMain.Rows[0]["Status"].ToString());
                chkAllow_c_Transfer.Checked = Convert.ToBoolean(dtMain.Rows[0]["Allow_Camp_Transfer"].ToString());
                chkDefaultCampaign.Checked = Convert.ToBoolean(dtMain.Rows[0]["Default_Campaign"].ToString());
                Enable_Dial.Checked = Convert.ToBoolean(dtMain.Rows[0]["Enable_Dial"]);
                Retain_Callback.Checked = Convert.ToBoolean(dtMain.Rows[0]["Retain_Callback"]);
                Call_Log_Active_File.Checked = Convert.ToBoolean(dtMain.Rows[0]["Call_Log_Active_File"]);
                Dont_Dial_Agent_On_Call.Checked = Convert.ToBoolean(dtMain.Rows[0]["Dont_Dial_Agent_On_Call"]);
                SIP_Auto_Answer.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["SIP_Auto_Answer"]);
                FunctionClassObj.SelectValue(ref Manual_Mode_On, dtMain.Rows[0]["Manual_Mode_On"].ToString());
                FunctionClassObj.SelectValue(ref Set_AutoCallback_On_Incoming_Call, dtMain.Rows[0]["Set_AutoCallback_On_Incoming_Call"].ToString());
                FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
                Open_Customize_URL_Only.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Open_Customize_URL_Only"]);
                Calling_From_Server.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Calling_From_Server"]);
                Pacing.Text = dtMain.Rows[0]["Pacing"].ToString();
                txtWrapUpTime.Text = dtMain.Rows[0]["Wrap_Up_Time"].ToString();
                IVR_No.Text = dtMain.Rows[0]["IVR_No"].ToString();
                IVR_Calls.Text = dtMain.Rows[0]["IVR_Calls"].ToString();
                Prifix_To_Dial.Text = dtMain.Rows[0]["Prifix_To_Dial"].ToString();
                Prifix_To_Dial_Other.Text = dtMain.Rows[0]["Prifix_To_Dial_Other"].ToString();
                Custom_URL.Text = dtMain.Rows[0]["Custom_URL"].ToString();                            
                // A blank Dial_Mode selects the "None" item, the same default ClearData uses.
                if (dtMain.Rows[0]["Dial_Mode"].ToString() != String.Empty && dtMain.Rows[0]["Dial_Mode"].ToString() != null)
                {
                    Dial_Mode.SelectedValue = dtMain.Rows[0]["Dial_Mode"].ToString();
                }
                else
                {
                    Dial_Mode.SelectedValue = "None";
                }
                FunctionClassObj.SelectValue(ref AMD, dtMain.Rows[0]["AMD"].ToString());
                Max_Call_Time.Text = dtMain.Rows[0]["Max_Call_Time"].ToString();
                Max_Dial_Time.Text = dtMain.Rows[0]["Max_Dial_Time"].ToString();
                Idle_Threshold_Time.Text = dtMain.Rows[0]["Idle_Threshold_Time"].ToString();
                Break_Threshold_Time.Text = dtMain.Rows[0]["Break_Threshold_Time"].ToString();
                Outgoing_Threshold_Time.Text = dtMain.Rows[0]["Outgoing_Threshold_Time"].ToString();
                Wrapup_Threshold_Time.Text = dtMain.Rows[0]["Wrapup_Threshold_Time"].ToString();
                Incoming_Threshold_Time.Text = dtMain.Rows[0]["Incoming_Threshold_Time"].ToString();
                FunctionClassObj.SelectValue(ref Context_Value, dtMain.Rows[0]["Campaign_Context"].ToString());
                Caller_Id.Text = dtMain.Rows[0]["CallerId"].ToString();
                DID_No.Text = dtMain.Rows[0]["DID_No"].ToString();               
                FunctionClassObj.SelectValue(ref Campaign_Script, dtMain.Rows[0]["Campaign_Script_Id"].ToString());
                agent_cont.Text = dtMain.Rows[0]["Campaign_Context_Agent"].ToString();
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
                // Both disposition lists go into session as well as into their grids. Grid edits
                // are merged back into these session tables, and SaveCallingDisposition and
                // SaveCampaignDisposition write from them. The RowDataBound handlers read dtTemp
                // by row index, so dtTemp must be the table just bound when DataBind runs.
                Session["Disposition"] = dtTemp = FunctionClassObj.GetData("SELECT callstatus FROM Campaign_Disposition WHERE Campaign_Id = " + lblCampignId.Text);
                gvDisposition.DataSource = dtTemp;
                gvDisposition.DataBind();

                Session["DispositionMaster"] = dtTemp = FunctionClassObj.GetData("SELECT Disposition FROM Campaign_Disposition_Master WHERE Campaign_Id = " + lblCampignId.Text);
                gvDisposition0.DataSource = dtTemp;
                gvDisposition0.DataBind();
                Dial_On_Idle.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Dial_On_Idle"].ToString());
                Prevent_CallWaiting.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Prevent_CallWaiting"]);
                Calling_Delay_Time.Text = dtMain.Rows[0]["Calling_Delay_Time"].ToString();
                Hangup_before_SaveNext.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Hangup_before_SaveNext"]);
                Dynamic_Pacing.Text = dtMain.Rows[0]["Dynamic_Pacing"].ToString();
                FunctionClassObj.SelectValue(ref Dynamic_Pacing_Time, dtMain.Rows[0]["Dynamic_Pacing_Time"].ToString());
                Abandoned_Call_Per.Text = dtMain.Rows[0]["Abandon_Call_Per"].ToString();
                Enable_Dynamic_Pacing.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Enable_Dynamic_Pacing"]);
                Allow_DND_On_Softphone.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Allow_DND_On_Softphone"]);
                Check_Cb_on_Pd_Mode.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Check_Cb_on_Pd_Mode"].ToString());
                Disable_Hangup.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Disable_Hangup"].ToString());
                WhatsApp_API.Text = dtMain.Rows[0]["cWhatsApp_API"].ToString();
                SMS_API.Text = dtMain.Rows[0]["SMS_API"].ToString();
                // Inbound campaigns force Dial_Mode to "None", lock it, and hide the
                // calling-disposition add link and two checkboxes. ddlType_SelectedIndexChanged
                // applies the same rule live, and there it also covers IVR.
                if (dtMain.Rows[0]["Type"].ToString() == "Inbound")
                {
                    Dial_Mode.SelectedValue = "None";
                    Dial_Mode.Enabled = false;
                    LinkButtonAddLink.Visible = chkAllow_c_Transfer.Visible = chkAgentMapping.Visible = false;
                }
                else
                {
                    Dial_Mode.Enabled = true;
                    LinkButtonAddLink.Visible = chkAllow_c_Transfer.Visible = chkAgentMapping.Visible = true;
                }
            }
            else
            {
                ClearData();
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
        BindExternalLinks();
    }

    /// <summary>
    /// Resets the form to new-record defaults. Most text goes blank; wrap-up, calling delay and
    /// both IVR fields become "0"; Call_Log_Count becomes "10". Calling_From_Server,
    /// Enable_Dynamic_Pacing and Call_Log_Any_Campaign are checked, Dial_Mode is "None", and each
    /// listed dropdown moves to index 0. Errors are shown, and the edit links are refreshed either
    /// way.
    /// </summary>
    public override void ClearData()
    {
        try
        {
            Calling_Delay_Time.Text = txtWrapUpTime.Text = "0";
            lblCampignId.Text = "";
            WhatsApp_API.Text = SMS_API.Text = agent_cont.Text = ACD_Code.Text = Pacing.Text = Prifix_To_Dial.Text = txtCampaignName.Text = txtStartDate.Text = string.Empty;
            txtEndDate.Text = Prifix_To_Dial_Other.Text = Caller_Id.Text = Custom_URL.Text = DID_No.Text = Idle_Threshold_Time.Text = Break_Threshold_Time.Text = Outgoing_Threshold_Time.Text = Wrapup_Threshold_Time.Text = Incoming_Threshold_Time.Text = string.Empty;
            Context_Value.SelectedIndex = ddlProcessName.SelectedIndex = ddlType.SelectedIndex = Group_Id.SelectedIndex = 0;
            Campaign_Script.SelectedIndex = 0;
            Dial_On_Idle.Checked = chkAllow_c_Transfer.Checked = chkStatus.Checked = chkAgentMapping.Checked = chkDefaultCampaign.Checked = false;
            Hangup_before_SaveNext.Checked = Enable_Dial.Checked = Retain_Callback.Checked = Call_Log_Active_File.Checked = Manual_Mode_On.Checked = false;
            Set_AutoCallback_On_Incoming_Call.Checked = Dont_Dial_Agent_On_Call.Checked = Open_Customize_URL_Only.Checked = Check_Cb_on_Pd_Mode.Checked = Allow_DND_On_Softphone.Checked = Prevent_CallWaiting.Checked = SIP_Auto_Answer.Checked = false;
            Dial_Mode.SelectedValue = "None";
            Call_Log_Count.Text = "10";
            Calling_From_Server.Checked = Enable_Dynamic_Pacing.Checked = Call_Log_Any_Campaign.Checked = true;
            // Campaign_Id = -1 matches no campaign, so these queries return empty tables that
            // still have the right column. This gives the grids and the add-row handlers a schema
            // to work with.
            Session["Disposition"] = dtTemp = FunctionClassObj.GetData("SELECT callstatus FROM Campaign_Disposition WHERE Campaign_Id = -1");
            gvDisposition.DataSource = dtTemp;
            gvDisposition.DataBind();

            Session["DispositionMaster"] = dtTemp = FunctionClassObj.GetData("SELECT Disposition FROM Campaign_Disposition_Master WHERE Campaign_Id = -1");
            gvDisposition0.DataSource = dtTemp;
            gvDisposition0.DataBind();
            IVR_No.Text = IVR_Calls.Text = "0";
            Max_Call_Time.Text = Max_Dial_Time.Text = string.Empty;
            Dynamic_Pacing_Time.SelectedIndex = 0;
            Abandoned_Call_Per.Text = "";
            AMD.Checked = false;
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
        BindExternalLinks();
    }

    /// <summary>
    /// Handles the Add, Delete, Save, Cancel and navigation commands, then recomputes the button
    /// states from lblMode. An exception is caught and shown, and it also skips the final
    /// ButtonEnableDisable call, so the state set by Page_Load stands.
    /// </summary>
    public override void MyRefresh(string command)
    {
        try
        {
            switch (command)
            {
                case "Add":
                    // Rights are compared as the text "False". A denied Add calls cancel() and
                    // returns before the mode changes.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }
                    lblMode.Text = "Add";
                    txtCampaignName.Focus();
                    break;
                
                case "Delete":
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }

                    // Per-process tables are named from the selected process id; for example,
                    // process 7 gives Campaign_7_Mapping and Process_7_Log. If either table holds
                    // rows for this campaign, the normal delete stops and checkDeleteRights takes
                    // over. That ends in either the admin password popup or an error message.
                    Int32 camapaignmaCount = FunctionClassObj.ExecuteScalar("SELECT Count(SrNo) FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Campaign_Id = " + lblCampignId.Text);
                    if (camapaignmaCount > 0)
                    {
                        checkDeleteRights();
                        break;
                    }

                    Int32 progressLogcount = FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Process_" + ddlProcessName.SelectedValue + "_Log WHERE Campaign_Id = " + lblCampignId.Text);
                    if (progressLogcount > 0)
                    {
                        checkDeleteRights();
                        break;
                    }
                    
                    // Reached only when both counts were zero. rowId must be loaded from lblRowId
                    // before base.MyRefresh("Delete") runs the row delete.
                    FunctionClassObj.ExecuteCommand("DELETE Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Campaign_Id  = " + lblCampignId.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Process_" + ddlProcessName.SelectedValue + "_Log WHERE Campaign_Id  = " + lblCampignId.Text);
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("Campaign Name : " + txtCampaignName.Text + " Deleted.");
                    // When the last record is gone, the mode, row id and position labels are reset
                    // so that the next request's Convert.ToInt32 calls still read integers.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No record to delete.");
                    }
                    break;

                case "Save":
                    // Save does nothing when no mode is set, and SaveCheck runs before any write.
                    // SaveCheck also merges the campaign disposition grid into session and may
                    // rewrite Campaign_Color and Caller_Id.
                    if (lblMode.Text == "")
                        return;
                    if (!SaveCheck())
                        return;
                    if (lblMode.Text == "Add")
                    {
                        // The insert and the identity read run as one batch, and SELECT
                        // SCOPE_IDENTITY() returns the new Campaign_Id into lblCampignId. The two
                        // disposition saves, the session id list and the default-campaign update
                        // all depend on that id, so they must follow this line. Checkbox values
                        // concatenate as "True"/"False" and hours as "HH:MM:00". Quotes in free
                        // text are doubled or stripped. A "--Select--" script becomes "0" and a
                        // "--Select--" context becomes an empty string.
                        lblCampignId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Campaign_Name,Process_Id,StartDate,From_Hrs,EndDate,To_Hrs,Type,Agent_Mapping,Status,Dial_Mode,Allow_Camp_Transfer,Pacing,Default_Campaign,Wrap_Up_Time,ACD_Code,Campaign_Color,Enable_Dial,Retain_Callback,Prifix_To_Dial,Call_Log_Count,Call_Log_Any_Campaign,Call_Log_Active_File,Dont_Dial_Agent_On_Call,IVR_No,IVR_Calls,Prifix_To_Dial_Other,AMD,Max_Call_Time,Max_Dial_Time,CallerId,Custom_URL,Open_Customize_URL_Only,DID_No,Campaign_Script_Id,Manual_Mode_On,Set_AutoCallback_On_Incoming_Call,Group_Id,SIP_Auto_Answer,Idle_Threshold_Time,Break_Threshold_Time,Outgoing_Threshold_Time,Wrapup_Threshold_Time,Incoming_Threshold_Time,Campaign_Context,Dial_On_Idle,Prevent_CallWaiting,Calling_Delay_Time,Hangup_before_SaveNext,Abandon_Call_Per,Dynamic_Pacing_Time,Enable_Dynamic_Pacing,Dynamic_Pacing,Campaign_Context_agent, Calling_From_Server,Allow_DND_On_Softphone,Check_Cb_on_Pd_Mode,cWhatsApp_API,SMS_API,Disable_Hangup) VALUES('" + txtCampaignName.Text.Trim().Replace("'", "''") + "','" + ddlProcessName.SelectedValue + "','" + FunctionClassObj.ConvertMdy(txtStartDate.Text.Trim()) + "','" + From_Hrs.SelectedValue + ":" + From_MM.SelectedValue + ":00','" + FunctionClassObj.ConvertMdy(txtEndDate.Text.Trim()) + "','" + To_Hr.SelectedValue + ":" + To_Mm.SelectedValue + ":00','" + ddlType.SelectedValue + "','" + chkAgentMapping.Checked + "','" + chkStatus.Checked + "','" + Dial_Mode.SelectedValue + "','" + chkAllow_c_Transfer.Checked + "'," + FunctionClassObj.StringToDecimal(Pacing.Text) + ",'" + chkDefaultCampaign.Checked + "'," + FunctionClassObj.StringToInt(txtWrapUpTime.Text) + "," + FunctionClassObj.StringToInt(ACD_Code.Text.Trim()) + ",'" + Campaign_Color.Text.Replace("'", "") + "','" + Enable_Dial.Checked + "','" + Retain_Callback.Checked + "','" + Prifix_To_Dial.Text.Trim().Replace("'", "''") + "'," + FunctionClassObj.StringToInt(Call_Log_Count.Text) + ",'" + Call_Log_Any_Campaign.Checked + "','" + Call_Log_Active_File.Checked + "','" + Dont_Dial_Agent_On_Call.Checked + "'," + FunctionClassObj.StringToInt(IVR_No.Text.Trim()) + "," + FunctionClassObj.StringToInt(IVR_Calls.Text.Trim()) + ",'" + Prifix_To_Dial_Other.Text.Replace("'", "").Trim() + "','" + AMD.Checked + "'," + FunctionClassObj.StringToInt(Max_Call_Time.Text) + "," + FunctionClassObj.StringToInt(Max_Dial_Time.Text) + ",'" + Caller_Id.Text.Replace("'", "").Trim() + "','" + Custom_URL.Text.Replace("'", "").Trim() + "','" + Open_Customize_URL_Only.Checked + "','" + DID_No.Text.Replace("'", "").Trim() + "','" + (Campaign_Script.SelectedValue == "--Select--" ? "0" : Campaign_Script.SelectedValue) + "','" + Manual_Mode_On.Checked + "','" + Set_AutoCallback_On_Incoming_Call.Checked + "','" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "','" + SIP_Auto_Answer.Checked + "','" + FunctionClassObj.StringToInt(Idle_Threshold_Time.Text) + "','" + FunctionClassObj.StringToInt(Break_Threshold_Time.Text) + "','" + FunctionClassObj.StringToInt(Outgoing_Threshold_Time.Text) + "','" + FunctionClassObj.StringToInt(Wrapup_Threshold_Time.Text) + "','" + FunctionClassObj.StringToInt(Incoming_Threshold_Time.Text) + "','" + (Context_Value.SelectedValue == "--Select--" ? "" : Context_Value.SelectedValue) + "','" + Dial_On_Idle.Checked + "','" + Prevent_CallWaiting.Checked + "','" + FunctionClassObj.StringToInt(Calling_Delay_Time.Text) + "','" + Hangup_before_SaveNext.Checked + "','" + FunctionClassObj.StringToDecimal(Abandoned_Call_Per.Text) + "','" + FunctionClassObj.StringToInt(Dynamic_Pacing_Time.SelectedValue) + "','" + Enable_Dynamic_Pacing.Checked + "','" + FunctionClassObj.StringToDecimal(Pacing.Text) + "','" + agent_cont.Text.Replace("'", "''") + "','" + Calling_From_Server.Checked + "','" + Allow_DND_On_Softphone.Checked + "','" + Check_Cb_on_Pd_Mode.Checked + "','"+WhatsApp_API.Text.Trim().Replace("'","''")+ "','"+SMS_API.Text.Trim().Replace("'", "''")+ "','" + Disable_Hangup.Checked + "');SELECT SCOPE_IDENTITY()");
                        SaveCampaignDisposition();
                        SaveCallingDisposition();
                        AddUserLog("Campaign Name : " + txtCampaignName.Text + " Added.");
                        // Appends the new id to the session list, so the non-admin filter in later
                        // TableQuery builds and in searchRecords includes the new campaign.
                        Session["UserCampaignId"] += "," + lblCampignId.Text;
                    }
                    else
                    {
                        // Writes the same form fields to the existing row keyed by lblCampignId,
                        // then both disposition lists are rewritten from session.
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Campaign_Name = '" + txtCampaignName.Text.Trim().Replace("'", "''") + "',Process_Id = '" + ddlProcessName.SelectedValue + "', StartDate = '" + FunctionClassObj.ConvertMdy(txtStartDate.Text.Trim()) + "',From_Hrs = '" + From_Hrs.SelectedValue + ":" + From_MM.SelectedValue + ":00', EndDate = '" + FunctionClassObj.ConvertMdy(txtEndDate.Text.Trim()) + "',To_Hrs = '" + To_Hr.SelectedValue + ":" + To_Mm.SelectedValue + ":00', Type = '" +
                        ddlType.SelectedValue + "', Agent_Mapping = '" + chkAgentMapping.Checked + "',Status = '" +
                        chkStatus.Checked + "',Dial_Mode = '" + Dial_Mode.SelectedValue + "',Allow_Camp_Transfer = '" + chkAllow_c_Transfer.Checked + "',Pacing = " + FunctionClassObj.StringToDecimal(Pacing.Text) + ",Default_Campaign = '" + chkDefaultCampaign.Checked + "',Wrap_Up_Time = '" +
                        FunctionClassObj.StringToInt(txtWrapUpTime.Text) + "',ACD_Code = " + FunctionClassObj.StringToInt(ACD_Code.Text.Trim()) + ",Campaign_Color = '" + Campaign_Color.Text.Replace("'", "") + "',Enable_Dial = '" + Enable_Dial.Checked + "',Retain_Callback = '" +
                        Retain_Callback.Checked + "',Prifix_To_Dial ='" + Prifix_To_Dial.Text.Trim().Replace("'", "''") + "',Prifix_To_Dial_Other = '" + Prifix_To_Dial_Other.Text.Replace("'", "").Trim() +
                        "',Call_Log_Count = " + FunctionClassObj.StringToInt(Call_Log_Count.Text) + ",Call_Log_Any_Campaign = '" + Call_Log_Any_Campaign.Checked + "',Call_Log_Active_File = '" + Call_Log_Active_File.Checked + "',Dont_Dial_Agent_On_Call = '" + Dont_Dial_Agent_On_Call.Checked + "',IVR_No = " + FunctionClassObj.StringToInt(IVR_No.Text.Trim()) + ",IVR_Calls = " +
                        FunctionClassObj.StringToInt(IVR_Calls.Text.Trim()) + ",AMD = '" + AMD.Checked + "',Max_Call_Time = " + FunctionClassObj.StringToInt(Max_Call_Time.Text) + ",Max_Dial_Time = " + FunctionClassObj.StringToInt(Max_Dial_Time.Text) +
                        ",CallerId = '" + Caller_Id.Text.Replace("'", "").Trim() + "',Custom_URL = '" + Custom_URL.Text.Replace("'", "").Trim() + "',Open_Customize_URL_Only='" +
                        Open_Customize_URL_Only.Checked + "',DID_No = '" + DID_No.Text.Replace("'", "").Trim() + "',Campaign_Script_Id ='" + (Campaign_Script.SelectedValue == "--Select--" ? "0" : Campaign_Script.SelectedValue) + "',Idle_Threshold_Time='" + FunctionClassObj.StringToInt(Idle_Threshold_Time.Text) + "',Break_Threshold_Time='" + FunctionClassObj.StringToInt(Break_Threshold_Time.Text) + "',Outgoing_Threshold_Time='" + FunctionClassObj.StringToInt(Outgoing_Threshold_Time.Text) + "',Wrapup_Threshold_Time='" + FunctionClassObj.StringToInt(Wrapup_Threshold_Time.Text) + "',Incoming_Threshold_Time='" + FunctionClassObj.StringToInt(Incoming_Threshold_Time.Text) + "',Manual_Mode_On = '" + Manual_Mode_On.Checked + "',Set_AutoCallback_On_Incoming_Call = '" + Set_AutoCallback_On_Incoming_Call.Checked + "',Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "',SIP_Auto_Answer='" + SIP_Auto_Answer.Checked + "',Campaign_Context='" + (Context_Value.SelectedValue == "--Select--" ? "" : Context_Value.SelectedValue) + "',Dial_On_Idle='" + Dial_On_Idle.Checked + "',Prevent_CallWaiting='" + Prevent_CallWaiting.Checked + "',Calling_Delay_Time='" + FunctionClassObj.StringToInt(Calling_Delay_Time.Text) + "',Hangup_before_SaveNext='" + Hangup_before_SaveNext.Checked + "',Abandon_Call_Per='" + FunctionClassObj.StringToDecimal(Abandoned_Call_Per.Text) + "',Dynamic_Pacing_Time='" + FunctionClassObj.StringToInt(Dynamic_Pacing_Time.SelectedValue) + "',Enable_Dynamic_Pacing='" + Enable_Dynamic_Pacing.Checked + "',Campaign_Context_agent='" + agent_cont.Text.Replace("'", "''") + "',Calling_From_Server='" + Calling_From_Server.Checked + "',Allow_DND_On_Softphone='" + Allow_DND_On_Softphone.Checked + "',Check_Cb_on_Pd_Mode='" + Check_Cb_on_Pd_Mode.Checked + "',cWhatsApp_API='" + WhatsApp_API.Text.Replace("'", "''") + "',SMS_API='" + SMS_API.Text.Replace("'", "''") + "',Disable_Hangup='" + Disable_Hangup.Checked + "' WHERE Campaign_Id = " + lblCampignId.Text);
                        SaveCampaignDisposition();
                        SaveCallingDisposition();
                        AddUserLog("Campaign Name : " + txtCampaignName.Text + " Edited.");
                    }
                    // Runs after every save and covers the whole table: any ACD_Code of 0 becomes
                    // NULL, so 0 is never kept as a code.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET ACD_Code = NULL WHERE ACD_Code = 0");
                    // When this campaign is marked default, every other campaign in the same
                    // process has the flag cleared, leaving this one as the only default there.
                    if (chkDefaultCampaign.Checked)
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Default_Campaign = 0 WHERE Campaign_Id <> " + lblCampignId.Text + " AND Process_Id = " + ddlProcessName.SelectedValue + "");

                    Master.DisplayMessage("Record saved sucessfully!!");

                    // Finds the saved record's row_no in TableQuery by name, which SaveCheck keeps
                    // unique. The following GetData and DisplayData then show that record in Edit
                    // mode.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (" + TableQuery + ") as " + TableName + " WHERE Campaign_Name = '" + txtCampaignName.Text.Trim().Replace("'", "''") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                    break;

                case "Cancel":
                    // Cancel only resets the mode: Edit when records are loaded, blank otherwise.
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        lblMode.Text = "";
                    }
                    break;
                
                case "First":
                case "Next":
                case "Previous":
                case "Last":
                    // Navigation copies currentPosition into the hidden label, so the next
                    // postback starts from it.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
            }
            ButtonEnableDisable(lblMode.Text);
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
    }

    /// <summary>
    /// Replaces the campaign's Campaign_Disposition_Master rows with the session table. It deletes
    /// all existing rows, then inserts each row whose value is not "0", the value of the
    /// "--Select--" item, so rows left unchosen are dropped. Example: rows "Sale", "0", "Callback"
    /// insert two rows. It needs lblCampignId set and Session["DispositionMaster"] merged from
    /// gvDisposition0 first, which SaveCheck does.
    /// </summary>
    protected void SaveCampaignDisposition()
    {
        FunctionClassObj.ExecuteCommand("DELETE FROM Campaign_Disposition_Master WHERE Campaign_Id = " + lblCampignId.Text);
        dtTemp = (DataTable)Session["DispositionMaster"];
        for (Int32 i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (dtTemp.Rows[i][0].ToString() != "0")
                FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_Disposition_Master(Campaign_Id,Disposition) VALUES(" + FunctionClassObj.StringToInt(lblCampignId.Text) + ",'" + dtTemp.Rows[i][0].ToString().Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Same delete-then-insert rewrite for Campaign_Disposition, read from Session["Disposition"],
    /// which imgBtnSave_Click merges from gvDisposition before Save runs. Rows still holding "0"
    /// are skipped.
    /// </summary>
    protected void SaveCallingDisposition()
    {
        FunctionClassObj.ExecuteCommand("DELETE FROM Campaign_Disposition WHERE Campaign_Id = " + lblCampignId.Text);
        dtTemp = (DataTable)Session["Disposition"];
        for (Int32 i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (dtTemp.Rows[i][0].ToString() != "0")
                FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_Disposition(Campaign_Id,callstatus) values(" + FunctionClassObj.StringToInt(lblCampignId.Text) + ",'" + dtTemp.Rows[i][0].ToString().Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Validates the form in a fixed order and returns false at the first failure, after showing a
    /// message and focusing a field. Before any check it loads rowId, merges the gvDisposition0
    /// grid into session and turns a blank colour into FFFFFF; these steps take effect even when
    /// validation then fails.
    /// </summary>
    private Boolean SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        dtTemp = (DataTable)Session["DispositionMaster"];
        UpdateDtWithGridView(gvDisposition0, dtTemp);
        Session["DispositionMaster"] = dtTemp;
        if (string.IsNullOrEmpty(Campaign_Color.Text))
        {
            Campaign_Color.Text = "FFFFFF";
        }
        // Names must be unique across the whole table, not just the user's processes. In Edit mode
        // the record's own id is excluded.
        if (CheckExisting(TableName, "Campaign_Name = '" + txtCampaignName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, FunctionClassObj.StringToInt(lblCampignId.Text), "Campaign_Id"))
        {
            Master.DisplayError("Campaign Name already Exists");
            txtCampaignName.Focus();
            return false;
        }

        // Index 0 of the process list is rejected, so a process must be chosen.
        if (ddlProcessName.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process.");
            txtCampaignName.Focus();
            return false;
        }

        // DID numbers are checked for uniqueness only when one is entered.
        if (DID_No.Text != "" && CheckExisting(TableName, "DID_No = '" + DID_No.Text.Trim().Replace("'", "''") + "'", lblMode.Text, FunctionClassObj.StringToInt(lblCampignId.Text), "Campaign_Id"))
        {
            Master.DisplayError("Please check either DID No. is blank or already Exists");
            DID_No.Focus();
            return false;
        }

        //wrap up time validation
        int wrapuptime = FunctionClassObj.StringToInt(txtWrapUpTime.Text);
        // Wrap-up is accepted from 0 to 3600 inclusive: 0 and 3600 pass, while -1 and 3601 fail.
        if (wrapuptime < 0 || wrapuptime > 3600)
        {
            Master.DisplayError("WRAP up Time must be greater than 0 and less than 3600 ");
            txtWrapUpTime.Focus();
            return false;
        }
        // Predictive mode needs a unique ACD code when one is given, plus a non-zero Pacing.
        // imgBtnSave_Click turns a blank Pacing into "0", so a blank Pacing fails here.
        if (Dial_Mode.SelectedValue == "Predictive")
        {
            if (!string.IsNullOrEmpty(ACD_Code.Text))
            {
                if (CheckExisting(TableName, "ACD_Code = '" + ACD_Code.Text.Trim().Replace("'", "''") + "'", lblMode.Text, FunctionClassObj.StringToInt(lblCampignId.Text), "Campaign_Id"))
                {
                    Master.DisplayError("ACD Code already Exists");
                    ACD_Code.Focus();
                    return false;
                }
            }

            if (FunctionClassObj.StringToDecimal(Pacing.Text) == 0)
            {
                Master.DisplayError("Valid Pacing is required");
                Pacing.Focus();
                return false;
            }
        }
        // A DropDownList's Text is its selected value, so the pacing interval must be from 1 to 60
        // inclusive. This check applies to every campaign type.
        if (FunctionClassObj.StringToInt(Dynamic_Pacing_Time.Text) <= 0 || FunctionClassObj.StringToInt(Dynamic_Pacing_Time.Text) > 60)
        {
            Master.DisplayError("Dynamic Pacing Time should be greater than 0 and less than 60");
            Dynamic_Pacing_Time.Focus();
            return false;
        }
        if (ddlType.SelectedValue == "IVR")
        {
            if (FunctionClassObj.StringToInt(IVR_Calls.Text) == 0)
            {
                Master.DisplayError("Valid IVR Calls required");
                IVR_Calls.Focus();
                return false;
            }

            if (FunctionClassObj.StringToInt(IVR_No.Text) == 0)
            {
                Master.DisplayError("Valid IVR Number required");
                IVR_No.Focus();
                return false;
            }
            // Caps total IVR calls: the sum over the other IVR campaigns plus this one must not
            // exceed the configured channel count. Example: others hold 20, this asks 15 and the
            // channel count is 30, so 35 > 30 is rejected. Asking 10 would pass at exactly 30.
            int IVRhold = FunctionClassObj.ExecuteScalar("SELECT ISNULL(SUM(IVR_Calls),0) FROM Campaign_Master WHERE type='IVR' AND Campaign_Id!=" + FunctionClassObj.StringToInt(lblCampignId.Text));
            int channel = FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("select channel from company_setup")));
            if (IVRhold + FunctionClassObj.StringToInt(IVR_Calls.Text) > channel)
            {
                Master.DisplayError("No of IVR Calls can't exceeded from " + channel);
                IVR_No.Focus();
                return false;
            }
        }

        // Chosen by list position: type items 1, 3 and 4, or item 2 with dial mode item 1, require
        // an ACD code. Any ACD code that is given, for any type, is then checked for uniqueness
        // below.
        if (ddlType.SelectedIndex == 1 || (ddlType.SelectedIndex == 2 && Dial_Mode.SelectedIndex == 1) || ddlType.SelectedIndex == 3 || ddlType.SelectedIndex == 4)
        {
            if (string.IsNullOrEmpty(ACD_Code.Text))
            {
                Master.DisplayError("ACD Code required");
                ACD_Code.Focus();
                return false;
            }
        }
        if (!string.IsNullOrEmpty(ACD_Code.Text))
        {
            if (CheckExisting(TableName, "ACD_Code = '" + ACD_Code.Text.Trim().Replace("'", "''") + "'", lblMode.Text, FunctionClassObj.StringToInt(lblCampignId.Text), "Campaign_Id"))
            {
                Master.DisplayError("ACD Code already Exists");
                ACD_Code.Focus();
                return false;
            }
        }

        // SQL Server's DATEDIFF in seconds, from start date plus from-time to end date plus
        // to-time, must not be negative; equal moments pass. Example: the same day from 10:00 to
        // 09:30 gives -1800 and fails.
        if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,'" + FunctionClassObj.DateToMDY(txtStartDate.Text) + " " + From_Hrs.SelectedValue + ":" + From_MM.SelectedValue + "','" + FunctionClassObj.DateToMDY(txtEndDate.Text.Trim()) + " " + To_Hr.SelectedValue + ":" + To_Mm.SelectedValue + "') ") < 0)
        {
            Master.DisplayError("Campaign end date must be greater than Campaign start From !!");
            txtEndDate.Focus();
            return false;
        }

        // Separately, the to-hour must not be earlier than the from-hour whatever the dates are,
        // so 22 to 02 fails even across several days. Equal hours pass, and minutes are not
        // compared.
        if (FunctionClassObj.StringToInt(To_Hr.SelectedValue) < FunctionClassObj.StringToInt(From_Hrs.SelectedValue))
        {
            Master.DisplayError("To hour must be greater than From hour !!");
            To_Hr.Focus();
            return false;
        }
        // Caller_Id is passed through the page's own string filter, which blanks any value that
        // holds a character other than a digit, '.' or '-'.
        Caller_Id.Text = StringToInt(Caller_Id.Text);
        return true;
    }

    /// <summary>
    /// Returns true when some row matches the raw condition. In Edit mode the row whose Colname
    /// equals Uid is excluded, so a record doesn't clash with itself. Example: editing campaign 12
    /// named Sales counts only other rows named Sales with Campaign_Id &lt;&gt; 12, while in Add
    /// mode any Sales row counts.
    /// </summary>
    public Boolean CheckExisting(string tableName, string condition, string addFlag, int Uid, string Colname)
    {
        string strQry = "Select Count(*) as cnt from " + tableName + " where " + condition;
        if (addFlag == "Edit")
        {
            strQry = strQry + " and " + Colname + " <> " + Uid;
        }
        if (FunctionClassObj.ExecuteScalar(strQry) > 0)
        {
            return true;
        }

        return false;
    }

    protected void imgBtnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    /// <summary>
    /// A blank Pacing becomes "0", and the calling disposition grid is merged into session before
    /// the Save command runs, because the save reads the session table, not the grid.
    /// </summary>
    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (Pacing.Text.Trim() == string.Empty)
        {
            Pacing.Text = "0";
        }

        if (Session["Disposition"] != null)
        {
            dtTemp = (DataTable)Session["Disposition"];
            UpdateDtWithGridView(gvDisposition, dtTemp);
            Session["Disposition"] = dtTemp;
        }
        MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The second search value is required only when a second search field is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    /// <summary>
    /// Opening the list tab clears the first search text, so searchRecords lists every campaign the
    /// user may see.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds a query over all search fields and up to two conditions, binds the hits to
    /// dgvSearchGrid, then reloads the form at the first hit's position and switches to the list
    /// tab. Each ddSearch value is a one-character type code followed by a column name; an "n" code
    /// marks a numeric column. Substring(1) strips the code off.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strDisplayFields = string.Empty;
            // The select list is every ddSearch item except the placeholder. For example, values
            // "sCampaign_Name" and "nPacing" give "Campaign_Name, Pacing".
            for (Int32 i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strDisplayFields == string.Empty)
                        strDisplayFields = ddSearch.Items[i].Value.Substring(1);
                    else
                        strDisplayFields = strDisplayFields + ", " + ddSearch.Items[i].Value.Substring(1);
                }
            }

            // Unlike TableQuery, this always filters by the session campaign id list, for admin
            // too, and numbers the hits as SrNo ordered by Campaign_Name.
            string strQuery = "SELECT Campaign_Master.* FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo," + strDisplayFields + " FROM " + TableName + " JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Process.Process_Status = 1 AND Campaign_Master.Process_Id IN (" + Convert.ToString(Session["UserProcessId"]) + ")AND Campaign_Master.Campaign_id IN (" + Convert.ToString(Session["UserCampaignId"]) + ")) AS " + TableName;

            if (txtSearch.Text != "" && ddSearch.SelectedValue != "--Select--")
            {
                strQuery = strQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A numeric column with non-numeric input stops the search and reloads the current
                // record instead.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // Operators map to LIKE patterns: Start With gives 'x%', End With gives '%x', Like
                // gives '%x%'. Any other operator value is placed directly before the quoted text.
                // Single quotes are removed from the search text.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    strQuery = strQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    strQuery = strQuery + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                // A second condition is joined on with the radio list's value and built the same
                // way from ddSearch1, Search_Opr2 and txtSearch1.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    strQuery = strQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        strQuery = strQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strQuery = strQuery + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(strQuery+" ORDER BY Campaign_Name ");
            // With no hits the position stays as it was. Otherwise the first hit's SrNo becomes
            // the position and the mode becomes Edit.
            if (dtTemp.Rows.Count == 0)
                Master.DisplayError("No Record Found.");
            else
            {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }

            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();

            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// The Edit command takes the clicked row's second cell as the position, loads that record and
    /// returns to the form tab.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {

        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    /// <summary>
    /// Hides the first grid column, renders the grid to HTML, stores it in Session["PrintMe"] and
    /// calls the client-side PrintOpen function.
    /// </summary>
    protected void printButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// The export buttons also hide the first grid column before handing the grid to ExportData
    /// with a file name and format.
    /// </summary>
    protected void printExcel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "CampaignMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "CampaignMaster.doc", "Word");
    }

    /// <summary>
    /// Despite its name this returns a string. Null or blank gives "", and any character other than
    /// a digit, '.' or '-' gives "". Anything else comes back trimmed; for example, " 98-76 " gives
    /// "98-76" and "+91" gives "".
    /// </summary>
    public string StringToInt(string Value)
    {
        if (Value == null)
            return "";

        Value = Value.Trim();
        if (Value == "")
            return "";

        foreach (char num in Value)
        {
            if (num < '0' || num > '9')
            {
                if (num != '.' && num != '-')
                    return "";
            }
        }
        return Value;
    }

    /// <summary>
    /// Three button states: Add enables only Save and Cancel, Edit enables all eight buttons, and
    /// any other mode, including blank, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = false;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
            case "Edit":
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = true;
                imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = true;
                imgBtnPrevious.Enabled = true;
                imgBtnNext.Enabled = true;
                imgBtnLast.Enabled = true;
                break;
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = false;
                imgBtnCancel.Enabled = false;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
        }
    }

    /// <summary>
    /// Merges the grid into the session table first so choices already made are kept. Then it adds
    /// a row set to "0", the placeholder value, and rebinds.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Disposition"];
        UpdateDtWithGridView(gvDisposition, dtTemp);
        DataRow drNew = dtTemp.NewRow();
        drNew["callstatus"] = "0";
        dtTemp.Rows.Add(drNew);
        Session["Disposition"] = dtTemp;
        FillGrid(ref gvDisposition, dtTemp);
    }

    /// <summary>
    /// Binds dtTemp, which both callers point at the same table as dtPara. For an empty table it
    /// adds a blank row so the grid renders one row, then collapses that row into a single spanning
    /// cell saying no disposition was added. The blank row stays in the table.
    /// </summary>
    public void FillGrid(ref System.Web.UI.WebControls.GridView gvPara, DataTable dtPara)
    {
        if (dtPara != null)
        {
            if (dtPara.Rows.Count > 0)
            {
                gvPara.DataSource = dtTemp;
                gvPara.DataBind();
            }
            else
            {
                dtPara.Rows.Add(dtTemp.NewRow());
                gvPara.DataSource = dtTemp;
                gvPara.DataBind();
                Int32 Columncount = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = Columncount;
                gvPara.Rows[0].Cells[0].Text = "No Disposition Added.";
            }
        }
    }

    /// <summary>
    /// Fills each row's callstatus dropdown with the selected process's call statuses, running one
    /// query per row, plus a "--Select--" item valued "0". It then selects that row's stored value
    /// from dtTemp by RowIndex. A stored status that is not in the list makes the SelectedValue
    /// assignment throw.
    /// </summary>
    protected void gvDisposition_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlX = (DropDownList)e.Row.FindControl("callstatus");
            DataTable dtStatus = FunctionClassObj.GetData("SELECT Call_Status FROM callstatus WHERE Pid = " + ddlProcessName.SelectedValue);

            if (ddlX != null)
            {
                ddlX.DataSource = dtStatus;
                ddlX.DataTextField = "Call_Status";
                ddlX.DataValueField = "Call_Status";
                ddlX.DataBind();
                ddlX.Items.Insert(0, "--Select--");
                ddlX.Items[0].Value = "0";
                ddlX.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["callstatus"].ToString();
            }
        }
    }

    /// <summary>
    /// Inbound and IVR types disable dial mode and hide the add link and the transfer and mapping
    /// boxes. Other types re-enable them.
    /// </summary>
    protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlType.SelectedValue == "Inbound" || ddlType.SelectedValue == "IVR")
        {
            Dial_Mode.SelectedValue = "None";
            Dial_Mode.Enabled = false;
            LinkButtonAddLink.Visible = chkAllow_c_Transfer.Visible = chkAgentMapping.Visible = false;
        }
        else
        {
            Dial_Mode.Enabled = true;
            LinkButtonAddLink.Visible = chkAllow_c_Transfer.Visible = chkAgentMapping.Visible = true;
        }
    }

    /// <summary>
    /// Only the user name "admin", compared in any letter case, gets the password popup. Other
    /// users see an error and nothing is deleted.
    /// </summary>
    public void checkDeleteRights()
    {
        if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            Master.DisplayError("Only Admin can delete a campaign.");
        }
        else
        {
            ModalPopupExtender1.Show();
        }
    }

    /// <summary>
    /// Hashes the entered password and compares it with admin's stored value. On a match it clears
    /// the mapping rows and runs the base delete using lblRowId. The label reset that follows
    /// mirrors MyRefresh's Delete case.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'"))
        {
            FunctionClassObj.ExecuteCommand("DELETE Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Campaign_Id  = " + lblCampignId.Text);
            rowId = Convert.ToInt32(lblRowId.Text);
            base.MyRefresh("Delete");
            if (dtMain.Rows.Count == 0)
            {
                lblMode.Text = "";
                lblRowId.Text = "0";
                lblCurrentPosition.Text = "0";
                Master.DisplayMessage("No record to delete.");
            }
            else
            {
                Master.DisplayMessage("1 record deleted successfully.");
            }
        }
        else
        {
            Master.DisplayError("Invalid Password.Unable to delete campaign.");
        }
    }

    /// <summary>
    /// Index 0 is ignored. An empty result is reported as a possibly inactive process, matching the
    /// Process_Status filter in TableQuery.
    /// </summary>
    protected void Search_Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Search_Campaign_Name.SelectedIndex > 0)
        {
            GetData("Campaign_Id", Search_Campaign_Name.SelectedValue);
            DisplayData();
            if (dtMain.Rows.Count <= 0)
            {
                Master.DisplayError("Please check Process is active or not");
            }
        }
    }

    /// <summary>
    /// Same dropdown fill as gvDisposition_RowDataBound, applied to the Disposition column of the
    /// campaign disposition grid and reading the stored value from dtTemp by row index.
    /// </summary>
    protected void gvDisposition0_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlX = (DropDownList)e.Row.FindControl("Disposition");
            DataTable dtStatus = FunctionClassObj.GetData("SELECT Call_Status FROM CallStatus WHERE Pid = " + ddlProcessName.SelectedValue);
            if (ddlX != null)
            {
                ddlX.DataSource = dtStatus;
                ddlX.DataTextField = "Call_Status";
                ddlX.DataValueField = "Call_Status";
                ddlX.DataBind();
                ddlX.Items.Insert(0, "--Select--");
                ddlX.Items[0].Value = "0";
                ddlX.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Disposition"].ToString();
            }
        }
    }

    /// <summary>
    /// Same add-row steps as LinkButtonAddLink_Click, applied to Session["DispositionMaster"] and
    /// gvDisposition0.
    /// </summary>
    protected void LinkButtonAddLink0_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["DispositionMaster"];
        UpdateDtWithGridView(gvDisposition0, dtTemp);
        DataRow drNew = dtTemp.NewRow();
        drNew["Disposition"] = "0";
        dtTemp.Rows.Add(drNew);
        Session["DispositionMaster"] = dtTemp;
        FillGrid(ref gvDisposition0, dtTemp);
    }   
    
    /// <summary>
    /// Points the two edit links at the selected process id and script id, with each value passed
    /// through StringToInt first. The script link targets ContextMaster.aspx.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkProcessName.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue);
        ExternalLinkCampaignScript.NavigateUrl = "ContextMaster.aspx?Id=" + FunctionClassObj.StringToInt(Campaign_Script.SelectedValue);
    }

}
