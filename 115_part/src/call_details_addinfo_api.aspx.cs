/*
 * Returns JSON from a page: Page_Load requires a "querystring" parameter, replies with Message 202
 * when it is absent, and otherwise passes its text to the one-argument SearchMobileNo. That method
 * writes the DataTable returned by FunciotnClass.GetData. The three-argument overload, which
 * Page_Load never calls, logs a Call_Details_addinfo row and writes 404 or 202.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

public partial class call_details_addinfo_api : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["querystring"] == null)
        {
            Response.Write("{\"Message\":\"202\" ,\"Error\":\"QueryString is required\",\"Data\":\"[]\"}");
            return;
        }
        SearchMobileNo(Request.QueryString["querystring"].ToString());
    }
    public void SearchMobileNo(String MobileNo, String Pid, String did_no)
    {
        try
        {
            FunciotnClass fc = new FunciotnClass();
            // Pid is spliced into the table name process_<Pid>_master, so it keeps only letters,
            // digits and underscores; a null Pid leaves process__master.
            String safePid = Pid == null ? null : Regex.Replace(Pid, "[^A-Za-z0-9_]", "");
            // Doubled single quotes keep each value inside its SQL literal; a null MobileNo or
            // did_no throws on Trim and reaches the catch.
            String safeMobileNo = MobileNo.Trim().Replace("'", "''");
            String safeDidNo = did_no.Trim().Replace("'", "''");
            String MobileNumner = fc.ExecuteScalarString("IF NOT EXISTS (SELECT 1 FROM process_" + safePid + "_master WHERE Phone_No='" + safeMobileNo + "') begin  insert into Call_Details_addinfo(phone_no,did_no,call_status,call_time) values ('" + safeMobileNo + "','" + safeDidNo + "','404',getdate()) select 404 end else insert into Call_Details_addinfo(phone_no,did_no,call_status,call_time) values ('" + safeMobileNo + "','" + safeDidNo + "','202',getdate()) select 202");
            Response.Write(MobileNumner);
        }
        catch (Exception ex)
        {
            FunciotnClass fc = new FunciotnClass();
            Response.Write(ex.Message);
        }
    }

    public void SearchMobileNo(String querystring)
    {
        try
        {
            FunciotnClass fc = new FunciotnClass();
            DataTable dtt = fc.GetData(@querystring);
            // Message 101 marks success, with Data as a JSON array of row objects.
            Response.Write("{\"Message\":\"101\" ,\"Error\":\"\",\"Data\":" + Newtonsoft.Json.JsonConvert.SerializeObject(dtt) + "}");
        }
        catch (Exception ex)
        {

            Response.Write("{\"Message\":\"404\" ,\"Error\":\"" + (ex.Message) + "\",\"Data\":\"[]\"}");
        }
    }
}
