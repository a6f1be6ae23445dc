using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.Compilation;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;

namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScope()]
    public class global_asax : System.Web.HttpApplication
    {
        static private bool __initialized;

        void Application_Start(Object sender, EventArgs e)
        {
            // Registered once at startup, before any page uses the EO.Web controls.
            EO.Web.Runtime.AddLicense(
            "YOUR_EO_WEB_LICENSE_KEY");
        }
        
        void Application_End(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// GetBaseException unwraps wrapper exceptions, so the innermost cause is the one kept; a
        /// later error overwrites it.
        /// </summary>
        void Application_Error(object sender, EventArgs e)
        {
            // Code that runs when an unhandled error occurs
            FunciotnClass.LastException = Server.GetLastError().GetBaseException();
        }

        /// <summary>
        /// Runs once per new session, so the stored address is the one seen on that session's first
        /// request.
        /// </summary>
        void Session_Start(object sender, EventArgs e)
        {
            // Code that runs when a new session is started

            Session["IPAddress"] = Request.ServerVariables["remote_addr"].ToString();
        }

        /// <summary>
        /// Session and SessionID are still readable here, but Request is not, so the path is built
        /// only from the session ID and MapPath.
        /// </summary>
        void Session_End(object sender, EventArgs e)
        {
            // Code that runs when a session ends. 
            // Note: The Session_End event is raised only when the sessionstate mode
            // is set to InProc in the Web.config file. If session mode is set to StateServer 
            // or SQLServer, the event is not raised.
            if (System.IO.Directory.Exists(System.Web.Hosting.HostingEnvironment.MapPath("~//temp//" + Session.SessionID.ToString())))
            {
                // The folder name is the session ID, so each session only ever removes its own
                // folder; recursive delete also removes any files left inside.
                System.IO.Directory.Delete(System.Web.Hosting.HostingEnvironment.MapPath("~//temp//" + Session.SessionID.ToString()), true);
            }
            // Checked separately from the temp folder, since a session may have created either
            // one, both or neither.
            if (System.IO.Directory.Exists(System.Web.Hosting.HostingEnvironment.MapPath("~//TempImages//" + Session.SessionID.ToString())))
            {
                System.IO.Directory.Delete(System.Web.Hosting.HostingEnvironment.MapPath("~//TempImages//" + Session.SessionID.ToString()), true);
            }
        }
        
        #region Web Form Designer generated code
        [System.Diagnostics.DebuggerNonUserCode()]
        public global_asax()
        {
            if ((global_asax.__initialized == false))
            {
                global_asax.__initialized = true;
            }
        }
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        #endregion
    }
}
