/*
 * Serves the customer side of a chat page. The page load copies the session's request id into a
 * hidden field, or leaves for ChatRequest.aspx when there is none. Three session-enabled page
 * methods read and write Chat_Room rows for that id, and each does nothing unless the id passed in
 * matches Session["Request_Id"]. writeMsg stores customer messages, GetMsgOnLoad renders the full
 * history as HTML bubbles, and GetMsg returns agent messages whose rFlag is still 0. Both readers
 * set rFlag to 1 on every row they return, which keeps later GetMsg calls from repeating those
 * rows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
public partial class Chat_Chat : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first GET fills the field, so postbacks keep its value.
        if (!IsPostBack)
        {
            if (Session["Request_Id"] != null)
            {
                lblId.Value = Session["Request_Id"].ToString();
            }
            else
            {
                // Passing true ends the response, so no further page code runs.
                Response.Redirect("ChatRequest.aspx", true);
            }
        }
    }
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static void writeMsg(string Msg,string Id)
    {
        FunciotnClass FunciotnClassObj = new FunciotnClass();
        // A row is added only when the name and id are both in session and both ids match after
        // StringToInt. Doubling single quotes keeps text inside the SQL literals, and the row gets
        // an empty Agent_Name and mode 'Customer'.
        if(HttpContext.Current.Session["Request_Name"] !=null && HttpContext.Current.Session["Request_Id"] != null && FunciotnClassObj.StringToInt(HttpContext.Current.Session["Request_Id"].ToString()) == FunciotnClassObj.StringToInt(Id))
           FunciotnClassObj.ExecuteCommand("INSERT INTO Chat_Room(Request_Id,Request_Name,Agent_Name,[Message],Message_Time,Message_Mode)  VALUES(" + FunciotnClassObj.StringToInt(Id) +",'" + HttpContext.Current.Session["Request_Name"].ToString().Replace("'","''") + "','','" + Msg.Replace("'","''").Trim() + "',GETDATE(),'Customer')");
    }
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetMsg(string Id)
    {
        string Str = "";
        FunciotnClass FunciotnClassObj = new FunciotnClass();
        if (HttpContext.Current.Session["Request_Id"] == null || FunciotnClassObj.StringToInt(HttpContext.Current.Session["Request_Id"].ToString()) != FunciotnClassObj.StringToInt(Id))
            return Str;
        // Only unread agent rows are read, oldest first; style 108 gives the time as hh:mm:ss.
        DataTable Dt = FunciotnClassObj.GetData("SELECT SrNo,Agent_Name,CONVERT(VARCHAR,Message_Time,108) as Msg_Time,[Message] FROM Chat_Room WHERE rFlag=0 AND Message_Mode='Agent' AND Request_Id=" + FunciotnClassObj.StringToInt(Id) + " ORDER BY Message_Time");
        if(Dt.Rows.Count>0)
            foreach (DataRow row in Dt.Rows)
            {
                Str += "<div class='bubblewhite'><b>" + HttpUtility.HtmlEncode(row["Agent_Name"].ToString()) + " : </b> " + HttpUtility.HtmlEncode(row["Msg_Time"].ToString()) + ": " + HttpUtility.HtmlEncode(row["Message"].ToString()) + "</div>";
                // Marking each row after it is appended means the next poll skips it.
                FunciotnClassObj.ExecuteCommand("UPDATE Chat_Room SET rFlag=1 WHERE SrNo=" + row["SrNo"].ToString());                
            }
        return Str;
    }

    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetMsgOnLoad(string Id)
    {
        string Str = "";
        FunciotnClass FunciotnClassObj = new FunciotnClass();
        if (HttpContext.Current.Session["Request_Id"] == null || FunciotnClassObj.StringToInt(HttpContext.Current.Session["Request_Id"].ToString()) != FunciotnClassObj.StringToInt(Id))
            return Str;
        // The first bubble is the opening request text from session, stamped with the current
        // server time rather than a stored time.
        Str = "<div class='bubble'><b>Me : </b>" + DateTime.Now.ToString("HH:mm") + ": " + HttpUtility.HtmlEncode(HttpContext.Current.Session["Request_Msg"].ToString()) + "</div>";
        // VARCHAR(5) trims style 108, so "14:05:33" becomes "14:05"; customer rows get the sender
        // name 'Me'.
        DataTable Dt = FunciotnClassObj.GetData("SELECT SrNo,CASE WHEN Message_Mode='Customer' THEN 'Me' ELSE Agent_Name END as Sender_Name,CONVERT(VARCHAR(5),Message_Time,108) as Msg_Time,[Message],Message_Mode FROM Chat_Room WHERE Request_Id=" + FunciotnClassObj.StringToInt(Id) + " ORDER BY Message_Time");
        if (Dt.Rows.Count > 0)
            foreach (DataRow row in Dt.Rows)
            {
                string Body = "<b>" + HttpUtility.HtmlEncode(row["Sender_Name"].ToString()) + " </b> <span class=timecss >" + HttpUtility.HtmlEncode(row["Msg_Time"].ToString()) + "</span>: " + HttpUtility.HtmlEncode(row["Message"].ToString()) + "<br>";
                // Agent rows get the white bubble, and customer rows share the opening message's
                // class.
                if (row["Message_Mode"].ToString() != "Customer")
                {
                    Str += "<div class='bubblewhite'>" + Body + "</div>";
                }
                else
                {
                    Str += "<div class='bubble'>" + Body + "</div>";
                }
                FunciotnClassObj.ExecuteCommand("UPDATE Chat_Room SET rFlag=1 WHERE SrNo=" + row["SrNo"].ToString());
            }

        return Str;
    }
}
