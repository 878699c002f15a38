/*
 * Packet framing, and PacketChannel's retries and disconnection over a channel that answers only
 * when told to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Maestro.Interface.Communication;
using Xunit;

namespace Maestro.Interface.Tests
{
    using Command = Maestro.Interface.Communication.Command;

    public class PacketChannelTests
    {
        private class AnsweringChannel : IChannel
        {
            public int SilentSends;
            public int Sends;
            public int Clears;

            public bool IsAvailable { get { return true; } }

            public event Action<object, IEnumerable<byte>> DataReceivedEvent;

            public void SendPacket(byte[] buffer)
            {
                if (++Sends <= SilentSends) return;
                var reply = new Packet(255, buffer[3], new byte[] {0x55, 0x3C, 0xC3});
                DataReceivedEvent(this, reply.EscapedBuffer);
            }

            public void Clear()
            {
                Clears++;
            }

            public void Connect()
            {
            }
        }

        [Fact]
        public void EscapedBufferEscapesFrameBytesAndEndsWithTheChecksum()
        {
            var packet = new Packet(0, (byte) Command.SetValue, new byte[] {0x55, 0x3C, 0xC3, 0x01});

            Assert.Equal(new byte[] {0x55, 0x55, 0x00, 0x04, 0xC3, 0x55, 0xC3, 0x3C, 0xC3, 0xC3, 0x01, 0x59, 0x3C}, packet.EscapedBuffer.ToArray());
            Assert.Equal(packet, new Packet(packet.UnescapedBuffer));

            var corrupted = packet.UnescapedBuffer.ToList();
            corrupted[2] = 0x56;
            Assert.ThrowsAny<Exception>(() => new Packet(corrupted));
        }

        [Fact]
        public void SendSynchronousRetriesAfterClearingTheChannel()
        {
            var channel = new AnsweringChannel {SilentSends = 2};
            var packetChannel = new PacketChannel(channel, TimeSpan.FromMilliseconds(50));
            var disconnections = 0;
            packetChannel.Disconnection += (sender, args) => disconnections++;

            Packet reply = packetChannel.SendSynchronous(new Packet(0, (byte) Command.GetVersion));

            Assert.Equal(new byte[] {0x55, 0x3C, 0xC3}, reply.Data);
            Assert.Equal((byte) Command.GetVersion, reply.Command);
            Assert.Equal(3, channel.Sends);
            Assert.Equal(2, channel.Clears);
            Assert.Equal(0, disconnections);
        }

        [Fact]
        public void AChannelThatNeverAnswersIsReportedDisconnectedOnce()
        {
            var channel = new AnsweringChannel {SilentSends = int.MaxValue};
            var packetChannel = new PacketChannel(channel, TimeSpan.FromMilliseconds(20));
            var disconnections = 0;
            packetChannel.Disconnection += (sender, args) => disconnections++;

            Assert.Null(packetChannel.SendSynchronous(new Packet(0, (byte) Command.HiThere)));
            Assert.Equal(1, disconnections);
            Assert.Equal(5, channel.Sends);

            packetChannel.SendAsynchronous(new Packet(0, (byte) Command.GenerateHardFault));
            Assert.Equal(5, channel.Sends);

            channel.SilentSends = 0;
            Assert.NotNull(packetChannel.SendSynchronous(new Packet(0, (byte) Command.HiThere)));
        }
    }
}
