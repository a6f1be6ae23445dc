/*
 * Sends a JSON reply for the current request: SetResponse puts two strings into one object,
 * serializes it compactly, clears buffered output and writes it with a JSON content type.
 */
using Newtonsoft.Json;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Newtonsoft.Json.Linq;

public partial class videocallingwebhook : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string error = "";

    public static void SetResponse(string respo, string strresponse)
    {
        // The second argument becomes encrypted_data and the first becomes data, so callers must
        // pass them in that order.
        var response = new { encrypted_data = strresponse, data = respo };
        string Data = JsonConvert.SerializeObject(response, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(Data);
    }
}
