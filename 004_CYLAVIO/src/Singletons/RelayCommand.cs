using System;
using System.Windows.Input;

namespace Singletons
{
    /// <summary>A command running the action its view model gives, with the command parameter.</summary>
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
