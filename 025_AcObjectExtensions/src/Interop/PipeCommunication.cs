/*
 * Exchanges length-prefixed UTF-16 strings over a named pipe. PipeCommandString frames each
 * message as a two-byte big-endian length followed by the encoded bytes. PipeConnector uses it for
 * one round trip: it connects to a local pipe, checks the server's greeting against an identifier,
 * sends one string and reads one reply.
 */
using System;
using System.IO.Pipes;
using System.IO;
using System.Text;
using System.Security.Principal;

namespace Interop
{
    internal class PipeCommandString
    {
        private Stream ioStream;
        private UnicodeEncoding streamEncoding;
        public PipeCommandString(Stream ioStream)
        {
            this.ioStream = ioStream;
            streamEncoding = new UnicodeEncoding();
        }
        
        public string ReadString()
        {
            int len = 0;
            // The high byte comes first, so a 300-byte message arrives as 1 and 44, giving 256 +
            // 44 = 300.
            len = ioStream.ReadByte() * 256;
            len += ioStream.ReadByte();
            byte[] inBuffer = new byte[len];
            int offset = 0;
            while (offset < len)
            {
                int read = ioStream.Read(inBuffer, offset, len - offset);
                // A closed stream ends the loop early, and any unread bytes stay zero and are
                // decoded as such.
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
            // Lengths above 65535 are cut to fit the two-byte prefix and only that many bytes are
            // sent, but the return value still reports the full length plus 2.
            if (len > UInt16.MaxValue)
            {
                len = (int)UInt16.MaxValue;
            }
            ioStream.WriteByte((byte)(len / 256));
            ioStream.WriteByte((byte)(len & 255));
            ioStream.Write(outBuffer, 0, len);
            ioStream.Flush();

            return outBuffer.Length + 2;
        }
    }
    internal static class PipeConnector
    {
        const int TIMEOUT = 10000;

        public static string SendAndReceive(string _pipe, string _sendstring, string _identifier)
        {
            string retval = "";
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", _pipe, PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation))
            {
                // Connect throws when no server answers within the 10-second TIMEOUT. A greeting
                // other than _identifier skips the send and returns an empty string.
                pipe.Connect(TIMEOUT);
                PipeCommandString pipeIO = new PipeCommandString(pipe);
                if(pipeIO.ReadString() == _identifier)
                {
                    pipeIO.WriteString(_sendstring);
                    retval = pipeIO.ReadString();
                }
            }
            return retval;
        }
    }
}
