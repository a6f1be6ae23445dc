// Stand-in for the Microsoft.Owin assembly (and its System.Web host): OwinStartupAttribute, and an IHttpModule that runs the startup class named by it once, as the host would; no OWIN pipeline runs on Mono here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using Owin;

namespace Microsoft.Owin
{
    /// <summary>Names the class whose Configuration(IAppBuilder) starts the application.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class OwinStartupAttribute : Attribute
    {
        public OwinStartupAttribute(Type startupType) { StartupType = startupType; }
        public Type StartupType { get; private set; }
    }
}

namespace Microsoft.Owin.Host
{
    /// <summary>The IAppBuilder handed to the startup class.</summary>
    public class AppBuilder : IAppBuilder
    {
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// Registered in web.config: on the first application instance, finds the assembly-level
    /// OwinStartupAttribute in the site's assemblies and calls that class's Configuration(IAppBuilder).
    /// </summary>
    public class OwinStartupModule : IHttpModule
    {
        static readonly object sync = new object();
        static bool started;

        /// <summary>The builder the startup class configured (null until started).</summary>
        public static IAppBuilder App { get; private set; }

        public void Init(HttpApplication context)
        {
            lock (sync)
            {
                if (started) return;
                started = true;
                IEnumerable<Assembly> assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                    .Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
                var attr = assemblies.SelectMany(Startups).FirstOrDefault();
                if (attr == null) return;
                var app = new AppBuilder();
                object startup = Activator.CreateInstance(attr.StartupType);
                attr.StartupType.GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(startup, new object[] { app });
                App = app;
            }
        }

        static IEnumerable<Microsoft.Owin.OwinStartupAttribute> Startups(Assembly a)
        {
            try { return a.GetCustomAttributes(typeof(Microsoft.Owin.OwinStartupAttribute), false).Cast<Microsoft.Owin.OwinStartupAttribute>(); }
            catch (Exception) { return Enumerable.Empty<Microsoft.Owin.OwinStartupAttribute>(); } // an assembly whose attributes can't load
        }

        public void Dispose() { }
    }
}
