/*
 * Shows one stored email conversation, picked by the numeric ID in the query string. Page_Load
 * fills the labels through getDetails, then appends the company name to the page title. Header
 * fields are HTML-encoded, while the body stays markup after it passes through SafeHtml.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;

public class FullEmail : System.Web.UI.Page
{
    protected Label lblSrNo;
    protected Label lblFromEMail;
    protected Label lblToEMail;
    protected Label lblDate;
    protected Label lblSubject;
    protected Literal ltrMessage;
    protected HtmlForm form1;

    MyDataPage MyDataPageObj = new MyDataPage();
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    public string sqlString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        getDetails();
        Title = Title + " " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }
    public void getDetails()
    {
        long conversationId;
        // A missing or non-numeric ID leaves the labels unset, and the title is still extended.
        // Parsing to long means only digits reach the concatenated SQL.
        if (!long.TryParse(Request.QueryString["ID"], out conversationId))
            return;
        // Style 103 formats the date as dd/mm/yyyy, and the LEFT JOIN keeps conversations that
        // have no matching account.
        DataTable dtDetails = FunciotnClassObj.GetData("SELECT Conversation_Id,CONVERT(Varchar,Conversation_Date,103) [Date],Display_Name Inbox_Name,[From],[To],[Subject],Conversation FROM Email_Conversation_Master LEFT JOIN Email_Accounts ON Email_Accounts.Account_Id=Email_Conversation_Master.Account_Id WHERE Conversation_Id = " + conversationId.ToString());
        if (dtDetails.Rows.Count > 0)
        {
            // Only the first row is read.
            lblSrNo.Text = dtDetails.Rows[0]["Conversation_Id"].ToString();
            lblToEMail.Text = HttpUtility.HtmlEncode(dtDetails.Rows[0]["To"].ToString());
            lblFromEMail.Text = HttpUtility.HtmlEncode(dtDetails.Rows[0]["From"].ToString());
            lblSubject.Text = HttpUtility.HtmlEncode(dtDetails.Rows[0]["Subject"].ToString());
            lblDate.Text = dtDetails.Rows[0]["Date"].ToString();
            ltrMessage.Text = SafeHtml(dtDetails.Rows[0]["Conversation"].ToString());
        }
    }

    // An outside message's markup is shown as markup, without what runs script: script, frame,
    // object and svg tags are dropped, and in the other tags event attributes and script: URLs
    // are disarmed (tabs, line breaks and entities there, which a browser reads past, first).
    internal static string SafeHtml(string html)
    {
        // Quoted attribute values are skipped whole, so a '>' inside quotes does not end the tag,
        // and an unclosed tag runs to the end of the text. For example, <img src=x onerror=&#97;>
        // becomes <img src=x x-onerror=&amp;#97;>, which leaves the entity as text.
        return Regex.Replace(html, @"<[a-zA-Z/!?](?:=\s*""[^""]*""|=\s*'[^']*'|[^>])*(?:>|$)", tag =>
            Regex.IsMatch(tag.Value, @"^</?\s*(script|iframe|frame|frameset|object|embed|applet|base|meta|link|svg|math)\b", RegexOptions.IgnoreCase) ? ""
            : Regex.Replace(Regex.Replace(tag.Value, @"[\t\r\n]|&(?!amp;|quot;|lt;|gt;)", c => c.Value == "&" ? "&amp;" : " "), @"\bon\w*\s*=|script\s*:", "x-$0", RegexOptions.IgnoreCase));
    }
}
