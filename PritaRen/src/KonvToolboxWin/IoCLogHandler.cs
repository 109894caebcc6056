using Microsoft.Extensions.Logging;
using PritaRen;

namespace KonvToolboxWin
{
    /// <summary>
    /// The logger of T kept in the named IoC container: the first logger registered there for T is
    /// the one every handler of that name gives; without one given, an event log logger is made.
    /// </summary>
    public class IoCLogHandler<T>
    {
        private readonly IoC _ioc;

        public IoCLogHandler(string name, ILogger<T> logger)
        {
            _ioc = IocHandler.Instance.GetIoC(name);
            var registered = logger ?? LoggerFactory.CreateLogger<T>();
            _ioc.Register<ILogger<T>>(container => registered);
        }

        public ILogger<T> Logger => _ioc.Create<ILogger<T>>();
    }
}
