/*
 * Reads a JSON batch from the request body, writes each record into a process's master table and
 * links it to a campaign, using SQL text built on the fly. The process and campaign names in the
 * body are resolved to ids first. A per-day file row is then found or created. Each element of
 * data is checked, turned into column lists from the process's master field definitions, checked
 * against a do-not-call table, and sent as one batch of statements. The first invalid record stops
 * the run, and records already written stay written.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Data;

public partial class API_PAGE : System.Web.UI.Page
{
    /// <summary>
    /// Takes no arguments. All input comes from the raw request body, and every reply goes through
    /// SetResponse with a message, a code and the request's refno.
    /// </summary>
    public void DATAUPLOAD()
    {
        ResponseMessage message = new ResponseMessage();
        string a = "";
        // The whole body is read as one text; an empty body skips all work and sets no response
        // here.
        using (StreamReader postStream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            a = postStream.ReadToEnd();

            if (a!= "")
            {
                // The body must hold refno, process, campaign and a data array; data is indexed by
                // position and each element's fields by name.
                dynamic ChannelPat_json = JsonConvert.DeserializeObject(a);
                dynamic dataobj = ChannelPat_json["data"];
                int reccnt = dataobj.Count;
                string ref_id_wp = string.Empty , campaignname = string.Empty;
                // refno is read before any check so that every error reply can echo it.
                string refno = ChannelPat_json["refno"].ToString();
                if (!string.IsNullOrEmpty(ChannelPat_json["process"].ToString()))
                {
                    ref_id_wp = ChannelPat_json["process"].ToString();
                }
                else
                {
                    SetResponse("Process Required", "1001", refno);
                    return;
                }
                if (!string.IsNullOrEmpty(ChannelPat_json["campaign"].ToString()))
                {
                    campaignname = ChannelPat_json["campaign"].ToString();
                }
                else
                {
                    SetResponse("campaign name Required", "1003", refno);
                    return;
                }
                // filemasterid starts at "1". Import_Source is written into the record's
                // SAN_FileName column on both insert and update.
                string filemasterid = "1", Import_Source = "External Interface",colnm=string.Empty,valnm=string.Empty, updatecolvalue=string.Empty,phoneno=string.Empty,Filename=string.Empty;

                string File_Status = "1";
                string response = "";
                bool Duplicate = true;

                // Quotes are doubled so the name stays inside the SQL string literal; an empty
                // result means no process has that name.
                string Process_id = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + ref_id_wp.Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(Process_id))
                {
                    SetResponse("Process does not exist!!", "U001", refno);
                    return;
                }

                // The campaign must belong to the resolved process, so a valid name under another
                // process still fails with 2002.
                string Campaignid = FunctionClassObj.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_Name='" + campaignname.Replace("'", "''") + "' and Process_Id='" + Process_id + "'");
                if (string.IsNullOrEmpty(Campaignid))
                {
                    SetResponse("Campaign does not exist or not under the provided Process!!", "2002", refno);
                    return;
                }


                    // File_Status is set to "1" just above, so this block runs on each call.
                    if (File_Status != null && FunctionClassObj.StringToInt(File_Status.ToString()) == 1)
                    {
                        DateTime newtime = DateTime.Now;
                        // The format "yyyyddMM" plus ".ei" gives one name per calendar day, so all
                        // uploads on the same day share one file row.
                        Filename = newtime.ToString("yyyyddMM") + '.' + "ei";

                        // If the day's file row exists, it is reactivated and its File_Id
                        // selected; otherwise a row is inserted and its new identity selected, so
                        // either path yields the day's file id.
                        string sqlexcutetest = " IF((SELECT Count(File_Id) FROM File_" + Process_id + "_Master WHERE File_Name = '" + Filename + "') > 0) BEGIN" +
                                            "    UPDATE File_" + Process_id + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + Filename + "'" +
                                            "   SELECT File_Id FROM File_" + Process_id + "_Master WHERE File_Name = '" + Filename + "'" +
                                            "  END" +
                                            "  ELSE" +
                                            "    BEGIN" +
                                            "     INSERT INTO File_" + Process_id + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + Filename + "',GETDATE(),1,0)" +
                                            "    SELECT Scope_Identity()" +
                                            "   END";
                        filemasterid = FunctionClassObj.ExecuteScalarString(sqlexcutetest);
                    }

                // Each row of Tablecols is read as a column name at position 0 and a type text at
                // position 1; the same list serves every record.
                DataTable Tablecols = GetFields(Process_id, "Master");
                bool isnum;
                for (int cnt = 0; reccnt > cnt; cnt++)
                {
                    string mobileno=string.Empty;

                    // The pattern matches when the value contains at least one digit; it is tested
                    // after IsPhoneNo.
                    Regex regex = new Regex(@"[\d]");
                    if (!string.IsNullOrEmpty(dataobj[cnt].mobile.ToString()))
                    {
                        if (!FunctionClassObj.IsPhoneNo(dataobj[cnt].mobile.ToString()))
                        {
                            SetResponse("Invalid Phone Number!!", "DU004", refno);
                            return;
                        }
                        if (!regex.IsMatch(dataobj[cnt].mobile.ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "DU004", refno);
                            return;
                        }
                        mobileno = dataobj[cnt].mobile.ToString();
                    }
                    else
                    {
                        SetResponse("Phone Number required!!", "DU004", refno);
                        return;
                    }

                    // Numbers of up to 10 characters are kept as they are; longer ones are cut
                    // from index Length-10, e.g. "001122334455" (12 characters) starts at index 2
                    // and gives "1122334455".
                    if (mobileno.Length < 11)
                    {
                        phoneno = mobileno;
                    }
                    else
                    {
                        phoneno = FunctionClassObj.SubString(mobileno, mobileno.Length - 10, 10);
                    }

                    // The key column is looked up again for each record. When the process names
                    // none, Phone_No and the cut number are used instead.
                    string Primarykey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Process_id);
                    string Primaryvalue = string.Empty;
                    if (Primarykey != "")
                    {
                        // The record must then carry a field with that exact name.
                        Primaryvalue = dataobj[cnt][Primarykey].ToString().Replace("'", "''");
                    }
                    else
                    {
                        Primarykey = "Phone_No";
                        Primaryvalue = phoneno.Replace("'", "''");
                    }

                    // Each field definition adds a matching piece to three strings: the SET list
                    // for an update, and the column list and value list for an insert. Each piece
                    // starts with a comma so it can follow the fixed columns.
                    for (int i = 0; Tablecols.Rows.Count > i; i++)
                    {
                        string value = dataobj[cnt][Tablecols.Rows[i][0]];

                        // Date and Decimal columns with an empty value are written as NULL instead
                        // of an empty quoted string.
                        isnum = Tablecols.Rows[i][1].ToString().Contains("Date");
                        if (isnum && dataobj[cnt][Tablecols.Rows[i][0]] == "")
                        {
                            updatecolvalue = updatecolvalue + "," + Tablecols.Rows[i][0] + "=NULL";
                            colnm = colnm + "," + Tablecols.Rows[i][0];
                            valnm += ",NULL";
                        }
                        else
                        {
                            isnum = Tablecols.Rows[i][1].ToString().Contains("Decimal");
                            if (isnum && dataobj[cnt][Tablecols.Rows[i][0]] == "")
                            {
                                updatecolvalue = updatecolvalue + "," + Tablecols.Rows[i][0] + "=NULL";
                                colnm = colnm + "," + Tablecols.Rows[i][0];
                                valnm += ",NULL";
                            }
                            else if (!string.IsNullOrEmpty(value))
                            {
                                // Other columns are written only when non-empty; an empty text
                                // field is left out of all three lists, so an update keeps that
                                // column's old value.
                                updatecolvalue += "," + Tablecols.Rows[i][0] + "='" + value.Replace("'", "''") + "'";
                                colnm = colnm + "," + Tablecols.Rows[i][0];
                                valnm += ",'" + value.Replace("'", "''") + "'";
                            }
                        }
                    }

                    // Isdnc stays 0 unless a do-not-call table is configured, the process has
                    // Check_DNC set, and the number appears in that table with Opstype 'A'.
                    int Isdnc = 0;

                    DataTable DNC_Setup = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (DNC_Setup.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Process_id) == 1)
                    {
                        // Only the first Company_Setup row supplies the table and column names.
                        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + DNC_Setup.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + DNC_Setup.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + phoneno.Replace("'", "''") + "'") == 1)
                        {
                            Isdnc = 1;
                        }
                    }

                    // The master row is inserted when no row has this key value. With the Phone_No
                    // key, the process flag Duplicate_No_In_Process = 1 also forces an insert, so
                    // the same number can appear more than once. @Master_Id takes the new
                    // identity.
                    response = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + Primarykey + " FROM Process_" + Process_id + "_Master WHERE " + Primarykey + "= '" + Primaryvalue + "') " + (Primarykey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Process_id + ") = 1" : "") + " BEGIN INSERT INTO Process_" + Process_id + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + colnm + ") " +
                                         "VALUES(GETDATE()," + "'" + Import_Source + "'," + "'" + phoneno.Replace("'", "''") + "'," + Isdnc + valnm + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                    // Duplicate is set true above, so the ELSE branch is added each time: an
                    // existing row is overwritten with the new fields and its Master_Id taken.
                    if (Duplicate == true)
                    {
                        response += " ELSE " + " BEGIN UPDATE Process_" + Process_id + "_Master SET SAN_FileName = '" + Import_Source + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + Isdnc + ",Phone_No='" + phoneno.Replace("'", "''") + "'" +
                                         updatecolvalue + "" + " WHERE " + Primarykey + " = '" + Primaryvalue + "';" + " SELECT @Master_Id = Master_Id FROM Process_" + Process_id + "_Master WHERE " + Primarykey + " = '" + Primaryvalue + "'; END";
                    }

                    // The campaign link is keyed by campaign, customer and the day's file id. A
                    // new link starts with zero dials and attempts; an existing one is reset so
                    // the number can be dialed again.
                    response += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Process_id + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = "+ Campaignid + " AND File_Id = " + FunctionClassObj.StringToInt(filemasterid) + ")"+
                                    "  INSERT INTO Campaign_" + Process_id + "_Mapping (Campaign_Id,Customer_Id,Dialed," +
                                    "No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo) "+
                                    " Values(" + Campaignid  + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(filemasterid) + ",'" + phoneno.Replace("'", "''") + "') ELSE " +

                                    " UPDATE Campaign_" + Process_id + "_Mapping SET Dialed = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Campaignid + " AND Customer_Id = @Master_Id  AND File_Id = " + FunctionClassObj.StringToInt(filemasterid) + ";";

                    // The batch ends with SELECT @Master_Id, so the scalar is the master row id; a
                    // value below 1 is reported as Not-Inserted.
                    int recordcounttt = FunctionClassObj.ExecuteScalar(response + "SELECT @Master_Id");
                    if (recordcounttt >= 1)
                    {
                        SetResponse("Success", "200", refno);
                        // The SQL text and the three column strings are declared outside the loop,
                        // so they must be cleared here or the next record's statement would carry
                        // this record's columns.
                        response = string.Empty;
                        updatecolvalue = string.Empty;
                        colnm = string.Empty;
                        valnm = string.Empty;
                    }
                    else
                    {
                        SetResponse("Not-Inserted", "400", refno);
                        // The same reset runs on failure so that a failed record's columns do not
                        // reach the next record.
                        response = string.Empty;
                        updatecolvalue = string.Empty;
                        colnm = string.Empty;
                        valnm = string.Empty;
                    }


                 }

            }

        }
    }
}
