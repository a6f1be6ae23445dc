/*
 * Shows the agents who are logged in, grouped by process, colours each row by call state, and lets
 * the signed-in user log agents out or pause them. With a campaign in session, each load builds a
 * stored-procedure call from the campaign, the user, an optional sort column and the caller's
 * extension. BindDataGrid runs that call and keeps the result in dtTemp, which RowDataBound reads
 * to colour rows and number them within each process. Sorting only stores the column in ViewState
 * for the next load to use. The logout and pause handlers take the agent from the clicked row or
 * from hidden fields, write the change through FunctionClassObj and log it through objMyDataPage.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Data.SqlClient;
using System.Data;

public partial class Admin_AgentStatusProcessWise : System.Web.UI.Page {
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the rows just bound to GVAgent. RowDataBound indexes it by e.Row.RowIndex, so it must
    /// be the same table, in the same order, as the grid's data source.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtAgent = new DataTable();
    /// <summary>
    /// Read when the page instance is created; ToString on a missing key throws before any handler
    /// runs.
    /// </summary>
    string IsAgentAutoLogOut = ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString();
    GetIPAddress GetIPAddress_Obj = new GetIPAddress();
    MyDataPage objMyDataPage = new MyDataPage();
    /// <summary>
    /// Doubles each single quote so the value can sit between quotes in a SQL literal, e.g. O'Neil
    /// becomes O''Neil. Null is returned as null.
    /// </summary>
    private static string SqlEscape(string value) {
        return value == null ? null : value.Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e) {
        // The grouping helper is registered on every load, before BindDataGrid, so group header
        // rows are produced for each Process_Name run and styled by helper_GroupHeader.
        GridViewHelper helper = new GridViewHelper(this.GVAgent);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);
        // The popup stays visible while the timer is off; btnOK_Click turns the timer on and hides
        // it.
        if (!Timer1.Enabled)
            ModalPopupExtender1.Show();
        else
            ModalPopupExtender1.Hide();
        if (Session["CampaignId"] != null) {
            if (!IsPostBack) {
                FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");
                // Finds the extension mapped to the client's remote address, trying
                // Admin_Extention_Master first and Computer_Master if the result is empty. ipExtn
                // is a page field read through Value, so the first-load result is reused on
                // postbacks.
                ipExtn.Value = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + SqlEscape(Request.ServerVariables["remote_addr"].ToString()) + "'");
                if (ipExtn.Value == "") {
                    ipExtn.Value = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + SqlEscape(Request.ServerVariables["remote_addr"].ToString()) + "'");
                }
                // Column 18 is enabled and ticked only when the user's Can_Log_Out_Agent converts
                // to true, so the column is hidden for other users.
                GridViewColumns.Items[18].Enabled = GridViewColumns.Items[18].Selected = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Can_Log_Out_Agent FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'"));
            }
            // With campaign 5, user 12, no sort and extension 201 this yields
            // sp_GetAgentStatusProcessWise '5',12,'','201'. A stored sort column fills the third
            // argument.
            if (ViewState["OrderBy"] == null) {
                sqlQuery.Value = "sp_GetAgentStatusProcessWise '" + Convert.ToString(Session["CampaignId"]) + "'," + Session["UserId"].ToString() + ",'','" + SqlEscape(ipExtn.Value) + "'";
            } else {
                sqlQuery.Value = "sp_GetAgentStatusProcessWise '" + Convert.ToString(Session["CampaignId"]) + "'," + Session["UserId"].ToString() + ",'" + SqlEscape(Convert.ToString(ViewState["OrderBy"])) + "','" + SqlEscape(ipExtn.Value) + "'";
            }
            // Binding runs on every load, postbacks included. Page_Load runs before the Sorting
            // event, so a new sort takes effect on the request after the click.
            BindDataGrid(sqlQuery.Value);
        } else {
            // Without a campaign in session the browser window closes itself and no grid is bound.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }
        if (Request.QueryString["Process"] != null)
            Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Agent Status";
    }
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row) {
        if (groupName == "Process_Name") {
            // Gives only Process_Name group headers this styling; other groups keep the grid's
            // default look.
            row.BackColor = Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text;
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e) {
        // Clears the agent name and EMR_CHECK on extensions whose CRM_State is AdminLogout, the
        // state the logout handlers pass to UpdateCRMState.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,EMR_CHECK=NULL WHERE Agent_Name IS NOT NULL AND CRM_State = 'AdminLogout'");
    }
    /// <summary>
    /// Running serial number within the current process group, carried from one RowDataBound call
    /// to the next during a single bind.
    /// </summary>
    int count = 0;
    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.DataRow))
        {
            // State is compared upper-cased. States other than the five listed keep the default
            // row colour.
            if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString().ToUpper() == "IDLE")
                e.Row.BackColor = System.Drawing.Color.PaleGreen;
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString().ToUpper() == "RINGING")
                e.Row.BackColor = System.Drawing.Color.OrangeRed;
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString().ToUpper() == "INCOMING")
                e.Row.BackColor = System.Drawing.Color.Wheat;
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString().ToUpper() == "OUTGOING")
                e.Row.BackColor = System.Drawing.Color.Goldenrod;
            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString().ToUpper() == "MANUAL")
                e.Row.BackColor = System.Drawing.Color.Crimson;


            Label lblXlite = (Label)e.Row.Cells[2].FindControl("lblXlite");
            Label lblDND = (Label)e.Row.FindControl("lblDND");
            if (lblXlite != null)
            {
                // The xlite and DND columns hold colour names that are applied to the labels'
                // text. Cell 2 is set to white so the text stays readable on the state colour.
                lblXlite.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["xlite"].ToString());
                e.Row.Cells[2].BackColor = System.Drawing.Color.White;
            }
            if (lblDND != null)
            {
                lblDND.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["DND"].ToString());
                e.Row.Cells[2].BackColor = System.Drawing.Color.White;
            }

            Label lblSrNo = (Label)e.Row.Cells[1].FindControl("Label1");
            // Numbering restarts whenever Process_Name differs from the previous row. For rows A,
            // A, B the labels read 1, 2, 1.
            if (e.Row.RowIndex == 0) 
            {
                lblSrNo.Text = Convert.ToString(count + 1);
                count = 1;
            } 
            else 
            {
                if ((dtTemp.Rows[e.Row.RowIndex]["Process_Name"].ToString() == dtTemp.Rows[e.Row.RowIndex - 1]["Process_Name"].ToString())) {
                    lblSrNo.Text = Convert.ToString(count + 1);
                    count = count + 1;
                } 
                else {
                    count = 0;
                    lblSrNo.Text = Convert.ToString(count + 1);
                    count = 1;
                }
            }
            // Only the exact texts "ON" and "Off" change colour; any other value leaves the label
            // as it is.
            Label lblManualOn = (Label)e.Row.Cells[15].FindControl("lblManualOn");
            if (lblManualOn != null && lblManualOn.Text == "ON")
            {
                lblManualOn.ForeColor = System.Drawing.Color.Green;
                e.Row.Cells[16].BackColor = System.Drawing.Color.White;
            }
            else if (lblManualOn != null && lblManualOn.Text == "Off")
            {
                lblManualOn.ForeColor = System.Drawing.Color.Red;
                e.Row.Cells[16].BackColor = System.Drawing.Color.White;
            }
        }
    }
    /// <summary>
    /// Each cell's visibility follows the checkbox item at the same index. This runs for every row
    /// type, so header and data cells hide together.
    /// </summary>
    protected void GVAgent_RowCreated(object sender, GridViewRowEventArgs e) {
        for (int i = 0; i < GridViewColumns.Items.Count; i++) {
            if (GridViewColumns.Items[i].Selected == true) {
                e.Row.Cells[i].Visible = true;
            } else {
                e.Row.Cells[i].Visible = false;
            }
        }
    }
    /// <summary>
    /// Sums column 1 across all rows and turns each row's share into degrees. For counts 3 and 1
    /// the total is 4, the sweeps are 270 and 90, and the start angles in prctgmoved are 0 and 270.
    /// </summary>
    public void drawPieChart(DataTable dtTable) {
        int total = 0;
        int rcnt = 0;
        for (rcnt = 0; rcnt <= dtTable.Rows.Count - 1; rcnt++) {
            total += FunctionClassObj.StringToInt(dtTable.Rows[rcnt][1].ToString());
        }
        float[] prctg = new float[rcnt];
        // Has one slot more than the row count because each entry i+1 holds the end angle of slice
        // i.
        float[] prctgmoved = new float[rcnt + 1];
        string[] State = new string[rcnt];
        prctgmoved[0] = 0.0f;
        int i;
        float pcnt;
        for (i = 0; i < dtTable.Rows.Count; i++)
        {
            pcnt = (float)(FunctionClassObj.StringToDecimal(dtTable.Rows[i][1].ToString()) / total * 360);
            prctg[i] = pcnt;
            prctgmoved[i + 1] = prctgmoved[i] + pcnt;
            State[i] = dtTable.Rows[i]["State"].ToString();
        }
        Bitmap objbitmap = new Bitmap(250, 180);
        Graphics objgraphics = Graphics.FromImage(objbitmap);
        objgraphics.Clear(Color.White);

        Pen pn = new Pen(Color.Yellow, 0.0f);
        Rectangle rec = new Rectangle(0, 0, 180, 180);
        objgraphics.DrawEllipse(pn, rec);
        Brush brh = new SolidBrush(Color.Red);
        FontFamily fntfmly = new FontFamily(GenericFontFamilies.Serif);
        Font fnt = new Font(fntfmly, 7);
        SolidBrush blue = new SolidBrush(Color.Blue);
        // Legend squares and labels start at y=20, 30 pixels apart, to the right of the 180-pixel
        // circle.
        int x = 20;
        for (int ll = 0; ll < rcnt; ll++) {

            // Chart states are matched exactly, with "RING" rather than "RINGING". Any unmatched
            // state is drawn in Crimson.
            if (State[ll].ToString() == "IDLE")
                brh = new SolidBrush(Color.ForestGreen);
            else if (State[ll].ToString() == "RING")
                brh = new SolidBrush(Color.OrangeRed);
            else if (State[ll].ToString() == "INCOMING")
                brh = new SolidBrush(Color.Wheat);
            else if (State[ll].ToString() == "OUTGOING")
                brh = new SolidBrush(Color.Goldenrod);
            else
                brh = new SolidBrush(Color.Crimson);
            objgraphics.FillPie(brh, rec, prctgmoved[ll], prctg[ll]);
            objgraphics.FillRectangle(brh, 200, x, 10, 10);
            objgraphics.DrawString(State[ll].ToString(), fnt, blue, 220, x);
            x += 30;
        }
        // Writes z.gif next to the page through Server.MapPath, replacing the previous chart each
        // time.
        objbitmap.Save(Server.MapPath("z.gif"), System.Drawing.Imaging.ImageFormat.Gif);
        objbitmap.Dispose();
        objgraphics.Dispose();
    }
    /// <summary>
    /// An empty tooltip means the agent name comes from the agentname hidden field; otherwise it
    /// comes from the row's Label2. Any exception ends the handler without a message.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e) {
        try {
            Button btnLogout = (Button)(sender);
            GridViewRow row = (GridViewRow)btnLogout.NamingContainer;
            string Agent_Name = "";
            if (btnLogout.ToolTip == "")
            {
                Agent_Name = agentname.Value.Trim();
            }
            else
            {
                Agent_Name = ((Label)row.Cells[2].FindControl("Label2")).Text.ToString();
            }
            DataTable Values = FunctionClassObj.GetData("select AE.Extention_No,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No \r\n                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id\r\n                    where Agent_Name ='" + SqlEscape(Agent_Name) + "'");
            // Only the first joined row supplies the extension, campaign and process passed to
            // UpdateCRMState.
            if (Values.Rows.Count > 0)
            {
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + Values.Rows[0]["Extention_No"].ToString() + "','','','" + SqlEscape(Agent_Name) + "','" + Values.Rows[0]["Campaign_Id"].ToString() + "','" + Values.Rows[0]["Process_Id"].ToString() + "','',0");
                objMyDataPage.AddUserLog("Log Out Agent : " + (Agent_Name));
            }
            
        } catch {

        }
    }


    /// <summary>
    /// Stores the sort column without rebinding. Extention_No is prefixed with the table name
    /// Extention_ACD before it is passed to the procedure.
    /// </summary>
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e) {
            if (e.SortExpression != "Extention_No") {
                ViewState["OrderBy"] = e.SortExpression;
            }
           else
                ViewState["OrderBy"] = "Extention_ACD." + e.SortExpression;
    }
    /// <summary>
    /// On an empty result a blank row is added so the header still renders. Its cells are then
    /// merged into one spanning cell that shows the message. RowDataBound still runs for that row
    /// and labels it 1.
    /// </summary>
    public void BindDataGrid(string sqlString) {
        dtTemp = FunctionClassObj.GetData(sqlString);
        if (dtTemp.Rows.Count > 0) {
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
        } else {
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
            int columncount = GVAgent.Rows[0].Cells.Count;
            GVAgent.Rows[0].Cells.Clear();
            GVAgent.Rows[0].Cells.Add(new TableCell());
            GVAgent.Rows[0].Cells[0].ColumnSpan = columncount;
            GVAgent.Rows[0].Cells[0].Text = "Currently No Logged in Agents found.";
        }
    }
    protected void btnLogoutAll_Click(object sender, EventArgs e) {
        // A team leader, meaning the flag is 1, logs out only the agents assigned to them in
        // Admin_Agent_Master. Anyone else logs out every agent that has a name.
        int isTeamLeader = FunctionClassObj.ExecuteScalar("SELECT ISNULL(IsTeamLeader,0) FROM User_Master WHERE User_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString()));
        DataTable dtLogoutAgents=new DataTable();
        if (isTeamLeader == 1)
        {
            dtLogoutAgents = FunctionClassObj.GetData("select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No \r\n                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id\r\n                    where Agent_Name IN(SELECT Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + ")");
        }
        else
        {
            dtLogoutAgents = FunctionClassObj.GetData("select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No \r\n                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id\r\n                    where Agent_Name IS NOT NULL");
        }
        // The join gives one row per extension and campaign mapping, so an agent with several
        // mappings gets one UpdateCRMState call for each.
        for (int i = 0; dtLogoutAgents.Rows.Count > i; i++)
        {
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + dtLogoutAgents.Rows[i]["Extention_No"].ToString() + "','','','" + SqlEscape(dtLogoutAgents.Rows[i]["Agent_name"].ToString()) + "','" + dtLogoutAgents.Rows[i]["Campaign_Id"].ToString() + "','" + dtLogoutAgents.Rows[i]["Process_Id"].ToString() + "','',0");

        }
                // Writes one log entry for the whole batch and strips quotes from the campaign ids
                // shown in it.
                objMyDataPage.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + Convert.ToString(Session["CampaignId"]).Replace("'", ""));
       
    }

    protected void btnOK_Click(object sender, EventArgs e) {
        Timer1.Enabled = true;
        ModalPopupExtender1.Hide();
    }
    /// <summary>
    /// An empty button text means the hidden fields btnPausetext and agentname decide the action.
    /// In that case the SQL after "--" is a comment, so only the agent name is matched. Otherwise
    /// the button's own P or U text decides, the row's name and extension are matched, and the text
    /// is then flipped.
    /// </summary>
    protected void btnPause_Click(object sender, EventArgs e) {
        try {
            Button btnPause = (Button)(sender);
            GridViewRow row = (GridViewRow)btnPause.NamingContainer;
            if (btnPause.Text == "") {
                if (btnPausetext.Value.Trim() == "P") {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + SqlEscape(agentname.Value.Trim()) + "' --AND Extention_No = '" + SqlEscape(((Label)row.Cells[3].FindControl("Label3")).Text.ToString()) + "'");
                    objMyDataPage.AddUserLog("Agent : " + ((Label)row.Cells[2].FindControl("Label2")).Text.ToString() + " Pause");
                    btnPause.Text = "U";
                } else {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + SqlEscape(agentname.Value.Trim()) + "' --AND Extention_No = '" + SqlEscape(((Label)row.Cells[3].FindControl("Label3")).Text.ToString()) + "'");
                    objMyDataPage.AddUserLog("Agent : " + agentname.Value.Trim() + " Un Pause");
                    btnPause.Text = "P";
                }
            } else {
                if (btnPause.Text == "P") {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + SqlEscape(((Label)row.Cells[2].FindControl("Label2")).Text.ToString()) + "' AND Extention_No = '" + SqlEscape(((Label)row.Cells[3].FindControl("Label3")).Text.ToString()) + "'");
                    objMyDataPage.AddUserLog("Agent : " + ((Label)row.Cells[2].FindControl("Label2")).Text.ToString() + " Pause");
                    btnPause.Text = "U";
                } else {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + SqlEscape(((Label)row.Cells[2].FindControl("Label2")).Text.ToString()) + "' AND Extention_No = '" + SqlEscape(((Label)row.Cells[3].FindControl("Label3")).Text.ToString()) + "'");
                    objMyDataPage.AddUserLog("Agent : " + ((Label)row.Cells[2].FindControl("Label2")).Text.ToString() + " Un Pause");
                    btnPause.Text = "P";
                }
            }
        } catch {
        }
    }
    protected void btnPauseAll_Click(object sender, EventArgs e){
                // Pauses every named agent whose Campaign_Id is in the session's campaign value,
                // which is inserted unquoted into the IN list.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + Convert.ToString(Session["CampaignId"]) + ")");
                objMyDataPage.AddUserLog("Pause All Agent");
    }
}
