/*
 * ASMX web service exposing one web method that returns a fixed greeting string.
 */
using System.Web;
using System.Web.Services;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class WebService  : System.Web.Services.WebService
{
    public WebService()
    {
    }


    /// <summary>
    /// WebMethod exposes it to service callers.
    /// </summary>
    [WebMethod]
    public string HelloWorld()
    {
        return "Hello World";
    }

}
