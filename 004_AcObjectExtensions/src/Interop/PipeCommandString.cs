using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Interop
{
    //Class copied from from http://msdn.microsoft.com/en-us/library/bb546085.aspx
    //Defines the data protocol for reading and writing strings on our stream
    internal class PipeCommandString
    {
        private System.IO.Stream ioStream;
        private UnicodeEncoding streamEncoding;

        public PipeCommandString(System.IO.Stream ioStream)
        {
            this.ioStream = ioStream;
            streamEncoding = new UnicodeEncoding();
        }

        public string ReadString()
        {
            int len = 0;

            // Length prefix is two bytes, high byte first, so at most 65535 bytes are read.
            // Example: bytes 0x01, 0x02 give 258.
            len = ioStream.ReadByte() * 256;
            len += ioStream.ReadByte();

            byte[] inBuffer = new byte[len];

            // A single Read may return fewer than len bytes on a pipe, so read until the buffer
            // is full or the stream ends.
            int offset = 0;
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

            // Payload is capped at 65535 bytes to fit the two-byte prefix; longer strings are cut,
            // possibly mid-character.
            if (len > UInt16.MaxValue)
            {
                len = (int)UInt16.MaxValue;
            }

            ioStream.WriteByte((byte)(len / 256));
            ioStream.WriteByte((byte)(len & 255));
            ioStream.Write(outBuffer, 0, len);
            ioStream.Flush();

            // Reports the full encoded length plus the two prefix bytes even when the payload was
            // capped.
            return outBuffer.Length + 2;
        }
    }
}
