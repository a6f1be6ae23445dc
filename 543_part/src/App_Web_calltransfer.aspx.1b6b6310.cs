/*
 * Builds part of a call-transfer page. It composes a recording file name from process settings and
 * the current record, and serves page methods that client script calls for an agent's week-off,
 * autocomplete lists and duplicate phone counts. It also checks the current phone number against
 * an external do-not-call service. GetFileName and FilterDNDRecords read and write page controls
 * such as lblprocessid, Master_Id and Phone_No, so those must be filled before either runs. The
 * static web methods create their own data helper on each call and take the process id from
 * session.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using System.Web.Services;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState {

    /// <summary>
    /// Holds the one master row of the current record, loaded in GetFileName and then indexed by
    /// column names taken from Process_Master.
    /// </summary>
    DataTable dtProcessMaster_Act = new DataTable();
    string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    public DataTable dtSubDDLDetails = new DataTable();
        public DataTable dtMailDetail = new DataTable();

    /// <summary>
    /// Appends to lblUniqueId without clearing it, so any text already there becomes a prefix.
    /// Parts are joined with "-", and spaces inside each part become "-". Example: with the agent
    /// and process flags on, an empty label, agent "A B" and process "Sales Q", the result is
    /// "A-B-Sales-Q".
    /// </summary>
    public void GetFileName() {
        // Fills lblCampaignName here because the campaign-name part below reads it.
        lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
        DataTable dtTemp = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + Convert.ToString(Session["pid"]));
        sqlString = @"SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master"+
            " WHERE Master_Id = '" + Master_Id.Text + "'";
        dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
        if (dtTemp.Rows.Count > 0) {
            // Each flag goes through Convert.ToBoolean, so a DBNull flag throws instead of
            // counting as false.
            if (Convert.ToBoolean(dtTemp.Rows[0]["WaveFile_With_AgentName"])) {
                lblUniqueId.Text +=lblagentName.Text.Replace(" ", "-");
            }
            if (Convert.ToBoolean(dtTemp.Rows[0]["WaveFile_With_ProcessName"])) {
                // Adds the separator only when text is already present, so the name never starts
                // with "-".
                if (lblUniqueId.Text != "") {
                    lblUniqueId.Text = lblUniqueId.Text + "-" + lblProcessName.Text.Replace(" ", "-");
                }
                else {
                    lblUniqueId.Text += lblProcessName.Text.Replace(" ", "-");
                }
            }
            if (Convert.ToBoolean(dtTemp.Rows[0]["WaveFile_With_CampaignName"])) {
                if (lblUniqueId.Text != "") {
                    lblUniqueId.Text = lblUniqueId.Text + "-" + lblCampaignName.Text.Replace(" ", "-");
                }
                else {
                    lblUniqueId.Text += lblCampaignName.Text.Replace(" ", "-");
                }
            }
        }
        // Appends the fields flagged Add_In_Wave_File in the order the query returns them,
        // skipping empty values. Each field name must be a column of the master row, and a
        // Master_Id with no matching row makes Rows[0] throw.
        DataTable dtFieldDet = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Add_In_Wave_File=1 AND PID=" + Convert.ToString(Session["pid"]));
        for (int i = 0; dtFieldDet.Rows.Count > i; i++) {
            if (dtProcessMaster_Act.Rows[0][dtFieldDet.Rows[i]["Field_Name"].ToString()].ToString() != "") {
                if (lblUniqueId.Text != "") {
                    lblUniqueId.Text = lblUniqueId.Text + "-" + dtProcessMaster_Act.Rows[0][dtFieldDet.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                }
                else {
                    lblUniqueId.Text += dtProcessMaster_Act.Rows[0][dtFieldDet.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "-");
                }
            }
        }
        lblUniqueId.Text = lblUniqueId.Text ?? "";
    }

    /// <summary>
    /// Re-runs the client-side ShowHide function after the postback so dependent fields show
    /// correctly.
    /// </summary>
    protected void ddlSubDisposition_SelectedIndexChanged(object sender, EventArgs e) {
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "subdisp", "ShowHide();", true);
    }

    [WebMethod]
    public static string GetWeekOff(string sAgentName) {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        String WeekOff = FunctionClassObj.ExecuteScalarString("select WeekOff from Admin_Agent_Master where Agent_Name='" + sAgentName.Trim().Replace("'", "''")+"'");
        return WeekOff;
    }

    [WebMethod]
    public static List<string> GetAutoCompleteList(string ControlName, string ControlVal, string ParentVal) {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        List<string> items = new List<string>();
        DataTable dtTemp = new DataTable();
        string strPid = HttpContext.Current.Session["PID"].ToString();
        string sControlName = (ControlName ?? "").Replace("'", "''");
        string sComboVal = FunctionClassObj.ExecuteScalarString(@"SELECT Combo_Value FROM Process_master WHERE Field_Name='" + sControlName + "' AND pid=" + strPid + @" UNION ALL
                                                                SELECT Combo_Value FROM Process_Log WHERE Field_Name='" + sControlName + "' AND pid=" + strPid);
        string[] sArr;

        if (sComboVal != "") {
            if (ControlVal.Length <= 3) {
                if (sComboVal.Contains("%[Condition]")) {
                    sComboVal = sComboVal.Replace("%[Condition]", ControlVal.Replace("'", ""));
                }
                else {
                    sComboVal = sComboVal.Replace("[Condition]", ControlVal.Replace("'", ""));
                }
            }
            else {
                sComboVal = sComboVal.Replace("[Condition]", ControlVal.Replace("'", ""));
            }

            // For a template containing "#", [ParentControl] is filled from ParentVal. Only the
            // text between the first and second "#" is then run, so the template needs something
            // after the first "#".
            if (sComboVal.Contains("#")) {
                if (sComboVal.Contains("[ParentControl]")) {
                    sComboVal = sComboVal.Replace("[ParentControl]", (ParentVal ?? "").Replace("'", ""));
                }
                sArr = sComboVal.Split('#');
                sComboVal = sArr[1];
            }

            // Adds the first column of every returned row as one item. An empty template skips the
            // query and returns an empty list.
            dtTemp = FunctionClassObj.GetData(sComboVal);
            for (int i = 0; dtTemp.Rows.Count > i; i++) {
                items.Add(dtTemp.Rows[i][0].ToString());
            }
        }
        return items;
    }
    [WebMethod]
    public static string CheckDuplicatePhoneNo(string PhoneNo) {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        // Counts records whose main or alternate number equals the trimmed input and returns the
        // count as text, so "0" means no match.
        string CountOfPhoneNo = FunctionClassObj.ExecuteScalar("select Count(Master_Id) from Process_" + System.Web.HttpContext.Current.Session["Pid"] + "_master where Phone_No='" + PhoneNo.Trim().Replace("'", "''") + "' OR Alternatenumber='" + PhoneNo.Trim().Replace("'", "''") + "'").ToString() ;
        return CountOfPhoneNo;
    }
    public void FilterDNDRecords()
    {
         // Reads API settings from the first Company_Setup row. An empty table makes Rows[0]
         // throw.
         dtTemp = FunctionClassObj.GetData("SELECT SAN_API_EMAIL_ID,SAN_API_KEY,SAN_DND_API FROM Company_Setup");
        string strEmailID = dtTemp.Rows[0]["SAN_API_EMAIL_ID"].ToString();
        string strAPIKey = dtTemp.Rows[0]["SAN_API_KEY"].ToString();
        string strDND_API = dtTemp.Rows[0]["SAN_DND_API"].ToString();

        // An empty endpoint skips the do-not-call check entirely.
        if (strDND_API!="")
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(strDND_API);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            // ServicePointManager is process-wide, so this protocol setting also applies to every
            // later request made in the process.
            ServicePointManager.SecurityProtocol  = SecurityProtocolType.Tls
            | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // Sends a JSON object with email, apiKey and a one-element phoneNoList. Disposing the
            // writer closes the request stream before GetResponse is called.
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream())) {
                APIRequest Data = new APIRequest();
                Data.apiKey = strAPIKey;
                Data.email = strEmailID;
                List<string> PhNo = new List<string>();
                PhNo.Add(Phone_No.Text);
                Data.phoneNoList = PhNo;
                string json =JsonConvert.SerializeObject(Data);
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
           
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream())) {
                var result = streamReader.ReadToEnd();
                // Parses only replies whose text contains "Success" anywhere. Other replies leave
                // the record unchanged.
                if (result.Contains("Success")) {
                    APIResponseSucess objSucessReturn = JsonConvert.DeserializeObject<APIResponseSucess>(result);
                    DataTable dt = new DataTable();
                      
                    dt.Columns.Add("Phone_No",typeof(string));
                    dt.Columns.Add("SAN_DNC",typeof(bool));
                    // Adds one row per returned status, converting the status text to a boolean
                    // with StringToBoolean.
                    foreach (PhoneNoStatu objPhStatus in objSucessReturn.phoneNoStatus) {
                        DataRow dr;
                        dr = dt.NewRow();
                        dr["Phone_No"]=objPhStatus.no;
                        dr["SAN_DNC"] =FunctionClassObj.StringToBoolean(objPhStatus.st);
                        dt.Rows.Add(dr);
                    }
                    dt.AcceptChanges();
                    // Reads only the first status, matching the single number sent. When it is
                    // true, the master and mapping rows are updated, and a closed log row with
                    // sub-disposition "DND Failed" is inserted with both start and end set to the
                    // current server time.
                    if (dt.Rows.Count>0 &&FunctionClassObj.StringToBoolean( dt.Rows[0]["SAN_DNC"].ToString()))  {
                        string strSql =  @"UPDATE PROCESS_" + lblprocessid.Text + @"_Master SET SAN_DNC='" + dt.Rows[0]["SAN_DNC"] + @"' WHERE master_id='" + Master_Id.Text + @"' 
                                             UPDATE Campaign_" + lblprocessid.Text + @"_Mapping SET Do_Not_Call='" + lblprocessid.Text + @"' WHERE Customer_Id=" + Master_Id.Text + @"";
                        FunctionClassObj.ExecuteCommand(strSql);
                      
                        FunctionClassObj.ExecuteCommand("INSERT INTO PROCESS_" + lblprocessid.Text + @"_LOG (Master_Id,SrNo,Phone_No,Start_Time,End_Time,CallStatus,SAN_Sub_Disposition) VALUES("
                            + Master_Id.Text + "," + lblSrNo.Text + ",'" + (Phone_No.Text ?? "").Replace("'", "''") + "',GETDATE(),GETDATE(),'Close','DND Failed')");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Request body for the do-not-call API. Json.NET serializes it with these property names as
    /// the JSON keys.
    /// </summary>
    public class APIRequest
    {
        public string email { get; set; }
        public string apiKey { get; set; }
        public List<string> phoneNoList { get; set; } 

    }
    /// <summary>
    /// Reply body for a successful call. phoneNoStatus carries one entry per number that was
    /// checked.
    /// </summary>
    public class APIResponseSucess
    {
        public string status { get; set; }
        public string msg { get; set; }
        public List<PhoneNoStatu> phoneNoStatus { get; set; }

    }
    /// <summary>
    /// One per-number result: no is the number and st is the status text that is turned into the
    /// SAN_DNC flag.
    /// </summary>
    public class PhoneNoStatu
    {
        public string no { get; set; }
        public string st { get; set; }
    }

    
}
