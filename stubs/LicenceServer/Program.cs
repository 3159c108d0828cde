// Stands in for the licence server the plug-ins' CyveLioClient calls (contract ICyveLio, SOAP 1.1 over
// BasicHttpBinding): an HTTP responder on 127.0.0.1 that refuses every request. Each operation of the
// contract is answered as the refusal its return type allows: int -1, false, "", an empty array, nil,
// or no result. The plug-ins reach it as their HTTP proxy (http_proxy=http://127.0.0.1:PORT).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using DWGbasedBlockBibo.CyveLio;

namespace LicenceServer
{
    public static class Program
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>LicenceServer.exe [port]; default port 8731.</summary>
        public static void Main(string[] args)
        {
            HttpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8731);
            Console.WriteLine("Licence server stand-in listening on " + listener.Prefixes.First());
            while (true) Answer(listener.GetContext());
        }

        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            // As a proxy it gets the service's absolute URI, whose host only the '*' prefix matches
            // (HttpListener then listens on every address of the port; the plug-ins use 127.0.0.1).
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            return listener;
        }

        public static void Answer(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement call = (XmlElement)request.GetElementsByTagName("Body", Soap)[0].FirstChild;
            MethodInfo op = typeof(ICyveLio).GetMethod(call.LocalName);
            Console.WriteLine(context.Request.Url + " " + call.LocalName);

            Type t = op.ReturnType;
            string tag = op.Name + "Result";
            string result = t == typeof(void) ? ""
                : t == typeof(int) ? "<" + tag + ">-1</" + tag + ">"
                : t == typeof(bool) ? "<" + tag + ">false</" + tag + ">"
                : t == typeof(string) ? "<" + tag + "/>"
                : t.IsArray ? "<" + tag + " xmlns:a=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\"/>"
                : "<" + tag + " i:nil=\"true\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"/>";
            byte[] reply = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"" + Soap + "\"><s:Body><" + op.Name + "Response xmlns=\"" + call.NamespaceURI + "\">"
                + result + "</" + op.Name + "Response></s:Body></s:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
