// Stand-in for the outside hardware driver library HDevIo_VBTest: only its namespace is named
// (a using directive in Torvomex/Library/ACB2.cs); no type of it is used. A namespace reaches another
// assembly only through a type, hence the one internal class.
namespace HDevIo_VBTest
{
	internal static class NamespaceHolder { }
}
