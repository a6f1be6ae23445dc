/*
 * Lets a signed-in user change their password. On first load the page fills the rights labels for
 * this page, and every load appends the company name to the title. The save handler compares
 * hashes of trimmed, quote-stripped passwords and, if the company setting asks for it, rejects
 * recently used ones. It then updates User_Master only where the old hash matches, and finally
 * logs the old hash and a user event.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cp_ChangePassword : MyDataPage
{
    public FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both labels are cleared on every request so a message from an earlier postback does not
        // stay on screen.
        lblError.Text = lblMessage.Text = "";
        if (!IsPostBack)
        {
            // Filled only on first load; the save handler later reads lblAddRight to allow or deny
            // the change.
            IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        }
        this.Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void imgBtnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (lblAddRight.Text == "False")
        {
            lblError.Text = "Access Denied.";
            return;
        }

        string UID = Convert.ToString(Session["UserId"]);
        string SqlUID = UID.Replace("'", "''");
        // Inputs are trimmed and stripped of single quotes before hashing, the same way as in the
        // update below.
        if (FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) == FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")))
        {
            lblError.Text = "New and old password can't be same.";
            return;
        }
        int retVal;
        // A null setting is read as 'False', so the reuse check is skipped.
        if (Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT isNull(Is_Previous_Pwd_Admin,'False') FROM Company_Setup")))
        {
            // Looks only at the user's three newest Password_Log rows, ordered by Log_Date.
            if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(1) FROM (select TOP 3 * from Password_Log where Login_Id='" + SqlUID + "' ORDER BY Log_Date DESC) AS OLDPWD WHERE Password='" + FunciotnClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "'") > 0)
            {
                lblError.Text = "You can not use your last 3 Passwords.";
                return;
            }
        }
        // Matching on the old hash means a wrong old password updates zero rows and falls to the
        // else branch.
        retVal = FunciotnClassObj.ExecuteCommand("UPDATE User_Master SET User_Pwd = '" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "' " +
                                                "WHERE User_Id = '" + SqlUID + "' AND User_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'");
        if (retVal >= 1)
        {
            lblMessage.Text = "Password has been changed succesfully";
            // The old password's hash is logged, so the reuse check will see it later.
            FunciotnClassObj.ExecuteCommand("INSERT INTO Password_Log Values(GETDATE(),'" + SqlUID + "','" + FunciotnClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "')");
            AddUserLog("User Id : " + UID + " Password Changed.");
        }
        else
        {
            lblError.Text = "Please recheck old password or login with a valid user name";
        }
    }
}
