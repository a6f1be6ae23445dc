/*
 * Shows a live grid of agents for the campaign held in session, grouped by process, and lets an
 * admin log out or pause them. Each request runs Page_Load, which builds a stored-procedure call,
 * keeps it in sqlQuery and calls BindDataGrid, which fills dtTemp. The GridView's row events then
 * read dtTemp by row index to color rows, open threshold popups and number rows within each
 * process group. Button handlers send direct SQL commands against the extension tables and write a
 * user log entry. A sort choice is saved in ViewState and only takes effect on the next Page_Load,
 * because the grid is already bound before the Sorting event fires.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;


public partial class AgentStatusCampaignWise : System.Web.UI.Page
{
    /// <summary>
    /// Data-access helper used for every query and command on the page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Used only to write user log entries after admin actions.
    /// </summary>
    MyDataPage objMyDataPage = new MyDataPage();
    /// <summary>
    /// Filled by BindDataGrid and read by GVAgent_RowDataBound, which indexes it with
    /// e.Row.RowIndex, so grid rows and table rows must stay in the same order.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtAgent = new DataTable();
    string IsAgentAutoLogOut = System.Configuration.ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString();
    /// <summary>
    /// Running serial number within the current process group; GVAgent_RowDataBound resets and
    /// increments it as it walks through the rows.
    /// </summary>
    int count;

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Neil becomes
    /// O''Neil; null passes through as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// URL-encodes the value and then turns apostrophes, which UrlEncode leaves as they are, into
    /// %27, so the value cannot end the single-quoted JavaScript string it is placed in; "a b'c"
    /// becomes "a+b%27c".
    /// </summary>
    private static string EscapeScriptParam(string value)
    {
        return HttpUtility.UrlEncode(value).Replace("'", "%27");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Grouping is registered on every request, before the grid is bound, so that group header
        // rows are created during BindDataGrid.
        GridViewHelper helper = new GridViewHelper(GVAgent);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);

        // The modal popup stays up until btnOK_Click enables the timer; after that, each request
        // hides it.
        if (Timer1.Enabled == false)
            ModalPopupExtender1.Show();
        else
            ModalPopupExtender1.Hide();

        if (Session["CampaignId"] != null)
        {
            if (!IsPostBack)
            {
                // The extension is resolved only on the first load, first by the client address in
                // Admin_Extention_Master, then by address or user name in Computer_Master;
                // postbacks reuse ipExtn.Value as the form sends it back.
                this.ipExtn.Value = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + EscapeSql(Request.ServerVariables["remote_addr"].ToString()) + "'");
                if (this.ipExtn.Value == "")
                    this.ipExtn.Value = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + EscapeSql(Request.ServerVariables["remote_addr"].ToString()) + "' OR Computer_Desc='" + EscapeSql(Convert.ToString(Session["UserName"])) + "'");
                lblCampaign_Id.Text = Convert.ToString(Session["CampaignId"]);
                // Column 19 is offered and shown only if the current user's Can_Log_Out_Agent flag
                // converts to true.
                GridViewColumns.Items[19].Enabled = GridViewColumns.Items[19].Selected = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Can_Log_Out_Agent FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'"));
            }

            // The procedure's arguments are campaign id, user id, sort expression (an empty
            // literal when no sort has been chosen) and the client's extension.
            if (this.ViewState["OrderBy"] == null)
                this.sqlQuery.Value = "sp_GetAgentStatusCampaignWise '" + Convert.ToString(Session["CampaignId"]) + "'," + Session["UserId"].ToString() + ",'','" + EscapeSql(ipExtn.Value) + "'";
            else
                this.sqlQuery.Value = "sp_GetAgentStatusCampaignWise '" + Convert.ToString(Session["CampaignId"]) + "'," + Session["UserId"].ToString() + ",'" + EscapeSql(Convert.ToString(this.ViewState["OrderBy"])) + "','" + EscapeSql(ipExtn.Value) + "'";
            //Bind data grid
            BindDataGrid(sqlQuery.Value);
        }
        else
        {
            // Without a campaign in session, the page closes its own browser window and stops
            // here, so no title is set.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }

        if (Request.QueryString["Process"] != null)
        {
            // The query-string value is HTML-encoded before it goes into the page title.
            Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Agent Status";
        }
    }
    /// <summary>
    /// Styles only the Process_Name group header and appends the server's current time at its right
    /// edge, using a 12-hour clock with no AM/PM marker.
    /// </summary>
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Process_Name")
        {
            row.BackColor = Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text + "<div style='float:right;margin-right:5px'>" + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "</div>";
        }
    }

    /// <summary>
    /// Clears the agent from extensions an admin has logged out. Page_Load binds the grid before
    /// this handler runs, so the cleared rows drop off only on the next refresh.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,EMR_CHECK=NULL WHERE Agent_Name IS NOT NULL AND CRM_State = 'AdminLogout'");
    }
    /// <summary>
    /// When the query returns no rows, one blank row is added so the grid still renders, and its
    /// cells are merged into a single cell that spans all columns and shows a message.
    /// </summary>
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
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
            int Count = GVAgent.Rows[0].Cells.Count;
            GVAgent.Rows[0].Cells.Clear();
            GVAgent.Rows[0].Cells.Add(new TableCell());
            GVAgent.Rows[0].Cells[0].ColumnSpan = Count;
            GVAgent.Rows[0].Cells[0].Text = "Currently No Logged in Agents found.";
        }
    }

    /// <summary>
    /// Runs once per bound row and reads the matching dtTemp row. Row 0 ends early after numbering,
    /// so the manual-on styling at the end is not applied to it.
    /// </summary>
    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //Send Threshold Messages
            if (dtTemp.Rows[e.Row.RowIndex]["Break_Threshold_Reached"].ToString().Trim() == "true")
            {
                
                // The script key and the window name both include the extension, so each extension
                // registers at most one popup of this kind per request and a repeat reuses the
                // same window. Only the agent name is encoded.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "BreakThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString(), "window.open('ThresholdMessageBox.aspx?Msg=Break Threshold Reached on Ext. No." + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + " and Agent " + EscapeScriptParam(dtTemp.Rows[e.Row.RowIndex]["AgentName"].ToString()) + "','ThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + "','height=200,width=200,resizable=yes,scrollbars=yes')", true);
            }
            // Same pattern as the break threshold, for idle time.
            if (dtTemp.Rows[e.Row.RowIndex]["Idle_Threshold_Reached"].ToString().Trim() == "true")
            {
                
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "IdleThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString(), "window.open('ThresholdMessageBox.aspx?Msg=IDLE Threshold Reached on Ext. No." + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + " and Agent " + EscapeScriptParam(dtTemp.Rows[e.Row.RowIndex]["AgentName"].ToString()) + "','IdleThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + "','height=200,width=200,resizable=yes,scrollbars=yes')", true);
            }
            // Same pattern, for incoming calls.
            if (dtTemp.Rows[e.Row.RowIndex]["Incoming_Threshold_Reached"].ToString().Trim() == "true")
            {
                
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "IncomingThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString(), "window.open('ThresholdMessageBox.aspx?Msg=Incoming Threshold Reached on Ext. No." + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + " and Agent " + EscapeScriptParam(dtTemp.Rows[e.Row.RowIndex]["AgentName"].ToString()) + "','IncomingThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + "','height=200,width=200,resizable=yes,scrollbars=yes')", true);
            }
            // Same pattern, for outgoing calls.
            if (dtTemp.Rows[e.Row.RowIndex]["Outgoing_Threshold_Reached"].ToString().Trim() == "true")
            {
                
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "OutgoingThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString(), "window.open('ThresholdMessageBox.aspx?Msg=Outgoing Threshold Reached on Ext. No." + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + " and Agent " + EscapeScriptParam(dtTemp.Rows[e.Row.RowIndex]["AgentName"].ToString()) + "','OutgoingThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + "','height=200,width=200,resizable=yes,scrollbars=yes')", true);
            }
            // Same pattern, for wrap-up.
            if (dtTemp.Rows[e.Row.RowIndex]["Wrapup_Threshold_Reached"].ToString().Trim() == "true")
            {
                
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "WrapupThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString(), "window.open('ThresholdMessageBox.aspx?Msg=Wrapup Threshold Reached on Ext. No." + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + " and Agent " + EscapeScriptParam(dtTemp.Rows[e.Row.RowIndex]["AgentName"].ToString()) + "','WrapupThresholdMessageBox" + dtTemp.Rows[e.Row.RowIndex]["ExtNo"].ToString() + "','height=200,width=200,resizable=yes,scrollbars=yes')", true);
            }
            //Set Colors To Grid Rows
            if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Idle")
            {
                // The row color follows the State column; any state not listed here keeps the
                // grid's default color.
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
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "PDIncoming" )
            {
                e.Row.BackColor = Color.LightBlue;
            }
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Outgoing")
            {
                e.Row.BackColor = Color.Goldenrod;
            }
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Manual")
            {
                e.Row.BackColor = Color.Crimson;
            }
            
            // Both label colors are taken by name from dtTemp columns; the branches run only when
            // the template label exists in that cell.
            Label lblXlite = (Label)(e.Row.Cells[2].FindControl("lblXlite"));
            Label lblDND = (Label)(e.Row.Cells[14].FindControl("lblDND"));
            if (lblXlite != null)
            {
                lblXlite.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["xlite"].ToString());
                e.Row.Cells[2].BackColor = Color.White;
            }
            if (lblDND != null)
            {
                lblDND.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["DND"].ToString());
                e.Row.Cells[2].BackColor = Color.White;
            }
            //numbering
            Label Label1 = (Label)(e.Row.Cells[1].FindControl("Label1"));
            // Numbering restarts whenever Process_Name differs from the previous row. For
            // processes A, A, B the first row shows 1 and count becomes 1, the second shows 2 and
            // count becomes 2, and the third resets count to 0 and shows 1.
            if (e.Row.RowIndex == 0)
            {
                Label1.Text = Convert.ToString(count + 1);
                count = 1;
                return;
            }
            else if (dtTemp.Rows[e.Row.RowIndex]["Process_Name"].ToString() == dtTemp.Rows[e.Row.RowIndex - 1]["Process_Name"].ToString())
            {
                Label1.Text = Convert.ToString(count + 1);
                count = count + 1;
            }
            else
            {
                count = 0;
                Label1.Text = Convert.ToString(count + 1);
                count = 1;
            }

            Label lblManualOn = (Label)(e.Row.Cells[15].FindControl("lblManualOn"));
            if (lblManualOn != null)
            {
                // The comparison is case-sensitive: "ON" is green, "Off" is red, and any other
                // text keeps its default color.
                if (lblManualOn.Text == "ON")
                {
                    lblManualOn.ForeColor = System.Drawing.Color.Green;
                    e.Row.Cells[16].BackColor = Color.White;
                }
                else if (lblManualOn.Text == "Off")
                {
                    lblManualOn.ForeColor = System.Drawing.Color.Red;
                    e.Row.Cells[16].BackColor = Color.White;
                }
            }
        }
    }
    /// <summary>
    /// Any exception is swallowed, so a failed logout leaves the page unchanged without any
    /// message.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        try
        {
            Button B = (Button)sender;
            string selectedAgent = this.agentname.Value;
            GridViewRow gvrow = (GridViewRow)B.NamingContainer;
            string agent = "";
            // A button with an empty tooltip takes the agent name from the agentname hidden field;
            // otherwise the name comes from Label2 in the button's grid row.
            if (B.ToolTip == "")
            {
                agent = this.agentname.Value.Trim();
            }
            else
            {
                agent = ((Label)(gvrow.Cells[2].FindControl("Label2"))).Text.ToString();
            }
            // Looks up the agent's extension, campaign and process through Extention_ACD; only the
            // first matching row is used below.
            DataTable dtExtenNo = FunctionClassObj.GetData("select AE.Extention_No,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No \r\n                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id\r\n                    where Agent_Name ='" + EscapeSql(agent) + "'");
            if (dtExtenNo.Rows.Count > 0)
            {
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + dtExtenNo.Rows[0]["Extention_No"].ToString() + "','','','" + EscapeSql(agent) + "','" + dtExtenNo.Rows[0]["Campaign_Id"].ToString() + "','" + dtExtenNo.Rows[0]["Process_Id"].ToString() + "','',0");
                objMyDataPage.AddUserLog("Log Out Agent : " + agent);
            }
        }
        catch
        {
        }
    }
    protected void btnPause_Click(object sender, EventArgs e)
    {
        try
        {
            Button B = (Button)sender;
            GridViewRow gvrow = (GridViewRow)B.NamingContainer;
            // Empty button text means the hidden fields drive the action: btnPausetext "P" pauses,
            // anything else unpauses. In these two statements, everything after "--" is an SQL
            // comment, so only Agent_Name filters the rows.
            if (B.Text == "")
            {
                if (this.btnPausetext.Value.Trim() == "P")
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + EscapeSql(this.agentname.Value.Trim()) + "' --AND Extention_No = '" + EscapeSql(((Label)(gvrow.Cells[3].FindControl("Label3"))).Text.ToString()) + "'");
                    objMyDataPage.AddUserLog("Agent : " + ((Label)(gvrow.Cells[2].FindControl("Label2"))).Text.ToString() + " Pause");
                    // The button text toggles between P and U so the next click does the opposite
                    // action.
                    B.Text = "U";
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + EscapeSql(this.agentname.Value.Trim()) + "' --AND Extention_No = '" + EscapeSql(((Label)(gvrow.Cells[3].FindControl("Label3"))).Text.ToString()) + "'");
                    objMyDataPage.AddUserLog("Agent : " + this.agentname.Value.Trim() + " Un Pause");
                    B.Text = "P";
                }
            }
            else if (B.Text == "P")
            {
                // Row buttons match on both the agent name and the extension taken from the row's
                // labels.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + EscapeSql(((Label)(gvrow.Cells[2].FindControl("Label2"))).Text.ToString()) + "' AND Extention_No = '" + EscapeSql(((Label)(gvrow.Cells[3].FindControl("Label3"))).Text.ToString()) + "'");
                objMyDataPage.AddUserLog("Agent : " + ((Label)(gvrow.Cells[2].FindControl("Label2"))).Text.ToString() + " Pause");
                B.Text = "U";
            }
            else
            {
                // Any button text other than empty or "P" unpauses.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + EscapeSql(((Label)(gvrow.Cells[2].FindControl("Label2"))).Text.ToString()) + "' AND Extention_No = '" + EscapeSql(((Label)(gvrow.Cells[3].FindControl("Label3"))).Text.ToString()) + "'");
                objMyDataPage.AddUserLog("Agent : " + ((Label)(gvrow.Cells[2].FindControl("Label2"))).Text.ToString() + " Un Pause");
                B.Text = "P";
            }
        }
        catch
        {
        }
    }
    protected void btnPauseAll_Click(object sender, EventArgs e)
    {
        // The campaign id text is placed directly into the IN list; only extensions with an agent
        // logged in are paused.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + this.lblCampaign_Id.Text + ")");
        objMyDataPage.AddUserLog("Pause All Agent");
    }
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Every sort expression except Extention_No is stored as it is, and Extention_No is stored
        // with the Extention_ACD prefix. The next Page_Load passes the stored value to the stored
        // procedure.
        if (e.SortExpression != "Extention_No")
            this.ViewState["OrderBy"] = e.SortExpression;
        else if (e.SortExpression == "CRM_State" || e.SortExpression == "State")
            this.ViewState["OrderBy"] = e.SortExpression + ",State_Time";
        else
            this.ViewState["OrderBy"] = "Extention_ACD." + e.SortExpression;
    }
    protected void btnLogoutAll_Click(object sender, EventArgs e)
    {
         // Team leaders log out only the agents assigned to them; any other user logs out every
         // extension with an agent, with no campaign filter.
         int isTeamLeader = FunctionClassObj.ExecuteScalar("SELECT ISNULL(IsTeamLeader,0) FROM User_Master WHERE User_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + "");
         DataTable dtExtenNo = new DataTable();
         if (isTeamLeader == 1)
         {
             dtExtenNo = FunctionClassObj.GetData("select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No \r\n                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id\r\n                    where Agent_Name IN(SELECT Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + ")");
         }
         else
         {
             dtExtenNo = FunctionClassObj.GetData("select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No \r\n                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id\r\n                    where Agent_Name IS NOT NULL");
         }
         // UpdateCRMState runs once for each joined row, so an extension joined to several
         // campaigns is sent once per campaign.
         for (int i = 0; i < dtExtenNo.Rows.Count; i++)
         {
             FunctionClassObj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + dtExtenNo.Rows[i]["Extention_No"].ToString() + "','','','" + EscapeSql(dtExtenNo.Rows[i]["Agent_name"].ToString()) + "','" + dtExtenNo.Rows[i]["Campaign_Id"].ToString() + "','" + dtExtenNo.Rows[i]["Process_Id"].ToString() + "','',0");
         }
         // One log entry is written for the whole batch, even when no rows were found.
         objMyDataPage.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + this.lblCampaign_Id.Text);
    }

    /// <summary>
    /// Runs for every row type, including header and group rows, and shows cell i only if item i in
    /// GridViewColumns is selected; each row needs at least as many cells as the list has items.
    /// </summary>
    protected void GVAgent_RowCreated(object sender, GridViewRowEventArgs e)
    {
        for (int i = 0; i < GridViewColumns.Items.Count; i++)
        {
            if (GridViewColumns.Items[i].Selected)
            {
                e.Row.Cells[i].Visible = true;
            }
            else
            {
                e.Row.Cells[i].Visible = false;
            }
        }
    }
    /// <summary>
    /// Page_Load already showed the popup in this request because the timer was off, so it is
    /// hidden here; later requests see the timer enabled and keep it hidden.
    /// </summary>
    protected void btnOK_Click(object sender, EventArgs e)
    {
        Timer1.Enabled = true;
        ModalPopupExtender1.Hide();
    }
}
