// CallAPI of the after-save hook: sends the call's times, duration and callback to the CRM's phone-call activity.
using System;
using System.Data;
using Newtonsoft.Json;
using RestSharp;

public partial class Evladex_Choice_Process_choiceaftersave
{
    public void CallAPI(DataTable dt)
    {
        string token = GetToken();
        if (token == "") return;
        DataRow row = dt.Rows[0];
        var client = new RestClient(string.Format(DataAPI, row["PhoneCallActivityID"]));
        var request = new RestRequest(RestSharp.Method.PATCH);
        request.AddHeader("Authorization", "Bearer " + token);
        request.AddParameter("application/json", JsonConvert.SerializeObject(new
        {
            actualstart = row["s_time"].ToString(),
            actualend = row["E_time"].ToString(),
            actualdurationminutes = row["durn"],
            iscallback = row["iscallback"].ToString(),
            callbacktime = row["Callback_time"].ToString(),
            crm_unique_id = row["Crm_unique_Id"].ToString(),
            refno = RefNo
        }), ParameterType.RequestBody);
        IRestResponse response = client.Execute(request);
        Response.Write(response.StatusCode + " " + response.Content);
    }
}
