using System;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// Data item containig a single data demand to a test step.
    /// </summary>
    /// <typeparam name="T">The data type for this item.</typeparam>
    public class StepDemand<T> : IDataBlock
    {
        private String m_valueID;
        private T m_demand;
        private Boolean m_Optional;
        private Boolean m_UseDecPlaces;
        private int m_decPlaces;

        /// <summary>
        /// Identity associated with this item input data.
        /// </summary>
        public String BlockID
        {
            get { return BlockName.StepDemand; }
        }

        /// <summary>
        /// Constructor for StepDemand item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        public StepDemand(String valueID)
        {
            m_valueID = valueID;
            // default(T) is null for reference types and zero for numeric types.
            m_demand = default(T);
        }

        /// <summary>
        /// Constructor for StepDemand item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="DemandValue">The initial value setting.</param>
        public StepDemand(String valueID, T DemandValue)
        {
            m_valueID = valueID;
            m_demand = DemandValue;
        }

        /// <summary>
        /// Constructor for StepDemand item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="DemandValue">The initial value setting.</param>
        /// <param name="Optional">Item is optional and will not cause a load exception if item not found.</param>
        public StepDemand(String valueID, T DemandValue, Boolean Optional)
        {
            m_valueID = valueID;
            m_demand = DemandValue;
            // Optional without decimal places, so values are written in the plain form.
            m_Optional = Optional;
        }

        /// <summary>
        /// Constructor for StepDemand item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="DemandValue">The initial value setting.</param>
        /// <param name="dp">The number of decimal places to store/write.</param>
        public StepDemand(String valueID, T DemandValue, int dp)
        {
            m_valueID = valueID;
            m_demand = DemandValue;
            // Decimal places apply when storing only.
            m_UseDecPlaces = true;
            m_decPlaces = dp;
        }

        /// <summary>
        /// Constructor for StepDemand item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="DemandValue">The initial value setting.</param>
        /// <param name="dp">The number of decimal places to store/write.</param>
        /// <param name="Optional">Item is optional and will not cause a load exception if item not found.</param>
        public StepDemand(String valueID, T DemandValue, int dp, Boolean Optional)
        {
            m_valueID = valueID;
            m_demand = DemandValue;
            m_Optional = Optional;
            m_UseDecPlaces = true;
            m_decPlaces = dp;
        }

        /// <summary>
        /// Gets/Sets the contained value of this item.
        /// </summary>
        public T Value
        {
            get { return m_demand; }
            set { m_demand = value; }
        }

        /// <summary>
        /// Indicates if the decimal places number is used in writing item.
        /// </summary>
        public Boolean UseDecimalPlaces
        {
            get { return m_UseDecPlaces; }
            set { m_UseDecPlaces = value; }
        }

        /// <summary>
        /// Indicates the current setting for decimal places in a string writing.
        /// </summary>
        public int DecimalPlaces
        {
            get { return m_decPlaces; }
            set { m_decPlaces = value; }
        }

        /// <summary>
        /// Loads the contained data from an open xml file at the given storage address.
        /// </summary>
        /// <param name="xfile">File to load from.</param>
        /// <param name="segAddr">Full segment addres to read data from.</param>
        /// <returns>True when the item was successfully loaded.</returns>
        public Boolean Load(XmlDatFile xfile, String segAddr)
        {
            // The value ID is appended to the combined address with no separator.
            String address = BlockAddr.Combine(segAddr, BlockID);

            if (m_Optional)
                m_demand = xfile.GetOptionalValue<T>(address + m_valueID, m_demand);
            else
                m_demand = xfile.GetValue<T>(address + m_valueID);

            return true;
        }

        /// <summary>
        /// Saves the contained data to an open xml file at the given storage address.
        /// </summary>
        /// <param name="xfile">File to store into.</param>
        /// <param name="segAddr">Full segment addres to store data to.</param>
        /// <returns>True when the item was successfully stored.</returns>
        public Boolean Store(XmlDatFile xfile, String segAddr)
        {
            // Uses the same address rule as Load, so a stored demand reads back from the same
            // entry.
            String address = BlockAddr.Combine(segAddr, BlockID);

            if (m_UseDecPlaces)
                xfile.SetValue(address + m_valueID, SIGeneric.ToStringTagId<T>(m_demand, m_decPlaces));
            else
                xfile.SetValue(address + m_valueID, SIGeneric.ToStringTagId<T>(m_demand));

            return true;
        }
    }
}
