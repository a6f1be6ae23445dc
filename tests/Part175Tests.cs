using System.Data.SqlClient;
using Xunit;

// Search.aspx: searches the Process_21_Master records by first name, last name, rank and unit.
public class Part175Tests
{
    [Fact]
    public void SearchShowsTheMatchingRecords()
    {
        // The page reads the fixed table Process_21_Master; made here with the columns it searches.
        Site.Table("Process_21_Master", "Master_Id INT IDENTITY(1,1), First_Name VARCHAR(50), Last_Name VARCHAR(50), Rank_M VARCHAR(50), Unit_M VARCHAR(50)");
        var last = "L" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Process_21_Master (First_Name, Last_Name, Rank_M, Unit_M) VALUES ('Arjun', @l, 'Major', 'Unit7')", new SqlParameter("@l", last));
        var site = new Site();
        site.Get("Search.aspx");
        site.PostBack(new() { ["TextBoxlstname"] = last, ["TextBoxrank"] = "Maj", ["Button1"] = "Search" });
        Assert.Contains("<td>" + last + "</td>", site.Html);
        site.PostBack(new() { ["TextBoxlstname"] = last, ["TextBoxrank"] = "Colonel", ["Button1"] = "Search" });
        Assert.Contains("No match of data found", site.Html);
    }

    [Fact]
    public void EmptySearchAsksForData()
    {
        var site = new Site();
        site.Get("Search.aspx");
        site.PostBack(new() { ["Button1"] = "Search" });
        Assert.Contains("Enter the data First", site.Html);
    }
}
