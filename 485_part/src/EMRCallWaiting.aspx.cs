/*
 * Sends the agent's call details to an external API on first load, then polls the database until
 * the extension is flagged to leave this page. Page_Load clears the Emr_Check flag for the
 * session's extension. It then builds the request URL from session values and the process master
 * row chosen by MasterId, and calls the endpoint. Timer1_Tick refreshes the clock on each tick and
 * redirects to Callwaiting.aspx once Emr_Check for that extension is above zero. Both handlers
 * need the Extention_No session value to be set.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.IO;
using System.Data;
using System.Threading;

public class EMRCallWaiting : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Button btnTime;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Page_Load replaces each ##Name## token with a URL-encoded value. A token with no matching
    /// session value or master column stays in the URL as written.
    /// </summary>
    string Requesturl = System.Configuration.ConfigurationManager.AppSettings["EMRCallWaitingUrl"] + @"/api/Sanpd?calledno=##Phone_No##&extnNo=##ExtNo##&agentName=##Agent_Name##&TaskId=##TaskID##";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            // The flag is cleared before anything else, so a value left from an earlier visit does
            // not make the timer redirect at once.
            FunctionClassObj.ExecuteCommand("update Admin_Extention_Master set Emr_Check=0 where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
            long masterId;
            // A missing or non-numeric MasterId, such as "abc", ends the load with a message and
            // makes no API call.
            if (Request.QueryString["MasterId"] == null || !long.TryParse(Request.QueryString["MasterId"], out masterId))
            {
                Response.Write("MasterId Required");
                return;
            }
            else
            {
                try
                {
                    Requesturl = Requesturl.Replace("##Agent_Name##", HttpUtility.UrlEncode(Session["Agent_Name"].ToString()));

                    Requesturl = Requesturl.Replace("##ExtNo##", HttpUtility.UrlEncode(Session["Extention_No"].ToString()));

                    Requesturl = Requesturl.Replace("##UniqueId##", HttpUtility.UrlEncode(FunctionClassObj.ExecuteScalarString("select Unique_Id from Admin_Extention_Master WHERE Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'")));

                    string PID = Session["PID"].ToString();
                    DataTable dtmaster = FunctionClassObj.GetData(@"SELECT * FROM Process_" + PID + @"_Master WHERE Master_Id=" + masterId + "");
                    if (dtmaster.Rows.Count > 0)
                    {
                        // Every column of the first row is tried as a token name, so a column
                        // named Phone_No fills ##Phone_No##. Any later rows are ignored.
                        foreach (DataColumn dc in dtmaster.Columns)
                        {
                            Requesturl = Requesturl.Replace("##" + dc.ColumnName + "##", HttpUtility.UrlEncode(dtmaster.Rows[0][dc.ColumnName].ToString()));
                        }
                    }

                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Requesturl);


                    HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    string results = sr.ReadToEnd();
                    FunctionClassObj.ExecuteCommand("update Admin_Extention_Master set Emr_Check=0 where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'");


                }
                catch (WebException ex)
                {
                    // Only an HTTP error that carries a response body is echoed, HTML-encoded.
                    // Other WebExceptions are dropped and the page renders as usual.
                    if (ex.Response != null)
                    {
                        using (HttpWebResponse errorResponse = (HttpWebResponse)ex.Response)
                        {
                            using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream()))
                            {
                                string text = reader.ReadToEnd();
                                Response.Write(HttpUtility.HtmlEncode(text));
                            }
                        }
                    }
                }
            }
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        // ISNULL turns a NULL flag into 0, so only a positive Emr_Check triggers the redirect.
        if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Emr_Check,0) From Admin_extention_Master WHERE Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'") > 0)
        {
            Response.Redirect("Callwaiting.aspx");
        }
    }

}
