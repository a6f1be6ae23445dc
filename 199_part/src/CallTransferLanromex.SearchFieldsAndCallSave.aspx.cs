/*
 * Builds a dynamic search form from field-definition rows and saves an agent's call record, on a
 * page that keeps session state. GetSearchFields places two fixed search boxes first, then one
 * caption row and one input row for each group of l definitions, and adds the finished table to
 * PlaceHolder1. savemycall runs every validation before any write, then saves master data, group
 * data, mapping, log, notifications and mapping updates in a fixed order, carrying Master_Id and
 * SrNo between steps in page labels. btnStop_Click clears the call's session keys and extension
 * row before redirecting. SaveIntrestedDealers records the dealers checked in a grid for the saved
 * customer.
 */
using System;
using System.Web;
using System.Web.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.SqlClient;

public partial class CallTransferLanromex : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// To get Fields for searching records
    /// </summary>
    /// <param name="paraDt" type="DataTable">
    /// <para>
    /// Input Table that contains fields information
    /// </para>
    /// </param>
    /// <param name="l" type="int">
    /// <para>
    /// Number of Field per row
    /// </para>
    /// </param>
    /// <param name="Font_Size" type="int">
    /// <para>
    /// Font Size of Font Size for Controls
    /// </para>
    /// </param>
    /// <returns>
    /// <para>
    /// void Return nothing
    /// </para>
    /// </returns>
    public void GetSearchFields(System.Data.DataTable paraDt, int l, int Font_Size)
    {
        // To get Fields for searching records
        int i, j, k;
        // The table alternates a caption row and an input row, so each caption cell sits directly
        // above the cell holding its control.
        System.Web.UI.WebControls.Table Main_Table = new System.Web.UI.WebControls.Table();
        Main_Table.Style["class"] = "border";
        Main_Table.CellPadding = 1;
        Main_Table.CellSpacing = 0;
        Main_Table.BorderWidth = 0;
        // Create New Table Controls
        System.Web.UI.WebControls.TableRow New_Row = new System.Web.UI.WebControls.TableRow();
        System.Web.UI.WebControls.TableRow New_Row1 = new System.Web.UI.WebControls.TableRow();
        // Create New Columns
        System.Web.UI.WebControls.TableCell New_Column;
        New_Column = new System.Web.UI.WebControls.TableCell();
        New_Column.Text = "Master ID :";
        New_Column.Font.Bold = true;
        New_Column.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
        New_Column.Font.Size = Font_Size;
        New_Row1.Cells.Add(New_Column);
        New_Column = new System.Web.UI.WebControls.TableCell();
        New_Column.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
        New_Column.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
        // TextBox1 is a page-level field reused for every text box built here; each new instance
        // replaces the reference, but the earlier box stays in its cell's Controls collection and
        // still renders.
        TextBox1 = new System.Web.UI.WebControls.TextBox();
        // Posted values reach a dynamic control only if the page rebuilds it with the same ID on
        // the postback, so these IDs must stay stable between requests.
        TextBox1.ID = "Search_Master_Id";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        New_Row.Cells.Add(New_Column);
        New_Column.Controls.Add(TextBox1);
        Main_Table.Rows.Add(New_Row1);
        Main_Table.Rows.Add(New_Row);
        New_Column = new System.Web.UI.WebControls.TableCell();
        New_Column.Text = "Phone No :";
        New_Column.Font.Bold = true;
        New_Column.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
        New_Column.Font.Size = Font_Size;
        New_Row1.Cells.Add(New_Column);
        New_Column = new System.Web.UI.WebControls.TableCell();
        New_Column.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
        New_Column.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
        TextBox1 = new System.Web.UI.WebControls.TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        New_Row.Cells.Add(New_Column);
        New_Column.Controls.Add(TextBox1);
        Main_Table.Rows.Add(New_Row1);
        Main_Table.Rows.Add(New_Row);
        // i is the index of the first definition in the current group, j is one past its last, and
        // k is the number of caption/input row pairs to build.
        i = 0;
        // With fewer definitions than l, j covers every row, so the first pass lays out all fields
        // in one row pair. l must be positive: with l zero the else branch divides by zero.
        if (paraDt.Rows.Count < l)
        {
            k = j = paraDt.Rows.Count;
        }
        else
        {
            // Example: 10 definitions with l = 4 gives j = 4 and k = 10 / 4 = 2, then the
            // remainder 2 raises k to 3 groups, covering rows 0-3, 4-7 and 8-9.
            j = l;
            k = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                k++;
            }
        } //if
        for (int m = 0; m < k; m++)
        {
            // Create New Table Controls
            New_Row = new System.Web.UI.WebControls.TableRow();
            New_Row1 = new System.Web.UI.WebControls.TableRow();
            for (int n = i; n < j; n++)
            {
                // Each definition row must carry all of these columns or the indexer throws.
                // Agent_Editable and By_Other_DB must convert to booleans; an empty string or
                // DBNull value there throws.
                string vField_Description = paraDt.Rows[n]["Field_Description"].ToString();
                // The "Search_" prefix puts the generated IDs in the same form as the two fixed
                // boxes, e.g. Field_Name "City" becomes "Search_City".
                string vField_Name = "Search_" + paraDt.Rows[n]["Field_Name"].ToString();
                string vControl_Type = paraDt.Rows[n]["Control_Type"].ToString();
                int vControl_Width = FunctionClassObj.StringToInt(paraDt.Rows[n]["Control_Width"].ToString());
                int vControl_Lines = FunctionClassObj.StringToInt(paraDt.Rows[n]["Control_Lines"].ToString());
                bool vAgent_Editable = System.Convert.ToBoolean(paraDt.Rows[n]["Agent_Editable"].ToString());
                string vDefault_Value = paraDt.Rows[n]["Default_Value"].ToString();
                string vCombo_Value = paraDt.Rows[n]["Combo_Value"].ToString();
                string vField_Type = paraDt.Rows[n]["Field_Type"].ToString();
                bool vByOtherDB = System.Convert.ToBoolean(paraDt.Rows[n]["By_Other_DB"]);
                New_Column = new System.Web.UI.WebControls.TableCell();
                New_Column.Text = vField_Description + ":";
                New_Column.Font.Bold = true;
                New_Column.Font.Size = Font_Size;
                New_Column.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                New_Row1.Cells.Add(New_Column);
                New_Column = new System.Web.UI.WebControls.TableCell();
                New_Column.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                New_Column.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
                // Decimal fields become a range filter whatever their Control_Type: two 50-pixel
                // boxes with IDs "From_Search_<name>" and "To_Search_<name>".
                if (vField_Type == "Decimal")
                {
                    TextBox1 = new System.Web.UI.WebControls.TextBox();
                    TextBox1.ID = "From_" + vField_Name;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = ("From");
                    TextBox1.Font.Size = Font_Size;
                    New_Column.Controls.Add(TextBox1);
                    TextBox1 = new System.Web.UI.WebControls.TextBox();
                    TextBox1.ID = "To_" + vField_Name;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = ("To");
                    TextBox1.Font.Size = Font_Size;
                    New_Column.Controls.Add(TextBox1);
                    // The Decimal branch adds its own cell here because the shared add below
                    // belongs only to the else branch.
                    New_Row.Cells.Add(New_Column);
                }
                else
                {
                    // Control_Type is matched by exact, case-sensitive text. An unmatched type
                    // still gets its empty cell added, so the caption and input rows keep the same
                    // column count.
                    if (vControl_Type == "Text Box")
                    {
                        TextBox1 = new System.Web.UI.WebControls.TextBox();
                        TextBox1.ID = vField_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        New_Column.Controls.Add(TextBox1);
                    }
                    else
                    {
                        if (vControl_Type == "Combo Box")
                        {
                            DropDownList1 = new System.Web.UI.WebControls.DropDownList();
                            DropDownList1.ID = vField_Name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            // When By_Other_DB is true, Combo_Value is passed to BindDropDown
                            // rather than split into items here.
                            if (vByOtherDB == true)
                            {
                                FunctionClassObj.BindDropDown(ref DropDownList1, vCombo_Value);
                            }
                            else
                            {
                                // Otherwise Combo_Value is a comma list. "Yes,No" gives the items
                                // "--Select--", "Yes" and "No". Split does not trim, so "Yes, No"
                                // yields " No" with a leading space.
                                string[] vArr = vCombo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                // Items.Add(string) sets both text and value, so the prompt's
                                // value is overwritten to empty while its text stays "--Select--".
                                DropDownList1.Items[0].Value = "";
                                foreach (string var in vArr)
                                {
                                    DropDownList1.Items.Add(var);
                                }
                            }

                            New_Column.Controls.Add(DropDownList1);
                        }
                        else if (vControl_Type == "List Box")
                        {
                            ListBox1 = new System.Web.UI.WebControls.ListBox();
                            ListBox1.ID = vField_Name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Font.Size = Font_Size;
                            if (vByOtherDB == true)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, vCombo_Value);
                            }
                            else
                            {
                                // List boxes get no prompt item; only the split values are added.
                                string[] vArr = vCombo_Value.Split(',');
                                foreach (string var in vArr)
                                {
                                    ListBox1.Items.Add(var);
                                }
                            }

                            New_Column.Controls.Add(ListBox1);
                        }
                        else if (vControl_Type == "Radio Button")
                        {
                            RadioButtonList1 = new System.Web.UI.WebControls.RadioButtonList();
                            RadioButtonList1.ID = vField_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Font.Size = Font_Size;
                            // Radio lists always split Combo_Value and ignore By_Other_DB. Split
                            // returns at least one element, so Items[0] exists even when
                            // Combo_Value is empty (one item with empty text).
                            string[] vArr = vCombo_Value.Split(',');
                            foreach (string var in vArr)
                            {
                                RadioButtonList1.Items.Add(var);
                            }

                            // Preselecting the first option means a radio field always posts a
                            // value.
                            RadioButtonList1.Items[0].Selected = true;
                            New_Column.Controls.Add(RadioButtonList1);
                        }
                        else if (vControl_Type == "Check Box")
                        {
                            CheckBox1 = new System.Web.UI.WebControls.CheckBox();
                            CheckBox1.ID = vField_Name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Font.Size = Font_Size;
                            New_Column.Controls.Add(CheckBox1);
                        }
                        else if (vControl_Type == "Date Time Picker")
                        {
                            TextBox1 = new System.Web.UI.WebControls.TextBox();
                            TextBox1.ID = vField_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            New_Column.Controls.Add(TextBox1);
                            // The extender attaches a popup calendar to the text box. Its
                            // TargetControlID equals the box's ID and both sit in the same cell,
                            // so the target resolves. Picked dates are written day first, e.g. day
                            // 5 of month 3 appears as 05/03 followed by the four-digit year.
                            AjaxControlToolkit.CalendarExtender calExt1 = new AjaxControlToolkit.CalendarExtender();
                            calExt1.ID = "Calender_" + vField_Name;
                            calExt1.Enabled = true;
                            calExt1.Format = "dd/MM/yyyy";
                            calExt1.TargetControlID = vField_Name;
                            New_Column.Controls.Add(calExt1);
                        }
                    }
                    New_Row.Cells.Add(New_Column);
                } //if else
            } //for
            // Rows are added only after the inner loop, so each group of up to l fields forms one
            // caption row and one input row.
            Main_Table.Rows.Add(New_Row1);
            Main_Table.Rows.Add(New_Row);
            // The window moves forward by l, and j is capped at the row count. With 10 rows and l
            // = 4, (i, j) goes (0,4), then (4,8), then (8,10).
            i = i + l;
            if (j + l <= paraDt.Rows.Count)
            {
                j = j + l;
            }
            else
            {
                j = paraDt.Rows.Count;
            } //if else
        } //for
        // The table reaches the page only after it is fully built, as the single child added to
        // PlaceHolder1.
        PlaceHolder1.Controls.Add(Main_Table);
    } //GetSearchFields
    /// <summary>
    /// The click acts only when no phone number is in the session or the call mode label reads
    /// "alternateno"; in every other case it does nothing.
    /// </summary>
    protected void btnStop_Click(object sender, System.EventArgs e)
    {
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno")
        {
            // The chained assignment sets all six session keys to null in one statement.
            Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            // Clears the caller details on this extension's row. Single quotes are doubled so the
            // extension text stays inside the SQL string literal.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            // Passing true ends the response, so no code after the redirect runs for this request.
            Response.Redirect("~/CallWaiting.aspx",true);
        }
    }//btnStop_Click

    /// <summary>
    /// Save Call data to Database
    /// </summary>
    /// <returns>
    /// <para>
    /// bool True when the call data was saved
    /// </para>
    /// </returns>
    public bool savemycall()
    {
        // Field definitions cached in ViewState are reused; otherwise they are queried. Only the
        // master query filters on Agent_Visible = 1.
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (System.Data.DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        }

        if (ViewState["dtProcessLog"] != null)
        {
            dtProcessLog = (System.Data.DataTable)ViewState["dtProcessLog"];
        }
        else
        {
            dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " ORDER BY Order_No");
        }

        // A count above zero means this process forbids duplicate numbers. In that case, any other
        // master record (different Master_Id) with the same phone blocks the save.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text)) > 0)
        {
            // The table name is built from the process id, e.g. pid 7 gives Process_7_Master.
            // StringToInt keeps that part numeric.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Master_Id != '" + Master_Id.Text.Replace("'", "''") + "'") > 0)
            {
                DisplayMessage("Phone No already Exists.");
                Phone_No.Focus();
                return false;
            }
        }
            
            // The flag comes back as text and is compared in lower case against "true". If the
            // chosen status requires a callback, an empty callback date stops the save.
            if (FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'").ToLower() == "true" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                DisplayMessage("Call Back Date is can not be left blank.");
                txtCallBackDate.Focus();
                return false;
            }

            // The format check runs only when a date was entered, so a blank date passes here.
            if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) == false && FunctionClassObj.IsDate(txtCallBackDate.Text.Trim()) == false)
            {
                DisplayMessage("Call Back Date is not in valid format.");
                txtCallBackDate.Focus();
                return false;
            }

            // The chosen callback time and the campaign hours are compared in minutes. With
            // From_Hrs 09:30 and To_Hrs 18:00 the bounds are 570 and 1080, so 18:15 (1095) is
            // rejected and 18:00 is accepted because both bounds are inclusive. If the campaign
            // has no row, the check is skipped.
            if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) == false)
            {
                System.Data.DataTable dt = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + FunctionClassObj.StringToInt(lblCampaignId.Text));
                if (dt.Rows.Count > 0)
                {
                    int txttime = (FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60) + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue);
                    int txtstart = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][0].ToString())) * 60) + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][0].ToString()));
                    int txtend = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][1].ToString())) * 60) + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][1].ToString()));
                    if (txttime < txtstart || txttime > txtend)
                    {
                        DisplayMessage("Call Back time should be from " + dt.Rows[0][0].ToString() + " to " + dt.Rows[0][1].ToString() + ".");
                        callbacktimeHr.Focus();
                        return false;
                    }
                }
            }
            // The returned text is converted to a boolean. When branch entry is mandatory, index 0
            // of the branch list counts as no selection.
            if (System.Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select IsBranch_Mandatory From Process Where PId='" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'")) == true)
            {
                if (SANBranch_Master.SelectedIndex == 0)
                {
                    DisplayMessage("Branch Name Required.");
                    SANBranch_Master.Focus();
                    return false;
                }
            }

        // The || short-circuits, so the log check runs only if the master check passes. All
        // validation finishes here, before the first write.
        if (SaveCheck(dtProcessMaster, PlaceHolder_Master) == false || SaveCheck(dtProcessLog, PlaceHolder_Log) == false)
        {
            return false;
        }

        // For an existing mapping, Master_Id is reloaded from the mapping's Customer_Id so the
        // master save targets that customer.
        if (FunctionClassObj.StringToInt(lblSrNo.Text) > 0)
        {
            Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(lblSrNo.Text));
        }
        //Save Master Data
        SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");

        // The DNC flag is written on every save, using Master_Id.Text as it stands after the
        // master save. It is cleared whenever the box is hidden or unchecked.
        if (IsDoNotCall.Visible && IsDoNotCall.Checked)
        {
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master SET IsDNC = 1 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master SET IsDNC = 0 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
        }


        //Save Group Data
        SaveGroupData();
        // Save Mapping and Get SrNo.
        if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
        {
            // A new mapping gets its SrNo here, stored in both the label and the session. This
            // must run before the log save and before the later updates keyed on SrNo.
            Session["SrNo"] = lblSrNo.Text = (FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1)).ToString();
        }

        //Save Log Data
        SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");
        // Last_Log_Id is updated only when lblLogId holds a positive id after the log save.
        if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
        {
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Last_Log_Id = " + FunctionClassObj.StringToInt(lblLogId.Text) + " WHERE Customer_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
        }
        //Send Email
        if (string.IsNullOrEmpty(lblEmailId.Text) == false)
        {
            // lblEmailId is emptied after sending, so a later save on the same page does not send
            // the mail again.
            SendByEmail(dtProcessMaster, dtProcessLog);
            lblEmailId.Text = string.Empty;
        }

        SendSMS();

        // DID SMS and DID email are skipped when the chosen status has No_Did_SMS set to true.
        if (FunctionClassObj.ExecuteScalarString("SELECT No_Did_SMS FROM CallStatus WHERE Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text)).ToLower() != "true")
        {
            if (lblDIDMobile_No.Text != "")
            {
                SendDIDSMS();
            }

            if (string.IsNullOrEmpty(lblEmail_Id.Text) == false && FunctionClassObj.StringToInt(lblAccount_Id.Text) > 0 && FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text) > 0)
            {
                SendDIDEmail();
            }
        }

        SendEmail();

        // Records the agent's last activity time on the extension row, but only while an extension
        // is in the session.
        if (Session["Extention_No"] != null)
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + lblagentName.Text.Replace("'", "''") + "' AND Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }

        if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
        {
            // With no callback date, the automatic callback rule applies instead of a manual one.
            SetAutoCallBack();
        }

        //Update CallMapping Only not in Cases of Recall 
        if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) == false)
            {
                // With no alternate callback number entered, the call's own phone number is used.
                if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
                {
                    // Auto CallBack From Telecaller
                    Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                }
                // The query returns the status's SetCallBackNotRequired value, or 'True' when no
                // matching status row exists. The mapping is rescheduled only when a row exists
                // and that flag is false.
                if (!System.Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' ELSE SELECT 'True' SetCallBackNotRequired")))
                {
                    // Sets Dialed to False and Call_Again_Time to the converted date plus "
                    // HH:MM"; hour "14" and minute "30" give "<converted date> 14:30".
                    // Last_Call_Time uses DateTime.Now.ToString(), whose format follows the server
                    // culture.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Dialed = 'False',Agent_Id = '" + this.lblagentName.Text.Replace("'", "''") + "',Call_Again_Time = '" + FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()).Replace("'", "''") + " " + callbacktimeHr.SelectedValue.Replace("'", "''")+ ":"+callbacktimeMm.SelectedValue.Replace("'", "''")+ "',Last_Call_Time = '" + System.DateTime.Now.ToString() + "',Disposition = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "',Call_Again_PhoneNo = '" + Call_Again_PhoneNo.Text.Replace("'", "''") + "',Call_Again_Type = 'Telecaller' WHERE SrNo = '" + FunctionClassObj.StringToInt(lblSrNo.Text) + "'");
                }
               
            }
            else
            {
                // Without a callback date, the mapping is marked dialed and any pending
                // Call_Again_Time is cleared.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Dialed = 'True',Agent_Id = '" + this.lblagentName.Text.Replace("'", "''") + "',Call_Again_Time = NULL,Last_Call_Time = '" + System.DateTime.Now.ToString() + "',Disposition = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' WHERE SrNo = '" + FunctionClassObj.StringToInt(lblSrNo.Text) + "'");
            }
        
       
        // Update CampaignId
        if (ddlNewCampaign.SelectedValue != "--Select--")
        {
            // Check is Duplicate Campaign
            FunctionClassObj.ExecuteCommand("DELETE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + " AND Customer_Id = " + FunctionClassObj.StringToInt(Master_Id.Text) + "; UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Campaign_Id = " + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + " WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text) + " AND Customer_Id =" + FunctionClassObj.StringToInt(Master_Id.Text));
        }

        // A selected transfer agent overwrites the Agent_Id written just above, for the same SrNo.
        if (Allow_Agent_Transfer.SelectedValue != "--Select--")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Agent_Id = '" + Allow_Agent_Transfer.SelectedValue.Replace("'", "''") + "' WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
        }

        // No_Of_Attempts is raised to the number of log rows when it is lower and is never
        // lowered. For example, 2 attempts and 3 logs sets it to 3.
        int no_of_attemp = FunctionClassObj.ExecuteScalar("SELECT ISNULL(No_Of_Attempts,0) FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
        int no_of_log = FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Log WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
        if (no_of_attemp < no_of_log)
        {
            FunctionClassObj.ExecuteReader("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET No_Of_Attempts = " + no_of_log + " WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
        }
        // Dealer Selection 
        SaveIntrestedDealers();



        return true;
    }


   

    /// <summary>
    /// Runs only when Master_Id is positive. Each checked grid row inserts one Dealer_Request row,
    /// and an exception ends the loop without reaching savemycall, which still returns true.
    /// </summary>
    protected void SaveIntrestedDealers()
    {
        try
        {
            if (FunctionClassObj.StringToInt(Master_Id.Text)>0)
            {
                for (int i = 0; i < gvDataDealerSearchResult.Rows.Count; i++)
                {
                    // FindControl returns null when a row's template lacks these IDs; such rows
                    // are skipped by the null checks below.
                    System.Web.UI.WebControls.CheckBox chkRow = (System.Web.UI.WebControls.CheckBox)gvDataDealerSearchResult.Rows[i].FindControl("CheckBoxMasterId");
                    System.Web.UI.WebControls.Label lblCode = (System.Web.UI.WebControls.Label)gvDataDealerSearchResult.Rows[i].FindControl("labelDealerCode");
                    if (chkRow != null && chkRow.Checked && lblCode != null)
                    {
                     // The dealer id is read from the checkbox ToolTip and the dealer code from
                     // the label, with quotes doubled for the SQL literal.
                     FunctionClassObj.ExecuteCommand("INSERT INTO Dealer_Request(Customer_Id,Dealer_Id,Dealer_Code) Values(" + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(chkRow.ToolTip) + ",'" + lblCode.Text.Replace("'", "''")+"');");
                    }
                }
            }
        }
        catch (Exception ex)
        {
        }
    }
    
    
}
