/*
 * Serves an IVR OTP-confirmation lookup and status updates over query-string requests, chosen by
 * the RequestFor value, and writes a JSON reply through SetResponse. GETOTPDETAIL reads the newest
 * unanswered OTP row for a phone number. UPDATEOTPDETAIL and PLAYBACKIVR look up the row's
 * extension and write a notification onto that extension. UPDATEDETAIL sets one column of the row.
 * If RequestFor matches none of these, Page_Load writes no reply.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
public partial class Evladex_ZENBEZA_cppotpvarification : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["RequestFor"] == "GETOTPDETAIL")
        {
            string PhoneNo=""; DataTable dtNew;
            if (Request.QueryString["PhoneNo"].Length > 10)
            {
                // Keeps only the last ten characters, so a prefixed number such as
                // "00441234567890" (14 chars) becomes "1234567890".
                PhoneNo = Request.QueryString["PhoneNo"].Substring(Request.QueryString["PhoneNo"].Length - 10);
            }
            else
            {
                PhoneNo = Request.QueryString["PhoneNo"];
            }
            // Picks the highest-ID row for this number whose API_Status is still null, so rows
            // that already have a status are skipped; single quotes are doubled before being
            // placed in the SQL.
            dtNew = FunctionClassObj.GetData("SELECT TOP 1 ID,OTP,PlanType,PlanValue,ProductName,EMI_Tenure,Amount,IVRLanguage lan FROM ZENBEZA_IVR_OTP_Confirmation WHERE PhoneNo='" + PhoneNo.Replace("'", "''") + "' AND API_Status IS NULL ORDER BY ID DESC");           
            if (dtNew.Rows.Count <= 0)
            {
                // The "401" goes only into the JSON status field; the HTTP status code is not
                // changed here.
                SetResponse("No Data Found", "401", null);
               
            }
            else
            {
                SetResponse("success", "200", dtNew);
            }
         
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEOTPDETAIL")
        {
            // ExtNo is read first because the extension-master update below is matched on it
            // rather than on ID.
            string ExtNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM ZENBEZA_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int Rt = FunctionClassObj.ExecuteCommand("UPDATE ZENBEZA_IVR_OTP_Confirmation SET Update_Time=GETDATE(),API_Status='" + Request.QueryString["status"].Replace("'", "''") + "' WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]) + "");
            // Runs whatever Rt is; a missing ExtNo becomes an empty string, matching only rows
            // with an empty extension number.
            FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='" + Request.QueryString["status"].Replace("'", "''") + "',notification_Sender='CPPAPI' WHERE Extention_No='" + (ExtNo ?? "").Replace("'", "''") + "'");
            if (Rt > 0)
            {
                SetResponse("SUCCESS", "200", null);
            }
            else
            {
                // A failed update still reports code "200"; only msg tells the caller it failed.
                SetResponse("failed", "200", null);
            }
        }
        else if (Request.QueryString["RequestFor"] == "PLAYBACKIVR")
        {
            string ExtNo = FunctionClassObj.ExecuteScalarString("SELECT ExtNo FROM ZENBEZA_IVR_OTP_Confirmation WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]));
            int Rt = FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET Admin_notification='PLAYBACKIVR',notification_Sender='PLAYBACKIVR' WHERE Extention_No='" + (ExtNo ?? "").Replace("'", "''") + "'");
            if (Rt > 0)
            {
                SetResponse("SUCCESS", "200", null);
            }
            else
            {
                SetResponse("failed", "200", null);
            }
        }
        else if (Request.QueryString["RequestFor"] == "UPDATEDETAIL")
        {
            // Takes the column name from the third query-string key (index 2) and its value, so
            // key order matters: for "?RequestFor=UPDATEDETAIL&ID=5&Amount=100" this sets
            // [Amount]='100' on row 5. Closing brackets in the name are doubled.
            int Rt = FunctionClassObj.ExecuteCommand("UPDATE ZENBEZA_IVR_OTP_Confirmation  SET [" + (Request.QueryString.GetKey(2) ?? "").Replace("]", "]]") + "]='" + Request.QueryString[2].Replace("'", "''") + "' WHERE ID=" + FunctionClassObj.StringToInt(Request.QueryString["ID"]) + "");
            if (Rt > 0)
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
    /// Serializes status, msg and Data as JSON. With a table, only row 0 is read, so the caller
    /// must pass at least one row; the "lan" alias becomes Language.
    /// </summary>
    public void SetResponse(string msg, string code, DataTable dta)
    {
        string returnjson = "";
        if (dta != null)
        {
            var json3 = new
                
                    {
                        status = code,
                        msg = msg,
                        Data = new
                        {
                            ID = dta.Rows[0]["ID"].ToString(),
                            PlanType = dta.Rows[0]["PlanType"].ToString(),
                            PlanValue = dta.Rows[0]["PlanValue"].ToString(),
                            ProductName = dta.Rows[0]["ProductName"].ToString(),
                            EMI_Tenure = dta.Rows[0]["EMI_Tenure"].ToString(),
                            Amount = dta.Rows[0]["Amount"].ToString(),
                            Language = dta.Rows[0]["lan"].ToString(),
                            OTP = dta.Rows[0]["OTP"].ToString()
                        }
                    

            };
            returnjson = Newtonsoft.Json.JsonConvert.SerializeObject(json3);
           
        }
        else
        {
            var json3 = new
            {
                status = code,
                msg = msg,
                Data = dta
            };


            // Data is serialized as null here.
            returnjson = Newtonsoft.Json.JsonConvert.SerializeObject(json3);

        }
        
        // Clear drops anything already buffered in the response, so the body begins with the JSON.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(returnjson);
    }
}
