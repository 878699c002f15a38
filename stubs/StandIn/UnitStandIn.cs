// Stand-in for the gyro unit (a device): a TCP server on 127.0.0.1 speaking the unit's packet
// framing, holding setting values in memory, reading infos from a text file and writing an
// uploaded firmware image to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Maestro.Interface.Communication;

namespace StandIn
{
    public class UnitStandIn : IDisposable
    {
        private const byte StartByte = 0x55;
        private const byte EndByte = 0x3C;
        private const byte EscapeByte = 0xC3;
        private const byte CommonBank = 0xFF;
        private const byte UnitAddress = 0;
        private const byte BroadcastAddress = 254;

        private readonly ulong _serial;
        private readonly string _version;
        private readonly string _infosFile;
        private readonly string _firmwareFile;
        private readonly int _port;

        private readonly object _lock = new object();
        private readonly Dictionary<(byte bank, byte tag), ushort> _values = new Dictionary<(byte, byte), ushort>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private List<byte> _firmware; // null while no upload is going on
        private TcpListener _listener;

        public UnitStandIn(ulong serial, string version, string infosFile, string firmwareFile, int port = 2000)
        {
            _serial = serial;
            _version = version;
            _infosFile = infosFile;
            _firmwareFile = firmwareFile;
            _port = port;
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "UnitStandIn accept" }.Start();
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_listener != null) _listener.Stop();
                _listener = null;
                foreach (var client in _clients) client.Close();
                _clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            var listener = _listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // listener stopped
                }
                lock (_lock)
                {
                    if (_listener == null) { client.Close(); return; }
                    _clients.Add(client);
                }
                new Thread(() => ClientLoop(client)) { IsBackground = true, Name = "UnitStandIn client" }.Start();
            }
        }

        private void ClientLoop(TcpClient client)
        {
            var buffer = new List<byte>();
            var escaped = false;
            try
            {
                var stream = client.GetStream();
                var readBuffer = new byte[1024];
                while (true)
                {
                    var count = stream.Read(readBuffer, 0, readBuffer.Length);
                    if (count <= 0) break;
                    for (var i = 0; i < count; i++)
                    {
                        var b = readBuffer[i];
                        if (escaped) { buffer.Add(b); escaped = false; }
                        else if (b == EscapeByte) escaped = true;
                        else if (b == StartByte) buffer.Clear();
                        else if (b == EndByte)
                        {
                            var reply = HandlePacket(buffer);
                            buffer.Clear();
                            if (reply != null) stream.Write(reply, 0, reply.Length);
                        }
                        else buffer.Add(b);
                    }
                }
            }
            catch (Exception)
            {
                // connection closed or reset
            }
            finally
            {
                lock (_lock) _clients.Remove(client);
                client.Close();
            }
        }

        // Takes the unescaped bytes [address, command, data..., checksum]; returns the escaped reply or null.
        private byte[] HandlePacket(List<byte> packet)
        {
            if (packet.Count < 3) return null;
            byte sum = 0;
            for (var i = 0; i < packet.Count - 1; i++) sum += packet[i];
            if (sum != packet[packet.Count - 1]) return null;

            var address = packet[0];
            var command = packet[1];
            var data = packet.GetRange(2, packet.Count - 3).ToArray();

            if (address == BroadcastAddress)
                return command == (byte)Command.HiThere ? Frame(253, command, new byte[0]) : null;
            if (address != UnitAddress) return null;
            if (command == (byte)Command.GenerateHardFault) return null;

            byte[] replyData;
            lock (_lock) replyData = Answer((Command)command, data);
            return replyData == null
                ? Frame(255, (byte)Command.Error, new byte[0])
                : Frame(255, command, replyData);
        }

        // The reply data for a request to the unit, or null when the unit refuses it.
        private byte[] Answer(Command command, byte[] data)
        {
            var none = new byte[0];
            switch (command)
            {
                case Command.HiThere:
                case Command.EnterBootloader:
                case Command.JumpToUserCode:
                    return data.Length == 0 ? none : null;
                case Command.GetVersion:
                    return data.Length == 0 ? Encoding.ASCII.GetBytes(_version) : null;
                case Command.GetValue:
                    if (data.Length != 2 || !IsValidTag(data[0], data[1])) return null;
                    return Short(GetHeld(data[0], data[1]));
                case Command.SetValue:
                    if (data.Length != 4 || !IsValidTag(data[0], data[1])) return null;
                    _values[(data[0], data[1])] = (ushort)(data[2] | data[3] << 8);
                    return none;
                case Command.GetInfo:
                    if (data.Length != 1 || !Enum.IsDefined(typeof(InfoTag), (int)data[0])) return null;
                    return Short((ushort)ReadInfos()[data[0]]);
                case Command.GetInfos:
                    if (data.Length != 0) return null;
                    var infos = ReadInfos();
                    var all = new List<byte>();
                    foreach (var info in infos) all.AddRange(Short((ushort)info));
                    return all.ToArray();
                case Command.GetSerial:
                    if (data.Length != 0) return null;
                    var serial = new byte[8];
                    for (var i = 0; i < 8; i++) serial[i] = (byte)(_serial >> (8 * i));
                    return serial;
                case Command.FirmwareBegin:
                    if (data.Length != 2) return null;
                    _firmware = new List<byte>();
                    return none;
                case Command.FirmwareNext:
                    if (_firmware == null) return null;
                    _firmware.AddRange(data);
                    return none;
                case Command.FirmwareEnd:
                    if (data.Length != 0 || _firmware == null) return null;
                    File.WriteAllBytes(_firmwareFile, _firmware.ToArray());
                    _firmware = null;
                    return none;
                case Command.FactoryReset:
                    if (data.Length != 0) return null;
                    _values.Clear();
                    return none;
                case Command.CopyBank:
                    if (data.Length != 2 || !IsValidBank(data[0]) || !IsValidBank(data[1])) return null;
                    var from = data[0];
                    var to = data[1];
                    foreach (var key in new List<(byte bank, byte tag)>(_values.Keys))
                        if (key.bank == to) _values.Remove(key);
                    foreach (var pair in new List<KeyValuePair<(byte bank, byte tag), ushort>>(_values))
                        if (pair.Key.bank == from) _values[(to, pair.Key.tag)] = pair.Value;
                    return none;
                default:
                    return null;
            }
        }

        private ushort GetHeld(byte bank, byte tag)
        {
            ushort value;
            return _values.TryGetValue((bank, tag), out value) ? value : (ushort)0;
        }

        private static bool IsValidBank(byte bank)
        {
            return bank <= 2 || bank == CommonBank;
        }

        private static bool IsValidTag(byte bank, byte tag)
        {
            if (bank == CommonBank) return Enum.IsDefined(typeof(CommonTag), (int)tag);
            return bank <= 2 && Enum.IsDefined(typeof(BankTag), (int)tag);
        }

        // One value per InfoTag in enum order, from the infos file (re-read every time; others 0).
        private short[] ReadInfos()
        {
            var infos = new short[Enum.GetValues(typeof(InfoTag)).Length];
            if (!File.Exists(_infosFile)) return infos;
            foreach (var line in File.ReadAllLines(_infosFile))
            {
                var parts = line.Split('=');
                InfoTag tag;
                short value;
                if (parts.Length == 2 && Enum.TryParse(parts[0].Trim(), out tag) && Enum.IsDefined(typeof(InfoTag), tag)
                    && short.TryParse(parts[1].Trim(), out value))
                    infos[(int)tag] = value;
            }
            return infos;
        }

        private static byte[] Short(ushort value)
        {
            return new[] { (byte)value, (byte)(value >> 8) };
        }

        // 0x55 0x55, the escaped [address, command, data..., checksum], 0x3C.
        private static byte[] Frame(byte address, byte command, byte[] data)
        {
            var raw = new List<byte> { address, command };
            raw.AddRange(data);
            byte sum = 0;
            foreach (var b in raw) sum += b;
            raw.Add(sum);

            var framed = new List<byte> { StartByte, StartByte };
            foreach (var b in raw)
            {
                if (b == StartByte || b == EscapeByte || b == EndByte) framed.Add(EscapeByte);
                framed.Add(b);
            }
            framed.Add(EndByte);
            return framed.ToArray();
        }
    }
}
