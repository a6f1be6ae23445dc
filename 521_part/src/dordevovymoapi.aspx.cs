/*
 * Accepts a JSON POST whose one used property holds a Base64 AES ciphertext, decrypts it, logs the
 * plaintext, and stores the recognised fields as a single database row. Page_Load checks the HTTP
 * method and the Authorization header, then deserializes the outer Root and decrypts its
 * __enc__data with CryptLib. It then deserializes the inner Fdata list of code/value pairs. Each
 * code found among the FieldsName values becomes a column, and its value a quoted literal, in one
 * INSERT run through FunctionClassObj. Every outcome is reported through SetResponse as a small
 * JSON object.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.Profile;
using System.Web.Caching;
using System.Web.SessionState;

public class dordevovymoapi : System.Web.UI.Page {
    /// <summary>
    /// A new page instance, and so a new CryptLib, is created for each request, and Page_Load makes
    /// exactly one decrypt call on it.
    /// </summary>
    CryptLib SANAESEncryptionClassObj = new CryptLib();
    /// <summary>
    /// Only the first 16 UTF-8 bytes of this string reach the cipher; see encryptDecrypt.
    /// </summary>
    String iv = "<ENCRYPTION_IV>";
    /// <summary>
    /// Only the first 32 UTF-8 bytes of this string reach the cipher.
    /// </summary>
    String key = "<ENCRYPTION_KEY>";
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Compared to the raw Authorization header with ordinal, case-sensitive string equality; no
    /// scheme prefix is stripped.
    /// </summary>
    public string AuthKey = "<AUTH_TOKEN>";

   


    protected void Page_Load(Object sender, EventArgs e) {
        // A raw JSON POST carries no WebForms postback fields, so IsPostBack is false and the body
        // is processed.
        if (!IsPostBack) {
            try {
                // SetResponse only writes to the response and does not end it, so each early exit
                // needs its own return.
                if (Request.HttpMethod.ToUpper() != "POST") {
                    SetResponse("201", "only POST method allowed");
                    return;
                }

                // A missing or empty header answers 201, while a wrong value answers 202, so
                // callers can tell the two apart.
                if (Request.Headers["Authorization"] == null || Request.Headers["Authorization"] == "") {
                    SetResponse("201", "Authorization header required");
                    return;
                }

                if (Request.Headers["Authorization"] != AuthKey) {
                    SetResponse("202", "Authorization header not match");
                    return;
                }

                using (StreamReader r = new StreamReader(System.Web.HttpContext.Current.Request.InputStream)) {
                    string json = r.ReadToEnd();

                    // An empty body deserializes to null, and a bad Base64 string or a wrong key
                    // makes decrypt throw; all of these fall to the outer catch and answer 500.
                    Root itm = JsonConvert.DeserializeObject<Root>(json);
                    json = SANAESEncryptionClassObj.decrypt(itm.__enc__data, key, iv);

                    // The decrypted text is logged before it is parsed, so payloads that later
                    // fail to parse are still recorded; single quotes are doubled to keep the SQL
                    // literal intact.
                    if (json != "") {
                        FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_LOG(API_name,LogDate,jsonData)Values('DordeVoVYMO',GETDATE(),'VYMO:" + json.Replace("'", "''") + "')");
                        try {
                            Fdata fdats = JsonConvert.DeserializeObject<Fdata>(json);

                            // Columns and values are appended in the same loop step, so the nth
                            // column always lines up with the nth value; e.g. fields phone=98 and
                            // an unknown code x give "insert into
                            // dordevo_VYMO_api_data(logdate,phone) VALUES(GETDATE(),'98')".
                            string ins = "insert into dordevo_VYMO_api_data(logdate";
                            string vals = "GETDATE()";
                            foreach (Field f in fdats.fields) {
                                try {
                                    // Codes missing from FieldsName, including a null code, get 0
                                    // and are skipped silently rather than treated as errors.
                                    if (GetColIndex(f.code) > 0) {
                                        ins += ("," + f.code.ToString());
                                        // A null value makes ToString throw, which lands in the
                                        // catch below; that catch logs the field code in the
                                        // LeadId column, and the loop then moves on to the next
                                        // field.
                                        vals += (",'" + f.value.ToString().Replace("'", "''") + "'");
                                    }
                                }
                                catch (Exception ex) {
                                    FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_ERROR_LOG(API_name,LogDate,LeadId,Error)VALUES('DordeVoVYMO',GETDATE(),'" + f.code.Replace("'", "''") + "','VYMO:" + ex.Message.Replace("'", "''") + "')");
                                    Evladex_dordevoVYMOapi.SetResponse("002-" + f.code);
                                }
                            }

                            // The values list still equals its seed only when no field matched, so
                            // no INSERT with just logdate is run.
                            if (vals != "GETDATE()") {
                                int j = FunctionClassObj.ExecuteCommand(ins + ") VALUES(" + vals + ")");
                                if (j > 0) {
                                    SetResponse("200", "success");
                                }
                                else {
                                    SetResponse("205", "falied");
                                }
                            }
                            else
                                SetResponse("206", "no field found");
                        }
                        catch (Exception ex) {
                            FunctionClassObj.ExecuteCommand("Insert INTO DORDEVO_API_ERROR_LOG(API_name,LogDate,LeadId,Error)VALUES('DordeVoVYMO',GETDATE(),'','VYMO:" + ex.Message.Replace("'", "''") + "')");
                            SetResponse("202", "There is some error please contact admin");
                        }
                    }
                    else
                        SetResponse("202", "No data post");
                }
            }
            catch (Exception ex) {
                // The exception is not logged here, unlike the inner failures, so only the generic
                // 500 body reveals it.
                SetResponse("500", "there is some error");
            }
        }
    }

    /// <summary>
    /// Writes e.g. {"statusDescription":"success","statusCode":"200"}; the HTTP status itself is
    /// left at its default, so callers must read statusCode from the body.
    /// </summary>
    public static void SetResponse(string respo, string strresponse) {
        var itm = new {
            statusDescription = strresponse,
            statusCode = respo,
        };
        string ret = JsonConvert.SerializeObject(itm, Formatting.None);
        // Clearing discards any buffered output, so when several responses are written in one
        // request the last one is what is sent.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(ret);
    }

    /// <summary>
    /// Emits only statusDescription as a JSON array, with no statusCode.
    /// </summary>
    public static void SetResponse(List<string> lst) {
        var itm = new {
            statusDescription = lst,
        };
        string ret = JsonConvert.SerializeObject(itm, Formatting.None);
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(ret);
    }
    /// <summary>
    /// Emits only statusDescription, with no statusCode.
    /// </summary>
    public static void SetResponse(string lst) {
        var itm = new {
            statusDescription = lst,
        };
        string ret = JsonConvert.SerializeObject(itm, Formatting.None);
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ContentType = "application/json";
        System.Web.HttpContext.Current.Response.Write(ret);
    }



    /// <summary>
    /// FirstOrDefault yields a default KeyValuePair when nothing matches, whose Key is 0; since the
    /// keys here start at 1, a result of 0 means the name is unknown.
    /// </summary>
    public int GetColIndex(string colName) {
        try {
            return FieldsName.FirstOrDefault(x => x.Value == colName).Key;
        }
        catch (Exception) {
            return -1;
        }
    }

    /// <summary>
    /// Acts as the allow-list of column names for the INSERT; only the values are used as names,
    /// and a key only needs to be above zero to count as a match. Each value must equal a column of
    /// dordevo_VYMO_api_data.
    /// </summary>
    public Dictionary<int, String> FieldsName = new Dictionary<int, String> {
        {1,"module" },
        {2,"phone" },
        {3,"firstname_cptgpaxhts" },
        {4,"leadmiddlename_qzomnf5wqh" },
        {5,"leadlastname_4mlgd6i9zs" },
        {6,"email" },
        {7,"dob" },
        {8,"age_cj2wmr6iz8" },
        {9,"gender" },
        {10,"smoker_flag_dsslinveen" },
        {11,"annual_income" },
        {12,"pannumber_86v4i4zr5j" },
        {13,"beaur_api_flag_e6rq9x53y" },
        {14,"income_1sbnvdx74p" },
        {15,"nri_customer_flag_vh4iz4qua9" },
        {16,"source_inculcation_smfvtxt9" },
        {17,"curntaddress1_9n108hs34" },
        {18,"curntaddress2_j2j0s1uf13" },
        {19,"curntaddress3_ba5qih0ls" },
        {20,"curntdistrictla_ng5qlhm36l" },
        {21,"country_8fvejzsjz6" },
        {22,"curntcity_2j2fgt4h1c" },
        {23,"curntstate_6sn18kb1mj" },
        {24,"curntzipcode_4pnmr16ad" },
        {25,"location" },
        {26,"preferred_language_0ksy88i9ev" },
        {27,"sellanex_employee_orv05kmw3j" },
        {28,"existing_policy_holder_upf56j7r1" },
        {29,"married_status" },
        {30,"plan_code_j7w9egr8pr" },
        {31,"product_name_hqxz1bh02c" },
        {32,"emp_id" },
        {33,"name" },
        {34,"sum_assured_2hw2s5ni1" },
        {35,"policy_term_zn3b9vcbb" },
        {36,"premium_payment_term_whw6bmi49l" },
        {37,"premium_mode_s6aw4b4m1q" },
        {38,"premium_base_i8nkq7pxs9" },
        {39,"premium" },
        {40,"rider_1_dmrepwew" },
        {41,"rider2_sn8igc2ku8" },
        {42,"rider3_chgj0jwr4e" },
        {43,"rider_4_8px0vuymu" },
        {44,"rider5_m3wq7y3k7g" },
        {45,"policy_no_q4gg2wmxao" },
        {46,"payment_id_mthc68ctut" },
        {47,"payment_timestamp_xktlkh3tq" },
        {48,"payment_status_fq7xr898w" },
        {49,"page_name_kj7pagfiae" },
        {50,"servicetaxnotma_08dp6eiexc" },
        {51,"event_name_29un7g9ho8" },
        {52,"leadremarks_p1c9eo1c6f" },
        {53,"agent_name_l0b2moqijj" },
        {54,"agent_id_ze58tlach" },
        {55,"interaction_id_268tqf3hl8" },
        {56,"dateandtime_omwzmv5bo" },
        {57,"sis_id_9kkhtl4y4" },
        {58,"opportunity_id_0uj8j8j5oc" },
        {59,"ipad_lead_id_zxhtfy9d4" },
        {60,"company_name_uv70emt0t" },
        {61,"financial_waiver_tv9ed5o9u" },
        {62,"resident_indian__3gnfnw215c" },
        {63,"additional_field1_dtjvfx2s8" },
        {64,"additional_field2_0olqycz5ky3" },
        {65,"additional_field3_timh1eujqk" },
        {66,"additional_field4_kizk5s5x6y" },
        {67,"Vymo_Lead_ID" }
    };

    /// <summary>
    /// Shape of the decrypted payload: a list of code/value pairs.
    /// </summary>
    public class Fdata {
        public List<Field> fields { get; set; }
    }

    /// <summary>
    /// Outer request body; Page_Load reads only __enc__data.
    /// </summary>
    public class Root {
        public string module { get; set; }
        public string lead_type { get; set; }
        public string __enc__data { get; set; }
    }

    /// <summary>
    /// value is declared object, so JSON strings, numbers or booleans all deserialize, and ToString
    /// renders them as text.
    /// </summary>
    public class Field {
        public string code { get; set; }
        public object value { get; set; }
    }

    /// <summary>
    /// AES (Rijndael with a 128-bit block) in CBC mode with PKCS7 padding and a 256-bit key, with
    /// the key and IV taken from UTF-8 strings.
    /// </summary>
    public class CryptLib {
        private enum EncryptMode { ENCRYPT, DECRYPT };

        UTF8Encoding _enc;
        RijndaelManaged _rcipher;
        byte[] _key;
        byte[] _pwd;
        byte[] _ivBytes;
        byte[] _iv;

        public CryptLib() {
            _enc = new UTF8Encoding();
            _rcipher = new RijndaelManaged();
            _rcipher.Mode = CipherMode.CBC;
            _rcipher.Padding = PaddingMode.PKCS7;
            _rcipher.KeySize = 256;
            _rcipher.BlockSize = 128;
            // The buffers are sized once here: 32 key bytes, and 128/8 = 16 IV bytes.
            _key = new byte[32];
            _iv = new byte[_rcipher.BlockSize / 8];
            _ivBytes = new byte[16];
        }

        /// <summary>
        /// Encoding: input text goes UTF-8 to cipher to Base64; decoding reverses this, Base64 to
        /// cipher to UTF-8.
        /// </summary>
        private string encryptDecrypt(string _inputText, string _encryptionKey, EncryptMode _mode, string _initVector) {
            string _out = ""; // output string  
            _pwd = Encoding.UTF8.GetBytes(_encryptionKey);
            _ivBytes = System.Text.Encoding.UTF8.GetBytes(_initVector);
            // Longer keys and IVs are cut to the buffer size; shorter ones fill only the leading
            // bytes.
            int _len = _pwd.Length;
            if (_len > _key.Length) {
                _len = _key.Length;
            }
            int ivLenth = _ivBytes.Length;
            if (ivLenth > _iv.Length) {
                ivLenth = _iv.Length;
            }

            // E.g. a 20-byte key fills bytes 0 to 19, and bytes 20 to 31 keep their earlier
            // contents, which are zero on a fresh instance.
            Array.Copy(_pwd, _key, _len);
            Array.Copy(_ivBytes, _iv, ivLenth);
            _rcipher.Key = _key;
            _rcipher.IV = _iv;
            if (_mode.Equals(EncryptMode.ENCRYPT)) {
                //encrypt  
                byte[] inputBytes = _enc.GetBytes(_inputText);
                byte[] plainText = _rcipher.CreateEncryptor().TransformFinalBlock(inputBytes, 0, inputBytes.Length);
                _out = Convert.ToBase64String(plainText);
            }
            if (_mode.Equals(EncryptMode.DECRYPT)) {
                //decrypt  
                byte[] plainText = _rcipher.CreateDecryptor().TransformFinalBlock(Convert.FromBase64String(_inputText), 0, Convert.FromBase64String(_inputText).Length);
                _out = _enc.GetString(plainText);
            }
            // The cipher is disposed after each call, whether it encrypted or decrypted.
            _rcipher.Dispose();
            return _out;  // return encrypted/decrypted string  
        }

        /*
		** function: encrypt
		** arguments:
		**  [in] _plainText (string)
        **      Text to be encrypted
        **  [in] _key (string)
        **      Encryption Key
		**  [in] _initVector (string)
		**		Initialization vector for the Cipher
        ** return:
        **  encrypted text
        **/
        public string encrypt(string _plainText, string _key, string _initVector) {
            return encryptDecrypt(_plainText, _key, EncryptMode.ENCRYPT, _initVector);
        }

        /*
		** function: decrypt
		** arguments:
		**  [in] _encryptedText (string)
        **      Text to be decrypted
        **  [in] _key (string)
        **      Encryption Key
		**  [in] _initVector (string)
		**		Initialization vector for the Cipher
        ** return:
        **  decrypted text
        **/
        public string decrypt(string _encryptedText, string _key, string _initVector) {
            return encryptDecrypt(_encryptedText, _key, EncryptMode.DECRYPT, _initVector);
        }
    }

}
