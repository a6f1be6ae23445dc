/*
 * Writes the exception held in FunciotnClass's static LastException to Error_Log as one row,
 * tagged with the session's agent or user name; without an exception it only shows a message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class ShowError : System.Web.UI.Page
{
    FunciotnClass FunctionCalssObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (FunciotnClass.LastException != null)
        {
           
            // Joins the request URL and the exception's message, stack trace and target method
            // into one text block.
            string strErrorMessage = "Error Caught in Application_Error event\n" +
                      "Error in: " + Request.Url.ToString() +
                      "\n\nError Message:" + FunciotnClass.LastException.Message.ToString() +
                      "\n\nStack Trace:" + FunciotnClass.LastException.StackTrace.ToString() +
                      "\n\nError Source : " + FunciotnClass.LastException.TargetSite.ToString();

            string strAgentName = "";

            // Agent_Name takes precedence over UserName; with neither present the logged name
            // stays empty.
            if (Session["Agent_Name"] != null)
            {
                strAgentName = Session["Agent_Name"].ToString();
            }
            else if (Session["UserName"] != null)
            {
                strAgentName = Session["UserName"].ToString();
            }      

            // Doubling each single quote keeps both values inside their SQL string literals, so
            // O'Neil becomes O''Neil; GETDATE() supplies the log date.
            FunctionCalssObj.ExecuteCommand("INSERT INTO Error_Log(Log_Date,User_Name,Error_Desc) VALUES(GETDATE(),'" + strAgentName.Replace("'", "''") +"','"+ strErrorMessage.Replace("'", "''") + "')");

          

        }
        else
        {
            MessageTextBox.Text = "There is no exception.";
        }
    }
}
