/*
 * Shows the results of a search query kept in session as a paged grid, and lets the user export
 * them, play a row's recordings and download selected recordings as a zip. Page_Load runs the
 * query once, adds Recorded and WaveFileAddress columns, hides the six rightmost cells and stores
 * the table in Session["dtSearch"]; the paging, edit and delete handlers read that table back
 * instead of querying again. ExportData turns the rendered grid into an office, text, CSV or PDF
 * download. playFile_Click and btnDownload_Click find recording files whose names contain a row's
 * unique id under RecordingFiles, and the download copies them into WaveFiles and zips them into
 * ZippedFiles. Edit and delete requests are cancelled and become client script that opens another
 * page for the row's log, campaign and master ids.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Text;
using System.Data.SqlClient;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;



using iTextSharp.text;
using iTextSharp.text.pdf;


public partial class cp_PreviewReport : System.Web.UI.Page
{
    /// <summary>
    /// Helper object whose methods run all queries here (GetData, ExecuteScalar,
    /// ExecuteScalarString) and convert strings to numbers.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Used only to show error messages from ExportData.
    /// </summary>
    MyDataPage mydatapageobj = new MyDataPage();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // All setup runs only on the first request; postbacks rebuild nothing and handlers
            // reload the table from session.
            if (!IsPostBack)
            {
                // All three values must be present, otherwise the else branch hides the grid. The
                // single & still evaluates every operand, which is harmless here because each one
                // is only a null check.
                if (Session["searchQuery"] != null & Request.QueryString["recordPerPageQ"] != null
                    & Session["reportHeading"] != null)
                {
                    lblMessage.Text = Session["Process_Name"].ToString();
                    if(Request.QueryString["PID"] != null){
                        int pid;
                        // A PID that does not parse as an integer falls back to "0", so "12" gives
                        // "12" and "abc" gives "0"; lblPid.Text is later pasted into table names
                        // such as Process_0_Log.
                        lblPid.Text = int.TryParse(Request.QueryString["PID"].ToString(), out pid) ? pid.ToString() : "0";
                    }
                    else{
                        lblPid.Text = "0";
                    }
                    search = Session["searchQuery"].ToString();

                    reportType = Session["reportHeading"].ToString();
                    
                    // Clears the wave files that btnDownload_Click copied here on earlier
                    // requests, so copies only last until the next first load of this page.
                    if (Directory.Exists(Server.MapPath(@"~\WaveFiles")))
                    {
                        string[] filePaths = Directory.GetFiles(Server.MapPath(@"~\WaveFiles\"));
                        foreach (string filePath in filePaths)
                        {
                            if (File.Exists(filePath))
                            {
                                File.Delete(filePath);
                            }
                        }
                    }
					dtSearch = FunciotnClassObj.GetData(search);

                    if (dtSearch.Rows.Count > 0)
                    {
                        // The two new columns are appended after every query column. This is what
                        // puts them among the six cells hidden below.
                        dtSearch.Columns.Add("Recorded", Type.GetType("System.Boolean"));
                        dtSearch.Columns.Add("WaveFileAddress", Type.GetType("System.String"));
                        // A page size of zero or less leaves paging as the markup sets it.
                        if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                        {

                            gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                            gvLogTable.AllowPaging = true;
                        }

                        // The folder name is kept in a control so playFile_Click and
                        // btnDownload_Click can build recording paths from it on later postbacks.
                        Process_Recording_Folder.Text = FunciotnClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + lblPid.Text + "");
                        String waveFilePath = "~\\RecordingFiles\\" + (Process_Recording_Folder.Text != "" ? Process_Recording_Folder.Text + "\\" : "");
                        for (int i = 0; i < dtSearch.Rows.Count; i++)
                        {
                            // Recorded is true exactly when crm_Unique_Id is non-empty; the try
                            // only guards the assignment, and the catch sets false and shows the
                            // error.
                            if (!string.IsNullOrEmpty(dtSearch.Rows[i]["crm_Unique_Id"].ToString()))
                            {
                                try
                                {
                                    dtSearch.Rows[i]["Recorded"] = true;
                                }
                                catch (Exception ae)
                                {
                                    lblMessage.Text = "Error :" + ae.Message + " ";
                                    dtSearch.Rows[i]["Recorded"] = false;
                                }
                            }
                            else
                            {
                                dtSearch.Rows[i]["Recorded"] = false;
                            }
                        }


                        

                        int colCount = dtSearch.Columns.Count + gvLogTable.Columns.Count;
                        gvLogTable.DataSource = dtSearch;
                        gvLogTable.DataBind();
                        // HeaderRow exists here because the table has at least one row; the hidden
                        // cells include the Recorded and WaveFileAddress columns and the four
                        // table columns before them.
                        gvLogTable.HeaderRow.Cells[(colCount - 1)].Visible = false;
                        gvLogTable.HeaderRow.Cells[(colCount - 2)].Visible = false;
                        gvLogTable.HeaderRow.Cells[(colCount - 3)].Visible = false;

                        gvLogTable.HeaderRow.Cells[(colCount - 4)].Visible = false;
                        gvLogTable.HeaderRow.Cells[(colCount - 5)].Visible = false;
                        gvLogTable.HeaderRow.Cells[(colCount - 6)].Visible = false;
                        // Rows holds only the current page, so hiding is applied to the cells
                        // bound in this request.
                        foreach (GridViewRow gridViewRow in gvLogTable.Rows)
                        {
                            gridViewRow.Cells[(colCount - 1)].Visible = false;
                            gridViewRow.Cells[(colCount - 2)].Visible = false;
                            gridViewRow.Cells[(colCount - 3)].Visible = false;

                            gridViewRow.Cells[(colCount - 4)].Visible = false;
                            gridViewRow.Cells[(colCount - 5)].Visible = false;
                            gridViewRow.Cells[(colCount - 6)].Visible = false;
                        }

                        gvLogTable.Visible = true;

                        if (Session["UserID"] != null)
                        {
                            // Export rights come from Session["pid"], not from lblPid. The link
                            // appears only when the first export_data value prints as "True", and
                            // it stays hidden for no row or any other value.
                            DataTable dtRights = FunciotnClassObj.GetData("select export_data from Process_Rights where user_id = '" + SqlText(Session["UserID"].ToString()) + "' and Process_Id='" + SqlText(Session["pid"].ToString()) + "'");
                            if (dtRights.Rows.Count > 0)
                            {

                                if (dtRights.Rows[0][0].ToString() == "True")
                                {
                                    lnkExportData.Visible = true;
                                }
                            }
                        }

                    }
                    // The download button and the session table are set even when the query
                    // returned no rows, so later handlers find an empty table rather than null.
                    btnDownload.Visible = true;
                    Session["dtSearch"] = dtSearch;
                }
                else
                {
                    gvLogTable.Visible = false;
                    lblMessage.Text = "No record found";
                }
            }
        }
        catch (Exception exp)
        {
            // Any failure during setup, such as a missing Process_Name session value, ends up as
            // the label text instead of an error page.
            lblMessage.Text = exp.Message;
        }
    }
    /// <summary>
    /// Left empty so GridView.RenderControl can be called in ExportData outside the page's server
    /// form without ASP.NET throwing.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Column 0 holds the row checkbox and play link; hiding it keeps them out of the rendered
        // HTML exports.
        gvLogTable.Columns[0].Visible = false;  // hide the checkbox column before export
        // Dots are removed and spaces become underscores before the dropdown value is appended, so
        // "My.Report 1" plus ".xls" becomes "MyReport_1.xls". The format is chosen by the
        // dropdown's display text.
        ExportData(gvLogTable
            , txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue,ddlExportTo.SelectedItem.Text);
    }

    /// <summary>
    /// Writes the grid to the response as a download named fileName. fileFormat must match one of
    /// the case labels exactly, and any other value only shows a message.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName,string fileFormat)
    {
        try
        {
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            StringBuilder str = new StringBuilder();
            // Clearing first drops any page markup already buffered, so the download holds only
            // the export.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;

            switch (fileFormat)
            {
                // The Excel, Word and PowerPoint cases all send the grid's rendered HTML table and
                // differ only in content type.
                case "Excel":
                    Response.ContentType = "application/vnd.xls"; // - foe xls file
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                case "Word":
                    Response.ContentType = "application/vnd.word"; // - foe Word files
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;

                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";  // - foe PowerPoint files
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Text":
                    Response.ContentType = "application/vnd.text"; // - foe text file
                    // write the header line with a space after each header
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        // Header text is not cleaned of &nbsp;, unlike the data cells below, and
                        // each header is followed by one space.
                        str.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                    }

                    str.Append(htmlWrite.NewLine);
                    // write all data rows, one line per row with a space after each column
                    for (int j = 0; j <= gridViewToExport.Rows.Count - 1; j++)
                    {
                        // Cell visibility is not checked, so hidden cells still add their text,
                        // which is empty for template cells.
                        for (int k = 0; k <= gridViewToExport.Rows[j].Cells.Count - 1; k++)
                        {
                            // Empty grid cells render as &nbsp;, which becomes a plain space here.
                            str.Append(gridViewToExport.Rows[j].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                        }
                        str.Append(htmlWrite.NewLine);
                    }
                    // StringWriter over the builder exposes its text, so what is written is
                    // exactly the lines built above; the new HtmlTextWriter takes no part in the
                    // output.
                    stringWrite = new StringWriter(str);
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "CSV":
                    Response.ContentType = "application/vnd.text"; // - foe text file
                    // write the header line with a comma between each header
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        str.Append(gridViewToExport.HeaderRow.Cells[i].Text);
                        // Headers are separated by "," with nothing after the last one, so headers
                        // A and B give "A,B".
                        if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
                        {
                            str.Append(",");// this if avoids a trailing comma at the end of the line
                        }
                    }
                    str.Append(htmlWrite.NewLine);

                    // write all data rows, one line per row with a comma between each column
                    for (int j = 0; j <= gridViewToExport.Rows.Count - 1; j++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[j].Cells.Count - 1; k++)
                        {
                            str.Append(gridViewToExport.Rows[j].Cells[k].Text.Replace("&nbsp;", " "));
                            if (k != gridViewToExport.Rows[j].Cells.Count - 1)
                            {
                                // Data cells are separated by ", " (comma and space), so cells 1
                                // and 2 give "1, 2", unlike the header line.
                                str.Append(", ");
                            }
                        }
                        str.Append(htmlWrite.NewLine);
                    }
                    // Only the second assignment matters; the response gets the contents of str.
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    stringWrite = new StringWriter(str);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "PDF":
                    // Page size is given in points, 100 wide by 300 high.
                    Document document = new Document(new Rectangle(100, 300));
                    // The PDF is written to a file under the temp folder and then served by
                    // redirecting the browser to it, rather than streamed through Response.
                    PdfWriter.GetInstance(document, new FileStream(Server.MapPath("temp") + "\\" + fileName, FileMode.Create));
                    document.Open();
                    // The column count comes from the first data row, so the current page must
                    // have at least one row.
                    iTextSharp.text.Table table = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    table.Padding = 1;
                    table.Spacing = 1;

                    //print header row into the document
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        Cell cell = new Cell(gridViewToExport.HeaderRow.Cells[i].Text);
                        // Header cells are added first, each marked as a header cell, followed by
                        // every data cell row by row.
                        cell.Header = true;
                        table.AddCell(cell);
                    }
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            Cell cell = new Cell(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            table.AddCell(cell);
                        }
                    }
                    document.Add(table);
                    document.Close();
                    // Redirect ends this request; the browser then fetches the saved PDF from the
                    // temp folder.
                    Response.Redirect("~/temp//" + fileName);
                    break;
                default:
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    return;
            }

           
        }
        catch (Exception e)
        {
            mydatapageobj.DisplayMessage(e.Message);
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the popup on the cancel button.
        ModalPopupExtender1.Hide();
    }

    /// <summary>
    /// These fields live only for one request; dtSearch is restored from Session["dtSearch"] by the
    /// handlers that need it.
    /// </summary>
    string search;
    string reportType;
    DataTable dtSearch;

    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvLogTable.PageIndex = e.NewPageIndex;
        // The table comes from session rather than a new query, so paging shows the rows as they
        // were at first load.
        dtSearch = (DataTable)Session["dtSearch"];
        gvLogTable.DataSource = dtSearch;
        gvLogTable.DataBind();
    }

    /// <summary>
    /// Fills the popup grid with the recordings for one row. The clicked link carries the crm
    /// unique id in ToolTip, the log id in CommandName and a subfolder under the recording root in
    /// CommandArgument.
    /// </summary>
    protected void playFile_Click(object sender, EventArgs e)
    {
        LinkButton btnPreviewDetails = (LinkButton)sender;
        String WaveFilePath = btnPreviewDetails.CommandArgument;

        // The union returns SubLog rows for the crm id, using REC_FILE as unique_id when it is
        // set, plus the Log row for the log id only when that row has no crm id. Text values pass
        // through SqlText.
        DataTable dtPrFile = FunciotnClassObj.GetData("SELECT crm_unique_id,CASE WHEN REC_FILE IS NULL OR REC_FILE='' THEN unique_id ELSE REC_FILE END unique_id,call_type CallType,durn Duration,'' WaveFileAddress FROM Process_" + lblPid.Text + "_SubLog WHERE crm_unique_id!='' AND crm_unique_id='" + SqlText(btnPreviewDetails.ToolTip) + "' union  SELECT crm_unique_id,unique_id,CallType,Duration ,'' WaveFileAddress FROM  Process_" + lblPid.Text + "_Log  WHERE LOG_ID='" + SqlText(btnPreviewDetails.CommandName) + "' AND (CRM_unique_ID IS NULL OR CRM_Unique_ID ='')");
        String waveFilePath = "~\\RecordingFiles\\" + (Process_Recording_Folder.Text != "" ? Process_Recording_Folder.Text + "\\" : "");
        for (int i = 0; i < dtPrFile.Rows.Count; i++)
        {
            // Rows without a unique id cannot be matched to a file and keep an empty
            // WaveFileAddress.
            if (!string.IsNullOrEmpty(dtPrFile.Rows[i]["Unique_Id"].ToString()))
            {
                try
                {
                    string searchFolder = Server.MapPath(waveFilePath + WaveFilePath);
                    // The combined path is resolved and must stay under the recording root;
                    // otherwise the row is skipped, so a subfolder such as "..\\..\\x" finds no
                    // files.
                    if (!IsWithinFolder(Server.MapPath(waveFilePath), searchFolder))
                    {
                        continue;
                    }
                    // Matches any file whose name contains the unique id; a folder that does not
                    // exist throws and lands in the catch below.
                    String[] filePathA = Directory.GetFiles(searchFolder, "*" + dtPrFile.Rows[i]["Unique_Id"].ToString() + "*");
                    if (filePathA.Length > 0)
                    {
                        String WaveFileAdd = "";
                        foreach (string fileName in filePathA)
                        {
                            if (fileName.Length > 0)
                            {
                                WaveFileAdd = fileName.ToString().Substring(fileName.LastIndexOf('\\') + 1);
                                // Each match overwrites the previous one, so the address ends up
                                // pointing at the last file GetFiles returned, as a path relative
                                // to the page.
                                dtPrFile.Rows[i]["WaveFileAddress"] = "..\\RecordingFiles\\" + (Process_Recording_Folder.Text != "" ? Process_Recording_Folder.Text + "\\" : "") + WaveFilePath + "\\" + WaveFileAdd;
                            }
                        }

                    }
                }
                catch (Exception ae)
                {

                    // The error is shown but the loop goes on with the next row.
                    lblMessage.Text = "Error :" + ae.Message + " ";
                }
            }
        }
        GridView1.DataSource = dtPrFile;
        GridView1.DataBind();
        // The popup is shown even when no file was found, with the rows listed and empty
        // addresses.
        ModalPopupExtender2.Show();
    }


    /// <summary>
    /// Copies the header checkbox state to each visible row checkbox on the current page; rows on
    /// other pages are not touched.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            CheckBox cb = (CheckBox)row.Cells[0].FindControl("chkSelect");
            if (cb != null)
            {
                if (cb.Visible)
                {
                    cb.Checked = ((CheckBox)sender).Checked;
                }
            }
        }
    }

    /// <summary>
    /// Builds a zip of the recordings for the checked rows on the current page and redirects the
    /// browser to it.
    /// </summary>
    protected void btnDownload_Click(object sender, EventArgs e)
    {
        String waveFilePath = "~\\RecordingFiles\\";

        // Every earlier zip is deleted first, so only the archive built by this request remains in
        // the folder.
        string[] filePathsZ = Directory.GetFiles(Server.MapPath(@"~\ZippedFiles\"));
        foreach (string filePath in filePathsZ)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        string waveFileAdd = "";
        string waveFileDownloadAdd = "";
        // hh is the 12-hour clock and the fraction has six digits. The name is a timestamp; the
        // folder is emptied first, so only the name's uniqueness within this request matters.
        string strModuleName = string.Format("{0:MMddyyyy-hhmmssffffff}", DateTime.Now);

        ZipOutputStream s = new ZipOutputStream(System.IO.File.Create(Server.MapPath(@"~\ZippedFiles\") + strModuleName + ".zip"));
        // Level 5 is the middle of SharpZipLib's 0 to 9 range.
        s.SetLevel(5); // 0 - store only to 9 - means best compression

        // Both lists start with a dummy entry so the IN clauses are never empty. For example,
        // checked rows with log ids 15 and 22 and crm ids A and B give "0,15,22" and
        // "'0','A','B'".
        string logIdList = "0";
        string waveFileNameList = "'0'";
        CheckBox cb;LinkButton btnM;
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            cb = (CheckBox)row.Cells[0].FindControl("chkSelect");
            btnM = (LinkButton)row.Cells[0].FindControl("playFile");
            if (cb.Checked == true)
            {
                // The log id passes through StringToInt and the crm id through SqlText before
                // going into the query text.
                logIdList = logIdList +","+ FunciotnClassObj.StringToInt(btnM.CommandName);
                waveFileNameList = waveFileNameList + ",'" + SqlText(btnM.ToolTip)+ "'";
            }
        }


        // WaveFolderName is the date folder of each recording. For 23-character crm ids it comes
        // from a slice of the id in style 120 (yyyy-mm-dd); for other crm ids from its last 23
        // characters in style 112 (yyyymmdd); and for Log rows from start_time in style 120.
        DataTable dtq = FunciotnClassObj.GetData("SELECT crm_unique_id,CASE WHEN REC_FILE IS NULL OR REC_FILE='' THEN unique_id ELSE REC_FILE END unique_id ,call_type CallType,durn Duration,CASE WHEN LEN(crm_unique_id)=23 THEN convert(varchar(10),CONVERT(DATETIME,LEFT(RIGHT(crm_unique_id,22),10)),120)  ELSE convert(varchar(8),CONVERT(DATETIME,Right(RTRIM(crm_unique_id),23)),112) END as WaveFolderName,'' WaveFileAddress FROM Process_" + lblPid.Text + "_SubLog WHERE crm_unique_id IN (" + waveFileNameList + ") union  SELECT crm_unique_id,unique_id,CallType,Duration,convert(varchar(10),start_time,120) as WaveFolderName,'' WaveFileAddress FROM  Process_" + lblPid.Text + "_Log  WHERE LOG_ID IN("+logIdList+") AND (CRM_unique_ID IS NULL OR CRM_Unique_ID ='')");
        for (int i = 0; dtq.Rows.Count > i; i++)
        {
            String sWaveFolderPath = "";
            String WaveFolderName = "";
            WaveFolderName = dtq.Rows[i]["WaveFolderName"].ToString();

            if (waveFilePath.Contains("yyyy-dd-MM") && WaveFolderName.Length == 8)
            {
                sWaveFolderPath = waveFilePath.Replace("yyyy-dd-MM", WaveFolderName.Substring(0, 4) + "-" + WaveFolderName.Substring(4, 2) + "-" + WaveFolderName.Substring(6, 2)) + "\\";
            }
            else
            {
                // First try: RecordingFiles\ followed by the date folder name.
                sWaveFolderPath = waveFilePath + WaveFolderName + "\\";
            }
            String[] filePath = Directory.Exists(Server.MapPath(sWaveFolderPath)) ? Directory.GetFiles(Server.MapPath(sWaveFolderPath), "*" + dtq.Rows[i]["unique_id"].ToString() + "*") : new String[0];

            // Second try: the process's recording folder under RecordingFiles, then the same date
            // folder.
            if (filePath.Length <= 0)
            {
                sWaveFolderPath = @"~\RecordingFiles\" + Process_Recording_Folder.Text + "\\" + WaveFolderName + "\\";

                filePath = Directory.Exists(Server.MapPath(sWaveFolderPath)) ? Directory.GetFiles(Server.MapPath(sWaveFolderPath), "*" + dtq.Rows[i]["Unique_Id"].ToString() + "*") : new String[0];
            }
            // Last try: the backup path taken as a physical path without MapPath, and only when
            // one is set.
            if (filePath.Length <= 0 && Recording_Backup_Path.Text != "")
            {

                sWaveFolderPath = Recording_Backup_Path.Text + "\\" + WaveFolderName + "\\";
                filePath = Directory.GetFiles(sWaveFolderPath, "*" + dtq.Rows[i]["Unique_Id"].ToString() + "*");
            }

            // Recreated here because Page_Load only empties it and it may not exist yet.
            if (!Directory.Exists(Server.MapPath(@"~\WaveFiles")))
            {
                Directory.CreateDirectory(Server.MapPath(@"~\WaveFiles"));
            }
            foreach (string fileName in filePath)
            {
                if (fileName.Length > 0)
                {
                    waveFileAdd = fileName.ToString().Substring(fileName.LastIndexOf('\\') + 1);

                    // waveFileDownloadAdd is a comma-terminated list of names already zipped.
                    // Prefixing a comma lets whole names be matched: "a.wav,b.wav," becomes
                    // ",a.wav,b.wav,", which contains ",b.wav,", so each file name goes into the
                    // zip once.
                    if (!("," + waveFileDownloadAdd).Contains("," + waveFileAdd + ","))
                    {

                        // The file is copied into WaveFiles, overwriting any older copy, and the
                        // zip entry is read from that copy rather than from the source folder.
                        File.Copy(fileName, Server.MapPath(@"~\WaveFiles\" + waveFileAdd), true);
                        if (File.Exists(Server.MapPath(@"~\WaveFiles\" + waveFileAdd)))
                        {
                            waveFileDownloadAdd = waveFileDownloadAdd + waveFileAdd + ",";

                            FileInfo fi = new FileInfo(waveFileAdd);
                            ZipEntry ze = new ZipEntry(fi.Name);
                            FileStream fs = File.OpenRead(Server.MapPath(@"~\WaveFiles\" + waveFileAdd));
                            // The whole file is read into memory in one buffer before the entry is
                            // written.
                            byte[] buffer = new byte[Convert.ToInt32(fs.Length)];
                            fs.Read(buffer, 0, (int)fs.Length);

                            ze.DateTime = fi.LastWriteTime;
                            ze.Size = fs.Length;
                            fs.Close();
                            // The entry header must be put before its bytes are written to the
                            // stream.
                            s.PutNextEntry(ze);
                            s.Write(buffer, 0, buffer.Length);
                        }
                    }
                }
            }
        }

        // Finish writes the zip's central directory; without it the archive would be unreadable.
        // Close then releases the file before the redirect.
        s.Finish();
        s.Close();
        Response.Redirect("../ZippedFiles/" + strModuleName + ".zip");
    }

    /// <summary>
    /// Turns a "MM/dd/yyyy..." string into a folder name made of the year followed by CharSlNo of
    /// the month and of the day, each with 2 as the second argument. Input of nine characters or
    /// fewer comes back trimmed but otherwise unchanged.
    /// </summary>
    public string FolderName(string tempFolderName)
    {
		
		
        tempFolderName = tempFolderName.Trim();
        if (tempFolderName == string.Empty)
        {
            // An empty value is replaced by today's date in the same month/day/year form, so it
            // then passes the length check below.
            tempFolderName = DateTime.Now.ToString("MM/dd/yyyy");
        }
        if (tempFolderName.Length > 9)
        {
            // Only the first ten characters are split on '/', so any time after the date is
            // ignored; the parts are month, day and year in that order.
            String[] folder = tempFolderName.Substring(0, 10).Split('/');
            tempFolderName = folder[2].Trim() + FunciotnClassObj.CharSlNo(Convert.ToInt32(folder[0].Trim()),2) + FunciotnClassObj.CharSlNo(Convert.ToInt32(folder[1].Trim()), 2);
        }

        return tempFolderName;


    }

    /// <summary>
    /// Uses the grid's edit command only to open an edit window for the row: the edit is cancelled
    /// and the row's ids are worked out from the session table.
    /// </summary>
    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        e.Cancel = true;
        dtSearch = (DataTable)Session["dtSearch"];

        // The table index adds the rows on earlier pages: page index 2, page size 10 and edit
        // index 3 give row 23.
        if (dtSearch.Rows.Count > 0)
        {
            // The process id here comes from Session["SelectedProcess"], not from lblPid.
            string processId = Convert.ToString(Session["SelectedProcess"]);
            int logId = 0;
            string phoneNoF = "";
            bool logIdF = false;
            bool phnoF = false;

            foreach (DataColumn dtCol in dtSearch.Columns)
            {
                // The column scan stops once both a log id column and a phone column have been
                // found; column names are compared in lower case.
                if (logIdF == true & phnoF == true)
                {
                    break;
                }

                if (dtCol.ColumnName.ToLower() == "log_id" || dtCol.ColumnName.ToLower() == "logid")
                {
                    logId = FunciotnClassObj.StringToInt(dtSearch.Rows[gvLogTable.PageIndex * gvLogTable.PageSize + e.NewEditIndex][dtCol.ColumnName].ToString());
                    logIdF = true;
                }

                if (dtCol.ColumnName.ToLower() == "phoneno" || dtCol.ColumnName.ToLower() == "phone_no" || dtCol.ColumnName.ToLower() == "primary no")
                {
                    phoneNoF = dtSearch.Rows[gvLogTable.PageIndex * gvLogTable.PageSize + e.NewEditIndex][dtCol.ColumnName].ToString();
                    phnoF = true;
                }
            }

            // When only a phone column exists, the newest log for that number (highest Log_Id) is
            // used. With neither column, logId stays 0 and the phone is empty.
            if (phnoF == true && logIdF == false)
            {
                logId = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + processId + "_Log WHERE Phone_No = '" + SqlText(phoneNoF) + "' ORDER BY Log_Id DESC");
            }

            string campaignIdS = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);

            string masterIdS = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + processId + "_Master WHERE Phone_No = '" + SqlText(phoneNoF) + "'");

            // A positive input id from the user's group rights for this process selects the
            // process input page; zero or less falls back to the contact page.
            int reBrandId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + processId);
            if (reBrandId > 0)
            {
                // The script is registered for the response to this postback, so the window opens
                // in the browser once that response arrives; every id is passed in the query
                // string.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ProcessInputEntry.aspx?InputId=" + reBrandId.ToString() + "&Mode=EditLog&ProcessId=" + processId + "&CampaignId=" + campaignIdS + "&LogId=" + logId + "&MasterId=" + masterIdS + "')", true);
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + processId + "&CampaignId=" + campaignIdS + "&LogId=" + logId + "&MasterId=" + masterIdS + "')", true);
            }
        }
    }


    /// <summary>
    /// Like row editing, but the delete is cancelled and nothing is removed; it opens a read-only
    /// view of the row's contact instead.
    /// </summary>
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        e.Cancel = true;
        dtSearch = (DataTable)Session["dtSearch"];

        if (dtSearch.Rows.Count > 0)
        {
            string processId = Convert.ToString(Session["SelectedProcess"]);
            int logId = 0;
            string phoneNoF = "";
            bool logIdF = false;
            bool phnoF = false;

            foreach (DataColumn dtCol in dtSearch.Columns)
            {
                if (logIdF == true & phnoF == true)
                {
                    break;
                }

                if (dtCol.ColumnName.ToLower() == "log_id" || dtCol.ColumnName.ToLower() == "logid")
                {
                    logId = FunciotnClassObj.StringToInt(dtSearch.Rows[gvLogTable.PageIndex * gvLogTable.PageSize + e.RowIndex][dtCol.ColumnName].ToString());
                    logIdF = true;
                }

                if (dtCol.ColumnName.ToLower() == "phoneno" || dtCol.ColumnName.ToLower() == "phone_no" || dtCol.ColumnName.ToLower() == "primary no")
                {
                    // The row index uses e.RowIndex plus the rows on earlier pages, the same way
                    // as the edit handler.
                    phoneNoF = dtSearch.Rows[gvLogTable.PageIndex * gvLogTable.PageSize + e.RowIndex][dtCol.ColumnName].ToString();
                    phnoF = true;
                }
            }

            if (phnoF == true && logIdF == false)
            {
                logId = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + processId + "_Log WHERE Phone_No = '" + SqlText(phoneNoF) + "' ORDER BY Log_Id DESC");
            }
            string campaignIdS = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);
            string masterIdS = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + processId + "_Master WHERE Phone_No = '" + SqlText(phoneNoF) + "'");
            FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + processId);
            // The window name includes the master id, so opening the same contact again reuses its
            // window instead of opening a new one.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMasterView.aspx?Mode=EditLog&ProcessId=" + processId + "&CampaignId=" + campaignIdS + "&LogId=" + logId + "&MasterId=" + masterIdS + "','Script" + masterIdS + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Doubles each single quote so a value can sit inside a quoted SQL literal, so O'Brien becomes
    /// O''Brien; null becomes an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns true when path resolves to baseFolder itself or to anything below it.
    /// </summary>
    private static bool IsWithinFolder(string baseFolder, string path)
    {
        // Both paths are resolved and given exactly one trailing backslash, so C:\Rec\Sub matches
        // base C:\Rec but C:\Recordings2 does not.
        string basePath = Path.GetFullPath(baseFolder).TrimEnd('\\') + "\\";
        string fullPath = Path.GetFullPath(path).TrimEnd('\\') + "\\";
        // The comparison ignores case, as Windows paths do.
        return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

}
