// Stand-in for the Owin assembly: IAppBuilder, the application builder that a Startup class's Configuration(IAppBuilder) receives.
using System.Collections.Generic;

namespace Owin
{
    public interface IAppBuilder
    {
        /// <summary>Settings that the host and the Map... calls share.</summary>
        IDictionary<string, object> Properties { get; }
    }
}
