using Xunit;

// ZensaVik/Documentation.aspx: a customer's documents, added from the form and listed by kind.
public class Part097Tests
{
    [Fact]
    public void SavesADocumentOnceAndListsIt()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM VW_Document_Master WHERE Document_Type = 'Birth Record')
            BEGIN
            INSERT INTO VW_Registration_Master (Registration_Type, Color) VALUES ('Citizenship', 'FFFFFF')
            INSERT INTO VW_Register_Master (Register_Type) VALUES ('Civil')
            INSERT INTO VW_Individual_Master (Individual_Type) VALUES ('Father')
            INSERT INTO VW_Document_Master (Document_Type) VALUES ('Birth Record')
            END");
        Site.Query("DELETE FROM VW_Documentation WHERE Master_Id = 97");
        string Id(string table, string type) => Site.Scalar($"SELECT {table}_Id FROM VW_{table}_Master WHERE {table}_Type = '{type}'").ToString();
        var form = new Dictionary<string, string>
        {
            ["Registration_Id"] = Id("Registration", "Citizenship"), ["Register_Id"] = Id("Register", "Civil"),
            ["Document_Id"] = Id("Document", "Birth Record"), ["Individual_Id"] = Id("Individual", "Father"),
            ["Name"] = "Rosa", ["Place"] = "Goa", ["Date"] = "25/12/2025", ["Document_Available"] = "Yes", ["Document_in_Office"] = "No",
            ["Document_Att"] = "To be billed", ["Doc_Reached"] = "No", ["Document_Submitted"] = "No", ["btnUpdate"] = "Update"
        };
        var site = new Site();
        site.Get("ZensaVik/Documentation.aspx?Master_Id=97");
        Assert.Contains(">Birth Record</option>", site.Html);
        site.PostBack(form);
        Assert.Contains("Record saved Sucessfully", site.Html);
        Assert.Contains("<td>Rosa</td>", site.Html);
        var row = Site.Query("SELECT Name, Place, Date FROM VW_Documentation WHERE Master_Id = 97").Rows[0];
        Assert.Equal("Goa", row["Place"]);
        Assert.Equal(new DateTime(2025, 12, 25), row["Date"]);

        site.PostBack(form);
        Assert.Contains("Record Already Exist", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM VW_Documentation WHERE Master_Id = 97")));
    }
}
