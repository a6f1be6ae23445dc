/*
 * Serves a JSON endpoint that returns SMS_LOG rows whose Log_Date falls in a date range posted in
 * the request body. Page_Load checks the HTTP method and then the Authorization header,
 * deserializes the body into ApiClass, queries through FunctionClassObj.GetData, and passes every
 * outcome to SetResponse. Any exception, including malformed JSON, ends in the "301" reply.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data;
using System.Globalization;
using Newtonsoft.Json;

public partial class dortenoapi : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    private string tablelastUpdate = "tblLastUpdate";
    private string tableLog = "SMS_LOG";
    /// <summary>
    /// Inserted verbatim into the SELECT, so every column of the log table is returned.
    /// </summary>
    private string ColumnName = "*";

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {


            if (Request.HttpMethod.ToUpper() != "POST")
            {
                // Method Not Allowed
                SetResponse(null, "401", "Only POST method allowed");
            }
            else if (Request.Headers["Authorization"] == null)
            {
                SetResponse(null, "401", "Authorization header required");
            }

            else if (Request.Headers["Authorization"] == "")
            {
                SetResponse(null, "401", "Authorization header required");
            }

            else if (Request.Headers["Authorization"] != "YOUR-API-KEY")
            {
                SetResponse(null, "401", "Authorization failed");
            }

            else
            {
                // Proceed if method is POST

                string requestBody = "";
                // Reads the whole body as one string before any parsing.
                using (StreamReader reader = new StreamReader(Request.InputStream))
                {
                    requestBody = reader.ReadToEnd();
                }



                // Only an empty body gets the "205" reply; JSON without the date fields leaves
                // both at DateTime.MinValue and passes the range check.
                if (requestBody != "")
                {
                    // Deserialize JSON to ApiClass
                    ApiClass data = JsonConvert.DeserializeObject<ApiClass>(requestBody);

                    DataTable dtbResult;


                    // Only a FromDate later than ToDate is rejected; equal values are allowed, and
                    // with both at midnight the query spans that midnight to the next one.
                    if (data.FromDate.CompareTo(data.ToDate) > 0)
                    {
                        SetResponse(null, "204", "To date can't be greater than fromdate");
                    }
                    else
                    {
                        // The range covers the whole of ToDate's day, and the dates are written into the SQL as
                        // culture-independent ISO text.
                        dtbResult = FunctionClassObj.GetData("SELECT " + ColumnName + " FROM " + tableLog + " WHERE Log_Date >= '" + data.FromDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "' AND Log_Date < '" + data.ToDate.Date.AddDays(1).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'");

                        if (dtbResult.Rows.Count > 0)
                        {
                            SetResponse(dtbResult, "200", "success");
                        }
                        else
                        {
                            SetResponse(null, "200", "no record found");
                        }
                    }
                }
                else
                {
                    SetResponse(null, "205", "FromDate,ToDate required");
                }
            }

        }

        catch
        {
            SetResponse(null, "301", "Please contact admin");
        }

    }

    /// <summary>
    /// Static, so it writes through HttpContext.Current rather than the page's own Response.
    /// </summary>
    private static void SetResponse(DataTable respo, string ErrorCode, string Message)
    {
        // Property names become the JSON keys; a null table serializes as ResponseBody null, and a
        // DataTable as an array of row objects.
        var finalRespo = new
        {
            ErrorCode = ErrorCode,
            Message = Message,
            ResponseBody = respo,
        };

        // The Clear that follows discards any output written earlier, so each request gets exactly
        // one envelope.
        string jsonResponse = JsonConvert.SerializeObject(finalRespo, Formatting.None);
        // Set response content type and write JSON response
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(jsonResponse);

    }


    /// <summary>
    /// Newtonsoft binds the body's FromDate and ToDate keys here, matching names
    /// case-insensitively.
    /// </summary>
    public class ApiClass
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
