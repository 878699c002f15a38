/*
 * Converts a Servo model's raw neutral and throw counts to time values (count divided by 3) and
 * back. From the neutral it derives the servo type, the allowed neutral and throw ranges, a
 * neutral offset in steps and a frequency limit. Reverse is stored as the sign of both throws, so
 * the throw getters return magnitudes and the setters keep the current sign. Setting Neutral
 * re-clamps both throws to the new range. The Neutral, throw and Reverse setters call RefreshMins
 * on the optional parent. Choosing a ServoType writes preset values through these same setters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Maestro.Interface.Models.Common;
using Maestro.Interface.Resources;

namespace Maestro.Interface.ViewModels.Common
{
  public class ServoViewModel : ViewModelBase<Servo>
  {
    /// <summary>
    /// Step is the neutral offset that counts as one unit of NeutralVariation. MinUpTime is the
    /// smallest throw and is also used in MaxThrow and in the MaxFrequency period.
    /// </summary>
    public const double Step = 8;
    public const double MinUpTime = 70;
    public const double MinDownTime = 70;
    private readonly ServosViewModel _parent;

    /// <summary>
    /// Raw counts are three per time unit, so raw 4560 becomes 1520.
    /// </summary>
    private static double ConvertToTime(ushort value)
    {
      return value / 3.0;
    }

    private static double ConvertToTime(short value)
    {
      return value / 3.0;
    }

    /// <summary>
    /// Clamping to ±10000 keeps value*3 within ±30000, which fits in a short.
    /// </summary>
    private static short ConvertTimeToShort(double value)
    {
      if (value < -10000)
        value = -10000;
      else if (value > 10000)
        value = 10000;

      return (short) (value*3);
    }

    /// <summary>
    /// Clamping to 0–20000 keeps value*3 at most 60000, which fits in a ushort.
    /// </summary>
    private static ushort ConvertTimeToUShort(double value)
    {
      if (value < 0)
        value = 0;

      if (value > 20000)
        value = 20000;

      return (ushort) (value*3);
    }

    public IDictionary<ServoType, string> ServoTypeNames
    {
      get { return _servoTypeNames; }
    }

    public ServoType ServoType
    {
      get
      {
        // The type depends only on the neutral: below 100 is NoServo, and reading it also zeroes
        // the stored neutral. 100 to 999 is Gyro and 1000 or more is Standard, so 760 gives Gyro
        // and 1520 gives Standard.
        if (Neutral < 100)
        {
          Instance.Neutral = 0;
          return ServoType.NoServo;
        }

        return Neutral < 1000 ? ServoType.Gyro : ServoType.Standard;
      }

      set
      {
        // Neutral is written first so that MaxThrow already reflects the new neutral when the
        // throws are clamped. For Gyro, MaxThrow is 760-70 = 690, so 150 passes. For NoServo,
        // MaxThrow and MinThrow are both 0, so both throws become 0.
        switch (value)
        {
          case ServoType.NoServo:
            Neutral = 0;
            ThrowNeg = 0;
            ThrowPos = 0;
            break;
          case ServoType.Standard:
            Neutral = 1520;
            ThrowNeg = 700;
            ThrowPos = 700;
            break;
          case ServoType.Gyro:
            Neutral = 760;
            ThrowNeg = 150;
            ThrowPos = 150;
            break;
        }

        InvokePropertyChanged("MinNeutral");
        InvokePropertyChanged("MaxNeutral");
      }
    }

    public double NeutralVariation
    {
      get
      {
        if (ServoType == ServoType.NoServo)
          return 0;

        // Example: Standard with neutral 1560 gives diff 40 and 5 steps, or -5 if reversed.
        // NeutralVariationColor turns red beyond ±15 steps, which is more than 120 away from the
        // preset.
        int expected = ServoType == ServoType.Standard ? 1520 : 760;
        double diff = Neutral - expected;
        double steps = diff/Step;
        return steps*(Reverse ? -1 : 1);
      }
    }

    public Brush NeutralVariationColor
    {
      get { return new SolidColorBrush(Math.Abs(NeutralVariation) <= 15 ? Colors.Black : Colors.Red); }
    }

    public double MinNeutral
    {
      get
      {
        switch (ServoType)
        {
          case ServoType.NoServo:
            return 0;
          case ServoType.Standard:
            return 1000;
          case ServoType.Gyro:
            // Gyro allows 141 to 999 and Standard allows 1000 to 2000, which matches the
            // thresholds the ServoType getter uses.
            return 141;
          default:
            return 0;
        }
      }
    }

    public double MaxNeutral
    {
      get
      {
        switch (ServoType)
        {
          case ServoType.NoServo:
            return 0;
          case ServoType.Standard:
            return 2000;
          case ServoType.Gyro:
            return 999;
          default:
            return 0;
        }
      }
    }

    private readonly IDictionary<ServoType, string> _servoTypeNames = new Dictionary<ServoType, string>
                                                                        {
                                                                          {ServoType.NoServo, Resource.NoServo},
                                                                          {ServoType.Standard, Resource.StdServos},
                                                                          {ServoType.Gyro, Resource.FastServo}
                                                                        };

    public ServoViewModel(Servo instance, ServosViewModel parent = null)
      : base(instance)
    {
      _parent = parent;
    }

    public double MaxFrequency
    {
      get
      {
        // The period is 70 plus the neutral plus the larger throw. The Standard preset gives
        // 70+1520+700 = 2290, so 1000000/2290 ≈ 436.7.
        double minPeriod = MinUpTime + Neutral + Math.Max(ThrowNeg, ThrowPos);
        return minPeriod == 0 ? 0 : 1000000/minPeriod;
      }
    }

    public double Neutral
    {
      get { return ConvertToTime(Instance.Neutral); }
      set
      {
        // Values above 2000 are cut here, and ConvertTimeToUShort then raises negative values to
        // 0.
        if (value > 2000) value = 2000;
        // Set the parameters:
        Instance.Neutral = ConvertTimeToUShort(value);

        // The throws are clamped after the neutral changes because MaxThrow is Neutral-70.
        // Lowering the neutral to 500 with a throw of 700 cuts the throw to 430. If the neutral is
        // 100 to 139, MaxThrow falls below 70, and the MinThrow check inside each throw setter
        // runs last, so the throws end at 70.
        InvokePropertyChanged("ServoType");
        // Fix the trowPos and ThrowNeg if we have to:
        if (ThrowPos > MaxThrow)
          ThrowPos = MaxThrow;

        if (ThrowNeg > MaxThrow)
          ThrowNeg = MaxThrow;

        if (ThrowNeg < MinThrow)
          ThrowNeg = MinThrow;

        if (ThrowPos < MinThrow)
          ThrowPos = MinThrow;

        InvokePropertyChanged("MinThrow");
        InvokePropertyChanged("MaxThrow");
        InvokePropertyChanged("MinNeutral");
        InvokePropertyChanged("MaxNeutral");
        InvokePropertyChanged("NeutralVariation");
        InvokePropertyChanged("NeutralVariationColor");
        InvokePropertyChanged("Neutral");
        if (_parent != null)
          _parent.RefreshMins();
      }
    }

    public double ThrowPos
    {
      get { return ConvertToTime(Math.Abs(Instance.ThrowPos)); }
      set
      {
        if (value > MaxThrow) value = MaxThrow;
        if (value < MinThrow) value = MinThrow;
        // Multiplying by the current sign keeps the reverse flag. On a reversed servo, setting 600
        // stores -1800.
        Instance.ThrowPos = ConvertTimeToShort(value*(Instance.ThrowPos < 0 ? -1 : 1));
        InvokePropertyChanged("ThrowPos");
        if (_parent != null)
          _parent.RefreshMins();
      }
    }

    public double ThrowNeg
    {
      get { return ConvertToTime(Math.Abs(Instance.ThrowNeg)); }
      set
      {
        if (value > MaxThrow) value = MaxThrow;
        if (value < MinThrow) value = MinThrow;
        Instance.ThrowNeg = ConvertTimeToShort(value*(Instance.ThrowNeg < 0 ? -1 : 1));
        InvokePropertyChanged("ThrowNeg");
        if (_parent != null)
          _parent.RefreshMins();
      }
    }

    public bool Reverse
    {
      // A negative ThrowPos means reversed. The setter gives both throws the same sign and keeps
      // their magnitudes.
      get { return Instance.ThrowPos < 0; }
      set
      {
        Instance.ThrowPos = (short) (Math.Abs(Instance.ThrowPos)*(value ? -1 : 1));
        Instance.ThrowNeg = (short) (Math.Abs(Instance.ThrowNeg)*(value ? -1 : 1));
        InvokePropertyChanged("Reverse");
        InvokePropertyChanged("NeutralVariation");
        InvokePropertyChanged("NeutralVariationColor");
        if (_parent != null)
          _parent.RefreshMins();
      }
    }

    public double MaxThrow
    {
      get
      {
        // Example: neutral 1520 gives 1450. The result is held to 0–10000 so that
        // ConvertTimeToShort never has to clamp it further.
        double res = Neutral - MinUpTime;
        if (res > 10000)
          res = 10000;
        if (res < 0)
          res = 0;
        return res;
      }
    }

    public double MinThrow
    {
      get { return ServoType == ServoType.NoServo ? 0 : MinUpTime; }
    }


    public override void Dispose()
    {
    }

    /// <summary>
    /// Raises every derived name as well as the stored ones, so all bound controls re-read values
    /// that depend on Neutral, the throws and Reverse.
    /// </summary>
    public override void ForceRefresh()
    {
      InvokePropertyChanged("Neutral");
      InvokePropertyChanged("ThrowPos");
      InvokePropertyChanged("ThrowNeg");
      InvokePropertyChanged("MaxThrow");
      InvokePropertyChanged("MinThrow");
      InvokePropertyChanged("MaxNeutral");
      InvokePropertyChanged("MinNeutral");
      InvokePropertyChanged("NeutralVariation");
      InvokePropertyChanged("NeutralVariationColor");

      InvokePropertyChanged("Reverse");
      InvokePropertyChanged("MaxFrequency");
      InvokePropertyChanged("ServoType");
      if (_parent != null)
        _parent.RefreshMins();
    }
  }
}
