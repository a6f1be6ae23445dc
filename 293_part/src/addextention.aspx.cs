/*
 * Adds a range of extension numbers to Admin_Extention_Master for a chosen process and campaign.
 * Page_Load checks the user's rights and, on first load, fills the process list, and picking a
 * process refills the campaign list. Saving walks from the start number to the end number and
 * inserts each number not yet stored. It stops once the table's row count passes the cap read from
 * Company_Setup, then reports how many were added.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;

public partial class Admin_AddExtention : MyDataPage
{
    protected System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)this.Context.Profile;

    protected ASP.global_asax ApplicationInstance => (ASP.global_asax)base.Context.ApplicationInstance;

    public new Administrator_MasterPage Master => (Administrator_MasterPage)base.Master;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The rights check gets the page's file name with and without extension plus the session
        // user, and fills the add, edit and delete right labels.
        base.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        if (!base.IsPostBack)
        {
            // Bound only on first load so postbacks keep the user's choice; it lists active
            // processes the user may view.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND Process_Status = 'True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        int addedCount = 0;
        int result = 0;
        int maxExtensions = FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 isNULL(Max_Agent,'') FROM Company_Setup")));
        // A cap that parses to zero or less falls back to 10.
        maxExtensions = ((maxExtensions > 0) ? maxExtensions : 10);
        // Both bounds are re-read on every pass; if From is above To the loop never runs and "0
        // Extension Added." is shown.
        for (int extensionNo = FunctionClassObj.StringToInt(txtExtFrom.Text.Trim()); extensionNo <= FunctionClassObj.StringToInt(txtExtTo.Text.Trim()); extensionNo++)
        {
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master") <= maxExtensions)
            {
                // Numbers already in the table are skipped; only a result of 1 counts as added.
                result = FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No = " + extensionNo + ") INSERT INTO Admin_Extention_Master (Extention_No,pid,Campaign_Id,Computer_Name,Last_Call_Save_Time,SrNo,PBX_IP) Values (" + extensionNo + "," + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "," + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue) + ",'',GETDATE(),0,0)");
            }
            else
            {
                // Stops mid-range, and numbers added earlier in this run stay stored.
                Master.DisplayMessage(addedCount + " Extension Added. Total No of Extension Complete.You Can't add more Extention.");
                return;
            }
            if (result == 1)
            {
                addedCount++;
            }
        }
        Master.DisplayMessage(addedCount + " Extension Added.");
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        // After the process resets, the campaign list is rebound filtered on Process_Id -1.
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        txtExtFrom.Text = (txtExtTo.Text = "");
    }

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebound with the active campaigns of the selected process.
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
    }
}
