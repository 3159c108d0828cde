/*
 * Reads objects back from an XML file, an XML string or a binary file. Each method catches every
 * exception and returns null instead, so a null result is the only sign of failure. Callers cast
 * the returned object to the type they expect.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Interop
{
    internal static class Deserialize
    {
        public static object FromXMLfile(Type _objecttype, string _filename)
        {
            object _obj = new object();

            // The XML methods take the target type because XmlSerializer must know the root type
            // before reading.
            XmlSerializer _serializer = new XmlSerializer(_objecttype);

            try
            {
                StreamReader _reader = new StreamReader(_filename);
                _obj = _serializer.Deserialize(_reader);
                _reader.Close();
            }
            catch
            {
                _obj = null;
            }
            return _obj;
        }

        public static object FromXMLstring(Type _objecttype, string _xmlstring)
        {
            object _obj = new object();

            XmlSerializer _serializer = new XmlSerializer(_objecttype);
            try
            {
                // Writes the string into a memory stream and rewinds it to position 0; without the
                // rewind, the reader would start at the end and find no data.
                MemoryStream _stream = new MemoryStream();
                StreamWriter _writer = new StreamWriter(_stream);
                _writer.Write(_xmlstring);
                _writer.Flush();
                _stream.Position = 0;

                StreamReader _reader = new StreamReader(_stream);
                _obj = _serializer.Deserialize(_reader);
                _reader.Close();
            }
            catch
            {
                _obj = null;
            }
            return _obj;
        }

        public static object FromBinaryFile(string _binaryfile)
        {
            object _obj = new object();

            try
            {
                // The binary file is opened read-only and must already exist, or the catch returns
                // null.
                FileStream _filestream = new FileStream(_binaryfile, FileMode.Open, FileAccess.Read);
                BinaryFormatter _formatter = new BinaryFormatter();
                _obj = _formatter.Deserialize(_filestream);
                _filestream.Close();
            }
            catch
            {
                _obj = null;
            }
            return _obj;

        }
    }
}
