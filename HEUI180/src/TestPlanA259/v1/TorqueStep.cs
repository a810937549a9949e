using Torvomex.Library;

namespace HEUI180.TestPlanA259.v1
{
    /// <summary>
    /// Step type whose plan identifier is "Torque". All behaviour comes from BaseStep.
    /// </summary>
    public class TorqueStep : BaseStep
    {
        #region Public Properties
        /// <summary>
        /// Returns the specific step definition written on the plan.
        /// </summary>
        public override string StepTypeID { get { return "Torque"; } }
        #endregion
    }
}
