/*
 * Abstracts a byte channel: packets go out through SendPacket, and received bytes arrive through
 * DataReceivedEvent.
 */
using System;
using System.Collections.Generic;

namespace Maestro.Interface.Communication
{
    public interface IChannel
    {
        bool IsAvailable { get; }

        void SendPacket(byte[] buffer);


        event Action<object, IEnumerable<byte>> DataReceivedEvent;

        void Clear();

        void Connect();
    }
}
