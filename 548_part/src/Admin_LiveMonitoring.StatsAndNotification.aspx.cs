using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Services;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;

// What 548's copy of the page lacks, moved from the left-out copies: the CPU/RAM and connected/not-connected page
// methods (313_part), and the push of an agent's notification through Firebase (038_part).
public partial class Admin_LiveMonitoring
{
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    private static string SafeId(string value)
    {
        long id;
        return long.TryParse(value, out id) ? value.Trim() : "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatusPest(string[] ProcessName, string[] CampaignIds)
    {
        DataTable dtagentsts = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (ProcessName != null)
        {
            for (int i = 0; i < ProcessName.Length; i++)
            {
                String query = "select SUM(CASE WHEN CallStatus='Connected' THEN 1 ELSE 0 END)  Connected,SUM(CASE WHEN CallStatus='Not Connected' THEN 1 ELSE 0 END)  NotConnected,Agent_Name from process_" + SafeId(ProcessName[i]) + "_log WHERE CONVERT(DATE,Start_Time)=CONVERT(DATE,GETDATE()) AND CallStatus IN('Connected','Not Connected') GROUP BY Agent_Name";
                dtagentsts.Merge(web.GetData(query));
            }
            return JsonConvert.SerializeObject(dtagentsts);
        }
        else
            return "";

    }

    [WebMethod(EnableSession = true)]
    public static String GetCpuAndRam()
    {
        PerformanceCounter cpuCounter;
        cpuCounter = new PerformanceCounter();
        cpuCounter.CategoryName = "Processor";
        cpuCounter.CounterName = "% Processor Time";
        cpuCounter.InstanceName = "_Total";
        int cpu = Convert.ToInt32(cpuCounter.NextValue());
        Thread.Sleep(100);
        if (cpu == 0 || cpu == 100)
        {
            cpu = Convert.ToInt32(cpuCounter.NextValue());
            Thread.Sleep(100);
        }
        if (cpu == 0 || cpu == 100)
        {
            cpu = Convert.ToInt32(cpuCounter.NextValue());
            Thread.Sleep(100);
        }
        ComputerInfo ci = new ComputerInfo();
        CInfo mv = new CInfo();
        mv.ramAv = Convert.ToInt32(ci.AvailablePhysicalMemory / 1048576);
        mv.TotalRam = Convert.ToInt32(ci.TotalPhysicalMemory / 1048576);
        mv.RamUsed = mv.TotalRam - mv.ramAv;
        mv.RamUsedper = ((mv.TotalRam - mv.ramAv) * 100) / mv.TotalRam;
        mv.cpu = cpu;

        return JsonConvert.SerializeObject(mv);
    }

    public class CInfo
    {
        public int ramAv { get; set; }
        public int cpu { get; set; }
        public int TotalRam { get; set; }
        public int RamUsed { get; set; }
        public int RamUsedper { get; set; }
    }

    public static string SendNotificationFromFirebaseCloud(string AgentName, string msg)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();

        string result = "-1";
        try
        {
            var datatbl = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id from company_setup");

            string DeviceId = FunctionClassObj.ExecuteScalarString("SELECT Device_Id FROM Admin_Agent_Master WHERE Agent_Name='" + SqlText(AgentName) + "'");
            if (DeviceId != "")
            {

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FcmSendUrl"]);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "key=" + datatbl.Rows[0]["Auth_Key"].ToString() + "");
                httpWebRequest.Headers.Add(string.Format("Sender: id={0}", datatbl.Rows[0]["Sender_Id"].ToString()));
                httpWebRequest.Method = "POST";

                var payloadss = new
                {
                    to = DeviceId,
                    priority = "high",
                    content_available = true,
                    notification = new
                    {
                        id = "0",
                        pushedDato = "0",
                        NotiLog = "",
                        LogInLogOutStatus = "",
                        title = "ELVARO CCS",
                        body = msg,
                        sound="notification"
                    }
                 };

                var payloadJson = JsonConvert.SerializeObject(payloadss);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(payloadJson);
                }

                var httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

                dynamic stuff = JsonConvert.DeserializeObject(result);
                if (stuff.success.ToString() == "1")
                {
                    result = "Notification sent successfully !!";
                }
                else
                {
                    result = "Notification sent failed !!";
                }
            }
            else
            {
                result = "Device Id not found";
            }
        }
        catch (Exception e)
        {
            result = "error :" + e.Message;
        }
        return result;
    }
}
