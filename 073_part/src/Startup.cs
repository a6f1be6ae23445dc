/*
 * The assembly attribute makes OWIN call Configuration at startup, which switches on SignalR.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.Owin;
using Owin;
using System.Web;

[assembly: OwinStartupAttribute(typeof(Startup))]
public class Startup
{
    public Startup()
    {

    }
    public void Configuration(Owin.IAppBuilder app)
    {
        // Serves SignalR hubs at the default /signalr path.
        app.MapSignalR();
    }
}
