/*
 * Holds the manufacturer parameters of a product as ten named items kept together in one XML block
 * under the Manufacturer block name. Load and Store build the block address from the segment
 * address and BlockID and pass it to every item. NewCopy makes a new object with each value set
 * from this one, and Import fills one from a v1 manufacturer info file. The NOP states read
 * IntensifierRatio to scale rail pressure and SupplyVoltage to check the power supply.
 */
using System;
using Torvomex.Library;
using Torvomex.Library.TestControl;

using System.Linq;


namespace HEUI180.TestPlanA259.v2
{
    public class ManufacturerData : ICustomBlock, IResults
    {
        #region Constants

        /// <summary>
        /// Each string is the item's name inside the XML block, used by both Load and Store, so the
        /// two stay matched only while it is unchanged.
        /// </summary>
        SingleItem<int> m_cableID = new SingleItem<int>("CableID");
        SingleItem<Pressure> m_MaxSysPressure = new SingleItem<Pressure>("MaxSysPressure");
        SingleItem<Voltage> m_SupplyVoltage = new SingleItem<Voltage>("SupplyVoltage");
        SingleItem<Current> m_PeakCurrent = new SingleItem<Current>("PeakCurrent");
        SingleItem<Current> m_HoldCurrent = new SingleItem<Current>("HoldCurrent");
        SingleItem<Time> m_MaxPullInWidth = new SingleItem<Time>("MaxPullInWidth");
        SingleItem<Time> m_ResponseMin = new SingleItem<Time>("ResponseMin");
        /// <summary>
        /// ResponseSD is a plain double without units, unlike the other items.
        /// </summary>
        SingleItem<double> m_ResponseSD = new SingleItem<double>("ResponseSD");
        SingleItem<Voltage> m_ResponseThreshold = new SingleItem<Voltage>("ResponseThreshold");
        /// <summary>
        /// IntensifierRatio scales the DAQ rail pressure in the NOP states; a ratio of 1 leaves it
        /// unchanged.
        /// </summary>
        SingleItem<Fraction> m_IntensifierRatio = new SingleItem<Fraction>("IntensifierRatio");

        #endregion
        #region Implementations of IBlock, IResults
        //------------------------------------------------------------------------
        /// <summary>
        /// The unique name of the block when stored in inetgrated xml file.
        /// This is an example should follow the convention to capitalse the word
        /// and remained to allow any extending of the string with more qualification,
        /// perhaps a step name and device's unique serial number.
        /// </summary>
        public string BlockID { get { return BlockName.Manufacturer; } }

        public int CableID
        {
            get
            {
                return m_cableID.Value;
            }
            set
            {
                m_cableID.Value = value;
            }
        }
        public Pressure MaxSysPressure
        {
            get
            {
                return m_MaxSysPressure.Value;
            }
            set
            {
                m_MaxSysPressure.Value = value;
            }
        }
        public Voltage SupplyVoltage
        {
            get
            {
                return m_SupplyVoltage.Value;
            }
            set
            {
                m_SupplyVoltage.Value = value;
            }
        }
        public Current PeakCurrent
        {
            get
            {
                return m_PeakCurrent.Value;
            }
            set
            {
                m_PeakCurrent.Value = value;
            }
        }
        public Current HoldCurrent
        {
            get
            {
                return m_HoldCurrent.Value;
            }
            set
            {
                m_HoldCurrent.Value = value;
            }
        }
        public Time MaxPullInWidth
        {
            get
            {
                return m_MaxPullInWidth.Value;
            }
            set
            {
                m_MaxPullInWidth.Value = value;
            }
        }
        public Time ResponseMin
        {
            get
            {
                return m_ResponseMin.Value;
            }
            set
            {
                m_ResponseMin.Value = value;
            }
        }
        public double ResponseSD
        {
            get
            {
                return m_ResponseSD.Value;
            }
            set
            {
                m_ResponseSD.Value = value;
            }
        }
        public Voltage ResponseThreshold
        {
            get
            {
                return m_ResponseThreshold.Value;
            }
            set
            {
                m_ResponseThreshold.Value = value;
            }
        }
        public Fraction IntensifierRatio
        {
            get
            {
                return m_IntensifierRatio.Value;
            }
            set
            {
                m_IntensifierRatio.Value = value;
            }
        }

        public bool Load(XmlDatFile xfile, string segAddr)
        {
            // Every item loads from the same block address; their return values are ignored and
            // the method always returns true.
            string blockAddr = BlockAddr.Single(segAddr, BlockID);

            m_cableID.Load(xfile, blockAddr);
            m_MaxSysPressure.Load(xfile, blockAddr);
            m_SupplyVoltage.Load(xfile, blockAddr);
            m_PeakCurrent.Load(xfile, blockAddr);
            m_HoldCurrent.Load(xfile, blockAddr);
            m_MaxPullInWidth.Load(xfile, blockAddr);
            m_ResponseMin.Load(xfile, blockAddr);
            m_ResponseSD.Load(xfile, blockAddr);
            m_ResponseThreshold.Load(xfile, blockAddr);
            m_IntensifierRatio.Load(xfile, blockAddr);
            return true;
        }
        public bool Store(XmlDatFile xfile, string segAddr)
        {
            // Mirrors Load item for item and also always returns true.
            string blockAddr = BlockAddr.Single(segAddr, BlockID);

            m_cableID.Store(xfile, blockAddr);
            m_MaxSysPressure.Store(xfile, blockAddr);
            m_SupplyVoltage.Store(xfile, blockAddr);
            m_PeakCurrent.Store(xfile, blockAddr);
            m_HoldCurrent.Store(xfile, blockAddr);
            m_MaxPullInWidth.Store(xfile, blockAddr);
            m_ResponseMin.Store(xfile, blockAddr);
            m_ResponseSD.Store(xfile, blockAddr);
            m_ResponseThreshold.Store(xfile, blockAddr);
            m_IntensifierRatio.Store(xfile, blockAddr);
            return true;
        }
        public bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            // This block holds no results, so both result methods do nothing and return true.
            return true;
        }
        public bool StoreResults(XmlDatFile xfile, string segAddr)
        {
            return true;
        }

        #endregion
        public ManufacturerData NewCopy()
        {
            // Builds a new instance and sets each of the ten values through its property.
            ManufacturerData newData = new ManufacturerData();
            newData.CableID = this.CableID;
            newData.MaxSysPressure = this.MaxSysPressure;
            newData.SupplyVoltage = this.SupplyVoltage;
            newData.PeakCurrent= this.PeakCurrent;
            newData.HoldCurrent = this.HoldCurrent;
            newData.MaxPullInWidth = this.MaxPullInWidth;
            newData.ResponseMin = this.ResponseMin;
            newData.ResponseSD = this.ResponseSD;
            newData.ResponseThreshold = this.ResponseThreshold;
            newData.IntensifierRatio = this.IntensifierRatio;
            return newData;
        }

        public bool Import(HEUI180.TestPlanA259.v1.ManInfoFile mdV1)
        {
            // Nine values come from the v1 file; IntensifierRatio is set to 1 scalar instead of
            // being read, so imported data scales rail pressure by one.
            this.CableID = mdV1.CableID;
            this.MaxSysPressure = mdV1.MaxSysPressure;
            this.SupplyVoltage = mdV1.SupplyVoltage;
            this.PeakCurrent = mdV1.PeakCurrent;
            this.HoldCurrent = mdV1.HoldCurrent;
            this.MaxPullInWidth = mdV1.MaxPullInWidth;
            this.ResponseMin = mdV1.ResponseMin;
            this.ResponseSD = mdV1.ResponseSD;
            this.ResponseThreshold = mdV1.ResponseThreshold;
            this.IntensifierRatio = new Fraction(1, Fraction.Units.scalar);
            return true;
        }



    }
}
