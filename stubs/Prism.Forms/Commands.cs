// Stand-in for Prism.Forms (Prism.Commands): commands that run a delegate.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _execute;
        readonly Func<bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A parameter that is not of type T runs the delegate with default(T) here, while Prism
        /// casts it and throws.
        /// </summary>
        public void Execute(object parameter) => _execute(parameter is T value ? value : default);
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, Func<bool> canExecute = null) : base(_ => execute(), canExecute) { }

        public void Execute() => Execute(null);
    }
}
