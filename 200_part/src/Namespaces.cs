// `using DataAccessLayer;` (tmslogin) names an own namespace that holds nothing the page calls.
namespace DataAccessLayer { }
