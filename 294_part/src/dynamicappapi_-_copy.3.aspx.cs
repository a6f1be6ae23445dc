/*
 * Fetches renewal case details for an agent from a remote web service, then creates or updates
 * that customer's row in a per-process master table and returns its Master_Id. The response text
 * is trimmed and parsed as a JSON array, and only its first element is read. A mapping table,
 * keyed by process id, pairs each master-table column with a JSON key and a field type. Three SQL
 * fragments are built in step from those pairs: a column list, a value list and a SET clause. The
 * customer is found by phone number, and a new customer is also linked to the given campaign.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
public partial class DynamicAppAPI : System.Web.UI.Page
{
    /// <summary>
    /// Returns the Master_Id as a string, or "" when the JSON array is empty, no Phone_No mapping
    /// exists, or an error occurs before the id is set.
    /// </summary>
    public static string getdetails(string PID, string campaignID, string Agentname, string Calltype)
    {
        string getres = "";
        string err = "";
        // getres holds the raw response and is later overwritten with a status message, so the log
        // shows either the payload or that message.
        string masterId = "",restmp="";
        try
        {
            FunciotnClass fc = new FunciotnClass();
            string url = "http://policy-source.example/WebService.asmx/getdetails?userid="+ Uri.EscapeDataString(Agentname ?? "") + "&type=old&casetype=Renewal";
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "Get";
            request.Host = "policy-source.example";
            request.ContentLength = 0;
            var response = (HttpWebResponse)request.GetResponse();
            using (var sr = new StreamReader(response.GetResponseStream()))
            {
                getres = sr.ReadToEnd();
                // Drops the closing tag and the first 76 characters, leaving text that must parse
                // as a JSON array.
                getres = getres.Replace("</string>", "");
                getres = getres.Substring(76);
                List<object> discoveredNames = (List<object>)JsonConvert.DeserializeObject(getres, typeof(List<object>));
                long pidNumber;
                // PID is spliced into table names and WHERE clauses below, so it must parse as a
                // long before any SQL runs.
                if (!long.TryParse(PID, out pidNumber))
                {
                    throw new ArgumentException("Invalid process id");
                }
                // Field_Type comes through a LEFT JOIN and may be empty, so such fields are
                // treated as non-date.
                DataTable dt = fc.GetData("select DISTINCT process_field,API_FIELD,Field_Type from SoldaTo_API_Mapping HM  LEFT JOIN Process_master PM ON HM.PID=PM.pid  AND HM.process_field=PM.Field_Name WHERE HM.PID = " + PID + "  AND ISNULL(process_field, '') <> ''");
                string numberphone = "", col = "", val = "", masterupdate = "";
                // With an empty array nothing is written and "" is logged and returned.
                if(discoveredNames.Count> 0)
                {
                    dynamic jsonObj = discoveredNames[0];
                    for (int i = 0; dt.Rows.Count > i; i++)
                    {
                        bool isdate = false;
                        if (dt.Rows[i]["process_field"].ToString() != "")
                        {

                            if (dt.Rows[i]["process_field"].ToString() == "Phone_No")
                            {
                                // DataTable column lookup ignores case here, so "API_field" reads
                                // the API_FIELD column.
                                numberphone = jsonObj[dt.Rows[i]["API_field"].ToString()].ToString();
                            }
                            if (dt.Rows[i]["Field_Type"].ToString().Contains("Date"))
                            {
                                isdate = true;
                            }
                            // For text rows Name and City with values O'Neil and Pune, col becomes
                            // "Name,City", val becomes "'O''Neil','Pune'", and masterupdate
                            // becomes "Name='O''Neil',City='Pune'"; doubling single quotes keeps
                            // them inside the SQL string literal.
                            if (col == "")
                            {
                                if(isdate)
                                {
                                    // DateOrNull's result is placed into the SQL as-is, with no
                                    // quotes added here.
                                    val = DateOrNull(jsonObj[dt.Rows[i]["API_field"].ToString()].ToString());
                                }
                                else
                                {
                                    val = "'" + jsonObj[dt.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                                col = dt.Rows[i]["process_field"].ToString();
                            }
                            else
                            {
                                if (isdate)
                                {
                                    val += "," + DateOrNull(jsonObj[dt.Rows[i]["API_field"].ToString()].ToString());

                                }
                                else
                                {
                                    val += ",'" + jsonObj[dt.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''")+ "'";
                                }
                                col += "," + dt.Rows[i]["process_field"].ToString();
                            }
                            if (masterupdate == "")
                            {
                                if (isdate)
                                {
                                    masterupdate = dt.Rows[i]["process_field"].ToString() + "=" + DateOrNull(jsonObj[dt.Rows[i]["API_field"].ToString()].ToString());

                                }
                                else
                                {
                                    masterupdate = dt.Rows[i]["process_field"].ToString() + "='" + jsonObj[dt.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''")+ "'";
                                }
                            }
                            else
                            {
                                if (isdate)
                                {
                                    masterupdate += "," + dt.Rows[i]["process_field"].ToString() + "=" + DateOrNull(jsonObj[dt.Rows[i]["API_field"].ToString()].ToString());

                                }
                                else
                                {
                                    masterupdate += "," + dt.Rows[i]["process_field"].ToString() + "='" + jsonObj[dt.Rows[i]["API_field"].ToString()].ToString().Replace("'", "''") + "'";
                                }
                            }
                        }
                    }
                    // Left empty when there is no Phone_No mapping or the JSON value for it is
                    // empty.
                    if (numberphone != "")
                    {
                        // An empty result means no existing customer has this phone number.
                        masterId = fc.ExecuteScalarString("SELECT Master_Id FROM Process_" + PID + "_Master WHERE Phone_No='" + numberphone.Replace("'", "''") + "'");
                        if (masterId == "")
                        {
                            // SCOPE_IDENTITY returns the new row's id, which becomes masterId for
                            // the campaign mapping and for the return value.
                            masterId = fc.ExecuteScalar("INSERT INTO PROCESS_" + PID + "_Master(Branch_Id,SAN_InsertDate,SAN_FileName,IsDNC," + col + ")VALUES(0,GETDATE(),'Mobile APP',0," + val + ") SELECT SCOPE_IDENTITY()").ToString();
                            long campaignNumber;
                            // campaignID is checked only here; if it fails, the new master row
                            // stays and the catch returns its id.
                            if (!long.TryParse(campaignID, out campaignNumber))
                            {
                                throw new ArgumentException("Invalid campaign id");
                            }
                            fc.ExecuteScalar("INSERT INTO Campaign_" + PID + "_Mapping (Campaign_Id,Customer_Id,Dialed,Do_Not_Call,Stop_Calling,File_Id)  Values(" + campaignID + "," + masterId + ",0,0,0,1)SELECT SCOPE_IDENTITY()").ToString();
                        }
                        else
                        {
                            // Only mapped columns are updated; the fixed columns set on insert
                            // keep their values.
                            fc.ExecuteCommand("Update Process_" + PID + "_Master SET " + masterupdate + " WHERE Master_Id=" + masterId);
                        }
                    }
                    else
                    {
                        getres = "Phone No mappign not found";
                    }
                }
                GenerateLog("MasterId "+ masterId + " "+ getres, "", Agentname);
                return masterId;
            }
        }
        catch (Exception x)
        {
            err = "Get Error :" + x.Message;
            // Any failure is logged with its message and with whatever masterId was reached.
            GenerateLog("MasterId " + masterId + " " + getres, err, Agentname);
        }
        return masterId;
    }
}
