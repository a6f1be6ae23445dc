/*
 * Upserts the first row of an XML record posted in the request body into a lead table, keyed on
 * Unique_Id. Page_Load reads the XML into a DataSet and checks whether that Unique_Id exists. It
 * then walks every column once, building either an UPDATE SET list or matching INSERT column and
 * value lists, and runs whichever applies. The reply is "Success", or "No record Post!" when there
 * are no rows or any step throws. A static web method returns pincode data as JSON, and two
 * helpers escape values and names for SQL text.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using Newtonsoft.Json;

public partial class Evladex_WELTETROSelveto : MyDataPage
{
    DataSet ds = new DataSet();
    /// <summary>
    /// These accumulators start empty and are filled by the column loop; an empty string means no
    /// column has been added yet.
    /// </summary>
    String Column = "", Values = "", SqlUpdate = "";
    string tableName = "DALTAZASelvetoLeadDumP";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first, non-postback request processes the posted XML.
        if (!IsPostBack)
        {
                try
                {
                    using (StreamReader sr = new StreamReader(Request.InputStream))
                    {
                        ds.ReadXml(sr);

                    }
                    // If the XML yields no table, Tables[0] throws and the catch replies "No
                    // record Post!"; only the first row is stored.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataTable dtRow = ds.Tables[0];
                        // An empty result is treated as no existing row, which selects the INSERT
                        // path.
                        string id = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM "+tableName+" Where Unique_Id='" + SqlText(dtRow.Rows[0]["Unique_Id"]) + "'");
                        SqlUpdate = "Update "+ tableName + " SET ";

                        for (int i = 0; dtRow.Columns.Count > i; i++)
                        {
                            if (id != "")
                            {


                                // The base "Update ... SET " text has no "=", so the first
                                // assignment is added without a leading comma and each later one
                                // adds one.
                                if (SqlUpdate.Contains("="))
                                {

                                    SqlUpdate += ",[" + SqlName(dtRow.Columns[i].ToString()) + "]='" + SqlText(dtRow.Rows[0][dtRow.Columns[i].ToString()]) + "'";

                                }
                                else
                                {
                                    SqlUpdate += "[" + SqlName(dtRow.Columns[i].ToString()) + "]='" + SqlText(dtRow.Rows[0][dtRow.Columns[i].ToString()]) + "'";
                                }

                            }
                            else {
                                // Example: columns Unique_Id and Name with values A1 and O'Neil
                                // give Column "[Unique_Id],[Name]" and Values "'A1','O''Neil'".
                                if (Column == "")
                                {
                                    Column = Column + "[" + SqlName(dtRow.Columns[i].ToString()) + "]";
                                }
                                else
                                {
                                    Column = Column + ",[" + SqlName(dtRow.Columns[i].ToString()) + "]";
                                }
                                if (Values == "")
                                {
                                    Values = Values + "'" + SqlText(dtRow.Rows[0][dtRow.Columns[i].ToString()]) + "'";
                                }
                                else
                                {
                                    Values = Values + ",'" + SqlText(dtRow.Rows[0][dtRow.Columns[i].ToString()]) + "'";
                                }
                            }


                        }


                        if (id == "")
                        {
                            // The batch returns the new row's identity value into id.
                            id = FunctionClassObj.ExecuteScalarString("INSERT INTO " + tableName + " (" + Column + ")VALUES(" + Values + ") ;SELECT SCOPE_IDENTITY()");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand(SqlUpdate + " WHERE Unique_Id='" + SqlText(id) + "'");

                        }
                        Response.Write("Success");
                        
                    }
                    else
                    {
                        Response.Write("No record Post!");
                    }


                }
                catch (Exception)
                {
                    Response.Write("No record Post!");
                }
        }
    }

    [WebMethod]
    public static string GetData(string PinCode)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataTable dtpincode = FunctionClassObj.GetData("SELECT State,District,Location,ASM_Name,ASM_Number,ASM_Email FROM Process_9_master WHERE PINCode='" + SqlText(PinCode) + "'");

        // The table serializes as an array of row objects, so a pincode with no match gives an
        // empty array.
        return JsonConvert.SerializeObject(dtpincode);

    }

    private static string SqlText(object value)
    {
        // Convert.ToString turns null into an empty string, and doubling each single quote keeps
        // the value inside its quoted literal.
        return Convert.ToString(value).Replace("'", "''");
    }

    private static string SqlName(string name)
    {
        // Doubling "]" keeps a column name inside its square brackets; null becomes empty.
        return (name ?? "").Replace("]", "]]");
    }


}
