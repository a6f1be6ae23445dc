/*
 * Serves a tabbed search page over several Process_NNN_Master tables, covering hospitals, excluded
 * hospitals, dispatch records, dealerships, windshield outlets and garages. Autocomplete web
 * methods return up to ten matching names or policy numbers. State dropdown handlers refill the
 * dependent city lists, and on the garage tab also the manufacturer and garage lists. Each search
 * button builds a WHERE clause from the inputs that are filled and binds the GetData result to a
 * grid, with every user value passed through SafeSql before it is concatenated into SQL text.
 * Page_Load runs first on each request: on the first load it picks the enabled tabs from the rType
 * query string, and on every load it clears the result-message labels.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.Script.Serialization;

public partial class PRIDALINHospitalList : MyDataPage
{
    /// <summary>
    /// Shared by the instance event handlers; the static web methods cannot reach instance fields,
    /// so each of them creates its own FunciotnClass.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Concatenated into table names, so "Process_" + "219" + "_Master" gives Process_219_Master
    /// for the windshield dropdown and search.
    /// </summary>
    String windShildPId = "219";
    /// <summary>
    /// Used the same way as windShildPId, giving Process_220_Master for every query on the ITGP
    /// tab.
    /// </summary>
    String ItgpPid = "220";

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Neil
    /// becomes O''Neil; a null input returns null.
    /// </summary>
    private static string SafeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Tabs are changed only when rType is present and non-empty; any value other than OEM
            // or ITPG leaves every tab enabled.
            if (Request.QueryString["rType"] != null && Request.QueryString["rType"].ToString() != "")
            {

                // With OEM, TabPanel2 is the only one of TabPanel1 to TabPanel6 left enabled.
                if (Request.QueryString["rType"].ToString() == "OEM") {
                    TabPanel1.Enabled = false;
                    TabPanel3.Enabled = false;
                    TabPanel4.Enabled = false;
                    TabPanel5.Enabled = false;
                    TabPanel6.Enabled = false;
                }
                else if (Request.QueryString["rType"].ToString() == "ITPG")
                {
                    // With ITPG, TabPanel6 is the only one of TabPanel1 to TabPanel6 left enabled.
                    TabPanel1.Enabled = false;
                    TabPanel3.Enabled = false;
                    TabPanel4.Enabled = false;
                    TabPanel5.Enabled = false;
                    TabPanel2.Enabled = false;
                }
            }
                // The placeholder sits at index 0 and is inserted only on the first load; the
                // search handlers treat SelectedIndex 0 as "no filter".
                ddl_City.Items.Insert(0, new ListItem("--Select--", "--Select--"));
            ddl_Garbage_City.Items.Insert(0, new ListItem("--Select--", "--Select--"));
            ddl_E_H_City.Items.Insert(0, new ListItem("--Select--", "--Select--"));
        }
       
            // These resets run on every request, postbacks included, and Page_Load precedes the
            // click events, so an earlier "No match" message disappears unless the current search
            // sets it again.
            Label5.Text = "";
        Label5.Visible = false;
       
        Label6.Visible = false;
        Label6.Text = "";
        
        lbl_E_H_Label17.Text = "";
        lbl_E_H_Label17.Visible = false;



    }

    /// <summary>
    /// HOSPITAL LIST SEARCH
    /// </summary>

    [WebMethod]
    [System.Web.Script.Services.ScriptMethod]
    public static string[] GetHospitalNameList(string prefixText, int count, string contextKey)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataTable dt;
        // Prefixes shorter than four characters use a starts-with pattern, and longer ones use a
        // contains pattern. For example, "Ap" gives LIKE 'Ap%' and "Apol" gives LIKE '%Apol%'.
        // Either way TOP 10 with ORDER BY returns at most ten names, sorted.
        if (prefixText.Length < 4)
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 HOSPITAL_NAME FROM Process_210_Master WHERE HOSPITAL_NAME LIKE '" + SafeSql(prefixText) + "%' ORDER BY HOSPITAL_NAME");
        }
        else
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 HOSPITAL_NAME FROM Process_210_Master WHERE HOSPITAL_NAME LIKE '%" + SafeSql(prefixText) + "%' ORDER BY HOSPITAL_NAME");
        }
        // The array is sized to the actual row count, so three matches give a three-element array
        // and no matches give an empty one.
        String[] arr = new String[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            arr[i] = dt.Rows[i]["HOSPITAL_NAME"].ToString();
        }
        return arr;
    }




    [System.Web.Script.Services.ScriptMethod]
    [WebMethod]
    public static string[] Get_ExcludedHospitalNameList(string prefixText, int count, string contextKey)
    {
        // Same prefix rule and ten-row cap as GetHospitalNameList, but it reads HOSPITAL_NAME from
        // Process_215_Master, the table the excluded-hospital search uses.
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataTable dt;
        if (prefixText.Length < 4)
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 HOSPITAL_NAME FROM Process_215_Master WHERE HOSPITAL_NAME LIKE '" + SafeSql(prefixText) + "%' ORDER BY HOSPITAL_NAME");
        }
        else
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 HOSPITAL_NAME FROM Process_215_Master WHERE HOSPITAL_NAME LIKE '%" + SafeSql(prefixText) + "%' ORDER BY HOSPITAL_NAME");
        }
        String[] arr = new String[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            arr[i] = dt.Rows[i]["HOSPITAL_NAME"].ToString();
        }
        return arr;
    }



    [System.Web.Script.Services.ScriptMethod]
    [WebMethod]
    public static string[] GetFirstNameList(string prefixText, int count, string contextKey)
    {
        // Same starts-with or contains rule at the four-character threshold, applied to FIRST_NAME
        // in Process_211_Master, the table behind the dispatch report.
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataTable dt;
        if (prefixText.Length < 4)
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 FIRST_NAME FROM Process_211_Master WHERE FIRST_NAME LIKE '" + SafeSql(prefixText) + "%' ORDER BY FIRST_NAME");
        }
        else
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 FIRST_NAME FROM Process_211_Master WHERE FIRST_NAME LIKE '%" + SafeSql(prefixText) + "%' ORDER BY FIRST_NAME");
        }
        String[] arr = new String[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            arr[i] = dt.Rows[i]["FIRST_NAME"].ToString();
        }
        return arr;
    }



    /// <summary>
    /// DISPATCH REPORT SEARCH
    /// </summary>
    [WebMethod]
    [System.Web.Script.Services.ScriptMethod]
    public static string[] GetPolicyNoList(string prefixText, int count, string contextKey)
    {
        // Suggests Policy_No values from Process_211_Master with the same four-character switch
        // between starts-with and contains matching.
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataTable dt;
        if (prefixText.Length < 4)
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 Policy_No FROM Process_211_Master WHERE Policy_No LIKE '" + SafeSql(prefixText) + "%' ORDER BY Policy_No");
        }
        else
        {
            dt = FunctionClassObj.GetData("SELECT TOP 10 Policy_No FROM Process_211_Master WHERE Policy_No LIKE '%" + SafeSql(prefixText) + "%' ORDER BY Policy_No");
        }
        String[] arr = new String[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            arr[i] = dt.Rows[i]["Policy_No"].ToString();
        }
        return arr;
    }

  
    protected void btn_Hospital_Search_Click(object sender, EventArgs e)
    {
       
            // Each filled input appends an " and ..." fragment after "WHERE 1 = 1", so any subset
            // of filters forms valid SQL, and no filters returns the whole table. For example,
            // name "City Care" plus pin "411" yields " and HOSPITAL_NAME like '%City Care%' and
            // Pin like '%411%' ".
            string whereCond = string.Empty;
            

        if (!string.IsNullOrEmpty(txt_Hospital.Text.Trim()))
        {
            whereCond = " and HOSPITAL_NAME like '%" + SafeSql(txt_Hospital.Text.Trim()) + "%'";
        }

        if (!string.IsNullOrEmpty(txt_PinCode.Text.Trim()))
        {
            whereCond = whereCond + " and Pin like '%" + SafeSql(txt_PinCode.Text.Trim().ToString()) + "%' ";
        }

        // Index 0 is the "--Select--" placeholder, so only a real choice adds an exact-match State
        // or City condition.
        if (ddl_State.SelectedIndex > 0)
        {
            whereCond = whereCond + " and State ='" + SafeSql(ddl_State.SelectedValue) + "'";
        }
        if (ddl_City.SelectedIndex > 0)
        {
            whereCond = whereCond + " and City ='" + SafeSql(ddl_City.SelectedValue) + "'";
        }

        dtMain = FunctionClassObj.GetData("SELECT HOSPITAL_NAME,Address,City,Pin,STD_code,Telephone,State,Zone,Network_Provider,File_No,Hospital_Code " +
                " from Process_210_Master WHERE 1 = 1 " + whereCond);
        if (dtMain.Rows.Count > 0)
        {
            GridView1.DataSource = dtMain;
            GridView1.DataBind();
            GridView1.Visible = true;
        }
        else
        {
            // The message is written only when the label does not already hold the prompt text
            // "Enter the data First".
            if (Label5.Text!="Enter the data First")
            {
                Label5.Text = "No match of data found";
                Label5.Visible = true;
            }
         
        }
    }

    protected void ddl_State_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Choosing the placeholder clears the city list and restores "--Select--". Any other state
        // clears the list and rebinds it from that state's distinct, non-null cities in
        // Process_210_Master, sorted by the first column.
        if (ddl_State.SelectedValue != "--Select--")
        {
            ddl_City.Items.Clear();
            FunctionClassObj.BindDropDown(ref ddl_City, "SELECT Distinct City,City FROM Process_210_Master WHERE State='" + SafeSql(ddl_State.SelectedValue) + "'and City is not null  Order By 1");
        }
        else
        {
            ddl_City.Items.Clear();
            ddl_City.Items.Insert(0, new ListItem("--Select--", "--Select--"));
        }
    }
    protected void ddl_Garbage_State_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Mirrors ddl_State_SelectedIndexChanged, but draws the city list from Process_209_Master
        // for the garbage-vehicle tab.
        if (ddl_Garbage_State.SelectedValue != "--Select--")
        {
            ddl_Garbage_City.Items.Clear();
            FunctionClassObj.BindDropDown(ref ddl_Garbage_City, "SELECT Distinct City,City FROM Process_209_Master WHERE State='" + SafeSql(ddl_Garbage_State.SelectedValue) + "'and City is not null  Order By 1");
        }
        else
        {
            ddl_Garbage_City.Items.Clear();
            ddl_Garbage_City.Items.Insert(0, new ListItem("--Select--", "--Select--"));
        }
    }
    protected void btn_Garbage_Search_Click(object sender, EventArgs e)
    {
     
            string whereCond = string.Empty;
         

      

        // All four dropdown filters are optional exact matches, ANDed together, and each is
        // skipped while its placeholder is selected.
        if (ddl_Garbage_State.SelectedIndex > 0)
        {
            whereCond = whereCond + " and State ='" + SafeSql(ddl_Garbage_State.SelectedValue) + "'";
        }
        if (ddl_Garbage_City.SelectedIndex > 0)
        {
            whereCond = whereCond + " and City ='" + SafeSql(ddl_Garbage_City.SelectedValue) + "'";
        }
        if (ddl_Garbage_Vehicle_Type.SelectedIndex > 0)
        {
            whereCond = whereCond + " and Vehicle_Type ='" + SafeSql(ddl_Garbage_Vehicle_Type.SelectedValue) + "'";
        }
        if (Manufacturer.SelectedIndex > 0)
        {
            whereCond = whereCond + " and Manufacturer='" + SafeSql(Manufacturer.SelectedValue) + "'";
        }

        // ISNULL swaps null columns for placeholder text so the grid shows a word rather than a
        // blank cell; State and City are returned unchanged.
        dtMain = FunctionClassObj.GetData("SELECT State,City," +
                     "ISNULL( Manufacturer,'Not AvailAble') as Manufacturer ," +
                    "ISNULL( Vehicle_Type,'Not Available') as Vehicle_Type ," +
                      "ISNULL( Prerferred_Cashless,'Not Available') as Prerferred_Cashless," +
                    "ISNULL( Dealership_Name,'Not Available') as Dealership_Name ," +
                    "ISNULL( Address,'Not Available') as Address ," +
                       "ISNULL( Contat_Person_Name,'Not Available') as Contat_Person_Name," +
                    "ISNULL( Contact_Number,'Not AvailAble') as Contact_Number ," +
                    "ISNULL( MOU_Status,'Not Available') as MOU_Status " +
                    "from Process_209_Master WHERE 1 = 1 " + whereCond);
        if (dtMain.Rows.Count > 0)
        {
            ddl_Garbage_Search.DataSource = dtMain;
            ddl_Garbage_Search.DataBind();
            ddl_Garbage_Search.Visible = true;
        }
        else
        {
            if (Label6.Text != "Enter the data First")
            {
                Label6.Text = "No match of data found";
                Label6.Visible = true;
            }
        }
    }
    protected void btn_Dispatch_Report_Click(object sender, EventArgs e)
    {


        string whereCond = string.Empty;

        if (!string.IsNullOrEmpty(txt_First_Name.Text.Trim()))
        {
            // Both text filters use contains matching, so "12" in the policy box matches any
            // Policy_No that holds "12" anywhere.
            whereCond = " and FIRST_NAME like '%" + SafeSql(txt_First_Name.Text.Trim()) + "%'";
        }

        if (!string.IsNullOrEmpty(txt_Policy_No.Text.Trim()))
        {
            whereCond = whereCond + " and Policy_No like '%" + SafeSql(txt_Policy_No.Text) + "%'";
        }
        // CONVERT style 103 turns Date into dd/mm/yyyy text and keeps the column name Date for the
        // grid.
        dtMain = FunctionClassObj.GetData("SELECT  CONVERT(VARCHAR,Date,103)Date,Policy_No,FIRST_NAME,LAST_NAME,City,State,Pincode,Contract_Type,Post_Type,Zone,POD_No" +
                "  from Process_211_Master WHERE 1 = 1 " + whereCond);
        if (dtMain.Rows.Count > 0)
        {
            grid_Dispatch_Report.DataSource = dtMain;
            grid_Dispatch_Report.DataBind();
        
            grid_Dispatch_Report.Visible = true;
        }
        else
        {
            if (Label5.Text != "Enter the data First")
            {
                Label13.Text = "No match of data found";
                Label13.Visible = true;
            }
        }
    }
    protected void btn_E_H_List_Click(object sender, EventArgs e)
    {
       
            // Builds the same kind of optional filter chain as the hospital search, but over
            // Process_215_Master, with a contains match on name and exact matches on state and
            // city.
            string whereCond = string.Empty;
            

        if (!string.IsNullOrEmpty(txt_Excluded_Hospital.Text.Trim()))
        {
            whereCond = " and HOSPITAL_NAME like '%" + SafeSql(txt_Excluded_Hospital.Text.Trim()) + "%'";
        }
        
        if (ddl_E_H_State.SelectedIndex > 0)
        {
            whereCond = whereCond + " and State ='" + SafeSql(ddl_E_H_State.SelectedValue) + "'";
        }
        if (ddl_E_H_City.SelectedIndex > 0)
        {
            whereCond = whereCond + " and City ='" + SafeSql(ddl_E_H_City.SelectedValue) + "'";
        }
        // With_Effect_From is turned into dd/mm/yyyy text by CONVERT style 103 before binding.
        dtMain = FunctionClassObj.GetData("SELECT HOSPITAL_NAME,Hospital_Address,City,State,CONVERT(VARCHAR,With_Effect_From,103)With_Effect_From  from Process_215_Master WHERE 1 = 1 " + whereCond);
        if (dtMain.Rows.Count > 0)
            {
            grid_E_H_List.DataSource = dtMain;
            grid_E_H_List.DataBind();
           
            grid_E_H_List.Visible = true;
        }
        else
        {
            if (lbl_E_H_Label17.Text != "Enter the data First")
            {
                lbl_E_H_Label17.Text = "No match of data found";
                lbl_E_H_Label17.Visible = true;
            }
           
        }
    }
 
    protected void ddl_E_H_State_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Mirrors ddl_State_SelectedIndexChanged for the excluded-hospital tab, drawing cities
        // from Process_215_Master.
        if (ddl_E_H_State.SelectedValue != "--Select--")
        {
            ddl_E_H_City.Items.Clear();
            FunctionClassObj.BindDropDown(ref ddl_E_H_City, "SELECT Distinct City,City FROM Process_215_Master WHERE State='" + SafeSql(ddl_E_H_State.SelectedValue) + "'and City is not null  Order By 1");
        }
        else
        {
            ddl_E_H_City.Items.Clear();
            ddl_E_H_City.Items.Insert(0, new ListItem("--Select--", "--Select--"));
        }
    }

    protected void ddlStateWindshild_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Passes BindDropDown the distinct cities of the chosen state from the table named by
        // windShildPId; unlike the other state handlers, this query does not exclude null cities.
        FunctionClassObj.BindDropDown(ref ddlCityWindshild, "SELECT DISTINCT City,City FROM Process_" + windShildPId + "_Master Where State='" + SafeSql(ddlStateWindshild.SelectedValue) + "' ORDER BY 1");
    }

    protected void btnWindshild_Click(object sender, EventArgs e)
    {
        // Filters are added only for a selection past index 0, and the result is bound directly
        // with no row-count check, so a search with no match shows an empty grid and no message.
        string whereCond = "";
        if (ddlStateWindshild.SelectedIndex > 0)
        {
            whereCond += " AND State='" + SafeSql(ddlStateWindshild.SelectedValue) + "'";
        }

        if (ddlCityWindshild.SelectedIndex > 0)
        {
            whereCond += " AND City='" + SafeSql(ddlCityWindshild.SelectedValue) + "'";
        }

        // The table name is assembled at run time from windShildPId.
        gvWindshild.DataSource = FunctionClassObj.GetData("SELECT [Type],[Name],[State],[City],[Address],[Regional_helpline_No],[Toll_Free],[Windshield_Repair_Facility],[Free_Door_Step_Service],[Free_Battery_Check_Up_10_off_on_replacement],[Free_Wiper_Blade_Check_Up_10_off_on_replacement],[Vacuum_Cleaning_Service_Rs_50_off] FROM Process_" + windShildPId + "_master where 1=1 " + whereCond);
        gvWindshild.DataBind();
    }

    protected void ddlITGPState_SelectedIndexChanged(object sender, EventArgs e)
    {
        // First step of the ITGP cascade: the selected state fills ddlITGPCity from
        // Process_220_Master.
        FunctionClassObj.BindDropDown(ref ddlITGPCity, "SELECT DISTINCT City,City FROM Process_" + ItgpPid + "_Master Where State='" + SafeSql(ddlITGPState.SelectedValue) + "' ORDER BY 1");
    }

    protected void ddlITGPCity_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Manufacturers are filtered by city alone, so the state choice reaches this list only
        // through the city it produced.
        FunctionClassObj.BindDropDown(ref ddlITGPManufacturer, "SELECT DISTINCT manufacturer,manufacturer FROM Process_" + ItgpPid + "_Master Where City='" + SafeSql(ddlITGPCity.SelectedValue) + "' ORDER BY 1");
    }

    protected void ddlITGPddlITGPManufacturer_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Garages are filtered by both the chosen manufacturer and the chosen city, so the
        // expected order is state, then city, then manufacturer, then garage.
        FunctionClassObj.BindDropDown(ref ddlITGPGarage, "SELECT DISTINCT Garage_Name,Garage_Name FROM Process_" + ItgpPid + "_Master Where manufacturer='" + SafeSql(ddlITGPManufacturer.SelectedValue) + "' and City='" + SafeSql(ddlITGPCity.SelectedValue) + "' ORDER BY 1");
    }

    protected void btnItgpSearch_Click(object sender, EventArgs e)
    {
        // Each of the four dropdowns adds an exact-match condition when set; because all are
        // ANDed, the order the fragments are appended does not change the result.
        string whereCond = "";
        if (ddlITGPState.SelectedIndex > 0)
        {
            whereCond += " AND State='" + SafeSql(ddlITGPState.SelectedValue) + "'";
        }

        if (ddlITGPCity.SelectedIndex > 0)
        {
            whereCond += " AND City='" + SafeSql(ddlITGPCity.SelectedValue) + "'";
        }

        if (ddlITGPGarage.SelectedIndex > 0)
        {
            whereCond += " AND Garage_Name='" + SafeSql(ddlITGPGarage.SelectedValue) + "'";
        }

        if (ddlITGPManufacturer.SelectedIndex > 0)
        {
            whereCond += " AND Manufacturer='" + SafeSql(ddlITGPManufacturer.SelectedValue) + "'";
        }

        // Reads from the table named by ItgpPid and binds without a row-count check, so no match
        // leaves gvITGP empty.
        gvITGP.DataSource = FunctionClassObj.GetData("SELECT  [Type],[Garage_Name],[State],[City],[Address],[Contact_Person],[Contact_no],[Free_Pick_of_Car],[Free_Wash],[Discount_on_labor_Spares],[Free_General_checkup],[Discount_on_Wheel_Alignment_Balancing],[Manufacturer],[Free_Ac_Checkup] FROM Process_" + ItgpPid + "_master where 1=1 " + whereCond);
        gvITGP.DataBind();
    }

    protected void ddlITGPWorkshop_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
