/*
 * Looks up a phone number over HTTP and writes the result as a JSON envelope with Message, Error
 * and Data fields. Page_Load requires the "querystring" parameter and passes it to the
 * one-argument SearchMobileNo. The three-argument overload instead records a call row and writes a
 * status code. Both build SQL text through the two quoting helpers.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class call_details_addinfo_api1 : System.Web.UI.Page
{
    public call_details_addinfo_api1()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without the parameter the request ends here with Message 202 and an empty Data string.
        if (Request.QueryString["querystring"] == null)
        {
            Response.Write("{\"Message\":\"202\" ,\"Error\":\"QueryString is required\",\"Data\":\"[]\"}");
            return;
        }
        SearchMobileNo(Request.QueryString["querystring"].ToString());
    }

    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    private static string SqlIdentifier(string value)
    {
        // Keeps only letters, digits and underscores, so a Pid of "7-a" becomes "7a".
        return value == null ? null : new string(value.Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
    }

    public void SearchMobileNo(string MobileNo, string Pid, string did_no)
    {
        try
        {
            FunciotnClass obj = new FunciotnClass();
            // With Pid "7", the table checked is process_7_master. A number absent there is logged
            // with status 404, and one present with 202. The query returns that code for
            // Response.Write.
            string result = obj.ExecuteScalarString("IF NOT EXISTS (SELECT 1 FROM process_" + SqlIdentifier(Pid) + "_master WHERE Phone_No='" + SqlEscape(MobileNo.Trim()) + "') begin " +
                " insert into Call_Details_addinfo(phone_no,did_no,call_status,call_time) values ('" + SqlEscape(MobileNo.Trim()) + "','" + SqlEscape(did_no.Trim()) + "','404',getdate()) select 404 end else" +
                " insert into Call_Details_addinfo(phone_no,did_no,call_status,call_time) values ('" + SqlEscape(MobileNo.Trim()) + "','" + SqlEscape(did_no.Trim()) + "','202',getdate()) select 202");
            Response.Write(result);
        }
        catch (Exception ex)
        {
            FunciotnClass obj = new FunciotnClass();
            Response.Write(ex.Message);
        }

    }

    public void SearchMobileNo(string querystring)
    {
        try
        {
            // TOP 1 with ORDER BY Last_Call_Time DESC returns only the most recently called row
            // that has Dialed=1.
            string sql = "SELECT TOP 1 PM.* FROM Process_1_Master PM JOIN Campaign_1_Mapping CM ON PM.Master_Id=CM.Customer_Id WHERE Phone_No='" + SqlEscape(querystring) + "' AND Dialed=1 ORDER BY Last_Call_Time DESC ";
            FunciotnClass obj = new FunciotnClass();
            DataTable dt1 = obj.GetData(sql);
            Response.Write("{\"Message\":\"101\" ,\"Error\":\"\",\"Data\":" + Newtonsoft.Json.JsonConvert.SerializeObject(dt1) + "}");
        }
        catch (Exception ex)
        {
            // Data here is the string "[]", not an array, and ex.Message is inserted without JSON
            // escaping.
            Response.Write("{\"Message\":\"404\" ,\"Error\":\"" + ex.Message + "\",\"Data\":\"[]\"}");
        }
    }
}
