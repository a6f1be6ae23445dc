/*
 * On first load, binds the grid to the getCustomerSalesData rows for the PhoneNo query value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class BravaLor : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing PhoneNo is null, not "", so it passes here and becomes an empty argument.
        if (!IsPostBack && Request.QueryString["PhoneNo"] != "")
        {
            // Doubling single quotes keeps the value inside its quoted argument.
            string phoneNo = (Request.QueryString["PhoneNo"] ?? "").Replace("'", "''");
            gvData.DataSource = FunctionClassObj.GetData("getCustomerSalesData '" + phoneNo + "'");
            gvData.DataBind();
        }
    }
}
