/*
 * Shows one stored email conversation: on page load it reads the Conversation column for the
 * query-string ID from a table whose name is built from the session's Pid value.
 */
using System;
using System.Web.UI;

public class EmailModule_EmailContent : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Literal ltrMessage;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    private FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A missing Pid or ID, or an ID that long.Parse rejects, throws here; the empty catch
            // then leaves ltrMessage's text unchanged.
            ltrMessage.Text = FunciotnClassObj.ExecuteScalarString("SELECT Conversation FROM Email_" + Session["Pid"].ToString() + "_Master WHERE Conversation_Id = " + long.Parse(Request.QueryString["ID"].ToString()).ToString());
        }
        catch (Exception)
        {
        }
    }
}
