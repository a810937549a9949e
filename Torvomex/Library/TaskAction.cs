/*
 * Declares the parameterless callback that a timed task invokes.
 */
namespace Torvomex.Library
{
    public delegate void TaskAction();
}
