/*
 * Serves a small JSON endpoint chosen by the RequestFor query value: it reads the newest pending
 * ZENBEZA_IVR_Obritia row for a phone number, records a status on a row by ID, or flags that row's
 * extension for IVR playback. Every branch runs SQL through the shared FunciotnClass helper and
 * ends by calling SetResponse, which writes the JSON body. An unrecognised RequestFor writes
 * nothing from this class.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;

public partial class Evladex_ZENBEZA_cppotpvarification1 : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance runs every query and conversion this page issues.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["RequestFor"] == "GETOTPDETAIL")
        {
            string PhnNo = "";
            // Only the last 10 characters are kept, so a 12-character value drops its first 2
            // (start index 2).
            if (Request.QueryString["PhoneNo"].Length > 10)
            {
                PhnNo = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10);
            }
            else
            {
                PhnNo = Request.QueryString["PhoneNo"];
            }
            // API_Status IS NULL limits the match to rows not yet given a status, and ORDER BY ID
            // DESC with TOP 1 picks the newest; rows with PID 17 report "Fixed", all others
            // "Variable".
            DataTable dta = FunctionClassObj.GetData("SELECT TOP 1 ID,PlanValue,ProductName,EMI_Tenure,Amount,IVRLanguage lan,CASE WHEN PID=17 THEN 'Fixed' Else 'Variable' end AmountType FROM ZENBEZA_IVR_Obritia WHERE PhoneNo='" + PhnNo.Replace("'", "''") + "' AND API_Status IS NULL ORDER BY ID DESC");
            if (dta.Rows.Count <= 0)
            {
                // The 401 is sent only inside the JSON body as its code field.
                SetResponse("No Data Found", "401", null);
            }
            else
            {
                SetResponse("success", "200", dta);
            }
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEOTPDETAIL")
        {
            // The extension is read before the update so the matching ADMIN_EXTENTION_MASTER row
            // can be notified with the same status.
            string ExtNum = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM ZENBEZA_IVR_Obritia WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int result = FunctionClassObj.ExecuteCommand("UPDATE ZENBEZA_IVR_Obritia SET Update_Time=GETDATE(),API_Status='" + Request.QueryString["status"].Replace("'","''") + "' WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]) + "");
            // Its return value is not checked; the reply below depends only on the row update, and
            // a missing extension compares against an empty string.
            int Notification = FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='" + Request.QueryString["status"].Replace("'", "''") + "',notification_Sender='CPPAPI' WHERE Extention_No='" + (ExtNum ?? "").Replace("'", "''") + "'");
            if (result > 0)
            {
                SetResponse("SUCCESS", "200", null);
            }
            else
            {
                // Failure still carries code "200"; only the message differs.
                SetResponse("failed", "200", null);
            }
        }
        else if (Request.QueryString["RequestFor"] == "PLAYBACKIVR")
        {
            string ExtNum = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM ZENBEZA_IVR_Obritia WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int Notification = FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='PLAYBACKIVR',notification_Sender='PLAYBACKIVR' WHERE Extention_No='" + (ExtNum ?? "").Replace("'", "''") + "'");
            // Unlike UPDATEOTPDETAIL, success here depends on the notification update.
            if (Notification > 0)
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
    /// A non-null table must hold at least one row, since only Rows[0] is read; GETOTPDETAIL passes
    /// one only after checking the count.
    /// </summary>
    public void SetResponse(string msg, string code, DataTable dta)
    {
        var str = "";
        if (dta != null)
        {
            var response = new { code = code, message = msg, data = new { id = dta.Rows[0]["ID"].ToString(), PlanValue=dta.Rows[0]["PlanValue"].ToString(), ProductName=dta.Rows[0]["ProductName"].ToString(),EMI_Tenure=dta.Rows[0]["EMI_Tenure"].ToString(),Amount=dta.Rows[0]["Amount"].ToString(), Language=dta.Rows[0]["lan"].ToString(),AmountType=dta.Rows[0]["AmountType"].ToString() } };
            str = Newtonsoft.Json.JsonConvert.SerializeObject(response);
        }
        else
        {
            // On this path dta is null, so the serialized data field is null.
            var response = new { code = code, message = msg, data = dta };
            str = Newtonsoft.Json.JsonConvert.SerializeObject(response);
        }

        // Clearing first discards any output already buffered for the page, so the JSON string is
        // the only body.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(str);
    }
}
