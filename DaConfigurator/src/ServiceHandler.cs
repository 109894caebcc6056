/*
 * Installs, checks, starts and stops the FensaRexServer Windows service. Installing runs the
 * service executable that sits beside this program, with a switch, and waits for it to finish.
 * Every other method gets a new ServiceController through GetServiceController, which returns null
 * when the service is not registered, and disposes it after use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using KonvUiToolbox;

namespace DaConfigurator
{
    public class ServiceHandler
    {
        public void InstallerService(bool install)
        {
            // "-i" installs and "-u" uninstalls the service.
            var arguments = "-i";
            if (!install)
                arguments = "-u";
            using (var process = new Process())
            {
                var dir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) ?? string.Empty;
                // The service exe is looked for in this program's own folder, not at the registry
                // ImagePath.
                var filename = Path.Combine(dir, "FensaRex.WindowsService.exe");
                process.StartInfo.FileName = filename;
                process.StartInfo.Arguments = arguments;
                process.Start();
                // This blocks until the installer exits. Its exit code is not read.
                process.WaitForExit();

            }
        }

        public bool IsServiceInstalled()
        {
            var service = GetServiceController(false);

            if (service != null)
            {
                using (service)
                {
                    try
                    {
                        // Reading Status queries the service, and a throw here is treated as not
                        // installed.
                        var status = service.Status.ToString();
                        return true;
                    }
                    catch
                    {
                        //if not exist exception will be triggered
                    }
                }
            }

            return false;
        }



        public ServiceController GetServiceController(bool showError)
        {
            // The name must match exactly, including case.
            var isServiceInstalled = ServiceController.GetServices().Any(s => s.ServiceName == "FensaRexServer");
            if (isServiceInstalled)
            {
                return new ServiceController("FensaRexServer");
            }

            // The error box appears only when the caller asks for it. StopService and StartService
            // ask for it.
            if (showError) Dialogs.ErrorBox("FensaRexServer er ikke installeret", "");
            return null;
        }


        public void StopService()
        {
            //start/stop service
            var service = GetServiceController(true);

            if (service != null)
            {
                using (service)
                {
                    service.Stop();
                    // WaitForStatus throws a timeout exception if the service has not stopped
                    // within 10 seconds.
                    service.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                }
            }
        }

        public void StartService()
        {
            //start/stop service
            var service = GetServiceController(true);

            if (service != null)
            {
                using (service)
                {
                    service.Start();
                    // As with stopping, waiting past 10 seconds throws, and DefaultSetup catches
                    // that.
                    service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
                }
            }
        }
    }
}
