/*
 * Puts an agent extension on break: missing campaign and process ids are looked up in the database
 * from the extension, then the campaign name is fetched and a "break" call is sent through
 * garterix.CallGarteRixAPI.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Configuration;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

public partial class garterixhook : System.Web.UI.Page
{
    public void PauseExtention(string Cid, string extention_no, string ProcessId)
    {
        // A Cid that does not convert to a positive number is treated as missing; quotes in the
        // extension are doubled before being embedded in the SQL.
        if ((FunctionClassObj.StringToInt(Cid) <= 0))
        {
            Cid = FunctionClassObj.ExecuteScalarString(("select Campaign_Id from Extention_ACD where Extention_No=\'" + ((extention_no == null ? null : extention_no.Replace("'", "''")) + "\'")));
        }
        // This lookup depends on Cid, so it must run after Cid is filled in.
        if ((FunctionClassObj.StringToInt(ProcessId) <= 0))
        {
            ProcessId = FunctionClassObj.ExecuteScalarString(("select Process_Id from Campaign_Master where Campaign_Id=" + (FunctionClassObj.StringToInt(Cid))));
        }
        garterix ogarterix = new garterix();
        var campaign_name = FunctionClassObj.ExecuteScalarString(("SELECT campaign_Name from campaign_Master where Campaign_Id=" + (FunctionClassObj.StringToInt(Cid))));
        ogarterix.CallGarteRixAPI(extention_no, Convert.ToString(campaign_name), "break", ProcessId);
    }
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Falls back to an empty string when the setting is absent.
    /// </summary>
    string EvvaTraExtPrefix = ((ConfigurationManager.AppSettings["ExtentionPrefixForEvvaTra"]) == null ? "" : ConfigurationManager.AppSettings["ExtentionPrefixForEvvaTra"]);
}
