/*
 * Reads a JSON array of lead records from the raw request body on a non-postback load, and builds
 * and runs one T-SQL batch per record. Each batch upserts the lead into the process master table,
 * keyed by AUTHID, then inserts or resets its row in the campaign mapping table. A per-day file
 * row is found or created for the first record and its id is reused for the rest of the request.
 * Every outcome goes into a shared result list, which the finally block always writes out as JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.IO;
using Newtonsoft.Json;

public partial class Radiate_InsertRecord : MyDataPage
{
	/// <summary>
	/// Both values are concatenated into table names and filters, so Pid selects the File_,
	/// Process_ and Campaign_ table set and Cid the campaign rows.
	/// </summary>
	private string Pid = "4";
	private string Cid = "8";

	/// <summary>
	/// CallBackDateTime is SQL text placed unquoted, so the database evaluates GETDATE().
	/// strLEAP_AUTH_ID holds the AUTHID of the record in progress, so error entries carry the last
	/// AUTHID reached, or an empty string if none.
	/// </summary>
	private string sPhoneNo = "", CallBackDateTime = "GETDATE()", PrimaryKey = "", PrimarkyKeyValue = "", strLEAP_AUTH_ID = "";
	/// <summary>
	/// Filled per record or once per request, and serialized only in the finally block.
	/// </summary>
	private List<clsResponse> ObjRresponse = new List<clsResponse>();

	/// <summary>
	/// Shape of each element of the posted JSON array, matched by property name; any property
	/// missing from the JSON stays null.
	/// </summary>
	public class ProcessField
	{
		public string GLID { get; set; }
		public string LEADID { get; set; }
		public string MOBILE { get; set; }
		public string MOBILE_ALT { get; set; }
		public string GL_NAME { get; set; }
		public string COMP_NAME { get; set; }
		public string LEAD_DATE { get; set; }
		public string AUTHID { get; set; }
		public string REDIRECTION_URL { get; set; }
	}

	/// <summary>
	/// One result entry: per record on the normal path, or a single entry when the body is empty or
	/// parsing fails.
	/// </summary>
	public class clsResponse
	{
		public string response { get; set; }
		public string AUTHID { get; set; }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			try
			{
				try
				{
					string bodyString = "";

					using (StreamReader stream = new StreamReader(Request.InputStream))
					{
						bodyString = stream.ReadToEnd();
					}

					// An empty body skips parsing and yields one "No data Post" entry with an
					// empty AUTHID.
					if (bodyString != "")
					{
						// A body that is not a JSON array of these objects throws here and is
						// reported by the outer catch as "failed :" plus the exception message.
						System.Collections.Generic.List<ProcessField> objDataFields = (System.Collections.Generic.List<ProcessField>)Newtonsoft.Json.JsonConvert.DeserializeObject(bodyString, typeof(System.Collections.Generic.List<ProcessField>));

						// Declared outside the loop so the file query runs until it returns an id,
						// and that id is then shared by later records.
						string fileId = "";

						for (int i = 0; objDataFields.Count > i; i++)
						{
							// Any exception in this block, including the validation throws below,
							// records "Failed" for this record and the loop continues with the
							// next one.
							try
							{
								strLEAP_AUTH_ID = objDataFields[i].AUTHID;

								if (objDataFields[i].MOBILE == "")
								{
									// This text goes straight into the response, ahead of the JSON
									// written in the finally block.
									Response.Write("Mobile Required");
									throw new Exception("Mobile Required");
								}
								else if (!FunctionClassObj.IsPhoneNo(objDataFields[i].MOBILE))
								{
									Response.Write("Invalid Phone No.");
									throw new Exception("Invalid Phone No.");
								}
								else
								{
									// Values shorter than 11 characters are kept whole; longer
									// ones go to SubString with start Length-10 and length 10, so
									// a 12-character number gives start 2.
									if (objDataFields[i].MOBILE.Length < 11)
									{
										sPhoneNo = objDataFields[i].MOBILE;
									}
									else
									{
										sPhoneNo = FunctionClassObj.SubString(objDataFields[i].MOBILE, (objDataFields[i].MOBILE.Length - 10), 10);
									}

									// Quotes are doubled because the value is placed inside quoted
									// SQL literals.
									sPhoneNo = sPhoneNo.Replace("'", "''");

									string fid = "1";
									string fileName = "External Interface";

									string source = "External Interface";

									bool isUpdate = true;

									// This value is what new mapping rows store as
									// Call_Again_Type.
									source = "External API";

									// AUTHID is the upsert key, so the Phone_No duplicate clause
									// in the next query is never added.
									PrimaryKey = "AUTHID";
									PrimarkyKeyValue = strLEAP_AUTH_ID.Replace("'", "''");

									int isDNC = 0;

									{
										// Daily file name built from the date formatted year, day,
										// month, then Cid and ".ei".
										string INQ = DateTime.Now.ToString("yyyyddMM") + Cid + ".ei";

										// Both branches select one id: the existing row's File_Id
										// after refreshing it, or SCOPE_IDENTITY() after
										// inserting.
										string qryFile = " IF((SELECT Count(File_Id) FROM File_" + Pid +
																											"_Master WHERE File_Name = '" + INQ + "') > 0) BEGIN " +
																							   "   UPDATE File_" + Pid +
																																							 "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + INQ +
																											 "'  " +
																											 "  SELECT File_Id FROM File_" + Pid +
																																							"_Master WHERE File_Name = '" + INQ + "' " +
																											 " END " +
																											 " ELSE  " +
																											 "   BEGIN  " +
																											 "    INSERT INTO File_" + Pid +
																																						"_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + INQ +
																											"',GETDATE(),1,0)   " +
																											 "   SELECT Scope_Identity()  " +
																											 "  END ";

										if (string.IsNullOrEmpty(fileId))
											fileId = FunctionClassObj.ExecuteScalarString(qryFile);
										fid = fileId;

										// isDNC becomes 1 only when all three hold: a
										// Company_Setup row names a DND table and phone column,
										// the process has Check_DNC = 1, and that table has an 'A'
										// row for this phone. Only the first setup row is used.
										DataTable dtDNC = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup " +
																								"WHERE DND_Table_Name IS NOT NULL " +
																								"AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL " +
																								"AND DND_Phone_No_Field_Name != ''");

										if (dtDNC.Rows.Count > 0)
										{
											if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
											{
												if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtDNC.Rows[0]["DND_Table_Name"].ToString() + " " +
																						"WHERE Opstype = 'A' AND " + dtDNC.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo +
																						"'") == 1)
												{
													isDNC = 1;
												}
											}
										}
									}

									// The master row is inserted when no row has this AUTHID;
									// otherwise the ELSE branch updates it. Both paths leave its
									// id in @Master_Id for the mapping step.
									string qry = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') ";

									qry += (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "");

									qry += " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,GLID,LEADID,MOBILE_ALT,GL_NAME,COMP_NAME,LEAD_DATE,AUTHID,REDIRECTION_URL";

									// Optional fields fall back to empty strings, but AUTHID is
									// not coalesced, so a null AUTHID throws and fails the record.
									qry += ") VALUES(GETDATE(),'" + fileName + "','" + sPhoneNo + "'," + isDNC.ToString() + ",'" + (objDataFields[i].GLID ?? "").Replace("'", "''") + "','" +
																(objDataFields[i].LEADID ?? "").Replace("'", "''") + "','" + (objDataFields[i].MOBILE_ALT ?? "").Replace("'", "''") + "','" +
																(objDataFields[i].GL_NAME ?? "").Replace("'", "''") + "','" + (objDataFields[i].COMP_NAME ?? "").Replace("'", "''") + "','" + (objDataFields[i].LEAD_DATE ?? "").Replace("'", "''") + "','" +
																objDataFields[i].AUTHID.Replace("'", "''") + "','" + (objDataFields[i].REDIRECTION_URL ?? "").Replace("'", "''") + "'";

									qry += "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

									// isUpdate is always true here, so the ELSE update branch is
									// always appended.
									if (isUpdate)
									{
										qry += " ELSE ";

										qry += " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + fileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + isDNC.ToString() +
												",Phone_No='" + sPhoneNo + "',GLID='" + (objDataFields[i].GLID ?? "").Replace("'", "''") + "',LEADID='" + (objDataFields[i].LEADID ?? "").Replace("'", "''") +
											   "',MOBILE_ALT='" + (objDataFields[i].MOBILE_ALT ?? "").Replace("'", "''") + "',GL_NAME='" + (objDataFields[i].GL_NAME ?? "").Replace("'", "''") +
											   "',COMP_NAME='" + (objDataFields[i].COMP_NAME ?? "").Replace("'", "''") + "',LEAD_DATE='" + (objDataFields[i].LEAD_DATE ?? "").Replace("'", "''") +
											   "',AUTHID='" + objDataFields[i].AUTHID.Replace("'", "''") + "',REDIRECTION_URL='" + (objDataFields[i].REDIRECTION_URL ?? "").Replace("'", "''") + "'";

										qry += " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; SELECT @Master_Id = Master_Id FROM Process_" + Pid +
											   "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END";
									}

									// Keyed on campaign, customer and file. A new row starts
									// undialed with zero attempts and a callback of now; an
									// existing row is reset for redialing, with Do_Not_Call,
									// Call_Connected and Unique_Id cleared.
									qry += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(fid) + ") " +
										"INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
										"Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(fid) + ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + source + "') ELSE " +
										"UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + CallBackDateTime + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id " +
										" AND File_Id = " + FunctionClassObj.StringToInt(fid) + ";";

									// The whole batch runs in one call, and the selected id is not
									// used.
									FunctionClassObj.ExecuteScalar(qry + "SELECT @Master_Id");
								}

								clsResponse objResponse = new clsResponse();
								objResponse.response = "Success";
								// Success entries strip quotes from AUTHID; failure entries report
								// strLEAP_AUTH_ID unchanged.
								objResponse.AUTHID = objDataFields[i].AUTHID.Replace("'", "");
								ObjRresponse.Add(objResponse);
							}
							catch (Exception ex)
							{
								clsResponse objResponse = new clsResponse();
								objResponse.response = "Failed";
								objResponse.AUTHID = strLEAP_AUTH_ID;
								ObjRresponse.Add(objResponse);
							}
						}
					}
					else
					{
						clsResponse objResponse = new clsResponse();
						objResponse.response = "No data Post";
						objResponse.AUTHID = strLEAP_AUTH_ID;
						ObjRresponse.Add(objResponse);
					}
				}
				catch (Exception ex)
				{
					clsResponse objResponse = new clsResponse();
					objResponse.response = "failed :" + ex.Message;
					objResponse.AUTHID = strLEAP_AUTH_ID;
					ObjRresponse.Add(objResponse);
				}
			}
			finally
			{
				// Runs on every path, so the client always receives the JSON list, possibly after
				// the plain-text validation messages.
				Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ObjRresponse));
			}
		}
	}
}
