/*
 * Answers three IVR OTP confirmation actions chosen by the RequestFor query value and writes a
 * JSON body. GETOTPDETAIL returns the newest row for a phone number that has no API status yet.
 * UPDATEOTPDETAIL stores a status on a row by ID and copies that status as a notification to the
 * extension saved on the row. PLAYBACKIVR sends a fixed notification to that extension. Each
 * handled action replies through SetResponse; any other RequestFor value writes no JSON.
 */
using System;
using System.Data.SqlClient;
using System.Data;

public partial class Evladex_ZENBEZA_cppotpvarification : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["RequestFor"] == "GETOTPDETAIL")
        {
            string Phone = "";
            // Keeps only the final ten characters, so a 12-character value such as a number with a
            // country prefix is matched by its last ten digits.
            if (Request.QueryString["PhoneNo"].Length > 10)
            { Phone = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10); }
            else
            { Phone = Request.QueryString["PhoneNo"]; }
            // Rows with a NULL API_Status have not been updated yet; TOP 1 with ORDER BY ID DESC
            // picks the newest of those.
            DataTable dta = FunctionClassObj.GetData("SELECT TOP 1 ID,OTP,EMI_Tenure,EMI,Amount,CardLastFourDigit,IVR_Lang FROM BTonEMI_IVR_OTP_Confirmation WHERE PhoneNo='" + Phone.Replace("'", "''") + "' AND API_Status IS NULL ORDER BY ID DESC");
            if (dta.Rows.Count <= 0)
            {
                // The 401 is only the code field inside the JSON; the HTTP status itself is not
                // set.
                SetResponse("No Data Found", "401", null);
                return;
            }
            else
            {
                SetResponse("success", "200", dta);
                return;
            }
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEOTPDETAIL")
        {
            // The extension is read from the row first so the notification can reach the extension
            // linked to this OTP.
            string extNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM BTonEMI_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int reult = FunctionClassObj.ExecuteCommand("UPDATE BTonEMI_IVR_OTP_Confirmation SET Update_Time=GETDATE(),API_Status='" + Request.QueryString["status"].Replace("'", "''") + "' WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            // Runs whether or not the first update matched a row; a null extension is compared as
            // an empty string.
            FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='" + Request.QueryString["status"].Replace("'", "''") + "',notification_Sender='FLEXIAPI' WHERE Extention_No='" + (extNo ?? "").Replace("'", "''") + "'");
            // Success depends only on the OTP row update; both outcomes carry code 200.
            if (reult > 0)
            {
                SetResponse("SUCCESS", "200", null);
                return;
            }
            else
            {
                SetResponse("failed", "200", null);
                return;
            }
        }
        else if (Request.QueryString["RequestFor"] == "PLAYBACKIVR")
        {
            string extNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM BTonEMI_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int reult = FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='PLAYBACKIVR',notification_Sender='PLAYBACKIVR' WHERE Extention_No='" + (extNo ?? "").Replace("'", "''") + "'");
            if (reult > 0)
            {
                SetResponse("SUCCESS", "200", null);
                return;
            }
            else
            {
                SetResponse("failed", "200", null);
                return;
            }
        }
    }
    public void SetResponse(string msg, string code, System.Data.DataTable dta)
    {
        string JSONresult = "";
        // Only row 0 is serialized, so a non-null table must hold at least one row, which
        // GETOTPDETAIL checks before calling.
        if (dta != null)
        {
            var returndata = new
            {
                code = code,
                Status = msg,

                Result = new
                {
                    ID = dta.Rows[0]["ID"].ToString(),
                    EMI_Tenure = dta.Rows[0]["EMI_Tenure"].ToString(),
                    Amount = dta.Rows[0]["Amount"].ToString(),
                    EMI = dta.Rows[0]["EMI"].ToString(),
                    OTP = dta.Rows[0]["OTP"].ToString(),
                    CardLastFourDigit = dta.Rows[0]["CardLastFourDigit"].ToString(),
                    IVR_Lang = dta.Rows[0]["IVR_Lang"].ToString(),
                }
            };

            JSONresult = Newtonsoft.Json.JsonConvert.SerializeObject(returndata);
        }
        else
        {
            // Result is written as JSON null here.
            var returndata = new
            {
                code = code,
                Status = msg,

                Result = dta
            };

            JSONresult = Newtonsoft.Json.JsonConvert.SerializeObject(returndata);
        }
        // Clear drops any output already buffered for the page, so the body holds only the JSON.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";

        System.Web.HttpContext.Current.Response.Write(JSONresult);
    }
}
