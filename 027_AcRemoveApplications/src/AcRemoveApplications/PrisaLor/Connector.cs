/*
 * Supplies the two things a WCF client channel needs to reach the licensing service: an endpoint
 * address and a plain-HTTP SOAP binding. Each call builds a new object, and neither method depends
 * on the other.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AcRemoveApplications.PrisaLor
{
    static class Connector
    {        
        private const string ServiceAddress = "http://licensing.example/LicenseService.svc";        

        public static EndpointAddress Address()
        {
            return new EndpointAddress(new Uri(ServiceAddress));
        }

        public static Binding ConfigBinding()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.Name = "VelnoRa";
            // All four timeouts are ten seconds, so an unreachable or slow service makes a call
            // fail quickly rather than hang.
            binding.CloseTimeout = TimeSpan.FromSeconds(10);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
            binding.SendTimeout = TimeSpan.FromSeconds(10);
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            binding.MaxBufferPoolSize = ((long)(524288));
            // Replies over 65536 bytes are rejected, and the reader quotas below cap each string
            // in a reply at 8192 characters.
            binding.MaxReceivedMessageSize = ((long)(65536));
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            // Together with BypassProxyOnLocal = false, requests go through the system's default
            // proxy, even for local hosts.
            binding.UseDefaultWebProxy = true;
            binding.AllowCookies = false;
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            // Mode None fits the http address, because Transport mode only accepts https
            // addresses.
            binding.Security.Mode = BasicHttpSecurityMode.None;
            return binding;
        }
    }
}
