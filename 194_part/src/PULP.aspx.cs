/*
 * An ASP.NET page that looks up author records by the PhoneNo query-string value and shows them in
 * grids. Every query runs on a linked MySQL server through T-SQL OPENQUERY. The first load fills
 * the app and email drop-downs and then calls GetData(""). Changing the app drop-down calls
 * GetData again with the chosen app id. GetData always rebinds the customer and login grids, but
 * binds the app grid only when an app id is passed or an email is selected, and binds the payment
 * grid only for an app id.
 */
using System;
using System.Data;
using System.Linq;

public partial class PULP_PULP : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if(Request.QueryString["PhoneNo"] != null)
            {
                // LIKE with a leading % matches numbers that end with the given value, so 12345
                // also matches 0012345. The doubled quotes become single quotes in the MySQL text.
                FunctionClassObj.BindDropDown(ref ddlApp,@" select * from OPENQUERY(MYSQLACCESS,'SELECT ad.id ,ad.summary  FROM app_data ad WHERE ad.author_id IN (SELECT id FROM author WHERE mobile LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'' OR phone_no LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'')')");
                // The query returns the address in two columns with the same value.
                FunctionClassObj.BindDropDown(ref ddlEmail,@"SELECT * from OPENQUERY(MYSQLACCESS,'SELECT Email_address,Email_address Email_address1 from author WHERE mobile LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'' OR phone_no LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"''')");
                // An empty app id skips the payment grid.
                GetData("");
            }
            else
            {
                // Without PhoneNo, no drop-down or grid is bound.
                lblMsg.Text = "Phone No. Required !!";
            }
        }
    }

    protected void ddlApp_SelectedIndexChanged(object sender, EventArgs e)
    {
        GetData(ddlApp.SelectedValue);
    }

    // Escapes a value for a string literal inside the MySQL query that is itself inside a T-SQL OPENQUERY literal.
    private static string EscapeForOpenQuery(string value)
    {
        // O'Neil becomes O''''Neil. T-SQL reads that as O''Neil, and MySQL then reads it as
        // O'Neil. Backslashes are doubled because MySQL treats a backslash as an escape.
        return value.Replace("\\", "\\\\").Replace("'", "''''");
    }
  
    public void GetData(string AppId)
    {
        
        // The rows are also kept in dtTemp so the author ids can be read from them below.
        gvCustDetail.DataSource = dtTemp = FunctionClassObj.GetData(@"SELECT * from OPENQUERY(MYSQLACCESS,'SELECT custid CustomerID,Id AuthorId,First_Name,Last_Name,Email_address EmailID,Alternate_Email AltEmail,Organisation_Name OrgName, Organisation_Size OrgSize,Country,PinCode,street Address,City,State,Mobile,Phone_No,Website,Fax  from author WHERE mobile LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'' OR phone_no LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"''')");
        gvCustDetail.DataBind();

        string appAuthId = "0";
        if (dtTemp.Rows.Count > 0)
        {
            // The true argument keeps only distinct AuthorId values.
            DataTable dtDistinctAuthList = dtTemp.DefaultView.ToTable(true, "AuthorId");
            if(dtDistinctAuthList.Rows.Count>0)
            {
                // This joins the ids into an IN list such as 7,12. Aggregate without a seed throws
                // on an empty sequence, which the row-count check above prevents.
                appAuthId = dtDistinctAuthList.AsEnumerable().Select(row => row["AuthorId"].ToString()).Aggregate((s1, s2) => s1 + "," + s2);

                // The last_login subquery picks one value, the latest updated (or created) time
                // across all apps of these authors, and repeats it on every row.
                gvloginDetail.DataSource = FunctionClassObj.GetData(@"Select * from openquery(MYSQLACCESS,'SELECT First_name,Last_name,created AS first_login,(SELECT (CASE WHEN updated IS NULL THEN created ELSE updated END) FROM app_data  WHERE author_id IN(" + appAuthId + ") ORDER BY updated DESC,created DESC LIMIT 1) AS last_login FROM  author WHERE id IN(" + appAuthId + ")')");
                gvloginDetail.DataBind();
            }
        }

        if (AppId == "" && ddlEmail.SelectedIndex <= 0)
            return;

        // The app filter comes from ddlApp.SelectedIndex, not from AppId. When no app is chosen,
        // 1=1 keeps the WHERE valid, so the AND clauses can follow. For example: 1=1 AND
        // Email_address='x' AND (mobile ... ).
        gvAppDetails.DataSource = FunctionClassObj.GetData(@"select * from OPENQUERY(MYSQLACCESS,'SELECT ad.id AppID,ad.author_id AuthorId,ad.summary AppNames,c.NAME AppType, aat.NAME AppCategory, (CASE WHEN published=0 THEN ''In Draft'' ELSE ''Published'' END) AS AppStatus, pp.plan_name PlanName,ad.created,ad.plan_expiry_date FROM app_data ad JOIN category c ON ad.category=c.id LEFT JOIN app_type aat ON ad.type_app=aat.id LEFT JOIN plans pp ON ad.plan_id=pp.id JOIN author ON author.id =ad.author_id WHERE " + (ddlApp.SelectedIndex > 0 ? "ad.id=" + ddlApp.SelectedValue : "1=1") + (ddlEmail.SelectedIndex > 0 ? " AND Email_address=''" + EscapeForOpenQuery(ddlEmail.SelectedValue) + "''" : "") + @" AND ( mobile LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'' OR phone_no LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'')')");
        gvAppDetails.DataBind();        

        if (AppId != "")
        {
            // Payment rows need a matching master_payment because of the inner join. The CASE
            // shows payment_done=1 as Yes and anything else as No.
            gvPaymentDetails.DataSource = FunctionClassObj.GetData(@"select * from OPENQUERY(MYSQLACCESS,'SELECT mp.order_id,ap.id AS author_payment_id,ap.app_id,pp.plan_name PlanName, pp.validity_in_days Duration, (CASE WHEN ap.payment_done=1 THEN ''Yes'' ELSE ''No'' END) AS payment_done FROM author_payment ap JOIN app_data ad ON ad.id=ap.app_id LEFT JOIN plans pp ON ap.plan_id=pp.id LEFT JOIN author_payment_details apd ON ap.id=apd.author_payment_id LEFT JOIN payment_type pt ON apd.payment_type_id=pt.id JOIN master_payment mp ON mp.id=ap.master_payment_id WHERE " + (ddlApp.SelectedIndex > 0 ? "ad.id=" + ddlApp.SelectedValue : "1=1") + " AND ap.author_id IN  (SELECT id FROM author WHERE mobile LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'' OR phone_no LIKE''%" + EscapeForOpenQuery(Request.QueryString["PhoneNo"].ToString()) + @"'')')");
            gvPaymentDetails.DataBind();
        }
    }

}
