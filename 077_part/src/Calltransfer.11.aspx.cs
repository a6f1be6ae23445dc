/*
 * Saves, edits and deletes sub-records for the current process, and also handles call state, log
 * grids and an attended transfer for the agent page. Field definitions come from
 * Process_MASTER_SUB for Session["PID"], and the dynamic controls in PlaceHolder_Master_Sub use
 * each Field_Name as their ID, with HH_ and MM_ prefixes for the hour and minute lists.
 * lblSubMasterId links the edit link to the next save: once set, that save becomes an UPDATE of
 * Process_{Pid}_master_Sub instead of an INSERT, and the id is then cleared. The remaining
 * handlers draw call-type icons and location links in the log grids, return omni-channel log rows
 * as JSON to script callers, and move the agent between break, manual dial and ready. When the
 * process has Use_Evvatra set, dial, hangup, mute, break and ready commands are sent through
 * garterixObj, and a transfer is queued by writing a command into Admin_Extention_Master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Net;
using System.Net.Mail;
using TeamChat;
using Newtonsoft.Json;
using System.Web.Services;
using System.Web.Script.Services;

public partial class CallTransfer : MyDataPage
{
    // Button Save Client Details
    void Button1_Click(object sender, EventArgs e)
    {
        // An empty phone number stops the save before any query runs.
        if (Phone_No.Text == "")
        {
            DisplayMessage("Please enter phone no");
            return;
        }
        // Each row here describes one dynamic field, and the loop below builds three strings from
        // these rows.
        DataTable dtProcess = FunctionClassObj.GetData("SELECT * FROM Process_MASTER_SUB WHERE PID=" + Session["PID"].ToString());
        // strColumns and strValues gain one leading-comma entry per field so they can follow
        // master_id and Agent_name in the INSERT. strPhpColumns holds ",[col]='value'" pairs for
        // the UPDATE's SET list. For fields A and B the INSERT tail becomes ",[A],[B]" with values
        // like ",'x',NULL".
        string strColumns = "", strValues = "", strPhpColumns = "";
        for (int i = 0; i < dtProcess.Rows.Count; i++)
        {
            string fld_name = dtProcess.Rows[i]["Field_Name"].ToString();
            string fieldtype = dtProcess.Rows[i]["Field_Type"].ToString();
            string controltype = dtProcess.Rows[i]["Control_Type"].ToString();
            // The column and the separating comma are added before the control type is checked.
            // The branches below then append the matching value, or NULL when the control cannot
            // be found.
            strColumns += ",[" + fld_name + "]";
            strValues += ",";
            if (controltype == "Text Box")
            {
                TextBox1 = (TextBox)PlaceHolder_Master_Sub.FindControl(fld_name);
                if (TextBox1 != null)
                {
                    // Field_Type decides the quoting. Plain strings are single-quoted with
                    // apostrophes removed, nvarchar gets an N prefix, and Phone No goes through
                    // StringToPhoneNo. Decimal is left unquoted only if IsDecimal accepts it, and
                    // anything else becomes NULL.
                    if (fieldtype == "Varchar" || fieldtype == "EMail" || fieldtype == "Text")
                        strValues += "'" + TextBox1.Text.Replace("'", "") + "'";
                    else if (fieldtype.ToLower() == "nvarchar")
                        strValues += "N'" + TextBox1.Text.Replace("'", "") + "'";
                    else if (fieldtype == "Phone No")
                        strValues += "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                    else if (fieldtype == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        strValues += TextBox1.Text.Replace("'", "");
                    else
                        strValues += "NULL";
                    // The SET pair always quotes the raw text with apostrophes removed, whatever
                    // the Field_Type. So a Decimal typed as "abc" is inserted as NULL but written
                    // as 'abc' on update.
                    strPhpColumns += ",[" + fld_name + "]='" + TextBox1.Text.Replace("'", "") + "'";
                    // Clearing the box after reading it leaves the form empty for the next entry.
                    TextBox1.Text = "";
                }
                else
                    strValues += "NULL";
            }
            else if (controltype == "Combo Box")
            {
                DropDownList1 = (DropDownList)PlaceHolder_Master_Sub.FindControl(fld_name);
                if (DropDownList1 != null)
                {
                    // The selected value is escaped once and reused for both the value list and
                    // the SET pair.
                    string selectedValue = EscapeSqlString(DropDownList1.SelectedValue);
                    if (fieldtype.ToLower() == "nvarchar")
                        strValues += "N'" + selectedValue + "'";
                    else
                        strValues += "'" + selectedValue + "'";
                    strPhpColumns += ",[" + fld_name + "]='" + selectedValue + "'";
                    // SelectedIndex -1 clears the selection only after the value has been
                    // captured.
                    DropDownList1.SelectedIndex = -1;
                }
                else
                    strValues += "NULL";
            }
            else if (controltype == "List Box")
            {
                // GetSelectedFromList is called separately for the value list and for the SET
                // pair, and both calls come before the selection is cleared.
                ListBox1 = (ListBox)PlaceHolder_Master_Sub.FindControl(fld_name);
                if (ListBox1 != null)
                {
                    if (fieldtype.ToLower() == "nvarchar")
                        strValues += "N'" + EscapeSqlString(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                    else
                        strValues += "'" + EscapeSqlString(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                    strPhpColumns += ",[" + fld_name + "]='" + EscapeSqlString(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                    ListBox1.SelectedIndex = -1;
                }
                else
                    strValues += "NULL";
            }
            else if (controltype == "Date Time Picker")
            {
                TextBox1 = (TextBox)PlaceHolder_Master_Sub.FindControl(fld_name);
                if (TextBox1 != null)
                {
                    if (TextBox1.Text.Trim() != "")
                    {
                        // The text is expected as day/month/year. Swapping the first two parts
                        // turns "d/m/y" into "m/d/y" for the query.
                        string[] arrDate = TextBox1.Text.Split('/');
                        // Text that does not split into exactly three parts is stored as NULL.
                        if (arrDate.GetLength(0) == 3)
                        {
                            string strDate = EscapeSqlString(arrDate[1] + "/" + arrDate[0] + "/" + arrDate[2]);
                            // IsDate only matters for Date Time fields. A date it rejects is still
                            // stored as the rearranged string, but without a time.
                            if (FunctionClassObj.IsDate(TextBox1.Text))
                            {
                                if (fieldtype == "Date Time")
                                {
                                    // Hour and minute default to "00" when their lists are
                                    // missing, so a Date Time value always takes the form "m/d/y
                                    // HH:MM".
                                    string strHH = "00", strMM = "00";
                                    DropDownList1 = (DropDownList)PlaceHolder_Master_Sub.FindControl("HH_" + fld_name);
                                    if (DropDownList1 != null)
                                    {
                                        strHH = EscapeSqlString(DropDownList1.SelectedValue);
                                        // The time lists reset to index 0 here, not to the -1 used
                                        // for plain combo boxes.
                                        DropDownList1.SelectedIndex = 0;
                                    }
                                    DropDownList1 = (DropDownList)PlaceHolder_Master_Sub.FindControl("MM_" + fld_name);
                                    if (DropDownList1 != null)
                                    {
                                        strMM = EscapeSqlString(DropDownList1.SelectedValue);
                                        DropDownList1.SelectedIndex = 0;
                                    }
                                    strValues += "'" + strDate + " " + strHH + ":" + strMM + "'";
                                    strPhpColumns += ",[" + fld_name + "]='" + strDate + " " + strHH + ":" + strMM + "'";
                                }
                                else
                                {
                                    strValues += "'" + strDate + "'";
                                    strPhpColumns += ",[" + fld_name + "]='" + strDate + "'";
                                }
                            }
                            else
                            {
                                strValues += "'" + strDate + "'";
                                strPhpColumns += ",[" + fld_name + "]='" + strDate + "'";
                            }
                        }
                        else
                            strValues += "NULL";
                        // The date box is cleared only when it held text; the hour and minute
                        // lists were already reset above.
                        TextBox1.Text = "";
                    }
                    else
                        strValues += "NULL";
                }
                else
                    strValues += "NULL";
            }
        }
        // A positive id left by lnkBtnedit_Click means an existing row is being edited; otherwise
        // a new row is inserted under Master_Id.
        if (FunctionClassObj.StringToInt(lblSubMasterId.Text) > 0)
        {
            // strPhpColumns begins with a comma, so it follows Master_Id directly in the SET list.
            // The table name is built as Process_{Pid}_master_Sub.
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + Session["Pid"].ToString() + "_master_Sub SET Agent_name='" + EscapeSqlString(Convert.ToString(Session["Agent_Name"])) + "', Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text) + strPhpColumns + " WHERE SUB_master_Id=" + FunctionClassObj.StringToInt(lblSubMasterId.Text));
            // Clearing the id puts the form back into insert mode for the next save.
            lblSubMasterId.Text = "";
        }
        else
            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["Pid"].ToString() + "_master_Sub (master_id,Agent_name " + strColumns + ") values(" + FunctionClassObj.StringToInt(Master_Id.Text) + ",'" + EscapeSqlString(Convert.ToString(Session["Agent_Name"])) + "'" + strValues + ")");

        // Rebinding makes the grid show the new or changed row.
        BindmasterSub();
    }
    // Method Delete From Master Sub
    protected void lnkBtnDelete_Click(object sender, EventArgs e)
    {
        // The row's Sub_Master_Id is carried in the link's ToolTip, the same way the edit link
        // carries it.
        LinkButton lnkBtn = (LinkButton)sender;
        FunctionClassObj.ExecuteCommand("DELETE FROM Process_" + Session["Pid"].ToString() + "_master_Sub WHERE Sub_Master_Id=" + lnkBtn.ToolTip);
        BindmasterSub();
    }

    protected void lnkBtnedit_Click(object sender, EventArgs e)
    {
        LinkButton lnkBtn = (LinkButton)sender;
        // dtTemp holds the chosen row, and every field below reads from Rows[0]. An id that
        // matches no row therefore fails on the first field read.
        dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + Session["Pid"].ToString() + "_master_Sub WITH(NOLOCK) WHERE Sub_Master_Id=" + lnkBtn.ToolTip);
        // Storing the id here is what makes the next Button1_Click update instead of insert.
        lblSubMasterId.Text = lnkBtn.ToolTip;
        DataTable dtTemp1 = FunctionClassObj.GetData("SELECT Field_Name,Control_Type,Field_Type FROM Process_MASTER_SUB WITH(NOLOCK) WHERE PID=" + Session["PID"].ToString());
        for (int i = 0; dtTemp1.Rows.Count > i; i++)
        {
            string controltype = dtTemp1.Rows[i]["Control_Type"].ToString();
            string fieldname = dtTemp1.Rows[i]["Field_Name"].ToString();
            string fieldtype = dtTemp1.Rows[i]["Field_Type"].ToString();
            // Text and phone fields both map to a TextBox whose ID is the field name.
            if (controltype == "Text Box" || controltype == "Phone No")
            {
                ((TextBox)PlaceHolder_Master_Sub.FindControl(fieldname)).Text = dtTemp.Rows[0][fieldname].ToString();
            }
            else if (controltype == "Date Time Picker")
            {
                string hh = "00", mm = "00";
                TextBox1 = (TextBox)PlaceHolder_Master_Sub.FindControl(fieldname);
                if (dtTemp.Rows[0][fieldname].ToString() == "")
                    TextBox1.Text = "";
                else
                {
                    // Only the first ten characters are kept, and they are cut again at any space,
                    // which appears when a one-digit day or month shortens the date. The stored
                    // month/day/year is then swapped back to day/month/year for the box.
                    string DOB = dtTemp.Rows[0][fieldname].ToString().Substring(0, 10);
                    if (DOB.IndexOf(' ') > 0)
                    {
                        DOB = DOB.Substring(0, DOB.IndexOf(' '));
                    }
                    string[] parts = new string[3];
                    // Split's result replaces the preallocated array, so a value with fewer than
                    // three parts fails on the indexing below.
                    parts = DOB.Split('/');
                    TextBox1.Text = parts[1] + "/" + parts[0] + "/" + parts[2];
                    if (fieldtype == "Date Time")
                    {
                        // The full stored text is read again to get the time part, such as
                        // "3:07:00" in a value ending "3:07:00 PM".
                        DOB = dtTemp.Rows[0][fieldname].ToString();
                        if (DOB.IndexOf(' ') > 0)
                        {
                            string[] arrDate = DOB.Split(' ');
                            if (arrDate.Length > 1)
                            {
                                string[] arrTime = arrDate[1].Split(':');

                                if (arrTime.Length > 1)
                                {
                                    // Three space-separated parts mean a 12-hour time with AM or
                                    // PM. With PM the hour gets 12 added, so "3" becomes "15".
                                    // Otherwise a one-digit hour is padded, so "9" becomes "09",
                                    // matching list values like "00".
                                    if (arrDate.Length == 3)
                                    {
                                        if (arrDate[2] == "PM")
                                            arrTime[0] = Convert.ToString(FunctionClassObj.StringToInt(arrTime[0]) + 12);
                                        else if (arrTime[0].Length == 1)
                                            arrTime[0] = "0" + arrTime[0];
                                    }
                                    hh = arrTime[0];
                                    mm = arrTime[1];
                                }
                            }
                        }
                        // hh and mm stay "00" when no time part was found, so both lists are set
                        // to midnight.
                        DropDownList1 = (DropDownList)PlaceHolder_Master_Sub.FindControl("HH_" + fieldname);
                        FunctionClassObj.SelectValue(ref DropDownList1, hh);
                        DropDownList1 = (DropDownList)PlaceHolder_Master_Sub.FindControl("MM_" + fieldname);
                        FunctionClassObj.SelectValue(ref DropDownList1, mm);
                    }
                }
            }
            else if (controltype == "Combo Box")
            {
                DropDownList1 = (DropDownList)PlaceHolder_Master_Sub.FindControl(fieldname);
                // If the stored value is not one of the options, SelectDdl adds it to the list so
                // it can still be shown.
                SelectDdl(ref DropDownList1, dtTemp.Rows[0][fieldname].ToString());
            }
            else if (controltype == "List Box")
            {
                ListBox1 = (ListBox)PlaceHolder_Master_Sub.FindControl(fieldname);
                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, dtTemp.Rows[0][fieldname].ToString());
            }
        }
    }
    // Method Bind Master Sub
    public void BindmasterSub()
    {
        // GetMasterSub runs as a stored procedure with the process id and the current master id
        // from Master_Id.
        gvmasterSub.DataSource = FunctionClassObj.GetData("GetMasterSub " + Session["PID"].ToString() + "," + FunctionClassObj.StringToInt(Master_Id.Text));
        gvmasterSub.DataBind();
    }
    // Method Row created in gvmasterSub
    protected void gvmasterSub_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Cell 1 is hidden in every row, header and footer included, so the whole column
        // disappears.
        e.Row.Cells[1].Visible = false;
    }
    // Method Select Combo Box
    public void SelectDdl(ref DropDownList ddlSelectDropDown, string value)
    {
        // Matching ignores case, and the first matching item wins.
        for (int i = 0; i < ddlSelectDropDown.Items.Count; i++)
        {
            if (ddlSelectDropDown.Items[i].Value.ToLower() == value.ToLower())
            {
                ddlSelectDropDown.SelectedIndex = i;
                return;
            }
        }

        // A non-empty value with no match is inserted at position 1, right after the first item,
        // and selected. An empty value clears the selection.
        if (value != "")
        {
            ddlSelectDropDown.Items.Insert(1, value);
            ddlSelectDropDown.SelectedIndex = 1;
        }
        else
            ddlSelectDropDown.SelectedIndex = -1;
    }

    //Method to State Apply When call From CallWaiting Page
    public void ApplyBreakManualDialOn(string callfrom)
    {
        // Index 0 is treated as no break chosen.
        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            CallEvvaTraFunctions("", "Break");
        }
        //Update Manual Dial On
        if (ManualDialOn.Checked)
        {
            // The Manual Dial On log row has a zero duration, and both its start and end times are
            // GETDATE().
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)"
                + "  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"])
                + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','"
                + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        }

        // Only SaveNext with a break clears the call's session keys and redirects to
        // CallWaiting.aspx. The false argument lets the rest of the method and the page keep
        // running.
        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            Response.Redirect("CallWaiting.aspx", false);
        }
        // Without a break the agent goes back to Ready; with a break, the Break command was
        // already sent above.
        if ((ddlBreak1.SelectedIndex > 0) == false)
        {
            CallEvvaTraFunctions("Ready", "Ready");
        }
    }
    public void SessionNull()
    {
        // The chained assignment sets each listed key to null in one statement.
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The grid row index is used to find the same row in dtProcessLogTemp, so that table
            // must be the grid's data source in the same order.
            string calltype = dtProcessLogTemp.Rows[e.Row.RowIndex]["CallType"].ToString().Trim();
            // Channel types are matched ignoring case, and each gets its own icon whose click
            // passes Log_Id to showOmniDetail. Any other type shows a phone icon with no click.
            if (calltype.ToUpper() == "FB CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#3b579d;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-facebook-square'></i></a>";
            }
            else if (calltype.ToUpper() == "TWITTER")
            {
                e.Row.Cells[1].Text = "<a style='color:#5ca9dd;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-twitter-square'></i></a>";
            }
            else if (calltype.ToUpper() == "CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#FF9800;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-comments'></i></a>";
            }
            else if (calltype.ToUpper() == "WHATSAPP")
            {
                e.Row.Cells[1].Text = "<a style='color:#449b44;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + dtProcessLogTemp.Rows[e.Row.RowIndex]["Log_Id"] + "`)' ><i class='fa fa-whatsapp'></i></a>";
            }
            else
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 18px;'><i class='fa fa-phone-square'></i></span>";

            // code for location
            if ((dtProcessLogTemp.Columns.Contains("SAN_Lat") == true) && (dtProcessLogTemp.Columns.Contains("SAN_Long") == true))
            {
                // The location link is set up only when the log table has both coordinate columns.
                HyperLink SANAgentLoc = (HyperLink)e.Row.FindControl("SANAgentLoc");
                SANAgentLoc.Text = "Loc<img src='../Images/location.png'/>";
                if (dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() != "")
                {
                    // The link is made visible only when a latitude is present; otherwise it keeps
                    // the visibility set in the markup.
                    SANAgentLoc.Visible = true;
                }
                // The link points to a map place built from "latitude,longitude".
                SANAgentLoc.NavigateUrl = "https://www.google.co.in/maps/place/" + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() + "," + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Long"].ToString();
                if (SANAgentLoc.NavigateUrl == "")
                {
                    SANAgentLoc.Visible = false;
                }
            }
        }
    }

    protected void gvLogTable_gvsmsemailwa(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The call type here comes from the cell's own text, not from a backing table.
            // Matching is exact and case-sensitive, and unlisted values stay as plain text.
            string calltype = e.Row.Cells[1].Text.Trim();

            if (calltype == "incoming WhatsApp")
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 15px;'><i class='fa fa-angle-double-down'></i> <i class='fa fa-whatsapp'></i></span>";
            }
            else
            if (calltype == "Outgoing WhatsApp")
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-whatsapp'></i></span>";

            }
            else if (calltype == "Outgoing SMS")
            {
                e.Row.Cells[1].Text = "<span style='color:#FF9800;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-comment'></i></span>";
            }
            else if (calltype == "incoming SMS")
            {
                e.Row.Cells[1].Text = "<span style='color:#FF9800;font-size: 15px;'><i class='fa fa-angle-double-down'></i><i class='fa fa-comment'></i></span>";
            }
            else if (calltype == "Outgoing Email")
            {
                e.Row.Cells[1].Text = "<span style='color:#007bff;font-size: 15px;'><i class='fa fa-angle-double-up'></i><i class='fa fa-envelope'></i></span>";
            }
        }



    }

    /// <summary>
    /// This page method can be called from script and can use the session. It returns the rows as
    /// JSON, "101" when nothing was found or the input was rejected, and "401" on any exception.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod()]
    public static string OmniLog(string LogId, string PId)
    {
        try
        {
            DataTable dt = new DataTable();
            FunciotnClass FunctionClassObj = new FunciotnClass();

            int pid;
            // PId must parse as an integer because it forms part of the table name. LogId is
            // quoted with its apostrophes doubled.
            if (LogId != "" && int.TryParse(PId, out pid))
            {
                dt = FunctionClassObj.GetData("select * from process_" + pid + "_Omni where logid='" + LogId.Replace("'", "''") + "'");
            }

            // dt starts empty, so a skipped lookup falls through to "101".
            if (dt.Rows.Count > 0)
            {
                return JsonConvert.SerializeObject(dt);
            }
            else
            {
                return "101";
            }
        }
        catch (Exception Ex)
        {
            return "401";
        }
    }

    public void CallEvvaTraFunctions(string PhoneNo, string state)
    {
        // Commands are sent only when the process's Use_Evvatra is 1; ISNULL turns a NULL flag
        // into 0.
        int Pid_evvatra = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WITH(NOLOCK) WHERE PID=" + lblprocessid.Text);
        if (Pid_evvatra == 1)
        {
            if (state == "Dial")
            {
                // A result without "success" is shown to the agent. If it also contains "DND",
                // ext_hangup_cause is set to -1 for the extension.
                string check = garterixObj.DialNo(txtExtensionNo.Text, PhoneNo, did_no_out.Text, lblprocessid.Text);
                if (!check.Contains("success"))
                {
                    DisplayMessage(check);
                    if (check.Contains("DND") == true)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET ext_hangup_cause='-1' WHERE Extention_No='" + EscapeSqlString(txtExtensionNo.Text) + "'");
                        return;
                    }
                    return;
                }
            }
            else if (state == "Hangup")
            {
                // Hangup, Break and Ready return straight after their call, while Mute and UnMute
                // fall through to the end.
                garterixObj.HangupCall(txtExtensionNo.Text, lblprocessid.Text);
                return;
            }
            else if (state == "Mute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "mute", lblprocessid.Text);
            }
            else if (state == "UnMute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "unmute", lblprocessid.Text);
            }
            else if (state == "Break")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "break", lblprocessid.Text);
                return;
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "ready", lblprocessid.Text);
                return;

            }
        }
    }

    protected void ImgBtnATransfer_Click1(object sender, ImageClickEventArgs e)
    {
        if (txtSANOther_Phone_No.Text != "")
        {
            // The extension row gets a pbx_command of AREDIRECT followed by the target number, and
            // its per-call fields are reset. After the box is cleared, the number stays in its
            // ToolTip.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'AREDIRECT" + txtSANOther_Phone_No.Text.Replace("'", "''")
                + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            UpdateCRMState("Call ATransfer", FunctionClassObj.StringToInt(lblCampaignId.Text));
            txtSANOther_Phone_No.ToolTip = txtSANOther_Phone_No.Text;
            txtSANOther_Phone_No.Text = "";
        }
        else
        {
            DisplayMessage("Enter Other Phone no for attendee Transfer");
            txtSANOther_Phone_No.Focus();
        }
    }
}
