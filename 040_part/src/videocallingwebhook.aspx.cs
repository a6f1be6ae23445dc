/*
 * Handles webhook requests for video calls tracked in Current_Calling_Video, where each call is
 * identified by a VID. Page_Load branches on the RequestType query value. Three named types look
 * up or update the matching row and answer at once through SetResponse. Any other type reads a
 * JSON body describing a finished call and uses the call row, joined to its campaign, to write a
 * per-process sub-log row and a CDR row, set the agent to wrap-up and free the extension. Every
 * body received this way is logged together with its outcome.
 */
using System;
using System.Data;
using System.IO;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public partial class videocallingwebhook : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both RequestType and VID must be present, or nothing runs and no response is set here.
        // The body branch still requires VID, although it matches the call by the body's callid
        // instead.
        if (Request.QueryString["RequestType"] != null && Request.QueryString["VID"] != null)
        {
            if (Request.QueryString["RequestType"] == "VerifyToken")
            {
                // Answers 200 when a row with this VID exists and 201 otherwise.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Current_Calling_Video WHERE VID='" + EscapeSql(Request.QueryString["VID"]) + "'") > 0)
                {
                    SetResponse("success", "200");
                    return;
                }
                else
                {
                    SetResponse("failed", "201");
                    return;
                }
            }
            else if (Request.QueryString["RequestType"] == "ClientConnect")
            {
                // Marks the client as connected. An unknown VID updates no rows and gets 400.
                if (FunctionClassObj.ExecuteCommand("UPDATE Current_Calling_Video SET ClientConnected=1 WHERE VID='" + EscapeSql(Request.QueryString["VID"]) + "'") > 0)
                {
                    SetResponse("success", "200");
                    return;
                }
                else
                {
                    SetResponse("failed", "400");
                    return;
                }
            }
            else if (Request.QueryString["RequestType"] == "audioCall")
            {
                // A missing regExt makes EscapeSql return null, which string concatenation turns
                // into an empty string, so regExt is set to ''.
                if (FunctionClassObj.ExecuteCommand("UPDATE Current_Calling_Video SET regExt='" + EscapeSql(Request.QueryString["regExt"]) + "' WHERE VID='" + EscapeSql(Request.QueryString["VID"]) + "'") > 0)
                {
                    SetResponse("success", "200");
                    return;
                }
                else
                {
                    SetResponse("failed", "400");
                    return;
                }
            }
            else
            {
                using (StreamReader reader = new StreamReader(System.Web.HttpContext.Current.Request.InputStream))
                {
                    // The body is read before the try so that the finally block can log it even
                    // when parsing or a later step throws.
                    string streamText = reader.ReadToEnd();
                    try
                    {
                        dynamic array = JsonConvert.DeserializeObject(streamText);
                        // Without callid the body is only logged and still answered with 200. The
                        // same happens when no row matches the callid.
                        if (array.callid != null)
                        {

                            // The inner join means a call whose CID has no Campaign_Master row
                            // returns no rows, so nothing is written for it.
                            DataTable dtvideoCalling = FunctionClassObj.GetData("SELECT CCV.*,ACD_Code FROM Current_Calling_Video CCV JOIN Campaign_Master CM ON CCV.CID=CM.Campaign_Id WHERE VID='" + EscapeSql(array.callid.ToString()) + "'");
                            if (dtvideoCalling.Rows.Count > 0)
                            {

                                // A sub-log row is written only when a recording file name is
                                // given. The table name comes from the call's PID, so PID 7 gives
                                // Process_7_SubLog.
                                if (array.rec_file.ToString() != "")
                                {
                                    // Duration is stored as minutes.seconds, not as decimal
                                    // minutes. For 125 seconds between answer_time and end_time,
                                    // integer division gives 125/60 = 2, and (125 % 60)/100 adds
                                    // 0.05, giving 2.05.
                                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + dtvideoCalling.Rows[0]["PID"].ToString() + "_SubLog(crm_unique_id,unique_id,call_type,durn,rec_file)" +
                                              "VALUES('" + dtvideoCalling.Rows[0]["CRM_UID"].ToString() + "','" + EscapeSql(array.callid.ToString()) + "','" + dtvideoCalling.Rows[0]["CallType"].ToString() + "'," +
                                              "convert(decimal(10,2),convert(int,(DateDiff(second,'" + EscapeSql(array.answer_time.ToString()) + "','" + EscapeSql(array.end_time.ToString()) + "'))) / 60" +
                                              " +((convert(decimal(10,2),(DateDiff(second,'" + EscapeSql(array.answer_time.ToString()) + "','" + EscapeSql(array.end_time.ToString()) + "'))) % 60)/100))," +
                                              "'" + EscapeSql(array.rec_path.ToString()) + "/" + EscapeSql(array.rec_file.ToString()) + "')");
                                }

                                // Without answer_time the call is written as unanswered:
                                // agent_time and call_start_time are NULL, durn is 0.00 and
                                // call_type is NULL instead of 1. A missing end_time is written as
                                // NULL. start_time fills both start_time and acd_time, and the
                                // call row's CallType goes into out_in.
                                FunctionClassObj.ExecuteCommand("INSERT INTO CDR(start_time,acd_time,agent_time,end_time,out_in,phone_no,called_no,durn,call_type,acd_code,agent_name,unique_id," +
                                                                 "Reason,cPID,cCampaign_ID,cCrm_unique_ID,Rec_file,call_start_time,CSrno,CMaster_Id)VALUES('" + EscapeSql(array.start_time.ToString()) + "'," +
                                                                 "'" + EscapeSql(array.start_time.ToString()) + "'," + ((array.answer_time != null) ? "'" + EscapeSql(array.answer_time.ToString()) + "'" : "NULL") + "," +
                                                                 ((array.end_time != null) ? "'" + EscapeSql(array.end_time.ToString()) + "'" : "NULL") + "," +
                                                                 "'" + dtvideoCalling.Rows[0]["CallType"].ToString() + "','" + dtvideoCalling.Rows[0]["ExtNo"].ToString() + "','" + dtvideoCalling.Rows[0]["PhoneNo"].ToString() + "'," +
                                                                 ((array.answer_time != null) ? "convert(decimal(10,2),convert(int,(DateDiff(second,'" + EscapeSql(array.answer_time.ToString()) + "','" + EscapeSql(array.end_time.ToString()) + "'))) / 60 +" +
                                                                 "((convert(decimal(10,2),(DateDiff(second,'" + EscapeSql(array.answer_time.ToString()) + "','" + EscapeSql(array.end_time.ToString()) + "'))) % 60)/100))" : "0.00") + "," +
                                                                 ((array.answer_time != null) ? "1" : "NULL") + ",'" + dtvideoCalling.Rows[0]["acd_code"].ToString() + "','" + dtvideoCalling.Rows[0]["agent_name"].ToString() + "'," +
                                                                 "'" + EscapeSql(array.callid.ToString()) + "','" + EscapeSql(array.disconnect_by.ToString()) + "','" + dtvideoCalling.Rows[0]["PID"].ToString() + "'," +
                                                                 "'" + dtvideoCalling.Rows[0]["CID"].ToString() + "','" + dtvideoCalling.Rows[0]["CRM_UID"].ToString() + "','" + ((array.rec_file.ToString() != "") ? EscapeSql(array.rec_path.ToString()) + "//" + EscapeSql(array.rec_file.ToString()) : "") + "'," +
                                                                 ((array.answer_time != null) ? "'" + EscapeSql(array.answer_time.ToString()) + "'" : "NULL") + ",'" + dtvideoCalling.Rows[0]["SRNO"].ToString() + "','" + dtvideoCalling.Rows[0]["MID"].ToString() + "')");
                                // After the call record is written, the agent's CRM state is set
                                // to Wrapup through UpdateCRMState. PID and CID pass through
                                // StringToInt and are placed unquoted as numeric arguments.
                                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Wrapup','" + dtvideoCalling.Rows[0]["ExtNo"].ToString() + "','','','" + dtvideoCalling.Rows[0]["Agent_Name"].ToString() + "'," +
                                                    "" + FunctionClassObj.StringToInt(dtvideoCalling.Rows[0]["PID"].ToString()) + "," + FunctionClassObj.StringToInt(dtvideoCalling.Rows[0]["CID"].ToString()) + ",'',0,''");
                                // Returns the agent's extension to IDLE once the call is recorded.
                                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET State='IDLE' WHERE Extention_No = '" + dtvideoCalling.Rows[0]["ExtNo"].ToString() + "'");
                            }
                        }
                        SetResponse("success", "200");
                        // error holds the outcome text that the finally block logs: success here,
                        // or the exception message on failure.
                        error = "success";
                    }
                    catch (Exception ex)
                    {
                        // Any exception from parsing, reading a body field or a database step
                        // lands here and is answered with 400.
                        error = ex.Message;
                        SetResponse("failed", "400");
                    }
                    finally
                    {
                        // Runs on success and on failure alike, storing the raw body and the
                        // outcome with the database server's current time.
                        FunctionClassObj.ExecuteCommand("INSERT INTO Video_Call_Webhook_Log(LogDate,ContentReceived,Response) VALUES(GETDATE(),'" + EscapeSql(streamText.ToString()) + "','" + EscapeSql(error) + "')");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal, so it's becomes
    /// it''s. Null passes through as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
