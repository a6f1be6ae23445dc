using System;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Xml.Serialization;
using Newtonsoft.Json;

public partial class CallTransfer : MyDataPage
{    

    [System.Web.Services.WebMethod]
    public static string PelrotorKissanDetails(string KisanID)
    {
        FunciotnClass ifc = new FunciotnClass();

        string s = ifc.SendSMS("https://farmer-registry.example/brfsy/coopgrivances.asmx/GetFarmerDetails?Userid=YOUR_USER_ID&Password=YOUR_PASSWORD&RegistrationNo={0}", Uri.EscapeDataString(KisanID ?? ""), "");

        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml(s);
        System.String jsonText = JsonConvert.SerializeXmlNode(doc);
        dynamic dynObj = JsonConvert.DeserializeObject(jsonText, typeof(object));

        string finalResult="";
        if (dynObj.Farmer.lstFarmer != null)
        {
            DataTable dtFarmer = ifc.GetData("SELECT * FROM Process_2_Master Where PanchayatCode='" + Convert.ToString((object)dynObj.Farmer.lstFarmer.FarmerDetails.PanchayatCode).Replace("'", "''") + "'");

            if (dtFarmer.Rows.Count > 0)
            {
                DataTable dtBlock = ifc.GetData("SELECT Distinct BlockName,BlockName FROM Process_2_master where DistName='" + dtFarmer.Rows[0]["DistName"].ToString().Replace("'", "''") + "'");
                DataTable dtPanchayat = ifc.GetData("SELECT Distinct PanchayatName,PanchayatName FROM Process_2_master where BlockName='" + dtFarmer.Rows[0]["BlockName"].ToString().Replace("'", "''") + "'");
                string DistName = dtFarmer.Rows[0]["DistName"].ToString();
                string BlockName = dtFarmer.Rows[0]["BlockName"].ToString();
                string PanchayatName = dtFarmer.Rows[0]["PanchayatName"].ToString();
                string Name = dtFarmer.Rows[0]["Name"].ToString();
                string MobileNo = dtFarmer.Rows[0]["MobileNo"].ToString();
                string Email = dtFarmer.Rows[0]["Email"].ToString();
               
                var Distlst = dtBlock;
                var Blocklst = dtPanchayat;

                var FarmerName = dynObj.Farmer.lstFarmer.FarmerDetails.FarmerName;

                var obj = new { DistName, BlockName, PanchayatName, Name, MobileNo, Email, Distlst, Blocklst, FarmerName, dynObj.Farmer.lstFarmer.FarmerDetails.FarmerFatherName };
                
                finalResult = JsonConvert.SerializeObject(obj);
             
            }



        }

        return finalResult;
    }
    private garterix garterixObj = new garterix();
    private DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    

    private string sHangupCauseCode = "";

    private static string getStatus(DataRow row) => row["callstatus"].ToString();

    private async void SendFirebaseNotification(string PhoneNo)
    {
        await SendNotificationFromFirebaseCloud(PhoneNo);
    }

    private static string fileNo(string s1,string s2) => s1 + "','" + s2;

    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
