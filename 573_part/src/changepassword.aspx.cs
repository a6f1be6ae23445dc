/*
 * Lets a logged-in agent change their password. On load it appends the company name from
 * Company_Setup to the page title. On save it hashes the old and new entries and rejects them if
 * they are the same. It may also check recent history, then updates Admin_Agent_Master and logs
 * the old hash. Cancel closes the window with client script.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class ChangePasword : System.Web.UI.Page
{
    public FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {

        Title = Title + " " + FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

    }
    /// <summary>
    /// Changes the agent's password. When Is_Previous_Pwd_Admin is set in Company_Setup,
    /// none of the last 3 passwords in Password_Log may be reused.
    /// </summary>
    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        String User = Session["Agent_Name"].ToString().Replace("'", "''");
        // Both entries are trimmed and stripped of quotes before hashing, so "abc " or "a'bc"
        // counts as the same password as "abc".
        if (FunciotnClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) == FunciotnClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")))
        {
            lblMessage.Text = "New and old password can't be same.";
            return;
        }
        if (Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("Select isNull(Is_Previous_Pwd_Admin,'False') from Company_Setup")))
        {
            // The subquery keeps only the agent's three newest Password_Log rows by Log_Date, and
            // any row holding the new hash blocks the change.
            if (FunciotnClassObj.ExecuteScalar("Select count(1) from (select TOP 3 * from Password_Log where Login_Id = '" + User + "' Order by Log_Date DESC) as OLDPWD where Password='" + FunciotnClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")).Replace("'", "''") + "'") > 0)
            { lblMessage.Text = "You can not use your last 3 Passwords."; return; }
        }

        // The old password is checked inside the WHERE clause, so a wrong old password or an
        // unknown agent updates zero rows and falls to the else branch.
        int effect = FunciotnClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Agent_Pwd = '" + FunciotnClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")).Replace("'", "''") + "'" + " WHERE Agent_Name = '" + User + "' AND Agent_Pwd = '" + FunciotnClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")).Replace("'", "''") + "' ");
        if (effect > 0)
        {
            lblMessage.Text = "Password Change Successfully";
            // The old hash is logged only after a successful update, and the history check above
            // later compares new passwords against these rows.
            FunciotnClassObj.ExecuteCommand("Insert into Password_Log Values(GETDATE(),'" + User + "','" + FunciotnClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")).Replace("'", "''") + "')");
        }
        else
        {
            lblMessage.Text = "Please recheck old password or login with a valid agent name ";
        }

    }
    protected void ImgCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Closes the browser window on the client and changes nothing on the server.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
    }
}
