/*
 * Sends one string over a named pipe on the local machine and returns the reply, but only after
 * the server has sent the expected identifier.
 */
using System.IO.Pipes;
using System.Security.Principal;

//http://msdn.microsoft.com/de-de/library/bb546085.aspx

namespace Interop
{
    internal static class PipeConnector
    {
        /// <summary>
        /// Milliseconds; Connect throws a TimeoutException if no server answers within ten seconds.
        /// </summary>
        const int TIMEOUT = 10000;

        public static string SendAndReceive(string _pipe, string _sendstring, string _identifier)
        {
            string _result = "";

            using (NamedPipeClientStream _pipeClient = new NamedPipeClientStream(".", _pipe, PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation))
            {
                _pipeClient.Connect(TIMEOUT);

                PipeCommandString _pipeCommandString = new PipeCommandString(_pipeClient);
                // The server must speak first. If its greeting differs from the identifier,
                // nothing is sent and the result is an empty string.
                if (_pipeCommandString.ReadString() == _identifier)      //Connection ok
                {
                    _pipeCommandString.WriteString(_sendstring);         //send
                    _result = _pipeCommandString.ReadString();           //receive
                }
            }

            return _result;
        }
    }
}
