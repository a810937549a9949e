using System;
using System.ComponentModel;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// A Test Session class providing the front-end management of a manual session.
    /// </summary>
    public class ManualSession : aTestSession
    {
        /// <summary>
        /// Run is not available in a manual session.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Run()
        {
            // Every call throws, so a manual session must drive each step through Apply.
            throw new NotImplementedException("Action -Run- not available in a manual session.");
        }
    }
}
