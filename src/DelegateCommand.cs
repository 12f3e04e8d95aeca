/*
 * Synchronous commands built on DelegateCommandBase. The generic form casts the untyped command
 * parameter to T before calling its typed execute and can-execute delegates. The plain form
 * ignores the parameter. Both default can-execute to true and throw ArgumentNullException if
 * either delegate is null.
 */
using System;

namespace TelviRa
{
    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, o => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(
            o => executeMethod((T)(o ?? default(T))),
            o => canExecuteMethod((T)(o ?? default(T))))
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }

        public bool CanExecute(T parameter)
        {
            return base.CanExecute(parameter);
        }

        public void Execute(T parameter)
        {
            base.Execute(parameter);
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod) : base(o => executeMethod(), o => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }

        /// <summary>
        /// Passes null, which the wrapped delegate ignores.
        /// </summary>
        public void Execute()
        {
            Execute(null);
        }

        public bool CanExecute() => CanExecute(null);
    }
}
