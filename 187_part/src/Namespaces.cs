// Namespace that BELSANIA_OPSModule imports and from which it calls nothing: declared so that its using resolves.
namespace MsgReplace { }
