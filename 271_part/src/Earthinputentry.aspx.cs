/*
 * Builds and handles a call-entry page for one customer record. The form is assembled at run time
 * from field metadata: Process_Master and Process_Log rows joined with Input_Detail for the
 * selected input. Page_Load works out the input, process and campaign ids from the query string
 * and keeps them in labels. It caches the field metadata in ViewState and chooses a master id,
 * either from the query string or the next SrNo in the campaign mapping table. It then calls
 * GetTableFields for the master and log sections and GetSearchFields for the search panel. Every
 * generated control takes its field name as ID, so SaveCheck, SaveUpadteData, DisplayData and the
 * click handlers find it again with FindControl. Session["LastSrNo"] holds the navigation position
 * shared by Page_Load and the First/Previous/Next/Last handlers.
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

public partial class ProcessInputEntry :MyDataPage, IRequiresSessionState 
{
  /// <summary>
  /// Scratch buffer for SQL text built in Page_Load and savemycall; it carries nothing from one
  /// request to the next because a new page instance serves each request.
  /// </summary>
  string sqlQuery = "";
  /// <summary>
  /// Holds the SELECT that picks one master row from the campaign mapping table by SrNo; Page_Load
  /// and the navigation buttons each rebuild it from scratch before running it.
  /// </summary>
  string queryMasterId = "";

  /// <summary>
  /// Filled in Page_Load with one row from Process joined to Campaign_Master; every reader takes
  /// Rows[0], so it is only loaded after the process and campaign ids are known to be positive.
  /// </summary>
  public DataTable dtProcess;                      //Selected Process
  public DataTable dtProcessMaster;                //Contains MetaData of Master Details
  public DataTable dtProcessLog;                   //Contains MetaData of Log Details
  /// <summary>
  /// Holds the single Process_{pid}_Master row for the current Master_Id; GetTableFields reads its
  /// first row to prefill master controls, so it must be loaded before the form is built.
  /// </summary>
  public DataTable dtProcessMaster_Act;            //Stores Actual Values of Master Details
  /// <summary>
  /// Reused for two things in one request: first the single log row named by lblLogId, which
  /// GetTableFields uses to prefill log controls, then the call-trail rows bound to gvLogTable
  /// after the form is built.
  /// </summary>
  public DataTable dtProcessLogTemp;               //For Stroing Log details in column format while saving
  public DataTable dtProgressivedialing;
  public DataTable dtProcessMasterUnique;          //For Searching in the database for open same records in view page
  public DataTable dtCampaignMapping;              //For Selecting Aggent and by selecting SrNo
  public DataTable dtEditCalllog;                  //For Rejecting calllog if selectedplace not pass like call not compltete
  public DataTable dtInputMaster;                    //Conatins Information to Display a Grid

  /// <summary>
  /// Shared control references that each builder or lookup method overwrites with the control it is
  /// working on; after a method returns, they hold only the last control it touched.
  /// </summary>
  public TextBox TextBox1;
  public ListBox ListBox1;
  public DropDownList DropDownList1;
  public CheckBox CheckBox1;
  public RadioButtonList RadioButtonList1;
  public Button Button1;
 /// <summary>
 /// Reassigned for every I-Frame field GetTableFields creates, so it refers only to the last iframe
 /// added.
 /// </summary>
 private HtmlGenericControl myFrame;

    //--------** Start Of Page Load*---------

    protected void Page_Load(object sender, EventArgs e)
  {
      // Checking For Login User
      if (Session["UserName"] == null)
      {
          // Response.Redirect with a single argument ends the response, so the rest of Page_Load
          // does not run for a session without a logged-in user.
          Response.Redirect("~//LogIn.aspx");
      }
   
    //Redirect on page set on user group for the it can make changes only 
     if (Request.QueryString["InputId"] == null && Convert.ToString(Session["UserName"]) != "admin")
     {
       // A non-admin who arrives without InputId is sent to the first input granted to their user
       // group; single quotes in the user name are doubled before the name goes into the query.
       dtTemp = FunctionClassObj.GetData("SELECT Input_Master.Input_Id,Input_Name,Process_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "'");

       if (dtTemp.Rows.Count > 0)
       {
         // The CampaignId sent along is the lowest Campaign_Id among active campaigns of that
         // process. MasterId=0 makes the next load take the query-string branch, which keeps the
         // master id at 0 and opens an empty form instead of auto-picking a number.
         Response.Redirect("ProcessInputEntry.aspx?InputId=" + dtTemp.Rows[0]["Input_Id"].ToString()
           + "&ProcessId=" + dtTemp.Rows[0]["Process_Id"].ToString()
           + "&CampaignId=" + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Campaign_Id FROM Campaign_Master WHERE Process_Id = " + dtTemp.Rows[0]["Process_Id"].ToString() + " and status = 1 ORDER BY Campaign_Id")
           + "&MasterId=0");
       }
       else
       {
         // With no granted input, every id is 0, so the binding block below is skipped: its guard
         // needs the input, process and campaign ids all above zero.
         Response.Redirect("ProcessInputEntry.aspx?InputId=0&ProcessId=0&CampaignId=0&MasterId=0");
       }
     }
     // ************* End *******
    //Clear message and error
    ShowError.Visible = false;
    // Both panels are hidden at the start of every request; only DisplayError, DisplayMessage or
    // the explicit handlers turn them back on for this response.
    ShowMessage.Visible = false;

    // Everything that builds the form runs inside this try, and a failure shows its message and
    // stack trace in ErrorMessage instead of ending the request.
    try
    {
      // First-load setup: rights labels, dropdown bindings and the process and campaign ids from
      // the query string. On postbacks the later code reads these back from the labels and
      // dropdowns set here.
      if (!IsPostBack)
      {
         //Get User rights for save,ave and delete
        IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);                                                                                                                  
        
        //Bind Down
        if (Convert.ToString(Session["UserName"]) == "admin")
        {
          // The "admin" user name is checked literally and sees every input; everyone else gets
          // only inputs joined through Input_Group_Rights to their group.
          FunctionClassObj.BindDropDown(ref Input_Name, "SELECT Input_Master.Input_Id,Input_Name FROM Input_Master ORDER BY Input_Name");
        }
        else
        {
          FunctionClassObj.BindDropDown(ref Input_Name, "SELECT Input_Master.Input_Id,Input_Name FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "' ORDER BY Input_Name");
        }

        if (Session["UserName"] != null && lblUserName.Text == "")
        {
         lblUserName.Text = Session["UserName"].ToString();
        }

        // Branches are bound through BranchCondition. When there is at least one branch after the
        // first item, index 1 is preselected, so a new record defaults to the first listed branch.
        FunctionClassObj.BindDropDown(ref SANBranch_Master, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " Order By Branch_Name");
        if (SANBranch_Master.Items.Count > 1)
        {
          SANBranch_Master.SelectedIndex = 1;
        }
        
        // Item 0 gets value "0". lnkShowCenterDetails_Click compares against that value, SaveCheck
        // treats index 0 as no branch chosen, and SaveUpadteData stores StringToInt of the value.
        SANBranch_Master.Items[0].Value = "0";

        // Retrieving Query String Values
        if (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["InputId"])) > 0)
        {
           
          // The Input_Name dropdown is driven from the query string, and its SelectedValue is the
          // input id that all later metadata queries use.
          FunctionClassObj.SelectValue(ref Input_Name, Request.QueryString["InputId"].ToString());
         
          // A ProcessId in the query string is passed through StringToInt; otherwise the process
          // is looked up from Input_Master for the selected input.
          lblProcessId.Text = (Request.QueryString["ProcessId"] != null) ? FunctionClassObj.StringToInt(Request.QueryString["ProcessId"].ToString()).ToString() : FunctionClassObj.ExecuteScalarString("SELECT Process_Id FROM Input_Master WHERE Input_Id = " + FunctionClassObj.StringToInt(Input_Name.SelectedValue));

          //Get The Authentication String
          if (string.IsNullOrEmpty(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = " + lblProcessId.Text)))
          {
            // The SMS button is usable only when the process row has a non-empty
            // Authentication_String.
            ImgBtnSMS.Enabled = false;
          }
          else
          {
            ImgBtnSMS.Enabled = true;
          }

          // The e-mail button is shown only when the process has at least one Email_Accounts row
          // flagged isDefault.
          if (FunctionClassObj.ExecuteScalar("SELECT Count(Account_Id) FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + lblProcessId.Text) > 0)
          {
            ImgBtnEMail.Visible = true;
          }
          else
          {
            ImgBtnEMail.Visible = false;
          }

          //Get Current Process Name
          lblProcessName.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE Pid = " + lblProcessId.Text);

          //Bind Dropdown For Campaigns And disposition
          FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblProcessId.Text + " ORDER BY Campaign_Name");
          // Both the value and the text of each disposition item come from the Disposition column,
          // so SelectedValue is the disposition text that gets stored in CallStatus.
          FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Disposition,Disposition dsp FROM Input_Disposition WHERE Input_Id = " + Input_Name.SelectedValue + " ORDER BY Disposition");
          
          //Select TOp 1 Campaign If Campaign Not None
          lblCampaignId.Text = (Request.QueryString["CampaignId"] != null) ? FunctionClassObj.StringToInt(Request.QueryString["CampaignId"].ToString()).ToString() : FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Campaign_Id FROM Campaign_Master WHERE Process_Id = " + lblProcessId.Text + " AND Status = 1 ORDER BY Campaign_Id");
          // lblOldCampaignId remembers the campaign the record was opened under; savemycall uses
          // it to move the existing mapping row when the user picks a different campaign.
          lblOldCampaignId.Text = lblCampaignId.Text;
          FunctionClassObj.SelectValue(ref ddlCampaign, lblCampaignId.Text);


          //Get Current Campaign Name
          lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);

          
        }
      }
 //Binding Display Required
      if (FunctionClassObj.StringToInt(Input_Name.SelectedValue) > 0 && FunctionClassObj.StringToInt(lblProcessId.Text) > 0 && FunctionClassObj.StringToInt(lblCampaignId.Text) > 0)
      {
        //Get Table Design For Current Process And Campaign
        sqlQuery = "SELECT Process_Name,Font_Size,Enable_CallStatus,No_Of_Master_Column,No_Of_Log_Column,Callback_AgentMapping,Callback_FromAnyCampaign,Agent_Dialing,Disposition_Script,Dial_Randomly,Save_Script,Edit_PhoneNo,Dial_Option,Enable_Attachment_Master FROM Process JOIN Campaign_Master on Process.Pid = Campaign_Master.Process_Id WHERE Process.Pid = " + lblProcessId.Text + " AND Campaign_Id = " + lblCampaignId.Text;
        // Rows[0] is read below without a row check; this relies on the process and campaign ids
        // above matching an existing Process/Campaign_Master pair.
        dtProcess = FunctionClassObj.GetData(sqlQuery);

        // Display_* flags set Visible and Editable_* flags set Enabled for the fixed header
        // controls. Column names are spelled exactly as in Input_Master, including "Dispaly", so
        // they must not be corrected here alone.
        dtInputMaster = FunctionClassObj.GetData("SELECT Display_Disposition,Display_Campaign,Display_Call_Back,Dispaly_Call_Back_No,Display_Branch,Display_Campaign_Transfer,Dispaly_Agent_Transfer,Display_Log,Editable_Disposition,Editable_Campaign,Editable_Call_Back,Editable_Call_Back_No,Editable_Branch,Editable_Campaign_Transfer,Editable_Agent_Transfer,Log_Editable,Display_Attachements FROM Input_Master WHERE Input_Id = " + Input_Name.SelectedValue);
       

        //Display Condtion
        lblBranch.Visible = SANBranch_Master.Visible = lnkShowCenterDetails.Visible = Convert.ToBoolean(dtInputMaster.Rows[0]["Display_Branch"].ToString());
        // Each flag is stored as text and parsed with Convert.ToBoolean, so the columns must hold
        // values that parse as booleans; the chained assignment gives the label and its input the
        // same visibility.
        lblDisposition.Visible = ddlCallStatus.Visible = Convert.ToBoolean(dtInputMaster.Rows[0]["Display_Disposition"].ToString());
        lblCampaign.Visible = ddlCampaign.Visible = Convert.ToBoolean(dtInputMaster.Rows[0]["Display_Campaign"].ToString());
        lblCallBack.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Convert.ToBoolean(dtInputMaster.Rows[0]["Display_Call_Back"].ToString());
        lblCallBackNo.Visible = Call_Again_PhoneNo.Visible = Convert.ToBoolean(dtInputMaster.Rows[0]["Dispaly_Call_Back_No"].ToString());
        lblCallLogName.Visible = gvLogTable.Visible = Convert.ToBoolean(dtInputMaster.Rows[0]["Display_Log"].ToString());

        // The attachments link needs both the process-level Enable_Attachment_Master flag and the
        // input-level Display_Attachements flag.
        if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Attachment_Master"].ToString()))
        { lnkAttachements.Visible=Convert.ToBoolean(dtInputMaster.Rows[0]["Display_Attachements"].ToString()); }
        else { lnkAttachements.Visible = false; }

        //Editable Indo
        SANBranch_Master.Enabled=Convert.ToBoolean(dtInputMaster.Rows[0]["Editable_Branch"].ToString());
        // This Enabled value matters for saving: SaveCheck only demands a disposition while the
        // dropdown is enabled and visible, and savemycall reassigns Enabled after the save.
        ddlCallStatus.Enabled = Convert.ToBoolean(dtInputMaster.Rows[0]["Editable_Disposition"].ToString());
        ddlCampaign.Enabled = Convert.ToBoolean(dtInputMaster.Rows[0]["Editable_Campaign"].ToString());

        // The callback date and both time dropdowns share one Editable flag, so the date and the
        // time can only be locked together.
        txtCallBackDate.Enabled = callbacktimeHr.Enabled = callbacktimeMm.Enabled = Convert.ToBoolean(dtInputMaster.Rows[0]["Editable_Call_Back"].ToString());
        Call_Again_PhoneNo.Enabled = Convert.ToBoolean(dtInputMaster.Rows[0]["Editable_Call_Back_No"].ToString());
        
       //Save button script
        if (!string.IsNullOrEmpty(dtProcess.Rows[0]["Save_Script"].ToString()) && !IsPostBack)
        {
          // The process's Save_Script is attached as the save button's client onclick only on the
          // first request.
          imgBtnSave.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
        }   

        //Get Table Design for Master Table
        if (this.ViewState["dtProcessMaster"] != null)
        {
          // The metadata is queried once per page and then round-tripped in ViewState. Any
          // redirect starts with empty ViewState, so changes to Process_Master or Input_Detail
          // appear on the next navigation.
          dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
          // Process_Master rows are limited to fields this input lists as 'Master' in
          // Input_Detail. They come with the input's isEditable flag and are ordered by
          // Input_Detail.Order_No.
          this.ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT Process_Master.*,isEditable FROM Process_Master JOIN Input_Detail ON Input_Detail.Field_Name = Process_Master.Field_Name WHERE Input_Type = 'Master' AND Pid = " + lblProcessId.Text + " AND Input_Id = " + Input_Name.SelectedValue + " ORDER BY Input_Detail.Order_No");
        }

        //Get Table Design for Log Table
        if (this.ViewState["dtProcessLog"] != null)
        {
          dtProcessLog = (DataTable)ViewState["dtProcessLog"];
        }
        else
        {
          // Same as the master metadata but for 'Log' fields; GetTableFields filters these further
          // by Call_Status when disposition-driven fields are enabled.
          this.ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT Process_Log.*,isEditable FROM Process_Log JOIN Input_Detail ON Input_Detail.Field_Name = Process_Log.Field_Name WHERE Input_Type = 'Log' AND Pid = " + lblProcessId.Text + " AND Input_Id = " + Input_Name.SelectedValue + " ORDER BY Input_Detail.Order_No");
        }


//Get Data when Page Reload
        if (Request.QueryString["MasterId"] != null)
        {
          // StringToInt normalises the query-string id, so "MasterId=0" or text that does not
          // convert leaves "0" here and the page opens for a new master row.
          Master_Id.Text = FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()).ToString();
          // "-1" means there is no log row to edit; SaveUpadteData inserts a new log row whenever
          // lblLogId is zero or below.
          lblLogId.Text = (Request.QueryString["LogId"] != null) ? FunctionClassObj.StringToInt(Request.QueryString["LogId"].ToString()).ToString() : "-1";
          // Users whose Edit_Calllog flag is "False", other than admin, always get "-1". Any LogId
          // they pass is ignored and their saves create new log rows instead of updating an
          // existing one.
          if (FunctionClassObj.ExecuteScalarString("Select Edit_Calllog from User_Master where User_id = '" + Session["UserId"].ToString() + "'") == "False" && Session["UserName"].ToString() != "admin")
                    {
                        lblLogId.Text = "-1";
                    }
          // Defaults to "AddEdit" when the query string has no Mode.
          Mode.Text = (Request.QueryString["Mode"] != null) ? Request.QueryString["Mode"].ToString() : "AddEdit";
          //Check Access to user
          if (FunctionClassObj.StringToInt(Master_Id.Text) > 0)
          {
            // Opening an existing master needs a Case_Mapping row for this process, master, user
            // and input; without one the error is shown and the return skips building the form.
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Case_Mapping WHERE Process_Id = " + lblProcessId.Text + " AND Master_Id = " + Master_Id.Text + " AND USER_ID = " + Session["UserId"].ToString() + " AND Input_Id = " + Input_Name.SelectedValue) == 0)
            {
              DisplayError("Access Denied!! You are not authorize to view this entry.");
              return;
            }
          }
        }
        else
        {  //Get First Not Called Number To Call
          // Without MasterId, the next record in the campaign is picked. Table names are built
          // from the ids, so process 3 and campaign 7 give Process_3_Master joined to
          // Campaign_7_Mapping on Master_Id = Customer_Id, filtered by BranchCondition.
          queryMasterId = "SELECT TOP 1 Process_" + lblProcessId.Text + "_Master.Master_Id,SrNo FROM Process_" + lblProcessId.Text + "_Master JOIN Campaign_" + lblCampaignId.Text + "_Mapping Campaign_Mapping ON Process_" + lblProcessId.Text + "_Master.Master_Id = Campaign_Mapping.Customer_Id WHERE 1 = 1 " + BranchCondition();

          //Condtion For Progressive Dialing          
          queryMasterId = queryMasterId + " AND Campaign_Mapping.Campaign_Id = " + lblCampaignId.Text;
          // Continues after the last visited position: with Session["LastSrNo"] = 41, the query
          // returns the mapping row with the smallest SrNo above 41.
          if (Session["LastSrNo"] != null)
          {
            queryMasterId = queryMasterId + " AND SrNo > " + Session["LastSrNo"].ToString();
          } 
          queryMasterId = queryMasterId + " ORDER BY SrNo";
          
          dtTemp = FunctionClassObj.GetData(queryMasterId);

          if (dtTemp.Rows.Count > 0)
          {
            Master_Id.Text = dtTemp.Rows[0]["Master_Id"].ToString();

            // The SrNo is stored before redirecting, so Next and Previous continue from this
            // record.
            Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
            // The redirect carries MasterId, so the next load takes the query-string branch. If no
            // row is found, no redirect happens and Master_Id keeps its current text.
            Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
          }
        }

        //Get Master Details Of Number
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + Master_Id.Text + "'");

        // Phone, branch and campaign are prefilled only on the first request; on postbacks the
        // controls keep what the user posted.
        if (!IsPostBack && (dtProcessMaster_Act.Rows.Count > 0))
        {
          Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();

          //Select Branch
          FunctionClassObj.SelectValue(ref SANBranch_Master, dtProcessMaster_Act.Rows[0]["Branch_Id"].ToString());

          //Select Campaign
          dtCampaignMapping = FunctionClassObj.GetData("SELECT * FROM Campaign_" + lblCampaignId.Text + "_Mapping WHERE Customer_Id = " + Master_Id.Text + " AND Campaign_Id = " + lblCampaignId.Text);
          // A mapping row for this customer in the current campaign table confirms the campaign,
          // and lblOldCampaignId takes its Campaign_Id.
          if (dtCampaignMapping.Rows.Count > 0)
          {
            lblOldCampaignId.Text = dtCampaignMapping.Rows[0]["Campaign_Id"].ToString();
            FunctionClassObj.SelectValue(ref ddlCampaign, dtCampaignMapping.Rows[0]["Campaign_Id"].ToString());
          }
        }

        //Get Call Details Of Log
        dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Log WHERE Log_Id = '" + lblLogId.Text + "' AND Master_Id = '" + Master_Id.Text + "' ");
        // A requested LogId that does not belong to this master is reset to -1, so the next save
        // inserts a log row instead of updating a row of another record.
        if (dtProcessLogTemp.Rows.Count == 0 && FunctionClassObj.StringToInt(lblLogId.Text) > 0)
        {
          lblLogId.Text = "-1";
        }
        // On first load, the found log row supplies the log id and preselects its stored
        // CallStatus. Because that selection happens before GetTableFields, it also decides which
        // Call_Status-filtered log fields are built.
        if (!IsPostBack && (dtProcessLogTemp.Rows.Count > 0))
        {
          lblLogId.Text = dtProcessLogTemp.Rows[0]["Log_Id"].ToString();
          FunctionClassObj.SelectValue(ref ddlCallStatus, dtProcessLogTemp.Rows[0]["CallStatus"].ToString());
        }

        // Creating Displaying Master Table
        GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), false, FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));

        //Create Design for Unique Search
        GetSearchFields(FunctionClassObj.GetData("SELECT Process_Master.*,isEditable FROM Process_Master JOIN Input_Detail ON Input_Detail.Field_Name = Process_Master.Field_Name WHERE Input_Type = 'Search' AND Pid = " + lblProcessId.Text + " AND Input_Id = " + Input_Name.SelectedValue + " ORDER BY Input_Detail.Order_No"), FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));

        // Creating Displaying Log Table  
        GetTableFields("Process_Log", PlaceHolder_Log, dtProcessLog, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));


        //Get Call Trail Related Log Details
        string sql = " row_number() over (order by Log_Id) as CallNo,Log_Id,Agent_Name,CONVERT(varchar,Start_Time,13) Start_Time,CONVERT(varchar,Pick_Time,13) Pick_Time,CONVERT(varchar,End_Time,13) End_Time,CallType,CallStatus CallDisposition";

        // Adds every log field flagged Show_In_CallTrail to the call-trail select list. For
        // example, fields Remarks and Amount flagged true append ",Remarks,Amount" after
        // CallDisposition.
        for (int i = 0; i < dtProcessLog.Rows.Count; i++)
        {
          if (Convert.ToBoolean(dtProcessLog.Rows[i]["Show_In_CallTrail"].ToString()))
          {
            sql = sql + "," + dtProcessLog.Rows[i]["Field_Name"].ToString();
          }
        }

        // Shows up to ten calls that have a disposition, newest first: CallNo numbers the rows by
        // Log_Id and sorting it descending puts the latest log first. This replaces
        // dtProcessLogTemp only after the log controls have been prefilled from it.
        dtProcessLogTemp = FunctionClassObj.GetData("SELECT TOP 10 " + sql + " FROM Process_" + lblProcessId.Text + "_Log WHERE CallStatus Is NOT NULL AND Master_Id = '" + Master_Id.Text + "' ORDER BY CallNo DESC");
        gvLogTable.DataSource = dtProcessLogTemp;
        gvLogTable.DataBind();
      }
    }

    catch (Exception ex)
    {
      // The caught error's message and stack trace go into the label text.
      ErrorMessage.Text = "Error Page Loading : " + ex.Message + ex.StackTrace.ToString();
    }

    // Runs after the try, so the company name is appended even after a caught exception, but not
    // after the access-denied return above.
    this.Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
  }

    //--------*** END OF PAGE LOAD*---------

  public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType,int Font_Size)
  {

    // Builds one HTML table of labelled controls for a metadata table. Each group gets a heading
    // row, then pairs of rows: labels above controls, with at most l fields per pair. Control IDs
    // are the field names, and the whole table is rebuilt on every request, postbacks included, so
    // posted values and click events reach the recreated controls.
    int i;
    int j;
    int k;
    int m;
    Table table = new Table();
    table.Style["class"] = "border";
    table.CellPadding = 1;
    table.CellSpacing = 0;
    table.BorderWidth = 0;

    TableRow tableRow;
    TableRow tableRow1;
    TableCell tableCell;

    // Get Groups
    DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Group_Name FROM " + tableName + " WHERE Pid = " + lblProcessId.Text);

    // Groups are the distinct Group_Name values of the whole metadata table for the process, not
    // only this input's fields; a group with no matching fields after filtering produces no rows.
    for (i = 0; i < dt.Rows.Count; i++)
    {
      DataTable dtTemp1 = new DataTable();

      // Log section with disposition-driven fields and no disposition chosen: only fields whose
      // Call_Status is '0', that is fields shown for every call.
      if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
      {
        dtTemp1 = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[i][0].ToString() + "' AND Call_Status = '0'", "Order_No");
      }
      else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dt.Rows[i][0].ToString() == "0")
      {
        // A disposition is chosen and the group is "0": every field of group "0" is shown,
        // whatever its Call_Status.
        dtTemp1 = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
      }
      else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
      {
        // Other groups with a disposition chosen show common fields plus that disposition's
        // fields; choosing "Callback" filters on Call_Status IN('0','Callback').
        dtTemp1 = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[i][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
      }
      else
      {
        // Master section, or disposition filtering switched off: every field of the group, sorted
        // by Order_No.
        dtTemp1 = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt.Rows[i][0].ToString() + "'", "Order_No");
      }

      // Empty groups are skipped entirely, so no heading appears for them.
      if (dtTemp1.Rows.Count > 0)
      {
        tableRow = new TableRow();
        tableRow.Style["HEIGHT"] = "5px";
        tableRow.Style["BORDER-BOTTOM"] = "#006699 1px solid";
        tableCell = new TableCell();

        // Group "0" is the ungrouped bucket and gets an empty red heading; any other group name is
        // shown in red as its heading.
        if (dt.Rows[i][0].ToString() != "0")
        {
          tableCell.Text = "<font color=red>" + dt.Rows[i][0].ToString() + "</font>";
        }
        else
        {
          tableCell.Text = "<font color=red></font>";
        }

        tableCell.Font.Bold = true;
        tableCell.HorizontalAlign = HorizontalAlign.Left;

        tableRow.Cells.Add(tableCell);
        table.Rows.Add(tableRow);

        // How Many Controls To Be creates for each group 
        j = dtTemp1.Rows.Count / l;
        // j is the number of row pairs, rounded up. Seven fields with l = 3 give 7 / 3 = 2 plus 1
        // for the remainder, so 3 pairs.
        if (dtTemp1.Rows.Count % l != 0)
        {
          j = j + 1;
        }

        // k and m bound the first window [k, m) of field rows; m is the smaller of the field count
        // and l.
        k = 0;
        if (dtTemp1.Rows.Count < l)
        {
          m = dtTemp1.Rows.Count;
        }
        else
        {
          m = l;
        }

        // Each pass emits one label row and one control row for the fields in the current window.
        for (int n = 0; n < j; n++)
        {
          tableRow = new TableRow();
          tableRow1 = new TableRow();

          for (int p = k; p < m; p++)
          {

            string columnName = string.Empty;

            // For master fields a non-empty Remarks value replaces Field_Description as the label;
            // log fields always use Field_Description.
            if (tableType == "Master")
            {
              columnName = dtTemp1.Rows[p]["Remarks"].ToString();
            }

            string columnDesc = dtTemp1.Rows[p]["Field_Description"].ToString();
            string fieldType = dtTemp1.Rows[p]["Field_Type"].ToString();
            string fieldName = dtTemp1.Rows[p]["Field_Name"].ToString();
            string controlType = dtTemp1.Rows[p]["Control_Type"].ToString();
            if (CallStatusType)
            {
              string callStatus = dtTemp1.Rows[p]["Call_Status"].ToString();
            }
            if (tableType == "Log")
            {
              string jScript = dtTemp1.Rows[p]["Java_Script"].ToString();
            }

            // Width, lines and length go through StringToInt. A width of 0 leaves plain text boxes
            // at their default width and makes iframes use 100.
            int controlWidth = FunctionClassObj.StringToInt(dtTemp1.Rows[p]["Control_Width"].ToString());
            int controlLines = FunctionClassObj.StringToInt(dtTemp1.Rows[p]["Control_Lines"].ToString());
            int fieldLength = FunctionClassObj.StringToInt(dtTemp1.Rows[p]["Field_Length"].ToString());

            // isEditable comes from Input_Detail, so the same field can be editable in one input
            // and read-only in another.
            bool user_Editable = Convert.ToBoolean(dtTemp1.Rows[p]["isEditable"].ToString());
            string defaultValue = dtTemp1.Rows[p]["Default_Value"].ToString();
            string comboValue = dtTemp1.Rows[p]["Combo_Value"].ToString();
            // By_Other_DB is passed to Convert.ToBoolean as the raw column value, so the column
            // has to hold a boolean for every field row.
            bool byOtherDB = Convert.ToBoolean(dtTemp1.Rows[p]["By_Other_DB"]);

            tableCell = new TableCell();
            if (tableType == "Master")
            {
              if (columnName != "")
              {
                tableCell.Text = columnName + "   :";
              }
              else
              {
                tableCell.Text = columnDesc + "   :";
              }
            }
            else
            {
              tableCell.Text = columnDesc + "   :";
            }

            tableCell.Font.Bold = true;
            tableCell.Font.Size = Font_Size;
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            // I-Frame and Html Editor labels span Control_Lines columns, matching the span given
            // to their control cell below.
            if (controlType == "I-Frame" || controlType == "Html Editor")
            {
              tableCell.ColumnSpan = controlLines;
            }
            tableRow1.Cells.Add(tableCell);

            // A "Phone No" field type takes priority over the configured control type and always
            // renders as a text box with a Dial button.
            if (fieldType == "Phone No")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              TextBox1 = new TextBox();
              TextBox1.ID = fieldName;
              TextBox1.Style["Position"] = "Static";
              TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
              TextBox1.BorderStyle = BorderStyle.Solid;
              TextBox1.BorderWidth = 1;

              // Non-editable fields become read-only text boxes rather than disabled ones.
              if (!user_Editable) { TextBox1.ReadOnly = true; } else { TextBox1.ReadOnly = false; }

              TextBox1.Width = controlWidth;
              // Phone fields are capped at 16 characters whatever Field_Length says.
              TextBox1.MaxLength = 16;

              TextBox1.Font.Size = Font_Size;
              // Prefill precedence: the master row for master fields, then the log row when LogId
              // is in the query string, then Default_Value. Every control type below uses this
              // order.
              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { TextBox1.Text = dtProcessMaster_Act.Rows[0][fieldName].ToString(); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { TextBox1.Text = dtProcessLogTemp.Rows[0][fieldName].ToString(); }
                else { TextBox1.Text = defaultValue; }

              tableCell.Controls.Add(TextBox1);
              // The Dial button is added only when there is no Session["LogId"].
              if (Session["LogId"] == null)
              {
                Button1 = new Button();
                // The ID is "Dial" plus the field name; Dial_Click removes the first four
                // characters to find the text box again, so "DialMobile" leads back to "Mobile".
                Button1.ID = "Dial" + fieldName;
                Button1.Text = "Dial";
                Button1.Style["Position"] = "Static";
                Button1.Font.Bold = true;
                Button1.BackColor = System.Drawing.Color.RoyalBlue;
                Button1.BorderStyle = BorderStyle.None;
                Button1.ForeColor = System.Drawing.Color.White;
                Button1.Width = 35;
                // The handler is attached each time the button is rebuilt, which is what lets the
                // click event fire on the postback.
                Button1.Click += new EventHandler(Dial_Click);
                tableCell.Controls.Add(Button1);
              }

              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "Html Editor") //for Html-Editor
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              // The rich-text editor takes the field name as ID, so SaveUpadteData finds it the
              // same way as the other controls.
              AjaxControlToolkit.HTMLEditor.Editor editor = new AjaxControlToolkit.HTMLEditor.Editor();
              editor.ID = fieldName;

              if (!user_Editable) { editor.Enabled = false; } else { editor.Enabled = true; }

              editor.Width = controlWidth;
              editor.Height = 250;

              // Saved editor content is HTML-encoded by SaveUpadteData, so it is decoded here
              // before display.
              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { editor.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][fieldName].ToString()); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { editor.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][fieldName].ToString()); }
                else { editor.Content = Server.HtmlDecode(defaultValue); }

              // A new cell replaces the one created above, and the editor goes into it with the
              // Control_Lines column span.
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;
              tableCell.Controls.Add(editor);
              tableCell.ColumnSpan = controlLines;

              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "Hyper Link")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              // Hyper Link fields are text boxes limited to Field_Length, with an Open button next
              // to them.
              TextBox1 = new TextBox();
              TextBox1.ID = fieldName;
              TextBox1.Style["Position"] = "Static";
              TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
              TextBox1.BorderStyle = BorderStyle.Solid;
              TextBox1.BorderWidth = 1;

              if (!user_Editable) { TextBox1.ReadOnly = true; } else { TextBox1.ReadOnly = false; }

              TextBox1.Width = controlWidth;
              TextBox1.MaxLength = fieldLength;

              TextBox1.Font.Size = Font_Size;

              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { TextBox1.Text = dtProcessMaster_Act.Rows[0][fieldName].ToString(); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { TextBox1.Text = dtProcessLogTemp.Rows[0][fieldName].ToString(); }
                else { TextBox1.Text = defaultValue; }

              tableCell.Controls.Add(TextBox1);
              if (Session["LogId"] == null)
              {
                Button1 = new Button();
                // The "Open" prefix is four characters, the same length as "Dial", which is why
                // Open_Click can also strip it with Substring(4).
                Button1.ID = "Open" + fieldName;
                Button1.Text = "Open";
                Button1.Style["Position"] = "Static";
                Button1.Font.Bold = true;
                Button1.BackColor = System.Drawing.Color.RoyalBlue;
                Button1.BorderStyle = BorderStyle.None;
                Button1.ForeColor = System.Drawing.Color.White;
                Button1.Width = 40;
                Button1.Click += new EventHandler(Open_Click);
                tableCell.Controls.Add(Button1);
              }

              tableRow.Cells.Add(tableCell);
            }

          else 
          {
            // All remaining fields dispatch on Control_Type; a type not listed here gets a label
            // but no control cell in the control row.
            if (controlType == "Text Box")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;
              TextBox1 = new TextBox();
              TextBox1.ID = fieldName;
              TextBox1.Style["Position"] = "Static";
              TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
              TextBox1.BorderStyle = BorderStyle.Solid;
              TextBox1.BorderWidth = 1;

              if (!user_Editable) { TextBox1.ReadOnly = true; } else { TextBox1.ReadOnly = false; }

              TextBox1.MaxLength = fieldLength;
              TextBox1.Font.Size = Font_Size;
              // Width is set only when configured; more than one line turns the text box into a
              // multiline box with that many rows.
              if (controlWidth != 0) { TextBox1.Width = controlWidth; }
              if (controlLines > 1)
              {
                TextBox1.TextMode = TextBoxMode.MultiLine;
                TextBox1.Rows = controlLines;
              }


              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { TextBox1.Text = dtProcessMaster_Act.Rows[0][fieldName].ToString(); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { TextBox1.Text = dtProcessLogTemp.Rows[0][fieldName].ToString(); }
                else { TextBox1.Text = defaultValue; }

              tableCell.Controls.Add(TextBox1);
              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "Combo Box")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              // ToolTip carries "Master" or "Log" so DropDownList1_SelectedIndexChanged can read
              // Process_Master or Process_Log and search the matching placeholder.
              DropDownList1 = new DropDownList();
              DropDownList1.ID = fieldName;
              DropDownList1.ToolTip = tableType;
              DropDownList1.Style["Position"] = "Static";
              DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
              DropDownList1.BorderStyle = BorderStyle.Solid;
              DropDownList1.BorderWidth = 1;

              DropDownList1.Enabled = user_Editable;
              DropDownList1.Font.Size = Font_Size;

              //If User Defined handling check for second drop down
              if (controlLines == 2)
              {
                // Control_Lines == 2 marks a parent dropdown in a cascade: it posts back on change
                // and repopulates the child dropdown named in its Java_Script setting.
                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                DropDownList1.AutoPostBack = true;
              }

              //Set Actual Value if editable saved before
              string value = "";
              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { value = dtProcessMaster_Act.Rows[0][fieldName].ToString(); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { value = dtProcessLogTemp.Rows[0][fieldName].ToString(); }
                else { value = defaultValue; }

              // The stored or default value is trimmed before it is matched against the items.
              value = value.Trim();
              bool isMatch = false;

              //Binding Based on Data From Other Table
              if (byOtherDB)
              {
                // For database-bound combos, Combo_Value holds the SQL that BindDropDown runs to
                // fill the items.
                FunctionClassObj.BindDropDown(ref DropDownList1, comboValue);
                DropDownList1.SelectedValue = value;
                // If the stored value is among the bound items it counts as matched. Otherwise a
                // non-empty stored value is added as an extra item and selected, so old values no
                // longer in the list still show.
                if (DropDownList1.SelectedValue == value)
                {
                  isMatch = true;
                }
                else if ((value != "") && (!isMatch))
                {
                  DropDownList1.Items.Add(value.Trim());
                  isMatch = true;
                  DropDownList1.SelectedValue = value.Trim();
                }
              }

              else
              { //Binding field value given by user saperated by comma.            
                // Static combos: Combo_Value is a comma list such as "Yes, No". Items are added
                // trimmed after a "--Select--" placeholder whose value is "", which SaveCheck
                // treats as blank.
                string[] items = comboValue.Split(',');
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = "";
                foreach (string item in items)
                {
                  DropDownList1.Items.Add(item.Trim());
                }
                foreach (string item in items)
                {
                  if (value == item)
                  {
                    DropDownList1.SelectedValue = value;
                    isMatch = true;
                    break;
                  }
                }

                if ((value != "") && (!isMatch))
                {
                  DropDownList1.Items.Add(value.Trim());
                  isMatch = true;
                  DropDownList1.SelectedValue = value.Trim();
                }
              }

              //If the saved value is not else from db then display as a label
              if (!isMatch)
              {
                tableCell.Text = value;
              }

              tableCell.Controls.Add(DropDownList1);
              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "List Box")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              // List boxes follow the combo logic, but static items are added untrimmed and there
              // is no placeholder item.
              ListBox1 = new ListBox();
              ListBox1.ID = fieldName;
              ListBox1.Style["Position"] = "Static";
              ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
              ListBox1.BorderStyle = BorderStyle.Solid;
              ListBox1.BorderWidth = 1;

              ListBox1.Enabled = user_Editable;
              ListBox1.Font.Size = Font_Size;

              //Set Actual Value if editable saved before
              string value = "";
              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { value = dtProcessMaster_Act.Rows[0][fieldName].ToString(); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { value = dtProcessLogTemp.Rows[0][fieldName].ToString(); }
                else { value = defaultValue; }

              bool isMatch = false;

              //Binding Based on Data From Other Table
              if (byOtherDB)
              {
                FunctionClassObj.BindListBox(ref ListBox1, comboValue);
                ListBox1.SelectedValue = value;
                if (ListBox1.SelectedValue == value)
                {
                  isMatch = true;
                }
                else if ((value != "") && (!isMatch))
                {
                  ListBox1.Items.Add(value.Trim());
                  isMatch = true;
                  ListBox1.SelectedValue = value.Trim();
                }
              }
              else
              { //Binding field value given by user saperated by comma.            
                string[] items = comboValue.Split(',');

                foreach (string item in items)
                {
                  ListBox1.Items.Add(item);
                }
                foreach (string item in items)
                {
                  if (value == item)
                  {
                    ListBox1.SelectedValue = value;
                    isMatch = true;
                    break;
                  }
                }

                if ((value != "") && (!isMatch))
                {
                  ListBox1.Items.Add(value.Trim());
                  isMatch = true;
                  ListBox1.SelectedValue = value.Trim();
                }
              }

              tableCell.Controls.Add(ListBox1);
              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "Radio Button")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              RadioButtonList1 = new RadioButtonList();
              RadioButtonList1.ID = fieldName;
              RadioButtonList1.Style["Position"] = "Static";
              RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
              RadioButtonList1.BorderStyle = BorderStyle.Solid;
              RadioButtonList1.BorderWidth = 1;

              RadioButtonList1.Enabled = user_Editable;
              RadioButtonList1.Font.Size = Font_Size;
              // Radio items come from the comma list. The stored value is selected only on an
              // exact match, so an unmatched value leaves nothing selected.
              string[] items = comboValue.Split(',');

              foreach (string item in items)
              {
                RadioButtonList1.Items.Add(item);
              }

              string value = "";
              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { value = dtProcessMaster_Act.Rows[0][fieldName].ToString(); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null) { value = dtProcessLogTemp.Rows[0][fieldName].ToString(); }
                else { value = defaultValue; }

              foreach (string item in items)
              {
                if (value == item)
                {
                  RadioButtonList1.SelectedValue = value;
                  break;
                }
              }
              

              tableCell.Controls.Add(RadioButtonList1);
              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "Check Box")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              CheckBox1 = new CheckBox();
              CheckBox1.ID = fieldName;
              CheckBox1.Style["Position"] = "Static";
              CheckBox1.Enabled = user_Editable;
              CheckBox1.Font.Size = Font_Size;

              // Master values are parsed with Convert.ToBoolean. Log values are parsed only when
              // non-empty. Otherwise Default_Value "1" checks the box and "0" or anything else
              // leaves it unchecked.
              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master") { CheckBox1.Checked = Convert.ToBoolean(dtProcessMaster_Act.Rows[0][fieldName].ToString()); }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Rows[0][fieldName].ToString() != "") { CheckBox1.Checked = Convert.ToBoolean(dtProcessLogTemp.Rows[0][fieldName].ToString()); }
                else
                  if (defaultValue == "0") { CheckBox1.Checked = false; }
                  else
                    if (defaultValue == "1") { CheckBox1.Checked = true; }

              tableCell.Controls.Add(CheckBox1);
              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "I-Frame")
            {
              // For I-Frame fields, Field_Description is the element ID and Field_Name is the src
              // URL. SaveUpadteData skips I-Frame fields, so they never become columns.
              myFrame = new HtmlGenericControl("iframe");
              myFrame.ID=columnDesc;
              myFrame.Attributes.Add("src", fieldName);

              // Width comes from Control_Width and height from Field_Length, each falling back to
              // 100 when 0.
              if (controlWidth == 0)
              {
                myFrame.Attributes.Add("Width", "100");
              }
              else
              {
                myFrame.Attributes.Add("Width", controlWidth.ToString());
              }

              if (fieldLength == 0)
              {
                myFrame.Attributes.Add("Height", "100");
              }
              else
              {
                myFrame.Attributes.Add("Height", fieldLength.ToString());
              }

              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              tableCell.Controls.Add(myFrame);

              tableCell.ColumnSpan = controlLines;
              tableRow.Cells.Add(tableCell);
            }

            else if (controlType == "Date Time Picker")
            {
              tableCell = new TableCell();
              tableCell.HorizontalAlign = HorizontalAlign.Left;
              tableCell.VerticalAlign = VerticalAlign.Top;

              TextBox1 = new TextBox();
              TextBox1.ID = fieldName;
              TextBox1.Style["Position"] = "Static";
              TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
              TextBox1.BorderStyle = BorderStyle.Solid;
              TextBox1.BorderWidth = 1;

              if (!user_Editable) { TextBox1.ReadOnly = true; } else { TextBox1.ReadOnly = false; }

              TextBox1.Font.Size = Font_Size;

              if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
              {
                if (dtProcessMaster_Act.Rows[0][fieldName].ToString() == "") { TextBox1.Text = ""; }
                else
                {

                  // Stored dates are shown day-first. The first ten characters are cut at a space,
                  // split on '/', and the first two parts are swapped, so "3/14/2024 10:00:00 AM"
                  // becomes "3/14/2024" and is shown as "14/3/2024".
                  string date = dtProcessMaster_Act.Rows[0][fieldName].ToString().Substring(0, 10);
                  if (date.IndexOf(' ')>0)
                  {
                    date = date.Substring(0, date.IndexOf(' '));
                  }
                  string[] Value = new string[3];

                  Value = date.Split('/');
                  TextBox1.Text = Value[1] + "/" + Value[0] + "/" + Value[2];
                }
              }
              else
                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                {
                  if (dtProcessLogTemp.Rows[0][fieldName].ToString() == "") { TextBox1.Text = ""; }
                  else
                  {
                    // The log row gets the same day/month swap; unlike the master case, it applies
                    // whenever a log row was loaded, even without LogId in the query string.
                    string date = dtProcessLogTemp.Rows[0][fieldName].ToString().Substring(0, 10);
                    if (date.IndexOf(' ') > 0)
                    {
                      date = date.Substring(0, date.IndexOf(' '));
                    }
                    string[] Value = new string[3];
                    Value = date.Split('/');
                    TextBox1.Text = Value[1] + "/" + Value[0] + "/" + Value[2];
                  }
                }
                else
                  if (defaultValue != "")
                  {
                    // Default values are swapped the same way, so a default of "01/02/2024" is
                    // shown as "02/01/2024".
                    string[] Value = new string[3];
                    Value = defaultValue.Split('/');
                    TextBox1.Text = Value[1] + "/" + Value[0] + "/" + Value[2];
                  }

              tableCell.Controls.Add(TextBox1);
              // The calendar popup uses dd/MM/yyyy, matching the display above. It is added to
              // UpdatePanel1's content container rather than to the cell and finds its text box
              // through TargetControlID, which is the field name.
              AjaxControlToolkit.CalendarExtender CalendarExtender = new AjaxControlToolkit.CalendarExtender();
              CalendarExtender.ID = "Calender_" + fieldName;
              if (user_Editable)
              {
                CalendarExtender.Enabled = true;
              }
              else
              {
                CalendarExtender.Enabled = false;
              }

              CalendarExtender.Format = "dd/MM/yyyy";
              CalendarExtender.TargetControlID = fieldName;
              UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender);

              tableRow.Cells.Add(tableCell);
            }
          }

          }
          // The label row is added before the control row, so each label sits above its control.
          table.Rows.Add(tableRow1);
          table.Rows.Add(tableRow);

          // The window moves forward by l and its end is clamped to the field count; seven fields
          // with l = 3 give windows [0,3), [3,6) and [6,7).
          k = k + l;
          if (m + l <= dtTemp1.Rows.Count)
          {
            m = m + l;
          }
          else
          {
            m = dtTemp1.Rows.Count;
          }
        }
      }
    }
    // The finished table is added to the placeholder; FindControl on that placeholder is how the
    // save and validation code reaches the controls.
    paraPlaceHolder.Controls.Add(table);
  }
  #region DropDownList1_SelectedIndexChanged
  //This is User dfined handling in Combo Box  Ex. State---> City where City is based on state
  private void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
  {
    // The sender is the parent dropdown. Its ToolTip picks the metadata table and its ID is the
    // field name. By_Other_DB decides static or query mode. Java_Script is "childField#SQL", where
    // the part before '#' names the child dropdown and the part after is a query template with a
    // [Condition] marker.
    DropDownList dt = (DropDownList)sender;

    //Value Set By User
    string value = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + dt.ToolTip.ToString()+" Where Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + dt.ID + "'");

    //Actual SQL Query               
    string javaScript = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + dt.ToolTip.ToString() + " WHERE Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + dt.ID + "'");

    //Extract Actual Query
    string[] items = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + dt.ToolTip.ToString() + " WHERE Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + dt.ID + "'").Split('#');

    //Extract Combo Values Given By User
    string comboValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + dt.ToolTip.ToString() + " WHERE Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + items[0].ToString() + "'");


    // Find first control
    DropDownList1 = (DropDownList)(dt.ToolTip == "Master" ? PlaceHolder_Master : PlaceHolder_Log).FindControl(items[0].ToString());

    // An empty By_Other_DB setting leaves the child dropdown untouched.
    if (value=="")
    {
        return;
    }

    //For GIving static value only
    if (!Convert.ToBoolean(value))
    {
      // Static mode: the child's Combo_Value is a list of "parent-child" pairs. With
      // "A-x,A-y,B-z", choosing "a" (compared trimmed and case-insensitively) leaves the child
      // with "--Select--", "x" and "y".
      string[] comboValues = comboValue.Split(',');

      // Every item is removed before the placeholder is re-added, so only the pairs matching the
      // new parent remain.
      while (DropDownList1.Items.Count > 0)
      {
        DropDownList1.Items.RemoveAt(0);
      }

      DropDownList1.Items.Add("--Select--");
      DropDownList1.Items[0].Value = "";
      foreach (string item in comboValues)
      {
        string[] Value = item.Split('-');

        // Only the part before the first '-' is compared with the parent's value; the part after
        // it becomes the child item.
        if (Value[0].ToLower().Trim() == dt.SelectedValue.ToLower().Trim())
        {
          DropDownList1.Items.Add(Value[1].Trim());
        }
      }
    }

    else //Getting Query From Database
    {
        // Query mode: the parent's placeholder at index 0 resets the child to a bare "--Select--";
        // any real choice reloads the child from the database.
        if (dt.SelectedIndex != 0)
        {
          //Not First Selection
          // Save first control's selected value
          string v1 = DropDownList1.SelectedValue;

          // CLEAR ALL items, but Must still DataBind
          DropDownList1.Items.Clear();
          // AppendDataBoundItems keeps the placeholder added next when DataBind adds the query
          // rows.
          DropDownList1.AppendDataBoundItems = true;

          // Add back 'initial' item
          DropDownList1.Items.Add("--Select--");
          // The placeholder's value becomes the child's previous selection rather than "", so a
          // required-field check on the child does not see it as blank.
          DropDownList1.Items[0].Value = v1;

          // For Getting Latest Data From Database
          dtTemp = FunctionClassObj.GetData(items[1].ToString().Replace("[Condition]", "'" + dt.SelectedValue + "'").Replace("''","'"));
          DropDownList1.DataSource = dtTemp;
          // The query's first column becomes the item value and its second column the item text.
          DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
          DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
          DropDownList1.DataBind();
        }
        else
         {
            // Resetting keeps only the "--Select--" item with value "", so a required child stays
            // blank until a parent value is chosen.
            DropDownList1.Items.Clear();
            DropDownList1.Items.Add("--Select--");
            DropDownList1.Items[0].Value = "";
        }
      }
  }
  #endregion DropDownList1_SelectedIndexChanged

  /// <summary>
  /// Builds the search panel in PlaceHolder1: three fixed criteria (Master ID, Phone No, Last
  /// Disposition) followed by the input's 'Search' fields. btnSearch_Click later reads every
  /// criterion back by the IDs given here, so the IDs on both sides must stay in step.
  /// </summary>
  public void GetSearchFields(DataTable paraDt, int l,int Font_Size)
  {

    int i;
    int j;
    int k;
    int m;
    Table table = new Table();
    table.Style["class"] = "border";
    table.CellPadding = 1;
    table.CellSpacing = 0;
    table.BorderWidth = 0;

    TableRow tableRow = new TableRow();
    TableRow tableRow1 = new TableRow();
    TableCell tableCell = new TableCell();

    // The fixed criteria fill the first label and control row on their own; metadata fields start
    // on the next pair of rows.
    tableCell.Text = "Master ID :";
    tableCell.Font.Bold = true;
    tableCell.HorizontalAlign = HorizontalAlign.Left;
    tableCell.Font.Size = Font_Size;
    tableRow1.Cells.Add(tableCell);

    tableCell = new TableCell();
    tableCell.HorizontalAlign = HorizontalAlign.Left;
    tableCell.VerticalAlign = VerticalAlign.Top;
    TextBox1 = new TextBox();
    TextBox1.ID = "Search_Master_ID";
    TextBox1.Style["Position"] = "Static";
    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
    TextBox1.BorderStyle = BorderStyle.Solid;
    TextBox1.Font.Size = Font_Size;
    TextBox1.BorderWidth = 1;
    tableRow.Cells.Add(tableCell);
    tableCell.Controls.Add(TextBox1);

    tableCell = new TableCell();
    tableCell.Text = "Phone No :";
    tableCell.Font.Bold = true;
    tableCell.HorizontalAlign = HorizontalAlign.Left;
    tableCell.Font.Size = Font_Size;
    tableRow1.Cells.Add(tableCell);

    tableCell = new TableCell();
    tableCell.HorizontalAlign = HorizontalAlign.Left;
    tableCell.VerticalAlign = VerticalAlign.Top;
    TextBox1 = new TextBox();
    TextBox1.ID = "Search_Phone_No";
    TextBox1.Style["Position"] = "Static";
    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
    TextBox1.BorderStyle = BorderStyle.Solid;
    TextBox1.Font.Size = Font_Size;
    TextBox1.BorderWidth = 1;
    tableRow.Cells.Add(tableCell);
    tableCell.Controls.Add(TextBox1);

    tableCell = new TableCell();
    tableCell.Text = "Last Disposition :";
    tableCell.Font.Bold = true;
    tableCell.HorizontalAlign = HorizontalAlign.Left;
    tableCell.Font.Size = Font_Size;
    tableRow1.Cells.Add(tableCell);

    tableCell = new TableCell();
    tableCell.HorizontalAlign = HorizontalAlign.Left;
    tableCell.VerticalAlign = VerticalAlign.Top;
    DropDownList1 = new DropDownList();
    DropDownList1.ID = "Last_Disposition";
    // Last Disposition lists the process's CallStatus values; btnSearch_Click ignores index 0 and
    // otherwise compares the value with the mapping table's Disposition.
    FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + lblProcessId.Text + " ORDER BY Call_Status");
    DropDownList1.Style["Position"] = "Static";
    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
    DropDownList1.BorderStyle = BorderStyle.Solid;
    DropDownList1.Font.Size = Font_Size;
    DropDownList1.BorderWidth = 1;
    tableRow.Cells.Add(tableCell);
    tableCell.Controls.Add(DropDownList1);


    table.Rows.Add(tableRow1);
    table.Rows.Add(tableRow);

    // When there are at least l fields, j is the number of row pairs rounded up; five fields with
    // l = 2 give 3 pairs, windows [0,2), [2,4) and [4,5).
    k = 0;
    if (paraDt.Rows.Count < l)
    {
      m = j = paraDt.Rows.Count;
    }
    else
    {
      m = l;
      j = paraDt.Rows.Count / l;
      if (paraDt.Rows.Count % l != 0)
      {
        j = j + 1;
      }
    }

    for (i = 0; i < j; i++)
    {
      tableRow = new TableRow();
      tableRow1 = new TableRow();
      for (int n = k; n < m; n++)
      {

        string columnDesc = paraDt.Rows[n]["Field_Description"].ToString();
        // Search control IDs are "Search_" plus the field name, which keeps them apart from the
        // form controls with the bare field name.
        string fieldName = "Search_" + paraDt.Rows[n]["Field_Name"].ToString();
        string controlType = paraDt.Rows[n]["Control_Type"].ToString();
        int controlWidth = FunctionClassObj.StringToInt(paraDt.Rows[n]["Control_Width"].ToString());
        int controlLines = FunctionClassObj.StringToInt(paraDt.Rows[n]["Control_Lines"].ToString());
        bool user_Editable = Convert.ToBoolean(paraDt.Rows[n]["User_Editable"].ToString());
        string defaultValue = paraDt.Rows[n]["Default_Value"].ToString();
        string comboValue = paraDt.Rows[n]["Combo_Value"].ToString();
        string fieldType = paraDt.Rows[n]["Field_Type"].ToString();
        bool byOtherDB = Convert.ToBoolean(paraDt.Rows[n]["By_Other_DB"]);


        tableCell = new TableCell();
        tableCell.Text = columnDesc + ":";
        tableCell.Font.Bold = true;
        tableCell.Font.Size = Font_Size;
        tableCell.HorizontalAlign = HorizontalAlign.Left;
        tableRow1.Cells.Add(tableCell);

        tableCell = new TableCell();
        tableCell.HorizontalAlign = HorizontalAlign.Left;
        tableCell.VerticalAlign = VerticalAlign.Top;

        // Decimal fields become a From/To pair whatever their control type, with IDs
        // "From_Search_X" and "To_Search_X", which btnSearch_Click turns into a BETWEEN range.
        if (fieldType == "Decimal")
        {
          TextBox1 = new TextBox();
          TextBox1.ID = "From_" + fieldName;
          TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
          TextBox1.BorderStyle = BorderStyle.Solid;
          TextBox1.BorderWidth = 1;
          TextBox1.Width = 50;
          TextBox1.ToolTip = "From";
          TextBox1.Font.Size = Font_Size;
          tableCell.Controls.Add(TextBox1);

          TextBox1 = new TextBox();
          TextBox1.ID = "To_" + fieldName;
          TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
          TextBox1.BorderStyle = BorderStyle.Solid;
          TextBox1.BorderWidth = 1;
          TextBox1.Width = 50;
          TextBox1.ToolTip = "To";
          TextBox1.Font.Size = Font_Size;
          tableCell.Controls.Add(TextBox1);
        }
        else
        {
          if (controlType == "Text Box")
          {
            TextBox1 = new TextBox();
            TextBox1.ID = fieldName;
            TextBox1.Style["Position"] = "Static";
            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
            TextBox1.BorderStyle = BorderStyle.Solid;
            TextBox1.BorderWidth = 1;
            TextBox1.Font.Size = Font_Size;
            tableCell.Controls.Add(TextBox1);
          }

          else if (controlType == "Combo Box")
          {
            DropDownList1 = new DropDownList();
            DropDownList1.ID = fieldName;
            DropDownList1.Style["Position"] = "Static";
            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
            DropDownList1.BorderStyle = BorderStyle.Solid;
            DropDownList1.BorderWidth = 1;
            DropDownList1.Font.Size = Font_Size;

            // Database-bound combos run Combo_Value through BindDropDown. Static ones get a
            // "--Select--" placeholder, which btnSearch_Click skips by comparing item text.
            if (byOtherDB)
            {
              FunctionClassObj.BindDropDown(ref DropDownList1, comboValue);
            }
            else
            {
              string[] items = comboValue.Split(',');
              DropDownList1.Items.Add("--Select--");
              DropDownList1.Items[0].Value = "";

              foreach (string item in items)
              {
                DropDownList1.Items.Add(item);
              }
            }

            tableCell.Controls.Add(DropDownList1);
          }

          else if (controlType == "List Box")
          {
            ListBox1 = new ListBox();
            ListBox1.ID = fieldName;
            ListBox1.Style["Position"] = "Static";
            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
            ListBox1.BorderStyle = BorderStyle.Solid;
            ListBox1.BorderWidth = 1;
            ListBox1.Font.Size = Font_Size;

            if (byOtherDB)
            {
              FunctionClassObj.BindListBox(ref ListBox1, comboValue);
            }
            else
            {
              string[] items = comboValue.Split(',');
              foreach (string item in items)
              {
                ListBox1.Items.Add(item);
              }
            }

            tableCell.Controls.Add(ListBox1);
          }

          else if (controlType == "Radio Button")
          {
            RadioButtonList1 = new RadioButtonList();
            RadioButtonList1.ID = fieldName;
            RadioButtonList1.Style["Position"] = "Static";
            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
            RadioButtonList1.BorderStyle = BorderStyle.Solid;
            RadioButtonList1.BorderWidth = 1;
            RadioButtonList1.Font.Size = Font_Size;
            string[] items = comboValue.Split(',');

            foreach (string item in items)
            {
              RadioButtonList1.Items.Add(item);
            }
            // The first radio item is preselected, so a radio criterion is always present and
            // always narrows the search.
            RadioButtonList1.Items[0].Selected = true;

            tableCell.Controls.Add(RadioButtonList1);
          }

          else if (controlType == "Check Box")
          {
            CheckBox1 = new CheckBox();
            CheckBox1.ID = fieldName;
            CheckBox1.Style["Position"] = "Static";
            CheckBox1.Font.Size = Font_Size;

            tableCell.Controls.Add(CheckBox1);
          }

           else if (controlType == "Date Time Picker")
          {
            TextBox1 = new TextBox();
            TextBox1.ID = fieldName;
            
            TextBox1.Style["Position"] = "Static";
            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
            TextBox1.BorderStyle = BorderStyle.Solid;
            TextBox1.BorderWidth = 1;
            TextBox1.Font.Size = Font_Size;
            tableCell.Controls.Add(TextBox1);

            // Unlike the entry form, the search calendar goes directly into the table cell next to
            // its text box.
            AjaxControlToolkit.CalendarExtender CalendarExtender = new AjaxControlToolkit.CalendarExtender();
            CalendarExtender.ID = "Calender_" + fieldName;
            CalendarExtender.Enabled = true;
            
            CalendarExtender.Format = "dd/MM/yyyy";
            CalendarExtender.TargetControlID = fieldName;
            tableCell.Controls.Add(CalendarExtender);
          }
        }

        tableRow.Cells.Add(tableCell);
      }

      table.Rows.Add(tableRow1);
      table.Rows.Add(tableRow);

      k = k + l;
      if (m + l <= paraDt.Rows.Count)
      {
        m = m + l;
      }
      else
      {
        m = paraDt.Rows.Count;
      }
    }

    // The search table goes into PlaceHolder1, which is the container btnSearch_Click searches
    // with FindControl.
    PlaceHolder1.Controls.Add(table);

  }

  /// <summary>
  /// Saves the whole form and returns false when validation fails. It loads metadata, validates
  /// through SaveCheck, saves the master row, keeps the campaign mapping row in step, records
  /// callback or dialled state, and writes the log row only when a disposition is chosen.
  /// </summary>
  public bool savemycall()
  {
    //Load Data From ViewState for getting data from table
    if (this.ViewState["dtProcessMaster"] != null)
    {
      // The same metadata that built the controls is reused, so every field validated and saved
      // has a matching control ID.
      dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
    }
    else
    {
      // The fallback reads every Process_Master field of the process, not only those of this
      // input; fields without a control are skipped later because FindControl returns null for
      // them.
      dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblProcessId.Text + " ORDER BY Order_No");
    }


    if (this.ViewState["dtProcessLog"] != null)
    {
      dtProcessLog = (DataTable)ViewState["dtProcessLog"];
    }
    else
    {
      dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + lblProcessId.Text + " ORDER BY Order_No");
    }

    // Nothing is written unless every check passes. For a new record, SaveUpadteData inserts the
    // master row, Master_Id is then looked up again by phone number, and a mapping row with Dialed
    // 0 is inserted into the current campaign table.
    if (SaveCheck())
    {
      //Save Master Data to table
      SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");

//*************Save Master Table and Mapping Table **********************************
      if (string.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0")
      {
        //Get Master_Id from master table
        Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "'");

        //Insert Into Mapping Table For Dialing
        FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + lblCampaignId.Text + "_Mapping (Campaign_Id,Customer_Id,Dialed) VALUES('" + ddlCampaign.SelectedValue.Replace("'", "''") + "','" + Master_Id.Text + "',0)");
      }
      else
      {
        //Edit Campaign In Mapping Table
        sqlQuery = "IF NOT Exists (SELECT Customer_Id FROM Campaign_" + lblCampaignId.Text + "_Mapping WHERE Customer_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + ddlCampaign.SelectedValue.Replace("'", "''") + "' )  BEGIN IF Exists (SELECT Customer_Id FROM Campaign_" + lblCampaignId.Text + "_Mapping WHERE Customer_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + lblOldCampaignId.Text.Replace("'", "''") + "') UPDATE Campaign_" + lblCampaignId.Text + "_Mapping SET Campaign_Id = '" + ddlCampaign.SelectedValue.Replace("'", "''") + "' WHERE Customer_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + lblOldCampaignId.Text.Replace("'", "''") + "' ELSE INSERT INTO Campaign_" + lblCampaignId.Text + "_Mapping (Campaign_Id,Customer_Id,Dialed) VALUES('" + ddlCampaign.SelectedValue.Replace("'", "''") + "','" + Master_Id.Text + "',0) END";
        // If the customer has no row for the chosen campaign, a row under the old campaign is
        // moved to it, or a new row is inserted; for example, old campaign 7 and new 9 turn the
        // Campaign_Id 7 row into 9. The table is always the one named after the page's own
        // campaign id.
        FunctionClassObj.ExecuteCommand(sqlQuery);
        // After the move the selection becomes the old campaign, so a second save on the same page
        // finds the row under its new id.
        lblOldCampaignId.Text = ddlCampaign.SelectedValue;
      }
//****The following condition ensures that whether the call back date is entered
//       or not and code is executed accordingly.
      if (txtCallBackDate.Text != string.Empty)
      {
        // When a callback is scheduled without its own number, the record's phone number is used.
        if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text))
        {
          Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
        }

        // A callback date marks the mapping row not dialled and stores Call_Again_Time as the
        // ConvertMdy result of the date, a space, then hour:minute from the two dropdowns, along
        // with the current time and the disposition. ddlCampaign.Text returns its selected value.
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblCampaignId.Text + "_Mapping SET Dialed = 'False',Call_Again_Time = '" + FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()).Replace("'", "''") + " " + callbacktimeHr.SelectedValue.Replace("'", "''") + ":" + callbacktimeMm.SelectedValue.Replace("'", "''") + "',Last_Call_Time = '" + System.DateTime.Now.ToString() + "',Disposition = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "',Call_Again_PhoneNo = '" + Call_Again_PhoneNo.Text.Replace("'", "''") + "' WHERE Customer_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + ddlCampaign.Text.Replace("'", "''") + "'");
      }
      else
      {
        // Without a callback date the row is marked dialled and any pending Call_Again_Time is
        // cleared.
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblCampaignId.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Last_Call_Time = '" + System.DateTime.Now.ToString() + "',Disposition = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' WHERE Customer_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + ddlCampaign.Text.Replace("'", "''") + "'");
      }

      // The "--Select--" placeholder written as a disposition above is turned back into NULL,
      // across the whole mapping table rather than only this customer's row.
      FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblCampaignId.Text + "_Mapping SET Disposition = NULL WHERE Disposition = '--Select--'");

      // The condition assigns as well as tests: the dropdown is enabled exactly when a disposition
      // is chosen, and only then are the log row and the log pointers written.
      if (ddlCallStatus.Enabled = ddlCallStatus.SelectedValue != "--Select--")
      {
        //Insert into Log table
        SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");

        //Update Call Mapping Table for the Log Id
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblCampaignId.Text + "_Mapping SET Last_Log_Id = (SELECT TOP 1 Log_Id FROM Process_" + lblProcessId.Text + "_Log t1 WHERE t1.Master_Id = Campaign_" + lblCampaignId.Text + "_Mapping.Customer_Id ORDER BY Log_Id DESC) WHERE Customer_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + ddlCampaign.Text.Replace("'", "''") + "'");

        //For distinct sr.no in log table in case approve call is off.
        FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblProcessId.Text + "_Log SET SrNo =(SELECT TOP 1 SrNo FROM Process_" + lblProcessId.Text + "_Log t1 WHERE t1.Master_Id = Process_" + lblProcessId.Text + "_Log.Master_Id AND SrNo IS NOT NULL) WHERE Master_Id = '" + Master_Id.Text + "' AND Campaign_Id = '" + ddlCampaign.Text.Replace("'", "''") + "'");
      }
      // true means validation passed and the statements ran; errors from the data calls surface as
      // exceptions to imgBtnSave_Click.
      return true;
    }
    return false;
  }


  //Check For Save Before save the data
  public bool SaveCheck()
  {
    //Phone No and CallStatus required
    if (string.IsNullOrEmpty(Phone_No.Text) || FunctionClassObj.StringToDecimal(Phone_No.Text) == 0)
    {
      // A phone number that is empty or converts to 0 through StringToDecimal is rejected.
      DisplayError("Phone No. required to save the record.");
      ddlCallStatus.Focus();
      return false;
    }

    // The campaign check applies only while the campaign dropdown is visible.
    if (ddlCampaign.Visible && ddlCampaign.SelectedValue == "--Select--")
    {
      DisplayError("Campaign name required.");
      ddlCampaign.Focus();
      return false;
    }

    // A disposition is required only while its dropdown is both enabled and visible, following the
    // Editable_Disposition and Display_Disposition flags.
    if (ddlCallStatus.Enabled && ddlCallStatus.Visible && ddlCallStatus.SelectedValue == "--Select--")
    {
      DisplayError("Disposition required to save the record.");
      ddlCallStatus.Focus();
      return false;
    }

    //Check For Duplicate Phone No
    if (string.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0")
    {
      // For a new record the duplicate test compares the decimal form of the number, so the text
      // and a decimal-normalised copy are both tested.
      if (FunctionClassObj.ExecuteScalar("SELECT Count(Phone_No) FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + FunctionClassObj.StringToDecimal(Phone_No.Text) + "' ") > 0)//Phone No Already Exists
      {
        DisplayError("Phone No already Exists.");
        Phone_No.Focus();
        return false;
      }
    }

    // For every save, any other master row with the same phone text blocks it; editing master 12
    // with a number already held by master 15 fails here.
    if (FunctionClassObj.ExecuteScalar("SELECT Count(Phone_no) FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Master_Id != '" + Master_Id.Text + "'") > 0)
    {
      DisplayError("Phone No already Exists.");
      Phone_No.Focus();
      return false;
    }

    // The callback date is checked only when entered; its time comes from dropdowns and needs no
    // check.
    if (txtCallBackDate.Text != string.Empty && !FunctionClassObj.IsDate(txtCallBackDate.Text))
    {
      DisplayError("Call Back Date is not in valid format.");
      txtCallBackDate.Focus();
      return false;
    }

    //Check For Branch
    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select IsBranch_Mandatory From Process Where PId ='" + lblProcessId.Text + "'")) && SANBranch_Master.SelectedIndex == 0)
    {
      // Branch is required only when the process's IsBranch_Mandatory flag is true and the
      // placeholder at index 0 is still selected.
      DisplayError("Branch Name Required.");
      SANBranch_Master.Focus();
      return false;
    }

    // Field checks run on the master section first, then the log section, and stop at the first
    // field that fails.
    if (!SaveCheck(dtProcessMaster, PlaceHolder_Master))
    {
      return false;
    }

    if (!SaveCheck(dtProcessLog, PlaceHolder_Log))
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Validates one section against its metadata. Every non-empty date must parse. Fields whose
  /// User_Editable is true and allow_null false must not be blank. A control missing from the
  /// placeholder is skipped because FindControl returns null for it.
  /// </summary>
  public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder)
  {
    for (int i = 0; i < paraDt.Rows.Count; i++) //Massive Loop
    {
      string columnDesc = paraDt.Rows[i]["Field_Description"].ToString();
      string fieldName = paraDt.Rows[i]["Field_Name"].ToString();
      string fieldType = paraDt.Rows[i]["Field_Type"].ToString();
      string controlType = paraDt.Rows[i]["Control_Type"].ToString();
      // This uses the metadata's own User_Editable column, not the input-level isEditable that
      // decided whether the control is read-only.
      bool user_Editable = Convert.ToBoolean(paraDt.Rows[i]["User_Editable"].ToString());
      bool allow_null = Convert.ToBoolean(paraDt.Rows[i]["allow_null"].ToString());

      // Date format is checked for every date field, editable or not, whenever text is present.
      if (controlType == "Date Time Picker")
      {
        TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);
        if (TextBox1 != null && TextBox1.Text.Trim() != string.Empty && !FunctionClassObj.IsDate(TextBox1.Text))
        {
          DisplayMessage(columnDesc + " is not in valid format.");
          TextBox1.Focus();
          return false;
        }
      }

      // Blank checks apply only to fields the metadata marks editable and not nullable.
      if (user_Editable && !allow_null) //Check for null if editable and text box
      {
        if (controlType == "Text Box")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);
          if (TextBox1 != null)
          {
            if (fieldType == "Varchar")
            {
              // Quotes are removed before the blank test, so a value made only of quotes counts as
              // blank.
              if (TextBox1.Text.Replace("'", "") == "")
              {
                DisplayMessage(columnDesc + " can not be left blank");
                TextBox1.Focus();
                return false;
              }
            }
            else
            {
              // Non-Varchar text fields are tested numerically, so a required numeric field cannot
              // hold 0 and text that converts to 0 counts as blank.
              if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
              {
                DisplayMessage(columnDesc + " can not be left blank");
                TextBox1.Focus();
                return false;
              }
            }
          }
        }

        else if (controlType == "Combo Box")
        {
          DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(fieldName);
          if (DropDownList1 != null)
          {
            // The "--Select--" placeholder has value "", so leaving it selected fails this check.
            if (DropDownList1.SelectedValue == "")
            {
              DisplayMessage(columnDesc + " can not be left blank");
              DropDownList1.Focus();
              return false;
            }
          }
        }

        else if (controlType == "List Box")
        {
          ListBox1 = (ListBox)paraPlaceHolder.FindControl(fieldName);
          if (ListBox1 != null)
          {
            if (ListBox1.SelectedValue == "")
            {
              DisplayMessage(columnDesc + " can not be left blank");
              ListBox1.Focus();
              return false;
            }
          }
        }

        else if (controlType == "Radio Button")
        {
          RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(fieldName);
          if (RadioButtonList1 != null)
          {
            if (RadioButtonList1.SelectedValue == "")
            {
              DisplayMessage(columnDesc + " can not be left blank");
              RadioButtonList1.Focus();
              return false;
            }
          }
        }

        else if (controlType == "Date Time Picker")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);
          // A required date must parse with IsDate; an empty box fails the same way as a badly
          // formed one.
          if (TextBox1 != null && !FunctionClassObj.IsDate(TextBox1.Text))
          {
            DisplayMessage(columnDesc + " can not be left blank");
            TextBox1.Focus();
            return false;
          }
        }
      }
    }
    // Reaching here means every field in the section passed.
    return true;
  }

  /// <summary>
  /// Writes one section's controls to Process_{pid}_Master or Process_{pid}_Log. A missing, empty,
  /// "0" or non-positive id means INSERT and anything above zero means UPDATE, and the new identity
  /// of an insert is written back to the label so later saves update the same row.
  /// </summary>
  public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
  {
    // && binds tighter than ||, so this reads as (Log and log id <= 0) or (Master and master id
    // empty or "0").
    if (tableType == "Log" && FunctionClassObj.StringToInt(lblLogId.Text) <= 0 || tableType == "Master" && (string.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0"))
    {
      //For Insert Statement

      string sql1 = "";
      string sql2 = "";
      string sql = "";

      if (tableType == "Master")
      {
        // Master inserts always set phone, branch, insert time and the fixed "No File Name" before
        // the metadata columns.
        sql1 = "INSERT INTO Process_" + lblProcessId.Text + "_Master(Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName";
        sql2 = " VALUES('" + FunctionClassObj.StringToDecimal(Phone_No.Text) + "','" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "',GETDATE(),'No File Name'";
      }
      else
      {
        // Log inserts fill call details the page tracks itself: the session user as agent,
        // GETDATE() for start and end, NULL pick time, empty extension and call type, plus the
        // chosen disposition and campaign.
        sql1 = " INSERT INTO Process_" + lblProcessId.Text + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Id";
        sql2 = "VALUES(" + Master_Id.Text + ",'" + FunctionClassObj.StringToDecimal(Phone_No.Text.Replace("'","")) + "','','" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "',GETDATE(),";
        sql2 = sql2 + "NULL,GETDATE(),'','" + ddlCallStatus.SelectedValue.Replace("'", "''") + "','" +ddlCampaign.SelectedValue.Replace("'", "''")+ "'";
      }

      // Each metadata field adds one column name to sql1 and one value to sql2, keeping both lists
      // in the same order.
      for (int i = 0; i < paraDt.Rows.Count; i++) //Massive Loop
      {
        string fieldName = paraDt.Rows[i]["Field_Name"].ToString();
        string fieldType = paraDt.Rows[i]["Field_Type"].ToString();
        string controlType = paraDt.Rows[i]["Control_Type"].ToString();

        // I-Frame fields add neither a column nor a comma; every other listed control type appends
        // exactly one value below.
        if (controlType != "I-Frame")
        {
          sql1 = sql1 + ",[" + fieldName + "]";
          sql2 = sql2 + ",";
        }

        if (controlType == "Html Editor")
        {
          AjaxControlToolkit.HTMLEditor.Editor editor = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(fieldName);

          if (editor != null)
          {
            // Editor HTML is stored encoded, which is why GetTableFields decodes it before
            // display.
            sql2 = sql2 + "'" +Server.HtmlEncode(editor.Content).Replace("'", "''") + "'";
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }

        else if (controlType == "Text Box" || controlType == "Hyper Link")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);

          if (TextBox1 != null)
          {
            // Varchar and phone text is quoted with its single quotes removed; Decimal text is
            // written unquoted when IsDecimal accepts it; anything else becomes NULL.
            if (fieldType == "Varchar" || fieldType == "Phone No")
            {
              sql2 = sql2 + "'" + TextBox1.Text.Replace("'", "") + "'";
            }
            else if (fieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
            {
              sql2 = sql2 + TextBox1.Text.Replace("'", "");
            }
            else
            {
              sql2 = sql2 + "NULL";
            }
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }

        else if (controlType == "Combo Box")
        {
          DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(fieldName);
          if (DropDownList1 != null)
          {
            // Combo values go in quoted with quotes doubled, so the placeholder "" is stored as an
            // empty string.
            sql2 = sql2 + "'" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }

        else if (controlType == "List Box")
        {
          ListBox1 = (ListBox)paraPlaceHolder.FindControl(fieldName);
          if (ListBox1 != null)
          {
            sql2 = sql2 + "'" + ListBox1.SelectedValue.Replace("'", "''") + "'";
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }

        else if (controlType == "Radio Button")
        {
          RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(fieldName);
          if (RadioButtonList1 != null)
          {
            sql2 = sql2 + "'" + RadioButtonList1.SelectedValue.Replace("'", "''") + "'";
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }

        else if (controlType == "Check Box")
        {
          CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(fieldName);
          if (CheckBox1 != null)
          {
            // bool.ToString gives "True" or "False", which is what GetTableFields parses back with
            // Convert.ToBoolean.
            sql2 = sql2 + "'" + CheckBox1.Checked + "'";
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }

        else if (controlType == "Date Time Picker")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);

          if (TextBox1 != null)
          {
            if (TextBox1.Text.Trim() != "")
            {
              // The day-first input is reordered to month-first for storage: "25/12/2024" is
              // written as "12/25/2024". Text without exactly three parts, or rejected by IsDate,
              // is stored as NULL.
              string[] dateValue = TextBox1.Text.Split('/');  // Changing date format dd/mm/yyyy to mm/dd/yyyy
              if (dateValue.GetLength(0) == 3)
              {
                string tempDt = dateValue[1] + "/" + dateValue[0] + "/" + dateValue[2];

                if (FunctionClassObj.IsDate(TextBox1.Text))
                {
                  sql2 = sql2 + "'" + tempDt + "'";
                }
                else
                {
                  sql2 = sql2 + "NULL";
                }
              }
              else
              {
                sql2 = sql2 + "NULL";
              }
            }
            else
            {
              sql2 = sql2 + "NULL";
            }
          }
          else
          {
            sql2 = sql2 + "NULL";
          }
        }
      }

      // Closes both lists, giving for example "INSERT INTO Process_3_Master(Phone_No,...,[Name])
      // VALUES('98765',...,'Ann')".
      sql = sql1 + ")" + sql2 + ")";

      // SCOPE_IDENTITY returns the identity created by the INSERT in the same batch, so the label
      // now holds the new id.
      if (tableType == "Log") { lblLogId.Text = FunctionClassObj.ExecuteScalarString(sql + ";SELECT SCOPE_IDENTITY()"); }
      else { Master_Id.Text = FunctionClassObj.ExecuteScalarString(sql + ";SELECT SCOPE_IDENTITY()"); }

    }
    else if (tableType == "Log" && FunctionClassObj.StringToInt(lblLogId.Text) > 0 || tableType == "Master" && FunctionClassObj.StringToInt(Master_Id.Text) > 0)
    {
      // Update path: builds "[Field] = value" pairs separated by commas.
      string sql = "";

      if (tableType == "Log")
      {
        // Log updates always start with CallStatus, so the field pairs that follow each get a
        // leading comma.
        sql = sql + " CallStatus = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'";
      }

      for (int i = 0; i < paraDt.Rows.Count; i++) //Massive Loop
      {
        string fieldName = paraDt.Rows[i]["Field_Name"].ToString();
        string fieldType = paraDt.Rows[i]["Field_Type"].ToString();
        string controlType = paraDt.Rows[i]["Control_Type"].ToString();

        // A comma goes before each non-iframe field once text exists; for master updates the first
        // field therefore has none.
        if (sql != "" && controlType != "I-Frame")
        {
          sql = sql + ",";
        }

        if (controlType == "Html Editor")
        {
          AjaxControlToolkit.HTMLEditor.Editor editor = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(fieldName);
          if (editor != null)
          {
             sql = sql + "[" + fieldName + "] = '" + Server.HtmlEncode(editor.Content).Replace("'", "''") + "'";

          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "Text Box")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);
          if (TextBox1 != null)
          {
            if (fieldType == "Varchar" || fieldType == "Phone No")
            {
              // Text boxes follow the insert rules: quote-stripped text for Varchar and phone, a
              // bare number for valid decimals, NULL otherwise.
              sql = sql + "[" + fieldName + "] = '" + TextBox1.Text.Replace("'", "") + "'";
            }
            else if (fieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
            {
              sql = sql + "[" + fieldName + "] = " + TextBox1.Text.Replace("'", "");
            }
            else
            {
              sql = sql + "[" + fieldName + "] = NULL";
            }
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "Hyper Link")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);
          if (TextBox1 != null)
          {
            // Hyper Link values are always stored as quote-stripped text, whatever the field type.
            sql = sql + "[" + fieldName + "] = '" + TextBox1.Text.Replace("'", "") + "'";
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "Combo Box")
        {
          DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(fieldName);
          if (DropDownList1 != null)
          {
            sql = sql + "[" + fieldName + "] = '" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "List Box")
        {
          ListBox1 = (ListBox)paraPlaceHolder.FindControl(fieldName);
          if (ListBox1 != null)
          {
            sql = sql + "[" + fieldName + "] = '" + ListBox1.SelectedValue.Replace("'", "''") + "'";
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "Radio Button")
        {
          RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(fieldName);
          if (RadioButtonList1 != null)
          {
            sql = sql + "[" + fieldName + "] = '" + RadioButtonList1.SelectedValue.Replace("'", "''") + "'";
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "Check Box")
        {
          CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(fieldName);

          if (CheckBox1 != null)
          {
            sql = sql + "[" + fieldName + "] = '" + CheckBox1.Checked + "'";
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }

        else if (controlType == "Date Time Picker")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(fieldName);
          if (TextBox1 != null)
          {
            if (TextBox1.Text.Trim() != "")
            {
              string[] dateValue = TextBox1.Text.Split('/');  // Changing date format dd/mm/yyyy to mm/dd/yyyy

              if (dateValue.GetLength(0) == 3)
              {
                string tempDt = dateValue[1] + "/" + dateValue[0] + "/" + dateValue[2];

                if (FunctionClassObj.IsDate(TextBox1.Text))
                {
                  sql = sql + "[" + fieldName + "] = '" + tempDt + "'";
                }
                else
                {
                  sql = sql + "[" + fieldName + "] = NULL";
                }
              }
              else
              {
                sql = sql + "[" + fieldName + "] = NULL";
              }
            }
            else
            {
              sql = sql + "[" + fieldName + "] = NULL";
            }
          }
          else
          {
            sql = sql + "[" + fieldName + "] = NULL";
          }
        }
      }

      // The UPDATE runs only when at least one clause was built; a master section with no fields
      // therefore leaves branch and phone unchanged.
      if (sql != "")
      {
        if (tableType == "Master")
        {
          // Master updates also write the branch and the trimmed phone number from the header
          // controls.
          sql = "UPDATE Process_" + lblProcessId.Text + "_Master SET " + sql + ",Branch_Id = " + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + ",Phone_No = '" + Phone_No.Text.Trim().Replace("'", "''") + "' WHERE Master_Id = " + Master_Id.Text.Trim();
        }
        else
        {
          // Log updates target the row whose id is in lblLogId.
          sql = "UPDATE Process_" + lblProcessId.Text + "_Log SET " + sql + " WHERE Log_Id = " + lblLogId.Text;
        }


        FunctionClassObj.ExecuteCommand(sql);
      }
    }

  }

  //Used for view data
  protected void lnkBtnViewDetails_Click(object sender, EventArgs e)
  {
    // The log id to open is read from the clicked link's ToolTip.
    LinkButton lnkLogId = (LinkButton)sender;
    // The redirect keeps input, process, campaign and master and adds the LogId, so Page_Load
    // prefills the log controls from that row.
    Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + Master_Id.Text + "&LogId=" + lnkLogId.ToolTip.ToString(), true);
  }

  protected void btnScript_Click(object sender, EventArgs e)
  {
    // Opens Script.aspx in a separate browser window through a registered client script.
    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
  }

  public void NoDialing()
  {
    // Shows the no-record message in the error panel.
    ShowError.Visible = true;
    ErrorMessage.Text = "No Record Found In Campaign";
  }

  protected void btnSearch_Click(object sender, EventArgs e)
  {
    // Master rows are left-joined to the current campaign's mapping table and to Campaign_Master,
    // then filtered by Campaign_Master.Process_id, so only rows mapped to a campaign of this
    // process are found; BranchCondition is appended as is.
    string query = "SELECT Campaign_Name,Process_" + lblProcessId.Text + "_Master.* FROM Process_" + lblProcessId.Text + "_Master LEFT OUTER JOIN Campaign_" + lblCampaignId.Text + "_Mapping Campaign_Mapping ON Process_" + lblProcessId.Text + "_Master.Master_Id =  Campaign_Mapping.Customer_Id LEFT JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Campaign_Master.Process_id = " + lblProcessId.Text + BranchCondition();
    string condition = string.Empty;

    // The 'Search' metadata is reloaded with the same query GetSearchFields used, so each row maps
    // to a "Search_" control that exists.
    dtProcessMasterUnique = FunctionClassObj.GetData("SELECT Process_Master.*,isEditable FROM Process_Master JOIN Input_Detail ON Input_Detail.Field_Name = Process_Master.Field_Name WHERE Input_Type = 'Search' AND Pid = " + lblProcessId.Text + " AND Input_Id = " + Input_Name.SelectedValue + " ORDER BY Input_Detail.Order_No");

    // Master ID is passed through StringToInt and phone text is compared exactly with its quotes
    // removed.
    if (((TextBox)PlaceHolder1.FindControl("Search_Master_ID")).Text.Trim() != "") { condition = condition + " AND Master_ID = " + FunctionClassObj.StringToInt(((TextBox)PlaceHolder1.FindControl("Search_Master_ID")).Text.Trim()); }
    if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "") { condition = condition + " AND Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "") + "'"; }
    // A chosen Last Disposition filters on the mapping row's Disposition.
    if (((DropDownList)PlaceHolder1.FindControl("Last_Disposition")).SelectedIndex > 0) { condition = condition + " AND Campaign_Mapping.Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Last_Disposition")).SelectedValue.Replace("'", "''") + "'"; }

    for (int i = 0; i < dtProcessMasterUnique.Rows.Count; i++)
    {
      string columnName = dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
      string controlType = dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
      string fieldType = dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();

      if (fieldType == "Decimal")
      {
        string fromValue = ((TextBox)PlaceHolder1.FindControl("From_Search_" + columnName)).Text.Trim().Replace("'", "");
        string toValue = ((TextBox)PlaceHolder1.FindControl("To_Search_" + columnName)).Text.Trim().Replace("'", "");

        // A decimal range applies only when both bounds are present and valid; a single bound is
        // ignored.
        if (fromValue != "" && toValue != "" && FunctionClassObj.IsDecimal(fromValue) && FunctionClassObj.IsDecimal(toValue))
        {
          condition = condition + " AND " + columnName + " BETWEEN " + fromValue + " AND " + toValue;
        }
      }
      else
      {
        if (controlType == "Text Box")
        {
          if (((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim() != "")
          {
            // Text criteria use LIKE with wildcards on both sides, so "an" matches any value
            // containing "an".
            condition = condition + " AND " + columnName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim().Replace("'", "") + "%'";
          }
        }

        else if (controlType == "Combo Box")
        {
          // Combo criteria compare the item text, not its value, so database-bound lists match on
          // their display column.
          string fieldValue = ((DropDownList)PlaceHolder1.FindControl("Search_" + columnName)).SelectedItem.Text;

          if (fieldValue != "--Select--")
          {
            condition = condition + " AND " + columnName + " = '" + fieldValue.Replace("'", "''") + "'";
          }
        }

        else if (controlType == "List Box")
        {
          ListItem selectedItem = ((ListBox)PlaceHolder1.FindControl("Search_" + columnName)).SelectedItem;
          // A list box with no selection is treated like the placeholder and adds no condition.
          string fieldValue = (selectedItem != null) ? selectedItem.Text : "--Select--";

          if (fieldValue != "--Select--")
          {
            condition = condition + " AND " + columnName + " = '" + fieldValue.Replace("'", "''") + "'";
          }
        }

        else if (controlType == "Radio Button")
        {
          // Radio criteria are always added because GetSearchFields preselects the first item.
          condition = condition + " AND " + columnName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + columnName)).SelectedItem.Text.Replace("'", "''") + "'";
        }

        else if (controlType == "Check Box")
        {
          // Check boxes always add a condition: an unchecked box searches for 'False'.
          condition = condition + " AND " + columnName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + columnName)).Checked + "'";
        }

        else if (controlType == "Date Time Picker" && ((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim() != string.Empty)
        {
          // Search dates are converted with ConvertMdy and compared for equality.
          condition = condition + " AND " + columnName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim().Replace("'", "")) + "'";
        }
      }
    }

    // With at least one criterion the joined query runs, ordered by phone.
    if (!string.IsNullOrEmpty(condition))
    {
      gvSearchResult.DataSource = FunctionClassObj.GetData(query + condition + " ORDER BY Phone_No");
      gvSearchResult.DataBind();
    }
    else
    {
      // No criteria: the "1 = 2" query returns no rows but keeps the master columns, so the grid
      // binds empty.
      gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE 1 = 2");
      gvSearchResult.DataBind();
    }

    // The search popup is reopened after every search so the results stay in view.
    ModalPopupExtender1.Show();
  }

  protected void lnkSelect_Click(object sender, System.EventArgs e)
  {
    LinkButton lnkSelect = (LinkButton)sender;
    if (lnkSelect != null)
    {
      // The link's CommandArgument carries the master id of the selected row.
      string masterId = lnkSelect.CommandArgument.ToString();

      //Load Data From ViewState for getting data from table
      if (this.ViewState["dtProcessMaster"] != null)
      {
        dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
      }
      else
      {
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblProcessId.Text + " ORDER BY Order_No");
      }

      // The branch dropdown is set from the selected record before its fields are copied.
      FunctionClassObj.SelectValue(ref SANBranch_Master, FunctionClassObj.ExecuteScalarString("SELECT Branch_Id FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + masterId + "'"));

      DataTable dataTableMaster = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + masterId + "'");
      // DisplayData copies the selected record into the current master controls without changing
      // Master_Id, so a following save goes to the page's current record.
      DisplayData(dataTableMaster);
      // Both update panels are refreshed and the popup stays open.
      UpdatePanel1.Update();
      Search.Update();
      ModalPopupExtender1.Show();
    }
  }

  /// <summary>
  /// Copies one master row into the existing master controls by field name. dataTableMaster must
  /// have at least one row and a column for every field in dtProcessMaster; editors, hyperlinks and
  /// iframes are left untouched.
  /// </summary>
  public void DisplayData(DataTable dataTableMaster)
  {
    for (int i = 0; i < dtProcessMaster.Rows.Count; i++) //Massive Loop
    {
      string columnName = dtProcessMaster.Rows[i]["Field_Name"].ToString();
      // Only the first row is used; an empty table cannot be passed here.
      string value = dataTableMaster.Rows[0][columnName].ToString();
      string controlType = dtProcessMaster.Rows[i]["Control_Type"].ToString();

      if (controlType == "Text Box")
      {
        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(columnName);
        if (TextBox1 != null)
        {
          TextBox1.Text = value;
        }
      }

      else if (controlType == "Combo Box")
      {
        DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(columnName);
        if (DropDownList1 != null)
        {
          FunctionClassObj.SelectValue(ref DropDownList1, value);
        }
      }

      else if (controlType == "List Box")
      {
        ListBox1 = (ListBox)PlaceHolder_Master.FindControl(columnName);
        if (ListBox1 != null)
        {
          FunctionClassObj.SelectValue(ref ListBox1, value);
        }
      }

      else if (controlType == "Radio Button")
      {
        RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(columnName);
        if (RadioButtonList1 != null)
        {
          FunctionClassObj.SelectValue(ref RadioButtonList1, value);
        }
      }

      else if (controlType == "Check Box")
      {
        CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(columnName);
        // A check box is only ever set to checked here, never cleared, and only when StringToBool
        // returns "1".
        if (CheckBox1 != null && FunctionClassObj.StringToBool(value) == "1")
        {
          CheckBox1.Checked = true;
        }
      }

      else if (controlType == "Date Time Picker")
      {
        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(columnName);

        if (TextBox1 != null)
        {
          if (value.Trim() == "")
          {
            TextBox1.Text = "";
          }
          else
          {
            // Uses the same first-ten-characters cut and day/month swap as GetTableFields.
            string date = value.ToString().Substring(0, 10);
            if (date.IndexOf(' ') > 0)
            {
              date = date.Substring(0, date.IndexOf(' '));
            }

            string[] dateTemp = new string[3];   //Changing date format yyyy-mm-dd to dd/mm/yyyy
            dateTemp = date.Split('/');
            // "3/14/2024" becomes "14/3/2024".
            TextBox1.Text = dateTemp[1] + "/" + dateTemp[0] + "/" + dateTemp[2];
          }
        }
      }
    }
  }

  protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
  {
    // Getting Campaign Id
    string campaignId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() + "' ");

    // No Campaign Assigned to the record
    if (string.IsNullOrEmpty(campaignId))
    {

      // Cell 1 holds the campaign name and cell 2 the master id, so the grid's column order must
      // match. With no campaign found, the first log of the master from any campaign is opened
      // under the page's current campaign.
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[2].Text.ToString() + "&LogId=" + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Log_Id FROM Process_" + lblProcessId.Text + "_Log WHERE Master_Id = '" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[2].Text.ToString() + "' "), true);
    }
    else
    {

      // With a campaign found, the page reopens under that campaign and the first log of that
      // master in that campaign.
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + campaignId + "&MasterId=" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[2].Text.ToString() + "&LogId=" + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Log_Id FROM Process_" + lblProcessId.Text + "_Log WHERE Master_Id = '" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[2].Text.ToString() + "' AND Campaign_Id = " + campaignId), true);
    }
  }

  protected void lnkShowCenterDetails_Click(object sender, EventArgs e)
  {
    // The placeholder value "0" set in Page_Load means no branch is selected, so no details window
    // opens.
    if (SANBranch_Master.SelectedValue != "0")
    {
      ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('../BranchDetail.aspx?BranchId=" + SANBranch_Master.SelectedValue + "','BranchDetails','height=400,width=500,resizable=yes')", true);
    }
  }

  protected void Dial1_Click(object sender, EventArgs e)
  {
    // Dialling writes the phone number to the agent's extension row; nothing happens when the
    // phone box is empty.
    if (!string.IsNullOrEmpty(Phone_No.Text)) //No Dialing If Phone No Null
    {
      // A new unique id in the "yyyyMMdd-HHmmss" format identifies this dial.
      lblUniqueId.Text = System.DateTime.Now.ToString("yyyyMMdd-HHmmss");

      // The number goes to the Admin_Extention_Master row whose Extention_No matches
      // ExtentionNo(), with Dial_Time cleared.
      FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + Phone_No.Text.Replace("'", "''") + "',Dial_Time = NULL,Unique_Id = '" + lblUniqueId.Text + "' WHERE Extention_No = '" + ExtentionNo() + "'");


      // Start and pick times are both set to now, in the session and in the labels.
      Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = System.DateTime.Now.ToString();
     
    }
  }

  protected void Dial_Click(object sender, EventArgs e)
  {
    try
    {
      Button btnDial = (Button)sender;

      // Removing the four-letter "Dial" prefix gives the field name of the phone text box in the
      // master section.
      TextBox1 = (TextBox)PlaceHolder_Master.FindControl(btnDial.ID.Substring(4));

      if (TextBox1 != null && FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
      {
        // Dashes are removed, so "98-765" is sent as "98765"; the number is not otherwise changed.
        string calledNo = TextBox1.Text.Replace("-","");
        // Uses whatever lblUniqueId currently holds, because this handler does not create a new
        // id.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + calledNo + "',Dial_Time = NULL,Unique_Id = '" + lblUniqueId.Text + "' WHERE Extention_No = '" + ExtentionNo() + "'");

        Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = System.DateTime.Now.ToString();

      }
    }
    catch (Exception ex)
    {
      ShowError.Visible = true;
      ErrorMessage.Text = ex.Message;
    }
  }

  /// <summary>
  /// Turns on the error panel and puts the text into ErrorMessage.
  /// </summary>
  public void DisplayError(string error)
  {
    ShowError.Visible = true;
    ErrorMessage.Text = error;
  }

  /// <summary>
  /// Overrides the base page's message display with the page's message panel and label.
  /// </summary>
  public override void DisplayMessage(string message)
  {
    ShowMessage.Visible = true;
    lblMessage.Text = message;
  }

  protected void btnAdd_Click(object sender, ImageClickEventArgs e)
  {
    // The rights labels hold text filled on first load by IsAuthenticatedUser and are parsed with
    // Convert.ToBoolean.
    if (Convert.ToBoolean(lblAddRight.Text))
    {
      // MasterId=0 reloads the page with an empty form for a new master record.
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&ProcessId=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=0", true);
    }
    else { DisplayError("Access Denied!!"); }
  }

  protected void imgBtnAddLog_Click(object sender, ImageClickEventArgs e)
  {
    if (Convert.ToBoolean(lblAddRight.Text))
    {
      // LogId=0 keeps the current master and clears the log part, so the next save inserts a new
      // log row.
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + Master_Id.Text + "&LogId=0", true);
    }
    else { DisplayError("Access Denied!!"); }
  }

  protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
  {
    // First ignores the stored position and takes the lowest SrNo in the campaign mapping table.
    queryMasterId = "SELECT TOP 1 Master_Id,SrNo FROM Process_" + lblProcessId.Text + "_Master JOIN Campaign_" + lblCampaignId.Text + "_Mapping Campaign_Mapping ON Process_" + lblProcessId.Text + "_Master.Master_Id = Campaign_Mapping.Customer_Id WHERE 1 = 1 " + BranchCondition();

    queryMasterId = queryMasterId + " AND Campaign_Mapping.Campaign_Id = " + lblCampaignId.Text + " ORDER BY SrNo";

    dtTemp = FunctionClassObj.GetData(queryMasterId);

    if (dtTemp.Rows.Count > 0)
    {
      Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
    }
  }

  protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
  {
    // Previous looks for the highest SrNo below Session["LastSrNo"]; from 41 it finds the nearest
    // lower number present.
    queryMasterId = "SELECT TOP 1 Master_Id,SrNo FROM Process_" + lblProcessId.Text + "_Master JOIN Campaign_" + lblCampaignId.Text + "_Mapping Campaign_Mapping ON Process_" + lblProcessId.Text + "_Master.Master_Id = Campaign_Mapping.Customer_Id WHERE 1 = 1 " + BranchCondition();

    queryMasterId = queryMasterId + " AND Campaign_Mapping.Campaign_Id = " + lblCampaignId.Text;
    if (Session["LastSrNo"] != null)
    {
      // The descending order is added only together with the position filter, inside this
      // condition.
      queryMasterId = queryMasterId + " AND SrNo < " + Session["LastSrNo"].ToString() + " ORDER BY SrNo DESC";
    }

    dtTemp = FunctionClassObj.GetData(queryMasterId);

    if (dtTemp.Rows.Count > 0)
    {
      Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
    }
  }

  protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
  {
    // Next mirrors the auto-pick in Page_Load: the lowest SrNo above the stored position, or the
    // lowest overall when none is stored.
    queryMasterId = "SELECT TOP 1 Process_" + lblProcessId.Text + "_Master.Master_Id,SrNo FROM Process_" + lblProcessId.Text + "_Master JOIN Campaign_" + lblCampaignId.Text + "_Mapping Campaign_Mapping ON Process_" + lblProcessId.Text + "_Master.Master_Id = Campaign_Mapping.Customer_Id WHERE 1 = 1 " + BranchCondition();

    queryMasterId = queryMasterId + " AND Campaign_Mapping.Campaign_Id = " + lblCampaignId.Text;
    if (Session["LastSrNo"] != null)
    {
      queryMasterId = queryMasterId + " AND SrNo > " + Session["LastSrNo"].ToString();
    }
    queryMasterId = queryMasterId + " ORDER BY SrNo";

    dtTemp = FunctionClassObj.GetData(queryMasterId);

    if (dtTemp.Rows.Count > 0)
    {
      Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
    }
  }

  protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
  {
    // Last takes the highest SrNo in the campaign mapping table.
    queryMasterId = "SELECT TOP 1 Master_Id,SrNo FROM Process_" + lblProcessId.Text + "_Master JOIN Campaign_" + lblCampaignId.Text + "_Mapping Campaign_Mapping ON Process_" + lblProcessId.Text + "_Master.Master_Id = Campaign_Mapping.Customer_Id WHERE 1 = 1 " + BranchCondition();

    queryMasterId = queryMasterId + " AND Campaign_Mapping.Campaign_Id = " + lblCampaignId.Text + " ORDER BY SrNo DESC";

    dtTemp = FunctionClassObj.GetData(queryMasterId);

    if (dtTemp.Rows.Count > 0)
    {
      Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
    }
  }

  /// <summary>
  /// Runs the whole save and turns any exception into an error message.
  /// </summary>
  protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
  {
    try
    {
      if (savemycall())
      {
        DisplayMessage("Record Saved Successfully!!");
      }
    }
    catch (Exception ex)
    {
      // Statements already run before the failure stay in the database; the message only reports
      // the error.
      DisplayError("Error Save " + ex.Message);
    }

  }

  // This code is for Sending SMS 
  protected void ImgBtnSMS_Click(object sender, ImageClickEventArgs e)
  {
    // The SMS window receives the process id and the current phone text in its query string.
    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('../SendSMS.aspx?ProcessId=" + lblProcessId.Text + "&PhoneNo=" + Phone_No.Text + "','SendSMS','height=400,width=350,resizable=yes')", true);
  }

  protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
  {
    // Deletion needs the delete right. Log rows go first, then the master row, then this
    // campaign's mapping rows, and the row counts of all three are combined into one message.
    if (Convert.ToBoolean(lblDelRight.Text))
    {
      int count;
      // ExecuteCommand's return value is shown as the number of deleted rows.
      count = FunctionClassObj.ExecuteCommand("DELETE Process_" + lblProcessId.Text + "_Log WHERE Master_Id = '" + Master_Id.Text + "'");
      lblMessage.Text = count.ToString() + " Record(s) deleted from Log.";
      count = FunctionClassObj.ExecuteCommand("DELETE Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + Master_Id.Text + "'");
      lblMessage.Text = lblMessage.Text + count.ToString() + " Record(s) deleted from Master.";
      count = FunctionClassObj.ExecuteCommand("DELETE Campaign_" + lblCampaignId.Text + "_Mapping WHERE Customer_Id = '" + Master_Id.Text + "'");
      lblMessage.Text = lblMessage.Text + count.ToString() + " Record(s) deleted from Campaign.";
      ShowMessage.Visible = true;
    }
    else { DisplayError("Access Denied!!"); }
  }

  protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
  {
    if (FunctionClassObj.StringToInt(Master_Id.Text) == 0)
    {
      // With no master loaded, Cancel goes to the customer at the stored SrNo position in the
      // campaign mapping table.
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + lblCampaignId.Text + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToDecimal(Convert.ToString(Session["LastSrNo"]))));
    }
    else if (FunctionClassObj.StringToInt(Master_Id.Text) > 0)
    {
      // With a master loaded, Cancel reloads it and drops unsaved edits.
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&Processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + Master_Id.Text);
    }

  }
 

  protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
  {
  }

  protected void Open_Click(object sender, EventArgs e)
  {
    try
    {
      Button btnDial = (Button)sender;

      // Removing the four-letter "Open" prefix gives the field name of the hyperlink text box.
      TextBox1 = (TextBox)PlaceHolder_Master.FindControl(btnDial.ID.Substring(4));

      if (TextBox1 != null)
      {
        // An empty box opens nothing; otherwise the text is JavaScript-string-encoded and opened
        // in a new window.
        if (TextBox1.Text == "") { }
        else
        {
          //Open Site in new window
          ScriptManager.RegisterClientScriptBlock(this, GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }

      }
    }
    catch (Exception ex)
    {
      ShowError.Visible = true;
      ErrorMessage.Text = ex.Message;
    }
  }
  protected void ImgBtnSearch_Click(object sender, ImageClickEventArgs e)
  {

  }
  protected void Input_Name_SelectedIndexChanged(object sender, EventArgs e)
  {
    // Index 0 is the placeholder and is ignored; any real input reloads the page with its process
    // and the lowest active campaign of that process.
    if (Input_Name.SelectedIndex > 0) //If not first time
    {
      string ProcessId = FunctionClassObj.ExecuteScalarString("SELECT Process_Id FROM Input_Master WHERE Input_Id = " + Input_Name.SelectedValue);
      Response.Redirect("ProcessInputEntry.aspx?InputId=" + Input_Name.SelectedValue + "&ProcessId=" + ProcessId + "&CampaignId=" + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Campaign_Id FROM Campaign_Master WHERE Process_Id = " + ProcessId + " and status = 1 ORDER BY Campaign_Id") + "&MasterId=0");
    }
  }

  protected void lnkAttachements_Click(object sender, EventArgs e)
  {

    // The attachments window gets the process and master ids of the current record.
    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('../Attachements.aspx?ProcessId=" + lblProcessId.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
  }

  protected void ImgBtnEMail_Click(object sender, ImageClickEventArgs e)
  {
    //Load Data From ViewState for getting data from table
    if (this.ViewState["dtProcessMaster"] != null)
    {
      dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
    }
    else
    {
      // The fallback reads only fields with Agent_Visible = 1, unlike the other fallbacks in the
      // page.
      dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblProcessId.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
    }

    string Email = string.Empty;
    foreach (DataRow dr in dtProcessMaster.Rows)
    {
      // Fields whose Field_Type is "email", in any letter case, supply the addresses.
      if (dr["Field_Type"].ToString().ToLower() == "email")
      {
        TextBox1 = (TextBox)Page.FindControl(dr["Field_Name"].ToString());

        if (TextBox1 != null)
        {
          // The addresses are joined with commas in metadata order, skipping fields whose control
          // is not found.
          if (string.IsNullOrEmpty(Email))
          {
            Email = TextBox1.Text;
          }
          else
          {
            Email = Email + "," + TextBox1.Text;
          }
        }
      }
    }

    // The joined list is URL-encoded for the query string, then JavaScript-string-encoded for the
    // window.open literal.
    string url = "window.open('EMail.aspx?ProcessId=" + lblProcessId.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Email)) + "','SendEmail','height=500,width=700,resizable=yes')";
    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script12345", url, true);
  }
}
