/*
 * Entry point and Windows service host. Main installs the service with -i or uninstalls it with
 * -u; otherwise it runs the service under the service controller or, in an interactive session,
 * serves until Ctrl+C. Starting loads the auto plug-ins, schedules each one that has a Cron
 * setting with Quartz, and then opens the self-hosted Web API at the configured address and port.
 * Stopping closes the API first and then shuts down the scheduler; ReStartService repeats only the
 * plug-in part.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Web.Http;
using System.Web.Http.SelfHost;
using FensaRex.WindowsService.Classes;
using FensaRex.WindowsService.Loader;
using IMelroRen;
using Quartz;
using Quartz.Impl;

namespace FensaRex.WindowsService
{
    public class Program : ServiceBase
    {
        /// <summary>
        /// Replaced as a whole on each StartPlugins, including restarts.
        /// </summary>
        public static List<AutoPlugin> PluginList { get; private set; }

        private static HttpSelfHostServer _server;
        private static IScheduler _scheduler;
        /// <summary>
        /// Set only in OnStart; Main uses it to tell whether Run actually started the service.
        /// </summary>
        private bool _started;

        public static void Main(string[] args)
        {
            if (args.Contains("-i"))
            {
                BasicServiceInstaller.Install(Consts.DaServiceName);
                return;
            }
            if (args.Contains("-u"))
            {
                BasicServiceInstaller.Uninstall(Consts.DaServiceName);
                return;
            }

            var service = new Program { ServiceName = Consts.DaServiceName };
            if (!Environment.UserInteractive)
                Run(service);
            // When OnStart was never called, as in an interactive session where Run is skipped,
            // Main goes on to serve in-process.
            if (service._started)
                return;

            // Run from a console (or with no service host to start it): serve until stopped.
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                // Cancelling the default termination keeps the process alive, so StopService runs
                // after WaitOne returns.
                e.Cancel = true;
                stop.Set();
            };
            StartService();
            Console.WriteLine($"{Consts.DaServiceName} lytter på {GetBaseAddress()} (Ctrl+C stopper)");
            stop.WaitOne();
            StopService();
        }

        protected override void OnStart(string[] args)
        {
            _started = true;
            StartService();
        }

        protected override void OnStop()
        {
            StopService();
        }

        public static string GetApiPort()
        {
            return ConfigurationManager.AppSettings["ServerPort"];
        }

        /// <summary>
        /// Reloads the settings and the plug-ins and schedules their runs again.
        /// </summary>
        public static void ReStartService()
        {
            StopPlugins();
            StartPlugins();
        }

        private static string GetBaseAddress()
        {
            return $"{ConfigurationManager.AppSettings["ServerAdress"]}:{GetApiPort()}";
        }

        private static void StartService()
        {
            StartPlugins();
            var config = new HttpSelfHostConfiguration(GetBaseAddress());
            config.MapHttpAttributeRoutes();
            _server = new HttpSelfHostServer(config);
            _server.OpenAsync().Wait();
        }

        private static void StopService()
        {
            _server?.CloseAsync().Wait();
            _server?.Dispose();
            StopPlugins();
        }

        private static void StartPlugins()
        {
            PluginList = ControllerLoad.LoadAutoPlugins(SettingsLoader.GetServerSettings(null));
            // A fresh factory supplies the scheduler on each start, and StopPlugins shuts it down.
            _scheduler = new StdSchedulerFactory().GetScheduler().Result;
            foreach (var plugin in PluginList)
            {
                // Only the first Cron entry counts; a plug-in without one is loaded but never
                // scheduled.
                var cron = plugin.Data.FirstOrDefault(d => d.Item1 == SettingsType.Cron)?.Item2;
                if (string.IsNullOrWhiteSpace(cron))
                    continue;
                try
                {
                    var job = JobBuilder.Create<AutoPluginJob>().Build();
                    // The AutoPlugin object itself goes into the map, and AutoPluginJob reads it
                    // back under the same key.
                    job.JobDataMap[AutoPluginJob.PluginKey] = plugin;
                    // An invalid expression throws here, and Wait wraps errors in an
                    // AggregateException, which is why the message below uses GetBaseException.
                    // Only that plug-in goes unscheduled.
                    _scheduler.ScheduleJob(job, TriggerBuilder.Create().WithCronSchedule(cron).Build()).Wait();
                }
                catch (Exception e)
                {
                    LogHandler.HandleMessage(System.Diagnostics.EventLogEntryType.Error, $"{plugin.PluginName} på {plugin.DbName}: ugyldig Cron '{cron}': {e.GetBaseException().Message}", false);
                }
            }
            _scheduler.Start().Wait();
        }

        private static void StopPlugins()
        {
            // Shutdown(false) does not wait for running jobs to finish.
            _scheduler?.Shutdown(false).Wait();
        }
    }
}
