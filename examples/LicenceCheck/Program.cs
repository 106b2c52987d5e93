// Plays the COM caller of LicenceWatchClientCom, which this machine lacks: it creates the class,
// calls CreateObject, and runs one command through ILicenceWatchClient.
using System;
using LicenceWatchClientCom;

namespace LicenceCheck
{
    static class Program
    {
        [STAThread]
        static int Main(string[] Args)
        {
            // CreateObject comes before any other call; the tests show IsLicence on an object
            // without it returning 0 after a message.
            ILicenceWatchClient Client = new LicenceWatchClient();
            Client.CreateObject();
            int First = 0;
            // The option counts only with a name after it, so "LicenceCheck --computer" alone
            // makes "--computer" the command and ends in the usage message.
            if (Args.Length > 1 && Args[0] == "--computer")
            {
                Client.TestComputerName = Args[1];
                First = 2;
            }
            string Command = First < Args.Length ? Args[First] : "";
            // Every argument after the command is a program name; for unreg-computer or an unknown
            // command the loop leaves them unused.
            for (int i = First + 1; i < Args.Length; i++)
            {
                if (Command == "check")
                {
                    int CountDays = 0;
                    int Result = Client.IsLicence(Args[i], ref CountDays);
                    Console.WriteLine(Args[i] + ": " + Result + ", CountDays " + CountDays);
                }
                else if (Command == "unreg-program")
                {
                    Client.UnRegProgram(Args[i]);
                }
            }
            // Check or unreg-program with no program names does nothing and returns 0; any other
            // command, or none, returns 2.
            if (Command == "unreg-computer")
            {
                Client.UnRegComputer();
            }
            else if (Command != "check" && Command != "unreg-program")
            {
                Console.Error.WriteLine("usage: LicenceCheck [--computer NAME] check PROGRAM... | unreg-program PROGRAM... | unreg-computer");
                return 2;
            }
            return 0;
        }
    }
}
