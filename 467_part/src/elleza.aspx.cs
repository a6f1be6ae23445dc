/*
 * Runs only on the first GET. It builds a token from the channel name, the current time and six
 * random characters, then gets it encrypted by a configured web service. It also looks up the
 * campaign mapping row for the customer and campaign given in the query string. When a row exists,
 * it logs the token with agent, extension and campaign data, then encrypts the pincode and year of
 * birth through the same service. It then redirects to a partner URL filled with the three
 * encrypted values. GetEncDec makes every service call, GenerateRandum supplies the random suffix,
 * and ExecuteCommand runs the log insert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.IO;

public class Evladex_elleza : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// One static generator shared by every request to this page, read only by GenerateRandum.
    /// </summary>
    private static readonly RNGCryptoServiceProvider RandomSource = new RNGCryptoServiceProvider();
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// The placeholders hs_token, YOB and PINCODE are filled by case-sensitive string replacement,
    /// so the lowercase parameter names such as yearOfBirth and addressPincode stay as they are.
    /// </summary>
    string SBIURL = "https://cardpartner.example/creditcards/b2b/crosssell/validateuser/hs_token/Evladex&yearOfBirth=YOB&addressPincode=PINCODE";
    string TokenAPI = ConfigurationManager.AppSettings["EvladexTokenApi"];
    string channel = "Evladex";
    protected void Page_Load(object sender, EventArgs e)
    {
        string hs_token = "";
        try
        {
            if (!IsPostBack)
            {
                // Format is channel, a pipe, the 14-digit yyyyMMddHHmmss local time, a pipe, then
                // six distinct characters from A–Z and 0–9.
                string token = channel + "|" + DateTime.Now.ToString("yyyyMMddHHmmss") + "|" + GenerateRandum(6);
                // GetEncDec reports failure by returning text starting "Error GetEncDec:", which
                // the Contains check routes to the else branch so it is echoed to the caller.
                hs_token = GetEncDec(token, token, "encrypt");
                if (!(hs_token.Contains("Error")))
                {
                    // The table name and customer filter come from the Pd and md query values
                    // after the helper's EncryptString and StringToInt; only the first returned
                    // row is used later.
                    DataTable dtMapping = FunctionClassObj.GetData("SELECT Campaign_Id,SrNo FROM Campaign_" + FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(Request.QueryString["Pd"])) + "_Mapping WHERE Customer_Id=" + FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(Request.QueryString["md"])));
                    if (dtMapping.Rows.Count > 0)
                    {
                        // A successful reply is JSON whose data field holds the encrypted value,
                        // so hs_token is overwritten with that field.
                        dynamic HStoken = JsonConvert.DeserializeObject(hs_token);
                        hs_token = HStoken.data;
                        string extensionNo = FunctionClassObj.ExecuteScalarString("select Extention_No from Admin_Extention_Master where Agent_name='" + Request.QueryString["AN"].Replace("'", "''") + "'");
                        // The plain token, not the encrypted one, goes into the hs_token column.
                        // When no extension is found, the null concatenates as empty text, giving
                        // ''.
                        ExecuteCommand("INSERT INTO FENSANOR_TOKEN_LOG(Agent_Name,MasterID,PID,hs_token,token_time,CID,SrNO,EXtNo,ProcessType) VALUES ('" + Request.QueryString["AN"].Replace("'", "''") + "'," + FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(Request.QueryString["md"])) + ", " + FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(Request.QueryString["Pd"])) + ", '" + token.Replace("'", "''") + "',GETDATE()," + dtMapping.Rows[0]["Campaign_Id"].ToString() + "," + dtMapping.Rows[0]["SrNo"].ToString() + ",'" + (extensionNo == null ? null : extensionNo.Replace("'", "''")) + "','BT')");
                        Response.Write(Convert.ToString(HStoken.data));
                        // Unlike the token call, these two replies are not checked for "Error", so
                        // a failed call's non-JSON text makes deserialization throw into the catch
                        // below.
                        string Pincode = GetEncDec(token, Request.QueryString["PINCODE"], "encrypt");
                        dynamic PincodeEnc = JsonConvert.DeserializeObject(Pincode);

                        string YOB = GetEncDec(token, Request.QueryString["YOB"], "encrypt");
                        dynamic YOBEnc = JsonConvert.DeserializeObject(YOB);

                        string Pincode1 = PincodeEnc.data;
                        string YOB1 = YOBEnc.data;

                        Response.Redirect(SBIURL.Replace("hs_token", Uri.EscapeDataString(Convert.ToString(HStoken.data))).Replace("YOB", Uri.EscapeDataString(YOB1)).Replace("PINCODE", Uri.EscapeDataString(Pincode1)));
                    }
                    else
                    {
                        Response.Write("No record in campaign mapping");
                    }
                }
                else
                {
                    Response.Write(hs_token);
                }
            }
        }
        catch (Exception ex)
        {
            Response.Write("Msg:" + ex.Message);
        }
    }
    /// <summary>
    /// Posts {"data": Data} as JSON to TokenAPI plus "/" plus the operation name, and returns the
    /// raw response body. Any exception is turned into an error string instead of being thrown.
    /// </summary>
    private string GetEncDec(string token, string Data, string encdec)
    {
        string strResult = "";
        try
        {
            string url = TokenAPI + "/" + encdec;
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                var data = new { data = Data };
                streamWriter.Write(JsonConvert.SerializeObject(data));
            }

            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                strResult = streamReader.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            strResult = "Error GetEncDec:" + ex.Message;
        }
        return strResult;
    }
    /// <summary>
    /// Picks from 36 characters and rejects repeats, so every result has distinct characters; a
    /// length above 36 would loop forever.
    /// </summary>
    public string GenerateRandum(int length)
    {
        string NumChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        string Numbers = "1234567890";
        string characters = Numbers;
        characters = NumChars + Numbers;
        string Lead_Id = string.Empty;
        byte[] buffer = new byte[4];
        for (int i = 0; i < length; i++)
        {
            string character = string.Empty;
            do
            {
                RandomSource.GetBytes(buffer);
                // Reduces the random 32-bit value modulo 36 to get an index into the combined
                // letters-then-digits string.
                int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)characters.Length);
                character = characters.ToCharArray()[index].ToString();
            } while (Lead_Id.IndexOf(character) != -1);
            Lead_Id += character;
        }
        return Lead_Id;
    }
    /// <summary>
    /// Runs one non-query statement and returns the affected row count. On a deadlock it sleeps 1–5
    /// seconds and returns -1 without rerunning the statement.
    /// </summary>
    public int ExecuteCommand(string InLineQuery)
    {
        string ConnStr = ConfigurationManager.ConnectionStrings["SBIAPICON"].ToString();
        int iResult = -1;
        var _rand = new Random();
        try
        {
            using (SqlConnection objCon = new SqlConnection(ConnStr))
            {
                using (SqlCommand cmd = new SqlCommand("", objCon))
                {
                    using (SqlDataAdapter objAdap = new SqlDataAdapter(cmd))
                    {
                        cmd.CommandText = InLineQuery;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandTimeout = 300;
                        objAdap.SelectCommand = cmd;
                        objCon.Open();
                        int iVal = Convert.ToInt32(cmd.ExecuteNonQuery());
                        iResult = iVal;
                    }
                }
            }
        }
        catch (SqlException Sqlexception)
        {
            // SQL Server error 1205 means this session was chosen as the deadlock victim.
            if (Sqlexception.Number == 1205)
            {
                System.Threading.Thread.Sleep(_rand.Next(1000, 5000));
            }
            else
            {
                // Other errors are wrapped with a prefix that tells database errors apart from
                // general ones, and the original is kept as the inner exception.
                throw new Exception("Database Error: " + Sqlexception.Message, Sqlexception);
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Application Error: " + ex.Message, ex);
        }
        return iResult;
    }
}
