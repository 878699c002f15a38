/*
 * Wraps a pair of delegates as a WPF ICommand, so views can bind buttons to view-model actions
 * without a separate class for each action.
 */
using System;
using System.Windows.Input;

namespace Maestro.Interface
{
    public class Command : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;
        public event EventHandler CanExecuteChanged;

        public Command(Predicate<object> canExecute, Action<object> execute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        /// <summary>
        /// Supplies a predicate that always returns true, so the command is always enabled.
        /// </summary>
        public Command(Action<object> execute)
            : this(x => true, execute)
        {
            
        }

        public Command(Action execute)
            : this(x => execute())
        {
        }

        public void Execute(object parameter)
        {
            _execute(parameter);

        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        /// <summary>
        /// This is the only place CanExecuteChanged is raised; because it is protected, only a
        /// subclass can make bound controls query CanExecute again.
        /// </summary>
        protected void OnCanExecuteChanged(EventArgs e)
        {
            var handler = CanExecuteChanged;
            if (handler != null)handler(this, e);
        }
    }
}
