// The members that INSERTRECORD (131_part/src/api_page.InsertRecord.aspx.cs) reads and this API_PAGE lacks:
// the request body as text (which API_PAGE1, 131's version built on this class, sets from the body it has read),
// IsPhoneNo, and the five-column API_LOG.
using System.Configuration;
using System.Data.SqlClient;
using System.IO;

public partial class API_PAGE
{
    string requestBody;
    protected string content
    {
        get { return requestBody ?? (requestBody = new StreamReader(Request.InputStream).ReadToEnd()); }
        set { requestBody = value; }
    }

    public bool IsPhoneNo(string Value)
    {
        return FunctionClassObj.IsPhoneNo(Value);
    }

    public void API_LOG(string URL, string Request, string Response, string IPaddress, string HitFrom)
    {
        if (string.IsNullOrEmpty(URL)) return;
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
        using (SqlCommand cmd = new SqlCommand("INSERT INTO API_LOG VALUES (@url, @req, GETDATE(), @resp, @ip, @from)", con))
        {
            cmd.Parameters.AddWithValue("@url", URL);
            cmd.Parameters.AddWithValue("@req", Request ?? "");
            cmd.Parameters.AddWithValue("@resp", Response ?? "");
            cmd.Parameters.AddWithValue("@ip", IPaddress ?? "");
            cmd.Parameters.AddWithValue("@from", HitFrom ?? "");
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }
}
