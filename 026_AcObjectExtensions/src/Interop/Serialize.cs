using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Interop
{
    // --------------------------------------------------------------------------------------------------------------
    public static class Serialize
    {
        /// <summary>
        /// Serialize object to XML-File
        /// </summary>
        /// <param name="_object">Object to serialize</param>
        /// <param name="_filename">File name for target XML-File</param>
        /// <returns>True if successful, False if not</returns>
        public static bool ToXMLfile(Object _object, string _filename)
        {
            bool returnBool = true;
            try
            {
                // A null object also fails here and is reported as false.
                XmlSerializer serializer = new XmlSerializer(_object.GetType());
                // FileMode.Create overwrites an existing file.
                FileStream winfile = new FileStream(_filename, System.IO.FileMode.Create);
                serializer.Serialize(winfile, _object);
                winfile.Close();
            }
            catch
            {
                returnBool = false;
            }
            return returnBool;
        }

        /// <summary>
        /// Serialize Object to XML-String
        /// </summary>
        /// <param name="_object">Object to serialize</param>
        /// <returns>String with the serialized object</returns>
        public static string ToXMLstring(Object _object)
        {
            string returnstring = "";
            // There is no try here, unlike ToXMLfile, so serialization errors reach the caller.
            XmlSerializer serializer = new XmlSerializer(_object.GetType());
            MemoryStream winfile = new MemoryStream();
            StreamReader wstreamReader = new StreamReader(winfile);
            serializer.Serialize(winfile, _object);
            // After Serialize the position is at the end, so the rewind is needed for ReadToEnd to
            // read the XML.
            winfile.Position = 0;
            returnstring = wstreamReader.ReadToEnd();
            return returnstring;
        }

        /// <summary>
        /// Serialize Object to file with BinaryFormatter
        /// </summary>
        /// <param name="_object">Object to serialize</param>
        /// <param name="_filename">File name</param>
        /// <returns>True if successful, False if not</returns>
        public static bool ToBinaryFile(Object _object, string _filename)
        {
            bool returnBool = true;
            try
            {
                // Create a new file stream to write the serialized object to a file
                FileStream saveFile = new FileStream(_filename, FileMode.Create);

                // Create a BinaryFormatter object to perform the serialization
                BinaryFormatter formatter = new BinaryFormatter();

                formatter.Serialize(saveFile, _object);
                saveFile.Close();
            }
            catch
            {
                // Any failure, including a type not marked serializable, is reported as false.
                returnBool = false;
            }
            return returnBool;
        }
    }
}
