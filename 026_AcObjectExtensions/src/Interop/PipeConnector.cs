/*
 * Exchanges strings over a local named pipe in length-prefixed UTF-16 frames: two bytes of
 * big-endian length, then the encoded bytes. SendAndReceive reads the server's greeting, sends the
 * request only if it equals the expected identifier, then reads one reply.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;

namespace Interop
{
    internal class PipeCommandString
    {
        private Stream ioStream;
        private UnicodeEncoding streamEncoding;

        public PipeCommandString(System.IO.Stream ioStream)
        {
            this.ioStream = ioStream;
            streamEncoding = new UnicodeEncoding();
        }

        public string ReadString()
        {
            int len = 0;

            // High byte first: bytes 0x01 and 0x04 give 260 bytes, which is 130 UTF-16 characters.
            len = ioStream.ReadByte() * 256;
            len += ioStream.ReadByte();
            byte[] inBuffer = new byte[len];
            int offset = 0;
            // Read may return fewer bytes than asked, hence the loop; if the stream ends early,
            // the rest of the buffer stays zero.
            while (offset < len)
            {
                int read = ioStream.Read(inBuffer, offset, len - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }

            return streamEncoding.GetString(inBuffer);
        }

        public int WriteString(string outString)
        {
            byte[] outBuffer = streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;
            // The two-byte prefix limits a frame to 65535 bytes, so longer text is cut to that
            // many bytes.
            if (len > UInt16.MaxValue)
            {
                len = (int)UInt16.MaxValue;
            }
            // E.g. a length of 300 is sent as the bytes 1 and 44.
            ioStream.WriteByte((byte)(len / 256));
            ioStream.WriteByte((byte)(len & 255));
            ioStream.Write(outBuffer, 0, len);
            ioStream.Flush();

            return outBuffer.Length + 2;
        }
    }

    // ---------------------------------------------------------------------------

    internal static class PipeConnector
    {
        // all methods are static, can be accessed easily
        private const int TIMEOUT = 10000;

        public static string SendAndReceive(string _pipe, string _sendstring, string _identifier)
        {
            string returnstring = "";
            using (NamedPipeClientStream pipeStream = new NamedPipeClientStream(".", _pipe, PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation))
            {
                pipeStream.Connect(TIMEOUT);
                PipeCommandString pipeCmd = new PipeCommandString(pipeStream);
                // If the greeting differs, nothing is sent and the empty string is returned.
                if (pipeCmd.ReadString() == _identifier)
                {
                    pipeCmd.WriteString(_sendstring);
                    returnstring = pipeCmd.ReadString();
                }
            }
            return returnstring;
        }        
    }
}
