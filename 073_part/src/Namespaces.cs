// Namespaces that pages import (ReadFromSql: SATFunction; MasterPage: dial2win_cs) and that hold nothing the
// first commit calls: declared so that their using directives resolve (biharlokshikayat: WebApplication1).
namespace SATFunction { }
namespace dial2win_cs { }
namespace WebApplication1 { }
