// Namespace that api_page.7 imports and from which nothing is called: declared so that its using directive resolves.
namespace DatabaseLayer { }
