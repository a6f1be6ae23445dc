/*
 * On the first, non-postback request that carries a MasterId query value, the page reads the
 * master row and the newest log row for process 12. It then sends a fixed contact-add XML dataset
 * to a mailing URL taken from configuration and writes the raw reply into the page. The XML
 * travels URL-encoded in the query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
public partial class Evladex_EvladexAftersave : MyDataPage 
{
	
    /// <summary>
    /// PID builds the table names, so "12" gives Process_12_Master and Process_12_Log.
    /// </summary>
    string PID = "12";
    string sResult = string.Empty;
    StreamReader sReader;


    protected void Page_Load(object sender, EventArgs e)
    {

        if (IsPostBack == false)
        {
            if (Request.QueryString["MasterId"] != null)
            {
                
			// Single quotes in MasterId are doubled so the value stays inside the quoted SQL
			// literal.
			FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master Where Master_Id ='" + Request.QueryString["MasterId"].ToString().Replace("'", "''") + "'");
			FunctionClassObj.GetData("SELECT TOP 1 * FROM Process_" + PID + "_Log Where Master_Id ='" + Request.QueryString["MasterId"].ToString().Replace("'", "''") + "'  ORDER BY Start_Time DESC");
            
            string sPostData = "<DATASET><CONSTANT><ApiKey>YOUR_API_KEY</ApiKey><RefIp></RefIp><RefWeb></RefWeb></CONSTANT><INPUT><Unique_id>contact@mailer.example</Unique_id><AddEmail>contact@mailer.example</AddEmail><AddMobile>5550100000</AddMobile><AttributeValues><RECORD><ID>2</ID><Value>Alex</Value></RECORD></AttributeValues><Attributecount>1</Attributecount><ListMember>54</ListMember><DoubleOptin></DoubleOptin><TriggerEmail></TriggerEmail></INPUT></DATASET>";

            // Url encode this post string
            string sTarget = System.Configuration.ConfigurationManager.AppSettings["EvladexMailingUrl"] + "?type=contact&activity=Add&data=" + Server.UrlEncode(sPostData);

            // Attempt to retrieve the response and write it out 
            HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(sTarget);
            // GetResponse sends the request and waits for the reply.
            HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();

            sReader = new StreamReader(webresponse.GetResponseStream());
            sResult = sReader.ReadToEnd();

            // The reply goes out unchanged, ahead of the page's own rendered markup.
            Response.Write(sResult);
            
            }
        }
        
    } 
}
