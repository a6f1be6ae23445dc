/*
 * Shows an agent's old recordings in a ListView, reading the rows for the session's agent name
 * once and caching the DataTable in session under OldRec. The first page load and the Refresh
 * button both bind from that cached table when present, so the database is queried only while the
 * cache is empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;

    public class JalraBex_OldRecording : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {        
		protected Button Refresh;
		protected ListView ListView1;
		protected HtmlForm form1;
		FunciotnClass FunctionClassObj = new FunciotnClass();
        DataTable dt;
		
		protected DefaultProfile Profile
        {
            get
            {
                return ((DefaultProfile)(Context.Profile));
            }
        }
		
        protected ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds here; on postbacks, rebinding is left to Refresh_Click.
            if (!IsPostBack)
            {
                if (Session["OldRec"] != null)
                {
                    ListView1.DataSource = (DataTable)Session["OldRec"];
                    ListView1.DataBind();
                }
                else
                {
                    // Convert.ToString turns a missing Agent_Name into an empty string, and each
                    // single quote is doubled so the name stays inside the quoted SQL literal.
                    dt = FunctionClassObj.GetData("SELECT RecordingName rec_file FROM JALRABEX_AGENT_OLD_RECORDING WHERE AGENTNAME='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'");
                    Session["OldRec"] = dt;
                    ListView1.DataSource = dt;
                    ListView1.DataBind();
                }
            }
        }
        protected void Refresh_Click(object sender, EventArgs e)
        {
            // A cached table is rebound as is, so Refresh shows no rows added since the cache was
            // filled.
            if (Session["OldRec"] != null)
            {
                ListView1.DataSource = (DataTable)Session["OldRec"];
                ListView1.DataBind();
            }
            else
            {
                dt = FunctionClassObj.GetData("SELECT RecordingName FROM JALRABEX_AGENT_OLD_RECORDING WHERE AGENTNAME='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'");
                Session["OldRec"] = dt;
                ListView1.DataSource = dt;
                ListView1.DataBind();
            }
        }
    }
