/*
 * Handles actions on an agent's call screen: manual and conference dialing, hold and conference
 * control, and opening external pages built from URL templates, plus two session-aware page
 * methods called from the browser. Call control works by writing a command word into the agent's
 * row of Admin_Extention_Master, keyed by the extension number in txtExtensionNo, and by calling
 * CallEvvaTraFunctions. The hold button's AlternateText carries the hold state between postbacks.
 * The URL methods first replace fixed tokens with page values and database lookups, then scan what
 * remains for field tokens and resolve each one against the process field definitions and the
 * controls in PlaceHolder_Master or PlaceHolder_Log. Most handlers read the current lead and
 * process from page controls such as lblprocessid and Master_Id, and the template methods share
 * the class fields dtMain, TextBox1, DropDownList1 and ListBox1 as scratch variables.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using AjaxControlToolkit;
using System.Collections.Generic;
using System.Web.Services;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region ClickEvent

    /// <summary>
    /// Dials a typed number, a chosen conference number, or both, then sets call timing for the
    /// preview modes. A true result from CheckCampaignCallignTime ends the handler before anything
    /// is changed.
    /// </summary>
    protected void btnSANOther_Phone_No_Dial_Click(object sender, ImageClickEventArgs e)
    {
        if (CheckCampaignCallignTime())
            return;

        // Call number if SAN Other Phone no is entered or Conference No Select
        txtSANOther_Phone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());
        // The typed text has already been normalized by StringToPhoneNo, so the empty test applies
        // to the normalized number. Only an entry after the first in Call_Conf counts as a
        // conference choice.
        if (txtSANOther_Phone_No.Text.Trim() != string.Empty || Call_Conf.SelectedIndex > 0)
        {
            // If Conference No selected 
            if (Call_Conf.SelectedIndex > 0)
            {
                // The conference number becomes the dialed number shown on screen and is recorded
                // as a manual outbound CRM state before the dial request.
                lblDialedPhone_No.Text = Call_Conf.SelectedValue;
                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                CallEvvaTraFunctions(lblDialedPhone_No.Text, "Dial");
            }

            // When both a conference entry and a typed number are present, both blocks run in
            // turn. The typed number is dialed after the conference number, and lblDialedPhone_No
            // ends up holding it. A number that IsDNCNumber flags for the process in
            // Session["pid"] is skipped here, but the preview steps below still run.
            if (txtSANOther_Phone_No.Text.Trim() != string.Empty && !FunctionClassObj.IsDNCNumber(txtSANOther_Phone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
            {
                txtSANOther_Phone_No.ToolTip = txtSANOther_Phone_No.Text;
                lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());
                // The SAN prefix is stored on the extension row before the dial request. Single
                // quotes are stripped from the prefix and doubled in the extension number so both
                // literals stay well formed.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.Text.Trim().Replace("'", "") + "' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                CallEvvaTraFunctions(lblDialedPhone_No.Text, "Dial");
                // Attempts are counted only for typed numbers, not conference dials. The mapping
                // table is chosen by the process id and the lead row by lblSrNo. A NULL count
                // starts from 0, so NULL becomes 1 and 2 becomes 3. The on-screen counter is
                // bumped to match without rereading the database.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }
            // In preview mode, the start and pick times both come from the first row of dtProcess,
            // which must hold a row or the indexing throws, and are mirrored into the session. The
            // session phone number is the lead's Phone_No, not the number just dialed. Both save
            // buttons are then enabled.
            if (lblCallMode.Text.ToLower() == "preview")
            {
                lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text;
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }

            // Preview dialing sets the same times and session values but only relabels imgBtnSave
            // instead of enabling the buttons.
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {
                lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text;
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                imgBtnSave.AlternateText = "Save";
            }
            // Inputs are cleared after every accepted request, including one where the typed
            // number was skipped as DNC. SelectedIndex -1 clears the conference selection.
            txtSANOther_Phone_No.Text = "";
            Call_Conf.SelectedIndex = -1;
        }
    }
    
    protected void LinkButton6_Click(object sender, EventArgs e)
    {
        // Master_Id is passed as-is in the query string. Reusing the window name 'EmailModule'
        // makes repeat clicks load into the same window.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('EmailModule/Default.aspx?MasterId=" + Master_Id.Text + "','EmailModule','')", true);
    }
    #endregion

    #region Tranfer Call
    protected void SANBranch_Master_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    protected void btnCheckPhoneNo_Click(object sender, ImageClickEventArgs e)
    {
        // Shows any text already in ErrorMessage. With an empty ErrorMessage the click does
        // nothing.
        if (ErrorMessage.Text.Length>0)
            DisplayMessage(ErrorMessage.Text);
    }

    // To check whether lead exits or not.  (AJAX).
    [WebMethod(EnableSession = true)]
    public static string CheckPhoneNo(string PhoneNo)
    {
        // Runs as a page method with session enabled, so the process id comes from Session["Pid"].
        // An empty string gets a prompt back. A match returns the customer and father names plus
        // the CallStatus of that lead's newest log entry by START_TIME.
        if (PhoneNo == "")
            return "Please Enter Phone No.";
        FunciotnClass objF = new FunciotnClass();
        // The number is trimmed and its quotes doubled inside the literal. When several leads
        // share the number, only the first row returned is reported.
        DataTable dt = objF.GetData("SELECT Customer_Name_PD,Father_Name,Master_Id FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No= '" + PhoneNo.Trim().Replace("'", "''") + "'");
        if (dt.Rows.Count > 0)
        {
            string Status = objF.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Log WITH(NOLOCK) WHERE Master_Id= '" + dt.Rows[0]["Master_ID"].ToString() + "' ORDER BY START_TIME DESC");
            return "Phone No already exists.\n Customer Name : " + dt.Rows[0]["Customer_Name_PD"].ToString() + "\n Father Name:" + dt.Rows[0]["Father_Name"].ToString() + "\n  Status:" + Status;
        }

        return "Phone no not found.";
    }


    #endregion

    #region DropDown
    // Binds Drop Down control with the fix text & value.
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        // Uses the first result column as item values and the second as display text, then inserts
        // '--Select--' with value '0' at index 0, so index 0 or value '0' means no choice. An
        // empty result still gets the placeholder. Any exception is swallowed, so a failed query
        // leaves the list cleared or partly built with no message.
        try
        {
            templist.Items.Clear();
            DataTable dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                // Columns are picked by position, so the query must return the value column before
                // the text column. Any further columns are not bound.
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch { }
    }
    #endregion

    #region Hold/Conf
    /// <summary>
    /// The button's AlternateText is the hold state: 'HOLD' means this click puts the call on hold.
    /// Each branch writes the command to the extension row and swaps label, tooltip and icon to
    /// offer the opposite action. It then mutes or unmutes through CallEvvaTraFunctions with an
    /// empty number.
    /// </summary>
    protected void ImgbtnHold_Click(object sender, ImageClickEventArgs e)
    {
        if (ImgbtnHold.AlternateText == "HOLD") //calling hold
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'HOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "UNHOLD";
            ImgbtnHold.ToolTip = "Call UNHOLD";
            ImgbtnHold.ImageUrl = "~/Images/NewIcon/unhold.png";
            CallEvvaTraFunctions("", "Mute");
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'UNHOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "HOLD";
            ImgbtnHold.ToolTip = "Call HOLD";
            ImgbtnHold.ImageUrl = "~/Images/NewIcon/hold.png";
            CallEvvaTraFunctions("", "UnMute");
        }
        // Registered after either branch, so the client-side ShowHide function runs once the
        // response reaches the browser.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "hold", "ShowHide();", true);
    }
    /// <summary>
    /// With no typed number, the extension row gets 'CONF'. With a number, one update writes
    /// 'DIALNCONF', stores the number in called_no and resets DIAL_TIME to NULL. The number is sent
    /// as typed, without StringToPhoneNo normalization or a DNC check, and the box is cleared
    /// either way.
    /// </summary>
    protected void ImgbtnConference_Click(object sender, ImageClickEventArgs e)
    {
        if (txtSANOther_Phone_No.Text == "")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'CONF' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        else
        {
            FunctionClassObj.ExecuteCommand("update admin_extention_master set pbx_command='DIALNCONF',DIAL_TIME = NULL,called_no = '" + txtSANOther_Phone_No.Text.Trim().Replace("'", "''") + "' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        txtSANOther_Phone_No.Text = "";
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "conf", "ShowHide();", true);
    }
    #endregion

    /// <summary>
    /// The link's CommandArgument holds the URL template, which ExecuteURL expands and opens in a
    /// popup.
    /// </summary>
    protected void NewLinkButton1_Click(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        string url = btn.CommandArgument;
        ExecuteURL(url);
    }

    /// <summary>
    /// Expands a URL template in two passes and opens the result in a 500 by 400 popup. Fixed
    /// tokens such as &lt;&lt;Pid&gt;&gt; are replaced first. Every remaining &lt;&lt;Name&gt;&gt;
    /// is then treated as a process field name and filled from the matching dynamic control. Any
    /// exception, including a null SelectedItem on a dropdown read here, is shown through
    /// DisplayMessage and no window opens.
    /// </summary>
    protected void ExecuteURL(string url) //working for both Pop-up Url & Save Url
    {
        try
        {
            bool Flag = false;
            string str = string.Empty;
            string urlQueryStr = url;
            int Count = 0;
            int OpenSquence = 0;
            int CloseSquence = 0;
            urlQueryStr = urlQueryStr.Replace("<<Pid>>", lblprocessid.Text);
            urlQueryStr = urlQueryStr.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
            urlQueryStr = urlQueryStr.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
            // The agent's contact number is looked up by agent name with quotes removed, the same
            // form used for <<Agent_Name>>.
            urlQueryStr = urlQueryStr.Replace("<<Agent_Phone_No>>", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WITH(NOLOCK) WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
            urlQueryStr = urlQueryStr.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
            urlQueryStr = urlQueryStr.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
            urlQueryStr = urlQueryStr.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
            urlQueryStr = urlQueryStr.Replace("<<Sub_Disposition>>", ddlSubDisposition.SelectedValue);
            urlQueryStr = urlQueryStr.Replace("<<Extension_No>>", txtExtensionNo.Text);
            // The CASE turns a stored empty or NULL rec_file_name into 'NA'.
            urlQueryStr = urlQueryStr.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name='' OR rec_file_name IS NULL THEN 'NA' ELSE rec_file_name END FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
            // The attempt count is the number of log rows for this Master_Id, counted fresh rather
            // than taken from Call_Log_Attempt.
            urlQueryStr = urlQueryStr.Replace("<<SAN_No_Of_Attempet>>", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
            // The callback value joins the date text, a space, the selected hour, a colon and the
            // selected minute.
            urlQueryStr = urlQueryStr.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

            // Collects the names of tokens left after the fixed replacements into a
            // space-separated string. Each pass finds the next '<', skips two characters for '<<',
            // reads up to the next '>', and resumes two past it. For
            // 'p.aspx?a=<<Cust>>&b=<<Area>>', the passes read 'Cust' (Count becomes 17) and 'Area'
            // (Count 28). Count then equals the length and the loop ends, leaving str as ' Cust
            // Area'.
            while (urlQueryStr.Length > Count)
            {
                OpenSquence = urlQueryStr.IndexOf("<", Count);
                // A '<' at position 0 fails this test and is not read as a token start.
                if (OpenSquence > 0)
                {
                    OpenSquence += 2;
                    CloseSquence = urlQueryStr.IndexOf(">", OpenSquence);
                    if (CloseSquence > 0)
                        str += " " + urlQueryStr.Substring(OpenSquence, CloseSquence - OpenSquence);
                }
                // The loop also stops as soon as a '<' has no later '>', so text after an unclosed
                // '<' is not scanned.
                if (OpenSquence == -1 || CloseSquence == -1)
                    break;
                Count = CloseSquence + 2;
            }

            // Splitting yields a leading empty entry from the first separator, and it is looked up
            // like any other name. A token name containing a space is split into pieces, and its
            // token is not matched.
            string[] strName = str.Split(' ');
            for (int i = 0; i < strName.Length; i++)
            {
                Flag = false;
                // Master fields are tried first and read from PlaceHolder_Master. Only when
                // Process_Master has no row for this name do the log definitions and
                // PlaceHolder_Log get a turn. Only the first matching row is used.
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WITH(NOLOCK) WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + strName[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    Flag = true;
                    // Phone No, Text Box and Date Time Picker fields are read as TextBox text,
                    // trimmed with quotes doubled. Combo Box uses the selected item's text, and
                    // List Box the first selected item's text or nothing. A control not found by
                    // that id empties the token, while a control of another type makes the cast
                    // throw into the catch. A Control_Type outside these five still sets Flag, so
                    // the token stays and the log lookup is skipped.
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        // A dropdown with no items has a null SelectedItem, and reading its Text
                        // throws into the catch.
                        if (DropDownList1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        ListBox1 = ((ListBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (ListBox1 != null && ListBox1.SelectedItem != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");

                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                if (!Flag)
                {
                    // Log fields resolve the same way against PlaceHolder_Log. A name found in
                    // neither table leaves its token in the URL unchanged.
                    dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WITH(NOLOCK) WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + strName[i].Replace("'", "''") + "'");
                    if (dtMain.Rows.Count > 0)
                    {
                        if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                        {
                            TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (TextBox1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ""); ;
                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                        {
                            TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (TextBox1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ""); ;

                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                        {
                            DropDownList1 = ((DropDownList)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (DropDownList1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                        {
                            ListBox1 = ((ListBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (ListBox1 != null && ListBox1.SelectedItem != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                        {
                            TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (TextBox1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                }
            }
            // JavaScriptStringEncode lets the URL sit inside the single-quoted window.open
            // argument. The key 'Script123' is shared with the other URL methods, and
            // ScriptManager emits only the first block registered under a given type and key in
            // one request.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(urlQueryStr) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
        }
        catch (Exception ae)
        {
            DisplayMessage(ae.Message);
        }
    }
    /// <summary>
    /// Expands a template that uses ##Name## tokens and opens it in a window sized to the screen.
    /// Fixed tokens are replaced first, then each column of the current lead's master row replaces
    /// the token of the same name. Because fixed tokens go first, a column such as Master_Id whose
    /// name matches one has its token already consumed. With no lead row, column tokens stay in the
    /// URL, and an exception here propagates to the caller.
    /// </summary>
    protected void ExecuteCustomURL(string url)
    {
        string urlQueryStr = string.Empty;
        urlQueryStr = url;
        urlQueryStr = urlQueryStr.Replace("##CallMode##", lblCallMode.Text);
        urlQueryStr = urlQueryStr.Replace("##Pid##", lblprocessid.Text);
        urlQueryStr = urlQueryStr.Replace("##Agent_Name##", lblagentName.Text.Replace("'", "").Trim());
        urlQueryStr = urlQueryStr.Replace("##Agent_Phone_No##", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WITH(NOLOCK) WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
        urlQueryStr = urlQueryStr.Replace("##PhoneNo##", Phone_No.Text.Replace("'", "").Trim());
        urlQueryStr = urlQueryStr.Replace("##Master_Id##", Master_Id.Text.Replace("'", "").Trim());
        urlQueryStr = urlQueryStr.Replace("##ExtNo##", txtExtensionNo.Text);
        urlQueryStr = urlQueryStr.Replace("##crm_unique_id##", lblCRM_Unique_ID.Text);
        // This CASE has no ELSE, so an empty or NULL rec_file_name yields NULL rather than the
        // 'NA' used by ExecuteURL.
        urlQueryStr = urlQueryStr.Replace("##rec_file_name##", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END rec_file_name FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
        urlQueryStr = urlQueryStr.Replace("##SAN_No_Of_Attempet##", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
        
        // StringToInt turns Master_Id into a number for the WHERE clause, and only the first row
        // returned is used.
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM  PROCESS_" + lblprocessid.Text + "_MASTER WITH(NOLOCK)  WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text));
        if (dt.Rows.Count > 0)
        {
            foreach (DataColumn col in dt.Columns)
            {
                // Each value is escaped before substitution, so a column Area holding A'B turns
                // ##Area## into A\'B.
                urlQueryStr = urlQueryStr.Replace("##" + col.ColumnName + "##", HttpUtility.JavaScriptStringEncode(dt.Rows[0][col.ColumnName].ToString()));
            }
        }
        // The height and width are built in the browser from screen.height and screen.width.
        // focus() brings the window forward when the name 'camp' reuses an open one.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + urlQueryStr + "', 'camp', 'top=0,left=0,resizable=no,toolbar=no,titlebar = no, location = no, menubar = no, status = yes,scrollbars = yes, height = ' + screen.height + ', width = ' + screen.width + '').focus()", true);
    }
    
    /// <summary>
    /// Save-URL variant: the template comes from Save_Url.Text and also replaces
    /// &lt;&lt;crm_unique_id&gt;&gt;. Otherwise it matches ExecuteURL(string), except that List Box
    /// fields need SelectedIndex above 0 and are filled through GetSelectedFromList. The expanded
    /// URL is stored in Session["smsTemplate"] before the popup is registered.
    /// </summary>
    protected void ExecuteURL() //working for both Pop-up Url & Save Url
    {
        try
        {
            bool Flag = false;
            string str = string.Empty;
            string urlQueryStr = Save_Url.Text;
            int Count = 0;
            int OpenSquence = 0;
            int CloseSquence = 0;
            urlQueryStr = urlQueryStr.Replace("<<Pid>>", lblprocessid.Text);
            urlQueryStr = urlQueryStr.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
            urlQueryStr = urlQueryStr.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
            urlQueryStr = urlQueryStr.Replace("<<Agent_Phone_No>>", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WITH(NOLOCK) WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
            urlQueryStr = urlQueryStr.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
            urlQueryStr = urlQueryStr.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
            urlQueryStr = urlQueryStr.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
            urlQueryStr = urlQueryStr.Replace("<<Sub_Disposition>>", ddlSubDisposition.SelectedValue);
            urlQueryStr = urlQueryStr.Replace("<<Extension_No>>", txtExtensionNo.Text);
            urlQueryStr = urlQueryStr.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name='' OR rec_file_name IS NULL THEN 'NA' ELSE rec_file_name END FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
            urlQueryStr = urlQueryStr.Replace("<<SAN_No_Of_Attempet>>", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
            urlQueryStr = urlQueryStr.Replace("<<crm_unique_id>>", lblCRM_Unique_ID.Text);

            urlQueryStr = urlQueryStr.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

            while (urlQueryStr.Length > Count)
            {
                OpenSquence = urlQueryStr.IndexOf("<", Count);
                if (OpenSquence > 0)
                {
                    OpenSquence += 2;
                    CloseSquence = urlQueryStr.IndexOf(">", OpenSquence);
                    if (CloseSquence > 0)
                        str += " " + urlQueryStr.Substring(OpenSquence, CloseSquence - OpenSquence);
                }
                if (OpenSquence == -1 || CloseSquence == -1)
                    break;
                Count = CloseSquence + 2;
            }

            string[] strName = str.Split(' ');
            for (int i = 0; i < strName.Length; i++)
            {
                Flag = false;
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WITH(NOLOCK) WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + strName[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    Flag = true;
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (DropDownList1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        ListBox1 = ((ListBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        // SelectedIndex is the lowest selected index, so when item 0 is selected
                        // the token is emptied even if later items are selected too. With nothing
                        // selected it is -1, which also empties the token.
                        if (ListBox1 != null && ListBox1.SelectedIndex > 0)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", FunctionClassObj.GetSelectedFromList(ref ListBox1));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");

                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        else
                            urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                if (!Flag)
                {
                    dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WITH(NOLOCK) WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + strName[i].Replace("'", "''") + "'");
                    if (dtMain.Rows.Count > 0)
                    {
                        if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                        {
                            TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (TextBox1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ""); ;
                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                        {
                            TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (TextBox1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ""); ;

                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                        {
                            DropDownList1 = ((DropDownList)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (DropDownList1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                        {
                            ListBox1 = ((ListBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (ListBox1 != null && ListBox1.SelectedIndex > 0)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", FunctionClassObj.GetSelectedFromList(ref ListBox1));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                        else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                        {
                            TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                            if (TextBox1 != null)
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                            else
                                urlQueryStr = urlQueryStr.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                }
            }
            // The session copy is written only when every step above succeeds, so a failure keeps
            // the previous value.
            Session["smsTemplate"] = urlQueryStr;
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(urlQueryStr) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
        }
        catch (Exception ae)
        {
            // The message includes the raw template text along with the exception message.
            DisplayMessage("Error after " + Save_Url.Text + " Error" + ae.Message);
        }
    }
    /// <summary>
    /// Returns a number from 1 to 999 as text, since the upper bound of Next is exclusive. Each
    /// call builds a new time-seeded Random, so calls close together can return the same value.
    /// </summary>
    private string RandomNo()
    {
        System.Random random = new Random();
        string Rd = random.Next(1, 1000).ToString();
        return Rd;
    }
    /// <summary>
    /// Page method that returns an HTML fragment with the extension's CRM_State and the time since
    /// State_time. The elapsed seconds are added to day zero and formatted with style 114 cut to
    /// eight characters, so 75 seconds shows as 00:01:15. Past 24 hours the hours wrap back to 00.
    /// A null extension number is treated as empty, and quotes are doubled.
    /// </summary>
    [WebMethod]
    public static string GetStateTime(string sExtentionNo)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        return FunctionClassObj.ExecuteScalarString("SELECT '<b>State :</b>'+ CRM_State +'   <b>Time :</b>'+ CONVERT(varchar(8), DATEADD(SS, DATEDIFF(SS,  State_time,GETDATE()), 0), 114)  State_Time FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }

}
