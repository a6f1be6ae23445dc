/*
 * Shows a dialer call summary grouped by day in a grid, built from a filter clause and report
 * heading kept in session, and lets the user export the grid. Page_Load runs only on first
 * request: when the heading is the datewise performance report it wraps the stored filter in a
 * fixed aggregate query, binds the result and caches the table in session. Paging and sorting
 * rebind from that cached table instead of querying again. The export button hides the first three
 * grid columns, then ExportData writes the grid to the response as HTML, plain text or CSV, or
 * builds a PDF file in the temp folder and redirects to it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing;
using AjaxControlToolkit;

public partial class cp_PreviewReport1 : System.Web.UI.Page
{
    /// <summary>
    /// search first holds the session filter clause and is then replaced by the full SQL text.
    /// </summary>
    string search, reportType;
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    MyDataPage mydatapageobj = new MyDataPage();
    private DataTable dtSearch, dtAgent;

    /// <summary>
    /// Left empty so RenderControl can render the grid into a string during export; the base check
    /// would otherwise throw because the grid is rendered outside the page's server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                // All three values must be present; recordPerPageQ is only tested for presence and
                // its value is not read here.
                if (Session["searchQuery"] != null && Request.QueryString["recordPerPageQ"] != null && Session["reportHeading"] != null)
                {
                    // For the datewise report this label is overwritten below with the report
                    // title.
                    lblMessage.Text = Convert.ToString(Session["Process_Name"]);
                    search = Session["searchQuery"].ToString();
                    reportType = Session["reportHeading"].ToString();

                    if (reportType == "Datewise Performance Report")
                    {
                        // The filter is appended after the fixed outbound condition, with doubled
                        // single quotes turned back into single ones. Waste is connected minus
                        // agent-disposed calls, and each _Per column is a fraction of dialed
                        // calls, not a percentage: 120 dialed with 30 not connected gives 0.25.
                        // NULLIF makes the ratio NULL when nothing was dialed, avoiding division
                        // by zero. Days are grouped and ordered by the dd/mm/yyyy text, so
                        // ordering is by that string, day first.
                        search = "SELECT Convert(Varchar,Start_Time,103) [Date],Count(Start_Time) Dialed,SUM(CASE WHEN Call_Type = -1 THEN 1 ELSE 0 END) Not_Connected,SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END) Connected,SUM(CASE WHEN Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Agent_Disposed,SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END) - SUM(CASE WHEN Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Waste,CONVERT(Decimal(5,2),CONVERT(Decimal,SUM(CASE WHEN Call_Type = -1 THEN 1 ELSE 0 END))/NULLIF(Count(Start_Time),0)) Not_Connected_Per,CONVERT(Decimal(5,2),CONVERT(Decimal,SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END))/NULLIF(Count(Start_Time),0)) Connected_Per,CONVERT(Decimal(5,2),CONVERT(Decimal,SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END) - SUM(CASE WHEN Agent_Time IS NOT NULL THEN 1 ELSE 0 END))/NULLIF(Count(Start_Time),0)) Waste_Per FROM CDR LEFT OUTER JOIN Campaign_Master ON CDR.Acd_Code = Campaign_Master.Acd_Code LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No  LEFT OUTER JOIN DID_Master ON CDR.did_no = DID_Master.DID_No WHERE Out_In = 'out' " + search.Replace("''", "'") + " GROUP BY Convert(Varchar,Start_Time,103) ORDER BY Convert(Varchar,Start_Time,103)";

                        dtSearch = FunciotnClassObj.GetData(search);
                        lblMessage.Text = "Report : Datewise Performance Report ";
                        if (dtSearch.Rows.Count > 0)
                        {
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                        {
                            lblMessage.Text = "No Record Found!!";
                        }
                    }
                    // Cached for the paging and sorting handlers; for any other heading dtSearch
                    // was never assigned, so null is stored.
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
            // Any failure, including in the query, is only shown as the label text.
            lblMessage.Text = ex.Message;
        }
    }
    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Hidden columns are not rendered by RenderControl, so they drop out of the HTML-based
        // exports.
        gvLogTable.Columns[0].Visible = false;
        gvLogTable.Columns[1].Visible = false;
        gvLogTable.Columns[2].Visible = false;
        // Dots are stripped and spaces become underscores before the dropdown's value is appended
        // directly, so "May report.v2" becomes "May_reportv2" plus that value; the dropdown's
        // display text picks the format.
        ExportData(gvLogTable, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            StringBuilder builder = new StringBuilder();
            // Clearing first keeps the page's own markup out of the downloaded file.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;
            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    // Excel, Word and PowerPoint all receive the same rendered grid HTML; only the
                    // content type differs.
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
                    {
                        Response.ContentType = "application/vnd.text";
                        // Text format: each header and data cell is followed by a single space,
                        // one line per row.
                        for (int column = 0; column <= gridViewToExport.HeaderRow.Cells.Count - 1; column++)
                        {
                            builder.Append(gridViewToExport.HeaderRow.Cells[column].Text + " ");
                        }
                        builder.Append(htmlWrite.NewLine);
                        for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                        {
                            for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                            {
                                // Empty grid cells render as &nbsp;, which is turned back into a
                                // space for plain output.
                                builder.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                            }
                            builder.Append(htmlWrite.NewLine);
                        }
                        stringWrite = new StringWriter(builder);
                        htmlWrite = new HtmlTextWriter(stringWrite);
                        Response.Write(stringWrite.ToString());
                        Response.End();
                    }
                    break;
                case "CSV":
                    {
                        Response.ContentType = "application/vnd.text";
                        // CSV header cells are separated by a bare comma, but data cells below use
                        // a comma and a space; values are written without quoting.
                        for (int column = 0; column <= gridViewToExport.HeaderRow.Cells.Count - 1; column++)
                        {
                            builder.Append(gridViewToExport.HeaderRow.Cells[column].Text);
                            if (column != gridViewToExport.HeaderRow.Cells.Count - 1)
                            {
                                builder.Append(",");
                            }
                        }
                        builder.Append(htmlWrite.NewLine);
                        for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                        {
                            for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                            {
                                builder.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                                if (k != gridViewToExport.Rows[i].Cells.Count - 1)
                                {
                                    builder.Append(", ");
                                }
                            }
                            builder.Append(htmlWrite.NewLine);
                        }
                        // The response text comes from the writer built over builder on the next
                        // line.
                        htmlWrite = new HtmlTextWriter(stringWrite);
                        stringWrite = new StringWriter(builder);
                        Response.Write(stringWrite.ToString());
                        Response.End();
                    }
                    break;
                case "PDF":
                    {
                        // Custom page size of 1000 by 800 points so wide grids fit.
                        Document pdfDocumentToExport = new Document(new iTextSharp.text.Rectangle(1000f, 800f));
                        PdfWriter.GetInstance(pdfDocumentToExport, new FileStream(Server.MapPath("temp") + "\\" + fileName, FileMode.Create));
                        pdfDocumentToExport.Open();
                        // Column count is taken from the first data row, so an empty grid throws
                        // here and the error message is shown instead.
                        iTextSharp.text.Table pdfTableToExport = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                        pdfTableToExport.Padding = 1;
                        pdfTableToExport.Spacing = 1;
                        for (int column = 0; column <= gridViewToExport.HeaderRow.Cells.Count - 1; column++)
                        {
                            // Header cells are marked as table headers in the PDF table.
                            Cell pdfCell = new Cell(gridViewToExport.HeaderRow.Cells[column].Text);
                            pdfCell.Header = true;
                            pdfTableToExport.AddCell(pdfCell);
                        }
                        for (int row = 0; row <= gridViewToExport.Rows.Count - 1; row++)
                        {
                            for (int column = 0; column <= gridViewToExport.Rows[row].Cells.Count - 1; column++)
                            {
                                Cell pdfCell = new Cell(gridViewToExport.Rows[row].Cells[column].Text.Replace("&nbsp;", " "));
                                pdfTableToExport.AddCell(pdfCell);
                            }
                        }
                        pdfDocumentToExport.Add(pdfTableToExport);
                        pdfDocumentToExport.Close();
                        // The PDF is written under the application's temp folder and the browser
                        // is then sent to that file's URL.
                        Response.Redirect("~/temp//" + fileName);
                    }
                    break;
                default:
                    // Reached when the dropdown text matches none of the cases above.
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }
        }
        catch (Exception err)
        {
            mydatapageobj.DisplayMessage(err.Message);
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the export dialog without exporting.
        ModalPopupExtender1.Hide();
    }

    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Grid data is not kept between posts, so each page change rebinds from the session-cached
        // table.
        gvLogTable.PageIndex = e.NewPageIndex;
        gvLogTable.DataSource = (DataTable)Session["dtSearch"];
        gvLogTable.DataBind();
    }
    /// <summary>
    /// The row data-bound, editing and deleting handlers below are wired up but do nothing.
    /// </summary>
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {

    }
    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }

    protected void gvLogTable_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Sorting also starts from the cached table, passing the clicked column's sort expression
        // to SortDataTable and binding its result.
        gvLogTable.DataSource = FunciotnClassObj.SortDataTable((DataTable)Session["dtSearch"], e.SortExpression);
        gvLogTable.DataBind();
    }

}
