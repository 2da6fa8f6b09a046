/*
 * Stand-in for the MPJ6 main unit (a device), not a rebuild of it: see MainUnitServer.
 * Usage: dotnet run --project stubs/MainUnit -- [--tcp-port 23] [--raw-port 2300] [--terminals 16]
 */
using System;
using System.Threading;

namespace MainUnit
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int tcpPort = MainUnitServer.DEFAULT_TCP_PORT;
            int rawPort = MainUnitServer.DEFAULT_RAW_PORT;
            int terminals = MainUnitState.DEFAULT_TERMINALS;

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                int value = int.Parse(args[i + 1]);
                switch (args[i])
                {
                    case "--tcp-port": tcpPort = value; break;
                    case "--raw-port": rawPort = value; break;
                    case "--terminals": terminals = value; break;
                    default: Console.WriteLine("Options: --tcp-port N --raw-port N --terminals N"); return;
                }
            }

            MainUnitServer server = new MainUnitServer(new MainUnitState(terminals));
            server.Start(tcpPort, rawPort);
            Console.WriteLine("Main-unit stand-in: TCP 127.0.0.1:{0}, raw (MPJ6_USB_MAINUNIT=127.0.0.1:{1}), {2} terminals.",
                server.TcpPort, server.RawPort, terminals);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
