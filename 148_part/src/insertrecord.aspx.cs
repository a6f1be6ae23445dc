/*
 * Takes a JSON array of lead records from the raw body of a first, non-postback request, checks
 * each record's primary mobile number and inserts one row per record into Radiate_Live_Data. It
 * then writes back a JSON array of per-record results. Each record runs inside its own try/catch,
 * so a bad record adds a "Failed" entry and the loop moves on to the next one. The ObjRresponse
 * list and the strLEAP_AUTH_ID field are shared by the loop, both catch blocks and the finally
 * block, which writes whatever results were collected.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;
using System.Collections.Generic;

using System.Web.SessionState;

public partial class Radiate_InsertRecord : MyDataPage, IRequiresSessionState
{

    string Pid = "4";
    string Cid = "8";

    string sPhoneNo = "";
    string CallBackDateTime = "GETDATE()";
    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    /// <summary>
    /// Set to each record's LEAP_AUTH_ID before validation, so the per-record catch can report
    /// which record failed; it stays empty when the body is empty.
    /// </summary>
    string strLEAP_AUTH_ID = "";

    /// <summary>
    /// Result entries in request order: one per record, or a single entry for an empty body or an
    /// outer failure.
    /// </summary>
    private List<clsResponse> ObjRresponse = new List<clsResponse>();
    /// <summary>
    /// Shape of each element of the posted array; Primary_Mobile is checked and reduced into
    /// Phone_No, and the other fields are stored as sent.
    /// </summary>
    public class APIRecord
    {
        public string USER_NAME
        {
            get;
            set;
        }
        public string TITLE
        {
            get;
            set;
        }
        public string DESCRIPTION
        {
            get;
            set;
        }
        public string LEAP_AUTH_ID
        {
            get;
            set;
        }
        public string GLUSR_USR_ID
        {
            get;
            set;
        }
        public string S_Mobile
        {
            get;
            set;
        }
        public string Primary_Mobile
        {
            get;
            set;
        }
        public string Secondary_Mobile
        {
            get;
            set;
        }
        public string LEAD_TYPE
        {
            get;
            set;
        }
        public string SKILL_GROUP
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One result entry: the outcome text and the LEAP_AUTH_ID it refers to.
    /// </summary>
    public class clsResponse
    {
        public string response
        {
            get;
            set;
        }
        public string LEAP_AUTH_ID
        {
            get;
            set;
        }

    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                string json = "";
                using (StreamReader Sr = new StreamReader(Request.InputStream))
                {
                    json = Sr.ReadToEnd();
                }
                if (json != "")
                {
                    // Malformed JSON throws here and falls to the outer catch, which reports
                    // "failed :" plus the exception message.
                    var APIRecordObj = JsonConvert.DeserializeObject(json, typeof(List<APIRecord>));
                    List<APIRecord> APIRecordlist = (List<APIRecord>)APIRecordObj;
                    for (int i = 0; APIRecordlist.Count > i; i++)
                    {
                        try
                            {
                                // A null LEAP_AUTH_ID makes the Replace calls below throw, so such
                                // a record gets a Failed entry.
                                strLEAP_AUTH_ID = APIRecordlist[i].LEAP_AUTH_ID;
                                if (APIRecordlist[i].Primary_Mobile == "")
                                {
                                throw new Exception("Primary_Mobile Required");
                                }
                                else if (!FunctionClassObj.IsPhoneNo(APIRecordlist[i].Primary_Mobile))
                                {
                                throw new Exception("Invalid Phone No.");
                                }
                                else
                                {
                                    // Numbers of up to 10 characters are kept whole. Longer ones
                                    // are passed with start Length - 10 and count 10, so for the
                                    // 12-character "919876543210" the start is 2, leaving the last
                                    // ten digits, "9876543210".
                                    if (APIRecordlist[i].Primary_Mobile.Length < 11)
                                    {
                                        sPhoneNo = APIRecordlist[i].Primary_Mobile;
                                    }
                                    else
                                    {
                                        sPhoneNo = FunctionClassObj.SubString(APIRecordlist[i].Primary_Mobile, APIRecordlist[i].Primary_Mobile.Length - 10, 10);
                                    }
                                    // Column list; SAN_InsertDate is filled with the server's
                                    // GETDATE() in the values part.
                                    string InsertQuery = "INSERT INTO Radiate_Live_Data (SAN_InsertDate,Phone_No,USER_NAME,TITLE,DESCRIPTION,LEAP_AUTH_ID,GLUSR_USR_ID," +
                                     "S_Mobile,Secondary_Mobile,LEAD_TYPE,SKILL_GROUP";

                                    // Values follow the column order exactly. Every single quote
                                    // is doubled so it stays inside its SQL string literal, and
                                    // null optional fields become empty strings.
                                    string names = ") VALUES(GETDATE(),'" + sPhoneNo.Replace("'", "''") + "','" + (APIRecordlist[i].USER_NAME ?? "").Replace("'", "''")
                                        + "','" + (APIRecordlist[i].TITLE ?? "").Replace("'", "''") + "','" + (APIRecordlist[i].DESCRIPTION ?? "").Replace("'", "''")

                                        + "','" + APIRecordlist[i].LEAP_AUTH_ID.Replace("'", "''") + "','" + (APIRecordlist[i].GLUSR_USR_ID ?? "").Replace("'", "''")
                                        + "','" + (APIRecordlist[i].S_Mobile ?? "").Replace("'", "''") + "','" + (APIRecordlist[i].Secondary_Mobile ?? "").Replace("'", "''")
                                        + "','" + (APIRecordlist[i].LEAD_TYPE ?? "").Replace("'", "''")
                                        + "','" + (APIRecordlist[i].SKILL_GROUP ?? "").Replace("'", "''")

                                        + "'";
                                        InsertQuery = InsertQuery + names + ")";
                                        // The insert's scalar result is not read; only an
                                        // exception changes the outcome.
                                        FunctionClassObj.ExecuteScalar(InsertQuery);
                                    }
                                clsResponse objclsResponse = new clsResponse();
                                objclsResponse.response = "Success";
                                // Single quotes are stripped from the id reported in the success
                                // entry.
                                objclsResponse.LEAP_AUTH_ID = APIRecordlist[i].LEAP_AUTH_ID.Replace("'", "");
                                ObjRresponse.Add(objclsResponse);
                                }
                        catch (Exception)
                        {
                            clsResponse objclsResponse = new clsResponse();
                            objclsResponse.response = "Failed";
                            objclsResponse.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                            ObjRresponse.Add(objclsResponse);

                        }
                         }
                    }
                else
                {
                    // An empty body yields one "No data Post" entry with an empty id.
                    clsResponse objclsResponse = new clsResponse();
                    objclsResponse.response = "No data Post";
                    objclsResponse.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                    ObjRresponse.Add(objclsResponse);
                }
            }
            catch (Exception exInner)
            {
                clsResponse objclsResponse = new clsResponse();
                objclsResponse.response = "failed :" + exInner.Message;
                objclsResponse.LEAP_AUTH_ID = strLEAP_AUTH_ID;
                ObjRresponse.Add(objclsResponse);
            }
            finally
            {

                // Runs after either catch as well, writing e.g.
                // [{"response":"Success","LEAP_AUTH_ID":"A1"}].
                Response.Write(JsonConvert.SerializeObject(ObjRresponse));
            }
        }
    }
    
}
