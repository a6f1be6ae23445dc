/*
 * Code-behind for an agent page that searches vouchers on two accounts of an external voucher API
 * and acts on them: extending expiry, invalidating, resending, looking up details and shop codes,
 * recording offline consumption, and opening a ticket form. btnSearch_Click validates the search
 * fields and builds two form bodies. It calls SearchCouponsSecondUrl first, which stores its
 * result in _objapp. It then calls SearchCoupons, which merges both result sets by VOUCHERGUID and
 * binds both grids and three filter list boxes. Row and bulk actions pick ExecuteUrl or
 * ExecuteUrlSecond from the row's lblSecondUrl flag, and each API method ends by inserting a row
 * into GarriVia_API_Log. The thread-static Wresponse carries the latest raw or reduced response
 * between these methods.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class GarriVia : System.Web.UI.Page
{
    /// <summary>
    /// Holds the second-account search result for this request. SearchCouponsSecondUrl overwrites
    /// it whenever that account answers with "Success", and SearchCoupons reads it to decide
    /// whether to merge or bind the first account's vouchers alone.
    /// </summary>
    RootObject _objapp = JsonConvert.DeserializeObject<RootObject>("");

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Base addresses of the two accounts. Each endpoint name, such as "PostResendVoucher" or
    /// "postvoucherdtlsearch", is appended directly with no separator added.
    /// </summary>
    public static string  SecondURL = System.Configuration.ConfigurationManager.AppSettings["VoucherApiSecondUrl"];
    public static string URL = System.Configuration.ConfigurationManager.AppSettings["VoucherApiUrl"];
    /// <summary>
    /// One copy per thread, shared by every page instance and static page method running on that
    /// thread. Each API method resets it to empty before use, because a thread-static initializer
    /// only applies on the thread that ran static initialization and other threads start with null.
    /// </summary>
    [ThreadStatic]
    public static string Wresponse = "";
    /// <summary>
    /// Sent as the Userid and Password request headers on every first-account call; the
    /// second-account pair below is used the same way by the *Second methods.
    /// </summary>
    public static string Username = "YOUR_USERID";
    public static string Password = "YOUR_PASSWORD";

    //credentials of second account
    public static string SecondUsername = "YOUR_SECOND_USERID";
    public static string SecondPassword = "YOUR_SECOND_PASSWORD";


    public string BelbeniaDTMSDB = "BELBENIA_TMS.dbo.";


    /// <summary>
    /// One voucher row as returned inside response_data by postvoucherdtlsearch; Newtonsoft fills
    /// these properties from the JSON keys of the same names.
    /// </summary>
    public class VoucherDetail
    {
        public string VOUCHERNAME { get; set; }
        public string VOUCHERNO { get; set; }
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
        /// <summary>
        /// Overwritten after deserialization: set to false for first-account rows and true for
        /// second-account rows. The row handlers read a lblSecondUrl label as a boolean to choose
        /// which account an action is sent to.
        /// </summary>
        public bool secondUrl { get; set; }
        public string VOUCHERID { get; set; }
    }

    public class ResponseData
    {
        public List<VoucherDetail> VoucherDetail { get; set; }
    }

    /// <summary>
    /// Envelope of a search response. SearchCoupons and SearchCouponsSecondUrl read
    /// response_data.VoucherDetail from it after checking the raw text for "Success".
    /// </summary>
    public class RootObject
    {
        public string ResultType { get; set; }
        public string Message { get; set; }

        public ResponseData response_data { get; set; }
        public string ServiceName { get; set; }
    }
    /// <summary>
    /// Reduced shape of an action response; ExecuteUrl and ExecuteUrlSecond deserialize into it
    /// only to pull out Message for display and logging.
    /// </summary>
    public class clsmethodResponse
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
    }
    public class RootObjectSecond
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public ResponseData response_data { get; set; }
        public string ServiceName { get; set; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Fills a list box from a SQL query, using the first result column as each item's value and
    /// the second as its text. An empty result leaves a single "--Select--" item whose value is
    /// also "--Select--".
    /// </summary>
    public void BindListBox(ref ListBox templist, String sql)
    {

        templist.Items.Clear();

        DataTable dt = new DataTable();

        dt = FunctionClassObj.GetData(sql);

        templist.DataSource = dt;
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[1].ToString();
            templist.DataBind();
        }
        else
        {
            templist.Items.Clear();
            templist.Items.Insert(0, "--Select--");
            templist.Items[0].Value = "--Select--";
        }

    }

    /// <summary>
    /// Adds the text as an item only when an equal item is not already present, so calling it once
    /// per voucher builds a distinct list. For example, statuses Active, Active, Expired yield two
    /// items.
    /// </summary>
    public void BindListBoxVal(ref ListBox templist, String item)//for adding data in Dropdownlist  directly
    {
        ListItem obj = new ListItem(item);

        if (templist.Items.IndexOf(obj) == -1)
        {

            templist.Items.Add(obj);


        }
        templist.DataBind();
    }
    /// <summary>
    /// The clicked button's ToolTip must hold the grid row index as an integer, used to find that
    /// row's Remarks and ExpireDate boxes, and its CommandArgument holds the voucher GUID. Expiry
    /// extension always goes to the first account, whatever the row's lblSecondUrl flag says.
    /// </summary>
    protected void btnPostExtendExpiryVoucher_Click(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        TextBox txtRemarks = (TextBox)GridView1.Rows[Convert.ToInt32(b.ToolTip)].FindControl("Remarks");
        TextBox txtExpireDate = (TextBox)GridView1.Rows[Convert.ToInt32(b.ToolTip)].FindControl("ExpireDate");
        String VoucherNo = b.CommandArgument;

        if (txtRemarks.Text == "")
        {
            this.DisplaymsgType("error", "Remarks required !!");
            txtRemarks.Focus();
            return;
        }

        if (txtExpireDate.Text == "")
        {
            this.DisplaymsgType("error", "Expire Date required !!");
            txtExpireDate.Focus();
            return;
        }
        // The result is shown as an info toast whether the API reported success or failure, since
        // ExecuteUrl returns either a Message or raw text.
        Wresponse = ExecuteUrl("PostExtendExpiryVoucher", txtRemarks.Text, "", txtExpireDate.Text, VoucherNo);

        DisplaymsgType("info", Wresponse);
    }

    /// <summary>
    /// Same row lookup as the expiry handler, but it needs only remarks and always calls the first
    /// account.
    /// </summary>
    protected void btnPostInvalidVoucher_Click(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        TextBox txtRemarks = (TextBox)GridView1.Rows[Convert.ToInt32(b.ToolTip)].FindControl("Remarks");
        String VoucherNo = b.CommandArgument;

        if (txtRemarks.Text == "")
        {
            this.DisplaymsgType("error", "Remarks required !!");
            txtRemarks.Focus();
            return;
        }

        Wresponse = ExecuteUrl("PostInvalidVoucher", txtRemarks.Text, "", "", VoucherNo);

        DisplaymsgType("info", Wresponse);
    }

    /// <summary>
    /// Resend needs both remarks and a Compflag choice. The lblSecondUrl label decides whether the
    /// voucher belongs to the second account.
    /// </summary>
    protected void btnPostResendVoucher_Click(object sender, EventArgs e)
    {
        Button btnSubmit = (Button)sender;
        TextBox txtRemarks = (TextBox)GridView1.Rows[Convert.ToInt32(btnSubmit.ToolTip)].FindControl("Remarks");
        DropDownList ddlComp = (DropDownList)GridView1.Rows[Convert.ToInt32(btnSubmit.ToolTip)].FindControl("Compflag");
        Label lblSecondUrl = (Label)GridView1.Rows[Convert.ToInt32(btnSubmit.ToolTip)].FindControl("lblSecondUrl");
        string VoucherNo = btnSubmit.CommandArgument;
        if (txtRemarks.Text == "")
        {
            this.DisplaymsgType("error", "Remarks required !!");
            txtRemarks.Focus();
            return;
        }
        // Index 0 is treated as a placeholder, so only a real option from index 1 on passes.
        if (ddlComp.SelectedIndex <= 0)
        {
            this.DisplaymsgType("error", "Comp flag required !!");
            ddlComp.Focus();
            return;
        }
        // Convert.ToBoolean accepts "True" or "False" in any letter case; any other label text
        // throws here.
        if (Convert.ToBoolean(lblSecondUrl.Text))
        {
             Wresponse = ExecuteUrlSecond("PostResendVoucher", txtRemarks.Text, ddlComp.SelectedValue, "", VoucherNo);
        }
        else
        {

             Wresponse = ExecuteUrl("PostResendVoucher", txtRemarks.Text, ddlComp.SelectedValue, "", VoucherNo);
        }
        DisplaymsgType("info", Wresponse);
    }

    /// <summary>
    /// Posts one voucher action to the first account and returns the API's Message for JSON replies
    /// that mention Success or FAILED. Otherwise it returns the raw body, an exception message, or
    /// empty text when a WebException carries no response. The outcome is always logged in the
    /// finally block.
    /// </summary>
    public string ExecuteUrl(string method, string Remarks, string compFlag, string ExpireDate, string VoucherNo)
    {
        string param = "";

        try
        {

            //Create Request  
            Wresponse = "";
            // The method name doubles as the endpoint path appended to URL.
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + method);
            //add the method
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            //add the parameter
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // The body depends on the method name. Expiry extension adds ExpiryDate,
                // invalidation adds nothing extra, and every other name, including
                // PostResendVoucher, adds Compflag.
                if (method == "PostExtendExpiryVoucher")
                {
                    // The agent name from session is appended to the remarks after a colon. For
                    // example, remarks "late" by agent "agent1" on GUID "g1" becomes
                    // "VOUCHERGUID=g1&Remarks=late:agent1&ExpiryDate=" followed by the date text.
                    // A missing Agent_Name throws here and the general catch turns that into the
                    // result.
                    param = "VOUCHERGUID=" + VoucherNo + "&Remarks=" + Remarks + ":" + Session["Agent_Name"].ToString() + "&ExpiryDate=" + ExpireDate;
                }
                else if (method == "PostInvalidVoucher")
                {
                    param = "VOUCHERGUID=" + VoucherNo + "&Remarks=" + Remarks + ":" + Session["Agent_Name"].ToString();
                }
                else
                {
                    param = "VOUCHERGUID=" + VoucherNo + "&Remarks=" + Remarks + ":" + Session["Agent_Name"].ToString() + "&Compflag=" + compFlag;

                }
                streamWriter.Write(param);
                streamWriter.Flush();
                // Closing the writer finishes the request body before GetResponse sends it.
                streamWriter.Close();
            }

            //we get response server here
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                //data has been return
                Wresponse = streamReader.ReadToEnd();
            }

        }
        catch (WebException ex)
        {
            //something went wrong, we get error here
            if (ex.Response != null)
            {
                // A non-success HTTP status still carries a body; that body becomes the result, so
                // API error JSON can reach the Success/FAILED parsing below.
                var errorResponse = (HttpWebResponse)ex.Response;
                using (var streamReader = new StreamReader(errorResponse.GetResponseStream()))
                {
                    Wresponse = streamReader.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            // Covers failures such as a missing session value or an unreachable host; the
            // exception text is returned and logged as if it were the response.
            Wresponse = e.Message;
        }
        finally
        {

            // The check is case-sensitive on "Success" here. Responses without either word,
            // including exception messages, skip JSON parsing and are returned as they are.
            if (Wresponse.Contains("Success") || Wresponse.Contains("FAILED"))
            {
                clsmethodResponse _objRes = JsonConvert.DeserializeObject<clsmethodResponse>(Wresponse);
                Wresponse = _objRes.Message;
            }
            // Single quotes are stripped from the response but doubled in the agent name and body,
            // so each value stays inside its quoted SQL literal.
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','call " + method + " API','" + param.Replace("'", "''") + "') ");

        }

        return Wresponse;
    }


    /// <summary>
    /// Second-account counterpart of ExecuteUrl with a fixed body shape. It uses the VoucherGuid
    /// field name, always sends Compflag, ignores ExpireDate, and checks for upper-case "SUCCESS"
    /// before reducing the reply to Message.
    /// </summary>
    public string ExecuteUrlSecond(string method, string Remarks, string compFlag, string ExpireDate, string VoucherNo)
    { 
        string param = "";

        try
        {

            //Create Request  
            Wresponse = "";
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(SecondURL + method);
            //add the method
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = SecondUsername;
            httpWebRequest.Headers["Password"] = SecondPassword;
            //add the parameter
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
              
                    // Example: GUID "g1", remarks "late", agent "agent1", comp flag "Y" gives
                    // "VoucherGuid=g1&Remarks=late:agent1&Compflag=Y".
                    param = "VoucherGuid=" + VoucherNo + "&Remarks=" + Remarks + ":" + Session["Agent_Name"].ToString() + "&Compflag=" + compFlag;

                
                streamWriter.Write(param);
                streamWriter.Flush();
                streamWriter.Close();
            }

            //we get response server here
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                //data has been return
                Wresponse = streamReader.ReadToEnd();
            }

        }
        catch (WebException ex)
        {
            //something went wrong, we get error here
            if (ex.Response != null)
            {
                var errorResponse = (HttpWebResponse)ex.Response;
                using (var streamReader = new StreamReader(errorResponse.GetResponseStream()))
                {
                    Wresponse = streamReader.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            Wresponse = e.Message;
        }
        finally
        {

            // Unlike ExecuteUrl, this matches "SUCCESS" in capitals; a reply containing only
            // "Success" is returned unparsed.
            if (Wresponse.Contains("SUCCESS") || Wresponse.Contains("FAILED"))
            {
                clsmethodResponse _objRes = JsonConvert.DeserializeObject<clsmethodResponse>(Wresponse);
                Wresponse = _objRes.Message;
            }
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','call " + method + " API','" + param.Replace("'", "''") + "') ");

        }

        return Wresponse;
    }

    /// <summary>
    /// Posts the prepared search body to the first account and, on a reply containing "Success",
    /// merges its vouchers with the second-account result in _objapp before binding both grids. A
    /// null search string skips the request but still writes a log row with an empty Push_Data.
    /// </summary>
    public  void SearchCoupons(string searchStr)
    {
        Wresponse = "";
        try
        {
            if (searchStr!=null)
            {
                //Create Request  
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "postvoucherdtlsearch");
                //add the method
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers["Userid"] = Username;
                httpWebRequest.Headers["Password"] = Password;
                //add the parameter
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string param = searchStr; 
                    streamWriter.Write(param);
                    streamWriter.Flush();
                    streamWriter.Close();
                }


                //we get response server here
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    //data has been return
                    Wresponse = streamReader.ReadToEnd();
                }
            }
     

        }
        catch (WebException ex)
        {
            //something went wrong, we get error here
            if (ex.Response != null)
            {
                var errorResponse = (HttpWebResponse)ex.Response;
                using (var streamReader = new StreamReader(errorResponse.GetResponseStream()))
                { 
                    Wresponse = streamReader.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
             Wresponse = e.Message;
        }
        finally
        {

            // Case-sensitive match. Any other reply leaves the grids and list boxes as
            // SearchCouponsSecondUrl left them.
            if (Wresponse.Contains("Success"))
            {
                if (GridView1.Rows.Count>0)
                {

                    // Only the data source reference is dropped; nothing is rebound here, and the
                    // binds below replace what the grids show.
                    GridView1.DataSource = null;
                    
                }
                if (GridView2.Rows.Count > 0)
                {

                    GridView2.DataSource = null;
                    
                }
                
                try
                {
                    RootObject _obj = JsonConvert.DeserializeObject<RootObject>(Wresponse);

                    // An empty list binds nothing, so the grids keep any rows bound by the
                    // second-account search.
                    if (_obj.response_data.VoucherDetail.Count > 0)
                    {
                        for (int i = 0; i < _obj.response_data.VoucherDetail.Count; i++)
                        {
                            // Marks these rows as first-account rows and adds their name, status
                            // and program to the filter list boxes, which skip values already
                            // present.
                            _obj.response_data.VoucherDetail[i].secondUrl = false;
                            BindListBoxVal(ref VoucherName, _obj.response_data.VoucherDetail[i].VOUCHERNAME);
                            BindListBoxVal(ref ddlStatus, _obj.response_data.VoucherDetail[i].STATUS);
                            BindListBoxVal(ref ProgramName, _obj.response_data.VoucherDetail[i].PROGRAMNAME);
                        }

                        // Merge path, taken when a second-account result was stored for this
                        // request.
                        if (_objapp != null)
                        {
                            for (int i = 0; i < _objapp.response_data.VoucherDetail.Count; i++)
                            {
                                // Second-account rows win on a shared GUID. If the second account
                                // has g1 and g2 and this account has g2 and g3, g2 is removed from
                                // this list, and the merged list becomes g1, g2 (second account),
                                // g3.
                                VoucherDetail vdtl = _obj.response_data.VoucherDetail.SingleOrDefault(r => r.VOUCHERGUID == _objapp.response_data.VoucherDetail[i].VOUCHERGUID);
                                if (vdtl != null)
                                {
                                    _obj.response_data.VoucherDetail.Remove(vdtl);
                                }
                                else
                                {

                                    // Second-account values were already added during that search,
                                    // so these calls usually find existing items and add nothing.
                                    BindListBoxVal(ref VoucherName, _objapp.response_data.VoucherDetail[i].VOUCHERNAME);
                                    BindListBoxVal(ref ddlStatus, _objapp.response_data.VoucherDetail[i].STATUS);
                                    BindListBoxVal(ref ProgramName, _objapp.response_data.VoucherDetail[i].PROGRAMNAME);
                                }
                            }
                         

                            // Second-account rows come first in the merged list, followed by the
                            // remaining first-account rows.
                            _objapp.response_data.VoucherDetail.AddRange(_obj.response_data.VoucherDetail);

                            GridView1.DataSource = _objapp.response_data.VoucherDetail;
                            GridView1.DataBind();
                            GridView2.DataSource = _objapp.response_data.VoucherDetail;
                            GridView2.DataBind();

                        }
                        else
                        {

                            // No second-account result to merge, so only this account's vouchers
                            // are shown.
                            GridView1.DataSource = _obj.response_data.VoucherDetail;
                            GridView1.DataBind();
                            GridView2.DataSource = _obj.response_data.VoucherDetail;
                            GridView2.DataBind();
                        }

                    }
                }
                catch (System.Exception ex)
                {

                }
            }
         

            // Logs even when no request was sent, using an empty string for a null search body.
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','call postvoucherdtlsearch API','" + (searchStr ?? "").Replace("'", "''") + "')");
        }
    }
    //second utl
    public void SearchCouponsSecondUrl(string searchStr)
    {
        // Posts a search body holding only the filled fields to the second account. On a "Success"
        // reply it marks every row as second-account, adds values to the filter list boxes, stores
        // the result in _objapp and binds both grids. It must run before SearchCoupons, which
        // depends on _objapp for merging.
        Wresponse = "";
     
            try
            {
                if (searchStr != null)
                {
                    //Create Request  
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(SecondURL + "postvoucherdtlsearch");
                    //add the method
                    httpWebRequest.Method = "POST";
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    httpWebRequest.Headers["Userid"] = SecondUsername;
                    httpWebRequest.Headers["Password"] = SecondPassword;
                    //add the parameter
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        string param = searchStr;
                        streamWriter.Write(param);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }


                    //we get response server here
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        //data has been return
                        Wresponse = streamReader.ReadToEnd();
                    }
                }


            }
            catch (WebException ex)
            {
                //something went wrong, we get error here
                if (ex.Response != null)
                {
                    var errorResponse = (HttpWebResponse)ex.Response;
                    using (var streamReader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        Wresponse = streamReader.ReadToEnd();
                    }
                }
            }
            catch (System.Exception e)
            {
                Wresponse = e.Message;
            }
            finally
            {

                // Same case-sensitive "Success" test as the first-account search; on any other
                // reply _objapp is left unchanged.
                if (Wresponse.Contains("Success"))
                {


                    try
                    {
                        RootObject _obj = JsonConvert.DeserializeObject<RootObject>(Wresponse);

                        if (_obj.response_data.VoucherDetail.Count > 0)
                        {

                            for (int i = 0; i < _obj.response_data.VoucherDetail.Count; i++)
                            {
                                // True here routes later resend actions on these rows to
                                // ExecuteUrlSecond.
                                _obj.response_data.VoucherDetail[i].secondUrl = true;
                                BindListBoxVal(ref VoucherName, _obj.response_data.VoucherDetail[i].VOUCHERNAME);
                                BindListBoxVal(ref ddlStatus, _obj.response_data.VoucherDetail[i].STATUS);
                                BindListBoxVal(ref ProgramName, _obj.response_data.VoucherDetail[i].PROGRAMNAME);
                            }


                            // Stored before binding so SearchCoupons can remove duplicates against
                            // it and append its own rows.
                            _objapp = _obj;

                            GridView1.DataSource = _objapp.response_data.VoucherDetail;
                            GridView1.DataBind();
                            GridView2.DataSource = _objapp.response_data.VoucherDetail;
                            GridView2.DataBind();
                        }
                        else
                        {
                            // An empty result is still stored, so SearchCoupons takes the merge
                            // path and simply appends its own rows.
                            _objapp = _obj;
                        }
                    }
                    catch (System.Exception ex)
                    {

                    }
                }


                // Logged with the same action text as the first-account search, so the two
                // searches differ in the log only by their Push_Data and response.
                FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','call postvoucherdtlsearch API','" + (searchStr ?? "").Replace("'", "''") + "')");
            }
       
    }

    /// <summary>
    /// Validates the five search boxes, clears the filter list boxes, then searches both accounts.
    /// The second account goes first so that the first-account search can merge into its result.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // The first account always receives all five keys; unfilled ones are sent with empty
        // values.
        String searchStr = "MobileNumber=@1@&Email=@2@&CampaignCode=@3@&ExternalOrderID=@4@&VoucherNumber=@5@";
        string webCalls = "";

        // At least one of the five fields must be filled before any API call is made.
        if (MobileNo.Text == "" && Email.Text == "" && CampaignCode.Text == "" && ExternalOrderID.Text == "" && VoucherNumber.Text == "")
        {
            this.DisplaymsgType("error", "Please provide at least one parameter to search");
            MobileNo.Focus();
            return;
        }

        // A mobile number must be exactly 10 characters, for example "98765" is rejected, and must
        // also pass IsMobileNo.
        if (MobileNo.Text != "" && MobileNo.Text.Length != 10)
        {
            this.DisplaymsgType("error", "Please provide valid Mobile No !!");
            return;
        }

        if (MobileNo.Text != "")
        {
            if (FunctionClassObj.IsMobileNo(MobileNo.Text) == false)
            {
                this.DisplaymsgType("error", "Please provide valid Mobile No !!");
                return;
            }
        }

        if (Email.Text != "")
        {
            if (FunctionClassObj.isEmail(Email.Text) == false)
            {
                this.DisplaymsgType("error", "Please provide valid Email !!");
                return;
            }
        }

        if (VoucherNumber.Text != "")
        {
            // Voucher numbers must be 8 to 22 characters long inclusive.
            if (VoucherNumber.Text.Length < 8 || VoucherNumber.Text.Length > 22)
            {
                this.DisplaymsgType("error", "Voucher no should be 8 to 22 character !!");
                return;
            }
        }

        // Cleared here because both searches only add values to these list boxes.
        VoucherName.Items.Clear();
        ddlStatus.Items.Clear();
        ProgramName.Items.Clear();


        // Example: mobile 9876543210 alone gives
        // "MobileNumber=9876543210&Email=&CampaignCode=&ExternalOrderID=&VoucherNumber=".
        if (MobileNo.Text != "")
        {
            searchStr = searchStr.Replace("@1@", MobileNo.Text);
        }
        else
        {
            searchStr = searchStr.Replace("@1@", "");
        }

        if (Email.Text != "")
        {
            searchStr = searchStr.Replace("@2@", Email.Text);
        }
        else
        {
            searchStr = searchStr.Replace("@2@", "");
        }

        if (CampaignCode.Text != "")
        {
            searchStr = searchStr.Replace("@3@", CampaignCode.Text);
        }
        else
        {
            searchStr = searchStr.Replace("@3@", "");
        }

        if (ExternalOrderID.Text != "")
        {
            searchStr = searchStr.Replace("@4@", ExternalOrderID.Text);
        }
        else
        {
            searchStr = searchStr.Replace("@4@", "");
        }

        if (VoucherNumber.Text != "")
        {
            searchStr = searchStr.Replace("@5@", VoucherNumber.Text);
        }
        else
        {
            searchStr = searchStr.Replace("@5@", "");
        }

        // The second-account body holds only filled fields. With email alone it becomes "&Email="
        // followed by the address, with a leading ampersand, because the mobile key is the only
        // one added without one.
        if (MobileNo.Text != "")
        {
            webCalls = "MobileNumber=" + MobileNo.Text;
        }

        if (Email.Text != "")
        {
            webCalls = webCalls + "&Email=" + Email.Text;
        }

        if (CampaignCode.Text != "")
        {
            webCalls = webCalls + "&CampaignCode=" + CampaignCode.Text;
        }

        if (ExternalOrderID.Text != "")
        {
            webCalls = webCalls + "&ExternalOrderID=" + ExternalOrderID.Text;
        }

        if (VoucherNumber.Text != "")
        {
            webCalls = webCalls + "&VoucherNumber=" + VoucherNumber.Text;
        }
        // Order matters: SearchCouponsSecondUrl fills _objapp, then SearchCoupons merges and
        // leaves its own reply in Wresponse.
        SearchCouponsSecondUrl(webCalls);
        SearchCoupons(searchStr);
        // This test sees only the first account's reply, because SearchCoupons runs last. When
        // that reply lacks "success" in any case, both grids are emptied even if the second
        // account returned rows.
        if (Wresponse.IndexOf("success", StringComparison.OrdinalIgnoreCase) < 0) {

            this.DisplaymsgType("error", "No record found !!");
            GridView1.DataSource = null;
            GridView1.DataBind();
            GridView2.DataSource = null;
            GridView2.DataBind();
        }
       
    }
    /// <summary>
    /// Shows a plain browser alert with the message encoded as a JavaScript string literal.
    /// </summary>
    protected void Displaymsg(String msg)
    {
        // ScriptManager keeps one block per type and key, so a second call with the same key in
        // the same request is not added.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }
    /// <summary>
    /// Calls the client-side ToastAlertMessage function with a type such as "error", "info" or
    /// "success". Both arguments are encoded as JavaScript string literals.
    /// </summary>
    protected void DisplaymsgType(String stype, String msg)
    {
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "toastalert", "ToastAlertMessage('" + HttpUtility.JavaScriptStringEncode(stype) + "','" + HttpUtility.JavaScriptStringEncode(msg) +"');", true);


    }

    /// <summary>
    /// Static page method called from client script, so it reaches the session through
    /// HttpContext.Current and creates its own FunciotnClass for logging. It posts VoucherID and
    /// returns the raw response body, without reducing it to Message.
    /// </summary>
    [System.Web.Services.WebMethod()]
    public static string PostVoucherDetail(string VoucherNumber)
    { 
        string param = "";
        try
        {

            //Create Request  
            Wresponse = "";
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "PostVoucherDetail");
            //add the method
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            //add the parameter
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                param = "VoucherID=" + VoucherNumber;
                streamWriter.Write(param); 
                streamWriter.Flush();
                streamWriter.Close();
            }


            //we get response server here
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                //data has been return
                Wresponse = streamReader.ReadToEnd();
            }

            // Returning from try still runs the finally block, so the log row is written with the
            // body just read.
            return Wresponse;

        }
        catch (WebException ex)
        {
            //something went wrong, we get error here
            return Wresponse = ex.Message;
        }
        catch (System.Exception e)
        {
            // Returns whatever Wresponse holds at this point, which is empty if the failure came
            // before any response was read.
            return Wresponse;
        }
        finally
        {
            // A local instance is needed because the page's FunctionClassObj field is not
            // reachable from a static method.
            FunciotnClass FunctionClassObj = new FunciotnClass(); 
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call PostVoucherDetail API','" + param.Replace("'", "''") + "')");

        }

        
    }

    /// <summary>
    /// Static page method that posts MERCHANTID to OfflineShopCode and returns the raw body. A
    /// WebException returns its message rather than any error body.
    /// </summary>
    [System.Web.Services.WebMethod()]
    public static string OfflineShopCode(string MERCHANTID)
    {
        string param = "";
        try
        {

            //Create Request  
            Wresponse = "";
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "OfflineShopCode");
            //add the method
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password;
            //add the parameter
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                param = "MERCHANTID=" + MERCHANTID;
                streamWriter.Write(param);
                streamWriter.Flush();
                streamWriter.Close();
            }


            //we get response server here
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                //data has been return
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;

        }
        catch (WebException ex)
        {
            //something went wrong, we get error here
            return Wresponse = ex.Message;
        }
        catch (System.Exception e)
        {
            return Wresponse;
        }
        finally
        {
            FunciotnClass FunctionClassObj = new FunciotnClass();
            // Logged even on failure, with the exception message or empty text as the response.
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call OfflineShopCode API','" + param.Replace("'", "''") + "')");

        }


    }

    /// <summary>
    /// Static page method that records an offline consumption against one voucher and returns the
    /// raw reply. The agent name from session is appended to the remarks after a colon, as in
    /// ExecuteUrl.
    /// </summary>
    [System.Web.Services.WebMethod()]
    public static string OfflineConsumption(string ShopCode,string RequestType,string Remarks,string VoucherNumber,string RequestJobNumber)
    {
        string param = "";
        try
        {

            //Create Request  
            Wresponse = "";
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL + "OfflineConsumption");
            //add the method
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers["Userid"] = Username;
            httpWebRequest.Headers["Password"] = Password; 
            //add the parameter
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Example: shop "S1", type "T", remarks "ok", agent "agent1", voucher "V1", job
                // "J1" gives
                // "ShopCode=S1&RequestType=T&Remarks=ok:agent1&VoucherNumber=V1&RequestJobNumber=J1".
                param = "ShopCode=" + ShopCode + "&RequestType=" + RequestType + "&Remarks="+ Remarks+":"+ Convert.ToString(HttpContext.Current.Session["Agent_Name"])+"&VoucherNumber="+ VoucherNumber+"&RequestJobNumber="+ RequestJobNumber;
                streamWriter.Write(param);
                streamWriter.Flush();
                streamWriter.Close();
            }


            //we get response server here
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                //data has been return
                Wresponse = streamReader.ReadToEnd();
            }

            return Wresponse;

        }
        catch (WebException ex)
        {
            //something went wrong, we get error here
            return Wresponse = ex.Message;
        }
        catch (System.Exception e)
        {
            return Wresponse;
        }
        finally
        {
            FunciotnClass FunctionClassObj = new FunciotnClass();
            FunctionClassObj.ExecuteCommand("insert into GarriVia_API_Log([Phone_No], [PromotionId], [Master_ID], [APIResponse], [Log_Date], [Action_By], [Action], [Push_Data]) values('','','','" + Wresponse.Replace("'", "") + "',getdate(),'" + Convert.ToString(HttpContext.Current.Session["Agent_Name"]).Replace("'", "''") + "','call OfflineConsumption API','" + param.Replace("'", "''") + "')");

        }


    }


    /// <summary>
    /// Resends every checked GridView1 row using the page-level remarks and Compflag controls, not
    /// per-row ones. Each row is routed to its account by lblSecondUrl, and all responses are shown
    /// as one concatenated message.
    /// </summary>
    protected void btnResendMultiple_Click(object sender, EventArgs e)
    {

        try
        {
            string result = "";
            // Only the current page of GridView1 rows is visited, since Rows holds the rows being
            // displayed.
            foreach (GridViewRow row in GridView1.Rows)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkResend");
                HiddenField hdf = (HiddenField)row.FindControl("lblVoucherGuid");
                Label lblSecondUrl = (Label)row.FindControl("lblSecondUrl");


                if (chk != null && chk.Checked)
                {
                    // Throws if a checked row lacks the lblSecondUrl label or its text is not a
                    // boolean; the outer catch then ends the loop and no message is shown.
                    if (Convert.ToBoolean(lblSecondUrl.Text))
                    {
                        // The hidden lblVoucherGuid field supplies the GUID; results are appended
                        // with no separator between them.
                        result += ExecuteUrlSecond("PostResendVoucher", txtRemarks.InnerText, ddlComp.SelectedValue, "", hdf.Value);

                    }
                    else
                    {
                        result += ExecuteUrl("PostResendVoucher", txtRemarks.InnerText, ddlComp.SelectedValue, "", hdf.Value);
                    }
                    // Unchecked after sending so a repeated click does not resend the same
                    // vouchers.
                    chk.Checked = false;
                }
            }

            // Shown as success if any part of the combined text contains "success" in any case,
            // even when other vouchers failed. An empty result, with nothing checked, shows an
            // empty error toast.
            if (result.ToLower().Contains("success"))
            {
                DisplaymsgType("success", result);

            }
            else
            {
                DisplaymsgType("error", result);

            }
            // Remarks are cleared whatever the outcome, so the next bulk resend needs fresh
            // remarks.
            txtRemarks.InnerText = "";
        }
        catch (Exception ex)
        {
            // Exceptions are written to console output only; the user sees no toast in that case.
            Console.WriteLine(ex);
        }
    }

    /// <summary>
    /// Collects the checked GridView1 rows and opens a ticket form in a new window. Voucher
    /// numbers, voucher IDs and external order IDs from all checked rows are passed as comma lists,
    /// with contact details taken from the rows.
    /// </summary>
    protected void btnCreateTicket_Click(object sender, EventArgs e)
    {
        string voucherNo = "";
        string name = "";
        string maidId = "";
        string phoneNo = "";
        string VoucherId="";
        string ExternalOId = "";
        foreach (GridViewRow row in GridView1.Rows)
        {
            CheckBox chk = (CheckBox)row.FindControl("chkResend");
            HiddenField VOUCHERID = (HiddenField)row.FindControl("VOUCHERID");
            Label lblSecondUrl = (Label)row.FindControl("lblSecondUrl");


            if (chk != null && chk.Checked)
            {
                // Cell 2 holds the voucher number; two checked rows with V1 and V2 give "V1,V2".
                voucherNo += (voucherNo == "") ? row.Cells[2].Text : ","+row.Cells[2].Text;
                VoucherId += (VoucherId == "") ? VOUCHERID.Value : "," + VOUCHERID.Value;
                // Name, email and phone are overwritten on each checked row, so the last checked
                // row supplies them.
                name = row.Cells[7].Text;
                maidId= row.Cells[8].Text;
                phoneNo = row.Cells[10].Text;
                ExternalOId += (ExternalOId == "") ? row.Cells[12].Text : "," + row.Cells[12].Text;

            }
        }

        if (voucherNo != "")
        {
            // Any '#' in voucher numbers becomes '*', since a literal '#' would start the URL
            // fragment and drop every later query parameter.
            string url = "http://192.168.0.104:85/NewTicket.aspx?PhoneNo=" + phoneNo + "&MailId=" + maidId + "&Name=" + name + "&Voucher=" + voucherNo.Trim().Replace("#", "*") + "&VoucherID="+VoucherId.Trim() + "&ExtOrderID="+ExternalOId.Trim();
            // Opens the form in a browser window named EmailModule, so later tickets reuse that
            // same named window.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','EmailModule','')", true);
            // Reports success once the window script is registered; nothing here confirms that a
            // ticket was created.
            DisplaymsgType("success", "Successfully");
        }
        else
        {
            DisplaymsgType("error", "No voucher no found");
        }
    }
}
