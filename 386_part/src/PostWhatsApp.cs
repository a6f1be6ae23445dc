// The WhatsApp message that SendSMS posts to the bot's transaction push API: to whom, the text, and an
// attachment's public URL and kind ("image", "video", "audio", or "document~file name").
public class PostWhatsApp
{
    public PostWhatsApp(string fbId, string to, string channel, string message) : this(fbId, to, channel, message, false, "", "") { }

    public PostWhatsApp(string fbId, string to, string channel, string message, bool isMedia, string mediaUrl, string mediaType)
    {
        fb_id = fbId; this.to = to; this.channel = channel; this.message = message;
        is_media = isMedia; media_url = mediaUrl;
        var kind = (mediaType ?? "").Split(new[] { '~' }, 2);
        media_type = kind[0]; file_name = kind.Length > 1 ? kind[1] : "";
    }

    public string fb_id { get; set; }
    public string to { get; set; }
    public string channel { get; set; }
    public string message { get; set; }
    public bool is_media { get; set; }
    public string media_url { get; set; }
    public string media_type { get; set; }
    public string file_name { get; set; }
}

// The same message as the Karix RCM sendMessage API takes it: from, to, the text, and an id or an attachment.
public class PostWhatspp2
{
    public PostWhatspp2(string from, string to, string message, string id)
    {
        this.from = from; this.to = to; this.message = message; this.id = id;
    }

    public PostWhatspp2(string from, string to, string message, string mediaUrl, string mediaType)
    {
        this.from = from; this.to = to; this.message = message; media_url = mediaUrl;
        var kind = (mediaType ?? "").Split(new[] { '~' }, 2);
        media_type = kind[0]; file_name = kind.Length > 1 ? kind[1] : "";
    }

    public string from { get; set; }
    public string to { get; set; }
    public string message { get; set; }
    public string id { get; set; }
    public string media_url { get; set; }
    public string media_type { get; set; }
    public string file_name { get; set; }
}
