/*
 * Turns a byte stream from an IChannel into framed packets and pairs each request sent with one
 * reply. Incoming bytes are unescaped into a buffer on the channel's callback thread. An end byte
 * builds a Packet and signals the waiting sender, which copies the packet and releases the slot
 * for the next reply. _notWaitingForAnswer lets one send through at a time. A synchronous send
 * tries up to five times, clearing the channel between tries, before it marks the channel
 * disconnected and raises Disconnection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Maestro.Interface.Communication {
    public class PacketChannel : IDisposable {
        private const int RetryNumber = 5;
        /// <summary>
        /// Starts set so the first reply can be stored; each later reply must wait until the one
        /// before it has been consumed.
        /// </summary>
        private readonly AutoResetEvent _messageConsumedEvent = new AutoResetEvent(true);
        /// <summary>
        /// Set once a reply, or null for an unparsable one, is in _lastPacketReceived.
        /// </summary>
        private readonly AutoResetEvent _messageReceivedEvent = new AutoResetEvent(false);
        /// <summary>
        /// Held for the whole of a send so that requests never overlap and each reply belongs to
        /// the request that is waiting.
        /// </summary>
        private readonly AutoResetEvent _notWaitingForAnswer = new AutoResetEvent(true);
        private readonly List<byte> _receiveBuffer = new List<byte>();
        private readonly object _lockObject = new Object();
        private readonly IChannel _channel;
        private readonly TimeSpan _timeout;
        private bool _escaped;
        private Packet _lastPacketReceived;
        private bool _disconnected = false;
        /// <summary>
        /// Counts start bytes since the last data byte; escaped bytes leave it unchanged.
        /// </summary>
        private int _startBytes;

        public PacketChannel(IChannel channel, TimeSpan? timeout = null) {
            _timeout = timeout ?? new TimeSpan(0,0,5);
            _channel = channel;
            _channel.DataReceivedEvent += ChannelDataReceived;
        }

        public void Dispose() {
            if (_channel as IDisposable != null)
                (_channel as IDisposable).Dispose();
        }

        public event Action<object, EventArgs> Disconnection;

        private void InvokeDisconnection() {
            var handler = Disconnection;
            if (handler != null) handler(this, new EventArgs());
        }

        private void ChannelDataReceived(object sender, IEnumerable<byte> data) {
            lock (_lockObject) {
                foreach (var b in data) {
                    if (_escaped) {
                        _receiveBuffer.Add(b);
                        _escaped = false;
                    } else
                        switch (b) {
                            case Packet.EscapeByte:
                                _escaped = true;
                                break;
                            case Packet.StartByte:
                                _startBytes++;
                                break;
                            case Packet.EndByte:
                                // Blocks the reading thread until the sender has taken the
                                // previous reply or it has been dropped, and throws if that takes
                                // longer than the timeout.
                                if (!_messageConsumedEvent.WaitOne(_timeout)) throw new Exception();
                                try {
                                    try {
                                        // An unparsable packet is stored as null, so the waiting
                                        // sender still wakes and treats it as no answer.
                                        _lastPacketReceived = new Packet(_receiveBuffer);
                                    } catch {
                                        _lastPacketReceived = null;
                                    }
                                } finally {
                                    _messageReceivedEvent.Set();
                                    _receiveBuffer.Clear();
                                }
                                // Returning here ignores any bytes left in this chunk after the
                                // end byte.
                                return;
                            default:
                                // Two or more start bytes before a data byte discard whatever was
                                // collected, so a packet starts fresh; a single start byte keeps
                                // the buffer.
                                if (_startBytes >= 2) _receiveBuffer.Clear();
                                _receiveBuffer.Add(b);
                                _startBytes = 0;
                                break;
                        }
                }
            }
        }

        /// <summary>
        /// Fire-and-forget: returns silently if the channel is disconnected or if another send
        /// still holds the slot after 5000 ms.
        /// </summary>
        public void SendAsynchronous(Packet packet) {
            if (_disconnected) return;
            if (!_notWaitingForAnswer.WaitOne(5000))
                return;
            try {
                var buffer = packet.EscapedBuffer;
                _channel.SendPacket(buffer.ToArray());
            } finally {
                _notWaitingForAnswer.Set();
            }
        }

        public Packet SendSynchronous(Packet packet, bool notifyDisconnect = true, TimeSpan? timeoutoverride = null) {
            // Waits up to three reply timeouts for the slot, for example 15000 ms with the default
            // 5 s, and returns null if it stays taken.
            if (!_notWaitingForAnswer.WaitOne(3 * (int) (timeoutoverride?.TotalMilliseconds ?? _timeout.TotalMilliseconds)))
                return null;
            Packet toReturn = null;
            try {
                var retryCount = 0;
                for (; retryCount < RetryNumber; retryCount++) {
                    toReturn = TrySendSynchronous(packet, notifyDisconnect, timeoutoverride);
                    if (toReturn != null) {
                        break;
                    }
                    Clear();
                }
                // The counter reaches RetryNumber only when all five attempts returned null.
                if (retryCount == RetryNumber) {
                    _disconnected = true;
                    if (notifyDisconnect) InvokeDisconnection();
                }
            } finally {
                _notWaitingForAnswer.Set();
            }
            return toReturn;
        }

        public Packet TrySendSynchronous(Packet packet, bool notifyDisconnect, TimeSpan? timeoutoverride) {
            // After a disconnection, the next SendSynchronous fails its first attempt here at
            // once; the Clear that follows resets the flag, so the remaining attempts really send.
            if (_disconnected) return null;
            DropLateReply();
            var buffer = packet.EscapedBuffer;
            _channel.SendPacket(buffer.ToArray());
            if (_messageReceivedEvent.WaitOne(timeoutoverride ?? _timeout)) {
                if (_lastPacketReceived != null) {
                    // The reply is copied before _messageConsumedEvent is set, because after that
                    // the reader may overwrite _lastPacketReceived.
                    var toReturn = new Packet(_lastPacketReceived);
                    _messageConsumedEvent.Set();
                    return toReturn;
                }
                _messageConsumedEvent.Set();
            }
            return null;
        }

        public void Clear() {
            _disconnected = false;
            _channel.Clear();
            DropLateReply();
            // Locked because the receive callback fills the same buffer and counter.
            lock (_lockObject) {
                _startBytes = 0;
                _receiveBuffer.Clear();
            }
        }

        // A reply that came after its request gave up is dropped and its slot freed, so it is
        // neither taken as the next request's answer nor left blocking the replies that follow.
        private void DropLateReply() {
            if (_messageReceivedEvent.WaitOne(0)) _messageConsumedEvent.Set();
        }
    }
}
