/*
 * Fetches one work order from a remote HTTP service and fills the page's form controls with its
 * warranty status and customer contact details. Page_Load needs a non-empty Master_Id query value,
 * copies PhoneNo, CallCode and IMEINO from the query string into fields, and then calls
 * LoadRecord. LoadRecord sends those three values in a GET request, deserializes the JSON reply
 * into RootObject and copies the nested Workorder4Callcenter values into the controls. If the
 * request fails, it writes a message and stops; otherwise it registers a script that closes the
 * window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class Smobile : System.Web.UI.Page
{
    private FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// These three fields default to empty strings, so a missing query value is still sent to the
    /// service as an empty parameter.
    /// </summary>
    private string PhoneNo = "";
    private string CallCode = "";
    private string IMEINO = "";
    private string ProcessId = "244";


    protected void Page_Load(object sender, EventArgs e)
    {
        // Master_Id is only checked for presence; its value is not passed to LoadRecord.
        if (Request.QueryString["Master_Id"] != null && Request.QueryString["Master_Id"].ToString() != "")
        {
            if (Request.QueryString["PhoneNo"] != null)
            {
                PhoneNo = Request.QueryString["PhoneNo"].ToString();
            }
            if (Request.QueryString["CallCode"] != null)
            {
                CallCode = Request.QueryString["CallCode"].ToString();
            }
            if (Request.QueryString["IMEINO"] != null)
            {
                IMEINO = Request.QueryString["IMEINO"].ToString();
            }
            LoadRecord();
        }
        else
        {
            Response.Write("Master Id Required !!");
        }
    }
  private void LoadRecord()
    {
        string requestUri = "";
        // The base URL comes from the SmobileServiceUrl app setting, or a fixed address when that
        // setting is absent. Each value goes through Uri.EscapeDataString so that characters such
        // as & or spaces cannot split the query string.
        requestUri = (System.Configuration.ConfigurationManager.AppSettings["SmobileServiceUrl"] ?? "http://203.0.113.10") + "/servicecrmapi/workorder/getworkorderdetails4callcenter/?CallCode=" + Uri.EscapeDataString(CallCode) + "&IMEINO=" + Uri.EscapeDataString(IMEINO) + "&MobileNo=" + Uri.EscapeDataString(PhoneNo);

        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUri);
        httpWebRequest.ContentType = "application/json";
        httpWebRequest.Method = "GET";
        httpWebRequest.Headers.Add("Auth", "YOUR_AUTH_TOKEN");
        httpWebRequest.Headers.Add("requestmode", "web");

        HttpWebResponse httpWebResponse;
        try
        {
            httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
        }
        catch (WebException ex)
        {
            // For HTTP error statuses such as 404 or 500, the WebException carries a response,
            // which is closed here before the early return.
            if (ex.Response != null)
            {
                ex.Response.Close();
            }
            Response.Write("Work Order Details Not Available !!");
            return;
        }
        Stream responseStream = httpWebResponse.GetResponseStream();
        try
        {
            using (StreamReader streamReader = new StreamReader(responseStream))
            {
                string response = streamReader.ReadToEnd();
                RootObject Result = JsonConvert.DeserializeObject<RootObject>(response);
                // If the JSON has no Workorder4Callcenter object, the controls keep their values,
                // but the window-close script is still registered.
                if (Result.Workorder4Callcenter != null)
                {
                    // Only the exact code UW maps to Under Warranty; any other value, including
                    // null, shows Out Warranty.
                    warranty_status.Value = (Result.Workorder4Callcenter.warranty_status == "UW" ? "Under Warranty" : "Out Warranty");
                    Customer_Name.Value = Result.Workorder4Callcenter.customername;
                    Address_Line_1.Value = Result.Workorder4Callcenter.customeraddress;
                    Country.Value = Result.Workorder4Callcenter.countryname;
                    State_Code.Value = Result.Workorder4Callcenter.statename;
                    Email.Value = Result.Workorder4Callcenter.customeremail;
                    Pin_Code.Value = Result.Workorder4Callcenter.pin;
                    Mobile_No.Value = Result.Workorder4Callcenter.customermobileno;
                }
            }
        }
        finally
        {
            if (responseStream != null)
            {
                responseStream.Dispose();
            }
        }

        // This line is reached only after a successful response. The key Close stops this block
        // from being registered twice for this page type.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Close", "window.close();", true);
    }
/// <summary>
/// Json.NET binds these properties to the reply's JSON members by name, without regard to case, and
/// ignores members that have no matching property.
/// </summary>
public class RootObject
    {
        public Workorder4Callcenter Workorder4Callcenter { get; set; }
        public int RetValue { get; set; }
    }

    /// <summary>
    /// LoadRecord reads only the warranty, customer, country name, state name and pin values. The
    /// job fields and the codes are deserialized but not used there.
    /// </summary>
    public class Workorder4Callcenter
    {
        public string job_no { get; set; }
        public string job_date { get; set; }
        public string job_status { get; set; }
        public string warranty_status { get; set; }
        public string estimation { get; set; }
        public string customername { get; set; }
        public string customermobileno { get; set; }
        public string customeremail { get; set; }
        public string customeraddress { get; set; }
        public string countrycode { get; set; }
        public string countryname { get; set; }
        public string statecode { get; set; }
        public string statename { get; set; }
        public string pin { get; set; }
    }
}
