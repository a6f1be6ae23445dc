/*
 * Serves a JSON endpoint whose action is chosen by the RequestFor query value. GETOTPDETAIL
 * returns the newest unanswered OTP row for a phone number. UPDATEOTPDETAIL stores a status on an
 * OTP row by ID and copies that status to the row's extension, and PLAYBACKIVR flags that
 * extension for playback. Each branch replies through SetResponse, which writes JSON straight into
 * the current response, and Page_Load writes no reply for any other RequestFor value.
 */
using System;
using System.Data;
using System.Web;

public partial class Evladex_ZENBEZA_cppotpvarification : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["RequestFor"] == "GETOTPDETAIL")
        {
            String PhoneNo = "";
            // Values longer than ten characters keep only their last ten, so "919876543210"
            // becomes "9876543210"; shorter values pass through unchanged.
            if (Request.QueryString["PhoneNo"].Length > 10)
            {
                PhoneNo = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10);
            }
            else
            {
                PhoneNo = Request.QueryString["PhoneNo"];
            }

            // Only rows whose API_Status is still NULL qualify, and TOP 1 with ORDER BY ID DESC
            // picks the most recent one; single quotes are doubled inside the literal.
            DataTable dta = FunctionClassObj.GetData("SELECT TOP 1 ID,OTP,rec_name,Annual_Fee,IVR_Lang FROM Upgrade_IVR_OTP_Confirmation UC JOIN fensanor_card_type_master SM ON UC.NewCardType=SM.Card_type AND SM.PID=UC.PID WHERE PhoneNo='" + PhoneNo.Replace("'", "''") + "' AND API_Status IS NULL ORDER BY ID DESC");

            // An empty result replies with code 401 and no detail; otherwise the one row goes to
            // SetResponse.
            if (dta.Rows.Count <= 0)
            {
                SetResponse("No Data Found", "401", null);
            }
            else
            {
                SetResponse("success", "200", dta);
            }
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEOTPDETAIL")
        {
            // The extension is read before the update so the same ID's extension can receive the
            // status; the ID passes through StringToInt before it is concatenated.
            string Extension = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM Upgrade_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int status = FunctionClassObj.ExecuteCommand("UPDATE Upgrade_IVR_OTP_Confirmation SET Update_Time=GETDATE(),API_Status='" + Request.QueryString["status"].Replace("'", "''") + "' WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
				
			FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='" + Request.QueryString["status"].Replace("'", "''") + "',notification_Sender='UPGRADEAPI' WHERE Extention_No='" + Extension + "'");
			
            // Only the OTP-row update's result picks the reply, and both outcomes use code 200,
            // differing only in message.
            if (status > 0)
            {
                SetResponse("SUCCESS", "200", null);
            }
            else
            {
                SetResponse("failed", "200", null);
            }

        }
        else if (Request.QueryString["RequestFor"] == "PLAYBACKIVR")
        {
            // Uses the same extension lookup as above, but here the extension update's result
            // decides between SUCCESS and failed.
            string Extension = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM Upgrade_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int status = FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='PLAYBACKIVR',notification_Sender='PLAYBACKIVR' WHERE Extention_No='" + Extension + "'");
            if (status > 0)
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
    /// With a table, otpdetail holds fields from row 0 as strings, so callers pass either null or a
    /// table with at least one row.
    /// </summary>
    public void SetResponse(string msg, string code, DataTable dta)
    {
        string json = "";

        if (dta != null)
        {
            var abc = new { status = code, message = msg, otpdetail = new { ID = dta.Rows[0]["ID"].ToString(), OTP = dta.Rows[0]["OTP"].ToString(), Annual_Fee = dta.Rows[0]["Annual_Fee"].ToString(), rec_name = dta.Rows[0]["rec_name"].ToString(), IVR_Lang = dta.Rows[0]["IVR_Lang"].ToString() } };
            json = Newtonsoft.Json.JsonConvert.SerializeObject(abc);
        }
        else
        {
            // With no table, otpdetail serializes as null.
            var rollback = new { status = code, message = msg, otpdetail = dta };
            json = Newtonsoft.Json.JsonConvert.SerializeObject(rollback);
        }
        // Clear drops any buffered output so the body holds only this JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(json);
    }
}
