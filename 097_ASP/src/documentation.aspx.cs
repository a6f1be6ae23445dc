#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// ZensaVik_Documentation class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class ZensaVik_Documentation : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// Head1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        
        /// <summary>
        /// ScriptManager1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// RequiredFieldValidator1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        
        /// <summary>
        /// RequiredFieldValidator1_ValidatorCalloutExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;
        
        /// <summary>
        /// RequiredFieldValidator2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        
        /// <summary>
        /// RequiredFieldValidator2_ValidatorCalloutExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator2_ValidatorCalloutExtender;
        
        /// <summary>
        /// RequiredFieldValidator4 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        
        /// <summary>
        /// RequiredFieldValidator4_ValidatorCalloutExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator4_ValidatorCalloutExtender;
        
        /// <summary>
        /// RequiredFieldValidator3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        
        /// <summary>
        /// RequiredFieldValidator3_ValidatorCalloutExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator3_ValidatorCalloutExtender;
        
        /// <summary>
        /// lblUniqueId control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblUniqueId;
        
        /// <summary>
        /// lblfilePath control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblfilePath;
        
        /// <summary>
        /// Registration_Id control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Registration_Id;
        
        /// <summary>
        /// Register_Id control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Register_Id;
        
        /// <summary>
        /// Document_Id control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Document_Id;
        
        /// <summary>
        /// Individual_Id control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Individual_Id;
        
        /// <summary>
        /// Name control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Name;
        
        /// <summary>
        /// Place control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Place;
        
        /// <summary>
        /// Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Date;
        
        /// <summary>
        /// Date_CalendarExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender Date_CalendarExtender;
        
        /// <summary>
        /// Reg_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Reg_Date;
        
        /// <summary>
        /// Date0_CalendarExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender Date0_CalendarExtender;
        
        /// <summary>
        /// Document_Available control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Document_Available;
        
        /// <summary>
        /// Document_in_Office control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Document_in_Office;
        
        /// <summary>
        /// SAC_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox SAC_Date;
        
        /// <summary>
        /// SAC_Date_CalendarExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender SAC_Date_CalendarExtender;
        
        /// <summary>
        /// Document_Att control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Document_Att;
        
        /// <summary>
        /// AT_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox AT_Date;
        
        /// <summary>
        /// AT_Date_CalendarExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender AT_Date_CalendarExtender;
        
        /// <summary>
        /// Translation_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Translation_Date;
        
        /// <summary>
        /// CalendarExtender1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        
        /// <summary>
        /// Notary_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Notary_Date;
        
        /// <summary>
        /// CalendarExtender2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
        
        /// <summary>
        /// Collector_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Collector_Date;
        
        /// <summary>
        /// CalendarExtender3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender3;
        
        /// <summary>
        /// Apostile_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Apostile_Date;
        
        /// <summary>
        /// CalendarExtender4 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender4;
        
        /// <summary>
        /// Sent_to_PT_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Sent_to_PT_Date;
        
        /// <summary>
        /// CalendarExtender5 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender5;
        
        /// <summary>
        /// Doc_Reached control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Doc_Reached;
        
        /// <summary>
        /// Received_in_PT_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Received_in_PT_Date;
        
        /// <summary>
        /// CalendarExtender6 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender6;
        
        /// <summary>
        /// Submitted_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Submitted_Date;
        
        /// <summary>
        /// CalendarExtender7 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender7;
        
        /// <summary>
        /// Concluded_Date control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Concluded_Date;
        
        /// <summary>
        /// CalendarExtender8 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender8;
        
        /// <summary>
        /// Document_Submitted control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList Document_Submitted;
        
        /// <summary>
        /// P_start control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox P_start;
        
        /// <summary>
        /// P_start_CalendarExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender P_start_CalendarExtender;
        
        /// <summary>
        /// P_End control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox P_End;
        
        /// <summary>
        /// P_End_CalendarExtender control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::AjaxControlToolkit.CalendarExtender P_End_CalendarExtender;
        
        /// <summary>
        /// FileUpload1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        
        /// <summary>
        /// Comment control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox Comment;
        
        /// <summary>
        /// btnUpdate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        
        /// <summary>
        /// lblMsg control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblMsg;
        
        /// <summary>
        /// GridView1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.GridView GridView1;
        
        /// <summary>
        /// UpdatePanel1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        
        /// <summary>
        /// form1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected new global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Master property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        public new global::ReportMasterPage Master {
            get {
                return ((global::ReportMasterPage)(base.Master));
            }
        }
        
        private global::FunciotnClass FunciotnClassObj = new global::FunciotnClass();
        
        private global::System.Data.DataTable dtTemp = new global::System.Data.DataTable();
        
        protected void Page_Load(object sender, global::System.EventArgs e) {
            if (!IsPostBack) {
                if (Request.QueryString["Master_Id"] != null) {
                    GetData();
                }
                BindDropDown(ref Registration_Id, "SELECT Registration_Id,Registration_Type FROM VW_Registration_Master ORDER BY 2");
                BindDropDown(ref Register_Id, "SELECT Register_Id,Register_Type FROM VW_Register_Master ORDER BY 2");
                BindDropDown(ref Individual_Id, "SELECT Individual_Id,Individual_Type FROM VW_Individual_Master ORDER BY 2");
                BindDropDown(ref Document_Id, "SELECT Document_Id,Document_Type FROM VW_Document_Master ORDER BY 2");
            }
            ScriptManager1.RegisterPostBackControl(btnUpdate);
        }
        
        private void GetData() {
            dtTemp = FunciotnClassObj.GetData("SELECT SrNo, CASE WHEN RegType=1 THEN Registration_Type ELSE '' END Registration_Type, CASE WHEN RegisterType=1 THEN Register_Type ELSE '' END Register_Type , Document_Att,Document_Type,CONVERT(VARCHAR,SAC_Date,103)SAC_Date,CONVERT(VARCHAR,AT_Date,103) AT_Date,  CONVERT(VARCHAR,Translation_Date,103)Translation_Date,CONVERT(VARCHAR,Notary_Date,103)Notary_Date,CONVERT(VARCHAR,Collector_Date,103)Collector_Date,CONVERT(VARCHAR,Apostile_Date,103)Apostile_Date,CONVERT(VARCHAR,Sent_to_PT_Date,103)Sent_to_PT_Date,CONVERT(VARCHAR,Received_in_PT_Date,103)Received_in_PT_Date,CONVERT(VARCHAR,Submitted_Date,103)Submitted_Date,CONVERT(VARCHAR,Concluded_Date,103)Concluded_Date,Document_Submitted,Color,Unique_Id,Master_Id, Individual_Type,Place,CONVERT(VARCHAR,Date,103)Date,Convert(VARCHAR,Reg_Date,103)Reg_Date,Name,Comment,Document_Available, Document_IN_Office,Attachment,CASE WHEN Attachment IS NULL OR Attachment ='' THEN 'No Attachment' ELSE 'Attachment' END Attachment_Name,Doc_Reached   FROM (SELECT  Row_Number() OVER (PARTITION BY Registration_Type ORDER BY Registration_Type,Register_Type) RegType, Row_Number() OVER (PARTITION BY Registration_Type,Register_Type ORDER BY Registration_Type,Register_Type) RegisterType, Row_Number() OVER (ORDER BY Registration_Type,Register_Type) SrNo, Document_Att,Document_Submitted,Color,Unique_Id,Master_Id,Registration_Type, Register_Type,Document_Type,Individual_Type,Place,CONVERT(VARCHAR,Date,103)Date,Convert(VARCHAR,Reg_Date,103)Reg_Date,Name,Comment,Document_Available, Document_IN_Office,Attachment,CASE WHEN Attachment IS NULL OR Attachment ='' THEN 'No Attachment' ELSE 'Attachment' END Attachment_Name,Doc_Reached,AT_Date,SAC_Date,CONVERT(VARCHAR,Translation_Date,103)Translation_Date,CONVERT(VARCHAR,Notary_Date,103)Notary_Date,CONVERT(VARCHAR, Collector_Date, 103)Collector_Date, CONVERT(VARCHAR, Apostile_Date, 103)Apostile_Date,CONVERT(VARCHAR, Sent_to_PT_Date, 103)Sent_to_PT_Date, CONVERT(VARCHAR, Received_in_PT_Date, 103)Received_in_PT_Date,CONVERT(VARCHAR, Submitted_Date, 103)Submitted_Date, CONVERT(VARCHAR, Concluded_Date, 103)Concluded_Date  FROM VW_Documentation  JOIN VW_Document_Master ON VW_Document_Master.Document_Id=VW_Documentation.Document_Id JOIN VW_Individual_Master ON VW_Individual_Master.Individual_Id=VW_Documentation.Individual_Id JOIN VW_Register_Master ON VW_Register_Master.Register_Id=VW_Documentation.Register_Id JOIN VW_Registration_Master ON VW_Registration_Master.Registration_Id=VW_Documentation.Registration_Id  WHERE Master_Id=" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) + " )AS MainTable ORDER BY SrNo,Register_Type");
            ViewState["dtDoc"] = dtTemp;
            GridView1.DataSource = dtTemp;
            GridView1.DataBind();
        }
        
        protected void GridView1_RowDataBound(object sender, global::System.Web.UI.WebControls.GridViewRowEventArgs e) {
            if (e.Row.RowType == global::System.Web.UI.WebControls.DataControlRowType.DataRow) {
                e.Row.BackColor = global::System.Drawing.Color.FromName("#" + dtTemp.Rows[e.Row.RowIndex]["Color"].ToString());
            }
        }
        
        public void BindDropDown(ref global::System.Web.UI.WebControls.DropDownList templist, string sql) {
            try {
                templist.Items.Clear();
                global::System.Data.DataTable table = FunciotnClassObj.GetData(sql);
                templist.DataSource = table;
                if (table.Rows.Count > 0) {
                    templist.DataValueField = table.Columns[0].ToString();
                    templist.DataTextField = table.Columns[1].ToString();
                    templist.DataBind();
                }
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            } catch (global::System.Exception ex) {
                throw new global::System.Exception("Application Error Bind DropDown :" + ex.Message);
            }
        }
        
        protected void btnDelete_Click(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.Button button = (global::System.Web.UI.WebControls.Button)sender;
            FunciotnClassObj.ExecuteCommand("Delete FROM VW_Documentation WHERE Unique_Id=" + FunciotnClassObj.StringToInt(button.CommandArgument));
            lblMsg.Text = "Record Deleted Sucessfully";
            GetData();
        }
        
        public string ConvertMdyWithNull(string dmy) {
            if (string.IsNullOrEmpty(dmy) || dmy == "Null") {
                return "NULL";
            }
            string[] parts = dmy.Split('/');
            string mdy = parts[1] + "/" + parts[0] + "/" + parts[2];
            return "'" + mdy.Replace("'", "''") + "'";
        }
        
        protected void btnEdit_Click(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.Button button = (global::System.Web.UI.WebControls.Button)sender;
            dtTemp = FunciotnClassObj.GetData("SELECT Row_Number() OVER (ORDER BY Unique_Id) SrNo,Document_Att,Document_Submitted, Name,Unique_Id,Master_Id,Registration_ID,Register_Id,Document_Id,Individual_Id,Place,Date,Reg_Date,Comment,Document_Available,Document_IN_Office,Attachment,Doc_Reached,P_start,P_End,AT_Date,SAC_Date,Translation_Date,Notary_Date,Collector_Date,Apostile_Date,Sent_to_PT_Date,Received_in_PT_Date,Submitted_Date,Concluded_Date  FROM VW_Documentation WHERE Unique_Id=" + FunciotnClassObj.StringToInt(button.CommandArgument));
            if (dtTemp.Rows.Count > 0) {
                global::System.Data.DataRow row = dtTemp.Rows[0];
                FunciotnClassObj.SelectValue(ref Registration_Id, row["Registration_Id"].ToString());
                FunciotnClassObj.SelectValue(ref Register_Id, row["Register_Id"].ToString());
                FunciotnClassObj.SelectValue(ref Individual_Id, row["Individual_Id"].ToString());
                FunciotnClassObj.SelectValue(ref Document_Id, row["Document_Id"].ToString());
                FunciotnClassObj.SelectValue(ref Document_Att, row["Document_Att"].ToString());
                Name.Text = row["Name"].ToString();
                Place.Text = row["Place"].ToString();
                Date.Text = FunciotnClassObj.DateToMDYDate(row["Date"].ToString());
                Reg_Date.Text = FunciotnClassObj.DateToMDYDate(row["Reg_Date"].ToString());
                Comment.Text = row["Comment"].ToString();
                FunciotnClassObj.SelectValue(ref Document_Available, row["Document_Available"].ToString());
                FunciotnClassObj.SelectValue(ref Document_in_Office, row["Document_IN_Office"].ToString());
                FunciotnClassObj.SelectValue(ref Doc_Reached, row["Doc_Reached"].ToString());
                FunciotnClassObj.SelectValue(ref Document_Submitted, row["Document_Submitted"].ToString());
                lblUniqueId.Text = row["Unique_Id"].ToString();
                lblfilePath.Text = row["Attachment"].ToString();
                P_start.Text = FunciotnClassObj.DateToMDYDate(row["P_start"].ToString());
                P_End.Text = FunciotnClassObj.DateToMDYDate(row["P_End"].ToString());
                AT_Date.Text = FunciotnClassObj.DateToMDYDate(row["AT_Date"].ToString());
                SAC_Date.Text = FunciotnClassObj.DateToMDYDate(row["SAC_Date"].ToString());
                Translation_Date.Text = FunciotnClassObj.DateToMDYDate(row["Translation_Date"].ToString());
                Notary_Date.Text = FunciotnClassObj.DateToMDYDate(row["Notary_Date"].ToString());
                Collector_Date.Text = FunciotnClassObj.DateToMDYDate(row["Collector_Date"].ToString());
                Apostile_Date.Text = FunciotnClassObj.DateToMDYDate(row["Apostile_Date"].ToString());
                Sent_to_PT_Date.Text = FunciotnClassObj.DateToMDYDate(row["Sent_to_PT_Date"].ToString());
                Received_in_PT_Date.Text = FunciotnClassObj.DateToMDYDate(row["Received_in_PT_Date"].ToString());
                Submitted_Date.Text = FunciotnClassObj.DateToMDYDate(row["Submitted_Date"].ToString());
                Concluded_Date.Text = FunciotnClassObj.DateToMDYDate(row["Concluded_Date"].ToString());
            }
            GetData();
        }
        
        protected void btnUpdate_Click(object sender, global::System.EventArgs e) {
            string existsSql = "SELECT 1 FROM VW_Documentation WHERE Master_Id=" + FunciotnClassObj.StringToInt(global::System.Convert.ToString(Request.QueryString["Master_Id"]))
                + " AND Document_Id=" + Document_Id.SelectedValue
                + " AND Individual_Id=" + Individual_Id.SelectedValue;
            if (FunciotnClassObj.ExecuteScalar(existsSql) > 0 && FunciotnClassObj.StringToInt(lblUniqueId.Text) <= 0) {
                lblMsg.Text = "Record Already Exist for This Document  and Document Of !!";
                GetData();
                return;
            }
            if (FunciotnClassObj.StringToInt(global::System.Convert.ToString(Request.QueryString["Master_Id"])) <= 0) {
                lblMsg.Text = "Master Id Required !!";
                return;
            }
            string fileName = "";
            if (FileUpload1.HasFile) {
                string ext = global::System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName).Trim().ToLowerInvariant();
                if (global::System.Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".axd", ".svc", ".master", ".config", ".cshtml", ".vbhtml", ".cs", ".vb", ".soap", ".rem", ".php", ".exe", ".dll", ".bat", ".cmd" }, ext) >= 0) {
                    lblMsg.Text = "File type not allowed !!";
                    GetData();
                    return;
                }
                fileName = global::System.DateTime.Now.ToString("yyyyMMddhhmmssms")
                    + Register_Id.SelectedValue + "_"
                    + Document_Id.SelectedValue + "_"
                    + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString())
                    + global::System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
                FileUpload1.SaveAs(Server.MapPath("VWDocuments\\" + fileName));
            }
            if (FunciotnClassObj.StringToInt(lblUniqueId.Text) > 0) {
                string attachment = fileName == "" ? lblfilePath.Text : "VWDocuments/" + fileName;
                string updateSql = "UPDATE VW_Documentation SET Registration_ID = " + Registration_Id.SelectedValue
                    + ",Register_Id=" + Register_Id.SelectedValue
                    + ",Document_Id=" + Document_Id.SelectedValue
                    + ",Individual_Id=" + Individual_Id.SelectedValue
                    + ",Place='" + Place.Text.Trim().Replace("'", "''")
                    + "',Date=" + ConvertMdyWithNull(Date.Text.Replace("'", "''"))
                    + ",Reg_Date=" + ConvertMdyWithNull(Reg_Date.Text.Replace("'", "''"))
                    + ",Name='" + Name.Text.Trim().Replace("'", "''")
                    + "',Comment='" + Comment.Text.Trim().Replace("'", "''")
                    + "',Document_Available ='" + Document_Available.SelectedValue
                    + "',Document_IN_Office='" + Document_in_Office.SelectedValue
                    + "',Attachment='" + attachment.Replace("'", "''")
                    + "',Doc_Reached ='" + Doc_Reached.SelectedValue
                    + "',Document_Submitted ='" + Document_Submitted.SelectedValue
                    + "',Document_Att='" + Document_Att.SelectedValue
                    + "',P_start=" + ConvertMdyWithNull(P_start.Text)
                    + ",P_End=" + ConvertMdyWithNull(P_End.Text)
                    + ",AT_Date=" + ConvertMdyWithNull(AT_Date.Text)
                    + ",SAC_Date=" + ConvertMdyWithNull(SAC_Date.Text)
                    + ",Translation_Date=" + ConvertMdyWithNull(Translation_Date.Text)
                    + ",Notary_Date=" + ConvertMdyWithNull(Notary_Date.Text)
                    + ",Collector_Date=" + ConvertMdyWithNull(Collector_Date.Text)
                    + ",Apostile_Date=" + ConvertMdyWithNull(Apostile_Date.Text)
                    + ",Sent_to_PT_Date=" + ConvertMdyWithNull(Sent_to_PT_Date.Text)
                    + ",Received_in_PT_Date=" + ConvertMdyWithNull(Received_in_PT_Date.Text)
                    + ",Submitted_Date=" + ConvertMdyWithNull(Submitted_Date.Text)
                    + ",Concluded_Date=" + ConvertMdyWithNull(Concluded_Date.Text)
                    + " WHERE Unique_id=" + lblUniqueId.Text;
                FunciotnClassObj.ExecuteCommand(updateSql);
                lblMsg.Text = "Record Update Sucessfully !!";
                lblUniqueId.Text = "0";
            } else {
                string attachment = fileName == "" ? "" : "VWDocuments/" + fileName;
                string insertSql = "INSERT INTO VW_Documentation([Master_Id],[Registration_ID],[Register_Id],[Document_Id],[Individual_Id],[Place],[Date],[Name],[Comment],[Document_Available],[Document_IN_Office],[Attachment],[Doc_Reached],Reg_Date,Document_Submitted,Document_Att,P_Start,P_END,AT_Date,SAC_Date,Translation_Date,Notary_Date,Collector_Date,Apostile_Date,Sent_to_PT_Date,Received_in_PT_Date,Submitted_Date,Concluded_Date)VALUES("
                    + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString())
                    + "," + Registration_Id.SelectedValue
                    + "," + Register_Id.SelectedValue
                    + "," + Document_Id.SelectedValue
                    + "," + Individual_Id.SelectedValue
                    + ",'" + Place.Text.Trim().Replace("'", "''")
                    + "'," + ConvertMdyWithNull(Date.Text.Trim().Replace("'", "''"))
                    + ",'" + Name.Text.Trim().Replace("'", "''")
                    + "','" + Comment.Text.Trim().Replace("'", "''")
                    + "','" + Document_Available.SelectedValue
                    + "','" + Document_in_Office.SelectedValue
                    + "','" + attachment.Replace("'", "''")
                    + "','" + Doc_Reached.SelectedValue
                    + "'," + ConvertMdyWithNull(Reg_Date.Text.Trim().Replace("'", "''"))
                    + ",'" + Document_Submitted.SelectedValue
                    + "','" + Document_Att.SelectedValue
                    + "'," + ConvertMdyWithNull(P_start.Text)
                    + "," + ConvertMdyWithNull(P_End.Text)
                    + "," + ConvertMdyWithNull(AT_Date.Text)
                    + "," + ConvertMdyWithNull(SAC_Date.Text)
                    + "," + ConvertMdyWithNull(Translation_Date.Text)
                    + "," + ConvertMdyWithNull(Notary_Date.Text)
                    + "," + ConvertMdyWithNull(Collector_Date.Text)
                    + "," + ConvertMdyWithNull(Apostile_Date.Text)
                    + "," + ConvertMdyWithNull(Sent_to_PT_Date.Text)
                    + "," + ConvertMdyWithNull(Received_in_PT_Date.Text)
                    + "," + ConvertMdyWithNull(Submitted_Date.Text)
                    + "," + ConvertMdyWithNull(Concluded_Date.Text)
                    + ")";
                FunciotnClassObj.ExecuteCommand(insertSql);
                lblMsg.Text = "Record saved Sucessfully !!";
            }
            GetData();
            Document_Id.SelectedIndex = 0;
            Document_Att.SelectedIndex = Document_Available.SelectedIndex = Document_in_Office.SelectedIndex = Document_Id.SelectedIndex = Individual_Id.SelectedIndex = Doc_Reached.SelectedIndex = Document_Submitted.SelectedIndex = -1;
            SAC_Date.Text = AT_Date.Text = Place.Text = Date.Text = Name.Text = Reg_Date.Text = Comment.Text = Translation_Date.Text = Notary_Date.Text = Collector_Date.Text = Apostile_Date.Text = Sent_to_PT_Date.Text = Received_in_PT_Date.Text = Submitted_Date.Text = Concluded_Date.Text = "";
        }
    }
}

#pragma warning restore 1591
