/*
 * Base class for the delivery-test states. Each event method, including the separate delivery and
 * back-leak data events, returns the state to make current, possibly itself. States pass one
 * DeliveryDataSet on to the next through m_data.
 */
using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    public abstract class DeliveryState
    {
        protected string m_StateName;

        protected DeliveryStep.DeliveryDataSet m_data;
        public abstract DeliveryState StartSeq();
        public abstract DeliveryState StopSeq();
        public abstract DeliveryState NewDAQData();
        public abstract DeliveryState NewDeliveryData();
        public abstract DeliveryState NewBKLeakData();
        public abstract DeliveryState TimeStep();
        public abstract DeliveryState SystemError();

        public string Name { get { return m_StateName; } }

        public DeliveryState(DeliveryStep.DeliveryDataSet dataSet)
        {
            // Subclass constructors replace this placeholder name with their own.
            m_StateName = "Invalid";
            m_data = dataSet;
        }
    }
}
