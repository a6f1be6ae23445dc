using System;
using System.Data;
using System.Collections.Generic;
using System.Web;

public class SQLServer : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        string _PhoneNo = "";
        try
        {
            if (Request.QueryString["Process"] == null)
            {
                Response.Write("Process required.");
                return;
            }
            else if (Request.QueryString["Campaign"] == null)
            {
                Response.Write("Campaign required.");
                return;
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(PId) FROM Process WHERE Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''").ToString() + "'") == 0)
            {
                Response.Write("Invalid Process Name.");
                return;
            }
            else if (FunciotnClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Name = '" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''").ToString() + "'") == 0)
            {
                Response.Write("Invalid Campaign Name.");
                return;
            }
            else if (Request.QueryString["PhoneNo"] == null)
            {
                Response.Write("Phone No Required.");
                return;
            }
            else if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Invalid Phone No.");
                return;
            }

            if (Request.QueryString["PhoneNo"].ToString().Length < 11)
            {
                _PhoneNo = Request.QueryString["PhoneNo"].ToString();
            }
            else
            {
                _PhoneNo = FunciotnClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);
            }

            string _File_ID = "1";
            string _SANFileName = "External Interface";
            string _CallAgainType = "External Interface";

            bool _UpdateMaster = true;
            if (Request.QueryString["UpdateMaster"] != null)
            {
                if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                {
                    _UpdateMaster = false;
                }
            }

            if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"].ToString()))
            {
                _SANFileName = Request.QueryString["SANFileName"].ToString().Replace("'", "''");
            }

            if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
            {
                _CallAgainType = Request.QueryString["CallAgainType"].ToString().Replace("'", "''");
            }
            

            if (Request.QueryString["IsFileWise"] != null && FunciotnClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
            {
                string _FileName = "EI" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''").ToString() + DateTime.Now.ToString("yyyyddMM") + ".ei";
                string _FileQurey = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + _FileName + "') > 0) BEGIN    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + _FileName + "'   SELECT File_Id FROM File_Master WHERE File_Name = '" + _FileName + "'  END  ELSE    BEGIN     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + _FileName + "',GETDATE(),0,0)    SELECT Scope_Identity()   END";
                _File_ID = FunciotnClassObj.ExecuteScalarString(_FileQurey);
            }
            else
            {
                string _FileQurey = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + _SANFileName + "') > 0) BEGIN    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + _SANFileName + "'   SELECT File_Id FROM File_Master WHERE File_Name = '" + _SANFileName + "'  END  ELSE    BEGIN     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + _SANFileName + "',GETDATE(),0,0)    SELECT Scope_Identity()   END";
                _File_ID = FunciotnClassObj.ExecuteScalarString(_FileQurey);
            }


            string _Url = Server.UrlDecode(Request.Url.Query);
            string[] _Parameter = _Url.Substring(1).Split('&');
            
            string _BodyText = Server.UrlDecode(Request.Form.ToString());
            string[] _FormParameter = _BodyText.Split('&');

            string[] _Data = new string[_Parameter.Length + _FormParameter.Length];
            _Parameter.CopyTo(_Data, 0);
            _FormParameter.CopyTo(_Data, _Parameter.Length);

            string _Process_Id = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''").ToString() + "'");
            string _Campaign_Id = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''").ToString() + "'");

            int _DND = 0;
            DataTable _Dt = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
            if (_Dt.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + _Process_Id) == 1)
            {
                if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + _Dt.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + _Dt.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + _PhoneNo + "'") == 1)
                {
                    _DND = 1;
                }
            }

            string _Query1 = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT Phone_No FROM Process_" + _Process_Id + "_Master WHERE Phone_No = '" + _PhoneNo + "')  BEGIN INSERT INTO Process_" + _Process_Id + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
            string _Query2 = ") VALUES(GETDATE(),'" + _SANFileName + "','" + _PhoneNo + "'," + _DND + "";

            foreach (string _Para in _Data)
            {
                string[] _Value = _Para.Split('=');

                if (_Value.Length > 1)
                {
                    if (_Value[0].ToString().ToUpper() != "MODULE" && _Value[0].ToString().ToUpper() != "ACTION" && _Value[0].ToString().ToUpper() != "USERNAME" && _Value[0].ToString().ToUpper() != "PASSWORD" && _Value[0].ToString().ToUpper() != "PHONENO" && _Value[0].ToString().ToUpper() != "CAMPAIGN" && _Value[0].ToString().ToUpper() != "PROCESS" && _Value[0].ToString().ToUpper() != "SETCALLBACK" && _Value[0].ToString().ToUpper() != "SENDAUTOSMS" && _Value[0].ToString().ToUpper() != "SMSTEMPLATEID" && _Value[0].ToString().ToUpper() != "ISFILEWISE" && _Value[0].ToString().ToUpper() != "UPDATEMASTER" && _Value[0].ToString().ToUpper() != "SANFILENAME" && _Value[0].ToString().ToUpper() != "CALLAGAINTYPE")
                    {
                        _Query1 = _Query1 + ",[" + _Value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "]";
                        _Query2 = _Query2 + ",'" + _Value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                    }
                }
            }
            _Query1 = _Query1 + _Query2 + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";


            if (_UpdateMaster){
                _Query1 = _Query1 + " ELSE "; // Update Master
                _Query1 = _Query1 + " BEGIN UPDATE Process_" + _Process_Id + "_Master SET SAN_FileName = '" + _SANFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + _DND;

                foreach (string _Para in _Data)
                {
                    string[] _Value = _Para.Split('=');

                    if (_Value.Length > 1)
                    {
                        if (_Value[0].ToString().ToUpper() != "MODULE" && _Value[0].ToString().ToUpper() != "ACTION" && _Value[0].ToString().ToUpper() != "USERNAME" && _Value[0].ToString().ToUpper() != "PASSWORD" && _Value[0].ToString().ToUpper() != "PHONENO" && _Value[0].ToString().ToUpper() != "CAMPAIGN" && _Value[0].ToString().ToUpper() != "PROCESS" && _Value[0].ToString().ToUpper() != "SETCALLBACK" && _Value[0].ToString().ToUpper() != "SENDAUTOSMS" && _Value[0].ToString().ToUpper() != "SMSTEMPLATEID" && _Value[0].ToString().ToUpper() != "ISFILEWISE" && _Value[0].ToString().ToUpper() != "UPDATEMASTER" && _Value[0].ToString().ToUpper() != "SANFILENAME" && _Value[0].ToString().ToUpper() != "CALLAGAINTYPE")
                        {
                            _Query1 = _Query1 + ",[" + _Value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "] = '" + _Value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                        }
                    }
                }
                _Query1 = _Query1 + " WHERE Phone_No = '" + _PhoneNo + "';";

                _Query1 = _Query1 + " SELECT @Master_Id = Master_Id FROM Process_" + _Process_Id + "_Master WHERE Phone_No = '" + _PhoneNo + "'; END";
            }

            
            int _MasetId;
            _Query1 = _Query1 + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + _Process_Id + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + _Campaign_Id + " AND File_Id = " + FunciotnClassObj.StringToInt(_File_ID) + ")  INSERT INTO Campaign_" + _Process_Id + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" + _Campaign_Id + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(_File_ID) + (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) != 1 ? ",NULL,NULL,NULL" : ",'" + _PhoneNo + "',getdate(),'" + _CallAgainType + "'") + ") ELSE  UPDATE Campaign_" + _Process_Id + "_Mapping SET Dialed = 0,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + _Campaign_Id + " AND Customer_Id = @Master_Id AND File_Id = " + FunciotnClassObj.StringToInt(_File_ID) + ";";
            _MasetId = FunciotnClassObj.ExecuteScalar(_Query1 + "SELECT @Master_Id");
            if (_MasetId >= 1)
            {
                if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                {
                    string _Template_Text = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString().Replace("'", "''") + "'");
                    if (!string.IsNullOrEmpty(_Template_Text))
                    {
                        DataTable _DtTemp = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + _Process_Id + "_Master ON Process_" + _Process_Id + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + _MasetId + "'");
                        if (_DtTemp.Rows.Count > 0)
                        {
                            _Template_Text = _Template_Text.Replace("<<Branch_Name>>", _DtTemp.Rows[0]["Branch_Name"].ToString());
                            _Template_Text = _Template_Text.Replace("<<Branch_Contact_Person>>", _DtTemp.Rows[0]["Contact_Person"].ToString());
                            _Template_Text = _Template_Text.Replace("<<Branch_Address>>", _DtTemp.Rows[0]["Branch_Address"].ToString());
                            _Template_Text = _Template_Text.Replace("<<Branch_PhoneNo>>", _DtTemp.Rows[0]["Branch_PhoneNo"].ToString());
                            _Template_Text = _Template_Text.Replace("<<Branch_EmailId>>", _DtTemp.Rows[0]["Branch_EmailId"].ToString());
                        }

                        foreach (string _Para in _Data)
                        {
                            string[] _Value = _Para.Split('=');
                            if (_Value.Length > 1)
                            {
                                if (_Value[0].ToString().ToUpper() != "MODULE" && _Value[0].ToString().ToUpper() != "ACTION" && _Value[0].ToString().ToUpper() != "USERNAME" && _Value[0].ToString().ToUpper() != "PASSWORD" && _Value[0].ToString().ToUpper() != "PHONENO" && _Value[0].ToString().ToUpper() != "CAMPAIGN" && _Value[0].ToString().ToUpper() != "PROCESS" && _Value[0].ToString().ToUpper() != "SETCALLBACK" && _Value[0].ToString().ToUpper() != "SENDAUTOSMS" && _Value[0].ToString().ToUpper() != "SMSTEMPLATEID" && _Value[0].ToString().ToUpper() != "ISFILEWISE" && _Value[0].ToString().ToUpper() != "CALLAGAINTYPE")
                                {
                                    _Template_Text = _Template_Text.Replace("<<" + _Value[0].ToString().Replace(";", "").Replace("'", "") + ">>", _Value[1].ToString().Replace(";", "").Replace("'", ""));
                                }
                            }
                        }

                        string _Authentication_String = FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + _Process_Id + "'");
                        string _Result = FunciotnClassObj.SendSMS(_Authentication_String, _PhoneNo, _Template_Text);
                        FunciotnClassObj.generateSMSLog(_PhoneNo, _Template_Text, _Result, "External API", _Process_Id);
                    }
                }

                _Query1 = _Query2 = "";
                _Query1 = "INSERT INTO Process_234_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
                _Query2 = ") VALUES(GETDATE(),'" + _SANFileName + "','" + _PhoneNo + "'," + _DND + "";

                foreach (string _Para in _Data)
                {
                    string[] _Value = _Para.Split('=');

                    if (_Value.Length > 1)
                    {
                        if (_Value[0].ToString().ToUpper() != "MODULE" && _Value[0].ToString().ToUpper() != "ACTION" && _Value[0].ToString().ToUpper() != "USERNAME" && _Value[0].ToString().ToUpper() != "PASSWORD" && _Value[0].ToString().ToUpper() != "PHONENO" && _Value[0].ToString().ToUpper() != "CAMPAIGN" && _Value[0].ToString().ToUpper() != "PROCESS" && _Value[0].ToString().ToUpper() != "SETCALLBACK" && _Value[0].ToString().ToUpper() != "SENDAUTOSMS" && _Value[0].ToString().ToUpper() != "SMSTEMPLATEID" && _Value[0].ToString().ToUpper() != "ISFILEWISE" && _Value[0].ToString().ToUpper() != "UPDATEMASTER" && _Value[0].ToString().ToUpper() != "SANFILENAME" && _Value[0].ToString().ToUpper() != "CALLAGAINTYPE")
                        {
                            _Query1 = _Query1 + ",[" + _Value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "]";
                            _Query2 = _Query2 + ",'" + _Value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                        }
                    }
                }
                _Query1 = _Query1 + _Query2 + ")";

                FunciotnClassObj.ExecuteCommand(_Query1);
                Response.Write("Success");
            }
            else
            {
                Response.Write("Failed");
            }
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
    }
}
