using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Newtonsoft.Json;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;
using System.Security.Cryptography;

public partial class DynamicAppAPI : System.Web.UI.Page
{
    public static void GenerateLog(string msg, string error, string AgentName)
    {
        FunciotnClass ob = new FunciotnClass();
        if (msg.Length > 1000)
        {
            msg = msg.Substring(0, 999);
        }
        if (error.Length > 500)
        {
            error = error.Substring(0, 499);
        }
        ob.ExecuteCommand("INSERT INTO SoldaTo_Api_Log(Log_Date,Request,Response,AgentName)VALUES(GETDATE(),'" + msg.Replace("'", "") + "','" + error.Replace("'", "") + "','" + (AgentName ?? "").Replace("'", "''") + "')");

    }

}
