using MainUnit;
using System;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace MPJ6Tests
{
    /// <summary>
    /// Starts the main-unit stand-in (stubs/MainUnit) in-process once for all test classes marked [Collection("MainUnit")]:
    /// the TCP link on 127.0.0.1:23 (where TcpDeviceCommunication calls it; waits while another run holds the port) and a
    /// free raw port for the FTDI stand-in, and sets MPJ6_USB_MAINUNIT to RawAddress so that UsbDeviceCommunication finds it.
    /// <para>Server: the running MainUnitServer; State: its MainUnitState (what the unit holds, for assertions);
    /// RawAddress: "127.0.0.1:port" of the raw port; TcpAddress: the address to hand to a TCP link.</para>
    /// </summary>
    public class MainUnitFixture : IDisposable
    {
        public const string TcpAddress = "127.0.0.1";

        public MainUnitServer Server { get; }

        public MainUnitState State => Server.State;

        public string RawAddress => TcpAddress + ":" + Server.RawPort;

        public MainUnitFixture()
        {
            Server = new MainUnitServer(new MainUnitState());
            DateTime deadline = DateTime.UtcNow.AddMinutes(3);
            while (true)
            {
                try
                {
                    Server.Start(MainUnitServer.DEFAULT_TCP_PORT, 0);
                    break;
                }
                catch (SocketException) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(500); // port 23 held by another run
                }
            }

            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, RawAddress);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, null);
            Server.Stop();
        }
    }

    [CollectionDefinition("MainUnit")]
    public class MainUnitCollection : ICollectionFixture<MainUnitFixture>
    {
    }
}
