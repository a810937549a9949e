// Stand-in for the outside hardware driver library HTDRWlib: only its namespace is named (using
// directives in 15 files of HEUI180/src/TestPlanA259); no type of it is used. A namespace
// reaches another assembly only through a type, hence the one internal class.
namespace HTDRWlib
{
	internal static class NamespaceHolder { }
}
