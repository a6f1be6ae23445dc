/*
 * On a first load that carries PhoneNo, asks the service at the MeltetroFetchUrl app setting for a
 * URL keyed by that number, then redirects the browser there.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Net;
using System.IO;

public partial class silverskillapi : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass(); //  creating the object of module
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false && !string.IsNullOrEmpty(Request.QueryString["PhoneNo"]))
        {
            try
            {
                // The number is escaped so characters such as + or & stay inside the MobileNo
                // value.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["MeltetroFetchUrl"] + "?MobileNo=" + Uri.EscapeDataString(Request.QueryString["PhoneNo"]));
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader objReader = new StreamReader(response.GetResponseStream());
                string result = objReader.ReadToEnd();
                // The whole response body is used as the redirect target.
                Response.Redirect(result);
            }
            catch (Exception ex)
            {
                // If the request or read fails, the page shows only the exception message.
                Response.Write(ex.Message);
            }
        }
    }
}
