/*
 * Reads one lead row from a table named in the query string and sends its details to an external
 * endpoint, whose base address comes from app settings. One HTTP GET is sent for each project in
 * the lead's comma-separated Last_Projects. If brokers are listed, a further GET is sent for each
 * numeric broker id, with a reference number looked up for that broker. runmyUrlInBackground
 * performs each call synchronously and returns a status string that Page_Load ignores. The page
 * always finishes by registering a script that closes the browser window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;

public partial class Magic_Bricks_ExecuteURL : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        long MasterId;
        // All three parameters must be present, MasterTable must pass IsSafeTableName and MasterId
        // must parse as a long; otherwise no calls are made and only the close script runs.
        if (Request.QueryString["MasterId"] != null && Request.QueryString["DeveloperTable"] != null && Request.QueryString["MasterTable"] != null
            && IsSafeTableName(Request.QueryString["MasterTable"].ToString()) && long.TryParse(Request.QueryString["MasterId"].ToString(), out MasterId))
        {
            System.Data.DataTable dtJson = new System.Data.DataTable();
            dtJson = FunciotnClassObj.GetData("SELECT * FROM " + Request.QueryString["MasterTable"].ToString() + " WHERE Master_Id = " + MasterId);
            // Only the first returned row is used.
            if (dtJson.Rows.Count > 0)
            {
                string Customer_Name = dtJson.Rows[0]["Customer_Name"].ToString();
                string Email_Id = dtJson.Rows[0]["Email_Id"].ToString();
                string Phone_No = dtJson.Rows[0]["Phone_No"].ToString();
                string Last_Projects = dtJson.Rows[0]["Last_Projects"].ToString();
                string Property_Type = dtJson.Rows[0]["Property_Type"].ToString();
                string Locality = dtJson.Rows[0]["Locality"].ToString();
                string City = dtJson.Rows[0]["City"].ToString();

                string Time_Frame_To_Buy = dtJson.Rows[0]["Time_Frame_To_Buy"].ToString();
                // A comma-separated list of project ids that need a site visit, compared as exact
                // strings against each Last_Projects entry.
                string Yes_No_Projects = Request.QueryString["SiteVisitProjects"].ToString();


                string[] SplitLastProject = Last_Projects.Split(',');
                string[] SplitYesNoProject = Yes_No_Projects.Split(',');
                foreach (string strLastProject in SplitLastProject)
                {
                    // Reset for each project so that one earlier match does not carry over; with
                    // Last_Projects "12,15" and SiteVisitProjects "15", the first call says "no"
                    // and the second says "yes".
                    Yes_No_Projects = "no";
                    foreach (string strYesNoProject in SplitYesNoProject)
                    {
                        if (strLastProject == strYesNoProject)
                        {
                            Yes_No_Projects = "yes";
                        }
                    }
                    // The lead fields and project id are URL-encoded, but the fixed message text
                    // and the yes/no flag are appended as-is.
                    runmyUrlInBackground(System.Configuration.ConfigurationManager.AppSettings["MagicBricksURL"] + "callCentreConnect.html?name=" + HttpUtility.UrlEncode(Customer_Name) + "&email=" + HttpUtility.UrlEncode(Email_Id) + "&isdCode=1&contactNum=" + HttpUtility.UrlEncode(Phone_No) + "&projectId= " + HttpUtility.UrlEncode(strLastProject) + "&message=I am looking to buy a " + HttpUtility.UrlEncode(Property_Type) + " in " + HttpUtility.UrlEncode(Locality) + "," + HttpUtility.UrlEncode(City) + ". Required " + HttpUtility.UrlEncode(Time_Frame_To_Buy) + " , Site Visit required " + Yes_No_Projects + ". Please call. Warm Regards.&userType=I");
                }

                if (Request.QueryString["BrokerIntrested"] != null && Request.QueryString["BrokerTable"] != null && IsSafeTableName(Request.QueryString["BrokerTable"].ToString()))
                {
                    string[] Splitstr;
                    Splitstr = Request.QueryString["BrokerIntrested"].ToString().Split(',');
                    foreach (string s in Splitstr)
                    {
                        long BrokerId;
                        // Entries that are not numeric are skipped, so "4,x,9" sends calls for
                        // brokers 4 and 9 only.
                        if (!long.TryParse(s, out BrokerId))
                        {
                            continue;
                        }
                        // The broker table name is checked by the same pattern as the master
                        // table.
                        string strGetData = FunciotnClassObj.ExecuteScalarString("SELECT User_Ref_Number FROM " + Request.QueryString["BrokerTable"].ToString() + " WHERE Master_Id = " + BrokerId);
                        runmyUrlInBackground(System.Configuration.ConfigurationManager.AppSettings["MagicBricksURL"] + "callCentreConnectBroker.html?name=" + HttpUtility.UrlEncode(Customer_Name) + "&email=" + HttpUtility.UrlEncode(Email_Id) + "&isdCode=1&contactNum=" + HttpUtility.UrlEncode(Phone_No) + "&referenceId= " + HttpUtility.UrlEncode(strGetData) + "&message=I am looking to buy a " + HttpUtility.UrlEncode(Property_Type) + " in " + HttpUtility.UrlEncode(Locality) + "," + HttpUtility.UrlEncode(City) + ". Required " + HttpUtility.UrlEncode(Time_Frame_To_Buy) + ". Please call. Warm Regards.");
                    }
                }


            }

        }
        // Runs on every request, whether or not any calls were made.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }

    private static bool IsSafeTableName(string TableName)
    {
        // Allows a letter or underscore followed by letters, digits or underscores: "Lead_Master"
        // passes, while "dbo.Leads" fails because of the dot.
        return !string.IsNullOrEmpty(TableName) && Regex.IsMatch(TableName, "^[A-Za-z_][A-Za-z0-9_]*$");
    }

    /// <summary>
    /// Returns "fail" for an empty string, "success" once the response body has been read, or the
    /// exception's message if any step throws.
    /// </summary>
    public string runmyUrlInBackground(string APIString)
    {
        string result = string.Empty;
        StreamReader reader = null;
        try
        {
            if (string.IsNullOrEmpty(APIString))
            {
                result = "fail";
            }
            else
            {
                string url = string.Format(APIString);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                result = reader.ReadToEnd();
                // The body is read in full, then replaced by the fixed status.
                result = "success";
            }
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        finally
        {
            // Closed in finally so the stream is released on both the success and the exception
            // paths.
            if (reader != null)
            {
                reader.Close();
            }
        }
        return result;
    }
}
