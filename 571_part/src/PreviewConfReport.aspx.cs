/*
 * Shows a saved search as a paged grid of call-log rows and lets the user play recordings, zip
 * selected recordings, export the grid and open the edit or view pages for a row. On the first
 * request Page_Load runs the SQL kept in Session["searchQuery"], adds two helper columns, reads
 * the recording server settings and caches the table in Session["dtSearch"]. Paging, editing and
 * deleting later read that cached table rather than querying again. Playing and zipping both go
 * through CallAPI, which either posts a JSON request to the recording service or builds monitor
 * addresses directly, depending on the process's flag held in WaveFileAddress.ToolTip.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using iTextSharp.text.pdf;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;
using System.Data;
using Newtonsoft.Json;
using System.Text;
using System.Configuration;
using System.Linq.Expressions;

public partial class cp_PreviewConfReport : System.Web.UI.Page
{
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    MyDataPage mydatapageobj = new MyDataPage();

    /// <summary>
    /// Left empty so ExportData can call GridView.RenderControl on its own, which ASP.NET would
    /// otherwise reject for a grid rendered outside a runat=server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    /// <summary>
    /// Page instances are rebuilt on every request, so these fields only live for one request;
    /// dtSearch is carried across postbacks through Session["dtSearch"].
    /// </summary>
    string search = "";
    string reportType = "";
    DataTable dtSearch = new DataTable();

    /// <summary>
    /// Shape of the recording service's JSON reply to a play request: data holds the resolved file
    /// addresses that CallAPI matches against row file names.
    /// </summary>
    [Serializable]
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    #region "Preview_Load"

    protected void Page_Load(object sender, EventArgs e)
    {
        // These two session values are cleared on every request, postbacks included, before
        // anything else runs.
        Session["Total"] = null;
        Session["Increment"] = null;

        try
        {
            if (!IsPostBack)
            {
                // All three values must be present; if any is missing the grid is hidden and "No
                // record found" is shown instead.
                if (Session["searchQuery"] != null && Request.QueryString["recordPerPageQ"] != null && Session["reportHeading"] != null)
                {
                    lblMessage.Text = Session["reportHeading"].ToString();
                    if (Request.QueryString["PID"] != null)
                    {
                        int pidValue;
                        // TryParse leaves pidValue at 0 when PID is not a valid integer, so lblPid
                        // ends up "0" in that case as well as when PID is absent.
                        int.TryParse(Request.QueryString["PID"].ToString(), out pidValue);
                        lblPid.Text = pidValue.ToString();
                    }
                    else
                    {
                        lblPid.Text = "0";
                    }

                    search = Session["searchQuery"].ToString();
                    reportType = Session["reportHeading"].ToString();
                    dtSearch = FunciotnClassObj.GetData(search);
                    if (dtSearch.Rows.Count > 0)
                    {
                        // Added last so they are the final two data columns; the header and row
                        // cells for them are hidden further down.
                        dtSearch.Columns.Add("Recorded", Type.GetType("System.Boolean"));
                        dtSearch.Columns.Add("WaveFileAddress", Type.GetType("System.String"));
                        // A page size of zero or less keeps the grid's own paging settings from
                        // its markup.
                        if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                        {
                            gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                            gvLogTable.AllowPaging = true;
                        }
                        DataTable dt1 = FunciotnClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path,PBX_Public_IP FROM Company_Setup");
                        if (dt1.Rows.Count > 0)
                        {
                            WaveFileAddress.Text = dt1.Rows[0]["Wave_Address"].ToString();
                            // The tooltip is used as storage for the process's use_evvatra flag (0
                            // when NULL); CallAPI reads it to choose between the recording service
                            // and direct monitor addresses.
                            WaveFileAddress.ToolTip = FunciotnClassObj.ExecuteScalarString("select ISNULL(use_evvatra,0) from process WHERE PID=" + lblPid.Text);
                            sIpPBXAddress.Text = dt1.Rows[0]["Ip_Address"].ToString();
                            PBX_Public_IP.Text = dt1.Rows[0]["PBX_Public_IP"].ToString();
                            Recording_Backup_Path.Text = dt1.Rows[0]["Recording_Backup_Path"].ToString();
                            #region "Wave Address Code"
                            // Waveform Address replaced by Actual IP
                            var selfurl = HttpContext.Current.Request.Url.AbsoluteUri.ToLower();
                            // When no internal PBX IP is configured, the Wave_Address value set
                            // above is left in place.
                            if (sIpPBXAddress.Text.Length > 0)
                            {
                                var ipAddress = sIpPBXAddress.Text.Substring(0, sIpPBXAddress.Text.LastIndexOf('.'));
                                if (selfurl.Contains("localhost") || selfurl.Contains(ipAddress))
                                {
                                    WaveFileAddress.Text = sIpPBXAddress.Text;
                                }
                                else
                                {
                                    WaveFileAddress.Text = PBX_Public_IP.Text;
                                }
                            }
                            #endregion
                        }

                        // Read for the page before any recording request is made.
                        Process_Recording_Folder.Text = FunciotnClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + lblPid.Text);

                        for (int i = 0; i < dtSearch.Rows.Count; i++)
                        {
                            // A row counts as recorded when its rec_file_name is not an empty
                            // string.
                            dtSearch.Rows[i]["Recorded"] = (dtSearch.Rows[i]["rec_file_name"].ToString() != "");
                        }
                        // Cell count for one rendered row if generated data columns follow the
                        // declared grid columns, e.g. 8 data columns plus 3 declared gives 11, so
                        // cells 10 and 9 (the Recorded and WaveFileAddress columns) are hidden.
                        int iTempLogId = dtSearch.Columns.Count + gvLogTable.Columns.Count;
                        // DataTable column lookup ignores case when there is one match, so
                        // "Rec_file_name" finds rec_file_name; DBNull values come back as null.
                        var FileNames = dtSearch.AsEnumerable().Select(r => r.Field<string>("Rec_file_name")).ToArray();
                        // Fills WaveFileAddress for every row before the table is bound and
                        // cached.
                        CallAPI(FileNames, "", "Play", dtSearch);
                        gvLogTable.DataSource = dtSearch;
                        gvLogTable.DataBind();
                        // HeaderRow exists only after DataBind, so the hiding must come after
                        // binding.
                        gvLogTable.HeaderRow.Cells[iTempLogId - 1].Visible = false;
                        gvLogTable.HeaderRow.Cells[iTempLogId - 2].Visible = false;
                        foreach (GridViewRow gvr in gvLogTable.Rows)
                        {
                            gvr.Cells[iTempLogId - 1].Visible = false;
                            gvr.Cells[iTempLogId - 2].Visible = false;
                        }
                        gvLogTable.Visible = true;
                        if (Session["UserID"] != null)
                        {
                            // The user's id has its quotes doubled before going into the literal;
                            // the export button is hidden when there is no rights row or
                            // export_data is false, and left as in the markup when no user is in
                            // session.
                            DataTable dtRights = FunciotnClassObj.GetData("select export_data from Process_Rights where user_id = '" + Session["UserID"].ToString().Replace("'", "''") + "' and Process_Id='" + lblPid.Text + "'");
                            if (dtRights.Rows.Count == 0 || !FunciotnClassObj.StringToBoolean(dtRights.Rows[0]["export_data"].ToString()))
                                btnExport.Visible = false;
                        }
                    }
                    // Cached even when the query returned no rows; the paging, edit and delete
                    // handlers read it back from here.
                    Session["dtSearch"] = dtSearch;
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
    #endregion
    #region "Export"

    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Hides the first column (the one holding the row checkboxes) so it is not part of the
        // rendered export.
        gvLogTable.Columns[0].Visible = false;
        // Dots are removed and spaces turned into underscores before the dropdown's value is
        // appended, e.g. "Call log.v2" becomes "Call_logv2" followed by that value.
        ExportData(gvLogTable, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }

    /// <summary>
    /// Writes the grid as a file download in the chosen format; the HTML formats reuse the grid's
    /// rendered markup, while Text, CSV and PDF rebuild the content from the cell texts.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWriter);
            System.Text.StringBuilder sb = new StringBuilder();

            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            // View state is switched off so it is not written into the rendered grid markup.
            this.Page.EnableViewState = false;

            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";

                    // Excel, Word and Power Point all receive the same rendered HTML table and
                    // differ only in content type.
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWriter.ToString());
                    Response.End();
                    break;
                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWriter.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWriter.ToString());
                    Response.End();
                    break;
                case "Text":
                    Response.ContentType = "application/vnd.text";

                    // Header texts are joined with a trailing space each, then one newline, then
                    // each row the same way with "&nbsp;" (used for empty cells) turned into a
                    // space.
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                    }
                    sb.Append(htmlWrite.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                        }
                        sb.Append(htmlWrite.NewLine);
                    }
                    // A StringWriter built over the builder returns the builder's text from
                    // ToString, which is what gets written.
                    stringWriter = new System.IO.StringWriter(sb);
                    htmlWrite = new System.Web.UI.HtmlTextWriter(stringWriter);

                    Response.Write(stringWriter.ToString());
                    Response.End();
                    break;
                case "CSV":
                    Response.ContentType = "application/vnd.text";
                    // The header uses a bare comma between cells while the body rows below use a
                    // comma and a space.
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[i].Text);
                        if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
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
                    // Only the writer created over sb on the next line matters for the output; its
                    // ToString returns the collected CSV text.
                    htmlWrite = new System.Web.UI.HtmlTextWriter(stringWriter);
                    stringWriter = new System.IO.StringWriter(sb);
                    Response.Write(stringWriter.ToString());
                    Response.End();
                    break;
                case "PDF":

                    // Page size is given in points, making a small 100 by 300 point page.
                    iTextSharp.text.Document document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(100, 300));
                    // The PDF is saved under the site's temp folder with the requested file name
                    // and then served by redirecting to it.
                    PdfWriter.GetInstance(document, new FileStream(Server.MapPath("temp") + "\\" + fileName, FileMode.Create));
                    document.Open();
                    // The column count comes from the first data row, so an empty grid throws here
                    // and the catch shows the message.
                    iTextSharp.text.Table datatable = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    datatable.Padding = 1;
                    datatable.Spacing = 1;
                    for (int headers = 0; headers <= gridViewToExport.HeaderRow.Cells.Count - 1; headers++)
                    {
                        iTextSharp.text.Cell cell = new iTextSharp.text.Cell(gridViewToExport.HeaderRow.Cells[headers].Text);
                        // Marks the cells as header cells of the table.
                        cell.Header = true;
                        datatable.AddCell(cell);
                    }
                    for (int rows = 0; rows <= gridViewToExport.Rows.Count - 1; rows++)
                    {

                        for (int column = 0; column <= gridViewToExport.Rows[rows].Cells.Count - 1; column++)
                        {
                            iTextSharp.text.Cell cell = new iTextSharp.text.Cell(gridViewToExport.Rows[rows].Cells[column].Text.Replace("&nbsp;", " "));
                            datatable.AddCell(cell);
                        }
                    }
                    document.Add(datatable);
                    document.Close();
                    // The browser is sent to the saved file instead of having it streamed in this
                    // response.
                    Response.Redirect("~/temp//" + fileName);

                    break;
                default:
                    // Reached when the dropdown text matches none of the six names above exactly.
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }
        }
        catch (Exception ex)
        {
            mydatapageobj.DisplayMessage(ex.Message);

        }
    }

    #endregion

    protected void btnCancel_Click(object sender, EventArgs e)
    {
    }

    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Rebinds from the cached table instead of re-running the search query.
        gvLogTable.PageIndex = e.NewPageIndex;
        dtSearch = (DataTable)Session["dtSearch"];
        gvLogTable.DataSource = dtSearch;
        gvLogTable.DataBind();
    }

    #region Play File

    protected void playFile_Click(object sender, EventArgs e)
    {
        // The link's tooltip carries the crm_unique_id used to look up the sub-log rows.
        LinkButton lb = (LinkButton)sender;
        string filename = lb.CommandArgument;
        // The file name is rec_file when set, otherwise unique_id; the table name is built from
        // lblPid, and an empty WaveFileAddress column is selected so CallAPI has a column to fill.
        DataTable dt = FunciotnClassObj.GetData("SELECT CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END file_name, crm_unique_id,CASE WHEN rec_file IS NULL OR rec_file='' THEN  unique_id ELSE rec_file END unique_id,call_type CallType,durn Duration,'' WaveFileAddress FROM Process_" + lblPid.Text + "_SubLog WHERE crm_unique_id='" + lb.ToolTip.Replace("'", "''") + "'");
        try
        {
            if (dt.Rows.Count > 0)
            {
                var FileNames = dt.AsEnumerable().Select(r => r.Field<string>("file_name")).ToArray();
                CallAPI(FileNames, "", "Play", dt);
            }
        }
        catch (Exception exc)
        {
            lblMessage.Text = "Error :" + exc.Message + " ";
        }
        finally
        {
            // Runs whether or not the lookup or API call failed, so the client-side DivHide() is
            // always called.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "DivHide();", true);
        }
    }

    #endregion

    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Only rows on the current page are changed, and hidden checkboxes keep their state.
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            CheckBox chkBx = (CheckBox)row.Cells[0].FindControl("chkSelect");
            if (chkBx != null && chkBx.Visible)
                chkBx.Checked = ((CheckBox)sender).Checked;
        }
    }

    #region Download ZIp

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        var Zip_Address = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");
        CheckBox chkBx;
        // Zip name built from the current time, day first, with hh being the 12-hour hour.
        string FileName = System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".zip";
        string FileNames = "";
        foreach (GridViewRow row in gvLogTable.Rows)
        {
            chkBx = (CheckBox)row.Cells[0].FindControl("chkSelect");
            // Each row's hidden field holds the recording file name sent for that row.
            HiddenField hf = (HiddenField)row.Cells[0].FindControl("refile");
            if (chkBx.Checked)
            {
                // Checked rows' names are joined with commas and split again below; nothing is
                // requested when no row is checked.
                if (FileNames == "")
                {
                    FileNames = hf.Value;
                }
                else
                {
                    FileNames = FileNames + "," + hf.Value;
                }
            }
        }

        DataTable dt = new DataTable();
        if (FileNames != "")
        {
            string[] arr1 = FileNames.Split(',');
            CallAPI(arr1, FileName, "Zip", null);
        }

        // Hides the client-side overlay whether or not a zip was requested.
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "hide", "DivHide();", true);

    }
    #endregion

    #region "Delete|Edit"

    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Cancelling keeps the grid out of inline edit mode; editing happens in a page opened in a
        // new window.
        e.Cancel = true;
        dtSearch = (DataTable)Session["dtSearch"];
        if (dtSearch.Rows.Count > 0)
        {
            // The process id here comes from Session["SelectedProcess"], not from lblPid.
            string pid = Convert.ToString(Session["SelectedProcess"]);
            int logId = 0;
            string phoneno = "";
            bool gotLogId = false;
            bool gotMobile = false;
            foreach (DataColumn dc in dtSearch.Columns)
            {
                // Stops scanning once both a log id and a phone column have been read.
                if (gotLogId && gotMobile)
                    break;
                if (dc.ColumnName.ToLower() == "log_id" || dc.ColumnName.ToLower() == "logid")
                {
                    // Maps the page-relative row to the cached table, e.g. row 2 on page index 3
                    // with 10 rows per page reads row 32.
                    logId = FunciotnClassObj.StringToInt(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString());
                    gotLogId = true;
                }
                // Phone columns are recognised under three names, compared in lower case.
                if (dc.ColumnName.ToLower() == "phoneno" || dc.ColumnName.ToLower() == "phone_no" || dc.ColumnName.ToLower() == "primary no")
                {
                    phoneno = dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString();
                    gotMobile = true;
                }
            }
            // With a phone but no log id column, the newest Log_Id for that phone is used; with
            // neither, logId stays 0.
            if (gotMobile && !gotLogId)
            {
                logId = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + pid + "_Log WHERE Phone_No = '" + phoneno.Replace("'", "''") + "' ORDER BY Log_Id DESC");
            }

            string campId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + pid + "_Log WHERE Log_Id = " + logId + "");
            string masterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + phoneno.Replace("'", "''") + "'");

            // Looks for an input form granted to the user's group for this process.
            int inputId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + Session["UserName"].ToString().Replace("'", "''") + "' AND Process_Id =" + pid);
            // A positive input id opens the input entry page for that form, otherwise the contact
            // master page; both receive the same process, campaign, log and master ids.
            if (inputId > 0)
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ProcessInputEntry.aspx?InputId=" + inputId + "&Mode=EditLog&ProcessId=" + pid + "&CampaignId=" + campId + "&LogId=" + logId + "&MasterId=" + masterId + "')", true);
            else
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + pid + "&CampaignId=" + campId + "&LogId=" + logId + "&MasterId=" + masterId + "')", true);
        }
    }

    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Cancelled so nothing is deleted; the handler instead opens the row in a view page, using
        // the same row lookup as RowEditing.
        e.Cancel = true;
        dtSearch = (DataTable)Session["dtSearch"];
        if (dtSearch.Rows.Count > 0)
        {
            string pid = Convert.ToString(Session["SelectedProcess"]);
            int logId = 0;
            string phoneno = "";
            bool gotLogId = false;
            bool gotMobile = false;
            foreach (DataColumn dc in dtSearch.Columns)
            {
                if (gotLogId && gotMobile)
                    break;
                if (dc.ColumnName.ToLower() == "log_id" || dc.ColumnName.ToLower() == "logid")
                {
                    // Same page-relative to table row mapping as in RowEditing: e.RowIndex +
                    // PageIndex * PageSize.
                    logId = FunciotnClassObj.StringToInt(dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString());
                    gotLogId = true;
                }
                if (dc.ColumnName.ToLower() == "phoneno" || dc.ColumnName.ToLower() == "phone_no" || dc.ColumnName.ToLower() == "primary no")
                {
                    phoneno = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][dc.ColumnName].ToString();
                    gotMobile = true;
                }
            }
            if (gotMobile && !gotLogId)
            {
                logId = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + pid + "_Log WHERE Phone_No = '" + phoneno.Replace("'", "''") + "' ORDER BY Log_Id DESC");
            }

            string campId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + pid + "_Log WHERE Log_Id = " + logId + "");
            string masterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + phoneno.Replace("'", "''") + "'");

            int inputId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + Session["UserName"].ToString().Replace("'", "''") + "' AND Process_Id =" + pid);
            // The window name includes the master id, so opening the same master again reuses that
            // browser window.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMasterView.aspx?Mode=EditLog&ProcessId=" + pid + "&CampaignId=" + campId + "&LogId=" + logId + "&MasterId=" + masterId + "','Script" + masterId + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }

    }

    #endregion

    /// <summary>
    /// Resolves recording addresses for a play request or asks for a zip of the given files. Play
    /// requests need dt to have a WaveFileAddress column and a rec_file_name or file_name column,
    /// or unique_id when the flag is set; zip requests pass dt as null.
    /// </summary>
    protected void CallAPI(string[] fnames, string ZipFileName, string sType, DataTable dt)
    {
        // The flag read from the process on load decides the route: false posts to the recording
        // service, true builds monitor addresses without any request.
        if (!FunciotnClassObj.StringToBoolean(WaveFileAddress.ToolTip))
        {
            string responseFromServer = "";
            string data = "";
            var Port = HttpContext.Current.Request.Url.Port;
            var hostname = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.ToString().IndexOf('/')) + "//" + HttpContext.Current.Request.Url.Authority;
            try
            {
                // The service endpoint comes from the RecordingApi app setting.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["RecordingApi"]);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    var I = new
                    {
                        FileName = fnames,
                        ZipFilename = ZipFileName,
                        ServerAddress = WaveFileAddress.Text.Contains("http") ? WaveFileAddress.Text : "http://" + WaveFileAddress.Text,
                        RequestType = sType.ToLower(),
                        NetworkPath = hostname + "/DownloadZip.aspx/GetRecordingZipPath"
                    };
                    data = JsonConvert.SerializeObject(I);

                    streamWriter.Write(data);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                if (sType == "Zip")
                {
                    // Runs before the response is read, so responseFromServer is still empty and
                    // resp is stored as an empty string; the same batch deletes rows whose
                    // Log_Date is more than one day old.
                    FunciotnClassObj.ExecuteCommand("INSERT INTO Recording_Zip(Zip_File_Name,USER_ID,PID,resp) VALUES('" + ZipFileName + "','" + FunciotnClassObj.StringToInt(Convert.ToString(Session["UserId"])) + "','" + lblPid.Text + "','" + responseFromServer + "'); " +
                     "DELETE from Recording_Zip where Log_Date<Getdate()-1"); // DELETE OLD ENTRIES TOO (Log_Date<Getdate()-1)
                }

                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseFromServer = streamReader.ReadToEnd();
                    // if request type=zip 
                    if (sType == "Zip")
                    {
                        // Responses longer than 299 characters are cut to their first 298.
                        if (responseFromServer.Length > 299)
                        {
                            responseFromServer = responseFromServer.Substring(0, 298);
                        }
                        // The link shows only after a zip request returned a response, carrying
                        // the zip name for lnkDownloadZip_Click.
                        lnkDownloadZip.Visible = true;
                        lnkDownloadZip.CommandArgument = ZipFileName;
                    }
                    // if request type=play
                    else
                    {
                        // Keeps the raw reply on the page before it is parsed.
                        APIRESP.Text = responseFromServer;
                        getCls DeserilizeJson1 = JsonConvert.DeserializeObject<getCls>(responseFromServer);
                        if (DeserilizeJson1.data.Length > 0)
                        {
                            for (int i = 0; dt.Rows.Count > i; i++)
                            {
                                for (int j = 0; DeserilizeJson1.data.Length > j; j++)
                                {
                                    // An address matches a row when it contains the row's file
                                    // name, e.g. "rec/7/abc123.wav" matches "abc123"; empty names
                                    // are skipped because every string contains "". When several
                                    // addresses match, the last one wins.
                                    if (DeserilizeJson1.data[j].Contains(dt.Rows[i][dt.Columns.Contains("rec_file_name") ? "rec_file_name" : "file_name"].ToString()) && dt.Rows[i][dt.Columns.Contains("rec_file_name") ? "rec_file_name" : "file_name"].ToString() != "")
                                    {
                                        dt.Rows[i]["WaveFileAddress"] = DeserilizeJson1.data[j];
                                    }
                                }
                            }
                        }
                        // The resolved rows are shown in the popup grid for playback.
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                        ModalPopupExtender2.Show();
                    }
                }
            }
            catch (WebException ex)
            {
                // An HTTP error reply's body is read into responseFromServer; no popup or message
                // is shown in that case.
                if (ex.Response != null)
                {
                    using (HttpWebResponse er = (HttpWebResponse)ex.Response)
                    {
                        using (StreamReader streamReader = new StreamReader(er.GetResponseStream()))
                        {
                            responseFromServer = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Other failures, such as a reply with no data array, leave only their message in
                // responseFromServer.
                responseFromServer = exc.Message;
            }
        }
        else
        {
            #region "If Evvatra IVR"
            // With the flag set, each row's address is a fixed monitor address ending in its
            // unique_id, and no request is made.
            if (sType != "Zip")
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["WaveFileAddress"] = "https://client.garterix.com/monitor/" + dt.Rows[i]["unique_id"].ToString();
                }
                GridView1.DataSource = dt;
                GridView1.DataBind();
                ModalPopupExtender2.Show();
            }
            else
            {
                // Zip requests are refused on this route and only a message is shown.
                lblMessage.Text = "bulk downloading not available with Evvatra IVR";
            }
            #endregion
        }
    }

    protected void lnkDownloadZip_Click(object sender, EventArgs e)
    {
        // Opens the download page for the zip name stored on the link, in a 300 by 300 resizable
        // window.
        ScriptManager.RegisterClientScriptBlock((Page)this, this.GetType(), "Script12345", "window.open('../DownloadZip.aspx?Zip=" + lnkDownloadZip.CommandArgument + "','SendEmail','height=300,width=300,resizable=yes')", true);
    }

}
