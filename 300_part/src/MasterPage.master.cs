/*
 * Admin master page that turns away requests with no UserId in session, then sets up the shared
 * chrome around the content pages: the company logo, the top menu, a page title looked up from the
 * current file name, and the user's favourite links. Content pages report feedback through
 * DisplayError and DisplayMessage, and Timer1_Tick hides and clears both panels. A one-shot
 * session flag can keep the error panel open across a redirect. BindMenu builds a menu from
 * Menu_Master with a Home entry added first.
 */
using EO.Web;
using System;
using System.Data;
using System.IO;
using System.Web;

public class Administrator_MasterPage : System.Web.UI.MasterPage
{
    #region Variable
   
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;
    protected System.Web.UI.WebControls.Image Company_Logo;
    protected EO.Web.Menu Menu1;
    protected System.Web.UI.WebControls.Label lblPageName;
    protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder2;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected System.Web.UI.UpdatePanel UpdatePanel3;
    protected System.Web.UI.WebControls.Panel Panel1;
    protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.DataList dlFavorite;

    /// <summary>
    /// One helper instance runs every query on this page, from Page_Load and from BindMenu.
    /// </summary>
    private FunciotnClass functionClassObj = new FunciotnClass();
    #endregion

    #region Property

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Function to make sure that Either "messageVisible" or "errorVisible" is
    /// made visible but Not both.  Sets the default visibility of these two 
    /// controls in the master page (e.g. Them Both false)
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Passing true ends the response, so nothing after the redirect runs for a visitor without
        // a session.
        if (Session["UserId"] == null)
        {
            Response.Redirect("~/Admin/LoginMessage.aspx", true);
        }
        // IndexOf returns a position greater than zero only when "AppleWebKit" appears after the
        // first character. For those browsers the control adapters are cleared, so controls render
        // without them.
        if (Request.UserAgent.IndexOf("AppleWebKit") > 0)
        {
            Request.Browser.Adapters.Clear();
        }
        // Convert.ToBoolean(null) is false, so a missing flag hides both panels. When the flag is
        // set it is cleared at once, so the error panel is forced open for that one load only.
        if (Convert.ToBoolean(Session["showErrorVisible"]))
        {
            ShowError.Visible = true;
            Session["showErrorVisible"] = null;
        }
        else
        {
            ShowError.Visible = false;
            ShowMessage.Visible = false;
        }
        if (!IsPostBack)
        {
            // The logo and the top menu are filled only on the first request and not again on
            // postbacks.
            Company_Logo.ImageUrl = functionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Logo FROM Company_Setup");
            // The super-admin and AMC flags are true only when the session string is exactly
            // "True". A missing value converts to "" and gives false.
            functionClassObj.getTopMenuElements(ref Menu1, Convert.ToString(Session["UserId"]), Convert.ToString(Session["isSuperAdmin"]) == "True" ? true : false, Convert.ToString(Session["AmcExpire"]) == "True" ? true : false);
        }
    
        // The title key is the bare file name, so "/Admin/Users.aspx" looks up "Users.aspx". Any
        // single quote in it is doubled to stay inside the SQL literal.
        lblPageName.Text = functionClassObj.ExecuteScalarString("SELECT Menu_Name FROM Menu_Master WHERE Form_Url = '" + Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath).Replace("'", "''") + "'");
        // A missing AmcExpire value matches neither "True" nor "False", so such a user who is not
        // a super admin gets no favourites.
        if (Convert.ToString(Session["isSuperAdmin"]) == "True" || Convert.ToString(Session["AmcExpire"]) == "False")
        {

            DataTable dtlFavorite = functionClassObj.GetData("SELECT Form_Url,Menu_Name,Left_Icon_Url From Menu_Master JOIN User_favorite_Menu ON User_favorite_Menu.Form_Id = Menu_Master.Form_Id Where isFavorite = 1 AND RegisteredModule = 1 and User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY User_favorite_Menu.ORDER_No");
            // With no rows the list is not bound and shows nothing.
            if (dtlFavorite.Rows.Count > 0)
            {
                dlFavorite.DataSource = dtlFavorite;
                dlFavorite.DataBind();
            }
        }
    }

    /// <summary>
    /// After a register control is used like NotAsyncPostBackTrigger 
    /// or PostbackTriger in update panel the scriptManager object comes
    /// into play. This is the ScriptManager object we are registering 
    /// PostBackControl with.
    /// </summary>
    public void registerpostback(System.Web.UI.Control trigger)
    {
        // A control registered here makes a full postback, not an asynchronous one, even when it
        // sits inside an UpdatePanel.
        ScriptManager1.RegisterPostBackControl(trigger);
    }

    /// <summary>
    /// Display error message
    /// </summary>
    public void DisplayError(string error)
    {
        // Show Error 
        ShowError.Visible = true;
        // Set the label to the error value passed in 
        ErrorMessage.Text = error;
    }

    /// <summary>
    /// Display html message
    /// </summary>
    public void DisplayMessage(string message)
    {
        // Turn on the panel showing the user feedback message 
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    #endregion

    #region Events
    /// <summary>
    /// Both panels and both texts are reset together, whichever of the two was shown.
    /// </summary>
    protected void Timer1_Tick(object sender, System.EventArgs e)
    {
        // Set both of the user feedback messages to invisible 
        ShowMessage.Visible = ShowError.Visible = false;
        // Clear out both values 
        ErrorMessage.Text = lblMessage.Text = string.Empty;
    }
    #endregion

    #region Binding Methods/Functions
    protected void BindMenu()
    {
        DataTable dtbl = new DataTable();
        // User id "1" sees every registered menu item, ordered by a fixed rank of Menu_Type, with
        // "MASTER" first and unknown types last. When Sub_Menu_Name is null, Menu_Name fills the
        // Sub_Menu_Type column and Menu_Name becomes null.
        if (Convert.ToString(Session["UserId"]) == "1")
        {
            dtbl = functionClassObj.GetData("SELECT  Left_Icon_Url,Menu_Type,ISNULL(Convert(Varchar,Sub_Menu_Name),Menu_Name) Sub_Menu_Type,CASE WHEN Sub_Menu_Name IS NULL THEN NULL ELSE Menu_Name END Menu_Name,'../Admin/'+Form_Url Form_Url  FROM Menu_Master WHERE RegisteredModule = 1 AND Menu_Type IS NOT NULL ORDER BY CASE WHEN Menu_Type = 'MASTER' THEN 1 WHEN Menu_Type = 'Transaction' THEN 2 WHEN Menu_Type = 'TMSMaster' THEN 3 WHEN Menu_Type = 'CMSMaster' THEN 4 WHEN Menu_Type = 'CaseAssignment' THEN 5 WHEN Menu_Type = 'Attendance' THEN 6 WHEN Menu_Type = 'Report' THEN 7 ELSE 8 END,Menu_Master.Sub_Menu_Type,Order_No");
        }
        else
        {
            // Other users see only the forms their Rights_Master rows mark with Form_Open = 1.
            dtbl = functionClassObj.GetData("SELECT Left_Icon_Url,Menu_Type,Sub_Menu_Type,Menu_Name ,'../Admin/'+Form_Url Form_Url  FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id WHERE Form_Open = 1 AND User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY Sub_Menu_Type,Order_No");
        }
        // The Home row goes to index 0 so it shows first. Its other columns stay DBNull.
        var newRow = dtbl.NewRow();
        newRow["Menu_Type"] = "Home";
        newRow["Form_Url"] = "../Admin/QuickLinks.aspx";
        dtbl.Rows.InsertAt(newRow, 0);

        Menu1.DataSource = dtbl;
        // The pipe-separated fields give the menu levels: a row "MASTER | Setup | Users" nests
        // Users under Setup under MASTER.
        Menu1.DataFields = "Menu_Type|Sub_Menu_Type|Menu_Name";

        // These bindings copy each row's Form_Url into the item's NavigateUrl and its
        // Left_Icon_Url into the item's left icon.
        DataBinding binding = new DataBinding();
        DataBinding bindingIcon = new DataBinding();
        binding.DataField = "Form_Url";
        binding.Property = "NavigateUrl";
        bindingIcon.DataField = "Left_Icon_Url";
        bindingIcon.Property = "LeftIcon-Url";
        Menu1.EnableKeyboardNavigation = true;
        Menu1.Bindings.Add(binding);
        Menu1.Bindings.Add(bindingIcon);
        Menu1.DataBind();
    }
    #endregion

}
