/*
 * Maintains the QA setup for one process at a time across three stores: a header row in
 * QA_Page_Master1, audit questions in QA_Page_Master, and per-disposition logic rows in
 * QA_Process_Logic. Page_Load sets the table and ordering the base page works from, binds lookups
 * on first load, and DisplayData fills the form from the first row of dtMain. Question rows live
 * in ViewState["FormQuestions"] and logic rows in ViewState["CurrentTable"] between postbacks.
 * Toolbar buttons pass command names to MyButtonClick, and MyRefresh handles those same names,
 * with "Save" choosing what to write from the active tab and lblMode. Saves of child rows delete
 * by process id and then reinsert.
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
using System.Collections.Generic;
using System.IO;
using AjaxControlToolkit;

public partial class QA_QualityPageMaster : MyDataPage
{
	#region "Page Load"

	/// <summary>
	/// Runs on every request, so the table settings and position below are in place before any
	/// handler builds SQL from them or reloads data.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		// Assigned on every request because searchRecords, searchProcess_name_SelectedIndexChanged
		// and the Save position query all concatenate TableName and TableOrderBy into SQL.
		TableName = "QA_Page_Master1";
		TableOrderBy = "process_id";
		// hdnpid keeps the selected process id so SaveLogic deletes and reinserts logic rows under
		// it.
		hdnpid.Text = Process_Name.SelectedValue;
		// The position survives postbacks only through lblCurrentPosition, which navigation,
		// search and save write back; non-numeric text there makes Convert.ToInt32 throw.
		currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
		if (!IsPostBack)
		{
			// Fills lblAddRight, lblEditRight and lblDelRight; MyRefresh and btnCopy_Click later
			// compare lblAddRight.Text with "False".
			IsAuthenticatedUser(@"../QA/QualityPageMaster.aspx", System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
			FunctionClassObj.BindDropDown(ref searchProcess_name, "select pid,process_name from Process order by 2");
			FunctionClassObj.BindDropDown(ref Process_Name, "select pid,process_name from Process order by 2");
			// Leaves an empty-valued first item showing "--select--", so the lead disposition can
			// be left unset.
			BindDropDownDispostiton(ref ddlleaddispo, "select distinct Call_Status from CallStatus");
			// GetData must run before DisplayData, which reads dtMain.
			GetData();
			Hidelogic();
			DisplayData();
			BindRecType();
			// With no records lblMode stays empty, so ButtonEnableDisable leaves only Add enabled.
			if (dtMain.Rows.Count <= 0)
			{
				lblMode.Text = "";
			}



		}
		// Appends the company name to the title on each request.
		Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
		Master.registerpostback(printExcel);
		Master.registerpostback(printWord);


		// Runs on every request so the toolbar follows lblMode even on postbacks that never reach
		// MyRefresh.
		ButtonEnableDisable(lblMode.Text);
	}

	#endregion "Page Load"

	#region "Tab 3--logic "
	/// <summary>
	/// Loads the saved logic for the selected process into the logic tab. The QA disposition and
	/// max attempts come from the first row because SaveLogic writes the same pair into every row.
	/// When logic rows exist they replace the blank row that SetInitialRow put in the grid, are
	/// stored in ViewState, and SetPreviousBindData then restores each row's selections.
	/// </summary>
	public void BindLogic()
	{
		try
		{
			string strQaDisposition = "select top 1 QA_Disposition,Max_Attemp from qa_process_logic where pid='" + Process_Name.SelectedValue + "' ";
			DataTable dt = FunctionClassObj.GetData(strQaDisposition);
			if (dt.Rows.Count > 0)
			{
				FunctionClassObj.SelectValue(ref ddlqadisposition, dt.Rows[0]["QA_Disposition"].ToString());
				txtmaxattmp.Text = dt.Rows[0]["Max_Attemp"].ToString();
			}
			string strQuery = "select Max_Count,Disposition,SubDisposition,TL_Disposition from qa_process_logic where pid='" + Process_Name.SelectedValue + "'";
			DataTable aa = FunctionClassObj.GetData(strQuery);
			if (aa.Rows.Count > 0)
			{
				// Binding fires Gridview1_RowDataBound, which fills each row's disposition list;
				// that must happen before SetPreviousBindData looks items up by text.
				FillGrid(ref Gridview1, aa);
				ViewState["CurrentTable"] = aa;
				SetPreviousBindData();
			}
		}
		catch (Exception)
		{
			throw;
		}
	}


	/// <summary>
	/// Builds a one-row table with the same four columns BindLogic reads, so either table can sit
	/// in ViewState["CurrentTable"]. The grid then shows a single blank editing row, and RowCreated
	/// hides its remove link because only one row exists.
	/// </summary>
	private void SetInitialRow()
	{
		DataTable dt = new DataTable();
		DataRow dr = null;
		dt.Columns.Add(new DataColumn("Max_Count", typeof(string)));
		dt.Columns.Add(new DataColumn("Disposition", typeof(string)));
		dt.Columns.Add(new DataColumn("SubDisposition", typeof(string)));
		dt.Columns.Add(new DataColumn("TL_Disposition", typeof(string)));

		dr = dt.NewRow();
		dr["Max_Count"] = string.Empty;
		dr["Disposition"] = string.Empty;
		dt.Rows.Add(dr);
		ViewState["CurrentTable"] = dt;

		Gridview1.DataSource = dt;
		Gridview1.DataBind();
	}
	/// <summary>
	/// Appends a blank row to the ViewState table, copies the text and selected item texts of every
	/// existing grid row into the table rows before it, rebinds, and lets SetPreviousData restore
	/// the lists. Example: with 2 rows shown the table becomes 3 rows, the loop copies grid rows 0
	/// and 1, and row 2 renders blank.
	/// </summary>
	private void AddNewRowToGrid()
	{
		if (ViewState["CurrentTable"] != null)
		{
			DataTable dtCurrentTable = (DataTable)ViewState["CurrentTable"];
			DataRow drCurrentRow = null;
			if (dtCurrentTable.Rows.Count > 0)
			{
				drCurrentRow = dtCurrentTable.NewRow();
				dtCurrentTable.Rows.Add(drCurrentRow);
				ViewState["CurrentTable"] = dtCurrentTable;

				// Stops at Count - 1 because the new last row has no grid row yet; Gridview1.Rows
				// still holds the rows from before the rebind below.
				for (int i = 0; i < dtCurrentTable.Rows.Count - 1; i++)
				{
					TextBox tb27 = (TextBox)Gridview1.Rows[i].Cells[1].FindControl("TextBox1");
					dtCurrentTable.Rows[i]["Max_Count"] = tb27.Text;
					DropDownList ddlCountry = (DropDownList)Gridview1.Rows[i].Cells[2].FindControl("ddldispo");
					DropDownList ddlsubDisposition = (DropDownList)Gridview1.Rows[i].Cells[3].FindControl("ddlsub");
					DropDownList ddlTL_Disposition = (DropDownList)Gridview1.Rows[i].Cells[4].FindControl("DropDownList2");
					// Item texts are stored rather than values because SetPreviousData selects
					// with FindByText.
					dtCurrentTable.Rows[i]["Disposition"] = ddlCountry.SelectedItem.Text;
					dtCurrentTable.Rows[i]["SubDisposition"] = ddlsubDisposition.SelectedItem.Text;
					dtCurrentTable.Rows[i]["TL_Disposition"] = ddlTL_Disposition.SelectedItem.Text;
				}
				Gridview1.DataSource = dtCurrentTable;
				Gridview1.DataBind();
			}
		}
		else
		{
			Response.Write("ViewState is null");
		}
		SetPreviousData();
	}
	/// <summary>
	/// Runs after a rebind. For each row it reloads the sub-disposition list from CallStatus for
	/// the row's stored disposition (column 1), then restores the text box and the three selections
	/// on every row except the last, which stays as the fresh row. Each stored text must exist in
	/// its list, because FindByText returns null otherwise.
	/// </summary>
	private void SetPreviousData()
	{
		int rowIndex = 0;
		if (ViewState["CurrentTable"] != null)
		{
			DataTable dt = (DataTable)ViewState["CurrentTable"];
			if (dt.Rows.Count > 0)
			{
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					TextBox tb27 = (TextBox)Gridview1.Rows[i].Cells[1].FindControl("TextBox1");
					DropDownList ddlCountry = (DropDownList)Gridview1.Rows[rowIndex].Cells[2].FindControl("ddldispo");
					DropDownList ddlsubDisposition = (DropDownList)Gridview1.Rows[rowIndex].Cells[3].FindControl("ddlsub");
					DropDownList ddlTL_Disposition = (DropDownList)Gridview1.Rows[rowIndex].Cells[4].FindControl("DropDownList2");
					ddlsubDisposition.Items.Clear();
					ddlsubDisposition.Items.Insert(0, "--Select--");
					// The scalar result is treated as a comma-separated list; each piece has
					// single quotes removed before becoming an item, so "'A','B'" gives items A
					// and B.
					string str_SubDispo = FunctionClassObj.ExecuteScalarString("select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where  Sub_Dispositions is not null and Sub_Dispositions !='' and Call_Status ='" + dt.Rows[i][1].ToString() + "' ");
					foreach (string item in str_SubDispo.Split(','))
					{
						ddlsubDisposition.Items.Add(item.Replace("'", ""));
					}
					// Skips the last row, which AddNewRowToGrid or LinkButton1_Click left as the
					// editing row.
					if (i < dt.Rows.Count - 1)
					{
						tb27.Text = dt.Rows[i]["Max_Count"].ToString();
						ddlCountry.ClearSelection();
						ddlCountry.Items.FindByText(dt.Rows[i]["Disposition"].ToString()).Selected = true;
						ddlsubDisposition.ClearSelection();
						ddlsubDisposition.Items.FindByText(dt.Rows[i]["SubDisposition"].ToString()).Selected = true;
						ddlTL_Disposition.ClearSelection();
						ddlTL_Disposition.Items.FindByText(dt.Rows[i]["TL_Disposition"].ToString()).Selected = true;
					}
					rowIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Same restore as SetPreviousData, but the condition below holds for every index, so the last
	/// row's saved values are restored too; BindLogic uses it because loaded rows have no blank
	/// trailing row.
	/// </summary>
	private void SetPreviousBindData()
	{
		int rowIndex = 0;
		if (ViewState["CurrentTable"] != null)
		{
			DataTable dt = (DataTable)ViewState["CurrentTable"];
			if (dt.Rows.Count > 0)
			{
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					TextBox tb27 = (TextBox)Gridview1.Rows[i].Cells[1].FindControl("TextBox1");
					DropDownList ddlCountry = (DropDownList)Gridview1.Rows[rowIndex].Cells[2].FindControl("ddldispo");
					DropDownList ddlsubDisposition = (DropDownList)Gridview1.Rows[rowIndex].Cells[3].FindControl("ddlsub");
					DropDownList ddlTL_Disposition = (DropDownList)Gridview1.Rows[rowIndex].Cells[4].FindControl("DropDownList2");
					ddlsubDisposition.Items.Clear();
					ddlsubDisposition.Items.Insert(0, "--Select--");
					string str_SubDispo = FunctionClassObj.ExecuteScalarString("select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where  Sub_Dispositions is not null and Sub_Dispositions !='' and Call_Status ='" + dt.Rows[i][1].ToString() + "' ");
					foreach (string item in str_SubDispo.Split(','))
					{
						ddlsubDisposition.Items.Add(item.Replace("'", ""));
					}
					if (i < dt.Rows.Count)
					{
						tb27.Text = dt.Rows[i]["Max_Count"].ToString();
						ddlCountry.ClearSelection();
						ddlCountry.Items.FindByText(dt.Rows[i]["Disposition"].ToString()).Selected = true;
						ddlsubDisposition.ClearSelection();
						ddlsubDisposition.Items.FindByText(dt.Rows[i]["SubDisposition"].ToString()).Selected = true;
						ddlTL_Disposition.ClearSelection();
						ddlTL_Disposition.Items.FindByText(dt.Rows[i]["TL_Disposition"].ToString()).Selected = true;
					}
					rowIndex++;
				}
			}
		}
	}
	/// <summary>
	/// Validates the rows already shown first, so a row is appended only when every current row is
	/// complete.
	/// </summary>
	protected void ButtonAdd_Click(object sender, EventArgs e)
	{
		if (chklogic() == false)
		{
			return;
		}
		AddNewRowToGrid();

	}
	/// <summary>
	/// Fires for each row, including when rows are rebuilt from view state, and reads
	/// ViewState["CurrentTable"], so that table must be set before the grid creates rows. The
	/// remove link is hidden on the last row, and on the only row when just one exists; with 3 rows
	/// it is hidden on index 2.
	/// </summary>
	protected void Gridview1_RowCreated(object sender, GridViewRowEventArgs e)
	{
		if (e.Row.RowType == DataControlRowType.DataRow)
		{
			DataTable dt = (DataTable)ViewState["CurrentTable"];
			LinkButton lb = (LinkButton)e.Row.FindControl("LinkButton1");
			if (lb != null)
			{
				if (dt.Rows.Count > 1)
				{
					if (e.Row.RowIndex == dt.Rows.Count - 1)
					{
						lb.Visible = false;
					}
				}
				else
				{
					lb.Visible = false;
				}
			}
		}
	}
	/// <summary>
	/// Uses the row index from the link's NamingContainer and removes that table row only when it
	/// is not the last and more than one row exists, matching the links RowCreated leaves visible.
	/// It works from the table as stored in ViewState, then rebinds and restores the lists through
	/// SetPreviousData.
	/// </summary>
	protected void LinkButton1_Click(object sender, EventArgs e)
	{
		LinkButton lb = (LinkButton)sender;
		GridViewRow gvRow = (GridViewRow)lb.NamingContainer;
		int rowID = gvRow.RowIndex;
		if (ViewState["CurrentTable"] != null)
		{

			DataTable dt = (DataTable)ViewState["CurrentTable"];
			if (dt.Rows.Count > 1)
			{
				if (gvRow.RowIndex < dt.Rows.Count - 1)
				{
					dt.Rows.Remove(dt.Rows[rowID]);
				}
			}
			ViewState["CurrentTable"] = dt;

			Gridview1.DataSource = dt;
			Gridview1.DataBind();
		}
		SetPreviousData();
	}
	/// <summary>
	/// Enables the logic tab only when the setup scalar is exactly "True"; any other text, empty
	/// included, disables it.
	/// </summary>
	public void Hidelogic()
	{
		try
		{

			string strQuery = "select is_showlogic from QA_Setup_Master";
			string Res = FunctionClassObj.ExecuteScalarString(strQuery);
			if (Res == "True")
				tblogic.Enabled = true;
			else
				tblogic.Enabled = false;
		}
		catch (Exception)
		{
			throw;
		}
	}
	#endregion "Tab3--Logic "

	#region "TabPanel1"

	/// <summary>
	/// The query splits QA_Setup_Master.recording_type on commas through an XML node list, giving
	/// one item per type, with id 1 and 2 for the two named types and 3 for any other. Example:
	/// "Log Wise Recording,Agent Wise Recording" yields items valued 1 and 2. This page's
	/// BindDropDown adds the "--Select--" item valued "0".
	/// </summary>
	protected void BindRecType()
	{
		BindDropDown(ref ddlrectype, "select case when recording_type='Log Wise Recording' then 1 when recording_type='Agent Wise Recording' then 2 else 3 end [recording_type_id], recording_type  from ( SELECT\r\n            Split.a.value('.', 'VARCHAR(100)') AS recording_type\r\n            FROM(SELECT\r\n            CAST('<M>' + REPLACE(recording_type, ',', '</M><M>') + '</M>' AS XML) AS String\r\n            FROM  QA_Setup_Master) AS A CROSS APPLY String.nodes('/M') AS Split(a)) as dd order by recording_type_id; ");
	}

	/// <summary>
	/// Function to Display Data
	/// </summary>
	public override void DisplayData()
	{
		// Only row 0 of dtMain is shown. Process_Name is selected first because BindDisposition
		// and the question query read its value, and BindDisposition runs before
		// BindSubDisposition, which builds its list from the dispositions just selected.
		if (dtMain.Rows.Count > 0)
		{
			lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
			// txtUserId keeps the loaded process id; an Edit save compares Process_Name with it to
			// block changing the process.
			txtUserId.Text = dtMain.Rows[0]["process_id"].ToString();
			chkisparameterwisefatal.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["isparameterwisefatal"].ToString());
			FunctionClassObj.SelectValue(ref Process_Name, dtMain.Rows[0]["process_id"].ToString());
			FunctionClassObj.SelectValue(ref ddlrectype, dtMain.Rows[0]["Qa_Rec_type"].ToString());
			FunctionClassObj.SelectValue(ref ddlleaddispo, dtMain.Rows[0]["Lead_Disposition"].ToString());
			BindDisposition();
			BindSubDisposition();

			// ViewState must hold the questions before the DataBind below, since
			// GvAuditForm_RowDataBound reads selections from it by row index.
			ViewState["FormQuestions"] = dtTemp = FunctionClassObj.GetData("SELECT Process_id,parameter_Name,status,Question,Weightage from QA_Page_Master where process_id=" + Process_Name.SelectedValue);

			txtdate.Text = FunctionClassObj.DateToMDYDate(dtMain.Rows[0]["QA_Start_Date"].ToString());
			txtQAID.Text = dtMain.Rows[0]["QAProcess_ID"].ToString();
			GvAuditForm.DataSource = dtTemp;
			GvAuditForm.DataBind();


		}
		else
		{
			// No current record, so the form is reset to an empty Add-ready state.
			ClearData();
		}
	}

	/// <summary>
	/// Function to Clear Data
	/// </summary>
	public override void ClearData()
	{
		// "-1" marks that no process is loaded.
		txtUserId.Text = "-1";
		Process_Name.SelectedIndex = 0;
		ddlleaddispo.SelectedIndex = 0;
		chkisparameterwisefatal.Checked = false;
		// The -1 query is used for its column layout; when it returns no rows FillGrid appends a
		// blank row to this same table, so the stored questions also gain that blank row.
		ViewState["FormQuestions"] = dtTemp = FunctionClassObj.GetData("SELECT Process_id,parameter_Name,status,Question,Weightage from QA_Page_Master where process_id=-1");
		FillGrid(ref GvAuditForm, dtTemp);
		ddlDisposition.Items.Clear();
		txtdate.Text = string.Empty;
	}
	/// <summary>
	/// Function Called on Refresh of Page
	/// </summary>
	/// <param name="command"></param>
	public override void MyRefresh(string command)
	{

		// Handles the toolbar command names; every path that does not return ends in
		// ButtonEnableDisable with the resulting mode.
		switch (command)
		{
			case "Add":
				if (lblAddRight.Text == "False")
				{
					Master.DisplayError("Access Denied.");
					cancel();
					return;
				}
				lblMode.Text = "Add";
				ClearData();
				// Add limits the process list to non-backend processes with no QA_Page_Master1 row
				// yet, so each process gets at most one header.
				BindDropDown(ref Process_Name, "select pid, process_name from process where IsBackend != 1 and pid not in (select distinct process_id from QA_Page_Master1)");
				Process_Name.Focus();
				break;
			case "Delete":
				// rowId is taken from the label before the base delete runs.
				rowId = Convert.ToInt32(lblRowId.Text);
				base.MyRefresh("Delete");
				Master.DisplayMessage("Record deleted sucessfully!!");
				// After deleting the last record the mode and position labels are reset, so the
				// toolbar falls back to Add only.
				if (dtMain.Rows.Count == 0)
				{
					lblMode.Text = "";
					lblRowId.Text = "0";
					lblCurrentPosition.Text = "0";
					Master.DisplayError("No More Record to Delete");
				}
				break;
			case "Save":
				// The active tab decides what is saved. An empty mode saves nothing, and SaveCheck
				// runs for both tabs.
				TabPanel tb = TabContainer1.ActiveTab;

				if (lblMode.Text == "")
				{
					return;
				}

				if (SaveCheck() == false)
				{
					return;
				}

				// The logic tab saves only QA_Process_Logic and returns before the header save,
				// the position update and the closing ButtonEnableDisable.
				if (tb == tblogic)
				{
					if (chklogic() == false)
					{
						return;
					}
					SaveLogic();
					return;
				}
				else {
					if (lblMode.Text == "Add")
					{
						// Selected disposition values are joined with commas, e.g. "A,B", and
						// SelectListBox later splits them back when the record is shown.
						string strcallstatus = GetMultiSelectList(ref ddlDisposition);
						string strsubcallstatus = GetMultiSelectList(ref ddlsubDisposition);

						// The checkbox is written as the text "True" or "False"; apostrophes in
						// the QA id are doubled, and those in the date are removed before
						// ConvertMdy.
						string strInsert = "Insert into QA_Page_Master1(Process_id,isparameterwisefatal," +
						"Callstatus,SubCallStatus,QAProcess_ID,QA_Start_Date,Qa_Rec_type,Lead_Disposition )" +
						 "Values(" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + ",'" + chkisparameterwisefatal.Checked + "'," + "'" + strcallstatus + "','" + strsubcallstatus + "'" + ",'" + txtQAID.Text.Trim().Replace("'", "''") + "'," + "'" +
						 FunctionClassObj.ConvertMdy(txtdate.Text.Trim().Replace("'", "")) + "','" + ddlrectype.SelectedValue + "','" + ddlleaddispo.SelectedValue + "')";
						FunctionClassObj.ExecuteCommand(strInsert);
						// Writes the question rows after the header, then runs the stored
						// procedure with the new process id.
						SaveRecord();
						FunctionClassObj.ExecuteCommand("Exec QA_column_add '" + Process_Name.SelectedValue + "'");
						// Setting txtUserId lets a later Edit save pass the process-change check.
						txtUserId.Text = Process_Name.SelectedValue;

					}
					else
					{
						string strcallstatus = GetMultiSelectList(ref ddlDisposition);
						string strsubcallstatus = GetMultiSelectList(ref ddlsubDisposition);
						// In Edit mode the process must still equal the one loaded; otherwise
						// nothing is written.
						if (Process_Name.SelectedValue != txtUserId.Text)
						{
							Master.DisplayError("Process Name cannot be changed in Edit mode.");
							return;
						}
						string strUpdate = "Update  QA_Page_Master1 set Process_id=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "," +
						"isparameterwisefatal='" + chkisparameterwisefatal.Checked + "',Callstatus='" + strcallstatus + "', " +
						"SubCallStatus= '" + strsubcallstatus + "',QAProcess_ID= '" + txtQAID.Text.Trim().Replace("'", "''") + "', " +
						"QA_Start_Date='" + FunctionClassObj.ConvertMdy(txtdate.Text.Trim().Replace("'", "")) + "',Qa_Rec_type='" + ddlrectype.SelectedValue + "'," +
						 "Lead_Disposition='" + ddlleaddispo.SelectedValue + "' where process_id=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "";
						FunctionClassObj.ExecuteCommand(strUpdate);

						SaveRecord();
					}
					Master.DisplayMessage("Record saved sucessfully!!");
					// Recomputes the saved record's position with the same row_number ordering
					// used elsewhere; with process ids 3, 5 and 9, saving 5 gives position 2.
					currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE process_id = '" + Process_Name.SelectedValue + "'");
					lblCurrentPosition.Text = Convert.ToString(currentPosition);
					lblMode.Text = "Edit";
					GetData();
				}
				break;
			case "Cancel":
				// Cancel goes back to Edit when records exist and to no mode otherwise.
				if (dtMain.Rows.Count > 0)
				{
					lblMode.Text = "Edit";
				}
				else
				{
					lblMode.Text = "";
				}
				break;
			case "First":
			case "Next":
			case "Previous":
			case "Last":
				// Copies currentPosition into the label so the next Page_Load restores it.
				lblCurrentPosition.Text = Convert.ToString(currentPosition);
				break;
		}
		ButtonEnableDisable(lblMode.Text);
	}
	/// <summary>
	/// Function to check before Saving Record
	/// </summary>
	/// <returns></returns>
	private bool SaveCheck()
	{
		// In Edit mode the record's timestamp is checked first, so a save fails when the row
		// changed since it was read.
		rowId = Convert.ToInt32(lblRowId.Text);
		if (lblMode.Text == "Edit")
		{
			if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
			{
				Master.DisplayError("Record already Edited/Deleted by some other user.");
				return false;
			}
		}
		if (Process_Name.SelectedIndex == 0)
		{
			Master.DisplayError("Process Name Required.");
			return false;
		}

		// Pulls the grid's current edits into the ViewState table before validating. Any row with
		// a "--Select--" parameter or status, or an empty question, stops the save; Weightage is
		// not checked, and an empty table passes.
		dtTemp = (DataTable)ViewState["FormQuestions"];
		UpdateDtWithGridView(GvAuditForm, dtTemp);
		for (int i = 0; i < dtTemp.Rows.Count; i++)
		{
			if (dtTemp.Rows[i]["parameter_Name"].ToString() == "--Select--")
			{
				Master.DisplayError("Parameter Name is Required.");
				return false;
			}
			if (dtTemp.Rows[i]["status"].ToString() == "--Select--")
			{
				Master.DisplayError("Status is Required.");
				return false;
			}
			if (dtTemp.Rows[i]["Question"].ToString() == "")
			{
				Master.DisplayError("Question is Required.");
				return false;
			}
		}
		return true;
	}

	#endregion "TabPanel1"

	#region "Operational Methods"


	/// <summary>
	/// Cleardata runs after the Add command and also empties the QA id, which ClearData leaves
	/// alone.
	/// </summary>
	protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Add");
		Cleardata();
	}

	protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Save");
	}

	protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Cancel");
	}

	protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Delete");
	}

	protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("First");
	}

	protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Previous");
	}

	protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Next");
	}

	protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Last");
	}

	/// <summary>
	/// Three toolbar states: Add allows only Save and Cancel; Edit enables everything; any other
	/// mode, empty included, allows only Add.
	/// </summary>
	public void ButtonEnableDisable(string Mode)
	{
		switch (Mode)
		{
			case "Add":
				imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
				imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
				imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
				break;
			case "Edit":
				imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
				imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
				break;
			default:
				imgBtnAdd.Enabled = true;
				imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
				imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
				break;
		}
	}
	/// <summary>
	/// Button Click to Search Record based on Search Criteria
	/// </summary>
	protected void BtnSearch_Click(object sender, EventArgs e)
	{
		searchRecords();
	}

	/// <summary>
	/// The second search value is required only once a second column is chosen.
	/// </summary>
	protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (ddSearch1.SelectedValue != "--Select--")
		{
			RequiredFieldValidator2.Enabled = true;
		}
		else
		{
			RequiredFieldValidator2.Enabled = false;
		}
	}

	/// <summary>
	/// Tab 2 reruns the search with the text cleared, so it lists every record. Tab 1 resets the
	/// logic grid to one blank row and then loads saved logic only when a real process is selected.
	/// </summary>
	protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
	{
		if (TabContainer1.ActiveTabIndex == 2)
		{
			txtSearch.Text = string.Empty;
			searchRecords();
		}

		if(TabContainer1.ActiveTabIndex == 1)
		{
			SetInitialRow();
			if (Process_Name.SelectedValue != "0" && Process_Name.SelectedValue != "--Select--")
			{
				BindLogic();
			}
		}
	}

	/// <summary>
	/// Each ddSearch item value is a one-letter type prefix followed by a column expression;
	/// Substring(1) strips the prefix and "n" marks a numeric column. Example: "nprocess_id"
	/// selects process_id and requires a numeric search value. The selected columns are read from
	/// the joined Process table with a row_number SrNo.
	/// </summary>
	public void searchRecords()
	{
		try
		{
			string strColumns = string.Empty;
			int colCount = 0;
			for (int i = 0; i < ddSearch.Items.Count; i++)
			{
				if (ddSearch.Items[i].Value != "--Select--")
				{
					if (strColumns == string.Empty)
					{
						strColumns = ddSearch.Items[i].Value.Substring(1);
					}
					else
					{
						strColumns += ", " + ddSearch.Items[i].Value.Substring(1);
					}
					colCount = colCount + 1;
				}
			}
			// row_number is computed inside the subquery before the WHERE is added, so SrNo keeps
			// each record's position in the full ordered table rather than in the filtered result.
			string strQuery = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + strColumns + " FROM " + TableName + " left join process on " + TableName + ".process_id=Process.pid) " + TableName;

			// A filter is added only when both a search text and a column are given; otherwise
			// every record is listed.
			if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
			{
				strQuery = strQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);
				if (ddSearch.SelectedValue.Substring(0, 1) == "n")
				{
					// On non-numeric input the current record is redisplayed and the search stops
					// without querying.
					if (FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
					{
						Master.DisplayError("Search Value should be Numeric");

						currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
						GetData();
						DisplayData();
						txtSearch.Focus();
						return;
					}
				}
				// "Start With", "End With" and "Like" become LIKE patterns; any other operator
				// value is placed as is, so "=" gives "col= 'x'". Apostrophes are removed from the
				// text.
				if (Search_Opr1.SelectedValue == "Start With")
				{
					strQuery = strQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
				}
				else if (Search_Opr1.SelectedValue == "End With")
				{
					strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
				}
				else if (Search_Opr1.SelectedValue == "Like")
				{
					strQuery = strQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
				}
				else
				{
					strQuery = strQuery + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
				}

				if (ddSearch1.SelectedValue.ToString() != "--Select--")
				{
					// The second criterion is joined with the radio list's selected value placed
					// between the two conditions.
					strQuery = strQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

					if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
					{
						if (FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
						{
							Master.DisplayError("Search Value should be Numeric");

							currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
							GetData();
							DisplayData();
							txtSearch.Focus();
							return;
						}
					}
					if (Search_Opr2.SelectedValue == "Start With")
					{
						strQuery = strQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
					}
					else if (Search_Opr2.SelectedValue == "End With")
					{
						strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
					}
					else if (Search_Opr2.SelectedValue == "Like")
					{
						strQuery = strQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
					}
					else
					{
						strQuery = strQuery + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
					}
				}
			}
			dtTemp = FunctionClassObj.GetData(strQuery);
			if (dtTemp.Rows.Count == 0)
			{
				Master.DisplayError("No Record Found.");
			}
			else
			{
				// The first match's SrNo becomes the current position; a single match on the third
				// record in process_id order gives 3.
				lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
				lblMode.Text = "Edit";
				dgvSearchGrid.DataSource = dtTemp;
				dgvSearchGrid.DataBind();
			}
			// Runs whether or not anything matched, reloading the record at the current position.
			currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
			GetData();
			DisplayData();
		}
		catch (Exception ex)
		{
			Master.DisplayError(ex.Message);
		}
	}

	/// <summary>
	/// The position comes from the row's second cell, which holds SrNo, and the view returns to the
	/// first tab.
	/// </summary>
	protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
	{
		if (e.CommandName == "Edit")
		{
			lblCurrentPosition.Text = e.Item.Cells[1].Text;
			currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
			GetData();
			DisplayData();
			TabContainer1.ActiveTabIndex = 0;
		}
	}

	/// <summary>
	/// The first grid column is hidden, the grid is rendered to HTML into Session["PrintMe"], and
	/// the client function PrintOpen is called.
	/// </summary>
	protected void printButton_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		StringWriter stringWrite = new StringWriter();
		HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
		dgvSearchGrid.RenderControl(htmlWrite);
		Session["PrintMe"] = stringWrite.ToString();
		ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
	}

	protected void printExcel_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
	}

	protected void printWord_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
	}

	/// <summary>
	/// A null table is ignored. An empty table gets one new row added to the same object that was
	/// passed in, which callers often also keep in ViewState.
	/// </summary>
	public void FillGrid(ref GridView gvPara, DataTable paraDt)
	{
		if (paraDt != null)
		{
			if (paraDt.Rows.Count > 0)
			{
				gvPara.DataSource = paraDt;
				gvPara.DataBind();
			}
			else
			{
				paraDt.Rows.Add(paraDt.NewRow());                      //add blank rows for Linkbutton
				gvPara.DataSource = paraDt;
				gvPara.DataBind();
			}
		}
	}
	/// <summary>
	/// For each data row the parameter list is rebound and both lists are set from the ViewState
	/// row at the same index, so table row order must match grid row order.
	/// </summary>
	protected void GvAuditForm_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		dtTemp = (DataTable)ViewState["FormQuestions"];
		if (e.Row.RowType == DataControlRowType.DataRow)
		{
			DropDownList ddlparameter = (DropDownList)e.Row.FindControl("parameter_Name");
			DropDownList ddlstatus = (DropDownList)e.Row.FindControl("status");
			if (ddlparameter != null)
			{
				FunctionClassObj.BindDropDown(ref ddlparameter, "SELECT parameter_Name,parameter_Name from QA_Parameter_Master order by order_by");
				FunctionClassObj.SelectValue(ref ddlparameter, dtTemp.Rows[e.Row.RowIndex]["parameter_Name"].ToString());
				FunctionClassObj.SelectValue(ref ddlstatus, dtTemp.Rows[e.Row.RowIndex]["status"].ToString());

			}
		}
	}
	/// <summary>
	/// Grid edits are saved into the table before the new row is added, so the rebind keeps them.
	/// </summary>
	protected void btnInsertRow_Click(object sender, EventArgs e)
	{
		dtTemp = (DataTable)ViewState["FormQuestions"];
		UpdateDtWithGridView(GvAuditForm, dtTemp);
		DataRow drNew = dtTemp.NewRow();
		dtTemp.Rows.Add(drNew);
		ViewState["FormQuestions"] = dtTemp;
		FillGrid(ref GvAuditForm, dtTemp);
	}
	/// <summary>
	/// Edits are pulled in before removing by index, so other rows keep their changes; removing the
	/// only row leaves an empty table, and FillGrid adds a blank row back.
	/// </summary>
	protected void GvAuditForm_RowCommand(object sender, GridViewCommandEventArgs e)
	{
		if (e.CommandName == "DeleteRow")
		{
			int index = Convert.ToInt32(((GridViewRow)((LinkButton)e.CommandSource).NamingContainer).RowIndex);
			dtTemp = (DataTable)ViewState["FormQuestions"];
			UpdateDtWithGridView(GvAuditForm, dtTemp);
			dtTemp.Rows.RemoveAt(index);
			dtTemp.AcceptChanges();
			ViewState["FormQuestions"] = dtTemp;
			FillGrid(ref GvAuditForm, dtTemp);
		}
	}
	/// <summary>
	/// Deletes all questions for the process, then inserts every row in one INSERT ... SELECT
	/// joined with UNION ALL; two rows give "SELECT 5,'P1',... UNION ALL SELECT 5 ,'P2',...".
	/// Apostrophes are removed from questions and the fatal checkbox is repeated on each row. With
	/// no rows the delete still happens and nothing is inserted.
	/// </summary>
	private void SaveRecord()
	{
		FunctionClassObj.ExecuteCommand("DELETE from QA_Page_Master where process_id=" + Process_Name.SelectedValue);
		dtTemp = (DataTable)ViewState["FormQuestions"];
		UpdateDtWithGridView(GvAuditForm, dtTemp);
		string strQuery = "";
		for (int i = 0; i < dtTemp.Rows.Count; i++)
		{
			if (strQuery == "")
			{
				strQuery = strQuery + " SELECT " + Process_Name.SelectedValue + ",'" + dtTemp.Rows[i]["parameter_Name"] + "'" +
				",'" + dtTemp.Rows[i]["status"] + "','" + dtTemp.Rows[i]["Question"].ToString().Replace("'", "")
				+ "','" + FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["Weightage"].ToString()) + "','" + chkisparameterwisefatal.Checked + "'";
			}
			else
			{
				strQuery = strQuery + " UNION ALL SELECT " + Process_Name.SelectedValue + " " + ",'" + dtTemp.Rows[i]["parameter_Name"] + "'" +
				",'" + dtTemp.Rows[i]["status"] + "','" + dtTemp.Rows[i]["Question"].ToString().Replace("'", "")
				 + "','" + FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["Weightage"].ToString()) + "','" + chkisparameterwisefatal.Checked + "'";
			}
		}
		if (strQuery != "")
		{
			FunctionClassObj.ExecuteCommand("INSERT Into QA_Page_Master(process_id," +
			"parameter_Name,status,Question,Weightage,isparameterwisefatal) " + strQuery);
		}
	}
	protected void searchProcess_name_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (searchProcess_name.SelectedIndex > 0)
		{
			string strQuery = "SELECT * FROM (";
			// TableQuery, when set, replaces the default inner query; the default adds row_id from
			// the timestamp and row_no.
			if (!string.IsNullOrEmpty(TableQuery))
				strQuery += TableQuery;
			else
				strQuery += "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no FROM " + TableName;

			strQuery += ") as " + TableName + " WHERE Process_id = " + searchProcess_name.SelectedValue;

			dtMain = FunctionClassObj.GetData(strQuery);
			if (dtMain.Rows.Count > 0)
			{
				// rowId follows the loaded row, or 0 when none matched; the position label is left
				// as it was.
				rowId = Convert.ToInt32(dtMain.Rows[0]["row_id"].ToString());
			}
			else
			{
				rowId = 0;
			}

			DisplayData();
		}
	}
	/// <summary>
	/// Joins selected item values with commas and trims the trailing comma: A and B selected give
	/// "A,B"; none gives "".
	/// </summary>
	private string GetMultiSelectList(ref ListBox ItemListBox)
	{
		int index = 0;
		string str_items = "";
		foreach (ListItem item in ItemListBox.Items)
		{
			if (item.Selected)
			{
				str_items = (str_items + item.Value) + ",";
				index++;
			}
		}
		if (str_items != "")
		{
			str_items = str_items.Substring(0, str_items.Length - 1);
		}
		return str_items;
	}

	/// <summary>
	/// Builds a quoted list for an SQL IN clause. With A and B selected the loop gives A','B',' ;
	/// dropping the last two characters and adding a leading quote gives 'A','B'. None selected
	/// gives "".
	/// </summary>
	private string GetMultiSelectListString(ref ListBox ItemListBox)
	{
		int index = 0;
		string str_items = "";
		foreach (ListItem item in ItemListBox.Items)
		{
			if (item.Selected)
			{
				str_items = (str_items + item.Value) + "','";
				index++;
			}
		}
		if (str_items != "")
		{
			str_items = "'" + str_items.Substring(0, str_items.Length - 2);
		}
		return str_items;
	}
	/// <summary>
	/// Same as GetMultiSelectList but joins item texts instead of values.
	/// </summary>
	private string GetMultiSelectListtext(ref ListBox ItemListBox)
	{
		int index = 0;
		string str_items = "";
		foreach (ListItem item in ItemListBox.Items)
		{
			if (item.Selected)
			{
				str_items = (str_items + item.Text) + ",";
				index++;
			}
		}
		if (str_items != "")
		{
			str_items = str_items.Substring(0, str_items.Length - 1);
		}
		return str_items;
	}



	/// <summary>
	/// Column 0 gives item values and column 1 item texts; no placeholder item is added.
	/// </summary>
	public void BindListBox(ref ListBox templist, string sql)
	{
		templist.Items.Clear();
		DataTable dt = FunctionClassObj.GetData(sql);
		if (dt.Rows.Count > 0)
		{
			templist.DataSource = dt;
			templist.DataValueField = dt.Columns[0].ToString();
			templist.DataTextField = dt.Columns[1].ToString();
			templist.DataBind();
		}
		else
		{
			templist.Items.Clear();
		}
	}
	public void BindListBox(ref ListBox templist, string[] data)
	{
		templist.Items.Clear();
		templist.DataSource = data;
		if (data.Length > 0)
		{
			templist.DataBind();
		}
		else
		{
			templist.Items.Clear();
		}
	}
	/// <summary>
	/// Each row's Sub_Dispositions is a comma-separated list; all rows are joined and split into
	/// one flat list with value equal to text, so rows "A,B" and "B,C" give A, B, B, C.
	/// </summary>
	public void BindListBoxSubDispo(ref ListBox templist, string sql)
	{
		templist.Items.Clear();
		DataTable dt = FunctionClassObj.GetData(sql);
		if (dt.Rows.Count > 0)
		{
			var list = string.Join(",", dt.AsEnumerable()
		  .Select(myRow => myRow.Field<string>("Sub_Dispositions")).ToArray()).Split(',').ToArray();
			templist.DataSource = list;
			templist.DataBind();
		}
		else
		{
			templist.Items.Clear();
		}
	}

	protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
	{
		BindDisposition();
	}

	/// <summary>
	/// Lists the process's call statuses, then selects those stored in the header's CallStatus
	/// list, if any.
	/// </summary>
	protected void BindDisposition()
	{
		if (Process_Name.SelectedIndex > 0)
		{
			BindListBox(ref ddlDisposition, "select distinct Call_Status, Call_Status from CallStatus where pid  = '" + Process_Name.SelectedValue + "'");
			string para = "select  CallStatus from QA_Page_Master1 where process_id= '" + Process_Name.SelectedValue + "'";
			string strdipo = FunctionClassObj.ExecuteScalarString(para);
			if (strdipo != "")
			{
				SelectListBox(ref ddlDisposition, strdipo);
			}
		}
	}

	/// <summary>
	/// Sub-dispositions are rebound only when some disposition is selected. The text after "--" in
	/// the query is an SQL comment, so the list covers all sub-dispositions of the process; the
	/// stored SubCallStatus list is then selected.
	/// </summary>
	protected void BindSubDisposition()
	{
		if (Process_Name.SelectedIndex > 0)
		{
			string subdispo = "";
			subdispo = GetMultiSelectListString(ref ddlDisposition);
			if (subdispo != "")
			{
				BindListBoxSubDispo(ref ddlsubDisposition, "select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where  Sub_Dispositions is not null and Sub_Dispositions !='' and  pid  = '" + Process_Name.SelectedValue + "' --and Call_Status in (" + subdispo + ") ");
			}
			string strsubdipo = "select  SubCallStatus from QA_Page_Master1 where process_id= '" + Process_Name.SelectedValue + "'";
			string subdiposubstatus = FunctionClassObj.ExecuteScalarString(strsubdipo);
			if (subdiposubstatus != "" && ddlsubDisposition.Items.Count > 0)
			{
				SelectListBox(ref ddlsubDisposition, subdiposubstatus);
			}
		}
	}

	public void Cleardata()
	{
		ddlDisposition.Items.Clear();
		txtdate.Text = string.Empty;
		txtQAID.Text = string.Empty;
	}

	/// <summary>
	/// Adds a "--Select--" item with value "0" at the top and selects it; chklogic tests for that
	/// "0". An empty result leaves the list empty.
	/// </summary>
	public void BindDropDown(ref DropDownList templist, string sql)
	{
		templist.Items.Clear();
		DataTable dt = FunctionClassObj.GetData(sql);
		templist.DataSource = dt;
		if (dt.Rows.Count > 0)
		{
			templist.DataValueField = dt.Columns[0].ToString();
			templist.DataTextField = dt.Columns[1].ToString();
			templist.DataBind();
			templist.Items.Insert(0, "--Select--");
			templist.Items[0].Value = "0";
			templist.SelectedIndex = 0;
		}
		else
		{
			templist.Items.Clear();
		}
	}
	/// <summary>
	/// Value and text both come from column 0. The empty item inserted at index 0 is the selected
	/// item here, so its text becomes "--select--" while its value stays "".
	/// </summary>
	public void BindDropDownDispostiton(ref DropDownList templist, string sql)
	{
		templist.Items.Clear();
		DataTable dt = FunctionClassObj.GetData(sql);
		templist.DataSource = dt;
		if (dt.Rows.Count > 0)
		{
			templist.DataValueField = dt.Columns[0].ToString();
			templist.DataTextField = dt.Columns[0].ToString();
			templist.DataBind();
			templist.Items.Insert(0, "");
			templist.Items[0].Value = "";
			templist.SelectedItem.Text = "--select--";
		}
		else
		{
			templist.Items.Clear();
		}
	}
	/// <summary>
	/// Selects every item whose value appears in the comma-separated list. Selections already made
	/// stay, and values not in the list are ignored.
	/// </summary>
	private void SelectListBox(ref ListBox LBox, String value)
	{
		try
		{
			if (!string.IsNullOrEmpty(value))
			{
				if (value.Contains(","))
				{
					string[] values = value.Split(',').ToArray<string>();
					for (int i = 0; i <= values.Length - 1; i++)
					{
						foreach (ListItem item in LBox.Items)
						{
							if (item.Value == values[i])
							{
								item.Selected = true;
							}
						}
					}
				}
				else
				{
					foreach (ListItem item in LBox.Items)
					{
						if (item.Value == value)
						{
							item.Selected = true;
						}
					}
				}
			}
		}
		catch (Exception)
		{
			throw;
		}
	}
	/// <summary>
	/// Puts the current setup into Add mode for another process. Questions and disposition
	/// selections stay on screen, while the process list is rebound to processes with no header and
	/// reset to its placeholder, so the next Save inserts them under the newly chosen process.
	/// </summary>
	protected void btnCopy_Click(object sender, EventArgs e)
	{
		if (lblAddRight.Text == "False")
		{
			DisplayMessage("Access Denied.");
			return;
		}
		CopyProcess.Text = "true";
		lblMode.Text = "Add";
		// The client-side save check receives the new mode and the edit-rights text.
		imgBtnSave.Attributes.Add("onclick", "return CheckSaveRights('" + lblMode.Text + "','" + lblEditRight.Text + "')");
		dtTemp = (DataTable)ViewState["FormQuestions"];
		GvAuditForm.DataSource = dtTemp;
		GvAuditForm.DataBind();
		string strdipo = FunctionClassObj.ExecuteScalarString("select  CallStatus,SubCallStatus from QA_Page_Master1 where process_ID  = '" + Process_Name.SelectedValue + "'");
		SelectListBox(ref ddlDisposition, strdipo);
		SelectListBox(ref ddlsubDisposition, strdipo);

		BindDropDown(ref Process_Name, "select pid, process_name from process where IsBackend != 1 and pid not in (select distinct process_id from QA_Page_Master1)");
		Process_Name.SelectedIndex = 0;
		Process_Name.Focus();
	}

	protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
	{

		string subdispo = "";
		subdispo = GetMultiSelectListString(ref ddlDisposition);
		// SelectedIndex is -1 when nothing is selected, so sub-dispositions are rebound only when
		// at least one call status is chosen, filtered by the quoted list.
		if (ddlDisposition.SelectedIndex >= 0)
		{
			BindListBoxSubDispo(ref ddlsubDisposition, "select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where  Sub_Dispositions is not null and Sub_Dispositions !='' and  pid  = '" + Process_Name.SelectedValue + "' and Call_Status in (" + subdispo + ")");
		}

	}

	#endregion "Operational Methods"
	#region "Query Logic"

	/// <summary>
	/// Each logic row's disposition list gets every distinct call status from CallStatus, with
	/// value equal to text and "--Select--" valued "0".
	/// </summary>
	protected void Gridview1_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		if (e.Row.RowType == DataControlRowType.DataRow)
		{
			DropDownList ddlCountry = (DropDownList)e.Row.FindControl("ddldispo");
			BindDropDown(ref ddlCountry, "select distinct Call_Status, Call_Status from CallStatus ");
		}
	}

	/// <summary>
	/// The sender's NamingContainer is its grid row, so only that row's sub-disposition list is
	/// reloaded from the chosen disposition.
	/// </summary>
	protected void ddldispo_SelectedIndexChanged(object sender, EventArgs e)
	{
		DropDownList ddlCountry = (DropDownList)sender;
		GridViewRow gvRow = (GridViewRow)ddlCountry.NamingContainer;
		DropDownList ddldispo = (DropDownList)gvRow.FindControl("ddldispo");
		DropDownList ddlsubDisposition = (DropDownList)gvRow.FindControl("ddlsub");
		ddlsubDisposition.Items.Clear();
		ddlsubDisposition.Items.Insert(0, "--Select--");
		string str_SubDispo = FunctionClassObj.ExecuteScalarString("select distinct Sub_Dispositions, Sub_Dispositions from CallStatus where  Sub_Dispositions is not null and Sub_Dispositions !='' and Call_Status ='" + ddldispo.SelectedValue + "'");
		foreach (string item in str_SubDispo.Split(','))
		{
			ddlsubDisposition.Items.Add(item.Replace("'", ""));
		}
	}
	#endregion
	/// <summary>
	/// Deletes all logic rows for the process in hdnpid, then inserts one row per grid row, each
	/// carrying the shared QA disposition and max attempts, with apostrophes doubled in the typed
	/// values. The success message is set once per inserted row; with no grid rows the process
	/// simply loses its logic rows.
	/// </summary>
	public void SaveLogic()
	{
		try
		{
			string strDeletequaery = "Delete from QA_Process_Logic where pid='" + hdnpid.Text + "' ";
			FunctionClassObj.ExecuteCommand(strDeletequaery);
			foreach (GridViewRow row in Gridview1.Rows)
			{
				if (row.RowType == DataControlRowType.DataRow)
				{
					TextBox Textbox44 = row.FindControl("TextBox1") as TextBox;
					DropDownList ddldispo = row.FindControl("ddldispo") as DropDownList;
					DropDownList ddlsub = row.FindControl("ddlsub") as DropDownList;
					DropDownList DropDownList2 = row.FindControl("DropDownList2") as DropDownList;
					string strQuery;
					strQuery = "Insert into QA_Process_Logic(pid,QA_Disposition,Max_Attemp,Max_Count,Disposition,SubDisposition,TL_Disposition)" +
						" values('" + hdnpid.Text + "','" + ddlqadisposition.SelectedValue + "','" + txtmaxattmp.Text.Replace("'", "''") + "','" + Textbox44.Text.Replace("'", "''") + "'," +
						"'" + ddldispo.SelectedValue + "','" + ddlsub.SelectedValue + "','" + DropDownList2.SelectedValue + "')";
					FunctionClassObj.ExecuteCommand(strQuery);
					
					Master.DisplayMessage("Record saved sucessfully!!");

				}
			}
		}
		catch (Exception)
		{
			throw;
		}
	}
	/// <summary>
	/// The QA disposition and max attempts are checked inside the loop, so with no grid rows the
	/// method returns true without checking them. Each row needs a max count, a disposition other
	/// than "0", a sub-disposition past the first item and a TL disposition other than "0".
	/// </summary>
	public bool chklogic()
	{
		foreach (GridViewRow row in Gridview1.Rows)
		{
			if (row.RowType == DataControlRowType.DataRow)
			{

				TextBox textBox = row.FindControl("TextBox1") as TextBox;
				DropDownList ddldispo = row.FindControl("ddldispo") as DropDownList;
				DropDownList ddlsub = row.FindControl("ddlsub") as DropDownList;
				DropDownList DropDownList2 = row.FindControl("DropDownList2") as DropDownList;
				if (ddlqadisposition.SelectedValue == "0")
				{
					Master.DisplayError("QA Dispostion is Required.");
					return false;
				}
				if (txtmaxattmp.Text == "")
				{
					Master.DisplayError("Max Attemp is Required.");
					return false;
				}
				if (textBox.Text == "" || ddldispo.SelectedValue == "0" || ddlsub.SelectedIndex == 0 || DropDownList2.SelectedValue == "0")
				{
					Master.DisplayError("Required.");
					return false;
				}
			}
		}
		return true;
	}
}
