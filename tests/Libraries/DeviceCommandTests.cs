using NortaTra;
using Xunit;

namespace MPJ6Tests.Libraries
{
    public class DeviceCommandTests
    {
        [Fact]
        public void CommandPacketIsFramedWithLengthAndCode()
        {
            Assert.Equal(new byte[] { 0x02, 0x02, 0x3B, 0x01, 0x03 }, new GetSerialNumberCommand().ToPacket());
            Assert.Equal(new byte[] { 0x02, 0x01, 0x33, 0x03 }, new ResetCommand().ToPacket());
        }

        [Fact]
        public void ResponseSplitsCodeFromData()
        {
            DeviceResponse response = new DeviceResponse();
            response.AddRange(new byte[] { (byte)ENUM_RESPONSES.RESPONSE_DATA, 0x41, 0x42 });

            Assert.True(response.Is(ENUM_RESPONSES.RESPONSE_DATA));
            Assert.Equal(new byte[] { 0x41, 0x42 }, response.Data.ToArray());
            Assert.Equal(ENUM_RESPONSES.RESPONSE_NONE, new DeviceResponse().Code);
        }
    }
}
