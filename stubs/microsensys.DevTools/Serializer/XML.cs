// Stand-in for the reader maker's DevTools library: objects to and from XML files.
using System;
using System.IO;
using System.Xml.Serialization;

namespace microsensys.DevTools.Serializer
{
    public static class XML
    {
        /// <summary>
        /// False when the file can't be read as a T; obj is then default.
        /// </summary>
        public static bool LoadFromXML<T>(string file, out T obj)
        {
            try
            {
                using (FileStream stream = File.OpenRead(file))
                    obj = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                return obj != null;
            }
            catch (Exception ex)
            {
                Tracer.WriteLine(ex.Message);
                obj = default;
                return false;
            }
        }

        public static bool SaveToXML<T>(string file, T obj)
        {
            try
            {
                using (FileStream stream = File.Create(file))
                    new XmlSerializer(typeof(T)).Serialize(stream, obj);
                return true;
            }
            catch (Exception ex)
            {
                Tracer.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
