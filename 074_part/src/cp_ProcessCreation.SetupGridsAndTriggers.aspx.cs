/*
 * Handlers for a process-setup page, where each editable grid keeps its rows in a DataTable stored
 * in ViewState under its own key. A handler loads that table into a shared field (dtTemp, dtSMS or
 * dtEmail) and passes it with the grid to UpdateDtWithGridView or UpdateDtWithGridView2. It then
 * adds, inserts, removes or reorders rows, saves the table back and rebinds the grid. RowDataBound
 * handlers rebuild each row's dropdowns from queries scoped to the process id in txtPid, then
 * select the value held at the same row index of the stored table. Ordered tables keep Order_No
 * numbered 1..N. Two methods generate per-process SQL Server objects: a procedure that picks
 * numbers to dial and an update trigger that reschedules calls by hangup cause.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Diagnostics;

public partial class cp_ProcessCreation : MyDataPage, IRequiresSessionState
{
    /// <summary>
    /// Appends a blank disposition row to the call-status table. Every flag column gets the string
    /// "False", produced by false.ToString(). The callback day, hour and minute columns and
    /// Script_Id get 0, so the row's controls start from defined values.
    /// </summary>
    protected void LinkButtonAddCallDisposition_Click(object sender, System.EventArgs e)
    {
        dtTemp = (DataTable)ViewState["CallStatus"];
        // The table goes through UpdateDtWithGridView before the new row exists, so that call only
        // sees the rows already in the grid.
        UpdateDtWithGridView(gvCallStatus,dtTemp);
        DataRow r = dtTemp.NewRow();
        r["USer_Selectable"] = r["Agent_selectable"] = r["IsSetCallback"] = r["SetCallbackNotRequired"] = r["Sub_Disposition_Required"] = r["No_DID_SMS"] = r["Map_To_Agent"] = r["Attachment_Mandatory"] = false.ToString();
        r["AutoCallback_Days"] = r["AutoCallback_Hrs"] = r["AutoCallback_Mins"] = r["Script_Id"] = 0;
        dtTemp.Rows.Add(r);
        // The table is stored before DataBind because gvCallStatus_RowDataBound reads
        // ViewState["CallStatus"] for each row it binds, including the new one.
        ViewState["CallStatus"] = (DataTable)dtTemp;
        System.Web.UI.WebControls.GridView gvPara = gvCallStatus;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
    }
    
    /// <summary>
    /// Appends a master-field row with default visibility flags, renumbers the table and rebinds
    /// gvDetails. The table is saved to ViewState only after binding.
    /// </summary>
    protected void LinkButtonAddMasterTable_Click(object sender, System.EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Master_Table"];
        UpdateDtWithGridView2(gvDetails,dtTemp);
        DataRow r = dtTemp.NewRow();
        r["Agent_Visible"] = "True";
        r["Show_in_App"] = "False";
        r["Show_in_Calllog"] = "True";
        r["Enable_Masking"] = "False";
        dtTemp.Rows.Add(r);
        // Every row is renumbered by position, not only the new one. With three rows numbered 1, 2
        // and 5, adding one gives 1, 2, 3 and 4, which closes any gaps.
        for (int n = 0; n <= dtTemp.Rows.Count - 1; n++)
        {
            dtTemp.Rows[n]["Order_No"] = n + 1;
        }
        // AcceptChanges marks all rows unchanged before the table is bound and stored.
        dtTemp.AcceptChanges();
        System.Web.UI.WebControls.GridView gvPara = gvDetails;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
        ViewState["Master_Table"] = (DataTable)dtTemp;
    }
    
    /// <summary>
    /// Same steps as the master add, but for log fields and with no Agent_Visible default.
    /// "Show_In_App" differs in case from the master handler, and DataTable column lookup falls
    /// back to a case-insensitive match.
    /// </summary>
    protected void LinkButtonAddLogTable_Click(object sender, System.EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Log_Table"];
        UpdateDtWithGridView2(gvLogTable,dtTemp);
        DataRow r = dtTemp.NewRow();
        r["Show_In_App"] = "False";
        r["Show_in_Calllog"] = "True";
        r["Enable_Masking"] = "False";
        dtTemp.Rows.Add(r);
        for (int n = 0; n <= dtTemp.Rows.Count - 1; n++)
        {
            dtTemp.Rows[n]["Order_No"] = n + 1;
        }
        dtTemp.AcceptChanges();
        System.Web.UI.WebControls.GridView gvPara = gvLogTable;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
        ViewState["Log_Table"] = (DataTable)dtTemp;
    }
    
    /// <summary>
    /// Bulk version of the master add. A count that converts to 0 or less leaves the table, the
    /// grid and the textbox untouched. Each pass adds one row and renumbers the whole table. With 2
    /// existing rows and an input of 3, the final Order_No values are 1 to 5. The count textbox is
    /// cleared only after rows were added.
    /// </summary>
    protected void btnInsert_Click(object sender, System.EventArgs e)
    {
        int No_Rows = FunctionClassObj.StringToInt(No_Of_Master_Rows.Text);
        if (No_Rows > 0)
        {
            dtTemp = (DataTable)ViewState["Master_Table"];
            UpdateDtWithGridView2(gvDetails,dtTemp);
            for (int n = 1; n <= No_Rows; n++)
            {
                DataRow r = dtTemp.NewRow();
                r["Agent_Visible"] = "True";
                r["Show_in_App"] = "False";
                r["Show_in_Calllog"] = "True";
                r["Enable_Masking"] = "False";
                dtTemp.Rows.Add(r);
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    dtTemp.Rows[i]["Order_No"] = i + 1;
                }
                dtTemp.AcceptChanges();
            }
            System.Web.UI.WebControls.GridView gvPara = gvDetails;
            gvPara.DataSource = dtTemp;
            gvPara.DataBind();
            ViewState["Master_Table"] = (DataTable)dtTemp;
            No_Of_Master_Rows.Text = "";
        }
    }
                
    /// <summary>
    /// Bulk add for the log table, with the same rules as btnInsert_Click. The count comes from
    /// No_Of_Log_Rows, and each new row gets the log defaults.
    /// </summary>
    protected void btnInsertLog_Click(object sender, System.EventArgs e)
    {
        int No_Rows = FunctionClassObj.StringToInt(No_Of_Log_Rows.Text);
        if (No_Rows > 0)
        {
            dtTemp = (DataTable)ViewState["Log_Table"];
            UpdateDtWithGridView2(gvLogTable,dtTemp);
            for (int n = 1; n <= No_Rows; n++)
            {
                DataRow r = dtTemp.NewRow();
                r["Show_In_App"] = "False";
                r["Show_in_Calllog"] = "True";
                r["Enable_Masking"] = "False";
                dtTemp.Rows.Add(r);
                for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                {
                    dtTemp.Rows[i]["Order_No"] = i + 1;
                }
                dtTemp.AcceptChanges();
            }
            System.Web.UI.WebControls.GridView gvPara = gvLogTable;
            gvPara.DataSource = dtTemp;
            gvPara.DataBind();
            ViewState["Log_Table"] = (DataTable)dtTemp;
            No_Of_Log_Rows.Text = "";
        }
    }
            
    /// <summary>
    /// Shows the SMS grid and appends a row whose three send flags are boolean false. FillGrid1
    /// then binds it. Both ViewState stores hold the same table object, so the second one only
    /// repeats the first.
    /// </summary>
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        gvDetails1.Visible = true;
        dtSMS = (DataTable)ViewState["dtSMS"];
        UpdateDtWithGridView(gvDetails1,dtSMS);
        ViewState["dtSMS"] = (DataTable)dtSMS;
        DataRow dr = dtSMS.NewRow();
        dr["Send_To_Client"] = false;
        dr["Send_To_Branch"] = false;
        dr["Can_Admin_Send_SMS"] = false;
        dtSMS.Rows.Add(dr);
        ViewState["dtSMS"] = (DataTable)dtSMS;
        FillGrid1(ref gvDetails1,dtSMS);
    }

    /// <summary>
    /// Fills each data row's dropdowns in the SMS grid. Grid row N is paired with row N of dtSMS
    /// through e.Row.RowIndex, so the grid must show the table's rows in the same order. The table
    /// is re-read from ViewState because this event fires during any DataBind of gvDetails1.
    /// </summary>
    protected void gvDetails1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtSMS = (DataTable)ViewState["dtSMS"];
        ViewState["dtSMS"] = (DataTable)dtSMS;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            System.Web.UI.WebControls.DropDownList ddltmp = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Call_Status");
            System.Web.UI.WebControls.DropDownList ddltmp1 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Template_ID");
            System.Web.UI.WebControls.DropDownList ddltmp2 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Default_No_Field");
            System.Web.UI.WebControls.DropDownList ddltmp3 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Other_Field");
            System.Web.UI.WebControls.DropDownList ddltmp4 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("SendMsg_From");
            CheckBox ckbtmp = (CheckBox)e.Row.FindControl("Send_To_Client");
            if (ddltmp  != null)
            {
                // Call statuses of this process are listed with the status text as both value and
                // label. The stored value has to be one of the bound items for the SelectedValue
                // assignment to succeed.
                FunctionClassObj.BindDropDown(ref ddltmp, "select Call_Status,Call_Status callStatus from CallStatus where pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "' ORDER BY Call_Status");
                ddltmp.SelectedValue = dtSMS.Rows[e.Row.RowIndex]["Call_Status"].ToString();
            }
            if (ddltmp1 != null)
            {
                // Templates with Process_Id 0 are listed alongside the current process's own
                // templates.
                FunctionClassObj.BindDropDown(ref ddltmp1,"SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + FunctionClassObj.StringToInt(txtPid.Text) + " ORDER BY Template_Name");
                    ddltmp1.SelectedValue = dtSMS.Rows[e.Row.RowIndex]["Template_Id"].ToString();
            }
            if (ddltmp2 != null)
            {
                // Only master fields of type 'Phone No' can be chosen as the default number.
                FunctionClassObj.BindDropDown(ref ddltmp2, "select Field_Name,Field_Description from Process_Master where Field_Type = 'Phone No' and pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "' ORDER BY Field_Name");
                ddltmp2.SelectedValue = dtSMS.Rows[e.Row.RowIndex]["Default_No_Field"].ToString();
            }
            if (ddltmp3 != null)
            {
                // The process's log fields plus one fixed extra item, 'ddlSubDisposition', so a
                // row can refer to the sub-disposition instead of a log field.
                FunctionClassObj.BindDropDown(ref ddltmp3, "SELECT Field_Name,Field_Description from Process_Log WHERE pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "' UNION SELECT 'ddlSubDisposition','Disp' ORDER BY Field_Name");
                ddltmp3.SelectedValue = dtSMS.Rows[e.Row.RowIndex]["Other_Field"].ToString();
            }
            // The checkbox is set only when the stored value is non-empty. Convert.ToBoolean
            // accepts the boolean false set by the add handlers as well as "True" or "False"
            // strings.
            if (ckbtmp != null && dtSMS.Rows[e.Row.RowIndex]["Send_To_Client"].ToString() != "")
            {
                    ckbtmp.Checked = Convert.ToBoolean(dtSMS.Rows[e.Row.RowIndex]["Send_To_Client"]);
            }
            // SendMsg_From is not rebound here. The stored value must match one of the items the
            // list already holds.
            if (ddltmp4 != null)
            {
                ddltmp4.SelectedValue = dtSMS.Rows[e.Row.RowIndex]["SendMsg_From"].ToString();
            }
        }
    }
                
    /// <summary>
    /// Removes the grid row's counterpart from dtSMS by index. When the last row is removed,
    /// FillGrid1 shows its "No Field Added." placeholder.
    /// </summary>
    protected void gvDetails1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtSMS = (DataTable)ViewState["dtSMS"];
        UpdateDtWithGridView(gvDetails1,dtSMS);
        dtSMS.Rows.RemoveAt(e.RowIndex);
        dtSMS.AcceptChanges();
        ViewState["dtSMS"] = (DataTable)dtSMS;
        FillGrid1(ref gvDetails1,dtSMS);
    }

    /// <summary>
    /// The Edit command inserts rather than edits. A blank row is placed at the clicked index, so
    /// editing row 2 puts a new row at position 2 and shifts the clicked row down. Unlike the add
    /// handler, this row gets no Can_Admin_Send_SMS value.
    /// </summary>
    protected void gvDetails1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        gvDetails1.Visible = true;
        dtSMS = (DataTable)ViewState["dtSMS"];
        UpdateDtWithGridView(gvDetails1,dtSMS);
        ViewState["dtSMS"] = (DataTable)dtSMS;
        DataRow dr = dtSMS.NewRow();
        dr["Send_To_Client"] = false;
        dr["Send_To_Branch"] = false;
        dtSMS.Rows.InsertAt(dr, e.NewEditIndex);
        ViewState["dtSMS"] = (DataTable)dtSMS;
        FillGrid1(ref gvDetails1,dtSMS);
    }
            
    /// <summary>
    /// Binds a table to a grid. A null table binds nothing, and a table with rows is bound as is.
    /// For an empty table, a placeholder row is added to paraDt itself, so the caller's table,
    /// which may be the object stored in ViewState, now holds one row. After binding, that row's
    /// cells are replaced by a single cell that spans the grid's column count, for example 6, and
    /// reads "No Field Added.".
    /// </summary>
    public void FillGrid1(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                DataRow row = paraDt.NewRow();
                // The send flags are set only if the columns exist, because the same method serves
                // both the SMS and the email tables.
                if (FunctionClassObj.IsColumnInTable(paraDt, "Send_To_Client"))
                {
                    row["Send_To_Client"] = false;
                }
                if (FunctionClassObj.IsColumnInTable(paraDt, "Send_To_Branch"))
                {
                    row["Send_To_Branch"] = false;
                }
                paraDt.Rows.Add(row);
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                int totalCols = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = totalCols;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
            
    /// <summary>
    /// Fills each email row's dropdowns using the same index pairing with dtEmail as the SMS grid.
    /// Email templates are not filtered by process.
    /// </summary>
    protected void gvEmail_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtEmail = (DataTable)ViewState["dtEmail"];
        ViewState["dtEmail"] = (DataTable)dtEmail;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            System.Web.UI.WebControls.DropDownList ddltmp = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Call_Status");
            System.Web.UI.WebControls.DropDownList ddltmp1 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Email_Template_ID");
            System.Web.UI.WebControls.DropDownList ddltmp2 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Default_Email_Field");
            System.Web.UI.WebControls.DropDownList ddltmp3 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Other_Field");
            System.Web.UI.WebControls.DropDownList ddltmp4 = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Account_Id");
            CheckBox ckbtmp = (CheckBox)e.Row.FindControl("Send_To_Client");
            if (ddltmp != null)
            {
                FunctionClassObj.BindDropDown(ref ddltmp,"SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "' ORDER BY Call_Status");
                ddltmp.SelectedValue = dtEmail.Rows[e.Row.RowIndex]["Call_Status"].ToString();
            }
            if (ddltmp1 != null)
            {
                FunctionClassObj.BindDropDown(ref ddltmp1,"SELECT Email_Template_Id,Template_Name FROM Email_Template ORDER BY Template_Name");
                ddltmp1.SelectedValue = dtEmail.Rows[e.Row.RowIndex]["Email_Template_Id"].ToString();
            }
            if (ddltmp2 != null )
            {
                // Email-type fields are taken from both the master and the log definitions of the
                // process. UNION drops any duplicates between the two.
                FunctionClassObj.BindDropDown(ref ddltmp2,"SELECT Field_Name,Field_Description FROM Process_Master WHERE Field_Type = 'EMail' AND Pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "'  UNION SELECT Field_Name,Field_Description FROM Process_LOG WHERE Field_Type = 'EMail' AND Pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "' ORDER BY Field_Name");
                ddltmp2.SelectedValue = dtEmail.Rows[e.Row.RowIndex]["Default_Email_Field"].ToString();
            }

            if (ddltmp3 != null )
            {
                // Any master or log field of the process can be chosen, plus the fixed
                // 'ddlSubDisposition' item.
                FunctionClassObj.BindDropDown(ref ddltmp3,"SELECT Field_Name,Field_Description FROM Process_Log WHERE Pid = '" +FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'","''")) + "' UNION SELECT Field_Name,Field_Description FROM Process_Master WHERE Pid = '" + FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'", "''")) + "' UNION SELECT 'ddlSubDisposition','SAN Sub Disp' ORDER BY Field_Name");
                ddltmp3.SelectedValue = dtEmail.Rows[e.Row.RowIndex]["Other_Field"].ToString();
            }
            if (ddltmp4 != null)
            {
                // Only email accounts whose Process_Id matches the current process are offered.
                FunctionClassObj.BindDropDown(ref ddltmp4,"SELECT Account_Id,Display_Name FROM Email_Accounts WHERE Process_Id = '" +FunctionClassObj.StringToInt(txtPid.Text.Trim().Replace("'","''")) +"' ORDER BY Display_Name");
                ddltmp4.SelectedValue = dtEmail.Rows[e.Row.RowIndex]["Account_Id"].ToString();
            }
            if (ckbtmp != null && dtEmail.Rows[e.Row.RowIndex]["Send_To_Client"].ToString() != "")
            {
                ckbtmp.Checked = Convert.ToBoolean(dtEmail.Rows[e.Row.RowIndex]["Send_To_Client"]);
            }
        }
    }
                
    /// <summary>
    /// Deletes by grid index, commits the change and rebinds through FillGrid1, which shows the
    /// placeholder when the table ends up empty.
    /// </summary>
    protected void gvEmail_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtEmail = (DataTable)ViewState["dtEmail"];
        UpdateDtWithGridView(gvEmail,dtEmail);
        dtEmail.Rows.RemoveAt(e.RowIndex);
        dtEmail.AcceptChanges();
        ViewState["dtEmail"] = (DataTable)dtEmail;
        FillGrid1(ref gvEmail,dtEmail);
    }
                
    /// <summary>
    /// Inserts a blank email row at the clicked index rather than editing it, in the same way as
    /// gvDetails1_RowEditing.
    /// </summary>
    protected void gvEmail_RowEditing(object sender, GridViewEditEventArgs e)
    {
        gvEmail.Visible = true;
        dtEmail = (DataTable)ViewState["dtEmail"];
        UpdateDtWithGridView(gvEmail,dtEmail);
        ViewState["dtEmail"] = (DataTable)dtEmail;
        DataRow dr = dtEmail.NewRow();
        dr["Send_To_Client"] = false;
        dr["Send_To_Branch"] = false;
        dr["Can_Admin_Send_Email"] = false;
        dtEmail.Rows.InsertAt(dr, e.NewEditIndex);
        ViewState["dtEmail"] = (DataTable)dtEmail;
        FillGrid1(ref gvEmail,dtEmail);
    }
                
    /// <summary>
    /// Shows the email grid and appends a row whose three send flags are false.
    /// </summary>
    protected void LinkButtonAddLinkEmail_Click(object sender, System.EventArgs e)
    {
        gvEmail.Visible = true;
        dtEmail = (DataTable)ViewState["dtEmail"];
        UpdateDtWithGridView(gvEmail,dtEmail);
        ViewState["dtEmail"] = (DataTable)dtEmail;
        DataRow dr = dtEmail.NewRow();
        dr["Send_To_Client"] = false;
        dr["Send_To_Branch"] = false;
        dr["Can_Admin_Send_Email"] = false;
        dtEmail.Rows.Add(dr);
        ViewState["dtEmail"] = (DataTable)dtEmail;
        FillGrid1(ref gvEmail,dtEmail);
    }
                    
    /// <summary>
    /// Binds the script list for each call-status row. If ViewState holds no CallStatus table, the
    /// list is still bound but keeps its default selection.
    /// </summary>
    protected void gvCallStatus_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["CallStatus"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            System.Web.UI.WebControls.DropDownList ddltmp = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Script_Id");
            if (ddltmp != null)
            {
                FunctionClassObj.BindDropDown(ref ddltmp,"SELECT Script_Id,Script_Name FROM Script_Master ORDER BY Script_Name");
                if (dtTemp != null)
                {
                    ddltmp.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Script_Id"].ToString();
                }
            }
        }
    }
                    
    /// <summary>
    /// Builds the dialing procedure IPCapture{Pid}, even though the method name says view. It runs
    /// only when both the Process_{Pid}_Master and Campaign_{Pid}_Mapping tables exist.
    /// </summary>
    protected void CreateAlterView()
    {
        string Pid = FunctionClassObj.StringToInt(txtPid.Text).ToString();
        if (FunctionClassObj.IsTableExist("Process_" + Pid + "_Master") && FunctionClassObj.IsTableExist("Campaign_" + Pid + "_Mapping"))
        {
            // ISNULL turns a missing sort setting into an empty string, so the later length checks
            // treat it as "no custom sort".
            string Sort_Value = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Calling_Order_By,'') FROM Process WHERE pid = " + Pid);
            string Function_Name = "IPCapture" + Pid;
            // Rebuilds only when the saved sort text differs from the Calling_Order_By box
            // (compared trimmed and case-insensitively), or the procedure is missing, or either
            // checkbox differs from the value held in its ToolTip.
            if (Sort_Value.ToLower().Trim() != Calling_Order_By.Text.ToLower().Trim() || !FunctionClassObj.IsProcedureExist(Function_Name) || Dial_Randomly.Checked != FunctionClassObj.StringToBoolean(Dial_Randomly.ToolTip) || Allow_Set_DNC.Checked != FunctionClassObj.StringToBoolean(Allow_Set_DNC.ToolTip))
            {
                // CREATE PROC fails if the name already exists, so an existing procedure is
                // dropped first.
                if (FunctionClassObj.IsProcedureExist(Function_Name))
                {
                    FunctionClassObj.ExecuteCommand("DROP PROC " + Function_Name);
                }
                // The select list needs bare column names, while ORDER BY keeps the directions.
                // "Priority Desc" gives ",Priority" in the select list and "Priority Desc," at the
                // head of the ORDER BY. The column list and sort come from the saved Sort_Value,
                // not from the textbox text.
                string spliced = Sort_Value.Replace(" Asc","").Replace(" Desc","");
                // The procedure returns up to @Top rows of campaign @CID that are undialed,
                // active, not blocked by stop or DNC flags, still valid, and either unscheduled or
                // due with no agent mapping. Inactive files count only when they retain callbacks
                // and the row has a callback time. After any custom sort, rows with a callback
                // time come first (the CASE gives them 0). They are followed by callback time,
                // fewer attempts, then random order or SrNo.
                string query = @"
				CREATE Proc " + Function_Name + @" 
				@Top INT,
				@CID INT
				AS
				BEGIN
					SELECT TOP (@Top) SrNo,SAN_Unique_Id,ISNULL(Call_Again_PhoneNo,Phone_No) Phone_No,Call_Again_Time,
					Map_To_Agent,Valid_Up_To,Campaign_" + Pid + "_Mapping.Agent_Id,Campaign_" + Pid + @"_Mapping.Customer_ID,
					Campaign_" + Pid + "_Mapping.Campaign_Id,No_Of_Attempts,Disposition" + (Sort_Value.Length > 0 ? "," + spliced : "") + @",SAN_InsertDate 
					FROM dbo.Campaign_" + Pid + "_Mapping,dbo.Process_" + Pid + @"_Master as Process_Master,dbo.File_" + Pid + @"_Master,dbo.Campaign_Master
					WHERE Campaign_" + Pid + "_Mapping.Customer_ID = Process_Master.Master_ID" + @"
					AND Campaign_" + Pid + "_Mapping.File_Id = File_" + Pid + @"_Master.File_Id 
					AND Campaign_" + Pid + @"_Mapping.Campaign_Id=Campaign_Master.Campaign_Id
					AND Campaign_Master.Status=1 AND Campaign_" + Pid + @"_Mapping.Campaign_ID=@CID
					AND (File_" + Pid +@"_Master.isActive = 1 or (File_" + Pid + @"_Master.isActive = 0 
					AND File_" + Pid + @"_Master.Retain_CallBack = 1 and Campaign_" + Pid +@"_Mapping.Call_Again_Time is NOT NULL ))
					AND Dialed = 0 AND (Stop_Calling IS NULL OR Stop_Calling = 0) AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC = 0 OR SAN_DNC IS NULL) 
					AND (Valid_Up_To is null or Valid_Up_To >= GETDATE()) 
					AND (call_again_time is NULL OR (call_again_time <= GETDATE() and ISNULL(Map_To_Agent,0)=0))
					AND Phone_No IS NOT NULL AND Phone_NO !='' " + (Allow_Set_DNC.Checked ? " AND (IsDNC IS NULL OR IsDNC = 0) " : "") + @" ORDER BY " + (spliced.Length > 0 ? " " + Sort_Value + "," : "") + @" 
					CASE WHEN call_again_time IS NULL THEN 1 ELSE 0 END,call_again_time,No_Of_Attempts," + (Dial_Randomly.Checked ? " NEWID()" : "SrNo") + @" 
				END ";
                FunctionClassObj.ExecuteCommand(query);
            }
        }
    }
                    
    /// <summary>
    /// Creates an AFTER UPDATE trigger on tableName. Nothing here drops an existing trigger of the
    /// same name, so the CREATE succeeds only when none exists.
    /// </summary>
    protected void CreateAlterTrigger(string triggerName, string tableName)
    {
        string Pid = FunctionClassObj.StringToInt(txtPid.Text).ToString();
        String query;
        // Each time the trigger fires, @MaxTry is read from Process, and 0 or NULL becomes 10. The
        // textbox attempt limit, by contrast, is fixed into the trigger text when it is created.
        // When Hangup_Cause is updated, TOP 1 takes one undisposed updated row whose cause has a
        // Total_Mins value for this process. For example, with 15 minutes and 2 attempts under a
        // MaxTry of 10, the row is reset to Dialed = 0 and called again in 15 minutes. A NULL
        // No_Of_Attempts fails the final < @MaxTry test.
        query = " CREATE TRIGGER " + triggerName + " ON " + tableName + @" AFTER UPDATE 
         AS 
         BEGIN
				DECLARE @SrNo int
				DECLARE @TotalMin int
			    DECLARE @MaxTry int
			    SELECT @MaxTry = ISNULL(Max_Try_For_AutoCallBack,0) FROM Process WHERE pid=" + Pid + @"     if @MaxTry = 0 
                 SET @MaxTry=10 
			 	if Update(Hangup_Cause)
			 		Begin
			 		    SELECT TOP 1 @TotalMin = ISNULL(Total_Mins,0),@SrNo = SrNo FROM INSERTED
			            JOIN Process_HangupCause ON Process_HangupCause.HangupCause_Code = INSERTED.Hangup_Cause
			            WHERE INSERTED.Disposition IS NULL 
						AND Process_HangupCause.Process_ID=" + Pid +
                                (FunctionClassObj.StringToInt(Max_Try_For_AutoCallBack.Text) > 0 ? " AND ISNULL(INSERTED.No_Of_Attempts,0) < " + FunctionClassObj.StringToInt(Max_Try_For_AutoCallBack.Text) : "") +
                                @"             if @TotalMin > 0 
				 			UPDATE " + tableName + @" SET Dialed = 0,Call_Again_Time = DATEADD(MINUTE,@TotalMin,GETDATE())
         				,Call_Again_Type = 'System Hangup Cause'
			 			WHERE SrNo = @SrNo AND No_Of_Attempts < @MaxTry
         			End
         END ";
        FunctionClassObj.ExecuteCommand(query);
    }
                    
    /// <summary>
    /// Binds the hangup-cause list for each row and selects the stored code by row index. If the
    /// table is absent, the default selection is kept.
    /// </summary>
    protected void gvProcessHangupCause_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Process_HangupCause"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            System.Web.UI.WebControls.DropDownList ddltmp = (System.Web.UI.WebControls.DropDownList)e.Row.FindControl("HangupCause_Code");
            if (ddltmp != null)
            {
                FunctionClassObj.BindDropDown(ref ddltmp, "SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master ORDER BY Hangup_Cause");
                if (dtTemp != null)
                {
                    ddltmp.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["HangupCause_Code"].ToString();
                }
            }
        }
    }
                    
    /// <summary>
    /// Appends a hangup-cause row with zero days, hours and minutes. The table is stored before
    /// DataBind, so gvProcessHangupCause_RowDataBound reads the table that includes the new row.
    /// </summary>
    protected void LinkButtonAddHangupCause_Click(object sender, System.EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Process_HangupCause"];
        UpdateDtWithGridView(gvProcessHangupCause,dtTemp);
        DataRow r = dtTemp.NewRow();
        r["AutoCallback_Days"] = r["AutoCallback_Hrs"] = r["AutoCallback_Mins"] = 0;
        dtTemp.Rows.Add(r);
        ViewState["Process_HangupCause"] = (DataTable)dtTemp;
        System.Web.UI.WebControls.GridView gvPara = gvProcessHangupCause;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
    }
                
    /// <summary>
    /// Points the three editor links at the currently selected script and context ids, using the
    /// StringToInt form of each SelectedValue.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkProcessScript.NavigateUrl = "ScriptMaster.aspx?Id=" + FunctionClassObj.StringToInt(ddlScript.SelectedValue);
        ExternalLinkDashBoardScript.NavigateUrl = "ScriptMaster.aspx?Id=" + FunctionClassObj.StringToInt(Agent_Dashboard_Script.SelectedValue);
        ExternalLinkContext.NavigateUrl = "ContextMaster.aspx?Id=" + FunctionClassObj.StringToInt(Context_Value.SelectedValue);
    }
    /// <summary>
    /// Appends an empty log sub-table row and renumbers Order_No from 1 so the new row takes the
    /// last position.
    /// </summary>
    protected void LinkButtonProcessLogSubTable_Click(object sender, System.EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Log_Sub_Table"];
        UpdateDtWithGridView(gvProcessLogSubTable, dtTemp);
        DataRow r = dtTemp.NewRow();
        dtTemp.Rows.Add(r);
        for (int n = 0; n <= dtTemp.Rows.Count - 1; n++)
        {
            dtTemp.Rows[n]["Order_No"] = n + 1;
        }
        dtTemp.AcceptChanges();
        GridView gvPara = gvProcessLogSubTable;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
        ViewState["Log_Sub_Table"] = (DataTable)dtTemp;
    }
    /// <summary>
    /// Removes the row, then renumbers, so deleting order 2 of 4 leaves 1, 2 and 3.
    /// </summary>
    protected void gvProcessLogSubTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Log_Sub_Table"];
        UpdateDtWithGridView(gvProcessLogSubTable, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int n = 0; n <= dtTemp.Rows.Count - 1; n++)
        {
            dtTemp.Rows[n]["Order_No"] = n + 1;
        }
        dtTemp.AcceptChanges();
        GridView gvPara = gvProcessLogSubTable;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
        ViewState["Log_Sub_Table"] = (DataTable)dtTemp;
    }
    /// <summary>
    /// Inserts a blank row at the clicked index and renumbers the rows. Setting e.Cancel stops the
    /// grid from switching that row into edit mode.
    /// </summary>
    protected void gvProcessLogSubTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Log_Sub_Table"];
        UpdateDtWithGridView(gvProcessLogSubTable, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        for (int n = 0; n <= dtTemp.Rows.Count - 1; n++)
        {
            dtTemp.Rows[n]["Order_No"] = n + 1;
        }
        dtTemp.AcceptChanges();
        GridView gvPara = gvProcessLogSubTable;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
        ViewState["Log_Sub_Table"] = (DataTable)dtTemp;
        e.Cancel = true;
    }

    /// <summary>
    /// Moves a sub-table row one place up or down. The button's CommandArgument holds the row's
    /// Order_No. The swap uses the neighbour at index i±1, which relies on the rows already being
    /// sorted by Order_No. The sort at the end of this method keeps that true for the next move.
    /// </summary>
    protected void lnkUpDownLogSubTable_Click(object sender, EventArgs e)
    {
        LinkButton lb = (LinkButton)sender;
        dtTemp = (DataTable)ViewState["Log_Sub_Table"];
        UpdateDtWithGridView(gvProcessLogSubTable, dtTemp);
        int rowNo = FunctionClassObj.StringToInt(lb.CommandArgument.ToString());
        // Any button text other than exactly "UP" is treated as a move down.
        if (lb.Text == "UP")
        {
            // The first row cannot move up. Returning here skips the ViewState save and the
            // rebind.
            if (rowNo <= 1)
            {
                return;
            }
            // Moving order 3 up: the row at index 2 becomes 2 and the row at index 1 becomes 3.
            // The later sort then swaps their positions.
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == rowNo)
                {
                    dtTemp.Rows[i]["Order_No"] = rowNo - 1;
                    dtTemp.Rows[i - 1]["Order_No"] = rowNo;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            // The last row, whose Order_No equals the row count, cannot move down.
            if (rowNo >= dtTemp.Rows.Count)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == rowNo)
                {
                    dtTemp.Rows[i]["Order_No"] = rowNo + 1;
                    dtTemp.Rows[i + 1]["Order_No"] = rowNo;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        // SortDataTable returns a table ordered by Order_No. That table replaces dtTemp before it
        // is stored and bound, so positions match the numbers again.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        ViewState["Log_Sub_Table"] = (DataTable)dtTemp;
        GridView gvPara = gvProcessLogSubTable;
        gvPara.DataSource = dtTemp;
        gvPara.DataBind();
    }
}
