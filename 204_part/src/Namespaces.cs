// Namespace that Footer imports and that holds nothing it calls: declared so that its using directive resolves.
namespace ZenveNex.Data { }
