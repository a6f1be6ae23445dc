/*
 * Records one after-save log row per request: nine query-string values are quote-doubled,
 * concatenated into an INSERT on OmniLog_AfterSave and run through FunctionClassObj, and the page
 * then answers with the plain text SUCCESS.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class omniaftersave : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj=new FunciotnClass();
    
    protected void Page_Load(object sender, EventArgs e)
    {

        // A missing parameter makes SqlText return null, which C# string concatenation turns into
        // an empty string, so that column receives '' rather than NULL.
        FunctionClassObj.ExecuteCommand("INSERT INTO OmniLog_AfterSave(CallFrom,PhoneNo,EmailId,PID,LogId,Disposition,ClientName,CID,Remarks)" +
            "VALUES('" + SqlText(Request.QueryString["CallFrom"]) + "'" +
            ",'" + SqlText(Request.QueryString["PhoneNo"]) + "'" +
            ",'" + SqlText(Request.QueryString["EmailId"]) + "'" +
            ",'" + SqlText(Request.QueryString["PID"]) + "'" +
            ",'" + SqlText(Request.QueryString["LogId"]) + "'" +
            ",'" + SqlText(Request.QueryString["Disposition"]) + "'" +
            ",'" + SqlText(Request.QueryString["ClientName"]) + "'" +
            ",'" + SqlText(Request.QueryString["CID"]) + "'" +
            ",'" + SqlText(Request.QueryString["Remarks"]) + "')");

        Response.Write("SUCCESS");
    }

    private static string SqlText(string value)
    {
        // Doubling each apostrophe keeps it literal inside the quoted SQL value, so O'Neil becomes
        // O''Neil.
        return value == null ? null : value.Replace("'", "''");
    }
}
