/*
 * Shows a live grid of logged-in agents for the session's campaigns, grouped by process, and lets
 * a supervisor pause, unpause or log out agents. On the first request Page_Load builds the body of
 * the agent query, everything after the leading "SELECT Process_Name,", and keeps it in ViewState.
 * Every request then adds the prefix and an ORDER BY taken from ViewState["OrderBy"], which
 * GVAgent_Sorting sets, and rebinds through BindDataGrid. BindDataGrid fills dtTemp, which
 * GVAgent_RowDataBound reads by row index, using the count field for per-process numbering. The
 * logout buttons only mark rows 'AdminLogout', and Timer1_Tick then clears those agent names,
 * which drops them from the grid.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;

public partial class AgentStatus : System.Web.UI.Page
{
	private FunciotnClass FunctionClassObj = new FunciotnClass();
	private DataTable dtTemp = new DataTable();
	/// <summary>
	/// ToString is called directly on the setting, so the IsAgentAutoLogOut key must exist;
	/// Timer1_Tick compares it to "true" ignoring case.
	/// </summary>
	private string IsAgentAutoLogOut = ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString();
	
	GetIPAddress GetIPAddress_Obj = new GetIPAddress();
	MyDataPage objMyDataPage = new MyDataPage();

	/// <summary>
	/// Running serial number within the current process group, carried from one
	/// GVAgent_RowDataBound call to the next during a bind.
	/// </summary>
	private int count;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Registering Process_Name as a group makes the helper raise GroupHeader, which
		// helper_GroupHeader styles.
		GridViewHelper helper = new GridViewHelper(this.GVAgent);
		helper.RegisterGroup("Process_Name", true, true);
		helper.GroupHeader += new GroupEvent(helper_GroupHeader);

		// The popup stays up while the timer is off; btnOK_Click turns the timer on and hides it.
		if (this.Timer1.Enabled == false)
		{
			ModalPopupExtender1.Show();
		}
		else
		{
			ModalPopupExtender1.Hide();
		}		

		// CampaignId is pasted as-is inside IN(...), so it must already be a comma-separated id
		// list.
		if (Session["CampaignId"] != null)
		{

			// The query is built only on the first request, so changes to caller-id hiding, logout
			// rights or team membership show only after a fresh load.
			if (!IsPostBack)
			{
				string ipaddress = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");
				string ExtntNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Convert.ToString(Request.ServerVariables["remote_addr"]) + "'");

				// An empty result from the admin extension table means no match, so the lookup
				// falls back to Computer_Master.
				if (ExtntNo == "")
				{
					ExtntNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + Convert.ToString(Request.ServerVariables["remote_addr"]) + "'");
				}

				// Convert.ToBoolean needs Hide_Caller_Id to come back as a parsable boolean text.
				bool IsHideCallerId = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Hide_Caller_Id FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'"));
				// Item 16 is both enabled and selected only for users allowed to log agents out;
				// GVAgent_RowCreated hides cell 16 whenever it is unselected.
				GridViewColumns.Items[16].Enabled = GridViewColumns.Items[16].Selected = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Can_Log_Out_Agent FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'"));

				// For campaigns that are not Outbound and not Progressive, caller id, called
				// number and state are shown only while the extension's ACD code equals
				// ACD_Code_Ext, otherwise blank or 'Idle'. With hiding on, a non-empty number
				// becomes asterisks. Duration and LoginHrs add elapsed seconds to midnight and
				// format with style 108, so 3725 seconds shows as 01:02:05. Pause_Ext yields 'U'
				// for paused rows and 'P' otherwise, matching the button text btnPause_Click
				// checks.
				string agentQuery = "Agent_Name AgentName,TL_Name,Extention_ACD.Extention_No ExtNo,Campaign_Name Campaign,Dial_Mode DialMode,CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN " +
								(IsHideCallerId == true ? "(CASE WHEN Admin_Extention_Master.Caller_Id <>'' THEN '**********' END)" : " Admin_Extention_Master.Caller_Id ")
								+ " ELSE '' END ELSE " +
								(IsHideCallerId == true ? "(CASE WHEN Admin_Extention_Master.Caller_Id <>'' THEN '**********' END)" : " Admin_Extention_Master.Caller_Id ")
								+ " END CallerId,CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN " +
								(IsHideCallerId == true ? "(CASE WHEN Admin_Extention_Master.Called_No <>'' THEN '**********' END)" : " Admin_Extention_Master.Called_No ")
								+ " ELSE '' END ELSE " +
								(IsHideCallerId == true ? "(CASE WHEN Admin_Extention_Master.Called_No <>'' THEN '**********' END)" : " Admin_Extention_Master.Called_No ")
								+ " END CalledNo,CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN CRM_State = 'Break' THEN 'Break' ELSE CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN CASE WHEN State = 'INCOMING' Or State = 'OUTGOING' THEN State ELSE CRM_State " +
								"END ELSE " +
								"'Idle' END END ELSE CASE WHEN State = 'INCOMING' Or State = 'OUTGOING' THEN State ELSE CRM_State " +
								"END END State,CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN State ELSE 'Idle' END ELSE State END PBXState" +
								",Break_Name" +
								",CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,Getdate()),'00:00:00'),108) Duration" +
								",CASE WHEN (Computer_Name IS NULL or Computer_Name <> '') THEN 'Green' ELSE 'Red' END Xlite" +
								",Convert(CHAR(10),DateAdd(ss,DateDiff(ss,Log_In_Time,Getdate()),'00:00:00'),108) LoginHrs " +
								",CASE WHEN (Manual_On IS NULL or Manual_On = '' OR Manual_On = 0) THEN 'Off' ELSE 'ON' END Manual_On" +
								",CASE WHEN (Manual_On IS NULL or Manual_On = '' OR Manual_On = 0) THEN 'Red' ELSE 'Green' END Manual_Color" +
								",'''http://" + ipaddress + "/dial.php?command=dial&ext=" + ExtntNo + "&number=555' + Extention_ACD.Extention_No + '''' Barge_Url" +
								",'''http://" + ipaddress + "/dial.php?command=dial&ext=" + ExtntNo + "&number=556' + Extention_ACD.Extention_No + '''' Whisper_Url" +
								",'''http://" + ipaddress + "/dial.php?command=dial&ext=" + ExtntNo + "&number=557' + Extention_ACD.Extention_No + '''' Conference_Url" +
								",CONVERT(Varchar,Log_In_Time,108) LogInTime" +
								",CASE WHEN Pause_Ext=1 THEN 'U' ELSE 'P' END Pause_Ext " +
								"FROM Admin_Extention_Master LEFT JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No AND Extention_ACD.ACD_Code = ACD_Code_Ext " +
								" LEFT JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id LEFT JOIN Process ON Process.pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND Admin_Extention_Master.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";

				if (Convert.ToString(Session["IsTeamLeader"]) == "True")
				{
					// FOR XML PATH joins quoted names with leading commas, and SUBSTRING from
					// position 2 drops the first comma. For example, agents A and O'B give
					// 'A','O''B', with the inner quote doubled.
					string csvAgentNames = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',''' +  REPLACE(Agent_Name, '''', '''''') + '''' FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + " FOR XML PATH('')),2,200000) AS CSV");

					if (!string.IsNullOrEmpty(csvAgentNames))
					{
						agentQuery = agentQuery + " AND Admin_Extention_Master.Agent_Name IN(" + csvAgentNames + ")";
					}
					else
					{
						// With no agents under this team leader, this condition and the earlier
						// Agent_Name IS NOT NULL together return no rows.
						agentQuery = agentQuery + " AND Admin_Extention_Master.Agent_Name IS NULL";
					}
				}

				sqlQuery.Value = agentQuery;
				this.ViewState["AgentQuery"] = agentQuery;
			}

			string storedQuery = Convert.ToString(this.ViewState["AgentQuery"]);

			// Page_Load runs before control events, so a sort chosen in GVAgent_Sorting takes
			// effect on the following postback, such as the next timer tick.
			if (this.ViewState["OrderBy"] == null)
			{
				BindDataGrid(@"SELECT " + "Process_Name ," + storedQuery + " ORDER BY Process_Name,Campaign_Name,Admin_Extention_Master.Extention_No");
			}
			else
			{
				BindDataGrid(@"SELECT " + "Process_Name ," + storedQuery + " ORDER BY Process_Name," + Convert.ToString(this.ViewState["OrderBy"]));
			}
		}
		else
		{
			// Without a campaign in session the browser window is closed by script, and the method
			// returns before the title is set.
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
			return;
		}

		if (Request.QueryString["Process"] != null)
		{
			// The process name from the query string is HTML-encoded before going into the title.
			this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Agent Status";
		}

	}

	private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
	{
		if (groupName == "Process_Name")
		{
			row.BackColor = Color.FromArgb(65, 145, 169);
			row.Cells[0].ForeColor = Color.White;
			row.Cells[0].Font.Size = 12;
			row.Cells[0].Font.Name = "Verdana";
			row.Cells[0].Text = row.Cells[0].Text;
		}
	}

	protected void Timer1_Tick(object sender, EventArgs e)
	{
		// With auto logout on, agents whose Last_Time is more than 180 seconds old are also
		// cleared, not only rows marked 'AdminLogout'.
		if (IsAgentAutoLogOut.ToLower() == "true")
        {
			FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND (datediff(ss,Last_Time,Getdate()) > 180 OR CRM_State = 'AdminLogout')");
		}
		else
        {
			FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND CRM_State = 'AdminLogout'");
		}
	}


	/// <summary>
	/// Each grid row is matched to dtTemp by RowIndex, so the grid rows must stay in the same order
	/// as the table.
	/// </summary>
	protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
	{

		if (e.Row.RowType == DataControlRowType.DataRow)
		{
			if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Idle")
			{
				e.Row.BackColor = Color.PaleGreen;
			}
			else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Ringing")
			{
				e.Row.BackColor = Color.OrangeRed;
			}
			else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Incoming")
			{
				e.Row.BackColor = Color.Wheat;
			}
			else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Outgoing")
			{
				e.Row.BackColor = Color.Goldenrod;
			}
			else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Manual")
			{
				e.Row.BackColor = Color.Crimson;
			}
			

			Label lbl = (Label)e.Row.Cells[2].FindControl("lblXlite");

			if (lbl != null)
			{
				// The Xlite column holds the colour name 'Green' or 'Red' from the query, which
				// Color.FromName turns into the label colour.
				lbl.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["xlite"].ToString());
				e.Row.Cells[2].BackColor = Color.White;
			}

			Label lblSrNo = (Label)e.Row.Cells[1].FindControl("Label1");

			// Numbering restarts whenever Process_Name changes. For processes A, A, B the rows get
			// 1, 2, 1: row 1 prints count+1=2 and sets count to 2, and row 2 resets count to 0 and
			// prints 1.
			if (e.Row.RowIndex == 0)
			{
				lblSrNo.Text = Convert.ToString(count + 1);
				count = 1;
			}
			else
			{

				if (dtTemp.Rows[e.Row.RowIndex]["Process_Name"].ToString() == dtTemp.Rows[e.Row.RowIndex - 1]["Process_Name"].ToString())
				{
					lblSrNo.Text = Convert.ToString(count + 1);
					count = count + 1;
				}
				else
				{
					count = 0;
					lblSrNo.Text = Convert.ToString(count + 1);
					count = 1;
				}
			}


			Label lblManualOn = (Label)e.Row.Cells[15].FindControl("lblManualOn");

			// The label text is the 'ON' or 'Off' produced by the Manual_On column of the query.
			if (lblManualOn != null && lblManualOn.Text == "ON")
			{
				lblManualOn.ForeColor = System.Drawing.Color.Green;
				e.Row.Cells[15].BackColor = Color.White;
			}
			else if (lblManualOn != null && lblManualOn.Text == "Off")
			{
				lblManualOn.ForeColor = System.Drawing.Color.Red;
				e.Row.Cells[15].BackColor = Color.White;
			}
		}

	}

	/// <summary>
	/// Cell x is visible only when checkbox item x is selected. This runs for header and data rows
	/// alike, so each row needs at least as many cells as there are items.
	/// </summary>
	protected void GVAgent_RowCreated(object sender, GridViewRowEventArgs e)
	{
		for (int x = 0; x < GridViewColumns.Items.Count; x++)
		{
			if (GridViewColumns.Items[x].Selected == true)
			{
				e.Row.Cells[x].Visible = true;
			}
			else
			{
				e.Row.Cells[x].Visible = false;
			}
		}
	}

	/// <summary>
	/// Column 1 of each row holds a count and "State" holds its name. Each slice is count/total*360
	/// degrees, so counts 1 and 3 give 90 and 270, with start points 0, 90 and 360.
	/// </summary>
	public void drawPieChart(DataTable dtTable)
	{
		int total = 0;
		int index = 0;
		index = 0;
		while (index < dtTable.Rows.Count)
		{
			total = total + FunctionClassObj.StringToInt(dtTable.Rows[index][1].ToString());
			index = index + 1;
		}
		float[] deGrees = new float[index];
		float[] startPt = new float[index + 1];
		string[] states = new string[index];

		startPt[0] = 0;
		int i;
		for (i = 0; i < dtTable.Rows.Count; i++)
		{
			float degree = (float)(((FunctionClassObj.StringToDecimal(dtTable.Rows[i][1].ToString())) / total) * 360);
			deGrees[i] = degree;
			startPt[i + 1] = startPt[i] + degree;
			states[i] = dtTable.Rows[i]["State"].ToString();
		}

		Bitmap flag = new Bitmap(250, 180);
		Graphics flagGraphics = Graphics.FromImage(flag);
		flagGraphics.Clear(Color.White);
		Pen redPen = new Pen(Color.Yellow, 0);
		Rectangle rec = new Rectangle(0, 0, 180, 180);
		flagGraphics.DrawEllipse(redPen, rec);
		Brush dfd = new SolidBrush(Color.Red);
		FontFamily ff1 = new FontFamily(System.Drawing.Text.GenericFontFamilies.Serif);
		Font b = new Font(ff1, 7);
		SolidBrush sb = new SolidBrush(Color.Blue);
		int yAxix = 20;

		// Brush colours are keyed on upper-case state names, and any other state is filled
		// Crimson; legend squares go at x=200, every 30 pixels down from y=20.
		for (int j = 0; j < index; j++)
		{
			if (states[j].ToString() == "IDLE")
			{
				dfd = new SolidBrush(Color.ForestGreen);
			}
			else if (states[j].ToString() == "RING")
			{
				dfd = new SolidBrush(Color.OrangeRed);
			}
			else if (states[j].ToString() == "INCOMING")
			{
				dfd = new SolidBrush(Color.Wheat);
			}
			else if (states[j].ToString() == "OUTGOING")
			{
				dfd = new SolidBrush(Color.Goldenrod);
			}
			else
			{
				dfd = new SolidBrush(Color.Crimson);
			}
			flagGraphics.FillPie(dfd, rec, startPt[j], deGrees[j]);
			flagGraphics.FillRectangle(dfd, 200, yAxix, 10, 10);
			flagGraphics.DrawString(states[j].ToString(), b, sb, 220, yAxix);
			yAxix = yAxix + 30;
		}

		// The image is written as z.gif in the page's folder, replacing any earlier file.
		flag.Save(Server.MapPath("z.gif"), System.Drawing.Imaging.ImageFormat.Gif);
		flag.Dispose();
		flagGraphics.Dispose();
	}

	protected void btnLogout_Click(object sender, EventArgs e)
	{
		try
		{
			// The clicked button's NamingContainer is its grid row, where Label2 holds the agent
			// name and Label3 the extension. Any exception is swallowed.
			Button btnLogout = (Button)(sender);
			GridViewRow gvr = (GridViewRow)btnLogout.NamingContainer;

			FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '"
				+ ((Label)gvr.Cells[2].FindControl("Label2")).Text.ToString().Replace("'", "''")
				+ "' AND Extention_No = '" + ((Label)gvr.Cells[3].FindControl("Label3")).Text.ToString().Replace("'", "''") + "'");
		}
		catch
		{ }
	}

	protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
	{

		// Extention_No is qualified with Extention_ACD because both joined tables have that
		// column.
		if (e.SortExpression != "Extention_No")
		{
			this.ViewState["OrderBy"] = e.SortExpression;
		}
		else
		{
			this.ViewState["OrderBy"] = "Extention_ACD." + e.SortExpression;
		}
	}

	public void BindDataGrid(string sqlString)
	{
		dtTemp = FunctionClassObj.GetData(sqlString);

		if (dtTemp.Rows.Count > 0)
		{
			GVAgent.DataSource = dtTemp;
			GVAgent.DataBind();
		}
		else
		{
			// An empty result gets one blank row so the grid renders, and that row's cells are
			// then merged into a single cell spanning every column to show the message.
			dtTemp.Rows.Add(dtTemp.NewRow());
			GVAgent.DataSource = dtTemp;
			GVAgent.DataBind();


			int totalColumns = GVAgent.Rows[0].Cells.Count;
			GVAgent.Rows[0].Cells.Clear();
			GVAgent.Rows[0].Cells.Add(new TableCell());
			GVAgent.Rows[0].Cells[0].ColumnSpan = totalColumns;
			GVAgent.Rows[0].Cells[0].Text = "Currently No Logged in Agents found.";
		}
	}

	protected void btnLogoutAll_Click(object sender, EventArgs e)
	{
		// Unlike btnPauseAll_Click, this marks every logged-in agent regardless of the session's
		// campaigns.
		FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL");

	}

	protected void btnOK_Click(object sender, EventArgs e)
	{
		// Enabling the timer starts the refresh cycle; because Page_Load checks Timer1.Enabled,
		// the popup stays hidden from then on.
		Timer1.Enabled = true;
		this.ModalPopupExtender1.Hide();
	}

	protected void btnPause_Click(object sender, EventArgs e)
	{
		try
		{
			Button btnPause = (Button)(sender);
			GridViewRow gvr = (GridViewRow)btnPause.NamingContainer;
			
			// The button text flips between "P" and "U" to match the new Pause_Ext value, and each
			// change is written to the user log. Errors are swallowed.
			if (btnPause.Text == "P")
			{
				FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '"
				+ ((Label)gvr.Cells[2].FindControl("Label2")).Text.ToString().Replace("'", "''")
				+ "' AND Extention_No = '" + ((Label)gvr.Cells[3].FindControl("Label3")).Text.ToString().Replace("'", "''") + "'");
				objMyDataPage.AddUserLog("Agent : " +((Label)gvr.Cells[2].FindControl("Label2")).Text.ToString() + " Pause");
				btnPause.Text = "U";
			}
			else
			{
				FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '"
				+ ((Label)gvr.Cells[2].FindControl("Label2")).Text.ToString().Replace("'", "''")
				+ "' AND Extention_No = '" + ((Label)gvr.Cells[3].FindControl("Label3")).Text.ToString().Replace("'", "''") + "'");
				objMyDataPage.AddUserLog("Agent : " + ((Label)gvr.Cells[2].FindControl("Label2")).Text.ToString() + " Un Pause");
				btnPause.Text = "P";
			}

		}
		catch
		{ }
	}

	protected void btnPauseAll_Click(object sender, EventArgs e)
	{
		// Only agents in the session's campaigns are paused.
		FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + Convert.ToString(Session["CampaignId"]) + ")");
		this.objMyDataPage.AddUserLog("Pause All Agent");
	}
}
