/*
 * Forwards one saved grievance log entry to an external cooperative grievance service and shows
 * what the service sends back. Page_Load reads a log id from the query string and loads that log
 * row, joined with its master record, its panchayat codes and its bank and branch details. It then
 * builds a GET URL from the row: text columns go through UrlParam, and category texts become
 * numeric codes through GetCatValue and the lookup dictionaries. ExecuteURLInBackground sends the
 * request and returns either the response body or an exception message, which the page writes out
 * before the HTML-encoded URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Net.NetworkInformation;
using System.Net;
using System.IO;

public class PelrotorKisan_iffcokisanaftersave : System.Web.UI.Page
{
    #region[===========Defining Objects===========] 
    /// <summary>
    /// Every database read on this page goes through this shared helper instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Spliced into the table names, so the query reads the Process_3_Master and Process_3_Log
    /// tables.
    /// </summary>
    private string PID = "3";
    #endregion

    /// <summary>
    /// These lookups are searched by value, not by key: GetCatValue takes the stored text and
    /// returns the key of the entry whose text matches exactly.
    /// </summary>
    public Dictionary<int, string> GrievancesType = new Dictionary<int, string>() { { 1, "Technical" }, { 2, "Administrative" }, { 3, "Cooperative Bank" } };
    public Dictionary<int, string> SchemeCategory = new Dictionary<int, string>() { { 1, "Procurement" }, { 2, "Bihar Rajya Fasal Sahayta Yojana" }, { 3, "KISAN CREDIT CARD" }, { 4, "PACS MEMBERSHIP" }, { 5, "MUKHYAMANTRI HARIT KRISHI SANYANTRA YOJNA" }, { 6, "SOCIETY REGISTRATION" }, { 7, "Cooperative Bank" } };
    public Dictionary<int, string> GrievancesCategory = new Dictionary<int, string>() { { 1, "Registration For Paddy Procurement" }, { 2, "Paddy Procurement" }, { 3, "Wheat procurement" }, { 4, "Payment for Paddy Procurement" }, { 5, "Payment for Wheat Procurement" }, { 6, "Other" }, { 7, "Registration" }, { 8, "Inspection" }, { 9, "Payment" }, { 10, "Registration For Wheat Procurement" }, { 11, "KISAN CREDIT CARD" }, { 12, "PACS MEMBERSHIP_REGISTRATION" }, { 13, "Other" }, { 14, "MHKSY_EQUIPMENT" }, { 15, "MHKSY_EQUIPMENT RENTAL RATE" }, { 16, "MHKSY_OTHER" }, { 17, "SOCIETY REGISTRATION PROCESS" }, { 18, "SOCIETY REGISTRATION_OTHER" }, { 19, "KCC Issue_Renewal" }, { 21, "Loan Disbursement" }, { 22, "Loan Recovery" }, { 23, "Pacs Payment Related" }, { 24, "Account_Deposit_Withdrawal" }, { 25, "Employees Service Related" }, { 26, "Other" } };
    // A grievance category "Other" by its scheme's code (the list above names three alike): the scheme's own "Other" category.
    public Dictionary<int, int> OtherGrievancesCategory = new Dictionary<int, int>() { { 1, 6 }, { 4, 13 }, { 5, 16 }, { 6, 18 }, { 7, 26 } };
    /// <summary>
    /// Any dictionary name GetCatValue does not recognise falls through to this caller lookup.
    /// </summary>
    public Dictionary<int, string> CallerCategory = new Dictionary<int, string>() { { 1, "Registered Farmer" }, { 2, "Non Registered farmer" }, { 3, "Citizen" } };

    /// <summary>
    /// Does nothing unless a LogID parameter is present, and reads only the first row the query
    /// returns.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["LogID"] != null)
        {
            try
            {
                long logId;
                // If the value does not parse, logId stays 0 and the query looks for Log_Id=0.
                long.TryParse(Request.QueryString["LOgID"], out logId);

                // Panchayat names are compared after replacing char(160), a non-breaking space,
                // with an ordinary space, so names that differ only in that character still match.
                // Bank and branch are joined by name, and the bank table's code is aliased to
                // BBBankCode so it can be read on its own.
                DataTable dtLog = FunctionClassObj.GetData("SELECT Bank.BankCode BBBankCode,* FROM Process_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_Id "+
                                                            " left JOIN Process_2_Master PM2 ON replace(PL.PanchayatName_Log,char(160),char(32))=replace(PM2.PanchayatName,char(160),char(32)) and PL.DistName_Log=PM2.DistName AND PL.BlockName_Log=PM2.BlockName "+
                                                                " LEFT JOIN PELROTORKisan_Bank_Details Bank ON PL.Bank_Name_log = Bank.BankName "+
                                                                    " LEFT JOIN PELROTORKisan_Bank_Branch_Details Branch ON PL.Bank_Branch_log= Branch.BranchName "+

                                                            " WHERE Log_Id=" + logId);
                // With no matching row the page writes nothing at all.
                if (dtLog.Rows.Count > 0)
                {
                    string csURL = "";
                    
                    // A DBNull from the left join turns into an empty string here, so a log whose
                    // bank name matched no bank row takes this branch.
                    if(dtLog.Rows[0]["BBBankCode"].ToString()=="")
                    {
                        // Category fields are sent as integer codes from GetCatValue and need no
                        // escaping, while every free-text field goes through UrlParam.
                        csURL = System.Configuration.ConfigurationManager.AppSettings["CoopGrievancesUrl"] + "ImportGrivances?Userid=YOUR_USER_ID&Password=YOUR_PASSWORD&TicketNo="
                            + UrlParam(FunctionClassObj.ExecuteScalarString("select ticket_unique_id from [TMS_PELROTOR].[dbo].[Ticket_Master] WHERE Log_id=" + logId))
                            + "&GrievancesType=" + GetCatValue("GrievancesType_Log", dtLog.Rows[0]["GrievancesType_Log"].ToString())
                            + "&CallerCategory=" + GetCatValue("CallerCategory_Log", dtLog.Rows[0]["CallerCategory_Log"].ToString())
                            + "&RegistrationNO=" + UrlParam(FunctionClassObj.StringToStrPhoneNo(dtLog.Rows[0]["RegistrationNO_Log"].ToString()))
                            + "&DistCode=" + UrlParam(dtLog.Rows[0]["DistCode"].ToString())
                            + "&BlockCode=" + UrlParam(dtLog.Rows[0]["BlockCode"].ToString())
                            + "&PanchayatCode=" + UrlParam(dtLog.Rows[0]["PanchayatCode"].ToString())

                            + "&FarmerName=" + UrlParam(dtLog.Rows[0]["FarmerName_Log"].ToString())
                            + "&FarmerFatherName=" + UrlParam(dtLog.Rows[0]["FarmerFatherName_Log"].ToString())
                            + "&MobileNumber=" + UrlParam(dtLog.Rows[0]["Phone_No"].ToString())
                            + "&SchemeCategory=" + GetCatValue("SchemeCategory_Log", dtLog.Rows[0]["SchemeCategory_Log"].ToString())
                            + "&GrievancesCategory=" + GetCatValue("GrievancesCategory_Log", dtLog.Rows[0]["GrievancesCategory_Log"].ToString(), dtLog.Rows[0]["SchemeCategory_Log"].ToString())
                            + "&GrievancesDetails=" + UrlParam(dtLog.Rows[0]["GrievancesDetails_Log"].ToString())
                            + "&EntryMode=C";
                    }
                    else
                    {
                        // Used only when a bank code was found; this call targets the other
                        // endpoint and appends BankCode and BranchCode to the same parameter list.
                        csURL = System.Configuration.ConfigurationManager.AppSettings["CoopGrievancesUrl"] + "ImportGrivancesTest?Userid=YOUR_USER_ID&Password=YOUR_PASSWORD&TicketNo="
                            + UrlParam(FunctionClassObj.ExecuteScalarString("select ticket_unique_id from [TMS_PELROTOR].[dbo].[Ticket_Master] WHERE Log_id=" + logId))
                            + "&GrievancesType=" + GetCatValue("GrievancesType_Log", dtLog.Rows[0]["GrievancesType_Log"].ToString())
                            + "&CallerCategory=" + GetCatValue("CallerCategory_Log", dtLog.Rows[0]["CallerCategory_Log"].ToString())
                            + "&RegistrationNO=" + UrlParam(FunctionClassObj.StringToStrPhoneNo(dtLog.Rows[0]["RegistrationNO_Log"].ToString()))
                            + "&DistCode=" + UrlParam(dtLog.Rows[0]["DistCode"].ToString())
                            + "&BlockCode=" + UrlParam(dtLog.Rows[0]["BlockCode"].ToString())
                            + "&PanchayatCode=" + UrlParam(dtLog.Rows[0]["PanchayatCode"].ToString())

                            + "&FarmerName=" + UrlParam(dtLog.Rows[0]["FarmerName_Log"].ToString())
                            + "&FarmerFatherName=" + UrlParam(dtLog.Rows[0]["FarmerFatherName_Log"].ToString())
                            + "&MobileNumber=" + UrlParam(dtLog.Rows[0]["Phone_No"].ToString())
                            + "&SchemeCategory=" + GetCatValue("SchemeCategory_Log", dtLog.Rows[0]["SchemeCategory_Log"].ToString())
                            + "&GrievancesCategory=" + GetCatValue("GrievancesCategory_Log", dtLog.Rows[0]["GrievancesCategory_Log"].ToString(), dtLog.Rows[0]["SchemeCategory_Log"].ToString())
                            + "&GrievancesDetails=" + UrlParam(dtLog.Rows[0]["GrievancesDetails_Log"].ToString())
                            + "&EntryMode=C"
                            + "&BankCode=" + UrlParam(dtLog.Rows[0]["BankCode"].ToString())
                            + "&BranchCode=" + FunctionClassObj.StringToInt(dtLog.Rows[0]["BranchCode"].ToString());

                    }
                    // The service reply, or an error message, is written before the URL that
                    // produced it.
                    Response.Write(ExecuteURLInBackground(csURL));
                    Response.Write("<br>" + Server.HtmlEncode(csURL));
                }
            }
            catch (Exception ex)
            {
                // Any failure while querying or building the URL is shown as the exception message
                // instead of a reply.
                Response.Write("Error :" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Percent-encodes a value for a query string, so "A&amp;B" becomes "A%26B" and cannot split
    /// into a new parameter.
    /// </summary>
    private static string UrlParam(object value)
    {
        return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
    }

    /// <summary>
    /// When no entry's text matches, FirstOrDefault returns a default pair whose Key is 0, so
    /// unknown or empty text gives 0 rather than -1.
    /// </summary>
    public int GetCatValue(string DicName,string Value,string Scheme = "")
    {
        try
        {
            // For an "Other" grievance, the Scheme text is first turned into its scheme code. For
            // example, "PACS MEMBERSHIP" gives 4, which maps to 13. "KISAN CREDIT CARD" gives 3,
            // which has no mapping, so the search falls back to the first "Other" entry found in
            // GrievancesCategory.
            if (DicName == "GrievancesType_Log")
                return GrievancesType.FirstOrDefault(x => x.Value == Value).Key;
            else if (DicName == "SchemeCategory_Log")
                return SchemeCategory.FirstOrDefault(x => x.Value == Value).Key;
            else if (DicName == "GrievancesCategory_Log" && Value == "Other" && OtherGrievancesCategory.ContainsKey(GetCatValue("SchemeCategory_Log", Scheme)))
                return OtherGrievancesCategory[GetCatValue("SchemeCategory_Log", Scheme)];
            else if (DicName == "GrievancesCategory_Log")
                return GrievancesCategory.FirstOrDefault(x => x.Value == Value).Key;
            else
                return CallerCategory.FirstOrDefault(x => x.Value == Value).Key;
        }
        catch (Exception)
        {
            // Only an exception inside the lookups gives -1.
            return -1;
        }


    }

    /// <summary>
    /// Runs synchronously: it blocks until the whole response body has been read. Its caller cannot
    /// tell a body from an error, since both come back as a string.
    /// </summary>
    public string ExecuteURLInBackground(string URLString)
    {
        string responseFromServer = string.Empty;
        StreamReader sr = null;
        try
        {
            // load url
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // The SecurityProtocol setting above is process-wide, so it also applies to other
            // outgoing requests made from this application.
            System.Net.HttpWebRequest objRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URLString);
            // GetResponse throws for non-success HTTP status codes, so those end up in the catch
            // block below.
            System.Net.HttpWebResponse objResponse = (System.Net.HttpWebResponse)objRequest.GetResponse();

            sr = new StreamReader(objResponse.GetResponseStream());

            responseFromServer = sr.ReadToEnd();
        }
        catch (Exception ex)
        {
            // On failure the exception text becomes the return value, and the service's body is
            // not returned.
            responseFromServer = ex.Message;
        }
        finally
        {
            // The reader is closed whether or not the read succeeded.
            if (sr != null) sr.Close();
        }

        //executed. Return the result to caller
        return responseFromServer;
    }
}
