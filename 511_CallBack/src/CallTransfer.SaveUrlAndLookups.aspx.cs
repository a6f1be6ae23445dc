/*
 * Builds a merged HTTP request URL from a saved template and opens it in a client pop-up, composes
 * the recording-file label from process settings and the current master row, and exposes static
 * page methods that client script calls for state, week-off, autocomplete, duplicate-phone and
 * recording-name lookups. ExecuteURL first replaces a fixed set of tokens from page controls and
 * database lookups, then scans the remaining text for "<<Field>>" tokens and resolves each through
 * the Process_Master definitions, falling back to Process_Log, reading values from the matching
 * dynamic control. The instance members dtMain, TextBox1, DropDownList1 and ListBox1 serve as
 * scratch slots that each token overwrites in turn. The static web methods create their own
 * FunciotnClass and read the process id or extension from session state rather than from page
 * controls.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Web.Services;
using Newtonsoft.Json;
public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Executing HTTP API With Parameter in Client Side
    /// </summary>
    protected void ExecuteURL()
    {
        // Any failure while building or opening the URL is caught below and shown on the page
        // instead of propagating.
        try
        {
            Boolean blnControlFound = false;
            // Collects the dynamic token names found in the template, each one prefixed by a
            // space.
            String strMergeCode = String.Empty;
            String sURL = Save_Url.Text;

            int startIndex = 0;
            int firstIndex = 0;
            int lastIndex = 0;


            // Fixed tokens are replaced before the scan below, so they are already gone from sURL
            // and never reach the field-definition lookups.
            sURL = sURL.Replace("<<Pid>>", lblprocessid.Text);
            sURL = sURL.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
            sURL = sURL.Replace("<<Agent_Name>>", this.lblagentName.Text.Replace("'", "").Trim());
            // The agent's contact number is looked up by agent name, with single quotes stripped
            // from the name.
            sURL = sURL.Replace("<<Agent_Phone_No>>", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
            sURL = sURL.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
            sURL = sURL.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
            sURL = sURL.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
            sURL = sURL.Replace("<<Sub_Disposition>>", ddlSubDisposition.SelectedValue);
            sURL = sURL.Replace("<<Extension_No>>", txtExtensionNo.Text);
            // Gives "NA" when the extension's recording file name is empty or NULL.
            sURL = sURL.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name='' OR rec_file_name IS NULL THEN 'NA' ELSE rec_file_name END FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
            // Counts the rows already logged for this Master_Id in the per-process log table,
            // which is named Process_<pid>_Log.
            sURL = sURL.Replace("<<SAN_No_Of_Attempet>>", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id =" + FunctionClassObj.StringToInt(Master_Id.Text)));
            sURL = sURL.Replace("<<crm_unique_id>>", lblCRM_Unique_ID.Text);
            
                // Joins the callback date text with the selected hour and minute; hour item "09"
                // and minute item "30" give "<date> 09:30".
                sURL = sURL.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);
            // For "a?x=<<Name>>&y=<<City>>", "<<Name>>" is found at 4; firstIndex becomes 6, the
            // next ">" is at 10, so "Name" is collected and the scan resumes at 12, where it then
            // collects "City".
            while (sURL.Length > startIndex)
            {
                firstIndex = sURL.IndexOf("<", startIndex);
                // A "<" at position 0 is not taken as the start of a token.
                if (firstIndex > 0)
                {
                    // Skips the two opening "<<" characters so the substring begins at the field
                    // name.
                    firstIndex = firstIndex + 2;
                    lastIndex = sURL.IndexOf(">", firstIndex);
                    if (lastIndex > 0)
                    {
                        strMergeCode = strMergeCode + " " + sURL.Substring(firstIndex, (lastIndex - firstIndex));
                    }
                }
                // Stops once no further "<" or no closing ">" is found, which also ends the loop
                // on text with no tokens.
                if (firstIndex == -1 || lastIndex == -1)
                {
                    break;
                }
                    // Moves past the closing ">>" so the next search starts after this token.
                    startIndex = lastIndex + 2;
            }
            // Because the collected list starts with a space, the first element is an empty
            // string; a token name that contains a space is split into several pieces.
            String[] sMergeCode = strMergeCode.Split(' ');
            for (int i = 0; sMergeCode.Length > i; i++)
            {
                // Reset for every token, so the Process_Log fallback runs whenever no
                // Process_Master row matched this name.
                blnControlFound = false;
                // The field definition decides which placeholder holds the control and how its
                // value is read; the token is replaced only when a row exists, and a name found in
                // neither table stays in the URL unchanged.
                this.dtMain = this.FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = "
                               + this.lblprocessid.Text + " AND Field_Name = '" + sMergeCode[i].Replace("'", "''") + "'");
                if (this.dtMain.Rows.Count > 0)
                {
                    blnControlFound = true;
                    // Phone, text and date controls give their trimmed text with single quotes
                    // doubled; a missing control replaces the token with nothing, and any other
                    // Control_Type value leaves the token in place.
                    if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        this.TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                        if (this.TextBox1 != null)
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        this.TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                        if (this.TextBox1 != null)
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        // A drop-down contributes the text of its selected item, not its value.
                        this.DropDownList1 = (DropDownList)this.PlaceHolder_Master.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                        if (this.DropDownList1 != null)
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.DropDownList1.SelectedItem.Text);
                        }
                        else
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        // A selection at index 0 is treated as no choice, and the token is
                        // cleared.
                        this.ListBox1 = (ListBox)this.PlaceHolder_Master.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                        if (this.ListBox1 != null && ListBox1.SelectedIndex > 0)
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>",
                                this.FunctionClassObj.GetSelectedFromList(ref this.ListBox1));
                        }
                        else
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        this.TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                        if (this.TextBox1 != null)
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                }
                else if (!blnControlFound)
                {
                    // Same resolution as above, but against the log-field definitions and controls
                    // inside PlaceHolder_Log.
                    this.dtMain = this.FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = "
                        + this.lblprocessid.Text + " AND Field_Name = '" + sMergeCode[i].Replace("'", "''") + "'");
                    if (this.dtMain.Rows.Count > 0)
                    {
                        if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                        {
                            this.TextBox1 = (TextBox)this.PlaceHolder_Log.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                            if (this.TextBox1 != null)
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.TextBox1.Text.Trim().Replace("'", "''"));
                            }
                            else
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            }
                        }
                        else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                        {
                            this.TextBox1 = (TextBox)this.PlaceHolder_Log.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                            if (this.TextBox1 != null)
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.TextBox1.Text.Trim().Replace("'", "''"));

                            }
                            else
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            }
                        }
                        else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                        {
                            this.DropDownList1 = (DropDownList)this.PlaceHolder_Log.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                            if (this.DropDownList1 != null)
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.DropDownList1.SelectedItem.Text);
                            }
                            else
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            }
                        }
                        else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                        {
                            this.ListBox1 = (ListBox)this.PlaceHolder_Log.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                            if (this.ListBox1 != null && ListBox1.SelectedIndex > 0)
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>",
                            this.FunctionClassObj.GetSelectedFromList(ref this.ListBox1));
                            }
                            else
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            }

                        }
                        else if (this.dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                        {
                            this.TextBox1 = (TextBox)this.PlaceHolder_Log.FindControl(this.dtMain.Rows[0]["Field_Name"].ToString());
                            if (this.TextBox1 != null)
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", this.TextBox1.Text.Trim().Replace("'", "''"));
                            }
                            else
                            {
                                sURL = sURL.Replace("<<" + this.dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                            }
                        }
                    }
                }
            }

            // Keeps the merged URL in session under "smsTemplate" as well as opening it.
            Session["smsTemplate"] = sURL;
            // The URL is JavaScript-string encoded so it can sit inside the quoted window.open
            // argument of the registered script.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(sURL) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
        }
        catch (Exception ex)
        {
            // Shows the error panel with the raw template and the exception message.
            this.ShowError.Visible = true;
            this.ErrorMessage.Text = "Error after " + Save_Url.Text +" Error"+ ex.Message;
        }
    }

    /// <summary>
    /// Returns a whole number from 1 to 999 as text, since the upper bound of Next is exclusive;
    /// each call seeds a new Random.
    /// </summary>
    private String RandomNo()
    {
        Random rnd = new Random();
        String Ret = rnd.Next(1, 1000).ToString();
        return Ret;
    }
    #region
    [WebMethod]
    public static string GetStateTime(String sExtentionNo)
    {
        String Ret = "";
        FunciotnClass Fc = new FunciotnClass();
        // Returns an HTML fragment with the extension's CRM state and the time elapsed since
        // State_time; adding the seconds to date 0 and converting with style 114 into varchar(8)
        // keeps hh:mm:ss, so 3725 seconds shows as "01:02:05" and only the time-of-day part of
        // longer spans remains.
        Ret = Fc.ExecuteScalarString("SELECT '<b>State :</b>'+ CRM_State +'   <b>Time :</b>'+ CONVERT(varchar(8), DATEADD(SS, DATEDIFF(SS,  State_time,GETDATE()), 0), 114)  State_Time FROM Admin_Extention_Master WHERE Extention_No = '" + (sExtentionNo == null ? null : sExtentionNo.Replace("'", "''")) + "'");
        return Ret;
    }
    #endregion
    public void GetFileName()
    {
        // Campaign name is loaded first because the campaign-name flag below appends it.
        lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
        // The naming flags and the wave-file field list are read for Session["pid"], while the
        // master row is fetched for the process id in lblprocessid.
        DataTable drFile = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + Convert.ToString(Session["pid"]));
        // Loads the current record; the wave-file loop below reads Rows[0] of it, so a matching
        // master row must exist whenever any field is flagged.
        this.sqlString = "SELECT TOP 1 * FROM Process_" + this.lblprocessid.Text + "_Master WITH (NOLOCK) WHERE Master_Id = '" + this.Master_Id.Text.Replace("'", "''") + "'";
        this.dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
        if (drFile.Rows.Count > 0)
        {
            // Each enabled part has spaces turned into hyphens and is joined with "-"; with agent
            // and process flags on, an empty label, agent "A B" and process "P Q", the result is
            // "A-B-P-Q".
            if (Convert.ToBoolean(drFile.Rows[0]["WaveFile_With_AgentName"]))
            {
                lblUniqueId.Text += lblagentName.Text.Replace(" ", "-");
            }
            if (Convert.ToBoolean(drFile.Rows[0]["WaveFile_With_ProcessName"]))
            {
                if (lblUniqueId.Text != "")
                    lblUniqueId.Text = lblUniqueId.Text + "-" + lblProcessName.Text.Replace(" ", "-");
                else
                    lblUniqueId.Text += lblProcessName.Text.Replace(" ", "-");
            }
            if (Convert.ToBoolean(drFile.Rows[0]["WaveFile_With_CampaignName"]))
            {
                if (lblUniqueId.Text != "")
                    lblUniqueId.Text = lblUniqueId.Text + "-" + lblCampaignName.Text.Replace(" ", "-");
                else
                    lblUniqueId.Text += lblCampaignName.Text.Replace(" ", "-");
            }
        }
        // Appends the current record's value of each field flagged Add_In_Wave_File, skipping
        // empty values, in the order the rows are returned.
        DataTable drWaveFileControl = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Add_In_Wave_File=1 AND PID=" + Convert.ToString(Session["pid"]));
        for (int ii = 0; drWaveFileControl.Rows.Count > ii; ii++)
        {
            if (dtProcessMaster_Act.Rows[0][drWaveFileControl.Rows[ii]["Field_Name"].ToString()].ToString() != "")
            {
                if (lblUniqueId.Text != "")
                    lblUniqueId.Text = lblUniqueId.Text + "-" + dtProcessMaster_Act.Rows[0][drWaveFileControl.Rows[ii]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                else
                    lblUniqueId.Text += dtProcessMaster_Act.Rows[0][drWaveFileControl.Rows[ii]["Field_Name"].ToString()].ToString().Replace(" ", "-");
            }
        }
        lblUniqueId.Text = lblUniqueId.Text ?? "";
    }
    #region " Common Screen Post Backs"
    protected void ddlSubDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        // After the sub-disposition postback, registers a call to the client function ShowHide so
        // the page runs it again.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "subdisp", "ShowHide();", true);
    }
    #endregion
    #region
    [WebMethod]
    public static string GetWeekOff(string sAgentName)
    {
        FunciotnClass oFunc = new FunciotnClass();
        // Returns the WeekOff value for the agent name, trimmed with single quotes doubled.
        String Value = oFunc.ExecuteScalarString("select WeekOff from Admin_Agent_Master where Agent_Name='" + sAgentName.Trim().Replace("'", "''") + "'");
        return Value;

    }
    #endregion
    #region
    [WebMethod]
    public static List<string> GetAutoCompleteList(string ControlName, string ControlVal, string ParentVal)
    {
        FunciotnClass oFunc = new FunciotnClass();
        List<string> CountryNames = new List<string>();
        DataTable dtgetData = new DataTable();
        // The process id comes from session, so this method needs an active session that holds
        // "PID".
        string Pid = HttpContext.Current.Session["PID"].ToString();
        string SafeControlName = ControlName == null ? null : ControlName.Replace("'", "''");
        // Fetches the field's query template from both master and log definitions, and the
        // "[Condition]" and "[ParentControl]" markers in it are filled from the client values.
        string SelectString = oFunc.ExecuteScalarString("SELECT Combo_Value FROM Process_master WHERE Field_Name='" + SafeControlName + "' AND pid=" + Pid
                                     + " UNION ALL SELECT Combo_Value FROM Process_Log WHERE Field_Name='" + SafeControlName + "' AND pid=" + Pid);
        if (SelectString != "")
        {
            // For input of three characters or fewer, a "%[Condition]" marker loses its leading
            // wildcard; "LIKE '%[Condition]%'" with "ab" becomes "LIKE 'ab%'", but with "abcd" it
            // becomes "LIKE '%abcd%'"; single quotes are removed from the typed value.
            if (ControlVal.Length <= 3)
            {
                if (SelectString.Contains("%[Condition]"))
                {
                    SelectString = SelectString.Replace("%[Condition]", ControlVal.Replace("'", ""));
                }
                else
                {
                    SelectString = SelectString.Replace("[Condition]", ControlVal.Replace("'", ""));
                }
            }
            else
            {
                SelectString = SelectString.Replace("[Condition]", ControlVal.Replace("'", ""));
            }
            // A template containing "#" is a dependent list: the parent value, quotes doubled, is
            // substituted, and only the text between the first and second "#" is kept as the
            // query.
            if (SelectString.Contains("#"))
            {
                if (SelectString.Contains("[ParentControl]"))
                {
                    SelectString = SelectString.Replace("[ParentControl]", ParentVal == null ? null : ParentVal.Replace("'", "''"));

                }
                string[] SpiltSelectString = SelectString.Split('#');
                SelectString = SpiltSelectString[1];
            }
            // Only the first column of each returned row is added; an empty template gives an
            // empty list.
            dtgetData = oFunc.GetData(SelectString);
            for (int i = 0; i < dtgetData.Rows.Count; i++)
            {

                CountryNames.Add(dtgetData.Rows[i][0].ToString());
            }
            
        }
        return CountryNames;
    }
    #endregion
    [WebMethod]
    public static string CheckDuplicatePhoneNo(string PhoneNo)
    {
        FunciotnClass oFunc = new FunciotnClass();

        // Returns, as text, how many rows in the per-process master table already carry this
        // trimmed phone number.
        String Value = oFunc.ExecuteScalar("select Count(Master_Id) from Process_" + HttpContext.Current.Session["Pid"] + "_master where Phone_No='" + PhoneNo.Trim().Replace("'", "''") + "'").ToString();
        return Value;
    }
    [WebMethod]
    public static string GetRecFileName(string PhoneNo)
    {
        FunciotnClass oFunc = new FunciotnClass();

        // Reads the recording name for the extension held in session; the CASE has no ELSE, so an
        // empty or NULL name yields NULL instead of the labelled fragment.
        String Value = oFunc.ExecuteScalarString("select CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END from  Admin_Extention_Master where Extention_No='" + HttpContext.Current.Session["Extention_No"].ToString() + "'");
        return Value;
    }

    protected void gvLogTable_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Hides the third cell of every row created, header and footer included, since RowCreated
        // fires for each row type.
        e.Row.Cells[2].Visible = false;
    }
    public void getMasterSub(int font_size, int Column_In_Row)
    {
        // Sub-record controls are written from the Process_MASTER_SUB definitions before
        // BindmasterSub runs, and only when the per-process Master_Sub table exists.
        if (FunctionClassObj.IsTableExist("Process_" + Session["PID"].ToString() + "_Master_Sub"))
        {
            WriteMasterSubControl(FunctionClassObj.GetData("SELECT * FROM Process_MASTER_SUB WHERE PID=" + Session["PID"].ToString()), font_size, Column_In_Row);
            BindmasterSub();
        }
        else
        {
            // Without the sub table, the sub-record section is hidden with a CSS display style.
            SoftwareBackColor5.Style.Add("display", "none");
        }
    }
}
