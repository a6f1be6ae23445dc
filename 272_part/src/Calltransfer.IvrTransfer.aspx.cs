using System;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using RestSharp;

// The part of 272_part/src/Calltransfer.aspx.cs that the built CallTransfer (511_CallBack) lacks: the IVR transfer (the
// plan's offer row written to ZENBEZA_IVR_Obritia, the call sent to the PBX's ARI IVR, settings ZenbezaPbxApiUrl and ZenbezaPbxApiAuthorization).
public partial class CallTransfer
{
    protected void btncallARIAPi_Click(object sender, EventArgs e)
    {
        try
        {


            if (((DropDownList)Page.FindControl("IVR_Language")).SelectedIndex <= 0)
            {
                DisplayMessage("IVR Language reqired");
                ((DropDownList)Page.FindControl("IVR_Language")).Focus();
                return;
            }

            if (((DropDownList)Page.FindControl("Product_Model")).SelectedIndex <= 0)
            {
                DisplayMessage("Product Modal reqired");
                ((DropDownList)Page.FindControl("Product_Model")).Focus();
                return;
            }
            if (((DropDownList)Page.FindControl("Product_Amount")).SelectedIndex <= 0)
            {
                DisplayMessage("Product Amount reqired");
                ((DropDownList)Page.FindControl("Product_Amount")).Focus();
                return;
            }
            if (((DropDownList)Page.FindControl("EMI_Tenure")).SelectedIndex <= 0)
            {
                DisplayMessage("EMI Tenure reqired");
                ((DropDownList)Page.FindControl("EMI_Tenure")).Focus();
                return;
            }
            // For process 17, EMI_Amount is a drop-down; for other processes the same control ID
            // is a text box, so the cast must match the process.
            if (lblprocessid.Text== "17")
            {
                if (((DropDownList)Page.FindControl("EMI_Amount")).SelectedIndex <= 0)
                {
                    DisplayMessage("EMI Amount reqired");
                    ((DropDownList)Page.FindControl("EMI_Amount")).Focus();
                    return;
                }
            }
            else
            {
                // Only an empty string is rejected here; a value of spaces passes.
                if (((TextBox)Page.FindControl("EMI_Amount")).Text == "")
                {
                    DisplayMessage("EMI Amount reqired");
                    ((TextBox)Page.FindControl("EMI_Amount")).Focus();
                    return;
                }

            }

            string emiamt ="";
            string producamt = ((DropDownList)Page.FindControl("Product_Amount")).SelectedValue;
            string emitenure = ((DropDownList)Page.FindControl("EMI_Tenure")).SelectedValue;
            string productmodal = ((DropDownList)Page.FindControl("Product_Model")).SelectedValue;
            string ivrlang = ((DropDownList)Page.FindControl("IVR_Language")).SelectedValue;
            
            if (lblprocessid.Text == "17")
            {
                emiamt = ((DropDownList)Page.FindControl("EMI_Amount")).SelectedValue;
            }
            else
            {
                emiamt = ((TextBox)Page.FindControl("EMI_Amount")).Text;
            }



            // The offer row is written before the phone system is called, so it exists even when
            // the transfer is not accepted.
            FunctionClassObj.ExecuteScalarString("INSERT INTO ZENBEZA_IVR_Obritia(LOG_Date,CRMUID,PID,MasterId,PlanValue,ProductName,EMI_Tenure,Amount,ExtNo,PhoneNo,IVRLanguage,AgentName,IP_addr,CID) VALUES(" +
                "GETDATE(),'" + SqlText(lblCRM_Unique_ID.Text) + "','" + SqlText(lblprocessid.Text) + "','" + FunctionClassObj.StringToInt(Master_Id.Text) + "','" + SqlText(producamt) + "','" + SqlText(productmodal) + 
                "','" + SqlText(emitenure) + "','" + SqlText(emiamt) + "','" + SqlText(txtExtensionNo.Text) + "','" + SqlText(Phone_No.Text.Trim()) + "','" + SqlText(ivrlang) + "','" + SqlText(lblagentName.Text) + "','" + SqlText(RequestingComputer()) + "','"+ SqlText(lblCampaignId.Text) + "');SELECT SCOPE_IDENTITY()");



            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["ZenbezaPbxApiUrl"]);
            client.Timeout = -1;
            var request = new RestRequest(RestSharp.Method.POST);
            request.AddHeader("Content-Type", "text/plain");
            request.AddHeader("Authorization", System.Configuration.ConfigurationManager.AppSettings["ZenbezaPbxApiAuthorization"]);
            var data = new
            {
                endpoint = "ari",
                callerId = txtExtensionNo.Text,
                app = "ari-ivr"
            };


            request.AddParameter("application/json", JsonConvert.SerializeObject(data), ParameterType.RequestBody);

            IRestResponse response = client.Execute(request);
            DisplayMessage("IVR Resp:"+ response.Content);
            dynamic result = JsonConvert.DeserializeObject<dynamic>(response.Content);


            // A conf_no in the reply means the transfer was accepted; the button is disabled so
            // the same page state cannot send the call a second time.
            if (result.conf_no !=null)
            {
                btncallARIAPi.Enabled = false;
                btncallARIAPi.ToolTip = result.conf_no;
                DisplayMessage("Call Transfer to IVR");
            }
            else
            {
                DisplayMessage("IVR Resp:" + response);
            }


        }
        catch (Exception ex)
        {
            DisplayMessage("Call transfer to IVR failed: " + ex.Message);
        }


    }
}
