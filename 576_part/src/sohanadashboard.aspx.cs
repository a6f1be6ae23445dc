/*
 * Serves a dashboard page whose data comes from two static web methods. GetDashboard counts
 * Process_1_Log rows per CallStatus, narrowed by optional department, doctor and date filters.
 * GetDoctor returns the rows of the GetDoctor stored procedure for one department. Each builds a
 * new helper per call and returns its DataTable serialized to JSON by Json.NET; the page's load
 * and search handlers do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;

using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Net.Mail;

public partial class ObtanixDashboard : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    DataTable dt = new DataTable();

    /// <summary>
    /// Left empty so that server controls rendered outside a server form do not raise the base
    /// class's exception.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
      
    }

     
    [System.Web.Services.WebMethod]
    public static string GetDashboard(string Department, string Doctor, string FromDate, string ToDate)
    {
        FunciotnClass FunctionClass1 = new FunciotnClass();
        // each filter given narrows the calls counted: process 1's log fields Department and Doctor, and the days FromDate to ToDate (dd/MM/yyyy or yyyy-MM-dd), both whole
        string where = "";
        List<SqlParameter> parameters = new List<SqlParameter>();
        // Each fragment starts with AND so it chains after the fixed non-null test; values go in
        // as parameters rather than into the SQL text.
        if (!string.IsNullOrEmpty(Department)) { where += " AND Department = @Department"; parameters.Add(new SqlParameter("@Department", Department)); }
        if (!string.IsNullOrEmpty(Doctor)) { where += " AND Doctor = @Doctor"; parameters.Add(new SqlParameter("@Doctor", Doctor)); }
        if (!string.IsNullOrEmpty(FromDate)) { where += " AND Start_Time >= @FromDate"; parameters.Add(new SqlParameter("@FromDate", DateTime.Parse(FunctionClass1.DateToMDYDate(FromDate), CultureInfo.InvariantCulture))); }
        // One day is added and compared with < so the whole ToDate counts: a ToDate of day D
        // becomes the exclusive bound D+1 at midnight.
        if (!string.IsNullOrEmpty(ToDate)) { where += " AND Start_Time < @ToDate"; parameters.Add(new SqlParameter("@ToDate", DateTime.Parse(FunctionClass1.DateToMDYDate(ToDate), CultureInfo.InvariantCulture).AddDays(1))); }
        // With no filters, every row whose CallStatus is not null is counted, giving one row per
        // distinct status.
        DataTable dt = FunctionClass1.Query("SELECT CallStatus StatusType,Count(*) Counts FROM Process_1_Log Where Callstatus IS not null" + where + " group by Callstatus", parameters.ToArray());
        return JsonConvert.SerializeObject(dt);
    }
    [System.Web.Services.WebMethod]
    public static string GetDoctor(string Department)
    {
        FunciotnClass FunctionClass1 = new FunciotnClass();
        // A null department becomes an empty string, and each single quote is doubled so the value
        // stays inside the quoted literal.
        string DepartmentSafe = (Department ?? string.Empty).Replace("'", "''");
        DataTable dt = FunctionClass1.GetData("EXEC GetDoctor '" + DepartmentSafe + "'");
        return JsonConvert.SerializeObject(dt);
    }
}
