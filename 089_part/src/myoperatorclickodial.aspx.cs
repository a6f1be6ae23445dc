/*
 * When a PhoneNo query value is present, posts a JSON request to the MyOperatorClickUrl endpoint
 * with that number and the agent number for the session's Agent_Name, then writes back the
 * HTML-encoded reply. Any exception writes its HTML-encoded message instead.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;
using System.Net;

public class myoperatorclickodial : System.Web.UI.Page
{
    protected HtmlForm form1;
    FunciotnClass FunctionCalssObj = new FunciotnClass();
    /// <summary>
    /// Read once per page instance; if the setting is missing, WebRequest.Create throws and the
    /// catch block reports it.
    /// </summary>
    string URL = System.Configuration.ConfigurationManager.AppSettings["MyOperatorClickUrl"];
    string Myoperatortoken = "YOUR_MYOPERATOR_TOKEN";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without PhoneNo the page writes nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["PhoneNo"]))
            {
                var request = (HttpWebRequest)WebRequest.Create(URL);
                request.Method = "Post";
                request.ContentType = "application/json";
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    // Single quotes in Agent_Name are doubled to fit the SQL literal; a missing
                    // Agent_Name session entry throws here.
                    var myobj = new { token = Myoperatortoken, customer_number = Request.QueryString["PhoneNo"], exophone = "91", agent_number = FunctionCalssObj.ExecuteScalarString("SELECT Agent_Desc FROM Admin_Agent_Master WHERE Agent_Name='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'") };
                    var jsonResult = JsonConvert.SerializeObject(myobj);
                    streamWriter.Write(jsonResult);
                    streamWriter.Flush();
                    streamWriter.Dispose();
                }

                // A non-success HTTP status makes GetResponse throw a WebException, so that status
                // goes to the catch block.
                var httpResponse = (HttpWebResponse)request.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    Response.Write(HttpUtility.HtmlEncode(streamReader.ReadToEnd()));
                }
            }
        }
        catch (Exception ex)
        {
            Response.Write(HttpUtility.HtmlEncode(ex.Message));
        }
    }
}
