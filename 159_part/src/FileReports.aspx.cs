/*
 * Lets a signed-in user choose a process, campaigns, files, a date range, a file status and a
 * report type, then opens a report window filtered by those choices. Page_Load checks the user's
 * rights and, on first load, fills the process list. Choosing a process fills the campaign list,
 * and choosing campaigns fills the file list, so the lists depend on one another in that order.
 * The search click turns the selections into a string of " AND ..." conditions, stores it in
 * session, and opens either PreviewReport.aspx or Report.aspx.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class Admin_FileReports : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// The selected value is placed directly before the quoted From_Date value, so it acts as the
    /// comparison operator for Inserted_On; DdlToDate plays the same part for To_Date.
    /// </summary>
    protected DropDownList ddlFromDate;
    protected TextBox From_Date;
    protected DropDownList DdlToDate;
    protected TextBox To_Date;
    /// <summary>
    /// An index above 2 sends the search to the preview page; otherwise the selected value is
    /// passed to Report.aspx as ReportName.
    /// </summary>
    protected RadioButtonList ReportType;
    protected DropDownList Process_Name;
    protected CompareValidator CompareValidator1;
    protected ListBox sCampaign_Name;
    protected ListBox File_Name;
    /// <summary>
    /// Index 1 keeps only active files, index 2 only inactive ones, and any other index adds no
    /// status condition.
    /// </summary>
    protected RadioButtonList File_Status;
    protected ImageButton imgBtnSearch;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender Calendarextender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    /// <summary>
    /// Get profile properties
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)base.Context.Profile; }
    }

    /// <summary>
    /// Get application instance
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)base.Context.ApplicationInstance; }
    }

    //Check User Authentication
    /// <summary>
    /// Called when page loads. Verifies authenticity of user and binds the
    /// process list on first load
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Passes the page's file name, that name without its extension and the session user
            // id, and fills the add, edit and delete right labels by reference.
            base.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), System.Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            if (!Page.IsPostBack)
            {
                // Runs only on first load so that postbacks keep the user's selection, and lists
                // only open processes (IsClosed = 0) the user has rights to, sorted by name.
                FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '"+Convert.ToString(Session["UserID"])+"' AND IsClosed = 0 Order By Process.Process_Name");
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Called on the Click event of submit image button. Builds the search condition from
    /// the selected filters and opens the report window
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Every clause starts with " AND ", so the whole string can be appended after an existing
        // WHERE; for example, a from-date operator of ">=" gives " AND Inserted_On >='<date>'".
        string search = "";
        //FROM DATE
        if (From_Date.Text != "")
        {
            // The entered date is converted by DateToMDY, and any single quotes are doubled before
            // it is wrapped in quotes.
            search += " AND Inserted_On " + ddlFromDate.SelectedValue+"'" + Convert.ToString(FunctionClassObj.DateToMDY(From_Date.Text.Trim())).Replace("'", "''") + "'";
        }
        //TO DATE
        if (To_Date.Text != "")
        {
            search += " AND Inserted_On " + DdlToDate.SelectedValue + "'" + Convert.ToString(FunctionClassObj.DateToMDY(To_Date.Text.Trim())).Replace("'", "''") + "'";
        }
        string campaignId = "";
        // Joins the selected campaign values into a comma list, skipping the "--Select--"
        // placeholder; selecting items 3 and 7 gives "3,7".
        for (int iLoop = 0; iLoop < sCampaign_Name.Items.Count; iLoop++)
        {
            if (sCampaign_Name.Items[iLoop].Selected == true && sCampaign_Name.Items[iLoop].Value != "--Select--")
            {
                if (campaignId == "")
                {
                    campaignId = sCampaign_Name.Items[iLoop].Value;
                }
                else
                {
                    campaignId = campaignId + "," + sCampaign_Name.Items[iLoop].Value;
                }
            }
        }
        if (campaignId != "")
        {
            search += " AND Campaign_Master.Campaign_Id IN (" + campaignId + ")";
        }
        else if (Convert.ToString(Session["UserName"]).ToLower() != "admin" && campaignId == "")
        {
            // When a user other than "admin" picks no campaign, the report is limited to the
            // campaigns in the session's UserCampaignId that also belong to the chosen process.
            var query = FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_id IN ("+ Process_Name.SelectedValue +")").AsEnumerable();
            var queue = string.Join(",", query.Select(row => row["Campaign_Id"].ToString()).ToArray());
            // If no campaign matches, "IN (NULL)" matches no rows, so the report comes back empty
            // instead of unfiltered.
            search += " AND Campaign_Master.Campaign_Id IN (" + (queue == "" ? "NULL" : queue) + ")";
        }
        string Filename = "";
        for (int iLoop = 0; iLoop < File_Name.Items.Count; iLoop++)
        {
            if (File_Name.Items[iLoop].Selected == true && File_Name.Items[iLoop].Value != "--Select--")
            {
                if (Filename == "")
                {
                    Filename = File_Name.Items[iLoop].Value;
                }
                else
                {
                    Filename = Filename + "," + File_Name.Items[iLoop].Value;
                }
            }
        }
        if (Filename != "")
        {
            // The table name is built from the process id, so process 5 gives
            // File_5_Master.File_Id.
            search += " AND File_" + Process_Name.SelectedValue + "_Master.File_Id IN (" + Filename + ")";
        }
        if (File_Status.SelectedIndex == 1)
        {
            search += " AND File_" + Process_Name.SelectedValue + "_Master.IsActive = 1";
        }
        if (File_Status.SelectedIndex == 2)
        {
            search += " AND File_" + Process_Name.SelectedValue + "_Master.IsActive = 0";
        }
        // FileCondition is stored on both paths below, before the report window is opened.
        Session["FileCondition"] = search;
        // Indexes 3 and up pass their values to the preview page through session; lower indexes
        // pass the process, the raw date text and the report name in the query string.
        if (ReportType.SelectedIndex > 2)
        {
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            Session["searchQuery"] = search;
            Session["pid"] = Process_Name.SelectedValue;
            Session["reportHeading"] = ReportType.SelectedValue;
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "window.open('Report.aspx?ProcessId=" + Process_Name.SelectedValue + "&FromDate=" + From_Date.Text.Trim() + "&ToDate=" + To_Date.Text.Trim()+"&FileReports=FileReport&ReportName=" + ReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Refills the campaign list for the chosen process, and leaves it unchanged when the
    /// placeholder is chosen. The user name is compared to "admin" exactly here, without lowering
    /// its case. Users other than admin see only active campaigns they hold View_Campaign rights
    /// for.
    /// </summary>
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Process_Name.SelectedValue != "--Select--")
        {
            if (Convert.ToString(Session["UserName"]) == "admin")
            {
                FunctionClassObj.BindListBox(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name");
            }
            else
            {
                FunctionClassObj.BindListBox(ref sCampaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name");
            }
        }
    }

    /// <summary>
    /// Refills the file list with the distinct files mapped to the selected campaigns that are not
    /// marked for deletion; if no campaign is selected, the file list is left as it was.
    /// </summary>
    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        string Campaign_Ids = "";
        for (int i = 0; i < sCampaign_Name.Items.Count; i++)
        {
            if (sCampaign_Name.Items[i].Selected == true && sCampaign_Name.Items[i].Value != "--Select--")
            {
                if (Campaign_Ids == "")
                {
                    Campaign_Ids = sCampaign_Name.Items[i].Value;
                }
                else
                {
                    Campaign_Ids = Campaign_Ids + "," + sCampaign_Name.Items[i].Value;
                }
            }
        }
        if (Campaign_Ids != "")
        {
            Campaign_Ids = "IN (" + Campaign_Ids + ")";
            // Both tables are chosen by process id, File_<pid>_Master and Campaign_<pid>_Mapping,
            // so a process must be selected first.
            FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_" + Process_Name.SelectedValue + "_Master.File_Id,File_Name FROM File_" + Process_Name.SelectedValue + "_Master JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping C1 ON C1.File_id = File_" + Process_Name.SelectedValue + "_Master.File_Id WHERE Mark_For_Deletion = 0 AND Campaign_Id " + Campaign_Ids + " ORDER BY File_Name");
        }
    }
}
