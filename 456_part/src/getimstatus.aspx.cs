/*
 * Runs a status procedure for the CID query value and writes its result as JSON.
 */
using System;
using Newtonsoft.Json;

public partial class JalraBex_getIMStatus : System.Web.UI.Page
{
    FunciotnClass Fobj = new FunciotnClass();

    string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        string cid = Request.QueryString["CID"];
        if (cid != null)
        {
            // Wraps CID in single quotes and doubles embedded quotes so it forms one literal in
            // the EXEC text.
            cid = "'" + cid.Replace("'", "''") + "'";
        }
        Response.Write(JsonConvert.SerializeObject(Fobj.GetData("EXEC GETJALRABEXSTATUS " + PID + "," + cid)));
    }
}
