/*
 * On the first load, builds an address from the ExtNo and PhoneNo query values and sets it as the
 * iframe's source. If either value is missing or is a dot segment, it writes a message instead. On
 * each Timer1 tick the page sends a script that closes the browser window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ANINetwork : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
       

            if (!IsPostBack)
            {



                // Uri.EscapeDataString leaves "." and ".." unchanged, so they are rejected here
                // because they would act as path steps in the built address.
                if (Request.QueryString["PhoneNo"] != null && Request.QueryString["ExtNo"] != null
                    && !IsDotSegment(Request.QueryString["PhoneNo"]) && !IsDotSegment(Request.QueryString["ExtNo"]))
                {
                    String strData = "";

                    // ExtNo goes before PhoneNo in the path.
                    strData = "http://aninetwork.in/corp/apicorp/YOUR_API_KEY/ivrpopupgenerate/" + Uri.EscapeDataString(Request.QueryString["ExtNo"].ToString()) + "/" + Uri.EscapeDataString(Request.QueryString["PhoneNo"].ToString());

                    iframe1.Attributes.Add("src", strData);

                    System.Threading.Thread.Sleep(1000);



                }
                else
                {

                    Response.Write("Either ExtNo or PhoneNo Ot both are not Found !!");

                }
            }


        

    }

 
    private static bool IsDotSegment(string value)
    {
        return value == "." || value == "..";
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
          ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }
}
