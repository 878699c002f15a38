/*
 * Model layouts numbered from zero in declaration order; CcpmHeli140 takes value seven.
 */
namespace Maestro.Interface.ViewModels
{
    public enum ModelType
    {
        CcpmHeli,
        PureHeli,
        Quadcopter,
        Tricopter,
        Bicopter,
        Vtail,
        Airplane,
        CcpmHeli140
    }
}
