/*
 * Lets a signed-in agent filter the rows of the current process's master table and pick one record
 * to work on. Page_Load checks the session, reads the process settings and the filterable field
 * definitions, and has GetTableFields rebuild one input control per field on every request. On the
 * first load and on each search click, getSearchedData has getSearchCondition read those controls
 * back by ID and join their values into AND clauses, which are kept in ViewState["searchQuery"]
 * and used to fill the grid. The session "pid" picks both the settings rows and the per-process
 * table name. The grid's link buttons store the chosen record in session, and one of them also
 * updates the agent's extension row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

public class SearchRecords : MyDataPage, IRequiresSessionState
{
	protected HtmlHead Head1;

	protected ScriptManager ScriptManager1;

	protected Label lblPhoneNo;

	protected Label lblcallmode;

	protected PlaceHolder PlaceHolder_Master;

	protected ImageButton imgBtnSearch;

	protected Label lblMessage;

	protected GridView gvIntermediateData;

	protected UpdatePanel UpdatePanel1;

	protected Label ErrorMessage;

	protected Label Hide_Phone_No;

	protected HtmlGenericControl ShowError;

	protected HtmlTable SoftwareBackColor;

	protected HtmlForm form1;

	/// <summary>
	/// Process row for the session pid; Page_Load reads the column count and font size from its
	/// first row.
	/// </summary>
	public DataTable dtProcess;

	/// <summary>
	/// Filterable field definitions (Allow_Filter = 1, I-Frame excluded); both the control builder
	/// and the search condition loop over these same rows, so the control IDs and lookups stay in
	/// step.
	/// </summary>
	public DataTable dtProcessMaster;

	public DataTable dtProcessLog;

	public DataTable dtSearch;

	/// <summary>
	/// This and the other public controls below serve as scratch references while controls are
	/// built; each new control replaces the previous reference, and the page reaches the built
	/// controls through FindControl.
	/// </summary>
	public TextBox TextBox1;

	public ListBox ListBox1;

	public DropDownList DropDownList1;

	public CheckBox CheckBox1;

	public RadioButtonList RadioButtonList1;

	public Label label1;

	private int pid;

	protected DefaultProfile Profile => (DefaultProfile)base.Context.Profile;

	protected ASP.global_asax ApplicationInstance => (ASP.global_asax)base.Context.ApplicationInstance;

	protected void Page_Load(object sender, EventArgs e)
	{
		try
		{
			// The error panel is reset at the start of every request, so only an exception from
			// this request is shown.
			ShowError.Visible = false;
			ErrorMessage.Text = string.Empty;
			if (Session["Agent_Name"] == null)
			{
				// Passing endResponse: false lets execution continue past this call, so the rest
				// of Page_Load still runs.
				base.Response.Redirect("login.aspx?Status=Logout", endResponse: false);
			}
			// A NULL Hide_Phone_No column comes back as 0 because of ISNULL.
			Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["pid"].ToString());
			if (!base.IsPostBack)
			{
				if (base.Request.QueryString["Caller_Id"] != null)
				{
					// lblPhoneNo keeps whatever EncryptString returns; GetTableFields copies it
					// into the Phone No box and getSearchCondition falls back to it when no other
					// clause is built.
					lblPhoneNo.Text = FunctionClassObj.EncryptString(base.Request.QueryString["Caller_Id"].ToString());
				}
				if (base.Request.QueryString["callmode"] != null)
				{
					// The callmode value is HTML-encoded before it goes into the label.
					lblcallmode.Text = base.Server.HtmlEncode(base.Request.QueryString["callmode"].ToString());
				}
				if (ViewState["SoftwareBackColor"] != null)
				{
					SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
				}
				else
				{
					// The stored color value gets a '#' prefix so it can be used as a background
					// color, and it is cached in ViewState as well.
					ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
				}
			}
			// The settings and controls are reloaded on postbacks as well, because dynamically
			// added controls must exist again before their posted values can be read through
			// FindControl.
			dtProcess = FunctionClassObj.GetData("SELECT * FROM Process WHERE Pid = " + Session["pid"].ToString());
			dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " AND Field_Type NOT IN ('I-Frame')");
			// no_of_master_column becomes the fields-per-row count; if it is zero, the division in
			// GetTableFields throws and the catch below shows the message.
			GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
			if (!base.IsPostBack)
			{
				// The first load runs a search at once; the Phone No box already holds
				// lblPhoneNo's text, so that value can filter the first result.
				getSearchedData();
			}
			base.Title = base.Title + " " + Convert.ToString(Session["CompanyName"]);
		}
		catch (Exception ex)
		{
			// Any exception on load is shown in the ShowError panel rather than breaking the page.
			ShowError.Visible = true;
			ErrorMessage.Text = ex.Message;
		}
	}

	protected void getSearchedData()
	{
		// The condition is rebuilt from the current control values before every query, and the
		// result is left in ViewState["searchQuery"].
		getSearchCondition();
		bool visible = false;
		// "WHERE 1=1" lets every clause from getSearchCondition begin with " AND", even when there
		// is only one clause.
		string cmdText = "SELECT * FROM Process_" + Session["pid"].ToString() + "_Master WHERE 1=1 " + ViewState["searchQuery"].ToString();
		// The grid's first column is always hidden here.
		gvIntermediateData.Columns[0].Visible = visible;
		DataTable data = FunctionClassObj.GetData(cmdText);
		gvIntermediateData.DataSource = data;
		gvIntermediateData.DataBind();
	}

	/// <summary>
	/// Keeps only the ASCII digits, in order; for example "(022) 555-01" gives "02255501", and
	/// input with no digits gives an empty string.
	/// </summary>
	public string StringToPhoneNo(string Value)
	{
		string text = string.Empty;
		string text2 = Value;
		foreach (char c in text2)
		{
			if (c >= '0' && c <= '9')
			{
				text += c;
			}
		}
		return text;
	}

	protected void LinkButton2_Click(object sender, EventArgs e)
	{
		try
		{
			LinkButton linkButton = (LinkButton)sender;
			// The button's ToolTip becomes SrNo and its CommandArgument is used as the Master_Id
			// to look up, with single quotes doubled.
			Session["SrNo"] = linkButton.ToolTip;
			Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["pid"].ToString() + "_Master WHERE Master_Id='" + linkButton.CommandArgument.Replace("'", "''") + "'");
			// LogId is cleared so that no earlier log entry stays tied to the newly chosen record.
			Session["LogId"] = null;
			// The extension row is updated only when IsDNCNumber returns false for the phone
			// number and process.
			if (!FunctionClassObj.IsDNCNumber(Session["Phone_No"].ToString(), FunctionClassObj.StringToInt(Convert.ToString(Session["pid"]))))
			{
				FunciotnClass functionClassObj = FunctionClassObj;
				string[] obj = new string[7] { "UPDATE Admin_Extention_Master SET Called_No = '", null, null, null, null, null, null };
				obj[1] = Session["Phone_No"].ToString().Replace("'", "''");
				obj[2] = "',Dial_Time = NULL,Unique_Id = '";
				// Unique_Id uses the yyyyMMdd-HHmmss format, so a click at 09:30:12 ends in
				// "-093012".
				obj[3] = DateTime.Now.ToString("yyyyMMdd-HHmmss");
				obj[4] = "',CRM_State = 'Manual' WHERE Extention_No = '";
				obj[5] = Session["Extention_No"].ToString();
				obj[6] = "'";
				functionClassObj.ExecuteCommand(string.Concat(obj));
			}
			else
			{
				// The message is appended with +=, so repeated DNC clicks within one page life add
				// the text again.
				lblMessage.Text += "Please check Phone No. is an DNC Number.";
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Lays out the fields l per row, and each visual row is two TableRows: captions (tableRow2)
	/// added above their controls (tableRow). num and num2 are the start and end of the window of
	/// field indexes for the current row, and num3 is the number of rows. For "Master", the window
	/// starts at -2 so that Master Id (-2) and Phone No (-1) come first. For example, with 7 fields
	/// and l = 4, num3 = 2 + 1 = 3, and the windows are [-2,2), [2,6) and [6,7).
	/// </summary>
	public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
	{
		int num = 0;
		int num2 = l;
		Table table = new Table();
		table.HorizontalAlign = HorizontalAlign.Left;
		table.CellPadding = 1;
		table.CellSpacing = 0;
		table.BorderWidth = 0;
		// Ceiling division: a partial last row counts as a row.
		int num3 = paraDt.Rows.Count / l;
		if (paraDt.Rows.Count % l != 0)
		{
			num3++;
		}
		if (tableType == "Master")
		{
			num = -2;
			// Two slots of the first row go to the fixed Master Id and Phone No boxes, so that row
			// holds only l-2 real fields; the extra row absorbs the shift.
			num2 = Math.Min(num2 - 2, paraDt.Rows.Count);
			num3++;
		}
		for (int i = 0; i < num3; i++)
		{
			TableRow tableRow = new TableRow();
			TableRow tableRow2 = new TableRow();
			for (int j = num; j < num2; j++)
			{
				if (j == -2)
				{
					TableCell tableCell = new TableCell();
					tableCell.Text = "Master Id :";
					tableCell.Font.Bold = true;
					tableCell.Font.Size = Font_Size;
					tableCell.HorizontalAlign = HorizontalAlign.Left;
					tableRow2.Cells.Add(tableCell);
					tableCell = new TableCell();
					tableCell.HorizontalAlign = HorizontalAlign.Left;
					tableCell.VerticalAlign = VerticalAlign.Top;
					TextBox1 = new TextBox();
					// This ID must match the name getSearchCondition passes to FindControl.
					TextBox1.ID = "Master_ID";
					TextBox1.Style["Position"] = "Static";
					TextBox1.BorderColor = Color.SteelBlue;
					TextBox1.BorderStyle = BorderStyle.Solid;
					TextBox1.BorderWidth = 1;
					TextBox1.Font.Size = Font_Size;
					tableRow.Cells.Add(tableCell);
					tableCell.Controls.Add(TextBox1);
				}
				else if (j == -1)
				{
					TableCell tableCell = new TableCell();
					tableCell.Text = "Phone No :";
					tableCell.Font.Bold = true;
					tableCell.Font.Size = Font_Size;
					tableCell.HorizontalAlign = HorizontalAlign.Left;
					tableRow2.Cells.Add(tableCell);
					tableCell = new TableCell();
					tableCell.HorizontalAlign = HorizontalAlign.Left;
					tableCell.VerticalAlign = VerticalAlign.Top;
					TextBox1 = new TextBox();
					TextBox1.ID = "Phone_No";
					// Prefilled from lblPhoneNo, so on the first load the search can filter on the
					// caller number.
					TextBox1.Text = lblPhoneNo.Text;
					TextBox1.Style["Position"] = "Static";
					TextBox1.BorderColor = Color.SteelBlue;
					TextBox1.BorderStyle = BorderStyle.Solid;
					TextBox1.BorderWidth = 1;
					TextBox1.Font.Size = Font_Size;
					tableRow.Cells.Add(tableCell);
					tableCell.Controls.Add(TextBox1);
				}
				else
				{
					string text = paraDt.Rows[j]["Field_Description"].ToString();
					string text2 = paraDt.Rows[j]["Field_Name"].ToString();
					string text3 = paraDt.Rows[j]["Control_Type"].ToString();
					int num4 = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
					int num5 = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
					string default_Value = paraDt.Rows[j]["Default_Value"].ToString();
					string text4 = paraDt.Rows[j]["Combo_Value"].ToString();
					// Field_Type is tested before Control_Type, so a Decimal field always gets a
					// From/To pair whatever its control type.
					string text5 = paraDt.Rows[j]["Field_Type"].ToString();
					bool flag = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);
					TableCell tableCell = new TableCell();
					tableCell.Text = text + ":";
					tableCell.Font.Bold = true;
					tableCell.Font.Size = Font_Size;
					tableCell.HorizontalAlign = HorizontalAlign.Left;
					tableCell.VerticalAlign = VerticalAlign.Top;
					tableRow2.Cells.Add(tableCell);
					tableCell = new TableCell();
					tableCell.HorizontalAlign = HorizontalAlign.Left;
					tableCell.VerticalAlign = VerticalAlign.Top;
					if (text5 == "Decimal")
					{
						TextBox1 = new TextBox();
						// Range inputs are named From_ and To_ plus the field name, and
						// getSearchCondition looks them up by those names.
						TextBox1.ID = "From_" + text2;
						TextBox1.BorderColor = Color.SteelBlue;
						TextBox1.BorderStyle = BorderStyle.Solid;
						TextBox1.BorderWidth = 1;
						TextBox1.Width = 50;
						TextBox1.ToolTip = "From";
						TextBox1.Font.Size = Font_Size;
						tableCell.Controls.Add(TextBox1);
						TextBox1 = new TextBox();
						TextBox1.ID = "To_" + text2;
						TextBox1.BorderColor = Color.SteelBlue;
						TextBox1.BorderStyle = BorderStyle.Solid;
						TextBox1.BorderWidth = 1;
						TextBox1.Width = 50;
						TextBox1.Font.Size = Font_Size;
						TextBox1.ToolTip = "To";
						tableCell.Controls.Add(TextBox1);
						// The chk_ check boxes are added only for the "Log" table type; this page
						// passes only "Master".
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					else if (text3 == "Text Box")
					{
						TextBox1 = new TextBox();
						TextBox1.ID = text2;
						TextBox1.Style["Position"] = "Static";
						TextBox1.BorderColor = Color.SteelBlue;
						TextBox1.BorderStyle = BorderStyle.Solid;
						TextBox1.BorderWidth = 1;
						TextBox1.Font.Size = Font_Size;
						tableCell.Controls.Add(TextBox1);
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					else if (text3 == "Combo Box")
					{
						DropDownList1 = new DropDownList();
						DropDownList1.ID = text2;
						DropDownList1.Style["Position"] = "Static";
						DropDownList1.BorderColor = Color.SteelBlue;
						DropDownList1.BorderStyle = BorderStyle.Solid;
						DropDownList1.BorderWidth = 1;
						DropDownList1.Font.Size = Font_Size;
						if (flag)
						{
							// For fields bound from another source, each @@...@@ token in
							// Combo_Value is replaced with '%_%' before BindDropDown uses it. The
							// pattern needs at least one character between the markers, so "@@@@"
							// is not matched.
							if (text4.Contains("@@"))
							{
								string pattern = "@@.*?.@@";
								MatchCollection matchCollection = Regex.Matches(text4, pattern);
								foreach (Match item in matchCollection)
								{
									text4 = text4.Replace(item.Value, "'%_%'");
								}
							}
							FunctionClassObj.BindDropDown(ref DropDownList1, text4);
						}
						else
						{
							// Otherwise Combo_Value is a comma-separated list, shown after a
							// "--Select--" item with an empty value; getSearchCondition skips that
							// item by its text.
							string[] array = text4.Split(',');
							DropDownList1.Items.Add("--Select--");
							DropDownList1.Items[0].Value = "";
							string[] array2 = array;
							foreach (string item2 in array2)
							{
								DropDownList1.Items.Add(item2);
							}
						}
						tableCell.Controls.Add(DropDownList1);
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					else if (text3 == "List Box")
					{
						ListBox1 = new ListBox();
						ListBox1.ID = text2;
						ListBox1.Style["Position"] = "Static";
						ListBox1.BorderColor = Color.SteelBlue;
						ListBox1.BorderStyle = BorderStyle.Solid;
						ListBox1.BorderWidth = 1;
						ListBox1.Font.Size = Font_Size;
						if (flag)
						{
							if (text4.Contains("@@"))
							{
								string pattern2 = "@@.*?.@@";
								MatchCollection matchCollection2 = Regex.Matches(text4, pattern2);
								foreach (Match item3 in matchCollection2)
								{
									text4 = text4.Replace(item3.Value, "'%_%'");
								}
							}
							FunctionClassObj.BindListBox(ref ListBox1, text4);
						}
						else
						{
							// Unlike the combo box, the list box gets no placeholder, so nothing
							// is selected until the user picks an item.
							string[] array3 = text4.Split(',');
							string[] array4 = array3;
							foreach (string item4 in array4)
							{
								ListBox1.Items.Add(item4);
							}
						}
						tableCell.Controls.Add(ListBox1);
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					else if (text3 == "Radio Button")
					{
						RadioButtonList1 = new RadioButtonList();
						RadioButtonList1.ID = text2;
						RadioButtonList1.Style["Position"] = "Static";
						RadioButtonList1.BorderColor = Color.SteelBlue;
						RadioButtonList1.BorderStyle = BorderStyle.Solid;
						RadioButtonList1.BorderWidth = 1;
						RadioButtonList1.Font.Size = Font_Size;
						string[] array5 = text4.Split(',');
						string[] array6 = array5;
						foreach (string item5 in array6)
						{
							RadioButtonList1.Items.Add(item5);
						}
						// The first option is preselected, so a radio field always adds a
						// condition to the search; an empty Combo_Value still gives one empty item
						// here.
						RadioButtonList1.Items[0].Selected = true;
						tableCell.Controls.Add(RadioButtonList1);
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					else if (text3 == "Check Box")
					{
						CheckBox1 = new CheckBox();
						CheckBox1.ID = text2;
						CheckBox1.Style["Position"] = "Static";
						CheckBox1.Font.Size = Font_Size;
						tableCell.Controls.Add(CheckBox1);
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					else if (text3 == "Date Time Picker")
					{
						// A date range uses From_ and To_ text boxes; the From box is 100 wide for
						// "Date Time" and 80 otherwise, while the To box is always 100.
						TextBox1 = new TextBox();
						TextBox1.ID = "From_" + text2;
						TextBox1.ToolTip = "From " + text;
						TextBox1.Style["Position"] = "Static";
						TextBox1.BorderColor = Color.SteelBlue;
						TextBox1.BorderStyle = BorderStyle.Solid;
						TextBox1.BorderWidth = 1;
						TextBox1.Font.Size = Font_Size;
						if (text5 == "Date Time")
						{
							TextBox1.Width = 100;
						}
						else
						{
							TextBox1.Width = 80;
						}
						tableCell.Controls.Add(TextBox1);
						if (text5 == "Date Time")
						{
							DropDownList1 = new DropDownList();
							DropDownList1.ID = "From_HH_" + text2;
							DropDownList1.Style["Position"] = "Static";
							DropDownList1.BorderColor = Color.SteelBlue;
							DropDownList1.BorderStyle = BorderStyle.Solid;
							DropDownList1.BorderWidth = 1;
							DropDownList1.Font.Size = Font_Size;
							// Hours are listed as two-digit text from 00 to 23; getSearchCondition
							// appends the selected text after the date.
							for (int k = 0; k < 24; k++)
							{
								if (k < 10)
								{
									DropDownList1.Items.Add("0" + k);
								}
								else
								{
									DropDownList1.Items.Add(k.ToString());
								}
							}
							tableCell.Controls.Add(DropDownList1);
							DropDownList1 = new DropDownList();
							DropDownList1.ID = "From_MM_" + text2;
							// The minute list carries the table type in its ToolTip.
							DropDownList1.ToolTip = tableType;
							DropDownList1.Style["Position"] = "Static";
							DropDownList1.BorderColor = Color.SteelBlue;
							DropDownList1.BorderStyle = BorderStyle.Solid;
							DropDownList1.BorderWidth = 1;
							DropDownList1.Font.Size = Font_Size;
							for (int minute = 0; minute < 60; minute++)
							{
								if (minute < 10)
								{
									DropDownList1.Items.Add("0" + minute);
								}
								else
								{
									DropDownList1.Items.Add(minute.ToString());
								}
							}
							tableCell.Controls.Add(DropDownList1);
						}
						CalendarExtender calendarExtender = new CalendarExtender();
						calendarExtender.ID = "From_Calender_" + text2;
						calendarExtender.Enabled = true;
						calendarExtender.Format = "dd/MM/yyyy";
						calendarExtender.TargetControlID = "From_" + text2;
						// The calendar is attached through TargetControlID, and it is placed in
						// the update panel rather than the table cell; dates are picked in
						// dd/MM/yyyy format.
						UpdatePanel1.ContentTemplateContainer.Controls.Add(calendarExtender);
						Label label = new Label();
						label.Text = " ";
						tableCell.Controls.Add(label);
						TextBox1 = new TextBox();
						TextBox1.ID = "To_" + text2;
						TextBox1.ToolTip = "To " + text;
						TextBox1.Style["Position"] = "Static";
						TextBox1.BorderColor = Color.SteelBlue;
						TextBox1.BorderStyle = BorderStyle.Solid;
						TextBox1.BorderWidth = 1;
						TextBox1.Font.Size = Font_Size;
						TextBox1.Width = 100;
						tableCell.Controls.Add(TextBox1);
						if (text5 == "Date Time")
						{
							DropDownList1 = new DropDownList();
							DropDownList1.ID = "To_HH_" + text2;
							DropDownList1.Style["Position"] = "Static";
							DropDownList1.BorderColor = Color.SteelBlue;
							DropDownList1.BorderStyle = BorderStyle.Solid;
							DropDownList1.BorderWidth = 1;
							DropDownList1.Font.Size = Font_Size;
							for (int m = 0; m < 24; m++)
							{
								if (m < 10)
								{
									DropDownList1.Items.Add("0" + m);
								}
								else
								{
									DropDownList1.Items.Add(m.ToString());
								}
							}
							tableCell.Controls.Add(DropDownList1);
							DropDownList1 = new DropDownList();
							DropDownList1.ID = "To_MM_" + text2;
							DropDownList1.ToolTip = tableType;
							DropDownList1.Style["Position"] = "Static";
							DropDownList1.BorderColor = Color.SteelBlue;
							DropDownList1.BorderStyle = BorderStyle.Solid;
							DropDownList1.BorderWidth = 1;
							DropDownList1.Font.Size = Font_Size;
							for (int n = 0; n < 60; n++)
							{
								if (n < 10)
								{
									DropDownList1.Items.Add("0" + n);
								}
								else
								{
									DropDownList1.Items.Add(n.ToString());
								}
							}
							tableCell.Controls.Add(DropDownList1);
						}
						CalendarExtender calendarExtender2 = new CalendarExtender();
						calendarExtender2.ID = "To_Calender_" + text2;
						calendarExtender2.Enabled = true;
						calendarExtender2.Format = "dd/MM/yyyy";
						calendarExtender2.TargetControlID = "To_" + text2;
						UpdatePanel1.ContentTemplateContainer.Controls.Add(calendarExtender2);
						if (tableType == "Log")
						{
							CheckBox1 = new CheckBox();
							CheckBox1.ID = "chk_" + text2;
							CheckBox1.Style["Position"] = "Static";
							tableCell.Controls.Add(CheckBox1);
						}
					}
					tableRow.Cells.Add(tableCell);
				}
			}
			// The caption row is added before the control row, so each label sits above its input.
			table.Rows.Add(tableRow2);
			table.Rows.Add(tableRow);
			// The window moves on by l, and its end is capped at the field count so the last row
			// stops at the final field.
			num += l;
			if (num2 + l <= paraDt.Rows.Count)
			{
				num2 += l;
			}
			else
			{
				num2 = paraDt.Rows.Count;
			}
		}
		paraPlaceHolder.Controls.Add(table);
	}

	protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
	{
		try
		{
			getSearchedData();
		}
		catch (Exception ex)
		{
			lblMessage.Text = "Error : " + ex.Message;
		}
	}

	protected void getSearchCondition()
	{
		// Collects the clauses, each starting with " AND", in the same order as the rows of
		// dtProcessMaster; quotes are stripped from typed text and doubled in selected list
		// values.
		string text = "";
		string text2 = "Process_" + Session["pid"].ToString() + "_Master";
		if (((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim() != "")
		{
			string text3 = text;
			text = text3 + " AND " + text2 + ".Master_Id = '" + ((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim().Replace("'", "") + "'";
		}
		if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
		{
			string text3 = text;
			text = text3 + " AND " + text2 + ".Phone_No LIKE '%" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "%'";
		}
		for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
		{
			string text4 = dtProcessMaster.Rows[i]["Field_Name"].ToString();
			string text5 = dtProcessMaster.Rows[i]["Control_Type"].ToString();
			string text6 = dtProcessMaster.Rows[i]["Field_Type"].ToString();
			if (text6 == "Decimal" || text5 == "Date Time Picker")
			{
				// Decimal and date ranges both read from_ and to_ plus the field name; for "Date
				// Time" fields, a filled date gets " HH:MM" from the hour and minute lists.
				string text7 = ((TextBox)PlaceHolder_Master.FindControl("from_" + text4)).Text.Trim().Replace("'", "");
				if (!string.IsNullOrEmpty(text7) && text6 == "Date Time")
				{
					string text3 = text7;
					text7 = text3 + " " + ((DropDownList)PlaceHolder_Master.FindControl("From_HH_" + text4)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("From_MM_" + text4)).SelectedItem.Text + "";
				}
				string text8 = ((TextBox)PlaceHolder_Master.FindControl("to_" + text4)).Text.Trim().Replace("'", "");
				if (!string.IsNullOrEmpty(text8) && text6 == "Date Time")
				{
					string text3 = text8;
					text8 = text3 + " " + ((DropDownList)PlaceHolder_Master.FindControl("To_HH_" + text4)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("To_MM_" + text4)).SelectedItem.Text + "";
				}
				if (text6 == "Decimal")
				{
					decimal fromValue;
					decimal toValue;
					// Decimal input is parsed and written back in invariant form; text that does
					// not parse becomes empty and adds no bound.
					text7 = decimal.TryParse(text7, out fromValue) ? fromValue.ToString(CultureInfo.InvariantCulture) : string.Empty;
					text8 = decimal.TryParse(text8, out toValue) ? toValue.ToString(CultureInfo.InvariantCulture) : string.Empty;
				}
				if (text5 == "Date Time Picker" && !string.IsNullOrEmpty(text7))
				{
					// Date bounds go through ConvertMdy and are wrapped in quotes; decimal bounds
					// stay unquoted.
					text7 = "'" + FunctionClassObj.ConvertMdy(text7) + "'";
				}
				if (text5 == "Date Time Picker" && !string.IsNullOrEmpty(text8))
				{
					text8 = "'" + FunctionClassObj.ConvertMdy(text8) + "'";
				}
				// Both bounds give BETWEEN, only From gives an equality test, and only To gives
				// <=; for example, 10 and 20 for field Amount give " AND [Amount] BETWEEN 10 AND
				// 20".
				if (!string.IsNullOrEmpty(text7) && !string.IsNullOrEmpty(text8))
				{
					string text3 = text;
					text = text3 + " AND [" + text4 + "] BETWEEN " + text7 + " AND " + text8 + "";
				}
				else if (!string.IsNullOrEmpty(text7))
				{
					string text3 = text;
					text = text3 + " AND [" + text4 + "] = " + text7 + "";
				}
				else if (!string.IsNullOrEmpty(text8))
				{
					string text3 = text;
					text = text3 + " AND [" + text4 + "] <= " + text8 + "";
				}
			}
			else if (text5 == "Text Box")
			{
				if (((TextBox)PlaceHolder_Master.FindControl(text4)).Text.Trim() != "")
				{
					string text3 = text;
					// Text boxes match anywhere in the column through LIKE '%value%'.
					text = text3 + " AND " + text4 + " LIKE '%" + ((TextBox)PlaceHolder_Master.FindControl(text4)).Text.Trim().Replace("'", "") + "%'";
				}
			}
			else if (text5 == "Combo Box")
			{
				string text9 = ((DropDownList)PlaceHolder_Master.FindControl(text4)).SelectedItem.Text;
				if (text9 != "--Select--")
				{
					string text3 = text;
					text = text3 + " AND " + text4 + " = '" + text9.Replace("'", "''") + "'";
				}
			}
			else if (text5 == "List Box")
			{
				ListItem selectedListItem = ((ListBox)PlaceHolder_Master.FindControl(text4)).SelectedItem;
				// A list box with no selection counts the same as "--Select--" and adds no clause.
				string text10 = (selectedListItem != null) ? selectedListItem.Text : "--Select--";
				if (text10 != "--Select--")
				{
					string text3 = text;
					text = text3 + " AND " + text4 + " = '" + text10.Replace("'", "''") + "'";
				}
			}
			else if (text5 == "Radio Button")
			{
				string text3 = text;
				// This always adds a clause, since GetTableFields preselects the first option.
				text = text3 + " AND " + text4 + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(text4)).SelectedItem.Text.Replace("'", "''") + "'";
			}
			else if (text5 == "Check Box")
			{
				string text3 = text;
				object[] obj = new object[6] { text3, " AND ", text4, "='", null, null };
				bool flag = ((CheckBox)PlaceHolder_Master.FindControl(text4)).Checked;
				// Concatenating the bool writes "True" or "False" into the clause, so every check
				// box field always filters on its state.
				obj[4] = flag;
				obj[5] = "'";
				text = string.Concat(obj);
			}
		}
		// Only when no clause was built does the search fall back to an exact match of Phone_No
		// against lblPhoneNo's text.
		if (string.IsNullOrEmpty(text))
		{
			text = " AND Phone_No='" + lblPhoneNo.Text + "'";
		}
		// getSearchedData reads this value after the call and appends it to its query.
		ViewState["searchQuery"] = text;
	}

	protected void lnkView_Click(object sender, EventArgs e)
	{
		LinkButton linkButton = (LinkButton)sender;
		// Only stores the edit URL in session, with Log_Id=0 and the clicked row's CommandArgument
		// as MasterId; this handler does not redirect.
		Session["callmodeurl"] = "CallTransfer.aspx?callmode=editlog&ProcessId=" + Session["Pid"] + "&Campaign_Id=" + Session["CampaignId"] + "&Log_Id=0&MasterId=" + linkButton.CommandArgument;
	}
}
