/*
 * Static helpers that write an object as XML to a file or string, or as binary to a file, based on
 * its runtime type. Both file methods catch every exception and report only success or failure,
 * while ToXMLstring lets exceptions through to the caller.
 */
namespace Interop
{
    public static class Serialize
    {
        public static bool ToXMLfile(object _object, string _filename)
        {
            bool isOK = true;
            try
            {
                // Built from the runtime type, so a derived object is written with its own
                // members; a null object throws here inside the try and gives false.
                System.Xml.Serialization.XmlSerializer objSerializer =new System.Xml.Serialization.XmlSerializer((_object.GetType()));
                // FileMode.Create replaces an existing file of the same name.
                System.IO.FileStream objFileStream = new System.IO.FileStream(_filename, System.IO.FileMode.Create);
                objSerializer.Serialize(objFileStream, _object);
                objFileStream.Close();
            }
            catch
            {
                isOK = false;
            }
            return isOK;
        }

        public static string ToXMLstring(object _object)
        {
            string result = "";
            // With no catch, a null object or a type XmlSerializer cannot handle throws to the
            // caller.
            System.Xml.Serialization.XmlSerializer objSerializer = new System.Xml.Serialization.XmlSerializer((_object.GetType()));
            System.IO.MemoryStream objMemoryStream = new System.IO.MemoryStream();
            System.IO.StreamReader objStreamReader = new System.IO.StreamReader(objMemoryStream);
            objSerializer.Serialize(objMemoryStream, _object);
            // The stream is rewound to 0 before reading; without this ReadToEnd starts at the end
            // and returns an empty string.
            objMemoryStream.Position = 0;
            result = objStreamReader.ReadToEnd();

            return result;
        }

        public static bool ToBinaryFile(object _object, string _filename)
        {
            bool isOK = true;
            try
            {
                System.IO.FileStream objFileStream = new System.IO.FileStream(_filename, System.IO.FileMode.Create);
                // BinaryFormatter throws for types not marked Serializable, which the catch turns
                // into false.
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter objBinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                objBinaryFormatter.Serialize(objFileStream, _object);
                objFileStream.Close();
            }
            catch
            {
                isOK = false;
            }
            return isOK;
        }
    }
}
