using Xunit;

// Form_Master.aspx: a form's fields, saved in Form_Details, and the SAN_<form> table made from them.
public class Part015Tests
{
    const string C = "ctl00$ContentPlaceHolder1$", R = C + "gvDetails$ctl02$";

    [Fact]
    public void FormIsSavedWithItsFieldsAndTable()
    {
        var name = "Fb" + DateTime.Now.Ticks % 100000;
        var site = Part011Tests.Admin();
        site.Get("Form_Master.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [C + "txtForm_Name"] = name }, C + "LinkButtonAddMasterTable");
        site.PostBack(new() { [C + "txtForm_Name"] = name, [R + "Field_Description"] = "Rating", [R + "Field_Name"] = "Rating", [R + "Field_Type"] = "Varchar",
            [R + "Field_Length"] = "20", [R + "Control_Type"] = "Text Box", [R + "Order_No"] = "1", [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("Varchar", Site.Scalar("SELECT Field_Type FROM Form_Details JOIN Form_Master ON Form_Master.Form_Id = Form_Details.Form_Id WHERE Form_Name = '" + name + "' AND Field_Name = 'Rating'"));
        Assert.Equal(1, Site.Query("SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'SAN_" + name + "' AND COLUMN_NAME = 'Rating'").Rows.Count);
    }
}
