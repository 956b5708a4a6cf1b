/*
 * Reads and writes a user name and shared key as an XML document through XmlSerializer, turning
 * any exception into a null or false result instead of letting it escape.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace LimelightControls
{
    public class Credentials
    {
        /// <summary>
        /// Kept as public fields because XmlSerializer only reads and writes public members.
        /// </summary>
        public string UserName;
        public string SharedKey;

        /// <summary>
        /// Returns null when the path is missing, unreadable or not a matching XML document, since
        /// every exception is swallowed, so callers must check for null.
        /// </summary>
        public static Credentials Load(string path)
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(Credentials));

                using (XmlReader reader = XmlReader.Create(path))
                {
                    return ((Credentials)s.Deserialize(reader));
                }
            }
            catch (Exception)
            {
            }
            return (null);
        }


        /// <summary>
        /// Returns false rather than throwing when the path can't be written or serialization
        /// fails.
        /// </summary>
        public static bool Save(Credentials c, string path)
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(Credentials));

                using (XmlWriter writer = XmlWriter.Create(path))
                {
                    s.Serialize(writer, c);
                }

                return (true);
            }
            catch(Exception)
            {

            }

            return (false);
        }
    }
}
