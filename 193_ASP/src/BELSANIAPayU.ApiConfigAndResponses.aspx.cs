/*
 * Reads PayU endpoint addresses from the application settings into per-page fields and defines two
 * classes shaped like a JSON reply: a status envelope wrapping a payment result.
 */
using System.Web;
using System.Web.UI;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Web.SessionState;

public partial class BELSANIA_BELSANIAPayU : MyDataPage, IRequiresSessionState
{
    #region "Declarations/Classes"

    string tokenAPI = System.Configuration.ConfigurationManager.AppSettings["PayUTokenAPI"];
    string API = System.Configuration.ConfigurationManager.AppSettings["PayUInvoiceAPI"];
    /// <summary>
    /// Uses the same setting key as API with a slash appended; if the key is missing, the value is
    /// just "/", because null concatenated with a string gives that string.
    /// </summary>
    string APIPAymentStatus = System.Configuration.ConfigurationManager.AppSettings["PayUInvoiceAPI"] + "/";
    public class RootObject
    {
        public int status { get; set; }
        public string message { get; set; }
        public Result result { get; set; }
        /// <summary>
        /// Typed as object, so any JSON value shape fits here.
        /// </summary>
        public object errorCode { get; set; }
        public object responseCode { get; set; }
    }
    /// <summary>
    /// Carries the payment details nested under RootObject.result.
    /// </summary>
    public class Result
    {
        public string amount { get; set; }
        public string customerName { get; set; }
        public string transactionId { get; set; }
        public string paymentURL { get; set; }
        public string paymentId { get; set; }
        public string customerEmail { get; set; }
        public bool emailSent { get; set; }
    }
    #endregion
}
