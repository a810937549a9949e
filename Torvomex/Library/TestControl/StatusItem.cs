using System;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// Item containing the result status of a single step.
    /// Result statuses are one of { passed, failed, terminated, aborted, cancelled }.
    /// </summary>
    public class StatusItem : IDataBlock
    {
        /// <summary>
        /// Appended directly to the segment address with no separator, so segAddr must already end
        /// in one.
        /// </summary>
        private String m_valueID;

        private TestResultState m_StatusValue;
        private Boolean m_Optional;

        /// <summary>
        /// Identity associated with Status Item
        /// </summary>
        public String BlockID
        {
            get { return "StatusItem"; }
        }

        /// <summary>
        /// Constructor for a Status Item
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        public StatusItem(String valueID)
        {
            m_valueID = valueID;
            // The status stays NotTested until it is loaded or set.
            m_StatusValue = TestResultState.NotTested;
        }

        /// <summary>
        /// Constructor for a Status Item
        /// </summary>
        /// <param name="valueID">Identity of the item... ignored when written.</param>
        /// <param name="Optional">Flag this item as optional.</param>
        public StatusItem(String valueID, bool Optional)
        {
            m_valueID = valueID;
            m_StatusValue = TestResultState.NotTested;
            m_Optional = Optional;
        }

        /// <summary>
        /// Gets/Sets the contained value of this item.
        /// </summary>
        public TestResultState Value
        {
            get { return m_StatusValue; }
            set { m_StatusValue = value; }
        }

        /// <summary>
        /// Loads the contained data from an open xml file at the given storage address.
        /// </summary>
        /// <param name="xfile">File to load from.</param>
        /// <param name="segAddr">Full segment addres to read data from.</param>
        /// <returns>True when the item was successfully loaded.</returns>
        public Boolean Load(XmlDatFile xfile, String segAddr)
        {
            if (m_Optional)
            {
                // The default is given as a tag name, which ValueFor parses the same way as a
                // stored value.
                String defVal = TestResultStateEnum.GetName(TestResultState.NotTested);
                m_StatusValue = ValueFor(xfile.GetOptionalValue<String>(segAddr + m_valueID, defVal));
            }
            else
            {
                m_StatusValue = ValueFor(xfile.GetValue<String>(segAddr + m_valueID));
            }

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
            // The value is written with a leading '@'; ValueFor strips it again on load.
            xfile.SetValue(segAddr + m_valueID, "@" + m_StatusValue.ToString());
            return true;
        }

        /// <summary>
        /// Reads a TestResultState value from a string which represents the requested item.
        /// Throws an exception if not valid.
        /// </summary>
        /// <param name="stateTag"></param>
        /// <returns></returns>
        public static TestResultState ValueFor(String stateTag)
        {
            char[] delimiter = { '@' };
            // For example, "@Passed" yields "Passed", and a tag without '@' is used whole. An
            // empty or "@"-only string leaves no parts, so indexing throws
            // IndexOutOfRangeException.
            string[] valParts = stateTag.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
            string tagPart = valParts[0];

            string[] names = TestResultStateEnum.GetNames;
            for (int n = 0; n < names.Length; n++)
            {
                // The match is exact and case-sensitive.
                if (names[n] == tagPart)
                {
                    // Position n in the names list is used as the index into Enum.GetValues, so
                    // both must list the states in the same order.
                    Array values = Enum.GetValues(typeof(TestResultState));
                    return (TestResultState)values.GetValue(n);                
                }
            }

            throw new ArgumentException("TestResultState does not contain: " + stateTag);
        }
    }
}
