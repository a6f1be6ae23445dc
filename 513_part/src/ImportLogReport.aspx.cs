/*
 * Drives an import log report filter page. The first request checks page rights and fills the
 * process, branch and user lists. Picking a process loads its campaigns, and picking a campaign
 * loads file names from that process's own tables, so selections cascade process, then campaign,
 * then file. Submit builds a SQL select from the chosen filters, stores it with a heading in
 * session, and opens PreviewReport.aspx in a new window to show it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;

public partial class ImportLogReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
    }
    new protected ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(Context.ApplicationInstance)); }
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal, for example O'Brien
    /// becomes O''Brien; null is returned unchanged.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns the text as given when it parses as a long, otherwise "0"; for example "12" stays
    /// "12" and "--Select--" becomes "0".
    /// </summary>
    private static string SqlNumber(string value)
    {
        long number;
        return long.TryParse(value, out number) ? value : "0";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Lists are bound only on the first request, so postbacks keep the user's selections.
        if (!IsPostBack)
        {
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),System.Convert.ToString(Session["UserId"]),ref lblAddRight,ref lblEditRight,ref lblDelRight);
            // Only processes the session user has View_Process rights on are offered.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 "+BranchCondition()+" ORDER BY Branch_Name");
            FunctionClassObj.BindDropDown(ref User_Name , "SELECT User_Id,User_Name FROM User_Master ORDER BY User_Name");
        }

        // Runs on every request, postbacks included, appending the first Company_Name row to the
        // title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Nothing is rebound while the placeholder item is selected, so the campaign list keeps
        // its old items.
        if (Process_Name.SelectedValue != "--Select--")
        {
            // The user named admin sees every active campaign of the process; others see only
            // campaigns they hold View_Campaign rights on.
            if(Convert.ToString(Session["UserName"])=="admin")           
                FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + SqlNumber(Process_Name.SelectedValue) + ") ORDER BY Campaign_Name");
            else
                FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID="+Session["UserId"].ToString()+ "AND View_Campaign=1 AND Process_Id IN (" + SqlNumber(Process_Name.SelectedValue) + ") ORDER BY Campaign_Name");
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Row_Number numbers rows by Log_Date, and Convert style 13 formats the date as day, month
        // name, year and time.
        string searchQuery = "SELECT Row_Number() OVER (ORDER BY Log_Date) SrNo,Convert(Varchar,Log_Date,13) Import_Date,File_Name,User_Name,Branch_Name,Campaign_Name,Record_Updated,Duplicate_Record " +
                             "FROM Import_Log,User_Master,Campaign_Master,Branch_Master WHERE Import_Log.User_Id =  User_Master.User_Id AND Import_Log.Campaign_Id = Campaign_Master.Campaign_Id " +
                             "AND Import_Log.Branch_Id = Branch_Master.Branch_Id ";

        // A bound is added only when the text is a date; the hour and minute lists are appended,
        // for example the converted date then " 09:30".
        if (FunctionClassObj.IsDate(FromDate.Text.Trim()))
        {
            searchQuery += " AND Log_Date >= '" + SqlText(Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim()))) + " " + SqlText(Fromhh.SelectedValue) + ":" + SqlText(Frommm.SelectedValue) + "'";
        }
        if (FunctionClassObj.IsDate(ToDate.Text.Trim()))
        {
            searchQuery += " AND Log_Date <= '" + SqlText(Convert.ToString(FunctionClassObj.ConvertMdy(ToDate.Text.Trim()))) + " " + SqlText(Tohh.SelectedValue) + ":" + SqlText(Tomm.SelectedValue) + "'";
        }
        if (Branch_Name.SelectedValue != "--Select--")
        {
            searchQuery += "AND Import_Log.Branch_Id = '" + SqlText(Branch_Name.SelectedValue) + "'";
        }
        if (User_Name.SelectedValue != "--Select--")
        {
            searchQuery += "AND Import_Log.User_Id = '" + SqlText(User_Name.SelectedValue) + "'";
        }
        if (Campaign_Name.SelectedValue != "--Select--")
        {
            searchQuery += "AND Import_Log.Campaign_Id = '" + SqlText(Campaign_Name.SelectedValue) + "'";
        }
        // A user other than admin with no campaign chosen is limited to the session's campaign ids
        // within the chosen process; ids 3 and 7 give "IN (3,7)", and no match gives "IN (NULL)",
        // which matches no rows.
        if (Campaign_Name.SelectedIndex <= 0 && Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            var campaign = FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_id IN (" + SqlNumber(Process_Name.SelectedValue) + ")").AsEnumerable();
            var values = campaign.Select(row => row["Campaign_Id"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);

            searchQuery += " AND Import_Log.Campaign_Id IN (" + values + ")";
        }
        if (File_Name.SelectedValue != "--Select--")
        {
            searchQuery += "AND File_Name = '" + SqlText(File_Name.SelectedValue) + "'";
        }

        searchQuery += BranchCondition("Import_Log");
        // PreviewReport.aspx gets the query, process and heading through these session entries, so
        // they are set before the window is opened.
        Session["Process_Name"] = Process_Name.SelectedItem.Text;
        Session["pid"] = Process_Name.SelectedValue;
        Session["searchQuery"] = searchQuery;
        Session["reportHeading"] = "Import Log Details";
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
    }
    
        
    protected void btnReset_Click(object sender, EventArgs e)
    {
        
    }
    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Campaign_Name.SelectedValue != "--Select--")
        {
            // Table names are built from the process id, for example process 4 reads File_4_Master
            // joined to Campaign_4_Mapping. SqlNumber lets only a number, or "0", into those
            // names. DISTINCT drops repeats when a file has several mappings, and files marked for
            // deletion are left out.
            FunctionClassObj.BindDropDown(ref File_Name, "SELECT DISTINCT File_" + SqlNumber(Process_Name.SelectedValue) + "_Master.File_Id,File_Name FROM File_" + SqlNumber(Process_Name.SelectedValue) + "_Master JOIN Campaign_" + SqlNumber(Process_Name.SelectedValue) + "_Mapping C1 ON C1.File_id = File_" + SqlNumber(Process_Name.SelectedValue) + "_Master.File_Id WHERE Mark_For_Deletion = 0 AND Campaign_Id = " + SqlNumber(Campaign_Name.SelectedValue) + " ORDER BY File_Name");
        }
    }
}
