/*
 * Keeps one shared StepFactory for the v1 test plan, which maps the step keywords written in a
 * plan to the step classes that run them. Register builds and fills it on the first call and
 * returns it. Factory hands back the same instance, but it is null until Register has run at least
 * once.
 */
using Torvomex.Library;
using Torvomex.Library.TestControl;
using HEUI180.Analysis;
using HEUI180.Diagnostics;
using HEUI180.TestControl;
using HTDRWlib;
using HEUI180.TestPlanA259.v2;

namespace HEUI180.TestPlanA259.v1
{
    public static class StepDefn
    {
        private static StepFactory m_factory;

        /// <summary>
        /// Gets the configured step factory for this test plan type.
        /// </summary>
        public static StepFactory Factory { get { return m_factory; } }

        /// <summary>
        /// Creates the step factory object, which repeatedly supplies the test run with
        /// new step objects.
        /// </summary>
        public static StepFactory Register()
        {
            // Only the first call builds and fills the factory; later calls go straight to the
            // return, so each keyword is registered once.
            if (m_factory == null)
            {
                m_factory = new StepFactory();

                // Each step type is registered under several spellings (upper case, mixed case
                // and, for some, a longer name), so a plan using any of them creates the same
                // class.
                m_factory.Register<ElectricalStep>("@ELECTRICAL", "", true);
                m_factory.Register<ElectricalStep>("@Electrical", "", true);

                m_factory.Register<PurgeStep>("@PURGE", "", true);
                m_factory.Register<PurgeStep>("@Purge", "", true);

                m_factory.Register<RateStep>("@RATE", "", true);
                m_factory.Register<RateStep>("@Rate", "", true);
                m_factory.Register<RateStep>("@RatedLoad", "", true);

                m_factory.Register<MidStep>("@MID", "", true);
                m_factory.Register<MidStep>("@Mid", "", true);
                m_factory.Register<MidStep>("@MidLoad", "", true);

                m_factory.Register<TorqueStep>("@TORQUE", "", true);
                m_factory.Register<TorqueStep>("@Torque", "", true);
                m_factory.Register<TorqueStep>("@MaxTorque", "", true);

                m_factory.Register<IdleStep>("@IDLE", "", true);
                m_factory.Register<IdleStep>("@Idle", "", true);
            }
            return m_factory;
        }


    }
}
