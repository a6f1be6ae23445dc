using System;
using System.Data;

// What 391_part's copy of CallTransfer adds, moved out of it: the OmniLog page method (a call's chat/social
// messages) and the Evvatra dialer calls made on break, dial, hang-up and mute when the process uses Evvatra.
public partial class CallTransfer
{
    garterix garterixObj = new garterix();
    // The outgoing caller id (DID) shown on the page, which the Evvatra dial sends.
    protected global::System.Web.UI.WebControls.Label did_no_out;

    private static bool IsSafeName(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        foreach (char c in value)
        {
            if (!char.IsLetterOrDigit(c) && c != '_')
            {
                return false;
            }
        }
        return true;
    }

    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod]
    public static string OmniLog(string LogId, string PId)
    {
        try
        {
            DataTable dtnew = new DataTable();
            FunciotnClass FunctionClassObj = new FunciotnClass();
            if (LogId != "" && IsSafeName(PId))
            {
                dtnew = FunctionClassObj.GetData("select * from process_" + PId + "_Omni where logid='" + SqlText(LogId) + "'");
            }

            if (dtnew.Rows.Count > 0)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(dtnew);
            }
            else
            {
                return "101";//no data found.
            }
        }
        catch (Exception)
        {
            return "401";//server error
        }
    }

    public void CallEvvaTraFunctions(string PhoneNo, string state)
    {
        int useEvvatra = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WHERE PID=" + lblprocessid.Text);
        if (useEvvatra == 1)
        {
            if (state == "Dial")
            {
                string dialResult = garterixObj.DialNo(txtExtensionNo.Text, PhoneNo, did_no_out.Text, lblprocessid.Text);
                if (!dialResult.Contains("success"))
                {
                    ErrorMessage.Text = dialResult;
                    if (dialResult.Contains("DND"))
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE ADMIN_EXTENTION_MASTER SET ext_hangup_cause='-1' WHERE Extention_No='" + SqlText(txtExtensionNo.Text) + "'");
                    }
                }
            }
            else if (state == "Hangup")
            {
                garterixObj.HangupCall(txtExtensionNo.Text, lblprocessid.Text);
            }
            else if (state == "Mute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "mute", lblprocessid.Text);
            }
            else if (state == "UnMute")
            {
                garterixObj.MuteUnmuteCall(txtExtensionNo.Text, "unmute", lblprocessid.Text);
            }
            else if (state == "Break")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "break", lblprocessid.Text);
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(txtExtensionNo.Text, lblCampaignName.Text, "ready", lblprocessid.Text);
            }
        }
    }
}
