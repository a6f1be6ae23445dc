// The ixritix.Generic namespace that Radiate_OBTEROInsertRecord imports; nothing of it is used by the code at hand.
namespace ixritix.Generic
{
}
