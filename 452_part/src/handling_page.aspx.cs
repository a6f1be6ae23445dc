/*
 * Stores one API call, its URL, request text and response text, as a row in the API_LOG table,
 * skipping the insert when no URL is given.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Data.SqlClient;
using Newtonsoft.Json;

public partial class API_PAGE : System.Web.UI.Page, IRequiresSessionState
{
    public void API_LOG(String URL, String Request, String Response)
    {
        if (!String.IsNullOrEmpty(URL) && !String.IsNullOrEmpty(URL))
        {

            // Values are positional, so URL, request, Getdate() time and response must match
            // API_LOG's column order; single quotes are removed so each value fits inside its
            // quoted SQL literal.
            String InsertNewRecord = "Insert into API_LOG values ('" + URL.Replace("'", "") + "','" + Request.Replace("'", "") + "',Getdate(),'" + Response.Replace("'", "") + "')";
            FunctionClassObj.ExecuteScalarString(InsertNewRecord);
        }

    }
}
