/*
 * One unit reached through the UnitManager's packet channel. Values are cached per (bank, tag)
 * until ClearCache; a request that gets no answer reads as 0, or false for a write. Data is
 * little-endian, and the common settings live in bank 0xFF.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Maestro.Interface.Communication
{
    /// <summary>
    /// Implements IGetSetValue, so every model reaches the unit through these methods. Each request
    /// goes through the base class's SendSynchronous, and a null reply is taken as no answer.
    /// </summary>
    public class Unit : UnitManager.UnitBase, IGetSetValue
    {
        private const byte CommonBank = 0xFF;
        /// <summary>
        /// Only GetValue and SetValue fill this map, and only ClearCache empties it. Every access
        /// takes a lock on the map itself.
        /// </summary>
        private readonly Dictionary<Tuple<byte, byte>, ushort> _cache = new Dictionary<Tuple<byte, byte>, ushort>();
        /// <summary>
        /// Upload progress from 0 to 100. Only UploadFirmware changes it.
        /// </summary>
        private double _firmwarePercent;

        public Unit(UnitManager manager, byte address)
            : base(manager, address)
        {
        }

        /// <summary>
        /// Raised only for FirmwarePercent, by UploadFirmware.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void InvokePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public double FirmwarePercent
        {
            get { return _firmwarePercent; }
        }

        public string Version
        {
            get
            {
                // Not cached: each read of the property sends a new request and turns the reply
                // bytes into ASCII text.
                byte[] data = SendSynchronous(Command.GetVersion);
                return data == null ? null : Encoding.ASCII.GetString(data);
            }
        }

        private ushort GetValue(byte bank, byte tag)
        {
            // The lock covers only the lookup and the store, not the request in between, so the
            // channel call runs without holding the cache.
            var key = Tuple.Create(bank, tag);
            lock (_cache)
                if (_cache.ContainsKey(key)) return _cache[key];

            byte[] data = SendSynchronous(Command.GetValue, new[] {bank, tag});
            // A short or missing reply is not stored, so the next read asks the unit again instead
            // of returning a cached 0.
            if (data == null || data.Length < 2) return 0;
            // Example: the reply bytes 0x34, 0x12 give 0x1234, which is 4660.
            var value = BitConverter.ToUInt16(data, 0);
            lock (_cache)
                _cache[key] = value;
            return value;
        }

        private bool SetValue(byte bank, byte tag, ushort value)
        {
            // The payload is bank, tag, low byte, high byte. For example, 1000 (0x03E8) goes out
            // as bank, tag, 0xE8, 0x03. The cache changes only after a reply, so a failed write
            // leaves the old cached value in place.
            if (SendSynchronous(Command.SetValue, new[] {bank, tag, (byte) value, (byte) (value >> 8)}) == null)
                return false;
            lock (_cache)
                _cache[Tuple.Create(bank, tag)] = value;
            return true;
        }

        public ushort GetCommonUnsignedValue(CommonTag tag)
        {
            return GetValue(CommonBank, (byte) tag);
        }

        public bool SetCommonUnsignedValue(CommonTag tag, ushort value)
        {
            return SetValue(CommonBank, (byte) tag, value);
        }

        public short GetCommonSignedValue(CommonTag tag)
        {
            // The cached 16 bits are reinterpreted, so a stored 0xFFFF reads as -1.
            return unchecked((short) GetValue(CommonBank, (byte) tag));
        }

        public bool SetCommonSignedValue(CommonTag tag, short value)
        {
            // Negative values go out in two's complement, so -1 is written as 0xFFFF.
            return SetValue(CommonBank, (byte) tag, unchecked((ushort) value));
        }

        public ushort GetBankUnsignedValue(byte bank, BankTag tag)
        {
            return GetValue(bank, (byte) tag);
        }

        public bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value)
        {
            return SetValue(bank, (byte) tag, value);
        }

        public short GetBankSignedValue(byte bank, BankTag tag)
        {
            return unchecked((short) GetValue(bank, (byte) tag));
        }

        public bool SetBankSignedValue(byte bank, BankTag tag, short value)
        {
            return SetValue(bank, (byte) tag, unchecked((ushort) value));
        }

        public short GetInfo(InfoTag tag)
        {
            // Infos bypass the cache and always ask the unit.
            byte[] data = SendSynchronous(Command.GetInfo, new[] {(byte) tag});
            return data == null || data.Length < 2 ? (short) 0 : BitConverter.ToInt16(data, 0);
        }

        public IDictionary<InfoTag, short> GetInfos()
        {
            byte[] data = SendSynchronous(Command.GetInfos);
            // The reply holds two bytes per InfoTag, in the order Enum.GetValues returns them, so
            // the tag at index 3 is read from byte 6. Extra bytes are ignored.
            InfoTag[] tags = Enum.GetValues(typeof(InfoTag)).Cast<InfoTag>().ToArray();
            if (data == null || data.Length < 2 * tags.Length) return null;
            return tags.Select((tag, i) => new {tag, i}).ToDictionary(x => x.tag, x => BitConverter.ToInt16(data, 2 * x.i));
        }

        public void UploadFirmware(IList<byte[]> firmware)
        {
            // Progress is reset and announced before the first request, so a bound view starts at
            // 0.
            _firmwarePercent = 0;
            InvokePropertyChanged("FirmwarePercent");
            // The block count goes out as two bytes, low byte first, so 300 blocks give 0x2C,
            // 0x01. Only the low 16 bits of the count are sent.
            SendSynchronous(Command.FirmwareBegin, new[] {(byte) firmware.Count, (byte) (firmware.Count >> 8)});
            // Blocks are sent in list order and their replies are not looked at. With 4 blocks,
            // progress reads 25, 50, 75 and 100.
            for (int i = 0; i < firmware.Count; i++)
            {
                SendSynchronous(Command.FirmwareNext, firmware[i]);
                _firmwarePercent = 100.0 * (i + 1) / firmware.Count;
                InvokePropertyChanged("FirmwarePercent");
            }
            SendSynchronous(Command.FirmwareEnd);
            // After FirmwareEnd the unit is told to start its user code, and the result of that
            // request is dropped.
            JumpToUserCode();
        }

        public bool HiThere()
        {
            return SendSynchronous(Command.HiThere) != null;
        }

        public ulong GetSerialFromUserCode()
        {
            // The EnterBootloader reply is ignored. The serial comes from the GetSerial reply that
            // follows, as 8 bytes, or 0 if fewer arrive.
            SendSynchronous(Command.EnterBootloader);
            byte[] data = SendSynchronous(Command.GetSerial);
            return data == null || data.Length < 8 ? 0 : BitConverter.ToUInt64(data, 0);
        }

        public void ClearCache()
        {
            // After this, each GetValue goes back to the unit once per key.
            lock (_cache)
                _cache.Clear();
        }

        public bool JumpToUserCode()
        {
            return SendSynchronous(Command.JumpToUserCode) != null;
        }

        /// <summary>
        /// The cache is left as it is, so cached values of the target bank are stale until
        /// ClearCache; MaestroViewModel.CopyBank clears the cache after copying.
        /// </summary>
        public bool CopyBank(byte from, byte to)
        {
            return SendSynchronous(Command.CopyBank, new[] {from, to}) != null;
        }

        public bool FactoryReset()
        {
            return SendSynchronous(Command.FactoryReset) != null;
        }

        public void GenerateHardFault()
        {
            // Sent without waiting for a reply, so nothing is reported back.
            SendAsynchronous(Command.GenerateHardFault);
        }
    }
}
