using Torvomex.Library;
using Torvomex.Library.TestControl;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Class that includes a single point to create test step instances.
    /// </summary>
    public class StepDefn
    {
        static StepFactory m_factory;

        /// <summary>
        /// Exposes the Factory instance.
        /// </summary>        
        public static StepFactory Factory 
        {
            get
            {
                return m_factory;
            }
        }
        
        /// <summary>
        /// Registers the steps with the test step factory.
        /// </summary>
        /// <returns></returns>
        public static StepFactory Register()
        {
            // Registration happens only once. Later calls return the same factory, so
            // LicenceSet.AdvancedFn.IsPermitted is read only on the first call and decides whether
            // NOP and MDP are offered.
            if (m_factory == null)
            {
                m_factory = new StepFactory();
                m_factory.Register<CoilStep>("Coil", "CoilPane", true);
                m_factory.Register<DeliveryStep>("Delivery", "MeteringPane", true);
                m_factory.Register<NOPStep>("NOP", "NOPPane", LicenceSet.AdvancedFn.IsPermitted);
                // "MDP" must match MDPStep.StepTypeID.
                m_factory.Register<MDPStep>("MDP", "MDPPane", LicenceSet.AdvancedFn.IsPermitted);
            }
            return m_factory;
        }
    }
    

}
