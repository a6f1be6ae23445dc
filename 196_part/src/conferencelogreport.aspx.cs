/*
 * The page filters a conference log report: on first load it fills default date and time filters,
 * and on search it turns the filter controls into a string of SQL-style AND conditions. The search
 * handler stores that string in session under "ConferenceSearchCondition", shows it HTML-encoded
 * in lblMessage, and then registers a script that opens Report.aspx in a new window. The query
 * string carries the report type and the start and end times. The session value is written before
 * the popup script is registered, so it is already set when the popup requests Report.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


/// <summary>
/// conference log report page detail
/// </summary>
public partial class ConferenceLogReport : MyDataPage
{
    /// <summary>
    /// Handles the Load event of the Page 
    /// to initialize server controls
    /// on the first load of the Page
    /// </summary>
    /// <param name="sender">source of the event</param>
    /// <param name="e">event data</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults are set only on the first request, so values the user picks survive postbacks.
        if (!IsPostBack)
        {
            // Both date boxes default to today; the trailing space in the format is removed by the
            // Trim calls in the search handler.
            this.StartDate_From.Text = System.DateTime.Now.ToString("dd/MM/yyyy ");
            this.StartDate_To.Text = System.DateTime.Now.ToString("dd/MM/yyyy ");
            // Only the To hour and minute follow the current time, as two-digit strings such as
            // "09"; the From hour and minute keep their markup defaults.
            StartDate_ToHH.SelectedValue = System.DateTime.Now.ToString("HH");
            StartDate_ToMM.SelectedValue = System.DateTime.Now.ToString("mm");
        }
    }


    /// <summary>
    /// Handles the Click event of the imgBtnSearch control to build
    /// the search query for conference log report 
    /// </summary>
    /// <param name="sender">source of the event</param>
    /// <param name="e">event data</param>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Each filter appends " AND ...", so the string is either empty or begins with " AND".
            string sqlCondStr = "";
            // Single quotes are stripped before both the emptiness test and the appended value, so
            // input made only of quotes counts as empty.
            if (!string.IsNullOrEmpty(this.Room_No.Text.Replace("'", "").Trim()))
            {
                sqlCondStr = sqlCondStr + " AND Room_No = '" + this.Room_No.Text.Replace("'", "").Trim() + "'";
            }
            if (!string.IsNullOrEmpty(this.Caller_Id.Text.Replace("'", "").Trim()))
            {
                sqlCondStr = sqlCondStr + " AND Caller_Id = '" + this.Caller_Id.Text.Replace("'", "").Trim() + "'";
            }
            if (!string.IsNullOrEmpty(this.Joinee.Text.Replace("'", "").Trim()))
            {
                sqlCondStr = sqlCondStr + " AND Joinee = '" + this.Joinee.Text.Replace("'", "").Trim() + "'";
            }
            if (!string.IsNullOrEmpty(this.Channel.Text.Replace("'", "").Trim()))
            {
                // Channel is a partial match: the text may occur anywhere in the column.
                sqlCondStr = sqlCondStr + " AND Channel LIKE '%" + this.Channel.Text.Replace("'", "").Trim() + "%'";
            }
            if (!string.IsNullOrEmpty(this.StartDate_From.Text.Replace("'", "").Trim()))
            {
                // The comparison operator comes from the StartDateFrom list, and the date text
                // goes through ConvertMdy before the selected hour and minute are added.
                sqlCondStr = sqlCondStr + " AND Start_Time " + this.StartDateFrom.SelectedValue + " '" + FunctionClassObj.ConvertMdy(this.StartDate_From.Text.Replace("'", "").Trim()) + " " + this.StartDate_FromHH.SelectedValue + ":" + this.StartDate_FromMM.SelectedValue + "'";
            }
            if (!string.IsNullOrEmpty(this.StartDate_To.Text.Replace("'", "").Trim()))
            {
                sqlCondStr = sqlCondStr + " AND Start_Time " + this.StartDateTo.SelectedValue + " '" + FunctionClassObj.ConvertMdy(this.StartDate_To.Text.Replace("'", "").Trim()) + " " + this.StartDate_ToHH.SelectedValue + ":" + this.StartDate_ToMM.SelectedValue + "'";
            }
            // Only values above zero add a condition; for example, "90" with ">=" selected gives "
            // AND Duration >= '90'".
            if (FunctionClassObj.StringToInt(Duration_From.Text.Replace("'", "").Trim()) > 0)
            {
                sqlCondStr = sqlCondStr + " AND Duration " + this.DurationFrom.SelectedValue + " '" + FunctionClassObj.StringToInt(Duration_From.Text.Replace("'", "").Trim()) + "'";
            }
            if (FunctionClassObj.StringToInt(Duration_To.Text.Replace("'", "").Trim()) > 0)
            {
                sqlCondStr = sqlCondStr + " AND Duration " + this.DurationTo.SelectedValue + " '" + FunctionClassObj.StringToInt(Duration_To.Text.Replace("'", "").Trim()) + "'";
            }
            this.Session["ConferenceSearchCondition"] = sqlCondStr;
            this.lblMessage.Text = HttpUtility.HtmlEncode(sqlCondStr);
            // The report URL carries the raw date text plus hour and minute, not the ConvertMdy
            // form; the final true makes ASP.NET wrap the script in script tags.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ConferenceReportName=" + this.rbReportType.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(this.StartDate_From.Text.Trim())
                            + " " + this.StartDate_FromHH.SelectedValue + ":" + this.StartDate_FromMM.SelectedValue
                            + "&EndTime=" + HttpUtility.JavaScriptStringEncode(this.StartDate_To.Text.Trim())
                            + " " + this.StartDate_ToHH.SelectedValue + ":" + this.StartDate_ToMM.SelectedValue
                                    + "','ConferenceCall','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        catch (Exception err)
        {
            // Any exception during building is shown to the user, and no popup is registered.
            lblMessage.Text = err.Message;
            lblMessage.Visible = true;
        }
    }
}
