/*
 * Frames report pages: each load sends a session without UserId to the login message page, then
 * looks up the page title from Menu_Master by the current file name. On the first load it also
 * sets the company logo and fills the top menu. The favourites list is filled for super admins or
 * when AmcExpire is "False". Every query goes through the shared functionClassObj, and content
 * pages can reach the ScriptManager through registerpostback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.IO;
using System.Web.Profile;
public class ReportMasterPage : System.Web.UI.MasterPage
{
    protected ContentPlaceHolder ContentPlaceHolder2;
    protected ScriptManager ScriptManager1;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;
    protected Image Company_Logo;
    protected EO.Web.Menu Menu1;
    protected Label lblPageName;
    protected Panel Panel1;
    protected ContentPlaceHolder ContentPlaceHolder1;
    protected HtmlForm form1;
    protected DataList dlFavorite;

    /// <summary>
    /// A single helper instance per page object runs every query in this class.
    /// </summary>
    FunciotnClass functionClassObj = new FunciotnClass();

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] == null)
        {
            // Passing true ends the request, so nothing further runs or renders when UserId is
            // missing.
            Response.Redirect("LoginMessage.aspx" , true);
        }
        // Removes the control adapters mapped for the detected browser, so controls use their
        // default rendering on this request.
        if (Request.UserAgent.IndexOf("AppleWebKit") > 0)
        {
            Request.Browser.Adapters.Clear();
        }

        // Runs on postbacks too. For /Admin/Sales.aspx the lookup key is "Sales.aspx". Quotes are
        // doubled so the name stays inside one SQL string literal.
        lblPageName.Text = functionClassObj.ExecuteScalarString("SELECT Menu_Name FROM Menu_Master WHERE Form_Url = '" + Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath).Replace("'", "''") + "'");

        // On postbacks the logo URL and top menu are not queried again.
        if (IsPostBack == false)
        {
            Company_Logo.ImageUrl = functionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Logo FROM Company_Setup");
            functionClassObj.getTopMenuElements(ref Menu1, Convert.ToString(Session["UserId"]), Convert.ToString(Session["isSuperAdmin"]) == "True", Convert.ToString(Session["AmcExpire"]) == "True");
        }
        // Convert.ToString turns a missing session value into "", so a session without AmcExpire
        // shows favourites only to super admins.
        if (Convert.ToString(Session["isSuperAdmin"]) == "True" || Convert.ToString(Session["AmcExpire"]) == "False")
        {
            DataTable dt = functionClassObj.GetData("SELECT Form_Url,Menu_Name,Left_Icon_Url From Menu_Master " +
                "JOIN User_favorite_Menu ON User_favorite_Menu.Form_Id = Menu_Master.Form_Id Where isFavorite = 1 AND RegisteredModule = 1 " +
                "and User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY User_favorite_Menu.ORDER_No");
            // With no favourite rows, dlFavorite is left unbound.
            if (dt.Rows.Count > 0)
            {
                this.dlFavorite.DataSource = dt;
                this.dlFavorite.DataBind();
            }
        }

    }

    /// <summary>
    /// Lets a content page make a control inside an UpdatePanel cause a full postback.
    /// </summary>
    public void registerpostback(System.Web.UI.Control trigger)
    {
        ScriptManager1.RegisterPostBackControl(trigger);
    }

    protected void BindMenu()
    {
        DataTable dt = new DataTable();
        // User id "1" gets every typed menu row in a fixed type order. Any other user gets only
        // forms with Form_Open = 1 in Rights_Master.
        if (Convert.ToString(Session["UserId"]) == "1")
        {
            // If Sub_Menu_Name is null, Menu_Name moves into the Sub_Menu_Type column and
            // Menu_Name becomes null, so the item sits one level higher.
            dt = functionClassObj.GetData("SELECT "+
                " Left_Icon_Url,Menu_Type,ISNULL(Convert(Varchar,Sub_Menu_Name),Menu_Name) Sub_Menu_Type,CASE WHEN Sub_Menu_Name IS NULL THEN NULL ELSE Menu_Name END Menu_Name,"+
                "'../Admin/'+Form_Url Form_Url "+
                " FROM Menu_Master WHERE Menu_Type IS NOT NULL ORDER BY CASE WHEN Menu_Type = 'MASTER' THEN 1 WHEN Menu_Type = 'Transaction' THEN 2 WHEN Menu_Type = 'TMSMaster' THEN 3 "+
                "WHEN Menu_Type = 'CMSMaster' THEN 4 WHEN Menu_Type = 'CaseAssignment' THEN 5 WHEN Menu_Type = 'Attendance' THEN 6 WHEN Menu_Type = 'Report' THEN 7 ELSE 8 END,Menu_Master.Sub_Menu_Type,Order_No");
        }
        else
        {
            dt = functionClassObj.GetData("SELECT " +
                "Left_Icon_Url,Menu_Type,Sub_Menu_Type,Menu_Name ,"+
                "'../Admin/'+Form_Url Form_Url "+
                " FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id WHERE Form_Open = 1 AND User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY Sub_Menu_Type,Order_No");
        }
        // Inserted at index 0 so Home comes first. Its other columns stay null, so it has no child
        // levels.
        DataRow dr = dt.NewRow();
        dr["Menu_Type"] = "Home";
        dr["Left_Icon_Url"] = "~/images/MenuIcons/home.png";
        dr["Form_Url"] = "../Admin/QuickLinks.aspx";
        dt.Rows.InsertAt(dr, 0);

        Menu1.DataSource = dt;
        // The columns set the menu levels: type, then sub-type, then item name.
        Menu1.DataFields = "Menu_Type|Sub_Menu_Type|Menu_Name";
        EO.Web.DataBinding db = new EO.Web.DataBinding();
        EO.Web.DataBinding dbLeftNav = new EO.Web.DataBinding();
        // Each item takes its link from Form_Url and its left icon from Left_Icon_Url.
        db.DataField = "Form_Url";
        db.Property = "NavigateUrl";
        dbLeftNav.DataField = "Left_Icon_Url";
        dbLeftNav.Property = "LeftIcon-Url";
        Menu1.EnableKeyboardNavigation = true;
        Menu1.Bindings.Add(db);
        Menu1.Bindings.Add(dbLeftNav);
        Menu1.DataBind();
    }
}
