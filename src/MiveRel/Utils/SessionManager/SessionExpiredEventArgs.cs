/*
 * Carries the session SessionManager removed after its timeout ran out.
 */
using System;

namespace MiveRel.Utils.SessionManager
{
    public class SessionExpiredEventArgs : EventArgs
    {
        public Session Session { get; set; }
    }
}
