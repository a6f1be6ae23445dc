/*
 * Reads a log id from the query string, loads the matching joined master and log row, posts its
 * customer and call fields as a multipart form to a lead URL, and writes the remote reply into the
 * page. The URL comes from the PyramidLeadUrl app setting, with a fixed fallback address.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RestSharp;

public partial class pyramidapi : System.Web.UI.Page
{
    FunciotnClass FunctionClassobj = new FunciotnClass();
    /// <summary>
    /// With "1", the query joins Process_1_Master and Process_1_Log.
    /// </summary>
    string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without a LogId parameter, the page writes nothing.
            if (Request.QueryString["LogId"] != null)
            {
               // A non-numeric value throws here and is reported by the catch below.
               long logId = long.Parse(Request.QueryString["LogID"]);
               var dt= FunctionClassobj.GetData("SELECT * FROM Process_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_Id WHERE Log_Id=" + logId + "");
                    var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["PyramidLeadUrl"] ?? "http://leads.example/api/tleaddet.php");
                    client.Timeout = -1;
                    var request = new RestRequest(RestSharp.Method.POST);
                    request.AlwaysMultipartFormData = true;
                    // Only the first row is sent, and an empty result throws at this line.
                    request.AddParameter("full_name", dt.Rows[0]["Customer_Name"].ToString());
                    request.AddParameter("phone_number", dt.Rows[0]["Phone_No"].ToString());
                    request.AddParameter("email", dt.Rows[0]["EMailid"].ToString());
                    request.AddParameter("city", dt.Rows[0]["Customer_City"].ToString());
                    request.AddParameter("tcname", dt.Rows[0]["TC_Name"].ToString());
                    request.AddParameter("source_of_enq", dt.Rows[0]["Source_Of_Candidate"].ToString());
                    request.AddParameter("disposition", dt.Rows[0]["CallStatus"].ToString());
                    request.AddParameter("remarks", dt.Rows[0]["Remarks"].ToString());
                    request.AddParameter("followup_date", dt.Rows[0]["Callback_Set_Time"].ToString());
                    IRestResponse response = client.Execute(request);
                    // The remote body is passed back unchanged.
                    Response.Write(response.Content);


            }
        }
        catch (Exception ex)
        {
            Response.Write("Error:" + ex.Message);
        }
    }
}
