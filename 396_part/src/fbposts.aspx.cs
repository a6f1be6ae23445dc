/*
 * Checks the user's rights on every request, then lets them pick a process and then a campaign,
 * and points an embedded frame at a page built from that campaign's agent URL. The process list is
 * filled once on the first load. Choosing a process refills the campaign list, and choosing a
 * campaign sets the frame's src, so the selections must be made in that order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

public class Admin_fbposts : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected DropDownList ddlProcess;
    protected DropDownList ddlCampaign;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Iframefbposts;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Passes the page's file name with and without extension plus the session user id; the
        // three right labels go by ref so the base check can set them.
        base.IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath),
          Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

        if (!IsPostBack)
        {
            // Lists only processes where this user has View_Report rights and whose setup is not
            // closed.
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT DISTINCT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id JOIN Omni_Setup ON Process.PID=Omni_Setup.PID WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
        }
    }

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Convert.ToInt64 throws if the selected value is empty or not numeric.
        long processId = Convert.ToInt64(ddlProcess.SelectedValue);
        // The user named "admin" gets every campaign of the process that has a setup row; anyone
        // else only gets campaigns granted in CAMPAIGN_RIGHTS with View_Campaign=1.
        if (Convert.ToString(Session["UserName"]) == "admin")
            FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master JOIN Omni_Setup ON Omni_Setup.CID=Campaign_Master.Campaign_ID  WHERE Process_Id = " + processId + " ORDER BY Campaign_Name");
        else
            FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id JOIN Omni_Setup ON Omni_Setup.CID=Campaign_Master.Campaign_ID WHERE Process_Id = " + processId + "  AND USER_ID=" + Session["UserId"] + " AND View_Campaign=1 ORDER BY Campaign_Name");
    }

    protected void ddlCampaign_SelectedIndexChanged(object sender, EventArgs e)
    {
        long campaignId = Convert.ToInt64(ddlCampaign.SelectedValue);
        string ProcessUrl = FunctionClassObj.ExecuteScalarString("select Agent_Url from OMNI_Setup WHERE CID=" + campaignId);
        if (ProcessUrl != "")
        {
            // Every "agent.js" in the URL is replaced, e.g. ".../agent.js" with user 42 becomes
            // ".../fbposts.aspx?UserId=42".
            ProcessUrl = ProcessUrl.Replace("agent.js", "fbposts.aspx?UserId=" + Session["UserId"]);
            this.Iframefbposts.Attributes.Add("src", ProcessUrl);
        }
        else
        {
            // An empty src clears any page left from an earlier campaign.
            this.Iframefbposts.Attributes.Add("src", "");
        }
    }


}
