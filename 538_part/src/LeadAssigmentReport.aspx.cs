/*
 * Collects report filters on an ASP.NET page and turns them into a SQL condition fragment for a
 * separate report page. On the first load it checks the user's rights for this page and fills the
 * process dropdown with open processes the user may view, plus the agent list. Choosing a process
 * then fills the campaign and disposition lists for that process. Submit builds conditions, each
 * starting with " AND ", keeps them in Session["sqlQuery"] and opens LeadAssigment.aspx in a new
 * window with the process id, so that page depends on this session value.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


public partial class LeadAssigmentReport : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The rights check runs only on the first request, and the three right labels are
            // passed by ref so the call can set them.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            FunctionClassObj.BindListBox(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master ORDER BY Agent_Name");
        }
        // This runs on every request, postbacks included, so the company name is appended to Title
        // each time the page is processed.
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rejects the placeholder and any value that is not all digits, because the id is
        // concatenated unquoted into both queries.
        if (Process_Name.SelectedValue != "--Select--" && IsNumber(Process_Name.SelectedValue))
        {
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = "+ Process_Name.SelectedValue +" ORDER BY Campaign_Name");
            FunctionClassObj.BindDropDown(ref Disposition_Name, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid=" + Process_Name.SelectedValue + " ORDER BY 1");
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string WhereClause = "";

        // A bound is added only when the date is valid and both hour and minute are digits. For
        // example, hour 09 and minute 30 give " AND Last_Call_Time >= '<converted date> 09:30'".
        if (FunctionClassObj.IsDate(From_Date.Text.Trim()) && IsNumber(ddlFromhh.SelectedValue) && IsNumber(ddlfrommm.SelectedValue))
        {
            WhereClause += " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue + "'";
        }
        if (FunctionClassObj.IsDate(To_Date.Text.Trim()) && IsNumber(ddltohh.SelectedValue) && IsNumber(ddlTomm.SelectedValue))
        {
            WhereClause = WhereClause + " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue + "'";
        }
        // An empty fragment means neither bound was valid; a single valid bound is enough to
        // continue.
        if (WhereClause == "")
        {
            DisplayMessage("From date and to date are required.");
            From_Date.Focus();
            return;
        }
        if (Disposition_Name.SelectedValue != "--Select--")
        {
            WhereClause = WhereClause + " AND Disposition = '" + Disposition_Name.SelectedValue.Replace("'", "''") + "'";
        }

        string Campaign_Id = "";
        string Campaign_Names = "";
        // Joins the selected numeric campaign ids into a comma list, so ids 4 and 7 give "4,7",
        // and collects their names in parallel.
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Text != "--Select--" && IsNumber(Campaign_Name.Items[i].Value))
            {
                if (Campaign_Id == "")
                {
                    Campaign_Id = Campaign_Name.Items[i].Value;
                    Campaign_Names = Campaign_Name.Items[i].Text;
                }
                else
                {
                    Campaign_Id = Campaign_Id + "," + Campaign_Name.Items[i].Value;
                    Campaign_Names = Campaign_Names + "," + Campaign_Name.Items[i].Text;
                }
            }
        }
        // The column is qualified by a per-process mapping table, so process 12 gives
        // Campaign_12_Mapping.Campaign_Id IN (4,7).
        if (!string.IsNullOrEmpty(Campaign_Id) && IsNumber(Process_Name.SelectedValue))
        {
            WhereClause = WhereClause + " AND Campaign_" + Process_Name.SelectedValue + "_Mapping.Campaign_Id IN (" + Campaign_Id + ")";
        }

        string Agent = "";
        // Each selected agent is quoted with inner quotes doubled, so O'Neil and Ray give
        // 'O''Neil','Ray'.
        for (int i = 0; i < Agent_Name.Items.Count; i++)
        {
            if (Agent_Name.Items[i].Selected && Agent_Name.Items[i].Text != "--Select--")
            {
                if (Agent == "")
                {
                    Agent = "'" + Agent_Name.Items[i].Value.Replace("'", "''") + "'";
                }
                else
                {
                    Agent = Agent + ",'" + Agent_Name.Items[i].Value.Replace("'", "''") + "'";
                }
            }
        }
        if (!string.IsNullOrEmpty(Agent))
        {
            WhereClause = WhereClause + " AND Agent_Id IN(" + Agent + ")";
        }

        // Only the condition fragment is kept, under the key sqlQuery, for the window opened next.
        Session["sqlQuery"] = WhereClause;

        // Only the process id goes in the URL, and it is the placeholder text when no process was
        // chosen.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('LeadAssigment.aspx?ProcessId="+ Process_Name.SelectedValue + "')", true);
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Disposition and agent selections are left unchanged.
        Campaign_Name.SelectedValue = Process_Name.SelectedValue = "--Select--";
        From_Date.Text = To_Date.Text = string.Empty;
        ddlFromhh.SelectedValue = ddlfrommm.SelectedValue = ddltohh.SelectedValue = ddlTomm.SelectedValue = "00";
    }

    /// <summary>
    /// NumberStyles.None accepts digits only, so "-1", " 5", "1,2" and values beyond the range of
    /// long all fail.
    /// </summary>
    private static bool IsNumber(string value)
    {
        long number;
        return long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out number);
    }
}
