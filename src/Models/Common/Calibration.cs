/*
 * Wraps the three signed gyro calibration offsets as bindable properties. Each getter reads the
 * value through Interface by its CommonTag, and each setter writes it back before raising
 * PropertyChanged.
 */
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Common
{
    public class Calibration : ModelBase
    {
        public Calibration(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public short XCal
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GyroCalibX); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GyroCalibX, value);
                // The event is raised only after the value has been passed to Interface, so a
                // listener that re-reads the property queries it after the write; the name string
                // must match the property exactly for bindings to refresh.
                InvokePropertyChanged("XCal");
            }
        }

        public short YCal
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GyroCalibY); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GyroCalibY, value);
                InvokePropertyChanged("YCal");
            }
        }

        public short ZCal
        {
            get { return Interface.GetCommonSignedValue(CommonTag.GyroCalibZ); }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GyroCalibZ, value);
                InvokePropertyChanged("ZCal");
            }
        }
    }
}
