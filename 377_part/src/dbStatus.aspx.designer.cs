// The page's data layer, which its constructor makes for each request.
public partial class Admin_dbStatus
{
    protected FunciotnClass FunctionClassObj;
}
