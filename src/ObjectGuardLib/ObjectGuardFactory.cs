using System;

namespace ObjectGuardLib
{
    /// <summary>
    /// Makes a guard that calls the given function once, when it is disposed.
    /// </summary>
    public static class ObjectGuardFactory<T>
    {
        public static IDisposable Make(Func<T> onDispose)
        {
            return new ObjectGuard(onDispose);
        }

        private class ObjectGuard : IDisposable
        {
            private Func<T> _onDispose;

            public ObjectGuard(Func<T> onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose()
            {
                Func<T> onDispose = _onDispose;
                _onDispose = null;
                onDispose?.Invoke();
            }
        }
    }
}
