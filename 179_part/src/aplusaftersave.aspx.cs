/*
 * On a page's first request, this code takes a MasterId from the query string and loads that
 * record's row from the process master table joined to its campaign mapping. It copies the row's
 * fields into a GET query appended to the configured lead URL, sends the request and keeps the
 * response text. Whatever happens, it writes the final URL and the response or error text to a log
 * table, waits a second and makes the browser close the window. The Url and resp fields carry this
 * state between the request step and the logging step.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net;
using System.Net.Mail;
using System.IO;

public partial class aplusaftersave : System.Web.UI.Page
{

    /// <summary>
    /// Helper that runs table creation, queries and commands for this page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Base lead endpoint from appSettings; Page_Load overwrites it with the full query URL, so the
    /// log holds the request actually sent.
    /// </summary>
    string Url = System.Configuration.ConfigurationManager.AppSettings["AplusLeadUrl"];
    /// <summary>
    /// Process number spliced into table names, so "1" gives Process_1_Master and
    /// Campaign_1_Mapping.
    /// </summary>
    string PID = "1";
    /// <summary>
    /// Holds the response body or an error message until the log insert in the finally block.
    /// </summary>
    string resp = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Gives the table the four columns that the insert below fills.
            FunctionClassObj.CreateTable("Solrevex_Api_Log", "Master_Id INT,Log_Date DATETIME,Request VARCHAR(MAX),Response VARCHAR(500)");
            // The null and empty checks run before TryParse, so a missing, empty or non-numeric
            // MasterId such as "abc" goes to the "MasterId required" branch.
            long masterId;
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"] != "" && long.TryParse(Request.QueryString["MasterId"], out masterId))
            {
                try
                {
                    // Only the first matching row is used below; if no row matches, Rows[0] throws
                    // and the catch logs the error text instead of a response.
                    DataTable dtData = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master PM JOIN Campaign_" + PID + "_Mapping CM ON PM.Master_Id=CM.Customer_Id WHERE Master_Id=" + masterId.ToString());
                    // Each value is URL-encoded. Family, category, status and agent fields are
                    // packed into the details parameter as "||name:value" pairs. Unused parameters
                    // are sent empty, and Phone_No fills both PhoneNo and Mobileno.
                    Url = this.Url + "?Fname=" + HttpUtility.UrlEncode(dtData.Rows[0]["first_name"].ToString()) + "&Mname=" + HttpUtility.UrlEncode(dtData.Rows[0]["mname"].ToString()) + "&Lname=" + HttpUtility.UrlEncode(dtData.Rows[0]["last_name"].ToString()) + "&passportno=" + HttpUtility.UrlEncode(dtData.Rows[0]["passport_no"].ToString()) + "&Budget=" + HttpUtility.UrlEncode(dtData.Rows[0]["expected_budget"].ToString()) + "&details=" + HttpUtility.UrlEncode(dtData.Rows[0]["details"].ToString()) + "||father_name:" + HttpUtility.UrlEncode(dtData.Rows[0]["father_name"].ToString()) + "||mother_name:" + HttpUtility.UrlEncode(dtData.Rows[0]["mother_name"].ToString()) + "||cast_category:" + HttpUtility.UrlEncode(dtData.Rows[0]["cast_category"].ToString()) + "||district:" + HttpUtility.UrlEncode(dtData.Rows[0]["district"].ToString()) + "||adhaar_card_no:" + HttpUtility.UrlEncode(dtData.Rows[0]["adhaar_card_no"].ToString()) + "||mother_tongue:" + HttpUtility.UrlEncode(dtData.Rows[0]["mother_tongue"].ToString()) + "||preferred_course_category:" + HttpUtility.UrlEncode(dtData.Rows[0]["preferred_course_category"].ToString()) + "||preferred_branch:" + HttpUtility.UrlEncode(dtData.Rows[0]["preferred_branch"].ToString()) + "||lead_status:" + HttpUtility.UrlEncode(dtData.Rows[0]["lead_status"].ToString()) + "||candidate_status:" + HttpUtility.UrlEncode(dtData.Rows[0]["candidate_status"].ToString()) + "||call_belongs_department:" + HttpUtility.UrlEncode(dtData.Rows[0]["call_belongs_department"].ToString()) + "||data_source_file:" + HttpUtility.UrlEncode(dtData.Rows[0]["data_source_file"].ToString()) + "||agent_name:" + HttpUtility.UrlEncode(dtData.Rows[0]["agent_id"].ToString()) + "||call_again_time:" + HttpUtility.UrlEncode(dtData.Rows[0]["call_again_time"].ToString()) + "&HearAboutid=" + HttpUtility.UrlEncode(dtData.Rows[0]["HearAboutid"].ToString()) + "&Intakeid=" + HttpUtility.UrlEncode(dtData.Rows[0]["intakeid"].ToString()) + "&Country1=" + HttpUtility.UrlEncode(dtData.Rows[0]["preferred_country"].ToString()) + "&Country2=&Country3=&Levelid=&Course1=&Course2=&Course3=&address2=&PhoneNo=" + HttpUtility.UrlEncode(dtData.Rows[0]["Phone_No"].ToString()) + "&CountryCodeid=&Emailid=" + HttpUtility.UrlEncode(dtData.Rows[0]["email_id"].ToString()) + "&Dob=" + HttpUtility.UrlEncode(dtData.Rows[0]["date_of_birth"].ToString()) + "&gender=" + HttpUtility.UrlEncode(dtData.Rows[0]["gender"].ToString()) + "&Mobileno=" + HttpUtility.UrlEncode(dtData.Rows[0]["Phone_No"].ToString()) + "&Facultyid=&Nationalitytext=&Maritalid=&isdoccantect=&OthePre=&EnqStageid=&enquirysourceid=&EnDesc=&iscreditTransfer=&isscholarship=&Subjectid=&Associateid=&EnqDate=&Isstatusid=&BusinessTypeid=&StuCountryid=&Address1Citytext=" + HttpUtility.UrlEncode(dtData.Rows[0]["City"].ToString()) + "&LocalAddress=" + HttpUtility.UrlEncode(dtData.Rows[0]["candidate_address"].ToString()) + "&Address1Countrytext=&Address1Statetext=" + HttpUtility.UrlEncode(dtData.Rows[0]["state_or_union_territories"].ToString()) + "&Address1Zip=" + HttpUtility.UrlEncode(dtData.Rows[0]["PIN"].ToString()) + "&EmailID2=&branchid=&toreceptionbranchid=&toreceptionuserid=&followup_txtnextdate=&followuptxtassignto=&followup_txtdescription=&followup_ddlpriorityid=&followup_ddlhours=&followup_ddlminutes=&followup_txtsubjet=&followup_ddlStatusid=&followup_ddltype=&chkaddnote=&followup_ddlStatustext=&quificationjson=&testjson=&experiencejson=&Address2Citytext=&LocalAddress2=&Address2Countryid=&Address2Statetext=&Address2Zip=";


                    HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(Url);
                    httpWReq.ContentType = "application/x-www-form-urlencoded";
                    // The request is a GET, so ContentLength 0 means no body is written.
                    httpWReq.Method = "Get";
                    httpWReq.Host = "lead-service.example";
                    httpWReq.ContentLength = 0;

                    // GetResponse throws on failure HTTP statuses as well as network errors, and
                    // both land in the catch.
                    HttpWebResponse httpWResp = (HttpWebResponse)httpWReq.GetResponse();
                    using (var streamReader = new StreamReader(httpWResp.GetResponseStream()))
                    {
                        // The whole body is read into resp so it can be logged.
                        resp = streamReader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is kept, so the log row records why the call failed.
                    resp = "Error :" + ex.Message;
                }
                finally
                {
                    // Runs on success and on failure. Removing single quotes keeps the URL and
                    // response from ending the SQL string literals early.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Solrevex_Api_Log(Master_Id ,Log_Date, Request ,Response) VALUES(" + masterId.ToString() + ",GETDATE(),'" + Url.Replace("'", "") + "','" + resp.Replace("'", "") + "')");
                    System.Threading.Thread.Sleep(1000);
                    // Runs after logging so the window closes only once the attempt has been
                    // recorded.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                }
            }
            else
            {
                Response.Write("MasterId required");
            }
        }
    }
}
