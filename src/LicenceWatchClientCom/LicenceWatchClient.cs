/*
 * Checks per-program licences against a remote JSON service for a COM caller, and caches each
 * positive answer for a number of seconds that the service supplies. CreateObject must run first.
 * It loads the service URL and credentials from the assembly's .config file, reads the machine
 * identifier and computer name, and creates the cache that IsLicence uses. IsLicence and both
 * unregister methods build the same request from that shared state and POST it as JSON. Failures
 * are shown in message boxes and are not thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Net;
using System.Text;



namespace LicenceWatchClientCom
{
    /// <summary>
    /// A fixed GUID gives the class a stable COM identity.
    /// </summary>
    [Guid("ABC19638-5E98-4eb8-8BC5-714D87329445")]
    public class LicenceWatchClient : ILicenceWatchClient
    {

        /// <summary>
        /// Cache lifetime in seconds, shared by every program; each positive response replaces it.
        /// </summary>
        int Interval;
        public string TestComputerName { get; set; }

        string ServiceURL;
        string ServiceUserName;
        string ServicePassword;
        string ServiceCompCode;
        /// <summary>
        /// Maps a program name to the time of its last positive check; it is null until
        /// CreateObject runs.
        /// </summary>
        Dictionary<string, DateTime> LicProgDict;

        public LicenceWatchClient()
        {
            TestComputerName = "";
            ServiceURL = "";
            ServiceUserName = "";
            ServicePassword = "";
            ServiceCompCode = "";
        }
        
        public void CreateObject()
        {
            try
            {
                string CurAssemPath = System.Reflection.Assembly.GetExecutingAssembly().Location;

                // The settings file is the DLL's own path plus ".config", so it is read from
                // beside the assembly, not the host executable.
                XmlConfiguration.XmlConfig AP = new XmlConfiguration.XmlConfig(CurAssemPath + ".config");

                ServiceURL = AP.GetParam("ServiceURL");
                ServiceUserName = AP.GetParam("UserName");
                ServicePassword = AP.GetParam("Password");
                ServiceCompCode = MachineIdentity.MachineIdentifier.GetMachineId();
                TestComputerName = System.Windows.Forms.SystemInformation.ComputerName;
                LicProgDict = new Dictionary<string,DateTime>();
            }

            catch (Exception E)
            {
                // When loading fails, some fields can stay empty or LicProgDict can stay null;
                // IsLicence then fails inside its try block and returns 0.
                MessageBox.Show(E.Message);
            }
        }

        public int IsLicence(string Program, ref int CountDays )
            //  Возвращает 1 если лицензия есть, 0 в противном случае или в случае ошибки
        {
            
            try
            {
                // Preset so that a cached answer reports Int32.MaxValue days; only a service
                // response replaces it.
                CountDays = Int32.MaxValue;

                TimeSpan TS;
                double TotalTime = -1;
                DateTime LastCheckDT; 
                if (LicProgDict.ContainsKey(Program))
                {
                    LastCheckDT = LicProgDict[Program];
                    TS = DateTime.Now - LastCheckDT;
                    TotalTime = TS.TotalSeconds;
                }

                // Example: with Interval 300 and the last success 120 seconds ago, TotalTime is
                // 120, which is not above 300, so the cached 1 is returned without a request.
                if (!LicProgDict.ContainsKey(Program) || (TotalTime > Interval))
                {
                    WebClient WC = new WebClient();

                    WC.Headers[HttpRequestHeader.ContentType] = "application/json";
                    
                    WC.Encoding = System.Text.Encoding.UTF8;


                    ServiceReference1.LicenseDataRequest Req;
                    Req = new ServiceReference1.LicenseDataRequest();
                    Req.UserName = ServiceUserName;
                    Req.Password = ServicePassword;
                    Req.CompCode = ServiceCompCode;
                    Req.ComputerName = TestComputerName;
                    Req.ProgramName = Program;

                    String Res;
                    Res = WC.UploadString(ServiceURL + "/IsLicense", "POST", Newtonsoft.Json.JsonConvert.SerializeObject(Req));
                    


                    if (Res != null)
                    {
                         ServiceReference1.LicenseDataResponse Resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServiceReference1.LicenseDataResponse>(Res);
                         if (Resp.IsLicense)
                        {
                            // Only a success refreshes the timestamp, and Interval comes from this
                            // latest response, so it then applies to every cached program.
                            LicProgDict[Program] = DateTime.Now;
                            Interval = Resp.IntervalSeconds;
                            CountDays = Resp.CountDays;
                            return 1; //  Имеется лицензия
                        }
                        else
                        {
                            // Removing the entry makes the next call query the service again.
                            LicProgDict.Remove(Program);
                            CountDays = Resp.CountDays;
                            if (!string.IsNullOrEmpty(Resp.Error))
                            {
                                MessageBox.Show(Resp.Error);
                            }
                        }

                    }
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception E)      //  Ошибка - вернем 0
            {
                MessageBox.Show("Unhandled exception in LicenceWatchClient.dll" + E.Message );
                return 0;
            }
            // Reached when the service denies the licence or the response is null.
            return 0;
            
        }

        public void UnRegProgram(string Program)
        {
            UnReg("/UnregProgram", Program);
        }

        public void UnRegComputer()
            // Удаление компьютера из системы учета
        {
            // An empty program name is sent, so the service gets only the credentials and computer
            // identity fields.
            UnReg("/UnregComputer", "");
        }

        /// <summary>
        /// Used by both unregister calls: it posts the usual request to ServiceURL plus the given
        /// path and expects a JSON-encoded string back, which is shown if it is not empty.
        /// </summary>
        void UnReg(string Method, string Program)
        {
            try
            {
                WebClient WC = new WebClient();

                WC.Headers[HttpRequestHeader.ContentType] = "application/json";

                WC.Encoding = System.Text.Encoding.UTF8;

                ServiceReference1.LicenseDataRequest Req;
                Req = new ServiceReference1.LicenseDataRequest();
                Req.UserName = ServiceUserName;
                Req.Password = ServicePassword;
                Req.CompCode = ServiceCompCode;
                Req.ComputerName = TestComputerName;
                Req.ProgramName = Program;

                String Res;
                Res = WC.UploadString(ServiceURL + Method, "POST", Newtonsoft.Json.JsonConvert.SerializeObject(Req));

                if (Res != null)
                {
                    string ResMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(Res);
                    if (!string.IsNullOrEmpty(ResMessage))
                    {
                        MessageBox.Show(ResMessage);
                    }
                }


            }
            catch (Exception E)      
            {
                MessageBox.Show("Unhandled exception in LicenceWatchClient.dll: " + E.Message);
            }
        }
       





    }


}
