/*
 * Six trim directions, numbered zero to five in declaration order.
 */
namespace Maestro.Interface.ViewModels
{
    public enum TrimDirection
    {
        Up,
        Down,
        Left,
        Right,
        PitchUp,
        PitchDown
    }
}
