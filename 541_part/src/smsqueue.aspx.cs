/*
 * Queues a text message: a first GET request carrying Mobile_No and SMS query values adds a row to
 * ALVOTOR_SMS_OUTBOX with status NONE and the database time, then writes a plain-text result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class smsqueue : System.Web.UI.Page
{
    FunciotnClass functionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Postbacks and requests missing either parameter write nothing.
            if (IsPostBack != true && Request.QueryString["Mobile_No"] != null && Request.QueryString["SMS"] != null)
            {

                int data = 0;
                // An empty mobile number also writes nothing.
                if (Request.QueryString["Mobile_No"].ToString() != "")
                {

                    // Doubling single quotes keeps each value inside its SQL literal, so O'Neil is
                    // stored as O'Neil.
                    data = functionClassObj.ExecuteCommand("INSERT INTO ALVOTOR_SMS_OUTBOX (Mobile_No,SMS,SMS_STATUS,SMS_Time)" +
                        "VALUES('" + Request.QueryString["Mobile_No"].ToString().Replace("'", "''") + "','" + Request.QueryString["SMS"].ToString().Replace("'", "''") + "'" +
                        ",'NONE',GETDATE())");
                    // Any positive return from ExecuteCommand counts as queued.
                    if (data > 0)
                        Response.Write("Message Queued");
                    else
                    {
                        Response.Write("Error");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure's message becomes the response body.
            Response.Write(ex.Message);
        }
    }
}
