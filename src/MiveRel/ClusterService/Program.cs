/*
 * Entry point that reads command-line switches and then does one of three things: it installs or
 * removes the WMI plug-in classes and exits, runs the cluster service under the Windows service
 * control manager, or hosts it in a console until a line is entered. Only
 * SwClusterServiceException is caught and reported to both console and log; any other exception
 * propagates out of Main. Unrecognized arguments are ignored.
 */
using System;
using System.ServiceProcess;
using MiveRel.DTO;
using MiveRel.ClusterService.Common;
using MiveRel.Utils;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService
{
    class Program
    {
        static void Main(string[] args)
        {
            bool consoleMode = false;
            bool installWmi = false;
            bool uninstallWmi = false;

            if (args.Length > 0)
            {
                foreach (string arg in args)
                {
                    // Matched case-sensitively, unlike the two WMI switches, so "--Console" is
                    // ignored and the process starts in service mode.
                    if (arg.Equals("--console"))
                        consoleMode = true;
                    if (arg.ToLower().Equals("--wmiinstall"))
                        installWmi = true;
                    if (arg.ToLower().Equals("--wmiuninstall"))
                        uninstallWmi = true;
                }
            }

            try
            {
                if (installWmi || uninstallWmi)
                {
                    // When both WMI switches are given, installWmi is true, so the call installs.
                    WmiInstaller.InstallUninstallWmiPluginClasses(installWmi);
                    return;
                }

                if (!consoleMode)
                {
                    LogManager.GetLogger().Info("Starting Cluster Service in system service mode...");
                    // Blocks until the service is stopped.
                    ServiceBase.Run(new WindowsServiceEntity());
                    LogManager.GetLogger().Info("Cluster Service in system service mode stopped.");
                }
                else
                {
                    LogManager.GetLogger().Info("Starting Cluster Service in console mode...");
                    using (SwClusterService service = SwClusterService.Instance)
                    {
                        service.Initialize();
                        Console.WriteLine("Service loaded");
                        // Blocks until a line or end of input arrives; leaving the using block
                        // then disposes the singleton.
                        Console.ReadLine();
                    }
                    LogManager.GetLogger().Info("Cluster Service in console mode stopped.");
                }
            }
            catch (SwClusterServiceException e)
            {
                Console.WriteLine("Error of MiveRel Cluster Service. Message: {0}", e.Message);
                LogManager.GetLogger().Error(e);
            }
        }
    }
}
