/*
 * A search page for call logs that have recordings, limited to the processes the session user may
 * view; it can play one recording in an audio element or zip the chosen ones for download. On
 * first load it reads the wave address, PBX address and backup path from Company_Setup into page
 * controls. GetRecordingFile reads those controls on later postbacks, together with
 * Process_Recording_Folder, which btnSearch_Click fills. Playing and downloading both go through
 * GetRecordingFile, which copies matching recording files from the store into a folder under the
 * web root. They differ only in the target folder.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Data;
using System.IO;
using System.IO.Compression;

public partial class Evladex_RecordingSearch : System.Web.UI.Page
{
    /// <summary>
    /// Helper that does all data access and dropdown binding here; each page instance gets its own.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so a message from an earlier postback does not linger.
        lblmsg.Text = "";
        if (!IsPostBack)
        {
            // Only processes where the user has View_Report rights and that are not closed are
            // offered; the user id comes from Session["UserID"].
            FunctionClassObj.BindDropDown(ref ddlprocess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            DataTable dt = FunctionClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup");
            if (dt.Rows.Count > 0)
            {
                WaveFileAddress.Text = dt.Rows[0]["Wave_Address"].ToString();
                sIpPBXAddress.Text = dt.Rows[0]["Ip_Address"].ToString();
                Recording_Backup_Path.Text = dt.Rows[0]["Recording_Backup_Path"].ToString();
            }
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Stores the process's recording subfolder; GetRecordingFile uses it as one of its search
        // locations when resolving recording paths.
        Process_Recording_Folder.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + FunctionClassObj.StringToInt(ddlprocess.SelectedValue));
        // A campaign left at "--Select--" is passed to the procedure as an empty string. Every
        // text argument goes through SqlText because the call is built by string concatenation.
        dt = FunctionClassObj.GetData(" Exec get_calllogwithrec '" + SqlText(ddlprocess.SelectedValue) + "','"+ (ddlcampaign.SelectedValue == "--Select--"?"":SqlText(ddlcampaign.SelectedValue)) + "','" + SqlText(Convert.ToString(FunctionClassObj.ConvertMdy(txtfromdate.Text))) + "','" + SqlText(Convert.ToString(FunctionClassObj.ConvertMdy(txttodate.Text))) + "','" + SqlText(txtuniqueid.Text) + "'");

        gvLogTable.DataSource = dt;
        gvLogTable.DataBind();
        // A search with no rows still binds, so the grid is emptied rather than keeping old
        // results.
        if (dt.Rows.Count <= 0)
        {
            lblmsg.Text = "No record found";
        }
    }

    private string SqlText(string value)
    {
        // Doubles each single quote so the value stays inside its quoted literal; null becomes an
        // empty string.
        return value == null ? "" : value.Replace("'", "''");
    }

    protected void ddlprocess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinds campaigns for the chosen process, keeping only those where the user has
        // View_Campaign rights.
        FunctionClassObj.BindDropDown(ref ddlcampaign, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id WHERE Process_Id = " + FunctionClassObj.StringToInt(ddlprocess.SelectedValue) + "  AND USER_ID=" + Session["UserId"].ToString() + " AND View_Campaign=1 ORDER BY Campaign_Name");
    }
   
    /// <summary>
    /// Holds the last search result; it is assigned only in btnSearch_Click.
    /// </summary>
    DataTable dt;
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {

    }

    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Sets only visible row checkboxes to the header box's state, so hidden ones stay
        // unchanged.
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            CheckBox checkBox = row.Cells[0].FindControl("chkSelect") as CheckBox;
            if (checkBox != null && checkBox.Visible)
                checkBox.Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void playFile_Click(object sender, EventArgs e)
    {
        LinkButton lnkBtn = sender as LinkButton;

        // The tooltip holds the recording file name and the command argument holds the folder name
        // used to locate it.
        string sFileName = GetRecordingFile(lnkBtn.ToolTip, lnkBtn.CommandArgument.ToString(), "");

        // An empty result means nothing was found, and "Error" marks the text GetRecordingFile
        // returns from its catch block; both cases hide the player.
        if(sFileName!="" && !sFileName.Contains("Error"))
        {
            lblrecording.Text = "Recording";
            audio1.Attributes.CssStyle.Add("display", "");
            audiosrc.Attributes.Add("src", sFileName);
        }
        else
        {
            lblrecording.Text = "No recording found";
            audio1.Attributes.CssStyle.Add("display", "none");         
        }
            
        PanelItem.Attributes.CssStyle.Add("display", "");
    }

    
    /// <summary>
    /// Searches up to three locations for files whose names contain rec_file, copies every match
    /// into ~/stype (default WaveFiles), and returns a relative path to the last one copied. It
    /// returns "" when nothing matches, or "Error :" plus the message if an exception occurs.
    /// </summary>
    public string GetRecordingFile(string rec_file, string WaveFolderName,string stype)
    {
        string rec_file_name = "";

            // Keeps only the part after the last '/', so a path-like value is reduced to a bare
            // name for the wildcard search.
            string[] sa = rec_file.Split('/');
            rec_file = sa[sa.Length - 1]; 

            string sFolder = string.Empty;

            if (stype == "")
                sFolder = "WaveFiles";
            else sFolder = stype;
        
        try
        {
            string drive = "";
            // With an 8-character folder name such as "12345678", the placeholder becomes
            // "1234-56-78" and the result is treated as a complete directory.
            if (WaveFileAddress.Text.Contains("yyyy-dd-MM") && WaveFolderName.Length == 8)
                drive = WaveFileAddress.Text.Replace("yyyy-dd-MM", WaveFolderName.Substring(0, 4) + "-" + WaveFolderName.Substring(4, 2) + "-" + WaveFolderName.Substring(6, 2)) + "\\";
            else if (Process_Recording_Folder.Text.Length > 0)
                drive = WaveFileAddress.Text + Process_Recording_Folder.Text + "\\" + WaveFolderName + "\\";
            else
                drive = WaveFileAddress.Text + WaveFolderName + "\\";

            // The pattern is a substring match, so several files can be found for one name.
            string[] SourceFiles = Directory.GetFiles(drive, "*" + rec_file + "*");

            // First fallback: the process's recording folder under the wave address. This is the
            // same path as the second case above when that case was the one chosen.
            if (SourceFiles.Length <= 0 && Process_Recording_Folder.Text != "")
            {
                drive = WaveFileAddress.Text + Process_Recording_Folder.Text + "\\" + WaveFolderName + "\\";
                SourceFiles = Directory.GetFiles(drive, "*" + rec_file + "*");
            }
            // Last fallback: the backup path with the folder name appended.
            if (SourceFiles.Length <= 0 && Recording_Backup_Path.Text != "")
            {
                drive = Recording_Backup_Path.Text + "\\" + WaveFolderName + "\\";
                SourceFiles = Directory.GetFiles(drive, "*" + rec_file + "*");
            }
            // All four branches copy every match and build the same relative path; they differ
            // only in which condition selects them.
            if (SourceFiles.Length > 0)
            {
                if (WaveFileAddress.Text.Contains("yyyy-dd-MM") && WaveFolderName.Length == 8)
                {
                    string nfilename = "";
                    foreach (string SourceFile in SourceFiles)
                    {
                        if (SourceFile.Length > 0)
                        {
                            nfilename = SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1);
                            // drive is the directory where the last successful search ran, so it
                            // is where SourceFiles came from. An existing copy is overwritten.
                            File.Copy(drive + SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1), Server.MapPath(@"~\" + sFolder + @"\") + nfilename, true);
                        }

                               
                    }
                    // Only the last file copied is returned, even when several matched.
                    rec_file_name = @"..\"+sFolder+ @"\" + nfilename;

                }
                else if (WaveFileAddress.Text.Contains("$"))
                {
                    string nfilename = "";
                    foreach (string SourceFile in SourceFiles)
                    {
                        if (SourceFile.Length > 0)
                        {
                            nfilename = SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1);
                            File.Copy(drive + SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1), Server.MapPath(@"~\" + sFolder + @"\") + nfilename, true);
                        }
                              
                    }

                    rec_file_name = @"..\" + sFolder + @"\" + nfilename;

                }
                else if (Process_Recording_Folder.Text != "" && drive.Contains(Process_Recording_Folder.Text))
                {
                    string nfilename = "";
                    foreach (string SourceFile in SourceFiles)
                    {
                        if (SourceFile.Length > 0)
                        {
                            nfilename = SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1);
                            File.Copy(drive + SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1), Server.MapPath(@"~\" + sFolder + @"\") + nfilename, true);
                        }

                                
                    }
                    rec_file_name = @"..\" + sFolder+@"\" + nfilename;

                }
                else
                {
                    string nfilename = "";
                    foreach (string SourceFile in SourceFiles)
                    {
                        if (SourceFile.Length > 0)
                        {
                            nfilename = SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1);
                            File.Copy(drive + SourceFile.ToString().Substring(SourceFile.LastIndexOf('\\') + 1), Server.MapPath(@"~\" + sFolder + @"\") + nfilename, true);
                        }

                               
                    }
                    rec_file_name = @"..\" + sFolder + @"\" + nfilename + "";
                }
            }    
        }
        catch (Exception ex)
        {
            // The message is shown on the page and is also embedded in the return value for
            // callers.
            lblmsg.Text = ex.Message;
            rec_file_name = "Error :" + ex.Message;
        }               

        return rec_file_name;
    }

    protected void ImageButton2_Click(object sender, ImageClickEventArgs e)
    {
        // Clears the audio source and hides the player panel.
        audiosrc.Attributes.Add("src", "");
        PanelItem.Attributes.CssStyle.Add("display", "none");
    }

    protected void btnDownloadingRecording_Click(object sender, EventArgs e)
    {
        int iChks = 0;
        try
        {
            // Removes zip output older than a day before adding a new batch.
            ClearDirectory();
            // A timestamped folder name keeps separate download batches in separate folders.
            string fname = DateTime.Now.ToString("ddMMyyyyhhmmss");
            System.IO.Directory.CreateDirectory(Server.MapPath("~//ZippedFiles//" + fname));
            string sPath = "~//ZippedFiles//" + fname;
            // GetRecordingFile maps this under ~/, so the files land in the timestamped folder.
            string sFolder = "ZippedFiles//" + fname;

            for (int i = 0; i < gvLogTable.Rows.Count; i++)
            {
                CheckBox chk = (CheckBox)gvLogTable.Rows[i].FindControl("chkSelect");
                if (chk.Checked == true)
                {
                    iChks = iChks + 1;
                    LinkButton lnkBtn = (LinkButton)gvLogTable.Rows[i].FindControl("playFile");

                    // The return value is ignored; a row with no matching file simply adds nothing
                    // to the archive.
                    GetRecordingFile(lnkBtn.ToolTip, lnkBtn.CommandArgument.ToString(), sFolder);
                }
            }
            // If no rows were checked, no zip is made, but the empty timestamped folder stays
            // until ClearDirectory removes it.
            if (iChks == 0)
            {
                lblmsg.Text = "Please check at least one recording file"; 
            }
            else
            {
                // The archive is written next to its folder as <fname>.zip and contains the folder
                // itself as its top entry.
                ZipFile.CreateFromDirectory(Server.MapPath("~//ZippedFiles//" + fname), Server.MapPath(sPath) + ".zip", System.IO.Compression.CompressionLevel.Fastest, true);
                // Asks the browser to open the zip through the client-side OpenPage function, with
                // "~" turned into a relative "..".
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "OpenPage('" + sPath.Replace("~", "..") + ".zip');", true);
            }
        }
        catch (Exception ex)
        {
            lblmsg.Text = ex.Message;
        }
    }

    protected void ClearDirectory()
    {
        // Files and subfolders whose creation time is more than 24 hours old are deleted; if the
        // root does not exist, it is created instead.
        if(System.IO.Directory.Exists(Server.MapPath("~//ZippedFiles//")))
        {
            System.IO.Directory.GetFiles(Server.MapPath("~//ZippedFiles//")).Select(f => new FileInfo(f)).Where(f => DateTime.UtcNow - f.CreationTimeUtc > TimeSpan.FromDays(1)).ToList().ForEach(f => { f.Delete(); });

            System.IO.Directory.GetDirectories(Server.MapPath("~//ZippedFiles//")).Select(f => new DirectoryInfo(f)).Where(f => DateTime.UtcNow - f.CreationTimeUtc > TimeSpan.FromDays(1)).ToList().ForEach(f => { f.Delete(true); });
            
        }
        else
        {
            System.IO.Directory.CreateDirectory(Server.MapPath("~//ZippedFiles//"));
        }
    }

}
