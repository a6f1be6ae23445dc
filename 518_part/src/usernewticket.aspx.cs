/*
 * Lets a logged-in agent open a new ticket for a customer, optionally after finding the customer
 * through an address-book search popup. Page_Load authenticates, binds the lookup lists on the
 * first request and, on every request, rebuilds a read-only panel of the customer's process fields
 * through GetTableFields. A DropDownList1_SelectedIndexChanged handler refills one dynamic field
 * from another. Saving runs saveCheck, then saveTicket, which inserts the ticket, its assignment
 * and its conversation and notification rows as separate SQL commands. Session keys such as
 * iLoginId and sQueueId carry the agent between requests, and Ticket_Id's text marks a form that
 * has already been saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data;
using System.Text.RegularExpressions;

/// <summary>
/// Code-behind for the new-ticket page. A new instance handles each request, so all state between
/// requests lives in session, view state and the controls themselves, not in these fields.
/// </summary>
public class TMS_UserNewTicket : System.Web.UI.Page
{
    /// <summary>
    /// Controls from the page markup. ASP.NET assigns each protected field to the markup control
    /// with the same ID, so renaming only one side leaves the field null.
    /// </summary>
    protected HtmlHead Head;
    protected ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Image Company_Logo;
    protected LoginName LoginName1;
    protected Label lblSoftwareVersion;
    protected HyperLink HyperLink2;
    protected HyperLink lnkNewTicket;
    protected LoginStatus LoginStatus2;
    protected LinkButton LinkButton1;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected Label lblMessage;
    protected HtmlGenericControl ShowMessage;
    protected ImageButton ImageButton1;
    protected Label Label3;
    /// <summary>
    /// Criteria boxes for the address-book search in the popup; btnSearch_Click appends a filter
    /// for each one that is filled in.
    /// </summary>
    protected TextBox txtCustomer_Id;
    protected TextBox txtEmail_Id;
    protected TextBox txtName;
    protected TextBox txtPhone_No;
    protected Button btnSearch;
    protected GridView gvSearchResult;
    protected Panel Panel3;
    protected UpdatePanel Search;
    protected HtmlGenericControl AddNew;
    /// <summary>
    /// Holds the id of the ticket created by this form. Label text survives postbacks in view
    /// state, and a value above 0 keeps the save button disabled.
    /// </summary>
    protected Label Ticket_Id;
    protected DropDownList Conversation_Mode;
    protected Label Start_Date;
    /// <summary>
    /// Customer id for the ticket, filled from the CustomerId query string or from a search result.
    /// It is used to look up the customer's Master_Id row and is saved on the ticket.
    /// </summary>
    protected TextBox Customer_Id;
    protected TextBox Master_PhoneNo;
    protected DropDownList Ticket_Queue;
    protected DropDownList Ticket_Category;
    protected CompareValidator CompareValidator7;
    protected AjaxControlToolkit.ValidatorCalloutExtender CompareValidator7_ValidatorCalloutExtender;
    protected DropDownList Ticket_SUB_Category;
    protected PlaceHolder PlaceHolder_Master;
    /// <summary>
    /// Sender accounts for the default queue. The item value is an Account_Id and the text is a
    /// Display_Name&lt;Email_Id&gt; string; saveTicket writes both into outgoing conversation rows
    /// when an item past index 0 is selected.
    /// </summary>
    protected DropDownList Email_From;
    protected TextBox Customer_PhoneNo;
    protected TextBox Customer_EmailId;
    protected TextBox Cc;
    protected TextBox Bcc;
    protected TextBox Subject;
    /// <summary>
    /// The ticket body. saveCheck requires it to be non-empty, and saveTicket stores it
    /// HTML-encoded on both the ticket and the first conversation row.
    /// </summary>
    protected AjaxControlToolkit.HTMLEditor.Editor Ticket_Body_Text;
    /// <summary>
    /// Assignee list. Index 0 is treated as unassigned by saveCheck and saveTicket.
    /// </summary>
    protected DropDownList Agent_Name;
    protected DropDownList Ticket_Priority;
    protected CompareValidator CompareValidator3;
    protected DropDownList Ticket_Status;
    protected Button BtnSave;
    protected LinkButton LinkButton2;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected Label Label1;
    protected Label Label2;
    /// <summary>
    /// Process id that selects the field definitions and the per-process master table. It is filled
    /// from the ProcessId query string or from the default queue's TMS_Queue_Master row.
    /// </summary>
    protected Label Process_Id;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected UpdatePanel UpdatePanel2;
    protected HyperLink HyperLink4;
    protected HtmlForm form1;

    /// <summary>
    /// Helper object used for every database read, write and list binding on this page.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Per-request tables. dtProcessMaster holds the field definitions and dtProcessMaster_Act the
    /// customer's record; both are set in Page_Load before GetTableFields reads them. dtEditCalllog
    /// is a scratch table reused for several lookups.
    /// </summary>
    public DataTable dtProcess, dtProcessMaster, dtProcessLog, dtProcessMaster_Act,
          dtProcessLogTemp, dtProgressivedialing, dtProcessMasterUnique, dtCampaignMapping, dtEditCalllog;
    /// <summary>
    /// Scratch references that GetTableFields points at each control it creates. DropDownList1 is
    /// also reused by the selection handler for the dependent list.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    HtmlGenericControl myFrame;
    HyperLink HyperLink1;
    Label LabelSAN;
    /// <summary>
    /// Default queue of the logged-in agent, reloaded from TMS_Login_Master on every request. It
    /// filters the category and sender-account lists.
    /// </summary>
    int Queueid;

    /// <summary>
    /// Runs for every request. Authentication and the field panel run each time. List binding,
    /// defaults and header text run only on the first request, after which the lists keep their
    /// items through view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // No login and no CustomerId sends the visitor to the login page. A request that carries
        // CustomerId without a login is signed in from the Agent_Name and Agent_Pwd values already
        // in session. With an existing login, neither branch runs. Response.Redirect with one
        // argument ends the request, so the code after it does not run.
        if (Session["iLoginId"] == null && Request.QueryString["CustomerId"] == null)
            Response.Redirect("~/TMS/TMSLogin.aspx");
        else if (Session["iLoginId"] == null)
        {
            // Matches an active login by the name and password taken from session, with single
            // quotes doubled inside the SQL literals.
            dtEditCalllog = FunciotnClassObj.GetData("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval,Default_Queue FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "' AND Login_Password = '" + Convert.ToString(Session["Agent_Pwd"]).Replace("'", "''") + "'");

            if (dtEditCalllog.Rows.Count > 0)
            {
                // Fills the session keys the page reads later: iLoginId for the current agent,
                // sAgentAccountId for the agent's sending account, sLoginName for notification
                // text and the SMS sender, plus the records-per-page and refresh settings.
                Session["iLoginId"] = dtEditCalllog.Rows[0]["Login_Id"].ToString();
                Session["sAgentAccountId"] = dtEditCalllog.Rows[0]["Email_Id"].ToString();
                Session["sLoginName"] = dtEditCalllog.Rows[0]["Login_Name"].ToString();
                Session["iRecordsPerPage"] = dtEditCalllog.Rows[0]["Records_Per_Page"].ToString();
                Session["iRefreshInterval"] = dtEditCalllog.Rows[0]["Refresh_Interval"].ToString();
                Queueid = FunciotnClassObj.StringToInt(dtEditCalllog.Rows[0]["Default_Queue"].ToString());
                // The list starts with "0" so the IN(...) clause built from it is never empty. An
                // agent viewing queues 3 and 7 gets "0,3,7", and an agent with no viewable queues
                // gets just "0".
                string sQueueId = "0";
                // The Login_Id in this query comes from the credential row, because C# evaluates
                // the argument before dtEditCalllog is replaced by the queue rows.
                dtEditCalllog = FunciotnClassObj.GetData("SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dtEditCalllog.Rows[0]["Login_Id"].ToString());
                for (int i = 0; i < dtEditCalllog.Rows.Count; i++)
                    sQueueId += "," + dtEditCalllog.Rows[i]["Queue_Id"].ToString();
                Session["sQueueId"] = sQueueId;
            }
            else
                Response.Redirect("~/TMS/TMSLogin.aspx");
        }

        // Both message panels start hidden on each request. saveCheck, saveTicket and the error
        // path turn one back on.
        ShowError.Visible = ShowMessage.Visible = false;
        // Re-reads the current login's default queue on every request, whichever branch above ran.
        Queueid = FunciotnClassObj.StringToInt(FunciotnClassObj.ExecuteScalarString("select Default_Queue from TMS_Login_Master where Login_Id=" + Convert.ToString(Session["iLoginId"])));
        if (!IsPostBack)
        {
            // Categories linked through TMS_Email_Category to the agent's default queue or to any
            // queue in the session's viewable-queue list.
            FunciotnClassObj.BindDropDown(ref Ticket_Category, "SELECT ticketmaster.TMS_Category_id,ticketmaster.TMS_Category_Name" +
                                                    " from TMS_Ticket_Category_Master ticketmaster join TMS_Email_Category emailcategory on" +
                                                    " ticketmaster.TMS_Category_Id=emailcategory.TMS_Category_id where emailcategory.Queue_id=" + Queueid + " or emailcategory.Queue_Id IN(" + Session["sQueueId"] + ") ");

            // Statuses and priorities are bound in Order_No order, and the second bound item of
            // each is preselected rather than the first.
            FunciotnClassObj.BindDropDown(ref Ticket_Status, "SELECT Status_Id,Status_Name FROM TMS_Status_Master WHERE isActive = 1 ORDER BY Order_No");
            Ticket_Status.SelectedIndex = 1;
            FunciotnClassObj.BindDropDown(ref Ticket_Priority, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master WHERE isActive = 1 ORDER BY Order_No");
            Ticket_Priority.SelectedIndex = 1;
            FunciotnClassObj.BindDropDown(ref Ticket_Queue, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master WHERE isActive = 1  ORDER BY Queue_Name");

            // Agent_Name lists the current login plus the active agents it manages, sorted by
            // name. UNION drops the duplicate row when the current login is its own manager.
            FunciotnClassObj.BindDropDown(ref Agent_Name, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) +
                                                      " UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " ORDER BY Login_Name");
            // Sender accounts are those attached to the default queue, shown as
            // Display_Name<Email_Id>.
            FunciotnClassObj.BindDropDown(ref Email_From, "SELECT TMS_Email_Accounts.Account_Id,Display_Name + '<' + Email_Id + '>' [Email]" +
                                                       " FROM TMS_Email_Accounts   join TMS_Queue_EmailAccount on TMS_Email_Accounts.Account_Id=TMS_Queue_EmailAccount.Account_Id" +
                                                       " where TMS_Queue_EmailAccount.Queue_Id=" + Queueid + "");
            // Preselects the second sender when the list has any items.
            if (Email_From.Items.Count > 0)
                Email_From.SelectedIndex = 1;

            // Shown for display only; the saved ticket takes its start time from GETDATE().
            Start_Date.Text = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss");

            // Preselects the logged-in agent, who is included in Agent_Name by the first SELECT of
            // the UNION above.
            Agent_Name.SelectedValue = Convert.ToString(Session["iLoginId"]);
            // A caller can pre-fill the customer and the process through the CustomerId and
            // ProcessId query string values.
            if (Request.QueryString["CustomerId"] != null)
                Customer_Id.Text = Request.QueryString["CustomerId"].ToString();
            if (Request.QueryString["ProcessId"] != null)
                Process_Id.Text = Request.QueryString["ProcessId"].ToString();

            // Footer, logo and window title text, set on the first request.
            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            HyperLink4.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
            HyperLink4.Text = "Developed By " + FunciotnClassObj.DevelopedBy();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = "Ticket Management System : " + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }

        // A ticket id above 0 in the label means this form has already saved a ticket. The save
        // button stays disabled on later postbacks so a further click does not insert a second
        // ticket.
        if (FunciotnClassObj.StringToInt(Ticket_Id.Text) > 0)
            BtnSave.Enabled = false;

        // Re-reads the login's default queue. When Ticket_Queue has a selection past index 0,
        // Process_Id is taken from that default queue's TMS_Queue_Master row, not from the queue
        // picked in the list.
        string queue = FunciotnClassObj.ExecuteScalarString("SELECT Default_Queue from TMS_Login_Master where Login_id=" + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])));

        if (Ticket_Queue.SelectedIndex > 0)
            Process_Id.Text = FunciotnClassObj.ExecuteScalarString("SELECT Process_Id FROM TMS_Queue_Master WHERE Queue_Id = " + queue + "");

        // With no process id, the dynamic panel is emptied, and the Process_Master query below
        // filters on Pid = 0.
        if (FunciotnClassObj.StringToInt(Process_Id.Text) == 0)
            PlaceHolder_Master.Controls.Clear();
        // Loads the field definitions for the process that are flagged Show_In_TMS, in Order_No
        // order. GetTableFields filters them by group and renders them. The table is also kept in
        // view state under dtProcessMaster.
        ViewState["dtProcessMaster"] = dtProcessMaster = FunciotnClassObj.GetData("SELECT * FROM Process_Master WHERE Show_In_TMS = 1 AND Pid = " + FunciotnClassObj.StringToInt(Process_Id.Text) + " ORDER BY Order_No");
        if (dtProcessMaster.Rows.Count > 0)
        {
            // Loads the customer's record from the per-process table named after the process id,
            // matching Master_Id to the customer id. For example, process 5 reads
            // Process_5_Master. Its first row fills both phone boxes and supplies the values
            // GetTableFields displays.
            dtProcessMaster_Act = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Process_Id.Text) + "_Master WHERE Master_Id = '" + FunciotnClassObj.StringToInt(Customer_Id.Text) + "'");

            if (dtProcessMaster_Act.Rows.Count > 0)
                Customer_PhoneNo.Text = Master_PhoneNo.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            // An empty table, so the Log-row branches in GetTableFields find zero rows and fall
            // through to the master row or the default value.
            dtProcessLogTemp = new DataTable();
            // ASP.NET does not keep dynamic controls between requests, so the field panel is
            // rebuilt on each load, postbacks included. The number of fields per row comes from
            // No_Of_Master_Column and the font size from Font_Size of the Process row. "Master"
            // makes the fields read from dtProcessMaster_Act, and false skips the Call_Status
            // column.
            GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunciotnClassObj.ExecuteScalar("SELECT No_Of_Master_Column FROM Process WHERE Pid=" + FunciotnClassObj.StringToInt(Process_Id.Text)), false, FunciotnClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE Pid=" + FunciotnClassObj.StringToInt(Process_Id.Text)));
        }

        // Passes the SW_Modules value from Company_Setup through EncryptString and reads the
        // result as a number. Below 2, the page registers a client script that calls this.close().
        // This check runs on every request.
        if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
    }


    protected void Customer_Id_TextChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Saves only when saveCheck passes. The button is then disabled again if a ticket id was
    /// produced, including when a later step of saveTicket failed after the insert.
    /// </summary>
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        if (saveCheck())
            saveTicket();
        if (FunciotnClassObj.StringToInt(Ticket_Id.Text) > 0)
            BtnSave.Enabled = false;
    }

    /// <summary>
    /// Writes the ticket and its follow-up rows as separate commands, in this order: ticket insert,
    /// creation log, optional assignment update with its notification email, the incoming-call
    /// conversation, the queue's auto reply email, auto email and auto reply SMS, and finally, when
    /// no agent was picked, a reset of the assignment columns to NULL. No transaction wraps them,
    /// so an exception midway leaves the earlier rows in place, and the catch shows its message.
    /// </summary>
    public void saveTicket()
    {
        try
        {
            string query = "";
            // The ticket goes to the login's default queue, read from TMS_Login_Master, not to the
            // Ticket_Queue selection.
            string Queue_id = FunciotnClassObj.ExecuteScalarString("SELECT Default_Queue from TMS_Login_Master where Login_id=" + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])));

            // The Subject column receives the category's display text. The body is stored
            // HTML-encoded after single quotes are doubled for the SQL literal. [From] is the
            // agent's account id from session.
            query = "INSERT INTO TMS_Ticket_Master ([Ticket_Prefix],[Ticket_Suffix],[Customer_Id],Process_Id,[Subject],[Body_Text],[Start_Date],[From],[To],[Start_Mode]" +
                  ",Status_Id,Priority_Id,Queue_id,Login_Id,[Last_Updated_By],[Last_Updated_On],[isChecked],[Checked_By],[Checked_On],[isAssigned],[Assigned_To],[Assigned_By],[Assigned_On],Category_Name,Sub_Category_Name,Phone_No,Ticket_Created_By) VALUES" +
                  "('','','" + FunciotnClassObj.StringToInt(Customer_Id.Text) + "'," + FunciotnClassObj.StringToInt(Process_Id.Text) + ",'" + Ticket_Category.SelectedItem.Text + "','" + Server.HtmlEncode(Ticket_Body_Text.Content.Replace("'", "''").Trim()) + "',GETDATE(),'" + Convert.ToString(Session["sAgentAccountId"]) + "'";

            // [To] is the customer email with single quotes removed, or an empty string.
            if (!string.IsNullOrEmpty(Customer_EmailId.Text.Trim()))
                query += ",'" + Customer_EmailId.Text.Replace("'", "").Trim() + "'";
            else
                query += ",''";

            // These values fill the remaining columns in the order listed above. After status,
            // priority, queue, login and last-updated-by come isChecked 0, Checked_By 0,
            // Checked_On NULL, isAssigned 0, Assigned_To 0, Assigned_By 0 and Assigned_On NULL.
            // Then come the category and sub-category ids (written into the *_Name columns), the
            // phone number and the creator. The trailing SELECT SCOPE_IDENTITY() returns the
            // identity generated by this insert within the same batch.
            query += ",'Incoming Call'," + Ticket_Status.SelectedValue + "," + Ticket_Priority.SelectedValue + "," + Queue_id + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",GETDATE(),0,0,NULL,0,0,0,NULL,'" + FunciotnClassObj.StringToInt(Ticket_Category.SelectedValue) + "','" + FunciotnClassObj.StringToInt(Ticket_SUB_Category.SelectedValue) + "','" + Customer_PhoneNo.Text.Replace("'", "").Trim() + "'," + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + ");SELECT SCOPE_IDENTITY()";

            // Ticket_Id's text becomes the new ticket number. Every later statement here keys on
            // it, and Page_Load and BtnSave_Click read it to keep the save button disabled.
            Ticket_Id.Text = FunciotnClassObj.ExecuteScalarString(query);
            lblMessage.Text = "Ticket No." + Ticket_Id.Text + " created successfully";
            ShowMessage.Visible = true;

            // Logs the creation against the new ticket and the current login.
            FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "New Ticket", "New Ticket generated successfully");

            // An agent past index 0 marks the ticket as assigned by the current login. If the
            // chosen agent is the current login, the same UPDATE also marks it checked; for
            // example, login 12 assigning to 12 sets isChecked = 1 and Checked_By = 12.
            if (Agent_Name.SelectedIndex > 0)
            {
                query = "UPDATE TMS_Ticket_Master SET Last_Updated_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Last_Updated_On = GETDATE(),";
                if (Agent_Name.SelectedValue == FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()).ToString())
                    query += "isChecked = 1,Checked_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Checked_On = GETDATE(),";

                query += "isAssigned = 1,Assigned_To =" + Agent_Name.SelectedValue + ",Assigned_By = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",Assigned_On = GETDATE(),Ticket_Created_By=" + FunciotnClassObj.StringToInt(Convert.ToString(Session["iLoginId"])) + " WHERE Ticket_Id = " + Ticket_Id.Text + "";

                FunciotnClassObj.ExecuteCommand(query);

                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Ticket Assigned", "Ticket Assigned to " + Agent_Name.SelectedItem.Text);

                // Looks up the assignee's name and mail address through the account linked in
                // TMS_Login_Master.Email_Id. No row comes back when the agent's
                // Email_on_Assignment is off, and then no notification is queued.
                dtEditCalllog = FunciotnClassObj.GetData("SELECT Login_Name,TMS_Email_Accounts.Email_Id FROM TMS_Login_Master JOIN TMS_Email_Accounts ON TMS_Login_Master.Email_Id = TMS_Email_Accounts.Account_Id WHERE Login_Id = '" + Agent_Name.SelectedValue + "' AND Email_on_Assignment = 1");
                if (dtEditCalllog.Rows.Count > 0)
                {
                    query = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES (GETDATE(),'Auto Email On Ticket Assignment'," + Ticket_Id.Text + ",NULL,NULL";


                    // Sender account order: the Email_From selection if one past index 0 is
                    // chosen; else the agent's account from session when it parses above 0; else
                    // the last branch's Default_Account_Id lookup. Each branch appends both the
                    // Account_Id and the Display_Name<Email_Id> text used for [From].
                    if (Email_From.SelectedIndex > 0)
                        query += "," + Email_From.SelectedValue + ",'" + Email_From.SelectedItem.Text + "'";

                    else if (FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) > 0)
                        query += "," + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())) + "'";

                    else
                        query += "," + FunciotnClassObj.StringToInt(dtEditCalllog.Rows[0]["Default_Account_Id"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(dtEditCalllog.Rows[0]["Default_Account_Id"].ToString())) + "'";


                    // The notification's subject and body are the same text, naming the ticket,
                    // the assignee and the assigning login. Email_Status 'New', No_Of_Try 0 and
                    // Max_Try 10 set this row apart from the incoming-call row below, which gets
                    // 'None' and 0.
                    query += ",'" + dtEditCalllog.Rows[0]["Email_Id"].ToString() + "',NULL,NULL,'Ticket Id:- " + Ticket_Id.Text + " assigned to " + dtEditCalllog.Rows[0]["Login_Name"].ToString() + " by " + Session["sLoginName"] + "','Ticket Id:- " + Ticket_Id.Text + " assigned to " + dtEditCalllog.Rows[0]["Login_Name"].ToString() + " by " + Session["sLoginName"] + "',NULL," + Ticket_Status.SelectedValue + "," + Ticket_Priority.SelectedValue + "," + Queue_id + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'New','None',0,10)";
                    FunciotnClassObj.ExecuteCommand(query);

                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Auto Email Notification On Ticket Assignmen", "Email Notification for Ticket Assigngment send to" + dtEditCalllog.Rows[0]["Login_Name"].ToString() + ".");
                }
            }
            // Records the call itself as a conversation on the new ticket, carrying the customer's
            // phone, sender, recipient, Cc, Bcc, subject and body as entered.
            query = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES" +
                    " (GETDATE(),'Incoming Call'," + Ticket_Id.Text + "";

            // With a phone number, the three slots Phone_No, Email_Uid and Account_Id get the
            // phone and two NULLs; without one, all three are NULL.
            if (!string.IsNullOrEmpty(Customer_PhoneNo.Text.Trim()))
                query += ",'" + Customer_PhoneNo.Text.Replace("'", "").Trim() + "',NULL,NULL";
            else
                query += ",NULL,NULL,NULL";

            // Without a sender selection, [From] is looked up from the agent's own account id in
            // session.
            if (Email_From.SelectedIndex > 0)
                query += ",'" + Email_From.SelectedItem.Text + "'";
            else
                query += ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())) + "'";

            if (!string.IsNullOrEmpty(Customer_EmailId.Text.Trim()))
                query += ",'" + Customer_EmailId.Text.Replace("'", "").Trim() + "'";
            else
                query += ",''";

            // Unlike the queued rows around it, this row gets Email_Status and SMS_Status 'None'
            // and Max_Try 0.
            query += ",'" + Cc.Text.Replace("'", "").Trim() + "','" + Bcc.Text.Replace("'", "").Trim() + "','" + Subject.Text.Replace("'", "").Trim() + "','" + Server.HtmlEncode(Ticket_Body_Text.Content.Replace("'", "''").Trim()) + "',NULL," + Ticket_Status.SelectedValue + "," + Ticket_Priority.SelectedValue + "," + Queue_id + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'None','None',0,0)";

            FunciotnClassObj.ExecuteCommand(query);

            //------------Auto Email and Auto SMS Process Start--------------

            DataTable dtAutoEmail = FunciotnClassObj.GetData("SELECT Default_Account_Id,Auto_Reply_Email,Auto_Reply_SMS,Auto_Email_To FROM TMS_Queue_Master WHERE Queue_Id =" + Queue_id);

            #region Auto Reply Email
            // The queue row must exist, because Rows[0] is read without a count check. A missing
            // row throws into the catch after the ticket is already saved. Auto_Reply_Email holds
            // a template id, and a value above 0 together with a customer address triggers the
            // reply.
            if (FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Auto_Reply_Email"].ToString()) > 0 && !string.IsNullOrEmpty(Customer_EmailId.Text.Trim()))
            {
                // A reply is queued only if a sender can be found: a selected Email_From item, a
                // queue default account, or a non-empty agent account in session.
                if (Email_From.SelectedIndex > 0 || FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Default_Account_Id"].ToString()) > 0 || !string.IsNullOrEmpty(Session["sAgentAccountId"].ToString()))
                {
                    query = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES (GETDATE(),'Auto Reply Email'," + Ticket_Id.Text + ",NULL,NULL";

                    if (Email_From.SelectedIndex > 0)
                        query += "," + Email_From.SelectedValue + ",'" + Email_From.SelectedItem.Text + "'";

                    else if (FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) > 0)
                        query += "," + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())) + "'";

                    else
                        query += "," + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Default_Account_Id"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Default_Account_Id"].ToString())) + "'";


                    // The reply's subject and body come from the TMS_Template_Master row whose id
                    // is the queue's Auto_Reply_Email value. The stored body is HTML-decoded
                    // before the insert, and both have quotes doubled for the SQL literal. Cc and
                    // Bcc are copied from the form.
                    query += ",'" + Customer_EmailId.Text.Replace("'", "").Trim() + "','" + Cc.Text.Replace("'", "").Trim() + "','" + Bcc.Text.Replace("'", "").Trim() + "','" + FunciotnClassObj.ExecuteScalarString("SELECT Email_Subject FROM TMS_Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Auto_Reply_Email"].ToString()) + "").Replace("'", "''") + "','" + Server.HtmlDecode(FunciotnClassObj.ExecuteScalarString("SELECT Template_Body FROM TMS_Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Auto_Reply_Email"].ToString()))).Replace("'", "''") + "',NULL," + Ticket_Status.SelectedValue + "," + Ticket_Priority.SelectedValue + "," + Queue_id + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'New','None',0,10)";
                    FunciotnClassObj.ExecuteCommand(query);

                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Auto Reply Email", "Auto reply for new ticket send to customer by email.");
                }
            }
            #endregion

            #region Auto Email

            // Auto_Email_To is the queue's own recipient list. When it is set, the ticket's
            // subject and body are forwarded to it, using the same sender order as above.
            if (!string.IsNullOrEmpty(dtAutoEmail.Rows[0]["Auto_Email_To"].ToString()))
            {
                if (Email_From.SelectedIndex > 0 || FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Default_Account_Id"].ToString()) > 0 || !string.IsNullOrEmpty(Session["sAgentAccountId"].ToString()))
                {
                    query = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES (GETDATE(),'Auto Email'," + Ticket_Id.Text + ",NULL,NULL";

                    if (Email_From.SelectedIndex > 0)
                        query += "," + Email_From.SelectedValue + ",'" + Email_From.SelectedItem.Text + "'";

                    else if (FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) > 0)
                        query += "," + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(Session["sAgentAccountId"].ToString())) + "'";

                    else
                        query += "," + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Default_Account_Id"].ToString()) + ",'" + FunciotnClassObj.ExecuteScalarString("SELECT Display_Name + '<' + Email_Id + '>' FROM TMS_Email_Accounts WHERE Account_Id = " + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Default_Account_Id"].ToString())) + "'";


                    query += ",'" + dtAutoEmail.Rows[0]["Auto_Email_To"].ToString() + "',NULL,NULL,'" + Subject.Text.Replace("'", "''").Trim() + "','" + Server.HtmlEncode(Ticket_Body_Text.Content.Replace("'", "''").Trim()) + "',NULL," + Ticket_Status.SelectedValue + "," + Ticket_Priority.SelectedValue + "," + Queue_id + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'New','None',0,10)";

                    FunciotnClassObj.ExecuteCommand(query);

                    FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Auto Email", "Auto Email for new ticket send to email(s) provided in queue.");
                }
            }
            #endregion

            #region Auto Reply SMS

            // Auto_Reply_SMS holds a template id. With a value above 0 and a phone number, an SMS
            // row is queued whose SMS_Status is 'New' and Email_Status 'None', the reverse of the
            // email rows. Its [From] is the agent's login name, not an account.
            if (FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Auto_Reply_SMS"].ToString()) > 0 && !string.IsNullOrEmpty(Customer_PhoneNo.Text.Replace("'", "").Trim()))
            {
                query = "INSERT INTO TMS_Conversation_Master(Conversation_Date,Conversation_Type,Ticket_Id,Phone_No,Email_Uid,Account_Id,[From],[To],Cc,Bcc,[Subject],[Conversation],Email_RawContent,Status_Id,Priority_Id,Queue_Id,Login_Id,Email_Status,SMS_Status,No_Of_Try,Max_Try) VALUES (GETDATE(),'Auto Reply SMS'," + Ticket_Id.Text + ",'" + Customer_PhoneNo.Text.Replace("'", "").Trim() + "',NULL,NULL,'" + Session["sLoginName"].ToString() + "','" + Customer_PhoneNo.Text.Replace("'", "").Trim() + "','" + Cc.Text.Replace("'", "").Trim() + "','" + Bcc.Text.Replace("'", "").Trim() + "','" + FunciotnClassObj.ExecuteScalarString("SELECT Email_Subject FROM TMS_Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Auto_Reply_SMS"].ToString()) + "") + "','" + FunciotnClassObj.ExecuteScalarString("SELECT Template_Body FROM TMS_Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(dtAutoEmail.Rows[0]["Auto_Reply_SMS"].ToString())) + "',NULL," + Ticket_Status.SelectedValue + "," + Ticket_Priority.SelectedValue + "," + Queue_id + "," + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + ",'None','New',0,10)";
                FunciotnClassObj.ExecuteCommand(query);

                FunciotnClassObj.TicketActionLog(FunciotnClassObj.StringToInt(Ticket_Id.Text), FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()), "Auto Reply SMS", "Auto reply for new ticket send to customer by SMS.");
            }
            #endregion

            //------------Auto Email and Auto SMS Process End--------------
            if (Agent_Name.SelectedIndex <= 0)
                FunciotnClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isAssigned=NULL,Assigned_To=NULL,Assigned_By=NULL,isChecked=NULL,Checked_On=NULL,Assigned_On=NULL,Checked_By=NULL WHERE Ticket_Id=" + FunciotnClassObj.StringToInt(Ticket_Id.Text) + "");
        }
        catch (Exception ex)
        {
            // Any exception in the steps above is shown to the user. The rows already written
            // stay, and Ticket_Id keeps the id when the failure came after the insert.
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Returns false and shows a message when the form may not be saved. The body editor must hold
    /// content, and a ticket with no agent selected may not take any status whose Status_Type is
    /// 'Final Status'. For example, if status 4 is final and Agent_Name is at index 0, choosing
    /// status 4 fails with the closing message.
    /// </summary>
    public bool saveCheck()
    {
        // For Empty TMS Ticket Body
        if (string.IsNullOrEmpty(Ticket_Body_Text.Content))
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Conversation required for a new ticket.";
            return false;
        }

        //Validation for closed status to force it to be asssigned to someone.
        if (Agent_Name.SelectedIndex <= 0)
        {
            // Every final status is checked, since more than one status row may carry that type.
            DataTable statusIDs = FunciotnClassObj.GetData("SELECT Status_Id FROM TMS_Status_Master WHERE Status_Type = 'Final Status'");

            for (int i = 0; i < statusIDs.Rows.Count; i++)
            {
                // Compares as lower-cased strings, because SelectedValue is text and the cell is
                // converted with ToString.
                if (Ticket_Status.SelectedValue.ToLower() == statusIDs.Rows[i][0].ToString().ToLower())
                {
                    ShowError.Visible = true;
                    ErrorMessage.Text = "Before closing a ticket it must be assigned to someone.";
                    Agent_Name.Focus();
                    return false;
                }
            }

        }
        return true;
    }

    /// <summary>
    /// Searches the address book with whichever criteria are filled in and shows the matches in the
    /// popup grid.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // WHERE 1 = 1 lets each optional filter below begin with AND, whichever of them are
        // present. DISTINCT folds the repeated customer rows that the two left joins produce when
        // a customer has several detail rows.
        string query = "SELECT DISTINCT t1.Customer_Id Customer_Id,Customer_Name,Customer_Address FROM TMS_Address_Book t1 LEFT JOIN TMS_Address_Book_Detail t2 ON t1.Customer_Id = t2.Customer_Id LEFT JOIN TMS_Address_Book_Detail1 t3 ON t1.Customer_Id = t3.Customer_Id WHERE 1 = 1 ";

        // The id filter applies only to a positive number; a blank or zero id leaves it out.
        if (FunciotnClassObj.StringToInt(txtCustomer_Id.Text) > 0)
            query += " AND T1.Customer_Id = " + FunciotnClassObj.StringToInt(txtCustomer_Id.Text) + "";

        // Name, phone and email are substring matches with single quotes removed, so ab'c is
        // searched as abc. They are appended in addition to any id filter, so all filled criteria
        // must match.
        if (!string.IsNullOrEmpty(txtName.Text))
            query += " AND Customer_Name LIKE '%" + txtName.Text.Replace("'", "").Trim() + "%'";
        if (!string.IsNullOrEmpty(txtPhone_No.Text))
            query += " AND Phone_No LIKE '%" + txtPhone_No.Text.Replace("'", "").Trim() + "%'";
        if (!string.IsNullOrEmpty(txtEmail_Id.Text))
            query += " AND Email_Id LIKE '%" + txtEmail_Id.Text.Replace("'", "").Trim() + "%'";

        DataTable DT = FunciotnClassObj.GetData(query);
        gvSearchResult.DataSource = DT;
        gvSearchResult.DataBind();
        // The popup is shown from server code after binding so the results appear inside it.
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Copies the picked customer's id into the ticket form.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        // Reads the second cell of the chosen row, so the grid's columns in the markup must keep
        // the customer id at position 1.
        Customer_Id.Text = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        // Refreshes UpdatePanel2 so the changed id is returned in the partial response, and shows
        // the popup again.
        UpdatePanel2.Update();
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Builds one HTML table of captioned controls from field-definition rows and adds it to
    /// paraPlaceHolder. Fields are grouped by Group_Name, each group gets a red header row, and
    /// within a group l fields go on each row in Order_No order. A field normally takes three
    /// cells: caption, colon or required marker, and control. Values come from dtProcessMaster_Act
    /// for "Master" and from dtProcessLogTemp for "Log" when a LogId query string is present,
    /// otherwise from Default_Value. Callers must set both tables first.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType, int Font_Size)
    {
        int a, b;
        Table table1 = new Table();
        table1.Style["class"] = "border";
        table1.CellPadding = 1;
        table1.CellSpacing = 0;
        table1.BorderWidth = 0;
        TableRow tableRow;
        TableRow tableSubRow;
        TableCell tableCell;
        // Group names are read from the definition table itself for the current process. A group
        // whose rows are all filtered out of paraDT renders nothing, because of the row count
        // check below.
        DataTable GroupNames = FunciotnClassObj.GetData("SELECT DISTINCT Group_Name FROM " + tableName + " WHERE Pid = " + FunciotnClassObj.StringToInt(Process_Id.Text) + "");
        for (int d = 0; d < GroupNames.Rows.Count; d++)
        {
            DataTable dttblMaster = new DataTable();
            // Selects this group's fields from paraDT in Order_No order.
            dttblMaster = FunciotnClassObj.FilterRecords(paraDT, "Group_Name = '" + GroupNames.Rows[d][0].ToString() + "'", "Order_No");
            if (dttblMaster.Rows.Count > 0)
            {
                tableRow = new TableRow();
                tableRow.Style["HEIGHT"] = "5px";
                tableRow.Style["BORDER-BOTTOM"] = "#006699 1px solid";

                tableCell = new TableCell();
                // A group named "0" gets a header row with empty red text, which still draws the
                // row's bottom border.
                if (GroupNames.Rows[d][0].ToString() != "0")
                    tableCell.Text = "<font color=red>" + GroupNames.Rows[d][0].ToString() + "</font>";
                else
                    tableCell.Text = "<font color=red></font>";
                tableCell.Font.Bold = true;
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableRow.Cells.Add(tableCell);
                table1.Rows.Add(tableRow);

                // fieldItem is the number of table rows, a ceiling division of the field count by
                // l, and [a, b) is the slice of fields for the current row. With 7 fields and l =
                // 3, fieldItem = 3 and the slices are [0,3), [3,6) and [6,7). An l of 0 makes the
                // division throw DivideByZeroException.
                int fieldItem = dttblMaster.Rows.Count / l;
                if (dttblMaster.Rows.Count % l != 0) fieldItem++;
                a = 0;
                if (dttblMaster.Rows.Count < l)
                    b = dttblMaster.Rows.Count;
                else
                    b = l;

                for (int j = 0; j < fieldItem; j++)
                {
                    tableRow = new TableRow();
                    tableSubRow = new TableRow();

                    for (int i = a; i < b; i++)
                    {
                        string dataRemarks = string.Empty;
                        string dataFieldDesc = string.Empty;
                        string dataFieldType = string.Empty;
                        string dataFieldName = string.Empty;
                        string dataControlType = string.Empty;
                        string dataCallStatus = string.Empty;
                        string dataJava_Script = string.Empty;

                        // Definition columns read for each field. Remarks replaces the caption
                        // unless the control is an I-Frame, where Remarks holds the frame address
                        // instead.
                        dataRemarks = dttblMaster.Rows[i]["Remarks"].ToString();
                        dataFieldDesc = dttblMaster.Rows[i]["Field_Description"].ToString();
                        dataFieldType = dttblMaster.Rows[i]["Field_Type"].ToString();
                        dataFieldName = dttblMaster.Rows[i]["Field_Name"].ToString();
                        dataControlType = dttblMaster.Rows[i]["Control_Type"].ToString();
                        if (CallStatusType)
                            dataCallStatus = dttblMaster.Rows[i]["Call_Status"].ToString();
                        dataJava_Script = string.Empty;
                        if (tableType == "Log")
                            dataJava_Script = dttblMaster.Rows[i]["Java_Script"].ToString();
                        int width = FunciotnClassObj.StringToInt(dttblMaster.Rows[i]["Control_Width"].ToString());
                        int lineNo = FunciotnClassObj.StringToInt(dttblMaster.Rows[i]["Control_Lines"].ToString());
                        int length = FunciotnClassObj.StringToInt(dttblMaster.Rows[i]["Field_Length"].ToString());
                        // enabled is false for every field here. Text boxes therefore render
                        // read-only, lists, radio buttons and check boxes render disabled, and no
                        // calendar is attached to date fields. The HTML editor branch tests the
                        // flag the other way round and stays enabled.
                        bool enabled = false;
                        // Allow_Null and By_Other_DB must hold values Convert.ToBoolean accepts.
                        // For a string, only "True" or "False" in any case is accepted, so "1"
                        // throws FormatException; a DBNull By_Other_DB throws
                        // InvalidCastException.
                        bool allowNull = Convert.ToBoolean(dttblMaster.Rows[i]["Allow_Null"].ToString());
                        string defaultData = dttblMaster.Rows[i]["Default_Value"].ToString();
                        string comboValue = dttblMaster.Rows[i]["Combo_Value"].ToString();
                        bool isOtherDB = Convert.ToBoolean(dttblMaster.Rows[i]["By_Other_DB"]);
                        tableCell = new TableCell();
                        if (dataRemarks != "" && dataControlType != "I-Frame")
                            tableCell.Text = dataRemarks;
                        else
                            tableCell.Text = dataFieldDesc;

                        tableCell.Font.Bold = true;
                        tableCell.Font.Size = Font_Size;
                        tableCell.HorizontalAlign = HorizontalAlign.Left;

                        // I-Frame and Html Editor captions span Control_Lines columns, the same
                        // span given to their control cell.
                        if (dataControlType == "I-Frame" || dataControlType == "Html Editor")
                            tableCell.ColumnSpan = lineNo;
                        tableRow.Cells.Add(tableCell);


                        tableCell = new TableCell();
                        // Required fields (Allow_Null false) get a red asterisk before the colon.
                        if (!allowNull)
                            tableCell.Text += "<font color=red>*</font> :";
                        else
                            tableCell.Text += " :";

                        tableCell.Font.Bold = true;
                        tableCell.Font.Size = Font_Size;
                        tableCell.HorizontalAlign = HorizontalAlign.Left;
                        tableRow.Cells.Add(tableCell);

                        // Add Field Phone No ........................ 
                        if (dataFieldType == "Phone No")
                        {

                            // The Phone No field type is tested before the control type. A phone
                            // field therefore renders as a text box with a Dial button, whatever
                            // its Control_Type says.
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = dataFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (!enabled)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;
                            if (width != 0)
                                TextBox1.Width = width;
                            // Phone boxes are capped at 16 characters regardless of Field_Length.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;
                            // Each branch uses the same value order: the customer master row for
                            // Master fields, then the temporary log row for Log fields when the
                            // LogId query string is present, else the configured default. The
                            // column read is named by Field_Name, so that column must exist in the
                            // row.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                            else
                                TextBox1.Text = defaultData;
                            tableCell.Controls.Add(TextBox1);
                            // The Dial button is added only when no LogId is in session. Its ID is
                            // "Dial" plus the field name, and this method attaches no click
                            // handler to it.
                            if (Session["LogId"] == null)
                            {
                                Button1 = new Button();
                                Button1.ID = "Dial" + dataFieldName;
                                Button1.Text = "Dial";
                                Button1.Style["Position"] = "Static";
                                Button1.Font.Bold = true;
                                Button1.BackColor = System.Drawing.Color.RoyalBlue;
                                Button1.BorderStyle = BorderStyle.None;
                                Button1.ForeColor = System.Drawing.Color.White;
                                Button1.Width = Unit.Pixel(35);
                                tableCell.Controls.Add(Button1);
                            }
                            tableRow.Cells.Add(tableCell);
                        }
                        #region HTML Editor
                        else if (dataControlType == "Html Editor")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;

                            // The editor takes the field name as ID, Control_Width as width with
                            // no zero check, and a fixed height of 250. Stored content is
                            // HTML-decoded before display.
                            AjaxControlToolkit.HTMLEditor.Editor HTMLEditor1 = new AjaxControlToolkit.HTMLEditor.Editor();

                            HTMLEditor1.ID = dataFieldName;
                            // With enabled false, this test sets Enabled to true, so the editor
                            // stays editable.
                            if (!enabled)
                                HTMLEditor1.Enabled = true;
                            else
                                HTMLEditor1.Enabled = false;

                            HTMLEditor1.Width = width;
                            HTMLEditor1.Height = 250;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                HTMLEditor1.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][dataFieldName].ToString());
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                HTMLEditor1.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][dataFieldName].ToString());
                            else
                                HTMLEditor1.Content = Server.HtmlDecode(defaultData);

                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            tableCell.Controls.Add(HTMLEditor1);
                            tableCell.ColumnSpan = lineNo;
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region HyperLink
                        else if (dataControlType == "Hyper Link")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // Hyper Link fields render as a read-only text box holding the
                            // address, plus an Open button. Unlike Text Box fields, the width is
                            // applied even when it is 0, and MaxLength comes from Field_Length.
                            TextBox1 = new TextBox();
                            TextBox1.ID = dataFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (!enabled)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;
                            TextBox1.Width = width; TextBox1.MaxLength = length;
                            TextBox1.Font.Size = Font_Size;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                            else
                                TextBox1.Text = defaultData;
                            tableCell.Controls.Add(TextBox1);
                            if (Session["LogId"] == null)
                            {
                                Button1 = new Button();
                                // Added only when no LogId is in session, with ID "Open" plus the
                                // field name.
                                Button1.ID = "Open" + dataFieldName;
                                Button1.Text = "Open";
                                Button1.Style["Position"] = "Static";
                                Button1.Font.Bold = true;
                                Button1.BackColor = System.Drawing.Color.RoyalBlue;
                                Button1.BorderStyle = BorderStyle.None;
                                Button1.ForeColor = System.Drawing.Color.White;
                                Button1.Width = Unit.Pixel(40);
                                tableCell.Controls.Add(Button1);
                            }
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region Text Box
                        else if (dataControlType == "Text Box")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = dataFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (!enabled)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;
                            TextBox1.MaxLength = length;
                            TextBox1.Font.Size = Font_Size;

                            // A width of 0 keeps the browser default. A Control_Lines value above
                            // 1 switches to a multi-line box with that many rows.
                            if (width != 0) TextBox1.Width = Unit.Pixel(width);
                            if (lineNo > 1)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = lineNo;
                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                            else
                                TextBox1.Text = defaultData;
                            tableCell.Controls.Add(TextBox1);
                            tableRow.Cells.Add(tableCell);

                            // A field of type EMail also feeds the ticket's recipient box. Its
                            // value is appended after a comma unless the box already contains it,
                            // so box A and field B give "A,B". If either the box or the value is
                            // empty, the box is set to the value, so an empty value clears it.
                            // Because the panel is rebuilt on every load, the containment test
                            // stops the same address being appended again on each postback. The
                            // test is a substring match.
                            if (dataFieldType == "EMail")
                            {
                                if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    if (Customer_EmailId.Text != "" && dtProcessMaster_Act.Rows[0][dataFieldName].ToString() != "")
                                    { if (!Customer_EmailId.Text.Contains(dtProcessMaster_Act.Rows[0][dataFieldName].ToString())) Customer_EmailId.Text += "," + dtProcessMaster_Act.Rows[0][dataFieldName].ToString(); }
                                    else
                                        Customer_EmailId.Text = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                                }
                                else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                {
                                    if (Customer_EmailId.Text != "" && dtProcessLogTemp.Rows[0][dataFieldName].ToString() != "")
                                    { if (!Customer_EmailId.Text.Contains(dtProcessLogTemp.Rows[0][dataFieldName].ToString())) Customer_EmailId.Text += "," + dtProcessLogTemp.Rows[0][dataFieldName].ToString(); }
                                    else
                                        Customer_EmailId.Text = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                                }
                            }

                        }
                        #endregion
                        #region Label
                        else if (dataControlType == "Label")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // Label fields show HtmlEncode(HtmlDecode(value)) for stored data, so
                            // text that is already encoded is not encoded twice. The default value
                            // is only decoded, so markup in it renders as HTML.
                            LabelSAN = new Label();
                            LabelSAN.ID = dataFieldName;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessMaster_Act.Rows[0][dataFieldName].ToString()));
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessLogTemp.Rows[0][dataFieldName].ToString()));
                            else
                                LabelSAN.Text = Server.HtmlDecode(defaultData);

                            tableCell.Controls.Add(LabelSAN);
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region Combo Box
                        else if (dataControlType == "Combo Box")
                        {

                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // Combo Box fields render as a drop-down. Its ToolTip holds tableType
                            // ("Master" or "Log"), which DropDownList1_SelectedIndexChanged uses
                            // to pick the Process_Master or Process_Log definition table.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = dataFieldName;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = enabled;
                            DropDownList1.Font.Size = Font_Size;
                            // Control_Lines acts as a behaviour switch here: 2 turns on
                            // AutoPostBack, and 3 attaches the field's Java_Script as the client
                            // onchange handler.
                            if (lineNo == 2)
                            {
                                DropDownList1.AutoPostBack = true;
                            }
                            if (lineNo == 3)
                                DropDownList1.Attributes.Add("onchange", dttblMaster.Rows[i]["Java_Script"].ToString());

                            string dataValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                dataValue = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                dataValue = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                            else
                                dataValue = defaultData;
                            // The value is trimmed before it is matched against the list items.
                            dataValue = dataValue.Trim();

                            bool isAdd = false;
                            // With By_Other_DB set, Combo_Value is a SQL query for the items
                            // rather than a comma list. Each @@Name@@ token is replaced by the
                            // quoted, quote-doubled value of the page control with that ID: a text
                            // box's text or a drop-down's selected text. For example, "... WHERE
                            // Region = @@Region@@" with Region showing North becomes "... WHERE
                            // Region = 'North'".
                            if (isOtherDB)
                            {
                                // For Condition 
                                if (comboValue.Contains("@@"))
                                {
                                    // The lazy pattern matches "@@", at least one character, then
                                    // "@@", so each token is taken separately even when several
                                    // appear.
                                    string value = "@@.*?.@@";
                                    MatchCollection matches = Regex.Matches(comboValue, value);
                                    foreach (Match match in matches)
                                    {

                                        // Any failure for a token, such as no control with that
                                        // ID, is swallowed, and the token stays in the query text.
                                        try
                                        {
                                            string Field = match.Value.Replace("@@", "");
                                            string cType = (this.Page.FindControl(Field)).GetType().ToString();
                                            if (cType == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox txt = (TextBox)this.Page.FindControl(Field);
                                                if (txt != null)
                                                {
                                                    comboValue = comboValue.Replace(match.Value, "'" + txt.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                            else
                                            {
                                                DropDownList dlt = (DropDownList)this.Page.FindControl(Field);
                                                comboValue = comboValue.Replace(match.Value, "'" + dlt.SelectedItem.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        catch (Exception ex) { }
                                    }
                                } // IF Completed 

                                FunciotnClassObj.BindDropDown(ref DropDownList1, comboValue);

                                // If the stored value is not among the bound items, it is added as
                                // an extra item and selected, so saved data still shows.
                                DropDownList1.SelectedValue = dataValue;
                                if (DropDownList1.SelectedValue == dataValue)
                                    isAdd = true;
                                else if (dataValue != "" && !isAdd)
                                {
                                    DropDownList1.Items.Add(dataValue.Trim());
                                    isAdd = true;
                                    DropDownList1.SelectedValue = dataValue.Trim();
                                }
                            }// IF(isOtherDB)
                            else
                            {
                                // Without By_Other_DB, Combo_Value is a comma list. A "--Select--"
                                // item with an empty value goes first, then each trimmed entry, so
                                // "Yes,No" gives --Select--, Yes, No.
                                string[] item = comboValue.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string s1 in item)
                                {
                                    DropDownList1.Items.Add(s1.Trim());
                                }

                                foreach (string s in item)
                                {
                                    if (dataValue == s)
                                    {
                                        DropDownList1.SelectedValue = dataValue;
                                        isAdd = true;
                                        break;
                                    }
                                }

                                // A stored value missing from the list is appended and selected,
                                // as for query-bound lists.
                                if (dataValue != "" && !isAdd)
                                {
                                    DropDownList1.Items.Add(dataValue.Trim());
                                    isAdd = true;
                                    DropDownList1.SelectedValue = dataValue.Trim();
                                }
                            } // ELSE Completed

                            // isAdd stays false only for an empty value. The cell text is then set
                            // to that value before the list is added.
                            if (!isAdd)
                            {
                                tableCell.Text = dataValue;
                            }

                            tableCell.Controls.Add(DropDownList1);
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region List Box
                        else if (dataControlType == "List Box")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // List Box fields follow the Combo Box rules with three differences:
                            // query-bound lists do not resolve @@ tokens, comma lists get no
                            // --Select-- item, and entries are not trimmed.
                            ListBox1 = new ListBox();
                            ListBox1.ID = dataFieldName;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Enabled = enabled;
                            ListBox1.Font.Size = Font_Size;

                            string dataValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                dataValue = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                dataValue = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                            else
                                dataValue = defaultData;

                            bool isAdd = false;
                            if (isOtherDB)
                            {
                                FunciotnClassObj.BindListBox(ref ListBox1, comboValue);

                                ListBox1.SelectedValue = dataValue;
                                if (ListBox1.SelectedValue == dataValue)
                                    isAdd = true;
                                else if (dataValue != "" && !isAdd)
                                {
                                    ListBox1.Items.Add(dataValue.Trim());
                                    isAdd = true;
                                    ListBox1.SelectedValue = dataValue.Trim();
                                }
                            }
                            else
                            {
                                string[] item = comboValue.Split(',');
                                foreach (string s1 in item)
                                {
                                    ListBox1.Items.Add(s1);
                                }

                                foreach (string s in item)
                                {
                                    if (dataValue == s)
                                    {
                                        ListBox1.SelectedValue = dataValue;
                                        isAdd = true;
                                        break;
                                    }
                                }

                                if (dataValue != "" && !isAdd)
                                {
                                    ListBox1.Items.Add(dataValue.Trim());
                                    isAdd = true;
                                    ListBox1.SelectedValue = dataValue.Trim();
                                }
                            }
                            tableCell.Controls.Add(ListBox1);
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region Radio Button
                        else if (dataControlType == "Radio Button")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // Radio Button fields take their items from the comma list, and
                            // Control_Lines 2 lays them out horizontally. The stored or default
                            // value is selected only on an exact match with an entry.
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = dataFieldName;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Enabled = enabled;
                            RadioButtonList1.Font.Size = Font_Size;
                            string[] item = comboValue.Split(',');
                            if (lineNo == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }
                            foreach (string s1 in item)
                            {
                                RadioButtonList1.Items.Add(s1);
                            }
                            string dataValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                dataValue = dtProcessMaster_Act.Rows[0][dataFieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                                dataValue = dtProcessLogTemp.Rows[0][dataFieldName].ToString();
                            else
                                dataValue = defaultData;
                            foreach (string s in item)
                            {
                                if (dataValue == s)
                                {
                                    RadioButtonList1.SelectedValue = dataValue;
                                    break;
                                }
                            }
                            tableCell.Controls.Add(RadioButtonList1);
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region Check Box
                        else if (dataControlType == "Check Box")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // Check Box fields read the stored value with Convert.ToBoolean, which
                            // accepts only "True" or "False" strings. A default of "0" or "1" sets
                            // the box; any other default leaves it unchecked.
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = dataFieldName;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = enabled;
                            CheckBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                CheckBox1.Checked = Convert.ToBoolean(dtProcessMaster_Act.Rows[0][dataFieldName].ToString());
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Master")
                                CheckBox1.Checked = Convert.ToBoolean(dtProcessLogTemp.Rows[0][dataFieldName].ToString());
                            else if (defaultData == "0")
                                CheckBox1.Checked = false;
                            else if (defaultData == "1")
                                CheckBox1.Checked = true;

                            tableCell.Controls.Add(CheckBox1);
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region I-Frame
                        else if (dataControlType == "I-Frame")
                        {
                            // The frame's ID is the field description, not the field name. Its src
                            // is the Remarks text with each @column@ token replaced by that
                            // column's value from the customer master row. The whole Remarks
                            // string is lower-cased first so tokens match regardless of case,
                            // which also lower-cases the rest of the address. For example,
                            // "page?id=@Master_Id@" becomes "page?id=" followed by the row's
                            // Master_Id.
                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = dataFieldDesc;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                for (int col = 0; col < dtProcessMaster_Act.Columns.Count; col++)
                                {
                                    dataRemarks = dataRemarks.ToLower().Replace("@" + dtProcessMaster_Act.Columns[col].ColumnName.ToLower() + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[col]].ToString());
                                }
                            }
                            myFrame.Attributes.Add("src", dataRemarks);
                            // Control_Width sets the frame width and Field_Length its height; each
                            // falls back to 200 when zero.
                            if (width == 0)
                                myFrame.Attributes.Add("Width", "200");
                            else
                                myFrame.Attributes.Add("Width", width.ToString());

                            if (length == 0)
                                myFrame.Attributes.Add("Height", "200");
                            else
                                myFrame.Attributes.Add("Height", length.ToString());

                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            tableCell.Controls.Add(myFrame);
                            tableCell.ColumnSpan = lineNo;
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                        #region DateTimePicker
                        else if (dataControlType == "Date Time Picker")
                        {
                            tableCell = new TableCell();
                            tableCell.HorizontalAlign = HorizontalAlign.Left;
                            tableCell.VerticalAlign = VerticalAlign.Top;
                            // Date fields show the stored value with its first two slash-separated
                            // parts swapped. The first 10 characters are taken, cut at any space,
                            // split on '/' and rejoined, so p/q/r displays as q/p/r. A non-empty
                            // stored value shorter than 10 characters, or with fewer than three
                            // parts, throws. The default value goes through the same swap without
                            // the cut.
                            TextBox1 = new TextBox();
                            TextBox1.ID = dataFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (!enabled)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;
                            TextBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][dataFieldName].ToString() == "")
                                    TextBox1.Text = "";
                                else
                                {
                                    string s = dtProcessMaster_Act.Rows[0][dataFieldName].ToString().Substring(0, 10);
                                    if (s.IndexOf(' ') > 0)
                                        s = s.Substring(0, s.IndexOf(' '));
                                    string[] date = new string[3];
                                    date = s.Split('/');
                                    TextBox1.Text = date[1] + "/" + date[0] + "/" + date[2];
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][dataFieldName].ToString() == "")
                                    TextBox1.Text = "";
                                else
                                {
                                    string s = dtProcessLogTemp.Rows[0][dataFieldName].ToString().Substring(0, 10);
                                    if (s.IndexOf(' ') > 0)
                                        s = s.Substring(0, s.IndexOf(' '));
                                    string[] date = new string[3];
                                    date = s.Split('/');
                                    TextBox1.Text = date[1] + "/" + date[0] + "/" + date[2];
                                }
                            }
                            else if (defaultData != "")
                            {
                                string[] date = new string[3];
                                date = defaultData.Split('/');
                                TextBox1.Text = date[1] + "/" + date[0] + "/" + date[2];
                            }

                            tableCell.Controls.Add(TextBox1);

                            // The calendar extender uses the dd/MM/yyyy format, targets the text
                            // box by ID, and is added to UpdatePanel2 only when enabled. With
                            // enabled false above, date boxes get no calendar here.
                            if (enabled)
                            {
                                AjaxControlToolkit.CalendarExtender Calender = new AjaxControlToolkit.CalendarExtender();
                                Calender.ID = "Calender_" + dataFieldName;
                                Calender.Enabled = true;
                                Calender.Format = "dd/MM/yyyy";
                                Calender.TargetControlID = dataFieldName;
                                UpdatePanel2.ContentTemplateContainer.Controls.Add(Calender);
                            }
                            tableRow.Cells.Add(tableCell);
                        }
                        #endregion
                    }
                    // Each row of fields is preceded by an empty sub-row. The window then moves on
                    // by l fields, with b clamped to the field count for the last row.
                    table1.Rows.Add(tableSubRow);
                    table1.Rows.Add(tableRow);
                    a += l;
                    if ((b + l) <= dttblMaster.Rows.Count)
                        b += l;
                    else
                        b = dttblMaster.Rows.Count;
                }
            }
        }
        // The finished table is added once, after all groups, as the placeholder's last child.
        paraPlaceHolder.Controls.Add(table1);
    }//End GetTableFields 

    /// <summary>
    /// Refills the field that depends on a dynamic drop-down. The sender's definition row, found
    /// through its ToolTip table and its ID as Field_Name, has Java_Script in the form
    /// "Target#SQL". Target names the dependent control, and SQL is its query, with [Condition]
    /// standing for the sender's selected value. For example, "City#SELECT Id,Name FROM City WHERE
    /// State = [Condition]" with 7 selected runs the query with '7' in place of [Condition].
    /// </summary>
    void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList DDLSender = (DropDownList)sender;

        #region Set Dependable
        string isDependent, tempTableName, javaScript,
            Combo_Value, Control_Name, controlType;
        string[] strColName;
        DataTable dt;

        // Each lookup reads the table named Process_ plus the sender's ToolTip, so a Master field
        // reads Process_Master. javaScript and tempTableName receive the same Java_Script text;
        // only tempTableName is split.
        isDependent = FunciotnClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + (DDLSender.ToolTip).ToString() + " Where Pid = '" + Process_Id.Text.Replace("'", "''") + "' AND Field_Name = '" + DDLSender.ID + "'");
        javaScript = FunciotnClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + (DDLSender.ToolTip).ToString() + " WHERE Pid = '" + Process_Id.Text.Replace("'", "''") + "' AND Field_Name = '" + DDLSender.ID + "'");
        tempTableName = FunciotnClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + (DDLSender.ToolTip).ToString() + " WHERE Pid = '" + Process_Id.Text.Replace("'", "''") + "' AND Field_Name = '" + DDLSender.ID + "'");
        // strColName[0] is the target field and strColName[1] its query. Combo_Value is the target
        // field's own comma list.
        strColName = tempTableName.Split('#');
        Combo_Value = FunciotnClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + (DDLSender.ToolTip).ToString() + " WHERE Pid = '" + Process_Id.Text.Replace("'", "''") + "' AND Field_Name = '" + strColName[0].ToString() + "'");

        // An empty By_Other_DB result, as when the sender has no definition row, ends the handler
        // without changing anything.
        if (isDependent == "")
            return;

        #endregion

        #region First Controle
        Control_Name = strColName[0].ToString();
        // The target's type decides the path: a text box receives a single value, and anything
        // else is treated as a drop-down inside PlaceHolder_Master. A null result from FindControl
        // throws NullReferenceException here.
        controlType = (this.Page.FindControl(Control_Name)).GetType().ToString();
        if (controlType == "System.Web.UI.WebControls.TextBox")
        {
            TextBox txt = (TextBox)this.Page.FindControl(Control_Name);
            if (txt != null)
            {
                // After the quoted selection is inserted, every doubled single quote in the query
                // collapses to one. @@ tokens are then resolved as in GetTableFields, but a
                // failing token is not caught here.
                string sqlQuery = strColName[1].ToString().Replace("[Condition]", "'" + DDLSender.SelectedValue + "'").Replace("''", "'");
                if (sqlQuery.Contains("@@"))
                {
                    string value = "@@.*?.@@";
                    MatchCollection matches = Regex.Matches(sqlQuery, value);
                    foreach (Match match in matches)
                    {

                        string Field = match.Value.Replace("@@", "");
                        string cType = (this.Page.FindControl(Field)).GetType().ToString();
                        if (cType == "System.Web.UI.WebControls.TextBox")
                        {
                            TextBox txt1 = (TextBox)this.Page.FindControl(Field);
                            if (txt1 != null)
                            {
                                sqlQuery = sqlQuery.Replace(match.Value, "'" + txt1.Text.Replace("'", "''") + "'");
                            }
                        }
                        else
                        {
                            DropDownList dlt = (DropDownList)this.Page.FindControl(Field);
                            sqlQuery = sqlQuery.Replace(match.Value, "'" + dlt.SelectedItem.Text.Replace("'", "''") + "'");
                        }
                    }
                } // IF Completed 

                // The query's scalar result becomes the text box value.
                txt.Text = FunciotnClassObj.ExecuteScalarString(sqlQuery);
                return;
            }
        }
        else
        {
            // Finds the dependent drop-down inside PlaceHolder_Master by the target field name.
            DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(strColName[0].ToString());
            if (!Convert.ToBoolean(isDependent))
            {
                // When the sender's By_Other_DB is false, the target is refilled from its comma
                // list of Parent-Child pairs. Only children whose parent equals the sender's
                // value, compared trimmed and case-insensitively, are kept. For example,
                // "North-Alpha,North-Beta,South-Gamma" with north selected gives --Select--,
                // Alpha, Beta. Every entry must contain '-', or reading the child throws.
                string[] item = Combo_Value.Split(',');

                while (DropDownList1.Items.Count > 0)
                    DropDownList1.Items.RemoveAt(0);

                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = "";
                foreach (string s1 in item)
                {
                    string[] item1 = s1.Split('-');
                    if (item1[0].ToLower().Trim() == DDLSender.SelectedValue.ToLower().Trim())
                        DropDownList1.Items.Add(item1[1].Trim());
                }
                return;
            }
            else if (DDLSender.SelectedIndex != 0)
            {
                // With a real selection and query-bound data, the target's previous selected value
                // becomes the value of the new --Select-- item. AppendDataBoundItems keeps that
                // item ahead of the rows bound from the query.
                string Temp = DropDownList1.SelectedValue;

                DropDownList1.Items.Clear();
                DropDownList1.AppendDataBoundItems = true;
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = Temp;

                string sqlQuery = strColName[1].ToString().Replace("[Condition]", "'" + DDLSender.SelectedValue + "'").Replace("''", "'");

                if (sqlQuery.Contains("@@"))
                {
                    string value = "@@.*?.@@";
                    MatchCollection matches = Regex.Matches(sqlQuery, value);
                    foreach (Match match in matches)
                    {

                        string Field = match.Value.Replace("@@", "");
                        string cType = (this.Page.FindControl(Field)).GetType().ToString();
                        if (cType == "System.Web.UI.WebControls.TextBox")
                        {
                            TextBox txt = (TextBox)this.Page.FindControl(Field);
                            if (txt != null)
                            {
                                sqlQuery = sqlQuery.Replace(match.Value, "'" + txt.Text.Replace("'", "''") + "'");
                            }
                        }
                        else
                        {
                            DropDownList dlt = (DropDownList)this.Page.FindControl(Field);
                            sqlQuery = sqlQuery.Replace(match.Value, "'" + dlt.SelectedItem.Text.Replace("'", "''") + "'");
                        }
                    }
                } // IF Completed 

                dt = FunciotnClassObj.GetData(sqlQuery);
                DropDownList1.DataSource = dt;
                // The query's first column supplies the item values and its second the display
                // text, so it must return at least two columns.
                DropDownList1.DataTextField = dt.Columns[1].ToString();
                DropDownList1.DataValueField = dt.Columns[0].ToString();
                try
                {
                    // Binding errors are swallowed without a message.
                    DropDownList1.DataBind();
                }
                catch (Exception ex) { }
            }
            else
            {
                // Choosing index 0 of the sender resets the target to a single --Select-- item
                // with an empty value.
                DropDownList1.Items.Clear();
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items[0].Value = "";
            }
        }
        #endregion

    }//End Function
    protected void Ticket_Queue_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// On a category change, refills the sub-category list for that category and replaces the
    /// customer email box with the address configured for the category, discarding what was typed.
    /// Page_Load's field panel runs before this event, so any EMail field value it appended is
    /// replaced too and is appended again on the next load.
    /// </summary>
    protected void Ticket_Category_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunciotnClassObj.BindDropDown(ref Ticket_SUB_Category, "SELECT TMS_Sub_Category_Id,TMS_Sub_Category_Name FROM TMS_Ticket_Sub_Category_Master WHERE TMS_Category_Id=" + FunciotnClassObj.StringToInt(Ticket_Category.SelectedValue) + "");
        Customer_EmailId.Text = FunciotnClassObj.ExecuteScalarString("select Email from TMS_Email_Category where TMS_Category_id='" + Ticket_Category.SelectedValue + "'");
    }
}
