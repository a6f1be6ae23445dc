// Own namespaces that pages import and that hold nothing the first commit calls: declared so that their using
// directives resolve (ReadFromSql: SATFunction; MasterPage: dial2win_cs; biharlokshikayat: WebApplication1;
// BELSANIA_OPSModule: MsgReplace; tmslogin: DataAccessLayer; Footer: ZenveNex.Data; PelnoTecWeb; CRMStatus:
// GridViewHelperNameSpace, GridViewHelper itself standing in the global namespace; api_page.RequestResponseClasses: DatabaseLayer;
// emi_calculatornew: Point2Sale; CallTransfer (423_part): AMS_Agent; footer (189): ED_DataAccess.ED_SQL_Database;
// gsmsmsreport: OutOfOffice; CallTransferLanromex (199_part): BelnoRel, NotifyMessage;
// API_PAGE1 (131_part): BaseClass, CrmService, Concomm).
namespace SATFunction { }
namespace dial2win_cs { }
namespace WebApplication1 { }
namespace MsgReplace { }
namespace DataAccessLayer { }
namespace ZenveNex.Data { }
namespace PelnoTecWeb { }
namespace GridViewHelperNameSpace { }
namespace DatabaseLayer { }
namespace Point2Sale { }
namespace AMS_Agent { }
namespace ED_DataAccess.ED_SQL_Database { }
namespace OutOfOffice { }
namespace BelnoRel { }
namespace NotifyMessage { }
namespace BaseClass { }
namespace CrmService { }
namespace Concomm { }
