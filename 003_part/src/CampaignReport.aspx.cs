/*
 * Lets a user pick a process, branch, campaigns, files, a date-time range and a report type, then
 * turns those choices into SQL filter text and opens a report page in a new browser window. On the
 * first request the page checks the user's rights and fills the process list. Choosing a process
 * fills the campaign and branch lists, and choosing campaigns fills the file list, so the lists
 * are meant to be filled in that order. Submitting builds one WHERE fragment, stores it in session
 * under keys such as searchQuery, pid and reportHeading, and registers the script that opens
 * PreviewReport.aspx or HangupCauseReport.aspx. Reset puts the selections and times back to their
 * defaults.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
/// <summary>
/// IRequiresSessionState gives the handlers read-write session access, which they need because
/// every filter and heading is handed on through Session.
/// </summary>
public class CampaignReport :MyDataPage, System.Web.SessionState.IRequiresSessionState
{	
	protected ScriptManagerProxy ScriptManagerProxy1;
	protected Label Label1;
	protected Label Label2;
	protected DropDownList Process_Name;
	protected CompareValidator CompareValidator1;
	protected DropDownList Branch_Name;
	protected ListBox Campaign_Name;
	protected CompareValidator CompareValidator3;
	protected ListBox File_Name;
	protected TextBox From_Date;
	protected AjaxControlToolkit.CalendarExtender From_Date_CalendarExtender;
	protected DropDownList ddlFromhh;
	protected DropDownList ddlfrommm;
	protected RequiredFieldValidator RequiredFieldValidator1;
	protected AjaxControlToolkit.ValidatorCalloutExtender vc1;
	protected TextBox To_Date;
	protected AjaxControlToolkit.CalendarExtender To_Date_CalendarExtender;
	protected DropDownList ddltohh;
	protected DropDownList ddlTomm;
	protected RadioButtonList rdoReportType;
	protected Button btnSubmit;
	protected Button btnReset;
	protected Label lblMessage;
	protected Label lblCurrentPosition;
	protected Label lblRowId;
	protected Label lblMode;
	protected Label lblAddRight;
	protected Label lblEditRight;
	protected Label lblDelRight;
	protected UpdatePanel UpdatePanel1;
	protected Label Label21;

	/// <summary>
	/// The rights check and the process list run only on the first request, while the title suffix
	/// is added on every request, postbacks included.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			// The page's file name is passed both with and without its extension, and the three
			// rights labels are passed by ref so the call can set them.
			IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
			// Lists only processes the user may view and that are not closed, with Pid as the
			// value and Process_Name as the text.
			FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
		}
		/*For showing in desktop top bar*/
		 Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
	}	
	
	protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
	{
		// "--Select--" is the placeholder value, and picking it leaves the campaign and branch
		// lists as they were.
		if (Process_Name.SelectedValue != "--Select--")
		{
			// This admin check is case-sensitive, while the one in btnSubmit_Click lowercases the
			// name first. Admin sees every active campaign of the process; other users see only
			// campaigns granted to them with View_Campaign.
			if (Convert.ToString(Session["UserName"]) == "admin")
				FunctionClassObj.BindListBox(ref Campaign_Name,"SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name");
			else
				FunctionClassObj.BindListBox(ref Campaign_Name,"SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID="+Session["UserId"].ToString()+"AND View_Campaign=1 AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name");
			
			// The 1 = 1 term lets BranchCondition's text be appended as further conditions, or add
			// nothing.
			FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
			Session["SelectedProcess"] = Process_Name.SelectedValue;
		}	   
	}
	
	/// <summary>
	/// Builds a comma list of the selected campaign ids, skipping the placeholder. Selecting 4 and
	/// 9 gives "4,9". Selecting nothing leaves "0", so the file query gets IN (0) and comes back
	/// empty.
	/// </summary>
	protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
	{
		string Campaign_Id = "0";
		for (int _index = 0; _index < Campaign_Name.Items.Count; _index++)
		{
			if (Campaign_Name.Items[_index].Selected && Campaign_Name.Items[_index].Text != "--Select--")
			{
				if (Campaign_Id == "0")
					Campaign_Id = Campaign_Name.Items[_index].Value;
				else
					Campaign_Id = Campaign_Id + "," + Campaign_Name.Items[_index].Value;
			}
		}
		// Table names come from the process id: process 3 reads File_3_Master joined to
		// Campaign_3_Mapping. Files flagged Mark_For_Deletion are left out.
		FunctionClassObj.BindListBox(ref File_Name,"SELECT DISTINCT t1.File_Id,File_Name FROM File_" + Process_Name.SelectedValue + "_Master t1 JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping t2 ON t1.File_id = t2.File_Id WHERE File_Name IS NOT NULL AND Mark_For_Deletion = 0 AND t2.Campaign_Id IN (" + Campaign_Id + ") ORDER BY File_Name") ;	
	}

	protected void btnSubmit_Click(object sender, EventArgs e)
	{
		string WhereCondition = "";
		/*General Filter*/
		if (rdoReportType.SelectedValue == "AgentLog")
		{
			// AgentLog filters on Start_time and every other type on Last_Call_Time. Each bound is
			// added only when its box parses as a date, so either end may stay open. The time part
			// comes from the hour and minute lists, giving for example "<date> 09:30".
			if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
				WhereCondition += " AND Start_time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue + "'";
			if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
				WhereCondition += " AND Start_time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue + "'";
		}
		else
		{
			if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
				WhereCondition += " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue + "'";
			if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
				WhereCondition += " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue + "'";
		}
		
		// The branch column is named through the per-process master table, for example
		// Process_3_Master.Branch_Id.
		if (Branch_Name.SelectedValue != "--Select--")
			WhereCondition += " AND Process_"+ Process_Name.SelectedValue +"_Master.Branch_Id = '" + Branch_Name.SelectedValue + "'";
		
		// BranchCondition is appended whether or not a branch was picked above.
		WhereCondition += BranchCondition("Process_"+Process_Name.SelectedValue+"_Master");
		
		// Unlike the campaign handler, no selection leaves this empty, and then no file filter is
		// added.
		string File_Id = "";
		for (int i=0;i < File_Name.Items.Count;i++)
		{
			if (File_Name.Items[i].Selected && File_Name.Items[i].Text != "--Select--")
			{
				if (File_Id == "")
					File_Id = File_Name.Items[i].Value;
				else
					File_Id = File_Id + "," + File_Name.Items[i].Value;
			}
		}
		if (!string.IsNullOrEmpty(File_Id))
			WhereCondition += " AND File_Id IN(" + File_Id + ")";

		// Cpmp collects the selected campaign ids, and CampNames collects their display texts in
		// the same order.
		string Cpmp = "";
		string CampNames = "";
		for (int i = 0; i < Campaign_Name.Items.Count; i++)
		{
			if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Text != "--Select--")
			{
				if (Cpmp == "")
				{
					Cpmp = Campaign_Name.Items[i].Value;
					CampNames = Campaign_Name.Items[i].Text;
				}
				else
				{
					Cpmp = Cpmp + "," + Campaign_Name.Items[i].Value;
					CampNames = CampNames + "," + Campaign_Name.Items[i].Text;
				}
			}
		}
		// A non-admin who picked no campaign falls back to the session's UserCampaignId list, cut
		// down to this process. For example "2,5,8" becomes "5,8" when only 5 and 8 belong to it.
		// If the result is empty, no campaign filter is added.
		if (Convert.ToString(Session["UserName"]).ToLower() != "admin" && Cpmp == "")
		{
			var Data = FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_id IN (" + Process_Name.SelectedValue + ")").AsEnumerable();
			Cpmp = string.Join(",", Data.Select(row => row["Campaign_Id"].ToString()));
		}
		// From here on Cpmp holds a clause rather than an id list. Agent and AgentLog name the
		// column through the Campaign_Mapping table.
		if (Cpmp != "")
		{
			if (rdoReportType.SelectedValue == "Agent" || rdoReportType.SelectedValue == "AgentLog")
				Cpmp = " AND Campaign_Mapping.Campaign_Id IN (" + Cpmp + ")";
			else
				Cpmp = " AND Campaign_Id IN (" + Cpmp + ")";
		}
		WhereCondition += Cpmp;
		
		
		
		// This log runs before any report-type check. The second log at the end is skipped
		// whenever a validation below returns early.
		AddUserLog("Campaign Report Generated : " + rdoReportType.SelectedValue);
		
		if (rdoReportType.SelectedValue == "Agent" || rdoReportType.SelectedValue == "AgentLog")
		{
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			if (CampNames != "")
				Session["CampaignName"] = CampNames;
			else
				Session["CampaignName"] = "";
			
			Session["pid"] = Process_Name.SelectedValue;	
			Session["searchQuery"] = WhereCondition;
			if (rdoReportType.SelectedValue == "Agent")
				Session["reportHeading"] = "Agent Wise Campaign";
			else
				Session["reportHeading"] = "Agent Wise Log";

			// RegisterClientScriptBlock on the ScriptManager makes window.open run after this
			// partial (UpdatePanel) postback as well as after a full one.
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
		}
		else if (rdoReportType.SelectedValue == "Date Wise")
		{
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			Session["CampaignName"] = CampNames;
			Session["pid"] = Process_Name.SelectedValue;	
			Session["searchQuery"] = WhereCondition;
			Session["reportHeading"] = "Date Wise";
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
		}
		else if (rdoReportType.SelectedValue == "Branch")
		{
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			if (CampNames != "")
				Session["CampaignName"] = CampNames;
			else
				Session["CampaignName"] = "";
			Session["pid"] = Process_Name.SelectedValue;	
			Session["searchQuery"] = WhereCondition;
			Session["reportHeading"] = "Branch Wise Campaign";
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
		}
		else if (rdoReportType.SelectedValue == "Hangup Summery")
		{
			// ListBox.SelectedValue is the value of the first selected item, so a selection that
			// starts with the placeholder counts as none. This branch sets no reportHeading and
			// opens HangupCauseReport.aspx instead of the preview.
			if (string.IsNullOrEmpty(Campaign_Name.SelectedValue) || Campaign_Name.SelectedValue == "--Select--")
			{
				DisplayMessage("Campaign Name Required");
				return;
			}
			Session["CampaignName"] = CampNames;
			Session["pid"] = Process_Name.SelectedValue;
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			Session["searchQuery"] = WhereCondition;
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('HangupCauseReport.aspx')", true);
		}

		else if (rdoReportType.SelectedValue == "Hangup Details")
		{
			if (string.IsNullOrEmpty(Campaign_Name.SelectedValue) || Campaign_Name.SelectedValue == "--Select--")
			{
				DisplayMessage("Campaign Name Required");
				return;
			}
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			Session["Process_Id"] = Process_Name.SelectedValue;
			Session["pid"] = Process_Name.SelectedValue;
			Session["searchQuery"] = WhereCondition;
			Session["CampaignName"] = CampNames;
			Session["reportHeading"] = "Hangup Details";
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
		}

		else if (rdoReportType.SelectedValue == "Campaign")
		{
			// The Campaign report keeps its date bounds in StartDate and EndDate. searchQuery
			// holds only the campaign clause, not the whole WhereCondition.
			if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
			{
				Session["StartDate"] = " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue + "'";
			}
			else
			{
				Session["StartDate"] = "";
			}

			if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
			{
				Session["EndDate"] = " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue + "'";
			}
			else
			{
				Session["EndDate"] = "";
			}
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			Session["Process_Id"] = Process_Name.SelectedValue;
			Session["pid"] = Process_Name.SelectedValue;

			if (Cpmp != "")
			{
				Session["searchQuery"] = Cpmp;
				Session["CampaignName"] = CampNames;
			}
			else
			{
				Session["searchQuery"] = "";
				Session["CampaignName"] = "";
			}

			Session["reportHeading"] = "campaign";
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
		}

		else if (rdoReportType.SelectedValue == "File Status Datewise")
		{
			// Both dates are required here. They are stored as bare date-time strings, not as
			// clauses, and StartDate is already written to session when the To check returns.
			if (string.IsNullOrEmpty(From_Date.Text.Trim()) || !FunctionClassObj.IsDate(From_Date.Text.Trim()))
			{
				DisplayMessage("From date require a valid date.");
				From_Date.Focus();
				return;
			}
			Session["StartDate"] = FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue;

			if (string.IsNullOrEmpty(To_Date.Text.Trim()) || !FunctionClassObj.IsDate(To_Date.Text.Trim()))
			{
				DisplayMessage("To date require a valid date.");
				To_Date.Focus();
				return;
			}
			Session["EndDate"] = FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue;
			Session["Process_Name"] = Process_Name.SelectedItem.Text;
			Session["Process_Id"] = Process_Name.SelectedValue;
			Session["pid"] = Process_Name.SelectedValue;

			if (Cpmp != "")
			{
				// Cpmp is the unqualified form here, so the one Campaign_Id is rewritten. For
				// process 3 and campaigns 5 and 8 it becomes " AND Campaign_3_Mapping.Campaign_Id
				// IN (5,8)".
				Session["searchQuery"] = Cpmp.Replace("Campaign_Id","Campaign_" + Process_Name.SelectedValue + "_Mapping.Campaign_Id");
				Session["CampaignName"] = CampNames;
			}
			else
			{
				Session["searchQuery"] = "";
				Session["CampaignName"] = "";
			}
			// The file filter is also stored on its own under FileId, apart from searchQuery.
			if (!string.IsNullOrEmpty(File_Id))
				Session["FileId"] = " AND File_Id IN(" + File_Id + ")";
			else
				Session["FileId"] = "";
			Session["reportHeading"] = "File Status Datewise";
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
		}
		
		// Also runs when no report-type branch matched.
		AddUserLog("Campaign Report;Process:" + Process_Name.SelectedItem.Text + ":Submitted");
	}
	
	protected void btnReset_Click(object sender, EventArgs e)
	{
		// The chained assignments run right to left. Each list must contain these values, since
		// setting SelectedValue to a value a list does not hold throws. The branch and file lists
		// are left as they were.
		Campaign_Name.SelectedValue = Process_Name.SelectedValue = "--Select--";
		From_Date.Text = To_Date.Text = string.Empty;
		ddlFromhh.SelectedValue = ddlfrommm.SelectedValue = ddltohh.SelectedValue = ddlTomm.SelectedValue = "00";
	}
}
