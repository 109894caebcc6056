/*
 * Installs or removes a Windows service for the running executable under the given name. Each call
 * builds a fresh TransactedInstaller that registers the service for manual start under the
 * LocalSystem account and disposes it when done.
 */
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;

namespace FensaRex.WindowsService.Classes
{
    public static class BasicServiceInstaller
    {
        public static void Install(string serviceName)
        {
            using var installer = CreateInstaller(serviceName);
            // An empty Hashtable is the saved state that the installers record into during
            // install.
            installer.Install(new Hashtable());
        }

        public static void Uninstall(string serviceName)
        {
            using var installer = CreateInstaller(serviceName);
            installer.Uninstall(null);
        }

        private static Installer CreateInstaller(string serviceName)
        {
            var transactedInstaller = new TransactedInstaller();

            transactedInstaller.Installers.Add(new ServiceInstaller
            {
                ServiceName = serviceName,
                DisplayName = serviceName,
                StartType = ServiceStartMode.Manual
            });

            transactedInstaller.Installers.Add(new ServiceProcessInstaller
            {
                Account = ServiceAccount.LocalSystem
            });

            // The install log file is named after the service, e.g. "MySvc.install.log".
            var context = new InstallContext($"{serviceName}.install.log", null);

            // The assemblypath parameter names the executable the service will run, which is the
            // entry assembly's location, or null when there is none.
            context.Parameters["assemblypath"] = Assembly.GetEntryAssembly()?.Location;

            transactedInstaller.Context = context;
            return transactedInstaller;
        }
    }
}
