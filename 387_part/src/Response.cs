// The reply that the after-save APIs write as JSON: the data they hand back.
public class Response<T>
{
    public Response(T data) { Data = data; }

    public T Data { get; set; }
}
