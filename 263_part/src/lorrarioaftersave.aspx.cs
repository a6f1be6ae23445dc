/*
 * When a LogId query value is present, the page loads that log row joined to its master record,
 * posts the row's contact and address fields as an add_lead form request to the endpoint
 * configured as LorrarioDataAPI, then stores the outcome text in AfterSave_API_LOG and writes it
 * back to the caller. The request, the logged outcome and the page output all come from the first
 * row of the query only.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Xml;
using System.Data.SqlClient;
using System.Configuration;using System.Data;using System.Web.UI.HtmlControls;
using System.IO;using System.Net;using System.Text;using System.Xml;using System.Xml.Linq;using System.Threading;
using RestSharp;
public partial class lorrarioaftersave : System.Web.UI.Page
{

        FunciotnClass functionCalssObj = new FunciotnClass();
        /// <summary>
        /// PID is spliced into the table names, so "1" selects Process_1_Log and PROCESS_1_Master.
        /// </summary>
        string PID = "1";
        string RefNo = "";

        /// <summary>
        /// Read from app settings for each page instance and used as the RestClient base URL.
        /// </summary>
        string DataAPI = ConfigurationManager.AppSettings["LorrarioDataAPI"];
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without LogId, nothing is queried, posted or logged, and the page writes no output.
            if (Request.QueryString["LogId"] != null)
        {
                // The log id is converted with StringToInt before it is concatenated into the SQL,
                // and the resulting table goes straight to CallAPI.
                CallAPI(functionCalssObj.GetData(@"SELECT * FROM Process_" + PID + @"_Log PL JOIN PROCESS_" + PID + @"_Master PM ON PL.Master_Id=PM.Master_Id
						WHERE LOG_ID=" + functionCalssObj.StringToInt(Request.QueryString["LogID"])));
        }

        }

        public void CallAPI(DataTable dt)
        {

            string resData = "";
           string reqData = "";
            try
            {
                // An empty table skips the HTTP call, so "data not found" becomes the logged and
                // returned text.
                if (dt.Rows.Count > 0)
                {   //for security
                    
                // This allows TLS 1.0, 1.1 and 1.2 for outgoing connections, and the setting
                // applies to the whole process, not just this request.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                                    var client = new RestClient(DataAPI);
                                    client.Timeout = -1;
                                    var request = new RestRequest(RestSharp.Method.POST);

                                    request.AddParameter("function", "add_lead");
                                    request.AddParameter("source", "external");
                                    request.AddParameter("user", "api");
                                    request.AddParameter("pass", ConfigurationManager.AppSettings["LorrarioApiPassword"]);
                                    request.AddParameter("source_id", dt.Rows[0]["Log_Id"].ToString());
                                    request.AddParameter("vendor_lead_code", "PrileLia");
                                    request.AddParameter("phone_number", dt.Rows[0]["Phone_No"].ToString());
                                    request.AddParameter("list_id", 14429);
                                    request.AddParameter("first_name", dt.Rows[0]["NAME"].ToString());
                                    // The single NAME column fills both first_name and last_name.
                                    request.AddParameter("last_name", dt.Rows[0]["NAME"].ToString());
                                    request.AddParameter("title", dt.Rows[0]["title"].ToString());
                                    request.AddParameter("middle_initial", dt.Rows[0]["middle_initial"].ToString());
                                    request.AddParameter("address1", dt.Rows[0]["House_no_flat_Building_name"].ToString());
                                    request.AddParameter("address2", dt.Rows[0]["Steet_Name_Locality"].ToString());
                                    request.AddParameter("address3", dt.Rows[0]["Landmark"].ToString());
                                    request.AddParameter("city", dt.Rows[0]["City_Name"].ToString());
                                    request.AddParameter("postal_code", dt.Rows[0]["Pincode"].ToString());

                                    request.AddParameter("alt_phone", dt.Rows[0]["ALTERNATE_NUMBER"].ToString());
                                    request.AddParameter("email", dt.Rows[0]["Email"].ToString());
                                    request.AddParameter("comments", dt.Rows[0]["Remarks"].ToString());

                                    request.AddParameter("owner", dt.Rows[0]["Ownership"].ToString());
                IRestResponse response = client.Execute(request);
                // The response body is used as-is as the outcome text; its status code is not
                // checked.
                resData = response.Content;
                }
                else
                {
                    resData = "data not found";
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing column, is caught here, so the outcome becomes
                // " Error :" followed by the exception message.
                resData = resData + " Error :" + ex.Message;
            }
            finally
            {
                // This runs whether the call succeeded or failed, and doubling single quotes lets
                // the texts sit inside SQL string literals.
                functionCalssObj.ExecuteCommand(@"INSERT INTO AfterSave_API_LOG(Log_Id,LogDate,req_Data,Res_Data) VALUES ('" + functionCalssObj.StringToInt(Request.QueryString["LogId"]) + @"',GETDATE(),'" + reqData.Replace("'", "''") + @"','" + resData.Replace("'", "''") + @"')");
                // The caller receives the same text that was logged.
                Response.Write(resData);
            }
        }
}
