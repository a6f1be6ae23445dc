/*
 * Shows, on first load, the newest shipment row for the driver matching the PhoneNo query value,
 * joining DRIVER to GR@10 and binding the result to a grid. A parameterized helper opens a
 * ConnectionString1 connection and loads the reader into a DataTable.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Configuration;

public partial class getdriverdetail : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip the query and the rebinding.
        if (!IsPostBack)
        {
            if (Request.QueryString["PhoneNo"] != null)
            {
                // Top 1 with ORDER BY DT desc keeps only the latest row, and a phone number with
                // no match binds an empty table.
                string sqlStr = @"SELECT Top 1 DRIVER.Driver,LICENSE_NO,EXP_DT,GR@10.TRK_NO,GR_NO,DT,CONSIGNOR,CONSIGNEE,BILL_PARTY,BROKER_NAME,ITEM_CODE,WT_ACTUAL,E_WAY_BILL,PLACE,QTY,
                                CONT_NO1,SIZE1,SEAL_NO1,CONT_NO2,SIZE2,SEAL_NO2 from DRIVER
                                JOIN GR@10 ON DRIVER.DRIVER = GR@10.DRIVER
                                WHERE PHONE_NO = @PhoneNo ORDER BY DT desc";
                gvDriver.DataSource = GetDataWithConnectionString(sqlStr, ConfigurationManager.ConnectionStrings["ConnectionString1"].ToString(), Request.QueryString["PhoneNo"]);
                gvDriver.DataBind();
            }

        }
    }

    public DataTable GetDataWithConnectionString(string cmd, string connectionString)
    {
        DataTable dt = new System.Data.DataTable();
        using (SqlConnection connection = new SqlConnection(connectionString))
        {
            SqlCommand command = new SqlCommand(cmd, connection);
            connection.Open();
            // Load reads every row before the connection closes, so the returned table outlives
            // the connection.
            dt.Load(command.ExecuteReader());
            connection.Close();
        }

        return dt;
    }

    private DataTable GetDataWithConnectionString(string cmd, string connectionString, string phoneNo)
    {
        DataTable dt = new System.Data.DataTable();
        using (SqlConnection connection = new SqlConnection(connectionString))
        {
            SqlCommand command = new SqlCommand(cmd, connection);
            // The phone number travels as a parameter and is never spliced into the SQL text.
            command.Parameters.AddWithValue("@PhoneNo", phoneNo);
            connection.Open();
            dt.Load(command.ExecuteReader());
            connection.Close();
        }

        return dt;
    }
}
