/*
 * Loan EMI calculator page: it reads an amount, an interest rate and a tenure, runs the
 * sp_EMI_Calculator stored procedure, and shows the first row of its first result table in labels
 * and its second table in a breakup grid. Page_Load hides the alert and the grid on every request,
 * so only the click handler that sets them visible in the same postback can show them. GetDataSet
 * runs all SQL through the shared FunctionClassObj connection, opening it before the fill and
 * closing it afterwards.
 */
using System; using System.Collections; using System.Configuration; using System.Data; using System.Linq; using System.Web; using System.Web.Security; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls; using System.Web.UI.WebControls.WebParts; using System.Xml.Linq; using System.IO;
using System.Web.Profile;

public class emi_calculator : MyDataPage
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Errorlbl;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl alertError;

    protected global::System.Web.UI.WebControls.Label Label1;

    protected global::System.Web.UI.WebControls.TextBox txtamount;

    protected global::System.Web.UI.WebControls.Label lblinter;

    protected global::System.Web.UI.WebControls.DropDownList DDinterest;

    protected global::System.Web.UI.WebControls.Label Label2;

    protected global::System.Web.UI.WebControls.DropDownList DDTenure;

    protected global::System.Web.UI.WebControls.LinkButton Find_EmiSearch;

    protected global::System.Web.UI.WebControls.LinkButton Reset;

    protected global::System.Web.UI.WebControls.Label Label3;

    protected global::System.Web.UI.WebControls.Label lblsimInterest;

    protected global::System.Web.UI.WebControls.Label Label6;

    protected global::System.Web.UI.WebControls.Label lblemi;

    protected global::System.Web.UI.WebControls.Label Label7;

    protected global::System.Web.UI.WebControls.Label lblirrmonth;

    protected global::System.Web.UI.WebControls.Label Label8;

    protected global::System.Web.UI.WebControls.Label lblirryear;

    protected global::System.Web.UI.WebControls.Label Label9;

    protected global::System.Web.UI.WebControls.Label lblassetreso;

    protected global::System.Web.UI.WebControls.Label Label10;

    protected global::System.Web.UI.WebControls.Label lbldate;

    protected global::System.Web.UI.WebControls.Label Label11;

    protected global::System.Web.UI.WebControls.Label lblstax;

    protected global::System.Web.UI.WebControls.Label Label5;

    protected global::System.Web.UI.WebControls.Label lblprofees;

    protected global::System.Web.UI.WebControls.Label Label4;

    protected global::System.Web.UI.WebControls.Label lbltax;

    protected global::System.Web.UI.WebControls.Label Label12;

    protected global::System.Web.UI.WebControls.Label lbltotalfee;

    protected global::System.Web.UI.WebControls.GridView grdbreakup;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Grid;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Casts the context profile to DefaultProfile; a profile of any other type makes this getter
    /// throw InvalidCastException.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load runs before click handlers, so resetting visibility here means stale errors or
        // grids never survive into the next postback.
        alertError.Visible = false;
        Grid.Visible = false;

        if (!IsPostBack)
        {
            alertError.Visible = false;

            // Bound only on the first request; on postbacks the items and selection come back from
            // ViewState, so rebinding here would lose the user's choice.
            FunctionClassObj.BindDropDown(ref DDinterest, @"Select Distinct rate,rate from irr");

            
        }
    }
    protected void Find_EmiSearch_Click(object sender, EventArgs e)
    {



        // The checks run in order (amount, interest, tenure) and stop at the first failure, so
        // only one message shows at a time.
        if (string.IsNullOrEmpty(txtamount.Text.Trim()))
        {

            alertError.Visible = true;
            Errorlbl.Visible = true;

            Errorlbl.InnerText = "Kindly Fill The Amount";

            return;

        }

        // Index 0 is rejected, so the first list item must be a placeholder rather than a real
        // rate.
        if (DDinterest.SelectedIndex == 0)
        {

            alertError.Visible = true;
            Errorlbl.Visible = true;

            Errorlbl.InnerText = "Kindly Select the Interest";

            return;

        }

        if (DDTenure.SelectedIndex == 0)
        {

            alertError.Visible = true;
            Errorlbl.Visible = true;

            Errorlbl.InnerText = "Kindly Select the Tenure Month";

            return;

        }






        // The values go in as SQL parameters, not spliced into the text: the amount as the trimmed
        // string, the rate as the item's display text, and the tenure as the selected value. The
        // procedure must return at least two tables, or the indexing below throws.
        DataSet dsemi = GetDataSet("EXEC sp_EMI_Calculator @amount, @rate, @tenure",
            new System.Data.SqlClient.SqlParameter("@amount", txtamount.Text.Trim()),
            new System.Data.SqlClient.SqlParameter("@rate", DDinterest.SelectedItem.Text.ToString()),
            new System.Data.SqlClient.SqlParameter("@tenure", DDTenure.SelectedValue));

        // Table 1 feeds the month-by-month grid; the grid is shown only after a successful bind.
        grdbreakup.DataSource = dsemi.Tables[1];
        grdbreakup.DataBind();
        Grid.Visible = true;



        // Only row 0 is read, by column ordinal 3 through 11, so reordering the procedure's output
        // columns would put values in the wrong labels. With no rows, the labels keep their
        // earlier text.
        if (dsemi.Tables[0].Rows.Count > 0)
        {
            lblsimInterest.Text = Convert.ToString(dsemi.Tables[0].Rows[0][3]);
            lblemi.Text = Convert.ToString(dsemi.Tables[0].Rows[0][4]);
            lblirrmonth.Text = Convert.ToString(dsemi.Tables[0].Rows[0][5]);
            lblirryear.Text = Convert.ToString(dsemi.Tables[0].Rows[0][6]);
            lbldate.Text = Convert.ToString(dsemi.Tables[0].Rows[0][7]);
            lblstax.Text = Convert.ToString(dsemi.Tables[0].Rows[0][8]);
            lblprofees.Text = Convert.ToString(dsemi.Tables[0].Rows[0][9]);
            lbltax.Text = Convert.ToString(dsemi.Tables[0].Rows[0][10]);
            lbltotalfee.Text = Convert.ToString(dsemi.Tables[0].Rows[0][11]);

        }
    }
    /// <summary>
    /// Clears only the inputs; the result labels are left as they are, while the grid is already
    /// hidden by Page_Load.
    /// </summary>
    protected void Reset_Click(object sender, EventArgs e)
    {
        txtamount.Text = "";

        DDinterest.SelectedIndex = 0;
        DDTenure.SelectedIndex = 0;
    }

    public DataSet GetDataSet(string sqlString)
    {
        // Passes an empty array, so no parameters are added to the command.
        return GetDataSet(sqlString, new System.Data.SqlClient.SqlParameter[0]);
    }

    /// <summary>
    /// The connection belongs to FunctionClassObj and is opened here; because Fill is handed an
    /// open connection, it stays open until the finally block closes it.
    /// </summary>
    public DataSet GetDataSet(string sqlString, params System.Data.SqlClient.SqlParameter[] parameters)
    {
        FunctionClassObj.OpenConnection();

        System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter(sqlString, FunctionClassObj.con);
        // Guards against a caller passing an explicit null array to the params argument.
        if (parameters != null)
        {
            dataAdapter.SelectCommand.Parameters.AddRange(parameters);
        }
        DataSet dataSet = new DataSet();

        try
        {
            if (System.Configuration.ConfigurationManager.AppSettings["enableDebug"].ToString() == "true")
            {
                MyDataPage QueryParser = new MyDataPage();
            }

            dataAdapter.Fill(dataSet);
        }
        catch (System.Data.SqlClient.SqlException sqlex)
        {
            // The text is the error number directly followed by the message, with no separator;
            // the original exception is kept as InnerException.
            throw new Exception("Database Error: " + sqlex.Number + sqlex.Message, sqlex);
        }
        catch (System.Exception ex)
        {
            throw new Exception("Application Error: " + ex.Message, ex);

        }
        finally
        {
            // Runs on success and on failure, so the shared connection is always closed before the
            // result or exception leaves.
            dataAdapter.Dispose();

            FunctionClassObj.CloseConnection();
        }

        return dataSet;
    }
}
