/*
 * ASP.NET page requesting read-write session access, with an empty load handler.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;

public partial class LoginMessage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
