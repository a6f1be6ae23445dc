/*
 * On first load, reads a numeric MasterId from the query string and loads that record's joined
 * master and mapping row. It copies the row's fields into GET query parameters, sends the request
 * to the configured lead endpoint, and keeps the response text, or the exception message on
 * failure. The request URL and that result are then written to a log table, and the page emits a
 * script that closes its window. A missing or non-numeric MasterId produces only a plain text
 * message.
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

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Starts as the configured base endpoint and is replaced with the full request URL once the
    /// row is read, so the log records the base URL alone when failure comes before that step.
    /// </summary>
    string Url = System.Configuration.ConfigurationManager.AppSettings["AplusLeadUrl"];
    /// <summary>
    /// Selects the table pair, so the query reads Process_1_Master joined to Campaign_1_Mapping.
    /// </summary>
    string PID = "1";
    /// <summary>
    /// Set by either the try or the catch before the finally block logs it.
    /// </summary>
    string resp = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Runs before any branch so the log table exists when the finally block inserts into
            // it.
            FunctionClassObj.CreateTable("Solrevex_Api_Log", "Master_Id INT,Log_Date DATETIME,Request VARCHAR(MAX),Response VARCHAR(500)");
            long masterId;
            // TryParse guarantees masterId holds a long, so only its digits are concatenated into
            // the SQL below.
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"] != "" && long.TryParse(Request.QueryString["MasterId"], out masterId))
            {
                try
                {
                    DataTable dtData = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master PM JOIN Campaign_" + PID + "_Mapping CM ON PM.Master_Id=CM.Customer_Id WHERE Master_Id=" + masterId.ToString());
                    // Rows[0] throws when no row matches, which sends control to the catch with
                    // Url unchanged. The details parameter packs several columns as one string,
                    // each appended after a "||name:" separator.
                    Url = this.Url + "?Fname=" + dtData.Rows[0]["first_name"].ToString() + "&Mname=" + dtData.Rows[0]["mname"].ToString() + "&Lname=" + dtData.Rows[0]["last_name"].ToString() + "&passportno=" + dtData.Rows[0]["passport_no"].ToString() + "&Budget=" + dtData.Rows[0]["expected_budget"].ToString() + "&details=" + dtData.Rows[0]["details"].ToString() + "||father_name:" + dtData.Rows[0]["details"].ToString() + "||mother_name:" + dtData.Rows[0]["mother_name"].ToString() + "||cast_category:" + dtData.Rows[0]["cast_category"].ToString() + "||district:" + dtData.Rows[0]["district"].ToString() + "||adhaar_card_no:" + dtData.Rows[0]["adhaar_card_no"].ToString() + "||mother_tongue:" + dtData.Rows[0]["mother_tongue"].ToString() + "||preferred_course_category:" + dtData.Rows[0]["preferred_course_category"].ToString() + "||preferred_branch:" + dtData.Rows[0]["preferred_branch"].ToString() + "||lead_status:" + dtData.Rows[0]["lead_status"].ToString() + "||candidate_status:" + dtData.Rows[0]["candidate_status"].ToString() + "||call_belongs_department:" + dtData.Rows[0]["call_belongs_department"].ToString() + "||data_source_file:" + dtData.Rows[0]["data_source_file"].ToString() + "||agent_name:" + dtData.Rows[0]["agent_id"].ToString() + "||call_again_time:" + dtData.Rows[0]["call_again_time"].ToString() + "&HearAboutid=" + dtData.Rows[0]["HearAboutid"].ToString() + "&Intakeid=" + dtData.Rows[0]["intakeid"].ToString() + "&Country1=" + dtData.Rows[0]["preferred_country"].ToString() + "&Country2=&Country3=&Levelid=&Course1=&Course2=&Course3=&address2=&PhoneNo=" + dtData.Rows[0]["Phone_No"].ToString() + "&CountryCodeid=&Emailid=" + dtData.Rows[0]["email_id"].ToString() + "&Dob=" + dtData.Rows[0]["date_of_birth"].ToString() + "&gender=" + dtData.Rows[0]["gender"].ToString() + "&Mobileno=" + dtData.Rows[0]["Phone_No"].ToString() + "&Facultyid=&Nationalitytext=&Maritalid=&isdoccantect=&OthePre=&EnqStageid=&enquirysourceid=&EnDesc=&iscreditTransfer=&isscholarship=&Subjectid=&Associateid=&EnqDate=&Isstatusid=&BusinessTypeid=&StuCountryid=&Address1Citytext=" + dtData.Rows[0]["City"].ToString() + "&LocalAddress=" + dtData.Rows[0]["candidate_address"].ToString() + "&Address1Countrytext=&Address1Statetext=" + dtData.Rows[0]["state_or_union_territories"].ToString() + "&Address1Zip=" + dtData.Rows[0]["PIN"].ToString() + "&EmailID2=&branchid=&toreceptionbranchid=&toreceptionuserid=&followup_txtnextdate=&followuptxtassignto=&followup_txtdescription=&followup_ddlpriorityid=&followup_ddlhours=&followup_ddlminutes=&followup_txtsubjet=&followup_ddlStatusid=&followup_ddltype=&chkaddnote=&followup_ddlStatustext=&quificationjson=&testjson=&experiencejson=&Address2Citytext=&LocalAddress2=&Address2Countryid=&Address2Statetext=&Address2Zip=";


                    HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(Url);
                    httpWReq.ContentType = "application/x-www-form-urlencoded";
                    // GET with no body, hence the zero content length below.
                    httpWReq.Method = "Get";
                    httpWReq.Host = "lead-service.example";
                    httpWReq.ContentLength = 0;

                    // A non-success status throws, so the error text is logged in place of a
                    // response body.
                    HttpWebResponse httpWResp = (HttpWebResponse)httpWReq.GetResponse();
                    using (var streamReader = new StreamReader(httpWResp.GetResponseStream()))
                    {
                        resp = streamReader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    resp = "Error :" + ex.Message;
                }
                finally
                {
                    // Single quotes are removed from both values so they fit inside the quoted SQL
                    // literals; the Response column holds at most 500 characters.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Solrevex_Api_Log(Master_Id ,Log_Date, Request ,Response) VALUES(" + masterId.ToString() + ",GETDATE(),'" + Url.Replace("'", "") + "','" + resp.Replace("'", "") + "')");
                    System.Threading.Thread.Sleep(1000);
                    // Runs after logging, one second later, whether the call succeeded or failed.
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
