/*
 * Pushes a Firebase Cloud Messaging message to the device of the agent named on the page, asking
 * the app to dial the entered phone number. The dial button calls callAppFirebase, which reads the
 * sender key, the agent's device id and the agent's campaign ids, posts a JSON payload, and shows
 * the service's reply or the exception message in lblmsg.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;

public partial class extcrm : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void callAppFirebase()
    {
        string result = ""; 
        string PhoneNo = Phone_No.Text;
        try
        {
            // Apostrophes are doubled so a name containing one stays inside the quoted SQL
            // literal; a null name becomes empty.
            string agentName = (AgentName.Text ?? "").Replace("'", "''");
            DataTable dtAuth = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");
            DataTable dtAgt = FunctionClassObj.GetData("SELECT Device_Id,pid,ExtentionNo from Admin_Agent_master WHERE Agent_Name='" + agentName + "'");
            // Joins all of the agent's campaign ids with commas, e.g. 3 and 7 give "3,7"; no rows
            // give an empty string.
            string Campaign_Id = string.Join(",", FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + agentName + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()));



            result = "-1";
            // The FcmSendUrl app setting, when present, replaces the default endpoint.
            WebRequest tRequest = WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FcmSendUrl"] ?? "https://fcm.googleapis.com/fcm/send");
            tRequest.ContentType = "application/json";
            // Only the first Company_Setup row is read; an empty table throws, and its message
            // lands in the label.
            tRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtAuth.Rows[0]["Auth_Key"].ToString());
            tRequest.Headers.Add(string.Format("Sender: id={0}", dtAuth.Rows[0]["Sender_Id"].ToString()));
            tRequest.Method = "POST";

            var payload = new
            {
                to = dtAgt.Rows[0]["Device_Id"].ToString(),
                priority = "high",
                content_available = true,
                data = new
                {
                    title = "",
                    body = "",
                    phone = PhoneNo,
                    campaign_Id = Campaign_Id,
                    operation = "Call",
                },
                time_to_live = "4500s",
                collapse_key = "test_label"
            };

            string json = JsonConvert.SerializeObject(payload);

            using (var streamWriter = new StreamWriter(tRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
            }

            // A non-success HTTP status makes GetResponse throw, so the exception text is shown
            // instead of a body.
            var response = tRequest.GetResponse();

            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                result = reader.ReadToEnd();
            }


        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        lblmsg.Text = result;

    }

    protected void btnDial_Click(object sender, EventArgs e)
    {
        callAppFirebase();
    }
}
