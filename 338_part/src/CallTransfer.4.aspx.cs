/*
 * Partial page code for a call-handling screen that turns a stored URL template into a filled link
 * and opens it in a pop-up window, builds a recording file name from process settings and the
 * current record, and fills the complaint grids. Placeholders in the template are resolved first
 * from fixed page fields, then from dynamic controls looked up by field name in the master and log
 * placeholders. Several static web methods serve client-side calls for agent state, week off,
 * autocomplete lists and duplicate phone checks. Most values reach the database through SQL text
 * built from page labels and session values such as the process id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Services;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected void ExecuteURL()
    {
        
        // Set per field name; when the Process_Master lookup finds no row it stays false, and the
        // Process_Log lookup runs instead.
        bool blnIsFound = false;
        string l_url = Save_Url.Text;
        int l_astr_pos;
        int l_next_pos = 0;
        // Fixed placeholders are replaced first, so the scan below only collects tokens still left
        // in the template.
        l_url = (l_url.Replace("<<Pid>>", lblprocessid.Text));
        l_url = l_url.Replace("<<Branch_Name>>", SANBranch_Master.SelectedItem.Text.ToString());
        l_url = l_url.Replace("<<Agent_Name>>", lblagentName.Text.Replace("'", "").Trim());
        l_url = l_url.Replace("<<Phone_No>>", Phone_No.Text.Replace("'", "").Trim());
        l_url = l_url.Replace("<<Master_Id>>", Master_Id.Text.Replace("'", "").Trim());
        l_url = l_url.Replace("<<Disposition>>", ddlCallStatus.SelectedValue);
        l_url = l_url.Replace("<<Sub_Disposition>>", ddlSubDisposition.SelectedValue);
        l_url = l_url.Replace("<<Extension_No>>", txtExtensionNo.Text);
        // The recording file name for the extension comes back as 'NA' when the stored value is
        // empty or null.
        l_url = l_url.Replace("<<Rec_File_Name>>", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name='' OR rec_file_name IS NULL THEN 'NA' ELSE rec_file_name END FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
        // The attempt count is the number of log rows already stored for this record in the
        // process's own log table.
        l_url = l_url.Replace("<<SAN_No_Of_Attempet>>", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text +"_Log WHERE Master_Id =" + Master_Id.Text));
        
        // Builds the callback as the date text plus "HH:MM" taken from the hour and minute
        // drop-downs.
        l_url = l_url.Replace("<<CallBackDate>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);
        int l_loop = 0;
        String Get_String = "";
        // Collects the name inside each remaining "<<name>>" token into a space-separated list;
        // for "a?x=<<City>>&y=<<Zip>>" Get_String ends as " City Zip".
        while (l_url.Length > l_loop)
        {
            l_astr_pos = l_url.IndexOf("<", l_loop);
            // A '<' at index 0 is not taken as the start of a token, since the test is greater
            // than zero.
            if (l_astr_pos > 0)
            {
                // Skips both opening brackets so the substring starts at the field name itself.
                l_astr_pos = l_astr_pos + 2;//+1 To u Not add <,+2 To u dont wana add another <
                l_next_pos = l_url.IndexOf(">", l_astr_pos);
                if (l_next_pos > 0)
                {
                    Get_String = Get_String + " " + l_url.Substring(l_astr_pos, l_next_pos - l_astr_pos);
                }
            }
            if (l_astr_pos == -1 || l_next_pos == -1)
            {
                break;
            }
            // Resumes two characters past the first '>' so the closing ">>" is not scanned again.
            l_loop = l_next_pos + 2;
        }

        // The leading space added before each name makes the first array element empty.
        string[] Strarr = Get_String.Split(' ');
        for (int k = 0; Strarr.Length > k; k++)
        {
            blnIsFound = false;
            // *** Fetch Control Type *** 
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + Strarr[k].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0)
            {
                blnIsFound = true;
                // Phone, text box and date fields use the trimmed text with quotes doubled,
                // drop-downs and list boxes use the selected item's text, and a control missing
                // from the placeholder turns the token into an empty string.
                if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                {
                    TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null)
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                {
                    TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null)
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                {
                    DropDownList1 = (DropDownList)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (DropDownList1 != null)
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                    }
                    else
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                {
                    ListBox1 = (ListBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (ListBox1 != null)
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                    }
                    else
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }
                else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                {
                    TextBox1 = (TextBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                    if (TextBox1 != null)
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                    }
                    else
                    {
                        l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                    }
                }

            }
            // Names absent from Process_Master are resolved against Process_Log with controls from
            // PlaceHolder_Log; a found field with an unlisted control type leaves its token in the
            // URL.
            if (!blnIsFound)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + Strarr[k].Replace("'", "''") + "'");

                if (dtMain.Rows.Count > 0)
                {
                    if (dtMain.Rows[0]["Control_Type"].ToString() == "Phone No")
                    {
                        TextBox1 = (TextBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Text Box")
                    {
                        TextBox1 = (TextBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (DropDownList1 != null)
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", DropDownList1.SelectedItem.Text);
                        }
                        else
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "List Box")
                    {
                        ListBox1 = (ListBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (ListBox1 != null)
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", ListBox1.SelectedItem.Text);
                        }
                        else
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }
                    else if (dtMain.Rows[0]["Control_Type"].ToString() == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
                        if (TextBox1 != null)
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", TextBox1.Text.Trim().Replace("'", "''"));
                        }
                        else
                        {
                            l_url = l_url.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", "");
                        }
                    }

                }
            }
        }
        // *** Pop-up URL *** 
        Session["smsTemplate"] = l_url;
        // The URL is stored in session and also opened in a fixed 500x400 window;
        // JavaScriptStringEncode keeps quotes in the URL from ending the script string.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script123", "window.open('" + HttpUtility.JavaScriptStringEncode(l_url) + "','ScriptSaveURL','height=400,width=500,resizable=yes')", true);
    }

    //RandomNo
    private string RandomNo()
    {
        // Next(1, 1000) excludes the upper bound, so the result is a number from 1 to 999 as text.
        Random rd = new Random();
        string r = rd.Next(1, 1000).ToString();
        return r;
    }
    

    [System.Web.Services.WebMethod]
    public static string GetStateTime(string sExtentionNo)
    {
        FunciotnClass obj = new FunciotnClass();
        // Returns an HTML fragment with the CRM state and the seconds since State_time shown as
        // hh:mm:ss; style 114 cut to eight characters drops milliseconds, and the clock wraps
        // every 24 hours. A null extension is treated as empty.
        return obj.ExecuteScalarString("SELECT '<b>State :</b>'+ CRM_State +'   <b>Time :</b>'+ CONVERT(varchar(8), DATEADD(SS, DATEDIFF(SS,  State_time,GETDATE()), 0), 114)  State_Time FROM Admin_Extention_Master WHERE Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }


    /// <summary>
    /// Appends parts to whatever lblUniqueId already holds, each joined by "-" with spaces turned
    /// into hyphens; with agent and process flags set, agent "Agent A" and process "Sales Desk"
    /// give "Agent-A-Sales-Desk".
    /// </summary>
    public void GetFileName()
    {
        //Campaign name
        lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + this.lblCampaignId.Text);
        //Get Unique name
        DataTable dt_Filename = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + Convert.ToString(Session["pid"]));

        sqlString = "SELECT TOP 1 * FROM Process_" + this.lblprocessid.Text + "_Master WHERE Master_Id = '" + this.Master_Id.Text + "'";
        // dtProcessMaster_Act is a page-level field, so the row loaded here stays available to
        // other members after this call.
        dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);

        if (dt_Filename.Rows.Count > 0)
        {
            if (Convert.ToBoolean(dt_Filename.Rows[0]["WaveFile_With_AgentName"]))
                this.lblUniqueId.Text += this.lblagentName.Text.Replace(" ", "-");

            if (Convert.ToBoolean(dt_Filename.Rows[0]["WaveFile_With_ProcessName"]))
            {
                if (this.lblUniqueId.Text != "")
                    this.lblUniqueId.Text = this.lblUniqueId.Text + "-" + this.lblProcessName.Text.Replace(" ", "-");
                else
                    this.lblUniqueId.Text += this.lblProcessName.Text.Replace(" ", "-");
            }
            if (Convert.ToBoolean(dt_Filename.Rows[0]["WaveFile_With_CampaignName"]))
            {
                if (this.lblUniqueId.Text != "")
                    this.lblUniqueId.Text = this.lblUniqueId.Text + "-" + this.lblCampaignName.Text.Replace(" ", "-");
                else
                    this.lblUniqueId.Text += this.lblCampaignName.Text.Replace(" ", "-");
            }
        }

        DataTable dt_UniqueFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Add_In_Wave_File=1 AND PID=" + Convert.ToString(Session["pid"]));
        // Runs only when the master row exists; each flagged field name must be a column of that
        // table, or the DataRow indexer throws.
        for (int i = 0; dtProcessMaster_Act.Rows.Count > 0 && dt_UniqueFields.Rows.Count > i; i++)
        {
            // Empty field values are skipped so they add no stray hyphen.
            if (dtProcessMaster_Act.Rows[0][dt_UniqueFields.Rows[i]["Field_Name"].ToString()].ToString() != "")
            {
                if (this.lblUniqueId.Text != "")
                    this.lblUniqueId.Text = this.lblUniqueId.Text + "-" + dtProcessMaster_Act.Rows[0][dt_UniqueFields.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                else
                    this.lblUniqueId.Text += dtProcessMaster_Act.Rows[0][dt_UniqueFields.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
            }
        }
        if (this.lblUniqueId.Text == null)
        {
            this.lblUniqueId.Text = "";
        }
    }


    protected void ddlSubDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        // On each sub-disposition change the client ShowHide function runs again after the
        // postback.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "subdisp", "ShowHide();", true);
    }

    [WebMethod]
    public static string GetWeekOff(string sAgentName)
    {

        FunciotnClass obj = new FunciotnClass();
        // Returns the week-off value stored for the trimmed agent name.
        string s = obj.ExecuteScalarString("select WeekOff from Admin_Agent_Master where Agent_Name='" + sAgentName.Trim().Replace("'", "''") + "'");
        return s;
    }

    [WebMethod]
    public static List<string> GetAutoCompleteList(string ControlName, string ControlVal, string ParentVal)
    {

        FunciotnClass obj = new FunciotnClass();
        List<string> autoComplete = new List<string>();
        DataTable dtComboData = new DataTable();
        // Reads the process id from session; a missing "PID" entry makes ToString throw.
        string pid = HttpContext.Current.Session["PID"].ToString();
        // Get Condition from Process Master
        string sql = obj.ExecuteScalarString("SELECT Combo_Value FROM Process_master WHERE Field_Name='" + (ControlName ?? "").Replace("'", "''") + "' AND pid=" + pid + " UNION ALL SELECT Combo_Value FROM Process_Log WHERE Field_Name='" + (ControlName ?? "").Replace("'", "''") + "' AND pid=" + pid);
        if (sql != "")
        {
            // For input of three characters or fewer, "%[Condition]" is replaced as a unit,
            // dropping the leading wildcard so only prefixes match: "LIKE '%[Condition]%'" with
            // "ab" becomes "LIKE 'ab%'", while "abcd" gives "LIKE '%abcd%'".
            if (ControlVal.Length <= 3)
            {
                if (sql.Contains("%[Condition]"))
                {
                    sql = sql.Replace("%[Condition]", ControlVal.Replace("'", ""));
                }
                else
                {
                    sql = sql.Replace("[Condition]", ControlVal.Replace("'", ""));
                }
            }
            else
            {
                sql = sql.Replace("[Condition]", ControlVal.Replace("'", ""));
            }
            // A template with '#' carries a parent-dependent query; after the parent value is
            // inserted, only the text between the first and second '#' is run.
            if (sql.Contains("#"))
            {
                if (sql.Contains("[ParentControl]"))
                {
                    sql = sql.Replace("[ParentControl]", (ParentVal ?? "").Replace("'", "''"));
                }

                string[] Strarr = sql.Split('#');
                sql = Strarr[1];
            }
            dtComboData = obj.GetData(sql);

            // Only the first column of each row is returned as a suggestion.
            for (int i = 0; dtComboData.Rows.Count > i; i++)
                autoComplete.Add(dtComboData.Rows[i][0].ToString());
        }
        return autoComplete;
    }

    [WebMethod]
    public static string CheckDuplicatePhoneNo(string PhoneNo)
    {
        FunciotnClass obj = new FunciotnClass();
        // Counts records in the current process's master table with the trimmed phone number and
        // returns the count as text.
        string s = obj.ExecuteScalar("select Count(Master_Id) from Process_" + HttpContext.Current.Session["Pid"] + "_master where Phone_No='" + PhoneNo.Trim().Replace("'", "''") + "'").ToString();
        return s;
    }





    protected void imgBtnNewLead_Click(object sender, EventArgs e)
    {
        // Opens the transfer page in new-lead mode with MasterId 0 in a named pop-up window.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('CallTransferDrabetix.aspx?callmode=new&MasterId=0','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    protected void FillComplaintGrid()
    {
        // The always-false WHERE returns the sub-table's columns with no rows, giving an empty
        // schema for new complaint entries.
        DataTable dtDataSub = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log_Sub_Table WHERE 1=2 ");
        DataRow dr = dtDataSub.NewRow();
        // Two blank rows give the grid two empty entry lines to bind.
        dtDataSub.Rows.Add(dr);
        dr = dtDataSub.NewRow();
        dtDataSub.Rows.Add(dr);
        // Kept in ViewState so the entry rows can be read back on later postbacks.
        ViewState["dtProcessLogSubTableData"] = dtDataSub;
        gvSubTableComplaints.DataSource = dtDataSub;
        gvSubTableComplaints.DataBind();

        // The old-complaints grid lists existing sub-table rows for this record, with columns
        // renamed to Department, Call Type and Call Sub Type.
        gvSubTableComplaints_Old.DataSource = FunctionClassObj.GetData("SELECT Main_Disposition Department,Group_Disposition [Call Type],Sub_Disposition [Call Sub Type],Functional_Responsible,Remarks FROM Process_" + lblprocessid.Text + "_Log_Sub_Table WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
        gvSubTableComplaints_Old.DataBind();
    }
}
