/*
 * On the first, non-postback load, the page reads a numeric MasterId from the query string and
 * loads that record's master row and log rows from the Process_{PID} tables. When log rows exist,
 * it fills a RootObject from master columns plus fixed values, POSTs it as JSON to a configured
 * URL, and keeps the response body. The body of an error response is kept as well. The finally
 * block writes the kept text HTML-encoded and registers a script that closes the window.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.IO;

public class lantelioAftersave : System.Web.UI.Page
{
    protected HtmlForm form1;

    String url = System.Configuration.ConfigurationManager.AppSettings["ClickpostFeedbackUrl"];
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// PID picks the table pair: with "1" the queries read Process_1_Master and Process_1_Log.
    /// </summary>
    String PID = "1";
    /// <summary>
    /// sjson holds either the serialized payload or a status message; only resp is written to the
    /// page.
    /// </summary>
    String sjson = "";
    String resp = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                long masterId;
                // TryParse lets only a numeric id reach the concatenated SQL; "MasterId=42" gives
                // master_id=42, while "abc" takes the else branch.
                if (Request.QueryString["MasterId"] != null && long.TryParse(Request.QueryString["MasterId"], out masterId))
                {
                    DataTable DataTableMaster = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master where master_id=" + masterId);
                    DataTable Datatablelog = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Log where master_id=" + masterId + " ORDER BY Start_time DESC");
                    // The POST is sent only when at least one log row exists; the log rows are not
                    // otherwise read.
                    if (Datatablelog.Rows.Count > 0)
                    {
                        var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                        httpWebRequest.ContentType = "application/json";
                        httpWebRequest.Method = "POST";

                        RootObject c = new RootObject();
                        c.preferred_time = "10";
                        c.comment = DataTableMaster.Rows[0]["Remarks"].ToString();
                        c.action = "REATTEMPT";
                        c.landmark = "gurgaon";
                        c.address = DataTableMaster.Rows[0]["Address"].ToString();
                        c.preferred_date = "2018-07-25";
                        c.waybill = DataTableMaster.Rows[0]["Air_waybill_Number"].ToString();
                        c.phone_number = DataTableMaster.Rows[0]["Phone_No"].ToString();
                        c.cp_id = DataTableMaster.Rows[0][""].ToString();

                        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                        {
                            sjson = JsonConvert.SerializeObject(c);
                            // The service receives a one-element JSON array, so the object is
                            // wrapped in brackets rather than sent alone.
                            streamWriter.Write("[" + sjson + "]");
                            streamWriter.Flush();
                            streamWriter.Dispose();
                        }
                        var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            resp = streamReader.ReadToEnd();
                        }
                    }
                    else
                    {
                        sjson = "log not found";
                    }
                }
                else
                {
                    sjson = "master id not provided";
                }
            }
            catch(WebException webExc)
            {
                // HTTP error statuses arrive as WebException, and their body, when present, still
                // becomes the page output.
                if (webExc.Response != null)
                {
                    using (var streamReader = new StreamReader(webExc.Response.GetResponseStream()))

                    {
                        resp = streamReader.ReadToEnd();

                    }
                }

            }
            finally
            {
                // Without a request or response body, resp stays empty and nothing visible is
                // written; encoding keeps the body from rendering as markup.
                Response.Write(HttpUtility.HtmlEncode(resp));
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            }
        }
    }

    /// <summary>
    /// JSON payload shape: each property name becomes a JSON key unchanged.
    /// </summary>
    public class RootObject
    {
        public string preferred_time { get; set; }
        public string comment { get; set; }
        public string action { get; set; }
        public string landmark { get; set; }
        public string address { get; set; }
        public string preferred_date { get; set; }
        public string waybill { get; set; }
        public string phone_number { get; set; }
        public string cp_id { get; set; }
    }
}
