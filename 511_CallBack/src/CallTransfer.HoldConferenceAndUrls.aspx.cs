/*
 * Code-behind for a call-handling page that drives an agent's phone extension and opens helper
 * windows. Dialing, hold and conference buttons write commands or counters into database rows
 * keyed by the agent's extension or campaign record, and update on-screen labels and session
 * values. A page method checks whether a phone number already exists for the session's process.
 * The two URL builders fill placeholder tokens from page labels, database lookups and dynamically
 * created field controls, then open the result in a browser window through a registered client
 * script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Dials either a typed number or a conference entry chosen from Call_Conf. The typed number is
    /// first normalised with StringToPhoneNo so the checks below see the same form that is stored.
    /// </summary>
    protected void btnSANOther_Phone_No_Dial_Click(object sender, ImageClickEventArgs e) {
        txtSANOther_Phone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());

        // SelectedIndex 0 is the "--Select--" placeholder that BindDropDown inserts, so only a
        // real entry counts. With an empty box and the placeholder selected, nothing happens.
        if (txtSANOther_Phone_No.Text.Trim() != string.Empty || Call_Conf.SelectedIndex > 0) {
            if (Call_Conf.SelectedIndex > 0) {
                // If a conference entry and a typed number are both given, this label is set here
                // and then overwritten by the typed-number branch below.
                lblDialedPhone_No.Text = Call_Conf.SelectedValue;
                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
            }

            // A typed number is only acted on when it is not on the do-not-call list for the
            // process held in Session["pid"]. A blocked number skips the prefix save and the
            // attempt counting, but still falls through to the mode handling below.
            if (txtSANOther_Phone_No.Text.Trim() != string.Empty && !FunctionClassObj.IsDNCNumber(txtSANOther_Phone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString()))) {
                lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(txtSANOther_Phone_No.Text.Trim());

                // Stores the SAN prefix on the agent's extension row. Single quotes are stripped
                // from the prefix and doubled in the extension number before building the SQL.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.Text.Trim().Replace("'", "") + "' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");

                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                // Each permitted dial adds one to the record's attempt count in the per-campaign
                // mapping table; ISNULL makes a first attempt go from NULL to 1. The on-screen
                // counter is then kept in step, for example 2 becomes 3.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }

            if (lblCallMode.Text.ToLower() == "preview") {
                // Times come from the database server clock. SQL Server styles 101 and 108 give
                // "MM/dd/yyyy HH:mm:ss". The same value goes to both session keys and both labels.
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                // In preview mode the save buttons only become usable once a dial has been made.
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }
            if (lblCallMode.Text.ToLower() == "previewdialing") {
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                // In previewdialing mode the save button is relabelled instead of being enabled.
                imgBtnSave.AlternateText = "Save";
            }

            // Clears both inputs so the next click starts fresh; -1 clears the list's selection.
            txtSANOther_Phone_No.Text = "";
            Call_Conf.SelectedIndex = -1;
        }
    }
    protected void LinkButton6_Click(object sender, EventArgs e) {
        // Opens the email module in a new window for the current master record, passing
        // Master_Id.Text as the query value.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('EmailModule/Default.aspx?MasterId=" + Master_Id.Text + "','EmailModule','')", true);
    }
    /// <summary>
    /// Counts today's calls with status 'forward to dealer' for the selected branch. The result is
    /// written only when the page contains a control with that id; otherwise the handler does
    /// nothing.
    /// </summary>
    protected void SANBranch_Master_SelectedIndexChanged(object sender, EventArgs e) {
        try {
            TextBox1 = (TextBox)Page.FindControl("Albezo_Daily_Branch_Lead_Count");
            if (TextBox1 != null) {
                // The date filter uses the web server's current date in MM/dd/yyyy form from
                // midnight. The branch id goes through StringToInt before being placed in the SQL.
                TextBox1.Text = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Branch_Id) FROM Process_5_Master JOIN Process_5_Log ON Process_5_Master.Master_Id=Process_5_Log.Master_Id WHERE CallStatus='forward to dealer' AND Start_Time>='" + System.DateTime.Now.ToString("MM/dd/yyyy") + " 00:00' AND Branch_Id=" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue));
            }
        } catch (Exception ex) {
            // Any failure in the lookup is shown in the page's error panel rather than being
            // thrown.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }
    /// <summary>
    /// Only re-displays whatever error text the page already holds; it performs no phone check
    /// itself.
    /// </summary>
    protected void btnCheckPhoneNo_Click(object sender, ImageClickEventArgs e) {
        if (ErrorMessage.Text.Length > 0) {
            DisplayMessage(ErrorMessage.Text);
        }
    }
    /// <summary>
    /// Page method callable from client script. Because it is static, it reaches the process id
    /// through HttpContext.Current.Session, which EnableSession makes available.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string CheckPhoneNo(string PhoneNo) {
        // An empty string returns a prompt without querying. Note that PhoneNo is trimmed only for
        // the lookup, not for this test.
        if (PhoneNo == "") {
            return "Please Enter Phone No.";
        }

        FunciotnClass fc = new FunciotnClass();
        // The table name is built from the session's process id. The number is compared after
        // trimming, with single quotes doubled.
        DataTable dt = fc.GetData("SELECT Customer_Name_PD,Father_Name,Master_Id FROM Process_" + System.Web.HttpContext.Current.Session["Pid"].ToString() + "_Master WHERE Phone_No= '" + PhoneNo.Trim().Replace("'", "''") + "'");
        if (dt.Rows.Count > 0) {
            // Reads the most recent call status for the first matching master record, ordered by
            // START_TIME descending.
            string Status = fc.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + System.Web.HttpContext.Current.Session["Pid"].ToString() + "_Log WHERE Master_Id= '" + dt.Rows[0]["Master_ID"].ToString().Replace("'", "''") + "' ORDER BY START_TIME DESC");
            // Builds a multi-line message from the first matching row. For example, with status
            // "Busy" the last line reads "  Status:Busy".
            return "Phone No already exists.\n Customer Name : " + dt.Rows[0]["Customer_Name_PD"].ToString() + "\n Father Name:" + dt.Rows[0]["Father_Name"].ToString()+ "\n  Status:"+ Status;
        }
        else {
            return "Phone no not found.";
        }
    }
    /// <summary>
    /// Fills a dropdown from a query whose first column becomes the value and whose second becomes
    /// the text. In both branches "--Select--" with value "0" is placed at index 0, which is what
    /// the SelectedIndex &gt; 0 checks rely on. Any exception is ignored, leaving the list in
    /// whatever state it had reached.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql) {
        try {
            templist.Items.Clear();
            DataTable dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0) {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            } else {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
        } catch { ;}
    }
    /// <summary>
    /// Toggles hold. The current state is read from the button's AlternateText, which persists
    /// across postbacks, and the matching command is written to the extension row's pbx_command
    /// column.
    /// </summary>
    protected void ImgbtnHold_Click(object sender, ImageClickEventArgs e) {
        if (ImgbtnHold.AlternateText == "HOLD") {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'HOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "UNHOLD";
            ImgbtnHold.ToolTip = "Call UNHOLD";
            ImgbtnHold.ImageUrl = "~/Images/NewIcon/unhold.png";
        } else {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'UNHOLD' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            ImgbtnHold.AlternateText = "HOLD";
            ImgbtnHold.ToolTip = "Call HOLD";
            ImgbtnHold.ImageUrl = "~/Images/NewIcon/hold.png";
        }
        // Runs the client-side ShowHide function after the postback so the page refreshes its
        // visible controls.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "hold", "ShowHide();", true);
    }
    /// <summary>
    /// With no number entered, asks for a plain conference. Otherwise it requests a
    /// dial-and-conference to the typed number: DIAL_TIME is reset to NULL and the number is stored
    /// in called_no. The box is cleared afterwards in both cases.
    /// </summary>
    protected void ImgbtnConference_Click(object sender, ImageClickEventArgs e) {
        if (txtSANOther_Phone_No.Text == "") {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'CONF' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        } else {
            FunctionClassObj.ExecuteCommand("update admin_extention_master set pbx_command='DIALNCONF',DIAL_TIME = NULL,called_no = '" + txtSANOther_Phone_No.Text.Trim().Replace("'", "''") + "' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        txtSANOther_Phone_No.Text = "";
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "conf", "ShowHide();", true);
    }
    protected void NewLinkButton1_Click(object sender, EventArgs e) {

        // The link's CommandArgument carries the URL template that ExecuteURL fills in.
        LinkButton MyButton = (LinkButton)sender;
        string url = MyButton.CommandArgument.ToString();
        ExecuteURL(url);
    }
    /// <summary>
    /// Fills a URL template in two passes and opens it in a popup. The first pass replaces fixed
    /// &lt;&lt;Name&gt;&gt; tokens from page controls and database lookups. The second pass looks
    /// up each remaining token name as a configured field of the process and replaces it with that
    /// field control's current value.
    /// </summary>
    protected void ExecuteURL(string url) {
        bool IsAdminFlag = false;
        string Script_Save_URL = string.Empty;
        string SSU = url;
        int PrevIndex = 0;
        int IndexStart = 0;
        int IdxEnd = 0;

        SSU = SSU.Replace("<<Pid>>", lblprocessid.Text);
        // Assumes SANBranch_Master has a selected item, since its text is read directly.
        SSU = SSU.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
        SSU = SSU.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
        SSU = SSU.Replace("<<Agent_Phone_No>>", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
        SSU = SSU.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
        SSU = SSU.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
        SSU = SSU.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
        SSU = SSU.Replace("<<Sub_Disposition>>", ddlSubDisposition.SelectedValue);
        SSU = SSU.Replace("<<Extension_No>>", txtExtensionNo.Text);
        // A missing or empty recording file name is sent as the literal "NA".
        SSU = SSU.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name='' OR rec_file_name IS NULL THEN 'NA' ELSE rec_file_name END FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
        // The attempt count is the number of log rows for this master record in the per-process
        // log table.
        SSU = SSU.Replace("<<SAN_No_Of_Attempet>>",  FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Log WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
        SSU = SSU.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

        // Collects the names of tokens still left after the fixed replacements. Each '<' found is
        // taken as the start of "<<", so two characters are skipped. The name runs up to the next
        // '>', and PrevIndex skips the closing ">>". For example, "p?a=<<Cust>>" finds '<' at 4,
        // reads from 6 to the '>' at 10 to get "Cust", sets PrevIndex to 12, and the loop ends.
        while (SSU.Length > PrevIndex) {
            IndexStart = SSU.IndexOf("<", PrevIndex);
            if (IndexStart > 0) {
                IndexStart = IndexStart + 2;
                IdxEnd = SSU.IndexOf(">", IndexStart);
                if (IdxEnd > 0) {
                    Script_Save_URL = Script_Save_URL + " " + SSU.Substring(IndexStart, IdxEnd - IndexStart);
                }
            }
            // The loop stops once no further '<' or '>' is found.
            if (IndexStart == -1 || IdxEnd == -1) {
                break;
            }
            PrevIndex = IdxEnd + 2;
        }

        // Names were gathered with a leading space, so splitting yields an empty first entry
        // followed by one entry per token, e.g. " Cust City" gives "", "Cust", "City".
        string[] str = Script_Save_URL.Split(' ');
        for (int i = 0; str.Length > i; i++) {
            IsAdminFlag = false;
            // Each name is first looked up among the process's master-form fields. When matched,
            // the control with that id is taken from PlaceHolder_Master and its value replaces
            // "<<name>>".
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Field_Name = '" + str[i].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0) {
                IsAdminFlag = true;
                // Phone, text and date fields take the trimmed text with single quotes doubled. A
                // missing control replaces the token with an empty string.
                if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No") {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null) {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    } else {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                } else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box") {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null) {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    } else {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                } else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box") {
                    DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (DropDownList1 != null) {
                        // Combo boxes use the selected item's text, not its value.
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                    } else {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                } else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box") {
                    ListBox1 = (ListBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    // List boxes also need a selection; without one the token becomes empty.
                    if (ListBox1 != null && ListBox1.SelectedItem != null) {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                    } else {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                } else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker") {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null) {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    } else {
                        SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
            }

            // Only names that did not match a master field are tried against the log-form fields,
            // which are found in PlaceHolder_Log. A name in neither table is left untouched in the
            // URL.
            if (!IsAdminFlag) {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Field_Name = '" + str[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0) {
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No") {
                        TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null) {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        } else {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    } else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box") {
                        TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null) {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        } else {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    } else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box") {
                        DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (DropDownList1 != null) {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        } else {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    } else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box") {
                        ListBox1 = (ListBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (ListBox1 != null && ListBox1.SelectedItem != null) {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                        } else {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    } else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker") {
                        TextBox1 = (TextBox)PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null) {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        } else {
                            SSU = SSU.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                }
            }
        }
        // The finished URL is escaped with JavaScriptStringEncode so it can sit inside the
        // single-quoted window.open argument.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(SSU) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
    }
    /// <summary>
    /// Variant of ExecuteURL that uses ##Name## tokens. After the fixed tokens, it replaces any
    /// token named after a column of the master record with that column's value.
    /// </summary>
    protected void ExecuteCustomURL(string url) {
        string SSU = url;

        SSU = SSU.Replace("##CallMode##", lblCallMode.Text);
        SSU = SSU.Replace("##Pid##", lblprocessid.Text);
        SSU = SSU.Replace("##Agent_Name##", lblagentName.Text.Replace("'", "").Trim());
        SSU = SSU.Replace("##Agent_Phone_No##", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
        SSU = SSU.Replace("##PhoneNo##", Phone_No.Text.Replace("'", "").Trim());
        SSU = SSU.Replace("##Master_Id##", Master_Id.Text.Replace("'", "").Trim());
        SSU = SSU.Replace("##ExtNo##", txtExtensionNo.Text);
        SSU = SSU.Replace("##crm_unique_id##", lblCRM_Unique_ID.Text);
        // This query yields NULL rather than "NA" when the recording file name is missing or
        // empty.
        SSU = SSU.Replace("##rec_file_name##", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END rec_file_name FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
        SSU = SSU.Replace("##SAN_No_Of_Attempet##", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Log WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));

        // Loads the whole master row for the record. Rows[0] is read below, so a matching row must
        // exist.
        DataTable dtProLog = FunctionClassObj.GetData("SELECT * FROM  PROCESS_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_MASTER WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text) + "");
        foreach (DataColumn col in dtProLog.Columns) {
            // Column values are JavaScript-encoded, because the URL is embedded in a quoted
            // window.open call.
            SSU = SSU.Replace("##" + col.ColumnName + "##", HttpUtility.JavaScriptStringEncode(dtProLog.Rows[0][col.ColumnName].ToString()));
        }
        // Opens the URL full-screen, sized from screen.height and screen.width, in the window
        // named 'camp' and brings it to the front.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + SSU + "', 'camp', 'top=0,left=0,resizable=no,toolbar=no,titlebar = no, location = no, menubar = no, status = yes,scrollbars = yes, height = ' + screen.height + ', width = ' + screen.width + '').focus()", true);
    }
}
