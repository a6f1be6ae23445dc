/*
 * Builds an agent status footer. On first load it fills labels for login, extension, campaign,
 * terminal and today's state totals, and each timer tick refreshes them while stamping Last_Time
 * on the agent's extension row. Both paths read Admin_Extention_Master by the Extention_No kept in
 * session. A missing Agent_Name in session releases that row and redirects, and an ADMINLOGOUT
 * state or blank agent on the row calls Log_Out.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ED_DataAccess.ED_SQL_Database;

public partial class footer1 : MyDataPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
		// With no agent in session, release the extension row that matches this client address and
		// extension, then leave. Passing false to Redirect lets the request finish normally, so
		// the return is what stops the rest of the load.
		if (Session["Agent_Name"] == null)
		{
			FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL WHERE Computer_Name = '" + SqlText(Request.ServerVariables["remote_addr"].ToString()) + "' AND Extention_No ='" + SqlText(Convert.ToString(Session["Extention_No"])) + "'");
			Response.Redirect("LoginMessage.aspx", false);
			return;
		}

		if (!IsPostBack)
		{
			btnTime.Text = DateTime.Now.ToString("hh : mm : ss");
			lblLoinId.Text = "<b>LoginId: </b>" + Convert.ToString(Session["Agent_Name"]);
			// The extension label shows Login when PBX_Login is 1 and Logout for any other value.
			lblExtentionNo.Text = "<b>Ext.No.: </b>" + Convert.ToString(Session["Extention_No"]) + "(" + FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'") + ")";
			lblCampaign.Text = "<b>Campaign: </b>" + Convert.ToString(Session["CampaignName"]);
			lblTerminal.Text = "<b>Terminal: </b>" + Convert.ToString(Session["ComputerName"]);
			BindState();
		}
	}
	protected void Timer1_Tick(object sender, EventArgs e)
	{
		if (Session["Extention_No"] != null)
		{
			// One batch runs both statements: the SELECT result fills dt, and the UPDATE sets
			// Last_Time for this agent and extension as a heartbeat.
			System.Data.DataTable dt = FunctionClassObj.GetData("SELECT Agent_Name,CRM_State," +
			                                                    "CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END LInOut FROM Admin_Extention_Master" +
			                                                    " WHERE Extention_No = '" + SqlText(Convert.ToString(Session["Extention_No"])) + "'; UPDATE Admin_Extention_Master SET Last_Time = GETDATE() " +
			                                                    " WHERE Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "' AND Extention_No = '" + SqlText(Convert.ToString(Session["Extention_No"])) + "'");

			if (dt.Rows.Count > 0)
			{
				// ToUpper makes the state test case-insensitive. The labels below are still
				// refreshed after Log_Out runs.
				if (dt.Rows[0]["CRM_State"].ToString().ToUpper() == "ADMINLOGOUT" || string.IsNullOrEmpty(dt.Rows[0]["Agent_Name"].ToString()))
				{
					Log_Out();
				}
				btnTime.Text = DateTime.Now.ToString("hh : mm : ss");
				lblExtentionNo.Text = "<b>Ext.No.: </b>" + Convert.ToString(Session["Extention_No"]) + "(" + dt.Rows[0]["LInOut"].ToString() + ")";
				BindState();
			}
		}
	}
	public void Log_Out()
	{
		UpdateCRMState("Logout");
		Session["Agent_Name"] = null;
		// Clears the row only where both the client address and the extension match.
		FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL," +
		                                "Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL WHERE Computer_Name = '" + SqlText(Request.ServerVariables["remote_addr"].ToString()) + "' AND "+
		                                "Extention_No ='" + SqlText(Convert.ToString(Session["Extention_No"])) + "'");
	}
	public void BindState()
	{
		// Totals seconds for rows logged from today's midnight onward. For example, a BREAK row
		// from 10:00:00 to 10:15:00 adds 900 to both BreakDuration and Duration. ISNULL turns the
		// no-rows case into 0.
		System.Data.DataTable dt = FunctionClassObj.GetData(@"
				SELECT ISNULL(SUM(CASE WHEN State='BREAK' THEN DATEDIFF(Second,Log_Date,End_Time) ELSE 0 END),0) BreakDuration,
				ISNULL(SUM(CASE WHEN State='WrapUp' THEN DATEDIFF(Second,Log_Date,End_Time) ELSE 0 END),0) WrapUpDuration,
				ISNULL(SUM(DATEDIFF(Second,Log_Date,End_Time)),0) Duration
				FROM AMS_Log WHERE Log_Date >= Convert(VARCHAR, GETDATE(),111) AND Agent_Name='" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'");


		if (dt.Rows.Count > 0)
		{
			lblBreakTime.Text = "<b>Break Hrs: </b>" + FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(dt.Rows[0]["BreakDuration"].ToString()));
			lblLoginTime.Text = "<b>Login Hrs: </b>" + FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(dt.Rows[0]["Duration"].ToString()));
			lblwrap.Text = "<b>Wrap Hrs: </b>" + FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(dt.Rows[0]["WrapUpDuration"].ToString()));
		}
	}
	private static string SqlText(string value)
	{
		// Doubles every single quote so the value stays inside its quoted SQL literal; null is
		// returned as null.
		return value == null ? null : value.Replace("'", "''");
	}
}
