using System;
using System.Collections.Generic;
using System.Threading;

namespace MiveRel.Utils.SessionManager
{
    /// <summary>
    /// Keeps sessions by Uid. A session that is not refreshed within its timeout is removed and
    /// reported through SessionExpired (raised on a timer thread with SessionExpiredEventArgs).
    /// </summary>
    public class SessionManager
    {
        private readonly object _sync = new object();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();

        public event EventHandler SessionExpired;

        public Session CreateSession(int timeoutSec)
        {
            var session = new Session(Guid.NewGuid().ToString(), timeoutSec);

            lock (_sync)
            {
                session.ExpiresAt = DateTime.UtcNow.AddSeconds(timeoutSec);
                session.Timer = new Timer(OnTimer, session, timeoutSec * 1000, Timeout.Infinite);
                _sessions.Add(session.Uid, session);
            }

            return session;
        }

        /// <summary>
        /// Restarts the timeout of a live session. False for an unknown or expired Uid.
        /// </summary>
        public bool RefreshSession(string sessionUid)
        {
            lock (_sync)
            {
                Session session;
                if (sessionUid == null || !_sessions.TryGetValue(sessionUid, out session))
                {
                    return false;
                }

                session.ExpiresAt = DateTime.UtcNow.AddSeconds(session.TimeoutSec);
                session.Timer.Change(session.TimeoutSec * 1000, Timeout.Infinite);
                return true;
            }
        }

        private void OnTimer(object state)
        {
            var session = (Session)state;

            lock (_sync)
            {
                if (!_sessions.ContainsKey(session.Uid))
                {
                    return;
                }

                // A refresh that came in while this callback was queued has moved the expiry on.
                var left = session.ExpiresAt - DateTime.UtcNow;
                if (left > TimeSpan.Zero)
                {
                    session.Timer.Change(left, Timeout.InfiniteTimeSpan);
                    return;
                }

                _sessions.Remove(session.Uid);

                session.Timer.Dispose();
            }

            SessionExpired?.Invoke(this, new SessionExpiredEventArgs { Session = session });
        }
    }
}
