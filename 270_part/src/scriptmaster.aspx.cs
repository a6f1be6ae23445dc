/*
 * Runs an add, edit, delete and browse screen for rows of the Script_Master table, each holding a
 * script name and rich-text script content. The base page loads the record at currentPosition into
 * dtMain, and DisplayData copies that row into the controls. Hidden labels carry the position, row
 * id, mode and the user's rights from one postback to the next. Each button passes a command
 * string to MyButtonClick, and MyRefresh reacts to it afterwards. The search tab builds a filtered
 * SELECT from two criteria, binds the results to a grid, and can print the grid or export it to
 * Excel or Word.
 */
using System;
using System.Web.UI;
using System.IO;
using System.Web.UI.DataVisualization;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.DynamicData;
using System.Web.ApplicationServices;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;

public class ScriptMaster : MyDataPage, IRequiresSessionState
{
	protected ImageButton imgBtnAdd;

	protected ImageButton imgBtnSave;

	protected ImageButton imgBtnCancel;

	protected ImageButton imgBtnDelete;

	protected ImageButton imgBtnFirst;

	protected ImageButton imgBtnPrevious;

	protected ImageButton imgBtnNext;

	protected ImageButton imgBtnLast;

	protected ImageButton ImageButton1;

	protected AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;

	protected DropDownList ddSearch;

	protected DropDownList Search_Opr1;

	protected TextBox txtSearch;

	protected RadioButtonList RadioButtonList1;

	protected DropDownList ddSearch1;

	protected DropDownList Search_Opr2;

	protected TextBox txtSearch1;

	protected RequiredFieldValidator RequiredFieldValidator2;

	protected Button BtnSearch;

	protected Panel Panel2;

	protected UpdatePanel UpdatePanel1;

	protected TextBox txtScriptName;

	protected RequiredFieldValidator RequiredFieldValidator1;

	protected Label lblScriptId;

	protected EO.Web.Editor txtScript;

	protected EO.Web.ColorPicker ColorPicker1;

	protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;

	protected AjaxControlToolkit.TabPanel TabPanel1;

	protected ImageButton printButton;

	protected ImageButton printExcel;

	protected ImageButton printWord;

	protected DataGrid dgvSearchGrid;

	/// <summary>
	/// Holds the record's position in Script_Name order across postbacks; Page_Load reads it back
	/// into currentPosition, so it must always hold an integer.
	/// </summary>
	protected Label lblCurrentPosition;

	/// <summary>
	/// Row id of the shown record; SaveCheck and Delete parse it into rowId.
	/// </summary>
	protected Label lblRowId;

	/// <summary>
	/// Screen mode: "Add", "Edit" or empty when there is no record; ButtonEnableDisable and the
	/// Save branch depend on it.
	/// </summary>
	protected Label lblMode;

	/// <summary>
	/// The three rights labels are filled by IsAuthenticatedUser and compared against the text
	/// "False".
	/// </summary>
	protected Label lblAddRight;

	protected Label lblEditRight;

	protected Label lblDelRight;

	protected AjaxControlToolkit.TabPanel TabPanel2;

	protected AjaxControlToolkit.TabContainer TabContainer1;

	protected UpdatePanel UpdatePanel2;

	protected UpdateProgress UpdateProgress1;

	protected new DefaultProfile Profile
	{
		get
		{
			return (DefaultProfile)base.Context.Profile;
		}
	}

	protected new ASP.global_asax ApplicationInstance
	{
		get
		{
			return (ASP.global_asax)base.Context.ApplicationInstance;
		}
	}

	public Administrator_MasterPage Master
	{
		get
		{
			return (Administrator_MasterPage)base.Master;
		}
	}

	/// <summary>
	/// TableName and TableOrderBy are set on every request, before any base-class data call uses
	/// them.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		TableName = "";
		TableName = "Script_Master";
		TableOrderBy = "Script_Name";
		currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
		base.Title = base.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
		// Rights and the first record are loaded only on the first request; postbacks rely on the
		// labels kept in view state.
		if (!base.IsPostBack)
		{
			IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(base.Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
			// A query string Id opens that Script_Id directly instead of the record at the stored
			// position.
			if (base.Request.QueryString["Id"] != null)
			{
				GetData("Script_Id", base.Request.QueryString["Id"].ToString());
			}
			else
			{
				GetData();
			}
			DisplayData();
			if (dtMain.Rows.Count <= 0)
			{
				lblMode.Text = "";
			}
		}
		// Registers the export buttons so they cause a full postback, which a file download needs
		// inside an update panel.
		Master.registerpostback(printExcel);
		Master.registerpostback(printWord);
		ButtonEnableDisable(lblMode.Text);
	}

	/// <summary>
	/// Shows only the first row of dtMain, which is the record the base page loaded for
	/// currentPosition.
	/// </summary>
	public override void DisplayData()
	{
		if (dtMain.Rows.Count > 0)
		{
			lblScriptId.Text = dtMain.Rows[0]["Script_Id"].ToString();
			txtScriptName.Text = dtMain.Rows[0]["Script_Name"].ToString();
			// Script content is stored HTML-encoded by the Save branch, so it is decoded before it
			// goes back into the editor.
			txtScript.Html = base.Server.HtmlDecode(dtMain.Rows[0]["Script"].ToString());
			lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
		}
		else
		{
			ClearData();
		}
	}

	/// <summary>
	/// Clears only the name and the editor; lblScriptId and lblRowId keep their old values.
	/// </summary>
	public override void ClearData()
	{
		txtScript.Html = (txtScriptName.Text = string.Empty);
	}

	/// <summary>
	/// Reacts to the command strings that the button handlers pass to MyButtonClick, then refreshes
	/// the buttons for the resulting mode.
	/// </summary>
	public override void MyRefresh(string command)
	{
		string text = command;
		switch (text)
		{
		case "Add":
			if (lblAddRight.Text == "False")
			{
				Master.DisplayError("Access Denied.");
				// A denied Add calls cancel() so the screen goes back to its prior mode.
				cancel();
				return;
			}
			lblMode.Text = "Add";
			txtScriptName.Focus();
			break;
		case "Delete":
			if (lblDelRight.Text == "False")
			{
				Master.DisplayError("Access Denied.");
				return;
			}
			rowId = Convert.ToInt32(lblRowId.Text);
			base.MyRefresh("Delete");
			Master.DisplayMessage("Record deleted sucessfully!!");
			AddUserLog("Script " + txtScriptName.Text + " Deleted");
			// If the delete removed the last row, the labels are reset to "0" so that later parses
			// still succeed.
			if (dtMain.Rows.Count == 0)
			{
				lblMode.Text = "";
				lblRowId.Text = "0";
				lblCurrentPosition.Text = "0";
				Master.DisplayError("No more record to delete.");
			}
			break;
		case "Save":
			// Save does nothing when no record is open and the mode is empty.
			if (lblMode.Text == "")
			{
				return;
			}
			if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
			{
				Master.DisplayError("Access Denied.");
				return;
			}
			if (!SaveCheck())
			{
				return;
			}
			if (lblMode.Text == "Add")
			{
				// The editor HTML is HTML-encoded and single quotes are doubled; the N prefix
				// stores the text as Unicode.
				FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (Script_Name,Script) VALUES('" + txtScriptName.Text.Trim().Replace("'", "''") + "',N'" + base.Server.HtmlEncode(txtScript.Html.ToString()).Replace("'", "''") + "')");
				AddUserLog("Script " + txtScriptName.Text + " Added");
			}
			else
			{
				FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Script_Name = '" + txtScriptName.Text.Trim().Replace("'", "''") + "',Script=N'" + base.Server.HtmlEncode(txtScript.Html.ToString()).Replace("'", "''") + "' WHERE Script_Id = " + lblScriptId.Text);
				AddUserLog("Script " + txtScriptName.Text + " Saved");
			}
			Master.DisplayMessage("Record saved sucessfully");
			// Finds the saved row's position by numbering all rows in TableOrderBy order; for
			// names A, B, C, saving B gives 2. SaveCheck keeps names unique, so one row matches.
			currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Script_Name = '" + txtScriptName.Text.Trim().Replace("'", "''") + "'");
			lblCurrentPosition.Text = Convert.ToString(currentPosition);
			lblMode.Text = "Edit";
			GetData();
			DisplayData();
			break;
		case "Cancel":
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
			// Copies the position the base class set back into the label so it survives the next
			// postback.
			lblCurrentPosition.Text = Convert.ToString(currentPosition);
			break;
		}
		ButtonEnableDisable(lblMode.Text);
	}

	private void BroadCastMessage()
	{
	}

	/// <summary>
	/// Returns false and shows an error when an edited row has changed since it was loaded, or when
	/// another row already uses the name.
	/// </summary>
	private bool SaveCheck()
	{
		rowId = Convert.ToInt32(lblRowId.Text);
		if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
		{
			Master.DisplayError("Record already Edited/Deleted by some other user.");
			return false;
		}
		if (FunctionClassObj.CheckExisting(TableName, " Script_Name = '" + txtScriptName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
		{
			Master.DisplayError("Script Name already Exists.");
			return false;
		}
		return true;
	}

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

	protected void BtnSearch_Click(object sender, EventArgs e)
	{
		searchRecords();
	}

	protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The second value becomes required only when a second search column is chosen.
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
		// Tab index 1 is the search tab; clearing the text makes searchRecords list every row.
		if (TabContainer1.ActiveTabIndex == 1)
		{
			txtSearch.Text = string.Empty;
			searchRecords();
		}
	}

	/// <summary>
	/// Each ddSearch value starts with a one-character type flag followed by the column name, such
	/// as n plus the name for a numeric column. Substring(1) strips the flag to get the column
	/// name.
	/// </summary>
	public void searchRecords()
	{
		try
		{
			string text = string.Empty;
			int num = 0;
			for (int i = 0; i < ddSearch.Items.Count; i++)
			{
				if (ddSearch.Items[i].Value != "--Select--")
				{
					if (text == string.Empty)
					{
						text = ddSearch.Items[i].Value.Substring(1);
					}
					else
					{
						text = text + ", " + ddSearch.Items[i].Value.Substring(1);
					}
					num++;
				}
			}
			// SrNo uses the same ordering as the record navigation, so a grid row's SrNo can serve
			// directly as currentPosition.
			string command = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + text + " FROM " + TableName + ") " + TableName;
			// A WHERE clause is added only when the first search text is filled in and a column is
			// chosen; otherwise every row is returned.
			if (txtSearch.Text != string.Empty)
			{
				if (ddSearch.SelectedValue != "--Select--")
				{
					command = command + " WHERE " + ddSearch.SelectedValue.Substring(1);
					// A column flagged n needs a decimal value; on failure the current record is
					// reloaded and the search stops.
					if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
					{
						Master.DisplayError("Search Value should be Numeric");
						currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
						GetData();
						DisplayData();
						txtSearch.Focus();
						return;
					}
					// The three named operators map to LIKE patterns; any other operator value is
					// inserted as written, and single quotes are removed from the search value.
					if (Search_Opr1.SelectedValue == "Start With")
					{
						command = command + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
					}
					else if (Search_Opr1.SelectedValue == "End With")
					{
						command = command + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
					}
					else if (Search_Opr1.SelectedValue == "Like")
					{
						command = command + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
					}
					else
					{
						command = command + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
					}
					if (ddSearch1.SelectedValue.ToString() != "--Select--")
					{
						// The radio list's value joins the second condition to the first.
						command = command + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
						if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
						{
							Master.DisplayError("Search Value should be Numeric");
							currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
							GetData();
							DisplayData();
							txtSearch.Focus();
							return;
						}
						if (Search_Opr2.SelectedValue == "Start With")
						{
							command = command + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
						}
						else if (Search_Opr2.SelectedValue == "End With")
						{
							command = command + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
						}
						else if (Search_Opr2.SelectedValue == "Like")
						{
							command = command + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
						}
						else
						{
							command = command + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
						}
					}
				}
			}
			dtTemp = FunctionClassObj.GetData(command);
			if (dtTemp.Rows.Count == 0)
			{
				Master.DisplayError("No Record Found.");
			}
			else
			{
				// The first match becomes the current record and the mode switches to Edit.
				lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
				lblMode.Text = "Edit";
				dgvSearchGrid.DataSource = dtTemp;
				dgvSearchGrid.DataBind();
			}
			// Runs even when nothing matched, so the current record reloads from the unchanged
			// position.
			currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
			GetData();
			DisplayData();
			TabContainer1.ActiveTabIndex = 1;
		}
		catch (Exception ex)
		{
			Master.DisplayError(ex.Message);
		}
	}

	protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
	{
		if (e.CommandName == "Edit")
		{
			// Cell 1 of the grid row holds SrNo, which is used as the new position before
			// switching back to the detail tab.
			lblCurrentPosition.Text = e.Item.Cells[1].Text;
			currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
			GetData();
			DisplayData();
			TabContainer1.ActiveTabIndex = 0;
		}
	}

	/// <summary>
	/// Add allows only Save and Cancel; Edit enables every button; any other mode allows only Add.
	/// </summary>
	public void ButtonEnableDisable(string Mode)
	{
		switch (Mode)
		{
		case "Add":
			imgBtnSave.Enabled = (imgBtnCancel.Enabled = true);
			imgBtnAdd.Enabled = (imgBtnDelete.Enabled = (imgBtnFirst.Enabled = false));
			imgBtnPrevious.Enabled = (imgBtnNext.Enabled = (imgBtnLast.Enabled = false));
			break;
		case "Edit":
			imgBtnSave.Enabled = (imgBtnCancel.Enabled = (imgBtnAdd.Enabled = (imgBtnDelete.Enabled = true)));
			imgBtnFirst.Enabled = (imgBtnPrevious.Enabled = (imgBtnNext.Enabled = (imgBtnLast.Enabled = true)));
			break;
		default:
			imgBtnAdd.Enabled = true;
			imgBtnSave.Enabled = (imgBtnCancel.Enabled = (imgBtnDelete.Enabled = false));
			imgBtnFirst.Enabled = (imgBtnPrevious.Enabled = (imgBtnNext.Enabled = (imgBtnLast.Enabled = false)));
			break;
		}
	}

	protected void printButton_Click(object sender, ImageClickEventArgs e)
	{
		// Column 0 is hidden so it is left out of the printed or exported grid.
		dgvSearchGrid.Columns[0].Visible = false;
		StringWriter stringWriter = new StringWriter();
		HtmlTextWriter writer = new HtmlTextWriter(stringWriter);
		dgvSearchGrid.RenderControl(writer);
		// The rendered grid HTML is left in session under "PrintMe", and the client-side PrintOpen
		// script shows it.
		base.Session["PrintMe"] = stringWriter.ToString();
		ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
	}

	protected void printExcel_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
	}

	protected void printWord_Click(object sender, ImageClickEventArgs e)
	{
		dgvSearchGrid.Columns[0].Visible = false;
		ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
	}
}
