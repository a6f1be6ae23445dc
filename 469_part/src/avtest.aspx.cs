/*
 * A page where a phone number and a chosen call kind are posted as JSON to a call service whose
 * URL is read from app settings. Both buttons share CallApi and differ only in the call type
 * string they pass. A reply carrying a non-empty token redirects the browser with that token in
 * the query string; any other reply is written back to the page, HTML-encoded.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class avtest : System.Web.UI.Page
{
    protected TextBox txtphoneNo;
    protected Button btnaudioCall;
    protected Button btnvideocall;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnaudioCall_Click(object sender, EventArgs e)
    {
         CallApi("audio");
       
    }

    protected void btnvideocall_Click(object sender, EventArgs e)
    {
        CallApi("video");
      
    }
    public void CallApi(string calltype)
    {
        var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["VcallApiUrl"]);
        client.Timeout = -1;
        var request = new RestRequest(RestSharp.Method.POST);
        request.AddHeader("Authorization", "Basic YOUR_CREDENTIALS");
        request.AddHeader("Content-Type", "application/json");

        // Anonymous property names become the JSON keys as written, so the audio button sends
        // {"unique_id":"123","CallType":"audio"} for input 123.
        string  body = JsonConvert.SerializeObject(new { unique_id = txtphoneNo.Text, CallType = calltype });
        request.AddParameter("application/json", body, ParameterType.RequestBody);
        IRestResponse response = client.Execute(request);

        // An empty or non-JSON reply (the call failed or timed out) reads as null.
        dynamic json = null;
        try { json = JsonConvert.DeserializeObject(response.Content); } catch (JsonReaderException) { }

        // A null reply or a missing token property, and an empty token caught below, all count as
        // failure and show the reply.
        if (json != null && json.token != null)
        {
            if (json.token.ToString() != "")
            {
                // This Response.Redirect overload ends the response by default, so nothing after
                // it runs.
                Response.Redirect("https://vcall.example/videocallingcustomer.aspx?UID=" + json.token.ToString());
            }
            else
            {
                // The whole parsed reply is echoed so the caller can see why no token was given.
                Response.Write(HttpUtility.HtmlEncode((string)json.ToString()));
            }
        }
        else
        {
            Response.Write(HttpUtility.HtmlEncode(response.Content));
        }
    }
}
