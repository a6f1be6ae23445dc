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

    [Fact]
    public void DocumentsToBeBilledComeWithTheClient()
    {
        Part011Tests.Process1Tables();
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Client_Name) VALUES ('9811122233', 'Veer'); SELECT SCOPE_IDENTITY()"));
        Site.Query(@"INSERT INTO VW_Registration_Master (Registration_Type) VALUES ('GST'); INSERT INTO VW_Register_Master (Register_Type) VALUES ('New');
            INSERT INTO VW_Document_Master (Document_Type) VALUES ('PAN'); INSERT INTO VW_Individual_Master (Individual_Type) VALUES ('Director')");
        Site.Query(@"INSERT INTO VW_Documentation (Master_Id, Registration_Id, Register_Id, Document_Id, Individual_Id, Document_Att) SELECT @m, MAX(Registration_Id),
            (SELECT MAX(Register_Id) FROM VW_Register_Master), (SELECT MAX(Document_Id) FROM VW_Document_Master), (SELECT MAX(Individual_Id) FROM VW_Individual_Master), 'To be billed'
            FROM VW_Registration_Master", new SqlParameter("@m", master));
        var json = new Site().Get("ZensaVik/VWAPI.aspx?RequestFor=Document&MID=" + master);
        Assert.Contains("\"Client_Name\":\"Veer\"", json);
        Assert.Contains("\"Document_Type\":\"PAN\"", json);
    }
}
