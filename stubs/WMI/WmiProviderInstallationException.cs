// Stand-in for System.Management.Instrumentation.WmiProviderInstallationException (not served on
// Mono): thrown by InstrumentationManager.Publish when the WMI class of the instance is not installed.
using System;

namespace System.Management.Instrumentation
{
    public class WmiProviderInstallationException : Exception
    {
        public WmiProviderInstallationException()
        {
        }

        public WmiProviderInstallationException(string message)
            : base(message)
        {
        }
    }
}
