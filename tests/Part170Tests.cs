using Xunit;

// 170_part: Drabetix/ViewDealerDocuments1.aspx, the documents dealers attached to a record (ESCORT_COMPLAINT_LOG), by MasterId alone.
public class Part170Tests
{
    [Fact]
    public void ListsTheRecordsDealerDocumentsAndSaysWhenThereAreNone()
    {
        Site.Query("DELETE FROM ESCORT_COMPLAINT_LOG WHERE Master_Id = 17002; INSERT INTO ESCORT_COMPLAINT_LOG (Master_Id, Dealer_Doc_File) VALUES (17002, 'docs/bill170.pdf'), (17002, 'docs/photo170.jpg'), (17002, '')");
        var html = new Site().Get("Drabetix/ViewDealerDocuments1.aspx?MasterId=17002");
        Assert.Contains("<td>http://cms.dealerportal.example/docs/bill170.pdf</td>", html);
        Assert.Contains("<td>http://cms.dealerportal.example/docs/photo170.jpg</td>", html);
        Assert.Equal(3, html.Split("<tr>").Length - 1);
        Assert.StartsWith("No documents found !!", new Site().Get("Drabetix/ViewDealerDocuments1.aspx?MasterId=17003"));
    }
}
