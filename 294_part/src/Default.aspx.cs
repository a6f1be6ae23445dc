using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Data.SqlTypes;
using System.Reflection.Emit;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using ASP;
using System.Linq;

public partial class DynamicAppAPI : Page, IRequiresSessionState // IRequiresSessionState allows session values to be found from within the dynamicAppAPI.
{
	protected new DefaultProfile Profile
	{
		get { return (DefaultProfile)Context.Profile; }
	}

	protected new global_asax ApplicationInstance
	{
		get { return (global_asax)Context.ApplicationInstance; }
	}
}
