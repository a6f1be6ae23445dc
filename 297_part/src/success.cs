// The webhook's JSON reply, written from its caller in wawebhookChat: new success<string>("success").
public class success<T>
{
    public T status { get; set; }
    public success(T status) { this.status = status; }
}
