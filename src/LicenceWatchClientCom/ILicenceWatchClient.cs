/*
 * Declares an interface whose fixed Guid attribute gives it a stable identity under COM interop.
 */
using System;
using System.Runtime.InteropServices;

namespace LicenceWatchClientCom
{
    [Guid("64DEA3C8-BC1E-4e1e-8FD4-E77B2E8CA943")]
    public interface ILicenceWatchClient
    {
        /// <summary>
        /// CountDays is by ref, so implementations can return a second value alongside the int.
        /// </summary>
        int IsLicence(string Program, ref int CountDays);
        void UnRegProgram(string Program);
        void UnRegComputer();
        void CreateObject();
        string TestComputerName { get; set; }
    }
    
}
