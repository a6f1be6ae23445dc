/*
 * Shows the result of a saved search query as a grid, refreshing it on a timer, and lets the agent
 * export it, edit a call log entry or start a manual call from a row. Page_Load reads the query
 * from Session and the rows-per-page from the query string into hidden labels, then calls
 * GetReport. GetReport runs the query, stores the rows in the view-state-backed dtSearch and binds
 * the grid. The later handlers (paging, tick, edit, delete, row colouring, export) all work from
 * dtSearch instead of re-reading the request, so it must be filled first. Row colours come from
 * the CallStatus table cached in Session by Page_Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;

 
public partial class PreviewReport : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for every database call, conversion and encryption step on this page.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    private MyDataPage mydatapageobj = new MyDataPage();
    /// <summary>
    /// Call_Status to Back_Color lookup; RowDataBound reloads it from Session because this field is
    /// new on each request.
    /// </summary>
    DataTable dtDisposition = new DataTable();
     
    Random rnd = new Random();
    /// <summary>
    /// Left empty so that RenderControl in ExportData can render the grid without ASP.NET throwing
    /// its check that the control sits inside a server-side form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    /// <summary>
    /// Kept in ViewState so the rows survive postbacks such as paging, edit and delete. The getter
    /// stores an empty table on first read, so callers never see null.
    /// </summary>
    public DataTable dtSearch
    {
        get
        {
            if (ViewState["dtSearch"] == null)
            {
                DataTable ss = new DataTable();
                ViewState["dtSearch"] = ss;
            }
            return (DataTable)ViewState["dtSearch"];
        }
        set
        {
            ViewState["dtSearch"] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Refresh_Interval is in seconds; zero or less turns off auto-refresh.
            int refresh = FunciotnClassObj.ExecuteScalar("SELECT Refresh_Interval FROM Process WHERE PId = " + Convert.ToString(Session["Pid"]));
            if (refresh > 0)
            {
                // Timer.Interval is in milliseconds, so a value of 30 gives 30000.
                Timer1.Interval = refresh * 1000;
            }
            else
            {
                Timer1.Enabled = false;
            }
            // Cached in Session for RowDataBound, which runs on later requests too.
            Session["dtDisposition"] = dtDisposition = FunciotnClassObj.GetData("SELECT Call_Status,Back_Color FROM CallStatus WHERE Pid = " + Convert.ToString(Session["Pid"]));
            // A report is built only when both the stored query and the page size are present;
            // otherwise there is nothing to refresh, so the timer is stopped.
            if (Session["searchQuery"] != null && Request.QueryString["recordPerPageQ"] != null)
            {
                // The labels keep the query and page size in view state, so Timer1_Tick can rerun
                // GetReport on postback without the query string.
                lblSQLQuery.Text = Session["searchQuery"].ToString();
                lblRecordPerPage.Text = Request.QueryString["recordPerPageQ"].ToString();
                gvLogTable.Caption = "<b>Process Name : </b>" + HttpUtility.HtmlEncode(Session["Process_Name"].ToString()) + "<b> Report : </b>" + HttpUtility.HtmlEncode(Convert.ToString(Request.QueryString["ReportName"]));
                GetReport();
            }
            else
            {
                Timer1.Enabled = false;
            }
            // The export button shows only when the agent's Export_Report flag is set; ISNULL
            // makes a missing value count as off.
            Button1.Visible = FunciotnClassObj.StringToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT ISNULL(Export_Report,0) FROM Admin_Agent_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString().Replace("'", "''") + "'"));
        }
    }

    protected void gvLogTable_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
    {
    }

    /// <summary>
    /// Writes the grid to the response as a download in the chosen format and then ends the
    /// response, so nothing after the call runs. An unknown format writes no body, but the finally
    /// block still ends the response.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            StringWriter tw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(tw);
            StringBuilder sb = new StringBuilder();

            //set the response mime type for excel
            Response.Clear();
            // The file name goes straight into the header, so the caller picks the extension that
            // matches the format.
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            // Turning off view state keeps the hidden view-state field out of the rendered markup.
            this.Page.EnableViewState = false;

            switch (fileFormat)
            {
                case "Excel":
                    // The Excel file is the grid's HTML markup under a spreadsheet content type;
                    // the response is ended by the finally block.
                    Response.ContentType = "application/vnd.xls";

                    //render the control to file
                    gridViewToExport.RenderControl(hw);

                    //this is where it just writes the contents of the gv to the response stream
                    Response.Write(tw.ToString());
                    break;


                case "Word":
                    Response.ContentType = "application/vnd.word";

                    //render the control to file
                    gridViewToExport.RenderControl(hw);

                    //this is where it just writes the contents of the gv to the response stream
                    Response.Write(tw.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";

                    //render the control to file
                    gridViewToExport.RenderControl(hw);

                    //this is where it just writes the contents of the gv to the response stream
                    Response.Write(tw.ToString());
                    Response.End();
                    break;
                // Plain text is built cell by cell rather than rendered, so only the cell text
                // reaches the file.
                case "Text":
                    Response.ContentType = "application/vnd.text";

                    //render the control to stringbuilder

                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        // Each header cell is followed by one space, so every line ends with a
                        // trailing space.
                        sb.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                    }
                    sb.Append(hw.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            // Empty grid cells render as &nbsp;, which is turned back into a space
                            // here.
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                        }
                        sb.Append(hw.NewLine);
                    }
                    // Wrapping the builder in a new StringWriter makes tw.ToString() return the
                    // built text.
                    tw = new StringWriter(sb);
                    hw = new HtmlTextWriter(tw);

                    //this is where it just writes the contents of the sb to the response stream
                    Response.Write(tw.ToString());
                    Response.End();

                    break;
                case "CSV":
                    Response.ContentType = "application/vnd.text";

                    //render the control to stringbuilder

                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[i].Text);
                        if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
                            sb.Append(",");
                    }
                    sb.Append(hw.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            // Data cells are joined with a comma and a space, unlike the header
                            // row.
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            if (k != gridViewToExport.Rows[i].Cells.Count - 1)
                                sb.Append(", ");
                        }
                        sb.Append(hw.NewLine);
                    }
                    hw = new HtmlTextWriter(tw);
                    // tw must wrap sb before tw.ToString() is called below; the hw created above
                    // is not used again.
                    tw = new StringWriter(sb);

                    //this is where it just writes the contents of the sb to the response stream
                    Response.Write(tw.ToString());
                    Response.End();
                    break;
            }
        }
        catch
        {
        }
        finally
        {
            HttpContext.Current.Response.End();
        }
    }
    /// <summary>
    /// Rebinds from the stored dtSearch rather than rerunning the query, so the pages show the rows
    /// as they were at the last refresh.
    /// </summary>
    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvLogTable.PageIndex = e.NewPageIndex;
        gvLogTable.DataSource = dtSearch;
        gvLogTable.DataBind();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // ExportToExcel.aspx reads the rows from Session, so they are copied there before the
        // redirect.
        Session["dtSearch"] = dtSearch;
        Response.Redirect("ExportToExcel.aspx");
    }
    /// <summary>
    /// Repurposes the grid's Edit command to open the call-transfer screen for the chosen log
    /// entry. The edit mode itself is always cancelled.
    /// </summary>
    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        int LogId = 0;
        int MasterId = 0;
        string PhoneNo = "0";
        bool Flag1 = false, Flag2 = false, Flag3 = false;
        // Column names are matched without regard to case against several spellings. A "primary
        // no" column fills both PhoneNo and MasterId. The loop stops once all three are found.
        foreach (System.Data.DataColumn item in dtSearch.Columns)
        {
            if (Flag1 && Flag2 && Flag3)
            {
                break;
            }
            if (item.ColumnName.ToLower() == "log_id" || item.ColumnName.ToLower() == "logid")
            {
                // Row index within dtSearch is the row on the page plus the rows on earlier pages:
                // the 3rd row (index 2) of page index 1 with PageSize 10 is row 12.
                LogId = FunciotnClassObj.StringToInt(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][item.ColumnName].ToString());
                Flag1 = true;
            }
            if (item.ColumnName.ToLower() == "phoneno" || item.ColumnName.ToLower() == "phone_no" || item.ColumnName.ToLower() == "primary no")
            {
                PhoneNo = dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][item.ColumnName].ToString();
                Flag2 = true;
            }
            if (item.ColumnName.ToLower() == "master_id" || item.ColumnName.ToLower() == "masterid" || item.ColumnName.ToLower() == "primary no")
            {
                MasterId = FunciotnClassObj.StringToInt(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][item.ColumnName].ToString());
                Flag3 = true;
            }
        }
        // With no usable phone number but a master id, the number is read from the process's own
        // master table.
        if (FunciotnClassObj.StringToDecimal(PhoneNo) == 0 && MasterId > 0)
        {
            PhoneNo = FunciotnClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["pid"]) + "_Master WHERE Master_Id = " + MasterId);
        }
        if (FunciotnClassObj.StringToDecimal(PhoneNo) > 0 && LogId > 0)
        {
            // The phone number is encrypted before it goes into the URL; both it and the log id
            // must be positive to get here.
            Response.Redirect("CallTransfer.aspx?process_code=1&Caller_Id=" + FunciotnClassObj.EncryptString(PhoneNo) + "&Log_Id=" + LogId + "&callmode=editlog");
        }
        else
        {
            lblMessage.Text = "Phone No.(Phone_No) field and Log Id(Log_Id) fields are required to edit a call ";
        }
        e.Cancel = true;
    }
    /// <summary>
    /// Repurposes the Delete command to start a manual call to the row's phone number. No row is
    /// deleted, because the event is always cancelled.
    /// </summary>
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        string LogId = "0";
        string MasterId = "0";
        string PhoneNo = "0";
        bool Flag1 = false, Flag2 = false, Flag3 = false;
        foreach (System.Data.DataColumn item in dtSearch.Columns)
        {
            if (Flag1 && Flag2 && Flag3)
            {
                break;
            }
            if (item.ColumnName.ToLower() == "log_id" || item.ColumnName.ToLower() == "logid")
            {
                // Values are kept as strings here because they are put straight into the SQL
                // below.
                LogId = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][item.ColumnName].ToString();
                Flag1 = true;
            }
            if (item.ColumnName.ToLower() == "phoneno" || item.ColumnName.ToLower() == "phone_no" || item.ColumnName.ToLower() == "primary no")
            {
                PhoneNo = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][item.ColumnName].ToString();
                Flag2 = true;
            }
            if (item.ColumnName.ToLower() == "master_id" || item.ColumnName.ToLower() == "masterid" || item.ColumnName.ToLower() == "primary no")
            {
                MasterId = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][item.ColumnName].ToString();
                Flag3 = true;
            }
        }
        if (FunciotnClassObj.StringToDecimal(PhoneNo) == 0 && FunciotnClassObj.StringToDecimal(MasterId) > 0)
        {
            PhoneNo = FunciotnClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["pid"]) + "_Master WHERE Master_Id = " + MasterId);
        }
        if (FunciotnClassObj.StringToDecimal(PhoneNo) > 0)
        {
            Session["Phone_No"] = PhoneNo;
            // With a log id column the SrNo comes from the log table; otherwise it is looked up
            // through the campaign mapping by phone number.
            if (Flag1)
            {
                Session["SrNo"] = FunciotnClassObj.ExecuteScalarString("SELECT SrNo FROM Process_" + Convert.ToString(Session["pid"]) + "_Log WHERE Log_Id = " + LogId);
            }
            else
            {
                Session["SrNo"] = FunciotnClassObj.ExecuteScalarString("SELECT SrNo FROM Campaign_" + Convert.ToString(Session["pid"]) + "_Mapping C1 JOIN Process_" + Convert.ToString(Session["pid"]) + "_Master p1 ON C1.Customer_Id = p1.Master_Id WHERE Phone_No = '" + PhoneNo.Replace("'", "''") + "'");
            }
            Session["LogId"] = null;
            // Numbers on the process's DNC list are not dialled; the agent only gets a message.
            if (!FunciotnClassObj.IsDNCNumber(PhoneNo, FunciotnClassObj.StringToInt(Convert.ToString(Session["pid"]))))
            {
                // Pointing the agent's extension at the number with CRM_State 'Manual' sets up the
                // call; Unique_Id is a timestamp in the form 20240131-142530.
                FunciotnClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + PhoneNo.Replace("'", "''") + "',Dial_Time = NULL,Unique_Id = '" + System.DateTime.Now.ToString("yyyyMMdd-HHmmss") + "',CRM_State = 'Manual' WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
            }
            else
            {
                // Appended with +=, so this message follows any text already in the label.
                lblMessage.Text += "Please check Phone No. is an DNC Number.";
            }
        }
        else
        {
            lblMessage.Text = "Phone No.(Phone_No) field required to call ";
        }
        // Cancelling stops the grid from trying to delete a row from its data source.
        e.Cancel = true;
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        GetReport();
    }

    /// <summary>
    /// Does nothing when no query has been stored. An empty result hides the grid and shows a
    /// message instead of binding.
    /// </summary>
    protected void GetReport()
    { 
        if (!string.IsNullOrEmpty(lblSQLQuery.Text))
        {
            // The flag tells GetData whether to apply the session's encryption setting to the
            // results.
            dtSearch = FunciotnClassObj.GetData(lblSQLQuery.Text, FunciotnClassObj.StringToBoolean(Session["EnableEncryption"]));

            if (dtSearch.Rows.Count > 0)
            {
                // Column 0 holds the edit command, shown only to agents whose Edit_CallLog flag is
                // set.
                gvLogTable.Columns[0].Visible = Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT Edit_CallLog FROM Admin_Agent_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString().Replace("'", "''") + "'"));
                // A page size of zero or less leaves paging as set in the markup.
                if (FunciotnClassObj.StringToInt(lblRecordPerPage.Text) > 0)
                {
                    gvLogTable.PageSize = FunciotnClassObj.StringToInt(lblRecordPerPage.Text);
                    gvLogTable.AllowPaging = true;
                }
                gvLogTable.DataSource = dtSearch;
                gvLogTable.DataBind();
                gvLogTable.Visible = true;
                // With contentTypeQ=Excel the bound grid goes straight out as a download, which
                // ends the response.
                if (Request.QueryString["contentTypeQ"] != null && Request.QueryString["contentTypeQ"].ToString() == "Excel")
                {
                    ExportData(gvLogTable, "AgentReport.xls", "Excel");
                }
            }
            else
            {
                gvLogTable.Visible = false;
                lblMessage.Text = "No record found";
            }
        }
    }

    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Colouring applies only when the result has a disposition column and the status table was
        // cached by Page_Load.
        if (Session["dtDisposition"] != null && FunciotnClassObj.IsColumnInTable(dtSearch, "disposition"))
        {
            dtDisposition = (DataTable)Session["dtDisposition"];
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's disposition is read from dtSearch at the grid row's index.
                string disposition = dtSearch.Rows[e.Row.RowIndex]["Disposition"].ToString();
                DataTable dtdDisposition = FunciotnClassObj.FilterRecords(dtDisposition, "Call_Status = '" + disposition.Replace("'", "''") + "'");
                if (dtdDisposition.Rows.Count > 0)
                {
                    // Back_Color is stored without the leading #, so it is added before
                    // conversion; when several statuses match, the first one's colour is used.
                    e.Row.BackColor = FunciotnClassObj.HexToColor("#" + dtdDisposition.Rows[0]["Back_Color"].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Function for encode the QueryString
    /// </summary>
    public static string QueryStringEncode(string EnData)
    {
        // The text is URL-encoded as UTF-16 and then passed through a fixed chain of character
        // replacements. The replacements run in order, so later ones also act on the output of
        // earlier ones.
        Encoding ecUTF = Encoding.GetEncoding("UTF-16");
        EnData = HttpUtility.UrlEncode(EnData, ecUTF);
        return EnData = EnData.Replace("A", "0").Replace("B", "1").Replace("@", "2").Replace("#", "3").Replace("$", "4").Replace("F", "5").Replace("G", "6").Replace("*", "7").Replace("I", "8").Replace("J", "9").Replace("#$", "");
    }

    /// <summary>
    /// Function for decode the QueryString
    /// </summary>
    public static string QueryStringDecode(string DcData)
    {
        // Runs the reverse character replacements, appends a fixed suffix, and then URL-encodes
        // the result as UTF-16.
        DcData = DcData.Replace("0", "A").Replace("1", "B").Replace("2", "@").Replace("3", "#").Replace("4", "$").Replace("5", "F").Replace("6", "G").Replace("7", "*").Replace("8", "I").Replace("9", "J") + "#$";
        Encoding ecUTF = Encoding.GetEncoding("UTF-16");
        return HttpUtility.UrlEncode(DcData, ecUTF);
    }
}
