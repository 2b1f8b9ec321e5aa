// Stand-in for System.Management.Instrumentation.DefaultManagementInstaller (not served on Mono): an
// installer that registers the WMI classes of the assembly that defines it on Install and removes them
// on Uninstall, through InstrumentationManager.
using System.Collections;
using System.Configuration.Install;

namespace System.Management.Instrumentation
{
    public class DefaultManagementInstaller : Installer
    {
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            InstrumentationManager.RegisterAssembly(this.GetType().Assembly);
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            InstrumentationManager.UnregisterAssembly(this.GetType().Assembly);
        }
    }
}
