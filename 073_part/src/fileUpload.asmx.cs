/*
 * Saves multipart uploads into a per-session folder under WAAttachment and reads chat rows from
 * per-process tables for a script-callable ASMX service. UploadFiles takes no parameters: it reads
 * the posted files and a required "sessionId" form field straight from HttpContext, and reports
 * the outcome as a hand-built JSON string with a status code. The three chat methods build SQL
 * text for FunciotnClass.GetData and return the resulting DataTable serialized by Json.NET.
 * Numeric ids pass through StringToInt, and string values have single quotes doubled.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;
using System.IO;
using Newtonsoft.Json;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class fileUpload : System.Web.Services.WebService
{

    /// <summary>
    /// Extensions refused on upload, matched case-insensitively against the extension left after
    /// trailing dots and spaces are trimmed.
    /// </summary>
    private static readonly string[] BlockedExtensions = new string[]
    {
        ".aspx", ".asmx", ".ashx", ".ascx", ".asax", ".asa", ".asp", ".axd", ".cer", ".cdx",
        ".config", ".cshtml", ".vbhtml", ".master", ".svc", ".soap", ".rem", ".xamlx",
        ".cs", ".vb", ".dll", ".exe", ".bat", ".cmd", ".com", ".ps1", ".php", ".shtml", ".shtm", ".stm",
        ".idc", ".htr", ".pl", ".cgi", ".py", ".jsp"
    };

    public fileUpload()
    {
    }

    [WebMethod]
    public string UploadFiles()
    {
        string Response = "";
        try
        {
            FunciotnClass FX = new FunciotnClass();
            if (HttpContext.Current.Request.Files.Count > 0)
            {
                HttpFileCollection files = HttpContext.Current.Request.Files;
                // A missing sessionId field makes ToString throw, which the catch below turns into
                // a 404 reply.
                String sessionId = HttpContext.Current.Request.Form["sessionId"].ToString();
                string FilePathList = string.Empty;


                for (int i = 0; i < files.Count; i++)
                {
                    HttpPostedFile file = files[i];
                    string FileLocation;
                    FileLocation = "WAAttachment\\" + sessionId;
                    string fname;
                    fname = Path.GetFileName(file.FileName);
                    // The trim makes "a.aspx. " yield ".aspx" rather than an empty extension, so
                    // the block list still applies.
                    string fileExtension = Path.GetExtension(fname.TrimEnd('.', ' '));
                    string fileType = file.ContentType;
                    if (fname.IndexOf(':') >= 0 || Array.Exists(BlockedExtensions, e => string.Equals(e, fileExtension, StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new InvalidOperationException("File type not allowed.");
                    }


                    // Both paths end in exactly one separator before the prefix test. That way a
                    // sibling such as "WAAttachmentX" or a sessionId like "..\x" that resolves
                    // outside the base fails.
                    string baseFolder = Path.GetFullPath(HttpContext.Current.Server.MapPath("WAAttachment")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    string targetFolder = Path.GetFullPath(HttpContext.Current.Server.MapPath(FileLocation));
                    if (!(targetFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidOperationException("Invalid session id.");
                    }

                    // CreateDirectory also builds any missing parent folders.
                    if (!Directory.Exists(targetFolder))
                    {
                        Directory.CreateDirectory(targetFolder);
                    }

                    string fileLocation = targetFolder + "\\" + Path.GetFileName(file.FileName);
                    file.SaveAs(fileLocation);
                    // Each saved file adds its request-derived URL followed by the "##SAN##"
                    // separator, so the list ends with a trailing separator.
                    FilePathList = (FilePathList) + HttpContext.Current.Request.Url.ToString().Replace("/fileUpload.asmx/UploadFiles", "") + "\\" + FileLocation + "\\" + file.FileName + "##SAN##";
                }
                string Res = "";
                // Code 101 means saved, 303 means no files and 404 means an exception. Backslashes
                // become "##33##" so the JSON value needs no escaping.
                Res = "{\"Message\":\"101\" ,\"Error\":\"\",\"FileName\":\"" + FilePathList.Replace("\\", "##33##") + "\"}";
                Response = Res;
            }
            else
            {
                string Result = "";
                Result = "{\"Message\":\"303\" ,\"Error\":\"File is required\",\"FileName\":\"\"}";
                Response = Result;
            }

        }
        catch (Exception Ex)
        {
            // The exception text is spliced into the JSON unescaped.
            Response = "{\"Message\":\"404\" ,\"Error\":\"" + Ex.Message + "\",\"FileName\":\"\"}";
        }
        return Response;


    }

    [WebMethod]
    public string GetChatHistory(string MasterID, string PID)
    {
        FunciotnClass Fx = new FunciotnClass();
        DataTable DT;

        // One row per distinct log date with its rank, taken from the table chosen by PID, for
        // example Process_7_Omni.
        DT = Fx.GetData(@"select DISTINCT
Convert(date,Log_Date) Log_Date,Rank() over(order by Convert(date,Log_Date))[Rank]
FROM Process_" + Fx.StringToInt(PID) + @"_Omni WHERE Log_Date IS NOT NULL AND  MasterId=" + Fx.StringToInt(MasterID) + @" 
GROUP BY logid,Convert(date,Log_Date)
order by Log_date asc");


        return JsonConvert.SerializeObject(DT);
    }

    [WebMethod]
    public string GetChatHistoryLog(string MasterID, string PID, string LogDate)
    {
        FunciotnClass FX = new FunciotnClass();
        // Returns every message of one master id on one day, with LogDate compared as a date
        // string.
        DataTable DT = FX.GetData("SELECT msg,SendBy,Log_Date,Agent_Name,ChatType,Rank() over(order by Convert(date,Log_Date))[Rank] FROM Process_" + FX.StringToInt(PID) + "_Omni WHERE masterId=" + FX.StringToInt(MasterID) + " AND CONVERT(DATE,Log_Date)='" + (LogDate ?? "").Replace("'", "''") + "' order by Log_date asc;");
        return JsonConvert.SerializeObject(DT);

    }

    [WebMethod]
    public string LoadCurrentChat(string PID,string CrmUID)
    {
        FunciotnClass FX = new FunciotnClass();
        // Loads the current conversation by session_Id instead of master id.
        DataTable DT = FX.GetData("SELECT msg,SendBy,Log_Date,Agent_Name,ChatType,Rank() over(order by Convert(date,Log_Date))[Rank] FROM Process_" + FX.StringToInt(PID) + "_Omni WHERE session_Id='" + (CrmUID ?? "").Replace("'", "''") + "' ORDER by Log_date asc;");
        return JsonConvert.SerializeObject(DT);

    }

}
