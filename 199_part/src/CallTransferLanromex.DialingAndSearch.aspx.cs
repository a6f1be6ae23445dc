/*
 * Handles manual dialing, scheduled callbacks and customer search on the agent's call screen. Both
 * dial handlers check the number against the process's do-not-call list before updating CRM state
 * and the per-process Campaign_<pid>_Mapping table, and some call modes leave for
 * CallTransfer.aspx. CallBack repeatedly asks the getCallBack procedure for a due callback and
 * loads the first one whose number may be called. btnSearch_Click builds a filter from search
 * controls described by Process_Master rows and shows the results in a modal popup; picking a
 * result runs DisplayData, which fills the master form and the call trail grid. Page labels such
 * as lblprocessid, lblCampaignId and lblSrNo, together with Session, carry the state these
 * handlers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

public partial class CallTransferLanromex : MyDataPage
{
    #region Button Events
    /// <summary>
    /// Dials the number in Phone_No; an empty box does nothing.
    /// </summary>
    protected void Dial1_Click(object sender, EventArgs e)
    {
        if (Phone_No.Text != string.Empty)
        {
            // Time-based id in the form yyyyMMdd-HHmmss-ffff, passed to UpdateCRMState as this
            // call's identifier.
            lblUniqueId.Text = System.DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
            lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());            
            // A number on the do-not-call list skips the CRM update and the attempt count, but the
            // preview blocks below still run and mark the row dialed.
            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
            {
                //Update CRM
                UpdateCRMState("Manual", lblDialedPhone_No.Text.Trim(), lblUniqueId.Text);
                // ISNULL makes a NULL count act as 0, so the first attempt stores 1; the row is
                // picked by the SrNo label.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                // Keeps the on-screen attempt count in step with the database increment.
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }
            // Mode is compared in lower case here, so "Preview" and "preview" both match.
            if (lblCallMode.Text.ToLower() == "preview")
            {
                // One chained assignment gives the same timestamp string to the session start and
                // pick times and to both labels.
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = System.DateTime.Now.ToString();
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                // Here the mapping row is found by customer and campaign rather than SrNo, and
                // clearing Call_Again_Time drops any pending callback.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + Master_Id.Text + " AND Campaign_Id =" + lblCampaignId.Text);
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = System.DateTime.Now.ToString();
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + Master_Id.Text + " AND Campaign_Id =" + lblCampaignId.Text);
                // Unlike preview, previewdialing only relabels the save button and does not enable
                // the save buttons.
                imgBtnSave.Text = "Save";
            }
        }

    }
    /// <summary>
    /// Dials an alternate number; the textbox id is the button id without its first four
    /// characters, e.g. button "DialMobile" reads textbox "Mobile".
    /// </summary>
    protected void Dial_Click(object sender, EventArgs e)
    {
        try
        {
            Button imgbtn = (Button)sender;
            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(imgbtn.ID.Substring(4));
            // Skips when the textbox is missing or its value converts to zero.
            if (TextBox1 != null && FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
            {
                String alternateno = FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim());
                // Field definitions are reloaded so the master form can be validated and saved
                // before the page is left.
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
                // A failed SaveCheck stops here, before anything is saved or dialed.
                if (!this.SaveCheck(dtProcessMaster, PlaceHolder_Master)) return;
                this.SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
                // Both the primary and the alternate number must be clear of the do-not-call list.
                if (!FunctionClassObj.IsDNCNumber(FunctionClassObj.StringToPhoneNo(Phone_No.Text), FunctionClassObj.StringToInt(Session["pid"].ToString())) && !FunctionClassObj.IsDNCNumber(alternateno, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                {
                    // Exact, case-sensitive comparison, unlike Dial1_Click; the Visible parameter
                    // is 2 for preview, 1 for progressive and 0 for the other redirecting modes.
                    if (lblCallMode.Text == "preview")
                    {
                        // Redirect with endResponse true ends this request, so nothing after it
                        // runs; the caller id is encrypted while the alternate number travels as
                        // is.
                        Response.Redirect("~/CallTransfer.aspx?callmode=alternateno&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(Phone_No.Text)) + "&Alternateno=" + alternateno + "&MasterId=" + Master_Id.Text + "&Visible=2&CallLogAttempt=" + Call_Log_Attempt.Text, true);

                    }
                    else if (lblCallMode.Text == "progressive")
                    {
                        Response.Redirect("~/CallTransfer.aspx?callmode=alternateno&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(Phone_No.Text)) + "&Alternateno=" + alternateno + "&MasterId=" + Master_Id.Text + "&Visible=1&CallLogAttempt=" + Call_Log_Attempt.Text, true);
                    }
                    else if (lblCallMode.Text == "incomingcall" || lblCallBack.Text == "Dialer Incoming")
                    {
                        //Updae CRM
                        UpdateCRMState("Manual", alternateno, lblUniqueId.Text);
                        // Incoming calls stay on this page: only CRM is told about the alternate
                        // number and the on-screen attempt count rises, with no mapping-table
                        // update.
                        Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                    }
                    else
                    {
                        Response.Redirect("~/CallTransfer.aspx?callmode=alternateno&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(Phone_No.Text)) + "&Alternateno=" + alternateno + "&MasterId=" + Master_Id.Text + "&Visible=0&CallLogAttempt=" + Call_Log_Attempt.Text, true);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any failure in the steps above is shown in the page's error panel instead of
            // propagating.
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    #endregion

   


    #region Function
    /// <summary>
    /// Loads the next due callback into the screen and returns true, or returns false when none is
    /// left.
    /// </summary>
    public bool CallBack()
    {
        int i;
        // One id serves the whole loop, so the callback finally chosen is reported to CRM under
        // this id.
        lblUniqueId.Text = System.DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

        // Each pass asks getCallBack for a callback; rows on the do-not-call list are marked
        // dialed and the loop asks again.
        while (true)
        {
            // Cal Back Call Time
            this.dtProgressivedialing = FunctionClassObj.GetData("getCallBack @ProcessId = '" + this.lblprocessid.Text + "',@CampaignId = '" + Session["lstCamapignId"] + "',@AgentName = '" + this.lblagentName.Text + "'");


            // Exactly one row is expected; zero or several rows end the loop and the method
            // returns false.
            if (dtProgressivedialing.Rows.Count == 1)
            {
                // The do-not-call check uses Call_Again_PhoneNo, while the number shown comes from
                // the Phone_No column.
                if (!FunctionClassObj.IsDNCNumber(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
                {
                    // Reset so the last-campaign override below applies only when that setting is
                    // on and a campaign is found.
                    i = 0;
                    Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProgressivedialing.Rows[0]["Phone_No"].ToString());
                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                    Session["SrNo"] =lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                    lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";

                    Session["CallAgainType"] = lblCall_Again_Type.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString(); 
                    Session["CallBackPhoneNo"] = Phone_No.Text;
                    Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                    lblCampaignId.Text = dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();


                    // dtProcess holds the process settings row; this flag lets the customer's most
                    // recent logged campaign replace the callback's campaign.
                    if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]))
                    {
                        // Takes the campaign of the customer's latest log row and checks it still
                        // exists in Campaign_Master; a null scalar converts to 0.
                        i = Convert.ToInt32(FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id = (SELECT TOP 1 Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + dtProgressivedialing.Rows[0]["Master_Id"].ToString().Replace("'", "''") + "' ORDER BY Log_Id DESC)"));
                    }
                    // Example: latest log campaign 7 gives 7; with no log row i stays 0 and the
                    // callback row's campaign is kept.
                    lblCampaignId.Text = i > 0 ? i.ToString() : dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();

                    // Marks the row dialed and clears all callback fields, so this callback is not
                    // offered again.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    // Reported to CRM as an outgoing call on the callback number, not the
                    // displayed Phone_No.
                    UpdateCRMState("Outgoing", dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString(), lblUniqueId.Text);
                    
                    // Start and pick times come from the callback row, not the current time.
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = dtProgressivedialing.Rows[0]["Start_Time"].ToString();

                    // A callback starts its attempt count afresh at 1 and offers Save & Next.
                    imgBtnSaveNext.Visible = true; Call_Log_Attempt.Text = "1";

                    lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";
                    lblCallBackTime.Text = Convert.ToString(Session["CallBackTime"]);
                    return true;
                   


                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                }
            }
            else
            {
                     // No single due callback remains; falls through to return false.
                     break;
            }

          
        }
        return false;

    }
    public void NoDialing()
    {
        // Sends the agent to the waiting page; endResponse true stops the rest of this request.
        Response.Redirect("~/CallWaiting.aspx", true);
    }
    /// <summary>
    /// Builds the search filter from the fixed phone and id boxes plus one search control per
    /// filterable field, then shows the matches in the popup.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string strSql = "SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 1 ";
        String strSearch = string.Empty;

        // STEP A: Create a DataTable that holds all data of Process_Master for this process.
        this.dtProcessMasterUnique = FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1");
        // Phone number and Master_Id are matched exactly, with single quotes doubled for the SQL
        // literal.
        if (((TextBox)this.PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            strSearch = " AND Phone_No = '" + ((TextBox)this.PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
        }
        if (((TextBox)this.PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            // This assigns rather than appends, so a filled Master_Id box replaces the phone
            // criterion.
            strSearch = " AND Master_Id = '" + ((TextBox)this.PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";
        }
        // STEP B: Loop thru the DataTable that holds all data of Process_Master for this process.
        // This was created in Step A above.
        for (int i = 0; i < this.dtProcessMasterUnique.Rows.Count; i++)
        {
            // Each filterable definition row gives the column name, its control type and its data
            // type; its search control is named "Search_" plus the column name.
            String fieldName = this.dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
            String ctrlName = this.dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
            String fieldType = this.dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();
            // Data type is checked before control type, so every Decimal field uses a From/To
            // range pair whatever its control; these boxes are found through Page rather than
            // PlaceHolder1.
            if (fieldType == "Decimal") // STEP D: Check whether the data type of the field is DECIMAL. 
            {
                // STEP E: Create a String variable to hold the "FROM" value the search box of the current field.
                String from = ((TextBox)((System.Web.UI.Control)this).Page.FindControl("From_Search_" + fieldName)).Text.Trim().Replace("'", "");
                // STEP F: Create a String variable to hold the "TO" value of the search box of the current field.
                String to = ((TextBox)((System.Web.UI.Control)this).Page.FindControl("To_Search_" + fieldName)).Text.Trim().Replace("'", "");
                decimal fromValue, toValue;
                // Both bounds must be present and parse, e.g. from "10" and to "50" adds " AND
                // <field> BETWEEN 10 AND 50"; a single bound adds nothing.
                if (from != "" && to != "" && decimal.TryParse(from, out fromValue) && decimal.TryParse(to, out toValue)) // STEP F: Check whether both from and to values are entered.
                {
                    // STEP G: Add the criteria to the strSearch variabel using the "BETWEEN" clause.
                    strSearch = strSearch + " AND " + fieldName + " BETWEEN " + from + " AND " + to;
                }
            }
            else if (ctrlName == "Text Box") // STEP H: Check whether the datatype of the current field is Text.
            {
                // STEP I: Check whether the textbox of the current filter is blank.
                if (((TextBox)this.PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim() != "")
                {
                    // STEP J: Add the filter for the current filter type to the strSearch variable.
                    strSearch = strSearch + " AND " + fieldName + " LIKE '%" + ((TextBox)this.PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (ctrlName == "Combo Box")
            {
                // "--Select--" is the placeholder entry and means no filter for this field.
                String str = ((DropDownList)this.PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text;
                if (str != "--Select--")
                {
                    // STEP K: Add the filter to the query to the strSearch
                    // variable with the current filter value.
                    strSearch = strSearch + " AND " + fieldName + " = '" + str.Replace("'", "''") + "'";
                }
            }
            else if (ctrlName == "List Box")
            {
                // A list box with nothing selected is treated as the placeholder, so no filter is
                // added.
                String str = (((ListBox)this.PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem ?? new ListItem("--Select--")).Text;
                if (str != "--Select--")
                {
                    // STEP K: Add the filter to the query to the strSearch
                    // variable with the current filter value.
                    strSearch = strSearch + " AND " + fieldName + " = '" + str.Replace("'", "''") + "'";
                }
            }
            else if (ctrlName == "Radio Button")
            {
                // Radio fields filter only when an option is selected.
                if (((RadioButtonList)this.PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem != null)
                strSearch = strSearch + " AND " + fieldName + " = '" + ((RadioButtonList)this.PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (ctrlName == "Check Box")
            {
                // Check boxes always add a criterion, "True" or "False", so a filterable check box
                // field makes strSearch non-empty even with every other box blank.
                strSearch = strSearch + " AND " + fieldName + "='" + ((CheckBox)this.PlaceHolder1.FindControl("Search_" + fieldName)).Checked + "'";
            }
            else if (ctrlName == "Date Time Picker")
            {
                if (((TextBox)this.PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim() != string.Empty)
                {
                    // The entered date goes through ConvertMdy and must match the column exactly.
                    strSearch = strSearch + " AND " + fieldName + "='" + FunctionClassObj.ConvertMdy(((TextBox)this.PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }
        // With no criteria at all, no customers are listed.
        if (!string.IsNullOrEmpty(strSearch))
        {
            DataTable dtSearchresult = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 1 " + strSearch);
            if (this.Hide_Phone_No.Checked)
            {
                // Hiding the phone removes the column from the table before binding, so it never
                // reaches the grid.
                dtSearchresult.Columns.Remove("Phone_No");
                dtSearchresult.AcceptChanges();
            }
            this.gvSearchResult.DataSource = dtSearchresult;
            this.gvSearchResult.DataBind();
        }
        else
        {
            // WHERE 1 = 2 returns the table's columns with no rows, clearing the grid.
            this.gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + this.lblprocessid.Text + "_Master WHERE 1 = 2");
            this.gvSearchResult.DataBind();
        }
        // Reopens the popup, which a postback would otherwise leave closed.
        this.ModalPopupExtender1.Show();
    }
    /// <summary>
    /// Loads the customer whose Master_Id is the clicked link's CommandArgument into the form while
    /// keeping the search popup open.
    /// </summary>
    protected void lnkSelect_Click(object sender, EventArgs e)
    {
        System.Web.UI.WebControls.LinkButton lnkbutton = (LinkButton)sender;
        if (lnkbutton != null)
        {
            String Master_Id = lnkbutton.CommandArgument.ToString().Replace("'", "''");
            // Field definitions come from ViewState when cached there, otherwise from
            // Process_Master.
            if (this.ViewState["dtProcessMaster"] != null)
            {
                this.dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
            }
            else
            {
                this.dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + this.lblprocessid.Text + " and Agent_Visible = 1 ORDER BY Order_No");
            }
            // Sets the branch dropdown to the customer's Branch_Id before the form is filled.
            FunctionClassObj.SelectValue(ref this.SANBranch_Master, FunctionClassObj.ExecuteScalarString("SELECT Branch_Id FROM Process_" + this.lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id + "'"));
            this.DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + this.lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id + "'"));
            // Both update panels are refreshed so the form and the search area show the new
            // customer.
            this.UpdatePanel1.Update();
            this.Search.Update();
            this.ModalPopupExtender1.Show();
        }
    }
    /// <summary>
    /// Fills the master form from the first row of the given table and rebinds the call trail; an
    /// empty table changes nothing.
    /// </summary>
    public void DisplayData(DataTable dataTableMaster)
    {
        if (dataTableMaster.Rows.Count > 0)
        {
            Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
            Phone_No.Text = dataTableMaster.Rows[0]["Phone_No"].ToString();
            // SrNo is looked up for this customer, process and campaign and also stored in
            // Session.
            Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text),FunctionClassObj.StringToInt(this.lblprocessid.Text),FunctionClassObj.StringToInt(lblCampaignId.Text),1).ToString();
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                String ctrlName = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                // I-Frame fields have no column to show and are skipped.
                if (ctrlName != "I-Frame")
                {
                    String fieldName = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                    // Every other defined field must exist as a column of the table, or the row
                    // indexer throws.
                    String fieldValue = dataTableMaster.Rows[0][fieldName].ToString();
                    if (ctrlName == "Text Box")
                    {
                        TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(fieldName);
                        if (TextBox1 != null)
                        {
                            TextBox1.Text = fieldValue;
                        }
                    }
                    else if (ctrlName == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)this.PlaceHolder_Master.FindControl(fieldName);
                        if (DropDownList1 != null)
                        {
                            FunctionClassObj.SelectValue(ref this.DropDownList1, fieldValue);
                        }
                    }
                    else if (ctrlName == "List Box")
                    {
                        ListBox1 = (ListBox)this.PlaceHolder_Master.FindControl(fieldName);
                        if (ListBox1 != null)
                        {
                            FunctionClassObj.SelectValue(ref this.ListBox1, fieldValue);
                        }
                    }
                    else if (ctrlName == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)this.PlaceHolder_Master.FindControl(fieldName);
                        if (RadioButtonList1 != null)
                        {
                            FunctionClassObj.SelectValue(ref this.RadioButtonList1, fieldValue);
                        }
                    }
                    else if (ctrlName == "Check Box")
                    {
                        CheckBox1 = (CheckBox)this.PlaceHolder_Master.FindControl(fieldName);
                        if (CheckBox1 != null)
                        {
                            // StringToBool returns a string, so the box is ticked only when it
                            // yields "1".
                            CheckBox1.Checked = FunctionClassObj.StringToBool(fieldValue) == "1";
                        }
                    }
                    else if (ctrlName == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(fieldName);
                        if (TextBox1 != null)
                        {
                            if (fieldValue.Trim() == "")
                            {
                                TextBox1.Text = "";
                            }
                            else
                            {
                                // Keeps the first ten characters, cuts at any space, then swaps
                                // the first two slash parts, so a value like M/D/Y followed by a
                                // time is shown as D/M/Y.
                                String strbirthdt = fieldValue.ToString().Substring(0, 10);

                                if (strbirthdt.IndexOf(' ') > 0)
                                {
                                    strbirthdt = strbirthdt.Substring(0, strbirthdt.IndexOf(' '));
                                }
                                String[] result = new String[3];
                                result = strbirthdt.Split('/');
                                TextBox1.Text = result[1] + "/" + result[0] + "/" + result[2];
                            }
                        }
                    }
                }
            }

            // The campaign's call log settings: how many calls to show, whether other campaigns
            // count, and whether only active files count.
            DataTable dtCamapign = FunctionClassObj.GetData("SELECT Call_Log_Count,Call_Log_Any_Campaign,Call_Log_Active_File FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text));
            string selectStr = " Row_Number() OVER (ORDER BY Log_Id) AS CallNo,Log_Id,Campaign_Name Campaign,File_Name [FileName],Agent_Name,CONVERT(Varchar,Start_Time,13) Start_Time,CONVERT(varchar,Pick_Time,13) Pick_Time,CONVERT(Varchar,End_Time,13) End_Time,CallType,CallStatus CallDisposition";
            // Adds each log field flagged Show_In_CallTrail as an extra column of the trail.
            for (int i = 0; i < dtProcessLog.Rows.Count; i++)
            {
                if (Convert.ToBoolean(dtProcessLog.Rows[i]["Show_In_CallTrail"].ToString()))
                {
                    selectStr = selectStr + "," + dtProcessLog.Rows[i]["Field_Name"].ToString();
                }
            }
            // CallNo numbers logged calls oldest first and the result is listed newest first; e.g.
            // a Call_Log_Count of 5 shows up to five calls with a status, limited to active files
            // when Call_Log_Active_File is True and to the current campaign when
            // Call_Log_Any_Campaign is False.
            dtProcessLogTemp = FunctionClassObj.GetData("SELECT TOP " + dtCamapign.Rows[0][0].ToString() + " " + selectStr + " FROM Process_" + lblprocessid.Text + "_Log t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.SrNo = t2.SrNo JOIN Campaign_Master t4 ON t2.Campaign_Id = t4.Campaign_Id  JOIN File_Master t3 ON t2.File_Id = t3.File_Id WHERE CallStatus IS NOT NULL AND Master_Id = '" + Master_Id.Text.Replace("'", "''") + "' " + (dtCamapign.Rows[0][2].ToString() == "True" ? " AND t3.IsActive = 1 " : " ") + (dtCamapign.Rows[0][1].ToString() == "False" ? " AND t1.Campaign_Id = " + lblCampaignId.Text : " ") + " ORDER BY CallNo DESC");
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
        }
    }
    /// <summary>
    /// Same loading as lnkSelect_Click, but the Master_Id comes from the second cell of the
    /// selected grid row.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        String Master_Id = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString().Replace("'", "''");
        if (this.ViewState["dtProcessMaster"] != null)
        {
            this.dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
        }
        else
        {
            this.dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + this.lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        }
        this.DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + this.lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id + "'"));
        this.ModalPopupExtender1.Show();
    }
    protected void lnkShowCenterDetails_Click(object sender, EventArgs e)
    {
        // "0" is the no-branch value; otherwise opens the branch details page in a popup window
        // with the selected branch id.
        if (SANBranch_Master.SelectedValue != "0")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('BranchDetail.aspx?BranchId=" + SANBranch_Master.SelectedValue + "','BranchDetails','height=400,width=500,resizable=yes')", true);
        }
    }
    #endregion
}
