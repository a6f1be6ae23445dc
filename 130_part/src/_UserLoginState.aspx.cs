/*
 * Lists the users held in the application-wide "LoginUser" DataTable and lets an administrator
 * remove one user's row or discard the whole table. On first load the page passes its file name,
 * its name without extension and the session user id to IsAuthenticatedUser, together with the
 * three rights labels, and then binds the grid. Both button handlers change the shared table, and
 * the single-user handler rebinds the grid afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public class Admin_UserLoginState : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected GridView gvUser;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    #region ** PageLoad Event **
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            BindData();
        }
    }
    #endregion

    #region ** ButtonClick Events **
    protected void Logoutall_Click(object sender, EventArgs e)
    {
        // Dropping the whole table means BindData skips binding until the application value is set
        // again.
        Application["LoginUser"] = null;
        AddUserLog("User Logout All");
    }

    protected void Logout_Click(object sender, EventArgs e)
    {
        // The table is shared by all sessions, so it stays locked during the lookup and removal;
        // the finally block always unlocks it, even when an exception is swallowed.
        Application.Lock();
        try
        {
            Button b = (Button)sender;
            DataTable dt = (DataTable)Application["LoginUser"];
            if (dt.Rows.Count > 0)
            {
                // Single quotes are doubled for the Select filter, so O'Neil becomes
                // UserName='O''Neil'.
                DataRow[] row = dt.Select("UserName='" + b.CommandArgument.Replace("'", "''") + "'");
                if (row.Length > 0)
                {
                    AddUserLog("User Logout : " + row[0]["UserName"].ToString());
                    // Only the first matching row is removed.
                    dt.Rows.Remove(row[0]);
                    Application["LoginUser"] = dt;
                }
            }
        }
        catch
        { }
        finally
        {
            Application.UnLock();
        }
        BindData();
    }
    #endregion

    #region ** Form Binding  **
    public void BindData()
    {
        // Without a session user name, the request is redirected to the logout page before any
        // data is shown.
        if (Session["UserName"] == null)
        {
            Response.Redirect("logout.aspx");
            return;
        }
        if (Application["LoginUser"] != null)
        {
            try
            {
                gvUser.DataSource = (DataTable)Application["LoginUser"];
                gvUser.DataBind();
            }
            catch (Exception ex)
            {
                // A binding failure writes only the exception message to the response.
                Response.Write(ex.Message);
            }
        }
    }
    #endregion
}
