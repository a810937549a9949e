using System;

namespace Torvomex.Library
{
    /// <summary>
    /// Abstract class which encapsulates the ACB default values and 
    /// limit values as one parameter set.
    /// </summary>
    public abstract class ACB2_Parameters
    {

        /// <summary>
        /// Hold the default values used when setting up the ACB.
        /// </summary>
        protected ACB2_Defaults _Defaults;

        /// <summary>
        /// Holds the limit values for checking unverified input.
        /// </summary>
        protected ACB2_Limits _Limits;

        /// <summary>
        /// Property: Gets the default ACB Parameters.
        /// </summary>
        public ACB2_Defaults DefaultSet
        {
            // The same instance is returned on every call, so all callers share one defaults
            // object. It stays null unless the derived constructor assigns it.
            get { return _Defaults; }
        }

        /// <summary>
        /// Property: Get the ACB limits.
        /// </summary>
        public ACB2_Limits LimitsSet
        {
            // This is the same shared instance on every call. It is null unless a derived
            // constructor assigns it.
            get { return _Limits; }
        }

    }

    /// <summary>
    /// Initial ACB parameter set. Values copied from a software "simulated" 
    /// ACB Object in order to duplicate current LabVIEW operation.
    /// </summary>
    public class ACB2_Parameters_101 : ACB2_Parameters
    {

        /// <summary>
        /// Constructor: 
        /// </summary>
        public ACB2_Parameters_101()
            : base()
        {
            // Both sets are created together so that the defaults and the limits always come from
            // the same numbered parameter set.
            _Defaults = new ACB2_Defaults_101();
            _Limits = new ACB2_Limits_101();
        }


    }
}
