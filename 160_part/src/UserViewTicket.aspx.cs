/*
 * Shows one ticket's conversation history, newest first, in a DataList, with each entry's
 * attachments listed in a nested grid. On the first request, Page_Load sets the page branding from
 * Company_Setup and binds the conversation rows. For each bound entry, ItemDataBound decodes and
 * sanitises the message body and queries that entry's attachments. ItemCreated colours entries
 * from the same dtTemp rows, so it relies on Page_Load filling dtTemp before DataBind.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;

public partial class TMS_UserViewTicket : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    DataTable dtMain = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

            int ticketId;
            // Convert.ToString turns a missing parameter into "", so the first test rejects it,
            // and TryParse rejects values such as "12a"; only a parsed int reaches the SQL text.
            if (Convert.ToString(Request.QueryString["TicketId"]) != "" && int.TryParse(Request.QueryString["TicketId"], out ticketId))
            {
                MultiView1.ActiveViewIndex = 0;
                // Style 100 renders the date as text with a month name and 12-hour time, while
                // ORDER BY uses the raw column, so sorting stays chronological.
                dtTemp = FunciotnClassObj.GetData("SELECT Conversation_Id,Convert(Varchar,Conversation_Date,100) Conversation_Date,Conversation_Type,[FROM],[To],Status_Name,Priority_Name,Queue_Name,Login_Name,[Conversation],[Subject],CC,BCC FROM TMS_Conversation_Master LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Conversation_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Conversation_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Conversation_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Conversation_Master.Login_Id WHERE Ticket_Id =" + ticketId + " ORDER BY TMS_Conversation_Master.Conversation_Date DESC");
                TicketDetails.DataSource = dtTemp;
                TicketDetails.DataBind();
            }
        }
    }

    protected void TicketDetails_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            Label lblConversation = (Label)e.Item.FindControl("ConversationLabel");
            // The label holds HTML-encoded text, so it is decoded before FullEmail.SafeHtml
            // processes it.
            lblConversation.Text = FullEmail.SafeHtml(Server.HtmlDecode(lblConversation.Text));

            var innerLbl = (Label)e.Item.FindControl("Conversation_Id");

            var gv = (GridView)e.Item.FindControl("gvAttachement");
            if (gv != null && innerLbl != null)
            {
                // Rewrites stored paths into relative URLs, e.g. "~\Uploads\a.pdf" becomes
                // "../Uploads/a.pdf".
                gv.DataSource = FunciotnClassObj.GetData("SELECT '..'+REPLACE(REPLACE(Attachement_FilePath,'\\','/'),'~','')Attachement_FilePath FROM TMS_Conversation_Attachements WHERE Conversation_Id=" + FunciotnClassObj.StringToInt(innerLbl.Text));
                gv.DataBind();
            }
        }
    }

    protected void TicketDetails_ItemCreated(object sender, DataListItemEventArgs e)
    {
        if (dtTemp.Rows.Count > 0)
        {
            if (dtTemp.Columns.Contains("ISAgent"))
            {
                // ItemIndex matches the row position because the DataList was bound to dtTemp in
                // the same order.
                if (Convert.ToBoolean(dtTemp.Rows[e.Item.ItemIndex]["ISAgent"]))
                {
                    e.Item.BackColor = System.Drawing.Color.SkyBlue;
                    e.Item.ToolTip = "By Agent";
                }
                else
                {
                    e.Item.BackColor = System.Drawing.Color.Thistle;
                    e.Item.ToolTip = "By User";
                }
            }
        }
    }
}
