using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;

// What 211_part's copy of CallTransfer adds, moved out of it: the bank/IFSC look-up page methods, the TMS host
// page method, the all-CRM links and the check that every process of the call saved its page.
public partial class CallTransfer
{
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    private static string UrlValue(object value)
    {
        return Uri.EscapeDataString(Convert.ToString(value) ?? "");
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetCity(string State)
    {
        List<string> citys = new List<string>();
        FunciotnClass dataLayer = new FunciotnClass();
        DataTable dt = dataLayer.GetData("select Distinct City  from process_10_Master where state='" + SqlEscape(State) + "'");
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                citys.Add(dt.Rows[i]["City"].ToString());
            }
        }
        return citys;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetBranch(string Bank, string State, string City, string Location)
    {
        List<string> Branch = new List<string>();
        FunciotnClass dataLayer = new FunciotnClass();
        DataTable dt = dataLayer.GetData("select Branch from process_10_master where Bank_Name='" + SqlEscape(Bank) + "' and State='" + SqlEscape(State) + "' and City='" + SqlEscape(City) + "' and Location='" + SqlEscape(Location) + "'");
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Branch.Add(dt.Rows[i]["Branch"].ToString());
            }
        }
        return Branch;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetIFSC(string Bank, string State, string City, string Branch)
    {
        List<string> IFSC =new List<string>();
        FunciotnClass dataLayer = new FunciotnClass();
        DataTable dt = dataLayer.GetData("select IFSC_Code from process_10_master where Bank_Name='" + SqlEscape(Bank) + "' and State='" + SqlEscape(State) + "' and City='" + SqlEscape(City) + "' and Branch='" + SqlEscape(Branch) + "'");
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IFSC.Add(dt.Rows[i]["IFSC_Code"].ToString());
            }
        }
        return IFSC;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> GetBankDetails(string IFSC)
    {
        List<string> Bank = new List<string>();
        FunciotnClass dataLayer = new FunciotnClass();
        DataTable dt = dataLayer.GetData("select Bank_Name,State,City,Branch,Location from process_10_master Where IFSC_Code='" + SqlEscape(IFSC) + "'");
        if (dt.Rows.Count > 0)
        {
            Bank.Add(dt.Rows[0]["Bank_Name"].ToString());
            Bank.Add(dt.Rows[0]["State"].ToString());
            Bank.Add(dt.Rows[0]["City"].ToString());
            Bank.Add(dt.Rows[0]["Branch"].ToString());
            Bank.Add(dt.Rows[0]["Location"].ToString());
        }
        return Bank;

    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> SearchLocation(string Bank, string State, string City, string Location)
    {
        List<string> LocationSearch = new List<string>();
        FunciotnClass dataLayer = new FunciotnClass();
        DataTable dt = dataLayer.GetData("select Location from process_10_master where Bank_Name='" + SqlEscape(Bank) + "' and State='" + SqlEscape(State) + "' and City='" + SqlEscape(City) + "' and Location LIKE '%" + SqlEscape(Location) + "%'");
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                LocationSearch.Add(dt.Rows[i]["Location"].ToString());
            }
        }
        return LocationSearch;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static List<string> SearchIFSC(string IFSC_Code)
    {
        List<string> IFSCSearch = new List<string>();
        FunciotnClass dataLayer = new FunciotnClass();
        DataTable dt = dataLayer.GetData("select IFSC_Code from process_10_master where IFSC_Code LIKE '" + SqlEscape(IFSC_Code) + "%'");
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IFSCSearch.Add(dt.Rows[i]["IFSC_Code"].ToString());
            }
        }
        return IFSCSearch;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod]
    public static string GetTMSHostUrl()
    {
        FunciotnClass dataLayer = new FunciotnClass();
        string URL = dataLayer.ExecuteScalarString("select TmsHostUrl from Company_Setup where Company_Id='1'");
        if (!string.IsNullOrEmpty(URL))
        {
            return URL;
        }
        return "";
    }

    public bool CheckAllProcessSave()
    {
        DataTable dtProcessPageSave = FunctionClassObj.GetData("UnifiedCRM_PageSave_Status_Proc '" + SqlEscape(lblCRM_Unique_ID.Text) + "'");
        for (int i = 0; i < dtProcessPageSave.Rows.Count; i++)
        {
            if(!FunctionClassObj.StringToBoolean(dtProcessPageSave.Rows[i]["Page_Save"].ToString()))
            {
                DisplayMessage("Page not saved for Process " + dtProcessPageSave.Rows[i]["Process_name"].ToString());
                return false;
            }
        }
        return true;
    }

    public void BindAllCRM()
    {
        string url1 = System.Configuration.ConfigurationManager.AppSettings["AllCrmFlexiUrl"] + "?LoginServer=Encash&RequestServer=Flexi&CustomerName=" + UrlValue(dtProcessMaster_Act.Rows[0]["Customer_Name"].ToString()) + "&UniqRefNo=" + UrlValue(dtProcessMaster_Act.Rows[0]["Uniq_Ref_No"].ToString()) +
                                             "&MasterID=" + UrlValue(Master_Id.Text) + "&PID=" + UrlValue(lblprocessid.Text) + "&AgentName=" + UrlValue(lblagentName.Text) + "&ExtNo=" + UrlValue(Session["ExtentionNo"]) + "&CRMUID=" + UrlValue(lblCRM_Unique_ID.Text);
        string url2 = System.Configuration.ConfigurationManager.AppSettings["AllCrmBTUrl"] + "?LoginServer=Encash&RequestServer=BT&CustomerName=" + UrlValue(dtProcessMaster_Act.Rows[0]["Customer_Name"].ToString()) + "&UniqRefNo=" + UrlValue(dtProcessMaster_Act.Rows[0]["Uniq_Ref_No"].ToString()) +
                                             "&MasterID=2&PID=" + UrlValue(lblprocessid.Text) + "&AgentName=" + UrlValue(lblagentName.Text) + "&ExtNo=" + UrlValue(Session["ExtentionNo"]) + "&CRMUID=" + UrlValue(lblCRM_Unique_ID.Text);
        string url3 = System.Configuration.ConfigurationManager.AppSettings["AllCrmEncashInlineUrl"] + "?LoginServer=Encash&RequestServer=EncashInline&CustomerName=" + UrlValue(dtProcessMaster_Act.Rows[0]["Customer_Name"].ToString()) + "&UniqRefNo=" + UrlValue(dtProcessMaster_Act.Rows[0]["Uniq_Ref_No"].ToString()) +
                                             "&MasterID=3&PID=" + UrlValue(lblprocessid.Text) + "&AgentName=" + UrlValue(lblagentName.Text) + "&ExtNo=" + UrlValue(txtExtensionNo.Text) + "&CRMUID=" + UrlValue(lblCRM_Unique_ID.Text);
        string jsondata = "var crmurl={'url1':'" + HttpUtility.JavaScriptStringEncode(url1) + "',\r\n\t\t\t\t\t\t\t\t\t   " +
                                           "'url2':'" + HttpUtility.JavaScriptStringEncode(url2) + "',\r\n\t\t\t\t\t\t\t\t\t   " +
                                           "'url3':'" + HttpUtility.JavaScriptStringEncode(url3) + "'}";

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "jsondata", jsondata, true);
    }

    private async void SendNotification()
    {
        await SendNotificationFromFirebaseCloud();
    }
}
