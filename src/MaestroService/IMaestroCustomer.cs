using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ServiceModel;

namespace Maestro.Interface.MaestroService
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName = "MaestroService.IMaestroCustomer")]
    public interface IMaestroCustomer
    {
        [OperationContractAttribute(Action = "http://tempuri.org/IMaestroCustomer/GetFirmware", ReplyAction = "http://tempuri.org/IMaestroCustomer/GetFirmwareResponse")]
        List<byte[]> GetFirmware(ulong serial, string firmwareName);

        [OperationContractAttribute(Action = "http://tempuri.org/IMaestroCustomer/GetFirmwareTree", ReplyAction = "http://tempuri.org/IMaestroCustomer/GetFirmwareTreeResponse")]
        List<CategoryOfFirmware> GetFirmwareTree(ulong serial);

        [OperationContractAttribute(Action = "http://tempuri.org/IMaestroCustomer/GetCalibration", ReplyAction = "http://tempuri.org/IMaestroCustomer/GetCalibrationResponse")]
        CalibrationData GetCalibration(ulong serial);
    }
}
