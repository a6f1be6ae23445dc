/*
 * Code-behind for a settings page that keeps one row of Canon_MelvaRio_Settings. On the first
 * request it adds any missing columns, then loads the stored values into text boxes. On submit it
 * updates the row if one exists, or inserts one if not. Both load and save catch exceptions and
 * show the message in lblMessage instead of failing the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class melvariosSettings : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// One helper per page instance. It handles schema changes, queries, commands and number
    /// parsing.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so only the current request's outcome or error is shown.
        lblMessage.Text = "";
        // The schema and data load run only on the first request. On postbacks the text boxes keep
        // the user's edits for btnSubmit_Click.
        if (!IsPostBack)
        {
            // These columns are added before getData runs. Its SELECT names Max_Developer_Records
            // and Budget_Per, so the query needs them to exist. Each call names a table, a column,
            // its SQL type and a value.
            FunciotnClassObj.AddColumn("Canon_MelvaRio_Settings", "Max_Developer_Records", "Varchar(10)", "4");
            FunciotnClassObj.AddColumn("Developer_Request", "SiteVisit_Request", "bit", "0");
            FunciotnClassObj.AddColumn("Developer_Request", "Not_Intrested", "bit", "0");
            FunciotnClassObj.AddColumn("Canon_MelvaRio_Settings", "Budget_Per", "Varchar(10)", "10");
            getData();
        }
    }
    protected void getData()
    {
        try
        {
            DataTable dt = FunciotnClassObj.GetData("SELECT Budget_Per,Broker_Records,Broker_Table_Name,Developer_Records,Max_Developer_Records,Developer_Table_Name,Leads_Per_Day,Process_Table_Name,Locality_Table_Name,Montly_Target_Per FROM Canon_MelvaRio_Settings");
            // Only the first row is read, because the table is treated as holding one settings
            // row.
            if (dt.Rows.Count > 0)
            {
                Broker_Records.Text = FunciotnClassObj.StringToInt(dt.Rows[0]["Broker_Records"].ToString()).ToString();
                Broker_Table_Name.Text = dt.Rows[0]["Broker_Table_Name"].ToString();
                Developer_Records.Text = FunciotnClassObj.StringToInt(dt.Rows[0]["Developer_Records"].ToString()).ToString();
                Max_Developer_Records.Text = FunciotnClassObj.StringToInt(dt.Rows[0]["Max_Developer_Records"].ToString()).ToString();
                Budget_Per.Text = FunciotnClassObj.StringToInt(dt.Rows[0]["Budget_Per"].ToString()).ToString();
                Developer_Table_Name.Text = dt.Rows[0]["Developer_Table_Name"].ToString();
                Leads_Per_Day.Text = dt.Rows[0]["Leads_Per_Day"].ToString();
                Process_Table_Name.Text = dt.Rows[0]["Process_Table_Name"].ToString();
                Locality_Table_Name.Text = dt.Rows[0]["Locality_Table_Name"].ToString();
                Montly_Target_Per.Text = dt.Rows[0]["Montly_Target_Per"].ToString();
            }
            else
            {
                // With no row, only the two record counts are set to "0". The other boxes stay as
                // they are.
                Broker_Records.Text = Developer_Records.Text = "0";
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error : " + ex.Message;
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // Whether a row already exists decides between UPDATE and INSERT. The UPDATE has no
            // WHERE clause, so it rewrites every row in the table.
            if (FunciotnClassObj.GetData("SELECT Broker_Records,Broker_Table_Name,Developer_Records,Developer_Table_Name FROM Canon_MelvaRio_Settings").Rows.Count > 0)
            {
                // Counts pass through StringToInt before being concatenated. Text values have
                // apostrophes removed before they go inside quoted SQL literals. Only the broker
                // and developer table names are also trimmed.
                FunciotnClassObj.ExecuteCommand("UPDATE Canon_MelvaRio_Settings SET Broker_Records = " + FunciotnClassObj.StringToInt(Broker_Records.Text.Trim()) + ",Broker_Table_Name = '" + Broker_Table_Name.Text.Replace("'", "").Trim() + "',Developer_Records="
                    + FunciotnClassObj.StringToInt(Developer_Records.Text.Trim()) + ",Developer_Table_Name ='" + Developer_Table_Name.Text.Replace("'", "").Trim() + "',Leads_Per_Day='"
                    + FunciotnClassObj.StringToInt(Leads_Per_Day.Text) + "',Process_Table_Name = '" + Process_Table_Name.Text.Replace("'", "") + "',Montly_Target_Per = '" + FunciotnClassObj.StringToInt(Montly_Target_Per.Text) + "',Max_Developer_Records = "
                    + FunciotnClassObj.StringToInt(Max_Developer_Records.Text) + ",Locality_Table_Name = '" + Locality_Table_Name.Text.Replace("'", "") + "',Budget_Per=" + FunciotnClassObj.StringToInt(Budget_Per.Text));
            }
            else
            {
                // Inserts the first row with the same fields. Max_Developer_Records is written as
                // its text with apostrophes removed, not converted through StringToInt.
                FunciotnClassObj.ExecuteCommand("INSERT INTO Canon_MelvaRio_Settings(Broker_Records,Broker_Table_Name,Developer_Records,Developer_Table_Name,Leads_Per_Day,Process_Table_Name,Montly_Target_Per,Locality_Table_Name,Max_Developer_Records,Budget_Per) Values("
                    + FunciotnClassObj.StringToInt(Broker_Records.Text.Trim()) + ",'" + Broker_Table_Name.Text.Replace("'", "").Trim() + "'," + FunciotnClassObj.StringToInt(Developer_Records.Text.Trim()) + ",'" + Developer_Table_Name.Text.Replace("'", "").Trim() + "','"
                    + FunciotnClassObj.StringToInt(Leads_Per_Day.Text) + "','" + Process_Table_Name.Text.Replace("'", "") + "'," + FunciotnClassObj.StringToInt(Montly_Target_Per.Text) + ",'" + Locality_Table_Name.Text.Replace("'", "") + "','" + Max_Developer_Records.Text.Replace("'", "") + "'," + FunciotnClassObj.StringToInt(Budget_Per.Text) + ")");
            }
            // Reached only when the UPDATE or INSERT did not throw.
            lblMessage.Text = "Settings updated successfully!!";
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error : " + ex.Message;
        }
    }
}
