/*
 * Records a carrier's SMS delivery status sent in the query string and attaches it to the matching
 * process record. Page_Load checks the inputs and stores the raw reply in Mgage_response. It then
 * calls GetData to find the newest-eligible SMS_Log entry for that number from the last three
 * days. It writes the status onto that master row and adds a log row. A plain-text body reports
 * the outcome to the caller.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class LANROMEX_mgageServiceResponse : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// PID picks the process tables that are written, so with "190" the update targets
    /// Process_190_Master and the log goes to PROCESS_190_LOG.
    /// </summary>
    string PID = "190";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both checks return before any connection is opened, so a request missing mnumber or
        // carrierstatus only gets the message text.
        if (Request.QueryString["mnumber"] == null || Request.QueryString["mnumber"].ToString() == "")
        {
            Response.Write("PhoneNo required");
            return;
        }
        if (Request.QueryString["carrierstatus"] == null || Request.QueryString["carrierstatus"].ToString() == "")
        {
            Response.Write("Please provide Rating");
            return;
        }

        SqlCommand cmd = new SqlCommand();
        SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ToString());

        try
        {
            myConnection.Open();

            string CmdString = "INSERT INTO Mgage_response(Phone_No,Response,SubmitDate,date) VALUES (@PhoneNo,@Response,@SubmitDate,GETDATE())";
            cmd = new SqlCommand(CmdString, myConnection);
            // The first two characters are dropped, so "911234567890" is stored as "1234567890"; a
            // value shorter than two characters makes Substring throw.
            cmd.Parameters.AddWithValue("@PhoneNo", Request.QueryString["mnumber"].ToString().Replace("'", "").Substring(2));
            cmd.Parameters.AddWithValue("@Response", Request.QueryString["carrierstatus"].ToString().Replace("'", ""));
            // submitdt is optional, and an empty string is stored when it is absent.
            cmd.Parameters.AddWithValue("@SubmitDate", (object)Request.QueryString["submitdt"] ?? "");
            cmd.ExecuteNonQuery();

            string Master_ID = "";
            // GETDATE()-3 limits the search to the last three days; TOP 1 has no ORDER BY, so any
            // one matching row may be returned.
            DataTable dt1 = GetData("SELECT TOP 1 MID FROM SMS_Log WHERE Phone_No=@PhoneNo AND Log_date>=GETDATE()-3",
                new SqlParameter("@PhoneNo", Request.QueryString["mnumber"].ToString().Replace("'", "").Substring(2)));
            if (dt1.Rows.Count > 0)
            {
                Master_ID = dt1.Rows[0]["MID"].ToString();
            }

            if (Master_ID != "")
            {
                cmd = new SqlCommand("UPDATE Process_" + PID + "_Master Set SMS_Response=@Response WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_ID), myConnection);
                cmd.Parameters.AddWithValue("@Response", Request.QueryString["carrierstatus"].ToString().Replace("'", ""));
                int results = Convert.ToInt32(cmd.ExecuteNonQuery());

                // The log row is inserted whether or not the update matched a row.
                cmd = new SqlCommand("INSERT INTO PROCESS_" + PID + "_LOG (Master_Id,Start_Time,End_Time,CallType,CallStatus) VALUES(" + FunctionClassObj.StringToInt(Master_ID) + ",GETDATE(),GETDATE(),'CUSTOMER','SMS Feedback')", myConnection);
                cmd.ExecuteNonQuery();

                // results is the affected row count, and only exactly one counts as success.
                if (results == 1)
                {
                    Response.Write("OK");
                }
                else
                {
                    Response.Write("phone no not found");
                }
            }
            else
            {
                Response.Write("No record found");
            }
        }
        finally
        {
            // The finally block releases the connection even when a query throws.
            myConnection.Dispose();
        }
    }

    private DataTable GetData(string sqlCmd, params SqlParameter[] parameters)
    {
        DataTable gdt = new DataTable();

        string ipAddress = Request.ServerVariables["remote_addr"].ToString();
        using (SqlConnection gmyConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ToString()))
        {
            try
            {
                gmyConnection.Open();
                SqlDataAdapter gda = new SqlDataAdapter(sqlCmd, gmyConnection);
                if (parameters != null)
                {
                    gda.SelectCommand.Parameters.AddRange(parameters);
                }
                // A failed query is swallowed, so an empty table comes back and Page_Load reports
                // "No record found".
                gda.Fill(gdt);
            }
            catch (Exception)
            {
                gmyConnection.Close();
            }
            finally
            {
                gmyConnection.Close();
            }
            return gdt;
        }
    }
}
