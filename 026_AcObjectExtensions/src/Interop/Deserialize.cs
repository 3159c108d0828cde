using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Interop
{
    // --------------------------------------------------------------------------------------------------------------
    internal static class Deserialize
    {
        /// <summary>
        /// Deserialize object from XML file
        /// </summary>
        /// <param name="_objecttype">Objecttype to deserialize</param>
        /// <param name="_filename">Name of XML-File</param>
        /// <returns>Object. NULL if deserialization fails</returns>
        public static object FromXMLfile(Type _objecttype, string _filename)
        {
            object returnobject = new object();
            // The serializer is built outside the try, so a type it cannot handle throws to the
            // caller.
            XmlSerializer serializer = new XmlSerializer(_objecttype);
            try
            {
                // Create a new file stream to read the serialized object from the file
                StreamReader streamReader = new StreamReader(_filename);
                // Calls the Deserialize method which restores the object's state with the data from the XML document.
                returnobject = serializer.Deserialize(streamReader);
                streamReader.Close();
            }
            catch
            {
                // Any failure, such as a missing file, malformed XML or a wrong type, returns null
                // instead of throwing.
                returnobject = null;
            }
            return returnobject;
        }

        /// <summary>
        ///  Deserialize Object from XML-String
        /// </summary>
        /// <param name="_objecttype">Objecttopye to deserialize</param>
        /// <param name="_xmlstring">String to deserialize</param>
        /// <returns>Object. NULL if deserialization fails</returns>
        public static object FromXMLstring(Type _objecttype, string _xmlstring)
        {
            object returnobject = new object();
            XmlSerializer serializer = new XmlSerializer(_objecttype);
            try
            {
                MemoryStream memstream = new MemoryStream();
                StreamWriter memwriter = new StreamWriter(memstream);
                // The string is written into memory with StreamWriter's default UTF-8 encoding.
                memwriter.Write(_xmlstring);
                memwriter.Flush();
                // The stream is rewound so the reader starts at the first byte instead of the end.
                memstream.Position = 0;
                StreamReader streamReader = new StreamReader(memstream);
                returnobject = serializer.Deserialize(streamReader);
                streamReader.Close();
            }
            catch
            {
                // Any failure returns null.
                returnobject = null;
            }
            return returnobject;
        }

        /// <summary>
        /// Deserialize object from file created by BinaryFormatter
        /// </summary>
        /// <param name="_binaryfile">File name</param>
        /// <returns>Object. NULL if deserialization fails</returns>
        public static object FromBinaryFile(string _binaryfile)
        {
            object returnobject = new object(); ;
            try
            {
                // Create a new file stream to read the serialized object from the file
                FileStream saveFile = new FileStream(_binaryfile, FileMode.Open, FileAccess.Read);
                // Create a BinaryFormatter object to perform the deserialization
                BinaryFormatter formatter = new BinaryFormatter();

                // Calls the Deserialize method which restores the object's state with the data from the file.
                returnobject = formatter.Deserialize(saveFile);
                saveFile.Close();
            }
            catch
            {
                // Any failure, including a missing file, returns null.
                returnobject = null;
            }
            return returnobject;
        }
    }
}
