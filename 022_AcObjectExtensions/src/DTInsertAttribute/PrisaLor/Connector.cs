/*
 * Supplies the two pieces a WCF client needs to reach one online service: the endpoint address and
 * a matching BasicHttpBinding. Each method builds a fresh object on every call, so callers may
 * change what they get back without affecting later calls.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DTInsertAttribute.PrisaLor
{
    internal static class Connector
    {
        private const string ServiceAddress = "http://service.example/OnlineService.svc";

        public static EndpointAddress Address()
        {
            var address = new EndpointAddress(new Uri(ServiceAddress));

            return address;
        }


        public static System.ServiceModel.Channels.Binding ConfigBinding()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.Name = "OnlineServiceBinding";

            // Every phase of the exchange (open, send, receive, close) gives up after 10 seconds.
            binding.CloseTimeout = TimeSpan.FromSeconds(10);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
            binding.SendTimeout = TimeSpan.FromSeconds(10);

            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            binding.MaxBufferPoolSize = 524288;
            // WCF rejects replies larger than 64 KB, and any single string longer than 8192
            // characters, with a quota error.
            binding.MaxReceivedMessageSize = 65536;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            binding.UseDefaultWebProxy = true;
            binding.AllowCookies = false;

            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxArrayLength = 2 * 8192;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 2 * 8192;

            // No transport or message security is used, which matches the plain http scheme of the
            // address.
            binding.Security.Mode = BasicHttpSecurityMode.None;

            return binding;
        }

    }
}
