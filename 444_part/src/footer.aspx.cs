/*
 * Fills the footer on load with a developer credit link and a licence status. Demo copies show the
 * demo label and a day count, while other copies show days only in the last 30 days or after
 * expiry. A software type of "3" then marks the label as rental.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvveMex.Web.CommonClasses;

public partial class Footer : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        HyperLink1.NavigateUrl = FunctionClassObj.DevelopedByWebsite();
        HyperLink1.Text = "Developed By " + FunctionClassObj.DevelopedBy();

        // Filled through the ref argument of the demo check and read again after both branches.
        string soft_Type = null;
        if (FunctionClassObj.isDemoCopyOfSoftware(ref soft_Type))
        {
            Demo_Copy.Visible = true;

            if (FunctionClassObj.AMCExpiringDays() >= 0)
            {
                lblRemainingDays.Text = " Remaining Days " + FunctionClassObj.AMCExpiringDays();
            }
            else
            {
                // A negative count means days since expiry, so -5 shows as expired 5 day(s) back.
                lblRemainingDays.Text = "Your Software has already expired " + (FunctionClassObj.AMCExpiringDays() * -1) + " day(s) back.";
            }
        }
        else
        {
            // Above 30 days neither branch runs and the label is left unchanged.
            if ((FunctionClassObj.AMCExpiringDays() <= 30) && (FunctionClassObj.AMCExpiringDays() >= 0))
            {
                lblRemainingDays.Text = " Software Remaining Days " + FunctionClassObj.AMCExpiringDays();
            }
            else if (FunctionClassObj.AMCExpiringDays() < 0)
            {
                lblRemainingDays.Text = "Your Software has already expired " + (FunctionClassObj.AMCExpiringDays() * -1) + " day(s) back.";
            }
        }
        // Runs after both branches, so a rental shows the label even for non-demo copies.
        if (soft_Type == "3")
        {
            Demo_Copy.Visible = true;
            Demo_Copy.Text = "On Rental";
        }
    }
}
