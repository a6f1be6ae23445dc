/*
 * Builds the shared page footer and enforces single sign-in through a heartbeat. On the first load
 * it copies the two multi-login flags from Company_Setup into hidden fields, sets the developer
 * link, and fills the demo, rental and day-count labels. Because the hidden fields keep their
 * values across postbacks, timer1_Tick can read them later. On each tick, a user kept to one
 * session refreshes their row in the application-wide table held by CheckUserAlreadyLogin. When
 * that row has been pruned, the tick returns 3, and the user is signed out and the parent window
 * reloads.
 */
using ZenveNex.Data;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public partial class Footer : MyDataPage
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Only the first row is read, so Company_Setup must hold at least one row.
            DataTable DT = FunctionClassObj.GetData("SELECT Admin_Multi_Login,User_Multi_Login FROM Company_Setup");
            User_Multi_Login.Value = DT.Rows[0]["User_Multi_Login"].ToString();
            Admin_Multi_Login.Value = DT.Rows[0]["Admin_Multi_Login"].ToString();
            HyperLink1.NavigateUrl = FunctionClassObj.DevelopedByWebsite();
            HyperLink1.Text = "Developed By " + FunctionClassObj.DevelopedBy();

            String isCopy;
            // isCopy is filled by this call and checked again below, whichever label branch runs.
            if (FunctionClassObj.isDemoCopyOfSoftware(out isCopy))
            {
                Demo_Copy.Visible = true;

                // A negative day count is shown as positive in the message, so -5 reads "expired 5
                // day(s) back".
                if(FunctionClassObj.AMCExpiringDays() >= 0)
                {
                    lblRemainingDays.Text = "Software AMC Remaining Days " + FunctionClassObj.AMCExpiringDays();
                }
                else
                {
                    lblRemainingDays.Text = "Your Software AMC has already expired " + (FunctionClassObj.AMCExpiringDays() * -1) + " day(s) back.";
                }
            }
            else if (FunctionClassObj.AMCExpiringDays() <= 30 && FunctionClassObj.AMCExpiringDays()>=0)
                lblRemainingDays.Text = " Software AMC Remaining Days " + FunctionClassObj.AMCExpiringDays();
            else if (FunctionClassObj.AMCExpiringDays() < 0)
            {
                lblRemainingDays.Text = "Your Software AMC has already expired " + (FunctionClassObj.AMCExpiringDays() * -1) + " day(s) back.";
            }

            // The text "On Rental" replaces whatever demo label text is already there.
            if (isCopy == "3")
            {
                Demo_Copy.Visible = true;
                Demo_Copy.Text = "On Rental";
            }
        }
    }

    protected void timer1_Tick(object sender, EventArgs e)
    {
        // isSuperAdmin is compared as text to "False", so super admins never reach the heartbeat.
        if (Session["UserName"] != null && Session["isSuperAdmin"].ToString() == "False")
        {
            // Because && binds tighter than ||, this checks the Admin flag for the "admin" account
            // and the User flag for every other name.
            if(Session["UserName"].ToString().ToLower() == "admin" && Admin_Multi_Login.Value.ToLower() == "false" || (Session["UserName"].ToString().ToLower() != "admin" && User_Multi_Login.Value.ToLower() == "false"))
            {
                // A result of 3 means the user's row is missing or was pruned as stale.
                if (CheckUserAlreadyLogin("Update", Session["UserName"].ToString(), "") == 3)
                {
                    FormsAuthentication.SignOut();
                    Session["UserId"] = "";
                    Session.Abandon();
                    Session.RemoveAll();
                    // These cache headers ask the browser not to reuse a cached signed-in page
                    // after sign-out.
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.Cache.SetExpires(DateTime.UtcNow.AddHours(-1));
                    Response.Cache.SetNoStore();
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "RefreshParent", "parent.location.reload();", true);
                }
            }
        }

    }

    /// <summary>
    /// Doubles single quotes so a name fits inside a quoted DataTable filter literal, turning
    /// O'Neil into O''Neil; null becomes an empty string.
    /// </summary>
    private static String EscapeFilterValue(String Value)
    {
        return (Value ?? "").Replace("'", "''");
    }

    /// <summary>
    /// Returns 1 when a row is added, 2 when a Login finds the name already present, 3 when the
    /// name is absent after an Update or no table exists for a non-Login call, and 0 otherwise.
    /// Nothing is tracked while User_Multi_Login is not "false", whatever the Admin flag says.
    /// </summary>
    public int CheckUserAlreadyLogin(String sType, String UserName, String Ip)
    {
        int Result = 0;
        // Application.Lock serialises every request that reads or changes the shared table, and
        // the finally block releases it even when a step throws.
        Application.Lock();
        try
        {
        if(User_Multi_Login.Value.ToLower() == "false")
        {
            if (Application["LoginUser"] != null)
            {
                DataTable DTUser = (DataTable)Application["LoginUser"];
                if (sType == "Login")
                {
                    DataTable DTFilter = FunctionClassObj.FilterRecords(DTUser, "UserName='" + EscapeFilterValue(UserName) + "'");
                    if (DTFilter.Rows.Count == 0)
                    {
                        DataRow DR = DTUser.NewRow();
                        DR["UserName"] = UserName;
                        DR["UserIp"] = Ip;
                        DR["LastUpdate"] = System.DateTime.Now;
                        DTUser.Rows.Add(DR);
                        DTUser.AcceptChanges();
                        Application["LoginUser"] = DTUser;
                        Result = 1;
                    }
                    else
                    {
                        Result = 2;
                    }
                }
                else if (sType == "Update")
                {
                    // Names are matched here with exact, case-sensitive string equality.
                    var q1 = from D in DTUser.AsEnumerable() where Convert.ToString(D["UserName"]).Equals(UserName) select D;
                    q1.ToList().ForEach(D => D.SetField("LastUpdate", System.DateTime.Now.ToString()));
                    DTUser.AcceptChanges();
                    // Pruning removes every user idle for three minutes or more, so a row survives
                    // only while its own ticks keep refreshing it.
                    DataRow[] DR = DTUser.Select("LastUpdate<='" + System.DateTime.Now.AddMinutes(-3) + "'");
                    foreach (DataRow Row in DR)
                    {
                        DTUser.Rows.Remove(Row);
                    }
                    DTUser.AcceptChanges();
                    Application["LoginUser"] = DTUser;
                    if (FunctionClassObj.FilterRecords(DTUser, "UserName='" + EscapeFilterValue(UserName) + "'").Rows.Count == 0)
                    {
                        Result = 3;
                    }
                    else
                    {
                        Result = 0;
                    }
                }
                else
                {
                    // Any sType other than Login or Update removes the first matching row, as a
                    // logout would.
                    DataRow[] DR = DTUser.Select("UserName='" + EscapeFilterValue(UserName) + "'");
                    if (DR.Length > 0)
                    {
                        DTUser.Rows.Remove(DR[0]);
                        DTUser.AcceptChanges();
                        Application["LoginUser"] = DTUser;
                        Result = 0;
                    }
                }
            }
            else
            {
                if (sType == "Login")
                {
                    // The table is created lazily by the first Login and uses the same three
                    // columns that the other branches read.
                    DataTable DTUser = new DataTable();
                    DTUser.Columns.Add("UserName", typeof(String));
                    DTUser.Columns.Add("UserIp", typeof(String));
                    DTUser.Columns.Add("LastUpdate", typeof(DateTime));
                    DTUser.AcceptChanges();

                    DataRow DR = DTUser.NewRow();
                    DR["UserName"] = UserName;
                    DR["UserIp"] = Ip;
                    DR["LastUpdate"] = System.DateTime.Now;
                    DTUser.Rows.Add(DR);
                    DTUser.AcceptChanges();
                    Application["LoginUser"] = DTUser;
                    Result = 1;
                }
                else
                {
                    // With no table yet, an Update reports the user as gone.
                    Result = 3;
                }
            }
        }
        }
        finally
        {
            Application.UnLock();
        }
        return Result;
    }
}
