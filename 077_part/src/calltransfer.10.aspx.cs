/*
 * Code-behind members for the call transfer page do three jobs: they build a recording file name
 * from process settings and lead fields, they answer page-method calls for an agent's week off,
 * autocomplete values, duplicate phone counts and the recording file name, and they render the
 * sub-master data-entry form. The form is driven by rows of Process_MASTER_SUB. getMasterSub
 * checks that the per-process sub table exists, WriteMasterSubControl turns each definition row
 * into labelled controls laid out Column_In_Row to a form row, and BindmasterSub is called after
 * them. Autocomplete text boxes built here carry a parentControl attribute and call AutoComplete,
 * and GetAutoCompleteList reads the same Combo_Value template, split on '#', to run the lookup
 * query. Several methods read the process id and extension from session state, and the form reuses
 * page-level control fields for each control it creates.
 */
using Microsoft.SqlServer.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Builds the wave file name in lblUniqueId from the lead's SAN_Unique_Id and, per flags in the
    /// first dtProcess row, the agent, process and campaign names, then each non-empty master field
    /// marked Add_In_Wave_File for the session pid. Example: id "123", process "Sales Team",
    /// campaign "Q Camp", process and campaign flags set, agent flag off, gives
    /// "123-Sales-Team-Q-Camp". dtProcess and the master row for Master_Id must exist, since row 0
    /// of each is read directly.
    /// </summary>
    public void GetFileName()
    {
        // Cleared first because every later step appends to the label.
        lblUniqueId.Text = "";

        lblCampaignName.Text = dtProcess.Rows[0]["Campaign_Name"].ToString();

        // Loads the single master row for the current lead from the per-process table
        // Process_<id>_Master; quotes in Master_Id are doubled for the SQL literal.
        sqlString = "SELECT TOP 1 * FROM Process_" + this.lblprocessid.Text.ToString() + "_Master WITH (NOLOCK) WHERE Master_Id = '" + this.Master_Id.Text.ToString().Replace("'", "''") + "'";
        dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);

        if (dtProcessMaster_Act.Rows[0]["SAN_Unique_Id"].ToString() != "")
        {
            lblUniqueId.Text = dtProcessMaster_Act.Rows[0]["SAN_Unique_Id"].ToString();
        }

        if (dtProcess.Rows.Count > 0)
        {
            if (Convert.ToBoolean(dtProcess.Rows[0]["WaveFile_With_AgentName"]))
            {
                // The agent name is appended with no "-" separator, unlike the parts below, and
                // its spaces become hyphens.
                lblUniqueId.Text += lblagentName.Text.Replace(" ", "-");
            }

            if (Convert.ToBoolean(dtProcess.Rows[0]["WaveFile_With_ProcessName"]))
            {
                // The separator is added only when something already precedes it, so the name
                // never starts with "-".
                if (lblUniqueId.Text != "")
                {
                    lblUniqueId.Text += "-" + lblProcessName.Text.Replace(" ", "-");
                }
                else
                {
                    lblUniqueId.Text += lblProcessName.Text.Replace(" ", "-");
                }
            }

            if (Convert.ToBoolean(dtProcess.Rows[0]["WaveFile_With_CampaignName"]))
            {
                if (lblUniqueId.Text != "")
                {
                    lblUniqueId.Text += "-" + lblCampaignName.Text.Replace(" ", "-");
                }
                else
                {
                    lblUniqueId.Text += lblCampaignName.Text.Replace(" ", "-");
                }
            }
        }
        // Lists the lead columns configured to appear in the wave file name; each Field_Name is
        // then used as a column of the master row loaded above, so it must name a column of that
        // table.
        DataTable dtLeadName = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WITH(NOLOCK) WHERE Add_In_Wave_File=1 AND PID=" + Session["pid"]);

        for (int i = 0; i < dtLeadName.Rows.Count; i++)
        {
            // Empty values are skipped so they add no stray separators.
            if (dtProcessMaster_Act.Rows[0][dtLeadName.Rows[i]["Field_Name"].ToString()].ToString() != "")
            {
                if (lblUniqueId.Text != "")
                {
                    lblUniqueId.Text += "-" + dtProcessMaster_Act.Rows[0][dtLeadName.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                }
                else
                {
                    // When a field value is the first part, it is used as stored, without the
                    // space-to-hyphen replacement applied in the branch above.
                    lblUniqueId.Text += dtProcessMaster_Act.Rows[0][dtLeadName.Rows[i]["Field_Name"].ToString()].ToString();
                }
            }
        }
        lblUniqueId.Text = lblUniqueId.Text == null ? "" : lblUniqueId.Text;
    }

    /// <summary>
    /// After the sub-disposition postback, queues a call to ShowHide() to run in the browser once
    /// the response loads; the key "subdisp" keeps the block from being registered twice for this
    /// page type.
    /// </summary>
    protected void ddlSubDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "subdisp", "ShowHide();", true);
    }

    /// <summary>
    /// Page method callable from client script; returns the WeekOff value stored for the agent,
    /// matched on the trimmed name with its quotes doubled.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetWeekOff(string sAgentName)
    {
        FunciotnClass objCore = new FunciotnClass();

        string val = objCore.ExecuteScalarString("select WeekOff from Admin_Agent_Master WITH(NOLOCK) where Agent_Name='" + sAgentName.Trim().Replace("'", "''") + "'");
        return val;
    }

    /// <summary>
    /// Returns autocomplete suggestions for a field by turning its Combo_Value template into a
    /// query. "[Condition]" receives the typed text with its quotes stripped. For input of three
    /// characters or fewer, "%[Condition]" is replaced as a whole, which drops the leading
    /// wildcard. So "LIKE '%[Condition]%'" with "ab" gives "LIKE 'ab%'", while "abcd" gives "LIKE
    /// '%abcd%'". An empty template yields an empty list.
    /// </summary>
    [System.Web.Services.WebMethod]    //Bind Autocomplete
    public static List<string> GetAutoCompleteList(string ControlName, string ControlVal, string ParentVal)
    {
        FunciotnClass objCore = new FunciotnClass();

        List<string> list = new List<string>();
        DataTable dt = new DataTable();
        // Session "PID" must be set; calling ToString on a missing entry throws.
        string sPid = HttpContext.Current.Session["PID"].ToString();
        string sControlName = (ControlName ?? "").Replace("'", "''");
        // The two selects are combined with UNION ALL so the template is found whether the field
        // is defined in Process_master or in Process_Log.
        string ComboVal = objCore.ExecuteScalarString("SELECT Combo_Value FROM Process_master WITH(NOLOCK) WHERE Field_Name='" + sControlName + "' AND pid=" + sPid + " UNION ALL SELECT Combo_Value FROM Process_Log WITH(NOLOCK) WHERE Field_Name='" + sControlName + "' AND pid=" + sPid);

        if (ComboVal != "")
        {
            // ControlVal must not be null; its length decides which placeholder form is replaced.
            if (ControlVal.Length <= 3)
            {
                if (ComboVal.Contains("%[Condition]"))
                {
                    ComboVal = ComboVal.Replace("%[Condition]", ControlVal.Replace("'", ""));
                }
                else
                {
                    ComboVal = ComboVal.Replace("[Condition]", ControlVal.Replace("'", ""));
                }
            }
            else
            {
                ComboVal = ComboVal.Replace("[Condition]", ControlVal.Replace("'", ""));
            }

            // A '#' separates the parent control name from the query, matching the parentControl
            // attribute set in WriteMasterSubControl, and only the second '#'-separated segment is
            // run. Example: "State#SELECT City FROM c WHERE State='[ParentControl]'" with
            // ParentVal "Goa" runs "SELECT City FROM c WHERE State='Goa'".
            if (ComboVal.Contains("#"))
            {
                if (ComboVal.Contains("[ParentControl]"))
                {
                    // Quotes in ParentVal are doubled, while quotes in ControlVal above are
                    // removed.
                    ComboVal = ComboVal.Replace("[ParentControl]", (ParentVal ?? "").Replace("'", "''"));
                }
                string[] ComboValdt = ComboVal.Split('#');
                ComboVal = ComboValdt[1];
            }

            // Only the first column of each result row becomes a suggestion.
            dt = objCore.GetData(ComboVal);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(dt.Rows[i][0].ToString());
            }
        }

        return list;
    }

    /// <summary>
    /// Counts master rows in the session process's table whose Phone_No equals the trimmed number,
    /// and returns the count as a string such as "0" or "2".
    /// </summary>
    [System.Web.Services.WebMethod]    //Check Duplicate
    public static string CheckDuplicatePhoneNo(string PhoneNo)
    {
        FunciotnClass objCore = new FunciotnClass();

        string val = objCore.ExecuteScalar("select Count(Master_Id) from Process_" + HttpContext.Current.Session["Pid"] + "_master WITH(NOLOCK) where Phone_No='" + PhoneNo.Trim().Replace("'", "''") + "'").ToString();
        return val;
    }

    /// <summary>
    /// Returns an HTML fragment naming the recording file set on the session user's extension. The
    /// CASE has no ELSE, so an empty or NULL rec_file_name yields SQL NULL instead of the fragment.
    /// Session "Extention_No" must be set.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetRecFileName(string PhoneNo)
    {
        FunciotnClass objCore = new FunciotnClass();

        string val = objCore.ExecuteScalarString("select CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END from Admin_Extention_Master WITH(NOLOCK) where Extention_No='" + HttpContext.Current.Session["Extention_No"].ToString() + "'");
        return val;
    }

    /// <summary>
    /// Every row the grid creates passes through here and loses its fourth cell (index 3), so each
    /// such row must have at least four cells.
    /// </summary>
    protected void gvLogTable_RowCreated(object sender, GridViewRowEventArgs e)
    {
        e.Row.Cells[3].Visible = false;
    }

    /// <summary>
    /// Builds the sub-master form only when Process_&lt;PID&gt;_Master_Sub exists; otherwise the
    /// SoftwareBackColor5 section is hidden with display:none. Field definitions come from
    /// Process_MASTER_SUB for the session PID, and BindmasterSub runs after the controls have been
    /// added.
    /// </summary>
    public void getMasterSub(int font_size, int Column_In_Row)
    {
        if (FunctionClassObj.IsTableExist("Process_" + Session["PID"].ToString() + "_Master_Sub"))
        {
            DataTable PidAppendDt = FunctionClassObj.GetData("SELECT * FROM Process_MASTER_SUB WITH(NOLOCK) WHERE PID=" + Session["PID"].ToString());
            WriteMasterSubControl(PidAppendDt, font_size, Column_In_Row);
            BindmasterSub();
        }
        else
        {
            SoftwareBackColor5.Style.Add("display", "none");
        }
    }

    /// <summary>
    /// Builds the sub-master form from field definition rows. Each row gives one labelled control,
    /// the controls are grouped into "form-row" divs of Column_In_Row fields, a Save button follows
    /// the last field, and everything goes into PlaceHolder_Master_Sub. Column_In_Row must be
    /// positive because it divides the row count. The controls are dynamic, so the handlers wired
    /// here fire on a postback only if the same controls with the same IDs are built again in that
    /// request.
    /// </summary>
    public void WriteMasterSubControl(DataTable paraDt, int font_size, int Column_In_Row)
    {
        if (paraDt.Rows.Count > 0)
        {
            HtmlGenericControl col;
            HtmlGenericControl FieldControl;
            HtmlGenericControl FinalItem = new HtmlGenericControl();
            int sFont = font_size;

            bool o_Enable = true;

            // The inner loops advance i themselves, once per field, so a single pass of this loop
            // lays out every field; this loop's own i++ then moves i past the count and the loop
            // ends.
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                // Number of form rows, rounded up: 5 fields with 2 columns gives 5 / 2 = 2, then 3
                // for the remainder.
                int row = paraDt.Rows.Count / Column_In_Row;

                if ((paraDt.Rows.Count % Column_In_Row) != 0)
                {
                    row++;
                }

                // [intLoopStart, intLoopEnd) is the slice of fields for the current form row; the
                // first slice is capped at the field count.
                Int32 intLoopStart = 0;//Start Row Numbering.
                Int32 intLoopEnd = 0;//End Row Numbering.

                if (paraDt.Rows.Count < Column_In_Row)
                {
                    intLoopEnd = paraDt.Rows.Count;//When Row Count is smaller then Column In Row value
                }
                else
                {
                    intLoopEnd = Column_In_Row;//When Row Count is greater then Column In Row value
                }


                // Trace for 5 fields and 2 columns: the slices are [0,2) and [2,4), then the end
                // is clamped to 5, giving [4,5).
                for (int x = 0; x < row; x++)
                {
                    FieldControl = new HtmlGenericControl("div");
                    FieldControl.Attributes.Add("class", "form-row mb-2");

                    for (int r = intLoopStart; r < intLoopEnd; r++)
                    {
                        // Stand-alone container that is replaced by each branch creating its own
                        // div; the required validator and Save button below attach to whatever col
                        // holds after the branches.
                        col = new HtmlGenericControl();

                        string controlLabel = paraDt.Rows[i]["Field_Description"].ToString();
                        string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                        string Field_Name = paraDt.Rows[i]["Field_Name"].ToString();
                        string Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                        string JavaScript = paraDt.Rows[i]["Java_Script"].ToString();
                        int intControlWidth = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                        int intControlLines = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                        int intFieldLength = FunctionClassObj.StringToInt(paraDt.Rows[i]["Field_Length"].ToString());
                        // Allow_Null must hold text that Convert.ToBoolean accepts, such as "True"
                        // or "False"; any other text throws FormatException.
                        bool blnAllowNull = Convert.ToBoolean(paraDt.Rows[i]["Allow_Null"].ToString());
                        string ComboValue = paraDt.Rows[i]["Combo_Value"].ToString(); ;
                        bool ByOtherDb = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                        // Each field gets a label with ID lblSAN<Field_Name>.
                        LabelSAN = new HtmlGenericControl("label");                           //New.
                        LabelSAN.ID = "lblSAN" + Field_Name;
                        LabelSAN.InnerHtml = controlLabel;
                        // Non-nullable fields get a red asterisk, which also lengthens the
                        // InnerHtml passed to getCssForControlDiv as the label length.
                        if (blnAllowNull == false)
                        {
                            LabelSAN.InnerHtml += " <font color=red>*</font> ";
                        }

                        // Phone No fields are excluded here and built by the separate Phone No
                        // branch below.
                        if (Control_Type == "Text Box" && Field_Type != "Phone No") //TextBox
                        {
                            col = new HtmlGenericControl("div");
                            col.Attributes.Add("class", getCssForControlDiv(intControlWidth, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));

                            TextBox1 = new TextBox();
                            // The control ID is the field name, which the validator below targets
                            // and which @@name@@ tokens in other fields' queries look up.
                            TextBox1.ID = Field_Name;
                            if (intControlLines > 1)
                            {
                                TextBox1.CssClass = GetControlCss("TextArea");
                            }
                            else
                            {
                                TextBox1.CssClass = GetControlCss("TextBox");
                            }
                            TextBox1.Enabled = o_Enable;
                            TextBox1.MaxLength = intFieldLength;
                            TextBox1.Font.Size = sFont;

                            if (intControlWidth != 0)
                            {
                                TextBox1.Width = intControlWidth;
                            }
                            // Control_Lines values 2 and 7 act as behaviour codes, not heights, so
                            // they never make a multi-line box; other values above 1 (3, 4, …)
                            // give a textarea with that many rows.
                            if (intControlLines > 1 && intControlLines != 2 && intControlLines != 7)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = intControlLines;
                            }
                            // Code 2 runs the field's Java_Script when the value changes.
                            if (intControlLines == 2)                                             //Toggle's the Text box control according to value
                            {
                                TextBox1.Attributes.Add("onchange", paraDt.Rows[i]["Java_Script"].ToString());
                            }
                            else if (intControlLines == 7)                                             //Toggle's the Text box control according to value
                            {
                                // Code 7 makes an autocomplete box: the default AutoComplete(this)
                                // handler is used unless the field supplies its own script.
                                if (paraDt.Rows[i]["Java_Script"].ToString() == "")
                                {
                                    TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                                }
                                else
                                {
                                    TextBox1.Attributes.Add("onkeypress", paraDt.Rows[i]["Java_Script"].ToString());
                                }

                                // The text before '#' names the parent control, matching the split
                                // in GetAutoCompleteList, which runs the text after it.
                                if (ComboValue.Contains("#"))
                                {
                                    string[] ComboValColPar = ComboValue.Split('#');
                                    TextBox1.Attributes.Add("parentControl", ComboValColPar[0]);
                                }
                            }
                            col.Controls.Add(LabelSAN);
                            col.Controls.Add(TextBox1);

                            FieldControl.Controls.Add(col);
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            col = new HtmlGenericControl("div");
                            col.Attributes.Add("class", getCssForControlDiv(intControlWidth, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));

                            DropDownList1 = new DropDownList();
                            DropDownList1.CssClass = GetControlCss(Control_Type);
                            DropDownList1.ID = Field_Name;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.ToolTip = "MASTER_SUB";
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.AppendDataBoundItems = true;
                            DropDownList1.ValidationGroup = "savemaster";

                            if (intControlWidth != 0)
                            {                               
                                DropDownList1.Width = intControlWidth;
                            }
                            DropDownList1.Enabled = o_Enable;
                            DropDownList1.Font.Size = sFont;

                            // Code 2 posts back on change to DropDownList1_SelectedIndexChanged;
                            // code 3 instead runs the field's Java_Script on the client.
                            if (intControlLines == 2)                                             //Toggle's the Text box control according to value
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }
                            if (intControlLines == 3)                                             //Toggle's the Text box control according to value
                            {
                                DropDownList1.Attributes.Add("onchange", paraDt.Rows[i]["Java_Script"].ToString());
                            }

                            // With By_Other_DB set, Combo_Value holds a query rather than a
                            // comma-separated list.
                            if (ByOtherDb)
                            {
                                #region IF Combo Value use [] parameter ....complicated
                                // Tokens of the form @@ControlId@@ are replaced by the quoted
                                // current value of that page control. Example: "... WHERE
                                // City=@@City@@" with TextBox City holding "Pune" becomes "...
                                // WHERE City='Pune'". A dropdown supplies its selected item's text
                                // instead. The lazy pattern needs at least one character between
                                // the markers and stops at the nearest closing @@.
                                if (ComboValue.Contains("@@"))
                                {
                                    string ExpressionControl = "@@.*?.@@";

                                    System.Text.RegularExpressions.MatchCollection parColumn = System.Text.RegularExpressions.Regex.Matches(ComboValue, ExpressionControl);

                                    foreach (System.Text.RegularExpressions.Match columnNames in parColumn)
                                    {
                                        // A token whose control is missing or has no selected item
                                        // throws here, and the empty catch leaves that token
                                        // unreplaced.
                                        try
                                        {
                                            string parColumnWotSpl = (columnNames.Value).Replace("@@", "");
                                            string PageControlType = Page.FindControl(parColumnWotSpl).GetType().ToString();

                                            if (PageControlType == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox tb = (TextBox)Page.FindControl(parColumnWotSpl);
                                                if (tb != null)
                                                {
                                                    ComboValue = ComboValue.Replace(columnNames.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                            else
                                            {
                                                // Any control type other than TextBox is cast to
                                                // DropDownList; a failed cast is also absorbed by
                                                // the catch.
                                                DropDownList tb = (DropDownList)Page.FindControl(parColumnWotSpl);
                                                ComboValue = ComboValue.Replace(columnNames.Value, "'" + tb.SelectedItem.Text + "'");
                                            }
                                        }
                                        catch
                                        {
                                            //Do nothing
                                        }
                                    }
                                }
                                #endregion advanced parameter

                                #region && operator to get data from another DB
                                // Only the second '#'-separated segment is kept as the query, and
                                // [Condition] is replaced with an N'' literal built from
                                // WhereClause, which is empty at this point.
                                if (ComboValue.Contains("#"))
                                {
                                    string[] ComboValCol = ComboValue.Split('#');
                                    string WhereClause = "";

                                    ComboValue = ComboValCol[1].Replace("[Condition]", "N'" + WhereClause + "'");
                                }
                                #endregion && operator to get data from another DB

                                BindDropDown(ref DropDownList1, ComboValue);
                            }
                            else
                            {
                                // Static list: a "--Select--" item with an empty value comes
                                // first, so a required field left on it fails the
                                // RequiredFieldValidator, whose default initial value is empty.
                                string[] ComboValueList = ComboValue.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string item in ComboValueList)
                                {
                                    DropDownList1.Items.Add(item.Trim());
                                }
                            }

                            col.Controls.Add(LabelSAN);
                            col.Controls.Add(DropDownList1);

                            FieldControl.Controls.Add(col);
                        }
                        else if (Control_Type == "List Box")
                        {
                            col = new HtmlGenericControl("div");
                            col.Attributes.Add("class", getCssForControlDiv(intControlWidth, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));

                            ListBox1 = new ListBox();
                            ListBox1.CssClass = GetControlCss(Control_Type);
                            ListBox1.ID = Field_Name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = Color.FromName("SteelBlue");
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;

                            ListBox1.Enabled = o_Enable;
                            ListBox1.Font.Size = sFont;
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;
                            ListBox1.ToolTip = "MASTER_SUB";
                            ListBox1.ValidationGroup = "savemaster";

                            // The list box allows multiple selection; with By_Other_DB it is
                            // filled by BindListBox from the query, otherwise from the comma list,
                            // whose entries here are added without trimming, unlike the
                            // dropdown's.
                            if (ByOtherDb)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, ComboValue);
                            }
                            else
                            {
                                string[] ComboValueList = ComboValue.Split(',');

                                foreach (string item in ComboValueList)
                                {
                                    ListBox1.Items.Add(item);
                                }
                            }
                            col.Controls.Add(LabelSAN);
                            col.Controls.Add(ListBox1);

                            FieldControl.Controls.Add(col);
                        }

                        // This check follows the Control_Type branches rather than being part of
                        // them, so it runs for every Phone No field whatever its Control_Type.
                        if (Field_Type == "Phone No")
                        {
                            // No new div is made here; the class is set on the current col.
                            col.Attributes.Add("class", getCssForControlDiv(intControlWidth, LabelSAN.InnerHtml.Length, Field_Name, Field_Type));

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = GetControlCss(Field_Type);

                            // When Hide_Phone_No is checked, the number is masked by password
                            // mode.
                            if (Hide_Phone_No.Checked)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }
                            TextBox1.Enabled = o_Enable;

                            if (intControlWidth != 0)
                            {
                                TextBox1.Style.Add("width", intControlWidth + "px !important");
                            }
                            // Up to 16 characters, with key presses filtered by the client
                            // isNumber function.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = sFont;
                            TextBox1.Attributes.Add("onkeypress", "javascript:return isNumber(event)");

                            LabelSAN.Attributes.Add("for", Field_Name);

                            col.Controls.Add(LabelSAN);
                            col.Controls.Add(TextBox1);

                            // With dialling enabled, a dial button follows the number; its
                            // OnClientClick script from GetDialRequiredscript runs in the browser
                            // before the postback to ImageButtonDialSub_Click.
                            if (Enable_Dial == true)
                            {
                                ImageButtonDial = new ImageButton();
                                ImageButtonDial.ID = "Dial" + Field_Name;
                                ImageButtonDial.EnableTheming = false;
                                ImageButtonDial.AlternateText = "Dial";
                                ImageButtonDial.CssClass = GetControlCss("PhoneButton");
                                ImageButtonDial.Width = 23;
                                ImageButtonDial.Height = 23;
                                ImageButtonDial.ImageUrl = "~/Images/dialerIcon.png";

                                ImageButtonDial.Click += new ImageClickEventHandler(this.ImageButtonDialSub_Click);
                                ImageButtonDial.OnClientClick = GetDialRequiredscript(TextBox1.ID, controlLabel);
                                col.Controls.Add(ImageButtonDial);
                            }
                            FieldControl.Controls.Add(col);
                        }
                        else if (Control_Type == "Date Time Picker")
                        {
                            // Date Time Picker layout: label, a line break, then a flex row
                            // holding the date box and, for Field_Type "Date Time", hour and
                            // minute dropdowns.
                            col = new HtmlGenericControl("div");
                            HtmlGenericControl InnerDiv = new HtmlGenericControl("div");
                            InnerDiv.Attributes.CssStyle.Add("display", "flex");
                            col.Attributes.Add("class", getCssForControlDiv(intControlWidth, LabelSAN.InnerHtml.Length, Field_Name, Control_Type));

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Attributes.CssStyle.Add("width", "50%!important");
                            TextBox1.CssClass = GetControlCss(Control_Type);
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Enabled = o_Enable;
                            TextBox1.ValidationGroup = "savemaster";
                            if (Field_Type == "Date Time")
                            {
                                TextBox1.Width = 80;
                            }

                            if (intControlLines == 2)                                             //Toggle's the Text box control according to value
                            {
                                TextBox1.Attributes.Add("onchange", paraDt.Rows[i]["Java_Script"].ToString());
                            }
                            TextBox1.Font.Size = sFont;

                            string selectedHH = "00";
                            string selectedMM = "00";

                            InnerDiv.Controls.Add(TextBox1);
                            if (Field_Type == "Date Time")
                            {
                                // The hour list has ID HH_<Field_Name> and items 00–23,
                                // preselected to 00; the minute list below has ID MM_<Field_Name>
                                // and items 00–59.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "HH_" + Field_Name;
                                DropDownList1.ToolTip = "MASTER_SUB";
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Enabled = o_Enable;
                                DropDownList1.Font.Size = sFont;
                                for (int j = 0; j < 24; j++)
                                {
                                    // Values below 10 get a leading zero so every item has two
                                    // digits and "00" can be selected.
                                    if (j < 10)
                                    {
                                        DropDownList1.Items.Add("0" + j.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(j.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, selectedHH);
                                InnerDiv.Controls.Add(DropDownList1);

                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "MM_" + Field_Name;
                                DropDownList1.ToolTip = "MASTER_SUB";
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Enabled = o_Enable;
                                DropDownList1.Font.Size = sFont;
                                for (int j = 0; j < 60; j++)
                                {
                                    if (j < 10)
                                    {
                                        DropDownList1.Items.Add("0" + j.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(j.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, selectedMM);
                                InnerDiv.Controls.Add(DropDownList1);
                            }

                            col.Controls.Add(LabelSAN);
                            col.Controls.Add(new LiteralControl("<br />"));
                            col.Controls.Add(InnerDiv);

                            // The calendar extender attaches a dd/MM/yyyy picker to the date box
                            // through TargetControlID. It is added to UpdatePanel1's content
                            // container rather than to the column.
                            if (o_Enable == true)
                            {
                                AjaxControlToolkit.CalendarExtender Calender = new AjaxControlToolkit.CalendarExtender();
                                Calender.ID = "Calender_" + Field_Name;
                                Calender.Enabled = true;
                                Calender.Format = "dd/MM/yyyy";
                                Calender.TargetControlID = Field_Name;
                                this.UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender);
                            }

                            FieldControl.Controls.Add(col);
                        }

                        // The required validator uses group "savemaster", shared with the Save
                        // button, so clicking Save checks every required field; the callout
                        // extender shows its message beside the control.
                        if (blnAllowNull == false)
                        {
                            RequiredFieldValidator Dyn_Req = new RequiredFieldValidator();
                            AjaxControlToolkit.ValidatorCalloutExtender Dyn_Req_Extender = new AjaxControlToolkit.ValidatorCalloutExtender();

                            Dyn_Req.ID = "rfv_" + Field_Name;
                            Dyn_Req.ControlToValidate = Field_Name;
                            Dyn_Req.ErrorMessage = controlLabel + " required !";
                            Dyn_Req.Style.Add("color", "red");
                            Dyn_Req.Text = "*";
                            Dyn_Req.ValidationGroup = "savemaster";
                            Dyn_Req.SetFocusOnError = true;

                            Dyn_Req_Extender.ID = "vce_" + Field_Name;
                            Dyn_Req_Extender.TargetControlID = "rfv_" + Field_Name;

                            col.Controls.Add(Dyn_Req);
                            col.Controls.Add(Dyn_Req_Extender);
                        }

                        // After the last field, a Save button in its own container is appended to
                        // the current form row; it posts back to Button1_Click.
                        if (paraDt.Rows.Count == i + 1)
                        {
                            col = new HtmlGenericControl();
                            col.Attributes.Add("class", getCssForControlDiv(28, 28, Field_Name, "SaveSubMaster"));

                            Button1 = new Button();
                            Button1.Text = "Save";
                            Button1.ID = "btnsaveSubmaster";
                            Button1.ValidationGroup = "savemaster";
                            Button1.EnableTheming = false;
                            Button1.CssClass = GetControlCss("SaveSubMaster");
                            Button1.Attributes.Add("style", "margin-top:18px;float:left;");
                            Button1.Click += new EventHandler(Button1_Click);
                            col.Controls.Add(Button1);

                            FieldControl.Controls.Add(col);
                        }

                        // Advances to the next field definition; the outer loop depends on this to
                        // finish after a single pass.
                        i++;
                    }

                    FinalItem.Controls.Add(FieldControl);
                    // The next slice starts one form row further on; its end grows by
                    // Column_In_Row while that stays within the count, otherwise it is clamped to
                    // the count for the final partial row.
                    intLoopStart += Column_In_Row;

                    if (intLoopEnd + Column_In_Row <= paraDt.Rows.Count)
                    {
                        intLoopEnd += Column_In_Row;
                    }
                    else
                    {
                        int ControlLeft = paraDt.Rows.Count;//When In Last Row 
                        intLoopEnd = ControlLeft;
                    }
                }
            }

            // The whole form is added to the placeholder once, after every row has been built.
            this.PlaceHolder_Master_Sub.Controls.Add(FinalItem);
        }
    }


}
