/*
 * Captures an enquiry for a customer against the master record named in the MasterId query string.
 * On first load it reads that record's phone number from a per-process master table chosen by the
 * session's pid and fills the referee number. It then binds the state and model lists. The state,
 * district, tehsil and village lists cascade: each selection rebinds the next list, filtered by
 * every selection above it, and picking a village stores its ID in a hidden field. Saving checks
 * the mobile number, rejects a customer number already stored, inserts one row and closes the
 * window.
 */
using System;
using System.Data;

public class Escort_ATLEnquiryCapturingForm : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox txtcustname;
    protected System.Web.UI.WebControls.Label Label10;
    protected System.Web.UI.WebControls.TextBox txtcustno;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox txtrefreename;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.TextBox txtrefreeno;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.DropDownList ddlstate;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.DropDownList ddldistrict;
    protected System.Web.UI.WebControls.Label Label6;
    protected System.Web.UI.WebControls.DropDownList ddltehshil;
    protected System.Web.UI.WebControls.Label Label7;
    protected System.Web.UI.WebControls.DropDownList ddlvillage;
    protected System.Web.UI.WebControls.HiddenField hiddnVillage_ID;
    protected System.Web.UI.WebControls.Label Label11;
    protected System.Web.UI.WebControls.DropDownList ddlmodelinterested;
    protected System.Web.UI.WebControls.Button btnsave;
    protected System.Web.UI.WebControls.Label lblerror;
    protected System.Web.UI.WebControls.Label lblsuccess;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Turns any value into text for a quoted SQL literal by doubling each single quote, so O'Neil
    /// becomes O''Neil. Null gives an empty string. Every value spliced into the queries below goes
    /// through it.
    /// </summary>
    private static string SqlText(object value)
    {
        return value == null ? string.Empty : value.ToString().Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // This branch runs only on the first request, so a postback does not rebind the lists or
        // reset the user's selections.
        if (!IsPostBack)
        {
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != string.Empty)
            {
                // The session's pid picks which Process_<pid>_Master table is read, and the same
                // pid is stored with the saved enquiry.
                string pid = Session["pid"].ToString();

                DataTable dt = FunctionClassObj.GetData("SELECT Phone_No FROM Process_" + pid + "_Master WHERE Master_Id='"
                    + SqlText(Request.QueryString["MasterId"]) + "'");

                txtrefreeno.Text = dt.Rows[0]["Phone_No"].ToString();
            }
            else
            {
                lblerror.Text = "Master_Id not found";
                lblerror.Focus();
                // Returning here leaves the state and model lists unbound, so without a MasterId
                // the form cannot be filled in.
                return;
            }

            FunctionClassObj.BindDropDown(ref ddlstate, "SELECT DISTINCT STATENAME,STATENAME FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER Order by 1");
            FunctionClassObj.BindDropDown(ref ddlmodelinterested, "SELECT  MM_PKModelID,MM_ModelName, MM_ModelName FROM melnorio.pelteto.dbo.ADM_MstMktModel WHERE MM_FKMakeID = 11 and MM_Status = 'A' ORDER BY 1");
        }
    }
    protected void btnsave_Click(object sender, EventArgs e)
    {
        try
        {
            // The checks run in order: mobile format first, then duplicate customer number. Each
            // failure shows a message and stops before any insert.
            if (FunctionClassObj.IsMobileNo(txtcustno.Text) == false)
            {
                lblerror.Text = "Invalid Mobile No.";
                txtcustno.Focus();
                return;
            }

            DataTable dt = FunctionClassObj.GetData("SELECT SNO,CUST_NO FROM ATL_EnquiryCapturing_Form WHERE CUST_NO='" + SqlText(txtcustno.Text) + "'");
            if (dt.Rows.Count > 0)
            {
                lblerror.Text = "Customer No already exists !!";
                lblerror.Focus();
                return;
            }

            // Village_ID holds whatever the village handler last stored, or an empty value after
            // an upper list was reset. The capturing agent and pid come from session, and the
            // insert time comes from the database's GETDATE().
            FunctionClassObj.ExecuteCommand("INSERT INTO ATL_EnquiryCapturing_Form(Cust_Name,Cust_No,Refree_Name,Refree_No,State,District,Tehshil,Village_ID,Village,Model_Interested,Model_Interested_ID,Enquiry_CapturedBy,Insert_Date,p_ID,Master_ID) values('"
                + SqlText(txtcustname.Text) + "','" + SqlText(txtcustno.Text) + "','" + SqlText(txtrefreename.Text) + "','" + SqlText(txtrefreeno.Text) + "','"
                + SqlText(ddlstate.SelectedValue) + "','" + SqlText(ddldistrict.SelectedValue) + "','" + SqlText(ddltehshil.SelectedValue) + "','"
                + SqlText(hiddnVillage_ID.Value) + "','" + SqlText(ddlvillage.SelectedValue) + "','" + SqlText(ddlmodelinterested.SelectedValue) + "', '" + SqlText(ddlmodelinterested.SelectedItem.Text) + "','"
                + SqlText(Session["Agent_Name"]) + "',GETDATE(),'" + SqlText(Session["pid"].ToString()) + "','" + SqlText(Request.QueryString["MasterId"]) + "')");

            lblsuccess.Text = "Record Saved Successfully!!";
            // The close-window script is registered only when the insert did not throw.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
        }
        catch (Exception ex)
        {
            // Any failure in a lookup or the insert is shown as its message rather than
            // propagated.
            lblerror.Text = ex.Message;
        }
    }

    protected void ddlstate_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is treated as the unselected entry. Choosing it moves the lower lists back to
        // their first item and clears the village ID; it does not rebind or empty those lists.
        if (ddlstate.SelectedIndex > 0)
        {
            FunctionClassObj.BindDropDown(ref ddldistrict, "SELECT DISTINCT DISTRICT,DISTRICT FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER  WHERE STATENAME='" + SqlText(ddlstate.SelectedValue) + "' Order by 1");
        }
        else
        {
            ddldistrict.SelectedIndex = ddltehshil.SelectedIndex = ddlvillage.SelectedIndex = 0;
            hiddnVillage_ID.Value = "";
        }
    }
    protected void ddldistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddldistrict.SelectedIndex > 0)
        {
            // Filters by state and district together, so the tehsils listed match the current pair
            // of selections.
            FunctionClassObj.BindDropDown(ref ddltehshil, "SELECT DISTINCT TEHSILNAME,TEHSILNAME FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER  WHERE STATENAME='"
                + SqlText(ddlstate.SelectedValue) + "' and DISTRICT='" + SqlText(ddldistrict.SelectedValue) + "' ORDER BY 1");
        }
        else
        {
            ddlvillage.SelectedIndex = ddltehshil.SelectedIndex = 0;
            hiddnVillage_ID.Value = "";
        }
    }
    protected void ddltehshil_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddltehshil.SelectedIndex > 0)
        {
            FunctionClassObj.BindDropDown(ref ddlvillage, "SELECT DISTINCT VILLAGE,VILLAGE FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER  WHERE STATENAME='" + SqlText(ddlstate.SelectedValue) + "' and DISTRICT='"
                + SqlText(ddldistrict.SelectedValue) + "' AND TEHSILNAME='" + SqlText(ddltehshil.SelectedValue) + "' ORDER BY 1");
        }
        else
        {
            ddlvillage.SelectedIndex = 0;
            hiddnVillage_ID.Value = "";
        }
    }
    protected void ddlvillage_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The village ID is resolved from all four selected names, and only the first matching row
        // is used. If nothing matches, the hidden field keeps its previous value.
        DataTable dt = FunctionClassObj.GetData("SELECT VILLAGEID FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER where STATENAME='"
            + SqlText(ddlstate.SelectedValue) + "' and DISTRICT='" + SqlText(ddldistrict.SelectedValue) + "' and TEHSILNAME='"
            + SqlText(ddltehshil.SelectedValue) + "' and VILLAGE='" + SqlText(ddlvillage.SelectedValue) + "'");

        if (dt.Rows.Count > 0)
        {
            hiddnVillage_ID.Value = dt.Rows[0]["VILLAGEID"].ToString();
        }
    }

    /// <summary>
    /// Only sets or clears the error label; the number itself is checked on save.
    /// </summary>
    protected void txtcustno_TextChanged(object sender, EventArgs e)
    {
        if (txtcustno.Text != "")
            lblerror.Text = "";
        else
            lblerror.Text = "Customer No Required!";
    }
}
