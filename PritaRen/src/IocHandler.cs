using System.Collections.Generic;

namespace PritaRen
{
    /// <summary>
    /// Holds one named IoC container per name for the whole process.
    /// </summary>
    public class IocHandler
    {
        private readonly Dictionary<string, IoC> _containers = new Dictionary<string, IoC>();

        private IocHandler()
        {
        }

        public static IocHandler Instance { get; } = new IocHandler();

        /// <summary>
        /// The container with the given name, made on first request.
        /// </summary>
        public IoC GetIoC(string name)
        {
            lock (_containers)
            {
                if (!_containers.TryGetValue(name, out var ioc))
                {
                    ioc = new IoC { Name = name };
                    _containers.Add(name, ioc);
                }

                return ioc;
            }
        }
    }
}
