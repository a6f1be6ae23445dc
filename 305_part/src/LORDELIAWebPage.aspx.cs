/*
 * Declares a Web Forms page that keeps references to its text boxes, radio button lists, check
 * boxes, labels and server form, and does no work of its own when it loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class LORDELIA_LORDELIAWebPage : System.Web.UI.Page
{
    /// <summary>
    /// ASP.NET assigns each of these fields the control whose ID equals the field name before
    /// Page_Load runs; if a field is renamed so that no ID matches, it stays null.
    /// </summary>
    protected TextBox TFN;
    protected RadioButtonList RadioButtonList2;
    protected RadioButtonList RadioButtonList1;
    protected RadioButtonList RadioButtonList3;
    protected TextBox TFN2;
    protected RadioButtonList RadioButtonList6;
    protected TextBox TFN3;
    protected TextBox TFN4;
    protected RadioButtonList RadioButtonList5;
    protected TextBox TFN5;
    protected TextBox TFN6;
    protected TextBox TFN7;
    protected CheckBox CheckBox1;
    protected TextBox TFN8;
    protected TextBox TFN9;
    protected Label Label1;
    protected RadioButtonList RadioButtonList7;
    protected TextBox TFN10;
    protected CheckBox CheckBox2;
    protected CheckBox CheckBox3;
    protected TextBox TFN11;
    protected TextBox TFN12;
    protected TextBox TFN13;
    protected TextBox TFN14;
    protected TextBox TFN15;
    protected TextBox TFN16;
    protected Label Label2;
    protected CheckBox CheckBox4;
    protected TextBox TFN17;
    protected TextBox TFN18;
    protected TextBox TFN19;
    protected TextBox TFN20;
    protected TextBox TFN21;
    protected TextBox TFN22;
    protected CheckBox CheckBox5;
    protected CheckBox CheckBox6;
    protected TextBox TFN23;
    protected TextBox TFN24;
    protected TextBox TFN25;
    /// <summary>
    /// Input controls only post their values back when they sit inside this server-side form.
    /// </summary>
    protected HtmlForm form1;

    /// <summary>
    /// Runs on every request, postbacks included, and changes nothing, so controls keep their
    /// posted or default state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
