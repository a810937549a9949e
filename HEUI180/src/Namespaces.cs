// Namespaces that only using directives name; no type is taken from them.
namespace HEUI180.Diagnostics { }                           // For documentation
namespace HEUI180.Analysis { }                              // For documentation
namespace HEUI180.TestControl { }                           // For documentation
namespace HEUI180.TestPlatformA259v1 { }                    // For documentation
namespace Torvomex.Diagnostics { }                          // For documentation
namespace Torvomex.Library.TestControl.Configuration { }    // For documentation
