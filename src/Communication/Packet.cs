/*
 * Models one message of a framed byte protocol: an address byte, a command byte, a payload and an
 * 8-bit additive checksum. A packet is built from its fields, copied from another packet, or
 * parsed from a buffer whose framing and escapes are already removed, and parsing checks the
 * checksum. UnescapedBuffer rebuilds address, command, payload and checksum, and EscapedBuffer
 * wraps that body for sending. Equality and hashing compare address, command, payload contents and
 * validity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Maestro.Interface.Communication
{
  public class Packet : IEquatable<Packet>
  {
    /// <summary>
    /// When framing, a body byte equal to any of these three markers gets an EscapeByte written in
    /// front of it.
    /// </summary>
    public const byte StartByte = 0x55;
    public const byte EndByte = 0x3C;
    public const byte EscapeByte = 0xC3;

    private readonly byte _address;
    private readonly byte _command;
    private readonly byte[] _data;
    /// <summary>
    /// Every constructor sets this to true except the parsing one when its buffer is shorter than
    /// three bytes, and the copy constructor, which takes the source's flag.
    /// </summary>
    private readonly bool _isValid;

    public Packet(byte address, byte command, byte[] data)
    {
      _address = address;
      _command = command;
      _data = data;
      _isValid = true;
    }

    public Packet(byte address, byte command) : this(address, command, new byte[] {})
    {
    }

    public Packet(Packet packet)
    {
      _address = packet._address;
      _command = packet._command;
      if (packet._data != null)
      {
        _data = new byte[packet._data.Length];
        packet._data.CopyTo(_data, 0);
      }
      _isValid = packet._isValid;
    }

    /// <summary>
    /// Expects address, command, payload, checksum. With fewer than three bytes it returns early,
    /// leaving the packet invalid and _data null. A wrong checksum throws. Example: [0x01, 0x02,
    /// 0x03] passes because 0x01 + 0x02 = 0x03, and the payload is empty.
    /// </summary>
    public Packet(IList<byte> unescapedBuffer)
    {
      // Check we have at least 3 bytes (command, address, checksum.
      if (unescapedBuffer.Count < 3)
        return;

      // Check the sum.
      if (CheckSum(unescapedBuffer, unescapedBuffer.Count - 1) != unescapedBuffer.Last())
        throw new Exception();

      // Extract the data:
      _data = new byte[unescapedBuffer.Count - 3];
      // Indices 2 to Count-2 are payload, and the last byte is the checksum, so the payload is
      // Count-3 long.
      for (int i = 2; i < unescapedBuffer.Count - 1; i++)
        _data[i - 2] = unescapedBuffer[i];
      _address = unescapedBuffer[0];
      _command = unescapedBuffer[1];
      _isValid = true;
    }

    public byte Address
    {
      get { return _address; }
    }

    public byte Command
    {
      get { return _command; }
    }

    public byte[] Data
    {
      // Returns a clone, so a caller cannot change the packet's own array.
      get { return (byte[]) _data.Clone(); }
    }

    public bool IsValid
    {
      get { return _isValid; }
    }

    public IList<byte> EscapedBuffer
    {
      get
      {
        IList<byte> unescapedBuffer = UnescapedBuffer;
        // The frame opens with two StartBytes. Example: address 0x01, command 0x54, no data gives
        // checksum 0x55, which must be escaped: 55 55 01 54 C3 55 3C.
        var res = new List<byte>(unescapedBuffer.Count) {StartByte, StartByte};
        foreach (byte b in unescapedBuffer)
        {
          if (b == StartByte || b == EscapeByte || b == EndByte)
            res.Add(EscapeByte);
          res.Add(b);
        }
        res.Add(EndByte);
        return res.AsReadOnly();
      }
    }

    public IList<byte> UnescapedBuffer
    {
      get
      {
        var res = new List<byte>(_data.Length + 3) {_address, _command};
        res.AddRange(_data);
        // The checksum covers address, command and data. It is computed before being appended, so
        // it does not include itself.
        res.Add(CheckSum(res));
        return res.AsReadOnly();
      }
    }

    #region IEquatable members

    public bool Equals(Packet other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return other._address == this._address && other._command == this._command && IsSameData(other._data) &&
             other._isValid.Equals(this._isValid);
    }

    private bool IsSameData(byte[] data)
    {
      if (data == null && _data == null)
        return true;

      if ((data == null && _data != null) || (data != null && _data == null))
        return false;

      if (data.Length != _data.Length)
        return false;

      for (int i = 0; i < data.Length; i++)
        if (data[i] != _data[i])
          return false;

      return true;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact type check means an instance of a subclass never equals a Packet through this
      // overload.
      if (obj.GetType() != typeof (Packet)) return false;

      return Equals((Packet) obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int result = _address.GetHashCode();
        result = (result*397) ^ _command.GetHashCode();
        // Folds the payload bytes with ×31 and XOR. The unchecked block lets the int wrap on
        // overflow instead of throwing.
        int dataHash = 0;
        if (_data != null)
          foreach (byte b in _data)
            dataHash = (dataHash*31) ^ b;
        result = (result*397) ^ dataHash;
        result = (result*397) ^ _isValid.GetHashCode();
        return result;
      }
    }

    public static bool operator ==(Packet left, Packet right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(Packet left, Packet right)
    {
      return !Equals(left, right);
    }

    #endregion

    /// <summary>
    /// Adds bytes modulo 256, for example 0xFF + 0x02 = 0x01. A negative count sums every item, and
    /// otherwise only the first count items are summed.
    /// </summary>
    private static byte CheckSum(IEnumerable<byte> data, int count = -1)
    {
      if (count < 0)
        return data.Aggregate((byte) 0, (sum, b) => (byte) (sum + b));

      byte res = 0;
      IEnumerator<byte> e = data.GetEnumerator();
      for (var i = 0; i < count; i++)
      {
        e.MoveNext();
        res += e.Current;
      }
      return res;
    }
  }
}
