using System.Data.SqlClient;
using Xunit;

// ZensaVik/VWAPI.aspx: marks a customer's documents paid (INR or EURO), checking its query first.
public class Part112Tests
{
    [Fact]
    public void PaymentUpdateMarksTheDocumentsPaid()
    {
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO VW_Documentation (Master_Id, Document_Att, Payment_Done, INR_Status) VALUES (7, 'To be billed', 0, 0); SELECT SCOPE_IDENTITY()"));
        var site = new Site();
        Assert.Contains("\"msg\":\"PDone possible values are(0,1)\"", site.Get("ZensaVik/VWAPI.aspx?RequestFor=PaymentUpdate&UID=" + id + "&PDone=2&PStatus=INR"));
        Assert.Contains("\"msg\":\"1 record updated\"", site.Get("ZensaVik/VWAPI.aspx?RequestFor=PaymentUpdate&UID=" + id + ",x&PDone=1&PStatus=INR"));
        var row = Site.Query("SELECT Payment_Done, INR_Status FROM VW_Documentation WHERE Unique_Id = @id", new SqlParameter("@id", id)).Rows[0];
        Assert.True((bool)row[0]);
        Assert.True((bool)row[1]);
    }
}
