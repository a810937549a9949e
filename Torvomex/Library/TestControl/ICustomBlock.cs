namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// A custom block of a test plan (e.g. manufacturer data, results info), stored with the plan
    /// and with its results.
    /// </summary>
    public interface ICustomBlock : IDataBlock, IResults
    {
    }
}
