/*
 * Writes objects as XML to a file or a string, or in binary form to a file. The file methods open
 * with FileMode.Create, which overwrites existing files, and they return false on any exception
 * instead of throwing. ToXMLstring has no catch, so its errors reach the caller.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using System.IO;

namespace Interop
{
    public static class Serialize
    {
        public static bool ToXMLfile(object _object, string _filename)
        {
            bool _result = true;

            try
            {
                // The serializer is built from the runtime type, so the object's actual class is
                // written, not a base class.
                XmlSerializer _serializer = new XmlSerializer(_object.GetType());
                FileStream _filestream = new FileStream(_filename, FileMode.Create);
                _serializer.Serialize(_filestream, _object);
                _filestream.Close();
            }
            catch
            {
                _result = false;
            }

            return _result;
        }

        /// <summary>
        /// The extra types let XmlSerializer write derived types that appear in properties declared
        /// with a base type.
        /// </summary>
        public static bool ToXMLfile(object _object, string _filename, Type[] _AddTypes)
        {
            bool _result = true;

            try
            {
                XmlSerializer _serializer = new XmlSerializer(_object.GetType(),_AddTypes);
                FileStream _filestream = new FileStream(_filename, FileMode.Create);
                _serializer.Serialize(_filestream, _object);
                _filestream.Close();
            }
            catch
            {
                _result = false;
            }

            return _result;
        }

        public static string ToXMLstring(object _object)
        {
            string _xmlstring = "";
            XmlSerializer _serializer = new XmlSerializer(_object.GetType());

            MemoryStream _stream = new MemoryStream();

            StreamReader _reader = new StreamReader(_stream);
            // Serializes into memory first, then rewinds to 0 so that ReadToEnd reads the whole
            // XML from the start.
            _serializer.Serialize(_stream, _object);

            _stream.Position = 0;
            _xmlstring = _reader.ReadToEnd();

            return _xmlstring;
        }

        public static bool ToBinaryFile(object _object, string _filename)
        {
            bool _result = true;

            try
            {
                // FileMode.Create truncates an existing file before the binary data is written.
                FileStream _filestream = new FileStream(_filename, FileMode.Create);
                BinaryFormatter _formatter = new BinaryFormatter();
                _formatter.Serialize(_filestream, _object);
                _filestream.Close();
            }
            catch
            {
                _result = false;
            }

            return _result;
        }
    }
}
