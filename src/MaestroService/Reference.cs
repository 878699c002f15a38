namespace Maestro.Interface.MaestroService {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CalibrationData", Namespace="http://schemas.datacontract.org/2004/07/Maestro.Core")]
    public partial class CalibrationData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private short CalibrationXField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private short CalibrationYField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private short CalibrationZField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short CalibrationX {
            get {
                return this.CalibrationXField;
            }
            set {
                if ((this.CalibrationXField.Equals(value) != true)) {
                    this.CalibrationXField = value;
                    this.RaisePropertyChanged("CalibrationX");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short CalibrationY {
            get {
                return this.CalibrationYField;
            }
            set {
                if ((this.CalibrationYField.Equals(value) != true)) {
                    this.CalibrationYField = value;
                    this.RaisePropertyChanged("CalibrationY");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short CalibrationZ {
            get {
                return this.CalibrationZField;
            }
            set {
                if ((this.CalibrationZField.Equals(value) != true)) {
                    this.CalibrationZField = value;
                    this.RaisePropertyChanged("CalibrationZ");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MaestroCustomerClient : System.ServiceModel.ClientBase<IMaestroCustomer>, IMaestroCustomer {
        
        public MaestroCustomerClient() {
        }
        
        public MaestroCustomerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MaestroCustomerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MaestroCustomerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MaestroCustomerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Collections.Generic.List<byte[]> GetFirmware(ulong serial, string firmwareName) {
            return base.Channel.GetFirmware(serial, firmwareName);
        }
        
        public System.Collections.Generic.List<Maestro.Interface.MaestroService.CategoryOfFirmware> GetFirmwareTree(ulong serial) {
            return base.Channel.GetFirmwareTree(serial);
        }
        
        public Maestro.Interface.MaestroService.CalibrationData GetCalibration(ulong serial) {
            return base.Channel.GetCalibration(serial);
        }
    }
}
