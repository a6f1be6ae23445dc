/*
 * Receives lead records posted as a JSON array, checks the request method and the Authorization
 * header, and writes every record to the dordevo_VYMO_api_data table through one insert statement.
 * Page_Load reads the raw body, deserializes it into Field objects, builds SQL text with one
 * select row per lead and passes it to FunctionClassObj.ExecuteCommand. Each outcome is reported
 * through SetResponse as a small JSON object holding a status code and a message. FieldsName with
 * GetColIndex maps numbers to column names, and ClsCrypto wraps Rijndael CBC encryption with a key
 * derived from a password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Data;
using System.Text;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

public partial class Evladex_dordevoVYMOapi : System.Web.UI.Page
{
	/// <summary>
	/// Created with the page on each request, so the key derivation in the ClsCrypto constructor
	/// runs once per request.
	/// </summary>
	ClsCrypto SANAESEncryptionClassObj = new ClsCrypto("YOUR_ENCRYPTION_PASSWORD");
	FunciotnClass FunctionClassObj = new FunciotnClass();
	/// <summary>
	/// Compared as an exact, case-sensitive string with the whole Authorization header value, so
	/// any prefix or extra space in the header fails the check.
	/// </summary>
	public string AuthKey = "YOUR_AUTH_TOKEN";


    /// <summary>
    /// Maps numbers 1 to 68 to column names, which GetColIndex searches by value. Keys 34 and 49
    /// both hold "sum_assured_2hw2s5ni1", so a lookup of that name can return only one of the two
    /// numbers.
    /// </summary>
    public Dictionary<int,string> FieldsName = new Dictionary<int,string>()
{
{1,"module"},
{2,"phone"},
{3,"firstname_cptgpaxhts"},
{4,"leadmiddlename_qzomnf5wqh"},
{5,"leadlastname_4mlgd6i9zs"},
{6,"email"},
{7,"dob"},
{8,"age_cj2wmr6iz8"},
{9,"gender"},
{10,"smoker_flag_dsslinveen"},
{11,"annual_income"},
{12,"pannumber_86v4i4zr5j"},
{13,"beaur_api_flag_e6rq9x53y"},
{14,"income_1sbnvdx74p"},
{15,"nri_customer_flag_vh4iz4qua9"},
{16,"source_inculcation_smfvtxt9"},
{17,"curntaddress1_9n108hs34"},
{18,"curntaddress2_j2j0s1uf13"},
{19,"curntaddress3_ba5qih0ls"},
{20,"curntdistrictla_ng5qlhm36l"},
{21,"country_8fvejzsjz6"},
{22,"curntcity_2j2fgt4h1c"},
{23,"curntstate_6sn18kb1mj"},
{24,"curntzipcode_4pnmr16ad"},
{25,"location"},
{26,"preferred_language_0ksy88i9ev"},
{27,"sellanex_employee_orv05kmw3j"},
{28,"existing_policy_holder_upf56j7r1"},
{29,"married_status"},
{30,"plan_code_j7w9egr8pr"},
{31,"product_name_hqxz1bh02c"},
{32,"emp_id"},
{33,"name"},
{34,"sum_assured_2hw2s5ni1"},
{35,"policy_term_zn3b9vcbb"},
{36,"premium_payment_term_whw6bmi49l"},
{37,"premium_mode_s6aw4b4m1q"},
{38,"premium_base_i8nkq7pxs9"},
{39,"premium"},
{40,"rider_1_dmrepwew"},
{41,"rider2_sn8igc2ku8"},
{42,"rider3_chgj0jwr4e"},
{43,"rider_4_8px0vuymu"},
{44,"rider5_m3wq7y3k7g"},
{45,"policy_no_q4gg2wmxao"},
{46,"payment_id_mthc68ctut"},
{47,"payment_timestamp_xktlkh3tq"},
{48,"payment_status_fq7xr898w"},
{49,"sum_assured_2hw2s5ni1"},
{50,"page_name_kj7pagfiae"},
{51,"servicetaxnotma_08dp6eiexc"},
{52,"event_name_29un7g9ho8"},
{53,"leadremarks_p1c9eo1c6f"},
{54,"agent_name_l0b2moqijj"},
{55,"agent_id_ze58tlach"},
{56,"interaction_id_268tqf3hl8"},
{57,"dateandtime_omwzmv5bo"},
{58,"sis_id_9kkhtl4y4"},
{59,"opportunity_id_0uj8j8j5oc"},
{60,"ipad_lead_id_zxhtfy9d4"},
{61,"company_name_uv70emt0t"},
{62,"financial_waiver_tv9ed5o9u"},
{63,"resident_indian__3gnfnw215c"},
{64,"additional_field1_dtjvfx2s8"},
{65,"additional_field2_0olqycz5ky3"},
{66,"additional_field3_timh1eujqk"},
{67,"additional_field4_kizk5s5x6y"},
{68,"Vymo_Lead_ID"}
}; 


	/// <summary>
	/// One lead as it appears in the posted JSON. Json.NET matches JSON property names to these
	/// properties without regard to case by default, and a property absent from the JSON stays
	/// null. Channel is the only array; every other value arrives as a string.
	/// </summary>
	public class Field
	{
		public string IPAD_Lead_ID { get; set; }
		public string AgentName { get; set; }
		public string AgentID { get; set; }
		public string CallCenter_Allocation { get; set; }
		public string INTERACTION_ID { get; set; }
		public string Date_and_Time { get; set; }
		public string SIS_ID { get; set; }
		public string OPPORTUNITY_ID { get; set; }
		public string COMPANY_NAME { get; set; }
		public string Financial_Waiver { get; set; }
		public string Resident_Indian { get; set; }
		public string Rider1 { get; set; }
		public string Rider2 { get; set; }
		public string Rider3 { get; set; }
		public string Rider4 { get; set; }
		public string Rider5 { get; set; }
		public string Source_Inculcation { get; set; }
		public string utm_term { get; set; }
		public string utm_content { get; set; }
		public string utm_adgroup { get; set; }
		public string CAMCode { get; set; }
		public string sub_campaign { get; set; }
		public string MCID { get; set; }
		public string GAID { get; set; }
		public string Business_type_id { get; set; }
		public string[] Channel { get; set; }
		public string Flow { get; set; }
		public string Lead_Type { get; set; }
		public string Smoker_Flag { get; set; }
		public string Date_of_Birth { get; set; }
		public string Age { get; set; }
		public string Gender { get; set; }
		public string Income { get; set; }
		public string Beaur_API_Flag { get; set; }
		public string Annual_Income { get; set; }
		public string NRI_Customer_Flag { get; set; }
		public string PAN_Number { get; set; }
		public string Preferred_Language { get; set; }
		public string SELLANEX_Employee { get; set; }
		public string CURNT_STATE { get; set; }
		public string CURNT_CITY { get; set; }
		public string CURNT_DISTRICT_LANDMARK { get; set; }
		public string CURNT_ADDRESS3 { get; set; }
		public string CURNT_ADDRESS2 { get; set; }
		public string CURNT_ADDRESS { get; set; }
		public string Country { get; set; }
		public string Existing_Policy_holder { get; set; }
		public string Married_Status { get; set; }
		public string GC_PASA_FLAG { get; set; }
		public string CURNT_ZIP_CODE { get; set; }
		public string PLAN_CODE { get; set; }
		public string PRODUCT_NAME { get; set; }
		public string SUM_ASSURED { get; set; }
		public string POLICY_TERM { get; set; }
		public string PREMIUM_PAYMENT_TERM { get; set; }
		public string PREMIUM_MODE { get; set; }
		public string PREMIUM_BASE { get; set; }
		public string Premium { get; set; }
		public string utm_campaign { get; set; }
		public string GST { get; set; }
		public string utm_medium { get; set; }
		public string utm_source { get; set; }
		public string POLICY_NO { get; set; }
		public string PAYMENT_ID { get; set; }
		public string PAYMENT_TIMESTAMP { get; set; }
		public string PAYMENT_STATUS { get; set; }
		public string PAGE_NAME { get; set; }
		public string EVENT_NAME { get; set; }
		public string additional_field4 { get; set; }
		public string additional_field3 { get; set; }
		public string additional_field2 { get; set; }
		public string additional_field1 { get; set; }
		public string Remarks { get; set; }
		public string cid { get; set; }
		public string First_Name { get; set; }
		public string OTP_Verified { get; set; }
		public string Middle_Name { get; set; }
		public string Last_Name { get; set; }
		public string Mobile_Number { get; set; }
		public string Email { get; set; }
		public string Address_Location { get; set; }
	}

	/// <summary>
	/// Shape for a body whose leads sit in a list under a "fields" property.
	/// </summary>
	public class Root
	{
		public List<Field> fields { get; set; }
	}

	/// <summary>
	/// Status codes sent back: "201" for a wrong method or a missing header, "202" for a header
	/// mismatch, an empty body or any exception, "205" when ExecuteCommand returns zero or less,
	/// and "200" on success.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
        // A raw JSON POST carries no view-state form fields, so ASP.NET does not treat it as a
        // postback and this block runs.
        if (!IsPostBack)
        {
           
            if (Request.HttpMethod.ToUpper() != "POST")
            {

                SetResponse("201", "only POST method allowed");
                return;
            }
            // An empty header gets the same "201" as a missing one, while a present but different
            // value falls through to the "202" check below.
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
            // The whole body is read as text at once; it must be a JSON array such as
            // [{"First_Name":"A"}], because a single object fails to deserialize into a List and
            // is reported by the catch.
            using (StreamReader inputJsonStringReaderr = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                String data =inputJsonStringReaderr.ReadToEnd();
                if (data != "")
                {
                    try
                    {
                        // A body of "null" gives a null list, and the foreach below then throws,
                        // which the catch reports as "202".
                        var TT = JsonConvert.DeserializeObject<List<Field>>(data);
                        // The column order here is the contract for the select rows built below:
                        // logdate first, filled by GETDATE(), then each Field property in this
                        // exact order. The embedded line breaks and tabs are only whitespace
                        // inside the SQL.
                        string Query = "insert into dordevo_VYMO_api_data(logdate,IPAD_Lead_ID,AgentName,AgentID,CallCenter_Allocation,INTERACTION_ID\r\n\t\t\t\t\t\t\t\t\t\t,Date_and_Time,SIS_ID,OPPORTUNITY_ID,COMPANY_NAME,Financial_Waiver,Resident_Indian,Rider1,Rider2,Rider3,Rider4,Rider5\r\n\t\t\t\t\t\t\t\t\t\t,Source_Inculcation,utm_term,utm_content,utm_adgroup,CAMCode,sub_campaign,MCID,GAID,Business_type_id,Channel,Flow\r\n\t\t\t\t\t\t\t\t\t\t,Lead_Type,Smoker_Flag,Date_of_Birth,Age,Gender,Income,Beaur_API_Flag,Annual_Income,NRI_Customer_Flag,PAN_Number,Preferred_Language\r\n\t\t\t\t\t\t\t\t\t\t,SELLANEX_Employee,CURNT_STATE,CURNT_CITY,CURNT_DISTRICT_LANDMARK,CURNT_ADDRESS3,CURNT_ADDRESS2,CURNT_ADDRESS,Country,Existing_Policy_holder\r\n\t\t\t\t\t\t\t\t\t\t,Married_Status,GC_PASA_FLAG,CURNT_ZIP_CODE,PLAN_CODE,PRODUCT_NAME,SUM_ASSURED,POLICY_TERM,PREMIUM_PAYMENT_TERM,PREMIUM_MODE,PREMIUM_BASE\r\n\t\t\t\t\t\t\t\t\t\t,Premium,utm_campaign,GST,utm_medium,utm_source,POLICY_NO,PAYMENT_ID,PAYMENT_TIMESTAMP,PAYMENT_STATUS,PAGE_NAME,EVENT_NAME\r\n\t\t\t\t\t\t\t\t\t\t,additional_field4,additional_field3,additional_field2,additional_field1,Remarks,cid,First_Name,OTP_Verified,Middle_Name,Last_Name\r\n\t\t\t\t\t\t\t\t\t\t,Mobile_Number,Email,Address_Location)";

                        bool firstRow = true;
                        foreach (var l in TT)
                        {
                            // Each lead adds one "select" row, and "union all" joins them so that
                            // every row goes in through a single insert statement. The values must
                            // stay in the same order as the column list above, so a new column
                            // needs a value at the matching position. Doubling single quotes keeps
                            // a value such as O'Brien inside its SQL literal. A field that is null
                            // or missing in the JSON is stored as an empty string. string.Join
                            // turns Channel ["a","b"] into "a,b", and a missing Channel into "".
                            Query += (firstRow ? "" : " union all") + " select GETDATE(),'" + (l.IPAD_Lead_ID ?? "").Replace("'", "''") + "','" + (l.AgentName ?? "").Replace("'", "''") + "','" + (l.AgentID ?? "").Replace("'", "''") + "','" + (l.CallCenter_Allocation ?? "").Replace("'", "''") + "','" + (l.INTERACTION_ID ?? "").Replace("'", "''") + "','" + (l.Date_and_Time ?? "").Replace("'", "''") + "','" + (l.SIS_ID ?? "").Replace("'", "''") + "','" + (l.OPPORTUNITY_ID ?? "").Replace("'", "''") + "','" + (l.COMPANY_NAME ?? "").Replace("'", "''") + "','" + (l.Financial_Waiver ?? "").Replace("'", "''") + "','" + (l.Resident_Indian ?? "").Replace("'", "''") + "','" + (l.Rider1 ?? "").Replace("'", "''") + "','" + (l.Rider2 ?? "").Replace("'", "''") + "','" + (l.Rider3 ?? "").Replace("'", "''") + "','" + (l.Rider4 ?? "").Replace("'", "''") + "','" + (l.Rider5 ?? "").Replace("'", "''") + "','" + (l.Source_Inculcation ?? "").Replace("'", "''") + "','" + (l.utm_term ?? "").Replace("'", "''") + "','" + (l.utm_content ?? "").Replace("'", "''") + "','" + (l.utm_adgroup ?? "").Replace("'", "''") + "','" + (l.CAMCode ?? "").Replace("'", "''") + "','" + (l.sub_campaign ?? "").Replace("'", "''") + "','" + (l.MCID ?? "").Replace("'", "''") + "','" + (l.GAID ?? "").Replace("'", "''") + "','" + (l.Business_type_id ?? "").Replace("'", "''") + "','"+string.Join(",",l.Channel ?? new string[0]).Replace("'", "''")+"','" + (l.Flow ?? "").Replace("'", "''") + "','" + (l.Lead_Type ?? "").Replace("'", "''") + "','" + (l.Smoker_Flag ?? "").Replace("'", "''") + "','" + (l.Date_of_Birth ?? "").Replace("'", "''") + "','" + (l.Age ?? "").Replace("'", "''") + "','" + (l.Gender ?? "").Replace("'", "''") + "','" + (l.Income ?? "").Replace("'", "''") + "','" + (l.Beaur_API_Flag ?? "").Replace("'", "''") + "','" + (l.Annual_Income ?? "").Replace("'", "''") + "','" + (l.NRI_Customer_Flag ?? "").Replace("'", "''") + "','" + (l.PAN_Number ?? "").Replace("'", "''") + "','" + (l.Preferred_Language ?? "").Replace("'", "''") + "','" + (l.SELLANEX_Employee ?? "").Replace("'", "''") + "','" + (l.CURNT_STATE ?? "").Replace("'", "''") + "','" + (l.CURNT_CITY ?? "").Replace("'", "''") + "','" + (l.CURNT_DISTRICT_LANDMARK ?? "").Replace("'", "''") + "','" + (l.CURNT_ADDRESS3 ?? "").Replace("'", "''") + "','" + (l.CURNT_ADDRESS2 ?? "").Replace("'", "''") + "','" + (l.CURNT_ADDRESS ?? "").Replace("'", "''") + "','" + (l.Country ?? "").Replace("'", "''") + "','" + (l.Existing_Policy_holder ?? "").Replace("'", "''") + "','" + (l.Married_Status ?? "").Replace("'", "''") + "','" + (l.GC_PASA_FLAG ?? "").Replace("'", "''") + "','" + (l.CURNT_ZIP_CODE ?? "").Replace("'", "''") + "','" + (l.PLAN_CODE ?? "").Replace("'", "''") + "','" + (l.PRODUCT_NAME ?? "").Replace("'", "''") + "','" + (l.SUM_ASSURED ?? "").Replace("'", "''") + "','" + (l.POLICY_TERM ?? "").Replace("'", "''") + "','" + (l.PREMIUM_PAYMENT_TERM ?? "").Replace("'", "''") + "','" + (l.PREMIUM_MODE ?? "").Replace("'", "''") + "','" + (l.PREMIUM_BASE ?? "").Replace("'", "''") + "','" + (l.Premium ?? "").Replace("'", "''") + "','" + (l.utm_campaign ?? "").Replace("'", "''") + "','" + (l.GST ?? "").Replace("'", "''") + "','" + (l.utm_medium ?? "").Replace("'", "''") + "','" + (l.utm_source ?? "").Replace("'", "''") + "','" + (l.POLICY_NO ?? "").Replace("'", "''") + "','" + (l.PAYMENT_ID ?? "").Replace("'", "''") + "','" + (l.PAYMENT_TIMESTAMP ?? "").Replace("'", "''") + "','" + (l.PAYMENT_STATUS ?? "").Replace("'", "''") + "','" + (l.PAGE_NAME ?? "").Replace("'", "''") + "','" + (l.EVENT_NAME ?? "").Replace("'", "''") + "','" + (l.additional_field4 ?? "").Replace("'", "''") + "','" + (l.additional_field3 ?? "").Replace("'", "''") + "','" + (l.additional_field2 ?? "").Replace("'", "''") + "','" + (l.additional_field1 ?? "").Replace("'", "''") + "','" + (l.Remarks ?? "").Replace("'", "''") + "','" + (l.cid ?? "").Replace("'", "''") + "','" + (l.First_Name ?? "").Replace("'", "''") + "','" + (l.OTP_Verified ?? "").Replace("'", "''") + "','" + (l.Middle_Name ?? "").Replace("'", "''") + "','" + (l.Last_Name ?? "").Replace("'", "''") + "','" + (l.Mobile_Number ?? "").Replace("'", "''") + "','" + (l.Email ?? "").Replace("'", "''") + "','" + (l.Address_Location ?? "").Replace("'", "''") + "'";
                            firstRow = false;
                        }
                        // The single statement inserts every lead in one call, and any positive
                        // return is reported as success.
                        int i = FunctionClassObj.ExecuteCommand(Query);

                        if (i > 0)
                        {
                            SetResponse("200", "success");
                        }
                        else
                        {
                            SetResponse("205", "falied");

                        }


                    }
                    catch (Exception ex)
                    {
                        // The exception message is appended to the reply, so the caller sees the
                        // failure text from deserialization or from ExecuteCommand.
                        SetResponse("202", "There is some error please contact admin :" + ex.Message);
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
	/// Clears anything already buffered in the response and writes JSON such as
	/// {"response":"success","status":"200"}; the first argument is the status code and the second
	/// the message.
	/// </summary>
	public static void SetResponse(string respo, string strresponse)
	{
		dynamic dynObj = new{response = strresponse, status = respo};
		string JSONString = JsonConvert.SerializeObject(dynObj, Formatting.None);
		HttpContext.Current.Response.Clear();
		HttpContext.Current.Response.ContentType = "application/json";
		HttpContext.Current.Response.Write(JSONString);

	}

	/// <summary>
	/// Writes the list under "response" with no status, for example {"response":["a","b"]}.
	/// </summary>
	public static void SetResponse(List<string> lst)
	{
		dynamic dynObj = new{response = lst};
		string JSONString = JsonConvert.SerializeObject(dynObj, Formatting.None);
		HttpContext.Current.Response.Clear();
		HttpContext.Current.Response.ContentType = "application/json";
		HttpContext.Current.Response.Write(JSONString);

	}
	/// <summary>
	/// Same as the two-argument overload but without a status field.
	/// </summary>
	public static void SetResponse(string lst)
	{
		dynamic dynObj = new{response = lst};
		string JSONString = JsonConvert.SerializeObject(dynObj, Formatting.None);
		HttpContext.Current.Response.Clear();
		HttpContext.Current.Response.ContentType = "application/json";
		HttpContext.Current.Response.Write(JSONString);
	}



    /// <summary>
    /// Returns the key of the first entry whose value equals colName exactly, with case counting.
    /// When nothing matches, FirstOrDefault yields a default KeyValuePair, so the result is 0
    /// rather than -1.
    /// </summary>
    public int GetColIndex(string colName)
    {
        try
        {
            return FieldsName.FirstOrDefault(x => x.Value == colName).Key;
        }
        catch (Exception)
        {
            return -1;
        }
    }

	/// <summary>
	/// Rijndael with a 128-bit block is AES. Encrypt and Decrypt share the one key and IV set in
	/// the constructor, so text encrypted here decrypts with any instance built from the same
	/// password.
	/// </summary>
	public class ClsCrypto
	{
		System.Security.Cryptography.RijndaelManaged myRijndael = new System.Security.Cryptography.RijndaelManaged();
		int iterations;
		byte[] salt;

		public ClsCrypto(string strPassword)
		{
			// Mode, padding and IV are set before the key. The key assigned last is 16 bytes long,
			// and assigning Key resets KeySize to match, so the cipher runs with a 128-bit key
			// despite the 256 set here.
			myRijndael.BlockSize = 128;
			myRijndael.KeySize = 256;
			myRijndael.IV = HexStringToByteArray("a715fed0af06cce82dcc1e69fc832cfe");
			myRijndael.Padding = PaddingMode.PKCS7;
			myRijndael.Mode = CipherMode.CBC;
			// iterations and salt must be set before GenerateKey is called on the next lines,
			// because the derivation reads both fields.
			iterations = 1000;
			salt = HexStringToByteArray("fa9b8ba73fe30d8dfcf4c59532148522");
			myRijndael.Key = GenerateKey(strPassword);
		}

		/// <summary>
		/// The result is Base64 of the CBC output with PKCS7 padding, so it is always a whole
		/// number of 16-byte blocks. For example, 5 bytes of text give one block, and 16 bytes give
		/// two.
		/// </summary>
		public string Encrypt(string strPlainText)
		{
			byte[] Buffer = new UTF8Encoding().GetBytes(strPlainText);
			ICryptoTransform ictEncryptor = myRijndael.CreateEncryptor();
			byte[] arrEncryptedData = ictEncryptor.TransformFinalBlock(Buffer, 0, Buffer.Length);
			return Convert.ToBase64String(arrEncryptedData);
		}

		/// <summary>
		/// A string that is not valid Base64 throws FormatException. Data encrypted under another
		/// key or IV can throw CryptographicException when the padding is removed.
		/// </summary>
		public string Decrypt(string encryptedText)
		{
			byte[] cipher = Convert.FromBase64String(encryptedText);
			ICryptoTransform ictEncryptor = myRijndael.CreateDecryptor(myRijndael.Key, myRijndael.IV);
			byte[] arrDectyptedData = ictEncryptor.TransformFinalBlock(cipher, 0, cipher.Length);
			return Encoding.UTF8.GetString(arrDectyptedData);
		}

		/// <summary>
		/// Turns each pair of hex characters into one byte; for example "0aff" gives {0x0A, 0xFF}.
		/// With an odd length, the last Substring(i, 2) runs past the end and throws.
		/// </summary>
		public static byte[] HexStringToByteArray(string strHex)
		{
			dynamic bytes = new byte[strHex.Length / 2];
			for (int i = 0; i <= strHex.Length - 1; i += 2)
				bytes[i / 2] = Convert.ToByte(Convert.ToInt32(strHex.Substring(i, 2), 16));
			return bytes;
		}

		/// <summary>
		/// PBKDF2 through Rfc2898DeriveBytes, whose default hash is HMAC-SHA1, over the password
		/// with the fixed salt and 1000 rounds. The same password always yields the same 16-byte
		/// key.
		/// </summary>
		byte[] GenerateKey(string strPassword)
		{
			var DeriveBytes = new Rfc2898DeriveBytes(strPassword, salt, iterations);
			return DeriveBytes.GetBytes(16);
		}
	}
}
