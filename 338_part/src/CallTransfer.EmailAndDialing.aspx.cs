/*
 * Handles the agent's actions during a call on the CallTransfer page. It emails an HTML summary of
 * the dynamic form fields, reacts to the chosen call status, opens popup windows, dials numbers
 * and loads the next callback record. Generated form controls sit in PlaceHolder_Master and
 * PlaceHolder_Log, and they are found by the Field_Name of their metadata rows. Methods share
 * state through page labels such as lblprocessid, lblCampaignId, lblCallMode and lblSrNo, and
 * through Session keys such as Pick_Time, Start_Time and Phone_No. The dial handlers and CallBack
 * set these values for later saving. CallBack keeps calling the getCallBack procedure until it
 * gets a usable record or none.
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
using System.Data.SqlClient;
using System.Text;

public partial class CallTransfer : MyDataPage
{
    #region Controls

    protected System.Web.UI.WebControls.TextBox txtExtensionNo;
    protected System.Web.UI.WebControls.Label lblagentName;
    protected System.Web.UI.WebControls.DropDownList ddlExternalLink;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder_Master;

    protected System.Web.UI.WebControls.DropDownList ddlCallStatus;
    protected System.Web.UI.WebControls.DropDownList ddlSubDisposition;
    protected System.Web.UI.WebControls.TextBox Call_Again_PhoneNo;

    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder_Log;


    protected System.Web.UI.WebControls.Label lblstartTime;
    protected System.Web.UI.WebControls.Label lblPickTime;
    protected System.Web.UI.WebControls.Label lblCallMode;
    protected System.Web.UI.WebControls.Label lblUniqueId;
    protected System.Web.UI.WebControls.Label lblSrNo;
    protected System.Web.UI.WebControls.Label lblDialedPhone_No;
    protected System.Web.UI.WebControls.Label lblprocessid;
    protected System.Web.UI.WebControls.Label lblCampaignId;
    protected System.Web.UI.WebControls.Label Call_Log_Attempt;
    protected System.Web.UI.WebControls.CheckBox Sub_Disposition_Required;
    protected System.Web.UI.WebControls.CheckBox Attachment_Mandatory;
    protected System.Web.UI.WebControls.Label lblEmailId;
    protected System.Web.UI.WebControls.Label lblCall_Again_Type;
    protected System.Web.UI.WebControls.Label Master_Id;
    protected System.Web.UI.WebControls.TextBox Phone_No;
    protected System.Web.UI.WebControls.Label lblCallBackTime;
    protected System.Web.UI.WebControls.Label lblCallBack;

    protected System.Web.UI.WebControls.ImageButton imgBtnSaveNext;
    protected System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowError;

    #endregion

    /// <summary>
    /// dtProcess starts empty, but CallBack reads dtProcess.Rows[0]["Enable_Last_Campaign_Save"],
    /// so it must hold at least one row before CallBack runs. dtProcessMaster is loaded by
    /// ImageButtonDial_Click and dtProgressivedialing holds the getCallBack result.
    /// </summary>
    public DataTable dtProcess = new DataTable(), dtProcessMaster, dtProgressivedialing;
    /// <summary>
    /// Scratch references that SendByEmail and ImageButtonDial_Click reuse for each FindControl
    /// lookup; after a call they point at whichever control was looked up last.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;

    int Log_Id;


    /// <summary>
    /// Builds a two-column HTML table and sends it. A phone number row comes first, then one row
    /// for each master field and each log field whose Send_By_Email flag is true, then an agent
    /// name row. A field whose control is not found in its placeholder adds no row.
    /// </summary>
    public void SendByEmail(DataTable dataTableMaster, DataTable dataTableLog)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<table width = 600 border = 1 cellspacing = 1 cellpadding = 1 >");
        sb.Append("<tr><td width = 200> <b> Phone No : </b></td><td width = 400>&nbsp;" + Phone_No.Text.Replace("'", "") + "</td></tr>");


        int i = 0;

        // Convert.ToBoolean on the string works for "True" and "False". An empty string, which is
        // what a DBNull value yields, throws a FormatException.
        for (i = 0; i < dataTableMaster.Rows.Count; i++)
        {
            //Check Send By Email is value

            if (Convert.ToBoolean(dataTableMaster.Rows[i]["Send_By_Email"].ToString()))
            {
                //Create ID objects

                string id = dataTableMaster.Rows[i]["Field_Name"].ToString();
                string description = dataTableMaster.Rows[i]["Field_Description"].ToString();
                string controltype = dataTableMaster.Rows[i]["Control_Type"].ToString();

                //Textbox Row created

                if (controltype == "Text Box")
                {
                    // Field_Name is used as the control ID. The direct cast throws
                    // InvalidCastException if a control with that ID has another type, so
                    // Control_Type must match the generated control.
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(id);

                    //Check Object whether object exists or not

                    if (TextBox1 != null)
                        sb.Append("<tr><td width = 200> <b> " + description + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                }

                //Combo Box value

                if (controltype == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(id);
                    // A drop-down still showing the "--Select--" entry adds no row, so unanswered
                    // choices are left out of the email.
                    if (DropDownList1 != null)
                        if (DropDownList1.SelectedItem.Text != "--Select--")
                            sb.Append("<tr><td width = 200> <b> " + description + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                }

                //List Box

                if (controltype == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Master.FindControl(id);
                    // SelectedItem is null when nothing is chosen in the list box, and that field
                    // is then skipped.
                    if (ListBox1 != null && ListBox1.SelectedItem != null)
                        if (ListBox1.SelectedItem.Text != "--Select--")
                            sb.Append("<tr><td width = 200> <b> " + description + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                }

                //Radio Button 

                if (controltype == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(id);
                    if (RadioButtonList1 != null && RadioButtonList1.SelectedItem != null)
                        sb.Append("<tr><td width = 200> <b> " + description + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                }

                //Check Box Value

                if (controltype == "Check Box")
                {
                    CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(id);
                    if (CheckBox1 != null)
                        sb.Append("<tr><td width = 200> <b> " + description + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                }

                //Date Time Pick
                if (controltype == "Date Time Picker")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(id);
                    if (TextBox1 != null)
                        sb.Append("<tr><td width = 200> <b> " + description + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                }
            }
        }

        //Log Table Update

        i = 0;
        // Same rules as the master loop, but against PlaceHolder_Log. A Field_Name that is flagged
        // in both tables yields two rows, one from each placeholder.
        for (i = 0; i < dataTableLog.Rows.Count; i++)
        {
            if (Convert.ToBoolean(dataTableLog.Rows[i]["Send_By_Email"].ToString()))
            {
                string id = dataTableLog.Rows[i]["Field_Name"].ToString();
                string Description = dataTableLog.Rows[i]["Field_Description"].ToString();

                string ControlType = dataTableLog.Rows[i]["Control_Type"].ToString();

                //Text Box 

                if (ControlType == "Text Box")
                {
                    TextBox1 = (TextBox)PlaceHolder_Log.FindControl(id);
                    if (TextBox1 != null)
                        sb.Append("<tr><td width = 200> <b> " + Description + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                }

                //Combo Box
                if (ControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(id);
                    if (DropDownList1 != null)
                        if (DropDownList1.SelectedItem.Text != "--Select--")
                            sb.Append("<tr><td width = 200> <b> " + Description + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                }

                //List Box
                if (ControlType == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Log.FindControl(id);
                    if (ListBox1 != null && ListBox1.SelectedItem != null)
                        if (ListBox1.SelectedItem.Text != "--Select--")
                            sb.Append("<tr><td width = 200> <b> " + Description + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                }

                //Radio Button

                if (ControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)PlaceHolder_Log.FindControl(id);
                    if (RadioButtonList1 != null && RadioButtonList1.SelectedItem != null)
                        sb.Append("<tr><td width = 200> <b> " + Description + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                }

                //Check Box

                if (ControlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)PlaceHolder_Log.FindControl(id);
                    if (CheckBox1 != null)
                        sb.Append("<tr><td width = 200> <b> " + Description + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                }

                //Date Time

                if (ControlType == "Date Time Picker")
                {
                    TextBox1 = (TextBox)PlaceHolder_Log.FindControl(id);
                    if (TextBox1 != null)
                        sb.Append("<tr><td width = 200> <b> " + Description + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                }
            }
        }

        //Sendby mail
        sb.Append("<tr><td width = 200> <b> Agent Name : </b></td><td width = 400>&nbsp;" + lblagentName.Text + "</td></tr>");
        sb.Append("</table>");
        // The account id is looked up by process id. The recipient is lblEmailId, which
        // ddlCallStatus_SelectedIndexChanged sets. The selected call status text and the finished
        // HTML are the last two arguments.
        SendEmail(FunctionClassObj.ExecuteScalarString("SELECT Account_Id FROM Email_Accounts WHERE Process_Id = " + lblprocessid.Text), lblEmailId.Text.Trim(), ddlCallStatus.SelectedItem.Text, sb.ToString());
    }

    // 21-06-2018 Modified requirement change. Now call disposition and lead disposition should be independent

    private void BindDropdown(ref DropDownList ddl, string[] arr)
    {
        // Index 0 is always a "--Select--" entry with an empty value. The empty check runs before
        // Trim, so "A, B,,C" gives --Select--, A, B, C, while a lone " " entry is added as an
        // empty item.
        ddl.Items.Clear();
        ddl.Items.Add("--Select--");
        ddl.Items[0].Value = "";
        foreach (string str in arr) { if (str != "") ddl.Items.Add(str.Trim()); }
    }

    /// <summary>
    /// Loads the sub-disposition settings for the chosen status, rebinds ddlSubDisposition, and
    /// then decides lblEmailId. When the process has Dispose_Call_On_Wrapup, a status is accepted
    /// only while the extension is in a wrap-up or idle state. Otherwise the selection is reset.
    /// </summary>
    protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // 21-06-2018 Modified requirement change. Now call disposition and lead disposition should be independent
        DataTable dtDispo = FunctionClassObj.GetData("SELECT Sub_Dispositions,ISNULL(Sub_Disposition_Required,0)Sub_Disposition_Required,ISNULL(Attachment_Mandatory,0)Attachment_Mandatory FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status='" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
        // When no CallStatus row matches, both checkboxes and the sub-disposition list keep their
        // earlier values.
        if (dtDispo.Rows.Count > 0)
        {
            Sub_Disposition_Required.Checked = FunctionClassObj.StringToBoolean(dtDispo.Rows[0]["Sub_Disposition_Required"].ToString());
            Attachment_Mandatory.Checked = FunctionClassObj.StringToBoolean(dtDispo.Rows[0]["Attachment_Mandatory"].ToString());
            BindDropdown(ref ddlSubDisposition, dtDispo.Rows[0]["Sub_Dispositions"].ToString().Split(','));
        }
        if (ddlCallStatus.SelectedValue != "--Select--")
        {
            // ExecuteScalar's int result equals 1 only when the Process row has
            // Dispose_Call_On_Wrapup set to 1.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE pid=" + lblprocessid.Text + " AND Dispose_Call_On_Wrapup=1") == 1)
            {
                DataTable Dt = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                // When no row exists for the extension, nothing changes: the status stays selected
                // and lblEmailId keeps its earlier value.
                if (Dt.Rows.Count > 0)
                {
                    // One match is enough, compared case-insensitively: CRM_State "wrapup" or
                    // "idle", or State "wrap" or "idle". On the reset branch lblEmailId is not
                    // cleared, and the sub-disposition list bound above stays as it is.
                    if (Dt.Rows[0]["CRM_State"].ToString().ToLower() == "wrapup" || Dt.Rows[0]["CRM_State"].ToString().ToLower() == "idle" || Dt.Rows[0]["State"].ToString().ToLower() == "wrap" || Dt.Rows[0]["State"].ToString().ToLower() == "idle")
                        lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
                    else
                        ddlCallStatus.SelectedIndex = 0;
                }
            }
            else
            {
                lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
            }
        }
        else
        {
            lblEmailId.Text = "";
        }
        // The script is registered on every path, under the key "callst", so the client ShowHide()
        // runs after each status change.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "callst", "ShowHide();", true);
    }

    #region View

    /// <summary>
    /// The clicked link's ToolTip carries the log id. It is put in Session["sLogId"] before the
    /// LogDetails.aspx popup is opened. A sender that is not a LinkButton throws, and the message
    /// goes to ErrorMessage.
    /// </summary>
    protected void lnkBtnViewDetails_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton _Button1 = (LinkButton)sender;
            Session["sLogId"] = _Button1.ToolTip.ToString();
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Details", "window.open('LogDetails.aspx','LogDetails','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error View " + ex.Message;
        }
    }

    #endregion

    #region Script
    /// <summary>
    /// Only opens Script.aspx in a named popup; no server state changes.
    /// </summary>
    protected void btnScript_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
    }

    protected void ddlExternalLink_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The selected value is a URL template. ##Agent_Name##, ##Customer_Id## and ##Phone_No##
        // are replaced from lblagentName, Master_Id and Phone_No; for example
        // "page?a=##Agent_Name##" with agent "agent7" becomes "page?a=agent7".
        // JavaScriptStringEncode keeps quotes from ending the window.open literal.
        if (ddlExternalLink.SelectedValue != "--Select--") { ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode(ddlExternalLink.SelectedValue.Replace("##Agent_Name##", lblagentName.Text).Replace("##Customer_Id##", Master_Id.Text).Replace("##Phone_No##", Phone_No.Text)) + "','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true); }
    }
    #endregion

    #region Dial
    /// <summary>
    /// Normalises Phone_No into lblDialedPhone_No. If IsDNCNumber returns false, it updates the CRM
    /// state, adds one to No_Of_Attempts on the mapping row found by SrNo, and raises the on-page
    /// attempt counter. The preview branches run whatever the DNC result was. Mode names are
    /// compared in lower case here.
    /// </summary>
    protected void Dial1_Click(object sender, ImageClickEventArgs e)
    {
        if (Phone_No.Text != string.Empty)
        {
            lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
            // Session["pid"] must be set; calling ToString on a missing entry throws
            // NullReferenceException.
            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
            {
                UpdateCRMState("Manual", lblDialedPhone_No.Text.Trim(), lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                // The label's text is converted and incremented, so "2" becomes "3".
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }
            if (lblCallMode.Text.ToLower() == "preview")
            {
                string sStartTime;
                // The time comes from the database server clock. Styles 101 and 108 give
                // "mm/dd/yyyy hh:mi:ss". The chained assignment puts the same string into Session
                // Pick_Time, lblPickTime, lblstartTime and the local, which then goes into Session
                // Start_Time.
                Session["Pick_Time"] = lblPickTime.Text = sStartTime = lblstartTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                Session["Start_Time"] = sStartTime;
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                // This update selects mapping rows by Customer_Id and Campaign_Id rather than by
                // SrNo, and it clears Call_Again_Time.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + Master_Id.Text + " AND Campaign_Id =" + lblCampaignId.Text);
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;

            }
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {
                string sStartTime;
                Session["Pick_Time"] = lblPickTime.Text = sStartTime = lblstartTime.Text= FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                Session["Start_Time"] = sStartTime;
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + Master_Id.Text + " AND Campaign_Id =" + lblCampaignId.Text);
                imgBtnSave.AlternateText = "Save";
            }
        }
        // Registered even when Phone_No is empty, so the client ShowHide() always runs after the
        // click.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "dialbtn", "ShowHide();", true);

    }

    /// <summary>
    /// The text box ID comes from the clicked button's ID without its first four characters; for
    /// example, "abcdMobile" looks up "Mobile". An ID shorter than four characters makes Substring
    /// throw, and the catch below shows that message.
    /// </summary>
    protected void ImageButtonDial_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            ImageButton ID = (ImageButton)sender;

            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(ID.ID.Substring(4));
            if (TextBox1 != null)
            {
                // Dialing goes ahead only when the field's text converts to a nonzero number.
                if (FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
                {
                    string pn = FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim());
                    // The visible master field metadata is reloaded in Order_No order, and the
                    // master form is saved through SaveUpadteData before any DNC check. That data
                    // is therefore saved even when no dial follows.
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");

                    // Save data in Master when agent click on dial button and navigate script
                    SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
                    // Both the record's main Phone_No and the chosen number must pass IsDNCNumber;
                    // if either fails, nothing is dialed.
                    if (!FunctionClassObj.IsDNCNumber(FunctionClassObj.StringToPhoneNo(Phone_No.Text), FunctionClassObj.StringToInt(Session["pid"].ToString())) && !FunctionClassObj.IsDNCNumber(pn, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        // Mode names are compared case-sensitively here, unlike in Dial1_Click.
                        if (lblCallMode.Text == "progressive" || lblCallMode.Text == "preview")
                        {
                            lblDialedPhone_No.Text = pn;
                            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                            String sStartTime;
                            Session["Pick_Time"] = lblPickTime.Text = sStartTime = lblstartTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                            Session["Start_Time"] = sStartTime;
                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }
                        else if (lblCallMode.Text == "incomingcall" || lblCallBack.Text == "Dialer Incoming")
                        {
                            // For incoming calls only the CRM state and the attempt counter
                            // change. lblDialedPhone_No and the pick and start times keep the
                            // values from the original call.
                            UpdateCRMState("Manual", pn, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }
                        else
                        {
                            // Any other mode behaves like progressive and preview: it records the
                            // dialed number, stamps fresh pick and start times and counts the
                            // attempt.
                            lblDialedPhone_No.Text = pn;
                            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                            String sStartTime;
                            Session["Pick_Time"] = lblPickTime.Text = sStartTime = lblstartTime.Text=FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                            Session["Start_Time"] = sStartTime;
                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    #endregion

    /// <summary>
    /// Returns true once a callback record has been loaded into the page. It returns false when
    /// getCallBack gives anything other than exactly one row, or when an exception is shown.
    /// </summary>
    public bool CallBack()
    {
        int CampaignId;
        int i;
        try
        {
            while (true)
            {
                dtProgressivedialing = FunctionClassObj.GetData("getCallBack @ProcessId = '" + lblprocessid.Text + "',@CampaignId = '" + Session["lstCamapignId"] + "',@AgentName = '" + lblagentName.Text + "',@SetDialed=1");
                // Both zero rows and several rows end the loop, and the method then returns false.
                if (dtProgressivedialing.Rows.Count != 1)
                    break;

                // The DNC check uses Call_Again_PhoneNo even when it is empty, although the number
                // dialed below falls back to Phone_No.Text.
                if (!FunctionClassObj.IsDNCNumber(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
                {
                    CampaignId = 0;
                    Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProgressivedialing.Rows[0]["Phone_No"].ToString());
                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                    Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                    lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";
                    Session["CallAgainType"] = lblCall_Again_Type.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                    // When Call_Again_PhoneNo is empty, the callback number saved in Session is
                    // the record's main Phone_No.
                    Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() : Phone_No.Text;
                    Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                    lblCallMode.Text = "Callback";
                    if (lblCallMode.Text == "previewdialing")
                    {

                        Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(Session["Phone_No"].ToString()) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                    lblCampaignId.Text = dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();
                    // When Enable_Last_Campaign_Save is true, the campaign of the latest log entry
                    // for this Master_Id is used if it exists in Campaign_Master. For example, a
                    // latest log campaign of 12 gives "12". A result of 0 or less falls back to
                    // the procedure's Campaign_Id.
                    if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]))
                        CampaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id = (SELECT TOP 1 Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + dtProgressivedialing.Rows[0]["Master_Id"] + "' ORDER BY Log_Id DESC)");
                    lblCampaignId.Text = CampaignId > 0 ? CampaignId.ToString() : dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();
                    // Sets Dialed and clears all three Call_Again fields on the mapping row
                    // matched by SrNo, before the CRM state is updated.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    UpdateCRMState("Outgoing", dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() : Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                    string sStartTime;
                    // Pick and start times come from the procedure's Start_Time column, not from
                    // the database clock as in the dial handlers.
                    Session["Pick_Time"] = lblPickTime.Text = sStartTime = lblstartTime.Text= dtProgressivedialing.Rows[0]["Start_Time"].ToString();
                    Session["Start_Time"] = sStartTime;
                    imgBtnSaveNext.Visible = true;
                    // The attempt counter restarts at "1" for each loaded callback.
                    Call_Log_Attempt.Text = "1";
                    lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";
                    lblCallBackTime.Text = Convert.ToString(Session["CallBackTime"]);
                    return true;
                }
                else
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
        return false;
    }

    public void NoDialing()
    {
        // FromCAllWaiting is cleared before leaving. Redirect with endResponse true ends the
        // request at once, so no code after the call runs.
        Session["FromCAllWaiting"] = null;
        Response.Redirect("~/CallWaiting.aspx", true);
    }
}
