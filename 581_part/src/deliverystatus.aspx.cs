/*
 * Searches delivery records by phone or policy number. The button handler builds a WHERE clause
 * from the two text boxes, passes the full SELECT to GetData on the page's FunciotnClass instance,
 * and binds the returned table to the grid. Page_Load hides the message label on every request, so
 * DisplayMessage text shows only on the postback that set it.
 */
using System;
using System.Web.UI.WebControls;

public partial class DeliveryStatus : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();    
    

    protected void Page_Load(object sender, EventArgs e)
    {        
        lblMessage.Visible = false;        
        
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {

            string sQuery = "";
            if (!string.IsNullOrEmpty(txtPhoneNo.Text.Trim()))
            {
                // Matches are substrings: typing 555 finds any Phone_No containing 555.
                // Apostrophes are removed, so the typed text cannot end the quoted literal.
                sQuery = " WHERE Phone_No LIKE '%" + txtPhoneNo.Text.Trim().Replace("'", "") + "%'";
            }
            if (!string.IsNullOrEmpty(txtPolicyNo.Text.Trim()))
            {
                if (string.IsNullOrEmpty(sQuery))
                {
                    sQuery = " WHERE Policy_No LIKE '%" + txtPolicyNo.Text.Trim().Replace("'", "") + "%'";
                }
                else
                {
                    // When both boxes are filled, rows matching either number are returned,
                    // because the conditions are joined with OR.
                    sQuery = sQuery + " OR Policy_No LIKE '%" + txtPolicyNo.Text.Trim().Replace("'", "") + "%'";
                }
            }
            
            // An empty clause means both boxes were blank after trimming, so no query runs.
            if (string.IsNullOrEmpty(sQuery))
            {
                DisplayMessage("Either phone no. or policy no. is required to search record(s).");
            }
            else
            {

                System.Data.DataTable dt = FunciotnClassObj.GetData("SELECT [Phone_No],[Policy_No],[Proposer_Name],[Policy_Booked_Date],[Product_Name],[Premium],[Agent],[POD_NO],[Dispatch_Date],[Delivery_Status],[Courier_Comp],[courier_contact] FROM Process_5_Master " + sQuery);
                if (dt.Rows.Count == 0)
                {
                    DisplayMessage("Sorry!! No record(s) found.");
                }
                // The table is bound even when it has no rows, so earlier results in the grid are
                // replaced.
                gvLogTable.DataSource = dt;
                gvLogTable.DataBind();
            }

        }
        catch (Exception ex)
        {
            DisplayMessage("Error : " + ex.Message);
        }
    }

    protected void DisplayMessage(string sMessage)
    {
        lblMessage.Visible = true;
        lblMessage.Text = sMessage;
    }
}
