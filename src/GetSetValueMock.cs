/*
 * Answers every call of the device value interface from memory, with no hardware behind it. Common
 * and bank values share one dictionary keyed by a (bank, tag) byte pair, and common values use
 * bank 0xFF. Signed values are stored as their unsigned bit pattern. Keys never written read as 0.
 * Info counters drift by a random step on each GetInfos call. A lock guards the value dictionary.
 */
using System;
using Maestro.Interface.Communication;
using System.Collections.Generic;
using System.ComponentModel;

namespace Maestro.Interface
{
  public class GetSetValueMock : IGetSetValue, INotifyPropertyChanged
  {
    private const ushort DefaultValue = 0;
    /// <summary>
    /// Because common values sit in the bank dictionary under this byte, a bank numbered 0xFF
    /// addresses the same entries as the common values.
    /// </summary>
    private const byte CommonBank = 0xFF;
    private readonly Dictionary<InfoTag, short> _infos = new Dictionary<InfoTag, short>();
    private readonly object _lockObject = new object();
    private readonly Random _random = new Random();
    private readonly Dictionary<Tuple<byte, byte>, ushort> _values = new Dictionary<Tuple<byte, byte>, ushort>();

    public GetSetValueMock()
    {
      // Every enum member is seeded with 0, so GetInfos can index each tag without a missing-key
      // check.
      foreach (InfoTag infoTag in Enum.GetValues(typeof (InfoTag)))
        _infos.Add(infoTag, 0);
    }

    public short GetInfo(InfoTag tag)
    {
      return 0;
    }

    public IDictionary<InfoTag, short> GetInfos()
    {
      foreach (InfoTag infoTag in Enum.GetValues(typeof (InfoTag)))
      {
        //add random value to _infos

        _infos[infoTag] = (short) (_infos[infoTag] + ((short) _random.Next() >> 7));
      }

      // The internal dictionary itself is returned, not a copy, so the caller sees later updates.
      return _infos;
    }

    public void UploadFirmware(IList<byte[]> firmware)
    {
    }

    public double FirmwarePercent
    {
      get
      {
        return 0;
      }
    }

    public bool HiThere()
    {
      return true;
    }

    public string Version
    {
      get { return "Demo Mode"; }
    }

    public ushort GetCommonUnsignedValue(CommonTag tag)
    {
      var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
      return GetUnsignedValue(key);
    }

    public bool SetCommonUnsignedValue(CommonTag tag, ushort value)
    {
      var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
      return SetUnsignedValue(key, value);
    }

    public short GetCommonSignedValue(CommonTag tag)
    {
      var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
      // The unchecked cast keeps the bits as they are, so a stored 65535 reads as -1, and the
      // signed setters store -1 as 65535.
      return unchecked((short) GetUnsignedValue(key));
    }

    public bool SetCommonSignedValue(CommonTag tag, short value)
    {
      var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
      return SetUnsignedValue(key, unchecked((ushort) value));
    }

    public ushort GetBankUnsignedValue(byte bank, BankTag tag)
    {
      var key = new Tuple<byte, byte>(bank, (byte) tag);
      return GetUnsignedValue(key);
    }

    public bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value)
    {
      var key = new Tuple<byte, byte>(bank, (byte) tag);
      return SetUnsignedValue(key, value);
    }

    public short GetBankSignedValue(byte bank, BankTag tag)
    {
      var key = new Tuple<byte, byte>(bank, (byte) tag);
      return unchecked((short) GetUnsignedValue(key));
    }

    public bool SetBankSignedValue(byte bank, BankTag tag, short value)
    {
      var key = new Tuple<byte, byte>(bank, (byte) tag);
      return SetUnsignedValue(key, unchecked((ushort) value));
    }

    public ulong GetSerialFromUserCode()
    {
      return 0x0001000122446688;
    }

    public void ClearCache()
    {
    }

    public bool JumpToUserCode()
    {
      return true;
    }

    /// <summary>
    /// Reports success without copying any stored values.
    /// </summary>
    public bool CopyBank(byte from, byte to)
    {
      return true;
    }

    public bool FactoryReset()
    {
      // Clearing makes every key read as 0 again; the info counters are left as they are.
      _values.Clear();
      return true;
    }

    public void GenerateHardFault()
    {
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (null != PropertyChanged)
      {
        PropertyChanged(this, e);
      }
    }

    private bool SetUnsignedValue(Tuple<byte, byte> key, ushort value)
    {
      lock (_lockObject)
      {
        // The entry is added or overwritten, so writing the same key twice keeps the last value,
        // and the method always reports success.
        if (!_values.ContainsKey(key)) _values.Add(key, value);
        else _values[key] = value;
      }
      return true;
    }

    private ushort GetUnsignedValue(Tuple<byte, byte> key)
    {
      lock (_lockObject)
      {
        // A missing key reads as DefaultValue and is not added to the dictionary.
        if (!_values.ContainsKey(key)) return DefaultValue;
        return _values[key];
      }
    }
  }
}
