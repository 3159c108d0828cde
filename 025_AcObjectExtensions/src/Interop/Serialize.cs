/*
 * Writes objects as XML files, XML strings or binary files. The file methods report success as a
 * bool and swallow every exception, while ToXMLstring lets errors reach the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Interop
{
    public static class Serialize
    {
        public static bool ToXMLfile(object _object, string _filename)
        {
            bool retval = true;
            try 
            {
                XmlSerializer x = new XmlSerializer(_object.GetType());
                // FileMode.Create overwrites any existing file of that name.
                FileStream writeStream = new FileStream(_filename, FileMode.Create);
                x.Serialize(writeStream, _object);
                writeStream.Close();
            }
            catch { retval = false; }
            return retval;
        }
        public static bool ToXMLfile(object _object, string _filename, Type[] _AddTypes)
        {
            bool retval = true;
            try
            {
                // _AddTypes lists the further types the serializer must know besides the object's
                // own type, such as derived classes held in base-typed members.
                XmlSerializer x = new XmlSerializer(_object.GetType(), _AddTypes);
                FileStream writeStream = new FileStream(_filename, FileMode.Create);
                x.Serialize(writeStream, _object);
                writeStream.Close();
            }
            catch { retval = false; }
            return retval;
        }
        public static string ToXMLstring(object _object)
        {
            string retval = "";
            XmlSerializer x = new XmlSerializer(_object.GetType());
            MemoryStream writeStream = new MemoryStream();
            StreamReader readStream = new StreamReader(writeStream);
            x.Serialize(writeStream, _object);
            // Rewinding is required, because otherwise ReadToEnd would start at the end of the
            // stream and return an empty string.
            writeStream.Position = 0;
            retval = readStream.ReadToEnd();
            return retval;
        }
        public static bool ToBinaryFile(object _object, string _filename)
        {
            bool retval = true;
            try
            {
                FileStream writeFileStream = new FileStream(_filename, FileMode.Create);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(writeFileStream, _object);
                writeFileStream.Close();
            }
            catch { retval = false; }
            return retval;
        }
    }
}
