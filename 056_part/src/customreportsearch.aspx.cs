/*
 * Builds a search form for a user-chosen custom report from the rows of
 * Custom_report_SearchFields. On submit, it turns the entered values into SQL filter text and
 * splices that text into the report's stored query. Page_Load fills the report list on the first
 * request. On every request where a report is selected, Page_Load calls SearchField to recreate
 * the dynamic controls, so btnSearch_Click and the cascading dropdown handler can find them by ID
 * in PlaceHolder_DashBoard. All three methods derive control IDs from Search_Field and
 * Display_Field in the same way. The finished query goes into Session["Custom_Report_Condition"],
 * and a viewer page opens in a new window.
 */
using AjaxControlToolkit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

public partial class Admin_CustomReportSearch : System.Web.UI.Page
{
    /// <summary>
    /// Helper object that every query, binding and conversion call on this page goes through.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtDashBoardList = new DataTable();
    MyDataPage MyDataPageObj = new MyDataPage();
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Field_Description, Field_Name and sField_Name are scratch state shared by the methods and
    /// overwritten for each search-field row. Field_Name is the control ID, and sField_Name is the
    /// raw column name written into SQL.
    /// </summary>
    string Field_Description = "";
    string Field_Name = "";
    string sField_Name = "";
    /// <summary>
    /// These public control fields are reused as scratch references while controls are built. Each
    /// new control replaces the previous reference, so afterwards they hold only the last control
    /// of each kind.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RequiredFieldValidator RequiredFieldValidator1;
    public RadioButtonList RadioButtonList1;
    public CompareValidator CompareValidator1;
    /// <summary>
    /// ASP.NET does not keep dynamically added controls across postbacks, so they are rebuilt here
    /// on every request, including postbacks. The rebuild happens before click and change handlers
    /// run, and those handlers rely on it to find the controls by ID.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Checks the user's rights for this page, keyed by the page's file name and the UserId
            // in session. The add, edit and delete right labels are passed by ref.
            MyDataPageObj.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // A session user named "admin" gets every report, sorted by the second column (the
            // name). Any other user gets only the reports linked to their UserId in
            // Custom_Report_User.
            if ("admin" == Convert.ToString(Session["UserName"]))
            {
                FunctionClassObj.BindDropDown(ref Custom_Report, "SELECT Report_ID,REport_Name FROM Custom_Report_Master Order by 2");
            }
            else
            {
                FunctionClassObj.BindDropDown(ref Custom_Report, "SELECT Custom_Report_Master.Report_Id,Report_Name FROM Custom_Report_Master JOIN Custom_Report_User ON Custom_Report_User.Report_Id = Custom_Report_Master.Report_Id WHERE User_Id = " + Convert.ToString(Session["UserId"]));
            }
        }
        // Index 0 counts as no report chosen, so no search controls are built for it.
        if (Custom_Report.SelectedIndex > 0)
            SearchField();
    }
    /// <summary>
    /// Reloads the report's stored query and its search-field rows. For each row it reads the
    /// matching dynamic control, appends " AND column op value" to strCondition and, when Parameter
    /// is set, replaces that placeholder text in the query with a quoted value. The controls must
    /// already exist from Page_Load's call to SearchField, or FindControl returns null.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string strCondition = "";
        string strQuery = FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master WHERE Report_ID ='" + Custom_Report.SelectedValue + "'");
        DataTable dtSearchFields = FunctionClassObj.GetData("SELECT * FROM Custom_report_SearchFields WHERE Report_Id = '" + Custom_Report.SelectedValue + "'");
        for (int i = 0; i < dtSearchFields.Rows.Count; i++)
        {
            sField_Name = dtSearchFields.Rows[i]["Search_Field"].ToString();
            // Same ID rule as in SearchField: Search_Field "B_ID" with Display_Field "Branch Name"
            // gives the control ID "B_ID_Branch_Name". An empty Display_Field leaves just "B_ID".
            if (dtSearchFields.Rows[i]["Display_Field"].ToString() == "")
            {
                Field_Name = dtSearchFields.Rows[i]["Search_Field"].ToString();
            }
            else
            {
                Field_Name = dtSearchFields.Rows[i]["Search_Field"].ToString() + "_" + dtSearchFields.Rows[i]["Display_Field"].ToString().Replace(" ", "_");
            }
            // An empty text box adds no condition. Its parameter is replaced with '' so the stored
            // query still receives a literal.
            if (dtSearchFields.Rows[i]["Control_Type"].ToString() == "Text Box")
            {
                if (((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim() != "")
                {
                    // LIKE wraps the text in % for a substring match. Single quotes are stripped
                    // from the text before it is placed inside the quoted literal.
                    if (((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + Field_Name)).SelectedItem.Text == "LIKE")
                    {
                        strCondition = strCondition + " AND " + sField_Name + " LIKE '%" + ((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "") + "%' ";
                        // The parameter receives the bare quoted text, without the % wildcards
                        // that the LIKE condition uses.
                        if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                        {
                            strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), "'" + ((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "") + "'");
                        }
                    }
                    else
                    {
                        // The operator is concatenated directly after the column name with no
                        // space. For example, column Amount, operator ">=" and text 5 give " AND
                        // Amount>='5'".
                        strCondition = strCondition + " AND " + sField_Name + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + Field_Name)).SelectedItem.Text + "'" + ((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "") + "'";
                        if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                        {
                            strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), "'" + ((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "") + "'");
                        }
                    }
                }
                else
                {
                    if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                    {
                        strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), "''");
                    }
                }
            }
            // The DropDownList Text property returns the selected value, so choosing the
            // "--Select--" placeholder means no filter. The parameter is then replaced with ''.
            if (dtSearchFields.Rows[i]["Control_Type"].ToString() == "Drop Down")
            {
                if (((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name)).Text.Trim() != "--Select--")
                {
                    // The values NULL and NOT NULL, compared in upper case, become IS NULL and IS
                    // NOT NULL tests. Any other value becomes an equality test on the quoted
                    // value.
                    if (((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name)).SelectedValue.ToUpper() == "NULL")
                        strCondition = strCondition + " AND " + sField_Name + " IS NULL";
                    else if (((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name)).SelectedValue.ToUpper() == "NOT NULL")
                        strCondition = strCondition + " AND " + sField_Name + " IS NOT NULL";
                    else
                        strCondition = strCondition + " AND " + sField_Name + " ='" + ((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name)).Text.Trim().Replace("'", "") + "'";
                    if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                    {
                        strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), "'" + ((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name)).Text.Trim().Replace("'", "") + "'");
                    }
                }
                else
                {
                    if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                    {
                        strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), "''");
                    }
                }
            }
            // List boxes are matched case-insensitively here, unlike the other control types,
            // which must match exactly.
            if (dtSearchFields.Rows[i]["Control_Type"].ToString().ToLower() == "list box")
            {
                ListBox1 = (ListBox)PlaceHolder_DashBoard.FindControl(Field_Name);
                if (ListBox1 != null)
                {
                    string SelectedValue = "";
                    // Starts at index 1, which skips the first item (the "--Select--" entry when
                    // the options come from a comma list). Quotes inside values are doubled. For
                    // example, selecting A and B's builds 'A','B''s', giving " AND col
                    // IN('A','B''s')".
                    for (int l = 1; l < ListBox1.Items.Count; l++)
                    {
                        if (ListBox1.Items[l].Selected)
                        {
                            if (string.IsNullOrEmpty(SelectedValue))
                            {
                                SelectedValue = SelectedValue + "'" + ListBox1.Items[l].Value.Replace("'", "''") + "'";
                            }
                            else
                            {
                                SelectedValue = SelectedValue + ",'" + ListBox1.Items[l].Value.Replace("'", "''") + "'";
                            }
                        }
                    }
                    // With nothing selected, no IN condition is added and SelectedValue stays
                    // empty.
                    if (!string.IsNullOrEmpty(SelectedValue))
                    {
                        strCondition = strCondition + " AND " + sField_Name + " IN(" + SelectedValue + ")";
                    }

                    if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                    {
                        // The whole list is quoted again as one literal. 'A','B''s' becomes
                        // '''A'',''B''''s''', and an empty selection becomes ''.
                        strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), "'" + SelectedValue.Replace("'", "''") + "'");
                    }
                }
            }
            // When ReportDays parses to a positive number and the date converts, the database
            // counts the days from the entered date to today. For example, with ReportDays 30 and
            // a date 45 days back, 45 > 30, so an alert is shown.
            if (dtSearchFields.Rows[i]["Control_Type"].ToString() == "Date Time Picker")
            {
                if (FunctionClassObj.ConvertMdy(((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "")) != "" && FunctionClassObj.StringToInt(System.Configuration.ConfigurationManager.AppSettings["ReportDays"]) > 0)
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(DD,'" + FunctionClassObj.ConvertMdy(((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "")) + "',GETDATE())") > FunctionClassObj.StringToInt(System.Configuration.ConfigurationManager.AppSettings["ReportDays"]))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "alert('Report days cant be greater than :" + FunctionClassObj.StringToInt(System.Configuration.ConfigurationManager.AppSettings["ReportDays"]) + "')", true);
                        // Leaving here skips building the query, the session update, the new
                        // window and the log entry.
                        return;
                    }
                }
                if (((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim() != string.Empty)
                {
                    // Builds "col op 'date HH:MM'" from the ConvertMdy output plus the hour and
                    // minute lists. There is no time-zone handling; the text goes to the database
                    // as entered.
                    strCondition = strCondition + " AND " + sField_Name + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + Field_Name)).SelectedItem.Text + " '" + FunctionClassObj.ConvertMdy(((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "")) + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name + "HH")).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name + "Min")).SelectedItem.Text + "'";
                }
                if (dtSearchFields.Rows[i]["Parameter"].ToString() != "")
                {
                    // An empty date gives '' for the parameter. Otherwise the parameter receives
                    // the same date-and-time literal used in the condition.
                    strQuery = strQuery.Replace(dtSearchFields.Rows[i]["Parameter"].ToString(), ((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim() == string.Empty ? "''" : "'" + FunctionClassObj.ConvertMdy(((TextBox)(PlaceHolder_DashBoard.FindControl(Field_Name))).Text.Trim().Replace("'", "")) + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name + "HH")).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_DashBoard.FindControl(Field_Name + "Min")).SelectedItem.Text + "'");
                }
            }
        }
        // String.Replace changes every occurrence of "1=1", so each one receives all the
        // conditions. A stored query without that marker gets no filters at all. Example: "SELECT
        // * FROM T WHERE 1=1" becomes "SELECT * FROM T WHERE  1=1  AND City='abc'".
        strQuery = strQuery.Replace("1=1", " 1=1 " + strCondition);
        // The final SQL is put into session before the script that opens the viewer window is
        // registered.
        Session["Custom_Report_Condition"] = strQuery;
        // ReportTo index 0 opens CustomReportView.aspx, and any other index opens
        // PreviewReportExcel.aspx. Both pages receive the report ID in the query string.
        if (ReportTo.SelectedIndex == 0)
        {
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('CustomReportView.aspx?Report_Id=" + Custom_Report.SelectedValue + "')", true);
        }
        else
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('PreviewReportExcel.aspx?&Report_Id=" + Custom_Report.SelectedValue + "')", true);
        }
        MyDataPageObj.AddUserLog("Custom Report:" + Custom_Report.SelectedItem.Text + ";Submitted");
    }
    /// <summary>
    /// Has no body. A change of report posts back, and Page_Load rebuilds the controls for the
    /// newly selected report.
    /// </summary>
    protected void Custom_Report_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Lays the search fields out in blocks of up to four. Each block adds a label row (tRow2)
    /// above a control row (tRow1), so each label sits over its control. FirstValue and LastValue
    /// move forward by PageSize, while the block count uses a divisor of 3. With 7 rows that makes
    /// 3 passes: [0,4), [4,7), and a third that starts at 8, past LastValue 7, so its two rows are
    /// empty. Zero rows give an empty table.
    /// </summary>
    public void SearchField()
    {
        Table MyTable = new Table();
        MyTable.HorizontalAlign = HorizontalAlign.Left;
        MyTable.CellPadding = 0;
        MyTable.CellSpacing = 1;
        MyTable.BorderWidth = 0;
        MyTable.CssClass = "";
        TableRow tRow1, tRow2;
        TableCell tCell;
        // Order_No sets the on-screen order. btnSearch_Click looks controls up by ID, so its own
        // read needs no ordering.
        DataTable dtSearchFields = FunctionClassObj.GetData("SELECT * FROM Custom_report_SearchFields WHERE Report_Id = '" + Custom_Report.SelectedValue + "' ORDER BY Order_No");
        int PageSize = 4;
        int FirstValue = 0;
        int LastValue = 4;
        if (LastValue > dtSearchFields.Rows.Count)
            LastValue = dtSearchFields.Rows.Count;
        int iTableCount = dtSearchFields.Rows.Count / 3;
        if (dtSearchFields.Rows.Count % 3 != 0)
            iTableCount += 1;
        for (int c = 0; c < iTableCount; c++)
        {
            tRow1 = new TableRow();
            tRow2 = new TableRow();
            for (int lp = FirstValue; lp < LastValue; lp++)
            {
                if (dtSearchFields.Rows[lp]["Display_Field"].ToString() == "")
                {
                    Field_Description = FunctionClassObj.FirstLetterToUpper(dtSearchFields.Rows[lp]["Search_Field"].ToString().Replace("_", " "));
                    Field_Name = dtSearchFields.Rows[lp]["Search_Field"].ToString();
                }
                else
                {
                    Field_Description = FunctionClassObj.FirstLetterToUpper(dtSearchFields.Rows[lp]["Display_Field"].ToString().Replace("_", " "));
                    Field_Name = dtSearchFields.Rows[lp]["Search_Field"].ToString() + "_" + dtSearchFields.Rows[lp]["Display_Field"].ToString().Replace(" ", "_");
                }
                // A stored default operator of "--Select--" becomes empty, so no operator is
                // preselected.
                string Default_Operator = dtSearchFields.Rows[lp]["Default_Operator"].ToString().Replace("--Select--", "");
                string Default_Value = dtSearchFields.Rows[lp]["Default_Value"].ToString();
                string Control_Type = dtSearchFields.Rows[lp]["Control_Type"].ToString();
                string Combo_Value = dtSearchFields.Rows[lp]["Combo_Value"].ToString();
                // By_Other_DB must not be null, because Convert.ToBoolean throws on DBNull.
                bool ByOtherDB = Convert.ToBoolean(dtSearchFields.Rows[lp]["By_Other_DB"]);
                int FontSize = 8;
                tCell = new TableCell();
                // Allow_Null "False" marks a required field: a red asterisk goes on the label and
                // validators are added in group "s".
                if (dtSearchFields.Rows[lp]["Allow_Null"].ToString() == "False")
                {
                    tCell.Text = Field_Description + " <span style='color: #FF3300'>*</span> :";
                }
                else
                {
                    tCell.Text = Field_Description + ":";
                }
                tCell.Font.Bold = true;
                tCell.Font.Size = FontSize;
                tCell.HorizontalAlign = HorizontalAlign.Left;
                tCell.VerticalAlign = VerticalAlign.Middle;
                tRow2.Cells.Add(tCell);
                tCell = new TableCell();
                tCell.HorizontalAlign = HorizontalAlign.Left;
                tCell.VerticalAlign = VerticalAlign.Top;
                // Text box fields get an operator list with ID "ddl"+Field_Name and a text box
                // with ID Field_Name. These are the two IDs btnSearch_Click looks up.
                if (Control_Type == "Text Box")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = "ddl" + Field_Name;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.None;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 60;
                    DropDownList1.Font.Size = FontSize;
                    // LIKE is first, so it stays selected unless SelectValue picks the stored
                    // default operator.
                    DropDownList1.Items.Insert(0, "LIKE");
                    DropDownList1.Items.Insert(1, "=");
                    DropDownList1.Items.Insert(2, "<=");
                    DropDownList1.Items.Insert(3, ">=");
                    DropDownList1.Items.Insert(4, "!=");
                    if (!string.IsNullOrEmpty(Default_Operator))
                    {
                        FunctionClassObj.SelectValue(ref DropDownList1, Default_Operator);
                    }
                    tCell.Controls.Add(DropDownList1);
                    TextBox1 = new TextBox();
                    TextBox1.ID = Field_Name;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Height = 17;
                    TextBox1.Font.Size = FontSize;
                    tCell.Controls.Add(TextBox1);
                    if (dtSearchFields.Rows[lp]["Allow_Null"].ToString() == "False")
                    {
                        RequiredFieldValidator1 = new RequiredFieldValidator();
                        RequiredFieldValidator1.ID = Field_Name + "RequiredFieldValidator1";
                        RequiredFieldValidator1.ErrorMessage = " Value Required!";
                        RequiredFieldValidator1.ControlToValidate = Field_Name;
                        RequiredFieldValidator1.Text = "*";
                        RequiredFieldValidator1.SetFocusOnError = true;
                        RequiredFieldValidator1.ValidationGroup = "s";
                        tCell.Controls.Add(RequiredFieldValidator1);
                        // The callout extender goes into UpdatePanel1's content container, not the
                        // cell. It finds its validator through TargetControlID, which is the
                        // validator's ID.
                        ValidatorCalloutExtender RequiredValidator11_ValidatorCalloutExtender = new ValidatorCalloutExtender();
                        RequiredValidator11_ValidatorCalloutExtender.TargetControlID = Field_Name + "RequiredFieldValidator1";
                        RequiredValidator11_ValidatorCalloutExtender.Enabled = true;
                        RequiredValidator11_ValidatorCalloutExtender.ID = Field_Name + "ValidatorCalloutExtender1";
                        RequiredValidator11_ValidatorCalloutExtender.EnableViewState = true;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(RequiredValidator11_ValidatorCalloutExtender);
                    }
                }
                else if (Control_Type == "Drop Down")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = Field_Name;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.None;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 140;
                    DropDownList1.Font.Size = FontSize;
                    // When the options come from a query, Combo_Value is handed to BindDropDown. A
                    // value containing "#" also drives a cascade: part 0 fills this list, part 1
                    // names the Display_Field of a dependent field, and part 2 is a query with a
                    // [Condition] placeholder.
                    if (ByOtherDB)
                    {
                        if (Combo_Value.Contains("#"))
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value.Split('#')[0]);
                            // auto_e_no is kept in ToolTip so the change handler can find this
                            // field's row. AutoPostBack makes each selection post back and run the
                            // cascade.
                            DropDownList1.ToolTip = dtSearchFields.Rows[lp]["auto_e_no"].ToString();
                            DropDownList1.SelectedIndexChanged += DropDownList1_SelectedIndexChanged;
                            DropDownList1.AutoPostBack = true;
                        }
                        else
                            FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                    }
                    else
                    {
                        // Literal options come from a comma list placed after a "--Select--"
                        // placeholder, with each value equal to its text. For example, "a,b" gives
                        // --Select--, a, b. Spaces after the commas are kept.
                        String[] sBox = Combo_Value.Split(',');
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "--Select--";
                        foreach (String s in sBox)
                        {
                            DropDownList1.Items.Add(s);
                        }
                    }
                    tCell.Controls.Add(DropDownList1);
                    if (dtSearchFields.Rows[lp]["Allow_Null"].ToString() == "False")
                    {
                        // NotEqual against "--Select--" rejects the placeholder, so the user must
                        // pick a real value.
                        CompareValidator1 = new CompareValidator();
                        CompareValidator1.ID = Field_Name + "CompareValidator1";
                        CompareValidator1.ErrorMessage = " Value Required!";
                        CompareValidator1.ControlToValidate = Field_Name;
                        CompareValidator1.Text = "*";
                        CompareValidator1.SetFocusOnError = true;
                        CompareValidator1.Operator = ValidationCompareOperator.NotEqual;
                        CompareValidator1.ValueToCompare = "--Select--";
                        CompareValidator1.ValidationGroup = "s";
                        tCell.Controls.Add(CompareValidator1);
                        ValidatorCalloutExtender CompareValidator11_ValidatorCalloutExtender = new ValidatorCalloutExtender();
                        CompareValidator11_ValidatorCalloutExtender.TargetControlID = Field_Name + "CompareValidator1";
                        CompareValidator11_ValidatorCalloutExtender.Enabled = true;
                        CompareValidator11_ValidatorCalloutExtender.ID = Field_Name + "ValidatorCalloutExtender1";
                        CompareValidator11_ValidatorCalloutExtender.EnableViewState = true;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CompareValidator11_ValidatorCalloutExtender);
                    }
                }
                else if (Control_Type.ToLower() == "list box")
                {
                    // Multiple selection is what lets btnSearch_Click build an IN list from every
                    // selected item.
                    ListBox1 = new ListBox();
                    ListBox1.ID = Field_Name;
                    ListBox1.Style["Position"] = "Static";
                    ListBox1.BorderColor = Color.SteelBlue;
                    ListBox1.BorderStyle = BorderStyle.Solid;
                    ListBox1.BorderWidth = 1;
                    ListBox1.Width = 150;
                    ListBox1.SelectionMode = ListSelectionMode.Multiple;
                    ListBox1.Font.Size = FontSize;
                    if (ByOtherDB)
                    {
                        FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                    }
                    else
                    {
                        String[] sBox = Combo_Value.Split(',');
                        ListBox1.Items.Add("--Select--");
                        ListBox1.Items[0].Value = "--Select--";
                        foreach (String s in sBox)
                        {
                            ListBox1.Items.Add(s);
                        }
                    }
                    tCell.Controls.Add(ListBox1);
                    if (dtSearchFields.Rows[lp]["Allow_Null"].ToString() == "False")
                    {
                        // A required list box gets both a compare validator and a required-field
                        // validator. Only the compare validator gets a callout extender.
                        CompareValidator1 = new CompareValidator();
                        CompareValidator1.ID = Field_Name + "CompareValidator1";
                        CompareValidator1.ErrorMessage = " Value Required!";
                        CompareValidator1.ControlToValidate = Field_Name;
                        CompareValidator1.Text = "*";
                        CompareValidator1.SetFocusOnError = true;
                        CompareValidator1.Operator = ValidationCompareOperator.NotEqual;
                        CompareValidator1.ValueToCompare = "--Select--";
                        CompareValidator1.ValidationGroup = "s";
                        tCell.Controls.Add(CompareValidator1);
                        RequiredFieldValidator1 = new RequiredFieldValidator();
                        RequiredFieldValidator1.ID = Field_Name + "RequiredFieldValidator1";
                        RequiredFieldValidator1.ErrorMessage = " Value Required!";
                        RequiredFieldValidator1.ControlToValidate = Field_Name;
                        RequiredFieldValidator1.Text = "*";
                        RequiredFieldValidator1.SetFocusOnError = true;
                        RequiredFieldValidator1.ValidationGroup = "s";
                        tCell.Controls.Add(RequiredFieldValidator1);
                        ValidatorCalloutExtender CompareValidator11_ValidatorCalloutExtender = new ValidatorCalloutExtender();
                        CompareValidator11_ValidatorCalloutExtender.TargetControlID = Field_Name + "CompareValidator1";
                        CompareValidator11_ValidatorCalloutExtender.Enabled = true;
                        CompareValidator11_ValidatorCalloutExtender.ID = Field_Name + "ValidatorCalloutExtender1";
                        CompareValidator11_ValidatorCalloutExtender.EnableViewState = true;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CompareValidator11_ValidatorCalloutExtender);
                    }
                }
                else if (Control_Type == "Date Time Picker")
                {
                    // ">=" is first, so it is the default operator for dates unless a stored
                    // default is selected.
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = "ddl" + Field_Name;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.None;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 60;
                    DropDownList1.Font.Size = FontSize;
                    DropDownList1.Items.Insert(0, ">=");
                    DropDownList1.Items.Insert(1, "<=");
                    DropDownList1.Items.Insert(2, "=");
                    DropDownList1.Items.Insert(3, "!=");
                    TextBox1 = new TextBox();
                    TextBox1.ID = Field_Name;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Height = 17;
                    TextBox1.Width = 70;
                    if (!string.IsNullOrEmpty(Default_Operator))
                    {
                        FunctionClassObj.SelectValue(ref DropDownList1, Default_Operator);
                    }
                    tCell.Controls.Add(DropDownList1);

                    TextBox1.Font.Size = FontSize;
                    tCell.Controls.Add(TextBox1);
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = Field_Name + "HH";
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.None;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 40;
                    DropDownList1.Font.Size = FontSize;
                    // Hours are 00 to 23 and minutes 00 to 59, zero-padded to two digits (9
                    // becomes "09"). Their IDs, Field_Name+"HH" and Field_Name+"Min", are the ones
                    // btnSearch_Click reads.
                    for (int i = 0; i < 24; i++)
                    {
                        DropDownList1.Items.Insert(i, i < 10 ? "0" + i.ToString() : i.ToString());
                    }
                    tCell.Controls.Add(DropDownList1);
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = Field_Name + "Min";
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.None;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 40;
                    DropDownList1.Font.Size = FontSize;
                    for (int i = 0; i < 60; i++)
                    {
                        DropDownList1.Items.Insert(i, i < 10 ? "0" + i.ToString() : i.ToString());
                    }
                    tCell.Controls.Add(DropDownList1);
                    // The calendar writes dd/MM/yyyy into the text box. btnSearch_Click passes
                    // that text through ConvertMdy before using it in SQL.
                    CalendarExtender CalenderX1 = new CalendarExtender();
                    CalenderX1.ID = "Calender_" + Field_Name;
                    CalenderX1.Enabled = true;
                    CalenderX1.Format = "dd/MM/yyyy";
                    CalenderX1.TargetControlID = Field_Name;
                    UpdatePanel1.ContentTemplateContainer.Controls.Add(CalenderX1);
                    if (dtSearchFields.Rows[lp]["Allow_Null"].ToString() == "False")
                    {
                        RequiredFieldValidator1 = new RequiredFieldValidator();
                        RequiredFieldValidator1.ID = Field_Name + "RequiredFieldValidator1";
                        RequiredFieldValidator1.ErrorMessage = " Value Required!";
                        RequiredFieldValidator1.ControlToValidate = Field_Name;
                        RequiredFieldValidator1.Text = "*";
                        RequiredFieldValidator1.SetFocusOnError = true;
                        RequiredFieldValidator1.ValidationGroup = "s";
                        tCell.Controls.Add(RequiredFieldValidator1);
                        ValidatorCalloutExtender RequiredValidator11_ValidatorCalloutExtender = new ValidatorCalloutExtender();
                        RequiredValidator11_ValidatorCalloutExtender.TargetControlID = Field_Name + "RequiredFieldValidator1";
                        RequiredValidator11_ValidatorCalloutExtender.Enabled = true;
                        RequiredValidator11_ValidatorCalloutExtender.ID = Field_Name + "ValidatorCalloutExtender1";
                        RequiredValidator11_ValidatorCalloutExtender.EnableViewState = true;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(RequiredValidator11_ValidatorCalloutExtender);
                    }
                }
                // Added after the label cell went into tRow2, so the label and its control keep
                // the same column position in their two rows.
                tRow1.Cells.Add(tCell);
            }
            MyTable.Rows.Add(tRow2);
            MyTable.Rows.Add(tRow1);
            FirstValue += PageSize;

            // Advances LastValue by four, but never past the number of rows.
            if (LastValue + PageSize <= dtSearchFields.Rows.Count)
                LastValue += PageSize;
            else
                LastValue = dtSearchFields.Rows.Count;
        }
        // The whole table goes into the placeholder that btnSearch_Click and the change handler
        // search with FindControl.
        PlaceHolder_DashBoard.Controls.Add(MyTable);
    }

    /// <summary>
    /// Runs when a cascading dropdown changes; the handler is attached in SearchField during
    /// Page_Load, before postback events fire. It finds the source row by Report_Id and the
    /// auto_e_no kept in ToolTip, and uses part 1 of its Combo_Value as the Display_Field of the
    /// target row. It then rebuilds the target's control ID and refills the target from part 2,
    /// replacing [Condition] with the selected value, with quotes doubled (A'B becomes A''B).
    /// </summary>
    private void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        string sName = "";
        DropDownList ddlButton = (DropDownList)sender;
        DataTable dtType = FunctionClassObj.GetData("select Combo_Value,Control_Type,Display_Field,Search_Field from Custom_report_SearchFields where Report_Id=" + Custom_Report.SelectedValue + " and auto_e_no= " + ddlButton.ToolTip);
        if (dtType.Rows.Count > 0)
        {
            DataTable dt = FunctionClassObj.GetData("select Combo_Value,Control_Type,Display_Field,Search_Field from Custom_report_SearchFields where Report_Id=" + Custom_Report.SelectedValue + " and Display_Field= '" + dtType.Rows[0]["Combo_Value"].ToString().Split('#')[1] + "'");
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["Display_Field"].ToString() == "")
                {
                    sName = dt.Rows[0]["Search_Field"].ToString();
                }
                else
                {
                    sName = dt.Rows[0]["Search_Field"].ToString() + "_" + dt.Rows[0]["Display_Field"].ToString().Replace(" ", "_");
                }

                // "Drop Down" and "List Box" must match exactly here. Any other control type is
                // treated as a text box and receives the scalar result of the query.
                if (dt.Rows[0]["Control_Type"].ToString() == "Drop Down" || dt.Rows[0]["Control_Type"].ToString() == "List Box")
                {
                    if (dt.Rows[0]["Control_Type"].ToString() == "Drop Down")
                    {
                        DropDownList ddlbutton = (DropDownList)PlaceHolder_DashBoard.FindControl(sName);
                        FunctionClassObj.BindDropDown(ref ddlbutton, dtType.Rows[0]["Combo_Value"].ToString().Split('#')[2].Replace("[Condition]", ddlButton.SelectedValue.Replace("'", "''")));
                    }
                    else
                    {
                        ListBox lsbutton = (ListBox)PlaceHolder_DashBoard.FindControl(sName);
                        FunctionClassObj.BindListBox(ref lsbutton, dtType.Rows[0]["Combo_Value"].ToString().Split('#')[2].Replace("[Condition]", ddlButton.SelectedValue.Replace("'", "''")));
                    }
                }
                else
                {
                    TextBox textbutton = (TextBox)PlaceHolder_DashBoard.FindControl(sName);
                    textbutton.Text = FunctionClassObj.ExecuteScalarString(dtType.Rows[0]["Combo_Value"].ToString().Split('#')[2].Replace("[Condition]", ddlButton.SelectedValue.Replace("'", "''")));
                }
            }
        }
    }
}
