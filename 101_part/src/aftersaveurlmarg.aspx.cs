/*
 * Forwards this request's query string, plus an identifier looked up for the named branch, to a
 * configured after-save URL, then writes out the remote reply. An exact "Success" reply also
 * registers a script that closes the browser window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.Threading;
using System.IO;

public partial class aftersaveurlmarg : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    string AlbezoId = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["Branch_Name"] != null)
        {
            // Doubling single quotes keeps the branch name inside the SQL string literal.
            AlbezoId = FunciotnClassObj.ExecuteScalarString("SELECT albezo_id from Branch_Master where Branch_Name='" + Request.QueryString["Branch_Name"].ToString().Replace("'", "''") + "'");
        }
        else
        {
            // Without a branch name, nothing is forwarded.
            Response.Write("Error : Branch Name Required");
            AlbezoId = "";
            return;
        }

        string sMyStr = Request.Url.Query;

        string URL = sMyStr;
        // Query starts with '?', so "?Branch_Name=X&a=1" splits into "" and "Branch_Name=X&a=1";
        // val[1] is everything after it.
        string[] val = URL.Split('?');
        string myURI = System.Configuration.ConfigurationManager.AppSettings["MargAfterSaveUrl"] + "?" + val[1].ToString() + "&AlbezoID=" + AlbezoId;
        Response.Write(Server.HtmlEncode(myURI));
        string textresult = string.Empty;
        StreamReader Reader = null;
        string strPath = myURI;
        HttpWebRequest Request1 = (HttpWebRequest)WebRequest.Create(strPath);
        HttpWebResponse Response1 = (HttpWebResponse)Request1.GetResponse();
        Reader = new StreamReader(Response1.GetResponseStream());
        textresult = Reader.ReadToEnd();

        // Only an exact, case-sensitive "Success" leads to closing the window.
        if (textresult == "Success")
        {
            Response.Write(Server.HtmlEncode(textresult));
            Thread.Sleep(1000);
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
        else
        {
            Response.Write(Server.HtmlEncode(textresult));
        }
    }
}
