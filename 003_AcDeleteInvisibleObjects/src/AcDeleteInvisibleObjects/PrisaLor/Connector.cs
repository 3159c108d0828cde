/*
 * Supplies the two pieces a WCF client needs to reach the licence service: a fixed endpoint
 * address and a BasicHttpBinding built in code, so no configuration file entries are involved.
 * Callers pair Address() with ConfigBinding() when they create a channel or client.
 */
using System;
using System.ServiceModel;

namespace AcDeleteInvisibleObjects.PrisaLor
{
    internal static class Connector
    {
        const string ServiceAddress = "http://onlineservice.example/LicenceService.svc";

        public static EndpointAddress Address()
        {
            // The empty header array means no custom address headers are attached to outgoing
            // messages.
            return new EndpointAddress(new Uri(ServiceAddress), new System.ServiceModel.Channels.AddressHeader[0]);
        }

        public static System.ServiceModel.Channels.Binding ConfigBinding()
        {
            BasicHttpBinding result = new BasicHttpBinding();
            result.Name = "CyveLioBinding";
            // All four timeouts are 10 seconds, so opening, sending or waiting for a reply that
            // takes longer fails the call.
            result.CloseTimeout = System.TimeSpan.FromSeconds(10);
            result.OpenTimeout = System.TimeSpan.FromSeconds(10);
            result.ReceiveTimeout = System.TimeSpan.FromSeconds(10);
            result.SendTimeout = System.TimeSpan.FromSeconds(10);
            result.BypassProxyOnLocal = false;
            result.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            result.MaxBufferPoolSize = 524288L;
            // Replies larger than 65536 bytes are rejected; the reader quotas below further cap
            // nesting depth and array, string and name table sizes inside a reply.
            result.MaxReceivedMessageSize = 65536;
            result.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
            result.TextEncoding = System.Text.Encoding.UTF8;
            result.UseDefaultWebProxy = true;
            result.AllowCookies = false;
            result.ReaderQuotas.MaxDepth = 32;
            result.ReaderQuotas.MaxArrayLength = 16384;
            result.ReaderQuotas.MaxStringContentLength = 8192;
            result.ReaderQuotas.MaxBytesPerRead = 4096;
            result.ReaderQuotas.MaxNameTableCharCount = 16384;
            result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
            return result;
        }
    }
 }
