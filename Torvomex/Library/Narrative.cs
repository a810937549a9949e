using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace Torvomex.Library
{
    /// <summary>
    /// Static operator-message display: one message shown at a time, with older messages stacked
    /// beneath it and restored as each is cleared.
    /// </summary>
    public class Narrative
    {
        public delegate void ClearFn();    // Delegate type used to inform consumer that new msg is about to be given

        private delegate void MessageDelegate(string msg);
        private delegate void AddMessageDelegate(string msg);

        private delegate void MessageFnDelegate(string msg, ClearFn Fn);
        private delegate void AddMessageFnDelegate(string msg, ClearFn Fn);

        static Label m_MsgBox;      // The display box for operator messages, etc.
        static Button m_ClearBtn;   // The button to clear the msgbox

        /// <summary>
        /// Callback for the currently shown message; it runs when that message is cleared, not when
        /// it is overwritten by Message.
        /// </summary>
        static ClearFn m_DoCallback = null;
        static Stack<MsgBlk> m_MsgSet; // Set of message payloads

        // A message payload is a message text and a function to be called when the next message arrives
        struct MsgBlk
        {
            public string MsgText;
            public ClearFn OnClear;
        };

         #region Public Methods

        // ********************************
        // PUBLIC METHODS
        // ********************************
        public static void NotifyUI(Label box)  // Route display a message using a Label
        {
            m_MsgSet = new Stack<MsgBlk>();
            m_MsgBox = box;
            m_ClearBtn = null;
            m_MsgBox.Text = "";
            m_DoCallback = null;
            m_MsgBox.TextChanged += new EventHandler(m_MsgBox_TextChanged);
         }

        public static void NotifyUI(Label box, Button clrbtn)  // Route display a message using a Label associated with a clear button
        {
            m_MsgSet = new Stack<MsgBlk>();
            m_MsgBox = box;
            m_ClearBtn = clrbtn;
            m_MsgBox.Text = "";
            m_DoCallback = null;
            // Assumes a non-null button; the button starts disabled because the box was just
            // emptied.
            m_ClearBtn.Enabled = false;

            // Add message handlers for any change in box content or if button pressed
            if (m_MsgBox!=null)
                m_MsgBox.TextChanged += new EventHandler(m_MsgBox_TextChanged);
            if (m_ClearBtn != null)
                m_ClearBtn.Click += new EventHandler(m_ClearBtn_Click);
        }

        // Display a message which overwrites any content in the Label box
        public static void Message(string msg)
        {
            if (msg.Length > 0)
            {
                if (m_MsgBox != null)
                {
                    if (m_MsgBox.InvokeRequired)
                    {
                        // Marshals the call onto the label's UI thread; the message is shown
                        // later, not before this returns.
                        m_MsgBox.BeginInvoke(new MessageDelegate(Message), msg);
                    }
                    else
                    {
                        m_MsgBox.Text = msg;
                        // Overwriting drops the previous message's callback without calling it.
                        m_DoCallback = null;
                    }
                }
            }
            else
                Clear();
        }

        // Display a message which overwrites any content in the Label box
        // and also a callback to be called when the message is removed
        public static void Message(string msg, ClearFn Fn)   // Display a message and call a supplied function when cleared
        {
            if (msg.Length > 0)
            {
                if (m_MsgBox != null)
                {
                    if (m_MsgBox.InvokeRequired)
                        m_MsgBox.BeginInvoke(new MessageFnDelegate(Message), msg, Fn);
                    else
                    {
                        m_MsgBox.Text = msg;
                        m_DoCallback = Fn;
                    }
                }
            }
            else
                Clear();
        }

        // Display a message over the current message in the Label box
        // Once the new message is cleared, the old one is restored
        // The function called depends upon which message is displayed
        // if the message being removed is the the recent one then it use the function
        // associated with that message
        // otherwise with those associated with older message will be called as an when the messages
        // are removed
        public static void AddMessage(string msg)
        {
            if (msg.Length > 0)
            {
                if (m_MsgBox != null)
                {
                    if (m_MsgBox.InvokeRequired)
                        m_MsgBox.BeginInvoke(new AddMessageDelegate(AddMessage), msg);
                    else
                    {
                        // An empty box is not pushed, so blanks never reappear when the stack
                        // unwinds.
                        if (m_MsgBox.Text.Length > 0)
                        {
                            MsgBlk old;
                            old.MsgText = m_MsgBox.Text;
                            old.OnClear = m_DoCallback;
                            m_MsgSet.Push(old);
                        }
                        m_MsgBox.Text = msg;
                        m_DoCallback = null;
                    }
                }
            }
            else
                Clear();
        }


        // Display a message over the current message in the Label box
        // Once the new message is cleared, the old one is restored
        // The function called depends upon which message is displayed
        // if the message being removed is the the recent one then it use the function
        // associated with that message
        // otherwise with those associated with older message will be called as an when the messages
        // are removed
        public static void AddMessage(string msg, ClearFn Fn)  // Overlay a message with one resulting in calling a function when removed
        {
            if (msg.Length > 0)
            {
                if (m_MsgBox != null)
                {
                    if (m_MsgBox.InvokeRequired)
                        m_MsgBox.BeginInvoke(new AddMessageFnDelegate(AddMessage), msg, Fn);
                    else
                    {
                        if (m_MsgBox.Text.Length > 0)
                        {
                            MsgBlk old;
                            old.MsgText = m_MsgBox.Text;
                            old.OnClear = m_DoCallback;
                            m_MsgSet.Push(old);
                        }
                        m_MsgBox.Text = msg;
                        m_DoCallback = Fn;
                    }
                }
            }
            else
                Clear();
        }

        // Clear down whatever message is displayed wiothout telling anyone unles they
        // are on the Text change message handler
        public static void Clear()   // Clear the current message
        {
            if (m_MsgBox != null)
            {
                // Emptying the text triggers the handler, which runs the callback and pops the
                // next stacked message, so one Clear reveals the previous message rather than
                // blanking the box.
                if (m_MsgBox.InvokeRequired)
                    m_MsgBox.BeginInvoke(new MethodInvoker(Clear));
                else
                    m_MsgBox.Text = "";
            }
        }
        public static void ClearAll() // Clear  all the messages
        {
            if (m_MsgBox != null)
            {
                // Callback is dropped before emptying the text so the handler neither calls it nor
                // finds anything to restore.
                m_DoCallback = null;
                m_MsgSet.Clear();
                m_MsgBox.Text = "";
            }
        }
        #endregion

        #region Handlers
        // ********************************
        // HANDLERS
        // ********************************

        static void m_ClearBtn_Click(object sender, EventArgs e)   // Display button event handler
        {
            m_MsgBox.Text = "";
        }
        static void m_MsgBox_TextChanged(object sender, EventArgs e)        // Display box event handler
        {
            if (m_MsgBox.Text.Length == 0)  // If local msg has been cleared
            {
                if (m_DoCallback != null)   // If there is a function to call when cleared
                {
                    // Callback is called before being nulled; a callback that sets a new message
                    // with its own callback will have that callback wiped by the following line.
                    m_DoCallback();  // Call it
                    m_DoCallback = null;    // and nullify
                }

                // If there are any other messages restore then one by one
                if (m_MsgSet.Count > 0)     // If local message stack is not empty
                {
                    MsgBlk old = m_MsgSet.Pop();    // Fetch message
                    // Setting the restored text fires this handler again, but with non-empty text
                    // it only updates the button.
                    m_MsgBox.Text = old.MsgText;    // Display it
                    m_DoCallback=old.OnClear;       // and any call back which accompanied it
                }
            }

            if (m_ClearBtn != null)     // If there is a clear button
                m_ClearBtn.Enabled = (m_MsgBox.Text.Length > 0); // then enable it if message
        }
        #endregion
    }
}
