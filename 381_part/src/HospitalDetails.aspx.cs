/*
 * Drives a cascading lookup over Hospital_Master: choosing a state fills the city list, choosing a
 * city fills the hospital list, and choosing a hospital puts its address in txtAddress.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class HospitalDetails : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The state list is filled only on the first request, so postbacks don't rebuild it.
        if (!IsPostBack)
        {
            FunciotnClassObj.BindDropDown(ref ddlState_Name, "SELECT DISTINCT State_Name,State_Name FROM Hospital_Master ORDER BY 1");
        }
    }
    protected void ddlState_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Single quotes are doubled so a value like St. John's stays inside the SQL string
        // literal.
        FunciotnClassObj.BindDropDown(ref ddlCity_Name, "SELECT DISTINCT City_Name,City_Name FROM Hospital_Master WHERE State_Name = '" + ddlState_Name.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
    }
    protected void ddlCity_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunciotnClassObj.BindDropDown(ref ddlHospital_Name, "SELECT DISTINCT Hospital_Name,Hospital_Name FROM Hospital_Master WHERE City_Name = '" + ddlCity_Name.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
    }
    protected void ddlHospital_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The address is looked up by hospital name only, without the chosen state or city.
        txtAddress.Text = FunciotnClassObj.ExecuteScalarString("SELECT Hospital_Address FROM Hospital_Master WHERE Hospital_Name = '" + ddlHospital_Name.SelectedValue.Replace("'", "''") + "'");
    }
}
