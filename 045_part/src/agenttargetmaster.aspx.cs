/*
 * Web page where a logged-in agent records one sales target per day. Page_Load needs the agent
 * name held in session state and sends visitors without one to the login page. It counts existing
 * target rows for that agent and today's date, and sends the agent on to the console once a row
 * exists. The submit handler stores a positive amount under today's date and then redirects to the
 * console.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class AgentTargetMaster : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	protected global::System.Web.UI.WebControls.Label Label1;

	protected global::System.Web.UI.WebControls.Label lblAgentName;

	protected global::System.Web.UI.WebControls.Label Label2;

	protected global::System.Web.UI.WebControls.Label lblDate;

	protected global::System.Web.UI.WebControls.Label Label3;

	protected global::System.Web.UI.WebControls.TextBox txtTarget_Amount;

	protected global::System.Web.UI.WebControls.Button btnSubmit;

	protected global::System.Web.UI.WebControls.Label lblMessage;

	protected global::System.Web.UI.HtmlControls.HtmlForm form1;

	protected new global::System.Web.Profile.DefaultProfile Profile {
		get {
			return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
		}
	}

	protected global::ASP.global_asax ApplicationInstance {
		get {
			return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
		}
	}

	private FunciotnClass FunciotnClassObj = new FunciotnClass();

	protected void Page_Load(object sender, EventArgs e)
	{
		// Hidden on every request, so a message shows only on the postback that set it.
		lblMessage.Visible = false;
		if ((Session["Agent_Name"] != null))
		{
			lblAgentName.Text = Session["Agent_Name"].ToString();
			lblDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
			// SQL Server style 103 renders Target_Date as dd/mm/yyyy, the same text as lblDate, so
			// the string comparison matches on the calendar day only. Quotes are doubled so that
			// an apostrophe in a name stays inside its literal.
			int Cnt = FunciotnClassObj.ExecuteScalar("SELECT COUNT(Agent_Name) FROM Agent_Target_Master WHERE Convert(Varchar,Target_Date,103) = '" + lblDate.Text.Replace("'", "''") + "' AND Agent_Name = '" + lblAgentName.Text.Replace("'", "''") + "'");
			if (Cnt > 0)
			{
				Response.Redirect("AgentConsole.aspx");
			}
		}
		else
		{
			Response.Redirect("Login.aspx");
		}
	}
	protected void btnSubmit_Click(object sender, EventArgs e)
	{
		try
		{
			// Zero or negative parsed amounts fall through to the message below, and nothing is
			// inserted.
			if (FunciotnClassObj.StringToDecimal(txtTarget_Amount.Text) > 0)
			{
				FunciotnClassObj.ExecuteCommand("INSERT INTO Agent_Target_Master(Agent_Name,Target_Date,Target_Amount) Values('" + lblAgentName.Text.Replace("'", "''") + "','" + DateTime.Now.ToString("MM/dd/yyyy") + "','" + FunciotnClassObj.StringToDecimal(txtTarget_Amount.Text) + "')");
				Response.Redirect("AgentConsole.aspx");
			}
			else
			{
				lblMessage.Text = "Invalid Target Value.Please provide a valid value for target.";
				lblMessage.Visible = true;
				txtTarget_Amount.Focus();
			}
		}
		catch (Exception ex)
		{
			lblMessage.Text = "Error : " + ex.Message;
			lblMessage.Visible = true;
		}
	}
}
