using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.Data.SqlClient;
using AjaxControlToolkit.HTMLEditor;

public partial class CallTransfer : MyDataPage
{
    public void SaveUpdateData(System.Data.DataTable paraDt, System.Web.UI.WebControls.PlaceHolder paraPlaceHolder, string tableType)
    {
        string sCallType = "Received";
        if (lblCallBack.Text == "Dialer Incoming")
        {
            sCallType = "Dialer Incoming";
        }
        else if (lblCallBack.Text == "Incoming")
        {
            sCallType = "Received";
        }
        else if  (lblstartTime.Text.ToString() == lblPickTime.Text.ToString())
        {
            sCallType = lblCallMode.Text == "callbackdialing" ? lblCallMode.Text : lblCallMode.Text + " Dialed";
        }

        if (lblCallMode.Text == "   ")
        {
            sCallType = "editlog";
        }


        if ((tableType == "Log" && (Request.QueryString["Log_Id"] == null || FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) <= 0)) ||
            (tableType == "Master" && (FunctionClassObj.StringToInt(this.Master_Id.Text) == 0 || string.IsNullOrEmpty(this.Master_Id.Text.Trim()))))
        {
            # region

            string sQuery = "", sQuery1 = "", sQuery2 = "";
            if (tableType == "Master")
            {
                sQuery = "INSERT INTO Process_" + this.lblprocessid.Text + "_Master(IsEdited,Phone_No,Branch_Id,IsDNC";
                sQuery1 = " VALUES(1,'" + FunctionClassObj.StringToPhoneNo(this.Phone_No.Text.Trim()) + "','" + this.SANBranch_Master.SelectedValue + "'," + (this.IsDoNotCall.Visible && this.IsDoNotCall.Checked ? "1" : "0");
            }
            else // Log
            {
                int iTeam_Leader_Id = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WITH(NOLOCK) WHERE Agent_Name='" + this.lblagentName.Text + "'");

                if (lblstartTime.Text == "" || lblstartTime.Text.Replace("/", "-") == "1900-01-01 00:00:00.000")
                {
                    lblstartTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                }

                sQuery = "IF NOT Exists(SELECT Log_Id FROM Process_" + this.lblprocessid.Text + "_Log WITH(NOLOCK)" +
                         " WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Start_Time = '" + this.lblstartTime.Text.Trim() + "'" +
                         " AND Agent_Name = '" + lblagentName.Text.Trim() + "')" +
                         " BEGIN " +
                         " INSERT INTO Process_" + this.lblprocessid.Text +
                         "_Log (RingTime,HoldTime,DialedTime,WrapTime,LastIVRDigits,DID_No,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Team_Leader_Id,Duration,Callback_Set_Time,SAN_Transfer_To,SAN_Transfer_No";

                sQuery1 = "VALUES(" + FunctionClassObj.StringToInt(dtExtentionMaster.Rows[0]["R_Time"].ToString()) + ","
                                    + FunctionClassObj.StringToInt(dtExtentionMaster.Rows[0]["H_Time"].ToString()) + ","
                                    + FunctionClassObj.StringToInt(dtExtentionMaster.Rows[0]["D_Time"].ToString()) + ","
                                    + FunctionClassObj.StringToInt(dtExtentionMaster.Rows[0]["W_Time"].ToString()) + ",'"
                                    + this.IVRDigits.Text + "','" + this.DID_No.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(this.Call_Log_Attempt.Text) + ","
                                    + this.Master_Id.Text + ",'" + FunctionClassObj.StringToPhoneNo(this.lblDialedPhone_No.Text.Trim()) + "','"
                                    + txtExtensionNo.Text.Replace("'", "''") + "','"
                                    + this.lblagentName.Text + "','" + this.lblstartTime.Text + "',";
                string sPickTime= "";
                if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString())
                {
                    sQuery1 += "NULL";
                }
                else
                {
                    sQuery1 += "'" + lblPickTime.Text + "'";
                }
   
                sPickTime = "'" + dtExtentionMaster.Rows[0]["EndTime"].ToString() + "'";

                if (this.lblPickTime.Text == "")
                    this.lblPickTime.Text = this.lblstartTime.Text;

                if (this.lblPickTime.Text == "")
                    this.lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();

                if (this.lblstartTime.Text == "")
                    this.lblstartTime.Text = dtProcess.Rows[0]["StartTime"].ToString();

                // *** Duration is measured in minutes // 
                sQuery1 += "," + sPickTime + ",'" + sCallType + "','" + this.ddlCallStatus.SelectedValue + "','" + this.ddlSubDisposition.SelectedValue + "','" + this.lblCampaignId.Text + "'," + iTeam_Leader_Id + ",convert(decimal(10,2),convert(int,(DateDiff(second,'" + this.lblPickTime.Text + "'," + sPickTime + "))) / 60 +((convert(decimal(10,2),(DateDiff(second,'" + this.lblPickTime.Text + "'," + sPickTime + "))) % 60)/100))";

                if (!string.IsNullOrEmpty(this.txtCallBackDate.Text.Trim()))
                    sQuery1 += ",'" + FunctionClassObj.ConvertMdy(this.txtCallBackDate.Text.Trim()) + " " + this.callbacktimeHr.SelectedValue + ":" + this.callbacktimeMm.SelectedValue + "'";
                else
                    sQuery1 += ",NULL";

                if (Call_Transfer.SelectedIndex > 0)
                {
                    sQuery1 += (",'" + Call_Transfer.SelectedItem.Text.Split('-')[0] + "','" + Call_Transfer.SelectedItem.Text.Split('-')[1] + "'");
                }
                else if (Call_Transfer_new.SelectedIndex > 0)
                {
                    sQuery1 += (",'" + Call_Transfer_new.SelectedItem.Text.Split('-')[0] + "','" + Call_Transfer_new.SelectedItem.Text.Split('-')[1] + "'");
                }
                else if (txtSANOther_Phone_No.ToolTip != "" && txtSANOther_Phone_No.ToolTip != "Dial Alternate No.")
                {
                    sQuery1 += ",NULL,'" + txtSANOther_Phone_No.ToolTip + "'";
                }
                else
                {
                    sQuery1 += ",NULL,NULL";
                }
            }

            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string sFieldName = paraDt.Rows[i]["Field_Name"].ToString();
                string sFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                string sControlType = paraDt.Rows[i]["Control_Type"].ToString();

                if (sControlType != "I-Frame" && sControlType != "Hyper Link")
                {
                    sQuery += ",[" + sFieldName + "]";
                    sQuery1 += ",";
                }
                
                if (sControlType == "Html Editor")
                {
                    Editor EditorControl = (Editor)paraPlaceHolder.FindControl(sFieldName);

                    if (EditorControl != null)
                    {
                        sQuery1 += "'" + Server.HtmlEncode(EditorControl.Content.Replace("'", "''")) + "'";
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "Label")
                {
                    this.LabelSAN = (HtmlGenericControl)paraPlaceHolder.FindControl(sFieldName);

                    sQuery1 += "'" + this.LabelSAN.InnerHtml.Replace("'", "") + "'";
                }
                else if (sControlType == "Text Box")
                {
                    this.TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.TextBox1 != null)
                    {
                        if (sFieldType == "Varchar" || sFieldType == "EMail" || sFieldType == "Text")
                        {
                            sQuery1 += "'" + this.TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery1 += "N'" + this.TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType == "Phone No")
                        {
                            sQuery1 += ("'" + FunctionClassObj.StringToPhoneNo(this.TextBox1.Text.Trim()) + "'");
                        }
                        else if (sFieldType == "Decimal" && FunctionClassObj.IsDecimal(this.TextBox1.Text.Replace("'", "")))
                        {
                            sQuery1 += this.TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            sQuery1 += "NULL";
                        }
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "Combo Box")
                {
                    this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(sFieldName);

                    if (this.DropDownList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            if (this.DropDownList1.SelectedValue != "--Select--")
                                sQuery1 += "N'" + this.DropDownList1.SelectedValue + "'";
                            else
                                sQuery1 += "NULL";
                        }
                        else
                        {
                            sQuery1 += "'" + this.DropDownList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "List Box")
                {
                    this.ListBox1 = (ListBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.ListBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery1 += "N'" + FunctionClassObj.GetSelectedFromList(ref this.ListBox1) + "'";
                        }
                        else
                        {
                            sQuery1 += "'" + FunctionClassObj.GetSelectedFromList(ref this.ListBox1) + "'";
                        }
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "Radio Button")
                {
                    this.RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(sFieldName);

                    if (this.RadioButtonList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery1 += "N'" + this.RadioButtonList1.SelectedValue + "'";
                        }
                        else
                        {
                            sQuery1 += "'" + this.RadioButtonList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "Check Box")
                {
                    this.CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.CheckBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery1 += "N'" + this.CheckBox1.Checked + "'";
                        }
                        else
                        {
                            sQuery1 += "'" + this.CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "Date Time Picker")
                {
                    this.TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.TextBox1 != null)
                    {
                        if (this.TextBox1.Text.Trim() != "")
                        {
                            string[] sTemp = this.TextBox1.Text.Split('/');
                            if (sTemp.GetLength(0) == 3)
                            {
                                string sTemp2 = sTemp[1] + "/" + sTemp[0] + "/" + sTemp[2];

                                if (FunctionClassObj.IsDate(this.TextBox1.Text))
                                {
                                    if (sFieldType == "Date Time")
                                    {
                                        string sHH = "00", sMM = "00";

                                        this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sFieldName);
                                        if (this.DropDownList1 != null)
                                        {
                                            sHH = this.DropDownList1.SelectedValue;
                                        }

                                        this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sFieldName);
                                        if (this.DropDownList1 != null)
                                        {
                                            sMM = this.DropDownList1.SelectedValue;
                                        }

                                        sQuery1 += "'" + sTemp2 + " " + sHH + ":" + sMM + "'";
                                    }
                                    else
                                        sQuery1 += "'" + sTemp2 + "'";
                                }
                                else
                                    sQuery1 += "NULL";
                            }
                            else
                                sQuery1 += "NULL";
                        }
                        else
                            sQuery1 += "NULL";
                    }
                    else
                        sQuery1 += "NULL";
                }
                else if (sControlType == "Time")
                {
                    string sHH = "00", sMM = "00";

                    this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sFieldName);
                    if (this.DropDownList1 != null)
                    {
                        sHH = this.DropDownList1.SelectedValue;
                    }

                    this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sFieldName);
                    if (this.DropDownList1 != null)
                    {
                        sMM = this.DropDownList1.SelectedValue;
                    }

                    if (sHH + ":" + sMM != "00:00")
                    {
                        sQuery1 += "'" + sHH + ":" + sMM + "'";
                    }
                    else
                        sQuery1 += "NULL";
                }
            }
            if (tableType != "Master")
            {
                sQuery += ",crm_unique_id,Unique_Id,Call_Connected,Call_Count,SrNo,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,CallBack_Type";
                sQuery1 += ",'" + this.lblCRM_Unique_ID.Text + "','" + this.lblUniqueId.Text + "','" + this.lblCallConnected.Text + "','" + this.lblCallCount.Text + "'," + this.lblSrNo.Text;
                if (lblDialedPhone_No.Text.Trim() != Phone_No.Text.Trim())
                    sQuery1 += (",1");
                else
                    sQuery1 += (",0");

                if (Session["CallBackPhoneNo"] == null)
                    sQuery1 += ",NULL";
                else
                    sQuery1 += (",'" + Convert.ToString(Session["CallBackPhoneNo"]) + "'");

                if (Session["CallBackTime"] == null)
                    sQuery1 += ",NULL";
                else
                    sQuery1 += (",'" + Convert.ToString(Session["CallBackTime"]) + "'");

                if (Session["CallAgainType"] == null)
                    sQuery1 += ",NULL";
                else
                    sQuery1 += (",'" + Convert.ToString(Session["CallAgainType"]) + "'");

                sQuery += ",HangupCause_Code";
                if (dtProcess.Rows[0]["Dial_Mode"].ToString().ToLower() != "predictive")
                {
                    sHangupCauseCode = (dtExtentionMaster.Rows[0]["ext_hangup_cause"].ToString());
                }
                else
                {
                    sHangupCauseCode = FunctionClassObj.ExecuteScalarString("SELECT Hangup_Cause FROM Campaign_" + lblprocessid.Text + "_Mapping WITH(NOLOCK) WHERE SrNo = " + lblSrNo.Text);
                }
                
                if (string.IsNullOrEmpty(sHangupCauseCode))
                    sQuery1 += ",NULL";
                else
                    sQuery1 += ("," + sHangupCauseCode);
                
                sQuery1 += ")";

                sQuery += ")";

                sQuery = sQuery + sQuery1;

                lblLogId.Text = FunctionClassObj.ExecuteScalarString(sQuery + ";SELECT SCOPE_IDENTITY() END ELSE SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Start_Time = '" + this.lblstartTime.Text.Trim() + "'");

                #endregion
            }
            else
            {
                sQuery = sQuery + sQuery1 + ")";
                FunctionClassObj.ExecuteCommand(sQuery);
            }
        }
        else if ((tableType == "Log" && Request.QueryString["Log_Id"] != null)
            || (tableType == "Master" && this.Master_Id.Text.Trim() != ""))
        {
            string sQuery = "";

            if (tableType == "Log")
            {
                sQuery += " CallStatus = '" + this.ddlCallStatus.SelectedValue + "'";
            }

            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string sFieldName = paraDt.Rows[i]["Field_Name"].ToString();
                string sFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                string sControlType = paraDt.Rows[i]["Control_Type"].ToString();

                // or else last extra comma gets inserted //
                if (sQuery != "" && sControlType != "I-Frame" && sControlType != "Hyper Link")
                {
                    sQuery += ",";
                }

                if (sControlType == "Html Editor")
                {
                    Editor EditorControl = (Editor)paraPlaceHolder.FindControl(sFieldName);

                    if (EditorControl != null)
                    {
                        sQuery += "[" + sFieldName + "] = '" + Server.HtmlEncode(EditorControl.Content.Replace("'", "''")) + "'";
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "Label")
                {
                    this.LabelSAN = (HtmlGenericControl)paraPlaceHolder.FindControl(sFieldName);

                    sQuery += "[" + sFieldName + "] = '" + this.LabelSAN.InnerHtml.Replace("'", "") + "'";
                }
                else if (sControlType == "Text Box")
                {
                    this.TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.TextBox1 != null)
                    {
                        if (sFieldType == "Varchar" || sFieldType == "EMail")
                        {
                            sQuery += "[" + sFieldName + "] = '" + this.TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery += "[" + sFieldName + "] = N'" + this.TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType == "Phone No")
                        {
                            sQuery += ("[" + sFieldName + "] = '" + FunctionClassObj.StringToPhoneNo(this.TextBox1.Text.Trim()) + "'");
                        }
                        else if (sFieldType == "Decimal" && FunctionClassObj.IsDecimal(this.TextBox1.Text.Replace("'", "")))
                        {
                            sQuery += "[" + sFieldName + "] = " + this.TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            sQuery += "[" + sFieldName + "] = NULL";
                        }
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "Combo Box")
                {
                    this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(sFieldName);

                    if (this.DropDownList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            if (this.DropDownList1.SelectedValue != "--Select--")
                                sQuery += ("[" + sFieldName + "] = N'" + this.DropDownList1.SelectedValue + "'");
                            else
                                sQuery += "[" + sFieldName + "] = NULL";
                        }
                        else
                        {
                            sQuery += ("[" + sFieldName + "] = '" + this.DropDownList1.SelectedValue + "'");
                        }
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "List Box")
                {
                    this.ListBox1 = (ListBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.ListBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery += "[" + sFieldName + "] = N'" + FunctionClassObj.GetSelectedFromList(ref this.ListBox1) + "'";
                        }
                        else
                        {
                            sQuery += "[" + sFieldName + "] = '" + FunctionClassObj.GetSelectedFromList(ref this.ListBox1) + "'";
                        }
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "Radio Button")
                {
                    this.RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(sFieldName);

                    if (this.RadioButtonList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery += "[" + sFieldName + "] = N'" + this.RadioButtonList1.SelectedValue + "'";
                        }
                        else
                        {
                            sQuery += "[" + sFieldName + "]='" + this.RadioButtonList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "Check Box")
                {
                    this.CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.CheckBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sQuery += "[" + sFieldName + "] = N'" + this.CheckBox1.Checked + "'";
                        }
                        else
                        {
                            sQuery += "[" + sFieldName + "] = '" + this.CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "Date Time Picker")
                {
                    this.TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);

                    if (this.TextBox1 != null)
                    {
                        if (this.TextBox1.Text.Trim() != "")
                        {
                            string[] sTemp = this.TextBox1.Text.Split('/');
                            if (sTemp.GetLength(0) == 3)
                            {
                                string sTemp2 = sTemp[1] + "/" + sTemp[0] + "/" + sTemp[2];

                                if (FunctionClassObj.IsDate(this.TextBox1.Text))
                                {
                                    if (sFieldType == "Date Time")
                                    {
                                        string sHH = "00", sMM = "00";

                                        this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sFieldName);
                                        if (this.DropDownList1 != null)
                                        {
                                            sHH = this.DropDownList1.SelectedValue;
                                        }

                                        this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sFieldName);
                                        if (this.DropDownList1 != null)
                                        {
                                            sMM = this.DropDownList1.SelectedValue;
                                        }

                                        sQuery += "[" + sFieldName + "] = '" + sTemp2 + " " + sHH + ":" + sMM + "'";
                                    }
                                    else
                                        sQuery += "[" + sFieldName + "] = '" + sTemp2 + "'";
                                }
                                else
                                    sQuery += "[" + sFieldName + "] = NULL";
                            }
                            else
                                sQuery += "[" + sFieldName + "] = NULL";
                        }
                        else
                            sQuery += "[" + sFieldName + "] = NULL";
                    }
                    else
                        sQuery += "[" + sFieldName + "] = NULL";
                }
                else if (sControlType == "Time")
                {
                    string sHH = "00", sMM = "00";

                    this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sFieldName);
                    if (this.DropDownList1 != null)
                    {
                        sHH = this.DropDownList1.SelectedValue;
                    }

                    this.DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sFieldName);
                    if (this.DropDownList1 != null)
                    {
                        sMM = this.DropDownList1.SelectedValue;
                    }

                    if (sHH + ":" + sMM != "00:00")
                    {
                        sQuery += "[" + sFieldName + "] ='" + sHH + ":" + sMM + "'";
                    }
                    else
                        sQuery += "[" + sFieldName + "] = NULL";
                }
            }

            if (sQuery != "")
            {
                if (tableType == "Master")
                {
                    sQuery = "UPDATE Process_" + this.lblprocessid.Text + "_Master SET IsEdited=1,Phone_No = '" + this.Phone_No.Text.Trim().Replace("'", "''") + "',Branch_Id = '" + this.SANBranch_Master.SelectedValue + "',ISDNC=" + (this.IsDoNotCall.Visible && this.IsDoNotCall.Checked ? "1" : "0") + "," + sQuery + " WHERE Master_Id = " + this.Master_Id.Text.Trim();
                }
                else
                {
                    sQuery = "UPDATE Process_" + this.lblprocessid.Text + "_Log SET " + sQuery + " WHERE Log_Id = " + Log_Id;
                    this.lblLogId.Text = this.Log_Id.ToString();
                }

                FunctionClassObj.ExecuteCommand(sQuery);
            }
        }// if

        if (  string.IsNullOrEmpty(this.Master_Id.Text))
        {
            this.Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + this.lblprocessid.Text + "_Master WITH(NOLOCK) WHERE Phone_No = '" + this.Phone_No.Text.Trim().Replace("'", "") + "'");
        }
      }

}
