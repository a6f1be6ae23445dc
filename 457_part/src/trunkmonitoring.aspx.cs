/*
 * Collects trunk-monitoring filters and opens a popup window on TrunkStatus.aspx with those
 * filters in its query string. On first load it checks the user's rights for this page, fills the
 * trunk-group dropdown and the process list from the database, then resets the form. Choosing
 * processes refills the campaign list. Submitting stores the chosen campaign ids as a
 * comma-separated string in Session["CampaignId"] and builds the popup URL from the remaining
 * fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
public class TrunkMonitoring : MyDataPage
{
    protected ScriptManagerProxy ScriptManagerProxy1;
    protected Label Label1;
    protected Label Label3;
    protected ListBox Process_Name;
    protected ListBox Campaign_Name;
    protected TextBox PRI_No_From;
    protected TextBox PRI_No_To;
    protected TextBox Extention_No_From;
    protected TextBox Extention_No_To;
    protected TextBox DID_No;
    protected TextBox Caller_Id;
    protected DropDownList Trunk_Group;
    protected RadioButtonList Call_Status;
    protected Label lblMessage;
    protected Button btnSubmit;
    protected Button btnCancel;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel1;
    protected Label Label2;

    /// <summary>
    /// Description: Page Load Event
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {               
        // Clears the previous postback's message on every request, so a message shows only for the
        // request that set it.
        lblMessage.Text = "";
        if (!IsPostBack)
        {
            // Passes the page's file name with and without extension plus the user id; the three
            // rights labels go by ref so the call can set them.
            IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath)
                , System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath)
                , Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);               
            
            // The same column is selected twice, so each item's value and text are both the trunk
            // group name; empty group names are left out.
            FunctionClassObj.BindDropDown(ref Trunk_Group, @"SELECT DISTINCT Trunk_G,Trunk_G FROM Trunk_Status where Trunk_G<>'' ORDER BY 1");

            // Lists only processes the current user may view that are neither back-end nor closed.
            FunctionClassObj.BindListBox(ref Process_Name
                , "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = " +
                  "Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()) + "' " +
                  "AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");          

            // Runs after both binds because ResetAll sets Process_Name.SelectedIndex to 0.
            ResetAll();
        }
        // Sits outside the IsPostBack check, so the company name is appended to the title on every
        // request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString(@"SELECT TOP 1 Company_Name FROM Company_Setup");   
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starting from "0" keeps the IN list valid when nothing is picked: picks 3 and 7 give
        // "0,3,7", and no pick gives "0".
        string Process_Id = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--")
            {
                Process_Id = Process_Id + "," + Process_Name.Items[i].Value;
            }
        }
        // Compared exactly with "admin" here, while btnSubmit_Click lowercases the name first.
        if (Convert.ToString(Session["UserName"]) == "admin")
        {
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master " +
                "WHERE Status ='True' AND Process_Id IN (" + Process_Id + ") ORDER BY Campaign_Name");
        }
        else
        {
            // Non-admin users get only active campaigns with View_Campaign rights in
            // CAMPAIGN_RIGHTS for the chosen processes.
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master " +
                        "JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  " +
                        "WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "" +
                        "AND View_Campaign=1 AND Process_Id IN (" + Process_Id + ") ORDER BY Campaign_Name");
        }
        // Sets the first item of the rebound campaign list as selected.
        Campaign_Name.SelectedIndex = 0;
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Cleared first so campaign ids from an earlier submit do not carry over.
        Session["CampaignId"] = null;
        string Process_Ids = "";
        // The first selected id is stored alone and later ones are appended after a comma, so the
        // list never starts with a comma; the placeholder item is skipped.
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Text != "--Select--")
            {
                if (Session["CampaignId"] == null)
                {
                    Session["CampaignId"] = Campaign_Name.Items[i].Value;
                }
                else
                {
                    Session["CampaignId"] = Session["CampaignId"] + "," + Campaign_Name.Items[i].Value;
                }
            }
        }


        // With no campaign picked, an admin gets every listed campaign except the placeholder.
        if (Session["CampaignId"] == null && Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            for (int i = 0; i < Campaign_Name.Items.Count; i++)
            {
                if (Campaign_Name.Items[i].Text != "--Select--")
                {
                    if (Session["CampaignId"] == null)
                    {
                        Session["CampaignId"] = Campaign_Name.Items[i].Value;
                    }
                    else
                    {
                        Session["CampaignId"] = Session["CampaignId"] + "," + Campaign_Name.Items[i].Value;
                    }
                }
            }
        }
        else if (Session["CampaignId"] == null && Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            // Joins the selected process ids with commas, leaving out the placeholder.
            for (int i = 0; i < Process_Name.Items.Count; i++)
            {
                if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--")
                {
                    if (Process_Ids != "")
                    {
                        Process_Ids = Process_Ids + ",";
                    }
                    Process_Ids = Process_Ids + Process_Name.Items[i].Value;
                }
            }

            // Keeps those ids from Session["UserCampaignId"] that belong to the selected
            // processes, using 0 when none is selected. If no rows match, string.Join returns an
            // empty string, so the session value becomes "" rather than null.
            Session["CampaignId"] = string.Join(",", FunctionClassObj.GetData(@"SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_id IN ("+ (Process_Ids == "" ? "0" : Process_Ids) +")")
                .AsEnumerable()
                .Select(row => row["Campaign_Id"].ToString()));
        }



        string querystring ="";

        // Status always comes first, so every later parameter can start with "&". Each value goes
        // through Uri.EscapeDataString, and single quotes are removed from the four number fields
        // first.
        querystring = querystring + "Status=" + Uri.EscapeDataString(Call_Status.SelectedValue);
        if (PRI_No_From.Text != "")
        {
            querystring = querystring + "&PRINo=" + Uri.EscapeDataString(PRI_No_From.Text.Replace("'", ""));
        }
        if (PRI_No_To.Text != "")
        {
            querystring = querystring + "&PRINoTo=" + Uri.EscapeDataString(PRI_No_To.Text.Replace("'", ""));
        }
        if (Extention_No_From.Text != "")
        {
            querystring = querystring + "&ExtentionNo=" + Uri.EscapeDataString(Extention_No_From.Text.Replace("'", ""));
        }
        if (Extention_No_To.Text != "")
        {
            querystring = querystring + "&ExtentionNoTo=" + Uri.EscapeDataString(Extention_No_To.Text.Replace("'", ""));
        }
        // An index above 0 skips the first dropdown item; any "--Select--" text is also stripped
        // from the value.
        if (Trunk_Group.SelectedIndex > 0)
        {
            querystring = querystring + "&TrunkGroup=" + Uri.EscapeDataString(Trunk_Group.SelectedValue.Replace("--Select--",""));
        }
        if (DID_No.Text != "")
        {
            querystring = querystring + "&DIDNo=" + Uri.EscapeDataString(DID_No.Text);
        }
        if (Caller_Id.Text != "")
        {
            querystring = querystring + "&CallerID=" + Uri.EscapeDataString(Caller_Id.Text);
        }

        // Registered under the key "Script10", the script runs when the response arrives. Because
        // the window is named TrunkStatus, repeated submits open in that same named window.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), 
            "Script10", "window.open('TrunkStatus.aspx?" + querystring + "','TrunkStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ResetAll();
    }
    /// <summary>
    /// Description: This procedure sets default values to form controls  
    /// </summary>
    public void ResetAll()
    {
        Campaign_Name.Items.Clear();
        Campaign_Name.SelectedIndex = Process_Name.SelectedIndex = 0;

        // Clears only the four number ranges. The trunk group, call status, DID number and caller
        // id keep their values.
        PRI_No_From.Text = PRI_No_To.Text = Extention_No_From.Text = Extention_No_To.Text =
            string.Empty;
    }
}
