/*
 * Shows a live status grid of agents on the campaigns listed in Session["CampaignId"], grouped
 * under a combined process/campaign heading, and lets the user log agents out or attach extensions
 * to and detach them from campaign ACD codes. On the first request Page_Load builds the shared
 * column-and-join body of the grid query and keeps it in ViewState and the sqlQuery field. On
 * every request Page_Load adds the Process_Name expression in front and an ORDER BY behind, taken
 * from the default or from ViewState["OrderBy"] set by GVAgent_Sorting. BindDataGrid stores its
 * result in dtTemp, which GVAgent_RowDataBound reads by row index to colour rows and number them
 * within each group. Timer1_Tick clears agents flagged for logout and refreshes the two list boxes
 * whose selections btnAdd_Click and btnRemove_Click act on.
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
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;

public partial class SuperviorMonitor : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage objMyDataPage = new MyDataPage();
    /// <summary>
    /// Holds the rows of the last BindDataGrid call; GVAgent_RowDataBound indexes it with
    /// e.Row.RowIndex, so it must be filled before the grid binds.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Read when the page object is built; ToString on a missing key throws a
    /// NullReferenceException, so the setting must exist.
    /// </summary>
    String IsAgentAutoLogOut = System.Configuration.ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The grouping helper is registered on every request, postbacks included, ahead of the
        // BindDataGrid calls below, so group header rows are produced during those binds and
        // styled by helper_GroupHeader.
        GridViewHelper helper = new GridViewHelper(this.GVAgent);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(this.helper_GroupHeader);

        // Without a campaign list in session the page closes its own browser window by client
        // script and stops before any query runs.
        if (Session["CampaignId"] != null)
        {
            if (!IsPostBack)
            {
                String ipAddress = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");
                // The extension is found by matching the client's remote address against
                // Computer_Name; it becomes the ext parameter of the three dial URLs built below.
                String ExtentionNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");

                lblCampaign_Id.Text = Convert.ToString(Session["CampaignId"]);
                // The fragment has neither SELECT nor the Process_Name column, and every caller
                // adds both plus an ORDER BY. For campaigns that are not Outbound and not
                // Progressive, caller id, called number, State and PBXState show only when the
                // extension's ACD code equals ACD_Code_Ext; otherwise they are blank or 'Idle',
                // though 'Break' is kept. Duration and LoginHrs are elapsed seconds shown as
                // hh:mm:ss by style 108; 3725 seconds gives 01:02:05.
                sqlQuery.Value = "Admin_Agent_Master.Agent_Name AgentName,Emp_Code,TL_Name,Extention_ACD.Extention_No ExtNo, Campaign_Name Campaign,Dial_Mode DialMode, CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive'  THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN Admin_Extention_Master.Caller_Id ELSE '' END  ELSE Admin_Extention_Master.Caller_Id END CallerId, CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive'  THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN Called_No ELSE '' END ELSE Called_No END CalledNo, CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN  CASE WHEN CRM_State = 'Break' THEN 'Break' ELSE CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext  THEN CRM_State ELSE 'Idle' END END  ELSE CRM_State END State, CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive'  THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN State ELSE 'Idle' END ELSE State END PBXState, Break_Name,CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,Getdate()),'00:00:00'),108) Duration, CASE WHEN (Computer_Name IS NULL or Computer_Name <> '') THEN 'Green' ELSE 'Red' END Xlite, CONVERT(char(10),DateAdd(ss,DateDiff(ss,Log_In_Time,Getdate()),'00:00:00'),108) LoginHrs, CASE WHEN (Manual_On IS NULL or Manual_On = '' OR Manual_On = 0) THEN 'Off' ELSE 'ON' END Manual_On, CASE WHEN (Manual_On IS NULL or Manual_On = '' OR Manual_On = 0) THEN 'Red' ELSE 'Green' END Manual_Color, '''" + "http://" + ipAddress + @"/dial.php?command=dial&ext=" + ExtentionNo + @"&number=555' + Extention_ACD.Extention_No + '''' Barge_Url,'''" + "http://" + ipAddress + @"/dial.php?command=dial&ext=" + ExtentionNo + @"&number=556' + Extention_ACD.Extention_No + '''' Whisper_Url,'''" + "http://" + ipAddress + @"/dial.php?command=dial&ext=" + ExtentionNo + @"&number=557' + Extention_ACD.Extention_No + '''' Conference_Url FROM Admin_Extention_Master   JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No    JOIN Admin_Agent_Master ON Admin_Agent_Master.Agent_Name = Admin_Extention_Master.Agent_Name   JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id   JOIN Process ON Process.Pid = Campaign_Master.Process_Id   WHERE Admin_Extention_Master.Agent_Name IS NOT NULL AND Extention_ACD.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";
                // Team leaders see only the agents whose Team_Leader_Id is their own user id.
                if (Convert.ToString(Session["IsTeamLeader"]) == "True")
                {
                    // Builds a comma-separated list of quoted names with embedded quotes doubled,
                    // and SUBSTRING from position 2 drops the leading comma; agents A and O'B give
                    // 'A','O''B'.
                    String TempT_Name = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',''' +  REPLACE(Agent_Name, '''', '''''') + '''' FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + " FOR XML PATH('')),2,200000) AS CSV");
                    // With no agents, the appended IS NULL test contradicts the earlier IS NOT
                    // NULL test, so the grid gets no rows and shows its empty message.
                    if (!String.IsNullOrEmpty(TempT_Name))
                    {
                        sqlQuery.Value = sqlQuery.Value + " AND Admin_Extention_Master.Agent_Name IN(" + TempT_Name + ")";
                    }
                    else
                        sqlQuery.Value = sqlQuery.Value + " AND Admin_Extention_Master.Agent_Name IS NULL";
                }
                // Postbacks restore the query from here instead of repeating the IP and extension
                // lookups and the team-leader filter.
                this.ViewState["SqlQuery"] = sqlQuery.Value;

                FunctionClassObj.BindListBox(ref LoggedIn_Agents, "SELECT DISTINCT Admin_Extention_Master.Extention_No,Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No WHERE Admin_Extention_Master.Agent_Name IS NOT NULL AND Extention_ACD.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ") ");
                // A campaign is listed when its Status is 'True' and it is either Inbound or
                // inside its start and end dates.
                FunctionClassObj.BindListBox(ref Available_Campaign, "SELECT DISTINCT ACD_Code,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound') AND Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ") ");
            }
            else
            {
                sqlQuery.Value = Convert.ToString(this.ViewState["SqlQuery"]);
            }
            // Both branches put the same composite Process_Name first, for example "Sales -
            // Spring(101)", and order by it first, so rows of one group stay together for the
            // grouping helper and the per-group numbering.
            if (this.ViewState["OrderBy"] == null)
            {
                BindDataGrid("SELECT Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Campaign_Master.Acd_Code) + ')' Process_Name," + sqlQuery.Value + " ORDER BY Process_Name,Campaign_Name,Admin_Extention_Master.Extention_No");
            }
            else
            {
                BindDataGrid("SELECT Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Campaign_Master.Acd_Code) + ')' as Process_Name," + sqlQuery.Value + " ORDER BY Process_Name," + Convert.ToString(this.ViewState["OrderBy"]));
            }
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }

        if (Request.QueryString["Process"] != null)
        {
            // The title comes from the query string and is HTML-encoded before display.
            this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Agent Status";
        }

    }

    /// <summary>
    /// Styles only the header rows of the Process_Name group; other group names are left unchanged.
    /// </summary>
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

    /// <summary>
    /// In auto-logout mode, agents whose Last_Time is more than 180 seconds old are released along
    /// with those flagged 'AdminLogout'; otherwise only flagged agents are released. A log entry is
    /// written on each auto-mode tick, whether or not any row changes.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        if (IsAgentAutoLogOut.ToLower() == "true")
        {
            objMyDataPage.AddUserLog("Agent Log Out By System");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND (datediff(ss,Last_Time,Getdate()) > 180 OR CRM_State = 'AdminLogout')");
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND CRM_State = 'AdminLogout'");
        }

        // Calls the page's own merging BindListBox, so items the user has selected and that are
        // still in the result stay selected across ticks.
        BindListBox(ref LoggedIn_Agents, "SELECT DISTINCT Admin_Extention_Master.Extention_No,Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No WHERE Admin_Extention_Master.Agent_Name IS NOT NULL AND Extention_ACD.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ") ");
        BindListBox(ref Available_Campaign, "SELECT DISTINCT ACD_Code,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound') AND Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ") ");
    }

    /// <summary>
    /// Merges the query result into the list instead of rebuilding it: "--Select--" stays at index
    /// 0, missing rows are added, and items absent from column 0 of the result are removed. Column
    /// 0 is the value and column 1 the text. Index 0 is removed unconditionally when rows exist, so
    /// the list must already hold at least one item.
    /// </summary>
    public void BindListBox(ref ListBox templist, String sql)
    {
        DataTable tempDt = FunctionClassObj.GetData(sql);
        // DataSource is assigned but DataBind is not called; the items below are maintained by
        // hand.
        templist.DataSource = tempDt;
        if (tempDt.Rows.Count > 0)
        {
            templist.Items.RemoveAt(0);
            templist.Items.Insert(0, "--Select--");
            templist.Items[0].Value = "--Select--";
            List<String> tmp = new List<String>();
            for (int j = 0; tempDt.Rows.Count > j; j++)
            {
                tmp.Add(tempDt.Rows[j][0].ToString());
                ListItem li = new ListItem();
                li.Text = tempDt.Rows[j][1].ToString();
                li.Value = tempDt.Rows[j][0].ToString();
                // ListItem equality compares both text and value, so a row whose text changed for
                // the same value is added beside the old item, and the old one is kept.
                if (!templist.Items.Contains(li))
                {
                    templist.Items.Add(li);
                }
            }
            for (int j = 0; templist.Items.Count > j; j++)
            {
                if (!tmp.Contains(templist.Items[j].Value) && templist.Items[j].Value != "--Select--")
                {
                    // Stepping j back after RemoveAt re-checks the item that moved into the freed
                    // index; removing "B" from [Select, A, B, C] makes C the next item checked at
                    // index 2.
                    templist.Items.RemoveAt(j);
                    j--;
                }
            }
        }
        else
        {
            templist.Items.Clear();
            templist.Items.Insert(0, "--Select--");
            templist.Items[0].Value = "--Select--";
        }
    }

    /// <summary>
    /// Running number within the current group, carried from one GVAgent_RowDataBound call to the
    /// next during a single bind.
    /// </summary>
    int count = 0;
    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Only these five states change the row colour; any other state, 'Break' among them,
            // keeps the grid's default style.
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

            Label lblXlite = ((Label)e.Row.Cells[2].FindControl("lblXlite"));
            if (lblXlite != null)
            {
                // Xlite holds the colour name 'Green' or 'Red' produced by the query, which
                // Color.FromName turns into the label colour.
                lblXlite.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["xlite"].ToString());
                e.Row.Cells[2].BackColor = System.Drawing.Color.White;
            }

            Label lblCount = ((Label)e.Row.Cells[1].FindControl("Label1"));
            // Numbering restarts at 1 whenever Process_Name differs from the previous data row;
            // groups A, A, B are numbered 1, 2, 1.
            if (e.Row.RowIndex == 0)
            {
                lblCount.Text = Convert.ToString(count + 1);
                count = 1;
            }
            else
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Process_Name"].ToString() == dtTemp.Rows[e.Row.RowIndex - 1]["Process_Name"].ToString())
                {
                    lblCount.Text = Convert.ToString(count + 1);
                    count = count + 1;
                }
                else
                {
                    count = 0;
                    lblCount.Text = Convert.ToString(count + 1);
                    count = 1;
                }
            }

            Label lblManualOn = ((Label)e.Row.Cells[13].FindControl("lblManualOn"));
            if (lblManualOn != null)
            {
                // The texts match the 'ON' and 'Off' values the query produces for Manual_On,
                // including their case.
                if (lblManualOn.Text == "ON")
                {
                    lblManualOn.ForeColor = System.Drawing.Color.Green;
                    e.Row.Cells[13].BackColor = System.Drawing.Color.White;
                }
                else if (lblManualOn.Text == "Off")
                {
                    lblManualOn.ForeColor = System.Drawing.Color.Red;
                    e.Row.Cells[13].BackColor = System.Drawing.Color.White;
                }
            }
        }
    }

    /// <summary>
    /// Only flags the agent of the clicked row as 'AdminLogout', using the name and extension
    /// labels; Timer1_Tick later clears Agent_Name. Any exception is swallowed by the empty catch,
    /// and the page carries on.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        try
        {
            Button btnEditPassword = (Button)sender;
            GridViewRow gvrow = (GridViewRow)btnEditPassword.NamingContainer;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + ((Label)gvrow.Cells[2].FindControl("Label2")).Text.ToString() + "' AND Extention_No = '" + ((Label)gvrow.Cells[3].FindControl("Label3")).Text.ToString() + "'");
            objMyDataPage.AddUserLog("Log Out Agent : " + ((Label)gvrow.Cells[2].FindControl("Label2")).Text.ToString());
        }
        catch { }
    }

    /// <summary>
    /// Only ViewState["OrderBy"] is stored and nothing is rebound here. The next bind, in Page_Load
    /// or after an add or remove, appends it after Process_Name. Extention_No is qualified with its
    /// table name because both joined tables have that column. The two state sorts add State_Time
    /// as a second key.
    /// </summary>
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        if (e.SortExpression != "Extention_No")
        {
            if (e.SortExpression != "CRM_State")
            {
                if (e.SortExpression != "State")
                {
                    this.ViewState["OrderBy"] = e.SortExpression;
                }
                else
                {
                    this.ViewState["OrderBy"] = e.SortExpression + ",State_Time";
                }
            }
            else
            {
                this.ViewState["OrderBy"] = e.SortExpression + ",State_Time";
            }
        }
        else
        {
            this.ViewState["OrderBy"] = "Extention_ACD." + e.SortExpression;
            return;
        }
    }

    /// <summary>
    /// For an empty result, a blank row is bound so the grid still renders its columns. That row's
    /// cells are then replaced by a single message cell spanning all of them.
    /// </summary>
    public void BindDataGrid(String sqlString)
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
            int TotalColumns = GVAgent.Rows[0].Cells.Count;
            GVAgent.Rows[0].Cells.Clear();
            GVAgent.Rows[0].Cells.Add(new TableCell());
            GVAgent.Rows[0].Cells[0].ColumnSpan = TotalColumns;
            GVAgent.Rows[0].Cells[0].Text = "Currently No Logged in Agents found.";
        }
    }

    /// <summary>
    /// Flags every logged-in agent whose Campaign_Id is in the list kept in lblCampaign_Id;
    /// Timer1_Tick releases them later.
    /// </summary>
    protected void btnLogoutAll_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + lblCampaign_Id.Text + ")");
        objMyDataPage.AddUserLog("Log Out All: AdminLogout");
    }

    protected void GVAgent_RowCreated(object sender, GridViewRowEventArgs e)
    {
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// For each selected extension and each selected ACD code, a mapping is added only if no
    /// logged-in agent is already on that extension and code. The new rows copy Campaign_Id and
    /// ACD_Code from Campaign_Master.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        String temp = "";
        foreach (ListItem item in LoggedIn_Agents.Items)
        {
            if (item.Selected)
            {
                foreach (ListItem item1 in Available_Campaign.Items)
                {
                    if (item1.Selected)
                    {
                        temp = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Extention_ACD.Extention_No = Admin_Extention_Master.Extention_No WHERE Admin_Extention_Master.Extention_No = '" + item.Value + "' AND ACD_Code = '" + item1.Value + "' AND Agent_Name IS NOT NULL");
                        if (string.IsNullOrEmpty(temp))
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code) SELECT " + item.Value + " Extention_No,Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code = '" + item1.Value + "'");
                        }
                    }
                }
            }
        }
        // Page_Load bound the grid before this handler ran, so it is bound again here to show the
        // new mappings.
        if (this.ViewState["OrderBy"] == null)
        {
            BindDataGrid("SELECT Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Campaign_Master.Acd_Code) + ')' Process_Name," + sqlQuery.Value + " ORDER BY Process_Name,Campaign_Name,Admin_Extention_Master.Extention_No");
        }
        else
        {
            BindDataGrid("SELECT Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Campaign_Master.Acd_Code) + ')' as Process_Name," + sqlQuery.Value + " ORDER BY Process_Name," + Convert.ToString(this.ViewState["OrderBy"]));
        }
    }

    /// <summary>
    /// A mapping is deleted only when the agent logged in on that extension and code matches the
    /// list item's text, ignoring case.
    /// </summary>
    protected void btnRemove_Click(object sender, EventArgs e)
    {
        String temp = "";
        foreach (ListItem item in LoggedIn_Agents.Items)
        {
            if (item.Selected)
            {
                foreach (ListItem item1 in Available_Campaign.Items)
                {
                    if (item1.Selected)
                    {
                        temp = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Extention_ACD.Extention_No = Admin_Extention_Master.Extention_No WHERE Admin_Extention_Master.Extention_No = '" + item.Value + "' AND ACD_Code = '" + item1.Value + "' AND Agent_Name IS NOT NULL");
                        if (temp.ToLower() == item.Text.ToLower())
                        {
                            FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + item.Value + "' AND ACD_Code = '" + item1.Value + "'");
                        }
                    }
                }
                // When an extension has no mappings left, its agent is flagged 'AdminLogout' and
                // the logout is logged.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Extention_ACD WHERE Extention_No = '" + item.Value + "'") == 0)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + item.Text + "' AND Extention_No = '" + item.Value + "'");
                    objMyDataPage.AddUserLog("Log Out Agent : " + item.Text);
                }
            }
        }
        // The grid is bound again for the same reason as in btnAdd_Click, so the removals show at
        // once.
        if (this.ViewState["OrderBy"] == null)
        {
            BindDataGrid("SELECT Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Campaign_Master.Acd_Code) + ')' Process_Name," + sqlQuery.Value + " ORDER BY Process_Name,Campaign_Name,Admin_Extention_Master.Extention_No");
        }
        else
        {
            BindDataGrid("SELECT Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Campaign_Master.Acd_Code) + ')' as Process_Name," + sqlQuery.Value + " ORDER BY Process_Name," + Convert.ToString(this.ViewState["OrderBy"]));
        }
    }
}
