/*
 * Shows a QA reviewer the call recordings linked to a log entry. Page_Load checks the query string
 * and stores the process name in ProcessName, which GetRecording reads later. It then calls a
 * stored procedure and passes the procedure's third result table to GetRecording. GetRecording
 * finds each recording file on disk through GetFiles, which tries up to three folders, and copies
 * matches into the site's WaveFiles folder or builds a monitor URL. It then binds the rows that
 * still have a recording to a grid inside a modal popup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

using System.IO;

public partial class Qa_PlayRecording : MyDataPage
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Set from the pid parameter in Page_Load and read by GetRecording, so Page_Load must run
    /// first.
    /// </summary>
    private string ProcessName = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            DataTable dt = new DataTable();
            string logId = string.Empty;
            string filter = string.Empty;
            string type = string.Empty;
            string Agent = string.Empty;

            // All four parameters are required. If any is missing, the message is set but the
            // method goes on with empty values.
            if (Request.QueryString["Log_id"] != null && Request.QueryString["pid"] != null && Request.QueryString["type"] != null && Request.QueryString["Agent"] != null)
            {
                logId = Request.QueryString["Log_id"].ToString();
                ProcessName = Request.QueryString["pid"].ToString();
                type = Request.QueryString["type"].ToString();
                Agent = Request.QueryString["Agent"].ToString();
                // ProcessName is pasted into table names such as Process_X_Log, where quote
                // escaping cannot apply, so only letters, digits and underscores pass. For
                // example, "Sales_1" passes and "Sales-1" stops the page.
                if (!Regex.IsMatch(ProcessName, "^[A-Za-z0-9_]+$"))
                {
                    lblMessage.Text = "Try again later!!";
                    return;
                }
                // Type 1 matches the single log, type 2 matches every log sharing its Master_Id
                // for the agent held in session, and any other type matches every log sharing that
                // Master_Id.
                if (type == "1")
                {
                    filter = " and Log_Id='" + EscapeSql(logId) + "' ";
                }
                else if (type == "2")
                {
                    filter = " and Master_Id=(select top 1 Master_Id from Process_"+ ProcessName + "_Log where Log_Id='" + EscapeSql(logId) + "') and Agent_Name='" + EscapeSql(Convert.ToString(Session["RecordingAgent"])) + "'";
                }
                else
                {
                    filter = " and Master_Id=(select top 1 Master_Id from Process_"+ ProcessName + "_Log where Log_Id='" + EscapeSql(logId) + "')";
                }
            }
            else
            {
                lblMessage.Text = "Try again later!!";
            }

            // COALESCE leaves the first id without a leading comma, so log ids 5, 7 and 9 give
            // "5,7,9".
            string str = " DECLARE @List VARCHAR(8000) SELECT @List = COALESCE(@List + ',', '') + CAST(log_id AS VARCHAR) from Process_" + ProcessName + "_Log where 1=1 " + filter + " SELECT @List  ";
            FunctionClassObj.ExecuteScalarString(str);
            // Arguments are positional. ProcessName is inserted unescaped because the regex
            // already limited its characters.
            string sqlQuery = @"QA_Monitringform '" + EscapeSql(type) + "','" + ProcessName + "','" + EscapeSql(logId) + "','" + EscapeSql(Convert.ToString(Agent)) + "' ";
            DataSet ds = GetDataSet(sqlQuery);
            // Only the third result table is used. Its rows must carry rec_file, crm_unique_id and
            // PBX_IP.
            if (ds.Tables[2].Rows.Count > 0)
            {                
                string[] Logids = ds.Tables[2].AsEnumerable().Select(r => r.Field<string>("rec_file")).ToArray();
                GetRecording(ds.Tables[2]);

            }
            else
            {
                lblMessage.Text = "You Don't have Recording";
            }

        }
        catch (Exception ex1)
        {
            lblMessage.Text = "Error :" + ex1.Message + " ";
        }
    }
    /// <summary>
    /// Doubles single quotes so the value stays inside a T-SQL string literal; for example, O'Neil
    /// becomes O''Neil. Null is returned as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    /// <summary>
    /// Rewrites rec_file in each row of dt to a playable location. A row whose lookup throws gets
    /// an empty rec_file.
    /// </summary>
    protected void GetRecording(DataTable dt)
    {
        var WaveFileAddress1 = "";
        var ipAddress = "";
        var backupPath = "";

        var processID = ProcessName;

        DataTable dtCompanySetup = FunctionClassObj.GetData(@"SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup"); 
        string processRecordingFolder = FunctionClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + processID + "");
        string uniqueID = "";
        if (dtCompanySetup.Rows.Count > 0)
        {
            // Wave_Address acts as a format string, and its {0} is filled with the first row's
            // PBX_IP for every row.
            WaveFileAddress1 = string.Format(dtCompanySetup.Rows[0]["Wave_Address"].ToString(), dt.Rows[0]["PBX_IP"].ToString());
            ipAddress = dtCompanySetup.Rows[0]["Ip_Address"].ToString();
            backupPath = dtCompanySetup.Rows[0]["Recording_Backup_Path"].ToString();
        }
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (!string.IsNullOrEmpty(dt.Rows[i]["rec_file"].ToString()))
            {
                // Keeps the text after the last '/', so "a/b/c.wav" becomes "c.wav". A value with
                // no slash is kept whole, because LastIndexOf returns -1.
                string recfile = dt.Rows[i]["rec_file"].ToString().Substring(dt.Rows[i]["rec_file"].ToString().LastIndexOf('/') + 1);
                // Removes dashes, skips as many characters as the process name has and takes the
                // next 8. With process "AB", "AB-1234-5678-9" becomes "AB123456789" and then
                // "12345678". A shorter id throws outside the inner try, which ends the loop
                // through Page_Load's catch.
                uniqueID = (dt.Rows[i]["crm_unique_id"].ToString()).Replace("-", "").Substring(processID.Length, 8);
                try
                {
                    string WaveLocatoion = "";
                    // The yyyy-dd-MM placeholder is replaced by uniqueID split 4-2-2, so
                    // "12345678" becomes "1234-56-78".
                    if (WaveFileAddress1.Contains("yyyy-dd-MM") && uniqueID.Length == 8)
                    {
                        WaveLocatoion = WaveFileAddress1.Replace("yyyy-dd-MM", uniqueID.Substring(0, 4) + "-" + uniqueID.Substring(4, 2) + "-" + uniqueID.Substring(6, 2)) + "\\";
                    }
                    else
                    {
                        WaveLocatoion = WaveFileAddress1 + uniqueID + "\\";
                    }

                    // Tries the main folder first, then the process recording subfolder, then the
                    // backup path, and stops at the first folder that returns files.
                    var listFiles = GetFiles(WaveLocatoion, "*" + recfile + "*");
                    if (listFiles.Length <= 0)
                    {
                        WaveLocatoion = WaveFileAddress1 + processRecordingFolder + "\\" + uniqueID + "\\";
                        listFiles = GetFiles(WaveLocatoion, "*" + recfile + "*");
                    }
                    if (listFiles.Length <= 0 && backupPath != "" && processRecordingFolder != "")
                    {
                        WaveLocatoion = backupPath + processRecordingFolder + "\\" + uniqueID + "\\";
                        listFiles = GetFiles(WaveLocatoion, recfile);
                    }

                    // Each copying branch overwrites files of the same name in WaveFiles. rec_file
                    // then points to the last file copied, so with several matches only one is
                    // played.
                    if (listFiles.Length > 0)
                    {
                        if (WaveFileAddress1.Contains("yyyy-dd-MM") && uniqueID.Length == 8)
                        {
                            string recFileName = "";
                            foreach (var file in listFiles)
                            {
                                if (file.Length > 0)
                                {
                                    recFileName = file.ToString().Substring(file.LastIndexOf('\\') + 1);
                                    File.Copy(WaveLocatoion + file.ToString().Substring(file.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + recFileName, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + recFileName;
                        }
                        else if (WaveFileAddress.Text.Contains("$"))
                        {
                            string recFileName = "";
                            foreach (var file in listFiles)
                            {
                                if (file.Length > 0)
                                {
                                    recFileName = file.ToString().Substring(file.LastIndexOf('\\') + 1);
                                    File.Copy(WaveLocatoion + file.ToString().Substring(file.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + recFileName, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + recFileName;
                        }
                        else if (processRecordingFolder != "" && WaveLocatoion.Contains(processRecordingFolder))
                        {
                            string recFileName = "";
                            foreach (var file in listFiles)
                            {
                                if (file.Length > 0)
                                {
                                    recFileName = file.ToString().Substring(file.LastIndexOf('\\') + 1);
                                    File.Copy(WaveLocatoion + file.ToString().Substring(file.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + recFileName, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + recFileName;
                        }
                        else if (backupPath != "")
                        {
                            string recFileName = "";
                            foreach (var file in listFiles)
                            {
                                if (file.Length > 0)
                                {
                                    recFileName = file.ToString().Substring(file.LastIndexOf('\\') + 1);
                                    File.Copy(WaveLocatoion + file.ToString().Substring(file.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + recFileName, true);
                                }
                            }
                            dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + recFileName;
                        }
                        else
                        {
                            // Nothing is copied here. The row points to the first match under the
                            // monitor path on the configured IP.
                            dt.Rows[i]["rec_file"] = "http://" + ipAddress + "//monitor//" + uniqueID + "//" + Path.GetFileName(listFiles[0].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Clearing rec_file makes the grid filter below drop this row.
                    dt.Rows[i]["rec_file"] = "";
                    lblMessage.Text = "Error :" + ex.Message + " ";
                }

            }
        }
        // Rows where no file was found keep their original non-empty rec_file and so still pass
        // this filter.
        GridView3.DataSource = FunctionClassObj.FilterRecords(dt, "rec_file<>''");
        GridView3.DataBind();
        ModalPopupExtender2.Show();

    }
    /// <summary>
    /// Any directory error, such as a missing folder or denied access, returns an empty array, so
    /// the caller moves on to its next location. The pattern is wrapped in asterisks again here.
    /// </summary>
    public string[] GetFiles(string WaveFileAddress1, string Uid)
    {
        try
        {
            return Directory.GetFiles(WaveFileAddress1, "*" + Uid + "*");
        }
        catch (Exception ex)
        {
            return new string[] { };
        }
    }
    /// <summary>
    /// Runs sqlString with a 300-second timeout. A SqlException is rethrown with its error number.
    /// Any other exception is shown in the label, and the DataSet, possibly empty, is still
    /// returned.
    /// </summary>
    public DataSet GetDataSet(string sqlString)
    {
        # region ConnString
        string hostname = FunctionClassObj.GetConnectionString();
        #endregion

        SqlConnection cn = new SqlConnection(hostname);
        // The connection is opened before the try, so a failed Open goes straight to the caller
        // without reaching the finally block.
        cn.Open();
        SqlDataAdapter da = new SqlDataAdapter(sqlString, cn);
        da.SelectCommand.CommandTimeout = 300;
        DataSet ds = new DataSet();
        try
        {

            da.Fill(ds);
        }
        catch (SqlException ex)
        {
            throw new Exception("Database Error: " + ex.Number + ex.Message, ex);
        }
        catch (Exception ex1)
        {
            lblMessage.Text = "Error :" + ex1.Message + " ";
        }
        finally
        {
            // Runs on both success and failure so the connection always returns to the pool.
            da.Dispose();
            cn.Close();
        }
        return ds;

    }


}
