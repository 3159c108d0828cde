/*
 * Reads objects back from XML files, XML strings or binary files, and turns failures inside the
 * try blocks into a null result instead of an exception. The XML paths build an XmlSerializer for
 * the requested type and read through an XmlReader. The binary path uses BinaryFormatter on a
 * read-only file stream.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Interop
{
    internal static class Deserialize
    {
        public static object FromXMLfile(Type _objecttype, string _filename)
        {
            object Object = new object();
            try 
            {
                XmlSerializer xmlSerializer = new XmlSerializer(_objecttype);
                StreamReader readStream = new StreamReader(_filename);
                // Prohibiting DTDs and clearing the resolver makes any document with a DOCTYPE
                // fail, which the catch turns into null, and keeps external resources from being
                // fetched.
                XmlReader xmlReader = XmlReader.Create(readStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                Object = xmlSerializer.Deserialize(xmlReader);
                readStream.Close();
            }
            catch { Object = null; }
            return Object;
        }
        public static object FromXMLstring(Type _objecttype, string _xmlstring)
        {
            object Object = new object();
            // The serializer is built outside the try, so a type that XmlSerializer cannot handle
            // throws to the caller instead of yielding null.
            XmlSerializer xmlSerializer = new XmlSerializer(_objecttype);
            try
            {
                MemoryStream memStream = new MemoryStream();
                // The string is written into a memory stream that is rewound to position 0, so the
                // reader starts at the first byte rather than at the end.
                StreamWriter writeStream = new StreamWriter(memStream);
                writeStream.Write(_xmlstring);
                writeStream.Flush();
                memStream.Position = 0;
                StreamReader readStream = new StreamReader(memStream);
                XmlReader xmlReader = XmlReader.Create(readStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                Object = xmlSerializer.Deserialize(xmlReader);
                readStream.Close();
            }
            catch { Object = null; }
            return Object;
        }
        public static object FromBinaryFile(string _binaryfile)
        {
            object Object = new object();
            try
            {
                FileStream readFileStream = new FileStream(_binaryfile, FileMode.Open, FileAccess.Read);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                Object = binaryFormatter.Deserialize(readFileStream);
                readFileStream.Close();
            }
            catch { Object = null; }
            return Object;
        }
    }
}
