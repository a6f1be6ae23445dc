using System.Data.SqlClient;
using Xunit;

// Twitter/Twitter.aspx: the page methods that list a process's tweets and favorite or unfavorite one through the
// Twitter API (web.config TwitterApiUrl, the Outside stand-in), counting it on the tweet.
[Collection("Outside")]
public class Part434Tests
{
    [Fact]
    public void ListsTweetsAndTogglesAFavorite()
    {
        var (n, c, account) = TweetOfAProcess();
        var site = Part043Tests.SignedInAdmin();
        Assert.Contains("ddl_ProcessId", site.Get("Twitter/Twitter.aspx"));
        Assert.Contains("\\\"tweet_text\\\":\\\"Order late?\\\"", site.PostJson("Twitter/Twitter.aspx/getInfoandTweets", $"{{\"pid\":\"{n}\",\"cid\":\"{c}\"}}"));

        var favorite = $"{{\"Twitter_Id\":\"{account}\",\"TweetId\":\"9{n}\"}}";
        using (var api = new Outside("{\"created_at\":\"now\",\"favorited\":true}"))
        {
            Assert.Contains("\\\"Message\\\":\\\"101\\\"", site.PostJson("Twitter/Twitter.aspx/TweetFavorites", favorite));
            Assert.Equal("/1.1/favorites/create.json", api.Requests.Single().Path);
            Assert.StartsWith("OAuth oauth_consumer_key=\"key\"", api.Requests.Single().Headers["Authorization"]);
        }
        Assert.Equal(1, Site.Scalar("SELECT favorite_count FROM Twitter_Tweets WHERE tweet_Id = @t", new SqlParameter("@t", "9" + n)));
        using (var api = new Outside("{\"created_at\":\"now\",\"favorited\":false}"))
        {
            Assert.Contains("\\\"Message\\\":\\\"105\\\"", site.PostJson("Twitter/Twitter.aspx/TweetFavorites", favorite));
            Assert.Equal("/1.1/favorites/destroy.json", api.Requests.Single().Path);
        }
        Assert.Equal(0, Site.Scalar("SELECT favorite_count FROM Twitter_Tweets WHERE tweet_Id = @t", new SqlParameter("@t", "9" + n)));
    }

    [Fact]
    public void NoReplyThroughAnAccountWithoutItsProcesssRights()
    {
        var (n, _, account) = TweetOfAProcess();
        var site = Part043Tests.SignedInWithRights("twitter434", "Twitter/Twitter.aspx", false, false, false);
        using var api = new Outside("{\"created_at\":\"now\"}");
        Assert.Contains("\\\"Message\\\":\\\"102\\\"", site.PostJson("Twitter/Twitter.aspx/TweetReplyTo",
            $"{{\"Tweet_to_Id\":\"1\",\"Tweet_to_screen_name\":\"customer\",\"Twitter_Id\":\"{account}\",\"TwittText\":\"Sorry\",\"TweetId\":\"9{n}\"}}"));
        Assert.Empty(api.Requests);
    }

    // A process and its campaign on a Twitter account with one tweet; the admin has the process's report rights.
    static (int, int, string) TweetOfAProcess()
    {
        var n = Random.Shared.Next(100000, 999999);
        var account = "tw" + n;
        var c = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id) VALUES (@a, @n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", n), new SqlParameter("@a", account)));
        Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report) SELECT @n, User_Id, 1, 1 FROM User_Master WHERE User_Name = 'admin'", new SqlParameter("@n", n));
        Site.Query("INSERT INTO Omni_Setup (PID, CID, Twitter_Id, API_keys, API_Secret, Access_Token, Access_Token_Secret, IsActive) VALUES (@n, @c, @a, 'key', 'secret', 'token', 'tsecret', 1)",
            new SqlParameter("@n", n), new SqlParameter("@c", c), new SqlParameter("@a", account));
        Site.Query("INSERT INTO Twitter_Tweets (For_User_Id, Create_Time, tweet_Id, tweet_text, favorite_count) VALUES (@a, GETDATE(), @t, 'Order late?', 0)",
            new SqlParameter("@a", account), new SqlParameter("@t", "9" + n));
        return (n, c, account);
    }

    [Fact]
    public void NoTweetsWithoutTheProcesssRights()
    {
        var (n, c, _) = TweetOfAProcess();
        Assert.DoesNotContain("Order late?", new Site().PostJson("Twitter/Twitter.aspx/getInfoandTweets", $"{{\"pid\":\"{n}\",\"cid\":\"{c}\"}}"));
    }
}
