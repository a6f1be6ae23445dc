/*
 * Serves a search page over the Process_21_Master table, plus static web methods that feed name
 * autocomplete. Page_Load hides the grid and the message label on every request. Button1_Click
 * builds a WHERE clause from whichever text boxes are filled and runs it through GetDataTable,
 * which reports query errors in Label5 rather than throwing. The grid is then bound and shown only
 * when rows come back. The static autocomplete methods query through GetPrefixData, which needs no
 * page instance and lets exceptions propagate to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using AjaxControlToolkit;
using System.Net.Mail;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.UI.HtmlControls;

public class Search: System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label Label1;
    protected TextBox TextBoxfstname;
    protected AutoCompleteExtender TextBoxfstname_AutoCompleteExtender;
    protected Label Label2;
    protected TextBox TextBoxlstname;
    protected AutoCompleteExtender TextBoxlstname_AutoCompleteExtender;
    protected Label Label3;
    protected TextBox TextBoxrank;
    protected Label Label4;
    protected TextBox TextBoxUnit;
    protected Label Label5;
    protected Button Button1;
    protected GridView GridView1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Holds the most recent search result; Button1_Click replaces it on each search, and it lives
    /// only as long as this request's page instance.
    /// </summary>
    DataTable dt = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resetting these on every request, postbacks included, means the message and grid appear
        // only when Button1_Click turns them on again.
        Label5.Text = "";
        Label5.Visible = false;
        GridView1.Visible = false;
    }
    private static string connectionString = ConfigurationManager.ConnectionStrings["connectionString"].ToString();
    /// <summary>
    /// Runs a query with no parameters by passing an empty array to the private overload.
    /// </summary>
    public DataTable GetDataTable(string sqlQuery)
    {
        return GetDataTable(sqlQuery, new SqlParameter[0]);
    }

    /// <summary>
    /// Any exception from opening or filling is caught and its message is shown in Label5, so
    /// callers get back a table that may be empty rather than an exception; the using block
    /// disposes the connection either way.
    /// </summary>
    private DataTable GetDataTable(string sqlQuery, SqlParameter[] parameters)
    {
        DataTable dt = new DataTable();
        using (SqlConnection con = new SqlConnection(connectionString))
        {
            try
            {
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(sqlQuery, con);
                da.SelectCommand.Parameters.AddRange(parameters);
                da.Fill(dt);
            }
            catch (Exception Ex)
            {
                Label5.Text = "Error : " + Ex.Message;
                Label5.Visible = true;
            }
        }
        return dt;
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Each filter starts with " and", which pairs with the "WHERE 1 = 1" prefix so that any
        // subset of filters forms valid SQL. For example, first name "Ann" plus unit "B" yields
        // WHERE 1 = 1 and First_Name like '%' + @FirstName + '%' and Unit_M like '%' + @Unit +
        // '%', where the values are bound as parameters and wrapped in wildcards by SQL.
        string condition = string.Empty;
        List<SqlParameter> parameters = new List<SqlParameter>();
        // The emptiness test uses the untrimmed text, while first name and rank are trimmed before
        // binding and last name and unit are bound as typed.
        if (!string.IsNullOrEmpty(TextBoxfstname.Text))
        {
            condition += " and First_Name like  '%' + @FirstName + '%'";
            parameters.Add(new SqlParameter("@FirstName", TextBoxfstname.Text.Trim()));
        }
        if (!string.IsNullOrEmpty(TextBoxlstname.Text))
        {
            condition += " and Last_Name like '%' + @LastName + '%'";
            parameters.Add(new SqlParameter("@LastName", TextBoxlstname.Text));
        }
        if (!string.IsNullOrEmpty(TextBoxrank.Text))
        {
            condition += " and Rank_M like '%' + @Rank + '%'";
            parameters.Add(new SqlParameter("@Rank", TextBoxrank.Text.Trim()));
        }
        if (!string.IsNullOrEmpty(TextBoxUnit.Text))
        {
            condition += " and Unit_M like '%' + @Unit + '%'";
            parameters.Add(new SqlParameter("@Unit", TextBoxUnit.Text));
        }

        // With no filter text at all, no query runs and the page only shows the prompt.
        if (string.IsNullOrEmpty(condition))
        {
            Label5.Text = "Enter the data First";
            Label5.Visible = true;
            return;
        }


        dt = GetDataTable("SELECT * FROM Process_21_Master WHERE 1 = 1 " + condition, parameters.ToArray());
        // The grid stays hidden, as set in Page_Load, unless at least one row matched.
        if (dt.Rows.Count > 0)
        {
            GridView1.DataSource = dt;
            GridView1.DataBind();
            GridView1.Visible = true;
        }
        else
        {
            if (Label5.Text != "Enter the data First")
            {

                Label5.Text = "No match of data found";
                Label5.Visible = true;
            }
        }
    }

    /// <summary>
    /// Right-aligns the first cell of data rows only; header and footer rows are left unchanged.
    /// </summary>
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Cells[0].HorizontalAlign = HorizontalAlign.Right;
            }
        }
    }

    /// <summary>
    /// Static so the web methods can call it without a page instance; SqlDataAdapter.Fill opens and
    /// closes the connection itself, and errors propagate to the caller.
    /// </summary>
    private static DataTable GetPrefixData(string sqlQuery, string prefixText)
    {
        DataTable dt = new DataTable();
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlDataAdapter da = new SqlDataAdapter(sqlQuery, con))
        {
            da.SelectCommand.Parameters.Add(new SqlParameter("@Prefix", prefixText));
            da.Fill(dt);
        }
        return dt;
    }

    [WebMethod]
    [System.Web.Script.Services.ScriptMethod]
    public static string[] GetFirstNameList(string prefixText, int count, string contextKey)
    {
        FunciotnClass dataAccss = new FunciotnClass();
        MyDataPage myPage = new MyDataPage();
        DataTable dt;
        // Prefixes shorter than 4 characters use a starts-with match and longer ones use a
        // contains match, e.g. "Jo" becomes 'Jo%' while "John" becomes '%John%'; TOP 10 caps the
        // result.
        if (prefixText.Length < 4)
        {
            dt = GetPrefixData("SELECT TOP 10 First_Name FROM Process_21_Master WHERE First_Name LIKE @Prefix + '%'" + " ORDER BY First_Name", prefixText);
        }
        else
        {
            dt = GetPrefixData("SELECT TOP 10 First_Name FROM Process_21_Master WHERE First_Name LIKE '%' + @Prefix + '%'" + " ORDER BY First_Name", prefixText);
        }
        // The array is sized to the rows actually returned, so it holds at most 10 names and is
        // empty when nothing matches.
        string[] empNameList = new string[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            empNameList[i] = dt.Rows[i]["First_Name"].ToString();
        }
        return empNameList;

    }

    [System.Web.Script.Services.ScriptMethod]
    [WebMethod]
    public static string[] GetCompletionList(string prefixText, int count, string contextKey)
    {
        FunciotnClass dataAccss = new FunciotnClass();
        MyDataPage myPage = new MyDataPage();
        DataTable dt;
        // Here the switch to a contains match happens at 3 characters, so "Ann" already matches
        // anywhere in the first name.
        if (prefixText.Length < 3)
        {
            dt = GetPrefixData("SELECT TOP 10 First_Name FROM Process_21_Master WHERE First_Name LIKE @Prefix + '%'" + " ORDER BY First_Name", prefixText);
        }
        else
        {
            dt = GetPrefixData("SELECT TOP 10 First_Name FROM Process_21_Master WHERE First_Name LIKE '%' + @Prefix + '%'" + " ORDER BY First_Name", prefixText);
        }
        string[] empNameList = new string[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            empNameList[i] = dt.Rows[i]["First_Name"].ToString();
        }
        return empNameList;

    }


    [System.Web.Script.Services.ScriptMethod]
    [WebMethod]
    public static string[] GetCompletionList2(string prefixText, int count, string contextKey)
    {
        FunciotnClass dataAccss = new FunciotnClass();
        MyDataPage myPage = new MyDataPage();
        DataTable dt;
        // Works like the first-name lookup with the same 3-character threshold, but matches and
        // returns Last_Name values.
        if (prefixText.Length < 3)
        {
            dt = GetPrefixData("SELECT TOP 10 Last_Name FROM Process_21_Master WHERE Last_Name LIKE @Prefix + '%'" + " ORDER BY First_Name", prefixText);
        }
        else
        {
            dt = GetPrefixData("SELECT TOP 10 Last_Name FROM Process_21_Master WHERE Last_Name LIKE '%' + @Prefix + '%'" + " ORDER BY First_Name", prefixText);
        }
        string[] empNameList = new string[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            empNameList[i] = dt.Rows[i]["Last_Name"].ToString();
        }
        return empNameList;

    }
}
