/*
 * Deletes, for each record in a posted JSON array, the master row whose LEAP_AUTH_ID matches,
 * together with its campaign mapping and log rows, in the process tables chosen by Pid. Each
 * record adds one clsResponse to the ObjRresponse list: "Success", "Record not found" or "Failed".
 * An empty body, or an error outside the per-record loop, adds a single entry instead. Every entry
 * is then written to JALRABEX_LOG tagged 'Delete', and the whole list is returned as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Newtonsoft.Json;
public partial  class Radiate_InsertRecord : MyDataPage    
{
    /// <summary>
    /// Pid goes into every table name, so with "4" the lookup reads Process_4_Master and the
    /// deletes hit Campaign_4_Mapping, Process_4_Log and Process_4_Master.
    /// </summary>
    string Pid = "4";
    string Cid = "1";
    string sPhoneNo = "";
    string CallBackDateTime = "GETDATE()";
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    /// <summary>
    /// Set before each record's lookup so the per-record catch can report which id failed; after
    /// the loop it keeps the last id read, or stays empty.
    /// </summary>
    string strLEAP_AUTH_ID = "";

    List<clsResponse> ObjRresponse = new List<clsResponse>();

    protected void Page_Load(object sender, EventArgs e)
    {

        // All work happens on the first load only; a postback returns nothing.
        if (!Page.IsPostBack)
        {
            try
            {
                String POST = "";
                // The raw request body is read as text, not as form fields, and must be a JSON
                // array of APIRecord objects.
                using (var reader = new System.IO.StreamReader(Request.InputStream))
                {
                    POST = reader.ReadToEnd();
                }
                if (POST != "")
                {
                    List<APIRecord> Ojb_Records = (List<APIRecord>)JsonConvert.DeserializeObject(POST, typeof(List<APIRecord>));

                    for (int AllCnt = 0; Ojb_Records.Count > AllCnt; AllCnt++)
                    {
                        // Each record has its own try, so one failing record does not stop the
                        // rest.
                        try
                        {
                            strLEAP_AUTH_ID = Ojb_Records[AllCnt].LEAP_AUTH_ID;
                            // Single quotes are doubled to keep the id inside the SQL string
                            // literal, and a null id is looked up as an empty string; an empty
                            // result means no match.
                            string strMasterId = FunctionClassObj.ExecuteScalarString(@"SELECT MASTER_ID FROM Process_" + Pid + @"_Master WHERE LEAP_AUTH_ID='" + (strLEAP_AUTH_ID ?? "").Replace("'", "''") + @"'");
                            clsResponse Obj = new clsResponse();
                            if (strMasterId != "")
                            {
                                // Rows tied to the master id are removed from the mapping and log
                                // tables before the master row itself.
                                FunctionClassObj.ExecuteCommand(@"Delete from Campaign_"+ Pid + @"_Mapping WHERE Customer_Id="+ FunctionClassObj.StringToInt(strMasterId)+@"");

                                FunctionClassObj.ExecuteCommand(@"Delete from Process_" + Pid + @"_Log WHERE Master_Id=" + FunctionClassObj.StringToInt(strMasterId) + @"");

                                FunctionClassObj.ExecuteCommand(@"Delete from Process_" + Pid + @"_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(strMasterId) + @"");

                                
                                Obj.response = "Success";
                                Obj.LEAP_AUTH_ID = Ojb_Records[AllCnt].LEAP_AUTH_ID.Replace("'", "");
                            }
                            else
                            {
                                Obj.response = "Record not found";
                                Obj.LEAP_AUTH_ID = Ojb_Records[AllCnt].LEAP_AUTH_ID.Replace("'", "");
                            }
                            ObjRresponse.Add(Obj);
                        }
                        catch (Exception e1)
                        {
                            // Any exception during lookup or delete for this record is reported as
                            // "Failed" with the current id.
                            clsResponse Obj = new clsResponse();
                            Obj.response = "Failed";
                            Obj.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                            ObjRresponse.Add(Obj);

                        }
                    }

                }
                else
                {
                    clsResponse Obj = new clsResponse();
                    Obj.response = "No data Post";
                    Obj.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                    ObjRresponse.Add(Obj);
                }
            }
            catch (Exception e2)
            {
                // Reached, for example, when the body is not a valid JSON array; the exception
                // message is appended to the response text.
                clsResponse Obj = new clsResponse();
                Obj.response = "failed :" + e2.Message ;
                Obj.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                ObjRresponse.Add(Obj);

            }
            finally
            {
                // The finally block runs on every path, so each collected entry is logged and sent
                // back even after an outer failure.
                for (int AllResCnt = 0; ObjRresponse.Count > AllResCnt; AllResCnt++)
                {
                    FunctionClassObj.ExecuteCommand(@"INSERT INTO JALRABEX_LOG(Log_Date,LEAP_AUTH_ID,Response,Response_For)" +
                        @"VALUES(GETDATE(),'" + (ObjRresponse[AllResCnt].LEAP_AUTH_ID ?? "").Replace("'", "''") + @"','" +
                        ObjRresponse[AllResCnt].response.Replace("'", "") + @"','Delete')");
                }
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }

    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Only LEAP_AUTH_ID is read by this page.
    /// </summary>
    public class APIRecord
    {
        public string LEAP_AUTH_ID { get; set; }
        public string GLUSR_USR_ID { get; set; }
        public string Primary_Mobile { get; set; }
    }

    public class clsResponse
    {
        public string response { get; set; }
        public string LEAP_AUTH_ID { get; set; }
    }
  
}
