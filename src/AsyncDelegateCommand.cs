/*
 * Command classes that run an async delegate on top of the synchronous DelegateCommand. Each
 * delegate is wrapped in an async lambda that awaits it and sends any exception to App Center
 * crash reporting. The generic form passes a typed parameter and the plain form takes none.
 * Without a can-execute delegate, both forms are always executable.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;

namespace TelviRa
{
    public class AsyncDelegateCommand<T> : DelegateCommand<T>
    {
        public AsyncDelegateCommand(Func<T, Task> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        public AsyncDelegateCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
            : base(async parameter =>
            {
                try
                {
                    // Any exception thrown here is caught and reported. The command never passes
                    // it on.
                    await executeMethod(parameter);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }, canExecuteMethod)
        {
        }
    }

    public class AsyncDelegateCommand : DelegateCommand
    {
        public AsyncDelegateCommand(Func<Task> executeMethod) : this(executeMethod, () => true)
        { }

        /// <summary>
        /// The wrapper is an async void lambda, so Execute returns at the first await and callers
        /// cannot wait for the task to finish.
        /// </summary>
        public AsyncDelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod) : base(async () =>
        {
            try
            {
                await executeMethod();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }, canExecuteMethod)
        { }
    }
}
