/*
 * Talks to a set of addressed units over one shared packet channel. RefreshConnections clears the
 * channel, asks how many units answer a discovery packet, and rebuilds the unit list with
 * addresses 0 up to that count minus one. Each unit then sends its own packets through the
 * manager's channel. A disconnection reported by the channel is raised again as this manager's
 * Disconnection event.
 */
using System;
using System.Collections.Generic;

namespace Maestro.Interface.Communication
{
	public class UnitManager : IDisposable
	{
        /// <summary>
        /// Holds one unit's address and sends commands to it through the owning manager's channel,
        /// which it reaches through the manager's private field.
        /// </summary>
        public class UnitBase
        {
			private readonly byte _address;
			private readonly UnitManager _manager;

			public UnitBase(UnitManager manager, byte address)
			{
				_manager = manager;
				_address = address;
			}

          protected byte[] SendSynchronous(Command command, TimeSpan? timeoutoverride = null)
          {
            return SendSynchronous(command, new byte[0], timeoutoverride);
          }

          /// <summary>
          /// Builds a packet addressed to this unit and waits for the reply. A reply that is
          /// missing, invalid, echoes a different command or does not come back with address 255
          /// yields null, so callers only need a null check.
          /// </summary>
          public byte[] SendSynchronous(Command command, byte[] data, TimeSpan? timeoutoverride = null, bool triggerDisconnect = true)
          {
            var packet = new Packet(_address, (byte)command, data);
            var result = _manager._packetChannel.SendSynchronous(packet, triggerDisconnect, timeoutoverride);

            if (result == null || !result.IsValid || result.Command != packet.Command || result.Address != 255)
              return null;
            else
            return result.Data;
          }

          protected void SendAsynchronous(Command command, byte[] data)
          {
            var packet = new Packet(_address, (byte)command, data);
            _manager._packetChannel.SendAsynchronous(packet);
          }

          protected void SendAsynchronous(Command command)
          {
            SendAsynchronous(command, new byte[0]);
          }

            public override string ToString()
            {
                return string.Format("Unit {0}", _address);
            }
        }

        private readonly PacketChannel _packetChannel;
        private readonly List<Unit> _units = new List<Unit>();

        public UnitManager(IChannel channel)
        {
            _packetChannel = new PacketChannel(channel);
            _packetChannel.Disconnection += PacketChannelDisconnection;
        }

        public IEnumerable<Unit> Units
        {
            get { return _units; }
        }

        public int UnitCount
        {
            get { return _units.Count; }
        }

        public Unit this[int index]
        {
            get { return _units[index]; }
        }

        public void Dispose()
      {
          _packetChannel.Dispose();
        }

        /// <summary>
        /// Clear runs first so leftovers in the channel do not mix with the discovery reply, and
        /// the list is emptied only after the count is known.
        /// </summary>
        public void RefreshConnections()
        {
            _packetChannel.Clear();
            var count = GetUnitCount();
            _units.Clear();
            for (byte i = 0; i < count; i++)
                _units.Add(new Unit(this, i));
        }

        private void PacketChannelDisconnection(object sender, EventArgs args)
        {
            InvokeDisconnection();
        }

        /// <summary>
        /// Sends HiThere to address 254 and derives the count from the replying address. For
        /// example, a reply from 252 gives 254 - 252 = 2 units, and no reply gives 0. It passes
        /// false where unit sends pass their triggerDisconnect flag.
        /// </summary>
        private byte GetUnitCount()
        {
            var packet = new Packet(254, (byte)Command.HiThere);
            var result = _packetChannel.SendSynchronous(packet, false);
            if (result == null) return 0;
            return (byte)(254 - result.Address);
        }

        #region Events

        public event Action<object, EventArgs> Disconnection;

        /// <summary>
        /// Copies the delegate before the null check, so a handler removed on another thread
        /// between the check and the call cannot cause a null invocation.
        /// </summary>
        private void InvokeDisconnection()
        {
            var handler = Disconnection;
            if (handler != null) handler(this, new EventArgs());
        }

        #endregion
    }
}
