using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.Data.SqlClient;
using AjaxControlToolkit.HTMLEditor;

public partial class CallTransfer : MyDataPage
{

}
