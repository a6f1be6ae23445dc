/*
 * Builds, saves and deletes the rows of a per-process sub-table that hangs off a master record,
 * and opens a popup URL filled from the page's current field values. getMasterSub checks that the
 * table Process_<pid>_Master_Sub exists, reads the field metadata from Process_MASTER_SUB and
 * hands it to WriteMasterSubControl. That method lays out one labelled input per metadata row,
 * plus a Save button, inside PlaceHolder_Master_Sub. Button1_Click later finds those inputs by
 * their Field_Name IDs and turns their values into an INSERT or UPDATE on the sub-table; it and
 * lnkBtnDelete_Click both refresh the list through BindmasterSub. ExecuteURL runs on its own path,
 * replacing @token@ placeholders with values from fixed page controls and from the dynamic
 * controls in PlaceHolder_Master and PlaceHolder_Log. The shared fields TextBox1, DropDownList1
 * and ListBox1 serve every method as scratch references, so after any call they simply point at
 * the last control touched.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;



public partial class ContactMaster : MyDataPage
{
    protected void ExecuteURL(string url)
    {
        // b records whether the current name was found in Process_Master, so the Process_Log
        // lookup runs only as a fallback.
        bool b = false;
        // s collects the remaining token names, each preceded by a space, so they can be split
        // apart afterwards.
        string s = string.Empty;
        string param = url;

        // i is the scan position; startcount and lastcount hold the positions on either side of
        // one token's name.
        int i = 0, startcount = 0, lastcount = 0;

        //For Process Id
        param = param.Replace("@Pid@", ddlProcess.SelectedValue);

        //For Branch Name  
        param = param.Replace("@Branch_Name@", SANBranch_Master.SelectedItem.Text.ToString());

        //For Phone No  
        param = param.Replace("@Phone_No@", Phone_No.Text.Replace("'", "").Trim());

        //For Master Id  
        param = param.Replace("@master_id@", Master_Id.Text.Replace("'", "").Trim());

        //FOR Disposition

        param = param.Replace("@Disposition@", ddlCallStatus.SelectedValue);

        //FOR Call Back Date

        param = param.Replace("@CallBackDate@", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);
        // Scans left to right for @...@ pairs. Example: for x?a=@City@&b=@Zone@ the first pass
        // finds @ at 4 and 9 and takes City, then resumes at 10. The second pass finds 13 and 18
        // and takes Zone, and s becomes " City Zone". The next search returns -1 and the loop
        // stops.
        while (param.Length > i)
        {
            startcount = param.IndexOf("@", i);
            if (startcount > 0)
            {
                // Stepping past the opening @ lets the next search find the closing one and lets
                // Substring start at the name's first character.
                startcount = startcount + 1;
                lastcount = param.IndexOf("@", startcount);
                if (lastcount > 0)
                {
                    s = s + " " + param.Substring(startcount, lastcount - startcount);
                }
            }
            // A missing opening or closing @ ends the scan. Otherwise the search resumes just
            // after the closing @, so that marker is never read as the opening of the next token.
            if (startcount == -1 || lastcount == -1)
            {
                break;
            }
            i = lastcount + 1;
        }
        // Splitting on spaces yields the names; the leading space gives an empty first entry,
        // which is looked up like the others.
        string[] st = s.Split(' ');
        for (i = 0; st.Length > i; i++)
        {
            b = false;
            // The name is quote-doubled inside the SQL literal. Only the first matching row
            // decides the control type, and the control is found by that row's Field_Name inside
            // PlaceHolder_Master.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + ddlProcess.SelectedValue + " AND Field_Name = '" + st[i].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0)
            {
                b = true;
                // Each of the five known control types replaces the token with the control's
                // value, or with an empty string when no control has that ID. A type outside these
                // five leaves the token in the URL. Text values are trimmed and their single
                // quotes doubled.
                if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                {
                    this.TextBox1 = (TextBox)(this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (this.TextBox1 != null)
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
                    else
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                {
                    this.TextBox1 = (TextBox)(this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (this.TextBox1 != null)
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
                    else
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                {
                    // Combo boxes contribute the selected item's display text rather than its
                    // value.
                    this.DropDownList1 = (DropDownList)(this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (this.DropDownList1 != null)
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", DropDownList1.SelectedItem.Text);
                    else
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                {
                    this.ListBox1 = (ListBox)(this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    // A list box with nothing selected contributes an empty string.
                    if (this.ListBox1 != null)
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", ListBox1.SelectedItem != null ? ListBox1.SelectedItem.Text : "");
                    else
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                {
                    this.TextBox1 = (TextBox)(this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (this.TextBox1 != null)
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
                    else
                        param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                }
            }
            // Names not defined for the master section are tried against the log section's
            // metadata and the controls in PlaceHolder_Log, with the same per-type rules as above.
            if (!b)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + ddlProcess.SelectedValue + " AND Field_Name = '" + st[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        this.TextBox1 = (TextBox)(this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (this.TextBox1 != null)
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        this.TextBox1 = (TextBox)(this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (this.TextBox1 != null)
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        this.DropDownList1 = (DropDownList)(this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (this.DropDownList1 != null)
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", DropDownList1.SelectedItem.Text);
                        else
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        this.ListBox1 = (ListBox)(this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (this.ListBox1 != null)
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", ListBox1.SelectedItem != null ? ListBox1.SelectedItem.Text : "");
                        else
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        this.TextBox1 = (TextBox)(this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (this.TextBox1 != null)
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            param = param.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
                    }
                }
            }
        }
        // The finished URL is JavaScript-string-encoded so quote characters in field values stay
        // inside the window.open string literal; the fixed key Script123 means one such block is
        // registered per response.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(param) + "','ScriptCustomUrl','height=400,width=500,resizable=yes')", true);
    }

    //Sub Disposition
    protected void ddlSubDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// Entry point for the sub-table section. When the process has no
    /// Process_&lt;pid&gt;_Master_Sub table, the SoftwareBackColor5 container is hidden with
    /// display:none and nothing is built. Otherwise the controls are built from the metadata and
    /// BindmasterSub runs afterwards; font_size and Column_In_Row pass straight through.
    /// </summary>
    public void getMasterSub(int font_size, int Column_In_Row)
    {
        if (!FunctionClassObj.IsTableExist("Process_" + lblProcessId.Text + "_Master_Sub"))
        {
            SoftwareBackColor5.Style.Add(HtmlTextWriterStyle.Display, "none");
            return;
        }
        // lblProcessId.Text goes unquoted into the query, so it must hold the numeric process id.
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_MASTER_SUB WHERE PID=" + lblProcessId.Text);
        WriteMasterSubControl(dt, font_size, Column_In_Row);
        BindmasterSub();
    }


    /// <summary>
    /// Lays out one input per metadata row in a grid Column_In_Row cells wide, each grid row being
    /// a caption row above a control row. Control IDs are the Field_Name values, which
    /// Button1_Click and ExecuteURL depend on when they call FindControl. Column_In_Row must be
    /// positive because it divides the row count.
    /// </summary>
    public void WriteMasterSubControl(DataTable paraDt, int font_size, int Column_In_Row)
    {
        TableRow row_label, row_control;
        TableCell cell;
        Table tbl = new Table();
        int fs_Size;
        bool b;
        fs_Size = font_size;
        // b is set here and never changed in this method, so every input is built editable and the
        // calendar extender is always added.
        b = true;
        // i indexes metadata rows but advances inside the cell loop, one step per cell, so the
        // grid pass consumes each row once. When it ends i equals the row count, and the outer
        // loop's own increment then stops it.
        for (int i = 0; paraDt.Rows.Count > i; i++)
        {
            // Number of grid rows, rounded up. Example: 5 fields with Column_In_Row 3 give 5/3 =
            // 1, plus 1 for the remainder, so 2 rows holding fields 0-2 and then 3-4.
            int TotalRow = paraDt.Rows.Count / Column_In_Row;
            if (paraDt.Rows.Count % Column_In_Row != 0)
                TotalRow++;

            int startFrom = 0;
            int endTo = 0;

            // endTo is the exclusive end of the current grid row's slice; fewer fields than
            // columns gives a single short row.
            if (paraDt.Rows.Count < Column_In_Row)
                endTo = paraDt.Rows.Count;
            else
                endTo = Column_In_Row;

            for (int rowNum = 0; rowNum < TotalRow; rowNum++)
            {
                row_control = new TableRow();

                row_label = new TableRow();

                // colomnNum only limits how many cells this row gets; the field data itself always
                // comes from row i.
                for (int colomnNum = startFrom; colomnNum < endTo; colomnNum++)
                {
                    cell = new TableCell();
                    String fieldDesc, fieldType, fieldNm, ControlType;
                    String fieldStatus, javaScr;
                    int Width, Lines, length;
                    bool Allow_Null;
                    String Combo_Value;
                    bool ByOthDb;
                    fieldDesc = paraDt.Rows[i]["Field_Description"].ToString();
                    fieldType = paraDt.Rows[i]["Field_Type"].ToString();
                    fieldNm = paraDt.Rows[i]["Field_Name"].ToString();
                    ControlType = paraDt.Rows[i]["Control_Type"].ToString();
                    fieldStatus = "Visible";
                    javaScr = paraDt.Rows[i]["Java_Script"].ToString();

                    // Width, Lines and Field_Length come through StringToInt; a Width of 0 leaves
                    // the browser's default width.
                    Width = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                    Lines = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                    length = FunctionClassObj.StringToInt(paraDt.Rows[i]["Field_Length"].ToString());
                    // Allow_Null and By_Other_DB must hold values Convert.ToBoolean accepts, such
                    // as True or False, or building the form throws.
                    Allow_Null = Convert.ToBoolean(paraDt.Rows[i]["Allow_Null"].ToString());
                    Combo_Value = paraDt.Rows[i]["Combo_Value"].ToString();
                    ByOthDb = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                    // Each field gets a bold caption with ID lblSAN plus the field name; required
                    // fields get a red asterisk appended as inline HTML.
                    LabelSAN = new System.Web.UI.WebControls.Label();
                    LabelSAN.ID = "lblSAN" + fieldNm;
                    LabelSAN.Text = fieldDesc;
                    LabelSAN.Font.Bold = true;
                    LabelSAN.Font.Size = font_size;
                    if (!Allow_Null) LabelSAN.Text = LabelSAN.Text + " <font color=red>*</font> ";
                    cell.Controls.Add(LabelSAN);
                    row_label.Cells.Add(cell);



                    if (ControlType == "Text Box")
                    {
                        cell = new TableCell();
                        cell.HorizontalAlign = HorizontalAlign.Left;
                        cell.VerticalAlign = VerticalAlign.Top;

                        TextBox1 = new TextBox();
                        TextBox1.ID = fieldNm;
                        TextBox1.CssClass = "text_for_textbox";
                        TextBox1.Style.Add("Position", "Static");
                        TextBox1.ValidationGroup = "savemaster";
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        if (b)
                            TextBox1.ReadOnly = false;
                        else
                            TextBox1.ReadOnly = true;
                        // MaxLength comes from Field_Length; in ASP.NET a MaxLength of 0 means no
                        // limit.
                        TextBox1.MaxLength = length;
                        TextBox1.Font.Size = fs_Size;

                        if (Width != 0)
                        {
                            TextBox1.Width = Width;
                        }

                        if ((Lines > 1) && (Lines != 2) && (Lines != 7))
                        {
                            TextBox1.TextMode = TextBoxMode.MultiLine;
                            TextBox1.Rows = Lines;
                        }

                        if (Lines == 2)
                        {
                            TextBox1.Attributes.Add("onchange", paraDt.Rows[i]["Java_Script"].ToString());
                        }
                        else if (Lines == 7)
                        {
                            // Autocomplete boxes call AutoComplete(this) on key press unless the
                            // metadata supplies its own script.
                            if (paraDt.Rows[i]["Java_Script"].ToString() == "")
                                TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                            else
                                TextBox1.Attributes.Add("onkeypress", paraDt.Rows[i]["Java_Script"].ToString());

                            // When Combo_Value contains #, the part before the first # is exposed
                            // to client script as the parentControl attribute.
                            if (Combo_Value.Contains("#"))
                            {
                                String[] sCombo_Value = Combo_Value.Split('#');
                                TextBox1.Attributes.Add("parentControl", sCombo_Value[0]);
                            }
                        }

                        cell.Controls.Add(TextBox1);
                        row_control.Cells.Add(cell);
                    }
                    else if (ControlType == "Combo Box")
                    {
                        cell = new TableCell();
                        cell.HorizontalAlign = HorizontalAlign.Left;
                        cell.VerticalAlign = VerticalAlign.Top;
                        String[] arrWhereCon;
                        // Matches @@name@@ tokens lazily, so two tokens in one string match
                        // separately; at least one character must sit between the markers.
                        string pattern = "@@.*?.@@";

                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = fieldNm;
                        DropDownList1.CssClass = "text_for_dropdown";
                        DropDownList1.ToolTip = "MASTER_SUB";
                        DropDownList1.Style.Add("Position", "Static");
                        // AppendDataBoundItems makes data binding add to the list's existing items
                        // instead of replacing them.
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        DropDownList1.ValidationGroup = "savemaster";
                        DropDownList1.BorderWidth = 1;
                        // new add for size 03/Aug/2017
                        if (Width != 0)
                            DropDownList1.Width = Width;
                        if (b)
                            DropDownList1.Enabled = true;
                        else
                            DropDownList1.Enabled = false;
                        DropDownList1.Font.Size = fs_Size;

                        if (Lines == 2)
                        {
                            DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                            DropDownList1.AutoPostBack = true;
                        }
                        if (Lines == 3)
                        {
                            DropDownList1.Attributes.Add("onchange", paraDt.Rows[i]["Java_Script"].ToString());
                        }
                        // With By_Other_DB set, Combo_Value is a data source for BindDropDown
                        // rather than a literal list, and its tokens are first filled from other
                        // controls on the page.
                        if (ByOthDb)
                        {
                            if (Combo_Value.Contains("@@"))
                            {
                                // Each @@ID@@ token is replaced by the quoted, quote-doubled text
                                // of the page control with that ID. That is the Text of a TextBox,
                                // or otherwise the selected item's text of a DropDownList.
                                // Example: @@City@@ with a City box holding Town's End becomes
                                // 'Town''s End'.
                                MatchCollection matches = Regex.Matches(Combo_Value, pattern);

                                foreach (Match match in matches)
                                {
                                    // If the control is missing, is of another type or has no
                                    // selected item, the exception is swallowed before Replace
                                    // runs, so that token stays in Combo_Value unchanged.
                                    try
                                    {
                                        String sWhereCon = match.Value.Replace("@@", "");
                                        var chk = Page.FindControl(sWhereCon).GetType();
                                        string str = chk.ToString();
                                        if (str == "System.Web.UI.WebControls.TextBox")
                                        {
                                            TextBox TextBox1;
                                            TextBox1 = (TextBox)Page.FindControl(sWhereCon);
                                            if (TextBox1 != null)
                                                Combo_Value = Combo_Value.Replace(match.Value, "'" + TextBox1.Text.Replace("'", "''") + "'");
                                        }
                                        else
                                        {
                                            DropDownList DropDownList1;
                                            DropDownList1 = (DropDownList)Page.FindControl(sWhereCon);
                                            Combo_Value = Combo_Value.Replace(match.Value, "'" + DropDownList1.SelectedItem.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            // With a #, only the text after the first # is used as the source, and
                            // its [Condition] marker is replaced by an N-prefixed literal built
                            // from ID.
                            if (Combo_Value.Contains("#"))
                            {
                                arrWhereCon = Combo_Value.Split('#');
                                string ID = "";
                                Combo_Value = arrWhereCon[1].Replace("[Condition]", "N'" + ID + "'");
                            }
                            // DropDownList1 is passed by ref, so the list added to the cell below
                            // is whatever it refers to after BindDropDown returns.
                            this.BindDropDown(ref DropDownList1, Combo_Value);
                        }
                        else
                        {
                            string[] arrCombo_Value;

                            // Otherwise Combo_Value is a comma-separated list of literal choices,
                            // each trimmed and used as both text and value. Example: "Yes, No"
                            // gives --Select--, Yes, No.
                            arrCombo_Value = Combo_Value.Split(',');
                            // The --Select-- entry gets an empty value so a
                            // RequiredFieldValidator, whose default initial value is empty, treats
                            // it as no choice.
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string combo in arrCombo_Value)
                            {
                                DropDownList1.Items.Add(combo.Trim());
                            }
                        }

                        cell.Controls.Add(DropDownList1);
                        row_control.Cells.Add(cell);
                    }
                    else if (ControlType == "Date Time Picker")
                    {
                        cell = new TableCell();
                        cell.HorizontalAlign = HorizontalAlign.Left;
                        cell.VerticalAlign = VerticalAlign.Top;
                        String hh, mm;
                        TextBox1 = new TextBox();
                        TextBox1.ID = fieldNm;
                        TextBox1.Style.Add("Position", "Static");
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        if (b)
                            TextBox1.ReadOnly = false;
                        else
                            TextBox1.ReadOnly = true;
                        TextBox1.ValidationGroup = "savemaster";
                        // Date Time fields get an 80-pixel text box plus hour and minute lists;
                        // plain date fields get the text box alone.
                        if (fieldType == "Date Time")
                            TextBox1.Width = 80;
                        if (Lines == 2)
                        {
                            TextBox1.Attributes.Add("onchange", paraDt.Rows[i]["Java_Script"].ToString());
                        }
                        TextBox1.Font.Size = fs_Size;
                        // hh and mm are the initial selection handed to SelectValue for the hour
                        // and minute lists, 00 for both.
                        hh = "00";
                        mm = "00";
                        cell.Controls.Add(TextBox1);
                        if (fieldType == "Date Time")
                        {
                            //hua time ke frist DropDownList bnda hra to liya fn var ka name DropDownList
                            DropDownList1 = new DropDownList();
                            // The HH_ and MM_ ID prefixes are how Button1_Click finds a field's
                            // time parts.
                            DropDownList1.ID = "HH_" + fieldNm;
                            DropDownList1.ToolTip = "MASTER_SUB";
                            DropDownList1.Style.Add("Position", "Static");
                            DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = b;
                            DropDownList1.Font.Size = fs_Size;
                            // Hours run 00 to 23 and minutes 00 to 59, zero-padded to two digits,
                            // so a saved time takes the form HH:mm.
                            for (int j = 0; j < 24; j++)
                            {
                                if (j < 10)
                                    DropDownList1.Items.Add("0" + j.ToString());
                                else
                                    DropDownList1.Items.Add(j.ToString());
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, hh);
                            cell.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "MM_" + fieldNm;
                            DropDownList1.ToolTip = "MASTER_SUB";
                            DropDownList1.Style.Add("Position", "Static");
                            DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = b;
                            DropDownList1.Font.Size = fs_Size;
                            for (int j = 0; j < 60; j++)
                            {
                                if (j < 10)
                                    DropDownList1.Items.Add("0" + j.ToString());
                                else
                                    DropDownList1.Items.Add(j.ToString());
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, mm);
                            cell.Controls.Add(DropDownList1);
                        }

                        // The calendar writes dates as dd/MM/yyyy, the form Button1_Click splits
                        // on '/' before saving. It goes into UpdatePanel1's content rather than
                        // the cell and finds its text box through TargetControlID, which is set to
                        // the field name.
                        if (b)
                        {
                            AjaxControlToolkit.CalendarExtender Calender = new AjaxControlToolkit.CalendarExtender();
                            Calender.ID = "Calender_" + fieldNm;
                            Calender.Enabled = true;
                            Calender.Format = "dd/MM/yyyy";
                            Calender.TargetControlID = fieldNm;
                            this.UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender);
                        }
                        row_control.Cells.Add(cell);

                    }


                    // Required fields get a validator and an AJAX callout in group savemaster.
                    // Because the Save button shares that group, client-side validation stops it
                    // from submitting while any of them is empty.
                    if (!Allow_Null)
                    {
                        RequiredFieldValidator rfv = new RequiredFieldValidator();
                        rfv.ID = "rfv_" + fieldNm;
                        rfv.ControlToValidate = fieldNm;
                        rfv.ErrorMessage = fieldDesc + " required !";
                        rfv.Style.Add("color", "red");
                        rfv.Text = "*";
                        rfv.ValidationGroup = "savemaster";
                        rfv.SetFocusOnError = true;
                        AjaxControlToolkit.ValidatorCalloutExtender Vce = new AjaxControlToolkit.ValidatorCalloutExtender();

                        Vce.ID = "vce_" + fieldNm;
                        // The callout targets the validator by ID. Field names therefore must be
                        // unique within a process's metadata, since they become control, validator
                        // and callout IDs.
                        Vce.TargetControlID = "rfv_" + fieldNm;

                        cell.Controls.Add(rfv);
                        cell.Controls.Add(Vce);
                        row_control.Cells.Add(cell);

                        row_control.Controls.Add(cell);
                    }

                    // After the last field's cell, a Save button is appended to the same control
                    // row. Its Click handler is attached here, so the button must be rebuilt with
                    // this ID on the postback for Button1_Click to run.
                    if (paraDt.Rows.Count == (i + 1))
                    {
                        cell = new TableCell();
                        Button1 = new Button();
                        Button1.Text = "Save";
                        Button1.ID = "btnsaveSubmaster";
                        Button1.ValidationGroup = "savemaster";
                        Button1.EnableTheming = false;
                        Button1.CssClass = "btn btn-success btn - xs";
                        Button1.Click += new EventHandler(this.Button1_Click);
                        cell.Controls.Add(Button1);
                        row_control.Cells.Add(cell);

                        row_control.Controls.Add(cell);

                    }
                    i++;
                }
                // The caption row is added before the control row, so captions sit directly above
                // their inputs.
                tbl.Rows.Add(row_label);
                tbl.Rows.Add(row_control);


                // Slides the slice forward by Column_In_Row, capping endTo at the row count.
                // Continuing the 5-field example, the second row gets startFrom 3 and endTo 5.
                startFrom = startFrom + Column_In_Row;
                if ((endTo + Column_In_Row) <= paraDt.Rows.Count)
                    endTo = endTo + Column_In_Row;
                else
                    endTo = paraDt.Rows.Count;
            }


        }
        // The whole grid goes into PlaceHolder_Master_Sub, the container Button1_Click searches.
        this.PlaceHolder_Master_Sub.Controls.Add(tbl);

    }


    /// <summary>
    /// Saves the sub-table form, which needs a phone number and a saved master id first. The
    /// metadata is then re-read and each field's control value is folded into three comma-led
    /// fragments: a column list and a value list for INSERT, and a SET list for UPDATE. A positive
    /// lblSubMasterId selects UPDATE of that row, anything else selects INSERT, and the list is
    /// rebound at the end.
    /// </summary>
    private void Button1_Click(object sender, System.EventArgs e)
    {

        if (Phone_No.Text == "")
        {
            base.DisplayMessage("Please enter phone no");
            return;
        }

        if (Master_Id.Text.Trim() == "")
        {
            base.DisplayMessage("Please save master record first");
            return;
        }


        //--------master sub---------
        DataTable dtMasterSub = FunctionClassObj.GetData("SELECT * FROM Process_MASTER_SUB WHERE PID=" + lblProcessId.Text);

        string strMasterSubField = "";
        string strMasterSubValue = "";
        string strMasterSubUpdate = "";
        for (int i = 0; i < dtMasterSub.Rows.Count; i++)
        {
            string fieldNm = dtMasterSub.Rows[i]["Field_Name"].ToString();
            string fieldType = dtMasterSub.Rows[i]["Field_Type"].ToString();
            string fieldstatus = dtMasterSub.Rows[i]["Control_Type"].ToString();
            // Each fragment starts with a comma so it can follow master_id and Agent_name
            // directly. Example: two fields give ",[A],[B]" and ",'x',NULL".
            strMasterSubField = strMasterSubField + ",[" + fieldNm + "]";

            // The comma is added before the type is examined. Each of the three branches below
            // then appends one value, NULL when the control or a usable value is missing, which
            // keeps the value list aligned with the column list.
            strMasterSubValue = strMasterSubValue + ",";

            if (fieldstatus == "Text Box")
            {
                this.TextBox1 = (TextBox)(this.PlaceHolder_Master_Sub.FindControl(fieldNm));
                if (this.TextBox1 != null)
                {
                    // For Text Box fields, Field_Type picks the literal form. Varchar, EMail and
                    // Text become quoted text with single quotes removed, nvarchar gets an N
                    // prefix and Phone No goes through StringToPhoneNo. Decimal is inserted bare
                    // only when IsDecimal accepts it, and any other type inserts NULL.
                    if (fieldType == "Varchar" || fieldType == "EMail" || fieldType == "Text")
                        strMasterSubValue = strMasterSubValue + "'" + TextBox1.Text.Replace("'", "") + "'";
                    else if (fieldType.ToLower() == "nvarchar")
                        strMasterSubValue = strMasterSubValue + "N'" + TextBox1.Text.Replace("'", "") + "'";
                    else if (fieldType == "Phone No")
                        strMasterSubValue = strMasterSubValue + "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                    else if ((fieldType == "Decimal") && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        strMasterSubValue = strMasterSubValue + TextBox1.Text.Replace("'", "");
                    else
                        strMasterSubValue = strMasterSubValue + "NULL";
                    // The UPDATE form is simpler: a Decimal that IsDecimal rejects becomes NULL,
                    // and every other type is written as quoted text with single quotes removed.
                    strMasterSubUpdate = strMasterSubUpdate + ",[" + fieldNm + "]=" + ((fieldType == "Decimal" && !FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", ""))) ? "NULL" : "'" + TextBox1.Text.Replace("'", "") + "'");

                    // Inputs are cleared after reading so the form is empty for the next entry.
                    this.TextBox1.Text = "";

                }
                else
                    strMasterSubValue = strMasterSubValue + "NULL";

            }
            else if (fieldstatus == "Combo Box")
            {
                this.DropDownList1 = (DropDownList)(this.PlaceHolder_Master_Sub.FindControl(fieldNm));

                if (this.DropDownList1 != null)
                {

                    // Combo values use SelectedValue with quotes doubled, so the --Select-- entry
                    // saves an empty string rather than NULL.
                    if (fieldType.ToLower() == "nvarchar")
                        strMasterSubValue = strMasterSubValue + "N'" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
                    else
                        strMasterSubValue = strMasterSubValue + "'" + DropDownList1.SelectedValue.Replace("'", "''") + "'";

                    strMasterSubUpdate = strMasterSubUpdate + ",[" + fieldNm + "]='" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
                    // Clearing the selection returns the list to its first item.
                    this.DropDownList1.SelectedIndex = -1;

                }
                else
                    strMasterSubValue = strMasterSubValue + "NULL";
            }
            else if (fieldstatus == "Date Time Picker")
            {
                this.TextBox1 = (TextBox)(this.PlaceHolder_Master_Sub.FindControl(fieldNm));

                if (this.TextBox1 != null)
                {
                    // Empty, malformed or invalid dates insert NULL and add nothing to the SET
                    // list, so an UPDATE leaves that column as it was.
                    if (TextBox1.Text.Trim() != "")
                    {

                        string[] columns = TextBox1.Text.Split('/');
                        string strdate;
                        if (columns.GetLength(0) == 3)
                        {
                            // The dd/MM/yyyy text from the calendar is rearranged to MM/dd/yyyy;
                            // IsDate checks the original text, not the rearranged one.
                            strdate = (columns[1] + "/" + columns[0] + "/" + columns[2]).Replace("'", "''");
                            if (FunctionClassObj.IsDate(TextBox1.Text))
                            {
                                if (fieldType == "Date Time")
                                {
                                    string hh = "00";
                                    string mm = "00";

                                    // For Date Time fields the hour and minute lists are read,
                                    // with 00 kept when a list is not found, and then reset to
                                    // their first entry. The stored value looks like MM/dd/yyyy
                                    // HH:mm.
                                    this.DropDownList1 = (DropDownList)(this.PlaceHolder_Master_Sub.FindControl("HH_" + fieldNm));

                                    if (this.DropDownList1 != null)
                                    {
                                        hh = DropDownList1.SelectedValue;
                                        DropDownList1.SelectedIndex = 0;

                                    }

                                    DropDownList1 = (DropDownList)(this.PlaceHolder_Master_Sub.FindControl("MM_" + fieldNm));

                                    if (this.DropDownList1 != null)
                                    {
                                        mm = DropDownList1.SelectedValue;
                                        DropDownList1.SelectedIndex = 0;

                                    }

                                    hh = hh.Replace("'", "''");
                                    mm = mm.Replace("'", "''");
                                    strMasterSubValue = strMasterSubValue + "'" + strdate + " " + hh + ":" + mm + "'";
                                    strMasterSubUpdate = strMasterSubUpdate + ",[" + fieldNm + "]='" + strdate + " " + hh + ":" + mm + "'";
                                }
                                else
                                {
                                    strMasterSubValue = strMasterSubValue + "'" + strdate + "'";

                                    strMasterSubUpdate = strMasterSubUpdate + ",[" + fieldNm + "]='" + strdate + "'";
                                }

                            }
                            else
                                strMasterSubValue = strMasterSubValue + "NULL";

                        }
                        else
                            strMasterSubValue = strMasterSubValue + "NULL";

                        this.TextBox1.Text = "";
                    }
                    else
                        strMasterSubValue = strMasterSubValue + "NULL";

                }
                else
                    strMasterSubValue = strMasterSubValue + "NULL";


            }
        }

        // lblSubMasterId holds the id of the row being edited; clearing it after the UPDATE makes
        // the next save an insert.
        if (FunctionClassObj.StringToInt(lblSubMasterId.Text) > 0)
        {
            // Master_Id goes through long.Parse, which throws if it is not numeric; the SET list's
            // leading comma follows the Master_Id assignment.
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblProcessId.Text + "_master_Sub SET Master_Id=" + long.Parse(Master_Id.Text.Trim()) + strMasterSubUpdate + " WHERE SUB_master_Id=" + FunctionClassObj.StringToInt(lblSubMasterId.Text));
            lblSubMasterId.Text = "";
        }

        else
        {
            //Insert Data
            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + lblProcessId.Text + "_master_Sub (master_id,Agent_name " + strMasterSubField + ") values(" + long.Parse(Master_Id.Text.Trim()) + ",'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'" + strMasterSubValue + ")");

        }

        // Rebinds so the saved row appears in the list.
        BindmasterSub();
    }


    /// <summary>
    /// Deletes the sub-table row whose id is carried in the clicked LinkButton's ToolTip, then
    /// rebinds the list. The ToolTip must hold a numeric Sub_Master_Id because it goes into the SQL
    /// unquoted.
    /// </summary>
    protected void lnkBtnDelete_Click(object sender, EventArgs e)
    {
        LinkButton lnkBtnDelete = (LinkButton)sender;
        FunctionClassObj.ExecuteCommand("DELETE FROM Process_" + lblProcessId.Text + "_master_Sub WHERE Sub_Master_Id=" + lnkBtnDelete.ToolTip);
        BindmasterSub();
    }

}
