/*
 * Lets an administrator list the files of a chosen process and campaign that are marked for
 * deletion, then unmark, archive or delete them. Page_Load checks rights and fills the process
 * list. Choosing a process fills the campaign list, and Search calls BindGrid, which builds
 * per-process table names from the selected process id and shows call-status counts for each file.
 * Save only opens a confirmation popup; its OK button checks a password, then applies unmark,
 * archive and delete to each grid row in that order and rebinds the grid. Archiving copies a
 * file's joined customer, mapping and log rows into a table named by process and day, then removes
 * them from the live tables inside one transaction scope.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Transactions;

public partial class CreateArchive : MyDataPage, System.Web.SessionState.IRequiresSessionState
{

    #region User Defined

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
    /// <summary>
    /// Typed access to the master page, used for its DisplayError and DisplayMessage calls.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    #endregion

    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs on every request, postbacks included. It passes the page file name, the name
        // without extension, the session user id and the three rights labels by reference.
        IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(Convert.ToString(HttpContext.Current.Request.Url.AbsolutePath)), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        // Binding only on the first load keeps the user's process selection across postbacks;
        // single quotes in the user id are doubled inside the query text.
        if (!IsPostBack)
        {
            // Fill Process Name
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights " +
                                                             " JOIN Process ON Process.Pid = Process_Rights.Process_Id" +
                                                             " WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    #endregion

    #region Events

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Lists the active campaigns of the selected process; the selected value goes through
        // StringToInt before it is placed in the query.
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " +
                                                            FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
        // After binding, the first entry's value is forced to "0", so BindGrid receives "0" as the
        // campaign value when that entry is chosen.
        sCampaign_Name.Items[0].Value = "0";
    }

    /// <summary>
    /// Header checkbox: sets each row's isDelete box to the header's own checked state.
    /// </summary>
    protected void chkDeleteAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkDelete = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isDelete");
            chkDelete.Checked = ((CheckBox)sender).Checked;
        }
    }

    /// <summary>
    /// Same pattern for each row's Archive box.
    /// </summary>
    protected void chkSelectAllForArchive_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkIsCheckedForArchive = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Archive");
            chkIsCheckedForArchive.Checked = ((CheckBox)sender).Checked;
        }
    }

    /// <summary>
    /// Same pattern for each row's isUnmark box.
    /// </summary>
    protected void chkUnmark_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkIsCheckedForUnmark = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isUnmark");
            chkIsCheckedForUnmark.Checked = ((CheckBox)sender).Checked;
        }
    }
    #endregion

    #region Functions

    /// <summary>
    /// Builds a per-file summary of dialing states for the selected process and campaign, limited
    /// to files with Mark_For_Deletion = 1, and binds it to gvFileName.
    /// </summary>
    private void BindGrid()
    {
        // The process id is normalised through StringToInt and used to form table names, e.g.
        // process 7 gives File_7_Master and Campaign_7_Mapping.
        string sPid = FunctionClassObj.StringToInt(Process_Name.SelectedValue).ToString();
        // NotDialed counts rows with Dialed = 0 and no Call_Again_Time. FreshNumber (no
        // disposition and no hangup cause) and CallAgain (either one set) split those same rows,
        // so FreshNumber + CallAgain = NotDialed. DialedNumber also counts undialed rows that have
        // a Call_Again_Time.
        string sSql = "SELECT File_" + sPid + "_Master.File_Id,File_Name,COUNT(SrNo) Total, " +
                    "SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber, " +
                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, " +
                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain " +
                    "FROM File_" + sPid + "_Master JOIN Campaign_" + sPid + "_Mapping C1 ON C1.File_id = File_" + sPid + "_Master.File_Id " +
                    " WHERE Mark_For_Deletion = 1 AND C1.Campaign_Id =" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);

        // File id filter: both bounds above zero give an inclusive range (From 5, To 9 keeps ids 5
        // to 9). Only From gives that exact id, only To gives every id up to it, and neither adds
        // no filter.
        if (FunctionClassObj.StringToInt(File_Id.Text) > 0 && FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
        {
            sSql = sSql + " AND File_" + sPid + "_Master.File_Id >= " + FunctionClassObj.StringToInt(File_Id.Text)
                + " AND File_" + sPid + "_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text);
        }
        else if (FunctionClassObj.StringToInt(File_Id.Text) > 0)
        {
            sSql = sSql + " AND File_" + sPid + "_Master.File_Id = " + FunctionClassObj.StringToInt(File_Id.Text);
        }
        else if (FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
        {
            sSql = sSql + " AND File_" + sPid + "_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text);
        }
        // Rows are grouped per file id, name and IsActive and ordered by file id.
        sSql = sSql + " GROUP BY File_" + sPid + "_Master.File_Id,File_Name,IsActive ORDER BY File_" + sPid + "_Master.File_Id";
        // The result is kept in dtMain and bound to the grid below.
        dtMain = FunctionClassObj.GetData(sSql);

        // An empty result hides the grid and shows an error instead of binding.
        if (dtMain.Rows.Count > 0)
        {
            gvFileName.DataSource = dtMain;
            gvFileName.DataBind();
            gvFileName.Visible = true;
        }
        else
        {
            Master.DisplayError("No File Found for this campaign.");
            gvFileName.Visible = false;
        }
    }
    #endregion

    #region Button Events

    /// <summary>
    /// Only opens the confirmation popup; the unmark, archive and delete work runs in btnOk_Click.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {

        Modalpopupextender2.Show();

    }
    /// <summary>
    /// Resets to the first process entry and rebinds campaigns with Process_Id = -1, so no campaign
    /// rows are listed, then hides the grid.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        gvFileName.Visible = false;

    }

    /// <summary>
    /// Confirmation handler: after the password check, applies each row's checked actions and
    /// reports the counts.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        
        try
        {
            // The trimmed input is accepted if its GetHash matches the stored password of the user
            // named admin, or if, with single quotes removed, it equals MasterPassword().
            if ((FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'")) ||
                (Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0))
            {
                int deletedCount = 0, archiveCount = 0;
                string sPid = FunctionClassObj.StringToInt(Process_Name.SelectedValue).ToString();
                // Each row's file id is read from its checkboxes' ToolTip text.
                for (int i = 0; i < gvFileName.Rows.Count; i++)
                {
                    CheckBox chkDelete = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isDelete");
                    CheckBox chkArchive = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Archive");
                    CheckBox chkIsUnMark = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isUnmark");
    
                    // Clearing Mark_For_Deletion takes the file out of BindGrid's results, so it
                    // drops from the grid after the rebind below.
                    if (chkIsUnMark.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE File_" + sPid + "_Master SET Mark_For_Deletion = 0 WHERE File_Id = "
                                                           + FunctionClassObj.StringToInt(chkIsUnMark.ToolTip));
                    }
                    //archive
                    if (chkArchive.Checked)
                    {
                        // The date stamp is a two-digit day, a two-digit month and a four-digit
                        // year, so every file archived on the same calendar day shares one archive
                        // table. An exception here is rethrown and ends the loop in the catch
                        // below; rows handled before it keep their changes.
                        ArchiveMasterTable(DateTime.Now.ToString("ddMMyyyy"), chkArchive.ToolTip.ToString());
                        archiveCount++;
                    }
                    //delete
                    if (chkDelete.Checked)
                    {
                        // Three statements run in order. They delete the log rows linked through
                        // this file's mapping SrNo values, then the master rows whose Customer_Id
                        // is mapped only to this file (EXCEPT keeps customers also mapped to other
                        // files), and last the mapping rows. The first two need the mapping rows
                        // to still exist.
                        FunctionClassObj.ExecuteCommand("DELETE Process_" + sPid + "_Log FROM " +
                                    "Campaign_" + sPid + "_Mapping WHERE Campaign_" + sPid +
                                    "_Mapping.SrNo = Process_" + sPid  + "_Log.SrNo AND File_Id = " + 
                                    FunctionClassObj.StringToInt(chkDelete.ToolTip) 
                                    + ";DELETE Process_" + sPid + "_Master FROM (SELECT Customer_Id FROM Campaign_"
                                    + sPid + "_Mapping" + " WHERE File_Id = " + FunctionClassObj.StringToInt(chkDelete.ToolTip) 
                                    + " EXCEPT SELECT Customer_Id FROM Campaign_" + sPid + "_Mapping WHERE File_Id <> "
                                    + FunctionClassObj.StringToInt(chkDelete.ToolTip) + ") t1 WHERE t1.Customer_Id = Process_" + 
                                    sPid + "_Master.Master_Id;DELETE Campaign_" + sPid + "_Mapping WHERE File_Id = " +
                                    FunctionClassObj.StringToInt(chkDelete.ToolTip));

                        // The file row itself is removed only for ids above 1, and only once no
                        // mapping rows reference it.
                        if (FunctionClassObj.StringToInt(chkDelete.ToolTip) > 1)
                        {
                            FunctionClassObj.ExecuteCommand("IF NOT EXISTS(SELECT File_Id FROM Campaign_" + sPid + "_Mapping WHERE File_Id = " + 
                                FunctionClassObj.StringToInt(chkDelete.ToolTip) + ")" +
                               "DELETE File_" + sPid + "_Master WHERE File_Id = " + FunctionClassObj.StringToInt(chkDelete.ToolTip));
                        }
                        // Counted for each checked row, even when archiving on the same row
                        // already removed its data.
                        deletedCount++;
                       
                    }
                }
                // Rebinding shows the grid after the changes.
                BindGrid();
                Master.DisplayMessage(deletedCount.ToString() + " file(s) Deleted and " + archiveCount.ToString() + " file(s) Archived successfully");
            }
            else
            {
                Master.DisplayMessage("Invalid Password.Unable to process the request.");
            }
        }
        catch (Exception ex)
        {
            // Any failure stops processing at the current row and shows the exception message.
            Master.DisplayError("Error : " + ex.Message);
        }
    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        BindGrid();
    }

    /// <summary>
    /// Copies one file's data into the day's archive table, deletes it from the log, master and
    /// mapping tables, and removes duplicate archive rows. The archive and all the deletes commit
    /// together or not at all.
    /// </summary>
    public void ArchiveMasterTable(string sDateOfArchive, string sFileId)
    {
        // Work done on connections that enlist in the ambient transaction is rolled back unless
        // ts.Complete() is reached.
        using (TransactionScope ts = new TransactionScope())
        {
            try
            {
                #region CreateTable
                string sPid = FunctionClassObj.StringToInt(Process_Name.SelectedValue).ToString();
                // Fixed columns from the customer master table t1.
                string sCols = " t1.[Master_Id],t1.[Phone_No],t1.[Branch_Id],[SAN_InsertDate],[SAN_FileName]";
                // Process-specific master fields are appended in query order, skipping I-Frame
                // types; fields Name and City would add ",Name,City".
                DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid = " +
                                                              FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Field_Type NOT IN('I-Frame')");
                for (int i = 0; i < dtFields.Rows.Count; i++)
                {
                    sCols += "," + dtFields.Rows[i]["Field_Name"].ToString();
                }
                // Mapping, file, campaign and log columns. Aliases tell apart the mapping's hangup
                // code, the cause text joined from HangupCause_Master and the log's own cause from
                // t3.
                sCols += ",[Branch_Name],Campaign_" + sPid + "_Mapping.[SrNo],Campaign_" + sPid + "_Mapping.[Campaign_Id],[Customer_Id],[Dialed],[Agent_Id],[Call_Again_Time],[Last_Call_Time],[Disposition],[No_Of_Attempts],[Do_Not_Call],[DNC_Reason],[Call_Again_PhoneNo],Campaign_" + sPid + "_Mapping.[Hangup_Cause] [Last_HangupCause_Code],HangupCause_Master.[Hangup_Cause] [Last_Hangup_Cause],[Stop_Calling],[Last_Log_Id],File_" + sPid + "_Master.[File_Id],[File_Name],[Campaign_Name],[Log_Id],t2.[Phone_No] [Phone_No_Dialed],[Extention_No],[Agent_Name],[Team_Leader_Id],[User_Name] [Team_Leader_Name],[Start_Time],[Pick_Time],[End_Time],[Duration],[CallType],[CallStatus],t2.[Unique_Id],t2.[Call_Connected],[Call_Count],[isAlternateNo],[CallBack_Dialed_PhoneNo],[CallBack_Dial_Time]";
                // Process-specific log fields are appended after the fixed log columns.
                dtFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue));
                for (int i = 0; i < dtFields.Rows.Count; i++)
                {
                    sCols += "," + dtFields.Rows[i]["Field_Name"].ToString();
                }
                sCols += ",t2.[HangupCause_Code],t3.Hangup_Cause";

                // Customers are left-joined to this process's campaign mappings, files and log
                // entries. The WHERE on the mapping File_Id keeps only rows mapped to this file,
                // giving one row per log entry, or one row with empty log columns when a mapping
                // has none.
                string sTableData = " FROM Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master t1 LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = t1.Branch_Id "
                + "LEFT JOIN (SELECT Campaign_" + sPid + "_Mapping.*,[Campaign_Name],[Process_Id],[Startdate] ,[Enddate],[Status]," +
                   "[Agent_Mapping],[Type],[Dial_Mode],[Allow_Camp_Transfer],[Pacing] ,[Default_Campaign],[Wrap_Up_Time],[ACD_Code]," +
                   "[Campaign_Color],[Enable_Dial],[Retain_Callback] ,[Prifix_To_Dial] FROM Campaign_" + sPid + "_Mapping JOIN " +
                   "Campaign_Master ON Campaign_" + sPid + "_Mapping.Campaign_Id = Campaign_Master.Campaign_Id AND Process_Id = " +
                   FunctionClassObj.StringToInt(Process_Name.SelectedValue) + ") Campaign_" + sPid + "_Mapping " +
                   "ON t1.Master_Id = Campaign_" + sPid + "_Mapping.Customer_Id LEFT JOIN File_" + sPid + "_Master ON " +
                   "File_" + sPid + "_Master.File_Id = Campaign_" + sPid + "_Mapping.File_Id " +
                   "LEFT JOIN Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log t2 ON t2.SrNo = Campaign_" + sPid + "_Mapping.SrNo " +
                   "LEFT JOIN HangupCause_Master ON Campaign_" + sPid + "_Mapping.Hangup_Cause = HangupCause_Master.HangupCause_Code " +
                   "LEFT JOIN HangupCause_Master t3 ON t2.HangupCause_Code = t3.HangupCause_Code" +
                   " LEFT JOIN User_Master ON t2.Team_Leader_Id = User_Master.User_Id" +
                   " WHERE Campaign_" + sPid + "_Mapping.File_Id = " + FunctionClassObj.StringToInt(sFileId);

                // If the day's table exists, rows are appended by column position with INSERT ...
                // SELECT. Otherwise SELECT INTO creates the table from this same column list.
                if (FunctionClassObj.IsTableExist("Process_" + sPid + "_Archive_" + sDateOfArchive))
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + sPid + "_Archive_" + sDateOfArchive + " SELECT " + sCols + sTableData);
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("SELECT " + sCols + " INTO Process_" + sPid + "_Archive_" + sDateOfArchive + " " + sTableData);
                }

                #endregion

                // Same three ordered deletes as the delete path in btnOk_Click, scoped to this
                // file.
                FunctionClassObj.ExecuteCommand("DELETE Process_" + sPid + "_Log FROM " +
                                        "Campaign_" + sPid + "_Mapping WHERE Campaign_" + sPid +
                                        "_Mapping.SrNo = Process_" + sPid + "_Log.SrNo AND File_Id = " +
                                        FunctionClassObj.StringToInt(sFileId)
                                        + ";DELETE Process_" + sPid + "_Master FROM (SELECT Customer_Id FROM Campaign_"
                                        + sPid + "_Mapping" + " WHERE File_Id = " + FunctionClassObj.StringToInt(sFileId)
                                        + " EXCEPT SELECT Customer_Id FROM Campaign_" + sPid + "_Mapping WHERE File_Id <> "
                                        + FunctionClassObj.StringToInt(sFileId) + ") t1 WHERE t1.Customer_Id = Process_" +
                                        sPid + "_Master.Master_Id;DELETE Campaign_" + sPid + "_Mapping WHERE File_Id = " +
                                        FunctionClassObj.StringToInt(sFileId));

                // As in btnOk_Click, the file row is dropped only for ids above 1 and only when no
                // mappings remain.
                if (FunctionClassObj.StringToInt(sFileId) > 1)
                {
                    FunctionClassObj.ExecuteCommand("IF NOT EXISTS(SELECT File_Id FROM Campaign_" + sPid + "_Mapping WHERE File_Id = " +
                                FunctionClassObj.StringToInt(sFileId) + ")" +
                               " DELETE File_" + sPid + "_Master WHERE File_Id = " + FunctionClassObj.StringToInt(sFileId));
                }

                // Numbers the archive rows within each Log_Id and SrNo pair and deletes those
                // numbered 2 from the day's table.
                FunctionClassObj.ExecuteCommand("WITH CTE(RowRank,Log_Id,SrNo) AS (SELECT ROW_NUMBER() OVER(PARTITION BY Log_Id,SrNo ORDER BY Log_Id DESC) RowRank,Log_Id,SrNo FROM Process_" + sPid + "_Archive_" +
                        sDateOfArchive + ") DELETE CTE WHERE RowRank = 2");

                // Marks the scope complete, so disposal commits the archive insert and the deletes
                // together.
                ts.Complete();
            }
            catch (Exception ex)
            {
                // Shows the error, then rethrows, so the scope is disposed without completing and
                // btnOk_Click's catch also handles it.
                Master.DisplayError("Error : " + ex.Message);
                throw;
            }
        }
    }

    #endregion
}
