/*
 * Sends a lead's latest call outcome to an external mailing service. It loads a process master row
 * by MasterId and one call-log row, builds an XML contact payload from them, and sends it as a GET
 * request to a URL taken from app settings. The reply is echoed to the page. GenerateAPILog
 * records the URL and either the reply or the error text, so both the success path and the catch
 * path write a log row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net;
using System.IO;

public partial class Evladex_netcore : MyDataPage
{
    /// <summary>
    /// PID is spliced into the table names, so "2" selects Process_2_Master and Process_2_LOG.
    /// </summary>
    string PID = "2";

    protected void Page_Load(object sender, EventArgs e)
    {
        // This is declared outside the try so the catch can log it; it is still empty if the
        // failure comes before the URL is built.
        string sFullUrl = "";
        try
        {
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "")
            {
                DataTable dtFetch = FunctionClassObj.GetData("SELECT * FROM Process_"+PID+"_Master Where Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()));
                DataTable dtCallStatus = new DataTable();

                // A LogId picks one exact log row; without it, the master's newest row by
                // Start_Time is used.
                if (Request.QueryString["LogId"] != null && Request.QueryString["LogId"].ToString() != "")
                {
                    // The CASE returns the joined hangup cause text when CallStatus is null. The
                    // left join keeps the log row even when no hangup code matches.
                    dtCallStatus = FunctionClassObj.GetData("SELECT TOP 1 CASE WHEN CallStatus IS NULL THEN Hangup_Cause ELSE Callstatus END Callstatus,SAN_Sub_Disposition,SUB_Sub_Disposition FROM Process_" + PID + "_LOG Left JOIN HangupCause_Master ON HangupCause_Master.HangupCause_Code=PROCESS_" + PID + "_log.HangupCause_Code WHERE LOG_ID=" + FunctionClassObj.StringToInt(Request.QueryString["LogId"].ToString()) + "");
                }
                else
                {
                    dtCallStatus = FunctionClassObj.GetData("SELECT TOP 1 CASE WHEN CallStatus IS NULL THEN Hangup_Cause ELSE Callstatus END Callstatus,SAN_Sub_Disposition,SUB_Sub_Disposition FROM Process_"+PID+"_LOG Left JOIN HangupCause_Master ON HangupCause_Master.HangupCause_Code=PROCESS_"+PID+"_log.HangupCause_Code WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) + " ORDER BY Start_Time DESC");
                }

                // Both lookups must return a row, and only the first row of each is read.
                if (dtFetch.Rows.Count > 0 && dtCallStatus.Rows.Count > 0)
                {
                    string XmlPar = "";
                    // Single quotes are stripped from LeadStatus only; the call status and
                    // disposition values go in unchanged.
                    XmlPar = "<DATASET><CONSTANT><ApiKey>YOUR_API_KEY</ApiKey><RefIp></RefIp><RefWeb></RefWeb></CONSTANT>" +
                        "<INPUT><Unique_id>" + dtFetch.Rows[0]["LeadId"].ToString() + "</Unique_id><AttributeValues><RECORD><ID>51</ID><Value>" + dtFetch.Rows[0]["LeadStatus"].ToString().Replace("'","") + "</Value></RECORD>" +
                                    "<RECORD><ID>52</ID><Value>" + dtCallStatus.Rows[0]["CallStatus"].ToString() + "</Value></RECORD>"+
                                    "<RECORD><ID>53</ID><Value>" + dtCallStatus.Rows[0]["SAN_Sub_Disposition"].ToString() + "</Value></RECORD>" +
                                    "<RECORD><ID>54</ID><Value>" + dtCallStatus.Rows[0]["SUB_Sub_Disposition"].ToString() + "</Value></RECORD>" +
                                    "<RECORD><ID>49</ID><Value>Campaignlist2</Value></RECORD></AttributeValues><Attributecount>4</Attributecount>" +
                                    "<ListMember>2</ListMember><Disabled>0</Disabled><Confirmed>1</Confirmed></INPUT></DATASET>";

                    // The whole XML is URL-encoded into the data query parameter.
                    sFullUrl = System.Configuration.ConfigurationManager.AppSettings["EvladexMailingUrl"] + "?type=contact&activity=Add&data=" + HttpUtility.UrlEncode(XmlPar);

                    HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(sFullUrl);
                    HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                    StreamReader myStreamReader = new StreamReader(myHttpWebResponse.GetResponseStream());
                    string sResponse = myStreamReader.ReadToEnd();

                    GenerateAPILog(sFullUrl, sResponse);
                    Response.Write(sResponse);
                    // The page waits one second, then registers a script that closes the browser
                    // window once the response loads.
                    System.Threading.Thread.Sleep(1000);
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                }
                else
                {
                    Response.Write("No data found");
                }
            }
            else
            {
                Response.Write("MasterId required");
            }
        }
        catch (Exception ex)
        {
            // Messages longer than 500 characters are cut to their first 498.
            GenerateAPILog(sFullUrl, ex.Message.Length > 500 ? ex.Message.Substring(0, 498) : ex.Message);
            Response.Write("Error");
        }
    }

    public void GenerateAPILog(string URL, string sResponse)
    {
        // The log table is created on first use.
        if (!FunctionClassObj.IsTableExist("OTP_Sales_API_LOG"))
        {
            FunctionClassObj.CreateTable("OTP_Sales_API_LOG", "MasterId INT,URL VARCHAR(1000),Response VARCHAR(500),Date DATETIME");
        }

        // These lengths match the VARCHAR(1000) and VARCHAR(500) columns created above.
        URL = URL.Length > 1000 ? URL.Substring(0, 1000) : URL;
        sResponse = sResponse.Length > 500 ? sResponse.Substring(0, 500) : sResponse;
        // MasterId is read again from the query string. Doubling single quotes keeps the URL and
        // response inside their SQL string literals.
        FunctionClassObj.ExecuteCommand("INSERT INTO OTP_Sales_API_LOG(MasterId,URL,Response,Date) VALUES(" +  FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) + ",'" + URL.Replace("'", "''") + "','" + sResponse.Replace("'", "''") + "',GETDATE())");
    }

}
