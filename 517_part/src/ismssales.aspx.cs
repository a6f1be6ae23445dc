/*
 * Handles a request that names a process and a master record and, for process 210, queues a
 * feedback SMS unless another record with the same phone number already has a non-empty
 * Update_From. The SMS gets a shortened link to the record's web page and the customer's name, is
 * inserted into SMS_Log as queued, and the record's Sales_WebLink_Log row is time-stamped.
 * Otherwise that log row is marked instead. Each outcome is written back as a plain-text status
 * line.
 */
using System;
using System.Data;
using System.Net;
using System.IO;

public partial class ISMS_ISMS : MyDataPage
{
    /// <summary>
    /// Default process used when the query string has no ProcessID.
    /// </summary>
    private string PID = "210";

    /// <summary>
    /// The placeholder is later replaced by the record's first and last name, joined by a space.
    /// </summary>
    private string SMS = "Dear ##Customer_Name##.Northwind Motors values your feedback on your recent sale experience. It will take only few seconds. Please use below mentioned link.";

    private string URl = "http://weblink.example/Serviceexperience.aspx?U=";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Request.QueryString["ProcessID"] != null)
            {
                PID = Request.QueryString["ProcessID"].ToString();
            }

            // An empty ProcessID gets "Process id required!" and nothing else runs.
            if (PID != "")
            {
                if (Request.QueryString["MasterID"] != null)
                {
                    // Any other process ID with a MasterID writes no response at all.
                    if (PID == "210")
                    {

                        // Counts records sharing this record's phone number whose Update_From is
                        // non-empty; zero means the customer has not responded yet, so the SMS is
                        // sent.
                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + PID + "_MASTER WHERE Update_From!='' AND PHONE_NO =(SELECT PHONE_NO FROM Process_" + PID + "_MASTER WHERE MASTER_ID= " + FunctionClassObj.StringToInt(Request.QueryString["MasterID"].ToString()) + ")") <= 0)
                        {
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterID"].ToString()));
                            // The link is appended directly after the message text, with no
                            // separating space.
                            SMS += MakeTinyUrl(URl + Request.QueryString["MasterID"].ToString()); // Add Link in SMS

                            // If no master row matches, Rows[0] throws and the catch reports it as
                            // a failure.
                            SMS = SMS.Replace("##Customer_Name##", dtTemp.Rows[0]["m_fname"].ToString() + " " + dtTemp.Rows[0]["m_lname"].ToString());
                          

                            // Log in SMS Log
                            FunctionClassObj.ExecuteCommand("INSERT INTO SMS_Log(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Campaign_Id,SAN_SMS_STATUS,MID) Values(GetDate(),'" + dtTemp.Rows[0]["Phone_No"].ToString().Replace("'", "''") + "',N'" + SMS.Replace("'", "''") + "','MSG Queued','210 SMS','" + PID + "','1',0," + FunctionClassObj.StringToInt(Request.QueryString["MasterID"].ToString()) + ")");
                            // Records when the SMS was triggered for this master record.
                            FunctionClassObj.ExecuteCommand("UPDATE Sales_WebLink_Log SET TriggerON=GETDATE() WHERE MasterId=" +FunctionClassObj.StringToInt(Request.QueryString["MasterID"].ToString()));
                            Response.Write("SUCCESS");

                        }
                        else
                        {
                            // Marks the record so a repeat request does not send a second SMS.
                            FunctionClassObj.ExecuteCommand("UPDATE Sales_WebLink_Log SET WebStatus='ALREADY GET' WHERE MasterId=" + FunctionClassObj.StringToInt(Request.QueryString["MasterID"].ToString()));
                            Response.Write("SUCCESS ALREADY GET");
                        }

                    }
                }
                else
                {
                    Response.Write("master id required!");
                }
            }
            else
            {
                Response.Write("Process id required!");
            }





        }
        catch (Exception ex)
        {
            // Any exception is reported as "fail" followed directly by its message.
            Response.Write("fail" + ex.Message);
        }

    }
    public static string MakeTinyUrl(string Url)
    {
        try
        {
            // URLs of 12 characters or fewer are returned unshortened.
            if (Url.Length <= 12)
            {

                return Url;
            }

            if (!Url.ToLower().StartsWith("http") && !Url.ToLower().StartsWith("ftp"))
                Url = "https://" + Url;
            // The URL is appended to the configured TinyUrlApi base, and the whole response body
            // is returned as the short link.
            WebRequest request = WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TinyUrlApi"] + Url);
            WebResponse response = request.GetResponse();
            string addy;
            using (StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
            {
                addy = reader.ReadToEnd();
            }
            return addy;

        }
        catch (Exception)
        {
            // On any failure the full URL, with any added prefix, is returned, so the SMS still
            // carries a usable link.
            return Url;
        }


    }
  
}
