/*
 * Static page methods let client script fetch dashboard data; each runs a query through
 * FunciotnClass.GetData and returns the DataTable serialized by Json.NET as a JSON array of row
 * objects.
 */
using System;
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
    /// An empty override turns off the base check that throws when a control renders outside a
    /// server-side form.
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
        // Counts log rows per non-null CallStatus, giving one {StatusType, Counts} object per
        // distinct status.
        DataTable dt = FunctionClass1.GetData("SELECT CallStatus StatusType,Count(*) Counts FROM Process_1_Log Where Callstatus IS not null group by Callstatus");
        return JsonConvert.SerializeObject(dt);
    }
    [System.Web.Services.WebMethod]
    public static string GetDoctor(string Department)
    {
        FunciotnClass FunctionClass1 = new FunciotnClass();
        // Null becomes empty and each single quote is doubled, so O'Neil is sent as 'O''Neil'
        // inside the quoted argument.
        string DepartmentSafe = (Department ?? string.Empty).Replace("'", "''");
        DataTable dt = FunctionClass1.GetData("EXEC GetDoctor '" + DepartmentSafe + "'");
        return JsonConvert.SerializeObject(dt);
    }
}
