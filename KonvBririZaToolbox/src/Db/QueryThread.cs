/*
 * Runs one SQL query on a background thread and fills a named table of a DataSet the caller
 * supplies, reporting the outcome through events. SqlConnectionString, SqlString and SqlTimeOut
 * must be set before DoWork, since the worker reads them when it runs. OnDone carries a status: 0
 * after a successful fill, 1 after an exception with Message set, and 2 from Stop. After a query,
 * OnDone and OnDSDone are raised on the worker thread, so their handlers do not run on the
 * caller's thread.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading;
using System;

namespace KonvBririZaToolbox.Db
{
    public class QueryThread : IQueryThread
    {
        private Thread _Thread = null;
        private DataSet _dataSet;
        private string _tablename;

        public event OnDebugEvent QtDebug;
        public event OnDoneEvent OnDone;
        public event OnDoneDSEvent OnDSDone;

        public string SqlConnectionString { get; set; }
        public string SqlString { get; set; }
        /// <summary>
        /// Passed to CommandTimeout in seconds; 0 lets the command wait without limit.
        /// </summary>
        public int SqlTimeOut { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> Params { get; set; }

        public void DoWork(string atablename, DataSet adataSet)
        {
            try
            {
                _Thread = new Thread(ThreadMethod);

                _dataSet = adataSet;
                _tablename = atablename;

                // The DataSet and table name are stored before Start, so the worker sees them; a
                // second DoWork replaces both, along with the thread that Stop would abort.
                _Thread.Start();
            }
            catch (Exception e)
            {
                if (QtDebug != null)
                    QtDebug("DoWork Exception: " + e.Message);
            }
        }

        public void Stop()
        {
            // Without a prior DoWork there is nothing to stop. Thread.Abort works on .NET Framework
            // and Mono, for which this builds; it throws PlatformNotSupportedException on .NET Core.
            if (_Thread == null)
                return;
            _Thread.Abort();

            OnDone?.Invoke(2); // ikke rigtig klogt men status 2 er abort . . .
        }

        public void ThreadMethod(object state)
        {
            try
            {
                SqlConnection connection = new SqlConnection();
                connection.ConnectionString = this.SqlConnectionString;
                connection.Open();

                try
                {
                    SqlDataAdapter adapter = new SqlDataAdapter();

                    SqlCommand command = new SqlCommand();
                    command.Connection = connection;
                    command.CommandText = this.SqlString;
                    command.CommandTimeout = this.SqlTimeOut;

                    adapter.SelectCommand = command;
                    // Fill adds rows to the table named _tablename and creates that table if the
                    // DataSet lacks it.
                    adapter.Fill(_dataSet, _tablename);
                }
                finally
                {
                    connection.Close();
                }

                // OnDone(0) is raised before OnDSDone, which also hands over the filled DataSet.
                OnDone?.Invoke(0);

                if (OnDSDone != null)
                    OnDSDone(0, _dataSet);
            }
            catch (ThreadAbortException)
            {
                // Stop aborted the query and reports it as 2; it is no error.
            }
            catch (Exception e)
            { 
                this.Message = e.Message;

                if( QtDebug != null )
                    QtDebug("ThreadMethod Exception: " + e.Message);

                OnDone?.Invoke(1);
            }
        }
    }
}
