/*
 * Forwards a registered grievance to a remote call-center web service, and also copies that
 * service's lookup tables into local BI_ master tables. On first load with a MasterId query value,
 * Page_Load reads the newest log row for that case. It joins that row to the lookup tables to turn
 * Hindi names into codes, sends it as one GET request, records the request and reply, and stores
 * the returned complaint id. Without MasterId, it walks the service's hierarchies depth-first:
 * departments to profit codes to officers to offices, then states to districts to subdivisions to
 * blocks. Each level fetches JSON, recurses into every child before batching its own rows into one
 * multi-row INSERT, and echoes each name to the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Http;
using System.Collections.Generic;
using WebApplication1;
using System.Data.SqlClient;
using System.Web.SessionState;
using Newtonsoft.Json.Linq;

    public partial class biharlokshikayat : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
       /// <summary>
       /// Shared helper for every SQL query, SQL command and HTTP GET on this page; one instance
       /// per page request.
       /// </summary>
       FunciotnClass FunctionClassObj = new FunciotnClass();

       /// <summary>
       /// Sent as the apicode query parameter on every remote call below.
       /// </summary>
       String apicode = "YOUR_API_CODE";
       /// <summary>
       /// Spliced into table names, so with "1" the grievance branch reads Process_1_Master and
       /// Process_1_log and updates Process_1_log.
       /// </summary>
       String PID = "1";
       // The portal's Callcenter.asmx/ base (setting BiharLokshikayatUrl).
       String apiUrl = System.Configuration.ConfigurationManager.AppSettings["BiharLokshikayatUrl"];

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. A null input returns null, which string concatenation then turns
        /// into an empty literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reduces input to a plain integer string for splicing into SQL without quotes. TryParse
        /// leaves number at 0 on null, non-numeric or out-of-range text, so "42" gives "42" but
        /// "42x" or null gives "0", which matches no row rather than failing.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            long.TryParse(value, out number);
            return number.ToString();
        }

        /// <summary>
        /// Work happens only on the first GET; postbacks do nothing. The MasterId query value
        /// chooses between sending one grievance and resynchronising all lookup tables.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["MasterId"] != null)
                {
                    // Fetches one row: the master record joined with its log rows and left-joined
                    // to the BI_ lookup tables by Hindi name to obtain numeric codes. Without
                    // logId it filters by master id, and TOP 1 with ORDER BY LOG_ID DESC keeps the
                    // newest log; with logId that exact log row is taken. The CASE turns
                    // INDIVIDUAL, GROUP and ORGANISATION into 1, 2 and 3, and anything else into
                    // an empty string. Lookups that find no match yield nulls, which ToString
                    // below renders as empty parameters.
                    DataTable dt1 = FunctionClassObj.GetData("select TOP 1 karyalya,SM.State_Code,State,S_Department_ddl DepName,DPM.Dept_Code,DM.Dist_no,District,SDM.Sub_Div_No,Subdivision,Complainant_name, Guardians_name,Village,Post_Office,BM.BLOCK_NO,Block, PCM.Prft_Code,Prft_Name_Hn,Office_code,Profit_or_relief_ddl,Designation_of_officer_ddl,DPM.Dept_Code,S_Department_ddl,Prft_Officer_Name_Hn,Office,PM.*,Pl.*,CASE WHEN pm.Complainant_details='INDIVIDUAL' THEN '1' WHEN pm.Complainant_details='GROUP' THEN '2' WHEN pm.Complainant_details='ORGANISATION' THEN '3' ELSE '' END Complainant_details from Process_" + PID + "_Master PM JOIN Process_" + PID + "_log Pl ON PM.Master_Id = Pl.Master_Id left join BI_State_Master SM on State = SM.State_HN left join BI_District_Master DM on District = District_HN left join BI_SubDivision_Master SDM on Sub_Div_Name_Hn = Subdivision left join BI_Block_Master BM on Block = BM.BLOCK_NAME_HN left join BI_Department_Master DPM on S_Department_ddl = DPM.Dept_Name_Hn left join BI_Profit_Code_Master PCM on Profit_or_relief_ddl = PCM.Prft_Name_Hn left join BI_Office_Master OM on OM.Dept_Code=DPM.Dept_Code and PCM.Prft_Code=OM.Dept_Code and PCM.Prft_Code=OM.Prft_Code and PM.Office=OM.karyalya " + (Request.QueryString["logId"] == null ? " where PM.master_id =" + SqlNumber(Request.QueryString["MasterId"]) : " where Pl.log_id =" + SqlNumber(Request.QueryString["logId"])) + " ORDER BY PL.LOG_ID DESC");
                    if (dt1.Rows.Count > 0)
                    {
                        // Only a row whose CallStatus is exactly "Registered" is forwarded; any
                        // other status ends the request with an empty response.
                        if (dt1.Rows[0]["CallStatus"].ToString() != "Registered")
                        {
                            return;

                        }
                        // Builds the GET request for the callCenterGrivance method from the row's
                        // columns. District and subdivision codes are sent twice, once for the
                        // office and once for the complainant, and the department code also fills
                        // GrievanceDepartment. Fields the row has no source for go as empty or
                        // zero. Grievance_Date is the server's current date as
                        // day/month/four-digit year.
                        string url = apiUrl + "callCenterGrivance?apicode=" + apicode + "&OfficeCode=99996" + "&CounterCode=01" + "&Department=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Dept_Code"].ToString()) + "&DepartmentName=" + dt1.Rows[0]["DepName"].ToString() + "&District=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Dist_no"].ToString()) + "&DistrictName=" + dt1.Rows[0]["District"].ToString() + "&SubDivision=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Sub_Div_No"].ToString()) + "&SubDivisionName=" + dt1.Rows[0]["Subdivision"].ToString() + "&ComplaintName=" + dt1.Rows[0]["Complainant_name"].ToString() + "&ComplaintFatherName=" + dt1.Rows[0]["Guardians_name"].ToString() 
                            + "&Address=" + dt1.Rows[0]["Address"].ToString() + "&TownVillage=" + dt1.Rows[0]["Village"].ToString() + "&PostOffice=" + dt1.Rows[0]["Post_Office"].ToString()
                            + "&ComplaintDistrict=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Dist_no"].ToString()) + "&ComplaintDistrictName=" + dt1.Rows[0]["District"].ToString() + "&ComplaintSubDivision=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Sub_Div_No"].ToString()) + "&ComplaintSubDivisionName=" + dt1.Rows[0]["Subdivision"].ToString() + "&ComplaintBlock=" + FunctionClassObj.StringToInt(dt1.Rows[0]["BLOCK_NO"].ToString()) + "&ComplaintBlockName=" + dt1.Rows[0]["BLOCK"].ToString() + "&Gender=" + dt1.Rows[0]["Gender"].ToString() + "&MobileNo=" + dt1.Rows[0]["Phone_No"].ToString() + "&Email=" + dt1.Rows[0]["EMail"].ToString() + "&Aadhar=" + dt1.Rows[0]["Adhar"].ToString() + "&PIN=" + dt1.Rows[0]["Pin_Code"].ToString() + "&GrievanceDepartment=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Dept_Code"].ToString()) + "&GrievanceDepartmentName=" + dt1.Rows[0]["DepName"].ToString() + "&GrievanceProfit=" + FunctionClassObj.StringToInt(dt1.Rows[0]["Prft_Code"].ToString()) + "&GrievanceProfitName=" + dt1.Rows[0]["Prft_Name_Hn"].ToString()
                            + "&GrievanceOfficer=" + dt1.Rows[0]["Designation_of_officer_ddl"].ToString() 
                            + "&NegativeList=0&GrievanceDescription=" + dt1.Rows[0]["Complaint_Summary"].ToString() + "&DocDetails=&DocAttachment=&DocDetails1=&DocAttachment1=&DocDetails2=&DocAttachment2=&PrevGrievanceStatus=&PrevOfficerName=&GrievanceDetails=&PrevGrievanceStatus1=&GrievanceDetails1=&OthersInformation=&TotalPages=0&OthersInformationByOffice=&Grievance_Date=" + System.DateTime.Now.ToString("dd/MM/yyyy") + "&Original_userid=&GrievanceOfficer_Area=" + dt1.Rows[0]["Office"].ToString() + "&Compplain_Group=" + dt1.Rows[0]["Complainant_details"].ToString() + "&DOC_form_copy=&days_30limit=&Statecode=" + dt1.Rows[0]["State_Code"].ToString() + "&Original_userid=999962501";
                        // The reply body comes back as a string; the code below treats it as text
                        // that may or may not be the success JSON.
                        string ResString = FunctionClassObj.ExecuteURLInBackground(url);
                        // Every attempt, successful or not, is logged with the sent URL and raw
                        // reply. The URL goes in as an N'' Unicode literal, while single quotes
                        // are stripped from the reply so its literal stays closed.
                        FunctionClassObj.ExecuteCommand("INSERT INTO BIHAR_LOKSEVA_URL_LOG(LOG_DATE,MASTER_ID,LOG_ID,URL,RESP)VALUES(GETDATE()," + SqlNumber(dt1.Rows[0]["MASTER_ID"].ToString()) + "," + SqlNumber(dt1.Rows[0]["LOG_ID"].ToString()) + ",N'" + SqlText(url)  + "','" + ResString.Replace("'","") + "')");
                        // A reply counts as success only when the text COMPLAINT_ID appears in it;
                        // only then is it parsed as RootObjComplaint.
                        if (ResString.Contains("COMPLAINT_ID"))
                        {
                            RootObjComplaint root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjComplaint>(ResString);
                            Response.Write(HttpUtility.HtmlEncode(ResString));
                            // A non-empty id is written back to the same log row that was sent,
                            // keyed by its log_id.
                            if (root.COMPLAINT_ID != "")
                            {
                                FunctionClassObj.ExecuteCommand("Update Process_" + PID + "_log SET Complaint_Id='" + SqlText(root.COMPLAINT_ID) + "' WHERE log_id=" + SqlNumber(dt1.Rows[0]["log_id"].ToString()));
                            }
                        }
                        else
                        {
                            // On a reply without a complaint id, both the reply and the URL are
                            // echoed, HTML-encoded, so the request can be seen.
                            Response.Write(HttpUtility.HtmlEncode(ResString));
                            Response.Write(HttpUtility.HtmlEncode(url) + " <br>");
                        }
                    }
                }
                else
                {
                    // Departments and their whole subtree are loaded first, then states and their
                    // subtree. Rows are only inserted here; nothing in this code deletes or checks
                    // existing rows, so each run inserts the fetched set again.
                    InsertDepartment();

                    // The state list comes from MasterState; a reply without a dt array leaves
                    // root.dt null and the loop's Count check throws.
                    string ResString = FunctionClassObj.ExecuteURLInBackground(apiUrl + "MasterState?apicode=" + apicode);
                    RootObjectState root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectState>(ResString);
                    string insstr = "";

                    // Children are fetched and inserted before the parent batch, so for each state
                    // its districts, subdivisions and blocks reach the database before the state
                    // rows themselves.
                    for (int i = 0; root.dt.Count > i; i++)
                    {

                        Response.Write("Statename :" + HttpUtility.HtmlEncode(root.dt[i].State_EN) + "<br>");
                        InsertDistrict(root.dt[i].State_code);
                        // The first row opens the INSERT and each later row appends ",(...)",
                        // giving one statement: three states yield INSERT ... VALUES (a),(b),(c).
                        if (i == 0)
                        {
                            insstr = "INSERT INTO BI_State_Master(State_code,State_EN,State_HN) VALUES('" + SqlText(root.dt[i].State_code) + "','" + SqlText(root.dt[i].State_EN) + "',N'" + SqlText(root.dt[i].State_HN) + "')";
                        }
                        else
                        {
                            insstr = insstr + ",('" + SqlText(root.dt[i].State_code) + "','" + SqlText(root.dt[i].State_EN) + "',N'" + SqlText(root.dt[i].State_HN) + "')";
                        }
                    }
                    // An empty list leaves insstr empty, so no command is run.
                    if (insstr != "")
                    {
                        FunctionClassObj.ExecuteCommand(insstr);
                    }
                   

                }
            }
        }

        /// <summary>
        /// Loads the districts of one state from MasterDistrict, recursing into each district's
        /// subdivisions, then inserts all districts in one statement tagged with the passed state
        /// code.
        /// </summary>
        public void InsertDistrict(string State_code)
        {

           string ResString = FunctionClassObj.ExecuteURLInBackground(
              apiUrl + "MasterDistrict?apicode=" + apicode + "&stateCode=" + State_code);
            RootObjectDist root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectDist>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                Response.Write("District name :" + HttpUtility.HtmlEncode(root.dt[i].District_EN) + "<br>");
                InsertSubDivision(root.dt[i].Dist_no);
                if (i == 0)
                {
                    // The state code comes from the parameter, not the reply, so every row links
                    // to the state that was asked for.
                    insstr = "INSERT INTO BI_District_Master(state_code,Dist_no,District_EN,District_HN)VALUES ('" + SqlText(State_code) + "','" + SqlText(root.dt[i].Dist_no) + "','" + SqlText(root.dt[i].District_EN) + "',N'" + SqlText(root.dt[i].District_HN) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + SqlText(State_code) + "','" + SqlText(root.dt[i].Dist_no) + "','" + SqlText(root.dt[i].District_EN) + "',N'" + SqlText(root.dt[i].District_HN) + "')";
                }
            }
            if (insstr != "")
            {

                FunctionClassObj.ExecuteCommand(insstr);
            }

        }
        /// <summary>
        /// Loads the subdivisions of one district, recursing into their blocks, then batches them
        /// into BI_SubDivision_Master under the given district number.
        /// </summary>
        public void InsertSubDivision(string dist_code)
        {
            string ResString = FunctionClassObj.ExecuteURLInBackground(
               apiUrl + "MasterSubDivision?apicode=" + apicode + "&districtCode=" + dist_code);
            RootObjectSubDist root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectSubDist>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                Response.Write(" Sub District name :" + HttpUtility.HtmlEncode(root.dt[i].Sub_Div_Name_Hn) + "<br>");
                InsertBlockMaster(dist_code, root.dt[i].Sub_Div_No.ToString());
                if (i == 0)
                {
                    // Sub_Div_No is an int from the JSON, so it is written without SqlText; quote
                    // doubling is only needed on text fields.
                    insstr = "INSERT INTO BI_SubDivision_Master(Dist_no,Sub_Div_No,Sub_Div_Name_Hn)VALUES ('" + SqlText(dist_code) + "','" + root.dt[i].Sub_Div_No + "',N'" + SqlText(root.dt[i].Sub_Div_Name_Hn) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + SqlText(dist_code) + "','" + root.dt[i].Sub_Div_No + "',N'" + SqlText(root.dt[i].Sub_Div_Name_Hn) + "')";
                }
            }
            if (insstr != "")
            {

                FunctionClassObj.ExecuteCommand(insstr);
            }
        }

        /// <summary>
        /// Loads blocks for one district and subdivision pair; this is the leaf of the place
        /// hierarchy, so no further calls are made.
        /// </summary>
        public void InsertBlockMaster(string dist_code, string sub_dist_code)
        {
            string ResString = FunctionClassObj.ExecuteURLInBackground(
                apiUrl + "MasterBlock?apicode=" + apicode + "&DistrictCode=" + dist_code + "&SubDivCode=" + sub_dist_code);
            RootObjectMasterBlock root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectMasterBlock>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                Response.Write(" Block name :" + HttpUtility.HtmlEncode(root.dt[i].BLOCK_NAME_HN) + "<br>");
                if (i == 0)
                {
                    insstr = "INSERT INTO BI_Block_Master(Dist_No,Sub_Div_No,BLOCK_NO,BLOCK_NAME_HN)VALUES ('" + SqlText(dist_code) + "','" + SqlText(sub_dist_code) + "','" + root.dt[i].BLOCK_NO + "',N'" + SqlText(root.dt[i].BLOCK_NAME_HN) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + SqlText(dist_code) + "','" + SqlText(sub_dist_code) + "','" + root.dt[i].BLOCK_NO + "',N'" + SqlText(root.dt[i].BLOCK_NAME_HN) + "')";
                }
            }
            if (insstr != "")
            {
                FunctionClassObj.ExecuteCommand(insstr);
            }
        }

        /// <summary>
        /// Loads every department from MasterDepartment, recursing into each department's profit
        /// codes, then batches the departments into BI_Department_Master.
        /// </summary>
        public void InsertDepartment()
        {
            string ResString = FunctionClassObj.ExecuteURLInBackground(apiUrl + "MasterDepartment?apicode=" + apicode);
            RootObjectDepartment root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectDepartment>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                Response.Write(" Department name :" + HttpUtility.HtmlEncode(root.dt[i].Dept_Name_Hn) + "<br>");
                GetProfitCode(root.dt[i].Dept_Code.ToString());
                if (i == 0)
                {
                    // State_Code and Dept_Code are ints from the JSON and go in directly; name and
                    // office code text passes through SqlText.
                    insstr = "INSERT INTO BI_Department_Master(State_Code,Dept_Code,Dept_Name_En,Dept_Name_Hn,Office_code)VALUES ('" + root.dt[i].State_Code + "','" + root.dt[i].Dept_Code + "','" + SqlText(root.dt[i].Dept_Name_En) + "',N'" + SqlText(root.dt[i].Dept_Name_Hn) + "','" + SqlText(root.dt[i].Office_code) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + root.dt[i].State_Code + "','" + root.dt[i].Dept_Code + "','" + SqlText(root.dt[i].Dept_Name_En) + "',N'" + SqlText(root.dt[i].Dept_Name_Hn.Trim()) + "','" + SqlText(root.dt[i].Office_code) + "')";
                }
            }
            if (insstr != "")
            {

                FunctionClassObj.ExecuteCommand(insstr);
            }
        }
        /// <summary>
        /// Loads the profit codes of one department, recursing into the officers for each code,
        /// then inserts them under the passed department code.
        /// </summary>
        public void GetProfitCode(string DepartmentCode)
        {
            string ResString = FunctionClassObj.ExecuteURLInBackground(apiUrl + "GetProfitCode?apicode=" + apicode + "&DepartmentCode=" + DepartmentCode);
            RootObjectProfit root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectProfit>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                Response.Write(" Profit Code :" + HttpUtility.HtmlEncode(root.dt[i].Prft_Name_Hn) + "<br>");
                InsertOfficerList(DepartmentCode, root.dt[i].Prft_Code);
                if (i == 0)
                {
                    insstr = "INSERT INTO BI_Profit_Code_Master(Dept_Code ,Prft_Code,Prft_Name_En,Prft_Name_Hn)VALUES ('" + SqlText(DepartmentCode) + "','" + SqlText(root.dt[i].Prft_Code) + "','" + SqlText(root.dt[i].Prft_Name_En) + "',N'" + SqlText(root.dt[i].Prft_Name_Hn) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + SqlText(DepartmentCode) + "','" + SqlText(root.dt[i].Prft_Code) + "','" + SqlText(root.dt[i].Prft_Name_En) + "',N'" + SqlText(root.dt[i].Prft_Name_Hn) + "')";
                }
            }
            if (insstr != "")
            {

                FunctionClassObj.ExecuteCommand(insstr);

            }
        }

        /// <summary>
        /// Loads officers for one department and profit code. For each officer the offices are
        /// fetched and inserted first, then all officers are batched into BI_OfficerList_Master.
        /// </summary>
        public void InsertOfficerList(string DepartmentCode, string Prft_Code)
        {
            string ResString = FunctionClassObj.ExecuteURLInBackground(apiUrl + "GetOfficerList?apicode=" + apicode + "&DepartmentCode=" + DepartmentCode + "&Prft_Code=" + Prft_Code);
            RootObjectOfficerList root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectOfficerList>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                // The officer's Hindi name and level are passed on because the office request is
                // keyed by them and the office rows store them.
                InsertOfficeList(DepartmentCode, root.dt[i].Prft_Code, root.dt[i].Prft_Officer_Name_Hn, root.dt[i].OfficerLevel);
                Response.Write(" Officer list :" + HttpUtility.HtmlEncode(root.dt[i].Prft_Officer_Name_En) + "<br>");
                if (i == 0)
                {
                    insstr = "INSERT INTO BI_OfficerList_Master(Dept_Code ,Prft_Code,Prft_Officer_Name_En,Prft_Officer_Name_Hn,OfficerLevel)VALUES ('" + SqlText(DepartmentCode) + "','" + SqlText(root.dt[i].Prft_Code) + "','" + SqlText(root.dt[i].Prft_Officer_Name_En) + "',N'" + SqlText(root.dt[i].Prft_Officer_Name_Hn) + "','" + SqlText(root.dt[i].OfficerLevel) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + SqlText(DepartmentCode) + "','" + SqlText(root.dt[i].Prft_Code) + "','" + SqlText(root.dt[i].Prft_Officer_Name_En) + "',N'" + SqlText(root.dt[i].Prft_Officer_Name_Hn) + "','" + SqlText(root.dt[i].OfficerLevel) + "')";
                }
            }
            if (insstr != "")
            {
                FunctionClassObj.ExecuteCommand(insstr);
            }
        }

        /// <summary>
        /// Leaf of the department hierarchy: fetches the offices for one department, profit code,
        /// officer name and level, and stores each office with those four keys. The officer name
        /// goes into the URL as-is.
        /// </summary>
        public void InsertOfficeList(string DepartmentCode, string Prft_Code, string Prft_Officer_Name_Hn, string OfficerLevel)
        {
            string ResString = FunctionClassObj.ExecuteURLInBackground(
                                         apiUrl + "GetOffice?apicode=" + apicode + "&DepartmentCode=" + DepartmentCode + "&Prft_Code=" + Prft_Code + "&Prft_Officer_Name_Hn=" + Prft_Officer_Name_Hn + "&OfficerLevel=" + OfficerLevel);
            RootObjectOffice root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectOffice>(ResString);
            string insstr = "";
            for (int i = 0; root.dt.Count > i; i++)
            {
                Response.Write("karyalya :" + HttpUtility.HtmlEncode(root.dt[i].karyalya)+ "<br>");
                if (i == 0)
                {
                    // Only karyalya varies between rows; the other four values repeat from the
                    // parameters on every row.
                    insstr = "INSERT INTO BI_Office_Master(Dept_Code ,Prft_Code,Prft_Officer_Name_Hn,OfficerLevel,karyalya)VALUES ('" + SqlText(DepartmentCode) + "','" + SqlText(Prft_Code) + "',N'" + SqlText(Prft_Officer_Name_Hn) + "','" + SqlText(OfficerLevel) + "',N'" + SqlText(root.dt[i].karyalya) + "')";
                }
                else
                {
                    insstr = insstr + ",('" + SqlText(DepartmentCode) + "','" + SqlText(Prft_Code) + "',N'" + SqlText(Prft_Officer_Name_Hn) + "','" + SqlText(OfficerLevel) + "',N'" + SqlText(root.dt[i].karyalya) + "')";
                }
            }
            if (insstr != "")
            {
                FunctionClassObj.ExecuteCommand(insstr);
            }
        }
    }


/// <summary>
/// One state entry of the MasterState reply; Json.NET fills properties by matching JSON names.
/// </summary>
public class Dt
{
    public string State_code { get; set; }
    public string State_EN { get; set; }
    public string State_HN { get; set; }
}

/// <summary>
/// Each reply's root is an object whose dt array holds the entries; every RootObject class below
/// has this same shape.
/// </summary>
public class RootObjectState
{
    public List<Dt> dt { get; set; }
}



/// <summary>
/// District entry of MasterDistrict; Dist_no stays a string and is passed on to the subdivision and
/// block requests.
/// </summary>
public class Dt1
{
    public string Dist_no { get; set; }
    public string District_HN { get; set; }
    public string District_EN { get; set; }
}

public class RootObjectDist
{
    public List<Dt1> dt { get; set; }
}


/// <summary>
/// Subdivision entry; Sub_Div_No is parsed as an int, so a non-numeric value in the reply makes
/// deserialization fail.
/// </summary>
public class Dt2
{
    public int Sub_Div_No { get; set; }
    public string Sub_Div_Name_Hn { get; set; }
}

public class RootObjectSubDist
{
    public List<Dt2> dt { get; set; }
}



/// <summary>
/// Department entry; State_Code and Dept_Code are ints, and Dept_Code is turned back into text for
/// the profit code request.
/// </summary>
public class Dt3
{
    public int State_Code { get; set; }
    public int Dept_Code { get; set; }
    public string Dept_Name_En { get; set; }
    public string Dept_Name_Hn { get; set; }
    public string Office_code { get; set; }
}

public class RootObjectDepartment
{
    public List<Dt3> dt { get; set; }
}



/// <summary>
/// Block entry of MasterBlock with an int block number.
/// </summary>
public class Dt4
{
    public int BLOCK_NO { get; set; }
    public string BLOCK_NAME_HN { get; set; }
}

public class RootObjectMasterBlock
{
    public List<Dt4> dt { get; set; }
}


/// <summary>
/// Profit code entry; Prft_Code is text and is sent on to the officer request.
/// </summary>
public class Dt5
{
    public string Prft_Code { get; set; }
    public string Prft_Name_En { get; set; }
    public string Prft_Name_Hn { get; set; }
}

public class RootObjectProfit
{
    public List<Dt5> dt { get; set; }
}


/// <summary>
/// Officer entry; Prft_Code, the Hindi name and OfficerLevel become the keys of the office request.
/// </summary>
public class Dt6
{
    public string Prft_Code { get; set; }
    public string Dept_Code { get; set; }
    public string Prft_Officer_Name_En { get; set; }
    public string Prft_Officer_Name_Hn { get; set; }
    public string OfficerLevel { get; set; }
}

public class RootObjectOfficerList
{
    public List<Dt6> dt { get; set; }
}

/// <summary>
/// Office entry carrying only the karyalya name.
/// </summary>
public class Dt7
{
    public string karyalya { get; set; }
}

public class RootObjectOffice
{
    public List<Dt7> dt { get; set; }
}

/// <summary>
/// Success reply of callCenterGrivance; only COMPLAINT_ID is read, and Json.NET ignores any other
/// fields in the JSON.
/// </summary>
public class RootObjComplaint
{
    public string COMPLAINT_ID { get; set; }
}
