/*
 * Runs a ticket detail page. On the first request it rebuilds a missing login from session
 * credentials, loads the ticket header into labels, binds the category and action lists and shows
 * the conversation log. On every request it rebuilds a read-only panel of customer fields from the
 * process linked to the ticket's queue. getTicketDetails fills the labels and sets the lock
 * button; getTicketAction reads those labels, the session login and its subordinates to lock,
 * unlock or pick the MultiView1 view for an action. ButtonSubmit_Click writes the chosen action to
 * TMS_Ticket_Master, the ticket log and TMS_Conversation_Master, then redirects; Session carries
 * the login, queue list and pending attachments between requests.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.Mail;
using System.IO;

/// <summary>
/// Session["iLoginId"], Session["sLoginName"] and Session["sAgentAccountId"] are read with
/// ToString() in most handlers, and only the first-request branch of Page_Load can fill them, so
/// every postback handler assumes they are already set.
/// </summary>
public class TMS_ViewTicket : System.Web.UI.Page, IRequiresSessionState
{
    protected HtmlHead Head;
    protected ScriptManager ScriptManager1;
    protected Image Company_Logo;
    protected Image Image1;
    protected LoginName LoginName1;
    protected Label lblSoftwareVersion;
    protected HyperLink HyperLink2;
    protected HyperLink HyperLink1NewTicket;
    protected HyperLink Report;
    protected HyperLink HyperLink3;
    protected LoginStatus LoginStatus2;
    protected LinkButton LinkButton1;
    protected Label Label1;
    /// <summary>
    /// Checked mirrors the ticket's isAssigned column through SelectValue in getTicketDetails; the
    /// lock path of getTicketAction reads it to decide whether the locking login must also be
    /// assigned.
    /// </summary>
    protected CheckBox isAssigned;
    protected Label Label2;
    protected Label Label3;
    /// <summary>
    /// Mirrors the isChecked (lock) column; getTicketDetails and getTicketAction each declare a
    /// local bool with the same name, which is why both reach this control through this.isLocked.
    /// </summary>
    protected CheckBox isLocked;
    protected Label Ticket_Age;
    /// <summary>
    /// Holds the plain numeric ticket id parsed from the query string, not the prefixed id the
    /// detail query returns; many statements concatenate it directly into SQL, so it has to stay a
    /// bare integer.
    /// </summary>
    protected Label Ticket_Id;
    protected Label Ticket_From;
    /// <summary>
    /// Login name of the assignee, or empty; permission checks compare it with
    /// Session["sLoginName"] after lower-casing both sides.
    /// </summary>
    protected Label Assigned_To;
    /// <summary>
    /// Image and tooltip announce the next step (Unlock.gif offers locking, Lock.gif offers
    /// unlocking); getTicketDetails hides the button when the login may do neither.
    /// </summary>
    protected ImageButton imgBtnLockUnlock;
    protected Label Ticket_Status;
    protected Label Ticket_Priority;
    protected Label Ticket_Queue;
    /// <summary>
    /// Login name of the lock holder; empty means the ticket is not locked and also turns on the
    /// manager flag in the subordinate loops.
    /// </summary>
    protected Label Locked_By;
    protected Label Start_By;
    protected Label Updated_By;
    protected Label Assigned_By;
    protected Label Locked_On;
    protected Label Start_Date;
    protected Label Updated_On;
    protected Label Assigned_On;
    protected Label lblAction;
    /// <summary>
    /// Holds action names as both value and text, so the selected value is the literal string
    /// compared in getTicketAction and ButtonSubmit_Click; renaming an action row changes which
    /// branch runs.
    /// </summary>
    protected DropDownList Ticket_Action;
    protected Label Phone_No0;
    protected DropDownList Ticket_Category;
    protected DropDownList Ticket_SUB_Category;
    /// <summary>
    /// Customer key from the ticket row; Page_Load matches it against Master_Id of the process
    /// table, and the SMS, call and email forms use it to query the address book.
    /// </summary>
    protected Label Customer_Id;
    protected Label Phone_No;
    /// <summary>
    /// Receives the single table built by GetTableFields; it is cleared when the ticket's queue has
    /// no process.
    /// </summary>
    protected PlaceHolder PlaceHolder_Master;
    protected Label Ticket_Subject;
    protected Literal Ticket_Body_Text;
    protected Panel Panel3;
    /// <summary>
    /// On postbacks Page_Load reads this label before getTicketDetails runs, so the process panel
    /// is rebuilt from the queue id rendered in the previous response.
    /// </summary>
    protected Label Queue_Id;
    /// <summary>
    /// Current status id as text; getTicketAction compares it with the ids of final statuses and
    /// ButtonSubmit_Click overwrites it when a form changes the status, so later rows in the same
    /// request carry the new value.
    /// </summary>
    protected Label Status_Id;
    /// <summary>
    /// Current priority id as text, updated the same way as Status_Id when a form changes the
    /// priority.
    /// </summary>
    protected Label Priority_Id;
    /// <summary>
    /// Sender address of the ticket with any display name and angle brackets removed; the email
    /// form offers it as a recipient when the ticket has no customer.
    /// </summary>
    protected Label From_EmailId;
    /// <summary>
    /// Process linked to the ticket's queue; 0 means the page shows no dynamic fields.
    /// </summary>
    protected Label Process_Id;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected Label lblMessage;
    protected HtmlGenericControl ShowMessage;
    protected Label Action_Name;
    protected DropDownList New_Queue_Id;
    protected CompareValidator CompareValidator2;
    protected TextBox QSubject;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected TextBox QText;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected DropDownList QNew_Status_Id;
    protected DropDownList QNew_Priority_Id;
    protected Button Button1_Submit;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected View View1;
    protected DropDownList PNew_Priority_Id;
    protected CompareValidator CompareValidator5;
    protected TextBox PSubject;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected TextBox PText;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected DropDownList PNew_Status_Id;
    protected Button Button2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender6;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender7;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender8;
    protected View View2;
    protected DropDownList SNew_Status_Id;
    protected Label lblPendingStatus;
    /// <summary>
    /// Filled with the stored follow-up date formatted by CONVERT style 103 (dd/mm/yyyy); Update
    /// Status requires it when the new status is typed 'Non Final Status'.
    /// </summary>
    protected TextBox FollowUpDate;
    protected AjaxControlToolkit.CalendarExtender FollowUpDate_CalendarExtender;
    protected CompareValidator CompareValidator9;
    protected TextBox SSubject;
    protected RequiredFieldValidator RequiredFieldValidator5;
    protected TextBox SText;
    protected RequiredFieldValidator RequiredFieldValidator6;
    protected DropDownList SNew_Priority_Id;
    protected Button Button3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender11;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender12;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender13;
    protected View View3;
    protected DropDownList ATAgent_Name;
    protected CompareValidator CompareValidator6;
    protected TextBox ATSubject;
    protected RequiredFieldValidator RequiredFieldValidator7;
    protected TextBox ATText;
    protected RequiredFieldValidator RequiredFieldValidator8;
    protected Button Button4;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender10;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender15;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender16;
    protected View View4;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender24;
    protected DropDownList Email_From;
    protected DropDownList Email_To;
    protected CompareValidator CompareValidator14;
    protected TextBox Email_Bcc;
    protected TextBox Email_Cc;
    protected DropDownList EmailTemplate_Id;
    protected TextBox EmailSubject;
    protected RequiredFieldValidator RequiredFieldValidator11;
    /// <summary>
    /// Its Content is the email body; ##Remarks## inside it is a placeholder that the send code
    /// replaces.
    /// </summary>
    protected AjaxControlToolkit.HTMLEditor.Editor Editor1;
    /// <summary>
    /// Shows the pending attachment table kept in Session["dtEmailAttachment"].
    /// </summary>
    protected GridView gvEmailAttachment;
    protected TextBox Attachement_Desc;
    protected FileUpload FileUpload1;
    protected Button btnUploadAttachment;
    protected DropDownList EmailNew_Status_Id;
    protected DropDownList EmailNew_Priority_Id;
    protected Button Button9;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender25;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender26;
    protected View View5;
    protected DropDownList SMSPhone_No;
    protected CompareValidator CompareValidator7;
    protected DropDownList SMSTemplate_Id;
    protected TextBox SMSSubject;
    protected RequiredFieldValidator RequiredFieldValidator9;
    protected TextBox SMSText;
    protected RequiredFieldValidator RequiredFieldValidator10;
    protected DropDownList SMSNew_Status_Id;
    protected DropDownList SMSNew_Priority_Id;
    protected Button Button8;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender19;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender20;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender21;
    protected View View6;
    protected DropDownList Phone_Call_Type;
    protected CompareValidator CompareValidator1;
    protected DropDownList DialPhone_No;
    protected Button BtnDial;
    protected CompareValidator CompareValidator10;
    protected TextBox DialSubject;
    protected RequiredFieldValidator RequiredFieldValidator13;
    protected TextBox DialText;
    protected RequiredFieldValidator RequiredFieldValidator14;
    protected DropDownList DialNew_Status_Id;
    protected DropDownList DialNew_Priority_Id;
    protected Button Button7;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender29;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender30;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender31;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender33;
    protected View View7;
    protected DropDownList InternalNote_To;
    protected TextBox INSubject;
    protected RequiredFieldValidator RequiredFieldValidator15;
    protected TextBox INText;
    protected RequiredFieldValidator RequiredFieldValidator16;
    protected Button Button6;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender34;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender35;
    protected View View8;
    protected DropDownList CStatus_Id;
    protected CompareValidator CompareValidator25;
    protected TextBox CSubject;
    protected RequiredFieldValidator RequiredFieldValidator17;
    protected TextBox CText;
    protected RequiredFieldValidator RequiredFieldValidator18;
    protected Button Button5;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender39;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender40;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender41;
    protected View View9;
    protected GridView gvTicketHistory;
    protected Panel Panel1;
    protected View View10;
    protected DataList TicketDetails;
    protected Panel Panel2;
    protected View View11;
    protected DropDownList Reopen_Agent_Name;
    protected DropDownList Reopen_Ticket_Priority;
    protected RequiredFieldValidator RequiredFieldValidator19;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender5;
    protected TextBox Reopen_Remarks;
    protected RequiredFieldValidator RequiredFieldValidator20;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender9;
    protected Button Button11;
    protected View View12;
    /// <summary>
    /// View indexes set by getTicketAction: 0 queue, 1 priority, 2 status, 3 assignment, 4 email, 5
    /// SMS, 6 phone call, 7 internal note, 8 close, 9 history, 10 conversation log, 11 reopen.
    /// </summary>
    protected MultiView MultiView1;
    protected UpdatePanel UpdatePanel2;
    protected HyperLink HyperLink4;
    protected HtmlForm form1;

    /// <summary>
    /// One helper instance per request; every query, command, log entry and drop-down binding on
    /// this page goes through it.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// These fields are reused as "the control currently being built" by GetTableFields, so after
    /// the build each refers to the last control of its kind, and
    /// DropDownList1_SelectedIndexChanged repoints DropDownList1 at the drop-down it refills.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    public DataTable dtProcess;
    /// <summary>
    /// Field definitions of the current process (Show_In_TMS = 1, ordered by Order_No); Page_Load
    /// reloads them on every request and passes them to GetTableFields.
    /// </summary>
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    /// <summary>
    /// Row of the per-process table for this customer; GetTableFields reads Rows[0] for field
    /// values, so Page_Load must assign it before calling GetTableFields.
    /// </summary>
    public DataTable dtProcessMaster_Act;
    /// <summary>
    /// Page_Load sets this to a new empty table before GetTableFields runs, so on this page the
    /// branches that read it find no rows and fall back to other values.
    /// </summary>
    public DataTable dtProcessLogTemp;
    public DataTable dtProgressivedialing;
    public DataTable dtProcessMasterUnique;
    public DataTable dtCampaignMapping;
    public DataTable dtEditCalllog;

    /// <summary>
    /// Current iframe element while an I-Frame field is built.
    /// </summary>
    private HtmlGenericControl myFrame;
    /// <summary>
    /// Current Label while a Label field is built.
    /// </summary>
    Label LabelSAN;
    HyperLink HyperLink1;

    /// <summary>
    /// Scratch table shared by several handlers: conversation rows while TicketDetails binds
    /// (TicketDetails_ItemCreated reads it by item index during DataBind), the attachment table
    /// during upload, delete and send, and other query results. Reassigning it between setting
    /// TicketDetails.DataSource and DataBind would make the colouring read the wrong rows.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Queue row with close-ticket templates and default account, filled by CloseTicketSMSEmail and
    /// read from Rows[0].
    /// </summary>
    DataTable dtMain = new DataTable();

    #region "Page Load"

    /// <summary>
    /// Default queue of the login; only the first-request login-recovery branch sets it, so in
    /// every other request it keeps the int default of 0.
    /// </summary>
    private int Queueid;

    /// <summary>
    /// Order matters here: on the first request getTicketDetails fills Queue_Id and Customer_Id
    /// before the process lookup at the end reads them; on postbacks those labels keep the values
    /// from the previous response.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Both banners are hidden first, so a message appears only when a later step of this same
        // request calls DisplayMessage or DisplayError.
        ShowError.Visible = ShowMessage.Visible = false;

        if (!IsPostBack)
        {
            // With neither a login nor a ticket id there is nothing to recover, so the user goes
            // to the login page.
            if (Session["iLoginId"] == null && Request.QueryString["TicketId"] == null)
            {
                Response.Redirect("~/TMS/TMSLogin.aspx");
            }
            else if (Session["iLoginId"] == null)
            {
                // A ticket link opened without Session["iLoginId"] tries to rebuild the login from
                // Agent_Name and Agent_Pwd in session; single quotes are doubled so the values
                // stay inside their SQL string literals.
                DataTable dtLogin = FunciotnClassObj.GetData("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "' AND Login_Password = '" + Convert.ToString(Session["Agent_Pwd"]).Replace("'", "''") + "'");
                // Response.Redirect(string) ends the response, so the block below runs only when
                // an active login matched.
                if (dtLogin.Rows.Count == 0)
                {
                    Response.Redirect("~/TMS/TMSLogin.aspx");
                }
                if (dtLogin.Rows.Count > 0)
                {
                    // Copies the login row into the session keys the whole page reads;
                    // sAgentAccountId receives the Email_Id column, which later queries join to
                    // Account_Id in TMS_Email_Accounts.
                    Session["iLoginId"] = dtLogin.Rows[0]["Login_Id"].ToString();
                    Session["sAgentAccountId"] = dtLogin.Rows[0]["Email_Id"].ToString();
                    Session["sLoginName"] = dtLogin.Rows[0]["Login_Name"].ToString();
                    Session["iRecordsPerPage"] = dtLogin.Rows[0]["Records_Per_Page"].ToString();
                    Session["iRefreshInterval"] = dtLogin.Rows[0]["Refresh_Interval"].ToString();

                    // The list starts with 0 so the IN (...) clauses built from it are never
                    // empty; an agent with view rights on queues 3 and 5 ends up with "0,3,5".
                    string sQueueId = "0";

                    dtLogin = FunciotnClassObj.GetData("SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dtLogin.Rows[0]["Login_Id"].ToString());

                    for (int i = 0; i < dtLogin.Rows.Count; i++)
                    {
                        sQueueId = sQueueId + "," + dtLogin.Rows[i]["Queue_Id"];
                    }

                    Session["sQueueId"] = sQueueId;

                    // Default_Account of the login is not involved here; Default_Queue is fetched
                    // only in this branch and used by the category query below.
                    Queueid = FunciotnClassObj.StringToInt(FunciotnClassObj.ExecuteScalarString("select Default_Queue from TMS_Login_Master where Login_Id=" + Session["iLoginId"]));

                }
                
            }

            // Categories are those mapped in TMS_Email_Category to the default queue or to any
            // queue in Session["sQueueId"]; when Queueid is 0 it adds nothing beyond the leading 0
            // already in the list.
            FunciotnClassObj.BindDropDown(ref Ticket_Category, "SELECT ticketmaster.TMS_Category_id,ticketmaster.TMS_Category_Name from TMS_Ticket_Category_Master ticketmaster join TMS_Email_Category emailcategory on ticketmaster.TMS_Category_Id=emailcategory.TMS_Category_id where emailcategory.Queue_id=" + Queueid + " or emailcategory.Queue_Id IN(" + Session["sQueueId"] + ") ");
            
            // Only actions this login has Action_View rights for are offered; Action_Name serves
            // as both value and text.
            FunciotnClassObj.BindDropDown(ref Ticket_Action, "select Action_Name,Action_Name from Tms_action_master t1 join tms_action_Rights t2 on t1.Action_id=t2.Action_id where (t2.Agent_id=" + Session["iLoginId"] + " and Action_View=1)");
            
            // The SW_Modules value passes through EncryptString and then StringToInt before the
            // comparison; below 2 the page registers client script that closes the browser window.
            if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }

            if (Request.QueryString["TicketId"] != null)
            {
                // Reparsing the query-string value through StringToInt keeps the label numeric;
                // getTicketDetails must run before getTicketAction because the latter reads the
                // labels the former fills.
                Ticket_Id.Text = FunciotnClassObj.StringToInt(Request.QueryString["TicketId"].ToString()).ToString();
                getTicketDetails();
                getTicketAction("Conversation Log");
            }
            else
            {
                // A logged-in user without a ticket id is sent to Default.aspx; Redirect ends the
                // response, so the footer lines below are not reached.
                Response.Redirect("Default.aspx");
            }

            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            HyperLink4.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
            HyperLink4.Text = "Developed By " + FunciotnClassObj.DevelopedBy();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");


            // The title joins the software version, the developer text and Company_Name from
            // Company_Setup.
            this.Title = FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }

        // Runs on every request, postbacks included: the queue's Process_Id decides whether the
        // dynamic customer panel is built.
        Process_Id.Text = FunciotnClassObj.ExecuteScalarString("SELECT Process_Id FROM TMS_Queue_Master WHERE Queue_Id = " + FunciotnClassObj.StringToInt(Queue_Id.Text));

        // A queue without a process (0) gets an empty placeholder and no dynamic controls.
        if (FunciotnClassObj.StringToInt(Process_Id.Text) == 0)
        {
            PlaceHolder_Master.Controls.Clear();
        }
        else
        {
            // A copy is also kept in ViewState under "dtProcessMaster", but the table is
            // re-queried here on every request.
            this.ViewState["dtProcessMaster"] = dtProcessMaster = FunciotnClassObj.GetData("SELECT * FROM Process_Master WHERE Show_In_TMS = 1 AND Pid = " + FunciotnClassObj.StringToInt(Process_Id.Text) + " ORDER BY Order_No");
            if (dtProcessMaster.Rows.Count > 0)
            {
                // The process id becomes part of the table name, so process 4 reads
                // Process_4_Master; the row is matched on Master_Id against Customer_Id.
                dtProcessMaster_Act = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Process_Id.Text) + "_Master WHERE Master_Id = '" + FunciotnClassObj.StringToInt(Customer_Id.Text) + "'");
                if (dtProcessMaster_Act.Rows.Count > 0)
                {
                    // The Phone_No label shows the number stored in the process row, separate from
                    // Phone_No0, which shows the ticket's own number.
                    Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
                }
                // GetTableFields is then called with table type Master, the process's
                // No_Of_Master_Column as the column count, no call-status column and the process
                // Font_Size; rebuilding on every request lets the dynamically added controls exist
                // again when a postback arrives.
                dtProcessLogTemp = new DataTable();

                // Call master Table fields func 
                GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster,
                    "Master", FunciotnClassObj.ExecuteScalar("SELECT No_Of_Master_Column FROM Process WHERE Pid=" + Process_Id.Text), false,
                    FunciotnClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE Pid=" + Process_Id.Text));


            }

        }

        // The upload button is registered for a full postback because a FileUpload does not send
        // its file during a partial UpdatePanel postback.
        ScriptManager1.RegisterPostBackControl(this.btnUploadAttachment);
    }
    #endregion

    /// <summary>
    /// Refills a dependent process field when a source drop-down changes. The source's ToolTip
    /// holds the table type written by GetTableFields ("Master"), so its definition row is read
    /// from Process_Master by Pid and Field_Name. The source's Java_Script value holds
    /// "targetId#queryTemplate", and the target's Combo_Value supplies static parent-child options.
    /// </summary>
    private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
    {

        DropDownList ddlSource = (DropDownList)sender;

        // By_Other_DB comes back as text: empty stops the handler, otherwise it must parse as
        // "True" or "False" in Convert.ToBoolean below.
        string sByOtherDB = FunciotnClassObj.ExecuteScalarString(
            "Select By_Other_DB FROM Process_" + ddlSource.ToolTip.ToString() + " Where Pid = '" + Process_Id.Text + "' AND Field_Name = '" + ddlSource.ID + "'");

        FunciotnClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + ddlSource.ToolTip.ToString() + " WHERE Pid = '" + Process_Id.Text + "' AND Field_Name = '" + ddlSource.ID + "'");

        string sJavaScript = FunciotnClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + ddlSource.ToolTip.ToString() + " WHERE Pid = '" + Process_Id.Text + "' AND Field_Name = '" + ddlSource.ID + "'");

        // For a Java_Script value "Target#SELECT Name FROM T WHERE K=[Condition]", sMapping[0] is
        // "Target" and sMapping[1] is the query template.
        string[] sMapping = sJavaScript.Split(new char[] { '#' });

        // Combo_Value is read for the target field, not the source; only the static branch below
        // uses it.
        string sComboValue = FunciotnClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + ddlSource.ToolTip.ToString() + " WHERE Pid = '" + Process_Id.Text + "' AND Field_Name = '" + sMapping[0].ToString() + "'");

        // An empty By_Other_DB ends the handler before any target is touched.
        if (sByOtherDB == "")
        {
            return;
        }

        string sTargetId = sMapping[0].ToString();
        // The type is compared by its full name, so only an exact TextBox takes this branch; every
        // other control is treated as a DropDownList.
        string sTargetType = this.Page.FindControl(sTargetId).GetType().ToString();

        if (sTargetType == "System.Web.UI.WebControls.TextBox")
        {
            TextBox textBox = (TextBox)this.Page.FindControl(sTargetId);

            if (textBox != null)
            {
                // [Condition] becomes the quoted selected value and doubled quotes are then
                // collapsed, so a template that already quoted the token still yields single
                // quotes: with selection 7, "WHERE K=[Condition]" and "WHERE K='[Condition]'" both
                // become "WHERE K='7'".
                string sQuery = sMapping[1].ToString().Replace("[Condition]", "'" + ddlSource.SelectedValue + "'").Replace("''", "'");

                if (sQuery.Contains("@@"))
                {
                    // Each @@Id@@ token names another control on the page; the lazy pattern takes
                    // the shortest run, so "@@A@@ and @@B@@" gives two matches. Text boxes
                    // contribute their text and drop-downs the text of their selected item, each
                    // wrapped in quotes.
                    MatchCollection mcControls = Regex.Matches(sQuery, "@@.*?.@@");

                    foreach (Match match in mcControls)
                    {
                        string sControlId = match.Value.Replace("@@", "");

                        if (this.Page.FindControl(sControlId).GetType().ToString() == "System.Web.UI.WebControls.TextBox")
                        {
                            TextBox textBoxValue = (TextBox)this.Page.FindControl(sControlId);
                            if (textBoxValue != null)
                            {
                                sQuery = sQuery.Replace(match.Value, "'" + textBoxValue.Text + "'");
                            }
                        }
                        else
                        {
                            DropDownList dropDownValue = (DropDownList)this.Page.FindControl(sControlId);
                            sQuery = sQuery.Replace(match.Value, "'" + dropDownValue.SelectedItem.Text + "'");
                        }
                    }
                }

                // The single scalar result becomes the target's text and the handler stops.
                textBox.Text = FunciotnClassObj.ExecuteScalarString(sQuery);
                return;
            }
        }
        else
        {
            // A drop-down target is looked up inside PlaceHolder_Master, where GetTableFields
            // added the generated fields.
            DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(sMapping[0].ToString());

            // By_Other_DB false: options come from Combo_Value written as comma-separated
            // parent-child pairs. With Combo_Value "A-One,A-Two,B-Three" and selection "a", the
            // target is refilled with --Select--, One and Two; parents are matched ignoring case
            // and surrounding spaces.
            if (!Convert.ToBoolean(sByOtherDB))
            {
                string[] sItems = sComboValue.Split(new char[] { ',' });

                // Every old item is removed first so options from an earlier selection do not
                // remain.
                while (DropDownList1.Items.Count > 0)
                {
                    DropDownList1.Items.RemoveAt(0);
                }

                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = "";

                foreach (string sItem in sItems)
                {
                    string[] sParts = sItem.Split(new char[] { '-' });
                    if (sParts[0].ToLower().Trim() == ddlSource.SelectedValue.ToLower().Trim())
                    {
                        DropDownList1.Items.Add(sParts[1].Trim());
                    }
                }
                return;
            }

            // By_Other_DB true and a real selection (index above 0): the target's previous value
            // is kept as the value of its --Select-- entry, and AppendDataBoundItems keeps that
            // entry ahead of the bound rows.
            if (ddlSource.SelectedIndex != 0)
            {
                string sSelectedValue = DropDownList1.SelectedValue;
                DropDownList1.Items.Clear();
                DropDownList1.AppendDataBoundItems = true;
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = sSelectedValue;

                // Same [Condition] and @@Id@@ substitution as in the text-box branch.
                string sQuery = sMapping[1].ToString().Replace("[Condition]", "'" + ddlSource.SelectedValue + "'").Replace("''", "'");

                if (sQuery.Contains("@@"))
                {
                    MatchCollection mcControls = Regex.Matches(sQuery, "@@.*?.@@");

                    foreach (Match match in mcControls)
                    {
                        string sControlId = match.Value.Replace("@@", "");

                        if (this.Page.FindControl(sControlId).GetType().ToString() == "System.Web.UI.WebControls.TextBox")
                        {
                            TextBox textBoxValue = (TextBox)this.Page.FindControl(sControlId);
                            if (textBoxValue != null)
                            {
                                sQuery = sQuery.Replace(match.Value, "'" + textBoxValue.Text + "'");
                            }
                        }
                        else
                        {
                            DropDownList dropDownValue = (DropDownList)this.Page.FindControl(sControlId);
                            sQuery = sQuery.Replace(match.Value, "'" + dropDownValue.SelectedItem.Text + "'");
                        }
                    }
                }

                // The query's first column becomes the item value and the second the text, so it
                // must return at least two columns; a failing DataBind is ignored and leaves only
                // the --Select-- entry.
                DataTable dtItems = FunciotnClassObj.GetData(sQuery);
                DropDownList1.DataSource = dtItems;
                DropDownList1.DataTextField = dtItems.Columns[1].ToString();
                DropDownList1.DataValueField = dtItems.Columns[0].ToString();
                try
                {
                    DropDownList1.DataBind();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Choosing the first item of the source resets the target to a single --Select--
                // entry with an empty value.
                DropDownList1.Items.Clear();
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = "";
            }
        }
    }

    /// <summary>
    /// The action view is chosen before the labels are refreshed, so the permission check uses the
    /// values rendered in the previous response; getTicketDetails then reloads them from the
    /// database.
    /// </summary>
    protected void Ticket_Action_SelectedIndexChanged(object sender, EventArgs e)
    {
        getTicketAction(Ticket_Action.SelectedValue);
        getTicketDetails();
    }

    /// <summary>
    /// Loads one ticket with user, status, priority and queue names resolved through left joins,
    /// copies its columns into labels and drop-downs, then decides from the lock holder, assignee
    /// and subordinates whether the lock button and action list are shown. Each call also stamps
    /// Read_Date, including the refresh after every action and lock toggle.
    /// </summary>
    public void getTicketDetails()
    {
        FunciotnClassObj.ExecuteCommand("Update TMS_Ticket_Master SET Read_Date=GETDATE() WHERE Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text));
        // Dates come back as text: style 103 gives dd/mm/yyyy for FollowUpDate and style 100 the
        // "mon dd yyyy hh:miAM" form for the audit columns. Category_Name and SUB_CATEGORY_NAME
        // hold ids, as ButtonSubmit_Click writes them, and are matched against drop-down values.
        DataTable dtTicket = FunciotnClassObj.GetData("SELECT CONVERT(VARCHAR,FollowUpDate,103) FollowUpDate,Ticket_Prefix + '' + Convert(Varchar,Ticket_Id) + '' + Ticket_Suffix Ticket_Id,Customer_Id,Phone_No,TMS_Ticket_Master.Category_Name,TMS_Ticket_Master.Queue_Id,TMS_Ticket_Master.Status_Id,Status_Name Ticket_Status,TMS_Ticket_Master.Priority_Id,Priority_Name Ticket_Priority,Queue_Name Ticket_Queue,CreatedBy.Login_Name Created_By,Convert(Varchar,[Start_Date],100) [Start_Date],isAssigned,AssignedTo.Login_Name Assigned_To,Convert(Varchar,Assigned_On,100) Assigned_On,AssignedBy.Login_Name Assigned_By,isChecked,LockedBy.Login_Name Locked_By,Convert(Varchar,Checked_On,100) Locked_On,UpdatedBy.Login_Name Last_Updated_By,Convert(Varchar,Last_Updated_On,100) Last_Updated_On,[FROM] From_EmailId,[FROM] + '(' + Start_Mode + ')' AS Ticket_From,[Subject],Body_Text,SUB_CATEGORY_NAME FROM TMS_Ticket_Master LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id LEFT JOIN TMS_Login_Master AssignedTo ON AssignedTo.Login_Id = TMS_Ticket_Master.Assigned_To LEFT JOIN TMS_Login_Master CreatedBy ON CreatedBy.Login_Id = TMS_Ticket_Master.Login_Id LEFT JOIN TMS_Login_Master AssignedBy ON AssignedBy.Login_Id = TMS_Ticket_Master.Assigned_By LEFT JOIN TMS_Login_Master LockedBy ON LockedBy.Login_Id = TMS_Ticket_Master.Checked_By LEFT JOIN TMS_Login_Master UpdatedBy ON UpdatedBy.Login_Id = TMS_Ticket_Master.Last_Updated_By WHERE Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text));

        if (dtTicket.Rows.Count > 0)
        {

            // The category has to be selected here, before the sub-category list is bound from it
            // further down.
            FunciotnClassObj.SelectValue(ref Ticket_Category, dtTicket.Rows[0]["Category_Name"].ToString());
            Phone_No0.Text = dtTicket.Rows[0]["Phone_No"].ToString();
            Customer_Id.Text = dtTicket.Rows[0]["Customer_Id"].ToString();
            Ticket_From.Text = dtTicket.Rows[0]["Ticket_From"].ToString();
            // A sender written as "Name <addr>" keeps only the text after the first '<' with '>'
            // removed, giving "addr"; a bare address is copied unchanged.
            if (dtTicket.Rows[0]["From_EmailId"].ToString().Contains("<"))
            {
                From_EmailId.Text = dtTicket.Rows[0]["From_EmailId"].ToString().Substring(dtTicket.Rows[0]["From_EmailId"].ToString().IndexOf("<") + 1).Replace(">", "");
            }
            else
            {
                From_EmailId.Text = dtTicket.Rows[0]["From_EmailId"].ToString();
            }
            Status_Id.Text = dtTicket.Rows[0]["Status_Id"].ToString();
            Ticket_Status.Text = dtTicket.Rows[0]["Ticket_Status"].ToString();
            Priority_Id.Text = dtTicket.Rows[0]["Priority_Id"].ToString();
            Ticket_Priority.Text = dtTicket.Rows[0]["Ticket_Priority"].ToString();
            Queue_Id.Text = dtTicket.Rows[0]["Queue_Id"].ToString();
            Ticket_Queue.Text = dtTicket.Rows[0]["Ticket_Queue"].ToString();
            Start_By.Text = dtTicket.Rows[0]["Created_By"].ToString();
            Start_Date.Text = dtTicket.Rows[0]["Start_Date"].ToString();
            Assigned_To.Text = dtTicket.Rows[0]["Assigned_To"].ToString();
            Assigned_On.Text = dtTicket.Rows[0]["Assigned_On"].ToString();
            Assigned_By.Text = dtTicket.Rows[0]["Assigned_By"].ToString();
            Locked_By.Text = dtTicket.Rows[0]["Locked_By"].ToString();
            Locked_On.Text = dtTicket.Rows[0]["Locked_On"].ToString();
            Updated_By.Text = dtTicket.Rows[0]["Last_Updated_By"].ToString();
            Updated_On.Text = dtTicket.Rows[0]["Last_Updated_On"].ToString();
            Ticket_Subject.Text = dtTicket.Rows[0]["Subject"].ToString(); ;
            // The stored body is HTML-decoded and then passed through FullEmail.SafeHtml before it
            // goes into the Literal, which writes its text without encoding.
            Ticket_Body_Text.Text =FullEmail.SafeHtml(Server.HtmlDecode(dtTicket.Rows[0]["Body_Text"].ToString()));

            // The isChecked and isAssigned columns set the two check boxes, and the lock branches
            // below depend on them.
            FunciotnClassObj.SelectValue(ref this.isLocked, dtTicket.Rows[0]["isChecked"].ToString());
            FunciotnClassObj.SelectValue(ref isAssigned, dtTicket.Rows[0]["isAssigned"].ToString());
            FollowUpDate.Text = dtTicket.Rows[0]["FollowUpDate"].ToString();
            // Sub-categories are rebound for the category just selected and only then is the
            // stored sub-category id selected; reversing these steps would select from the
            // previous list.
            FunciotnClassObj.BindDropDown(ref Ticket_SUB_Category, "SELECT TMS_Sub_Category_Id,TMS_Sub_Category_Name FROM TMS_Ticket_Sub_Category_Master WHERE TMS_Category_Id=" + FunciotnClassObj.StringToInt(Ticket_Category.SelectedValue));
            FunciotnClassObj.SelectValue(ref Ticket_SUB_Category, dtTicket.Rows[0]["Sub_Category_Name"].ToString());
            // Local flags: isLocked here means the current login may act as owner, isManagerLocked
            // that a subordinate relationship grants rights.
            bool isLocked = false;
            bool isManagerLocked = false;

            dtTicket = FunciotnClassObj.GetData(
                "SELECT Login_Name FROM TMS_Login_Master WHERE Manager_Id = " + Session["iLoginId"].ToString());

            //get subordinate
            for (int i = 0; i < dtTicket.Rows.Count; i++)
            {
                // Manager rights come from a subordinate who locked or holds the ticket, compared
                // ignoring case; an empty Locked_By also sets the flag, but only when the loop
                // runs, meaning when the login has at least one subordinate.
                if (dtTicket.Rows[i]["Login_Name"].ToString().ToLower() == Locked_By.Text.ToLower() || dtTicket.Rows[i]["Login_Name"].ToString().ToLower() == Assigned_To.Text.ToLower() || Locked_By.Text.ToLower() == "")
                {
                    isManagerLocked = true;
                    break;
                }
            }

            //ticket not locked by you
            if (!this.isLocked.Checked)
            {

                // Unlocked ticket: any login may lock an unassigned ticket, the assignee may lock
                // an assigned one, and managers may lock either; the action list stays hidden
                // until the ticket is locked.
                if (string.IsNullOrEmpty(Assigned_To.Text))
                {
                    isLocked = true;
                }
                if (!String.IsNullOrEmpty(Assigned_To.Text) && Session["sLoginName"].ToString().ToLower() == Assigned_To.Text.ToLower())
                {
                    isLocked = true;
                }
                

                if (isManagerLocked || isLocked)
                {
                    imgBtnLockUnlock.ImageUrl = "~/Images/Unlock.gif";
                    imgBtnLockUnlock.ToolTip = "Click to Lock Ticket";
                    lblAction.Visible = this.Ticket_Action.Visible = false;
                }
                else
                {
                    // A login with none of these rights loses the lock button as well as the
                    // action list.
                    this.imgBtnLockUnlock.Visible = lblAction.Visible = this.Ticket_Action.Visible = false;
                }


            }

            //ticket is locked by you
            if (this.isLocked.Checked)
            {
                // Locked ticket: the lock holder, the assignee or a manager of either sees the
                // unlock button and the action list; anyone else sees neither.
                if (!string.IsNullOrEmpty(Locked_By.Text) && Session["sLoginName"].ToString().ToLower() == Locked_By.Text.ToLower())
                {
                    isLocked = true;
                }
                else if (!string.IsNullOrEmpty(Assigned_To.Text) && Session["sLoginName"].ToString().ToLower() == Assigned_To.Text.ToLower())
                {
                    isLocked = true;
                }
                
                if (isManagerLocked || isLocked)
                {
                    imgBtnLockUnlock.ImageUrl = "~/Images/Lock.gif";
                    imgBtnLockUnlock.ToolTip = "Click to UnLock Ticket";
                    lblAction.Visible = this.Ticket_Action.Visible = true;
                }
                else
                {
                    this.imgBtnLockUnlock.Visible = lblAction.Visible = this.Ticket_Action.Visible = false;
                }


            }


        }
        else
        {
            // A ticket id with no matching row leaves every label as it was and only shows the
            // error.
            DisplayError("Invalid ticket id");
        }

    }

    /// <summary>
    /// Computes four permission flags from the labels and the session, then either toggles the lock
    /// for "Lock/Unlock" or switches MultiView1 to the requested action's view after binding its
    /// lists with the current status and priority preselected. Checks run in a fixed order, each
    /// successful branch returns, and falling through them all ends in the not-authorised message.
    /// </summary>
    public void getTicketAction(string sActionName)
    {
        bool isAssigned = false;
        bool isLocked = false;
        bool IsFinalStatus = false;
        bool islockedBy = false;

        // isAssigned: the current login is the assignee, compared without case.
        if (!String.IsNullOrEmpty(Assigned_To.Text) && Session["sLoginName"].ToString().ToLower() == Assigned_To.Text.ToLower())
        {
            isAssigned = true;
        }

        // Same subordinate test as in getTicketDetails: the local isLocked is set when a
        // subordinate locked or holds the ticket, or when nobody holds the lock and the login has
        // any subordinate.
        dtTemp = FunciotnClassObj.GetData(
                    "SELECT Login_Name FROM TMS_Login_Master WHERE Manager_Id = " + Session["iLoginId"].ToString());

        //get subordinate
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (dtTemp.Rows[i]["Login_Name"].ToString().ToLower() == Locked_By.Text.ToLower() || dtTemp.Rows[i]["Login_Name"].ToString().ToLower() == Assigned_To.Text.ToLower() || Locked_By.Text.ToLower() == "")
            {
                isLocked = true;
                break;
            }
        }

        // islockedBy: only the login that actually holds the lock, judged by the check box and
        // Locked_By together.
        if (this.isLocked.Checked && !String.IsNullOrEmpty(Locked_By.Text) && Session["sLoginName"].ToString().ToLower() == Locked_By.Text.ToLower())
        {
            islockedBy = true;
        }

        //check status is final
        if (FunciotnClassObj.StringToInt(Status_Id.Text) > 0)
        {
            // Status ids of every row typed 'Final Status' are compared as text with Status_Id; a
            // status id of 0 skips this test and counts as not final.
            dtTemp = FunciotnClassObj.GetData("SELECT Status_Id FROM TMS_Status_Master WHERE Status_Type = 'Final Status'");

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (dtTemp.Rows[i]["Status_Id"].ToString().ToLower() == Status_Id.Text)
                {
                    IsFinalStatus = true;
                    break;
                }
            }
        }

        // Unlock path: the lock holder, the assignee or a manager may unlock, and a ticket in a
        // final status stays locked.
        if (this.isLocked.Checked && sActionName == "Lock/Unlock")
        {
            //if ticket is closed
            if (!IsFinalStatus)
            {
                //check if ticket is locked by me then unlock
                if (islockedBy || isLocked || isAssigned)
                {
                    // Clears the three lock columns and stamps the update; Ticket_Id.Text goes in
                    // directly because Page_Load already reduced it to an integer.
                    FunciotnClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isChecked = 0,Checked_By = NULL,Checked_On = NULL,Last_Updated_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Last_Updated_On = GETDATE() WHERE Ticket_Id = " + Ticket_Id.Text);
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Unlocked", "Ticket Unlocked By " + Session["sLoginName"].ToString());
                    DisplayMessage("Ticket unlocked successfully by you.");


                    // The labels and button are updated in place and view 10, the conversation
                    // log, is rebound; the caller then runs getTicketDetails, which reloads the
                    // same state from the database.
                    Action_Name.Text = "Conversation Log";
                    this.isLocked.Checked = false;
                    Locked_By.Text = Locked_On.Text = string.Empty;
                    MultiView1.ActiveViewIndex = 10;
                    this.imgBtnLockUnlock.ImageUrl = "~/Images/Unlock.gif";
                    this.imgBtnLockUnlock.ToolTip = "Click to Lock Ticket";
                    this.lblAction.Visible = this.Ticket_Action.Visible = false;
                    // This query has no ISAgent column, so TicketDetails_ItemCreated leaves item
                    // colours unset when the list is bound from here.
                    dtTemp = FunciotnClassObj.GetData("SELECT Conversation_Id,Convert(Varchar,Conversation_Date,100) Conversation_Date,Conversation_Type,[FROM],[To],Status_Name,Priority_Name,Queue_Name,Login_Name,[Conversation],[Subject],Cc,Bcc FROM TMS_Conversation_Master LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Conversation_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Conversation_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Conversation_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Conversation_Master.Login_Id WHERE Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text) + " ORDER BY Conversation_Date DESC");
                    TicketDetails.DataSource = dtTemp;
                    TicketDetails.DataBind();

                }
                else
                {
                    DisplayError("Neither ticked is locked by you or your subordinat nor assigend to you.");
                }
            }
            else
            {
                DisplayError("Ticket is already closed by some one it can not be Un locked.");
            }
        }
        else if (this.isLocked.Checked == false && sActionName == "Lock/Unlock")
        {
            //check ticket is closed
            if (!IsFinalStatus)
            {
                //check ticked is locked ot assigned then lock it, and assigned also if not assinged
                if (isAssigned || isLocked || (string.IsNullOrEmpty(Locked_By.Text.Trim()) && string.IsNullOrEmpty(Assigned_To.Text.Trim())))
                {
                    // Lock path, allowed for the assignee, a manager, or anyone when the ticket is
                    // neither locked nor assigned. An unassigned ticket is assigned to the locking
                    // login in the same step, together with the category currently selected; an
                    // assigned ticket keeps its assignee.
                    if (!this.isAssigned.Checked)
                    {
                        FunciotnClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isAssigned = 1,Assigned_To = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Assigned_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Assigned_On = GETDATE(),Category_Name='" + Ticket_Category.SelectedValue.Replace("'", "''") + "' WHERE Ticket_Id = " + Ticket_Id.Text);
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Assigned", "Ticket Assigned to " + Session["sLoginName"].ToString());
                    }

                    // The lock records the login id in Checked_By, which getTicketDetails turns
                    // back into a name through the LockedBy join.
                    FunciotnClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isChecked = 1,Checked_By = '" + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + "',Checked_On = GETDATE(),Last_Updated_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Last_Updated_On = GETDATE() WHERE Ticket_Id = " + Ticket_Id.Text);
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Locked", "Ticket locked By " + Session["sLoginName"].ToString());
                    DisplayMessage("Ticket locked successfully by you.");

                    Action_Name.Text = "Conversation Log";
                    this.isLocked.Checked = true;
                    Locked_By.Text = Session["sLoginName"].ToString();
                    // This is only a display value formatted on the web server; the database
                    // column receives GETDATE().
                    Locked_On.Text = System.DateTime.Now.ToString("M dd,yyyy hh:mm:ss");
                    MultiView1.ActiveViewIndex = 10;
                    this.imgBtnLockUnlock.ImageUrl = "~/Images/Lock.gif";
                    this.imgBtnLockUnlock.ToolTip = "Click to UnLock Ticket";
                    this.lblAction.Visible = this.Ticket_Action.Visible = true;
                    dtTemp = FunciotnClassObj.GetData("SELECT Conversation_Id,Convert(Varchar,Conversation_Date,100) Conversation_Date,Conversation_Type,[FROM],[To],Status_Name,Priority_Name,Queue_Name,Login_Name,[Conversation],[Subject],CC,BCC FROM TMS_Conversation_Master LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Conversation_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Conversation_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Conversation_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Conversation_Master.Login_Id WHERE Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text) + " ORDER BY Conversation_Date DESC");
                    TicketDetails.DataSource = dtTemp;
                    TicketDetails.DataBind();

                    //Send Confirmation to User that Ticket has been assigned to him

                    string sAutoReceiveNotify = FunciotnClassObj.ExecuteScalarString("SELECT Auto_Receive_Email FROM Tms_Login_Master WHERE Login_Id= " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()));

                    if (!string.IsNullOrEmpty(sAutoReceiveNotify))
                    {
                        DataTable dtTicketDetails = FunciotnClassObj.GetData("select * FROM TMS_Ticket_Master JOIN TMS_Queue_Master ON TMS_Ticket_Master.Queue_Id=TMS_Queue_Master.Queue_Id  join TMS_Email_Accounts ON TMS_Queue_Master.Default_Account_Id=TMS_Email_Accounts.Account_Id WHERE Ticket_Id=" + FunciotnClassObj.StringToInt(Ticket_Id.Text));
                        // The joins require a queue with a default email account; without one no
                        // row returns and no mail is sent.
                        if (dtTicketDetails.Rows.Count > 0)
                        {
                            FunciotnClassObj.SendMail(sAutoReceiveNotify, dtTicketDetails.Rows[0]["Email_ID"].ToString(),
                            dtTicketDetails.Rows[0]["Subject"].ToString() + "; Ticket Id:-" + Ticket_Id.Text,
                            dtTicketDetails.Rows[0]["Body_Text"].ToString(), dtTicketDetails.Rows[0]["SMTP_SERVER"].ToString()
                            , true, dtTicketDetails.Rows[0]["User_Name"].ToString(), dtTicketDetails.Rows[0]["Email_Password"].ToString(),
                            dtTicketDetails.Rows[0]["SMTP_PORT"].ToString(),
                            Convert.ToBoolean(dtTicketDetails.Rows[0]["SMTP_ISSSL"].ToString()));
                        }
                    }

                }
                else
                {
                    DisplayError("You can not lock this ticket as ticked is not assigned to you or your subordinat or it is locked by some one else and assigned to some one else.");
                }
            }
            else
            {
                DisplayError("Ticket already closed by some one it can not be locked.");
            }

        }
        else
        {
            // Any other action: each block pairs a set of rights with an action name. Change Queue
            // needs the assignee or the lock holder; the other edits need the lock holder or a
            // manager; most of them refuse tickets in a final status.
            if (isAssigned || islockedBy)
            {
                if (!IsFinalStatus && sActionName == "Change Queue")
                {
                    Action_Name.Text = "Action : Change Queue";
                    // View 0. Target queues are the active ones this login may move tickets into
                    // (Queue_Move = 1), with the current queue preselected.
                    MultiView1.ActiveViewIndex = 0;
                    QSubject.Text = "Change Queue";
                    FunciotnClassObj.BindDropDown(ref New_Queue_Id, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master WHERE isActive = 1 AND Queue_Id IN (SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Queue_Move = 1 AND Agent_Id = " + Session["iLoginId"].ToString() + ") ORDER BY Queue_Name");
                    FunciotnClassObj.SelectValue(ref New_Queue_Id, Queue_Id.Text);
                    FunciotnClassObj.BindDropDown(ref QNew_Status_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
                    FunciotnClassObj.SelectValue(ref QNew_Status_Id, Status_Id.Text);
                    FunciotnClassObj.BindDropDown(ref QNew_Priority_Id, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE IsActive = 1 ORDER BY Priority_Name");
                    FunciotnClassObj.SelectValue(ref QNew_Priority_Id, Priority_Id.Text);
                    return;
                }
            }

            if (islockedBy || isLocked)
            {
                if (!IsFinalStatus && sActionName == "Change Priority")
                {
                    Action_Name.Text = "Action : Change Priority";
                    // View 1, with the current status and priority preselected so an unchanged
                    // form writes only the priority change.
                    MultiView1.ActiveViewIndex = 1;    
                    PSubject.Text = "Change Priority";
                    FunciotnClassObj.BindDropDown(ref PNew_Status_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
                    FunciotnClassObj.SelectValue(ref PNew_Status_Id, Status_Id.Text);
                    FunciotnClassObj.BindDropDown(ref PNew_Priority_Id, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE IsActive = 1 ORDER BY Priority_Name");
                    FunciotnClassObj.SelectValue(ref PNew_Priority_Id, Priority_Id.Text);
                    return;
                }
            }

            if (islockedBy || isLocked)
            {
                // Update Status is the one edit that does not check for a final status.
                if (sActionName == "Update Status")
                {
                    Action_Name.Text = "Action : Update Status";
                    SSubject.Text = "Update Status";
                    MultiView1.ActiveViewIndex = 2;
                    FunciotnClassObj.BindDropDown(ref SNew_Status_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
                    FunciotnClassObj.SelectValue(ref SNew_Status_Id, Status_Id.Text);
                    FunciotnClassObj.BindDropDown(ref SNew_Priority_Id, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE IsActive = 1 ORDER BY Priority_Name");
                    FunciotnClassObj.SelectValue(ref SNew_Priority_Id, Priority_Id.Text);
                    return;
                }
            }

            if (islockedBy || isAssigned || isLocked)
            {
                // View 3. Candidates are the login itself plus its active direct reports.
                if (!IsFinalStatus && sActionName == "Assigne/Re-Assigne To")
                {
                    ATSubject.Text = "Action : Assign/Re-Assign Ticket";
                    Action_Name.Text = "Assign Ticket To";
                    MultiView1.ActiveViewIndex = 3;
                    FunciotnClassObj.BindDropDown(ref ATAgent_Name, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " ORDER BY Login_Name");
                    return;
                }
            }

            if (islockedBy || isLocked)
            {
                if (!IsFinalStatus && sActionName == "Send Email")
                {
                    Action_Name.Text = "Action : Reply By Email";
                    // View 4. From offers only the agent's own account when it exists, otherwise
                    // every account. To offers, for a known customer, address-book addresses,
                    // other accounts and earlier recipients of this ticket; otherwise the ticket
                    // sender, earlier recipients and other accounts. Earlier recipients must
                    // contain '@' and no double quote.
                    MultiView1.ActiveViewIndex = 4;
                    EmailSubject.Text = "Reply By Email";
                    if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Email_Id) FROM TMS_Email_Accounts WHERE Account_Id =" + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())) > 0)
                    {
                        FunciotnClassObj.BindDropDown(ref Email_From, "SELECT Account_Id,Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()));
                    }
                    else
                    {
                        FunciotnClassObj.BindDropDown(ref Email_From, "SELECT Account_Id,Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts ORDER BY Display_Name");
                    }
                    if (FunciotnClassObj.StringToInt(Customer_Id.Text) > 0)
                    {
                        FunciotnClassObj.BindDropDown(ref Email_To, "SELECT Email_Id,Email_Id Email_Id FROM TMS_Address_Book_Detail1 WHERE Customer_Id = " + Customer_Id.Text + " UNION  SELECT Email_Id,Display_Name + '<' + Email_Id + '>' Email_Id FROM TMS_Email_Accounts WHERE Account_Id != " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) +
                            " UNION select  DISTINCT [TO],[TO] FROM TMS_Conversation_Master WHERE ([TO] IS NOT NULL OR [To]!='') AND [TO] NOT LIKE'%\"%' AND [To] LIKE '%@%' AND Ticket_Id=" + Ticket_Id.Text + " ORDER BY 2");
                    }
                    else
                    {
                        FunciotnClassObj.BindDropDown(ref Email_To,
                            "SELECT '" + From_EmailId.Text.Replace("'", "") + "' Email_Id,'" + From_EmailId.Text.Replace("'", "") + "' Email_Id" +
                            " UNION  select  DISTINCT [TO],[TO] FROM TMS_Conversation_Master WHERE ([TO] IS NOT NULL OR [To]!='') AND [TO] NOT LIKE'%\"%' AND [To] LIKE '%@%' AND Ticket_Id=" + Ticket_Id.Text +
                            " UNION SELECT Email_Id,Display_Name + '<' + Email_Id + '>' Email_Id FROM TMS_Email_Accounts WHERE Account_Id != " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) + " ORDER BY 2");
                    }

                    // Only non-SMS templates are offered; the send code reads the chosen template
                    // only when attachments are pending.
                    FunciotnClassObj.BindDropDown(ref EmailTemplate_Id, "SELECT Template_Id,Template_Name FROM TMS_Template_Master WHERE isSMSTemplate = 0 ORDER BY Template_Name");
                    FunciotnClassObj.BindDropDown(ref EmailNew_Status_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
                    FunciotnClassObj.SelectValue(ref EmailNew_Status_Id, Status_Id.Text);
                    FunciotnClassObj.BindDropDown(ref EmailNew_Priority_Id, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE IsActive = 1 ORDER BY Priority_Name");
                    FunciotnClassObj.SelectValue(ref EmailNew_Priority_Id, Priority_Id.Text);
                    return;
                }
            }

            if (islockedBy || isLocked)
            {
                if (!IsFinalStatus && sActionName == "Send SMS")
                {
                    Action_Name.Text = "Action : Reply By SMS";
                    // View 5. Numbers come from the customer's address book and from earlier
                    // conversations of this ticket that recorded a phone number.
                    MultiView1.ActiveViewIndex = 5;
                    SMSSubject.Text = "Reply By SMS";
                    FunciotnClassObj.BindDropDown(ref SMSPhone_No, "SELECT Phone_No,Phone_No PhoneNo FROM TMS_Address_Book_Detail WHERE Customer_Id = " + Customer_Id.Text + " UNION SELECT Phone_No,Phone_No PhoneNo FROM TMS_Conversation_Master WHERE phone_no is not null and phone_no !='' and Ticket_Id= " + FunciotnClassObj.StringToInt(Ticket_Id.Text));
                    FunciotnClassObj.BindDropDown(ref SMSTemplate_Id, "SELECT Template_Id,Template_Name FROM TMS_Template_Master WHERE isSMSTemplate = 1 ORDER BY Template_Name");
                    FunciotnClassObj.BindDropDown(ref SMSNew_Status_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
                    FunciotnClassObj.SelectValue(ref SMSNew_Status_Id,Status_Id.Text);
                    FunciotnClassObj.BindDropDown(ref SMSNew_Priority_Id, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE IsActive = 1 ORDER BY Priority_Name");
                    FunciotnClassObj.SelectValue(ref SMSNew_Priority_Id, Priority_Id.Text);
                    return;
                }
            }

            if (islockedBy || isLocked)
            {
                if (!IsFinalStatus && sActionName == "Phone Call")
                {
                    Action_Name.Text = "Action : Phone Call";
                    // View 6. Numbers come only from the customer's address book; BtnDial hands
                    // the selected one to the dialler.
                    MultiView1.ActiveViewIndex = 6;
                    DialSubject.Text = "Phone Call Log";
                    FunciotnClassObj.BindDropDown(ref DialPhone_No, "SELECT Phone_No,Phone_No PhoneNo FROM TMS_Address_Book_Detail WHERE Customer_Id = " + Customer_Id.Text);
                    FunciotnClassObj.BindDropDown(ref DialNew_Status_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
                    FunciotnClassObj.SelectValue(ref DialNew_Status_Id, Status_Id.Text);
                    FunciotnClassObj.BindDropDown(ref DialNew_Priority_Id, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE IsActive = 1 ORDER BY Priority_Name");
                    FunciotnClassObj.SelectValue(ref DialNew_Priority_Id, Priority_Id.Text);
                    return;
                }
            }

            // Internal notes are open to every login and, like View History Log and Reopen Ticket
            // below, are matched on the drop-down's selected value rather than on sActionName.
            if (Ticket_Action.SelectedValue == "Add Internal Note")
            {
                Action_Name.Text = "Action : Add Internal Note";
                INSubject.Text = "Internal Note";
                MultiView1.ActiveViewIndex = 7;
                FunciotnClassObj.BindDropDown(ref InternalNote_To, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " ORDER BY Login_Name");
                return;
            }

            if (islockedBy || isLocked)
            {
                if (!IsFinalStatus && sActionName == "Close Ticket")
                {
                    Action_Name.Text = "Action Close Ticket";
                    CSubject.Text = Action_Name.Text = "Close Ticket";
                    MultiView1.ActiveViewIndex = 8;
                    // View 8. Only statuses typed 'Final Status' are offered, so closing always
                    // moves the ticket into a final status.
                    FunciotnClassObj.BindDropDown(ref CStatus_Id, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 AND Status_Type = 'Final Status' ORDER BY Order_No");
                    return;
                }
            }

            if (Ticket_Action.SelectedValue == "View History Log")
            {
                // View 9 lists every log entry of the ticket oldest first, with the login name
                // resolved by an outer join.
                Action_Name.Text = "Action : Ticket Log History";
                MultiView1.ActiveViewIndex = 9;
                dtTemp = FunciotnClassObj.GetData("SELECT Log_Date [Date],Login_Name ,Log_Action [Action],Action_Detail [Details] FROM TMS_Ticket_Log LEFT OUTER JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Log.Login_Id WHERE Ticket_Id = " + Ticket_Id.Text + " ORDER BY Log_Date");
                gvTicketHistory.DataSource = dtTemp;
                gvTicketHistory.DataBind();
                return;
            }

            // Fallback for the first list item and for the explicit name; this query includes
            // ISAgent, which TicketDetails_ItemCreated uses to colour each item.
            if (Ticket_Action.SelectedIndex == 0 || sActionName == "Conversation Log")
            {
                Action_Name.Text = "Conversation Log";
                MultiView1.ActiveViewIndex = 10;
                dtTemp = FunciotnClassObj.GetData("SELECT Conversation_Id,Convert(Varchar,Conversation_Date,100) Conversation_Date,Conversation_Type,[FROM],[To],Status_Name,Priority_Name,Queue_Name,Login_Name,[Conversation],[Subject],ISNULL(ISAgent,0)ISAgent,CC,BCC FROM TMS_Conversation_Master LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Conversation_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Conversation_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Conversation_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Conversation_Master.Login_Id WHERE Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text) + " ORDER BY Conversation_Date DESC");
                TicketDetails.DataSource = dtTemp;
                TicketDetails.DataBind();
                return;
            }

            if (Ticket_Action.SelectedValue == "Reopen Ticket")
            {
                // Reopening is offered only for tickets in a final status; candidates are the
                // login and its active reports whose ISUser is 0 or null.
                if (IsFinalStatus)
                {
                    string sStatusId = Status_Id.Text;

                    Action_Name.Text = "Reopen Ticket";
                    MultiView1.ActiveViewIndex = 11;
                    FunciotnClassObj.BindDropDown(ref Reopen_Agent_Name, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " AND(ISUser=0 or ISUser is null) ORDER BY Login_Name");
                    FunciotnClassObj.BindDropDown(ref Reopen_Ticket_Priority, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE isActive = 1 ORDER BY Order_No");
                    return;
                }
            }

            // Reached when no permitted branch matched; the message lists the rules the checks
            // above apply.
            DisplayError("You are not authorize to take " + sActionName + " action on the ticket." + Environment.NewLine +
                "Check following before any action." + Environment.NewLine +
                "You can edit those Ticket(s) which are not closed and locked by or assigned to you or your subordinate." + Environment.NewLine +
                "You can view History Log and Conversation Log of any Ticket(s)." + Environment.NewLine +
                "You can add Internal Note to any Ticket(s).");
        }
    }

    protected void SMSTemplate_Id_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void EmailNew_Status_Id_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void SMSNew_Status_Id_SelectedIndexChanged(object sender, EventArgs e)
    {

    }


    #region "CRM Dial"

    /// <summary>
    /// Passes the selected number to MyDataPage.UpdateCRMState as a "Manual" dial, with a server
    /// timestamp formatted yyyyMMdd-HHmmss.
    /// </summary>
    protected void BtnDial_Click(object sender, EventArgs e)
    {
        MyDataPage DataPageObj = new MyDataPage();
        DataPageObj.UpdateCRMState("Manual", DialPhone_No.SelectedValue,System.DateTime.Now.ToString("yyyyMMdd-HHmmss"));
    }

    #endregion

    /// <summary>
    /// Shared submit handler for every action form. It branches on Ticket_Action.SelectedValue,
    /// writes a log entry per change, updates TMS_Ticket_Master with one statement built piece by
    /// piece and records a conversation row; then it checks the category, stores the category and
    /// sub-category ids and reloads ViewTicket.aspx. Any exception shows its message in the error
    /// banner.
    /// </summary>
    protected void ButtonSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            string sSql = "";

            if (Ticket_Action.SelectedValue == "Change Queue")
            {
                // Submitting with the current queue selected writes nothing in this branch.
                if (New_Queue_Id.SelectedValue != Queue_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Queue Changed", "New Queue : " + New_Queue_Id.SelectedItem.Text + " Assigned to Ticket");
                    // The UPDATE is built in pieces: SET Queue_Id, then optional Status_Id and
                    // Priority_Id, then the audit columns and WHERE. Moving to queue 4 while
                    // changing the status to 6 gives "SET Queue_Id = 4,Status_Id
                    // =6,Last_Updated_By =..." followed by the WHERE clause.
                    sSql = "UPDATE TMS_Ticket_Master SET Queue_Id = " + FunciotnClassObj.StringToInt(New_Queue_Id.SelectedValue);

                    // A change counts only when a real item (index above 0) differs from the
                    // current id; Status_Id.Text is updated so the conversation row below stores
                    // the new status.
                    if (QNew_Status_Id.SelectedIndex > 0 && QNew_Status_Id.SelectedValue != Status_Id.Text)
                    {
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Queue Changed Status Changed", "New Queue Assigned : " + New_Queue_Id.SelectedItem.Text + " to Ticket with new Status : " + QNew_Status_Id.SelectedItem.Text);
                        sSql = sSql + ",Status_Id =" + FunciotnClassObj.StringToInt(QNew_Status_Id.SelectedValue);
                        Status_Id.Text = FunciotnClassObj.StringToInt(QNew_Status_Id.SelectedValue).ToString();
                    }

                    if (QNew_Priority_Id.SelectedIndex > 0 && QNew_Priority_Id.SelectedValue != Priority_Id.Text)
                    {
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Queue Changed Priority Changed", "New Queue Assigned : " + New_Queue_Id.SelectedItem.Text + " to Ticket with new Priority : " + QNew_Priority_Id.SelectedItem.Text);
                        sSql = sSql + ",Priority_Id = " + FunciotnClassObj.StringToInt(QNew_Priority_Id.SelectedValue);
                        Priority_Id.Text = FunciotnClassObj.StringToInt(QNew_Priority_Id.SelectedValue).ToString();
                    }

                    sSql = sSql + ",Last_Updated_By =" + Session["iLoginId"].ToString() + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                    FunciotnClassObj.ExecuteCommand(sSql);
                    // The conversation shows the agent with the old queue as From and with the new
                    // queue as To; quotes are removed from the subject and doubled in the text
                    // before the helper call.
                    FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString() + "(" + Ticket_Queue.Text + ")", Session["sLoginName"].ToString() + "(" + New_Queue_Id.SelectedItem.Text + ")", "", "", QSubject.Text.Replace("'", "").Trim(), QText.Text.Replace("'", "''").Trim(), Status_Id.Text, Priority_Id.Text, FunciotnClassObj.StringToInt(New_Queue_Id.SelectedValue).ToString(), Session["iLoginId"].ToString(), "None", "None", "0", "0");
                }
            }
            else if (Ticket_Action.SelectedValue == "Change Priority")
            {
                // Only a different priority opens this branch; a changed status is written in the
                // same UPDATE.
                if (PNew_Priority_Id.SelectedValue != Priority_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Priority Changed", "New Priority : " + PNew_Priority_Id.SelectedItem.Text + " Assigned to Ticket");
                    sSql = "UPDATE TMS_Ticket_Master SET Priority_Id = " + FunciotnClassObj.StringToInt(PNew_Priority_Id.SelectedValue);

                    if (PNew_Status_Id.SelectedIndex > 0 && PNew_Status_Id.SelectedValue != Status_Id.Text)
                    {
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Priority Changed Status Changed", "New Priority Assigned : " + PNew_Priority_Id.SelectedItem.Text + " to Ticket with new Status : " + PNew_Status_Id.SelectedItem.Text);
                        sSql = sSql + ",Status_Id = " + FunciotnClassObj.StringToInt(PNew_Status_Id.SelectedValue);
                        Status_Id.Text = FunciotnClassObj.StringToInt(PNew_Status_Id.SelectedValue).ToString();
                    }

                    sSql = sSql + ",Last_Updated_By =" + Session["iLoginId"].ToString() + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                    FunciotnClassObj.ExecuteCommand(sSql);
                    FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString() + "(" + Ticket_Priority.Text + ")", Session["sLoginName"].ToString() + "(" + PNew_Priority_Id.SelectedItem.Text + ")", "", "", PSubject.Text.Replace("'", "").Trim(), PText.Text.Replace("'", "''").Trim(), Status_Id.Text, FunciotnClassObj.StringToInt(PNew_Priority_Id.SelectedValue).ToString(), Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");
                }
            }
            else if (Ticket_Action.SelectedValue == "Update Status")
            {
                if (SNew_Status_Id.SelectedValue != Status_Id.Text)
                {
                    string sFollowUpDate = "";

                    // A target status typed 'Non Final Status' needs a follow-up date, and the
                    // handler returns before any write when it is empty.
                    if (FunciotnClassObj.ExecuteScalar("select COUNT(1) from TMS_Status_Master WHERE Status_Name='" + SNew_Status_Id.SelectedItem.Text.Replace("'", "''") + "' AND Status_Type='Non Final Status'") > 0)
                    {
                        if (FollowUpDate.Text == "")
                        {
                            DisplayError("Follow up date required !!");
                            FollowUpDate.Focus();
                            return;
                        }
                        sFollowUpDate = FollowUpDate.Text;
                    }

                    string sEmailBody = "";
                    string sSMSBody = "";
                    int iEmailTemplateId = 0;
                    int iSMSTemplateId = 0;

                    // The new status may name an email template and an SMS template; when the row
                    // is missing both ids stay 0.
                    DataTable dtStatus = FunciotnClassObj.GetData("SELECT Email_Template,SMS_Template from TMS_Status_Master where status_id=" + FunciotnClassObj.StringToInt(SNew_Status_Id.SelectedValue));
                    if (dtStatus.Rows.Count > 0)
                    {
                        iEmailTemplateId = FunciotnClassObj.StringToInt(dtStatus.Rows[0]["Email_Template"].ToString());
                        iSMSTemplateId = FunciotnClassObj.StringToInt(dtStatus.Rows[0]["SMS_Template"].ToString());
                    }

                    sEmailBody = FunciotnClassObj.ExecuteScalarString("SELECT Template_Body from TMS_Template_Master where Template_id=" + iEmailTemplateId + " and isSMSTemplate=0");
                    sSMSBody = FunciotnClassObj.ExecuteScalarString("SELECT Template_Body from TMS_Template_Master where Template_id=" + iSMSTemplateId);

                    // Placeholders in both bodies are filled with the ticket id, the subject, the
                    // status label and the remarks; the email body becomes the conversation text
                    // stored below.
                    sEmailBody = sEmailBody.Replace("##Ticket_Id##", Ticket_Id.Text).Replace("##Email_Subject##", SSubject.Text.Replace("'", "''")).Replace("##Ticket_Status##", Ticket_Status.Text.Replace("'", "''")).Replace("##Remarks", SText.Text.Replace("'", "''").Trim());
                    sSMSBody = sSMSBody.Replace("##Ticket_Id##", Ticket_Id.Text).Replace("##Email_Subject##", SSubject.Text.Replace("'", "''")).Replace("##Ticket_Status##", Ticket_Status.Text.Replace("'", "''")).Replace("##Remarks", SText.Text.Replace("'", "''").Trim());

                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Status Changed", "New Status : " + SNew_Status_Id.SelectedItem.Text + " Assigned to Ticket");
                    // FollowUpDate is written on every status change from sFollowUpDate, which
                    // stays empty unless the new status is typed 'Non Final Status'.
                    sSql = "UPDATE  TMS_Ticket_Master SET FollowUpDate=" + FunciotnClassObj.DateToMDYWithNull(sFollowUpDate) + ",Status_Id = " + FunciotnClassObj.StringToInt(SNew_Status_Id.SelectedValue);

                    if (SNew_Priority_Id.SelectedIndex > 0 && SNew_Priority_Id.SelectedValue != Priority_Id.Text)
                    {
                        FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Status Changed Priority Changed", "New Status Assigned : " + SNew_Status_Id.SelectedItem.Text + " to Ticket with new Priority : " + SNew_Priority_Id.SelectedItem.Text);
                        sSql = sSql + ",Priority_Id = " + FunciotnClassObj.StringToInt(SNew_Priority_Id.SelectedValue);
                        Priority_Id.Text = FunciotnClassObj.StringToInt(SNew_Priority_Id.SelectedValue).ToString();
                    }

                    sSql = sSql + ",Last_Updated_By =" + Session["iLoginId"].ToString() + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                    FunciotnClassObj.ExecuteCommand(sSql);
                    FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString() + "(" + Ticket_Status.Text + ")", Session["sLoginName"].ToString() + "(" + SNew_Status_Id.SelectedItem.Text + ")", "", "", SSubject.Text.Replace("'", "").Trim(), sEmailBody, FunciotnClassObj.StringToInt(SNew_Status_Id.SelectedValue).ToString(), Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");

                    // When the login has Email_on_Update_Status set, an email row for the manager
                    // found through Session["iManagerId"] is inserted with Email_Status 'New' and
                    // Max_Try 10, sent from the agent's account or else the queue's default
                    // account.
                    if (FunciotnClassObj.ExecuteScalar("SELECT Count(Email_on_Update_Status) FROM TMS_Login_Master WHERE Login_Id = '" + Session["iLoginId"].ToString() + "' AND Email_on_Update_Status = 1") > 0)
                    {
                        DataTable dtManager = FunciotnClassObj.GetData("SELECT Login_Name,TMS_Email_Accounts.Email_Id,(SELECT Default_Account_Id FROM TMS_Queue_Master WHERE Queue_Id = " + FunciotnClassObj.StringToInt(Queue_Id.Text) + ") Default_Account_Id FROM TMS_Login_Master JOIN TMS_Email_Accounts ON TMS_Login_Master.Email_Id = TMS_Email_Accounts.Account_Id WHERE Login_Id = '" + FunciotnClassObj.StringToInt(Session["iManagerId"].ToString()) + "'");

                        if (dtManager.Rows.Count > 0)
                        {
                            sSql = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES (GETDATE(),'Auto Email On Update Status'," + Ticket_Id.Text + ",NULL,NULL";

                            if (FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) > 0)
                            {
                                sSql = sSql + "," + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())).Replace("'", "''") + "'";
                            }
                            else
                            {
                                sSql = sSql + "," + FunciotnClassObj.StringToInt(dtManager.Rows[0]["Default_Account_Id"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(dtManager.Rows[0]["Default_Account_Id"].ToString())).Replace("'", "''") + "'";
                            }

                            sSql = sSql + ",'" + dtManager.Rows[0]["Email_Id"].ToString().Replace("'", "''") + "',NULL,NULL,'Ticket Id:- " + Ticket_Id.Text + " Status has been Change to " + SNew_Status_Id.SelectedItem.Text.Replace("'", "''") + "','Ticket Id:- " + Ticket_Id.Text + " Status has been changed from " + Ticket_Status.Text.Replace("'", "''") + " to  " + SNew_Status_Id.SelectedItem.Text.Replace("'", "''") + " By " + Session["sLoginName"].ToString().Replace("'", "''") + "',NULL," + FunciotnClassObj.StringToInt(Status_Id.Text) + "," + FunciotnClassObj.StringToInt(Priority_Id.Text) + "," + FunciotnClassObj.StringToInt(Queue_Id.Text) + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'New','None',0,10)";
                            FunciotnClassObj.ExecuteCommand(sSql);
                            FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Auto Email Notification On Ticket Status Update", "Email Notification for Ticket Status Update send to" + dtManager.Rows[0]["Login_Name"].ToString() + ".");
                        }
                    }
                }
            }
            else if (Ticket_Action.SelectedValue == "Assigne/Re-Assigne To" && ATAgent_Name.SelectedItem.Text != Assigned_To.Text)
            {
                // This branch runs only when the chosen agent's name differs from the current
                // assignee; otherwise no branch matches and only the category update below runs.
                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Assigned", "Ticket Assigned to " + ATAgent_Name.SelectedItem.Text);
                sSql = "UPDATE TMS_Ticket_Master SET isAssigned = 1,Assigned_To =" + FunciotnClassObj.StringToInt(ATAgent_Name.SelectedValue) + ",Assigned_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Assigned_On = GETDATE()";
                sSql = sSql + ",Last_Updated_By =" + Session["iLoginId"].ToString() + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                FunciotnClassObj.ExecuteCommand(sSql);
                FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString(), ATAgent_Name.SelectedItem.Text, "", "", ATSubject.Text.Replace("'", "").Trim(), ATText.Text.Replace("'", "''").Trim(), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");

                // An assignment email row is queued only when the new assignee has
                // Email_on_Assignment = 1 and a linked account; its body is the remarks, a
                // separator line and the ticket body.
                DataTable dtAgent = FunciotnClassObj.GetData("SELECT Login_Name,TMS_Email_Accounts.Email_Id,(SELECT Default_Account_Id FROM TMS_Queue_Master WHERE Queue_Id = " + FunciotnClassObj.StringToInt(Queue_Id.Text) + ") Default_Account_Id FROM TMS_Login_Master JOIN TMS_Email_Accounts ON TMS_Login_Master.Email_Id = TMS_Email_Accounts.Account_Id WHERE Login_Id = '" + FunciotnClassObj.StringToInt(ATAgent_Name.SelectedValue) + "' AND Email_on_Assignment = 1");

                if (dtAgent.Rows.Count > 0)
                {
                    sSql = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES (GETDATE(),'Auto Email On Ticket Assignment'," + Ticket_Id.Text + ",NULL,NULL";

                    if (FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) > 0)
                    {
                        sSql = sSql + "," + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())).Replace("'", "''") + "'";
                    }
                    else
                    {
                        sSql = sSql + "," + FunciotnClassObj.StringToInt(dtAgent.Rows[0]["Default_Account_Id"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(dtAgent.Rows[0]["Default_Account_Id"].ToString())).Replace("'", "''") + "'";
                    }

                    sSql = sSql + ",'" + dtAgent.Rows[0]["Email_Id"].ToString().Replace("'", "''") + "',NULL,NULL,'Ticket Id:- " + Ticket_Id.Text + " assigned to " + dtAgent.Rows[0]["Login_Name"].ToString().Replace("'", "''") + " by " + Session["sLoginName"].ToString().Replace("'", "''") + "','" + ATText.Text.Replace("'", "''").Trim() + " <br> =============================Orignal Message================ <br>" + Ticket_Body_Text.Text.Replace("'", "''") + "',NULL," + FunciotnClassObj.StringToInt(Status_Id.Text) + "," + FunciotnClassObj.StringToInt(Priority_Id.Text) + "," + FunciotnClassObj.StringToInt(Queue_Id.Text) + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'New','None',0,10)";
                    FunciotnClassObj.ExecuteCommand(sSql);
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Auto Email Notification On Ticket Assignmen", "Email Notification for Ticket Assigngment send to" + dtAgent.Rows[0]["Login_Name"].ToString() + ".");
                }
            }
            else if (Ticket_Action.SelectedValue == "Add Internal Note")
            {
                // An internal note changes only the audit columns; InternalNote_To's name becomes
                // the To of the conversation row.
                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Internal Note Added", "Internal Note added to : " + InternalNote_To.SelectedItem.Text + " By :" + Session["sLoginName"].ToString());
                sSql = "UPDATE TMS_Ticket_Master SET Last_Updated_By =" + Session["iLoginId"].ToString() + ",Last_Updated_On = GETDATE() WHERE Ticket_Id = " + Ticket_Id.Text;
                FunciotnClassObj.ExecuteCommand(sSql);
                FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString(), InternalNote_To.SelectedItem.Text, "", "", INSubject.Text.Replace("'", "").Trim(), INText.Text.Replace("'", "''").Trim(), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");
            }
            else if (Ticket_Action.SelectedValue == "Send Email")
            {
                // Status and priority changes are written before the sending account is resolved,
                // so they are saved even when the handler then stops with the missing-account
                // error.
                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Email Sent", "SMS Sent to " + Email_To.SelectedItem.Text + " from " + Email_From.SelectedItem.Text);
                sSql = "UPDATE TMS_Ticket_Master SET Last_Updated_By =" + Session["iLoginId"].ToString();

                if (EmailNew_Status_Id.SelectedIndex > 0 && EmailNew_Status_Id.SelectedValue != Status_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Email Sent Status Changed", "New Status : " + EmailNew_Status_Id.SelectedItem.Text + " Assigned by Email");
                    sSql = sSql + ",Status_Id = " + FunciotnClassObj.StringToInt(EmailNew_Status_Id.SelectedValue);
                    Status_Id.Text = FunciotnClassObj.StringToInt(EmailNew_Status_Id.SelectedValue).ToString();
                }

                if (EmailNew_Priority_Id.SelectedIndex > 0 && EmailNew_Priority_Id.SelectedValue != Priority_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Email Sent Priority Changed", "New Priority : " + EmailNew_Priority_Id.SelectedItem.Text + " Assigned by Email");
                    sSql = sSql + ",Priority_Id = " + FunciotnClassObj.StringToInt(EmailNew_Priority_Id.SelectedValue);
                    Priority_Id.Text = FunciotnClassObj.StringToInt(EmailNew_Priority_Id.SelectedValue).ToString();
                }

                sSql = sSql + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                FunciotnClassObj.ExecuteCommand(sSql);

                int iAccountId = 0;
                string sFromEmail = "";

                // Sending account: the chosen From entry when past the first item, else the
                // agent's own account, else the queue's default account; 0 after all three means
                // no email row is written.
                if (Email_From.SelectedIndex > 0)
                {
                    iAccountId = FunciotnClassObj.StringToInt(Email_From.SelectedValue);
                    sFromEmail = Email_From.SelectedItem.Text;
                }
                else if (FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) > 0)
                {
                    iAccountId = FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString());
                    sFromEmail = FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()));
                }
                else
                {
                    DataTable dtQueueAccount = FunciotnClassObj.GetData("SELECT Default_Account_Id,Display_Name + '<' + Email_Id + '>' Email_Id FROM TMS_QUEUE_MASTER JOIN TMS_Email_Accounts ON TMS_Email_Accounts.Account_Id = TMS_Queue_Master.Default_Account_Id  WHERE Queue_Id = " + FunciotnClassObj.StringToInt(Queue_Id.Text));
                    if (dtQueueAccount.Rows.Count > 0)
                    {
                        iAccountId = FunciotnClassObj.StringToInt(dtQueueAccount.Rows[0]["Default_Account_Id"].ToString());
                        sFromEmail = dtQueueAccount.Rows[0]["Email_Id"].ToString();
                    }
                }

                if (iAccountId > 0)
                {
                    string sConversationId = "";

                    if (Session["dtEmailAttachment"] != null)
                    {
                        dtTemp = (DataTable)Session["dtEmailAttachment"];
                    }
                    else
                    {
                        dtTemp = new DataTable();
                    }

                    // With attachments the body comes from the selected template with ##Remarks##
                    // replaced by the editor content, and this page's AddTicketConversation
                    // returns the new conversation id used to name the copied files.
                    if (dtTemp.Rows.Count > 0)
                    {
                        DataTable dtTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Template_Body FROM TMS_Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(EmailTemplate_Id.SelectedValue));
                        string sEmailBody = "";

                        if (dtTemplate.Rows.Count > 0)
                        {
                            sEmailBody = Server.HtmlDecode(dtTemplate.Rows[0]["Template_Body"].ToString()).Trim().Replace("##Ticket_Id##", Ticket_Id.Text).Replace("##Email_Subject##", EmailSubject.Text).Replace("##Ticket_Status##", Ticket_Status.Text);
                        }

                        sEmailBody = sEmailBody.Replace("##Remarks##", Editor1.Content);
                        sConversationId = AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", iAccountId.ToString(), sFromEmail, Email_To.SelectedItem.Text, Email_Cc.Text.Replace("'", "").Trim(), Email_Bcc.Text.Replace("'", "").Trim(), EmailSubject.Text.Replace("'", "").Trim(), Server.HtmlEncode(sEmailBody), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Email_From.SelectedValue, "New", "None", "0", "0");

                        string[] sAttachments = new string[dtTemp.Rows.Count];

                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            sAttachments[i] = Server.MapPath(dtTemp.Rows[i]["Attachement_Path"].ToString());
                            // Copies are named from the ticket id, conversation id and file name:
                            // ticket 42, conversation 7 and Invoice.pdf give
                            // "~\TMSAttachment\Tic-42-Con-7Invoice.pdf"; File.Copy is told to
                            // overwrite an existing file.
                            string sAttachmentPath = "~\\TMSAttachment\\Tic-" + Ticket_Id.Text + "-Con-" + sConversationId + dtTemp.Rows[i]["fileName"].ToString();
                            System.IO.File.Copy(Server.MapPath(dtTemp.Rows[i]["Attachement_Path"].ToString()), Server.MapPath(sAttachmentPath), true);
                            // Each copy gets a TMS_Conversation_Attachements row, which
                            // TicketDetails_ItemDataBound reads to list attachments under the
                            // conversation.
                            FunciotnClassObj.ExecuteCommand("INSERT INTO TMS_Conversation_Attachements(Conversation_Id,Attachement_Name,Attachement_FilePath)VALUES(" + FunciotnClassObj.StringToInt(sConversationId) + ",'" + dtTemp.Rows[i]["fileName"].ToString().Replace("'", "''") + "','" + sAttachmentPath.Replace("'", "''") + "')");
                        }
                        // Clearing the session entry ends the pending set; the uploaded files stay
                        // in ~\Temp.
                        Session["dtEmailAttachment"] = null;
                    }
                    else
                    {
                        // Without attachments no template is applied, and ##Remarks## in the
                        // editor text is replaced by the ticket body.
                        AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", iAccountId.ToString(), sFromEmail, Email_To.SelectedItem.Text, Email_Cc.Text.Replace("'", "").Trim(), Email_Bcc.Text.Replace("'", "").Trim(), EmailSubject.Text.Replace("'", "").Trim(), Server.HtmlEncode(Editor1.Content.Trim().Replace("##Remarks##", Ticket_Body_Text.Text)), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Email_From.SelectedValue, "New", "None", "0", "0");
                    }
                }
                else
                {
                    DisplayError("From email account required to send an email.");
                    return;
                }
            }
            else if (Ticket_Action.SelectedValue == "Send SMS")
            {
                // The SMS row is stored with SMS_Status 'New' and Email_Status 'None', the reverse
                // of the email rows above.
                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "SMS Sent", "SMS Sent to " + SMSPhone_No.SelectedValue);
                sSql = "UPDATE TMS_Ticket_Master SET Last_Updated_By =" + Session["iLoginId"].ToString();

                if (SMSNew_Status_Id.SelectedIndex > 0 && SMSNew_Status_Id.SelectedValue != Status_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "SMS Sent Status Changed", "New Status : " + SMSNew_Status_Id.SelectedItem.Text + " Assigned by SMS");
                    sSql = sSql + ",Status_Id = " + FunciotnClassObj.StringToInt(SMSNew_Status_Id.SelectedValue);
                    Status_Id.Text = FunciotnClassObj.StringToInt(SMSNew_Status_Id.SelectedValue).ToString();
                }

                if (SMSNew_Priority_Id.SelectedIndex > 0 && SMSNew_Priority_Id.SelectedValue != Priority_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "SMS Sent Priority Changed", "New Priority : " + SMSNew_Priority_Id.SelectedItem.Text + " Assigned by SMS ");
                    sSql = sSql + ",Priority_Id = " + FunciotnClassObj.StringToInt(SMSNew_Priority_Id.SelectedValue);
                    Priority_Id.Text = FunciotnClassObj.StringToInt(SMSNew_Priority_Id.SelectedValue).ToString();
                }

                sSql = sSql + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                FunciotnClassObj.ExecuteCommand(sSql);
                FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, SMSPhone_No.SelectedValue, "0", Session["sLoginName"].ToString(), SMSPhone_No.SelectedValue + "(Customer)", "", "", SMSSubject.Text.Replace("'", "").Trim(), SMSText.Text.Replace("'", "''").Trim(), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "New", "0", "0");
            }
            else if (Ticket_Action.SelectedValue == "Phone Call")
            {
                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Phone Call", Phone_Call_Type.SelectedValue + " Phone Call");
                sSql = "UPDATE TMS_Ticket_Master SET Last_Updated_By =" + Session["iLoginId"].ToString();

                if (DialNew_Status_Id.SelectedIndex > 0 && DialNew_Status_Id.SelectedValue != Status_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Phone Call Status Changed", "New Status Assigned : " + DialNew_Status_Id.SelectedItem.Text + " to Ticket by " + Phone_Call_Type.SelectedValue + " Phone Call");
                    sSql = sSql + ",Status_Id = " + FunciotnClassObj.StringToInt(DialNew_Status_Id.SelectedValue);
                    Status_Id.Text = FunciotnClassObj.StringToInt(DialNew_Status_Id.SelectedValue).ToString();
                }

                if (DialNew_Priority_Id.SelectedIndex > 0 && DialNew_Priority_Id.SelectedValue != Priority_Id.Text)
                {
                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Phone Call Priority Changed", "New Priority : " + DialNew_Priority_Id.SelectedItem.Text + " Assigned By " + Phone_Call_Type.SelectedValue + " Phone Call");
                    sSql = sSql + ",Priority_Id = " + FunciotnClassObj.StringToInt(DialNew_Priority_Id.SelectedValue);
                    Priority_Id.Text = FunciotnClassObj.StringToInt(DialNew_Priority_Id.SelectedValue).ToString();
                }

                sSql = sSql + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text;
                FunciotnClassObj.ExecuteCommand(sSql);

                // With the first call type the customer number is From and the agent To; any other
                // type swaps them. The conversation type is the action name followed by the call
                // type.
                if (Phone_Call_Type.SelectedIndex == 0)
                {
                    FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue + " " + Phone_Call_Type.SelectedValue, Ticket_Id.Text, DialPhone_No.SelectedValue, "0", DialPhone_No.SelectedValue + "(Customer)", Session["sLoginName"].ToString(), "", "", DialSubject.Text.Replace("'", "").Trim(), DialText.Text.Replace("'", "''").Trim(), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");
                }
                else
                {
                    FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue + " " + Phone_Call_Type.SelectedValue, Ticket_Id.Text, DialPhone_No.SelectedValue, "0", Session["sLoginName"].ToString(), DialPhone_No.SelectedValue + "(Customer)", "", "", DialSubject.Text.Replace("'", "").Trim(), DialText.Text.Replace("'", "''").Trim(), Status_Id.Text, Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");
                }
            }
            else if (Ticket_Action.SelectedValue == "Close Ticket")
            {
                // Writes the selected final status and the closing conversation, then
                // CloseTicketSMSEmail adds the customer notifications.
                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Closed", "Ticket Closed with " + CStatus_Id.SelectedItem.Text + " By :" + Session["sLoginName"].ToString());
                sSql = "UPDATE TMS_Ticket_Master SET Status_Id =" + FunciotnClassObj.StringToInt(CStatus_Id.SelectedValue) + ",Last_Updated_By =" + Session["iLoginId"].ToString() + ",Last_Updated_On = GETDATE() WHERE Ticket_Id = " + Ticket_Id.Text;
                FunciotnClassObj.ExecuteCommand(sSql);
                FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString(), "", "", "", CSubject.Text.Replace("'", "").Trim(), CText.Text.Replace("'", "''").Trim(), FunciotnClassObj.StringToInt(CStatus_Id.SelectedValue).ToString(), Priority_Id.Text, Queue_Id.Text, FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()).ToString(), "None", "None", "0", "0");
                CloseTicketSMSEmail();
            }
            else if (Ticket_Action.SelectedValue == "Reopen Ticket")
            {
                // The reopen status is found by its name 'Reopen Ticket' and type 'Initial
                // Status', and the ticket is assigned to the chosen agent in the same UPDATE.
                int iReopenStatusId = FunciotnClassObj.ExecuteScalar("SELECT status_id from TMS_Status_Master where Status_Name='Reopen Ticket' and Status_Type='Initial Status'");
                FunciotnClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isAssigned = 1,Assigned_To =" + FunciotnClassObj.StringToInt(Reopen_Agent_Name.SelectedValue) + ",Assigned_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Assigned_On = GETDATE(), Last_Updated_By =" + Session["iLoginId"].ToString() + ",Status_Id = " + iReopenStatusId + ",Last_Updated_On = GETDATE() WHERE Ticket_Id= " + Ticket_Id.Text);
                FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", "0", Session["sLoginName"].ToString(), Session["sLoginName"].ToString(), "", "", "", Reopen_Remarks.Text.Replace("'", "''").Trim(), iReopenStatusId.ToString(), FunciotnClassObj.StringToInt(Reopen_Ticket_Priority.SelectedValue).ToString(), Queue_Id.Text, Session["iLoginId"].ToString(), "None", "None", "0", "0");
            }

            // These checks run after the branch above has already written its changes, so a
            // missing category blocks only the category update and the redirect.
            if (Ticket_Category.SelectedIndex <= 0)
            {
                DisplayError("Select Category !!");
                Ticket_Category.Focus();
                return;
            }

            if (Ticket_Id.Text == "")
            {
                DisplayError("Ticket Id Required!!");
                Ticket_SUB_Category.Focus();
                return;
            }

            // Category_Name and SUB_Category_Name receive the selected ids as numbers, which
            // getTicketDetails later matches back against the drop-down values.
            FunciotnClassObj.ExecuteCommand("Update TMS_TICKET_MASTER SET Category_Name=" + FunciotnClassObj.StringToInt(Ticket_Category.SelectedValue) + " ,SUB_Category_Name=" + FunciotnClassObj.StringToInt(Ticket_SUB_Category.SelectedValue) + " WHERE Ticket_Id=" + FunciotnClassObj.StringToInt(Ticket_Id.Text));
            // Reloading the page rebuilds every label and view from the database with the stored
            // changes.
            Response.Redirect("ViewTicket.aspx?TicketId=" + Ticket_Id.Text);
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Page_Load hides both banners at the start of each request, so a message lasts one response.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = msg;
    }

    /// <summary>
    /// Each call overwrites the text, so only the last error of a request is shown.
    /// </summary>
    public void DisplayError(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    /// <summary>
    /// Same order as an action change: the lock toggle uses the labels from the previous response,
    /// and getTicketDetails then refreshes them and the button.
    /// </summary>
    protected void imgBtnLockUnlock_Click(object sender, ImageClickEventArgs e)
    {
        getTicketAction("Lock/Unlock");
        getTicketDetails();
    }

    /// <summary>
    /// Builds one HTML table of process fields grouped by Group_Name: each group gets a red heading
    /// row and then its fields in rows of iNoOfColumns, each field as a caption cell, a marker cell
    /// and a control cell chosen by Field_Type or Control_Type. Values come from Rows[0] of
    /// dtProcessMaster_Act for type Master, else from dtProcessLogTemp for Log with a LogId in the
    /// query string, else from Default_Value. iNoOfColumns must be positive, since the row count
    /// divides by it.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int iNoOfColumns, bool CallStatusType, int Font_Size)
    {
        int iStart, iEnd;
        Table tblFields = new Table();
        tblFields.Style["class"] = "border";
        tblFields.CellPadding = 1;
        tblFields.CellSpacing = 0;
        tblFields.BorderWidth = 0;
        TableRow trFields, trEmpty;
        TableCell tcField;

        // Group names come from the table named by tableName, while fields come from paraDT
        // filtered by group, so a group whose fields are all missing from paraDT gets no rows at
        // all.
        DataTable dtGroups = FunciotnClassObj.GetData("SELECT DISTINCT Group_Name FROM " + tableName + " WHERE Pid = " + Process_Id.Text);

        for (int iGroup = 0; iGroup < dtGroups.Rows.Count; iGroup++)
        {
            DataTable dtGroupFields = FunciotnClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroups.Rows[iGroup][0].ToString() + "'", "Order_No");

            if (dtGroupFields.Rows.Count > 0)
            {
                trFields = new TableRow();
                trFields.Style["HEIGHT"] = "5px";
                trFields.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                tcField = new TableCell();
                // A group named "0" gets an empty heading.
                if (dtGroups.Rows[iGroup][0].ToString() != "0")
                {
                    tcField.Text = "<font color=red>" + dtGroups.Rows[iGroup][0].ToString() + "</font>";
                }
                else
                {
                    tcField.Text = "<font color=red></font>";
                }
                tcField.Font.Bold = true;
                tcField.HorizontalAlign = HorizontalAlign.Left;
                trFields.Cells.Add(tcField);
                tblFields.Rows.Add(trFields);

                // Rows round up: 7 fields in 3 columns give 7 / 3 = 2 plus 1 for the remainder, so
                // 3 rows.
                int iRows = dtGroupFields.Rows.Count / iNoOfColumns;
                if (dtGroupFields.Rows.Count % iNoOfColumns != 0)
                {
                    iRows++;
                }

                // The window [iStart, iEnd) walks the fields: with 7 fields and 3 columns it
                // covers 0-3, 3-6 and then 6-7.
                iStart = 0;
                if (dtGroupFields.Rows.Count < iNoOfColumns)
                {
                    iEnd = dtGroupFields.Rows.Count;
                }
                else
                {
                    iEnd = iNoOfColumns;
                }

                for (int iRow = 0; iRow < iRows; iRow++)
                {
                    trFields = new TableRow();
                    trEmpty = new TableRow();

                    for (int iField = iStart; iField < iEnd; iField++)
                    {
                        string sRemarks = dtGroupFields.Rows[iField]["Remarks"].ToString();
                        string sFieldDescription = dtGroupFields.Rows[iField]["Field_Description"].ToString();
                        string sFieldType = dtGroupFields.Rows[iField]["Field_Type"].ToString();
                        string sFieldName = dtGroupFields.Rows[iField]["Field_Name"].ToString();
                        string sControlType = dtGroupFields.Rows[iField]["Control_Type"].ToString();
                        string sCallStatus = string.Empty;
                        // Call_Status is only read when CallStatusType is true; Page_Load passes
                        // false.
                        if (CallStatusType)
                        {
                            sCallStatus = dtGroupFields.Rows[iField]["Call_Status"].ToString();
                        }
                        string sJavaScript = string.Empty;
                        // Java_Script is only read for Log tables; Combo fields read it again
                        // directly when Control_Lines is 3.
                        if (tableType == "Log")
                        {
                            sJavaScript = dtGroupFields.Rows[iField]["Java_Script"].ToString();
                        }
                        int iControlWidth = FunciotnClassObj.StringToInt(dtGroupFields.Rows[iField]["Control_Width"].ToString());
                        int iControlLines = FunciotnClassObj.StringToInt(dtGroupFields.Rows[iField]["Control_Lines"].ToString());
                        int iFieldLength = FunciotnClassObj.StringToInt(dtGroupFields.Rows[iField]["Field_Length"].ToString());
                        // isRead is never changed below, so every generated field is read-only or
                        // disabled and no calendar is attached.
                        bool isRead = false;
                        // Allow_Null and By_Other_DB must hold values Convert.ToBoolean accepts,
                        // such as "True" or "False"; anything else throws.
                        bool isNull = Convert.ToBoolean(dtGroupFields.Rows[iField]["Allow_Null"].ToString());
                        string sDefaultValue = dtGroupFields.Rows[iField]["Default_Value"].ToString();
                        string sComboValue = dtGroupFields.Rows[iField]["Combo_Value"].ToString();
                        bool isByOtherDB = Convert.ToBoolean(dtGroupFields.Rows[iField]["By_Other_DB"]);

                        tcField = new TableCell();
                        // Remarks replaces the caption unless the field is an I-Frame, whose
                        // Remarks holds the frame address.
                        if (sRemarks != "" && sControlType != "I-Frame")
                        {
                            tcField.Text = sRemarks;
                        }
                        else
                        {
                            tcField.Text = sFieldDescription;
                        }
                        tcField.Font.Bold = true;
                        tcField.Font.Size = Font_Size;
                        tcField.HorizontalAlign = HorizontalAlign.Left;
                        // I-Frame and Html Editor captions and controls span Control_Lines
                        // columns.
                        if (sControlType == "I-Frame" || sControlType == "Html Editor")
                        {
                            tcField.ColumnSpan = iControlLines;
                        }
                        trFields.Cells.Add(tcField);

                        tcField = new TableCell();
                        // Fields that do not allow null get a red asterisk before the colon.
                        if (!isNull)
                        {
                            tcField.Text += "<font color=red>*</font> :";
                        }
                        else
                        {
                            tcField.Text += " :";
                        }
                        tcField.Font.Bold = true;
                        tcField.Font.Size = Font_Size;
                        tcField.HorizontalAlign = HorizontalAlign.Left;
                        trFields.Cells.Add(tcField);

                        // Field_Type is tested before Control_Type, so any field typed "Phone No"
                        // becomes a text box capped at 16 characters, whatever its control type.
                        if (sFieldType == "Phone No")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = sFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (isRead == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            if (iControlWidth != 0)
                            {
                                TextBox1.Width = iControlWidth;
                            }
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;
                            // The three-way value choice used by every control: the customer's row
                            // for Master, the log row for Log only when the query string has
                            // LogId, else the configured default.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][sFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][sFieldName].ToString();
                            }
                            else
                            {
                                TextBox1.Text = sDefaultValue;
                            }
                            tcField.Controls.Add(TextBox1);

                            if (Session["LogId"] == null)
                            {
                                // The button ID is "Dial" plus the field name, so field Mobile
                                // gives DialMobile; no click handler is attached here.
                                Button1 = new Button();
                                Button1.ID = "Dial" + sFieldName;
                                Button1.Text = "Dial";
                                Button1.Style["Position"] = "Static";
                                Button1.Font.Bold = true;
                                Button1.BackColor = System.Drawing.Color.RoyalBlue;
                                Button1.BorderStyle = BorderStyle.None;
                                Button1.ForeColor = System.Drawing.Color.White;
                                Button1.Width = 35;
                                tcField.Controls.Add(Button1);
                            }
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Html Editor")
                        {
                            // The editor is enabled because isRead is false, has a fixed height of
                            // 250 and shows the HTML-decoded stored value.
                            AjaxControlToolkit.HTMLEditor.Editor editor = new AjaxControlToolkit.HTMLEditor.Editor();
                            editor.ID = sFieldName;
                            if (isRead == false)
                            {
                                editor.Enabled = true;
                            }
                            else
                            {
                                editor.Enabled = false;
                            }
                            editor.Width = iControlWidth;
                            editor.Height = 250;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                editor.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][sFieldName].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                editor.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][sFieldName].ToString());
                            }
                            else
                            {
                                editor.Content = Server.HtmlDecode(sDefaultValue);
                            }
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            tcField.Controls.Add(editor);
                            tcField.ColumnSpan = iControlLines;
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Hyper Link")
                        {
                            // Hyper Link fields render as a text box plus an "Open" button whose
                            // ID is "Open" plus the field name.
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = sFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (isRead == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            TextBox1.Width = iControlWidth;
                            TextBox1.MaxLength = iFieldLength;
                            TextBox1.Font.Size = Font_Size;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][sFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][sFieldName].ToString();
                            }
                            else
                            {
                                TextBox1.Text = sDefaultValue;
                            }
                            tcField.Controls.Add(TextBox1);

                            if (Session["LogId"] == null)
                            {
                                Button1 = new Button();
                                Button1.ID = "Open" + sFieldName;
                                Button1.Text = "Open";
                                Button1.Style["Position"] = "Static";
                                Button1.Font.Bold = true;
                                Button1.BackColor = System.Drawing.Color.RoyalBlue;
                                Button1.BorderStyle = BorderStyle.None;
                                Button1.ForeColor = System.Drawing.Color.White;
                                Button1.Width = 40;
                                tcField.Controls.Add(Button1);
                            }
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Text Box")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = sFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (isRead == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            TextBox1.MaxLength = iFieldLength;
                            TextBox1.Font.Size = Font_Size;
                            if (iControlWidth != 0)
                            {
                                TextBox1.Width = iControlWidth;
                            }
                            // More than one control line makes the text box multi-line with that
                            // many rows.
                            if (iControlLines > 1)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = iControlLines;
                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][sFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][sFieldName].ToString();
                            }
                            else
                            {
                                TextBox1.Text = sDefaultValue;
                            }
                            tcField.Controls.Add(TextBox1);
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Label")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            LabelSAN = new Label();
                            LabelSAN.ID = sFieldName;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Font.Size = Font_Size;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // Decoding and then encoding makes stored entities show as their
                                // characters and any markup show as text; the default value is
                                // only decoded.
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessMaster_Act.Rows[0][sFieldName].ToString()));
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessLogTemp.Rows[0][sFieldName].ToString()));
                            }
                            else
                            {
                                LabelSAN.Text = Server.HtmlDecode(sDefaultValue);
                            }
                            tcField.Controls.Add(LabelSAN);
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Combo Box")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = sFieldName;
                            // ToolTip carries the table type that
                            // DropDownList1_SelectedIndexChanged uses to find the field's
                            // definition table.
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = isRead;
                            DropDownList1.Font.Size = Font_Size;
                            // Control_Lines 2 turns on AutoPostBack and 3 attaches the field's
                            // Java_Script as a client onchange handler.
                            if (iControlLines == 2)
                            {
                                DropDownList1.AutoPostBack = true;
                            }
                            if (iControlLines == 3)
                            {
                                DropDownList1.Attributes.Add("onchange", dtGroupFields.Rows[iField]["Java_Script"].ToString());
                            }

                            string sTableColumnValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                sTableColumnValue = dtProcessMaster_Act.Rows[0][sFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                sTableColumnValue = dtProcessLogTemp.Rows[0][sFieldName].ToString();
                            }
                            else
                            {
                                sTableColumnValue = sDefaultValue;
                            }
                            sTableColumnValue = sTableColumnValue.Trim();

                            bool isFound = false;
                            // By_Other_DB true: Combo_Value is a query whose @@Id@@ tokens are
                            // filled from controls already on the page; a token whose control is
                            // not found yet, or fails, is skipped and left in the query.
                            if (isByOtherDB)
                            {
                                if (sComboValue.Contains("@@"))
                                {
                                    MatchCollection mcControls = Regex.Matches(sComboValue, "@@.*?.@@");

                                    foreach (Match match in mcControls)
                                    {
                                        try
                                        {
                                            string sControlId = match.Value.Replace("@@", "");
                                            string sControlType2 = this.Page.FindControl(sControlId).GetType().ToString();
                                            if (sControlType2 == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox textBoxValue = (TextBox)this.Page.FindControl(sControlId);
                                                if (textBoxValue != null)
                                                {
                                                    sComboValue = sComboValue.Replace(match.Value, "'" + textBoxValue.Text + "'");
                                                }
                                            }
                                            else
                                            {
                                                DropDownList dropDownValue = (DropDownList)this.Page.FindControl(sControlId);
                                                sComboValue = sComboValue.Replace(match.Value, "'" + dropDownValue.SelectedItem.Text + "'");
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }

                                FunciotnClassObj.BindDropDown(ref DropDownList1, sComboValue);
                                // The stored value is selected when present; otherwise it is
                                // appended as an extra item and selected, so a value the query no
                                // longer returns still shows.
                                if (DropDownList1.Items.FindByValue(sTableColumnValue) != null)
                                    DropDownList1.SelectedValue = sTableColumnValue;

                                if (DropDownList1.SelectedValue == sTableColumnValue)
                                {
                                    isFound = true;
                                }
                                else if (sTableColumnValue != "" && !isFound)
                                {
                                    DropDownList1.Items.Add(sTableColumnValue.Trim());
                                    isFound = true;
                                    DropDownList1.SelectedValue = sTableColumnValue.Trim();
                                }
                            }
                            else
                            {
                                // Static list: a --Select-- entry with an empty value, then each
                                // comma-separated item trimmed, so Combo_Value "Yes, No" gives
                                // --Select--, Yes and No.
                                string[] sDefaultData = sComboValue.Split(new char[] { ',' });
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string sItem in sDefaultData)
                                {
                                    DropDownList1.Items.Add(sItem.Trim());
                                }

                                foreach (string sItem in sDefaultData)
                                {
                                    if (sTableColumnValue == sItem)
                                    {
                                        DropDownList1.SelectedValue = sTableColumnValue;
                                        isFound = true;
                                        break;
                                    }
                                }

                                // A stored value missing from the list is appended and selected,
                                // as in the query branch.
                                if (sTableColumnValue != "" && !isFound)
                                {
                                    DropDownList1.Items.Add(sTableColumnValue.Trim());
                                    isFound = true;
                                    DropDownList1.SelectedValue = sTableColumnValue.Trim();
                                }
                            }

                            if (!isFound)
                            {
                                tcField.Text = sTableColumnValue;
                            }
                            tcField.Controls.Add(DropDownList1);
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "List Box")
                        {
                            // List boxes follow the combo rules but have no --Select-- entry, and
                            // a static list adds items untrimmed.
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            ListBox1 = new ListBox();
                            ListBox1.ID = sFieldName;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Enabled = isRead;
                            ListBox1.Font.Size = Font_Size;

                            string sTableColumnValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                sTableColumnValue = dtProcessMaster_Act.Rows[0][sFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                sTableColumnValue = dtProcessLogTemp.Rows[0][sFieldName].ToString();
                            }
                            else
                            {
                                sTableColumnValue = sDefaultValue;
                            }

                            bool isFound = false;
                            if (isByOtherDB)
                            {
                                FunciotnClassObj.BindListBox(ref ListBox1, sComboValue);
                                ListBox1.SelectedValue = sTableColumnValue;

                                if (ListBox1.SelectedValue == sTableColumnValue)
                                {
                                    isFound = true;
                                }
                                else if (sTableColumnValue != "" && !isFound)
                                {
                                    ListBox1.Items.Add(sTableColumnValue.Trim());
                                    isFound = true;
                                    ListBox1.SelectedValue = sTableColumnValue.Trim();
                                }
                            }
                            else
                            {
                                string[] sDefaultData = sComboValue.Split(new char[] { ',' });

                                foreach (string sItem in sDefaultData)
                                {
                                    ListBox1.Items.Add(sItem);
                                }

                                foreach (string sItem in sDefaultData)
                                {
                                    if (sTableColumnValue == sItem)
                                    {
                                        ListBox1.SelectedValue = sTableColumnValue;
                                        isFound = true;
                                        break;
                                    }
                                }

                                if (sTableColumnValue != "" && !isFound)
                                {
                                    ListBox1.Items.Add(sTableColumnValue.Trim());
                                    isFound = true;
                                    ListBox1.SelectedValue = sTableColumnValue.Trim();
                                }
                            }
                            tcField.Controls.Add(ListBox1);
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Radio Button")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = sFieldName;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Enabled = isRead;
                            RadioButtonList1.Font.Size = Font_Size;

                            // Items come only from the comma-separated Combo_Value; the stored
                            // value is selected only on an exact string match.
                            string[] sDefaultData = sComboValue.Split(new char[] { ',' });

                            // Control_Lines 2 lays the buttons out horizontally.
                            if (iControlLines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }

                            foreach (string sItem in sDefaultData)
                            {
                                RadioButtonList1.Items.Add(sItem);
                            }

                            string sTableColumnValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                sTableColumnValue = dtProcessMaster_Act.Rows[0][sFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                sTableColumnValue = dtProcessLogTemp.Rows[0][sFieldName].ToString();
                            }
                            else
                            {
                                sTableColumnValue = sDefaultValue;
                            }

                            foreach (string sItem in sDefaultData)
                            {
                                if (sTableColumnValue == sItem)
                                {
                                    RadioButtonList1.SelectedValue = sTableColumnValue;
                                    break;
                                }
                            }
                            tcField.Controls.Add(RadioButtonList1);
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Check Box")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = sFieldName;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = isRead;
                            CheckBox1.Font.Size = Font_Size;
                            // Stored values must be Boolean text; without a stored row, a default
                            // of "0" or "1" sets the state and any other default leaves it
                            // unchecked.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                CheckBox1.Checked = Convert.ToBoolean(dtProcessMaster_Act.Rows[0][sFieldName].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Master")
                            {
                                CheckBox1.Checked = Convert.ToBoolean(dtProcessLogTemp.Rows[0][sFieldName].ToString());
                            }
                            else if (sDefaultValue == "0")
                            {
                                CheckBox1.Checked = false;
                            }
                            else if (sDefaultValue == "1")
                            {
                                CheckBox1.Checked = true;
                            }
                            tcField.Controls.Add(CheckBox1);
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "I-Frame")
                        {
                            // The frame ID comes from Field_Description, not Field_Name.
                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = sFieldDescription;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                for (int k = 0; k < dtProcessMaster_Act.Columns.Count; k++)
                                {
                                    // Every "@column@" token in Remarks is replaced by that
                                    // column's value from the customer's row; Remarks is
                                    // lower-cased first, so "page.aspx?id=@Master_Id@" becomes
                                    // "page.aspx?id=" plus the Master_Id value and the rest of the
                                    // address ends up in lower case.
                                    sRemarks = sRemarks.ToLower().Replace("@" + dtProcessMaster_Act.Columns[k].ColumnName.ToLower() + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[k]].ToString());
                                }
                            }

                            myFrame.Attributes.Add("src", sRemarks);

                            // Width and height default to 200; Field_Length serves as the frame
                            // height.
                            if (iControlWidth == 0)
                            {
                                myFrame.Attributes.Add("Width", "200");
                            }
                            else
                            {
                                myFrame.Attributes.Add("Width", iControlWidth.ToString());
                            }

                            if (iFieldLength == 0)
                            {
                                myFrame.Attributes.Add("Height", "200");
                            }
                            else
                            {
                                myFrame.Attributes.Add("Height", iFieldLength.ToString());
                            }

                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            tcField.Controls.Add(myFrame);
                            tcField.ColumnSpan = iControlLines;
                            trFields.Cells.Add(tcField);
                        }
                        else if (sControlType == "Date Time Picker")
                        {
                            tcField = new TableCell();
                            tcField.HorizontalAlign = HorizontalAlign.Left;
                            tcField.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = sFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (isRead == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            TextBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][sFieldName].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    // Only the first ten characters are used, cut at the first
                                    // space; the first two slash-separated parts are then swapped,
                                    // so a value shaped a/b/c is shown as b/a/c.
                                    string sText = dtProcessMaster_Act.Rows[0][sFieldName].ToString().Substring(0, 10);
                                    if (sText.IndexOf(' ') > 0)
                                    {
                                        sText = sText.Substring(0, sText.IndexOf(' '));
                                    }
                                    string[] sDateParts = sText.Split(new char[] { '/' });
                                    TextBox1.Text = sDateParts[1] + "/" + sDateParts[0] + "/" + sDateParts[2];
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][sFieldName].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string sText = dtProcessLogTemp.Rows[0][sFieldName].ToString().Substring(0, 10);
                                    if (sText.IndexOf(' ') > 0)
                                    {
                                        sText = sText.Substring(0, sText.IndexOf(' '));
                                    }
                                    string[] sDateParts = sText.Split(new char[] { '/' });
                                    TextBox1.Text = sDateParts[1] + "/" + sDateParts[0] + "/" + sDateParts[2];
                                }
                            }
                            else if (sDefaultValue != "")
                            {
                                // The default value is swapped the same way, without the
                                // ten-character cut.
                                string[] sDateParts = sDefaultValue.Split(new char[] { '/' });
                                TextBox1.Text = sDateParts[1] + "/" + sDateParts[0] + "/" + sDateParts[2];
                            }

                            tcField.Controls.Add(TextBox1);

                            // The calendar uses dd/MM/yyyy and is added to UpdatePanel2 rather
                            // than to the cell.
                            if (isRead)
                            {
                                AjaxControlToolkit.CalendarExtender CalendarExtender = new AjaxControlToolkit.CalendarExtender();
                                CalendarExtender.ID = "Calender_" + sFieldName;
                                CalendarExtender.Enabled = true;
                                CalendarExtender.Format = "dd/MM/yyyy";
                                CalendarExtender.TargetControlID = sFieldName;
                                UpdatePanel2.ContentTemplateContainer.Controls.Add(CalendarExtender);
                            }
                            trFields.Cells.Add(tcField);
                        }
                    }

                    // Each field row is preceded by an empty row that acts as a spacer.
                    tblFields.Rows.Add(trEmpty);
                    tblFields.Rows.Add(trFields);
                    iStart += iNoOfColumns;
                    // iEnd moves by a full row while enough fields remain and otherwise stops at
                    // the field count, keeping the last partial row in range.
                    if (iEnd + iNoOfColumns <= dtGroupFields.Rows.Count)
                    {
                        iEnd += iNoOfColumns;
                    }
                    else
                    {
                        iEnd = dtGroupFields.Rows.Count;
                    }
                }
            }
        }

        // The whole table, with all its groups, is added to the placeholder as a single control.
        paraPlaceHolder.Controls.Add(tblFields);
    }

    /// <summary>
    /// Runs for each conversation item while TicketDetails binds: it rewrites the conversation text
    /// and binds the attachment grid for that conversation.
    /// </summary>
    protected void TicketDetails_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            Label lblTemp = (Label)e.Item.FindControl("ConversationLabel");
            // The label's bound text is HTML-decoded and passed through FullEmail.SafeHtml, as the
            // ticket body is in getTicketDetails.
            lblTemp.Text = FullEmail.SafeHtml(Server.HtmlDecode(lblTemp.Text));
            Label lblId = (Label)e.Item.FindControl("Conversation_Id");

          GridView gvTemp = (GridView)e.Item.FindControl("gvAttachement");
            {
                
                if (gvTemp != null && lblId != null)
                {

                    // Stored paths become relative links:
                    // "~\TMSAttachment\Tic-42-Con-7Invoice.pdf" turns into
                    // "../TMSAttachment/Tic-42-Con-7Invoice.pdf" after backslashes become slashes,
                    // the tilde is dropped and ".." is prefixed.
                    gvTemp.DataSource = FunciotnClassObj.GetData("SELECT '..'+REPLACE(REPLACE(Attachement_FilePath,'\\','/'),'~','')Attachement_FilePath FROM TMS_Conversation_Attachements WHERE Conversation_Id=" + FunciotnClassObj.StringToInt(lblId.Text));
                    gvTemp.DataBind();
                }
            }
        }
    }

    /// <summary>
    /// Colours each conversation by whether an agent wrote it, reading the row at the item's index
    /// from dtTemp, which must still hold the bound rows.
    /// </summary>
    protected void TicketDetails_ItemCreated(object sender, DataListItemEventArgs e)
    {
        // Only the conversation log query at the fallback branch includes ISAgent; binds from the
        // lock paths leave items uncoloured.
        if (dtTemp.Rows.Count > 0 && dtTemp.Columns.Contains("ISAgent"))
        {
            if (Convert.ToBoolean(dtTemp.Rows[e.Item.ItemIndex]["ISAgent"]))
            {
                e.Item.BackColor = System.Drawing.Color.SkyBlue;
                e.Item.ToolTip = "By Agent";
            }
            else
            {
                e.Item.BackColor = System.Drawing.Color.Thistle;
                e.Item.ToolTip = "By User";
            }
        }
    }

    /// <summary>
    /// Adds the customer notifications after a ticket is closed. Email and SMS bodies come from the
    /// templates of the chosen final status, or else from the queue's close-ticket templates; the
    /// customer's number and address come from earlier conversations of the ticket. An email row is
    /// added only when an address, an account, a subject and a body are all known, and an SMS row
    /// whenever a number is known.
    /// </summary>
    private void CloseTicketSMSEmail()
    {
        string sCustomerNo = "";
        string sCustomerEmail = "";
        string sCustomerEmailSubject = "";
        DataTable dtStatus;
        string sCloseTicketEmailBody = "";
        string sCloseTicketSMSBody = "";
        int iCloseTicketEmailTemplateId = 0;
        int iCloseTicketSMSTemplateId = 0;

        // Missing template ids stay 0 and their body lookups then return no text, which lets the
        // queue fallbacks below apply.
        dtStatus = FunciotnClassObj.GetData("SELECT Email_Template,SMS_Template from TMS_Status_Master where status_id=" + FunciotnClassObj.StringToInt(CStatus_Id.SelectedValue));
        if (dtStatus.Rows.Count > 0)
        {
            iCloseTicketEmailTemplateId = FunciotnClassObj.StringToInt(dtStatus.Rows[0]["Email_Template"].ToString());
            iCloseTicketSMSTemplateId = FunciotnClassObj.StringToInt(dtStatus.Rows[0]["SMS_Template"].ToString());


        }

        sCloseTicketEmailBody = FunciotnClassObj.ExecuteScalarString("SELECT Template_Body from TMS_Template_Master where Template_id=" + iCloseTicketEmailTemplateId + " and isSMSTemplate=0");
        sCloseTicketSMSBody = FunciotnClassObj.ExecuteScalarString("SELECT Template_Body from TMS_Template_Master where Template_id=" + iCloseTicketSMSTemplateId);

        //Replace Ticket_Id, Email_Subject, Ticket_Status, Remarks field
        sCloseTicketEmailBody = sCloseTicketEmailBody.Replace("##Ticket_Id##", Ticket_Id.Text).Replace("##Email_Subject##", CSubject.Text.Replace("'", "''")).Replace("##Ticket_Status##", CStatus_Id.SelectedItem.Text.Replace("'", "''")).Replace("##Remarks", CText.Text.Replace("'", "''").Trim());
        // Placeholders are filled with the ticket id, the closing subject, the chosen status name
        // and the closing remarks, as in the Update Status branch.
        sCloseTicketSMSBody = sCloseTicketSMSBody.Replace("##Ticket_Id##", Ticket_Id.Text).Replace("##Email_Subject##", CSubject.Text.Replace("'", "''")).Replace("##Ticket_Status##", CStatus_Id.SelectedItem.Text.Replace("'", "''")).Replace("##Remarks", CText.Text.Replace("'", "''").Trim());

        // The queue row supplies the fallback templates, the sending account and the SMS subject;
        // Rows[0] is read below, so the ticket's queue must exist.
        dtMain = FunciotnClassObj.GetData("SELECT Queue_Name,EmailTemp.Email_Subject,SMSTemp.Email_Subject SMS_Subject,EmailTemp.Template_Body,SMSTemp.Template_Body SMSTemplate,Email_Id,Account_Id FROM TMS_Queue_Master LEFT JOIN TMS_Template_Master SMSTemp ON SMSTemp.Template_Id=TMS_Queue_Master.close_Ticket_SMS LEFT JOIN TMS_Template_Master EmailTemp ON EmailTemp.Template_Id=TMS_Queue_Master.close_Ticket_Email LEFT JOIN TMS_Email_Accounts ON TMS_Email_Accounts.Account_Id=TMS_Queue_Master.Default_Account_Id WHERE Queue_Id='" + Queue_Id.Text + "'");
        // if status doesn't have email template or sms template then use the queue's close ticket templates
        if (sCloseTicketEmailBody == "")
        {
            sCloseTicketEmailBody = dtMain.Rows[0]["Template_Body"].ToString();
        }


        if (sCloseTicketSMSBody == "")
        {
            sCloseTicketSMSBody = dtMain.Rows[0]["SMSTemplate"].ToString();
        }

        // The customer number is the first phone number recorded on any conversation of this
        // ticket.
        sCustomerNo = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM TMS_Conversation_Master WHERE phone_no is not null and phone_no !='' and Ticket_Id= " + Ticket_Id.Text);

        // The customer address is the sender of an incoming email; the subject of an incoming
        // email is appended to the closing subject later.
        sCustomerEmail = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 [FROM] FROM TMS_Conversation_Master WHERE [FROM] is not null and [FROM] !='' AND Conversation_Type='Incoming Email' and Ticket_Id= " + Ticket_Id.Text);
        sCustomerEmailSubject = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Subject FROM TMS_Conversation_Master WHERE Conversation_Type='Incoming Email' and Ticket_Id= " + Ticket_Id.Text);

        if (sCustomerEmail == "")
        {
            // Without an incoming email, the To of an incoming call is used instead.
            sCustomerEmail = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 [To] FROM TMS_Conversation_Master WHERE [To] is not null and [To] !='' AND Conversation_Type='Incoming Call' and Ticket_Id= " + Ticket_Id.Text);
        }


        if (sCustomerEmail != "" && dtMain.Rows[0]["Email_Id"].ToString() != "" && dtMain.Rows[0]["Email_Subject"].ToString() != "" && sCloseTicketEmailBody != "")
        {
            // The subject is the queue template subject plus " SUB:-" and the customer's original
            // subject when one exists; the row goes out from the queue's default account with
            // Email_Status 'New'.
            FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, "", dtMain.Rows[0]["Account_Id"].ToString(), dtMain.Rows[0]["Email_Id"].ToString().Replace("'", "''"), sCustomerEmail.Replace("'", "''"), "", "", dtMain.Rows[0]["Email_Subject"].ToString().Replace("'", "").Trim() + (sCustomerEmailSubject != "" ? " SUB:-" + sCustomerEmailSubject.Replace("'", "''") : ""), Server.HtmlDecode(sCloseTicketEmailBody).Replace("'", "''"), FunciotnClassObj.StringToInt(CStatus_Id.SelectedValue).ToString(), Priority_Id.Text, Queue_Id.Text, dtMain.Rows[0]["Account_Id"].ToString(), "New", "None", "0", "0");
        }

        if (sCustomerNo != "")
        {
            // The SMS row is recorded as sent by the current login to the customer number, with
            // SMS_Status 'New'.
            FunciotnClassObj.AddTicketConversation(Ticket_Action.SelectedValue, Ticket_Id.Text, sCustomerNo.Replace("'", "''"), "0", Session["sLoginName"].ToString(), sCustomerNo.Replace("'", "''"), "", "", dtMain.Rows[0]["SMS_Subject"].ToString().Replace("'", "").Trim(), sCloseTicketSMSBody, FunciotnClassObj.StringToInt(CStatus_Id.SelectedValue).ToString(), Priority_Id.Text, Queue_Id.Text, Session["iLoginId"].ToString(), "None", "New", "0", "0");
        }


    }


    protected void TicketDetails_DataBinding(object sender, EventArgs e)
    {

    }
   

    /// <summary>
    /// Inserts one conversation row and returns the new id as text through SCOPE_IDENTITY(), which
    /// the send-email path uses to name attachment copies. Text values are quoted with their single
    /// quotes doubled, numeric ones pass through StringToInt, and Email_Uid and Email_RawContent
    /// are always NULL.
    /// </summary>
    public string AddTicketConversation(string sConversationType, string sTicketId, string sPhoneNo, string sAccountId, string sFrom, string sTo, string sCc, string sBcc, string sSubject, string sConversation, string sStatusId, string sPriorityId, string sQueueId, string sLoginId, string sEmailStatus, string sSMSStatus, string sNoOfTry, string sMaxTry)
    {
        return FunciotnClassObj.ExecuteScalarString("INSERT INTO TMS_Conversation_Master ([Conversation_Date],[Conversation_Type],[Ticket_Id] ,[Phone_No],[Email_Uid],[Account_Id],[From],[To],[Cc],[Bcc],[Subject],[Conversation],[Email_RawContent],[Status_Id],[Priority_Id],[Queue_Id],[Login_Id],[Email_Status],[SMS_Status],[No_Of_Try],[Max_Try]) VALUES (GETDATE(),'" + sConversationType.Replace("'", "''") + "'," + FunciotnClassObj.StringToInt(sTicketId) + ",'" + sPhoneNo.Replace("'", "''") + "',NULL," + FunciotnClassObj.StringToInt(sAccountId) + ",'" + sFrom.Replace("'", "''") + "','" + sTo.Replace("'", "''") + "','" + sCc.Replace("'", "''") + "','" + sBcc.Replace("'", "''") + "','" + sSubject.Replace("'", "''") + "','" + sConversation.Replace("'", "''") + "',NULL," + FunciotnClassObj.StringToInt(sStatusId) + "," + FunciotnClassObj.StringToInt(sPriorityId) + "," + FunciotnClassObj.StringToInt(sQueueId) + "," + FunciotnClassObj.StringToInt(sLoginId) + ",'" + sEmailStatus.Replace("'", "''") + "','" + sSMSStatus.Replace("'", "''") + "'," + FunciotnClassObj.StringToInt(sNoOfTry) + "," + FunciotnClassObj.StringToInt(sMaxTry) + ") ;SELECT SCOPE_IDENTITY()");
    }


   /// <summary>
   /// Adds one file to the pending attachment set in Session["dtEmailAttachment"];
   /// ButtonSubmit_Click reads that set when an email is sent.
   /// </summary>
   protected void btnUploadAttachment_Click(object sender, EventArgs e)
    {
        if (Attachement_Desc.Text.Trim() == "")
        {
            DisplayError("Attachment Description Required.");
            return;
        }

        if (!FileUpload1.HasFile)
        {
            DisplayError("Attachment Required !");
            return;
        }

        if (Session["dtEmailAttachment"] == null)
        {
            // The query provides the four-column layout (id, description, path, fileName) that the
            // grid and the send code expect, plus any rows stored under template id 0.
            Session["dtEmailAttachment"] = dtTemp = FunciotnClassObj.GetData("SELECT Attachement_Id,Attachement_Description,Attachement_Path,'' fileName FROM EmailTemplate_Attachement WHERE Email_Template_Id = 0");
        }
        else
        {
            dtTemp = (DataTable)Session["dtEmailAttachment"];
        }
        string sPath;
        DataRow drNew;


        if (FileUpload1.HasFile && !string.IsNullOrEmpty(Attachement_Desc.Text.Trim()))
        {
            // The stored name is the description without spaces plus the uploaded extension, so a
            // description "Site photo" with an uploaded ".JPG" file gives "Sitephoto.JPG".
            string sFileName = Attachement_Desc.Text.Replace(" ", "").Trim() + System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
            // Characters that are invalid in file names are stripped, and trailing spaces and dots
            // are trimmed.
            foreach (char cInvalid in System.IO.Path.GetInvalidFileNameChars())
            {
                sFileName = sFileName.Replace(cInvalid.ToString(), "");
            }
            sFileName = sFileName.Replace("\\", "").TrimEnd(' ', '.');
            // An empty name or one whose extension is in this server-side page and config list is
            // refused; the comparison is on the lower-cased extension.
            if (sFileName == "" || Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".asax", ".ascx", ".axd", ".svc", ".config", ".cshtml", ".vbhtml", ".master", ".shtml", ".soap", ".rem" }, System.IO.Path.GetExtension(sFileName).ToLower()) >= 0)
            {
                DisplayError("This file type can not be attached.");
                return;
            }
            // Files are saved under ~\Temp by that name, so two uploads with the same description
            // and extension write the same path.
            sPath = "~\\Temp\\" + sFileName;
            FileUpload1.SaveAs(Server.MapPath(sPath));

            drNew = dtTemp.NewRow();
            // Id 0 marks a file uploaded from this page; gvEmailAttachment_RowDeleting deletes
            // only such files from disk.
            drNew[0] = 0;
            drNew[1] = Attachement_Desc.Text.Trim().Replace(" ", "");
            drNew[2] = sPath;
            drNew[3] = sFileName;
            dtTemp.Rows.Add(drNew);
            dtTemp.AcceptChanges();

            // The updated table goes back into session and is rebound, so the grid lists every
            // pending file.
            Session["dtEmailAttachment"] = dtTemp;
            gvEmailAttachment.DataSource = dtTemp;
            gvEmailAttachment.DataBind();
            return;
        }
        
            DisplayError("Description and file are required for email attachement.");
       
    }

    /// <summary>
    /// Removes one pending attachment; e.RowIndex matches the table row because the grid is always
    /// bound straight from this table.
    /// </summary>
    protected void gvEmailAttachment_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtEmailAttachment"];
        
        // Only rows with id 0, the ones uploaded here, have their file deleted from disk.
        if (FunciotnClassObj.StringToInt(dtTemp.Rows[e.RowIndex][0].ToString()) == 0)
        {
            if (System.IO.File.Exists(Server.MapPath(dtTemp.Rows[e.RowIndex]["Attachement_Path"].ToString())))
            {
                System.IO.File.Delete(Server.MapPath(dtTemp.Rows[e.RowIndex]["Attachement_Path"].ToString()));
            }

        }
        // AcceptChanges drops the deleted row at once so later row indexes keep matching the
        // rebound grid.
        dtTemp.Rows[e.RowIndex].Delete();
        dtTemp.AcceptChanges();

        Session["dtEmailAttachment"] = dtTemp;
        gvEmailAttachment.DataSource = dtTemp;
        gvEmailAttachment.DataBind();


    }

    protected void btnUpdateCategory_Click(object sender, EventArgs e)
    {
     
        DisplayMessage("Category and sub category updated Sucessfully !!");
    }
   

    protected void Ticket_Category_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the category rebinds the sub-categories for that category id, dropping the
        // previous sub-category selection.
        FunciotnClassObj.BindDropDown(ref Ticket_SUB_Category, "SELECT TMS_Sub_Category_Id,TMS_Sub_Category_Name FROM TMS_Ticket_Sub_Category_Master WHERE TMS_Category_Id=" + FunciotnClassObj.StringToInt(Ticket_Category.SelectedValue));
    }
}
