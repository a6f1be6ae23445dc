/*
 * Maintains user accounts and their permissions in a Web Forms page: the User_Master fields, plus
 * per-form, per-process, per-campaign, contact-master, report and branch rights, each on its own
 * tab, with an eighth tab for searching. Records are loaded by GetData and shown by DisplayData,
 * which fills the form and then rebuilds every rights grid for the id held in txtUserId. Each
 * grid-based rights list is backed by a DataTable kept in session. The CheckedChanged handlers and
 * SaveCheck copy grid state into those tables, and Save deletes and re-inserts the rows for the
 * active tab, or for all tabs when copying a user. Hidden labels (mode, position, row id,
 * add/edit/delete rights) carry state between postbacks and decide which toolbar buttons are
 * enabled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using SANExternalCode;

/// <summary>
/// Page class for the user master screen; implementing IRequiresSessionState gives the handler
/// read/write session access, which the rights tables parked under Session keys depend on between
/// postbacks.
/// </summary>
public class cp_adduser : MyDataPage, System.Web.SessionState.IRequiresSessionState 
{
    #region Controls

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
    protected DropDownList Search_User_Name;
    protected Button btnResetOTPAttempt;
    protected RequiredFieldValidator RequiredFieldUserName;
    protected TextBox txtUserName;
    protected Button btnResetPswd;
    protected Button Copy_User;
    protected TextBox Contact_No;
    protected Label Old_Group_Id;
    protected DropDownList ddlUserGroup;
    protected DropDownList Default_Deshboard;
    protected DropDownList Manager_ID;
    protected TextBox uGSM_SMS_PORT;
    protected CheckBox isCopyUser;
    protected TextBox Extention_From;
    protected TextBox Extention_To;
    protected TextBox txtUserId;
    protected DropDownList Group_Id;
    protected TextBox CallLogReport_Days;
    protected TextBox User_Login_IP;
    protected TextBox User_Device_Id;
    protected CheckBox chkDisable;
    protected CheckBox IsTeamLeader;
    protected CheckBox Edit_Calllog;
    protected CheckBox View_Calllog;
    protected CheckBox Can_Log_Out_Agent;
    protected CheckBox chk_Disable_field_Selection;
    protected CheckBox Hide_Caller_Id;
    protected CheckBox Show_Sql_Statement;
    protected CheckBox Enable_Masking;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected CheckBox chk_User_RightFullControl;
    protected GridView gvUserRights;
    protected Panel Panel1;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected CheckBox chkSelectAll;
    protected GridView gvRights;
    protected Panel Panel3;
    protected AjaxControlToolkit.TabPanel TabPanel4;
    protected GridView gvCampaignRights;
    protected Panel Panel5;
    protected AjaxControlToolkit.TabPanel TabPanel8;
    protected CheckBox chkContactMasterAll;
    protected GridView gvContactMasterRights;
    protected Panel Panel6;
    protected AjaxControlToolkit.TabPanel TabPanel7;
    protected GridView gvReportRights;
    protected LinkButton LinkButtonAddLink1;
    protected Panel Panel4;
    protected AjaxControlToolkit.TabPanel TabPanel5;
    protected CheckBox chkSelectAllBranch;
    protected DataList DLRights;
    protected AjaxControlToolkit.TabPanel TabPanel6;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    /// <summary>
    /// Holds the record position across postbacks; Page_Load parses it into currentPosition at the
    /// start of every request, so it must always contain an integer.
    /// </summary>
    protected Label lblCurrentPosition;
    /// <summary>
    /// Holds the Row_Id of the displayed user; SaveCheck and Delete parse it into rowId.
    /// </summary>
    protected Label lblRowId;
    /// <summary>
    /// Current mode: "Add", "Edit" or "" when no record is shown; ButtonEnableDisable and the Save
    /// and Cancel branches switch on this text.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// The three rights labels are filled by IsAuthenticatedUser on first load and compared with
    /// the text "False" to refuse Add, Save/Edit and Delete.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel2;
    protected UpdateProgress UpdateProgress1;

    /// <summary>
    /// Scratch reference reused by the select-all handlers to reach each row's checkbox; it holds
    /// no state between calls.
    /// </summary>
    private CheckBox chk;

    /// <summary>
    /// Typed view of the master page so DisplayError, DisplayMessage and registerpostback can be
    /// called without a cast at each site.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }

    #endregion

    #region Event Handlers

    #region Page Load Event Handler

    /// <summary>
    /// Runs before any button or change handler on each request, so handlers see TableName,
    /// TableOrderBy and currentPosition already set and the buttons already enabled for the mode
    /// the page arrived with.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // These two values name the table and ordering the navigation and search queries build on;
        // the search and save-position queries paste them into SQL text.
        TableName = "User_Master";
        TableOrderBy = "User_Name";        
        // The label is the only place the position survives a postback, so it is read back here
        // each time.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Passes the page file name, its name without extension and the session user id; the
            // three label references receive the add, edit and delete rights that later checks
            // compare with "False".
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);   //for Checking rights of AddEdit , Edit , Delete and stored into the label
            

            // Dropdowns are bound only on the first request and keep their items through view
            // state afterwards; the user picker excludes User_Id 1 and lists the rest by name.
            FunctionClassObj.BindDropDown(ref ddlUserGroup, "SELECT Group_Id,Group_Name FROM User_Mastre_Group_Rights ORDER BY Group_Name");
            FunctionClassObj.BindDropDown(ref Default_Deshboard, "SELECT Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY Dashboard_Name");
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
            FunctionClassObj.BindDropDown(ref Search_User_Name, "SELECT User_Id,USER_NAME FROM User_Master WHERE User_Id >1 ORDER BY 2");
            // GetData loads the record at currentPosition into dtMain and DisplayData copies it
            // into the form and rights grids.
            GetData();
            DisplayData();
            // With no users at all the mode is blanked so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // Runs on every request and appends the first Company_Setup name to the page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        
        #region Button register
        // The Excel and Word export buttons are handed to the master page's registerpostback on
        // every request, not only the first.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        #endregion

        // Sets the toolbar for the mode the page arrived with; MyRefresh calls it again after a
        // command changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    #endregion

    #region Display Data

    /// <summary>
    /// Copies the first row of dtMain into the controls and then reloads every rights grid for that
    /// user; with no row it falls back to ClearData.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            // The exact name "admin" is stepped over by issuing Next whenever any other user
            // exists, so navigation does not stop on it; the return stops this row from being
            // shown.
            if (dtMain.Rows[0]["user_name"].ToString() == "admin" && FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM User_Master")>1)
            {
                MyButtonClick("Next");
                return;
            }
            // Reached when admin is the only user, or the name differs from "admin" only in case;
            // the page switches to Add instead of showing it.
            if (dtMain.Rows[0]["User_Name"].ToString().ToLower() == "admin")
            {
               MyButtonClick("Add");
                return;
            }
            // The manager list excludes team leaders, User_Id 1 and the displayed user, so a user
            // cannot be picked as their own manager.
            FunctionClassObj.BindDropDown(ref Manager_ID, "select User_Id,User_Name from User_Master WHERE ISNULL(IsTeamLeader,0)=0 AND User_Id NOT IN(1," + dtMain.Rows[0]["User_Id"].ToString() + ") ORDER BY 2");
            // Row_Id is kept for the delete path, which reads it back into rowId.
            lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
            FunctionClassObj.SelectValue(ref Search_User_Name, dtMain.Rows[0]["User_Id"].ToString());
            // txtUserId must be set before the rights loaders below, since each of them filters
            // its query on this text.
            txtUserId.Text = dtMain.Rows[0]["User_Id"].ToString();
            txtUserName.Text = dtMain.Rows[0]["User_Name"].ToString();
            // SelectValue sets the checkbox from the stored text value of the column.
            FunctionClassObj.SelectValue(ref Show_Sql_Statement, dtMain.Rows[0]["Show_Sql_Statement"].ToString());
            FunctionClassObj.SelectValue(ref chkDisable, dtMain.Rows[0]["Disable"].ToString());
            FunctionClassObj.SelectValue(ref chk_Disable_field_Selection, dtMain.Rows[0]["Disable_Field_selection"].ToString());
            FunctionClassObj.SelectValue(ref Edit_Calllog, dtMain.Rows[0]["Edit_Calllog"].ToString());
            FunctionClassObj.SelectValue(ref View_Calllog, dtMain.Rows[0]["View_Calllog"].ToString());
            FunctionClassObj.SelectValue(ref ddlUserGroup, Convert.ToString(dtMain.Rows[0]["User_Group_Id"]));
            // The tooltip keeps the group id as loaded, so Save can tell whether the user picked a
            // different group and only then replace the rights with the group's template.
            ddlUserGroup.ToolTip = Convert.ToString(dtMain.Rows[0]["User_Group_Id"]);
            FunctionClassObj.SelectValue(ref Default_Deshboard, dtMain.Rows[0]["Dashboard_Id"].ToString());
            FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
            FunctionClassObj.SelectValue(ref IsTeamLeader, dtMain.Rows[0]["IsTeamLeader"].ToString());
            FunctionClassObj.SelectValue(ref Hide_Caller_Id, dtMain.Rows[0]["Hide_Caller_Id"].ToString());
            // A second copy of the loaded group id, also filled by DisplayData and blanked by
            // ClearData.
            Old_Group_Id.Text = Convert.ToString(dtMain.Rows[0]["User_Group_Id"]);
            Extention_From.Text = dtMain.Rows[0]["Extention_From"].ToString();
            Extention_To.Text = dtMain.Rows[0]["Extention_To"].ToString();
            CallLogReport_Days.Text = dtMain.Rows[0]["CallLogReport_Days"].ToString();
            FunctionClassObj.SelectValue(ref Can_Log_Out_Agent, dtMain.Rows[0]["Can_Log_Out_Agent"].ToString());
            uGSM_SMS_PORT.Text = dtMain.Rows[0]["uGSM_SMS_PORT"].ToString();
            Contact_No.Text = dtMain.Rows[0]["Contact_No"].ToString();
            User_Login_IP.Text = dtMain.Rows[0]["User_Login_IP"].ToString();
            User_Device_Id.Text = dtMain.Rows[0]["User_Device_Id"].ToString();
            FunctionClassObj.SelectValue(ref Manager_ID, dtMain.Rows[0]["Manager_ID"].ToString());

            // Enable_Masking is stored encrypted with the user name as the key, so it is decrypted
            // with txtUserName after that box is filled; the decrypted text is turned into a bool
            // for the checkbox.
            Enable_Masking.Checked= FunctionClassObj.StringToBoolean(SANCrypto.DecryptText(dtMain.Rows[0]["Enable_Masking"].ToString(), txtUserName.Text));
            // The tooltip records the loaded value as "True" or "False"; Save compares the
            // checkbox against it to detect a masking change and send the notification mail.
            Enable_Masking.ToolTip = Enable_Masking.Checked.ToString();




            // Each loader below stores its own table in session and leaves dtSubTable or dtTemp
            // pointing at what it loaded, so later code reads a grid's table back from its session
            // key, not from dtSubTable.
            UserRights();
            ProcessRights();
            ProcessReportRights();
            BranchRights();
            ContactMasterRights();
            CampaignRights();
        }
        else
        {
            // No record is available, so the form is reset to a blank user.
            ClearData();
        }
    }

    #endregion

    #region Clear Data

    /// <summary>
    /// Resets the form for a new user and rebuilds the rights grids with nothing stored, so the
    /// grids show unticked rows to fill in.
    /// </summary>
    public override void ClearData()
    {
        // With no current user the manager list only excludes team leaders and User_Id 1.
        FunctionClassObj.BindDropDown(ref Manager_ID, "select User_Id,User_Name from User_Master WHERE ISNULL(IsTeamLeader,0)=0 AND User_Id NOT IN(1) ORDER BY 2");
        // Chained assignment: every text box in the chain receives the same empty string.
        User_Device_Id.Text = uGSM_SMS_PORT.Text = txtUserName.Text = Old_Group_Id.Text = CallLogReport_Days.Text = "";
        Manager_ID.SelectedIndex=ddlUserGroup.SelectedIndex = Default_Deshboard.SelectedIndex = Group_Id.SelectedIndex = Search_User_Name.SelectedIndex = 0;
        Can_Log_Out_Agent.Checked =chkDisable.Checked = chk_Disable_field_Selection.Checked =Edit_Calllog.Checked = Show_Sql_Statement.Checked = View_Calllog.Checked = IsTeamLeader.Checked = Hide_Caller_Id.Checked = false;
        User_Login_IP.Text = Contact_No.Text = Extention_To.Text = Extention_From.Text = string.Empty;
        // The rights loaders query with this id, so after a reset the grids are built from the
        // unticked default rows rather than from the last shown user.
        txtUserId.Text = "-1";
        // Campaign rights are not reloaded here; the campaign grid keeps whatever was last bound.
        UserRights();
        ProcessRights();
        ProcessReportRights();
        BranchRights();
        ContactMasterRights();
    }

    #endregion

    #region UDF

    #region User Rights

    /// <summary>
    /// Builds the per-form rights grid for the user in txtUserId and ticks the column header
    /// checkboxes when that user holds a right on every form.
    /// </summary>
    public void UserRights()
    {
        // The first half of the union lists registered forms with no Rights_Master row for this
        // user, with all four rights as 'False'; the second half lists forms that have a row, with
        // the stored values; together each registered form appears once, ordered by menu name.
        string currentQuery = "SELECT Form_Id,Menu_Name Form_Desc,'False' Form_Open,'False' Form_Update,'False' Form_Insert,'False' Form_Delete FROM Menu_Master WHERE RegisteredModule = 1 AND Form_Id NOT IN (SELECT Form_Id FROM Rights_Master WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "') UNION SELECT Menu_Master.Form_Id,Menu_Master.Menu_Name Form_Desc,Rights_Master.Form_Open,Rights_Master.Form_Update,Rights_Master.Form_Insert,Rights_Master.Form_Delete FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id WHERE RegisteredModule = 1 AND Rights_Master.User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "' ORDER BY Form_Desc";
        // The session copy is the edit buffer: checkbox handlers and SaveCheck write grid changes
        // into it, and the Save branch for this tab re-inserts its rows.
        Session["UserRights"] = dtSubTable = FunctionClassObj.GetData(currentQuery);
        gvUserRights.DataSource = dtSubTable;
        gvUserRights.DataBind();
        // HeaderRow is only used after rows were bound, which guards against reaching into a
        // header that may not exist for an empty grid.
        if (dtSubTable.Rows.Count > 0)
        {
            // totalForm counts every Menu_Master row, including forms the grid hides because
            // RegisteredModule is not 1. For example, with 20 forms and Form_Open 'True' on 20
            // stored rows the Open header is ticked, while Insert 'True' on 18 leaves that header
            // alone.
            int totalForm = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Id)  totalForm FROM Menu_Master");
            int OpenRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Open) openRights FROM Rights_Master WHERE Form_Open = 'True' and User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalForm == OpenRights)
            {
                ((CheckBox)gvUserRights.HeaderRow.FindControl("chkOpenUserAll")).Checked = true;
            }
            int InsertRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Insert) insertRights FROM Rights_Master WHERE Form_Insert = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalForm == InsertRights)
            {
                ((CheckBox)gvUserRights.HeaderRow.FindControl("chkInsertUserAll")).Checked = true;
            }
            int UpdateRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Update) updateRights FROM Rights_Master WHERE Form_Update = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalForm == UpdateRights)
            {
                ((CheckBox)gvUserRights.HeaderRow.FindControl("chkUpdateUserAll")).Checked = true;
            }
            int DeleteRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Delete) deleteRights FROM Rights_Master WHERE Form_Delete = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalForm == DeleteRights)
            {
                ((CheckBox)gvUserRights.HeaderRow.FindControl("chkDeleteUserAll")).Checked = true;
            }
            // Full control is ticked only when all four counts reach the total; in the example
            // above, 18 inserts keep it unticked.
            if (totalForm == OpenRights && totalForm == InsertRights && totalForm == UpdateRights && totalForm == DeleteRights)
            {
                chk_User_RightFullControl.Checked = true;
            }
            else
            {
                chk_User_RightFullControl.Checked = false;
            }
        }
        else
        {
            chk_User_RightFullControl.Checked = false;
        }
    }

    #endregion User Rights

    #region Contact Master Rights

    /// <summary>
    /// Builds the contact-master rights grid (insert, update, delete per process) for the user in
    /// txtUserId, limited to the processes listed in Session["UserProcessId"], and ticks headers on
    /// full coverage.
    /// </summary>
    public void ContactMasterRights()
    {
        // Session["UserProcessId"] is pasted inside IN (...) as is, so it must be a
        // comma-separated list of process ids; an empty value would leave IN () with nothing,
        // which SQL Server rejects. Stored rows come first in the union, then processes without a
        // row, defaulted to 'False'.
        string currentQuery = "SELECT Process.PId as ProcessId,Process.Process_Name ProcessName,Contact_Master_Rights.Insert_Rights,Contact_Master_Rights.Update_Rights,Contact_Master_Rights.Delete_Rights FROM Contact_Master_Rights JOIN Process ON Contact_Master_Rights.ProcessId = Process.PId WHERE Contact_Master_Rights.User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "' AND Process.Pid IN (" + Session["UserProcessId"] + ") UNION SELECT Pid ProcessId,Process_Name ProcessName,'False' Insert_Rights,'False' Update_Rights,'False' Delete_Rights FROM Process WHERE Pid NOT IN (SELECT ProcessId FROM Contact_Master_Rights WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "') AND Pid IN (" + Session["UserProcessId"] + ") ORDER BY Process_Name ";
        Session["ContactMasterRights"] = dtSubTable = FunctionClassObj.GetData(currentQuery);
        gvContactMasterRights.DataSource = dtSubTable;
        gvContactMasterRights.DataBind();
        if (dtSubTable.Rows.Count > 0)
        {
            // The total counts every Process row, not only the processes in the session list, so a
            // user scoped to 3 of 5 processes never gets these headers ticked.
            int totalProcess = FunctionClassObj.ExecuteScalar("SELECT Count(PId) AS totalProcess FROM Process");
            int insertRights = FunctionClassObj.ExecuteScalar("SELECT Count(Insert_Rights) as openRights FROM Contact_Master_Rights WHERE Insert_Rights = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == insertRights)
            {
                ((CheckBox)gvContactMasterRights.HeaderRow.FindControl("chkInsertAll")).Checked = true;
            }
            int updateRights = FunctionClassObj.ExecuteScalar("SELECT Count(Update_Rights) as insertRights FROM Contact_Master_Rights WHERE Update_Rights = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == updateRights)
            {
                ((CheckBox)gvContactMasterRights.HeaderRow.FindControl("chkUpdateAll")).Checked = true;
            }
            int DeleteRights = FunctionClassObj.ExecuteScalar("SELECT Count(Delete_Rights) as updateRights FROM Contact_Master_Rights WHERE Delete_Rights = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == DeleteRights)
            {
                ((CheckBox)gvContactMasterRights.HeaderRow.FindControl("chkDeleteAll")).Checked = true;
            }
            // The all-rights box mirrors the three headers: ticked only when insert, update and
            // delete each cover the total.
            if (totalProcess == insertRights && totalProcess == updateRights && totalProcess == DeleteRights)
            {
                chkContactMasterAll.Checked = true;
            }
            else
            {
                chkContactMasterAll.Checked = false;
            }
        }
        else
        {
            chkContactMasterAll.Checked = false;
        }
    }

    #endregion

    #region Process Rights

    /// <summary>
    /// Builds the process rights grid (view process, view report, import, export) for the user in
    /// txtUserId, within the session process list, and ticks its headers the same way as the other
    /// loaders.
    /// </summary>
    public void ProcessRights()
    {
        // Same union shape as the contact-master query: stored Process_Rights rows for this user,
        // plus the remaining processes with all four rights 'False'.
        string currentQuery = "SELECT Process.PId as Process_Id,Process.Process_Name,Process_Rights.View_Process,Process_Rights.View_Report,Process_Rights.Import_Data,Process_Rights.Export_Data FROM Process_Rights JOIN Process ON Process_Rights.Process_Id = Process.PId WHERE Process_Rights.User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "' AND Process.Pid IN (" + Session["UserProcessId"] + ") UNION SELECT Pid Process_Id,Process_Name,'False' View_Process,'False' View_Report,'False' Import_Data,'False' Export_Data FROM Process WHERE Pid NOT IN (SELECT Process_Id FROM Process_Rights WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "') AND Pid IN (" + Session["UserProcessId"] + ") ORDER BY Process_Name ";
        Session["ProcessRights"] = dtSubTable = FunctionClassObj.GetData(currentQuery);
        gvRights.DataSource = dtSubTable;
        gvRights.DataBind();
        if (dtSubTable.Rows.Count > 0)
        {
            int totalProcess = FunctionClassObj.ExecuteScalar("SELECT Count(PId) AS totalProcess FROM Process");
            // The local names do not follow the columns: openRights counts View_Process,
            // insertRights View_Report, updateRights Import_Data and DeleteRights Export_Data.
            int openRights = FunctionClassObj.ExecuteScalar("SELECT Count(View_Process) as openRights FROM Process_Rights WHERE View_Process = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == openRights)
            {
                ((CheckBox)gvRights.HeaderRow.FindControl("chkViewAll")).Checked = true;
            }
            int insertRights = FunctionClassObj.ExecuteScalar("SELECT Count(View_Report) as insertRights FROM Process_Rights WHERE View_Report = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == insertRights)
            {
                ((CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll")).Checked = true;
            }
            int updateRights = FunctionClassObj.ExecuteScalar("SELECT Count(Import_Data) as updateRights FROM Process_Rights WHERE Import_Data = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == updateRights)
            {
                ((CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll")).Checked = true;
            }
            int DeleteRights = FunctionClassObj.ExecuteScalar("SELECT count(Export_Data) as deleteRights FROM Process_Rights WHERE Export_Data = 'True' AND User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            if (totalProcess == DeleteRights)
            {
                ((CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll")).Checked = true;
            }
            // chkSelectAll is ticked only when all four process rights cover every Process row.
            if (totalProcess == openRights && totalProcess == insertRights && totalProcess == updateRights && totalProcess == DeleteRights)
            {
                chkSelectAll.Checked = true;
            }
            else
            {
                chkSelectAll.Checked = false;
            }
        }
        else
        {
            chkSelectAll.Checked = false;
        }
    }

    #endregion

    #region Campaign Rights

    /// <summary>
    /// Builds the campaign visibility grid for the user in txtUserId; unlike the other loaders it
    /// sets no header state.
    /// </summary>
    public void CampaignRights()
    {
        // Stored rows are limited to campaigns of the session's processes. Campaigns with no row
        // are added as 'False' only when their process has View_Process = 1 in the saved
        // Process_Rights, so unsaved changes on the process tab do not change this list.
        string currentQuery = "SELECT Campaign_Master.Campaign_Name,Campaign_Rights.Campaign_Id,View_Campaign FROM Campaign_Rights JOIN Campaign_Master ON Campaign_Master.Campaign_Id=Campaign_Rights.campaign_id WHERE Process_Id IN(" + Session["UserProcessId"] + ") AND Campaign_Rights.User_Id=" + FunctionClassObj.StringToInt(txtUserId.Text) + " UNION  SELECT Campaign_Master.Campaign_Name,Campaign_Id,'False'  View_Campaign FROM Campaign_Master WHERE Campaign_Id NOT IN (SELECT Campaign_Id FROM Campaign_Rights WHERE  User_Id=" + FunctionClassObj.StringToInt(txtUserId.Text) + " ) AND Process_Id IN(SELECT Process_Id from Process_Rights WHERE User_Id='" + FunctionClassObj.StringToInt(txtUserId.Text) + "' AND View_Process=1)";
        Session["CampaignRights"] = dtSubTable = FunctionClassObj.GetData(currentQuery);
        gvCampaignRights.DataSource = dtSubTable;
        gvCampaignRights.DataBind();
    }

    #endregion
    
    #region Process Report Rights

    /// <summary>
    /// Loads the user's report rights; this grid holds only stored rows, and new ones are added
    /// through LinkButtonAddLink1.
    /// </summary>
    public void ProcessReportRights()
    {
        // Session is set before DataBind because gvReportRights_RowDataBound reads this same
        // session table, row by row, while the grid binds.
        Session["ProcessReportRights"] = dtTemp = FunctionClassObj.GetData("SELECT p.Report_Id ,p.Report_Name,prr.Report_Days_From FROM Report_Master p inner join Process_Rights_Reports prr on p.Report_ID = prr.Report_ID and prr.User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
        gvReportRights.DataSource = dtTemp;
        gvReportRights.DataBind();
    }
    
    #endregion

    #region Branch Rights

    /// <summary>
    /// Lists every branch with IsChecked 'True' when the user is linked through Branch_User and
    /// 'False' otherwise, ordered by name.
    /// </summary>
    public void BranchRights()
    {
        // The union gives each branch one row: unlinked branches from the first half, linked ones
        // from the second.
        string currentQuery = "SELECT Branch_Master.Branch_Id,Branch_Master.Branch_Name,'False' IsChecked FROM Branch_Master WHERE Branch_Id NOT IN (SELECT Branch_Id FROM Branch_User WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "') UNION SELECT Branch_Master.Branch_Id,Branch_Master.Branch_Name,'True' IsChecked FROM Branch_Master,Branch_User WHERE Branch_Master.Branch_Id = Branch_User.Branch_Id AND Branch_User.User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "' ORDER BY Branch_Name";
        // No session copy is kept for branches; Save reads the checkbox states straight from the
        // DataList items.
        DLRights.DataSource = FunctionClassObj.GetData(currentQuery);
        DLRights.DataBind();
    }
    
    #endregion

    #region MyRefresh

    /// <summary>
    /// Applies a toolbar command after the shared handling done by MyButtonClick; each case checks
    /// its right label first, and a return skips the closing ButtonEnableDisable, leaving the
    /// buttons as Page_Load set them.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            //Add button click
            case "Add":
                // lblAddRight holds the text "False" when the user lacks the add right; the add
                // attempt is then cancelled and reported.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                // Switching to Add mode is what later makes Save take the INSERT path.
                lblMode.Text = "Add";
                txtUserName.Focus();
                break;
            //Delete button click
            case "Delete":
                // Delete is refused when the delete right label says "False".
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // The comparison trims and upper-cases the name, so "admin", " Admin " and "ADMIN"
                // are all protected.
                if (txtUserName.Text.Trim().ToUpper() == "ADMIN")
                {
                    Master.DisplayError("Admin user can not be deleted");
                    return;
                }
                else
                {
                    // rowId is loaded from the Row_Id that DisplayData placed in lblRowId before
                    // the base delete runs.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    // Every rights table keyed on the user id is cleared, each followed by a log
                    // entry, before base.MyRefresh deletes the user record itself.
                    FunctionClassObj.ExecuteCommand("DELETE Rights_Master WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
                    AddUserLog("User Right Deleted " + txtUserName.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
                    AddUserLog("Process Right Deleted " + txtUserName.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Campaign_Rights WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    AddUserLog("Campaign Right Deleted " + txtUserName.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Reports WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
                    AddUserLog("Process Report Right Deleted " + txtUserName.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Contact_Master_Rights WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
                    AddUserLog("Contact Master Rights Deleted " + txtUserName.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Branch_User WHERE User_Id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
                    AddUserLog("Branch User Deleted " + txtUserName.Text);
                    // The base class handles the Delete command for the User_Master row.
                    base.MyRefresh("Delete");
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("User " + txtUserName.Text + " Deleted");
                    // When only admin-like names remain, mode, row id and position are reset so
                    // the next request shows the empty state with only Add enabled.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(User_Id) FROM User_Master WHERE User_Name <> 'admin'") == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
						Master.DisplayError("No more record to delete.");
                    }
                }
                break;
            //Save button click
            case "Save":
                // Saving needs the edit right even in Add mode; a user with add but not edit
                // rights cannot save a new user.
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // An empty mode means no record is loaded or being added, so there is nothing to
                // save.
                if (lblMode.Text == "")
                    return;
                // SaveCheck validates the active tab and, for the rights tabs, first copies grid
                // edits into the session tables that the blocks below insert.
                if (SaveCheck() == false) return;
                string query = "";
                //User master tab
                if (TabContainer1.ActiveTabIndex == 0 || isCopyUser.Checked)
                {
                    if (lblMode.Text == "Add")
                    {
                        // Booleans are written as the text "True" or "False", which SQL Server
                        // converts to bit; the first password is GetHash of the user name,
                        // Full_Control starts at 0, and the masking flag is encrypted with the
                        // user name so DisplayData can decrypt it later.
                        query = "INSERT INTO User_Master(User_Name,User_Pwd,Full_Control,Disable_Field_Selection,Edit_Calllog,CallLogReport_Days,User_Group_Id,Dashboard_Id,Disable,Group_Id,Extention_From,Extention_To,Show_Sql_Statement,View_Calllog,Can_Log_Out_Agent,IsTeamLeader,Hide_Caller_Id,uGSM_SMS_PORT,Contact_No,User_Login_IP,User_Device_Id,Manager_ID,Enable_Masking) Values('" + txtUserName.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.GetHash(txtUserName.Text.Trim().Replace("'", "''")) + "',0,'" + chk_Disable_field_Selection.Checked + "','" + Edit_Calllog.Checked + "'," + FunctionClassObj.StringToInt(CallLogReport_Days.Text) + "," + FunctionClassObj.StringToInt(ddlUserGroup.SelectedValue) + "," + FunctionClassObj.StringToInt(Default_Deshboard.SelectedValue) + ",'" + chkDisable.Checked + "','" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "','" + Extention_From.Text.Replace("'", "").Trim() + "','" + Extention_To.Text.Replace("'", "").Trim() + "','" + Show_Sql_Statement.Checked + "','" + View_Calllog.Checked + "','" + Can_Log_Out_Agent.Checked + "','" + IsTeamLeader.Checked + "','" + Hide_Caller_Id.Checked + "','" + FunctionClassObj.StringToInt(uGSM_SMS_PORT.Text) + "','" + Contact_No.Text.Replace("'", "") + "','" + User_Login_IP.Text.Replace("'", "") + "','" + User_Device_Id.Text.Replace("'", "") + "','" + FunctionClassObj.StringToInt(Manager_ID.SelectedValue) + "','" + SANCrypto.EncryptText(Enable_Masking.Checked.ToString(), txtUserName.Text.Replace("'", "''")) + "');SELECT SCOPE_IDENTITY()";
                        // SCOPE_IDENTITY returns the new User_Id; it replaces txtUserId so every
                        // later block in this save, including the copy-mode blocks, writes rights
                        // under the new id.
                        txtUserId.Text = FunctionClassObj.ExecuteScalarString(query);
                        // Index 0 is the first dropdown entry; any other group seeds the new
                        // user's form, process and report rights from that group's template
                        // tables.
                        if (ddlUserGroup.SelectedIndex > 0)
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Rights_Master(Form_Id,Form_Open,Form_Insert,Form_Update,Form_Delete,User_Id) (Select Form_Id,Form_Open,Form_Insert,Form_Update,Form_Delete," + FunctionClassObj.StringToInt(txtUserId.Text) + " FROM User_Rights_Group_Rights where GROUP_Id=" + ddlUserGroup.SelectedValue + ")");
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights(Process_Id,View_Process,View_Report,Import_Data,Export_Data,User_Id) (Select Process_Id,View_Process,View_Report,Import_Data,Export_Data," + FunctionClassObj.StringToInt(txtUserId.Text) + " from Process_Rights_Group_Rights where Group_Id =" + ddlUserGroup.SelectedValue + ")");
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Reports (Report_Days_From,Report_id,User_Id) (Select Report_Days_From,Report_Id," + FunctionClassObj.StringToInt(txtUserId.Text) + " from Process_Report_Group_Rights where Group_id =" + ddlUserGroup.SelectedValue + ")");
                            // The group's template values for four User_Master fields overwrite
                            // what was just inserted from the form.
                            dtTemp = FunctionClassObj.GetData("Select Edit_Calllog,CallLogReport_Days,Dashboard_Id,Disable_Field_selection from User_Mastre_Group_Rights where Group_Id =" + ddlUserGroup.SelectedValue);
                            if (dtTemp.Rows.Count > 0)
                            {
                                FunctionClassObj.ExecuteCommand("UPDATE User_Master SET Edit_Calllog ='" + dtTemp.Rows[0]["Edit_Calllog"] + "',CallLogReport_Days =" + dtTemp.Rows[0]["CallLogReport_Days"] + ",Dashboard_Id =" + dtTemp.Rows[0]["Dashboard_Id"] + ",Disable_Field_selection ='" + dtTemp.Rows[0]["Disable_Field_selection"] + "' Where User_Id =" + FunctionClassObj.StringToInt(txtUserId.Text) + "");
                            }
                        }
                        AddUserLog("User " + txtUserName.Text + " Added");
                    }
                    else
                    {
                        // Update of the displayed user by User_Id; the masking flag is encrypted
                        // again with the current name.
                        query = "UPDATE User_Master SET User_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "',Disable_Field_Selection = '" + chk_Disable_field_Selection.Checked + "',Edit_Calllog = '" + Edit_Calllog.Checked + "',CallLogReport_Days = " + FunctionClassObj.StringToInt(CallLogReport_Days.Text) + ",User_Group_Id = " + FunctionClassObj.StringToInt(ddlUserGroup.SelectedValue) + ",Dashboard_Id = " + FunctionClassObj.StringToInt(Default_Deshboard.SelectedValue) + ",Disable = '" + chkDisable.Checked + "',Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "',Extention_From = '" + Extention_From.Text.Replace("'", "").Trim() + "',Extention_To = '" + Extention_To.Text.Replace("'", "").Trim() + "',Show_Sql_Statement = '" + Show_Sql_Statement.Checked + "',View_Calllog = '" + View_Calllog.Checked + "',Can_Log_Out_Agent='" + Can_Log_Out_Agent.Checked + "',IsTeamLeader = '" + IsTeamLeader.Checked + "',Hide_Caller_Id='" + Hide_Caller_Id.Checked + "',uGSM_SMS_PORT='" + FunctionClassObj.StringToInt(uGSM_SMS_PORT.Text) + "',Contact_No='" + Contact_No.Text.Replace("'", "") + "',User_Login_IP='" + User_Login_IP.Text.Replace("'", "") + "',User_Device_Id='" + User_Device_Id.Text.Replace("'", "") + "',Manager_ID='" + FunctionClassObj.StringToInt(Manager_ID.SelectedValue) + "',Enable_Masking='" + SANCrypto.EncryptText(Enable_Masking.Checked.ToString(), txtUserName.Text.Replace("'", "''")) + "' WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text);
                        FunctionClassObj.ExecuteCommand(query);
                        // Rights are rebuilt from the group only when the chosen group differs
                        // from the one loaded; for example, loaded group 3 and picked group 5
                        // replaces form, process and report rights, while saving with 3 again
                        // keeps any hand edits.
                        if (ddlUserGroup.SelectedValue != ddlUserGroup.ToolTip && ddlUserGroup.SelectedIndex > 0)
                        {
                            // Each table is emptied for the user before the group's template rows
                            // are copied in, so no old rows are left beside the new ones;
                            // campaign, contact-master and branch rights are not touched here.
                            FunctionClassObj.ExecuteCommand("DELETE Rights_Master WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                            FunctionClassObj.ExecuteCommand("INSERT INTO Rights_Master(Form_Id,Form_Open,Form_Insert,Form_Update,Form_Delete,User_Id) (Select Form_Id,Form_Open,Form_Insert,Form_Update,Form_Delete," + FunctionClassObj.StringToInt(txtUserId.Text) + " FROM User_Rights_Group_Rights where GROUP_Id=" + ddlUserGroup.SelectedValue + ")");
                            FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights(Process_Id,View_Process,View_Report,Import_Data,Export_Data,User_Id) (Select Process_Id,View_Process,View_Report,Import_Data,Export_Data," + FunctionClassObj.StringToInt(txtUserId.Text) + " from Process_Rights_Group_Rights where Group_Id =" + ddlUserGroup.SelectedValue + ")");
                            FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Reports WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Reports (Report_Days_From,Report_id,User_Id) (Select Report_Days_From,Report_Id," + FunctionClassObj.StringToInt(txtUserId.Text) + " from Process_Report_Group_Rights where Group_id =" + ddlUserGroup.SelectedValue + ")");
                            dtTemp = FunctionClassObj.GetData("Select Edit_Calllog,CallLogReport_Days,Dashboard_Id,Disable_Field_selection from User_Mastre_Group_Rights where Group_Id =" + ddlUserGroup.SelectedValue);
                            if (dtTemp.Rows.Count > 0)
                            {
                               FunctionClassObj.ExecuteCommand("UPDATE User_Master SET Edit_Calllog ='" + dtTemp.Rows[0]["Edit_Calllog"] + "',CallLogReport_Days =" + dtTemp.Rows[0]["CallLogReport_Days"] + ",Dashboard_Id =" + dtTemp.Rows[0]["Dashboard_Id"] + ",Disable_Field_selection ='" + dtTemp.Rows[0]["Disable_Field_selection"] + "' Where User_Id =" + FunctionClassObj.StringToInt(txtUserId.Text) + "");
                            }
                        }
                        AddUserLog("User " + txtUserName.Text + " Edited");
                    }
                }
                // Form rights: delete all rows for the user, then insert one row per entry of the
                // session table; the grid was copied into that table by SaveCheck or the
                // CheckedChanged handlers, not here.
                if (TabContainer1.ActiveTabIndex == 1 || isCopyUser.Checked)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Rights_Master WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    dtSubTable = (DataTable)Session["UserRights"];
                    for (int i = 0; i < dtSubTable.Rows.Count; i++)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Rights_Master(Form_Id,User_Id,Form_Open,Form_Insert,Form_Update,Form_Delete) Values(" + dtSubTable.Rows[i]["Form_Id"] + "," + FunctionClassObj.StringToInt(txtUserId.Text) + ",'" + dtSubTable.Rows[i]["Form_Open"] + "','" + dtSubTable.Rows[i]["Form_Insert"] + "','" + dtSubTable.Rows[i]["Form_Update"] + "','" + dtSubTable.Rows[i]["Form_Delete"] + "')");
                    }
                }
                // Process rights follow the same delete-then-insert pattern from
                // Session["ProcessRights"].
                if (TabContainer1.ActiveTabIndex == 2 || isCopyUser.Checked)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    dtSubTable =(DataTable) Session["ProcessRights"];
                    for (int i = 0; i < dtSubTable.Rows.Count; i++)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights(Process_Id,User_Id,View_Process,View_Report,Import_Data,Export_Data ) Values(" + dtSubTable.Rows[i]["Process_Id"] + "," + FunctionClassObj.StringToInt(txtUserId.Text) + ",'" + dtSubTable.Rows[i]["View_Process"] + "','" + dtSubTable.Rows[i]["View_Report"] + "','" + dtSubTable.Rows[i]["Import_Data"] + "','" + dtSubTable.Rows[i]["Export_Data"] + "')");
                    }
                }
                // Campaign rights copy the grid into the session table here, since SaveCheck has
                // no campaign step, then insert one row per campaign.
                if (TabContainer1.ActiveTabIndex == 3 || isCopyUser.Checked)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Campaign_Rights WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    dtSubTable =(DataTable) Session["CampaignRights"];
                    UpdateDtWithGridView(gvCampaignRights, dtSubTable);
                    for (int i = 0; i < dtSubTable.Rows.Count; i++)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_Rights(Campaign_Id,User_Id,View_Campaign) Values(" + dtSubTable.Rows[i]["Campaign_Id"] + "," + FunctionClassObj.StringToInt(txtUserId.Text) + ",'" + dtSubTable.Rows[i]["View_Campaign"] + "')");
                    }
                }
                // Contact-master rights are synced from the grid before the old rows are removed;
                // each session row becomes one insert.
                if (TabContainer1.ActiveTabIndex == 4 || isCopyUser.Checked)
                {
                    dtSubTable = (DataTable)Session["ContactMasterRights"];
                    UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
                    FunctionClassObj.ExecuteCommand("DELETE Contact_Master_Rights WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    for (int i = 0; i < dtSubTable.Rows.Count; i++)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Contact_Master_Rights(ProcessId,User_Id,Insert_Rights,Update_Rights,Delete_Rights) Values(" + dtSubTable.Rows[i]["ProcessId"] + "," + FunctionClassObj.StringToInt(txtUserId.Text) + ",'" + dtSubTable.Rows[i]["Insert_Rights"] + "','" + dtSubTable.Rows[i]["Update_Rights"] + "','" + dtSubTable.Rows[i]["Delete_Rights"] + "')");
                    }
                }
				// Report rights are replaced from the session table after syncing the grid.
				if (TabContainer1.ActiveTabIndex == 5 || isCopyUser.Checked)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Reports WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    dtTemp = (DataTable)Session["ProcessReportRights"];
                    UpdateDtWithGridView(gvReportRights, dtTemp);
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // Column 0 is Report_Id; rows still on "--Select--" or empty are skipped,
                        // such as the blank row FillGrid adds to an empty table.
                        if (dtTemp.Rows[i][0].ToString() != "--Select--" && (!string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString())))
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Reports(User_Id,Report_Days_From,Report_Id) Values( " + FunctionClassObj.StringToInt(txtUserId.Text) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Report_Days_From"].ToString()) + "," + dtTemp.Rows[i]["Report_Id"] + ")");
                        }
                    }
                }
                // Branch links are rebuilt from the DataList checkboxes; each ticked box's ToolTip
                // is inserted as the Branch_Id.
                if (TabContainer1.ActiveTabIndex == 6 || isCopyUser.Checked)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Branch_User WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
                    foreach (DataListItem dr in DLRights.Items)
                    {
                        CheckBox Item = (CheckBox)dr.FindControl("Branch_Name");
                        if (Item.Checked)
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Branch_User(Branch_Id,User_Id) Values(" + Item.ToolTip.ToString() + "," + FunctionClassObj.StringToInt(txtUserId.Text) + ")");
                        }
                    }
                    AddUserLog("Branch User : " + txtUserName.Text + " User Rights Changed.");
                }

                #region [Masking Change Email Notification]

                // The tooltip holds the masking value as displayed, so any difference means the
                // user changed it on this save.
                if (Enable_Masking.Checked.ToString() != Enable_Masking.ToolTip)
                {
                    // Only the first Company_Setup row is used, so that table must contain at
                    // least one row.
                    DataTable dt = FunctionClassObj.GetData("select company_name,Default_Email_Ids,Company_EMailId,EMail_Password,EMail_Server,SMTP_Port,Enable_Ssl from Company_Setup");
                    // A blank company mail address turns the notification off.
                    if (dt.Rows[0]["Company_EMailId"].ToString() != "")
                    {
                        // The mail goes from the company address to Default_Email_Ids using the
                        // configured server, port, credentials and SSL flag; the result text is
                        // written to the e-mail log with the acting user's name.
                        string subject = "User Masking has been changed from " + Enable_Masking.ToolTip + " to " + Enable_Masking.Checked + "</br> By " + Session["UserName"].ToString();
                        string body = "Dear All, </br> User Masking has been changed from " + Enable_Masking.ToolTip + " to " + Enable_Masking.Checked + "</br> By " + Session["UserName"].ToString();
                        string strResult = FunctionClassObj.SendMail(dt.Rows[0]["Default_Email_Ids"].ToString(), dt.Rows[0]["Company_EMailId"].ToString(), dt.Rows[0]["Company_EMailId"].ToString(), subject, body, dt.Rows[0]["EMail_Server"].ToString(), true, dt.Rows[0]["Company_EMailId"].ToString(), dt.Rows[0]["EMail_Password"].ToString(), dt.Rows[0]["SMTP_Port"].ToString(), FunctionClassObj.StringToBoolean(dt.Rows[0]["Enable_Ssl"].ToString()));
                        FunctionClassObj.generateEMailLog(dt.Rows[0]["Company_EMailId"].ToString(), dt.Rows[0]["Default_Email_Ids"].ToString(), subject, body, strResult, Session["UserName"].ToString(), "1");
                    }
                }
                #endregion


                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved user's position by numbering every User_Master row by User_Name,
                // the order TableOrderBy sets. For example, with admin, bob and carol, saving
                // carol gives 3, which becomes the position GetData reads.
                currentPosition = FunctionClassObj.ExecuteScalar(@"SELECT Row_No FROM (SELECT *,Row_Number() OVER (ORDER BY " + TableOrderBy + ") AS Row_No FROM " + TableName + ") AS " + TableName + " WHERE User_Name = '" + txtUserName.Text.Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After any save the record is shown in Edit mode, reloaded from the database so
                // the grids reflect what was written.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            //Cancel button click
            case "Cancel":
                // Cancel returns to Edit when a record is loaded and to the empty mode otherwise.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                     lblMode.Text = "";
                }
                break;
            //Move first button click
            case "First":
            // The navigation commands share one branch: the current position is copied into the
            // label so Page_Load reads the same position on the next postback.
            case "Next":
            case "Previous":
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        // Re-applies the toolbar for the mode this command left behind.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Validates only the active tab and returns false after showing the first problem. For the
    /// rights tabs it also copies the grid into its session table and stores it back, which the
    /// Save blocks rely on.
    /// </summary>
    private bool SaveCheck()
    {
        // Refreshes rowId from the label before the checks.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (TabContainer1.ActiveTabIndex == 0)
        {
            // When Company_Setup enables Active Directory sign-in, the user name must exist there
            // before the account can be saved.
            if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Authenticate_with_active_directory,0) FROM Company_Setup") > 0)
            {
                if(!FunctionClassObj.ValidateUserWithActiveDirectory(txtUserName.Text.Trim()))
                {
                    Master.DisplayError("Please create user in active directory");
                    return false;
                }
            }


            // Duplicate names are checked against User_Master; in Edit mode the user's own id is
            // excluded so keeping a name does not count as a clash.
            if (CheckExisting(TableName, "User_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "'", lblMode.Text,
                              FunctionClassObj.StringToInt(txtUserId.Text), "User_Id"))
            {
                Master.DisplayError("Record already Exists.");
                return false;
            }
        }
        // Form rights rule: Insert, Update or Delete on a form needs Open on the same form.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            dtSubTable = (DataTable)Session["UserRights"];
            // The grid is copied into the session table before the check so the rule sees the
            // ticks made on this postback.
            UpdateDtWithGridView(gvUserRights, dtSubTable);
            Session["UserRights"] = dtSubTable;
            if (dtSubTable.Rows.Count > 0)
            {
                for (int i = 0; i < dtSubTable.Rows.Count; i++)
                {
                    // Flags are compared as the text "True"/"False"; for example, Insert "True"
                    // with Open "False" on a form stops the save and names that form.
                    if (dtSubTable.Rows[i]["Form_Insert"].ToString() == "True" || dtSubTable.Rows[i]["Form_Update"].ToString() == "True" || dtSubTable.Rows[i]["Form_Delete"].ToString() == "True")
                    {
                        if (dtSubTable.Rows[i]["Form_Open"].ToString() == "False")
                        {
                            Master.DisplayError("Open rights are must for Insert/Update/Delete rights for " + dtSubTable.Rows[i]["Form_Desc"].ToString());
                            return false;
                        }
                    }
                }
            }
        }
        // Process rights rule: View Report, Import Data or Export Data needs View Process on the
        // same process.
        if (TabContainer1.ActiveTabIndex == 2)
        {
            dtSubTable = (DataTable)Session["ProcessRights"];
            UpdateDtWithGridView(gvRights, dtSubTable);
            Session["ProcessRights"] = dtSubTable;
            if (dtSubTable.Rows.Count > 0)
            {
                for (int i = 0; i < dtSubTable.Rows.Count; i++)
                {
                    if (dtSubTable.Rows[i]["View_Report"].ToString() == "True" || dtSubTable.Rows[i]["Import_Data"].ToString() == "True" || dtSubTable.Rows[i]["Export_Data"].ToString() == "True")
                    {
                        if (dtSubTable.Rows[i]["View_Process"].ToString() == "False")
                        {
                            Master.DisplayError("View Process rights are must for View Report/Import Data/Export Data rights for " + dtSubTable.Rows[i]["Process_Name"].ToString());
                            return false;
                        }
                    }
                }
            }
        }
        // Report rights rule: the same Report_Id may appear only once.
        if (TabContainer1.ActiveTabIndex == 5)
        {
            dtTemp = (DataTable)Session["ProcessReportRights"];
            UpdateDtWithGridView(gvReportRights, dtTemp);
            Session["ProcessReportRights"] = dtTemp;
            if (dtTemp.Rows.Count > 0)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string Report_Name = dtTemp.Rows[i]["Report_Id"].ToString();
                    // Each row is compared with every later row; with Report_Ids 4, 7, 4 the first
                    // row matches the third and the message says "Row No 3" because j is
                    // zero-based. "Report_ID" still finds the Report_Id column because DataRow
                    // name lookup falls back to a case-insensitive match.
                    for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                    {
                        if (Report_Name == dtTemp.Rows[j]["Report_ID"].ToString())
                        {
                            Master.DisplayError("Report Name Already Exist at Row No " + (j + 1));
                            return false;
                        }
                    }
                }
            }
        }
        // Reached when the active tab has no rule or its checks passed.
        return true;
    }

    /// <summary>
    /// Returns true when rows other than the current one satisfy the condition; in Edit mode the
    /// row whose Colname equals Uid is excluded, so in Add mode any match counts.
    /// </summary>
    public bool CheckExisting(string tableName, string condition, string addFlag, int Uid, string Colname)
    {
        string query = "Select Count(*) as cnt from " + tableName + " where " + condition;
        // For example, editing user 12 named "bob" counts other rows named "bob" with User_Id <>
        // 12; zero means the name is free.
        if (addFlag == "Edit") query += " and " + Colname + " <> " + Uid;
        if (FunctionClassObj.ExecuteScalar(query) > 0)
        {
            return true;
        }
        return false;
    }

    #endregion

    #endregion

    #region ButtonClick Event Handlers

    /// <summary>
    /// The toolbar buttons only forward a command name to MyButtonClick, which ends in MyRefresh.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }
    #endregion

    #region ButtonEnableDisable

    /// <summary>
    /// Maps the mode text to the toolbar state; any value other than "Add" or "Edit", including "",
    /// falls to the default.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            // While adding, only Save and Cancel are available; navigation and Delete stay off
            // until the new record is saved or cancelled.
            case "Add":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
            // A loaded record enables every button.
            case "Edit":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                break;
            // With no record, only Add is enabled.
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
        }
    }

    #endregion

    #region Search
    /// <summary>
    /// Runs the search built from the search dropdowns and text boxes.
    /// </summary>
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    

    /// <summary>
    /// The second value box is required only when a second search column is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    #endregion

    #region Tab Container Events

    /// <summary>
    /// Opening the search tab, index 7, clears the first value and runs the search, which then
    /// lists every user except admin.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 7)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    #endregion

    #region searchRecords
    /// <summary>
    /// Builds a listing query from the search controls, shows the matches in dgvSearchGrid, moves
    /// to the first match and switches to the search tab. Any exception is shown as an error
    /// message.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strTempCol = string.Empty;
            int iCount = 0;
            // Every ddSearch item except "--Select--" contributes a column; each value's first
            // character is a type flag and the rest is the column name.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strTempCol == string.Empty)
                    {
                        // Substring(1) drops the flag character, so a value made of a flag
                        // followed by "User_Name" adds the column User_Name.
                        strTempCol = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                        strTempCol = strTempCol + ", " + ddSearch.Items[i].Value.Substring(1);
                    iCount = iCount + 1;

                }
            }
            // SrNo is numbered in the inner query over the whole table by TableOrderBy, before any
            // filter, so it equals the navigation position of each row; User_otp is added as OTP.
            string strTempSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + " ) as SrNo, " + strTempCol + ",User_otp OTP FROM " + TableName + ") AS " + TableName + "" ;
            // The admin account is always left out of search results.
            strTempSql = strTempSql + " WHERE User_Name <> 'admin'";
            // A condition is added only when there is text to search for and a column is chosen;
            // otherwise every non-admin row is listed.
            if (txtSearch.Text != "" && ddSearch.SelectedValue != "--Select--")
            {
                strTempSql = strTempSql + " AND " + ddSearch.SelectedValue.Substring(1);
                // A flag of "n" marks a numeric column; non-numeric input redisplays the current
                // record and stops.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With", "End With" and "Like" become LIKE patterns with % after, before or
                // around the value; any other operator value is placed as is before the quoted
                // value. Apostrophes are removed from the value.
                if (Search_Opr1.SelectedValue == "Start With")
                    strTempSql = strTempSql + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strTempSql = strTempSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strTempSql = strTempSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strTempSql = strTempSql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                // A second condition is joined with the AND/OR-style value of RadioButtonList1,
                // built the same way from the second set of controls.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    strTempSql = strTempSql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayMessage("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    if (Search_Opr2.SelectedValue == "Start With")
                        strTempSql = strTempSql + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strTempSql = strTempSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strTempSql = strTempSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strTempSql = strTempSql + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
            // dtTemp now holds the search result; it is bound to the grid only when it has rows.
            dtTemp = FunctionClassObj.GetData(strTempSql);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, so the form shows that
                // user.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // With no match the label still holds the old position, so the current record is
            // simply redisplayed.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The search tab stays active so the results grid is visible.
            TabContainer1.ActiveTabIndex = 7;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
    #endregion

    #region dgvSearchGrid_ItemCommand
    /// <summary>
    /// The Edit command in a result row loads that user and returns to the first tab.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell is read as the row's SrNo, which is the navigation position; text
            // that is not an integer makes Convert.ToInt32 throw.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    #endregion

    #region btnResetPswd_Click
    /// <summary>
    /// Resets the displayed user's password unless the name is blank or admin (trimmed and
    /// case-insensitive).
    /// </summary>
    protected void btnResetPswd_Click(object sender, EventArgs e)
    {
        if (txtUserName.Text.Trim() == "")
        {
            Master.DisplayMessage("User Name cant be left blank.");
        }
        else if (txtUserName.Text.ToUpper().Trim() == "ADMIN")
        {
            Master.DisplayError("Admin can not be reset");
        }
        else
        {
            // The stored password becomes GetHash of the trimmed user name and Pwd_Change_On is
            // cleared to NULL.
            FunctionClassObj.ExecuteCommand("UPDATE User_Master SET Pwd_Change_On=NULL,User_Pwd = '" + FunctionClassObj.GetHash(txtUserName.Text.Trim()) + "'  WHERE User_Id = " + FunctionClassObj.StringToInt(txtUserId.Text));
            Master.DisplayMessage("Password reset sucessfully!!");
            AddUserLog("Password Reset " + txtUserName.Text);
        }
    }
    #endregion

    /// <summary>
    /// Renders the results grid to HTML without its first column and hands it to the client print
    /// function through Session["PrintMe"].
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first column, the command column, is hidden so it does not appear in the printed or
        // exported output.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter sw = new System.IO.StringWriter();
        HtmlTextWriter htw = new HtmlTextWriter(sw);

        dgvSearchGrid.RenderControl(htw);

        Session["PrintMe"] = sw.ToString();
        // Registers a client call to PrintOpen(), which runs when the response reaches the
        // browser.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// The two export handlers pass the grid, a file name and a format name to ExportData.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "UserMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "UserMaster.doc", "Word");
    }

    /// <summary>
    /// The four per-row handlers for form rights only copy the whole grid into
    /// Session["UserRights"], so every tick is kept between postbacks.
    /// </summary>
    protected void Form_OpenUserRights_CheckedChanged(object sender, EventArgs e)
    {
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }

    protected void Form_InsertUserRights_CheckedChanged(object sender, EventArgs e)
    {
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }

    protected void Form_Update_CheckedChanged(object sender, EventArgs e)
    {
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }

    protected void Form_Delete_CheckedChanged(object sender, EventArgs e)
    {
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }

    /// <summary>
    /// Header "all" boxes set the matching checkbox in every row to the header's state, then sync
    /// the grid into the session table.
    /// </summary>
    protected void chkOpenUserAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvUserRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Open");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }
    protected void chkInsertUserAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvUserRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Insert");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }
    protected void chkUpdateUserAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvUserRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Update");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }
    protected void chkDeleteUserAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvUserRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Delete");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }

    /// <summary>
    /// Full control sets all four checkboxes in every row and all four header boxes to its own
    /// state before syncing the session table.
    /// </summary>
    protected void chk_User_RightFullControl_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvUserRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Open");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Insert");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Update");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvUserRights.Rows[i].Cells[0].FindControl("Form_Delete");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        ((CheckBox)gvUserRights.HeaderRow.FindControl("chkOpenUserAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvUserRights.HeaderRow.FindControl("chkInsertUserAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvUserRights.HeaderRow.FindControl("chkUpdateUserAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvUserRights.HeaderRow.FindControl("chkDeleteUserAll")).Checked = ((CheckBox)sender).Checked;

        dtUserRights = (DataTable)Session["UserRights"];
        UpdateDtWithGridView(gvUserRights, dtUserRights);
        Session["UserRights"] = dtUserRights;
    }

    //Process Rights

    protected void Form_Open_CheckedChanged(object sender, EventArgs e)
    {
        // The four per-row handlers for process rights sync gvRights into
        // Session["ProcessRights"].
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    protected void CheckBox3_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    /// <summary>
    /// The process header handlers do not follow their names: chkOpenAll sets View_Process,
    /// chkInsertAll View_Report, chkUpdateAll Import_Data and chkDeleteAll Export_Data.
    /// </summary>
    protected void chkOpenAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("View_Process");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    /// <summary>
    /// Sets View_Report in every process row to the header's state.
    /// </summary>
    protected void chkInsertAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("View_Report");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    protected void chkUpdateAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("Import_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    protected void chkDeleteAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("Export_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    /// <summary>
    /// Sets all four process rights in every row and the four header boxes to this checkbox's
    /// state, then syncs the session table.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("View_Process");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("View_Report");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("Import_Data");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvRights.Rows[i].Cells[0].FindControl("Export_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        ((CheckBox)gvRights.HeaderRow.FindControl("chkViewAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll")).Checked = ((CheckBox)sender).Checked;
        dtSubTable = (DataTable)Session["ProcessRights"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["ProcessRights"] = dtSubTable;
    }

    //Campaign Rights

    protected void chkOpenAllampaign_CheckedChanged(object sender, EventArgs e)
    {
        // Sets View_Campaign in every campaign row to the sender's state and syncs
        // Session["CampaignRights"].
        for (int i = 0; i < gvCampaignRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvCampaignRights.Rows[i].Cells[0].FindControl("View_Campaign");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["CampaignRights"];
        UpdateDtWithGridView(gvCampaignRights, dtSubTable);
        Session["CampaignRights"] = dtSubTable;
    }

    /// <summary>
    /// Same as the handler above, but also copies the state to the header's chkViewAll box.
    /// </summary>
    protected void Campaign_Rights_All_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvCampaignRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvCampaignRights.Rows[i].Cells[0].FindControl("View_Campaign");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        ((CheckBox)gvCampaignRights.HeaderRow.FindControl("chkViewAll")).Checked = ((CheckBox)sender).Checked;
        dtSubTable = (DataTable)Session["CampaignRights"];
        UpdateDtWithGridView(gvCampaignRights, dtSubTable);
        Session["CampaignRights"] = dtSubTable;
    }

    //Report Rights

    protected void gvReportRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Each data row's report dropdown is bound and set from the session row at the same index,
        // so the session table must be in the grid's row order and stored before DataBind.
        dtTemp = (DataTable)Session["ProcessReportRights"];
        if ((e.Row.RowType == DataControlRowType.DataRow))
        {
            // The lookup returns null for rows without the dropdown, which are skipped.
            DropDownList ddlReport = (DropDownList)e.Row.FindControl("Report_Id");
            if ((ddlReport != null))
            {
                FunctionClassObj.BindDropDown(ref ddlReport, "SELECT Report_Id,Report_Name FROM Report_Master");
                // SelectedValue must name an item of the list just bound, or the dropdown rejects
                // it.
                ddlReport.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Report_Id"].ToString();
            }
        }
    }

    /// <summary>
    /// Syncs the grid first so edits on other rows survive, removes the clicked row from the
    /// session table, then rebinds.
    /// </summary>
    protected void gvReportRights_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        // AcceptChanges makes the removal final so the row is not kept as deleted in the table.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["ProcessReportRights"] = dtTemp;
        FillGrid(ref gvReportRights, dtTemp);
    }

    /// <summary>
    /// Inserts a new row at the clicked row's index, pushing that row down, then rebinds the grid
    /// from the session table.
    /// </summary>
    protected void gvReportRights_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        // The new row gets Report_Name "0" and no Report_Id.
        DataRow dr = dtTemp.NewRow();
        dr["Report_Name"] = "0";
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        Session["ProcessReportRights"] = dtTemp;
        FillGrid(ref gvReportRights, dtTemp);
    }

    /// <summary>
    /// Appends a new report row after syncing the grid, so unsaved edits on existing rows are kept.
    /// </summary>
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        DataRow dr = dtTemp.NewRow();
        // The new row starts with Report_Id "0" and zero days.
        dr["Report_Id"] = "0";
        dr["Report_Days_From"] = "0";
        dtTemp.Rows.Add(dr);
        Session["ProcessReportRights"] = dtTemp;
        FillGrid(ref gvReportRights, dtTemp);
    }

    /// <summary>
    /// Binds the table to the grid and, for an empty table, shows a single "No Field Added." cell
    /// across all columns; a null table leaves the grid untouched.
    /// </summary>
    public void FillGrid(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                // The blank row is added to the caller's table itself; Save's report loop skips it
                // because its first column is empty.
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                // The column count is read before the cells are cleared so the message cell can
                // span the full width.
                int TotalColumns = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = TotalColumns;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }

    /// <summary>
    /// Ticks or unticks every branch checkbox; no session sync is needed because Save reads the
    /// DataList directly.
    /// </summary>
    protected void chkSelectAllBranch_CheckedChanged(object sender, EventArgs e)
    {
        foreach (DataListItem dr in DLRights.Items)
        {
            CheckBox Item = (CheckBox)dr.FindControl("Branch_Name");
            Item.Checked = chkSelectAllBranch.Checked;
        }
    }

    /// <summary>
    /// Sets insert, update and delete in every contact-master row and the three header boxes to
    /// this checkbox's state, then syncs Session["ContactMasterRights"].
    /// </summary>
    protected void chkContactMasterAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvContactMasterRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvContactMasterRights.Rows[i].Cells[0].FindControl("Insert_Rights");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvContactMasterRights.Rows[i].Cells[0].FindControl("Update_Rights");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvContactMasterRights.Rows[i].Cells[0].FindControl("Delete_Rights");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        ((CheckBox)gvContactMasterRights.HeaderRow.FindControl("chkInsertAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvContactMasterRights.HeaderRow.FindControl("chkUpdateAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvContactMasterRights.HeaderRow.FindControl("chkDeleteAll")).Checked = ((CheckBox)sender).Checked;
        dtSubTable = (DataTable)Session["ContactMasterRights"];
        UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
        Session["ContactMasterRights"] = dtSubTable;
    }

    /// <summary>
    /// The contact-master header handlers each set one column in every row and sync the session
    /// table.
    /// </summary>
    protected void chkInsertAll_CheckedChanged1(object sender, EventArgs e)
    {
        for (int i = 0; i < gvContactMasterRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvContactMasterRights.Rows[i].Cells[0].FindControl("Insert_Rights");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ContactMasterRights"];
        UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
        Session["ContactMasterRights"] = dtSubTable;
    }

    /// <summary>
    /// The per-row contact-master handlers only sync the grid into the session table.
    /// </summary>
    protected void Insert_Rights_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["ContactMasterRights"];
        UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
        Session["ContactMasterRights"] = dtSubTable;
    }

    protected void chkUpdateAll_CheckedChanged1(object sender, EventArgs e)
    {
        for (int i = 0; i < gvContactMasterRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvContactMasterRights.Rows[i].Cells[0].FindControl("Update_Rights");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ContactMasterRights"];
        UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
        Session["ContactMasterRights"] = dtSubTable;
    }

    protected void Update_Rights_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["ContactMasterRights"];
        UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
        Session["ContactMasterRights"] = dtSubTable;
    }

    protected void chkDeleteAll_CheckedChanged1(object sender, EventArgs e)
    {
        for (int i = 0; i < gvContactMasterRights.Rows.Count; i++)
        {
            chk = (CheckBox)gvContactMasterRights.Rows[i].Cells[0].FindControl("Delete_Rights");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["ContactMasterRights"];
        UpdateDtWithGridView(gvContactMasterRights, dtSubTable);
        Session["ContactMasterRights"] = dtSubTable;
    }


    /// <summary>
    /// Starts a copy: the form becomes a new user while the loaded grids and session tables are
    /// kept, and the checked isCopyUser box makes Save run every tab's block and write them under
    /// the new id.
    /// </summary>
    protected void Copy_User_Click(object sender, EventArgs e)
    {
        // A copy needs both the add and the edit right, since Save will insert a user and then
        // write every rights table.
        if (lblEditRight.Text == "False" || lblAddRight.Text == "False")
        {
            DisplayMessage("Access Denied.");
            return;
        }
        lblMode.Text = "Add";
        isCopyUser.Checked = true;
        // Clearing the id and name makes the copy start with no id and forces a new name to be
        // typed.
        txtUserId.Text = txtUserName.Text = "";
        txtUserName.Focus();
    }

    /// <summary>
    /// Loads the user picked from the name dropdown straight into dtMain, skipping the
    /// position-based GetData; the first entry does nothing.
    /// </summary>
    protected void Search_User_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Search_User_Name.SelectedIndex > 0)
        {
            string currentQuery = "SELECT * FROM ("; 
            // A custom TableQuery, when set, replaces the default inner query.
            if (!string.IsNullOrEmpty(TableQuery))
            {
                currentQuery += TableQuery;
            }
            else
            {
                // The default inner query adds row_id from time_stamp converted to int and row_no
                // from the ordering.
                currentQuery += "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no FROM " + TableName; 
            }
            // The selected value is appended as the User_Id filter; the navigation position in
            // lblCurrentPosition is left as it was.
            currentQuery += ") as " + TableName + " WHERE User_Id = " + Search_User_Name.SelectedValue;
            dtMain = FunctionClassObj.GetData(currentQuery);
            if (dtMain.Rows.Count > 0)
            {
                // rowId comes from the found row, or 0 when the id matches nothing.
                rowId = Convert.ToInt32(dtMain.Rows[0]["row_id"].ToString());
            }
            else
            {
                rowId = 0;
            }
            // DisplayData shows the row, or clears the form when none was found.
            DisplayData();

        }
    }
    /// <summary>
    /// Sets User_Otp_Attempt_Count back to 0 for the user whose id is in txtUserId.
    /// </summary>
    protected void btnResetOTPAttempt_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE User_Master set User_Otp_Attempt_Count=0 WHERE User_id='" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
        DisplayMessage("OTP count Reset successfully");

    }

    #endregion
}
