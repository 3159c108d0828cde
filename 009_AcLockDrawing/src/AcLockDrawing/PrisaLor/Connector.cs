/*
 * Builds the WCF endpoint address and binding for a remote web service reached over plain HTTP.
 * Address wraps a fixed service URI with no address headers. ConfigBinding returns a
 * BasicHttpBinding with UTF-8 text encoding, no security, the system default proxy, ten-second
 * timeouts and small size limits. Both methods create new objects on each call.
 */
using System;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AcLockDrawing.PrisaLor
{
    internal static class Connector
    {
        #region
        private const string ServiceAddress = "http://onlineservice.example/Service.svc";
        #endregion

        public static EndpointAddress Address()
        {
            return new EndpointAddress(new Uri(ServiceAddress), new AddressHeader[]
                                                                  {
                                                                      }
                                        );
        }

        public static Binding ConfigBinding()
        {

            // No message or transport security is applied, which matches the plain http scheme of
            // the address.
            BasicHttpBinding binding = new BasicHttpBinding
            {
                Name = "CyveLioBinding",
                CloseTimeout = new TimeSpan(0, 0, 10),
                OpenTimeout = new TimeSpan(0, 0, 10),
                ReceiveTimeout = new TimeSpan(0, 0, 10),
                SendTimeout = new TimeSpan(0, 0, 10),
                BypassProxyOnLocal = false,
                HostNameComparisonMode =
                    HostNameComparisonMode.StrongWildcard,
                MaxBufferPoolSize = 524288,
                MaxReceivedMessageSize = 65536,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = System.Text.Encoding.UTF8,
                UseDefaultWebProxy = true,
                AllowCookies = false,
                Security =
                {
                    Mode = BasicHttpSecurityMode.None
                }
            };
            // Reader quotas cap each incoming XML message: nesting depth 32, arrays and name table
            // 16384, strings 8192 characters, 4096 bytes per read; replies above
            // MaxReceivedMessageSize of 65536 bytes are rejected.
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            
            return binding;
        }
    }
}
