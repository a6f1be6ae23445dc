/*
 * Serves a POST-only JSON endpoint that checks a Basic Authorization header, reads optional
 * FromDate, ToDate and PID from the body, validates them, and returns the rows of a parameterised
 * database call as JSON. Page_Load runs the checks in a fixed order (method, header present,
 * header value, non-empty body, then field checks), and each failure writes one response and
 * stops. SetResponse is the single exit point for every outcome, and any exception is logged to a
 * table with the raw request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Net;
using System.IO;
using System.Text;
using System.Data;
public partial class Evladex_reverseapiotpsale : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string UserId = "YOUR_USER_ID";
    string password = "YOUR_PASSWORD";
    string content = "";
    string ProcName = "";
    /// <summary>
    /// Upper limit on the inclusive number of days between FromDate and ToDate.
    /// </summary>
    private int MaxDayReport = 10000;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The body is read before any check, so it is available to the error log in the catch
        // block.
        using (StreamReader stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            content = stream.ReadToEnd();
        }
        if (Request.HttpMethod.ToUpper() != "POST")
        {
            SetResponse("Only post method allowed", "401", null);
            return;
        }

        if (string.IsNullOrEmpty(Request.Headers["Authorization"]))
        {
            SetResponse("Authorization header not found", "402", null);
            return;
        }
        // The header must equal "Basic " plus the Base64 of the ASCII text "UserId:password"
        // exactly; any difference in case or spacing is rejected.
        if (Request.Headers["Authorization"] != ("Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(UserId + ":" + password))))
        {
            SetResponse("invalid Authorization", "402", null);
            return;
        }        

        if (string.IsNullOrEmpty(content))
        {
            SetResponse("No data post", "403", null);
            return;
        }
       
        try
        {
            clsDataformat Obj = JsonConvert.DeserializeObject<clsDataformat>(content);
            // IsDate accepts whatever Convert.ToDateTime parses under the current culture, so the
            // MM-dd-yyyy format named in the message is not enforced.
            if (!string.IsNullOrEmpty(Obj.FromDate) && IsDate(Obj.FromDate) == false)
            {
                SetResponse("Invalid FromDate(MM-dd-yyyy)", "405", null);
            }
            else if (!string.IsNullOrEmpty(Obj.ToDate) && IsDate(Obj.ToDate) == false)
            {
                SetResponse("Invalid ToDate(MM-dd-yyyy)", "405", null);
            }
            else if (!string.IsNullOrEmpty(Obj.PID) && (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process Where PId=" + FunctionClassObj.StringToInt(Obj.PID))) <= 0)
            {
                SetResponse("Invalid PID", "405", null);
            }            
            else
            {
                DataTable dt;
                if(!string.IsNullOrEmpty(Obj.FromDate) && !string.IsNullOrEmpty(Obj.ToDate) && IsDate(Obj.FromDate) == true && IsDate(Obj.ToDate) == true)
                {
                    DateTime todate = Convert.ToDateTime(Obj.ToDate);
                    TimeSpan diffresult = todate.Subtract(Convert.ToDateTime(Obj.FromDate));
                    // The span is counted inclusively: the 1st to the 10th of a month gives Days =
                    // 9, counted as 10.
                    if ((diffresult.Days + 1) > MaxDayReport)
                    {
                        SetResponse("max " + MaxDayReport + " report allowed", "405", null);
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(Obj.FromDate) && !string.IsNullOrEmpty(Obj.ToDate) && IsDate(Obj.FromDate) == true && IsDate(Obj.ToDate) == true)
                {
                    DateTime todate = Convert.ToDateTime(Obj.ToDate);
                    TimeSpan diffresult = todate.Subtract(Convert.ToDateTime(Obj.FromDate));
                    // A ToDate earlier than FromDate gives a negative Days value, which has
                    // already passed the maximum check above and is rejected here.
                    if (diffresult.Days < 0)
                    {
                        SetResponse("ToDate cant be less than FromDate", "405", null);
                        return;
                    }
                }
                // Missing fields are sent as empty quoted arguments, and single quotes in supplied
                // values are doubled.
                dt = FunctionClassObj.GetData(ProcName +" '" + (string.IsNullOrEmpty(Obj.FromDate)?"": Obj.FromDate.Replace("'", "''")) + "','" + (string.IsNullOrEmpty(Obj.ToDate) ? "" : Obj.ToDate.Replace("'", "''")) + "','" + (string.IsNullOrEmpty(Obj.PID) ? "" : Obj.PID.Replace("'", "''")) + "'");
                // Both branches return the table; 202 signals an empty result rather than an
                // error.
                if (dt.Rows.Count > 0)
                {
                    SetResponse("success", "200", dt);
                }
                else
                {
                    SetResponse("no record found", "202", dt);
                }
            }  
        }
        catch (Exception ex)
        {
            // Malformed JSON or a body that deserialises to null also ends up here, and the caller
            // only sees a generic message.
            FunctionClassObj.ExecuteCommand("Insert INTO OTP_Reverse_API_Log(LogDate,Request,error)values(GETDATE(),'" + content.Replace("'", "''") + "','" + ex.ToString().Replace("'", "''") + "')");
            SetResponse("there is some error", "500", null);
        }
    }
    /// <summary>
    /// The status code travels inside the JSON body, and the HTTP status is not set here. The
    /// response is not ended either, so callers must return after calling this.
    /// </summary>
    public void SetResponse(String msg, String scode, DataTable dt)
    {
        var MyJsonResponse = new { msg, scode, dt };
        String jsonstring = JsonConvert.SerializeObject(MyJsonResponse, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(jsonstring);
    }
    /// <summary>
    /// Reports whether the string parses as a date, using the exception as the signal of failure.
    /// </summary>
    public bool IsDate(string stringDate)
    {
        bool isDate = false;
        try
        {
            DateTime dt = Convert.ToDateTime(stringDate);
            isDate = true;
        }
        catch (Exception)
        {
            isDate = false;
        }
        return isDate;
    }
    public class clsDataformat
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string PID { get; set; }
    }
}
