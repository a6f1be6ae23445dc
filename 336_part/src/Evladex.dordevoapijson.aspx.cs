/*
 * Accepts a JSON POST with policy, insured and rider details, checks the Authorization header, and
 * stores the record through FunciotnClass.ExecuteCommand. Page_Load first logs the raw body to
 * DORDEVO_API_LOG, then deserializes it into JsonPostData and inserts one row into
 * dordevo_json_api_data. Failures are written to DORDEVO_API_ERROR_LOG. Each path ends with one
 * SetResponse call, which clears the response and writes a small JSON object.
 */
using System;
using System.IO;
using System.Web;
using System.Data.SqlClient;

public partial class Evladex_dordevoapijson : System.Web.UI.Page
{
    private SANAESEncryption.SANAESEncryptionClass SANAESEncryptionClassObj = new SANAESEncryption.SANAESEncryptionClass();
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// Every field is a string, so values such as Base_SA or Base_Premium arrive and are stored as
    /// text. A property missing from the JSON body leaves its field null.
    /// </summary>
    public class JsonPostData
    {
        public string Policy_Number
        {
            get;
            set;
        }
        public string Insured_Name
        {
            get;
            set;
        }
        public string Insured_Mobile_Number
        {
            get;
            set;
        }
        public string Insured_Email_ID
        {
            get;
            set;
        }
        public string Proposer_details
        {
            get;
            set;
        }
        public string Base_SA
        {
            get;
            set;
        }
        public string Base_Outstanding_PT
        {
            get;
            set;
        }
        public string Base_PPT
        {
            get;
            set;
        }
        public string Base_Premium
        {
            get;
            set;
        }
        public string Base_Premium_Payment_Frequency
        {
            get;
            set;
        }
        public string Name_of_the_Rider
        {
            get;
            set;
        }
        public string Rider_SA
        {
            get;
            set;
        }
        public string Rider_PT
        {
            get;
            set;
        }
        public string Rider_PPT
        {
            get;
            set;
        }
        public string Rider_Premium
        {
            get;
            set;
        }
        public string PASA_Name_of_the_Rider
        {
            get;
            set;
        }
        public string PASA_Rider_SA
        {
            get;
            set;
        }
        public string PASA_Rider_PT
        {
            get;
            set;
        }
        public string PASA_Rider_PPT
        {
            get;
            set;
        }
        public string PASA_Rider_Premium
        {
            get;
            set;
        }
    }

    public string IV_KEY = "YOUR_IV_KEY";
    public string AES_KEY = "YOUR_AES_KEY";

    /// <summary>
    /// Compared with the whole Authorization header value. The comparison is case-sensitive and
    /// strips no scheme prefix such as Bearer.
    /// </summary>
    public string AuthKey = "YOUR_AUTH_KEY";
    /// <summary>
    /// The checks run in order, so a GET without a header reports the method error, not the header
    /// error.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            if (this.Request.HttpMethod.ToUpper() != "POST")
            {
                SetResponse("201", "only POST method allowed");
                return;
            }
            // A missing header and an empty header both give code 201. A present but different
            // value falls through to the 202 check below.
            if (this.Request.Headers["Authorization"] == null || this.Request.Headers["Authorization"] == "")
            {
                SetResponse("201", "Authorization header required");
                return;
            }
            if (this.Request.Headers["Authorization"] != this.AuthKey)
            {
                SetResponse("202", "Authorization header not match");
                return;
            }
            this.SANAESEncryptionClassObj.AES_KEY = this.AES_KEY;
            this.SANAESEncryptionClassObj.IV_KEY = this.IV_KEY;
            // Reads the whole request body as one string before any logging or parsing.
            using (StreamReader streamReader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                string text = streamReader.ReadToEnd();
                // Only an exactly empty body skips to "No data post". Whitespace-only text is
                // still logged and handed to the parser.
                if (text != "")
                {
                    // The raw body is logged before parsing, so malformed requests still leave a
                    // row. Doubling each quote keeps the text inside its SQL literal; for example,
                    // O'Brien becomes O''Brien.
                    FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_LOG(LogDate,jsonData)Values(GETDATE(),'" + text.Replace("'", "''") + "')");
                    try
                    {
                        // A parse failure jumps to the outer catch and gives code 202.
                        JsonPostData jsonPostData = (JsonPostData)Newtonsoft.Json.JsonConvert.DeserializeObject(text, typeof(JsonPostData));
                        try
                        {
                            // Replace is called on every field, so any field that was null in the
                            // JSON throws here and lands in the inner catch, which answers 002.
                            string query = "insert into dordevo_json_api_data(logdate, Policy_Number,Insured_Name,\r\n\t\t\t\t\t\t\t\t\tInsured_Mobile_Number,Insured_Email_ID,Proposer_details,Base_SA,Base_Outstanding_PT,\r\n\t\t\t\t\t\t\t\t\tBase_PPT,Base_Premium,Base_Premium_Payment_Frequency,Name_of_the_Rider,Rider_SA,\r\n\t\t\t\t\t\t\t\t\tRider_PT,Rider_PPT,Rider_Premium,PASA_Name_of_the_Rider,PASA_Rider_SA,PASA_Rider_PT,\r\n\t\t\t\t\t\t\t\t\tPASA_Rider_PPT,PASA_Rider_Premium) values(getdate(),'" + jsonPostData.Policy_Number.Replace("'", "''") + "','" + jsonPostData.Insured_Name.Replace("'", "''") + "','" + jsonPostData.Insured_Mobile_Number.Replace("'", "''") + "','" + jsonPostData.Insured_Email_ID.Replace("'", "''") + "','" + jsonPostData.Proposer_details.Replace("'", "''") + "','" + jsonPostData.Base_SA.Replace("'", "''") + "','" + jsonPostData.Base_Outstanding_PT.Replace("'", "''") + "','" + jsonPostData.Base_PPT.Replace("'", "''") + "','" + jsonPostData.Base_Premium.Replace("'", "''") + "','" + jsonPostData.Base_Premium_Payment_Frequency.Replace("'", "''") + "','" + jsonPostData.Name_of_the_Rider.Replace("'", "''") + "','" + jsonPostData.Rider_SA.Replace("'", "''") + "','" + jsonPostData.Rider_PT.Replace("'", "''") + "','" + jsonPostData.Rider_PPT.Replace("'", "''") + "','" + jsonPostData.Rider_Premium.Replace("'", "''") + "','" + jsonPostData.PASA_Name_of_the_Rider.Replace("'", "''") + "','" + jsonPostData.PASA_Rider_SA.Replace("'", "''") + "','" + jsonPostData.PASA_Rider_PT.Replace("'", "''") + "','" + jsonPostData.PASA_Rider_PPT.Replace("'", "''") + "','" + jsonPostData.PASA_Rider_Premium.Replace("'", "''") + "')";
                            FunctionClassObj.ExecuteCommand(query);
                            // Success writes only a response value, with no code property. For
                            // example, policy P123 gives {"response":"001-P123"}.
                            SetResponse("001-" + jsonPostData.Policy_Number);
                        }
                        catch (Exception ex2)
                        {
                            // If Policy_Number itself is null, this line throws as well, and the
                            // outer catch then answers 202 instead of 002.
                            FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_ERROR_LOG(LogDate,LeadId,Error)VALUES(GETDATE(),'" + jsonPostData.Policy_Number.Replace("'", "''") + "','" + ex2.Message.Replace("'", "''") + "')");
                            SetResponse("002-" + jsonPostData.Policy_Number);
                        }
                        // Returning here stops the later "No data post" response from replacing
                        // the one just written, because every SetResponse clears the output first.
                        return;
                    }
                    catch (Exception ex)
                    {
                        FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_ERROR_LOG(LogDate,LeadId,Error)VALUES(GETDATE(),'','" + ex.Message.Replace("'", "''") + "')");
                        SetResponse("202", "There is some error please contact admin");
                        return;
                    }
                }
                SetResponse("202", "No data post");
            }
        }
    }

    /// <summary>
    /// Clears any buffered output, then writes, for example, {"response":"Authorization header
    /// required","code":"201"}. The code argument comes first in the call but is serialized second.
    /// </summary>
    public static void SetResponse(string respo, string strresponse)
    {
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        string str = Newtonsoft.Json.JsonConvert.SerializeObject(new
        {
            response = strresponse,
            code = respo
        }, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Write(str);
    }

    /// <summary>
    /// Writes the list as a JSON array under response. For example, a list of "a" and "b" gives
    /// {"response":["a","b"]}.
    /// </summary>
    public static void SetResponse(System.Collections.Generic.List<string> lst)
    {
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        string str = Newtonsoft.Json.JsonConvert.SerializeObject(new
        {
            response = lst
        }, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Write(str);
    }

    /// <summary>
    /// Produces the 001- and 002- answers above. The single string is placed under response, and no
    /// code property is written.
    /// </summary>
    public static void SetResponse(string lst)
    {
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        string str = Newtonsoft.Json.JsonConvert.SerializeObject(new
        {
            response = lst
        }, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Write(str);
    }
}
