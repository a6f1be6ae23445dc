/*
 * Reads MasterId, Pid and Rating from the query string on first load; when all three are present
 * and Rating is 1 to 5, it looks up the master row in table Process_{Pid}_Master and shows its
 * customer name, phone and client id. Any other rating waits a second and closes the window.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI;

public partial class aftersavepctech : System.Web.UI.Page
{
    private FunciotnClass FunciotnClassOBj = new FunciotnClass();
    DataTable dt = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "" && Request.QueryString["Pid"] != null && Request.QueryString["Pid"] != "" && Request.QueryString["Rating"] != null && Request.QueryString["Rating"].ToString() != "")
            {
                // Rating 3 passes, while 0 or 6 takes the else branch.
                if (FunciotnClassOBj.StringToInt(Request.QueryString["Rating"].ToString()) <= 5 && FunciotnClassOBj.StringToInt(Request.QueryString["Rating"].ToString()) > 0)
                {
                    dt = FunciotnClassOBj.GetData("SELECT Customer_Name,Phone_No FROM Process_"+ SafeTableKey(Request.QueryString["Pid"].ToString()) +"_Master Where Master_Id ='"+ SafeLiteral(Request.QueryString["MasterId"].ToString()) +"'");
                    if (dt.Rows.Count > 0)
                    {
                        // Client_Id is fetched with a second query only after the first one
                        // returns a row.
                        Client_Id.Text = FunciotnClassOBj.ExecuteScalarString("SELECT TOP 1 Client_Id FROM Process_" + SafeTableKey(Request.QueryString["Pid"].ToString()) + "_Master WHERE Master_Id ='" + SafeLiteral(Request.QueryString["MasterId"].ToString()) + "'");
                        Label1.Text = dt.Rows[0]["Customer_Name"].ToString();
                        Label2.Text = dt.Rows[0]["Phone_No"].ToString();
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                }
            }
        }
    }

    private static string SafeTableKey(string value)
    {
        // Keeps only letters, digits and underscores, so "12-a" becomes "12a" before it goes into
        // the table name.
        return Regex.Replace(value, "[^A-Za-z0-9_]", "");
    }

    private static string SafeLiteral(string value)
    {
        // Doubles single quotes, so O'Neil becomes O''Neil inside the quoted literal.
        return value.Replace("'", "''");
    }
}
