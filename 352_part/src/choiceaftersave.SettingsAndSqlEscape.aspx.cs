/*
 * Part of a web page class with a helper that turns any object into text with each single quote
 * doubled, plus fields for a page id, a reference number and two endpoint addresses read from app
 * settings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Newtonsoft.Json;
using RestSharp;

public partial class Evladex_Choice_Process_choiceaftersave : System.Web.UI.Page
{
    
    public string StringIsnullOREmpty(object str)
    {
        if (str== null || string.IsNullOrEmpty(Convert.ToString(str)))
        {
            return "";
        }
        else
        {
            // Doubles every single quote, so O'Neil becomes O''Neil; null or empty input returns
            // an empty string instead.
            return Convert.ToString(str).Replace("'", "''");
        }
    }

    FunciotnClass functionCalssObj = new FunciotnClass();

    string PID = "1";
    string RefNo = "";

    /// <summary>
    /// Read when each page instance is created; a missing key leaves the field null.
    /// </summary>
    string TokenAPI = System.Configuration.ConfigurationManager.AppSettings["ChoiceTokenUrl"];
    string DataAPI = System.Configuration.ConfigurationManager.AppSettings["ChoiceDataUrl"];


}
