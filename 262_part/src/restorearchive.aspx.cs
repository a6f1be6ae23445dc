/*
 * Restores rows from a per-process archive table back into the live tables for that process,
 * behind an admin-password confirmation. On first load the page lists the processes the signed-in
 * user may view. Picking a process fills the second list with that process's archive tables. Save
 * opens a modal password prompt, and its OK button runs a fixed series of SQL batches: master
 * records, campaign mappings, file entries, campaign names and, if the checkbox is ticked, log
 * rows. Each batch inserts only keys the live table lacks, so running the same restore twice adds
 * no duplicates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using System.IO;
using PelnoTecWeb;
using AjaxControlToolkit;

public class RestoreArchive : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected UpdatePanel UpdatePanel2;
    protected DropDownList Process_Name;
    protected CompareValidator CompareValidator2;
    protected DropDownList Archive_Date;
    protected CompareValidator CompareValidator1;
    protected CheckBox Restore_Log_Data;
    protected HiddenField HiddenField1;
    protected ModalPopupExtender Modalpopupextender2;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected ImageButton ImageButton12;
    protected Label Label22;
    protected Label Label52;
    protected TextBox Admin_Password;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected Button btnOk;
    protected Button btnConfirmCancel;
    protected UpdatePanel UpdatePanel3;
    protected HtmlGenericControl confirm;
    protected Label lblCurrentPosition;
    /// <summary>
    /// These three labels are passed by ref to IsAuthenticatedUser on every request, which can set
    /// them from the user's rights on this page.
    /// </summary>
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Typed access to the administrator master page, whose DisplayMessage and DisplayError methods
    /// report the outcome of a restore.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The check runs on every request, postbacks included, and uses the page's file name and
        // the UserId held in session.
        base.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension
           (HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

        if (!IsPostBack)
        {
            // Binding only on the first request keeps the user's selection across postbacks. The
            // join lists only processes where this user has a Process_Rights row with View_Process
            // true and the process status is true.
            FunctionClassObj.BindDropDown(ref Process_Name,
            "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id " +
            " WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The list text is cut from each table name just past the "Process_<pid>_Archive_" prefix.
        // For pid 5 the prefix is 18 characters, so SUBSTRING starts at 19; for pid 12 it is 19
        // characters, so it starts at 20. The list value stays the full table name, which
        // btnOk_Click uses as the source table. Ordering by create_date puts the oldest archive
        // first.
        FunctionClassObj.BindDropDown(ref Archive_Date, "SELECT name,SUBSTRING(name," + (FunctionClassObj.StringToInt(Process_Name.SelectedValue) > 9 ? 20 : 19) + "," + (FunctionClassObj.StringToInt(Process_Name.SelectedValue) > 9 ? 27 : 26) + ") NameDate FROM Sys.tables WHERE name LIKE 'Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Archive_%' ORDER BY create_date");
        Archive_Date.SelectedIndex = 0;
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // This only opens the password popup; the restore itself runs from btnOk_Click.
        Modalpopupextender2.Show();
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
    }

    protected void btnOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The restore goes ahead if the hash of the trimmed input matches the stored password
            // of the user named 'admin', or if the trimmed input with single quotes removed equals
            // MasterPassword().
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                int Result = 0, tmp = 0;
                string SqlQuery = "", Cond = "";
                // The selected table name is wrapped in square brackets, with any ']' doubled, so
                // it can be used as an identifier in the batches below.
                string ArchiveTable = "[" + Archive_Date.SelectedValue.Replace("]", "]]") + "]";

                // Custom field names come from Process_Master, leaving out I-Frame fields. Only
                // those that exist as columns in the archive table are added to Cond, each with a
                // leading comma, so the SQL column lists below stay valid when Cond is empty.
                DataTable DT = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Field_Type NOT IN('I-Frame')");

                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    if (FunctionClassObj.IsColumnExist(Archive_Date.SelectedValue, DT.Rows[i]["Field_Name"].ToString()))
                    {
                            Cond += "," + DT.Rows[i]["Field_Name"].ToString();
                    }
                }

                // For each Master_Id that is in the archive but not in the live master table,
                // ROW_NUMBER partitioned by Master_Id and ordered by Log_Id descending ranks the
                // copies. Only rank 1, the copy with the highest Log_Id, is inserted.
                // IDENTITY_INSERT is switched on so the original Master_Id values are kept, and it
                // is switched off at the end of the same batch because SQL Server allows only one
                // table per session to have it on.
                SqlQuery = "SET IDENTITY_INSERT Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master ON; WITH CTE(RecordRank,Master_Id,Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName" + Cond + ") AS (" +
                    "     SELECT ROW_NUMBER() OVER (PARTITION BY t1.Master_Id ORDER BY Log_Id DESC) RecordRank," +
                    "     t1.Master_Id,Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName" + Cond + "     FROM " + ArchiveTable + " t1" +
                    "     JOIN (SELECT DISTINCT Master_Id FROM " + ArchiveTable +
                    "            EXCEPT            SELECT DISTINCT Master_Id FROM Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master) t2" +
                    "     ON t1.Master_Id = t2.Master_Id" +
                    "\t ) INSERT INTO Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master(Master_Id,Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName" + Cond + ")" +
                    " SELECT Master_Id,Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName" + Cond + " FROM CTE WHERE recordRank = 1; SET IDENTITY_INSERT Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master OFF ";

                // Only this count is kept for the final message. The counts from the campaign,
                // file and campaign-name batches are thrown away.
                Result = FunctionClassObj.ExecuteCommand(SqlQuery);

                // The same latest-row-per-key pattern as the master table, keyed on SrNo this
                // time. The archive column Last_HangupCause_Code is written to the Hangup_Cause
                // column of the mapping table.
                SqlQuery = "SET IDENTITY_INSERT Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping ON; WITH CTE(RowRank,SrNo,Campaign_Id,Customer_Id,Dialed,Agent_Id,Call_Again_Time,Last_Call_Time,Disposition,No_Of_Attempts,Do_Not_Call,Call_Again_PhoneNo, " +
                   "Hangup_Cause,Stop_Calling,Last_Log_Id,File_Id) AS (" +
                   "     SELECT ROW_NUMBER() OVER(PARTITION BY t1.SrNo ORDER BY Log_Id DESC) RowRank," +
                   "t1.SrNo,Campaign_Id,Customer_Id," +
                   "     Dialed,Agent_Id,Call_Again_Time,Last_Call_Time,Disposition,No_Of_Attempts,Do_Not_Call,Call_Again_PhoneNo," +
                   "     Last_HangupCause_Code Hangup_Cause,Stop_Calling,Last_Log_Id,File_Id" +
                   "     FROM " + ArchiveTable + " t1" +
                   "     JOIN (SELECT DISTINCT SrNo FROM " + ArchiveTable + " EXCEPT SELECT SrNo FROM Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping) t2" +
                   "     ON t1.SrNo = t2.SrNo ) INSERT INTO Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping(SrNo,Campaign_Id,Customer_Id," +
                   " Dialed,Agent_Id,Call_Again_Time,Last_Call_Time,Disposition,No_Of_Attempts,Do_Not_Call,Call_Again_PhoneNo, Hangup_Cause," +
                   "Stop_Calling,Last_Log_Id,File_Id) SELECT SrNo,Campaign_Id,Customer_Id, Dialed,Agent_Id,Call_Again_Time,Last_Call_Time,Disposition,No_Of_Attempts," +
                   "Do_Not_Call,Call_Again_PhoneNo, Hangup_Cause,Stop_Calling,Last_Log_Id,File_Id FROM CTE WHERE RowRank = 1; SET IDENTITY_INSERT Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping OFF ";

                FunctionClassObj.ExecuteCommand(SqlQuery);

                // Adds each distinct (FILE_ID, FILE_NAME) pair that the live file table does not
                // have. The UPDATE statements that follow then fill NULL isActive and
                // Mark_For_Deletion with 0 and NULL timestamps with GETDATE(). They apply to every
                // row in the table that has those NULLs, not only to the rows just inserted.
                SqlQuery = "SET IDENTITY_INSERT File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master ON; INSERT INTO File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master(FILE_ID,FILE_NAME) " +
                  " SELECT DISTINCT FILE_ID,FILE_NAME FROM " + ArchiveTable + " EXCEPT " +
                  "  SELECT FILE_ID,FILE_NAME FROM File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master; SET IDENTITY_INSERT File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) +
                  "_Master OFF;UPDATE File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master SET isActive = 0 WHERE isActive IS NULL;UPDATE File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) +
                  "_Master SET Mark_For_Deletion = 0 WHERE Mark_For_Deletion IS NULL;UPDATE File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) +
                  "_Master SET Inserted_on = GETDATE() WHERE Inserted_on IS NULL;UPDATE File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master SET Updated_on = GETDATE() WHERE Updated_on IS NULL;";

                FunctionClassObj.ExecuteCommand(SqlQuery);

                // EXCEPT compares the Id and name together, so a pair is skipped only when the
                // same Id with the same name is already in Campaign_Master.
                SqlQuery = "SET IDENTITY_INSERT Campaign_Master ON; INSERT INTO Campaign_Master(Campaign_Id,Campaign_Name) " +
                    "SELECT DISTINCT Campaign_Id,Campaign_Name FROM " + ArchiveTable +
                    " EXCEPT  SELECT Campaign_Id,Campaign_Name FROM Campaign_Master; SET IDENTITY_INSERT Campaign_Master OFF ";

                FunctionClassObj.ExecuteCommand(SqlQuery);

                // When this box is unchecked, tmp stays 0 and the message reports zero log rows.
                if (Restore_Log_Data.Checked)
                {
                    Cond = "";

                    // The log's extra column list is rebuilt from Process_Log, with the same
                    // existence check against the archive table as for the master fields.
                    DT = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue));

                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        if (FunctionClassObj.IsColumnExist(Archive_Date.SelectedValue, DT.Rows[i]["Field_Name"].ToString()))
                        {
                                Cond += "," + DT.Rows[i]["Field_Name"].ToString();
                        }
                    }

                    // Copies every archive row whose Log_Id is not NULL and is not already in the
                    // live log table, keeping the original Log_Id values. Phone_No_Dialed in the
                    // archive is written to the log's Phone_No column.
                    SqlQuery = "SET IDENTITY_INSERT Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log ON; INSERT INTO Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log" +
                          "(Log_Id,Master_Id,SrNo,Phone_No,Extention_No,Agent_Name,Team_Leader_Id,Start_Time,Pick_Time,End_Time," +
                          " Duration,CallType,CallStatus,Campaign_Id,Unique_Id,Call_Connected,Call_Count,isAlternateNo,CallBack_Dialed_PhoneNo,  CallBack_Dial_Time,HangupCause_Code" + Cond +
                          ") SELECT t1.Log_Id,Master_Id,SrNo,Phone_No_Dialed,Extention_No,Agent_Name,Team_Leader_Id,Start_Time,Pick_Time,End_Time, Duration," +
                          "CallType,CallStatus,Campaign_Id,Unique_Id,Call_Connected,Call_Count,isAlternateNo,CallBack_Dialed_PhoneNo,  " +
                          "CallBack_Dial_Time,HangupCause_Code" + Cond + " FROM " + ArchiveTable + " t1 JOIN " +
                          " (SELECT DISTINCT Log_Id FROM " + ArchiveTable + " EXCEPT SELECT Log_Id FROM Process_" +
                          FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log) t2 ON t1.Log_id = t2.Log_Id WHERE t1.Log_id IS NOT NULL; " +
                          " SET IDENTITY_INSERT Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log OFF; ";

                    // Every batch is its own ExecuteCommand call. If one throws, the batches after
                    // it do not run, while the earlier ones have already been sent.
                    tmp = FunctionClassObj.ExecuteCommand(SqlQuery);
                }

                Master.DisplayMessage(Result.ToString() + " record(s) restorted into master and " + tmp.ToString() + " record(s) restored into log table successfully");
            }
            else
            {
                Master.DisplayMessage("Invalid Password.Unable to process the request.");
            }
        }
        catch (Exception ex)
        {
            // Any exception from the password check or from a batch ends up here, and only its
            // message is shown to the user.
            Master.DisplayError("Error : " + ex.Message);
        }
    }
}
