/*
 * Shows a call-log report whose base query comes from session state, joining it with answered call
 * detail records fetched through openquery and marking each row whose recording file exists in the
 * wave folder. Page_Load builds and runs the joined query once, binds it to gvLogTable, and keeps
 * the table in Session["pbxReportData"] so paging can rebind without querying again. The export
 * button renders the grid as Excel, Word, PowerPoint, text, CSV or PDF. The download button copies
 * the recordings of checked rows into WaveFiles and zips them into ZippedFiles. The next first
 * load clears WaveFiles again.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using ICSharpCode.SharpZipLib.Zip;

using System.Web.Services;
using System.Web.Services.Protocols;


public partial class cp_previewpbxreport_new : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Helper used here for every database call (GetData, ExecuteScalarString), for integer
    /// parsing, and for the padding in FolderName.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    MyDataPage mydatapageobj = new MyDataPage();

    /// <summary>
    /// SQL text built in Page_Load: the stored report query, wrapped and joined with the call
    /// detail records.
    /// </summary>
    string search = "";
    string reportType = "";
    /// <summary>
    /// Result of the joined query with the added Recorded column; rebuilt from
    /// Session["pbxReportData"] when the page changes.
    /// </summary>
    System.Data.DataTable dtSearch = new System.Data.DataTable();
    System.Data.DataTable dtMain = new System.Data.DataTable();
    System.Data.DataTable dtTemp = new System.Data.DataTable();

    /// <summary>
    /// Left empty so GridView.RenderControl in ExportData can render the grid outside a server form
    /// without ASP.NET throwing.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (IsPostBack == false)
            {
                // All three values must be present, otherwise the grid is hidden and "No record
                // found" is shown. A missing Process_Name throws inside the try block, and its
                // message goes to lblMessage.
                if (Session["searchQuery"] != null && Request.QueryString["recordPerPageQ"] != null && Session["reportHeading"] != null)
                {
                    lblMessage.Text = Session["Process_Name"].ToString();
                     search = Session["searchQuery"].ToString();
                    reportType = Session["reportHeading"].ToString();
                    // Deletes the recordings that btnDownload_Click copied here on earlier
                    // requests, so the folder holds only files from the current session's
                    // downloads.
                    if (Directory.Exists(Server.MapPath("~\\WaveFiles")))
                    {
                        string[] files = Directory.GetFiles(Server.MapPath("~\\WaveFiles\\"));
                        foreach (string file in files)
                        {

                            if (File.Exists(file))
                            {
                                File.Delete(file);
                            }
                        }
                    }

                   
                        // Wraps the stored query as derived table PBX; the trailing comma expects
                        // the CDR derived table below, which is appended only when Start_Time is
                        // set.
                        search = "select * from ( " + Session["searchQuery"].ToString() + " ) As PBX ," ;
                    if (Session["Start_Time"] != null && Session["End_Time"] != null)
                    {
                       
                        // Dates sit inside a literal of the remote query, which itself sits inside
                        // the T-SQL openquery string. Backslashes are doubled for the remote
                        // literal, and each quote is doubled once for each level of nesting,
                        // giving four quotes. Only answered, non-Queue calls with a non-empty
                        // userfield are returned.
                        search = search + " (select * from openquery(sanippbx,'select convert(convert(src,signed),char) as src,uniqueid as CDR_Unique_Id,userfield from cdr where lastapp != ''Queue'' and disposition = ''ANSWERED'' AND USERFIELD != '''' AND calldate >= ''" + Session["Start_Time"].ToString().Replace("\\", "\\\\").Replace("'", "''''") + "'' AND callDate <=''" + Session["End_Time"].ToString().Replace("\\", "\\\\").Replace("'", "''''") + "''')) as CDR ";
                    }
                    else if (Session["Start_Time"] != null)
                    {
                        search = search + " (select * from openquery(sanippbx,'select convert(convert(src,signed),char) as src,uniqueid as CDR_Unique_Id,userfield from cdr where lastapp != ''Queue'' and disposition = ''ANSWERED'' AND USERFIELD != '''' AND calldate >= ''" + Session["Start_Time"].ToString().Replace("\\", "\\\\").Replace("'", "''''") + "''')) as CDR ";
                    }
                    // Rows pair up when the report's UniqueId equals the CDR userfield and the
                    // phone number equals the numeric-normalised source.
                    search += " where PBX.UniqueId = CDR.userfield and PBX.Phone_No = CDR.src ";
                    dtSearch = FunciotnClassObj.GetData(search);
                    if (dtSearch.Rows.Count > 0)
                    {
                        // Added after the query so each row can be flagged true only when a
                        // recording file is found on disk.
                        dtSearch.Columns.Add("Recorded", Type.GetType("System.Boolean"));
                        // Paging is switched on only for a positive record-per-page value; zero or
                        // unparsable input leaves the grid's own paging settings unchanged.
                        if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                        {
                            this.gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                            this.gvLogTable.AllowPaging = true;
                        }
                        // Root path of the recording folders, read once and reused for every row.
                        string url = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");
                        for (int i = 0; i < dtSearch.Rows.Count; i++)
                        {
                            // Defaults to false, so rows with no Unique_Id, no CDR id, or a failed
                            // lookup stay unmarked.
                            dtSearch.Rows[i]["Recorded"] = false;
                            if (!string.IsNullOrEmpty(dtSearch.Rows[i]["Unique_Id"].ToString()))
                            {
                                try
                                {
                                    if (dtSearch.Rows[i]["CDR_Unique_Id"].ToString() != "")
                                    {                                     
                                        // The folder name is the 8 characters after the first '*'
                                        // in Unique_Id. For example, "abc*12345678xyz" gives url +
                                        // "12345678\". With no '*', IndexOf gives -1, so the first
                                        // 8 characters are used. If fewer than 8 characters
                                        // remain, Substring throws, and the empty catch leaves
                                        // Recorded false.
                                        string pPath = url + dtSearch.Rows[i]["Unique_Id"].ToString().Substring(dtSearch.Rows[i]["Unique_Id"].ToString().IndexOf('*') + 1, 8) + "\\";
                                        // Any file whose name contains the CDR unique id counts as
                                        // the recording.
                                        string[] fileEntries = Directory.GetFiles(pPath, "*" + dtSearch.Rows[i]["CDR_Unique_Id"].ToString() + "*");
                                        if (fileEntries.Length > 0)
                                        {
                                                dtSearch.Rows[i]["Recorded"] = true;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }

                        gvLogTable.DataSource = dtSearch;
                        gvLogTable.DataBind();
                        gvLogTable.Visible = true;
                        // Cached so gvLogTable_PageIndexChanging can rebind the same rows.
                        Session["pbxReportData"] = dtSearch;

                        if (Session["UserID"] != null)
                        {
                            // The export link appears only when the user's Process_Rights row for
                            // this process has export_data rendering as "True". Session["pid"]
                            // must be set whenever UserID is, or the ToString call throws.
                            DataTable dt = FunciotnClassObj.GetData("select export_data from Process_Rights where user_id = '" + Session["UserID"].ToString().Replace("'", "''") + "' and Process_Id='" + Session["pid"].ToString().Replace("'", "''") + "'");
                            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "True")
                                lnkExportData.Visible = true;
                        }
                    }
                    // The zip download is offered only for this report heading, even when the
                    // query returned no rows.
                    if (reportType == "PBX Call Log")
                        btnDownload.Visible = true;
                }
                else
                {
                    gvLogTable.Visible = false;
                    lblMessage.Text = "No record found";
                }
                
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
        }
    }
    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Column 0 holds the row checkbox and play link, which btnDownload_Click finds via
        // Cells[0]. It is hidden so they do not appear in the exported file.
        gvLogTable.Columns[0].Visible = false;
        // Dots are removed and spaces become underscores before the extension from the dropdown
        // value is appended. For example, "call log.v1" with ".xls" becomes "call_logv1.xls".
        ExportData(gvLogTable, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
            
    }
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            StringBuilder sb = new StringBuilder();
            Response.Clear();
            // Sent as an attachment, so the browser saves the output under fileName instead of
            // showing it.
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;
            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    
                    // For the Office formats, the grid's HTML markup is sent unchanged; only the
                    // content type differs between the three cases.
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Text":
                    Response.ContentType = "application/vnd.text";
                    // Header texts are joined by single spaces, and each row ends with the
                    // writer's newline.
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[k].Text + " ");
                    }
                    sb.Append(htmlWrite.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            // Empty grid cells render as &nbsp;, which is turned back into a
                            // space.
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                        }
                        sb.Append(htmlWrite.NewLine);
                    }
                    stringWrite = new System.IO.StringWriter(sb);
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "CSV":
                    Response.ContentType = "application/vnd.text";
                    // The header row is comma-separated with no space, while data cells below are
                    // separated by ", ".
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[k].Text);
                        if (k != gridViewToExport.HeaderRow.Cells.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    sb.Append(htmlWrite.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            if (k != gridViewToExport.Rows[i].Cells.Count - 1)
                            {
                                sb.Append(", ");
                            }

                        }
                        sb.Append(htmlWrite.NewLine);
                    }
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    stringWrite = new System.IO.StringWriter(sb);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "PDF":
                    // Each page is 100 by 300 points. The file is written under the temp folder,
                    // and the browser is then redirected to it.
                    Document document = new Document(new iTextSharp.text.Rectangle(100f, 300f));
                    PdfWriter.GetInstance(document, new FileStream(Server.MapPath("temp") + "\\" + fileName, FileMode.Create));
                    document.Open();
                    // The column count is taken from the first data row. With no data rows,
                    // Rows[0] throws, and the catch shows the message.
                    iTextSharp.text.Table tl = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    tl.Padding = 1;
                    tl.Spacing = 1;
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        Cell c = new Cell(gridViewToExport.HeaderRow.Cells[k].Text);
                        // Marks the grid's header texts as the table's header cells.
                        c.Header = true;
                        tl.AddCell(c);
                    }
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            Cell c = new Cell(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            tl.AddCell(c);
                        }
                    }
                    document.Add(tl);
                    document.Close();
                    Response.Redirect("~/temp//" + fileName);
                    break;
                default:
                    // Reached when the dropdown text matches none of the six format names.
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }

        }
        catch (Exception ep)
        {
            mydatapageobj.DisplayMessage(ep.Message);
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the export dialog without exporting.
        ModalPopupExtender1.Hide();
    }
    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new index is set before rebinding, so DataBind shows the requested page of the
        // cached table.
        this.gvLogTable.PageIndex = e.NewPageIndex;
        if (Session["pbxReportData"] != null)
            dtSearch = (System.Data.DataTable)Session["pbxReportData"];
        this.gvLogTable.DataSource = dtSearch;
          
        this.gvLogTable.DataBind();
        
    }
    protected void playFile_Click(object sender, EventArgs e)
    {
        LinkButton linkButtonObj = (LinkButton)sender;

        // CommandArgument is passed as CDRID, and the link's ToolTip as file, to PlayWaveFile.aspx
        // in a popup window.
        string filename = linkButtonObj.CommandArgument;
        if (linkButtonObj != null)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('PlayWaveFile.aspx?file=" + linkButtonObj.ToolTip .ToString() + "&CDRID=" + filename +"','Script','Height=300,Width = 500,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header checkbox state to every visible row checkbox; hidden ones keep their
        // state.
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            CheckBox cb = (CheckBox)row.Cells[0].FindControl("chkSelect");
            if (cb != null && cb.Visible)
                cb.Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void btnDownload_Click(object sender, EventArgs e)
    { 
        string url = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");

        // Clears zips from earlier downloads, so the folder holds only the archive built below.
        string[] files = Directory.GetFiles(Server.MapPath("~\\ZippedFiles\\"));
        foreach (string file in files)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        // A timestamp down to fractions of a second (12-hour clock) names the archive so
        // successive downloads get distinct files.
        string TimeStampString = string.Format("{0:MMddyyyy-hhmmssffffff}", System.DateTime.Now);
        ZipOutputStream zipOutStream = new ZipOutputStream(File.Create(Server.MapPath("~\\ZippedFiles\\") + TimeStampString + ".zip"));
        zipOutStream.SetLevel(5);

        string targetFileName = "";
        string files2zip = "";
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            CheckBox cb = (CheckBox)row.Cells[0].FindControl("chkSelect");

            LinkButton play = (LinkButton)row.Cells[0].FindControl("playFile");


            // Only checked rows whose link reads "Play" are zipped. The ToolTip supplies both the
            // 8-character folder after its first '*' and the wildcard pattern.
            if (cb != null && play != null && cb.Checked && play.Text.Trim() == "Play")
            {
                string[] fileEntries = Directory.GetFiles(url  + play.ToolTip.ToString().Substring(play.ToolTip.IndexOf('*') + 1, 8) + "\\", "*" + play.ToolTip + "*");
                if (!Directory.Exists(Server.MapPath("~\\WaveFiles")))
                {
                    Directory.CreateDirectory(Server.MapPath("~\\WaveFiles"));
                }

                foreach (string fileName in fileEntries)
                {
                    if (fileName.Length > 0)
                    {
                        targetFileName = "~\\WaveFiles\\" + fileName.ToString().Substring(fileName.LastIndexOf('\\')+1);
                        // Copies the recording into WaveFiles, overwriting an earlier copy.
                        // Page_Load clears this copy on its next first load.
                        File.Copy(url + play.ToolTip.ToString().Substring(play.ToolTip.IndexOf('*') + 1, 8) + "\\" + fileName.ToString().Substring(fileName.LastIndexOf('\\')+1), Server.MapPath("~\\WaveFiles\\") + fileName.ToString().Substring(fileName.LastIndexOf('\\') + 1), true);

                        if (File.Exists(Server.MapPath(targetFileName)))
                        {
                            files2zip = files2zip + targetFileName + ",";

                            FileInfo fileInfoObj = new FileInfo(targetFileName);
                            
                            ZipEntry newEntry = new ZipEntry(fileInfoObj.Name);

                            FileStream fileStreamObj = File.OpenRead(Server.MapPath(targetFileName));
                            // The whole file is read into one buffer whose size is the file
                            // length, which must fit in an Int32.
                            byte[] buffer = new byte[System.Convert.ToInt32(fileStreamObj.Length)];
                            fileStreamObj.Read(buffer, 0, (int)fileStreamObj.Length);
                            newEntry.DateTime = fileInfoObj.LastWriteTime;
                            newEntry.Size = fileStreamObj.Length;
                            fileStreamObj.Close();
                            // The entry is named by the bare file name, so files from different
                            // folders share one flat level in the archive.
                            zipOutStream.PutNextEntry(newEntry);
                            zipOutStream.Write(buffer, 0, buffer.Length);

                        }
                    }
                }
            }
        }
        // Finish writes the zip directory before Close releases the file; the redirect then serves
        // the completed archive.
        zipOutStream.Finish();
        zipOutStream.Close();
        Response.Redirect("../ZippedFiles/" + TimeStampString + ".zip");
        
    }
    /// <summary>
    /// Converts a date string of the form MM/dd/yyyy into year, then month and day each passed
    /// through CharSlNo with width 2. An empty input uses today's date. Input of 9 characters or
    /// fewer is returned trimmed and unchanged.
    /// </summary>
    public String FolderName(string tempFolderName)
    {
        tempFolderName = tempFolderName.Trim();
        if (tempFolderName == String.Empty)
        {
            tempFolderName = DateTime.Now.ToString("MM/dd/yyyy");
        }
        // Only the first 10 characters are split on '/', giving parts [0] month, [1] day and [2]
        // year. Any time part that follows is ignored.
        if (tempFolderName.Length > 9) tempFolderName = tempFolderName.Substring(0, 10).Split('/')[2].Trim() + FunciotnClassObj.CharSlNo(System.Convert.ToInt32(tempFolderName.Substring(0, 10).Split('/')[0].Trim()), 2) + FunciotnClassObj.CharSlNo(System.Convert.ToInt32(tempFolderName.Substring(0, 10).Split('/')[1].Trim()), 2);
        return tempFolderName;
    }


}
