/*
 * Looks up a phone number from the query string, opens a payroll pop-up for it, and fetches
 * employee details for it from a remote XML service on the page's first request. The first row of
 * the reply's second table is written to the process master table. It updates the row already
 * found for the number, or inserts a new one when none was found. Every first-request attempt logs
 * the raw reply, or the error text, to an API log table. The number and master id are kept in
 * labels, so a later timer postback can reopen the pop-up and redirect to the call transfer page
 * with them.
 */
using System;
using System.Net;
using System.Data;
using System.Xml;
using System.Web.UI;

public partial class zallaLix_Zallalix : MyDataPage
{
    /// <summary>
    /// Filled from the second table of the API reply; only its first row is written to the
    /// database.
    /// </summary>
    DataTable dt = new DataTable();
    /// <summary>
    /// Picks which Process_{PID}_Master table every query addresses, here Process_1_Master.
    /// </summary>
    string PID = "1";
    /// <summary>
    /// Holds the raw API reply, or the exception message after a failure; the finally block logs
    /// whichever it holds.
    /// </summary>
    string responseData = "";
    /// <summary>
    /// Stores the encrypted form of the query-string number, which the lookup, the API URLs, the
    /// labels and the log all use.
    /// </summary>
    string PhoneNo = "";

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil becomes
    /// O''Neil; a null object converts to an empty string.
    /// </summary>
    static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// Wraps an identifier in brackets and doubles any closing bracket, e.g. a]b becomes [a]]b], so
    /// column names taken from the API reply can go into SQL text.
    /// </summary>
    static string SqlName(string name)
    {
        return "[" + name.Replace("]", "]]") + "]";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so timer postbacks skip the lookup, the API call and the
        // log entry.
        if (!IsPostBack)
        {
            try
            {
                //Call API and Get Details Save to data Table Start

                if (Request.QueryString["PhoneNo"].ToString() == "")
                {
                    Response.Redirect("~/CallTransfer.aspx");
                    return;
                }

                PhoneNo = FunctionClassObj.EncryptString(Request.QueryString["PhoneNo"].ToString());
                // An empty MasterId later chooses the insert path instead of the update path.
                string MasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_id FROM Process_" + PID + "_Master Where Phone_No='" + SqlText(PhoneNo)  + "'");

                lblMasterId.Text = MasterId;
                lblPhoneNo.Text = PhoneNo;


                string url = System.Configuration.ConfigurationManager.AppSettings["ZallaLixUrl"] + "/payroll/ivr/frmivr.aspx?id=" + PhoneNo ;
                // Registered under the same key as in Timer1_Tick.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + url + "','ScriptCustomUrl','height=400,width=500,resizable=yes')", true);

                string apiurl = System.Configuration.ConfigurationManager.AppSettings["ZallaLixUrl"] + "/EmpApi/Api/Employee/GetMobileNo/" + PhoneNo;
                var request = WebRequest.Create(apiurl) as HttpWebRequest;

                request.Method = "GET";
                request.ContentType = "application/xml";

                var responseString = new System.IO.StreamReader(request.GetResponse().GetResponseStream());

                DataSet dsresponseDataSet = new DataSet();
                responseData = responseString.ReadToEnd();
                // DTDs are ignored and no resolver is set while the reply is parsed.
                dsresponseDataSet.ReadXml(XmlReader.Create(new System.IO.StringReader(responseData), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));

                responseString.Close();
                request.GetResponse().Close();

                // The employee data is read from the second table. With fewer tables the method
                // returns early, but the finally block still writes the log.
                if (dsresponseDataSet.Tables.Count > 1)
                {
                    dt = dsresponseDataSet.Tables[1];
                }
                else
                {
                  

                    lblMasterId.Text = MasterId;
                    lblPhoneNo.Text = PhoneNo;
                    return;
                }

                //Call API and Get Details Save to data Table End

                string _sSQLInsert = "";
                string sSQlValues = "";

                string sSQLUpdate = "";

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Phone_No is set first so that each mapped column can be appended after a
                    // leading comma.
                    sSQLUpdate = "Update Process_" + PID + "_Master SET  Phone_No='" + SqlText(PhoneNo) + "'";


                    for (int i=0; dt.Columns.Count> i;i++)
                    {
                        // Result_Id is never written; every other column of the reply is.
                        if (dt.Columns[i].ToString() != "Result_Id"  )
                        {


                                string MstrColumnName = "";

                                // Five API names are renamed to master column names, e.g. Empcode
                                // to Employee_Code; any other name is used unchanged.
                                if (dt.Columns[i].ToString() == "Dept" || dt.Columns[i].ToString() == "Desig" || dt.Columns[i].ToString() == "Empcode" || dt.Columns[i].ToString() == "Empname" || dt.Columns[i].ToString() == "Fathername")
                                {

                                    if (dt.Columns[i].ToString() == "Dept")
                                    {
                                        MstrColumnName = "Dept";
                                    }
                                    else if (dt.Columns[i].ToString() == "Desig")
                                    {
                                        MstrColumnName = "Desig";
                                    }

                                    else if (dt.Columns[i].ToString() == "Empcode")
                                    {
                                        MstrColumnName = "Employee_Code";
                                    }
                                    else if (dt.Columns[i].ToString() == "Empname")
                                    {
                                        MstrColumnName = "Employee_Name";
                                    }
                                    else if (dt.Columns[i].ToString() == "Fathername")
                                    {
                                        MstrColumnName = "Fathers_Name";
                                    }
                                }
                                else
                                {
                                    MstrColumnName = dt.Columns[i].ToString();
                                }



                                if (MasterId != "")
                                {
                                    // Only row 0 of the reply supplies values.
                                    sSQLUpdate = sSQLUpdate + "," + SqlName(MstrColumnName) + "='" + SqlText(dt.Rows[0][dt.Columns[i].ToString()]) + "'";
                                }
                                else
                                {

                                    // The column list and the value list grow in the same order,
                                    // so the nth name matches the nth value.
                                    if (_sSQLInsert == "")
                                    {
                                        _sSQLInsert += SqlName(MstrColumnName);
                                    }
                                    else
                                    {
                                        _sSQLInsert = _sSQLInsert + "," + SqlName(MstrColumnName);
                                    }

                                    if (sSQlValues == "")
                                    {
                                        sSQlValues = sSQlValues + "'" + SqlText(dt.Rows[0][dt.Columns[i].ToString()]) + "'";
                                    }
                                    else
                                    {
                                        sSQlValues = sSQlValues + ",'" + SqlText(dt.Rows[0][dt.Columns[i].ToString()]) + "'";

                                    }
                                }

                            
                            
                        }

                    }

                    if (MasterId == "")
                    {
                        // Phone_No and IsEdited=1 come before the API columns. SCOPE_IDENTITY
                        // returns the new row's id, which becomes MasterId.
                        MasterId = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + PID + "_Master (Phone_No,IsEdited," + _sSQLInsert + ")VALUES('" + SqlText(PhoneNo) + "',1," + sSQlValues + ") ;SELECT SCOPE_IDENTITY()");
                    }
                    else
                    {
                        // MasterId passes through StringToInt before it is appended to the WHERE
                        // clause.
                        FunctionClassObj.ExecuteCommand(sSQLUpdate + " WHERE Master_Id=" + FunctionClassObj.StringToInt(MasterId));
                    }



                    lblMasterId.Text = MasterId;
                    lblPhoneNo.Text = PhoneNo;

                }




            }
            catch(Exception ex)
            {
                // The error text replaces the reply so that the log records the failure.
                responseData = ex.Message;
            }

            finally
            {
                // Runs after success, after the early return and after an exception alike.
                FunctionClassObj.ExecuteCommand("INSERT INTO ZallaLix_API_LOG(Date,PhoneNo,Response)VALUES(GETDATE(),'" + SqlText(PhoneNo) + "','" + responseData.Replace("'", "''") + "')"); 
            }

         




        }


    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Disabled first so this handler does its work once.
        Timer1.Enabled = false;
             
        // Both session keys get the same timestamp in month/day/year 24-hour format.
        Session["Pick_Time"]= Session["Start_Time"]  = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
        string url = System.Configuration.ConfigurationManager.AppSettings["ZallaLixUrl"] + "/payroll/ivr/frmivr.aspx?id=" + lblPhoneNo.Text;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('" + url + "','ScriptCustomUrl','height=400,width=500,resizable=yes')", true);


        if (lblPhoneNo.Text != "")
        {
            // lblPhoneNo already holds the encrypted number, and it passes through EncryptString
            // again before being sent as Caller_Id.
            Response.Redirect("~/CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(lblPhoneNo.Text) + "&MasterId=" + lblMasterId.Text);
        }

    }
}
