/*
 * Handles the postbacks of a report selection page. Choosing a process rebinds the template,
 * campaign, file, call status, disposition, report and agent lists for that process, and appends
 * that process's own fields to the report field list. Choosing campaigns narrows the file list,
 * and choosing a report locks field selection and loads the report's stored options. The session
 * values UserName, UserID and IsTeamLeader pick between the admin queries and the restricted ones.
 * Session["SelectedProcess"] holds the last process whose lists were bound, so the campaign and
 * report handlers work on lists that the process handler has already filled.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

public partial class cp_AdminReport : MyDataPage
{
    /// <summary>
    /// Does nothing while the placeholder "--Select--" is chosen, so the lists keep what they last
    /// held.
    /// </summary>
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Process_Name.SelectedValue != "--Select--")
        {
            ListItem l;
            string SelectedProcess = " ";
            string Sqlcmd = "";
            // The numeric process id is joined straight into every query below, including the
            // table names File_{pid}_Master and Campaign_{pid}_Mapping.
            int pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
            // A non-admin user, when Disable_Field_Selection is 1, sees only the reports granted
            // to their user id in Process_Rights_Reports that are also flagged
            // Disable_field_Selection = 1. Everyone else sees every report of the process.
            if (Convert.ToString(Session["UserName"]) != "admin" && Disable_Field_Selection == 1)
            {
                Sqlcmd = @"SELECT Distinct RM.Report_Id,RM.Report_Name FROM Report_Master RM INNER JOIN Process_Rights_Reports PRR ON RM.Report_Id = PRR.Report_Id INNER JOIN User_Master UM ON PRR.User_Id = UM.User_Id WHERE Pid = "
                         + pid + " AND Disable_field_Selection = 1 AND PRR.User_Id = '" + Convert.ToString(Session["UserID"]) + "' ORDER BY Report_Name ";
            }
            else
            {
                Sqlcmd = @"SELECT Report_Id,Report_Name FROM Report_Master WHERE pid = " + pid + " ORDER BY Report_Name ";
            }
            if (Session["SelectedProcess"].ToString() != null)
                SelectedProcess = Session["SelectedProcess"].ToString();
            // Rebinding runs only when the chosen process differs from the one stored in the
            // session at the end of this block, so choosing the same process again keeps the
            // current lists and fields.
            if (Process_Name.SelectedValue != SelectedProcess)
            {
                FunctionClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + pid + " ORDER BY Template_Name");
                // An admin sees every campaign, and every file not marked for deletion that is
                // mapped to a campaign. Other users see only campaigns where they have
                // View_Campaign, and File_Name is not rebound for them here.
                if (Convert.ToString(Session["UserName"]) == "admin")
                {
                    FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + pid + " ORDER BY Campaign_Name");
                    FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_" + pid + "_Master.File_Id,File_Name FROM File_" + pid + "_Master JOIN Campaign_" + pid + "_Mapping C1 ON C1.File_id = File_" + pid + "_Master.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
                }
                else
                {
                    FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id WHERE Process_Id = " + pid + "  AND USER_ID=" + Session["UserId"].ToString() + " AND View_Campaign=1 ORDER BY Campaign_Name");
                }
                FunctionClassObj.BindListBox(ref Call_Status, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + pid + " ORDER BY Call_Status");
                FunctionClassObj.BindDropDown(ref Last_Disposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + pid + " ORDER BY Call_Status");
                // Adds an extra choice whose text and value are both the literal NULL, placed at
                // index 1, just after the list's first item.
                Last_Disposition.Items.Insert(1, "NULL");
                Last_Disposition.Items[1].Value = "NULL";

                FunctionClassObj.BindDropDown(ref this.Report_Name, Sqlcmd);

                // Admins and users who are not team leaders get every agent of the process plus
                // the agents stored with Pid 0.
                if (Convert.ToString(Session["UserName"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
                    FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 OR Pid = " + pid + " ORDER BY Agent_Name");
                else
                {
                    FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 OR Pid = " + pid + " AND Team_Leader_Id='" + FunctionClassObj.StringToInt(Convert.ToString(Session["UserID"])) + "' ORDER BY Agent_Name");
                }
                // The first 38 items are fixed fields. Everything from index 38 on was added for
                // the previous process, so it is removed before the new fields are appended. For
                // example, 50 items lose 12.
                while (rdoReportFields.Items.Count > 38)
                {
                    rdoReportFields.Items.Remove(rdoReportFields.Items[38]);
                }
                // Only user id "1" sees every field. Other users see only fields flagged
                // Show_In_CallLog = 1. I-Frame and Label controls are always left out.
                if (Convert.ToString(Session["UserID"]) == "1")
                {
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND Control_Type != 'I-Frame' AND Control_Type != 'Label'");
                    dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Control_Type != 'I-Frame' AND Control_Type != 'Label'");
                }
                else
                {
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND Control_Type != 'I-Frame' AND Control_Type != 'Label' AND Show_In_CallLog=1");
                    dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Control_Type != 'I-Frame' AND Control_Type != 'Label' AND Show_In_CallLog=1");
                }


                // Each item's value is a SQL column expression. Date Time fields are wrapped in
                // CONVERT with style 13 so they come back as text, and other fields become a
                // bracketed column name such as [Field_Name].
                for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                {
                    if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        l = new ListItem(dtProcessMaster.Rows[i]["Field_Description"].ToString(), " CONVERT(Varchar,[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],13)");
                    }
                    else
                    {
                        l = new ListItem(dtProcessMaster.Rows[i]["Field_Description"].ToString(), "[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]");
                    }
                    rdoReportFields.Items.Add(l);
                }
                // Log fields are appended after the master fields and formatted the same way, so
                // their order in the list follows the two queries.
                for (int i = 0; i < dtProcessLog.Rows.Count; i++)
                {
                    if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        l = new ListItem(dtProcessLog.Rows[i]["Field_Description"].ToString(), " CONVERT(Varchar,[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],13) ");
                    }
                    else
                    {
                        l = new ListItem(dtProcessLog.Rows[i]["Field_Description"].ToString(), "[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]");
                    }
                    rdoReportFields.Items.Add(l);
                }
                // Records the bound process so the check above can skip rebinding when it is
                // chosen again.
                Session["SelectedProcess"] = Process_Name.SelectedValue;
            }
        }
    }


    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Collects the selected campaign ids into an unclosed IN clause. For example, selecting 3
        // and 7 gives " AND C1.Campaign_Id IN(3,7", and the query below adds the closing
        // parenthesis.
        string campaign = string.Empty;
        int pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
        foreach (ListItem li in Campaign_Name.Items)
        {
            if (li.Selected && li.Value != "--Select--")
            {
                if (string.IsNullOrEmpty(campaign))
                    campaign = " AND C1.Campaign_Id IN(" + FunctionClassObj.StringToInt(li.Value);
                else
                    campaign = campaign + ',' + FunctionClassObj.StringToInt(li.Value);
            }
        }
        // With no campaign chosen, an admin with a process selected gets all of that process's
        // files. Otherwise the WHERE 1=2 query binds an empty list that has the same columns.
        if (!string.IsNullOrEmpty(campaign))
            FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_" + pid + "_Master.File_Id,File_Name FROM File_" + pid + "_Master JOIN Campaign_" + pid + "_Mapping C1 ON C1.File_id = File_" + pid + "_Master.File_Id WHERE Mark_For_Deletion = 0 " + campaign + ") ORDER BY File_Name");
        else if (Process_Name.SelectedIndex > 0 && Convert.ToString(Session["UserName"]) == "admin")
            FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_" + pid + "_Master.File_Id,File_Name FROM File_" + pid + "_Master JOIN Campaign_" + pid + "_Mapping C1 ON C1.File_id = File_" + pid + "_Master.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
        else
            FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_" + pid + "_Master.File_Id,File_Name FROM File_" + pid + "_Master WHERE 1=2");
    }
    protected void ddlReportName_SelectedIndexChanged(object sender, EventArgs e)
    {
        int reportId = FunctionClassObj.StringToInt(Report_Name.SelectedValue);
        // Picking a saved report, or having Disable_Field_Selection at 1, locks the field and type
        // choices and loads the report's settings instead.
        if (Report_Name.SelectedIndex > 0 || Disable_Field_Selection == 1)
        {
            rdoReportFields.Enabled = rdoReportType.Enabled = false;
            // The scalar results are used as selected indexes. ISNULL makes them default to 0 for
            // Last_Call_Log and 2 for Disposed_By.
            rdoReportOption.SelectedIndex = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Last_Call_Log,0) FROM Report_Master WHERE Report_Id =" + reportId);
            rbDisposed.SelectedIndex = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Disposed_By,2) FROM Report_Master WHERE Report_Id =" + reportId);
            // The report option stays editable only when the report has no stored Report_Query
            // (NULL or empty).
            rdoReportOption.Enabled = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT CASE WHEN Report_Query IS NULL OR Report_Query = '' THEN 1 ELSE 0 END isReportQuery FROM Report_Master WHERE Report_Id =" + reportId));
        }
        else
            rdoReportFields.Enabled = rdoReportType.Enabled = true;
        if (Report_Name.SelectedIndex > 0)
        {
            lblByMasterField.Text = FunctionClassObj.ExecuteScalarString("SELECT By_Master_Fields FROM Report_Master WHERE Report_Id = " + reportId);
            // The campaign-unique flag is reset to "False" every time a report is chosen.
            lblCampaign_Unique.Text = "False";
            lblWith_Call_Recording.Text = FunctionClassObj.ExecuteScalarString("SELECT With_Call_Recording FROM Report_Master WHERE Report_Id = " + reportId);
            // A report with call recording always turns off the by-master-fields flag.
            if (lblWith_Call_Recording.Text == "True")
            {
                lblByMasterField.Text = "False";
            }
        }
        // Index 0 is the first entry of the report list. It clears both flags and resets the start
        // date to today in dd/MM/yyyy form.
        if (Report_Name.SelectedIndex == 0)
        {
            lblWith_Call_Recording.Text = lblByMasterField.Text = "False";
            Start_Time.Text = DateTime.Today.ToString("dd/MM/yyyy");
        }
    }
    /// <summary>
    /// Sets Days only when the ReportDays app setting parses to a positive number. Otherwise Days
    /// keeps its incoming value, and if reading the setting throws, for example on a missing key,
    /// Days becomes 0.
    /// </summary>
    public void GetReportDays(ref int Days)
    {
        try
        {
            if (FunctionClassObj.StringToInt(ConfigurationManager.AppSettings["ReportDays"].ToString()) > 0)
            {
                Days = FunctionClassObj.StringToInt(ConfigurationManager.AppSettings["ReportDays"].ToString());
            }

        }
        catch
        {
            Days = 0;
        }
    }
}
