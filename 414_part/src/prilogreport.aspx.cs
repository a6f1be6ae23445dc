/*
 * Searches PRI_LOG rows by log date range, PRI number and status, shows them in a grid, and
 * exports that grid as Excel or Word. Page_Load fills the status list once. btnSearch_Click builds
 * the filter and binds GridView1, and the export handlers pass that grid to ExportData, so a
 * search must run first for the export to contain rows.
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

public class Admin_PRILogReport : MyDataPage
{
    protected TextBox Date_from;
    protected TextBox Date_To;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected TextBox PRI_No_From;
    protected TextBox PRI_No_To;
    protected DropDownList PRI_Status;
    protected ImageButton btnSearch;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected GridView GridView1;
    protected HtmlTable printReady;
    protected Label lblMsg;

    /// <summary>
    /// The status list is bound only on the first request, so the user's selection survives
    /// postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref PRI_Status, "SELECT DISTINCT STATUS,STATUS FROM PRI_LOG ORDER BY 1");
        }
    }
    /// <summary>
    /// The empty body skips the base check that a control is rendered inside a server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }
    /// <summary>
    /// Doubles single quotes so the text stays inside one quoted SQL literal. Convert.ToString
    /// turns null into an empty string.
    /// </summary>
    private static string SqlEscape(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
    protected void btnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Each filter is appended with a leading AND, which works because the query starts with
        // WHERE 1 = 1.
        string WherCond = "";
        if (Date_from.Text != "")
        {
            WherCond += " AND LOG_Dt >= '" + SqlEscape(FunctionClassObj.DateToMDY((Date_from.Text.Trim()))) + "'";            
        }
        if (Date_To.Text != "")
        {
            WherCond += " AND LOG_Dt <= '" + SqlEscape(FunctionClassObj.DateToMDY((Date_To.Text.Trim()))) + "'"; 
        }
        // Only values above zero count. Both give an inclusive range, From alone gives an exact
        // match (From 5 with To blank gives PRI_No = 5), and To alone gives an upper bound.
        if (FunctionClassObj.StringToInt(PRI_No_From.Text.Trim()) > 0 && FunctionClassObj.StringToInt(PRI_No_To.Text.Trim()) > 0)
        {
            WherCond += " AND PRI_No >= " + (FunctionClassObj.StringToInt(PRI_No_From.Text.Trim())) + " AND PRI_No <= " + (FunctionClassObj.StringToInt(PRI_No_To.Text.Trim()));
        }
        else if(FunctionClassObj.StringToInt(PRI_No_From.Text.Trim()) > 0)
        {
            WherCond += " AND PRI_No = " + (FunctionClassObj.StringToInt(PRI_No_From.Text.Trim()));

        }
         else if(FunctionClassObj.StringToInt(PRI_No_To.Text.Trim()) > 0)
        {
            WherCond += " AND PRI_No <= " + (FunctionClassObj.StringToInt(PRI_No_To.Text.Trim())); 
           
        }
        // Index 0 is treated as no status filter.
        if (PRI_Status.SelectedIndex > 0)
        {
            WherCond += " AND STATUS ='" + SqlEscape(PRI_Status.SelectedValue) + "'";          
        }

        // Style 103 gives dd/mm/yyyy and style 108 gives hh:mi:ss, joined by a space.
        GridView1.DataSource = FunctionClassObj.GetData("SELECT PRI_NO [PRI No],CONVERT(varchar,LOG_DT,103) + ' ' + CONVERT(varchar,LOG_DT,108) [Date],STATUS FROM PRI_LOG WHERE 1 = 1 " + WherCond + " ORDER BY LOG_Dt");
        GridView1.DataBind();
        if (GridView1.Rows.Count > 0)
        {
            lblMsg.Text = "";
            printReady.Visible = printWord.Visible = printExcel.Visible = true;
        }
        else
        {
            lblMsg.Text = " No Data Found ";
        }
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        ExportData(GridView1, "PRISTATUS.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        ExportData(GridView1, "PRISTATUS.doc", "Word");
    }
}
