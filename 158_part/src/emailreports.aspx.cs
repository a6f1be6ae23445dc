/*
 * An ASP.NET page that reports on logged email. On first load it checks the user's rights for this
 * page, selects the tab named in the query string and fills the filter drop-downs. Search builds a
 * SQL string from the filters and the chosen report type, stores it in Session with a heading and
 * a process id, then opens a preview window. Print and export work on whichever of the three grids
 * sits on the active tab. Resend rewrites the checked outbox log rows and redirects back to the
 * same tab.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.IO;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class EMailReports : System.Web.UI.Page
{
	public string sqlString = "";
	
	/// <summary>
	/// Page instances are created per request, so these helper objects live for a single request
	/// only.
	/// </summary>
	MyDataPage MyDataPageObj = new MyDataPage();
	FunciotnClass FunciotnClassObj = new FunciotnClass();
	
	#region Page Load

	protected void Page_Load(object sender, EventArgs e)
	{		
		// Runs only on the first load, so rebinding the drop-downs or resetting the tab cannot
		// overwrite the user's selections during postbacks.
		if (!IsPostBack)
		{
			// Passes the page's file name with and without its extension, plus the session user
			// id, and hands the three right labels to the helper by reference.
			MyDataPageObj.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
			// Convert.ToInt32 turns a missing Active value into 0, which opens the first tab, and
			// a non-numeric value throws. For example, ?Active=2 opens the third tab, which is how
			// the Resend and refresh redirects keep the user's place.
			TabContainer1.ActiveTabIndex = Convert.ToInt32(Request.QueryString["Active"]);			
			// Each query returns a value column and then a text column; the first two repeat one
			// column for both, and the accounts list is sorted by display name (ORDER BY 2).
			FunciotnClassObj.BindDropDown(ref User_Name, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master ORDER BY 1");
			FunciotnClassObj.BindDropDown(ref Delivery_Status, "SELECT DISTINCT Status,Status FROM Email_Log ORDER BY 1");
			FunciotnClassObj.BindDropDown(ref Account_Id, "SELECT Account_Id,Display_Name FROM Email_Accounts ORDER BY 2");
		}
		// Runs on every request, postbacks included, appending the company name from Company_Setup
		// to the title.
		Title = Title + " " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
	}

	#endregion

	#region GridView Events

	#region gvEmail RowCreated

	// Code to Display Sort Images in gvEmail GridView
	protected void gvEmail_RowCreated(Object sender, GridViewRowEventArgs e)
	{
		// Only the header row gets the sort arrow; data and footer rows pass through untouched.
		if (e.Row.RowType == DataControlRowType.Header)
		{
			// Call the GetSortColumnIndex helper method to determine // the index of the column being sorted.
			int sortColumnIndex = GetSortColumnIndex();
			if (sortColumnIndex != -1)
			{
				// Call the AddSortImage helper method to add
				// a sort direction image to the appropriate
				// column header 
				AddSortImage(sortColumnIndex, e.Row);
			}
		}
	}
	/// <summary>
	/// Returns the index of the first column whose SortExpression equals the grid's current one, or
	/// -1 when none matches.
	/// </summary>
	private int GetSortColumnIndex()
	{
		// Iterate through the Columns collection to determine the index // of the column being sorted.
		foreach (DataControlField field in gvEmail.Columns)
		{
			// Check if the field is currently sorted 
			if (field.SortExpression == gvEmail.SortExpression)
			{
				return gvEmail.Columns.IndexOf(field);
			}
		}
		return -1;
	}
	/// <summary>
	/// Appends the image after the header cell's existing content, so the column's sort link stays
	/// in place.
	/// </summary>
	private void AddSortImage(int columnIndex, GridViewRow headerRow)
	{
		// Create the sorting image based on the sort direction.
		System.Web.UI.WebControls.Image sortImage = new System.Web.UI.WebControls.Image();
		// Any direction other than Ascending shows the down arrow.
		if (gvEmail.SortDirection == SortDirection.Ascending)
		{
			sortImage.ImageUrl = "~/Images/up.gif";
			sortImage.AlternateText = "Ascending Order";
		}
		else
		{
			sortImage.ImageUrl = "~/Images/down.gif";
			sortImage.AlternateText = "Descending Order";
		}
		// Add the image to the appropriate header cell.
		headerRow.Cells[columnIndex].Controls.Add(sortImage);
	}

	#endregion

	#endregion

	#region ImageButon Events

	#region Print Button

	/// <summary>
	/// Renders the active tab's grid to an HTML string; with any tab index other than 0 to 2,
	/// nothing is rendered.
	/// </summary>
	protected void printButton_Click(object sender, ImageClickEventArgs e)
	{
		StringWriter swStringWriter = new System.IO.StringWriter();
		System.Web.UI.HtmlTextWriter htwHtmlTextWriter = new HtmlTextWriter(swStringWriter);
		
		if (TabContainer1.ActiveTabIndex == 0)
		{
			gvEmail.AllowPaging = false;
			gvEmail.RenderControl(htwHtmlTextWriter);
			gvEmail.AllowPaging = false;
		}
		else if (TabContainer1.ActiveTabIndex == 1)
		{
			gvSendEmail.AllowPaging = false;
			gvSendEmail.RenderControl(htwHtmlTextWriter);
			gvSendEmail.AllowPaging = false;
		}
		else if (TabContainer1.ActiveTabIndex == 2)
		{
			gvOutboxEmail.AllowPaging = false;
			gvOutboxEmail.RenderControl(htwHtmlTextWriter);
			gvOutboxEmail.AllowPaging = false;
		}
		
		// The rendered markup reaches the print window only through Session["PrintMe"], so it must
		// be stored before the script below runs.
		Session["PrintMe"] = swStringWriter.ToString();

		// Passing true makes the call add the script tags around PrintOpen().
		ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
	}

	#endregion

	#region Export To Excel - Excel

	// Export button click event
	protected void printExcel_Click(object sender, ImageClickEventArgs e)
	{
		// All three tabs export under the same file name, and only the grid passed in changes.
		if (TabContainer1.ActiveTabIndex == 0)
		{
			gvEmail.AllowPaging = false;
			MyDataPageObj.ExportData(gvEmail, "Email.xls", "Excel");
			gvEmail.AllowPaging = false;
		}
		else if (TabContainer1.ActiveTabIndex == 1)
		{
			gvSendEmail.AllowPaging = false;
			MyDataPageObj.ExportData(gvSendEmail, "Email.xls", "Excel");
			gvSendEmail.AllowPaging = false;
		}
		else if (TabContainer1.ActiveTabIndex == 2)
		{
			gvOutboxEmail.AllowPaging = false;
			MyDataPageObj.ExportData(gvOutboxEmail, "Email.xls", "Excel");
			gvOutboxEmail.AllowPaging = false;
		}
	}

	#endregion
	
	#region Export To Word

	// Export button click event
	protected void printWord_Click(object sender, ImageClickEventArgs e)
	{
		// Same tab selection as the Excel export, with the .doc name and the Word format passed to
		// the helper.
		if (TabContainer1.ActiveTabIndex == 0)
		{
			gvEmail.AllowPaging = false;
			MyDataPageObj.ExportData(gvEmail, "Email.doc", "Word");
			gvEmail.AllowPaging = false;
		}
		else if (TabContainer1.ActiveTabIndex == 1)
		{
			gvSendEmail.AllowPaging = false;
			MyDataPageObj.ExportData(gvSendEmail, "Email.doc", "Word");
			gvSendEmail.AllowPaging = false;
		}
		else if (TabContainer1.ActiveTabIndex == 2)
		{
			gvOutboxEmail.AllowPaging = false;
			MyDataPageObj.ExportData(gvOutboxEmail, "Email.doc", "Word");
			gvOutboxEmail.AllowPaging = false;
		}
	}

	#endregion
	
	#region lnkDeliveryStatus Events

	protected void lnkDeliveryStatus_Click(object sender, EventArgs e)
	{
		// The clicked link's CommandArgument carries the Log_Id, and single quotes are doubled
		// before it goes into the query text.
		DataTable dtbl = FunciotnClassObj.GetData("SELECT Log_Id,From_EMail,To_Email,Subject,Status,Email_Message,Log_Date,User_Name FROM Email_Log WHERE Log_Id = '" + Convert.ToString(((LinkButton)sender).CommandArgument).Replace("'", "''") + "'");
		
		// When no row matches, the labels keep whatever they held before, and the popup still
		// opens below.
		if (dtbl.Rows.Count > 0)
		{
			lblSrNo.Text = dtbl.Rows[0]["Log_Id"].ToString();
			lblToEMail.Text = dtbl.Rows[0]["To_EMail"].ToString();
			lblFromEMail.Text = dtbl.Rows[0]["From_EMail"].ToString();
			lblSubject.Text = dtbl.Rows[0]["Subject"].ToString();
			lblStatus.Text = dtbl.Rows[0]["Status"].ToString();
			lblUserName.Text = dtbl.Rows[0]["User_Name"].ToString();
			lblDate.Text = dtbl.Rows[0]["Log_Date"].ToString();
			// A Literal outputs the stored message as markup, so an HTML email body shows
			// formatted rather than as text.
			ltrMessage.Text = dtbl.Rows[0]["Email_Message"].ToString();
		}
		
		ModalPopupExtender1.Show();
	}

	#endregion
	
	#region ResendEmail Events

	protected void ResendEmail_Click(object sender, ImageClickEventArgs e)
	{
		string strDeliveryStatus = "";
		
		// The sender setup row is only checked for existence and used for the From line. With no
		// row, nothing is updated, but the redirect still happens.
		DataTable dtblAdvSetup = FunciotnClassObj.GetData("SELECT Company_EMailId,Email_Password,Email_Server FROM Company_SetUp");
		
		if (dtblAdvSetup.Rows.Count > 0)
		{
			// Only rows on the grid's current page are visited.
			for (int i = 0; i < gvOutboxEmail.Rows.Count; i++)
			{
				// The checkbox's Text holds the Log_Id of its row.
				CheckBox chkSelect = (CheckBox)gvOutboxEmail.Rows[i].Cells[0].FindControl("CheckBox1");

				if (chkSelect.Checked)
				{
					StringBuilder strEMailMessage = new StringBuilder();
					string strLogId = chkSelect.Text.Replace("'", "''");
					
					// The original body is fetched before the wrapper is built, so it can be
					// appended after the quoted header.
					string strMessage = FunciotnClassObj.ExecuteScalarString("SELECT EMail_Message FROM Email_Log WHERE Log_Id = '" + strLogId + "'");
					
					strEMailMessage.Append("<br>");
					strEMailMessage.Append("<b>----Orignal Message----</b><br>");
					// The header is read from visible grid cells: column 1 is To, column 2 is
					// Subject, column 4 is user name and column 5 is date.
					strEMailMessage.Append("Subject : " + gvOutboxEmail.Rows[i].Cells[2].Text.Trim() + "<br>");
					strEMailMessage.Append("From : " + dtblAdvSetup.Rows[0]["Company_EMailId"].ToString() + "<br>");
					strEMailMessage.Append("To : " + gvOutboxEmail.Rows[i].Cells[1].Text.Trim() + "<br>");
					strEMailMessage.Append("Date : " + gvOutboxEmail.Rows[i].Cells[5].Text.Trim() + "<br>");
					strEMailMessage.Append("Status : " + FunciotnClassObj.ExecuteScalarString("SELECT Status FROM Email_Log WHERE Log_Id = '" + strLogId + "'") + "<br>");
					strEMailMessage.Append("User Name : " + gvOutboxEmail.Rows[i].Cells[4].Text.Trim() + "<br><br>");
						
					strEMailMessage.Append(strMessage);
					
					// Overwrites the same log row rather than adding a new one, so the old body
					// survives only as quoted text. The subject gains a prefix each time:
					// "Invoice" becomes "Resend : Invoice", and a second resend gives "Resend :
					// Resend : Invoice".
					FunciotnClassObj.ExecuteCommand("UPDATE Email_Log SET Log_Date = GetDate(),Subject = 'Resend : " + gvOutboxEmail.Rows[i].Cells[2].Text.Trim().Replace("'", "''") + "',EMail_Message = '" + strEMailMessage.ToString().Replace("'", "''") + "',Status = '" + strDeliveryStatus + "',User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "' WHERE Log_Id = '" + strLogId + "'");
				}
			}
		}
		
		// A redirect (a GET request) reloads the page on the same tab and runs the first-load path
		// again.
		Response.Redirect("EMailReports.aspx?Active=" + TabContainer1.ActiveTabIndex);
	}

	#endregion

	#region refreshButton

	protected void refreshButton_Click(object sender, ImageClickEventArgs e)
	{
		Response.Redirect("EMailReports.aspx?Active=" + TabContainer1.ActiveTabIndex);
	}

	#endregion

	#region imgBtnSearch Events

	protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
	{
		string strSearchQuery = "";
		string strSearch = "";
		
		// A date bound is added only when the text parses as a date, and the selected hour and
		// minute are appended. For example, 10 and 30 make the bound end in " 10:30".
		if (FunciotnClassObj.IsDate(Log_Date_From.Text.Trim()))
		{
			strSearchQuery += " AND Log_Date >= '" + Convert.ToString(FunciotnClassObj.ConvertMdy(Log_Date_From.Text.Trim())).Replace("'", "''") + " " + Log_Date_FromHH.SelectedValue.Replace("'", "''") + ":" + Log_Date_FromMM.SelectedValue.Replace("'", "''") + "'";
		}

		if (FunciotnClassObj.IsDate(Log_Date_To.Text.Trim()))
		{
			strSearchQuery += " AND Log_Date <= '" + Convert.ToString(FunciotnClassObj.ConvertMdy(Log_Date_To.Text.Trim())).Replace("'", "''") + " " + Log_Date_ToHH.SelectedValue.Replace("'", "''") + ":" + Log_Date_ToMM.SelectedValue.Replace("'", "''") + "'";
		}
		
		// Index 0 of each drop-down means no filter is applied.
		if (Account_Id.SelectedIndex > 0)
		{
			// These fragments lack a leading space but always follow "1 = 1 " or a closing quote,
			// so the SQL still splits into tokens.
			strSearchQuery += "AND Account_Id = '" + Account_Id.SelectedValue.Replace("'", "''") + "'";			
		}
		
		// In the free-text filters, apostrophes are removed rather than doubled, and the text is
		// wrapped in % wildcards to match substrings.
		if (!string.IsNullOrEmpty(Email_To.Text.Replace("'", "").Trim()))
		{
			strSearchQuery += "AND  To_Email LIKE '%" + Email_To.Text.Replace("'", "").Trim() + "%'";
		}

		if (!string.IsNullOrEmpty(Email_Subject.Text.Replace("'", "").Trim()))
		{
			strSearchQuery += "AND  Subject LIKE '%" + Email_Subject.Text.Replace("'", "").Trim() + "%'";
		}
		
		if (Delivery_Status.SelectedIndex > 0)
		{
			// LIKE is used here without wildcards, so it matches the selected status as a whole.
			strSearchQuery += "AND Status LIKE '" + Delivery_Status.SelectedValue.Replace("'", "''") + "'";
		}

		if (User_Name.SelectedIndex > 0)
		{
			strSearchQuery += "AND User_Name = '" + User_Name.SelectedValue.Replace("'", "''") + "'";
		}
		
		// "User" counts emails per user, "Details" and "Summary" list rows (Summary leaves out
		// Email_Message), and every other value counts emails per status.
		if (rdoReportType.SelectedValue == "User")
		{
			strSearch  = "SELECT ";
			
			// Date-wise adds Log_Date both to the select list and to GROUP BY, so the counts split
			// per distinct timestamp.
			if (IsDateWise.Checked)
			{
				strSearch += "Convert(Varchar,Log_Date,13) [Date],";
			}
			// WHERE 1 = 1 lets every filter be appended with AND, whether or not any came before
			// it.
			strSearch += "User_Name [User Name],Count(User_Name) Emails FROM Email_Log WHERE 1 = 1 " + strSearchQuery + " GROUP BY User_Name";
			if (IsDateWise.Checked)
			{
				strSearch += ",Log_Date ORDER BY Log_Date";
			}
		}
		else if (rdoReportType.SelectedValue == "Details")
		{
			// Row_Number numbers the rows in date order to give the serial column.
			strSearch = "SELECT Row_Number() over (order by Log_Date) SrNo,Convert(Varchar,Log_Date,13) [Date],From_Email [From],To_Email [To],[Subject],Email_Message,[Status],User_Name FROM Email_Log WHERE 1 = 1 " + strSearchQuery;
		}
		else if (rdoReportType.SelectedValue == "Summary")
		{
			strSearch = "SELECT Row_Number() over (order by Log_Date) SrNo,Convert(Varchar,Log_Date,13) [Date],From_Email [From],To_Email [To],[Subject],[Status],User_Name FROM Email_Log WHERE 1 = 1 " + strSearchQuery;
		}
		else
		{
			// Reached when no report type is selected as well.
			strSearch = "SELECT ";
			
			if (IsDateWise.Checked)
			{
				strSearch += "Convert(Varchar,Log_Date,13) [Date],";
			}
			strSearch += "Status [Status],Count(*) Emails FROM Email_Log WHERE 1 = 1 " + strSearchQuery + " GROUP BY Status";
			if (IsDateWise.Checked)
			{
				strSearch += ",Log_Date ORDER BY Log_Date";
			}
		}
		
		// Looks up the process id for the selected account and stores it for the preview page.
		Session["pid"] = FunciotnClassObj.ExecuteScalarString("SELECT Process_Id FROM Email_Accounts WHERE Account_Id =" + FunciotnClassObj.StringToInt(Account_Id.SelectedValue));;
		Session["searchQuery"] = strSearch;
		
		if (rdoReportType.SelectedValue == "Details")
		{
			Session["reportHeading"] = "Email Summary Report Details";
		}
		else
		{
			Session["reportHeading"] = "Email Summary Report";
		}
		
		// The new window gets only the recordPerPageQ flag in its URL. The query, heading and
		// process id travel in Session, so they are set above before this script is registered.
		ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
	}

	#endregion

	#endregion
}
