using Torvomex.Library;

namespace HEUI180.TestPlanA259.v1
{
    /// <summary>
    /// Step type whose plan identifier is "Purge". All behaviour comes from BaseStep.
    /// </summary>
    public class PurgeStep : BaseStep
    {
        #region Public Properties
        /// <summary>
        /// Returns the specific step definition written on the plan.
        /// </summary>
        public override string StepTypeID { get { return "Purge"; } }
        #endregion
    }
}
