/*
 * Ends a user's session and keeps an application-wide table of logged-in users. Page_Load removes
 * a non-super-admin user from the shared "LoginUser" table, then signs out, clears the session,
 * marks the response uncacheable and redirects to the login page. CheckUserAlreadyLogin holds the
 * application lock while it reads or changes that table, which all requests share. "Login" adds a
 * user who is not yet listed, "Update" refreshes their timestamp, and any other type removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.SessionState;
using System.Web.Security;

public partial class Admin_LogOut : MyDataPage, IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Users whose isSuperAdmin value is the string "True" are never removed from the
            // table.
            if (Session["UserName"] != null && Session["isSuperAdmin"].ToString() == "False")
            {
                // "Logout" matches neither "Login" nor "Update", so it takes the removal branch.
                CheckUserAlreadyLogin("Logout",Session["UserName"].ToString(),"");
            }
            FormsAuthentication.SignOut();
            Session["UserId"] = "";
            Session.Abandon();
            Session.RemoveAll();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetExpires(DateTime.UtcNow.AddHours(-1));
            Response.Cache.SetNoStore();
        }
        catch
        {

        }
        finally
        {
            // This runs in finally, so the redirect still happens when an earlier step throws and
            // the empty catch swallows the exception.
            Response.Redirect("~/Login.aspx");
        }
    }

    public int CheckUserAlreadyLogin(string sType,string UserName,string Ip)
    {
        int ret = 0;
        // The finally block below releases this lock even if the table work throws.
        Application.Lock();
        try
        {
        if (Application["LoginUser"] != null)
        {
            DataTable dt = (DataTable)Application["LoginUser"];
            if (sType == "Login")
            {
                // Rows at least three minutes old are purged first. For example, at 10:05 a row
                // last updated at 10:02 is removed. The cutoff is formatted with the current
                // culture inside the filter text.
                DataRow[] drs = dt.Select("LastUpdate<='" + DateTime.Now.AddMinutes(-3) + "'");
                foreach (DataRow dr in drs)
                {
                    dt.Rows.Remove(dr);
                }
                dt.AcceptChanges();
                DataTable dt2 = FunctionClassObj.FilterRecords(dt, "UserName='" + (UserName ?? "").Replace("'", "''") + "'");
                // The method returns 1 when the user is added and 2 when a live row for that name
                // already exists.
                if (dt2.Rows.Count <= 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["UserName"] = UserName;
                    dr["UserIp"] = Ip;
                    dr["LastUpdate"] = DateTime.Now;
                    dt.Rows.Add(dr);
                    dt.AcceptChanges();
                    Application["LoginUser"] = dt;
                    ret = 1;
                }
                else
                {
                    ret = 2;
                }
            }
            else if (sType == "Update")
            {
                // Sets LastUpdate to now on every row with this name, then purges stale rows. It
                // returns 3 if no row for the name remains and 0 otherwise.
                dt.AsEnumerable().Where(s => Convert.ToString(s["UserName"]).Equals(UserName)).ToList().ForEach(D =>
               {
                   D.SetField<string>("LastUpdate", DateTime.Now.ToString());
               });
                dt.AcceptChanges();
                DataRow[] drs = dt.Select("LastUpdate<='" + DateTime.Now.AddMinutes(-3) + "'");
                foreach (DataRow dr in drs)
                {
                    dt.Rows.Remove(dr);
                }
                dt.AcceptChanges();
                Application["LoginUser"] = dt;
                if (FunctionClassObj.FilterRecords(dt, "UserName='" + (UserName ?? "").Replace("'", "''") + "'").Rows.Count <= 0)
                {
                    ret = 3;
                }
                else
                {
                    ret = 0;
                }
            }
            else
            {
                // Only the first matching row is removed, and ret stays 0 whether or not a match
                // exists.
                DataRow[] drs = dt.Select("UserName='" + (UserName ?? "").Replace("'", "''") + "'");
                if (drs.Length > 0)
                {
                    dt.Rows.Remove(drs[0]);
                    dt.AcceptChanges();
                    Application["LoginUser"] = dt;
                    ret = 0;
                }
            }
        }
        else
        {
            // With no table yet, "Login" creates it with the first row, and any other type returns
            // 3.
            if (sType == "Login")
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("UserName",typeof(string));
                dt.Columns.Add("UserIp", typeof(string));
                dt.Columns.Add("LastUpdate", typeof(DateTime));
                dt.AcceptChanges();
                DataRow dr = dt.NewRow();
                dr["UserName"] = UserName;
                dr["UserIp"] = Ip;
                dr["LastUpdate"] = DateTime.Now;
                dt.Rows.Add(dr);
                dt.AcceptChanges();
                Application["LoginUser"] = dt;
                ret = 1;
            }
            else
            {
                ret = 3;
            }
        }
        }
        finally
        {
            Application.UnLock();
        }
        return ret;
    }
}
