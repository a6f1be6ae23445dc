/*
 * Admin page that only creates a FunciotnClass instance when constructed; Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Admin_dbStatus : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    //页面构造函数
    public Admin_dbStatus()
    {
        // Constructor runs before Page_Load, so the instance is set before any page event handler
        // of the request.
        FunctionClassObj = new FunciotnClass();
    }
}
