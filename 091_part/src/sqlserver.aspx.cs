using System;
using System.Data;
using System.Web;
using System.Web.UI;

public partial class sqlserver2 : System.Web.UI.Page
{
    private FunciotnClass FunciotnClassObj = new FunciotnClass();
    private clsResponse ObjResponse = new clsResponse();
    public class clsResponse
    {
        public string response { get; set; }
        public string response_code { get; set; }
        public string rejectColumn { get; set; }
        public string Phone_No { get; set; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        string CallBackTime = "";
        string ProcessId = "2";
        string CampaignId = "14";
        try
        {
            if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"] == "")
            {
                ObjResponse.response = "PhoneNo Required"; ObjResponse.response_code = "102"; ObjResponse.rejectColumn = "PhoneNo"; ObjResponse.Phone_No = "";
            }
            else if (!IsMobileNo(Request.QueryString["PhoneNo"]))
            {
                ObjResponse.response = "Phone_No is invalid"; ObjResponse.response_code = "103"; ObjResponse.rejectColumn = "PhoneNo"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Name"] == null || Request.QueryString["Name"].ToString() == "")
            {
                ObjResponse.response = "Name Required"; ObjResponse.response_code = "104"; ObjResponse.rejectColumn = "Name"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (!CheckSpecialCharacter(Request.QueryString["Name"]))
            {
                ObjResponse.response = "Name contains special character"; ObjResponse.response_code = "105"; ObjResponse.rejectColumn = "Name"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Email"] != null && Request.QueryString["Email"] != "" && !FunciotnClassObj.isEmail(Request.QueryString["Email"]))
            {
                ObjResponse.response = "Vaild email required"; ObjResponse.response_code = "106"; ObjResponse.rejectColumn = "Email"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Alternatenumber"] != null && Request.QueryString["Alternatenumber"] != "" && !IsMobileNo(Request.QueryString["Alternatenumber"]))
            {
                ObjResponse.response = "Alternatenumber is invalid"; ObjResponse.response_code = "109"; ObjResponse.rejectColumn = "Alternatenumber"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Priority"] == null || Request.QueryString["Priority"] == "")
            {
                ObjResponse.response = "Priority Required"; ObjResponse.response_code = "110"; ObjResponse.rejectColumn = "Priority"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (FunciotnClassObj.StringToInt(Request.QueryString["Priority"]) <= 0)
            {
                ObjResponse.response = "Priority should be numeric"; ObjResponse.response_code = "111"; ObjResponse.rejectColumn = "Priority"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (FunciotnClassObj.StringToInt(Request.QueryString["Priority"]) < 0 || FunciotnClassObj.StringToInt(Request.QueryString["Priority"]) > 20)
            {
                ObjResponse.response = "Priority should be 1 to 20"; ObjResponse.response_code = "112"; ObjResponse.rejectColumn = "Priority"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Referred_Phone_No"] != null && Request.QueryString["Referred_Phone_No"] != "" && !FunciotnClassObj.IsMobileNo(Request.QueryString["Referred_Phone_No"]))
            {
                ObjResponse.response = "Referred_Phone_No is invalid"; ObjResponse.response_code = "113"; ObjResponse.rejectColumn = "Referred_Phone_No"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Region"] == null || Request.QueryString["Region"] == "")
            {
                ObjResponse.response = "Region Required"; ObjResponse.response_code = "114"; ObjResponse.rejectColumn = "Region"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (!CheckSpecialCharacter(Request.QueryString["Region"]))
            {
                ObjResponse.response = "Region contains special character"; ObjResponse.response_code = "115"; ObjResponse.rejectColumn = "Region"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (Request.QueryString["Groups"] == null || Request.QueryString["Groups"] == "")
            {
                ObjResponse.response = "Groups Required"; ObjResponse.response_code = "116"; ObjResponse.rejectColumn = "Groups"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else if (!CheckSpecialCharacter(Request.QueryString["Groups"]))
            {
                ObjResponse.response = "Groups contains special character"; ObjResponse.response_code = "117"; ObjResponse.rejectColumn = "Groups"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
            }
            else
            {
                bool InsertImport = true;
                bool MobileExist = false;
                if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Phone_No='" + Request.QueryString["PhoneNo"] + "'") > 0)
                {
                    if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Alternatenumber='" + Request.QueryString["PhoneNo"] + "' AND Phone_No !='" + Request.QueryString["PhoneNo"] + "'") > 0)
                    {
                        ObjResponse.response = "phone no already exists in database against alternate no"; ObjResponse.response_code = "118"; ObjResponse.rejectColumn = "PhoneNo"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
                        InsertImport = false;
                    }
                    else
                    {
                        if (Request.QueryString["Alternatenumber"] != null && Request.QueryString["Alternatenumber"] != "")
                        {
                            if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Alternatenumber='" + Request.QueryString["Alternatenumber"] + "'" + "AND Phone_No !='" + Request.QueryString["PhoneNo"] + "'") > 0)
                            {
                                MobileExist = InsertImport = true;
                            }
                            else if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Phone_No='" + Request.QueryString["Alternatenumber"] + "'" + "AND Phone_No !='" + Request.QueryString["PhoneNo"] + "'") > 0)
                            {
                                MobileExist = InsertImport = true;
                            }
                        }
                    }
                }
                else
                {
                    if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Alternatenumber='" + Request.QueryString["PhoneNo"] + "'") > 0)
                    {
                        ObjResponse.response = "phone no already exists in database against alternate no"; ObjResponse.response_code = "118"; ObjResponse.rejectColumn = "PhoneNo"; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
                        InsertImport = false;
                    }
                    else
                    {
                        if (Request.QueryString["Alternatenumber"] != null && Request.QueryString["Alternatenumber"] != "")
                        {
                            if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Alternatenumber='" + Request.QueryString["Alternatenumber"] + "'") > 0) //If alternate no is already present then we will not insert alternate no in process
                            {
                                MobileExist = InsertImport = true;
                            }
                            else if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + ProcessId + "_Master WHERE Phone_No='" + Request.QueryString["Alternatenumber"] + "'") > 0)
                            {
                                MobileExist = InsertImport = true;
                            }
                        }
                    }
                }
                if (InsertImport == true)
                {
                    string Campaign = FunciotnClassObj.ExecuteScalarString("Select Campaign_Id from Campaign_Master WHERE Process_Id=" + ProcessId + " AND Campaign_Name='" + Request.QueryString["Region"].Replace("'", "") + "'");
                    if (FunciotnClassObj.StringToInt(Campaign) > 0)
                    {
                        CampaignId = Campaign;
                    }
                    string Phone = Request.QueryString["PhoneNo"].ToString();
                    string FileId = "1";
                    string Call_Again_PhoneNo = "External Interface";
                    string SAN_InsertFile = "External Interface";
                    bool InsertQuery = true;
                    string CheckFileSql = "";
                    string ColumnName = "";
                    string ColumnNameWithSingleQuote = "";
                    ColumnName = "Phone_No";
                    ColumnNameWithSingleQuote = Phone;
                    string FileName = DateTime.Now.ToString("yyyyddMM") + CampaignId + ".ei";
                    CheckFileSql = " IF(";
                    CheckFileSql += "(SELECT Count(File_Id) FROM File_" + ProcessId + "_Master ";
                    CheckFileSql += "WHERE File_Name = '" + FileName + "') > 0) ";
                    CheckFileSql += "BEGIN ";
                    CheckFileSql += "UPDATE File_" + ProcessId + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "' ";
                    CheckFileSql += "SELECT File_Id FROM File_" + ProcessId + "_Master WHERE File_Name = '" + FileName + "' ";
                    CheckFileSql += "END ";
                    CheckFileSql += "ELSE ";
                    CheckFileSql += "BEGIN ";
                    CheckFileSql += "INSERT INTO File_" + ProcessId + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) ";
                    CheckFileSql += "VALUES('" + FileName + "',GETDATE(),1,0)";
                    CheckFileSql += " SELECT Scope_Identity() ";
                    CheckFileSql += "END";
                    FileId = FunciotnClassObj.ExecuteScalarString(CheckFileSql);
                    string[] ar = (Request.Url.Query).Substring(1).Split('&');
                    for (int i = 0; i < ar.Length; i++) { ar[i] = Server.UrlDecode(ar[i]); }
                    string[] ar1 = (Request.Form.ToString()).Split('&');
                    for (int i = 0; i < ar1.Length; i++) { ar1[i] = Server.UrlDecode(ar1[i]); }
                    string[] newArray = new string[ar.Length + ar1.Length];
                    ar.CopyTo(newArray, 0);
                    ar1.CopyTo(newArray, ar.Length);
                    int isDND = 0;
                    DataTable dtDND = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dtDND.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + ProcessId) == 1)
                    {
                        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + dtDND.Rows[0]["DND_Table_Name"] + " WHERE Opstype = 'A' AND " + dtDND.Rows[0]["DND_Phone_No_Field_Name"] + " = '" + Phone + "'") == 1)
                        {
                            isDND = 1;
                        }
                    }
                    string SQuery = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + ColumnName + " FROM Process_" + ProcessId + "_Master WHERE " + ColumnName + "= '" + ColumnNameWithSingleQuote + "') " + (ColumnName == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + ProcessId + ") = 1" : "") + " BEGIN INSERT INTO Process_" + ProcessId + "_Master (Lead_source,SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
                    string SColumnValues = ") VALUES('API',GETDATE(),'" + SAN_InsertFile + "'" + ",'" + Phone + "'," + isDND;
                    foreach (string str in newArray)
                    {
                        string[] sp = str.Split(new char[] { '=' }, 2);
                        if ((sp.Length > 1) && (sp[0].ToString().ToUpper() != "CALLBACKDATETIME") && (sp[0].ToString().ToUpper() != "SRNO") && (sp[0].ToString().ToUpper() != "MODULE") && (sp[0].ToString().ToUpper() != "ACTION") && (sp[0].ToString().ToUpper() != "USERNAME") && (sp[0].ToString().ToUpper() != "PASSWORD") && (sp[0].ToString().ToUpper() != "PHONENO") && (sp[0].ToString().ToUpper() != "CAMPAIGN") && (sp[0].ToString().ToUpper() != "PROCESS") && (sp[0].ToString().ToUpper() != "SETCALLBACK") && (sp[0].ToString().ToUpper() != "SENDAUTOSMS") && (sp[0].ToString().ToUpper() != "SMSTEMPLATEID") && (sp[0].ToString().ToUpper() != "ISFILEWISE") && (sp[0].ToString().ToUpper() != "UPDATEMASTER") && (sp[0].ToString().ToUpper() != "SANFILENAME") && (sp[0].ToString().ToUpper() != "CALLAGAINTYPE") && (sp[0].ToString().ToUpper() != "AGENTNAME"))
                        {
                            if (sp[0].ToString().Replace(";", "").Replace("'", "").ToLower() == "alternatenumber")
                            {
                                if (MobileExist == false)
                                {
                                    SQuery += ",[" + sp[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                                    SColumnValues += ",'" + sp[1].ToString().Replace(";", "").Replace("'", "") + "'";
                                }
                            }
                            else
                            {
                                SQuery += ",[" + sp[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                                SColumnValues += ",'" + sp[1].ToString().Replace(";", "").Replace("'", "") + "'";
                            }
                        }
                    }

                    SQuery += SColumnValues + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                    if (InsertQuery)
                    {
                        SQuery += " ELSE ";
                        SQuery += " BEGIN UPDATE Process_" + ProcessId + "_Master SET SAN_FileName = '" + SAN_InsertFile + "'" + ",SAN_InsertDate = GETDATE(),SAN_DNC = " + isDND +
                                  ",Phone_No='" + Phone + "'";
                        foreach (string str in newArray)
                        {
                            string[] sp = str.Split(new char[] { '=' }, 2);
                            if ((sp.Length > 1) && (sp[0].ToString().ToUpper() != "CALLBACKDATETIME") && (sp[0].ToString().ToUpper() != "SRNO") && (sp[0].ToString().ToUpper() != "MODULE") && (sp[0].ToString().ToUpper() != "ACTION") && (sp[0].ToString().ToUpper() != "USERNAME") && (sp[0].ToString().ToUpper() != "PASSWORD") && (sp[0].ToString().ToUpper() != "PHONENO") && (sp[0].ToString().ToUpper() != "CAMPAIGN") && (sp[0].ToString().ToUpper() != "PROCESS") && (sp[0].ToString().ToUpper() != "SETCALLBACK") && (sp[0].ToString().ToUpper() != "SENDAUTOSMS") && (sp[0].ToString().ToUpper() != "SMSTEMPLATEID") && (sp[0].ToString().ToUpper() != "ISFILEWISE") && (sp[0].ToString().ToUpper() != "UPDATEMASTER") && (sp[0].ToString().ToUpper() != "SANFILENAME") && (sp[0].ToString().ToUpper() != "CALLAGAINTYPE") && (sp[0].ToString().ToUpper() != "AGENTNAME"))
                            {
                                if (sp[0].ToString().Replace(";", "").Replace("'", "").ToLower() == "alternatenumber")
                                {
                                    if (MobileExist == false)
                                    {
                                        SQuery += ",[" + sp[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + (sp[1].ToString().Replace(";", "").Replace("'", "")) + "'";
                                    }
                                }
                                else
                                {
                                    SQuery += ",[" + sp[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + (sp[1].ToString().Replace(";", "").Replace("'", "")) + "'";
                                }
                            }
                        }

                        SQuery += " WHERE " + ColumnName + " = '" + ColumnNameWithSingleQuote + "';";
                        SQuery += " SELECT @Master_Id = Master_Id FROM Process_" + ProcessId + "_Master " +
                                  "WHERE " + ColumnName + " = '" + ColumnNameWithSingleQuote + "'; " + "END";
                    }
                    SQuery += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + ProcessId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignId + ") " +
                    " INSERT INTO Campaign_" + ProcessId + "_Mapping (Campaign_Id,Customer_Id,Dialed," +
                    "No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time," +
                    "Call_Again_Type,Agent_Id,Map_To_Agent) " +
                    " Values(" + CampaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(FileId) +
                    (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ?
                                     ",'" + Phone + "'," + (CallBackTime == "" ? "NULL" : CallBackTime) + ",'" + Call_Again_PhoneNo + "'" :
                                     ",NULL,NULL,NULL")
                    + (Request.QueryString["AgentName"] != null ? ",'" + Request.QueryString["AgentName"].Replace("'", "''") + "',1" : ",NULL,0") +
                    ")";
                    int MasterId = FunciotnClassObj.ExecuteScalar(SQuery + " SELECT @Master_Id");
                    if (FunciotnClassObj.ExecuteScalar("select 1 from process_" + ProcessId + "_master WHERE master_id='" + MasterId + "' and Lead_Status='Close'") > 0)
                    {
                        FunciotnClassObj.ExecuteCommand("UPDATE  process_" + ProcessId + "_master SET Lead_Status='Reopen' WHERE Master_id=" + MasterId);
                        FunciotnClassObj.ExecuteCommand("UPDATE Campaign_" + ProcessId + "_Mapping SET Call_again_time=DATEADD(MINUTE,15,GETDATE()),Dialed=0,Call_Again_Type='Reopen Callback' WHERE Customer_Id=" + MasterId);
                    }
                    if (FunciotnClassObj.StringToInt(Request.QueryString["Priority"]) == 20)
                    {
                        string SrNo = FunciotnClassObj.ExecuteScalarString("SELECT SrNo FROM Campaign_" + ProcessId + "_Mapping WHERE Customer_Id=" + MasterId);
                        FunciotnClassObj.ExecuteCommand("INSERT INTO PROCESS_" + ProcessId + "_LOG (Master_Id,SrNo,Phone_No,Start_Time,End_Time,CallStatus,SAN_Sub_Disposition) " +
                                        "VALUES(" + MasterId + "," + SrNo + ",'" + Phone + "',GETDATE(),GETDATE(),'Close','Closed on Request Rendaro')");
                        FunciotnClassObj.ExecuteCommand("UPDATE Campaign_" + ProcessId + "_Mapping SET Dialed=1,Disposition='Close' WHERE Customer_Id=" + MasterId);
                    }
                    ObjResponse.response = "Success"; ObjResponse.response_code = "200"; ObjResponse.rejectColumn = ""; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
                }
            }
        }
        catch (Exception ex)
        {
            ObjResponse.response = "Failed" + ex.Message; ObjResponse.response_code = "101"; ObjResponse.rejectColumn = ""; ObjResponse.Phone_No = Request.QueryString["PhoneNo"];
        }
        finally
        {
            Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ObjResponse));
            string LoggedRequest = System.Text.RegularExpressions.Regex.Replace(Server.UrlDecode(Request.Url.Query) ?? "", "(?i)((?:^|[?&])password=)[^&]*", "$1***");
            FunciotnClassObj.ExecuteCommand("INSERT INTO Rendaro_Api_Log(Phone_No,Request,response,rejectedColumn)" +
                                 "VALUES('" + (Request.QueryString["PhoneNo"] ?? "").Replace("'", "''") + "','" + LoggedRequest.Replace("'", "") + "','" + Newtonsoft.Json.JsonConvert.SerializeObject(ObjResponse).Replace("'", "") + "','" + ObjResponse.rejectColumn + "')");
        }
    }

    #region Validation
    public bool IsDate(string sDate)
    {
        if (sDate.Trim() == "")
            return false;

        if (sDate.IndexOf(' ') > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(' '));

        string[] formats = sDate.Split('/');

        if (formats.GetLength(0) != 3)
            return false;

        bool retval = true;

        try
        {
            DateTime CurrentDate = new DateTime(FunciotnClassObj.StringToInt(formats[2]), FunciotnClassObj.StringToInt(formats[0]), FunciotnClassObj.StringToInt(formats[1]));
        }
        catch
        {
            retval = false;
        }
        return retval;
    }
    public bool IsMobileNo(string Value)
    {
        string No = FunciotnClassObj.StringToDecimal(Value.Trim()).ToString();
        if (!string.IsNullOrEmpty(No))
        {
            if (No.Length > 10 || No.Length < 10)
            { return false; }
            else
            {
                if (No.Substring(0, 1) == "9" || No.Substring(0, 1) == "8" || No.Substring(0, 1) == "7" || No.Substring(0, 1) == "5" || No.Substring(0, 1) == "6") { return true; }
                else { return false; }
            }
        }
        else
        {
            return false;
        }
    }
    public bool CheckSpecialCharacter(string str)
    {
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9 ]*$");
        return regex.IsMatch(str);
    }
    #endregion
}
