/*
 * Checks a transaction's status by sending a signed form POST and printing the JSON reply into the
 * page. GetTxnStatus builds a SHA-512 signature from the key, the command name, the transaction ID
 * and the salt, and GetStringFromHash turns it into lowercase hex. It posts the form to the URL in
 * the PayUVerifyUrl app setting and parses the reply. It then writes the status, bank_ref_num and
 * raw JSON to the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Net;
using System.Data;
using Newtonsoft.Json.Linq;


public partial class payutreansactionvalidate : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every page load, including postbacks, always with these fixed arguments.
        GetTxnStatus("YOUR_PAYU_SALT", "YOUR_PAYU_KEY", "d2c25df1c80142ea8b98512e4c18a4fb");
    }

    /// <summary>
    /// To validate whether transaction is successful
    /// </summary>
    /// <param name="Salt">Application Key's Salt</param>
    /// <param name="Key">Application Key</param>
    /// <param name="TrxID">Transaction ID generated</param>
    private void GetTxnStatus(string Salt, string Key, string TrxID)
    {
        try
        {
            byte[] hashVal;
            using (SHA512 shaM = new SHA512Managed())
            {
                // The signed text joins key, command, transaction ID and salt with pipes in that
                // order, so changing the order or separator gives a different digest.
                hashVal = shaM.ComputeHash(Encoding.UTF8.GetBytes(Key + "|verify_payment|" + TrxID + "|" + Salt));
            }
            string postData = "key=" + Key + "&command=verify_payment&hash=" + GetStringFromHash(hashVal) + "&var1=" + TrxID;
            System.Net.WebRequest req = System.Net.WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["PayUVerifyUrl"]);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // Timeout is in milliseconds: 180000 ms is three minutes.
            req.Timeout = 180000;
            StreamWriter myWriter = new System.IO.StreamWriter(req.GetRequestStream());
            myWriter.Write(postData);
            // Closing the writer flushes the form body into the request stream before any response
            // is requested.
            myWriter.Close();

            StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream());

            var resp = req.GetResponse();
            var stream = resp.GetResponseStream();
            var sEncode = Encoding.GetEncoding("utf-8");
            var readStream = new StreamReader(stream, sEncode);

            string JSONResponse = readStream.ReadToEnd();
            resp.Close();

            JObject ob = JObject.Parse(JSONResponse);

            // The path nests the transaction ID under transaction_details; if it is absent,
            // SelectToken returns null and the cast yields a null string.
            var strStatus = (string)ob.SelectToken("transaction_details." + TrxID + ".status");
            var strTransactionNO = (string)ob.SelectToken("transaction_details." + TrxID + ".bank_ref_num");

            Response.Write(strStatus);
            Response.Write("bank_ref_num : " + strTransactionNO);
            Response.Write("<br>" + JSONResponse);
        }
        catch (Exception ex)
        {
            // Any failure, from the request through JSON parsing, is written into the page as text
            // instead of propagating.
            Response.Write("Error:" + ex.Message);
        }
    }
    /// <summary>
    /// Convert hash of bytes to string
    /// </summary>
    /// <param name="hash">Byte Array Hash</param>
    /// <returns>String of Hash with lower case</returns>
    private string GetStringFromHash(byte[] hash)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so 0x0A gives "0a" and a 64-byte SHA-512
            // digest gives 128 characters.
            builder.Append(hash[i].ToString("X2").ToLower());
        }
        return builder.ToString();
    }
}
