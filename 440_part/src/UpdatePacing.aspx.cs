/*
 * Lets a user view and change a campaign's pacing value. On first load it calls
 * IsAuthenticatedUser with the page name, the session user id and the three right labels, then
 * fills the campaign list: all campaigns for the user named admin, otherwise only the ids held in
 * the session. Choosing a campaign loads its stored pacing, and submitting writes a positive
 * pacing back to Campaign_Master and logs the change.
 */
using System;
using System.Linq;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

public partial class Admin_UpdatePacing : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so a result message does not carry over to the next postback.
        lblmsg.Text = "";
        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            if (Convert.ToString(Session["UserName"]) == "admin")
            {
                FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master ORDER BY 2");
            }
            else
            {
                // Keeps only digits and commas from the session's id list before it is placed in
                // the IN clause, so "3, 7, 9" becomes "3,7,9".
                string campaignIds = Regex.Replace(Convert.ToString(Session["UserCampaignId"]), "[^0-9,]", "");
                FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Campaign_Id IN (" + campaignIds + ") ORDER BY 2");
            }
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // The update needs a pacing above zero and an item other than the first in the campaign
        // list.
        if (FunctionClassObj.StringToDecimal(Pacing.Text) > 0 && Campaign_Name.SelectedIndex > 0)
        {
            FunctionClassObj.ExecuteCommand("Update Campaign_Master Set Pacing=" + FunctionClassObj.StringToDecimal(Pacing.Text) + " WHERE Campaign_Id=" + FunctionClassObj.StringToInt(Campaign_Name.SelectedValue));
            lblmsg.Text = "Pacing update for campaign :" + Campaign_Name.SelectedItem.Text;
            AddUserLog("Pacing(" + Pacing.Text + ") update for campaign :" + Campaign_Name.SelectedValue);
        }
        else
        {
            lblmsg.Text = "either pacing(>0) or Campaign not provide.";
        }
    }

    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Overwrites whatever is in the pacing box with the value stored for the newly selected
        // campaign.
        Pacing.Text = FunctionClassObj.ExecuteScalarString("SELECT PACing from campaign_master where campaign_id=" + FunctionClassObj.StringToInt(Campaign_Name.SelectedValue));
    }
}
