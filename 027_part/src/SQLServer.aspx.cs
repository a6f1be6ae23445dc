using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class SQLServer1 : System.Web.UI.Page
{

    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, System.EventArgs e)
    {
        string MastPH = "";
        int Sr = 0;
        string callBack = "";
        try
        {
            if (Request.QueryString["Process"] == null)
            {
                Response.Write("Process required.");
            }
            
            else if (FunciotnClassObj.ExecuteScalar("Select Count(PId) from Process where Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'") == 0)
            {
                Response.Write("Invalid Process Name.");
            }

            else if (Request.QueryString["FilePriorty"] != null && FunciotnClassObj.StringToInt(Request.QueryString["FilePriorty"].ToString())>=0 )
            {
                if (Request.QueryString["SANFileName"] == null || Request.QueryString["SANFileName"].ToString() == "")
                {
                    Response.Write("SANFileName Required !!");
                    return;
                }
                bool IsFileActive = false;
                if (Request.QueryString["FileActive"] != null && Request.QueryString["FileActive"].ToString() != "")
                {
                    IsFileActive = FunciotnClassObj.StringToBoolean(Request.QueryString["FileActive"].ToString());
                }
                string fileId = FunciotnClassObj.ExecuteScalarString("Select PId from Process where Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'");
                int UPFprority = 0;
                UPFprority = FunciotnClassObj.ExecuteCommand("Update File_" + FunciotnClassObj.StringToInt(fileId) + "_Master SET isActive='"+ IsFileActive + "',File_Priority=" + FunciotnClassObj.StringToInt(Request.QueryString["FilePriorty"].ToString()) + " WHERE FILE_NAme ='"  + Request.QueryString["SANFileName"].ToString().Replace("'", "''") + "'");
                if(UPFprority>0) { Response.Write("File Priorty changed sucessfully."); } else { Response.Write("File not found."); }
            }
            else if (Request.QueryString["Campaign"] == null)
            {
                Response.Write("Campaign required.");
            }
            else if (FunciotnClassObj.ExecuteScalar("Select Count(Campaign_Id) from Campaign_Master where Campaign_Name = '" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'") == 0)
            {
                Response.Write("Invalid Campaign Name.");
            }
            else if (Request.QueryString["PhoneNo"] == null)
            {
                Response.Write("Phone No Required.");
            }
            else if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Invalid Phone No.");
            }
            else
            {
                if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                {
                    MastPH = Request.QueryString["PhoneNo"].ToString();
                }
                else
                {
                    MastPH = FunciotnClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
                }
                string fileId = "1";
                string sanFileName = "External Interface";
                string calltype = "External Interface";
                bool UpdateMaster = true;
                if (Request.QueryString["UpdateMaster"] != null)
                {
                    if(Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower()=="false")
                    { UpdateMaster = false; }
                }
                if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"].ToString()))
                {
                    sanFileName = Request.QueryString["SANFileName"].ToString().Replace("'", "''");
                }
                if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
                {
                    calltype = Request.QueryString["CallAgainType"].ToString().Replace("'", "''");
                }
                
                if(Request.QueryString["SrNo"] !=null) {
                   Sr = FunciotnClassObj.StringToInt( Request.QueryString["SrNo"].ToString() );
                }
                if (Request.QueryString["CallBackDateTime"] != null && IsDate(Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/")))
                {
                    callBack = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/").Replace("'", "''") + "'";
                }
                else
                {
                    callBack = "GETDATE()";
                }
                string pId = FunciotnClassObj.ExecuteScalarString("Select PId from Process where Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'");
                string primaryKeyName = "";
                string primaryKeyValue = "";
                primaryKeyName = FunciotnClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pId );
                if(primaryKeyName!="") {
                 if(Request.QueryString[ primaryKeyName ] == null || Request.QueryString[ primaryKeyName ].ToString() == "") {
                  Response.Write("Primary Key Required ="+ primaryKeyName );
                  return;
                 }
                 primaryKeyValue = Request.QueryString[ primaryKeyName ].ToString().Replace("'", "''");
                } else {
                 primaryKeyName="Phone_No";
                 primaryKeyValue= MastPH;
                }
                
                string fileIdInsert;
                string filterCustomer;
                if (Request.QueryString["IsFileWise"] != null && FunciotnClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString())==1)
                {
                    filterCustomer = "EI" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + DateTime.Now.ToString("yyyyddMM") + ".ei";
                    fileIdInsert = " IF((SELECT Count(File_Id) FROM File_" + pId + "_Master WHERE File_Name = '" + (filterCustomer) + "') > 0) BEGIN" +
                        "    UPDATE File_" + pId + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + (filterCustomer) + "'" +
                        "   SELECT File_Id FROM File_" + pId + "_Master WHERE File_Name = '" + (filterCustomer) + "'" +
                        "  END" +
                        "  ELSE" +
                        "    BEGIN" +
                        "     INSERT INTO File_" + pId + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + (filterCustomer) + "',GETDATE(),1,0)" +
                        "    SELECT Scope_Identity()" +
                        "   END";
                    fileId = FunciotnClassObj.ExecuteScalarString(fileIdInsert);
                }
                else
                {
                    fileIdInsert = " IF((SELECT Count(File_Id) FROM File_" + pId + "_Master WHERE File_Name = '" + sanFileName + "') > 0) BEGIN" +
                        "    UPDATE File_" + pId + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sanFileName + "'" +
                        "   SELECT File_Id FROM File_" + pId + "_Master WHERE File_Name = '" + sanFileName + "'" +
                        "  END" +
                        "  ELSE" +
                        "    BEGIN" +
                        "     INSERT INTO File_" + pId + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sanFileName + "',GETDATE(),1,0)" +
                        "    SELECT Scope_Identity()" +
                        "   END";

                    fileId = FunciotnClassObj.ExecuteScalarString(fileIdInsert);
                }
                string[] q;
                q = Request.Url.Query.Substring(1).Split('&');
                for (int i = 0; i < q.Length; i++) { q[i] = Server.UrlDecode(q[i]); }
                string[] qf;
                qf = Request.Form.ToString().Split('&');
                for (int i = 0; i < qf.Length; i++) { qf[i] = Server.UrlDecode(qf[i]); }
                string[] j = new string[q.Length + qf.Length];
                q.CopyTo(j, 0);
                qf.CopyTo(j, q.Length);

                string campaignId = FunciotnClassObj.ExecuteScalarString("Select Campaign_Id from Campaign_Master where Campaign_Name = '" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'");
                int checkDNC = 0;
                DataTable DNCTable = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                if (DNCTable.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + pId) == 1)
                {
                    if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + DNCTable.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + DNCTable.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + MastPH + "'") == 1)
                    { checkDNC = 1; }
                }
                string sql = "DECLARE @Master_Id Int; " +
                    "IF NOT EXISTS(SELECT " + primaryKeyName + " FROM Process_" + pId + "_Master WHERE " + primaryKeyName + "= '"+ primaryKeyValue + "') " + (primaryKeyName=="Phone_No" ?  " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + pId + ") = 1" : "")+ "" +
                    " BEGIN INSERT INTO Process_" + pId + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
                string sql2 = ") VALUES(GETDATE(),'" + sanFileName + "','" + MastPH + "'," + checkDNC;


                foreach (string s in j)
                {
                    string[] qs = s.Split(new char[] { '=' }, 2);
                    if (qs.Length > 1 && qs[0].ToString().ToUpper() != "CALLBACKDATETIME" && qs[0].ToString().ToUpper() != "SRNO" && qs[0].ToString().ToUpper() != "MODULE" && qs[0].ToString().ToUpper() != "ACTION" && qs[0].ToString().ToUpper() != "USERNAME" && qs[0].ToString().ToUpper() != "PASSWORD" && qs[0].ToString().ToUpper() != "PHONENO" && qs[0].ToString().ToUpper() != "CAMPAIGN" && qs[0].ToString().ToUpper() != "PROCESS" && qs[0].ToString().ToUpper() != "SETCALLBACK" && qs[0].ToString().ToUpper() != "SENDAUTOSMS" && qs[0].ToString().ToUpper() != "SMSTEMPLATEID" && qs[0].ToString().ToUpper() != "ISFILEWISE" && qs[0].ToString().ToUpper() != "UPDATEMASTER" && qs[0].ToString().ToUpper() != "SANFILENAME" && qs[0].ToString().ToUpper() != "CALLAGAINTYPE" && qs[0].ToString().ToUpper() != "AGENTNAME")
                    {
                        sql = sql + ",[" + qs[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                        sql2 = sql2 + ",'" + qs[1].ToString().Replace(";", "").Replace("'", "") + "'";
                    }
                }

                sql = sql + sql2 + "); SELECT @Master_Id = SCOPE_IDENTITY(); IF( ISNULL(@Master_Id,0)<=0 ) BEGIN SELECT @Master_Id=Master_Id FROM Process_" + pId + "_Master WHERE " + primaryKeyName + "= '" + primaryKeyValue + "' END END ";
                if (UpdateMaster)
                {
                    sql = sql + " ELSE " + " BEGIN UPDATE Process_" + pId + "_Master SET SAN_FileName = '" + sanFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + checkDNC + ",Phone_No='" + MastPH + "'";
                    foreach (string s in j)
                    {
                        string[] qs = s.Split(new char[] { '=' }, 2);
                        if (qs.Length > 1 && qs[0].ToString().ToUpper() != "CALLBACKDATETIME" && qs[0].ToString().ToUpper() != "SRNO" && qs[0].ToString().ToUpper() != "MODULE" && qs[0].ToString().ToUpper() != "ACTION" && qs[0].ToString().ToUpper() != "USERNAME" && qs[0].ToString().ToUpper() != "PASSWORD" && qs[0].ToString().ToUpper() != "PHONENO" && qs[0].ToString().ToUpper() != "CAMPAIGN" && qs[0].ToString().ToUpper() != "PROCESS" && qs[0].ToString().ToUpper() != "SETCALLBACK" && qs[0].ToString().ToUpper() != "SENDAUTOSMS" && qs[0].ToString().ToUpper() != "SMSTEMPLATEID" && qs[0].ToString().ToUpper() != "ISFILEWISE" && qs[0].ToString().ToUpper() != "UPDATEMASTER" && qs[0].ToString().ToUpper() != "SANFILENAME" && qs[0].ToString().ToUpper() != "CALLAGAINTYPE" && qs[0].ToString().ToUpper() != "AGENTNAME")
                        {
                            sql = sql + ",[" + qs[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + qs[1].ToString().Replace(";", "").Replace("'", "") + "'";
                        }
                    }
                    sql = sql + " WHERE " + primaryKeyName + " = '"+ primaryKeyValue + "';" +
                        " SELECT @Master_Id = Master_Id FROM Process_" + pId + "_Master WHERE " + primaryKeyName + " = '"+ primaryKeyValue + "'; END";
                }
                else
                {
                    sql = sql + " ELSE BEGIN SELECT @Master_Id = Master_Id FROM Process_" + pId + "_Master WHERE " + primaryKeyName + " = '" + primaryKeyValue + "'; END";
                }
                sql = sql + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + pId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + campaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(fileId) + ") " +
                    " INSERT INTO Campaign_" + pId + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type,Agent_Id,Map_To_Agent) " +
                    " Values(" + campaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(fileId) +
                    (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? ",'" + MastPH + "'," + callBack + ",'" + calltype + "'" : ",NULL,NULL,NULL") +
                    (Request.QueryString["AgentName"] != null ? ",'" + Request.QueryString["AgentName"].Replace("'", "''") + "',1" : ",NULL,0") +
                    ") ELSE " +
                    " UPDATE Campaign_" + pId + "_Mapping SET Dialed = 0,Call_Again_Time = " + (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? callBack : "null") + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + campaignId + (Sr > 0 ? " AND SrNo=" + Sr : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunciotnClassObj.StringToInt(fileId) +
                    ";";

                Int32 maxSrNo = FunciotnClassObj.ExecuteScalar(sql + "SELECT @Master_Id");
                if (maxSrNo >= 1)
                {
                    if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                    {
                        string templateText = FunciotnClassObj.ExecuteScalarString("Select Template_Text from Template_Master Where Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString().Replace("'", "''") + "'");
                        if (!string.IsNullOrEmpty(templateText))
                        {
                            DataTable dt = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + pId + "_Master ON Process_" + pId + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + maxSrNo + "'");
                            if (dt.Rows.Count > 0)
                            {
                                templateText = templateText.Replace("<<Branch_Name>>", dt.Rows[0]["Branch_Name"].ToString());
                                templateText = templateText.Replace("<<Branch_Contact_Person>>", dt.Rows[0]["Contact_Person"].ToString());
                                templateText = templateText.Replace("<<Branch_Address>>", dt.Rows[0]["Branch_Address"].ToString());
                                templateText = templateText.Replace("<<Branch_PhoneNo>>", dt.Rows[0]["Branch_PhoneNo"].ToString());
                                templateText = templateText.Replace("<<Branch_EmailId>>", dt.Rows[0]["Branch_EmailId"].ToString());
                            }
                            foreach (string s in j)
                            {
                                string[] qs = s.Split(new char[] { '=' }, 2);
                                if (qs.Length > 1 && qs[0].ToString().ToUpper() != "MODULE" && qs[0].ToString().ToUpper() != "ACTION" && qs[0].ToString().ToUpper() != "USERNAME" && qs[0].ToString().ToUpper() != "PASSWORD" && qs[0].ToString().ToUpper() != "PHONENO" && qs[0].ToString().ToUpper() != "CAMPAIGN" && qs[0].ToString().ToUpper() != "PROCESS" && qs[0].ToString().ToUpper() != "SETCALLBACK" && qs[0].ToString().ToUpper() != "SENDAUTOSMS" && qs[0].ToString().ToUpper() != "SMSTEMPLATEID" && qs[0].ToString().ToUpper() != "ISFILEWISE" && qs[0].ToString().ToUpper() != "CALLAGAINTYPE")
                                {
                                    templateText = templateText.Replace("<<" + qs[0].ToString().Replace(";", "").Replace("'", "") + ">>", qs[1].ToString().Replace(";", "").Replace("'", ""));
                                }
                            }

                            string logId = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + pId + "'"), MastPH, templateText);
                            FunciotnClassObj.generateSMSLog(MastPH, templateText, logId, "External API", pId);
                        }
                    }
                    Response.Write( "Success");
                }
                else
                {
                    Response.Write( "Failed" );
                }
            }
        }
        catch (Exception ex)
        {

            if (ex.Message.Contains("SAN Duplicate Data"))
            {
                Response.Write("Phone No already exists");
            }
            else
            {
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }
    }

    public bool IsDate( string sDate)
    {
        if (sDate.Trim() == "")
            return false;

        //Declare variables
        DateTime dt;
        bool isDate = true;

        if (sDate.IndexOf(' ') > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(' '));

        //Split input date string on the basis of date seperator
        string[] sDateArr = sDate.Split('/');
        if (sDateArr.GetLength(0) != 3)
            return false;

        //Create Date Time instance
        //so that if date is wrong then simply catch block
        //will catch the exception

        isDate = true;
        try
        {
            dt = new DateTime(FunciotnClassObj.StringToInt(sDateArr[2]), FunciotnClassObj.StringToInt(sDateArr[0]), FunciotnClassObj.StringToInt(sDateArr[1]));
        }
        catch
        {
            isDate = false;
        }
        return isDate;
    }
}
