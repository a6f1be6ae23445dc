/*
 * Serves a JSON endpoint chosen by the RequestFor query value. "Document" reads a client's
 * to-be-billed documents and contact details for the MID master id. "PaymentUpdate" sets payment
 * flags on the documentation rows listed in UID. Page_Load checks the query values and fills one
 * ClsResponse, and its finally block serialises that object with Json.NET as the whole response
 * body, so every path, including a caught exception, answers with the same
 * success/msg/ClientDetails/Documents shape.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
public partial class ZensaVik_VWAPI : System.Web.UI.Page
{
    /// <summary>
    /// Work happens only on first load. For a postback, or a missing or unrecognised RequestFor,
    /// nothing is set and the JSON carries null success and msg.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        FunciotnClass objClass = new FunciotnClass();
        ClsResponse objResponse = new ClsResponse();
        try
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["RequestFor"] != null && Request.QueryString["RequestFor"].ToString() != "")
                {
                    if (Request.QueryString["RequestFor"].ToString() == "Document")
                    {
                        if (Request.QueryString["MID"] != null && Request.QueryString["MID"].ToString() != "")
                        {
                            // Style 103 in CONVERT renders dates as dd/mm/yyyy text, and ORDER BY
                            // 2 sorts by the second selected column, Registration_Type. Only rows
                            // whose Document_Att is 'To be billed' are returned, and ISNULL turns
                            // missing payment flags into 0.
                            DataTable dt = objClass.GetData("SELECT UNIQUE_ID,Registration_Type,Register_Type,Document_Att, Document_Submitted, Color, Master_Id, Registration_Type,Register_Type, Document_Type, Individual_Type, Place, CONVERT(VARCHAR, Date, 103)Date, Convert(VARCHAR, Reg_Date, 103)Reg_Date, Name, Comment, Document_Available, Document_IN_Office, Attachment, CASE WHEN Attachment IS NULL OR Attachment = '' THEN 'No Attachment' ELSE 'Attachment' END Attachment_Name, Doc_Reached, AT_Date, SAC_Date ,ISNULL(Payment_Done,0)Payment_Done ,ISNULL(INR_Status,0)INR_Status ,ISNULL(EURO_Status,0)EURO_Status,DocumentCode,RegistrationCode,Convert(VARCHAR,DocIssueDate,103)DocIssueDate,RegBill FROM VW_Documentation JOIN VW_Document_Master ON VW_Document_Master.Document_Id = VW_Documentation.Document_Id JOIN VW_Individual_Master ON VW_Individual_Master.Individual_Id = VW_Documentation.Individual_Id JOIN VW_Register_Master ON VW_Register_Master.Register_Id = VW_Documentation.Register_Id JOIN VW_Registration_Master ON VW_Registration_Master.Registration_Id = VW_Documentation.Registration_Id WHERE Document_Att='To be billed' AND Master_Id = " + objClass.StringToInt(Request.QueryString["MID"]) + " ORDER BY 2");
                            DataTable dtClient = objClass.GetData("select client_name,phone_No,client_location,email_address from process_1_master Where master_id=" + objClass.StringToInt(Request.QueryString["MID"]));
                            ClientDetail objClient = new ClientDetail();
                            // With no matching master row, the ClientDetail keeps null fields and
                            // the response is still marked successful.
                            if (dtClient.Rows.Count > 0)
                            {
                                objClient.Client_Email = dtClient.Rows[0]["email_address"].ToString();
                                objClient.Phone_no = dtClient.Rows[0]["phone_No"].ToString();
                                objClient.Client_Name = dtClient.Rows[0]["client_name"].ToString();
                                objClient.Client_Location = dtClient.Rows[0]["client_location"].ToString();
                            }
                            objResponse.ClientDetails = objClient;
                            // Json.NET serialises the DataTable as an array of row objects keyed
                            // by column name.
                            objResponse.Documents = dt;
                            objResponse.success = "true";
                            objResponse.msg = "";
                        }
                        else
                        {
                            objResponse.success = "false";
                            objResponse.msg = "MID for required";
                        }
                    }
                    else if (Request.QueryString["RequestFor"].ToString() == "PaymentUpdate")
                    {
                        if (Request.QueryString["UID"] != null && Request.QueryString["UID"].ToString() != "")
                        {
                            // Checks run in order: PDone present, PDone value, PStatus present,
                            // PStatus value. The first one that fails sets the message, and no
                            // update runs.
                            if (Request.QueryString["PDone"] == null || Request.QueryString["PDone"].ToString() == "")
                            {
                                objResponse.success = "false";
                                objResponse.msg = "PDone required";
                            }
                            else if (Request.QueryString["PDone"].ToString() != "0" && Request.QueryString["PDone"].ToString() != "1")
                            {
                                objResponse.success = "false";
                                objResponse.msg = "PDone possible values are(0,1)";

                            }
                            else if (Request.QueryString["PStatus"] == null || Request.QueryString["PStatus"].ToString() == "")
                            {
                                objResponse.success = "false";
                                objResponse.msg = "PStatus required";

                            }
                            else if (Request.QueryString["PStatus"].ToString() != "INR" && Request.QueryString["PStatus"].ToString() != "EURO")
                            {
                                objResponse.success = "false";
                                objResponse.msg = "PStatus possible values are(INR,EURO)";
                            }
                            else
                            {
                                // Payment_Done is always written, and the chosen PStatus adds a
                                // second assignment to INR_Status or EURO_Status with the same 0/1
                                // value. For example, PDone=1&PStatus=EURO gives SET
                                // Payment_Done=1,EURO_Status=1.
                                string Payment_Column = "";
                                if (Request.QueryString["PStatus"].ToString() == "INR")
                                {
                                    Payment_Column = ",INR_Status=" + Request.QueryString["PDone"].ToString() + "";
                                }
                                else if (Request.QueryString["PStatus"].ToString() == "EURO")
                                {
                                    Payment_Column = ",EURO_Status=" + Request.QueryString["PDone"].ToString() + "";
                                }
                                // Each comma-separated UID part is trimmed and kept only if it
                                // parses as a long, then written back in its plain digit form. For
                                // UID=12, x,07 the list becomes 12,7.
                                List<string> uidList = new List<string>();
                                foreach (string uidPart in Request.QueryString["UID"].Split(','))
                                {
                                    long uid;
                                    if (long.TryParse(uidPart.Trim(), out uid))
                                    {
                                        uidList.Add(uid.ToString());
                                    }
                                }
                                // j is the row count returned by ExecuteCommand, which is reported
                                // back in msg.
                                int j = objClass.ExecuteCommand("UPDATE VW_Documentation SET Payment_Done=" + Request.QueryString["PDone"].ToString() + Payment_Column + " WHERE Unique_Id IN(" + string.Join(",", uidList) + ")");
                                objResponse.success = "true";
                                objResponse.msg = j + " record updated";
                            }
                        }
                        else
                        {
                            objResponse.success = "false";
                            objResponse.msg = "UID required";
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the lookups or the update becomes a false result carrying the
            // exception text. Fields set before the failure stay in the response.
            objResponse.msg = "Error :" + ex.Message;
            objResponse.success = "false"; ;
        }
        finally
        {
            // This runs after success, a validation failure or a caught exception, so the caller
            // always receives JSON.
            Response.ContentType = "application/json; charset=utf-8";
            Response.Write(JsonConvert.SerializeObject(objResponse));
        }
    }
    /// <summary>
    /// success holds the text "true" or "false", not a boolean. ClientDetails and Documents are
    /// filled only for Document requests and serialise as null otherwise.
    /// </summary>
    public class ClsResponse
    {
        public string success { get; set; }
        public string msg { get; set; }
        public ClientDetail ClientDetails { get; set; }
        public DataTable Documents { get; set; }
    }
    /// <summary>
    /// Holds the contact fields from the first process_1_master row, and its property names become
    /// the JSON keys.
    /// </summary>
    public class ClientDetail
    {
        public string Phone_no { get; set; }
        public string Client_Name { get; set; }
        public string Client_Email { get; set; }
        public string Client_Location { get; set; }
    }
}
