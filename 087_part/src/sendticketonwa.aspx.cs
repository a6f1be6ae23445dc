/*
 * Sends a media message with a caption to a remote messaging API as a JSON POST and returns the
 * message id from the reply, or an empty string. The page load only writes an error when the
 * TicketId query value is absent.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.IO;

public partial class Symeria_sendticketonwa : System.Web.UI.Page
{
	FunciotnClass FunctionClassObj = new FunciotnClass();

	protected void Page_Load(object sender, EventArgs e)
	{
		if (Request.QueryString["TicketId"] == null)
		{
			Response.Write("TicketId required!");
		}
		else
		{
			
		}
	}
   

    public static string SendMessageWithAttachment(string Message, string AttachementUrl, string AttachmentType, string ToNumber, string FromNumber, string AuthKey, string ID)
    {
        string result = "";
        // Backslashes become forward slashes so the filename cut at the last "/" also works for
        // Windows-style paths; "docs\a b.pdf" gives filename "a b.pdf" and link "docs/a%20b.pdf".
        AttachementUrl = AttachementUrl.Replace("\\", "/");
        string reqstr = "";
        try
        {
			// This setting is process-wide, so it affects every later request in the application.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			HttpWebRequest myWebRequest = (HttpWebRequest)WebRequest.Create("https://api.pinbot.ai/v1/wamessage/send");
			myWebRequest.Method = "POST";
			myWebRequest.ContentType = "application/json";
			myWebRequest.Headers.Add("apikey", AuthKey);

			using (var streamWriter = new StreamWriter(myWebRequest.GetRequestStream()))
			{
				// Any type other than "image" or "video" is sent as "document"; for example,
				// "audio" becomes "document".
				string waType = AttachmentType == "image" ? AttachmentType : AttachmentType == "video" ? AttachmentType : "document";
				// The media object is keyed by the type itself, producing for example "image":
				// {link, caption, filename}.
				var wa_Class = new System.Collections.Generic.Dictionary<string, object>
					{
						{ "from", FromNumber },
						{ "to", ToNumber },
						{ "type", waType },
						{ waType, new
						{
							link = AttachementUrl.Replace(" ", "%20"),
							caption = Message,
							filename = AttachementUrl.Substring(AttachementUrl.LastIndexOf("/") + 1)
						} }
					};
				reqstr = Newtonsoft.Json.JsonConvert.SerializeObject(wa_Class);
				streamWriter.Write(reqstr);

				streamWriter.Flush();
			}
			{
				WebResponse resp = myWebRequest.GetResponse();
				using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
				{
					result = reader.ReadToEnd();
					resp.Close();
				}
			}
		}
		catch (Exception ex)
        {
            // A failure's message becomes the result, so unless that text contains "messageid" the
            // caller receives "".
            result = ex.Message;
        }
        // Success is detected by a substring match, and the id is then read from data.messageid in
        // the parsed reply.
        if (result.Contains("messageid"))
        {
            
            dynamic stuff = Newtonsoft.Json.JsonConvert.DeserializeObject(result);
            return stuff.data.messageid;

        }
        else
        {
            return "";
        }
    }
}
