/*
 * Lists the dialing files of a chosen process and campaign with per-file call counts, and lets the
 * user change each file's active, deletion, callback-retain, priority and expiry settings. It also
 * shows a per-campaign breakdown for one chosen file, and runs an external eligibility check over
 * every number in a file. Tables are named per process, so every query is built by concatenating
 * the process id; process 7, for example, reads File_7_Master and Campaign_7_Mapping. Page_Load
 * fills the right labels and both process lists, and the selection handlers fill the dependent
 * lists. Search, save and file selection all end in BindGrid, which reads MultiView1's active view
 * to pick its query and grid.
 */
using System;
using System.Net;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Data.SqlClient;

/// <summary>
/// Session must be available because the queries filter on the UserId and UserCampaignId session
/// values.
/// </summary>
public class FileMaster : MyDataPage, IRequiresSessionState
{
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile) this.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    protected ImageButton imgBtnSave;

    protected ImageButton imgBtnCancel;

    protected CompareValidator CompareValidator2;

    protected CompareValidator CompareValidator1;

    protected UpdatePanel UpdatePanel2;

    protected RadioButtonList File_Options;

    protected DropDownList Process_Name;

    protected ImageButton imgBtnProcessName;

    protected DropDownList sCampaign_Name;

    protected ImageButton imgBtnCampaign;

    protected TextBox File_Id;

    protected TextBox File_Id_To;

    protected TextBox File_Name;

    protected RadioButtonList File_Status;

    protected ImageButton imgBtnSearch;

    protected GridView gvFileName;

    protected View View1;

    protected DropDownList DdlProcess;

    protected CompareValidator CompareValidator3;

    protected DropDownList DdlFileName;

    protected CompareValidator CompareValidator4;

    protected GridView GridView1;

    protected Panel Panel2;

    protected View View2;

    protected MultiView MultiView1;

    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;

    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;

    protected UpdatePanel UpdatePanel1;

    protected UpdateProgress UpdateProgress1;

    protected Label lblCurrentPosition;

    protected Label lblRowId;

    protected Label lblMode;
    
    /// <summary>
    /// This label and the next two are filled by IsAuthenticatedUser through ref parameters in
    /// Page_Load; save and bind compare their lower-cased Text with "false" to deny an action.
    /// </summary>
    protected Label lblAddRight;

    protected Label lblEditRight;

    protected Label lblDelRight;

    public new Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)((System.Web.UI.Page)this).Master;
        }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        // The base page receives the page file name, the name without extension and the session
        // user id, and writes the add, edit and delete rights into the three labels, which later
        // handlers read.
        base.IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref this.lblAddRight, ref this.lblEditRight, ref this.lblDelRight);
        // The lists are bound only on the first request, so a postback keeps the user's current
        // selections instead of rebinding.
        if (!base.IsPostBack) {
            // Ensures the log table written by btnChkEligibility_Click exists; Log_Date is filled
            // by the database default at insert time.
            FunctionClassObj.CreateTable("Garrivia_API_LOG", "Phone_No VARCHAR(16),PromotionId VARCHAR(30),Master_ID INT,APIResponse VARCHAR(500),Log_Date DATETIME Default GETDATE()");

            // Both process lists show only active processes on which the session user has view
            // rights, ordered by name.
            FunctionClassObj.BindDropDown(ref this.Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");

            FunctionClassObj.BindDropDown(ref this.DdlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    /// <summary>
    /// The header checkbox copies its own state onto every grid row's isActive checkbox; nothing is
    /// saved until imgBtnSave_Click runs.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, System.EventArgs e) {
        for (int i = 0; i < gvFileName.Rows.Count; i++) {
            CheckBox chkIsActive = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isActive");
            chkIsActive.Checked = ((CheckBox)(sender)).Checked;
        }
    }

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e) {
        // "--Select--" is compared as the value of the placeholder item, so choosing the
        // placeholder takes the else branch.
        if (Process_Name.SelectedValue != "--Select--") {
            // Campaigns are limited to the chosen process and to the comma-separated ids in
            // Session["UserCampaignId"], which are placed inside the IN list.
            FunctionClassObj.BindDropDown(ref this.sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Campaign_Id IN(" + Convert.ToString(Session["UserCampaignId"]) + ") ORDER BY Campaign_Name");
        }
        else {
            // No process id is -1, so this yields no campaign rows and leaves only the first list
            // item.
            FunctionClassObj.BindDropDown(ref this.sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        }

        // Items[0] must exist even when the query returns no rows; its value is set to "0" so
        // StringToInt gives campaign 0 when it is selected.
        sCampaign_Name.Items[0].Value = "0";
        // The grid is cleared because save picks its table from Process_Name; rows from the
        // previous process would otherwise be written to the new process's table.
        gvFileName.DataSource = null;
        gvFileName.DataBind();
        gvFileName.Visible = false;
    }

    /// <summary>
    /// Requires the edit right, then issues one UPDATE per grid row; the file id comes from the
    /// isActive checkbox's ToolTip.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e) {
        if (lblEditRight.Text.ToLower() == "false") {
            Master.DisplayError("Access denied!");
            return;
        }
        try {
            var processId = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
            for (int i = 0; i < gvFileName.Rows.Count; i++) {
                CheckBox chkIsActive = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isActive");
                CheckBox chkIsDeleted = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Mark_For_Deletion");
                CheckBox chkRetainCallBack = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Retain_CallBack");
                TextBox txtFilePriority = (TextBox)gvFileName.Rows[i].Cells[0].FindControl("File_Priority");
                TextBox txtValidUpTo = (TextBox)gvFileName.Rows[i].Cells[0].FindControl("Valid_Up_To");
                // Marking a file for deletion forces it inactive; a row with both boxes checked is
                // saved as isActive 'False' and Mark_For_Deletion 'True'.
                if (chkIsDeleted.Checked) {
                    chkIsActive.Checked = false;
                }
                // Booleans concatenate as 'True' or 'False'. DateToMDYWithNull's output is
                // inserted without quotes, so that helper must supply a complete SQL expression
                // for Valid_Up_To.
                FunctionClassObj.ExecuteCommand("UPDATE File_" + processId + "_Master SET isActive = '" + chkIsActive.Checked + "'" + ",Mark_For_Deletion = '" + chkIsDeleted.Checked + "'" + ",Retain_CallBack='" + chkRetainCallBack.Checked + "'" + ",File_Priority = " + FunctionClassObj.StringToInt(txtFilePriority.Text) + ",Valid_Up_To=" + FunctionClassObj.DateToMDYWithNull(txtValidUpTo.Text.Trim()) + " WHERE File_ID ='" + chkIsActive.ToolTip.Replace("'", "''") + "'");
                base.AddUserLog("File Status Changed File " + chkIsActive.ToolTip + " isActive " + chkIsActive.Checked + " Mark_For_Deletion " + chkIsDeleted.Checked);
            }
            // Rebinding refreshes the counts and the priority order; files just marked for
            // deletion disappear because BindGrid filters Mark_For_Deletion = 0.
            this.BindGrid();
            Master.DisplayMessage("Record Saved.");
        }
        catch (Exception exception) {
            Master.DisplayError("Error : " + exception.Message);
            return;
        }
    }

    /// <summary>
    /// Resets the process list, empties the campaign list and hides the grid without rebinding it.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e) {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref this.sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        gvFileName.Visible = false;
    }

    /// <summary>
    /// Same pattern as chkSelectAll_CheckedChanged, applied to the Mark_For_Deletion checkboxes.
    /// </summary>
    protected void chkSelectAllForDelete_CheckedChanged(object sender, System.EventArgs e) {
        for (int i = 0; i < gvFileName.Rows.Count; i++) {
            CheckBox chkIsDeleted = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Mark_For_Deletion");
            chkIsDeleted.Checked = ((CheckBox)(sender)).Checked;
        }
    }

    /// <summary>
    /// Same pattern, applied to the Retain_CallBack checkboxes.
    /// </summary>
    protected void chkSelectAllForRetain_CallBack_CheckedChanged(object sender, System.EventArgs e) {
        for (int i = 0; i < gvFileName.Rows.Count; i++) {
            CheckBox chkRetainCallBack = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Retain_CallBack");
            chkRetainCallBack.Checked = ((CheckBox)(sender)).Checked;
        }
    }

    /// <summary>
    /// Fills gvFileName under view 0 and GridView1 under view 1, storing the query result in
    /// dtMain.
    /// </summary>
    private void BindGrid() {
        var processId = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
        if (MultiView1.ActiveViewIndex == 0) {
            var campaignId = FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);
            // Every row carries the process and campaign ids as constant columns. The CASE sums
            // split a file's numbers into dialed, DND (Stop_Calling), agent- or system-disposed,
            // not dialed, fresh, rescheduled and call-again counts. Incoming Call files and files
            // marked for deletion are excluded.
            string strData = "SELECT " + processId + " PID," + campaignId + "CID,File_" + processId + "_Master.File_Id,IsActive,ISNULL(Retain_CallBack,0) Retain_CallBack,CONVERT(VARCHAR,Valid_Up_To,103)Valid_Up_To,File_Name,File_Priority,COUNT(SrNo) Total, SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber,SUM(CASE WHEN Stop_Calling = 1 THEN 1 ELSE 0 END) DND, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL ) THEN 1 ELSE 0 END) SystemDisposed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain FROM File_" + processId + "_Master JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + processId + "_Master.File_Id " + " WHERE File_Name != 'Incoming Call' AND Mark_For_Deletion = 0 AND C1.Campaign_Id =" + campaignId;
            // With both ids above zero the range is inclusive: From 10 and To 20 give >= 10 here
            // and <= 20 at the next test. From 10 alone gives = 10, and To 20 alone gives only <=
            // 20.
            if ((FunctionClassObj.StringToInt(File_Id.Text) > 0) && (FunctionClassObj.StringToInt(File_Id_To.Text) > 0))
                strData = strData + " AND File_" + processId + "_Master.File_Id >= " + FunctionClassObj.StringToInt(File_Id.Text);
            else if (FunctionClassObj.StringToInt(File_Id.Text) > 0)
                strData = strData + " AND File_" + processId + "_Master.File_Id = " + FunctionClassObj.StringToInt(File_Id.Text);
            if (FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
                strData = strData + " AND File_" + processId + "_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text);
            // File_Status index 1 keeps active files and index 2 keeps inactive ones; any other
            // index applies no status filter.
            if (File_Status.SelectedIndex == 1)
                strData = strData + " AND File_" + processId + "_Master.IsActive = 1 ";
            if (File_Status.SelectedIndex == 2)
                strData = strData + " AND File_" + processId + "_Master.IsActive = 0 ";
            // Single quotes are removed from the name before it is placed in the LIKE pattern, and
            // it matches anywhere in File_Name.
            if (!string.IsNullOrEmpty(File_Name.Text))
                strData = strData + " AND File_" + processId + "_Master.File_Name LIKE '%" + File_Name.Text.Replace("'", "") + "%'";
            // The GROUP BY lists each non-aggregated select expression, including the ISNULL and
            // CONVERT forms, so that each file yields one row.
            strData = strData + " GROUP BY File_" + processId + "_Master.File_Id,File_Name,IsActive,File_Priority,ISNULL(Retain_CallBack,0),CONVERT(VARCHAR,Valid_Up_To,103) ORDER BY File_Priority,File_" + processId + "_Master.File_Id";
            dtMain = FunctionClassObj.GetData(strData);
            if (dtMain.Rows.Count > 0) {
                // Column 13 is hidden when the user lacks the delete right; the index depends on
                // the column order in the page markup.
                if (lblDelRight.Text.ToLower() == "false") {
                    gvFileName.Columns[13].Visible = false;
                }
                gvFileName.DataSource = dtMain;
                gvFileName.DataBind();
                gvFileName.Visible = true;
            }
            else {
                Master.DisplayError("No File Found for this campaign.");
                gvFileName.Visible = false;
            }
        }
        else {
            // The breakdown view takes its process from DdlProcess rather than Process_Name. It
            // groups one file's numbers by campaign, and its DND counts Do_Not_Call, whereas the
            // file list counts Stop_Calling.
            processId = FunctionClassObj.StringToInt(DdlProcess.SelectedValue);
            string strData = "SELECT File_Name,Campaign_Name,COUNT(SrNo) Total, SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber,SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL) THEN 1 ELSE 0 END) SystemDisposed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain FROM Campaign_" + FunctionClassObj.StringToInt(DdlProcess.SelectedValue) + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id " + " JOIN File_" + processId + "_Master ON File_" + processId + "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 AND File_" + processId + "_Master.File_ID = " + FunctionClassObj.StringToInt(DdlFileName.SelectedValue) + " GROUP BY Campaign_Name,File_Name ORDER BY File_Name,Campaign_Name";
            dtMain = FunctionClassObj.GetData(strData);
            if (dtMain.Rows.Count > 0) {
                GridView1.DataSource = dtMain;
                GridView1.DataBind();
                GridView1.Visible = true;
            }
            else
                GridView1.Visible = false;
        }
    }

    protected void File_Options_SelectedIndexChanged(object sender, EventArgs e) {
        // Index 0 returns to the file list, resets both selections and enables save and cancel.
        // Any other index shows the breakdown view with save and cancel disabled and the detail
        // grid hidden until a file is chosen.
        if (File_Options.SelectedIndex == 0) {
            Process_Name.SelectedIndex = sCampaign_Name.SelectedIndex = 0;
            this.MultiView1.ActiveViewIndex = 0;
            imgBtnCancel.Enabled = imgBtnSave.Enabled = true;
        }
        else {
            this.MultiView1.ActiveViewIndex = 1;
            imgBtnCancel.Enabled = imgBtnSave.Enabled = GridView1.Visible = false;
        }
    }

    protected void DdlProcess_SelectedIndexChanged(object sender, EventArgs e) {
        // Lists only files that have at least one mapping row in the chosen process; DISTINCT
        // collapses a file mapped to several campaigns into one item.
        if (DdlProcess.SelectedValue != "--Select--") {
            var processId = FunctionClassObj.StringToInt(DdlProcess.SelectedValue);
            var mappingProcessId = FunctionClassObj.StringToInt(DdlProcess.SelectedValue);
            FunctionClassObj.BindDropDown(ref this.DdlFileName, "SELECT DISTINCT File_" + processId + "_Master.[File_Id],[File_Name] FROM File_" + processId + "_Master JOIN Campaign_" + mappingProcessId + "_Mapping ON Campaign_" + mappingProcessId + "_Mapping.File_Id = File_" + processId + "_Master.File_Id ORDER BY [FILE_NAME]");
        }
        else {
            // WHERE 1 = 0 returns no rows, so only the first item remains; the table name here
            // comes from Process_Name.
            FunctionClassObj.BindDropDown(ref this.DdlFileName, "SELECT File_Id,File_Name FROM File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master WHERE 1 = 0");
        }

        // As with the campaign list, the first item's value becomes "0" so that selecting it
        // passes file id 0 to BindGrid.
        DdlFileName.Items[0].Value = "0";
    }

    protected void DdlFileName_SelectedIndexChanged(object sender, EventArgs e) {
        // Under view 1, choosing a file immediately builds its per-campaign breakdown.
        this.BindGrid();
    }

    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e) {
        this.BindGrid();
    }

    protected void imgBtnProcessName_Click(object sender, ImageClickEventArgs e) {
        // The process id sent to the process page is read from DdlProcess, not Process_Name.
        Response.Redirect("ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(DdlProcess.SelectedValue));
    }

    protected void imgBtnCampaign_Click(object sender, ImageClickEventArgs e) {
        Response.Redirect("CampignMaster.aspx?Id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue));
    }

    /// <summary>
    /// The clicked row's button carries the file id in CommandArgument, and each number in that
    /// file is checked against the external API.
    /// </summary>
    protected void btnChkEligibility_Click(object sender, EventArgs e){
        Button b = (Button)sender;

        DataTable MobileTable;
        int i;
        string result;
        bool _isActive;
        APIResp myDeserializedObjList;

        var processId = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
        MobileTable = FunctionClassObj.GetData("select Phone_No, PromoId,master_Id FROM Process_"+processId+"_Master PM JOIN Campaign_"+processId+"_Mapping CM ON PM.Master_Id=CM.Customer_Id WHERE File_Id="+FunctionClassObj.StringToInt(b.CommandArgument));
        for (i = 0; MobileTable.Rows.Count > i; i++) {
            result = CheckEligibility(MobileTable.Rows[i]["Phone_NO"].ToString(), MobileTable.Rows[i]["PromoId"].ToString());

            // Stop_Calling defaults to true for every number; only a response containing SUCCESS
            // whose Message is exactly "Mobile Number Eligible" clears it. An error text or an
            // empty response therefore stops calling that number.
            _isActive = true;
            if (result.Contains("SUCCESS")){
                // JSON parsing is attempted only after the raw text contains SUCCESS; anything
                // else is logged without being parsed.
                myDeserializedObjList = (APIResp)Newtonsoft.Json.JsonConvert.DeserializeObject<APIResp>(result);
                if (myDeserializedObjList.Message.Trim() == "Mobile Number Eligible")
                {
                    _isActive = false;
                }
            }

            // The log insert and the mapping update go in one command batch; quotes are removed
            // from the response, and Stop_Calling is set for the mapping rows of that Customer_Id.
            FunctionClassObj.ExecuteCommand("INSERT INTO Garrivia_API_LOG(Phone_No,PromotionId,Master_ID,APIResponse) VALUES('" + MobileTable.Rows[i]["Phone_NO"].ToString().Replace("'", "''") + "','" + MobileTable.Rows[i]["PromoId"].ToString().Replace("'", "''") + "','" + MobileTable.Rows[i]["Master_Id"].ToString() + "','" + result.Trim().Replace("'", "") + "');UPDATE Campaign_"+ processId + "_Mapping SET Stop_Calling='"+ _isActive + "' WHERE Customer_Id=" + MobileTable.Rows[i]["Master_Id"].ToString());
        }
        // The message is shown once, after every number in the file has been processed.
        Master.DisplayMessage("File validate with GarriVia database");
    }

    /// <summary>
    /// Returns the raw response body, which the caller searches for SUCCESS; on a WebException it
    /// returns the error body, or "" when there is none; on any other exception it returns the
    /// exception message.
    /// </summary>
    public string CheckEligibility(string mobileNo,string PromotionId) {
        // The endpoint name is appended directly to the VoucherApiUrl setting, so that setting
        // must already end with the path separator.
        string URL = System.Configuration.ConfigurationManager.AppSettings["VoucherApiUrl"] + "IvrCheckEligibility";
        string responseFromServer = "";

        try{
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // Credentials travel as custom Userid and Password request headers, not in the body.
            request.Headers["Userid"] = "YOUR_USER_ID";
            request.Headers["Password"] = "YOUR_PASSWORD";

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                // The body is form-urlencoded key=value pairs matching ContentType, not JSON,
                // despite the variable name.
                string json = "PromotionId="+ PromotionId + "&MobileNumber="+mobileNo;
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // GetResponse throws a WebException for error status codes, which sends those
            // responses to the catch below.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                responseFromServer = streamReader.ReadToEnd();
            }
        }
        catch (WebException wex){
            if (wex.Response != null){
                using (var errorResponse = (HttpWebResponse)wex.Response){
                    using (var reader = new StreamReader(errorResponse.GetResponseStream())){
                        responseFromServer = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception ex) {
            responseFromServer = ex.Message;
        }
        return responseFromServer;
    }
}

/// <summary>
/// Deserialization target for the eligibility response; the eligibility check reads only Message,
/// and its SUCCESS test is made on the raw text.
/// </summary>
public class APIResp
{
    public APIResp()
    {
    }

    public string ResultType { get; set; }
    public string Message { get; set; }
}
