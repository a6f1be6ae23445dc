/*
 * Lists audio files from a folder under a base path read from Company_Setup, copies them into the
 * site's WaveFiles folder so they can be linked, shows them in a grid, and zips the selected ones
 * for download. On the first request, Page_Load reads the base address and checks the FolderName
 * value with IsWithinFolder. It then collects the files whose names contain the file value, copies
 * each into WaveFiles and binds one row per file. btnDownload_Click relies on those bound rows and
 * on the copies still being present. chkSelectAll_CheckedChanged only toggles the row checkboxes.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public partial class cp_PLayWaveFile : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if(!IsPostBack)
        {
            if ((Request.QueryString["file"] != null) && (Request.QueryString["FolderName"] != null))
            {
                FunciotnClass objFunClass = new FunciotnClass();

                string strWaveAddress;
                // The folder name is appended to this value with no separator, so the stored base
                // address needs its own trailing separator.
                strWaveAddress = objFunClass.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");

                // If the check fails, the method returns and the grid is never bound.
                if (!IsWithinFolder(strWaveAddress, Request.QueryString["FolderName"].ToString()))
                {
                    return;
                }

                // The pattern matches any name containing the file value, e.g. file=1234 matches
                // both call_1234.wav and 1234_b.wav.
                string[] fileNames = Directory.GetFiles(strWaveAddress + Request.QueryString["FolderName"].ToString() + "\\", "*" + Request.QueryString["file"].ToString() + "*");

                if (!Directory.Exists(Server.MapPath("~/WaveFiles")))
                {
                    Directory.CreateDirectory(Server.MapPath("~/WaveFiles"));
                }

        DataTable table = new DataTable();
        table.Columns.Add("FileName");
        table.Columns.Add("FileUrl");

        DataRow row;

        foreach (string strFiles in fileNames)
        {
            if (strFiles.Length > 0)
            {
                row = table.NewRow();
                // Keeps the text after the last backslash, e.g. "D:\Waves\Jan\a.wav" gives
                // "a.wav".
                row[0] = strFiles.ToString().Substring((strFiles.LastIndexOf('\\') + 1));

                // btnDownload_Click maps this app-relative URL back to disk.
                row[1] = "~/WaveFiles/" + strFiles.ToString().Substring((strFiles.LastIndexOf('\\') + 1));
                
                // Overwrite is true, so viewing again replaces earlier copies with the same name.
                System.IO.File.Copy(strWaveAddress + Request.QueryString["FolderName"].ToString() + "\\" + strFiles.ToString().Substring((strFiles.LastIndexOf('\\') + 1)), Server.MapPath("~/WaveFiles/") + strFiles.ToString().Substring((strFiles.LastIndexOf('\\') + 1)), true);

                table.Rows.Add(row);
            }
        }

        gvPlay.DataSource = table;
        gvPlay.DataBind();
            }
        }
    }

    private static bool IsWithinFolder(string baseFolder, string subFolder)
    {
        // Any segment that is ".." after trimming is rejected, whichever separator is used.
        foreach (string part in subFolder.Split('\\', '/'))
        {
            if (part.Trim() == "..")
            {
                return false;
            }
        }
        // An empty base resolves to the process's current directory.
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
        string target = Path.GetFullPath(baseFolder + subFolder + "\\");
        // Case-insensitive prefix test of the resolved target against the resolved base.
        return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        CheckBox chkBx;
        string strUrl = "";
        string strPlayfilenames = "";

        // Removing Old Files
        string[] filePaths = Directory.GetFiles(Server.MapPath("~/ZippedFiles/"));
        // Every earlier archive is deleted, so the folder holds only the archive built by this
        // click.
        foreach (string filePath in filePaths)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        // Set Zip File Name
        string strZippedFileName = string.Format("{0:MMddyyyy-hhmmssffffff}", DateTime.Now);

        // Zipped File
        ZipOutputStream zipOut = new ZipOutputStream(File.Create(Server.MapPath("~/ZippedFiles/") + strZippedFileName + ".zip"));
        // Mid-range compression on the library's 0–9 scale.
        zipOut.SetLevel(5);

        foreach (GridViewRow gvr in gvPlay.Rows)
        {
            // The cast assumes each row's template contains chkSelect.
            chkBx = (CheckBox)gvr.FindControl("chkSelect");
            if (chkBx.Checked)
            {
                strUrl = ((HyperLink)gvr.FindControl("HyperLink1")).NavigateUrl.ToString();
                // Rows whose copied file has since disappeared are skipped.
                if (strUrl != "" && File.Exists(Server.MapPath(strUrl)))
                {
                    strPlayfilenames = strPlayfilenames + strUrl + ",";
                    System.IO.FileInfo fi = new System.IO.FileInfo(strUrl);

                    // The entry name is the bare file name, so the archive has no folders.
                    ZipEntry entry = new ZipEntry(fi.Name);


                    FileStream fs = File.OpenRead(Server.MapPath(strUrl));
                    // The whole file is buffered in memory and read with a single Read call.
                    byte[] data = new byte[Convert.ToInt32(fs.Length)];
                    fs.Read(data, 0, (int)fs.Length);

                    entry.DateTime = fi.LastWriteTime;
                    entry.Size = fs.Length;

                    fs.Close();

                    zipOut.PutNextEntry(entry);
                    zipOut.Write(data, 0, data.Length);
                }
            }
        }

        // Finish writes the zip directory; Close also closes the underlying file.
        zipOut.Finish();
        zipOut.Close();

        // The link is relative to the page's folder and points at the archive named by the
        // timestamp above.
        string strScript = "<script language=javascript>function gotoZip() {document.location.href = '../ZippedFiles/" + strZippedFileName + ".zip';}</script>";
        string strScriptOnload = "<script language=javascript>document.body.onload = gotoZip;</script>";

        Page.RegisterStartupScript("download1", strScript);
        Page.RegisterStartupScript("download2", strScriptOnload);
    }

    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvRow in gvPlay.Rows)
        {
            if (gvRow.RowType == DataControlRowType.DataRow)
            {
                CheckBox check = (CheckBox)gvRow.Cells[1].FindControl("chkSelect");
                if (check != null)
                {
                    // Each data row's checkbox takes the sender's checked state.
                    check.Checked = ((CheckBox)sender).Checked; 
                }
            }
        }
    }
}
