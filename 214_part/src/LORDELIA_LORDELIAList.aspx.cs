/*
 * Looks up branch_master rows whose branch_id equals the ClientId query-string value and shows
 * them in a grid, with one label carrying all status text. Page_Load clears the label, then calls
 * Getdata only when ClientId is present; Getdata runs a parameterized query, binds the result and
 * reports empty results or any exception in that label.
 */
using System;

public partial class LORDELIA_LORDELIAList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.DataGrid dgvResult;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        lblMessage.Text = "";
        if (Request.QueryString["ClientId"] != null)
        {
            Getdata(Request.QueryString["ClientId"].ToString());
        }
        else
        {
            lblMessage.Text = "Client id required.";
        }
    }

    public void Getdata( string CLIENTID)
    {
        try
        {
           
            string Strqu = "Select * from branch_master where branch_id=@branch_id";
            String str = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(str))
            {


                con.Open();
                System.Data.DataTable DTHISTORY = new System.Data.DataTable();
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(Strqu, con);
                // The value travels as a SQL parameter, not as part of the query text.
                da.SelectCommand.Parameters.AddWithValue("@branch_id", (object)CLIENTID ?? DBNull.Value);
                da.Fill(DTHISTORY);
                dgvResult.DataSource = DTHISTORY;
                dgvResult.DataBind();
                // The grid is bound before this check, so zero rows still renders an empty grid
                // beside the message.
                if (DTHISTORY.Rows.Count == 0)
                {
                    lblMessage.Text = "No information found!!";
                }
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
        }
    }
}
