/*
 * Searches office records in one master table by optional PIN code, state, district and entity
 * filters, and shows the matches in a grid. The entity list is bound on the first load. One change
 * handler refills the state list when the entity changes, and the district list when the state
 * changes, so choices narrow from entity to state to district. Every selected value goes through
 * EscapeSql before it is put into SQL text.
 */
using System;
using System.Web.UI.WebControls;

public partial class PelrotorStoreSearch : MyDataPage
{
FunciotnClass FunctionClassObj = new FunciotnClass();
string PID = "282";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Bound only on the first load so a postback keeps the user's entity choice.
            FunctionClassObj.BindDropDown(ref ddlentity, "SELECT DISTINCT Entity,Entity FROM Process_" + PID + "_Master Order By 1");
        }
        lblMsg.Text = "";

    }
    protected void btn_Hospital_Search_Click(object sender, EventArgs e)
    {
        string Where_Cond = string.Empty;
        if (!string.IsNullOrEmpty(txt_PinCode.Text.Trim()))
        {
            // Each filter adds its own " and ..." clause after "WHERE 1 = 1"; for example, PIN
            // "400" gives "and PinCode like '%400%'".
            Where_Cond = Where_Cond + " and PinCode like '%" + EscapeSql(txt_PinCode.Text.Trim().ToString()) + "%' ";
        }
        // Index 0 is treated as no filter.
        if (ddl_State.SelectedIndex > 0)
        {
            Where_Cond = Where_Cond + " and State ='" + EscapeSql(ddl_State.SelectedValue) + "'";
        }
        if (ddl_City.SelectedIndex > 0)
        {
            Where_Cond = Where_Cond + " and District ='" + EscapeSql(ddl_City.SelectedValue) + "'";
        }
        if (ddlentity.SelectedIndex > 0)
        {
            Where_Cond = Where_Cond + " and Entity ='" + EscapeSql(ddlentity.SelectedValue) + "'";
        }
        dtMain = FunctionClassObj.GetData("SELECT ENTITY,STATE,District,PinCode,Name,Office_Type [Office Type],Address,Contact_Person [Contact Person],Contact_No [Contact No],FO_Name [FO Name],FO_Phone [FO Phone],Email from Process_" + PID + "_Master WHERE 1 = 1 " + Where_Cond);
        GridView1.DataSource = dtMain;
        GridView1.DataBind();
        if (dtMain.Rows.Count <= 0)
        {
            // Shown when no filter combination matches any row.
            lblMsg.Text = "No data found !!";
        }
    }
    protected void ddl_State_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList dd = (DropDownList)sender;
        // Tells the entity list apart from the state list by the sender's ID.
        if (dd.ID == ddlentity.ID)
        {
            FunctionClassObj.BindDropDown(ref ddl_State, "SELECT Distinct State,State FROM Process_" + PID + "_Master WHERE Entity='" + EscapeSql(ddlentity.SelectedValue) + "'");
        }
        else
        {
            FunctionClassObj.BindDropDown(ref ddl_City, "SELECT Distinct District,District FROM Process_" + PID + "_Master WHERE State='" + EscapeSql(ddl_State.SelectedValue) + "' and Entity='" + EscapeSql(ddlentity.SelectedValue) + "' Order By 1");
        }
    }
    private static string EscapeSql(string value)
    {
        // Doubles single quotes, so "O'Neil" becomes "O''Neil"; null stays null.
        return value == null ? null : value.Replace("'", "''");
    }

}
