using System;

namespace Torvomex.Library
{
    /// <summary>
    /// Protocol faults of the ACB3 board link, raised by ACB3_A259.RaiseProtocalErrorEvent.
    /// </summary>
    public class ACB3
    {
        /// <summary>
        /// The fault each name gives: a reply whose CRC does not match, a reply to another command,
        /// a value that does not read as a number or as a whole number, or an error text from the
        /// board itself.
        /// </summary>
        public enum ProtocalError
        {
            ErrorCheckSum,
            ErrorCommandMissMatch,
            ErrorConvertToDouble,
            ErrorConvertToUint,
            ErrorDriverReturned
        }

        /// <summary>
        /// The command sent, the fault, and the text of the reply that showed it.
        /// </summary>
        public class ProtocalErrorEventArgs : EventArgs
        {
            uint m_Cmnd;
            ProtocalError m_ErrorType;
            string m_Message;

            public ProtocalErrorEventArgs(uint Cmnd, ProtocalError ErrorType, string Message)
            {
                m_Cmnd = Cmnd;
                m_ErrorType = ErrorType;
                m_Message = Message;
            }

            public uint Cmnd { get { return m_Cmnd; } }
            public ProtocalError ErrorType { get { return m_ErrorType; } }
            public string Message { get { return m_Message; } }
        }
    }
}
