/*
 * Base for the command classes. It stores an execute delegate and a can-execute delegate, both
 * taking the untyped parameter, and exposes them through an explicit ICommand implementation and
 * protected Execute and CanExecute. Subclasses add typed or parameterless wrappers. Bound controls
 * learn that executability has changed only when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace TelviRa
{
    //https://social.msdn.microsoft.com/Forums/en-US/23efe2f8-0211-4006-99ed-356df934112d/whats-the-purpose-of-icommand-and-how-to-create-and-use-commands-in-mvvm?forum=wpf
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        private readonly Action<object> executeMethod;
        private readonly Func<object, bool> canExecuteMethod;

        protected DelegateCommandBase(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }

            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        protected virtual void OnCanExecuteChanged()
        {
            // Copying the event to a local means a handler that unsubscribes between the check and
            // the call cannot cause a null invoke.
            var handler = CanExecuteChanged;

            handler?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        /// <summary>
        /// The explicit implementation lets bound UI reach the command through ICommand, while code
        /// calls the subclasses' typed methods.
        /// </summary>
        void ICommand.Execute(object parameter) => this.Execute(parameter);

        bool ICommand.CanExecute(object parameter) => this.CanExecute(parameter);

        protected void Execute(object parameter) { this.executeMethod(parameter); }

        protected bool CanExecute(object parameter)
        {
            return this.canExecuteMethod == null || this.canExecuteMethod(parameter);
        }
    }
}
