/*
 * Checks the process setup page's input before a save, one tab of the tab container at a time. The
 * active tab index picks the block that runs: each block takes its table out of ViewState,
 * refreshes it from the tab's grid, checks it and stores it back. When CopyProcess holds true,
 * every block's condition is true, but the tab 1 block returns first. This means the blocks after
 * it run only for tabs 2 to 9 outside copy mode. Errors go to DisplayMessage or
 * Master.DisplayError, and the first failure returns false.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

public partial class cp_ProcessCreation : MyDataPage
{
    #region "Save"

    /// <summary>
    /// Returns true when the checked tab's input passes. It shares the dtTemp, dtSMS and dtEmail
    /// fields and the MSvalidationCheck flag with the rest of the page, and it writes checked
    /// tables back into ViewState so later postbacks see the grid edits.
    /// </summary>
    private bool SaveCheck()
    {
        // rowId is parsed first because the duplicate-name lookup below passes it on.
        // Convert.ToInt32 throws FormatException if the label holds non-numeric text.
        rowId = Convert.ToInt32(lblRowId.Text);
        // Stays false unless a block sets it. The final return hands this value back for tabs 0,
        // 4, 5, 6 and 9 outside copy mode.
        bool iSValidated = false;
        // Convert.ToBoolean accepts only "True" or "False", ignoring case and surrounding spaces.
        // Any other non-null text throws FormatException, in this condition and in each later one.
        if ((TabContainer1.ActiveTabIndex == 0) || Convert.ToBoolean(CopyProcess.Text))
        {
            // Both boxes are rewritten with their value read back through StringToDecimal before
            // the numeric checks below test them, so the user sees the stored form on the page.
            Refresh_Interval.Text = FunctionClassObj.StringToDecimal(Refresh_Interval.Text).ToString();
            Callback_Popup_Time.Text = FunctionClassObj.StringToDecimal(Callback_Popup_Time.Text).ToString();

            // The else-if chain stops at the first rule that fails, so only one message is shown
            // per save attempt.
            if (txtProcessName.Text.Trim() == "")
            {
                DisplayMessage("Process Name Can Not Be Blank.");
            }
            else if ((FunctionClassObj.StringToInt(txtFontSize.Text) <= 0))
            {
                DisplayMessage("Font Size Can Not Be Zero.");
            }
            else if ((FunctionClassObj.StringToInt(txtFontSize.Text) > 48))
            {
                DisplayMessage("Font Size Can Not Be Greater Than 48.");
            }
            else if (!FunctionClassObj.IsDecimal(Refresh_Interval.Text))
            {
                DisplayMessage("Refresh Interval should be numeric.");
            }
            else if (!FunctionClassObj.IsDecimal(Callback_Popup_Time.Text))
            {
                DisplayMessage("Callback Popup Time should be numeric.");
            }
            else if (Software_BackColor.Text.Length > 6)
            {
                DisplayMessage("Invalid color code selection.");
            }
            else if (FunctionClassObj.CheckExisting(TableName, "process_name = '" + txtProcessName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
            {
                DisplayMessage("Process Name already Exists");
            }
            else if (Auto_Save.Checked && FunctionClassObj.StringToInt(Auto_Save_Time_Interval.Text) <= 0)
            {
                DisplayMessage("Auto Save Time Interval Must Be greater than Zero(0)");
            }
            else
            {
                iSValidated = true;
            }

            // Returning here keeps a failed general tab from reaching any of the grid checks
            // below.
            if (!iSValidated)
            {
                return false;
            }
        }

        if ((TabContainer1.ActiveTabIndex == 1) || Convert.ToBoolean(CopyProcess.Text))
        {
            // dtTemp is reused as a scratch reference for each table in turn, so it must be
            // reloaded from ViewState before each table is checked.
            dtTemp = (DataTable)ViewState["GroupName"];
            UpdateDtWithGridView(gvGroupName, dtTemp);
            // Each row is compared with every earlier row, once per pair. Blank values never count
            // as duplicates. Example: for rows "Sales", "", "Sales", row index 2 matches index 0,
            // which gives "Row 2 Group Name Sales already entered in Row 1".
            for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
            {
                for (int j = 0; j <= i - 1; j++)
                {
                    if (dtTemp.Rows[j]["Group_Name"].ToString() == dtTemp.Rows[i]["Group_Name"].ToString() && dtTemp.Rows[j]["Group_Name"].ToString() != string.Empty && dtTemp.Rows[i]["Group_Name"].ToString() != string.Empty)
                    {
                        DisplayMessage("Row " + i + " Group Name " + dtTemp.Rows[j]["Group_Name"].ToString() + " already entered in Row " + (j + 1));
                        return false;
                    }
                    if (!string.IsNullOrEmpty(dtTemp.Rows[j]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[i]["Field_Name"].ToString()) && dtTemp.Rows[j]["Field_Name"].ToString() == dtTemp.Rows[i]["Field_Name"].ToString())
                    {
                        DisplayMessage("Row " + i + " Field Name " + dtTemp.Rows[j]["Field_Name"].ToString() + " already entered in Row " + (j + 1));
                        return false;
                    }
                }
                // Field size must be provided by user.
                if(!string.IsNullOrEmpty(dtTemp.Rows[i]["Field_Name"].ToString().Trim()) && FunctionClassObj.StringToInt(dtTemp.Rows[i]["Field_Length"].ToString().Trim()) == 0)
                {
                    // Unlike the duplicate messages above, this one reports the row as i + 1.
                    DisplayMessage("Row " + (i + 1) + " field size also required.");
                    return false;
                }
            }
            // The refreshed table is stored back only after every row has passed.
            ViewState["GroupName"] = dtTemp;

            dtTemp = (DataTable)ViewState["Process_Break"];
            UpdateDtWithGridView(gvProcessBreak, dtTemp);

            // The same earlier-row pairing is used for break ids, with blank ids skipped.
            for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
            {
                for (int j = 0; j <= i - 1; j++)
                {
                    if (dtTemp.Rows[j]["Break_Id"].ToString() == dtTemp.Rows[i]["Break_Id"].ToString() && dtTemp.Rows[j]["Break_Id"].ToString() != string.Empty && dtTemp.Rows[i]["Break_Id"].ToString() != string.Empty)
                    {
                        DisplayMessage("Row " + i + " Break Name " + dtTemp.Rows[j]["Break_Id"].ToString() + " already entered in Row " + (j + 1));
                        return false;
                    }
                }
            }
            ViewState["Process_Break"] = dtTemp;
            // Returning true here ends the call. The blocks below are not reached from this point,
            // even in copy mode.
            return true;
        }

        if ((TabContainer1.ActiveTabIndex == 2) || Convert.ToBoolean(CopyProcess.Text))
        {
            dtTemp = (DataTable)ViewState["CallStatus"];
            UpdateDtWithGridView(gvCallStatus, dtTemp);
            // Call Status
            for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
            {
                for (int j = 0; j <= i - 1; j++)
                {
                    // Call status names follow the same rule: a non-blank name may appear once.
                    if (dtTemp.Rows[j]["Call_Status"].ToString() == dtTemp.Rows[i]["Call_Status"].ToString() && dtTemp.Rows[j]["Call_Status"].ToString() != string.Empty && dtTemp.Rows[i]["Call_Status"].ToString() != string.Empty)
                    {
                        DisplayMessage("Row " + i + " Call Status Name " + dtTemp.Rows[j]["Call_Status"].ToString() + " already entered in Row " + (j + 1));
                        return false;
                    }
                }
            }
            ViewState["CallStatus"] = dtTemp;

            dtTemp = (DataTable)ViewState["Process_HangupCause"];
            UpdateDtWithGridView(gvProcessHangupCause, dtTemp);
            // Process_HangupCause
            for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
            {
                for (int j = 0; j <= i - 1; j++)
                {
                    if (dtTemp.Rows[j]["HangupCause_Code"].ToString() == dtTemp.Rows[i]["HangupCause_Code"].ToString() && dtTemp.Rows[j]["HangupCause_Code"].ToString() != string.Empty && dtTemp.Rows[i]["HangupCause_Code"].ToString() != string.Empty)
                    {
                        DisplayMessage("Row " + i + " Process HangupCause already entered in Row " + (j + 1));
                        return false;
                    }
                }
                // At least one day/hour/min required for a disposition.
                int minutes = FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Days"].ToString()) * 1440 + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Hrs"].ToString()) * 60 + FunctionClassObj.StringToInt(dtTemp.Rows[i]["AutoCallback_Mins"].ToString());
                // The days, hours and minutes are folded into one minute count. For example, 1
                // day, 2 hrs and 30 mins gives 1440 + 120 + 30 = 1590. A row whose three parts are
                // all blank or zero gives 0 and is rejected.
                if (minutes == 0)
                {
                    DisplayMessage("Row " + i + " Process hangup cause callback setup at least one day/hour/min required.");
                    return false;
                }
                // The total is stored in the row for later use. AcceptChanges then commits every
                // pending change in the table, so afterwards each row's RowState reads Unchanged.
                dtTemp.Rows[i]["Total_Mins"] = minutes;
                dtTemp.AcceptChanges();
            }
            ViewState["Process_HangupCause"] = dtTemp;
            return true;
        }

        // LINK DESCRIPTION AND URL
        if ((TabContainer1.ActiveTabIndex == 3) || Convert.ToBoolean(CopyProcess.Text))
        {
            // The link table is not refreshed from a grid here; the rows already held in ViewState
            // are checked. There is no blank guard, so two empty descriptions or URLs count as a
            // match.
            dtTemp = (DataTable)ViewState["dtLink"];
            for (int j = 0; j <= dtTemp.Rows.Count - 1; j++)
            {
                for (int i = 0; i <= j - 1; i++)
                {
                    if (dtTemp.Rows[i]["Link_Desc"].ToString() == dtTemp.Rows[j]["Link_Desc"].ToString())
                    {
                        DisplayMessage("Row " + j + " Link Description " + dtTemp.Rows[i]["Link_Desc"].ToString() + " already entered in Row " + (i + 1));
                        return false;
                    }
                    if (dtTemp.Rows[i]["Link_Url"].ToString() == dtTemp.Rows[j]["Link_Url"].ToString())
                    {
                        DisplayMessage("Row " + j + " Link Url " + dtTemp.Rows[i]["Link_Url"].ToString() + " already entered in Row " + (i + 1));
                        return false;
                    }
                }
            }
            return true;
        }

        // Master Table
        if ((TabContainer1.ActiveTabIndex == 4) || Convert.ToBoolean(CopyProcess.Text))
        {
            // The field-definition tabs (master, master sub and log) refresh through
            // UpdateDtWithGridView2 and then run validateGridView with a label naming the table in
            // its messages.
            dtTemp = (DataTable)ViewState["Master_Table"];
            UpdateDtWithGridView2(gvDetails, dtTemp);
            validateGridView(dtTemp, " Master Table Fields ");
            // A field name or description used in the master table may not also appear in the log
            // table. Every master row is compared with every log row.
            if (ViewState["Log_Table"] != null)
            {
                DataTable dtLog = (DataTable)ViewState["Log_Table"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dtLog.Rows.Count - 1; j++)
                    {
                        // Validation for field name and field description.
                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dtLog.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in log table at row no. " + (j + 1));
                            return false;
                        }
                        if (dtTemp.Rows[i]["Field_Description"].ToString() == dtLog.Rows[j]["Field_Description"].ToString())
                        {
                            DisplayMessage(" Field Description " + dtTemp.Rows[i]["Field_Description"].ToString() + " at row no. " + (i + 1) + " already exists in log table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }
            // The same cross-check is made against the master sub table when it exists in
            // ViewState.
            if (ViewState["Master_Table_Sub"] != null)
            {
                DataTable dtSubMaster = (DataTable)ViewState["Master_Table_Sub"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dtSubMaster.Rows.Count - 1; j++)
                    {
                        // Validation for field name and field description.
                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dtSubMaster.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in master sub table at row no. " + (j + 1));
                            return false;
                        }
                        if (dtTemp.Rows[i]["Field_Description"].ToString() == dtSubMaster.Rows[j]["Field_Description"].ToString())
                        {
                            DisplayMessage(" Field Description " + dtTemp.Rows[i]["Field_Description"].ToString() + " at row no. " + (i + 1) + " already exists in master sub table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }
            // Rebinding shows the refreshed rows in the grid before the table is stored back.
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
            ViewState["Master_Table"] = dtTemp;
            // This block does not return. Control goes on to the later tab conditions and to the
            // final return, which hands back iSValidated.
            if (MSvalidationCheck)
            {
                iSValidated = true;
            }

        }

        // Master Sub Table
        if ((TabContainer1.ActiveTabIndex == 5) || Convert.ToBoolean(CopyProcess.Text))
        {
            // The flag is cleared before the grid checks so that the value tested on this tab is
            // not one carried over from before.
            MSvalidationCheck = false;
            dtTemp = (DataTable)ViewState["Master_Table_Sub"];
            UpdateDtWithGridView2(gvSubMaster, dtTemp);
            validateGridView(dtTemp, "Master sub Table Fields");

            // Master sub fields are checked against both the master table and the log table, in
            // that order.
            if (ViewState["Master_Table"] != null)
            {
                DataTable dtLog = (DataTable)ViewState["Master_Table"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dtLog.Rows.Count - 1; j++)
                    {
                        // Validation for field name and field description.
                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dtLog.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in master table at row no. " + (j + 1));
                            return false;
                        }
                        if (dtTemp.Rows[i]["Field_Description"].ToString() == dtLog.Rows[j]["Field_Description"].ToString())
                        {
                            DisplayMessage(" Field Description " + dtTemp.Rows[i]["Field_Description"].ToString() + " at row no. " + (i + 1) + " already exists in master table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }

            if (ViewState["Log_Table"] != null)
            {
                DataTable dtLog = (DataTable)ViewState["Log_Table"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dtLog.Rows.Count - 1; j++)
                    {
                        // Validation for field name and field description.
                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dtLog.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in log table at row no. " + (j + 1));
                            return false;
                        }
                        if (dtTemp.Rows[i]["Field_Description"].ToString() == dtLog.Rows[j]["Field_Description"].ToString())
                        {
                            DisplayMessage(" Field Description " + dtTemp.Rows[i]["Field_Description"].ToString() + " at row no. " + (i + 1) + " already exists in log table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }

            // The master sub table is rebound here but is not assigned back to ViewState in this
            // block.
            gvSubMaster.DataSource = dtTemp;
            gvSubMaster.DataBind();
            if (MSvalidationCheck)
            {
                iSValidated = true;

            }
        }

        // Log Table
        if ((TabContainer1.ActiveTabIndex == 6) || Convert.ToBoolean(CopyProcess.Text))
        {
            // The flag is cleared again for the log table, for the same reason as on the master
            // sub tab.
            MSvalidationCheck = false;
            dtTemp = (DataTable)ViewState["Log_Table"];
            UpdateDtWithGridView2(gvLogTable, dtTemp);
            validateGridView(dtTemp, " Logs Table Fields ");

            // Log fields are checked against the master table and then the master sub table.
            if (ViewState["Master_Table"] != null)
            {
                DataTable dtLog = (DataTable)ViewState["Master_Table"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dtLog.Rows.Count - 1; j++)
                    {
                        // Validation for field name and field description.
                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dtLog.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in master table at row no. " + (j + 1));
                            return false;
                        }
                        if (dtTemp.Rows[i]["Field_Description"].ToString() == dtLog.Rows[j]["Field_Description"].ToString())
                        {
                            DisplayMessage(" Field Description " + dtTemp.Rows[i]["Field_Description"].ToString() + " at row no. " + (i + 1) + " already exists in master table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }
            if (ViewState["Master_Table_Sub"] != null)
            {
                DataTable dtLog = (DataTable)ViewState["Master_Table_Sub"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dtLog.Rows.Count - 1; j++)
                    {
                        // Validation for field name and field description.
                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dtLog.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in master sub table at row no. " + (j + 1));
                            return false;
                        }
                        if (dtTemp.Rows[i]["Field_Description"].ToString() == dtLog.Rows[j]["Field_Description"].ToString())
                        {
                            DisplayMessage(" Field Description " + dtTemp.Rows[i]["Field_Description"].ToString() + " at row no. " + (i + 1) + " already exists in master sub table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }

            gvLogTable.DataSource = dtTemp;
            gvLogTable.DataBind();
            // Only the flag decides iSValidated for this tab. The log sub table checks below can
            // return false but never set it to true.
            if (MSvalidationCheck)
            {
                iSValidated = true;
            }

            // log sub Table
            dtTemp = (DataTable)ViewState["Log_Sub_Table"];
            // The log sub table refreshes through UpdateDtWithGridView rather than the
            // field-definition variant.
            UpdateDtWithGridView(gvProcessLogSubTable, dtTemp);

            if (ViewState["Log_Sub_Table"] != null)
            {
                // dt is read from the same ViewState entry as dtTemp, so both refer to one table.
                // Starting j at i + 1 compares each row with every later row. Both row numbers in
                // the message are 1-based, and blank names are not skipped.
                DataTable dt = (DataTable)ViewState["Log_Sub_Table"];
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    for (int j = i + 1; j <= dt.Rows.Count - 1; j++)
                    {

                        if (dtTemp.Rows[i]["Field_Name"].ToString() == dt.Rows[j]["Field_Name"].ToString())
                        {
                            DisplayMessage(" Field Name " + dtTemp.Rows[i]["Field_Name"].ToString() + " at row no. " + (i + 1) + " already exists in table at row no. " + (j + 1));
                            return false;
                        }
                    }
                }
            }
            gvProcessLogSubTable.DataSource = dtTemp;
            gvProcessLogSubTable.DataBind();
            // The checked log sub table is stored back for the next postback.
            ViewState["Log_Sub_Table"] = dtTemp;
        }
        if ((TabContainer1.ActiveTabIndex == 7) || Convert.ToBoolean(CopyProcess.Text))
        {
            // dtSMS is stored and then read back from ViewState, so the checks run on the same
            // table object that ViewState holds.
            dtSMS = (DataTable)ViewState["dtSMS"];
            UpdateDtWithGridView(gvDetails1, dtSMS);

            ViewState["dtSMS"] = dtSMS;

            dtSMS = (DataTable)ViewState["dtSMS"];
            if (dtSMS.Rows.Count > 0)
            {

                for (int i = 0; i <= dtSMS.Rows.Count - 1; i++)
                {
                    // A row whose Other_Field is anything but "--Select--" must carry a value.
                    // Replacing spaces does not change whether the value is empty.
                    if (dtSMS.Rows[i]["Other_Field"].ToString().Replace(" ", "_") != "--Select--" && string.IsNullOrEmpty(dtSMS.Rows[i]["Other_Field_Value"].ToString().Replace(" ", "_")))
                    {
                        Master.DisplayError("Other field value can not be left blank at '" + dtSMS.Rows[i]["Call_Status"] + "'");
                        return false;
                    }
                }

                for (int i = 0; i <= dtSMS.Rows.Count - 1; i++)
                {
                    // Five columns are joined into one key with spaces turned into underscores.
                    // For example "No Answer", "5", "--Select--", "" and "Mobile" give
                    // "No_Answer5--Select--Mobile". Two rows with equal keys are reported using
                    // the later row's call status.
                    string strValueI = dtSMS.Rows[i]["Call_Status"].ToString().Replace(" ", "_") + dtSMS.Rows[i]["Template_Id"].ToString().Replace(" ", "_") + dtSMS.Rows[i]["Other_Field"].ToString().Replace(" ", "_") +
                        dtSMS.Rows[i]["Other_Field_Value"].ToString().Replace(" ", "_") + dtSMS.Rows[i]["Default_No_Field"].ToString().Replace(" ", "_");

                    for (int j = i + 1; j <= dtSMS.Rows.Count - 1; j++)
                    {
                        string strValueJ = dtSMS.Rows[j]["Call_Status"].ToString().Replace(" ", "_") + dtSMS.Rows[j]["Template_Id"].ToString().Replace(" ", "_") + dtSMS.Rows[j]["Other_Field"].ToString().Replace(" ", "_") +
                            dtSMS.Rows[j]["Other_Field_Value"].ToString().Replace(" ", "_") + dtSMS.Rows[j]["Default_No_Field"].ToString().Replace(" ", "_");
                        if (strValueI == strValueJ)
                        {
                            Master.DisplayError("Call Status alredy Exist " + dtSMS.Rows[j]["Call_Status"] + "'");
                            return false;
                        }
                    }
                }
                // Both paths return true, so a passing SMS tab never reaches the tabs after it.
                return true;

            }
            return true;
        }
        if ((TabContainer1.ActiveTabIndex == 8) || Convert.ToBoolean(CopyProcess.Text))
        {
            // The e-mail rules mirror the SMS ones, with Email_Template_Id and Default_Email_Field
            // in the key.
            dtEmail = (DataTable)ViewState["dtEmail"];
            UpdateDtWithGridView(gvEmail, dtEmail);
            ViewState["dtEmail"] = dtEmail;
            dtEmail = (DataTable)ViewState["dtEmail"];
            // As on the SMS tab, an empty e-mail table passes with nothing to check.
            if (dtEmail.Rows.Count > 0)
            {
                for (int i = 0; i <= dtEmail.Rows.Count - 1; i++)
                {
                    if (dtEmail.Rows[i]["Other_Field"].ToString().Replace(" ", "_") != "--Select--" && string.IsNullOrEmpty(dtEmail.Rows[i]["Other_Field_Value"].ToString().Replace(" ", "_")))
                    {
                        Master.DisplayError("Other field value can not be left blank at '" + dtEmail.Rows[i]["Call_Status"] + "'");
                        return false;
                    }
                }

                for (int i = 0; i <= dtEmail.Rows.Count - 1; i++)
                {
                    // Spaces in Email_Template_Id are removed rather than turned into underscores,
                    // so "1 2" and "12" give the same key part.
                    string strValueI = dtEmail.Rows[i]["Call_Status"].ToString().Replace(" ", "_") + dtEmail.Rows[i]["Email_Template_Id"].ToString().Replace(" ", "") + dtEmail.Rows[i]["Other_Field"].ToString().Replace(" ", "_") +


                            dtEmail.Rows[i]["Other_Field_Value"].ToString().Replace(" ", "_") + dtEmail.Rows[i]["Default_Email_Field"].ToString().Replace(" ", "_");
                    for (int j = i + 1; j <= dtEmail.Rows.Count - 1; j++)
                    {
                        string strValueJ = dtEmail.Rows[j]["Call_Status"].ToString().Replace(" ", "_") + dtEmail.Rows[j]["Email_Template_Id"].ToString().Replace(" ", "") + dtEmail.Rows[j]["Other_Field"].ToString().Replace(" ", "_") +


                            dtEmail.Rows[j]["Other_Field_Value"].ToString().Replace(" ", "_") + dtEmail.Rows[j]["Default_Email_Field"].ToString().Replace(" ", "_");
                        if (strValueI == strValueJ)
                        {
                            Master.DisplayError("Call Status alredy Exist '" + dtEmail.Rows[j]["Call_Status"] + "'");
                            return false;
                        }
                    }
                }
                return true;
            }
            return true;
        }

        // Tab 9 has no input to check and simply passes.
        if ((TabContainer1.ActiveTabIndex == 9) || Convert.ToBoolean(CopyProcess.Text))
        {
            iSValidated = true;
        }

        // Any other active index leaves the value false. An index past 9 outside copy mode is
        // therefore rejected without a message.
        return iSValidated;
    }

    #endregion
}
