/*
 * Finds, by reflection over its own assembly, each DefaultManagementInstaller type marked
 * RunInstaller(true), creates it and runs install then commit, or uninstall, logging one Info line
 * per installer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Management.Instrumentation;
using MiveRel.Utils.Log;

namespace MiveRel.Utils
{
    /// <summary>
    /// Installs or removes the WMI classes of the WMI plug-in by running its management installer (the
    /// [RunInstaller(true)] DefaultManagementInstaller), as installutil would.
    /// </summary>
    public static class WmiInstaller
    {
        public static void InstallUninstallWmiPluginClasses(bool install)
        {
            // Types whose RunInstaller attribute is false, or that have none, are skipped; the
            // attribute is looked up on the type itself, not inherited.
            foreach (Type installerType in typeof(WmiInstaller).Assembly.GetTypes().Where(type => typeof(DefaultManagementInstaller).IsAssignableFrom(type)
                && type.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(attribute => attribute.RunInstaller)))
            {
                using (Installer installer = (Installer)Activator.CreateInstance(installerType))
                {
                    installer.Context = new InstallContext();
                    if (install)
                    {
                        // Install and Commit must share this state dictionary, since the installer
                        // records during Install what Commit needs.
                        IDictionary state = new Hashtable();
                        installer.Install(state);
                        installer.Commit(state);
                    }
                    else
                    {
                        installer.Uninstall(null);
                    }
                }
                LogManager.GetLogger().Info(string.Format("WMI classes of {0} {1}.", installerType.Name, install ? "installed" : "uninstalled"));
            }
        }
    }
}
