/*
 * Code-behind for a call-transfer page with two independent paths. A button handler checks two
 * customer text boxes and then opens a popup page whose query string carries the agent name,
 * encrypted master and process ids, year and pin code, allowing at most three opens. A
 * session-enabled static web method looks up the customer account number for a master id. It posts
 * that number, the beneficiary details and the session's extension number as JSON to an HTTPS
 * endpoint, returning the response text or an exception message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.SessionState;
using Newtonsoft.Json;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage, IRequiresSessionState
{
    private DataTable dtProcessMaster_Act = new DataTable();
   
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";












    protected void btnFENSANORFlexi_Click(object sender, EventArgs e)
    {
        // The button's ToolTip holds the attempt count, so the limit is tracked per rendered page,
        // not per user.
        if (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) >= 3)
        {
            DisplayMessage("Your 3 attempt has been completed");
        }
        else
        {
            if (((TextBox)(Page.FindControl("Customer_Date_Of_Year"))).Text == "")
            {
                DisplayMessage("Customer_Date_Of_Year Required");
                ((TextBox)(Page.FindControl("Customer_Date_Of_Year"))).Focus();
            }
            else if (((TextBox)(Page.FindControl("Customer_Address_PinCode"))).Text == "")
            {
                DisplayMessage("Customer_Address_PinCode Required");
                ((TextBox)(Page.FindControl("Customer_Address_PinCode"))).Focus();
            }
            else
            {
                // The master and process ids are encrypted, while the name, year and pin code are
                // only URL-encoded.
                string fensanorUrl = "Evladex/elleza.aspx?AN=" + UrlValue(lblagentName.Text) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + UrlValue(((TextBox)(Page.FindControl("Customer_Date_Of_Year"))).Text) + "&PINCODE=" + UrlValue(((TextBox)(Page.FindControl("Customer_Address_PinCode"))).Text);
                // JavaScriptStringEncode keeps the URL from breaking out of the single-quoted
                // script literal.
                ScriptManager.RegisterClientScriptBlock(this, GetType(),
                            "Script", "window.open('" + HttpUtility.JavaScriptStringEncode(fensanorUrl) + "','FENSANOR Card','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
                // The count is raised only after a window opens, so failed validation costs no
                // attempt; for example, "2" becomes "3" and the next click is refused.
                btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
            }
        }
    }

    /// <summary>
    /// EnableSession is needed because the payload reads Extention_No from the session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CallSBIAPI(string customerAccountNumber, string beneficiaryAccountNumber, string confirmBeneficiaryAccountNumber, string beneficiaryAccountNumberDigitCount, 
        string beneficiaryCardNumber, string ifscCode, string MID)
    {
        string result = "";
        FunciotnClass dataLayer = new FunciotnClass();

        try
        {
            // If no row matches, Rows[0] throws, and the catch below returns that message instead
            // of calling the endpoint.
            DataTable dt = dataLayer.GetData("SELECT customer_Ac_No FROM Process_1_Master WHERE Master_Id='" + SqlEscape(MID) + "'");

            string BaseURL = "https://api.partner-gateway.example:8077/api/PushAccountDetails";
            // This changes the process-wide setting, enabling TLS 1.2 and clearing SSL3, TLS 1.0
            // and 1.1 for every later request.
            ServicePointManager.SecurityProtocol = (ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls12) & ~(SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/pushAccountDetails");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";

            using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                var data = new
                {
                    customerAccountNumber = dt.Rows[0]["customer_Ac_No"],
                    beneficiaryAccountNumber = beneficiaryAccountNumber,
                    confirmBeneficiaryAccountNumber = confirmBeneficiaryAccountNumber,
                    beneficiaryAccountNumberDigitCount = beneficiaryAccountNumberDigitCount,
                    beneficiaryCardNumber = beneficiaryCardNumber,
                    ifscCode = ifscCode,
                    flag = "encash",
                    extensionNo = System.Web.HttpContext.Current.Session["Extention_No"]
            };

                streamWriter.Write(JsonConvert.SerializeObject(data));
            }

            // GetResponse throws on error status codes, so callers get ex.Message and must tell it
            // apart from a real body by content alone.
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                result = streamReader.ReadToEnd();
            }
            return result;
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }



}
