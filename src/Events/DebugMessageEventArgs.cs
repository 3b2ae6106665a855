/*
 * Holds a format string and its argument array for a debug message. Both are stored as given and
 * nothing is formatted here.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class DebugMessageEventArgs : EventArgs
    {
        private readonly string m_sFormat;
        private readonly object[] m_obj;

        public string Format
        {
            get { return m_sFormat; }
        }

        public object[] Obj
        {
            get { return m_obj; }
        }

        public DebugMessageEventArgs(string _sFormat, object[] _obj)
        {
            m_sFormat = _sFormat;
            m_obj = _obj;
        }
    }
}
