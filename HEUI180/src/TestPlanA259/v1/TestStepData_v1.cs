/*
 * Reads version 1 test steps from an XmlDatFile so they can be converted to v2 steps. Load reads
 * the step name, eight v1 limit blocks and four demand settings. Each v1 limit block is turned by
 * ToStandard into a standard StepLimit, which the public limit properties and per-coil methods
 * then expose. Writing, results, execution and stopping all throw NotSupportedException, so the
 * type only reads. The derived step classes change nothing but StepTypeID, which the v2 plan's
 * converter uses to choose the new step type.
 */
using System;
using System.Linq;

using Torvomex.Library;
using Torvomex.Library.TestControl;

namespace HEUI180.TestPlanA259.v1
{
    /// <summary>
    /// Load must run before the per-coil limit accessors are used, since the coil arrays start out
    /// holding nulls.
    /// </summary>
    public class BaseStep : ITestStep, IDataBlock, IResults
    {
        public string BlockID
        {
            get
            {
                return BlockName.TestStep;
            }
        }

        /// <summary>
        /// TestPlanA259v2.CreateStepFrom_v1 upper-cases this value to pick the v2 step type.
        /// </summary>
        public virtual string StepTypeID
        {
            get { return "BaseStep"; }
        }

        public virtual string StepName
        {
            // The name is stored in a SingleItem keyed "Name" and read by Load directly from the
            // step's segment.
            get { return m_StepName.Value; }
            set { m_StepName.Value = value; }
        }

        public string DataPane { get; set; }

        public ISessionInfo session { get; set; }

        public bool IsPermitted { get; set; }

        public bool IsEnabled { get; set; }


        /// <summary>
        /// StepStatus is not read by Load, so it stays at whatever the StatusItem starts with.
        /// </summary>
        public TestResultState StepStatus
        {
            get { return m_stepStatus.Value; }
            set { m_stepStatus.Value = value; }
        }

        public EventRate SpeedDemand
        {
            get
            {
                return m_speedDemand.Value;
            }
            set
            {
                m_speedDemand.Value = value;
            }
        }

        public Time PulseWidthDemand
        {
            get
            {
                return m_pulsewidthDemand.Value;
            }
            set
            {
                m_pulsewidthDemand.Value = value;
            }
        }

        public Pressure PressureDemand
        {
            get
            {
                return m_pressureDemand.Value;
            }
            set
            {
                m_pressureDemand.Value = value;
            }
        }

        /// <summary>
        /// TestPlanA259v2.Import skips any step whose DurationDemand equals zero seconds.
        /// </summary>
        public Time DurationDemand
        {
            get
            {
                return m_durationDemand.Value;
            }
            set
            {
                m_durationDemand.Value = value;
            }
        }

        /// <summary>
        /// coil must be 0 or 1 because the array has two entries; any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public StepLimit<Resistance> ResistanceLimit(int coil)
        {
            return m_resistanceLimit[coil];
        }

        /// <summary>
        /// Replaces the whole entry for that coil; a later Load overwrites it again.
        /// </summary>
        public void ResistanceLimit(int coil, StepLimit<Resistance> Value)
        {
            m_resistanceLimit[coil] = Value;
        }

        public StepLimit<Inductance> InductanceLimit(int coil)
        {
            return m_inductanceLimit[coil];
        }

        public void InductanceLimit(int coil, StepLimit<Inductance> Value)
        {
            m_inductanceLimit[coil] = Value;
        }

        public StepLimit<Pressure> PressureLimit
        {
            get
            {
                return m_pressureLimit;
            }
            set
            {
                m_pressureLimit = value;
            }
        }

        public StepLimit<Time> ResponseTimeLimit
        {
            get
            {
                return m_responseTimeLimit;
            }
            set
            {
                m_responseTimeLimit = value;
            }
        }

        public StepLimit<Flow> BackleakFlowLimit
        {
            get
            {
                return m_backleakFlowLimit;
            }
            set
            {
                m_backleakFlowLimit = value;
            }
        }

        public StepLimit<Delivery> QuantityLimit
        {
            get
            {
                return m_quantityLimit;
            }
            set
            {
                m_quantityLimit = value;
            }
        }

        /// <summary>
        /// Load the test step from an attached data source.
        /// </summary>
        public bool Load(XmlDatFile xfile, string segAddr)
        {
            // Load creates fresh coil entries on each call, so values set earlier through the coil
            // setters are discarded.
            m_resistanceLimit[0] = new StepLimit<Resistance>("Resistance");
            m_resistanceLimit[1] = new StepLimit<Resistance>("Resistance");
            m_inductanceLimit[0] = new StepLimit<Inductance>("Inductance");
            m_inductanceLimit[1] = new StepLimit<Inductance>("Inductance");

            // The name and all limit blocks are read from the segment address itself, while the
            // demands below come from its Settings sub-block.
            m_StepName.Load(xfile, segAddr);
            m_resistanceLimitv1.Load(xfile, segAddr);
            m_inductanceLimitv1.Load(xfile, segAddr);
            m_resistance1Limitv1.Load(xfile, segAddr);
            m_inductance1Limitv1.Load(xfile, segAddr);
            m_pressureLimitv1.Load(xfile, segAddr);
            m_responseTimeLimitv1.Load(xfile, segAddr);
            m_backleakFlowLimitv1.Load(xfile, segAddr);
            m_quantityLimitv1.Load(xfile, segAddr);

            // Only Limits and Tolerance are copied into the coil entries, so they keep the value
            // IDs "Resistance" and "Inductance" even for coil 1, whose v1 data comes from the
            // "Resistance2" and "Inductance2" blocks. Each ToStandard call builds a new StepLimit,
            // so every line here builds one just to take one part of it.
            m_resistanceLimit[0].Limits = m_resistanceLimitv1.ToStandard().Limits;
            m_resistanceLimit[0].Tolerance = m_resistanceLimitv1.ToStandard().Tolerance;
            m_inductanceLimit[0].Limits = m_inductanceLimitv1.ToStandard().Limits;
            m_inductanceLimit[0].Tolerance = m_inductanceLimitv1.ToStandard().Tolerance;
            m_resistanceLimit[1].Limits = m_resistance1Limitv1.ToStandard().Limits;
            m_resistanceLimit[1].Tolerance = m_resistance1Limitv1.ToStandard().Tolerance;
            m_inductanceLimit[1].Limits = m_inductance1Limitv1.ToStandard().Limits;
            m_inductanceLimit[1].Tolerance = m_inductance1Limitv1.ToStandard().Tolerance;

            // These four limits are replaced whole, so they carry the value ID of their v1 block.
            m_pressureLimit = m_pressureLimitv1.ToStandard();
            m_responseTimeLimit = m_responseTimeLimitv1.ToStandard();
            m_backleakFlowLimit = m_backleakFlowLimitv1.ToStandard();
            m_quantityLimit = m_quantityLimitv1.ToStandard();

            string blockfield = BlockAddr.Combine(segAddr, "Settings");
            m_speedDemand.Load(xfile, blockfield);
            m_pulsewidthDemand.Load(xfile, blockfield);
            m_pressureDemand.Load(xfile, blockfield);
            m_durationDemand.Load(xfile, blockfield);

            // Always returns true; what happens on a missing value is up to XmlDatFile.GetValue.
            return true;
        }

        /// <summary>
        /// Save the test step to an attached data source.  The data source might be the disk.
        /// </summary>
        public bool Store(XmlDatFile xfile, string segAddr)
        {
            throw new NotSupportedException("Writing of v1 files is not done.");
        }

        /// <summary>
        /// Load from file the results of running the test step.
        /// </summary>
        public bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            throw new NotSupportedException("No results data in a v1 file.");
        }
        /// <summary>
        /// Save to file the results from running the test step.
        /// </summary>
        public bool StoreResults(XmlDatFile xfile, string segAddr)
        {
            throw new NotSupportedException("Writing of v1 files is not done.");
        }

        /// <summary>
        /// Actually carries out the step.
        /// </summary>
        public bool Execute(aTestSession tsn)
        {
            // The session is stored before the exception is thrown, so it stays set after a failed
            // call.
            session = tsn;
            throw new NotSupportedException("Execute function TBD.");
        }

        /// <summary>
        /// Stop the state machine from running this step.
        /// </summary>
        public bool Stop()
        {
            throw new NotSupportedException("Stop function TBD.");
        }

        // Status fields
        StatusItem m_stepStatus = new StatusItem("StepStatus");

        #region private fields
        /// <summary>
        /// Each ID names a v1 limit block under the step segment; "Resistance2" and "Inductance2"
        /// hold the second coil's limits.
        /// </summary>
        private StepLimitv1<Resistance> m_resistanceLimitv1 = new StepLimitv1<Resistance>("Resistance");
        private StepLimitv1<Inductance> m_inductanceLimitv1 = new StepLimitv1<Inductance>("Inductance");
        private StepLimitv1<Resistance> m_resistance1Limitv1 = new StepLimitv1<Resistance>("Resistance2");
        private StepLimitv1<Inductance> m_inductance1Limitv1 = new StepLimitv1<Inductance>("Inductance2");
        private StepLimitv1<Pressure> m_pressureLimitv1 = new StepLimitv1<Pressure>("Pressure");
        private StepLimitv1<Time> m_responseTimeLimitv1 = new StepLimitv1<Time>("ResponseTime");
        private StepLimitv1<Flow> m_backleakFlowLimitv1 = new StepLimitv1<Flow>("BackLeakFlow");
        private StepLimitv1<Delivery> m_quantityLimitv1 = new StepLimitv1<Delivery>("Quantity");

        SingleItem<string> m_StepName = new SingleItem<string>("Name");
        SingleItem<EventRate> m_speedDemand = new SingleItem<EventRate>("Speed");
        SingleItem<Time> m_pulsewidthDemand = new SingleItem<Time>("PulseWidth");
        SingleItem<Pressure> m_pressureDemand = new SingleItem<Pressure>("Pressure");
        SingleItem<Time> m_durationDemand = new SingleItem<Time>("Duration");

        /// <summary>
        /// Both arrays hold two nulls until Load fills them.
        /// </summary>
        StepLimit<Resistance>[] m_resistanceLimit = new StepLimit<Resistance>[2];
        StepLimit<Inductance>[] m_inductanceLimit = new StepLimit<Inductance>[2];
        /// <summary>
        /// These starting values are replaced by Load with objects converted from the v1 blocks.
        /// </summary>
        StepLimit<Pressure> m_pressureLimit = new StepLimit<Pressure>("Pressure");
        StepLimit<Time> m_responseTimeLimit = new StepLimit<Time>("ResponseTime");
        StepLimit<Flow> m_backleakFlowLimit = new StepLimit<Flow>("BackLeakFlow");
        StepLimit<Delivery> m_quantityLimit = new StepLimit<Delivery>("Quantity");
        #endregion private fields

        /// <summary>
        /// Data block for step limits in v1 plans.
        /// </summary>
        private class StepLimitv1<T>:IDataBlock
        {
            /// <summary>
            /// These suffixes are joined to the qualified block address by plain string
            /// concatenation, not through BlockAddr.Combine.
            /// </summary>
            const string N_MaxName = "Max";
            const string N_MinName = "Min";
            const string N_TolName = "Tolerance";

            string m_valueID;

            /// <summary>
            /// The tolerance is a plain number that ToStandard treats as a percentage.
            /// </summary>
            double m_tolerance;

            SIBounds<T> m_bounds;

            public string BlockID
            {
                get { return BlockName.StepLimit; }
            }

            /// <summary>
            /// Until Load runs, both bounds are default(T) and the tolerance is zero.
            /// </summary>
            public StepLimitv1(string valueID)
            {
                m_valueID = valueID;
                m_tolerance = 0.0;
                m_bounds = new SIBounds<T>(default(T), default(T));
            }

            public double Tolerance
            {
                get { return m_tolerance; }
                set { m_tolerance = value; }
            }

            public SIBounds<T> Limits
            {
                get { return m_bounds; }
                set { m_bounds = value; }
            }

            public bool Load(XmlDatFile xfile, string segAddr)
            {
                // The address is built from the step segment, the StepLimit block name and this
                // limit's value ID, e.g. the "Pressure" block for the pressure limit.
                string qualifiedsegaddr = BlockAddr.Combine(segAddr, BlockID,m_valueID);
                T max = xfile.GetValue<T>(qualifiedsegaddr + N_MaxName);
                T min = xfile.GetValue<T>(qualifiedsegaddr + N_MinName);
                // SIBounds takes the maximum first and the minimum second, matching the order read
                // above.
                m_bounds = new SIBounds<T>(max, min);
                m_tolerance = xfile.GetValue<double>(qualifiedsegaddr + N_TolName);

                return true;
            }

            public StepLimit<T> ToStandard()
            {
                // A stored tolerance of 5.0 becomes a Fraction of 5.0 in percentage units; the
                // bounds object is handed over as is.
                return new StepLimit<T>(m_valueID) { Tolerance = new Fraction(m_tolerance, Fraction.Units.percentage), Limits = m_bounds };
            }

            public bool Store(XmlDatFile xfile, string segAddr)
            {
                throw new NotSupportedException("No support for writing custom v1 Limits blocks.");
            }
 
        }
 
    }

    /// <summary>
    /// TestPlanA259v2.CreateStepFrom_v1 converts this step into a v2 Coil step.
    /// </summary>
    public class ElectricalStep:BaseStep
    {
        public override string StepTypeID
        {
            get { return "Electrical"; }
        }
    }

    /// <summary>
    /// Converted into a v2 Delivery step, as are Idle and the other listed v1 types.
    /// </summary>
    public class RateStep : BaseStep
    {
        public override string StepTypeID
        {
            get { return "Rate"; }
        }
    }

    public class IdleStep : BaseStep
    {
        public override string StepTypeID
        {
            get { return "Idle"; }
        }
    }

}

namespace HEUI180.TestPlanA259.v1.Lim { }         // For documentation

namespace HEUI180.TestPlanA259.v1.Set { }         // For documentation

namespace HEUI180.TestPlanA259.v1.Res { }         // For documentation
