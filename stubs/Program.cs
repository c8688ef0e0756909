// Runs the camera device stand-in on its own: mono stubs.exe <address> <port>...
using System;
using System.Linq;
using System.Threading;

namespace Stubs
{
    internal static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1";
            int[] ports = args.Skip(1).Select(int.Parse).ToArray();
            CameraDevice.Start(address, ports);
            Console.WriteLine("Camera device on " + address + " ports " + string.Join(", ", ports.Concat(new[] { 80 }).Distinct()));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
