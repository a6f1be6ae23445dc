/*
 * Runs the campaign confirmation step of agent login: the first request is redirected, and only
 * the dialog's button postbacks do work. Confirming saves the campaign in session, resets the
 * agent's extension row, sets the CRM state and opens the console; cancelling ends the session.
 */
using System;

public partial class intermidate : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip this redirect so the button handlers can run.
        if (!IsPostBack)
            Response.Redirect(lblRedirectPageURL.Text);
    }

    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        if (ddlCampaign.SelectedValue == "--Select--")
        {
            // The placeholder item means no campaign was chosen, so the dialog reopens and nothing
            // is saved.
            ModalPopupExtender1.Show();
            return;
        }

        // Must be set before the UPDATE, which reads CampaignId back from session.
        Session["CampaignId"] = ddlCampaign.SelectedValue;
        Session["CampaignName"] = ddlCampaign.SelectedItem.Text;
        Session["LoginTime"] = DateTime.Now.ToString("dd/MM/yy HH:mm");

        FunctionClassObj.ExecuteCommand(
            "UPDATE Admin_Extention_Master SET " +
            "Agent_Name = '" + SqlEscape(Convert.ToString(Session["Agent_Name"])) + "'," +
            "Campaign_Id = '" + SqlEscape(Convert.ToString(Session["CampaignId"])) + "'," +
            "Caller_Id = NULL," +
            "Called_No = NULL," +
            "Log_In_Time = GETDATE()," +
            "Last_Time = GETDATE()," +
            "State_Time = GETDATE()," +
            "PBX_Login = 0 " +
            "WHERE Extention_No = '" + SqlEscape(Convert.ToString(Session["Extention_No"])) + "'"
        );

        UpdateCRMState("Login");

        Response.Redirect("AgentConsole.aspx");
    }

    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        Session["Agent_Name"] = null;
        Session.Abandon();
        Response.Redirect("Login.aspx");
    }

    /// <summary>
    /// Doubles single quotes for a quoted SQL literal, so a'b becomes a''b; null stays null.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
