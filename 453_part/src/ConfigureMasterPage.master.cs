/*
 * Code-behind for a master page; its load handler does no work.
 */
using System;
using System.Web.Security;

public partial class Configure_ConfigureMasterPage : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
