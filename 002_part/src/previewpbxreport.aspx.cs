/*
 * Shows a saved call-log search as a paged grid and lets the user export it, open a row's contact
 * in another page, play a call's recording, or ask for several recordings as one zip. Page_Load
 * runs the SQL kept in Session["searchQuery"], adds the Recorded and WaveFileAddress columns, and
 * keeps the table in Session["dtSearch"]. Paging, edit and delete handlers read that cached table
 * back from the session instead of querying again. Play and download look up file names in the
 * process's sub-log table and pass them to CallAPI. CallAPI either posts them to the recording
 * service or builds monitor links, and fills the player grid through GridView1_RowDataBound.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Data.Sql;
using System.Text;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Net;
using System.Net.Sockets;
using System.Net.Mail;
using System.Configuration;
using Newtonsoft.Json;
using AjaxControlToolkit;
using System.Linq;

public partial class cp_PreviewPBXReport : System.Web.UI.Page
{
    
    /// <summary>
    /// Data-access helper used for every query, scalar lookup, command and string-to-number
    /// conversion on this page.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Used only to show messages from ExportData.
    /// </summary>
    MyDataPage mydatapageobj = new MyDataPage();
    string search;
    string reportType;
    /// <summary>
    /// Result of the saved search; it is rebuilt only on the first load and read back from
    /// Session["dtSearch"] on postbacks.
    /// </summary>
    DataTable dtSearch;
    /// <summary>
    /// Call rows for the player popup; playFile_Click fills it, and GridView1_RowDataBound reads it
    /// by row index during the same request, so GridView1 must be bound after this field is set.
    /// </summary>
    DataTable dt;

    /// <summary>
    /// Left empty so ExportData can call RenderControl on gvLogTable outside the page's form
    /// render; the base check would throw otherwise.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control) { }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Both totals are cleared on every request, postbacks included, before anything else runs.
        Session["Total"] = null;
        Session["Increment"] = null;

        if (!(IsPostBack))
        {
            // The grid is built only when the search SQL, the report heading and the
            // recordPerPageQ query value are all present; otherwise the else branch hides the grid
            // and shows "No record found".
            if (Session["searchQuery"] != null && Request.QueryString["recordPerPageQ"] != null && Session["reportHeading"] != null)
            {
                this.lblMessage.Text = Session["Process_Name"].ToString();

                int pid;
                // A missing or non-numeric PID becomes "0". lblPid is later pasted into table
                // names such as Process_{pid}_SubLog, so it must stay a plain integer.
                if (Request.QueryString["PID"] != null && int.TryParse(Request.QueryString["PID"].ToString(), out pid))
                    this.lblPid.Text = pid.ToString();
                else
                    this.lblPid.Text = "0";

                search = Session["searchQuery"].ToString();
                reportType = Session["reportHeading"].ToString();

                // Every file in the WaveFiles folder is removed on each fresh load of this page,
                // whoever created it.
                if (Directory.Exists(Server.MapPath("~\\WaveFiles")))
                {
                    string[] fileList = Directory.GetFiles(Server.MapPath("~\\WaveFiles\\"));
                    foreach (string itemFile in fileList)
                    {
                        if (File.Exists(itemFile))
                        {
                            File.Delete(itemFile);
                        }
                    }
                }

                dtSearch = FunciotnClassObj.GetData(search);

                if (dtSearch.Rows.Count > 0)
                {
                    // The two extra columns exist only in memory; Recorded is filled below and
                    // WaveFileAddress stays empty here.
                    dtSearch.Columns.Add("Recorded", System.Type.GetType("System.Boolean"));
                    dtSearch.Columns.Add("WaveFileAddress", System.Type.GetType("System.String"));

                    // A page size of zero or less (or text that StringToInt does not turn into a
                    // positive number) leaves paging at the grid's markup settings.
                    if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                    {
                        this.gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                        this.gvLogTable.AllowPaging = true;
                    }

                    DataTable dtpath = FunciotnClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path,PBX_Public_IP,Video_Call_API FROM Company_Setup");
                    if (dtpath.Rows.Count > 0)
                    {
                        WaveFileAddress.Text = dtpath.Rows[0]["Wave_Address"].ToString();
                        // The ToolTip carries the process's use_evvatra flag (ISNULL gives 0 when
                        // unset); CallAPI reads it as a boolean to choose between the recording
                        // service and direct monitor links.
                        WaveFileAddress.ToolTip = FunciotnClassObj.ExecuteScalarString("select ISNULL(use_evvatra,0) from process WHERE PID=" + this.lblPid.Text);
                        sIpPBXAddress.Text = dtpath.Rows[0]["Ip_Address"].ToString();
                        PBX_Public_IP.Text = dtpath.Rows[0]["PBX_Public_IP"].ToString();
                        Recording_Backup_Path.Text = dtpath.Rows[0]["Recording_Backup_Path"].ToString(); 
                        Video_Call_API.Text =  dtpath.Rows[0]["Video_Call_API"].ToString();
                        // The request URL is lowercased so the localhost and subnet checks below
                        // ignore case.
                        string url = HttpContext.Current.Request.Url.AbsoluteUri.ToLower();
                        if(sIpPBXAddress.Text.Length > 0)
                        {
                            // Keeps the first three octets of the PBX address, e.g. "a.b.c.d"
                            // becomes "a.b.c". A request made from localhost or from a URL
                            // containing that prefix uses the internal PBX address; any other
                            // request uses the public one. An address with no '.' makes
                            // LastIndexOf return -1 and Substring throw.
                            string localIP = sIpPBXAddress.Text.Substring(0, sIpPBXAddress.Text.LastIndexOf('.'));
                            if (url.Contains("localhost") ||  url.Contains(localIP))
                            {
                                 WaveFileAddress.Text = sIpPBXAddress.Text;
                            }else
                                WaveFileAddress.Text = PBX_Public_IP.Text;
                        }
                    }
		    // Loaded only to fill the hidden label; nothing else in this file reads it.
		    Process_Recording_Folder.Text = FunciotnClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + this.lblPid.Text);

                    for (int i = 0; i < dtSearch.Rows.Count; i++)
                    {
                        // Reports that include CallDuration count a row as recorded when that
                        // value is non-empty; other reports rely on Call_connected being exactly
                        // "Yes".
                        if (dtSearch.Columns.Contains("CallDuration"))
                        {
                            dtSearch.Rows[i]["Recorded"] = dtSearch.Rows[i]["CallDuration"].ToString() != "" ? true : false;
                        }
                        else
                        {
                            dtSearch.Rows[i]["Recorded"] = dtSearch.Rows[i]["Call_connected"].ToString() == "Yes" ? true : false;
                        }
                    }
                    int last_col = dtSearch.Columns.Count + gvLogTable.Columns.Count;
                    this.gvLogTable.DataSource = dtSearch;
                    this.gvLogTable.DataBind();
                    this.gvLogTable.HeaderRow.Cells[last_col - 1].Visible = false;
                    this.gvLogTable.HeaderRow.Cells[last_col - 2].Visible = false;
                    this.gvLogTable.HeaderRow.Cells[last_col - 3].Visible = false;
                    this.gvLogTable.HeaderRow.Cells[last_col - 4].Visible = false;
                    this.gvLogTable.HeaderRow.Cells[last_col - 5].Visible = false;
                    this.gvLogTable.HeaderRow.Cells[last_col - 6].Visible = false;
                    foreach (GridViewRow dtrow in this.gvLogTable.Rows)
                    {
                        dtrow.Cells[last_col - 1].Visible = false;
                        dtrow.Cells[last_col - 2].Visible = false;
                        dtrow.Cells[last_col - 3].Visible = false;
                        dtrow.Cells[last_col - 4].Visible = false;
                        dtrow.Cells[last_col - 5].Visible = false;
                        dtrow.Cells[last_col - 6].Visible = false;
                    }
                    gvLogTable.Visible = true;

                    // The export link stays hidden unless Process_Rights holds export_data = True
                    // for this user and the session's pid.
                    if (Session["UserID"] != null)
                    {
                        DataTable dt;
                        dt = FunciotnClassObj.GetData("select export_data from Process_Rights where user_id = '" + SqlText(Session["UserID"].ToString()) + "' and Process_Id='" + SqlText(Session["pid"].ToString()) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows[0][0].ToString() == "True")
                            {
                                lnkExportData.Visible = true;
                            }
                        }
                    }
                }
                // Bulk download of recordings is offered only for the "Call Log With Recording"
                // report.
                if (reportType == "Call Log With Recording")
                {
                    btnDownload.Visible = true;
                }
                // Cached even when the search returned no rows, so paging and row handlers always
                // find a table.
                Session["dtSearch"] = dtSearch;
            }
            else
            {
                this.gvLogTable.Visible = false;
                this.lblMessage.Text = "No record found";
            }
        }

    }

    protected void btnExport_Click(object sender, System.EventArgs e)
    {
        // Column 0 holds the row checkbox and play link, which are left out of the export.
        gvLogTable.Columns[0].Visible = false;
        // The file name is the typed text with dots removed and spaces turned into underscores,
        // followed by the dropdown's value. For example "call log.v2" becomes "call_logv2" plus
        // that value. The dropdown's text picks the format.
        ExportData(gvLogTable, this.txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + this.ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }

    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        // Clears the response, then writes the grid as an attachment in the chosen format and ends
        // the response. PDF instead saves a file under the temp folder and redirects to it. Any
        // exception is shown through DisplayMessage.
        try
        {
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            System.Text.StringBuilder oStringBuilder = new StringBuilder();

            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;

            switch (fileFormat)
            {
                // Excel, Word and PowerPoint all receive the grid's rendered HTML; only the
                // content type differs.
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    gridViewToExport.RenderControl(htw);
                    Response.Write(sw.ToString());
                    Response.End();
                    break;
                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htw);
                    Response.Write(sw.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htw);
                    Response.Write(sw.ToString());
                    Response.End();
                    break;
                // Plain text puts a space after every header and cell, one grid row per line, with
                // &nbsp; turned back into spaces.
                case "Text":
                    Response.ContentType = "application/vnd.text";
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        oStringBuilder.Append(gridViewToExport.HeaderRow.Cells[k].Text + " ");
                    }
                    oStringBuilder.Append(htw.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            oStringBuilder.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                        }
                        oStringBuilder.Append(htw.NewLine);
                    }
                    sw = new StringWriter(oStringBuilder);
                    htw = new HtmlTextWriter(sw);
                    Response.Write(sw.ToString());
                    Response.End();
                    break;
                // CSV separates header cells with "," and data cells with ", ". Values are not
                // quoted, so a comma inside a cell adds a column.
                case "CSV":
                    Response.ContentType = "application/vnd.text";
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        oStringBuilder.Append(gridViewToExport.HeaderRow.Cells[k].Text);
                        oStringBuilder.Append((k == gridViewToExport.HeaderRow.Cells.Count - 1) ? "" : ",");
                    }

                    oStringBuilder.Append(htw.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            oStringBuilder.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            oStringBuilder.Append((k == gridViewToExport.Rows[i].Cells.Count - 1) ? "" : ", ");
                        }
                        oStringBuilder.Append(htw.NewLine);
                    }
                    htw = new HtmlTextWriter(sw);
                    sw = new StringWriter(oStringBuilder);
                    Response.Write(sw.ToString());
                    Response.End();
                    break;

                case "PDF":
                    // The page is 100 by 300 points. The table takes its column count from the
                    // first data row, so an empty grid throws here, and the exception is shown as
                    // a message.
                    Document document = new Document(new Rectangle(100, 300));
                    // The file is written to the temp folder under the name built by
                    // btnExport_Click and then served by redirecting the browser to it.
                    PdfWriter.GetInstance(document, new FileStream(Server.MapPath("temp") + "\\" + fileName, FileMode.Create));
                    document.Open();
                    iTextSharp.text.Table aTable = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    aTable.Padding = 1;
                    aTable.Spacing = 1;
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        Cell oCell = new Cell(gridViewToExport.HeaderRow.Cells[k].Text);
                        oCell.Header = true;
                        aTable.AddCell(oCell);
                    }
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            Cell oCell = new Cell(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            aTable.AddCell(oCell);
                        }
                    }
                    document.Add(aTable);
                    document.Close();
                    Response.Redirect("~/temp//" + fileName);
                    break;
                default:
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }
        }
        catch (Exception exe)
        {
            mydatapageobj.DisplayMessage(exe.Message);
        }
    }

    protected void btnCancel_Click(object sender, System.EventArgs e)
    {
        // Closes the export popup without exporting.
        ModalPopupExtender1.Hide();
    }
    
    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Rebinds from the session copy, so a new page shows the data from the first load and does
        // not run the search again.
        dtSearch = (DataTable)Session["dtSearch"];
        gvLogTable.PageIndex = e.NewPageIndex;
        gvLogTable.DataSource = dtSearch;
        gvLogTable.DataBind();
    }

    protected void playFile_Click(object sender, System.EventArgs e)
    {
        LinkButton lnk = ((LinkButton)(sender));
        // The row is looked up by the link's ToolTip (crm_unique_id), not by this CommandArgument.
        string unique_id = lnk.CommandArgument;
        // Each returned row uses rec_file as file_name and unique_id, or falls back to the stored
        // unique_id when rec_file is empty. Video calls (INV or OV) get a ready link built from
        // the Video_Call_API base; other calls get an empty WaveFileAddress.
        dt = FunciotnClassObj.GetData("SELECT CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END file_name, crm_unique_id,CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END unique_id,call_type CallType,durn Duration,CASE WHEN call_type IN('INV','OV') THEN '" + SqlText(Video_Call_API.Text) + "/calllog/video?path='+rec_file ELSE '' END WaveFileAddress FROM Process_" + this.lblPid.Text + "_SubLog WHERE crm_unique_id='" + SqlText(lnk.ToolTip) + "'");
        try
        {
            if (dt.Rows.Count > 0)
            {
                // Rows with an empty address are audio calls that still need a location from
                // CallAPI. If there are none, every row is a video call with its link already set,
                // and the rows go straight to the player grid.
                string[] GarteRixcall = FunciotnClassObj.FilterRecords(dt, "WaveFileAddress=''").AsEnumerable().Select(r => r.Field<string>("file_name")).ToArray();
                if (GarteRixcall.Length > 0)
                {
                    CallAPI(GarteRixcall, "", "Play",dt);
                }
                else
                {
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                    this.ModalPopupExtender2.Show();
                }
            }
        }
        catch (Exception ex)
        {
            this.lblMessage.Text = "Error :" + ex.Message + " ";
        }
        finally
        {
            // Runs whether or not the lookup failed, so the client-side DivHide is always queued.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "DivHide();", true);
        }
    }

    protected void chkSelectAll_CheckedChanged(object sender, System.EventArgs e)
    {
        // Copies the header checkbox state to each row checkbox that exists and is visible; hidden
        // ones keep their state.
        foreach (GridViewRow row in this.gvLogTable.Rows)
        {
            CheckBox cb = (CheckBox)row.Cells[0].FindControl("chkSelect");
            if (cb != null && cb.Visible)
                cb.Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void btnDownload_Click(object sender, System.EventArgs e)
    {
        FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");

        LinkButton lnk;
        CheckBox chkselect;
        // The zip name is the current time as day, month, year and 12-hour clock time, so two
        // requests within the same second get the same name.
        string sZipFileName = DateTime.Now.ToString("ddMMyyyyhhmmss") + ".zip";
        string sRecid = "0";
        // Starts with '0' so the IN list below is never empty when nothing is ticked; that
        // placeholder matches only a row whose crm_unique_id is '0'.
        string scrmIds = "'0'";

        foreach (GridViewRow row in gvLogTable.Rows)
        {
            chkselect = ((CheckBox)row.Cells[0].FindControl("chkSelect"));
            lnk = ((LinkButton)row.Cells[0].FindControl("playFile"));
            // Only ticked rows on the current grid page are collected; rows on other pages are not
            // seen here.
            if (chkselect.Checked)
            {
                sRecid += "," + lnk.CommandName;
                scrmIds += ",'" + SqlText(lnk.ToolTip) + "'";
            }
        }
        // One file name per matching sub-log row, using the same rec_file-or-unique_id rule as
        // playFile_Click.
        DataTable dt = FunciotnClassObj.GetData("SELECT CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END file_name FROM Process_" + this.lblPid.Text + "_SubLog WHERE crm_unique_id IN (" + scrmIds + ")");
        if (dt.Rows.Count > 0)
        {
            string[] fileNames = dt.AsEnumerable().Select(r => r.Field<string>("file_name")).ToArray();

            CallAPI(fileNames, sZipFileName, "Zip",dt);
        }
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "DivHide();", true);
    }

    /// <summary>
    /// Turns a "MM/dd/yyyy..." string into year, month and day joined by CharSlNo. An empty input
    /// uses today's date. Input of nine characters or fewer is returned unchanged after trimming.
    /// </summary>
    public string FolderName(string tempFolderName)
    {
        tempFolderName = tempFolderName.Trim();
        if (tempFolderName == string.Empty)
            tempFolderName = DateTime.Now.ToString("MM/dd/yyyy");

        if (tempFolderName.Length > 9)
        {
            string[] datearray;
            // Only the first ten characters are split on '/'. A date such as "MM/dd/yyyy" gives
            // [MM, dd, yyyy], and the result starts with the year followed by the month and day
            // passed through CharSlNo with width 2. Text without two slashes, or with non-numeric
            // parts, throws here.
            datearray = tempFolderName.Substring(0, 10).Split('/');
            tempFolderName = datearray[2].Trim() + FunciotnClassObj.CharSlNo(Convert.ToInt32(datearray[0].Trim()), 2) + FunciotnClassObj.CharSlNo(Convert.ToInt32(datearray[1].Trim()), 2);
        }

        return tempFolderName;
    }

    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // The grid never enters edit mode; the click only opens the contact's entry page in a new
        // window.
        e.Cancel = true;

        // The grid row is mapped back to the cached table by page. Row 3 on page index 2 with page
        // size 10 is table row 23.
        dtSearch = (DataTable) Session["dtSearch"];

        if (dtSearch.Rows.Count > 0)
        {
            String Input_Id = "";
            String Process_Id = Convert.ToString(Session["SelectedProcess"]);
            int Log_Id = 0;
            String PhoneNo = "";
            bool LogIdExists = false;
            bool phoneNoExists = false;

            foreach (DataColumn dc in dtSearch.Columns)
            {
                // The scan stops once both a log-id column and a phone column have been found; if
                // either name appears twice, the last match read before that point wins.
                if (LogIdExists && phoneNoExists)
                    break;

                if (dc.ColumnName.ToLower() == "log_id" || dc.ColumnName.ToLower() == "logid")
                {
                    Log_Id = FunciotnClassObj.StringToInt(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString());
                    LogIdExists = true;
                }

                if (dc.ColumnName.ToLower() == "phoneno" || dc.ColumnName.ToLower() == "phone_no" || dc.ColumnName.ToLower() == "primary no")
                {
                    PhoneNo = dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString();
                    phoneNoExists = true;
                }
            }

            // Without a log-id column, the newest log for the phone number is used instead. If
            // neither column exists, Log_Id stays 0 and PhoneNo stays empty.
            if (phoneNoExists && !LogIdExists)
                Log_Id = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + Process_Id + "_Log WHERE Phone_No = '" + SqlText(PhoneNo) + "' ORDER BY Log_Id DESC");

            String CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + Process_Id + "_Log WHERE Log_Id = " + Log_Id);
            string MasterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + Process_Id + "_Master WHERE Phone_No = '" + SqlText(PhoneNo) + "'");

            // The page opened depends on whether the user's group has an input form for this
            // process. int.Parse throws if the scalar result is not a number.
            Input_Id = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + Process_Id).ToString();
            if (int.Parse(Input_Id) > 0)
            {
                ScriptManager.RegisterClientScriptBlock((Page)this, this.GetType(), "", "window.open('ProcessInputEntry.aspx?InputId=" + Input_Id + "&Mode=EditLog&ProcessId=" + Process_Id + "&CampaignId=" + CampaignId + "&LogId=" + Log_Id.ToString() + "&MasterId=" + MasterId + "')", true);
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock((Page)this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + Process_Id + "&CampaignId=" + CampaignId + "&LogId=" + Log_Id.ToString() + "&MasterId=" + MasterId + "')", true);
            }
        }
    }

    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Deleting is cancelled; the delete button instead opens a read-only contact view built
        // from the same lookups as gvLogTable_RowEditing.
        e.Cancel = true;

        dtSearch = (DataTable)Session["dtSearch"];

        if (dtSearch.Rows.Count > 0)
        {
            String Input_Id = "";
            String Process_Id = Convert.ToString(Session["SelectedProcess"]);
            int Log_Id = 0;
            String PhoneNo = "";
            bool LogIdExists = false;
            bool phoneNoExists = false;

            foreach (DataColumn dc in dtSearch.Columns)
            {
                if (LogIdExists && phoneNoExists)
                    break;

                if (dc.ColumnName.ToLower() == "log_id" || dc.ColumnName.ToLower() == "logid")
                {
                    Log_Id = FunciotnClassObj.StringToInt(dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString());
                    LogIdExists = true;
                }

                if (dc.ColumnName.ToLower() == "phoneno" || dc.ColumnName.ToLower() == "phone_no" || dc.ColumnName.ToLower() == "primary no")
                {
                    PhoneNo = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString();
                    phoneNoExists = true;
                }
            }

            if (phoneNoExists && !LogIdExists)
                Log_Id = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + Process_Id + "_Log WHERE Phone_No = '" + SqlText(PhoneNo) + "' ORDER BY Log_Id DESC");

            String CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + Process_Id + "_Log WHERE Log_Id = " + Log_Id);
            string MasterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + Process_Id + "_Master WHERE Phone_No = '" + SqlText(PhoneNo) + "'");

            Input_Id = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + Process_Id).ToString();

            // The window name includes MasterId, so reopening the same contact reuses its window.
            ScriptManager.RegisterClientScriptBlock((Page)this, this.GetType(), "", "window.open('ContactMasterView.aspx?Mode=EditLog&ProcessId=" + Process_Id + "&CampaignId=" + CampaignId + "&LogId=" + Log_Id.ToString() + "&MasterId=" + MasterId + "','Script" + MasterId + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Removes the text that runs from the first ':' up to the next backslash, at every place it
    /// occurs. For example "D:\rec\a.wav" collects ":" and returns "D\rec\a.wav". A string without
    /// ':' is returned unchanged.
    /// </summary>
    protected string GetWaveFileAddress(string waveFileAddress)
    {
        if (waveFileAddress.Contains(":"))
        {
            string sLetter = "";
            string sSlice = "";
            for (int iDrive = waveFileAddress.IndexOf(':'); iDrive < waveFileAddress.Length; iDrive++)
            {
                sSlice = waveFileAddress.Substring(iDrive, 1);
                if (sSlice != "\\")
                {
                    sLetter = sLetter + sSlice;
                }
                else
                {
                    break;
                }
            }

            return waveFileAddress.Replace(sLetter, "");
        }
        else
            return waveFileAddress;
    }

    /// <summary>
    /// Any failure to list the folder, such as a missing folder or an invalid pattern, gives an
    /// empty array instead of an exception.
    /// </summary>
    protected string[] sGetFiles(string FilePath, string pattrn)
    {
        try
        {
            return Directory.GetFiles(FilePath, pattrn);
        }
        catch
        {
            return new string[] { };
        }
    }
    /// <summary>
    /// Sends file names to the recording service, or builds monitor links, depending on the flag in
    /// WaveFileAddress.ToolTip. "Zip" produces a download link; any other type fills dt's
    /// WaveFileAddress and shows the player popup.
    /// </summary>
    protected void CallAPI(string[] fnames, string ZipFileName, string sType,DataTable dt)
    {
        try
        {
            if (!FunciotnClassObj.StringToBoolean(this.WaveFileAddress.ToolTip))
            {
                string resp = "";
                string postData = "";
                int port = HttpContext.Current.Request.Url.Port;
                string ReqUrl = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.ToString().IndexOf('/')) + "//" + HttpContext.Current.Request.Url.Authority;

                try
                { 
                    // The endpoint comes from the RecordingApi app setting. A missing setting
                    // makes WebRequest.Create throw, and the outer catch shows the full exception
                    // text.
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["RecordingApi"]);
                    httpWebRequest.Method = "POST";
                    httpWebRequest.ContentType = "application/json";

                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        var data = new{
                            filelist = fnames,
                            zipfilename = ZipFileName,
                            api = (WaveFileAddress.Text.Contains("http") ? WaveFileAddress.Text : "http://" + WaveFileAddress.Text),
                            calltype = sType.ToLower(),
                            server = ReqUrl + "/DownloadZip.aspx/GetRecordingZipPath"
                            };
                        postData = JsonConvert.SerializeObject(data);
                        streamWriter.Write(postData);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                // For zips, a row naming the zip, the user and the process is stored before the
                // response is read. Rows logged more than a day ago are removed in the same
                // command.
                if(sType=="Zip") FunciotnClassObj.ExecuteCommand("INSERT INTO Recording_Zip(Zip_File_Name,USER_ID,PID,resp) VALUES('" + ZipFileName + "','" + FunciotnClassObj.StringToInt(Convert.ToString(Session["UserId"])) + "','" + this.lblPid.Text + "','" + resp + "'); DELETE from Recording_Zip where Log_Date<Getdate()-1");                    
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        resp = streamReader.ReadToEnd();
                        if(sType=="Zip")
                        {
                           // A zip response longer than 299 characters is cut to its first 298.
                           if(resp.Length>299)resp=resp.Substring(0, 298);
                            lnkDownloadZip.Visible = true;
                            lnkDownloadZip.CommandArgument = ZipFileName;
                        }
                        else
                        {
                            APIRESP.Text =resp;
                            // The reply is expected to be JSON shaped like getCls, with data
                            // holding file paths. Each row takes any returned path that contains
                            // its non-empty unique_id; if several match, the last one wins. Rows
                            // with no match keep their current WaveFileAddress.
                            var getresult = JsonConvert.DeserializeObject<getCls>(resp);
                            if(getresult.data.Length>0)
                            {   
                                for (int i = 0; dt.Rows.Count > i; i++)
                                {
                                    for (int Fi = 0; getresult.data.Length > Fi; Fi++)
                                    {
                                        if(getresult.data[Fi].Contains(dt.Rows[i]["unique_id"].ToString()) && dt.Rows[i]["unique_id"].ToString()!="" )
                                        {
                                            dt.Rows[i]["WaveFileAddress"] = getresult.data[Fi].ToString();  
                                        }      
                                    }
                                }
                            }
                            GridView1.DataSource = dt;
                            GridView1.DataBind();
                            this.ModalPopupExtender2.Show();
                        }
                    }
                }
                catch(WebException ex)
                {
                   // An HTTP error status lands here; the error body is read into resp, and no
                   // message is shown to the user.
                   if (ex.Response != null) 
                    using (var errorResponse =(HttpWebResponse)ex.Response)
                    {
                        using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            resp = reader.ReadToEnd();
                        }
                    }
                }
                catch(Exception ex)
                {
                    resp = ex.Message;
                }

            }
            else
            {
                // With the flag set, playback uses a fixed monitor URL followed by each row's
                // unique_id, and bulk zips are refused with a message.
                if (sType != "Zip")
                { 
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dt.Rows[i]["WaveFileAddress"] = "https://client.garterix.com/monitor/" + dt.Rows[i]["unique_id"].ToString();
                    }
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                    this.ModalPopupExtender2.Show();
                }
                else
                {
                    this.lblMessage.Text = "bulk downloading not available with Evvatra IVR";
                }
            }
        }
        catch (Exception ex)
        {
            this.lblMessage.Text = ex.ToString();
        }
    }

    protected void lnkDownloadZip_Click(object sender, System.EventArgs e)
    {
            // Opens DownloadZip.aspx in a small popup, passing the zip name saved in
            // CommandArgument by CallAPI.
            ScriptManager.RegisterClientScriptBlock((Page)this, this.GetType(), "Script12345", "window.open('../DownloadZip.aspx?Zip=" + lnkDownloadZip.CommandArgument + "','SendEmail','height=300,width=300,resizable=yes')", true);
    }
    public string GetIPAddress()
    {
        // Lists the addresses for this server's own host name and returns the last IPv4 one found,
        // or an empty string if there is none.
        string strHostName = Dns.GetHostName();
        IPHostEntry ipEntry = Dns.GetHostEntry(strHostName);
        string sIPAddress="";
        foreach (IPAddress ip in ipEntry.AddressList)
        {
            //we only want ipv4 addresses
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                sIPAddress = ip.ToString(); ;
            }
        }
       return sIPAddress;
    }
    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. it's becomes
    /// it''s; null becomes an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? string.Empty : value.Replace("'", "''");
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Video rows (INV or OV) hide the audio element with a display:none style and show a
            // 320 by 240 video element. Other rows set the video element's width and height to
            // zero. The row index is used directly on dt, which must be the table GridView1 was
            // just bound to.
            if (dt.Rows[e.Row.RowIndex]["CallType"].ToString() == "INV" || dt.Rows[e.Row.RowIndex]["CallType"].ToString() == "OV")
            {
                HtmlGenericControl audioplayer = (HtmlGenericControl)e.Row.FindControl("audiocontrol");
                audioplayer.Style.Add("display", "none"); 
                HtmlGenericControl videoplayer = (HtmlGenericControl)e.Row.FindControl("videocontrol");
                videoplayer.Style.Add("display", "block");
                videoplayer.Attributes.Add("width", "320");
                videoplayer.Attributes.Add("height", "240");
            }
            else
            {
                HtmlGenericControl videoplayer = (HtmlGenericControl)e.Row.FindControl("videocontrol");
                videoplayer.Attributes.Add("display", "none");

                HtmlGenericControl audioplayer = (HtmlGenericControl)e.Row.FindControl("audiocontrol");
                audioplayer.Attributes.Add("display", "block");

                videoplayer.Attributes.Add("width", "0");
                videoplayer.Attributes.Add("height", "0");

            }
        }
    }
    /// <summary>
    /// Shape of the recording service's JSON reply; CallAPI reads only data, the returned file
    /// paths.
    /// </summary>
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
