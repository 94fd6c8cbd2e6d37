/*
 * An ICommand that runs a given action, with or without the parameter. CanExecute is always true,
 * and CanExecuteChanged is never raised here.
 */
using System;
using System.Windows.Input;

namespace BradaLio.ViewModels
{
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;

        public RelayCommand(Action execute) : this(parameter => execute())
        {
        }

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter);
    }
}
