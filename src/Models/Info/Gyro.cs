/*
 * Read-only gyro, accelerometer, temperature and angle readings from the cached infos. The zero
 * calibration writes the raw gyro readings as the common gyro calibration offsets.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    /// <summary>
    /// Reading these properties sends no request. They return whatever Info fetched last, so they
    /// stay unchanged until Info fetches again.
    /// </summary>
    public class Gyro : InfoModelBase
    {
        public Gyro(IGetSetValue getSetInterface, Info parent)
            : base(getSetInterface, parent)
        {
        }

        public short X { get { return GetCachedInfo(InfoTag.GyroX); } }
        public short Y { get { return GetCachedInfo(InfoTag.GyroY); } }
        public short Z { get { return GetCachedInfo(InfoTag.GyroZ); } }
        public short AccelX { get { return GetCachedInfo(InfoTag.AccelX); } }
        public short AccelY { get { return GetCachedInfo(InfoTag.AccelY); } }
        public short AccelZ { get { return GetCachedInfo(InfoTag.AccelZ); } }
        public short Temp { get { return GetCachedInfo(InfoTag.Temp); } }
        public short XPi { get { return GetCachedInfo(InfoTag.XPi); } }
        public short YPi { get { return GetCachedInfo(InfoTag.YPi); } }

        public void DoZeroCalibration()
        {
            // The raw readings are used, not X, Y and Z. Each offset is written separately with
            // its result ignored, and no PropertyChanged is raised, so views bound to the
            // calibration must be refreshed on their own.
            Interface.SetCommonSignedValue(CommonTag.GyroCalibX, GetCachedInfo(InfoTag.RawGyroX));
            Interface.SetCommonSignedValue(CommonTag.GyroCalibY, GetCachedInfo(InfoTag.RawGyroY));
            Interface.SetCommonSignedValue(CommonTag.GyroCalibZ, GetCachedInfo(InfoTag.RawGyroZ));
        }
    }
}
