/*
 * Builds every number that differs from a valid 10-digit input in exactly one of its last six
 * digits, shows them in the grid and exports the grid as an Excel file named after the number.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Admin_AutoGenerateNo : MyDataPage
{

    /// <summary>
    /// The empty override skips the base check that a control sits inside a server form, which lets
    /// the grid render for export.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    #region Code Button
    protected void btnGenerateNo_Click(object sender, EventArgs e)
    {
        if ((FunctionClassObj.IsPhoneNo(MobileNo.Text.Trim()) == true) && (MobileNo.Text.Length == 10))
        {
            gvMobile.DataSource = AutoMobileNo(MobileNo.Text);
            gvMobile.DataBind();
            ExportData(gvMobile, MobileNo.Text + ".xls", "Excel");
        }
        else
        {
            DisplayMessage("Mobil No not valid !");
        }
    }

    public DataTable AutoMobileNo(string mobileNo)
    {
        dtTemp.Columns.Add("Phone_No");
        string[] arrMobileNo = ArrMobile(mobileNo).Split(' ');
        // Positions 9 down to 4 give nine variants each, 54 rows in all; for 9876543210, position
        // 9 gives 9876543211 to 9876543219.
        for (int j = 9; j > 3; j--)
        {
            int i = 0;
            int y = Convert.ToInt32(arrMobileNo[j].ToString());
            while (i < 10)
            {
                if ((y != i))
                {
                    DataRow dr = dtTemp.NewRow();
                    arrMobileNo[j] = i.ToString();
                    dr["Phone_No"] = string.Join("", arrMobileNo);
                    dtTemp.Rows.Add(dr);
                    dtTemp.AcceptChanges();
                }
                i++;
                // Restoring the original digits keeps each variant to one changed position.
                arrMobileNo = ArrMobile(mobileNo).Split(' ');
            }
        }
        return dtTemp;
    }

    public string ArrMobile(string MobileNo)
    {
        // Spacing the digits makes Split(' ') yield one entry per character, so "98" becomes "9
        // 8".
        string arr = "";
        char c;
        string str = MobileNo;
        for (int i = 0; i < str.Length; i++)
        {
            c = str[i];
            arr += c + " ";
        }
        return arr.Trim();
    }
    #endregion


}
