/*
 * Serves a JSON lookup of call records for one phone number or user id over a date range.
 * Page_Load checks the query string, then runs three chained queries. Master rows give master ids,
 * log rows inside the dates give CRM unique ids, and CDR rows for those ids give the recordings.
 * DatatableToString and DatatableToStringWithSingleQuots turn the first column of each result into
 * the comma list for the next IN clause, and IsDate gates both dates. Every outcome, errors
 * included, is written as a JSON array of sResponse objects.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Net.Sockets;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;

/// <summary>
/// One output item, serialized by property name; status carries either "SUCCESS" or the text of
/// whichever check or exception stopped the lookup.
/// </summary>
public class sResponse
{
    public string status { get; set; }
    public string Id { get; set; }
    public string tuser_reg_id { get; set; }
    public string phone { get; set; }
    public string recording_url { get; set; }
    public string recording_date { get; set; }
    public string recording_duration { get; set; }
    public string call_disposition { get; set; }
    public string call_Sub_disposition { get; set; }
    public string campaign_id { get; set; }

}
public partial class Radiate_RadiateGetDetails : System.Web.UI.Page
{
	/// <summary>
	/// Spliced into the table names, so the queries read Process_1_Master and Process_1_log.
	/// </summary>
	string PId = "1";
	FunciotnClass FunctionClassObj = new FunciotnClass();
	
	
	protected void Page_Load(object sender, EventArgs e)
	{
        // This instance doubles as the error or no-recordings reply; it is sent only if the list
        // stays empty.
        sResponse objsResponse = new sResponse();
        List<sResponse> ResponseListObj = new List<sResponse>();
        try
        {


            if (Request.QueryString["FromDate"] == null || Request.QueryString["FromDate"].ToString() == "")
            {
                objsResponse.status = "FromDate required";
            }
            else if (IsDate(Request.QueryString["FromDate"].ToString()) == false)
            {
                objsResponse.status = "FromDate is not a date";
            }
            else if (Request.QueryString["ToDate"] == null || Request.QueryString["ToDate"].ToString() == "")
            {
                objsResponse.status = "ToDate required";
            }
            else if (IsDate(Request.QueryString["ToDate"].ToString()) == false)
            {
                objsResponse.status = "ToDate is not a date";
            }
            else if (Request.QueryString["PhoneNo"] == null && Request.QueryString["UserId"] == null)
            {
                objsResponse.status = "Either userId OR PhoneNo Required";
            }
            else if ((Request.QueryString["PhoneNo"] ?? "") == "" && (Request.QueryString["UserId"] ?? "") == "")
            {
                objsResponse.status = "Either userId OR PhoneNo Required";
            }
            else
            {

                DataTable DtablePhone = new DataTable();

                // PhoneNo wins when both are given; UserId is used only when PhoneNo is missing or
                // empty.
                if (Request.QueryString["PhoneNo"] != null && Request.QueryString["PhoneNo"].ToString() != "")
                {
                    DtablePhone = FunctionClassObj.GetData("SELECT master_Id,Phone_No,tuser_reg_id FROM Process_" + PId + "_Master Where Phone_NO='" + Request.QueryString["PhoneNo"].ToString().Replace("'", "''") + "'");
                }
                else
                {
                    DtablePhone = FunctionClassObj.GetData("SELECT master_Id,Phone_No,tuser_reg_id FROM Process_" + PId + "_Master Where tuser_reg_id='" + Request.QueryString["UserId"].ToString().Replace("'", "''") + "'");
                }

                if (DtablePhone.Rows.Count > 0)
                {


                    // Column 0 is master_Id here, so this yields an unquoted list such as 5,9 for
                    // the IN clause.
                    string MasterIds = DatatableToString(DtablePhone);


                    DataTable DtableLog = new DataTable();

                    if (Request.QueryString["campaignid"] != null && Request.QueryString["campaignid"].ToString() != "")
                    {
                        // Appending 23:59 to ToDate stretches the upper bound to late in that day,
                        // since a bare date would compare as midnight.
                        DtableLog = FunctionClassObj.GetData("SELECT CRM_UNIQUE_Id,CallStatus,log_Id,SAN_Sub_Disposition,campaign_id FROM Process_" + PId + "_log Where Master_Id IN(" + MasterIds + ") AND Start_Time>='" + Request.QueryString["FromDate"].ToString().Replace("'", "''") + "' AND Start_time<='" + Request.QueryString["ToDate"].ToString().Replace("'", "''") + " 23:59' AND campaign_id='" + Request.QueryString["campaignid"].ToString().Replace("'", "''") + "'");
                    }
                    else
                    {

                        DtableLog = FunctionClassObj.GetData("SELECT CRM_UNIQUE_Id,CallStatus,log_Id,SAN_Sub_Disposition,campaign_id FROM Process_" + PId + "_log Where Master_Id IN(" + MasterIds + ") AND Start_Time>='" + Request.QueryString["FromDate"].ToString().Replace("'", "''") + "' AND Start_time<='" + Request.QueryString["ToDate"].ToString().Replace("'", "''") + " 23:59'");

                    }


                    if (DtableLog.Rows.Count > 0)
                    {
                        // Column 0 is CRM_UNIQUE_Id, quoted because the CDR column is compared as
                        // text, e.g. 'A1','B2'.
                        string CRM_UNIQUE_Ids = DatatableToStringWithSingleQuots(DtableLog);

                        // RecFolder formats Start_Time as style 112 (yyyymmdd), which names the
                        // folder in the recording URL.
                        DataTable DtableRecordings = FunctionClassObj.GetData("SELECT  *,Convert(VARCHAR(8),Start_Time,112) RecFolder FROM CDR WHERE cCrm_unique_ID IN(" + CRM_UNIQUE_Ids + ") ORDER BY START_TIME DESC");
                        if (DtableRecordings.Rows.Count > 0)
                        {
                            for (int iRows = 0; iRows < DtableRecordings.Rows.Count; iRows++)
                            {

                                objsResponse = new sResponse();

                                // Matches this recording back to its log row through the shared
                                // CRM id, so disposition and campaign come from the call that
                                // produced it.
                                DataTable Dlog = FunctionClassObj.FilterRecords(DtableLog, "Crm_Unique_Id='" + DtableRecordings.Rows[iRows]["cCrm_unique_ID"] + "'");


                                // Duration is reported only when a recording file name exists;
                                // otherwise it stays empty.
                                objsResponse.recording_duration = DtableRecordings.Rows[iRows]["rec_file"].ToString() != "" ? DtableRecordings.Rows[iRows]["durn"].ToString() : "";
                                objsResponse.recording_url = "http://203.0.113.44/monitor/" + DtableRecordings.Rows[iRows]["RecFolder"].ToString() + "/" + DtableRecordings.Rows[iRows]["rec_file"].ToString();

                                objsResponse.recording_date = DtableRecordings.Rows[iRows]["Start_time"].ToString();
                                // User id and phone come from the first master row even when
                                // several master rows matched.
                                objsResponse.tuser_reg_id = DtablePhone.Rows[0]["tuser_reg_id"].ToString();
                                objsResponse.call_disposition = Dlog.Rows[0]["CallStatus"].ToString();
                                objsResponse.call_Sub_disposition = Dlog.Rows[0]["SAN_Sub_Disposition"].ToString();
                                objsResponse.campaign_id = Dlog.Rows[0]["campaign_id"].ToString();
                                objsResponse.Id = Dlog.Rows[0]["Log_Id"].ToString();
                                objsResponse.phone = DtablePhone.Rows[0]["Phone_No"].ToString();
                                objsResponse.status = "SUCCESS";
                                ResponseListObj.Add(objsResponse);
                            }
                        }
                        else
                        {
                            // With log rows but no CDR rows, only the first log row is reported,
                            // through the shared instance added below.
                            objsResponse.tuser_reg_id = DtablePhone.Rows[0]["tuser_reg_id"].ToString();
                            objsResponse.call_disposition = DtableLog.Rows[0]["CallStatus"].ToString();
                            objsResponse.Id = DtableLog.Rows[0]["Log_Id"].ToString();
                            objsResponse.phone = DtablePhone.Rows[0]["Phone_No"].ToString();
                            objsResponse.status = "SUCCESS";
                        }
                    }
                    else
                    {
                        objsResponse.status = "Calling not done on this PhoneNo";
                    }
                }
                else
                {
                    objsResponse.status = "PhoneNo not found";
                }
            }
        }
        catch (Exception Ex)
        {
            // If this happens mid-loop, items already added are still sent and this status-only
            // object is dropped because the list is no longer empty.
            objsResponse.status = Ex.Message;
        }




        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";

        // Guarantees the reply is always a one-or-more element array, so callers read status from
        // the first item on failure.
        if (ResponseListObj.Count <= 0)
        {
            ResponseListObj.Add(objsResponse);
        }

        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(ResponseListObj));

        Response.Flush();
        // Ends the request here so no page markup follows the JSON body.
        Response.End();
    }


    /// <summary>
    /// Accepts only three parts taken in year, month, day order after cutting any time part at the
    /// first space and treating '-' like '/'.
    /// </summary>
    public bool IsDate(string sDate)
    {

        if (sDate.Trim() == "")
        {
            return false;
        }
        else
        {
            // A space at index 0 is not treated as a separator, so such input keeps its full text.
            if (sDate.IndexOf(' ') > 0)
            {
                sDate = sDate.Substring(0, sDate.IndexOf(' '));
            }

            sDate = sDate.Replace('-', '/');
            string[] Dateformat = sDate.Split('/');
            if (Dateformat.GetLength(0) != 3)
            {
                return false;
            }
            else
            {
                bool M = true;
                try
                {
                    // The constructor throws on impossible parts, e.g. a month part of 13, which
                    // turns into a false result.
                    DateTime myD = new DateTime(FunctionClassObj.StringToInt(Dateformat[0]), FunctionClassObj.StringToInt(Dateformat[1]), FunctionClassObj.StringToInt(Dateformat[2]));
                }
                catch
                {
                    M = false;
                }
                return M;

            }
        }
    }


    /// <summary>
    /// Joins non-empty column 0 values with commas, skipping blanks and the text NULL in any case;
    /// rows 5, empty, 9 give 5,9.
    /// </summary>
    public string DatatableToString(DataTable dt)
    {
        string Dstring = "";
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (dt.Rows[i][0].ToString() != "" && dt.Rows[i][0].ToString().ToUpper() != "NULL")
            {
                if (Dstring == "")
                {
                    Dstring = dt.Rows[i][0].ToString();
                }
                else
                {
                    Dstring = Dstring + "," + dt.Rows[i][0].ToString();
                }
            }
        }

        return Dstring;
    }

    /// <summary>
    /// Same as DatatableToString but wraps each value in single quotes, giving 'A','B' for values A
    /// and B.
    /// </summary>
    public string DatatableToStringWithSingleQuots(DataTable dt)
    {
        string Dstring = "";
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (dt.Rows[i][0].ToString() != "" && dt.Rows[i][0].ToString().ToUpper() != "NULL")
            {
                if (Dstring == "")
                {
                    Dstring = "'" + dt.Rows[i][0].ToString() + "'";
                }
                else
                {
                    Dstring = Dstring + ",'" + dt.Rows[i][0].ToString() + "'";
                }
            }
        }

        return Dstring;
    } 
	
	
}
