/*
 * Handles the status button click, calling CheckPaymentStatus only when a transaction id was
 * entered.
 */
using System;
using System.Web.SessionState;

public partial class BELSANIA_BELSANIAPayU : MyDataPage, IRequiresSessionState
{
    protected void btnCheckStatus_Click(object sender, EventArgs e)
    {
        // Whitespace counts as entered; only an exactly empty box shows the message.
        if ( trxid.Text != "" )
           CheckPaymentStatus();
        else
            ltrPmtStatus.Text =  "No Transaction Id found";
    }    
}
