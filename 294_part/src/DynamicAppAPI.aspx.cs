/*
 * Declares the API page as a partial class and, nested inside it, plain data-holder types for its
 * payloads, plus one static helper that turns a text value into a SQL literal. The holder types
 * only nest one another: clsResponse holds lists of DynamicControls, DynamicCallstatus, AppReports
 * and NameVal, and AppReports in turn holds ReportFields. None of the shown members reads or
 * writes these types. Each page object also creates its own FunciotnClass instance.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public partial class DynamicAppAPI : System.Web.UI.Page
{

    public class SearchList
    {
        public string result { get; set; }
        public List<string> SearchResult { get; set; }
    }
    /// <summary>
    /// One broad response shape in which callers fill only the members they need. Its flags are all
    /// typed as strings rather than bool, and any property left unset stays null.
    /// </summary>
    public class clsResponse
    {
        public string result { get; set; }
        public string ErrorCode { get; set; }
        public string RequestFor { get; set; }
        public string BreakTime { get; set; }
        public string Enable_Attachment { get; set; }
        public string Attachment_Mandtory { get; set; }
        public string App_Agent { get; set; }
        public string Enable_Recording { get; set; }
        public string DialMode { get; set; }
        public string LogId { get; set; }
        public string MasterId { get; set; }
        public string PhoneNo { get; set; }
        public string RecordingAPI { get; set; }
        public List<DynamicControls> Data { get; set; }
        public List<string> Breaks { get; set; }
        public List<string> Branch { get; set; }
        public List<DynamicCallstatus> Callstatus { get; set; }
        public Dictionary<string, string> LeadData { get; set; }
        public System.Data.DataTable CallLog { get; set; }
        public List<string> DashboardNames { get; set; }
        public System.Data.DataTable AgentDashboard { get; set; }
        public string DropDownKey { get; set; }
        public string PrimaryKeyControl { get; set; }
        public List<string> DropDownValues { get; set; }
        public List<AppReports> Reports { get; set; }
        /// <summary>
        /// Each inner list is one group of name/value pairs, so the whole report is a list of such
        /// groups.
        /// </summary>
        public List<List<NameVal>> AgentReport { get; set; }
        public string Hide_Phone_No { get; set; }
        public string View_Report { get; set; }
        public string SessionId { get; set; }
        public string Disclaimer { get; set; }
        public string EnableOTP { get; set; }
        public string PaymentLink { get; set; }
        public string CallingType { get; set; }
        public string DialerApp { get; set; }
        public string Allow_Call_Transfer { get; set; }
        public string Allow_Call_Conference { get; set; }
    }



    public class DynamicControls
    {
        public string Field_Name { get; set; }

        public string Field_Type { get; set; }

        public string Display_Text { get; set; }

        public string Control_Type { get; set; }

        public string Agent_Editable { get; set; }

        /// <summary>
        /// Choice values for the control; this stays null unless it is assigned.
        /// </summary>
        public List<string> Combo_Value { get; set; }

        public string Allow_Null { get; set; }

        public string TableType { get; set; }

        public string ChildControl { get; set; }

        public string Allow_Filter { get; set; }

        public string Field_Length { get; set; }

    }

    public class DynamicCallstatus
    {
        public string Call_Status { get; set; }
        /// <summary>
        /// The sub-choices offered under this status; whether one is needed is carried separately
        /// as a string in Sub_Disposition_Required.
        /// </summary>
        public List<string> Sub_Dispositions { get; set; }
        public string IsSetCallBack { get; set; }
        public string Sub_Disposition_Required { get; set; }
    }



    public class ReportFields
    {
        public string Display_Field { get; set; }
        public string Control_Type { get; set; }
        /// <summary>
        /// Unlike the string flags in the other types, this is a real bool and defaults to false.
        /// </summary>
        public bool isRequired { get; set; }
        public List<string> Combo_Value { get; set; }
    }
    public class AppReports
    {
        public string Report_Name { get; set; }
        public List<ReportFields> ReportData { get; set; }
    }

    public class NameVal
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Jdata
    {
        public string PhoneNo { get; set; }
        public string masterId { get; set; }
        public string Crm_Unique_id { get; set; }
    }


    /// <summary>
    /// An empty string becomes the unquoted word NULL. Anything else is wrapped in single quotes
    /// with each embedded quote doubled, so it's gives 'it''s'. A null input does not match the
    /// first test; it is replaced by an empty string and yields '' (a quoted empty string), not
    /// NULL.
    /// </summary>
    public static string DateOrNull(string dt)
    {
        if (dt == "")
        {
            return "NULL";
        }
        return "'" + (dt ?? "").Replace("'", "''") + "'";
    }
    /// <summary>
    /// A new instance is created with each page object and is not shared between them.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
}
