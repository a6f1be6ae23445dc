/*
 * Builds an admin report of user log entries, filtered by date range, user and description text.
 * On first load, Page_Load fills the user list and defaults the From date to today.
 * btnSearch_Click turns each filled field into an AND clause, escaping quoted values with
 * EscapeSql. Each date operator must pass ComparisonOperator. It then binds the query result to
 * GridView1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;



public class Admin_User_Log_Report : MyDataPage, IRequiresSessionState
{
    protected DropDownList ddlFromDate;
    protected TextBox Rec_Dt_From;
    protected AjaxControlToolkit.CalendarExtender Rec_Dt_From_CalendarExtender;
    protected DropDownList ddlToDate;
    protected TextBox Rec_Dt_To;
    protected AjaxControlToolkit.CalendarExtender Rec_Dt_To_CalendarExtender;
    protected DropDownList User_Name;
    protected TextBox Desc;
    protected ImageButton btnSearch;
    protected GridView GridView1;
    protected Image ItemImage;
    protected Panel pnlItemImage;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
   
    #region Properties
    protected DefaultProfile Profile
    {
        get { return this.Context.Profile as DefaultProfile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip this so the user's chosen filters and dates are not reset.
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref User_Name, "SELECT User_Id,USER_NAME FROM USER_MASTER order by 1");
            // The day-first text is the same form the search later passes through ConvertMdy.
            Rec_Dt_From.Text = DateTime.Now.ToString("d/MM/yyyy");
        }
    }

    protected void btnSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Each clause starts with " AND " so it can be appended after the query's "WHERE 1=1" in
        // any combination.
        string criteria = "";
        if (Rec_Dt_From.Text != "")
        {
            criteria = criteria + " AND Log_Date " + ComparisonOperator(ddlFromDate.SelectedValue) + "'" + EscapeSql(FunctionClassObj.ConvertMdy(Rec_Dt_From.Text)) + "'";
        }
        if (Rec_Dt_To.Text != "")
        {
            criteria = criteria + " AND Log_Date " + ComparisonOperator(ddlToDate.SelectedValue) + "'" + EscapeSql(FunctionClassObj.ConvertMdy(Rec_Dt_To.Text)) + "'";
        }
        // Index 0 never becomes a user filter, so that first entry leaves all users in the report.
        if (User_Name.SelectedIndex > 0)
        {
            criteria = criteria + " AND User_Log.User_Id ='" + EscapeSql(User_Name.SelectedValue) + "'";
        }
        if (Desc.Text != "")
        {
            criteria = criteria + " AND Log_Desc LIKE '%" + EscapeSql(Desc.Text.Trim()) + "%'";
        }

        // Rows are numbered by LOG_DATE, and the date (style 103) and time (style 108) are joined
        // into one text column.
        GridView1.DataSource = FunctionClassObj.GetData("SELECT Row_Number() OVER(ORDER BY LOG_DATE) [SrNo.],USER_NAME [User],Convert(varchar,LOG_DATE,103)+' '+Convert(varchar,Log_date,108) [Log Date],LOG_DESC [Desc.] FROM USER_LOG JOIN USER_MASTER ON User_MAster.User_Id=USer_Log.User_id WHERE 1=1 " + criteria);
        GridView1.DataBind();
    }

    private static string EscapeSql(string value)
    {
        // Doubling single quotes keeps values inside their SQL string literals; null is returned
        // unchanged.
        return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Only listed operators are spliced into the SQL; anything else throws, ending the search
    /// before any query runs.
    /// </summary>
    private static string ComparisonOperator(string value)
    {
        string op = value == null ? "" : value.Trim();
        switch (op)
        {
            case "=":
            case "<":
            case ">":
            case "<=":
            case ">=":
            case "<>":
            case "!=":
                return " " + op + " ";
            default:
                throw new ArgumentOutOfRangeException("value", "Unsupported comparison operator.");
        }
    }

    public Admin_User_Log_Report()
    {
    }
}
