/*
 * Drives a cascading search page: picking a model rebinds the state, city and color lists from a
 * per-model table named Process_<model>_Master, picking a state rebinds cities, and each change
 * refills the grid with rows matching the chosen city, state and color. Selected values go into
 * the SQL text through the two helpers at the end.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ModelSearchLanromex : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            if (Request.QueryString["Master_Id"] != null)
            {
                lblMasterId.Text = HttpUtility.HtmlEncode(Request.QueryString["Master_Id"].ToString());
            }
        }
    }
    protected void ddlStateMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The table name comes from the model value, so this handler and the other two do nothing
        // while the first model item is selected.
        if (ddlModelMaster.SelectedIndex > 0)
        {
            FunciotnClassObj.BindDropDown(ref ddlCityMaster,
    "SELECT DISTINCT City,City FROM Process_" + SqlName(ddlModelMaster.SelectedValue) + "_Master WHERE City IS NOT NULL AND State = '" + SqlText(ddlStateMaster.SelectedValue) + "' ORDER BY 1");
            BindDealerDetails();
        }
    }

    protected void ddlCityMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlModelMaster.SelectedIndex > 0)
        {
            BindDealerDetails();
        }
    }
    /// <summary>
    /// A row appears only when its city, state and color all equal the three list selections at
    /// once.
    /// </summary>
    protected void BindDealerDetails()
    {
        DataTable dtBankList = FunciotnClassObj.GetData("SELECT * FROM Process_" + SqlName(ddlModelMaster.SelectedValue) + "_Master WHERE City = '" + SqlText(ddlCityMaster.SelectedValue) + "' AND State = '" + SqlText(ddlStateMaster.SelectedValue) + "' AND Color = '" + SqlText(ddlColorMaster.SelectedValue) + "' ORDER BY 1");
        gvData.DataSource = dtBankList;
        gvData.DataBind();
    }

    protected void ddlModelMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlModelMaster.SelectedIndex > 0)
        {
            // States are bound first so that the city query below reads the state list's selection
            // after it is rebound.
            FunciotnClassObj.BindDropDown(ref ddlStateMaster,
    "SELECT DISTINCT State,State FROM Process_" + SqlName(ddlModelMaster.SelectedValue) + "_Master WHERE State IS NOT NULL ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlCityMaster,
    "SELECT DISTINCT City,City FROM Process_" + SqlName(ddlModelMaster.SelectedValue) + "_Master WHERE City IS NOT NULL AND State = '" + SqlText(ddlStateMaster.SelectedValue) + "' ORDER BY 1");
            FunciotnClassObj.BindDropDown(ref ddlColorMaster,
                "SELECT DISTINCT Color,Color FROM Process_" + SqlName(ddlModelMaster.SelectedValue) + "_Master WHERE Color IS NOT NULL ORDER BY 1");
            BindDealerDetails();
        }
    }

    /// <summary>
    /// Doubles each single quote so a value stays inside its quoted literal, e.g. O'Neil becomes
    /// O''Neil; null gives an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// Keeps only letters, digits and underscores, e.g. "X-5 Pro" becomes "X5Pro" and the query
    /// reads Process_X5Pro_Master; null gives an empty name.
    /// </summary>
    private static string SqlName(string value)
    {
        StringBuilder name = new StringBuilder();
        foreach (char ch in value ?? string.Empty)
        {
            if (char.IsLetterOrDigit(ch) || ch == '_')
            {
                name.Append(ch);
            }
        }
        return name.ToString();
    }
}
