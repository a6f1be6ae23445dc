using Xunit;

// ZensaVik/DocumentationSec.aspx: a customer's second set of documents, added from the form, listed, refused twice.
public class Part426Tests
{
    [Fact]
    public void SavesADocumentOnceAndListsIt()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM VW_Document_Master WHERE Document_Type = 'Marriage Record')
            BEGIN
            INSERT INTO VW_Registration_Master (Registration_Type, Color) VALUES ('Nationality', 'EEEEEE')
            INSERT INTO VW_Register_Master (Register_Type) VALUES ('Parish')
            INSERT INTO VW_Individual_Master (Individual_Type) VALUES ('Mother')
            INSERT INTO VW_Document_Master (Document_Type) VALUES ('Marriage Record')
            END");
        var master = new Random().Next(100000, 999999);
        string Id(string table, string type) => Site.Scalar($"SELECT MIN({table}_Id) FROM VW_{table}_Master WHERE {table}_Type = '{type}'").ToString();
        var form = new Dictionary<string, string>
        {
            ["Registration_Id"] = Id("Registration", "Nationality"), ["Register_Id"] = Id("Register", "Parish"),
            ["Document_Id"] = Id("Document", "Marriage Record"), ["Individual_Id"] = Id("Individual", "Mother"),
            ["Name"] = "Ines", ["Place"] = "Porto", ["Date"] = "24/11/2025", ["Document_Available"] = "Yes", ["Document_in_Office"] = "No",
            ["Document_Att"] = "Billed", ["Doc_Reached"] = "No", ["Document_Submitted"] = "No", ["P_start"] = "01/12/2025", ["btnUpdate"] = "Update"
        };
        var site = new Site();
        site.Get("ZensaVik/DocumentationSec.aspx?Master_Id=" + master);
        Assert.Contains(">Marriage Record</option>", site.Html);
        site.PostBack(form);
        Assert.Contains("Record saved Sucessfully", site.Html);
        Assert.Contains("<td>Ines</td>", site.Html);
        var row = Site.Query("SELECT Place, Date, P_Start FROM VW_DocumentationSec WHERE Master_Id = " + master).Rows[0];
        Assert.Equal("Porto", row["Place"]);
        Assert.Equal(new DateTime(2025, 11, 24), row["Date"]);
        Assert.Equal(new DateTime(2025, 12, 1), row["P_Start"]);

        site.PostBack(form);
        Assert.Contains("Record Already Exist", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM VW_DocumentationSec WHERE Master_Id = " + master)));
    }

    [Fact]
    public void AskForTheMasterIdWhenThePageHasNone()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM VW_Document_Master WHERE Document_Type = 'Marriage Record')
            BEGIN
            INSERT INTO VW_Registration_Master (Registration_Type, Color) VALUES ('Nationality', 'EEEEEE')
            INSERT INTO VW_Register_Master (Register_Type) VALUES ('Parish')
            INSERT INTO VW_Individual_Master (Individual_Type) VALUES ('Mother')
            INSERT INTO VW_Document_Master (Document_Type) VALUES ('Marriage Record')
            END");
        string Id(string table, string type) => Site.Scalar($"SELECT MIN({table}_Id) FROM VW_{table}_Master WHERE {table}_Type = '{type}'").ToString();
        var site = new Site();
        site.Get("ZensaVik/DocumentationSec.aspx");
        site.PostBack(new()
        {
            ["Registration_Id"] = Id("Registration", "Nationality"), ["Register_Id"] = Id("Register", "Parish"),
            ["Document_Id"] = Id("Document", "Marriage Record"), ["Individual_Id"] = Id("Individual", "Mother"),
            ["Name"] = "Ines", ["Place"] = "Porto", ["btnUpdate"] = "Update"
        });
        Assert.Contains("Master Id Required !!", site.Html);
    }
}
