/*
 * On first load, reads the user's export right for the process in the query string, fills the grid
 * from a stored-procedure call built from query-string values, and exports the grid to Excel when
 * export is allowed or the button is clicked.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public partial class Admin_viewdata : MyDataPage
{
    /// <summary>
    /// The empty override turns off the check that a control sits inside a server form, so
    /// rendering the grid on its own does not throw.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack != true)
        {
            // Quotes in the session user id are doubled and PID is converted to an integer, so
            // both stay inside their SQL literals.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Export_Data FROM Process_Rights WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND Process_Id = '" + FunctionClassObj.StringToInt(Request.QueryString["PID"]) + "'")))
            {
                btnExport.Visible = true;
            }
            else
            {
                btnExport.Visible = false;
            }


            // Users with export rights get the Excel file on first load; others only see the grid.
            GetData(btnExport.Visible ? "Excel" : "View");
        }

    }
    protected void btnExport_Click(object sender, EventArgs e)
    {
        GetData("Excel");

    }
    public void GetData(string type)
    {
        int PId = FunctionClassObj.StringToInt(Request.QueryString["PID"]);
        int CId = FunctionClassObj.StringToInt(Request.QueryString["CID"]);
        int FileId = FunctionClassObj.StringToInt(Request.QueryString["FileId"]);
        string rType = Request.QueryString["rType"];
        // rType goes into the call unquoted, so only letters, digits and underscores pass; a
        // missing or other value, such as "a;b", becomes the literal null.
        if (string.IsNullOrEmpty(rType) || !Regex.IsMatch(rType, "^[A-Za-z0-9_]+$"))
        {
            rType = "null";
        }
        // For example, PID=3, CID=4, FileId=5 and rType=Sales give "GETALLFILEDATA 3,4,5,Sales".
        string SqlString = "GETALLFILEDATA " + PId + "," + CId + "," + FileId + "," + rType;

        gvReport.DataSource = FunctionClassObj.GetData(SqlString);
        gvReport.DataBind();
        // The grid is bound before the export, so it holds the rows when written to the file.
        if (type == "Excel")
        {
            ExportData(gvReport, "Data.xls", "Excel");
        }
    }
}
