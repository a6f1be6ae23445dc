/*
 * Creates the application class through one private static method that returns each new instance
 * typed as a plain object.
 */
namespace __ASP
{
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.Compilation;
    using System.Web.UI;

    internal class FastObjectFactory_app_global_asax
    {
        /// <summary>
        /// A private constructor means no code outside this class can create an instance of it.
        /// </summary>
        private FastObjectFactory_app_global_asax()
        {
        }

        private static Object Create_ASP_global_asax()
        {
            return new ASP.global_asax();
        }
    }
}
