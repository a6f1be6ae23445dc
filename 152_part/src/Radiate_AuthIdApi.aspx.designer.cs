public partial class Radiate_AuthIdApi
{
    protected FunciotnClass FunctionClassObj;
}
