using System.Collections.Generic;
using System.Data;

namespace KonvBririZaToolbox.Db
{
    public delegate void OnDebugEvent(string message);

    /// <summary>
    /// status: 0 done, 1 error, 2 abort.
    /// </summary>
    public delegate void OnDoneEvent(int status);

    public delegate void OnDoneDSEvent(int status, DataSet dataSet);

    /// <summary>
    /// A query run on a background thread that fills one table of a DataSet.
    /// </summary>
    public interface IQueryThread
    {
        event OnDebugEvent QtDebug;
        event OnDoneEvent OnDone;
        event OnDoneDSEvent OnDSDone;

        string SqlConnectionString { get; set; }
        string SqlString { get; set; }
        int SqlTimeOut { get; set; }
        string Message { get; set; }
        Dictionary<string, string> Params { get; set; }

        void DoWork(string atablename, DataSet adataSet);
        void Stop();
    }
}
