/*
 * Backs a ticket search page. Page_Load sends the visitor to the login page when there is neither
 * a session login nor a CustomerId query value. When only CustomerId is present, it rebuilds the
 * login session from stored agent credentials, and on the first request it fills the filter lists.
 * btnSearch_Click calls getdata, which turns each filled filter into a SQL condition, limits which
 * tickets the login may see, sorts by OrderBy and binds the result grid. Session["sManagerOfId"],
 * written in Page_Load, must exist before getdata runs, and Category changes rebind the
 * sub-category list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Implements IRequiresSessionState so that the Session values used for login, queue and hierarchy
/// data can be read and written during the request.
/// </summary>
public class TMSSearchTickets : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.HtmlControls.HtmlHead Head;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.LoginName LoginName1;
    protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::System.Web.UI.WebControls.HyperLink Report;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
    protected global::System.Web.UI.WebControls.LoginStatus LoginStatus2;
    protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    protected global::System.Web.UI.WebControls.TextBox Ticket_Id;
    protected global::System.Web.UI.WebControls.TextBox Customer_id;
    protected global::System.Web.UI.WebControls.TextBox Start_Date;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected global::System.Web.UI.WebControls.TextBox Start_Date_to;
    protected global::AjaxControlToolkit.CalendarExtender Start_Date_To_CalendarExtender;
    protected global::System.Web.UI.WebControls.DropDownList Ticket_Status;
    protected global::System.Web.UI.WebControls.DropDownList Ticket_Priority;
    protected global::System.Web.UI.WebControls.DropDownList Ticket_Queue;
    protected global::System.Web.UI.WebControls.DropDownList Agent_Name;
    protected global::System.Web.UI.WebControls.TextBox FollowUpDateFrom;
    protected global::AjaxControlToolkit.CalendarExtender FollowUpDateFrom_CalendarExtender;
    protected global::System.Web.UI.WebControls.TextBox FollowUpDateTo;
    protected global::AjaxControlToolkit.CalendarExtender FollowUpDateTo_CalendarExtender;
    protected global::System.Web.UI.WebControls.DropDownList Category;
    protected global::System.Web.UI.WebControls.DropDownList SUB_Category;
    protected global::System.Web.UI.WebControls.TextBox Phone_No;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoClosed;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoLocked;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoAssigned;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.GridView gvSearchResult;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// A single helper instance handles every database call, dropdown binding and string-to-number
    /// or date conversion on this page. ASP.NET builds a new page object for each request, so the
    /// helper is not shared between requests.
    /// </summary>
    private FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Sort expression appended after ORDER BY in getdata. It is kept in ViewState so it survives
    /// postbacks, and it falls back to the ticket start date when nothing is stored.
    /// </summary>
    public string OrderBy {
        get {
            if((this.ViewState["OrderBy"]!= null)) {
                return this.ViewState["OrderBy"].ToString();
            }
            else {
                return "TMS_Ticket_Master.Start_Date";
            }
        }
        set {
            this.ViewState["OrderBy"] = value;
        }
    }
    /// <summary>
    /// Typed view of the request's profile object; the cast fails if the context profile is not a
    /// DefaultProfile.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    /// <summary>
    /// Typed view of the running application instance, cast to the site's global application class.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Runs on every request, including postbacks. Session restoration happens before the
    /// IsPostBack check, so a lost session is rebuilt even on a search postback.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        // Both conditions must be missing to redirect; a CustomerId in the query string lets a
        // request without a session login continue to the re-login block below.
        if (((Session["iLoginId"] == null) 
                    && (Request.QueryString["CustomerId"] == null))) {
            // Response.Redirect with a single argument ends the response, so the remaining
            // Page_Load code does not run for this request.
            Response.Redirect("~/TMS/TMSLogin.aspx");
        }
        else {
            if ((Session["iLoginId"] == null)) {
                // Looks up an active login matching the Agent_Name and Agent_Pwd session values,
                // with single quotes doubled inside the literals. An empty session value becomes
                // an empty string through Convert.ToString and then matches no row.
                DataTable udtLogin = FunciotnClassObj.GetData(("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master" +
                            " WHERE isActive = 1 AND Login_Name = \'" + System.Convert.ToString(Session["Agent_Name"]).Replace("\'", "\'\'") + "\' AND Login_Password = \'" + System.Convert.ToString(Session["Agent_Pwd"]).Replace("\'", "\'\'") + "\'"));
                // A match copies the login id, email, name, page size and refresh interval into
                // Session; otherwise the visitor is redirected to log in.
                if ((udtLogin.Rows.Count > 0)) {
                    Session["iLoginId"] = udtLogin.Rows[0]["Login_Id"].ToString();
                    Session["sAgentAccountId"] = udtLogin.Rows[0]["Email_Id"].ToString();
                    Session["sLoginName"] = udtLogin.Rows[0]["Login_Name"].ToString();
                    Session["iRecordsPerPage"] = udtLogin.Rows[0]["Records_Per_Page"].ToString();
                    Session["iRefreshInterval"] = udtLogin.Rows[0]["Refresh_Interval"].ToString();
                    // Starts with "0" so the list is never empty when used in an IN clause. For
                    // example, visible queues 3 and 7 give "0,3,7".
                    string _SharingGroup = "0";
                    DataTable _SharingTable = FunciotnClassObj.GetData(("SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + (udtLogin.Rows[0]["Login_Id"].ToString() + "")));
                    for (int i = 0; (i < _SharingTable.Rows.Count); i = (i + 1)) {
                        _SharingGroup = (_SharingGroup + ("," + (_SharingTable.Rows[i]["Queue_Id"].ToString() + "")));
                    }
                    Session["sQueueId"] = _SharingGroup;
                    // A recursive CTE walks Manager_Id links downward from the current login and
                    // collects that login plus every direct and indirect report. FOR XML PATH then
                    // joins them as ",5,9,12", and the leading "0" makes "0,5,9,12". That list is
                    // what getdata uses to limit ticket visibility.
                    string _CSV = ("0" + FunciotnClassObj.ExecuteScalarString(("WITH DTE " +
                                    " AS " +
                                    " (" +
                                    "     SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) +
                                    "     UNION ALL " +
                                    "     SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id " +
                                    "     FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id" +
                                    "\t )" +
                                    "  SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ")));
                    Session["sManagerOfId"] = _CSV;
                }
                else {
                    Response.Redirect("~/TMS/TMSLogin.aspx");
                }
            }
            // Dropdowns and page details are filled only on the first request; postbacks keep the
            // user's selections through view state.
            if ((IsPostBack == false)) {
                // The Company_Setup module value passes through the helper's EncryptString and
                // StringToInt. A result below 2 registers a script that closes the browser window,
                // while the rest of the page still loads.
                int _SW_Modules = FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup")));
                if ((_SW_Modules < 2)) {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                }
                // Recomputes the manager list on every first load, even when the re-login block
                // above has just set it, so a fresh page always reflects the current hierarchy.
                string _CSV = ("0" + FunciotnClassObj.ExecuteScalarString(("WITH DTE " +
                                " AS " +
                                " (" +
                                "     SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) +
                                "     UNION ALL " +
                                "     SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id " +
                                "     FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id" +
                                "\t )" +
                                "  SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ")));
                Session["sManagerOfId"] = _CSV;
                FunciotnClassObj.BindDropDown(ref Ticket_Status, "SELECT Status_Id,Status_Name FROM TMS_Status_Master ORDER BY Order_No");
                FunciotnClassObj.BindDropDown(ref Ticket_Priority, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master ORDER BY Order_No");
                FunciotnClassObj.BindDropDown(ref Ticket_Queue, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master ORDER BY Queue_Name");
                FunciotnClassObj.BindDropDown(ref Category, "SELECT TMS_Category_Id,TMS_Category_Name FROM TMS_Ticket_Category_Master ORDER BY 1");
                // Agent choices are the current login plus its active direct reports only; UNION
                // removes duplicates and the list is sorted by name. Deeper reports included in
                // sManagerOfId do not appear here.
                FunciotnClassObj.BindDropDown(ref Agent_Name, ("SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + (FunciotnClassObj.StringToInt(System.Convert.ToString(Session["iLoginId"])) + (" UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + (FunciotnClassObj.StringToInt(System.Convert.ToString(Session["iLoginId"])) + " ORDER BY Login_Name")))));
                // A CustomerId from the query string is normalised through StringToInt before
                // being shown, so getdata later filters on that customer when the value is above
                // zero.
                if ((Request.QueryString["CustomerId"] != null)) {
                    Customer_id.Text = FunciotnClassObj.StringToInt(System.Convert.ToString(Request.QueryString["CustomerId"])).ToString();
                }
                // Footer version, developer link, logo and title details come from the helper and
                // the Company_Setup table.
                lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
                HyperLink4.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
                HyperLink4.Text = ("Developed By " + FunciotnClassObj.DevelopedBy());
                Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
                this.Title = (this.Title + " " + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup"));
            }
        }
    }
    /// <summary>
    /// Before logout, points the logout redirect at the login page with Action=Logout and the
    /// current login id, read from Session while it still exists.
    /// </summary>
    protected void LoginStatus2_LoggingOut(object sender, System.Web.UI.WebControls.LoginCancelEventArgs e) {
        string _LoginId = System.Convert.ToString(Session["iLoginId"]);
        LoginStatus2.LogoutPageUrl = "TMSLogin.aspx?Action=Logout&LoginId=" + _LoginId;
    }
    protected void btnSearch_Click(object sender, System.EventArgs e) {
        getdata();
    }
    /// <summary>
    /// Starts from "WHERE 1 = 1" so that every filter can be appended uniformly as " AND ...".
    /// Empty fields add nothing, so with no filters all tickets are returned, subject to the
    /// visibility rule below. The displayed ticket id joins prefix, number and suffix, and dates
    /// use SQL Server convert styles 100 and 103.
    /// </summary>
    public void getdata() {
        string qry = "SELECT Ticket_Prefix + \'\' + Convert(Varchar,Ticket_Id) + \'\' + Ticket_Suffix Ticket_Id,Phone_No,Convert(Varchar,Start_Date,100) [Start_Date],[FROM] + \'(\' + Start_Mode + \')\' Start_Mode,[Subject],Status_Name,Priority_Name,Queue_Name,Login_Name Agent_Name,Convert(Varchar,Last_Updated_On,100) Last_Updated_On,Convert(Varchar,FollowUpDate,103) FollowUpDate"
                    + " FROM TMS_Ticket_Master " +
                    " LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id" +
                    " LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id" +
                    " LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id" +
                    " LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To " +
                    " WHERE 1 = 1 ";
        // Quotes are stripped before the emptiness test, so a box holding only quotes and spaces
        // adds no filter.
        if ((!string.IsNullOrEmpty(Ticket_Id.Text.Replace("\'", "").Trim()) == true)) {
            qry = (qry + (" AND Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text.Replace("\'", "").Trim())));
        }
        if ((!string.IsNullOrEmpty(Phone_No.Text.Replace("\'", "").Trim()) == true)) {
            qry = (qry + (" AND Phone_No = \'" + (Phone_No.Text.Replace("\'", "").Trim() + "\'")));
        }
        // A customer id that does not parse to a number above zero is ignored rather than
        // filtering.
        if ((FunciotnClassObj.StringToInt(Customer_id.Text) > 0)) {
            qry = (qry + (" AND Customer_Id = " + FunciotnClassObj.StringToInt(Customer_id.Text)));
        }
        // Both start-date bounds are inclusive. The entered text is converted by DateToMDY and
        // compared as a quoted literal.
        if ((string.IsNullOrEmpty(Start_Date.Text.Trim()) == false)) {
            qry = (qry + (" AND Start_Date >= \'" + (FunciotnClassObj.DateToMDY(Start_Date.Text.Replace("\'", "").Trim()) + "\'")));
        }
        if ((string.IsNullOrEmpty(Start_Date_to.Text.Trim()) == false)) {
            qry = (qry + (" AND Start_Date <= \'" + (FunciotnClassObj.DateToMDY(Start_Date_to.Text.Replace("\'", "").Trim()) + "\'")));
        }
        // Index 0 in each dropdown is treated as "no filter"; any later item adds an equality test
        // on its numeric value.
        if ((Ticket_Status.SelectedIndex > 0)) {
            qry = (qry + (" AND TMS_Ticket_Master.Status_Id = " + FunciotnClassObj.StringToInt(Ticket_Status.SelectedValue)));
        }
        if ((Ticket_Priority.SelectedIndex > 0)) {
            qry = (qry + (" AND TMS_Ticket_Master.Priority_Id = " + FunciotnClassObj.StringToInt(Ticket_Priority.SelectedValue)));
        }
        if ((Ticket_Queue.SelectedIndex > 0)) {
            qry = (qry + (" AND TMS_Ticket_Master.Queue_Id = " + FunciotnClassObj.StringToInt(Ticket_Queue.SelectedValue)));
        }
        if ((Agent_Name.SelectedIndex > 0)) {
            qry = (qry + (" AND TMS_Ticket_Master.Assigned_To = " + FunciotnClassObj.StringToInt(Agent_Name.SelectedValue)));
        }
        if ((FollowUpDateFrom.Text != "")) {
            qry = (qry + (" AND FollowUpDate >= \'" + (FunciotnClassObj.DateToMDY(FollowUpDateFrom.Text.Replace("\'", "").Trim()) + "\'")));
        }
        if ((FollowUpDateTo.Text != "")) {
            qry = (qry + (" AND FollowUpDate <= \'" + (FunciotnClassObj.DateToMDY(FollowUpDateTo.Text.Replace("\'", "").Trim()) + "\'")));
        }
        // Each radio list uses index 0 for no filter and indexes 1 and 2 for opposite conditions.
        // For isAssigned and isChecked, NULL is counted as 0.
        if ((rdoAssigned.SelectedIndex == 1)) {
            qry += " AND TMS_Ticket_Master.isAssigned = 1 ";
        }
        if ((rdoAssigned.SelectedIndex == 2)) {
            qry += " AND (TMS_Ticket_Master.isAssigned = 0 OR TMS_Ticket_Master.isAssigned IS NULL) ";
        }
        // Closed means the status type is 'Final Status'. Index 2 keeps only those tickets and
        // index 1 excludes them.
        if ((rdoClosed.SelectedIndex == 2)) {
            qry += " AND TMS_Ticket_Master.Status_Id IN (SELECT Status_Id FROM TMS_Status_Master WHERE Status_Type = \'Final Status\') ";
        }
        if ((rdoClosed.SelectedIndex == 1)) {
            qry += " AND TMS_Ticket_Master.Status_Id NOT IN (SELECT Status_Id FROM TMS_Status_Master WHERE Status_Type = \'Final Status\') ";
        }
        // Category and sub-category filters compare by name columns, with single quotes in the
        // selected value doubled.
        if ((Category.SelectedIndex > 0)) {
            qry = (qry + (" AND Category_Name=\'" + (Category.SelectedValue.Replace("\'", "\'\'") + "\'")));
        }
        if ((SUB_Category.SelectedIndex > 0)) {
            qry = (qry + (" AND Sub_Category_Name=\'" + (SUB_Category.SelectedValue.Replace("\'", "\'\'") + "\'")));
        }
        if ((rdoLocked.SelectedIndex == 1)) {
            qry = (qry + (" AND TMS_Ticket_Master.isChecked = 1 "));
        }
        if ((rdoLocked.SelectedIndex == 2)) {
            qry = (qry + (" AND (TMS_Ticket_Master.isChecked = 0 OR TMS_Ticket_Master.isChecked IS NULL) "));
        }
        // The count is above zero only when this login has Can_View_All_Ticket set to 0 or NULL.
        // Such logins see unassigned tickets plus tickets assigned to themselves or anyone below
        // them in sManagerOfId, for example Assigned_To IN (0,5,9,12).
        if ((FunciotnClassObj.ExecuteScalar(("SELECT Count(Can_View_All_Ticket) FROM TMS_Login_Master WHERE (Can_View_All_Ticket=0 OR Can_View_All_Ticket IS NULL) AND Login_Id=" + Session["iLoginId"].ToString())) > 0)) {
            qry = (qry + (" AND (TMS_Ticket_Master.Assigned_To IS NULL OR TMS_Ticket_Master.Assigned_To IN (" + (Session["sManagerOfId"].ToString() + ")) ")));
        }
        // The ORDER BY clause is always appended, using the default start-date column when no sort
        // is stored.
        qry = (qry + (" ORDER BY " + OrderBy));
        System.Data.DataTable dt = FunciotnClassObj.GetData(qry);
        // With rows, the grid is shown and the message hidden; with none, the grid is hidden and
        // "0 Record(s) found." is displayed instead.
        if ((dt.Rows.Count > 0)) {
            gvSearchResult.Visible = true;
            ShowError.Visible = false;
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        else {
            gvSearchResult.Visible = false;
            ShowError.Visible = true;
            ErrorMessage.Text = "0 Record(s) found.";
        }
    }
    /// <summary>
    /// Reloads the sub-category list for the chosen category id. A placeholder or non-numeric
    /// selection is passed through StringToInt before being used in the query.
    /// </summary>
    protected void Category_SelectedIndexChanged(object sender, System.EventArgs e) {
        FunciotnClassObj.BindDropDown(ref SUB_Category, ("SELECT TMS_Sub_Category_Id,TMS_Sub_Category_Name FROM TMS_Ticket_Sub_Category_Master WHERE TMS_Category_Id=" + FunciotnClassObj.StringToInt(Category.SelectedValue)));
    }
}
