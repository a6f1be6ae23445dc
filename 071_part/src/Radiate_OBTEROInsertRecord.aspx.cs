/*
 * Takes a JSON array of lead records posted in the request body, checks each one, and writes it
 * into process and campaign tables through SQL text run by FunctionClassObj. Page_Load reads the
 * body on the first load and deserializes it into APIRecord objects. It then handles the records
 * one at a time: it gets or creates a shared file id once, looks up a DNC flag, and runs one batch
 * that inserts or updates the master row and its campaign mapping. Each record adds a clsResponse
 * entry to ObjRresponse, and the finally block serializes that list as the reply. Fields such as
 * strUID, sPhoneNo and the key pair are reused across records and overwritten on each pass.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using ixritix.Generic;
using System.IO;
using System.Data;

public partial class Radiate_OBTEROInsertRecord : MyDataPage
{
    /// <summary>
    /// Pid is spliced into the File, Process and Campaign table names and into the Process lookups,
    /// so changing it points those queries at a different set of tables.
    /// </summary>
    string Pid = "9"; //OBTERO Pid
    /// <summary>
    /// Cid is written as Campaign_Id in the mapping rows and appended to the daily file name.
    /// </summary>
    string Cid = "8";  //OBTERO Cid
    string sPhoneNo = "";
    /// <summary>
    /// Holds SQL text, not a value: it goes unquoted into the mapping insert and update, so the
    /// database server's current time is what gets stored.
    /// </summary>
    string CallBackDateTime = "GETDATE()";
    /// <summary>
    /// PrimaryKey names the master column used for matching, and PrimarkyKeyValue holds the escaped
    /// phone number compared against it; both are set for each record.
    /// </summary>
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    /// <summary>
    /// Set to each record's UID before validation, so the catch block can report which record
    /// failed even when a check throws.
    /// </summary>
    string strUID = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the initial request; a postback writes nothing.
        if (!IsPostBack)
        {
            try {
                
                string JSONString = "";
                // Reads the raw request body; disposing the StreamReader at the end of the using
                // block also closes Request.InputStream.
                using (StreamReader s = new StreamReader(Request.InputStream))
                {
                    JSONString = s.ReadToEnd();
                }
              
                // An empty body skips processing and yields a single "No data Post" entry; a body
                // of only whitespace is not empty and goes to the deserializer.
                if (JSONString != "")
                {

                    // A body that is not a JSON array of objects throws here and lands in the
                    // outer catch; a body of null deserializes to null, and the Count check below
                    // then throws into the same catch.
                    List<APIRecord> ListObj = (List<APIRecord>)JsonConvert.DeserializeObject(JSONString, typeof(List<APIRecord>));

                    // Declared outside the loop, so the file master lookup runs once per request,
                    // at the first record that passes validation, and its id is reused for the
                    // later records.
                    string strFileId = "";
                    for (int iRecord = 0; ListObj.Count > iRecord; iRecord++)
                    {
                        // An exception inside one record is caught here, so the remaining records
                        // are still processed.
                        try
                        {
                            //Validation Start--------------
                            strUID = ListObj[iRecord].UID;
                            // The checks run in this order and stop at the first failure, which
                            // writes a plain-text message ahead of the final JSON and throws into
                            // the per-record catch. A field absent from the JSON is null, not "",
                            // so it passes these checks; a later Replace on it then throws and the
                            // record is reported as Failed.
                            if (ListObj[iRecord].CAMPAIGN_CODE == "")
                            {
                                Response.Write("CAMPAIGN_CODE Required");
                                throw new Exception("CAMPAIGN_CODE Required");
                            }
                            else if (ListObj[iRecord].UID == "")
                            {
                                Response.Write("UID Required");
                                throw new Exception("UID Required");
                            }
                            else if (ListObj[iRecord].LEAD_SOURCE == "")
                            {
                                Response.Write("LEAD_SOURCE Required");
                                throw new Exception("LEAD_SOURCE Required");
                            }
                            else if (ListObj[iRecord].LEAD_GEN_DATE == "")
                            {
                                Response.Write("LEAD_GEN_DATE Required");
                                throw new Exception("LEAD_GEN_DATE Required");
                            }
                            else if (FunctionClassObj.IsDate(FunctionClassObj.DateToMDY(ListObj[iRecord].LEAD_GEN_DATE.Replace("-", "/"))) == false)
                            {
                                Response.Write("LEAD_GEN_DATE is not a date Required");
                                throw new Exception("LEAD_GEN_DATE is not a date Required");
                            }
                            else if (ListObj[iRecord].LEAD_GEN_TIME == "")
                            {
                                Response.Write("LEAD_GEN_TIME Required");
                                throw new Exception("LEAD_GEN_TIME Required");
                            }
                            else if (ListObj[iRecord].CUSTOMER_NAME == "")
                            {
                                Response.Write("CUSTOMER_NAME Required");
                                throw new Exception("CUSTOMER_NAME Required");
                            }
                            else if (ListObj[iRecord].MOBILE == "")
                            {
                                Response.Write("MOBILE Required");
                                throw new Exception("MOBILE Required");
                            }
                            else if (FunctionClassObj.IsPhoneNo(ListObj[iRecord].MOBILE) == false)
                            {
                                Response.Write("Invalid Phone No.");
                                throw new Exception("Invalid Phone No.");
                            }
                            //Validation End----------------
                            else
                            {
                                // Numbers shorter than 11 characters are kept whole; longer ones
                                // are cut to their last 10 characters. For example, a 12-character
                                // value calls SubString(value, 2, 10), dropping a two-character
                                // prefix.
                                if (ListObj[iRecord].MOBILE.Length < 11)
                                {
                                    sPhoneNo = ListObj[iRecord].MOBILE;
                                }
                                else
                                {
                                    sPhoneNo = FunctionClassObj.SubString(ListObj[iRecord].MOBILE, ListObj[iRecord].MOBILE.Length - 10, 10);
                                }
                                // Single quotes are doubled because the number is spliced into SQL
                                // string literals; this escaped form is also the key value and the
                                // Call_Again_PhoneNo.
                                sPhoneNo = sPhoneNo.Replace("'", "''");
                                string sFileName = "External Interface";
                                string CallBackType = "External Interface";
                                bool isUpdate = true;
                                CallBackType = "External API";
                                PrimaryKey = "Phone_No";
                                PrimarkyKeyValue = sPhoneNo;
                                int DNC_Phoneno = 0;
                                //First record
                                if (string.IsNullOrEmpty(strFileId))
                                {
                                    //Blank File Id
                                    DateTime dt = DateTime.Now;
                                    // The name is the current date written as year, day, month,
                                    // followed by Cid and ".ei", so all requests on the same day
                                    // share one file master row.
                                    string FileName = dt.ToString("yyyyddMM") + Cid + ".ei";
                                    // If a row with that name exists, it is refreshed (Updated_On
                                    // set, Mark_for_Deletion cleared) and its File_Id is returned;
                                    // otherwise a new row is inserted and Scope_Identity returns
                                    // its id.
                                    string strQry = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "') > 0) BEGIN " +
                                                        "   UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "'" +
                                                        "   SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "'" +
                                                        "  END " +
                                                        " ELSE " +
                                                        "   BEGIN " +
                                                        "    INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion)" +
                                                        " VALUES('" + FileName + "',GETDATE(),1,0) " +
                                                        "   SELECT Scope_Identity() " +
                                                        "  END";
                                    // The id is kept as a string and converted with StringToInt
                                    // each time it is placed in the mapping query.
                                    strFileId = FunctionClassObj.ExecuteScalarString(strQry);
                                }
                                    
                                //Get DND Data		
                                DataTable dtDNd = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup " +
                                "WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                                // The DNC lookup happens only when Company_Setup names both a DND
                                // table and its phone column and the Process row for Pid has
                                // Check_DNC = 1; only the first Company_Setup row is used.
                                if (dtDNd.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                                {
                                    // The table and column names come from Company_Setup and are
                                    // spliced in as identifiers; a match on an 'A' row with the
                                    // same phone number marks the record as DNC.
                                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtDNd.Rows[0]["DND_Table_Name"].ToString() +
                                    " WHERE Opstype = 'A' AND " + dtDNd.Rows[0]["DND_Phone_No_Field_Name"].ToString()
                                    + " = '" + sPhoneNo + "'") == 1)
                                    {//Blocked
                                        DNC_Phoneno = 1;
                                    }
                                }
                                // A new master row is inserted when no row has this phone number,
                                // or whenever Duplicate_No_In_Process is 1 for the process, so
                                // with that setting a repeated number gets a fresh row. @Master_Id
                                // receives either the new identity or, in the ELSE branch, the
                                // existing row's Master_Id.
                                string Query = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " +
                                                                PrimaryKey + "= '" + PrimarkyKeyValue + "') " +
                                                                (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") +
                                                                " BEGIN" +
                                                    " INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,CAMPAIGN_CODE,UID,LEAD_SOURCE,LEAD_GEN_DATE,CUSTOMER_NAME,AGE,EMAIL,GENDER,CITY,WALLET_POTENTIAL,PRODUCT_TYPE,LCN,ADDITIONAL_INFO";
                                    // Values follow the order of the column list. LEAD_GEN_DATE
                                    // and LEAD_GEN_TIME are stored together in LEAD_GEN_DATE as
                                    // date, space, time, and optional fields that are null become
                                    // empty strings.
                                    string strVal = ") VALUES(GETDATE(),'" + sFileName + "','" + sPhoneNo + "'," + DNC_Phoneno + ",'" + ListObj[iRecord].CAMPAIGN_CODE.Replace("'", "''") + "','" + ListObj[iRecord].UID.Replace("'", "''") + "','" + ListObj[iRecord].LEAD_SOURCE.Replace("'", "''") + "','" + ListObj[iRecord].LEAD_GEN_DATE.Replace("'", "''") + " " + ListObj[iRecord].LEAD_GEN_TIME.Replace("'", "''") + "','" + ListObj[iRecord].CUSTOMER_NAME.Replace("'", "''") + "','" + (ListObj[iRecord].AGE ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].EMAIL ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].GENDER ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].CITY ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].WALLET_POTENTIAL ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].PRODUCT_TYPE ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].LCN ?? "").Replace("'", "''") + "','" + (ListObj[iRecord].ADDITIONAL_INFO ?? "").Replace("'", "''") + "'";
                                    Query = Query + strVal + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                                    if (isUpdate)
                                    {
                                        Query = Query + " ELSE "; 
                                        // The ELSE branch overwrites every lead column and resets
                                        // SAN_InsertDate and SAN_FileName on the rows matching the
                                        // phone number, so a resent number replaces the earlier
                                        // details.
                                        Query = Query + " BEGIN UPDATE Process_" + Pid + "_Master" +
                                        " SET SAN_FileName = '" + sFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + DNC_Phoneno + ",Phone_No='" + sPhoneNo + "'" +
                                       ",CAMPAIGN_CODE='" + ListObj[iRecord].CAMPAIGN_CODE.Replace("'", "''") + "'" +
                                       ",UID='" + ListObj[iRecord].UID.Replace("'", "''") + "'" +
                                       ",LEAD_SOURCE='" + ListObj[iRecord].LEAD_SOURCE.Replace("'", "''") + "'" +
                                       ",LEAD_GEN_DATE='" + ListObj[iRecord].LEAD_GEN_DATE.Replace("'", "''") + " " + ListObj[iRecord].LEAD_GEN_TIME.Replace("'", "''") + "'" +
                                       ",CUSTOMER_NAME='" + ListObj[iRecord].CUSTOMER_NAME.Replace("'", "''") + "'" +
                                       ",AGE='" + (ListObj[iRecord].AGE ?? "").Replace("'", "''") + "'" +
                                       ",EMAIL='" + (ListObj[iRecord].EMAIL ?? "").Replace("'", "''") + "'" +
                                       ",GENDER='" + (ListObj[iRecord].GENDER ?? "").Replace("'", "''") + "'" +
                                       ",CITY='" + (ListObj[iRecord].CITY ?? "").Replace("'", "''") + "'" +
                                       ",WALLET_POTENTIAL='" + (ListObj[iRecord].WALLET_POTENTIAL ?? "").Replace("'", "''") + "'" +
                                       ",PRODUCT_TYPE='" + (ListObj[iRecord].PRODUCT_TYPE ?? "").Replace("'", "''") + "'" +
                                       ",LCN='" + (ListObj[iRecord].LCN ?? "").Replace("'", "''") + "'" +
                                       ",ADDITIONAL_INFO='" + (ListObj[iRecord].ADDITIONAL_INFO ?? "").Replace("'", "''") + "'";
                                        Query = Query + " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';";
                                        // If several master rows share the number, the update
                                        // touches all of them, and @Master_Id ends up holding the
                                        // Master_Id of one of them.
                                        Query = Query + " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master" +
                                        " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";
                                    }
                                    if (!isUpdate)
                                    {
                                        Query = Query + "IF (@Master_Id IS NULL) " +
                                            " BEGIN " +
                                            " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master" +
                                        " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';" +
                                            "END";
                                    }
                                    // The mapping is keyed by customer, campaign and file id. A
                                    // new entry is inserted undialed, with zero attempts and a
                                    // callback time of now. An existing entry is reset to undialed
                                    // with Do_Not_Call, Call_Connected and Unique_Id cleared, so
                                    // the lead is queued again.
                                    Query = Query +
                                            " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping" +
                                                            " WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid +
                                                            " AND File_Id = " + FunctionClassObj.StringToInt(strFileId) + ") " +
                                                            " INSERT INTO Campaign_" + Pid + "_Mapping" +
                                                            " (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                                                            " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(strFileId) + ",'" + sPhoneNo + "'," + CallBackDateTime
                                                            + ",'" + CallBackType + "') ELSE " +
                                                            " UPDATE Campaign_" + Pid + "_Mapping" +
                                                            " SET Dialed = 0,Call_Again_Time = " + CallBackDateTime +
                                                            ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL" +
                                                            " WHERE Campaign_Id = " + Cid +
                                                            " AND Customer_Id = @Master_Id " +
                                                            " AND File_Id = " + FunctionClassObj.StringToInt(strFileId) + ";";

                                    // The whole batch runs as one call; the selected @Master_Id is
                                    // returned but not used here.
                                    FunctionClassObj.ExecuteScalar(Query + "SELECT @Master_Id");
                                }
                                
                                //Add success raw
                                clsResponse clsOb = new clsResponse();
                                clsOb.response = "Success";
                                // Apostrophes are removed from the UID reported on success, while
                                // the failure path reports strUID unchanged.
                                clsOb.UID = ListObj[iRecord].UID.Replace("'", "");
                                ObjRresponse.Add(clsOb);
                            }
                        catch (Exception EX)
                        {
                            //Add Failed raw
                            clsResponse clsOb = new clsResponse();
                            clsOb.response = "Failed";
                            // strUID holds this record's UID because it is assigned before any
                            // check can throw; if the array element itself is null, that
                            // assignment throws and the previous record's UID is reported.
                            clsOb.UID = strUID;
                            ObjRresponse.Add(clsOb);
                        }
                    }
                }
                else {
                    //Add Nodata raw
                    clsResponse clsOb = new clsResponse();
                    // strUID is still its initial empty string here.
                    clsOb.response = "No data Post";
                    clsOb.UID = strUID;
                    ObjRresponse.Add(clsOb);
                }
            }
            catch (Exception Ex)
            {
                // Reached for errors outside the per-record try, such as an unreadable body or
                // JSON that does not match the record list; entries already added are kept, and
                // this one follows them.
                clsResponse clsOb = new clsResponse();
                clsOb.response = "failed :" + Ex.Message;
                clsOb.UID = strUID;
                ObjRresponse.Add(clsOb);
            }
            finally
            {
                // Runs on every first load, so the reply always ends with the JSON array of
                // responses, preceded by any plain-text validation messages written earlier.
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    /// <summary>
    /// Each property is filled from the JSON key of the same name, matched without regard to case
    /// by Newtonsoft; keys that are absent leave the property null.
    /// </summary>
    public class APIRecord
    {
        public string CAMPAIGN_CODE { get; set; }
        public string UID { get; set; }
        public string LEAD_SOURCE { get; set; }
        public string LEAD_GEN_DATE { get; set; }
        public string LEAD_GEN_TIME { get; set; }
        public string CUSTOMER_NAME { get; set; }
        public string AGE { get; set; }
        public string MOBILE { get; set; }
        public string EMAIL { get; set; }
        public string GENDER { get; set; }
        public string CITY { get; set; }
        public string WALLET_POTENTIAL { get; set; }
        public string PRODUCT_TYPE { get; set; }
        public string LCN { get; set; }
        public string ADDITIONAL_INFO { get; set; }
    }

    /// <summary>
    /// Created once per page instance, so it collects the responses of a single request in the
    /// order the records were handled.
    /// </summary>
    List<clsResponse> ObjRresponse = new List<clsResponse>();

    /// <summary>
    /// One entry per record, or a single entry for an empty or unreadable body; response holds
    /// "Success", "Failed", "No data Post" or a "failed :" message.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
        public string UID { get; set; }
    }
}
