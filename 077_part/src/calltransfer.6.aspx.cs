/*
 * Lets an agent search the per-process master table, load one record into generated form controls
 * and iframes, and send SMS or WhatsApp messages tied to the call. btnSearch_Click builds a WHERE
 * clause from the search controls in PlaceHolder1 and binds the matches to a grid inside
 * ModalPopupExtender1. lnkSelect_Click and gvSearchResult_SelectedIndexChanging fetch a single row
 * by Master_Id and pass it to DisplayData. DisplayData fills controls and iframe URLs from the
 * Process_Master field metadata, then reloads the log trail. The table names come from
 * lblprocessid, and the handlers share state through page fields such as dtProcess and
 * dtProcessMaster. SendSMS and SendDIDSMS fill message templates with
 * FillSMSEmailTemplateWithData_new, then send and log each message.
 */
using AjaxControlToolkit;
using MYMASTER;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DataTable = System.Data.DataTable;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    private DataTable dtProcessMaster_Act;


    /// <summary>
    /// Clears session state through SessionNull, then leaves the call screen. It either runs a
    /// client-side parent function or sends the browser to the waiting page.
    /// </summary>
    public void NoDialing()
    {
        SessionNull();
        // With an Ofrom query value present, the client script CallParentFunction is registered
        // instead of redirecting. The current page therefore stays loaded and the client side
        // takes over.
        if (Request.QueryString["Ofrom"] != null)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "CallParentFunction();", true);
        }
        else
        {
            // Passing true ends the response, so nothing after this call runs for the request.
            Response.Redirect("CallWaiting.aspx", true);
        }
    }

    /// <summary>
    /// Builds a search on the process's master table from the filter controls and binds the result
    /// to gvSearchResult. The popup is reopened at the end.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // The constant "1 = 1" lets every criterion be appended the same way, as " AND ...", with
        // no check for whether it is the first one.
        string sqlQuery = "SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 1 ";
        string strSearchBy = string.Empty;

        // Only metadata rows with Allow_Filter = 1 are walked below, so only those fields' search
        // controls affect the query.
        dtProcessMasterUnique = FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1");
        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            strSearchBy = " AND Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
        }
        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            // This assignment replaces rather than appends. When both Master_Id and phone are
            // filled, only the Master_Id condition remains, and later criteria are appended after
            // it.
            strSearchBy = " AND Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";
        }

        for (int i = 0; i < dtProcessMasterUnique.Rows.Count; i++)
        {
            string columnName = dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
            string controlType = dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
            string field_Type = dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();

            // Decimal fields use a From_Search_/To_Search_ text box pair found through Page rather
            // than PlaceHolder1. A range is added only when both boxes are filled and both parse.
            // Example: a field Amount with from "10" and to "20.5" adds " AND Amount BETWEEN 10
            // AND 20.5".
            if (field_Type == "Decimal")
            {
                string fromSearch = ((TextBox)Page.FindControl("From_Search_" + columnName)).Text.Trim().Replace("'", "");
                string toSearch = ((TextBox)Page.FindControl("To_Search_" + columnName)).Text.Trim().Replace("'", "");
                decimal fromValue, toValue;
                // The invariant culture with only sign and decimal-point styles rejects group
                // separators and exponents. For example, "1,000" fails, and no range condition is
                // added for that field.
                if (fromSearch != "" && toSearch != ""
                    && decimal.TryParse(fromSearch, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out fromValue)
                    && decimal.TryParse(toSearch, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out toValue))
                {
                    // The original trimmed text is appended, not the parsed decimal, so "+5" goes
                    // into the SQL as written.
                    strSearchBy += " AND " + columnName + " BETWEEN " + fromSearch + " AND " + toSearch;
                }
            }
            else if (controlType == "Text Box")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim() != "")
                {
                    // The %…% pattern matches the entry anywhere in the column. Quotes in the
                    // entry are removed here rather than doubled.
                    strSearchBy += " AND " + columnName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (controlType == "Combo Box" && (!dtProcessMasterUnique.Rows[i]["java_script"].ToString().Contains("#") || dtProcessMasterUnique.Rows[i]["By_other_Db"].ToString() != "True"))
            {
                // This branch is skipped only when the field's java_script contains '#' and
                // By_other_Db is exactly "True". The text "--Select--" means no filter for this
                // field.
                string result = ((DropDownList)PlaceHolder1.FindControl("Search_" + columnName)).SelectedItem.Text;
                if (result != "--Select--")
                {
                    strSearchBy += " AND " + columnName + " = '" + result.Replace("'", "''") + "'";
                }
            }
            else if (controlType == "List Box")
            {
                string result = ((ListBox)PlaceHolder1.FindControl("Search_" + columnName)).SelectedItem.Text;
                if (result != "--Select--")
                {
                    strSearchBy += " AND " + columnName + " = '" + result.Replace("'", "''") + "'";
                }
            }
            else if (controlType == "Radio Button")
            {
                // A radio list adds its condition whenever this field is filterable, using the
                // selected item's text. It has no "no filter" option.
                strSearchBy += " AND " + columnName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + columnName)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (controlType == "Check Box")
            {
                // A check box always adds a condition. The bool becomes the text "True" or "False"
                // in the comparison.
                strSearchBy += " AND " + columnName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + columnName)).Checked + "'";
            }
            else if (controlType == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim() != string.Empty)
                {
                    // The date text is passed through FunctionClassObj.ConvertMdy and then
                    // compared for equality, not as a range.
                    strSearchBy += " AND " + columnName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + columnName)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }
        // With no criteria at all, the "1 = 2" query below binds a table that has the master's
        // columns and no rows, instead of listing every record.
        if (!String.IsNullOrEmpty(strSearchBy))
        {
            DataTable dtdata = FunctionClassObj.GetData(sqlQuery + strSearchBy);
            if (Hide_Phone_No.Checked)
            {
                // When phone numbers are hidden, the column is removed before binding, so the grid
                // never receives the numbers.
                dtdata.Columns.Remove("Phone_No");
                dtdata.AcceptChanges();
            }
            gvSearchResult.DataSource = dtdata;
            gvSearchResult.DataBind();
        }
        else
        {
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 2");
            gvSearchResult.DataBind();
        }
        // Show is called again so the popup holding the grid is displayed after this postback.
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// The link's CommandArgument carries the record's Master_Id. The branch dropdown is set from
    /// that record's Branch_Id before the record is displayed, then both update panels are
    /// refreshed.
    /// </summary>
    protected void lnkSelect_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        if (lnk != null)
        {
            string masterId = lnk.CommandArgument.ToString().Replace("'", "''");
            GetProcessMasterLog("Master");

            FunctionClassObj.SelectValue(ref SANBranch_Master, FunctionClassObj.ExecuteScalarString("SELECT Branch_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + masterId + "'"));
            DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + masterId + "'"));
            UpdatePanel1.Update();
            Search.Update();
            ModalPopupExtender1.Show();
        }
    }

    /// <summary>
    /// Copies the first row of the given table into the page. It does nothing when the table is
    /// empty. It reads dtProcess row 0, so dtProcess must already be loaded.
    /// </summary>
    public void DisplayData(DataTable dataTableMaster)
    {
        if (dataTableMaster.Rows.Count > 0)
        {
            Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
            Phone_No.Text = dataTableMaster.Rows[0]["Phone_No"].ToString();
            // When Duplicate_No_In_Process is false, the selected record's Master_Id is kept.
            // Otherwise a new master row is inserted with this phone number and the file name
            // 'Incoming Call'. Its SCOPE_IDENTITY value becomes Master_Id, so each load under that
            // setting creates a new record. In both paths SrNo is stored in the session and in
            // lblSrNo.
            if (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Duplicate_No_In_Process"].ToString()) == false)
            {
                Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            else
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,SAN_InsertDate,SAN_FileName) VALUES('" + Phone_No.Text.Replace("'", "''") + "',GETDATE(),'Incoming Call');SELECT SCOPE_IDENTITY();");
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }

            // Replaces dtProcessMaster with the agent-visible fields in Order_No order. The
            // filterable list used by the search is no longer held after this point.
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                // Each field is processed inside its own try with an empty catch. A missing
                // column, control or bad value skips only that field.
                try
                {
                    string controlType = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                    if (controlType == "I-Frame")
                    {
                        // For I-Frame rows, Field_Description holds the frame control's ID and
                        // Remarks holds the URL template.
                        myFrame = (HtmlGenericControl)Page.FindControl(dtProcessMaster.Rows[i]["Field_Description"].ToString());
                        string myURL = dtProcessMaster.Rows[i]["Remarks"].ToString();
                        // The whole URL is lowercased before the placeholders are replaced, so any
                        // uppercase text in the URL is lowercased too. Example:
                        // "Page.aspx?Id=@Master_Id@" becomes "page.aspx?id=@master_id@", then
                        // "page.aspx?id=1234".
                        myURL = myURL.ToLower().Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_" + lblprocessid.Text + "_Master on File_" + lblprocessid.Text + "_Master.File_Id = c1.File_Id WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text)));
                        DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                        myURL = myURL.Replace("@did_no@", DID_No.Text);
                        myURL = myURL.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
                        myURL = myURL.Replace("@campaign_id@", lblCampaignId.Text);
                        myURL = myURL.Replace("@master_id@", Master_Id.Text);
                        myURL = myURL.Replace("@agent_name@", Session["Agent_Name"].ToString());
                        if (dataTableMaster.Rows.Count > 0)
                        {
                            // Every column of the loaded row can act as a placeholder of the form
                            // @column@ in lowercase. These run after the fixed placeholders, so a
                            // fixed name is already gone when a column shares it.
                            for (int j = 0; j < dataTableMaster.Columns.Count; j++)
                            {
                                myURL = myURL.Replace("@" + dataTableMaster.Columns[j].ColumnName.ToLower() + "@", dataTableMaster.Rows[0][dataTableMaster.Columns[j]].ToString());
                            }
                        }
                        // The old src is removed and the new one added, so the frame loads the new
                        // URL after UpdatePanelIframe refreshes.
                        myFrame.Attributes.Remove("src");
                        myFrame.Attributes.Add("src", myURL);
                        UpdatePanelIframe.Update();
                    }
                    else
                    {
                        string columnName = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                        // The value is read by Field_Name. A field with no matching column throws
                        // here and is skipped by the outer catch.
                        string data = dataTableMaster.Rows[0][columnName].ToString();

                        if (controlType == "Text Box")
                        {
                            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(columnName);
                            if (TextBox1 != null)
                            {
                                TextBox1.Text = data;
                            }
                        }
                        else if (controlType == "Combo Box")
                        {
                            DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(columnName);
                            // The combo's value comes from the record, or from the field's
                            // Default_Value when the record value is empty. It is then trimmed.
                            string ComboValue = dataTableMaster.Rows[0][columnName].ToString();
                            if (String.IsNullOrEmpty(ComboValue))
                            {
                                ComboValue = dtProcessMaster.Rows[i]["Default_Value"].ToString();
                            }
                            ComboValue = ComboValue.Trim();
                            bool addedSelect = false;

                            string otherDb = dtProcessMaster.Rows[i]["Combo_Value"].ToString();
                            // When By_Other_DB is set, Combo_Value is query text for BindDropDown.
                            // Otherwise it is a comma-separated list of items.
                            if (FunctionClassObj.StringToBoolean(dtProcessMaster.Rows[i]["By_Other_DB"].ToString()))
                            {
                                if (otherDb.Contains("@@"))
                                {
                                    // The lazy pattern matches each @@…@@ marker with at least one
                                    // character inside. The inner text is a field name; for
                                    // example, "WHERE State = @@State@@" yields "State", which is
                                    // replaced by a quoted value.
                                    string Pattern = @"@@.*?.@@";
                                    MatchCollection Matches = Regex.Matches(otherDb, Pattern);
                                    foreach (Match Match in Matches)
                                    {
                                        try
                                        {
                                            string strControlId = Match.Value.Replace("@@", "");
                                            if (dtProcessMaster_Act.Rows.Count > 0) //Master Log List Details apply.
                                            {
                                                otherDb = otherDb.Replace(Match.Value, "'" + dataTableMaster.Rows[0][strControlId].ToString().Replace("'", "''") + "'");
                                            }
                                            else
                                            {
                                                // The control's runtime type name is compared.
                                                // Anything that is not a TextBox is cast to
                                                // DropDownList, and a failed lookup or cast is
                                                // swallowed, leaving that marker unreplaced.
                                                string conId = Page.FindControl(strControlId).GetType().ToString();
                                                if (conId == "System.Web.UI.WebControls.TextBox")
                                                {
                                                    TextBox1 = (TextBox)Page.FindControl(strControlId);
                                                    if (TextBox1 != null)
                                                    {
                                                        otherDb = otherDb.Replace(Match.Value, "'" + TextBox1.Text.Replace("'", "''") + "'");
                                                    }
                                                }
                                                else
                                                {
                                                    DropDownList1 = (DropDownList)Page.FindControl(strControlId);
                                                    otherDb = otherDb.Replace(Match.Value, "'" + DropDownList1.SelectedItem.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }

                                // In the form "Field#query", the text before '#' names a field
                                // whose value replaces [Condition] in the text after it. The value
                                // comes from the record column, or else from
                                // Session["Field_<name>"]. Example: "State#SELECT City FROM T
                                // WHERE State = [Condition]" with State "Goa" becomes "... WHERE
                                // State = N'Goa'". Text after a second '#' is dropped.
                                if (otherDb.Contains("#"))
                                {
                                    string[] strControlField = otherDb.Split('#');
                                    string strFiledvalue = "";
                                    if (dataTableMaster.Rows.Count > 0 && dataTableMaster.Columns.Contains(strControlField[0]))
                                    {
                                        strFiledvalue = dataTableMaster.Rows[0][strControlField[0]].ToString();
                                    }
                                    if (Session["Field_" + strControlField[0].ToString()] != null && strFiledvalue == "")
                                    {
                                        strFiledvalue = Session["Field_" + strControlField[0].ToString()].ToString();
                                    }
                                    otherDb = strControlField[1].Replace("[Condition]", "N'" + strFiledvalue.Replace("'", "''") + "'");

                                }

                                // If the record and the default are both blank, a session value
                                // saved under Field_<column> is used for this combo.
                                if (Session["Field_" + columnName] != null && ComboValue == "")
                                {
                                    ComboValue = Session["Field_" + columnName].ToString();
                                }

                                BindDropDown(ref DropDownList1, otherDb);

                                // The value is selected only when an item with that value exists
                                // after binding. This avoids an exception from setting
                                // SelectedValue to a missing value.
                                if (!String.IsNullOrEmpty(ComboValue) && DropDownList1.Items.FindByValue(ComboValue) != null)
                                {
                                    DropDownList1.SelectedValue = ComboValue;
                                }
                                // Equality here also holds when both are empty, so nothing is
                                // appended for a blank value.
                                if (DropDownList1.SelectedValue == ComboValue)
                                {
                                    addedSelect = true;
                                }
                                else if (!String.IsNullOrEmpty(ComboValue) && addedSelect == false) // If value not found in master_list but value exist in table.
                                {
                                    // A stored value missing from the bound list is appended and
                                    // selected, so the record's value is still shown and kept.
                                    DropDownList1.Items.Add(ComboValue.Trim());
                                    addedSelect = true;
                                    DropDownList1.SelectedValue = ComboValue.Trim();
                                }
                            }
                            else
                            {
                                // For a static list, a "--Select--" item with an empty value sits
                                // at index 0, followed by each comma-separated entry, trimmed.
                                string[] textList = otherDb.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (var q in textList)
                                {
                                    DropDownList1.Items.Add(q.Trim());
                                }

                                // Matching compares against the entries as split, before trimming.
                                foreach (string t in textList)
                                {
                                    if (ComboValue == t)
                                    {
                                        DropDownList1.SelectedValue = ComboValue;
                                        addedSelect = true;
                                        break;
                                    }
                                }

                                if (!String.IsNullOrEmpty(ComboValue) && addedSelect == false) // If value not found in master_list but value exist in table.
                                {
                                    DropDownList1.Items.Add(ComboValue.Trim());
                                    addedSelect = true;
                                    DropDownList1.SelectedValue = ComboValue.Trim();
                                }
                            }
                        }
                        else if (controlType == "List Box")
                        {
                            // List boxes and radio lists are set through
                            // FunctionClassObj.SelectValue, using the raw column text.
                            ListBox1 = (ListBox)PlaceHolder_Master.FindControl(columnName);
                            if (ListBox1 != null)
                            {
                                FunctionClassObj.SelectValue(ref ListBox1, data);
                            }
                        }
                        else if (controlType == "Radio Button")
                        {
                            RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(columnName);
                            if (RadioButtonList1 != null)
                            {
                                FunctionClassObj.SelectValue(ref RadioButtonList1, data);
                            }
                        }
                        else if (controlType == "Check Box")
                        {
                            CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(columnName);
                            // The box is only ever checked here, when StringToBool returns "1". A
                            // box already checked stays checked for a false value.
                            if (CheckBox1 != null && FunctionClassObj.StringToBool(data) == "1")
                            {
                                CheckBox1.Checked = true;
                            }
                        }
                        else if (controlType == "Date Time Picker")
                        {
                            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(columnName);
                            if (TextBox1 != null)
                            {
                                if (data.Trim() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    // The first ten characters are cut at the first space and
                                    // split on '/', and the first two parts are swapped, turning
                                    // dd/MM/yyyy into MM/dd/yyyy. Text shorter than ten
                                    // characters, or without two slashes, throws and skips the
                                    // field.
                                    string date = data.ToString().Substring(0, 10);
                                    if (date.IndexOf(' ') > 0)
                                    {
                                        date = date.Substring(0, date.IndexOf(' '));
                                    }
                                    string[] sDate = new string[3];
                                    sDate = date.Split('/');
                                    TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                                }
                            }
                        }
                    }
                }
                catch { }
            }
            // The log trail is loaded for the process, campaign and master IDs, each parsed with
            // StringToInt. The same three arguments are stored on pnlLog, and the panel is shown
            // only when rows come back.
            dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
            pnlLog.Attributes.Add("GetLogTrail", FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            if (dtProcessLogTemp.Rows.Count > 0)
            {
                pnlLog.Visible = true;
            }
            else
            {
                pnlLog.Visible = false;
            }
        }
    }

    /// <summary>
    /// Master_Id is taken from the text of cell 1 of the chosen row, so it depends on that grid
    /// column holding Master_Id.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        string masterId = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString().Replace("'", "''");
        GetProcessMasterLog("Master");

        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + masterId + "'");
        DisplayData(dt);

        // After the record is shown, a session phone number overrides the loaded one. When hiding
        // is on, the number is masked to its last four digits only if it is longer than four
        // characters; for example, "12345678" shows "******5678".
        if (Hide_Phone_No.Checked)
        {
            Phone_No_Lable.Visible = Phone_No.Visible = false;
            if (Session["Phone_No"] != null)
            {
                Phone_No.Text = Session["Phone_No"].ToString();
            }
            if (Phone_No.Text.Length > 4)
            {
                lblPhoneNoHide.Text = "******" + Phone_No.Text.Substring(Phone_No.Text.Length - 4, 4);
                Phone_No_Lable.Visible = true;
            }
        }
        else
        {
            Phone_No_Lable.Visible = Phone_No.Visible = true;
        }
        // dtProcessMaster is replaced again, this time with every I-Frame field regardless of
        // Agent_Visible. Each frame's src is rebuilt using only the fixed placeholders;
        // record-column placeholders are not substituted here.
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Control_Type='I-Frame' ORDER BY Order_No");
        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            myFrame = (HtmlGenericControl)Page.FindControl(dtProcessMaster.Rows[i]["Field_Description"].ToString());
            string myURL = dtProcessMaster.Rows[i]["Remarks"].ToString();
            myURL = myURL.ToLower().Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_" + lblprocessid.Text + "_Master on File_" + lblprocessid.Text + "_Master.File_Id = c1.File_Id WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text)));
            DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            myURL = myURL.Replace("@did_no@", DID_No.Text);
            myURL = myURL.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
            myURL = myURL.Replace("@campaign_id@", lblCampaignId.Text);
            myURL = myURL.Replace("@master_id@", Master_Id.Text);
            myURL = myURL.Replace("@agent_name@", Session["Agent_Name"].ToString());
            myFrame.Attributes.Remove("src");
            myFrame.Attributes.Add("src", myURL);
            UpdatePanelIframe.Update();
        }
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Opens the branch details in a new window only when the branch dropdown's value is not "0".
    /// </summary>
    protected void lnkShowCenterDetails_Click(object sender, EventArgs e)
    {
        if (SANBranch_Master.SelectedValue != "0")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('BranchDetail.aspx?BranchId=" + SANBranch_Master.SelectedValue + "','BranchDetails','height=400,width=500,resizable=yes')", true);
        }
    }

    /// <summary>
    /// Sends the templates configured for the selected call status and process. Templates with an
    /// Other_Field are kept when the named control's text matches Other_Field_Value, compared
    /// case-insensitively, trimmed and with quotes removed. Templates without a value are added
    /// once, and the result is made distinct. Each message is filled, cut to Max_Length, sent to
    /// the collected numbers through the row's channel and logged.
    /// </summary>
    protected void SendSMS()
    {
        DataTable dtSMSTemplate = FunctionClassObj.GetData("SELECT WhatsApp_Attachement,SendMsg_From,Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master WITH(NOLOCK) JOIN SMS_Disposition WITH(NOLOCK) ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);
        // Clone copies only the columns, so dtTemp starts empty with the template schema.
        dtTemp = dtSMSTemplate.Clone();
        for (int i = 0; i < dtSMSTemplate.Rows.Count; i++)
        {
            try
            {
                string strOtherField = dtSMSTemplate.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(strOtherField))
                {
                    string strOtherFldValue = dtSMSTemplate.Rows[i]["Other_Field_Value"].ToString();
                    string strControlId = Page.FindControl(strOtherField).GetType().ToString();
                    if (strControlId == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox txtBox = (TextBox)Page.FindControl(strOtherField);
                        if (txtBox != null && strOtherFldValue.ToLower().Trim().Replace("'", "") == txtBox.Text.ToLower().Trim().Replace("'", ""))
                        {
                            // The filter takes every template row with this Other_Field_Value, not
                            // only row i. Repeated merges of the same rows are removed later by
                            // the distinct step.
                            dtTemp.Merge(FunctionClassObj.FilterRecords(dtSMSTemplate, "Other_Field_Value='" + strOtherFldValue + "'"));
                        }
                    }
                    else
                    {
                        DropDownList ddlBox = (DropDownList)Page.FindControl(strOtherField);
                        if (ddlBox != null && strOtherFldValue.ToLower().Trim().Replace("'", "") == ddlBox.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.Merge(FunctionClassObj.FilterRecords(dtSMSTemplate, "Other_Field_Value='" + strOtherFldValue + "'"));
                        }
                    }
                }
                // Templates with a blank or null Other_Field_Value are merged once, on the last
                // row. An exception earlier in that last iteration skips this merge.
                if (dtSMSTemplate.Rows.Count == (i + 1))
                {
                    dtTemp.Merge(FunctionClassObj.FilterRecords(dtSMSTemplate, "Other_Field_Value='' OR Other_Field_Value IS NULL"));
                }
            }
            catch { }
        }
        // ToTable(true) keeps only rows that differ in at least one column, removing the
        // duplicates from repeated merges.
        dtTemp = dtTemp.DefaultView.ToTable(true);

        if (dtTemp.Rows.Count > 0 && dtTemp.Columns.Contains("Template_Text"))
        {
            for (int I = 0; dtTemp.Rows.Count > I; I++)
            {
                string EmailCc = "";
                string message = dtTemp.Rows[I]["Template_Text"].ToString();
                message = FillSMSEmailTemplateWithData_new(message, out EmailCc, "", "SMS");
                // A Max_Length of 0 means no limit. Otherwise longer text is cut; for example, a
                // 200-character message with Max_Length 160 keeps its first 160 characters.
                if (message.Length > Convert.ToInt32(dtTemp.Rows[I]["Max_Length"]) && Convert.ToInt32(dtTemp.Rows[I]["Max_Length"]) != 0)
                {
                    message = message.Substring(0, Convert.ToInt32(dtTemp.Rows[I]["Max_Length"]));
                }
                string numbers = "";
                // For the client, the dialed number is preferred over Phone_No. Only a number that
                // passes IsMobileNo is used.
                if (Convert.ToBoolean(dtTemp.Rows[I]["Send_To_Client"]))
                {
                    if (FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()) || FunctionClassObj.IsMobileNo(lblDialedPhone_No.Text.Trim()))
                    {
                        numbers = FunctionClassObj.IsMobileNo(lblDialedPhone_No.Text.Trim()) ? lblDialedPhone_No.Text.Trim() : FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()) ? Phone_No.Text.Trim() : "";
                    }
                }

                // Other_No is appended as stored. Because the list is split on commas later,
                // several comma-separated numbers there each get a message.
                if (dtTemp.Rows[I]["Other_No"].ToString() != "" && dtTemp.Rows[I]["Other_No"] != DBNull.Value)
                {
                    if (numbers != "")
                    {
                        numbers += ",";
                    }
                    numbers += dtTemp.Rows[I]["Other_No"].ToString();
                }

                // Default_No_Field names a text box in PlaceHolder_Master. Its number is added
                // only when it passes IsMobileNo.
                if (dtTemp.Rows[I]["Default_No_Field"].ToString() != "" && dtTemp.Rows[I]["Default_No_Field"].ToString() != "--Select--")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[I]["Default_No_Field"].ToString());
                    if (TextBox1 != null && FunctionClassObj.IsMobileNo(TextBox1.Text.Trim()))
                    {
                        if (numbers != "")
                        {
                            numbers += ",";
                        }
                        numbers += TextBox1.Text.Trim();
                    }
                }

                // The branch phone is added only when a branch beyond the first dropdown item is
                // selected and the template sends to branches.
                if (SANBranch_Master.SelectedIndex > 0 && Convert.ToBoolean(dtTemp.Rows[I]["Send_To_Branch"]))
                {
                    string branchPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                    if (branchPhoneNo != "")
                    {
                        if (numbers != "")
                        {
                            numbers += ",";
                        }
                        numbers += branchPhoneNo;
                    }
                }

                if (!string.IsNullOrEmpty(numbers))
                {
                    string[] splitNumbers = numbers.Split(',');
                    for (int j = 0; splitNumbers.Length > j; j++)
                    {
                        string result = "";
                        // "SMS" uses Authentication_String, and "WhatsApp" uses WhatsApp_API, with
                        // a file when an attachment path is set. Any other channel value sends
                        // both, logging the SMS result inside the branch and the WhatsApp result
                        // below.
                        if (dtTemp.Rows[I]["SendMsg_From"].ToString() == "SMS")
                        {
                            result = FunctionClassObj.SendSMS(dtProcess.Rows[0]["Authentication_String"].ToString(), splitNumbers[j], message);
                        }
                        else if (dtTemp.Rows[I]["SendMsg_From"].ToString() == "WhatsApp")
                        {
                            if (string.IsNullOrEmpty(dtTemp.Rows[I]["WhatsApp_Attachement"].ToString()))
                            {
                                result = FunctionClassObj.SendSMS(dtProcess.Rows[0]["WhatsApp_API"].ToString(), splitNumbers[j], message);
                            }
                            else
                            {
                                result = FunctionClassObj.SendWhatsAppFile(Server.MapPath(dtTemp.Rows[I]["WhatsApp_Attachement"].ToString()), dtProcess.Rows[0]["WhatsApp_API"].ToString(), splitNumbers[j], message);
                            }
                        }
                        else
                        {
                            result = FunctionClassObj.SendSMS(dtProcess.Rows[0]["Authentication_String"].ToString(), splitNumbers[j], message);
                            FunctionClassObj.generateSMSLog(splitNumbers[j], message.Replace("'", "''"), result.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), dtTemp.Rows[I]["SendMsg_From"].ToString(), dtTemp.Rows[I]["WhatsApp_Attachement"].ToString());
                            if (!string.IsNullOrEmpty(dtTemp.Rows[I]["WhatsApp_Attachement"].ToString()))
                            {
                                result = FunctionClassObj.SendWhatsAppFile(Server.MapPath(dtTemp.Rows[I]["WhatsApp_Attachement"].ToString()), dtProcess.Rows[0]["WhatsApp_API"].ToString(), splitNumbers[j], message);
                            }
                            else
                            {
                                result = FunctionClassObj.SendSMS(dtProcess.Rows[0]["WhatsApp_API"].ToString(), splitNumbers[j], message);
                            }
                        }
                        FunctionClassObj.generateSMSLog(splitNumbers[j], message.Replace("'", "''"), result.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), dtTemp.Rows[I]["SendMsg_From"].ToString(), dtTemp.Rows[I]["WhatsApp_Attachement"].ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends one message from the template named by DIDTemplate_Id to lblDIDMobile_No and logs it.
    /// Nothing is sent when no template row exists or the number is empty.
    /// </summary>
    protected void SendDIDSMS()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Template_Text FROM Template_Master WITH(NOLOCK) WHERE Template_Id = '" + DIDTemplate_Id.Text + "'");
        if (dtTemp.Rows.Count > 0)
        {
            string Cc = "";
            string templateText = dtTemp.Rows[0]["Template_Text"].ToString();
            string message = FillSMSEmailTemplateWithData_new(templateText, out Cc, "", "SMS");
            if (lblDIDMobile_No.Text != "")
            {
                string result = FunctionClassObj.SendSMS(dtProcess.Rows[0]["Authentication_String"].ToString(), lblDIDMobile_No.Text, message);
                FunctionClassObj.generateSMSLog(lblDIDMobile_No.Text, message.Replace("'", "''"), result.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
            }
        }
    }
}
