/*
 * Code-behind for a call-handling page whose form is built from process-master metadata rows, each
 * naming a field, its control type, its group and an optional group value. Group buttons and their
 * companion dropdowns show or hide a group's field controls, and the group's open or closed state
 * is written to the G_Open column of the Process_Master table read from ViewState. A cascading
 * handler reads per-field rules from a Process_ table and refills dependent text boxes or
 * dropdowns from queries or static lists. GetSearchFields builds a grid of Search_-prefixed filter
 * controls, and the stop button clears call session keys and resets the agent's extension row.
 * Page-level fields such as DropDownList1, TextBox1, Button1 and dtTemp serve as shared scratch
 * variables, so each method overwrites whatever an earlier step left in them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
 
public partial class CallTransfer : MyDataPage
{   
    /// <summary>
    /// Runs when a group's selector dropdown changes. It re-applies visibility to every field of
    /// the paired group using the new value and marks the group open if its button showed "+".
    /// </summary>
    public void Combobox_Values_SelectedIndexChanged(object sender,EventArgs e)
    {
         DropDownList1 = (DropDownList)sender;
         // The value is captured here because DropDownList1 is reused inside the field loop below,
         // after which it no longer refers to the sender.
         string combo_value = DropDownList1.SelectedValue;
         // This is a substring test on the tooltip, not a list lookup. A tooltip of "Yes,No"
         // accepts "Yes" and also "es", and an empty selected value always passes because every
         // string contains the empty string.
         if (DropDownList1.ToolTip.Contains(combo_value))
         {
             // Dropping the first three characters of the dropdown ID gives the button ID, so
             // "ddlGroup1" pairs with button "Group1". ButtonGroup_Click builds the same pairing
             // in reverse with "ddl" plus the button ID. The dropdown ID must be at least three
             // characters long, or Substring throws.
             Button1 = (Button)Page.FindControl(DropDownList1.ID.Substring(3));
             if (Button1!= null)
             {
              // The first column of each Process_Master row holds a group name, and it is matched
              // against the button's tooltip to find the row for this group.
              dtTemp = (DataTable)ViewState["Process_Master"];
              for (int i = 0; i < dtTemp.Rows.Count; i++)
              {
                  if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                  {
                      // The filter on the next line runs against dtProcessMaster as it stands
                      // after this call, keeping only the rows whose Group_Name equals the button
                      // tooltip.
                      GetProcessMasterLog("Master");
                      dtProcessMaster = FunctionClassObj.FilterRecords(dtProcessMaster, "Group_Name='" + Button1.ToolTip + "'");

                      for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                      {
                          String Field_Description = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                          String Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                          String Field_Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                          String Control_Type = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                          String Group_Value = dtProcessMaster.Rows[j]["Group_Value"].ToString();
                          Boolean flag = false;
                          
                          // A field with an empty Group_Value is shown whatever is selected. Any
                          // other field is shown only when its Group_Value equals the selection
                          // exactly, so with Group_Value "Yes", selecting "Yes" shows it and
                          // selecting "No" hides it.
                          if (combo_value == Group_Value || string.IsNullOrEmpty(Group_Value))
                          {
                              flag = true;
                          }
                          
                          
                          // Every field may have a caption element with ID "lblSAN" plus the field
                          // name, and it is toggled together with the input control. If no element
                          // has that ID, the lookup returns null and the caption is skipped.
                          LabelSAN = (HtmlGenericControl)Page.FindControl("lblSAN" + Field_Name);
                          if (LabelSAN != null)
                          {
                              LabelSAN.Visible = flag;
                          }

                           // The control is found by the Field_Name ID and cast to the class that
                           // matches Control_Type. A type that matches none of these branches only
                           // has its caption toggled.
                           if (Control_Type == "Text Box")
                          {
                              TextBox1 = (TextBox)Page.FindControl(Field_Name);
                              if (TextBox1 != null)
                              {
                                  TextBox1.Visible = flag;
                              }
                          }
                          else if (Control_Type == "Combo Box")
                          {
                              DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                              if (DropDownList1 != null)
                              {
                                  DropDownList1.Visible = flag;
                              }
                          }
                          else if (Control_Type == "List Box")
                          {
                              ListBox1= (ListBox)Page.FindControl(Field_Name);
                              if (ListBox1 != null)
                              {
                                  ListBox1.Visible = flag;
                              }
                          }
                          else if (Control_Type == "Radio Button")
                          {
                              RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                              if (RadioButtonList1 != null)
                              {
                                  RadioButtonList1.Visible = flag;
                              }
                          }
                          else if (Control_Type == "Date Time Picker")
                          {
                              TextBox1 = (TextBox)Page.FindControl(Field_Name);
                              if (TextBox1 != null)
                              {
                                  TextBox1.Visible = flag;
                              }
                              // A "Date Time" field also has hour and minute dropdowns with IDs
                              // "HH_" and "MM_" plus the field name, and they follow the date
                              // box's visibility.
                              if (Field_Type == "Date Time")
                              {
                                  DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                  if (DropDownList1 != null)
                                  {
                                      DropDownList1.Visible = flag;
                                  }
                                  DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                  if (DropDownList1 != null)
                                  {
                                      DropDownList1.Visible = flag;
                                  }
                              }
                          }
                          else if (Control_Type == "Label")
                          {
                              // For the "Label" type, the field's own element is the
                              // HtmlGenericControl found under the Field_Name ID, not the lblSAN
                              // caption.
                              LabelSAN = (HtmlGenericControl)Page.FindControl(Field_Name);
                              if (LabelSAN != null)
                              {
                                  LabelSAN.Visible = flag;
                              }
                          }
                          
                      }

                      // The loop breaks only when it switches the button from "+" to "-". When the
                      // button already shows "-", the visibility is re-applied and the scan
                      // continues over the remaining Process_Master rows.
                      if (Button1.Text == "+")
                      {
                          Button1.Text = "-";
                          dtTemp.Rows[i]["G_Open"]="Yes";
                          // AcceptChanges commits the G_Open edit on the table read from
                          // ViewState, so the row no longer counts as modified.
                          dtTemp.AcceptChanges();
                          break;
                      }
                 }
              }
             }
         }
    }
    
    /// <summary>
    /// Toggles a field group. When the button shows "-", every field of the group is hidden and the
    /// button becomes "+". Otherwise the fields are shown or hidden by the same Group_Value rule as
    /// the selector handler, and the button becomes "-".
    /// </summary>
    private void ButtonGroup_Click(object sender, EventArgs e)
    {
        Button1 = (Button)sender;
        if (Button1 != null)
        {
            string combo_value = String.Empty;
            // The companion dropdown's ID is "ddl" plus the button ID. When no such control
            // exists, combo_value stays empty, so only fields whose Group_Value is empty are shown
            // on expand.
            DropDownList ddl = (DropDownList)Page.FindControl("ddl" + Button1.ID);
            if (ddl != null)
                combo_value = ddl.SelectedValue;
            
            dtTemp = (DataTable)ViewState["Process_Master"];

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                {
                    GetProcessMasterLog("Master");

                    dtProcessMaster = FunctionClassObj.FilterRecords(dtProcessMaster, "Group_Name='" + Button1.ToolTip + "'");

                    // Collapse branch. It hides the caption and input of every field in the group
                    // regardless of Group_Value, then records G_Open "No" and stops scanning.
                    if (Button1.Text == "-")
                    {
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            String Field_Description = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                            String Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            String Field_Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            String Control_Type = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                            

                            // The caption is hidden along with the inputs so that no label is left
                            // standing without its control.
                            LabelSAN = (HtmlGenericControl)Page.FindControl("lblSAN" + Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = false;
                            }

                            if (Control_Type == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Combo Box")
                            {
                                DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = false;
                                }
                            }
                            else if (Control_Type == "List Box")
                            {
                                ListBox1= (ListBox)Page.FindControl(Field_Name);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Date Time Picker")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = false;
                                }

                                // As when showing, the hour and minute dropdowns of a "Date Time"
                                // picker are hidden together with its date box.
                                if (Field_Type == "Date Time")
                                {
                                    DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = false;
                                    }
                                    DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = false;
                                    }
                                }
                            }

                        }

                        Button1.Text = "+";
                        dtTemp.Rows[i]["G_Open"] = "No";
                        dtTemp.AcceptChanges();

                        // This break ends the row scan, so the expand loop that follows never runs
                        // after a collapse.
                        break;
                    }

                    // Expand branch, reached only when the button did not show "-". It applies the
                    // same flag rule as the selector handler, using the companion dropdown's value
                    // read above.
                    for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                    {
                        String Field_Description = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                        String Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                        String Field_Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                        String Control_Type = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                        String Group_Value = dtProcessMaster.Rows[j]["Group_Value"].ToString();
                        Boolean flag = false;

                        // For example, with no companion dropdown, combo_value is "" and a field
                        // with Group_Value "Yes" stays hidden, while a field with an empty
                        // Group_Value is shown.
                        if (combo_value == Group_Value || string.IsNullOrEmpty(Group_Value))
                        {
                            flag = true;
                        }


                        LabelSAN = (HtmlGenericControl)Page.FindControl("lblSAN" + Field_Name);
                        if (LabelSAN != null)
                        {
                            LabelSAN.Visible = flag;
                        }

                        if (Control_Type == "Text Box")
                        {
                            TextBox1 = (TextBox)Page.FindControl(Field_Name);
                            if (TextBox1 != null)
                            {
                                TextBox1.Visible = flag;
                            }
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                            if (DropDownList1 != null)
                            {
                                DropDownList1.Visible = flag;
                            }
                        }
                        else if (Control_Type == "List Box")
                        {
                            ListBox1 = (ListBox)Page.FindControl(Field_Name);
                            if (ListBox1 != null)
                            {
                                ListBox1.Visible = flag;
                            }
                        }
                        else if (Control_Type == "Radio Button")
                        {
                            RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                            if (RadioButtonList1 != null)
                            {
                                RadioButtonList1.Visible = flag;
                            }
                        }
                        else if (Control_Type == "Date Time Picker")
                        {
                            TextBox1 = (TextBox)Page.FindControl(Field_Name);
                            if (TextBox1 != null)
                            {
                                TextBox1.Visible = flag;
                            }
                            if (Field_Type == "Date Time")
                            {
                                DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = flag;
                                }
                                DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = flag;
                                }
                            }
                        }
                        else if (Control_Type == "Label")
                        {
                            LabelSAN = (HtmlGenericControl)Page.FindControl(Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = flag;
                            }
                        }

                    }

                    // Expanding always sets "-" and G_Open "Yes", whatever the button text was
                    // before, and the break ends the scan at the first matching row.
                    Button1.Text = "-";
                    dtTemp.Rows[i]["G_Open"] = "Yes";
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Cascading handler for a field dropdown. The sender's tooltip names the Process_ table, and
    /// the sender's ID names the field whose Java_Script rules are read. Each rule line refills one
    /// dependent text box or dropdown, and the ShowHide client function is then queued to run.
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
       
        DropDownList ddl1 = (DropDownList)sender;
        // One row is expected per process ID and field name. Only the first row's By_Other_DB flag
        // and Java_Script text are used.
        DataTable dtField = FunctionClassObj.GetData("Select By_Other_DB,Java_Script FROM Process_" + ddl1.ToolTip.ToString() + " Where Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + ddl1.ID + "'");
        string H_By_DB = "", Java_Script = "";
        // When no row matches, both values stay empty. Java_Script then yields no rule lines, so
        // the loop is skipped.
        if (dtField.Rows.Count > 0)
        {
            H_By_DB = dtField.Rows[0]["By_Other_DB"].ToString();
            Java_Script = dtField.Rows[0]["Java_Script"].ToString();
        }
        // The Split separators are the characters of Environment.NewLine, each treated separately.
        // On Windows "\r\n" splits on '\r' and '\n', and RemoveEmptyEntries drops the empty piece
        // between them.
        string[] t_array = Java_Script.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        foreach (string java in t_array)
        {
            // Empty pieces were already removed, so only a whitespace-only line reaches this
            // check. It returns from the whole method, skipping any later rules and the ShowHide
            // registration.
            if (java.Trim() == "")
            {
                return;
            }
            // Each rule line has the form "target#query". J_array[0] is the dependent control's ID
            // and J_array[1] is a query template.
            string[] J_array = java.Split('#');

            // The target field's Combo_Value is read here. Only the static-list branch below uses
            // it.
            string query = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + ddl1.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + J_array[0].ToString() + "'");
            string ddl_con = J_array[0].ToString();
            // The control class is compared by full type name. Any target that is not exactly a
            // TextBox is handled as a dropdown in the branch below.
            string ddl_type = Page.FindControl(ddl_con).GetType().ToString();
            if (ddl_type == "System.Web.UI.WebControls.TextBox")
            {
                TextBox txt = (TextBox)Page.FindControl(ddl_con);
                if (txt != null)
                {
                    // Doubled quotes in the stored template are collapsed first, and [Condition]
                    // is substituted afterwards. This order keeps quotes doubled inside the
                    // selected value, so "O'Neil" becomes N'O''Neil'.
                    string condition_qry = J_array[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + ddl1.SelectedValue.Replace("'", "''") + "'");
                    if (condition_qry.Contains("@@"))
                    {
                        // The lazy pattern matches "@@", at least one character, then "@@", so
                        // "@@ddlZone@@" is matched and "ddlZone" becomes the ID of the control
                        // whose value is substituted.
                        string cc = "@@.*?.@@";
                        System.Text.RegularExpressions.MatchCollection mm = System.Text.RegularExpressions.Regex.Matches(condition_qry, cc);
                        foreach (System.Text.RegularExpressions.Match m in mm)
                        {
                            string ddl_con1 = m.Value.Replace("@@", "");
                            // A TextBox placeholder takes the box's text. Any other control is
                            // cast to DropDownList, and its selected item's display text, not its
                            // value, is substituted, in both cases quoted with single quotes and
                            // with inner quotes doubled.
                            string ddl_type1 = Page.FindControl(ddl_con1).GetType().ToString();
                            if (ddl_type1 == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox txt1 = (TextBox)Page.FindControl(ddl_con1);
                                if (txt1 != null)
                                {
                                    condition_qry = condition_qry.Replace(m.Value, "'" + txt1.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList ddl2 = (DropDownList)Page.FindControl(ddl_con1);
                                condition_qry = condition_qry.Replace(m.Value, "'" + ddl2.SelectedItem.Text.Replace("'", "''") + "'");
                            }
                        }
                    }
                    // The scalar query result becomes the dependent text box's text.
                    txt.Text = FunctionClassObj.ExecuteScalarString(condition_qry);
                }
            }
            else
            {
 
                // Dependent dropdowns are found in PlaceHolder_Log, not at page level, and the
                // shared DropDownList1 field is pointed at the same control.
                DropDownList DDL = DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(J_array[0].ToString());
                
            // By_Other_DB must read True or False for Convert.ToBoolean. False selects the static
            // parent-child list, and True selects the query template.
            if (Convert.ToBoolean(H_By_DB) == false)
            {
                string[] strcombo;
                // Combo_Value is a comma list of "parent-child" pairs. With
                // "MH-Pune,MH-Mumbai,KA-Mysore" and "mh" selected, the list becomes --Select--,
                // Pune, Mumbai, because parents are compared trimmed and lower-cased.
                strcombo = query.Split(',');
                while (DDL.Items.Count > 0)
                {
                    DDL.Items.RemoveAt(0);
                }

                    DDL.Items.Add("--Select--");
                    DDL.Items[0].Value = "";

                foreach (string S in strcombo)
                {
                    // Only the first two dash-separated parts are used, so an entry like
                    // "MH-Navi-Mumbai" adds just "Navi".
                    string[] combovalue = S.Split('-');
                    if (combovalue[0].ToLower().Trim() == ddl1.SelectedValue.ToLower().Trim())
                    {
                        DDL.Items.Add(combovalue[1].Trim());
                  }

                }
            }
            else
            {
                    // Index 0 is the sender's "--Select--" entry. Picking it resets the dependent
                    // list instead of querying.
                    if (ddl1.SelectedIndex != 0)
                    {
                        string one_valkue = DDL.SelectedValue;
                        DDL.Items.Clear();
                        // With AppendDataBoundItems set, the "--Select--" entry inserted before
                        // DataBind stays ahead of the bound rows instead of being replaced.
                        DDL.AppendDataBoundItems = true;

                        DDL.Items.Add("--Select--");
                        DDL.Items[0].Value = one_valkue;
                        string condition_qry = J_array[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + ddl1.SelectedValue.Replace("'", "''") + "'");

                        if (condition_qry.Contains("@@"))
                        {
                            string cc = "@@.*?.@@";
                            System.Text.RegularExpressions.MatchCollection mm = System.Text.RegularExpressions.Regex.Matches(condition_qry, cc);
                            foreach (System.Text.RegularExpressions.Match m in mm)
                            {
                                string ddl_con1 = m.Value.Replace("@@", "");
                                string ddl_type1 = Page.FindControl(ddl_con1).GetType().ToString();
                                if (ddl_type1 == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox txt1 = (TextBox)Page.FindControl(ddl_con1);
                                    if (txt1 != null)
                    {
                                        condition_qry = condition_qry.Replace(m.Value, "'" + txt1.Text.Replace("'", "''") + "'");
                    }
                                }
                    else
                    {
                                    DropDownList ddl2 = (DropDownList)Page.FindControl(ddl_con1);
                                    condition_qry = condition_qry.Replace(m.Value, "'" + ddl2.SelectedItem.Text.Replace("'", "''") + "'");
                                }
                            }
                        }

                        // dtTemp is a shared page field, so from here it holds this query's result
                        // rather than the Process_Master table.
                        dtTemp = FunctionClassObj.GetData(condition_qry);

                        DDL.Items.Clear();
                        DDL.DataSource = dtTemp;
                        // The query must return at least two columns. Column 0 supplies item
                        // values and column 1 supplies display text.
                        DDL.DataTextField = dtTemp.Columns[1].ToString();
                        DDL.DataValueField = dtTemp.Columns[0].ToString();
                        // Any exception from inserting the placeholder or binding is swallowed,
                        // and the dropdown keeps whatever items existed when it failed.
                        try
                        {
                            DDL.Items.Insert(0, "--Select--");
                            DDL.Items[0].Value = "--Select--";
                            DDL.DataBind();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Resetting the dependent list to a lone placeholder with an empty value
                        // keeps it from showing choices that belong to the previous parent
                        // selection.
                        DDL.Items.Clear();
                        DDL.Items.Add("--Select--");
                        DDL.Items[0].Value = "";
                            
                    }

                }
            }
        }
        // Registered as a client script block under the key "ddl" so that ShowHide runs in the
        // browser after this postback.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "ddl", "ShowHide();", true);
    }

    /// <summary>
    /// Builds the search form into PlaceHolder1. Each rendered row pair holds captions above and
    /// inputs below, with C_col fields per pair. C_col must be positive, because zero reaches the
    /// division below.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int C_col, int Font_Size)
    {
        // f_Loc and L_Loc form the half-open window [f_Loc, L_Loc) of paraDt rows placed in the
        // current row pair.
        int f_Loc = 0, L_Loc = 0, RowCount = 0;

        Table Tbl = new Table();
        Tbl.Style["class"] = "border";
        Tbl.CellPadding = 1;
        Tbl.CellSpacing = 0;
        Tbl.BorderWidth = 0;
        TableRow TR11 = new TableRow();
        TableRow TR12 = new TableRow();
        
        // Master ID and Phone No search boxes always come first, as their own caption and input
        // columns.
        TableCell TBLCell1 = new TableCell();
        TBLCell1.Text = "Master ID :";
        TBLCell1.Font.Bold = true;
        TBLCell1.HorizontalAlign = HorizontalAlign.Left;
        TBLCell1.Font.Size = Font_Size;
        TR12.Cells.Add(TBLCell1);
        TBLCell1 = new TableCell();
        TBLCell1.HorizontalAlign = HorizontalAlign.Left;
        TBLCell1.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Master_Id";
        TextBox1.Style["Position"] = "Static";
        TextBox1.CssClass = "form-control form-control-sm";
        TR11.Cells.Add(TBLCell1);
        TBLCell1.Controls.Add(TextBox1);
        // TR12 holds captions and TR11 holds inputs. Adding TR12 first puts each caption above its
        // input.
        Tbl.Rows.Add(TR12);
        Tbl.Rows.Add(TR11);

        TBLCell1 = new TableCell();
        TBLCell1.Text = "Phone No :";
        TBLCell1.Font.Bold = true;
        TBLCell1.HorizontalAlign = HorizontalAlign.Left;
        TBLCell1.Font.Size = Font_Size;
        TR12.Cells.Add(TBLCell1);
        TBLCell1 = new TableCell();
        TBLCell1.HorizontalAlign = HorizontalAlign.Left;
        TBLCell1.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.CssClass = "form-control form-control-sm";
        TR11.Cells.Add(TBLCell1);
        TBLCell1.Controls.Add(TextBox1);
        Tbl.Rows.Add(TR12);
        Tbl.Rows.Add(TR11);

        f_Loc = 0;
        // The row count rounds up. With 10 fields and C_col 4 it is 10/4 = 2, plus 1 for the
        // remainder, giving 3 pairs that hold fields 0–3, 4–7 and 8–9.
        if (paraDt.Rows.Count < C_col)
        {
            RowCount = L_Loc = paraDt.Rows.Count;
        }
        else
        {
            L_Loc = C_col;
            RowCount = paraDt.Rows.Count / C_col;
            if (paraDt.Rows.Count % C_col != 0)
            {
                RowCount = RowCount + 1;
            }
        }

        for (int tr12 = 0; tr12 < RowCount; tr12++)
        {
            TR11 = new TableRow();
            TR12 = new TableRow();

            for (int i = f_Loc; i < L_Loc; i++)
            {
                string s_Description = paraDt.Rows[i]["Field_Description"].ToString();
                // Every generated control ID is prefixed with "Search_", which keeps them apart
                // from the data-entry controls that use the bare Field_Name.
                string s_Col_Name = "Search_" + paraDt.Rows[i]["Field_Name"].ToString();
                string s_Data_type = paraDt.Rows[i]["Control_Type"].ToString();
                int s_Width = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                int s_Lines = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                bool s_Editable = Convert.ToBoolean(paraDt.Rows[i]["Agent_Editable"].ToString());
                string s_Def_Val = paraDt.Rows[i]["Default_Value"].ToString();
                string s_Combo_val = paraDt.Rows[i]["Combo_Value"].ToString();
                string s_field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                // Agent_Editable and By_Other_DB are parsed with Convert.ToBoolean, so every row
                // must hold convertible values in both columns.
                Boolean Bydb1 = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                TBLCell1 = new TableCell();
                TBLCell1.Text = s_Description + ":";
                TBLCell1.Font.Bold = true;
                TBLCell1.Font.Size = Font_Size;
                TBLCell1.HorizontalAlign = HorizontalAlign.Left;
                TR12.Cells.Add(TBLCell1);

                TBLCell1 = new TableCell();
                TBLCell1.HorizontalAlign = HorizontalAlign.Left;
                TBLCell1.VerticalAlign = VerticalAlign.Top;

                // A Decimal field type takes precedence over Control_Type. It gets a From_/To_
                // pair of 50-pixel text boxes for a range search.
                if (s_field_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + s_Col_Name;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.CssClass = "form-control form-control-sm";
                    TBLCell1.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + s_Col_Name;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TBLCell1.Controls.Add(TextBox1);

                    TR11.Cells.Add(TBLCell1);
                }
                else if (s_Data_type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = s_Col_Name;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.CssClass = "form-control form-control-sm";
                    TBLCell1.Controls.Add(TextBox1);

                    }
                    else if (s_Data_type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = s_Col_Name;

                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.CssClass = "custom-select custom-select-sm dropdown-primary";
                    

                    // A Combo_Value containing "#" leaves the dropdown with no items here.
                    // Otherwise it is either passed to BindDropDown or split on commas behind a
                    // "--Select--" entry with an empty value.
                    if(s_Combo_val.Contains("#") == false)
                    {
                        if (Bydb1 == true)
                        {
                            BindDropDown(ref DropDownList1, s_Combo_val);
                        }
                        else
                        {
                            string[] cm;
                            cm = s_Combo_val.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string si in cm)
                            {
                                DropDownList1.Items.Add(si);
                            }
                        }
                    }

                    TBLCell1.Controls.Add(DropDownList1);

                    }
                    else if (s_Data_type == "List Box")
                    {
                        ListBox1= new ListBox();
                        ListBox1.ID= s_Col_Name;

                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.CssClass = "form-control form-control-sm multiselect";
                       
                        // Unlike the dropdown, a list box gets no "--Select--" entry. Its items
                        // come either from BindListBox or from the comma list.
                        if (Bydb1 == true)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, s_Combo_val);
                        }
                        else
                        {
                            string[] cml;
                            cml = s_Combo_val.Split(',');
                            foreach (string SI in cml)
                            {
                                ListBox1.Items.Add(SI);
                            }
                        }
                        TBLCell1.Controls.Add(ListBox1);

                    }
                    else if (s_Data_type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = s_Col_Name;

                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        string[] cml;
                        cml = s_Combo_val.Split(',');
                        // Split always returns at least one element, even for an empty
                        // Combo_Value, so Items[0] exists and the first option starts selected.
                        foreach (string aCmb in cml)
                        {
                            RadioButtonList1.Items.Add(aCmb);
                        }
                        RadioButtonList1.Items[0].Selected = true;

                        TBLCell1.Controls.Add(RadioButtonList1);

                    }
                    else if (s_Data_type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = s_Col_Name;

                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        TBLCell1.Controls.Add(CheckBox1);
                    }
                    else if (s_Data_type == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = s_Col_Name;

                    TextBox1.Style["Position"] = "Static";
                    TextBox1.CssClass = "form-control form-control-sm";
                    TBLCell1.Controls.Add(TextBox1);

                        // The calendar extender attaches a date picker to the text box through its
                        // ID and writes dates as day/month/year.
                        AjaxControlToolkit.CalendarExtender Calender = new AjaxControlToolkit.CalendarExtender();
                        Calender.ID = "Calender_" + s_Col_Name;

                        Calender.Enabled= true;
					    Calender.Format= "dd/MM/yyyy";
					    Calender.TargetControlID=s_Col_Name;
					    TBLCell1.Controls.Add(Calender);
                }
                
              // The input cell is appended for each field. A control type that matches no branch
              // still gets an empty input cell under its caption.
              TR11.Cells.Add(TBLCell1);
            }

            Tbl.Rows.Add(TR12);
            Tbl.Rows.Add(TR11);

            // The window moves by C_col each time, and its end is clamped to the row count. This
            // clamp is what makes the last pair in the example above hold only fields 8 and 9.
            f_Loc = f_Loc + C_col;
            if ((L_Loc + C_col) <= paraDt.Rows.Count)
            {
                L_Loc = L_Loc + C_col;
            }
            else
            {
                L_Loc = paraDt.Rows.Count;
            }
        }
        
        // Because these controls are created in code, ASP.NET restores their posted values only if
        // this table is rebuilt on the request before the values are read.
        PlaceHolder1.Controls.Add(Tbl);
    }

    
    /// <summary>
    /// Ends the call screen when no phone number is in session or the call mode is "alternateno".
    /// In any other case the click does nothing.
    /// </summary>
    protected void btnStop_Click(object sender, EventArgs e)
    {
        if ((this.Session["Phone_No"] == null) || ((lblCallMode.Text == "alternateno")))
        {
            // The chained assignment sets all eight call-related session keys to null.
            this.Session["FromCAllWaiting"] = this.Session["CRM_UNIQUE_ID"] = this.Session["Phone_No"] = this.Session["SrNo"] = this.Session["CallBackPhoneNo"] = this.Session["CallBackTime"] = this.Session["CallAgainType"] = this.Session["dialerincoming"] = null;
            // The agent's extension row is cleared of caller, called number, unique ID, recording,
            // DID and last IVR digit data, and SrNo is reset to 0. The extension number's quotes
            // are doubled before it is placed in the statement.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            // Passing true ends the current response after the redirect, so no code after this
            // line runs.
            Response.Redirect("CallWaiting.aspx", true);
        }
}

}
