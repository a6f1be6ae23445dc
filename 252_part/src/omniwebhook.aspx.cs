/*
 * Accepts a POST webhook, reads its raw JSON body and passes the sender number, message, content
 * type and connection id to ReadFromSql.SendWaMessageToAgent. It then answers with a small JSON
 * status object. Other HTTP methods get a "201" reply and the body is never read.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.IO;
using System.Web.Configuration;
using System.Web.SessionState;

public partial class omniwebhook : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string content = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.HttpMethod.ToUpper() != "POST")
        {
            SetResponse("only Post method allowed", "201");
            return;
        }

        using (StreamReader r = new StreamReader(Request.InputStream))
        {
            content = r.ReadToEnd();
        }
        dynamic webhook = JsonConvert.DeserializeObject(content);

        // If any of these four fields is absent from the body, its ToString call throws and no
        // success reply is written.
        ReadFromSql.SendWaMessageToAgent(webhook.SenderNo.ToString(), webhook.msg.ToString(), webhook.ContentType.ToString(), webhook.Connection_Id.ToString());
        SetResponse("success","200");

    }
    public static void SetResponse(string respo, string ErrorCode)
    {
        dynamic anyData = new { ErrorMessage = respo, ErrorCode = ErrorCode };
        string data = JsonConvert.SerializeObject(anyData, Newtonsoft.Json.Formatting.None);
        // Clearing first drops anything already buffered, so the reply holds only this JSON; the
        // code goes in the body, not the HTTP status.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(data);
    }
}
