using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

public partial class Evladex_allcrm : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Holds the customer row from Process_&lt;pid&gt;_Master joined with its
    /// Campaign_&lt;pid&gt;_Mapping row for the current SrNo. GetTableFields uses it to prefill
    /// Master controls and to read IsEdited and the SAN_ group switch columns. It stays an empty
    /// table when no row matches, and the code then falls back to default values.
    /// </summary>
    DataTable dtProcessMaster_Act = new DataTable();
    /// <summary>
    /// dtProcess holds the single Process/Campaign_Master settings row read as Rows[0] all over the
    /// page. dtProcessMaster and dtProcessLog hold the field definitions that drive control
    /// building, validation and saving. dtProcessLogTemp first holds the log row named by the
    /// Log_Id query value and later the log trail shown in the grid.
    /// </summary>
    public DataTable dtProcess, dtProcessMaster, dtProcessLog, dtProcessLogTemp, dtProgressivedialing;
    public DataTable dtSubDDLDetails = new DataTable(), dtMailDetail = new DataTable();
    public DataTable dtProcessMasterUnique, dtAlternateFields;
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    /// <summary>
    /// These control fields serve as scratch references. Each control built or looked up in
    /// GetTableFields, the save code and the event handlers is assigned here, so each one holds
    /// only the most recently created or found control of its kind.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public HtmlGenericControl LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    private HtmlGenericControl myFrame;
    /// <summary>
    /// Set in Page_Load from the Log_Id query value. SaveUpadteData uses it as the key of the
    /// UPDATE when an existing log row is being edited.
    /// </summary>
    private int Log_Id;
    private ImageButton ImageButtonDial;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
    public LinkButton LinkButton1;
    private string sqlString;
    private bool Enable_Dial;
    /// <summary>
    /// Runs on every request. Only the first request reads the caller's identifiers; every request
    /// rebuilds the dynamic field controls, because controls created in code must exist again on a
    /// postback for their posted values and events to be restored.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // First request only: copy the identifiers passed by the calling screen into page
        // controls. Later postbacks read them from these controls, which keep their Text through
        // view state.
        if (!IsPostBack)
        {
            lblagentName.Text = Request.QueryString["AgentName"];
            txtExtensionNo.Text = Request.QueryString["ExtNo"];
            lblCRM_Unique_ID.Text = Request.QueryString["CRMUID"];
            // The process id is not taken from the query string. GetProcesId maps the
            // RequestServer value to a fixed id, and every Process_<pid>_ and Campaign_<pid>_
            // table name below is built from this label.
            lblprocessid.Text = GetProcesId();
            // Calls the getMasterDetailsOtherDB procedure with positional arguments. Text
            // arguments go through SqlText, which doubles apostrophes, so a customer name O'Neil
            // is sent as 'O''Neil'. The PID goes through SqlNumber, so a missing or non-numeric
            // value is sent as 0.
            DataTable _dtCampaign = FunctionClassObj.GetData("getMasterDetailsOtherDB '" + SqlText(Request.QueryString["CustomerName"]) + "','" + SqlText(Request.QueryString["UniqRefNo"]) + "','" + SqlText(Request.QueryString["AgentName"]) + "','" + SqlText(Request.QueryString["ExtNo"]) + "','"
                + SqlText(Request.QueryString["LoginServer"]) + "','" + SqlText(Request.QueryString["RequestServer"]) + "','" + SqlText(Request.QueryString["CRMUID"]) + "'," + SqlNumber(Request.QueryString["PID"]) + "");
            // Only the first row returned is used. It supplies the campaign, the mapping serial
            // number and the customer master id for the rest of the load.
            if (_dtCampaign.Rows.Count > 0)
            {
                lblCampaignId.Text = _dtCampaign.Rows[0]["Campaign_Id"].ToString();
                lblSrNo.Text = _dtCampaign.Rows[0]["SrNo"].ToString();
                Master_Id.Text = _dtCampaign.Rows[0]["Master_Id"].ToString();
            }
            else
            {
                // With no record, the error toast is shown and Page_Load returns at once. The call
                // status list, the settings query and the field sections are then never built for
                // this request.
                DisplayMessage("Record Not found");
                return;

            }
            // The disposition list holds only the statuses marked Agent_Selectable for this
            // process, with Call_Status as both value and text.
            FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Call_Status,Call_Status callstatus FROM CallStatus WHERE Agent_Selectable = 1 AND pid = " + lblprocessid.Text + " ORDER BY Call_Status");
        }
        // Runs on every request and is read later as dtProcess.Rows[0] with no row check, so a
        // Process/Campaign_Master pair must exist for the page to render. StartTime is the
        // database clock formatted as mm/dd/yyyy hh:mi:ss by CONVERT styles 101 and 108.
        dtProcess = FunctionClassObj.GetData(@"SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108) StartTime,Hide_Phone_No,Process.WhatsApp_API,
					Script_Id,Max_Try_For_AutoCallBack,IsBranch_Mandatory,Duplicate_No_In_Process,Dispose_Call_On_Wrapup,Authentication_String,
					Allow_Agent_Transfer,Allow_Call_Transfer,Maintain_Calling_Batch,Calling_Order_By,Allow_Set_DNC,Manual_Dialing,Primary_Key_Field,
					Incoming_Threshold_Time,Allow_NewLead_Button,Hide_Branch_At_Agent,Process_Name,Script_Id,Agent_Mapping,Enable_CallStatus,Font_Size,
					no_of_master_column,no_of_log_column,Enable_CallStatus,Callback_AgentMapping,Callback_FromAnyCampaign,Agent_Dialing,Disposition_Script,
					Save_Script,Dial_Randomly,Edit_PhoneNo,Dial_Option,Enable_Last_Campaign_Save,Auto_Save,Auto_Save_Time_Interval,Default_Disposition,
					Allow_Set_Callback,Enable_Attachment_Master,Save_URL,Hide_Phone_No,Allow_Edit_Once_Only,Allow_Set_DNC,Show_Process_Script_Automatic,
					Heading_Text_Align,Check_Callback_On_Preview,Mask_Email_Id,Process_Prefix_To_Dial,Dispose_Call_On_Wrapup,callerId 
					FROM Process JOIN Campaign_Master on Process.pid = Campaign_Master.Process_Id 
					WHERE Process.Pid = " + lblprocessid.Text + " AND Campaign_Id = " + lblCampaignId.Text + "");

        // Re-reads SrNo from the mapping table by customer id, replacing the value set from the
        // procedure. On postbacks Master_Id holds the value kept from the first request.
        lblSrNo.Text = FunctionClassObj.ExecuteScalarString("Select SrNo from Campaign_"+lblprocessid.Text+"_Mapping WHERE Customer_Id=" + Master_Id.Text + "");

        // Joins the customer master row with its mapping row on Master_Id = Customer_Id and
        // filters by SrNo, so at most the one mapped customer is expected.
        dtProcessMaster_Act = FunctionClassObj.GetData(@"SELECT t1.*,t2.Campaign_Id,t2.SrNo FROM Process_" + lblprocessid.Text + "_Master t1,Campaign_" + lblprocessid.Text + "_Mapping t2 " +
                    " WHERE t1.Master_Id = t2.Customer_Id AND SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text) + "");
        // When the row exists, the identifier controls are refreshed from the database so later
        // steps use stored values rather than query string values.
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            lblSrNo.Text = dtProcessMaster_Act.Rows[0]["SrNo"].ToString();
            Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
            Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            lblCampaignId.Text = dtProcessMaster_Act.Rows[0]["Campaign_Id"].ToString();
            // With Hide_Phone_No on, a masked label is shown: six asterisks followed by the number
            // from its seventh character, so 9876543210 shows as ******3210. Substring(6) needs
            // the number to have at least six characters.
            if (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString()))
            {
                Phone_No_Lable.Text = "******" + Phone_No.Text.Substring(6);
                Phone_No_Lable.Visible = true;
            }
            else
            {
                // Without masking, the plain phone control is made visible instead of the masked
                // label.
                Phone_No.Visible = true;
            }
        }
        // An empty table type loads both the Master and the Log field definitions, from ViewState
        // when already cached.
        GetProcessMasterLog(""); // get master and log both

        // A missing or non-numeric Log_Id becomes 0 here. SaveUpadteData then treats the Log save
        // as an insert, because it tests the raw query value.
        Log_Id = FunctionClassObj.StringToInt(Request.QueryString["Log_Id"]);
        // Loads the existing log row, if any. GetTableFields reads it to prefill Log controls, but
        // only when the Log_Id query value is present.
        dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = " + Log_Id);
        // Builds the Master section into PlaceHolder_Master and then the Log section, using the
        // column count, call-status switch, font size and label alignment from the settings row.
        // dtProcessMaster and dtProcessLog must already be loaded by GetProcessMasterLog.
        // Convert.ToBoolean needs Enable_CallStatus to be text such as True or False, or it
        // throws.
        GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        GetTableFields("Process_Log", PlaceHolder_Log, dtProcessLog, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        // First request only: fill the history grid, register the page-save status row, stamp the
        // start time and apply the campaign colour.
        if (!IsPostBack)
        {
            // Replaces dtProcessLogTemp with the full log trail for this process, campaign and
            // customer. This happens after the controls are built, so prefilling already used the
            // single Log_Id row.
            dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text) + "");
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
            // With no earlier log rows the whole history panel is hidden.
            if (dtProcessLogTemp.Rows.Count <= 0)
            {
                pnlLog.Visible = false;
            }
            // Makes sure an UnifiedCRM_PageSave_Status row exists for this CRM id;
            // LogOutFromSIBPage later marks it saved.
            SetDataProcessWise();

            // The start time kept in this label becomes the Start_Time of the log row and the base
            // of its Duration when the record is saved.
            lblstartTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
            // Campaign_Color is stored without the leading '#'; it is prefixed here and applied
            // with !important to three containers and the tdSAN cell.
            string SoftwareBackColor = FunctionClassObj.ExecuteScalarString("select Campaign_Color from Campaign_Master WHERE Campaign_Id=" + lblCampaignId.Text);
            SoftwareBackColor2.Style.Add("background-color", "#" + SoftwareBackColor + " !important");
            SoftwareBackColor3.Style.Add("background-color", "#" + SoftwareBackColor + " !important");
            SoftwareBackColor4.Style.Add("background-color", "#" + SoftwareBackColor + " !important");
            tdSAN.Style.Add("background-color", "#" + SoftwareBackColor + " !important");
        }

    }
    /// <summary>
    /// Loads the field definitions into dtProcessMaster and/or dtProcessLog. TableType "" loads
    /// both, "Master" or "Log" loads one. After the first load each table is served from ViewState,
    /// so definition changes made during a session are not picked up until a new page visit.
    /// </summary>
    private void GetProcessMasterLog(string TableType)
    {
        if (TableType == "" || TableType == "Master")
        {
            if (ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
            }
            else
            {
                // Only Agent_Visible master fields are loaded, in Order_No order; this order
                // decides layout, validation order and column order on save.
                ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WITH(NOLOCK) WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
            }
        }
        if (TableType == "" || TableType == "Log")
        {
            if (ViewState["dtProcessLog"] != null)
            {
                dtProcessLog = (DataTable)ViewState["dtProcessLog"];
            }
            else
            {
                // Log field definitions are not filtered by Agent_Visible, so every configured log
                // field is built and saved.
                ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WITH(NOLOCK) WHERE pid = " + lblprocessid.Text + " ORDER BY Order_No");
            }
        }
    }

    /// <summary>
    /// Returns the CSS class string for a field's wrapper div. The Bootstrap column span is the
    /// larger of ceil(TextLength / 14) and ceil(Control_Width / 100), capped at 12. A 30-character
    /// label gives ceil(2.14) = 3 and a 450 px width gives ceil(4.5) = 5, so the result is
    /// col-md-5. With both inputs 0 the span is 0.
    /// </summary>
    public string getCssForControlDiv(int Control_Width, int TextLength, string Field_Name, string ControlType)
    {

        // Divides as doubles so Math.Ceiling can round a partial column up: a 15-character label
        // gives 15/14 = 1.07, which becomes 2.
        string Bootstrap_No = Convert.ToString((Convert.ToDouble(TextLength) / 14));
        string Bootstrap_No1 = Convert.ToString((Convert.ToDouble(Control_Width) / 100));

        int a = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(Bootstrap_No)));
        int b = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(Bootstrap_No1)));

        // Nested ternary: take a when it is larger, else b, and clamp either one to 12. On a tie b
        // is used.
        string finalValue = Convert.ToString(a > b ? a > 12 ? 12 : a : b > 12 ? 12 : b);
        if (ControlType == "List Box")
        {
            // A list box is never given fewer than two columns; a computed span of 1 becomes 2.
            finalValue = finalValue == "1" ? "2" : finalValue;
            return "fg " + Field_Name + " form-group col-md-" + finalValue + "";
        }
        else if (ControlType == "Radio Button")
        {
            return "fg " + Field_Name + " fgRadioBtn form-group col-md-" + finalValue + "";
        }
        else if (ControlType == "Check Box")
        {
            return "fg " + Field_Name + " fgCheckBox form-group col-md-" + finalValue + "";
        }
        else if (ControlType == "Date Time Picker")
        {
            // Date pickers and the save-sub-master button use fixed spans and ignore the computed
            // width.
            return "fg " + Field_Name + " form-group col-md-3";
        }
        else if (ControlType == "SaveSubMaster")
        {
            return "fg " + Field_Name + " form-group col-md-2";
        }
        else if (ControlType == "GroupDiv")
        {
            // GroupDiv returns a row wrapper with margins rather than a column. GetTableFields
            // calls it with the fixed values 14 and 14, so the computed span is not used in that
            // case.
            return "form-row mb-2 mt-1 " + Field_Name;
        }
        else if (ControlType == "HyperLinkDiv")
        {
            return "col-md-1";
        }
        return "fg " + Field_Name + " form-group col-md-" + finalValue + "";
    }
    /// <summary>
    /// Maps a field or control type name to its CSS class list. Matches are exact and
    /// case-sensitive except the email test, which lowercases the input. Any unlisted name,
    /// including "Check Box", gives an empty string.
    /// </summary>
    public string GetControlCss(string CssFor)
    {
        if (CssFor == "Phone No")
        {
            return "form-control form-control-sm spPhoneText";
        }
        else if (CssFor.ToLower() == "email")
        {
            return "form-control form-control-sm";
        }
        else if (CssFor == "Hyper Link")
        {
            return "btn btn-success btn-xs";
        }
        else if (CssFor == "TextArea")
        {
            return "form-control";
        }
        else if (CssFor == "TextBox")
        {
            return "form-control form-control-sm";
        }
        else if (CssFor == "Combo Box")
        {
            return "custom-select custom-select-sm dropdown-primary";
        }
        else if (CssFor == "List Box")
        {
            return "form-control form-control-sm multiselect";
        }
        else if (CssFor == "Radio Button")
        {
            return "fgRadioBtnTable";
        }
        else if (CssFor == "Check Box")
        {
            return "";
        }
        else if (CssFor == "Iframe")
        {
            return "iframeVisible";
        }
        else if (CssFor == "Date Time Picker")
        {
            return "form-control form-control-sm datepicker";
        }
        else if (CssFor == "SaveSubMaster")
        {
            return "btn btn-success btn-xs";
        }
        else if (CssFor == "GroupBtn")
        {
            return "btn peach-gradient m-0";
        }
        else if (CssFor == "GroupDivCss")
        {
            return "row m-0";
        }
        else if (CssFor == "GroupDropDown")
        {
            return "custom-select custom-select-sm";
        }
        else if (CssFor == "MainDivCss")
        {
            return "mb-12 pb-2 pt-2 pl-3 pr-3 bb-1";
        }
        else if (CssFor == "PhoneButton")
        {
            return "fas fa-phone-square";
        }
        // Unknown names fall through to no class at all.
        return "";
    }
    /// <summary>
    /// Gives a random suffix from 1 to 999; the upper bound passed to Next is exclusive.
    /// GetTableFields uses it to build an ID for a group section whose name is empty after
    /// cleaning.
    /// </summary>
    private string RandomNo()
    {
        System.Random random = new System.Random();
        string no = random.Next(1, 1000).ToString();
        return no;
    }
    /// <summary>
    /// Prepares text for a single-quoted SQL literal by doubling each apostrophe, so D'Souza
    /// becomes D''Souza. Null stays null, and concatenating null into a string yields nothing, so
    /// the literal becomes ''.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    /// <summary>
    /// Parses an integer for direct use in SQL text. Null, empty, non-numeric or out-of-range input
    /// all give 0, so "12a" becomes 0.
    /// </summary>
    private static int SqlNumber(string value)
    {
        int number;
        int.TryParse(value, out number);
        return number;
    }
    /// <summary>
    /// Builds one section per field group and, inside it, rows of no_of_columns fields. Each field
    /// gets a label and the control named by its Control_Type (or a phone or email text box chosen
    /// by Field_Type), prefilled from the customer row, the log row or its default. Every control's
    /// ID is its Field_Name, which is how SaveCheck, SaveUpadteData and the change handlers find it
    /// again with FindControl.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int no_of_columns, bool CallStatusType, int Font_Size, string Heading_Text_Align)
    {
        // this function res/place  the control on placeholder as per process
        // this function get both Master and Log table
        // CallStatusType : if bit field is true then depending on callstatus fields will show/enable otherwise alway shows
        int from, to;
        // div1 is the section for a whole group, div2 a layout row, and div3 the cell for one
        // field with its label, control and validators.
        HtmlGenericControl div1, div2, div3;
        DataTable dt = new DataTable(), dtGroupName;
        int row, nRow, fieldRow, i;
        string Remarks, Field_Description, Field_Type, Field_Name, Control_Type;
        int Control_Width, Control_Lines, Field_Length;
        bool Agent_Editable, Allow_Null;
        string Default_Value, Combo_Value, Master_Log, Group_Value = string.Empty;
        bool G_Open = false;
        // The Master group list is cached in ViewState under "Process_Master".
        // Combobox_Values_SelectedIndexChanged edits G_Open in that cached table, and the edit
        // takes effect when this method reads it on the next request.
        if (tableName == "Process_Master")
        {
            if (ViewState["Process_Master"] != null)
            {
                dt = (DataTable)ViewState["Process_Master"];
            }
            else
            {
                // Each row is one distinct group with its switch settings: Field_Name names the
                // controlling field, Combobox_Values and Validation_Value are compared to decide
                // visibility, and Default_Open is read as G_Open.
                ViewState["Process_Master"] = dt = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name,No_Of_Column,Show_heading FROM " + tableName + " WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + lblprocessid.Text + "");
            }
        }
        else if (tableName == "Process_Log")
        {
            // The Log group list is queried on every call. It forces G_Open to 'Yes' and
            // Field_Name to '', so log groups are always open and never take the Master-only
            // switch branch below.
            ViewState["Process_Log"] = dt = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading ,'Yes' G_Open,'' Field_Name FROM " + tableName + " WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + lblprocessid.Text + "");
        }

        // One pass per group row. Column 0 is Group_Name, which the filters below compare against.
        for (nRow = 0; nRow < dt.Rows.Count; nRow++)
        {
            // The column count is set per group: 1 by default, or the group's No_Of_Column when
            // positive. This replaces the value passed in by the caller.
            no_of_columns = 1;
            if (FunctionClassObj.StringToInt(dt.Rows[nRow]["No_Of_Column"].ToString()) > 0)
            {
                no_of_columns = FunctionClassObj.StringToInt(dt.Rows[nRow]["No_Of_Column"].ToString());
            }
            div1 = new HtmlGenericControl("section");
            div1.Attributes.Add("class", GetControlCss("MainDivCss"));

            // The section ID is the group name with spaces and dots removed, so "Personal Info."
            // gives SANTablePersonalInfo_Process_Master. Groups whose cleaned name is empty get
            // the table name plus a random number.
            if (dt.Rows[nRow]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") != "")
            {
                div1.ID = "SANTable" + dt.Rows[nRow]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") + "_" + tableName;
            }
            else
            {
                div1.ID = "SANTable" + tableName + RandomNo();
            }
            
            // Picks the group's fields. For Log with call-status switching on and no status
            // chosen, only fields with Call_Status '0' appear. Group '0' shows all its fields once
            // a status is chosen. Other groups show fields with Call_Status '0' or the chosen
            // status, so choosing Interested shows the '0' fields plus the Interested ones.
            // Master, or Log without switching, takes every field of the group.
            if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
            {
                dtGroupName = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[nRow][0].ToString() + "' AND Call_Status = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dt.Rows[nRow][0].ToString() == "0")
            {
                dtGroupName = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
            {
                dtGroupName = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[nRow][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
            }
            else
            {
                dtGroupName = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[nRow][0].ToString() + "'", "Order_No");
            }
            // Groups with no matching fields build no rows, but their empty section is still added
            // to the placeholder below.
            if (dtGroupName.Rows.Count > 0)
            {
                div2 = new HtmlGenericControl("div");
                div2.Attributes.Add("class", "row");
                div2.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                div2.Style["WIDTH"] = "100%";
                div3 = new HtmlGenericControl("div");
                // A heading label is shown only for named groups (not '0') whose Show_heading is
                // set; the group name appears in bold red.
                if (dt.Rows[nRow][0].ToString() != "0" && FunctionClassObj.StringToBoolean(dt.Rows[nRow]["Show_heading"].ToString()))
                {
                    LabelSAN = new HtmlGenericControl("label");
                    if (FunctionClassObj.StringToBoolean(dt.Rows[nRow]["Show_heading"].ToString()))
                    {
                        LabelSAN.ID = "SAN_GP_lbl" + dt.Rows[nRow]["Group_Name"].ToString();
                        LabelSAN.InnerHtml = "&nbsp;&nbsp;<font color=red class='font-weight-bold'>" + dt.Rows[nRow][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;";
                    }
                    div3.Attributes.Add("class", GetControlCss("GroupDivCss"));
                    div3.Controls.Add(LabelSAN);
                }
                else
                {
                    // Headless groups get an empty red font tag so the cell still takes up its
                    // place.
                    div3.InnerHtml = "<font color=red> </font>";
                    div3.Attributes.Add("Style", "font-style:true;text-align:left");
                }
                div1.Controls.Add(div3);

                // Row count is the ceiling of fields divided by columns: 7 fields in 3 columns
                // give 7 / 3 = 2, remainder 1, so 3 rows.
                row = dtGroupName.Rows.Count / no_of_columns;
                if ((dtGroupName.Rows.Count % no_of_columns) != 0)
                {
                    row++;
                }
                // from and to mark the slice of dtGroupName placed in the current row. With 7
                // fields and 3 columns the slices are [0,3), [3,6) and [6,7).
                from = 0;
                if (dtGroupName.Rows.Count < no_of_columns)
                {
                    to = dtGroupName.Rows.Count;
                }
                else
                {
                    to = no_of_columns;
                }
                // Each row gets a fresh div2, so fields from one row never spill into the next.
                for (i = 0; i < row; i++)
                {

                    div2 = new HtmlGenericControl("div");
                    for (fieldRow = from; fieldRow < to; fieldRow++)
                    {
                        // The row class is the GroupDiv form: "form-row mb-2 mt-1" plus the group
                        // name. Attributes.Add with the same key overwrites, so the last field of
                        // the row decides it.
                        div2.Attributes.Add("class", getCssForControlDiv(14, 14, dtGroupName.Rows[fieldRow]["Group_Name"].ToString(), "GroupDiv"));
                        Remarks = string.Empty;

                        Remarks = dtGroupName.Rows[fieldRow]["Remarks"].ToString();//Labels Operation
                        Field_Description = dtGroupName.Rows[fieldRow]["Field_Description"].ToString();
                        Field_Type = dtGroupName.Rows[fieldRow]["Field_Type"].ToString();
                        Field_Name = dtGroupName.Rows[fieldRow]["Field_Name"].ToString();
                        Control_Type = dtGroupName.Rows[fieldRow]["Control_Type"].ToString();
                        if (CallStatusType)
                        {
                           string  Call_Status = dtGroupName.Rows[fieldRow]["Call_Status"].ToString();
                        }
                        Master_Log = string.Empty;
                        if (tableType == "Log")
                        {
                            string  JavaScript_log = dtGroupName.Rows[fieldRow]["Java_Script"].ToString();
                        }
                        Control_Width = FunctionClassObj.StringToInt(dtGroupName.Rows[fieldRow]["Control_Width"].ToString());
                        Control_Lines = FunctionClassObj.StringToInt(dtGroupName.Rows[fieldRow]["Control_Lines"].ToString());
                        Field_Length = FunctionClassObj.StringToInt(dtGroupName.Rows[fieldRow]["Field_Length"].ToString());
                        // Convert.ToBoolean needs the stored text to be True or False (any case);
                        // other text throws and stops the whole page build.
                        Agent_Editable = Convert.ToBoolean(dtGroupName.Rows[fieldRow]["Agent_Editable"].ToString());
                        // Edit-once rule: when the page's Allow_Edit_Once_Only box is checked and
                        // the customer row's IsEdited is True, every Master field is read-only.
                        // SaveUpadteData sets IsEdited=1 on each Master save, so this lock applies
                        // from the next load onward.
                        if (tableName == "Process_Master" && Allow_Edit_Once_Only.Checked == true && dtProcessMaster_Act.Rows.Count > 0 && dtProcessMaster_Act.Rows[0]["IsEdited"].ToString() == "True")
                        {
                            Agent_Editable = false;
                        }
                        Allow_Null = Convert.ToBoolean(dtGroupName.Rows[fieldRow]["Allow_Null"].ToString());
                        Default_Value = dtGroupName.Rows[fieldRow]["Default_Value"].ToString();
                        Combo_Value = dtGroupName.Rows[fieldRow]["Combo_Value"].ToString();
                        // By_Other_DB decides whether Combo_Value holds SQL that fills the list
                        // (true) or a plain comma-separated item list (false). Convert.ToBoolean
                        // throws on a DBNull value.
                        bool By_Other_DB = Convert.ToBoolean(dtGroupName.Rows[fieldRow]["By_Other_DB"]);
                        // Dependent Group field by Other combobox value
                        Group_Value = string.Empty;
                        // Group_Value, the value of the controlling combo that reveals this field,
                        // is read only for Master fields; Log fields keep it empty.
                        if (tableName == "Process_Master")
                        {
                            Group_Value = dtGroupName.Rows[fieldRow]["Group_Value"].ToString();
                        }
                        // Visibility starts open. A named group whose G_Open is not 'Yes' is
                        // closed outright. For an open Master group with both a controlling
                        // Field_Name and Combobox_Values, the group stays open only if
                        // Validation_Value appears in Combobox_Values with spaces removed, and
                        // then only if the customer's SAN_<Field_Name> value passes the test
                        // below. Every test is a substring Contains, not an equality check.
                        G_Open = true;

                        if (Group_Value == "Yes")
                        {
                            G_Open = true;
                        }

                        // with respective Master combobox value display appropriate Process_Log and Process_Master fields
                        if (dt.Rows[nRow]["Group_Name"].ToString() != "0" && dt.Rows[nRow]["G_Open"].ToString() != "Yes")
                        {
                            G_Open = false;
                        }
                        else if (tableName == "Process_Master"&& !string.IsNullOrEmpty(dt.Rows[nRow]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dt.Rows[nRow]["Combobox_Values"].ToString()))
                        {
                            G_Open = true;
                            // Spaces are stripped from both sides, so a Validation_Value of "Yes"
                            // is found in a Combobox_Values of "Yes, No".
                            if (!dt.Rows[nRow]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dt.Rows[nRow]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                            {
                                G_Open = false;
                            }

                            // With a Group_Value, the customer's stored SAN_<Field_Name> value
                            // must equal Group_Value exactly and also appear inside
                            // Validation_Value. A stored Card with a Group_Value of Card and a
                            // Validation_Value of "Card,Cash" stays open; a stored Cash closes it.
                            if (!string.IsNullOrEmpty(Group_Value) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                if (!dt.Rows[nRow]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dt.Rows[nRow]["Field_Name"].ToString()].ToString().Replace(" ", "")) || dtProcessMaster_Act.Rows[0]["SAN_" + dt.Rows[nRow]["Field_Name"].ToString()].ToString() != Group_Value)
                                {
                                    G_Open = false;
                                }
                            }
                            else if (string.IsNullOrEmpty(Group_Value) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                // Without a Group_Value, the stored value only has to appear
                                // inside Validation_Value. An empty stored value always passes,
                                // since every string contains the empty string.
                                if (!dt.Rows[nRow]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dt.Rows[nRow]["Field_Name"].ToString()].ToString()))
                                {
                                    G_Open = false;
                                }
                            }
                        }
                        // A fresh cell and caption label for this field. The branches below may
                        // replace the cell but keep adding this label next to the control.
                        div3 = new HtmlGenericControl("div");
                        LabelSAN = new HtmlGenericControl("label");
                        // Left alignment builds the caption inside a floating-label div; any other
                        // value puts the caption in the cell above the control, followed by a line
                        // break.
                        if (Heading_Text_Align == "Left")
                        {
                            HtmlGenericControl div_FloatingLabel = new HtmlGenericControl("div");
                            div_FloatingLabel.Attributes.Add("class", "md-form md-outline form-sm");
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            // The caption is Remarks when set, except for I-Frame and Hyper Link
                            // controls. Otherwise it is Field_Description, and hyperlinks get no
                            // caption text at all.
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Remarks;
                            }
                            else if (Control_Type != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Field_Description;
                            }
                            // Required fields get a red asterisk before the colon. Optional fields
                            // get just the colon, and only when the caption has text.
                            if (Allow_Null == false)
                            {
                                LabelSAN.InnerHtml += " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.InnerHtml != "")
                            {
                                LabelSAN.InnerHtml += "  :  ";
                            }
                            LabelSAN.Visible = G_Open;
                            div_FloatingLabel.Controls.Add(LabelSAN);
                        }
                        else
                        {
                            // Label with text top
                            LabelSAN = new HtmlGenericControl("label");
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Remarks;
                            }
                            else if (Control_Type != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Field_Description;
                            }
                            if (Allow_Null == false)
                            {
                                LabelSAN.InnerHtml += " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.InnerHtml != "")
                            {
                                LabelSAN.InnerHtml += "  :  ";
                            }
                            // For I-Frame, Html Editor and Label controls, the cell's class
                            // attribute is set to the Control_Lines number as text.
                            if (Control_Type == "I-Frame" || Control_Type == "Html Editor" || Control_Type == "Label")
                            {
                                div3.Attributes.Add("class", Control_Lines.ToString());
                            }
                            LabelSAN.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            // The line break puts the control under its caption in the top-aligned
                            // layout.
                            Literal lt = new Literal();
                            lt.Text = "<br>";
                            div3.Controls.Add(lt);
                        }
                        // Phone numbers are chosen by Field_Type, before any Control_Type test, so
                        // a phone field built as a "Text Box" ends up here.
                        if (Field_Type == "Phone No")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                // With top alignment the cell is replaced by a new div, which
                                // leaves out the earlier line break. The caption label is added
                                // again below.
                                div3 = new HtmlGenericControl("div");
                            }
                            // The width estimate uses the caption's InnerHtml length, markup
                            // included, so the asterisk's font tag of a required field widens the
                            // column.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Field_Type));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = GetControlCss(Field_Type);
                            // With phone hiding on, the box becomes a password input so the digits
                            // are masked as dots.
                            if (Hide_Phone_No.Checked == true)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }
                            TextBox1.Enabled = Agent_Editable;
                            if (Control_Width != 0)
                            {
                                TextBox1.Style.Add("width", Control_Width + "px !important");
                            }
                            // Phone input is capped at 16 characters whatever Field_Length says.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;
                            // Value source order, used by every control type below: the customer
                            // row for Master fields, the log row for Log fields when a Log_Id
                            // query value is present, otherwise Default_Value. The column named
                            // Field_Name must exist in the source row, or the lookup throws.
                            string _text = Default_Value;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                _text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                _text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            // A password-mode TextBox does not render its Text, so the value is
                            // written into the value attribute to show it in the box.
                            if (Hide_Phone_No.Checked == true)
                            {
                                TextBox1.Attributes.Add("value", _text);
                            }
                            else
                            {
                                TextBox1.Text = _text;
                            }
                            TextBox1.Visible = G_Open;
                            // Client-side isNumber filters keystrokes so only digits go in;
                            // SaveCheck still validates the number on the server.
                            TextBox1.Attributes.Add("onkeypress", "javascript:return isNumber(event)");
                            TextBox1.Attributes.Add("autocomplete", "off");
                            // The label's for attribute ties the caption to the input, so clicking
                            // the caption focuses it.
                            LabelSAN.Attributes.Add("for", Field_Name);

                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(TextBox1);

                            div2.Controls.Add(div3);
                        }
                        else if (Field_Type.ToLower() == "email")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // Chosen when Field_Type lowercases to email, so EMail and Email both
                            // match; the width uses the same caption-length rule as other text
                            // boxes.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Field_Type));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = GetControlCss(Field_Type);
                            TextBox1.Enabled = Agent_Editable;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Style.Add("float", "left");
                            if (Control_Width != 0)
                            {
                                TextBox1.Style.Add("width", Control_Width + "px !important");
                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                TextBox1.Text = Default_Value;
                            }
                            TextBox1.Visible = G_Open;
                            if (TextBox1.Text != "")
                            {
                                // Email masking applies only when the box holds a value. The
                                // address is shown through Emailmasking in a read-only label, and
                                // the editable box is hidden.
                                if (Mask_Email_Id.Checked == true)
                                {
                                    LabelSAN = new HtmlGenericControl("label");
                                    LabelSAN.ID = "lblSANMask" + Field_Name;

                                    LabelSAN.Style["Position"] = "Static";
                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                    {
                                        LabelSAN.InnerHtml = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                    }
                                    else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                    {
                                        LabelSAN.InnerHtml = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                    }
                                    else
                                    {
                                        LabelSAN.InnerHtml = Server.HtmlDecode(Default_Value);
                                    }
                                    // The masked text is built from the value already in the box,
                                    // which was filled from the same source order.
                                    LabelSAN.InnerHtml = FunctionClassObj.Emailmasking(TextBox1.Text);
                                    LabelSAN.Visible = G_Open;
                                    div3.Controls.Add(LabelSAN);
                                    div2.Controls.Add(div3);
                                    div3.Controls.Add(LabelSAN);
                                    // The hidden text box is not rendered, so the agent sees only
                                    // the masked label for this field.
                                    TextBox1.Visible = false;
                                }
                            }

                            LabelSAN.Attributes.Add("for", Field_Name);
                            TextBox1.Attributes.Add("autocomplete", "off");
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(TextBox1);

                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "Html Editor")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // An AjaxControlToolkit HTML editor with a fixed height of 250 px and
                            // a width of Control_Width.
                            AjaxControlToolkit.HTMLEditor.Editor htmlEditor = new AjaxControlToolkit.HTMLEditor.Editor();
                            htmlEditor.ID = Field_Name;
                            if (Agent_Editable == false)
                            {
                                htmlEditor.Enabled = false;
                            }
                            else
                            {
                                htmlEditor.Enabled = true;
                            }
                            htmlEditor.Width = Control_Width;
                            htmlEditor.Height = 250;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // Stored values are HTML-decoded before being put into the editor.
                                htmlEditor.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                htmlEditor.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                            }
                            else
                            {
                                htmlEditor.Content = Server.HtmlDecode(Default_Value);
                            }

                            htmlEditor.Visible = G_Open;
                            // The editor gets a new cell of its own, so the caption label built
                            // above is not added for this control type.
                            div3 = new HtmlGenericControl("div");
                            div3.Controls.Add(htmlEditor);
                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "Label")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // Label-type fields use a fixed two-column cell and show the stored or
                            // default value as read-only text.
                            div3.Attributes.Add("class", "col-lg-2 form-group");
                            LabelSAN = new HtmlGenericControl("label");
                            // The display label's ID is the bare Field_Name, not lblSAN plus the
                            // name, and Combobox_Values_SelectedIndexChanged relies on this when
                            // it toggles Label fields.
                            LabelSAN.ID = Field_Name;
                            LabelSAN.Style["Position"] = "" + "Static" + "";
                            LabelSAN.Style.Add("margin-top", "20px");

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                LabelSAN.InnerHtml = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                LabelSAN.InnerHtml = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                            }
                            else
                            {
                                LabelSAN.InnerHtml = Server.HtmlDecode(Default_Value);
                            }
                            LabelSAN.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "Text Box")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // Plain text fields: MaxLength comes from Field_Length, and the width
                            // rule is the same as for phone fields.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Enabled = Agent_Editable;
                            // A Field_Length of 0 means no MaxLength limit in the browser;
                            // SaveCheck also skips the server length check when it is 0.
                            TextBox1.MaxLength = Field_Length;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Style.Add("float", "left");
                            if (Control_Width != 0)
                            {
                                TextBox1.Style.Add("width", Control_Width + "px !important");
                            }
                            // Control_Lines is overloaded. Values above 1, other than 2 and 7,
                            // give a multi-line box with that many rows (4 gives a four-row text
                            // area). 2 adds the field's Java_Script as onchange. 7 turns on
                            // autocomplete typing.
                            if (Control_Lines > 1 && Control_Lines != 2 && Control_Lines != 7)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = Control_Lines;
                                TextBox1.CssClass = GetControlCss("TextArea");
                            }
                            else
                            {
                                TextBox1.CssClass = GetControlCss("TextBox");
                            }
                            // With Control_Lines 2 the configured script runs on each change in
                            // the browser.
                            if (Control_Lines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dtGroupName.Rows[fieldRow]["Java_Script"].ToString());
                            }

                            // With Control_Lines 7 and no configured script, the default
                            // AutoComplete(this) handler runs on each keypress.
                            if (Control_Lines == 7)
                            {
                                if (dtGroupName.Rows[fieldRow]["Java_Script"].ToString() == "")
                                {
                                    TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                                }
                                else
                                {
                                    TextBox1.Attributes.Add("onkeypress", dtGroupName.Rows[fieldRow]["Java_Script"].ToString());
                                }

                                // A Combo_Value of the form Parent#query puts the part before the
                                // first '#' into a parentControl attribute. For "State#SELECT ..."
                                // that attribute is State, and the client autocomplete can read
                                // it.
                                if (Combo_Value.Contains("#"))
                                {
                                    string[] strCombo = Combo_Value.Split('#');
                                    TextBox1.Attributes.Add("parentControl", strCombo[0]);
                                }
                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                TextBox1.Text = Default_Value;
                            }
                            TextBox1.Visible = G_Open;
                            LabelSAN.Attributes.Add("for", Field_Name);
                            TextBox1.Attributes.Add("autocomplete", "off");
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(TextBox1);

                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // Combo boxes use the same width rule as text boxes.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));
                            DropDownList1 = new DropDownList();
                            DropDownList1.CssClass = GetControlCss(Control_Type);
                            DropDownList1.ID = Field_Name;
                            // The ToolTip holds Master or Log. DropDownList1_SelectedIndexChanged
                            // appends it to "Process_" to find the definition table for this
                            // field.
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            // AppendDataBoundItems keeps items added by hand, such as a stored
                            // value that is not in the list, when the list is data-bound.
                            DropDownList1.AppendDataBoundItems = true;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Style.Add("float", "left");
                            if (Control_Width != 0)
                            {
                                DropDownList1.Style.Add("width", Control_Width + "px !important");
                            }



                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;

                            // Control_Lines 2 makes the combo post back and wires
                            // DropDownList1_SelectedIndexChanged to fill dependent fields on the
                            // server. The handler is attached on every build so the event can fire
                            // on postback. Control_Lines 3 runs the configured script in the
                            // browser instead.
                            if (Control_Lines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(this.DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }
                            if (Control_Lines == 3)
                            {
                                DropDownList1.Attributes.Add("onchange", dtGroupName.Rows[fieldRow]["Java_Script"].ToString());
                            }
                            //*********************
                            // Database DropDown
                            //*********************
                            string tempValue = "";
                            // The selected value follows the usual source order. An empty stored
                            // value falls back to Default_Value, and the result is trimmed before
                            // it is compared with the items.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                tempValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                tempValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                tempValue = Default_Value;
                            }
                            // This second fallback covers a record that exists but has an empty
                            // column; the field's default is then preselected.
                            if (string.IsNullOrEmpty(tempValue))
                            {
                                tempValue = Default_Value;
                            }
                            tempValue = tempValue.Trim();
                            bool controlValueFound = false;
                            // Database-driven list: Combo_Value is SQL whose first column is the
                            // value and second the text, after placeholder and condition
                            // substitution.
                            if (By_Other_DB)
                            {
                                // Each @@Name@@ token is replaced with the quoted value of field
                                // Name. The value comes from the customer row for Master, from the
                                // log row for Log, or else from the live page control. With a
                                // stored State of Goa, "WHERE State=@@State@@" becomes "WHERE
                                // State='Goa'".
                                if (Combo_Value.Contains("@@"))
                                {
                                    // The lazy pattern needs at least one character between the
                                    // two @@ markers and stops at the nearest closing marker, so
                                    // several tokens in one query are matched one by one.
                                    string Pattern = @"@@.*?.@@";

                                    MatchCollection mc = Regex.Matches(Combo_Value, Pattern);

                                    foreach (Match m in mc)
                                    {
                                        try
                                        {
                                            string Controlname = m.Value.Replace("@@", "");
                                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                            {
                                                // Values from the record go through SqlText, so an
                                                // apostrophe in the data is doubled inside the
                                                // quoted literal.
                                                Combo_Value = Combo_Value.Replace(m.Value, "'" + SqlText(dtProcessMaster_Act.Rows[0][Controlname].ToString()) + "'");
                                            }
                                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                            {
                                                Combo_Value = Combo_Value.Replace(m.Value, "'" + SqlText(dtProcessLogTemp.Rows[0][Controlname].ToString()) + "'");
                                            }
                                            else
                                            {
                                                // Page controls are told apart by runtime type name.
                                                // A TextBox gives its Text; anything else is cast to
                                                // DropDownList and gives its selected item's text,
                                                // not its value. Any failure is swallowed by the
                                                // empty catch and leaves that token unreplaced.
                                                string Controltype = Page.FindControl(Controlname).GetType().ToString();
                                                if (Controltype == "System.Web.UI.WebControls.TextBox")
                                                {
                                                    TextBox Text_Box1 = (TextBox)Page.FindControl(Controlname);

                                                    if (Text_Box1 != null)
                                                    {
                                                        Combo_Value = Combo_Value.Replace(m.Value, "'" + Text_Box1.Text.Replace("'", "''") + "'");
                                                    }


                                                }
                                                else
                                                {
                                                    DropDownList Text_Box1 = (DropDownList)Page.FindControl(Controlname);

                                                    Combo_Value = Combo_Value.Replace(m.Value, "'" + SqlText(Text_Box1.SelectedItem.Text) + "'");

                                                }
                                            }

                                        }
                                        catch { }
                                    }
                                }
                                // The form Parent#query keeps only the text after the first '#' as
                                // the SQL and replaces [Condition] with N'<parent value>'.
                                // "State#SELECT City,City FROM T WHERE State=[Condition]" with a
                                // parent value of Goa becomes "SELECT City,City FROM T WHERE
                                // State=N'Goa'".
                                if (Combo_Value.Contains("#"))
                                {
                                    string[] strCombo = Combo_Value.Split('#');
                                    string tempValueCond = "";
                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master" && dtProcessMaster_Act.Columns.Contains(strCombo[0]))
                                    {
                                        tempValueCond = dtProcessMaster_Act.Rows[0][strCombo[0]].ToString();

                                    }
                                    else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Columns.Contains(strCombo[0]))
                                    {
                                        tempValueCond = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                    }
                                    // When the record gives no parent value, a session entry named
                                    // Field_<Parent> is used if present.
                                    if (Session["Field_" + strCombo[0].ToString()] != null && tempValueCond == "")
                                    {
                                        tempValueCond = Session["Field_" + strCombo[0].ToString()].ToString();
                                    }
                                    // The N prefix makes the condition a Unicode literal, so
                                    // non-ASCII parent values compare correctly against nvarchar
                                    // columns.
                                    Combo_Value = strCombo[1].Replace("[Condition]", "N'" + SqlText(tempValueCond) + "'");
                                }
                                // A session entry Field_<Field_Name> supplies the selection when
                                // neither the record nor the default gave one.
                                if (Session["Field_" + Field_Name] != null && tempValue == "")
                                {
                                    tempValue = Session["Field_" + Field_Name].ToString();
                                }
                                // The SQL overload puts a "--Select--" item with value "0" in
                                // front of the data-bound items.
                                BindDropDown(ref DropDownList1, Combo_Value);
                                if (tempValue != "" && DropDownList1.Items.FindByValue(tempValue) != null)
                                {
                                    DropDownList1.SelectedValue = tempValue;
                                }


                                // When the stored value is not among the items, it is appended as
                                // an extra item and selected, so a value that has since left the
                                // list still shows and is saved back unchanged.
                                if (DropDownList1.SelectedValue == tempValue)
                                {
                                    controlValueFound = true;
                                }
                                else if ((tempValue != "") && !controlValueFound)
                                {
                                    // The appended item uses the trimmed value as both text and
                                    // value.
                                    DropDownList1.Items.Add(tempValue.Trim());
                                    controlValueFound = true;
                                    DropDownList1.SelectedValue = tempValue.Trim();
                                }
                            }
                            //***************************
                            // Database DropDown
                            //**************************
                            else
                            {
                                // Static list: a "--Select--" item with value "" comes first, then
                                // each comma-separated entry trimmed. For "Yes,No,Maybe" with a
                                // stored No, No is selected.
                                string[] comboFill = Combo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string item in comboFill)
                                {
                                    DropDownList1.Items.Add(item.Trim());
                                }
                                foreach (string item in comboFill)
                                {
                                    // The stored value is compared with the untrimmed entry, so
                                    // entries with spaces around commas match only when the stored
                                    // value has the same spaces.
                                    if (tempValue == item)
                                    {
                                        DropDownList1.SelectedValue = tempValue;
                                        controlValueFound = true;
                                        break;
                                    }
                                }

                                // A stored value missing from the list, such as Later, is appended
                                // and selected, as in the database branch.
                                if ((tempValue != "") && !controlValueFound)
                                {
                                    DropDownList1.Items.Add(tempValue.Trim());
                                    controlValueFound = true;
                                    DropDownList1.SelectedValue = tempValue.Trim();
                                }
                            }
                            DropDownList1.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(DropDownList1);

                            // When nothing could be selected, an extra label
                            // lblstrSelectedValue<Field_Name> shows the raw stored value (possibly
                            // empty) next to the list.
                            if (!controlValueFound)
                            {
                                LabelSAN = new HtmlGenericControl("label");
                                LabelSAN.ID = "lblstrSelectedValue" + Field_Name;
                                LabelSAN.InnerHtml = tempValue;
                                div3.Controls.Add(LabelSAN);
                            }
                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "List Box")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div"); 
                            }
                            // List boxes allow multiple selection. Their stored value is a
                            // comma-separated list that SelectListBoxWithCommaSeperated turns back
                            // into selected items.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));
                            ListBox1 = new ListBox();
                            ListBox1.CssClass = GetControlCss(Control_Type);
                            ListBox1.ID = Field_Name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.Enabled = Agent_Editable;
                            ListBox1.Font.Size = Font_Size;
                            // Every list box gets the field's Java_Script as onchange, whatever
                            // Control_Lines holds.
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;
                            ListBox1.Attributes.Add("onchange", dtGroupName.Rows[fieldRow]["Java_Script"].ToString());
                            //*********************
                            // Database ListBox
                            //*********************
                            string tempValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                tempValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                tempValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                tempValue = Default_Value;
                            }
                            // With By_Other_DB, Combo_Value is SQL passed to BindListBox; no @@ or
                            // # substitution is done for list boxes.
                            if (By_Other_DB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, tempValue);
                            }
                            //***************************
                            // Database ListBox
                            //**************************
                            else
                            {
                                // Static items are added as written, without trimming, so "A, B"
                                // gives items "A" and " B".
                                string[] comboFill = Combo_Value.Split(',');
                                foreach (string item in comboFill)
                                {
                                    ListBox1.Items.Add(item);
                                }
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, tempValue);
                            }
                            ListBox1.Style.Add("float", "left");
                            if (Control_Width != 0)
                            {
                                ListBox1.Style.Add("width", Control_Width + "px !important");
                            }
                            ListBox1.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(ListBox1);
                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "Radio Button")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // Radio items always come from the comma list in Combo_Value; there is
                            // no database option for radio buttons.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = Field_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.Enabled = Agent_Editable;
                            RadioButtonList1.Font.Size = Font_Size;
                            RadioButtonList1.Attributes.Add("class", GetControlCss(Control_Type));
                            // Control_Lines 2 lays the options out in a row; any other value
                            // stacks them vertically.
                            if (Control_Lines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }
                            // Items are added untrimmed, so the stored value has to match an entry
                            // exactly, spaces included.
                            string[] radioFill = Combo_Value.Split(',');
                            foreach (string item in radioFill)
                            {
                                RadioButtonList1.Items.Add(item);
                            }
                            string tempValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                tempValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                tempValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                tempValue = Default_Value;
                            }
                            // Only an exact match is selected; with no match, no option is checked
                            // and SaveCheck treats the field as blank.
                            foreach (string item in radioFill)
                            {
                                if (tempValue == item)
                                {
                                    RadioButtonList1.SelectedValue = tempValue;
                                    break;
                                }
                            }

                            RadioButtonList1.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(RadioButtonList1);
                            div2.Controls.Add(div3);
                        }
                        else if (Control_Type == "Check Box")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // Check boxes take their cell width from the caption like the other
                            // controls.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = Agent_Editable;
                            CheckBox1.Font.Size = Font_Size;
                            // The stored text is read through StringToBoolean only when it is not
                            // empty, so an empty column leaves the box unchecked.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (!string.IsNullOrEmpty(dtProcessMaster_Act.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Master")
                            {
                                if (!string.IsNullOrEmpty(dtProcessMaster_Act.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                }
                            }
                            else
                            {
                                // Defaults are read as "0" for unchecked and "1" for checked; any
                                // other default leaves the box unchecked.
                                if (Default_Value == "0")
                                {
                                    CheckBox1.Checked = false;
                                }
                                else if (Default_Value == "1")
                                {
                                    CheckBox1.Checked = true;
                                }
                            }
                            CheckBox1.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(CheckBox1);
                            div2.Controls.Add(div3);
                        }
                        // To show Date from DropDown in add ,From Current day,From previous day + 1 in Next Contact Date
                        else if (Control_Type == "Date Time Picker")
                        {
                            // Label with text top
                            if (Heading_Text_Align == "Top")
                            {
                                div3 = new HtmlGenericControl("div");
                            }
                            // A flex container holds the date box and, for Date Time fields, the
                            // hour and minute lists side by side.
                            HtmlGenericControl newHTML = new HtmlGenericControl("div");
                            newHTML.Attributes.CssStyle.Add("display", "flex");
                            newHTML.Attributes.CssStyle.Add("float", "right");


                            // The date box takes half the container width; Date Time fields are
                            // also given a fixed 80 px width.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Attributes.CssStyle.Add("width", "50%!important");
                            TextBox1.CssClass = GetControlCss(Control_Type);
                            TextBox1.Enabled = Agent_Editable;

                            if (Field_Type == "Date Time")
                            {
                                TextBox1.Width = 80;
                            }
                            if (Control_Lines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dtGroupName.Rows[fieldRow]["Java_Script"].ToString());
                            }
                            TextBox1.Font.Size = Font_Size;
                            string HH = "00";
                            string MM = "00";
                            // Stored dates are read as month/day/year text and shown as
                            // day/month/year, the format the calendar extender uses.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string[] sDate;
                                    // The first ten characters are taken, then cut at any space,
                                    // then the first two parts are swapped: "03/25/2024 10:30:00
                                    // AM" becomes "25/03/2024", and "3/5/2024 1:00" becomes
                                    // "3/5/2024" and then "5/3/2024". The stored text needs at
                                    // least ten characters.
                                    string srDate = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (srDate.IndexOf(' ') > 0)
                                    {
                                        srDate = srDate.Substring(0, srDate.IndexOf(' '));
                                    }
                                    sDate = new string[3];
                                    sDate = srDate.Split('/');
                                    // Needs three slash-separated parts; a value without two
                                    // slashes throws on the index.
                                    TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                                    if (Field_Type == "Date Time")
                                    {
                                        // The time is read from the full stored text split on
                                        // spaces: "03/25/2024 02:15:00 PM" gives "02:15:00" and
                                        // "PM".
                                        srDate = dtProcessMaster_Act.Rows[0][Field_Name].ToString();

                                        if (srDate.IndexOf(' ') > 0)
                                        {
                                            string[] timess = srDate.Split(' ');
                                            if (timess.Length > 1)
                                            {
                                                string[] timesss = timess[1].Split(':');
                                                if (timesss.Length > 1)
                                                {
                                                    if (timess.Length == 3)
                                                    {
                                                        // With a three-part value, PM adds 12 to the hour
                                                        // (02 becomes 14), and a one-digit AM hour is padded
                                                        // (9 becomes 09) so it matches the 00 to 23 list.
                                                        if (timess[2] == "PM")
                                                        {
                                                            timesss[0] = (FunctionClassObj.StringToInt(timesss[0]) + 12).ToString();
                                                        }
                                                        else
                                                        {
                                                            //To show in dd format
                                                            if (timesss[0].Length == 1)
                                                            {
                                                                timesss[0] = "0" + timesss[0];
                                                            }
                                                        }

                                                    }

                                                    // HH and MM are chosen in the hour and minute lists
                                                    // built below; without a time part they stay 00.
                                                    HH = timesss[0];
                                                    MM = timesss[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string[] sDate;
                                    // Log dates follow the same month/day/year to day/month/year
                                    // swap as Master dates.
                                    string srDate = dtProcessLogTemp.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (srDate.IndexOf(' ') > 0)
                                    {
                                        srDate = srDate.Substring(0, srDate.IndexOf(' '));
                                    }
                                    sDate = new string[3];
                                    sDate = srDate.Split('/');
                                    TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                                    if (Field_Type == "Date Time")
                                    {
                                        srDate = dtProcessLogTemp.Rows[0][Field_Name].ToString();

                                        if (srDate.IndexOf(' ') > 0)
                                        {
                                            string[] timess = srDate.Split(' ');
                                            if (timess.Length > 1)
                                            {
                                                string[] timesss = timess[1].Split(':');
                                                if (timesss.Length > 1)
                                                {
                                                    // For Log values the hour and minute are taken as
                                                    // written, without the AM/PM adjustment done for
                                                    // Master values.
                                                    HH = timesss[0];
                                                    MM = timesss[1];

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (Default_Value != "")
                            {
                                // A default date is swapped the same way, so "12/31/2024" is shown
                                // as "31/12/2024".
                                string[] sDate;
                                sDate = new string[3];
                                sDate = Default_Value.Split('/');
                                TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                            }
                            TextBox1.Visible = G_Open;
                            div3.Controls.Add(LabelSAN);
                            div3.Controls.Add(new LiteralControl("<br />"));
                            newHTML.Controls.Add(TextBox1);

                            // Date Time fields add hour and minute lists with IDs HH_<Field_Name>
                            // and MM_<Field_Name>; SaveUpadteData reads them back by those names.
                            if (Field_Type == "Date Time")
                            {
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "HH_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.Width = 60;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;
                                // The hour items run 00 to 23 and the minute items 00 to 59,
                                // zero-padded so they match the padded HH and MM strings.
                                for (int hh = 0; hh < 24; hh++)
                                {
                                    if (hh < 10)
                                    {
                                        DropDownList1.Items.Add("0" + hh.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(hh.ToString());
                                    }
                                }
                                // SelectValue picks the item equal to the parsed hour, 00 when no
                                // time was found.
                                FunctionClassObj.SelectValue(ref DropDownList1, HH);
                                DropDownList1.Visible = G_Open;
                                newHTML.Controls.Add(DropDownList1);
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "MM_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.Width = 60;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;
                                for (int mm = 0; mm < 60; mm++)
                                {
                                    if (mm < 10)
                                    {
                                        DropDownList1.Items.Add("0" + mm.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(mm.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, MM);
                                DropDownList1.Visible = G_Open;
                                newHTML.Controls.Add(DropDownList1);
                            }
                            div3.Controls.Add(newHTML);
                            //If Date Time Picker is editable then only sho Calender Extender
                            if (Agent_Editable)
                            {
                                // The calendar popup is created only for editable fields, so
                                // read-only dates cannot be changed through it.
                                AjaxControlToolkit.CalendarExtender calenderExt = new AjaxControlToolkit.CalendarExtender();
                                calenderExt.ID = "Calender_" + Field_Name;
                                calenderExt.Enabled = true;
                                // The dd/MM/yyyy format matches the day-first text put in the box
                                // above, which SaveUpadteData swaps back to month-first.
                                calenderExt.Format = "dd/MM/yyyy";
                                calenderExt.TargetControlID = Field_Name;
                                // The extender goes into UpdatePanel1's content rather than the
                                // field cell and finds its text box by TargetControlID, which is
                                // the Field_Name.
                                UpdatePanel1.ContentTemplateContainer.Controls.Add(calenderExt);
                            }
                            div2.Controls.Add(div3);

                        }
                        else if (Control_Type == "Time")
                        {
                            // Time fields have no text box, only HH_ and MM_ lists.
                            HtmlGenericControl newHTML = new HtmlGenericControl("div");
                            newHTML.Attributes.CssStyle.Add("display", "flex");
                            // The cell width uses the "Combo Box" rule.
                            div3.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, "Combo Box"));
                            string HH = "00";
                            string MM = "00";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() != "")
                                {
                                    // A stored value such as "09:45:00" is split on ':' into hour
                                    // 09 and minute 45; a value without ':' leaves both at 00.
                                    if (dtProcessMaster_Act.Rows[0][Field_Name].ToString().Contains(":"))
                                    {
                                        HH = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Split(':')[0];
                                        MM = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Split(':')[1];

                                    }
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Rows[0][Field_Name].ToString() != "")
                            {
                                if (dtProcessLogTemp.Rows[0][Field_Name].ToString().Contains(":"))
                                {
                                    HH = dtProcessLogTemp.Rows[0][Field_Name].ToString().Split(':')[0];
                                    MM = dtProcessLogTemp.Rows[0][Field_Name].ToString().Split(':')[1];

                                }
                            }
                            // The hour and minute lists are built exactly as for Date Time
                            // pickers.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "HH_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                            DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                            DropDownList1.Width = 60;
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;
                            for (int hh = 0; hh < 24; hh++)
                            {
                                if (hh < 10)
                                {
                                    DropDownList1.Items.Add("0" + hh.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(hh.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, HH);
                            DropDownList1.Visible = G_Open;
                            newHTML.Controls.Add(DropDownList1);
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "MM_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                            DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                            DropDownList1.Width = 60;
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;
                            for (int mm = 0; mm < 60; mm++)
                            {
                                if (mm < 10)
                                {
                                    DropDownList1.Items.Add("0" + mm.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(mm.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, MM);
                            DropDownList1.Visible = G_Open;
                            newHTML.Controls.Add(DropDownList1);
                            div3.Controls.Add(newHTML);

                        }
                        //------------------------------------

                        // Required Field in Log
                        div2.Controls.Add(div3);
                        if (Allow_Null == false)
                        {
                            // Required fields get a RequiredFieldValidator with a callout popup.
                            // Both are in the "save" validation group, so only controls validating
                            // that group trigger them.
                            RequiredFieldValidator reqVal = new RequiredFieldValidator();
                            AjaxControlToolkit.ValidatorCalloutExtender valExt = new AjaxControlToolkit.ValidatorCalloutExtender();
                            reqVal.ID = "rfv_" + Field_Name;
                            // A Time field has no control named after itself, so its validator
                            // checks the minute list instead.
                            if (Control_Type == "Time")
                            {
                                reqVal.ControlToValidate = "MM_" + Field_Name;
                            }
                            else
                            {
                                reqVal.ControlToValidate = Field_Name;
                            }
                            reqVal.ErrorMessage = Field_Description + " required !";
                            reqVal.Style.Add("color", "red");
                            reqVal.Text = "*";
                            // SetFocusOnError moves the cursor to the first empty required field
                            // when client validation fails.
                            reqVal.ValidationGroup = "save";
                            reqVal.SetFocusOnError = true;
                            valExt.ID = "vce_" + Field_Name;
                            valExt.TargetControlID = "rfv_" + Field_Name;
                            div3.Controls.Add(reqVal);
                            div3.Controls.Add(valExt);
                            div2.Controls.Add(div3);
                            div2.Controls.Add(div3);
                        }
                        //9 fields process load all fileds
                        if (((fieldRow > 0) && (((fieldRow + 1) % no_of_columns) == 0)))
                        {
                            // After every no_of_columns-th field (except the first field) a
                            // full-width spacer div forces a break. With 3 columns this happens
                            // after positions 2, 5 and 8.
                            HtmlGenericControl div4 = new HtmlGenericControl("div");
                            div4.Attributes.Add("style", "width:100%");
                            div2.Controls.Add(div4);
                        }
                    }
                    div1.Controls.Add(div2);
                    // Moves the slice to the next row. to stops at the field count, so the last
                    // row holds just the remaining fields: with 7 fields and 3 columns it ends at
                    // 7.
                    from = from + no_of_columns;
                    if ((to + no_of_columns) <= dtGroupName.Rows.Count)
                    {
                        to = to + no_of_columns;
                    }
                    else
                    {
                        to = dtGroupName.Rows.Count;
                    }
                }
            }
            // The group section is added even when the group had no matching fields.
            paraPlaceHolder.Controls.Add(div1);
        }
    }

    /// <summary>
    /// Shows or hides a Master group's fields when its controlling combo changes. The button to
    /// toggle has the combo's ID without its first three characters, so ddlPayment gives Payment.
    /// Fields whose Group_Value equals the selection, or that have none, become visible. The group
    /// is then marked open in the cached group table.
    /// </summary>
    public void Combobox_Values_SelectedIndexChanged(Object sender, EventArgs e)
    {
        DropDownList1 = (DropDownList)sender;
        string DropDownList1SelectedValue_Value = DropDownList1.SelectedValue;
        // The combo's ToolTip has to contain the selected value. An empty selection always passes,
        // because every string contains the empty string.
        if (DropDownList1.ToolTip.Contains(DropDownList1SelectedValue_Value))
        {
            // The button's ToolTip names the group it controls; it is compared with column 0
            // (Group_Name) of the cached group table.
            Button1 = (Button)Page.FindControl(DropDownList1.ID.Substring(3));
            if (Button1 != null)
            {
                // This is the same DataTable object held in ViewState, so the G_Open edit below is
                // saved with view state and read by GetTableFields on the next request.
                dtTemp = (DataTable)ViewState["Process_Master"];
                for (int nRow = 0; nRow < dtTemp.Rows.Count; nRow++)
                {
                    if (dtTemp.Rows[nRow][0].ToString() == Button1.ToolTip)
                    {
                        // The group's fields are re-read from the database each time rather than
                        // taken from the cached definitions.
                        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 AND Group_Name = '" + Button1.ToolTip + "' ORDER BY Order_No");
                        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                        {
                            string Field_Description = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                            string Group_Value = dtProcessMaster.Rows[i]["Group_Value"].ToString();
                            bool _Visible = false;
                            // A field with no Group_Value belongs to the whole group and is shown
                            // whatever the selection.
                            if (DropDownList1SelectedValue_Value == Group_Value || string.IsNullOrEmpty(Group_Value))
                            {
                                _Visible = true;
                            }
                            // Captions are found as lblSAN<Field_Name>, the ID GetTableFields
                            // gives them. Control IDs are the bare Field_Name.
                            LabelSAN = (HtmlGenericControl)Page.FindControl("lblSAN" + Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = _Visible;
                            }
                            if (Control_Type == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = _Visible;
                                }
                            }
                            else if (Control_Type == "Combo Box")
                            {
                                DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = _Visible;
                                }

                            }
                            else if (Control_Type == "List Box")
                            {
                                ListBox1 = (ListBox)Page.FindControl(Field_Name);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = _Visible;
                                }
                            }
                            else if (Control_Type == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = _Visible;
                                }
                            }
                            else if (Control_Type == "Date Time Picker")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = _Visible;
                                }
                                if (Field_Type == "Date Time")
                                {
                                    DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = _Visible;
                                    }
                                    DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = _Visible;
                                    }
                                }

                            }
                            else if (Control_Type == "Label")
                            {
                                // Label-type fields carry their value in a label whose ID is the
                                // bare Field_Name, so that is the ID looked up here.
                                LabelSAN = (HtmlGenericControl)Page.FindControl(Field_Name);
                                if (LabelSAN != null)
                                {
                                    LabelSAN.Visible = _Visible;
                                }

                            }
                        }
                        
                        // Only a closed (+) group changes state: the button becomes "-", G_Open
                        // becomes 'Yes' in the cache, and the method returns after the first
                        // matching group.
                        if (Button1.Text == "+")
                        {
                            Button1.Text = "-";
                            dtTemp.Rows[nRow]["G_Open"] = "Yes";
                            dtTemp.AcceptChanges();
                            return;
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Server-side cascade for combos with Control_Lines 2. The changed field's Java_Script is read
    /// as lines of "Target#SQL". For each target, a text box is set to the scalar result of the
    /// SQL. A Log dropdown is refilled either by filtering its "Parent-Child" list or by running
    /// the SQL with the selected value as [Condition].
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(Object sender, EventArgs e)
    {
        DropDownList ddlSender = (DropDownList)sender;
        // The ToolTip set in GetTableFields (Master or Log) gives the table name Process_Master or
        // Process_Log, and the sender's ID is its Field_Name.
        string isThidDB = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + ddlSender.ToolTip.ToString() + " Where Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + ddlSender.ID + "'");
        string Java_Script = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + ddlSender.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + ddlSender.ID + "'");
        // Splitting on each character of the newline string breaks "A#x\r\nB#y" into "A#x", "",
        // "B#y"; the empty entries are skipped just below.
        string[] JavaScriptObject = Java_Script.Split(Environment.NewLine.ToCharArray());

        foreach (string item in JavaScriptObject)
        {
            // Blank lines in the Java_Script setting do nothing.
            if (item.Trim() == "")
            {
                continue;
            }
            // Element 0 is the target field name and element 1 the SQL; any text after a second
            // '#' is ignored.
            string[] JavaScript = item.Split('#');
            string JavaScript_Select = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + ddlSender.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + JavaScript[0].ToString() + "'");
            string Field_Name = JavaScript[0].ToString();
            // The target has to exist on the page: FindControl returning null makes GetType throw,
            // and nothing in this method catches it.
            string Controltype = Page.FindControl(Field_Name).GetType().ToString();
            if (Controltype == "System.Web.UI.WebControls.TextBox")
            {
                TextBox Text_Box1 = (TextBox)Page.FindControl(Field_Name);

                if (Text_Box1 != null)
                {
                    // Doubled apostrophes in the stored SQL are undone, then [Condition] becomes
                    // N'<selected value>'. Picking Goa turns "WHERE State=[Condition]" into "WHERE
                    // State=N'Goa'".
                    string Combo_Value = JavaScript[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + SqlText(ddlSender.SelectedValue) + "'"); ;

                    // @@Name@@ tokens are filled from live page controls the same way as in
                    // GetTableFields, except that a missing control here throws instead of being
                    // skipped.
                    if (Combo_Value.Contains("@@"))
                    {
                        string Pattern = @"@@.*?.@@";

                        MatchCollection mc = Regex.Matches(Combo_Value, Pattern);

                        foreach (Match m in mc)
                        {
                            string Controlname = m.Value.Replace("@@", "");

                            // A TextBox gives its Text with apostrophes doubled; any other control
                            // is cast to DropDownList and gives its selected item's text.
                            string Controltype1 = Page.FindControl(Controlname).GetType().ToString();
                            if (Controltype1 == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox Text_Box2 = (TextBox)Page.FindControl(Controlname);

                                if (Text_Box2 != null)
                                {
                                    Combo_Value = Combo_Value.Replace(m.Value, "'" + Text_Box2.Text.Replace("'", "''") + "'");
                                }


                            }
                            else
                            {
                                DropDownList Text_Box2 = (DropDownList)Page.FindControl(Controlname);

                                Combo_Value = Combo_Value.Replace(m.Value, "'" + SqlText(Text_Box2.SelectedItem.Text) + "'");

                            }
                        }
                    }
                    // The first column of the first row returned by the finished query becomes the
                    // target box's text.
                    Text_Box1.Text = FunctionClassObj.ExecuteScalarString(Combo_Value);
                }
            }
            else
            {
                // Dropdown targets are looked up only inside PlaceHolder_Log, so only Log fields
                // can be cascade targets.
                DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(JavaScript[0].ToString());

                //Add Item in list
                if (Convert.ToBoolean(isThidDB) == false)
                {
                    // Static cascade: the target's Combo_Value is a list of "Parent-Child" pairs.
                    // With "Goa-Panaji,Goa-Margao,Kerala-Kochi" and Goa selected, the target
                    // becomes --Select--, Panaji, Margao. Convert.ToBoolean above needs
                    // By_Other_DB stored as True or False.
                    string[] comboFill = JavaScript_Select.Split(',');

                    // Items are removed one by one from the front until the list is empty.
                    while (DropDownList1.Items.Count > 0)
                    {
                        DropDownList1.Items.RemoveAt(0);
                    }

                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items[0].Value = "";
                    foreach (string item1 in comboFill)
                    {
                        // Each pair is split on '-'. The parent part is compared trimmed and
                        // case-insensitively, so "goa - Panaji" matches a selected GOA. A matching
                        // entry without a '-' has no element 1 and throws.
                        string[] comboFill1 = item1.Split('-');
                        if (comboFill1[0].ToLower().Trim() == ddlSender.SelectedValue.ToLower().Trim())
                        {
                            DropDownList1.Items.Add(comboFill1[1].Trim());
                        }
                    }


                }
                else
                {
                    // Choosing the first (placeholder) item in the sender resets the target to a
                    // single "--Select--" with value "".
                    if (ddlSender.SelectedIndex != 0)
                    {
                        // The previous selection is kept as the value of a temporary placeholder,
                        // which the clear before data binding below then removes.
                        string cboAdd1 = DropDownList1.SelectedValue;
                        DropDownList1.Items.Clear();
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = cboAdd1;
                        // Same quote and [Condition] handling as the text box case, applied to the
                        // dropdown's query.
                        string Combo_Value = JavaScript[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + SqlText(ddlSender.SelectedValue) + "'");
                        if (Combo_Value.Contains("@@"))
                        {
                            string Pattern = @"@@.*?.@@";

                            MatchCollection mc = Regex.Matches(Combo_Value, Pattern);

                            foreach (Match m in mc)
                            {
                                string Controlname = m.Value.Replace("@@", "");

                                string Controltype1 = Page.FindControl(Controlname).GetType().ToString();
                                if (Controltype1 == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox Text_Box2 = (TextBox)Page.FindControl(Controlname);

                                    if (Text_Box2 != null)
                                    {
                                        Combo_Value = Combo_Value.Replace(m.Value, "'" + Text_Box2.Text.Replace("'", "''") + "'");
                                    }


                                }
                                else
                                {
                                    DropDownList Text_Box2 = (DropDownList)Page.FindControl(Controlname);

                                    Combo_Value = Combo_Value.Replace(m.Value, "'" + SqlText(Text_Box2.SelectedItem.Text) + "'");

                                }
                            }
                        }
                        // The query result gives value from column 0 and text from column 1; a
                        // result with fewer than two columns throws at the column lookup.
                        dtTemp = FunctionClassObj.GetData(Combo_Value);
                        DropDownList1.Items.Clear();
                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                        DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                        try
                        {
                            // The placeholder is inserted before DataBind. With
                            // AppendDataBoundItems on it stays first, and its value is
                            // "--Select--", unlike the "" used in the static branch. Binding
                            // errors are swallowed and leave just the placeholder.
                            DropDownList1.Items.Insert(0, "--Select--");
                            DropDownList1.Items[0].Value = "--Select--";
                            DropDownList1.DataBind();
                        }
                        catch { }
                    }
                    else
                    {
                        // Resets the target to an empty "--Select--" when the sender is back on
                        // its first item.
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                    }
                }
            }
        }
        // After the lists are rebuilt, the client script ShowHide() runs once so the browser can
        // re-apply its own show/hide rules.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "ddl", "ShowHide();", true);
    }
    //On RowCreated event of the GridView control, you can access the data row
    //by using the GridViewRowEventArgs.Row property.
    //The GridViewRowEventArgs.Row property represents the current row being created.
    //When this method is called, a data from the DataSource is bounded to the row.
    //Cell at index :2 here is 'CRM Id' which is hidden
    protected void gvLogTable_RowCreated(Object sender, GridViewRowEventArgs e)
    {
        // Every row type, header included, must have at least three cells, or indexing cell 2
        // throws.
        e.Row.Cells[2].Visible = false;
    }
    /// <summary>
    /// Fills the sub-disposition list for the chosen call status and records whether a
    /// sub-disposition is required, which SaveCheck() enforces on save.
    /// </summary>
    protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The process id comes from the PID query value here, not from lblprocessid, so the two
        // must agree for the status to be found.
        DataTable dt = FunctionClassObj.GetData("SELECT Sub_Dispositions,ISNULL(Sub_Disposition_Required,0)Sub_Disposition_Required,ISNULL(Attachment_Mandatory,0)Attachment_Mandatory FROM CallStatus WHERE PID=" + SqlNumber(Request.QueryString["PID"]) + " AND Call_Status='" + SqlText(ddlCallStatus.SelectedValue) + "'");
        if (dt.Rows.Count > 0)
        {
            // The required flag is kept in a check box so SaveCheck can read it on the save
            // postback.
            Sub_Disposition_Required.Checked = FunctionClassObj.StringToBoolean(dt.Rows[0]["Sub_Disposition_Required"].ToString());
            // Sub_Dispositions is a comma list, so "A, B,,C" becomes --Select--, A, B, C. When the
            // status has no row, the previous list is left as it was.
            BindDropDown(ref ddlSubDisposition, (dt.Rows[0]["Sub_Dispositions"].ToString()).Split(','));
        }
    }

    /// <summary>
    /// Fills a dropdown from an array behind a "--Select--" item whose value is "". Other fillers
    /// use "0" (SQL overload) or "--Select--" (BindDropDownOtherServer), so code testing for
    /// "nothing chosen" should use SelectedIndex or the matching value.
    /// </summary>
    public void BindDropDown(ref DropDownList ddl, string[] arr)
    {
        ddl.Items.Clear();
        ddl.Items.Add("--Select--");
        ddl.Items[0].Value = "";
        foreach (string item in arr)
        {
            // Only exactly empty entries are skipped; a single space passes and is added as an
            // empty item after trimming.
            if (item != "")
            {
                ddl.Items.Add(item.Trim());
            }
        }
    }
    /// <summary>
    /// Fills a dropdown from SQL: column 0 is the value and column 1 the text, with a "--Select--"
    /// item valued "0" put first and selected. Any exception is swallowed, which leaves the list
    /// cleared or partly filled.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                // Columns are taken by position, so the query must return the value column first
                // and the text column second.
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                // The placeholder is inserted after DataBind so binding cannot remove it; being at
                // index 0 it is the selected item, and its text is set again.
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Save flow. Three validation passes, each showing its own message and stopping on failure.
    /// Then the Master save, SrNo resolution, the Log save, the callback or completion update of
    /// the mapping row, the attempt count, clearing the duplicate-dial lock, and marking the page
    /// saved. An exception shows its message, but database writes already made stay in place.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Order of checks: disposition and callback rules first, then Master fields, then Log
            // fields. The branches are empty because each check has already shown its message and
            // focused the offending control.
            if (SaveCheck() == false)
            {

            }
            else if (SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master") == false)
            {
            }
            else if (SaveCheck(dtProcessLog, PlaceHolder_Log, "Log") == false)
            {
            }
            else
            {
                //Clean Process wise data
                CleanDataProcessWise();
                // The Master save runs first so a new customer row exists and Master_Id is filled
                // before the log row is inserted with it.
                SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
                //After Log SrNo lost its value so get it from DB
                //First time when call process get assigned then SrNo does'nt exist so 
                //Calculate SrNo from Database and update in Campaign mappping table

                if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
                {
                    // getCampaignSrNo works out the serial number from the customer, process and
                    // campaign ids when the page had none.
                    lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
                }
                else if (FunctionClassObj.ExecuteScalar("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + lblSrNo.Text + "") <= 0)
                {
                    // When no mapping row has the current SrNo, it is looked up again by customer
                    // id, and worked out afresh only if that also returns nothing.
                    if (Master_Id.Text != "")
                    {
                        lblSrNo.Text = FunctionClassObj.ExecuteScalarString("SELECT SRNO FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE CUSTOMER_ID=" + Master_Id.Text + "");
                    }
                    if (lblSrNo.Text == "")
                    {
                        lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
                    }
                }
                // The log row is saved only after SrNo is settled, because the insert writes
                // lblSrNo into the log's SrNo column.
                SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");
                // A positive log id (new or updated) is stored as Last_Log_Id on the mapping row.
                if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
                {
                    // Last_Log_Id on the mapping row points at the log row just written for this
                    // customer.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Last_Log_Id = " + lblLogId.Text + " WHERE SrNo = " + lblSrNo.Text + "");
                }
                //Execute order
                //1-SetAutoCallBack
                //2-Update Campaign_Mapping table
                bool isAutoCallBackSet = false;
                // An automatic callback is worked out only when the agent left the callback date
                // empty; a date entered by hand always wins.
                if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
                {
                    isAutoCallBackSet = SetAutoCallBack();
                }

                // A callback date (entered or automatic) sends the mapping row back for redial;
                // without one the row is marked dialed and its callback time cleared.
                if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
                {
                    // The callback type records who set it: "Telecaller " plus the LoginServer
                    // query value, or the system text when SetAutoCallBack filled the date.
                    string CallbackType = "Telecaller " + Request.QueryString["LoginServer"];
                    if (isAutoCallBackSet)
                    {
                        CallbackType = "System callback on disposition";
                    }
                    // With no alternative number given, the callback dials the record's own phone
                    // number.
                    if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
                    {
                        Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                    }


                    // The mapping row is updated for the callback only when the callback was
                    // automatic or the status's SetCallBackNotRequired is false. A status missing
                    // from CallStatus counts as True, so the row is then left untouched.
                    if (isAutoCallBackSet || Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "' ELSE SELECT 'True' SetCallBackNotRequired")) == false)
                    {
                        // Map_To_Agent=0 and Dialed='False' put the record back in the pool, due
                        // at the converted callback date plus the chosen hour and minute.
                        // Last_Call_Time uses the web server's clock in MM/dd/yyyy HH:mm:ss form.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET "
                                        + "Map_To_Agent=0,Dialed = 'False',Agent_Id = '" + SqlText(lblagentName.Text) + "',Call_Again_Time = '" + SqlText(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim())) + " "
                                        + "" + SqlText(callbacktimeHr.SelectedValue) + ":" + SqlText(callbacktimeMm.SelectedValue) + "',Last_Call_Time = '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "',Disposition = '" + SqlText(ddlCallStatus.SelectedValue) + "',"
                                        + "Call_Again_PhoneNo = '" + SqlText(Call_Again_PhoneNo.Text) + "',Call_Again_Type = '" + SqlText(CallbackType) + "' "
                                        + "WHERE SrNo = '" + lblSrNo.Text + "'");
                    }
                }
                else
                {
                    // No callback: Dialed='True', the disposition is stored and any earlier
                    // Call_Again_Time is cleared.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET "
                                       + "Dialed = 'True',Agent_Id = '" + SqlText(lblagentName.Text) + "',Call_Again_Time = NULL,"
                                       + "Last_Call_Time = '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "',Disposition = '" + SqlText(ddlCallStatus.SelectedValue) + "' "
                                       + "WHERE SrNo = '" + lblSrNo.Text + "'");
                }
                // No_Of_Attempts is raised to the number of log rows for this SrNo when lower, so
                // 2 attempts with 3 log rows becomes 3. It is never lowered.
                int No_Of_Attempts = FunctionClassObj.ExecuteScalar("SELECT ISNULL(No_Of_Attempts,0) FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
                int Log_Count = FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + lblprocessid.Text + "_Log WHERE SrNo = " + lblSrNo.Text);
                // Only a lower count is corrected; a count already at or above the log count stays
                // as it is.
                if (No_Of_Attempts < Log_Count)
                {
                    FunctionClassObj.ExecuteReader("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = " + Log_Count + " WHERE SrNo = " + lblSrNo.Text);
                }
                // Clears this agent's entry in Check_Duplicate_Dial.
                FunctionClassObj.ExecuteCommand("DELETE FROM Check_Duplicate_Dial WHERE AgentName='" + SqlText(lblagentName.Text) + "'");
               

                // Marks the CRM page saved and, for a completed disposition, signals the logout
                // described in LogOutFromSIBPage.
                LogOutFromSIBPage();

                DisplayMessage("Record Save successfully", "success");
                //To Happen TabClose, DisablePageAfterSave which helps to trigger Close tab on disposition after consecutive 3rd next dispostion button
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "disabled",
                    "DisablePageAfterSave();", true);
            }
        }
        catch (Exception ex)
        {
            // Any exception from the save steps ends up here as an error toast with the exception
            // message.
            DisplayMessage("Error:" + ex.Message);
        }
    }
    /// <summary>
    /// Fills the callback date and time from the chosen status's auto-callback offset, as long as
    /// the record has not reached the process's Max_Try_For_AutoCallBack attempts (0 means no
    /// limit). Returns true only when a date was filled. Errors are shown in the error panel and
    /// return false.
    /// </summary>
    public bool SetAutoCallBack()
    {
        bool IsAutoCallBackSet = false;
        try
        {
            // SUM over the single mapping row gives its attempt count.
            int No_Of_Attempts = FunctionClassObj.ExecuteScalar("SELECT SUM(No_Of_Attempts) FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
            int Max_Autocallback_Count = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Max_Try_For_AutoCallBack,0) FROM Process WHERE pid=" + lblprocessid.Text + "");
            // With a limit of 3, records with 0 to 2 attempts still get automatic callbacks and a
            // record with 3 does not.
            if (Max_Autocallback_Count == 0 || ((Max_Autocallback_Count > 0) && No_Of_Attempts < Max_Autocallback_Count))
            {
                // Only statuses with a positive day, hour or minute offset qualify; Map_To_Agent
                // is selected but not used here.
                DataTable dtAutocallBack = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0) AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "'");
                if (dtAutocallBack.Rows.Count > 0)
                {
                    // The offset is converted to minutes: 1 day, 2 hours and 30 minutes gives 1440
                    // + 120 + 30 = 1590.
                    int MinsAdded = FunctionClassObj.StringToInt(dtAutocallBack.Rows[0]["AutoCallback_Days"].ToString()) * 1440 +
                                    FunctionClassObj.StringToInt(dtAutocallBack.Rows[0]["AutoCallback_Hrs"].ToString()) * 60 +
                                    FunctionClassObj.StringToInt(dtAutocallBack.Rows[0]["AutoCallback_Mins"].ToString());
                    if (MinsAdded > 0)
                    {
                        // The callback is written in the same dd/MM/yyyy text and hour/minute list
                        // values the agent would pick, so the normal save path handles it. The
                        // hour and minute lists must contain the two-digit values, or the
                        // assignment throws.
                        txtCallBackDate.Text = DateTime.Now.AddMinutes(MinsAdded).ToString("dd/MM/yyyy");
                        callbacktimeHr.SelectedValue = DateTime.Now.AddMinutes(MinsAdded).ToString("HH");
                        callbacktimeMm.SelectedValue = DateTime.Now.AddMinutes(MinsAdded).ToString("mm");
                        IsAutoCallBackSet = true;
                    }
                }
            }
        }
        catch (Exception ee)
        {
            // Errors are shown in the error panel without a toast, and the method returns false.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ee.Message;
        }
        return IsAutoCallBackSet;
    }
    /// <summary>
    /// Shows an error: the error panel is shown, the success panel hidden, and an error toast is
    /// registered. JavaScriptStringEncode escapes quotes and line breaks so the message cannot
    /// break the script string.
    /// </summary>
    public override void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
        ShowSuccess.Visible = false;
        ShowError.Attributes.Add("class", "alert alert-danger alert-dismissible mr");
        // Client script blocks are keyed by type and "Alert"; when several messages are registered
        // in one request, only the first toast is sent.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('error','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }
    /// <summary>
    /// Shows either the success panel (type "success") or the error panel, and passes the type as
    /// the toast style.
    /// </summary>
    public void DisplayMessage(string msg, string type)
    {
        if (type == "success")
        {
            SuccessMessage.Text = msg;
            ShowSuccess.Visible = true;
            ShowError.Visible = false;
        }
        else
        {
            ShowSuccess.Visible = false;
            ShowError.Visible = true;
            ErrorMessage.Text = msg;
        }
        // Uses the same "Alert" key as the override, so a second message in the same request does
        // not produce a second toast.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('" + type + "','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }
    /// <summary>
    /// Page-level save checks, in order: a log already saved in this page, a required
    /// sub-disposition, a callback date required by the status, the date format, the campaign's
    /// allowed hours, a future time, and at most 12 mapped callbacks per agent per clock hour. Each
    /// failure shows a message, focuses a control and returns false.
    /// </summary>
    public bool SaveCheck()
    {

        // lblLogId is set by SaveUpadteData, so a second click after a successful save is refused.
        if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
        {
            DisplayMessage("Record Already Saved.");
            Sub_Disposition_Required.Focus();
            return false;
        }
        // Index 0 is the placeholder, so a required sub-disposition needs a real item chosen.
        if (Sub_Disposition_Required.Checked && ddlSubDisposition.SelectedIndex <= 0)
        {
            DisplayMessage("Sub disposition Required.");
            Sub_Disposition_Required.Focus();
            return false;
        }
        // The chosen status's IsSetCallBack flag, compared in lower case, makes an empty callback
        // date an error.
        if (FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + lblprocessid.Text + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "'").ToLower() == "true" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
        {
            DisplayMessage("Call Back Date can not be left blank.");
            txtCallBackDate.Focus();
            return false;
        }
        // IsDate decides whether the typed callback date is acceptable.
        if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
        {
            if (FunctionClassObj.IsDate(txtCallBackDate.Text.Trim()) == false)
            {
                DisplayMessage("Call Back Date is not in valid format.");
                txtCallBackDate.Focus();
                return false;
            }
        }
        if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && txtCallBackDate.Visible == true)
        {
            // Checking for Timing config on campaign mapping table field (From_Hr, To_Hr) with current time;
            DataTable dtCampaignTimeConfig = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + lblCampaignId.Text);
            // The allowed window comes from Campaign_Master From_Hrs and To_Hrs, both turned into
            // minutes since midnight. With a window of 540 to 1200 minutes, a callback at 20:30
            // (1230 minutes) is rejected. The window cannot wrap past midnight.
            if (dtCampaignTimeConfig.Rows.Count > 0)
            {
                // Database return in prper form (8 PM/8 AM) here convertin into total minuts
                var callBackSelectedTime = (FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60) + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue);
                var dbFromTime = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dtCampaignTimeConfig.Rows[0][0].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dtCampaignTimeConfig.Rows[0][0].ToString())));
                var dbToTime = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dtCampaignTimeConfig.Rows[0][1].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dtCampaignTimeConfig.Rows[0][1].ToString())));
                // Both ends of the window are inclusive: exactly From_Hrs or To_Hrs is allowed.
                if (callBackSelectedTime < dbFromTime || callBackSelectedTime > dbToTime)
                {
                    DisplayMessage("Call Back time should be from " + dtCampaignTimeConfig.Rows[0][0].ToString() + " to " + dtCampaignTimeConfig.Rows[0][1].ToString() + ".");
                    callbacktimeHr.Focus();
                    return false;
                }
            }
            // A negative DATEDIFF in seconds means the chosen callback moment is already past on
            // the database clock.
            if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + SqlText(FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim())) + " " + SqlText(callbacktimeHr.SelectedValue) + ":" + SqlText(callbacktimeMm.SelectedValue) + "') ") < 0)
            {
                DisplayMessage("Call Back time should be greater than current time.");
                txtCallBackDate.Focus();
                return false;
            }
            // Counts callbacks already mapped to this agent on the same date and clock hour. The
            // agent is taken from Session["Agent_Name"], not from lblagentName.
            int nAgentAllocatedFor12HrBoucketCallBack = FunctionClassObj.ExecuteScalar("select Count(*) from Campaign_" + lblprocessid.Text + "_Mapping " +
                                 "WHERE DATEPART(HOUR,Call_Again_Time)=DATEPART(HOUR,'" + SqlText(FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim())) + " " + SqlText(callbacktimeHr.SelectedValue) + ":" + SqlText(callbacktimeMm.SelectedValue) + "') " +
                                 "AND CONVERT(DATE,Call_Again_time)='" + SqlText(FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim())) + "' " +
                                 "AND Map_To_Agent=1 AND Agent_Id='" + Session["Agent_Name"] + "'");
            // Twelve existing callbacks in that hour block a thirteenth.
            if (nAgentAllocatedFor12HrBoucketCallBack >= 12)
            {
                DisplayMessage("You have crossed callback limit(12),please select another hour for callback.");
                callbacktimeHr.Focus();
                return false;
            }
        }
        else
        {
            // With no date, or with a hidden callback box, any date text is cleared and both time
            // lists are unselected (index -1), so the save path takes the no-callback branch.
            txtCallBackDate.Text = "";
            callbacktimeMm.SelectedIndex = callbacktimeHr.SelectedIndex = -1;
            return true;
        }

        return true;
    }
    /// <summary>
    /// Field-level checks for one section, in definition order. Date and phone format are checked
    /// for every field; required and maximum-length checks apply only to agent-editable fields.
    /// Fields whose control was not built (for example Log fields filtered out by call status) are
    /// skipped.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // The first failing field stops the loop, so the agent sees one message at a time in
        // Order_No order.
        for (int nRow = 0; nRow < paraDt.Rows.Count; nRow++)
        {
            string Field_Description = paraDt.Rows[nRow]["Field_Description"].ToString();
            string Field_Name = paraDt.Rows[nRow]["Field_Name"].ToString();
            string Field_Type = paraDt.Rows[nRow]["Field_Type"].ToString();
            int Field_Length = FunctionClassObj.StringToInt(paraDt.Rows[nRow]["Field_Length"].ToString());
            string Control_Type = paraDt.Rows[nRow]["Control_Type"].ToString();
            bool Agent_Editable = Convert.ToBoolean(paraDt.Rows[nRow]["Agent_Editable"].ToString());
            // The column is read as allow_null; DataRow column lookup ignores case, so this is the
            // same Allow_Null column.
            bool Allow_Null = Convert.ToBoolean(paraDt.Rows[nRow]["allow_null"].ToString());
            //For Date Time Picker
            if (Control_Type == "Date Time Picker")
            {
                // A non-empty date box that IsDate rejects fails even for read-only fields.
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                if (TextBox1 != null)
                {
                    if (TextBox1.Text.Trim() != string.Empty && FunctionClassObj.IsDate(TextBox1.Text) == false)
                    {
                        DisplayMessage(Field_Description + " is not in valid format.");
                        TextBox1.Focus();
                        return false;
                    }
                }
            }
            //For Phone No  Textbox
            if (Control_Type == "Text Box" && Field_Type == "Phone No")
            {
                // Phone fields are checked only when built as "Text Box"; an empty StringToPhoneNo
                // result means the number is rejected.
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                if (TextBox1 != null)
                {
                    if (!string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())))
                    {
                        DisplayMessage(Field_Description + " Not a valid Phone No");
                        TextBox1.Focus();
                        return false;
                    }
                }
            }
            //Check for Allow Null
            if (Agent_Editable)
            {
                // Required checks apply only to fields the agent can edit.
                if (Allow_Null == false)
                {
                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                        if (TextBox1 != null)
                        {
                            // Text types count as blank when nothing but apostrophes was typed.
                            // Any other text field counts as blank when StringToDecimal gives 0,
                            // so a required numeric field cannot hold 0.
                            if (Field_Type == "Varchar" || Field_Type == "EMail" || Field_Type == "nVarchar")
                            {
                                if (TextBox1.Text.Replace("'", "") == "")
                                {
                                    DisplayMessage(Field_Description + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                            else if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                            {
                                // The same blank message is used for the numeric case, focusing
                                // the box.
                                DisplayMessage(Field_Description + " can not be left blank");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(Field_Name);
                        if (DropDownList1 != null)
                        {
                            // A required combo fails on index 0, whatever the placeholder's value
                            // is.
                            if (DropDownList1.SelectedIndex == 0)
                            {
                                DisplayMessage(Field_Description + " can not be left blank");
                                DropDownList1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(Field_Name);
                        if (ListBox1 != null)
                        {
                            // SelectedValue is "" when no item is selected in the list box.
                            if (ListBox1.SelectedValue == "")
                            {
                                DisplayMessage(Field_Description + " can not be left blank");
                                ListBox1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(Field_Name);
                        if (RadioButtonList1 != null)
                        {
                            if (RadioButtonList1.SelectedValue == "")
                            {
                                DisplayMessage(Field_Description + " can not be left blank");
                                RadioButtonList1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                        if (TextBox1 != null)
                        {
                            // A required date that is empty or not a valid date gets the blank
                            // message.
                            if (FunctionClassObj.IsDate(TextBox1.Text) == false)
                            {
                                DisplayMessage(Field_Description + " can not be left blank");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                    }
                }
                // Length limits apply when Field_Length is positive. Text boxes are checked only
                // for text types. Combos, list boxes and radios compare their selected value,
                // which for a list box is the first selected item. With a Field_Length of 10,
                // "HelloWorld!" (11 characters) is rejected.
                if (Field_Length > 0)
                {
                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                        if (TextBox1 != null)
                        {
                            // The check is on Text length as typed, before any apostrophes are
                            // removed for saving.
                            if ((Field_Type == "Varchar" || Field_Type == "EMail" || Field_Type == "nVarchar") && (Field_Length > 0 && TextBox1.Text.Length > Field_Length))
                            {
                                DisplayMessage(Field_Description + " can not be greater than " + Field_Length + " character(s).");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(Field_Name);
                        // A combo's stored value can exceed the column size when its list came
                        // from a query, which is why combos are length-checked as well.
                        if (DropDownList1 != null && DropDownList1.SelectedValue.ToString().Length > Field_Length)
                        {
                            DisplayMessage(Field_Description + " can not be greater than " + Field_Length + " character(s).");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(Field_Name);
                        if (ListBox1 != null && ListBox1.SelectedValue.ToString().Length > Field_Length)
                        {
                            DisplayMessage(Field_Description + " can not be greater than " + Field_Length + " character(s).");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(Field_Name);
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue.ToString().Length > Field_Length)
                        {
                            DisplayMessage(Field_Description + " can not be greater than " + Field_Length + " character(s).");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }

                }
            }
        }
        return true;
    }
    /// <summary>
    /// Writes one section to its table. It inserts when there is no usable id (Log without a
    /// positive Log_Id query value, Master without a Master_Id) and updates otherwise. Values are
    /// read back from the controls by Field_Name and written by Field_Type; a missing control or an
    /// unusable value is written as NULL.
    /// </summary>
    public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // This text is written as the log row's CallType.
        string showEnable = "Manual";
        //Agent come on page insert the record on log table
        if (((tableType == "Log" && (Request.QueryString["Log_Id"] == null || FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) <= 0)) || (tableType == "Master" && (FunctionClassObj.StringToInt(Master_Id.Text) == 0 || string.IsNullOrEmpty(Master_Id.Text.Trim())))))
        {
            // insertField collects the column list and insertValue the matching values; they are
            // built in step and must keep the same order.
            string insertField = "", insertValue = "", insertMessage = "";
            if (tableType == "Master")
            {
                // A new customer row starts with IsEdited=1, the normalised phone number and
                // Branch_Id '0'.
                insertField = "INSERT INTO Process_" + lblprocessid.Text + "_Master(IsEdited,Phone_No,Branch_Id";
                insertValue = " VALUES(1,'" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "','0'";
            }
            else
            {
                // The agent's team leader id goes into the log row.
                int Team_Leader_Id = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WHERE Agent_Name='" + SqlText(lblagentName.Text) + "'");
                // A missing start time, or the default 1900-01-01 value, is replaced with the
                // database's current time in the same 101/108 format.
                if (lblstartTime.Text == "" || lblstartTime.Text.Replace("/", "-") == "1900-01-01 00:00:00.000")
                {
                    lblstartTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                // The INSERT runs only when no log row already has this phone, start time and
                // agent, so a repeated save for the same call start does not create a second row.
                insertField = "IF NOT Exists(SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + SqlText(Phone_No.Text) + "' " +
                              "AND Start_Time = '" + lblstartTime.Text.Trim() + "' AND Agent_Name = '" + SqlText(lblagentName.Text.Trim()) + "') " +
                              "BEGIN INSERT INTO Process_" + lblprocessid.Text + "_Log " +
                              "(LastIVRDigits,DID_No,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time," +
                              "Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Team_Leader_Id,Duration,Callback_Set_Time,SAN_Transfer_To,SAN_Transfer_No";
                // Values in column order: LastIVRDigits '', DID_No '', Call_Log_Attempt 1,
                // Master_Id, Phone_No, Extention_No, Agent_Name, Start_Time, then NULL for
                // Pick_Time. Master_Id is written unquoted, so it must be set by the Master save
                // first.
                insertValue = "VALUES('','',1," + Master_Id.Text + ",'" + SqlText(Phone_No.Text) + "','" + SqlText(txtExtensionNo.Text) + "','" + SqlText(lblagentName.Text) + "','" + lblstartTime.Text + "'," +
                              "NULL";
                // End_Time is the database's GETDATE() at save time; the same expression is the
                // end point of Duration.
                string PickTimeFunction = "GETDATE()";
                // Duration packs minutes and seconds as minutes.seconds: integer minutes plus
                // (seconds mod 60) / 100. A call 150 seconds long gives 2 + 30/100 = 2.30, meaning
                // 2 minutes 30 seconds, not 2.3 minutes.
                insertValue += "," + PickTimeFunction + ",'" + showEnable + "','" + SqlText(ddlCallStatus.SelectedValue) + "','" + SqlText(ddlSubDisposition.SelectedValue) + "','" + lblCampaignId.Text + "'," + "" + Team_Leader_Id + "," +
                                    "convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblstartTime.Text + "'," + PickTimeFunction + "))) / 60 +((convert(decimal(10,2),(DateDiff(second,'" + lblstartTime.Text + "'," + PickTimeFunction + "))) % 60)/100))";
                // Callback_Set_Time is the converted callback date plus hour and minute, or NULL
                // without a callback.
                if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
                {
                    insertValue += ",'" + SqlText(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim())) + " " + SqlText(callbacktimeHr.SelectedValue) + ":" + SqlText(callbacktimeMm.SelectedValue) + "'";
                }
                else
                {
                    insertValue += ",NULL";
                }
                // NULL for SAN_Transfer_To and SAN_Transfer_No.
                insertValue += ",NULL,NULL";
            }
            // One column per field definition. Each branch appends exactly one value after the
            // comma added here, keeping both lists aligned.
            for (int nRow = 0; nRow < paraDt.Rows.Count; nRow++)
            {
                string Field_Name = paraDt.Rows[nRow]["Field_Name"].ToString();
                string Field_Type = paraDt.Rows[nRow]["Field_Type"].ToString();
                string Control_Type = paraDt.Rows[nRow]["Control_Type"].ToString();

                // Column names are bracketed so names with spaces or reserved words still work.
                insertField += ",[" + Field_Name + "]";
                insertValue += ",";
                if (Control_Type == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        // Text types are written with apostrophes removed rather than doubled, so
                        // O'Neil is stored as ONeil.
                        if (Field_Type == "Varchar" || Field_Type == "EMail" || Field_Type == "Text")
                        {

                            insertValue += "'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (Field_Type.ToLower() == "nvarchar")
                        {

                            // nvarchar values get the N prefix so Unicode text keeps its
                            // characters.
                            insertValue += "N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (Field_Type == "Phone No")
                        {
                            insertValue += "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if (Field_Type == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            // Decimals are written unquoted when IsDecimal accepts the text; any
                            // other value of an unlisted Field_Type is written as NULL.
                            insertValue += TextBox1.Text.Replace("'", "");

                        }
                        else
                        {

                            insertValue += "NULL";
                        }
                    }
                    else
                    {
                        insertValue += "NULL";
                    }
                }
                else if (Control_Type == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(Field_Name);
                    if (DropDownList1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {
                            // For nvarchar combos only a "--Select--" value becomes NULL. Other
                            // placeholder values ("" or "0", depending on how the list was filled)
                            // are stored as they are, as are all values of non-nvarchar combos.
                            if (DropDownList1.SelectedValue != "--Select--")
                            {

                                insertValue += "N'" + SqlText(DropDownList1.SelectedValue) + "'";
                            }
                            else
                            {
                                insertValue += "NULL";
                            }

                        }
                        else
                        {

                            // Combo values go through SqlText, so apostrophes are kept by
                            // doubling.
                            insertValue += "'" + SqlText(DropDownList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        insertValue += "NULL";
                    }
                }
                else if (Control_Type == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(Field_Name);
                    if (ListBox1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {

                            // GetSelectedFromList gives the selected items in the form that
                            // SelectListBoxWithCommaSeperated reads back on the next load.
                            insertValue += "N'" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                        else
                        {

                            insertValue += "'" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                    }
                    else
                    {
                        insertValue += "NULL";
                    }
                }
                else if (Control_Type == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(Field_Name);
                    if (RadioButtonList1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {

                            insertValue += "N'" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                        else
                        {

                            insertValue += "'" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        insertValue += "NULL";
                    }
                }
                else if (Control_Type == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(Field_Name);
                    if (CheckBox1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {
                            // Check boxes store bool.ToString(), the text 'True' or 'False', which
                            // SQL Server converts when the column is bit.
                            insertValue += "N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {

                            insertValue += "'" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        insertValue += "NULL";
                    }
                }
                else if (Control_Type == "Date Time Picker")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            // The dd/MM/yyyy text is swapped to MM/dd/yyyy: "25/03/2024" becomes
                            // "03/25/2024". A Date Time field adds the hour and minute lists, so
                            // 14 and 05 give '03/25/2024 14:05'.
                            string[] date = TextBox1.Text.Split('/');
                            if (date.GetLength(0) == 3)
                            {
                                // Exactly three slash-separated parts are required; anything else
                                // is written as NULL.
                                string strDate = date[1] + "/" + date[0] + "/" + date[2];
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    if (Field_Type == "Date Time")
                                    {
                                        string HH = "00";
                                        string MM = "00";
                                        // The hour and minute lists are found by the HH_ and MM_
                                        // prefixes used when they were built; a missing list
                                        // leaves 00.
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + Field_Name);
                                        if (DropDownList1 != null)
                                        {
                                            HH = DropDownList1.SelectedValue;
                                        }
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + Field_Name);
                                        if (DropDownList1 != null)
                                        {
                                            MM = DropDownList1.SelectedValue;
                                        }
                                        insertValue += "'" + strDate + " " + SqlText(HH) + ":" + SqlText(MM) + "'";

                                    }
                                    else
                                    {
                                        insertValue += "'" + strDate + "'";
                                    }

                                }
                            }
                            else
                            {
                                insertValue += "NULL";
                            }
                        }
                        else
                        {
                            insertValue += "NULL";
                        }
                    }
                    else
                    {

                        insertValue += "NULL";
                    }
                }
            }
            // Log-only columns follow: the CRM id, an empty Unique_Id, Call_Connected '1',
            // Call_Count '0', SrNo, isAlternateNo 1, three NULL callback columns and a NULL
            // HangupCause_Code.
            if (tableType != "Master")
            {
                // lblSrNo is written unquoted, which is why imgBtnSave_Click resolves it before
                // the Log save.
                insertField += ",crm_unique_id,Unique_Id,Call_Connected,Call_Count,SrNo,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,CallBack_Type";
                insertValue += ",'" + SqlText(lblCRM_Unique_ID.Text) + "','','1','0'," + lblSrNo.Text + ",1,NULL,NULL,NULL";
                insertField += ",HangupCause_Code";
                insertValue += ",NULL";
                insertMessage = insertField + ")" + insertValue + ")";
                // The batch returns SCOPE_IDENTITY() for a new row, or else the Log_Id of the
                // existing row with the same phone and start time. Either one goes into lblLogId,
                // which SaveCheck uses to refuse a second save.
                lblLogId.Text = FunctionClassObj.ExecuteScalarString(insertMessage + ";SELECT SCOPE_IDENTITY() END ELSE SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + SqlText(Phone_No.Text) + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "'");
            }
            else
            {
                // The Master insert returns no id; Master_Id is filled afterwards by the
                // phone-number lookup at the end of this method.
                insertMessage = insertField + ")" + insertValue + ")";
                FunctionClassObj.ExecuteCommand(insertMessage);
            }
        }
        else if ((tableType == "Log" && Request.QueryString["Log_Id"] != null) || (tableType == "Master" && Master_Id.Text.Trim() != ""))
        {
            // Update path: a SET list is built from the same controls with the same Field_Type
            // rules as the insert.
            string strUpdateValues = "";
            if (tableType == "Log")
            {
                // A log update always starts with the chosen disposition in CallStatus.
                strUpdateValues += " CallStatus = '" + SqlText(ddlCallStatus.SelectedValue) + "'";
            }
            for (int nRow = 0; nRow < paraDt.Rows.Count; nRow++)
            {
                string Field_Name = paraDt.Rows[nRow]["Field_Name"].ToString();
                string Field_Type = paraDt.Rows[nRow]["Field_Type"].ToString();
                string Control_Type = paraDt.Rows[nRow]["Control_Type"].ToString();
                // A comma goes before each field once the list is not empty. I-Frame and Hyper
                // Link fields are excluded because they write no column.
                if (strUpdateValues != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                {
                    strUpdateValues += ",";
                }
                if (Control_Type == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        // The update uses the same apostrophe removal as the insert for Varchar
                        // and EMail text.
                        if (Field_Type == "Varchar" || Field_Type == "EMail")
                        {
                            strUpdateValues += "[" + Field_Name + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (Field_Type.ToLower() == "nvarchar")
                        {
                            strUpdateValues += "[" + Field_Name + "] = N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (Field_Type == "Phone No")
                        {
                            strUpdateValues += "[" + Field_Name + "] = '" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if (Field_Type == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            // Decimals are written unquoted, as in the insert, or as NULL when
                            // IsDecimal rejects them.
                            strUpdateValues += "[" + Field_Name + "] = " + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {

                            strUpdateValues += "[" + Field_Name + "] = NULL";
                        }

                    }
                    else
                    {

                        strUpdateValues += "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(Field_Name);
                    if (DropDownList1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {
                            // As in the insert, only "--Select--" becomes NULL for nvarchar
                            // combos.
                            if (DropDownList1.SelectedValue != "--Select--")
                            {
                                strUpdateValues += "[" + Field_Name + "] = N'" + SqlText(DropDownList1.SelectedValue) + "'";
                            }
                            else
                            {
                                strUpdateValues += "[" + Field_Name + "] = NULL";
                            }
                        }
                        else
                        {
                            strUpdateValues += "[" + Field_Name + "] = '" + SqlText(DropDownList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        strUpdateValues += "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(Field_Name);
                    if (ListBox1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {
                            strUpdateValues += "[" + Field_Name + "] = N'" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                        else
                        {
                            strUpdateValues += "[" + Field_Name + "] = '" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                    }
                    else
                    {
                        strUpdateValues += "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(Field_Name);
                    if (RadioButtonList1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {
                            strUpdateValues += "[" + Field_Name + "] = N'" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                        else
                        {
                            strUpdateValues += "[" + Field_Name + "]='" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        strUpdateValues += "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(Field_Name);
                    if (CheckBox1 != null)
                    {
                        if (Field_Type.ToLower() == "nvarchar")
                        {
                            // Check boxes store 'True' or 'False' text, as in the insert.
                            strUpdateValues += "[" + Field_Name + "] = N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            strUpdateValues += "[" + Field_Name + "] = '" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        strUpdateValues += "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Date Time Picker")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            string[] date = TextBox1.Text.Split('/');
                            if (date.GetLength(0) == 3)
                            {
                                // Same day/month swap as the insert, but an invalid date is
                                // explicitly written as NULL here.
                                string strDate = date[1] + "/" + date[0] + "/" + date[2];
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    if (Field_Type == "Date Time")
                                    {
                                        string HH = "00";
                                        string MM = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + Field_Name);
                                        if (DropDownList1 != null)
                                        {
                                            HH = DropDownList1.SelectedValue;
                                        }
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + Field_Name);
                                        if (DropDownList1 != null)
                                        {
                                            MM = DropDownList1.SelectedValue;
                                        }
                                        strUpdateValues += "[" + Field_Name + "] = '" + strDate + " " + SqlText(HH) + ":" + SqlText(MM) + "'";

                                    }
                                    else
                                    {
                                        strUpdateValues += "[" + Field_Name + "] = '" + strDate + "'";
                                    }
                                }
                                else
                                {
                                    strUpdateValues += "[" + Field_Name + "] = NULL";
                                }
                            }
                            else
                            {
                                strUpdateValues += "[" + Field_Name + "] = NULL";
                            }
                        }
                        else
                        {
                            strUpdateValues += "[" + Field_Name + "] = NULL";
                        }
                    }
                    else
                    {
                        strUpdateValues += "[" + Field_Name + "] = NULL";
                    }
                }
            }

            // Nothing is written when no column was produced.
            if (strUpdateValues != "")
            {
                if (tableType == "Master")
                {
                    // Every Master update sets IsEdited=1 and rewrites Phone_No and Branch_Id.
                    // With Allow_Edit_Once_Only on, this locks the Master fields on the next load.
                    strUpdateValues = "UPDATE Process_" + lblprocessid.Text + "_Master SET IsEdited=1,Phone_No = '" + SqlText(Phone_No.Text.Trim()) + "',Branch_Id =0," + strUpdateValues + " WHERE Master_Id = " + Master_Id.Text.Trim() + "";
                }
                else
                {
                    // Log updates use Log_Id from the query string; putting it into lblLogId makes
                    // SaveCheck refuse a second save.
                    strUpdateValues = "UPDATE Process_" + lblprocessid.Text + "_Log SET " + strUpdateValues + " WHERE Log_Id = " + Log_Id + "";
                    lblLogId.Text = Log_Id.ToString();
                }
                // The finished UPDATE is executed once.
                FunctionClassObj.ExecuteCommand(strUpdateValues);
            }
        }
        // After a Master insert the new customer id is found by phone number, with apostrophes
        // stripped to match how the number is searched.
        if (string.IsNullOrEmpty(Master_Id.Text))
        {
            Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Trim().Replace("'", "") + "'");
        }
    }

    /// <summary>
    /// Opens elleza.aspx in a popup for the current agent and customer after checking the
    /// year-of-birth and PIN code fields (and, for BT, Request_type). The button's ToolTip is the
    /// attempt counter; ToolTip is kept in view state, so the count survives postbacks and a fourth
    /// try is refused. The named fields must exist on the page, since the casts and FindControl
    /// results are used without null checks.
    /// </summary>
    protected void btnFENSANORFlexi_Click(object sender, EventArgs e)
    {
        // Three opens are allowed per page visit.
        if (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) >= 3)
        {
            DisplayMessage("Your 3 attempt has been completed");
            return;
        }
        // The four RequestServer values share the same checks and popup; only BT also requires
        // Request_type, and Flexi uses a different window name.
        if (Request.QueryString["RequestServer"] == "BT")
        {
            // Customer_Date_Of_Year and Customer_Address_PinCode must both be filled before the
            // popup opens.
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text == "")
            {
                DisplayMessage("Customer_Date_Of_Year Required");
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Focus();
                return;
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")).Text == "")
            {
                DisplayMessage("Customer_Address_PinCode Required");
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Focus();
                return;
            }
            // Index 0 is the placeholder, so Request_type needs a real choice.
            if (((DropDownList)Page.FindControl("Request_type")).SelectedIndex <= 0)
            {
                DisplayMessage("Request_type Required");
                ((DropDownList)Page.FindControl("Request_type")).Focus();
                return;
            }

            //If IIS is already registerd in FENSANOR then only this code will work
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('elleza.aspx?AN=" + HttpUtility.UrlEncode(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text) + "&PINCODE=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Address_PinCode")).Text) + "','FENSANOR Card','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
            // The counter is raised only after the popup script is registered.
            btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
        }
        else if (Request.QueryString["RequestServer"] == "Encash")
        {
            // Encash uses the same field checks as BT, without Request_type.
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text == "")
            {
                DisplayMessage("Customer_Date_Of_Year Required");
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Focus();
                return;
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")).Text == "")
            {
                DisplayMessage("Customer_Address_PinCode Required");
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Focus();
                return;
            }

            //If IIS is already registerd in FENSANOR then only this code will work
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('elleza.aspx?AN=" + HttpUtility.UrlEncode(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text) + "&PINCODE=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Address_PinCode")).Text) + "','FENSANOR Card','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
            btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
        }
        else if (Request.QueryString["RequestServer"] == "EncashInline")
        {
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text == "")
            {
                DisplayMessage("Customer_Date_Of_Year Required");
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Focus();
                return;
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")).Text == "")
            {
                DisplayMessage("Customer_Address_PinCode Required");
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Focus();
                return;
            }

            //If IIS is already registerd in FENSANOR then only this code will work
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('elleza.aspx?AN=" + HttpUtility.UrlEncode(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text) + "&PINCODE=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Address_PinCode")).Text) + "','FENSANOR Card','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
            btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
        }
        else if (Request.QueryString["RequestServer"] == "Flexi")
        {
            // Flexi also skips the Request_type check.
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text == "")
            {
                DisplayMessage("Customer_Date_Of_Year Required");
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Focus();
                return;
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")).Text == "")
            {
                DisplayMessage("Customer_Address_PinCode Required");
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Focus();
                return;
            }

            //If IIS is already registerd in FENSANOR then only this code will work
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('elleza.aspx?AN=" + HttpUtility.UrlEncode(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text) + "&PINCODE=" + HttpUtility.UrlEncode(((TextBox)Page.FindControl("Customer_Address_PinCode")).Text) + "','FENSANOR Card Flexi','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
            btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
        }
        else
        {
            // Any other RequestServer value opens nothing and does not change the counter.
            DisplayMessage("No process found!");
        }
    }
    /// <summary>
    /// Marks this CRM id as saved in UnifiedCRM_PageSave_Status (the row SetDataProcessWise
    /// created). For the four known RequestServer values it also calls the gateway's logout API in
    /// the background with the agent's name when the disposition is Complete.
    /// </summary>
    private void LogOutFromSIBPage()
    {
        // Page_Save=1 is set whatever the disposition or RequestServer.
        FunctionClassObj.ExecuteCommand("Update UnifiedCRM_PageSave_Status SET Page_Save=1 WHERE CRM_Unique_Id='" + SqlText(lblCRM_Unique_ID.Text) + "'");
        // All four branches send the same logout request with ProcessType=encash; only a Complete
        // disposition triggers it.
        if (Request.QueryString["RequestServer"] == "BT")
        {
            if (ddlCallStatus.SelectedValue == "Complete")
            {
                FunctionClassObj.ExecuteURLInBackground("https://crm-gateway.example:8077/api/LogOut?employeeID=" + HttpUtility.UrlEncode(lblagentName.Text) + "&ProcessType=encash");
            }
        }
        else if (Request.QueryString["RequestServer"] == "Encash")
        {
            if (ddlCallStatus.SelectedValue == "Complete")
            {
                FunctionClassObj.ExecuteURLInBackground("https://crm-gateway.example:8077/api/LogOut?employeeID=" + HttpUtility.UrlEncode(lblagentName.Text) + "&ProcessType=encash");
            }
        }
        else if (Request.QueryString["RequestServer"] == "EncashInline")
        {
            if (ddlCallStatus.SelectedValue == "Complete")
            {
                FunctionClassObj.ExecuteURLInBackground("https://crm-gateway.example:8077/api/LogOut?employeeID=" + HttpUtility.UrlEncode(lblagentName.Text) + "&ProcessType=encash");
            }
        }
        else if (Request.QueryString["RequestServer"] == "Flexi")
        {
            if (ddlCallStatus.SelectedValue == "Complete")
            {
                FunctionClassObj.ExecuteURLInBackground("https://crm-gateway.example:8077/api/LogOut?employeeID=" + HttpUtility.UrlEncode(lblagentName.Text) + "&ProcessType=encash");
            }
        }
    }
    //PinCode and Year of Birth - should get cleared whenever a new call lands on the page during consecutive 3 attempts
    public void CleanDataProcessWise()
    {
        // Each field is cleared only if its control exists; FindControl starts from the page.
        if (Request.QueryString["RequestServer"] == "BT")
        {
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text = "";
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Text = "";
            }
        }
        else if (Request.QueryString["RequestServer"] == "Encash")
        {
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text = "";
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Text = "";
            }
            // The Encash variants also clear account_No.
            if (((TextBox)Page.FindControl("account_No")) != null)
            {
                ((TextBox)Page.FindControl("account_No")).Text = "";
            }
        }
        else if (Request.QueryString["RequestServer"] == "EncashInline")
        {
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text = "";
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Text = "";
            }
            if (((TextBox)Page.FindControl("account_No")) != null)
            {
                ((TextBox)Page.FindControl("account_No")).Text = "";
            }
        }
        else if (Request.QueryString["RequestServer"] == "Flexi")
        {
            // Flexi clears the same two fields as BT.
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text = "";
            }
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")) != null)
            {
                ((TextBox)Page.FindControl("Customer_Address_PinCode")).Text = "";
            }
        }
    }
    /// <summary>
    /// Called once on the first request: resets the popup button's ToolTip and creates the
    /// page-save status row for this CRM id when none exists yet.
    /// </summary>
    public void SetDataProcessWise()
    {
        // The ToolTip is reset to a label text rather than a number; btnFENSANORFlexi_Click reads
        // it as its attempt count through StringToInt.
        btnFENSANORFlexi.ToolTip = "FENSANOR " + Request.QueryString["RequestServer"];
        // IF NOT EXISTS keeps one status row per CRM id even when the page is opened again for the
        // same call.
        FunctionClassObj.ExecuteCommand("if not exists(SELECT 1 FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id='" + SqlText(Request.QueryString["CRMUID"]) + "')\r\n" +
                            "Insert into UnifiedCRM_PageSave_Status(Process_Name, CRM_Unique_Id, Agent_Name, Ext_No)\r\n" +
                            "VALUES('" + SqlText(Request.QueryString["RequestServer"]) + "','" + SqlText(Request.QueryString["CRMUID"]) + "','" + SqlText(Request.QueryString["AgentName"]) + "', '" + SqlText(txtExtensionNo.Text) + "')");
    }
    /// <summary>
    /// Maps RequestServer to a fixed process id string: BT, Encash, EncashInline and Flexi each
    /// have one (Encash and EncashInline share theirs), and any other value, including a missing
    /// one, gives "1".
    /// </summary>
    public string GetProcesId()
    {
        if (Request.QueryString["RequestServer"] == "BT")
        {
            return "10083";
        }
        else if (Request.QueryString["RequestServer"] == "Encash")
        {
            return "10229";
        }
        else if (Request.QueryString["RequestServer"] == "EncashInline")
        {
            return "10229";
        }
        else if (Request.QueryString["RequestServer"] == "Flexi")
        {
            return "70";
        }
        // The fallback id is used for every unrecognised RequestServer.
        return "1";
    }

    /// <summary>
    /// Static page method callable from client script with session access. It reads the customer's
    /// account number by master id and posts it with the beneficiary details as JSON to the
    /// gateway's push-account endpoint. It returns the response body, or the exception message on
    /// any failure.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string CallSBIAPI(string customerAccountNumber, string beneficiaryAccountNumber, string confirmBeneficiaryAccountNumber, string beneficiaryAccountNumberDigitCount, string beneficiaryCardNumber, string ifscCode, string MID, string Extention_No)
    {
        // The caller receives the response body unchanged, or the exception text.
        string result = "";
        FunciotnClass f = new FunciotnClass();
        try
        {
            // SqlNumber makes a missing or non-numeric MID 0. With no matching row, Rows[0] throws
            // and the caller receives that exception's message.
            DataTable dtCustomerACNo = f.GetData("SELECT customer_Ac_No FROM Process_1_Master WHERE Master_Id=" + SqlNumber(MID) + "");
            string url = "https://crm-gateway.example:8077/api/PushAccountDetails";

            // This sets the allowed TLS versions for the whole application domain, not just this
            // request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + "/pushAccountDetails");
            request.Method = "POST";
            // The body is JSON from an anonymous object, with property names used as field names
            // and Processtype fixed to encash.
            request.ContentType = "application/json";
            //Using JsonConvert.Serialize
            var model = new
            {
                Account_Number = dtCustomerACNo.Rows[0]["customer_Ac_No"],
                Beneficiary_Account_Number = beneficiaryAccountNumber,
                Confirm_Beneficiary_Account_Number = confirmBeneficiaryAccountNumber,
                Enter_Beneficiary_Account_Number_Digit_Count = beneficiaryAccountNumberDigitCount,
                Enter_Beneficiary_Last_Card_Number = beneficiaryCardNumber,
                IFSC_Code = ifscCode,
                Processtype = "encash",
                CallTransferExtno = Extention_No
            };
         
            // The request stream is written and closed before GetResponse, which sends the
            // request.
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(JsonConvert.SerializeObject(model));
            }

            // An error HTTP status makes GetResponse throw a WebException, whose message is
            // returned to the client.
            var httpResponse = (HttpWebResponse)request.GetResponse();
            using (var reader = new StreamReader(httpResponse.GetResponseStream()))
            {
                result = reader.ReadToEnd();
            }

            return result;
        }
        catch (Exception ex)
        {
            // Exceptions are returned as the result text, so the client cannot tell an error from
            // a response body by type.
            return ex.Message;
        }
    }

    /// <summary>
    /// Returns the length of the customer's decrypted account number and their PressDigit value.
    /// With no row it returns three items starting with "No-data", one more than the normal two, so
    /// callers should check the first item.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> AutoUpdateCrdDetails(string MasterId)
    {
        // Element 0 is the decrypted length as text, element 1 the PressDigit.
        List<string> a = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // DECRYPTBYPASSPHRASE gives NULL when the value cannot be decrypted, and ISNULL turns that
        // into 0. The master id goes through StringToInt.
        DataTable dtbl = f.GetData("select isnull(Len(DECRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER',account_No)),0)account_No1,PressDigit from process_1_Master where Master_Id='" + f.StringToInt(MasterId) + "'");
        if (dtbl.Rows.Count > 0)
        {
            a.Add(dtbl.Rows[0]["account_No1"].ToString());
            a.Add(dtbl.Rows[0]["PressDigit"].ToString());
        }
        else
        {
            // The sentinel text and two empty strings mark a missing customer.
            a.Add("No-data");
            a.Add("");
            a.Add("");
        }

        return a;
    }
    /// <summary>
    /// Returns every distinct bank name for the client's bank list; an empty list when there are
    /// none.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetBank()
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // The bank, state, city, branch and IFSC lookups all read the process_10_master table.
        DataTable dtbl = f.GetData("select Distinct Bank_Name from process_10_Master");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["Bank_Name"].ToString());
            }
        }

        // The list is returned as the client method's result.
        return ddlstring;
    }
    /// <summary>
    /// Returns every distinct state for the client's first address list.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetState()
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        DataTable dtbl = f.GetData("select Distinct State  from process_10_Master");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["State"].ToString());
            }
        }

        return ddlstring;
    }
    /// <summary>
    /// Returns the distinct cities of one state, which is quoted through SqlText.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetCity(string State)
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // The state is matched exactly, using the column's collation for case.
        DataTable dtbl = f.GetData("select Distinct City  from process_10_Master where state='" + SqlText(State) + "'");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["City"].ToString());
            }
        }

        return ddlstring;
    }
    /// <summary>
    /// Returns the branches matching bank, state, city and location exactly. Duplicates are not
    /// removed.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetBranch(string Bank, string State, string City, string Location)
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // Every filter must match, so an empty argument matches only rows with an empty column.
        DataTable dtbl = f.GetData("select Branch from process_10_master where Bank_Name='" + SqlText(Bank) + "' and State='" + SqlText(State) + "' and City='" + SqlText(City) + "' and Location='" + SqlText(Location) + "'");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["Branch"].ToString());
            }
        }
        return ddlstring;
    }
    /// <summary>
    /// Returns the IFSC codes for the chosen bank, state, city and branch.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetIFSC(string Bank, string State, string City, string Branch)
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        DataTable dtbl = f.GetData("select IFSC_Code from process_10_master where Bank_Name='" + SqlText(Bank) + "' and State='" + SqlText(State) + "' and City='" + SqlText(City) + "' and Branch='" + SqlText(Branch) + "'");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["IFSC_Code"].ToString());
            }
        }

        return ddlstring;
    }
    /// <summary>
    /// Reverse lookup: returns bank, state, city, branch and location in that fixed order for one
    /// IFSC code, or an empty list when it is unknown.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetBankDetails(string IFSC)
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // Only the first row is used when several share the code.
        DataTable dtbl = f.GetData("select Bank_Name,State,City,Branch,Location from process_10_master Where IFSC_Code='" + SqlText(IFSC) + "'");
        if (dtbl.Rows.Count > 0)
        {
            ddlstring.Add(dtbl.Rows[0]["Bank_Name"].ToString());
            ddlstring.Add(dtbl.Rows[0]["State"].ToString());
            ddlstring.Add(dtbl.Rows[0]["City"].ToString());
            ddlstring.Add(dtbl.Rows[0]["Branch"].ToString());
            ddlstring.Add(dtbl.Rows[0]["Location"].ToString());
        }

        // Callers read the five values by position.
        return ddlstring;
    }
    /// <summary>
    /// Returns locations of the chosen bank, state and city that contain the typed text anywhere.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> SearchLocation(string Bank, string State, string City, string Location)
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // SqlText does not escape LIKE wildcards, so % or _ typed by the user still act as
        // wildcards.
        DataTable dtbl = f.GetData("select Location from process_10_master where Bank_Name='" + SqlText(Bank) + "' and State='" + SqlText(State) + "' and City='" + SqlText(City) + "' and Location LIKE '%" + SqlText(Location) + "%'");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["Location"].ToString());
            }
        }

        return ddlstring;
    }
    /// <summary>
    /// Returns IFSC codes that start with the typed text, for autocomplete.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> SearchIFSC(string IFSC_Code)
    {
        List<string> ddlstring = new List<string>();
        FunciotnClass f = new FunciotnClass();
        string strpressDigit = string.Empty;
        // A prefix match (trailing % only); an empty input returns every code.
        DataTable dtbl = f.GetData("select IFSC_Code from process_10_master where IFSC_Code LIKE '" + SqlText(IFSC_Code) + "%'");
        if (dtbl.Rows.Count > 0)
        {
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ddlstring.Add(dtbl.Rows[i]["IFSC_Code"].ToString());
            }
        }

        return ddlstring;
    }
    /// <summary>
    /// Fills the transfer target list from the LoginServer database and shows the transfer panel.
    /// Targets are idle agent extensions in this process other than the agent's own, plus address
    /// book contacts.
    /// </summary>
    protected void ImgBtnCallTransfer_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Column 0 is the number to dial and column 1 the text; the union sorts on the text
            // column, whose name comes from the first select.
            BindDropDownOtherServer(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name " +
                                "FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No " +
                                " JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = '" + lblprocessid.Text + "' " +
                                "AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlText(txtExtensionNo.Text) + "' AND Admin_Extention_Master.State = 'IDLE' UNION " +
                                " SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id " +
                                " ORDER BY Agent_Name");
            // The transfer button hides while the panel is open; the cancel handler restores it.
            panelCallTransfer.Visible = true;
            ImgBtnCallTransfer.Visible = false;
        }
        catch (Exception ee)
        {
            // Load errors show in the error panel and leave the panel hidden.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ee.Message;
        }
    }
    /// <summary>
    /// Transfers the call. It requires a disposition and the IFSC_Code and Bank_Name fields, then
    /// writes a REDIRECT command for the chosen number into the agent's extension row on the
    /// LoginServer database. Choosing 5012 writes pbx_command 'REDIRECT5012'.
    /// </summary>
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        string Transfer_No = "";
        try
        {
            // With neither a list choice nor a typed number, nothing happens and no message is
            // shown.
            if (Call_Transfer.SelectedIndex > 0 || txtTransferNo.Text != "")
            {
                if (Call_Transfer.SelectedIndex > 0)
                {
                    // A list choice takes priority over a typed number.
                    Transfer_No = Call_Transfer.SelectedValue;
                }
                // The typed number is used only when no list item was chosen.
                if (Transfer_No == "")
                {
                    Transfer_No = txtTransferNo.Text;
                }


                // Index 0 is the placeholder; the AutoSave status is not accepted as a disposition
                // here.
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue=="AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }


                // Transfer needs both IFSC_Code and Bank_Name controls to exist and hold a value;
                // a missing control is reported just like an empty one.
                if (((TextBox)Page.FindControl("IFSC_Code")) == null)
                {
                    DisplayMessage("ifsc code  Required");
                    return;
                }
                else if (((TextBox)Page.FindControl("IFSC_Code")).Text == "")
                {
                    ((TextBox)Page.FindControl("IFSC_Code")).Focus();
                    DisplayMessage("ifsc code  Required");
                    return;
                }
                else if (((DropDownList)Page.FindControl("Bank_Name")) == null)
                {
                    DisplayMessage("Bank Name  Required");
                    return;
                }
                else if (((DropDownList)Page.FindControl("Bank_Name")).SelectedIndex <= 0)
                {
                    ((DropDownList)Page.FindControl("Bank_Name")).Focus();
                    DisplayMessage("Bank Name  Required");
                    return;
                }

                // The extension row is reset (SrNo 0, recording, DID and IVR digits cleared) in
                // the same statement that sets the redirect command.
                ExecuteCommandConnectionString("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + SqlText(Transfer_No) + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'", Request.QueryString["LoginServer"]);
                DisplayMessage("Call transferred successfully", "success");
            }
        }
        catch (Exception ee)
        {
            // Any error, including a database error from the transfer update, is shown as the
            // toast message.
            DisplayMessage(ee.Message);
        }
    }
    /// <summary>
    /// Hides the transfer panel and brings back its opening button; no data changes.
    /// </summary>
    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
    }
    /// <summary>
    /// Runs a query against the connection string named "ConnectionString" plus the suffix, so
    /// suffix 2 uses ConnectionString2. An unknown name has no entry, and calling ToString on it
    /// throws.
    /// </summary>
    public DataTable GetDataWithConnectionString(string cmd, string connectionString)
    {
        DataTable dt = new DataTable();
        // The using block closes the connection even when the query throws.
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString" + connectionString].ToString()))
        {
            // The command runs with the default timeout and no parameters; dt.Load reads every row
            // before the connection closes.
            SqlCommand command = new SqlCommand(cmd, con);
            con.Open();
            dt.Load(command.ExecuteReader());
            con.Close();
        }
        return dt;
    }
    /// <summary>
    /// Runs a command on the named connection string and returns the number of rows affected; the
    /// -1 start value is replaced by ExecuteNonQuery's result.
    /// </summary>
    public int ExecuteCommandConnectionString(string cmd, string connectionString)
    {
        int returnValue = -1;
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString" + connectionString].ToString()))
        {
            SqlCommand command = new SqlCommand(cmd, con);
            con.Open();
            // For multi-statement batches ExecuteNonQuery returns a combined count of affected
            // rows.
            returnValue = Convert.ToInt32(command.ExecuteNonQuery());
            con.Close();
        }
        return returnValue;
    }
    /// <summary>
    /// Fills a dropdown from the LoginServer database: column 0 is the value, column 1 the text,
    /// and a "--Select--" item whose value is also "--Select--" comes first.
    /// </summary>
    public void BindDropDownOtherServer(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            // The LoginServer query value picks the connection string through
            // GetDataWithConnectionString.
            DataTable dt = GetDataWithConnectionString(sql, Request.QueryString["LoginServer"]);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                // The placeholder's value is its own text, which ImgBtnCallTransferConfirm_Click
                // never reads because it tests SelectedIndex.
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception ex)
        {
            // Errors are rethrown with a prefix, so the calling handler shows them as a single
            // message.
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }
    }
}
