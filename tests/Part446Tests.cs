using System.Data.SqlClient;
using Xunit;

// 446_part: EncashFlexi.aspx (EncashFlexi): a card holder's (process 4) transactions of the last 30 days (process 6);
// the agent ticks one, keys in the amount to convert, picks tenure and booking status, and saves it as booked.
public class Part446Tests
{
    [Fact]
    public void ATickedTransactionIsBookedWithItsTenureAndItsTotals()
    {
        Site.Table("Process_4_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), last_4_digits_of_card_number varchar(4), mobile_calling varchar(16)");
        Site.Table("process_6_master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, CheckFlag bit, uni_ref_No varchar(30), Transaction_Date datetime, Merchant_Description varchar(100), Transaction_Amount decimal(12,2), interest_rate decimal(10,3),"
            + " Booking_status varchar(10), Booking_date datetime, Tenure_Period int, Booked_Amount decimal(12,2), Emi_Amount decimal(12,2), BStatus varchar(10), Compound_Interest decimal(12,2),"
            + " last_4_digits_of_card_number varchar(4), mobile_calling varchar(16), TotalEmiAmount decimal(12,2), TotalAmountBook decimal(12,2), TotalInterestcomponent decimal(12,2), MasterTableID int");
        var mobile = "95" + new Random().Next(10000000, 99999999);
        var reference = "R" + Guid.NewGuid().ToString("N")[..12];
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_4_Master (Phone_No, last_4_digits_of_card_number, mobile_calling) VALUES (@m, '4460', @m); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", mobile)));
        Site.Query("INSERT INTO process_6_master (uni_ref_No, Transaction_Date, Merchant_Description, Transaction_Amount, interest_rate, last_4_digits_of_card_number, mobile_calling) VALUES (@r, @d, 'Shop446', 20000, 14.5, '4460', @m)",
            new SqlParameter("@r", reference), new SqlParameter("@d", DateTime.Today.AddDays(-3)), new SqlParameter("@m", mobile));

        var site = new Site();
        var html = site.Get($"EncashFlexi.aspx?Master_id={master}");
        Assert.Contains("Shop446", html);
        const string R = "GridView1$ctl02$";
        site.PostBack(new() { [R + "chkbox"] = "on" }, R + "chkbox");
        site.PostBack(new() { [R + "chkbox"] = "on", [R + "txtbookedamount"] = "12000" }, R + "txtbookedamount");
        site.PostBack(new() { [R + "chkbox"] = "on", [R + "txtbookedamount"] = "12000", [R + "ddltenure"] = "12" }, R + "ddltenure");
        site.PostBack(new() { [R + "chkbox"] = "on", [R + "txtbookedamount"] = "12000", [R + "ddltenure"] = "12", [R + "ddlbooking"] = "Yes" }, R + "ddlbooking");
        site.PostBack(new() { [R + "chkbox"] = "on", [R + "txtbookedamount"] = "12000", [R + "ddltenure"] = "12", [R + "ddlbooking"] = "Yes", ["btnsave"] = "Save" });
        Assert.Contains("Record Saved successfully", site.Html);
        var row = Site.Query("SELECT BStatus, Tenure_Period, Booked_Amount, Emi_Amount, Booking_status, MasterTableID, TotalEmiAmount, TotalAmountBook, TotalInterestcomponent FROM process_6_master WHERE uni_ref_No = @r", new SqlParameter("@r", reference)).Rows[0];
        Assert.Equal(("Booked", 12, 12000m, "Yes", master), ((string)row["BStatus"], Convert.ToInt32(row["Tenure_Period"]), Convert.ToDecimal(row["Booked_Amount"]), (string)row["Booking_status"], Convert.ToInt32(row["MasterTableID"])));
        // 12000 at 14.5% a year over 12 months: 1080.27 a month.
        Assert.Equal(1080.27m, Convert.ToDecimal(row["Emi_Amount"]));
        // The totals stored are the 12-month summary's (EMI, amount booked, and interest: the unrounded EMI * 12 - 12000), not the empty 6-month one's.
        Assert.Equal((1080.27m, 12000m, 963.25m), (Convert.ToDecimal(row["TotalEmiAmount"]), Convert.ToDecimal(row["TotalAmountBook"]), Convert.ToDecimal(row["TotalInterestcomponent"])));
    }
}
