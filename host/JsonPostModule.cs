using System;
using System.Web;

/// <summary>
/// Host fix for Mono: its ScriptModule takes every POST with an application/json body for a page-method call,
/// also when the URL names no method (ASP.NET checks the path info), and then fails. For such a request to a
/// page this module, which runs first, hands the body on as text, so the page reads it as on ASP.NET.
/// </summary>
public class JsonPostModule : IHttpModule
{
    public void Init(HttpApplication app)
    {
        app.BeginRequest += (sender, e) =>
        {
            HttpRequest request = ((HttpApplication)sender).Request;
            if (string.IsNullOrEmpty(request.PathInfo) && (request.ContentType ?? "").StartsWith("application/json", StringComparison.OrdinalIgnoreCase))
                request.ContentType = "text/plain";
        };
    }

    public void Dispose()
    {
    }
}
