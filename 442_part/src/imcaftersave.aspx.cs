/*
 * Forwards a saved call recording's tag to a call-centre voice-tag service, then closes the
 * browser window. On each load it sends the session's extension number, plus the caller number and
 * recording file name from the query string, as a multipart POST. Host and port come from app
 * settings.
 */
using System;
using System.Web.UI;
using System.Net.Sockets;
using System.Web.Configuration;
using System.IO;


public partial class imcaftersave : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        Chilkat.Http http = new Chilkat.Http();

        // The unlock code is read from the hiq hidden field.
        http.UnlockComponent(hiq.Value);

        Chilkat.HttpRequest req = new Chilkat.HttpRequest();
        req.HttpVerb = "POST";
        req.ContentType = "multipart/form-data";
        req.Path = "/CallCentre/CCSCallVoiceTagAPI.aspx";
        req.AddHeader("Expect", "100-continue");
        req.AddParam("secret_key", "YOUR_SECRET_KEY");
        // If the session lacks this entry, ToString throws before any request is sent.
        req.AddParam("extension_no", Session["Extention_No"].ToString());
        req.AddParam("caller_no", Request.QueryString["Phone_No"]);
        req.AddParam("voice_tag", Request.QueryString["Rec_File_Name"]);
        Chilkat.HttpResponse resp = null;
        // The false argument sends the request over plain HTTP, without TLS.
        resp = http.SynchronousRequest(WebConfigurationManager.AppSettings["VoiceTagHost"], Convert.ToInt32(WebConfigurationManager.AppSettings["VoiceTagPort"]), false, req);

        // On failure, resp is not read; only the error text is shown.
        if (http.LastMethodSuccess != true)
        {
            Response.Write(http.LastErrorText);
        }
        else
        {
            Response.Write("HTTP response status: " + Convert.ToString(resp.StatusCode));
        }
        System.Threading.Thread.Sleep(1000);
        // The page writes its result text, then this script closes the window when the response
        // loads.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
    }
}
