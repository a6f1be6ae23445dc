/*
 * An ASP.NET Web Forms admin page that edits the rows of VW_Registration_Master (registration
 * type, code and colour) one record at a time, with add, save, cancel, delete and
 * first/previous/next/last navigation, plus a search tab with a grid, print and Excel/Word export.
 * Page state lives in labels that survive postbacks: lblMode ("Add", "Edit" or empty), lblRowId,
 * lbluniqueId, lblCurrentPosition and the rights labels. Each request copies lblCurrentPosition
 * into currentPosition, and base.GetData fills dtMain, which DisplayData shows. Button handlers
 * pass a command name to the inherited MyButtonClick, and MyRefresh handles the same names.
 * ButtonEnableDisable then sets which buttons are enabled from the mode.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using AjaxControlToolkit;

public partial class Admin_PBXMaster1 : MyDataPage
{
	#region DECLARATION

	protected new DefaultProfile Profile
	{
		get { return (DefaultProfile)Context.Profile; }
	}

	protected new ASP.global_asax ApplicationInstance
	{
		get { return (ASP.global_asax)Context.ApplicationInstance; }
	}
	/// <summary>
	/// Typed access to the master page, so that DisplayError, DisplayMessage and registerpostback
	/// can be called on it.
	/// </summary>
	public new Administrator_MasterPage Master
	{
		get
		{
			return ((Administrator_MasterPage)base.Master);
		}
	}

	#endregion
	#region PAGELOAD

	protected void Page_Load(object sender, EventArgs e)
	{
		// Set on every request before any data access, because GetData and all the queries below
		// build their SQL from these two values. Positions are counted in Registration_Type order.
		TableName = "VW_Registration_Master";
		TableOrderBy = "Registration_Type";

		// Restores the record position saved on the previous postback. It throws if the label text
		// is not an integer.
		currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
		if (!IsPostBack)
		{
			// The rights labels are filled only on the first load. On later postbacks they keep
			// their text, and MyRefresh compares it with "False".
			base.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
			// Runs before the first GetData, because DisplayData reads a Color column from each
			// loaded row.
			FunctionClassObj.AddColumn("VW_Registration_Master", "Color", "VARCHAR(10)");
			base.GetData();
			DisplayData();
			// With no rows, the mode is cleared, so ButtonEnableDisable below leaves only Add
			// enabled.
			if (dtMain.Rows.Count <= 0)
			{
				lblMode.Text = "";
			}
		}
		// Appended on every request, postbacks included.
		Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
		Master.registerpostback(printExcel);
		Master.registerpostback(printWord);
		ButtonEnableDisable(lblMode.Text);
	}
	#endregion
	#region DATAMANIPULATION

	/// <summary>
	/// Shows only the first row of dtMain, which is whatever base.GetData loaded for the current
	/// position.
	/// </summary>
	public override void DisplayData()
	{
		if (dtMain.Rows.Count > 0)
		{
			lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
			RegistrationType.Text = dtMain.Rows[0]["Registration_Type"].ToString();
			RegistrationCode.Text = dtMain.Rows[0]["RegistrationCode"].ToString();
			Color.Text = dtMain.Rows[0]["Color"].ToString();
			// Colour is stored without the leading '#'. For example, "FF0000" becomes "#FF0000",
			// and the button is tinted with it as a preview.
			Button1.BackColor = FunctionClassObj.HexToColor("#"+Color.Text);
			// Registration_ID is the key used by the UPDATE in MyRefresh. Row_Id in lblRowId is
			// used for delete and the timestamp check.
			lbluniqueId.Text = dtMain.Rows[0]["Registration_ID"].ToString();
		}
		else
		{
			ClearData();
		}
	}

	public override void ClearData()
	{
		// Only the two text boxes are cleared; Color and the id labels keep their values.
		RegistrationCode.Text = RegistrationType.Text = string.Empty;
	}

	public override void MyRefresh(string command)
	{
		#region ADD

		switch (command)
		{
			case "Add":
				// Without add rights, the page shows an error and calls cancel() before leaving,
				// so no mode change happens.
				if (lblAddRight.Text == "False")
				{
					DisplayError("Access Denied.");
					cancel();
					return;
				}
				// Add only switches the mode and focus. The fields still show the last record
				// until the user types over them.
				lblMode.Text = "Add";
				RegistrationType.Focus();

				break;
			#endregion
			#region DELETE

			case "Delete":
				if (lblDelRight.Text == "False")
				{
					DisplayError("Access Denied.");
					return;
				}
				// rowId must be set from lblRowId before the base delete runs.
				rowId = Convert.ToInt32(lblRowId.Text);
				base.MyRefresh("Delete");
				AddUserLog("Registration_ID : " + RegistrationType.Text + " Deleted.");
				DisplayMessage("Record deleted successfully!!");

				// When the table is empty after the delete, the mode, row id and position are
				// reset, so only Add stays enabled.
				if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM VW_Registration_Master ") == 0)
				{
					lblMode.Text = "";
					lblRowId.Text = "0";
					lblCurrentPosition.Text = "0";
					DisplayError("No record to delete.");
				}
				break;
			#endregion
			#region SAVE

			case "Save":
				// Saving checks the edit right in both Add and Edit mode.
				if (lblEditRight.Text == "False")
				{
					DisplayError("Access Denied.");
					return;
				}
				// With no mode (no record and no add in progress), Save does nothing.
				if (lblMode.Text == "")
				{
					return;
				}
				if (!SaveCheck())
				{
					return;
				}
				if (lblMode.Text == "Add")
				{
					// The INSERT and SELECT SCOPE_IDENTITY() run in one batch, so the returned
					// value is the new row's identity. It becomes lbluniqueId for later updates.
					lbluniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Registration_Type,Color,RegistrationCode) VALUES('" + RegistrationType.Text.Trim().Replace("'", "''") + "','"+ Color.Text.Trim().Replace("'", "''") +"','"+ RegistrationCode.Text.Trim().Replace("'", "") + "');SELECT SCOPE_IDENTITY()");
					AddUserLog("Registration_Type : " + RegistrationType.Text + " Added.");
				}
				else
				{
					FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Registration_Type = '" + RegistrationType.Text.Trim().Replace("'", "") + "',Color='" + Color.Text.Trim().Replace("'", "''") + "',RegistrationCode='" + RegistrationCode.Text.Trim().Replace("'", "") + "' Where Registration_ID = " + lbluniqueId.Text);
					AddUserLog("Registration_Type : " + RegistrationType.Text + " Edited.");
				}
				DisplayMessage("Record saved sucessfully!!");
				// Finds the saved record's position by numbering rows in Registration_Type order
				// and picking the row with the saved type. For example, with types Alpha, Beta and
				// Gamma, saving Beta gives 2.
				currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + RegistrationType.Text.Trim().Replace("'", "") + "'");
				lblCurrentPosition.Text = Convert.ToString(currentPosition);
				lblMode.Text = "Edit";
				// Reloads at the new position so the form shows the stored values.
				base.GetData();
				DisplayData();
				break;
			#endregion
			#region CANCEL

			case "Cancel":
				// Uses dtMain as loaded on this request: if any record exists, the page returns to
				// Edit mode; otherwise it goes back to the empty mode.
				if (dtMain.Rows.Count > 0)
				{
					lblMode.Text = "Edit";
				}
				else
				{
					lblMode.Text = "";
				}
				break;
			#endregion
			#region FIRST/NEXT/PREVIOUS/LAST

			case "First":
			case "Next":
			case "Previous":
			case "Last":
				// Stores currentPosition as it stands when this case runs, so the next Page_Load
				// resumes from it.
				lblCurrentPosition.Text = Convert.ToString(currentPosition);
				break;
			#endregion
		}
		// The early returns above skip this call, which leaves the buttons as Page_Load set them.
		ButtonEnableDisable(lblMode.Text);
	}

	private bool SaveCheck()
	{
		// rowId is needed both for the timestamp check and to exclude the current row from the
		// duplicate check.
		rowId = Convert.ToInt32(lblRowId.Text);
		if (lblMode.Text == "Edit")
		{
			// Only in Edit mode: fails if the row's timestamp no longer matches, meaning another
			// user changed or removed it.
			if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
			{
				DisplayError("Record already Edited/Deleted by some other user.");
				return false;
			}
		}
		// Rejects a Registration_Type that already exists, passing the mode and rowId to the
		// helper.
		if (FunctionClassObj.CheckExisting(TableName, "Registration_Type = '" + RegistrationType.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
		{
			DisplayError("Record already Exists.");
			return false;
		}
		return true;
	}

	#endregion
	#region BUTTONCLICKS

	protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
	{
		MyButtonClick("Add");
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
	#endregion
	#region ENABLEDISABLE

	public void ButtonEnableDisable(string Mode)
	{
		// In Add mode, only Save and Cancel are enabled. In Edit mode, everything is enabled. In
		// any other mode, only Add is enabled.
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
	#endregion
	#region SEARCHING

	protected void BtnSearch_Click(object sender, EventArgs e)
	{
		searchRecords();
	}

	protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The validator for the second criterion is active only when a second search field is
		// chosen.
		if (ddSearch1.SelectedValue != "--Select--")
		{
			RequiredFieldValidator2.Enabled = true;
		}
		else
		{
			RequiredFieldValidator2.Enabled = false;

		}
	}

	protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
	{
		// Opening tab 1 clears the search text, so searchRecords lists every row.
		if (TabContainer1.ActiveTabIndex == 1)
		{
			txtSearch.Text = string.Empty;
			searchRecords();
		}
	}

	public void searchRecords()
	{
		try
		{
			string Fields = string.Empty;
			int Header_Count = 0;

			// Each item value carries a one-letter type flag followed by a column name;
			// Substring(1) drops the flag. For example, "nRow_Id" selects Row_Id. Every item
			// except the placeholder is added to the selected columns.
			for (int i = 0; i < ddSearch.Items.Count; i++)
			{
				if (ddSearch.Items[i].Value != "--Select--")
				{
					if (Fields == string.Empty)
					{
						Fields = ddSearch.Items[i].Value.Substring(1);
					}
					else
					{
						Fields += ", " + ddSearch.Items[i].Value.Substring(1);
					}
					Header_Count += 1;
				}
			}
			// SrNo uses the same ordering as record navigation, so a grid row's SrNo is that
			// record's position.
			string qry = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + Fields + " FROM " + TableName + ") " + TableName + "";
			// A filter is added only when both search text and a field are given.
			if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
			{
				qry += " WHERE " + ddSearch.SelectedValue.Substring(1);
				// A flag of "n" marks a numeric column, so non-numeric text is rejected and the
				// current record is redisplayed.
				if ((ddSearch.SelectedValue.Substring(0, 1) == "n") && (!(FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))))
				{
					Master.DisplayError("Search Value should be Numeric");
					currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
					base.GetData();
					DisplayData();
					txtSearch.Focus();
					return;
				}
				if (Search_Opr1.SelectedValue == "Start With")
				{
					qry += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
				}
				else if (Search_Opr1.SelectedValue == "End With")
				{
					qry += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
				}
				else if (Search_Opr1.SelectedValue == "Like")
				{
					qry += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
				}
				else
				{
					// Any other operator value is inserted as it stands. For example, "=" with the
					// text abc gives "= 'abc'".
					qry += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
				}
				if (ddSearch1.SelectedValue.ToString() != "--Select--")
				{

					// The radio list value joins the second condition to the first.
					qry += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
					if ((ddSearch1.SelectedValue.Substring(0, 1) == "n") && (!(FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))))
					{
						Master.DisplayError("Search Value should be Numeric");
						currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
						base.GetData();
						DisplayData();
						txtSearch.Focus();
						return;
					}
					if (Search_Opr2.SelectedValue == "Start With")
					{
						qry += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
					}
					else if (Search_Opr2.SelectedValue == "End With")
					{
						qry += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
					}
					else if (Search_Opr2.SelectedValue == "Like")
					{
						qry += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
					}
					else
					{
						qry += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
					}
				}
			}
			dtTemp = FunctionClassObj.GetData(qry);
			if (dtTemp.Rows.Count == 0)
			{
				Master.DisplayError("No Record Found.");
			}
			else
			{
				// The first match becomes the current position, so the form tab shows it.
				lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
				lblMode.Text = "Edit";
				dgvSearchGrid.DataSource = dtTemp;
				dgvSearchGrid.DataBind();
			}
			// When nothing is found, the position stays unchanged and the current record is
			// reloaded.
			currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
			base.GetData();
			DisplayData();
			TabContainer1.ActiveTabIndex = 1;
		}
		catch (Exception _err)
		{
			// Any failure while building or running the query is shown as a message instead of
			// propagating.
			Master.DisplayError(_err.Message);
		}
	}

	#endregion
	#region EDIT COMMAND

	protected void dgvSearchGrid_ItemCommand(Object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
	{
		if (e.CommandName == "Edit")
		{
			// Cell 1 holds SrNo, which is the record's position. The record is loaded and the form
			// tab is shown.
			lblCurrentPosition.Text = e.Item.Cells[1].Text;
			currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
			base.GetData();
			DisplayData();
			TabContainer1.ActiveTabIndex = 0;
		}
	}

	#endregion
	#region PRINTING

	protected void printButton_Click(object sender, ImageClickEventArgs e)
	{
		// Column 0 is hidden so it is left out of the rendered HTML.
		dgvSearchGrid.Columns[0].Visible = false;
		StringWriter strwrite = new StringWriter();
		HtmlTextWriter htmltextwrite = new HtmlTextWriter(strwrite);
		dgvSearchGrid.RenderControl(htmltextwrite);
		// The rendered grid is stored in the session under PrintMe, and the client-side PrintOpen
		// script is registered to run.
		Session["PrintMe"] = strwrite.ToString();
		ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
	}

	protected void printExcel_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		// The export also hides column 0 first, then hands the grid to the inherited ExportData
		// with a file name and format.
		base.ExportData(dgvSearchGrid, "PBXMaster.xls", "Excel");
	}

	protected void printWord_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		base.ExportData(dgvSearchGrid, "PBXMaster.doc", "Word");
	}
	#endregion
	#region DISPLAY ERROR/MESSAGE

	/// <summary>
	/// Both helpers forward to the master page, which shows the text.
	/// </summary>
	public void DisplayError(string error)
	{
		Master.DisplayError(error);
	}

	public override void DisplayMessage(string message)
	{
		Master.DisplayMessage(message);
	}

	#endregion
}
