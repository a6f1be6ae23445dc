/*
 * Runs a query string taken from session, shows the result in a grid whose day cells are tinted by
 * attendance type, and lets the user download that grid as Excel, Word, PowerPoint, text, CSV or
 * PDF. Page_Load reads Session["searchQuery"] and Session["reportHeading"] on the first request,
 * binds the grid and stores the result table in Session["dtSearch"]. The paging and sorting
 * handlers rebind from that stored table, because the query is not run again on postbacks.
 * RowDataBound colors cells using the Attendance_Type_Master table held in dtColor, and ExportData
 * renders the grid as it currently stands into the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Text;
using System.Drawing;

public class AttendancePreviewReport : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected HyperLink lnkExportData;
    protected GridView gvLogTable;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label2;
    protected DropDownList ddlExportTo;
    protected System.Web.UI.WebControls.Label Label3;
    protected TextBox txtFileName;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.Button btnExport;
    protected System.Web.UI.WebControls.Button btnCancel;
    protected HtmlGenericControl export;
    protected UpdateProgress UpdateProgress1;
    protected HtmlForm form1;

    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    MyDataPage mydatapageobj = new MyDataPage();
    /// <summary>
    /// Page fields are rebuilt on every request, so this table starts empty on each postback and
    /// RowDataBound reloads it when needed.
    /// </summary>
    DataTable dtColor = new DataTable();
    private string search;
    private string reportType;
    private DataTable dtSearch;
    /// <summary>
    /// Left empty so that RenderControl on the GridView during export does not throw for a control
    /// rendered outside the server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Only the first request binds the grid; postbacks keep the grid's view state or
            // rebind from Session["dtSearch"] in the paging and sorting handlers.
            if (!IsPostBack)
            {
                if (Session["searchQuery"] != null && Session["reportHeading"] != null)
                {
                    search = Session["searchQuery"].ToString();
                    reportType = Session["reportHeading"].ToString();
                    dtSearch = FunciotnClassObj.GetData(search);
                    // Loaded before DataBind so RowDataBound finds the colors already present on
                    // the first load.
                    dtColor = FunciotnClassObj.GetData("SELECT Attendance_Type,Attendance_Color from Attendance_Type_Master");
                    lblMessage.Text = reportType;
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
                    // Stored even when the table has no rows, since paging and sorting read it
                    // back without checking.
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
            // Any failure, including a missing query result, is reported only through the heading
            // label.
            lblMessage.Text = ex.Message;
        }
    }
    protected void btnExport_Click(object sender, EventArgs e)
    {
        gvLogTable.AllowSorting = false;
        // The file name is trimmed, has its dots removed and spaces turned into underscores, and
        // then the dropdown's value is appended as-is. For example, " June report.v2 " becomes
        // "June_reportv2" followed by that value. The dropdown's display text selects the format
        // branch.
        this.ExportData(this.gvLogTable, this.txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + this.ddlExportTo.SelectedValue, this.ddlExportTo.SelectedItem.Text);
    }
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            StringWriter objStringWriter = new StringWriter();
            HtmlTextWriter objHtmlTextWriter = new HtmlTextWriter(objStringWriter);
            StringBuilder strStringBuilder = new StringBuilder();
            // Clearing first makes the download hold only the exported content and not the page
            // markup already buffered.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;
            // The match is on exact display text, so any other text falls to the default branch.
            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    // Excel, Word and PowerPoint all receive the grid's rendered HTML markup and
                    // differ only in content type. When paging is on, GridView.Rows holds only the
                    // current page, so every format exports that page alone.
                    gridViewToExport.RenderControl(objHtmlTextWriter);
                    Response.Write(objStringWriter.ToString());
                    Response.End();
                    break;

                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(objHtmlTextWriter);
                    Response.Write(objStringWriter.ToString());
                    Response.End();
                    break;

                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(objHtmlTextWriter);
                    Response.Write(objStringWriter.ToString());
                    Response.End();
                    break;

                case "Text":
                    Response.ContentType = "application/vnd.text";
                    // Each header cell is followed by one space, giving "A B " plus a line break
                    // for headers A and B.
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        strStringBuilder.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                    }
                    strStringBuilder.Append(objHtmlTextWriter.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            // Empty grid cells render as "&nbsp;", which is turned back into a
                            // space so the plain output has no HTML entity.
                            strStringBuilder.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " ") + " ");
                        }
                        strStringBuilder.Append(objHtmlTextWriter.NewLine);
                    }

                    // The writer is rebuilt over the builder so that ToString returns the
                    // accumulated text.
                    objStringWriter = new StringWriter(strStringBuilder);
                    objHtmlTextWriter = new HtmlTextWriter(objStringWriter);
                    Response.Write(objStringWriter.ToString());
                    Response.End();
                    break;

                case "CSV":
                    Response.ContentType = "application/vnd.text";
                    // Header cells are joined with "," and data cells with ", ". Values are
                    // written unquoted, exactly as the cells show them.
                    for (int colCount = 0; colCount <= gridViewToExport.HeaderRow.Cells.Count - 1; colCount++)
                    {
                        strStringBuilder.Append(gridViewToExport.HeaderRow.Cells[colCount].Text);
                        if (colCount != gridViewToExport.HeaderRow.Cells.Count - 1)
                        {
                            strStringBuilder.Append(",");
                        }
                    }
                    strStringBuilder.Append(objHtmlTextWriter.NewLine);

                    for (int rowCount = 0; rowCount <= gridViewToExport.Rows.Count - 1; rowCount++)
                    {
                        for (int cell = 0; cell <= gridViewToExport.Rows[rowCount].Cells.Count - 1; cell++)
                        {
                            strStringBuilder.Append(gridViewToExport.Rows[rowCount].Cells[cell].Text.Replace("&nbsp;", " "));
                            if (cell != gridViewToExport.Rows[rowCount].Cells.Count - 1)
                            {
                                strStringBuilder.Append(", ");
                            }
                        }
                        strStringBuilder.Append(objHtmlTextWriter.NewLine);
                    }
                    objHtmlTextWriter = new HtmlTextWriter(objStringWriter);
                    // As in the text branch, ToString on this writer yields the builder's
                    // contents.
                    objStringWriter = new StringWriter(strStringBuilder);

                    Response.Write(objStringWriter.ToString());
                    Response.End();

                    break;

                case "PDF":
                    // Custom page size of 1000 by 800 points, wide enough for the many day
                    // columns.
                    Document document = new Document(new iTextSharp.text.Rectangle(1000f, 800f));
                    MemoryStream pdfStream = new MemoryStream();
                    PdfWriter.GetInstance(document, pdfStream);
                    document.Open();
                    // The column count comes from the first data row, so an empty grid throws here
                    // and the message is shown through DisplayMessage.
                    iTextSharp.text.Table datatable = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    datatable.Padding = 1;
                    datatable.Spacing = 1;
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        Cell cell = new Cell(gridViewToExport.HeaderRow.Cells[i].Text);
                        cell.Header = true;
                        datatable.AddCell(cell);
                    }

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            Cell cell = new Cell(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            datatable.AddCell(cell);
                        }
                    }
                    document.Add(datatable);
                    document.Close();
                    Response.ContentType = "application/pdf";
                    // The whole PDF is built in memory, and its bytes are sent only after the
                    // document is closed.
                    Response.BinaryWrite(pdfStream.ToArray());
                    Response.End();
                    break;

                default:
                    this.mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }
        }
        catch (Exception ex)
        {
            this.mydatapageobj.DisplayMessage(ex.Message);
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Only hides the export popup; nothing is rebound.
        this.ModalPopupExtender1.Hide();
    }
    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid is rebound from the session copy because Page_Load does nothing on postbacks.
        gvLogTable.PageIndex = e.NewPageIndex;
        gvLogTable.DataSource = (DataTable)Session["dtSearch"];
        gvLogTable.DataBind();
    }
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
       
         if (e.Row.RowType == DataControlRowType.DataRow)
                {

                    // A postback raised by paging or sorting arrives with an empty dtColor, so the
                    // first data row reloads it once for that request.
                    if (dtColor.Rows.Count == 0)
                    {
                        dtColor = FunciotnClassObj.GetData("SELECT Attendance_Type,Attendance_Color from Attendance_Type_Master");
                    }
                    // Cells 3 to 34 (32 cells) are checked, which requires every data row to have
                    // at least 35 cells. A cell whose text equals an Attendance_Type gets that
                    // type's color. If several types match, the last one wins.
                    for (int i = 3; i < 35; i++)
                    {
                        for (int j = 0; j < dtColor.Rows.Count; j++)
                        {
                            if (e.Row.Cells[i].Text == dtColor.Rows[j][0].ToString())
                            {
                                // The stored color has no leading '#', so one is prefixed before
                                // conversion.
                                e.Row.Cells[i].BackColor = FunciotnClassObj.HexToColor("#" + dtColor.Rows[j][1].ToString());
                            }

                        }
                    }

                }
    }
    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {

    }
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }
    protected void gvLogTable_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Sorting works on the stored result table rather than rerunning the query, and the
        // current page index is kept.
        gvLogTable.DataSource = FunciotnClassObj.SortDataTable((DataTable)Session["dtSearch"], e.SortExpression);
        gvLogTable.DataBind();
    }
    protected void gvLogTable_DataBound(object sender, EventArgs e)
    {
    }
}
