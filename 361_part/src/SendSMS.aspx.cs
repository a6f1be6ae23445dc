/*
 * Sends an SMS to the phone numbers linked to one caller of a process, with the process id and
 * primary number taken from the query string. On first load it fills the template list and builds
 * a grid with the primary number plus each phone-type field of the process that has a stored value
 * for that number. Picking a template copies its text into the message box. On Send the message is
 * cut to the template's length limit and the scheduling input is checked. The message is then sent
 * and logged for a typed extra number and for each ticked grid row, using the process's immediate
 * or scheduled authentication string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
/// <summary>
/// This web page allows to send sms to phone number
/// </summary>
public partial class SendSMS : System.Web.UI.Page
{
    /// <summary>
    /// Helper used for every query, conversion, send and log call on this page.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so a postback from Send does not rebind the grid and
        // clear the ticks that btnSend_Click reads.
        if (!IsPostBack)
        {
            string strProcessId = Convert.ToString(Request.QueryString["ProcessId"]);
            string strPhoneNo = Convert.ToString(Request.QueryString["phoneNo"]);
            // Templates with Process_Id 0 are offered for every process, along with those of the
            // current process.
            FunciotnClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + FunciotnClassObj.StringToInt(strProcessId) + " ORDER BY Template_Name");
            if (!string.IsNullOrEmpty(strProcessId))
            {
                // Each row names a column of the per-process table; Field_Value starts empty and
                // Send_SMS false, to be filled in below.
                DataTable PhoneNos = FunciotnClassObj.GetData("SELECT Field_Description,Field_Name,'' Field_Value,Convert(bit,0) Send_SMS FROM Process_Master WHERE Field_Type = 'Phone No' AND Pid = " + FunciotnClassObj.StringToInt(strProcessId));
                for (int rowphone = 0; rowphone < PhoneNos.Rows.Count; rowphone++)
                {
                    // The table name is built from the process id, so ProcessId 7 reads
                    // Process_7_Master; the column read is this row's Field_Name, looked up by the
                    // primary number.
                    PhoneNos.Rows[rowphone]["Field_Value"] = FunciotnClassObj.ExecuteScalarString("SELECT " + PhoneNos.Rows[rowphone]["Field_Name"].ToString() + " FROM Process_" + FunciotnClassObj.StringToInt(strProcessId) + "_Master WHERE Phone_No = '" + (strPhoneNo ?? "").Replace("'", "''") + "'");
                }
                // Walks backwards so RemoveAt does not shift rows not yet visited; removing row 2
                // of 4 leaves rows 0 and 1 where they were.
                for (int rowphone = PhoneNos.Rows.Count-1; rowphone>=0; rowphone--)
                {
                    if (string.IsNullOrEmpty(PhoneNos.Rows[rowphone]["Field_Value"].ToString()))
                    {
                        PhoneNos.Rows.RemoveAt(rowphone);
                    }
                }
                DataRow dr;
                dr = PhoneNos.NewRow();
                dr["Field_Description"] = "Primary Phone No";
                dr["Field_Value"] = strPhoneNo;
                dr["Send_SMS"] = true;
                // The primary number goes first and is ticked by default; it is added even when no
                // phone fields remain.
                PhoneNos.Rows.InsertAt(dr,0);
                GridView1.DataSource = PhoneNos;
                GridView1.DataBind();
            }
        }
    }
    protected void btnSend_Click(object sender, EventArgs e)
    {
        bool SendSMSYesNo = false;
        CheckBox chkSendSMS = null; 
        // A limit of 0 turns truncation off (see the check below).
        int intTemplateCharlimit = FunciotnClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = "+ FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
        string strAuthenticationString = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + "'");
        string strScheduleAuthenticationString = FunciotnClassObj.ExecuteScalarString("SELECT Schedule_Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["ProcessId"])) + "'");            
        string strMessage = SMSMessage.Text.Trim();
        // With a limit of 160 and a 200-character message, only the first 160 characters are sent.
        if(intTemplateCharlimit!=0 && SMSMessage.Text.Trim().Length > intTemplateCharlimit)
        {
            strMessage = SMSMessage.Text.Trim().Substring(0, intTemplateCharlimit);
        }
        // Both scheduling checks return before any message is sent.
        if (IsSendScheduleSMS.Checked && string.IsNullOrEmpty(Schedule_Date.Text.Trim()))
        {
            lblMessage.Text = "Date and time are required for scheduled SMS.";
            Schedule_Date.Focus();
            return;
        }

        if (IsSendScheduleSMS.Checked && !FunciotnClassObj.IsDate(Schedule_Date.Text))
        {
            lblMessage.Text = "Date provided is not a valid date for scheduled SMS.";
            Schedule_Date.Focus();
            return;
        }
        // Built from the date text and the hour and minute lists even when not scheduling; only
        // the scheduled calls use it.
        string datets = Schedule_Date.Text.Trim() + " " + Schedule_Time_Hr.SelectedValue + ":" + Schedule_Time_MM.SelectedValue;
        // The extra number is used only when it converts to a positive decimal, and it is sent as
        // that decimal's text.
        if (FunciotnClassObj.StringToDecimal(OtherPhone_No.Text) > 0)
        {
            
            if (IsSendScheduleSMS.Checked)
            {
                lblMessage.Text = FunciotnClassObj.SendSMS(strScheduleAuthenticationString, FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString(), strMessage, datets);
                // The log receives the untruncated message with single quotes removed, plus the
                // send result shown in lblMessage.
                FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(),Convert.ToString(Session["Agent_Name"]),Convert.ToString(Session["pid"]),datets, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            }
            else
            {
                lblMessage.Text = FunciotnClassObj.SendSMS(strAuthenticationString, FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString(), strMessage);
                FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(OtherPhone_No.Text).ToString(), SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            }
        }
        // Each send overwrites lblMessage, so after the loop it shows only the last result.
        for (int row = 0; row < GridView1.Rows.Count; row++)
        {
            // Cell 2 holds the tick box and cell 1 the phone number text used below.
            chkSendSMS = (CheckBox)GridView1.Rows[row].Cells[2].FindControl("chkSend_SMS");
            SendSMSYesNo = (chkSendSMS == null) ? false : chkSendSMS.Checked;
            if (SendSMSYesNo)
            {
                if (IsSendScheduleSMS.Checked)
                {
                    lblMessage.Text = FunciotnClassObj.SendSMS(strScheduleAuthenticationString, GridView1.Rows[row].Cells[1].Text, strMessage,datets);
                    FunciotnClassObj.generateSMSLog(GridView1.Rows[row].Cells[1].Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), datets, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));                    
                }
                else
                {
                    lblMessage.Text = FunciotnClassObj.SendSMS(strAuthenticationString, GridView1.Rows[row].Cells[1].Text, strMessage);
                    FunciotnClassObj.generateSMSLog(GridView1.Rows[row].Cells[1].Text, SMSMessage.Text.Trim().Replace("'", ""), lblMessage.Text.Trim(), Convert.ToString(Session["Agent_Name"]), Convert.ToString(Session["pid"]), FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
                }
            }
        }
    }
    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The "--Select--" entry leaves the current message text unchanged.
        if (SMS_Template.SelectedValue != "--Select--")
        {
            SMSMessage.Text = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + FunciotnClassObj.StringToInt(SMS_Template.SelectedValue));
        }
    }
}
