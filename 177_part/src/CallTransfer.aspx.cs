/*
 * Checks a phone number against a proposal before a call transfer. The proposal number is read
 * from the process's master table and sent with the phone number to a page on the same site. A
 * failure answer is shown to the user, and the check returns false.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Web.Configuration;
using System.Net.Mail;
using Newtonsoft.Json;

public partial class CallTransfer : MyDataPage
{
    // The proposal number's column in the process master (as AgentConsole reads it) and the Dolphin API's last answer.
    string PurposalNoFiledName = "proposalNo", DolphinAPIResponse = "";

    public bool ChecknoFromDolphinApi(string PhoneNo,string masterID)
    {
        string purposalNumber = FunctionClassObj.ExecuteScalarString("SELECT " + PurposalNoFiledName + " FROM Process_" + lblprocessid.Text + "_Master WHERE Master_id=" + FunctionClassObj.StringToInt(masterID));
        // The URL uses the current request's scheme and host, so the check always calls this same
        // site.
        DolphinAPIResponse = FunctionClassObj.ExecuteURLInBackground(Request.Url.Scheme + "://" + Request.Url.Authority + "/Evladex/Taltatra/dolphinapi.aspx?PhoneNo=" + PhoneNo + "&proposalNumber=" + purposalNumber);
        // Only an answer containing this marker counts as failure; any other answer returns true.
        if (DolphinAPIResponse.Contains("SANfailed"))
        {
            dynamic apiresponse = JsonConvert.DeserializeObject(DolphinAPIResponse);
            // A failure answer carries its message either in the payload's msgInfo or in a
            // top-level msg field.
            if (apiresponse.apiresponse.payload != null)
            {
                DisplayMessage((apiresponse.apiresponse.payload.response.msgInfo.msgDescription).ToString());
                return false;
            }
            else
            {
                DisplayMessage((apiresponse.apiresponse.msg).ToString());
                return false;
            }
        }
        return true;
    }
}
