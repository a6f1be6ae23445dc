/*
 * Serves a web page whose members bundle several integrations. One group sends push messages
 * through Firebase Cloud Messaging. Another pulls a lead record from a remote web service and
 * inserts or updates it in per-process SQL tables, and another posts call details to a dialer
 * endpoint and logs each exchange. A header-based token check pairs an AES helper with a
 * day-dependent master password. The rest read user log rows as JSON or fetch solar radiation
 * figures and write them into the response. The shared FunctionClassObj field serves CallApi and
 * the parameterless notification overload, while the other methods create their own FunciotnClass.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml;

public partial class test1 : System.Web.UI.Page
{
    /// <summary>
    /// Reads txt1.Text into a local and writes any exception straight into the response; none of
    /// the other members are called from here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try {
            string sd = txt1.Text;
        }
        catch(Exception ex)
        {
            Response.Write(ex);
        }
    }
    /// <summary>
    /// Shared instance used for the ACS_LOG insert in CallApi and the Company_Setup query in the
    /// parameterless SendNotificationFromFirebaseCloud.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    garterix garterixObj = new garterix();
    /// <summary>
    /// True only when the If-Modified-Since header, plus 24 hours, is at or after the current local
    /// time. For example, a header of 10:00 the previous day checked at 09:00 gives 10:00 today,
    /// which is later, so the result is true. A missing header gives false, and an unparsable one
    /// throws FormatException to the caller.
    /// </summary>
    private bool checkIfRequested(HttpRequest req)
    {
        if (req.Headers["If-Modified-Since"] != null)
        {
            return DateTime.Parse(req.Headers["If-Modified-Since"]).AddHours(24) >= DateTime.Now;
        }

        return false;
    }
    /// <summary>
    /// Returns the raw response body on success, "Device Id not found" when the device token is
    /// empty, or "error :" plus the message for any exception. It never returns the initial "-1"
    /// once the try block completes.
    /// </summary>
    public string SendNotificationFromFirebaseCloud(string AgentName,string msg)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        string result = "-1";
        try
        {
            DataTable dtGetKey = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id from company_setup");
            var applicationID = "DEVICE_TOKEN_PLACEHOLDER";
            if (applicationID != "")
            {
                // ServicePointManager is process-wide, so this protocol list also applies to every
                // later request in the app domain, including those in CallApi.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var webRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send") as HttpWebRequest;
                webRequest.ContentType = "application/json";
                var SenderID = "SENDER_ID_PLACEHOLDER";
                webRequest.Headers.Add(HttpRequestHeader.Authorization, "key=SERVER_KEY_PLACEHOLDER");
                // The single-string overload of Headers.Add splits "name: value", so this adds a
                // header named Sender with value "id=…".
                webRequest.Headers.Add(string.Format("Sender: id={0}", SenderID));
                webRequest.Method = "POST";
                // Json.NET keeps these property names as written, producing
                // {"to":…,"priority":"high","content_available":true,"data":{"title":…,"body":…}}
                // with no notification section.
                var obj = new
                {
                    to = applicationID,
                    priority = "high",
                    content_available = true,
                    data = new
                    {

                        title = "GARLEVIA",
                        body = "Wrap call asap??"

                    }
                };
                var json = JsonConvert.SerializeObject(obj);
                // The body must be written and the stream closed before GetResponse, which is what
                // actually completes the POST.
                using (var streamWriter = new StreamWriter(webRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }

                // A non-success HTTP status makes GetResponse throw WebException, which ends up as
                // the "error :" result below.
                using (WebResponse webResponse = webRequest.GetResponse())
                using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            else
                result = "Device Id not found";
        }
        catch(Exception ex)
        {
            result = "error :" + ex.Message;
        }

        return result;
    }
    /// <summary>
    /// Returns the Master_Id as text. It returns "" when either id is not all digits, when the
    /// service yields no record, when no Phone_No mapping exists, or when an exception occurs
    /// before an id is set.
    /// </summary>
    public static string getdetails(string PID,string campaignID,string Agentname,string Calltype)
    {
        string result = "";
        string masterId = "";
        try
        {
            FunciotnClass FunctionClassObj = new FunciotnClass();

            // PID and campaignID are pasted into table names and SQL below, so anything other than
            // plain digits stops here, before any network or database call.
            if (!IsNumericId(PID) || !IsNumericId(campaignID))
            {
                return masterId;
            }
            
            string url = "http://lead-source.example/WebService.asmx/getdetails?userid=" + Agentname + "&type=old&casetype=Renewal";


            HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;

            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.Method = "Get";
            webRequest.Host = "lead-source.example";
            webRequest.ContentLength = 0;
            // The body arrives wrapped in XML. The next lines drop the closing string tag and the
            // first 76 characters, and what remains must parse as a JSON array. A shorter body
            // makes Substring throw, and that is swallowed by the catch below.
            HttpWebResponse response = webRequest.GetResponse() as HttpWebResponse;

            using (var sr = new StreamReader(response.GetResponseStream()))
            {

                result = sr.ReadToEnd();
                result = result.Replace("</string>","");
                result = result.Substring(76);
                // Json.NET turns each array element into a JObject, so obj[name] looks up a
                // property by name. A missing property yields null, and the following ToString
                // then throws into the catch.
                List<object> dataList = (List<object>)JsonConvert.DeserializeObject(result, typeof(List<object>));
                // Each mapping row pairs a target column (process_field) with a JSON property
                // (API_FIELD) for this PID. The later lookup "API_field" still resolves because
                // DataTable column names fall back to a case-insensitive match.
                DataTable FieldMapping= FunctionClassObj.GetData("select DISTINCT process_field,API_FIELD,Field_Type from SoldaTo_API_Mapping HM  LEFT JOIN Process_master PM ON HM.PID=PM.pid  AND HM.process_field=PM.Field_Name WHERE HM.PID = " + PID + "  AND ISNULL(process_field, '') <> ''");
                // fieldList and finalInsert stay in the same column order for the INSERT, while
                // finalNewInsert holds col='value' pairs for the UPDATE.
                string PhoneNo = "", fieldList = "", finalInsert = "", finalNewInsert = "";

                if (dataList.Count>0)
                {
                    // Only the first record from the service is used, even when more are returned.
                    dynamic obj = dataList[0];
                    for (int i = 0; FieldMapping.Rows.Count > i; i++)
                    {
                        bool isDate = false;
                        if (FieldMapping.Rows[i]["process_field"].ToString() != "")
                        {
                            // The value mapped to the Phone_No column becomes the lookup key. If
                            // no mapping row targets Phone_No, PhoneNo stays "" and nothing is
                            // written.
                            if(FieldMapping.Rows[i]["process_field"].ToString()== "Phone_No")
                                PhoneNo = obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString();

                            if (FieldMapping.Rows[i]["Field_Type"].ToString().Contains("Date"))
                            {
                                isDate = true;

                            }
                            // The first mapped field starts each list without a comma, and later
                            // fields prepend one. With fields Name and Phone_No holding O'Neil and
                            // 98, the result is fieldList "Name,Phone_No", finalInsert
                            // "'O''Neil','98'" and finalNewInsert "Name='O''Neil',Phone_No='98'";
                            // single quotes are doubled for SQL.
                            if (fieldList == "")
                            {
                                if (isDate == false)
                                {
                                    finalInsert = "'" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                else
                                {
                                   
                                    finalInsert = "'" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                fieldList = FieldMapping.Rows[i]["process_field"].ToString();
                            }
                            else
                            {
                                if (isDate == false)
                                {
                                    finalInsert += ",'" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                else
                                {
                                    finalInsert += ",'" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                fieldList = fieldList + "," + FieldMapping.Rows[i]["process_field"].ToString();
                            }
                            if (finalNewInsert == "")
                            {
                                if (isDate == false)
                                {
                                    finalNewInsert = FieldMapping.Rows[i]["process_field"].ToString() + "='" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                else
                                {

                                    finalNewInsert = FieldMapping.Rows[i]["process_field"].ToString() + "='" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                            }
                            else
                            {
                                if (isDate == false)
                                {
                                    finalNewInsert += "," + FieldMapping.Rows[i]["process_field"].ToString() + "='" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                else
                                {
                                    finalNewInsert += "," + FieldMapping.Rows[i]["process_field"].ToString() + "='" + obj[FieldMapping.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                            }

                        }

                    }
                // An existing master row with the same phone is updated in place; otherwise a new
                // row and its campaign link are created.
                if (PhoneNo != "")
                    {
                        masterId = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_"+PID+"_Master WHERE Phone_No='"+ PhoneNo.Replace("'", "''") + "'");
                        // An empty scalar result is taken to mean no master row has this phone.
                        if (masterId == "")
                        {
                            // Branch_Id 0, the current date, the file name 'Mobile APP' and IsDNC
                            // 0 precede the mapped columns. SELECT SCOPE_IDENTITY() in the same
                            // batch returns the new Master_Id.
                            System.Int32 id = FunctionClassObj.ExecuteScalar("INSERT INTO PROCESS_"+PID+"_Master(Branch_Id,SAN_InsertDate,SAN_FileName,IsDNC," + fieldList + ")VALUES(0,GETDATE(),'Mobile APP',0," + finalInsert+ ") SELECT SCOPE_IDENTITY()");

                            masterId = id.ToString();
                            // Links the new customer to the campaign with the Dialed, Do_Not_Call
                            // and Stop_Calling flags at 0 and File_Id 1. If this insert throws,
                            // the method still returns the new Master_Id, because masterId was
                            // already set.
                            FunctionClassObj.ExecuteScalar("INSERT INTO Campaign_" + PID + "_Mapping (Campaign_Id,Customer_Id,Dialed,Do_Not_Call,Stop_Calling,File_Id)  Values(" + campaignID + "," + masterId + ",0,0,0,1)SELECT SCOPE_IDENTITY()").ToString();
                        }
                        else {//update data
                            // Overwrites every mapped column with the service's values, keyed by
                            // the existing Master_Id.
                            FunctionClassObj.ExecuteCommand("Update Process_"+PID+"_Master SET "+finalNewInsert+" WHERE Master_Id="+masterId);
                        }
                    }
                    else
                    {
                        // This text is not returned; the caller receives masterId, which is still
                        // "".
                        result = "Phone No mappign not found";
                    }

                }
            }

        }

    catch (Exception ex)
        {
            // Any failure is swallowed, so the caller only sees whatever masterId held at that
            // moment.
            string a = "Get Error :" + ex.Message;
        }
        return masterId;
    }
    /// <summary>
    /// Only a non-empty string of ASCII 0–9 passes, so "-1", " 5", "" and non-Latin digit
    /// characters are all rejected.
    /// </summary>
    private static bool IsNumericId(string value)
    {
        return !string.IsNullOrEmpty(value) && value.All(c => c >= '0' && c <= '9');
    }
    /// <summary>
    /// Posts one call record to the dialer endpoint and always logs the request and response text
    /// to ACS_LOG in the finally block.
    /// </summary>
    public void CallApi(string Number, string ExtentionNo, string StartTime, string Endtime, string uniqueId, string calltype,string filename)
    {
        string result = "";
        string request = "";
        
        try
        {
            double duration = 0;
            // The times are parsed with the current culture. For 10:00:00 to 10:02:30, the
            // duration is 150 seconds, and an end time before the start gives a negative duration.
            // A parse failure throws before request is built, so the log row holds an empty
            // request and the exception message.
            DateTime date1 = Convert.ToDateTime(StartTime);
            DateTime date2 = Convert.ToDateTime(Endtime);
            TimeSpan t = date2.Subtract(date1);
            duration = t.TotalSeconds;


           
           
                request = JsonConvert.SerializeObject(new { NumberCalled = Number, ExtensionNumber = ExtentionNo, CallStartTime = StartTime, CallEndTime = Endtime, CallDuration = duration, CallType = calltype, RecordingFile = filename, CallStatus = "Dialed", uniqueid = uniqueId });

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The same JSON travels twice: URL-escaped in the JsonDialerResponse query
                // parameter and again as the POST body.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://uatdialerapi.dialer-crm.example/eCRM/dialer/DilaerResponse/InsertDialerResponse?JsonDialerResponse=" + Uri.EscapeDataString(request) + "");
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization", "DIALER_API_KEY_PLACEHOLDER");
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(request);
                }
                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

            }
        catch (WebException we)
        {
            // An HTTP error status still carries a body, which becomes the logged response.
            // Failures without a response, such as a connection error, leave result as "".
            if (we.Response != null)
            {
                using (var streamReader = new StreamReader(we.Response.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
            }
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        finally
        {
            // Runs whether or not the call succeeded. A null Number is logged as "", and every
            // quote is doubled so the text fits inside SQL literals.
            FunctionClassObj.ExecuteCommand("INSERT INTO ACS_LOG(Log_Date,PhoneNo,Request,Response)VALUES(GETDATE(),'"+(Number ?? "").Replace("'","''")+"','" + request.Replace("'","''") + "','" + result.Replace("'", "''") + "')");
        }

    }

    /// <summary>
    /// Decrypts the "timestamp" header with today's master password, then uses the decrypted text
    /// as the key to encrypt "password#AgentLogin". It compares the Base64 result with the "Oauth"
    /// header. Any exception, such as a missing header, bad Base64 or a padding failure from a
    /// wrong key, yields false.
    /// </summary>
    public bool ValidateOAuth()
    {
        try
        {
            string NewPassword = System.Configuration.ConfigurationManager.AppSettings["DoMyFileOAuthPassword"];
            string ti = "AgentLogin";

            // MasterPwd("") has the form "@dd@$MM@yy@" plus a fixed suffix for the current day, so
            // a header encrypted under another day's password fails to decrypt or decrypts to
            // different text.
            string timestamp = Decrypt(Request.Headers["timestamp"].ToString(), MasterPwd(""));
            string Signature = NewPassword + "#" + ti;

            string toker = Encrypt(Signature, timestamp);

            // An ordinal, case-sensitive match is needed. This relies on Encrypt being
            // deterministic for the same text and key.
            if (Request.Headers["Oauth"].ToString() != toker)
            {
                return false;
            }
            return true;

        }
        catch
        {

        }
        return false;
    }
    /// <summary>
    /// Returns false when more than 300 seconds separate now from the parsed timestamp, and true
    /// otherwise, including for timestamps in the future. The string is parsed with the current
    /// culture.
    /// </summary>
    public bool TimeStampValidate()
    {

        string requestTimestamp = "04-11-2020 13:55:10";

        // Get the time offset in seconds
        var timeDifference = DateTime.Now.Subtract(Convert.ToDateTime(requestTimestamp)).TotalSeconds;

        if (timeDifference > 300)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// SQL Server splits long FOR JSON output across several rows of a single column, so every
    /// row's first value is appended in order to rebuild one JSON document rooted at "UserDetails".
    /// </summary>
    public StringBuilder getjsondata()
    {
        string sql = "SELECT * from User_log for json path, root('UserDetails')";

        using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ToString()))
        using (SqlCommand cmd = new SqlCommand(sql, conn))
        {
        conn.Open();
        StringBuilder strBuilder = new StringBuilder(); 
        using (SqlDataReader myReader = cmd.ExecuteReader())
        {
        if (myReader.HasRows)
        {

            while (myReader.Read())
            {
                strBuilder.Append(myReader.GetValue(0).ToString());

            }
        }
        }
        return strBuilder;
        }
    }
    #region SolarRadiation
    /// <summary>
    /// Each line of the downloaded text is split on tabs, and columns 1 and 2 are parsed as
    /// numbers. Their maxima give max(col1)×8×3.6 and max(col2)×8; for example, 500 and 700 give
    /// 14400 and 5600. A line with fewer than three fields, such as an empty trailing line, throws
    /// before anything is written, and the exception message is returned instead of the raw text.
    /// </summary>
    public string ExecuteURLInBackground(string URLString)
    {
        string ResultValue = string.Empty;
        StreamReader reader = null;
        try
        {
            double HoriZontalIrridian = 0, VerticalIrridian = 0, DirectIrridian = 0;
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(URLString);

            HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
            reader = new StreamReader(objResponse.GetResponseStream());

            ResultValue = reader.ReadToEnd();

            string[] SpltLines = ResultValue.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            double[] latarray = new double[SpltLines.Length];
            double[] logarray = new double[SpltLines.Length];

            for (int i = 0; SpltLines.Length > i; i++)
            {
                string[] arrSplt = SpltLines[i].Split(new[] { "\r\n", "\r", "\t" }, StringSplitOptions.None);

                latarray[i] = Convert.ToDouble(arrSplt[1]);
                logarray[i] = Convert.ToDouble(arrSplt[2]);
            }
            HoriZontalIrridian = latarray.Max() * 8 * 3.6;
            DirectIrridian = logarray.Max() * 8;


            // VerticalIrridian is never assigned after initialisation, so it is always written as
            // 0.
            Response.Write("HoriZontalIrridian : " + HoriZontalIrridian + "<br>");
            Response.Write("VerticalIrridian : " + VerticalIrridian + "<br>");
            Response.Write("DirectIrridian : " + DirectIrridian + "<br>");
        }
        catch (Exception Ex)
        {

            ResultValue = Ex.Message;

        }

        finally
        {
            // Closing the reader also closes the response stream. It is skipped when the request
            // failed before the reader existed.
            if (reader != null)
            {
                reader.Close();
            }
        }
        return ResultValue;
    }

    /// <summary>
    /// Downloads the radiation forecast as XML and loads it into a DataSet. It keeps the third
    /// table's rows whose period_end starts with today's local date, then writes max(ghi)×3.6×8 and
    /// max(dni)×8 to the response.
    /// </summary>
    public void GetSolarRadiation()
    {
        double HoriZontalIrridian = 0, DirectIrridian = 0;
        FunciotnClass FunctionClassObj = new FunciotnClass();
        string result = string.Empty;
        StreamReader reader = null;
        HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://api.solcast.com.au/radiation/forecasts?longitude=79.6635&latitude=15.4654&api_key=SOLCAST_API_KEY_PLACEHOLDER&format=xml");
        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        reader = new StreamReader(response.GetResponseStream());
        XmlDocument XDoc = new XmlDocument();
        // With no resolver, DTDs or external entities referenced in the downloaded XML are not
        // fetched while loading.
        XDoc.XmlResolver = null;
        DataSet Tempds = new DataSet();
        try
        {
            // The finally block closes the reader and response even when LoadXml throws, but the
            // exception still propagates, as do request failures raised before the try.
            XDoc.LoadXml(reader.ReadToEnd());
        }
        finally
        {
            reader.Close();
            response.Close();
        }
        XmlReader xmlReader = new XmlNodeReader(XDoc);
        // ReadXml infers tables from element nesting. The code relies on table index 2 carrying
        // period_end, ghi and dni as string columns; fewer tables or no rows give zero for both
        // values.
        Tempds.ReadXml(xmlReader);
        if (Tempds.Tables.Count > 2)
        {
            DataTable durationDate = Tempds.Tables[2];
            if (durationDate.Rows.Count > 0)
            {
                durationDate = FunctionClassObj.FilterRecords(durationDate, "period_end LIKE'" + DateTime.Now.ToString("yyyy-MM-dd") + "%'");
                // Double.Parse uses the current culture, and Max requires at least one row to
                // survive the date filter.
                var latarray = Array.ConvertAll(durationDate.AsEnumerable().Select(r => r.Field<string>("ghi")).ToArray(), Double.Parse);
                HoriZontalIrridian = latarray.Max() * 3.6 * 8;

                var arrayDire = Array.ConvertAll(durationDate.AsEnumerable().Select(r => r.Field<string>("dni")).ToArray(), Double.Parse);
                DirectIrridian = arrayDire.Max() * 8;
            }
            else
            {
                HoriZontalIrridian = DirectIrridian = 0;
            }
        }
        else
        {
            HoriZontalIrridian = DirectIrridian = 0;
        }

        Response.Write("HorizontalIrridian :" + HoriZontalIrridian + "<br>");
        Response.Write("DirectIrridian :" + DirectIrridian + "<br>");
    }

    #endregion
    /// <summary>
    /// Builds the Authorization and Sender headers from the first Company_Setup row. It sends a
    /// notification with fixed case data, reads and discards the reply, and swallows every
    /// exception, including an empty table failing at Rows[0].
    /// </summary>
    public void SendNotificationFromFirebaseCloud()
    {
        try
        {
            DataTable dtGetKey = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");

            var webRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send") as HttpWebRequest;
            webRequest.ContentType = "application/json";
            webRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtGetKey.Rows[0]["Auth_Key"].ToString());
            webRequest.Headers.Add(string.Format("Sender: id={0}", dtGetKey.Rows[0]["Sender_Id"].ToString()));
            webRequest.Method = "POST";
            // Unlike the other overload, this payload carries both a notification section (title
            // and body) and a data section nesting CaseData.
            var obj = new
            {
                to = "DEVICE_TOKEN_PLACEHOLDER",
                priority = "high",
                content_available = true,
                notification = new
                {
                    title = "9000000000",
                    body = "SAN Call"
                },
                data = new
                {
                    CaseData = new
                    {
                        case_id = "1",
                        case_no = "",
                        phone = "9000000000",
                        title = "GARLEVIA",
                        status = "Open"
                    }
                }
            };

            var json = JsonConvert.SerializeObject(obj);
            using (var streamWriter = new StreamWriter(webRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
            }

            using (WebResponse webResponse = webRequest.GetResponse())
            using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
            {
                streamReader.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            var EMESSAGe = ex.Message;
        }
    }
    /// <summary>
    /// Builds an HTTP Basic credential: "Basic " plus the Base64 of "key:secret"; for example, "a"
    /// and "b" give "Basic YTpi". ASCII encoding turns non-ASCII characters into '?'.
    /// </summary>
    private string CreateBasicToken(string ConsumerKey, string ConsumerKeySecret)
    {
        var plainTextBytes = Encoding.ASCII.GetBytes(ConsumerKey + ":" + ConsumerKeySecret);
        return "Basic " + Convert.ToBase64String(plainTextBytes);
    }

    /// <summary>
    /// Converts the text to UTF-8, encrypts it with AES-CBC under the derived key, and returns
    /// Base64; Decrypt reverses each step and needs the same key string.
    /// </summary>
    public string Encrypt(string plainText, string key)
    {
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        return Convert.ToBase64String(Encrypt(plainBytes, GetRijndaelManaged(key)));
    }

    public string Decrypt(string encryptedText, string key)
    {
        var encryptedBytes = Convert.FromBase64String(encryptedText);
        return Encoding.UTF8.GetString(Decrypt(encryptedBytes, GetRijndaelManaged(key)));
    }
    /// <summary>
    /// PKCS7 padding always adds at least one byte, so 13 input bytes become 16 and 16 bytes become
    /// 32.
    /// </summary>
    public byte[] Encrypt(byte[] plainBytes, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
    }
    /// <summary>
    /// A wrong key or corrupted data usually surfaces here as a CryptographicException for bad
    /// padding.
    /// </summary>
    public byte[] Decrypt(byte[] encryptedData, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
    }
    /// <summary>
    /// The key is the first 16 UTF-8 bytes of secretKey, zero-filled if shorter and truncated if
    /// longer; for example, "abc" gives 61 62 63 followed by 13 zeros. Using the same bytes as the
    /// IV makes the output identical for identical input, which is what ValidateOAuth's string
    /// comparison depends on.
    /// </summary>
    public RijndaelManaged GetRijndaelManaged(String secretKey)
    {
        var keyBytes = new byte[16];
        var secretKeyBytes = Encoding.UTF8.GetBytes(secretKey);
        Array.Copy(secretKeyBytes, keyBytes, Math.Min(keyBytes.Length, secretKeyBytes.Length));
        return new RijndaelManaged()
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize = 128,
            BlockSize = 128,
            Key = keyBytes,
            IV = keyBytes
        };
    }
    /// <summary>
    /// Joins the agent name with the current local day, month and two-digit year in the form
    /// name@dd@$MM@yy@ and a fixed suffix, so the result changes daily.
    /// </summary>
    public string MasterPwd(string AgentName)
    {
        return AgentName + "@" + DateTime.Now.ToString("dd") + "@$" + DateTime.Now.ToString("MM") + "@" + DateTime.Now.ToString("yy") + "@MASTER_SALT_PLACEHOLDER";
    }
}
