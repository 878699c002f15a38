/*
 * Command identifiers numbered implicitly from zero in declaration order, so inserting or
 * reordering members renumbers every later one.
 */
namespace Maestro.Interface.Communication
{
	public enum Command
	{
		HiThere,
		GetVersion,
		EnterBootloader,
		GetValue,
		SetValue,
		GetInfo,
		GetInfos,
		Error,
		JumpToUserCode,
		/// <summary>
		/// Starts firmware update.
		/// </summary>
		FirmwareBegin,
		FirmwareNext,
		FirmwareEnd,
		GetSerial,
		SetSerial,
		CopyBank,
		FactoryReset,
		GenerateHardFault
	}
}
