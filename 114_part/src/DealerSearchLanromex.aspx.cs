/*
 * Lets a user pick a state and a city, lists matching dealers from Process_164_Master in a grid,
 * and records each checked dealer against a customer id taken from the query string. On first load
 * it asks the helper to create Dealer_Request, keeps the encoded Master_Id in a label, then fills
 * the state list and the cities for the first selected state. Changing the state refills cities
 * and the grid, and changing the city refills the grid. Submit reads the id back from the label
 * and inserts one Dealer_Request row per checked grid row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class DealerSearchLanromex : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FunciotnClassObj.CreateTable("Dealer_Request", "Customer_Id Int,Dealer_Id Int,Dealer_Code Varchar(30),Request_Time Datetime NOT NULL Default(GETDATE())");
            if (Request.QueryString["Master_Id"] != null)
            {
                // The label carries the id across postbacks, since btnSubmit_Click reads it back
                // from here.
                lblMasterId.Text = HttpUtility.HtmlEncode(Request.QueryString["Master_Id"].ToString());
            }
            FunciotnClassObj.BindDropDown(ref ddlStateMaster, "SELECT DISTINCT State,State FROM Process_164_Master WHERE State IS NOT NULL ORDER BY 1");
            // This must run after the state list is bound, because it filters on that list's
            // selected value.
            FunciotnClassObj.BindDropDown(ref ddlCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + SqlText(ddlStateMaster.SelectedValue) + "' ORDER BY 1");
        }
    }

    protected void ddlStateMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunciotnClassObj.BindDropDown(ref ddlCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + SqlText(ddlStateMaster.SelectedValue) + "' ORDER BY 1");
        BindDealerDetails();
    }
    protected void ddlCityMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindDealerDetails();
    }
    protected void BindDealerDetails()
    {
        // The 'PIN ' + Pincode part yields NULL when Pincode is NULL, so ISNULL drops the whole
        // PIN text; for example, Pincode 400001 gives "PIN 400001".
        System.Data.DataTable DetailsTable = FunciotnClassObj.GetData("SELECT Master_Id,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ' ' + ISNULL(City,'') + ' '  + ISNULL(State,'') + ' ' + ISNULL('PIN ' + Pincode,'') [Address],Dealer_Principals_Name,Dealer_Principal_Mob_No FROM Process_164_Master WHERE City = '" + SqlText(ddlCityMaster.SelectedValue) + "' AND State = '" + SqlText(ddlStateMaster.SelectedValue) + "' ORDER BY 1");
        gvData.DataSource = DetailsTable;
        gvData.DataBind();
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // Nothing is inserted unless the label's text converts to a positive number.
            if (FunciotnClassObj.StringToInt(lblMasterId.Text) > 0)
            {
                for (int i = 0; i < gvData.Rows.Count; i++)
                {
                    // Get the checkbox for the current row
                    CheckBox chk = (CheckBox)gvData.Rows[i].FindControl("CheckBox2");
                    if (chk != null && chk.Checked)
                    {
                        int dealerId;
                        // The dealer id is carried in the checkbox's ToolTip, and rows whose
                        // tooltip is not an integer are skipped without notice.
                        if (int.TryParse(chk.ToolTip, out dealerId))
                        {
                            FunciotnClassObj.ExecuteCommand("INSERT INTO Dealer_Request(Customer_Id,Dealer_Id) Values(" + FunciotnClassObj.StringToInt(lblMasterId.Text) + "," + dealerId + ");");
                        }
                    }
                }
                // This message appears even when no row was checked.
                lblMessage.Text = "Details submited successfully!!";
            }
            else
            {
                lblMessage.Text = "Invalid Master Id!!";
            }
        }
        catch (Exception ex)
        {
            // The first failing call ends the loop, so the remaining checked rows are not
            // inserted.
            lblMessage.Text = "Error :" + ex.Message;
        }
    }

    private static string SqlText(string value)
    {
        // Each single quote is doubled, so O'Neil becomes O''Neil inside the SQL literal, and null
        // becomes an empty string.
        return value == null ? string.Empty : value.Replace("'", "''");
    }
}
