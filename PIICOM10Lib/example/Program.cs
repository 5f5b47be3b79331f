/*
 * Takes a gate number and an address from the command line, subscribes to both card events,
 * connects, sends one message and keeps the process alive until Enter.
 */
using System;
using PIICOM10Lib;

namespace PIICOM10Lib.Example
{
    /// <summary>
    /// Connects to one gate, prints the cards it reads, sends it three lines and closes on Enter.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: Example.exe GATE_NUMBER ADDRESS");
                return;
            }

            CoPiiCom gate = new CoPiiCom();
            gate.DataFromGate += cardInfo => Console.WriteLine("DataFromGate: " + cardInfo);
            gate.DataFromGate2 += (cardInfo, chipId) => Console.WriteLine("DataFromGate2: " + cardInfo + ", chip " + chipId);

            int nRetVal = 0;
            // int.Parse throws on a gate number that is not numeric; nRetVal starts at 0 and is
            // passed by ref so SetConnection can set it, and it is printed unchecked before
            // SendData runs.
            gate.SetConnection(int.Parse(args[0]), args[1], ref nRetVal);
            Console.WriteLine("nRetVal: " + nRetVal);

            gate.SendData(1, 1, 1, "Welcome", "Please show your card", "Thank you", 5);
            Console.WriteLine("Press Enter to close the connection.");
            // Blocking here keeps the process running while the handlers print.
            Console.ReadLine();
            gate.CloseConnection();
        }
    }
}
