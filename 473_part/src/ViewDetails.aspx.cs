/*
 * Shows one record of a process as a page of input controls that are built at runtime from field
 * metadata stored in database tables. Page_Load takes the process and campaign ids from session
 * and the serial number from the query string. It then loads the process settings and the record
 * joined to its campaign mapping, and hands the master field metadata to GetTableFields.
 * GetTableFields builds one section per field group and fills each control from the record, a log
 * row or the field default. Field and group metadata is cached in ViewState, while the controls
 * are rebuilt on every request, postbacks included. A grid shows the record's log trail, and the
 * DisplayMessage overloads switch between the error and success panels and raise a client toast.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class ViewDetails : MyDataPage
{
    /// <summary>
    /// Controls declared in the page markup. Hide_Phone_No, Allow_Edit_Once_Only and Mask_Email_Id
    /// are read through Checked while fields are generated. The code here never sets them, so their
    /// state is whatever the markup or the posted form gives them.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected CheckBox Sub_Disposition_Required;
    /// <summary>
    /// lblprocessid and lblCampaignId carry the process and campaign ids between requests. The
    /// queries in Page_Load and the metadata loaders read the ids back from these labels, so the
    /// labels must be filled before those queries run.
    /// </summary>
    protected Label lblprocessid;
    protected Label lblCampaignId;
    protected CheckBox Hide_Phone_No;
    protected CheckBox Allow_Edit_Once_Only;
    protected CheckBox Mask_Email_Id;
    protected Label txtExtensionNo;
    protected Label lblagentName;
    protected Label lblCRM_Unique_ID;
    protected Label lblCallBack;
    protected Label lblstartTime;
    /// <summary>
    /// lblSrNo starts as the SrNo query-string value and is then overwritten with the SrNo of the
    /// matched mapping row. It selects which record the page shows.
    /// </summary>
    protected Label lblSrNo;
    protected Label lblLogId;
    /// <summary>
    /// Holds the record's Master_Id taken from the joined row. It is passed as the third argument
    /// of GetLogTrail.
    /// </summary>
    protected Label Master_Id;
    protected Label lblRecordingFileName;
    /// <summary>
    /// Raw phone number of the record. It is made visible only when the process does not hide
    /// numbers; otherwise lblPhoneNoHide shows the masked form.
    /// </summary>
    protected Label Phone_No;
    protected Label lblPhoneNoHide;
    /// <summary>
    /// Receives one section per field group from GetTableFields on every request.
    /// </summary>
    protected PlaceHolder PlaceHolder_Master;
    protected HtmlGenericControl SoftwareBackColor2;
    /// <summary>
    /// Log trail grid, bound on the first load only. gvLogTable_RowCreated hides its third column.
    /// </summary>
    protected GridView gvLogTable;
    protected HtmlGenericControl SoftwareBackColor4;
    protected Panel pnlLog;
    protected ImageButton imgBtnSave;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected Label SuccessMessage;
    protected HtmlGenericControl ShowSuccess;
    protected HtmlGenericControl tdSAN;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected HtmlForm form1;

    /// <summary>
    /// Single row of process and campaign settings: colors, font size, column counts, heading
    /// alignment and masking flags. Page_Load reads Rows[0] directly, so a Process row joined to a
    /// matching Campaign_Master row must exist.
    /// </summary>
    public DataTable dtProcess;
    /// <summary>
    /// Field metadata for the master section, one row per agent-visible field, held in ViewState
    /// after the first load.
    /// </summary>
    public DataTable dtProcessMaster;
    /// <summary>
    /// Field metadata for the log section, held in ViewState after the first load.
    /// </summary>
    public DataTable dtProcessLog;
    /// <summary>
    /// Log trail rows from GetLogTrail. It starts as an empty table because GetTableFields tests
    /// its Rows.Count. On postbacks it is not refilled, so those tests see zero rows and the
    /// log-row branches are skipped.
    /// </summary>
    public DataTable dtProcessLogTemp = new DataTable();
    public DataTable dtProgressivedialing;
    public DataTable dtProcessMasterUnique;
    public DataTable dtAlternateFields;
    /// <summary>
    /// Shared scratch references. GetTableFields and the group handler assign each control they
    /// build or find to these fields in turn, so afterwards each field points at the last control
    /// of its kind, not at any particular field.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    /// <summary>
    /// LabelSAN is reassigned for every group heading, every field label and every mask or
    /// selected-value label. Branches that add it to a wrapper add whichever label it currently
    /// holds.
    /// </summary>
    public HtmlGenericControl LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    private HtmlGenericControl myFrame;
    private int Log_Id;
    private ImageButton ImageButtonDial;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
    public LinkButton LinkButton1;
    private string sqlString;
    private bool Enable_Dial;

    /// <summary>
    /// Runs on every request. The ids come from session and the query string only on the first
    /// load; postbacks rely on the labels keeping those values. Data is queried and the master
    /// controls are rebuilt each time, because controls created in code exist only for the request
    /// that creates them. They must be present again before posted values and events can reach
    /// them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Session["Pid"] and Session["CampaignId"] must be set. A missing key returns null,
            // and ToString then throws NullReferenceException.
            lblprocessid.Text = Session["Pid"].ToString();
            lblCampaignId.Text = Session["CampaignId"].ToString();
            lblSrNo.Text = Request.QueryString["SrNo"];
        }

        // CONVERT styles 101 and 108 give mm/dd/yyyy and hh:mi:ss, so StartTime is the database
        // server's current time in that text form. The ids pass through StringToInt before being
        // joined into the SQL text.
        dtProcess = FunctionClassObj.GetData(@"SELECT Heading_Text_Align,Campaign_Color,CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108) StartTime,Hide_Phone_No,Font_Size,
					no_of_master_column,no_of_log_column,Hide_Phone_No,Mask_Email_Id ,Enable_CallStatus
					FROM Process JOIN Campaign_Master on Process.pid = Campaign_Master.Process_Id 
					WHERE Process.Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text));

        // Table names are built from the process id. For example, process 7 reads Process_7_Master
        // joined to Campaign_7_Mapping on Master_Id = Customer_Id, filtered to the given SrNo. The
        // row carries every master column plus Campaign_Id and SrNo, and GetTableFields later
        // reads values from it by field name.
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT t1.*,t2.Campaign_Id,t2.SrNo FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master t1,Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping t2 WHERE t1.Master_Id = t2.Customer_Id AND SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            // The labels are overwritten from the joined row. lblCampaignId therefore takes the
            // mapping row's campaign, and that campaign, not the session one, is what GetLogTrail
            // receives below.
            lblSrNo.Text = dtProcessMaster_Act.Rows[0]["SrNo"].ToString();
            Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
            Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            lblCampaignId.Text = dtProcessMaster_Act.Rows[0]["Campaign_Id"].ToString();
            // With hiding on, the first six characters become asterisks and the rest is kept:
            // "0123456789" gives "******6789". A number of six or fewer characters shows as
            // "******" alone.
            if (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString()))
            {
                lblPhoneNoHide.Text = "******" + (Phone_No.Text.Length >= 6 ? Phone_No.Text.Substring(6) : "");
                lblPhoneNoHide.Visible = true;
            }
            else
            {
                Phone_No.Visible = true;
            }
        }

        // An empty argument loads both the master and the log field metadata, which must exist
        // before GetTableFields reads dtProcessMaster.
        GetProcessMasterLog("");
        // Builds the master section into PlaceHolder_Master on every request, using the column
        // count, call-status flag, font size and heading alignment from the settings row.
        // Convert.ToBoolean accepts only "True" or "False" text. A NULL Enable_CallStatus, which
        // ToString turns into an empty string, therefore throws FormatException.
        GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        if (!IsPostBack)
        {
            // The log trail is loaded once. It uses the process, the campaign from the mapping row
            // and the record's Master_Id; an empty result hides the log panel below.
            dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
            if (dtProcessLogTemp.Rows.Count <= 0)
            {
                pnlLog.Visible = false;
            }

            // StartTime is captured once, on the first load, and the label keeps it across
            // postbacks.
            lblstartTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
            // A '#' is prepended to Campaign_Color, so a value of 1E90FF becomes "#1E90FF
            // !important" on the two colored blocks and the heading cell.
            string campaignColor = dtProcess.Rows[0]["Campaign_Color"].ToString();
            SoftwareBackColor2.Style.Add("background-color", "#" + campaignColor + " !important");
            SoftwareBackColor4.Style.Add("background-color", "#" + campaignColor + " !important");
            tdSAN.Style.Add("background-color", "#" + campaignColor + " !important");
        }
    }

    /// <summary>
    /// The record joined to its campaign mapping, or no rows when SrNo matches nothing. It starts
    /// empty so the many Rows.Count &gt; 0 checks in GetTableFields fall through to log or default
    /// values instead of hitting a null table.
    /// </summary>
    private DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";

    //This function is used to get MasterDetails & LogInformation.
    private void GetProcessMasterLog(string TableType)
    {
        // Loads field metadata for "Master", for "Log" or, with an empty argument, for both; any
        // other argument loads nothing. The first request queries the database and stores each
        // table in ViewState, and postbacks read it back from there. Changes to Process_Master or
        // Process_Log made while the page is open therefore show only after a fresh load.
        if (TableType == "" || TableType == "Master")
        {
            if (ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = ((DataTable)ViewState["dtProcessMaster"]);
            }
            else
            {
                // Master metadata keeps only fields with Agent_Visible = 1, sorted by Order_No.
                ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WITH(NOLOCK) WHERE pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
            }
        }

        if (TableType == "" || TableType == "Log")
        {
            if (ViewState["dtProcessLog"] != null)
            {
                dtProcessLog = ((DataTable)ViewState["dtProcessLog"]);
            }
            else
            {
                // Log metadata has no Agent_Visible filter, so every log field of the process is
                // returned.
                ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WITH(NOLOCK) WHERE pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " ORDER BY Order_No");
            }
        }
    }

    #region CreateControl
    /// <summary>
    /// Chooses a Bootstrap grid span for a field wrapper from the label length and the control
    /// width. The label length is divided by 14 and the width by 100, both rounded up; the larger
    /// wins, capped at 12. A 30-character label gives 3 and a width of 450 gives 5, so the result
    /// is col-md-5. Callers pass the label's InnerHtml length, so markup such as the required-field
    /// star counts toward it. With both inputs 0 the span is col-md-0.
    /// </summary>
    public string getCssForControlDiv(Int32 Control_Width, int TextLength, string Field_Name, string ControlType)
    {
        double TextLengthSize = (Convert.ToDouble(TextLength) / 14);
        double Control_Width_In_Px = Convert.ToDouble(Control_Width) / 100;
        Int32 divColsize = Convert.ToInt32(Math.Ceiling(TextLengthSize));
        Int32 ControlWidthDivSize = Convert.ToInt32(Math.Ceiling(Control_Width_In_Px));
        string CalColSize = Convert.ToString(divColsize > ControlWidthDivSize ? (divColsize > 12 ? 12 : divColsize) : (ControlWidthDivSize > 12 ? 12 : ControlWidthDivSize));
        // The control type picks the class pattern. Every pattern except HyperLinkDiv includes the
        // given name as a class, so the wrapper of a single field or group can be addressed by
        // that name.
        if (ControlType == "List Box")
        {
            // List boxes get at least two columns, so a span of 1 becomes 2.
            CalColSize = CalColSize == "1" ? "2" : CalColSize;
            return "fg " + Field_Name + " form-group col-md-" + CalColSize;
        }
        else if (ControlType == "Radio Button")
        {
            return "fg " + Field_Name + " fgRadioBtn form-group col-md-" + CalColSize;
        }
        else if (ControlType == "Check Box")
        {
            return "fg " + Field_Name + " fgCheckBox form-group col-md-" + CalColSize;
        }
        else if (ControlType == "Date Time Picker")
        {
            // Date pickers, save buttons and hyperlink wrappers use fixed spans and ignore the
            // computed value.
            return "fg " + Field_Name + " form-group col-md-3";
        }
        else if (ControlType == "SaveSubMaster")
        {
            return "fg " + Field_Name + " form-group col-md-2";
        }
        else if (ControlType == "GroupDiv")
        {
            // Returns row classes with the given name appended. GetTableFields passes the group
            // name here together with sizes of 14, which this branch ignores.
            return "form-row mb-2 mt-1 " + Field_Name;
        }
        else if (ControlType == "HyperLinkDiv")
        {
            return "col-md-1";
        }
        else
        {
            return "fg " + Field_Name + " form-group col-md-" + CalColSize;
        }
    }
    //Apply Css for all controls in server side
    public string GetControlCss(string CssFor)
    {
        // Maps a type name to the CSS classes for the control itself, while getCssForControlDiv
        // styles its wrapper. Matching is exact and case-sensitive, except for "email", which is
        // compared in lower case to match the Field_Type test in GetTableFields. Unknown names and
        // "Check Box" get an empty class.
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
            return "btn btn-success btn-xs"; ;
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
        return "";
    }

    /// <summary>
    /// Returns a number from 1 to 999 as text, since Random.Next excludes its upper bound.
    /// GetTableFields appends it to the id of a section whose group name is blank after spaces and
    /// dots are stripped.
    /// </summary>
    string RandomNo()
    {
        Random rnd = new Random();
        string pass = (rnd.Next(1, 1000)).ToString();
        return pass;
    }

    //Creating all Controls and adding in Page
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType, int Font_Size, string Heading_Text_Align)
    {

        // Builds one section per field group. tableName picks the group list: the cached
        // Process_Master query or a fresh Process_Log query, and any other name builds nothing.
        // paraDT supplies the field metadata, and tableType ("Master" or "Log") decides whether
        // values come from the record or the log row. The incoming l is replaced per group. Fields
        // are laid out in bands of l, each with a label, a control chosen by type and, when nulls
        // are not allowed, a required validator.
        DataTable dt = new DataTable();
        if (tableName == "Process_Master")
        {
            if (ViewState["Process_Master"] != null)
            {
                dt = ((DataTable)ViewState["Process_Master"]);
            }
            else
            {
                // The group query joins GroupName to get the column count, the heading flag and
                // the condition columns. Field_Name names a controlling field, and Combobox_Values
                // with Validation_Value decide whether the group starts visible. The result is
                // cached under ViewState["Process_Master"], which
                // Combobox_Values_SelectedIndexChanged also reads and updates.
                ViewState["Process_Master"] = dt = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name,No_Of_Column,Show_heading FROM " + tableName + " WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
            }
        }
        else if (tableName == "Process_Log")
        {

            // Log groups are requeried every time and given G_Open 'Yes' and an empty Field_Name.
            // Log groups therefore always start open and never use the controlling-field rules.
            ViewState["Process_Log"] = dt = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading ,'Yes' G_Open,'' Field_Name FROM " + tableName + " WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
        }

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Fields per band: No_Of_Column when it is above zero, otherwise 1.
            l = 1;
            if (FunctionClassObj.StringToInt(dt.Rows[i]["No_Of_Column"].ToString()) > 0)
                l = FunctionClassObj.StringToInt(dt.Rows[i]["No_Of_Column"].ToString());
            HtmlGenericControl MainDiv = new HtmlGenericControl("section");
            MainDiv.Attributes.Add("class", GetControlCss("MainDivCss"));
                
            // The section id is the group name with spaces and dots removed, so group "Call
            // Details." gives SANTableCallDetails_Process_Master. A name that strips to nothing
            // gets tableName plus RandomNo instead, so that id differs between requests.
            if (dt.Rows[i]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") != "")
                MainDiv.ID = "SANTable" + dt.Rows[i]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") + "_" + tableName;
            else {
               MainDiv.ID = "SANTable" + tableName + RandomNo();
            }

            DataTable dtmasterField = new DataTable();
            // Picks this group's fields from paraDT in Order_No order; column 0 of the group row
            // is Group_Name. A group with no matching fields still produces an empty section
            // below.
            dtmasterField = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[i][0].ToString() + "'", "Order_No");
            if (dtmasterField.Rows.Count > 0)
            {
                HtmlGenericControl MainInnerDiv = new HtmlGenericControl("div");
                MainInnerDiv.Attributes.Add("class", "row");
                MainInnerDiv.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                MainInnerDiv.Style["WIDTH"] = "100%";
                    
                HtmlGenericControl gropvalue = new HtmlGenericControl("div");

                // A heading label is shown when the group name is not "0" and Show_heading is set;
                // otherwise an empty red font element takes its place. The group named "0" is also
                // exempt from collapsing in the visibility rules below.
                if (dt.Rows[i][0].ToString() != "0" && FunctionClassObj.StringToBoolean(dt.Rows[i]["Show_heading"].ToString())) 
                { 
                 
                    LabelSAN = new HtmlGenericControl("label");
                    if (FunctionClassObj.StringToBoolean(dt.Rows[i]["Show_heading"].ToString()))
                    {
                        LabelSAN.ID = "SAN_GP_lbl" + dt.Rows[i]["Group_Name"].ToString();
                        LabelSAN.InnerHtml = "&nbsp;&nbsp;<font color=red class='font-weight-bold'>" + dt.Rows[i][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;";
                    }

                    gropvalue.Attributes.Add("class", GetControlCss("GroupDivCss"));
                    gropvalue.Controls.Add(LabelSAN);                                     
                }
                else {

                    // The placeholder element keeps the heading row present even when no group
                    // title is shown.
                    gropvalue.InnerHtml = "<font color=red> </font>";
                    gropvalue.Attributes.Add("Style", "font-style:true;text-align:left");

                }
                 
                MainDiv.Controls.Add(gropvalue);

                // The band count is the field count divided by l, rounded up, and [start, end) is
                // the window of field rows in the current band. With 7 fields and l = 3 there are
                // 3 bands, covering rows 0 to 2, 3 to 5, and 6.
                int times = dtmasterField.Rows.Count / l;
                if (dtmasterField.Rows.Count % l != 0) times++;
                int start = 0;

                int end;
                if (dtmasterField.Rows.Count < l)
                    end = dtmasterField.Rows.Count;
                else
                    end = l;

                for (int i1 = 0; i1 < times; i1++)
                {
                    MainInnerDiv = new HtmlGenericControl("div");


                    for (int i2 = start; i2 < end; i2++)
                    {
                        // Attributes.Add overwrites the class for every field in the band, so the
                        // band ends up with the group-row classes of its last field's Group_Name.
                        MainInnerDiv.Attributes.Add("class", getCssForControlDiv(14, 14, dtmasterField.Rows[i2]["Group_Name"].ToString(), "GroupDiv"));

                        string Remarks = string.Empty;
                        Remarks = dtmasterField.Rows[i2]["Remarks"].ToString();
                        string Message = dtmasterField.Rows[i2]["Field_Description"].ToString();
                        string Type = dtmasterField.Rows[i2]["Field_Type"].ToString();
                        string Field_Name = dtmasterField.Rows[i2]["Field_Name"].ToString();
                        string ControlType = dtmasterField.Rows[i2]["Control_Type"].ToString();
                        if (CallStatusType)
                        {
                            string CallStatus = dtmasterField.Rows[i2]["Call_Status"].ToString();
                        }
                        if (tableType == "Log")
                        {
                            string JavaScript = dtmasterField.Rows[i2]["Java_Script"].ToString();
                        }
                        int Control_Width = FunctionClassObj.StringToInt(dtmasterField.Rows[i2]["Control_Width"].ToString());
                        int Control_Lines = FunctionClassObj.StringToInt(dtmasterField.Rows[i2]["Control_Lines"].ToString());
                        int Field_Length = FunctionClassObj.StringToInt(dtmasterField.Rows[i2]["Field_Length"].ToString());

                        // Agent_Editable, Allow_Null and By_Other_DB go through Convert.ToBoolean,
                        // so each metadata column must hold True or False. Other text or NULL
                        // throws.
                        bool Agent_Editable = Convert.ToBoolean(dtmasterField.Rows[i2]["Agent_Editable"].ToString());
                        // Edit-once rule for master fields: when Allow_Edit_Once_Only is checked
                        // and the record's IsEdited column reads "True", every control is made
                        // read-only regardless of its metadata. The record must then have an
                        // IsEdited column, or the lookup throws.
                        if (tableName == "Process_Master" && Allow_Edit_Once_Only.Checked && dtProcessMaster_Act.Rows.Count > 0)
                        {
                            if (dtProcessMaster_Act.Rows[0]["IsEdited"].ToString() == "True")
                            {
                                Agent_Editable = false;
                            }
                        }

                        bool Allow_Null = Convert.ToBoolean(dtmasterField.Rows[i2]["Allow_Null"].ToString());
                        string dfvalue = dtmasterField.Rows[i2]["Default_Value"].ToString();
                        string Combobox_Values = dtmasterField.Rows[i2]["Combo_Value"].ToString();
                        bool By_Other_DB = Convert.ToBoolean(dtmasterField.Rows[i2]["By_Other_DB"]);

                        string Group_Value = string.Empty;

                        if (tableName == "Process_Master")
                        {
                            // Group_Value exists only in master metadata; for log fields it stays
                            // empty.
                            Group_Value = dtmasterField.Rows[i2]["Group_Value"].ToString();
                        }

                        // Decides whether the field starts visible. A group other than "0" that is
                        // not open hides all its fields. An open master group tied to a
                        // controlling field hides them when its Validation_Value, spaces removed,
                        // is not a substring of its Combobox_Values. With a record loaded, the
                        // record's SAN_<Field_Name> value must also appear in Validation_Value
                        // and, when the field has a Group_Value, equal it exactly. For example,
                        // with Validation_Value "Interested", a field whose Group_Value is
                        // "Interested" shows only when SAN_Status is "Interested".
                        bool BoolVisible = true;
                        if (dt.Rows[i]["Group_Name"].ToString() != "0" && dt.Rows[i]["G_Open"].ToString() != "Yes")
                        {
                            BoolVisible = false;
                        }
                        else if (tableName == "Process_Master" &&
                            !String.IsNullOrEmpty(dt.Rows[i]["Field_Name"].ToString())
                            && !String.IsNullOrEmpty(dt.Rows[i]["Combobox_Values"].ToString()))
                        {
                            BoolVisible = true;
                            // These are substring tests, so a Validation_Value of "Yes" passes
                            // against a Combobox_Values of "Yes,No" and also against "Yesterday".
                            if (!dt.Rows[i]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dt.Rows[i]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                                BoolVisible = false;


                            if (!String.IsNullOrEmpty(Group_Value) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                if (!dt.Rows[i]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dt.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", ""))
                                     || dtProcessMaster_Act.Rows[0]["SAN_" + dt.Rows[i]["Field_Name"].ToString()].ToString() != Group_Value)
                                    BoolVisible = false;
                            }
                            else if (String.IsNullOrEmpty(Group_Value) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                // Without a Group_Value only containment is checked. Every string
                                // contains the empty string, so a record whose controlling field
                                // is empty leaves the field visible.
                                if (!dt.Rows[i]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dt.Rows[i]["Field_Name"].ToString()].ToString()))
                                    BoolVisible = false;
                            }
                        }

                        // FirstInnerDiv wraps one field's label and control; LabelSAN starts as a
                        // fresh label for this field.
                        HtmlGenericControl FirstInnerDiv = new HtmlGenericControl("div");
                        LabelSAN = new HtmlGenericControl("label");

                        // With Left alignment the label is first put into a form_group div that is
                        // not attached to the page. The type branches below then add LabelSAN to
                        // FirstInnerDiv, which takes it out of form_group, so the label still
                        // renders inside the field wrapper.
                        if (Heading_Text_Align == "Left")
                        {
                            HtmlGenericControl form_group = new HtmlGenericControl("div");
                            form_group.Attributes.Add("class", "md-form md-outline form-sm");

                            LabelSAN.ID = "lblSAN" + Field_Name;
                            // Label text is Remarks when present, else Field_Description. I-Frame
                            // fields always take the description, and Hyper Link fields get no
                            // text.
                            if (Remarks != "" && ControlType != "I-Frame" && ControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Remarks;
                            }
                            else if (ControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Message;
                            }

                            // Required fields get a red star, and others a plain separator unless
                            // the label is empty. The star markup adds 30 characters to InnerHtml,
                            // so a required "Mobile" label measures 36 and getCssForControlDiv
                            // gives it 3 columns instead of 1.
                            if (!Allow_Null)
                            {
                                LabelSAN.InnerHtml += " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.InnerHtml != "")
                            {
                                LabelSAN.InnerHtml += "  :  ";
                            }

                            LabelSAN.Visible = BoolVisible;
                            form_group.Controls.Add(LabelSAN);

                        }
                        else
                        {
                            // With Top alignment the label is followed by a <br> so the control
                            // sits under it.
                            LabelSAN = new HtmlGenericControl("label");
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            if (Remarks != "" && ControlType != "I-Frame" && ControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Remarks;
                            }
                            else if (ControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = Message;
                            }

                            if (!Allow_Null)
                            {
                                LabelSAN.InnerHtml += " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.InnerHtml != "")
                            {
                                LabelSAN.InnerHtml += "  :  ";
                            }

                            // For I-Frame, Html Editor and Label types the wrapper's class is set
                            // to the Control_Lines number itself, such as "3".
                            if (ControlType == "I-Frame" || ControlType == "Html Editor" || ControlType == "Label")
                            {
                                FirstInnerDiv.Attributes.Add("class", Control_Lines.ToString());
                            }

                            LabelSAN.Visible = BoolVisible;
                            FirstInnerDiv.Controls.Add(LabelSAN);

                            Literal lblLiteralNewLine = new Literal();
                            lblLiteralNewLine.Text = "<br>";
                            FirstInnerDiv.Controls.Add(lblLiteralNewLine);

                        }
                        #region PhoneNumber

                        // Field_Type is tested before Control_Type, so a field typed "Phone No" or
                        // "email" gets a text box whatever its Control_Type says.
                        if (Type == "Phone No")
                        {
                            // For Top alignment this branch, like most below, swaps in a fresh
                            // wrapper. The label is re-added to it further down, and the earlier
                            // wrapper with its <br> is not used.
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                               
                            }
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Type));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = GetControlCss(Type);
                            // In Password mode ASP.NET does not render a TextBox's Text, so the
                            // number is written into the value attribute instead. The field then
                            // shows masked characters while still holding the number.
                            if (Hide_Phone_No.Checked)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }
                            TextBox1.Enabled = Agent_Editable;
                            if (Control_Width != 0)
                                TextBox1.Style.Add("width", Control_Width + "px !important");
                            // Phone numbers are capped at 16 characters regardless of
                            // Field_Length.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;

                            // Value source: the record for master fields, the log row for log
                            // fields when the query string has Log_Id, otherwise the metadata
                            // default. Unlike the other text branches, the default also stays in
                            // place when a log row exists but Log_Id is absent.
                            string defaultValue = dfvalue;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                defaultValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    defaultValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }
                            if (Hide_Phone_No.Checked)
                            {
                                TextBox1.Attributes.Add("value", defaultValue);
                            }
                            else
                            {
                                TextBox1.Text = defaultValue;
                            }

                            TextBox1.Visible = BoolVisible;
                            // The key-press handler returns the result of the client function
                            // isNumber, and a false return cancels the key.
                            TextBox1.Attributes.Add("onkeypress", "javascript:return isNumber(event)");
                            TextBox1.Attributes.Add("autocomplete", "off");
                            // The for attribute ties the label to the text box id, so clicking the
                            // label focuses the box.
                            LabelSAN.Attributes.Add("for", Field_Name);
                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(TextBox1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion PhoneNumber

                        #region Email
                        else if (Type.ToLower() == "email")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // Email fields take their text from the record, from the log row when
                            // Log_Id is present, or from the default. A log row without Log_Id
                            // leaves the box empty instead of falling back to the default.
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, Type));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = GetControlCss(Type);
                            TextBox1.Enabled = Agent_Editable;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Style.Add("float", "left");
                            if (Control_Width != 0)
                                TextBox1.Style.Add("width", Control_Width + "px !important");
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }
                            else
                            {
                                TextBox1.Text = dfvalue;
                            }

                            TextBox1.Visible = BoolVisible;
                            // With Mask_Email_Id checked and a non-empty address, a separate label
                            // shows the Emailmasking form and the text box is set invisible, so
                            // the address itself is not rendered. The InnerHtml set just below is
                            // replaced by the InnerText assignment that follows it. Only the
                            // masked text is shown, HTML-encoded.
                            if (TextBox1.Text != "" && Mask_Email_Id.Checked)
                            {
                                LabelSAN = new HtmlGenericControl("label");
                                LabelSAN.ID = "lblSANMask" + Field_Name;
                                LabelSAN.Style["Position"] = "Static";

                                if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    LabelSAN.InnerHtml = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                }
                                else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                {
                                    if (Request.QueryString["Log_Id"] != null)
                                    {
                                        LabelSAN.InnerHtml = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                    }
                                }
                                else
                                {
                                    LabelSAN.InnerHtml = Server.HtmlDecode(dfvalue);
                                }
                                LabelSAN.InnerText = FunctionClassObj.Emailmasking(TextBox1.Text);

                                LabelSAN.Visible = BoolVisible;
                                FirstInnerDiv.Controls.Add(LabelSAN);
                                MainInnerDiv.Controls.Add(FirstInnerDiv);

                                FirstInnerDiv.Controls.Add(LabelSAN);
                                TextBox1.Visible = false;
                            }
                            // When masking applied, LabelSAN is now the mask label, so it receives
                            // the for attribute and is added again. Adding a control already in
                            // the wrapper moves it to the end.
                            LabelSAN.Attributes.Add("for", Field_Name);
                            TextBox1.Attributes.Add("autocomplete", "off");
                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(TextBox1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion Email

                        #region HTML Editor
                        else if (ControlType == "Html Editor")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // The Html Editor uses an AjaxControlToolkit editor held in a local
                            // variable that hides the TextBox1 field. Width is Control_Width in
                            // pixels and height a fixed 250.
                            AjaxControlToolkit.HTMLEditor.Editor TextBox1 = new AjaxControlToolkit.HTMLEditor.Editor();
                            TextBox1.ID = Field_Name;
                            if (!Agent_Editable)
                            {
                               TextBox1.Enabled = false;
                                
                            }
                            else
                            {
                                TextBox1.Enabled = true;
                            }
                            TextBox1.Width = Convert.ToInt32(Control_Width);
                            TextBox1.Height = Convert.ToInt32(250);
                            // Stored values go through HtmlDecode before becoming the editor's
                            // content, so entity-encoded text such as &lt;b&gt; loads as real
                            // markup.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    TextBox1.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                }
                            }
                            else
                            {
                                TextBox1.Content = Server.HtmlDecode(dfvalue);
                            }
                            TextBox1.Visible = BoolVisible;
                            // The editor is placed in a new wrapper of its own, so the label built
                            // for this field is not shown for Html Editor fields.
                            FirstInnerDiv = new HtmlGenericControl("div");
                            FirstInnerDiv.Controls.Add(TextBox1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion HTML Editor

                        #region Label
                        else if (ControlType == "Label")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // Label fields use a fixed col-lg-2 wrapper and a read-only label
                            // whose id is the field name itself. The group handler later finds it
                            // by that id.
                            FirstInnerDiv.Attributes.Add("class", "col-lg-2 form-group");
                            LabelSAN = new HtmlGenericControl("label");
                            LabelSAN.ID = Field_Name;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Style.Add("margin-top","20px");
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // The value is decoded and then set through InnerText, which
                                // encodes it again on render. "&amp;" in the data therefore
                                // displays as "&", and markup displays as text.
                                LabelSAN.InnerText = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    LabelSAN.InnerText = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                }
                            }
                            else
                            {
                                LabelSAN.InnerText = Server.HtmlDecode(dfvalue);
                            }
                            LabelSAN.Visible = BoolVisible;
                            FirstInnerDiv.Controls.Add(LabelSAN);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        } 
                        #endregion Label

                        #region TextBox
                        else if (ControlType == "Text Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // For Text Box fields, Control_Lines is a mode code as well as a line
                            // count. Values above 1 other than 2 and 7 give a multi-line box with
                            // that many rows, so 4 gives a 4-row text area, while 0 and 1 give a
                            // single line. 2 adds the field's Java_Script as onchange, and 7 adds
                            // it as onkeypress, or AutoComplete(this) when the script is empty.
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name,ControlType));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Enabled = Agent_Editable;
                            // MaxLength takes Field_Length. A TextBox MaxLength of 0 means no
                            // limit, so fields without a length accept any amount of text.
                            TextBox1.MaxLength = Field_Length;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Style.Add("float", "left");
                            if (Control_Width != 0)
                                TextBox1.Style.Add("width", Control_Width + "px !important");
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
                            if (Control_Lines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dtmasterField.Rows[i2]["Java_Script"].ToString());
                            }
                            else if (Control_Lines == 7)
                            {
                                if (dtmasterField.Rows[i2]["Java_Script"].ToString() == "")
                                    TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                                else
                                    TextBox1.Attributes.Add("onkeypress", dtmasterField.Rows[i2]["Java_Script"].ToString());

                                // A combo value of the form "Parent#..." stores the part before
                                // the first '#' in a parentControl attribute for client script to
                                // read.
                                if (Combobox_Values.Contains("#"))
                                {
                                    string[] cls = Combobox_Values.Split('#');
                                    TextBox1.Attributes.Add("parentControl", cls[0]);
                                }
                            }

                            // Same source order as the email branch: the record, then the log row
                            // when Log_Id is present, then the default.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }
                            else
                            {
                                TextBox1.Text = dfvalue;
                            }

                            TextBox1.Visible = BoolVisible;
                            LabelSAN.Attributes.Add("for", Field_Name);
                            TextBox1.Attributes.Add("autocomplete", "off");
                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(TextBox1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion TextBox

                        #region DropDown
                        else if (ControlType == "Combo Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                               
                            }
                            // Combo Box fields fill their list either by running Combobox_Values
                            // as SQL when By_Other_DB is set, or by splitting it on commas. Either
                            // way, the stored value is selected or added.
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, ControlType));
                            DropDownList1 = new DropDownList();
                            DropDownList1.CssClass = GetControlCss(ControlType);
                            DropDownList1.ID = Field_Name;
                            // The table type goes into ToolTip, which
                            // Combobox_Values_SelectedIndexChanged tests against the selected
                            // value.
                            DropDownList1.ToolTip = tableType;


                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.AppendDataBoundItems = true;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;

                            DropDownList1.Style.Add("float", "left");
                            if (Control_Width != 0)
                                DropDownList1.Style.Add("width", Control_Width + "px !important");
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;
                            // Control_Lines 2 makes the list post back on change. The attached
                            // handler has an empty body, so the visible effect is the full rebuild
                            // that Page_Load performs. Control_Lines 3 instead runs the field's
                            // Java_Script on the client.
                            if (Control_Lines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }

                            if (Control_Lines == 3)
                            {
                                DropDownList1.Attributes.Add("onchange", dtmasterField.Rows[i2]["Java_Script"].ToString());
                            }
                            // The stored value is chosen as in the other branches. An empty result
                            // falls back to the default and is then trimmed before matching.
                            string Value = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    Value = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }
                            else
                            {
                                Value = dfvalue;
                            }

                            if (string.IsNullOrEmpty(Value))
                            {
                                Value = dfvalue;
                            }

                            Value = Value.Trim();
                            bool checkBool = false;
                            if (By_Other_DB)
                            {
                                #region Group
                                // Placeholders written as @@Name@@ in the SQL are replaced by the
                                // quoted value of another field, with single quotes doubled.
                                // "WHERE Code = @@Code@@" with Code holding A'B becomes "WHERE
                                // Code = 'A''B'". The value comes from the record or log row, or
                                // else from a control already on the page.
                                if (Combobox_Values.Contains("@@"))
                                {
                                    // The lazy pattern needs at least one character between the
                                    // markers, so @@@@ is never matched and each @@...@@ pair is
                                    // taken separately.
                                    string FindControl = "@@.*?.@@";
                                    MatchCollection matchc = Regex.Matches(Combobox_Values, FindControl);
                                    foreach (Match m in matchc)
                                    {
                                        try
                                        {
                                            string controlname = m.Value.Replace("@@", "");

                                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")//Logic to pass value from another control
                                            {
                                                Combobox_Values = Combobox_Values.Replace(m.Value, "'" + dtProcessMaster_Act.Rows[0][controlname].ToString().Replace("'", "''") + "'");
                                            }
                                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                            {
                                                Combobox_Values = Combobox_Values.Replace(m.Value, "'" + dtProcessLogTemp.Rows[0][controlname].ToString().Replace("'", "''") + "'");
                                            }
                                            else
                                            {
                                                // Page.FindControl looks the name up among controls
                                                // already present, so a referenced control must be
                                                // generated earlier in the order. A TextBox gives
                                                // its text, and anything else is cast to
                                                // DropDownList and gives its selected item's text.
                                                // Any exception here is swallowed and leaves that
                                                // placeholder unchanged.
                                                string classControl = this.Page.FindControl(controlname).GetType().ToString();
                                                if (classControl == "System.Web.UI.WebControls.TextBox")
                                                {
                                                    TextBox tb = (TextBox)this.Page.FindControl(controlname);
                                                    if (tb != null)
                                                    {
                                                        Combobox_Values = Combobox_Values.Replace(m.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                                    }
                                                }
                                                else
                                                {
                                                    DropDownList ddl = (DropDownList)this.Page.FindControl(controlname);
                                                    Combobox_Values = Combobox_Values.Replace(m.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                // In the "Parent#SQL" form, the parent field's value is read from
                                // the record or log row, or else from Session["Field_Parent"], and
                                // put in as an N'' literal wherever [Condition] appears.
                                // "State#SELECT Id, Name FROM City WHERE State = [Condition]" with
                                // State "Ohio" becomes "SELECT Id, Name FROM City WHERE State =
                                // N'Ohio'". Text after a second '#' is dropped.
                                if (Combobox_Values.Contains("#"))
                                {
                                    string[] cstrings = Combobox_Values.Split('#');
                                    string valuecheck = "";
                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master"
                                        && dtProcessMaster_Act.Columns.Contains(cstrings[0]))
                                    {
                                        valuecheck = dtProcessMaster_Act.Rows[0][cstrings[0]].ToString();
                                    }
                                    else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log"
                                        && dtProcessLogTemp.Columns.Contains(cstrings[0]))
                                    {
                                        valuecheck = dtProcessLogTemp.Rows[0][cstrings[0]].ToString();
                                    }

                                    if (Session["Field_" + cstrings[0].ToString()] != null
                                        && valuecheck == "")
                                    {
                                        valuecheck = Session["Field_" + cstrings[0].ToString()].ToString();
                                    }

                                    Combobox_Values = cstrings[1].Replace("[Condition]", "N'" + valuecheck.Replace("'", "''") + "'");
                                }

                                // When the field has no value of its own, a session entry named
                                // Field_ plus the field name supplies it.
                                if (Session["Field_" + Field_Name] != null && Value == "")
                                {
                                    Value = Session["Field_" + Field_Name].ToString();
                                }

                                // BindDropDown takes the first result column as the item value and
                                // the second as the text, and inserts "--Select--" with value "0"
                                // at the top.
                                BindDropDown(ref DropDownList1, Combobox_Values);//Bind from database
                                if (Value != "")
                                    DropDownList1.SelectedValue = Value;

                                // A stored value that is not among the bound items is appended as
                                // its own item and selected, so the saved value stays visible.
                                if (DropDownList1.SelectedValue == Value)
                                {
                                    checkBool = true;
                                }
                                else if (Value != "" && !checkBool)
                                {
                                    DropDownList1.Items.Add(Value.Trim());
                                    checkBool = true;
                                    DropDownList1.SelectedValue = Value.Trim();
                                }
                                #endregion
                            }
                            else
                            {
                                #region Manually
                                // The manual list is the comma-separated Combobox_Values with
                                // items trimmed, preceded by a "--Select--" item whose value is
                                // empty.
                                string[] cvalues = Combobox_Values.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string str in cvalues)
                                {
                                    DropDownList1.Items.Add(str.Trim());
                                }
                                foreach (string str in cvalues)
                                {
                                    if (Value == str)
                                    {
                                        DropDownList1.SelectedValue = Value;
                                        checkBool = true;
                                        break;
                                    }
                                }
                                // As in the database branch, a value that matched no item is
                                // appended and selected.
                                if (Value != "" && !checkBool)
                                {
                                    DropDownList1.Items.Add(Value.Trim());
                                    checkBool = true;
                                    DropDownList1.SelectedValue = Value.Trim();
                                }
                                #endregion
                            }
                            DropDownList1.Visible = BoolVisible;
                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(DropDownList1);
                            // checkBool can stay false only when Value is empty, so this extra
                            // label with id lblstrSelectedValue plus the field name always carries
                            // empty text.
                            if (!checkBool)
                            {
                                LabelSAN = new HtmlGenericControl("label");
                                LabelSAN.ID = "lblstrSelectedValue" + Field_Name;
                                LabelSAN.InnerText = Value;
                                FirstInnerDiv.Controls.Add(LabelSAN);
                            }
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion DropDown

                        #region ListBox
                        else if (ControlType == "List Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                               
                            }
                            // List Box fields allow multiple selection and always attach the
                            // field's Java_Script as onchange. Items come from SQL through
                            // BindListBox when By_Other_DB is set, or from the comma list without
                            // trimming. In both cases the stored comma-separated value is used to
                            // select the matching items.
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, ControlType));
                            ListBox1 = new ListBox();
                            ListBox1.CssClass = GetControlCss(ControlType);
                            ListBox1.ID = Field_Name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.Enabled = Agent_Editable;
                            ListBox1.Font.Size = Font_Size;
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;
                           
                            ListBox1.Attributes.Add("onchange", dtmasterField.Rows[i2]["Java_Script"].ToString());

                            string Value = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    Value = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }
                            else
                            {
                                Value = dfvalue;
                            }
                            if (By_Other_DB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, Combobox_Values);//Bind from database
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, Value);
                            }
                            else
                            {
                                string[] cvalues = Combobox_Values.Split(',');
                                foreach (string str in cvalues)
                                {
                                    ListBox1.Items.Add(str);
                                }
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, Value);
                            }
                            ListBox1.Style.Add("float", "left");
                            if (Control_Width != 0)
                                ListBox1.Style.Add("width", Control_Width + "px !important");
                            ListBox1.Visible = BoolVisible;
                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(ListBox1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion ListBox

                        #region Radio Button
                        else if (ControlType == "Radio Button")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // Radio Button fields take their options from the comma list, laid out
                            // horizontally when Control_Lines is 2. The option equal to the stored
                            // value is selected; a value matching no option leaves none selected.
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, ControlType));
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = Field_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.Enabled = Agent_Editable;
                            RadioButtonList1.Font.Size = Font_Size;
                            RadioButtonList1.Attributes.Add("class", GetControlCss(ControlType));
                            if (Control_Lines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }
                            string[] cvalues = Combobox_Values.Split(',');
                            foreach (string str in cvalues)
                            {
                                RadioButtonList1.Items.Add(str);

                            }
                            
                            string Value = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (Request.QueryString["Log_Id"] != null)
                                {
                                    Value = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }
                            else
                            {
                                Value = dfvalue;
                            }


                            foreach (string str in cvalues)
                            {
                                if (Value == str)
                                {
                                    RadioButtonList1.SelectedValue = Value;

                                    break;
                                }

                            }
                            RadioButtonList1.Visible = BoolVisible;

                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(RadioButtonList1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion Radio Button

                        #region CheckBox
                        else if (ControlType == "Check Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // Check Box fields take Checked from the record or log row when that
                            // column is non-empty; the log case here does not require Log_Id. With
                            // no row, a default of "1" checks the box and "0" unchecks it. Any
                            // other default, or an empty stored column, leaves it unchecked.
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, ControlType));
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = Agent_Editable;
                            CheckBox1.Font.Size = Font_Size;




                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (!string.IsNullOrEmpty(dtProcessMaster_Act.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (!string.IsNullOrEmpty(dtProcessLogTemp.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                }
                            }
                            else if (dfvalue == "0")
                            {
                                CheckBox1.Checked = false;
                            }
                            else if (dfvalue == "1")
                            {
                                CheckBox1.Checked = true;
                            }

                            CheckBox1.Visible = BoolVisible;

                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(CheckBox1);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion CheckBox

                        #region Date Time Picker
                        else if (ControlType == "Date Time Picker")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                FirstInnerDiv = new HtmlGenericControl("div");
                                
                            }
                            // A flex container floated right holds the date box and, for "Date
                            // Time" fields, the hour and minute lists, so they line up on one row.
                            HtmlGenericControl DivToClearFloatInDtPkr = new HtmlGenericControl("div");
                            DivToClearFloatInDtPkr.Attributes.CssStyle.Add("display","flex");
                            DivToClearFloatInDtPkr.Attributes.CssStyle.Add("float","right");
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, ControlType));
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Attributes.CssStyle.Add("width", "50%!important");
                            TextBox1.CssClass = GetControlCss(ControlType);
                            TextBox1.Enabled = Agent_Editable;

                            // "Date Time" fields shrink the date box to 80 pixels to leave room
                            // for the time lists.
                            if (Type == "Date Time")
                            {
                                TextBox1.Width = 80;
                            }

                            if (Control_Lines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dtmasterField.Rows[i2]["Java_Script"].ToString());
                            }
                            TextBox1.Font.Size = Font_Size;
                            string HH = "00", MM = "00";

                            // The stored text is read as month/day/year. Its first ten characters
                            // are cut at any space, split on '/', and the first two parts swapped,
                            // giving dd/MM/yyyy to match the calendar format. A single-digit month
                            // or day makes the ten characters reach into the time, which the space
                            // cut removes. The text must have at least ten characters and two
                            // slashes, or Substring or the indexing throws.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string s1 = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (s1.IndexOf(' ') > 0)
                                        s1 = s1.Substring(0, s1.IndexOf(' '));

                                    string[] sarr = new string[3];
                                    sarr = s1.Split('/');
                                    TextBox1.Text = sarr[1] + "/" + sarr[0] + "/" + sarr[2];

                                    // For "Date Time" fields the time after the first space is
                                    // split on ':' into hours and minutes. With an AM/PM suffix,
                                    // PM hours become hour mod 12 plus 12, 12 AM becomes 00, and
                                    // single-digit AM hours gain a leading zero. So 2 PM gives 14,
                                    // 12 PM gives 12, 12 AM gives 00, and 9 AM gives 09. Without a
                                    // suffix the hour text is used as it is.
                                    if (Type == "Date Time")
                                    {
                                        s1 = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                        if (s1.IndexOf(' ') > 0)
                                        {
                                            string[] timearr = s1.Split(' ');
                                            if (timearr.Length > 1)
                                            {
                                                string[] timearr1 = timearr[1].Split(':');

                                                if (timearr1.Length > 1)
                                                {
                                                    if (timearr.Length == 3)
                                                    {
                                                        if (timearr[2] == "PM")
                                                        { timearr1[0] = (FunctionClassObj.StringToInt(timearr1[0]) % 12 + 12).ToString(); }
                                                        else if (timearr1[0] == "12") { timearr1[0] = "00"; }
                                                        else if (timearr1[0].Length == 1)
                                                        {
                                                            timearr1[0] = "0" + timearr1[0];
                                                        }

                                                    }
                                                    HH = timearr1[0];
                                                    MM = timearr1[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                // Same parsing for the log row; like the check box branch, this
                                // one does not check for Log_Id.
                                if (dtProcessLogTemp.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string s1 = dtProcessLogTemp.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (s1.IndexOf(' ') > 0)
                                        s1 = s1.Substring(0, s1.IndexOf(' '));

                                    string[] sarr = new string[3];
                                    sarr = s1.Split('/');
                                    TextBox1.Text = sarr[1] + "/" + sarr[0] + "/" + sarr[2];

                                    if (Type == "Date Time")
                                    {
                                        s1 = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                        if (s1.IndexOf(' ') > 0)
                                        {
                                            string[] timearr = s1.Split(' ');
                                            if (timearr.Length > 1)
                                            {
                                                string[] timearr1 = timearr[1].Split(':');

                                                if (timearr1.Length > 1)
                                                {
                                                    if (timearr.Length == 3)
                                                    {
                                                        if (timearr[2] == "PM")
                                                        { timearr1[0] = (FunctionClassObj.StringToInt(timearr1[0]) % 12 + 12).ToString(); }
                                                        else if (timearr1[0] == "12") { timearr1[0] = "00"; }
                                                        else if (timearr1[0].Length == 1)
                                                        {
                                                            timearr1[0] = "0" + timearr1[0];
                                                        }
                                                    }
                                                    HH = timearr1[0];
                                                    MM = timearr1[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dfvalue != "")
                            {
                                // A default date is split on '/' and its first two parts swapped
                                // in the same way, so it must contain at least two slashes. The
                                // time parts stay 00 for defaults.
                                string[] sarr = new string[3];
                                sarr = dfvalue.Split('/');
                                TextBox1.Text = sarr[1] + "/" + sarr[0] + "/" + sarr[2];
                            }

                            TextBox1.Visible = BoolVisible;

                            FirstInnerDiv.Controls.Add(LabelSAN);
                            FirstInnerDiv.Controls.Add(new LiteralControl("<br />"));
                            DivToClearFloatInDtPkr.Controls.Add(TextBox1);

                            if (Type == "Date Time")
                            {

                                // Hour list 00 to 23 with id HH_ plus the field name, and below it
                                // a minute list 00 to 59 with id MM_ plus the field name. Each is
                                // handed the parsed part, or 00 when none was found. The group
                                // handler finds these lists by those ids.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "HH_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.Width = 60;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;
                                for (int t = 0; t < 24; t++)
                                {
                                    if (t < 10)
                                        DropDownList1.Items.Add("0" + t.ToString());
                                    else
                                        DropDownList1.Items.Add(t.ToString());
                                }

                                FunctionClassObj.SelectValue(ref DropDownList1, HH);
                                DropDownList1.Visible = BoolVisible;
                                DivToClearFloatInDtPkr.Controls.Add(DropDownList1);
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "MM_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.Width = 60;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;
                                for (int t = 0; t < 60; t++)
                                {
                                    if (t < 10)
                                        DropDownList1.Items.Add("0" + t.ToString());
                                    else
                                        DropDownList1.Items.Add(t.ToString());
                                }

                                FunctionClassObj.SelectValue(ref DropDownList1, MM);

                                DropDownList1.Visible = BoolVisible;
                                DivToClearFloatInDtPkr.Controls.Add(DropDownList1);
                            }
                            FirstInnerDiv.Controls.Add(DivToClearFloatInDtPkr);
                            #region Calender Extender
                            // A calendar popup in dd/MM/yyyy is attached only to editable fields.
                            // The extender is placed in UpdatePanel1's content and targets the
                            // text box by its id, which is the field name.
                            if (Agent_Editable)
                            {
                                AjaxControlToolkit.CalendarExtender extender2 = new AjaxControlToolkit.CalendarExtender();
                                extender2.ID = "Calender_" + Field_Name;
                                extender2.Enabled = true;
                                extender2.Format = "dd/MM/yyyy";
                                extender2.TargetControlID = Field_Name;
                                UpdatePanel1.ContentTemplateContainer.Controls.Add(extender2);
                            }
                            #endregion
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }
                        #endregion Date Time Picker

                        #region Time
                        else if (ControlType == "Time")
                        {
                            // Time fields hold "HH:MM" text, and its first two colon-separated
                            // parts go to the hour and minute lists. An empty value, or one
                            // without a colon, leaves 00:00; the metadata default is not used. The
                            // wrapper is sized as a Combo Box, and for Top alignment the existing
                            // wrapper with its label and <br> is kept.
                            HtmlGenericControl DivToClearFloatInDtPkr = new HtmlGenericControl("div");
                            DivToClearFloatInDtPkr.Attributes.CssStyle.Add("display","flex");
                            FirstInnerDiv.Attributes.Add("class", getCssForControlDiv(Control_Width, LabelSAN.InnerHtml.Length, Field_Name, "Combo Box"));
                            string HH = "00", MM = "00";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() != "" && dtProcessMaster_Act.Rows[0][Field_Name].ToString().Contains(":"))
                                {
                                    HH = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Split(':')[0];
                                    MM = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Split(':')[1];
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][Field_Name].ToString() != "" && dtProcessLogTemp.Rows[0][Field_Name].ToString().Contains(":"))
                                {
                                    HH = dtProcessLogTemp.Rows[0][Field_Name].ToString().Split(':')[0];
                                    MM = dtProcessLogTemp.Rows[0][Field_Name].ToString().Split(':')[1];
                                }
                            }
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "HH_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                            DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                            DropDownList1.Width = 60;
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;
                            for (int t = 0; t < 24; t++)
                            {
                                if (t < 10)
                                    DropDownList1.Items.Add("0" + t.ToString());
                                else
                                    DropDownList1.Items.Add(t.ToString());
                            }

                            FunctionClassObj.SelectValue(ref DropDownList1, HH);
                            DropDownList1.Visible = BoolVisible;
                            DivToClearFloatInDtPkr.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "MM_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                            DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                            DropDownList1.Width = 60;
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;
                            for (int t = 0; t < 60; t++)
                            {
                                if (t < 10)
                                    DropDownList1.Items.Add("0" + t.ToString());
                                else
                                    DropDownList1.Items.Add(t.ToString());
                            }

                            FunctionClassObj.SelectValue(ref DropDownList1, MM);
                            DropDownList1.Visible = BoolVisible;
                            DivToClearFloatInDtPkr.Controls.Add(DropDownList1);
                            FirstInnerDiv.Controls.Add(DivToClearFloatInDtPkr);
                        }
                        #endregion Time
                        // The wrapper is appended to the band after every branch, and one already
                        // appended by its branch is moved to the end. For a control type no branch
                        // handles, the wrapper holds at most its label.
                        MainInnerDiv.Controls.Add(FirstInnerDiv);

                        #region RequiredFields
                        // Fields that disallow nulls get a RequiredFieldValidator in the "save"
                        // group plus a callout extender; Time fields validate the minute list. The
                        // validator treats an empty value as missing. The manual "--Select--" item
                        // (value "") therefore fails validation, while the database "--Select--"
                        // item (value "0") and any minute such as "00" pass.
                        if (!Allow_Null)
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            AjaxControlToolkit.ValidatorCalloutExtender vce = new AjaxControlToolkit.ValidatorCalloutExtender();
                            rfv.ID = "rfv_" + Field_Name;
                            if (ControlType == "Time")
                            {
                                rfv.ControlToValidate = "MM_" + Field_Name;
                            }
                            else
                            {
                                rfv.ControlToValidate = Field_Name;
                            }

                            rfv.ErrorMessage = Message + " required !";
                            rfv.Style.Add("color", "red");
                            rfv.Text = "*";
                            rfv.ValidationGroup = "save";
                            rfv.SetFocusOnError = true;
                            vce.ID = "vce_" + Field_Name;
                            vce.TargetControlID = "rfv_" + Field_Name;
                            FirstInnerDiv.Controls.Add(rfv);
                            FirstInnerDiv.Controls.Add(vce);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                            MainInnerDiv.Controls.Add(FirstInnerDiv);
                        }

                        #endregion


                        // A full-width div ends each visual row after every l-th field, counted by
                        // position in the whole group. With l = 3 it follows fields 2, 5 and 8,
                        // zero-based.
                        if (i2 > 0 && (i2 + 1) % l == 0)
                        {
                            HtmlGenericControl Linebreak = new HtmlGenericControl("div");
                            Linebreak.Attributes.Add("style", "width:100%");
                            MainInnerDiv.Controls.Add(Linebreak);
                        }

                    }
                    MainDiv.Controls.Add(MainInnerDiv);

                    // The window moves forward by l and is clamped to the field count, so the last
                    // band may be shorter.
                    start = start + l;
                    if (end + l <= dtmasterField.Rows.Count)
                        end = end + l;
                    else
                        end = dtmasterField.Rows.Count;
                }
            }
            // Every group adds its section, including groups that produced no fields.
            paraPlaceHolder.Controls.Add(MainDiv);
        }
    }

    //When the value of a group combo box changes this event is fired.
    public void Combobox_Values_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Toggles a group's fields when a group combo box changes, and acts only when the list's
        // ToolTip contains the selected value. The paired button's id is the list id without its
        // first three characters, so list "ddlBilling" pairs with button "Billing". The button's
        // ToolTip names the group, whose fields are requeried. Each label and control found by id
        // is shown when its Group_Value is empty or equals the selected value, and hidden
        // otherwise.
        DropDownList1 = (DropDownList)sender;
        string selectedValue = DropDownList1.SelectedValue;
        // An empty selection passes this test, since every string contains the empty string.
        if (DropDownList1.ToolTip.Contains(selectedValue))
        {
            Button1 = (Button)this.Page.FindControl(DropDownList1.ID.Substring(3));
            if (Button1 != null)
            {
                // dtTemp is the group table instance stored in ViewState, so setting G_Open and
                // accepting the change below alters the cached group row itself.
                dtTemp = (DataTable)(ViewState["Process_Master"]);
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Group rows are matched on column 0, Group_Name, against the button's
                    // ToolTip.
                    if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                    {
                        // Quotes in the group name are doubled before the name is placed in the
                        // SQL text.
                        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Agent_Visible = 1 AND Group_Name = '" + Button1.ToolTip.Replace("'", "''") + "' ORDER BY Order_No");
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            string Message = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            string Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            string ControlType = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                            string Group_Value = dtProcessMaster.Rows[j]["Group_Value"].ToString();
                            bool BoolVisible = false;

                            if (selectedValue == Group_Value || string.IsNullOrEmpty(Group_Value))
                                BoolVisible = true;

                            // Labels are found by the lblSAN prefix used when they were built, and
                            // controls by the field name. A field whose control type has no case
                            // here keeps its current state.
                            LabelSAN = (HtmlGenericControl)this.Page.FindControl("lblSAN" + Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = BoolVisible;
                            }

                            if (ControlType == "Text Box")
                            {
                                TextBox1 = (TextBox)this.Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = BoolVisible;
                                }
                            }
                            else if (ControlType == "Combo Box")
                            {
                                DropDownList1 = (DropDownList)this.Page.FindControl(Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = BoolVisible;
                                }
                            }
                            else if (ControlType == "List Box")
                            {
                                ListBox1 = (ListBox)this.Page.FindControl(Field_Name);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = BoolVisible;
                                }
                            }
                            else if (ControlType == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)this.Page.FindControl(Field_Name);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = BoolVisible;
                                }
                            }
                            else if (ControlType == "Date Time Picker")
                            {
                                TextBox1 = (TextBox)this.Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = BoolVisible;
                                }

                                // Date Time fields also toggle their HH_ and MM_ lists.
                                if (Type == "Date Time")
                                {
                                    DropDownList1 = (DropDownList)this.Page.FindControl("HH_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = BoolVisible;
                                    }
                                    DropDownList1 = (DropDownList)this.Page.FindControl("MM_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = BoolVisible;
                                    }
                                }
                            }

                            else if (ControlType == "Label")
                            {
                                LabelSAN = (HtmlGenericControl)this.Page.FindControl(Field_Name);
                                if (LabelSAN != null)
                                {
                                    LabelSAN.Visible = BoolVisible;
                                }
                            }
                        }

                        // A button showing "+" switches to "-", its group is marked open, and the
                        // scan stops. With "-" the scan continues through the remaining group
                        // rows.
                        if (Button1.Text == "+")
                        {
                            Button1.Text = "-";
                            dtTemp.Rows[i]["G_Open"] = "Yes";
                            dtTemp.AcceptChanges();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Attached to combo boxes with Control_Lines 2; the postback it causes rebuilds the page
    /// through Page_Load.
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    #endregion

    protected void gvLogTable_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // RowCreated fires for header, data and footer rows alike, so the third column of the
        // trail is hidden everywhere. The grid must have at least three cells per row.
        e.Row.Cells[2].Visible = false;
    }

    #region Databinding Combobox
    /// <summary>
    /// Clears the list, adds "--Select--" with an empty value first, then adds each non-empty entry
    /// trimmed.
    /// </summary>
    public void BindDropDown(ref DropDownList ddl, string[] arr)
    {

        ddl.Items.Clear();
        ddl.Items.Add("--Select--");
        ddl.Items[0].Value = "";
        foreach (string sr in arr)
        {
            if (sr != "")
                ddl.Items.Add(sr.Trim());
        }
    }
    //BindDropDown from database
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        // Fills a list from a query: column 0 becomes the item value and column 1 the text, with
        // "--Select--" (value "0") inserted first. With no rows, only "--Select--" is added. Any
        // exception is swallowed after the list was cleared, so a failed query or a one-column
        // result leaves the list empty. The combo branch then appends the stored value as its own
        // item.
        try
        {
            templist.Items.Clear();
            DataTable dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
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

    #endregion Databinding Combobox
    #region Button Click
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {

    }
    #endregion Button Click

    #region Display Message
    //This function is used to display message
    public override void DisplayMessage(string msg)
    {
        // Shows msg in the error panel, hides the success panel and applies dismissible-alert
        // classes, then registers a ToastAlertMessage call of type "error". JavaScriptStringEncode
        // keeps quotes and line breaks in msg inside the script's string literal. A script block
        // is registered once per type and key, so a second message in the same request adds no
        // second toast.
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
        ShowSuccess.Visible = false;
        ShowError.Attributes.Add("class", "alert alert-danger alert-dismissible mr");
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('error','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }

    //This function is used to display message
    public void DisplayMessage(string msg, string type)
    {
        // "success" shows the success panel, and any other type shows the error panel. The toast
        // shares the "Alert" key with the override, so whichever message registers first in a
        // request is the one sent to the browser.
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
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('" + type + "','" + msg + "');", true);
    }
    #endregion Display Message
}
