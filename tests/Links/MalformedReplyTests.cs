using NortaTra;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace MPJ6Tests.Links
{
    /// <summary>
    /// A peer that answers the first packet well and the second with a wrong END byte, over the FTDI stand-in.
    /// </summary>
    [Collection("MainUnit")]
    public class MalformedReplyTests
    {
        private readonly MainUnitFixture _unit;

        public MalformedReplyTests(MainUnitFixture unit)
        {
            _unit = unit;
        }

        [Fact]
        public void ReplyWithAWrongEndByteIsRefused()
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            Task answers = Task.Run(() =>
            {
                using TcpClient client = peer.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                byte[] packet = new byte[5];
                stream.ReadExactly(packet);
                stream.Write(new byte[] { 0x02, 0x03, (byte)ENUM_RESPONSES.RESPONSE_DATA, 0x41, 0x42, 0x03 });
                stream.ReadExactly(packet);
                stream.Write(new byte[] { 0x02, 0x01, (byte)ENUM_RESPONSES.RESPONSE_ACK, 0x7F });
            });
            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, "127.0.0.1:" + ((IPEndPoint)peer.LocalEndpoint).Port);
            try
            {
                using DeviceCommunication link = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.UsbDeviceCommunication);

                Assert.True(link.IsConnected);
                Assert.Equal(new byte[] { 0x41, 0x42 }, link.Response.Data.ToArray());
                Assert.Throws<PacketFormatException>(() => link.SendCommand(new GetSerialNumberCommand()));
            }
            finally
            {
                Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, _unit.RawAddress);
                peer.Stop();
            }
            answers.Wait(TimeSpan.FromSeconds(5));
        }
    }
}
