/*
 * On the first request only, sends a fixed message through a URL call to the number in the PhoneNo
 * query value, then records the attempt in SMS_Log.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ringler : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the call's response or error text, which the log stores as delivery status.
    /// </summary>
    string resp = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // The base URL comes from the RinglerUrl app setting, or a built-in default when
                // that setting is absent.
                resp = FunctionClassObj.ExecuteURLInBackground((System.Configuration.ConfigurationManager.AppSettings["RinglerUrl"] ?? "https://api.ringlerr.com") + "/v2/flash.php?key=YOUR_RINGLERR_API_KEY&to=" + HttpUtility.UrlEncode(Request.QueryString["PhoneNo"]) + "&from=JalraBex&msg=JalraBex Team is calling to confirm your buying requirement and introduce verified sellers");
            }
            catch(Exception ex)
            {
                resp = "Error :" + ex.Message;
            }
            finally
            {
                // Runs in finally so failed calls are still logged.
                FunctionClassObj.ExecuteCommand(@"insert into SMS_Log(Log_Date, Phone_No, SMS_Message, Delivery_Status, SAN_SMS_STATUS, PID,Campaign_Id) 
                                                               values(GETDATE(),'" + (Request.QueryString["PhoneNo"] ?? "").Replace("'", "''") + @"',
                'JalraBex Team is calling to confirm your buying requirement and introduce verified sellers', '" + (resp ?? "").Replace("'", "''") + "',1, 1,1)");

            }
        }
    }
}
