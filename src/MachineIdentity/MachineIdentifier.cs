/*
 * Builds a per-machine identifier: GetMachineId joins fixed StringLookup strings with values read
 * from several WMI classes through the hardware helpers and the computer name, hashes the text
 * with MD5 and formats it as uppercase hex. Every hardware helper goes through GetWmiValue or
 * GetWmiValueFiltered, which return the property of the first usable instance of a class, or an
 * empty string. The result is computed on the first call and cached in a static field for the rest
 * of the process.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Management;
using System.Windows.Forms;

namespace MachineIdentity
{
    class MachineIdentifier
    {
        /// <summary>
        /// Empty means not yet computed; once GetMachineId stores the formatted hash here it is
        /// never empty again, so the WMI queries run only once per process.
        /// </summary>
        private static string machineId = String.Empty;

        public static string GetMachineId()
        {
            if (String.IsNullOrEmpty(machineId))
            {
                // Order matters: a change in any single value, in the concatenation order or in a
                // lookup string yields a completely different hash. Helpers return empty strings
                // for missing data, so a machine lacking some hardware still gets an id, just
                // built from fewer inputs.
                machineId =
                    pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(58) +
                    GetCpuId() +
                    pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(76) +
                    GetDiskInfo() +
                    pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(98) +
                    GetVideoInfo() +
                    GetComputerName() +
                    pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(120) +
                    GetLogicalDiskInfo() +
                    pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(142) +
                    GetMonitorInfo() +
                    pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(166) +
                    GetNetworkInfo();
                // The raw hardware text is replaced by its hash, so the cached value is always the
                // formatted MD5 and never the details themselves.
                machineId = GetMd5Hash(machineId);
            }
            return machineId;
        }

        //========================
        //MD5 (большие буквы)
        //========================
        private static string GetMd5Hash(string TextIn)
        {
            MD5 m5Hash = new MD5CryptoServiceProvider();

            //переводим строку в байт-массив
            ASCIIEncoding encoding = new ASCIIEncoding();
            // ASCIIEncoding turns every character above 127, for example in a non-English computer
            // name, into '?', so such text hashes as if those characters were question marks.
            byte[] Bytes = encoding.GetBytes(TextIn);

            //получаем хеш-значение в виде байт-массива
            byte[] HashValue = m5Hash.ComputeHash(Bytes);

            //и формируем из него строку - собственно это и есть MD5 
            return ToHexString(HashValue);

        }

        //========================
        //Перевод простого байт-массива в 16-ричную строку
        //========================
        private static string ToHexString(byte[] Mass)
        {
            // An empty array skips the loop and returns an empty string.
            string output = string.Empty;
            for (int i = 0; i < Mass.Length; i++)
            {
                byte bt = Mass[i];
                int j = (int)bt;
                // Each byte becomes two hex digits, high nibble first; values 10 to 15 become char
                // 65 onward, that is 'A' to 'F'. Example: byte 180 (0xB4) gives m = 11, written
                // 'B', and n = 4, written '4', so "B4".
                int n = j & 15;
                int m = (j >> 4) & 15;
                if (m > 9)
                {
                    output += ((char)(m - 10 + 65)).ToString();
                }
                else output += m.ToString();


                if (n > 9)
                {
                    output += ((char)(n - 10 + 65)).ToString();
                }
                else output += n.ToString();


                // A StringLookup separator follows every second byte except the last: for the
                // 16-byte MD5 it comes after bytes 2, 4, ..., 14, giving eight groups of four hex
                // characters joined by seven separators.
                if (i + 1 != Mass.Length && (i + 1) % 2 == 0) output += pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(186);
            }//for

            return output;
        }

        //========================
        //WMI function 1
        //========================
        private static string GetWmiValueFiltered(string Mc1, string Sc1, string Prop1)
        {
            // Returns the Sc1 value of the first instance of WMI class Mc1 whose Prop1 value, as
            // text, equals the StringLookup value at index 192; if reading Sc1 throws, that
            // instance is skipped and the search goes on, and an empty result means no instance
            // matched.
            string OutSome = "";

            // Each call builds a new ManagementClass and enumerates its instances again, so no
            // results are shared between helper calls.
            ManagementClass mClass1 = new ManagementClass(Mc1);
            ManagementObjectCollection mTasks = mClass1.GetInstances();

            foreach (ManagementObject mObject1 in mTasks)
            {
                if (mObject1[Prop1].ToString() == pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(192))
                {
                    if (OutSome == "")
                    {
                        try
                        {
                            OutSome = mObject1[Sc1].ToString();
                            break;
                        }
                        catch { }
                    }

                }
            }
            return OutSome;
        }

        //========================
        //WMI function 2
        //========================
        private static string GetWmiValue(string Mc1, string Sc1)
        {
            // The same scan without a filter: the first instance whose Sc1 property can be read
            // and turned into a string wins, even if that string is empty, because the break
            // follows the assignment; an exception such as a missing property or a null value
            // moves on to the next instance.
            string OutSome = "";

            ManagementClass mClass1 = new ManagementClass(Mc1);
            ManagementObjectCollection mTasks = mClass1.GetInstances();

            foreach (ManagementObject mObject1 in mTasks)
            {
                {
                    if (OutSome == "")
                    {
                        try
                        {
                            OutSome = mObject1[Sc1].ToString();
                            break;
                        }
                        catch { }
                    }

                }
            }
            return OutSome;
        }

        //========================
        //CPU Serial number
        //========================
        private static string GetCpuId()
        {
            // Fallback chain on one WMI class: the first of the first two properties that is
            // non-empty is returned alone. Only when both are empty is the third property used, or
            // the fourth if the third is empty too, and a fifth property is then appended even
            // when it is empty.
            string stG = GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(204), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(238));
            if (stG == "")
            {
                stG = GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(204), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(258));
                if (stG == "")
                {
                    stG = GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(204), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(284));
                    if (stG == "")
                    {
                        stG = GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(204), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(296));
                    }
                    stG += GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(204), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(324));
                }
            }
            return stG;
        }

        //========================
        //Основной диск - серийный номер
        //========================
        private static string GetDiskInfo()
        {
            // Six properties of one class, each taken from its first readable instance and joined
            // with no separator; missing ones add nothing.
            return (GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(354), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(296))
             + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(354), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(378))
             + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(354), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(416))
             + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(354), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(456))
             + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(354), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(484))
             + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(354), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(510)));
        }

        //========================
        //Логическое устройство/диск
        //========================
        private static string GetLogicalDiskInfo()
        {
            // Four properties of another class, appended in fixed order in the same way.
            return (GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(528), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(562))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(528), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(296))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(528), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(576))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(528), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(598)));

        }

        //========================
        //Видеокарта
        //========================
        private static string GetVideoInfo()
        {
            // Some of these property lookups (562, 296, 284) are also used for other classes
            // above; each is read here from this class's own instances.
            return (GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(622), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(562))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(622), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(296))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(622), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(284))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(622), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(456)));
        }

        //========================
        //Монитор
        //========================
        private static string GetMonitorInfo()
        {
            // Only two properties; a machine with no instance of this class contributes an empty
            // string at this point.
            return (GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(656), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(702))
                     + GetWmiValue(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(656), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(284)));
        }

        private static string GetNetworkInfo()
        {
            // The only filtered query: the value comes from the first instance whose filter
            // property matches, not simply the first instance.
            return
                GetWmiValueFiltered(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(732), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(802), pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(826));
        }

        //========================
        //NetBios name
        //========================
        private static string GetComputerName()
        {
            // SystemInformation.ComputerName is the local NetBIOS name, so renaming the computer
            // changes the identifier.
            return SystemInformation.ComputerName;
        }
    }
}
