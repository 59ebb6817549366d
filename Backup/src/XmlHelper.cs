using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Backup
{
    /// <summary>
    /// Open reports a file it cannot read; Save swallows all exceptions and gives false.
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// Read from Xml file and Deserialize data
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="fileName">File path to deserialize</param>
        /// <returns>Returns the data read from XML</returns>
        public static T Open<T>(string fileName)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (StreamReader reader = new StreamReader(fileName))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                throw new InvalidDataException("The file " + fileName + " cannot be read: " + e.Message, e);
            }
        }

        /// <summary>
        /// Serialize data and write data to XML
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="fileName">File path to Serialize</param>
        /// <param name="data">Data with type of T</param>
        /// <returns>True: Data written succesfuly into the file , False: Exception catch in IO</returns>
        public static bool Save<T>(string fileName, T data)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                    {
                        serializer.Serialize(xmlWriter, data);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Any I/O or serialization error gives false; the file may already be truncated by
                // then.
                return false;
            }
        }
    }
}
