/*
 * Signed axis directions; PositiveX is zero, so None is not the default.
 */
namespace Maestro.Interface.ViewModels
{
    public enum Axis
    {
        PositiveX,
        PositiveY,
        PositiveZ,
        NegativeX,
        NegativeY,
        NegativeZ,
        None
    }
}
