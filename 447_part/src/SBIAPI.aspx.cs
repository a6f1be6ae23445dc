/*
 * Handles a query-string request by first writing a log row in which the account number is masked,
 * then checking the required PID and RequestFor parameters. Only the GETDETAILS request is acted
 * on: it checks the phone number and process id, then updates that process's master table rows for
 * the phone with the pressed digit and passphrase-encrypted card and/or account number. Every
 * outcome, including any exception, is reported as plain text in the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class SBIAPI : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myobj = new MyDataPage();

    
	string Pid = "0";
	string Cid = "0";
	string Phone_No = "";
	string LeadId = "";
	string BatchId = "";
	string sFileName = "";
	
	string CardNo="";
	string AccNo="";
	
	string sPhoneNo = "";
	string CallBackDateTime = "";	
	
	string strQuery ="";
	string ExtNo = "";	
	string AgentName = "";	
	string Disposition = "";	
	string AgentPassword = "";	
	string PressDigit = "";
	string PrimaryKey = "";
	string PrimarkyKeyValue = "";
	string RequestFor = "";
	int isDNC;
    int result;
    int SrNo;
	DataTable dt = new DataTable();	

	/// <summary>
	/// Doubles each single quote so the value can sit inside a quoted SQL string literal; null
	/// becomes an empty string.
	/// </summary>
	private static string SqlEscape(string value)
	{
		return value == null ? "" : value.Replace("'", "''");
	}

	/// <summary>
	/// Shows only the last four characters, e.g. "123456789" gives "*****6789"; values of four or
	/// fewer characters are fully starred, and null or empty gives "".
	/// </summary>
	private static string MaskValue(string value)
	{
		if (string.IsNullOrEmpty(value)) return "";
		if (value.Length <= 4) return new string('*', value.Length);
		return new string('*', value.Length - 4) + value.Substring(value.Length - 4);
	}
   
	protected void Page_Load(object sender, EventArgs e)
    {
		try
        {
            // A separate parsed copy of the query lets AccNo be masked in the logged URL without
            // changing Request.QueryString, which the later update still reads unmasked.
            System.Collections.Specialized.NameValueCollection logQuery = HttpUtility.ParseQueryString(HttpContext.Current.Request.Url.Query);
            if (logQuery["AccNo"] != null) logQuery["AccNo"] = MaskValue(logQuery["AccNo"]);
            // Logging runs before any validation, so rejected requests are recorded too.
            FunctionClassObj.ExecuteScalarString("Insert into encash_ivr_log values (getdate(),'" + SqlEscape(HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Path) + "?" + logQuery) + "','','" + SqlEscape(MaskValue(Request.QueryString["AccNo"])) + "','" + SqlEscape(Request.QueryString["PressDigit"]) + "','" + SqlEscape(Request.QueryString["Phone_No"]) + "')");

			// This local variable hides the Pid field for the rest of the method.
			string Pid ="";

			if(Request.QueryString["PID"] ==  null)
			{
				Response.Write("Process Id Required");
				return;			
			}
				Pid = Request.QueryString["PID"].ToString();
			
             if (Request.QueryString["RequestFor"] == null)
             {
                 Response.Write("RequestFor Required");
                 return;
             }

             if (Request.QueryString["RequestFor"].ToString() == "")
             {
                 Response.Write("RequestFor value Required");
                 return;
             }
             // Upper-casing lets "getdetails" or "GetDetails" match the check below.
             RequestFor = Request.QueryString["RequestFor"].ToString().ToUpper();
            
            
			if(RequestFor == "GETDETAILS")
			{
				if(Request.QueryString["Phone_No"] == null)
				{
					Response.Write("PhoneNo Required");
					return;
				}
				
				if(Request.QueryString["Phone_No"].ToString() == "")
				{
					Response.Write("PhoneNo value Required");
					return;
				}
                if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["Phone_No"])))
                {
                    Response.Write("Invalid Phone No.");
                    return;
                }
                // Pid goes into the table name unquoted, so only letters and digits are accepted;
                // e.g. PID=12 targets Process_12_master.
                foreach (char ch in Pid)
                {
                    if (!char.IsLetterOrDigit(ch))
                    {
                        Response.Write("Invalid Process Id");
                        return;
                    }
                }
                string str = "";
	            // With no CardNo, only Account_No is set; with CardNo but no AccNo, only Card_No
	            // is set; with both, both are set. If both are missing, the first branch runs with
	            // an empty AccNo.
	            if(string.IsNullOrEmpty(Request.QueryString["CardNo"]))
	            {
        		    // Every row whose Phone_No matches is updated, and SAN_InsertDate is set to
        		    // the server's current time.
        		    str = "UPDATE Process_" + Pid + "_master SET PressDigit='" + SqlEscape(Request.QueryString["PressDigit"]) + "',Account_No = ENCRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER','" + SqlEscape(Request.QueryString["AccNo"]) + "'), SAN_InsertDate = getdate() WHERE Phone_No = '" + SqlEscape(Request.QueryString["Phone_No"]) + "'";
	            }
	            else if(string.IsNullOrEmpty(Request.QueryString["AccNo"]))
	            {
        		    str = "UPDATE Process_" + Pid + "_master SET PressDigit='" + SqlEscape(Request.QueryString["PressDigit"]) + "',Card_No = ENCRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER','" + SqlEscape(Request.QueryString["CardNo"]) + "'), SAN_InsertDate = getdate() WHERE Phone_No = '" + SqlEscape(Request.QueryString["Phone_No"]) + "'";
	            }
	            else
        	    {
	                str = "UPDATE Process_" + Pid + "_master SET PressDigit='" + SqlEscape(Request.QueryString["PressDigit"]) + "',Card_No = ENCRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER','" + SqlEscape(Request.QueryString["CardNo"]) + "'), Account_No = ENCRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER','" + SqlEscape(Request.QueryString["AccNo"]) + "'), SAN_InsertDate = getdate() WHERE Phone_No = '" + SqlEscape(Request.QueryString["Phone_No"]) + "'";

	            }
        	    
	            FunctionClassObj.ExecuteCommand(str);
				// Written whenever ExecuteCommand returns without throwing, however many rows the
				// update matched.
				Response.Write("Success");
			}
			else
			{
				Response.Write("Request not implemented !");
				return;
			}
		}
		catch(Exception exc)
		{
			// Catches failures from the log insert as well as the update; the message follows
			// "Error" directly, with no separator.
			Response.Write("Error" + exc.Message);
		}
	}	
	
}
