/*
 * Runs the agent console page of a call-centre web application. OnInit and Page_Load check the
 * session on every request, refresh the header labels and rebuild the per-agent dashboard tabs. On
 * the first load they also read company, process, campaign and agent settings to hide menu items,
 * pick the dialing page, point the TMS iframe and start a softphone through an HTTP service.
 * Timer1 ticks act as a heartbeat on Admin_Extention_Master, DisplayDashBoard and getCallBack fill
 * the grids behind the tabs, and static page methods return JSON to client script. Several methods
 * share and overwrite dtTemp, so the order of calls matters.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Drawing;
using System.Data;
using System.Web.Services;
using Newtonsoft.Json;
using System.Net;

/// <summary>
/// IRequiresSessionState is a marker interface that makes ASP.NET load read/write session state for
/// the request; the static page methods below read the session through HttpContext.Current.Session.
/// </summary>
public class AgentConsole: MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlHead Head;
    /// <summary>
    /// AgentName, PID and CID are hidden fields filled in OnInit, so client script on the page can
    /// read the agent name, process id and campaign id list.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField AgentName;
    protected System.Web.UI.WebControls.HiddenField PID;
    protected System.Web.UI.WebControls.HiddenField CID;
    /// <summary>
    /// Set to "1" by AddSoftPhone once a softphone user id and password are found; otherwise it
    /// keeps its markup value.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField EnbleSoftPhone;
    protected System.Web.UI.ScriptManager ScriptManager1;
    /// <summary>
    /// Frame-like element whose src is switched between CallWaiting.aspx and the dialing page by
    /// the menu handlers and by tab changes.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl callWaiting;
    protected AjaxControlToolkit.TabPanel TabPanel7;
    protected System.Web.UI.WebControls.GridView gvDispositionCampaign;
    protected System.Web.UI.WebControls.Button btnRefreshDisp;
    protected System.Web.UI.UpdatePanel UpdatePanelDisp;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected System.Web.UI.WebControls.GridView gvDispositionToday;
    protected System.Web.UI.WebControls.Button btnRefresh;
    protected System.Web.UI.WebControls.GridView gvAgentStatus;
    protected System.Web.UI.HtmlControls.HtmlGenericControl dispGraph;
    protected System.Web.UI.HtmlControls.HtmlGenericControl AgentGraph;
    protected System.Web.UI.UpdatePanel UpdatePanelToday;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected System.Web.UI.WebControls.GridView gvMissedCall;
    protected System.Web.UI.WebControls.Button btnRefreshMiss;
    protected System.Web.UI.UpdatePanel UpdatePanelMiss;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected System.Web.UI.WebControls.TextBox Callback_Date;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected System.Web.UI.WebControls.DropDownList Callback_DateHr;
    protected System.Web.UI.WebControls.DropDownList Callback_DateMM;
    protected System.Web.UI.WebControls.TextBox Callback_DateFrom;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected System.Web.UI.WebControls.DropDownList Callback_DateFromHr;
    protected System.Web.UI.WebControls.DropDownList Callback_DateFromMm;
    protected System.Web.UI.WebControls.Button btnSubmit;
    protected System.Web.UI.WebControls.GridView gvCallBack;
    protected System.Web.UI.UpdatePanel UpdatePanelCallBack;
    protected AjaxControlToolkit.TabPanel TabPanel4;
    protected System.Web.UI.WebControls.Literal LiteralScript;
    protected AjaxControlToolkit.TabPanel TabPanel6;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Iframe1;
    protected AjaxControlToolkit.TabPanel TabPanel5;
    protected System.Web.UI.HtmlControls.HtmlGenericControl iframeTMS;
    protected AjaxControlToolkit.TabPanel TabPanel8;
    protected System.Web.UI.HtmlControls.HtmlGenericControl iframe2;
    protected AjaxControlToolkit.TabPanel TabPanel9;
    protected System.Web.UI.HtmlControls.HtmlGenericControl SpanAgentBriefing;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorBr;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtenderBr;
    protected System.Web.UI.WebControls.TextBox txtBFrom;
    protected System.Web.UI.WebControls.TextBox txtBTo;
    protected System.Web.UI.WebControls.Button BTNSEARCH;
    protected AjaxControlToolkit.CalendarExtender CalendarExtenderBRFROM;
    protected AjaxControlToolkit.CalendarExtender CalendarExtenderBRTO;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Div1;
    protected System.Web.UI.WebControls.ListView Briefing_Agent;
    protected System.Web.UI.UpdatePanel updpnlBriefing;
    protected AjaxControlToolkit.TabPanel TabPanel10;
    protected System.Web.UI.HtmlControls.HtmlGenericControl iframeChatHistory;
    protected AjaxControlToolkit.TabPanel Tabpanel11;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    /// <summary>
    /// Holds the process's Hide_Phone_No flag as text. DisplayDashBoard and getCallBack read it
    /// back with Convert.ToBoolean, so it must contain "True" or "False" (in any letter case). It
    /// is set only on the first load and keeps its value across postbacks through view state.
    /// </summary>
    protected System.Web.UI.WebControls.Label Hide_Phone_No;
    protected System.Web.UI.WebControls.Label lblMsg;
    protected System.Web.UI.WebControls.Image Company_Logo;
    protected System.Web.UI.WebControls.Label lblLoinId;
    protected System.Web.UI.WebControls.Label lblLoginTime;
    protected System.Web.UI.WebControls.Label lblExtentionNo;
    protected System.Web.UI.WebControls.Label lblBreakTime;
    protected System.Web.UI.WebControls.Label lblwrap;
    protected System.Web.UI.WebControls.Label lblExtentionStatus;
    protected System.Web.UI.WebControls.Label lblCampaign;
    protected System.Web.UI.WebControls.Label lblTerminal;
    protected System.Web.UI.UpdatePanel UpdatePanel3;
    protected System.Web.UI.WebControls.Button btnTime;
    /// <summary>
    /// Drives the periodic partial postbacks handled in Timer1_Tick; Page_Load checks __EVENTTARGET
    /// for this ID to tell those ticks apart from other requests.
    /// </summary>
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.LinkButton HyperLink2;
    protected System.Web.UI.WebControls.LinkButton lnkHome;
    protected System.Web.UI.WebControls.HyperLink HyperLink4;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ViewEmail;
    protected System.Web.UI.WebControls.HyperLink Report;
    protected System.Web.UI.HtmlControls.HtmlGenericControl calLogReport;
    protected System.Web.UI.WebControls.LinkButton HyperLink5;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Searchrecord;
    protected System.Web.UI.WebControls.HyperLink HyperLink1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl customreport;
    protected System.Web.UI.WebControls.HyperLink HyperLink3;
    protected System.Web.UI.WebControls.LinkButton Logout;
    protected System.Web.UI.WebControls.HyperLink LinkButton1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl chngpwd;
    protected System.Web.UI.HtmlControls.HtmlGenericControl softphone;
    protected System.Web.UI.HtmlControls.HtmlGenericControl softPhoneDiv;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Scratch row used by DisplayDashBoard case 2 to append the Total and Callback summary rows;
    /// the foreach loops in the tab builders declare a local dr that hides this field.
    /// </summary>
    private DataRow dr;

    /// <summary>
    /// Runs before Page_Load. Response.Redirect with true ends the response, so the three
    /// assignments below run only when both session keys are present. ASP.NET session keys ignore
    /// letter case, so "pid" and "PID" name the same entry; Session["lstCamapignId"] must also be
    /// set, or ToString throws.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        if (Session["pid"] == null || Session["Agent_Name"] == null)
        {
            Response.Redirect("Login.aspx", true);
        }
        AgentName.Value = Session["Agent_Name"].ToString();
        PID.Value = Session["PID"].ToString();
        CID.Value = Session["lstCamapignId"].ToString();
    }

    /// <summary>
    /// Every request refreshes the clock and the admin-logout check and hides the error box. Only
    /// the first GET loads settings and binds the controls, and every request except Timer1 ticks
    /// rebuilds the dashboard tabs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Session["Agent_Name"] == null)
        {
            // Log_Out redirects to Login.aspx, which ends the request, so nothing after this call
            // runs.
            Log_Out();
        }
        else
        {
            // Format gives a two-digit day, full month name, four-digit year and 12-hour time with
            // AM/PM, with spaces around the separators; Timer1_Tick writes the same format.
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            // A row for this agent and extension whose CRM_State is 'AdminLogout' ends the session
            // on the agent's next request, including a timer tick.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE CRM_State = 'AdminLogout' AND Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
            {
                Log_Out();
            }

            // The error box is cleared on each request, so a message shows only when
            // DisplayMessage is called later in the same request.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (!IsPostBack)
            {
                // The chat script is included only while the number of extensions flagged
                // Ticket_Id=1 is below the licence count. The flag is then set on this extension,
                // so each agent who gets the script takes a seat. Example: licence "5" with 4
                // flagged rows gives 4 < 5, so the script is included and the count becomes 5; the
                // next agent sees 5 < 5 as false. Application["OmniLicence"] must not be null, or
                // ToString throws.
                if (!string.IsNullOrEmpty(Application["OmniLicence"].ToString()) && FunctionClassObj.ExecuteScalar("SELECT COUNT(1) FROM Admin_Extention_Master WHERE Ticket_Id=1") < FunctionClassObj.StringToInt(Application["OmniLicence"].ToString()))
                {
                    string OmniURL = FunctionClassObj.ExecuteScalarString("SELECT agent_url FROM OMNI_Setup WHERE PID=" + Session["Pid"].ToString() + " AND CID=" + Session["CampaignId"].ToString());
                    // An empty agent_url (or no OMNI_Setup row for this process and campaign)
                    // leaves chat off and does not take a seat.
                    if (OmniURL != "") {
                        this.Page.ClientScript.RegisterClientScriptInclude("chat", OmniURL);
                        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Ticket_Id=1 WHERE Extention_No='" + Convert.ToString(Session["Extention_No"]) + "'");
                    }
                }

                // ISNULL turns a missing flag into 0, which makes Hide_Phone_No read as false
                // later.
                Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["Pid"].ToString());
                GetAMSData();
                // dtTemp now holds the Company_Setup row, and Rows[0] assumes there is one. The
                // TMS block and AddSoftPhone below read this row, so nothing between here and
                // AddSoftPhone may reassign dtTemp; DisplayDashBoard(5) is chosen partly because
                // case 5 leaves it alone.
                dtTemp = FunctionClassObj.GetData("SELECT Softphone_Url,Softphone_UserPwd,Softphone_UserId,ESP,Company_Logo,Software_BackColor,SW_Modules,TMS_IP FROM Company_Setup");
                Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
                lblLoinId.Text = Convert.ToString(Session["Agent_Name"]);
                lblExtentionNo.Text = Convert.ToString(Session["Extention_No"]);
                lblCampaign.Text = Convert.ToString(Session["CampaignName"]);
                lblTerminal.Text = Convert.ToString(Session["ComputerName"]);
                // Only the first returned row is checked: when its second column is "NEW" the
                // briefing tab label gets the "blinking" CSS class.
                DataTable dxx = FunctionClassObj.GetData("sp_Briefing 'GetBriefing','','" + Session["Agent_Name"] + "'," + "0" + "," + Session["pid"].ToString());
                if (dxx.Rows.Count > 0)
                {
                    Briefing_Agent.DataSource = dxx;
                    Briefing_Agent.DataBind();
                    if (dxx.Rows[0][1].ToString() == "NEW")
                    {
                        SpanAgentBriefing.Attributes.Add("class", "blinking");
                    }
                }
                // Each permission flag that is false hides its menu item with an inline
                // display:none style, so the element is still rendered but not shown. If the agent
                // has no row in Admin_Agent_Master, nothing is hidden.
                dtMain = FunctionClassObj.GetData("SELECT Change_Pasw,View_Report,View_Custom_Report,Answer_Email FROM Admin_Agent_Master WHERE Agent_Name='" + Session["Agent_Name"] + "'");
                if (dtMain.Rows.Count > 0)
                {
                    // Disable Change Password
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Change_Pasw"].ToString()))
                    {
                        chngpwd.Attributes.Add("style", "display:none");
                    }
                    // Disable View Search
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["View_Report"].ToString()))
                    {
                        Searchrecord.Attributes.Add("style", "display:none");
                        calLogReport.Attributes.Add("style", "display:none");
                    }
                    // Disable Custom report
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["View_Custom_Report"].ToString()))
                    {
                        customreport.Attributes.Add("style", "display:none");
                    }

                    // Disable Answer Email
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Answer_Email"].ToString()))
                    {
                        ViewEmail.Attributes.Add("style", "display:none");
                    }
                }

                // TMS Modules
                if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(dtTemp.Rows[0]["SW_Modules"].ToString())) < 2)
                {
                    iframeTMS.Attributes.Add("src", "tmsnotactive.aspx");
                }
                else
                {
                    if (dtTemp.Rows[0]["TMS_IP"].ToString() != "") 
                        iframeTMS.Attributes.Add("src", (dtTemp.Rows[0]["TMS_IP"].ToString().ToLower().Contains("http") ? dtTemp.Rows[0]["TMS_IP"] : "http://" + dtTemp.Rows[0]["TMS_IP"]) + "/Home.aspx?iframeopen=iframe&username=" + Convert.ToString(Session["Agent_Name"]));
                }

                // Case 5 loads the process's agent dashboard script into LiteralScript and does
                // not touch dtTemp.
                DisplayDashBoard(5);
                // dt holds the campaign's dial mode plus its auto-answer and DND flags, with
                // ISNULL defaulting both flags to 0. The same row is passed to AddSoftPhone, and
                // Rows[0] assumes the campaign exists.
                DataTable dt = FunctionClassObj.GetData("SELECT Dial_Mode,ISNULL(SIP_Auto_Answer,0)SIP_Auto_Answer,ISNULL(Allow_DND_On_Softphone,0)Allow_DND_On_Softphone FROM Campaign_Master WHERE Campaign_Id = '" + Session["CampaignId"].ToString() + "'");
                string DM = dt.Rows[0]["Dial_Mode"].ToString();
                // HyperLink2.ToolTip stores the target page that HyperLink2_Click later loads into
                // callWaiting. Progressive mode picks ProgressiveDialing.aspx when the process
                // keeps calling batches and MultiProcess.aspx otherwise, Preview picks
                // PreviewDialing.aspx, and any other mode disables the link.
                if (DM == "Progressive")
                {
                    HyperLink2.Enabled = true;
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(PID) FROM Process WHERE Maintain_Calling_Batch=1 AND pid='" + Session["pid"].ToString() + "'") > 0)
                        HyperLink2.ToolTip = "ProgressiveDialing.aspx";
                    else
                        HyperLink2.ToolTip = "MultiProcess.aspx";
                }
                else if (DM == "Preview")
                {
                    HyperLink2.Enabled = true;
                    HyperLink2.ToolTip = "PreviewDialing.aspx";
                }
                else
                {
                    HyperLink2.Enabled = false;
                }
                // Runs last on first load because it reads dtTemp as the Company_Setup row and dt
                // as the campaign row.
                AddSoftPhone(dt);
            }

            // __EVENTTARGET carries the UniqueID of the control that raised a postback. Timer1
            // ticks skip the rebuild. Every other request, the first GET included, recreates the
            // dashboard tabs, because tabs added in code exist only for the request that adds
            // them.
            if (Request.Params.Get("__EVENTTARGET") != "Timer1")
                AddTabbedDashboardiFrame();
        }
        // Session["CompanyName"] is read through Convert.ToString, so a missing value gives an
        // empty company name rather than an error.
        this.Title = FunctionClassObj.SoftwareVersion() + " : Agent Console : " + Convert.ToString(Session["CompanyName"]);

    }



    /// <summary>
    /// Fills the status, break, login and wrap-up labels; called on first load and again after any
    /// refresh button.
    /// </summary>
    private void GetAMSData()
    {
       // The text is 'Login' when PBX_Login is 1 and 'Logout' otherwise. Session["Extention_No"]
       // must be set, or ToString throws.
       lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        // Only today's Ams_log rows count, since style 111 gives yyyy/mm/dd and SQL turns that
        // back into midnight. Break and WrapUp sum the seconds of rows in that state. LoginTime
        // sums all rows and, when the agent still has an Admin_Extention_Master row, adds the
        // seconds since the latest End_Time. Example: a 600 s Break, a 300 s WrapUp, a 1200 s Idle
        // row and a last End_Time 120 s ago give 600, 300 and 2220 s.
        DataTable dtTime = FunctionClassObj.GetData("select ISNULL(SUM(CASE WHEN State='Break' THEN Datediff(Second,Log_Date,End_Time) ELSE 0 END),0) BreakTime,ISNULL(SUM(CASE WHEN State='WrapUp' THEN Datediff(Second,Log_Date,End_Time) ELSE 0 END),0) WrapUpTime,sum(isnull(Datediff(Second,Log_Date,End_Time),0))+CASE WHEN(SELECT 1 FROM Admin_Extention_Master WHERE AGENT_NAME = '" + Convert.ToString(Session["Agent_Name"]) + "') = 1 THEN DATEDIFF(SECOND, MAX(End_Time), GETDATE()) ELSE 0 END LoginTime  from Ams_log WHERE Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'");
        // Break and wrap-up sums go through ISNULL, so with no rows today they are 0 before
        // SecToHour formats them.
        lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(dtTime.Rows[0]["BreakTime"].ToString()));
        lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(dtTime.Rows[0]["LoginTime"].ToString()));
        lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(dtTime.Rows[0]["WrapUpTime"].ToString()));
    }

    /// <summary>
    /// Builds one tab per dashboard, each holding a table of search controls described by
    /// Dashboard_SearchFields. Control IDs come from the field names, so the validators and
    /// extenders can find their targets by ID.
    /// </summary>
    public void AddTabbedDashboard()
    {
        System.Data.DataTable dt = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Dashboard_Name) SrNo,Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master LEFT JOIN Dashboard_User ON Dashboard_User.Dashboard_Id = Dashboard_Master.Dashboard_Id");
        foreach (System.Data.DataRow dr in dt.Rows)
        {


            System.Web.UI.Control content = new System.Web.UI.Control();
            content.ID = "tabContent" + dr["Dashboard_Id"].ToString();
            content.Visible = true;
            TabPanel panel = new TabPanel();
            panel.ID = "tabPanel" + dr["Dashboard_Id"].ToString();
            panel.HeaderText = dr["Dashboard_Name"].ToString();
            panel.Visible = true;

            // The Dashboard_Id from the row is used both as the number in the queries and in the
            // control IDs, which keeps the IDs distinct per dashboard.
            int Dashboard_Id = FunctionClassObj.StringToInt(dr["Dashboard_Id"].ToString());

            // pid is the process of this dashboard; the Campaign_Name and callstatus lookups below
            // filter on it.
            int pid = FunctionClassObj.ExecuteScalar("SELECT Distinct Process_Id FROM Dashboard_Master WHERE Dashboard_Id =" + Dashboard_Id);
            dtTemp =FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id FROM Dashboard_Master WHERE Dashboard_Id =" + Dashboard_Id);
            PlaceHolder ph = new PlaceHolder();

            Table tbl = new Table();
            tbl.HorizontalAlign = HorizontalAlign.Center;
            tbl.CellPadding = 0;
            tbl.CellSpacing = 1;
            tbl.BorderWidth = 0;
            tbl.CssClass = "Mybackground";
            DataTable dt1 = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + Dashboard_Id + "'");
            // Fields are placed in windows of size 4: start and end mark the current slice of dt1
            // rows, and end is clamped to the row count. col_count is the row count divided by 3,
            // rounded up. Example: 5 fields give col_count 2, and the slices are 0–3 then 4–4.
            int size = 4;
            int start = 0;
            int end = 4;
            if (end > dt1.Rows.Count)
                end = dt1.Rows.Count;

            int col_count = dt1.Rows.Count / 3;
            if (dt1.Rows.Count % 3 != 0)
                col_count += 1;

            for (int r = 0; r < col_count; r++)
            {

                TableRow trh = new TableRow();
                TableRow tr = new TableRow();
                for (int c = start; c < end; c++)
                {

                    string Display;
                    string fieldname;
                    // With no Display_Field, the label is built from Field_Name and the ID is
                    // Field_Name itself. Otherwise the ID joins Field_Name and Display_Field.
                    // Example: Field_Name "Call_Date" with Display_Field "Next Call" gives the
                    // label from "Next Call" and the ID "Call_Date_Next_Call".
                    if (dt1.Rows[c]["Display_Field"].ToString() == "")
                    {
                        Display = FunctionClassObj.FirstLetterToUpper(dt1.Rows[c]["Field_Name"].ToString().Replace("_", " "));
                        fieldname = dt1.Rows[c]["Field_Name"].ToString();
                    }
                    else
                    {
                        Display = FunctionClassObj.FirstLetterToUpper(dt1.Rows[c]["Display_Field"].ToString().Replace("_", " "));
                        fieldname = dt1.Rows[c]["Field_Name"].ToString() + "_" + dt1.Rows[c]["Display_Field"].ToString().Replace(" ", "_");
                    }

                    // The "--Select--" placeholder stored as an operator is stripped, so an empty
                    // Condition means no default operator is preselected.
                    string Condition = dt1.Rows[c]["Default_Operator"].ToString().Replace("--Select--", "");
                    string SqlColName = dt1.Rows[c]["Field_Name"].ToString();
                    string Default_Value = dt1.Rows[c]["Default_Value"].ToString();
                    string Field_Type = dt1.Rows[c]["Field_Type"].ToString();
                    string Control_Type = dt1.Rows[c]["Control_Type"].ToString();
                    string Combo_Value = dt1.Rows[c]["Combo_Value"].ToString();
                    // Convert.ToBoolean on a DBNull value throws, so By_Other_DB must be non-null
                    // in every search field row.
                    bool By_Other_DB = Convert.ToBoolean(dt1.Rows[c]["By_Other_DB"]);
                    int FontSize = 7;
                    TableCell td1 = new TableCell();
                    td1.Text = Display + ":";
                    td1.Font.Bold = true;
                    td1.Font.Size = FontSize;
                    td1.HorizontalAlign = HorizontalAlign.Left;
                    td1.VerticalAlign = VerticalAlign.Middle;
                    trh.Cells.Add(td1);
                    TableCell td2 = new TableCell();
                    td2.HorizontalAlign = HorizontalAlign.Left;
                    td2.VerticalAlign = VerticalAlign.Top;

                    // Decimal fields get an operator list (=, <=, >=, !=) with ID "ddl"+fieldname
                    // plus From_ and To_ text boxes. Only From is prefilled with the default
                    // value.
                    if (Field_Type == "Decimal")
                    {
                        DropDownList ddlCondition = new DropDownList();
                        ddlCondition.ID = "ddl" + fieldname;
                        ddlCondition.Style["Position"] = "Static";
                        ddlCondition.BorderColor = Color.SteelBlue;
                        ddlCondition.BorderStyle = BorderStyle.None;
                        ddlCondition.BorderWidth = 1;
                        ddlCondition.Width = 40;
                        ddlCondition.Font.Size = FontSize;
                        ddlCondition.Items.Insert(0, "=");
                        ddlCondition.Items.Insert(1, "<=");
                        ddlCondition.Items.Insert(2, ">=");
                        ddlCondition.Items.Insert(3, "!=");
                        if (!string.IsNullOrEmpty(Condition))
                        {
                            FunctionClassObj.SelectValue(ref ddlCondition, Condition);
                        }
                        td2.Controls.Add(ddlCondition);
                        TextBox from = new TextBox();
                        from.ID = "From_" + fieldname;
                        from.Text = Default_Value;
                        from.BorderColor = Color.SteelBlue;
                        from.BorderStyle = BorderStyle.Solid;
                        from.BorderWidth = 1;
                        from.Width = 50;
                        from.Height = 17;
                        from.ToolTip = "From";
                        from.Font.Size = FontSize;
                        td2.Controls.Add(from);
                        TextBox to = new TextBox();
                        to.ID = "To_" + fieldname;
                        to.BorderColor = Color.SteelBlue;
                        to.BorderStyle = BorderStyle.Solid;
                        to.BorderWidth = 1;
                        to.Width = 50;
                        to.Height = 17;
                        to.Font.Size = FontSize;
                        to.ToolTip = "To";
                        td2.Controls.Add(to);
                    }
                    else if (Control_Type == "Text Box" && SqlColName != "Branch_Name" && SqlColName != "Agent_Name" && SqlColName != "Campaign_Name" && SqlColName != "callstatus")
                    {

                        if (SqlColName == "Phone_No" || SqlColName == "Extention_No")
                        {
                            DropDownList ddlCondition = new DropDownList();
                            ddlCondition.ID = "ddl" + fieldname;
                            ddlCondition.Style["Position"] = "Static";
                            ddlCondition.BorderColor = Color.SteelBlue;
                            ddlCondition.BorderStyle = BorderStyle.None;
                            ddlCondition.BorderWidth = 1;
                            ddlCondition.Width = 40;
                            ddlCondition.Font.Size = FontSize;
                            ddlCondition.Items.Insert(0, "=");
                            ddlCondition.Items.Insert(1, "<=");
                            ddlCondition.Items.Insert(2, ">=");
                            ddlCondition.Items.Insert(3, "!=");
                            if (!string.IsNullOrEmpty(Condition))
                            {
                                FunctionClassObj.SelectValue(ref ddlCondition, Condition);
                            }
                            td2.Controls.Add(ddlCondition);
                        }
                        TextBox txtField = new TextBox();
                        txtField.ID = fieldname;
                        txtField.Style["Position"] = "Static";
                        txtField.BorderColor = Color.SteelBlue;
                        txtField.BorderStyle = BorderStyle.Solid;
                        txtField.BorderWidth = 1;

                        txtField.Height = 17;
                        txtField.Font.Size = FontSize;
                        td2.Controls.Add(txtField);

                        // Allow_Null is compared as the text "False", so any other value,
                        // including an empty one, leaves the field optional. The validator joins
                        // group "s", and its callout is added to content and finds the validator
                        // by ID.
                        if (dt1.Rows[c]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            rfv.ID = fieldname + "RequiredFieldValidator1";
                            rfv.ErrorMessage = fieldname + " Required.";
                            rfv.ControlToValidate = fieldname;
                            rfv.Text = "*";
                            rfv.ValidationGroup = "s";
                            td2.Controls.Add(rfv);

                            ValidatorCalloutExtender vce = new ValidatorCalloutExtender();
                            vce.TargetControlID = fieldname + "RequiredFieldValidator1";
                            vce.Enabled = true;
                            vce.ID = fieldname + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            content.Controls.Add(vce);
                        }
                    }
                    else if (SqlColName == "Branch_Name" || SqlColName == "Agent_Name" || SqlColName == "Campaign_Name" || SqlColName == "callstatus")
                    {
                        // Branch choices depend on the user: any UserId other than "1" sees only
                        // the branches linked to it in Branch_User, while "1" sees every branch
                        // sorted by name. The Agent, Campaign and call-status lists do not depend
                        // on the user.
                        if (Convert.ToString(Session["UserId"]) != "1")
                        {
                            if (SqlColName == "Branch_Name")
                            {
                                dtTemp = FunctionClassObj.GetData("select Branch_name TextField ,Branch_Master.Branch_Id ValueField From Branch_Master join Branch_User on Branch_User.Branch_Id=Branch_Master.Branch_Id where User_Id =" + Session["UserId"].ToString());
                            }
                        }
                        else
                        {
                            if (SqlColName == "Branch_Name")
                            {
                                dtTemp = FunctionClassObj.GetData("select Branch_Id ValueField, Branch_name TextField  From Branch_Master order By Branch_Name ");
                            }
                        }
                        if (SqlColName == "Agent_Name")
                        {
                            dtTemp = FunctionClassObj.GetData("Select Agent_Name ValueField,Agent_Name TextField from Admin_Agent_Master ORDER BY Agent_Name");
                        }
                        if (SqlColName == "Campaign_Name")
                        {
                            dtTemp = FunctionClassObj.GetData("Select Campaign_Name TextField,Campaign_Id ValueField from Campaign_Master where Process_Id =" + pid);
                        }
                        if (SqlColName == "callstatus")
                        {
                            dtTemp = FunctionClassObj.GetData(" select Call_Status TextField,Call_Status ValueField from callStatus where Pid=" + pid);
                        }

                        // After binding, "--Select--" is inserted at index 0. The CompareValidator
                        // below rejects that text with NotEqual when the field may not be null.
                        DropDownList ddlField = new DropDownList();
                        ddlField.ID = fieldname;
                        ddlField.Style["Position"] = "Static";
                        ddlField.BorderColor = Color.SteelBlue;
                        ddlField.BorderStyle = BorderStyle.None;
                        ddlField.BorderWidth = 1;
                        ddlField.Font.Size = FontSize;
                        ddlField.DataSource = dtTemp;
                        ddlField.DataTextField = "TextField";
                        ddlField.DataValueField = "ValueField";
                        ddlField.DataBind();
                        ddlField.Items.Insert(0, "--Select--");
                        td2.Controls.Add(ddlField);

                        if (dt1.Rows[c]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator cv = new CompareValidator();
                            cv.ID = fieldname + "CompareValidator1";
                            cv.ErrorMessage = fieldname + " Required.";
                            cv.ControlToValidate = fieldname;
                            cv.Text = "*";
                            cv.Operator = ValidationCompareOperator.NotEqual;
                            cv.ValueToCompare = "--Select--";
                            cv.ValidationGroup = "s";
                            td2.Controls.Add(cv);

                            ValidatorCalloutExtender vce = new ValidatorCalloutExtender();
                            vce.TargetControlID = fieldname + "CompareValidator1";
                            vce.Enabled = true;
                            vce.ID = fieldname + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            content.Controls.Add(vce);
                        }
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList ddlField = new DropDownList();
                        ddlField.ID = fieldname;
                        ddlField.Style["Position"] = "Static";
                        ddlField.BorderColor = Color.SteelBlue;
                        ddlField.BorderStyle = BorderStyle.None;
                        ddlField.BorderWidth = 1;
                        ddlField.Font.Size = FontSize;
                        // By_Other_DB hands Combo_Value to BindDropDown; otherwise Combo_Value is
                        // a comma-separated list.
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindDropDown(ref ddlField, Combo_Value);
                        }
                        else
                        {
                            // Split does not trim, so "A, B" yields the items "A" and " B". The
                            // placeholder's value is set to "" while its text stays "--Select--".
                            string[] strValue = Combo_Value.Split(',');
                            ddlField.Items.Add("--Select--");
                            ddlField.Items[0].Value = "";
                            foreach (string _item in strValue)
                            {

                                ddlField.Items.Add(_item);
                            }
                        }

                        td2.Controls.Add(ddlField);
                        if (dt1.Rows[c]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator cv = new CompareValidator();
                            cv.ID = fieldname + "CompareValidator1";
                            cv.ErrorMessage = fieldname + " Required.";
                            cv.ControlToValidate = fieldname;
                            cv.Text = "*";
                            cv.Operator = ValidationCompareOperator.NotEqual;
                            cv.ValueToCompare = "--Select--";
                            cv.ValidationGroup = "s";
                            td2.Controls.Add(cv);

                            ValidatorCalloutExtender vce = new ValidatorCalloutExtender();
                            vce.TargetControlID = fieldname + "CompareValidator1";
                            vce.Enabled = true;
                            vce.ID = fieldname + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            content.Controls.Add(vce);
                        }
                    }
                    else if (Control_Type == "List Box")
                    {
                        // A list box gets no validator even when Allow_Null is "False".
                        ListBox chkField = new ListBox();
                        chkField.ID = fieldname;
                        chkField.Style["Position"] = "Static";
                        chkField.BorderColor = Color.SteelBlue;
                        chkField.BorderStyle = BorderStyle.Solid;
                        chkField.BorderWidth = 1;
                        chkField.Font.Size = FontSize;
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindListBox(ref chkField, Combo_Value);
                        }
                        else
                        {
                            string[] strValue = Combo_Value.Split(',');
                            foreach (string _item in strValue)
                            {

                                chkField.Items.Add(_item);
                            }
                        }

                        td2.Controls.Add(chkField);
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList rbField = new RadioButtonList();
                        rbField.ID = fieldname;
                        rbField.Style["Position"] = "Static";
                        rbField.BorderColor = Color.SteelBlue;
                        rbField.BorderStyle = BorderStyle.Solid;
                        rbField.BorderWidth = 1;
                        rbField.Font.Size = FontSize;
                        // Split always returns at least one element (an empty string gives [""]),
                        // so Items[0] exists and the first option starts selected.
                        string[] strValue = Combo_Value.Split(',');
                        foreach (string _item in strValue)
                        {
                            rbField.Items.Add(_item);
                        }
                        rbField.Items[0].Selected = true;
                        td2.Controls.Add(rbField);
                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox cbField = new CheckBox();
                        cbField.ID = fieldname;
                        cbField.Style["Position"] = "Static";
                        cbField.Font.Size = FontSize;
                        td2.Controls.Add(cbField);
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        // Date fields get an operator list, a date box, and hour and minute lists
                        // with IDs fieldname+"HH" and fieldname+"Min".
                        DropDownList ddlCondition = new DropDownList();
                        ddlCondition.ID = "ddl" + fieldname;
                        ddlCondition.Style["Position"] = "Static";
                        ddlCondition.BorderColor = Color.SteelBlue;
                        ddlCondition.BorderStyle = BorderStyle.None;
                        ddlCondition.BorderWidth = 1;
                        ddlCondition.Width = 40;
                        ddlCondition.Font.Size = FontSize;
                        ddlCondition.Items.Insert(0, "=");
                        ddlCondition.Items.Insert(1, "<=");
                        ddlCondition.Items.Insert(2, ">=");
                        ddlCondition.Items.Insert(3, "!=");
                        if (!string.IsNullOrEmpty(Condition))
                        {
                            FunctionClassObj.SelectValue(ref ddlCondition, Condition);
                        }
                        td2.Controls.Add(ddlCondition);


                        TextBox txtField = new TextBox();
                        txtField.ID = fieldname;
                        txtField.Style["Position"] = "Static";
                        txtField.BorderColor = Color.SteelBlue;
                        txtField.BorderStyle = BorderStyle.Solid;
                        txtField.BorderWidth = 1;
                        txtField.Height = 17;
                        txtField.Width = 70;
                        txtField.Font.Size = FontSize;
                        // A default of getdate(), in any case, fills in today's date as
                        // dd/MM/yyyy; any other default is ignored for this control.
                        if (Default_Value.ToLower() == "getdate()")
                        {
                            txtField.Text = DateTime.Now.ToString("dd/MM/yyyy");
                        }
                        td2.Controls.Add(txtField);

                        ddlCondition = new DropDownList();
                        ddlCondition.ID = fieldname + "HH";
                        ddlCondition.Style["Position"] = "Static";
                        ddlCondition.BorderColor = Color.SteelBlue;
                        ddlCondition.BorderStyle = BorderStyle.None;
                        ddlCondition.BorderWidth = 1;
                        ddlCondition.Width = 40;
                        ddlCondition.Font.Size = FontSize;
                        // Hours 0–23 and minutes 0–59 are zero-padded to two digits, so 7 becomes
                        // "07".
                        for (int i = 0; i < 24; i++)
                        {
                            ddlCondition.Items.Insert(i, i < 10 ? "0" + i.ToString() : i.ToString());
                        }
                        td2.Controls.Add(ddlCondition);

                        ddlCondition = new DropDownList();
                        ddlCondition.ID = fieldname + "Min";
                        ddlCondition.Style["Position"] = "Static";
                        ddlCondition.BorderColor = Color.SteelBlue;
                        ddlCondition.BorderStyle = BorderStyle.None;
                        ddlCondition.BorderWidth = 1;
                        ddlCondition.Width = 40;
                        ddlCondition.Font.Size = FontSize;
                        for (int i = 0; i < 60; i++)
                        {
                            ddlCondition.Items.Insert(i, i < 10 ? "0" + i.ToString() : i.ToString());
                        }
                        td2.Controls.Add(ddlCondition);
                        if (dt1.Rows[c]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            rfv.ID = fieldname + "RequiredFieldValidator1";
                            rfv.ErrorMessage = fieldname + " Required.";
                            rfv.ControlToValidate = fieldname;
                            rfv.Text = "*";
                            rfv.ValidationGroup = "s";
                            td2.Controls.Add(rfv);

                            ValidatorCalloutExtender vce = new ValidatorCalloutExtender();
                            vce.TargetControlID = fieldname + "RequiredFieldValidator1";
                            vce.Enabled = true;
                            vce.ID = fieldname + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            content.Controls.Add(vce);
                        }
                    }
                    // td2 goes into trh next to its label, so each pass adds trh with label and
                    // control cells and then an empty tr.
                    trh.Cells.Add(td2);
                    td2.VerticalAlign = VerticalAlign.Middle;
                }
                tbl.Rows.Add(trh);
                tbl.Rows.Add(tr);

                // Moves the window on by size and clamps end to the row count. Example: with 5
                // rows, after the first pass start is 4 and end is 5, because 8 > 5.
                start = start + size;
                if ((end + size) <= dt1.Rows.Count)
                {
                    end = end + size;
                }
                else
                {
                    end = dt1.Rows.Count;
                }

            }
           
            content.Controls.Add(tbl);
            panel.Controls.Add(content);
            TabContainer1.Tabs.Add(panel);
        }
    }

    /// <summary>
    /// Adds one tab for each dashboard granted to this agent in the current process. Each tab holds
    /// an iframe pointing at AgentDashBoardPreview.aspx for that dashboard. Page_Load calls it on
    /// every request except Timer1 ticks.
    /// </summary>
    public void AddTabbedDashboardiFrame()
    {

        // The Agent_Name test in WHERE keeps only dashboards that have a rights row for this
        // agent, even though the join is a LEFT JOIN. Dashboards are numbered by name order.
        DataTable dt = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Dashboard_Name) SrNo,Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master LEFT JOIN Dashboard_Rights_Agent ON Dashboard_Rights_Agent.Dashboard_Id = Dashboard_Master.Dashboard_Id WHERE Agent_Name='" + Convert.ToString(Session["Agent_Name"]) + "' AND Dashboard_Master.Process_Id=" + FunctionClassObj.StringToInt(Session["Pid"].ToString()));
        foreach (DataRow dr in dt.Rows)
        {
            System.Web.UI.Control content = new System.Web.UI.Control();
            content.ID = "tabContent" + dr["Dashboard_Id"].ToString();
            content.Visible = true;

            TabPanel panel = new TabPanel();
            panel.ID = "tabPanel" + dr["Dashboard_Id"].ToString();
            panel.HeaderText = dr["Dashboard_Name"].ToString();
            panel.Visible = true;

            // The IDs and the query string both use Dashboard_Id, so each tab and its frame are
            // unique per dashboard.
            HtmlGenericControl ifrm = new HtmlGenericControl("iframe");
            ifrm.ID = "DashBoardiFrame" + dr["Dashboard_Id"].ToString();
            ifrm.Attributes.Add("src", "AgentDashBoardPreview.aspx?DashboardId=" + dr["Dashboard_Id"].ToString());
            ifrm.Attributes.Add("Width", "100%");
            ifrm.Attributes.Add("Height", "400");
            ifrm.Attributes.Add("frameborder", "0");
            content.Controls.Add(ifrm);
            panel.Controls.Add(content);
            TabContainer1.Tabs.Add(panel);
        }
    }

    /// <summary>
    /// Precondition: dtTemp holds the Company_Setup row and dtc1 holds the campaign row with
    /// SIP_Auto_Answer and Allow_DND_On_Softphone. It posts the extension to the softphone service
    /// and either frames the URL that comes back or shows the raw response. Any exception is caught
    /// and shown through DisplayMessage with a "SoftPhone:" prefix.
    /// </summary>
    public void AddSoftPhone(DataTable dtc1)
    {
        try
        {
            // The ESP column, after EncryptString, must equal "True" exactly and a URL must be
            // set; otherwise the else branch only logs both values to the browser console.
            if (FunctionClassObj.EncryptString(dtTemp.Rows[0]["ESP"].ToString()) == "True" && dtTemp.Rows[0]["Softphone_Url"].ToString() != "")
            {
                // The password is checked before the user id. Either one missing stops the method
                // with a message, and EnbleSoftPhone is set to "1" only when both are present.
                if (dtTemp.Rows[0]["Softphone_UserPwd"].ToString() == "")
                {
                    DisplayMessage("Soft phone password not set in Company Setup");
                    return;
                }
                if (dtTemp.Rows[0]["Softphone_UserId"].ToString() == "")
                {
                    DisplayMessage("Soft phone UserId not set in Company Setup");
                    return;
                }
                else
                {
                    EnbleSoftPhone.Value = "1";
                }

                // ServicePointManager is process-wide, so this protocol choice also applies to
                // later outgoing connections in the application.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var request = (HttpWebRequest)WebRequest.Create(dtTemp.Rows[0]["Softphone_Url"].ToString());

                request.Method = "POST";
                request.ContentType = "application/json";
                // Basic authentication: "userid:password" is ASCII-encoded and Base64-encoded into
                // the Authorization header.
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(dtTemp.Rows[0]["Softphone_UserId"].ToString() + ":" + dtTemp.Rows[0]["Softphone_UserPwd"].ToString())));


                // The body is the JSON form of a CallerId built from the session's extension
                // number; disposing the writer closes the request stream before GetResponse sends
                // the request.
                using (var streamWriter = new System.IO.StreamWriter(request.GetRequestStream()))
                {
                    CallerId CIdReq = new CallerId(Session["Extention_No"].ToString());
                    streamWriter.Write(JsonConvert.SerializeObject(CIdReq));
                    streamWriter.Close();
                }

                var response = request.GetResponse();
                using (var streamReader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    string myresponse = streamReader.ReadToEnd();
                    phoneClass s = JsonConvert.DeserializeObject<phoneClass>(myresponse);
                    softPhoneDiv.Style.Add("display", "block");
                    // A non-null phoneurl is framed with extra query parameters joined by "&", so
                    // the service's URL is expected to already contain "?". Example: dial pad flag
                    // 0, auto-answer on and DND off append
                    // "&hidebutton=1&dialpad=0&autoanswer=always&dnd=no". A null phoneurl puts the
                    // whole response text into the softphone element as HTML.
                    if (s.phoneurl != null)
                    {
                        softphone.Attributes.Add("src", s.phoneurl + "&hidebutton=1&dialpad=" +
                        FunctionClassObj.ExecuteScalar("SELECT ISNULL(Disable_Dial_Pad,0) FROM PROCESS WHERE PID=" + Session["pid"].ToString())
                        + "&autoanswer=" + (FunctionClassObj.StringToBoolean(dtc1.Rows[0]["SIP_Auto_Answer"].ToString()) ? "always" : "no") + "&dnd=" + (FunctionClassObj.StringToBoolean(dtc1.Rows[0]["Allow_DND_On_Softphone"].ToString()) ? "yes" : "no"));
                    }
                    else
                    {
                        softphone.InnerHtml = myresponse;
                    }
                    // SerializeObject wraps the response in double quotes and escapes it, and the
                    // result is written to the browser console.
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "softphone", "console.log('" + JsonConvert.SerializeObject(myresponse) + "')", true);

                }

            }
            else
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "softphone", "console.log('" + FunctionClassObj.EncryptString(dtTemp.Rows[0]["ESP"].ToString()) + " url" + dtTemp.Rows[0]["Softphone_Url"].ToString() + "')", true);
            }
        }
        catch (Exception ex)
        {
            DisplayMessage("SoftPhone:" + ex.Message);
        }
    }


    /// <summary>
    /// Heartbeat: on each tick the clock is updated and this agent's extension row gets Last_Time =
    /// GETDATE(). The agent name comes from lblLoinId, which view state carries from the first
    /// load. When no row matches the agent and extension, the session is ended.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        if (Session["Extention_No"] != null)
        {
            int row = FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + lblLoinId.Text + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");
            if (row <= 0)
            {
                Log_Out();
            }
        }
    }

    /// <summary>
    /// e.RowIndex indexes the DataTable kept in Session["Callback"], so that table must list rows
    /// in the same order the grid shows them and have a Master_Id column. The matching mapping row
    /// is marked dialed and its callback time is cleared; Timer1 is disabled while this runs.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"] + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"] + " AND Campaign_Id =" + Session["CampaignId"]);

        Timer1.Enabled = true;
    }
    /// <summary>
    /// Both login-status controls end the session through Log_Out.
    /// </summary>
    protected void LoginStatus1_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }
    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }

    /// <summary>
    /// The order matters: the CRM state is updated and the extension row cleared while
    /// Session["Extention_No"] is still readable, and only then are the forms ticket and the
    /// session cleared. Session.Abandon takes effect at the end of the request, RemoveAll empties
    /// the session at once, and the redirect ends the response.
    /// </summary>
    public void Log_Out()
    {
       UpdateCRMState("Logout");
        Session["Agent_Name"] = null;
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + Convert.ToString(Session["Extention_No"]) + "'");
        System.Web.Security.FormsAuthentication.SignOut();
        Session.Abandon();
        Session.RemoveAll();
        Response.Redirect("Login.aspx");
    }
    /// <summary>
    /// The active tab index is passed straight to DisplayDashBoard, so the first six tabs must stay
    /// in the order of its switch cases; index 0 matches no case. Indexes above 5 skip the refresh,
    /// and every index is saved in Session["ActiveTabIndex"].
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        Timer1.Enabled = false;
        int index = TabContainer1.ActiveTabIndex;
        if (index <= 5)
        {
            DisplayDashBoard(index);

            callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        }
        Session["ActiveTabIndex"] = TabContainer1.ActiveTabIndex;
        Timer1.Enabled = true;
    }
    /// <summary>
    /// Fills the content behind one numbered tab: 1 campaign grid, 2 today's disposition summary
    /// and agent states, 3 missed calls, 4 due callbacks, 5 dashboard script. Cases 1–4 reassign
    /// the shared dtTemp.
    /// </summary>
    public void DisplayDashBoard(int dashBoardId)
    {
        switch (dashBoardId)
        {
            case 1:
                dtTemp = FunctionClassObj.GetData("EXEC GetAgentAPROnApp '" + Convert.ToString(Session["Agent_Name"]) + "'");
                gvDispositionCampaign.DataSource = dtTemp;
                gvDispositionCampaign.DataBind();
                break;
            case 2:
                // Counts today's calls by disposition and sub-disposition across every campaign in
                // Session["lstCamapignId"], which is pasted into IN(...) as a comma-separated
                // list.
                dtTemp = FunctionClassObj.GetData("SELECT CallStatus Disposition,SAN_Sub_Disposition SubDisposition,COUNT(Agent_Name) AS Call FROM Process_" + Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id IN(" + Convert.ToString(Session["lstCamapignId"]) + ") AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) GROUP BY callstatus,SAN_Sub_Disposition ORDER BY callstatus");
                dr = dtTemp.NewRow();
                dr = dtTemp.NewRow();
                dr[0] = "Total";
                // Compute runs before the Total row is added, so the total covers only the grouped
                // rows. Example: counts 3 and 5 give a Total of 8.
                dr[2] = dtTemp.Compute("SUM(Call)", "").ToString();
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr[0] = "Callback";
                // Counts mapping rows with a callback time and a last call today.
                // Session["CallBack_Condition"] is appended as raw SQL, so it must be empty or
                // begin with " AND".
                dr[2] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + Session["Pid"] + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + Session["CallBack_Condition"].ToString() + " AND Last_Call_Time >= convert(varchar, GETDATE(),111)");
                dtTemp.Rows.Add(dr);
                gvDispositionToday.Caption = "<center><b>Disposition Summary Today</b></center>";
                gvDispositionToday.DataSource = dtTemp;
                gvDispositionToday.DataBind();
                // The procedure takes a SQL fragment as one string literal, so the quotes around
                // the agent name are doubled inside it.
                gvAgentStatus.DataSource = FunctionClassObj.GetData("EXEC GetAgentStateTotalTime ' and agent_name=''" + System.Convert.ToString(System.Web.HttpContext.Current.Session["Agent_Name"]) + "'' and log_date >= getdate()'");
                gvAgentStatus.DataBind();
                gvAgentStatus.Caption = "<center><b>Agent Status</b></center>";
                break;
            case 3:
                string strQry = "";
                //For getting missed call count
                if (Convert.ToBoolean(Hide_Phone_No.Text))
                {
                    strQry = "SELECT Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() + "_Log WHERE CallType = 'Missed' AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ") AND CONVERT(DATE,End_Time )= CONVERT(DATE,GETDATE()) GROUP BY Master_Id";
                }
                else
                {
                    strQry = "SELECT Phone_No [Phone No],Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() + "_Log WHERE CallType = 'Missed' AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ") AND CONVERT(DATE,End_Time )= CONVERT(DATE,GETDATE()) GROUP BY Phone_No,Master_Id";
                }
                
                dtTemp = FunctionClassObj.GetData(strQry);
                gvMissedCall.Caption = "<center><b>Missed Call Details</b></center>";
                gvMissedCall.DataSource = dtTemp;
                gvMissedCall.DataBind();
                break;
            case 4:
                // The default callback filter lists only callbacks whose time is now or earlier.
                getCallBack(" AND Call_Again_Time <= GETDATE()");
                break;
            case 5:
                // The script is HTML-decoded and put into the Literal, which writes it into the
                // page as markup.
                LiteralScript.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master,Process WHERE Script_Master.Script_Id = Process.Agent_Dashboard_Script AND Pid = " + Convert.ToString(Session["pid"])));
                break;
        }

    }

    /// <summary>
    /// One handler for three refresh buttons; the sender's ID picks the dashboard case, and the
    /// header time labels are refreshed afterwards.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        Button refreshbtnid = (Button)sender;
        if (btnRefresh.ID == refreshbtnid.ID)
        {
            DisplayDashBoard(2);
        }

        if (btnRefreshDisp.ID == refreshbtnid.ID)
        {
            DisplayDashBoard(1);
        }

        if (btnRefreshMiss.ID == refreshbtnid.ID)
        {
            DisplayDashBoard(3);
        }
        GetAMSData();
    }

    /// <summary>
    /// With both dates filled in, callbacks between the two date-and-time points are listed; with
    /// only the first date, Call_Again_Time must equal that date and time to the minute. Example:
    /// hour "09" and minute "30" give the time "09:30" after the DateToMDY date. When the process
    /// allows DNC, DNC customers are filtered out.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string condition = "";


        if (!string.IsNullOrEmpty(Callback_Date.Text) && !string.IsNullOrEmpty(Callback_DateFrom.Text))
        {
            condition = " AND Call_Again_Time >= '" + FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue + "' AND Call_Again_Time <= '" + FunctionClassObj.DateToMDY(Callback_DateFrom.Text) + " " + Callback_DateFromHr.SelectedValue + ":" + Callback_DateFromMm.SelectedValue + "'";
        }
        else if (!string.IsNullOrEmpty(Callback_Date.Text))
        {
            condition = " AND Call_Again_Time = '" + FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue + "'";
        }
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(System.Convert.ToString(Session["Pid"]))) == 1)
        {
            condition += " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }
        // The due-now default is used only when condition is still empty. With DNC filtering on
        // and no dates, condition holds just the DNC filter, so callbacks of any time are listed.
        if (string.IsNullOrEmpty(condition))
        {
            getCallBack(" AND Call_Again_Time <= GETDATE()");
        }
        else
        {
            getCallBack(condition);
        }

    }

    /// <summary>
    /// Selects a callback for dialing. The campaign must be within its calling time and the agent's
    /// CRM_State must be IDLE (compared in upper case). The number must also not be the Called_No
    /// of any extension.
    /// </summary>
    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.CheckCampaignTime(Convert.ToString(Session["CampaignId"])) <= 0)
        {
            DisplayMessage("Campaign Time over");
            return;
        }

        if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'").ToUpper() != "IDLE")
            return;
        // CommandArgument carries the callback's SrNo; only rows still marked DIALED=0 qualify.
        Button lnkPhoneNo = (Button)sender;
        if (lnkPhoneNo != null)
        {
            // Call_Again_PhoneNo falls back to Phone_No when it is NULL or empty, so there is
            // always a number to dial.
            DataTable dt = FunctionClassObj.GetData("SELECT Phone_No,Call_Again_Time,Call_Again_Type,CASE WHEN ISNULL(Campaign_Mapping.Call_Again_PhoneNo,'') ='' THEN Phone_No ELSE Campaign_Mapping.Call_Again_PhoneNo END Call_Again_PhoneNo  FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE DIALED=0 AND SrNo =" + lnkPhoneNo.CommandArgument.ToString());
            if (dt.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Called_No='"+ dt.Rows[0]["Call_Again_PhoneNo"].ToString() + "'")<=0 )
            {
                // These session values describe the chosen callback to whatever page tab 0 shows;
                // switching to tab 0 hands control there.
                Session["CallBackPhoneNo"] = dt.Rows[0]["Call_Again_PhoneNo"].ToString();
                Session["CallBackTime"] = dt.Rows[0]["Call_Again_Time"].ToString();
                Session["Phone_No"] = dt.Rows[0]["Phone_No"].ToString();
                Session["SrNo"] = lnkPhoneNo.CommandArgument.ToString();
                Session["CallAgainType"] = dt.Rows[0]["Call_Again_Type"].ToString();
                TabContainer1.ActiveTabIndex = 0;
            }
            else
            {
                DisplayMessage("No already dialed by someone else !!");
            }
            // Rebuilds the callback grid with the same date filter as btnSubmit_Click, but without
            // the DNC filter.
            string condition = "";
            if (!string.IsNullOrEmpty(Callback_Date.Text) && !string.IsNullOrEmpty(Callback_DateFrom.Text))
            {
                condition = " AND Call_Again_Time >= '" + FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue + "' AND Call_Again_Time <= '" + FunctionClassObj.DateToMDY(Callback_DateFrom.Text) + " " + Callback_DateFromHr.SelectedValue + ":" + Callback_DateFromMm.SelectedValue + "'";
            }
            else if (!string.IsNullOrEmpty(Callback_Date.Text))
            {
                condition = " AND Call_Again_Time = '" + FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue + "'";
            }
            if (string.IsNullOrEmpty(condition))
            {
                getCallBack(" AND Call_Again_Time <= GETDATE()");
            }
            else
            {
                getCallBack(condition);
            }
        }
    }

    /// <summary>
    /// SQLCondition is appended to Session["CallBack_Condition"], and the whole filter is sent as
    /// one string literal with single quotes doubled. Example: a condition holding '…09:30' reaches
    /// the procedure as ''…09:30''. The second GetData argument passes the session's
    /// EnableEncryption flag.
    /// </summary>
    public void getCallBack(string SQLCondition)
    {

        dtTemp = FunctionClassObj.GetData("EXEC sp_getAgentSearchCallback " + Session["Pid"].ToString() + ",'" + Convert.ToString(Session["Agent_Name"]) + "','" + Session["CallBack_Condition"].ToString().Replace("'", "''") + SQLCondition.Replace("'", "''") + "'", FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));

        // The ViewState flag makes the bound columns be added only once for this page's view
        // state. The listed internal columns (serial numbers, ids, phone, agent, campaign and
        // schedule fields, compared in lower case) are not added.
        if (ViewState["iscolumnbounded"] == null)
        {
            BoundField tbf;
            foreach (DataColumn dc in dtTemp.Columns)
            {
                if (dc.ColumnName.ToLower() != "srno" && dc.ColumnName.ToLower() != "master_id" && dc.ColumnName.ToLower() != "phoneno" && dc.ColumnName.ToLower() != "agentname" && dc.ColumnName.ToLower() != "campaignname" && dc.ColumnName.ToLower() != "callbackphoneno" && dc.ColumnName.ToLower() != "scheduledcallbacktime" && dc.ColumnName.ToLower() != "srno1")
                {
                    tbf = new BoundField();
                    tbf.DataField = dc.ColumnName;
                    tbf.HeaderText = dc.ColumnName;
                    gvCallBack.Columns.Add(tbf);
                }
            }
            ViewState["iscolumnbounded"] = "true";
        }
        gvCallBack.Caption = "<center><b>CallBack Details</b></center>";
        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();


        // The fixed indexes assume the grid's markup columns come before the added ones. Hidden
        // phones hide columns 2 and 5; otherwise column 1 is hidden.
        if (Convert.ToBoolean(Hide_Phone_No.Text))
        {
            //phones are hide
            gvCallBack.Columns[2].Visible = false;
            gvCallBack.Columns[5].Visible = false;

        }
        else
        {
            //phones are not hide
            gvCallBack.Columns[1].Visible = false;
        }
     
    }




    /// <summary>
    /// An agent on Break is set back to Idle before the dialing page stored in ToolTip by Page_Load
    /// is loaded into callWaiting on tab 0.
    /// </summary>
    protected void HyperLink2_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") == "Break")
        {
            UpdateCRMState("Idle");
        }
        callWaiting.Attributes.Add("src", HyperLink2.ToolTip);
        TabContainer1.ActiveTabIndex = 0;
    }

    protected void lnkHome_Click(object sender, EventArgs e)
    {
        callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        TabContainer1.ActiveTabIndex = 0;
    }


    /// <summary>
    /// Resets callWaiting and makes tab 6 active and visible.
    /// </summary>
    protected void HyperLink5_Click(object sender, EventArgs e)
    {
        callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        TabContainer1.ActiveTabIndex = 6;


        TabContainer1.Tabs[6].Visible = true;

    }

    /// <summary>
    /// A static page method has no page instance, so it builds its own FunciotnClass and reads the
    /// session through HttpContext. It counts today's calls by disposition for the single campaign
    /// in Session["CampaignId"]. Merge copies the schema and rows into the empty table, and
    /// Json.NET serializes the table as an array of row objects.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatus()
    {

        DataTable dtTemp = new DataTable();
        FunciotnClass fscc = new FunciotnClass();
        dtTemp.Merge(fscc.GetData("SELECT CallStatus Disposition,COUNT(Agent_Name) AS Call FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(HttpContext.Current.Session["CampaignId"]) + " AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) GROUP BY callstatus ORDER BY callstatus"));
        return JsonConvert.SerializeObject(dtTemp);
    }
    /// <summary>
    /// Same pattern as GetDispositionStatus. The style-111 text of log_date is compared with
    /// today's, so only entries logged today count.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetAgentStatus()
    {
        System.Data.DataTable dtTemp = new System.Data.DataTable();
        FunciotnClass fscc = new FunciotnClass();
        dtTemp.Merge(fscc.GetData("GetAgentStateTotalTime ' and agent_name=''" + System.Convert.ToString(System.Web.HttpContext.Current.Session["Agent_Name"]) + "'' and convert(varchar,log_date,111)=convert(varchar, getdate(),111)'"));
        return JsonConvert.SerializeObject(dtTemp);
    }

    /// <summary>
    /// Marks the agent's unseen briefings as seen at the current time, then returns the briefing
    /// list as JSON with each B_Script HTML-decoded. AcceptChanges only clears the rows' modified
    /// state before they are serialized.
    /// </summary>
    public static string UpdateLastSeen()
    {
        FunciotnClass fscc = new FunciotnClass();
        fscc.ExecuteCommand("Update Briefing_Agent_Log Set Seen_Time=GETDATE() WHERE Seen_Time IS NULL AND Agent_Name='" + System.Web.HttpContext.Current.Session["Agent_Name"].ToString() + "'");
        DataTable dtx = fscc.GetData("sp_Briefing 'GetBriefing','','" + System.Web.HttpContext.Current.Session["Agent_Name"] + "'," + "0" + "," + System.Web.HttpContext.Current.Session["pid"].ToString());
        for (int i = 0; dtx.Rows.Count > i; i++)
        {
            dtx.Rows[i]["B_Script"] = System.Web.HttpContext.Current.Server.HtmlDecode(dtx.Rows[i]["B_Script"].ToString());
        }
        dtx.AcceptChanges();

        return JsonConvert.SerializeObject(dtx);
    }

    /// <summary>
    /// Each date box is optional: From adds Log_Date ≥ that day at 00:00 and To adds Log_Date ≤
    /// that day at 23:59. The newest 20 briefing log entries for the process are bound to the
    /// briefing list.
    /// </summary>
    protected void BTNSEARCH_Click(object sender, EventArgs e)
    {
        string Condition1 = "";
        if (txtBFrom.Text != "")
        {
            Condition1 = "AND Log_Date>='" + FunctionClassObj.DateToMDYDate(txtBFrom.Text) + " 00:00'";
        }

        if (txtBTo.Text != "")
        {
            Condition1 = Condition1 + "AND Log_Date<='" + FunctionClassObj.DateToMDYDate(txtBTo.Text) + " 23:59'";
        }
        DataTable dxx = FunctionClassObj.GetData("SELECT top 20 Briefing_User_Log.B_Script,Briefing_User_Log.Briefing_Name +' | '+ CONVERT(VARCHAR,Log_Date,103)+' '+CONVERT(VARCHAR,Log_Date,108) b_Subject FROM Briefing_User_Log JOIN Briefing_Master ON Briefing_Master.Briefing_Id = Briefing_User_Log.Briefing_Id WHERE PID =  " + Session["pid"] + Condition1 + " ORDER BY Log_Date DESC");
        Briefing_Agent.DataSource = dxx;
        Briefing_Agent.DataBind();
    }

    /// <summary>
    /// Shows msg in the error box and as a toast. msg goes into a single-quoted JavaScript string,
    /// and the script block is registered through ScriptManager, so the toast also works after
    /// partial postbacks.
    /// </summary>
    public override void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('error','" + msg + "');", true);
    }

    /// <summary>
    /// A new GUID in the query string makes every logout URL different.
    /// </summary>
    protected void Logout_Click(object sender, EventArgs e)
    {
        Response.Redirect("LogOut.aspx?Reqfrom=" + Guid.NewGuid());

    }

    /// <summary>
    /// Data shape with a briefing text and a success string.
    /// </summary>
    public class BRF
    {
        public string Briefing { get; set; }
        public string success { get; set; }
    }

    /// <summary>
    /// Target type for the softphone service's JSON reply. Only phoneurl is read, and Json.NET
    /// matches property names regardless of case by default.
    /// </summary>
    public class phoneClass
    {
        public string status { get; set; }
        public string statuscode { get; set; }
        public string phoneurl { get; set; }
    }

}
