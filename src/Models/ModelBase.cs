/*
 * Base of every model: holds the interface that reads and writes the unit's values and the parent
 * model, and raises PropertyChanged for the setters of its subclasses.
 */
using System.ComponentModel;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models
{
    public class ModelBase : INotifyPropertyChanged
    {
        private readonly IGetSetValue _interface;
        private readonly ModelBase _parent;

        public ModelBase(IGetSetValue getSetInterface, ModelBase parent)
        {
            _interface = getSetInterface;
            _parent = parent;
        }

        public IGetSetValue Interface
        {
            get { return _interface; }
        }

        public ModelBase Parent
        {
            get { return _parent; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void InvokePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Announces every property as changed, for views bound straight to the model.
        /// </summary>
        public void ForceRefresh()
        {
            InvokePropertyChanged(string.Empty);
        }
    }
}
