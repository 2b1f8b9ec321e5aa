/*
 * Lets installer tooling register this assembly's WMI classes through the default management
 * installer.
 */
using System.ComponentModel;
using System.Management.Instrumentation;

namespace MiveRel.ClusterService.Plugins.WMI
{
    [RunInstaller(true)]
    public class MyInstall : DefaultManagementInstaller
    {
    }
}
