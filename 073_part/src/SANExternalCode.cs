using System;
using System.Configuration;
using System.Data.SqlClient;

namespace SANExternalCode
{
    /// <summary>
    /// The custom SMS sender that a gateway string "##custom##;processid=N" hands a message to: it sends through
    /// process N's own SMS gateway (Process.Authentication_String), as the process's SMS pages do.
    /// </summary>
    public class SANExternalCode
    {
        public string SendSMS(string phoneNo, string message, string processId)
        {
            FunciotnClass functionClassObj = new FunciotnClass();
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT Authentication_String FROM Process WHERE Pid = @Pid", con))
            {
                cmd.Parameters.AddWithValue("@Pid", functionClassObj.StringToInt(processId));
                con.Open();
                return functionClassObj.SendSMS(Convert.ToString(cmd.ExecuteScalar()), phoneNo, message);
            }
        }
    }
}
