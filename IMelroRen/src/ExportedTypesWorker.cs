/*
 * Loads a plugin assembly and builds an ApiInfo from its controller type. Deriving from
 * MarshalByRefObject lets the worker be called across an AppDomain boundary, with the assembly
 * loaded into the worker's own domain.
 */
using System;
using System.Reflection;


namespace IMelroRen
{
    public class ExportedTypesWorker : MarshalByRefObject
    {
        public ApiInfo GetExportedTypes(string assemblyPath)
        {
            ApiInfo ret = null;
            // Failures from LoadFrom or GetTypes are not caught here and reach the caller.
            var assembly = Assembly.LoadFrom(assemblyPath);
            foreach (var type in assembly.GetTypes())
            {
                // Matching is by interface name through GetInterface. Every matching type is
                // instantiated and the last one that constructs wins, so the result is null when
                // no type matches or every construction fails.
                if (type.GetInterface("IFBaseTech") != null)
                {
                    /* 
                     * Hvis vi har en controller, så prøv at hente navn så vi kan fremstille listen
                    */
                    try
                    {
                        var controller = Activator.CreateInstance(type) as IFBaseTech;
                        if(controller != null)
                        {
                            // Only the name, program code and version are filled in. Description
                            // and DownloadLink stay null, and SettingTypes stays the empty list
                            // from the ApiInfo constructor.
                            ret = new ApiInfo
                            {
                                ControllerName = controller.CaptionString,
                                ProgramCode = controller.ProgramCode,
                                ControllerVersion = controller.VersionString
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        KonvToolboxWin.EventLogHandler.WriteToEventLog("FensaRexService", "Program", "Error: " + PritaRen.WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Warning);                           
                    }

                }
            }
            return ret;
        }
    }
}
