/*
 * Reads an injector's manufacturing and electrical parameters from an XmlDatFile once, when the
 * object is built, and exposes them as read-only properties. The constructor stores the path and
 * calls LoadData. LoadData opens the file and fetches each value from the Injector block: it
 * builds an item reference with BlockAddr.ItemRef and asks GetValue for the matching type. Nothing
 * is written back and no property has a setter, so the values stay fixed for the life of the
 * object; picking up a changed file needs a new instance.
 */
using System;
using System.Data;
using Torvomex.Library;
using Torvomex.Library.TestControl;
using HEUI180.Analysis;
using HEUI180.Diagnostics;
using HEUI180.TestControl;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v1
{
    public class ManInfoFile
    {
        private string m_fullFileName;
        private XmlDatFile m_MF;
        /// <summary>
        /// Every item in LoadData is looked up under this block name, so changing it moves all
        /// reads to another block at once.
        /// </summary>
        private const string subBlock = "Injector";

        private string m_manuType, m_selectType;
        private int m_typeID;
        private string m_typeName;
        private int m_cableID;
        private string m_paramSource;

        private Pressure m_maxSysPressure;
        private Voltage m_supplyVoltage;
        private Current m_peakCurrent, m_holdCurrent;
        private Time m_maxPullInWidth;
        private Time m_responseMin;
        private double m_responseSD;
        private Voltage m_responseThreshold;

        /// <summary>
        /// LoadData runs before the constructor returns, so callers never see an instance whose
        /// fields have not been read yet.
        /// </summary>
        public ManInfoFile(string fileName)
        {
            m_fullFileName = fileName;
            LoadData();
        }

        #region Public Properties
        public string ManuType { get { return m_manuType; } }
        public string SelectType { get { return m_selectType; } }

        public int TypeID { get { return m_typeID; } }

        public int CableID { get { return m_cableID; } }

        public string ParamSource { get { return m_paramSource; } }

        public Pressure MaxSysPressure { get { return m_maxSysPressure; } }
        public Voltage SupplyVoltage { get { return m_supplyVoltage;} }
        public Current PeakCurrent { get { return m_peakCurrent;} }
        public Current HoldCurrent { get { return m_holdCurrent; } }

        public Time MaxPullInWidth { get { return m_maxPullInWidth; } }
        public Time ResponseMin { get { return m_responseMin; } }
        public double ResponseSD { get { return m_responseSD;} }
        public Voltage ResponseThreshold { get { return m_responseThreshold;} }


        #endregion

        private void LoadData()
        {
            // The opened file is kept in m_MF, and every read that follows in this method goes
            // through that one object.
            m_MF = new XmlDatFile(m_fullFileName);
            m_manuType = m_MF.GetValue<string>(BlockAddr.ItemRef(subBlock, "ManuType"));
            m_selectType = m_MF.GetValue<string>(BlockAddr.ItemRef(subBlock, "SelectType"));
            m_typeID = m_MF.GetValue<int>(BlockAddr.ItemRef(subBlock, "TypeID"));
            m_typeName = m_MF.GetValue<string>(BlockAddr.ItemRef(subBlock, "Type"));
            m_cableID = m_MF.GetValue<int>(BlockAddr.ItemRef(subBlock, "CableID"));
            m_paramSource = m_MF.GetValue<string>(BlockAddr.ItemRef(subBlock, "ParamSource"));

            // The unit-carrying values use the same generic GetValue call, with the type argument
            // fixing the type that comes back.
            m_maxSysPressure = m_MF.GetValue<Pressure>(BlockAddr.ItemRef(subBlock, "MaxSysPressure"));
            m_supplyVoltage = m_MF.GetValue<Voltage>(BlockAddr.ItemRef(subBlock, "SupplyVoltage"));
            m_peakCurrent = m_MF.GetValue<Current>(BlockAddr.ItemRef(subBlock, "PeakCurrent"));
            m_holdCurrent = m_MF.GetValue<Current>(BlockAddr.ItemRef(subBlock, "HoldCurrent"));

            m_maxPullInWidth = m_MF.GetValue<Time>(BlockAddr.ItemRef(subBlock, "MaxPullInWidth"));
            m_responseMin = m_MF.GetValue<Time>(BlockAddr.ItemRef(subBlock, "ResponseMin"));
            // ResponseSD is read as a plain double with no unit type, unlike the response time and
            // threshold around it.
            m_responseSD = m_MF.GetValue<double>(BlockAddr.ItemRef(subBlock, "ResponseSD"));
            m_responseThreshold = m_MF.GetValue<Voltage>(BlockAddr.ItemRef(subBlock, "ResponseThreshold"));
        }

    }
}
