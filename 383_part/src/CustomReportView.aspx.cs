/*
 * Runs a report query kept in session, adds an optional totals row, and shows the result either in
 * a ReportViewer driven by an RDLC file or in a GridView that can be exported. Page_Load rebuilds
 * the table on every request and stores it in the dtSearch ViewState property. Sorting saves its
 * expression in ViewState so that later loads sort the same way. RowDeleting reads the clicked
 * row's log, master and phone identifiers from dtSearch, puts them in session and, unless
 * IsDNCNumber reports the number, marks the user's extension record with that number for a manual
 * call.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Reporting.WebForms;
using AjaxControlToolkit;

public partial class CustomReportView : MyDataPage , System.Web.SessionState.IRequiresSessionState
{
   

    /// <summary>
    /// An empty override turns off the check that a control sits inside a server form, so a
    /// GridView built in code can be rendered on its own.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control) { }

    /// <summary>
    /// On first read an empty table is created and stored, so callers never get null; the whole
    /// table lives in ViewState and round-trips with the page.
    /// </summary>
    public DataTable dtSearch
    {
        get
        {
            if ((this.ViewState["dtSearch"] == null))
            {
                DataTable _dtSearch = new DataTable();
                this.ViewState["dtSearch"] = _dtSearch;
            }
            return ((DataTable)(this.ViewState["dtSearch"]));
        }
        set
        {
            this.ViewState["dtSearch"] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
       
        // The session must hold the query text, since a missing value makes ToString throw.
        lblMessage.Text = Session["Custom_Report_Condition"].ToString();
        // Single quotes in the agent name are doubled so it fits inside a SQL string literal, e.g.
        // O'Neil becomes O''Neil.
        lblMessage.Text = lblMessage.Text.Replace("$$SESSION_USER_NAME$$", Convert.ToString(Session["Agent_Name"]).Replace("'", "''"));
        DataTable dt = FunctionClassObj.GetData(lblMessage.Text, FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));
        int Report_Id = 0;
        // A missing or non-numeric Report_Id leaves 0, so the lookups below then use report 0.
        int.TryParse(Convert.ToString(Request.QueryString["Report_Id"]), out Report_Id);
        Label4.Text = FunctionClassObj.ExecuteScalarString("SELECT Report_Name FROM Custom_Report_Master WHERE Report_ID ='" + Report_Id.ToString() + "'");
        Rdlc_Report.Text = FunctionClassObj.ExecuteScalarString("SELECT Rdlc_Report FROM Custom_Report_Master WHERE Report_ID ='" + Report_Id.ToString() + "'");

        if (dt.Rows.Count > 0)
        {
            // Each row pairs an aggregate name (GRAND_TOTAL) with a column name, which is the
            // display name or else the text after the first dot of Field_Name, e.g. "t.Amount"
            // gives "Amount"; rows set to '--Select--' are left out.
            dtMain = FunctionClassObj.GetData("SELECT GRAND_TOTAL,CASE WHEN DISPLAY_NAME IS NULL THEN SUBSTRING(Field_Name, CHARINDEX('.',Field_Name)+1,200) ELSE DISPLAY_NAME END Column_Name " +
                                             "FROM CUSTOM_REPORT_DETAILS WHERE REPORT_ID=" + Report_Id.ToString() + " AND VISIBLE_FIELD=1 AND GRAND_TOTAL <> '--Select--'");
            if (dtMain.Rows.Count > 0)
            {
                // One totals row collects every aggregate; Compute runs before the row is added,
                // so e.g. SUM and Amount give Compute("SUM([Amount])", "") over the data rows
                // only.
                DataRow drw = dt.NewRow();
                for (int i = 0; i <= dtMain.Rows.Count - 1; i++)
                {
                    // The column named by the settings must exist in the query result; only Int32
                    // or Decimal columns get a total, and the rest stay empty.
                    string type = dt.Columns[dtMain.Rows[i][1].ToString()].DataType.ToString();
                    if (type == "System.Int32" || type == "System.Decimal")
                    {
                        drw[0] = "Total :";
                        drw[dtMain.Rows[i][1].ToString()] = dt.Compute(dtMain.Rows[i][0].ToString() + "([" + dtMain.Rows[i][1].ToString() + "])", "");
                    }
                }
                dt.Rows.Add(drw);
                dt.AcceptChanges();
            }

            // Postbacks rebuild the table from the query, so the saved sort is applied again here.
            if (Page.IsPostBack && ViewState["SortExpression"] != null)
                dt = FunctionClassObj.SortDataTable(dt, Convert.ToString(ViewState["SortExpression"]));
            // RowDeleting reads rows from this copy by grid row index, so it must be stored in the
            // same order the grid shows.
            dtSearch = dt;
            // An RDLC name is used only when the file exists under ~/RDLCReports; otherwise the
            // grid shows the data.
            if (Rdlc_Report.Text.Trim() != "" && File.Exists(Server.MapPath("~/RDLCReports/" + Rdlc_Report.Text.Trim() + ".rdlc")))
            {
                lnkExportData.Visible = Label4.Visible = false;
                // The viewer is set up only on the first request.
                if (!Page.IsPostBack)
                {
                  
                    // The data source name comes from Label4's ToolTip and must match the dataset
                    // name inside the RDLC file.
                    ReportDataSource _DataSet = new ReportDataSource(Label4.ToolTip.Trim(), (DataTable)dt);
                    ReportViewer1.LocalReport.DataSources.Clear();
                    ReportViewer1.ProcessingMode = ProcessingMode.Local;
                    ReportViewer1.Visible = true;
                    ReportViewer1.LocalReport.DataSources.Clear();
                    ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/RDLCReports/" + Rdlc_Report.Text.Trim() + ".rdlc");
                    ReportViewer1.LocalReport.DataSources.Add(_DataSet);
                    ReportViewer1.LocalReport.Refresh();
                    ReportViewer1.Height = Unit.Pixel(700);
                    ReportViewer1.Width = Unit.Pixel(1200);
                }
            }
            else
            {
                ReportViewer1.Visible = false;
                gvLogTable.DataSource = dt;
                gvLogTable.DataBind();
                // Export controls appear only when Allow_Export is set, and a null value counts as
                // 0.
                export.Visible = lnkExportData.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Allow_Export,0) FROM Custom_Report_Master WHERE Report_Id =" + Report_Id.ToString()));
            }
          
        }
        else
        {
            // An empty result hides the grid and both export controls.
            gvLogTable.Visible = false;
            Label4.Text = "No record found";
            lnkExportData.Visible = false;
            export.Visible = false;
        }
    }

    protected void btnExport_Click(object sender, EventArgs e)
    {
        // gvLogTable.DataSource is not kept between requests; it is the table Page_Load bound
        // earlier in this same postback.
        GridView _gVExport = new GridView();
        _gVExport.DataSource = FunctionClassObj.addIdentityColumn((DataTable)gvLogTable.DataSource, "Sr.No.",1,1);
        _gVExport.DataBind();
        // The file name loses its dots and has spaces turned into underscores, e.g. "My Report.v2"
        // becomes "My_Reportv2", before the selected value is appended.
        ExportData(_gVExport, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }
   
    protected void gvLogTable_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Saved so Page_Load sorts the same way on later postbacks.
        ViewState["SortExpression"] = e.SortExpression;
        dtSearch = FunctionClassObj.SortDataTable((DataTable)gvLogTable.DataSource, e.SortExpression);
        gvLogTable.DataSource = dtSearch;
        gvLogTable.DataBind();
    }
    /// <summary>
    /// No row is removed here; the handler takes the row's identifiers from dtSearch and prepares
    /// the session and extension record.
    /// </summary>
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        String LogId = "0";
        String MasterId = "0";
        String PhoneNo = "0";
        bool Blnfound_LogID = false, Blnfound_PhoneNo = false, Blnfound_MasterId = false;
        // Names are compared in lower case, and a "primary no" column fills both PhoneNo and
        // MasterId; the loop stops once all three are found.
        foreach (DataColumn col in dtSearch.Columns)
        {
            if (Blnfound_LogID && Blnfound_MasterId && Blnfound_PhoneNo) break;
            if (col.ColumnName.ToLower() == "log_id" || col.ColumnName.ToLower() == "logid")
            {
                LogId = dtSearch.Rows[e.RowIndex][col.ColumnName].ToString();
                Blnfound_LogID = true;
            }
            if ((col.ColumnName.ToLower() == "phoneno" || col.ColumnName.ToLower() == "phone_no" || col.ColumnName.ToLower() == "primary no"))
            {
                PhoneNo = dtSearch.Rows[e.RowIndex][col.ColumnName].ToString();
                Blnfound_PhoneNo = true;
            }
            if ((col.ColumnName.ToLower() == "master_id" || col.ColumnName.ToLower() == "masterid" || col.ColumnName.ToLower() == "primary no"))
            {
                MasterId = dtSearch.Rows[e.RowIndex][col.ColumnName].ToString();
                Blnfound_MasterId = true;
            }
        }

        long masterIdValue;
        // A row without a phone but with a numeric master id gets its phone from the process
        // table, e.g. pid 5 reads Process_5_Master.
        if (FunctionClassObj.StringToDecimal(PhoneNo) == 0 && FunctionClassObj.StringToDecimal(MasterId) > 0 && long.TryParse(MasterId, NumberStyles.Integer, CultureInfo.InvariantCulture, out masterIdValue))
            PhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["pid"]) + "_Master WHERE Master_Id = " + masterIdValue.ToString(CultureInfo.InvariantCulture));

            // Everything after this runs only when a positive phone number was found.
            if (FunctionClassObj.StringToDecimal(PhoneNo) > 0)
            {
                   // MasterId is looked up again from the phone, replacing the value read from the
                   // row.
                   MasterId = FunctionClassObj.GetMasterId(Convert.ToString(Session["pid"]), PhoneNo);
                Session["Phone_No"] = PhoneNo;
                // With a log id column, SrNo comes from the log row; otherwise it comes from
                // getCampaignSrNo when the master id is positive.
                if (Blnfound_LogID)
                {
                    long logIdValue;
                    if (long.TryParse(LogId, NumberStyles.Integer, CultureInfo.InvariantCulture, out logIdValue))
                    {
                        Session["SrNo"] = FunctionClassObj.ExecuteScalarString("SELECT SrNo FROM Process_" + Convert.ToString(Session["pid"]) + "_Log WHERE Log_Id = " + logIdValue.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else if (FunctionClassObj.StringToInt(MasterId) > 0)
                {
                    Session["SrNo"] = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(MasterId),FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])),FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])),1);
                }
                Session["LogId"] = null;

                 // When IsDNCNumber returns false, the extension row gets the number, a cleared
                 // dial time, a yyyyMMdd-HHmmss stamp of the current local time and the Manual CRM
                 // state.
                 if (!FunctionClassObj.IsDNCNumber(PhoneNo, FunctionClassObj.StringToInt(Convert.ToString(Session["pid"]))))
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No ='" + PhoneNo.Replace("'", "''") + "'," +
                                                                     "Dial_Time =NULL,Unique_Id ='" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "',CRM_State = 'Manual' " +                                                                    
                                                                     "WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                }
                       
            }


    }
}
