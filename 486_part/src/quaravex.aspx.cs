/*
 * On first load with a MasterId query value, the page works out a caller's phone number in one of
 * two ways, chosen by the process's Save_Email_To_TMS setting: it reads the number from the
 * process master table, or it sends the PhoneNo query value to a gateway decode endpoint. It then
 * finds the master row for that phone and posts the phone to a gateway contact endpoint. When that
 * call succeeds, it copies vid, profile URL and names into the row. Finally it redirects to
 * CallTransfer.aspx. Errors are written back to the page, HTML-encoded.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Resources;
using Ionic.Zlib;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SqlClient;
using System.Web.Routing;
using RestSharp;
using System.DirectoryServices;
using Newtonsoft.Json;

public partial class quaravex : System.Web.UI.Page
{
    /// <summary>
    /// Built once per page instance from the gateway URL app setting; the contact lookup in
    /// Page_Load posts to it.
    /// </summary>
    string URl = System.Configuration.ConfigurationManager.AppSettings["QuaravexGatewayUrl"] + "/api/get_hubspot_contact";
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Spliced into the table name (Process_1_Master) and the process query, so every statement
    /// here targets this single process.
    /// </summary>
    string PID = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                string Phone_No = "";
                string Master_Id = "";
                if (Request.QueryString["MasterId"] != null)
                {
                    // A result of zero or less reads the phone from the master row; a positive
                    // result decodes the PhoneNo query value through GetPhoneNo instead.
                    if (FunctionClassObj.ExecuteScalar("select Save_Email_To_TMS from process WHERE PID=" + PID + "") <= 0)
                    {
                        Phone_No = FunctionClassObj.ExecuteScalarString("SELECT phone_no FROM Process_" + PID + "_Master Where Master_Id='" + SqlSafe(Request.QueryString["MasterId"]) + "'");
                    }
                    else
                    {
                        Phone_No = GetPhoneNo();
                    }
                    // Looks up the master id again by phone; when this returns an empty string,
                    // the MasterId query value is used as given.
                    Master_Id= FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + PID + "_Master Where Phone_No='" + SqlSafe(Phone_No) + "'");
                    if (Master_Id == "")
                    {
                        Master_Id = Request.QueryString["MasterId"];
                    }
                    var httpRequest3 = (HttpWebRequest)System.Net.WebRequest.Create(URl);
                    httpRequest3.Method = "POST";
                    using (StreamWriter objStream = new StreamWriter(httpRequest3.GetRequestStream()))
                    {
                        // The request body is the phone number wrapped in Model_Phone_No and
                        // serialized to JSON.
                        var objModel = new Model_Phone_No<string>(Phone_No);
                        objStream.Write(JsonConvert.SerializeObject(objModel));
                        objStream.Flush();
                        objStream.Close();
                    }
                    var httpResponse2 = (HttpWebResponse)httpRequest3.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse2.GetResponseStream()))
                    {
                        string result = streamReader.ReadToEnd();
                        dynamic data = JsonConvert.DeserializeObject(result);
                        if (data.status == "true")
                        {
                            // The update runs only when the phone is non-empty and the response
                            // holds vid, profile-url, firstname and lastname; the inner null
                            // checks then cover only each property's value. SqlSafe turns a null
                            // value into an empty string.
                            if (Phone_No != "" && data.data.vid != null && data.data["profile-url"] != null && data.data.properties["firstname"] != null && data.data.properties["lastname"] != null)
                            {
                                FunctionClassObj.ExecuteCommand("UPDATE Process_" + PID + "_Master Set vid='" + SqlSafe(data.data.vid) + "',profile_url='" + SqlSafe(data.data["profile-url"] == null ? "" : data.data["profile-url"]) + "',firstname='" + SqlSafe(data.data.properties["firstname"].value == null ? "" : data.data.properties["firstname"].value) + "',lastname='" + SqlSafe(data.data.properties["lastname"].value == null ? "" : data.data.properties["lastname"].value) + "' WHERE Master_Id='" + SqlSafe(Master_Id) + "'");
                            }
                        }
                    }

                }
                // The literal "##PhoneNo##" redirects with no parameters; any other value passes
                // the encrypted phone as Caller_Id together with the resolved master id.
                if (Request.QueryString["MasterId"].ToString() == "##PhoneNo##")
                {
                    Response.Redirect("CallTransfer.aspx");
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(Phone_No) + "&MasterId=" + Master_Id + "");
                }
            }
            catch (WebException we)
            {
                // Only errors that carry a response, such as HTTP error statuses, write output;
                // failures with no response body write nothing.
                if (we.Response != null)
                {
                    using (var httpResponse3 = (HttpWebResponse)we.Response)
                    {
                        using (var streamReader = new StreamReader(httpResponse3.GetResponseStream()))
                        {
                            Response.Write(HttpUtility.HtmlEncode(streamReader.ReadToEnd()));
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }
    }

    /// <summary>
    /// Doubles single quotes so the text can sit inside a quoted SQL literal, e.g. O'Neil becomes
    /// O''Neil; Convert.ToString maps null to an empty string.
    /// </summary>
    private string SqlSafe(object Value)
    {
        return Convert.ToString(Value).Replace("'", "''");
    }

    /// <summary>
    /// Posts the PhoneNo query value, wrapped in Model_Hubspot, to the decode endpoint and returns
    /// the response's data field, whatever its status.
    /// </summary>
    private string GetPhoneNo()
    {
        string Phone = "";
        var httpRequest3 = (HttpWebRequest)System.Net.WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["QuaravexGatewayUrl"] + "/api/decode_hubspot_number");
        httpRequest3.Method = "POST";
        using (StreamWriter objStream = new StreamWriter(httpRequest3.GetRequestStream()))
        {
            var objModel = new Model_Hubspot<string>(Request.QueryString["PhoneNo"]);
            objStream.Write(JsonConvert.SerializeObject(objModel));
            objStream.Flush();
            objStream.Close();
        }
        var httpResponse2 = (HttpWebResponse)httpRequest3.GetResponse();
        using (var streamReader = new StreamReader(httpResponse2.GetResponseStream()))
        {
            string result = streamReader.ReadToEnd();
            var objModel = JsonConvert.DeserializeObject<GetPhone>(result);
            Phone = objModel.data;
        }
        return Phone;
    }

    /// <summary>
    /// The decode endpoint's JSON shape; GetPhoneNo reads only data.
    /// </summary>
    public class GetPhone
    {
        public string status { get; set; }
        public string data { get; set; }
        public string success_msg { get; set; }
    }
}
