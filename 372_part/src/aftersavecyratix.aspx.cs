/*
 * On first load, reads a master row and its newest log row for the MasterId query value. If that
 * log's CallStatus is "Client Confirmed", it builds a GET URL from the CyratixCrmUrl app setting
 * plus URL-encoded customer, product and agent fields. It then sends the request, writes the
 * response body into the page and registers a client script calling this.close(). Any other status
 * is written HTML-encoded, and a missing MasterId waits one second before the same close script.
 */
using System;
using System.Net;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class aftersavecyratix : System.Web.UI.Page
{
    FunciotnClass FunciotnClassOBj = new FunciotnClass();
    DataTable dt = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "")
            {
                DataTable dtMain = FunciotnClassOBj.GetData("SELECT * FROM Process_1_Master WHERE Master_Id = " + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()));
                // TOP 1 with Log_Id DESC picks the log row with the highest id, and its CallStatus
                // alone decides the branch below.
                DataTable dtMain_Latest_Log = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_1_Log WHERE Master_Id = " + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + " ORDER BY Log_Id DESC");
                if (dtMain_Latest_Log.Rows[0]["CallStatus"].ToString() == "Client Confirmed")
                {
                    String url = "";
                    String result = "";
                    StreamReader SR;
                    // Each value passes through UrlValue so spaces, & or = in the data stay inside
                    // one parameter. The telecaller comes from the latest log row, not the master
                    // row.
                    url = System.Configuration.ConfigurationManager.AppSettings["CyratixCrmUrl"] + "?firstname=" + UrlValue(dtMain.Rows[0]["First_Name"]) + "&lastname=" + UrlValue(dtMain.Rows[0]["Last_Name"]) + "&phone=" + UrlValue(dtMain.Rows[0]["Phone_No"]) + "&mobile=" + UrlValue(dtMain.Rows[0]["Mobile_No"]) + "&email=" + UrlValue(dtMain.Rows[0]["Email"]) + "&address=" + UrlValue(dtMain.Rows[0]["Address"]) + "&country=" + UrlValue(dtMain.Rows[0]["Country"]) + "&state=" + UrlValue(dtMain.Rows[0]["State"]) + "&district=" + UrlValue(dtMain.Rows[0]["District"]) + "&city=" + UrlValue(dtMain.Rows[0]["City"]) + "&area=" + UrlValue(dtMain.Rows[0]["Area"]) + "&pincode=" + UrlValue(dtMain.Rows[0]["Pincode"]) + "&callingproduct=" + UrlValue(dtMain.Rows[0]["Calling_Product"]) + "&devicemodel=" + UrlValue(dtMain.Rows[0]["Model"]) + "&deviceamt=" + UrlValue(dtMain.Rows[0]["Device_Amt"]) + "&rentamt=" + UrlValue(dtMain.Rows[0]["Rental"]) + "&paymenttype=" + UrlValue(dtMain.Rows[0]["Rent_Payment_Type"]) + "&installationcharges=" + UrlValue(dtMain.Rows[0]["Installation_Charges"]) + "&customertype=" + UrlValue(dtMain.Rows[0]["Customer_Type"]) + "&telecaller=" + UrlValue(dtMain_Latest_Log.Rows[0]["Agent_Name"]) + "&CompanyName=" + UrlValue(dtMain.Rows[0]["Company"]);
                    SR = null;
                    HttpWebRequest WR = (HttpWebRequest)WebRequest.Create(url);
                    // The nested usings dispose the reader and then the response, which releases
                    // the connection.
                    using (HttpWebResponse WResp = (HttpWebResponse)WR.GetResponse())
                    using (SR = new StreamReader(WResp.GetResponseStream()))
                    {
                        result = SR.ReadToEnd();
                    }
                    Response.Write(result);
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                }
                else
                {
                    // Encoding keeps status text from being read as markup.
                    Response.Write(HttpUtility.HtmlEncode(dtMain_Latest_Log.Rows[0]["CallStatus"].ToString()));
                }
            }
            else
            {
                System.Threading.Thread.Sleep(1000);
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
        }
    }

    private static string UrlValue(object value)
    {
        // Convert.ToString turns null and DBNull into an empty string, so an empty column sends an
        // empty parameter such as "&email=".
        return HttpUtility.UrlEncode(Convert.ToString(value));
    }
}
