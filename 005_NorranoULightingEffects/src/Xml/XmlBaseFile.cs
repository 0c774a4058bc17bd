using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Norrano.ULightingEffects.Xml
{
    /// <summary>
    /// A file on disk that holds XML.
    /// </summary>
    public class XmlBaseFile
    {
        public string FilePath { get; set; }

        public bool Exists => !string.IsNullOrWhiteSpace(FilePath) && File.Exists(FilePath);
    }

    /// <summary>
    /// An XML-serialized settings object in one file.
    /// </summary>
    public class GenericConfigurationFile<T> : XmlBaseFile
    {
        public GenericConfigurationFile(string filePath)
        {
            FilePath = filePath;
        }

        public bool Read(ref T value)
        {
            if (!Exists)
                return false;
            try
            {
                using (FileStream stream = File.OpenRead(FilePath))
                    value = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Write(T value)
        {
            try
            {
                using (FileStream stream = File.Create(FilePath))
                    new XmlSerializer(typeof(T)).Serialize(stream, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Norrano.Xml
{
    public static class XmlGenerater
    {
        /// <summary>
        /// Builds a T from an element whose children (or attributes) are named after T's properties.
        /// Numbers may be written in decimal or as 0x hex.
        /// </summary>
        public static T FromXElement<T>(XElement element) where T : new()
        {
            T value = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                string text = (string)element.Element(property.Name) ?? (string)element.Attribute(property.Name);
                if (text == null || !property.CanWrite)
                    continue;
                text = text.Trim();
                if (property.PropertyType == typeof(int))
                    property.SetValue(value, text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(text.Substring(2), 16) : int.Parse(text));
                else
                    property.SetValue(value, Convert.ChangeType(text, property.PropertyType));
            }
            return value;
        }
    }
}
