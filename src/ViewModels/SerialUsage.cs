/*
 * Roles a serial port can take; Configuration is zero and so the default.
 */
namespace Maestro.Interface.ViewModels
{
    public enum SerialUsage
    {
        Configuration,
        Log,
        GPS
    }
}
