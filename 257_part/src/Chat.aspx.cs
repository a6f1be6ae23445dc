/*
 * Serves the agent side of a chat: on first load it copies the Request_Id query value into a
 * hidden field, and three static page methods called from script save agent messages and return
 * chat rows as HTML bubbles. Every page method first checks Session["Agent_Name"] and does
 * nothing, or returns an empty string, when it is missing. GetMsg returns only customer rows with
 * rFlag=0 and then sets rFlag=1 on each one. GetOnloadMsg returns the whole conversation and also
 * marks every row, so a later GetMsg call skips messages already shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Services;

public class AgentChat : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlGenericControl msgbox;
    protected TextBox TxtMsg;
    protected HiddenField lblId;
    protected HtmlForm form1;

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only on the first request, so postbacks keep whatever the hidden field already holds.
        if (!IsPostBack)
        {
            if (Request.QueryString["Request_Id"] != null)
            {
                lblId.Value = Request.QueryString["Request_Id"].ToString();       
            }
        }
    }
 /// <summary>
 /// Session access is enabled so the method can read Agent_Name; without a logged-in agent the
 /// message is dropped silently.
 /// </summary>
 [WebMethod(EnableSession=true)]
    public static void writeMsg(string Msg, string Id)
    {
        FunciotnClass FunciotnClassObj = new FunciotnClass();

        if (HttpContext.Current.Session["Agent_Name"] != null)
        {
            // Request_Name is left blank and Message_Mode is 'Agent'. Apostrophes are doubled so
            // they stay inside the SQL string literals, and the message is trimmed after doubling.
            FunciotnClassObj.ExecuteCommand("INSERT INTO Chat_Room(Request_Id,Request_Name,Agent_Name,[Message],Message_Time,Message_Mode)  VALUES(" + FunciotnClassObj.StringToInt(Id) + ",'','" + HttpContext.Current.Session["Agent_Name"].ToString().Replace("'", "''") + "','" + Msg.Replace("'", "''").Trim() + "',GETDATE(),'Agent')");
        }
    }

    [WebMethod(EnableSession=true)]
 public static string GetMsg(string Id)
 {
     string AutoMsg = "";
     if (HttpContext.Current.Session["Agent_Name"] == null)
     {
         return AutoMsg;
     }
     FunciotnClass FunciotnClassObj = new FunciotnClass();
     // Style 108 gives hh:mi:ss; rows come oldest first.
     DataTable dtMsg = FunciotnClassObj.GetData("SELECT SrNo,Request_Name,CONVERT(VARCHAR,Message_Time,108) as Message_Clock,[Message] FROM Chat_Room WHERE rFlag=0 AND Message_Mode='Customer' AND Request_Id=" + FunciotnClassObj.StringToInt(Id) + " ORDER BY Message_Time");
     if (dtMsg.Rows.Count > 0)
     {
         foreach (DataRow DRow in dtMsg.Rows)
         {
             // Each value is HTML-encoded before it goes into markup.
             string MsgHtml = "<b>" + HttpUtility.HtmlEncode(DRow["Request_Name"].ToString()) + "</b> " + HttpUtility.HtmlEncode(DRow["Message_Clock"].ToString()) + ": " + HttpUtility.HtmlEncode(DRow["Message"].ToString()) + "<br>";
             AutoMsg = AutoMsg + "<div class='bubblewhite'>" + MsgHtml + "</div>";
             // Each row is marked as soon as it is appended, so rows handled before a failure part
             // way through the loop are not returned again.
             FunciotnClassObj.ExecuteCommand("UPDATE Chat_Room SET rFlag=1 WHERE SrNo=" + DRow["SrNo"].ToString());
         }
     }
      return AutoMsg;
 }
  [WebMethod(EnableSession=true)]
 public static string GetOnloadMsg(string Id)
 {
     string AutoMsg = "";
     if (HttpContext.Current.Session["Agent_Name"] == null)
     {
         return AutoMsg;
     }
     FunciotnClass FunciotnClassObj = new FunciotnClass();
     // VARCHAR(5) cuts style 108 down to hh:mi, for example "14:05:33" becomes "14:05".
     // Non-customer rows are labelled 'Me'.
     DataTable dtMsg = FunciotnClassObj.GetData("SELECT SrNo,CASE WHEN Message_Mode='Customer' THEN Request_Name ELSE 'Me' END as Sender_Name,CONVERT(VARCHAR(5),Message_Time,108) as Message_Clock,[Message],Message_Mode FROM Chat_Room WHERE Request_Id=" + FunciotnClassObj.StringToInt(Id) + " ORDER BY Message_Time");
     if (dtMsg.Rows.Count > 0)
     {
         foreach (DataRow DRow in dtMsg.Rows)
         {
             string MsgHtml = "<b>" + HttpUtility.HtmlEncode(DRow["Sender_Name"].ToString()) + " </b> <span class=timecss >" + HttpUtility.HtmlEncode(DRow["Message_Clock"].ToString()) + " </span>: " + HttpUtility.HtmlEncode(DRow["Message"].ToString()) + "<br>";
             if (DRow["Message_Mode"].ToString() == "Customer")
             {
                 AutoMsg = AutoMsg + "<div class='bubblewhite'>" + MsgHtml + "</div>";
             }
             else
             {
                 AutoMsg = AutoMsg + "<div class='bubble'>" + MsgHtml + "</div>";
             }
             // Agent rows are marked too, although GetMsg never selects them.
             FunciotnClassObj.ExecuteCommand("UPDATE Chat_Room SET rFlag=1 WHERE SrNo=" + DRow["SrNo"].ToString());
         }
     }
     return AutoMsg;
 }
}
