using System;
using System.IO;
using System.Linq;
using System.Web;

/// <summary>
/// Host fix for Linux: on Windows a page is found whatever the case of its name, and the code links and redirects to
/// names such as login.aspx and callwaiting.aspx for Login.aspx and CallWaiting.aspx. For a request whose file does
/// not exist, this module looks for the one whose path differs only in case and hands the request on to it.
/// </summary>
public class PathCaseModule : IHttpModule
{
    public void Init(HttpApplication app)
    {
        app.BeginRequest += (sender, e) =>
        {
            HttpContext context = ((HttpApplication)sender).Context;
            HttpRequest request = context.Request;
            if (File.Exists(request.PhysicalPath) || Directory.Exists(request.PhysicalPath))
                return;
            string root = request.PhysicalApplicationPath.TrimEnd('/'), found = root;
            foreach (string name in request.AppRelativeCurrentExecutionFilePath.Substring(2).Split('/'))
            {
                found = Directory.Exists(found) ? Directory.EnumerateFileSystemEntries(found).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)) : null;
                if (found == null)
                    return;
            }
            context.RewritePath("~" + found.Substring(root.Length), request.PathInfo, request.Url.Query.TrimStart('?'));
        };
    }

    public void Dispose()
    {
    }
}
