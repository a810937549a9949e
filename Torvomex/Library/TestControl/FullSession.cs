namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// A Test Session class providing the front-end management of test plans.
    /// Supports all session operations.
    /// </summary>
    public class FullSession : aTestSession
    {
    }
}
