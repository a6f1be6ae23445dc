/*
 * Shows a download link for a recording zip once its path is stored, and takes that path through a
 * web method. Page_Load looks up the zip named in the Zip query string; until a path exists the
 * wait panel stays visible, after which Timer1 stops and the hyperlink points at the path.
 * GetRecordingZipPath stores the path for an existing zip name and writes a JSON result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using Newtonsoft.Json;
using System.Web.Script.Serialization;

public partial class Admin_DownloadZip : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["Zip"] != null)
        {
            Getdata();
        }
    }
    protected void Getdata()
    {
        // Doubling single quotes keeps the name inside the SQL literal, and rows with a null path
        // count as not ready.
        DataTable dtZipPath = FunctionClassObj.GetData("SELECT Zip_File_Path FROM Recording_Zip WHERE Zip_File_Name='" + Request.QueryString["Zip"].Replace("'", "''") + "' and Zip_File_path IS NOT NULL");
        if (dtZipPath.Rows.Count > 0)
        {
            waitdiv.Visible = false;
            zipfile.Visible = true;
            Timer1.Enabled = false;
            zipfile.NavigateUrl = dtZipPath.Rows[0][0].ToString();
        }
        else
        {
            waitdiv.Visible = true;
            zipfile.Visible = false;
        }
    }

    [WebMethod]
    public static void GetRecordingZipPath(string ZipFileName, string ZipFilePath)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        resp objresponse = new resp();
        // An empty name or path gives "fail" with a message naming the missing value.
        if (ZipFileName == "")
        {
            objresponse.response = "fail";
            objresponse.Error_msg = "Provide ZipFileName";
        }
        else if (ZipFilePath == "")
        {
            objresponse.response = "fail";
            objresponse.Error_msg = "Provide ZipFilePath";
        }
        else
        {
            // Only an existing row is updated; an unknown name gets "No ZipFileName found".
            if (FunctionClassObj.ExecuteScalar("SELECT Count(1) FROM Recording_Zip WHERE Zip_File_Name='" + ZipFileName.Replace("'", "''") + "'") > 0)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Recording_Zip Set resp_time=getdate(), Zip_File_Path='" + ZipFilePath.Replace("'", "") + "' WHERE Zip_File_Name='" + ZipFileName.Replace("'", "''") + "'");
                objresponse.response = "SUCCESS";
                objresponse.Error_msg = "";
            }
            else
            {
                objresponse.response = "fail";
                objresponse.Error_msg = "No ZipFileName found";
            }

        }
        // The JSON is written directly, and Response.End stops the request so no other output
        // follows it.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
        HttpContext.Current.Response.Write(JsonConvert.SerializeObject(objresponse));
        HttpContext.Current.Response.Flush(); // Sends all currently buffered output to the client.
        HttpContext.Current.Response.End();
    }
    /// <summary>
    /// Serialized reply, for example {"response":"SUCCESS","Error_msg":""}.
    /// </summary>
    public class resp
    {
        public string response { get; set; }
        public string Error_msg { get; set; }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    protected void DownloadFile()
    {

    }

    
}
