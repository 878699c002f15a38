/*
 * Servo kinds (none, standard or gyro); NoServo is zero and so the default.
 */
namespace Maestro.Interface.ViewModels.Common
{
	public enum ServoType
	{
		NoServo,
		Standard,
		Gyro
	}
}
