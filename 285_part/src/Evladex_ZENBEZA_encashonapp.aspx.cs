/*
 * Records an encashment request while an agent is on a call. On first load it looks up the agent's
 * extension and CRM id from the AgentName query value, reads the customer's phone and master id,
 * fills combo-box fields from the process field definitions, and binds the bank, state, city,
 * branch and transfer lists. The transfer handler checks the IFSC code and bank, inserts one
 * EncashOnApp row per page (remembered in the Auto_id hidden field), then writes a REDIRECT
 * command for the agent's extension. Static web methods serve the page script: cascading bank
 * lookups, prefix and substring searches, and a JSON push of account details.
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
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Web.Services;
using System.Linq;
using Newtonsoft.Json;
using System.Data.SqlTypes;
public partial class Evladex_ZENBEZA_encashonapp : System.Web.UI.Page
{
    /// <summary>
    /// Shared by the instance handlers only; each static web method creates its own instance
    /// because it runs without a page object.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything here runs on the first request only; postbacks keep the values already placed
        // in the labels, text boxes and lists.
        if (!IsPostBack)
        {
            // Both query values are required; without them the agent and customer fields stay
            // empty, but the drop-downs below are still bound.
            if (Request.QueryString["MasterId"] != null && Request.QueryString["AgentName"] != null)
            {
                // SqlText doubles any apostrophe in the agent name; only the first matching row is
                // used.
                DataTable dtExtNo = FunctionClassObj.GetData("SELECT Extention_No,crm_unique_id_ext FROM ADMIN_Extention_master Where Agent_Name='" + SqlText(Request.QueryString["AgentName"]) + "'");
                if (dtExtNo.Rows.Count > 0)
                {
                    // The string holds a single value, so Split returns one element and arr[0] is
                    // that whole value.
                    String ids = "2057";
                    string[] arr = ids.Split(',');
                    lblCampaignId.Text = arr[0];
                    txtExtensionNo.Text = dtExtNo.Rows[0]["Extention_no"].ToString();
                    lblCRM_Unique_ID.Text = dtExtNo.Rows[0]["crm_unique_id_ext"].ToString();
                    lblagentName.Text = Request.QueryString["AgentName"];
                    // The process id chosen here names the table in the next query
                    // (Process_<id>_Master). BindProcessFields and the Call_Transfer query also
                    // read it, so it must be set before both.
                    lblprocessid.Text = "10229";
                    // MasterId passes through StringToInt before it is concatenated, so only the
                    // converted number reaches the SQL text.
                    DataTable dt = FunctionClassObj.GetData("SELECT * from Process_" + lblprocessid.Text + "_Master Where Master_id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
                    if (dt.Rows.Count > 0)
                    {
                        Phone_No.Text = dt.Rows[0]["Phone_No"].ToString();
                        Master_Id.Text = dt.Rows[0]["Master_Id"].ToString();
                    }
                    BindProcessFields();
                }
            }
            
            // Each list gets a prompt item with an empty value at index 0 from BindDropDown.
            BindDropDown(ref Bank_Name, "select distinct bank_name,bank_name from process_10_master ORDER BY 1", "Select Bank");
            // WHERE 1=2 returns no rows, so city1 and Branch1 start with only their prompt. The
            // insert later reads the SelectedCity and SelectedBranch hidden fields, not these
            // lists.
            BindDropDown(ref city1, "select distinct city,city from process_10_master WHERE 1=2 ORDER BY 1", "Select City");
            BindDropDown(ref state1, "select distinct state,state from process_10_master ORDER BY 1", "Select State");
            BindDropDown(ref Branch1, "select distinct branch,branch from process_10_master WHERE 1=2  ORDER BY 1", "Select Branch");
            // The first half of the UNION lists idle agents on the same process, excluding this
            // agent's own extension; the second half adds address book contacts. The value is an
            // extension or a phone number. The Agent_Name alias from the first select names the
            // combined column, so ORDER BY sorts both halves together.
            BindDropDown(ref Call_Transfer, @"SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = '" + SqlText(lblprocessid.Text) + "' AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlText(txtExtensionNo.Text) + "' AND Admin_Extention_Master.State = 'IDLE' UNION  SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY Agent_Name", "Select IVR");
        }
    }

    #region Bind DropDowns

    /// <summary>
    /// Uses the query's first column as the item value and its second as the item text, then puts
    /// the prompt at index 0 with an empty value. Callers can therefore treat SelectedIndex &gt; 0
    /// as a real choice. Any error is rethrown as a new Exception that carries only the original
    /// message, with a prefix added.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql, string select)
    {
        try
        {
            templist.Items.Clear();
            DataTable dt;
            dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                // After DataBind with nothing selected, SelectedItem resolves to index 0, which is
                // the prompt just inserted.
                templist.Items.Insert(0, select);
                templist.Items[0].Value = "";
                templist.SelectedItem.Text = select;
            }
            else
            {
                // An empty result still gets the prompt, so the list is never left without items.
                templist.Items.Insert(0, select);
                templist.Items[0].Value = "";
                templist.SelectedItem.Text = select;
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }
    }

    #endregion Bind DropDowns

    #region All Functions
    /// <summary>
    /// Reads the combo-box field definitions for the current process from Process_Master and
    /// Process_Log; the UNION merges identical rows. Each field whose Field_Name matches a control
    /// id on the page gets a prompt with an empty value, then its comma-separated options, trimmed.
    /// For example, a field named Tenure1 with Combo_Value "12, 24,36" gives "Select Tenure1",
    /// "12", "24", "36". Items are appended, not cleared, which relies on this running only on
    /// first load.
    /// </summary>
    private void BindProcessFields()
    {
        DataTable dt = FunctionClassObj.GetData("SELECT Field_Name,Combo_Value,Control_Type FROM Process_Master WHERE  Control_Type='Combo Box' and By_Other_DB=0 and pid=" + lblprocessid.Text + " UNION SELECT Field_Name,Combo_Value,Control_Type FROM Process_Log WHERE  Control_Type='Combo Box' and By_Other_DB=0 and pid=" + lblprocessid.Text);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Plan_Value is skipped even when it is defined as a combo box.
            if (dt.Rows[i]["Field_Name"].ToString() != "Plan_Value")
            {
                if (((DropDownList)this.Page.FindControl(dt.Rows[i]["Field_Name"].ToString()) != null))
                {
                    DropDownList result = (DropDownList)this.Page.FindControl(dt.Rows[i]["Field_Name"].ToString());
                    string[] name = dt.Rows[i]["Combo_Value"].ToString().Split(',');
                    result.Items.Add("Select " + dt.Rows[i]["Field_Name"].ToString());
                    result.Items[0].Value = "";                    
                    foreach (string item in name)
                    {
                        result.Items.Add(item.Trim());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal, and turns null into
    /// an empty string; O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    #endregion All Functions


    /// <summary>
    /// The button's ToolTip text serves as an attempt counter that travels with the page across
    /// postbacks. It rises only after both required fields pass, so rejected clicks are not
    /// counted; once it reaches 3, later clicks are refused.
    /// </summary>
    protected void btnFENSANORFlexi_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) >= 3)
        {
            DisplayMessage("Your 3 attempt has been completed");
            return;
        }
        if (((TextBox)this.Page.FindControl("Customer_Date_Of_Year")).Text == "")
        {
            DisplayMessage("Customer Date Of Year Required");
            ((TextBox)this.Page.FindControl("Customer_Date_Of_Year")).Focus();
            return;
        }
        if (((TextBox)this.Page.FindControl("Customer_Address_PinCode")).Text == "")
        {
            DisplayMessage("Customer Address PinCode Required");
            ((TextBox)this.Page.FindControl("Customer_Address_PinCode")).Focus();
            return;
        }

        // Agent name, year and pincode are URL-encoded and then JavaScript-string-encoded because
        // they sit inside a single-quoted script literal. Master id and process id go through
        // EncryptString instead.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('elleza.aspx?AN=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(lblagentName.Text)) + "&MD=" + FunctionClassObj.EncryptString(Master_Id.Text) + "&PD=" + FunctionClassObj.EncryptString(lblprocessid.Text) + "&YOB=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(((TextBox)this.Page.FindControl("Customer_Date_Of_Year")).Text)) + "&PINCODE=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(((TextBox)this.Page.FindControl("Customer_Address_PinCode")).Text)) + "','_blank','FENSANOR Card','location=yes,height=500,width=700,resizable=yes,scrollbars=yes')", true);

        btnFENSANORFlexi.ToolTip = (FunctionClassObj.StringToInt(btnFENSANORFlexi.ToolTip) + 1).ToString();
    }

    #region CommonEvents
    /// <summary>
    /// Runs only when a real transfer target is chosen; with the prompt selected it does nothing
    /// and shows no message. IFSC code and bank must be present and filled in before anything is
    /// saved. Any exception is shown as an error toast.
    /// </summary>
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        string IVRno = "";

        try
        {
            if (Call_Transfer.SelectedIndex > 0)
            {
                if (Call_Transfer.SelectedIndex > 0)
                {
                    IVRno = Call_Transfer.SelectedValue;
                }
                // FindControl returns null when no control has that id, so this check must come
                // before the Text read below.
                if ((TextBox)this.Page.FindControl("IFSC_Code") == null)
                {
                    DisplayMessage("ifsc code  Required");
                    return;
                }
                if (((TextBox)this.Page.FindControl("IFSC_Code")).Text == "")
                {
                    ((TextBox)this.Page.FindControl("IFSC_Code")).Focus();
                    DisplayMessage("ifsc code  Required");
                    return;
                }
                if ((DropDownList)this.Page.FindControl("Bank_Name") == null)
                {
                    DisplayMessage("Bank Name  Required");
                    return;
                }
                if (((DropDownList)this.Page.FindControl("Bank_Name")).SelectedIndex <= 0)
                {
                    ((DropDownList)this.Page.FindControl("Bank_Name")).Focus();
                    DisplayMessage("Bank Name  Required");
                    return;
                }

                // The insert happens only while Auto_id holds no positive id. After a successful
                // insert the new id is kept, so a repeated click on the same page sends the
                // redirect again but adds no second row.
                if (FunctionClassObj.StringToInt(Auto_id.Value) <= 0)
                {
                    int rtrnvalue;
                    // SCOPE_IDENTITY returns the identity created by this INSERT, which
                    // ExecuteScalar hands back as the new row id. The booking date goes through
                    // DateToMDY; city and branch come from the hidden fields.
                    rtrnvalue = FunctionClassObj.ExecuteScalar("INSERT INTO EncashOnApp(LogDate,Master_Id,ExtNo,CrmUID,AgentName,principle_Amount_Booked1,Tenure1,Booking_Date1,IFSC_Code,Bank_Name,state1,city1,Location,Branch1,address1,address2,pin1,Beneficiary_Name) VALUES (GETDATE()," + FunctionClassObj.StringToInt(Master_Id.Text) + ",'" + SqlText(txtExtensionNo.Text) + "','" + SqlText(lblCRM_Unique_ID.Text) + "','" + SqlText(lblagentName.Text) + "','" + Principle_Amount_Booked1.Text.Replace("'", "''") + "','" + SqlText(Tenure1.SelectedValue) + "','" + FunctionClassObj.DateToMDY(Booking_Date1.Text.Replace("'", "''")) + "','" + IFSC_Code.Text.Replace("'", "''") + "','" + SqlText(Bank_Name.SelectedValue) + "','" + SqlText(state1.SelectedValue) + "','" + SqlText(SelectedCity.Value) + "','" + Location.Text.Replace("'", "''") + "','" + SqlText(SelectedBranch.Value) + "','" + address1.Text.Replace("'", "''") + "','" + address2.Text.Replace("'", "''") + "','" + pin1.Text.Replace("'", "''") + "','" + Beneficiary_Name.Text.Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                    Auto_id.Value = rtrnvalue.ToString();
                }
                // The command is REDIRECT followed directly by the chosen value; choosing value
                // 4005 stores 'REDIRECT4005'. SrNo is reset and the recording file, DID and last
                // IVR digit are cleared for this agent's extension.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + SqlText(IVRno) + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
                DisplayMessageSuccess("Record saved and Call transfer to IVR");
            }
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
    }

    /// <summary>
    /// Registered under the key "Alert", so only the first error message registered in a request is
    /// sent to the browser. Success messages use a different key and can appear alongside it.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('error','" + msg + "');", true);
    }

    public void DisplayMessageSuccess(string msg)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alertsuccess", "ToastAlertMessage('success','" + msg + "');", true);
    }
    #endregion

    #region Webmethid

    /// <summary>
    /// The customer account number sent is read from Process_1_Master by MID; the other account
    /// fields come from the caller, and the type is fixed to "encash". The endpoint gets
    /// "/pushAccountDetails" appended to it. The method returns the response body on success and
    /// the exception message on any failure, including a missing row, so callers receive a string
    /// either way.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CallSBIAPI(string customerAccountNumber, string beneficiaryAccountNumber, string confirmBeneficiaryAccountNumber, string beneficiaryAccountNumberDigitCount, string beneficiaryCardNumber, string ifscCode, string MID, string Extention_No)
    {
        string result = "";
        FunciotnClass fc = new FunciotnClass();
        try
        {
            DataTable dt = fc.GetData("SELECT customer_Ac_No FROM Process_1_Master WHERE Master_Id=" + fc.StringToInt(MID));

            string SBIIP = "https://pushapi.example:8077/api/PushAccountDetails";
            // ServicePointManager settings apply to the whole application domain, not just this
            // request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(SBIIP + "/pushAccountDetails");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {

                var accountDetail = new
                {
                    customerAccountNumber = dt.Rows[0]["customer_Ac_No"],
                    beneficiaryAccountNumber = beneficiaryAccountNumber,
                    confirmBeneficiaryAccountNumber = confirmBeneficiaryAccountNumber,
                    beneficiaryAccountNumberDigitCount = beneficiaryAccountNumberDigitCount,
                    beneficiaryCardNumber = beneficiaryCardNumber,
                    ifscCode = ifscCode,
                    typeOfFENSANORThere = "encash",
                    Extention_No = Extention_No
                };
                streamWriter.Write(JsonConvert.SerializeObject(accountDetail));
                streamWriter.Dispose();
            }
            // GetResponse throws WebException when the server returns an error status, so that
            // case also ends in the catch and returns the exception text.
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                result = streamReader.ReadToEnd();
            }
            return (result);
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    [System.Web.Script.Services.ScriptMethod()]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static List<string> AutoUpdateCrdDetails(string MasterId)
    {
        List<string> AutoUpdateCrdNo = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        DataTable dt = fc.GetData("select isnull(LEN(DECRYPTBYPASSPHRASE('YOUR_PASSPHRASE',account_No)),0)account_No1,PressDigit from process_1_Master where Master_Id='" + fc.StringToInt(MasterId) + "'");
        if (dt.Rows.Count > 0)
        {
            AutoUpdateCrdNo.Add(dt.Rows[0]["account_No1"].ToString());
            AutoUpdateCrdNo.Add(dt.Rows[0]["PressDigit"].ToString());
        }
        else
        {
            AutoUpdateCrdNo.Add("No-data");
            AutoUpdateCrdNo.Add("");
            AutoUpdateCrdNo.Add("");
        }

        return AutoUpdateCrdNo;
    }

    [System.Web.Script.Services.ScriptMethod()]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static List<string> GetBank()
    {
        List<string> Bank = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        DataTable dt = fc.GetData("select Distinct Bank_Name from process_10_Master");
        if (dt.Rows.Count > 0)
        {
            // Field<string> yields null for a NULL bank name, so the list can contain null
            // entries.
            Bank = (from DataRow dr in dt.Rows
                    select dr.Field<string>("Bank_Name")).ToList();
        }

        return Bank;
    }

    [System.Web.Script.Services.ScriptMethod()]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static List<string> GetState()
    {
        List<string> State = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        DataTable dt = fc.GetData("select Distinct State  from process_10_Master");
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // ToString turns a NULL state into an empty string, unlike the Field<string>
                // lookups in the other methods.
                State.Add(dt.Rows[i]["State"].ToString());
            }
        }

        return State;
    }

    [System.Web.Script.Services.ScriptMethod()]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static List<string> GetCity(string State)
    {
        List<string> City = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        // Returns the distinct cities for one state and feeds the city choice on the page.
        DataTable dt = fc.GetData("select Distinct City  from process_10_Master where state='" + SqlText(State) + "'");
        if (dt.Rows.Count > 0)
        {
            City = (from DataRow dr in dt.Rows
                    select dr.Field<string>("City")).ToList();
        }

        return City;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod()]
    public static List<string> GetBranch(string Bank, string State, string City, string Location)
    {
        List<string> Branch = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        // All four values must match exactly. There is no DISTINCT, so a branch that appears in
        // several rows is returned several times.
        DataTable dt = fc.GetData("select Branch from process_10_master where Bank_Name='" + SqlText(Bank) + "' and State='" + SqlText(State) + "' and City='" + SqlText(City) + "' and Location='" + SqlText(Location) + "'");
        if (dt.Rows.Count > 0)
        {
            Branch = (from DataRow dr in dt.Rows
                      select dr.Field<string>("Branch")).ToList();
        }
        return Branch;
    }


    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod()]
    public static List<string> GetIFSC(string Bank, string State, string City, string Branch)
    {
        List<string> IFSC = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        // Matches on bank, state, city and branch; every matching IFSC code is returned,
        // duplicates included.
        DataTable dt = fc.GetData("select IFSC_Code from process_10_master where Bank_Name='" + SqlText(Bank) + "' and State='" + SqlText(State) + "' and City='" + SqlText(City) + "' and Branch='" + SqlText(Branch) + "'");
        if (dt.Rows.Count > 0)
        {
            IFSC = (from DataRow dr in dt.Rows
                    select dr.Field<string>("IFSC_Code")).ToList();
        }
        return IFSC;
    }

    [System.Web.Script.Services.ScriptMethod()]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static List<string> GetBankDetails(string IFSC)
    {
        List<string> IFSC_Details = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        // Uses only the first matching row and returns five items in the fixed order Bank_Name,
        // State, City, Branch, Location. It returns an empty list when the code is unknown.
        DataTable dt = fc.GetData("select Bank_Name,State,City,Branch,Location from process_10_master Where IFSC_Code='" + SqlText(IFSC) + "'");
        if (dt.Rows.Count > 0)
        {
            IFSC_Details.Add(dt.Rows[0]["Bank_Name"].ToString());
            IFSC_Details.Add(dt.Rows[0]["State"].ToString());
            IFSC_Details.Add(dt.Rows[0]["City"].ToString());
            IFSC_Details.Add(dt.Rows[0]["Branch"].ToString());
            IFSC_Details.Add(dt.Rows[0]["Location"].ToString());
        }
        return IFSC_Details;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod()]
    public static List<string> SearchLocation(string Bank, string State, string City, string Location)
    {
        List<string> Location1 = new List<string>();
        FunciotnClass fc = new FunciotnClass();
        // Substring match on location, so "nag" finds any location that contains it. SqlText
        // escapes only quotes, so % or _ typed by the user still act as LIKE wildcards.
        DataTable dt = fc.GetData("select Location from process_10_master where Bank_Name='" + SqlText(Bank) + "' and State='" + SqlText(State) + "' and City='" + SqlText(City) + "' and Location LIKE '%" + SqlText(Location) + "%'");
        if (dt.Rows.Count > 0)
        {
            Location1 = (from DataRow dr in dt.Rows
                         select dr.Field<string>("Location")).ToList();            
        }
        return Location1;
    }


    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod()]
    public static List<string> SearchIFSC(string IFSC_Code)
    {
        List<string> Location1 = new List<string>();
        FunciotnClass fc = new FunciotnClass();

        // Prefix match that returns at most 10 codes. With no ORDER BY, which 10 are returned is
        // left to the database.
        DataTable dt = fc.GetData("select  top 10 IFSC_Code from process_10_master where IFSC_Code LIKE '" + SqlText(IFSC_Code) + "%'");
        if (dt.Rows.Count > 0)
        {
            Location1 = (from DataRow dr in dt.Rows
                         select dr.Field<string>("IFSC_Code")).ToList();
        }
        return Location1;
    }
    #endregion

}
