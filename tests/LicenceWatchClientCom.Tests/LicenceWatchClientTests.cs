/*
 * Runs LicenceWatchClient against an HTTP listener on a free localhost port, started in the
 * constructor, which records the path and JSON body of each request in Path and Sent and replies
 * with Answer. CreateClient writes the library's settings file with ServiceURL pointing at that
 * listener, then calls CreateObject. Every client call goes through ClosingMessages, which reads
 * and closes each message box into Messages so that the call can return. Each test then checks the
 * recorded request against the settings, the machine name and Fingerprint, and checks the return
 * value and the collected messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using LicenceWatchClientCom.ServiceReference1;
using Newtonsoft.Json;
using Xunit;

namespace LicenceWatchClientCom.Tests
{
    /// <summary>
    /// Each test writes the settings file beside the library and answers the client with a listener
    /// of its own on localhost that always refuses; every message box shown is read and closed.
    /// </summary>
    public class LicenceWatchClientTests : IDisposable
    {
        readonly HttpListener Listener = new HttpListener();
        readonly string ServiceURL;
        /// <summary>
        /// Holds the text of every box closed during a test, in order, including boxes shown while
        /// CreateClient calls CreateObject.
        /// </summary>
        readonly List<string> Messages = new List<string>();
        /// <summary>
        /// The refusal that IsLicence tests expect; the unregistration tests replace it with a
        /// plain JSON string before creating the client.
        /// </summary>
        string Answer = JsonConvert.SerializeObject(new LicenseDataResponse { IsLicense = false, CountDays = 7, Error = "refused" });
        string Path;
        /// <summary>
        /// Written by the listener task on each request, so the assertions see only the last
        /// request of a test.
        /// </summary>
        LicenseDataRequest Sent;

        public LicenceWatchClientTests()
        {
            // Port 0 lets the system choose a free port; stopping the probe frees that port for
            // the HttpListener prefix.
            TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            ServiceURL = "http://localhost:" + ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();
            Listener.Prefixes.Add(ServiceURL + "/");
            Listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext Context = Listener.GetContext();
                    Path = Context.Request.Url.AbsolutePath;
                    // Every path is read as a LicenseDataRequest, so each test checks its fields
                    // through Sent, whichever endpoint was called.
                    Sent = JsonConvert.DeserializeObject<LicenseDataRequest>(new StreamReader(Context.Request.InputStream).ReadToEnd());
                    byte[] Body = Encoding.UTF8.GetBytes(Answer);
                    Context.Response.OutputStream.Write(Body, 0, Body.Length);
                    Context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            Listener.Close();
        }

        LicenceWatchClient CreateClient(string Settings)
        {
            // Settings is inserted as raw attribute text beside ServiceURL on the root's single
            // child element, so a test leaves out a setting by leaving out its attribute.
            File.WriteAllText(typeof(LicenceWatchClient).Assembly.Location + ".config", "<configuration><s0 ServiceURL=\"" + ServiceURL + "\" " + Settings + " /></configuration>");
            LicenceWatchClient Client = new LicenceWatchClient();
            ClosingMessages(() => { Client.CreateObject(); return 0; });
            return Client;
        }

        T ClosingMessages<T>(Func<T> Call)
        {
            // A Windows Forms timer ticks on the UI thread's message loop; a modal message box
            // runs that loop while it blocks Call, so the ticks close it every 100 ms and Call can
            // return.
            Timer Closer = new Timer { Interval = 100 };
            Closer.Tick += (Sender, E) =>
            {
                foreach (Form Box in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Reads the box text from the private field msgbox_text of the form class that
                    // shows the message box.
                    Messages.Add((string)Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box));
                    Box.Close();
                }
            };
            Closer.Start();
            try
            {
                return Call();
            }
            finally
            {
                // Stopping the timer in finally, even when Call throws, keeps its ticks from
                // closing forms after the call.
                Closer.Stop();
            }
        }

        /// <summary>
        /// MD5 of the ASCII data gives 16 bytes; BitConverter writes them as hyphen-separated
        /// pairs, and removing the hyphens leaves 32 uppercase hex digits. These are cut into 8
        /// groups of 4 and joined with "s186", for 60 characters in all.
        /// </summary>
        static string Fingerprint()
        {
            // The values of stubs/Management/Wmi.xml in MachineIdentifier's order: the first readable
            // instance of each class, and only the network adapter that passes the filter.
            string Data = "s58BFEBFBFF000906EAs76Disk A0001_0002Model AVendor A512110190592SCSIs98Video1Video APCI\\VEN_0001Vendor B"
                + Environment.MachineName + "s120C:Local DiskNTFS1A2B3C4Ds142Monitor ADISPLAY\\MON1s16600:AA:BB:CC:DD:EE";
            string Hex = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(Data))).Replace("-", "");
            return string.Join("s186", Enumerable.Range(0, 8).Select(i => Hex.Substring(i * 4, 4)));
        }

        [Fact]
        public void IsLicenceSendsSettingsAndFingerprintAndReturnsRefusal()
        {
            LicenceWatchClient Client = CreateClient("UserName=\"user1\" Password=\"pass1\"");
            // OpenWrite does not truncate and nothing is written, so the file keeps its contents;
            // the request must still carry user1 and pass1.
            File.OpenWrite(typeof(LicenceWatchClient).Assembly.Location + ".config").Close();
            int CountDays = 0;

            // A refused licence returns 0, CountDays takes the reply's 7, and the reply's Error
            // text is shown as the only message.
            Assert.Equal(0, ClosingMessages(() => Client.IsLicence("A", ref CountDays)));

            Assert.Equal(7, CountDays);
            Assert.Equal("/IsLicense", Path);
            Assert.Equal("A", Sent.ProgramName);
            Assert.Equal("user1", Sent.UserName);
            Assert.Equal("pass1", Sent.Password);
            Assert.Equal(Environment.MachineName, Sent.ComputerName);
            Assert.Equal(Fingerprint(), Sent.CompCode);
            Assert.Equal(new[] { "refused" }, Messages);
        }

        [Fact]
        public void MissingSettingShowsMessageAndIsSentAsNull()
        {
            LicenceWatchClient Client = CreateClient("UserName=\"user1\"");
            int CountDays = 0;
            ClosingMessages(() => Client.IsLicence("A", ref CountDays));

            // The missing Password gives a message naming it, and the request still goes out with
            // Password null.
            Assert.Equal("s16Password", Messages[0]);
            Assert.Null(Sent.Password);
            Assert.Equal("user1", Sent.UserName);
        }

        [Fact]
        public void IsLicenceFailuresReturnZeroAfterMessage()
        {
            int CountDays = 0;
            // IsLicence on an object that never had CreateObject called still returns 0 and shows
            // exactly one message.
            LicenceWatchClient NotCreated = new LicenceWatchClient();
            Assert.Equal(0, ClosingMessages(() => NotCreated.IsLicence("A", ref CountDays)));
            Assert.Single(Messages);

            LicenceWatchClient Client = CreateClient("UserName=\"user1\" Password=\"pass1\"");
            // With the listener closed, the HTTP call fails; the client returns 0 and shows a
            // second message with the same prefix as the first.
            Listener.Close();
            Assert.Equal(0, ClosingMessages(() => Client.IsLicence("A", ref CountDays)));
            Assert.Equal(2, Messages.Count);
            Assert.All(Messages, Message => Assert.StartsWith("Unhandled exception in LicenceWatchClient.dll", Message));
        }

        [Fact]
        public void UnRegComputerSendsTestComputerNameAndEmptyProgram()
        {
            Answer = JsonConvert.SerializeObject("not registered");
            LicenceWatchClient Client = CreateClient("UserName=\"user1\" Password=\"pass1\"");
            // TestComputerName replaces the machine name in the request, while CompCode is still
            // the fingerprint of the local data.
            Client.TestComputerName = "OTHER";

            ClosingMessages(() => { Client.UnRegComputer(); return 0; });

            Assert.Equal("/UnregComputer", Path);
            Assert.Equal("OTHER", Sent.ComputerName);
            // UnRegComputer sends ProgramName as an empty string, not null.
            Assert.Equal("", Sent.ProgramName);
            Assert.Equal(Fingerprint(), Sent.CompCode);
            Assert.Equal(new[] { "not registered" }, Messages);
        }

        [Fact]
        public void UnRegProgramSendsProgramAndComputer()
        {
            Answer = JsonConvert.SerializeObject("not registered");
            LicenceWatchClient Client = CreateClient("UserName=\"user1\" Password=\"pass1\"");

            ClosingMessages(() => { Client.UnRegProgram("X"); return 0; });

            Assert.Equal("/UnregProgram", Path);
            Assert.Equal("X", Sent.ProgramName);
            // With no TestComputerName set, the request names the local machine.
            Assert.Equal(Environment.MachineName, Sent.ComputerName);
            Assert.Equal(Fingerprint(), Sent.CompCode);
            Assert.Equal(new[] { "not registered" }, Messages);
        }
    }
}
