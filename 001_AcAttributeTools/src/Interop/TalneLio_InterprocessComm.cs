/*
 * Provides XML and binary serialization helpers plus a named-pipe client. The helpers report
 * failure by returning null or false instead of throwing, apart from exceptions raised outside
 * their try blocks. PipeCommandString frames each message as a two-byte big-endian length followed
 * by UTF-16 bytes. PipeConnector uses it for one exchange: connect to a local pipe, read the
 * server's greeting, and only if it equals the expected identifier send a request and read the
 * answer.
 */
using System;
using System.IO;
using System.Text;
using System.IO.Pipes;
using System.Security.Principal;

namespace Interop {
    /// <summary>
    /// Klasse (helper) für Deserialisierungsvorgänge
    /// </summary>
        static class Deserialize {
                /// <summary>
                /// Returns the object read from an XML file, or null if opening or deserializing
                /// fails; an exception from building the XmlSerializer for the type is raised
                /// before the try block and reaches the caller.
                /// </summary>
                public static object FromXMLfile(System.Type _objecttype, string _filename) {

                        // This placeholder is replaced on both paths, by the result or by null.
                        object _object = new object();
                        System.Xml.Serialization.XmlSerializer _xs = new System.Xml.Serialization.XmlSerializer(_objecttype);

                        try {
                                System.IO.StreamReader _sr = new System.IO.StreamReader(_filename);
                                _object = _xs.Deserialize(_sr);
                                _sr.Close();
                        }
                        catch {
                                _object = null;
                        }

                        return _object;
                }

                /// <summary>
                /// Deserializes an XML string by writing it into a memory stream and reading it
                /// back; returns null on any failure inside the try block.
                /// </summary>
                public static object FromXMLstring(System.Type _objecttype, string _xmlstring) {

                        object _object = new object();

                        System.Xml.Serialization.XmlSerializer _xs = new System.Xml.Serialization.XmlSerializer(_objecttype);

                        try {
                                System.IO.MemoryStream _ms = new MemoryStream();
                                System.IO.StreamWriter _sw = new StreamWriter(_ms);
                                _sw.Write(_xmlstring);
                                _sw.Flush();
                                // Rewinds after writing; without it the reader would start at the
                                // end of the stream and find nothing.
                                _ms.Position = 0;
                                System.IO.StreamReader _sr = new System.IO.StreamReader(_ms);

                                _object = _xs.Deserialize(_sr);
                                _sr.Close();
                        }
                        catch {
                                _object = null;
                        }

                        return _object;
                }


                /// <summary>
                /// Deserializes whatever object graph a binary file holds using BinaryFormatter,
                /// returning null if the file cannot be opened or read.
                /// </summary>
                public static object FromBinaryFile(string _binaryfile) {
                        object _object = new object();

                        try {
                                System.IO.FileStream _fs = new System.IO.FileStream(_binaryfile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _bf = 
                                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                                _object = _bf.Deserialize(_fs);
                                _fs.Close();
                        }
                        catch {
                                _object = null;
                        }

                        return _object;
                }
        }

        /// <summary>
        /// Frames strings on a stream: two length bytes, high byte first, then the string as
        /// little-endian UTF-16 bytes without a byte-order mark.
        /// </summary>
        class PipeCommandString {
                private Stream ioStream;
                private UnicodeEncoding streamEncoding;

                public PipeCommandString(Stream ioStream) {
                        this.ioStream = ioStream;
                        streamEncoding = new UnicodeEncoding();
                }

                public string ReadString() {
                        // The high byte comes first; a 300-byte payload arrives as 1 and 44,
                        // giving 256 + 44. At end of stream ReadByte returns -1, which makes len
                        // negative and the array allocation throw.
                        int len = ioStream.ReadByte() * 256;
                        len += ioStream.ReadByte();
                        byte[] inBuffer = new byte[len];
                        int offset = 0;
                        // Read may return fewer bytes than asked, so the loop continues until len
                        // bytes arrive; if the stream ends early, the remaining buffer bytes stay
                        // zero.
                        while (offset < len) {
                                int n = ioStream.Read(inBuffer, offset, len - offset);
                                if (n <= 0) {
                                        break;
                                }
                                offset += n;
                        }

                        return streamEncoding.GetString(inBuffer);
                }

                /// <summary>
                /// Writes one framed string and returns the untruncated encoded length plus the two
                /// prefix bytes.
                /// </summary>
                public int WriteString(string outString) {
                        byte[] outBuffer = streamEncoding.GetBytes(outString);
                        int len = outBuffer.Length;
                        // The length must fit in two bytes, so payloads over 65535 bytes are cut
                        // to 65535.
                        if (len > UInt16.MaxValue) {
                                len = (int)UInt16.MaxValue;
                        }
                        // Splits the length into high and low byte; 300 is written as 1 and 44.
                        ioStream.WriteByte((byte)(len / 256));
                        ioStream.WriteByte((byte)(len & 255));
                        ioStream.Write(outBuffer, 0, len);
                        // Flushing pushes the frame to the other end before the caller waits for a
                        // reply.
                        ioStream.Flush();

                        return outBuffer.Length + 2;
                }  
        }

        static class PipeConnector {
                /// <summary>
                /// Connection timeout in milliseconds, 10 seconds.
                /// </summary>
                private const int TIMEOUT = 10000;

                /// <summary>
                /// Connects to the named pipe on the local machine ("."), lets the server
                /// impersonate the client, and returns the server's reply or "" if the greeting
                /// differs from _identifier; Connect throws TimeoutException if no server accepts
                /// in time.
                /// </summary>
                public static string SendAndReceive(string _pipe, string _sendstring, string _identifier) {
                        string mystring = "";

                        using (NamedPipeClientStream _pipeClient = new NamedPipeClientStream(
                            ".",
                            _pipe,
                            PipeDirection.InOut,
                            PipeOptions.None,
                            TokenImpersonationLevel.Impersonation)) {

                        _pipeClient.Connect(TIMEOUT);

                        PipeCommandString _ps = new PipeCommandString(_pipeClient);

                        // The server speaks first, sending its greeting frame.
                        string mystr = _ps.ReadString();  // Erwarte ein Erkennungswort

                        // The request goes out only on an exact, case-sensitive match of the
                        // greeting.
                        if (mystr == _identifier) {
                                _ps.WriteString(_sendstring);  // Schicke Anfrage
                                mystring = _ps.ReadString();  // Erwarte Antwort
                        }
                        }

                        // The pipe has been disposed by the using block here; mystring is still ""
                        // unless the exchange took place.
                        return mystring;
                }
        }

        /// <summary>
        /// Klasse (helper) für Serialisierungsvorgänge
        /// </summary>
        public static class Serialize {

                /// <summary>
                /// Objekt im XML-Format in einer Datei speichern
                /// </summary>
                /// <param name="_object">Das zu speichernde Objekt</param>
                /// <param name="_filename">Dateiname</param>
                /// <returns>true wenn die Operation erfolgreich ausgeführt wurde, false wenn nicht</returns>
                public static bool ToXMLfile(object _object, string _filename) {

                        // Overwrites or creates the file and returns false on any exception,
                        // including a null object, since GetType is called inside the try block.
                        bool _result = true;

                        try {
                                System.Xml.Serialization.XmlSerializer _xs = new System.Xml.Serialization.XmlSerializer(_object.GetType());
                                System.IO.FileStream _fs = new System.IO.FileStream(_filename, System.IO.FileMode.Create);
                                _xs.Serialize(_fs, _object);
                                _fs.Close();
                        }
                        catch {
                                _result = false;
                        }

                        return _result;
                }

                /// <summary>
                /// Objekt mit zusätzlichen Klassen im XML-Format in einer Datei serialisieren
                /// </summary>
                /// <param name="_object">Das zu serialisierende Objekt</param>
                /// <param name="_filename">Dateiname</param>
                /// <param name="_AddTypes">Array mit zusätzlichen Klassentypen</param>
                /// <returns>true wenn die Operation erfolgreich ausgeführt wurde, false wenn nicht</returns>
                public static bool ToXMLfile(object _object, string _filename, System.Type[] _AddTypes) {

                        bool _result = true;

                        try {
                                // The extra types let the serializer write members whose runtime
                                // type is derived from their declared type.
                                System.Xml.Serialization.XmlSerializer _xs = new System.Xml.Serialization.XmlSerializer(_object.GetType(), _AddTypes);
                                System.IO.FileStream _fs = new System.IO.FileStream(_filename, System.IO.FileMode.Create);
                                _xs.Serialize(_fs, _object);
                                _fs.Close();
                        }
                        catch {
                                _result = false;
                        }

                        return _result;
                }

                /// <summary>
                /// Objekt im XML-Format serialisieren
                /// </summary>
                /// <param name="_object">Objekt für die XML-Serialisierung</param>
                /// <returns>XML-Repräsentation des Objektes als string</returns>
                public static string ToXMLstring(object _object) {

                        // Has no try block, so serializer errors and a null object throw to the
                        // caller.
                        string _result = "";

                        System.Xml.Serialization.XmlSerializer _xs = new System.Xml.Serialization.XmlSerializer(_object.GetType());
                        System.IO.MemoryStream _ms = new System.IO.MemoryStream();
                        System.IO.StreamReader _sr = new System.IO.StreamReader(_ms);
                        _xs.Serialize(_ms, _object);
                        // The reader was created before serializing but reads only after this
                        // rewind, from the start of the written XML.
                        _ms.Position = 0;

                        _result = _sr.ReadToEnd();
                        return _result;
                }

                /// <summary>
                /// Objekt binär serialisieren
                /// </summary>
                /// <param name="_object">Objekt das serialisiert werden sollte</param>
                /// <param name="_filename">Dateiname</param>
                /// <returns>true wenn die Operation erfolgreich ausgeführt wurde, false wenn nicht</returns>
                public static bool ToBinaryFile(object _object, string _filename) {
                        // Writes the object with BinaryFormatter, replacing any existing file;
                        // returns false if the type is not marked serializable or any other step
                        // throws.
                        bool _result = true;

                        try {
                                System.IO.FileStream _fs = new System.IO.FileStream(_filename, System.IO.FileMode.Create);
                                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _bf = 
                                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                _bf.Serialize(_fs, _object);
                                _fs.Close();
                        }
                        catch {
                                _result = false;
                        }

                        return _result;
                }
        }
}
