/*
 * Fills four dropdown lists from Star_Product_Master and shows the premium that matches the
 * current selection. On first load, each list gets every distinct value in the table. Choosing a
 * product narrows the other three lists to that product's rows and then looks up the premium.
 * Changing any of the other three lists only repeats the premium lookup. Every selected value
 * passes through EscapeSql before it is spliced into the SQL text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Web.Profile;

public partial class IxneBex_PremiumCalculator : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page request, shared by every handler for binding the lists and
    /// running the premium query.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Lists are filled only on the first request, so a postback keeps the user's selections
        // instead of rebinding them.
        if (!IsPostBack)
        {
            FunciotnClassObj.BindDropDown(ref ddlProductList, "SELECT DISTINCT Product_Name,Product_Name FROM Star_Product_Master ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlSum_Insured, "SELECT DISTINCT Sum_Insured,Sum_Insured FROM Star_Product_Master ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlFamily_Size, "SELECT DISTINCT Family_Size,Family_Size FROM Star_Product_Master ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlAge_Group, "SELECT DISTINCT Age_Group,Age_Group FROM Star_Product_Master ORDER BY 1");
        }
    }
    protected void ddlProductList_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            txtPremium.Text = "Alex";
            FunciotnClassObj.BindDropDown(ref ddlSum_Insured, "SELECT DISTINCT Sum_Insured,Sum_Insured FROM Star_Product_Master WHERE Product_Name = '" + EscapeSql(ddlProductList.SelectedValue) + "' ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlFamily_Size, "SELECT DISTINCT Family_Size,Family_Size FROM Star_Product_Master WHERE Product_Name = '" + EscapeSql(ddlProductList.SelectedValue) + "' ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlAge_Group, "SELECT DISTINCT Age_Group,Age_Group FROM Star_Product_Master WHERE Product_Name = '" + EscapeSql(ddlProductList.SelectedValue) + "' ORDER BY 1");

            // Runs after the rebinding so that the lookup uses whatever the narrowed lists now
            // have selected.
            GetPremium();
        }
        catch (Exception Ex)
        {
            // Any failure in the rebinding or the lookup is written into the response rather than
            // thrown.
            Response.Write(Ex.Message);
        }
    }
    protected void ddlSum_Insured_SelectedIndexChanged(object sender, EventArgs e)
    {
        GetPremium();
    }
    protected void ddlFamily_Size_SelectedIndexChanged(object sender, EventArgs e)
    {
        GetPremium();
    }
    protected void ddlAge_Group_SelectedIndexChanged(object sender, EventArgs e)
    {
        GetPremium();
    }

    public void GetPremium()
    {
        // All four selections must match a row together, and the returned string replaces the
        // textbox text.
        txtPremium.Text = FunciotnClassObj.ExecuteScalarString("SELECT Premium FROM Star_Product_Master WHERE Product_Name = '" + EscapeSql(ddlProductList.SelectedValue) + "' AND Sum_Insured = '" + EscapeSql(ddlSum_Insured.SelectedValue) + "' AND Family_Size = '" + EscapeSql(ddlFamily_Size.SelectedValue) + "' AND Age_Group = '" + EscapeSql(ddlAge_Group.SelectedValue) + "' ORDER BY 1");
    }

    private static string EscapeSql(string value)
    {
        // A null value becomes empty, so the query compares that column against ''.
        if (value == null)
        {
            return string.Empty;
        }
        // Doubling each single quote keeps a value such as O'Neil as one literal, which becomes
        // O''Neil inside the quotes.
        return value.Replace("'", "''");
    }
}
