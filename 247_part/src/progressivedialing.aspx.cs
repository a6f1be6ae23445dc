/*
 * Builds a search form for progressive dialing from each process's field configuration, turns what
 * the agent enters into a SQL query, and either shows matching customer records in a grid or
 * stores a one-record dialing query in session before moving to Calltransfer.aspx. Page_Load sends
 * the user to the login page when Session["Agent_Name"] is missing. When Session["Pid"] is set, it
 * rebuilds every search control on each request through GetSearchFields, so the click handlers can
 * find them by ID. getSQLQuery reads those controls back by the same IDs, collects " AND ..."
 * conditions and wraps them in a SELECT over the process's numbered tables. btnSearch_Click binds
 * that query to gvSearchResults, while btnStartCalling_Click rewrites it into a TOP 1 query for
 * undialed records. Session keys Pid, Agent_Name and lstCamapignId are the state the queries
 * depend on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using AjaxControlToolkit;
using System.Web.SessionState;

/// <summary>
/// The class is not declared partial, so members used here but not declared, such as
/// FunctionClassObj and dtTemp, come from MyDataPage; the IRequiresSessionState marker gives the
/// page read-write access to Session.
/// </summary>
public class ProgressiveDialing : MyDataPage, IRequiresSessionState
{
    /// <summary>
    /// Host for the generated search table; getSQLQuery looks every search control up through
    /// PlaceHolder1.FindControl, so the table must be added here on the same request before a click
    /// handler runs.
    /// </summary>
    protected PlaceHolder PlaceHolder1;
    protected Button btnSearch;
    protected Panel PanelAlwaysVisible;
    protected GridView gvSearchResults;
    protected Button btnStartCalling;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected HtmlTable SoftwareBackColor;
    /// <summary>
    /// TextBox1, ListBox1, DropDownList1, CheckBox1 and RadioButtonList1 are reused as scratch
    /// references: each new control reassigns them, so after a build they only point at the last
    /// control of that kind.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public System.Web.UI.WebControls.Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;

    /// <summary>
    /// Runs on every request; the order matters, because the redirect must come before any query
    /// that reads Session["Pid"].
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Agent_Name"] == null)
        {
            // Passing true ends the response, so nothing below runs for a user without an agent
            // session.
            Response.Redirect("login.aspx?Status=Logout", true);
        }
        // The background colour is fetched only on the first load and kept in ViewState under
        // "SoftwareBackColor"; the stored value is Process.Software_BackColor for the session's
        // Pid with a "#" put in front.
        if (!IsPostBack)
        {
            if (ViewState["SoftwareBackColor"] != null)
                SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
            else
                ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = ("#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))));
        }
        // The dynamic controls are rebuilt on postbacks too, so their posted values are restored
        // and FindControl in getSQLQuery can find them; passing 1 as l gives each configured field
        // its own label row and control row, and the font size comes from Process.Font_Size.
        if (Session["Pid"] != null)
        {
            GetSearchFields(FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No"), 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));
        }
        // The company name from session is appended to whatever title the page already has.
        Title = Title + " " + Convert.ToString(Session["CompanyName"]);
    }

    /// <summary>
    /// FOR XML PATH('') concatenates the filterable field names of Process_Master in Order_No
    /// order, each with a leading comma, so fields Name and City give ",Name,City"; the leading
    /// comma lets getSQLQuery append the result straight after the SrNo column.
    /// </summary>
    protected string getAllowFilterFields()
    {
        string AllowFilterFields = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return AllowFilterFields;
    }
    /// <summary>
    /// Same comma-prefixed list as getAllowFilterFields, followed by the filterable fields of
    /// Process_Log for the same pid, so ",Name,City" and ",Remark" become ",Name,City,Remark".
    /// </summary>
    protected string getAllowFilterFieldsWithLog()
    {
        string AllowFilterFields = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV")
                        + FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return AllowFilterFields;
    }
    /// <summary>
    /// Puts the message into ErrorMessage and sets the ShowError container's Visible flag to false;
    /// btnStartCalling_Click sets both controls directly instead of calling this.
    /// </summary>
    protected void DisplayError(string Message)
    {
        ShowError.Visible = false;
        ErrorMessage.Text = Message;
    }
    /// <summary>
    /// Only data rows are styled: the first cell is right-aligned at 100 pixels, and client-side
    /// mouse handlers tint the row light blue.
    /// </summary>
    protected void gvNeedToCall_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TableCell cell = e.Row.Cells[0];
            cell.HorizontalAlign = HorizontalAlign.Right;
            cell.Width = Unit.Pixel(100);
            #region For Highlighting of rows when mouse over each row
            // RowState is compared for equality, so an alternate row that also carries another
            // state flag falls to the else branch; rows that take this branch get only the
            // onmouseover handler, while the others also reset to white on mouseout.
            if (e.Row.RowState == DataControlRowState.Alternate)
            {
                e.Row.Attributes.Add("onmouseover", "this.style.backgroundColor='LightBlue';");
            }
            else
            {
                e.Row.Attributes.Add("onmouseover", "this.style.backgroundColor='LightBlue';");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor='#FFFFFF';");
            }
            #endregion

        }
    }

    /// <summary>
    /// Lays out the search form as a table: fixed rows for Master ID, Phone No, Last Disposition,
    /// an optional Branch Name and Order By, then one label and control pair for each row of
    /// paraDt, placed l to a row. Control IDs are "Search_" plus Field_Name, with "From_" or "To_"
    /// in front for range fields. getSQLQuery relies on exactly these IDs and control types, and l
    /// must be at least 1.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        //l is the no of columns in the dynamically created table and should be given as an argument whenever this function is called
        int loop, loop1, r;
        //paraDt contains the field names & Field_Type
        Table tb1 = new System.Web.UI.WebControls.Table();
        tb1.Style["class"] = "Search_Class";
        tb1.CellPadding = 1;
        tb1.CellSpacing = 0;
        tb1.BorderWidth = 0;

        string sFieldDescription;
        string sControlID;
        string sControlType;
        int sControlWidth;
        int sControlLines;
        bool sAgentEdit;
        string sControlDefaultValue;
        string sControlComboValue;
        string sFieldType;
        bool By_Other_DB;

        // tr collects the label cells and tr1 the control cells; each group adds tr before tr1, so
        // labels render above their inputs.
        TableRow tr1 = new TableRow();
        TableRow tr = new TableRow();

        TableCell c1 = new TableCell();
        c1.Text = "Master ID :";
        c1.HorizontalAlign = HorizontalAlign.Left;

        c1.Font.Size = Font_Size;
        tr.Cells.Add(c1);


        c1 = new TableCell();
        c1.HorizontalAlign = HorizontalAlign.Left;
        c1.VerticalAlign = VerticalAlign.Top;
        // The ID "Search_Master_Id" and the TextBox type must match the cast in getSQLQuery, which
        // reads this box by ID.
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Master_Id";
        TextBox1.CssClass = "Control_Round";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        tr1.Cells.Add(c1);
        c1.Controls.Add(TextBox1);

        tb1.Rows.Add(tr);
        tb1.Rows.Add(tr1);

        tr1 = new TableRow();
        tr = new TableRow();

        c1 = new TableCell();
        c1.Text = "Phone No :";
        c1.HorizontalAlign = HorizontalAlign.Left;

        c1.Font.Size = Font_Size;
        tr.Cells.Add(c1);


        c1 = new TableCell();
        c1.HorizontalAlign = HorizontalAlign.Left;
        c1.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        // Read back by getSQLQuery as an exact match on the process master's Phone_No column.
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.CssClass = "Control_Round";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        tr1.Cells.Add(c1);
        c1.Controls.Add(TextBox1);

        tb1.Rows.Add(tr);
        tb1.Rows.Add(tr1);

        tr1 = new TableRow();
        tr = new TableRow();

        c1 = new TableCell();
        c1.Text = "Last Disposition :";
        c1.HorizontalAlign = HorizontalAlign.Left;

        c1.Font.Size = Font_Size;
        tr.Cells.Add(c1);


        c1 = new TableCell();
        c1.HorizontalAlign = HorizontalAlign.Left;
        c1.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Search_Disposition";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;
        // Value and text are both Call_Status for the session's Pid; getSQLQuery treats
        // SelectedIndex 0 as no disposition filter.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " ORDER BY 1");
        tr1.Cells.Add(c1);
        c1.Controls.Add(DropDownList1);

        tb1.Rows.Add(tr);
        tb1.Rows.Add(tr1);
        // The branch row exists only when the process's Hide_Branch_At_Agent is 0 or NULL; when it
        // is left out, the null check in getSQLQuery skips the branch filter.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE (Hide_Branch_At_Agent = 0 OR Hide_Branch_At_Agent IS NULL) AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            tr1 = new TableRow();
            tr = new TableRow();

            c1 = new TableCell();
            c1.Text = "Branch Name :";
            c1.HorizontalAlign = HorizontalAlign.Left;

            c1.Font.Size = Font_Size;
            tr.Cells.Add(c1);


            c1 = new TableCell();
            c1.HorizontalAlign = HorizontalAlign.Left;
            c1.VerticalAlign = VerticalAlign.Top;
            DropDownList1 = new DropDownList();
            DropDownList1.ID = "Search_Branch_Id";
            DropDownList1.Style["Position"] = "Static";
            DropDownList1.CssClass = "Control_Round";
            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
            DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
            DropDownList1.BorderWidth = 1;
            DropDownList1.Width = 140;
            DropDownList1.Font.Size = Font_Size;
            // Branch_Id becomes the item value and Branch_Name the visible text; getSQLQuery
            // filters on the value.
            FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Branch_Id,Branch_Name FROM Branch_Master ORDER BY 1");
            tr1.Cells.Add(c1);
            c1.Controls.Add(DropDownList1);

            tb1.Rows.Add(tr);
            tb1.Rows.Add(tr1);
        }

        tr1 = new TableRow();
        tr = new TableRow();

        c1 = new TableCell();
        c1.Text = "Order By :";
        c1.HorizontalAlign = HorizontalAlign.Left;

        c1.Font.Size = Font_Size;
        tr.Cells.Add(c1);


        c1 = new TableCell();
        c1.HorizontalAlign = HorizontalAlign.Left;
        c1.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Order_By";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;
        // Sort candidates are the agent-visible filterable fields of Process_Master plus the
        // filterable fields of Process_Log, sorted by name; UNION ALL keeps a name twice if both
        // tables list it. The selected value goes after ORDER BY exactly as it is.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Field_Name,Field_Name FROM Process_Master WHERE Pid = "
            + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Agent_Visible = 1 AND Allow_Filter = 1 " +
                                    "UNION ALL SELECT Field_Name,Field_Name FROM Process_Log WHERE pid =" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))
                                    + " AND Allow_Filter = 1 ORDER BY 1");
        // getSQLQuery reads this box to choose direction: checked gives DESC, unchecked gives ASC.
        CheckBox1 = new CheckBox();
        CheckBox1.ID = "OrderByAscDsc";
        CheckBox1.Text = "Asc/Desc";
        CheckBox1.ToolTip = "if checked then DESC else Desc ASC";
        tr1.Cells.Add(c1);
        c1.Controls.Add(DropDownList1);
        c1.Controls.Add(CheckBox1);

        tb1.Rows.Add(tr);
        tb1.Rows.Add(tr1);

        // cols is the end index of the current group and r the number of row pairs, rounded up.
        // With 7 fields and l = 3: cols = 3 and r = 7 / 3 = 2, plus 1 for the remainder, giving 3.
        // The groups then cover indexes 0–2, 3–5 and 6. With l = 1, as Page_Load passes, r equals
        // the field count and each pass handles one field; with no fields, r is 0.
        loop = 0;
        int cols = 0;
        if (paraDt.Rows.Count < l)
            r = cols = paraDt.Rows.Count;
        else
        {
            cols = l;
            r = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0) r++;
        }
        for (int rowNo = 0; rowNo < r; rowNo++)
        {
            tr1 = new TableRow();
            tr = new TableRow();

            for (loop1 = loop; loop1 < cols; loop1++)
            {
                // Every field of the configuration row is read, whatever its control type;
                // Control_Width goes through StringToInt, and 0 (or anything it maps to 0) becomes
                // 100 pixels.
                sFieldDescription = paraDt.Rows[loop1]["Field_Description"].ToString();
                sControlID = "Search_" + paraDt.Rows[loop1]["Field_Name"].ToString();
                sControlType = paraDt.Rows[loop1]["Control_Type"].ToString();
                sControlWidth = FunctionClassObj.StringToInt(paraDt.Rows[loop1]["Control_Width"].ToString());
                if (sControlWidth == 0) sControlWidth = 100;
                sControlLines = FunctionClassObj.StringToInt(paraDt.Rows[loop1]["Control_Lines"].ToString());
                // Convert.ToBoolean needs text such as "True" or "False" for Agent_Editable and a
                // boolean-convertible value for By_Other_DB; anything else throws and stops the
                // whole form build.
                sAgentEdit = Convert.ToBoolean(paraDt.Rows[loop1]["Agent_Editable"].ToString());
                sControlDefaultValue = paraDt.Rows[loop1]["Default_Value"].ToString();
                sControlComboValue = paraDt.Rows[loop1]["Combo_Value"].ToString();
                sFieldType = paraDt.Rows[loop1]["Field_Type"].ToString();
                By_Other_DB = Convert.ToBoolean(paraDt.Rows[loop1]["By_Other_DB"]);

                //Forming Cell1
                c1 = new TableCell();
                // Label cell, for example "Customer Name:" for Field_Description "Customer Name".
                c1.Text = sFieldDescription + ":";
                c1.Font.Size = Font_Size;
                c1.HorizontalAlign = HorizontalAlign.Left;
                tr.Cells.Add(c1);

                //Forming Cell2
                c1 = new TableCell();
                c1.HorizontalAlign = HorizontalAlign.Left;
                c1.VerticalAlign = VerticalAlign.Top;
                // A Decimal Field_Type wins over Control_Type: it always gets a 50-pixel From and
                // To box pair, and getSQLQuery makes the same check to read the pair back as a
                // range.
                if (sFieldType == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + sControlID;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    c1.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + sControlID;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    c1.Controls.Add(TextBox1);
                    // The Decimal branch adds its cell here, because the shared add at the end of
                    // the else branch is not reached on this path.
                    tr1.Cells.Add(c1);
                }
                else
                {
                    if (sControlType == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = sControlID;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = sControlWidth;
                        TextBox1.Font.Size = Font_Size;
                        c1.Controls.Add(TextBox1);
                    }
                    else
                        if (sControlType == "Combo Box")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = sControlID;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.CssClass = "Control_Round";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Width = sControlWidth;
                            DropDownList1.Font.Size = Font_Size;
                            // With By_Other_DB set, Combo_Value is handed to BindDropDown as its
                            // data query; otherwise it is a comma list, so "Yes,No" gives
                            // "--Select--" (value ""), "Yes" and "No". Split does not trim, so
                            // "Yes, No" gives " No" with its leading space.
                            if (By_Other_DB)
                            {
                                FunctionClassObj.BindDropDown(ref DropDownList1, sControlComboValue);
                            }
                            else
                            {
                                string[] s = sControlComboValue.Split(',');
                                // getSQLQuery compares the selected text against "--Select--" to
                                // decide whether the field is filtered, so this text must stay in
                                // step with that check.
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string v in s)
                                {
                                    DropDownList1.Items.Add(v);
                                }
                            }
                            c1.Controls.Add(DropDownList1);

                        }
                        else
                            if (sControlType == "List Box")
                            {
                                ListBox1 = new ListBox();
                                ListBox1.ID = sControlID;
                                ListBox1.Style["Position"] = "Static";
                                ListBox1.CssClass = "Control_Round";
                                ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                ListBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                ListBox1.BorderWidth = 1;
                                ListBox1.Font.Size = Font_Size;
                                ListBox1.Width = sControlWidth;
                                // List boxes get no placeholder item; with nothing selected,
                                // getSQLQuery sees an empty string and adds no condition.
                                if (By_Other_DB)
                                {
                                    FunctionClassObj.BindListBox(ref ListBox1, sControlComboValue);
                                }
                                else
                                {
                                    string[] s = sControlComboValue.Split(',');

                                    foreach (string v in s)
                                    {
                                        ListBox1.Items.Add(v);
                                    }
                                }
                                c1.Controls.Add(ListBox1);
                            }
                            else
                                if (sControlType == "Radio Button")
                                {
                                    RadioButtonList1 = new RadioButtonList();
                                    RadioButtonList1.ID = sControlID;
                                    RadioButtonList1.Style["Position"] = "Static";
                                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                                    RadioButtonList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                    RadioButtonList1.BorderWidth = 1;
                                    RadioButtonList1.Font.Size = Font_Size;
                                    RadioButtonList1.Width = sControlWidth;
                                    // An empty Combo_Value still splits into one empty item, so
                                    // Items[0] exists; preselecting it means getSQLQuery always
                                    // adds a condition for every radio field.
                                    string[] s = sControlComboValue.Split(',');

                                    foreach (string v in s)
                                    {
                                        RadioButtonList1.Items.Add(v);
                                    }
                                    RadioButtonList1.Items[0].Selected = true;
                                    c1.Controls.Add(RadioButtonList1);
                                }
                                else
                                    if (sControlType == "Check Box")
                                    {
                                        // A check box always yields a condition in getSQLQuery,
                                        // comparing the field with 'True' or 'False'.
                                        CheckBox1 = new CheckBox();
                                        CheckBox1.ID = sControlID;
                                        CheckBox1.Style["Position"] = "Static";
                                        CheckBox1.Font.Size = Font_Size;
                                        CheckBox1.Width = sControlWidth;
                                        c1.Controls.Add(CheckBox1);
                                    }
                                    else
                                        if (sControlType == "Date Time Picker")
                                        {
                                            // A date range: each box is paired with a
                                            // CalendarExtender that targets it by ID and writes
                                            // dd/MM/yyyy, the form getSQLQuery passes to
                                            // ConvertMdy; the label holding a space separates the
                                            // two boxes.
                                            TextBox1 = new TextBox();
                                            TextBox1.ID = "From_" + sControlID;
                                            TextBox1.CssClass = "Control_Round";
                                            TextBox1.ToolTip = "From " + sFieldDescription;
                                            TextBox1.Style["Position"] = "Static";
                                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                            TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                            TextBox1.BorderWidth = 1;
                                            TextBox1.Font.Size = Font_Size;
                                            TextBox1.Width = sControlWidth;
                                            c1.Controls.Add(TextBox1);
                                            CalendarExtender Calendar1 = new CalendarExtender();
                                            Calendar1.ID = "From_Calender_" + sControlID;
                                            Calendar1.Enabled = true;
                                            Calendar1.Format = "dd/MM/yyyy";
                                            Calendar1.TargetControlID = "From_" + sControlID;
                                            c1.Controls.Add(Calendar1);

                                            System.Web.UI.WebControls.Label l1 = new System.Web.UI.WebControls.Label();
                                            l1.Text = " ";
                                            c1.Controls.Add(l1);

                                            TextBox1 = new TextBox();
                                            TextBox1.ID = "To_" + sControlID;
                                            TextBox1.CssClass = "Control_Round";
                                            TextBox1.ToolTip = "To " + sFieldDescription;
                                            TextBox1.Style["Position"] = "Static";
                                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                            TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                            TextBox1.BorderWidth = 1;
                                            TextBox1.Font.Size = Font_Size;
                                            TextBox1.Width = sControlWidth;
                                            c1.Controls.Add(TextBox1);
                                            CalendarExtender Calendar2 = new CalendarExtender();
                                            Calendar2.ID = "To_Calender_" + sControlID;
                                            Calendar2.Enabled = true;
                                            Calendar2.Format = "dd/MM/yyyy";
                                            Calendar2.TargetControlID = "To_" + sControlID;
                                            c1.Controls.Add(Calendar2);
                                        }
                    // Added after the whole chain, so a Control_Type that matches no branch still
                    // gets an empty cell and keeps the label and control rows aligned.
                    tr1.Cells.Add(c1);
                }
            }
            // Both rows are added only after the inner loop, so a group of l fields shares one
            // label row and one control row.
            tb1.Rows.Add(tr);
            tb1.Rows.Add(tr1);

            // Moves the window forward by l; cols is capped at the row count, so with 7 fields and
            // l = 3 the last window ends at 7, not 9.
            loop += l;
            if (cols + l <= paraDt.Rows.Count)
                cols += l;
            else
                cols = paraDt.Rows.Count;
        }
        // The table is attached last, after every control is configured; until this line none of
        // the IDs can be found through PlaceHolder1.
        PlaceHolder1.Controls.Add(tb1);
    }

    /// <summary>
    /// Builds the same l-per-row grid of label and control pairs as the configured-field part of
    /// GetSearchFields, with the same ID scheme and control rules but without the fixed Master ID,
    /// Phone, Disposition, Branch and Order By rows. The table gets "border" instead of
    /// "Search_Class", and l must be at least 1.
    /// </summary>
    public void GetSearchFieldsLogFields(DataTable paraDt, int l, int Font_Size)
    {
        //l is the no of columns in the dynamically created table and should be given as an argument whenever this function is called
        int loop, loop1, r;
        //paraDt contains the field names & Field_Type
        Table tb1 = new System.Web.UI.WebControls.Table();
        tb1.Style["class"] = "border";
        tb1.CellPadding = 1;
        tb1.CellSpacing = 0;
        tb1.BorderWidth = 0;

        string sFieldDescription;
        string sControlID;
        string sControlType;
        int sControlWidth;
        int sControlLines;
        bool sAgentEdit;
        string sControlDefaultValue;
        string sControlComboValue;
        string sFieldType;
        bool By_Other_DB;
        TableCell c1;

        TableRow tr1 = new TableRow();
        TableRow tr = new TableRow();

        loop = 0;
        int cols = 0;
        // Same window arithmetic as in GetSearchFields: 5 fields with l = 2 give r = 3 and windows
        // 0–1, 2–3 and 4.
        if (paraDt.Rows.Count < l)
            r = cols = paraDt.Rows.Count;
        else
        {
            cols = l;
            r = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0) r++;
        }
        for (int rowNo = 0; rowNo < r; rowNo++)
        {
            tr1 = new TableRow();
            tr = new TableRow();

            for (loop1 = loop; loop1 < cols; loop1++)
            {
                sFieldDescription = paraDt.Rows[loop1]["Field_Description"].ToString();
                sControlID = "Search_" + paraDt.Rows[loop1]["Field_Name"].ToString();
                sControlType = paraDt.Rows[loop1]["Control_Type"].ToString();
                // A width of 0 falls back to 100 pixels, as in GetSearchFields.
                sControlWidth = FunctionClassObj.StringToInt(paraDt.Rows[loop1]["Control_Width"].ToString());
                if (sControlWidth == 0) sControlWidth = 100;
                sControlLines = FunctionClassObj.StringToInt(paraDt.Rows[loop1]["Control_Lines"].ToString());
                sAgentEdit = Convert.ToBoolean(paraDt.Rows[loop1]["Agent_Editable"].ToString());
                sControlDefaultValue = paraDt.Rows[loop1]["Default_Value"].ToString();
                sControlComboValue = paraDt.Rows[loop1]["Combo_Value"].ToString();
                sFieldType = paraDt.Rows[loop1]["Field_Type"].ToString();
                By_Other_DB = Convert.ToBoolean(paraDt.Rows[loop1]["By_Other_DB"]);

                //Forming Cell1
                c1 = new TableCell();
                c1.Text = sFieldDescription + ":";
                c1.Font.Size = Font_Size;
                c1.HorizontalAlign = HorizontalAlign.Left;
                tr.Cells.Add(c1);

                // Forming Cell2
                c1 = new TableCell();
                c1.HorizontalAlign = HorizontalAlign.Left;
                c1.VerticalAlign = VerticalAlign.Top;
                // Decimal fields again take precedence over Control_Type and become a From and To
                // pair.
                if (sFieldType == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + sControlID;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    c1.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + sControlID;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    c1.Controls.Add(TextBox1);
                    tr1.Cells.Add(c1);
                }
                else
                {
                    if (sControlType == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = sControlID;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = sControlWidth;
                        c1.Controls.Add(TextBox1);
                    }
                    else
                        if (sControlType == "Combo Box")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = sControlID;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.CssClass = "Control_Round";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            DropDownList1.Width = sControlWidth;
                            // The comma-list case adds "--Select--" with an empty value first,
                            // matching the text check in getSQLQuery.
                            if (By_Other_DB)
                            {
                                FunctionClassObj.BindDropDown(ref DropDownList1, sControlComboValue);
                            }
                            else
                            {
                                string[] s = sControlComboValue.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string v in s)
                                {
                                    DropDownList1.Items.Add(v);
                                }
                            }

                            c1.Controls.Add(DropDownList1);
                        }
                        else
                            if (sControlType == "List Box")
                            {
                                ListBox1 = new ListBox();
                                ListBox1.ID = sControlID;
                                ListBox1.Style["Position"] = "Static";
                                ListBox1.CssClass = "Control_Round";
                                ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                ListBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                ListBox1.BorderWidth = 1;
                                ListBox1.Font.Size = Font_Size;
                                ListBox1.Width = sControlWidth;
                                if (By_Other_DB)
                                {
                                    FunctionClassObj.BindListBox(ref ListBox1, sControlComboValue);
                                }
                                else
                                {
                                    string[] s = sControlComboValue.Split(',');

                                    foreach (string v in s)
                                    {
                                        ListBox1.Items.Add(v);
                                    }
                                }
                                c1.Controls.Add(ListBox1);
                            }
                            else
                                if (sControlType == "Radio Button")
                                {
                                    RadioButtonList1 = new RadioButtonList();
                                    RadioButtonList1.ID = sControlID;
                                    RadioButtonList1.Style["Position"] = "Static";
                                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                                    RadioButtonList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                    RadioButtonList1.BorderWidth = 1;
                                    RadioButtonList1.Font.Size = Font_Size;
                                    RadioButtonList1.Width = sControlWidth;
                                    string[] s = sControlComboValue.Split(',');

                                    foreach (string v in s)
                                    {
                                        RadioButtonList1.Items.Add(v);
                                    }
                                    // The first radio item is preselected, so one value is always
                                    // chosen.
                                    RadioButtonList1.Items[0].Selected = true;
                                    c1.Controls.Add(RadioButtonList1);
                                }
                                else
                                    if (sControlType == "Check Box")
                                    {
                                        CheckBox1 = new CheckBox();
                                        CheckBox1.ID = sControlID;
                                        CheckBox1.Style["Position"] = "Static";
                                        CheckBox1.Font.Size = Font_Size;
                                        CheckBox1.Width = sControlWidth;
                                        c1.Controls.Add(CheckBox1);
                                    }
                                    else
                                        if (sControlType == "Date Time Picker")
                                        {
                                            TextBox1 = new TextBox();
                                            TextBox1.ID = "From_" + sControlID;
                                            TextBox1.CssClass = "Control_Round";
                                            TextBox1.ToolTip = "From " + sFieldDescription;
                                            TextBox1.Style["Position"] = "Static";
                                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                            TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                            TextBox1.BorderWidth = 1;
                                            TextBox1.Font.Size = Font_Size;
                                            TextBox1.Width = sControlWidth;
                                            c1.Controls.Add(TextBox1);
                                            // Each CalendarExtender finds its box through
                                            // TargetControlID, so the "From_" and "To_" IDs set
                                            // just above must not change on their own.
                                            CalendarExtender Calendar1 = new CalendarExtender();
                                            Calendar1.ID = "From_Calender_" + sControlID;
                                            Calendar1.Enabled = true;
                                            Calendar1.Format = "dd/MM/yyyy";
                                            Calendar1.TargetControlID = "From_" + sControlID;
                                            c1.Controls.Add(Calendar1);

                                            System.Web.UI.WebControls.Label l1 = new System.Web.UI.WebControls.Label();
                                            l1.Text = " ";
                                            c1.Controls.Add(l1);

                                            TextBox1 = new TextBox();
                                            TextBox1.ID = "To_" + sControlID;
                                            TextBox1.CssClass = "Control_Round";
                                            TextBox1.ToolTip = "To " + sFieldDescription;
                                            TextBox1.Style["Position"] = "Static";
                                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                            TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                            TextBox1.BorderWidth = 1;
                                            TextBox1.Font.Size = Font_Size;
                                            TextBox1.Width = sControlWidth;
                                            c1.Controls.Add(TextBox1);
                                            CalendarExtender Calendar2 = new CalendarExtender();
                                            Calendar2.ID = "To_Calender_" + sControlID;
                                            Calendar2.Enabled = true;
                                            Calendar2.Format = "dd/MM/yyyy";
                                            Calendar2.TargetControlID = "To_" + sControlID;
                                            c1.Controls.Add(Calendar2);
                                        }
                    // The shared cell add for every non-Decimal type, including ones that match no
                    // branch.
                    tr1.Cells.Add(c1);
                }
            }
            tb1.Rows.Add(tr);
            tb1.Rows.Add(tr1);

            // Advances to the next group of l fields, capping the end index at the row count.
            loop += l;
            if (cols + l <= paraDt.Rows.Count)
                cols += l;
            else
                cols = paraDt.Rows.Count;
        }

    }
    /// <summary>
    /// Runs the filter query and shows the result; with no filter condition, getSQLQuery returns an
    /// empty string and the grid is hidden instead.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {

        string searchQuery = getSQLQuery().Replace("FROM1 Process_", " FROM Process_");
        if (!string.IsNullOrEmpty(searchQuery))
        {
            dtTemp = FunctionClassObj.GetData(searchQuery);
            // PhoneNo and SrNo are left out of the grid, so the expected column count is the
            // result's minus 2. A result of Agent_Id, PhoneNo, BranchName, SrNo, two filter
            // fields, Disposition, Last_Call_Time, ScheduledCallBackTime and Dialed has 10 columns
            // and gives 8 bound fields; columns are only added when the counts differ.
            if (gvSearchResults.Columns.Count != (dtTemp.Columns.Count - 2))
            {
                BoundField Col;
                foreach (DataColumn d in dtTemp.Columns)
                {
                    if (d.ColumnName != "PhoneNo" && d.ColumnName != "SrNo")
                    {
                        Col = new BoundField();
                        Col.DataField = d.ColumnName;
                        Col.HeaderText = d.ColumnName;
                        gvSearchResults.Columns.Add(Col);
                    }
                }
            }

            // An empty result gets one blank row, so the grid still renders its column headers
            // instead of nothing.
            if (dtTemp.Rows.Count == 0)
            {
                DataRow dr = dtTemp.NewRow();
                dtTemp.Rows.Add(dr);
            }
            gvSearchResults.DataSource = dtTemp;
            gvSearchResults.DataBind();
            gvSearchResults.Visible = true;
        }
        else { gvSearchResults.Visible = false; }
    }

    /// <summary>
    /// Collects " AND ..." conditions from the controls built by GetSearchFields and returns either
    /// an empty string, when no condition applies, or the full SELECT with the conditions and an
    /// optional ORDER BY appended. A sort choice alone does not make the result non-empty, because
    /// ORDER BY is added only when conditions exist.
    /// </summary>
    protected string getSQLQuery()
    {
        String sqlQuery = string.Empty;
        String ascdsc = string.Empty;

        // Uses the same query as Page_Load, so the field list walked below matches the controls
        // that were built.
        DataTable ProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");
        // The casts assume the fixed controls exist; FindControl returns null when they do not,
        // and calling .Text on that throws, so this path needs Session["Pid"] to have been set
        // when Page_Load ran.
        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            // An exact match with single quotes doubled: O'Neil becomes 'O''Neil'. The table name
            // carries the Pid number, for example Process_5_Master for Pid 5.
            sqlQuery = sqlQuery + " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) +
                "_Master.Phone_No = '" +
                ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";

        }
        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            sqlQuery = sqlQuery + " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) +
                "_Master.Master_Id = '" +
                ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";

        }
        // Index 0 is skipped as "no disposition chosen"; the selected value is compared with
        // Disposition.
        if (((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedIndex > 0)
        {
            sqlQuery = sqlQuery + " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedValue.Replace("'", "''") + "'";
        }

        // The branch list exists only when GetSearchFields added it, so FindControl can return
        // null here.
        DropDownList BranchList = (DropDownList)PlaceHolder1.FindControl("Search_Branch_Id");
        if (BranchList != null && BranchList.SelectedIndex > 0)
        {
            sqlQuery = sqlQuery + " AND Branch_Master.Branch_Id = '" + BranchList.SelectedValue.Replace("'", "''") + "'";
        }



        // A sort applies only past index 0; choosing City with the box ticked gives " ORDER BY
        // City DESC".
        if (((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedIndex > 0)
        {
            ascdsc = " ORDER BY " + ((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedValue
            + (((CheckBox)PlaceHolder1.FindControl("OrderByAscDsc")).Checked == true ? " DESC" : " ASC");
        }
        // Each configured field is matched to its control through "Search_" plus Field_Name, with
        // "From_" or "To_" in front for range fields.
        for (int loop = 0; loop < ProcessMaster.Rows.Count; loop++)
        {
            String sControlID = ProcessMaster.Rows[loop]["Field_Name"].ToString();
            String sControlType = ProcessMaster.Rows[loop]["Control_Type"].ToString();
            String sFieldType = ProcessMaster.Rows[loop]["Field_Type"].ToString();

            // Range inputs have single quotes removed, not doubled, before any checks.
            if (sFieldType == "Decimal" || sControlType == "Date Time Picker")
            {
                String FromValue = ((TextBox)PlaceHolder1.FindControl("From_Search_" + sControlID)).Text.Trim().Replace("'", "");
                String ToValue = ((TextBox)PlaceHolder1.FindControl("To_Search_" + sControlID)).Text.Trim().Replace("'", "");
                // Decimal bounds that do not parse under invariant culture are dropped: "12.5" is
                // kept, while "12,5" or "abc" becomes empty and imposes no bound.
                if (sControlType != "Date Time Picker")
                {
                    decimal number;
                    if (!decimal.TryParse(FromValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) FromValue = "";
                    if (!decimal.TryParse(ToValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) ToValue = "";
                }
                // Date bounds are converted by ConvertMdy and wrapped in quotes only when present,
                // so the emptiness checks below still work.
                if (sControlType == "Date Time Picker" && !String.IsNullOrEmpty(FromValue))
                {
                    FromValue = "'" + FunctionClassObj.ConvertMdy(FromValue) + "'";
                }
                if (sControlType == "Date Time Picker" && !String.IsNullOrEmpty(ToValue))
                {
                    ToValue = "'" + FunctionClassObj.ConvertMdy(ToValue) + "'";
                }
                // Both bounds give BETWEEN, only From gives equality, and only To gives <=: From
                // 10 and To 20 gives " AND [F] BETWEEN 10 AND 20", and From 10 alone gives " AND
                // [F] = 10".
                if (!String.IsNullOrEmpty(FromValue) && !String.IsNullOrEmpty(ToValue))
                {
                    sqlQuery = sqlQuery + " AND [" + sControlID + "] BETWEEN " + FromValue + " AND " + ToValue;
                }
                else if (!String.IsNullOrEmpty(FromValue))
                {
                    sqlQuery = sqlQuery + " AND [" + sControlID + "] = " + FromValue;
                }
                else if (!String.IsNullOrEmpty(ToValue))
                {
                    sqlQuery = sqlQuery + " AND [" + sControlID + "] <= " + ToValue;
                }
            }
            else
                if (sControlType == "Text Box")
            {
                // A substring match on the trimmed text with quotes removed: "ab" becomes " AND F
                // LIKE '%ab%'".
                if (((TextBox)PlaceHolder1.FindControl("Search_" + sControlID)).Text.Trim() != "")
                    sqlQuery = sqlQuery + " AND " + sControlID + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + sControlID)).Text.Trim().Replace("'", "") + "%'";
            }
            else
                if (sControlType == "Combo Box")
            {
                // The visible text is compared, not the item value, so "--Select--" is what marks
                // an unfiltered combo.
                String SelectedText = ((DropDownList)PlaceHolder1.FindControl("Search_" + sControlID)).SelectedItem.Text;
                if (SelectedText != "--Select--")
                    sqlQuery = sqlQuery + " AND " + sControlID + " = '" + SelectedText.Replace("'", "''") + "'";
            }
            else
                    if (sControlType == "List Box")
            {
                // Convert.ToString turns a null SelectedItem into "", so an unselected list adds
                // no condition.
                String SelectedText = Convert.ToString(((ListBox)PlaceHolder1.FindControl("Search_" + sControlID)).SelectedItem);
                if (SelectedText != "" && SelectedText != "--Select--")
                    sqlQuery = sqlQuery + " AND " + sControlID + " = '" + SelectedText.Replace("'", "''") + "'";

            }
            else
                        if (sControlType == "Radio Button")
            {
                // Radio fields always have a selection from GetSearchFields, so this condition is
                // always added.
                sqlQuery = sqlQuery + " AND " + sControlID + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + sControlID)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else
                            if (sControlType == "Check Box")
            {
                // The bool is rendered as True or False, giving for example " AND F='False'" when
                // the box is unticked.
                sqlQuery = sqlQuery + " AND " + sControlID + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + sControlID)).Checked + "'";
            }
            else
                                if (sControlType == "Date Time Picker" && ((TextBox)PlaceHolder1.FindControl("Search_" + sControlID)).Text.Trim() != string.Empty)
            {
                sqlQuery = sqlQuery + " AND " + sControlID + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + sControlID)).Text.Trim().Replace("'", "")) + "'";
            }
        }

        // ViewState["Condition"] keeps only the AND conditions for btnStartCalling_Click; the full
        // query is built only when at least one condition exists.
        if (!string.IsNullOrEmpty(sqlQuery))
        {
            ViewState["Condition"] = sqlQuery;
            // Table names use the Pid number, so Pid 5 joins Process_5_Master, Branch_Master,
            // Campaign_5_Mapping and File_5_Master. Rows are limited to active files and to the
            // campaign ids in Session["lstCamapignId"], which is placed inside IN(...) as it
            // stands. btnStartCalling_Click depends on the text "SELECT Agent_Id," and on "WHERE"
            // appearing here.
            sqlQuery = "SELECT Agent_Id,Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No PhoneNo,"
                       + "Branch_Name BranchName,Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo"
                       + getAllowFilterFields() + ",Disposition,Convert(Varchar,Last_Call_Time) Last_Call_Time,"
                       + "Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],"
                       + "CASE WHEN Dialed=1 THEN 'Yes' ELSE 'No' END Dialed "
                       + "FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master  "
                       + "JOIN Branch_Master ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))
                       + "_Master.Branch_Id = Branch_Master.Branch_Id  "
                       + "JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping "
                       + "ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = Campaign_"
                       + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.Customer_Id  "
                       + "JOIN File_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master ON File_"
                       + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.File_Id = Campaign_"
                       + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id "
                       + "WHERE File_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.isActive = 1 AND "
                       + "Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.Campaign_Id IN("
                       + Session["lstCamapignId"].ToString() + ")" + sqlQuery + ascdsc;
        }
        return sqlQuery;
    }

    /// <summary>
    /// Turns the current filter into a dialing query and moves to Calltransfer.aspx; without any
    /// condition, it shows an error instead.
    /// </summary>
    protected void btnStartCalling_Click(object sender, EventArgs e)
    {
        string sqlQuery = getSQLQuery();
        if (!string.IsNullOrEmpty(sqlQuery))
        {
            #region
            // Every "WHERE" gains "Dialed=0 AND Call_Again_Time IS NULL AND", keeping only
            // undialed records with no scheduled callback. The leading "SELECT Agent_Id," becomes
            // a TOP 1 select that puts Master_Id and Phone_No first, so the query yields at most
            // one record.
            Session["ProgressiveCallingQuery"] = sqlQuery.Replace("WHERE", "WHERE Dialed=0 AND Call_Again_Time IS NULL AND")
                .Replace(("SELECT Agent_Id,"),
                ("SELECT TOP 1 Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id,Process_" +
                FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No,Agent_Id,"));
            // The stored condition has every single quote removed, so " AND Disposition = 'Busy'"
            // becomes " AND Disposition = Busy".
            Session["CallingQueryCondition"] = Convert.ToString(ViewState["Condition"]).Replace("'", "");
            // The table name is "FilteredTable" plus the agent name with spaces turned into
            // underscores, so the agent "A B" gives "FilteredTableA_B"; DropTable is asked to drop
            // it before the redirect.
            string strFilteredTable = "FilteredTable" + Session["Agent_Name"].ToString().Replace(" ", "_");
            FunctionClassObj.DropTable(strFilteredTable);
            // Response.Redirect with no second argument ends the current response, so nothing
            // after it runs.
            Response.Redirect("Calltransfer.aspx");
            #endregion
        }
        else
        {

            // The error container is made visible and the message is filled in directly, rather
            // than through DisplayError.
            ShowError.Visible = true;
            ErrorMessage.Text = "Please provide a filter condition!!";
        }
    }
}
