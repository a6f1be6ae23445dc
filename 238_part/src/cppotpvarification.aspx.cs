/*
 * Answers query-string calls to this page, chosen by RequestFor, about OTP confirmation rows.
 * GETOTPDETAIL returns the newest unprocessed row for a phone number. UPDATEOTPDETAIL stores a
 * status on a row by ID and copies that status as a notification to the extension saved on that
 * row. PLAYBACKIVR sends a fixed playback notification to that extension. Each recognised branch
 * replies with JSON through SetResponse, and any other RequestFor value gets no reply from this
 * code.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

public class cppotpvarification : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["RequestFor"] == "GETOTPDETAIL")
        {
            string phoneNo = "";
            // Keeps only the last 10 characters, so "001234567890" becomes "1234567890"; shorter
            // or equal input is used as given.
            if(Request.QueryString["PhoneNo"].Length > 10) { phoneNo = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10); }
            else { phoneNo = Request.QueryString["PhoneNo"]; }
            // API_Status is only set by the UPDATEOTPDETAIL branch, so this picks the highest-ID
            // row not yet updated; quotes are doubled before the value goes into the SQL text.
            DataTable dtb = FunctionClassObj.GetData("SELECT TOP 1 ID,OTP,EMI_Tenure,EMI,Amount,CardLastFourDigit FROM Flexi_IVR_OTP_Confirmation WHERE PhoneNo='"+ phoneNo.Replace("'", "''") + "' AND API_Status IS NULL ORDER BY ID DESC");
            if (dtb.Rows.Count > 0)
            {
                SetResponse("success", "200", dtb);
            }
            else
            {
                
                SetResponse("No Data Found", "401", null);
            }
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEOTPDETAIL")
        {
            // The extension is read before the update; a null result becomes an empty string in
            // the extension update below.
            string  extNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM Flexi_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
           // Only this row count decides the reply; the result of the extension update on the next
           // line is ignored.
           int cnt= FunctionClassObj.ExecuteCommand("UPDATE Flexi_IVR_OTP_Confirmation SET Update_Time=GETDATE(),API_Status='" + Request.QueryString["status"].Replace("'", "''") + "' WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='" + Request.QueryString["status"].Replace("'", "''") + "',notification_Sender='FLEXIAPI' WHERE Extention_No='"+ (extNo ?? "").Replace("'", "''") + "'");
            if (cnt > 0)
            {
                SetResponse("SUCCESS", "200", null);
            }
            else
            {
                // Failure keeps status code "200" and differs only in the message.
                SetResponse("failed", "200", null);
            }
        }
        else if (Request.QueryString["RequestFor"] == "PLAYBACKIVR")
        {
            string extNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM Flexi_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            // Here success depends on matching rows in the extension table instead.
            int cnt = FunctionClassObj.ExecuteCommand( "UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='PLAYBACKIVR',notification_Sender='PLAYBACKIVR' WHERE Extention_No='" + (extNo ?? "").Replace("'", "''") + "'");
            if (cnt > 0)
            {
                SetResponse("SUCCESS", "200", null);
            }
            else
            {
                SetResponse("failed", "200", null);
            }
        }
        }      

    /// <summary>
    /// With a table, only row 0 is read, so callers pass a table with at least one row; otherwise
    /// parameter serializes as null. Clearing the response first drops any output already buffered.
    /// </summary>
    public void SetResponse(string msg, string code, DataTable dta)
    {
        string jsonstring = "";
        if (dta != null)
        {
            object responce = new
            {
                status_code = code,
                status_message = msg,
                parameter = new
                {
                    ID = dta.Rows[0]["ID"].ToString(),
                    EMI_Tenure = dta.Rows[0]["EMI_Tenure"].ToString(),
                    Amount = dta.Rows[0]["Amount"].ToString(),
                    EMI = dta.Rows[0]["EMI"].ToString(),
                    OTP = dta.Rows[0]["OTP"].ToString(),
                    CardLastFourDigit = dta.Rows[0]["CardLastFourDigit"].ToString(),
                }
            };
            jsonstring = JsonConvert.SerializeObject(responce);
        }
        else
        {
            object responce = new
            {
                status_code = code,
                status_message = msg,
                parameter = dta
            };


            jsonstring = JsonConvert.SerializeObject(responce);
        }

        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(jsonstring);
    }

}
