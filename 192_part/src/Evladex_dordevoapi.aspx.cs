/*
 * Handles a POST endpoint that takes a JSON array of lead records, each field encrypted with AES,
 * and stores them in SQL tables. Page_Load checks the method and an Authorization header against
 * AuthKey, logs the raw body, and deserializes it into JsonPostData items. It decrypts each item's
 * fields and inserts them as one row, or logs the error. Every SetResponse overload clears the
 * response before writing JSON, so the last call made in a request is the one the client sees.
 */
using System;
using System.IO;
using System.Web;
using System.Collections.Generic;
using Newtonsoft.Json;
using constants;
public partial class Evladex_dordevoapi : System.Web.UI.Page
{
    SANAESEncryption.SANAESEncryptionClass SANAESEncryptionClassObj = new SANAESEncryption.SANAESEncryptionClass();
    FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// These values are copied into the shared decryption object on every request before any
    /// Decrypt call.
    /// </summary>
    public string IV_KEY = "YOUR_IV_KEY_16BY";
    public string AES_KEY = "YOUR_AES_KEY_16B";
    public string AuthKey = "YOUR_AUTH_TOKEN";
    protected void Page_Load(object sender, EventArgs e)
    {
        // All handling sits inside this check, so a Web Forms postback writes nothing.
        if (!IsPostBack)
        {
            // Rejections use result code 201 for a wrong method or a missing header and 202 for a
            // header mismatch, bad data or an empty body.
            if (Request.HttpMethod.ToUpper() != "POST")
            {
                SetResponse("201", "only POST method allowed");
                return;
            }

            if (Request.Headers["Authorization"] == null || Request.Headers["Authorization"] == "")
            {
                SetResponse("201", "Authorization header required");
                return;
            }

            if (Request.Headers["Authorization"] != AuthKey)
            {
                SetResponse("202", "Authorization header not match");
                return;
            }

            SANAESEncryptionClassObj.AES_KEY = AES_KEY;
            SANAESEncryptionClassObj.IV_KEY = IV_KEY;

            // Reads the raw request body, not form fields, since the payload is a bare JSON array.
            using (StreamReader objReader = new StreamReader(HttpContext.Current.Request.InputStream))
            {     // get the datas in a json format   
                string jdata = objReader.ReadToEnd();

                if (jdata != "")
                {
                    // The raw text is logged before parsing, so bodies that fail to deserialize
                    // are still recorded.
                    FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_LOG(LogDate,jsonData)Values(GETDATE(),'" + jdata.Replace("'", "''") + "')");

                    try
                    {
                        // A JSON null body gives a null list, and the foreach then throws into the
                        // outer catch. An empty array gives an empty list, so no response is
                        // written.
                        List<JsonPostData> lstpostdata = (List<JsonPostData>)JsonConvert.DeserializeObject(jdata, typeof(List<JsonPostData>));
                        List<string> rspstring = new List<string>();
                        string sql;
                        foreach (JsonPostData datarec in lstpostdata)
                        {
                            // Each record has its own try, so one failed decrypt or insert does
                            // not stop the others.
                            try
                            {
                                sql = "insert into dordevo_api_data(logdate,name,city,emailid,mobileno,campaignid,leadid,remark,filler1) values(getdate(),";
                                // Each field is decrypted first and then has its single quotes
                                // doubled, so the text stays inside its SQL string literal.
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.name).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.city).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.emailid).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.mobileno).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.campaignid).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.leadid).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.remark).Replace("'", "''") + "',";
                                sql += "'" + SANAESEncryptionClassObj.Decrypt(datarec.filler1).Replace("'", "''") + "')";

                                FunctionClassObj.ExecuteCommand(sql);

                                rspstring.Add("001-" + datarec.leadid);
                                // Writing after each record means a one-record request ends with
                                // {"result":"001-<leadid>"}.
                                SetResponse("001-" + datarec.leadid);
                            }
                            catch (Exception ex)
                            {
                                // A per-record failure stores the exception message under that
                                // lead id and reports it as 002-<leadid>.
                                FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_ERROR_LOG(LogDate,LeadId,Error)VALUES(GETDATE(),'" + datarec.leadid.Replace("'", "''") + "','" + ex.Message.Replace("'", "''") + "')");
                                rspstring.Add("002-" + datarec.leadid);
                                SetResponse("002-" + datarec.leadid);
                            }
                        }
                        // With two or more records the list overwrites the single reply, for
                        // example two leads A (stored) and B (failed) give
                        // {"result":["001-A","002-B"]}.
                        if (rspstring.Count > 1) SetResponse(rspstring);
                    }
                    catch (Exception ex)
                    {
                        // This is reached on a deserialization failure, and the error is logged
                        // with an empty LeadId.
                        FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_ERROR_LOG(LogDate,LeadId,Error)VALUES(GETDATE(),'','" + ex.Message.Replace("'", "''") + "')");
                        SetResponse("202", "There is some error please contact admin");
                        return;

                    }
                }
                else
                {
                    SetResponse("202", "No data post");
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Property names must match the JSON keys, and each value arrives as encrypted text.
    /// </summary>
    public class JsonPostData {
        public string name {get;set;}
        public string city { get; set; }
        public string emailid { get; set; }
        public string mobileno { get; set; }
        public string campaignid { get; set; }
        public string leadid { get; set; }
        public string remark { get; set; }
        public string filler1 { get; set; }
    }

    /// <summary>
    /// Writes a status pair, for example SetResponse("202","No data post") gives {"msg":"No data
    /// post","result":"202"}.
    /// </summary>
    public static void SetResponse(string respo,string strresponse)
    {
        string STRData = JsonConvert.SerializeObject((dynamic)new
        {
            msg = strresponse,
            result = respo
        }, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(STRData);
    }
    /// <summary>
    /// Writes the per-lead codes as a JSON array under result.
    /// </summary>
    public static void SetResponse(List<string> lst)
    {
        string STRData = JsonConvert.SerializeObject((dynamic)new
        {
            result = lst
        }, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(STRData);
    }

    /// <summary>
    /// Writes a single per-lead code under result with no msg field.
    /// </summary>
    public static void SetResponse(string lst)
    {
        string STRData = JsonConvert.SerializeObject((dynamic)new
        {
            result = lst
        }, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(STRData);
    }
}
