using System;

namespace Torvomex.Library
{
    /// <summary>
    /// Result status of a test step or of one of its measurements. The library and the programs
    /// name the same three states in several ways; the extra names are aliases.
    /// </summary>
    public enum TestResultState
    {
        NotTested,
        Passed,
        Failed,
        NotRun = NotTested,
        Untested = NotTested,
        NotYetEvaluated = NotTested,
        none = NotTested,
        Pass = Passed,
        Fail = Failed
    }

    /// <summary>
    /// Names of TestResultState, listed in the order of Enum.GetValues.
    /// </summary>
    public static class TestResultStateEnum
    {
        public static string[] GetNames
        {
            get { return Enum.GetNames(typeof(TestResultState)); }
        }

        public static string GetName(TestResultState state)
        {
            return state.ToString();
        }
    }
}
