/*
 * Runs a password-gated database upgrade for one process at a time, chosen by the Pid query value.
 * A modal popup asks for a password first. btnConfirmOk_Click then records success in session,
 * caches the highest Pid and seeds a summary message. When Pid is between 1 and the cached MaxPid,
 * Timer1 is enabled. Its tick builds that process's Campaign_{Pid}_Mapping table, its indexes and
 * the IPCapture{Pid} view, then redirects to CampaignMapping.aspx with the next higher Pid. The
 * session keys PasswordChecked, MaxPid and SessionMessage carry state between requests, and an
 * out-of-range Pid shows the collected messages and clears the flags.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Threading;
using System.Web.UI.HtmlControls;

public class Update_CampaignMapping : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected System.Web.UI.Timer Timer1;
    protected HiddenField HiddenField1;
    protected AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected ImageButton ImageButton12;
    protected Label Label22;
    protected Label Label52;
    protected TextBox Admin_Password;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected Button btnConfirmOk;
    protected Button btnConfirmCancel;
    protected UpdatePanel UpdatePanel3;
    protected HtmlGenericControl confirm;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected HtmlForm form1;

    /// <summary>
    /// Every database query, command and index call on this page goes through this one helper
    /// instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();   
    #region Page event
    protected void Page_Load(object sender, EventArgs e)
    {
        // These are reset on each request, so DisplayMessage, which appends, shows only text added
        // during the current request.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        // On a first visit without a confirmed password, only the popup is shown and the method
        // stops; nothing else runs until btnConfirmOk_Click succeeds.
        if (!IsPostBack && Session["PasswordChecked"] == null)
        {
            Modalpopupextender2.Show();
            return;
        }

        if (Session["PasswordChecked"] != null)
        {
            // The highest Pid is read once per session and reused, so processes added later are
            // not counted while it stays cached.
            if (Session["MaxPid"] == null) { Session["MaxPid"] = FunctionClassObj.ExecuteScalar("SELECT IsNull(MAX(Pid),0) FROM Process");}
            // Valid Pids run from 1 to MaxPid. For example, with MaxPid 5, Pid=3 starts the timer,
            // while Pid=6 or Pid=0 falls to the else branch.
            if (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["Pid"])) > 0 && FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["Pid"])) <= FunctionClassObj.StringToInt(Session["MaxPid"].ToString()))
            {
               
                // The work is deferred to Timer1_Tick, which fires on a later postback.
                Timer1.Enabled = true;
            }
            else
            {
                // This shows the accumulated summary, then clears it and the password flag, so
                // another run must enter the password again.
                DisplayMessage(Convert.ToString(Session["SessionMessage"]));
                Session["SessionMessage"] = null;
                Session["PasswordChecked"] = null;
            }
        }
    }

    protected void Page_PreRenderComplete(object sender, EventArgs e)
    {
        // Sets the label inside UpdateProgress1's template; for example, Pid=3 shows
        // "Checking/Creating Table Campaign_3_Mapping".
        if (Request.QueryString["Pid"] != null)
        {
            ((Label)UpdateProgress1.FindControl("ErrorMessage2")).Text = "Checking/Creating Table Campaign_" + FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) + "_Mapping";
        }
	}

    #endregion

    #region Methods

    /// <summary>
    /// For sPid "3", this works with table Campaign_3_Mapping and view IPCapture3, and it needs
    /// Process_3_Master. Both message branches append to Session["SessionMessage"] with ToString(),
    /// so that key must already be set, as btnConfirmOk_Click does.
    /// </summary>
    public void CreateCampaignMapping(string sPid)
    {
        string sCampMap = "Campaign_" + sPid + "_Mapping";
        string sqlCmd = "";
        
        if (!FunctionClassObj.IsTableExist(sCampMap))
        {
            System.Threading.Thread.Sleep(1000);
            sqlCmd = "CREATE TABLE " + sCampMap + "(" +
                                        "[SrNo] [int] IDENTITY(1,1) NOT NULL Primary Key, " +
                                        "[Campaign_Id] [int] NULL, " +
                                        "[Customer_Id] [int] NULL, " +
                                        "[Dialed] [bit] NULL, " +
                                        "[Agent_Id] [varchar](100) NULL, " +
                                        "[Call_Again_Time] [datetime] NULL, " +
                                        "[Last_Call_Time] [datetime] NULL, " +
                                        "[Disposition] [varchar](200) NULL, " +
                                        "[No_Of_Attempts] [int] NULL, " +
                                        "[Do_Not_Call] [bit] NULL, " +
                                        "[DNC_Reason] [varchar](150) NULL, " +
                                        "[Call_Connected] [bit] NULL, " +
                                        "[Unique_Id] [varchar](30) NULL, " +
                                        "[Call_Again_PhoneNo] [varchar](16) NULL, " +
                                        "[Hangup_Cause] [int] NULL, " +
                                        "[Stop_Calling] [bit] NULL, " +
                                        "[File_Id] [int] NULL, " +
                                        "[Last_Log_Id] [int] NULL, " +
                                        "[LastIVRDigit] [char](2) NULL)";

            FunctionClassObj.ExecuteCommand(sqlCmd);
            DataTable dt_Camp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Campaign_Master WHERE Process_Id = " + sPid);
            for (int i = 0; i < dt_Camp.Rows.Count; i++)
            {
                // Copies each campaign's rows from the shared Campaign_Mapping table.
                // IDENTITY_INSERT is turned on so the original SrNo values are kept, and it is
                // turned off in the same batch because SQL Server allows it on for only one table
                // per session.
                FunctionClassObj.ExecuteCommand("SET IDENTITY_INSERT " + sCampMap +
                    " ON;INSERT INTO " + sCampMap + "(SrNo,[Campaign_Id],[Customer_Id],[Dialed],[Agent_Id],[Call_Again_Time],[Last_Call_Time],[Disposition],[No_Of_Attempts],[Do_Not_Call],[DNC_Reason],[Call_Connected],[Unique_Id],[Call_Again_PhoneNo],[Hangup_Cause],[Stop_Calling],[File_Id],[Last_Log_Id],[LastIVRDigit])" +
                    " SELECT SrNo,[Campaign_Id],[Customer_Id],[Dialed],[Agent_Id],[Call_Again_Time],[Last_Call_Time],[Disposition],[No_Of_Attempts],[Do_Not_Call],[DNC_Reason],[Call_Connected],[Unique_Id],[Call_Again_PhoneNo],[Hangup_Cause],[Stop_Calling],[File_Id],[Last_Log_Id],[LastIVRDigit]" +
                    " FROM Campaign_Mapping WHERE Campaign_Id = " + dt_Camp.Rows[i]["Campaign_Id"].ToString() + ";SET IDENTITY_INSERT " + sCampMap + " OFF;");
            }
        }
        else
        {
            // An existing table is left unchanged and no rows are copied into it; only a note is
            // added.
            Session["SessionMessage"] = Session["SessionMessage"].ToString() + " <Br/> " + sCampMap + " Already Exists.";
        }

        // The index steps run in both branches, so a table that already existed also gets these
        // indexes.
        FunctionClassObj.CreateIndex(sCampMap + "_SrNo", sCampMap, "SrNo");
        FunctionClassObj.CreateIndex(sCampMap + "_Campaign_Id", sCampMap, "Campaign_Id");
        FunctionClassObj.CreateIndex(sCampMap + "_Customer_Id", sCampMap, "Customer_Id");
        FunctionClassObj.CreateIndex(sCampMap + "_Agent_Id", sCampMap, "Agent_Id");
        
        // The covering _Capture index is dropped and rebuilt on every run, so its key and INCLUDE
        // columns always match the definition below.
        FunctionClassObj.DropIndex(sCampMap + "_Capture", sCampMap);

        FunctionClassObj.ExecuteCommand("CREATE NONCLUSTERED INDEX " + sCampMap + "_Capture ON " + sCampMap + "(Campaign_Id,Dialed,Call_Again_Time,Do_Not_Call,Stop_Calling) INCLUDE(SrNo,Customer_Id,Agent_Id,File_id)");

        if (FunctionClassObj.IsTableExist("Process_" + sPid + "_Master"))
        {
            string sIPCapture = "IPCapture" + sPid;
            if (FunctionClassObj.IsViewExist(sIPCapture))
            {
                // The view is dropped first because CREATE VIEW fails when the name already
                // exists.
                FunctionClassObj.DropView(sIPCapture);
            }

            // SQL Server requires SCHEMABINDING and the dbo.-qualified names before a view can be
            // indexed. The view keeps only rows that are undialed, in an active file, not stopped
            // and not marked do-not-call. Phone_No uses Call_Again_PhoneNo when it is set and
            // falls back to the master record's number.
            sqlCmd = "CREATE VIEW " + sIPCapture + " with SCHEMABINDING AS SELECT " +
                "SrNo,ISNULL(Call_Again_PhoneNo,Phone_No) Phone_No,Call_Again_Time,Campaign_" + sPid + "_Mapping.Agent_Id,Campaign_" + sPid +
                "_Mapping.Customer_ID,Campaign_Id,No_Of_Attempts,Disposition " +
                "FROM dbo.Campaign_" + sPid + "_Mapping,dbo.Process_" + sPid + "_Master as Process_Master,dbo.File_Master WHERE Campaign_" + sPid + "_Mapping.Customer_ID = Process_Master.Master_ID " +
                " AND Campaign_" + sPid + "_Mapping.File_Id = File_Master.File_Id AND File_Master.isActive = 1 AND Dialed = 0 AND (Stop_Calling IS NULL OR Stop_Calling = 0) AND (Do_Not_Call IS NULL OR Do_Not_Call = 0)";
           
            FunctionClassObj.ExecuteCommand(sqlCmd);
            // A view's first index must be unique clustered, so the SrNo index has to exist before
            // the _Condition index below.
            if (!FunctionClassObj.IsIndexExist(sIPCapture, sIPCapture + "_SrNo"))
            {
                FunctionClassObj.ExecuteCommand("CREATE UNIQUE CLUSTERED INDEX " + sIPCapture + "_SrNo ON " + sIPCapture + "(SrNo ASC)");
            }
            if (!FunctionClassObj.IsIndexExist(sIPCapture, sIPCapture + "_Condition"))
            {
                FunctionClassObj.CreateIndex(sIPCapture + "_Condition", sIPCapture, "SrNo,Call_Again_Time,Campaign_Id,No_Of_Attempts", "Customer_ID,Phone_No");
            }
        }
        else
        {
            // When the master table is missing, only the view is skipped; the table and its
            // indexes above are still built.
            Session["SessionMessage"] = Session["SessionMessage"].ToString() + "<Br/> Error creating IPCapture" + sPid + ".Process_" + sPid + "_Master table does not Exists.";
        }
    }

    #endregion
    #region Ajax controls
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text += msg;
    }

    /// <summary>
    /// Each tick handles one Pid. If a Process row exists, it builds that process's objects; if
    /// not, the Pid is skipped without a message. Either way, the tick then moves on.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            System.Threading.Thread.Sleep(2000);
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Pid) FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Request.QueryString["Pid"])) > 0)
            {
                CreateCampaignMapping(FunctionClassObj.StringToInt(Request.QueryString["Pid"]).ToString());
            }

            System.Threading.Thread.Sleep(1000);
            // ORDER BY Pid puts the next higher Pid first. For example, with Pids 1, 2 and 5 and a
            // current Pid of 2, this redirects to CampaignMapping.aspx?Pid=5.
            Response.Redirect("CampaignMapping.aspx?Pid=" + FunctionClassObj.ExecuteScalarString("SELECT Pid FROM Process WHERE Pid > " + FunctionClassObj.StringToInt(Request.QueryString["Pid"]) + " ORDER BY Pid"));
         
            
        }
        catch (Exception ex)
        {
            // Any failure shows the messages collected so far plus the exception text. The timer
            // is disabled so the step is not retried automatically.
            DisplayMessage(Convert.ToString(Session["SessionMessage"]) + "<Br/>" + ex.Message);
            Timer1.Enabled = false;
        }
    }

    #endregion
    #region Password Ajax
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        // The password passes if the hash of the trimmed input matches the admin user's stored
        // User_Pwd. It also passes if the trimmed input, with apostrophes removed, equals
        // MasterPassword().
        if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'","").CompareTo(FunctionClassObj.MasterPassword()) == 0)
        {
            Session["PasswordChecked"] = "True";
            if (Request.QueryString["Pid"] != null)
            {
                if (Session["MaxPid"] == null)
                {
                    Session["MaxPid"] = FunctionClassObj.ExecuteScalar("SELECT IsNull(MAX(Pid),0) FROM Process");
                }
                if (Session["SessionMessage"] == null)
                {
                    // The header is set only when the key is empty; each later step appends to it.
                    Session["SessionMessage"] = " Software updated successfully.With following errors/message : ";
                }
                if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) > 0 && FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= FunctionClassObj.StringToInt(Session["MaxPid"].ToString()))
                {

                    Timer1.Enabled = true;
                }
                else
                {
                    DisplayMessage(Session["SessionMessage"].ToString());
                    Session["SessionMessage"] = null;
                    Session["PasswordChecked"] = null;
                }
            }
            else
            {
                // Without a Pid in the query string, nothing is processed.
                DisplayMessage("Default Process Id required.");
            }
        }
        else
        {
            DisplayMessage("Invalid Password.Unable to update software.");
        }
    }

    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        // Cancelling leaves the page without running anything.
        Response.Redirect("~//Admin//Default.aspx");
    }
    #endregion
}
