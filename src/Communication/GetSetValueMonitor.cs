/*
 * Wraps another IGetSetValue and forwards every call to it unchanged. Most calls write one
 * timestamped line to a log file before the inner call and one line after it with the result.
 * GetInfos, UploadFirmware, GetSerialFromUserCode, JumpToUserCode, FactoryReset and
 * GenerateHardFault are forwarded without logging. PropertyChanged events from the wrapped object
 * are re-raised with this monitor as sender, so bindings to the monitor see the inner changes.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.ComponentModel;

namespace Maestro.Interface.Communication
{
    public class GetSetValueMonitor: IGetSetValue, INotifyPropertyChanged
    {
        /// <summary>
        /// A relative path, so the log lands in the process's current working directory.
        /// </summary>
        private const string Filename = @".\comm_log.txt";

        private readonly IGetSetValue _getSetValue;

        private void Log(string message)
        {
            // The arguments are out of order: {2} is the time and comes first, so a line looks
            // like "[hh:mm:ss:ff] Getting Version ...", with ff in hundredths of a second.
            // AppendAllText creates the file if needed and opens and closes it on every call. A
            // failed write throws out of whichever member is logging.
            File.AppendAllText(Filename, string.Format("[{2}] {0}{1}", message, Environment.NewLine, DateTime.Now.ToString("HH:mm:ss:ff")));
        }

        public GetSetValueMonitor(IGetSetValue getSetValue)
        {
            _getSetValue = getSetValue;
            // The lambda is never unsubscribed, so the wrapped object keeps a reference to this
            // monitor for as long as the wrapped object lives.
            _getSetValue.PropertyChanged += (sender, e) => OnPropertyChanged(e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e) {
    // Copying the handler to a local keeps an unsubscribe between the null check and the call from
    // leaving it null.
    PropertyChangedEventHandler handler = PropertyChanged;
    if (handler != null) handler(this, e);
}

        #region Get set value

        public double FirmwarePercent
        {
            get
            {
                Log("Getting firmware percent ...");
                // If the inner call throws, only the "Getting" line is written. The log then ends
                // at the call that did not return.
                double result = _getSetValue.FirmwarePercent;
                Log("Firmware Percent is " + result);
                return result;
            }
        }

        public string Version
        {
            get
            {
                Log("Getting Version ...");
                string result = _getSetValue.Version;
                Log("Version is " + result);
                return result;
            }
        }

        public ushort GetCommonUnsignedValue(CommonTag tag)
        {
            Log(string.Format("Getting common unsigned value for tag {0} ...", tag));
            ushort result = _getSetValue.GetCommonUnsignedValue(tag);
            Log(string.Format("Common unsigned value for tag {0} is {1}", tag, result));
            return result;
        }

        public bool SetCommonUnsignedValue(CommonTag tag, ushort value)
        {
            Log(string.Format("Setting common unsigned value for tag {0} to value {1} ...", tag, value));
            bool result = _getSetValue.SetCommonUnsignedValue(tag, value);
            Log(string.Format("Set common unsigned value for tag {0} to value {1} ({2})", tag, value, result));
            return result;
        }

        public short GetCommonSignedValue(CommonTag tag)
        {
            Log(string.Format("Getting common signed value for tag {0} ...", tag));
            short result = _getSetValue.GetCommonSignedValue(tag);
            Log(string.Format("Common signed value for tag {0} is {1}", tag, result));
            return result;
        }

        public bool SetCommonSignedValue(CommonTag tag, short value)
        {
            Log(string.Format("Setting common signed value for tag {0} to value {1} ...", tag, value));
            bool result = _getSetValue.SetCommonSignedValue(tag, value);
            Log(string.Format("Set common signed value for tag {0} to value {1} ({2})", tag, value, result));
            return result;
        }

        public ushort GetBankUnsignedValue(byte bank, BankTag tag)
        {
            Log(string.Format("Getting bank unsigned value for tag {0} in bank {1} ...", tag, bank));
            ushort result = _getSetValue.GetBankUnsignedValue(bank, tag);
            // The placeholder numbers do not follow the argument order: {2} is the bank and {1}
            // the result.
            Log(string.Format("Common unsigned value for tag {0} in bank {2} is {1}", tag, result, bank));
            return result;
        }

        public bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value)
        {
            Log(string.Format("Setting bank unsigned value for tag {0} to value {1} in bank {2} ...", tag, value, bank));
            bool result = _getSetValue.SetBankUnsignedValue(bank, tag, value);
            // Here {3} is the bank and {2} the set result.
            Log(string.Format("Set bank unsigned value for tag {0} to value {1} in bank {3} ({2})", tag, value, result, bank));
            return result;
        }

        public short GetBankSignedValue(byte bank, BankTag tag)
        {
            Log(string.Format("Getting bank signed value for tag {0} in bank {1} ...", tag, bank));
            short result = _getSetValue.GetBankSignedValue(bank, tag);
            Log(string.Format("Common signed value for tag {0} in bank {2} is {1}", tag, result, bank));
            return result;
        }

        public bool SetBankSignedValue(byte bank, BankTag tag, short value)
        {
            Log(string.Format("Setting bank signed value for tag {0} to value {1} in bank {2} ...", tag, value, bank));
            bool result = _getSetValue.SetBankSignedValue(bank, tag, value);
            // Passing an explicit object array is the same params call as the other format lines.
            Log(string.Format("Set bank signed value for tag {0} to value {1} in bank {3} ({2})", new object[] { tag, value, result, bank }));
            return result;
        }

        public short GetInfo(InfoTag tag)
        {
            Log(string.Format("Getting info for tag {0}", tag));
            short result = _getSetValue.GetInfo(tag);
            Log(string.Format("Info value for tag {0} is {1}", tag, result));
            return result;
        }

        /// <summary>
        /// Forwarded without logging, so a bulk info read leaves no trace in the log.
        /// </summary>
        public IDictionary<InfoTag, short> GetInfos()
        {
            return _getSetValue.GetInfos();
        }

        /// <summary>
        /// The firmware blocks are passed straight through, and nothing about the upload is logged.
        /// </summary>
        public void UploadFirmware(IList<byte[]> firmware)
        {
            _getSetValue.UploadFirmware(firmware);
        }

        #endregion

        public bool HiThere()
        {
            Log("Sending Hi There command ...");
            bool result = _getSetValue.HiThere();
            Log("Hi There command sent (result = " + result + ")");
            return result;
        }

        /// <summary>
        /// Forwarded without logging, as are JumpToUserCode, FactoryReset and GenerateHardFault
        /// below.
        /// </summary>
        public ulong GetSerialFromUserCode()
        {
            return _getSetValue.GetSerialFromUserCode();
        }

        public void ClearCache()
        {
            Log("Clearing cache ...");
            _getSetValue.ClearCache();
            Log("Cache cleared");
        }

        public bool JumpToUserCode()
        {
        	return _getSetValue.JumpToUserCode();
        }

        public bool CopyBank(byte @from, byte to)
        {
            Log(string.Format("Copying bank {0} to {1}", from, to));
            bool result = _getSetValue.CopyBank(from, to);
            // The second line is written whatever CopyBank returned, and the result is not
            // included in it.
            Log(string.Format("Bank {0} copied to bank{1}", from, to));
            return result;
        }

        public bool FactoryReset()
        {
            return _getSetValue.FactoryReset();
        }

        public void GenerateHardFault()
        {
            _getSetValue.GenerateHardFault();
        }
    }
}
