// Namespaces of the online video area that files import with a `using` line but whose types, if any, are not among these scripts.
namespace ralrarex.onlinevideo.movies { }
