/*
 * On each page load, sets Last_Time to the database server's current time for the
 * Admin_Extention_Master row matching the session's agent name and extension number.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UpdateLogin : System.Web.UI.Page
{
    public UpdateLogin()
    {
    }

    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {

        // If either session value is missing, no update runs.
        if (Session["Agent_Name"] != null && Session["Extention_No"] != null)
        {
            // Doubling quotes keeps O'Neil (as O''Neil) inside the SQL string literal.
            string agentName = Session["Agent_Name"].ToString().Replace("'", "''");
            string extentionNo = Session["Extention_No"].ToString().Replace("'", "''");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + agentName + "' AND Extention_No = '" + extentionNo + "'");
        }
    }
}
