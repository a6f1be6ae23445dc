/*
 * Loads and saves one notepad text per agent in the Agent_Notepad table, keyed by the agent name
 * held in session. On first load it redirects to login when no agent is in session, otherwise it
 * fills the text box. Saving rejects text over 4000 characters, then updates the agent's row or
 * inserts one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public partial class AgentNotepad : System.Web.UI.Page
{

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    public AgentNotepad()
	{

	}

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack==false)
        {
            if (Session["Agent_Name"] == null)
            {
                Response.Redirect("login.aspx?Status=Logout", false);
            }
            else
            {
               // Single quotes in the agent name are doubled so it stays inside the SQL string
               // literal.
               this.txtNotepad.Text = FunciotnClassObj.ExecuteScalarString("SELECT Notepad FROM Agent_Notepad WHERE Agent_Name='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'");
            }
         }
        // Page_Load runs before btnSave_Click, so only a message set during this postback is
        // shown.
        this.lblMessage.Text = "";
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if(this.txtNotepad.Text.Length > 4000)
            {
                lblMessage.Text = "Max 4000 character allowed!!";
                return;
            }
            string agentName = Session["Agent_Name"].ToString().Replace("'", "''");
            // Apostrophes are removed from the notepad text rather than doubled, so saved text
            // loses them.
            FunciotnClassObj.ExecuteCommand("if exists (SELECT Notepad_Id FROM Agent_Notepad WHERE Agent_Name='" + agentName + "') UPDATE Agent_Notepad SET Notepad = '" + this.txtNotepad.Text.Replace("'","") + "' WHERE Agent_Name='" + agentName + "' ELSE INSERT INTO Agent_Notepad(Notepad,Agent_Name) Values('" + this.txtNotepad.Text.Replace("'", "") + "','" + agentName + "')");

            lblMessage.Text = "Saved successfully!!";



        }

        catch (Exception ex)

        {

            lblMessage.Text = "Error : " + ex.Message;

        }
    }
}
