/*
 * Runs a modal record-search popup, loads a chosen call record into form controls built from
 * field-definition rows, and sends SMS messages tied to the call. btnSearch_Click turns the search
 * controls into an AND-chained filter on the process's master table and binds the matches to
 * gvSearchResult. lnkSelect_Click or a grid selection reads the record by Master_Id and passes it
 * to DisplayData. DisplayData either reuses that Master_Id or inserts a new master row, then fills
 * each control by its Control_Type, builds I-Frame URLs and binds the log trail. SendSMS and
 * SendDIDSMS read the filled form, lblprocessid, dtProcess and dtTemp.
 */
using System;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Builds a WHERE fragment from the search controls in PlaceHolder1, runs it against the
    /// process master table and shows the result in the popup grid. Field definitions must already
    /// be in dtProcessMaster, because the criteria loop reads its filtered rows.
    /// </summary>
    protected void btnSearch_Click(object sender, System.EventArgs e) {
        // Holds zero or more clauses, each starting with " AND ", so they can follow a fixed
        // "WHERE 1 = 1".
        string Condition = string.Empty;
        
        // Passes the filter expression Allow_Filter = 1 to FilterRecords. The loop below builds
        // one criterion per returned definition row.
        this.dtProcessMasterUnique = base.FunctionClassObj.FilterRecords(this.dtProcessMaster, "Allow_Filter = 1");
        
        // A non-empty phone search becomes an exact-match clause. Single quotes are doubled so the
        // typed value stays inside the SQL string literal.
        if ((((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl("Search_Phone_No"))).Text.Trim() != "")) {
            Condition = (" AND Phone_No = \'" 
                        + (((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl("Search_Phone_No"))).Text.Trim().Replace("\'", "\'\'") + "\'"));
        }
        
        // Master_Id search uses the same doubled-quote literal as the phone search.
        if ((((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl("Search_Master_Id"))).Text.Trim() != "")) {
            Condition = (" AND Master_Id = \'" 
                        + (((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl("Search_Master_Id"))).Text.Trim().Replace("\'", "\'\'") + "\'"));
        }
        
        int i;
        // Each definition row names a column (Field_Name). Field_Type and Control_Type decide
        // which search control is read and how its clause is written.
        for (i = 0; (i < this.dtProcessMasterUnique.Rows.Count); i = (i + 1)) {
            string strFieldName;
            strFieldName = this.dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
            string strControlType;
            strControlType = this.dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
            string strFieldType;
            strFieldType = this.dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();
            if ((strFieldType == "Decimal")) {
                string FromValue;
                // The range boxes are found through Page.FindControl by the ids From_Search_ and
                // To_Search_ plus the field name, not inside PlaceHolder1. Quotes are removed from
                // the text.
                FromValue = ((System.Web.UI.WebControls.TextBox)(this.Page.FindControl(("From_Search_" + strFieldName)))).Text.Trim().Replace("\'", "");
                string ToValue;
                ToValue = ((System.Web.UI.WebControls.TextBox)(this.Page.FindControl(("To_Search_" + strFieldName)))).Text.Trim().Replace("\'", "");
                decimal FromNumber;
                decimal ToNumber;
                // A clause is added only if both bounds are present and both parse as
                // invariant-culture decimals with an optional sign and point. Example: "1,000"
                // fails because thousands separators are not allowed, so the whole range is
                // skipped.
                if (((FromValue != "") 
                            && (ToValue != "")
                            && decimal.TryParse(FromValue, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out FromNumber)
                            && decimal.TryParse(ToValue, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out ToNumber))) {
                    // The raw trimmed strings are used once they pass TryParse. Example: field
                    // Amount, From "10", To "-2.5" gives " AND Amount BETWEEN 10 AND -2.5".
                    Condition = (((((Condition + " AND ") 
                                    + (strFieldName + " BETWEEN ")) 
                                    + (FromValue + " AND ")) 
                                    + ToValue));
                }
            }
            else {
                // Text boxes give an exact match. Here quotes are stripped rather than doubled, so
                // typing a'b searches for ab.
                if ((strControlType == "Text Box")) {
                    if ((((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).Text.Trim() != "")) {
                        Condition = ((Condition + " AND ") 
                                    + ((strFieldName + " =\'") 
                                    + (((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).Text.Trim().Replace("\'", "") + "\'")));
                    }
                }
                else {
                    if ((strControlType == "Combo Box")) {
                        // The combo criterion is skipped only when java_script contains '#' and
                        // By_other_Db is the string "True". Every other combo box is filtered.
                        if (((this.dtProcessMasterUnique.Rows[i]["java_script"].ToString().Contains("#") != true) 
                                    || (this.dtProcessMasterUnique.Rows[i]["By_other_Db"].ToString() != "True"))) {
                            string comboValue;
                            // Matches on the item's display text, not its value. The "--Select--"
                            // placeholder means no filter.
                            comboValue = ((System.Web.UI.WebControls.DropDownList)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).SelectedItem.Text;
                            if ((comboValue != "--Select--")) {
                                Condition = ((Condition + " AND ") 
                                            + ((strFieldName + " = \'") 
                                            + (comboValue.Replace("\'", "\'\'") + "\'")));
                            }
                        }
                    }
                    else {
                        if ((strControlType == "List Box")) {
                            string listBoxValue;
                            // A list box with nothing selected returns a null SelectedItem.
                            // Substituting a "--Select--" item lets the placeholder test below
                            // skip it.
                            listBoxValue = (((System.Web.UI.WebControls.ListBox)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).SelectedItem ?? new System.Web.UI.WebControls.ListItem("--Select--")).Text;
                            if ((listBoxValue != "--Select--")) {
                                Condition = ((Condition + " AND ") 
                                            + ((strFieldName + " = \'") 
                                            + (listBoxValue.Replace("\'", "\'\'") + "\'")));
                            }
                        }
                        else {
                            if ((strControlType == "Radio Button")) {
                                // Radio lists have no placeholder test. The selected item's text,
                                // with quotes doubled, is always appended.
                                Condition = ((Condition + " AND ") 
                                            + ((strFieldName + " = \'") 
                                            + (((System.Web.UI.WebControls.RadioButtonList)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).SelectedItem.Text.Replace("\'", "\'\'") + "\'")));
                            }
                            else {
                                if ((strControlType == "Check Box")) {
                                    // A check box always adds a clause, because Checked formats as
                                    // True or False. Any filterable check box therefore makes
                                    // Condition non-empty even when nothing was typed.
                                    Condition = (((Condition + " AND ") 
                                                    + (strFieldName + "=\'")) 
                                                    + (((System.Web.UI.WebControls.CheckBox)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).Checked + "\'"));
                                }
                                else {
                                    // A date criterion needs non-empty text. The value passes
                                    // through ConvertMdy and is then quoted as an exact match.
                                    if (((strControlType == "Date Time Picker") 
                                                && (((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).Text.Trim() != string.Empty))) {
                                        Condition = (((Condition + " AND ") 
                                                        + (strFieldName + "=\'")) 
                                                        + (base.FunctionClassObj.ConvertMdy(((System.Web.UI.WebControls.TextBox)(PlaceHolder1.FindControl(("Search_" + strFieldName)))).Text.Trim().Replace("\'", "")) + "\'"));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        // The query runs only when at least one clause was built. The leading "1 = 1" lets every
        // clause begin with " AND ".
        if ((string.IsNullOrEmpty(Condition) == false)) {
            System.Data.DataTable tableLog;
            tableLog = base.FunctionClassObj.GetData(("SELECT * FROM Process_" 
                            + (this.lblprocessid.Text + ("_Master WHERE 1 = 1 " + Condition))));
            // Hides the phone column by removing it from the result table before binding.
            if (this.Hide_Phone_No.Checked) {
                tableLog.Columns.Remove("Phone_No");
                tableLog.AcceptChanges();
            }

            this.gvSearchResult.DataSource = tableLog;
            this.gvSearchResult.DataBind();
        }
        else {
            System.Data.DataTable dt1;
            // With no criteria, "1 = 2" returns no rows but keeps the table's columns, so the grid
            // binds an empty result instead of the whole table.
            dt1 = base.FunctionClassObj.GetData(("SELECT * FROM Process_" + (this.lblprocessid.Text + "_Master WHERE 1 = 2")));
            this.gvSearchResult.DataSource = dt1;
            this.gvSearchResult.DataBind();
        }
        
        // The popup is shown again on each search postback so it stays open with the new results.
        this.ModalPopupExtender1.Show();
    }
    
    /// <summary>
    /// Handles a select link in the results. The link's CommandArgument carries the Master_Id of
    /// its row.
    /// </summary>
    protected void lnkSelect_Click(object sender, System.EventArgs e) {
        System.Web.UI.WebControls.LinkButton objNew;
        objNew = ((System.Web.UI.WebControls.LinkButton)(sender));
        if ((objNew != null)) {
            string strMasterId;
            strMasterId = objNew.CommandArgument.ToString();
            // Prefers the definition table cached in ViewState. If it is missing, it reloads only
            // agent-visible definitions in Order_No order.
            if ((this.ViewState["dtProcessMaster"] != null)) {
                this.dtProcessMaster = ((System.Data.DataTable)(this.ViewState["dtProcessMaster"]));
            }
            else {
                this.dtProcessMaster = base.FunctionClassObj.GetData(("SELECT * FROM Process_Master WHERE pid = " 
                            + (this.lblprocessid.Text + " and Agent_Visible = 1 ORDER BY Order_No")));
            }
            
            // To Set Drop Down Value.
            base.FunctionClassObj.SelectValue(ref this.SANBranch_Master, base.FunctionClassObj.ExecuteScalarString(("SELECT Branch_Id FROM Process_" 
                                + (this.lblprocessid.Text + ("_Master WHERE Master_Id = \'" 
                                + (strMasterId.Replace("\'", "\'\'") + "\'"))))));
            // Sets the branch dropdown from the record's Branch_Id, then passes the full record to
            // DisplayData. A Master_Id with no row gives an empty table, and DisplayData then
            // changes nothing.
            this.DisplayData(base.FunctionClassObj.GetData(("SELECT * FROM Process_" 
                            + (this.lblprocessid.Text + ("_Master WHERE Master_Id = \'" 
                            + (strMasterId.Replace("\'", "\'\'") + "\'"))))));
            // Both update panels are refreshed so the partial postback redraws the form and the
            // search area, and the popup is reopened.
            this.UpdatePanel1.Update();
            this.Search.Update();
            this.ModalPopupExtender1.Show();
        }
    }
    
    /// <summary>
    /// Loads row 0 of dataTableMaster into the form. It sets Master_Id and serial number, fills
    /// each defined control, sets I-Frame sources and binds the log trail. It needs dtProcess to
    /// hold the process row and Session["Agent_Name"] to be set.
    /// </summary>
    public void DisplayData(System.Data.DataTable dataTableMaster) {
        int i;
        string id_q;
        // An empty table leaves every control, label and session value unchanged.
        if ((dataTableMaster.Rows.Count > 0)) {
            // To refresh latest data in Form fields
            this.Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
            // The phone number is copied first, because the insert branch below stores it in the
            // new master row.
            this.Phone_No.Text = dataTableMaster.Rows[0]["Phone_No"].ToString();
            // To generate New rows in master table and assign Master id with automation of Sr. No.
            if (base.FunctionClassObj.StringToBoolean(this.dtProcess.Rows[0]["Duplicate_No_In_Process"].ToString())) {
                // When Duplicate_No_In_Process is true, the form keeps the selected record's
                // Master_Id. The serial number comes from getCampaignSrNo and is also kept in
                // Session["SrNo"].
                this.Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
                this.lblSrNo.Text = base.FunctionClassObj.getCampaignSrNo(base.FunctionClassObj.StringToInt(this.Master_Id.Text), base.FunctionClassObj.StringToInt(this.lblprocessid.Text), base.FunctionClassObj.StringToInt(this.lblCampaignId.Text), 1).ToString();
                this.Session["SrNo"] = this.lblSrNo.Text;
            }
            else {
                // Otherwise a new master row is inserted with only the phone number, the current
                // time and the file name 'Incoming Call'. SCOPE_IDENTITY returns its id, so
                // Master_Id now points to the new row while the other controls still show the
                // selected record's values.
                this.Master_Id.Text = base.FunctionClassObj.ExecuteScalarString(("INSERT INTO Process_" 
                                + (this.lblprocessid.Text + ("_Master(Phone_No,SAN_InsertDate,SAN_FileName) VALUES(\'" 
                                + (this.Phone_No.Text.Replace("\'", "\'\'") + "\',GETDATE(),\'Incoming Call\');SELECT SCOPE_IDENTITY();")))));
                this.lblSrNo.Text = base.FunctionClassObj.getCampaignSrNo(base.FunctionClassObj.StringToInt(this.Master_Id.Text), base.FunctionClassObj.StringToInt(this.lblprocessid.Text), base.FunctionClassObj.StringToInt(this.lblCampaignId.Text), 1).ToString();
                this.Session["SrNo"] = this.lblSrNo.Text;
            }
            
            // Reloads every field definition for the process, without the Agent_Visible filter.
            // This replaces any copy the caller put in dtProcessMaster.
            this.dtProcessMaster = base.FunctionClassObj.GetData(("SELECT * FROM Process_Master WHERE pid = " 
                            + (this.lblprocessid.Text + "  ORDER BY Order_No")));
            // Each definition is handled inside a try with an empty catch. A missing column, a
            // missing control or a bad value skips that field, and the remaining fields are still
            // filled.
            for (i = 0; (i < this.dtProcessMaster.Rows.Count); i = (i + 1)) {
                // START : To display data oin control.
                try {
                    string strControlType;
                    strControlType = this.dtProcessMaster.Rows[i]["Control_Type"].ToString();
                    if ((strControlType == "I-Frame")) {
                        // For an I-Frame row, Field_Description holds the id of the frame element
                        // and Remarks holds its URL template.
                        this.myFrame = ((System.Web.UI.HtmlControls.HtmlGenericControl)(this.Page.FindControl(this.dtProcessMaster.Rows[i]["Field_Description"].ToString())));
                        id_q = this.dtProcessMaster.Rows[i]["Remarks"].ToString();
                        // The whole template is lowercased before substitution, including its
                        // literal parts, so only lowercase @token@ names match. @file_name@ is
                        // looked up through the campaign mapping by the current serial number.
                        id_q = id_q.ToLower().Replace("@file_name@", base.FunctionClassObj.ExecuteScalarString(("SELECT File_Name FROM Campaign_" 
                                            + (this.lblprocessid.Text + ("_Mapping c1 JOIN File_" 
                                            + (this.lblprocessid.Text + ("_Master on File_" 
                                            + (this.lblprocessid.Text + ("_Master.File_Id = c1.File_Id WHERE SrNo = " 
                                            + base.FunctionClassObj.StringToInt(this.lblSrNo.Text))))))))));
                        // The DID number is looked up from the agent's extension. It is both
                        // written to the DID_No control and substituted into the URL.
                        this.DID_No.Text = base.FunctionClassObj.ExecuteScalarString(("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = \'" 
                                        + (this.txtExtensionNo.Text.Replace("\'", "\'\'") + "\'")));
                        id_q = id_q.Replace("@did_no@", this.DID_No.Text);
                        id_q = id_q.Replace("@crm_unique_id@", this.lblCRM_Unique_ID.Text);
                        id_q = id_q.Replace("@campaign_id@", this.lblCampaignId.Text);
                        // The fixed tokens are replaced before the column tokens. @master_id@
                        // therefore gets Master_Id.Text, which is the newly inserted id when
                        // duplicates are not allowed, not the selected record's column value.
                        id_q = id_q.Replace("@master_id@", this.Master_Id.Text);
                        id_q = id_q.Replace("@agent_name@", this.Session["Agent_Name"].ToString());
                        if ((dataTableMaster.Rows.Count > 0)) {
                            int k;
                            for (k = 0; (k < dataTableMaster.Columns.Count); k = (k + 1)) {
                                // Each column of the record fills its lowercased token. Example:
                                // column Phone_No holding 12345 turns "@phone_no@" into "12345".
                                // Substituted values keep their own case.
                                id_q = id_q.Replace(("@" + (dataTableMaster.Columns[k].ColumnName.ToLower() + "@")), dataTableMaster.Rows[0][dataTableMaster.Columns[k]].ToString());
                            }
                        }
                        
                        // The old src is removed before the new one is added, so the attribute
                        // holds a single value. UpdatePanelIframe is refreshed to send it.
                        this.myFrame.Attributes.Remove("src");
                        this.myFrame.Attributes.Add("src", id_q);
                        this.UpdatePanelIframe.Update();
                    }
                    else {
                        string strFieldName;
                        strFieldName = this.dtProcessMaster.Rows[i]["Field_Name"].ToString();
                        string strValue;
                        // The record value is read by the definition's Field_Name. A definition
                        // whose column is absent throws here, and the catch skips that field.
                        strValue = dataTableMaster.Rows[0][strFieldName].ToString();
                        if ((strControlType == "Text Box")) {
                            // Data controls are looked up inside PlaceHolder_Master by the field
                            // name. A null lookup leaves the field untouched.
                            this.TextBox1 = ((System.Web.UI.WebControls.TextBox)(this.PlaceHolder_Master.FindControl(strFieldName)));
                            if ((this.TextBox1 != null)) {
                                this.TextBox1.Text = strValue;
                            }
                        }
                        else {
                            if ((strControlType == "Combo Box")) {
                                this.DropDownList1 = ((System.Web.UI.WebControls.DropDownList)(this.PlaceHolder_Master.FindControl(strFieldName)));
                                // To Set Default value
                                string defaultValue;
                                // The default comes from the record's own value first. If that is
                                // empty, it comes from the definition's Default_Value, and later
                                // from the session.
                                defaultValue = dataTableMaster.Rows[0][strFieldName].ToString();
                                if (string.IsNullOrEmpty(defaultValue)) {
                                    defaultValue = this.dtProcessMaster.Rows[i]["Default_Value"].ToString();
                                }
                                
                                defaultValue = defaultValue.Trim();
                                // To Get Values for combo box
                                bool blnSelected;
                                blnSelected = false;
                                string cmb_strQuery;
                                cmb_strQuery = this.dtProcessMaster.Rows[i]["Combo_Value"].ToString();
                                // When By_Other_DB is true, Combo_Value is a SQL query that fills
                                // the list, rather than a comma list of items.
                                if (base.FunctionClassObj.StringToBoolean(this.dtProcessMaster.Rows[i]["By_Other_DB"].ToString())) {
                                    if (cmb_strQuery.Contains("@@")) {
                                        // Matches tokens of the form @@name@@ lazily, so a query
                                        // with two tokens yields two separate matches. Each is
                                        // replaced by a quoted value.
                                        string str_reg = "@@.*?.@@";
                                        System.Text.RegularExpressions.MatchCollection get_search_objects;
                                        get_search_objects = System.Text.RegularExpressions.Regex.Matches(cmb_strQuery, str_reg);
                                        foreach (System.Text.RegularExpressions.Match ss in get_search_objects) {
                                            try {
                                                string patt_val;
                                                patt_val = ss.Value.Replace("@@", "");
                                                // If dtProcessMaster_Act has rows, the token value
                                                // comes from the record's column of that name.
                                                // Otherwise it comes from the page control with that
                                                // id.
                                                if ((this.dtProcessMaster_Act.Rows.Count > 0)) {
                                                    cmb_strQuery = cmb_strQuery.Replace(ss.Value, ("\'" 
                                                                    + (dataTableMaster.Rows[0][patt_val].ToString().Replace("\'", "\'\'") + "\'")));

                                                }
                                                else {
                                                    // Textbox control
                                                    string get_control_type;
                                                    // Each token has its own try with an empty catch. A
                                                    // missing control or column leaves that token
                                                    // unreplaced in the query.
                                                    get_control_type = this.Page.FindControl(patt_val).GetType().ToString();
                                                    if ((get_control_type == "System.Web.UI.WebControls.TextBox")) {
                                                        System.Web.UI.WebControls.TextBox get_control_ref;
                                                        get_control_ref = ((System.Web.UI.WebControls.TextBox)(this.Page.FindControl(patt_val)));
                                                        if ((get_control_ref != null)) {
                                                            cmb_strQuery = cmb_strQuery.Replace(ss.Value, ("\'" + (get_control_ref.Text.Replace("\'", "\'\'") + "\'")));
                                                        }
                                                    }
                                                    else {
                                                        // Dropdown control
                                                        System.Web.UI.WebControls.DropDownList get_control;
                                                        // Any control that is not a TextBox is treated as a
                                                        // DropDownList, and its selected text is used.
                                                        get_control = ((System.Web.UI.WebControls.DropDownList)(this.Page.FindControl(patt_val)));
                                                        cmb_strQuery = cmb_strQuery.Replace(ss.Value, ("\'" + (get_control.SelectedItem.Text.Replace("\'", "\'\'") + "\'")));
                                                    }
                                                }
                                            }
                                            catch {
                                            }
                                        }
                                    }
                                    
                                    // A query of the form Parent#query makes this list depend on
                                    // another field. The part before '#' names that parent field.
                                    if (cmb_strQuery.Contains("#")) {
                                        string[] dymFields;
                                        dymFields = cmb_strQuery.Split(new char[] {'#'});
                                        string depValue;
                                        depValue = "";
                                        if (((dataTableMaster.Rows.Count > 0) 
                                                    && dataTableMaster.Columns.Contains(dymFields[0]))) {
                                            // The parent value comes from the record's column when
                                            // the column exists. Otherwise it comes from
                                            // Session["Field_" + parent] when the record gives
                                            // nothing.
                                            depValue = dataTableMaster.Rows[0][dymFields[0]].ToString();
                                        }
                                        
                                        if (((this.Session[("Field_" + dymFields[0].ToString())] != null) 
                                                    && (depValue == ""))) {
                                            depValue = this.Session[("Field_" + dymFields[0].ToString())].ToString();
                                        }
                                        
                                        // The part after the first '#' becomes the query, with
                                        // [Condition] replaced by an N'...' Unicode literal.
                                        // Example: "Region#SELECT x FROM t WHERE r = [Condition]"
                                        // with parent value East gives "... WHERE r = N'East'".
                                        cmb_strQuery = dymFields[1].Replace("[Condition]", ("N\'" + (depValue.Replace("\'", "\'\'") + "\'")));
                                    }

                                    // A value saved in Session["Field_" + name] is used as the
                                    // default only if the record and the definition gave none.
                                    if (((this.Session[("Field_" + strFieldName)] != null) 
                                                && (defaultValue == ""))) {
                                        defaultValue = this.Session[("Field_" + strFieldName)].ToString();
                                    }

                                    this.BindDropDown(ref this.DropDownList1, cmb_strQuery);
                                    // The default is selected by item value, and only if such an
                                    // item exists, so a missing value does not throw.
                                    if (((defaultValue != "") 
                                                && (this.DropDownList1.Items.FindByValue(defaultValue) != null))) {
                                        this.DropDownList1.SelectedValue = defaultValue;
                                    }

                                    // Equality also holds when both the selection and the default
                                    // are empty, which leaves the list as bound.
                                    if ((this.DropDownList1.SelectedValue == defaultValue)) {
                                        blnSelected = true;
                                    }
                                    else {
                                        if (((defaultValue != "") 
                                                    && (blnSelected != true))) {
                                            // A non-empty default that is not among the bound
                                            // items is added as a new item and selected, so the
                                            // stored value stays visible.
                                            this.DropDownList1.Items.Add(defaultValue.Trim());
                                            blnSelected = true;
                                            this.DropDownList1.SelectedValue = defaultValue.Trim();
                                        }
                                    }
                                }
                                else {
                                    // Without By_Other_DB, Combo_Value is a comma-separated item
                                    // list. Example: "Yes, No" gives the items "Yes" and "No".
                                    string[] strValues;
                                    strValues = cmb_strQuery.Split(new char[] {','});
                                    // The first item is the "--Select--" placeholder with an empty
                                    // value, so an unset field posts an empty string.
                                    this.DropDownList1.Items.Add("--Select--");
                                    this.DropDownList1.Items[0].Value = "";
                                    foreach (string strItem in strValues) {
                                        this.DropDownList1.Items.Add(strItem.Trim());
                                    }
                                    
                                    // Stops at the first list piece equal to the trimmed default
                                    // and selects it.
                                    foreach (string strItem in strValues) {
                                        if ((defaultValue == strItem)) {
                                            this.DropDownList1.SelectedValue = defaultValue;
                                            blnSelected = true;
                                            break;
                                        }
                                    }
                                    
                                    // A default not found in the list is appended and selected, as
                                    // for query-filled lists.
                                    if (((defaultValue != "") 
                                                && (blnSelected != true))) {
                                        this.DropDownList1.Items.Add(defaultValue.Trim());
                                        blnSelected = true;
                                        this.DropDownList1.SelectedValue = defaultValue.Trim();
                                    }
                                }
                            }
                            else {
                                if ((strControlType == "List Box")) {
                                    this.ListBox1 = ((System.Web.UI.WebControls.ListBox)(this.PlaceHolder_Master.FindControl(strFieldName)));
                                    if ((this.ListBox1 != null)) {
                                        // List boxes and radio lists delegate selection of the
                                        // stored value to SelectValue.
                                        base.FunctionClassObj.SelectValue(ref this.ListBox1, strValue);
                                    }
                                }
                                else {
                                    if ((strControlType == "Radio Button")) {
                                        this.RadioButtonList1 = ((System.Web.UI.WebControls.RadioButtonList)(this.PlaceHolder_Master.FindControl(strFieldName)));
                                        if ((this.RadioButtonList1 != null)) {
                                            base.FunctionClassObj.SelectValue(ref this.RadioButtonList1, strValue);
                                        }
                                    }
                                    else {
                                        if ((strControlType == "Check Box")) {
                                            this.CheckBox1 = ((System.Web.UI.WebControls.CheckBox)(this.PlaceHolder_Master.FindControl(strFieldName)));
                                            if ((this.CheckBox1 != null)) {
                                                // StringToBool returns a string here. The box is
                                                // checked only when that string is "1".
                                                this.CheckBox1.Checked = (base.FunctionClassObj.StringToBool(strValue) == "1");
                                            }
                                        }
                                        else {
                                            if ((strControlType == "Date Time Picker")) {
                                                this.TextBox1 = ((System.Web.UI.WebControls.TextBox)(this.PlaceHolder_Master.FindControl(strFieldName)));
                                                if ((this.TextBox1 != null)) {
                                                    // An empty stored date clears the box instead of
                                                    // reaching the Substring below, which would throw on
                                                    // short input.
                                                    if ((strValue.Trim() == "")) {
                                                        this.TextBox1.Text = "";
                                                    }
                                                    else {
                                                        string str;
                                                        // Takes the first 10 characters and cuts at the
                                                        // first space. A value shorter than 10 characters
                                                        // throws, and the catch leaves the box unchanged.
                                                        str = strValue.ToString().Substring(0, 10);
                                                        if ((str.IndexOf(' ') > 0)) {
                                                            str = str.Substring(0, str.IndexOf(' '));
                                                        }
                                                        
                                                        string[] bithday;
                                                        bithday = new string[3];
                                                        bithday = str.Split(new char[] {'/'});
                                                        // Swaps the first two '/' parts, turning
                                                        // day/month/year into month/day/year. Example:
                                                        // "d/m/yyyy h:mm" is cut to "d/m/yyyy" and shown as
                                                        // "m/d/yyyy".
                                                        this.TextBox1.Text = (bithday[1] + ("/" + (bithday[0] + ("/" + bithday[2]))));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch {
                }
            }
            // END : To display data oin control.
            // Start : To set data in Log details
            this.dtProcessLogTemp = base.FunctionClassObj.GetData(("EXEC GetLogTrail " 
                            + (base.FunctionClassObj.StringToInt(this.lblprocessid.Text) + ("," 
                            + (base.FunctionClassObj.StringToInt(this.lblCampaignId.Text) + ("," 
                            + (base.FunctionClassObj.StringToInt(this.Master_Id.Text) + "")))))));
            // The log rows come from the GetLogTrail procedure, called with the process, campaign
            // and master ids. Each id is converted to int before it is added.
            this.gvLogTable.DataSource = this.dtProcessLogTemp;
            this.gvLogTable.DataBind();
            // The panel carries the same comma-separated arguments, for example "3,7,120", in its
            // GetLogTrail attribute.
            this.pnlLog.Attributes.Add("GetLogTrail", (base.FunctionClassObj.StringToInt(this.lblprocessid.Text) + ("," 
                            + (base.FunctionClassObj.StringToInt(this.lblCampaignId.Text) + ("," 
                            + (base.FunctionClassObj.StringToInt(this.Master_Id.Text) + ""))))));
            // The log panel is shown only when the procedure returns at least one row.
            if ((this.dtProcessLogTemp.Rows.Count <= 0)) {
                this.pnlLog.Visible = false;
            }
            else {
                this.pnlLog.Visible = true;
            }
            // END : To set data in Log details
        }
    }
    
    /// <summary>
    /// Handles row selection in the results grid. It loads the chosen record, then rebuilds the
    /// I-Frame URLs.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e) {
        string strMasterId;
        // The Master_Id is read from the text of the row's second cell, so that column must hold
        // it.
        strMasterId = this.gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        if ((this.ViewState["dtProcessMaster"] != null)) {
            this.dtProcessMaster = ((System.Data.DataTable)(this.ViewState["dtProcessMaster"]));
        }
        else {
            this.dtProcessMaster = base.FunctionClassObj.GetData(("SELECT * FROM Process_Master WHERE pid = " 
                            + (this.lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No")));
        }
        
        System.Data.DataTable dt1;
        dt1 = base.FunctionClassObj.GetData(("SELECT * FROM Process_" 
                        + (this.lblprocessid.Text + ("_Master WHERE Master_Id = \'" 
                        + (strMasterId.Replace("\'", "\'\'") + "\'")))));
        // DisplayData may insert a new master row, so Master_Id.Text can differ from strMasterId
        // after this call.
        this.DisplayData(dt1);
        // Reloads only the I-Frame definitions, replacing dtProcessMaster, and sets each frame's
        // src from the now-current form values.
        this.dtProcessMaster = base.FunctionClassObj.GetData(("SELECT * FROM Process_Master WHERE pid = " 
                        + (this.lblprocessid.Text + " AND Control_Type=\'I-Frame\' ORDER BY Order_No")));
        int i;
        // Uses the same token substitution as DisplayData: lowercase template, fixed tokens first,
        // then one token per column of dt1.
        for (i = 0; (i < this.dtProcessMaster.Rows.Count); i = (i + 1)) {
            this.myFrame = ((System.Web.UI.HtmlControls.HtmlGenericControl)(this.Page.FindControl(this.dtProcessMaster.Rows[i]["Field_Description"].ToString())));
            string id_q;
            id_q = this.dtProcessMaster.Rows[i]["Remarks"].ToString();
            id_q = id_q.ToLower().Replace("@file_name@", base.FunctionClassObj.ExecuteScalarString(("SELECT File_Name FROM Campaign_" 
                                + (this.lblprocessid.Text + ("_Mapping c1 JOIN File_" 
                                + (this.lblprocessid.Text + ("_Master on File_" 
                                + (this.lblprocessid.Text + ("_Master.File_Id = c1.File_Id WHERE SrNo = " 
                                + base.FunctionClassObj.StringToInt(this.lblSrNo.Text))))))))));
            this.DID_No.Text = base.FunctionClassObj.ExecuteScalarString(("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = \'" 
                            + (this.txtExtensionNo.Text.Replace("\'", "\'\'") + "\'")));
            id_q = id_q.Replace("@did_no@", this.DID_No.Text);
            id_q = id_q.Replace("@crm_unique_id@", this.lblCRM_Unique_ID.Text);
            id_q = id_q.Replace("@campaign_id@", this.lblCampaignId.Text);
            id_q = id_q.Replace("@master_id@", this.Master_Id.Text);
            id_q = id_q.Replace("@agent_name@", this.Session["Agent_Name"].ToString());
            if ((dt1.Rows.Count > 0)) {
                int k;
                for (k = 0; (k < dt1.Columns.Count); k = (k + 1)) {
                    id_q = id_q.Replace(("@" + (dt1.Columns[k].ColumnName.ToLower() + "@")), dt1.Rows[0][dt1.Columns[k]].ToString());
                }
            }
            
            this.myFrame.Attributes.Remove("src");
            this.myFrame.Attributes.Add("src", id_q);
            this.UpdatePanelIframe.Update();
        }
        
        // Reopens the popup after the selection postback.
        this.ModalPopupExtender1.Show();
    }
    
    protected void lnkShowCenterDetails_Click(object sender, System.EventArgs e) {
        // A value of "0" means no branch is chosen, and nothing is opened.
        if ((this.SANBranch_Master.SelectedValue != "0")) {
            // Registers a client script that opens the branch detail page for the selected
            // Branch_Id in a 500 by 400 resizable window named BranchDetails.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(((System.Web.UI.Page)(this)), this.GetType(), "Script", ("window.open(\'BranchDetail.aspx?BranchId=" + (this.SANBranch_Master.SelectedValue + "\',\'BranchDetails\',\'height=400,width=500,resizable=yes\')")), true);
        }
    }
    
    /// <summary>
    /// Sends the SMS templates configured for the chosen call status. The form supplies the
    /// recipients and the template data, and each send is logged.
    /// </summary>
    protected void SendSMS() {
        System.Data.DataTable dtTemplate;
        // Reads every template row linked to the selected call status text for this process, along
        // with its recipient flags and its optional condition field and value.
        dtTemplate=FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);

        // Clone copies only the columns, so dtTemp starts empty with the template schema.
        dtTemp=dtTemplate.Clone();

        int i;
        for (i = 0; (i < dtTemplate.Rows.Count); i = (i + 1)) {
            try {
                string strOtherField;
                strOtherField = dtTemplate.Rows[i]["Other_Field"].ToString();
                // A row with Other_Field is conditional. It applies only when the page control
                // named by Other_Field holds Other_Field_Value.
                if ((string.IsNullOrEmpty(strOtherField) == false)) {
                    string OtherFieldValue;
                    OtherFieldValue = dtTemplate.Rows[i]["Other_Field_Value"].ToString();
                    string controlType;
                    // The control type is checked by name. Anything that is not a TextBox is read
                    // as a DropDownList's selected text.
                    controlType = Page.FindControl(strOtherField).GetType().ToString();
                    if ((controlType == "System.Web.UI.WebControls.TextBox")) {
                        System.Web.UI.WebControls.TextBox get_control;
                        get_control = ((System.Web.UI.WebControls.TextBox)(Page.FindControl(strOtherField)));
                        // The comparison ignores case, surrounding spaces and quotes. Example: "
                        // Yes " matches a configured value of yes.
                        if (((get_control != null) 
                                    && (OtherFieldValue.ToLower().Trim().Replace("\'", "") == get_control.Text.ToLower().Trim().Replace("\'", "")))) {
                            // Merges every template row with that value, not just this one. Two
                            // rows sharing a value therefore each add both rows.
                            dtTemp.Merge(base.FunctionClassObj.FilterRecords(dtTemplate, ("Other_Field_Value=\'" 
                                                + (OtherFieldValue.Replace("\'", "\'\'") + "\'"))));
                        }
                    }
                    else {
                        System.Web.UI.WebControls.DropDownList get_control;
                        get_control = ((System.Web.UI.WebControls.DropDownList)(Page.FindControl(strOtherField)));
                        if (((get_control != null) 
                                    && (OtherFieldValue.ToLower().Trim().Replace("\'", "") == get_control.SelectedItem.Text.ToLower().Trim().Replace("\'", "")))) {
                            dtTemp.Merge(base.FunctionClassObj.FilterRecords(dtTemplate, ("Other_Field_Value=\'" 
                                                + (OtherFieldValue.Replace("\'", "\'\'") + "\'"))));
                        }
                    }
                }
                
                // On the last iteration, the rows with no condition value are added, so
                // unconditional templates are included once.
                if ((dtTemplate.Rows.Count == (i + 1))) {
                    dtTemp.Merge(base.FunctionClassObj.FilterRecords(dtTemplate, "Other_Field_Value=\'\' OR Other_Field_Value IS NULL"));
                }
            }
            catch {
            }
        }
        
        // ToTable(true) keeps distinct rows. Example: two matching conditional rows merged twice
        // each give four rows, which become two.
        dtTemp = dtTemp.DefaultView.ToTable(true);
        if (((dtTemp.Rows.Count > 0) 
                    && dtTemp.Columns.Contains("Template_Text"))) {
            int i1;
            for (i1 = 0; (dtTemp.Rows.Count > i1); i1 = (i1 + 1)) {
                string strSMS;
                strSMS = this.FillSMSTemplateWithData(dtTemp.Rows[i1]["Template_Text"].ToString());
                // A non-zero Max_Length cuts the filled text. Example: 180 characters with
                // Max_Length 160 sends the first 160. A Max_Length of 0 means no limit.
                if (((strSMS.Length > System.Convert.ToInt32(dtTemp.Rows[i1]["Max_Length"])) 
                            && (System.Convert.ToInt32(dtTemp.Rows[i1]["Max_Length"]) != 0))) {
                    strSMS = strSMS.Substring(0, System.Convert.ToInt32(dtTemp.Rows[i1]["Max_Length"]));
                }
                
                // Client Number
                string lastNum;
                lastNum = "";
                // For the client, the dialed number is used if it is a mobile number. Otherwise
                // the record's phone is used if it is one.
                if (System.Convert.ToBoolean(dtTemp.Rows[i1]["Send_To_Client"])) {
                    if ((FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()) 
                                || FunctionClassObj.IsMobileNo(lblDialedPhone_No.Text.Trim()))) {
                        lastNum = (FunctionClassObj.IsMobileNo(lblDialedPhone_No.Text.Trim()) ? lblDialedPhone_No.Text.Trim() : (FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()) ? Phone_No.Text.Trim() : ""));
                    }
                }
                
                // Other_No is appended as stored, so it may add several numbers. Recipients are
                // joined with commas, as in "A,B".
                if ((((dtTemp.Rows[i1]["Other_No"].ToString() != "") 
                            && (dtTemp.Rows[i1]["Other_No"] != System.DBNull.Value)))) {
                    if ((lastNum != "")) {
                        lastNum = (lastNum + ",");
                    }
                    
                    lastNum = (lastNum + dtTemp.Rows[i1]["Other_No"].ToString());
                }
                
                // Default_No_Field names a text box in PlaceHolder_Master. Its text is added only
                // when it is a mobile number.
                if (((dtTemp.Rows[i1]["Default_No_Field"].ToString() != "") 
                            && (dtTemp.Rows[i1]["Default_No_Field"].ToString() != "--Select--"))) {
                    TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Master.FindControl(dtTemp.Rows[i1]["Default_No_Field"].ToString())));
                    if (((TextBox1 != null) 
                                && FunctionClassObj.IsMobileNo(TextBox1.Text.Trim()))) {
                        if ((lastNum != "")) {
                            lastNum = (lastNum + ",");
                        }
                        
                        lastNum = (lastNum + TextBox1.Text.Trim());
                    }
                }
                
                // Index 0 of the branch list counts as no branch. Otherwise, if the template sends
                // to the branch, the branch phone number is looked up and appended.
                if (((SANBranch_Master.SelectedIndex > 0) 
                            && System.Convert.ToBoolean(dtTemp.Rows[i1]["Send_To_Branch"]))) {
                    string sAN_Center_Number;
                    sAN_Center_Number = FunctionClassObj.ExecuteScalarString(("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = \'" 
                                    + (FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "\'")));
                    if ((sAN_Center_Number != "")) {
                        if ((lastNum != "")) {
                            lastNum = (lastNum + ",");
                        }
                        
                        lastNum = (lastNum + sAN_Center_Number);
                    }
                }
                
                // An SMS is sent only when at least one recipient was collected. One send covers
                // the whole comma list.
                if ((lastNum != "")) {
                    string returnResult;
                    returnResult = FunctionClassObj.SendSMS(dtProcess.Rows[0]["Authentication_String"].ToString(), lastNum, strSMS);
                    // The recipients, text, gateway result and agent name are logged with their
                    // quotes doubled.
                    FunctionClassObj.generateSMSLog(lastNum, strSMS.Replace("\'", "\'\'"), returnResult.Replace("\'", "\'\'"), lblagentName.Text.Replace("\'", "\'\'"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
                }
            }
        }
    }
    
    /// <summary>
    /// Sends the template named by DIDTemplate_Id to the number in lblDIDMobile_No and logs the
    /// result. It reuses the shared dtTemp.
    /// </summary>
    protected void SendDIDSMS() {
        dtTemp=FunctionClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id = '"+ DIDTemplate_Id.Text.Replace("'", "''") +"'");

        if (dtTemp.Rows.Count > 0)
        {
            // Only the first matching template row is used. With no row, nothing is sent.
            string strSMS = FillSMSTemplateWithData(dtTemp.Rows[0]["Template_Text"].ToString());

            // An empty number skips sending. Unlike SendSMS, the number is not checked with
            // IsMobileNo.
            if (lblDIDMobile_No.Text!= "")
            {
                // SendSMS runs while the arguments of generateSMSLog are evaluated, so the message
                // is sent before the log call, and its result is what gets logged.
                FunctionClassObj.generateSMSLog(lblDIDMobile_No.Text, strSMS.Replace("'", "''"), FunctionClassObj.SendSMS(dtProcess.Rows[0]["Authentication_String"].ToString(), lblDIDMobile_No.Text, strSMS).Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
            }

        }
    }
}
