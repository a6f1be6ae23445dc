/*
 * Serves a page whose static web method looks up the Hindi and English templates for a subtype
 * name and returns them as JSON.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using Newtonsoft.Json;
using System.Web.Services;
using System.Data.SqlClient;
public partial class IRCTC_IRCTC : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    [WebMethod]
    public static string GetTemplate(string Subtype)
    {
        FunciotnClass objfunction = new FunciotnClass();
        // Trims the subtype and doubles single quotes to keep it inside the SQL literal; a null
        // Subtype throws here.
        string _strQuery = "select Template_INHindi,"+
                         "Template_INEnglish from SUBType_Master where Subtype_Name='" + Subtype.Trim().Replace("'", "''") + "'";


        DataTable dtTemplate = objfunction.GetData(_strQuery);
        // Newtonsoft writes the table as a JSON array, one object per row keyed by column name.
        return JsonConvert.SerializeObject(dtTemplate);
    }
}
