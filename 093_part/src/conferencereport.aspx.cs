/*
 * Builds a conference-call report request from a web form and passes it to a preview page through
 * session state. On first load it fills the process and agent drop-downs according to the
 * signed-in user's rights, and choosing a process refills the campaign list box. On submit the
 * selections become an argument list for a CR_Conference_Call procedure call, stored in
 * Session["searchQuery"] with a report heading, and a client script opens either the Excel or the
 * text preview page. ToIdList reparses comma-separated ids as numbers before they are placed into
 * query text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Linq;

public partial class CampaignReport : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Passes the page's file name with and without extension, the user id, and the add,
            // edit and delete right labels by reference.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"])+ "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            // Only a user named admin, in any letter case here, gets every agent; others get
            // agents whose Team_Leader_Id equals their own user id.
            if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
                FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Team_Leader_Id='" + FunctionClassObj.StringToInt(Convert.ToString(Session["UserID"])) + "' ORDER BY Agent_Name");
            else
                FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master ORDER BY Agent_Name");
        }
        // Runs on every request, postbacks included, appending the first Company_Name row to the
        // page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Process_Name.SelectedValue != "--Select--")
        {
            // This check is case-sensitive, unlike the admin checks in Page_Load and
            // btnSubmit_Click.
            if (Convert.ToString(Session["UserName"]) == "admin")
            {
                // ToIdList turns a value such as "3, 7" into "3,7" before it is placed inside IN
                // (...).
                FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + ToIdList(Process_Name.SelectedValue) + ") ORDER BY Campaign_Name");
            }
            else
            {
                FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + ToIdList(Process_Name.SelectedValue) + ") ORDER BY Campaign_Name");
            }
        }
    }

    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        string strcampaignid = "0";
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected)
            {
                if (Campaign_Name.Items[i].Text != "--Select--")
                {
                    if (strcampaignid == "0")
                    {
                        strcampaignid = Campaign_Name.Items[i].Value;
                    }
                    else
                    {
                        strcampaignid = strcampaignid + "," + Campaign_Name.Items[i].Value;
                    }
                }
            }
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // If the process drop-down still holds "--Select--", long.Parse in ToIdList throws a
        // FormatException here.
        string processId = ToIdList(Process_Name.SelectedValue);
        // The process id list is the procedure's first argument; the rest are appended in a fixed
        // order below.
        string queryparams = "exec[CR_Conference_Call] " + processId;
        string strcampaignid = "";
        string strcampaignname = "";
        // Joins the values of all selected campaigns, skipping the placeholder; selecting ids 4
        // and 9 gives "4,9".
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected)
            {
                if (Campaign_Name.Items[i].Text != "--Select--")
                {
                    if (strcampaignid == "")
                    {
                        strcampaignid = Campaign_Name.Items[i].Value;
                        strcampaignname = Campaign_Name.Items[i].Text;
                    }
                    else
                    {
                        strcampaignid = strcampaignid + "," + Campaign_Name.Items[i].Value;
                        strcampaignname = strcampaignname + "," + Campaign_Name.Items[i].Text;
                    }
                }
            }
        }
        // With no campaign picked, a non-admin falls back to the ids in Session["UserCampaignId"]
        // that belong to the process, and admin falls back to every campaign of the process.
        if (Convert.ToString(Session["UserName"]).ToLower() != "admin" && strcampaignid == "")
        {
            var queryCampaign = from row in FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_id IN (" + processId + ")").AsEnumerable() select row;
            // A process with no matching campaigns leaves the id list empty.
            strcampaignid = string.Join(",", queryCampaign.Select(row => row["Campaign_Id"].ToString()));
        }
        else if (strcampaignid == "")
        {
            var queryCampaign = from row in FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Process_id IN (" + processId + ")").AsEnumerable() select row;
            strcampaignid = string.Join(",", queryCampaign.Select(row => row["Campaign_Id"].ToString()));
        }
        // Adds the ids as one quoted string argument, e.g. exec[CR_Conference_Call] 5,'4,9'; an
        // empty list is sent as ''.
        if (strcampaignid != "")
        {
            queryparams = queryparams + ",'" + ToIdList(strcampaignid) + "'";
        }
        else
        {
            queryparams = queryparams + ",''";
        }
        // A valid date is converted by ConvertMdy and joined with the hour and minute lists, e.g.
        // " 09:30"; an empty or invalid date sends NULL.
        if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
        {
            queryparams = queryparams + ",'" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue.Replace("'", "''") + ":" + ddlfrommm.SelectedValue.Replace("'", "''") + "'";
        }
        else
        {
            queryparams = queryparams + ",NULL";
        }
        if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
        {
            queryparams = queryparams + ",'" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue.Replace("'", "''") + ":" + ddlTomm.SelectedValue.Replace("'", "''") + "'";
        }
        else
        {
            queryparams = queryparams + ",NULL";
        }
        // Index 0 is taken as no agent chosen.
        if (Agent_Name.SelectedIndex > 0)
        {
            queryparams = queryparams + ",'" + Agent_Name.SelectedValue.Replace("'", "''") + "'";
        }
        else
        {
            queryparams = queryparams + ",NULL";
        }
        // Quotes are doubled so the text stays inside one SQL string literal.
        if (Extention_No.Text != "")
        {
            queryparams = queryparams + ",'" + Extention_No.Text.Replace("'", "''") + "'";
        }
        else
        {
            queryparams = queryparams + ",NULL";
        }

        if (conf_no.Text != "")
        {
            queryparams = queryparams + ",'" + conf_no.Text.Replace("'", "''") + "'";
        }
        else
        {
            queryparams = queryparams + ",NULL";
        }


        // Final argument order is process, campaigns, from time, to time, agent, extension and
        // conference number.
        Session["searchQuery"] = queryparams;
        Session["reportHeading"] = "ConferenceReport";
        // Index 1 opens the Excel preview; any other index opens the text preview with the process
        // id in its query string.
        if (ReportTo.SelectedIndex == 1)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReportExcel.aspx?recordPerPageQ=0&contentTypeQ=Excel')", true);
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewConfReport.aspx?PID=" + processId + "&recordPerPageQ=0&contentTypeQ=text')", true);
        }
        AddUserLog("Conference Report;Process:" + Process_Name.SelectedItem.Text + ":Submitted");
    }

    /// <summary>
    /// Splits on commas, trims and reformats each part as a long; an empty or non-numeric part
    /// throws a FormatException.
    /// </summary>
    private static string ToIdList(string values)
    {
        return string.Join(",", values.Split(',').Select(v => long.Parse(v.Trim()).ToString()));
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Agent, extension and conference number fields are left unchanged by the reset.
        Campaign_Name.SelectedValue = Process_Name.SelectedValue = "--Select--";
        From_Date.Text = To_Date.Text = string.Empty;
        ddlFromhh.SelectedValue = ddlfrommm.SelectedValue = ddltohh.SelectedValue = ddlTomm.SelectedValue = "00";
    }
}
