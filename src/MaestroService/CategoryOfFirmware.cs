using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Maestro.Interface.MaestroService {

    [Serializable]
    [DataContractAttribute(Name = "CategoryOfFirmware", Namespace = "http://schemas.datacontract.org/2004/07/Maestro.Core")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CategoryOfFirmware : object, System.Runtime.Serialization.IExtensibleDataObject, INotifyPropertyChanged {

        [field: NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [OptionalField()]
        private System.Collections.Generic.List<string> FirmwareNamesField;

        [OptionalField()]
        private string NameField;

        private PropertyChangedEventHandler propertyChangedField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> FirmwareNames {
            get {
                return this.FirmwareNamesField;
            }
            set {
                if ((object.ReferenceEquals(this.FirmwareNamesField, value) != true)) {
                    this.FirmwareNamesField = value;
                    this.RaisePropertyChanged("FirmwareNames");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler current = this.propertyChangedField;
                PropertyChangedEventHandler original;
                do {
                    original = current;
                    PropertyChangedEventHandler combined = ((PropertyChangedEventHandler)(System.Delegate.Combine(original, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, combined, original);
                } while ((current != original));
            }
            remove {
                PropertyChangedEventHandler current = this.propertyChangedField;
                PropertyChangedEventHandler original;
                do {
                    original = current;
                    PropertyChangedEventHandler combined = ((PropertyChangedEventHandler)(System.Delegate.Remove(original, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, combined, original);
                } while ((current != original));
            }
        }
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler handler = this.propertyChangedField;
            if ((handler != null)) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
