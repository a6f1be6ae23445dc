/*
 * Searches call-log records with recordings, filtered by process, campaign, date range and search
 * id. On first load the active processes fill the process list, and picking a process reloads the
 * campaign list for it. The search button runs BindData, which checks the required inputs and
 * calls a stored procedure with each value quoted and each date reordered. The rows found fill the
 * grid, and any error is shown as a browser alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
public partial class Admin_Search_Recording : MyDataPage, IRequiresSessionState
{
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Runs only on the first request, so a postback does not rebuild the list and lose the
            // user's choice.
            FunctionClassObj.BindDropDown(ref ddlprocess, "select pid, process_name from Process where process_status=1");
        }
    }
    protected void ddlprocess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Each process change rebuilds the campaign list from the selected process id, which is
        // turned into a number rather than quoted.
        FunctionClassObj.BindDropDown(ref ddlcampaign, "select Campaign_Id,Campaign_Name from Campaign_Master where Process_Id=" + FunctionClassObj.StringToInt(ddlprocess.SelectedValue) + "");

    }
    public void BindData()
    {
        try
        {

            string fromdate = txtfromdate.Text;
            string todate = txttodate.Text;
            // The placeholder text counts as no choice, so the procedure receives an empty string
            // for it.
            string process = ddlprocess.SelectedValue == "--Select--" ? "" : ddlprocess.SelectedValue;
            string campaign =ddlcampaign.SelectedValue == "--Select--" ? "" : ddlcampaign.SelectedValue;
            string uniqueid = txtuniqueid.Text;
            // Process and search id are required, but campaign and both dates may stay empty.
            if(string.IsNullOrEmpty(process))
            {
                ScriptManager.RegisterStartupScript(Page, GetType(), "showalert","alert('Select Process');",true);
                return;

            }
            if (string.IsNullOrEmpty(uniqueid))
            {
                ScriptManager.RegisterStartupScript(Page, GetType(), "showalert", "alert('Choose Search Id');", true);
                return;

            }
            // Each argument is wrapped in single quotes with embedded quotes doubled, so O'Neil is
            // sent as 'O''Neil'.
            String sql = " Exec get_calllogwithrec '" + EscapeSql(process) + "','" + EscapeSql(campaign) + "','" + EscapeSql(ConvertMdy(fromdate)) + "','" + EscapeSql(ConvertMdy(todate)) + "','" + EscapeSql(uniqueid) + "'";
            DataTable datavalues = FunctionClassObj.GetData(sql);
            if (datavalues.Rows.Count > 0)
            {
                
                gvrecoding.DataSource = datavalues;
                gvrecoding.DataBind();
            }
            else
            {
                gvrecoding.DataBind();
                gvrecoding.EmptyDataText = "No Data Found";
            }
        }
        catch (Exception ex)
        {
            // The exception text is encoded so quotes and line breaks cannot end the JavaScript
            // string early.
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.ToString()) + "')", true);
        }

    }
    private static string EscapeSql(string value)
    {
        // Null passes through unchanged, and only single quotes are altered.
        return value == null ? value : value.Replace("'", "''");
    }
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable temp = FunctionClassObj.GetData(sql);
        templist.DataSource = temp;

        if (temp.Rows.Count > 0)
        {
            // The first column supplies both the value and the shown text.
            templist.DataValueField = temp.Columns[0].ToString();
            templist.DataTextField = temp.Columns[0].ToString();
            templist.DataBind();
            // A blank entry goes in at index 0 to act as the placeholder above the bound rows.
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "";
            templist.SelectedItem.Text = "--select--";
        }
        else
        {
            templist.Items.Clear();
        }

    }
    public void SelectDropDown(ref DropDownList tempList, string Value)
    {
        // Matching ignores case and surrounding spaces. With no match index 0 stays selected, and
        // an empty list changes nothing.
        for (int i = 0; i < tempList.Items.Count; i++)
        {
            if (tempList.Items[i].Value.ToLower().Trim() == Value.ToLower().Trim())
            {
                tempList.SelectedIndex = i;
                return;
            }
            else
            {
                tempList.SelectedIndex = 0;
            }
        }
    }
    public string ConvertMdy(string dmy)
    {
        // An empty date passes through so the procedure gets no date filter.
        if (dmy == "")
        {
            return dmy;
        }
        string mdy = dmy;
        string[] dateTimeSplit = mdy.Split('/');
        // Day/month/year text becomes year-month-day, so DD/MM/YYYY turns into YYYY-MM-DD. Text
        // with fewer than two slashes throws, and BindData's catch reports it.
        string converteddate = dateTimeSplit[2] + "-" + dateTimeSplit[1] + "-" + dateTimeSplit[0];
        return converteddate;
    }
    protected void btnsearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
}
