using System.Data.SqlClient;
using Xunit;

// ClientDefault.aspx: the client master, each client with the input fields mapped to it.
public class Part181Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site AddClientWithInputs(string name, params object[] inputs)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ClientDefault.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        var fields = new Dictionary<string, string> { [P + "Client_Name"] = name };
        for (int i = 0; i < inputs.Length; i++)
        {
            site.PostBack(new(fields), P + "LinkButtonAddLink");
            fields[P + "gvDetails$ctl" + (i + 2).ToString("00") + "$Input_Id"] = inputs[i].ToString();
        }
        fields[P + "imgBtnSave.x"] = "3"; fields[P + "imgBtnSave.y"] = "3";
        site.PostBack(fields);
        return site;
    }

    static object NewInput() => Site.Scalar("INSERT INTO Input_Master (Input_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "In" + Guid.NewGuid().ToString("N")[..6]));

    [Fact]
    public void SavedClientKeepsItsInputs()
    {
        var name = "Cl" + Guid.NewGuid().ToString("N")[..8];
        var input = NewInput();
        var site = AddClientWithInputs(name, input);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var stored = Site.Scalar("SELECT d.Input_Id FROM TACT_Client_Master m JOIN TACT_Client_Details d ON d.Client_Id = m.Client_Id WHERE m.Client_Name = @n", new SqlParameter("@n", name));
        Assert.Equal(Convert.ToInt32(input), Convert.ToInt32(stored));
    }

    [Fact]
    public void SameInputTwiceIsRefused()
    {
        var name = "Cl" + Guid.NewGuid().ToString("N")[..8];
        var input = NewInput();
        var site = AddClientWithInputs(name, input, input);
        Assert.Contains("Name at position 2 already exists at position 1.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TACT_Client_Master WHERE Client_Name = @n", new SqlParameter("@n", name))));
    }
}
