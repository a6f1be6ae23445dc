/*
 * Sends SMS and email notifications for the selected call status, searches contact records, loads
 * a chosen record into the page's dynamic controls, and starts phone calls. SendSMS and SendEmail
 * read the templates tied to the call status and process, keep the rows whose condition matches a
 * control's current value, fill each template from page data, join the recipients with commas,
 * then send and log. btnSearch_Click builds a query over tables whose names contain the process
 * id, and adds conditions from the search controls described by dtProcessMaster. The dial handlers
 * check the do-not-call list, request a dial URL on the host stored in Company_Setup, and stamp
 * the start time.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ContactMaster : MyDataPage
{
    #region "SendSMS"
    /// <summary>
    /// Runs once per disposition row for the selected call status, so one status can send several
    /// SMS messages to different recipient lists.
    /// </summary>
    protected void SendSMS()
    {
        // Apostrophes in the call status text are doubled so the status can sit inside the SQL
        // string literal.
        DataTable dataTable = FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblProcessId.Text + "");

        // Clone copies the schema but no rows, so ImportRow and Merge below can add matching rows
        // to the shared dtTemp field.
        dtTemp = dataTable.Clone();

        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            try
            {
                // A row with an Other_Field is conditional and is kept only if the named control
                // holds Other_Field_Value; rows without one are skipped here and added by the
                // merge after the last row.
                string strOtherField = dataTable.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(strOtherField))
                {
                    string strValue = dataTable.Rows[i]["Other_Field_Value"].ToString();
                    // If FindControl finds nothing, GetType throws, the empty catch swallows it,
                    // and that row is simply not imported.
                    string name = Page.FindControl(strOtherField).GetType().ToString();

                    if (name == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox TextBoxTemp = (TextBox)Page.FindControl(strOtherField);
                        // Case, surrounding spaces and apostrophes are ignored on both sides, so a
                        // stored "O'Neil " matches a typed "oneil".
                        if (TextBoxTemp != null && strValue.ToLower().Trim().Replace("'", "") == TextBoxTemp.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.ImportRow(dataTable.Rows[i]);
                        }
                    }
                    else //For Combo Box
                    {
                        // Any control that is not a TextBox is cast to DropDownList; any other
                        // control type throws and the row is skipped.
                        DropDownList DropDownListTemp = (DropDownList)Page.FindControl(strOtherField);
                        if (DropDownListTemp != null && strValue.ToLower().Trim().Replace("'", "") == DropDownListTemp.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.ImportRow(dataTable.Rows[i]);
                        }
                    }
                }

            }
            catch (Exception)
            {

            }

            // Runs only on the last pass, after the try, so rows with an empty or null
            // Other_Field_Value are appended after the matched rows even if the last row threw; an
            // empty table never reaches this.
            if (dataTable.Rows.Count == i + 1) //Add blank records at the end
            {
                dtTemp.Merge(FunctionClassObj.FilterRecords(dataTable, "Other_Field_Value='' OR Other_Field_Value IS NULL"));
            }
        }

        // The column check guards against a table that lacks the template column.
        if (dtTemp.Rows.Count > 0 && dtTemp.Columns.Contains("Template_Text"))
        {
            for (int i = 0; dtTemp.Rows.Count > i; i++)
            {
                string message = FillSMSTemplateWithData(dtTemp.Rows[i]["Template_Text"].ToString());

                //Cut message to maximum length
                if (message.Length > Convert.ToInt32(dtTemp.Rows[i]["Max_Length"]) && Convert.ToInt32(dtTemp.Rows[i]["Max_Length"]) != 0)
                {
                    // A Max_Length of 0 means no limit; with Max_Length 160, a 200-character
                    // message keeps only its first 160 characters.
                    message = message.Substring(0, Convert.ToInt32(dtTemp.Rows[i]["Max_Length"]));
                }

                // Recipients are joined with commas in a fixed order: the client phone, then
                // Other_No, then the number in the default field, then the branch phone.
                string mobileNo = "";

                // The client's Phone_No is added only when the row allows it and IsMobileNo
                // accepts the trimmed text.
                if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Client"]) && FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()))
                {
                    mobileNo = Phone_No.Text.Trim();
                }

                if (dtTemp.Rows[i]["Other_No"].ToString() != "" && dtTemp.Rows[i]["Other_No"] != DBNull.Value)
                {
                    if (mobileNo != "")
                    {
                        mobileNo = mobileNo + ",";
                    }
                    mobileNo = mobileNo + dtTemp.Rows[i]["Other_No"].ToString();
                }

                // "--Select--" is the placeholder left when no default field was chosen, so it
                // counts as none.
                if (dtTemp.Rows[i]["Default_No_Field"].ToString() != "" && dtTemp.Rows[i]["Default_No_Field"].ToString() != "--Select--")
                {
                    // TextBox1 is a page-level field that is reused here and in DisplayData and
                    // the dial handlers; the number comes from the dynamic control named by
                    // Default_No_Field.
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[i]["Default_No_Field"].ToString());
                    if (TextBox1 != null && FunctionClassObj.IsMobileNo(TextBox1.Text.Trim()))
                    {
                        if (mobileNo != "")
                        {
                            mobileNo = mobileNo + ",";
                        }
                        mobileNo = mobileNo + TextBox1.Text.Trim();
                    }
                }

                // SelectedIndex 0 is the placeholder entry, so the branch phone is looked up only
                // after a real branch is picked.
                if (SANBranch_Master.SelectedIndex > 0 && Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Branch"]))
                {
                    string strBranchNo = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" +
                        FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                    if (strBranchNo != "")
                    {
                        if (mobileNo != "")
                        {
                            mobileNo = mobileNo + ",";
                        }
                        mobileNo = mobileNo + strBranchNo;
                    }
                }

                // With no recipient at all, nothing is sent and no log row is written; otherwise
                // the process's Authentication_String is passed to SendSMS, and the message and
                // response are logged with quotes doubled.
                if (mobileNo != "")
                {
                    //Send SMS - Using stored key authentication
                    string strResponse = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" +
                        FunctionClassObj.StringToInt(lblProcessId.Text) + "'"), mobileNo, message);

                    //Add Log record to database
                    FunctionClassObj.generateSMSLog(mobileNo, message.Replace("'", "''"), strResponse.Replace("'", "''"), Session["UserName"].ToString(), lblProcessId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
                }
            }
        }
    }
    #endregion
    #region "SendEmail"
    /// <summary>
    /// Works like SendSMS, but only for templates with Can_Admin_Send_Email = 1, and unconditional
    /// rows are imported inside the loop, so they keep the query's order rather than moving to the
    /// end.
    /// </summary>
    public void SendEmail()
    {
        DataTable dataTable = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value FROM Email_Template JOIN Email_Disposition ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID WHERE Can_Admin_Send_Email = 1 AND Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblProcessId.Text + "");

        // dtTemp is the same shared field that SendSMS fills; each method rebuilds it from a fresh
        // Clone, so results from one never leak into the other.
        dtTemp = dataTable.Clone();

        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            try
            {
                string strOtherField = dataTable.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(strOtherField))
                {
                    string strValue = dataTable.Rows[i]["Other_Field_Value"].ToString();
                    string name = Page.FindControl(strOtherField).GetType().ToString();

                    if (name == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox TextBoxTemp = (TextBox)Page.FindControl(strOtherField);
                        if (TextBoxTemp != null && strValue.ToLower().Trim().Replace("'", "") == TextBoxTemp.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.ImportRow(dataTable.Rows[i]);
                        }
                    }
                    else //For Combo Box
                    {
                        DropDownList DropDownListTemp = (DropDownList)Page.FindControl(strOtherField);
                        if (DropDownListTemp != null && strValue.ToLower().Trim().Replace("'", "") == DropDownListTemp.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.ImportRow(dataTable.Rows[i]);
                        }
                    }
                }
                else
                {
                    // A row without an Other_Field always qualifies.
                    dtTemp.ImportRow(dataTable.Rows[i]);
                }

            }
            catch (Exception)
            {

            }
        }

        for (int i = 0; dtTemp.Rows.Count > i; i++)
        {
            string strEmailContent = FillEmailTemplateWithData(dtTemp.Rows[i]["Email_Content"].ToString());
            string strEMailID = "";
            // The client address comes from the control named by Default_Email_Field and is used
            // only when Send_To_Client is set; unlike the SMS path, its format is not checked.
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Client"]) && dtTemp.Rows[i]["Default_Email_Field"].ToString() != "")
            {
                TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[i]["Default_Email_Field"].ToString());
                if (TextBox1 != null)
                {
                    strEMailID = TextBox1.Text.Trim();
                }
            }

            if (dtTemp.Rows[i]["Other_Email"].ToString() != "" && dtTemp.Rows[i]["Other_Email"] != DBNull.Value)
            {
                if (strEMailID != "")
                {
                    strEMailID = strEMailID + ",";
                }
                strEMailID = strEMailID + dtTemp.Rows[i]["Other_Email"].ToString();
            }

            // Unlike SendSMS, the branch is not checked for a selection here; the SelectedValue is
            // passed through StringToInt before the lookup.
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Branch"]))
            {
                string strBranchEmail = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                if (strBranchEmail != "")
                {
                    if (strEMailID != "")
                    {
                        strEMailID = strEMailID + ",";
                    }
                    strEMailID = strEMailID + strBranchEmail;
                }
            }

            if (strEMailID != "")
            {
                // The stored content is HTML-decoded before sending; the row's Account_Id picks
                // which mail account the overload below uses.
                SendEmail(dtTemp.Rows[i]["Account_Id"].ToString(), strEMailID, dtTemp.Rows[i]["Email_Subject"].ToString(), Server.HtmlDecode(strEmailContent));
            }
        }
    }

    /// <summary>
    /// Send Email
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate)
    {
        // The empty table is replaced by the query result on the next statement.
        DataTable dataTableEmailAccount = new DataTable();
        //.........Get Email Account Details from Database

        dataTableEmailAccount = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(System.Convert.ToString(account_Id)) + "'");

        // When no account row is found, a log entry with an empty sender and an error text is
        // written instead of sending.
        if (dataTableEmailAccount.Rows.Count > 0)
        {
            // The SMTP settings, sender address and credentials all come from the first account
            // row; the response text returned by SendMail is logged next.
            string strResponse = FunctionClassObj.SendMail(emailID, dataTableEmailAccount.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dataTableEmailAccount.Rows[0]["SMTP_Server"].ToString(), true, dataTableEmailAccount.Rows[0]["User_Name"].ToString(), dataTableEmailAccount.Rows[0]["Password"].ToString(), dataTableEmailAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dataTableEmailAccount.Rows[0]["SMTP_isSSL"].ToString()));
            FunctionClassObj.generateEMailLog(dataTableEmailAccount.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, strResponse, Session["UserName"].ToString(), account_Id);
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", Session["UserName"].ToString(), account_Id);
        }
    }

    /// <summary>
    /// Registers client script that opens Script.aspx in a separate resizable window when the
    /// response reaches the browser.
    /// </summary>
    protected void btnScript_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('Script.aspx','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
    }
    #endregion
    /// <summary>
    /// Shows the error panel with a fixed text; any earlier error text is replaced, unlike
    /// DisplayError, which appends.
    /// </summary>
    public void NoDialing()
    {
        ShowError.Visible = true;
        this.ErrorMessage.Text = "No Record Found In Campaign";
    }

    #region "Search"
    /// <summary>
    /// Builds a SELECT over the current process's tables and adds one AND condition for each filled
    /// search control; an empty condition set returns no rows.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // The fixed columns come first, followed by every configured field except I-Frame fields,
        // which have no column to select.
        string strSQLQuery = "SELECT Campaign_Name,File_" + lblProcessId.Text + "_Master.File_Name,Branch_Master.Branch_Name,t1.Master_Id,t1.Phone_No";

        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            if (dtProcessMaster.Rows[i]["Field_Type"].ToString() != "I-Frame")
                strSQLQuery = strSQLQuery + ",t1." + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "";
        }

        // Table names embed the process id, so process 7 reads Process_7_Master,
        // Campaign_7_Mapping and File_7_Master. The WHERE test on Campaign_Master.Process_Id drops
        // records that have no campaign mapping, because NULL never equals the id.
        // BranchCondition("t1") then adds the branch limit.
        strSQLQuery = strSQLQuery + " FROM Process_" + lblProcessId.Text + "_Master t1  LEFT OUTER JOIN Campaign_" + lblProcessId.Text + "_Mapping ON t1.Master_Id = Campaign_" + lblProcessId.Text +
              "_Mapping.Customer_Id LEFT JOIN Campaign_Master ON Campaign_" + lblProcessId.Text + "_Mapping.Campaign_Id = Campaign_Master.Campaign_Id LEFT JOIN File_" + lblProcessId.Text + "_Master ON File_" + lblProcessId.Text
              + "_Master.File_Id = Campaign_" + lblProcessId.Text + "_Mapping.File_Id LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = t1.Branch_Id WHERE Campaign_Master.Process_Id = " + lblProcessId.Text + "" + BranchCondition("t1");

        string strCondition = string.Empty;
        // Only fields flagged Allow_Filter = 1 get search conditions.
        dtProcessMasterUnique = FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1");

        if (((TextBox)PlaceHolder1.FindControl("Search_Master_ID")).Text.Trim() != "")
        {
            // StringToInt turns the typed master id into a number before it is placed in the SQL
            // without quotes.
            strCondition = strCondition + " AND Master_ID = " + FunctionClassObj.StringToInt(((TextBox)PlaceHolder1.FindControl("Search_Master_ID")).Text.Trim()) + "";
        }

        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            strCondition = strCondition + " AND Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
        }

        if (((DropDownList)PlaceHolder1.FindControl("Last_Disposition")).SelectedIndex > 0)
        {
            strCondition = strCondition + " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Last_Disposition")).SelectedValue.Replace("'", "''") + "'";
        }
        for (int i = 0; i < dtProcessMasterUnique.Rows.Count; i++)
        {
            string strFieldName = dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
            string strControlName = dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
            string strFieldType = dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();
            // A decimal field needs both bounds filled; the values are written with
            // InvariantCulture so the SQL literal always uses a period as the decimal separator.
            if (strFieldType == "Decimal") //Range filter for decimal
            {
                string strFromSearch = ((TextBox)Page.FindControl("From_Search_" + strFieldName)).Text.Trim().Replace("'", "");
                string strToSearch = ((TextBox)Page.FindControl("To_Search_" + strFieldName)).Text.Trim().Replace("'", "");

                if (strFromSearch != "" && strToSearch != "")
                {
                    strCondition = strCondition + " AND " + strFieldName + " BETWEEN " + FunctionClassObj.StringToDecimal(strFromSearch).ToString(System.Globalization.CultureInfo.InvariantCulture) + " AND " + FunctionClassObj.StringToDecimal(strToSearch).ToString(System.Globalization.CultureInfo.InvariantCulture) + ""; ;
                }
            }
            else if (strControlName == "Text Box")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + strFieldName)).Text.Trim() != "")
                {
                    // A text search matches anywhere in the column; apostrophes are removed rather
                    // than doubled.
                    strCondition = strCondition + " AND " + strFieldName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + strFieldName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (strControlName == "Combo Box")
            {
                string strValue = ((DropDownList)PlaceHolder1.FindControl("Search_" + strFieldName)).SelectedItem.Text;
                // "--Select--" means no filter for this field.
                if (strValue != "--Select--")
                {
                    strCondition = strCondition + " AND " + strFieldName + " = '" + strValue.Replace("'", "''") + "'";
                }
            }
            else if (strControlName == "List Box")
            {
                string strValue = ((ListBox)PlaceHolder1.FindControl("Search_" + strFieldName)).SelectedItem.Text;
                if (strValue != "--Select--")
                {
                    strCondition = strCondition + " AND " + strFieldName + " = '" + strValue.Replace("'", "''") + "'";
                }
            }
            else if (strControlName == "Radio Button")
            {

                // A radio button field always adds a condition, using the selected item's text.
                strCondition = strCondition + " AND " + strFieldName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + strFieldName)).SelectedItem.Text.Replace("'", "''") + "'";

            }
            else if (strControlName == "Check Box")
            {
                // Checked is written as its bool text, "True" or "False", which is compared as a
                // string.
                strCondition = strCondition + " AND " + strFieldName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + strFieldName)).Checked + "'";
            }
            else if (strControlName == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + strFieldName)).Text.Trim() != string.Empty)
                {
                    // The typed date is reformatted by ConvertMdy before the comparison.
                    strCondition = strCondition + " AND " + strFieldName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + strFieldName)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }

        // If no search control was filled, the WHERE 1 = 2 query binds an empty result that keeps
        // the master table's columns, so the grid stays empty rather than listing every record.
        if (!string.IsNullOrEmpty(strCondition))
        {
            gvSearchResult.DataSource = FunctionClassObj.GetData(strSQLQuery + strCondition + " ORDER BY Phone_No");
            gvSearchResult.DataBind();
        }
        else
        {
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE 1 = 2");
            gvSearchResult.DataBind();
        }

        // The modal search popup is shown again because the postback would otherwise close it.
        ModalPopupExtender1.Show();
    }
    #endregion

    #region "Fill data from modal"
    /// <summary>
    /// The link's CommandArgument carries the Master_Id of the grid row.
    /// </summary>
    protected void lnkSelect_Click(object sender, EventArgs e)
    {
        LinkButton lnkSelect = (LinkButton)sender;
        if (lnkSelect != null)
        {
            int strMasterID = FunctionClassObj.StringToInt(lnkSelect.CommandArgument.ToString());
            // Runs before the branch selection and DisplayData, which read the configured field
            // list.
            GetProcessMasterProcessLogFields();
            FunctionClassObj.SelectValue(ref SANBranch_Master, FunctionClassObj.ExecuteScalarString("SELECT Branch_Id FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + strMasterID + "'"));
            DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + strMasterID + "'"));
            // Both update panels are refreshed so the loaded record and the search area show up
            // while the popup stays open.
            UpdatePanel1.Update();
            Search.Update();
            ModalPopupExtender1.Show();
        }
    }

    #region "Display data from selected record to contols"
    /// <summary>
    /// Reads only the first row of the table, so an empty table throws on Rows[0]; each configured
    /// field is written to the control in PlaceHolder_Master that has the same name, and missing
    /// controls are skipped.
    /// </summary>
    public void DisplayData(DataTable dataTableMaster)
    {
        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            string strColumnName = dtProcessMaster.Rows[i]["Field_Name"].ToString();//Column Name 
            string strData = dataTableMaster.Rows[0][strColumnName].ToString();//Particular Column Data
            string strControlName = dtProcessMaster.Rows[i]["Control_Type"].ToString();//Contol Type
            if (strControlName == "Text Box")
            {
                TextBox1 = (TextBox)PlaceHolder_Master.FindControl(strColumnName);//Find particular control
                if (TextBox1 != null)
                {
                    TextBox1.Text = strData;
                }
            }
            else if (strControlName == "Combo Box")
            {
                DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(strColumnName);
                if (DropDownList1 != null)
                {
                    FunctionClassObj.SelectValue(ref DropDownList1, strData);
                }
            }
            else if (strControlName == "List Box")
            {
                ListBox1 = (ListBox)PlaceHolder_Master.FindControl(strColumnName);
                if (ListBox1 != null)
                {
                    FunctionClassObj.SelectValue(ref ListBox1, strData);
                }
            }
            else if (strControlName == "Radio Button")
            {
                RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(strColumnName);
                if (RadioButtonList1 != null)
                {
                    FunctionClassObj.SelectValue(ref RadioButtonList1, strData);
                }
            }
            else if (strControlName == "Check Box")
            {
                CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(strColumnName);
                if (CheckBox1 != null)
                {
                    // StringToBool returns "1" for a true value; anything else clears the box.
                    if (FunctionClassObj.StringToBool(strData) == "1")
                    {
                        CheckBox1.Checked = true;
                    }
                    else
                    {
                        CheckBox1.Checked = false;
                    }
                }
            }
            else if (strControlName == "Date Time Picker")
            {
                TextBox1 = (TextBox)PlaceHolder_Master.FindControl(strColumnName);
                if (TextBox1 != null)
                {
                    if (strData.Trim() == "")
                    {
                        TextBox1.Text = "";
                    }
                    else
                    {
                        // Takes the first 10 characters, which throws for a shorter value, and
                        // cuts at a space to drop a time part that starts early when month or day
                        // has one digit. The month/day/year parts are then swapped to
                        // day/month/year, so "1/2/yyyy hh:mm" becomes "2/1/yyyy".
                        string strTempDate = strData.ToString().Substring(0, 10);
                        if (strTempDate.IndexOf(' ') > 0)
                        {
                            strTempDate = strTempDate.Substring(0, strTempDate.IndexOf(' '));
                        }
                        string[] date = new string[3];
                        date = strTempDate.Split('/');
                        TextBox1.Text = date[1] + "/" + date[0] + "/" + date[2];
                    }
                }
            }
        }
    }
    #endregion

    #endregion
    /// <summary>
    /// Reads the campaign name from cell 1 and the Master_Id from cell 4 of the chosen row, so
    /// these cell positions must match the grid's column order.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        string strCampaignId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString().Replace("'", "''") + "' ");

        // When the campaign name is not found, the current campaign id is kept and the log lookup
        // is not limited by campaign.
        if (string.IsNullOrEmpty(strCampaignId))
        {
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" +
                       gvSearchResult.Rows[e.NewSelectedIndex].Cells[4].Text.ToString() + "&LogId=" +
                       FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Log_Id FROM Process_" + lblProcessId.Text + "_Log WHERE Master_Id = '" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[4].Text.ToString().Replace("'", "''") + "' "), true);
        }
        else
        {
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + strCampaignId + "&MasterId=" +
                       gvSearchResult.Rows[e.NewSelectedIndex].Cells[4].Text.ToString() + "&LogId=" +
                       FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Log_Id FROM Process_" + lblProcessId.Text + "_Log WHERE Master_Id = '" + gvSearchResult.Rows[e.NewSelectedIndex].Cells[4].Text.ToString().Replace("'", "''") + "' AND Campaign_Id = " + strCampaignId), true);
        }
    }

    /// <summary>
    /// A SelectedValue of "0" means no branch was chosen, so no window opens.
    /// </summary>
    protected void lnkShowCenterDetails_Click(object sender, EventArgs e)
    {
        if (SANBranch_Master.SelectedValue != "0")
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('../BranchDetail.aspx?BranchId=" + SANBranch_Master.SelectedValue + "','BranchDetails','height=400,width=500,resizable=yes')", true);
    }

    #region "Dial Click"
    /// <summary>
    /// The unique id is stamped before the DNC check, so it changes even when the number is
    /// refused; DialPhoneNo stamps it only after the check passes.
    /// </summary>
    protected void Dial1_Click(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Phone_No.Text))
        {
            // The format gives date, time and fractional seconds, such as 8 digits, 6 digits and 4
            // digits joined by hyphens.
            lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
            if (!FunctionClassObj.IsDNCNumber(Phone_No.Text, FunctionClassObj.StringToInt(lblProcessId.Text)))
            {
                string strSIPAddress = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");

                // The dial is a background HTTP request to the host in Company_Setup, carrying the
                // agent extension from ExtentionNo() and the URL-escaped phone number.
                FunctionClassObj.ExecuteURLInBackground("http://" + strSIPAddress + "/dial.php?command=dial&ext=" + ExtentionNo() + "&number=" + Uri.EscapeDataString(Phone_No.Text));
                // The chained assignment gives both session keys and both labels the same
                // timestamp text.
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
            }
            else
            {
                ShowError.Visible = true;
                this.ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
            }
        }
    }

    /// <summary>
    /// Dials the number from a field's textbox; the button's id without its first four characters
    /// names that textbox, so a button "DialMobile" reads the "Mobile" control.
    /// </summary>
    protected void Dial_Click(object sender, EventArgs e)
    {
        try
        {
            Button ButtonTempDial = (Button)sender;

            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(ButtonTempDial.ID.Substring(4));
            // StringToDecimal returning 0 is treated as no number, so an empty field or one that
            // does not read as a number is not dialed.
            if (TextBox1 != null && FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
            {
                // Hyphens are removed before the DNC check and the dial request.
                string strPhoneNo = TextBox1.Text.Replace("-", "");
                if (!FunctionClassObj.IsDNCNumber(strPhoneNo, FunctionClassObj.StringToInt(lblProcessId.Text)))
                {
                    string strSIPAddress = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");

                    FunctionClassObj.ExecuteURLInBackground("http://" + strSIPAddress + "/dial.php?command=dial&ext=" + ExtentionNo() + "&number=" + Uri.EscapeDataString(strPhoneNo));
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
                }
                else
                {
                    ShowError.Visible = true;
                    this.ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception, such as a sender that is not a Button, is shown in the error panel
            // instead of failing the page.
            ShowError.Visible = true;
            this.ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Dials a number passed in by the caller; an empty number does nothing and leaves lblUniqueId
    /// unchanged.
    /// </summary>
    protected void DialPhoneNo(string sPhoneNo)
    {
        if (!string.IsNullOrEmpty(sPhoneNo))
        {
            if (!FunctionClassObj.IsDNCNumber(sPhoneNo, FunctionClassObj.StringToInt(lblProcessId.Text)))
            {
                lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
                string strSIPAddress = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");

                FunctionClassObj.ExecuteURLInBackground("http://" + strSIPAddress + "/dial.php?command=dial&ext=" + ExtentionNo() + "&number=" + Uri.EscapeDataString(sPhoneNo));
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
            }
            else
            {
                ShowError.Visible = true;
                this.ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
            }
        }
    }
    #endregion
    #region "Campaign"
    protected void btnCampaignOk_Click(object sender, EventArgs e)
    {
        // LastSrNo is cleared before the page reloads for the chosen campaign.
        Session["LastSrNo"] = null;
        Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + ddlCampaign.SelectedValue, true);
    }
    #endregion
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // LastSrNo is reset even when the placeholder is chosen and no redirect follows.
        Session["LastSrNo"] = 0;
        if (ddlProcess.SelectedValue != "--Select--")
        {
            // Opens the page on the process's lowest Campaign_Id with MasterId=0.
            Response.Redirect("ContactMaster.aspx?processid=" + ddlProcess.SelectedValue + "&CampaignId=" +
            FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Campaign_Id FROM Campaign_Master WHERE Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " ORDER BY Campaign_Id") + "&MasterId=0", true);
        }
    }

    /// <summary>
    /// Appends to the existing error text, so repeated calls concatenate messages.
    /// </summary>
    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        this.ErrorMessage.Text = this.ErrorMessage.Text + error;
    }
    public override void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    protected void btnAdd_Click(object sender, ImageClickEventArgs e)
    {
        // lblAddRight holds the add permission as bool text, and Convert.ToBoolean reads it.
        if (Convert.ToBoolean(lblAddRight.Text))
        {
            Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=0&Mode=Add", true);
        }
        else
        {
            DisplayError("Access Denied!!");
        }
    }
}
