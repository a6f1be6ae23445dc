/*
 * Code-behind for a call-handling page. It records an agent's break and manual-dial state against
 * the extension stored in Session, and clears the per-call Session keys before sending the agent
 * back to CallWaiting.aspx. It also turns the media column of a log grid into clickable icons, and
 * opens a card add-on window once two customer fields are filled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    DataTable dtProcessMaster_Act = new DataTable();

    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();

    /// <summary>
    /// Has leading and trailing spaces so it can be appended straight after a WHERE clause.
    /// </summary>
    string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    String sHangupCauseCode = "";

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil. Convert.ToString turns null into an empty string.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }


    /// <summary>
    /// Index 0 of ddlBreak1 counts as no break chosen. Break state is written first, then the
    /// manual-dial log row and flag. The redirect happens only for SaveNext when a break was
    /// chosen.
    /// </summary>
    public void ApplyBreakManualDialOn(string callfrom)
    {
        if (ddlBreak1.SelectedIndex > 0)
        {
            UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
        }

        if (ManualDialOn.Checked)
        {
            // Start and end both use GETDATE with a zero duration, so this row marks a moment
            // rather than a span.
            FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + SqlText(Session["Extention_No"]) + "','" + SqlText(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + SqlText(Session["Pid"]) + "','" + SqlText(Session["CampaignId"]) + "',GETDATE(),NULL)");
            // Session["Extention_No"].ToString() throws if that key is null, before SqlText runs.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'");
        }
        if (callfrom == "SaveNext" && ddlBreak1.SelectedIndex > 0)
        {
            SessionNull();
            // Passing false keeps the page lifecycle running instead of ending the response at
            // this point.
            Response.Redirect("CallWaiting.aspx", false);
        }

    }
    public void SessionNull()
    {
        // The chained assignment leaves all twelve per-call keys null.
        Session["Pick_Time"] = Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = Session["Master_Id"] = null;
    }
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Cell 11 holds the media type, compared case-insensitively. Cell 3's text goes into
            // showOmniDetail inside backtick quotes, and cell 1 is replaced with the icon.
            string Media = e.Row.Cells[11].Text.Trim();
            if (Media.ToUpper() == "FB CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#3b579d;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-facebook-square'></i></a>";
            }
            else if (Media.ToUpper() == "TWITTER")
            {
                e.Row.Cells[1].Text = "<a style='color:#5ca9dd;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-twitter-square'></i></a>";
            }
            else if (Media.ToUpper() == "CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#FF9800;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-comments'></i></a>";
            }
            else if (Media.ToUpper() == "WHATSAPP")
            {
                e.Row.Cells[1].Text = "<a style='color:#449b44;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-whatsapp'></i></a>";
            }
            else
            {
                // Any other media value, including blank, shows a plain phone icon with no click
                // handler.
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 18px;'><i class='fa fa-phone-square'></i></span>";
            }
        }
    }

    #region WebMethods
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }

    #endregion





    protected void btnFENSANORFlexi_Click(object sender, EventArgs e)
    {
        // Only an empty string fails the check, so whitespace passes. Checking stops at the first
        // missing field.
        if (((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text == "")
        {
            DisplayMessage("Customer_Date_Of_Year Required");
            ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Focus();
            return;
        }

        if (((TextBox)Page.FindControl("Customer_Address_PinCode")).Text == "")
        {
            DisplayMessage("Customer_Address_PinCode Required");
            ((TextBox)Page.FindControl("Customer_Address_PinCode")).Focus();
            return;
        }


        // Agent name, year and pincode are URL-escaped. Master and process ids go through
        // EncryptString instead.
        string addOnUrl = "Evladex/elleza.aspx?AN=" + Uri.EscapeDataString(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + Uri.EscapeDataString(((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text) + "&PINCODE=" + Uri.EscapeDataString(((TextBox)Page.FindControl("Customer_Address_PinCode")).Text);
        // JavaScriptStringEncode keeps the URL valid inside the single-quoted window.open
        // argument.
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode(addOnUrl) + "','FENSANOR Card AddOn','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
        // The tooltip serves as a click counter, e.g. "2" becomes "3".
        btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
    }

    /// <summary>
    /// Being async void, callers cannot await it or catch its exceptions.
    /// </summary>
    private async void NotifyPhone(string PhoneNo)
    {
        await SendNotificationFromFirebaseCloud(PhoneNo);
    }


}
