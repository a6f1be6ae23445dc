/*
 * Lets a logged-in user choose a process, campaign, two date fields, a date range and optionally a
 * file, then bulk-updates calling flags on that process's campaign mapping rows that match.
 * Page_Load checks the session and fills the process list. Changing the process fills the
 * campaign, date-field and file lists, and changing the campaign narrows the file list.
 * btnCallAgain_Click serves three buttons: it validates the selections, builds one shared string
 * of AND clauses, and runs the UPDATE chosen by the clicked button's ID. Table names are built
 * from the process id, so each process has its own tables.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_ChurnDataDateWise : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper used for every query, command, date conversion and number conversion on this
    /// page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Passing true to Redirect ends the response, so nothing below runs without a UserID in
        // session.
        if (Session["UserID"] == null)
        {
            Response.Redirect("~/Admin/LoginMessage.aspx", true);
        }

        // The list is bound only on first load, so a postback keeps the user's choice. It shows
        // only processes the user has rights to that are not closed.
        if (!IsPostBack)
        {

            BindDropDown(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") +
                "' AND IsClosed = 0 ORDER BY Process_Name");
        }
        
    }

    /// <summary>
    /// ddlProcess and ddlCampaign share this handler, and the sender's ID tells them apart.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddl = (DropDownList)sender;
        
        // Index 0 is the "--Select--" placeholder from BindDropDown, so picking it leaves the
        // dependent lists unchanged.
        if(ddl.SelectedIndex <= 0)
            return;

        // The process id is needed even when the campaign changes, because tables are per process:
        // process 7 uses File_7_Master and Campaign_7_Mapping.
        string processId = ToId(ddlProcess.SelectedValue);

        if (ddl.ID == ddlProcess.ID)
        {
            BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + processId +
                                          " ORDER BY Campaign_Name");

            // The From and To lists get the same date or date-time fields. Value and text are both
            // the field name, so SelectedValue is later used as a column name.
            BindDropDown(ref ddlProcessFieldFrom, "SELECT Field_Name,Field_Name FROM PROCESS_MASTER WHERE Field_Type IN('Date','Date Time') AND PID=" + processId);
            BindDropDown(ref ddlProcessFieldTo, "SELECT Field_Name,Field_Name FROM PROCESS_MASTER WHERE Field_Type IN('Date','Date Time') AND PID=" + processId);

            // Only files mapped to a campaign and not marked for deletion are listed. DISTINCT
            // collapses a file mapped to several campaigns into one entry.
            BindDropDown(ref ddlfile, "SELECT DISTINCT File_" + processId + "_Master.File_Id,File_Name FROM File_" + processId + "_Master" +
            " JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + processId + "_Master.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
        }
        else
        {
            // When the campaign changes, the same file query is narrowed to that campaign.
            BindDropDown(ref ddlfile, "SELECT DISTINCT File_" + processId +
                "_Master.File_Id,File_Name FROM File_" + processId + "_Master JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + 
                processId + "_Master.File_Id WHERE Mark_For_Deletion = 0 AND Campaign_id=" + ToId(ddlCampaign.SelectedValue) + " ORDER BY File_Name");
        }
        
    }

    protected void btnCallAgain_Click(object sender, EventArgs e)
    {
        if (ddlProcess.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process !!");
            return;
        }

        if (ddlProcessFieldFrom.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select From Field !!");
            return;
        }

        if (ddlProcessFieldTo.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select To Field !!");
            return;
        }

        if (Start_Time.Text == "")
        {
            Master.DisplayError("From Date Required !!");
            return;
        }

        if (To_Time.Text == "")
        {
            Master.DisplayError("To Date Required !!");
            return;
        }

        // The campaign is required, so the campaign clause below always applies, while attempts
        // and file stay optional.
        if (ddlCampaign.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Campaign !!");
            return;
        }
        
        string SQLQuery = "";
        string SearchCondition = "";
        int AffectedRows = 0;
        string processId = ToId(ddlProcess.SelectedValue);

        // Both dates were already checked as non-empty, so both range clauses are always added.
        // QuoteName brackets the chosen column.
        if (Start_Time.Text != "")
            SearchCondition += " AND " + QuoteName(ddlProcessFieldFrom.SelectedValue) + " >='" + Convert.ToString(FunctionClassObj.DateToMDY(Start_Time.Text)).Replace("'", "''") + "'";

        if (To_Time.Text != "")
            SearchCondition += " AND " + QuoteName(ddlProcessFieldTo.SelectedValue) + " <='" + Convert.ToString(FunctionClassObj.DateToMDY(To_Time.Text)).Replace("'", "''") + "'";

        if (NoOfAttempts.Text != "")
            SearchCondition += " AND  No_Of_Attempts=" + FunctionClassObj.StringToInt(NoOfAttempts.Text);

        if (ddlCampaign.SelectedIndex > 0)
            SearchCondition += " AND  Campaign_id=" + ToId(ddlCampaign.SelectedValue);

        if (ddlfile.SelectedIndex > 0)
            SearchCondition += " AND  file_id=" + ToId(ddlfile.SelectedValue);

        // Each clause starts with " AND ", so SearchCondition can be appended directly after the
        // fixed join condition.
        Button button = (Button)sender;

        if (button.ID == btnCallAgain.ID)
        {
            // Only rows already dialed are reset, with Dialed and Stop_Calling set to 0.
            // Data_Churn_Counter counts NULL as 0, so NULL becomes 1 and 2 becomes 3. This branch
            // writes no user log.
            SQLQuery = "UPDATE Campaign_" + processId + "_Mapping SET Dialed = 0,Stop_Calling = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 FROM Process_" + processId + "_Master,Campaign_" + processId +
                              "_Mapping Campaign_Mapping WHERE Process_" + processId + "_Master.Master_ID = Campaign_Mapping.Customer_ID AND Dialed = 1 " + SearchCondition;

            AffectedRows = FunctionClassObj.ExecuteCommand(SQLQuery);
            Master.DisplayMessage(AffectedRows.ToString() + " Records Set to call again.");
        }
        else if (button.ID == btnStopCalling.ID)
        {
            // Sets the stop flag on every matching row, whether dialed or not.
            SQLQuery = " UPDATE Campaign_" + processId + "_Mapping SET Stop_Calling = 'True' FROM Campaign_" + processId + "_Mapping Campaign_Mapping,Process_" + processId +
                "_Master WHERE Process_" + processId + "_Master.Master_Id = Campaign_Mapping.Customer_Id " + SearchCondition;
           
            AffectedRows = FunctionClassObj.ExecuteCommand(SQLQuery);
            AddUserLog(AffectedRows.ToString() + " Records Set Not to call Search Condition : " + SearchCondition);
           Master.DisplayMessage(AffectedRows.ToString() + " Records Set to Stop Calling");
        }
        else if (button.ID == btnStartCalling.ID)
        {
            // Clears the stop flag on every matching row.
            SQLQuery = " UPDATE Campaign_" + processId + "_Mapping SET Stop_Calling = 'False' FROM Campaign_" + processId + "_Mapping Campaign_Mapping,Process_" + processId +
                "_Master WHERE Process_" + processId + "_Master.Master_Id = Campaign_Mapping.Customer_Id " + SearchCondition;

            AffectedRows = FunctionClassObj.ExecuteCommand(SQLQuery);
            AddUserLog(AffectedRows.ToString() + " Records Set to call Search Condition : " + SearchCondition);
            Master.DisplayMessage(AffectedRows.ToString() + " Records Set to Start Calling");
         }
        
        
    
    }

    /// <summary>
    /// Binds the first column as value and the second as text, then inserts a selected "--Select--"
    /// item with value "0" at index 0. An empty result still gets the placeholder. Any failure is
    /// rethrown with a prefixed message, without the original as inner exception.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable MyTable = FunctionClassObj.GetData(sql);
            templist.DataSource = MyTable;

            if (MyTable.Rows.Count > 0)
            {
                templist.DataValueField = MyTable.Columns[0].ToString();
                templist.DataTextField = MyTable.Columns[1].ToString();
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
        catch (Exception dd)
        {
            throw new Exception("Application Error Bind DropDown :" + dd.Message);
        }
    }

    /// <summary>
    /// The text is parsed as a long and written back out, so only digits reach SQL: " 42 " becomes
    /// "42" and "+5" becomes "5". Non-numeric text throws FormatException, and out-of-range text
    /// throws OverflowException.
    /// </summary>
    private static string ToId(string value)
    {
        return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Wraps the name in brackets and doubles any "]", so "Due]Date" becomes "[Due]]Date]".
    /// </summary>
    private static string QuoteName(string name)
    {
        return "[" + name.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Stores the session user, the server time from GetDate() and the description, with single
    /// quotes doubled.
    /// </summary>
    public void AddUserLog(string Log)
    {
        FunctionClassObj.ExecuteCommand("INSERT INTO User_Log(User_Id,Log_Date,Log_Desc) values('" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "',GetDate(),'" + Log.Replace("'", "''") + "')");
    }
}
