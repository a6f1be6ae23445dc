/*
 * Runs a stored custom report and shows it as a grid or as an RDLC report, with optional export.
 * Page_Load reads the report query from session and fills in the user name. It looks up the report
 * name and RDLC file name by the Report_Id query value, then binds the result to ReportViewer1,
 * GridView1 or gvLogTable. For plain grids it can append a totals row. btnExport_Click relies on
 * Page_Load having set gvLogTable.DataSource earlier in the same request, and passes a copy with a
 * serial column to ExportData.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;

public partial class Admin_CustomReportView : MyDataPage
{
    /// <summary>
    /// A separate MyDataPage instance, used only for writing the user log and showing messages.
    /// </summary>
    MyDataPage mydatapageobj = new MyDataPage();

    /// <summary>
    /// Left empty so that ExportData can call RenderControl on a GridView that is not inside a
    /// server form; the base check would otherwise throw.
    /// </summary>
    public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
    {

    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without the session query there is nothing to run, so the page shows a message and
            // stops before reading the query string.
            if (this.Session["Custom_Report_Condition"] == null)
            {
                lblMessage.Text = "Login Again";
                lblMessage.Visible = true;
                return;
            }

            lblMessage.Text = this.Session["Custom_Report_Condition"].ToString();
            // Single quotes in the user name are doubled so the name can sit inside a SQL string
            // literal in the stored query.
            lblMessage.Text = lblMessage.Text.Replace("$$SESSION_USER_NAME$$", Convert.ToString(this.Session["UserName"]).Replace("'", "''"));

            // Throws if Report_Id is missing or not an integer; the catch below puts the message
            // in Label4.
            int reportId = int.Parse(Request.QueryString["Report_Id"].ToString());

            DataTable dtMain = new DataTable();
            Label4.Text = FunctionClassObj.ExecuteScalarString("SELECT Report_Name FROM Custom_Report_Master WHERE Report_ID ='" + reportId + "'");
            Rdlc_Report.Text = FunctionClassObj.ExecuteScalarString("SELECT Rdlc_Report FROM Custom_Report_Master WHERE Report_ID ='" + reportId + "'");
            // The session text, after substitution, is itself the report query.
            dtMain = FunctionClassObj.GetData(lblMessage.Text);
            // Goes on if there are rows or an RDLC name is set; an empty result with no RDLC name
            // falls to the "No record found" branch.
            if (dtMain.Rows.Count > 0 || Rdlc_Report.Text != "")
            {
                // No RDLC name: the result always goes to gvLogTable, whether or not it is a TMS
                // conversation report.
                if (Rdlc_Report.Text == "")
                {
                    // A TMS report is recognised by a Conversation column and a query that names
                    // TMS_Conversation_Master.
                    if (dtMain.Columns.Contains("Conversation") && lblMessage.Text.Contains("TMS_Conversation_Master"))
                    {
                        IsTMS.Checked = true;
                        for (int i = 0; i < dtMain.Rows.Count; i++)
                        {
                            // Conversation text is HTML-decoded so it displays as markup rather
                            // than escaped entities.
                            dtMain.Rows[i]["Conversation"] = Server.HtmlDecode(dtMain.Rows[i]["Conversation"].ToString());
                            if (dtMain.Columns.Contains("Email_RawContent"))
                            {
                                dtMain.Rows[i]["Email_RawContent"] = Server.HtmlDecode(dtMain.Rows[i]["Email_RawContent"].ToString());
                            }                          
                        }

                        // Adds one template column per data column to GridView1. Each template
                        // holds a Literal whose ID is the column name, which
                        // GridView1_RowDataBound later fills.
                        for (int i = 0; i < dtMain.Columns.Count; i++)
                        {
                            TemplateField objTemplate = new TemplateField();
                            objTemplate.HeaderText = dtMain.Columns[i].ColumnName;
                            objTemplate.ItemTemplate = new AddToItemTemplate(dtMain.Columns[i].ColumnName);
                            GridView1.Columns.Add(objTemplate);
                        }
                        dtMain.AcceptChanges();
                    }
                    // Column 1 of gvLogTable is shown only when the data has a Link column;
                    // otherwise it is removed, but only if the grid has exactly two columns.
                    if (dtMain.Columns.Contains("Link"))
                    {
                        gvLogTable.Columns[1].Visible = true;
                    }
                    else if (gvLogTable.Columns.Count == 2)
                    {
                        gvLogTable.Columns.RemoveAt(1);

                    }
                    // This query fills the field this.dtMain with the totals setup, while
                    // unqualified dtMain is the local report data. Column_Name falls back to the
                    // text after the first dot of Field_Name. For example, "Orders.Amount" gives
                    // "Amount". A name with no dot is kept whole, because CHARINDEX returns 0 and
                    // SUBSTRING starts at 1.
                    this.dtMain = FunctionClassObj.GetData(@"SELECT GRAND_TOTAL,CASE WHEN DISPLAY_NAME IS NULL THEN SUBSTRING(Field_Name, CHARINDEX('.',Field_Name)+1,200) ELSE DISPLAY_NAME END Column_Name FROM CUSTOM_REPORT_DETAILS WHERE REPORT_ID=" + reportId + " AND VISIBLE_FIELD=1 AND GRAND_TOTAL <> '--Select--'");
                    if (this.dtMain.Rows.Count > 0)
                    {
                        DataRow dr = dtMain.NewRow();
                        for (int i = 0; i < this.dtMain.Rows.Count; i++)
                        {
                            // Finds the report column by its configured name; if no such column
                            // exists the indexer returns null and the DataType access throws.
                            string ColumnDataType = dtMain.Columns[this.dtMain.Rows[i][1].ToString()].DataType.ToString();
                            // Only Int32 and Decimal columns get a total; other configured columns
                            // are skipped.
                            if (ColumnDataType == "System.Int32" || ColumnDataType == "System.Decimal")
                            {
                                dr[0] = "Total :";
                                // Builds an aggregate expression from GRAND_TOTAL and the column
                                // name. For example, SUM and Amount give "SUM([Amount])". With an
                                // empty filter it covers all rows, and it runs before the new row
                                // is added, so the totals row is not counted.
                                dr[this.dtMain.Rows[i][1].ToString()] = dtMain.Compute(this.dtMain.Rows[i][0].ToString() + "([" + this.dtMain.Rows[i][1].ToString() + "])", "");
                            }
                        }
                        // The row is added after the loop even if no column matched.
                        dtMain.Rows.Add(dr);
                        dtMain.AcceptChanges();
                    }
                    ReportViewer1.Visible = false;
                    gvLogTable.DataSource = dtMain;
                    gvLogTable.DataBind();
                }
                else if (Rdlc_Report.Text.Trim() != "" && File.Exists(Server.MapPath("~/RDLCReports/" + Rdlc_Report.Text.Trim() + ".rdlc")))
                {
                    lnkExportData.Visible = Label4.Visible = false;
                    // The report viewer is bound only on the first request, not on postbacks.
                    if (!IsPostBack)
                    {
                        DataSet dsMain = new DataSet();
                        dsMain = FunctionClassObj.GetDataSet(lblMessage.Text);
                        this.ReportViewer1.LocalReport.DataSources.Clear();
                        for (int i = 0; i < dsMain.Tables.Count; i++)
                        {
                            // Data source names are the RDLC name plus the table index. For
                            // example, "Sales" gives "Sales0" and "Sales1", so the RDLC datasets
                            // must use those names.
                            ReportViewer1.LocalReport.DataSources.Add(new ReportDataSource(Rdlc_Report.Text.Trim() + i, dsMain.Tables[i]));
                        }
                        this.ReportViewer1.ProcessingMode = Microsoft.Reporting.WebForms.ProcessingMode.Local;
                        ReportViewer1.Visible = true;
                        this.ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/RDLCReports/" + Rdlc_Report.Text.Trim() + ".rdlc");
                        this.ReportViewer1.LocalReport.Refresh();
                        // An integer Unit is in pixels.
                        this.ReportViewer1.Height = new System.Web.UI.WebControls.Unit(700);
                        this.ReportViewer1.Width = new System.Web.UI.WebControls.Unit(1200);
                    }
                }
                else if (IsTMS.Checked)
                {
                    ReportViewer1.Visible = false;
                    // The table is kept in ViewState because GridView1_RowDataBound reads its
                    // values by row and column index.
                    ViewState["TmsData"] = dtMain;
                    GridView1.DataSource = dtMain;
                    GridView1.DataBind();                    
                }
                else
                {
                    ReportViewer1.Visible = false;
                    gvLogTable.DataSource = dtMain;
                    gvLogTable.DataBind();
                }
                // Export controls appear only off the RDLC path and when Allow_Export is set for
                // the report; ISNULL turns a NULL flag into 0.
                export.Visible = lnkExportData.Visible = !(Rdlc_Report.Text.Trim() != "" && File.Exists(Server.MapPath("~/RDLCReports/" + Rdlc_Report.Text.Trim() + ".rdlc"))) && Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Allow_Export,0) FROM Custom_Report_Master WHERE Report_Id =" + reportId));
            }
            else
            {
                gvLogTable.Visible = false;
                Label4.Text = "No record found";
                lnkExportData.Visible = false;
                export.Visible = false;
            }

            // Logged on both the data and the no-record path, but not when an exception was thrown
            // above.
            mydatapageobj.AddUserLog("Custom Report : " + Label4.Text);

        }
        catch (Exception ex)
        {
            // Any failure above is reported here instead of the report title.
            Label4.Text = "Error:" + ex.Message;
        }
    }
    /// <summary>
    /// Both branches below use gvLogTable's data source. GridView1 data is not exported.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        GridView tempGv = new GridView();
        if (IsTMS.Checked)
        {
            // Casting gvLogTable.DataSource works because Page_Load, which runs before this
            // handler, bound it in the same request.
            tempGv.DataSource = FunctionClassObj.addIdentityColumn((DataTable)gvLogTable.DataSource, "Sr.No.", 1, 1);
        }
        else
        {
            tempGv.DataSource = FunctionClassObj.addIdentityColumn((DataTable)gvLogTable.DataSource, "Sr.No.", 1, 1);
        }

        tempGv.DataBind();
        // In the typed file name, dots are removed and spaces become underscores, then the
        // dropdown value is appended. For example, "My report.v2" becomes "My_reportv2" followed
        // by that value. The dropdown text selects the case in ExportData.
        ExportData(tempGv, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);



    }


    /// <summary>
    /// To export data in different file format like Excel,Word,CSV,Text,Powerpoint,etc.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            StringWriter sw = new StringWriter();
            HtmlTextWriter htW = new HtmlTextWriter(sw);
            StringBuilder sb = new StringBuilder();
            // Clears anything already buffered so that only the exported content reaches the
            // client.
            Response.Clear();
            // Marks the response as a download with the given file name.
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;

            // Excel, Word and Power Point all receive the grid rendered as an HTML table; only the
            // content type differs.
            switch (fileFormat)
            {
                case "Excel":
                    {
                        Response.ContentType = "application/vnd.xls";
                        gridViewToExport.RenderControl(htW);
                        Response.Write(sw.ToString());
                        Response.End();
                    }
                    break;
                case "Word":
                    {
                        Response.ContentType = "application/vnd.word";
                        gridViewToExport.RenderControl(htW);


                        Response.Write(sw.ToString());
                        Response.End();
                    }
                    break;
                case "Power Point":
                    {
                        Response.ContentType = "application/vnd.ms-powerpoint";
                        gridViewToExport.RenderControl(htW);
                        Response.Write(sw.ToString());
                        Response.End();
                    }
                    break;

                case "Text":
                    {
                        Response.ContentType = "application/vnd.text";
                        // Text format: header texts and then each row's cell texts, each followed
                        // by one space, with one line per row.
                        for (int i = 0; i < gridViewToExport.HeaderRow.Cells.Count; i++)
                        {

                            sb.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                        }
                        sb.Append(htW.NewLine);
                        for (int i = 0; i < gridViewToExport.Rows.Count; i++)
                        {                       
                            for (int j = 0; j < gridViewToExport.Rows[i].Cells.Count; j++)
                            {
                                // GridView renders empty cells as "&nbsp;", which is turned back
                                // into a plain space.
                                sb.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " ") + " ");
                            }
                            sb.Append(htW.NewLine);
                        }

                        // Wrapping the builder in a StringWriter makes ToString return the
                        // collected text.
                        sw = new StringWriter(sb);
                        htW = new HtmlTextWriter(sw);

                        Response.Write(sw.ToString());
                        Response.End();
                    }
                    break;
                case "CSV":
                    {
                        Response.ContentType = "application/vnd.text";
                        // CSV header cells are joined with "," but data cells with ", "; cell text
                        // is not quoted.
                        for (int i = 0; i < gridViewToExport.HeaderRow.Cells.Count; i++)
                        {

                            sb.Append(gridViewToExport.HeaderRow.Cells[i].Text);
                            if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
                            {
                                sb.Append(",");
                            }
                        }
                        sb.Append(htW.NewLine);
                        for (int i = 0; i < gridViewToExport.Rows.Count; i++)
                        {
                           
                            
                            for (int j = 0; j < gridViewToExport.Rows[i].Cells.Count; j++)
                            {
                                sb.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                                if (j != gridViewToExport.Rows[i].Cells.Count - 1)
                                {
                                    sb.Append(", ");

                                }
                            }
                            sb.Append(htW.NewLine);
                        }

                        // sw is replaced after htW is built, so the written text comes from the
                        // builder alone.
                        htW = new HtmlTextWriter(sw);
                        sw = new StringWriter(sb);
                        Response.Write(sw.ToString());
                        Response.End();
                    }
                    break;
                case "PDF":
                    {

                        // The page size is 1000 by 800 points. The PDF is written to a file under
                        // the "temp" folder mapped from the current request path, and the browser
                        // is then redirected to it.
                        iTextSharp.text.Document pdfDoc = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(1000f, 800f));
                        iTextSharp.text.pdf.PdfWriter.GetInstance(pdfDoc, new FileStream(Server.MapPath("temp") + @"\" + fileName, FileMode.Create));
                        pdfDoc.Open();
                        // The column count comes from the first data row, so this throws when the
                        // grid has no rows; the catch below shows the message.
                        iTextSharp.text.Table maintable = new iTextSharp.text.Table((gridViewToExport.Rows[0].Cells.Count), (gridViewToExport.Rows.Count));


                        maintable.Padding = 1;
                        maintable.Spacing = 1;

                        for (int i = 0; i < gridViewToExport.HeaderRow.Cells.Count; i++)
                        {

                            iTextSharp.text.Cell headerColumn = new iTextSharp.text.Cell(gridViewToExport.HeaderRow.Cells[i].Text);
                            // Marks the cell as a header cell.
                            headerColumn.Header = true;
                            maintable.AddCell(headerColumn);
                        }
                        for (int i = 0; i < gridViewToExport.Rows.Count; i++)
                        {
                            for (int j = 0; j < gridViewToExport.Rows[i].Cells.Count; j++)
                            {
                                iTextSharp.text.Cell cell = new iTextSharp.text.Cell(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                                maintable.AddCell(cell);
                            }
                        }
                        pdfDoc.Add(maintable);

                        pdfDoc.Close();

                        // The file is served by redirecting to the saved copy rather than by
                        // writing it to the response.
                        Response.Redirect("~/temp//" + fileName);


                    }
                    break;
                default:
                    {
                        // Any dropdown text not matched above ends here.
                        mydatapageobj.DisplayMessage("No suitable file format found!!");
                       
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            mydatapageobj.DisplayMessage(ex.Message);
        }


    }

    /// <summary>
    /// Item template for GridView1's dynamic columns. Each cell gets an empty Literal whose ID is
    /// the column name, so GridView1_RowDataBound can find it and set its text.
    /// </summary>
    public class AddToItemTemplate : System.Web.UI.ITemplate
    {
        string Columnname = "";
        public AddToItemTemplate(string ColumnName)
        {
            Columnname = ColumnName;
        }
        /// <summary>
        /// Called by the GridView once for each row it creates.
        /// </summary>
        public void InstantiateIn(Control container)
        {

            Literal test = new Literal();
            test.ID = Columnname;
            container.Controls.Add(test);


        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Only closes the modal popup; nothing else is reset.
        ModalPopupExtender1.Hide();


    }
    protected void gvLogTable_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Sorts the table bound in the current request by the clicked column's expression and
        // rebinds.
        gvLogTable.DataSource = FunctionClassObj.SortDataTable((DataTable)gvLogTable.DataSource, e.SortExpression);
        gvLogTable.DataBind();
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Reads the table saved in ViewState by Page_Load. The loop assumes GridView1's columns
        // follow the table's column order and that the grid row index equals the table row index.
        dtTemp = (DataTable)ViewState["TmsData"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 0; i < GridView1.Columns.Count; i++)
            {

                ((Literal)(e.Row.FindControl(dtTemp.Columns[i].ColumnName.ToString()))).Text = dtTemp.Rows[e.Row.RowIndex][i].ToString();


            }
        }
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {

    }
    protected void gvLogTable_RowCreated(object sender, GridViewRowEventArgs e)
    {

    }
}
