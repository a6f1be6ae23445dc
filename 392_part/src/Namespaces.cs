// CRMStatus names this namespace; GridViewHelper itself stands in the global namespace (063_part/src/GridViewHelper.cs).
namespace GridViewHelperNameSpace { }
