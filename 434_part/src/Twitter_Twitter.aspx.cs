/*
 * Serves a page that lists tweets per process and campaign and lets the user reply to tweets and
 * favorite or unfavorite them. The page cascades two drop-downs, the first filled on first load
 * and the second on each process change. Static page methods called from script return hand-built
 * JSON strings whose Status is always true, so callers must read the Message code instead. Every
 * page method checks the session user's process and campaign rights first, and the reply and
 * favorite methods log successful actions via AddUserLog.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.Services;
using System.Web.Configuration;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Linq;

public class Twitter_Twitter : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Server controls declared in markup; hdnTwitterId and the drop-downs carry the current
    /// selection between the page and its scripts.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected DropDownList ddl_ProcessId;
    protected DropDownList ddl_CampaignId;
    protected HiddenField hdnTwitterId;
    protected UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Typed view of the request's profile, cast from the context so page code can use the default
    /// profile members.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    FunciotnClass fcObj = new FunciotnClass();    
    /// <summary>
    /// On the first request only, fills the process list with processes the session user may report
    /// on, that are not closed and have an Omni_Setup row. The campaign list stays empty until a
    /// process is picked.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {        
        if (!this.IsPostBack)
        {
          fcObj.BindDropDown(ref ddl_ProcessId, "SELECT DISTINCT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id JOIN Omni_Setup ON Process.PID=Omni_Setup.PID WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            ddl_CampaignId.Items.Clear();
        }
    }
    protected void ddl_ProcessId_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is treated as no choice, which empties the campaign list.
        if (ddl_ProcessId.SelectedIndex > 0)
        {
            // The admin user sees every campaign of the process that has an Omni_Setup row. Others
            // also need a CAMPAIGN_RIGHTS row with View_Campaign=1.
            if(Convert.ToString(Session["UserName"]) == "admin")
            {
                FunctionClassObj.BindDropDown(ref ddl_CampaignId, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master JOIN Omni_Setup ON Omni_Setup.CID=Campaign_Master.Campaign_ID  WHERE Process_Id = " + ddl_ProcessId.SelectedValue + " ORDER BY Campaign_Name");
            }
            else
            {
                FunctionClassObj.BindDropDown(ref ddl_CampaignId, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id JOIN Omni_Setup ON Omni_Setup.CID=Campaign_Master.Campaign_ID WHERE Process_Id = " + ddl_ProcessId.SelectedValue + "  AND USER_ID="+ Session["UserId"] + " AND View_Campaign=1 ORDER BY Campaign_Name");
            }
        }
        else
        {         
            ddl_CampaignId.Items.Clear();
        }
    }
 
[WebMethod(EnableSession = true)]   
 public static string getInfoandTweets(string pid, string cid)
    {
      // Message codes here: 101 means data returned, 201 means no rights or no result set, and 404
      // means an exception whose text goes in Error.
      string msg = string.Empty;
        string qry = string.Empty;
        FunciotnClass fcObj = new FunciotnClass();
        try
        {
            HttpContext ctx = HttpContext.Current;
            // Single quotes are doubled so each value stays inside its SQL string literal.
            string safePid = (pid ?? "").Replace("'", "''");
            string safeCid = (cid ?? "").Replace("'", "''");
            string safeUser = Convert.ToString(ctx.Session["UserId"]).Replace("'", "''");
            // Counts process rights for the user. The appended EXISTS clause also requires the
            // campaign to belong to the process, and for non-admins to carry campaign view rights.
            string rightsQry = "SELECT COUNT(1) Cnt FROM Process_Rights WHERE User_Id = '" + safeUser + "' AND Process_Id = '" + safePid + "' AND View_Report = 'True'";
            if (Convert.ToString(ctx.Session["UserName"]) == "admin")
                rightsQry += " AND EXISTS (SELECT 1 FROM Campaign_Master WHERE Campaign_Id = '" + safeCid + "' AND Process_Id = '" + safePid + "')";
            else
                rightsQry += " AND EXISTS (SELECT 1 FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id WHERE Campaign_Master.Campaign_Id = '" + safeCid + "' AND Process_Id = '" + safePid + "' AND USER_ID = '" + safeUser + "' AND View_Campaign=1)";
            DataTable dtRights = fcObj.GetData(rightsQry);
            // A missing row or a zero count both end with 201 before any tweets are read.
            if (dtRights.Rows.Count == 0 || fcObj.StringToInt(Convert.ToString(dtRights.Rows[0]["Cnt"])) == 0)
            {
                msg = "201";
                return "{\"Status\":true , \"Message\":\"" + msg + "\" ,\"Error\":\"\"}";
            }
            qry = "Exec GetTweets '" + safePid + "','" + safeCid + "'";           
            DataSet dt = fcObj.GetDataSet(qry);
            if (dt.Tables.Count > 0)
            {
                msg = "101";          
                // The whole DataSet is serialized by Json.NET, giving one array of row objects per
                // table. The executed command text is echoed in Query.
                return "{\"Status\":true , \"Message\":\"" + msg + "\", \"Query\":\""+ qry +"\" ,\"Error\":\"\" ,\"Data\": " + JsonConvert.SerializeObject(dt) + "}";
            }
            else
            {
                msg = "201";         
                return "{\"Status\":true , \"Message\":\"" + msg + "\", \"Query\":\"" + qry + "\" ,\"Error\":\"\"}";
            }
        }
        catch (Exception ex)
        {
            msg = "404";
            return "{\"Status\":true , \"Message\":\"" + msg + "\" ,\"Error\":\"" + ex.Message + "\"}";
        }
    }

    [WebMethod(EnableSession = true)]
    public static string getInfoandTweetsChild(string Twitt_Id)
    {
        string msg = string.Empty;
        string qry = string.Empty;
        FunciotnClass fcObj = new FunciotnClass();
        try
        {
            // Rights are checked against the account the tweet belongs to (For_User_Id). An
            // unknown tweet id also returns 201.
            DataTable dtTweet = fcObj.Query("SELECT For_User_Id FROM Twitter_Tweets WHERE tweet_Id = @Twitt_Id", new SqlParameter("@Twitt_Id", Twitt_Id ?? ""));
            if (dtTweet.Rows.Count == 0 || !HasAccountRights(Convert.ToString(dtTweet.Rows[0]["For_User_Id"])))
                return "{\"Status\":true , \"Message\":\"201\" ,\"Error\":\"\"}";
            qry = "Exec GetTweetsChild '" + (Twitt_Id ?? "").Replace("'", "''") + "'";
            DataSet dt = fcObj.GetDataSet(qry);
            if (dt.Tables.Count > 0)
            {
                msg = "101";
                return "{\"Status\":true , \"Message\":\"" + msg + "\", \"Query\":\"" + qry + "\" ,\"Error\":\"\" ,\"Data\": " + JsonConvert.SerializeObject(dt) + "}";
            }
            else
            {
                msg = "201";
                return "{\"Status\":true , \"Message\":\"" + msg + "\", \"Query\":\"" + qry + "\" ,\"Error\":\"\"}";
            }
        }
        catch (Exception ex)
        {
            msg = "404";
            return "{\"Status\":true , \"Message\":\"" + msg + "\" ,\"Error\":\"" + ex.Message + "\"}";
        }
    }
    [WebMethod(EnableSession = true)]
    public static string TweetReplyTo(string Tweet_to_Id, string Tweet_to_screen_name,string Twitter_Id,string TwittText, string TweetId)
    {
        // Returns 101 on success. Returns 102 when rights are missing, the response lacks
        // created_at, or an exception occurs.
        string msg = "101";
        twitter objTwitter = new twitter(Twitter_Id);
        try
        {
            if (!HasAccountRights(Twitter_Id))
                return "{\"Status\":true , \"Message\":\"102\"}";
            string res = objTwitter.ReplyingOnTweet(TweetId, Tweet_to_screen_name, TwittText);
            // A reply counts as posted only when the returned text contains a created_at field.
            if (res.Contains("created_at"))
            {
                // Logs only after a successful reply.
                AddUserLog("TweetId:" + TweetId + " TweetReply:" + TwittText);
                return "{\"Status\":true , \"Message\":\"" + msg + "\"}";
            }
            else
            {
                msg = "102";
                return "{\"Status\":true , \"Message\":\"" + msg + "\"}";
            }
        }
        catch(Exception)
        {
            msg = "102";
            return "{\"Status\":true , \"Message\":\"" + msg + "\"}";
        }
    }
    [WebMethod(EnableSession = true)]
    public static string TweetFavorites(string Twitter_Id, string TweetId)
    {
        string msg = "101";
        twitter objTwitter = new twitter(Twitter_Id);
        FunciotnClass fcObj = new FunciotnClass();
        try
        {
            if (!HasAccountRights(Twitter_Id))
                return "{\"Status\":true , \"Message\":\"102\"}";
            string res = "";
            string Sql="";
            int Isfav = 0;
            int FavCount = 0;
            string safeTwitterId = (Twitter_Id ?? "").Replace("'", "''");
            string safeTweetId = (TweetId ?? "").Replace("'", "''");

            // favcnt adds 1 for each 'favorite' row and subtracts 1 for every other row of this
            // account and tweet. For example, favorite, unfavorite, favorite gives 1. No rows
            // gives 0 through ISNULL.
            Sql = "SELECT ISNULL(SUM(CASE WHEN Tweet_Type='favorite' THEN 1 ELSE -1 END),0) favcnt,Count(1) Cnt FROM Twitter_Favorite WHERE tweet_id='" + safeTweetId+"' AND twitter_id='"+ safeTwitterId + "'";
            DataTable dtb = fcObj.GetData(Sql);
            if(dtb.Rows.Count>0)
            {
                Isfav = fcObj.StringToInt(dtb.Rows[0]["favcnt"].ToString());
                FavCount = fcObj.StringToInt(dtb.Rows[0]["Cnt"].ToString());

            }
            // A net count of 0 or less means the tweet is not currently favorited, so it is
            // favorited. Otherwise it is unfavorited. The toggle depends on the history rows
            // written below.
            if (Isfav <= 0)
            {
                res = objTwitter.FavoritesTweet(TweetId);
            }
            else
            {
                res = objTwitter.UnFavoritetweet(TweetId);
            }
            dynamic output = Newtonsoft.Json.JsonConvert.DeserializeObject(res);
            // When the response carries errors, the first error's message is returned as Message
            // instead of a code.
            if (output.errors != null)
            {
                msg = output.errors[0].message;
                string result = "{\"Status\":true , \"Message\":\"" + msg + "\"}";
                return result;
            }
            else if (fcObj.StringToBoolean(output.favorited))
            {
                // Both statements run in one batch: a history row that raises favcnt and an
                // increment of the stored favorite_count.
                fcObj.ExecuteCommand("INSERT INTO Twitter_Favorite(Twitter_Id,tweet_ID,Tweet_Type,Re_Date)Values('" + safeTwitterId + "','" + safeTweetId + "','favorite',GETDATE()) UPDATE Twitter_Tweets SET favorite_count=favorite_count+1 WHERE tweet_Id='" + safeTweetId + "'");

                AddUserLog("TweetId:" + TweetId + " Favorite");
                msg = "101";
                string result1 = "{\"Status\":true , \"Message\":\"" + msg + "\"}";
                return result1;
               
            }
            else if (!fcObj.StringToBoolean(output.favorited))
            {
                AddUserLog("TweetId:" + TweetId + " UnFavorite");
                fcObj.ExecuteCommand("INSERT INTO Twitter_Favorite(Twitter_Id,tweet_ID,Tweet_Type,Re_Date)Values('" + safeTwitterId + "','" + safeTweetId + "','unfavorite',GETDATE()) UPDATE Twitter_Tweets SET favorite_count=favorite_count-1 WHERE tweet_Id='" + safeTweetId + "'");
                msg = "105";
                string result = "{\"Status\":true , \"Message\":\"" + msg + "\"}";
                return result;
            }
            else if (res.Contains("You have already favorited this status"))
            {
                msg = "You have already favorited this status";
                string result = "{\"Status\":true , \"Message\":\"" + msg + "\"}";
                return result;
            }
            else
            {
                msg = "103";
                string result = "{\"Status\":true , \"Message\":\"" + msg + "\"}";
                return result;
            }
        }
        catch (Exception ex)
        {
        msg = ex.Message;
        string result = "{\"Status\":true , \"Message\":\"" + msg + "\"}";
            return result;
        }
    }
    // The session user's rights to the process of a Twitter account of Omni_Setup and, but for the admin, to its campaign,
    // as getInfoandTweets checks them for a pid and cid.
    static bool HasAccountRights(string Twitter_Id)
    {
        // Parameterized count of Omni_Setup rows for the account whose process the user may report
        // on. COUNT always yields one row, so Rows[0] exists.
        string rightsQry = "SELECT COUNT(1) Cnt FROM Omni_Setup JOIN Process_Rights ON Process_Rights.Process_Id = Omni_Setup.PID WHERE Omni_Setup.Twitter_Id = @Twitter_Id AND Process_Rights.User_Id = @User AND View_Report = 'True'";
        // Unlike getInfoandTweets, admins skip only the campaign check here. Others need view
        // rights on the setup's campaign.
        if (Convert.ToString(HttpContext.Current.Session["UserName"]) != "admin")
            rightsQry += " AND EXISTS (SELECT 1 FROM CAMPAIGN_RIGHTS WHERE CAMPAIGN_RIGHTS.Campaign_Id = Omni_Setup.CID AND USER_ID = @User AND View_Campaign=1)";
        FunciotnClass fcCheck = new FunciotnClass();
        return fcCheck.StringToInt(Convert.ToString(fcCheck.Query(rightsQry, new SqlParameter("@Twitter_Id", Twitter_Id ?? ""), new SqlParameter("@User", Convert.ToString(HttpContext.Current.Session["UserId"]))).Rows[0]["Cnt"])) > 0;
    }
    public static void AddUserLog(string Log)
    {
        FunciotnClass fcCheck = new FunciotnClass();
        // Writes a log row only when isSuperAdmin is set in the session and is false. Sessions
        // without the key and super admins are not logged. Quotes in the text are doubled before
        // insertion.
        if ((HttpContext.Current.Session["isSuperAdmin"] != null) && (!fcCheck.StringToBoolean(HttpContext.Current.Session["isSuperAdmin"].ToString())))
        fcCheck.ExecuteCommand("INSERT INTO User_Log(User_Id,Log_Date,Log_Desc) values('" + Convert.ToString(HttpContext.Current.Session["UserId"]) + "',GetDate(),'" + Log.Replace("'", "''") + "')");
        
    }
   
}
