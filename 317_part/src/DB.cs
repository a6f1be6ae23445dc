// MSSQL.DB: the dialer database helper that External_API_Json calls, written from its calls: it runs the dialer's
// SQL on the connection string "DialerConnectionString" of web.config.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace MSSQL
{
    public class DB
    {
        static string ConnectionString { get { return ConfigurationManager.ConnectionStrings["DialerConnectionString"].ConnectionString; } }

        // All result sets of the batch, the command waiting up to the given seconds.
        public DataSet executeMultiMinPool(string sql, int timeout = 30)
        {
            DataSet ds = new DataSet();
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con) { CommandTimeout = timeout })
                new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }

        public DataTable GetDTMinPool(string sql, int timeout = 30)
        {
            DataSet ds = executeMultiMinPool(sql, timeout);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        // The first column of the first row as text ("" when there is none).
        public string executeScalar(string sql)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        public int executeScalarInt(string sql)
        {
            string value = executeScalar(sql);
            return value == "" ? 0 : Convert.ToInt32(value);
        }
    }
}
