/*
 * Lets the admin report page choose a report type, fill in an SMS template, send it to every phone
 * number returned by a query, and narrow sub-dispositions by the chosen call statuses. A template
 * picked in SMS_Template is loaded into lblmsg. That label text is then the source both for the
 * placeholder names that GetFieldsFromSMS pulls out and for the per-row message that
 * SendTemplateSMS builds, so a template must be selected before sending.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;
using System.Net.NetworkInformation;

public partial class cp_AdminReport : MyDataPage
{
    protected void rdoReportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Picking the PBX report with no IP address stored in Company_Setup switches the choice
        // back to "Call Log" and tells the user where to set the address.
        if (rdoReportType.SelectedValue == "PBX Call Log")
        {
            Ping x = new Ping();
            string SAN_PBX_IP = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ip_Address FROM Company_Setup");
            if (String.IsNullOrEmpty(SAN_PBX_IP))
            {
                rdoReportType.SelectedValue = "Call Log";
                DisplayMessage("SAN IP PBX Not Found !! GoTo Master->Company Setup->IP PBX Address and Wave File Address.");
            }
        }
        // The template list is usable only while "Send SMS" is the selected report type.
        if (rdoReportType.SelectedValue == "Send SMS")
        {
            SMS_Template.Enabled = true;
        }
        else
        {
            SMS_Template.Enabled = false;
        }
    }
    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (SMS_Template.SelectedValue != "--Select--")
        {
            // The template text goes into lblmsg, and later steps read it back from there as the
            // message pattern.
            lblmsg.Text = FunctionClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + FunctionClassObj.StringToInt(SMS_Template.SelectedValue));
        }
    }
    public int SendTemplateSMS(string sqlString)
    {
        try
        {
            // A Max_Length of 0 means the message is never cut.
            int Max_Len = FunctionClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = " + FunctionClassObj.StringToInt(SMS_Template.SelectedValue));
            dtSMS = FunctionClassObj.GetData(sqlString);
            if (dtSMS.Rows.Count > 0)
            {
                count = dtSMS.Rows.Count;
                // Without an authentication string for the selected process, nothing is sent and
                // an error is shown instead.
                String SMS_AuthenticationString = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "'");
                if (!String.IsNullOrEmpty(SMS_AuthenticationString))
                {
                    string strRace = GetFieldsFromSMS();
                    string strFormula = lblmsg.Text.Trim();
                    string strTemp = string.Empty;
                    char[] Space = { ' ' };  // Character Declared                        
                    // strRace begins with a space, so the first element is empty; the Trim check
                    // below skips it.
                    string[] arr = strRace.Split(Space); //Splits words using space  
                    for (int i = 0; dtSMS.Rows.Count > i; i++)
                    {
                        if (arr.Length > 0)
                        {
                            for (int j = 0; arr.Length > j; j++)
                            {
                                bool b = false;
                                if (arr[j].ToString().Trim() != "")
                                {
                                    b = dtSMS.Columns.Contains(arr[j].ToString());
                                    if (b)
                                    {
                                        // Each placeholder written as <<Column>> takes that row's
                                        // value. A name with no matching column is removed,
                                        // leaving an empty gap.
                                        strFormula = strFormula.Replace("<<" + arr[j].ToString() + ">>", dtSMS.Rows[i][arr[j].ToString()].ToString());
                                    }
                                    else
                                    {
                                        strFormula = strFormula.Replace("<<" + arr[j].ToString() + ">>", "");
                                    }
                                }
                            }
                        }
                        strTemp = dtSMS.Rows[i]["Phone_No"].ToString();
                        // The length test uses the trimmed text, but Substring cuts the untrimmed
                        // text.
                        if (Max_Len != 0 && strFormula.Trim().Length > Max_Len)
                        {
                            strFormula = strFormula.Substring(0, Max_Len);
                        }
                        string returnMsg = FunctionClassObj.SendSMS(SMS_AuthenticationString, strTemp, strFormula);
                        FunctionClassObj.generateSMSLog(strTemp, strFormula, returnMsg, Session["UserName"].ToString(), Process_Name.SelectedValue);
                        AddUserLog(" SMS Sent to " + strTemp);
                        // A send counts only when the reply matches this exact success text. Every
                        // attempt is logged, whatever the reply.
                        if (returnMsg == "SMS has been sent successfully.")
                        {
                            messageSent++;
                        }
                        strTemp = string.Empty;
                        // Resetting from the template lets the next row start from fresh
                        // placeholders instead of the text already filled in for this row.
                        strFormula = lblmsg.Text.Trim();
                    }
                }
                else
                {
                    lblMessage.Visible = true;
                    lblMessage.Text = "Invalid Authentication String";
                }
            }
        }
        catch (Exception ex)
        {
            lblMessage.Visible = true;
            lblMessage.Text = ex.Message;
        }
        return messageSent;
    }
    /// <summary>
    /// Collects placeholder names as a space-separated string. For "Hi &lt;&lt;Name&gt;&gt;, due
    /// &lt;&lt;Amt&gt;&gt;" it finds "&lt;" at 3 and skips two characters to 5. It finds "&gt;" at
    /// 9 and takes "Name", then resumes at 11 and in the same way takes "Amt", returning " Name
    /// Amt".
    /// </summary>
    public string GetFieldsFromSMS()
    {
        string strRaw = string.Empty;
        string mystr = lblmsg.Text.Trim();
        int i = 0;
        int find = 0;
        int posl = 0;
        while (mystr.Length > i)
        {
            find = mystr.IndexOf("<", i);
            if (find >= 0)
            {
                find = find + 2;
                posl = mystr.IndexOf(">", find);
                if (posl > 0)
                {
                    strRaw = strRaw + ' ' + mystr.Substring(find, posl - find);
                }
            }
            // The loop stops when there is no further "<", or when a "<" has no later ">".
            if (find == -1 || posl < 0)
            {
                break;
            }
            i = posl + 2;
        }
        return strRaw;
    }

    public int iRange = 1000, iDuration = 20;
    /// <summary>
    /// This field initializer runs when the page object is built, so a missing sDatabaseName app
    /// setting throws there.
    /// </summary>
    string sDatabaseName = "[" + System.Configuration.ConfigurationManager.AppSettings["sDatabaseName"].ToString() + "]";
    protected void Call_Status_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Val starts as an empty quoted literal, so selected values are added after commas, for
        // example '','Busy','Later'. The IN list stays valid even when nothing is selected.
        string Val = "''";
        foreach (ListItem li in Call_Status.Items)
        {
            if (li.Text != "--Select--")
            {
                if (li.Selected)
                {
                    if (String.IsNullOrEmpty(Val))
                    {
                        // Single quotes inside values are doubled so they stay inside the SQL
                        // string literal.
                        Val = "'" + li.Value.Replace("'", "''") + "'";
                    }
                    else
                    {
                        Val = Val + ",'" + li.Value.Replace("'", "''") + "'";
                    }
                }
            }
        }

        DataTable dt1 = FunctionClassObj.GetData("SELECT Sub_Dispositions,Sub_Dispositions Sub_Dispositions1 FROM CallStatus WHERE Call_Status IN(" + Val + ") AND Sub_Dispositions IS NOT NULL AND Sub_Dispositions!='' AND PID=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "");

        DataTable dt = dt1.Clone();
        for (int i = 0; dt1.Rows.Count > i; i++)
        {
            // Each stored Sub_Dispositions cell holds a comma-separated list. "A,B" from one row
            // becomes two rows, each with the same text in both columns.
            string[] arr = dt1.Rows[i][0].ToString().Split(',');
            for (int j = 0; arr.Length > j; j++)
            {
                DataRow dr = dt.NewRow();
                dr["Sub_Dispositions"] = arr[j];
                dr["Sub_Dispositions1"] = arr[j];
                dt.Rows.Add(dr);
                dt.AcceptChanges();
            }
        }
        FunctionClassObj.BindListBox(ref ddlSAN_Sub_Disposition, dt);
    }
    public override void DisplayMessage(string msg)
    {
        // The message is placed inside a single-quoted JavaScript string. Registering under the
        // fixed key "Alert" means only the first message registered in a request is emitted.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('error','" + msg + "');", true);
    }
}
