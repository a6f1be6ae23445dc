using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The Twitter REST API (1.1) for one account of Omni_Setup: its keys sign each call (OAuth 1.0a); the API's
/// answer (JSON, an error's too) is returned as text. The API's address is web.config's TwitterApiUrl.
/// </summary>
public class twitter
{
    readonly string apiKey, apiSecret, token, tokenSecret;

    public twitter(string Twitter_Id)
    {
        DataTable dt = new FunciotnClass().GetData("SELECT API_keys, API_Secret, Access_Token, Access_Token_Secret FROM Omni_Setup WHERE Twitter_Id = '" + (Twitter_Id ?? "").Replace("'", "''") + "'");
        if (dt.Rows.Count == 0) return;
        apiKey = dt.Rows[0]["API_keys"].ToString();
        apiSecret = dt.Rows[0]["API_Secret"].ToString();
        token = dt.Rows[0]["Access_Token"].ToString();
        tokenSecret = dt.Rows[0]["Access_Token_Secret"].ToString();
    }

    public string ReplyingOnTweet(string TweetId, string screenName, string text)
    {
        return Post("statuses/update.json", new SortedDictionary<string, string> { { "in_reply_to_status_id", TweetId }, { "status", "@" + screenName + " " + text } });
    }

    public string FavoritesTweet(string TweetId)
    {
        return Post("favorites/create.json", new SortedDictionary<string, string> { { "id", TweetId } });
    }

    public string UnFavoritetweet(string TweetId)
    {
        return Post("favorites/destroy.json", new SortedDictionary<string, string> { { "id", TweetId } });
    }

    static string Escape(string s) { return Uri.EscapeDataString(s ?? ""); }

    string Post(string resource, SortedDictionary<string, string> form)
    {
        string url = System.Configuration.ConfigurationManager.AppSettings["TwitterApiUrl"] + resource;
        var oauth = new SortedDictionary<string, string>
        {
            { "oauth_consumer_key", apiKey }, { "oauth_nonce", Guid.NewGuid().ToString("N") }, { "oauth_signature_method", "HMAC-SHA1" },
            { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() }, { "oauth_token", token }, { "oauth_version", "1.0" }
        };
        string parameters = string.Join("&", oauth.Concat(form).Select(p => Escape(p.Key) + "=" + Escape(p.Value)).OrderBy(p => p, StringComparer.Ordinal));
        string baseString = "POST&" + Escape(url) + "&" + Escape(parameters);
        using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Escape(apiSecret) + "&" + Escape(tokenSecret))))
            oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));

        var request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        request.Headers["Authorization"] = "OAuth " + string.Join(", ", oauth.Select(p => Escape(p.Key) + "=\"" + Escape(p.Value) + "\""));
        byte[] body = Encoding.UTF8.GetBytes(string.Join("&", form.Select(p => Escape(p.Key) + "=" + Escape(p.Value))));
        using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
        try
        {
            using (var response = request.GetResponse()) return new StreamReader(response.GetResponseStream()).ReadToEnd();
        }
        catch (WebException ex) when (ex.Response != null)
        {
            using (ex.Response) return new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
        }
    }
}
