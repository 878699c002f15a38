/*
 * Packet framing, and PacketChannel's retries, disconnection, late replies and turn-taking over a
 * channel that answers only when told to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Maestro.Interface.Communication;
using Xunit;

namespace Maestro.Interface.Tests
{
    using Command = Maestro.Interface.Communication.Command;

    /// <summary>
    /// Each test drives a real PacketChannel over AnsweringChannel, a fake IChannel whose
    /// silent-send limit and hold gate script which requests get an answer and when, and whose
    /// counters of sends and clears show afterwards how often PacketChannel sent and cleared.
    /// </summary>
    public class PacketChannelTests
    {
        private class AnsweringChannel : IChannel
        {
            /// <summary>
            /// Sends numbered up to this count get no reply; int.MaxValue keeps the channel silent,
            /// and raising it mid-test silences the next sends.
            /// </summary>
            public int SilentSends;
            public int Sends;
            public int Clears;
            public bool AnswerLate;
            public ManualResetEventSlim HoldNextSend;
            public readonly ManualResetEventSlim Sending = new ManualResetEventSlim();
            private IList<byte> _lateReply;

            public bool IsAvailable { get { return true; } }

            public event Action<object, IEnumerable<byte>> DataReceivedEvent;

            public void SendPacket(byte[] buffer)
            {
                // The gate is taken once and cleared, so only the first send after it is set
                // blocks; Sending tells the test a send has begun even while it waits.
                var hold = HoldNextSend;
                HoldNextSend = null;
                Sending.Set();
                if (hold != null) hold.Wait();
                // With address 0, as in every test here, index 3 of the escaped request is its
                // command byte, so each reply echoes the request's command; the data holds all
                // three frame bytes so replies exercise escaping too.
                var reply = new Packet(255, buffer[3], new byte[] {0x55, 0x3C, 0xC3});
                if (++Sends <= SilentSends)
                {
                    if (AnswerLate) _lateReply = reply.EscapedBuffer;
                    return;
                }
                DataReceivedEvent(this, reply.EscapedBuffer);
            }

            // The reply to the last silent send arrives now, after its request gave up.
            public void DeliverLateReply()
            {
                var reply = _lateReply;
                _lateReply = null;
                if (reply != null) DataReceivedEvent(this, reply);
            }

            public void Clear()
            {
                Clears++;
                // A clear also delivers any stored late reply, so that reply lands in the middle
                // of PacketChannel's retry.
                DeliverLateReply();
            }

            public void Connect()
            {
            }
        }

        [Fact]
        public void EscapedBufferEscapesFrameBytesAndEndsWithTheChecksum()
        {
            var packet = new Packet(0, (byte) Command.SetValue, new byte[] {0x55, 0x3C, 0xC3, 0x01});

            // The expected bytes give SetValue as 0x04; checksum 0x00+0x04+0x55+0x3C+0xC3+0x01 =
            // 0x159, kept as 0x59, and each 0x55, 0x3C and 0xC3 in the body is preceded by 0xC3.
            Assert.Equal(new byte[] {0x55, 0x55, 0x00, 0x04, 0xC3, 0x55, 0xC3, 0x3C, 0xC3, 0xC3, 0x01, 0x59, 0x3C}, packet.EscapedBuffer.ToArray());
            Assert.Equal(packet, new Packet(packet.UnescapedBuffer));

            var corrupted = packet.UnescapedBuffer.ToList();
            // Changing one byte makes the checksum wrong, which the parsing constructor must
            // reject.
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
            // Two silent sends, then an answer: three sends, with one clear before each retry.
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
            // Five sends in all before the request gives up and Disconnection is raised once.
            Assert.Equal(5, channel.Sends);

            packetChannel.SendAsynchronous(new Packet(0, (byte) Command.GenerateHardFault));
            Assert.Equal(5, channel.Sends);

            channel.SilentSends = 0;
            Assert.NotNull(packetChannel.SendSynchronous(new Packet(0, (byte) Command.HiThere)));
        }

        [Fact]
        public void ALateReplyIsDroppedAndNotTakenAsTheNextAnswer()
        {
            var channel = new AnsweringChannel {SilentSends = 1, AnswerLate = true};
            var packetChannel = new PacketChannel(channel, TimeSpan.FromMilliseconds(50));

            // The one silent send makes this request give up; it does not clear, since the only
            // clear counted comes from the last request.
            Assert.Null(packetChannel.TrySendSynchronous(new Packet(0, (byte) Command.GetVersion), true, null));
            channel.DeliverLateReply();
            Assert.Equal((byte) Command.GetSerial, packetChannel.TrySendSynchronous(new Packet(0, (byte) Command.GetSerial), true, null).Command);

            // The late reply arrives while a retry clears the channel.
            channel.SilentSends = channel.Sends + 1;
            // Sends is 2 here, so this request's third send is silent and stored; its retry clears
            // the channel, which delivers that stale reply, and the fourth send is answered.
            Assert.Equal((byte) Command.HiThere, packetChannel.SendSynchronous(new Packet(0, (byte) Command.HiThere)).Command);
            Assert.Equal(1, channel.Clears);
        }

        [Fact]
        public void AnAsynchronousSendThatGivesUpLeavesTheSynchronousRequestItsTurn()
        {
            var release = new ManualResetEventSlim();
            var channel = new AnsweringChannel {HoldNextSend = release};
            var packetChannel = new PacketChannel(channel, TimeSpan.FromMilliseconds(100));

            var request = Task.Run(() => packetChannel.SendSynchronous(new Packet(0, (byte) Command.GetSerial)));
            Assert.True(channel.Sending.Wait(5000));

            packetChannel.SendAsynchronous(new Packet(0, (byte) Command.GenerateHardFault));
            Assert.Null(packetChannel.SendSynchronous(new Packet(0, (byte) Command.GetVersion), false, TimeSpan.FromMilliseconds(100)));
            // Sends is counted only after the gate opens, so zero means neither later request
            // reached the channel while the first was held.
            Assert.Equal(0, channel.Sends);

            release.Set();
            Assert.Equal((byte) Command.GetSerial, request.Result.Command);
            Assert.Equal(1, channel.Sends);
        }
    }
}
