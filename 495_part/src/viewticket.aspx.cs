/*
 * Shows one support ticket to a logged-in agent and lets them reassign it, change its status,
 * record an internal update or send an email reply. On first load it reads the ticket row named by
 * the TicketId query value and fills the agent and status dropdowns. It assigns a ticket with no
 * listed agent to the current agent, then binds the attachments and the message history.
 * OldAgent_Name and OldTicket_Status keep the values from that load, and the update handler writes
 * OldAgent_Name as the message sender. Update and reply each send one command string that inserts
 * a Message_Master row and rewrites the ticket's agent and status; reply and close also clear the
 * extension's Ticket_Id and go to CallWaiting.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ViewTicket : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    MyDataPage myPage = new MyDataPage();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Redirect with false does not end the response, so the return is what stops the rest of
        // Page_Load from running.
        if (Session["Agent_Name"] == null)
        {
            Response.Redirect("login.aspx", false);
            return;
        }

        // Controls are filled only on the first request, so a postback keeps the agent's dropdown
        // choices and typed reply.
        if (!IsPostBack)
        {
            String TicketId;
            long ticketNumber;
            // Only a value that parses as a long reaches the query; "abc" becomes -1, and if no
            // row comes back nothing below is filled.
            if (Request.QueryString["TicketId"] != null && long.TryParse(Request.QueryString["TicketId"].ToString(), out ticketNumber))
                TicketId = ticketNumber.ToString();
            else
                TicketId = "-1";

            DataTable dtable = FunciotnClassObj.GetData("SELECT Process_Id,Ticket_Id,Subject,Body_Text,Reply_To,Convert(Varchar,Ticket_Master.Start_Date,100) Start_Date,Status,Agent_Name,Convert(Varchar,Last_Updated_On,100) Last_Updated_On FROM Ticket_Master WHERE Ticket_Id = " + TicketId);
            if (dtable.Rows.Count > 0)
            {
                lblProcessId.Text = dtable.Rows[0]["Process_Id"].ToString();
                Ticket_Id.Text = dtable.Rows[0]["Ticket_Id"].ToString();
                Reply_To.Text = dtable.Rows[0]["Reply_To"].ToString();

                FunciotnClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 AND Answer_Email = 1 ORDER BY Agent_Name");
                FunciotnClassObj.SelectValue(ref Agent_Name, dtable.Rows[0]["Agent_Name"].ToString());
                OldAgent_Name.Text = dtable.Rows[0]["Agent_Name"].ToString();

                // If the stored agent could not be selected among enabled, email-answering agents,
                // the placeholder stays selected, so the ticket is assigned to the session agent
                // in the database and on screen.
                if (Agent_Name.SelectedItem.Text == "--Select--")
                {
                    FunciotnClassObj.ExecuteCommand("UPDATE Ticket_Master SET Agent_Name = '" + Session["Agent_Name"].ToString().Replace("'", "''") + "' WHERE Ticket_Id = " + Ticket_Id.Text);
                    FunciotnClassObj.SelectValue(ref Agent_Name, Session["Agent_Name"].ToString());
                    OldAgent_Name.Text = Session["Agent_Name"].ToString();
                }

                // Status choices depend on the ticket's process, in Order_No order, so this needs
                // lblProcessId set above.
                FunciotnClassObj.BindDropDown(ref Ticket_Status, "SELECT Status,Status FROM Ticket_Status_Master WHERE Process_Id = " + lblProcessId.Text + " ORDER BY Order_No");
                FunciotnClassObj.SelectValue(ref Ticket_Status, dtable.Rows[0]["Status"].ToString());
                OldTicket_Status.Text = dtable.Rows[0]["Status"].ToString();

                Start_Date.Text = dtable.Rows[0]["Start_Date"].ToString();
                Last_Updated_On.Text = dtable.Rows[0]["Last_Updated_On"].ToString();
                Subject.Text = dtable.Rows[0]["Subject"].ToString();
                Message.Text = dtable.Rows[0]["Body_Text"].ToString();

                // Attachments are gathered from every message of the ticket by joining through
                // Message_Master.
                Ticket_Attachements.DataSource = FunciotnClassObj.GetData("SELECT Attachement_Name,Attachement_FilePath FROM Message_Attachements JOIN Message_Master ON Message_Master.Message_Id = Message_Attachements.Message_Id JOIN Ticket_Master ON Ticket_Master.Ticket_Id = Message_Master.Ticket_Id WHERE Ticket_Master.Ticket_Id = " + Ticket_Id.Text + " ORDER BY Attachement_Name");
                Ticket_Attachements.DataBind();

                // Message_Id descending puts the newest message first.
                TicketDetails.DataSource = FunciotnClassObj.GetData("SELECT Message_Id,Convert(Varchar,Message_Date,100) Message_Date,[From],[To],Cc,Bcc,Subject,Content,Status,Agent_Name,[Type] FROM Message_Master WHERE Ticket_Id = " + Ticket_Id.Text + " ORDER BY Message_Id DESC");
                TicketDetails.DataBind();
            }
        }
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // Both dropdowns must be off the placeholder and the reply text must not be blank
            // after trimming.
            if ((Agent_Name.SelectedValue != "--Select--") && (Ticket_Status.SelectedValue != "--Select--") && !string.IsNullOrEmpty(Reply_Message.Content.Trim()))
            {
                // From is the agent loaded with the page and To is the newly chosen agent; Type
                // 'Updated' with Email_Status 'NONE' marks an internal note, and the same batch
                // stamps Last_Updated_On.
                FunciotnClassObj.ExecuteCommand("INSERT INTO Message_Master(Message_Date,Ticket_Id,Process_Id,[From],[To],Status,Content,Agent_Name,Type,Email_Status,No_Of_Try) Values(GETDATE()," + Ticket_Id.Text + ",'" + lblProcessId.Text.Replace("'", "''") + "','" + OldAgent_Name.Text.Replace("'", "''") + "','" + Agent_Name.SelectedValue.Replace("'", "''") + "','" + Ticket_Status.SelectedValue.Replace("'", "''") + "','" + Reply_Message.Content.Replace("'", "''") + "','" + Agent_Name.SelectedValue.Replace("'", "''") + "','Updated','NONE',0);UPDATE Ticket_Master SET Agent_Name = '" + Agent_Name.SelectedValue.Replace("'", "''") + "',Status = '" + Ticket_Status.SelectedValue.Replace("'", "''") + "',Last_Updated_On = GETDATE() WHERE Ticket_Id =" + Ticket_Id.Text);
                btnClose.Enabled = true;
            }
            else
            {
                lblMessage.Text = "Agent Name,Status and Update Reason is required to update.";
            }
        }
        catch (Exception ex)
        {
            // Any failure in the command shows its message in lblMessage instead of raising an
            // error page.
            lblMessage.Text = ex.Message;
        }
    }

    protected void btnReply_Click(object sender, EventArgs e)
    {
        try
        {
            if ((Agent_Name.SelectedValue != "--Select--") && (Ticket_Status.SelectedValue != "--Select--") && !string.IsNullOrEmpty(Reply_Message.Content.Trim()))
            {
                // The process row supplies the From address; with no row, Rows[0] throws and the
                // catch shows the message.
                DataTable dtable = FunciotnClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_Port,SMTP_isSSL FROM Process WHERE Pid =" + lblProcessId.Text);

                string Subject_Line;

                // The ticket marker is added once: subject "Printer down" on ticket 42 gives "Re :
                // Ticket Id:-42 Printer down", while a subject already holding "Ticket Id:-" only
                // gains "Re : ".
                if (Subject.Text.Contains("Ticket Id:-"))
                    Subject_Line = "Re : " + Subject.Text;
                else
                    Subject_Line = "Re : Ticket Id:-" + Ticket_Id.Text + " " + Subject.Text;

                // The row is written with Type 'Replied' and Email_Status 'NEW', unlike the update
                // note; Agent_Name.Text on a DropDownList returns its selected value.
                String SqlCommand = "INSERT INTO Message_Master(Message_Date,Ticket_Id,Process_Id,[From],[To],Subject,Content,Status,Agent_Name,Type,Email_Status,No_Of_Try) Values(GETDATE()," + Ticket_Id.Text + "," + lblProcessId.Text + ",'" + dtable.Rows[0]["Email_Id"].ToString().Replace("'", "''") + "','" + Reply_To.Text.Replace("'", "''") + "','" + Subject_Line.Replace("'", "''") + "','" + Reply_Message.Content.Replace("'", "''") + "','" + Ticket_Status.SelectedValue.Replace("'", "''") + "','" + Agent_Name.Text.Replace("'", "''") + "','Replied','NEW',0);UPDATE Ticket_Master SET Agent_Name = '" + Agent_Name.SelectedValue.Replace("'", "''") + "',Status = '" + Ticket_Status.SelectedValue.Replace("'", "''") + "',Last_Updated_On = GETDATE() WHERE Ticket_Id = " + Ticket_Id.Text + ";UPDATE Admin_Extention_Master SET Ticket_Id = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'";

                FunciotnClassObj.ExecuteCommand(SqlCommand);

                // The state change is made only after the command succeeds, since an exception
                // jumps to the catch first.
                myPage.UpdateCRMState("Idle");

                Response.Redirect("CallWaiting.aspx", false);

            }
            else
            {
                lblMessage.Text = "Agent Name,Status and Reply Message is required to update.";
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
        }
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closing releases the extension's ticket without writing any message row.
        FunciotnClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Ticket_Id = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");

        myPage.UpdateCRMState("Idle");

        Response.Redirect("CallWaiting.aspx", false);
    }
}
