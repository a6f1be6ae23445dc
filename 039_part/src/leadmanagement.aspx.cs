/*
 * Lets a user pick a process they may view, then an active campaign under it, and then view or
 * save how many leads each agent gets. The selected values of the two dropdowns feed every query
 * on the page. Search and save both fill the grid through BindGrid. Save replaces all stored
 * counts for the chosen process and campaign with the counts typed into the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class leadmanagement : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, with the page file name, that name without
        // its extension, the session user id and the three right labels passed by ref.
        IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        if (IsPostBack == false)
        {
            // Filled only on first load so the user's choice survives postbacks; it lists active
            // processes where the user's Process_Rights row has View_Process set.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Process_Name.SelectedValue != "--Select--")
        {
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
        }
        else
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        // The first item's value is overwritten with "0", so the queries that use this list
        // receive "0" for that entry.
        sCampaign_Name.Items[0].Value = "0";
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Index 0 is the first entry and -1 means nothing is selected, so both stop the save; the
        // campaign is not checked here.
        if (Process_Name.SelectedIndex <= 0)
        {
            DisplayMessage("Please Select Process Name !!");
            return;
        }
        try
        {
            // The delete runs before the loop and the catch does not undo it, so a failure partway
            // keeps only the rows inserted so far.
            FunctionClassObj.ExecuteCommand("DELETE FROM Lead_Management WHERE PID=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Campaign_id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue));
            for (int i = 0; i < gvAgent.Rows.Count; i++)
            {
                // The agent name comes from the TextBox ToolTip and the count from its Text; IF
                // NOT EXISTS keeps the first row per agent, so rows of 5 and 3 for one agent store
                // 5.
                FunctionClassObj.ExecuteCommand("IF NOT EXISTS (SELECT 1 FROM Lead_Management WHERE Pid=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Campaign_Id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue) + " AND Agent_Name='" + ((TextBox)gvAgent.Rows[i].FindControl("No_Of_Lead")).ToolTip.Replace("'", "''") + "')" + "INSERT INTO Lead_Management (Pid,Campaign_id,Agent_Name,No_Of_Lead ) VALUES ('" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "','" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue) + "','" + ((TextBox)gvAgent.Rows[i].FindControl("No_Of_Lead")).ToolTip.Replace("'", "''") + "'," + FunctionClassObj.StringToInt(((TextBox)gvAgent.Rows[i].FindControl("No_Of_Lead")).Text) + ")");
                // One log entry is written per grid row.
                AddUserLog("Lead Assign For" + Process_Name.SelectedItem.Text);
            }
            BindGrid();
            Master.DisplayMessage("Record Saved.");
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error : " + ex.Message);
        }
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
    }
    private void BindGrid()
    {
        // Admin_Agent_Campaign is joined on agent name alone, so an agent in several campaigns
        // repeats; DISTINCT folds those rows together.
        string sSql = "SELECT DISTINCT Process_Name Process,Campaign_Name Campaign,Lead_Management.Campaign_Id,Admin_Agent_Master.Agent_Name,ISNULL(No_of_Lead,0)No_of_Lead FROM Admin_Agent_Master  JOIN Lead_Management ON Lead_Management.Agent_Name=Admin_Agent_Master.Agent_Name  JOIN Admin_Agent_Campaign ON Admin_Agent_Campaign.Agent_Name=Admin_Agent_Master.Agent_Name  JOIN Process ON Process.PId=Lead_Management.PID JOIN Campaign_Master ON Campaign_Master.Campaign_Id=Lead_Management.Campaign_Id WHERE Lead_Management.PID=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Lead_Management.Campaign_Id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue) + "";
        dtMain = FunctionClassObj.GetData(sSql);
        // With no saved counts, it falls back to the agents assigned to this campaign, each with 0
        // leads.
        if (dtMain.Rows.Count <= 0)
            sSql = "SELECT Process_Name Process,Campaign_Name Campaign,Admin_Agent_Master.Agent_Name,0 No_of_Lead FROM Admin_Agent_Master  JOIN Admin_Agent_Campaign ON Admin_Agent_Campaign.Agent_Name=Admin_Agent_Master.Agent_Name JOIN Process ON Process.PId=Admin_Agent_Master.PID JOIN Campaign_Master ON Campaign_Master.Campaign_Id=Admin_Agent_Campaign.Campaign_Id WHERE Admin_Agent_Master.PID=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Admin_Agent_Campaign.Campaign_Id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue) + "";
        // This runs either way; when saved rows exist, sSql is unchanged and the same query runs a
        // second time.
        dtMain = FunctionClassObj.GetData(sSql);
        gvAgent.DataSource = dtMain;
        gvAgent.DataBind();
        if (dtMain.Rows.Count <= 0)
        {
            // Reached only when both queries return no rows.
            Master.DisplayError("No Record Found for this Campaign.");
        }
    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Rebinds the grid for the current process and campaign.
        BindGrid();
    }
}
