/*
 * Sends one SMS through an XML-over-HTTP gateway, driven by the page's query string. Page_Load
 * needs PhoneNo, SMS, CDate and CTime to be present, and does nothing otherwise. An SMS value of
 * "11" or "5" picks a template request, where that value becomes the TemplateID and a parameter
 * block fills the template. Any other SMS value is sent as the message text itself. The XML is
 * POSTed to the URL in the PhononSmsUrl app setting, and the page replies with plain "SUCCESS"
 * plus the request, or "FAIL".
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Net;


public partial class Evladex_phoneonsmsapi : System.Web.UI.Page
{

    /// <summary>
    /// The credentials are placed raw into the UserID and password elements of each request, and
    /// APIPwd is also used to blank the password before the request is echoed back.
    /// </summary>
    private string UserName = "YOUR_API_USER";
    private string APIPwd = "YOUR_API_PASSWORD";
    FunciotnClass FunctionClassObj = new FunciotnClass();





    protected void Page_Load(object sender, EventArgs e)
    {
        string string_09 = "";
     
        string vreqxml_09 = "";

        string vtemplate_id = "";
        string headerid = "";
        string sendername = "";
        string smscategory = "";
        #region Invocie Payment Pending EDM
        // All four keys must be present, even though only PhoneNo, SMS and, for template 5, CDate
        // feed the request.
        if (Request.QueryString["PhoneNo"] != null && Request.QueryString["SMS"] != null && Request.QueryString["CDate"] != null && Request.QueryString["CTime"] != null)
        {
            // The SMS value here acts as a selector. The same value is later URL-encoded into
            // TemplateID, so "11" becomes TemplateID 11.
            if (Request.QueryString["SMS"] == "11")
            {
                string_09 = "<paraID>1</paraID>\r\n                          <paraValue>011-55501234</paraValue>";

                vtemplate_id = "YOUR_DLT_TEMPLATE_ID";
                headerid = "YOUR_HEADER_ID";
                sendername = "YOUR_SENDER_ID";
                smscategory = "Service Explicit";

            }

           else if (Request.QueryString["SMS"] == "5")
            {
                // CDate is HTML-encoded so characters like "<" or "&" cannot break the surrounding
                // XML. For example, "01/02" passes through unchanged.
                string_09 = "<paraID>1</paraID>\r\n                          <paraValue>" + HttpUtility.HtmlEncode(Request.QueryString["CDate"]) + "</paraValue>";


                vtemplate_id = "";
                headerid = "";
                sendername = "";
                smscategory = "Service Explicit";

            }
           




            else
            {
                // A free-text request is built here, and string_09 is still empty, so params has
                // no entries. The message text is URL-encoded, so "Hi there" is sent as
                // "Hi+there".
                vreqxml_09 = "<Root>\r\n                        <User>\r\n                            <UserID>" + UserName +
                            "</UserID>\r\n                            <password>" + APIPwd +
                            "</password>\r\n                        </User>\r\n                        <Job>\r\n                            <JDF1></JDF1>\r\n                            <JDF2></JDF2>\r\n                            <NDNCScrub>Y</NDNCScrub>\r\n                            <IgnoreDuplicates></IgnoreDuplicates>\r\n                            <Message>" + HttpUtility.UrlEncode(Request.QueryString["SMS"]) +
                            "</Message>\r\n                            <StartTime></StartTime>\r\n                       <SMS>\r\n                            <PhoneNo>" + HttpUtility.HtmlEncode(Request.QueryString["PhoneNo"]) +
                            "</PhoneNo>\r\n                            <UDF1></UDF1>\r\n                            <UDF2></UDF2>\r\n                            <params>\r\n                            " + string_09 +
                            "\r\n                            </params>\r\n                       </SMS>\r\n                       </Job></Root>";
            }



            try
            {
                // An empty vreqxml_09 marks the two template branches, because the free-text
                // branch always fills it first.
                if (vreqxml_09 == "")
                {
                    vreqxml_09 = "<Root>\r\n                        <User>\r\n                            <UserID>" + UserName +
                                "</UserID>\r\n                            <password>" + APIPwd +
                                "</password>\r\n                        </User>\r\n                        <Job>\r\n                            <JDF1></JDF1>\r\n                            <JDF2></JDF2>\r\n                            <NDNCScrub>N</NDNCScrub>\r\n                            <IgnoreDuplicates>N</IgnoreDuplicates>\r\n                            <TemplateID>" + HttpUtility.UrlEncode(Request.QueryString["SMS"]) +
                                "</TemplateID>\r\n                            <PrincipalEntityID>YOUR_PRINCIPAL_ENTITY_ID</PrincipalEntityID>\r\n                            <TeleMarketingID>YOUR_TELEMARKETING_ID</TeleMarketingID>\r\n                            <DLT_Template_ID>" + vtemplate_id +
                                "</DLT_Template_ID>\r\n                            <SenderID>" + sendername +
                                "</SenderID>\r\n                            <HeaderID>" + headerid +
                                "</HeaderID>\r\n                            <SmsCategory>" + smscategory +
                                "</SmsCategory>\r\n                            <StartTime></StartTime>\r\n                            <SMS>\r\n                                <PhoneNo>" + HttpUtility.HtmlEncode(Request.QueryString["PhoneNo"]) +
                                "</PhoneNo>\r\n                                <UDF1></UDF1>\r\n                                <UDF2></UDF2>\r\n                                <params>\r\n                                " + string_09 +
                                "\r\n                                </params>\r\n                            </SMS>\r\n                       </Job>\r\n                </Root>";
                }
                try
                {
                    // ServicePointManager is static, so this protocol choice affects every later
                    // outgoing connection in the application domain, not just this request.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;


                    //address for Transactional API

                    HttpWebRequest request_09 = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["PhononSmsUrl"]);

                    //address for Transactional API finish
                    request_09.Method = "POST";
                    request_09.ContentType = "application/xml";
                    // The body must be written and its stream closed before GetResponse, or the
                    // request is not fully sent.
                    using (StreamWriter stOut = new StreamWriter(request_09.GetRequestStream()))
                    {

                        stOut.Write(vreqxml_09);
                        stOut.Close();
                    }
                    // GetResponse throws WebException for HTTP error statuses, so reaching the
                    // read below means the gateway accepted the POST.
                    var response_09 = request_09.GetResponse();
                    using (var streamReader = new StreamReader(response_09.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                    };

                    // The Replace only matches because APIPwd was inserted without encoding. For
                    // example, with password "abc", "<password>abc</password>" becomes
                    // "<password></password>" before the XML is HTML-encoded into the page.
                    Response.Write("SUCCESS" + HttpUtility.HtmlEncode(vreqxml_09.Replace("<password>" + APIPwd + "</password>", "<password></password>")));

                }
                catch (WebException ex)
                {
                    // ex.Response is null when no HTTP reply arrived, such as after a DNS or
                    // connection failure, so there is no body to read.
                    if (ex.Response != null)
                    {

                        // Disposing the error response releases its connection, even though the
                        // body text is not passed on.
                        using (var errorResponse = (HttpWebResponse)ex.Response)
                        {
                            using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                            {
                                var error = reader.ReadToEnd();
                            }
                        }
                    }
                    Response.Write("FAIL");
                }

            }
            catch (Exception ex)
            {



                // Only the message is taken from the exception, and the caller sees the same
                // "FAIL" as for a gateway error.
                string log = ex.Message;
                Response.Write("FAIL");

            }






        }


        #endregion
    }

}
