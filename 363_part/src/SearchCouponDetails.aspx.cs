/*
 * Forwards voucher and coupon operations from this page to a remote HTTP API and writes a log row
 * for each call. Every path builds a form-urlencoded POST body, sends it to a base URL from
 * appSettings with the operation name appended, and passes a user id and password as request
 * headers. It then reads the reply text and returns it. The static [WebMethod]s serve page script
 * calls and reach the session through HttpContext.Current. ExecuteUrl and ExecuteUrlSecond run on
 * a page instance and can reduce a JSON reply to its Message field. Every call, whether it
 * succeeds or fails, ends in a finally block that inserts the post body, the reply and the session
 * "Agent_Name" into the API log table through FunciotnClass.ExecuteCommand.
 */
using System;
using System.Net;
using System.IO;
using System.Web;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Profile;
using System.Web.SessionState;

public partial class SearchCouponDetails : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Base address used only by ExecuteUrlSecond. The operation name is appended with no
    /// separator, so the configured value must already end where the method name belongs, e.g. a
    /// base ending in "/" plus "PostInvalidVoucher".
    /// </summary>
    public static string SecondURL = System.Configuration.ConfigurationManager.AppSettings["VoucherNotifyUrl"];
    /// <summary>
    /// Base address for ExecuteUrl and for every static web method. If the key is missing, the
    /// request URI is just the operation name; WebRequest.Create rejects that, and the caller gets
    /// the exception message back.
    /// </summary>
    public static string URL = System.Configuration.ConfigurationManager.AppSettings["VoucherApiUrl"];
    public static string Wresponse = "";
    /// <summary>
    /// Header credentials sent with every request to URL. They are static, so all sessions and all
    /// requests share them.
    /// </summary>
    public static string Username = "YOUR_USERNAME";
    public static string Password = "YOUR_PASSWORD";
    /// <summary>
    /// Header credentials used only for requests to SecondURL.
    /// </summary>
    public static string SecondUsername = "YOUR_SECOND_USERNAME";
    public static string SecondPassword = "YOUR_SECOND_PASSWORD";

    #region "Class For Response Data"
    /// <summary>
    /// One voucher record as it appears in the API's JSON reply; Newtonsoft matches property names
    /// to JSON keys without regard to case.
    /// </summary>
    public class VoucherDetail
    {
        public string VOUCHERNAME { get; set; }
        public string VOUCHERNO { get; set; }
        /// <summary>
        /// Nullable, so a missing or null face value in the reply deserializes to null instead of
        /// failing the whole record.
        /// </summary>
        public double? FACEVALUE { get; set; }
        public string STATUS { get; set; }
        public string DATE { get; set; }
        public string NAME { get; set; }
        public string EMAILID { get; set; }
        public string EMAILSTATUS { get; set; }
        public string EMAILDELIVERYDATE { get; set; }
        public string MOBILE { get; set; }
        public string SMSSTATUS { get; set; }
        public string SMSDELIVERYDATE { get; set; }
        public string EXTERNALORDERID { get; set; }
        public string PROGRAMNAME { get; set; }
        public string VOUCHERGUID { get; set; }
        public string VOUCHERTYPE { get; set; }
        public bool secondUrl { get; set; }
        public string VOUCHERID { get; set; }
    }
    /// <summary>
    /// Holds the list of voucher records, which the JSON carries under the key "VoucherDetail".
    /// </summary>
    public class ResponseData
    {
        public List<VoucherDetail> VoucherDetail { get; set; }
    }
    /// <summary>
    /// Top-level reply envelope: a result type and message, plus the voucher list under
    /// response_data.
    /// </summary>
    public class RootObject
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public ResponseData response_data { get; set; }
        public string ServiceName { get; set; }

    }

    /// <summary>
    /// The only type that the shown methods deserialize. ExecuteUrl and ExecuteUrlSecond read its
    /// Message and discard ResultType.
    /// </summary>
    public class clsmethodResponse
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
    }
    #endregion
    #region "Class For Response Data For Second"
    /// <summary>
    /// Same shape as RootObject, kept as a separate type for replies from the second endpoint.
    /// </summary>
    public class RootObjectSecond
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public ResponseData response_data { get; set; }
        public string ServiceName { get; set; }

    }
    #endregion
    private RootObject _objapp = JsonConvert.DeserializeObject<RootObject>("");

    /// <summary>
    /// One instance per page object, used by the log inserts of the instance methods. The static
    /// web methods have no page instance, so each creates its own.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Left empty; all work runs through the web methods and the instance calls below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Sends a voucher action to URL + method and returns the reply. The body depends on method:
    /// "PostExtendExpiryVoucher" adds ExpiryDate, "PostInvalidVoucher" sends only the GUID and
    /// remarks, and any other name adds Compflag. The agent name is appended to Remarks after a
    /// colon, so remarks "lost" by agent "A1" are posted as "lost:A1", URL-encoded.
    /// </summary>
    public string ExecuteUrl(string method, string Remarks, string compFlag, string ExpireDate, string VoucherNo)
    {
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);
        var streamReader = default(StreamReader);
        string postData = "";
        clsmethodResponse _objappResponse = null;
        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + method);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            // The credentials travel as custom headers, not as HTTP authentication, so the server
            // has to read these exact header names.
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                if (method == "PostExtendExpiryVoucher")
                {
                    // Session["Agent_Name"].ToString() throws when the session has no agent name.
                    // The general catch then returns that message, and postData stays "", so the
                    // log row records an empty body.
                    postData = "VOUCHERGUID=" + HttpUtility.UrlEncode(VoucherNo) + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + Session["Agent_Name"].ToString()) + "&ExpiryDate=" + HttpUtility.UrlEncode(ExpireDate);
                }
                else if (method == "PostInvalidVoucher")
                {
                    postData = "VOUCHERGUID=" + HttpUtility.UrlEncode(VoucherNo) + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + Session["Agent_Name"].ToString());
                }
                else
                {
                    postData = "VOUCHERGUID=" + HttpUtility.UrlEncode(VoucherNo) + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + Session["Agent_Name"].ToString()) + "&Compflag=" + HttpUtility.UrlEncode(compFlag);

                }
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            // GetResponse throws WebException for non-success status codes, so error replies are
            // read in the catch below rather than here.
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }
        }
        catch (WebException ex)
        {
            Wresponse = ex.Message;
            // Response is null when no HTTP reply arrived, for example on a timeout or
            // name-resolution failure. In that case only the exception message is kept.
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                using (var errorReader = new StreamReader(errorResponse.GetResponseStream()))
                {
                    Wresponse = errorReader.ReadToEnd();
                }
            }
        }
        catch (Exception ex)
        {
            Wresponse = ex.Message;
        }
        finally
        {
            // Only text containing "Success" or "FAILED" (case-sensitive) is parsed as JSON and
            // reduced to its Message. Any other reply, and any exception message, is returned and
            // logged as it is.
            if (Wresponse.Contains("Success") || Wresponse.Contains("FAILED"))
            {
                _objappResponse = JsonConvert.DeserializeObject<clsmethodResponse>(Wresponse);
                Wresponse = _objappResponse.Message;
            }
            // Fills the phone, promotion and master id columns with empty strings and timestamps
            // the row with the server's getdate(). Single quotes are removed from the reply but
            // doubled in the agent name and body, so each one stays inside its SQL literal.
            // Convert.ToString turns a missing agent name into "" instead of throwing.
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','call " + (method ?? "").Replace("'", "''") + " API','" + postData.Replace("'", "''") + "') ");
        }
        return Wresponse;
    }
    /// <summary>
    /// Same request, catch and log sequence as ExecuteUrl, but it goes to SecondURL with the second
    /// credentials. It always sends the same three fields, and the GUID field is spelled
    /// "VoucherGuid".
    /// </summary>
    public string ExecuteUrlSecond(string method, string Remarks, string compFlag, string ExpireDate, string VoucherNo)
    {
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);
        var streamReader = default(StreamReader);
        string postData = "";
        clsmethodResponse _objappResponse = null;
        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(SecondURL + method);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = SecondUsername;
            httpWebRequest.Headers["Password"] = SecondPassword;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // The body does not depend on method here, so every operation sent through this
                // path carries Compflag.
                postData = "VoucherGuid=" + HttpUtility.UrlEncode(VoucherNo) + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + Session["Agent_Name"].ToString()) + "&Compflag=" + HttpUtility.UrlEncode(compFlag);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }
        }
        catch (WebException ex)
        {
            Wresponse = ex.Message;
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                using (var errorReader = new StreamReader(errorResponse.GetResponseStream()))
                {
                    Wresponse = errorReader.ReadToEnd();
                }
            }
        }
        catch (Exception ex)
        {
            Wresponse = ex.Message;
        }
        finally
        {
            // Checks for upper-case "SUCCESS", unlike ExecuteUrl, so a reply containing only
            // "Success" is returned unparsed.
            if (Wresponse.Contains("SUCCESS") || Wresponse.Contains("FAILED"))
            {
                _objappResponse = JsonConvert.DeserializeObject<clsmethodResponse>(Wresponse);
                Wresponse = _objappResponse.Message;
            }
            // Logs through the same table and format as ExecuteUrl, so rows from both endpoints
            // differ only in the action text and the body.
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','call " + (method ?? "").Replace("'", "''") + " API','" + postData.Replace("'", "''") + "') ");
        }
        return Wresponse;
    }

    /// <summary>
    /// Emits a JavaScript alert on the next render. The block is registered under the fixed key
    /// "alert", so a second call for the same page type in one request adds nothing.
    /// </summary>
    protected void Displaymsg(string msg)
    {
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alert", "alert('" + msg + "');", true);
    }


    #region "Web Methods"

    /// <summary>
    /// Looks up one voucher by number and returns the raw reply text without parsing it. Unlike
    /// ExecuteUrl, an HTTP error returns only the exception message, not the error body.
    /// </summary>
    [WebMethod]
    public static string PostVoucherDetail(string VoucherNumber)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "PostVoucherDetail");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // The only field is the voucher number. HttpUtility.UrlEncode encodes a space as
                // "+" and reserved characters as %XX, so "AB 12" is posted as "AB+12".
                postData = "VoucherNumber=" + HttpUtility.UrlEncode(VoucherNumber);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }
            // The finally block still runs after this return, and Wresponse already holds the
            // reply, so the log row records the text that the client receives.
            return Wresponse;
        }
        catch (WebException ex)
        {
            // The assignment happens before finally runs, so the log stores the exception message
            // as the API response.
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            // A static method has no page or Session property, so the agent name comes from
            // HttpContext.Current.Session. Convert.ToString yields "" when the value is absent.
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call PostVoucherDetail API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Searches coupons by any combination of mobile number, email and code. HttpUtility.UrlEncode
    /// returns null for a null argument, and concatenating null adds nothing, so an omitted
    /// criterion is posted as an empty field such as "Email=".
    /// </summary>
    [WebMethod]
    public static string SearchCouponDetail(string MobileNumber, string Email, string CouponCode)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "SearchCouponDetail");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Every field is present in the body even when empty, and the API decides which
                // ones to match on.
                postData = "MobileNumber=" + HttpUtility.UrlEncode(MobileNumber) + "&Email=" + HttpUtility.UrlEncode(Email) + "&CouponCode=" + HttpUtility.UrlEncode(CouponCode);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();

            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call SearchCouponDetail API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Blocks one coupon, identified by the pair of integer ids, and records the agent in the
    /// remarks.
    /// </summary>
    [WebMethod]
    public static string BlockCoupon(int PromoXCodeId, int ClientCodeId, string Remarks)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {

            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "BlockCoupon");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {

                // The integers are written without encoding because their decimal form holds only
                // digits and a minus sign. The agent name uses .ToString(), so a missing session
                // value throws here; postData stays "", and that message is returned and logged.
                postData = "PromoXCodeId=" + PromoXCodeId + "&ClientCodeId=" + ClientCodeId + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + HttpContext.Current.Session["Agent_Name"].ToString()) + "";
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call BlockCoupon API','" + postData.Replace("'", "''") + "')");
        }
    }


    /// <summary>
    /// Asks the API to resend a coupon through the given communication mode to the given mobile
    /// number or email. All three values are posted, and the API chooses which to use.
    /// </summary>
    [WebMethod]
    public static string ResendCoupon(int PromoXCodeId, int ClientCodeId, string Remarks, string CommunicationMode, string MobileNumber, string Email)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {

            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "ResendCoupon");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {

                // Builds the same id and remarks fields as BlockCoupon, followed by the
                // URL-encoded channel and contact fields. A missing agent name throws here for the
                // same reason.
                postData = "PromoXCodeId=" + PromoXCodeId + "&ClientCodeId=" + ClientCodeId + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + HttpContext.Current.Session["Agent_Name"].ToString()) + "&CommunicationMode=" + HttpUtility.UrlEncode(CommunicationMode) + "&MobileNumber=" + HttpUtility.UrlEncode(MobileNumber) + "&Email=" + HttpUtility.UrlEncode(Email);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call ResendCoupon API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Posts a claim for a promotion by mobile number with a chosen option and code. No remarks are
    /// sent, so the session is read only for the log row, and a missing agent name cannot fail the
    /// request.
    /// </summary>
    [WebMethod]
    public static string IvrClaimCoupon(string PromotionId, string MobileNumber, string Option, string PromotionCode)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {

            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "IvrClaimCoupon");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Each of the four strings is URL-encoded separately, so an "&" or "=" inside a
                // value cannot split it into extra fields.
                postData = "PromotionId=" + HttpUtility.UrlEncode(PromotionId) + "&MobileNumber=" + HttpUtility.UrlEncode(MobileNumber) + "&Option=" + HttpUtility.UrlEncode(Option) + "&PromotionCode=" + HttpUtility.UrlEncode(PromotionCode);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call IvrClaimCoupon API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Asks whether a mobile number can take part in a promotion and returns the reply unparsed.
    /// </summary>
    [WebMethod]
    public static string IvrCheckEligibility(string PromotionId, string MobileNumber)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {

            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "IvrCheckEligibility");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Two fields only. The result depends entirely on the API's reply, which the
                // client receives as text.
                postData = "PromotionId=" + HttpUtility.UrlEncode(PromotionId) + "&MobileNumber=" + HttpUtility.UrlEncode(MobileNumber);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call IvrCheckEligibility API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Fetches the options for a promotion. A client can use them as the Option value for
    /// IvrClaimCoupon.
    /// </summary>
    [WebMethod]
    public static string GetPromoOptions(string PromotionId)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "GetPromoOptions");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // A null PromotionId is posted as "PromotionId=" with an empty value, not left
                // out.
                postData = "PromotionId=" + HttpUtility.UrlEncode(PromotionId);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call GetPromoOptions API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Looks up shop codes for a merchant id and returns the reply text unparsed.
    /// </summary>
    [WebMethod]
    public static string OfflineShopCode(string MERCHANTID)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "OfflineShopCode");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // The field name MERCHANTID is upper-case here, matching the parameter name.
                postData = "MERCHANTID=" + HttpUtility.UrlEncode(MERCHANTID);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call OfflineShopCode API','" + postData.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Records an offline use of a voucher at a shop, with the request type, remarks and job number
    /// passed through.
    /// </summary>
    [WebMethod]
    public static string OfflineConsumption(string ShopCode, string RequestType, string Remarks, string VoucherNumber, string RequestJobNumber)
    {
        string postData = "";
        string Wresponse = "";
        var httpWebRequest = default(HttpWebRequest);
        var httpResponse = default(HttpWebResponse);

        try
        {

            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "OfflineConsumption");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            using (var writer = new StreamWriter(httpWebRequest.GetRequestStream()))
            {

                // Uses Convert.ToString for the agent name, unlike BlockCoupon and ResendCoupon,
                // so a missing session value posts remarks "text:" instead of throwing before the
                // request is sent.
                postData = "ShopCode=" + HttpUtility.UrlEncode(ShopCode) + "&RequestType=" + HttpUtility.UrlEncode(RequestType) + "&Remarks=" + HttpUtility.UrlEncode(Remarks + ":" + Convert.ToString(HttpContext.Current.Session["Agent_Name"])) + "&VoucherNumber=" + HttpUtility.UrlEncode(VoucherNumber) + "&RequestJobNumber=" + HttpUtility.UrlEncode(RequestJobNumber);
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
            httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;
        }
        catch (WebException ex)
        {
            return Wresponse = ex.Message;
        }
        catch (Exception ex)
        {
            return Wresponse = ex.Message;
        }
        finally
        {
            var FunctionClassObj = new FunciotnClass();
            // Logs like the other web methods. postData is already URL-encoded, so the log stores
            // the encoded body, e.g. "ShopCode=S1&RequestType=...", not the raw values.
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call OfflineConsumption API','" + postData.Replace("'", "''") + "')");
        }
    }
    #endregion
}
