/*
 * Code-behind for the page; its load handler is empty, so it adds no behaviour.
 */
using System;

public partial class TalviRa_PolicyData : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
