/*
 * Code-behind for a call-handling page. It loads a process record into dynamically built field
 * controls and sends SMS and email messages picked by the chosen call status. Choosing a record
 * from a link or from a search-grid row runs DisplayData, which reuses or inserts the master row,
 * fills the controls listed in Process_Master and binds the log trail. SendSMS and SendEmail read
 * templates joined to the selected disposition, keep the rows whose optional condition matches a
 * page control, build a comma-joined recipient list and hand each message to FunctionClassObj,
 * logging the result. ExecuteURL fills <<token>> placeholders in Save_Url and opens the result in
 * a popup. Most queries paste lblprocessid.Text into SQL and into the Process_<pid>_Master table
 * name, so it must hold the numeric process id first.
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

public partial class Calltransfer1 : MyDataPage
{
    /// <summary>
    /// Handles a record link: the link's CommandArgument carries the Master_Id. The handler loads
    /// that record into the form, selects its branch, refreshes both update panels and shows the
    /// modal popup.
    /// </summary>
    protected void lnkSelect_Click(object sender, EventArgs e)
    {
        LinkButton lb = (LinkButton)sender;
        if (lb != null)
        {
            // Single quotes are doubled because the id is placed inside a single-quoted SQL
            // literal below.
            string sMasterId = lb.CommandArgument.ToString().Replace("'", "''");
            // Fills dtProcessMaster from ViewState when cached, otherwise from the Agent_Visible
            // field list. DisplayData later reloads it with the Agent_Editable list before using
            // it.
            if (ViewState["dtProcessMaster"] != null)
                dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
            else
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " and Agent_Visible = 1 ORDER BY Order_No");
            // The branch dropdown is set from the record's Branch_Id before DisplayData runs, so
            // ExecuteURL and SendSMS/SendEmail later see the record's branch.
            FunctionClassObj.SelectValue(ref SANBranch_Master, FunctionClassObj.ExecuteScalarString("SELECT Branch_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + sMasterId + "'"));
            DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + sMasterId + "'"));

            // Both update panels are refreshed explicitly so the partial postback redraws the
            // filled form and the search area before the popup opens.
            UpdatePanel1.Update();
            Search.Update();
            ModalPopupExtender1.Show();
        }
    }
    /// <summary>
    /// Copies the first row of dataTableMaster into the page: the id and phone labels, the campaign
    /// serial number and every editable field control. It then binds the record's log trail. It
    /// does nothing when the table has no rows. Every value is read from row 0 only.
    /// </summary>
    public void DisplayData(DataTable dataTableMaster)
    {
        if (dataTableMaster.Rows.Count > 0)
        {
            Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
            Phone_No.Text = dataTableMaster.Rows[0]["Phone_No"].ToString();
            Phone_No.Text = dataTableMaster.Rows[0]["Phone_No"].ToString();

            // If this process has any row with Duplicate_No_In_Process = 0, the shown Master_Id is
            // kept. Otherwise a new master row is inserted for the phone number and its new
            // identity becomes the Master_Id. Either way the serial number from getCampaignSrNo is
            // stored in both the session and lblSrNo.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND Pid = " + lblprocessid.Text) > 0)
            {
                Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            else
            {
                // SCOPE_IDENTITY() in the same batch returns the identity of the row just
                // inserted, which becomes the Master_Id used for the serial number and the log
                // trail below.
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,SAN_InsertDate,SAN_FileName) VALUES('" + Phone_No.Text.Replace("'", "''") + "',GETDATE(),'Incoming Call');SELECT SCOPE_IDENTITY();"); ;
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }

            // Only fields marked Agent_Editable are filled. Each field's Field_Name is both the
            // column read from the master row and the id of the control inside PlaceHolder_Master.
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Editable = 1 ORDER BY Order_No");
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                var controlType = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                // I-Frame fields have no stored value to show, so they are skipped. Any
                // Control_Type not listed below is also left untouched.
                if (controlType != "I-Frame")
                {
                    // Reading dataTableMaster.Rows[0][Field_Name] needs every editable Field_Name
                    // to exist as a column of the process master table.
                    string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString(), sValue = dataTableMaster.Rows[0][Field_Name].ToString();
                    if (controlType == "Text Box")
                    {
                        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(Field_Name);
                        if (TextBox1 != null)
                            TextBox1.Text = sValue;
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(Field_Name);
                        if (DropDownList1 != null)
                            FunctionClassObj.SelectValue(ref DropDownList1, sValue);
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = (ListBox)PlaceHolder_Master.FindControl(Field_Name);
                        if (ListBox1 != null)
                            FunctionClassObj.SelectValue(ref ListBox1, sValue);
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(Field_Name);
                        if (RadioButtonList1 != null)
                            FunctionClassObj.SelectValue(ref RadioButtonList1, sValue);
                    }
                    else if (controlType == "Check Box")
                    {
                        // The check box is ticked only when StringToBool returns the string "1"
                        // for the stored value.
                        CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(Field_Name);
                        if (CheckBox1 != null)
                            CheckBox1.Checked = FunctionClassObj.StringToBool(sValue) == "1";
                    }
                    else if (controlType == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(Field_Name);
                        if (TextBox1 != null)
                        {
                            if (sValue.Trim() == "")
                                TextBox1.Text = "";
                            else
                            {
                                // Takes the first 10 characters, cuts at the first space if one
                                // remains, splits on '/', and swaps the first two parts. A value
                                // shaped A/B/C is shown as B/A/C. The stored value must have at
                                // least 10 characters and two slashes.
                                string Date1 = sValue.ToString().Substring(0, 10);
                                if (Date1.IndexOf(' ') > 0)
                                    Date1 = Date1.Substring(0, Date1.IndexOf(' '));
                                string[] s = new string[3];
                                s = Date1.Split('/');
                                TextBox1.Text = s[1] + "/" + s[0] + "/" + s[2];
                            }
                        }
                    }
                }
            }
            // GetLogTrail is run with the process, campaign and current Master_Id, which may be
            // the id just inserted above. Its rows fill gvLogTable.
            dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
        }
    }
    /// <summary>
    /// Handles selection in the search grid: the Master_Id is read from the second cell of the
    /// chosen row. Unlike lnkSelect_Click, this path does not set the branch dropdown or refresh
    /// the update panels.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        string sMaster_Id = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString().Replace("'", "''");

        if (ViewState["dtProcessMaster"] != null)
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        else
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        // DisplayData does nothing when no master row matches, but the popup is still shown.
        DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + sMaster_Id + "'"));
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Opens the branch detail page in a popup for the selected branch. A selected value of "0"
    /// opens nothing.
    /// </summary>
    protected void lnkShowCenterDetails_Click(object sender, EventArgs e)
    {
        if (SANBranch_Master.SelectedValue != "0")
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('BranchDetail.aspx?BranchId=" + SANBranch_Master.SelectedValue + "','BranchDetails','height=400,width=500,resizable=yes')", true);
    }
    /// <summary>
    /// Builds the save URL from the Save_Url template. Fixed tokens are replaced first. The
    /// remaining &lt;&lt;Field_Name&gt;&gt; tokens are then collected and replaced from the
    /// matching master or log field control. The result is stored in Session["smsTemplate"] and
    /// opened in a popup window.
    /// </summary>
    protected void ExecuteURL()
    {
        bool MasterFieldPresent = false;
        string sName = string.Empty;
        string Save_Url_Value = Save_Url.Text;
        int i = 0, j = 0, z = 0;
        // Fixed placeholders are replaced before the scan below, so only field-name tokens are
        // left to collect.
        Save_Url_Value = Save_Url_Value.Replace("<<Pid>>", lblprocessid.Text);
        Save_Url_Value = Save_Url_Value.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
        Save_Url_Value = Save_Url_Value.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
        Save_Url_Value = Save_Url_Value.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
        Save_Url_Value = Save_Url_Value.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
        Save_Url_Value = Save_Url_Value.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
        Save_Url_Value = Save_Url_Value.Replace("<<Extension_No>>", txtExtensionNo.Text);
        // The recording file name is looked up from the extension row for the extension number
        // typed on the page.
        Save_Url_Value = Save_Url_Value.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT rec_file_name FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));  
        // The attempt count is the number of log rows for this Master_Id in the process's own log
        // table.
        Save_Url_Value = Save_Url_Value.Replace("<<SAN_No_Of_Attempet>>", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
        // The call-back value joins the date text and the selected hour and minute items as "date
        // HH:MM".
        Save_Url_Value = Save_Url_Value.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

        // Collects token names. For "a=<<Name>>&b=<<City>>", the first '<' is at 2, so j becomes
        // 4; '>' is at 8, giving "Name"; i moves to 10. The next pass gives "City". The loop stops
        // when no further '<' or '>' is found.
        while (Save_Url_Value.Length > i)
        {
            j = Save_Url_Value.IndexOf("<", i);
            if (j > 0)
            {
                j = j + 2;
                z = Save_Url_Value.IndexOf(">", j);
                if (z > 0)
                    sName = sName + " " + Save_Url_Value.Substring(j, z - j);
            }
            if (j == -1 || z == -1)
                break;
            i = z + 2;
        }
        // sName begins with a space, so the split also yields an empty first entry, which is
        // looked up like any other name.
        String[] strArray = sName.Split(' ');


        for (int y = 0; strArray.Length > y; y++)
        {
            // MasterFieldPresent decides whether the name is next searched in the log field list.
            MasterFieldPresent = false;
            // Each name is first looked up among the process's master fields. Its Control_Type
            // picks which control in PlaceHolder_Master supplies the value.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + strArray[y].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0)
            {
                MasterFieldPresent = true;
                switch (dtMain.Rows[0]["Control_Type"].ToString())
                {
                    // Text-based controls supply trimmed text with quotes doubled, and list
                    // controls supply their selected item's text. A missing control turns the
                    // token into an empty string. Check Box and Radio Button types match no case,
                    // so their tokens stay in the URL.
                    case "Phone No":
                        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        break;
                    case "Text Box":
                        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        break;
                    case "Combo Box":
                        DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (DropDownList1 != null)
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        else
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        break;
                    case "List Box":
                        ListBox1 = (ListBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (ListBox1 != null)
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                        else
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        break;
                    case "Date Time Picker":
                        TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        break;
                }
            }

            // Names not defined as master fields are looked up among the log fields, and their
            // values come from controls in PlaceHolder_Log with the same per-type rules.
            if (!MasterFieldPresent)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + strArray[y].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    switch (dtMain.Rows[0]["Control_Type"].ToString())
                    {
                        case "Phone No":
                            TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                            if (TextBox1 != null)
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            break;
                        case "Text Box":
                            TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                            if (TextBox1 != null)
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            break;
                        case "Combo Box":
                            DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                            if (DropDownList1 != null)
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                            else
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            break;
                        case "List Box":
                            ListBox1 = (ListBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                            if (ListBox1 != null)
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                            else
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            break;
                        case "Date Time Picker":
                            TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                            if (TextBox1 != null)
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                Save_Url_Value = Save_Url_Value.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            break;
                    }
                }
            }
        }

        // The finished URL is kept in the session and also opened. JavaScriptStringEncode keeps
        // quotes in field values from breaking the window.open string.
        Session["smsTemplate"] = Save_Url_Value;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(Save_Url_Value) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
    }
    /// <summary>
    /// Sends the SMS templates linked to the selected call status for this process. A template row
    /// is kept when it has no Other_Field, or when its Other_Field control's value matches
    /// Other_Field_Value. Each kept template is filled, cut to length and sent once to all of its
    /// recipients joined by commas.
    /// </summary>
    protected void SendSMS()
    {
        // dtTemp1 holds every template joined to the disposition. dtTemp gets the same columns
        // with no rows, and rows are copied into it only when their condition matches.
        DataTable dtTemp1 = FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);
        dtTemp = dtTemp1.Clone();
        for (int x = 0; x < dtTemp1.Rows.Count; x++)
        {
            // Any exception in this block drops that template row silently, including a missing
            // control, since GetType() on a null FindControl result throws.
            try
            {
                string sEmailControlId = dtTemp1.Rows[x]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(sEmailControlId))
                {
                    string SOtherValue = dtTemp1.Rows[x]["Other_Field_Value"].ToString();
                    // The control's runtime type picks the comparison. Any type other than TextBox
                    // is treated as a DropDownList and compared on its selected item's text.
                    // Comparison ignores case, surrounding spaces and single quotes.
                    string strControlType = Page.FindControl(sEmailControlId).GetType().ToString();
                    if (strControlType == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox txtTemp = (TextBox)Page.FindControl(sEmailControlId);
                        if (txtTemp != null && SOtherValue.ToLower().Trim().Replace("'", "") == txtTemp.Text.ToLower().Trim().Replace("'", ""))
                            dtTemp.ImportRow(dtTemp1.Rows[x]);
                    }
                    else
                    {
                        DropDownList drpTemp = (DropDownList)Page.FindControl(sEmailControlId);
                        if (drpTemp != null && SOtherValue.ToLower().Trim().Replace("'", "") == drpTemp.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                            dtTemp.ImportRow(dtTemp1.Rows[x]);
                    }
                }
                else
                    dtTemp.ImportRow(dtTemp1.Rows[x]);
            }
            catch (Exception Ex) { }
        }

        // Nothing is sent when no template row survived the filter.
        if (dtTemp.Rows.Count > 0 && dtTemp.Columns.Contains("Template_Text"))
            for (int x = 0; dtTemp.Rows.Count > x; x++)
            {
                string strSMSTemplate = FillSMSTemplateWithData(dtTemp.Rows[x]["Template_Text"].ToString());
                // Max_Length 0 means no limit. With Max_Length 160 and a filled text of 200
                // characters, only the first 160 are sent.
                if (strSMSTemplate.Length > Convert.ToInt32(dtTemp.Rows[x]["Max_Length"]) && Convert.ToInt32(dtTemp.Rows[x]["Max_Length"]) != 0)
                    strSMSTemplate = strSMSTemplate.Substring(0, Convert.ToInt32(dtTemp.Rows[x]["Max_Length"]));

                string Phone_No_Send = "";
                // The caller's number is added only when Send_To_Client is set and IsMobileNo
                // accepts the trimmed Phone_No text.
                if (Convert.ToBoolean(dtTemp.Rows[x]["Send_To_Client"]) && FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()))
                    Phone_No_Send = Phone_No.Text.Trim();

                // A null Other_No gives "" from ToString(), so the first test alone already skips
                // it.
                if (dtTemp.Rows[x]["Other_No"].ToString() != "" && dtTemp.Rows[x]["Other_No"] != DBNull.Value)
                {
                    if (Phone_No_Send != "")
                        Phone_No_Send += ",";
                    Phone_No_Send += dtTemp.Rows[x]["Other_No"].ToString();
                }
                // Default_No_Field names a text box in PlaceHolder_Master whose mobile number is
                // added. Both "" and "--Select--" mean no field.
                if (dtTemp.Rows[x]["Default_No_Field"].ToString() != "" && dtTemp.Rows[x]["Default_No_Field"].ToString() != "--Select--")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[x]["Default_No_Field"].ToString());
                    if (TextBox1 != null && FunctionClassObj.IsMobileNo(TextBox1.Text.Trim()))
                    {
                        if (Phone_No_Send != "")
                            Phone_No_Send += ",";
                        Phone_No_Send += TextBox1.Text.Trim();
                    }
                }
                // The branch number is added only when a branch other than the first list item is
                // selected and the template asks for it.
                if (SANBranch_Master.SelectedIndex > 0 && Convert.ToBoolean(dtTemp.Rows[x]["Send_To_Branch"]))
                {
                    string sBranchNo = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                    if (sBranchNo != "")
                    {
                        if (Phone_No_Send != "")
                            Phone_No_Send += ",";
                        Phone_No_Send += sBranchNo;
                    }
                }

                // The process's Authentication_String is passed to SendSMS, and the result text is
                // logged with the recipients, message, agent and campaign.
                if (Phone_No_Send != "")
                {
                    string Result = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'"), Phone_No_Send, strSMSTemplate);
                    FunctionClassObj.generateSMSLog(Phone_No_Send, strSMSTemplate.Replace("'", "''"), Result.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
                }
            }
    }

    /// <summary>
    /// Sends one SMS from the template whose id is in DIDTemplate_Id to the number in
    /// lblDIDMobile_No. Unlike SendSMS, there is no disposition filter and no length cut.
    /// </summary>
    protected void SendDIDSMS()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + DIDTemplate_Id.Text.Replace("'", "''") + "'");
        if (dtTemp.Rows.Count > 0)
        {
            string strSMSTemplate = FillSMSTemplateWithData(dtTemp.Rows[0]["Template_Text"].ToString());

            // An empty lblDIDMobile_No sends nothing and writes no log.
            if (lblDIDMobile_No.Text != "")
            {
                string Result = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'"), lblDIDMobile_No.Text, strSMSTemplate);
                FunctionClassObj.generateSMSLog(lblDIDMobile_No.Text, strSMSTemplate.Replace("'", "''"), Result.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
            }
        }
    }

    /// <summary>
    /// Sends the email templates linked to the selected call status for this process. Conditional
    /// rows, those with an Other_Field, are sent when their control matches. Unconditional rows are
    /// sent only when no conditional row matched.
    /// </summary>
    public void SendEmail()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value FROM Email_Template JOIN Email_Disposition ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);

        bool RowMatched = false;
        // dtEmail keeps the full query result while dtTemp is replaced by an empty copy of its
        // columns to collect the matches.
        DataTable dtEmail = dtTemp;
        dtTemp = dtEmail.Clone();
        for (int x = 0; x < dtEmail.Rows.Count; x++)
        {
            try
            {
                string sEmailControlId = dtEmail.Rows[x]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(sEmailControlId))
                {
                    string SOtherValue = dtEmail.Rows[x]["Other_Field_Value"].ToString();
                    string strControlType = Page.FindControl(sEmailControlId).GetType().ToString();
                    if (strControlType == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox txtTemp = (TextBox)Page.FindControl(sEmailControlId);
                        if (txtTemp != null && SOtherValue.ToLower().Trim().Replace("'", "") == txtTemp.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.ImportRow(dtEmail.Rows[x]);
                            RowMatched = true;
                        }
                    }
                    else
                    {
                        DropDownList drpTemp = (DropDownList)Page.FindControl(sEmailControlId);
                        if (drpTemp != null && SOtherValue.ToLower().Trim().Replace("'", "") == drpTemp.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp.ImportRow(dtEmail.Rows[x]);
                            RowMatched = true;
                        }
                    }
                }
            }
            catch (Exception Ex)
            { }
        }
        // If any conditional row matched, rows without a condition value are not sent. For
        // example, a matching row plus an unconditional row sends only the matching one.
        if (!RowMatched)
            dtTemp = FunctionClassObj.FilterRecords(dtEmail, "Other_Field_Value='' OR Other_Field_Value IS NULL");
        
        for (int x = 0; dtTemp.Rows.Count > x; x++)
        {
            string strEmailBody = FillEmailTemplateWithData(dtTemp.Rows[x]["Email_Content"].ToString());

            string Email_Id = "";
            // The client address comes from the text box named by Default_Email_Field. The address
            // is not validated here.
            if (Convert.ToBoolean(dtTemp.Rows[x]["Send_To_Client"]) && dtTemp.Rows[x]["Default_Email_Field"].ToString() != "")
            {
                TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[x]["Default_Email_Field"].ToString());
                if (TextBox1 != null)
                    Email_Id = TextBox1.Text.Trim();
            }

            if (dtTemp.Rows[x]["Other_Email"].ToString() != "" && dtTemp.Rows[x]["Other_Email"] != DBNull.Value)
            {
                if (Email_Id != "")
                    Email_Id += ",";
                Email_Id += dtTemp.Rows[x]["Other_Email"].ToString();
            }
            // Unlike SendSMS, the branch address is looked up whenever Send_To_Branch is set,
            // using the branch dropdown's selected value.
            if (Convert.ToBoolean(dtTemp.Rows[x]["Send_To_Branch"]))
            {
                string sBranchMail = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                if (sBranchMail != "")
                {
                    if (Email_Id != "")
                        Email_Id += ",";
                    Email_Id += sBranchMail;
                }
            }
            // Rows that end with no recipients are skipped. The body is HTML-decoded before it
            // goes to the account-based overload.
            if (Email_Id != "")
                SendEmail(dtTemp.Rows[x]["Account_Id"].ToString(), Email_Id, dtTemp.Rows[x]["Email_Subject"].ToString(), Server.HtmlDecode(strEmailBody));
        }
    }

    /// <summary>
    /// Sends the template in lblEmailTemplate_Id to lblEmail_Id from the account in lblAccount_Id.
    /// Content and subject come from two separate lookups of the same template.
    /// </summary>
    public void SendDIDEmail()
    {
        string strEmailBody = FillEmailTemplateWithData(FunctionClassObj.ExecuteScalarString("SELECT Email_Content FROM Email_Template WHERE Email_Template_Id = " + lblEmailTemplate_Id.Text));
        SendEmail(lblAccount_Id.Text, lblEmail_Id.Text, FunctionClassObj.ExecuteScalarString("SELECT Email_Subject FROM Email_Template WHERE Email_Template_Id = " + lblEmailTemplate_Id.Text), Server.HtmlDecode(strEmailBody));
    }

    /// <summary>
    /// Looks up the sending account's SMTP settings, sends the message through
    /// FunctionClassObj.SendMail and logs the returned text. When the account id matches no row, an
    /// error entry is logged in place of sending.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate)
    {
        // StringToInt turns the account id to an integer before it is quoted into the query, so
        // non-numeric ids become whatever StringToInt returns.
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dtMailDetail.Rows.Count > 0)
        {
            string strData = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true, dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, strData, lblagentName.Text, account_Id);
        }
        else
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id);
    }

    /// <summary>
    /// Opens the text of a field text box as a URL in a new window. The button's ID minus its first
    /// four characters is the text box's ID in PlaceHolder_Master. Any exception is shown in the
    /// page's error panel.
    /// </summary>
    protected void Open_Click(object sender, EventArgs e)
    {
        try
        {
            Button btn = (Button)sender;
            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(btn.ID.Substring(4));

            if (TextBox1 != null && TextBox1.Text != "")
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = Ex.Message;
        }
    }

    /// <summary>
    /// Page method for client script that returns, as a string, how many Admin_Extention_Master
    /// rows have this extension in the 'Wrapup' CRM state. A null extension is treated as empty.
    /// Being static, it cannot use the page's FunctionClassObj, so it creates its own.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetCRMState(string sExtentionNo)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        return FunctionClassObj.ExecuteScalarString("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE CRM_State = 'Wrapup' AND Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }
}
