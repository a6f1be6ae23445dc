/*
 * Drives an agent's call-handling screen. Button handlers either write PBX commands and flags into
 * the Admin_Extention_Master row for the agent's extension, or update campaign and process tables,
 * or move to a new lead by redirecting with form values in the query string. A static page method
 * looks up a phone number in the current process's master and log tables for client script. URL
 * templates are expanded from page labels, dynamic form controls and database values, then opened
 * in a popup through a registered client script. The handlers share the page's labels, Session
 * keys and the FunctionClassObj data helper rather than passing values to each other.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;

using System.Data.Sql;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// The ShowHide script is registered first, so it is queued even when savemycall returns false
    /// and no redirect happens.
    /// </summary>
    protected void imgBtnNewLead_Click(object sender, ImageClickEventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "new", "ShowHide();", true);

        if (savemycall())
        {
            // The chained assignment sets every listed Session key to null, so the next screen
            // does not inherit the previous call's timing, phone number or callback values.
            Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;

            // Process ids 184 and 182 carry First_Name, Last_Name, Email_Address and Title fields;
            // other processes carry Customer_Name instead. Each cast assumes the named control
            // exists in PlaceHolder_Master for that process.
            if (lblprocessid.Text == "184" || lblprocessid.Text == "182")
            {
                // Text fields are trimmed and have apostrophes removed before going into the query
                // string, while drop-downs pass their SelectedValue unchanged.
                Response.Redirect("CallTransferDrabetix.aspx?callmode=new&MasterId=0&Campaign_Id=" + lblCampaignId.Text +
                    "&Phone_No=" + Phone_No.Text +
                    "&First_Name=" + ((TextBox)PlaceHolder_Master.FindControl("First_Name")).Text.Trim().Replace("'", "") +
                    "&Last_Name=" + ((TextBox)PlaceHolder_Master.FindControl("Last_Name")).Text.Trim().Replace("'", "") +
                    "&Email_Address=" + ((TextBox)PlaceHolder_Master.FindControl("Email_Address")).Text.Trim().Replace("'", "") +
                    "&State_Name=" + ((DropDownList)PlaceHolder_Master.FindControl("State_Name")).SelectedValue +
                    "&City_Name=" + ((TextBox)PlaceHolder_Master.FindControl("City_Name")).Text.Trim().Replace("'", "") +
                    "&Title=" + ((DropDownList)PlaceHolder_Master.FindControl("Title")).SelectedValue);
            }
            else
            {
                Response.Redirect("CallTransferDrabetix.aspx?callmode=new&MasterId=0&Campaign_Id=" + lblCampaignId.Text +
                    "&Customer_Name=" + ((TextBox)PlaceHolder_Master.FindControl("Customer_Name")).Text.Trim().Replace("'", "") +
                    "&State_Name=" + ((DropDownList)PlaceHolder_Master.FindControl("State_Name")).SelectedValue +
                    "&City_Name=" + ((TextBox)PlaceHolder_Master.FindControl("City_Name")).Text.Trim().Replace("'", "") +
                    "&Phone_No=" + Phone_No.Text);
            }
        }

    }

    /// <summary>
    /// Only sets Take_Next_Call to 1 on this extension's row; the page itself does not change.
    /// Apostrophes are doubled so the extension stays inside its quoted literal.
    /// </summary>
    protected void imgBtnNextCall_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Take_Next_Call = 1 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }

    /// <summary>
    /// The typed number is normalised with StringToPhoneNo and written back to the box before any
    /// check. Work is done only when that number is non-empty or a Call_Conf entry past index 0 is
    /// chosen.
    /// </summary>
    protected void btnSANOther_Phone_No_Dial_Click(object sender, ImageClickEventArgs e)
    {
        txtSANOther_Phone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());

        if (txtSANOther_Phone_No.Text.Trim() != string.Empty || Call_Conf.SelectedIndex > 0)
        {
            // Both branches can run in one click. If a Call_Conf entry and a typed number are both
            // given, the typed number is handled second, so it is the one left in
            // lblDialedPhone_No.
            if (Call_Conf.SelectedIndex > 0)
            {
                lblDialedPhone_No.Text = Call_Conf.SelectedValue;
                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
            }
            // A typed number is skipped when IsDNCNumber reports it for the process held in
            // Session["pid"]. That key must be set, or ToString fails. The attempt count rises in
            // the Campaign_<pid>_Mapping row for lblSrNo and in the on-screen label, for example
            // "2" becomes "3".
            if (txtSANOther_Phone_No.Text.Trim() != string.Empty && !FunctionClassObj.IsDNCNumber(txtSANOther_Phone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
            {
                lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());
                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }
            // Start and pick time come from the database server clock, not the web server. Styles
            // 101 and 108 give an mm/dd/yyyy date and an hh:mm:ss time, and the same string goes
            // into both Session keys and both labels.
            if (lblCallMode.Text.ToLower() == "preview")
            {
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }

            // Sets the same timing as preview mode but only relabels the save button. The
            // comparisons use lowercase, so "Preview" and "PreviewDialing" also match.
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                imgBtnSave.AlternateText = "Save";
            }

            // Clearing both inputs means a repeated click does nothing until a new number or entry
            // is chosen.
            txtSANOther_Phone_No.Text = "";
            Call_Conf.SelectedIndex = -1;
        }
    }

    protected void LinkButton6_Click(object sender, EventArgs e)
    {
        // Opens the email module in a separate window named EmailModule, passing the current
        // Master_Id.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('EmailModule/Default.aspx?MasterId=" + Master_Id.Text + "','EmailModule','')", true);
    }

    /// <summary>
    /// Counts today's 'forward to dealer' log entries for the chosen branch in the Process_5
    /// tables. The count is shown only if Page.FindControl finds the Albezo_Daily_Branch_Lead_Count
    /// text box. "Today" starts at 00:00 on the web server's local date.
    /// </summary>
    protected void SANBranch_Master_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            TextBox1 = ((TextBox)Page.FindControl("Albezo_Daily_Branch_Lead_Count"));
            if (TextBox1 != null)
            {
                TextBox1.Text = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Branch_Id) FROM Process_5_Master JOIN Process_5_Log ON Process_5_Master.Master_Id=Process_5_Log.Master_Id WHERE CallStatus='forward to dealer' AND Start_Time>='" + DateTime.Now.ToString("MM/dd/yyyy") + " 00:00' AND Branch_Id=" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue));
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a failed query, is shown in the page's error panel instead of
            // propagating.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }

    protected void btnCheckPhoneNo_Click(object sender, ImageClickEventArgs e)
    {
        // Only repeats text already in ErrorMessage through DisplayMessage; an empty message does
        // nothing.
        if (ErrorMessage.Text.Length > 0)
        {
            DisplayMessage(ErrorMessage.Text);
        }
    }

    /// <summary>
    /// Page method callable from client script, with session access enabled so Session["Pid"] can
    /// choose the Process_&lt;Pid&gt;_Master and Process_&lt;Pid&gt;_Log tables.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CheckPhoneNo(string PhoneNo)
    {
        if (PhoneNo == "")
        {
            return "Please Enter Phone No.";
        }
        else
        {
            FunciotnClass FuncationClass = new FunciotnClass();
            DataTable dtPhoneNO = FuncationClass.GetData("SELECT Customer_Name_PD,Father_Name,Master_Id FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Master WHERE Phone_No= '" + PhoneNo.Trim().Replace("'", "''") + "'");
            // Only the first matching master row is reported. Status is the CallStatus of that
            // record's most recent log row, ordered by START_TIME.
            if (dtPhoneNO.Rows.Count > 0)
            {
                string status = FuncationClass.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + HttpContext.Current.Session["Pid"].ToString() + "_Log WHERE Master_Id= '" + dtPhoneNO.Rows[0]["Master_ID"].ToString() + "' ORDER BY START_TIME DESC");
                return "Phone No already exists.\n Customer Name : " + dtPhoneNO.Rows[0]["Customer_Name_PD"].ToString() + "\n Father Name:" + dtPhoneNO.Rows[0]["Father_Name"].ToString() + "\n  Status:" + status;
            }
            else
            {
                return "Phone no not found.";
            }
        }
    }

    /// <summary>
    /// Binds the first result column as the value and the second as the text, then inserts
    /// "--Select--" with value "0" at index 0. For example, rows (5,'North') and (7,'South') give
    /// the items --Select--/0, North/5, South/7. An empty result still gets the placeholder item.
    /// Exceptions are swallowed, so a failed query can leave the list cleared.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dtBindDropDown = FunctionClassObj.GetData(sql);
            templist.DataSource = dtBindDropDown;
            if (dtBindDropDown.Rows.Count > 0)
            {
                templist.DataValueField = dtBindDropDown.Columns[0].ToString();
                templist.DataTextField = dtBindDropDown.Columns[1].ToString();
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
        catch (Exception)
        {
        }
    }

    protected void ImgbtnHold_Click(object sender, ImageClickEventArgs e)
    {
        // The button's AlternateText is the hold state. "HOLD" sends HOLD and switches the button
        // to UNHOLD; any other value sends UNHOLD and switches it back.
        if (ImgbtnHold.AlternateText == "HOLD")
        {
            // The command is only written to pbx_command on the extension row; this page does not
            // wait for it to be carried out.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'HOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "UNHOLD";
            ImgbtnHold.ToolTip = "Call UNHOLD";
            ImgbtnHold.ImageUrl = "~/Images/NewIcon/unhold.png";
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'UNHOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "HOLD";
            ImgbtnHold.ToolTip = "Call HOLD";
            ImgbtnHold.ImageUrl = "~/Images/NewIcon/hold.png";
        }
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "hold", "ShowHide();", true);
    }

    protected void ImgbtnConference_Click(object sender, ImageClickEventArgs e)
    {
        // An empty box sends CONF. The test is on the untrimmed text, so whitespace alone goes to
        // the DIALNCONF branch with an empty trimmed called_no.
        if (txtSANOther_Phone_No.Text == "")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'CONF' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        else
        {
            // DIALNCONF stores the number to add in called_no and resets DIAL_TIME to NULL in the
            // same statement.
            FunctionClassObj.ExecuteCommand(@"update admin_extention_master set pbx_command='DIALNCONF',DIAL_TIME = NULL,called_no = '" + txtSANOther_Phone_No.Text.Trim().Replace("'", "''") + "' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        // The box is cleared after either command, so the next conference starts from an empty
        // number.
        txtSANOther_Phone_No.Text = "";
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "conf", "ShowHide();", true);
    }

    protected void NewLinkButton1_Click(object sender, EventArgs e)
    {
        // The clicked link's CommandArgument holds the URL template to expand.
        LinkButton link = (LinkButton)sender;
        string MyURL = link.CommandArgument;
        ExecuteURL(MyURL);
    }

    /// <summary>
    /// Expands a URL template in two passes. Fixed &lt;&lt;...&gt;&gt; tokens are replaced first
    /// from labels, selections and queries. Any remaining &lt;&lt;Name&gt;&gt; tokens are then
    /// resolved through the process field definitions. The result opens in a popup.
    /// </summary>
    protected void ExecuteURL(string url)
    {
        bool chkFlag = false;
        String sTemp = string.Empty;
        String Replace_Text = url;
        int iNextCharStart = 0;
        int tStart = 0; //starting posstion of text 
        int tEnd = 0; //end position of text
        Replace_Text = Replace_Text.Replace("<<Pid>>", lblprocessid.Text);
        Replace_Text = Replace_Text.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
        Replace_Text = Replace_Text.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
        Replace_Text = Replace_Text.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
        Replace_Text = Replace_Text.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
        Replace_Text = Replace_Text.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
        Replace_Text = Replace_Text.Replace("<<Sub_Disposition>>", ddlSubDisposition.SelectedValue);
        Replace_Text = Replace_Text.Replace("<<Extension_No>>", txtExtensionNo.Text);
        // The recording file name falls back to 'NA' when the column is empty or NULL.
        Replace_Text = Replace_Text.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name='' OR rec_file_name IS NULL THEN 'NA' ELSE rec_file_name END FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
        // The attempt count is the number of log rows for this Master_Id in Process_<pid>_Log.
        Replace_Text = Replace_Text.Replace("<<SAN_No_Of_Attempet>>", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
        //Replacing the Callback Time

        Replace_Text = Replace_Text.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

        // Gathers the names of tokens that are still unreplaced. For "a?x=<<City_Name>>", '<' is
        // at 4, tStart becomes 6, '>' is at 15, the substring "City_Name" is appended, and the
        // search resumes at 17. The loop stops when no further '<' or '>' is found.
        while (Replace_Text.Length > iNextCharStart)
        {
            tStart = Replace_Text.IndexOf("<", iNextCharStart);
            if (tStart > 0)
            {
                //The '<' char is found and incremented to get the text start position
                tStart = tStart + 2;
                tEnd = Replace_Text.IndexOf(">", tStart);
                if (tEnd > 0)
                {
                    sTemp = sTemp + " " + Replace_Text.Substring(tStart, tEnd - tStart);
                }
            }
            if (tStart == -1 || tEnd == -1)
                break; //this will stop while loop
            iNextCharStart = tEnd + 2;
        }
        // sTemp begins with a space, so the first array element is empty. A field name containing
        // a space would be split into separate lookups.
        string[] stest = sTemp.Split(' ');

        for (int i = 0; i < stest.Length; i++)
        {
            chkFlag = false;
            // Process_Master is checked first, with its controls taken from PlaceHolder_Master.
            // Only the first matching row is used.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + stest[i].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0)
            {
                chkFlag = true;

                // Text-style controls (Phone No, Text Box, Date Time Picker) supply trimmed text
                // with apostrophes doubled. Combo Box and List Box supply SelectedItem.Text. A
                // control that is not found replaces the token with an empty string.
                if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                {
                    TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (TextBox1 != null)
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                {
                    TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (TextBox1 != null)
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                {
                    DropDownList1 = ((DropDownList)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (DropDownList1 != null)
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                    }
                    else
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                {
                    ListBox1 = ((ListBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (ListBox1 != null)
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                    }
                    else
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                {
                    TextBox1 = ((TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                    if (TextBox1 != null)
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
            }
            // The Process_Log definitions and PlaceHolder_Log are consulted only when no
            // Process_Master row matched. A master row with an unlisted Control_Type leaves its
            // token in place and skips this fallback.
            if (chkFlag == false)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + stest[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (DropDownList1 != null)
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        }
                        else
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        ListBox1 = ((ListBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (ListBox1 != null)
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                        }
                        else
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
                        if (TextBox1 != null)
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            Replace_Text = Replace_Text.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                }
            }
        }
        // JavaScriptStringEncode makes the URL safe inside the quoted window.open argument. The
        // fixed window name ScriptSaveURL makes repeated clicks reuse one popup.
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(Replace_Text) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
    }

    /// <summary>
    /// Same idea with ##...## tokens. After the fixed tokens, every column of the
    /// Process_&lt;pid&gt;_MASTER row for Master_Id replaces a token of its own name, so a column
    /// City_Name holding "Pune" turns ##City_Name## into Pune.
    /// </summary>
    protected void ExecuteCustomURL(string url)
    {
        string Replace_Text = url;
        Replace_Text = Replace_Text.Replace("##CallMode##", lblCallMode.Text);
        Replace_Text = Replace_Text.Replace("##Pid##", lblprocessid.Text);
        Replace_Text = Replace_Text.Replace("##Agent_Name##", lblagentName.Text.Replace("'", "").Trim());
        Replace_Text = Replace_Text.Replace("##PhoneNo##", Phone_No.Text.Replace("'", "").Trim());
        Replace_Text = Replace_Text.Replace("##Master_Id##", Master_Id.Text.Replace("'", "").Trim());
        Replace_Text = Replace_Text.Replace("##ExtNo##", txtExtensionNo.Text);
        Replace_Text = Replace_Text.Replace("##SAN_No_Of_Attempet##", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
        // Rows[0] is read for each column, so a Master_Id with no master row makes this method
        // fail.
        DataTable dtll = FunctionClassObj.GetData("SELECT * FROM  PROCESS_" + lblprocessid.Text + "_MASTER WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text));
        foreach (System.Data.DataColumn col in dtll.Columns)
        {
            Replace_Text = Replace_Text.Replace("##" + col.ColumnName + "##", dtll.Rows[0][col.ColumnName].ToString());
        }
        // This uses the same script key as ExecuteURL. If both register in one request, only the
        // first registration is emitted.
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(Replace_Text) + "','ScriptCustomUrl','height=400,width=500,resizable=yes')", true);
    }
}
