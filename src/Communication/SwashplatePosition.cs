/*
 * Swashplate position states; Unknown is zero, so it is the default value.
 */
namespace Maestro.Interface.Communication
{
	public enum SwashplatePosition
	{
		Unknown,
		Negative,
		Neutral,
		Positive
	}
}
