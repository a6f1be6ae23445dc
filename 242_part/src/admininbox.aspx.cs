/*
 * Code-behind for an admin inbox page. On first load it passes this page's file name and the
 * session user id to MyDataPageObj to fill the add, edit and delete right labels, then picks the
 * tab given by the Active query value. Every request appends the company name from Company_Setup
 * to the page title. The button handlers print the outbox grid through the session, export it to
 * Excel or Word, or reload the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

public partial class AdminInbox : System.Web.UI.Page
{
    private MyDataPage MyDataPageObj = new MyDataPage();
    private FunciotnClass FunciotnClassObj = new FunciotnClass();
    public string sqlString = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // The rights check and tab choice run only on the first request, so a postback keeps the
        // tab the user has selected.
        if (!IsPostBack)
        {
            MyDataPageObj.IsAuthenticatedUser(
                Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]),
                ref lblAddRight,
                ref lblEditRight,
                ref lblDelRight
            );

            // A missing Active parameter is null and converts to 0, opening the first tab; a
            // non-numeric value throws FormatException.
            TabContainer1.ActiveTabIndex = Convert.ToInt32(Request.QueryString["Active"]);
        }

        // This runs on postbacks too.
        this.Title = this.Title + " " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }

    protected void gvEmail_RowCreated(object sender, GridViewRowEventArgs e)
    {

    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        gvOutboxEmail.AllowPaging = false;
        // The grid's HTML is rendered into a string, kept in Session["PrintMe"], and PrintOpen()
        // is queued to run in the browser after the response.
        gvOutboxEmail.RenderControl(htmlWrite);
        gvOutboxEmail.AllowPaging = false;
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        gvOutboxEmail.AllowPaging = false;
        MyDataPageObj.ExportData(gvOutboxEmail, "EmailInbox.xls", "Excel");
        gvOutboxEmail.AllowPaging = false;
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        gvOutboxEmail.AllowPaging = false;
        MyDataPageObj.ExportData(gvOutboxEmail, "EmailInbox.doc", "Word");
        gvOutboxEmail.AllowPaging = false;
    }

    protected void refreshButton_Click(object sender, ImageClickEventArgs e)
    {
        // The redirect starts a fresh request without Active, so the first tab is shown.
        Response.Redirect("AdminInbox.aspx");
    }
}
