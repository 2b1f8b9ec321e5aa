using System;
using System.Threading;

namespace MiveRel.Utils.SessionManager
{
    /// <summary>
    /// A session handed out by SessionManager; it lives for its timeout after creation or the last
    /// refresh.
    /// </summary>
    public class Session
    {
        internal Session(string uid, int timeoutSec)
        {
            Uid = uid;
            TimeoutSec = timeoutSec;
        }

        public string Uid { get; private set; }

        internal int TimeoutSec { get; private set; }

        internal DateTime ExpiresAt { get; set; }

        internal Timer Timer { get; set; }
    }
}
