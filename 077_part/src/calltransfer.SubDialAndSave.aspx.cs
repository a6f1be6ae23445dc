using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using AjaxControlToolkit.HTMLEditor;

// The members of 077_part's CallTransfer files that the built CallTransfer (511_CallBack) lacks, moved here from
// them: the sub-number dial buttons, the WhatsApp button, the recording file name and the farmer details page methods,
// the Firebase notification, the campaign's calling time check, the dial script.
public partial class CallTransfer
{
    public DataTable dtProcessLogMaster;
    public DataTable dtBranchMaster;
    public DataTable dtAgents;
    public DataTable dtExtentionMaster;

    public bool CheckCampaignCallignTime()
    {
        if (FunctionClassObj.ExecuteScalar("SELECT CASE WHEN CONVERT(TIME(0),from_hrs)<=CONVERT(TIME(0),GETDATE()) AND CONVERT(TIME(0),to_hrs)>=CONVERT(TIME(0),GETDATE()) THEN 1 ELSE 0 END FROM Campaign_Master WHERE Campaign_Id IN(" + Session["lstCamapignId"].ToString() + ")") <= 0)
        {
            DisplayMessage("Campaign calling time out of range");
            return true;
        }
        return false;
    }
    private static string EscapeSqlString(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    #region Firebase Function

    public Task SendNotificationFromFirebaseCloud(string PhoneNo)
    {
        return Task.Run(() =>
        {
            try
            {
                DataTable dtAdmin = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup WITH(NOLOCK)");

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["FcmSendUrl"]);
                httpWebRequest.ContentType = "application/json";

                httpWebRequest.Headers.Add(System.Net.HttpRequestHeader.Authorization, "key=" + dtAdmin.Rows[0]["Auth_Key"].ToString());
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtAdmin.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";

                var data = new
                {
                    to = FunctionClassObj.ExecuteScalarString("SELECT Device_Id from Admin_Agent_master WITH(NOLOCK) WHERE Agent_Name='" + Session["Agent_Name"] + "'"),
                    priority = "high",
                    content_available = true,
                    notification = new { body = PhoneNo, title = "SAN Call" },
                    data = new
                    {
                        data = new
                        {
                            Master_Id = Master_Id.Text,
                            lblCRM_Unique_ID = lblCRM_Unique_ID.Text,
                            Phone_No = PhoneNo,
                            CampaignName = "GARLEVIA",
                            Title = "Call"
                        }
                    }
                };

                string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);

                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }

                WebResponse webResponse = httpWebRequest.GetResponse();

                using (StreamReader streamReader1 = new StreamReader(webResponse.GetResponseStream()))
                {
                    streamReader1.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }
        });
    }
    public async void CallTask(string PhoneNo)
    {
        try
        {
            DataTable dtAdmin = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup WITH(NOLOCK)");

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["FcmSendUrl"]);
            httpWebRequest.ContentType = "application/json";

            httpWebRequest.Headers.Add(System.Net.HttpRequestHeader.Authorization, "key=" + dtAdmin.Rows[0]["Auth_Key"].ToString());
            httpWebRequest.Headers.Add(string.Format("Sender: id={0}", dtAdmin.Rows[0]["Sender_Id"].ToString()));
            httpWebRequest.Method = "POST";

            var data = new
            {
                to = FunctionClassObj.ExecuteScalarString("SELECT Device_Id from Admin_Agent_master WITH(NOLOCK) WHERE Agent_Name='" + Session["Agent_Name"] + "'"),
                priority = "high",
                content_available = true,
                notification = new { body = PhoneNo, title = "SAN Call" },
                data = new
                {
                    Master_Id = Master_Id.Text,
                    lblCRM_Unique_ID = lblCRM_Unique_ID.Text,
                    Phone_No = PhoneNo,
                    CampaignName = "GARLEVIA",
                    Title = "Call"
                }
            };

            string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);

            using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
            }

            WebResponse webResponse = httpWebRequest.GetResponse();

            using (StreamReader streamReader1 = new StreamReader(webResponse.GetResponseStream()))
            {
                streamReader1.ReadToEnd();
            }
        }
        catch (Exception)
        { }
    }
    #endregion

    protected void FillRecordingFileName(string recFile)
    {
        if (recFile.Trim() == "")
        {
            return;
        }
        if (Session["OldRec"] != null)
        {
            DataTable dt = (DataTable)Session["OldRec"];
            if (FunctionClassObj.FilterRecords(dt, "rec_file='" + recFile + "'").Rows.Count <= 0)
            {
                DataRow dr = dt.NewRow();
                dr[0] = recFile;
                dt.Rows.Add(dr);
                dt.AcceptChanges();

                if (dt.Rows.Count > 5)
                {
                    dt.Rows.RemoveAt(0);
                }
                Session["OldRec"] = dt;
            }


        }
        else
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("rec_file", typeof(string));
            dt.AcceptChanges();
            DataRow dr = dt.NewRow();
            dr[0] = recFile;
            dt.Rows.Add(dr);
            dt.AcceptChanges();
            Session["OldRec"] = dt;
        }
    }
    protected string FillSMSEmailTemplateWithData_new(string smsTemplate, out string Outsubject, string Insubject, string TemplateType)
    {
        try
        {
            Outsubject = Insubject;
            string varInitStart = "##", varInitEnd = "##"; // variable to be replaced
            if (TemplateType == "SMS")
            {
                varInitStart = "<<";
                varInitEnd = ">>"; // variable to be replaced
            }
            if (dtProcessLogMaster == null)
            {
                dtProcessLogMaster = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master PM WITH(NOLOCK) JOIN Process_" + lblprocessid.Text + "_Log PL WITH(NOLOCK) ON PM.Master_Id=PL.Master_Id WHERE Log_Id = '" + SqlLiteral(lblLogId.Text) + "'");
            }
            if (dtBranchMaster == null)
            {
                dtBranchMaster = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WITH(NOLOCK) WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
            }
            if (dtAgents == null)
            {
                dtAgents = FunctionClassObj.GetData("select Contact_No,Agent_Desc,Emp_Code from admin_agent_master WITH(NOLOCK) WHERE Agent_Name='" + SqlLiteral(Session["Agent_Name"].ToString()) + "'");
            }
            foreach (DataColumn dcCol in dtProcessLogMaster.Columns)
            {
                smsTemplate = smsTemplate.Replace(varInitStart + dcCol.ColumnName + varInitEnd, dtProcessLogMaster.Rows[0][dcCol.ColumnName].ToString());
                Outsubject = Outsubject.Replace(varInitStart + dcCol.ColumnName + varInitEnd, dtProcessLogMaster.Rows[0][dcCol.ColumnName].ToString());

            }
            foreach (DataColumn dcCol in dtBranchMaster.Columns) //Branch Details
            {
                smsTemplate = smsTemplate.Replace(varInitStart + dcCol.ColumnName + varInitEnd, dtBranchMaster.Rows[0][dcCol.ColumnName].ToString());
                Outsubject = Outsubject.Replace(varInitStart + dcCol.ColumnName + varInitEnd, dtBranchMaster.Rows[0][dcCol.ColumnName].ToString());
            }

            foreach (DataColumn dcCol in dtAgents.Columns) //Agent Details
            {
                smsTemplate = smsTemplate.Replace(varInitStart + dcCol.ColumnName + varInitEnd, dtAgents.Rows[0][dcCol.ColumnName].ToString());
                Outsubject = Outsubject.Replace(varInitStart + dcCol.ColumnName + varInitEnd, dtAgents.Rows[0][dcCol.ColumnName].ToString());

            }
            //CallBack date
            smsTemplate = smsTemplate.Replace(varInitStart + "Call_Back" + varInitEnd, txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);
            Outsubject = Outsubject.Replace(varInitStart + "Call_Back" + varInitEnd, txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);
        }
        catch (Exception ex)
        {
            DisplayMessage("Error in sms/email:" + ex.Message);
            Outsubject = Insubject;
        }
        return smsTemplate;
    }
    [System.Web.Script.Services.ScriptMethod]
    [WebMethod(EnableSession = true)]
    public static string RefreshFileName(Boolean Hide_Phone_No, string Ext_No)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        string lblRecordingFileName = string.Empty;
        if (!Hide_Phone_No)
        {
            lblRecordingFileName = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + (Ext_No ?? "").Replace("'", "''") + "'");
        }
        //////*******FillOldRecordingFile ***///
        if (lblRecordingFileName != "")
        {
            if (HttpContext.Current.Session["OldRec"] != null)
            {
                DataTable dt = (DataTable)HttpContext.Current.Session["OldRec"];
                if (FunctionClassObj.FilterRecords(dt, "rec_file='" + lblRecordingFileName + "'").Rows.Count <= 0)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = lblRecordingFileName;
                    dt.Rows.Add(dr);
                    dt.AcceptChanges();

                    if (dt.Rows.Count > 5)
                    {
                        dt.Rows.RemoveAt(0);
                    }
                    HttpContext.Current.Session["OldRec"] = dt;
                }

            }
            else
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("rec_file", typeof(string));
                dt.AcceptChanges();
                DataRow dr = dt.NewRow();
                dr[0] = lblRecordingFileName;
                dt.Rows.Add(dr);
                dt.AcceptChanges();
                HttpContext.Current.Session["OldRec"] = dt;
            }
        }



        //////*******FillOldRecordingFile ***///
        return lblRecordingFileName;
    }
    private static string SqlLiteral(string value)
    {
        return (value ?? "").Replace("'", "''");
    }
    private string GetDialRequiredscript(string ControlId, string msg)
    {
        string fname = "Fn" + ControlId + "()";
        string fscript = "function Fn" + ControlId + "(){ if($('#" + ControlId + "').val()=='') {$('#" + ControlId + "').addClass('text_required_validate'); ToastAlertMessage('error','" + msg + " Required!');  $('#" + ControlId + "').focus(); return false;}}";
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), ControlId, fscript, true);
        return "return " + fname + ";";
    }
    protected void ImageButtonDialSub_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            if (CheckCampaignCallignTime())
            {
                return;
            }

            ImageButton ib = (ImageButton)sender;
            TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Master_Sub.FindControl(ib.ID.Substring(4))));

            if ((TextBox1 != null))
            {
                TextBox1.Text = string.Join("", TextBox1.Text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                if (FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
                {
                    string TextBox1Text = FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim());

                    if (!FunctionClassObj.IsDNCNumber(FunctionClassObj.StringToPhoneNo(Phone_No.Text), FunctionClassObj.StringToInt(Session["pid"].ToString())) && !FunctionClassObj.IsDNCNumber(TextBox1Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        if (lblCallMode.Text == "progressive" || lblCallMode.Text == "preview")
                        {
                            GetFileName();

                            lblDialedPhone_No.Text = TextBox1Text;

                            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                            {
                                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                                CallEvvaTraFunctions(lblDialedPhone_No.Text, "Dial");
                            }

                            Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                            Session["Start_Time"] = lblstartTime.Text;

                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }
                        else if (lblCallMode.Text == "incomingcall" || lblCallBack.Text == "Dialer Incoming")
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.Text.Trim().Replace("'", "") + "' WHERE Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'");
                            UpdateCRMState("Manual", TextBox1Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);

                            CallEvvaTraFunctions(TextBox1Text, "Dial");
                        }
                        else
                        {
                            GetFileName();
                            lblDialedPhone_No.Text = TextBox1Text;

                            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                            {
                                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.Text.Trim().Replace("'", "") + "' WHERE Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'");
                                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                                CallEvvaTraFunctions(TextBox1Text, "Dial");
                            }
                            else
                            {
                                DisplayMessage("Number in DND");
                            }

                            Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                            Session["Start_Time"] = lblstartTime.Text;

                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }

                        if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(App_Agent,0) FROM Admin_extention_Master WHERE Extention_No='" + SqlQuote(txtExtensionNo.Text) + "'") > 0 && lblCallMode.Text != "incomingcall")
                        {
                            CallTask(TextBox1Text);
                        }
                    }
                }
                else
                {
                    DisplayMessage("Provide Phone No");
                }
            }
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
    }
    protected void ImgBtnWhatsApp_Click(object sender, ImageClickEventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('SendSMS.aspx?sType=whatsapp&ProcessId=" + lblprocessid.Text + "&PhoneNo=" + FunctionClassObj.EncryptString(Phone_No.Text) + "&MasterId=" + Master_Id.Text + "&hpo=" + FunctionClassObj.EncryptString(Hide_Phone_No.Checked.ToString()) + "','SendSMS','height=550,width=450,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "whatsapp", "ShowHide();", true);
    }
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
        else if  (lblstartTime.Text == lblPickTime.Text)
        {
            sCallType = lblCallMode.Text == "callbackdialing" ? lblCallMode.Text : lblCallMode.Text + " Dialed";
        }

        if (lblCallMode.Text == "   ")
        {
            sCallType = "editlog";
        }


        if ((tableType == "Log" && (Request.QueryString["Log_Id"] == null || FunctionClassObj.StringToInt(Request.QueryString["Log_Id"]) <= 0)) ||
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
                if (lblstartTime.Text == lblPickTime.Text || lblPickTime.Text == "")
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
                        sQuery1 += "'" + Server.HtmlEncode(EditorControl.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        sQuery1 += "NULL";
                    }
                }
                else if (sControlType == "Label")
                {
                    this.LabelSAN = (Label)paraPlaceHolder.FindControl(sFieldName);

                    sQuery1 += "'" + this.LabelSAN.Text.Replace("'", "") + "'";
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
                        sQuery += "[" + sFieldName + "] = '" + Server.HtmlEncode(EditorControl.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        sQuery += "[" + sFieldName + "] = NULL";
                    }
                }
                else if (sControlType == "Label")
                {
                    this.LabelSAN = (Label)paraPlaceHolder.FindControl(sFieldName);

                    sQuery += "[" + sFieldName + "] = '" + this.LabelSAN.Text.Replace("'", "") + "'";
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
    [System.Web.Services.WebMethod]
    public static string PelrotorKissanDetails(string KisanID)
    {
        FunciotnClass ifc = new FunciotnClass();

        string farmerXml = ifc.SendSMS(ConfigurationManager.AppSettings["CoopGrievancesUrl"] + "GetFarmerDetails?Userid=YOUR_USER_ID&Password=YOUR_PASSWORD&RegistrationNo={0}", Uri.EscapeDataString(KisanID ?? ""), "");

        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml(farmerXml);
        System.String jsonText = JsonConvert.SerializeXmlNode(doc);
        dynamic dynObj = JsonConvert.DeserializeObject(jsonText, typeof(object));

        string finalResult="";
        if (dynObj.Farmer.lstFarmer != null)
        {
            DataTable dtFarmer = ifc.GetData("SELECT * FROM Process_2_Master Where PanchayatCode='" + Convert.ToString((object)dynObj.Farmer.lstFarmer.FarmerDetails.PanchayatCode).Replace("'", "''") + "'");

            if (dtFarmer.Rows.Count > 0)
            {
                DataTable dtBlock = ifc.GetData("SELECT Distinct BlockName,BlockName FROM Process_2_master where DistName='" + dtFarmer.Rows[0]["DistName"].ToString().Replace("'", "''") + "'");
                DataTable dtPanchayat = ifc.GetData("SELECT Distinct PanchayatName,PanchayatName FROM Process_2_master where BlockName='" + dtFarmer.Rows[0]["BlockName"].ToString().Replace("'", "''") + "'");
                string DistName = dtFarmer.Rows[0]["DistName"].ToString();
                string BlockName = dtFarmer.Rows[0]["BlockName"].ToString();
                string PanchayatName = dtFarmer.Rows[0]["PanchayatName"].ToString();
                string Name = dtFarmer.Rows[0]["Name"].ToString();
                string MobileNo = dtFarmer.Rows[0]["MobileNo"].ToString();
                string Email = dtFarmer.Rows[0]["Email"].ToString();
               
                var Distlst = dtBlock;
                var Blocklst = dtPanchayat;

                var FarmerName = dynObj.Farmer.lstFarmer.FarmerDetails.FarmerName;

                var obj = new { DistName, BlockName, PanchayatName, Name, MobileNo, Email, Distlst, Blocklst, FarmerName, dynObj.Farmer.lstFarmer.FarmerDetails.FarmerFatherName };
                
                finalResult = JsonConvert.SerializeObject(obj);
             
            }



        }

        return finalResult;
    }
    private async void SendFirebaseNotification(string PhoneNo)
    {
        await SendNotificationFromFirebaseCloud(PhoneNo);
    }
}
