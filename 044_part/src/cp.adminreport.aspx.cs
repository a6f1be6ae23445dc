/*
 * Builds the filter form for a per-process call report and decides which report options the
 * signed-in user may use. On the first request it checks page rights, sets the start date to
 * today, fills the process, branch, group and hangup-cause lists, and stores user details in
 * Session. It also narrows the agent and team-leader lists when the user is a team leader. On
 * every request it enables the export choice from the user's rights on the selected process. For a
 * selected process it loads the process settings and field definitions, caches them in ViewState
 * per process id, and passes them to GetTableFields to build the master and log field controls.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;


public partial class cp_AdminReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManagerProxy ScriptManagerProxy1;
    protected DropDownList Process_Name;
    protected DropDownList Report_Name;
    protected RadioButtonList RbtCallType;
    protected RadioButtonList rdoCallStatus;
    protected RadioButtonList rbAlternateNo;
    protected RadioButtonList rbMasterData;
    protected ListBox Campaign_Name;
    protected ListBox File_Name;
    protected ListBox Call_Status;
    protected ListBox ddlSAN_Sub_Disposition;
    protected DropDownList Branch_Name;
    protected DropDownList AgentName_Operator;
    protected DropDownList Agent_Name;
    protected ListBox lstHangup_Cause;
    protected DropDownList ddlTLOperator;
    protected DropDownList Team_Leader;
    protected DropDownList Last_Disposition_Operator;
    protected DropDownList Last_Disposition;
    protected DropDownList Callback_Type;
    protected TextBox LastIVRDigit;
    protected TextBox Start_Time;
    protected DropDownList start_timeHr;
    protected DropDownList starttimeMm;
    protected TextBox End_Time;
    protected DropDownList end_timeHr;
    protected DropDownList end_timeMm;
    protected TextBox Call_Again_Time;
    protected DropDownList Call_Again_TimeHH;
    protected DropDownList Call_Again_TimeMM;
    protected TextBox Call_Again_TimeTo;
    protected DropDownList Call_Again_TimeToHH;
    protected DropDownList Call_Again_TimeToMM;
    protected TextBox Extention_No;
    protected TextBox txtToEXTNo;
    protected TextBox Last_Time;
    protected DropDownList ddlLastHr;
    protected DropDownList ddlLastMin;
    protected TextBox Last_TimeTo;
    protected DropDownList ddlLAstTimeToHr;
    protected DropDownList ddlLastTimeMin;
    protected TextBox DID_No;
    protected DropDownList ddlGroupNameOperator;
    protected DropDownList Group_Name;
    protected DropDownList Call_Duration_Operator_From;
    protected TextBox Call_Duration;
    protected DropDownList Call_Duration_Operator_To;
    protected TextBox Call_Duration_To;
    protected RadioButtonList rbDisposed;
    protected Label Label1;
    protected Label lblmsg;
    protected Label lblByMasterField;
    protected Label lblCampaign_Unique;
    protected Label lblWith_Call_Recording;
    protected PlaceHolder PlaceHolder_Master;
    protected PlaceHolder PlaceHolder_Log;
    protected RadioButtonList rdoReportType;
    protected RadioButtonList rdoReportOption;
    protected CheckBoxList rdoReportFields;
    protected TextBox txtRecordPerPage;
    protected RadioButtonList ReportTo;
    protected DropDownList SMS_Template;
    protected ImageButton imgBtnSearch;
    protected Panel pnlSearchBtn;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender pnlSearchBtn_AlwaysVisibleControlExtender;
    protected Label lblMessage;
    protected RadioButton Hide_Caller_Id;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender5;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender6;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender3;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender4;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;

    /// <summary>
    /// Per-request copies of the process settings and field definitions. Page_Load fills them from
    /// ViewState or from the database whenever a process is selected.
    /// </summary>
    public DataTable dtProcess, dtProcessMaster, dtProcessLog, dtSearch, dtSMS;
    /// <summary>
    /// Set only when the selected process value converts to a number above zero, so it stays 0 when
    /// no process is chosen.
    /// </summary>
    int pid;
    /// <summary>
    /// The table names below are built from pid; for pid 7 they become Process_7_Master,
    /// Process_7_Log and Campaign_7_Mapping.
    /// </summary>
    string tableMaster;
    string tableLog;
    string tableCampaign;
    /// <summary>
    /// Re-read from User_Master on every request that gets past the process checks; a value of 1
    /// locks the field and report-type choices.
    /// </summary>
    int Disable_Field_Selection;
    public int count = 0;
    public int messageSent = 0;
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label lbl1;
   
    protected DefaultProfile Profile { get { return this.Context.Profile as DefaultProfile; } }
    protected ASP.global_asax ApplicationInstance { get { return this.Context.ApplicationInstance as ASP.global_asax; } }
    /// <summary>
    /// The hard cast throws InvalidCastException if the page runs under a master page that is not a
    /// ReportMasterPage.
    /// </summary>
    public new ReportMasterPage Master { get { return (ReportMasterPage)base.Master; } }

    /// <summary>
    /// The order of steps matters. The export right is set first, then the process settings can
    /// override it, and the early returns skip the field-lock and title steps at the end.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The label keeps its text across postbacks, so it is cleared here and only messages from
        // this request are shown.
        lblMessage.Text = "";
        if (!IsPostBack)
        {
            // The format gives a two-digit day, a two-digit month and a four-digit year, separated
            // by slashes.
            Start_Time.Text = DateTime.Today.ToString("dd/MM/yyyy");
            // For a request to /cp.adminreport.aspx this passes "cp.adminreport.aspx" and
            // "cp.adminreport". The three right labels go by reference so the call can fill them.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Lists only processes where this user has View_Report rights and that are not closed.
            // Doubling single quotes keeps the user id inside the SQL string literal.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            // Whatever BranchCondition returns is placed after the fixed WHERE 1 = 1. An empty
            // return lists every branch.
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            FunctionClassObj.BindDropDown(ref Group_Name, "SELECT Group_Id,Group_Name FROM User_Mastre_Group_Rights ORDER BY Group_Name");
            FunctionClassObj.BindListBox(ref lstHangup_Cause, "SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master ORDER BY Hangup_Cause");
            Session["SelectedProcess"] = "";
            // Keeps the same Disable_Field_Selection value that is read again near the end of
            // every request.
            Session["Display_Report_Status"] = FunctionClassObj.ExecuteScalar("SELECT Disable_Field_Selection FROM User_Master WHERE User_ID = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");
            // ISNULL turns a missing Hide_Caller_Id into 0 before StringToBoolean reads it.
            DataTable dtUser = FunctionClassObj.GetData("SELECT User_Name,ISNULL(Hide_Caller_Id,0)Hide_Caller_Id FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");
          
            if (dtUser.Rows.Count > 0)
            {
                Session["UserName"] = dtUser.Rows[0]["User_Name"].ToString();
                // User id "1" never has caller ids hidden, whatever its stored flag says.
                if (Convert.ToString(Session["UserID"]) == "1")
                {
                    Hide_Caller_Id.Checked = false;
                }
                else
                {

                    Hide_Caller_Id.Checked = FunctionClassObj.StringToBoolean(dtUser.Rows[0]["Hide_Caller_Id"].ToString());
                }
            }

            // Convert.ToString on a missing IsTeamLeader gives "", which is not "False". Such a
            // user falls into the team-leader branch unless the user name is admin.
            if (Convert.ToString(Session["UserName"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
            {
                FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master ORDER BY Agent_Name");
                FunctionClassObj.BindDropDown(ref Team_Leader, "SELECT Distinct Um.User_Id ,Um.User_Name FROM User_Master Um INNER JOIN Admin_Agent_Master AAm ON UM.User_Id = AAm.Team_Leader_Id");
                if (Convert.ToString(Session["UserName"]) == "admin")
                {
                    // ExecuteScalar returns an int here, and Convert.ToBoolean treats any non-zero
                    // value as true. Users other than admin keep the label's default visibility.
                    lblMessage.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Show_Sql_Statement FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'"));
                }
            }
            else
            {
                // Only agents whose Team_Leader_Id is the current user's id are listed.
                FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Team_Leader_Id='" + FunctionClassObj.StringToInt(Convert.ToString(Session["UserID"])) + "' ORDER BY Agent_Name");
                FunctionClassObj.BindDropDown(ref Team_Leader, "SELECT User_Id,User_Name FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "'");
                ddlTLOperator.SelectedIndex = 0;
                ddlTLOperator.Enabled = false;
                // Selecting index 1 and disabling both team-leader controls fixes that filter to
                // the entry bound from the current user's own row.
                Team_Leader.SelectedIndex = 1;
                Team_Leader.Enabled = false;
            }
        }

        // Runs on every request against the currently selected process, so changing the process on
        // a postback re-evaluates the export right.
        bool hasExportRight = FunctionClassObj.ExecuteScalar("SELECT Count(Export_Data) FROM Process_Rights WHERE Export_Data = 1 AND User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND Process_Id = '" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "'") > 0;
        if (hasExportRight)
        {
            ReportTo.Enabled = true;
        }
        else
        {
            // Without the right, the first option is forced before the control is locked, so a
            // value chosen earlier cannot carry over.
            ReportTo.SelectedIndex = 0;
            ReportTo.Enabled = false;
        }

        // When no process is selected, this block is skipped, tables stay unset and no field
        // controls are built.
        if (FunctionClassObj.StringToInt(Process_Name.SelectedValue.ToString()) > 0)
        {
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue.ToString());
            tableMaster = "Process_" + pid + "_Master";
            tableLog = "Process_" + pid + "_Log";
            tableCampaign = "Campaign_" + pid + "_Mapping";

            // The process settings and field definitions are fetched once and then carried in
            // ViewState. Later postbacks read them from page state instead of querying again. The
            // cached tables are dropped when the selected pid changes.
            if (Convert.ToString(ViewState["Report_Pid"]) != pid.ToString())
            {
                // One chained assignment clears all three cached tables so none from the previous
                // process is reused.
                ViewState["dtProcess_Report"] = ViewState["dtProcessMaster"] = ViewState["dtProcessLog"] = null;
                ViewState["Report_Pid"] = pid.ToString();
            }
            if (ViewState["dtProcess_Report"] == null)
            {
                // The row supplies the column counts for both placeholders, the font size and the
                // Excel-only flag read below.
                ViewState["dtProcess_Report"] = dtProcess = FunctionClassObj.GetData("SELECT No_of_Master_Column,No_of_Log_Column,Font_Size,Call_Log_Report_Only_Excel FROM Process WHERE Pid = " + pid);
            }
            else
            {
                dtProcess = (DataTable)ViewState["dtProcess_Report"];
            }

            if (dtProcess.Rows.Count > 0)
            {
                // User id "1" gets every eligible field. Other users only get fields marked
                // Show_In_CallLog=1. Both queries leave out I-Frame and Html Editor fields and
                // label, radio button, check box and hyper link controls.
                if (Convert.ToString(Session["UserID"]) == "1")
                {
                    if (ViewState["dtProcessMaster"] == null)
                    {
                        ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND Field_Type NOT IN('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link')");
                    }
                    else
                    {
                        dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
                    }

                    if (ViewState["dtProcessLog"] == null)
                    {
                        ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Field_Type NOT IN ('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link')");
                    }
                    else
                    {
                        dtProcessLog = (DataTable)ViewState["dtProcessLog"];
                    }
                }
                else
                {
                    if (ViewState["dtProcessMaster"] == null)
                    {
                        ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND Field_Type NOT IN('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link') AND Show_In_CallLog=1");
                    }
                    else
                    {
                        dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
                    }

                    if (ViewState["dtProcessLog"] == null)
                    {
                        ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Field_Type NOT IN ('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link') AND Show_In_CallLog=1");
                    }
                    else
                    {
                        dtProcessLog = (DataTable)ViewState["dtProcessLog"];
                    }
                }

                // Master fields are required. Without any, the message is shown and the method
                // returns, skipping the log fields, the ReportTo override, the field lock and the
                // title.
                if (dtProcessMaster.Rows.Count > 0)
                {
                    GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["No_of_Master_Column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
                }
                else
                {
                    DisplayMessage("There is no Master Table For this Process !");
                    return;
                }

                // Log fields are optional; an empty set leaves PlaceHolder_Log without generated
                // controls.
                if (dtProcessLog.Rows.Count > 0)
                {
                    GetTableFields(dtProcessLog, PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["No_of_Log_Column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
                }

                // This runs after the export-right check and wins over it. When the process is
                // Excel-only, the second ReportTo option is forced and locked. Otherwise ReportTo
                // follows the export-right check.
                if (dtProcess.Rows[0]["Call_Log_Report_Only_Excel"].ToString() == "True")
                {
                    ReportTo.SelectedIndex = 1;
                    ReportTo.Enabled = false;                    
                }
                else
                {
                    // When the right is missing, ReportTo has already been reset to index 0 above,
                    // so this only keeps it locked.
                    ReportTo.Enabled = hasExportRight;
                }
            }
            else
            {
                // A missing Process row also returns early, so the field lock and company title
                // are not applied on this request.
                lblMessage.Text = "Process Not Found !! ";
                return;
            }
        }

        Disable_Field_Selection = FunctionClassObj.ExecuteScalar("SELECT Disable_Field_Selection FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");

        if (Disable_Field_Selection == 1)
        {
            // Both lists are disabled together, so the user can change neither the report fields
            // nor the report type.
            rdoReportFields.Enabled = rdoReportType.Enabled = false;
        }
        // The page is rebuilt on each request, so the company name is appended once per request to
        // the title from the markup.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }

    
}
