/*
 * Declares device access that also raises property-change notifications. It covers reads and
 * writes of common and per-bank settings in unsigned and signed 16-bit forms, and info reads one
 * at a time or all at once. It also covers firmware upload with a progress value, serial reads,
 * bank copy and factory reset. Setters and several operations return their outcome as a bool.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Maestro.Interface.Communication
{
	public interface IGetSetValue : INotifyPropertyChanged
	{
		double FirmwarePercent { get; }

		string Version { get; }

		ushort GetCommonUnsignedValue(CommonTag tag);

		bool SetCommonUnsignedValue(CommonTag tag, ushort value);

		short GetCommonSignedValue(CommonTag tag);

		bool SetCommonSignedValue(CommonTag tag, short value);

		ushort GetBankUnsignedValue(byte bank, BankTag tag);

		bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value);

		short GetBankSignedValue(byte bank, BankTag tag);

		bool SetBankSignedValue(byte bank, BankTag tag, short value);

		short GetInfo(InfoTag tag);

		IDictionary<InfoTag, short> GetInfos();

		void UploadFirmware(IList<byte[]> firmware);

		bool HiThere();

		ulong GetSerialFromUserCode();

		void ClearCache();

		bool JumpToUserCode();

		bool CopyBank(byte from, byte to);

		bool FactoryReset();

		void GenerateHardFault();
	}
}
