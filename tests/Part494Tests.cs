using System.Data.SqlClient;
using Xunit;

// 494_part: PRIDALINHospitalList.aspx, the agent's look-up of a customer's lists (network hospitals, garages,
// dispatches, excluded hospitals, windshield and ITGP workshops), each kept in a process of its own (fixed pids).
public class Part494Tests
{
    static void Tables()
    {
        foreach (var (pid, cols) in new[] {
            (209, "State,City,Manufacturer,Vehicle_Type,Prerferred_Cashless,Dealership_Name,Address,Contat_Person_Name,Contact_Number,MOU_Status"),
            (210, "HOSPITAL_NAME,Address,City,Pin,STD_code,Telephone,State,Zone,Network_Provider,File_No,Hospital_Code"),
            (211, "Date,Policy_No,FIRST_NAME,LAST_NAME,City,State,Pincode,Contract_Type,Post_Type,Zone,POD_No"),
            (215, "HOSPITAL_NAME,Hospital_Address,City,State,With_Effect_From"),
            (219, "Type,Name,State,City,Address,Regional_helpline_No,Toll_Free,Windshield_Repair_Facility,Free_Door_Step_Service,Free_Battery_Check_Up_10_off_on_replacement,Free_Wiper_Blade_Check_Up_10_off_on_replacement,Vacuum_Cleaning_Service_Rs_50_off"),
            (220, "Type,Garage_Name,State,City,Address,Contact_Person,Contact_no,Free_Pick_of_Car,Free_Wash,Discount_on_labor_Spares,Free_General_checkup,Discount_on_Wheel_Alignment_Balancing,Manufacturer,Free_Ac_Checkup") })
            Site.Table($"Process_{pid}_Master", "Master_Id INT IDENTITY(1,1) PRIMARY KEY", cols);
    }

    [Fact]
    public void FindsTheHospitalsOfACity()
    {
        Tables();
        string state = "S" + Guid.NewGuid().ToString("N")[..8], name = "H" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Process_210_Master (HOSPITAL_NAME, City, State, Pin) VALUES (@n, 'Pune', @s, '411001'), (@o, 'Nashik', @s, '422001')",
            new SqlParameter("@n", name), new SqlParameter("@o", name + "X"), new SqlParameter("@s", state));
        var site = new Site();
        site.Get("PRIDALINHospitalList.aspx");
        site.PostBack(new() { ["TabContainer1$TabPanel1$ddl_State"] = state }, "TabContainer1$TabPanel1$ddl_State");
        site.PostBack(new() { ["TabContainer1$TabPanel1$ddl_City"] = "Pune", ["TabContainer1$TabPanel1$btn_Hospital_Search"] = "Search" });
        Assert.Contains(name, site.Html);
        Assert.DoesNotContain(name + "X", site.Html);
    }
}
