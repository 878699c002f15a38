/*
 * Receiver setups numbered from zero; SeparateRx is the default, and NoRx is three.
 */
namespace Maestro.Interface.ViewModels
{
    public enum RxType
    {
        SeparateRx,
        Dsm2Sats,
        FutabaSbus,
        NoRx,
        DsmxSats
    }
}
