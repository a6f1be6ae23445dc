/*
 * Shows the results of a search query saved in session as a grid, and lets the user export that
 * grid, play one call recording, zip several selected recordings, or open an edit or view window
 * for a logged call. On the first request Page_Load runs the query, adds the Recorded and
 * WaveFileAddress columns, binds gvLogTable and caches the table in Session["dtSearch"]. The
 * paging, edit and delete handlers reuse that cached table instead of querying again. They map a
 * grid row to a table row by adding PageIndex * PageSize. CallAPI posts a JSON body built from
 * recClass to the configured recording API, then turns the reply into either a zip download link
 * or a popup grid of playable files.
 */
using System;
using System.Data;
using System.Linq;

/// <summary>
/// Implementing IRequiresSessionState makes Session available to every handler here, and each of
/// them reads or writes it.
/// </summary>
public class PreviewRecReport : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
/// <summary>
/// Shared by the handlers for queries, scalar lookups, commands and string-to-number or
/// string-to-boolean conversion.
/// </summary>
public FunciotnClass FunciotnClassObj = new FunciotnClass();
 /// <summary>
 /// Used here only by ExportData, to show a message for an unknown format or a caught exception.
 /// </summary>
 MyDataPage mydatapageobj = new MyDataPage();
protected void Page_Load(object sender, System.EventArgs e)
    {
        // These run before the IsPostBack check, so both keys are cleared on every request,
        // postbacks included.
        Session["Total"] = null;
        Session["Increment"] = null;
        try
        {
            // Only the first request runs the search; later postbacks rely on view state and on
            // the table cached in Session["dtSearch"].
            if (!this.IsPostBack)
            {
                // Without a saved query the else branch hides the grid and shows "No record
                // found".
                if (Session["searchQuery"] != null)
                {
                    // Session["Process_Name"] is read without a null check; any exception raised
                    // in this block is caught at the end and its message replaces this label.
                    lblMessage.Text = Session["Process_Name"].ToString() ;
                    // lblPid keeps the process id across postbacks; the play and download handlers
                    // build the Process_{pid}_SubLog table name from it, so a missing PID yields
                    // 0.
                    if (Session["PID"] != null)
                        lblPid.Text = Session["PID"].ToString() ;
                    else
                        lblPid.Text = "0";
                    search = Session["searchQuery"].ToString() ;
                    reportType = Request.QueryString["ReportName"].ToString() ;

                    // Deleting all files in the folder

                    if (System.IO.Directory.Exists(Server.MapPath("~\\WaveFiles")))
                    {
                        // GetFiles lists only files at the top level of WaveFiles, so subfolders
                        // are left alone; the Exists check skips any file that vanished after the
                        // listing.
                        string[] filePaths = System.IO.Directory.GetFiles(Server.MapPath("~\\WaveFiles\\"));
                        foreach (string filePath in filePaths)
                            if (System.IO.File.Exists(filePath))
                                System.IO.File.Delete(filePath);
                    }

                    dtSearch = FunciotnClassObj.GetData(search, FunciotnClassObj.StringToBoolean(Session["EnableEncryption"]));

                    // With no rows the grid is not bound, but the download button check and the
                    // session cache below still run.
                    if (dtSearch.Rows.Count > 0)
                    {
                        // Both columns are appended at the end of the table, which puts them among
                        // the last grid cells that are hidden further down.
                        dtSearch.Columns.Add("Recorded", System.Type.GetType("System.Boolean"));
                        dtSearch.Columns.Add("WaveFileAddress", System.Type.GetType("System.String"));

                        // Paging is switched on only when recordPerPageQ converts to a positive
                        // number; otherwise the grid keeps its declared paging settings.
                        if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                        {
                            gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                            gvLogTable.AllowPaging = true;
                        }
                        System.Data.DataTable dtComSetting = new System.Data.DataTable();
                        // TOP 1 means only the first Company_Setup row supplies the PBX and wave
                        // addresses.
                        dtComSetting = FunciotnClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path,PBX_Public_IP FROM Company_Setup");
                        if (dtComSetting.Rows.Count > 0)
                        {
                            WaveFileAddress.Text = dtComSetting.Rows[0]["Wave_Address"].ToString();
                            sIpPBXAddress.Text = dtComSetting.Rows[0]["Ip_Address"].ToString();
                            PBX_Public_IP.Text = dtComSetting.Rows[0]["PBX_Public_IP"].ToString();
                            Recording_Backup_Path.Text = dtComSetting.Rows[0]["Recording_Backup_Path"].ToString();
                            // The page URL is lower-cased so the "localhost" test ignores case.
                            string sUrl = System.Web.HttpContext.Current.Request.Url.AbsoluteUri.ToLower();
                            if (sIpPBXAddress.Text.Length > 0)
                            {
                                // The prefix is the IP without its last octet, e.g. a.b.c.d gives
                                // a.b.c. A page URL containing that prefix or localhost uses the
                                // internal PBX address; any other URL uses the public one. An
                                // address with no dot makes LastIndexOf return -1, so Substring
                                // throws and the catch shows the message.
                                string isUrlLocal = sIpPBXAddress.Text.Substring(0, sIpPBXAddress.Text.LastIndexOf('.'));
                                if (sUrl.Contains("localhost") || sUrl.Contains(isUrlLocal))
                                    WaveFileAddress.Text = sIpPBXAddress.Text;
                                else
                                    WaveFileAddress.Text = PBX_Public_IP.Text;
                            }
                        }

                        Process_Recording_Folder.Text = FunciotnClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + FunciotnClassObj.StringToInt(lblPid.Text));

                        for (int i = 0; i < dtSearch.Rows.Count; i++)
                        {
                            // A row counts as recorded when CallDuration is not empty, and a DB
                            // null reads as empty. Without that column the row falls back to
                            // Call_connected reading exactly "True".
                            if(dtSearch.Columns.Contains("CallDuration"))
                                dtSearch.Rows[i]["Recorded"] = ((dtSearch.Rows[i]["CallDuration"].ToString() != "") ? true : false);
                            else
                                dtSearch.Rows[i]["Recorded"] = ((dtSearch.Rows[i]["Call_connected"].ToString() == "True") ? true : false);
                        }

                        // colCnt assumes each grid row holds the declared columns followed by one
                        // cell per table column. The two columns added above are then the last two
                        // cells, and the last three cells are hidden in the header and in every
                        // row.
                        int colCnt = dtSearch.Columns.Count + gvLogTable.Columns.Count;
                        gvLogTable.DataSource = dtSearch; gvLogTable.DataBind();
                        gvLogTable.HeaderRow.Cells[colCnt - 1].Visible = false;
                        gvLogTable.HeaderRow.Cells[colCnt - 2].Visible = false;
                        gvLogTable.HeaderRow.Cells[colCnt - 3].Visible = false;
                        // Only the rows of the current page exist after DataBind, so this loop
                        // touches at most PageSize rows.
                        foreach (System.Web.UI.WebControls.GridViewRow row in gvLogTable.Rows)
                        {
                            row.Cells[colCnt - 1].Visible = false;
                            row.Cells[colCnt - 2].Visible = false;
                            row.Cells[colCnt - 3].Visible = false;
                        }
                        gvLogTable.Visible = true;
                        
                        // Access rights to  export data
                        if (Session["UserID"] != null)
                        {
                            System.Data.DataTable dtUserRight = new System.Data.DataTable();
                            // The export link appears only when a Process_Rights row exists for
                            // this user and process and its export_data reads "True".
                            dtUserRight = FunciotnClassObj.GetData("select export_data from Process_Rights where user_id = '" + SqlText(Session["UserID"].ToString()) + "' and Process_Id='" + SqlText(Session["pid"].ToString()) + "'");
                            if(dtUserRight.Rows.Count > 0)
                                if (dtUserRight.Rows[0][0].ToString() == "True")
                                    lnkExportData.Visible = true;
                        }
                    }
                    // The zip download button is offered only for this report name.
                    if (reportType == "Call Log With Recording")
                    {
                        btnDownload.Visible = true;
                    }
                    // The cached table includes the added Recorded and WaveFileAddress columns;
                    // the paging, edit and delete handlers rely on it.
                    Session["dtSearch"] = dtSearch;
                }
                else
                {
                    gvLogTable.Visible = false;
                    lblMessage.Text = "No record found";
                }
            }
        }
        catch (System.Exception ex)
        {
            lblMessage.Text = ex.Message;
        }
    }
protected void btnExport_Click(object sender, System.EventArgs e)
    {
        // Column 0 holds each row's chkSelect and playFile controls, as the download handler
        // shows; hiding it keeps those controls out of the export.
        gvLogTable.Columns[0].Visible = false;
        // The typed name is trimmed, stripped of dots and has spaces turned into underscores, and
        // then the dropdown's value is appended. " my.report 1 " becomes "myreport_1" followed by
        // that value. The format is chosen by the item's text.
        ExportData(gvLogTable, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }
/// <summary>
/// Writes the grid to the response as an attachment in the format named by fileFormat. Excel, Word
/// and PowerPoint send the grid's rendered HTML, Text and CSV send cell text, and PDF is written to
/// a file on disk and then redirected to.
/// </summary>
public void ExportData(System.Web.UI.WebControls.GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
            System.Text.StringBuilder stringApendText=new System.Text.StringBuilder();

            // Clearing the response drops any page output already buffered, so the attachment
            // holds only what the chosen branch writes.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;
            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    // RenderControl outside the form's own render works only because
                    // VerifyRenderingInServerForm is overridden with an empty body further down.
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
                    // Header cells are joined with single spaces. Data cells get the same
                    // treatment, with &nbsp; (what an empty cell renders as) turned into a space.
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        stringApendText.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                    }
                    stringApendText.Append(htmlWrite.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            stringApendText.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            stringApendText.Append(" ");
                        }
                        stringApendText.Append(htmlWrite.NewLine);
                    }
                    // The new StringWriter wraps the builder, so its ToString returns the text
                    // collected above.
                    stringWrite = new System.IO.StringWriter(stringApendText);
                    htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "CSV":
                    Response.ContentType = "application/vnd.text";
                    // Header cells are separated by "," and data cells by ", ", with no separator
                    // after the last cell of a line.
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        stringApendText.Append(gridViewToExport.HeaderRow.Cells[i].Text);
                        if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
                            stringApendText.Append(",");
                    }
                    stringApendText.Append(htmlWrite.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            stringApendText.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            if (j != gridViewToExport.Rows[i].Cells.Count - 1)
                                stringApendText.Append(", ");
                        }
                        stringApendText.Append(htmlWrite.NewLine);
                    }
                    // The StringWriter assigned on the next line wraps the builder, so the output
                    // is the collected CSV text whatever order these two assignments run in.
                    htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
                    stringWrite = new System.IO.StringWriter(stringApendText);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "PDF":
                    // The page size is 100 by 300 points.
                    iTextSharp.text.Document pdfDoc = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(100, 300));
                    // Server.MapPath("temp") resolves against the page's own folder, while the
                    // redirect below uses the application root, so both name the same file only
                    // when the page sits at the root.
                    iTextSharp.text.pdf.PdfWriter.GetInstance(pdfDoc, new System.IO.FileStream(Server.MapPath("temp") + "\\" + fileName, System.IO.FileMode.Create));
                    pdfDoc.Open();
                    // The column count comes from the first data row, so a grid with no rows
                    // throws here and the catch shows the message.
                    iTextSharp.text.Table datatable = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    datatable.Padding = 1;
                    datatable.Spacing = 1;
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        iTextSharp.text.Cell cell1 = new iTextSharp.text.Cell(gridViewToExport.HeaderRow.Cells[i].Text);
                        cell1.Header = true;
                        datatable.AddCell(cell1);
                    }
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            iTextSharp.text.Cell cell2 = new iTextSharp.text.Cell(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            datatable.AddCell(cell2);
                        }
                    }
                    pdfDoc.Add(datatable);
                    pdfDoc.Close();
                    // The browser is sent to the saved PDF instead of receiving it in this
                    // response.
                    Response.Redirect("~/temp//" + fileName);
                    break;
                default:
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    return;
            }
        }
        catch (System.Exception ex)
        {
            mydatapageobj.DisplayMessage(ex.Message);
        }
    }
protected void btnCancel_Click(object sender, System.EventArgs e)
    {
        // Closes the export popup without exporting.
        ModalPopupExtender1.Hide();
    }
protected void gvLogTable_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
    {
        gvLogTable.PageIndex = e.NewPageIndex;
        // The grid keeps no data source between requests, so the new page is bound from the table
        // cached by Page_Load.
        dtSearch = (System.Data.DataTable)Session["dtSearch"];
        gvLogTable.DataSource = dtSearch;
        gvLogTable.DataBind();
    }
protected void playFile_Click(object sender, System.EventArgs e)
    {
        // The sender is a row's playFile link; its ToolTip holds the call's crm_unique_id used in
        // the query below.
        System.Web.UI.WebControls.LinkButton playLinkBtn = (System.Web.UI.WebControls.LinkButton)sender;
        string itemIndex = playLinkBtn.CommandArgument;
        
        // file_name and unique_id both take rec_file, or unique_id when rec_file is null or empty.
        // For example rec_file NULL with unique_id X gives X for both. The empty WaveFileAddress
        // column is filled later by CallAPI from the API reply.
        System.Data.DataTable dtsrc = FunciotnClassObj.GetData("SELECT CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END file_name, " +
            " crm_unique_id,CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END unique_id,call_type CallType,durn Duration,'' WaveFileAddress" +
            " FROM Process_" + FunciotnClassObj.StringToInt(lblPid.Text) + "_SubLog WHERE crm_unique_id='" + SqlText(playLinkBtn.ToolTip) + "'");

        try
        {
            if (dtsrc.Rows.Count > 0)
            { 
                // Every matching row contributes its file name, so one crm_unique_id with several
                // rows sends several files.
                string[] lstFiles = (from r in dtsrc.AsEnumerable() select r.Field<string>("file_name")).ToArray();
                CallAPI(lstFiles, "", "Play", dtsrc);
            }
        }
        catch (System.Exception ex)
        {
            lblMessage.Text = "Error :" + ex.Message + " ";
        }
        finally
        {
            // Running in finally makes the client-side DivHide script run whether the API call
            // succeeded, failed or was skipped.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "DivHide();", true);
        }
    }
protected void chkSelectAll_CheckedChanged(object sender, System.EventArgs e)
    {
        foreach (System.Web.UI.WebControls.GridViewRow row in gvLogTable.Rows)
        {
            // Rows without a visible chkSelect are skipped; every other row copies the header
            // checkbox's state.
            System.Web.UI.WebControls.CheckBox gvChkBox = (System.Web.UI.WebControls.CheckBox)row.Cells[0].FindControl("chkSelect");
            if (gvChkBox != null && gvChkBox.Visible == true)
            {
                gvChkBox.Checked = ((System.Web.UI.WebControls.CheckBox)sender).Checked;
            }
        }
    }
protected void btnDownload_Click(object sender, System.EventArgs e)
    {
        string sWaveFileAddress = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");
        System.Web.UI.WebControls.LinkButton playLinkBtn;
        System.Web.UI.WebControls.CheckBox gvChkbox;
        // The zip name is the current time in ddMMyyyyhhmmss form, where hh is the 12-hour clock
        // with no AM/PM marker.
        string zipFileName = DateTime.Now.ToString("ddMMyyyyhhmmss") + ".zip";
        string lstStr = "0";
        // Seeding the list with '0' keeps the IN clause valid with no selection. Rows with
        // tooltips A and B checked give IN ('0','A','B').
        string lstStrFileName = "'0'";
        
        foreach (System.Web.UI.WebControls.GridViewRow row in gvLogTable.Rows)
        {
            gvChkbox = (System.Web.UI.WebControls.CheckBox)row.Cells[0].FindControl("chkSelect");
            playLinkBtn = (System.Web.UI.WebControls.LinkButton)row.Cells[0].FindControl("playFile");
            if (gvChkbox.Checked)
            {
                lstStr = lstStr + "," + playLinkBtn.CommandName;
                lstStrFileName = lstStrFileName + ",'" + SqlText(playLinkBtn.ToolTip) + "'";
            }
        }
        System.Data.DataTable dtsrc = FunciotnClassObj.GetData("SELECT CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END file_name " +
            " FROM Process_" + FunciotnClassObj.StringToInt(lblPid.Text) + "_SubLog WHERE crm_unique_id IN (" + lstStrFileName + ")");
        {
            // When nothing matches, no API call is made, but DivHide is still registered.
            if (dtsrc.Rows.Count > 0)
            {
                string[] lstFiles = (from r in dtsrc.AsEnumerable() select r.Field<string>("file_name")).ToArray();
                CallAPI(lstFiles, zipFileName, "Zip", dtsrc);
            }
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "DivHide();", true);
        }
    }
/// <summary>
/// Turns a date string starting with MM/dd/yyyy into yyyy followed by the month and day, each
/// passed through CharSlNo with width 2. A blank input uses today's date. A trimmed input shorter
/// than 10 characters is returned unchanged.
/// </summary>
public string FolderName(string tempFolderName)
    {
        tempFolderName = tempFolderName.Trim();
        if (tempFolderName == string.Empty)
            tempFolderName = DateTime.Now.ToString("MM/dd/yyyy");
        if (tempFolderName.Length > 9)
        {
            string[] dateAry = tempFolderName.Substring(0, 10).Split('/');
            tempFolderName = dateAry[2].Trim() + FunciotnClassObj.CharSlNo(Convert.ToInt32(dateAry[0].Trim()), 2) + FunciotnClassObj.CharSlNo(Convert.ToInt32(dateAry[1].Trim()), 2);
        }

        return tempFolderName;

    }
protected void gvLogTable_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
    {
        // Cancelling keeps the grid out of edit mode; the handler opens a separate edit window
        // instead.
        e.Cancel = true;

        dtSearch = (System.Data.DataTable)Session["dtSearch"];

        if (dtSearch.Rows.Count > 0)
        {
            // The process id here comes from Session["SelectedProcess"], not from lblPid.
            string ProcessId = Convert.ToString(Session["SelectedProcess"]);
            int LogId = 0;
            string sPhoneNo = "";
            bool IsLogIdAvailable = false;
            bool IsPhNoAvailable = false;
            // Columns are matched by lower-cased name. The loop stops at the start of the next
            // pass once both a log id column and a phone column have been found.
            foreach (System.Data.DataColumn dcol in dtSearch.Columns)
            {
                if (IsLogIdAvailable)
                {
                    if (IsPhNoAvailable) break;
                }
                if (dcol.ColumnName.ToLower() == "log_id" || dcol.ColumnName.ToLower() == "logid")
                {
                    // The grid index is page-relative, so the table row is NewEditIndex +
                    // PageIndex * PageSize. Row 3 on page index 2 with PageSize 10 is table row
                    // 23.
                    LogId = FunciotnClassObj.StringToInt(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dcol.ColumnName].ToString());
                    IsLogIdAvailable = true;
                }
                if (dcol.ColumnName.ToLower() == "phoneno" || dcol.ColumnName.ToLower() == "phone_no" || dcol.ColumnName.ToLower() == "primary no")
                {
                    sPhoneNo = dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dcol.ColumnName].ToString();
                    IsPhNoAvailable = true;
                }
            }
            // When only a phone column exists, the newest Log_Id for that phone in the process log
            // is used.
            if (IsPhNoAvailable && !IsLogIdAvailable)
                LogId = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + FunciotnClassObj.StringToInt(ProcessId) + "_Log WHERE Phone_No = '" + SqlText(sPhoneNo) + "' ORDER BY Log_Id DESC");
            string CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + FunciotnClassObj.StringToInt(ProcessId) + "_Log WHERE Log_Id = " + LogId);
            string MasterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + FunciotnClassObj.StringToInt(ProcessId) + "_Master WHERE Phone_No = '" + SqlText(sPhoneNo) + "'");

            #region ASSURANCE 3.0 CHANGES

            // Looks up an input form linked to the current user's group for this process.
            int InputId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id " +
                "FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id " +
                "JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id " +
                "WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + FunciotnClassObj.StringToInt(ProcessId));
            // A positive input id opens ProcessInputEntry for that form; otherwise the contact
            // edit page opens.
            if (InputId > 0)
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "",
                    "window.open('ProcessInputEntry.aspx?InputId=" + InputId.ToString() + "&Mode=EditLog&ProcessId=" + ProcessId + "&CampaignId=" + CampaignId + "&LogId=" + LogId + "&MasterId=" + MasterId + "')", true);
            else
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + ProcessId + "&CampaignId=" + CampaignId + "&LogId=" + LogId + "&MasterId=" + MasterId + "')", true);

            #endregion
        }
    }
protected void gvLogTable_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
    {
        // Cancelling means no row is removed; the handler only opens a read view of the contact.
        e.Cancel = true;

        dtSearch = (System.Data.DataTable)Session["dtSearch"];

        if (dtSearch.Rows.Count > 0)
        {
            string ProcessId = Convert.ToString(Session["SelectedProcess"]);
            int LogId = 0;
            string sPhoneNo = "";
            bool IsLogIdAvailable = false;
            bool IsPhNoAvailable = false;
            foreach (System.Data.DataColumn dcol in dtSearch.Columns)
            {
                if (IsLogIdAvailable)
                {
                    if (IsPhNoAvailable) break;
                }
                if (dcol.ColumnName.ToLower() == "log_id" || dcol.ColumnName.ToLower() == "logid")
                {
                    // Same page-relative to table-row mapping as in RowEditing, using RowIndex.
                    LogId = FunciotnClassObj.StringToInt(dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dcol.ColumnName].ToString());
                    IsLogIdAvailable = true;
                }
                if (dcol.ColumnName.ToLower() == "phoneno" || dcol.ColumnName.ToLower() == "phone_no" || dcol.ColumnName.ToLower() == "primary no")
                {
                    sPhoneNo = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dcol.ColumnName].ToString();
                    IsPhNoAvailable = true;
                }
            }
            if (IsPhNoAvailable && !IsLogIdAvailable)
                LogId = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + FunciotnClassObj.StringToInt(ProcessId) + "_Log WHERE Phone_No = '" + SqlText(sPhoneNo) + "' ORDER BY Log_Id DESC");
            string CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + FunciotnClassObj.StringToInt(ProcessId) + "_Log WHERE Log_Id = " + LogId);
            string MasterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + FunciotnClassObj.StringToInt(ProcessId) + "_Master WHERE Phone_No = '" + SqlText(sPhoneNo) + "'");


            #region ASSURANCE 3.0 CHANGES

            int InputId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id " +
                "FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id " +
                "JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id " +
                "WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + FunciotnClassObj.StringToInt(ProcessId));
            // The window name is built from MasterId, so opening the same contact again reuses its
            // window.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMasterView.aspx?Mode=EditLog&ProcessId=" + ProcessId + "&CampaignId=" + CampaignId + "&LogId=" + LogId + "&MasterId=" + MasterId + "','Script" + MasterId + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
            #endregion
        }

    }
/// <summary>
/// Removes the text from the first colon up to, but not including, the next backslash. Every
/// occurrence of that text is removed, not only the first. "host:8080\x" becomes "host\x", and
/// "C:\rec" drops ":" and becomes "C\rec". A string without a colon is returned unchanged.
/// </summary>
protected string GetWaveFileAddress(string waveFileAddress)
    {
        if (waveFileAddress.Contains(":"))
        {
            string waveAdd = "";
            string _wAdd = "";

            for (int j = waveFileAddress.IndexOf(':'); j < waveFileAddress.Length; j++)
            {
                _wAdd = waveFileAddress.Substring(j, 1);
                if (_wAdd == "\\")
                    break;
                else
                    waveAdd += _wAdd;
            }
            return waveFileAddress.Replace(waveAdd, "");
        }
        else
            return waveFileAddress;
    }
/// <summary>
/// Any failure while listing, such as a missing folder, returns an empty array instead of throwing.
/// </summary>
protected string[] sGetFiles(string FilePath, string pattrn)
    {
        try
        {
            return System.IO.Directory.GetFiles(FilePath, pattrn);
        }
        catch
        {
            return (new string[0]);
        }
    }
/// <summary>
/// Posts the file list to the API named by the RecordingApi app setting. For "Zip" it logs the zip
/// in Recording_Zip and shows the download link. For "Play" it reads the returned addresses into dt
/// and shows them in the GridView1 popup. Errors are caught here and are not shown to the user.
/// </summary>
protected void CallAPI(string[] fnames, string ZipFileName, string sType, System.Data.DataTable dt)
    {
        string strAPIResponse = "";
        string dataString = "";
        int portNo = System.Web.HttpContext.Current.Request.Url.Port;
        string api_IPaddress = GetIPAddress();
        // The callback address is the server's IPv4 address plus the request port, with the port
        // left off when it is 80.
        if (portNo != 80)
            api_IPaddress = api_IPaddress + ":" + portNo.ToString();
        lblMessage.Text = api_IPaddress;
        
        try
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["RecordingApi"]);
            request.Method = "POST";
            request.ContentType = "application/json";
            using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(request.GetRequestStream()))
            {
                // The JSON property names come from recClass: file_name, zip_file, ip, type and
                // response_api. ip is built from WaveFileAddress, the label Page_Load set and view
                // state keeps, and type is lower-cased to "play" or "zip".
                dataString = Newtonsoft.Json.JsonConvert.SerializeObject(new recClass
                {
                    file_name = fnames,
                    zip_file = ZipFileName,
                    ip = "http://" + WaveFileAddress.Text,
                    type = sType.ToLower(),
                    response_api = api_IPaddress + "/DownloadZip.aspx/GetRecordingZipPath" 
                });

                streamWriter.Write(dataString);
                streamWriter.Flush();
                streamWriter.Close();
            }

            if (sType =="Zip")
            {
                // The second statement removes zip records whose Log_Date is more than one day
                // before the database's current time.
                FunciotnClassObj.ExecuteCommand("INSERT INTO Recording_Zip(Zip_File_Name,USER_ID,PID,resp) VALUES('" + SqlText(ZipFileName) + "','" + FunciotnClassObj.StringToInt(System.Convert.ToString(Session["UserId"])) + "','" + SqlText(lblPid.Text) + "','" + SqlText(strAPIResponse) + "'); " + 
                    "DELETE from Recording_Zip where Log_Date<Getdate()-1");
            }
            
            System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)request.GetResponse ();
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
            {
                strAPIResponse = streamReader.ReadToEnd();
                if (sType == "Zip")
                {
                    // A reply of 300 characters or more is cut to its first 298; a reply of 299
                    // characters is kept whole.
                    if (strAPIResponse.Length > 299)
                        strAPIResponse = strAPIResponse.Substring(0, 298);

                    lnkDownloadZip.Visible = true;
                    // The zip name travels in CommandArgument to lnkDownloadZip_Click.
                    lnkDownloadZip.CommandArgument = ZipFileName;

                }
                else
                {
                    getCls jWaveFileAddress = Newtonsoft.Json.JsonConvert.DeserializeObject<getCls>(strAPIResponse);

                    if (jWaveFileAddress.data.Length > 0)
                    {
                        for (int i = 0; dt.Rows.Count > i; i++)
                        {
                            for (int j = 0; jWaveFileAddress.data.Length > j; j++)
                            {
                                // A returned address matches a row when it contains that row's
                                // non-empty unique_id, e.g. an address ending in X.wav matches
                                // unique_id X. A later match overwrites an earlier one.
                                if (jWaveFileAddress.data[j].Contains(dt.Rows[i]["unique_id"].ToString()) && dt.Rows[i]["unique_id"].ToString() != "")
                                    dt.Rows[i]["WaveFileAddress"] = jWaveFileAddress.data[j];
                            }
                        }
                    }
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                    ModalPopupExtender2.Show();
                }
            }

        }
        catch (System.Net.WebException ex)
        {
            // For an HTTP error status the error body is read into strAPIResponse; a failure
            // without a response leaves it as it was.
            if (ex.Response != null)
            {
                using (System.Net.HttpWebResponse errorResponse = (System.Net.HttpWebResponse)ex.Response)
                using (System.IO.StreamReader reader = new System.IO.StreamReader(errorResponse.GetResponseStream()))
                {
                    strAPIResponse = reader.ReadToEnd();
                }
            }
        }
        catch (System.Exception ex)
        {
            strAPIResponse = ex.Message;
        }
    }

/// <summary>
/// Shape of the JSON request body sent by CallAPI.
/// </summary>
public class recClass
    {
        public string[] file_name { get; set; }
        public string response_api { get; set; }
        public string zip_file { get; set; }
        public string ip { get; set; }
        public string type { get; set; }
    }
protected void lnkDownloadZip_Click(object sender, System.EventArgs e)
    {
        // Opens DownloadZip.aspx one folder up in a small window, passing the zip name from the
        // last zip request.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script12345", "window.open('../DownloadZip.aspx?Zip=" + lnkDownloadZip.CommandArgument + "','SendEmail','height=300,width=300,resizable=yes')", true);
    }
/// <summary>
/// Returns the last IPv4 address in the host's DNS entry, or "" when there is none. CallAPI then
/// sends just ":port", or an empty address on port 80.
/// </summary>
public string GetIPAddress()
    {
        System.Net.IPHostEntry HosyEntry = System.Net.Dns.GetHostEntry((System.Net.Dns.GetHostName()));
        string ip = "";
        if ((HosyEntry.AddressList.Length > 0))
        {
            foreach (System.Net.IPAddress a in HosyEntry.AddressList)
            {
                if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    ip = a.ToString();
            }
        }
        return ip;
    }
/// <summary>
/// Doubles single quotes so a value can sit inside a quoted SQL literal: it's becomes it''s. Null
/// becomes "".
/// </summary>
private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
/// <summary>
/// Shape of the API's JSON reply; data holds the file addresses matched in CallAPI.
/// </summary>
public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
private string search;
private string reportType;
/// <summary>
/// Set per request. The postback handlers reload it from Session["dtSearch"] before use.
/// </summary>
private System.Data.DataTable dtSearch;
protected System.Web.Profile.DefaultProfile Profile
{
get
{
return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
}
}
protected ASP.global_asax ApplicationInstance
{
get
{
return ((ASP.global_asax)(this.Context.ApplicationInstance));
}
}
/// <summary>
/// The empty override stops ASP.NET from throwing when ExportData renders the grid outside the
/// form's normal render.
/// </summary>
public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {
        }
/// <summary>
/// Controls declared in the page markup; each field name must match a control id there.
/// </summary>
protected System.Web.UI.ScriptManager ScriptManager1;
protected System.Web.UI.WebControls.Label lblMessage;
protected System.Web.UI.WebControls.Label lblPid;
protected System.Web.UI.WebControls.Label WaveFileAddress;
protected System.Web.UI.WebControls.Label sIpPBXAddress;
protected System.Web.UI.WebControls.Label Recording_Backup_Path;
protected System.Web.UI.WebControls.Label Process_Recording_Folder;
protected System.Web.UI.WebControls.Label PBX_Public_IP;
protected System.Web.UI.WebControls.HyperLink lnkExportData;
protected System.Web.UI.WebControls.Button btnDownload;
protected System.Web.UI.WebControls.LinkButton lnkDownloadZip;
protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
protected System.Web.UI.WebControls.GridView gvLogTable;
protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
protected System.Web.UI.WebControls.Label lblItem;
protected System.Web.UI.WebControls.ImageButton ImageButton2;
protected System.Web.UI.WebControls.GridView GridView1;
protected System.Web.UI.UpdatePanel UpdatePanel1;
protected System.Web.UI.WebControls.Label Label1;
protected System.Web.UI.WebControls.Label Label2;
protected System.Web.UI.WebControls.DropDownList ddlExportTo;
protected System.Web.UI.WebControls.Label Label3;
protected System.Web.UI.WebControls.TextBox txtFileName;
protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
protected System.Web.UI.WebControls.Button btnExport;
protected System.Web.UI.WebControls.Button btnCancel;
protected System.Web.UI.HtmlControls.HtmlGenericControl export;
protected System.Web.UI.HtmlControls.HtmlGenericControl UpdateProgress1;
protected System.Web.UI.HtmlControls.HtmlForm form1;
}
