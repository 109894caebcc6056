/*
 * A small container that maps a requested type to a creator delegate and also holds a bag of named
 * configuration values. Creators receive the container, so they can create their own dependencies
 * from it. A type must be registered before Create is called for it.
 */
using System;
using System.Collections.Generic;

namespace PritaRen
{
    public class IoC
    {
        public delegate object Creator(IoC container);
        
        private readonly Dictionary<string, object> _configuration = new Dictionary<string, object>();
        private readonly Dictionary<Type, Creator> _typeToCreator = new Dictionary<Type, Creator>();

        public Dictionary<string, object> Configuration => _configuration;

        public string Name { get; set; }

        /// <summary>
        /// With validateType the creator is run once and its result is checked. GetInterface looks
        /// only among interfaces and by the short name of T, so the check passes only when T is an
        /// interface the instance implements. A second registration for the same T is ignored, so
        /// the first creator stays in place.
        /// </summary>
        public void Register<T>(Creator creator, bool validateType=false)
        {
            if (validateType)
            {
                var instance = creator.Invoke(this);
                if (instance.GetType().GetInterface(typeof(T).Name) == null)
                {
                    (instance as IDisposable)?.Dispose();
                    throw new Exception("Constructor is not of type " + typeof(T).Name);
                }
            }

            if (!_typeToCreator.ContainsKey(typeof(T)))
            {
                _typeToCreator.Add(typeof(T), creator);
            }
        }

        public void UnRegister<T>()
        {
            if (_typeToCreator.ContainsKey(typeof(T)))
            {
                _typeToCreator.Remove(typeof(T));
            }
        }

        /// <summary>
        /// The creator runs on every call, so each call gets a new object unless the creator itself
        /// returns a shared one.
        /// </summary>
        public T Create<T>()
        {
            if (!_typeToCreator.ContainsKey(typeof(T)))
            {
                throw new Exception("IoC does not contain type '" + typeof(T).Name + "'");
            }

            return (T) _typeToCreator[typeof(T)].Invoke(this);
        }

        public T GetConfiguration<T>(string name)
        {
            // Throws KeyNotFoundException for an unknown name and InvalidCastException when the
            // stored value is not a T.
            return (T) _configuration[name];
        }

    }
}
