/*
 * Looks up one lead or complaint record and forwards it as JSON to an external endpoint, then logs
 * what was sent and received. Page_Load takes a process id and a master id from the query string,
 * selects one row from a per-process master table, and copies its columns into an Output object.
 * It posts that object, with a Login object, as a two-element JSON array to the URL in the
 * FenestrationLeadUrl app setting. It echoes the remote reply or an error message, and writes the
 * payload and reply to WINSHILD_Log. If no row matches, SetResponse returns a JSON error instead
 * and nothing is posted or logged.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Net;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Admin_fenestrationAPI : MyDataPage
{
    /// <summary>
    /// Shape of one record in the outgoing payload. Newtonsoft uses each property name as the JSON
    /// key exactly as spelled, including Installtion_Zip_Code and Warrenty_Period, and these names
    /// also match the columns selected in Page_Load. All values are strings, so dates, numbers and
    /// flags go out as text.
    /// </summary>
    public class Output
    {
        public string Phone_No { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Location { get; set; }
        public string Medium { get; set; }
        public string Source { get; set; }
       
        public string Name { get; set; }
        public string Alternate_contact_no { get; set; }
        public string Email_id { get; set; }
        public string Meeting_Location { get; set; }
        public string Installtion_Zip_Code { get; set; }
        public string Caller_Profile { get; set; }
        public string Sales_Person_Meeting_With { get; set; }
        public string Allocated_Sales_Manager { get; set; }
        public string Sales_Manager_Phone_no { get; set; }
        public string Sales_Manager_email_id { get; set; }
        public string Reporting_Manager { get; set; }
        public string Reporting_Manager_Mobile_No { get; set; }
        public string Reporting_Manager_Email_Id { get; set; }
        public string Remarks { get; set; }
        public string Nature_of_project { get; set; }
        public string Details_of_project { get; set; }
        public string Requirement { get; set; }
        public string Product_line { get; set; }
        public string Description_of_the_requirement { get; set; }
        public string Expected_start_date_of_project { get; set; }
        public string Customer_Name_Material_Billed { get; set; }
        public string Email_id_Customer { get; set; }
        public string Contact_No_Person_Meeting { get; set; }
        public string Medium_of_Purchase { get; set; }
        public string Dealer_Details { get; set; }
        public string Status_of_the_site { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public string AMC_No { get; set; }
        public string Invoice_No_and_Year { get; set; }
        public string Date_of_job { get; set; }
        public string Under_warranty { get; set; }
        public string Issue { get; set; }
        public string Warrenty_Period { get; set; }
        public string Visit_Charges { get; set; }
        public string Complaint_State { get; set; }
        public string First_VisitTAT { get; set; }
        public string Allocated_Person { get; set; }
        public string Allocated_Person_No { get; set; }
        public string Allocated_Person_MailID { get; set; }
        public string AgentID { get; set; }
    }
   
    /// <summary>
    /// Body of the error reply. SetResponse puts it under the "array" key, so a failed lookup gives
    /// {"success":"false","array":{"result":"Invalid Master Id"}}.
    /// </summary>
    public class ErrorMessage
    {
        public string result { get; set; }
    }
    /// <summary>
    /// Credentials object that is serialized as the first element of the posted array, ahead of the
    /// record list.
    /// </summary>
    private class Login
    {
        public string consumer_key { get; set; }
        public string consumer_secret { get; set; }
    }
    private class Clsmainarray
    {
        public System.Collections.ArrayList MyProperty { get; set; }
    }
    /// <summary>
    /// Holds the serialized payload so the finally block can log it. It stays empty if an exception
    /// is thrown before serialization, and then an empty JsonData is logged.
    /// </summary>
    string JSONDATA = "";
    /// <summary>
    /// Typed accessor that casts the context's profile to DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    /// <summary>
    /// Typed accessor that casts the running application instance to the site's global_asax class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Runs the whole lookup, post and log sequence on each request; it does not check IsPostBack.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        var ErrorMsgObj = new ErrorMessage();
        // Both Pid and MasterId are required. If either is missing the method writes nothing and
        // does no database or network work.
        if ((Request.QueryString["Pid"] != null) && (Request.QueryString["MasterId"] != null))
        {

            // Defaults stay empty only until the row is read, because the no-row branch returns
            // before they are used.
            string Phone_No = "";
            string State = "";
            string City = "";
            string Location = "";
            string Medium = "";
            string Source = "";
            
            string Name = "";
            string Alternate_contact_no = "";
            string Email_id = "";
            string Meeting_Location = "";
            string Installtion_Zip_Code = "";
            string Caller_Profile = "";
            string Sales_Person_Meeting_With = "";
            string Allocated_Sales_Manager = "";
            string Sales_Manager_Phone_no = "";
            string Sales_Manager_email_id = "";
            string Reporting_Manager = "";
            string Reporting_Manager_Mobile_No = "";
            string Reporting_Manager_Email_Id = "";
            string Remarks = "";
            string Nature_of_project = "";
            string Details_of_project = "";
            string Requirement = "";
            string Product_line = "";
            string Description_of_the_requirement = "";
            string Expected_start_date_of_project = "";
            string Customer_Name_Material_Billed = "";
            string Email_id_Customer = "";
            string Contact_No_Person_Meeting = "";
            string Medium_of_Purchase = "";
            string Dealer_Details = "";
            string Status_of_the_site = "";
            string Description = "";
            string Details = "";
            string AMC_No = "";
            string Invoice_No_and_Year = "";
            string Date_of_job = "";
            string Under_warranty = "";
            string Issue = "";
            string Warrenty_Period = "";
            string Visit_Charges = "";
            string Complaint_State = "";
            string First_VisitTAT = "";
            string Allocated_Person = "";
            string Allocated_Person_No = "";
            string Allocated_Person_MailID = "";
            string AgentID = "";


            // Pid becomes part of the table name Process_<Pid>_Master, so it cannot be passed as a
            // quoted value.
            string divID = Request.QueryString["Pid"].ToString();
            // Strips every character except ASCII letters, digits and underscore. For example,
            // "ab-12" becomes "ab12" and selects Process_ab12_Master.
            divID = System.Text.RegularExpressions.Regex.Replace(divID, "[^A-Za-z0-9_]", "");
            // AgentName is optional and becomes empty when absent. Doubling single quotes keeps it
            // inside its SQL string literal, so "O'Neil" becomes 'O''Neil'.
            string agentName = (Request.QueryString["AgentName"] ?? "").Replace("'", "''");
            // MasterId gets the same quote doubling because it is compared as a quoted string in
            // the WHERE clause.
            string masterId = Request.QueryString["MasterId"].ToString().Replace("'", "''");
            // AgentID is not a table column. The agent name is selected as a constant aliased
            // AgentID, so every returned row carries the query-string value.
            string sql = "select Phone_No,State ,City ,Location ,Medium ,Source ,Name ,Alternate_contact_no ,Email_id ,Meeting_Location ,Installtion_Zip_Code ,Caller_Profile ,Sales_Person_Meeting_With ,Allocated_Sales_Manager ,Sales_Manager_Phone_no ,Sales_Manager_email_id ,Reporting_Manager ,Reporting_Manager_Mobile_No ,Reporting_Manager_Email_Id ,Remarks ,Nature_of_project ,Details_of_project ,Requirement ,Product_line ,Description_of_the_requirement ,Expected_start_date_of_project ,Customer_Name_Material_Billed ,Email_id_Customer ,Contact_No_Person_Meeting ,Medium_of_Purchase ,Dealer_Details ,Status_of_the_site ,Description ,Details ,AMC_No ,Invoice_No_and_Year ,Date_of_job ,Under_warranty ,Issue ,Warrenty_Period ,Visit_Charges ,Complaint_State ,First_VisitTAT ,Allocated_Person ,Allocated_Person_No ,Allocated_Person_MailID , '" + agentName + "' AgentID from Process_" + divID + "_Master where Master_ID= '" + masterId + "'";
            // GetData runs the query and returns the rows as a DataTable.
            DataTable dt = FunctionClassObj.GetData(sql);

            // Only the first row is used if several share the same Master_ID.
            if (dt.Rows.Count > 0)
            {
                // Convert.ToString turns DBNull into an empty string, so NULL columns are sent as
                // "" and not as JSON null.
                Phone_No = Convert.ToString(dt.Rows[0]["Phone_No"]);
                State = Convert.ToString(dt.Rows[0]["State"]);
                City = Convert.ToString(dt.Rows[0]["City"]);
                Location = Convert.ToString(dt.Rows[0]["Location"]);
                Medium = Convert.ToString(dt.Rows[0]["Medium"]);
                Source = Convert.ToString(dt.Rows[0]["Source"]);
               
                Name = Convert.ToString(dt.Rows[0]["Name"]);
                Alternate_contact_no = Convert.ToString(dt.Rows[0]["Alternate_contact_no"]);
                Email_id = Convert.ToString(dt.Rows[0]["Email_id"]);
                Meeting_Location = Convert.ToString(dt.Rows[0]["Meeting_Location"]);
                Installtion_Zip_Code = Convert.ToString(dt.Rows[0]["Installtion_Zip_Code"]);
                Caller_Profile = Convert.ToString(dt.Rows[0]["Caller_Profile"]);
                Sales_Person_Meeting_With = Convert.ToString(dt.Rows[0]["Sales_Person_Meeting_With"]);
                Allocated_Sales_Manager = Convert.ToString(dt.Rows[0]["Allocated_Sales_Manager"]);
                Sales_Manager_Phone_no = Convert.ToString(dt.Rows[0]["Sales_Manager_Phone_no"]);
                Sales_Manager_email_id = Convert.ToString(dt.Rows[0]["Sales_Manager_email_id"]);
                Reporting_Manager = Convert.ToString(dt.Rows[0]["Reporting_Manager"]);
                Reporting_Manager_Mobile_No = Convert.ToString(dt.Rows[0]["Reporting_Manager_Mobile_No"]);
                Reporting_Manager_Email_Id = Convert.ToString(dt.Rows[0]["Reporting_Manager_Email_Id"]);
                Remarks = Convert.ToString(dt.Rows[0]["Remarks"]);
                Nature_of_project = Convert.ToString(dt.Rows[0]["Nature_of_project"]);
                Details_of_project = Convert.ToString(dt.Rows[0]["Details_of_project"]);
                Requirement = Convert.ToString(dt.Rows[0]["Requirement"]);
                Product_line = Convert.ToString(dt.Rows[0]["Product_line"]);
                Description_of_the_requirement = Convert.ToString(dt.Rows[0]["Description_of_the_requirement"]);
                Expected_start_date_of_project = Convert.ToString(dt.Rows[0]["Expected_start_date_of_project"]);
                Customer_Name_Material_Billed = Convert.ToString(dt.Rows[0]["Customer_Name_Material_Billed"]);
                Email_id_Customer = Convert.ToString(dt.Rows[0]["Email_id_Customer"]);
                Contact_No_Person_Meeting = Convert.ToString(dt.Rows[0]["Contact_No_Person_Meeting"]);
                Medium_of_Purchase = Convert.ToString(dt.Rows[0]["Medium_of_Purchase"]);
                Dealer_Details = Convert.ToString(dt.Rows[0]["Dealer_Details"]);
                Status_of_the_site = Convert.ToString(dt.Rows[0]["Status_of_the_site"]);
                Description = Convert.ToString(dt.Rows[0]["Description"]);
                Details = Convert.ToString(dt.Rows[0]["Details"]);
                AMC_No = Convert.ToString(dt.Rows[0]["AMC_No"]);
                Invoice_No_and_Year = Convert.ToString(dt.Rows[0]["Invoice_No_and_Year"]);
                Date_of_job = Convert.ToString(dt.Rows[0]["Date_of_job"]);
                Under_warranty = Convert.ToString(dt.Rows[0]["Under_warranty"]);
                Issue = Convert.ToString(dt.Rows[0]["Issue"]);
                Warrenty_Period = Convert.ToString(dt.Rows[0]["Warrenty_Period"]);
                Visit_Charges = Convert.ToString(dt.Rows[0]["Visit_Charges"]);
                Complaint_State = Convert.ToString(dt.Rows[0]["Complaint_State"]);
                First_VisitTAT = Convert.ToString(dt.Rows[0]["First_VisitTAT"]);
                Allocated_Person = Convert.ToString(dt.Rows[0]["Allocated_Person"]);
                Allocated_Person_No = Convert.ToString(dt.Rows[0]["Allocated_Person_No"]);
                Allocated_Person_MailID = Convert.ToString(dt.Rows[0]["Allocated_Person_MailID"]);
                // Reads the aliased constant column, which is just AgentName as passed in, or
                // empty.
                AgentID = Convert.ToString(dt.Rows[0]["AgentID"]);
            }
            else
            {
                // A missing row is reported as an invalid id. Returning here skips the post, the
                // log insert and the finally block below.
                ErrorMsgObj.result = "Invalid Master Id";
                SetResponse(ErrorMsgObj, "false");
                return;
            }
            // Declared outside the try so the finally block can write and log it. It stays empty
            // if the post or the read fails.
            string responseString = string.Empty;
            try
            {

                // The target URL comes from configuration. A missing or malformed setting makes
                // Create throw, and the general catch handles it.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FenestrationLeadUrl"]);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";

                // Writing the body opens the request stream, so Method and ContentType must be set
                // before this line.
                using (var sw = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    // The record goes in a list, so it serializes as a JSON array with one
                    // element.
                    List<Output> Inputdata=new List<Output>();
                    Output Inputobj = new Output();
                    // The credentials are fixed in code and sent in every request body, not in
                    // headers.
                    Login Logobj = new Login();
                    Logobj.consumer_key = "YOUR_CONSUMER_KEY";
                    Logobj.consumer_secret = "YOUR_CONSUMER_SECRET";

                    Inputobj.Phone_No = Phone_No;
                    Inputobj.State = State;
                    Inputobj.City = City;
                    Inputobj.Location = Location;
                    Inputobj.Medium = Medium;
                    Inputobj.Source = Source;
                   
                    Inputobj.Name = Name;
                    Inputobj.Alternate_contact_no = Alternate_contact_no;
                    Inputobj.Email_id = Email_id;
                    Inputobj.Meeting_Location = Meeting_Location;
                    Inputobj.Installtion_Zip_Code = Installtion_Zip_Code;
                    Inputobj.Caller_Profile = Caller_Profile;
                    Inputobj.Sales_Person_Meeting_With = Sales_Person_Meeting_With;
                    Inputobj.Allocated_Sales_Manager = Allocated_Sales_Manager;
                    Inputobj.Sales_Manager_Phone_no = Sales_Manager_Phone_no;
                    Inputobj.Sales_Manager_email_id = Sales_Manager_email_id;
                    Inputobj.Reporting_Manager = Reporting_Manager;
                    Inputobj.Reporting_Manager_Mobile_No = Reporting_Manager_Mobile_No;
                    Inputobj.Reporting_Manager_Email_Id = Reporting_Manager_Email_Id;
                    Inputobj.Remarks = Remarks;
                    Inputobj.Nature_of_project = Nature_of_project;
                    Inputobj.Details_of_project = Details_of_project;
                    Inputobj.Requirement = Requirement;
                    Inputobj.Product_line = Product_line;
                    Inputobj.Description_of_the_requirement = Description_of_the_requirement;
                    Inputobj.Expected_start_date_of_project = Expected_start_date_of_project;
                    Inputobj.Customer_Name_Material_Billed = Customer_Name_Material_Billed;
                    Inputobj.Email_id_Customer = Email_id_Customer;
                    Inputobj.Contact_No_Person_Meeting = Contact_No_Person_Meeting;
                    Inputobj.Medium_of_Purchase = Medium_of_Purchase;
                    Inputobj.Dealer_Details = Dealer_Details;
                    Inputobj.Status_of_the_site = Status_of_the_site;
                    Inputobj.Description = Description;
                    Inputobj.Details = Details;
                    Inputobj.AMC_No = AMC_No;
                    Inputobj.Invoice_No_and_Year = Invoice_No_and_Year;
                    Inputobj.Date_of_job = Date_of_job;
                    Inputobj.Under_warranty = Under_warranty;
                    Inputobj.Issue = Issue;
                    Inputobj.Warrenty_Period = Warrenty_Period;
                    Inputobj.Visit_Charges = Visit_Charges;
                    Inputobj.Complaint_State = Complaint_State;
                    Inputobj.First_VisitTAT = First_VisitTAT;
                    Inputobj.Allocated_Person = Allocated_Person;
                    Inputobj.Allocated_Person_No = Allocated_Person_No;
                    Inputobj.Allocated_Person_MailID = Allocated_Person_MailID;
                    Inputobj.AgentID = AgentID;
                    Inputdata.Add(Inputobj);

                    // The result is a top-level JSON array shaped [ {consumer_key,
                    // consumer_secret}, [ {record} ] ]; the receiver tells the parts apart by
                    // position.
                    Object[] oobj2 = { Logobj, Inputdata };
                    // The same array is serialized twice, once for the log field and once for the
                    // body. Both calls give identical text.
                    JSONDATA = JsonConvert.SerializeObject(oobj2);
                    sw.Write(JsonConvert.SerializeObject(oobj2));

                    sw.Flush();
                    sw.Close();
                }

                // GetResponse sends the request. For HttpWebRequest, a non-success HTTP status
                // throws WebException, so an error reply goes to the catch and not into
                // responseString.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }

            }
            catch (System.Net.WebException exe)
            {
                // Writes only the exception message to the page. The finally block still runs, so
                // output can be the message followed by an empty response string.
                Response.Write(exe.Message.ToString());

            }
            catch (Exception exe2)
            {
                // Handles any other failure the same way, so no exception leaves the page.
                Response.Write(exe2.Message.ToString());

            }
            finally
            {

                // On success this writes the remote reply as the page output. After a failure it
                // adds nothing, because responseString is still empty.
                Response.Write(responseString);
                FunciotnClass ObjFunctionClass = FunctionClassObj;
                // Single quotes are removed, not doubled, before insertion. Logged JSON and reply
                // text can therefore differ from what was actually sent or received whenever a
                // value contains a quote. GETDATE() stamps the row with database server time.
                ObjFunctionClass.ExecuteCommand("INSERT INTO WINSHILD_Log(Log_Date,JsonData,RESPONSE)VALUES(GETDATE(),'" + JSONDATA.Replace("'", "") + "','" + responseString.Replace("'", "") + "')");
            }

        }
    }
    /// <summary>
    /// Wraps any object as {"success": strresponse, "array": respo} and writes it as the JSON
    /// reply. It is static and reaches the response through HttpContext.Current, so it only works
    /// during a request.
    /// </summary>
    public static void SetResponse<T>(T respo, string strresponse)
    {
        var erfr = respo;
        // The anonymous type's member names become the JSON keys "success" and "array". The
        // success flag is passed as a string, so it is emitted as "false" in quotes, not as a
        // boolean.
        var resul = new
        {
            success = strresponse,
            array = erfr
        };
        // Formatting.None produces compact single-line JSON.
        string json = JsonConvert.SerializeObject(resul, Formatting.None);
        // Clears output already buffered for this response, so the JSON is not preceded by earlier
        // writes. Later writes can still be appended.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";

        System.Web.HttpContext.Current.Response.Write(json);
    }
}
