using System;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// Optional Item containing a single value a step.
    /// </summary>
    /// <typeparam name="T">The data type for this optional item.</typeparam>
    public class OptionalItem<T> : IDataBlock
    {
        /// <summary>
        /// Appended directly to the segment address with no separator.
        /// </summary>
        private String m_valueID;
        private T m_default;
        private T m_itemValue;
        /// <summary>
        /// False for the two-argument constructor, which writes values without a fixed number of
        /// decimal places.
        /// </summary>
        private Boolean m_UseDecPlaces;
        private int m_decPlaces;

        /// <summary>
        /// Identity associated with the Optional Item.
        /// </summary>
        public String BlockID
        {
            get { return BlockName.OptionalItem; }
        }

        /// <summary>
        /// Constructor for StepOptional Item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="Default">The default value for this item.</param>
        public OptionalItem(String valueID, T Default)
        {
            m_valueID = valueID;
            m_default = Default;
            // The value starts at the default and returns to it whenever Load finds no entry.
            m_itemValue = Default;
        }

        /// <summary>
        /// Constructor for StepOptional Item.
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="Default">The default value for
        /// this item.</param>
        /// <param name="dp">The number of decimal places to store/write.</param>
        public OptionalItem(String valueID, T Default, int dp)
        {
            m_valueID = valueID;
            m_default = Default;
            m_itemValue = Default;
            m_decPlaces = dp;
            m_UseDecPlaces = true;
        }

        /// <summary>
        /// Gets/Sets the contained value of this item.
        /// </summary>
        public T Value
        {
            get { return m_itemValue; }
            set { m_itemValue = value; }
        }

        /// <summary>
        /// Indicates that the current value is the same as the default for the data.
        /// </summary>
        public T Default
        {
            get { return m_default; }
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
            // A missing entry falls back to the constructor default, not to the value held before
            // loading.
            m_itemValue = xfile.GetOptionalValue<T>(segAddr + m_valueID, m_default);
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
            // Decimal places affect writing only; loading reads whatever precision was stored.
            if (m_UseDecPlaces)
                xfile.SetValue(segAddr + m_valueID, SIGeneric.ToStringTagId<T>(m_itemValue, m_decPlaces));
            else
                xfile.SetValue(segAddr + m_valueID, SIGeneric.ToStringTagId<T>(m_itemValue));
            return true;
        }
    }
}
