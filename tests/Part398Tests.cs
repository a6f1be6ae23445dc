using System.Data.SqlClient;
using Xunit;

// 398_part: TeldaTor/DranotraViewOrder.aspx: a telecaller's order for a customer, its items picked brand → category →
// subsegment → specification → size → item from the product list (process 239's master; the states from process 242's).
public class Part398Tests
{
    const string Row = "TabContainer1$TabPanel1$gvItem$ctl02$";

    [Fact]
    public void OrderWithAnItemIsSaved()
    {
        Part092Tests.KeepPid(239);
        Part092Tests.KeepPid(242);
        Site.Table("Process_239_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Brand varchar(50), Category varchar(50), Subsegment varchar(50), Specification varchar(50), SIZE varchar(20), Material varchar(30), Material_Description varchar(100), MRP decimal(18,2)");
        Site.Table("Process_242_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), State varchar(50)");
        var tag = Guid.NewGuid().ToString("N")[..6];
        Site.Query("INSERT INTO Process_239_Master (Brand, Category, Subsegment, Specification, SIZE, Material, Material_Description, MRP) VALUES (@b, 'Pipes', 'PVC', '4 inch', '3m', @m, 'PVC pipe 3m', 250)",
            new SqlParameter("@b", "B" + tag), new SqlParameter("@m", "M" + tag));
        var customer = Convert.ToInt32(Site.Scalar("INSERT INTO Process_242_Master (Phone_No, State) VALUES ('9876500398', 'Kerala'); SELECT SCOPE_IDENTITY()"));

        var site = new Site();
        site.Get($"TeldaTor/DranotraViewOrder.aspx?Master_Id={customer}&State=Kerala");
        site.PostBack(new(), "TabContainer1$TabPanel1$lnkAddmore");
        var picks = new Dictionary<string, string> { ["TabContainer1$TabPanel1$ddlState_Name"] = "Kerala" };
        foreach (var (field, value) in new[] { ("Brand_Name", "B" + tag), ("Category_Name", "Pipes"), ("Subsegment", "PVC"), ("Specification", "4 inch"), ("Size", "3m"), ("Item_Name", "M" + tag) })
        {
            picks[Row + field] = value;
            site.PostBack(picks, Row + field);
        }
        Assert.Contains("value=\"250.00\"", site.Html);
        picks[Row + "QTY"] = "2";
        site.PostBack(picks, Row + "QTY");
        site.PostBack(new(picks) { ["TabContainer1$TabPanel1$btnSave"] = "Save" });
        Assert.Contains("Record Saved Sucesfully !!", site.Html);
        var order = Site.Query("SELECT Order_ID, Total_Amt, State, Order_Type FROM SC_ORDER_Master WHERE Master_Id = @c", new SqlParameter("@c", customer)).Rows[0];
        Assert.Equal(new object[] { 500m, "Kerala", "Telecalling" }, order.ItemArray.Skip(1).ToArray());
        var item = Site.Query("SELECT Item_Name, QTY, Item_Total_Amt FROM SC_Order_Item WHERE Order_ID = @o", new SqlParameter("@o", order["Order_ID"])).Rows[0];
        Assert.Equal(new object[] { "M" + tag, 2m, 500m }, item.ItemArray);
    }
}
