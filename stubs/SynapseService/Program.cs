// Starts the stand-in for the local Synapse service: SynapseService.exe [address] [folder]
using System;
using System.Threading;

namespace SynapseService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:54235/";
            using (new SynapseServiceStandIn(address, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("Synapse service stand-in listening on " + address + " (Ctrl+C stops it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
