#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// telecallerdashboard class.
    /// </summary>
    public class TeleCallerDashBoard : global::MyDataPage, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// Head control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head;
        
        /// <summary>
        /// ScriptManager1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// Company_Logo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Image Company_Logo;
        
        /// <summary>
        /// LoginName1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.LoginName LoginName1;
        
        /// <summary>
        /// lblSoftwareVersion control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
        
        /// <summary>
        /// HyperLink2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        
        /// <summary>
        /// Report control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.HyperLink Report;
        
        /// <summary>
        /// LoginStatus2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.LoginStatus LoginStatus2;
        
        /// <summary>
        /// LinkButton1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        
        /// <summary>
        /// gvDispositionCampaign control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.GridView gvDispositionCampaign;
        
        /// <summary>
        /// TabPanel1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabPanel TabPanel1;
        
        /// <summary>
        /// gvDispositionToday control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.GridView gvDispositionToday;
        
        /// <summary>
        /// btnRefresh control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button btnRefresh;
        
        /// <summary>
        /// TabPanel2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabPanel TabPanel2;
        
        /// <summary>
        /// gvMissedCall control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.GridView gvMissedCall;
        
        /// <summary>
        /// TabPanel3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabPanel TabPanel3;
        
        /// <summary>
        /// gvCallBack control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.GridView gvCallBack;
        
        /// <summary>
        /// TabPanel4 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabPanel TabPanel4;
        
        /// <summary>
        /// TabPanel5 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabPanel TabPanel5;
        
        /// <summary>
        /// LiteralScript control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal LiteralScript;
        
        /// <summary>
        /// TabPanel6 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabPanel TabPanel6;
        
        /// <summary>
        /// TabContainer1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.TabContainer TabContainer1;
        
        /// <summary>
        /// UpdatePanel2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        
        /// <summary>
        /// SoftwareBackColor control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlTable SoftwareBackColor;
        
        /// <summary>
        /// lblLoinId control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblLoinId;
        
        /// <summary>
        /// lblLoginTime control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblLoginTime;
        
        /// <summary>
        /// lblExtentionNo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblExtentionNo;
        
        /// <summary>
        /// lblBreakTime control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblBreakTime;
        
        /// <summary>
        /// lblwrap control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblwrap;
        
        /// <summary>
        /// lblExtentionStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblExtentionStatus;
        
        /// <summary>
        /// lblCampaign control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblCampaign;
        
        /// <summary>
        /// lblTerminal control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblTerminal;
        
        /// <summary>
        /// UpdatePanel3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        
        /// <summary>
        /// ErrorMessage control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ErrorMessage;
        
        /// <summary>
        /// ShowError control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
        
        /// <summary>
        /// form1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        private global::System.Data.DataRow dr;
        
        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected new global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        private static string SqlText(string value) {
            return (value ?? string.Empty).Replace("'", "''");
        }
        
        protected void Page_Load(object sender, System.EventArgs e) {
            if (this.Session["Agent_Name"] == null) {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL WHERE Computer_Name = '" + SqlText(this.Request.ServerVariables["remote_addr"].ToString()) + "' AND Extention_No ='" + SqlText(System.Convert.ToString(this.Session["Extention_No"])) + "'");
                this.Response.Redirect("login.aspx", false);
            } else {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE CRM_State = 'AdminLogout' AND Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "' AND Extention_No = '" + SqlText(System.Convert.ToString(this.Session["Extention_No"])) + "'") > 0) {
                    Log_Out();
                }
                ShowError.Visible = false;
                ErrorMessage.Text = string.Empty;
                if (!this.IsPostBack) {
                    lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
                    lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(this.Session["Extention_No"].ToString()) + "'");
                    lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "'"));
                    lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where  Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "'"));
                    lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "'"));
                    dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
                    SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
                    Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
                    lblLoinId.Text = System.Convert.ToString(this.Session["Agent_Name"]);
                    lblExtentionNo.Text = System.Convert.ToString(this.Session["Extention_No"]);
                    lblCampaign.Text = System.Convert.ToString(this.Session["CampaignName"]);
                    lblTerminal.Text = System.Convert.ToString(this.Session["ComputerName"]);
                    DisplayDashBoard(5);
                }
            }
            this.Title = this.Title + " " + System.Convert.ToString(this.Session["CompanyName"]);
        }
        
        protected void Timer1_Tick(object sender, System.EventArgs e) {
            if (this.Session["Extention_No"] != null) {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE()  WHERE Agent_Name = '" + SqlText(lblLoinId.Text) + "' AND Extention_No = '" + SqlText(System.Convert.ToString(this.Session["Extention_No"])) + "'");
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(System.Convert.ToString(this.Session["Extention_No"])) + "' AND (Agent_Name IS NULL OR Agent_Name = '')") > 0) {
                    Log_Out();
                }
            }
        }
        
        protected void gvCallBack_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e) {
            dtTemp = (System.Data.DataTable)this.Session["Callback"];
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + this.Session["Pid"].ToString() + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + this.Session["CampaignId"].ToString());
        }
        
        protected void LoginStatus1_LoggingOut(object sender, System.Web.UI.WebControls.LoginCancelEventArgs e) {
            Log_Out();
        }
        
        protected void LoginStatus2_LoggingOut(object sender, System.Web.UI.WebControls.LoginCancelEventArgs e) {
            Log_Out();
        }
        
        public void Log_Out() {
            this.UpdateCRMState("Logout");
            this.Session["Agent_Name"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL WHERE Computer_Name = '" + SqlText(this.Request.ServerVariables["remote_addr"].ToString()) + "' AND Extention_No ='" + SqlText(System.Convert.ToString(this.Session["Extention_No"])) + "'");
        }
        
        protected void TabContainer1_ActiveTabChanged(object sender, System.EventArgs e) {
            DisplayDashBoard(TabContainer1.ActiveTabIndex);
            UpdatePanel2.Update();
        }
        
        public void DisplayDashBoard(int dashBoardId) {
            switch (dashBoardId) {
                case 0: {
                    dtTemp = FunctionClassObj.GetData("SELECT Disposition,COUNT(Campaign_Id) AS Call FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Agent_Id = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "' AND Campaign_Id = " + System.Convert.ToString(this.Session["CampaignId"]) + " GROUP BY Disposition ORDER BY Disposition ");
                    string totalCall = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Agent_Id = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "' AND Campaign_Id = " + System.Convert.ToString(this.Session["CampaignId"]));
                    dr = dtTemp.NewRow();
                    dr[0] = "Allocated";
                    dr[1] = totalCall;
                    dtTemp.Rows.InsertAt(dr, 0);
                    dr = dtTemp.NewRow();
                    dr[0] = "Total";
                    dr[1] = totalCall;
                    dtTemp.Rows.Add(dr);
                    dr = dtTemp.NewRow();
                    dr[0] = "Callback";
                    dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping WHERE Call_Again_Time IS NOT NULL " + this.Session["CallBack_Condition"].ToString());
                    dtTemp.Rows.Add(dr);
                    gvDispositionCampaign.Caption = "<center><b>Disposition Summery (Campaign)</b></center>";
                    gvDispositionCampaign.DataSource = dtTemp;
                    gvDispositionCampaign.DataBind();
                    return;
                }
                case 1: {
                    dtTemp = FunctionClassObj.GetData("SELECT Disposition,COUNT(Agent_Id) AS Call FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Agent_Id = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "' AND Campaign_Id = " + System.Convert.ToString(this.Session["CampaignId"]) + " AND Last_Call_Time >= convert(varchar, GETDATE(),111) GROUP BY Disposition ORDER BY Disposition ");
                    dr = dtTemp.NewRow();
                    dr[0] = "Allocated";
                    dr[1] = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Agent_Id = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "' AND Campaign_Id = " + System.Convert.ToString(this.Session["CampaignId"]));
                    dtTemp.Rows.InsertAt(dr, 0);
                    dr = dtTemp.NewRow();
                    dr[0] = "Total";
                    dr[1] = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Agent_Id = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "' AND Campaign_Id = " + System.Convert.ToString(this.Session["CampaignId"]) + " AND Last_Call_Time >= convert(varchar, GETDATE(),111) ");
                    dtTemp.Rows.Add(dr);
                    dr = dtTemp.NewRow();
                    dr[0] = "Callback";
                    dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + this.Session["CallBack_Condition"].ToString() + " AND Last_Call_Time >= convert(varchar, GETDATE(),111)");
                    dtTemp.Rows.Add(dr);
                    gvDispositionToday.Caption = "<center><b>Disposition Summery Today</b></center>";
                    gvDispositionToday.DataSource = dtTemp;
                    gvDispositionToday.DataBind();
                    return;
                }
                case 2: {
                    dtTemp = FunctionClassObj.GetData("SELECT Phone_No,Count(Phone_No) Missed_Call FROM Process_" + this.Session["pid"].ToString() + "_Log Campaign_Mapping WHERE CallType = 'Missed' AND Agent_Name = '" + SqlText(this.Session["Agent_Name"].ToString()) + "' AND Campaign_Id = " + this.Session["CampaignId"].ToString() + " AND End_Time >= convert(varchar, GETDATE(),111) GROUP BY Phone_No");
                    gvMissedCall.Caption = "<center><b>Missed Call Details</b></center>";
                    gvMissedCall.DataSource = dtTemp;
                    gvMissedCall.DataBind();
                    return;
                }
                case 3: {
                    string query = "SELECT row_number() over (Order By Call_Again_Time) SrNo,Phone_No [Phone No],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [CallBackTime] FROM Process_" + this.Session["Pid"].ToString() + "_Master  JOIN Campaign_" + this.Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + this.Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + this.Session["CallBack_Condition"].ToString() + " AND Call_Again_Time <= GETDATE() ORDER BY Call_Again_Time";
                    dtTemp = FunctionClassObj.GetData(query);
                    gvCallBack.Caption = "<center><b>CallBack Details</b></center>";
                    gvCallBack.DataSource = dtTemp;
                    gvCallBack.DataBind();
                    return;
                }
                case 5:
                    LiteralScript.Text = this.Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master,Process WHERE Script_Master.Script_Id = Process.Agent_Dashboard_Script AND Pid = " + System.Convert.ToString(this.Session["pid"])));
                    return;
                default:
                    return;
            }
        }
        
        protected void btnRefresh_Click(object sender, System.EventArgs e) {
            DisplayDashBoard(1);
            lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(this.Session["Extention_No"].ToString()) + "'");
            lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "'"));
            lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where  Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "'"));
            lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(System.Convert.ToString(this.Session["Agent_Name"])) + "'"));
        }
    }
}

#pragma warning restore 1591
