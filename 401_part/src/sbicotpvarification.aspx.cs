/*
 * Serves an HTTP endpoint that picks one of three actions from the RequestFor query value and
 * answers each with JSON built by SetResponse. GETOTPDETAIL returns the newest unreported OTP
 * confirmation row for a phone number. UPDATEOTPDETAIL records a status on that row by ID and
 * copies the status to the admin extension stored with it. PLAYBACKIVR flags that same extension
 * for playback. Any other RequestFor value leaves Page_Load without writing a response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Newtonsoft.Json;

public partial class sbicotpvarification : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["RequestFor"] == "GETOTPDETAIL")
        {
            string phoneno = "";
            // Keeps only the last 10 characters, so "911234567890" (12 characters) becomes
            // "1234567890" and matches the stored PhoneNo.
            if (Request.QueryString["PhoneNo"].Length > 10)
            {
                phoneno = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10);
            }
            else
            {
                phoneno = Request.QueryString["PhoneNo"];
            }
           
            // Rows that already have an API_Status are skipped, so once UPDATEOTPDETAIL has stored
            // a status for a row, this branch no longer returns it. ORDER BY ID DESC with TOP 1
            // picks the most recent pending row.
            DataTable dta = FunctionClassObj.GetData("SELECT TOP 1 ID,OTP,EMI_Tenure,EMI,Amount,CardLastFourDigit,IVR_Lang FROM Encash_IVR_OTP_Confirmation WHERE PhoneNo='"+ phoneno.Replace("'", "''") + "' AND API_Status IS NULL ORDER BY ID DESC");
            if (dta.Rows.Count > 0)
            {
                SetResponse("success","200",dta);
                return;
            }
            else
            {
                SetResponse("No Data Found", "401",null);
                return;
            }
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEOTPDETAIL")
        {
            // The extension is read before the update so the status can also be sent to the admin
            // screen tied to this record.
            String ExtNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM Encash_IVR_OTP_Confirmation WHERE ID="+FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int res = FunctionClassObj.ExecuteCommand("UPDATE Encash_IVR_OTP_Confirmation SET Update_Time=GETDATE(),API_Status='" + Request.QueryString["status"].Replace("'","''")+"' WHERE ID="+FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            // Runs whether or not the first update matched a row, and its row count does not
            // affect the response.
            FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='" + Request.QueryString["status"].Replace("'", "''") + "',notification_Sender='ENCASHAPI' WHERE Extention_No='"+(ExtNo ?? "").Replace("'", "''")+"'");
            if (res > 0)
            {
                SetResponse("SUCCESS", "200", null);
                return;
            }
            else
            {
                // A missing ID still answers with code "200"; only the message shows the failure.
                SetResponse("failed", "200", null);
                return;
            }
        }
        else if (Request.QueryString["RequestFor"] == "PLAYBACKIVR")
        {
            String ExtNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM Encash_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int res = FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='PLAYBACKIVR',notification_Sender='PLAYBACKIVR' WHERE Extention_No='" + (ExtNo ?? "").Replace("'", "''") + "'");
            if (res > 0)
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


    /// <summary>
    /// When dta is given, reads only row 0, so callers must pass a table with at least one row.
    /// When dta is null, mergeData is serialized as null.
    /// </summary>
    public void SetResponse(string msg, string code,DataTable dta)
    {
        var json = "";
        if(dta!=null)
        {
            var obj = new { responseCode = code, responseMessage = msg, mergeData = new { id = dta.Rows[0]["ID"].ToString(),tenure = dta.Rows[0]["EMI_Tenure"].ToString(),purchaseAmount= dta.Rows[0]["Amount"].ToString(),emiAmount= dta.Rows[0]["EMI"].ToString(), otp = dta.Rows[0]["OTP"].ToString(),cardLastDigit= dta.Rows[0]["CardLastFourDigit"].ToString(), lang = dta.Rows[0]["IVR_Lang"].ToString() } };
            json = JsonConvert.SerializeObject(obj);
        }
        else
        {
            var obj = new { responseCode = code, responseMessage = msg, mergeData= dta };
            json = JsonConvert.SerializeObject(obj);
        }
        
        // Clears anything already buffered so the body holds only the JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(json);

    }
}
