/*
 * Looks up the call recordings for a log entry named in the query string, finds each recording's
 * wave file on disk, and lists the playable files in a grid inside a modal popup. Page_Load checks
 * the query values, builds a filter on the process's log table, collects the matching log ids and
 * loads sub-log rows that carry a recording file. GetRecording then rewrites each row's rec_file
 * to a copy under the site's WaveFiles folder or to an http address. The process name that
 * Page_Load reads is kept in a field and reused by GetRecording, so GetRecording must run after
 * it. Rows whose file handling throws are blanked and filtered out before binding.
 */
using AjaxControlToolkit;
using Modules.Collection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Qa_PlayRecording : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Set from the "pid" query value in Page_Load; it forms the table names Process_{pid}_Log and
    /// Process_{pid}_SubLog, and GetRecording uses its length as the prefix to skip in
    /// crm_unique_id.
    /// </summary>
    private string ProcessName = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            DataTable dtLog = new DataTable();
            string Log_Id = string.Empty;
            string Where = string.Empty;
            string type = string.Empty;
            // When any of the three values is absent, only the message is set; execution still
            // reaches the queries below with an empty process name and an empty filter.
            if ((Request.QueryString["Log_id"] != null) && (Request.QueryString["pid"] != null) && (Request.QueryString["type"] != null))
            {
                // Single quotes are doubled so the value stays inside the quoted SQL literal it is
                // pasted into.
                Log_Id = Request.QueryString["Log_id"].ToString().Replace("'", "''");
                ProcessName = Request.QueryString["pid"].ToString();
                // The process name becomes part of a table name, so only letters, digits and
                // underscores are accepted; "Sales_01" passes, "a-b" ends the request.
                if (!ProcessName.All(ch => char.IsLetterOrDigit(ch) || ch == '_'))
                {
                    lblMessage.Text = "Try again later!!";
                    return;
                }
                type = Request.QueryString["type"].ToString();
                // type "1" selects that log only, "2" also requires the agent name kept in
                // session, and any other value selects every log sharing that log's Master_Id.
                if (type == "1")
                {
                    Where = " and Log_Id='" + Log_Id + "' ";
                }
                else if (type == "2")
                {
                    Where = " and Log_Id='" + Log_Id + "' and Agent_Name='" + Convert.ToString(Session["RecordingAgent"]).Replace("'", "''") + "'";
                }
                else
                {
                    Where = " and Master_Id=(select top 1 Master_Id from Process_" + ProcessName + "_Log where Log_Id='" + Log_Id + "')";
                }
            }
            else
            {
                lblMessage.Text = "Try again later!!";
            }
            // COALESCE builds a comma-separated id list, so ids 5, 7 and 9 give "5,7,9", which is
            // pasted into the IN clause of the next query.
            string Logs = FunctionClassObj.ExecuteScalarString(" DECLARE @List VARCHAR(8000) SELECT @List = COALESCE(@List + ',', '') + CAST(log_id AS VARCHAR) from Process_" + ProcessName + "_Log where 1=1 " + Where + " SELECT @List  ");
            // Sub-log rows are joined to their log by crm_unique_id and kept only when rec_file is
            // neither NULL nor empty.
            DataTable dt = FunctionClassObj.GetData("select psl.crm_unique_id,rec_file from  Process_" + ProcessName + "_SubLog psl left join process_" + ProcessName + "_log pl on psl.crm_unique_id=pl.Crm_unique_Id where Log_Id in(" + Logs + ") AND rec_file IS NOT NULL and rec_file !=''");

            if (dt.Rows.Count > 0)
            {
                string[] Wave_File = dt.AsEnumerable().Select(r => r.Field<string>("rec_file")).ToArray();
                GetRecording(dt);
            }
            else
            {
                lblMessage.Text = "You Don't have Recording";
            }

        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error :" + ex.Message + " ";
        }
    }
    protected void GetRecording(DataTable dt)
    {
        //***** used to keep wav when recording is on machine
        string Wave_Address = "";
        string Ip_Address = "";
        string Backup_Path = "";
        // Holds the process name, not a row id; it serves as the PID in the query below and as the
        // prefix length when cutting the date folder out of crm_unique_id.
        string Crm_Unique_Id = ProcessName;
        DataTable dtPath = FunctionClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup");
        //***** used to get recording when get backup path option is on
        string Process_Backup_File = FunctionClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + Crm_Unique_Id + "");
        string Fname = "";
        if (dtPath.Rows.Count > 0)
        {
            // A backslash is appended so a folder name can be concatenated directly.
            Wave_Address = dtPath.Rows[0]["Wave_Address"].ToString() + "\\";
            Ip_Address = dtPath.Rows[0]["Ip_Address"].ToString();
            Backup_Path = dtPath.Rows[0]["Recording_Backup_Path"].ToString();
        }
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (!string.IsNullOrEmpty(dt.Rows[i]["rec_file"].ToString()))
            {
                // Keeps the text after the last '/', so "calls/abc.wav" becomes "abc.wav"; a value
                // with no '/' stays whole.
                string File_Name = dt.Rows[i]["rec_file"].ToString().Substring(dt.Rows[i]["rec_file"].ToString().LastIndexOf('/') + 1);
                // Hyphens are removed, the process-name length is skipped and the next 8
                // characters are kept: process "12" and id "12-ABCDEFGH-x" give "ABCDEFGH". This
                // sits outside the try below, so a short id throws to Page_Load's catch and the
                // grid is never bound.
                Fname = dt.Rows[i]["crm_unique_id"].ToString().Replace("-", "").Substring(Crm_Unique_Id.Length, 8);
                try
                {
                    string strDateFold = "";
                    // The "yyyy-dd-MM" placeholder is replaced by Fname split 4-2-2, so "ABCDEFGH"
                    // becomes "ABCD-EF-GH"; without the placeholder Fname is appended as a
                    // subfolder.
                    if (Wave_Address.Contains("yyyy-dd-MM") && Fname.Length == 8)
                    {
                        strDateFold = Wave_Address.Replace("yyyy-dd-MM", Fname.Substring(0, 4) + "-" + Fname.Substring(4, 2) + "-" + Fname.Substring(6, 2)) + "\\";
                    }
                    else
                    {
                        strDateFold = Wave_Address + Fname + "\\";
                    }
                    // The first search matches any file containing the name, and a missing folder
                    // yields an empty array instead of throwing.
                    string[] files = System.IO.Directory.Exists(strDateFold) ? System.IO.Directory.GetFiles(strDateFold, "*" + File_Name + "*") : new string[0];
                    if (files.Length <= 0)
                    {
                        // Second attempt: the process's recording folder under the wave address,
                        // then the Fname subfolder.
                        strDateFold = Wave_Address + Process_Backup_File + "\\" + Fname + "\\";
                        files = System.IO.Directory.Exists(strDateFold) ? System.IO.Directory.GetFiles(strDateFold, "*" + File_Name + "*") : new string[0];
                    }
                    // Third attempt, only when both a backup path and a process folder are set;
                    // this search needs an exact name and has no existence check, so a missing
                    // folder throws into the catch below.
                    if (files.Length <= 0 && Backup_Path != "" && Process_Backup_File != "")
                    {
                        strDateFold = Backup_Path + Process_Backup_File + "\\" + Fname + "\\";
                        files = System.IO.Directory.GetFiles(strDateFold, File_Name);
                    }
                    // The first four branches copy every match into WaveFiles, overwriting any
                    // earlier copy, and point rec_file at the last copied name relative to the
                    // page.
                    if (files.Length > 0)
                    {
                        if (Wave_Address.Contains("yyyy-dd-MM") && Fname.Length == 8)
                        {
                            string Path = "";
                            foreach (string name in files)
                            {
                                if (name.Length > 0)
                                {
                                    Path = name.ToString().Substring(name.LastIndexOf('\\') + 1);
                                    System.IO.File.Copy(strDateFold + name.ToString().Substring(name.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + Path, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + Path;
                        }
                        else if (WaveFileAddress.Text.Contains("$"))
                        {
                            string Path = "";
                            foreach (string name in files)
                            {
                                if (name.Length > 0)
                                {
                                    Path = name.ToString().Substring(name.LastIndexOf('\\') + 1);
                                    System.IO.File.Copy(strDateFold + name.ToString().Substring(name.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + Path, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + Path;
                        }
                        else if (Process_Backup_File != "" && strDateFold.Contains(Process_Backup_File))
                        {
                            string Path = "";
                            foreach (string name in files)
                            {
                                if (name.Length > 0)
                                {
                                    Path = name.ToString().Substring(name.LastIndexOf('\\') + 1);
                                    System.IO.File.Copy(strDateFold + name.ToString().Substring(name.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + Path, true);
                                }
                            }

                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + Path;
                        }
                        else if (Backup_Path != "")
                        {
                            string Path = "";
                            foreach (string name in files)
                            {
                                if (name.Length > 0)
                                {
                                    Path = name.ToString().Substring(name.LastIndexOf('\\') + 1);
                                    System.IO.File.Copy(strDateFold + name.ToString().Substring(name.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + Path, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + Path;
                        }
                        else
                        {
                            // Used when no copy branch applies: the row links to a monitor path on
                            // the configured IP, built from Fname and the first match's file name.
                            dt.Rows[i]["rec_file"] = @"http://" + Ip_Address + "//monitor//" + Fname + "//" + System.IO.Path.GetFileName(files[0].ToString());
                        }
                    }
                }
                catch (Exception ae)
                {

                    // An empty rec_file makes the filter below drop this row; the label keeps only
                    // the latest error.
                    dt.Rows[i]["rec_file"] = "";
                    lblMessage.Text = "Error :" + ae.Message + " ";
                }
            }
        }
        // Only rows with a non-empty rec_file reach the grid, which is then shown in the popup.
        GridView3.DataSource = FunctionClassObj.FilterRecords(dt, "rec_file<>''");
        GridView3.DataBind();
        ModalPopupExtender2.Show();
    }
}
