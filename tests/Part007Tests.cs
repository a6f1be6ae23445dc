using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 007_part: EscortLog1.aspx, the dealer's enquiry log (another customer's EscortLog): the mechanic picked by MId, the
// volunteer cascade (district, volunteer type, volunteer), and the dealer cascade (state, district, tehsil, dealer, and
// the dealer of the interested model's product). Its regions, users, models and dealers come from the dealer's database
// (here tables of this one).
public class Part007Tests
{
    // A state, district, tehsil and village of their own; a mechanic (occupation 8) and a volunteer (9) there; two
    // models and two dealers of the tehsil. Returns the base id: state b, district b+1, tehsil b+2, mechanic b+4, volunteer b+5.
    static int DealerData()
    {
        int b = Random.Shared.Next(100, 9999) * 100;
        Site.Query(@"INSERT INTO Adm_MstRegions (PKRegionID, StateID, Name, Tag, DISTRICTID) VALUES (@b, NULL, 'S' + @n, 'S', NULL), (@b + 1, @b, 'D' + @n, 'D', NULL), (@b + 2, NULL, 'T' + @n, 'T', @b + 1);
            INSERT INTO VIEW_ADM_VILLAGEMASTER (VILLAGEID, VILLAGE, TEHSILNAME, DISTRICT, STATENAME, TEHSILID, DISTRICTID) VALUES (@b + 3, 'V' + @n, 'T' + @n, 'D' + @n, 'S' + @n, @b + 2, @b + 1);
            IF NOT EXISTS (SELECT 1 FROM POLPOPUP WHERE PH_Code = 8 AND PH_Tag = 'OUO') INSERT INTO POLPOPUP (PH_Code, PH_Desc, PH_Tag) VALUES (8, 'Mechanic', 'OUO');
            IF NOT EXISTS (SELECT 1 FROM POLPOPUP WHERE PH_Code = 9 AND PH_Tag = 'OUO') INSERT INTO POLPOPUP (PH_Code, PH_Desc, PH_Tag) VALUES (9, 'Volunteer', 'OUO');
            INSERT INTO ADM_OtherUsers (OU_PKUserID, OU_FirstName, OU_ContactNo, OU_FKStateID, OU_FKDisstID, OU_FKVillageID, OU_UserOccupationID) VALUES (@b + 4, 'Ravi', '98' + @n, @b, @b + 1, @b + 3, 8), (@b + 5, 'Mohan', '97' + @n, @b, @b + 1, @b + 3, 9);
            INSERT INTO View_ModelMaster (MKTMODELID, MKTMODEL, MakeID, Status, Product) VALUES (@b + 6, 'PT ' + @n, 11, 'A', 'POWERTRAC'), (@b + 7, 'FT ' + @n, 11, 'A', 'FARMTRAC');
            INSERT INTO Dealer_details (Dealer_code, Delership_Name, Type, Tehsil_Id) VALUES ('P' + @n, 'Sharma Tractors', 'PT', @t), ('F' + @n, 'Sharma Farm', 'FT', @t)",
            new SqlParameter("@b", b), new SqlParameter("@n", b.ToString("D8")), new SqlParameter("@t", (b + 2).ToString()));
        return b;
    }

    static string Options(string html, string list) =>
        string.Join(",", Regex.Matches(Regex.Match(html, "<select name=\"" + list + "\"[^>]*>([\\s\\S]*?)</select>").Groups[1].Value, "<option[^>]*>([^<]*)<").Select(m => m.Groups[1].Value));

    static string Selected(string html, string list) =>
        Regex.Match(Regex.Match(html, "<select name=\"" + list + "\"[^>]*>([\\s\\S]*?)</select>").Groups[1].Value, "<option[^>]*selected=\"selected\"[^>]*>([^<]*)<").Groups[1].Value;

    [Fact]
    public void TheMechanicByMIdFillsHisStateDistrictTypeAndTheDealersLists()
    {
        int b = DealerData();
        var n = b.ToString("D8");
        var html = new Site().Get($"EscortLog1.aspx?MechanicId=7&MId={b + 4}");
        Assert.Equal("S" + n, Selected(html, "ddlMechState"));
        Assert.Equal("D" + n, Selected(html, "ddlMechDistrict"));
        Assert.Equal("Mechanic", Selected(html, "ddlVolunteerType"));
        Assert.Equal($"Ravi:98{n}", Selected(html, "ddlMechNameNo"));
        Assert.Equal("D" + n, Selected(html, "ddlDlrDist"));
        Assert.Equal("--Select--,T" + n, Options(html, "ddlDlrTehsil"));
        Assert.DoesNotContain("Mechanic Id Required !!", html);
    }

    [Fact]
    public void TheVolunteerCascadeListsTheDistrictsVolunteers()
    {
        int b = DealerData();
        var n = b.ToString("D8");
        var site = new Site();
        Assert.Contains("Mechanic Id Required !!", site.Get("EscortLog1.aspx"));
        site.PostBack(new() { ["ddlMechState"] = "S" + n }, "ddlMechState");
        site.PostBack(new() { ["ddlMechDistrict"] = "D" + n }, "ddlMechDistrict");
        Assert.Equal("--Select--,Volunteer", Options(site.Html, "ddlVolunteerType"));
        site.PostBack(new() { ["ddlVolunteerType"] = "Volunteer" }, "ddlVolunteerType");
        Assert.Equal($"--Select--,Mohan:97{n}", Options(site.Html, "ddlMechNameNo"));
    }

    [Fact]
    public void TheDealerCascadeListsTheTehsilsDealersAndTheModelPicksItsProductsDealer()
    {
        int b = DealerData();
        var n = b.ToString("D8");
        var site = new Site();
        site.Get("EscortLog1.aspx?MechanicId=7");
        site.PostBack(new() { ["ddlDlrState"] = "S" + n }, "ddlDlrState");
        Assert.Equal("--Select--,D" + n, Options(site.Html, "ddlDlrDist"));
        site.PostBack(new() { ["ddlDlrDist"] = "D" + n }, "ddlDlrDist");
        site.PostBack(new() { ["ddlDlrTehsil"] = (b + 2).ToString() }, "ddlDlrTehsil");
        Assert.Equal("--Select--,Sharma Tractors-PT,Sharma Farm-FT", Options(site.Html, "ddlDlr"));
        site.PostBack(new() { ["ddlDlrTehsil"] = (b + 2).ToString(), ["ddlModelInterested"] = (b + 7).ToString() }, "ddlModelInterested");
        Assert.Equal("Sharma Farm-FT", Selected(site.Html, "ddlDlr"));
    }
}
