using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    /// <summary>
    /// This class defines the default and limit parameters for the ACB3
    /// </summary>
    public class ACB3_Parameters_101 : ACB3_Parameters
    {
        /// <summary>
        /// Initialise the parameter from the basic CLI
        /// </summary>
        public ACB3_Parameters_101()
        {
            // The constructor sets both fields so that DefaultSet and LimitsSet are never null
            // once construction finishes.
            _Defaults = new ACB3_Defaults_101();
            _Limits = new ACB3_Limits_101();
        }
    }
}
