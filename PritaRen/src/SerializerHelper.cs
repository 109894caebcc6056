using System.IO;
using System.Xml.Serialization;

namespace PritaRen
{
    public static class SerializerHelper
    {
        /// <summary>
        /// Reads a T written by SaveXml (XmlSerializer) from the file.
        /// </summary>
        public static T LoadXml<T>(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (T) new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes the value to the file with XmlSerializer, replacing what was there.
        /// </summary>
        public static void SaveXml<T>(T value, string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }
}
