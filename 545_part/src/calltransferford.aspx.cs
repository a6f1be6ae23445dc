using System;
using Newtonsoft.Json;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class CallTransferLanromex : MyDataPage
{
    //Copies the combined First Name and Last Name into the customer name fields of the page
    public void UpdateName()
    {
        // Stays empty if neither name box is found, so the three target fields are then set to an
        // empty string rather than left alone.
        string strName = String.Empty; 
        //updating the Name
        TextBox1 = (TextBox)Page.FindControl("FirstName");
        // The cast throws if a control with this ID exists but isn't a TextBox.
        if (TextBox1 != null)
        {
            strName = TextBox1.Text;
        }
        TextBox1 = (TextBox)Page.FindControl("LastName");
        if (TextBox1 != null)
        {
            // The space is added even when FirstName is missing or blank, so "Smith" alone becomes
            // " Smith".
            strName = strName + " " + TextBox1.Text;
        }
        //Updating the control data
        TextBox1 =(TextBox) Page.FindControl("Customer_Name");
        if (TextBox1 != null)
        {
            TextBox1.Text = strName;
        }
        TextBox1 = (TextBox)Page.FindControl("Closing_Customer_Name");
        if (TextBox1 != null)
        {
            TextBox1.Text = strName;
        }
        TextBox1 = (TextBox)Page.FindControl("Customer_Name_Feedback");
        if (TextBox1 != null)
        {
            TextBox1.Text = strName;
        }
    }

}
