/*
 * Adapts delegates to WPF's ICommand so that view models can expose commands.
 */
using System;
using System.Windows.Input;

namespace EPDViewerLib
{
    public class DelegateCommand : ICommand
    {
        public Action<object> ExecuteCommand { get; set; }
        public Func<object, bool> CanExecuteCommand { get; set; }

        public DelegateCommand() { }
        public DelegateCommand(Action<object> execute, Func<object, bool> canexecute = null)
        {
            this.ExecuteCommand = execute;
            this.CanExecuteCommand = canexecute;
        }
        /// <summary>
        /// A missing predicate means the command is always enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (this.CanExecuteCommand == null)
                return true;
            return this.CanExecuteCommand(parameter);
        }
        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// on its own input events.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        /// <summary>
        /// ExecuteCommand must be set before this is called when the parameterless constructor was
        /// used.
        /// </summary>
        public void Execute(object parameter)
        {
            ExecuteCommand(parameter);
        }
    }
}
