/*
 * Takes a numeric MasterId from the query string and checks that its master row exists, then sends
 * a GET with fixed lead parameters and the token to the configured ping URL. A JSON array reply is
 * bound to gvResult, and any other reply is written out as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Net;
using System.IO;
public partial class StreamLine : MyDataPage
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Pid picks the table in the query below, so the table read is Process_273_Master.
    /// </summary>
    string Pid = "273", token = "YOUR_API_TOKEN";
    /// <summary>
    /// The empty override skips the base check, so controls such as the grid can render outside a
    /// server form without throwing.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
        {
            Response.Write("Master Id Required!!");
            return;
        }

        InsertData();
    }
    void InsertData()
    {
        try
        {
            string URL = System.Configuration.ConfigurationManager.AppSettings["StreamLinePingUrl"];
            long masterId;
            // Only a parsed number reaches the SQL text; a value such as 12a stops here with a
            // message.
            if (!long.TryParse(Request.QueryString["MasterId"].ToString(), out masterId))
            {
                Response.Write("Invalid Master Id!!");
                return;
            }
            dtTemp = FunciotnClassObj.GetData("SELECT * FROM Process_"+Pid+"_Master Where Master_id="+masterId);
            if (dtTemp.Rows.Count > 0)
            {
                // The parameters are appended as they are, so the configured URL must already end
                // with ? or &.
                URL += "zip=61411&lead_type_id=1&insured=1&accidents=0&sr_22=0&dui=0&insurance_company=GEICO&token="+token;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
                request.Method = "GET";
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    var ResultStr = streamReader.ReadToEnd();
                    // The key check picks the reply shape before deserializing, so error bodies
                    // are shown rather than parsed.
                    if (ResultStr.Contains("service_provider"))
                    {
                        List<GetResult> UserResult = JsonConvert.DeserializeObject<List<GetResult>>(ResultStr);
                        if (UserResult != null)
                        {
                            gvResult.DataSource = UserResult;
                            gvResult.DataBind();
                        }
                    }
                    else
                    {
                        Response.Write(ResultStr);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // This also catches the WebException that GetResponse throws for error status codes,
            // showing only its message.
            Response.Write(ex.Message);
        }
    }
    protected void btnToExcel_Click(object sender, EventArgs e)
    {
        ExportData(gvResult, "data.csv", "CSV");
    }

    class GetResult
    {
        public string service_provider { get; set; }
         
        public string transfer_number { get; set; }
         
        public string payout { get; set; }
         

    }
}
