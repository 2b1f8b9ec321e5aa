using System;
using System.Collections.Generic;

namespace ObjectGuardLib
{
    /// <summary>
    /// Runs the guards added to it when the scope ends, the last added first.
    /// </summary>
    public class ScopeGuard : IDisposable
    {
        private readonly Stack<IDisposable> _guards = new Stack<IDisposable>();

        public void Add(IDisposable guard)
        {
            _guards.Push(guard);
        }

        public void Dispose()
        {
            while (_guards.Count > 0)
            {
                _guards.Pop().Dispose();
            }
        }
    }
}
