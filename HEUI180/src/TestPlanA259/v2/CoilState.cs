/*
 * Base class for the coil-test states: each event method returns the state to make current, which
 * may be itself, and states pass one CoilDataSet from one to the next through m_data.
 */
using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    public abstract class CoilState
    {
        protected string m_StateName;

        protected CoilStep.CoilDataSet m_data;
        public abstract CoilState StartSeq();
        public abstract CoilState StopSeq();
        public abstract CoilState NewDAQData();
        public abstract CoilState TimeStep();
        public abstract CoilState SystemError();

        public string Name { get { return m_StateName; } }

        public CoilState(CoilStep.CoilDataSet dataSet)
        {
            m_StateName = "Invalid";
            m_data = dataSet;
        }
    }
}
