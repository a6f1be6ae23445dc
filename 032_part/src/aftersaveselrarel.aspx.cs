/*
 * Copies one saved record into a JSON post to an external property-upload endpoint and shows that
 * endpoint's reply. On the first request only, it reads two numeric ids from the query string and
 * loads one row from a per-process master table. It then maps that row's columns onto RootObject,
 * serializes it and posts it to Url. The reply, or any error message, is HTML-encoded into the
 * page, and a script is always registered to close the window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Net;

public partial class AfterSaveSelrarel : MyDataPage
{
    /// <summary>
    /// Every saved listing is posted to this one endpoint (setting SelrarelUploadUrl).
    /// </summary>
    string Url = System.Configuration.ConfigurationManager.AppSettings["SelrarelUploadUrl"] ?? "http://property-portal.example/API/uploadProperty.php";
    /// <summary>
    /// Runs only on the initial GET, so a postback from this page neither reposts the record nor
    /// closes the window.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                long processId;
                long masterId;
                // Both ids must be present, non-empty and parse as long, or nothing is posted; the
                // close script in finally still runs. For example, MasterId=12&ProcessId=3 reads
                // table Process_3_Master where Master_Id=12.
                if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "" && Request.QueryString["ProcessId"] != null && Request.QueryString["ProcessId"].ToString() != ""
                    && long.TryParse(Request.QueryString["ProcessId"].ToString(), out processId) && long.TryParse(Request.QueryString["MasterId"].ToString(), out masterId))
                {
                    System.Data.DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + processId + "_Master Where Master_Id=" + masterId);
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";

                    // The body has to be written and the request stream closed before GetResponse
                    // sends the request.
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // Only the first row is used; an empty result throws here and the catch
                        // block reports it.
                        RootObject obj = new RootObject();
                        obj.userType = dt.Rows[0]["User_Type"].ToString();
                        obj.propertyInfo = dt.Rows[0]["Property_Info"].ToString();
                        obj.propertyType = dt.Rows[0]["Property_Type"].ToString();
                        obj.categoryId = dt.Rows[0]["CategoryId"].ToString();
                        obj.subcategoryId = dt.Rows[0]["SubcategoryId"].ToString();
                        // Some mappings differ by name: Sector becomes areaId and Demand becomes
                        // sellingPrice.
                        obj.areaId = dt.Rows[0]["Sector"].ToString();
                        obj.name = dt.Rows[0]["Name"].ToString();
                        obj.emailId = dt.Rows[0]["E_Mail_Address"].ToString();
                        obj.mobile = dt.Rows[0]["Mobile_Number"].ToString();
                        obj.city = dt.Rows[0]["City"].ToString();
                        obj.pincode = dt.Rows[0]["Pincode"].ToString();
                        obj.presentAddress = dt.Rows[0]["Present_Address"].ToString();
                        obj.propertyAddress = dt.Rows[0]["Property_Address"].ToString();
                        obj.description = dt.Rows[0]["Property_Description"].ToString();
                        obj.societyName = dt.Rows[0]["Project_Name"].ToString();
                        obj.unit = dt.Rows[0]["Unit"].ToString();
                        obj.regularPrice = dt.Rows[0]["Regular_Price"].ToString();
                        obj.sellingPrice = dt.Rows[0]["Demand"].ToString();
                        // JSON keys take the RootObject property names exactly, so renaming a
                        // property changes what the endpoint receives.
                        var json = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                    // A non-success HTTP status makes GetResponse throw, and the catch shows its
                    // message instead of a reply body.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        // Encoding makes the endpoint's reply appear as text rather than markup.
                        Response.Write(HttpUtility.HtmlEncode(result.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write(HttpUtility.HtmlEncode(ex.Message.ToString()));
            }
            finally
            {
                // Closes the browser window on every first load, whether the post succeeded,
                // failed or was skipped.
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "this.close();", true);
            }
        }
    }
    /// <summary>
    /// Request body for the upload, all values sent as strings copied from the row's column text.
    /// </summary>
    public class RootObject
    {
        public string userType { get; set; }
        public string propertyInfo { get; set; }
        public string propertyType { get; set; }
        public string categoryId { get; set; }
        public string subcategoryId { get; set; }
        public string areaId { get; set; }
        public string name { get; set; }
        public string emailId { get; set; }
        public string mobile { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
        public string presentAddress { get; set; }
        public string propertyAddress { get; set; }
        public string description { get; set; }
        public string societyName { get; set; }
        public string unit { get; set; }
        public string regularPrice { get; set; }
        public string sellingPrice { get; set; }
    }
}
