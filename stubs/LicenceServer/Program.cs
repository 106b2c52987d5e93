// Stand-in for the licence web service, which is not on this machine: an HttpListener on the address
// given on the command line, by default the ServiceURL of the library's settings. It always refuses
// a licence and registers nothing, whatever it is sent.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using LicenceWatchClientCom.ServiceReference1;
using Newtonsoft.Json;

namespace LicenceServer
{
    static class Program
    {
        static void Main(string[] Args)
        {
            string ServiceURL = Args.Length > 0 ? Args[0] : DefaultServiceURL();
            HttpListener Listener = new HttpListener();
            Listener.Prefixes.Add(ServiceURL.TrimEnd('/') + "/");
            Listener.Start();
            Console.WriteLine("Listening on " + ServiceURL);
            while (true)
            {
                HttpListenerContext Context = Listener.GetContext();
                LicenseDataRequest Req;
                using (StreamReader Reader = new StreamReader(Context.Request.InputStream, Encoding.UTF8))
                {
                    Req = JsonConvert.DeserializeObject<LicenseDataRequest>(Reader.ReadToEnd());
                }
                string Path = Context.Request.Url.AbsolutePath;
                object Answer = null;
                if (Path.EndsWith("/IsLicense"))
                {
                    Answer = new LicenseDataResponse { IsLicense = false, CountDays = 0, IntervalSeconds = 0, Error = "Program " + Req.ProgramName + " has no licence for computer " + Req.ComputerName };
                }
                else if (Path.EndsWith("/UnregComputer"))
                {
                    Answer = "Computer " + Req.ComputerName + " is not registered";
                }
                else if (Path.EndsWith("/UnregProgram"))
                {
                    Answer = "Program " + Req.ProgramName + " is not registered on computer " + Req.ComputerName;
                }
                if (Answer == null)
                {
                    Context.Response.StatusCode = 404;
                }
                else
                {
                    Console.WriteLine(Path + " program=" + Req.ProgramName + " computer=" + Req.ComputerName + " compcode=" + Req.CompCode);
                    byte[] Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answer));
                    Context.Response.ContentType = "application/json";
                    Context.Response.OutputStream.Write(Body, 0, Body.Length);
                }
                Context.Response.Close();
            }
        }

        static string DefaultServiceURL()
        {
            XmlDocument Doc = new XmlDocument();
            Doc.Load(typeof(LicenseDataRequest).Assembly.Location + ".config");
            return Doc.SelectSingleNode("//@ServiceURL").Value;
        }
    }
}
