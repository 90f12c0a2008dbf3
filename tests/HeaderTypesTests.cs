using Xunit;
using ZWave.BasicApplication.Enums;

namespace Tests
{
    /// <summary>
    /// The frame header types read straight off the wire bytes.
    /// </summary>
    public class HeaderTypesTests
    {
        [Fact]
        public void WireBytesCastToTheirHeaderTypes()
        {
            Assert.Equal(HeaderTypes.StartOfFrame, (HeaderTypes) 0x01);
            Assert.Equal(HeaderTypes.Acknowledge, (HeaderTypes) 0x06);
            Assert.Equal(HeaderTypes.NotAcknowledged, (HeaderTypes) 0x15);
            Assert.Equal(HeaderTypes.Can, (HeaderTypes) 0x18);
        }
    }
}
