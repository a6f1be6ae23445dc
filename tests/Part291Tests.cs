using Xunit;

// 291_part: Drabetix/ViewDealerDocuments.aspx lists the documents stored for a record in the named table.
public class Part291Tests
{
    [Fact]
    public void ListsTheRecordsDocuments()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Dealer_Docs_291')"
            + " CREATE TABLE Dealer_Docs_291 (Master_Id int, File_Path varchar(200), Attachment_type varchar(50));"
            + " DELETE FROM Dealer_Docs_291; INSERT INTO Dealer_Docs_291 VALUES (7, 'docs/pan7.pdf', 'PAN Card')");
        var html = new Site().Get("Drabetix/ViewDealerDocuments.aspx?MasterId=7&TableName=Dealer_Docs_291");
        Assert.Contains("<td>http://documents.example/docs/pan7.pdf</td><td>PAN Card</td>", html);
        Assert.Contains("No documents found !!", new Site().Get("Drabetix/ViewDealerDocuments.aspx?MasterId=8&TableName=Dealer_Docs_291"));
    }
}
