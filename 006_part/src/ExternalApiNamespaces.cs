// The namespaces of ExternalAPI's lost helper projects; it names them in using lines but calls none of their types.
namespace AgentInfoApp { }
namespace myvoc { }
namespace Ipms_Api_App.ModelPage { }
